/*
 * Builds the data for a product detail view on the WAP site, all inside the constructor. It reads
 * the product and item ids from the query, then takes an extra_info from the cache if one is
 * there. On a miss it loads the on-sale product and lets a chosen item override its color and
 * size. It then bumps view counts and gathers the color list, the sizes for the chosen color and
 * the WAP extras. G holds the result, and the nested classes are plain [Serializable] holders for
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Model;
using PRINELIN.Data;
using Newtonsoft.Json;
using System.Text;

namespace PRINELIN.Web.wap
{
    public partial class extra : BasePage
    {
        /// <summary>
        /// G is null when id is missing or the product isn't found. Otherwise it is filled from the
        /// cache or from the queries below.
        /// </summary>
        protected extra_info G;
        [Serializable]
        public class extra_info
        {
            private int _idField;
            private string _nameField;
            private int _colorIdField;
            private string _colorField;
            private int _sizeIdField;
            private string _sizeField;
            private List<extra_color> _colorsField;
            private List<extra_size> _sizesField;
            private goods_extra _descField;
            private List<extra_extra> _extrasField;
            /// <summary>
            /// The lists start empty rather than null so the loops below can Add to them directly.
            /// desc is left unset.
            /// </summary>
            public extra_info()
            {
                id = 0;
                name = "";
                color_id = 0;
                color = "";
                size_id = 0;
                size = "";
                sizes = new List<extra_size>();
                colors = new List<extra_color>();
                extras = new List<extra_extra>();
            }
            public int id
            {
                get { return _idField; }
                set { _idField = value; }
            }
            public string name
            {
                get { return _nameField; }
                set { _nameField = value; }
            }
            public int color_id
            {
                get { return _colorIdField; }
                set { _colorIdField = value; }
            }
            public string color
            {
                get { return _colorField; }
                set { _colorField = value; }
            }
            public int size_id
            {
                get { return _sizeIdField; }
                set { _sizeIdField = value; }
            }
            public string size
            {
                get { return _sizeField; }
                set { _sizeField = value; }
            }
            public List<extra_color> colors
            {
                get { return _colorsField; }
                set { _colorsField = value; }
            }
            public List<extra_size> sizes
            {
                get { return _sizesField; }
                set { _sizesField = value; }
            }
            public goods_extra desc
            {
                get { return _descField; }
                set { _descField = value; }
            }
            public List<extra_extra> extras
            {
                get { return _extrasField; }
                set { _extrasField = value; }
            }
        }

        /// <summary>
        /// One size choice: item_id is the goods item row to link to, and text is the size shown.
        /// </summary>
        [Serializable]
        public class extra_size
        {
            private int _itemId;
            private string _text;
            public int item_id { get { return _itemId; } set { _itemId = value; } }
            public string text { get { return _text; } set { _text = value; } }
        }

        /// <summary>
        /// One color choice, holding the lowest item id that has that color.
        /// </summary>
        [Serializable]
        public class extra_color
        {
            private int _itemId;
            private string _text;
            public int item_id { get { return _itemId; } set { _itemId = value; } }
            public string text { get { return _text; } set { _text = value; } }
        }

        /// <summary>
        /// One WAP extra block for the product, filled from a [shop_goods_extra] row.
        /// </summary>
        [Serializable]
        public class extra_extra
        {
            private int _idField;
            private string _titleField;
            private int _typeField;
            private string _contentField;
            private List<PRINELIN.Model.extra> _extrasField;
            /// <summary>
            /// type 1 keeps content as text, and any other type fills extras instead, so each
            /// object uses one of the two.
            /// </summary>
            public extra_extra()
            {
                id = 0;
                title = "";
                type = 0;
                content = "";
                extras = new List<PRINELIN.Model.extra>();
            }
            public int id
            {
                get { return _idField; }
                set { _idField = value; }
            }
            public string title
            {
                get { return _titleField; }
                set { _titleField = value; }
            }
            public int type
            {
                get { return _typeField; }
                set { _typeField = value; }
            }
            public string content
            {
                get { return _contentField; }
                set { _contentField = value; }
            }
            public List<PRINELIN.Model.extra> extras
            {
                get { return _extrasField; }
                set { _extrasField = value; }
            }
        }

        /// <summary>
        /// Loads everything in the constructor, before page events, and caches it under the product
        /// and item ids.
        /// </summary>
        protected extra()
        {
            GoodsId = RequestHelper.QueryInt("id");
            // ItemId 0 means no item was chosen, and it is still part of the cache key.
            ItemId = RequestHelper.QueryInt("item");
            // Without a product id nothing is loaded and G stays null.
            if (GoodsId == 0)
            {
                ShowMessage(MessageType.info, "有错误发生，请返回首页重试！", new Hashtable { { "返回首页", "/" } });
                return;
            }
            ExtraId = RequestHelper.QueryInt("extra");
            // A cache hit returns early, so views are only counted on a miss; each item has its
            // own entry.
            G = Utils.CacheGet(Config.SitePrefix + "extra_" + GoodsId + "_" + ItemId) as extra_info;
            if (G != null) return;
            using (var conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();

                var sql = new StringBuilder();
                // Only a non-deleted, on-sale product is found, and TOP 1 with an id match yields
                // at most one row.
                var dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT TOP 1 [id], [category_id], [model_id], [brand_id], [name], [color_id], [color], [size_id], [size] FROM [dbo].[shop_goods] WHERE [dele] = 0 AND [issale] = 1 AND [id] = {0}", GoodsId)).Tables[0];
                try
                {
                    // The return runs the finally block. Because it comes before the cache write,
                    // a missing product is queried again on every request.
                    if (dt.Rows.Count == 0)
                    {
                        ShowMessage(MessageType.info, "对不起，产品已经卖完或是暂时下架了，返回查看其它产品！", new Hashtable { { "返回前页", Context.Request.UrlReferrer }, { "返回首页", "/" } });
                        return;
                    }
                    G = new extra_info
                    {
                        id = GoodsId
                    };
                    // CategoryId, ModelId and BrandId live outside G, so they are set only on a
                    // cache miss. A cached request returns before reaching here.
                    CategoryId = Convert.ToInt32(dt.Rows[0]["category_id"]);
                    ModelId = Convert.ToInt32(dt.Rows[0]["model_id"]);
                    BrandId = Convert.ToInt32(dt.Rows[0]["brand_id"]);
                    G.name = dt.Rows[0]["name"].ToString();
                    G.color_id = Convert.ToInt32(dt.Rows[0]["color_id"]);
                    G.color = dt.Rows[0]["color"].ToString();
                    G.size_id = Convert.ToInt32(dt.Rows[0]["size_id"]);
                    G.size = dt.Rows[0]["size"].ToString();
                    // The hit update is collected rather than run, so both counters go to the
                    // database in one round trip below.
                    sql.AppendFormat("UPDATE [dbo].[shop_goods] SET [hits] = [hits] + 1 WHERE [dele] = 0 AND [id] = {0};", GoodsId);
                }
                finally
                {
                    // dt is reused for each query, so each result is disposed in its own finally
                    // before dt is reassigned.
                    if (dt != null) dt.Dispose();
                }
                // An item id that isn't found for this product keeps the product's own color and
                // size and adds no item hit.
                if (ItemId != 0)
                {
                    dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT gi.[color_id], gi.[color], gi.[size_id], gi.[size] FROM [dbo].[shop_goods_item] gi WHERE gi.[dele] = 0 AND gi.[goods_id] = {0} AND gi.[id] = {1} ORDER BY gi.[color_id] ASC, gi.[size_id] ASC", G.id, ItemId)).Tables[0];
                    try
                    {
                        if (dt.Rows.Count != 0)
                        {
                            // The item row's color and size replace the product defaults, so the
                            // size list below follows the item's color.
                            G.color_id = Convert.ToInt32(dt.Rows[0]["color_id"]);
                            G.color = dt.Rows[0]["color"].ToString();
                            G.size_id = Convert.ToInt32(dt.Rows[0]["size_id"]);
                            G.size = dt.Rows[0]["size"].ToString();
                            sql.AppendFormat("UPDATE [dbo].[shop_goods_item] SET [hits] = [hits] + 1 WHERE [dele] = 0 AND [id] = {0};", ItemId);
                        }
                    }
                    finally
                    {
                        if (dt != null) dt.Dispose();
                    }
                }
                if (sql.Length != 0) SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sql.ToString());
                //获得颜色列表
                dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT [id], [color] FROM [dbo].[shop_goods_item] gi WHERE [dele] = 0 AND id = (SELECT MIN(id) FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [color_id] = gi.[color_id] AND [goods_id] = gi.[goods_id]) AND [goods_id] = {0} ORDER BY id ASC", G.id)).Tables[0];
                try
                {
                    // Each row is the lowest-id item of one color, ordered by id. With items 10
                    // red, 11 red and 12 blue, colors gets red→10 then blue→12.
                    foreach (DataRow row in dt.Rows)
                    {
                        G.colors.Add(new extra_color { item_id = Convert.ToInt32(row["id"]), text = row["color"].ToString() });
                    }
                }
                finally
                {
                    if (dt != null) dt.Dispose();
                }
                //若有选择颜色，获取颜色对应的尺码列表
                if (G.color_id != 0)
                {
                    // Sizes come only from items of the chosen color with a non-zero size_id,
                    // ordered by size_id. With no color chosen, sizes stays empty.
                    dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT [id], [size] FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [size_id] <> 0 AND [color_id] = {1} AND [goods_id] = {0} ORDER BY [size_id] ASC", G.id, G.color_id)).Tables[0];
                    try
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            G.sizes.Add(new extra_size { item_id = Convert.ToInt32(row["id"]), text = row["size"].ToString() });
                        }
                    }
                    finally
                    {
                        if (dt != null) dt.Dispose();
                    }
                }
                //获得附加信息列表
                dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, string.Format("SELECT [id], [type], [title], [content] FROM [shop_goods_extra] WHERE [dele] = 0 AND [goods_id] = {0} AND [iswap] = 1", G.id)).Tables[0];
                try
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Rows come only from extras flagged [iswap] = 1 for this product.
                        var e = new extra_extra { id = Convert.ToInt32(row["id"]), title = row["title"].ToString(), type = Convert.ToInt32(row["type"]) };
                        if (e.type == 1)
                        {
                            e.content = row["content"].ToString();
                        }
                        else
                        {
                            // Non-text types store a JSON array in content. Text that isn't valid
                            // JSON makes DeserializeObject throw, and then nothing is cached.
                            e.extras = JsonConvert.DeserializeObject<List<PRINELIN.Model.extra>>(row["content"].ToString());
                        }
                        G.extras.Add(e);
                    }
                }
                finally
                {
                    if (dt != null) dt.Dispose();
                }
            }
            // G.id equals GoodsId, so this key matches the lookup above. For product 42 and item 7
            // it ends in extra_42_7, and ItemId 0 gets its own entry.
            Utils.CacheSet(Config.SitePrefix + "extra_" + G.id + "_" + ItemId, G);
        }
    }
}
