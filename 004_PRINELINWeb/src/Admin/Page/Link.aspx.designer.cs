namespace PRINELIN.Web.Admin.Page
{
    public partial class Link
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
