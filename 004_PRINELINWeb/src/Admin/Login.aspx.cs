/*
 * Handles the back-office login form. On a POST it looks the admin up by trimmed username,
 * compares the MD5 of the typed password, refuses locked accounts, records the login, then keeps
 * the admin in Session and an encrypted LoginInfo cookie before redirecting to Index.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin
{
    /// <summary>
    /// 后台登录
    /// </summary>
    public partial class Login : System.Web.UI.Page
    {
        protected string Message = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // A GET only renders the form, with Message still empty.
            if (Request.HttpMethod != "POST") return;

            string username = RequestHelper.FormString("username").Trim();
            admin a = username == "" ? null : MsSql.Admin(username);
            // An unknown name and a wrong password give the same message; an empty username skips
            // the lookup and fails here too.
            if (a == null || a.userpass != Utils.Md5(RequestHelper.FormString("password")))
            {
                Message = "用户名或密码错误！";
                return;
            }
            // Checked only once the password matched, so the locked message is shown only to
            // someone who typed the right password.
            if (a.islock == 1)
            {
                Message = "该管理员已被锁定！";
                return;
            }

            SqlHelper.ExecuteNonQuery("UPDATE [dbo].[shop_admin] SET [lasttime] = GETDATE(), [lastip] = @lastip, [logins] = [logins] + 1 WHERE [id] = @id",
                new SqlParameter("@lastip", Request.UserHostAddress), new SqlParameter("@id", a.id));
            Session["Admin"] = a;
            // BaseAdminPage.Admin读取Cookie时取第二段为用户名
            string info = string.Format("{0}|{1}|{2}", a.id, a.username, DateTime.Now.Ticks);
            // For id 7 and username admin the plain text is 7|admin| followed by the current tick
            // count; it is encrypted with the SecretKey setting, and HttpOnly keeps page scripts
            // from reading the cookie.
            Response.Cookies.Add(new HttpCookie("LoginInfo", Utils.Encrypt(Utils.GetConfigString("SecretKey"), info)) { HttpOnly = true });
            // Response.Redirect ends the request, so on success nothing runs after this line.
            Response.Redirect("Index.aspx");
        }
    }
}
