/*
 * Mobile page with no logic beyond an empty protected constructor.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PRINELIN.Web.wap {
    public class guid : BasePage {
        protected guid() {
        }
    }
}
