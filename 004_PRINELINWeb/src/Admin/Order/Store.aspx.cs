/*
 * Lists undeleted stores with their alias, name, address, zip, mobile, phone, remarks and default
 * flag, newest id first, one page at a time, for admins with ADMIN.MANAGE_2.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    public partial class Store : BaseAdminPage
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);
            if (IsPostBack) return;
            // The query string supplies the page number, with 1 as the fallback, and values below
            // 1 are raised to 1.
            int page =RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;

            PageParam param = new PageParam
            {
                CurrPage = page,
                Tables = "[dbo].[shop_store]",
                Fields = "[id], [alias], [name], [address], [zip], [mobile], [phone], [remarks], [isdef]",
                Condition = "[dele] = 0",
                OrderBy = "[id] DESC",
                PageSize = base.PageSize,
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
