/*
 * Handles mobile login and logout in OnInit, chosen by Action. "out" clears the user, resets the
 * cart address, saves the session, stores it in ASP.NET session state and expires the session
 * cookie. "do" validates the posted mobile number and password, compares the password's MD5 hash
 * with the stored one, and on a match saves the user into the session the same way. Validation and
 * lookup errors collect in info.
 */
using System.Web;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.wap
{
    public class login : BasePage
    {
        protected string mobile;
        #region protected override void OnInit(EventArgs e)
        protected override void OnInit(System.EventArgs e)
        {
            // The base OnInit runs first; Action and session are read only after it.
            base.OnInit(e);
            if (Action == "out")
            {
                session.user = null;
                session.cart.addr = new PRINELIN.Model.user_addr();
                MsSql.Session(session, true);
                Session[Config.SitePrefix + "SessionID"] = session;
                var sessionCookie = Request.Cookies[Config.SitePrefix + "SessionID"];
                if (sessionCookie != null)
                {
                    sessionCookie.Value = "";
                    // An empty value with an expiry one day in the past makes the browser drop the
                    // cookie.
                    sessionCookie.Expires = System.DateTime.Now.AddDays(-1);
                    Response.AppendCookie(sessionCookie);
                }
                ShowMessage(MessageType.info, "您已经安全退出了登录! ", new System.Collections.Hashtable { { "重新登录", "login.aspx" }, { "返回首页", "/index.aspx" } });
            }
            else if (Action == "do")
            {
                mobile = RequestHelper.FormString("mobile");
                var password = RequestHelper.FormString("password");
                if (!Utils.IsMobile(mobile))
                {
                    info = "手机号码错误！";
                }
                // Passwords need 3 to 16 characters and no spaces: "ab" fails and "abc" passes.
                // Errors are joined with <br/>, so a bad number and a bad password both show.
                if (password.Length < 3 || password.Length > 16 || password.IndexOf(" ") != -1)
                {
                    info += (string.IsNullOrEmpty(info) ? "" : "<br/>") + "密码3-16位且不能包含空格!";
                }

                // Any validation error ends the handler before the user lookup.
                if (!string.IsNullOrEmpty(info))
                {
                    return;
                }
                // Stored passwords are compared as MD5 hashes, so the posted value is hashed
                // first.
                password = Utils.Md5(password);
                var user = MsSql.User(mobile);
                if (user == null) info = "手机号码(账号)不存在.";
                else if (user.password != password) info = "密码错误!";
                else
                {
                    session.user = user;
                    MsSql.Session(session, true);
                    Session[Config.SitePrefix + "SessionID"] = session;
                    ShowMessage(MessageType.info, "恭喜，登录成功! ", new System.Collections.Hashtable { { "用户中心", "user.aspx" } });
                }
            }
        }
        #endregion
        /// <summary>
        /// Starts empty so the += above appends without a leading break; field initializers run at
        /// construction, before OnInit.
        /// </summary>
        protected string info = "";
    }
}
