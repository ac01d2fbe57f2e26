/*
 * Lists the undeleted rows of shop_auth one page at a time, newest id first, after the eyAuth.权限管理
 * authority check; the paged query fills Repeater1, and the page size and total count go to
 * Pager1.
 */
using System;
using PRINELIN.Common;
using System.Web.UI.WebControls;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Config
{
    public partial class Auth : BaseAdminPage
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.权限管理);
            if (IsPostBack) return;

            // The page number comes from the query string with 1 as the fallback, and zero or
            // negative values are raised to 1.
            int page =RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;

            PageParam param = new PageParam
            {
                CurrPage = page,
                Tables = "[shop_auth]",
                Fields = "[id], [name], [folder]",
                Condition = "[dele] = 0",
                OrderBy = "[id] DESC",
                PageSize = base.PageSize,
                RecordCount = 0,
                PageCount = 0
            };
            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];
            Repeater1.DataBind();

            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }
    }
}
