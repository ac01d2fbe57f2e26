/*
 * Checks the back office's Page, Promote and Order sections through forms and action endpoints.
 * Each test uses names with a "ppo" prefix to find its own rows. Most tests follow one path. They
 * save through an edit page, look up the new id in SQL, reopen the edit page to see the stored
 * values prefilled, save a change, and then check both the row and the list page. Get asserts a
 * 200 status before returning a page body. Saved builds the redirect script that marks a
 * successful save. Action calls Page/Action.aspx and returns its bare result code without checking
 * the status.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// The back office's Page, Promote and Order pages, signed in as the seeded administrator.
    /// </summary>
    [Collection("shop")]
    public class AdminPagePromoteOrderTests
    {
        /// <summary>
        /// Shared fixture for the "shop" collection, injected by xUnit.
        /// </summary>
        private readonly ShopSite _site;
        /// <summary>
        /// Client from site.Admin(), used for every request in this class.
        /// </summary>
        private readonly HttpClient _admin;

        public AdminPagePromoteOrderTests(ShopSite site)
        {
            _site = site;
            _admin = site.Admin();
        }

        /// <summary>
        /// Fails the test unless the final status is 200, then returns the body synchronously.
        /// </summary>
        private string Get(string url)
        {
            var answer = _admin.GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            return answer.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// For example Saved("Gift.aspx") gives parent.location.href="Gift.aspx", the script an
        /// edit page prints after saving.
        /// </summary>
        private static string Saved(string list)
        {
            return "parent.location.href=\"" + list + "\"";
        }

        // ---------------------------------------------------------------- Page

        [Fact]
        public void Help_categories_are_created_edited_and_a_duplicate_refused()
        {
            Assert.Contains(Saved("HelpCategory.aspx"), ShopSite.Submit(_admin, "/Admin/Page/HelpCategoryAdd.aspx", "name", "ppo-cat", "sort", "3"));
            int id = _site.Id("SELECT [id] FROM [shop_help_category] WHERE [dele] = 0 AND [name] = @p0", "ppo-cat");
            // A second category with the same name is refused with 已经存在, even with a different
            // sort.
            Assert.Contains("已经存在", ShopSite.Submit(_admin, "/Admin/Page/HelpCategoryAdd.aspx", "name", "ppo-cat", "sort", "0"));

            Assert.Contains("value=\"ppo-cat\"", Get("/Admin/Page/HelpCategoryAdd.aspx?id=" + id));
            ShopSite.Submit(_admin, "/Admin/Page/HelpCategoryAdd.aspx?id=" + id, "name", "ppo-cat2", "sort", "4");
            Assert.Contains("ppo-cat2", Get("/Admin/Page/HelpCategory.aspx"));
            // Matching on both id and the new name checks the rename and the new sort (4) in one
            // query.
            Assert.Equal(4, _site.Id("SELECT [sort] FROM [shop_help_category] WHERE [id] = " + id + " AND [name] = @p0", "ppo-cat2"));
        }

        [Fact]
        public void Help_articles_are_saved_with_their_seo_and_listed_by_category()
        {
            int cat = _site.Insert("INSERT INTO [shop_help_category] ([name], [sort]) VALUES (@p0, 0)", "ppo-help-cat");
            // A help article in category 0, which the category filter below must exclude.
            _site.Id("INSERT INTO [shop_help] ([category_id], [title], [content]) VALUES (0, @p0, 'x')", "ppo-other-help");
            Assert.Contains(Saved("Help.aspx"), ShopSite.Submit(_admin, "/Admin/Page/HelpAdd.aspx", "Category", cat.ToString(), "title", "ppo-help",
                "sort", "1", "content", "how to", "seoTitle", "t", "seoKeywords", "k", "seoDesc", "d"));
            int id = _site.Id("SELECT [id] FROM [shop_help] WHERE [dele] = 0 AND [title] = @p0", "ppo-help");
            // SEO fields are stored in shop_seo, keyed by obj_type 'help' and the article id.
            Assert.Equal("k", _site.Scalar("SELECT [keywords] FROM [shop_seo] WHERE [obj_type] = 'help' AND [obj_id] = " + id));

            ShopSite.Submit(_admin, "/Admin/Page/HelpAdd.aspx?id=" + id, "Category", cat.ToString(), "title", "ppo-help", "sort", "1", "content", "how to 2",
                "seoTitle", "t", "seoKeywords", "k2", "seoDesc", "d");
            Assert.Equal("how to 2", _site.Scalar("SELECT [content] FROM [shop_help] WHERE [id] = " + id));
            // The edit must update the SEO keywords as well as the content.
            Assert.Equal("k2", _site.Scalar("SELECT [keywords] FROM [shop_seo] WHERE [obj_type] = 'help' AND [obj_id] = " + id));
            Assert.Contains("value=\"k2\"", Get("/Admin/Page/HelpAdd.aspx?id=" + id));

            string list = Get("/Admin/Page/Help.aspx?category=" + cat);
            Assert.Contains("HelpAdd.aspx?id=" + id, list);
            Assert.DoesNotContain("ppo-other-help", list);
        }

        [Fact]
        public void Page_areas_and_their_items_are_edited_through_Action()
        {
            // id 0 creates an area; the body is the new area id as text, so it must parse to a
            // positive number.
            string area = Action("editarea", "", "page", "ppo", "model", "7", "id", "0", "name", "ppo-area", "sort", "2");
            Assert.True(int.Parse(area) > 0);
            // The same name on the same page and model is refused with "-1".
            Assert.Equal("-1", Action("editarea", "", "page", "ppo", "model", "7", "id", "0", "name", "ppo-area", "sort", "2"));
            string item = Action("edititem", "", "area", area, "id", "0", "istitle", "1", "isimg", "0", "text", "ppo-item", "href", "/x", "sort", "1", "isred", "1", "isbr", "0");
            // getitem returns the item as JSON, including its text.
            Assert.Contains("\"text\":\"ppo-item\"", Action("getitem", "&id=" + item + "&area=" + area));

            string view = Get("/Admin/Page/PageArea.aspx?page=ppo&model=7");
            Assert.Contains("<div id=\"" + area + "\">", view);
            // The item link carries its sort in the title, and class "red" because isred was 1.
            Assert.Contains("id=\"" + item + "\" title=\"点击编辑标题条目&#13;排序：1\" onclick=\"eitem(this)\" class=\"red\" >ppo-item</a>", view);
            Assert.Contains("function eitem(", view);

            // An area that still holds an item is not deleted: "-1". It deletes with "1" only
            // after its item is removed, so this order matters.
            Assert.Equal("-1", Action("delearea", "&id=" + area));
            Assert.Equal("1", Action("deleitem", "&id=" + item));
            Assert.Equal("1", Action("delearea", "&id=" + area));
            Assert.DoesNotContain("ppo-area", Get("/Admin/Page/PageArea.aspx?page=ppo&model=7"));
        }

        /// <summary>
        /// GETs when no form fields are given and POSTs them otherwise. query is appended to the
        /// action parameter, so it must start with "&amp;".
        /// </summary>
        private string Action(string action, string query, params string[] form)
        {
            string url = "/Admin/Page/Action.aspx?action=" + action + query;
            var answer = form.Length == 0 ? _admin.GetAsync(url).Result : _admin.PostAsync(url, ShopSite.Form(form)).Result;
            return answer.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void Analyze_builds_each_template_and_prints_its_folders()
        {
            string tpl = Path.Combine(_site.Root, "templates", "ppo");
            // Also makes sure a templates/default folder exists beside the ppo template.
            Directory.CreateDirectory(Path.Combine(_site.Root, "templates", "default"));
            Directory.CreateDirectory(Path.Combine(tpl, "ppoa"));
            Directory.CreateDirectory(Path.Combine(tpl, "ppob"));
            // A page template that includes a partial; the partial holds an inline expression.
            File.WriteAllText(Path.Combine(tpl, "ppo_page.htm"), "<%@ Page Language=\"C#\" %>top <!--#include file=\"_part.htm\"-->");
            File.WriteAllText(Path.Combine(tpl, "_part.htm"), "partial <%= 6 * 7 %>");
            File.WriteAllText(Path.Combine(tpl, "ppoa", "ppo_sub.htm"), "sub");
            // Registers the template so Analyze picks up the ppo folder.
            _site.Id("INSERT INTO [shop_template] ([name], [path]) VALUES (N'ppo模板', @p0)", "ppo");

            string outline = Get("/Admin/Page/Analyze.aspx");
            // Analyze prints each template subfolder indented with &nbsp;, one per line.
            Assert.Contains("<br />&nbsp;&nbsp;ppoa<br />", outline);
            Assert.Contains("<br />&nbsp;&nbsp;ppob<br />", outline);
            Assert.Contains("&nbsp;&nbsp;_part.htm<br />", outline);
            // A .htm in a template subfolder is written as .aspx under the same subfolder at the
            // site root.
            Assert.Equal("sub", File.ReadAllText(Path.Combine(_site.Root, "ppoa", "ppo_sub.aspx")));
            // The built page inlines the partial and runs its expression (6 * 7 = 42), and an
            // anonymous browser can request it.
            Assert.Equal("top partial 42", _site.Browser().GetStringAsync("/ppo_page.aspx").Result.Trim());
        }

        [Fact]
        public void Caches_lists_the_cache_the_session_and_the_application()
        {
            // A phone visit to a wap page fills the cache so the Caches section is not empty.
            _site.Phone().GetStringAsync("/wap/Helps.aspx").Wait();
            Assert.DoesNotContain("<h2>Caches</h2><p></p>", Get("/Admin/Page/Caches.aspx"));
            // clearcache leaves the Caches section empty, directly followed by the Session
            // heading.
            Assert.Contains("<h2>Caches</h2><p></p><h2>Session</h2>", Get("/Admin/Page/Caches.aspx?action=clearcache"));
            // An anonymous browser gets no Session section.
            Assert.DoesNotContain("<h2>Session</h2>", _site.Browser().GetStringAsync("/Admin/Page/Caches.aspx").Result);
        }

        // ---------------------------------------------------------------- Promote

        [Fact]
        public void Gifts_are_created_edited_listed_and_deleted()
        {
            Assert.Contains(Saved("Gift.aspx"), ShopSite.Submit(_admin, "/Admin/Promote/GiftAdd.aspx", "name", "ppo-gift", "cover", "/g.jpg", "enable", "1",
                "sort", "1", "num", "2", "store", "10", "weight", "5", "remarks", "r", "starttime", "", "endtime", ""));
            int id = _site.Id("SELECT [id] FROM [shop_gift] WHERE [dele] = 0 AND [name] = @p0", "ppo-gift");
            Assert.Contains("value=\"/g.jpg\"", Get("/Admin/Promote/GiftAdd.aspx?id=" + id));
            // The edit omits enable, as an unticked checkbox would, so the row's enable becomes 0.
            ShopSite.Submit(_admin, "/Admin/Promote/GiftAdd.aspx?id=" + id, "name", "ppo-gift", "cover", "/g.jpg", "sort", "1", "num", "3", "store", "10", "weight", "5", "remarks", "r");
            Assert.Equal(3, _site.Id("SELECT [num] FROM [shop_gift] WHERE [enable] = 0 AND [id] = " + id + " AND [name] = @p0", "ppo-gift"));
            Assert.Contains("GiftAdd.aspx?id=" + id, Get("/Admin/Promote/Gift.aspx"));
            // With istime set, an impossible start date (month 13, day 45) is refused with the
            // time-range message.
            Assert.Contains("活动时间段输入错误", ShopSite.Submit(_admin, "/Admin/Promote/GiftAdd.aspx?id=" + id, "name", "ppo-gift", "cover", "/g.jpg", "num", "3",
                "istime", "1", "starttime", "2024-13-45", "endtime", "2024-12-31"));

            Assert.Equal("1", Get("/Admin/Promote/Action.aspx?action=giftdelete&id=" + id));
            // The closing quote stops a longer id that begins with the same digits from matching.
            Assert.DoesNotContain("GiftAdd.aspx?id=" + id + "\"", Get("/Admin/Promote/Gift.aspx"));
        }

        [Fact]
        public void Promotions_are_created_edited_listed_and_deleted()
        {
            Assert.Contains(Saved("Main.aspx"), ShopSite.Submit(_admin, "/Admin/Promote/PromoteAdd.aspx", "type", "2", "title", "ppo-promote", "sum", "100", "num", "90",
                "enable", "1", "istime", "1", "starttime", "2030-01-01 00:00:00", "endtime", "2030-02-01 00:00:00", "remarks", "keep me"));
            int id = _site.Id("SELECT [id] FROM [shop_promote] WHERE [dele] = 0 AND [title] = @p0", "ppo-promote");
            Assert.Contains("PromoteAdd.aspx?id=" + id, Get("/Admin/Promote/Main.aspx"));
            Assert.Contains("keep me", Get("/Admin/Promote/PromoteAdd.aspx?id=" + id));

            // istime is omitted here, so the saved window flag becomes 0 while the remarks are
            // kept.
            Assert.Contains(Saved("Main.aspx"), ShopSite.Submit(_admin, "/Admin/Promote/PromoteAdd.aspx?id=" + id, "type", "2", "title", "ppo-promote", "sum", "200", "num", "80",
                "enable", "1", "remarks", "keep me"));
            var row = _site.Query("SELECT [sum], [istime], [remarks] FROM [shop_promote] WHERE [id] = " + id).Rows[0];
            // ItemArray holds provider types: sum as int, istime as byte (a tinyint column),
            // remarks as string.
            Assert.Equal(new object[] { 200, (byte)0, "keep me" }, row.ItemArray);

            Assert.Equal("1", Get("/Admin/Promote/Action.aspx?action=eventdelete&id=" + id));
            Assert.DoesNotContain("PromoteAdd.aspx?id=" + id + "\"", Get("/Admin/Promote/Main.aspx"));
        }

        [Theory]
        [InlineData("2", "101", "0", "", "")]
        [InlineData("3", "0", "0", "", "")]
        [InlineData("4", "5", "1", "someday", "2030-01-01")]
        [InlineData("4", "5", "1", "2030-02-01", "2030-01-01")]
        public void PromoteAdd_refuses_a_wrong_num_or_time_window(string type, string num, string istime, string start, string end)
        {
            // Builds the title from the case values so each case looks only for its own row.
            string title = "ppo-refused-" + type + num + start;
            // Every refusal message contains 错误; the count check below proves nothing was saved.
            Assert.Contains("错误", ShopSite.Submit(_admin, "/Admin/Promote/PromoteAdd.aspx", "type", type, "title", title, "num", num, "istime", istime, "starttime", start, "endtime", end));
            Assert.Equal(0, _site.Id("SELECT COUNT(*) FROM [shop_promote] WHERE [title] = @p0", title));
        }

        [Fact]
        public void PromoteAdd_saves_type_1_without_num_and_refuses_a_duplicate()
        {
            // Type 1 is saved even with num 50, but num is stored as 0.
            Assert.Contains(Saved("Main.aspx"), ShopSite.Submit(_admin, "/Admin/Promote/PromoteAdd.aspx", "type", "1", "title", "ppo-free", "num", "50"));
            Assert.Equal(0, _site.Id("SELECT [num] FROM [shop_promote] WHERE [title] = @p0", "ppo-free"));
            // A second promotion with the same title is refused.
            Assert.Contains("已经存在", ShopSite.Submit(_admin, "/Admin/Promote/PromoteAdd.aspx", "type", "1", "title", "ppo-free", "num", "0"));
        }

        // ---------------------------------------------------------------- Order

        [Fact]
        public void Orders_are_listed_and_shown_with_their_delivery()
        {
            // Seeds express, payment, delivery and user in turn, since each later row refers to an
            // earlier id.
            int express = _site.Insert("INSERT INTO [shop_express] ([name]) VALUES (@p0)", "ppo-express-o");
            int payment = _site.Insert("INSERT INTO [shop_payment] ([type], [name]) VALUES ('cod', @p0)", "ppo-payment-o");
            int delivery = _site.Insert("INSERT INTO [shop_delivery] ([name], [express_id], [payment_id]) VALUES (@p0, " + express + ", " + payment + ")", "ppo-delivery");
            int user = _site.Insert("INSERT INTO [shop_user] ([mobile]) VALUES (@p0)", "13800990001");
            // One batch inserts the order with its address and line item, all joined by order
            // number 2099010100001.
            _site.Scalar("INSERT INTO [shop_order] ([no], [user_id], [ispay], [state], [total], [delivery_id]) VALUES ('2099010100001', " + user + ", 1, 3, 128.5, " + delivery + ");" +
                "INSERT INTO [shop_order_addr] ([order_no], [name], [mobile], [addr]) VALUES ('2099010100001', N'ppo收货人', '13800990002', N'ppo路1号');" +
                "INSERT INTO [shop_order_item] ([order_no], [name], [price], [num]) VALUES ('2099010100001', N'ppo商品', 64.25, 2)");

            string list = Get("/Admin/Order/Main.aspx");
            // The list row shows the address name, the user's mobile (…0001, not the address's
            // …0002), the total as 128.50, ispay 1 as 是, state 3 as 已发货, and the delivery name.
            Assert.Matches("OrderEdit.aspx\\?no=2099010100001\">2099010100001</a></td>\\s*<td>ppo收货人</td>\\s*<td>13800990001</td>\\s*<td>128.50</td>\\s*<td>是</td>\\s*<td>已发货</td>\\s*<td>ppo-delivery</td>", list);
            Assert.Contains("ppo-delivery", Get("/Admin/Order/Delivery.aspx"));

            string order = Get("/Admin/Order/OrderEdit.aspx?no=2099010100001");
            // The order page preselects the order's delivery in its dropdown.
            Assert.Contains("<option selected=\"selected\" value=\"" + delivery + "\">ppo-delivery</option>", order);
            Assert.Contains("ppo路1号", order);
            Assert.Contains("ppo商品", order);
            // An unknown order number answers with a script going back in history.
            Assert.Contains("history.go(-1)", Get("/Admin/Order/OrderEdit.aspx?no=abc"));
        }

        [Fact]
        public void Express_companies_are_created_edited_and_listed()
        {
            Assert.Contains(Saved("Express.aspx"), ShopSite.Submit(_admin, "/Admin/Order/ExpressEdit.aspx", "name", "ppo-express", "website", "http://e.example", "sort", "1"));
            int id = _site.Id("SELECT [id] FROM [shop_express] WHERE [dele] = 0 AND [name] = @p0", "ppo-express");
            Assert.Contains("value=\"http://e.example\"", Get("/Admin/Order/ExpressEdit.aspx?id=" + id));
            ShopSite.Submit(_admin, "/Admin/Order/ExpressEdit.aspx?id=" + id, "name", "ppo-express2", "website", "http://e.example", "sort", "1");
            Assert.Contains("ExpressEdit.aspx?id=" + id + "\">", Get("/Admin/Order/Express.aspx"));
            // Renaming keeps the same id rather than adding a row.
            Assert.Equal(id, _site.Id("SELECT [id] FROM [shop_express] WHERE [name] = @p0", "ppo-express2"));
            // An id with no row sends the browser back to the list.
            Assert.Contains("location.href=\"Express.aspx\"", Get("/Admin/Order/ExpressEdit.aspx?id=999999"));
        }

        [Fact]
        public void Payment_methods_are_created_edited_and_listed()
        {
            Assert.Contains(Saved("Payment.aspx"), ShopSite.Submit(_admin, "/Admin/Order/PaymentEdit.aspx", "type", "ppo", "name", "ppo-payment", "fees", "2", "isdef", "1", "sort", "1", "remarks", "r"));
            int id = _site.Id("SELECT [id] FROM [shop_payment] WHERE [dele] = 0 AND [isdef] = 1 AND [name] = @p0", "ppo-payment");
            Assert.Contains("checked=\"checked\"", Get("/Admin/Order/PaymentEdit.aspx?id=" + id));
            // isdef is omitted, so the edit clears it to 0 while fees becomes 3.
            ShopSite.Submit(_admin, "/Admin/Order/PaymentEdit.aspx?id=" + id, "type", "ppo", "name", "ppo-payment", "fees", "3", "sort", "1", "remarks", "r");
            Assert.Equal(3, _site.Id("SELECT [fees] FROM [shop_payment] WHERE [isdef] = 0 AND [name] = @p0", "ppo-payment"));
            Assert.Contains("PaymentEdit.aspx?id=" + id + "\">", Get("/Admin/Order/Payment.aspx"));
            // A missing payment id sends the browser back to the list.
            Assert.Contains("location.href=\"Payment.aspx\"", Get("/Admin/Order/PaymentEdit.aspx?id=999999"));
        }

        [Fact]
        public void Warehouses_are_created_edited_and_listed()
        {
            Assert.Contains(Saved("Store.aspx"), ShopSite.Submit(_admin, "/Admin/Order/StoreEdit.aspx", "alias", "ppo-store", "name", "n", "address", "a", "zip", "100000",
                "mobile", "13800990003", "phone", "", "isdef", "1", "remarks", "r"));
            int id = _site.Id("SELECT [id] FROM [shop_store] WHERE [dele] = 0 AND [alias] = @p0", "ppo-store");
            Assert.Contains("value=\"13800990003\"", Get("/Admin/Order/StoreEdit.aspx?id=" + id));
            ShopSite.Submit(_admin, "/Admin/Order/StoreEdit.aspx?id=" + id, "alias", "ppo-store", "name", "n", "address", "b", "zip", "100000", "mobile", "13800990003", "phone", "", "remarks", "r");
            // The edit changes only the address, from "a" to "b".
            Assert.Equal("b", _site.Scalar("SELECT [address] FROM [shop_store] WHERE [id] = " + id));
            Assert.Contains("StoreEdit.aspx?id=" + id + "\">", Get("/Admin/Order/Store.aspx"));
        }

        [Theory]
        [InlineData("12345", "010-1234", false)]
        [InlineData("", "010-12345678", true)]
        public void StoreEdit_needs_a_valid_mobile_or_phone(string mobile, string phone, bool saved)
        {
            // Builds the alias from the case values so each case counts only its own row.
            string alias = "ppo-store-" + mobile + phone;
            string answer = ShopSite.Submit(_admin, "/Admin/Order/StoreEdit.aspx", "alias", alias, "name", "n", "address", "a", "zip", "100000", "mobile", mobile, "phone", phone);
            // A save shows as the redirect script; a refusal must leave no row with this alias.
            Assert.Equal(saved, answer.Contains(Saved("Store.aspx")));
            Assert.Equal(saved ? 1 : 0, _site.Id("SELECT COUNT(*) FROM [shop_store] WHERE [alias] = @p0", alias));
        }

        [Fact]
        public void Waybill_layouts_are_created_edited_and_listed()
        {
            int express = _site.Insert("INSERT INTO [shop_express] ([name]) VALUES (@p0)", "ppo-express-p");
            // The layout data contains a quote and angle brackets to check how it is escaped when
            // shown.
            Assert.Contains(Saved("Print.aspx"), ShopSite.Submit(_admin, "/Admin/Order/PrintEdit.aspx", "express", express.ToString(), "enable", "1", "name", "ppo-print",
                "width", "800", "height", "500", "bgimage", "/bg.jpg", "flashData", "it's <data>"));
            int id = _site.Id("SELECT [id] FROM [shop_express_print] WHERE [dele] = 0 AND [name] = @p0", "ppo-print");
            // The edit page shows the stored data HTML-encoded.
            Assert.Contains("it&#39;s &lt;data&gt;", Get("/Admin/Order/PrintEdit.aspx?id=" + id));
            ShopSite.Submit(_admin, "/Admin/Order/PrintEdit.aspx?id=" + id, "express", express.ToString(), "name", "ppo-print", "width", "900", "height", "500", "bgimage", "/bg.jpg", "flashData", "d2");
            var row = _site.Query("SELECT [width], [data], [enable] FROM [shop_express_print] WHERE [id] = " + id).Rows[0];
            // After the edit, width is 900, data is "d2", and enable is 0 because the field was
            // omitted.
            Assert.Equal(new object[] { 900, "d2", (byte)0 }, row.ItemArray);
            Assert.Contains("PrintEdit.aspx?id=" + id + "\">", Get("/Admin/Order/Print.aspx"));
        }
    }
}
