/*
 * Code-behind for an admin page that only checks MANAGE_3 authority on load and does nothing on
 * postback.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Member
{
    public partial class GBook : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_3);
            if (IsPostBack)
            {
            }
        }
    }
}
