/*
 * Lists the live rows of shop_payment one page at a time, ordered by sort, with isdef shown as a
 * yes/no text column. The page number comes from the query string, and a PageParam describes the
 * table, fields, condition and order for SqlHelper.ExecutePageProc, whose first table fills the
 * repeater. After the call the pager is given the page size and the RecordCount read back from the
 * same PageParam.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Config
{
    /// <summary>
    /// 支付方式管理页
    /// </summary>
    public class Main : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;
        protected Pager Pager1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.权限管理);
            // Postbacks return here, so nothing is queried or rebound after the first request.
            if (IsPostBack) return;
            
            //当前页
            int currPage = RequestHelper.QueryInt("page", 1);
            // A missing page number or one below 1 falls back to page 1.
            if (currPage < 1) currPage = 1;

            //参数设置
            var param = new PageParam
                                  {
                                      CurrPage = currPage,
                                      Tables = "[shop_payment]",
                                      Fields =
                                          "[id], [name], CASE [isdef] WHEN 1 THEN '是' ELSE '否' END isdef, [sort]",
                                      Condition = "[dele] = 0",
                                      OrderBy = "[sort] ASC",
                                      PageSize = PageSize,
                                      RecordCount = 0,
                                      PageCount = 0
                                  };
            //执行页过程
            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];
            // RecordCount was set to 0 before the call and is read only after it, so the pager
            // shows whatever value ExecutePageProc leaves in param.
            Repeater1.DataBind();
            //绑定页信息
            Pager1.PageSize = param.PageSize;
            Pager1.RecordCount = param.RecordCount;
        }
    }
}
