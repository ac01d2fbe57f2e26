/*
 * Adds or edits one [shop_express] row. The id query value picks the mode: 0 or below inserts, and
 * a positive id updates the live row with that id. On postback the posted name, website and sort
 * are written with a single SQL batch, followed by a success message pointing to Express.aspx.
 * When id is nonzero, the block after the postback branch loads the stored row into the name,
 * website and sort inputs.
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
    /// 说明：物流公司管理
    /// 功能包括：添加物流公司、修改物流公司
    /// 时间：2013-06-07 13:58
    /// </summary>
    public partial class ExpressEdit : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_2);

            int id = RequestHelper.QueryInt("id");

            if (IsPostBack)
            {

                // These locals hide the name and website input controls of the same names within
                // this block.
                string name = RequestHelper.FormString("name"),
                    website = RequestHelper.FormString("website");

                if (string.IsNullOrEmpty(name))
                {
                    Utils.ShowInfo("请填写名称！", 1, "about:blank");
                }
                if (string.IsNullOrEmpty(website))
                {
                    Utils.ShowInfo("请填写网址！", 1, "about:blank");
                }

                int sort = RequestHelper.FormInt("sort");

                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    // The batch branches in SQL on id: id=7 runs the UPDATE, which changes nothing
                    // if row 7 is missing or has [dele] = 1, while id=0 or id=-5 inserts a new row
                    // with [dele] = 0. Name and website are sent as parameters, and id and sort
                    // are ints formatted into the text.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text,
                        string.Format(
                            "IF EXISTS ( SELECT 1 WHERE {0} > 0 ) " +
                            "BEGIN UPDATE [dbo].[shop_express] SET [name] = @name, website = @website, [sort] = {3} WHERE [dele] = 0 AND [id] = {0} ; SELECT {0} ; " +
                            "END " +
                            "ELSE " +
                            "BEGIN " +
                                "INSERT INTO [dbo].[shop_express] ([name], [website], [sort], [dele]) " +
                                "VALUES (@name, @website, {3}, 0) ; SELECT @@IDENTITY ; " +
                            "END",
                        id, name,
                        website, sort),
                        new SqlParameter[]
                        {
                            new SqlParameter("@name", name ?? string.Empty),
                            new SqlParameter("@website", website ?? string.Empty)
                        }
                    );
                }
                // The add or modify wording is chosen from id == 0 alone.
                Utils.ShowInfo((id == 0 ? "添加" : "修改") + "成功！", 2, "Express.aspx");
            }

            if (id != 0)
            {
                using (DataTable dt = SqlHelper.ExecuteDataTable(
                    "SELECT [name], [website], [sort] FROM [dbo].[shop_express] WHERE [dele] = 0 AND [id] = " + id))
                {
                    // A nonzero id with no row where [dele] = 0 leads to an error message pointing
                    // back to Express.aspx.
                    if (dt.Rows.Count == 0)
                    {
                        Utils.ShowInfo("参数错误！", 1, "Express.aspx");
                    }
                    // Here name, website and sort refer to the HtmlInputText controls, because the
                    // same-named locals exist only inside the postback branch.
                    name.Value = dt.Rows[0]["name"].ToString();
                    website.Value = dt.Rows[0]["website"].ToString();
                    sort.Value = dt.Rows[0]["sort"].ToString();
                }
            }
        }
    }
}
