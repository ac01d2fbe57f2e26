/*
 * Deletes gifts or promotions for admins with MANAGE_4 authority. The action query value picks
 * which, and it is matched case-insensitively. The page writes a plain-text result: "-" for an
 * unknown action, "-1" for a rejected id list, and otherwise whatever ExecuteNonQuery returns.
 */
using System;
using System.Linq;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Promote
{
    public partial class Action : BaseAdminPage
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_4);
            var action = RequestHelper.QueryString("action").ToLower();
            switch (action)
            {
                case "eventdelete":
                    EventDelete();
                    break;
                case "giftdelete":
                    GiftDelete();
                    break;
                default:
                    Response.Write("-");
                    break;
            }
        }
        private void GiftDelete()
        {
            var ids = RequestHelper.QueryString("id", ',');
            // One id that converts to 0 rejects the whole list, so "3,0,5" deletes nothing.
            if (ids.Any(t => Convert.ToInt32(t) == 0))
            {
                Response.Write("-1");
                return;
            }
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_gift]", ids)));
        }
        private void EventDelete()
        {
            var ids = RequestHelper.QueryString("id", ',');
            // Applies the same zero-id check as GiftDelete, but to [shop_promote].
            if (ids.Any(t => Convert.ToInt32(t) == 0))
            {
                Response.Write("-1");
                return;
            }
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_promote]", ids)));
        }
    }
}
