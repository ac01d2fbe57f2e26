/*
 * Base class for admin pages. It finds the signed-in admin in session state or, failing that, in a
 * LoginInfo value from the form or a cookie, decrypted with the SecretKey setting. OnInit sends
 * anyone without an admin to the login page through ExitSystem, and Authority answers 403 unless
 * the admin is a super admin or holds the requested auth id. Page errors are logged to a file per
 * day and per admin, and their message is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using System.Collections;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Common
{
    /// <summary>
    /// 后台基类
    /// </summary>
    public class BaseAdminPage : Page
    {
        /// <summary>
        /// Rows per page for paged lists; 15 unless a derived page changes it.
        /// </summary>
        protected int PageSize;
        protected BaseAdminPage()
        {
            PageSize = 15;
        }

        #region 页面Init和Load

        protected override void OnInit(EventArgs e)
        {
            // When the admin comes from LoginInfo, the Admin getter runs again when it is stored
            // below and queries MsSql a second time, because the getter never writes to session
            // itself.
            if (Admin == null) ExitSystem();

            if (Session["Admin"] != null)
            {
                Admin = (admin)Session["Admin"];
            }
            else
            {
                Session["Admin"] = Admin;
            }
            base.OnInit(e);
        }


        #endregion

        /// <summary>
        /// 权限验证
        /// </summary>
        protected void Authority(int authority)
        {

            // super == 1 passes every check; otherwise the auths list needs an entry whose id
            // equals authority. Example: Authority(5) passes for auth ids {2, 5} and fails for
            // {2}. A null admin or a null auths list falls through to the 403 response, which
            // Response.End finishes.
            if (this.Admin != null)
            {
                if (this.Admin.super == 1) return;
                if (this.Admin.auths != null)
                {
                    if (Admin.auths.Any(auth => auth.id == authority))
                    {
                        return;
                    }
                }
            }
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.StatusCode = 403;
            HttpContext.Current.Response.Status = "403 Access Denied";
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        protected void ExitSystem()
        {
            // The LoginInfo cookie gets an expiry a year back and is set on the response so the
            // browser drops it. It is also removed from the request cookies, so the LoginInfo
            // getter no longer finds it during this request.
            HttpCookie c = System.Web.HttpContext.Current.Request.Cookies["LoginInfo"];
            if (c != null) c.Expires = DateTime.Now.AddYears(-1);

            System.Web.HttpContext.Current.Request.Cookies.Remove("LoginInfo");
            if (c != null) Response.Cookies.Set(c);
            Session.Remove("Admin");
            Utils.ShowInfo("", 1, Utils.GetConfigString("adminpath") + "Login.aspx");
            GC.Collect();
        }

        #region 错误日志

        protected override void OnError(EventArgs e)
        {
            // Logs the exception and shows its message, then clears the error so ASP.NET does not
            // go on to its own error handling.
            Exception ex = Server.GetLastError();
            if (ex != null)
            {
                WriteLog(ex);
                Utils.PageMessage(ex.Message, ex.Message, new Hashtable());
                Server.ClearError();
            }
            base.OnError(e);
        }

        protected void WriteLog(Exception ex)
        {
            // The file path is SitePath + "log/yyyyMMdd_username.txt", and each write adds the
            // message, the full exception and a timestamp.
            Utils.FileWrite(string.Format("{2}log/{0}_{1}.txt", DateTime.Now.ToString("yyyyMMdd"), Admin.username, Config.SitePath),
                 true, ex.Message + " - " + ex + "\n" + DateTime.Now + "\n\n", true);
        }

        #endregion


        #region 属性

        /// <summary>
        /// 取登录信息：先取表单中的LoginInfo，没有时取Cookie
        /// </summary>
        protected static string LoginInfo
        {
            get
            {
                string posted = HttpContext.Current.Request.Form["LoginInfo"];
                if (!string.IsNullOrEmpty(posted))
                {
                    return posted;
                }
                HttpCookie c = System.Web.HttpContext.Current.Request.Cookies["LoginInfo"];
                return c == null ? "" : c.Value;
            }
        }

        /// <summary>
        /// 当前登录的管理员
        /// </summary>
        protected admin Admin
        {
            get
            {
                if (Session["Admin"] != null) return (admin)Session["Admin"];
                if (LoginInfo == "") return null;

                // The decrypted text must split on '|' into exactly three parts, and only the
                // second part is used, as the key for MsSql.Admin. Any other count gives null,
                // which OnInit treats as signed out.
                string[] data = Utils.Decrypt(Utils.GetConfigString("SecretKey"), LoginInfo).Split('|');

                if (data.Length != 3) return null;
                _admin = MsSql.Admin(data[1]);

                return _admin;
            }
            set { _admin = value; }
        }

        private admin _admin;

        /// <summary>
        /// Ctl and Act both fall back to Main when their query value is missing or empty.
        /// </summary>
        protected string Ctl
        {
            get
            {
                string value = RequestHelper.QueryString("ctl");
                return string.IsNullOrEmpty(value) ? "Main" : value;
            }
        }

        protected string Act
        {
            get
            {
                string value = RequestHelper.QueryString("act");
                return string.IsNullOrEmpty(value) ? "Main" : value;
            }
        }

        #endregion

        /// <summary>
        /// Same mapping as BasePage.OrderState.
        /// </summary>
        protected string OrderState(int state)
        {
            switch (state)
            {
                case 5:
                    return "完成";
                case 4:
                    return "已收货";
                case 3:
                    return "已发货";
                case 2:
                    return "已收款";
                case 1:
                    return "已付款";
                case -1:
                    return "用户取消";
                case -2:
                    return "管理员取消";
                case -3:
                    return "拒绝签收";
                case -9:
                    return "退货中";
                case -99:
                    return "完成退货";
                default:
                    return "未处理";
            }
        }
    }
}
