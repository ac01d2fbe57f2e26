/*
 * Adds nothing of its own, so only BasePage's inherited handling runs.
 */
namespace PRINELIN.Web.wap
{
    public class contact : BasePage
    {
        protected contact()
        {
        }
    }
}
