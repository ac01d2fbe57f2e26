/*
 * Edits or creates a product specification and its list of values. On the first request with a
 * nonzero id, the page loads the spec through MsSql.Spec and sets the inputs and radio buttons
 * from its icon and color flags. It also serializes the spec's values to JSON in ValueList. A
 * postback goes to Save, which writes the spec row first to get its id, then builds one batch that
 * updates or inserts each submitted value under that id. The value step runs only when the spec
 * write returns a positive id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINELIN.Common;
using PRINELIN.Model;
using PRINELIN.Data;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data;
using System.Text;

namespace PRINELIN.Web.Admin.Shop
{
    public class SpecAdd : BaseAdminPage
    {
        /// <summary>
        /// Stays null unless an existing spec was loaded.
        /// </summary>
        protected string ValueList;
        protected HtmlForm form1;
        protected HtmlInputText name;
        protected HtmlInputText note;
        protected HtmlInputRadioButton text;
        protected HtmlInputRadioButton image;
        protected HtmlInputRadioButton size;
        protected HtmlInputRadioButton color;

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);

            int specId = RequestHelper.QueryInt("id");
            if (IsPostBack)
            {
                Save(specId);
            }
            else
            {
                if (specId == 0)
                    return;

                spec sp = MsSql.Spec(specId);
                name.Value = sp.name;
                note.Value = sp.note;
                // An icon of 0 selects the text radio and any other value selects image; a color
                // of 1 selects color and anything else selects size.
                if (sp.icon == 0) text.Checked = true;
                else image.Checked = true;
                if (sp.color == 1) color.Checked = true;
                else size.Checked = true;

                ValueList = JsonConvert.SerializeObject(sp.values);
            }
        }

        private static void Save(int specId)
        {
            string name = RequestHelper.FormString("name");
            if (string.IsNullOrEmpty(name))
            {
                Utils.ShowInfo("规格名称不能为空！", 1, "about:blank");
                return;
            }
            string note = RequestHelper.FormString("note");
            // show fills the icon column and type fills the color column in the batch below.
            byte show = RequestHelper.FormByte("show");
            byte type = RequestHelper.FormByte("type");

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != System.Data.ConnectionState.Open)
                    conn.Open();

                // The update path returns specId without checking that a live row matched. On
                // insert, the batch returns -1 when a live spec has the same name and note, and
                // otherwise the new identity. For example, specId 0 with a new name returns the
                // new id, which the value statements then use.
                int result = Convert.ToInt32(SqlHelper.ExecuteScalar(conn, CommandType.Text, string.Format(@"IF EXISTS (SELECT 1 WHERE {0} > 0) BEGIN UPDATE [shop_spec] SET [name] = @name, [note] = @note, [icon] = {1}, [color] = {2} WHERE [dele] = 0 AND [id] = {0};SELECT {0}; END ELSE BEGIN IF EXISTS (SELECT 1 FROM [shop_spec] WHERE [dele] = 0 AND [name] = @name AND [note] = @note) BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [shop_spec] ([name], [note], [icon], [color]) VALUES (@name, @note, {1}, {2}); SELECT @@IDENTITY; END; END;", specId, show, type), new SqlParameter("@name", name), new SqlParameter("@note", note ?? string.Empty)));
                // A negative result means a duplicate and 0 means failure, and in both cases the
                // value table is left untouched.
                if (result < 0)
                {
                    Utils.ShowInfo("规格“" + name + "”已经存在！", 1, "about:blank");
                }
                else if (result == 0)
                {
                    Utils.ShowInfo("有错误发生，请重试...", 1, "about:blank");
                }
                else
                {
                    // For an insert, the new identity becomes the spec id in every value
                    // statement.
                    if (specId == 0) specId = result;

                    #region 规格值插入&更新
                    // ids, texts and icons are parallel lists read with the same index i, so texts
                    // and icons need at least as many entries as ids. All three are split on
                    // commas.
                    string[] ids = RequestHelper.FormString("id", ',');
                    string[] texts = RequestHelper.FormString("text").Split(',');
                    string[] icons = RequestHelper.FormString("icon").Split(',');
                    StringBuilder sqls = new StringBuilder();
                    List<SqlParameter> valueParams = new List<SqlParameter>();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        // An empty value text aborts every value, because the batch runs only after
                        // the loop, although the spec row above has already been written.
                        if (texts[i] == "")
                        {
                            Utils.ShowInfo("规格值名称不能为空！", 1, "about:blank");
                            return;
                        }

                        // Each value gets numbered parameters @idN, @textN and @iconN so that all
                        // statements fit into one batch. A positive id updates that value.
                        // Otherwise, text that already exists live under this spec only selects
                        // -1, and new text is inserted under specId. For example, ids "5,0" update
                        // value 5 and insert the second entry.
                        sqls.AppendFormat(@"IF EXISTS (SELECT 1 WHERE @id{0} > 0) BEGIN UPDATE [shop_spec_value] SET [text] = @text{0}, [icon] = @icon{0} WHERE [dele] = 0 AND [id] = @id{0}; END ELSE BEGIN IF EXISTS (SELECT 1 FROM [shop_spec_value] WHERE [dele] = 0 AND [spec_id] = {1} AND [text] = @text{0}) BEGIN SELECT -1; END ELSE BEGIN INSERT INTO [shop_spec_value] ([spec_id], [text], [icon]) VALUES ({1}, @text{0}, @icon{0});SELECT @@IDENTITY; END; END;", i, specId);
                        valueParams.Add(new SqlParameter("@id" + i, ids[i]));
                        valueParams.Add(new SqlParameter("@text" + i, texts[i]));
                        valueParams.Add(new SqlParameter("@icon" + i, icons[i]));
                    }

                    // An empty id list leaves the builder empty and skips the call.
                    if (sqls.Length != 0)
                    {
                        SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sqls.ToString(), valueParams.ToArray());
                    }
                    #endregion
                }
                Utils.ShowInfo("", 2, "Spec.aspx");
            }
        }

    }
}
