/*
 * Reads the shop's models from SQL Server and saves or removes shopper sessions. Most lookups
 * follow one pattern: turn away an empty or non-positive key, run a parameterised query, and map
 * each DataRow with Convert calls. Methods that fill child lists (Admin, User, LoadAttrs,
 * LoadSpecs, PageAreas, Order) open one connection and run their follow-up queries over it, keyed
 * on ids from the first result. Sessions are kept as JSON text in shop_session and are marked
 * deleted rather than removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;
using PRINELIN.Model;

namespace PRINELIN.Data
{
    /// <summary>
    /// 模型数据读写：每个方法从数据库读出一个模型（或模型列表），找不到时返回null（方法另有说明的除外）；
    /// Session(session, bool)保存或删除会话。所有的值都以参数传入SQL，只读取未删除的记录（[dele] = 0），订单的配送方式除外。
    /// </summary>
    public class MsSql
    {
        #region 管理员

        /// <summary>
        /// 按账户读取管理员及其权限集合（已锁定的管理员也会返回，由登录页拒绝）
        /// </summary>
        public static admin Admin(string username)
        {
            // An empty username returns null without touching the database.
            if (string.IsNullOrEmpty(username)) return null;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                // If several live admins share the username, the one with the lowest id is
                // returned.
                DataRow dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                    "SELECT TOP 1 [id], [username], [userpass], [super], [islock] FROM [dbo].[shop_admin] WHERE [dele] = 0 AND [username] = @username ORDER BY [id] ASC",
                    new SqlParameter("@username", username));
                if (dr == null) return null;

                // auths starts as an empty list, so an admin with no permission links still gets a
                // list rather than null.
                var info = new admin
                {
                    id = Convert.ToInt32(dr["id"]),
                    username = dr["username"].ToString(),
                    userpass = dr["userpass"].ToString(),
                    super = Convert.ToByte(dr["super"]),
                    islock = Convert.ToByte(dr["islock"]),
                    auths = new List<AdminPermission>()
                };
                // Only live links that point at a live shop_auth row count, because the inner join
                // drops links to deleted permissions; permissions come back in id order on the
                // same connection.
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT a.[id], a.[name], a.[folder] FROM [dbo].[shop_admin_auth] aa INNER JOIN [dbo].[shop_auth] a ON a.[dele] = 0 AND a.[id] = aa.[auth_id] WHERE aa.[dele] = 0 AND aa.[admin_id] = @id ORDER BY a.[id] ASC",
                    new SqlParameter("@id", info.id)))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        info.auths.Add(new AdminPermission
                        {
                            id = Convert.ToInt32(row["id"]),
                            name = row["name"].ToString(),
                            folder = row["folder"].ToString()
                        });
                    }
                }
                return info;
            }
        }

        #endregion

        #region 会话

        /// <summary>
        /// 读取保存的会话（会员与购物车），没有或无法读出时返回null
        /// </summary>
        public static session Session(string sessionid)
        {
            // A missing session id returns null before any query.
            if (string.IsNullOrEmpty(sessionid)) return null;
            object content = SqlHelper.ExecuteScalar(
                "SELECT [content] FROM [dbo].[shop_session] WHERE [dele] = 0 AND [sessionid] = @sessionid",
                new SqlParameter("@sessionid", sessionid));
            // No row, a NULL column and an empty string all mean nothing usable is saved.
            if (content == null || content == DBNull.Value || content.ToString() == "") return null;
            try
            {
                // Only JsonException is caught below; any other error from deserialising reaches
                // the caller.
                var info = JsonConvert.DeserializeObject<session>(content.ToString());
                if (info == null) return null;
                // The id used for the lookup is written onto the result, so it carries that id
                // whatever the stored JSON held for it.
                info.sessionid = sessionid;
                // Callers get a non-null cart even when the saved JSON had none.
                if (info.cart == null) info.cart = new shopcart();
                return info;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// 保存会话（save为true）或删除已保存的会话（save为false），写入了记录时返回true
        /// </summary>
        public static bool Session(session info, bool save)
        {
            // Without a session id no row can be addressed, so nothing is written and false is
            // returned.
            if (info == null || string.IsNullOrEmpty(info.sessionid)) return false;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                // Removing is a soft delete; it returns true only when a live row existed and was
                // marked.
                if (!save)
                {
                    return SqlHelper.ExecuteNonQuery(conn, CommandType.Text,
                        "UPDATE [dbo].[shop_session] SET [dele] = 1 WHERE [dele] = 0 AND [sessionid] = @sessionid",
                        new SqlParameter("@sessionid", info.sessionid)) > 0;
                }
                // The whole session, its user and cart included, is written as one JSON string.
                var content = JsonConvert.SerializeObject(info);
                // The existence test ignores dele, so saving a session that was deleted earlier
                // revives that row with the new content instead of inserting a second one; an
                // unseen id inserts a row. The result is true when the UPDATE or INSERT touched a
                // row.
                return SqlHelper.ExecuteNonQuery(conn, CommandType.Text,
                    "IF EXISTS (SELECT 1 FROM [dbo].[shop_session] WHERE [sessionid] = @sessionid) BEGIN UPDATE [dbo].[shop_session] SET [content] = @content, [updatetime] = GETDATE(), [dele] = 0 WHERE [sessionid] = @sessionid; END ELSE BEGIN INSERT INTO [dbo].[shop_session] ([sessionid], [content]) VALUES (@sessionid, @content); END",
                    new SqlParameter("@sessionid", info.sessionid),
                    new SqlParameter("@content", content)) > 0;
            }
        }

        #endregion

        #region 会员

        /// <summary>
        /// 按手机号码读取会员及其默认收货地址
        /// </summary>
        public static user User(string mobile)
        {
            // An empty mobile number returns null without a query.
            if (string.IsNullOrEmpty(mobile)) return null;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                // If several live members share the number, the one with the lowest id is used.
                DataRow dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                    "SELECT TOP 1 [id], [group_id], [name], [mobile], [password], [score], [gold], [money] FROM [dbo].[shop_user] WHERE [dele] = 0 AND [mobile] = @mobile ORDER BY [id] ASC",
                    new SqlParameter("@mobile", mobile));
                if (dr == null) return null;

                // score, gold and group_id go through Convert.ToInt32 and money through
                // Convert.ToDecimal, so each of these columns must hold a value, as Convert throws
                // on DBNull; the text columns become "" when NULL.
                var info = new user
                {
                    id = Convert.ToInt32(dr["id"]),
                    group_id = Convert.ToInt32(dr["group_id"]),
                    name = dr["name"].ToString(),
                    mobile = dr["mobile"].ToString(),
                    password = dr["password"].ToString(),
                    score = Convert.ToInt32(dr["score"]),
                    gold = Convert.ToInt32(dr["gold"]),
                    money = Convert.ToDecimal(dr["money"])
                };
                // The second query reuses the connection; if several live addresses are flagged
                // isdef = 1, the newest id is taken.
                dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                    "SELECT TOP 1 [id], [user_id], [name], [mobile], [tele], [addr], [zip], [isdef] FROM [dbo].[shop_user_addr] WHERE [dele] = 0 AND [isdef] = 1 AND [user_id] = @id ORDER BY [id] DESC",
                    new SqlParameter("@id", info.id));
                // With no default address addr stays null, as the user constructor leaves it.
                if (dr != null) info.addr = ToUserAddr(dr);
                return info;
            }
        }

        #endregion

        #region 导航、模型、分类、品牌

        /// <summary>
        /// 导航：启用的模型，按排序值（没有时返回空列表，不返回null）
        /// </summary>
        public static List<navi> Navis()
        {
            var list = new List<navi>();
            // Ties on sort are broken by id so the order is stable; disabled models are left out
            // here, while Model(id) returns a model whatever its enable flag.
            using (DataTable dt = SqlHelper.ExecuteDataTable(
                "SELECT [id], [name], [logo], [islink], [link], [isbr], [enable], [sort] FROM [dbo].[shop_model] WHERE [dele] = 0 AND [enable] = 1 ORDER BY [sort] ASC, [id] ASC"))
            {
                // Each row goes through ToModel, the same mapper Model(id) uses, so both give
                // identical objects for the same row.
                foreach (DataRow dr in dt.Rows) list.Add(ToModel(dr));
            }
            return list;
        }

        /// <summary>
        /// 模型
        /// </summary>
        public static model Model(int id)
        {
            // Zero and negative ids return null without a query.
            if (id <= 0) return null;
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 [id], [name], [logo], [islink], [link], [isbr], [enable], [sort] FROM [dbo].[shop_model] WHERE [dele] = 0 AND [id] = @id",
                new SqlParameter("@id", id));
            return dr == null ? null : ToModel(dr);
        }

        /// <summary>
        /// 分类。分类或其上级有规格时multi为1，其商品带有颜色条目
        /// </summary>
        public static category Category(int id)
        {
            if (id <= 0) return null;
            // multi is 1 when a live shop_category_spec link to a live spec exists for this
            // category or its direct parent; e.g. category 12 under parent 3 with a spec linked to
            // 3 gives 1, while a spec linked only to 3's own parent gives 0.
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 c.[id], c.[model_id], c.[parent_id], c.[name], c.[sort], CASE WHEN EXISTS (SELECT 1 FROM [dbo].[shop_category_spec] cs INNER JOIN [dbo].[shop_spec] s ON s.[dele] = 0 AND s.[id] = cs.[spec_id] WHERE cs.[dele] = 0 AND cs.[category_id] IN (c.[id], c.[parent_id])) THEN 1 ELSE 0 END multi FROM [dbo].[shop_category] c WHERE c.[dele] = 0 AND c.[id] = @id",
                new SqlParameter("@id", id));
            if (dr == null) return null;
            return new category
            {
                id = Convert.ToInt32(dr["id"]),
                model_id = Convert.ToInt32(dr["model_id"]),
                parent_id = Convert.ToInt32(dr["parent_id"]),
                name = dr["name"].ToString(),
                sort = Convert.ToInt32(dr["sort"]),
                multi = Convert.ToByte(dr["multi"])
            };
        }

        /// <summary>
        /// 品牌（与brandInfo一样带网址、描述和排序值）
        /// </summary>
        public static brand Brand(int id)
        {
            // Zero and negative ids return null without a query.
            if (id <= 0) return null;
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 [id], [name], [alias], [logo], [url], [description], [sort] FROM [dbo].[shop_brand] WHERE [dele] = 0 AND [id] = @id",
                new SqlParameter("@id", id));
            if (dr == null) return null;
            // The object is built as a brandInfo carrying url, description and sort, so callers
            // that need those can cast the brand result back to brandInfo.
            return new brandInfo
            {
                id = Convert.ToInt32(dr["id"]),
                name = dr["name"].ToString(),
                alias = dr["alias"].ToString(),
                logo = dr["logo"].ToString(),
                url = dr["url"].ToString(),
                description = dr["description"].ToString(),
                sort = Convert.ToInt32(dr["sort"])
            };
        }

        /// <summary>
        /// 分类品牌（分类没有品牌时返回null）
        /// </summary>
        public static List<brand> CategoryBrands(int categoryId)
        {
            var list = new List<brand>();
            // Links are ordered by the brand's sort and then id, and only live links to live
            // brands are joined in; there is no guard on categoryId, so a non-positive id just
            // finds nothing.
            using (DataTable dt = SqlHelper.ExecuteDataTable(
                "SELECT b.[id], b.[name], b.[alias], b.[logo] FROM [dbo].[shop_category_brand] cb INNER JOIN [dbo].[shop_brand] b ON b.[dele] = 0 AND b.[id] = cb.[brand_id] WHERE cb.[dele] = 0 AND cb.[category_id] = @cid ORDER BY b.[sort] ASC, b.[id] ASC",
                new SqlParameter("@cid", categoryId)))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // A brand linked to the category more than once appears once, at its first
                    // place in sort order; rows for brands 4, 4 and 9 give [4, 9].
                    if (list.Any(b => b.id == Convert.ToInt32(dr["id"]))) continue;
                    list.Add(new brand
                    {
                        id = Convert.ToInt32(dr["id"]),
                        name = dr["name"].ToString(),
                        alias = dr["alias"].ToString(),
                        logo = dr["logo"].ToString()
                    });
                }
            }
            // Unlike Navis, an empty result becomes null, so callers must test for null before
            // looping over it.
            return list.Count == 0 ? null : list;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 分类属性及其可选值
        /// </summary>
        public static attr CategoryAttr(int id)
        {
            // Zero and negative ids return null without a query.
            if (id <= 0) return null;
            // LoadAttrs fills the values too; the id filter matches at most one live attribute,
            // which becomes the result.
            var list = LoadAttrs("[id] = @id", new SqlParameter("@id", id));
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 分类的属性及其可选值。searchable为1时只读可搜索的属性（列表页的筛选项），为0时读全部。
        /// 没有时返回null
        /// </summary>
        public static List<attr> CategoryAttrs(int categoryId, int searchable)
        {
            // searchable equal to 1 adds the search filter; 0 or any other number reads every live
            // attribute of the category, and the id is sent as @cid.
            var list = LoadAttrs("[category_id] = @cid" + (searchable == 1 ? " AND [search] = 1" : ""),
                new SqlParameter("@cid", categoryId));
            return list.Count == 0 ? null : list;
        }

        /// <summary>
        /// 属性可选值
        /// </summary>
        public static attrvalue AttrValue(int id)
        {
            if (id <= 0) return null;
            // Reads one live value by its own id; only attr_id is copied, the owning attribute
            // itself is not loaded.
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 [id], [attr_id], [value] FROM [dbo].[shop_category_attrvalue] WHERE [dele] = 0 AND [id] = @id",
                new SqlParameter("@id", id));
            if (dr == null) return null;
            return new attrvalue
            {
                id = Convert.ToInt32(dr["id"]),
                attr_id = Convert.ToInt32(dr["attr_id"]),
                value = dr["value"].ToString()
            };
        }

        /// <summary>
        /// Shared attribute loader: condition follows [dele] = 0 AND and must use only the
        /// placeholder that parameter supplies. It runs two queries on one connection, first the
        /// attributes in sort and id order, then all their live values in one batch, attaching each
        /// value to its attribute.
        /// </summary>
        private static List<attr> LoadAttrs(string condition, SqlParameter parameter)
        {
            var list = new List<attr>();
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT [id], [category_id], [name], [type], [search], [sort] FROM [dbo].[shop_category_attr] WHERE [dele] = 0 AND " + condition + " ORDER BY [sort] ASC, [id] ASC",
                    parameter))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        list.Add(new attr
                        {
                            id = Convert.ToInt32(dr["id"]),
                            category_id = Convert.ToInt32(dr["category_id"]),
                            name = dr["name"].ToString(),
                            type = Convert.ToInt32(dr["type"]),
                            search = Convert.ToByte(dr["search"]),
                            sort = Convert.ToInt32(dr["sort"])
                        });
                    }
                }
                // Returning here when nothing matched avoids an empty IN () list, which SQL Server
                // does not accept.
                if (list.Count == 0) return list;

                // One parameter per attribute, named @a0, @a1 and so on; for attributes 5 and 9
                // the filter reads [attr_id] IN (@a0, @a1).
                var idParameters = list.Select((a, i) => new SqlParameter("@a" + i, a.id)).ToArray();
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT [id], [attr_id], [value] FROM [dbo].[shop_category_attrvalue] WHERE [dele] = 0 AND [attr_id] IN (" + string.Join(", ", idParameters.Select(p => p.ParameterName)) + ") ORDER BY [id] ASC",
                    idParameters))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var attrId = Convert.ToInt32(dr["attr_id"]);
                        // Each value row's attr_id comes from that IN list, so First finds its
                        // attribute; values keep id order within each attribute.
                        list.First(a => a.id == attrId).values.Add(new attrvalue
                        {
                            id = Convert.ToInt32(dr["id"]),
                            attr_id = attrId,
                            value = dr["value"].ToString()
                        });
                    }
                }
            }
            return list;
        }

        #endregion

        #region 规格

        /// <summary>
        /// 规格及其规格值
        /// </summary>
        public static spec Spec(int id)
        {
            // Zero and negative ids return null without a query.
            if (id <= 0) return null;
            var list = LoadSpecs("s.[id] = @id", new SqlParameter("@id", id));
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 全部规格及其规格值（没有时返回空列表）
        /// </summary>
        public static List<spec> Spec()
        {
            // LoadSpecs always adds AND and the condition, so the always-true 1 = 1 gives that AND
            // a right side and every live spec is read.
            return LoadSpecs("1 = 1");
        }

        /// <summary>
        /// 按编号读取规格及其规格值（不是数字的编号跳过，一个也找不到时返回null）
        /// </summary>
        public static List<spec> SpecByIds(string[] ids)
        {
            if (ids == null) return null;
            var specIds = new List<int>();
            foreach (var s in ids)
            {
                int n;
                // Non-numbers, zero, negatives and repeats are dropped; {"3", "x", "3", "-1", "7"}
                // gives [3, 7].
                if (int.TryParse(s, out n) && n > 0 && !specIds.Contains(n)) specIds.Add(n);
            }
            if (specIds.Count == 0) return null;
            // Those two ids become @s0 and @s1 in s.[id] IN (@s0, @s1); results come back in spec
            // id order, not in the order given.
            var parameters = specIds.Select((v, i) => new SqlParameter("@s" + i, v)).ToArray();
            var list = LoadSpecs("s.[id] IN (" + string.Join(", ", parameters.Select(p => p.ParameterName)) + ")", parameters);
            return list.Count == 0 ? null : list;
        }

        /// <summary>
        /// 分类的规格及其规格值（分类没有规格时返回null，Shop/Action再读上级分类）
        /// </summary>
        public static List<spec> CategorySpecs(int categoryId)
        {
            // The subquery picks spec ids linked to this category through live shop_category_spec
            // rows, and LoadSpecs then keeps only those whose spec row is live.
            var list = LoadSpecs("s.[id] IN (SELECT cs.[spec_id] FROM [dbo].[shop_category_spec] cs WHERE cs.[dele] = 0 AND cs.[category_id] = @cid)",
                new SqlParameter("@cid", categoryId));
            return list.Count == 0 ? null : list;
        }

        /// <summary>
        /// 规格值
        /// </summary>
        public static specvalue SpecValue(int id)
        {
            if (id <= 0) return null;
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 [id], [spec_id], [text], [icon] FROM [dbo].[shop_spec_value] WHERE [dele] = 0 AND [id] = @id",
                new SqlParameter("@id", id));
            // ToSpecValue is the same mapper LoadSpecs uses for its batched values, so both give
            // identical objects.
            return dr == null ? null : ToSpecValue(dr);
        }

        /// <summary>
        /// Shared spec loader: condition follows s.[dele] = 0 AND and may use the s alias and any
        /// of parameters. Like LoadAttrs, it reads the specs in id order, then fetches all their
        /// live values in one query on the same connection and appends each to the values list the
        /// spec constructor creates.
        /// </summary>
        private static List<spec> LoadSpecs(string condition, params SqlParameter[] parameters)
        {
            var list = new List<spec>();
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT s.[id], s.[name], s.[note], s.[icon], s.[color] FROM [dbo].[shop_spec] s WHERE s.[dele] = 0 AND " + condition + " ORDER BY s.[id] ASC",
                    parameters))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        list.Add(new spec
                        {
                            id = Convert.ToInt32(dr["id"]),
                            name = dr["name"].ToString(),
                            note = dr["note"].ToString(),
                            icon = Convert.ToByte(dr["icon"]),
                            color = Convert.ToByte(dr["color"])
                        });
                    }
                }
                // No specs means no values to fetch, and an empty IN () would not parse, so the
                // empty list returns here.
                if (list.Count == 0) return list;

                // Spec ids go in as @v0, @v1 and so on; specs 2 and 6 give [spec_id] IN (@v0,
                // @v1).
                var idParameters = list.Select((s, i) => new SqlParameter("@v" + i, s.id)).ToArray();
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT [id], [spec_id], [text], [icon] FROM [dbo].[shop_spec_value] WHERE [dele] = 0 AND [spec_id] IN (" + string.Join(", ", idParameters.Select(p => p.ParameterName)) + ") ORDER BY [id] ASC",
                    idParameters))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var value = ToSpecValue(dr);
                        // Each spec_id is one of the queried ids, so First finds its spec; values
                        // end up in id order under each spec.
                        list.First(s => s.id == value.spec_id).values.Add(value);
                    }
                }
            }
            return list;
        }

        #endregion

        #region 促销、专题、帮助、页面区域

        /// <summary>
        /// 进行中的促销活动：启用，且不限时或在活动时间内（没有时返回空列表）
        /// </summary>
        public static List<promote> Promotes()
        {
            var list = new List<promote>();
            // now is taken once, so every promotion is tested against the same moment, using the
            // web server's clock rather than the database's.
            var now = DateTime.Now;
            // Enabled live rows come back recommended first, then newest; the time window is
            // checked in code below, not in SQL.
            using (DataTable dt = SqlHelper.ExecuteDataTable(
                "SELECT [id], [type], [title], [recom], [sum], [num], [istime], [starttime], [endtime] FROM [dbo].[shop_promote] WHERE [dele] = 0 AND [enable] = 1 ORDER BY [recom] DESC, [id] DESC"))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // starttime and endtime are converted even for promotions without a time
                    // limit, so those columns need values on every row.
                    var info = new promote
                    {
                        id = Convert.ToInt32(dr["id"]),
                        type = Convert.ToInt32(dr["type"]),
                        title = dr["title"].ToString(),
                        recom = Convert.ToByte(dr["recom"]),
                        sum = Convert.ToInt32(dr["sum"]),
                        num = Convert.ToInt32(dr["num"]),
                        istime = Convert.ToByte(dr["istime"]),
                        starttime = Convert.ToDateTime(dr["starttime"]),
                        endtime = Convert.ToDateTime(dr["endtime"])
                    };
                    // A timed promotion is skipped before starttime or after endtime, so both ends
                    // count as active; istime other than 1 means no window, and its dates are
                    // ignored.
                    if (info.istime == 1 && (now < info.starttime || now > info.endtime)) continue;
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// 专题
        /// </summary>
        public static topic Topic(int id)
        {
            // Zero and negative ids return null without a query.
            if (id <= 0) return null;
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 [id], [model_id], [tag], [name], [cover], [intro], [isrecom], [sort] FROM [dbo].[shop_topic] WHERE [dele] = 0 AND [id] = @id",
                new SqlParameter("@id", id));
            if (dr == null) return null;
            // Text columns go through ToString, so NULL text becomes an empty string, while NULL
            // in a numeric column would make Convert throw.
            return new topic
            {
                id = Convert.ToInt32(dr["id"]),
                model_id = Convert.ToInt32(dr["model_id"]),
                tag = dr["tag"].ToString(),
                name = dr["name"].ToString(),
                cover = dr["cover"].ToString(),
                intro = dr["intro"].ToString(),
                isrecom = Convert.ToByte(dr["isrecom"]),
                sort = Convert.ToInt32(dr["sort"])
            };
        }

        /// <summary>
        /// 帮助主题
        /// </summary>
        public static help Help(int id)
        {
            if (id <= 0) return null;
            // Reads one live help entry by id; category_id is copied, but the category itself is
            // not loaded.
            DataRow dr = SqlHelper.ExecuteDataRow(
                "SELECT TOP 1 [id], [category_id], [title], [content], [sort] FROM [dbo].[shop_help] WHERE [dele] = 0 AND [id] = @id",
                new SqlParameter("@id", id));
            if (dr == null) return null;
            return new help
            {
                id = Convert.ToInt32(dr["id"]),
                category_id = Convert.ToInt32(dr["category_id"]),
                title = dr["title"].ToString(),
                content = dr["content"].ToString(),
                sort = Convert.ToInt32(dr["sort"])
            };
        }

        /// <summary>
        /// 页面区域及其标题条目、内容条目，按排序值（页面没有区域时返回空列表，因为调用者要遍历它）
        /// </summary>
        public static List<page_area> PageAreas(string page, int modelId)
        {
            var list = new List<page_area>();
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                // A null page is sent as an empty string so the parameter always has a value;
                // areas come back by sort, then id.
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT [id], [page], [model_id], [name], [sort] FROM [dbo].[shop_page_area] WHERE [dele] = 0 AND [page] = @page AND [model_id] = @model ORDER BY [sort] ASC, [id] ASC",
                    new SqlParameter("@page", page ?? ""), new SqlParameter("@model", modelId)))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        list.Add(new page_area
                        {
                            id = Convert.ToInt32(dr["id"]),
                            page = dr["page"].ToString(),
                            model_id = Convert.ToInt32(dr["model_id"]),
                            name = dr["name"].ToString(),
                            sort = Convert.ToInt32(dr["sort"])
                        });
                    }
                }
                // Without areas the item query is skipped and the empty list is returned.
                if (list.Count == 0) return list;

                // Items for all of the page's areas come in one query, joined on the same page and
                // model filter and only to live areas, instead of one query per area.
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT i.[id], i.[area_id], i.[istitle], i.[isimg], i.[text], i.[href], i.[sort], i.[isred], i.[isbr] FROM [dbo].[shop_page_areaitem] i INNER JOIN [dbo].[shop_page_area] a ON a.[dele] = 0 AND a.[id] = i.[area_id] WHERE i.[dele] = 0 AND a.[page] = @page AND a.[model_id] = @model ORDER BY i.[sort] ASC, i.[id] ASC",
                    new SqlParameter("@page", page ?? ""), new SqlParameter("@model", modelId)))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        var item = new page_areaitem
                        {
                            id = Convert.ToInt32(dr["id"]),
                            area_id = Convert.ToInt32(dr["area_id"]),
                            istitle = Convert.ToByte(dr["istitle"]),
                            isimg = Convert.ToByte(dr["isimg"]),
                            text = dr["text"].ToString(),
                            href = dr["href"].ToString(),
                            sort = Convert.ToInt32(dr["sort"]),
                            isred = Convert.ToByte(dr["isred"]),
                            isbr = Convert.ToByte(dr["isbr"])
                        };
                        var area = list.FirstOrDefault(a => a.id == item.area_id);
                        // An item whose area_id is not in the list is dropped rather than raising
                        // an error.
                        if (area == null) continue;
                        // istitle 1 puts an item in title_items; 0 or any other value goes to
                        // content_items, each list keeping sort and id order.
                        if (item.istitle == 1) area.title_items.Add(item);
                        else area.content_items.Add(item);
                    }
                }
            }
            return list;
        }

        #endregion

        #region 订单

        /// <summary>
        /// 按订单号读取订单，及其配送方式、收货地址和商品
        /// </summary>
        public static order Order(string no)
        {
            // An empty order number returns null without a query.
            if (string.IsNullOrEmpty(no)) return null;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionString))
            {
                // If several live orders share the number, the highest id is used.
                DataRow dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                    "SELECT TOP 1 [id], [no], [user_id], [ispay], [state], [total], [datetime], [delivery_id] FROM [dbo].[shop_order] WHERE [dele] = 0 AND [no] = @no ORDER BY [id] DESC",
                    new SqlParameter("@no", no));
                if (dr == null) return null;

                var info = new order
                {
                    id = Convert.ToInt32(dr["id"]),
                    no = dr["no"].ToString(),
                    user_id = Convert.ToInt32(dr["user_id"]),
                    ispay = Convert.ToByte(dr["ispay"]),
                    state = Convert.ToInt32(dr["state"]),
                    total = Convert.ToDecimal(dr["total"]),
                    datetime = Convert.ToDateTime(dr["datetime"])
                };
                // A delivery that was deleted later still names the order's delivery, so it is read without the dele filter.
                info.delivery.id = Convert.ToInt32(dr["delivery_id"]);
                dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                    "SELECT TOP 1 [id], [name], [express_id], [payment_id] FROM [dbo].[shop_delivery] WHERE [id] = @id",
                    new SqlParameter("@id", info.delivery.id));
                // If no delivery row matches, only delivery.id is set and its other fields keep
                // whatever values the order object gave them.
                if (dr != null)
                {
                    info.delivery.name = dr["name"].ToString();
                    info.delivery.express_id = Convert.ToInt32(dr["express_id"]);
                    info.delivery.payment_id = Convert.ToInt32(dr["payment_id"]);
                }

                // The newest live address row for the order number is taken; that table's user_id
                // is not read, so it is copied from the order, and isdef stays at 0.
                dr = SqlHelper.ExecuteDataRow(conn, CommandType.Text,
                    "SELECT TOP 1 [id], [name], [mobile], [tele], [addr], [zip] FROM [dbo].[shop_order_addr] WHERE [dele] = 0 AND [order_no] = @no ORDER BY [id] DESC",
                    new SqlParameter("@no", info.no));
                // Without an address row, info.addr is left as the order object set it.
                if (dr != null)
                {
                    info.addr = new user_addr
                    {
                        id = Convert.ToInt32(dr["id"]),
                        user_id = info.user_id,
                        name = dr["name"].ToString(),
                        mobile = dr["mobile"].ToString(),
                        tele = dr["tele"].ToString(),
                        addr = dr["addr"].ToString(),
                        zip = dr["zip"].ToString()
                    };
                }

                // Items are read in id order into cart_item objects, with no mapped to SerialNo,
                // size to Size and num to Quantity.
                using (DataTable dt = SqlHelper.ExecuteDataTable(conn, CommandType.Text,
                    "SELECT [goods_id], [item_id], [name], [no], [color], [size], [price], [num], [weight], [cover] FROM [dbo].[shop_order_item] WHERE [dele] = 0 AND [order_no] = @no ORDER BY [id] ASC",
                    new SqlParameter("@no", info.no)))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        info.items.Add(new cart_item
                        {
                            goods_id = Convert.ToInt32(row["goods_id"]),
                            item_id = Convert.ToInt32(row["item_id"]),
                            Name = row["name"].ToString(),
                            SerialNo = row["no"].ToString(),
                            color = row["color"].ToString(),
                            Size = row["size"].ToString(),
                            price = Convert.ToDecimal(row["price"]),
                            Quantity = Convert.ToInt32(row["num"]),
                            weight = Convert.ToInt32(row["weight"]),
                            cover = row["cover"].ToString()
                        });
                    }
                }
                return info;
            }
        }

        #endregion

        #region 行转模型

        /// <summary>
        /// Maps one shop_model row; the row must carry all eight columns that Navis and Model
        /// select, and a NULL numeric column would make Convert throw.
        /// </summary>
        private static model ToModel(DataRow dr)
        {
            return new model
            {
                id = Convert.ToInt32(dr["id"]),
                name = dr["name"].ToString(),
                logo = dr["logo"].ToString(),
                islink = Convert.ToByte(dr["islink"]),
                link = dr["link"].ToString(),
                isbr = Convert.ToByte(dr["isbr"]),
                enable = Convert.ToByte(dr["enable"]),
                sort = Convert.ToInt32(dr["sort"])
            };
        }

        /// <summary>
        /// Maps a shop_spec_value row for both SpecValue and LoadSpecs; icon is a string here,
        /// while spec.icon is a byte flag.
        /// </summary>
        private static specvalue ToSpecValue(DataRow dr)
        {
            return new specvalue
            {
                id = Convert.ToInt32(dr["id"]),
                spec_id = Convert.ToInt32(dr["spec_id"]),
                text = dr["text"].ToString(),
                icon = dr["icon"].ToString()
            };
        }

        /// <summary>
        /// Maps a shop_user_addr row, user_id and isdef included; Order builds its address by hand
        /// because shop_order_addr is read without those columns.
        /// </summary>
        private static user_addr ToUserAddr(DataRow dr)
        {
            return new user_addr
            {
                id = Convert.ToInt32(dr["id"]),
                user_id = Convert.ToInt32(dr["user_id"]),
                name = dr["name"].ToString(),
                mobile = dr["mobile"].ToString(),
                tele = dr["tele"].ToString(),
                addr = dr["addr"].ToString(),
                zip = dr["zip"].ToString(),
                isdef = Convert.ToByte(dr["isdef"])
            };
        }

        #endregion
    }
}
