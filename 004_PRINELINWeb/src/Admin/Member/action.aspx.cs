/*
 * Serves user-management delete requests. After the Authority check, the lower-cased action query
 * value selects either member deletion or member-group deletion. The outcome is written as plain
 * text: -1 for an unknown action or for an id list that contains 0, 0 when a group still has
 * active members, and otherwise whatever SqlHelper.ExecuteNonQuery returns for the delete.
 */
using PRINELIN.Common;
using PRINELIN.Data;
using System;
using System.Linq;

namespace PRINELIN.Web.Admin.Member
{
    /// <summary>
    /// Action
    /// </summary>
    public partial class Action : BaseAdminPage
    {
        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.用户管理);
            Response.Clear();
            Response.ContentType = "text/html";
            Response.Charset = "UTF-8";
            // The value is lower-cased before matching, so "UserDelete" and "userdelete" both
            // reach UserDelete().
            string action = RequestHelper.QueryString("action").ToLower();

            switch (action)
            {
                //删除会员
                case "userdelete":
                    UserDelete();
                    return;
                //删除会员等级
                case "groupdelete":
                    GroupDelete();
                    return;
            }
            Response.Write("-1");
        }

        /// <summary>
        /// 删除会员等级
        /// </summary>
        private void GroupDelete()
        {
            // The id value is split on commas, so "3,5" gives ["3","5"]. An entry that is not a
            // number makes Convert.ToInt32 throw in the check below.
            string[] ids = RequestHelper.QueryString("id", ',');

            // The whole request is refused if any listed id is 0. Otherwise groups are deleted
            // only when no undeleted shop_user row still points at any of them.
            if (ids.Any(t => Convert.ToInt32(t) == 0)) //不允许删除普通会员
                Response.Write("-1");
            else
            {
                //如果等级内还有会员串则不允许删除
                if (Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT COUNT(1) FROM [dbo].[shop_user] WHERE [dele] = 0 AND [group_id] IN (" + string.Join(",", ids) + ")")) == 0)
                    Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_user_group]", ids)));
                else
                    Response.Write("0");
            }
        }

        /// <summary>
        /// 删除会员
        /// </summary>
        private void UserDelete()
        {
            string[] ids = RequestHelper.QueryString("id", ',');

            // This uses the same zero-id guard as GroupDelete. Members are deleted without
            // checking any group or other reference.
            if (ids.Any(t => Convert.ToInt32(t) == 0))
                Response.Write("-1");
            else
                Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_user]", ids)));
        }
    }
}
