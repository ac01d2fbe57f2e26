/*
 * Lets an admin create or edit an operator account. The first request binds the permission list
 * from shop_auth to Repeater1. When the query-string id is positive, that request also fills the
 * form from the matching live shop_admin row. On postback, Save validates the posted fields and
 * runs a single batch that updates or inserts the operator. For non-super operators it then syncs
 * their shop_admin_auth rows. OperId, read from the query string on every request, tells both
 * paths which operator is meant; 0 means a new one.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINELIN.Data;
using PRINELIN.Common;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Config {
    /// <summary>
    /// 操作管理员页面
    /// </summary>
    public class OperatorEdit : BaseAdminPage {

        protected int OperId;

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox username;
        protected HtmlInputPassword userpass;
        protected HtmlInputPassword confirm;
        protected HtmlInputRadioButton super_n;
        protected HtmlInputRadioButton super_s;
        protected Repeater Repeater1;
        protected HtmlInputCheckBox islock;
        protected HtmlInputText nick;
        protected HtmlInputText operno;
        protected HtmlInputText depart;
        protected HtmlTextArea remarks;
        protected Label addtime;
        protected Label logintime;
        protected Label loginip;
        protected Label logins;

        protected void Page_Load(object sender, EventArgs e) {
            // The permission check runs before any branch, so it guards both the initial display
            // and the save.
            Authority((int)eyAuth.权限管理);
            OperId = RequestHelper.QueryInt("id");
            if (IsPostBack)
                Save(OperId);
            else {
                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString)) {
                    // The full permission list is bound for both new and existing operators,
                    // ordered by id.
                    Repeater1.DataSource = SqlHelper.ExecuteDataTable(conn, CommandType.Text, "SELECT [id], [name] FROM [dbo].[shop_auth] ORDER BY [id] ASC");
                    Repeater1.DataBind();
                    if (OperId > 0) {
                        // Only rows with dele = 0 count, so a soft-deleted operator is reported as
                        // missing. The stored password hash is selected but never put in the form,
                        // so the password boxes arrive empty, which Save reads as keeping the
                        // current password.
                        using (DataTable dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, String.Format("SELECT [username], [userpass], [super], [usernick], [number], [department], [addtime], [lasttime], [lastip], [logins], [islock], [remarks] FROM [dbo].[shop_admin] WHERE [dele] = 0 AND [id] = {0}", OperId)).Tables[0]) {
                            if (dt.Rows.Count == 0) {
                                Utils.ShowInfo("此管理员信息不存在或是已经被删除！", 2, "Operator.aspx");
                                return;
                            }
                            username.Text = dt.Rows[0]["username"].ToString();
                            // A stored 1 selects the super radio and any other value selects the
                            // normal one; Convert.ToByte throws on DBNull or on values outside 0
                            // to 255.
                            if (Convert.ToByte(dt.Rows[0]["super"]) == 1)
                                super_s.Checked = true;
                            else {
                                super_n.Checked = true;
                            }
                            nick.Value = dt.Rows[0]["usernick"].ToString();
                            operno.Value = dt.Rows[0]["number"].ToString();
                            depart.Value = dt.Rows[0]["department"].ToString();
                            remarks.Value = dt.Rows[0]["remarks"].ToString();
                            islock.Checked = Convert.ToByte(dt.Rows[0]["islock"]) == 1;
                            // The audit columns are display-only labels; Save never posts them
                            // back.
                            addtime.Text = dt.Rows[0]["addtime"].ToString();
                            logintime.Text = dt.Rows[0]["lasttime"].ToString();
                            loginip.Text = dt.Rows[0]["lastip"].ToString();
                            logins.Text = dt.Rows[0]["logins"].ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and each failure shows a message and returns before any
        /// database work, so nothing is written until every check passes.
        /// </summary>
        private void Save(int operId) {
            string username = RequestHelper.FormString("username");
            if (String.IsNullOrEmpty(username)) {
                Utils.ShowInfo("用户名不能为空！", 1, "about:blank");
                return;
            }
            string password = RequestHelper.FormString("userpass");
            string confirm = RequestHelper.FormString("confirm");
            // A password is mandatory only when creating (operId 0); on edit an empty password
            // leaves the stored one unchanged.
            if (operId == 0 && String.IsNullOrEmpty(password)) {
                Utils.ShowInfo("请输入密码...", 1, "about:blank");
                return;
            }
            if (!String.IsNullOrEmpty(password)) {
                // A new password must be 3 to 20 characters with no spaces: "ab" or "a b c" is
                // rejected, "abc" is accepted.
                if (password.Length < 3 || password.Length > 20 || password.IndexOf(" ") != -1) {
                    Utils.ShowInfo("密码输入错误，不修改请保持空白...", 1, "about:blank");
                    return;
                }
                if (password != confirm) {
                    Utils.ShowInfo("两次密码输入不一致！", 1, "about:blank");
                    return;
                }
                // Only the Md5 result reaches the database. An empty password stays empty, which
                // later drops [userpass] from the UPDATE.
                password = Utils.Md5(password);
            }
            // When super is 1, auth is cleared and no permission rows are written. Any other value
            // requires at least one checked permission.
            byte super = RequestHelper.FormByte("super");
            string auth = RequestHelper.FormString("auth");
            if (super == 1)
                auth = "";
            else {
                if (auth == "") {
                    Utils.ShowInfo("请选择管理权限！", 1, "about:blank");
                    return;
                }
            }
            string name = RequestHelper.FormString("nick");
            if (String.IsNullOrEmpty(name)) {
                Utils.ShowInfo("请输入你的称呼！", 1, "about:blank");
                return;
            }
            string no = RequestHelper.FormString("operno");
            string depart = RequestHelper.FormString("depart");
            string remarks = RequestHelper.FormString("remarks");
            byte isLock = RequestHelper.FormByte("islock");
            int adminId;
            // The batch returns a single scalar. With @id > 0 it updates the live row (adding
            // [userpass] only when a new password was given) and returns @id whether or not a row
            // matched. Otherwise it returns -1 if a live row has the same department, number and
            // username, and if not, inserts and returns @@IDENTITY.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(String.Format(@"
                IF EXISTS (SELECT 1 WHERE @id > 0)
                    BEGIN
                        UPDATE [dbo].[shop_admin] SET [username] = @username{0}, [super] = @super, [usernick] = @usernick, [number] = @number, [department] = @department, [remarks] = @remarks, [islock] = @islock WHERE [dele] = 0 AND [id] = @id;
                        SELECT @id;
                    END
                ELSE
                    BEGIN
                        IF EXISTS (SELECT 1 FROM [dbo].[shop_admin] WHERE [dele] = 0 AND [department] = @department AND [number] = @number AND [username] = @username)
                            BEGIN SELECT -1; END
                        ELSE
                            BEGIN
                                INSERT INTO [dbo].[shop_admin] ([username], [userpass], [super], [usernick], [number], [department], [remarks], [islock]) VALUES (@username, @userpass, @super, @usernick, @number, @department, @remarks, @islock);
                                SELECT @@IDENTITY;
                            END
                    END 
                ",
                String.IsNullOrEmpty(password) ? "" : ", [userpass] = @userpass"
                ), conn)) {
                cmd.Parameters.AddWithValue("@id", operId);
                cmd.Parameters.AddWithValue("@username", username ?? "");
                // @userpass is always supplied even when the UPDATE text does not reference it; on
                // insert it carries the hash.
                cmd.Parameters.AddWithValue("@userpass", password ?? "");
                cmd.Parameters.AddWithValue("@super", super);
                cmd.Parameters.AddWithValue("@usernick", name ?? "");
                cmd.Parameters.AddWithValue("@number", no ?? "");
                cmd.Parameters.AddWithValue("@department", depart ?? "");
                cmd.Parameters.AddWithValue("@remarks", remarks ?? "");
                cmd.Parameters.AddWithValue("@islock", isLock);
                conn.Open();
                adminId = Convert.ToInt32(cmd.ExecuteScalar());
            }

            // The scalar is decoded as -1 for a duplicate, 0 for failure, and any other value for
            // the operator id used below.
            if (adminId == -1)
                Utils.ShowInfo("管理员信息已经存在！", 1, "about:blank");
            else if (adminId == 0)
                Utils.ShowInfo("提交失败，请重试！", 1, "about:blank");
            else {
                // Permission sync happens only for super == 0, so a super value other than 0 or 1
                // passes validation yet writes no permission rows.
                if (super == 0) {
                    StringBuilder sb = new StringBuilder();
                    // Each comma-separated id goes through Convert.ToInt32, so a non-numeric entry
                    // throws before any SQL runs.
                    string[] ids = RequestHelper.FormString("auth", ',');
                    // A row is inserted only when no live row for that pair exists. The SELECT -1
                    // branch just yields a result set that ExecuteNonQuery discards.
                    foreach (string item in ids)
                        sb.AppendFormat("IF EXISTS(SELECT 1 FROM [shop_admin_auth] WHERE [dele] = 0 AND [admin_id] = {0} AND [auth_id] = {1}) BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [shop_admin_auth] ([admin_id], [auth_id]) VALUES ({0}, {1}); END;",
                            adminId, Convert.ToInt32(item));
                    // Live rows whose auth_id is not posted are soft-deleted. For example,
                    // existing 2 and 3 with posted "2,5" inserts 5, keeps 2 and sets dele = 1 on
                    // 3.
                    sb.AppendFormat(@"UPDATE [dbo].[shop_admin_auth] SET [dele] = 1 WHERE [dele] = 0 AND [admin_id] = {0} AND NOT [auth_id] IN ({1})", adminId, String.Join(",", ids));
                    if (sb.Length != 0)
                        SqlHelper.ExecuteNonQuery(sb.ToString());
                }
                Utils.ShowInfo("成功！", 2, "Operator.aspx");
            }
          
        }
    }
}
