using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Promote
{
    /// <summary>
    /// Contains no logic beyond requiring the promotion permission on every request to this page.
    /// </summary>
    public class Default : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.促销);
        }
    }
}
