namespace PRINELIN.Web.Admin.Promote
{
    public partial class Main
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater Repeater1;

        protected global::PRINELIN.Common.Pager Pager1;
    }
}
