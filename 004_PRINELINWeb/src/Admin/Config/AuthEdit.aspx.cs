/*
 * Shows one permission's name and folder for editing on the first request, and on postback saves
 * those two form values as an update or a new row. Page_Load checks the permission first, then
 * branches on IsPostBack, with the id query value steering both paths. Save does all writing in
 * one SQL batch and turns the scalar it returns into a message: -1 for a duplicate, 0 for failure,
 * anything else for success.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Data;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin.Config
{
    public class AuthEdit : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText folder;

        protected void Page_Load(object sender, EventArgs e)
        {
            //权限验证
            Authority((int)eyAuth.权限管理);

            int Id = RequestHelper.QueryInt("id");

            if (IsPostBack)
            {
                Save(Id);
            }
            else
            {
                // An id below 1 loads nothing, so the page becomes an empty add form.
                if (Id < 1) return;

                // Only rows with dele = 0 are read, so a soft-deleted permission is reported the
                // same way as a missing one.
                using (var ds = SqlHelper.ExecuteDataSet(@"SELECT [name], [folder] FROM [dbo].[shop_auth] WHERE [dele] = 0 AND [id] = " + Id))
                using (var dt = ds.Tables[0])
                {
                    if (dt.Rows.Count == 0)
                    {
                        Utils.PageMessage("提示", "此权限信息不存在或是已经被删除...", new System.Collections.Hashtable() { { "权限管理", "Auth.aspx" } });
                        return;
                    }

                    name.Value = dt.Rows[0]["name"].ToString();
                    folder.Value = dt.Rows[0]["folder"].ToString();
                }
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        private void Save(int authId)
        {
            string name = RequestHelper.FormString("name");
            string folder = RequestHelper.FormString("folder");

            // Both fields are required, and a missing value stops the save before any database
            // work.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(folder)) 
            {
                Utils.ShowInfo("权限信息请填写完整...", 1, "about:blank");
                return;
            }

            int result;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // With authId above 0 the batch updates that live row and selects authId, whether
                // or not a row matched. Otherwise it selects -1 when any row, deleted or not, has
                // the same name and folder pair, and else inserts and selects the new identity.
                // For example, authId 0 with an unused pair returns the new row's id.
                result = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(@"IF EXISTS (SELECT 1 WHERE {0} > 0) BEGIN UPDATE [dbo].[shop_auth] SET [name] = @name, [folder] = @folder WHERE [dele] = 0 AND [id] = {0}; SELECT {0}; END ELSE BEGIN IF EXISTS (SELECT 1 FROM [dbo].[shop_auth] WHERE [name] = @name AND [folder] = @folder) BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [dbo].[shop_auth] ([name], [folder]) VALUES (@name, @folder); SELECT @@IDENTITY; END END", authId), new SqlParameter("@name", name), new SqlParameter("@folder", folder)));
            }
            // Only the duplicate branch yields -1; any positive value is the updated or new id.
            if (result == -1)
            {
                Utils.ShowInfo("该权限信息已存在！", 1, "about:blank");
                return;
            }
            else if (result == 0)
            {
                Utils.ShowInfo("提交失败，请重试！", 1, "about:blank");
                return;
            }
            
            Utils.ShowInfo("成功！", 2, "Auth.aspx");
        }
    }
}
