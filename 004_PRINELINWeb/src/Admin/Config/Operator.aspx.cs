/*
 * Shows the back-office administrator list one page at a time. After the permission check it pages
 * live shop_admin rows by id, binds them to Repeater1 and gives Pager1 the page size and the total
 * row count.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Config
{
    /// <summary>
    /// 管理员列表
    /// </summary>
    public class Operator : BaseAdminPage
    {
        /// <summary>
        /// These controls are declared here, not in a designer partial; ASP.NET sets each field to
        /// the markup control with the same ID.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;
        protected Pager Pager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs before the postback test and the query, so every request to this page passes
            // through the permission check.
            Authority((int)eyAuth.权限管理);
            if (IsPostBack) return;

            int page = RequestHelper.QueryInt("page", 1);
            // QueryInt is given 1 as the default for a missing page; zero or negatives such as
            // page=-2 are clamped to the first page too.
            if (page < 1) page = 1;

            // super and islock are turned into 是/否 in SQL, so the repeater shows them as they
            // arrive; only rows with [dele] = 0 are counted.
            PageParam param = new PageParam
            {
                CurrPage = page,
                Tables = "[shop_admin]",
                Fields = "[id], [username], [usernick], [number], [department], CASE [super] WHEN 1 THEN N'是' ELSE N'否' END super, CASE [islock] WHEN 1 THEN N'是' ELSE N'否' END islock, [logins]",
                Condition = "[dele] = 0",
                OrderBy = "[id] ASC",
                PageSize = base.PageSize,
                RecordCount = 0,
                PageCount = 0
            };
            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];
            Repeater1.DataBind();

            // Set after ExecutePageProc has run with param, since the total record count is read
            // from it.
            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }
    }
}
