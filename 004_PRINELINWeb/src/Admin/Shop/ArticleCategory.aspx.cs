/*
 * On the first request only, after the product-management Authority check, lists article
 * categories in a repeater. The query is built by GenSql.SqlList over shop_article_category, with
 * the columns id, name and sort and the order sort ascending. It runs on a connection opened in a
 * using block, which closes once the repeater is bound.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// 文章分类页
    /// </summary>
    public class ArticleCategory : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            // Postbacks return here, so the list is not requeried or rebound.
            if (IsPostBack) return;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if(conn.State != ConnectionState.Open)conn.Open();
                // Every live (not deleted) row is listed, in sort order.
                Repeater1.DataSource =
                    SqlHelper.ExecuteDataSet(conn, CommandType.Text, GenSql.SqlList("[shop_article_category]", 0, "[id], [name], [sort]", "", "[sort] ASC")).
                        Tables[0];
                Repeater1.DataBind();
            }
        }
    }
}
