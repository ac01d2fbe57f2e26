/*
 * Shows the admin a paged list of help articles, optionally narrowed to one category given in the
 * query string. Each article row carries its id, title and sort, plus the id and name of its
 * category. Articles or categories marked deleted are left out, and rows are ordered by sort
 * ascending. The list is built only on the first load; a postback returns after the permission
 * check without rebinding.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Page
{
    public class Help : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;
        protected Pager Pager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            if (IsPostBack) return;
            var category = RequestHelper.QueryInt("category");

            // Page numbers below 1 are clamped, so page=0 or page=-3 both show the first page.
            var currPage = RequestHelper.QueryInt("page", 1);
            if (currPage < 1) currPage = 1;
            // A category of 0 adds nothing to the condition; any other value adds an equality test
            // on h.[category_id].
            var param = new PageParam
            {
                CurrPage = currPage,
                Tables = "[shop_help] h INNER JOIN [shop_help_category] hc ON h.[category_id] = hc.[id] AND hc.[dele] = 0",
                Fields = "h.[id], h.[title], h.[sort], hc.[id] category_id, hc.[name] category_name",
                Condition = string.Format("h.[dele] = 0 {0}", category == 0 ? "" : "AND h.[category_id] = " + category),
                OrderBy = "h.[sort] ASC",
                PageSize = PageSize,
                RecordCount = 0,
                PageCount = 0
            };

            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];
            Repeater1.DataBind();
            // The pager takes its size and total from param after the query has run.
            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }

    }
}
