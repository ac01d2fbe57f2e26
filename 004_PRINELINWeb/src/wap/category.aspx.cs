/*
 * Mobile product list page whose load handler only sets the page title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PRINELIN.Web.wap {
    public class category : BasePage {
        protected void Page_Load(object sender, EventArgs e) {
            PageTitle = "产品列表";
        }
    }
}
