/*
 * Builds a product list for the requested category, five goods per page, and fills protected
 * fields with the results. The sort order and the brand and attribute filters come from the
 * request and are turned into a SQL condition. SqlHelper.ExecutePageProc then returns the current
 * page over one open connection. Each row becomes a list_item with a cover image path built from
 * joined image columns, and goods that have a color get their sizes from a further query on the
 * same connection. The record and page counts are copied from the PageParam afterwards.
 */
using System;
using System.Data;
using PRINELIN.Data;
using PRINELIN.Common;
using System.Text;
using PRINELIN.Model;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;

namespace PRINELIN.Web.wap
{
    public partial class list : BasePage
    {
        /// <summary>
        /// 商品尺码
        /// </summary>  
        [Serializable]
        public class list_item_size
        {
            /// <summary>
            /// Id of the shop_goods_item row for this size, taken from that table's id column.
            /// </summary>
            public int item_id { get; set; }
            public string text { get; set; }
            /// <summary>
            /// Stock figure copied from the item row's store column.
            /// </summary>
            public int store { get; set; }
            public list_item_size()
            {
                item_id = 0;
                text = "";
                store = 0;
            }
        }
        /// <summary>
        /// One listed goods row; when the category uses the per-color join, the same goods can
        /// appear once per color row.
        /// </summary>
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
            /// <summary>
            /// Stays 0 when the goods has no per-color row, or always for categories with multi
            /// other than 1, which selects a literal 0; the cover logic depends on this.
            /// </summary>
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
        /// <summary>
        /// Filled in query order by the constructor, so its order is the page's sort order.
        /// </summary>
        protected List<list_item> items = new List<list_item>();
        /// <summary>
        /// 品牌
        /// </summary>
        protected List<brand> brands;
        /// <summary>
        /// 可以私有过滤属性
        /// </summary>
        protected List<attr> attrs;
        /// <summary>
        /// 商品排序
        /// 1 默认，2 按新品上架时间排，3 销量，4 价格
        /// </summary>
        protected int order;
        /// <summary>
        /// All loading happens here; a null Category shows a message and returns early, leaving
        /// items empty and brands and attrs null.
        /// </summary>
        protected list()
        {
            if (this.Category == null)
            {
                Common.Utils.PageMessage("参数错误", "您请求的商品列表缺少参数，请返回首页重试！", new Hashtable());
                return;
            }

            // Missing order falls back to 2, which the switch below handles with its default
            // branch (newest id first).
            order = RequestHelper.QueryInt("order", 2); // 默认新品排序
            brands = MsSql.CategoryBrands(this.Category.id);
            attrs = MsSql.CategoryAttrs(this.Category.id, 1); // 私有属性
            ModelId = this.Category.model_id;

            StringBuilder condition = new StringBuilder();
            // The category filter is always present, so later filters can each start with AND;
            // e.g. category 12 with brand 3 gives "AND g.[category_id] = 12 AND g.[brand_id] = 3
            // ".
            condition.AppendFormat("AND g.[category_id] = {0} ", this.Category.id);

            if (this.Brand != null) // 品牌过滤
            {
                condition.AppendFormat("AND g.[brand_id] = {0} ", this.Brand.id);
            }
            // The test is on AttrValue but the id written into the subquery is AttrValueId; the
            // subquery keeps goods having any non-deleted attribute row with that value.
            if (this.AttrValue != null) // 私有属性过滤
            {
                condition.AppendFormat("AND g.[id] IN (SELECT DISTINCT [goods_id] FROM [dbo].[shop_goods_attr] WHERE [dele] = 0 AND [value_id] = {0}) ",
                    AttrValueId);
            }

            PageParam param = new PageParam();
            param.CurrPage = BasePage.CurrPage;
            // Also bounds the per-row size queries below to at most five per request.
            param.PageSize = 5;
            // Multi categories join the per-color view, and the CASE columns turn its NULLs into 0
            // or '' so Convert.ToInt32 and ToString below get values when a goods has no color
            // row.
            if (this.Category.multi == 1)
            {
                param.Fields = @"g.[id], g.[alias], g.[intro], g.[unit], g.[comments], CASE WHEN i.[id] IS NULL THEN 0 ELSE i.[id] END item_id, CASE WHEN i.[hits] IS NULL THEN 0 ELSE i.[hits] END hits, CASE WHEN i.[color_id] IS NULL THEN 0 ELSE i.[color_id] END color_id, CASE WHEN i.[color] IS NULL THEN '' ELSE i.[color] END color, CASE WHEN i.[trades] IS NULL THEN 0 ELSE i.[trades] END trades, CASE WHEN i.[price] IS NULL THEN 0 ELSE i.[price] END price, gi.[path], gi.[filename], gi.[fileext], v.[path] AS path2, v.[filename] AS filename2, v.[fileext] AS fileext2";
                param.Tables = @"[dbo].[shop_goods] g LEFT JOIN [dbo].[View_item_groupby_color] i ON g.[id] = i.[goods_id] LEFT JOIN [dbo].[shop_goods_image] gi ON gi.[goods_id] = g.[id] AND gi.[dele] = 0 AND gi.[iscover] = 1 LEFT JOIN [dbo].[View_value_images] v ON i.[color_id] = v.[value_id] AND v.[iswap] = 1 AND v.[goods_id] = g.[id]";
            }
            else
            {
                // Only this branch selects no path2 columns; that is fine because item_id is the
                // literal 0 here, so the path2 branch of the cover code never runs for these rows.
                param.Fields = @"g.[id], g.[alias], g.[intro], g.[unit], g.[comments], g.[hits], 0 item_id, g.[color_id], g.[color], g.[trades], g.[price], gi.[path], gi.[filename], gi.[fileext]";
                param.Tables = @"[dbo].[shop_goods] g LEFT JOIN [dbo].[shop_goods_image] gi ON gi.[goods_id] = g.[id] AND gi.[iscover] = 1 AND gi.[dele] = 0";
            }
            // Deleted and not-for-sale goods are excluded ahead of every optional filter.
            param.Condition = string.Format("g.[dele] = 0 AND g.[issale] = 1 {0}", condition.ToString());
            param.PageCount = 0;
            param.RecordCount = 0;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // Sales and price sorts use the view's per-color columns for multi categories;
                // order 1 sorts by goods hits, and 2 or any other value sorts by newest id; e.g.
                // order=7 gives g.[id] DESC.
                switch (order)
                {
                    case (3): // 销量
                        param.OrderBy = Category.multi == 1 ? "i.[trades] DESC" : "g.[trades] DESC";
                        break;
                    case (4):
                        param.OrderBy = Category.multi == 1 ? "i.[price] ASC" : "g.[price] ASC";
                        break;
                    case (1):
                        param.OrderBy = "g.[hits] DESC";
                        break;
                    default:
                        param.OrderBy = "g.[id] DESC";                        
                        break;
                }

                using (DataTable tab_goods = SqlHelper.ExecutePageProc(conn, param).Tables[0])
                {
                    foreach (DataRow dr in tab_goods.Rows)
                    {
                        list_item item = new list_item()
                        {
                            id = Convert.ToInt32(dr["id"]),
                            alias = dr["alias"].ToString(),
                            intro = dr["intro"].ToString(),
                            unit = dr["unit"].ToString(),
                            comments = Convert.ToInt32(dr["comments"]),
                            hits = Convert.ToInt32(dr["hits"]),
                            item_id = Convert.ToInt32(dr["item_id"]),
                            color_id = Convert.ToInt32(dr["color_id"]),
                            color = dr["color"].ToString(),
                            trades = Convert.ToInt32(dr["trades"]),
                            price = Convert.ToDecimal(dr["price"])
                        };
                        // Rows without a color item use the goods cover image; rows with one use
                        // the color's image from View_value_images.
                        if (item.item_id == 0)
                        {
                            // Convert.ToString gives "" for a DBNull path from an unmatched LEFT
                            // JOIN, so a missing image falls back to Config.NoImage; otherwise
                            // "200/" is inserted before the file name, e.g. path "/up/a/",
                            // filename "x", ext ".jpg" gives "/up/a/200/x.jpg".
                            item.cover = Convert.ToString(dr["path"]) != "" ?
                                        Convert.ToString(dr["path"]) + "200/" + Convert.ToString(dr["filename"]) + Convert.ToString(dr["fileext"]) :
                                        Config.NoImage;
                        }
                        else
                        {
                            item.cover = Convert.ToString(dr["path2"]) != "" ?
                                        Convert.ToString(dr["path2"]) + "200/" + Convert.ToString(dr["filename2"]) + Convert.ToString(dr["fileext2"]) :
                                        Config.NoImage;
                        }

                        // Sizes are loaded only for a known color; rows with size_id 0 are left
                        // out and the rest are ordered by size_id.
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
                // Both counters were zeroed before the paging call and are read back from param
                // only after it.
                this.RecordCount = param.RecordCount;
                this.PageCount = param.PageCount;
            }
        }
    }
}
