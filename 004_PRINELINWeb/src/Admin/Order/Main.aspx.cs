/*
 * Lists orders for admins with MANAGE_2 authority, newest first, one page at a time. The first
 * table from SqlHelper.ExecutePageProc is bound to Repeater1, and Pager1 gets the page size and
 * record count.
 */
using System;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Order
{
    public partial class Main : BaseAdminPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);
            if (IsPostBack) return;
            var page = RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;
            var pm = new PageParam
                {
                    CurrPage = page,
                    Tables =
                        "[dbo].[shop_order] o INNER JOIN [dbo].[shop_order_addr] oa ON oa.[dele] = 0 AND o.[no] = oa.[order_no] INNER JOIN [dbo].[shop_delivery] d ON d.[dele] = 0 AND d.[enable] = 1 AND o.[delivery_id] = d.[id] LEFT JOIN [dbo].[shop_user] u ON u.[dele] = 0 AND o.[user_id] = u.[id]",
                    Fields =
                        "o.[id], o.[ispay], o.[state], o.[user_id], o.[no], o.[total], o.[datetime], o.[delivery_id], oa.[name], d.[express_id], d.[payment_id], d.[name] delivery, u.[mobile]",
                    Condition =
                        "o.[dele] = 0",
                    OrderBy =
                        "o.[datetime] DESC",
                    PageSize = PageSize,
                    RecordCount = 0,
                    PageCount = 0
                };
            Repeater1.DataSource = SqlHelper.ExecutePageProc(pm).Tables[0];
            Repeater1.DataBind();
            Pager1.PageSize = pm.PageSize;
            Pager1.RecordCount = pm.RecordCount;
        }
    }
}
