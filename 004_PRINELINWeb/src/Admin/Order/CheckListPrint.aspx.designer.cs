namespace PRINELIN.Web.Admin.Order
{
    public partial class CheckListPrint
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
