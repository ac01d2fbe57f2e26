/*
 * Lists non-deleted topics for admins with MANAGE_1 authority, one page at a time. They are bound
 * to Repeater1, and Pager1 gets the page size and record count.
 */
using System;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class TopicList : BaseAdminPage
    {
       
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_1);
            if (IsPostBack) return;
            var page = RequestHelper.QueryInt("page", 1);
            // Page numbers below 1, such as 0 or -3, are raised to 1.
            if (page < 1) page = 1;
            var pm = new PageParam
                {
                    CurrPage = page,
                    Tables = "[shop_topic]",
                    Fields = "[id], [tag], [name], [isrecom], [sort]",
                    Condition = "[dele] = 0",
                    OrderBy = "[isrecom] DESC, [sort] ASC",
                    PageSize = PageSize,
                    RecordCount = 0,
                    PageCount = 0
                };
            Repeater1.DataSource = SqlHelper.ExecutePageProc(pm).Tables[0];
            Repeater1.DataBind();
            Pager1.PageSize = pm.PageSize;
            Pager1.RecordCount = pm.RecordCount;
        }
    }
}
