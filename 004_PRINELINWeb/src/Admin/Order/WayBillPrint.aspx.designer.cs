namespace PRINELIN.Web.Admin.Order
{
    public partial class WayBillPrint
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
