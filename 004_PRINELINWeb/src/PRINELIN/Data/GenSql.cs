/*
 * Builds SQL text for common list, single-row and soft-delete statements, each limited to rows
 * with [dele] = 0, plus an SEO insert-or-update. Values are written into the text itself: numbers
 * as they format, SEO strings through Quote, while table names, field lists, conditions and
 * orderings are inserted exactly as the caller passes them.
 */
using PRINELIN.Model;

namespace PRINELIN.Data
{
    /// <summary>
    /// 生成常用SQL语句，只取未删除（[dele] = 0）的数据
    /// </summary>
    public static class GenSql
    {
        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="table">表名</param>
        /// <param name="top">取前几条，0为全部</param>
        /// <param name="fields">字段</param>
        /// <param name="condition">附加条件，以AND开始，可为空</param>
        /// <param name="orderBy">排序，可为空</param>
        public static string SqlList(string table, int top, string fields, string condition, string orderBy)
        {
            // Example: table [shop_spec], top 5, fields [id], empty condition, orderBy [id] DESC
            // gives SELECT TOP 5 [id] FROM [shop_spec] WHERE [dele] = 0  ORDER BY [id] DESC; a top
            // of 0 or below drops TOP, and condition comes straight after [dele] = 0, which is why
            // it must begin with AND.
            return string.Format("SELECT {0}{1} FROM {2} WHERE [dele] = 0 {3}{4}",
                top > 0 ? "TOP " + top + " " : "", fields, table, condition,
                string.IsNullOrEmpty(orderBy) ? "" : " ORDER BY " + orderBy);
        }

        /// <summary>
        /// 按id取一条
        /// </summary>
        public static string SqlById(string table, string fields, int id)
        {
            return string.Format("SELECT {0} FROM {1} WHERE [dele] = 0 AND [id] = {2}", fields, table, id);
        }

        /// <summary>
        /// 取一个字段，可作子查询
        /// </summary>
        public static string SqlSingle(string table, string field, string condition)
        {
            return string.Format("SELECT {0} FROM {1} WHERE [dele] = 0 {2}", field, table, condition);
        }

        /// <summary>
        /// 按id删除（标记[dele] = 1）
        /// </summary>
        public static string SqlDelete(string table, string[] ids)
        {
            // The ids are joined with commas exactly as given, so {"3", "8"} becomes AND [id] IN
            // (3,8) and goes to the condition overload.
            return SqlDelete(table, "AND [id] IN (" + string.Join(",", ids) + ")");
        }

        /// <summary>
        /// 按id删除一条（标记[dele] = 1）
        /// </summary>
        public static string SqlDelete(string table, int id)
        {
            return SqlDelete(table, "AND [id] = " + id);
        }

        /// <summary>
        /// 按条件删除（标记[dele] = 1），条件以AND开始
        /// </summary>
        public static string SqlDelete(string table, string condition)
        {
            // Only rows still live are updated, so the affected count covers just the rows newly
            // marked deleted.
            return string.Format("UPDATE {0} SET [dele] = 1 WHERE [dele] = 0 {1}", table, condition);
        }

        /// <summary>
        /// 保存对象的SEO信息，没有时新增
        /// </summary>
        public static string UpdateSeo(seo s)
        {
            // obj_type goes in as a quoted string and obj_id as a number; the same where text
            // serves both the existence test and the UPDATE.
            string where = string.Format("[obj_type] = {0} AND [obj_id] = {1}", Quote(s.obj_type), s.obj_id);
            return string.Format(
                "IF EXISTS (SELECT 1 FROM [dbo].[shop_seo] WHERE {0}) BEGIN UPDATE [dbo].[shop_seo] SET [title] = {1}, [keywords] = {2}, [description] = {3} WHERE {0}; END ELSE BEGIN INSERT INTO [dbo].[shop_seo] ([obj_type], [obj_id], [title], [keywords], [description]) VALUES ({4}, {5}, {1}, {2}, {3}); END",
                where, Quote(s.title), Quote(s.keywords), Quote(s.description), Quote(s.obj_type), s.obj_id);
        }

        /// <summary>
        /// 字符串常量，单引号成对转义
        /// </summary>
        private static string Quote(string value)
        {
            // null becomes N''; O'Neil becomes N'O''Neil', and the N prefix makes the literal
            // Unicode.
            return "N'" + (value ?? "").Replace("'", "''") + "'";
        }
    }
}
