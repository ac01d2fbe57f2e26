/*
 * Shows the signed-in visitor's own goods comments, five per page, newest id first. Once the
 * inherited setup has run, a visitor without a user gets a login message. Otherwise the visitor's
 * non-deleted shop_goods_comment rows are paged by user_id and copied into items, and RecordCount
 * and PageCount are taken from the paging parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;
namespace PRINELIN.Web.wap
{
    public class user_gbook : BasePage
    {
        protected List<goods_comment> items = new List<goods_comment>();

        protected user_gbook()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            // This call must come first, because session is assigned in BasePage.OnInit.
            base.OnInit(e);
            // A session without a user gets the login prompt, and no query runs.
            if (session.user == null)
                Utils.PageMessage("请登录后操作", "请登录后操作", new System.Collections.Hashtable { { "登录", "login.aspx" } });
            else
            {
                var pr = new PageParam
                {
                    CurrPage = CurrPage,
                    Fields = "[id], [goods_id], [name], [title], [content], [addtime], [state], [reply], [replytime]",
                    PageCount = 0,
                    PageSize = 5,
                    RecordCount = 0,
                    Tables = "[shop_goods_comment]",
                    Condition = string.Format("[dele] = 0 AND [user_id] = {0}", session.user.id),
                    OrderBy = "id DESC"
                };
                using (var con = new SqlConnection(SqlHelper.ConnectionString))
                {
                    using (DataTable dt = SqlHelper.ExecutePageProc(con, pr).Tables[0])
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // user_id is filled from the session rather than from the row, because
                            // the query selects no user_id column.
                            items.Add(new goods_comment
                            {
                                id = Convert.ToInt32(row["id"]),
                                goods_id = Convert.ToInt32(row["goods_id"]),
                                user_id = session.user.id,
                                title = row["title"].ToString(),
                                content = row["content"].ToString(),
                                addtime = Convert.ToDateTime(row["addtime"]),
                                name = row["name"].ToString(),
                                reply = row["reply"].ToString(),
                                replytime = Convert.ToDateTime(row["replytime"]),
                                state = Convert.ToByte(row["state"])
                            });
                        }
                    }
                    // Read after the query, so they carry whatever counts the paging call leaves
                    // in pr (0 as initialized otherwise).
                    RecordCount = pr.RecordCount;
                    PageCount = pr.PageCount;
                }
            }
        }
    }
}
