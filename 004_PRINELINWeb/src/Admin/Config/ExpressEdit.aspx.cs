/*
 * Adds or edits one row of shop_express, the table this page reads and writes for a logistics
 * company. Page_Load reads the id from the query string and, on a postback, first hands it to
 * Save. Save runs one SQL batch that updates the row, refuses a duplicate name, or inserts, and
 * reports the outcome through Utils.ShowInfo. Then, whenever the id is nonzero, the live row (dele
 * = 0) is read back into the name, website and sort inputs, so an edit postback also reloads the
 * stored values.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Config
{
    /// <summary>
    /// 添加与修改物流公司页
    /// </summary>
    public class ExpressEdit : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        /// <summary>
        /// Server-side inputs that are filled from the database row; Save reads the posted form
        /// fields by the same names, not these controls.
        /// </summary>
        protected HtmlInputText name;
        protected HtmlInputText website;
        protected HtmlInputText sort;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.权限管理);
            // An id of 0 is treated as add mode: no row is loaded below, and Save takes its insert
            // branch.
            int expressId = RequestHelper.QueryInt("id");
            if (IsPostBack)
            {
                // Save runs before the reload, so the read below sees what Save just wrote.
                Save(expressId);
            }
            if (expressId == 0) return;
            using (DataTable dt =
                    SqlHelper.ExecuteDataSet(
                        string.Format(
                            "SELECT [name], [website], [sort] FROM [dbo].[shop_express] WHERE [dele] = 0 AND [id] = {0}",
                            expressId)).Tables[0])
            {
                // No live row has this id: either it never existed or it is soft-deleted with dele
                // = 1.
                if (dt.Rows.Count == 0)
                {
                    Utils.PageMessage("有错误发生", "您请求的物流公司信息不存在或是已经被删除...", new Hashtable { { "物流公司", "Express.aspx" } });
                    return;
                }
                // Only the first row is used; the id query matches at most the one row with that
                // id.
                name.Value = dt.Rows[0]["name"].ToString();
                website.Value = dt.Rows[0]["website"].ToString();
                sort.Value = dt.Rows[0]["sort"].ToString();
            }
        }

        private void Save(int expressId)
        {
            string name = RequestHelper.FormString("name");
            string website = RequestHelper.FormString("website");
            int sort = RequestHelper.FormInt("sort");
            // Both name and website are required; sort is not checked and is taken as the form
            // parses it.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(website))
            {
                Utils.ShowInfo("物流公司信息请填写完整...", 1, "about:blank");
                return;
            }

            // result is declared outside the using block so the connection is closed before any message
            // is shown.
            int result;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                // result is the batch's single selected value. For id 5 the UPDATE runs and SELECT
                // 5 returns 5, even if no live row matched. For id 0 it returns -1 when a live row
                // already has the same name, otherwise the @@IDENTITY of the new row.
                result =
                   Convert.ToInt32( SqlHelper.ExecuteScalar(conn, CommandType.Text,
                        string.Format("IF EXISTS (SELECT 1 WHERE {0} > 0) " +
                "BEGIN UPDATE [dbo].[shop_express] SET [name] = @name, [website] = @website, [sort] = {1} " +
                "WHERE [dele] = 0 AND [id] = {0}; SELECT {0}; END " +
                "ELSE " +
                "BEGIN IF EXISTS (SELECT 1 FROM [dbo].[shop_express] WHERE [dele] = 0 AND [name] = @name) " +
                "BEGIN SELECT -1; END " +
                "ELSE " +
                "BEGIN INSERT INTO [dbo].[shop_express] ([name], [website], [sort]) VALUES (@name, @website, {1});SELECT @@IDENTITY; END END",
                                      expressId, sort),
                        new SqlParameter("@name", name), new SqlParameter("@website", website)));
            }

            // -1 can only come from the add branch, when a live company already uses this name.
            if (result == -1)
            {
                Utils.ShowInfo("该物流公司信息已存在！", 1, "about:blank");
                return;
            }
            if (result == 0)
            {
                Utils.ShowInfo("提交失败，请重试！", 1, "about:blank");
                return;
            }
            // Any other value is a positive id and is treated as success.
            Utils.ShowInfo("成功！", 2, "Express.aspx");
        }
    }
}
