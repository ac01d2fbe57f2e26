/*
 * Edits or creates a user group. The first request fills the name, discount, score and
 * default-flag inputs from the group named by the id query value, and a postback passes that id to
 * Save, which writes the form values in one SQL batch. The id defaults to -1 when absent, so -1
 * means a new group and 0 is treated as a real id on both paths. Discount is entered on a 1 to 10
 * scale and stored ten times larger, and the load query reverses that.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using System.Data.SqlClient;
using PRINELIN.Data;
using System.Data;

namespace PRINELIN.Web.Admin.Member
{
    public class GroupAdd : BaseAdminPage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText discount;
        protected HtmlInputText score;
        protected HtmlInputCheckBox isdef;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.用户管理);

            // The default of -1 rather than 0 marks the add case, and the save batch tests the
            // same boundary with "> -1".
            int groupId = RequestHelper.QueryInt("id", -1);
            if (IsPostBack)
            {
                Save(groupId);
            }
            else
            {
                if (groupId < 0)
                    return;

                using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();

                    // dr is null when no row matches. The divided discount puts the input on the
                    // same 1 to 10 scale that Save checks.
                    DataRow dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text, GenSql.SqlById("[shop_user_group]", "[name], [discount] / 10 discount, [score], [isdef]", groupId));
                    if (dr == null)
                    {
                        Utils.ShowInfo("参数错误，用户分组不存在...", 2, "Group.aspx");
                        return;
                    }

                    name.Value = dr["name"].ToString();
                    discount.Value = dr["discount"].ToString();
                    score.Value = dr["score"].ToString();
                    // Only a stored 1 checks the box.
                    isdef.Checked = Convert.ToByte(dr["isdef"]) == 1;
                }
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        private static void Save(int groupId)
        {
            string name = RequestHelper.FormString("name");
            int discount = RequestHelper.FormInt("discount");
            int score = RequestHelper.FormInt("score");
            byte def = RequestHelper.FormByte("isdef");

            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("用户分组名称不能为空！", 1, "about:blank");
            }
            // The range is inclusive: 1 and 10 pass, while 0 and 11 do not.
            if (discount < 1 || discount > 10)
            {
                Utils.ShowInfo("折扣请填写1-10以内数字！", 1, "about:blank");
            }

            // Converts to the stored scale, so 7 becomes 70, which the load query divides back to
            // 7.
            discount *= 10;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // A groupId of 0 or more updates the live row and selects the id. Otherwise an insert
                // runs unless a live group already has this name, in which case -1 is selected.
                // Name clashes are checked only on insert.
                int result = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(@"IF EXISTS (SELECT 1 WHERE {0} > -1) BEGIN UPDATE [dbo].[shop_user_group] SET [name] = @name, [discount] = {1}, [score] = {2}, [isdef] = {3} WHERE [dele] = 0 AND [id] = {0}; SELECT {0}; END ELSE BEGIN IF EXISTS (SELECT 1 FROM [dbo].[shop_user_group] WHERE [dele] = 0 AND [name] = @name) BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [dbo].[shop_user_group] ([name], [discount], [score], [isdef]) VALUES (@name, {1}, {2}, {3}); SELECT @@IDENTITY; SELECT @@IDENTITY; END END", groupId, discount, score, def), new SqlParameter("@name", name ?? string.Empty)));
                if (result == -1)
                {
                    Utils.ShowInfo("用户分组“" + name + "”已经存在！", 1, "about:blank");
                }

                Utils.ShowInfo("", 2, "Group.aspx");
            }
        }
    }
}
