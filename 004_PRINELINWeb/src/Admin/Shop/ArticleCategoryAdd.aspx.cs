/*
 * Adds or edits an article category for admins with MANAGE_1 authority. A first visit with a
 * non-zero id fills the name and sort boxes from the stored row. A postback goes to Save, which
 * updates when the id is positive. Otherwise it inserts, unless a non-deleted category already has
 * that name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class ArticleCategoryAdd : BaseAdminPage
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_1);
            var id = RequestHelper.QueryInt("id");
            if (IsPostBack)
            {
                Save(id);
            }
            else
            {
                if (id == 0) return;
                using (var conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();
                    DataRow dr = SqlHelper.ExecuteDataRow(conn,CommandType.Text,
                                                          GenSql.SqlById("[shop_article_category]", "[name], [sort]",
                                                                         id));
                    // An id with no matching row shows a failure message that points back to
                    // ArticleCategory.aspx.
                    if (dr == null)
                    {
                        Utils.ShowInfo("参数错误，文章分类不存在...", (int)InfoType.Fail, "ArticleCategory.aspx");
                        return;
                    }
                    name.Value = dr["name"].ToString();
                    sort.Value = dr["sort"].ToString();
                }
            }
        }
        private static void Save(int categoryId)
        {
            var name = RequestHelper.FormString("name");
            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("文章分类名称不能为空！", (int)InfoType.Param, "");
            }
            var sort = RequestHelper.FormInt("sort", 0);
            using (var conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                // One batch decides the case. For categoryId 7 it updates row 7 and returns 7. For
                // 0 it returns -1 when the name is taken, or inserts and returns @@IDENTITY. Only
                // the name goes in as a parameter; id and sort are integers formatted into the
                // text. The duplicate-name check runs only on insert.
                var ret = Convert.ToInt32(SqlHelper.ExecuteScalar(conn,CommandType.Text,
                                                                  string.Format(
                                                                      "IF EXISTS (SELECT 1 WHERE {0} > 0) BEGIN UPDATE [shop_article_category] SET [name] = @name, [sort] = {1} WHERE [dele] = 0 AND [id] = {0};SELECT {0}; END ELSE BEGIN IF EXISTS (SELECT 1 FROM [shop_article_category] WHERE [dele] = 0 AND [name] = @name) BEGIN SELECT -1 ; END ELSE BEGIN INSERT INTO [shop_article_category] ([name], [sort]) VALUES (@name, {1}); SELECT @@IDENTITY ; END ; END ;",
                                                                      categoryId, sort),
                                                                  new SqlParameter("@name", name ?? "")));
                // -1 is the only return value that marks an existing name.
                if (ret == -1)
                {
                    Utils.ShowInfo("文章分类“" + name + "”已经存在！", (int)InfoType.Fail, "about:blank");
                }
                Utils.ShowInfo("", (int)InfoType.Success, "ArticleCategory.aspx");
            }
        }
    }
}
