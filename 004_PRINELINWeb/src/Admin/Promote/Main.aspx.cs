/*
 * Lists promotions for back-office management, newest id first, one page at a time. It checks the
 * promote permission, pages live shop_promote rows, binds them to Repeater1 and hands Pager1 the
 * page size and total; the controls come from the designer partial class.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Promote
{
    /// <summary>
    /// 说明：促销活动管理
    /// </summary>
    public partial class Main : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.促销);

            if (IsPostBack) return;

            int page = Common.RequestHelper.QueryInt("page", 1);
            // A missing page parameter becomes 1 and anything below 1 is clamped, so page=0 shows
            // the first page.
            if (page < 1) page = 1;

            PageParam param = new PageParam()
            {
                CurrPage = page,
                Tables = "[shop_promote]",
                Fields = "[id], [type], [title], [sum], [num], CASE [enable] WHEN 1 THEN '是' ELSE '否' END [enable], CASE [recom] WHEN 1 THEN '是' ELSE '否' END [recom], [istime], [starttime], [endtime]",
                Condition = "[dele] = 0",
                OrderBy = "[id] DESC",
                PageSize = PageSize,
                RecordCount = 0,
                PageCount = 0
            };

            Repeater1.DataSource = SqlHelper.ExecutePageProc(param).Tables[0];

            Repeater1.DataBind();

            // Assigned after ExecutePageProc has run with param, because the record count is read
            // from it.
            Pager1.PageSize = param.PageSize;

            Pager1.RecordCount = param.RecordCount;
        }
    }
}
