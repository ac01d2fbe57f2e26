/*
 * Lists the non-deleted rows of the shop_express_print table, highest id first, one page at a
 * time, after the MANAGE_2 permission check. The rows are bound to Repeater1 and the paging
 * figures go to Pager1. Postbacks skip all of it.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    public partial class Print : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);
            if (IsPostBack) return;

            int page = RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;

            var pp = new PageParam
            {
                CurrPage = page,
                Tables = "[dbo].[shop_express_print]",
                Fields = "[id], [name], [enable]",
                Condition = "[dele] = 0",
                OrderBy = "[id] DESC",
                PageSize = PageSize,
                RecordCount = 0,
                PageCount = 0
            };

            Repeater1.DataSource = SqlHelper.ExecutePageProc(pp).Tables[0];
            Repeater1.DataBind();

            // Read after the query, so Pager1 gets whatever record count the paging call leaves in
            // pp (0 as initialized otherwise).
            Pager1.PageSize = pp.PageSize;
            Pager1.RecordCount = pp.RecordCount;
        }
    }
}
