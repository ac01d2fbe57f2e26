/*
 * Builds an article picker: a category dropdown rendered as raw option markup, and a paged list of
 * undeleted articles. The list is filtered by the posted category and keyword form fields, while
 * the page number comes from the query string. Both parts are built on every request, postbacks
 * included.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class AjaxArticle : BaseAdminPage
    {
        /// <summary>
        /// Holds the generated option tags, with the posted category marked as selected.
        /// </summary>
        protected string CategoryList = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);

            // A category of 0 means no category filter; the keyword is written back into the input
            // so the search box keeps it.
            int category = RequestHelper.FormInt("category");
            string kw = RequestHelper.FormString("keyword");
            keyword.Value = kw;

            #region List
            StringBuilder sb = new StringBuilder();

            using (DataTable dt = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_article_category]", 0, "[id], [name]", "", "[sort] ASC")).Tables[0])
            {

                foreach (DataRow dr in dt.Rows)
                {
                    // Each row's id is compared with the posted category to decide whether its
                    // option gets the selected attribute.
                    sb.AppendFormat("<option value=\"{0}\"{2}>{1}</option>", dr["id"], dr["name"], Convert.ToInt32(dr["id"]) == category ? " selected=\"selected\"" : "");

                }
            }
            CategoryList = sb.ToString();

            #endregion

            int page =RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;

            PageParam param = new PageParam
            {
                CurrPage = page,
                Tables = "[shop_article]",
                Fields = "[id], [title], [alias], [color], [hits], [isrecom]",
                Condition = "[dele] = 0 ",
                OrderBy = "[sort] ASC",
                PageSize = base.PageSize,
                RecordCount = 0,
                PageCount = 0
            };
            // The base condition ends with a space so that appended clauses join cleanly. The
            // integer category is formatted straight into the SQL, while the keyword goes through
            // @keyword wrapped in % for a contains match.
            if (category != 0) param.Condition += string.Format("AND [category_id] = {0} ", category);
            if (kw != "") param.Condition += "AND [title] LIKE @keyword ";
            // The @keyword parameter is passed even when kw is empty and the condition does not
            // use it.
            repeater1.DataSource = SqlHelper.ExecutePageProc(param, new SqlParameter("@keyword", "%" + kw + "%")).Tables[0];
            repeater1.DataBind();
            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }
    }
}
