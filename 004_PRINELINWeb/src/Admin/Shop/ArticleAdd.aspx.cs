/*
 * Creates or updates one article and its SEO record. The id query value selects the article. On
 * first load [shop_article_category] fills the category list, and a nonzero id loads the article
 * and any SEO row with obj_type 'arti' into the form. On postback, static Save validates the
 * posted fields, runs one batch that updates by id or inserts after a title-and-alias duplicate
 * check, and writes SEO only when all three SEO fields are filled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// 说明：增加文章内容，更新文章内容
    /// 时间：2013-06-07 15:23
    /// </summary>
    public partial class ArticleAdd : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);

            int articleId = RequestHelper.QueryInt("id");

            if (IsPostBack)
            {
                Save(articleId);
            }
            else
            {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    // Categories come back in [sort] order, with id as each item's value and name
                    // as its text.
                    Category.DataSource = SqlHelper.ExecuteDataSet(conn, CommandType.Text,
                        GenSql.SqlList("[shop_article_category]", 0, "[id], [name]", "", "[sort] ASC")).Tables[0];
                    Category.DataValueField = "id";
                    Category.DataTextField = "name";
                    Category.DataBind();
                    // The placeholder item has an empty value and is placed before all bound
                    // categories.
                    Category.Items.Insert(0, new ListItem("请选择.", ""));

                    if (articleId != 0)
                    {
                        DataRow data = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                            GenSql.SqlById("[shop_article]", "[category_id], [title], [alias], [color], [content], [addtime], [sort], [isrecom]", articleId));

                        // A missing article sends the user to Article.aspx and skips filling the
                        // form.
                        if (data == null)
                        {
                            Utils.ShowInfo("参数错误，文章不存在...", 2, "Article.aspx");
                            return;
                        }

                        Category.SelectedValue = data["category_id"].ToString();
                        this.title.Value = data["title"].ToString();
                        this.alias.Value = data["alias"].ToString();
                        this.color.SelectedValue = data["color"].ToString();
                        this.content.Value = data["content"].ToString();
                        this.sort.Value = data["sort"].ToString();
                        // The recommend box is checked only when [isrecom] is exactly 1.
                        this.recom.Checked = Convert.ToByte(data["isrecom"]) == 1;

                        // SEO data is stored apart from the article, keyed by obj_type 'arti' and
                        // the article id; with no row the SEO inputs stay blank.
                        DataRow seoRow = SqlHelper.ExecuteDataRow(GenSql.SqlList("[shop_seo]", 1, "[title], [keywords], [description]", string.Format("AND [obj_type] = 'arti' AND [obj_id] = {0}", articleId), ""));
                        if (seoRow == null) return;

                        seoTitle.Value = seoRow["title"].ToString();
                        seoKeywords.Value = seoRow["keywords"].ToString();
                        seoDesc.Value = seoRow["description"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="articleId"></param>
        private static void Save(int articleId)
        {
            // Save reads every value through RequestHelper, not the page controls, and checks
            // category, title and content in that order, returning on the first failure.
            int categoryId = RequestHelper.FormInt("Category");
            if (categoryId == 0)
            {
                Utils.ShowInfo("请选择分类！", 1, "about:blank");
                return;
            }

            // Alias and color are optional, and a null value for either is sent as an empty string
            // in the SQL parameters.
            string alias = RequestHelper.FormString("alias"),
                title = RequestHelper.FormString("title");
            if (string.IsNullOrEmpty(title))
            {
                Utils.ShowInfo("文章标题不能为空！", 1, "about:blank");
                return;
            }

            string color = RequestHelper.FormString("color");
            int sort = RequestHelper.FormInt("sort");
            // The recommend flag is read from the form field named "recom" and stored in [isrecom]
            // as a number.
            byte isrecom = RequestHelper.FormByte("recom");
            string content = RequestHelper.FormString("content");
            if (string.IsNullOrEmpty(content))
            {
                Utils.ShowInfo("文章内容不能为空！", 1, "about:blank");
                return;
            }

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();

                // With articleId > 0 the live article is updated and its id returned. Otherwise -1
                // comes back only if a live article matches both title and alias, so the same
                // title with a different alias is still inserted and its @@IDENTITY returned.
                // Title, alias, color and content are parameters, and category, sort and isrecom
                // are numbers formatted into the text.
                int result = 
                    Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(
                    "IF EXISTS (SELECT 1 WHERE {0} > 0) " +
                    "BEGIN " +
                    "UPDATE [shop_article] SET [category_id] = {1}, [title] = @title, [alias] = @alias, [color] = @color, [content] = @content, [sort] = {6}, [isrecom] = {7} " +
                    "WHERE [dele] = 0 AND [id] = {0};" +
                    "SELECT {0}; " +
                    "END " +
                    "ELSE " +
                    "BEGIN " +
                        "IF EXISTS (SELECT 1 FROM [shop_article] WHERE [dele] = 0 AND [title] = @title AND [alias] = @alias) " +
                        "BEGIN " +
                            "SELECT -1 ; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                        "INSERT INTO [shop_article] ([category_id], [title], [alias], [color], [content], [sort], [isrecom]) " +
                        "VALUES ({1}, @title, @alias, @color, @content, {6}, {7}); " +
                        "SELECT @@IDENTITY ; " +
                        "END ; " +
                    "END ;", articleId, categoryId, title, alias, color, content, sort, isrecom),
                    new SqlParameter[]
                    {
                        new SqlParameter("@title", title),
                        new SqlParameter("@alias", alias ?? string.Empty),
                        new SqlParameter("@color", color ?? string.Empty),
                        new SqlParameter("@content", content)
                    }));
                // A negative result only comes from the duplicate branch, and it stops the save
                // before any SEO write.
                if (result < 0)
                {
                    Utils.ShowInfo("文章已经存在！", 1, "about:blank");
                    return;
                }
                // A new article's identity becomes the SEO owner id; an edit keeps the id from the
                // query string.
                if (articleId == 0) articleId = result;

                //保存SEO信息
                string seoTitle = RequestHelper.FormString("seoTitle"),
                    seoKeywords = RequestHelper.FormString("seoKeywords"),
                    seoDesc = RequestHelper.FormString("seoDesc");

                // SEO is written only when all three fields are non-empty; leaving any one blank
                // keeps the stored SEO row unchanged.
                if (seoTitle != "" && seoKeywords != "" && seoDesc != "")
                {
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, GenSql.UpdateSeo(new seo()
                    {
                        obj_type = "arti",
                        obj_id = articleId,
                        title = seoTitle,
                        keywords = seoKeywords,
                        description = seoDesc
                    }));
                }
                // After saving, the user is sent to the Article.aspx list with an empty message.
                Utils.ShowInfo("", 2, "Article.aspx");
            }
        }
    }
}
