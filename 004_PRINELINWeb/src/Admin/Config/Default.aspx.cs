/*
 * Calls Authority with eyAuth.权限管理 on each load and does nothing more, whether or not the request
 * is a postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin.Config
{
    public partial class Default : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.权限管理);

            if (IsPostBack) { }

        }
    }
}
