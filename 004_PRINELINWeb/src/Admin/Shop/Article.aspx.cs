/*
 * Lists non-deleted articles whose category is also non-deleted, ordered by sort ascending, for
 * admins with MANAGE_1 authority. One page is bound to Repeater1, and Pager1 gets the counts.
 */
using System;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class Article : BaseAdminPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_1);
            if (IsPostBack) return;
            var category = RequestHelper.QueryInt("category");
            var page = RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;
            var pm = new PageParam
                {
                    CurrPage = page,
                    Tables = "[shop_article] a INNER JOIN [shop_article_category] ac ON a.[category_id] = ac.[id] AND ac.[dele] = 0",
                    Fields = "a.[id], a.[title], a.[alias], a.[color], a.[sort], a.[isrecom], ac.[id] category_id, ac.[name] category_name",
                    Condition = string.Format("a.[dele] = 0 {0}", category == 0 ? "" : "AND a.[category_id] = " + category),
                    OrderBy = "a.[sort] ASC",
                    PageSize = PageSize,
                    RecordCount = 0,
                    PageCount = 0
                };
            Repeater1.DataSource = SqlHelper.ExecutePageProc(pm).Tables[0];
            Repeater1.DataBind();
            Pager1.PageSize = pm.PageSize;
            // pm.RecordCount is read after ExecutePageProc has run on pm. Until then it holds the
            // 0 set above.
            Pager1.RecordCount = pm.RecordCount;
        }
    }
}
