/*
 * Creates or updates one help entry and its SEO record. The id query value selects the entry. On
 * first load the category list is bound from [shop_help_category], and for a nonzero id the entry
 * and any SEO row with obj_type 'help' fill the form. On postback, static Save validates the
 * posted fields, runs one batch that either updates by id or inserts after a duplicate-title
 * check, and writes SEO data only when all three SEO fields are filled.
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
using PRINELIN.Common.Enum;


namespace PRINELIN.Web.Admin.Page
{
    /// <summary>
    /// 说明：增加帮助内容，更新帮助内容
    /// 时间：2013-06-08 12:53
    /// </summary>
    public partial class HelpAdd : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);

            int helpId = RequestHelper.QueryInt("id");

            if (IsPostBack)
            {
                Save(helpId);
            }
            else
            {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    // Categories are bound in [sort] order, with id as each item's value and name
                    // as its text.
                    Category.DataSource = SqlHelper.ExecuteDataSet(conn, CommandType.Text,
                        GenSql.SqlList("[shop_help_category]", 0, "[id], [name]", "", "[sort] ASC")).Tables[0];
                    Category.DataValueField = "id";
                    Category.DataTextField = "name";
                    Category.DataBind();
                    // A placeholder with an empty value is put at index 0, ahead of every bound
                    // category.
                    Category.Items.Insert(0, new ListItem("请选择.", ""));

                    if (helpId != 0)
                    {
                        DataRow data = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                            GenSql.SqlById("[shop_help]", "[category_id], [title], [content], [sort]", helpId));

                        // An id with no help row sends the user to Help.aspx and stops filling the
                        // form.
                        if (data == null)
                        {
                            Utils.ShowInfo("参数错误，帮助不存在...", 2, "Help.aspx");
                            return;
                        }
                        Category.SelectedValue = data["category_id"].ToString();
                        this.title.Value = data["title"].ToString();
                        this.content.Value = data["content"].ToString();
                        this.sort.Value = data["sort"].ToString();

                        // The SEO row is keyed by obj_type 'help' and the entry id, the same pair
                        // Save writes through GenSql.UpdateSeo. With no row, the SEO inputs stay
                        // empty.
                        DataRow seo = SqlHelper.ExecuteDataRow(GenSql.SqlList("[shop_seo]", 1, "[title], [keywords], [description]", string.Format("AND [obj_type] = 'help' AND [obj_id] = {0}", helpId), ""));
                        if (seo == null) return;

                        seoTitle.Value = seo["title"].ToString();
                        seoKeywords.Value = seo["keywords"].ToString();
                        seoDesc.Value = seo["description"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="helpId"></param>
        private static void Save(int helpId)
        {
            // Save is static and reads the posted values through RequestHelper, not the page
            // controls. Checks run in the order category, title, content, and the first failure
            // shows a message and returns before any database work.
            int categoryId = RequestHelper.FormInt("Category");
            if (categoryId == 0)
            {
                Utils.ShowInfo("请选择分类！", 1, "about:blank");
                return;
            }

            string title = RequestHelper.FormString("title");
            if (string.IsNullOrEmpty(title))
            {
                Utils.ShowInfo("帮助标题不能为空！", 1, "about:blank");
                return;
            }

            int sort = RequestHelper.FormInt("sort");
            string content = RequestHelper.FormString("content");
            if (string.IsNullOrEmpty(content))
            {
                Utils.ShowInfo("帮助内容不能为空！", 1, "about:blank");
                return;
            }

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();

                // With helpId > 0 the live entry is updated and its id returned. Otherwise the
                // batch returns -1 if a live entry already has this title, or inserts and returns
                // @@IDENTITY. Title and content are parameters, and category and sort are ints
                // formatted into the text.
                int result = 
                    Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(
                    "IF EXISTS (SELECT 1 WHERE {0} > 0) " +
                    "BEGIN " +
                    "UPDATE [shop_help] SET [category_id] = {1}, [title] = @title, [content] = @content, [sort] = {4} " +
                    "WHERE [dele] = 0 AND [id] = {0};" +
                    "SELECT {0}; " +
                    "END " +
                    "ELSE " +
                    "BEGIN " +
                        "IF EXISTS (SELECT 1 FROM [shop_help] WHERE [dele] = 0 AND [title] = @title) " +
                        "BEGIN " +
                            "SELECT -1 ; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                        "INSERT INTO [shop_help] ([category_id], [title], [content], [sort]) " +
                        "VALUES ({1}, @title, @content, {4}); " +
                        "SELECT @@IDENTITY ; " +
                        "END ; " +
                    "END ;", helpId, categoryId, title, content, sort),
                    new SqlParameter[]
                    {
                        new SqlParameter("@title", title),
                        new SqlParameter("@content", content)
                    }));
                // Only the duplicate-title branch yields a negative result, so adding a second
                // entry titled "Returns" stops here before any SEO write.
                if (result < 0)
                {
                    Utils.ShowInfo("帮助已经存在！", 1, "about:blank");
                    return;
                }
                // For a new entry, the identity from the batch becomes the SEO owner id; an edit
                // keeps the query-string id.
                if (helpId == 0) helpId = result;

                //保存SEO信息
                string seoTitle = RequestHelper.FormString("seoTitle"),
                    seoKeywords = RequestHelper.FormString("seoKeywords"),
                    seoDesc = RequestHelper.FormString("seoDesc");

                // SEO is written only when all three fields are non-empty, so leaving any one
                // blank leaves the stored SEO row as it was.
                if (seoTitle != "" && seoKeywords != "" && seoDesc != "")
                {
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, GenSql.UpdateSeo(new seo()
                    {
                        obj_type = "help",
                        obj_id = helpId,
                        title = seoTitle,
                        keywords = seoKeywords,
                        description = seoDesc
                    }));
                }
                // After saving, the user is sent to the Help.aspx list with an empty message.
                Utils.ShowInfo("", 2, "Help.aspx");
            }
        }
    }
}
