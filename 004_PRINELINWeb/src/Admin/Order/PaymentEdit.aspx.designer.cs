namespace PRINELIN.Web.Admin.Order
{
    public partial class PaymentEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText type;

        protected global::System.Web.UI.HtmlControls.HtmlInputText name;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox isdef;

        protected global::System.Web.UI.HtmlControls.HtmlInputText fees;

        protected global::System.Web.UI.HtmlControls.HtmlInputText sort;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea remarks;
    }
}
