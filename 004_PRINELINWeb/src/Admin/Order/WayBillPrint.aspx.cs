/*
 * Empty code-behind for a page derived directly from Page.
 */
using System;

namespace PRINELIN.Web.Admin.Order
{
    public partial class WayBillPrint : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
