/*
 * Content-arrangement page whose code-behind only calls Authority with ADMIN.MANAGE_5 on each
 * load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    /// <summary>
    /// 说明：内容安排
    /// 时间：2013-06-29 23:39
    /// </summary>
    public partial class Default : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
        }
    }
}
