/*
 * Shows product categories as an indented tree in a repeater and requires product-management
 * authority. All categories are loaded sorted by [sort] into _dt. Root rows (parent_id 0) are then
 * walked depth-first, and each row is copied into _dtNew with image tags prefixed to its name. As
 * a result, the flat row order in _dtNew matches the drawn tree. Rows whose parent chain never
 * reaches 0 are not shown.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Shop {
    /// <summary>
    /// 产品分类列表
    /// </summary>
    public class CategoryList : BaseAdminPage {

        /// <summary>
        /// Tree-line fragments: Plus marks a root, Line1 a child with later siblings, Line2 the
        /// last child, and Blank is indentation.
        /// </summary>
        const String Plus = "<img src=\"../images/plus.gif\" alt=\"\" />";
        const String Blank = "<img src=\"../images/blank.gif\" alt=\"\" />";
        const String Line1 = "<img src=\"../images/minus1.gif\" alt=\"\" />";
        const String Line2 = "<img src=\"../images/minus2.gif\" alt=\"\" />";

        protected HtmlForm form1;
        protected Repeater Repeater1;
        
        private DataTable _dt = new DataTable();
        /// <summary>
        /// Output table with the same schema as _dt (via Clone), filled in display order.
        /// </summary>
        private DataTable _dtNew = new DataTable();

        protected void Page_Load(object sender, EventArgs e) {
            Authority((int)eyAuth.产品管理);
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString)) {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                _dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, GenSql.SqlList("[shop_category]", 0, "[id], [name], [parent_id], [sort], [model_id]", "", "[sort] ASC")).Tables[0];
                _dtNew = _dt.Clone();
                foreach (DataRow dr in _dt.Select("[parent_id] = 0")) {
                    dr["name"] = Plus + dr["name"];
                    // The name is changed in _dt first, and ItemArray copies the values into a new
                    // row, since a row belonging to _dt cannot be added to _dtNew.
                    _dtNew.Rows.Add(dr.ItemArray);
                    BindNode(Convert.ToInt32(dr["id"]), Blank);
                }
                _dt.Dispose();
            }
            Repeater1.DataSource = _dtNew;
            Repeater1.DataBind();
        }

        /// <summary>
        /// i tracks the position among siblings, so only the last child gets Line2. Starting from
        /// split = Blank, a middle child is prefixed Blank+Line1 and its children get
        /// Blank+Blank+Blank. The last child is prefixed Blank+Line2 and its children get
        /// Blank+Blank.
        /// </summary>
        private void BindNode(int parentid, string split) {
            DataRow[] rows = _dt.Select("[parent_id] = " + parentid);
            int i = 1;
            foreach (DataRow dr in rows) {
                string prefix = split;
                string childSplit = split;
                if (rows.Length == i) {
                    prefix = prefix + Line2;
                    childSplit = childSplit + split;
                }
                else {
                    prefix = prefix + Line1;
                    childSplit = childSplit + Blank + split;
                }
                dr["name"] = prefix + dr["name"];
                _dtNew.Rows.Add(dr.ItemArray);
                BindNode(Convert.ToInt32(dr["id"]), childSplit);
                i++;
            }
        }
    }
}
