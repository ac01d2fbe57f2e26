/*
 * WAP page class whose empty protected constructor adds nothing to BasePage.
 */
namespace PRINELIN.Web.wap
{    
    public partial class about :BasePage
    {
        protected about()
        {
        }
    }
}
