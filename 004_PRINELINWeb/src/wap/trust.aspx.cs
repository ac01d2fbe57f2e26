/*
 * WAP page class whose empty protected constructor adds nothing to BasePage.
 */
using PRINELIN.Common;

namespace PRINELIN.Web.wap
{    
    public partial class trust :BasePage
    {
        protected trust()
        {
        }
    }
}
