/*
 * Pick-list print page whose code-behind only calls Authority with ADMIN.MANAGE_2 on load and does
 * nothing else on postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using PRINELIN.Data;
using PRINELIN.Common;
using PRINELIN.Model;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    /// <summary>
    /// 说明：拣货单打印
    /// 时间：2013-06-07 13:58
    /// </summary>
    public partial class CheckListPrint : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);

            if (IsPostBack) { }

        }
    }
}
