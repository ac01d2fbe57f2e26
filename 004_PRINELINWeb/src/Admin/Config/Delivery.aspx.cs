/*
 * Lists delivery rows with their express names, one page at a time, after calling Authority with
 * eyAuth.权限管理. On first load, a PageParam holding the join, filter and sort goes to
 * SqlHelper.ExecutePageProc. The first result table is bound to Repeater1, and Pager1 then reads
 * its size and record count from that same PageParam.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Config
{
    /// <summary>
    /// 说明：物流快递管理
    /// 时间：2013-06-07 13:58
    /// </summary>
    public partial class Delivery : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.权限管理);

            if (IsPostBack) return;

            int page = Common.RequestHelper.QueryInt("page", 1);
            // Page numbers below 1 are raised to 1, so page=0 or page=-3 both show the first page.
            if (page < 1) page = 1;

            // Only rows with [dele] = 0 on both sides are listed: a delivery whose express row has
            // a nonzero [dele] drops out of the inner join.
            PageParam param = new PageParam()
            {
                CurrPage = page,
                Tables = "[dbo].[shop_delivery] f INNER JOIN [dbo].[shop_express] e ON e.[dele] = 0 AND e.[id] = f.[express_id]",
                Fields = "f.[id],f.[name],f.[sort],e.[name] express",
                Condition = "f.[dele] = 0",
                OrderBy = "f.[sort] ASC",
                PageSize = PageSize,
                RecordCount = 0,
                PageCount = 0
            };

            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];

            Repeater1.DataBind();

            Pager1.PageSize = param.PageSize;

            Pager1.RecordCount = param.RecordCount;
              

        }
    }
}
