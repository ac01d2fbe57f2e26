namespace PRINELIN.Web.Admin.Shop
{
    public partial class ArticleAdd
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList Category;

        protected global::System.Web.UI.HtmlControls.HtmlInputText title;

        protected global::System.Web.UI.HtmlControls.HtmlInputText alias;

        protected global::System.Web.UI.WebControls.DropDownList color;

        protected global::System.Web.UI.HtmlControls.HtmlInputText sort;

        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox recom;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea content;

        protected global::System.Web.UI.HtmlControls.HtmlInputText seoTitle;

        protected global::System.Web.UI.HtmlControls.HtmlInputText seoKeywords;

        protected global::System.Web.UI.HtmlControls.HtmlTextArea seoDesc;
    }
}
