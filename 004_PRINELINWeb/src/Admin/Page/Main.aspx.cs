/*
 * Admin main page that derives directly from System.Web.UI.Page; its load handler does nothing.
 */
using System;

namespace PRINELIN.Web.Admin.Page
{
    public class Main : System.Web.UI.Page
    { 

        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

    }
}
