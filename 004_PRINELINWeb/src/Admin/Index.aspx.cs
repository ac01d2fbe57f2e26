/*
 * Calls Authority(0), echoes the HTML-encoded action query value into the response, and calls
 * ExitSystem when that value is exactly "logout".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin
{
    public partial class Index : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority(0);

            Response.Write(HttpUtility.HtmlEncode(RequestHelper.QueryString("action")));
            // The comparison is case-sensitive, so only the lower-case "logout" calls ExitSystem.
            if (RequestHelper.QueryString("action") == "logout")
            {
                ExitSystem();
            }
        }
    }
}
