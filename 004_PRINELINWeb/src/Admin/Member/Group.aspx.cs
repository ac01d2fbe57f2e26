/*
 * Lists every user group in a repeater on the first request, after the user-management permission
 * check; postbacks bind nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using System.Data.SqlClient;
using System.Data;
using PRINELIN.Data;

namespace PRINELIN.Web.Admin.Member
{
    public class Group : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.用户管理);

            if (IsPostBack)
                return;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Discount is stored ten times larger and divided back here, so a stored 80 lists
                // as 8. isdef is turned into a yes or no label.
                Repeater1.DataSource = SqlHelper.ExecuteDataSet(conn, CommandType.Text, GenSql.SqlList("[shop_user_group]", 0, "[id], [name], [discount] / 10 discount, [score], CASE [isdef] WHEN 1 THEN '是' ELSE '否' END isdef", "", "[id] ASC")).Tables[0];
                Repeater1.DataBind();
            }
        }
    }
}
