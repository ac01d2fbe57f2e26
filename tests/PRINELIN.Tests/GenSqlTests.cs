/*
 * Checks the exact SQL text that GenSql builds, comparing whole statements or fragments. Every
 * read and delete here carries a [dele] = 0 filter, and delete sets [dele] = 1 rather than
 * removing rows. Extra conditions are pasted in after that filter exactly as given, so callers
 * have to begin them with AND.
 */
using PRINELIN.Data;
using PRINELIN.Model;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// The SQL that GenSql writes for the pages.
    /// </summary>
    public class GenSqlTests
    {
        [Fact]
        public void SqlList_takes_live_rows_with_top_condition_and_order()
        {
            Assert.Equal("SELECT TOP 1 [id] FROM [shop_seo] WHERE [dele] = 0 AND [obj_id] = 2 ORDER BY [id] ASC",
                GenSql.SqlList("[shop_seo]", 1, "[id]", "AND [obj_id] = 2", "[id] ASC"));
            // A top count of 0 leaves TOP out, and an empty condition and order leave a trailing
            // space with no ORDER BY.
            Assert.Equal("SELECT [id] FROM [shop_brand] WHERE [dele] = 0 ", GenSql.SqlList("[shop_brand]", 0, "[id]", "", ""));
        }

        [Fact]
        public void SqlById_and_SqlSingle_read_live_rows()
        {
            Assert.Equal("SELECT [name] FROM [shop_help] WHERE [dele] = 0 AND [id] = 3", GenSql.SqlById("[shop_help]", "[name]", 3));
            Assert.Equal("SELECT [brand_id] FROM [shop_category_brand] WHERE [dele] = 0 AND [category_id] = 4",
                GenSql.SqlSingle("[shop_category_brand]", "[brand_id]", "AND [category_id] = 4"));
        }

        [Fact]
        public void SqlDelete_is_a_soft_delete()
        {
            Assert.Equal("UPDATE [shop_gift] SET [dele] = 1 WHERE [dele] = 0 AND [id] IN (1,2)", GenSql.SqlDelete("[shop_gift]", new[] { "1", "2" }));
            Assert.Equal("UPDATE [shop_goods_item] SET [dele] = 1 WHERE [dele] = 0 AND [goods_id] IN (1);",
                GenSql.SqlDelete("[shop_goods_item]", "AND [goods_id] IN (1);"));
        }

        [Fact]
        public void UpdateSeo_quotes_its_values()
        {
            string sql = GenSql.UpdateSeo(new seo { obj_type = "brand", obj_id = 5, title = "it's", keywords = "k", description = "d" });
            Assert.Contains("[obj_type] = N'brand' AND [obj_id] = 5", sql);
            // A single quote in a value is doubled inside an N'' literal.
            Assert.Contains("N'it''s'", sql);
            Assert.StartsWith("IF EXISTS", sql);
        }
    }
}
