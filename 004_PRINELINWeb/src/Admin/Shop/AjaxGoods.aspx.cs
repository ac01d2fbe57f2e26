/*
 * Renders a goods picker for admins: a category dropdown plus a paged list of on-sale, non-deleted
 * goods narrowed by the posted category, keyword and tag. Page_Load loads every category into
 * _cateDt and walks the top-level ones, recursing through GetSubCategoryList to build indented
 * option tags in categoryList. It then extends the paging condition and binds repeater1 and
 * Pager1. It runs on postbacks too: the filters come from form fields and the page number from the
 * query string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using PRINELIN.Data;
using PRINELIN.Common;

namespace PRINELIN.Web.Admin.Shop
{
    public partial class AjaxGoods : BaseAdminPage
    {
        /// <summary>
        /// Every category row (id, name, parent_id) in sort order; Page_Load fills it before
        /// GetSubCategoryList reads it.
        /// </summary>
        private DataTable _cateDt;

        /// <summary>
        /// Posted tag: 1 to 4 add the ishot, isrecom, isprice or isnew flag filter, and any other
        /// value adds none.
        /// </summary>
        protected int TagId;

        protected string categoryList = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            Authority((int)eyAuth.产品管理);
            int categoryId = RequestHelper.FormInt("category");
            TagId = RequestHelper.FormInt("tag");
            string word = RequestHelper.FormString("keyword");
            keyword.Value = word;

            using (SqlConnection con = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (con.State != ConnectionState.Open) con.Open();

                var options = new StringBuilder();
                _cateDt = SqlHelper.ExecuteDataSet(con, CommandType.Text,
                    GenSql.SqlList("[shop_category]", 0, "[id], [name], [parent_id]", "", "[sort] ASC")).Tables[0];

                // Each top-level category (parent_id 0) is followed by its whole subtree, so the
                // options come out in tree order.
                foreach (DataRow row in _cateDt.Select("[parent_id] = 0"))
                {
                    options.AppendFormat("<option value=\"{0}\"{2}>{1}</option>", row["id"], row["name"],
                        Convert.ToInt32(row["id"]) == categoryId ? " selected=\"selected\"" : "");
                    options.Append(GetSubCategoryList(Convert.ToInt32(row["id"]), "&nbsp;&nbsp;", categoryId));
                }
                categoryList = options.ToString();

                int page = RequestHelper.QueryInt("page", 1);
                if (page < 1) page = 1;

                var pp = new PageParam
                {
                    CurrPage = page,
                    Tables = "[shop_goods]",
                    Fields = "[id],[name],[alias],[hits],[price],[trades],[comments]",
                    Condition = "[dele] = 0 AND [issale] = 1 ",
                    OrderBy = "[sort] ASC",
                    PageSize = PageSize,
                    RecordCount = 0,
                    PageCount = 0
                };

                // Each added clause starts with AND and ends with a space, so any combination of
                // clauses can follow the base condition.
                if (categoryId != 0)
                    pp.Condition += string.Format("AND [category_id] = {0} ", categoryId);
                if (word != "")
                    pp.Condition += "AND [name] LIKE @keyword ";

                switch (TagId)
                {
                    case 1:
                        pp.Condition += "AND [ishot] = 1 ";
                        break;
                    case 2:
                        pp.Condition += "AND [isrecom] = 1 ";
                        break;
                    case 3:
                        pp.Condition += "AND [isprice] = 1 ";
                        break;
                    case 4:
                        pp.Condition += "AND [isnew] = 1";
                        break;
                }

                // @keyword is always passed; when the keyword is empty, no LIKE clause refers to
                // it.
                repeater1.DataSource = SqlHelper.ExecutePageProc(pp, new SqlParameter("@keyword", "%" + word + "%")).Tables[0];
                repeater1.DataBind();

                Pager1.PageSize = pp.PageSize;
                Pager1.RecordCount = pp.RecordCount;
            }
        }

        /// <summary>
        /// Returns depth-first option tags for every descendant of categoryId and marks selectId as
        /// selected. The last child gets └ and hands split doubled to its children. Earlier
        /// children get ├ and hand on split + &amp;nbsp; + split. Example: starting from a split of
        /// two &amp;nbsp;, a non-last child's children start from five &amp;nbsp; and the last
        /// child's children from four.
        /// </summary>
        private string GetSubCategoryList(int categoryId, string split, int selectId)
        {
            var options = new StringBuilder();
            DataRow[] rows = _cateDt.Select("[parent_id] = " + categoryId);
            int index = 1;

            foreach (DataRow row in rows)
            {
                string prefix = split;
                string childSplit = split;
                if (rows.Length == index)
                {
                    prefix += "└";
                    childSplit += split;
                }
                else
                {
                    prefix += "├";
                    childSplit = childSplit + "&nbsp;" + split;
                }

                options.AppendFormat("<option value=\"{0}\"{2}>{1}</option>", row["id"], prefix + row["name"],
                    Convert.ToInt32(row["id"]) == selectId ? " selected=\"selected\"" : "");
                options.Append(GetSubCategoryList(Convert.ToInt32(row["id"]), childSplit, selectId));
                index++;
            }
            return options.ToString();
        }
    }
}
