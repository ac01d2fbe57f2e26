/*
 * Page with an empty Page_Load; only its markup renders.
 */
using System;

namespace PRINELIN.Web
{
    public class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
