namespace PRINELIN.Web.Admin.Shop
{
    public partial class ArticleCategoryAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputText name;

        protected global::System.Web.UI.HtmlControls.HtmlInputText sort;
    }
}
