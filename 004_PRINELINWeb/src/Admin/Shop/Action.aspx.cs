/*
 * Serves the asynchronous requests of the admin shop pages: a single query-string "action" value
 * picks one handler, and that handler writes a short plain-text reply. The handlers fall into
 * three groups: JSON lookups for goods, categories, specs, attributes, images and their links;
 * deletes, either through statements built by GenSql.SqlDelete or through soft-unlink UPDATEs that
 * set [dele] = 1; and LoadSpec, which builds an HTML fragment. Each handler reads its own ids from
 * the query string and checks them before it touches the database. Bad input gets "-1", "0" or
 * "-", depending on the handler. An empty result gets the literal text "null".
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using PRINELIN.Common;
using PRINELIN.Data;
using PRINELIN.Model;

namespace PRINELIN.Web.Admin.Shop
{
    /// <summary>
    /// Admin page with no markup of its own. Page_Load dispatches every request to one private
    /// handler, and whatever that handler writes is the whole response body.
    /// </summary>
    public class Action : BaseAdminPage
    {
        /// <summary>
        /// Dispatch order: rights check, response reset, then exactly one handler picked by the
        /// lowercased "action" value. No handler runs unless a case matches.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The rights check runs first, so no handler is reached before Authority has been
            // called with this eyAuth value.
            Authority((int)eyAuth.产品管理);  

            // Clearing the buffer discards anything written earlier in the pipeline, so the client
            // parses only the handler's reply. The content type stays text/html even for JSON
            // replies.
            Response.Clear();
            Response.ContentType = "text/html";
            Response.Charset = "UTF-8";

            // Lowercasing makes the match case-insensitive: "LoadSpec", "LOADSPEC" and "loadspec"
            // all reach the same handler.
            switch (RequestHelper.QueryString("action").ToLower())
            {
                case "clearswfupload":
                    ClearSwfUpload();
                    break;
                case "loadswfupload":
                    LoadSwfUpload();
                    break;
                case "loadspec":
                    LoadSpec();
                    break;
                case "loadimages":
                    LoadImages();
                    break;
                case "loadspecs":
                    LoadSpecs();
                    break;
                case "loaditems":
                    LoadItems();
                    break;
                case "loadextras":
                    LoadExtras();
                    break;
                case "loadgoodsvalues":
                    LoadGoodsValues();
                    break;
                case "loadvalueimages":
                    LoadValueImages();
                    break;
                case "getspec":
                    GetSpec();
                    break;
                case "getspecsbycategoryid":
                    GetSpecsByCategoryId();
                    break;
                case "getmodelidbycategoryid":
                    GetModelIdByCategoryId();
                    break;
                case "getbrandsbycategoryid":
                    GetBrandsByCategoryId();
                    break;
                case "getattrsbycategoryid":
                    GetAttrsByCategoryId();
                    break;
                case "modeldelete":
                    ModelDelete();
                    break;
                case "branddelete":
                    BrandDelete();
                    break;
                case "specdelete":
                    SpecDelete();
                    break;
                case "attrdelete":
                    AttrDelete();
                    break;
                case "specvaluedelete":
                    SpecValueDelete();
                    break;
                case "categorydelete":
                    CategoryDelete();
                    break;
                case "getgoods":
                    GetGoods();
                    break;
                case "goodsprod":
                    GoodsProd();
                    break;
                case "goodsproddelete":
                    GoodsProdDelete();
                    break;
                case "getarticle":
                    GetArticle();
                    break;
                case "goodsarticledelete":
                    GoodsArticleDelete();
                    break;
                case "goodsarticle":
                    GoodsArticle();
                    break;
                case "gettopic":
                    GetTopic();
                    break;
                case "goodstopic":
                    GoodsTopic();
                    break;
                case "goodstopicdelete":
                    GoodsTopicDelete();
                    break;
                case "getgift":
                    GetGift();
                    break;
                case "goodsgiftdelete":
                    GoodsGiftDelete();
                    break;
                case "goodsgift":
                    GoodsGift();
                    break;
                case "giftgoods":
                    GiftGoods();
                    break;
                case "categoryspecdelete":
                    CategorySpecDelete();
                    break;
                case "topicdelete":
                    TopicDelete();
                    break;
                case "articlecategorydelete":
                    ArticleCategoryDelete();
                    break;
                case "articledelete":
                    ArticleDelete();
                    break;
                case "goodsdelete":
                    GoodsDelete();
                    break;
                case "categoryattrs":
                    CategoryAttrs();
                    break;
                case "categoryspecs":
                    CategorySpecs();
                    break;
                case "categorybrands":
                    CategoryBrands();
                    break;
                default:
                    // An unknown or empty action gets "-1", the same code several handlers use for
                    // rejected ids, so the client cannot tell the two apart.
                    Response.Write("-1");
                    break;
            }
        }

        /// <summary>
        /// 分类品牌
        /// </summary>
        void CategoryBrands()
        {
            // Handlers in this group answer an id of 0 with "-" rather than "-1", and they make no
            // database call in that case.
            var cid = RequestHelper.QueryInt("id");
            if (cid == 0)
            {
                Response.Write("-");
                return;
            }
            List<brand> brands = MsSql.CategoryBrands(cid);
            // MsSql.CategoryBrands returns a list or null; null becomes the literal text "null",
            // and a list becomes a Json.NET array.
            Response.Write(brands != null ? Newtonsoft.Json.JsonConvert.SerializeObject(brands) : "null");
        }

        /// <summary>
        /// 分类规格
        /// </summary>
        void CategorySpecs()
        {
            // Same shape as CategoryBrands, but returns the specs MsSql.CategorySpecs finds for
            // this category only. Unlike GetSpecsByCategoryId, there is no parent fallback.
            var cid = RequestHelper.QueryInt("id");
            if (cid == 0)
            {
                Response.Write("-");
                return;
            }
            var specs = MsSql.CategorySpecs(cid);
            Response.Write(specs != null ? Newtonsoft.Json.JsonConvert.SerializeObject(specs) : "null");
        }

        /// <summary>
        /// 分类属性
        /// </summary>
        void CategoryAttrs()
        {
            // Same shape again, returning the attribute list MsSql.CategoryAttrs builds for the
            // category.
            var cid = RequestHelper.QueryInt("id");
            if (cid == 0)
            {
                Response.Write("-");
                return;
            }
            // The second argument stays 0, the same value GetAttrsByCategoryId passes.
            var attrs = MsSql.CategoryAttrs(cid, 0);
            Response.Write(attrs != null ? Newtonsoft.Json.JsonConvert.SerializeObject(attrs) : "null");
        }

        /// <summary>
        /// 商品删除
        /// </summary>
        void GoodsDelete()
        {
            // The "id" value is a comma-separated list. A single entry equal to 0 rejects the
            // whole batch: "3,0,7" gets "-1" and nothing is deleted.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            // Two statements joined by ";" go to ExecuteNonQuery as one batch. The first covers
            // the goods rows, the second their item rows. For ids 3 and 7 the second filter reads
            // "AND [goods_id] IN (3,7);". The reply is whatever ExecuteNonQuery returns.
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_goods]", ids)
                + ";" + GenSql.SqlDelete("[shop_goods_item]"
                , "AND [goods_id] IN (" + string.Join(",", ids) + ");")));
        }

        /// <summary>
        /// 文章删除
        /// </summary>
        void ArticleDelete()
        {
            // Same list check as GoodsDelete: any 0 entry rejects the whole request with "-1".
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            // Removes the articles and, in the same batch, every goods-to-article link row whose
            // [article_id] is in the list.
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_article]", ids)
                + ";" + GenSql.SqlDelete("[shop_goods_article]"
                , "AND [article_id] IN (" + string.Join(",", ids) + ");")));
        }

        /// <summary>
        /// 专题删除
        /// </summary>
        void TopicDelete()
        {
            // Same list check; a 0 anywhere in "id" stops the request.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            // Removes the topics together with their [shop_topic_item] rows, matched by [topic_id]
            // in the same batch.
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_topic]", ids)
                + ";" + GenSql.SqlDelete("[shop_topic_item]"
                , "AND [topic_id] IN (" + string.Join(",", ids) + ");")));
        }

        /// <summary>
        /// Needs both the category id and the spec id. Only the single link row matching that pair
        /// is targeted; the spec itself and other categories' links are untouched.
        /// </summary>
        private void CategorySpecDelete()
        {
            var id = RequestHelper.QueryInt("id");
            var sid = RequestHelper.QueryInt("sid");
            if (id == 0 || sid == 0)
            {
                Response.Write("-1");
                return;
            }
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_category_spec]"
                , "AND [category_id] = " + id + " AND [spec_id] = " + sid)));
        }

        /// <summary>
        /// 加载批量上传图片列表
        /// </summary>
        void LoadSwfUpload()
        {
            // The upload list lives in a per-admin text file whose name ends with Admin.id, so
            // each admin sees only their own batch. An empty file reads as "" and is answered with
            // "null".
            var json = Utils.FileRead(PRINELIN.Common.Config.FilesPath + "swfimgupload_" + Admin.id + ".txt", true);
            Response.Write(json == "" ? "null" : json);
        }

        /// <summary>
        /// 清除swfupload文件
        /// </summary>
        void ClearSwfUpload()
        {
            // Writes an empty string to the same per-admin file, then reads it back as a check.
            Utils.FileWrite(PRINELIN.Common.Config.FilesPath + "swfimgupload_" + Admin.id + ".txt", true, "", false);
            // The reply is "1" if the file now reads as empty and "0" otherwise. The result comes
            // from reading the file back, not from the write call.
            Response.Write((Utils.FileRead(PRINELIN.Common.Config.FilesPath + "swfimgupload_" + Admin.id + ".txt", true) == "" ? "1" : "0"));
        }


        /// <summary>
        /// 商品专题
        /// </summary>
        void GoodsTopic()
        {
            // Lookup handlers in this group answer a missing or non-positive goods id with "0" and
            // skip the query.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("0");
                return;
            }
            // Topic items attached to one goods record, excluding soft-deleted rows, in ascending
            // [sort] order. The id is an int from QueryInt before it is formatted into the SQL.
            var sql = string.Format("SELECT [topic_id], [title], [cover], [intro], [sort] FROM [shop_topic_item] WHERE [dele] = 0 AND [goods_id] = {0} ORDER BY [sort] ASC", id);
            using (DataTable dt = SqlHelper.ExecuteDataSet(sql).Tables[0])
            {
                // Json.NET serializes a DataTable as an array of objects keyed by column name,
                // e.g. [{"topic_id":5,"title":"…",…}]. No rows gives "null" instead of "[]".
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 商品专题删除
        /// </summary>
        void GoodsTopicDelete()
        {
            // Unlinking needs both the goods id ("id") and the topic id ("topic"). Either one
            // being 0 or negative gets "-1".
            var gid = RequestHelper.QueryInt("id");
            var tid = RequestHelper.QueryInt("topic");
            if (gid <= 0 || tid <= 0)
            {
                Response.Write("-1");
                return;
            }
            // This is a soft unlink: the row stays and [dele] becomes 1. Because of the [dele] = 0
            // condition, a repeated call for the same pair matches no rows.
            var sql = string.Format("UPDATE [shop_topic_item] SET [dele] = 1 WHERE [dele] = 0 AND [goods_id] = {0} AND [topic_id] = {1}", gid, tid);
            Response.Write(SqlHelper.ExecuteNonQuery(sql));
        }

        /// <summary>
        /// 商品赠品
        /// </summary>
        void GoodsGift()
        {
            // Returns the gifts attached to one goods record; "0" for a bad id.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("0");
                return;
            }
            // A gift appears only when the link row is live and the gift itself is both undeleted
            // and enabled ([enable] = 1). Results follow the gift's [sort] order.
            var sql = string.Format("SELECT g.[id], g.[name] FROM [dbo].[shop_goods_gift] gg INNER JOIN [dbo].[shop_gift] g ON g.[dele] = 0 AND g.[enable] = 1 AND gg.[gift_id] = g.[id] WHERE gg.[dele] = 0 AND gg.[goods_id] = {0} ORDER BY g.[sort] ASC", id);
            using (DataTable dt = SqlHelper.ExecuteDataSet(sql).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 商品赠品删除
        /// </summary>
        void GoodsGiftDelete()
        {
            var gid = RequestHelper.QueryInt("id");
            var giftid = RequestHelper.QueryInt("gift");
            if (gid <= 0 || giftid <= 0)
            {
                Response.Write("-1");
                return;
            }
            // Soft-unlinks one goods/gift pair, taken from "id" and "gift". Other gifts of the
            // same goods keep their links.
            var sql = string.Format("UPDATE [shop_goods_gift] SET [dele] = 1 WHERE [dele] = 0 AND [goods_id] = {0} AND [gift_id] = {1}", gid, giftid);
            Response.Write(SqlHelper.ExecuteNonQuery(sql));
        }

        /// <summary>
        /// 赠品商品
        /// </summary>
        void GiftGoods()
        {
            // Reverse of GoodsGift: the "id" here is a gift id, and the reply lists the goods that
            // carry it.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("0");
                return;
            }
            // Goods are filtered only by [dele] = 0; unlike the gift side in GoodsGift, no
            // [enable] flag is checked. Order follows the goods' [sort].
            var sql = string.Format("SELECT g.[id], g.[name] FROM [dbo].[shop_goods_gift] gg INNER JOIN [dbo].[shop_goods] g ON g.[dele] = 0 AND gg.[goods_id] = g.[id] WHERE gg.[dele] = 0 AND gg.[gift_id] = {0} ORDER BY g.[sort] ASC", id);
            using (DataTable dt = SqlHelper.ExecuteDataSet(sql).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 商品文章
        /// </summary>
        void GoodsArticle()
        {
            // Articles linked to one goods record; "0" for a bad id.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("0");
                return;
            }
            // Both the link row and the article must be undeleted. Each row carries [id], [title]
            // and [alias], ordered by the article's [sort].
            var sql = string.Format("SELECT a.[id], a.[title], a.[alias] FROM [shop_goods_article] ag INNER JOIN [shop_article] a ON a.[dele] = 0 AND ag.[article_id] = a.id WHERE ag.[dele] = 0 AND ag.[goods_id] = {0} ORDER BY a.[sort] ASC"
                , id);
            using (DataTable dt = SqlHelper.ExecuteDataSet(sql).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 商品文章删除
        /// </summary>
        void GoodsArticleDelete()
        {
            // The article id comes from the "arti" parameter. Both ids must be positive, or the
            // reply is "-1".
            var gid = RequestHelper.QueryInt("id");
            var aid = RequestHelper.QueryInt("arti");
            if (gid <= 0 || aid <= 0)
            {
                Response.Write("-1");
                return;
            }
            // Soft unlink of one goods/article pair by setting [dele] = 1 on the live link row.
            var sql = string.Format("UPDATE [shop_goods_article] SET [dele] = 1 WHERE [dele] = 0 AND [goods_id] = {0} AND [article_id] = {1}", gid, aid);
            Response.Write(SqlHelper.ExecuteNonQuery(sql));
        }

        /// <summary>
        /// 获取专题
        /// </summary>
        void GetTopic()
        {
            // Takes no parameters and returns every topic not marked deleted, as id/name pairs
            // ordered by [sort]. It serves as the pick list for attaching topics.
            using (DataTable dt = SqlHelper.ExecuteDataSet("SELECT [id], [name] FROM [shop_topic] WHERE [dele] = 0 ORDER BY [sort] ASC").Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 获取文章
        /// </summary>
        void GetArticle()
        {
            // Resolves a comma-separated id list to articles. A 0 entry rejects the request with
            // "0", not the "-1" the delete handlers use.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("0");
                return;
            }
            // The ids are joined back into an IN list, so "4,9" becomes "AND [id] IN (4,9)".
            // GenSql.SqlList builds the rest of the SELECT, ordered by [sort].
            using (var dt = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_article]", 0, "[id], [title], [alias]", "AND [id] IN (" + string.Join(",", ids) + ")", "[sort] ASC")).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 获取赠品
        /// </summary>
        void GetGift()
        {
            // Same list check as GetArticle; the reply for a 0 entry is "0".
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("0");
                return;
            }
            // Returns id and name for each listed gift, in [sort] order. Ids with no matching row
            // are simply absent from the result.
            using (var dt = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_gift]", 0, "[id], [name]", "AND [id] IN (" + string.Join(",", ids) + ")", "[sort] ASC")).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 获取规格
        /// </summary>
        void GetSpec()
        {
            // Here a 0 in the list gets "-1", which differs from GetArticle and GetGift.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            // MsSql.SpecByIds does the lookup; a null result becomes "null", anything else is
            // serialized as it comes back.
            var data = MsSql.SpecByIds(ids);
            Response.Write(data == null ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// 商品关联商品删除
        /// </summary>
        void GoodsProdDelete()
        {
            // Both the goods id ("id") and the related goods id ("prod") must be positive.
            var gid = RequestHelper.QueryInt("id");
            var pdid = RequestHelper.QueryInt("prod");
            if (gid <= 0 || pdid <= 0)
            {
                Response.Write("-1");
                return;
            }
            // Soft-unlinks one relation row. Only the direction goods_id → rela_goods_id is
            // touched; a reverse row, if one exists, is left alone.
            var sql = string.Format("UPDATE [shop_goods_rela] SET [dele] = 1 WHERE [dele] = 0 AND [goods_id] = {0} AND [rela_goods_id] = {1}", gid, pdid);
            Response.Write(SqlHelper.ExecuteNonQuery(sql));
        }

        /// <summary>
        /// 商品关联商品
        /// </summary>
        void GoodsProd()
        {
            // Lists the goods related to one goods record; "0" for a bad id.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("0");
                return;
            }
            // The LEFT JOIN keeps related goods that have no live cover image; for those, path,
            // filename and fileext come back as null. A goods with several live cover rows would
            // appear once per cover.
            var sql = string.Format("SELECT g.[id], g.[name], gi.[path], gi.[filename], gi.[fileext] FROM [shop_goods_rela] gr INNER JOIN [shop_goods] g ON g.[dele] = 0 AND gr.[rela_goods_id] = g.id LEFT JOIN [dbo].[shop_goods_image] gi ON g.[id] = gi.[goods_id] AND gi.[iscover] = 1 AND gi.[dele] = 0 WHERE gr.[dele] = 0 AND gr.[goods_id] = {0} ORDER BY g.[sort] ASC"
                , id);
            using (DataTable dt = SqlHelper.ExecuteDataSet(sql).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 获取商品
        /// </summary>
        void GetGoods()
        {
            // Resolves a comma-separated goods id list; "0" if any entry is 0.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("0");
                return;
            }
            // Same cover-image LEFT JOIN as GoodsProd, but with no ORDER BY, so row order is left
            // to the database rather than following the id list.
            string sql = string.Format("SELECT g.[id], g.[name], g.[intro],gi.[path],gi.[filename],gi.[fileext] FROM [dbo].[shop_goods] AS g LEFT JOIN [dbo].[shop_goods_image] AS gi ON gi.[goods_id] = g.[id] AND gi.[iscover] = 1 AND gi.[dele] = 0 WHERE g.[dele] = 0 AND g.[id] IN ({0})", string.Join(",", ids));
            using (var dt = SqlHelper.ExecuteDataSet(sql).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        void LoadImages()
        {
            // Image list for one goods record, answered with "-" for a bad id.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("-");
                return;
            }
            using (DataTable dt = SqlHelper.ExecuteDataSet("SELECT " +
                " [id], [iscover], [name], [path], [filename], [fileext] FROM [dbo].[shop_goods_image] WHERE [dele] = 0 AND [goods_id] = "
                + id + " ORDER BY id ASC"
                ).Tables[0])
            {
                // After serializing, every double quote becomes a single quote, including quotes
                // inside values. A name containing " therefore comes back with ', and the reply
                // must be read by a parser that accepts single-quoted JSON.
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt).Replace("\"", "'"));
            }
        }

        /// <summary>
        /// 加载已设置的有关商品的规格
        /// </summary>
        void LoadSpecs()
        {
            // Works out which spec groups a goods record uses, starting from its item rows.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("-");
                return;
            }
            // Collects the [color_id] and [size_id] values of the goods' live items (UNION merges
            // the two lists), maps those value ids to their [spec_id], and keeps each spec once.
            using (DataTable dt = SqlHelper.ExecuteDataSet(string.Format("SELECT DISTINCT [spec_id] FROM [dbo].[shop_spec_value] WHERE [dele] = 0 AND [id] IN (SELECT DISTINCT [color_id] FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [goods_id] = {0} UNION SELECT DISTINCT [size_id] FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [goods_id] = {0})", id)).Tables[0])
            {
                // No spec values in use gives "null".
                if (dt.Rows.Count == 0)
                {
                    Response.Write("null");
                    return;
                }
                // Each spec id costs one MsSql.Spec call, and null results are dropped. If every
                // lookup returns null, the reply is "[]" rather than "null".
                List<spec> specs = dt.Rows.Cast<DataRow>().Select(dr => MsSql.Spec(Convert.ToInt32(dr["spec_id"]))).Where(spec => spec != null).ToList();
                Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(specs));
            }
        }

        /// <summary>
        /// 加载子商品
        /// </summary>
        void LoadItems()
        {
            // Item (SKU) rows of one goods record; "-" for a bad id.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("-");
                return;
            }
            // Rows come ordered by colour value id, then size value id, so all sizes of one colour
            // are adjacent. Each row carries stock, prices, weight and counters.
            using (DataTable dt = SqlHelper.ExecuteDataSet(string.Format("SELECT [id], [color_id], [color], [size_id], [size], [itemno], [store], [market], [price], [cost], [weight], [hits], [trades] FROM [dbo].[shop_goods_item] WHERE [dele] = 0 AND [goods_id] ={0} ORDER BY [color_id] ASC, [size_id] ASC", id)).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 加载规格和属性
        /// </summary>
        void LoadExtras()
        {
            // Extra blocks attached to a goods record, in insertion ([id]) order.
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("-");
                return;
            }
            using (DataTable dt = SqlHelper.ExecuteDataSet("SELECT " +
                " [id], [goods_id], [title], [type], [iswap], [content] FROM [dbo].[shop_goods_extra] WHERE [dele] = 0 AND [goods_id] = "
                + id + " ORDER BY id ASC ").Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 加载商品属性值
        /// </summary>
        void LoadGoodsValues()
        {
            // Attribute values chosen for one goods record, each paired with the attribute's
            // [type].
            var id = RequestHelper.QueryInt("id");
            if (id <= 0)
            {
                Response.Write("-");
                return;
            }
            // The INNER JOIN drops values whose category attribute is deleted, so such values
            // disappear from the reply even though the goods row still holds them.
            using (DataTable dt = SqlHelper.ExecuteDataSet(@"SELECT ga.[attr_id], ga.[value_id], ca.[type] FROM [dbo].[shop_goods_attr] ga INNER JOIN [dbo].[shop_category_attr] ca ON ca.[dele] = 0 AND ca.[id] = ga.[attr_id] WHERE ga.[dele] = 0 AND ga.[goods_id] = " + id + @" ORDER BY ga.[id] ASC").Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 加载商品属性值的图片
        /// </summary>
        void LoadValueImages()
        {
            // Images tied to one attribute value of one goods record; both "id" and "vid" must be
            // positive or the reply is "-".
            var id = RequestHelper.QueryInt("id");
            var vid = RequestHelper.QueryInt("vid");
            if (id <= 0 || vid <= 0)
            {
                Response.Write("-");
                return;
            }
            // Only live link rows pointing at live images are returned. The [iswap] flag comes
            // from the link row, and the file fields come from the image.
            using (DataTable dt = SqlHelper.ExecuteDataSet(string.Format("SELECT gvi.[image_id], gvi.[iswap], gi.[name], gi.[path], gi.[filename], gi.[fileext] FROM [dbo].[shop_goods_valueimage] gvi INNER JOIN [dbo].[shop_goods_image] gi ON gi.[dele] = 0 AND gi.[id] = gvi.[image_id] WHERE gvi.[dele] = 0 AND gvi.[goods_id] = {0} AND gvi.[value_id] = {1}", id, vid)).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 模型删除
        /// </summary>
        void ModelDelete()
        {
            // Deletes models from a comma-separated list; one 0 rejects the whole list.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            // A single statement on [shop_model] only; no dependent table is included in this
            // batch.
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_model]", ids)));
        }

        /// <summary>
        /// 属性删除
        /// </summary>
        void AttrDelete()
        {
            // Takes a single id, not a list. With the default 0 it writes "-1".
            var id = RequestHelper.QueryInt("id", 0);
            // Otherwise it removes the attribute and all its values ([attr_id] match) in one
            // batch. ToString gives both branches of the conditional the same string type.
            Response.Write(id == 0 ? "-1" : SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_category_attr]", id) + ";" + GenSql.SqlDelete("[shop_category_attrvalue]", "AND [attr_id] = " + id)).ToString());
        }

        /// <summary>
        /// 规格删除
        /// </summary>
        void SpecDelete()
        {
            // List delete of specs; any 0 entry gets "-1".
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            // The spec rows and every value row whose [spec_id] is in the list are handled in the
            // same batch. For "2,5" the second filter is "AND [spec_id] IN (2,5)".
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_spec]", ids) + ";" + GenSql.SqlDelete("[shop_spec_value]", "AND [spec_id] IN (" + string.Join(",", ids) + ")")));
        }

        /// <summary>
        /// 品牌删除
        /// </summary>
        void BrandDelete()
        {
            // List delete of brands, one table only.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_brand]", ids)));
        }

        /// <summary>
        /// 分类删除
        /// </summary>
        void CategoryDelete()
        {
            // List delete of categories. Only [shop_category] is targeted; link tables such as
            // [shop_category_spec] are not included.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_category]", ids)));
        }

        /// <summary>
        /// 文章分类删除
        /// </summary>
        void ArticleCategoryDelete()
        {
            // List delete of article categories; articles in those categories are not part of this
            // statement.
            var ids = RequestHelper.QueryString("id", ',');
            if (ids.Any(t => (Convert.ToInt32(t) == 0)))
            {
                Response.Write("-1");
                return;
            }
            Response.Write(SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_article_category]", ids)));
        }

        /// <summary>
        /// 规格值删除
        /// </summary>
        void SpecValueDelete()
        {
            // Single-id delete of one spec value. A missing id defaults to 0 and is answered with
            // "-1".
            var id = RequestHelper.QueryInt("id", 0);
            Response.Write(id == 0 ? "-1" : SqlHelper.ExecuteNonQuery(GenSql.SqlDelete("[shop_spec_value]", id)).ToString());
        }

        /// <summary>
        /// 按分类ID获取品牌列表
        /// </summary>
        void GetBrandsByCategoryId()
        {
            // A category id of 0 is not rejected here; it means "no filter".
            var cid = RequestHelper.QueryInt("id", 0);
            // With no category the filter is empty and every brand is listed. Otherwise the brand
            // ids linked to the category are embedded as a subquery, e.g. "AND [id] IN (SELECT …
            // WHERE [category_id] = 8)".
            var where = (cid == 0) ? "" : "AND [id] IN (" + GenSql.SqlSingle("[shop_category_brand]", "[brand_id]", "AND [category_id] = " + cid) + ")";
            // Sorted by alias and then name. A category with no linked brands gives "null".
            using (DataTable dt = SqlHelper.ExecuteDataSet(GenSql.SqlList("[shop_brand]", 0, "[id], [name], [alias]", where, "[alias] ASC, [name] ASC")).Tables[0])
            {
                Response.Write(dt.Rows.Count == 0 ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(dt));
            }
        }

        /// <summary>
        /// 按分类ID获模型ID
        /// </summary>
        void GetModelIdByCategoryId()
        {
            // Reads the category's [model_id] as a scalar. No matching row yields null, which is
            // answered with "0", so a missing category and a category without a model look the
            // same.
            object o = SqlHelper.ExecuteScalar(GenSql.SqlSingle("[shop_category]", "[model_id]", "AND [id] = " + RequestHelper.QueryInt("id", 0)));
            Response.Write(o == null ? "0" : o.ToString());
        }

        /// <summary>
        /// 按分类ID获取规格列表
        /// 如果该分类未设置规格，读取父级分类的规格
        /// </summary>
        void GetSpecsByCategoryId()
        {
            // Returns the category's own specs, or else those of its direct parent.
            var cid = RequestHelper.QueryInt("id", 0);
            if (cid == 0)
            {
                Response.Write("-1");
                return;
            }
            // The category's own specs win when MsSql.CategorySpecs returns a list.
            List<spec> specs = MsSql.CategorySpecs(cid);
            if (specs != null)
            {
                Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(specs));
                return;
            }
            // Convert.ToInt32(null) is 0, so a category row that is missing is treated like one
            // with no parent.
            var pid = Convert.ToInt32(SqlHelper.ExecuteScalar(GenSql.SqlSingle("[shop_category]", "[parent_id]", "AND [id] = " + cid)));
            // A top-level category without specs gets "null".
            if (pid == 0)
            {
                Response.Write("null");
                return;
            }
            // Only one level is climbed. If category 12 has no specs and its parent 4 has none
            // either, the reply is "null"; the grandparent is never consulted.
            specs = MsSql.CategorySpecs(pid);
            Response.Write(specs == null ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(specs));
        }

        /// <summary>
        /// 读取属性列表
        /// </summary>
        void GetAttrsByCategoryId()
        {
            // Attribute list for a category; an id of 0 gets "-1", unlike CategoryAttrs, which
            // answers "-".
            var cid = RequestHelper.QueryInt("id", 0);
            if (cid == 0)
            {
                Response.Write("-1");
                return;
            }
            List<attr> attrs = MsSql.CategoryAttrs(cid, 0);
            Response.Write(attrs == null ? "null" : Newtonsoft.Json.JsonConvert.SerializeObject(attrs));
        }

        /// <summary>
        /// 加载规格
        /// </summary>
        void LoadSpec()
        {
            // One connection is opened here and passed to every query below, so the spec list and
            // all per-spec value queries share it. The using block closes it after the reply is
            // written.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                if (conn.State != ConnectionState.Open) conn.Open();
                // Builds an HTML table rather than JSON. The client inserts it directly as the
                // spec picker.
                var sb = new System.Text.StringBuilder();
                sb.Append("<div class=\"valueList\"><table width=\"100%\" border=\"0\" cellpadding=\"5\" cellspacing=\"5\">");
                // Loads every spec, newest [id] first; within each group below this order is kept.
                using (var dt = SqlHelper.ExecuteDataSet(conn, CommandType.Text, GenSql.SqlList("[shop_spec]", 0, "[id], [name], [note], [icon], [color]", "", "[id] DESC")).Tables[0])
                {
                    if (dt.Rows.Count == 0)
                    {
                        // With no specs at all, only this hint row and the closing add button are
                        // sent.
                        sb.Append("<tr><td colspan=\"2\">请先添加规格再操作！</td></tr>");
                    } else
                    {
                        // DataTable.Select filters the rows already loaded in memory. Colour specs
                        // ([color] = 1) are rendered first, then size specs ([color] = 0). A spec
                        // with any other [color] value appears in neither group.
                        var foundRows = dt.Select("[color] = 1");
                        if (foundRows.Length != 0)
                        {
                            sb.Append("<tr><td>颜色类</td><td></td></tr>");
                            foreach (var dr in foundRows)
                            {
                                // The checkbox id is prefixed with "color_", and size rows use
                                // "size_", so each label's for= points at its own checkbox.
                                sb.AppendFormat("<tr><td width=\"20\"><input type=\"checkbox\" id=\"color_{0}\" name=\"color\" icon=\"{3}\" value=\"{0}\" /></td><td width=\"90\"><label for=\"color_{0}\">{1}[{2}]</label></td><td>", dr["id"], dr["name"], dr["note"], dr["icon"]);
                                // One extra query per spec loads its values in [id] order.
                                using (var dtVal = SqlHelper.ExecuteDataSet(conn, CommandType.Text, GenSql.SqlList("[shop_spec_value]", 0, "[id], [text], [icon]", "AND [spec_id] = " + dr["id"], "[id] ASC")).Tables[0])
                                {
                                    if (dtVal.Rows.Count == 0)
                                    {
                                        // A colour spec with no values shows this text in place of
                                        // the value list.
                                        sb.Append("没有添加规格属性。");
                                    } else
                                    {
                                        for (int i = 0; i < dtVal.Rows.Count; i++)
                                        {
                                            // The spec's own [icon] flag, not the value's, decides
                                            // the rendering: 1 shows each value's icon as an image
                                            // with the text as alt, and anything else shows the
                                            // text in a span.
                                            if (Convert.ToInt32(dr["icon"]) == 1)
                                            {
                                                sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" />", dtVal.Rows[i]["icon"], dtVal.Rows[i]["text"]);
                                            } else
                                            {
                                                sb.AppendFormat("<span>{0}</span>", dtVal.Rows[i]["text"]);
                                            }
                                        }
                                    }
                                    // Closes the value cell and row whether or not values were
                                    // found, so the table stays balanced.
                                    sb.Append("</td></tr>");
                                }
                            }
                        }
                        // Second pass over the same loaded rows, this time for size specs.
                        foundRows = dt.Select("[color] = 0");
                        if (foundRows.Length != 0)
                        {
                            sb.Append("<tr><td>尺寸类</td><td></td></tr>");
                            foreach (var dr in foundRows)
                            {
                                // Same markup as the colour rows, but with the "size" name and id
                                // prefix.
                                sb.AppendFormat("<tr><td width=\"20\"><input type=\"checkbox\" id=\"size_{0}\" name=\"size\" icon=\"{3}\" value=\"{0}\" /></td><td width=\"90\"><label for=\"size_{0}\">{1}[{2}]</label></td><td>", dr["id"], dr["name"], dr["note"], dr["icon"]);
                                // The same per-spec value query as the colour group, run on the
                                // shared connection.
                                using (var dtVal = SqlHelper.ExecuteDataSet(conn, CommandType.Text, GenSql.SqlList("[shop_spec_value]", 0, "[id], [text], [icon]", "AND [spec_id] = " + dr["id"], "[id] ASC")).Tables[0])
                                {
                                    if (dtVal.Rows.Count == 0)
                                    {
                                        // The empty-values message here differs from the colour
                                        // group's, so the two groups can be told apart when empty.
                                        sb.Append("请先添加规格值。");
                                    } else
                                    {
                                        for (int i = 0; i < dtVal.Rows.Count; i++)
                                        {
                                            if (Convert.ToInt32(dr["icon"]) == 1)
                                            {
                                                sb.AppendFormat("<img src=\"{0}\" alt=\"{1}\" />", dtVal.Rows[i]["icon"], dtVal.Rows[i]["text"]);
                                            } else
                                            {
                                                sb.AppendFormat("<span>{0}</span>", dtVal.Rows[i]["text"]);
                                            }
                                        }
                                    }
                                    // Same row close as the colour group.
                                    sb.Append("</td></tr>");
                                }
                            }
                        }
                    }
                }
                // The trailing row with the "添加" button, which calls the client's addSpec(), is
                // added in every case, including when no specs exist. It also closes the table and
                // the wrapping div.
                sb.Append("<tr><td colspan=\"3\"><input type=\"button\" value=\"添加\" id=\"addSpec\" name=\"addSpec\" onclick=\"addSpec()\"; /></td></tr></table></div>");
                // The whole fragment is written in one call, after all queries have finished.
                Response.Write(sb.ToString());
            }
        }
    }
}
