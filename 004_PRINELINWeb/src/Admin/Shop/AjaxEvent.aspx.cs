/*
 * Gives the admin a paged list of enabled, non-deleted gifts, showing id and name ordered by sort.
 * A keyword posted from the form can narrow the list, matched against name or remarks. This runs
 * on every load, postback included, and writes the keyword back into the search box.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Shop
{
    public class AjaxEvent : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText keyword;
        protected Repeater repeater1;
        protected Pager Pager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            var keywords = RequestHelper.FormString("keyword");
            keyword.Value = keywords;
            var currPage = RequestHelper.QueryInt("page", 1);
            // Page numbers below 1 are clamped to 1.
            if (currPage < 1) currPage = 1;
            var param = new PageParam
            {
                CurrPage = currPage,
                Tables = "[shop_gift]",
                Fields = "[id], [name]",
                Condition = "[dele] = 0 AND [enable] = 1 ",
                OrderBy = "[sort] ASC",
                PageSize = PageSize,
                RecordCount = 0,
                PageCount = 0
            };
            if (!String.IsNullOrEmpty(keywords))
            {
                // Single quotes are doubled so the keyword stays inside the quoted LIKE literal;
                // for example, O'Neil becomes O''Neil.
                var safeKeywords = keywords.Replace("'", "''");
                // The base condition ends with a space, so this AND clause can be appended to it
                // directly.
                param.Condition += "AND ([name] LIKE '%" + safeKeywords + "%' OR [remarks] LIKE '%" + safeKeywords + "%')";
            }
            repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];
            repeater1.DataBind();
            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }
    }
}
