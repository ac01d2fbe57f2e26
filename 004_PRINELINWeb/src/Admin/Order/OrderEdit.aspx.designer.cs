namespace PRINELIN.Web.Admin.Order
{
    public partial class OrderEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList delivery;
    }
}
