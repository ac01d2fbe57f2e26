namespace PRINELIN.Web.Admin.Page
{
    public partial class Analyze
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
