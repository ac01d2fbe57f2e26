/*
 * Lists live gifts in [sort] order, one page at a time, for callers passing Authority with
 * eyAuth.促销. First loads send a PageParam to SqlHelper.ExecutePageProc, bind the first table to
 * Repeater1, and give Pager1 the PageParam's PageSize and RecordCount.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Promote
{
    /// <summary>
    /// 说明：礼品管理
    /// 时间：2013-06-07 15:25
    /// </summary>
    public partial class Gift : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.促销);

            if (IsPostBack) return;

            int page = Common.RequestHelper.QueryInt("page", 1);
            // Page values under 1 fall back to page 1.
            if (page < 1) page = 1;

            // The CASE turns [enable] into display text in SQL: 1 gives one label and any other
            // value, including 0 or NULL, gives the other.
            PageParam param = new PageParam()
            {
                CurrPage = page,
                Tables = "[shop_gift]",
                Fields = "[id], [name], CASE [enable] WHEN 1 THEN '是' ELSE '否' END [enable], [sort]",
                Condition = "[dele] = 0",
                OrderBy = "[sort] ASC",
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
