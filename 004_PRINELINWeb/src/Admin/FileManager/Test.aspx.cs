/*
 * An empty page with a form and a FileUpload named Filedata; Page_Load does nothing, and no
 * Authority check runs.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace PRINELIN.Web.Admin.FileManager
{
    public class Test : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected FileUpload Filedata;

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
