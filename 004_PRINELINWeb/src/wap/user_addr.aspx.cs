/*
 * Maintains a logged-in user's default shipping address from a form post. During init, a "do"
 * action reads and validates the name, telephone, mobile, address and zip fields, collecting every
 * failure into info. Any failure stops processing before the database is touched. Otherwise one
 * SQL batch updates the user's non-deleted default address or inserts a new one, returning its id.
 * The new address is then placed on the session user and the session is stored again.
 */
using System;
using System.Collections;
using PRINELIN.Common;
using PRINELIN.Model;
using PRINELIN.Data;

namespace PRINELIN.Web.wap
{
    public class user_addr : BasePage
    {
        /// <summary>
        /// Holds the messages the page shows; it stays empty until a check fails or the save
        /// finishes.
        /// </summary>
        protected string info = "";
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (session.user == null)
            {
                Utils.PageMessage("请登录后操作", "请登录后操作", new Hashtable { { "登录", "login.aspx" } });
            }
            else
            {
                if (Action == "do")
                {
                    string name = RequestHelper.FormString("name");
                    if (string.IsNullOrEmpty(name)) info += "收货人姓名不能为空!";
                    string tele = RequestHelper.FormString("tele");
                    // Telephone is optional, so only a non-empty value is checked. Each later
                    // message gets a <br /> prefix, so two failures read "A<br />B".
                    if (!string.IsNullOrEmpty(tele) && !Utils.IsTele(tele)) info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "收货电话不正确!";
                    string mobi = RequestHelper.FormString("mobi");
                    if (!Utils.IsMobile(mobi)) info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "收货联系手机不正确!";
                    string addr = RequestHelper.FormString("addr");
                    // An address shorter than six characters fails; for example, five characters
                    // is rejected.
                    if (addr.Length < 6) info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "收货地址请正确填写!";
                    string zip = RequestHelper.FormString("zip");
                    if (!Utils.IsZip(zip)) info += (string.IsNullOrEmpty(info) ? "" : "<br />") + "邮编由6位数字组成!";
                    // Returning here also skips the blank-address step below.
                    if (!string.IsNullOrEmpty(info)) return;
                    // The batch returns the updated default row's id, or @@IDENTITY after an
                    // insert. A null scalar converts to 0, which is treated as failure.
                    int id =
                        Convert.ToInt32(
                                       SqlHelper.ExecuteScalar(string.Format(
                                                                             "IF EXISTS (SELECT 1 FROM [dbo].[shop_user_addr] WHERE [dele] = 0 AND [isdef] = 1 AND [user_id] = {0}) BEGIN UPDATE [dbo].[shop_user_addr] SET [name] = N'{1}', [mobile] = N'{2}', [tele] = N'{3}', [addr] = N'{4}', [zip] = N'{5}' WHERE [dele] = 0 AND [isdef] = 1 AND [user_id] = {0}; SELECT [id] FROM [dbo].[shop_user_addr]  WHERE [dele] = 0 AND [isdef] = 1 AND [user_id] = {0}; END ELSE BEGIN INSERT INTO [dbo].[shop_user_addr] ([user_id], [name], [mobile], [tele], [addr], [zip], [isdef]) VALUES ({0}, N'{1}', N'{2}', N'{3}', N'{4}', N'{5}', 1); SELECT @@IDENTITY; END",
                                                                             session.user.id, SqlEscape(name), SqlEscape(mobi),
                                                                             SqlEscape(tele), SqlEscape(addr), SqlEscape(zip))));
                    if (id == 0)
                    {
                        info = "更新失败，请重试!";
                        return;
                    }
                    info = "更新成功!";
                    session.user.addr = new PRINELIN.Model.user_addr
                        {
                            id = id,
                            user_id = session.user.id,
                            name = name,
                            mobile = mobi,
                            tele = tele,
                            addr = addr,
                            zip = zip,
                            isdef = 1
                        };
                    // The session is written both to ASP.NET session state and through
                    // MsSql.Session.
                    Session[Config.SitePrefix + "SessionID"] = session;
                    MsSql.Session(session, true);
                }
                // Gives the page a non-null address object when the user has none yet.
                if (session.user.addr == null)
                {
                    session.user.addr = new PRINELIN.Model.user_addr();
                }
            }
        }

        private static string SqlEscape(string value)
        {
            // Doubles every single quote so that the value stays inside the N'...' literals; null
            // is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        protected user_addr()
        {
        }
    }
}
