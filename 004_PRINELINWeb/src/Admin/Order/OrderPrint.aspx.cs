using PRINELIN.Common;
using PRINELIN.Common.Enum;
namespace PRINELIN.Web.Admin.Order
{
    public class OrderPrint : BaseAdminPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The permission is checked on every request, postbacks included.
            this.Authority((int)ADMIN.MANAGE_2);
            if (IsPostBack)
            {

            }
        }
    }
}
