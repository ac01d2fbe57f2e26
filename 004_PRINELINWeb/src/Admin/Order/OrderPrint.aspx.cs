using PRINELIN.Common;
namespace PRINELIN.Web.Admin.Order
{
    public class OrderPrint : BaseAdminPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Permission level 2 is checked on every request, postbacks included.
            this.Authority(2);
            if (IsPostBack)
            {

            }
        }
    }
}
