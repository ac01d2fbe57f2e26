/*
 * Lists every live product model, enabled or not, ordered by sort, in one unpaged list once the
 * product permission check has run.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// 模型列表
    /// </summary>
    public class Model : BaseAdminPage
    {
        protected HtmlForm form1;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            if (IsPostBack) return;

            // top 0 makes GenSql.SqlList return all rows and the empty condition adds no filter
            // beyond [dele] = 0, so there is no paging here.
            Repeater1.DataSource = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_model]", 0, "[id], [name], [logo], [islink], [link], [enable], [isbr], [sort]", "", "[sort] ASC")).Tables[0];
            Repeater1.DataBind();
        }
    }
}
