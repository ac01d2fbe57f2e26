/*
 * Creates, edits and soft-deletes brands in shop_brand, with optional SEO text kept in shop_seo
 * under obj_type 'brand'. Page_Load first handles action=dele by setting dele = 1 on the brand. On
 * a postback it then calls Save; on a first request with an id it loads the brand and its SEO row
 * into the inputs. Save writes the brand through one SQL batch that updates, rejects a matching
 * name and alias, or inserts. It writes SEO only when all three SEO fields are filled, and ends
 * with a message pointing to BrandList.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// 创建或修改品牌页
    /// </summary>
    public class BrandAdd : BaseAdminPage
    {
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText alias;
        protected HtmlInputText url;
        protected HtmlInputText logo;
        protected HtmlInputText sort;
        protected HtmlTextArea description;
        protected HtmlInputText seo_title;
        protected HtmlInputText seo_keywords;
        protected HtmlTextArea seo_description;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Brands use the same permission as categories.
            Authority((int)eyAuth.产品管理);

            int brandId = RequestHelper.QueryInt("id");
            // Deletion only marks the row with dele = 1 and needs a positive id; a row already
            // marked is not matched by the WHERE.
            if (RequestHelper.QueryString("action") == "dele" && brandId > 0)
            {
                SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionString, CommandType.Text,
                    string.Format("UPDATE [dbo].[shop_brand] SET [dele] = 1 WHERE [dele] = 0 AND [id] = {0}",
                                  brandId));
                Utils.ShowInfo("删除成功！", 5, "");
            }

            if (IsPostBack)
            {
                Save(brandId);
            }
            else
            {
                // Without an id the form stays empty for a new brand.
                if (brandId == 0) return;
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();
                    // GenSql.SqlById builds the lookup for this id; a null row means no match.
                    DataRow dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text, GenSql.SqlById("[shop_brand]",
                                                                                                 "[name], [alias], [logo], [url], [description], [sort]",
                                                                                                 brandId));
                    if (dr == null)
                    {
                        Utils.ShowInfo("参数错误，品牌不存在...", 1, "BrandList.aspx");
                        return;
                    }

                    name.Value = dr["name"].ToString();
                    alias.Value = dr["alias"].ToString();
                    logo.Value = dr["logo"].ToString();
                    url.Value = dr["url"].ToString();
                    description.Value = dr["description"].ToString();
                    sort.Value = dr["sort"].ToString();

                    // The SEO lookup runs through SqlHelper's own connection rather than conn. A
                    // missing SEO row leaves the SEO inputs empty and ends the load.
                    DataRow seoRow =
                        SqlHelper.ExecuteDataRow(GenSql.SqlList("[shop_seo]", 1, "[title], [keywords], [description]",
                                                                string.Format(
                                                                    "AND [obj_type] = 'brand' AND [obj_id] = {0}",
                                                                    brandId), ""));
                    if (seoRow == null) return;
                    seo_title.Value = seoRow["title"].ToString();
                    seo_keywords.Value = seoRow["keywords"].ToString();
                    seo_description.Value = seoRow["description"].ToString();
                }
            }
        }

        /// <summary>
        /// Save is static and reads every value from the posted form, not from the page's input
        /// controls.
        /// </summary>
        private static void Save(int brandId)
        {
            string name = RequestHelper.FormString("name");
            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("品牌名称不能为空！", 3, "");
            }
            string alias = RequestHelper.FormString("alias");
            string url = RequestHelper.FormString("url");
            string logo = RequestHelper.FormString("logo");
            int sort = RequestHelper.FormInt("sort", 0);
            string description = RequestHelper.FormString("description");
            if (string.IsNullOrEmpty(description))
            {
                Utils.ShowInfo("品牌介绍不能为空！", 3, "");
            }

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();

                // One batch covers both add and edit. brandId 8 runs the UPDATE and returns 8. For
                // brandId 0, -1 comes back when a live brand has the same name and the same alias,
                // so the same name with a different alias is inserted. A new brand returns its
                // identity, for example 12. Each parameter falls back to an empty string, because
                // a SqlParameter whose Value is null sends no value.
                int result =
                    Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text,
                                                            string.Format(
                                                                "IF EXISTS (SELECT 1 WHERE {0} > 0) " +
                                                                "BEGIN UPDATE [shop_brand] SET [name] = @name, [alias] = @alias, [logo] = @logo, [url] = @url, [description] = @description, [sort] = {1} " +
                                                                "WHERE [dele] = 0 AND [id] = {0};SELECT {0}; END " +
                                                                "ELSE " +
                                                                "BEGIN IF EXISTS (SELECT 1 FROM [shop_brand] WHERE [dele] = 0 AND [name] = @name AND [alias] = @alias) " +
                                                                "BEGIN SELECT -1 ; END " +
                                                                "ELSE " +
                                                                "BEGIN INSERT INTO [shop_brand] ([name], [alias], [logo], [url], [description], [sort]) VALUES (@name, @alias, @logo, @url, @description, {1}); SELECT @@IDENTITY ; " +
                                                                "END ; END ;",
                                                                brandId, sort),
                                                            new SqlParameter("@name", name ?? ""),
                                                            new SqlParameter("@alias", alias ?? ""),
                                                            new SqlParameter("@logo", logo ?? ""),
                                                            new SqlParameter("@url", url ?? ""),
                                                            new SqlParameter("@description", description ?? "")));

                if (result < 0)
                {
                    Utils.ShowInfo("品牌“" + name + "”已经存在！", 1, "about:blank");
                }
                else if (result == 0)
                {
                    Utils.ShowInfo("有错误发生，请重试...", 1, "about:blank");
                }
                else
                {
                    // A new brand takes the returned identity, so its SEO row points to the
                    // inserted row.
                    if (brandId == 0) brandId = result;

                    //操作SEO
                    string seoTitle = RequestHelper.FormString("seo_title");
                    string seoKeywords = RequestHelper.FormString("seo_keywords");
                    string seoDescription = RequestHelper.FormString("seo_description");
                    // SEO is written only when all three fields are non-empty; one blank field
                    // skips the write and leaves any stored SEO row unchanged.
                    if (seoTitle != "" && seoKeywords != "" && seoDescription != "")
                    {
                        // GenSql.UpdateSeo builds the statement from the seo model, and it runs on
                        // the same open connection as the brand batch.
                        SqlHelper.ExecuteNonQuery(conn, CommandType.Text, GenSql.UpdateSeo(new seo()
                                                                                               {
                                                                                                   obj_type = "brand",
                                                                                                   obj_id = brandId,
                                                                                                   title = seoTitle,
                                                                                                   keywords = seoKeywords,
                                                                                                   description =
                                                                                                       seoDescription
                                                                                               }));
                    }
                }
                Utils.ShowInfo("", 2, "BrandList.aspx");
            }
        }
    }
}
