/*
 * Page_Load is empty, so only the page markup is rendered.
 */
using System;

namespace PRINELIN.Web.Admin.Report
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
