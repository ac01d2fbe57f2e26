namespace PRINELIN.Web.Admin.Page
{
    public partial class Caches
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
