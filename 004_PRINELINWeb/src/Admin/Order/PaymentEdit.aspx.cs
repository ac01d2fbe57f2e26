/*
 * Adds or edits one [shop_payment] row. The id query value selects insert (0 or below) or update
 * (positive, live row only). On postback the posted type, name, isdef, fees, sort and remarks are
 * saved in one SQL batch, followed by a success message pointing to Payment.aspx. For a nonzero
 * id, the stored row fills the form, and isdef becomes a checkbox state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Order
{
    /// <summary>
    /// 说明：收款管理
    /// 功能包括：添加收款、修改收款
    /// 时间：2013-06-07 13:58
    /// </summary>
    public partial class PaymentEdit : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);

            int id = RequestHelper.QueryInt("id");
          
            if (IsPostBack)
            {
                // These locals hide the type and name controls only inside the postback block.
                string type = RequestHelper.FormString("type"),
                    name = RequestHelper.FormString("name");

                if (string.IsNullOrEmpty(type))
                {
                    Utils.ShowInfo("请填写类型标识！", 1, "about:blank");
                }
                if (string.IsNullOrEmpty(name))
                {
                    Utils.ShowInfo("请填写名称！", 1, "about:blank");
                }

                int fees = RequestHelper.FormInt("fees");

                // isdef is read as a byte and written into the SQL as a number, so the stored flag
                // is whatever numeric value was posted.
                byte isdef = RequestHelper.FormByte("isdef");

                int sort = RequestHelper.FormInt("sort");

                string remarks = RequestHelper.FormString("remarks");


                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    // A positive id updates the live row and leaves [datetime] unchanged.
                    // Otherwise a new row is inserted with [datetime] set by GETDATE() and [dele]
                    // 0. Type, name and remarks go in as parameters, with null replaced by an
                    // empty string, and isdef, fees and sort are numbers formatted into the text.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text,
                        string.Format(
                            "IF EXISTS ( SELECT 1 WHERE {0} > 0 ) " +
                            "BEGIN UPDATE [dbo].[shop_payment] SET [type] = @type, [name] = @name, [isdef] = {3}, [fees] = {4}, [sort] = {5}, [remarks] = @remarks WHERE [dele] = 0 AND [id] = {0} ; SELECT {0} ; " +
                            "END " +
                            "ELSE " +
                            "BEGIN " +
                                "INSERT INTO [dbo].[shop_payment] ([type], [name], [isdef], [fees], [sort], [remarks], [datetime], [dele]) " +
                                "VALUES (@type, @name, {3}, {4}, {5}, @remarks, GETDATE(), 0) ; SELECT @@IDENTITY ; " +
                            "END",
                        id, type, name,
                        isdef, fees, sort, remarks),
                        new SqlParameter[]
                        {
                            new SqlParameter("@type", type ?? string.Empty),
                            new SqlParameter("@name", name ?? string.Empty),
                            new SqlParameter("@remarks", remarks ?? string.Empty)
                        }
                    );
                }
                // The success wording depends only on whether id equals 0, and the follow-up
                // target is Payment.aspx.
                Utils.ShowInfo((id == 0 ? "添加" : "修改") + "成功！", 2, "Payment.aspx");
            }

            if (id != 0)
            {
                using (DataTable dt = SqlHelper.ExecuteDataTable(
                    "SELECT [type], [name], [isdef], [fees], [sort], [remarks] FROM [dbo].[shop_payment] WHERE [dele] = 0 AND [id] = " + id))
                {
                    // An id with no live payment row leads to an error message that points to
                    // Payment.aspx.
                    if (dt.Rows.Count == 0)
                    {
                        Utils.ShowInfo("参数错误！", 1, "Payment.aspx");
                    }
                    type.Value = dt.Rows[0]["type"].ToString();
                    name.Value = dt.Rows[0]["name"].ToString();
                    // The box is checked only when the stored value converts to exactly 1, so 0 or
                    // 2 both leave it unchecked.
                    isdef.Checked = Convert.ToInt32(dt.Rows[0]["isdef"]) == 1;
                    fees.Value = dt.Rows[0]["fees"].ToString();
                    sort.Value = dt.Rows[0]["sort"].ToString();
                    remarks.Value = dt.Rows[0]["remarks"].ToString();
                }
            }
        }
    }
}
