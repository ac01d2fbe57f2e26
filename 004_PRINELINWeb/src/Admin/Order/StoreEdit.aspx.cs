/*
 * Adds or edits a storage location, keyed by the id query value. On postback, Page_Load checks
 * each field group in turn. A single SQL batch then either updates the live row, when the id is
 * positive, or inserts a new row with dele set to 0. After the postback block, a nonzero id causes
 * the matching live row to be read into the inputs. An id of 0 skips that read and leaves an empty
 * add form.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Order
{
    public class StoreEdit : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText alias;
        protected HtmlInputCheckBox isdef;
        protected HtmlInputText name;
        protected HtmlInputText address;
        protected HtmlInputText zip;
        protected HtmlInputText mobile;
        protected HtmlInputText phone;
        protected HtmlTextArea remarks;

        protected void Page_Load(object sender, EventArgs e)
        {
            //权限验证
            Authority((int)eyAuth.查看);

            int Id = RequestHelper.QueryInt("id");

            #region 修改生成
            if (IsPostBack)
            {
                // These locals share names with the input fields and hide them inside this block,
                // so the fields are used again only after it.
                string alias = RequestHelper.FormString("alias");
                if (string.IsNullOrEmpty(alias))
                {
                    Utils.ShowInfo("请填写仓储名称", 1, "about:blank");
                }

                string name = RequestHelper.FormString("name");
                if (string.IsNullOrEmpty(name))
                {
                    Utils.ShowInfo("请填写联系人", 1, "about:blank");
                }

                string address = RequestHelper.FormString("address");
                string zip = RequestHelper.FormString("zip");
                // Address and zip are required together, and an empty value in either one triggers
                // the message.
                if (string.IsNullOrEmpty(address) || string.IsNullOrEmpty(zip))
                {
                    Utils.ShowInfo("请填写仓储地址和邮编！", 1, "about:blank");
                }

                string mobile = RequestHelper.FormString("mobile");
                string phone = RequestHelper.FormString("phone");
                // Only one contact number has to be valid. The message appears only when the
                // mobile and the phone both fail their checks, so an invalid mobile with a valid
                // phone passes.
                if (!Utils.IsMobile(mobile) && !Utils.IsTele(phone))
                {
                    Utils.ShowInfo("请正确填写手机或电话号码！", 1, "about:blank");
                }
                string remarks = RequestHelper.FormString("remarks");
                byte isdef = RequestHelper.FormByte("isdef");

                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    // Id and isdef are formatted into the text as numbers, while every string goes
                    // in as a parameter, with null replaced by an empty string. The value that
                    // each branch selects is not read by this code.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, string.Format(@"IF EXISTS ( SELECT 1 WHERE {0} > 0 ) BEGIN UPDATE [dbo].[shop_store] SET [alias] = @alias, name = @name, [address] = @address, [zip] = @zip, [mobile] = @mobile, [phone] = @phone, [remarks] = @remarks, [isdef] = {1} WHERE [dele] = 0 AND [id] = {0} ; SELECT {0} ; END ELSE BEGIN INSERT INTO [dbo].[shop_store] ([alias], [name], [address], [zip], [mobile], [phone], [remarks], [isdef], [dele]) VALUES (@alias, @name, @address, @zip, @mobile, @phone, @remarks, {1}, 0) ; SELECT @@IDENTITY ; END", Id, isdef),
                        new SqlParameter("@alias", alias ?? string.Empty),
                        new SqlParameter("@name", name ?? string.Empty),
                        new SqlParameter("@address", address ?? string.Empty),
                        new SqlParameter("@zip", zip ?? string.Empty),
                        new SqlParameter("@mobile", mobile ?? string.Empty),
                        new SqlParameter("@phone", phone ?? string.Empty),
                        new SqlParameter("@remarks", remarks ?? string.Empty));
                }

                // The message depends only on Id: 0 reports an add, and any other value reports an
                // edit.
                Utils.ShowInfo((Id == 0 ? "添加" : "修改") + "成功！", 2, "Store.aspx");
            }
            #endregion

            // With an id of 0 there is no row to load.
            if (Id == 0) return;

            // Only a live row with dele = 0 is read. isdef is compared as an int, so only a stored
            // 1 checks the box.
            using (var dt = SqlHelper.ExecuteDataTable(@"SELECT [alias], [name], [address], [zip], [mobile], [phone], [remarks], [isdef] FROM [dbo].[shop_store] WHERE [dele] = 0 AND [id] = " + Id))
            {
                if (dt.Rows.Count == 0)
                {
                    Utils.ShowInfo("参数错误！", 1, "Store.aspx");
                }

                alias.Value = dt.Rows[0]["alias"].ToString();
                name.Value = dt.Rows[0]["name"].ToString();
                address.Value = dt.Rows[0]["address"].ToString();
                zip.Value = dt.Rows[0]["zip"].ToString();
                mobile.Value = dt.Rows[0]["mobile"].ToString();
                phone.Value = dt.Rows[0]["phone"].ToString();
                remarks.Value = dt.Rows[0]["remarks"].ToString();
                isdef.Checked = Convert.ToInt32(dt.Rows[0]["isdef"]) == 1;
            }
        }
    }
}
