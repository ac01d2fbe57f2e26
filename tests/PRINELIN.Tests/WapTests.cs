/*
 * Exercises the phone storefront end to end over HTTP against a shared site fixture. Each test
 * seeds rows straight into the shop tables through the fixture's `Insert`, whose return value is
 * used as the new row's id, and then requests wap pages with a fresh client from `Phone`. The test
 * then checks the returned markup or the database. `Get` and `Post` require status 200 even for
 * error pages, so every "not found" or validation case is detected by the page text alone. Names
 * carry a W suffix and each signed-in test uses its own mobile number, so rows from different
 * tests in the shared database do not collide.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using System.Net.Http;
using PRINELIN.Common;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// The storefront: an administrator builds the templates (Admin/Page/Analyze.aspx), then a phone
    /// browser uses the wap pages. Goods, orders and reviews are put into the database directly.
    /// </summary>
    [Collection("shop")]
    public class WapTests
    {
        /// <summary>
        /// Shared through the "shop" collection fixture, so every test in this class talks to the
        /// same running site and database and must not rely on tables being empty.
        /// </summary>
        private readonly ShopSite _site;

        public WapTests(ShopSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Blocks on the async call and fails the test unless the status is 200, then returns the
        /// body text for substring checks.
        /// </summary>
        private static string Get(HttpClient browser, string url)
        {
            var answer = browser.GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            return answer.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Same as `Get`, but sends the name/value pairs in `form` as a posted form built by the
        /// fixture's `Form`.
        /// </summary>
        private static string Post(HttpClient browser, string url, params string[] form)
        {
            var answer = browser.PostAsync(url, ShopSite.Form(form)).Result;
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            return answer.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// A shopper with password pass123, signed in through wap/login after a first page, as a browser does.
        /// </summary>
        private HttpClient SignedIn(string mobile, out int userId)
        {
            // The password column holds the `Utils.Md5` hash of the plain text, the same form the
            // login page is expected to compare against, so logging in with "pass123" must
            // succeed.
            userId = _site.Insert("INSERT INTO [shop_user] ([name], [mobile], [password]) VALUES (@p0, @p1, @p2)", "顾客" + mobile, mobile, Utils.Md5("pass123"));
            // The returned client is reused for later requests in the calling test, which then see
            // the shopper as signed in, as the user centre check in the login test shows.
            var phone = _site.Phone();
            Get(phone, "/wap/login.aspx");
            Assert.Contains("登录成功", Post(phone, "/wap/login.aspx?action=do", "mobile", mobile, "password", "pass123"));
            return phone;
        }

        private int Category(string name, int model = 0)
        {
            // A model id of 0 leaves the category outside any channel.
            return _site.Insert("INSERT INTO [shop_category] ([name], [model_id]) VALUES (@p0, @p1)", name, model);
        }

        private int Goods(int category, string alias, int brand = 0, decimal price = 1, int trades = 0, int hits = 0)
        {
            // The alias is written to both the name and alias columns, so list and search pages
            // can be matched on either.
            return _site.Insert("INSERT INTO [shop_goods] ([category_id], [brand_id], [name], [alias], [price], [trades], [hits]) VALUES (@p0, @p1, @p2, @p2, @p3, @p4, @p5)", category, brand, alias, price, trades, hits);
        }

        // ---------------------------------------------------------------- browse

        [Fact]
        public void The_index_and_category_pages_lead_to_the_lists()
        {
            // The model becomes a channel link and the category a list link on the category page.
            int model = _site.Insert("INSERT INTO [shop_model] ([name]) VALUES (N'服装频道W')");
            int cate = Category("衬衫W", model);
            var phone = _site.Phone();
            // The site's home page, requested from a phone client, must point to the wap category
            // page.
            Assert.Contains("href=\"/wap/category.aspx\"", Get(phone, "/index.aspx"));
            string page = Get(phone, "/wap/category.aspx");
            Assert.Contains("<a href=\"channel.aspx?model=" + model + "\">服装频道W</a>", page);
            Assert.Contains("<a href=\"list.aspx?cate=" + cate + "\">衬衫W</a>", page);
        }

        [Fact]
        public void Channel_shows_the_models_page_areas()
        {
            int model = _site.Insert("INSERT INTO [shop_model] ([name]) VALUES (N'数码频道W')");
            // An area belongs to the channel page of one model, and its non-title items render as
            // plain links.
            int area = _site.Insert("INSERT INTO [shop_page_area] ([page], [model_id], [name]) VALUES ('channel', @p0, N'热卖区W')", model);
            _site.Insert("INSERT INTO [shop_page_areaitem] ([area_id], [istitle], [text], [href]) VALUES (@p0, 0, N'手机特价W', 'list.aspx?cate=7')", area);
            string page = Get(_site.Phone(), "/wap/channel.aspx?model=" + model);
            Assert.Contains("数码频道W", page);
            Assert.Contains("热卖区W", page);
            Assert.Contains("<a href=\"list.aspx?cate=7\">手机特价W</a>", page);
        }

        [Fact]
        public void List_shows_a_categorys_goods_five_to_a_page()
        {
            int cate = Category("列表分类W");
            var goods = new int[6];
            // Six goods with a page size of five give two pages: ceil(6/5) = 2, which the "1/2"
            // check below confirms.
            for (int i = 0; i < 6; i++) goods[i] = Goods(cate, "列表商品W" + i);
            var phone = _site.Phone();
            string first = Get(phone, "/wap/list.aspx?cate=" + cate);
            Assert.Contains("列表分类W", first);
            // The newest goods (index 5) is on the first page and the oldest (index 0) is not, so
            // the default order puts the latest ids first.
            Assert.Contains("列表商品W5", first);
            Assert.DoesNotContain(Link(goods[0]), first);
            Assert.Contains("共6件 第1/2页", first);
            Assert.Contains("page=2\">下一页", first);
            // With order=2 the second page holds only the oldest goods, so order 2 is the same
            // newest-first order as the default.
            string second = Get(phone, "/wap/list.aspx?cate=" + cate + "&order=2&page=2");
            Assert.Contains(Link(goods[0]), second);
            Assert.DoesNotContain(Link(goods[1]), second);
        }

        [Fact]
        public void List_filters_by_brand_and_attribute_and_sorts_four_ways()
        {
            int cate = Category("筛选分类W");
            int brandA = _site.Insert("INSERT INTO [shop_brand] ([name]) VALUES (N'品牌甲W')");
            int brandB = _site.Insert("INSERT INTO [shop_brand] ([name]) VALUES (N'品牌乙W')");
            _site.Insert("INSERT INTO [shop_category_brand] ([category_id], [brand_id]) VALUES (@p0, @p1)", cate, brandA);
            _site.Insert("INSERT INTO [shop_category_brand] ([category_id], [brand_id]) VALUES (@p0, @p1)", cate, brandB);
            int attr = _site.Insert("INSERT INTO [shop_category_attr] ([category_id], [name], [search]) VALUES (@p0, N'材质W', 1)", cate);
            int cotton = _site.Insert("INSERT INTO [shop_category_attrvalue] ([attr_id], [value]) VALUES (@p0, N'纯棉W')", attr);
            if (cotton == attr) // the value's id must differ from its attribute's, to tell the two apart
                cotton = _site.Insert("INSERT INTO [shop_category_attrvalue] ([attr_id], [value]) VALUES (@p0, N'纯棉W')", attr);
            // The price, trades and hits values are chosen so that each sort key gives a different
            // order of a, b and c, traced in the checks below.
            int a = Goods(cate, "商品A", brandA, price: 30, trades: 5, hits: 5);
            int b = Goods(cate, "商品B", brandB, price: 10, trades: 9, hits: 1);
            int c = Goods(cate, "商品C", brandA, price: 20, trades: 1, hits: 9);
            // Only b carries the cotton attribute value, so the attribute filter must keep b and
            // drop a and c.
            _site.Insert("INSERT INTO [shop_goods_attr] ([goods_id], [attr_id], [value_id]) VALUES (@p0, @p1, @p2)", b, attr, cotton);
            var phone = _site.Phone();
            string list = "/wap/list.aspx?cate=" + cate;

            string all = Get(phone, list);
            // Filter links carry the whole query (brand, attr, value, order, page), with
            // ampersands HTML-escaped and the order reset to 2 and the page to 1.
            Assert.Contains("brand=" + brandB + "&amp;attr=0&amp;value=0&amp;order=2&amp;page=1\">品牌乙W", all);
            Assert.Contains("attr=" + attr + "&amp;value=" + cotton + "&amp;order=2&amp;page=1\">纯棉W", all);

            string byBrand = Get(phone, list + "&brand=" + brandA);
            Assert.Contains(Link(a), byBrand);
            Assert.DoesNotContain(Link(b), byBrand);
            string byAttr = Get(phone, list + "&attr=" + attr + "&value=" + cotton);
            // The active attribute filter is echoed as "name：value".
            Assert.Contains("材质W：纯棉W", byAttr);
            Assert.Contains(Link(b), byAttr);
            Assert.DoesNotContain(Link(a), byAttr);

            // Hits descending: c 9, a 5, b 1.
            Assert.True(Before(Get(phone, list + "&order=1"), c, a, b));
            // Newest first: the ids were inserted as a, b, c, so the order is c, b, a.
            Assert.True(Before(Get(phone, list + "&order=2"), c, b, a));
            // Trades descending: b 9, a 5, c 1.
            Assert.True(Before(Get(phone, list + "&order=3"), b, a, c));
            // Price ascending: b 10, c 20, a 30.
            Assert.True(Before(Get(phone, list + "&order=4"), b, c, a));
        }

        private static string Link(int goods)
        {
            // The trailing escaped ampersand ends the id, so the link for goods 1 cannot match
            // inside the link for goods 12.
            return "detail.aspx?id=" + goods + "&amp;";
        }

        /// <summary>
        /// The goods are all listed, in this order.
        /// </summary>
        private static bool Before(string page, params int[] goods)
        {
            // Checks each neighbouring pair: the earlier goods must be present and must not come
            // after the later one. A missing later goods gives index -1, which makes the pair
            // fail, so every id must appear. With fewer than two ids the loop does not run and the
            // result is true without searching.
            for (int i = 1; i < goods.Length; i++)
                if (page.IndexOf(Link(goods[i - 1])) < 0 || page.IndexOf(Link(goods[i - 1])) > page.IndexOf(Link(goods[i]))) return false;
            return true;
        }

        [Fact]
        public void Detail_shows_the_chosen_item_with_its_colours_and_sizes()
        {
            int cate = Category("详情分类W");
            int g = Goods(cate, "详情衬衫W", price: 99);
            // Each item is a colour and size pair with its own price. The page shows the chosen
            // item's price (13 for blue S, 11 for red S), not the goods price of 99.
            int red = _site.Insert("INSERT INTO [shop_goods_item] ([goods_id], [color_id], [color], [size_id], [size], [price], [store]) VALUES (@p0, 1, N'红色', 1, 'S', 11, 3)", g);
            _site.Insert("INSERT INTO [shop_goods_item] ([goods_id], [color_id], [color], [size_id], [size], [price], [store]) VALUES (@p0, 1, N'红色', 2, 'M', 12, 3)", g);
            int blue = _site.Insert("INSERT INTO [shop_goods_item] ([goods_id], [color_id], [color], [size_id], [size], [price], [store]) VALUES (@p0, 2, N'蓝色', 1, 'S', 13, 3)", g);
            var phone = _site.Phone();

            string bluePage = Get(phone, "/wap/detail.aspx?id=" + g + "&item=" + blue);
            Assert.Contains("详情衬衫W", bluePage);
            Assert.Contains("￥13.00", bluePage);
            // The chosen colour is shown in bold, and the other colours link to an item of that
            // colour.
            Assert.Contains("<b>蓝色</b>", bluePage);
            Assert.Contains("item=" + red + "\">红色</a>", bluePage);

            string redPage = Get(phone, "/wap/detail.aspx?id=" + g + "&item=" + red);
            Assert.Contains("￥11.00", redPage);
            Assert.Contains("<b>红色</b>", redPage);
            // With red chosen, the other red size (M) is offered as a link.
            Assert.Contains("\">M</a>", redPage);
        }

        [Fact]
        public void Extra_shows_the_goods_tabs()
        {
            int g = Goods(Category("附加分类W"), "附加商品W");
            // A type 1 tab holds HTML that is written out as it is. The type 2 tab below holds a
            // JSON list of title, image and intro, of which the intro text is checked.
            int spec = _site.Insert("INSERT INTO [shop_goods_extra] ([goods_id], [title], [type], [iswap], [content]) VALUES (@p0, N'规格W', 1, 1, N'<i>纯棉面料</i>')", g);
            int desc = _site.Insert("INSERT INTO [shop_goods_extra] ([goods_id], [title], [type], [iswap], [content]) VALUES (@p0, N'描述W', 2, 1, @p1)", g, "[{\"title\":\"正面图\",\"image\":\"/f.jpg\",\"intro\":\"穿着效果\"}]");
            var phone = _site.Phone();
            // The detail page links each tab into extra.aspx with item=0 when no item was chosen.
            Assert.Contains("extra.aspx?id=" + g + "&amp;item=0&amp;extra=" + desc + "\">描述W", Get(phone, "/wap/detail.aspx?id=" + g));

            // Without an extra id the first tab (the spec) is shown, and the other tab is offered
            // as a link. Opening the description then shows its intro and links back to the spec.
            string first = Get(phone, "/wap/extra.aspx?id=" + g);
            Assert.Contains("<i>纯棉面料</i>", first);
            Assert.Contains("extra=" + desc + "\">描述W</a>", first);
            string second = Get(phone, "/wap/extra.aspx?id=" + g + "&extra=" + desc);
            Assert.Contains("穿着效果", second);
            Assert.Contains("extra=" + spec + "\">规格W</a>", second);
            // Another item of the same goods is loaded, and counted, on its own.
            int item = _site.Insert("INSERT INTO [shop_goods_item] ([goods_id], [color_id], [color], [size_id], [size], [price], [store]) VALUES (@p0, 1, N'红色', 1, 'S', 11, 3)", g);
            Get(phone, "/wap/extra.aspx?id=" + g + "&item=" + item);
            // One visit with the item id raises that item's hits from 0 to 1.
            Assert.Equal(1, _site.Id("SELECT [hits] FROM [shop_goods_item] WHERE [id] = @p0", item));
        }

        // ---------------------------------------------------------------- search

        [Fact]
        public void Search_finds_goods_by_keyword_or_says_nothing_was_found()
        {
            int g = Goods(Category("搜索分类W"), "搜索球鞋W");
            var phone = _site.Phone();
            // The keyword is percent-encoded because it contains non-ASCII characters.
            string found = Get(phone, "/wap/search.aspx?key=" + Uri.EscapeDataString("球鞋W"));
            // Search results link to detail pages with the id closed by a quote, not the escaped
            // ampersand used on the list page.
            Assert.Contains("detail.aspx?id=" + g + "\"", found);
            Assert.Contains("共1件", found);
            Assert.Contains("没有找到", Get(phone, "/wap/search.aspx?key=nothing-like-this"));
        }

        // ---------------------------------------------------------------- account

        [Fact]
        public void Register_creates_a_shopper()
        {
            string page = Post(_site.Phone(), "/wap/register.aspx?action=do", "mobile", "15800090001", "password", "pass123", "name", "新用户W");
            Assert.Contains("注册成功", page);
            Assert.Contains("user.aspx?uc=", page);
            // The stored row must have the posted name, the hashed password and a starting score
            // of 100.
            var row = _site.Query("SELECT [name], [password], [score] FROM [shop_user] WHERE [mobile] = '15800090001'").Rows;
            Assert.Equal(1, row.Count);
            Assert.Equal("新用户W", row[0]["name"]);
            Assert.Equal(Utils.Md5("pass123"), row[0]["password"]);
            Assert.Equal(100, Convert.ToInt32(row[0]["score"]));
        }

        [Fact]
        public void Register_refuses_bad_fields_and_a_used_mobile()
        {
            var phone = _site.Phone();
            // All three field errors are reported together in one response, and the entered mobile
            // is written back into the form.
            string bad = Post(phone, "/wap/register.aspx?action=do", "mobile", "12345", "password", "ab", "name", "");
            Assert.Contains("手机号码不正确", bad);
            Assert.Contains("密码错误，最少3位", bad);
            Assert.Contains("请填写一个呢称", bad);
            Assert.Contains("name=\"mobile\" value=\"12345\"", bad);

            _site.Insert("INSERT INTO [shop_user] ([name], [mobile]) VALUES (N'老用户', '15800090002')");
            Assert.Contains("手机号已存在", Post(phone, "/wap/register.aspx?action=do", "mobile", "15800090002", "password", "pass123", "name", "又来W"));
            // The refused registration must not add a second row for the mobile that is already
            // taken.
            Assert.Equal(1, Convert.ToInt32(_site.Scalar("SELECT COUNT(*) FROM [shop_user] WHERE [mobile] = '15800090002'")));
        }

        [Fact]
        public void Login_leads_to_the_user_centre_and_logout_signs_out()
        {
            int userId;
            var phone = SignedIn("15800090003", out userId);
            string centre = Get(phone, "/wap/user.aspx");
            Assert.Contains("顾客15800090003", centre);
            Assert.Contains("href=\"user_order.aspx\"", centre);
            Assert.Contains("href=\"login.aspx?action=out\"", centre);

            // After logout the same client is sent to the login link when it asks for the user
            // centre again.
            string bye = Get(phone, "/wap/login.aspx?action=out");
            Assert.Contains("安全退出", bye);
            Assert.Contains("href=\"login.aspx\"", bye);
            Assert.Contains("请先<a href=\"login.aspx\">登录</a>", Get(phone, "/wap/user.aspx"));
        }

        [Fact]
        public void Login_refuses_a_wrong_password_and_pages_ask_for_a_login()
        {
            _site.Insert("INSERT INTO [shop_user] ([name], [mobile], [password]) VALUES (N'甲', '15800090004', @p0)", Utils.Md5("pass123"));
            var phone = _site.Phone();
            Assert.Contains("密码错误", Post(phone, "/wap/login.aspx?action=do", "mobile", "15800090004", "password", "wrong1"));
            // Pages that need a shopper answer with a login prompt instead of a redirect or an
            // error status.
            Assert.Contains("请登录后操作", Get(phone, "/wap/user_order.aspx"));
            Assert.Contains("请登录后操作", Get(phone, "/wap/user_addr.aspx"));
        }

        // ---------------------------------------------------------------- address

        [Fact]
        public void User_addr_saves_the_default_address()
        {
            int userId;
            var phone = SignedIn("15800090005", out userId);
            // An empty landline is accepted. The mobile and the six-digit zip pass validation.
            string saved = Post(phone, "/wap/user_addr.aspx?action=do", "name", "收货人W", "mobi", "15800090005", "tele", "", "addr", "上海市某路100号", "zip", "200000");
            Assert.Contains("更新成功", saved);
            Assert.Contains("value=\"上海市某路100号\"", Get(phone, "/wap/user_addr.aspx"));
            // Rows with dele set are ignored, and exactly one live address must exist for this
            // shopper after the save.
            var rows = _site.Query("SELECT [name], [zip], [isdef] FROM [shop_user_addr] WHERE [dele] = 0 AND [user_id] = @u", new SqlParameter("@u", userId)).Rows;
            Assert.Equal(1, rows.Count);
            Assert.Equal("收货人W", rows[0]["name"]);
            Assert.Equal("200000", rows[0]["zip"]);
        }

        [Fact]
        public void User_addr_refuses_a_bad_mobile_phone_or_zip()
        {
            int userId;
            var phone = SignedIn("15800090006", out userId);
            // A short mobile, a malformed landline and a five-digit zip each produce their own
            // message, and nothing is saved.
            string bad = Post(phone, "/wap/user_addr.aspx?action=do", "name", "收货人", "mobi", "1390", "tele", "12-3", "addr", "上海市某路100号", "zip", "20000");
            Assert.Contains("收货联系手机不正确", bad);
            Assert.Contains("收货电话不正确", bad);
            Assert.Contains("邮编由6位数字组成", bad);
            Assert.Equal(0, Convert.ToInt32(_site.Scalar("SELECT COUNT(*) FROM [shop_user_addr] WHERE [user_id] = @u", new SqlParameter("@u", userId))));
        }

        // ---------------------------------------------------------------- orders

        [Fact]
        public void Orders_are_listed_shown_and_looked_up_by_number()
        {
            int userId;
            var phone = SignedIn("15800090007", out userId);
            // State 3 is shown as the shipped status text. The total of 58.5 matches the single
            // line below, 2 × 29.25, and is printed with two decimals as 58.50.
            int order = _site.Insert("INSERT INTO [shop_order] ([no], [user_id], [state], [total]) VALUES ('W2024000001', @p0, 3, 58.5)", userId);
            _site.Insert("INSERT INTO [shop_order_addr] ([order_no], [name], [addr]) VALUES ('W2024000001', N'订单收货人W', N'北京市某街1号')");
            _site.Insert("INSERT INTO [shop_order_item] ([order_no], [goods_id], [name], [color], [size], [num], [price]) VALUES ('W2024000001', 1, N'订单商品W', N'白色', 'L', 2, 29.25)");

            string list = Get(phone, "/wap/user_order.aspx");
            Assert.Contains("<a href=\"user_orderinfo.aspx?id=" + order + "\">W2024000001</a> 已发货 ￥58.50", list);
            string info = Get(phone, "/wap/user_orderinfo.aspx?id=" + order);
            Assert.Contains("订单收货人W", info);
            Assert.Contains("北京市某街1号", info);
            Assert.Contains("订单商品W</a> 白色 L ×2", info);
            // An unknown order id still returns 200 with a message and a link back to the order
            // list.
            string missing = Get(phone, "/wap/user_orderinfo.aspx?id=999999");
            Assert.Contains("订单不存在", missing);
            Assert.Contains("href=\"user_order.aspx\"", missing);

            // A client that has not signed in can look up an order by its number on MyOrder.aspx.
            // A malformed number gets an error message.
            var anyone = _site.Phone();
            Assert.Contains("订单商品W 白色 L ￥29.25 ×2", Get(anyone, "/wap/MyOrder.aspx?no=W2024000001"));
            Assert.Contains("订单号码有误", Get(anyone, "/wap/MyOrder.aspx?no=W000"));
        }

        // ---------------------------------------------------------------- reviews

        [Fact]
        public void User_gbook_lists_my_reviews_and_replies_in_pages()
        {
            int userId;
            var phone = SignedIn("15800090008", out userId);
            for (int i = 1; i <= 6; i++)
                _site.Insert("INSERT INTO [shop_goods_comment] ([goods_id], [user_id], [title], [content], [reply]) VALUES (1, @p0, @p1, N'好评', @p2)", userId, "评论W" + i, i == 6 ? "谢谢惠顾W" : "");
            string first = Get(phone, "/wap/user_gbook.aspx");
            Assert.Contains("评论W6", first);
            Assert.Contains("回复：谢谢惠顾W", first);
            // The closing "<" makes the check match the title only where a tag follows it. Reviews
            // come newest first, so the oldest (W1) falls on page 2 of ceil(6/5) = 2.
            Assert.DoesNotContain("评论W1<", first);
            Assert.Contains("共6条 第1/2页", first);
            Assert.Contains("评论W1<", Get(phone, "/wap/user_gbook.aspx?page=2"));
        }

        // ---------------------------------------------------------------- information

        [Fact]
        public void Help_and_topic_pages_render()
        {
            int help = _site.Insert("INSERT INTO [shop_help] ([title], [content]) VALUES (N'如何退货W', N'<p>七天内可退货W</p>')");
            int g = Goods(Category("专题分类W"), "专题商品W");
            int topic = _site.Insert("INSERT INTO [shop_topic] ([name], [intro]) VALUES (N'夏季专题W', N'清凉一夏')");
            _site.Insert("INSERT INTO [shop_topic_item] ([topic_id], [goods_id], [title]) VALUES (@p0, @p1, N'专题里的商品W')", topic, g);
            var phone = _site.Phone();

            // The help list links each entry to Help.aspx by id, and the entry page writes its
            // HTML content out as it is.
            Assert.Contains("<a href=\"Help.aspx?id=" + help + "\">如何退货W</a>", Get(phone, "/wap/Helps.aspx"));
            Assert.Contains("<p>七天内可退货W</p>", Get(phone, "/wap/Help.aspx?id=" + help));
            string page = Get(phone, "/wap/Topic.aspx?id=" + topic);
            Assert.Contains("夏季专题W", page);
            // A topic item links to its goods' detail page, using the title stored on the topic
            // item rather than the goods name.
            Assert.Contains("<a href=\"detail.aspx?id=" + g + "\">专题里的商品W</a>", page);
        }

        [Fact]
        public void A_missing_help_topic_or_product_says_not_found()
        {
            var phone = _site.Phone();
            // Id 999999 is assumed not to exist. Each page answers with its own not-found text
            // under status 200.
            Assert.Contains("帮助主题不存在", Get(phone, "/wap/Help.aspx?id=999999"));
            Assert.Contains("专题已过期", Get(phone, "/wap/Topic.aspx?id=999999"));
            Assert.Contains("产品已经卖完或是暂时下架了", Get(phone, "/wap/detail.aspx?id=999999"));
            Assert.Contains("产品已经卖完或是暂时下架了", Get(phone, "/wap/extra.aspx?id=999999"));
        }

        // ---------------------------------------------------------------- caches

        [Fact]
        public void BasePage_serves_categories_and_queries_from_its_caches()
        {
            int cate = Category("缓存分类W");
            int topic = _site.Insert("INSERT INTO [shop_topic] ([name]) VALUES (N'缓存专题W')");
            _site.Insert("INSERT INTO [shop_topic_item] ([topic_id], [title]) VALUES (@p0, N'先来的W')", topic);
            var phone = _site.Phone();
            // The first requests load the category name and the topic's item list into the page
            // caches.
            Assert.Contains("缓存分类W", Get(phone, "/wap/list.aspx?cate=" + cate));
            Assert.Contains("先来的W", Get(phone, "/wap/Topic.aspx?id=" + topic));
            // The rename goes through `Scalar` because the statement returns no id.
            _site.Scalar("UPDATE [shop_category] SET [name] = N'改名分类W' WHERE [id] = @id", new SqlParameter("@id", cate));
            _site.Insert("INSERT INTO [shop_topic_item] ([topic_id], [title]) VALUES (@p0, N'后来的W')", topic);
            // The old name and the shorter item list are still served after the database changes,
            // which shows both pages read from cache rather than from the tables.
            Assert.Contains("缓存分类W", Get(phone, "/wap/list.aspx?cate=" + cate));
            Assert.DoesNotContain("后来的W", Get(phone, "/wap/Topic.aspx?id=" + topic));
        }
    }
}
