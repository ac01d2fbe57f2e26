/*
 * Shows all live specs, highest id first, in a single unpaged list after the product permission
 * check.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// 规格列表
    /// </summary>
    public class Spec : BaseAdminPage
    {
        protected HtmlForm form1;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            if (IsPostBack) return;

            // SqlList with top 0 and no extra condition reads every row with [dele] = 0, so icon
            // and color reach the repeater as stored.
            Repeater1.DataSource = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_spec]", 0, "[id], [name], [note], [icon], [color]", "", "[id] DESC")).Tables[0];
            Repeater1.DataBind();
        }
    }
}
