/*
 * Checks the MANAGE_2 permission and does nothing else, so on both first loads and postbacks
 * Repeater1 and Pager1 stay unbound.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    public partial class Refund : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);
            if (IsPostBack)
            {
                return;
            }
        }
    }
}
