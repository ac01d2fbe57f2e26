/*
 * Admin page that only checks MANAGE_5 authority on load and has no other logic.
 */
using System;
using PRINELIN.Common;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    public partial class Link : BaseAdminPage
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
        }
    }
}
