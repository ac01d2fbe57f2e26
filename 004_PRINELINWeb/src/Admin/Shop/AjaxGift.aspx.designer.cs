namespace PRINELIN.Web.Admin.Shop
{
    public partial class AjaxGift
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText keyword;

        protected global::System.Web.UI.WebControls.Repeater repeater1;

        protected global::PRINELIN.Common.Pager Pager1;
    }
}
