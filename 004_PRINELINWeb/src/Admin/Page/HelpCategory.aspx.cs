/*
 * Lists help categories for the admin on every load, postback included, after checking the
 * MANAGE_5 permission. Each row shows id, name and sort, ordered by sort ascending. One connection
 * is opened for the query and disposed after binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    public class HelpCategory : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
            using (var sqlCon = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (sqlCon.State != ConnectionState.Open)
                    sqlCon.Open();
                Repeater1.DataSource = SqlHelper.ExecuteDataSet(sqlCon, CommandType.Text, GenSql.SqlList("[shop_help_category]", 0, "[id], [name], [sort]", "", "[sort] ASC")).Tables[0];
                Repeater1.DataBind();
            }
        }
    }
}
