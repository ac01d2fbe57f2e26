/*
 * Lists non-deleted users a page at a time for admins with MANAGE_3 authority, optionally filtered
 * to one user group. The query parts go into a PageParam and SqlHelper.ExecutePageProc runs it.
 * The first result table is bound to Repeater1, and Pager1 gets the page size and the record count
 * left in pm.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Common.Enum;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Member
{
    public partial class Main : BaseAdminPage
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_3);
            if (IsPostBack) return;
            // category is a group id. The default of 0 drops the group filter, while 5 adds "AND
            // u.[group_id] = 5" to the condition.
            var category = RequestHelper.QueryInt("category");
            var page = RequestHelper.QueryInt("page", 1);
            if (page < 1) page = 1;
            var pm = new PageParam
                {
                    CurrPage = page,
                    Tables = "[dbo].[shop_user] u INNER JOIN [dbo].[shop_user_group] ug ON ug.[dele] = 0 AND ug.[id] = u.[group_id]",
                    Fields = "u.[id], u.[name], u.[mobile], u.[score], u.[gold], u.[money], u.[email], CASE u.[sex] WHEN 1 THEN '男' WHEN 2 THEN '女' ELSE '保密' END sex, u.[qq], u.[regtime], CASE u.[islock] WHEN 1 THEN '锁定' ELSE '正常' END islock, ug.[id] group_id, ug.[name] group_name",
                    Condition = string.Format("u.[dele] = 0 {0}", category == 0 ? "" : "AND u.[group_id] = " + category),
                    OrderBy = "u.[mobile] DESC, u.[regtime] DESC",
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
