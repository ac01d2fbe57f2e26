/*
 * Lists delivery methods page by page, sorted by sort ascending, together with the name and id of
 * each one's express company and payment method. Because both are inner joins on undeleted rows, a
 * delivery method whose express or payment row is deleted or missing drops out of the list.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    public partial class Delivery : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);
            if (IsPostBack) return;
            // Page numbers below 1, or a missing page parameter, become page 1.
            int page =RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;

            PageParam param = new PageParam
            {
                CurrPage = page,
                Tables = "[dbo].[shop_delivery] AS d INNER JOIN [dbo].[shop_express] AS e ON e.[dele] = 0 AND d.[express_id] = e.[id] INNER JOIN [dbo].[shop_payment] AS p ON p.[dele] = 0 AND d.[payment_id] = p.[id]",
                Fields = "d.[id], d.[name], d.[enable], d.[isdef], d.[firstunit], d.[addunit], d.[protect], d.[protrate], d.[protmin], d.[firstprice], d.[addprice], d.[sort], e.[id] express_id, e.[name] express, p.[id] payment_id, p.[name] payment",
                Condition = "d.[dele] = 0",
                OrderBy = "d.[sort] ASC",
                PageSize = base.PageSize,
                RecordCount = 0,
                PageCount = 0
            };
            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];
            Repeater1.DataBind();

            // Pager1 receives the same page size the query used, so its page count matches the
            // rows shown.
            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }
    }
}
