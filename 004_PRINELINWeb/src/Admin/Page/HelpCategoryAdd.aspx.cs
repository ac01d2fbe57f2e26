/*
 * Adds or edits a help category after the MANAGE_5 check. A first load with a nonzero id fills the
 * name and sort inputs from that row. A postback passes the same id to Save, whose single SQL
 * batch updates when the id is positive and otherwise inserts, unless a non-deleted category
 * already has that name. The scalar the batch returns decides between a duplicate-name message and
 * going on to HelpCategory.aspx.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Common.Enum;

namespace PRINELIN.Web.Admin.Page
{
    public partial class HelpCategoryAdd : BaseAdminPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)ADMIN.MANAGE_5);
            // Read on every request, so a postback saves against the same id that filled the form;
            // any id of 0 or below makes Save insert.
            int id = RequestHelper.QueryInt("id");

            if (IsPostBack)
            {
                Save(id);
                return;
            }

            if (id == 0) return;
            using (SqlConnection con = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (con.State != System.Data.ConnectionState.Open) con.Open();

                var row = SqlHelper.ExecuteDataRow(con, System.Data.CommandType.Text, GenSql.SqlById("[shop_help_category]", "[name], [sort]", id));
                // A null row means the id matched nothing, and the user is sent back to
                // HelpCategory.aspx.
                if (row == null)
                {
                    Utils.ShowInfo("参数错误，帮助分类不存在...", 2, "HelpCategory.aspx"); return;
                }

                name.Value = row["name"].ToString();
                sort.Value = row["sort"].ToString();
            }
        }

        private static void Save(int categoryId)
        {
            var name = RequestHelper.FormString("name");

            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("帮助分类名称不能为空！", 3, "");
            }

            int sort = RequestHelper.FormInt("sort", 0);

            using (SqlConnection con = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (con.State != System.Data.ConnectionState.Open) con.Open();

                // When categoryId > 0 the batch updates that non-deleted row and selects the id
                // back, with no name check. Otherwise it selects -1 if a non-deleted category
                // already has the name, or inserts and selects @@IDENTITY. Example: categoryId 0
                // with an existing name "FAQ" gives -1, while categoryId 7 gives 7 whether or not
                // the row exists.
                int ret = Convert.ToInt32(SqlHelper.ExecuteScalar(con, System.Data.CommandType.Text,
                                            string.Format(@"IF EXISTS (SELECT 1 WHERE {0} > 0) 
                                            BEGIN UPDATE [shop_help_category] 
                                                SET [name] = @name, [sort] = {1} WHERE [dele] = 0 AND [id] = {0};SELECT {0}; END 
                                            ELSE 
                                            BEGIN IF EXISTS (SELECT 1 FROM [shop_help_category] WHERE [dele] = 0 AND [name] = @name) 
                                                BEGIN SELECT -1 ; END 
                                            ELSE 
                                            BEGIN INSERT INTO [shop_help_category] ([name], [sort]) 
                                                VALUES (@name, {1}); SELECT @@IDENTITY ; END ; END ;",
                                                categoryId, sort),
                                            new SqlParameter("@name", (object)name ?? DBNull.Value)
                                            ));

                if (ret == -1)
                {
                    Utils.ShowInfo("帮助分类“" + name + "”已经存在！", 1, "about:blank");
                }

                Utils.ShowInfo("", 2, "HelpCategory.aspx");
            }
        }
    }
}
