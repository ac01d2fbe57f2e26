/*
 * Lists enabled, non-deleted gifts by sort order for admins with MANAGE_1 authority, optionally
 * narrowed by a posted keyword matched against name and remarks. It runs on every request,
 * postback or not, and echoes the keyword back into its input box.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class AjaxGift : BaseAdminPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_1);
            var keyword = RequestHelper.FormString("keyword");
            this.keyword.Value = keyword;
            var page = RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;
            var pm = new PageParam
                {
                    CurrPage = page,
                    Tables = "[shop_gift]",
                    Fields = "[id], [name]",
                    Condition = "[dele] = 0 AND [enable] = 1 ",
                    OrderBy = "[sort] ASC",
                    PageSize = PageSize,
                    RecordCount = 0,
                    PageCount = 0
                };
            if (!string.IsNullOrEmpty(keyword))
            {
                // Single quotes are doubled before the keyword is placed in a quoted literal, so
                // a'b becomes a''b.
                var safeKeyword = keyword.Replace("'", "''");
                pm.Condition += "AND ([name] LIKE '%" + safeKeyword + "%' OR [remarks] LIKE '%" + safeKeyword + "%')";
            }
            repeater1.DataSource = SqlHelper.ExecutePageProc(pm).Tables[0];
            repeater1.DataBind();
            Pager1.PageSize = pm.PageSize;
            Pager1.RecordCount = pm.RecordCount;
        }
    }
}
