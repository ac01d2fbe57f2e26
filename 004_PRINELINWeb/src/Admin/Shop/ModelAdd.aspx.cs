/*
 * Creates or edits a shop_model record. A first load with an id fills the form from the stored
 * row. A postback runs Save, which requires a name and a logo. It then executes one SQL batch that
 * refuses a name already used by another non-deleted model, for both edits and inserts, before
 * updating or inserting. Save is static and takes everything from the posted form, not from the
 * page's controls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    public class ModelAdd : BaseAdminPage
    {
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText logo;
        protected HtmlInputCheckBox islink;
        protected HtmlInputText link;
        protected HtmlInputCheckBox enable;
        protected HtmlInputCheckBox isbr;
        protected HtmlInputText sort;
        protected HtmlInputSubmit btnSave;
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            var modelId = RequestHelper.QueryInt("id");
            if (IsPostBack) Save(modelId);
            else
            {
                // The connection is opened before the id check, so loading the blank form with id
                // 0 still opens a connection and then disposes it.
                using (var sqlcon = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (sqlcon.State != ConnectionState.Open)
                        sqlcon.Open();
                    if (modelId == 0) return;
                    var model = SqlHelper.ExecuteDataRow(sqlcon, CommandType.Text, GenSql.SqlById("[shop_model]", "[name], [logo], [islink], [link], [enable], [isbr], [sort]", modelId));
                    // A null row is treated as a missing model, and a message is shown instead of
                    // filling the form.
                    if (model == null)
                    {
                        Utils.ShowInfo("模型不存在...", 3, "");
                        return;
                    }
                    name.Value = model["name"].ToString();
                    logo.Value = model["logo"].ToString();
                    // Byte flags tick their checkbox only when the stored value is 1.
                    islink.Checked = Convert.ToByte(model["islink"]) == 1;
                    isbr.Checked = Convert.ToByte(model["isbr"]) == 1;
                    link.Value = model["link"].ToString();
                    enable.Checked = Convert.ToByte(model["enable"]) == 1;
                    sort.Value = model["sort"].ToString();
                }
            }
        }

        /// <summary>
        /// Static, so it cannot touch the page's controls; every value comes from the posted form
        /// by name.
        /// </summary>
        static void Save(int modelId)
        {
            var name = RequestHelper.FormString("name");
            var logo = RequestHelper.FormString("logo");
            var islink = RequestHelper.FormByte("islink");
            var link = RequestHelper.FormString("link");
            var isbr = RequestHelper.FormByte("isbr");
            var sort = RequestHelper.FormInt("sort");
            var enable = RequestHelper.FormByte("enable");
            // Name and logo are both required; each failure shows its message and returns before
            // any database work.
            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("模型名称不能为空！", 1, "about:blank"); return;
            }
            if (string.IsNullOrEmpty(logo))
            {
                Utils.ShowInfo("模型Logo不能为空！", 1, "about:blank"); return;
            }
            object result;
            using (var sqlcon = new SqlConnection(SqlHelper.ConnectionString))
            {
                // For an edit, the duplicate check skips the row's own id, so keeping the same
                // name is allowed. The update then selects the id only if a non-deleted row with
                // that id exists, so an unknown or deleted id returns no row. New models get the
                // same name check, then an insert that selects @@IDENTITY.
                var cmd = new SqlCommand(
                    "IF EXISTS (SELECT 1 WHERE @id > 0) " +
                    "BEGIN " +
                        "IF EXISTS (SELECT 1 FROM [dbo].[shop_model] WHERE [dele] = 0 AND [name] = @name AND [id] <> @id) " +
                        "BEGIN " +
                        "SELECT -1; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                            "UPDATE [dbo].[shop_model] SET [name] = @name, [logo] = @logo, [islink] = @islink, [link] = @link, [enable] = @enable, [isbr] = @isbr, [sort] = @sort WHERE [dele] = 0 AND [id] = @id; SELECT [id] FROM [dbo].[shop_model] WHERE [dele] = 0 AND [id] = @id; " +
                        "END " +
                    "END " +
                    "ELSE " +
                    "BEGIN " +
                        "IF EXISTS (SELECT 1 FROM [dbo].[shop_model] WHERE [dele] = 0 AND [name] = @name) " +
                        "BEGIN " +
                        "SELECT -1; " +
                        "END " +
                        "ELSE " +
                        "BEGIN " +
                            "INSERT INTO [dbo].[shop_model] ([name], [logo], [islink], [link], [enable], [isbr], [sort]) VALUES (@name, @logo, @islink, @link, @enable, @isbr, @sort);SELECT @@IDENTITY; " +
                        "END " +
                    "END", sqlcon);
                cmd.Parameters.AddWithValue("@id", modelId);
                cmd.Parameters.AddWithValue("@name", name ?? "");
                cmd.Parameters.AddWithValue("@logo", logo ?? "");
                cmd.Parameters.AddWithValue("@islink", islink);
                cmd.Parameters.AddWithValue("@link", link ?? "");
                cmd.Parameters.AddWithValue("@enable", enable);
                cmd.Parameters.AddWithValue("@isbr", isbr);
                cmd.Parameters.AddWithValue("@sort", sort);
                sqlcon.Open();
                result = cmd.ExecuteScalar();
            }
            // Convert.ToInt32 turns a null scalar into 0. An edit of an unknown id therefore lands
            // in the failure branch, while the @@IDENTITY value converts directly to the new id.
            var savedId = Convert.ToInt32(result);
            if (savedId == -1)
            {
                Utils.ShowInfo("模型名称已经存在！", 1, "about:blank");
            }
            else if (savedId == 0)
            {
                Utils.ShowInfo("操作失败，请重试！", 1, "about:blank");
            }
            else
            {
                // Success shows an empty message and leads to Model.aspx.
                Utils.ShowInfo("", 2, "Model.aspx");
            }
        }

    }

}
