/*
 * Searches goods that are on sale and not deleted by matching the "key" query value against alias
 * or name, five per page, newest best-sellers first. Fields and paging go through
 * SqlHelper.ExecutePageProc on one open connection. The same connection loads sizes for each goods
 * that has a color, and the results end in the protected items list together with the record and
 * page counts.
 */
using System;
using System.Data;
using System.Linq;
using PRINELIN.Data;
using PRINELIN.Common;
using PRINELIN.Model;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace PRINELIN.Web.wap
{
    public partial class search : BasePage
    {
        protected string keyword;
        protected int page;
        /// <summary>
        /// Same shape as the list page's size type, declared separately inside this page.
        /// </summary>
        [Serializable]
        public class list_item_size
        {
            public int item_id { get; set; }
            public string text { get; set; }
            public int store { get; set; }
            public list_item_size()
            {
                item_id = 0;
                text = "";
                store = 0;
            }
        }
        [Serializable]
        public class list_item
        {
            public int id { get; set; }
            public string alias { get; set; }
            public string intro { get; set; }
            public string unit { get; set; }
            public string cover { get; set; }
            public int hits { get; set; }
            public int comments { get; set; }
            public int trades { get; set; }
            public int item_id { get; set; }
            public int color_id { get; set; }
            public string color { get; set; }
            public decimal price { get; set; }
            public List<list_item_size> sizes { get; set; }
            public list_item()
            {
                id = 0;
                alias = "";
                intro = "";
                unit = "";
                cover = "";
                hits = 0;
                comments = 0;
                trades = 0;
                item_id = 0;
                color_id = 0;
                color = "";
                price = 0;
                sizes = new List<list_item_size>();
            }
        }
        protected List<list_item> items = new List<list_item>();
        protected search()
        {
            this.keyword = RequestHelper.QueryString("key");
            this.page = RequestHelper.QueryInt("page", 1);
            // A null key becomes "", and single quotes are doubled so they stay inside the quoted
            // SQL string, e.g. O'Neil becomes O''Neil.
            string safe_keyword = (keyword ?? "").Replace("'", "''");
            
            PageParam param = new PageParam();
            param.CurrPage = CurrPage;
            param.PageSize = 5;
            // Empty covers are replaced in SQL by Config.NoImage; a NULL cover is not equal to ''
            // and reaches the code as DBNull, which ToString turns into "".
            param.Fields = string.Format(@"g.[id], g.[alias], g.[intro], g.[unit], g.[comments], CASE WHEN g.[cover] = '' THEN '{0}' ELSE g.[cover] END cover, g.[hits], 0 item_id, g.[color_id], g.[color], g.[trades], g.[price]", Config.NoImage);
            param.Tables = @"[dbo].[shop_goods] g";
            // With an empty keyword both patterns are '%%', which matches every non-NULL alias or
            // name.
            param.Condition = @"g.[dele] = 0 AND g.[issale] = 1 AND (g.[alias] LIKE '%" + safe_keyword + "%' OR g.[name]  LIKE '%" + safe_keyword + "%')";
            param.OrderBy = "g.[trades] DESC";
            param.PageCount = 0;
            param.RecordCount = 0;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                
                using (DataTable tab_goods = SqlHelper.ExecutePageProc(conn, param).Tables[0])
                {
                    // The query over the DataTable is evaluated lazily, so each list_item is built
                    // as the loop reaches its row.
                    foreach (var item in from DataRow dr in tab_goods.Rows select new list_item()
                    {
                        id = Convert.ToInt32(dr["id"]),
                        alias = dr["alias"].ToString(),
                        intro = dr["intro"].ToString(),
                        unit = dr["unit"].ToString(),
                        comments = Convert.ToInt32(dr["comments"]),
                        cover = dr["cover"].ToString(),
                        hits = Convert.ToInt32(dr["hits"]),
                        item_id = Convert.ToInt32(dr["item_id"]),
                        color_id = Convert.ToInt32(dr["color_id"]),
                        color = dr["color"].ToString(),
                        trades = Convert.ToInt32(dr["trades"]),
                        price = Convert.ToDecimal(dr["price"])
                    })
                    {
                        // Sizes come from shop_goods_item for this goods and color, skipping
                        // size_id 0, in size_id order, one extra query per listed goods.
                        if (item.color_id != 0)
                        {
                            using (DataTable tab_size = SqlHelper.ExecuteDataSet(conn, CommandType.Text,
                                string.Format("SELECT [id], [size], [store] FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [goods_id] = {0} AND [color_id] = {1} AND [size_id] <> 0 ORDER BY [size_id] ASC", item.id, item.color_id)).Tables[0])
                            {
                                if (tab_size.Rows.Count != 0)
                                {
                                    foreach (DataRow dr_size in tab_size.Rows)
                                    {
                                        item.sizes.Add(new list_item_size()
                                        {
                                            item_id = Convert.ToInt32(dr_size["id"]),
                                            text = dr_size["size"].ToString(),
                                            store = Convert.ToInt32(dr_size["store"])
                                        });
                                    }
                                }
                            }
                        }
                        items.Add(item);
                    }
                }
                // Counts are copied from param after the paging call, which began with both set to
                // 0.
                this.RecordCount = param.RecordCount;
                this.PageCount = param.PageCount;
            }
        }
    }
}
