namespace PRINELIN.Web.Admin.Order
{
    public partial class ExpressEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText name;

        protected global::System.Web.UI.HtmlControls.HtmlInputText website;

        protected global::System.Web.UI.HtmlControls.HtmlInputText sort;
    }
}
