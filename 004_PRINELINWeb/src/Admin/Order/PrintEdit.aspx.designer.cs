namespace PRINELIN.Web.Admin.Order
{
    public partial class PrintEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList express;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox enable;

        protected global::System.Web.UI.HtmlControls.HtmlInputText name;

        protected global::System.Web.UI.HtmlControls.HtmlInputText width;

        protected global::System.Web.UI.HtmlControls.HtmlInputText height;

        protected global::System.Web.UI.HtmlControls.HtmlInputText bgimage;
    }
}
