/*
 * Builds the mobile product-detail model for the goods named by the id query value and,
 * optionally, one shop_goods_item row named by item. A cached detail_info is reused when one
 * exists for that id pair. Otherwise one connection loads the goods row, overlays the item row,
 * sends both hit increments in one batch, fills the color choices, the sizes for the current color
 * and the wap extras, and then caches the result. On both paths the category, model and brand ids
 * are copied into the page's own fields, so later page code can read them either way.
 */
using PRINELIN.Common;
using PRINELIN.Data;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace PRINELIN.Web.wap
{
    /// <summary>
    /// 产品详细页面
    /// </summary>
    public partial class detail : BasePage
    {
        //产品详细信息
        protected detail_info G = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        protected detail()
        {
            GoodsId = RequestHelper.QueryInt("id");
            ItemId = RequestHelper.QueryInt("item");

            // A goods id of 0 is treated as invalid. Nothing is loaded or cached, and G stays
            // null.
            if (GoodsId == 0) //如果参数有错误
                ShowMessage(MessageType.错误, "有错误发生，请返回首页重试！", new Hashtable { { "返回首页", "/" } });
            else
            {
                // The key includes both ids, so goods 12 viewed alone and with item 40 are cached
                // as two entries, ending "detail_12_0" and "detail_12_40".
                G = Utils.CacheGet(Config.SitePrefix + "detail_" + GoodsId + "_" + ItemId) as detail_info;

                // On a cache hit only the three ids are copied out. No query runs and no counter
                // is incremented, so hits in the cached model keep the value read when it was
                // built.
                if (G != null)
                {
                    ModelId = G.model_id;
                    CategoryId = G.category_id;
                    BrandId = G.brand_id;
                }
                else
                {
                    // This single connection is shared by every read below and by the batched
                    // update.
                    using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
                    {
                        if (conn.State != ConnectionState.Open)
                            conn.Open();
                        // strSql collects UPDATE statements, so the goods and item hit increments
                        // reach the database in one ExecuteNonQuery call after the first reads.
                        StringBuilder strSql = new StringBuilder();
                        // The goods row is returned only if it is not deleted and is on sale. The
                        // left join adds its cover image when one exists and leaves path, filename
                        // and fileext null otherwise.
                        using (DataTable dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT TOP 1 [category_id], [model_id], [brand_id], [no], g.[name], [intro], [comment], [unit], [islince], [isprice], [hits], [comments], [color_id], [color], [size_id], [size], [store], [trades], [market], [price], gi.[path], gi.[filename], gi.[fileext] FROM [dbo].[shop_goods] AS g LEFT JOIN [dbo].[shop_goods_image] gi ON g.[id] = gi.[goods_id] AND gi.[dele] = 0 AND gi.[iscover] = 1 WHERE g.[dele] = 0 AND [issale] = 1 AND g.[id] = {0}", GoodsId)).Tables[0])
                        {
                            // No row means the id is unknown, deleted or off sale. Returning here
                            // leaves G null and skips caching, so the next request queries again.
                            if (dt.Rows.Count == 0)
                            {
                                ShowMessage(MessageType.错误, "对不起，产品已经卖完或是暂时下架了，返回查看其它产品！", new Hashtable { { "返回前页", Context.Request.UrlReferrer }, { "返回首页", "/" } });
                                return;
                            }

                            // The chained assignments fill the page's CategoryId, ModelId and
                            // BrandId at the same time as the model. cover is built as path +
                            // "200/" + filename + fileext, so "/up/", "a", ".jpg" gives
                            // "/up/200/a.jpg". A null path reads as an empty string through
                            // DBNull.ToString, and Config.NoImage is used instead.
                            G = new detail_info
                            {
                                id = GoodsId,
                                category_id = CategoryId = Convert.ToInt32(dt.Rows[0]["category_id"]),
                                model_id = ModelId = Convert.ToInt32(dt.Rows[0]["model_id"]),
                                brand_id = BrandId = Convert.ToInt32(dt.Rows[0]["brand_id"]),
                                no = dt.Rows[0]["no"].ToString(),
                                name = dt.Rows[0]["name"].ToString(),
                                intro = dt.Rows[0]["intro"].ToString(),
                                comment = dt.Rows[0]["comment"].ToString(),
                                unit = dt.Rows[0]["unit"].ToString(),
                                cover = !string.IsNullOrEmpty(dt.Rows[0]["path"].ToString()) ? dt.Rows[0]["path"] + "200/" + dt.Rows[0]["filename"] + dt.Rows[0]["fileext"] : Config.NoImage,
                                islince = Convert.ToByte(dt.Rows[0]["islince"]),
                                isprice = Convert.ToByte(dt.Rows[0]["isprice"]),
                                hits = Convert.ToInt32(dt.Rows[0]["hits"]),
                                comments = Convert.ToInt32(dt.Rows[0]["comments"]),
                                color_id = Convert.ToInt32(dt.Rows[0]["color_id"]),
                                color = dt.Rows[0]["color"].ToString(),
                                size_id = Convert.ToInt32(dt.Rows[0]["size_id"]),
                                size = dt.Rows[0]["size"].ToString(),
                                store = Convert.ToInt32(dt.Rows[0]["store"]),
                                trades = Convert.ToInt32(dt.Rows[0]["trades"]),
                                market = Convert.ToDecimal(dt.Rows[0]["market"]),
                                price = Convert.ToDecimal(dt.Rows[0]["price"])
                            };

                            // The hits stored in G is the value read before this increment.
                            strSql.AppendFormat("UPDATE [dbo].[shop_goods] SET [hits] = [hits] + 1 WHERE [dele] = 0 AND [id] = {0};", GoodsId);
                        }

                        // Item 0 means no item was given, so the goods-level number, color, size,
                        // stock and prices stand.
                        if (ItemId != 0)
                        {
                            // The item must be undeleted and belong to the same goods. The view
                            // join supplies an image matched on the goods and the item's color_id.
                            using (DataTable dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT  gi.[color_id], gi.[color], gi.[size_id], gi.[size], gi.[itemno], gi.[store], gi.[market], gi.[price], gi.[cost], gi.[weight], gi.[datetime], gi.[hits], gi.[trades], vi.[path], vi.[filename], vi.[fileext] FROM [dbo].[shop_goods_item] gi LEFT JOIN [dbo].[View_value_images] vi ON vi.[goods_id] = gi.[goods_id] AND vi.[value_id] = gi.[color_id] WHERE gi.[dele] = 0 AND gi.[goods_id] = {0} AND gi.[id] = {1} ORDER BY gi.[color_id] ASC, gi.[size_id] ASC", G.id, ItemId)).Tables[0])
                            {
                                // An unmatched item id changes nothing and queues no increment,
                                // yet the model is still cached under that item id.
                                if (dt.Rows.Count != 0)
                                {
                                    G.no = dt.Rows[0]["itemno"].ToString();
                                    G.color_id = Convert.ToInt32(dt.Rows[0]["color_id"]);
                                    G.color = dt.Rows[0]["color"].ToString();
                                    G.size_id = Convert.ToInt32(dt.Rows[0]["size_id"]);
                                    G.size = dt.Rows[0]["size"].ToString();
                                    G.store = Convert.ToInt32(dt.Rows[0]["store"]);
                                    G.trades = Convert.ToInt32(dt.Rows[0]["trades"]);
                                    G.market = Convert.ToDecimal(dt.Rows[0]["market"]);
                                    G.price = Convert.ToDecimal(dt.Rows[0]["price"]);

                                    // The cover is replaced only when the item's color has an
                                    // image. Otherwise the goods cover built above stays.
                                    if (!string.IsNullOrEmpty(dt.Rows[0]["path"].ToString()))
                                        G.cover = dt.Rows[0]["path"] + "200/" + dt.Rows[0]["filename"] + dt.Rows[0]["fileext"];

                                    strSql.AppendFormat("UPDATE [dbo].[shop_goods_item] SET [hits] = [hits] + 1 WHERE [dele] = 0 AND [id] = {0};", ItemId);
                                }
                            }
                        }

                        if (strSql.Length != 0)
                            SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString());

                        // For each color of the goods, the correlated subquery keeps only the
                        // undeleted item with the lowest id, so each color appears once, linked to
                        // that item. For example, items 5 red, 7 blue and 9 red give red→5 and
                        // blue→7, in id order.
                        using (DataTable dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT [id], [color] FROM [dbo].[shop_goods_item] gi WHERE [dele] = 0 AND id = (SELECT MIN(id) FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [color_id] = gi.[color_id] AND [goods_id] = gi.[goods_id]) AND [goods_id] = {0} ORDER BY id ASC", G.id)).Tables[0])
                            foreach (DataRow item in dt.Rows)
                                G.colors.Add(new detail_color { item_id = Convert.ToInt32(item["id"]), text = item["color"].ToString() });


                        // Sizes are listed only for the current color, taken from the goods row or
                        // from the item if one matched. A color id of 0 leaves sizes empty.
                        if (G.color_id != 0)
                        {
                            // Items with size_id 0 are left out, and the order follows size_id
                            // rather than item id.
                            using (DataTable dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT [id], [size] FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [size_id] <> 0 AND [color_id] = {1} AND [goods_id] = {0} ORDER BY [size_id] ASC", G.id, G.color_id)).Tables[0])
                                foreach (DataRow item in dt.Rows)
                                    G.sizes.Add(new detail_size { item_id = Convert.ToInt32(item["id"]), text = item["size"].ToString() });
                        }


                        // Only undeleted extras with iswap = 1 are loaded. With no ORDER BY, their
                        // order is whatever the database returns.
                        using (DataTable dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT [id], [type], [title], [content] FROM [shop_goods_extra] WHERE [dele] = 0 AND [goods_id] = {0} AND [iswap] = 1", G.id)).Tables[0])
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                G.extras.Add(new detail_extra
                                {
                                    id = Convert.ToInt32(row["id"]),
                                    title = row["title"].ToString()
                                });
                                // A type 2 extra is also parsed from its JSON content into desc.
                                // With several type 2 rows the last one read wins, and with none
                                // desc stays null.
                                if (Convert.ToInt32(row["type"]) == 2)
                                {
                                    G.desc = new Model.goods_extra
                                    {
                                        id = Convert.ToInt32(row["id"]),
                                        type = Convert.ToInt32(row["type"]),
                                        title = row["title"].ToString(),
                                        extras = JsonConvert.DeserializeObject<List<Model.extra>>(row["content"].ToString())
                                    };
                                }
                            }
                        }
                    }

                    // G.id equals GoodsId here, so this stores under the same key that was looked
                    // up above.
                    Utils.CacheSet(Config.SitePrefix + "detail_" + G.id + "_" + ItemId, G);
                }
            }
        }

        /// <summary>
        /// 产品信息
        /// </summary>
        [Serializable]
        public class detail_info
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            public detail_info()
            {
                // Strings start empty and the three lists start empty, so the loader can add to
                // them without null checks. comment and desc are not set here and stay null until
                // assigned.
                id = 0;
                no = "";
                name = "";
                intro = "";
                unit = "";
                cover = "";
                islince = 0;
                isprice = 0;
                hits = 0;
                comments = 0;
                color_id = 0;
                color = "";
                size_id = 0;
                size = "";
                store = 0;
                trades = 0;
                market = 0;
                price = 0;
                sizes = new List<detail_size>();
                colors = new List<detail_color>();
                extras = new List<detail_extra>();
            }
            /// <summary>
            /// Id
            /// </summary>
            public int id { get; set; }
            /// <summary>
            /// 分类
            /// </summary>
            public int category_id { get; set; }
            /// <summary>
            /// model
            /// </summary>
            public int model_id { get; set; }
            /// <summary>
            /// 品牌
            /// </summary>
            public int brand_id { get; set; }
            /// <summary>
            /// 货号
            /// </summary>
            public string no { get; set; }
            /// <summary>
            /// 名称
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// 简单描述
            /// </summary>
            public string intro { get; set; }
            /// <summary>
            /// 推荐语
            /// </summary>
            public string comment { get; set; }
            /// <summary>
            /// 单位
            /// </summary>
            public string unit { get; set; }
            /// <summary>
            /// 图片
            /// </summary>
            public string cover { get; set; }
            /// <summary>
            /// 是否礼品
            /// </summary>
            public byte islince { get; set; }
            /// <summary>
            /// 是否价格询问
            /// </summary>
            public byte isprice { get; set; }
            /// <summary>
            /// 点击数
            /// </summary>
            public int hits { get; set; }
            /// <summary>
            /// 评论数
            /// </summary>
            public int comments { get; set; }
            /// <summary>
            /// 颜色Id
            /// </summary>
            public int color_id { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public string color { get; set; }
            /// <summary>
            /// 尺码Id
            /// </summary>
            public int size_id { get; set; }
            /// <summary>
            /// 尺码
            /// </summary>
            public string size { get; set; }
            /// <summary>
            /// 库存
            /// </summary>
            public int store { get; set; }
            /// <summary>
            /// 成交量
            /// </summary>
            public int trades { get; set; }
            /// <summary>
            /// 市场价
            /// </summary>
            public decimal market { get; set; }
            /// <summary>
            /// 销售价
            /// </summary>
            public decimal price { get; set; }
            /// <summary>
            /// 颜色
            /// </summary>
            public List<detail_color> colors { get; set; }
            /// <summary>
            /// 尺码
            /// </summary>
            public List<detail_size> sizes { get; set; }
            /// <summary>
            /// 商品信息
            /// </summary>
            public Model.goods_extra desc { get; set; }
            /// <summary>
            /// 附表标题
            /// </summary>
            public List<detail_extra> extras { get; set; }
        }

        /// <summary>
        /// 尺码
        /// </summary>
        [Serializable]
        public class detail_size
        {
            /// <summary>
            /// item_id
            /// </summary>
            public int item_id { get; set; }
            /// <summary>
            /// 尺码文本
            /// </summary>
            public string text { get; set; }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        [Serializable]
        public class detail_color
        {
            /// <summary>
            /// item_id
            /// </summary>
            public int item_id { get; set; }
            /// <summary>
            /// 颜色文本
            /// </summary>
            public string text { get; set; }
        }

        /// <summary>
        /// detail_extra
        /// </summary>
        [Serializable]
        public class detail_extra
        {
            /// <summary>
            /// 标题Id
            /// </summary>
            public int id { get; set; }
            /// <summary>
            /// 标题
            /// </summary>
            public string title { get; set; }
        }
    }
}
