/*
 * Mobile registration page. The constructor reads mobile, password and nickname from the form on
 * every request, and it acts only when Action is "do". It validates the fields, creates the user
 * in the default group with the register gift values, sets an encrypted UserCode cookie and shows
 * a success message linking to the user center.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.wap
{
    public class register : BasePage
    {
        /// <summary>
        /// 手机号码
        /// </summary>
        protected string mobile;
        /// <summary>
        /// 密码
        /// </summary>
        protected string password;
        /// <summary>
        /// 呢称
        /// </summary>
        protected string name;
        /// <summary>
        /// 提示信息
        /// </summary>
        protected string info = "";


        protected register()
        {

            mobile = RequestHelper.FormString("mobile");
            password = RequestHelper.FormString("password");
            name = RequestHelper.FormString("name");


            // The fields are read before this check so that a redisplayed form can show the values
            // the user typed.
            if (Action != "do") return;

            if (!Utils.IsMobile(mobile))
            {
                // Errors build up in info, joined by <br />, so all failures are reported
                // together, and any error returns before the database is touched.
                info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "手机号码不正确, 请重试";
            }

            if (password.Length < 3 || password.Length > 15 || password.IndexOf(" ") != -1)
            {
                info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "密码错误，最少3位，最长15位且不能包含空格。";
            }
            // From here on, password holds the MD5 hash, which is the value stored in the insert.
            password = Utils.Md5(password);//加密显示


            if (name == "")
            {
                info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "请填写一个呢称，我们好称呼您！";
            }

            if (!string.IsNullOrEmpty(info))
                return;



            //检查用户组

            int group_id = System.Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT TOP 1 [id] FROM [shop_user_group] WHERE [dele] = 0 AND [isdef] = 1"));
            // RegisterGift is a comma list whose first three values become the new user's score,
            // gold and money in that order; for example "10,0,0" gives a score of 10.
            string[] sets = SqlHelper.ExecuteScalar("SELECT [value] FROM [shop_settings] WHERE [key] = '" + Settings.RegisterGift + "'").ToString().Split(new char[] { ',' });
            // If an undeleted user already has this mobile, the batch returns -1; otherwise it
            // inserts the user and returns the new id.
            int user_id = Convert.ToInt32(SqlHelper.ExecuteScalar(string.Format("IF EXISTS (SELECT 1 FROM [shop_user] WHERE [dele] = 0 AND [mobile] = '{0}') BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [shop_user] ([group_id], [name], [mobile], [password], [score], [gold], [money]) VALUES ({2}, N'{6}', N'{0}', N'{1}', {3}, {4}, {5}); SELECT @@IDENTITY; END",
                mobile, password, group_id, sets[0], sets[1], sets[2], (name ?? "").Replace("'", "''"))));


            if (user_id == -1)
            {
                info = "手机号已存在，请不要重复注册! 忘记密码请使用密码找回功能! ";
                return;
            }


            // The cookie value is "user_id|mobile" encrypted with SecretKey, for example "42|"
            // followed by the number. The same value, URL-encoded, goes into the user center link.
            string uc = Utils.Encrypt(Utils.GetConfigString("SecretKey"), string.Format("{0}|{1}", user_id, mobile));
            // An existing UserCode cookie in the response is reused; otherwise a new one is
            // created.
            var cookie = System.Web.HttpContext.Current.Response.Cookies["UserCode"] ?? new System.Web.HttpCookie("UserCode");
            cookie.Value = uc;
            System.Web.HttpContext.Current.Response.AppendCookie(cookie);




            Utils.PageMessage("注册成功!", "恭喜，您注册成功！去用户中心逛逛吧？", new System.Collections.Hashtable { { "用户中心", "user.aspx?uc=" + Utils.UrlEncode(uc) } });
        }
    }
}
