/*
 * An empty page with one form; Page_Load does nothing, and because it derives from Page directly
 * no Authority check runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Imaging;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin.Tool
{
    public class Default : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
