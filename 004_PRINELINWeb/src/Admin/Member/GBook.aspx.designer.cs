namespace PRINELIN.Web.Admin.Member
{
    public partial class GBook
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
