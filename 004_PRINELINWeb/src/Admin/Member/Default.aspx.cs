/*
 * Admin page for user management: every load checks the 用户管理 permission, and a postback adds no
 * further work.
 */
using System;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin.Member
{
    public class Default : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.用户管理);
            if (IsPostBack)
            {
            }
        }
    }
}
