/*
 * Lists live [shop_express] rows in [sort] order, one page at a time, for a caller passing
 * Authority with eyAuth.权限管理. The clamped page number and the table, filter and sort go to
 * SqlHelper.ExecutePageProc in a PageParam. Its first table feeds Repeater1, and Pager1 takes
 * PageSize and RecordCount from the same PageParam after the call.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Config
{
    /// <summary>
    /// 说明：物流公司管理
    /// 时间：2013-06-07 13:58
    /// </summary>
    public partial class Express : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.权限管理);

            if (IsPostBack) return;

            int page = Common.RequestHelper.QueryInt("page", 1);
            // A page value of 0 or a negative number is treated as page 1.
            if (page < 1) page = 1;

            PageParam param = new PageParam()
            {
                CurrPage = page,
                Tables = "[shop_express]",
                Fields = "[id], [name], [website], [sort]",
                Condition = "[dele] = 0",
                OrderBy = "[sort] ASC",
                PageSize = PageSize,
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
