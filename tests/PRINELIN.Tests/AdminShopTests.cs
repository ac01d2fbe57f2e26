/*
 * Drives the shop administration pages over HTTP as a signed-in admin. Each test seeds rows with
 * direct SQL, sends a form post or an Action.aspx query, and checks both the returned text and the
 * rows left in the database. The random suffix U keeps each test's names apart. The tests fall
 * into three groups: the page jobs, the rules those jobs keep, and the small text or JSON answers
 * of Action.aspx. The private helpers at the end wrap the blocking GET and the fixture's query
 * call so each check fits in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// Admin/Shop: models, categories, brands, specs, articles, topics, the pickers and Shop/Action.aspx,
    /// through the running site as the seeded administrator.
    /// </summary>
    [Collection("shop")]
    public class AdminShopTests
    {
        /// <summary>
        /// Fixture reached through the collection; used for seeding with Insert, reading back with
        /// Id, Scalar and Query, and for extra clients.
        /// </summary>
        private readonly ShopSite _site;
        /// <summary>
        /// Client the pages see as the administrator; every Get and Action call below goes through
        /// it, so all answers are what a signed-in admin receives.
        /// </summary>
        private readonly HttpClient _admin;
        // Each test gets its own names, because all tests share one database.
        private readonly string U = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// xUnit builds a fresh instance of this class for every test, so U and _admin are new each
        /// time. The ShopSite is injected because the class belongs to the "shop" collection, whose
        /// tests xUnit does not run in parallel with each other.
        /// </summary>
        public AdminShopTests(ShopSite site)
        {
            _site = site;
            _admin = site.Admin();
        }

        // ---------------------------------------------------------------- jobs

        [Fact]
        public void ModelAdd_creates_and_edits_a_model_and_refuses_a_duplicate_name()
        {
            string name = "model" + U;
            // A successful save answers with a script that sends the parent frame back to the list
            // page, so that text is the sign of success.
            Assert.Contains("parent.location.href=\"Model.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/ModelAdd.aspx", "name", name, "logo", "/m.png", "enable", "1", "sort", "3"));
            // Id reads the new row's id back by its unique name; live rows have dele = 0, and that
            // filter is used throughout.
            int id = _site.Id("SELECT [id] FROM [shop_model] WHERE [dele] = 0 AND [name] = @p0", name);
            string list = Get("/Admin/Shop/Model.aspx");
            Assert.Contains(name, list);
            // The list renders the delete link with an HTML-escaped ampersand, hence &amp; in the
            // expected text.
            Assert.Contains("Action.aspx?action=modeldelete&amp;id=" + id, list);

            Assert.Contains("value=\"" + name + "\"", Get("/Admin/Shop/ModelAdd.aspx?id=" + id));
            // The edit leaves out enable, as an unticked checkbox would, and sends isbr=1 and
            // sort=4.
            ShopSite.Submit(_admin, "/Admin/Shop/ModelAdd.aspx?id=" + id, "name", name + "b", "logo", "/m.png", "isbr", "1", "sort", "4");
            var row = Row("SELECT [name], [enable], [isbr], [sort] FROM [shop_model] WHERE [id] = @p0", id);
            // Worked case: the model was created with enable=1, and the edit did not post enable,
            // so the row now reads enable 0, isbr 1, sort 4. Convert.ToInt32 is needed because a
            // boxed byte or bool would not equal a boxed int in Assert.Equal.
            Assert.Equal(new object[] { name + "b", 0, 1, 4 }, new object[] { row["name"], Convert.ToInt32(row["enable"]), Convert.ToInt32(row["isbr"]), row["sort"] });

            // Adding a second model under the name the first was just renamed to is refused with
            // the page's duplicate text.
            Assert.Contains("模型名称已经存在", ShopSite.Submit(_admin, "/Admin/Shop/ModelAdd.aspx", "name", name + "b", "logo", "/m.png"));
            // An edit may not take another model's name, nor save a model that is gone.
            int other = _site.Insert("INSERT INTO [shop_model] ([name], [enable]) VALUES (@p0, 1)", "other" + U);
            // Editing another model into a name already taken gets the same refusal, so the
            // duplicate check also applies on edits.
            Assert.Contains("模型名称已经存在", ShopSite.Submit(_admin, "/Admin/Shop/ModelAdd.aspx?id=" + other, "name", name + "b", "logo", "/m.png"));
            // The view state is captured while the row is still live, so the later post looks like
            // an ordinary postback of the edit form.
            string state = ShopSite.ViewState(_admin, "/Admin/Shop/ModelAdd.aspx?id=" + other);
            _site.Scalar("UPDATE [shop_model] SET [dele] = 1 WHERE [id] = " + other);
            // Posted directly with the stale view state after the row was soft-deleted in between;
            // the page must notice the row is gone and answer with its failure text instead of
            // saving.
            var answer = _admin.PostAsync("/Admin/Shop/ModelAdd.aspx?id=" + other, ShopSite.Form("__VIEWSTATE", state, "name", "gone" + U, "logo", "/m.png")).Result;
            Assert.Contains("操作失败", answer.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void CategoryAdd_saves_a_category_with_brands_attributes_specs_and_seo()
        {
            // Seeds a model, two brands and a spec, so the form has choices to link.
            int model = _site.Insert("INSERT INTO [shop_model] ([name], [enable]) VALUES (@p0, 1)", "cm" + U);
            int b1 = _site.Insert("INSERT INTO [shop_brand] ([name]) VALUES (@p0)", "cb1" + U);
            int b2 = _site.Insert("INSERT INTO [shop_brand] ([name]) VALUES (@p0)", "cb2" + U);
            int spec = _site.Insert("INSERT INTO [shop_spec] ([name], [color]) VALUES (@p0, 1)", "cs" + U);
            string name = "cat" + U;

            // The blank add form lists every brand as a checkbox named brand whose value is the
            // brand id.
            Assert.Contains("name=\"brand\" value=\"" + b1 + "\"", Get("/Admin/Shop/CategoryAdd.aspx"));
            // Repeated field names carry lists: two brand values link two brands, and the attr*
            // fields describe one new attribute (attrId 0) whose values are separated by |.
            Assert.Contains("CategoryList.aspx", ShopSite.Submit(_admin, "/Admin/Shop/CategoryAdd.aspx", "name", name, "parentid", "0", "modelid", model.ToString(), "sort", "1",
                "brand", b1.ToString(), "brand", b2.ToString(),
                "attrId", "0", "attrName", "材质", "attrType", "1", "attrValue", "棉|麻", "attrSearch", "1", "attrSort", "0",
                "spec", spec.ToString(), "title", "t" + U, "keywords", "k", "description", "d"));
            int id = _site.Id("SELECT [id] FROM [shop_category] WHERE [dele] = 0 AND [name] = @p0", name);
            Assert.Equal(2, _site.Id("SELECT COUNT(*) FROM [shop_category_brand] WHERE [dele] = 0 AND [category_id] = @p0", id));
            // Worked case: the posted "棉|麻" is split into two value rows, and ordering by id shows
            // they are stored in the posted order.
            Assert.Equal(new[] { "棉", "麻" }, Column("SELECT v.[value] FROM [shop_category_attrvalue] v INNER JOIN [shop_category_attr] a ON a.[id] = v.[attr_id] WHERE a.[category_id] = @p0 ORDER BY v.[id]", id));
            Assert.Equal(spec, _site.Id("SELECT [spec_id] FROM [shop_category_spec] WHERE [dele] = 0 AND [category_id] = @p0", id));
            // SEO fields are kept in a separate table keyed by object type 'cate' and the category
            // id.
            Assert.Equal("t" + U, _site.Scalar("SELECT [title] FROM [shop_seo] WHERE [obj_type] = 'cate' AND [obj_id] = " + id));
            // Saved again with no brand ticked, it keeps none.
            ShopSite.Submit(_admin, "/Admin/Shop/CategoryAdd.aspx?id=" + id, "name", name, "parentid", "0", "modelid", model.ToString(), "sort", "1");
            // The resave posted no brand field, so the two brand links left by the first save are
            // no longer live.
            Assert.Equal(0, _site.Id("SELECT COUNT(*) FROM [shop_category_brand] WHERE [dele] = 0 AND [category_id] = @p0", id));

            // A child added from the list's link takes the parent's model and shows under it.
            string child = "child" + U;
            // With pid set, the add form preselects the parent's model in the model dropdown.
            Assert.Contains("value=\"" + model + "\" selected=\"selected\"", Get("/Admin/Shop/CategoryAdd.aspx?pid=" + id));
            ShopSite.Submit(_admin, "/Admin/Shop/CategoryAdd.aspx?pid=" + id, "name", child, "parentid", id.ToString(), "modelid", model.ToString(), "sort", "0");
            string list = Get("/Admin/Shop/CategoryList.aspx");
            // The regex requires the parent's name cell first and, somewhere later, the tree image
            // followed directly by the child's name, so the child is drawn as a nested row under
            // the parent.
            Assert.Matches(name + "[^<]*</td>[\\s\\S]*minus2.gif\" alt=\"\" />" + child, list);
            // The edit form reloads the SEO title from its separate table.
            Assert.Contains("value=\"t" + U + "\"", Get("/Admin/Shop/CategoryAdd.aspx?id=" + id));
        }

        [Fact]
        public void BrandAdd_creates_edits_refuses_a_duplicate_and_deletes_a_brand()
        {
            string name = "brand" + U;
            // Brand SEO uses seo_* field names, unlike the article form's seoTitle style, so each
            // page needs its own field names.
            Assert.Contains("parent.location.href=\"BrandList.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/BrandAdd.aspx", "name", name, "alias", "a" + U, "url", "http://b", "logo", "/b.png", "sort", "2",
                "description", "desc", "seo_title", "st" + U, "seo_keywords", "sk", "seo_description", "sd"));
            int id = _site.Id("SELECT [id] FROM [shop_brand] WHERE [dele] = 0 AND [name] = @p0", name);
            Assert.Contains(name, Get("/Admin/Shop/BrandList.aspx"));
            Assert.Contains("value=\"st" + U + "\"", Get("/Admin/Shop/BrandAdd.aspx?id=" + id));

            // This edit leaves out url, logo and sort; only description is checked afterwards.
            ShopSite.Submit(_admin, "/Admin/Shop/BrandAdd.aspx?id=" + id, "name", name, "alias", "a" + U, "description", "desc2");
            Assert.Equal("desc2", _site.Scalar("SELECT [description] FROM [shop_brand] WHERE [id] = " + id));
            // A new brand under an existing live name is refused.
            Assert.Contains("已经存在", ShopSite.Submit(_admin, "/Admin/Shop/BrandAdd.aspx", "name", name, "alias", "a" + U, "description", "x"));

            // Deleting through the add page's action=dele query is a GET that answers with a
            // script that reloads the parent frame.
            Assert.Contains("parent.location.reload()", Get("/Admin/Shop/BrandAdd.aspx?action=dele&id=" + id));
            // The brand row stays in the table with dele set to 1, and the list hides it.
            Assert.Equal(1, _site.Id("SELECT [dele] FROM [shop_brand] WHERE [id] = @p0", id));
            Assert.DoesNotContain(name, Get("/Admin/Shop/BrandList.aspx"));
        }

        [Fact]
        public void SpecAdd_creates_and_edits_a_spec_with_its_values()
        {
            string name = "spec" + U;
            // Each value is a triple made of matching id, text and icon entries in posted order;
            // id 0 means a new value.
            Assert.Contains("parent.location.href=\"Spec.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/SpecAdd.aspx", "name", name, "note", "n", "show", "1", "type", "1",
                "id", "0", "id", "0", "text", "红", "text", "蓝", "icon", "/r.png", "icon", "/b.png"));
            int id = _site.Id("SELECT [id] FROM [shop_spec] WHERE [dele] = 0 AND [name] = @p0", name);
            // After posting show and type as 1, both the icon and color columns read 1. ItemArray
            // is mapped through Convert.ToInt32 so the column types compare equal to boxed ints.
            Assert.Equal(new object[] { 1, 1 }, Row("SELECT [icon], [color] FROM [shop_spec] WHERE [id] = @p0", id).ItemArray.Select(Convert.ToInt32).Cast<object>().ToArray());
            Assert.Contains("SpecAdd.aspx?id=" + id, Get("/Admin/Shop/Spec.aspx"));

            string edit = Get("/Admin/Shop/SpecAdd.aspx?id=" + id);
            // The edit page ticks the input with id "image" for this spec.
            Assert.Matches("id=\"image\"[^>]*checked", edit);
            int red = _site.Id("SELECT [id] FROM [shop_spec_value] WHERE [spec_id] = @p0 AND [text] = '红'", id);
            // The edit page embeds the existing values as JSON, so the stored id of 红 must appear
            // there.
            Assert.Contains("\"id\":" + red + ",", edit);

            // The edit sends the id of 红 with the new text 朱红, which renames that value, plus id 0
            // with 绿, which adds one. 蓝 is not posted at all.
            ShopSite.Submit(_admin, "/Admin/Shop/SpecAdd.aspx?id=" + id, "name", name, "note", "n", "show", "0", "type", "0",
                "id", red.ToString(), "id", "0", "text", "朱红", "text", "绿", "icon", "", "icon", "");
            // Worked result: 朱红 keeps 红's row and id, 蓝 survives although it was not posted, and 绿
            // is appended. Spec values missing from a post are kept, unlike category attribute
            // values.
            Assert.Equal(new[] { "朱红", "蓝", "绿" }, Column("SELECT [text] FROM [shop_spec_value] WHERE [dele] = 0 AND [spec_id] = @p0 ORDER BY [id]", id));
            // The edit posted type 0, and the icon column follows back to 0.
            Assert.Equal(0, _site.Id("SELECT [icon] FROM [shop_spec] WHERE [id] = @p0", id));
        }

        [Fact]
        public void Article_categories_and_articles_are_listed_created_and_edited()
        {
            string cname = "acat" + U;
            // Article categories follow the same add-then-redirect pattern as models and brands.
            Assert.Contains("parent.location.href=\"ArticleCategory.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/ArticleCategoryAdd.aspx", "name", cname, "sort", "1"));
            int cid = _site.Id("SELECT [id] FROM [shop_article_category] WHERE [dele] = 0 AND [name] = @p0", cname);
            Assert.Contains("ArticleCategoryAdd.aspx?id=" + cid, Get("/Admin/Shop/ArticleCategory.aspx"));
            ShopSite.Submit(_admin, "/Admin/Shop/ArticleCategoryAdd.aspx?id=" + cid, "name", cname, "sort", "5");
            // Id is reused here just to read an int column, the sort of 5 from the edit.
            Assert.Equal(5, _site.Id("SELECT [sort] FROM [shop_article_category] WHERE [id] = @p0", cid));
            // An id assumed not to exist makes the edit page answer with only an alert script and
            // a redirect, so the text starts with the script tag.
            Assert.StartsWith("<script type=\"text/javascript\">alert(\"参数错误，文章分类不存在...\");location.href=", Get("/Admin/Shop/ArticleCategoryAdd.aspx?id=999999"));

            string title = "art" + U;
            Assert.Contains("parent.location.href=\"Article.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/ArticleAdd.aspx", "Category", cid.ToString(), "title", title, "alias", "al",
                "color", "red", "sort", "2", "recom", "1", "content", "<p>body</p>", "seoTitle", "st" + U, "seoKeywords", "sk", "seoDesc", "sd"));
            int id = _site.Id("SELECT [id] FROM [shop_article] WHERE [dele] = 0 AND [title] = @p0", title);
            string list = Get("/Admin/Shop/Article.aspx?category=" + cid);
            Assert.Contains(title, list);
            // The list's total-count text shows one row because the category was created by this
            // test and holds only this article.
            Assert.Contains("共1条", list);

            string edit = Get("/Admin/Shop/ArticleAdd.aspx?id=" + id);
            // The stored color "red" is preselected in the color dropdown.
            Assert.Contains("<option selected=\"selected\" value=\"red\">", edit);
            Assert.Contains("value=\"st" + U + "\"", edit);
            // The edit posts an empty color and leaves out recom.
            ShopSite.Submit(_admin, "/Admin/Shop/ArticleAdd.aspx?id=" + id, "Category", cid.ToString(), "title", title + "b", "alias", "al", "color", "", "sort", "2", "content", "c2");
            // Worked result: the title gains "b", color is stored as an empty string, content is
            // replaced, and isrecom drops to 0 because recom was not posted. Byte values are
            // mapped to int so the tinyint column compares with 0 while the text columns stay
            // strings.
            Assert.Equal(new object[] { title + "b", "", "c2", 0 }, Row("SELECT [title], [color], [content], [isrecom] FROM [shop_article] WHERE [id] = @p0", id).ItemArray.Select(v => v is byte ? (object)Convert.ToInt32(v) : v).ToArray());
        }

        [Fact]
        public void TopicAdd_creates_and_edits_a_topic_with_its_goods()
        {
            int model = _site.Insert("INSERT INTO [shop_model] ([name], [enable]) VALUES (@p0, 1)", "tm" + U);
            int goods = _site.Insert("INSERT INTO [shop_goods] ([name]) VALUES (@p0)", "tg" + U);
            string name = "topic" + U;
            // Topic items are groups of six fields (itemid, itemGid, itemTitle, itemCover,
            // itemIntro, itemSort); itemid 0 adds an item tying the topic to a goods row.
            Assert.Contains("parent.location.href=\"TopicList.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx", "model_id", model.ToString(), "tag", "tag", "name", name,
                "cover", "/c.png", "intro", "intro", "sort", "1", "recom", "1",
                "itemid", "0", "itemGid", goods.ToString(), "itemTitle", "it" + U, "itemCover", "/i.png", "itemIntro", "ii", "itemSort", "0"));
            int id = _site.Id("SELECT [id] FROM [shop_topic] WHERE [dele] = 0 AND [name] = @p0", name);
            // The saved item links the topic to the seeded goods id.
            Assert.Equal(goods, _site.Id("SELECT [goods_id] FROM [shop_topic_item] WHERE [dele] = 0 AND [topic_id] = @p0", id));
            Assert.Contains("TopicAdd.aspx?id=" + id, Get("/Admin/Shop/TopicList.aspx"));

            string edit = Get("/Admin/Shop/TopicAdd.aspx?id=" + id);
            Assert.Contains("value=\"it" + U + "\"", edit);
            // The edit page offers an Action.aspx unlink link for each item, carrying both the
            // goods id and the topic id.
            Assert.Contains("action=goodstopicdelete&amp;id=" + goods + "&amp;topic=" + id, edit);
            // An item's intro may be empty; an empty title is refused.
            int second = _site.Insert("INSERT INTO [shop_goods] ([name]) VALUES (@p0)", "tg2" + U);
            // Index map for the edits below: 27 is the second item's goods id, 29 its title and 35
            // its sort. The first item has an empty intro at index 21.
            string[] topic = { "model_id", model.ToString(), "tag", "tag", "name", name, "cover", "/c.png", "intro", "intro2", "sort", "1",
                "itemid", "1", "itemGid", goods.ToString(), "itemTitle", "it2", "itemCover", "/i.png", "itemIntro", "", "itemSort", "0",
                "itemid", "0", "itemGid", second.ToString(), "itemTitle", "it3", "itemCover", "/i.png", "itemIntro", "ii", "itemSort", "1" };
            Assert.Contains("TopicList.aspx", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx?id=" + id, topic));
            Assert.Equal("intro2", _site.Scalar("SELECT [intro] FROM [shop_topic] WHERE [id] = " + id));
            // Ordered by sort, the items are it2 (sort 0) then it3 (sort 1), so the resave
            // replaced the first item's title and added the second goods.
            Assert.Equal(new[] { "it2", "it3" }, Column("SELECT [title] FROM [shop_topic_item] WHERE [dele] = 0 AND [topic_id] = @p0 ORDER BY [sort]", id));
            // Column turns a stored empty intro into "", so the empty intro was accepted and
            // saved.
            Assert.Equal(new[] { "", "ii" }, Column("SELECT [intro] FROM [shop_topic_item] WHERE [dele] = 0 AND [topic_id] = @p0 ORDER BY [sort]", id));
            // An empty sort counts as 0; an empty title or goods id is refused.
            topic[35] = "";
            // With index 35 emptied, the second item's sort is blank and the save still succeeds.
            Assert.Contains("TopicList.aspx", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx?id=" + id, topic));
            // Worked result: the blank sort was stored as 0 for the second goods, found by topic
            // and goods id together.
            Assert.Equal(0, _site.Id("SELECT [sort] FROM [shop_topic_item] WHERE [dele] = 0 AND [topic_id] = @p0 AND [goods_id] = @p1", id, second));
            topic[29] = "";
            // With index 29 emptied, the second item has no title, and the page answers with its
            // binding-error text instead of redirecting.
            Assert.Contains("专题产品绑定错误", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx?id=" + id, topic));
            topic[29] = "it3";
            // The title is restored so that only the emptied goods id at index 27 causes the same
            // refusal.
            topic[27] = "";
            Assert.Contains("专题产品绑定错误", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx?id=" + id, topic));
        }

        [Fact]
        public void Pickers_list_goods_articles_and_gifts_filtered_by_keyword_category_and_tag()
        {
            // Two goods share one category and differ only by name and the ishot flag, so each
            // filter is shown to exclude the other.
            int cat = _site.Insert("INSERT INTO [shop_category] ([name]) VALUES (@p0)", "pc" + U);
            _site.Insert("INSERT INTO [shop_goods] ([name], [category_id], [ishot]) VALUES (@p0, @p1, 1)", "hot" + U, cat);
            _site.Insert("INSERT INTO [shop_goods] ([name], [category_id]) VALUES (@p0, @p1)", "cold" + U, cat);
            // tag 0 with a keyword filters by name, so only the cold goods match.
            string goods = ShopSite.Submit(_admin, "/Admin/Shop/AjaxGoods.aspx", "category", cat.ToString(), "tag", "0", "keyword", "cold" + U);
            Assert.Contains("cold" + U, goods);
            Assert.DoesNotContain("hot" + U, goods);
            // tag 1 with an empty keyword selects hot goods only.
            goods = ShopSite.Submit(_admin, "/Admin/Shop/AjaxGoods.aspx", "category", cat.ToString(), "tag", "1", "keyword", "");
            Assert.Contains("hot" + U, goods);
            Assert.DoesNotContain("cold" + U, goods);

            int acat = _site.Insert("INSERT INTO [shop_article_category] ([name]) VALUES (@p0)", "pa" + U);
            _site.Insert("INSERT INTO [shop_article] ([category_id], [title]) VALUES (@p0, @p1)", acat, "one" + U);
            _site.Insert("INSERT INTO [shop_article] ([category_id], [title]) VALUES (@p0, @p1)", acat, "two" + U);
            string articles = ShopSite.Submit(_admin, "/Admin/Shop/AjaxArticle.aspx", "category", acat.ToString(), "keyword", "two" + U);
            // The article picker's answer includes the category dropdown, and the seeded category
            // appears as an option.
            Assert.Contains(">pa" + U + "</option>", articles);
            Assert.Contains("two" + U, articles);
            Assert.DoesNotContain("one" + U, articles);
            // With no keyword, both articles of the fresh category are counted.
            Assert.Contains("共2条", ShopSite.Submit(_admin, "/Admin/Shop/AjaxArticle.aspx", "category", acat.ToString(), "keyword", ""));

            _site.Insert("INSERT INTO [shop_gift] ([name], [remarks]) VALUES (@p0, 'r')", "gift" + U);
            // The second gift is disabled with enable 0. Its name also contains U, so the keyword
            // alone would match it.
            _site.Insert("INSERT INTO [shop_gift] ([name], [remarks], [enable]) VALUES (@p0, 'r', 0)", "off" + U);
            // Both picker pages must list the enabled gift and leave out the disabled one for the
            // same keyword.
            foreach (string page in new[] { "AjaxGift", "AjaxEvent" })
            {
                string gifts = ShopSite.Submit(_admin, "/Admin/Shop/" + page + ".aspx", "keyword", U);
                Assert.Contains("gift" + U, gifts);
                Assert.DoesNotContain("off" + U, gifts);
            }
        }

        // ---------------------------------------------------------------- rules of the jobs

        [Fact]
        public void CategoryAdd_brand_spec_and_attribute_links_follow_the_form()
        {
            int model = _site.Insert("INSERT INTO [shop_model] ([name], [enable]) VALUES (@p0, 1)", "rm" + U);
            int brand = _site.Insert("INSERT INTO [shop_brand] ([name]) VALUES (@p0)", "rb" + U);
            int spec = _site.Insert("INSERT INTO [shop_spec] ([name]) VALUES (@p0)", "rs" + U);
            int id = _site.Insert("INSERT INTO [shop_category] ([name], [model_id]) VALUES (@p0, @p1)", "rc" + U, model);
            _site.Insert("INSERT INTO [shop_category_brand] ([category_id], [brand_id]) VALUES (@p0, @p1)", id, brand);
            _site.Insert("INSERT INTO [shop_category_spec] ([category_id], [spec_id]) VALUES (@p0, @p1)", id, spec);
            int attr = _site.Insert("INSERT INTO [shop_category_attr] ([category_id], [name], [type]) VALUES (@p0, 'a', 1)", id);
            _site.Insert("INSERT INTO [shop_category_attrvalue] ([attr_id], [value]) VALUES (@p0, '棉')", attr);
            _site.Insert("INSERT INTO [shop_category_attrvalue] ([attr_id], [value]) VALUES (@p0, '麻')", attr);
            // The category, with one brand, one spec and an attribute with two values, is seeded
            // straight into the tables, so only the edit post changes it.
            string url = "/Admin/Shop/CategoryAdd.aspx?id=" + id;
            // Counts live brand links; it is reused before and after the brand is ticked again.
            string links = "SELECT COUNT(*) FROM [shop_category_brand] WHERE [dele] = 0 AND [category_id] = @p0";

            // Every brand unchecked: the link goes. The values missing from the list go too.
            ShopSite.Submit(_admin, url, "name", "rc" + U, "parentid", "0", "modelid", model.ToString(),
                "attrId", attr.ToString(), "attrName", "a", "attrType", "1", "attrValue", "棉|丝", "attrSearch", "1", "attrSort", "0");
            // No brand field was posted, so the seeded link is no longer live.
            Assert.Equal(0, _site.Id(links, id));
            // The query has no dele filter, yet 麻 is gone: an attribute value missing from the
            // post no longer has a row under that attribute. 棉 keeps its row before the new 丝.
            Assert.Equal(new[] { "棉", "丝" }, Column("SELECT [value] FROM [shop_category_attrvalue] WHERE [attr_id] = @p0 ORDER BY [id]", attr));

            // Checked again, and a spec unlinked by the editor and added again: both are live again.
            Assert.Equal("1", Get("/Admin/Shop/Action.aspx?action=categoryspecdelete&id=" + id + "&sid=" + spec));
            ShopSite.Submit(_admin, url, "name", "rc" + U, "parentid", "0", "modelid", model.ToString(), "brand", brand.ToString(), "spec", spec.ToString());
            // Ticking the brand again gives exactly one live link, not a second row next to the
            // old one.
            Assert.Equal(1, _site.Id(links, id));
            // The spec unlinked a moment ago counts once as live after the resave, so re-adding
            // revives rather than duplicates.
            Assert.Equal(1, _site.Id("SELECT COUNT(*) FROM [shop_category_spec] WHERE [dele] = 0 AND [category_id] = @p0", id));

            // A new category may not reuse an existing live name.
            Assert.Contains("已经存在", ShopSite.Submit(_admin, "/Admin/Shop/CategoryAdd.aspx", "name", "rc" + U, "parentid", "0", "modelid", model.ToString()));
            // Model id 0 counts as no model chosen and is refused.
            Assert.Contains("请选择模型", ShopSite.Submit(_admin, "/Admin/Shop/CategoryAdd.aspx", "name", "rc2" + U, "parentid", "0", "modelid", "0"));
        }

        [Fact]
        public void A_spec_saved_without_values_goes_to_the_list()
        {
            // No id, text or icon fields are posted, and the spec is still saved and redirects to
            // the list.
            Assert.Contains("parent.location.href=\"Spec.aspx\"", ShopSite.Submit(_admin, "/Admin/Shop/SpecAdd.aspx", "name", "bare" + U, "note", "", "show", "0", "type", "0"));
            Assert.Equal(1, _site.Id("SELECT COUNT(*) FROM [shop_spec] WHERE [dele] = 0 AND [name] = @p0", "bare" + U));
            // The duplicate-name check holds for specs too.
            Assert.Contains("已经存在", ShopSite.Submit(_admin, "/Admin/Shop/SpecAdd.aspx", "name", "bare" + U, "note", "", "show", "0", "type", "0"));
        }

        [Fact]
        public void TopicAdd_refuses_a_second_topic_of_the_same_name_only()
        {
            int model = _site.Insert("INSERT INTO [shop_model] ([name], [enable]) VALUES (@p0, 1)", "dm" + U);
            // Index 5 holds the topic name; the tag stays "same" throughout.
            string[] topic = { "model_id", model.ToString(), "tag", "same", "name", "first" + U, "cover", "/c.png", "intro", "i" };
            Assert.Contains("TopicList.aspx", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx", topic));
            // Posting the identical topic again is refused by name.
            Assert.Contains("专题已经存在", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx", topic));
            topic[5] = "second" + U;
            // Only the name changes and the save succeeds, so a shared tag does not block a second
            // topic.
            Assert.Contains("TopicList.aspx", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx", topic));
            // model_id 0 is refused with the page's channel-selection text before anything else is
            // checked.
            Assert.Contains("请选择专题所属频道", ShopSite.Submit(_admin, "/Admin/Shop/TopicAdd.aspx", "model_id", "0", "name", "x"));
        }

        // ---------------------------------------------------------------- Shop/Action.aspx

        [Fact]
        public void Action_loads_a_goods_images_items_extras_values_and_specs()
        {
            int goods = _site.Insert("INSERT INTO [shop_goods] ([name]) VALUES (@p0)", "lg" + U);
            // The live cover image that every loader below points back to.
            int image = _site.Insert("INSERT INTO [shop_goods_image] ([goods_id], [iscover], [name], [path], [filename], [fileext]) VALUES (@p0, 1, 'front', '/up/', 'f1', '.jpg')", goods);
            // A soft-deleted image that loadimages must leave out.
            _site.Insert("INSERT INTO [shop_goods_image] ([goods_id], [name], [dele]) VALUES (@p0, 'gone', 1)", goods);
            int spec = _site.Insert("INSERT INTO [shop_spec] ([name], [color]) VALUES (@p0, 1)", "ls" + U);
            int red = _site.Insert("INSERT INTO [shop_spec_value] ([spec_id], [text]) VALUES (@p0, '红')", spec);
            // One item priced 9.5 and tied to the red spec value through color_id.
            _site.Insert("INSERT INTO [shop_goods_item] ([goods_id], [color_id], [color], [itemno], [price]) VALUES (@p0, @p1, '红', @p2, 9.5)", goods, red, "no" + U);
            _site.Insert("INSERT INTO [shop_goods_extra] ([goods_id], [title], [content]) VALUES (@p0, 'ex', 'body')", goods);
            int attr = _site.Insert("INSERT INTO [shop_category_attr] ([name], [type]) VALUES ('la', 2)");
            // value_id 7 is an arbitrary number; loadgoodsvalues only echoes it back.
            _site.Insert("INSERT INTO [shop_goods_attr] ([goods_id], [attr_id], [value_id]) VALUES (@p0, @p1, 7)", goods, attr);
            // Links the red value to the cover image, which loadvalueimages finds by goods id and
            // value id.
            _site.Insert("INSERT INTO [shop_goods_valueimage] ([goods_id], [value_id], [image_id], [iswap]) VALUES (@p0, @p1, @p2, 1)", goods, red, image);

            // loadimages answers with single-quoted JSON, checked as exact text; the array holds
            // only the live image.
            Assert.Equal("[{'id':" + image + ",'iscover':1,'name':'front','path':'/up/','filename':'f1','fileext':'.jpg'}]", Action("loadimages&id=" + goods));
            var item = (JObject)JArray.Parse(Action("loaditems&id=" + goods))[0];
            // price is read as a decimal, so 9.5m matches the stored money value exactly.
            Assert.Equal(new object[] { "no" + U, red, 9.5m }, new object[] { (string)item["itemno"], (int)item["color_id"], (decimal)item["price"] });
            Assert.Equal("body", (string)JArray.Parse(Action("loadextras&id=" + goods))[0]["content"]);
            // Unlike loadimages, this answer uses double quotes and joins in the attribute's type,
            // 2.
            Assert.Equal("[{\"attr_id\":" + attr + ",\"value_id\":7,\"type\":2}]", Action("loadgoodsvalues&id=" + goods));
            Assert.Equal("f1", (string)JArray.Parse(Action("loadvalueimages&id=" + goods + "&vid=" + red))[0]["filename"]);
            var specs = JArray.Parse(Action("loadspecs&id=" + goods));
            // loadspecs nests each spec's values under "values"; the first value of the seeded
            // spec is 红.
            Assert.Equal(new object[] { spec, "红" }, new object[] { (int)specs[0]["id"], (string)specs[0]["values"][0]["text"] });

            foreach (string load in new[] { "loadimages", "loaditems", "loadextras", "loadgoodsvalues", "loadvalueimages", "loadspecs" })
                Assert.Equal("-", Action(load + "&id=0"));
            // An id with no goods answers "null", not "-", which tells a missing row apart from a
            // bad id.
            Assert.Equal("null", Action("loadimages&id=" + (goods + 100000)));
        }

        [Fact]
        public void Action_answers_a_categorys_model_brands_attributes_and_specs()
        {
            // Both categories carry model 42. Only the parent has a spec; only the child has a
            // brand and an attribute.
            int parent = _site.Insert("INSERT INTO [shop_category] ([name], [model_id]) VALUES (@p0, 42)", "ap" + U);
            int child = _site.Insert("INSERT INTO [shop_category] ([name], [model_id], [parent_id]) VALUES (@p0, 42, @p1)", "ac" + U, parent);
            int spec = _site.Insert("INSERT INTO [shop_spec] ([name]) VALUES (@p0)", "as" + U);
            _site.Insert("INSERT INTO [shop_category_spec] ([category_id], [spec_id]) VALUES (@p0, @p1)", parent, spec);
            int brand = _site.Insert("INSERT INTO [shop_brand] ([name], [alias]) VALUES (@p0, 'al')", "ab" + U);
            _site.Insert("INSERT INTO [shop_category_brand] ([category_id], [brand_id]) VALUES (@p0, @p1)", child, brand);
            int attr = _site.Insert("INSERT INTO [shop_category_attr] ([category_id], [name], [type]) VALUES (@p0, 'size', 1)", child);
            _site.Insert("INSERT INTO [shop_category_attrvalue] ([attr_id], [value]) VALUES (@p0, 'L')", attr);

            // The model id comes back as bare text.
            Assert.Equal("42", Action("getmodelidbycategoryid&id=" + child));
            // Exact JSON of the brands linked to the child: id, name and alias.
            Assert.Equal("[{\"id\":" + brand + ",\"name\":\"ab" + U + "\",\"alias\":\"al\"}]", Action("getbrandsbycategoryid&id=" + child));
            Assert.Equal("ab" + U, (string)JArray.Parse(Action("categorybrands&id=" + child))[0]["name"]);
            foreach (string attrs in new[] { "getattrsbycategoryid", "categoryattrs" })
                Assert.Equal("L", (string)JArray.Parse(Action(attrs + "&id=" + child))[0]["values"][0]["value"]);
            // The child has no spec of its own, so getspecsbycategoryid answers the parent's.
            Assert.Equal(spec, (int)JArray.Parse(Action("getspecsbycategoryid&id=" + child))[0]["id"]);
            Assert.Equal("null", Action("categoryspecs&id=" + child));
            Assert.Equal(spec, (int)JArray.Parse(Action("getspec&id=" + spec))[0]["id"]);

            // The three kinds of bad-id answer differ by action: "0" for the model lookup, "-1"
            // for the get* lookups, "-" for the category* lists.
            Assert.Equal("0", Action("getmodelidbycategoryid&id=0"));
            foreach (string bad in new[] { "getattrsbycategoryid", "getspecsbycategoryid", "getspec" })
                Assert.Equal("-1", Action(bad + "&id=0"));
            foreach (string bad in new[] { "categorybrands", "categoryattrs", "categoryspecs" })
                Assert.Equal("-", Action(bad + "&id=0"));
        }

        [Fact]
        public void Action_lists_and_unlinks_a_goods_related_goods_articles_topics_and_gifts()
        {
            int goods = _site.Insert("INSERT INTO [shop_goods] ([name], [intro]) VALUES (@p0, 'in')", "kg" + U);
            int rela = _site.Insert("INSERT INTO [shop_goods] ([name]) VALUES (@p0)", "kr" + U);
            // The related goods have a soft-deleted cover at /old/ and a live one at /new/.
            _site.Insert("INSERT INTO [shop_goods_image] ([goods_id], [iscover], [path], [dele]) VALUES (@p0, 1, '/old/', 1)", rela);
            _site.Insert("INSERT INTO [shop_goods_image] ([goods_id], [iscover], [path]) VALUES (@p0, 1, '/new/')", rela);
            _site.Insert("INSERT INTO [shop_goods_rela] ([goods_id], [rela_goods_id]) VALUES (@p0, @p1)", goods, rela);
            int article = _site.Insert("INSERT INTO [shop_article] ([title], [alias]) VALUES (@p0, 'al')", "ka" + U);
            _site.Insert("INSERT INTO [shop_goods_article] ([goods_id], [article_id]) VALUES (@p0, @p1)", goods, article);
            int topic = _site.Insert("INSERT INTO [shop_topic] ([name]) VALUES (@p0)", "kt" + U);
            _site.Insert("INSERT INTO [shop_topic_item] ([topic_id], [goods_id], [title]) VALUES (@p0, @p1, 'ti')", topic, goods);
            int gift = _site.Insert("INSERT INTO [shop_gift] ([name]) VALUES (@p0)", "kf" + U);
            _site.Insert("INSERT INTO [shop_goods_gift] ([goods_id], [gift_id]) VALUES (@p0, @p1)", goods, gift);

            // The related goods come with their live cover only.
            var prod = JArray.Parse(Action("goodsprod&id=" + goods));
            // Worked case: exactly one row comes back, for the related goods, with the live /new/
            // path. The deleted cover neither adds a row nor supplies the path.
            Assert.Equal(new object[] { 1, rela, "/new/" }, new object[] { prod.Count, (int)prod[0]["id"], (string)prod[0]["path"] });
            Assert.Equal("ka" + U, (string)JArray.Parse(Action("goodsarticle&id=" + goods))[0]["title"]);
            Assert.Equal("ti", (string)JArray.Parse(Action("goodstopic&id=" + goods))[0]["title"]);
            Assert.Equal("kf" + U, (string)JArray.Parse(Action("goodsgift&id=" + goods))[0]["name"]);
            Assert.Equal("kg" + U, (string)JArray.Parse(Action("giftgoods&id=" + gift))[0]["name"]);
            Assert.Equal("in", (string)JArray.Parse(Action("getgoods&id=" + goods))[0]["intro"]);
            Assert.Equal("ka" + U, (string)JArray.Parse(Action("getarticle&id=" + article))[0]["title"]);
            // getgift takes a comma-separated id list; here the same id is given twice and only
            // the first entry is checked.
            Assert.Equal("kf" + U, (string)JArray.Parse(Action("getgift&id=" + gift + "," + gift))[0]["name"]);
            // gettopic needs no id and lists topics, including the seeded one.
            Assert.Contains("\"name\":\"kt" + U + "\"", Action("gettopic"));

            // Each unlink pairs the goods id with a second key named per action: prod, arti, topic
            // or gift.
            foreach (string unlink in new[] { "goodsproddelete&prod=" + rela, "goodsarticledelete&arti=" + article, "goodstopicdelete&topic=" + topic, "goodsgiftdelete&gift=" + gift })
            {
                // The first call unlinks and answers "1"; repeating it answers "0" because nothing
                // is left to unlink; id 0 answers "-1".
                Assert.Equal("1", Action(unlink + "&id=" + goods));
                Assert.Equal("0", Action(unlink + "&id=" + goods));
                Assert.Equal("-1", Action(unlink + "&id=0"));
            }
            // After all four unlinks, every list for the goods is empty and answers "null".
            foreach (string list in new[] { "goodsprod", "goodsarticle", "goodstopic", "goodsgift" })
                Assert.Equal("null", Action(list + "&id=" + goods));
            // Unlike the loaders above, these lists answer "0" for id 0.
            foreach (string bad in new[] { "goodsprod", "goodsarticle", "goodstopic", "goodsgift", "giftgoods", "getgoods", "getarticle", "getgift" })
                Assert.Equal("0", Action(bad + "&id=0"));
        }

        [Fact]
        public void Action_soft_deletes_rows_and_their_children()
        {
            var deletes = new Dictionary<string, string>
            {
                { "modeldelete", "[shop_model]" }, { "branddelete", "[shop_brand]" }, { "categorydelete", "[shop_category]" },
                { "articlecategorydelete", "[shop_article_category]" }, { "specdelete", "[shop_spec]" }, { "goodsdelete", "[shop_goods]" },
                { "articledelete", "[shop_article]" }, { "topicdelete", "[shop_topic]" }, { "attrdelete", "[shop_category_attr]" }, { "specvaluedelete", "[shop_spec_value]" }
            };
            foreach (var d in deletes)
            {
                // Rows are inserted with only dele, so the other columns must accept defaults.
                int a = _site.Insert("INSERT INTO " + d.Value + " ([dele]) VALUES (0)");
                int b = _site.Insert("INSERT INTO " + d.Value + " ([dele]) VALUES (0)");
                // attrdelete and specvaluedelete take one id; the rest take a comma-separated list
                // and answer with the number of rows flagged.
                bool single = d.Key == "attrdelete" || d.Key == "specvaluedelete";
                Assert.Equal(single ? "1" : "2", Action(d.Key + "&id=" + a + (single ? "" : "," + b)));
                // Summing dele over both ids counts the rows flagged: 1 for the single-id actions,
                // where b stays live, otherwise 2.
                Assert.Equal(single ? 1 : 2, _site.Id("SELECT SUM([dele]) FROM " + d.Value + " WHERE [id] IN (@p0, @p1)", a, b));
                Assert.Equal("-1", Action(d.Key + "&id=0"));
            }

            // The children go with their row: a spec's values, an attribute's values, a goods' items,
            // an article's goods links and a topic's items; the answer counts them too.
            var children = new[]
            {
                new[] { "specdelete", "[shop_spec]", "[shop_spec_value]", "[spec_id]" },
                new[] { "attrdelete", "[shop_category_attr]", "[shop_category_attrvalue]", "[attr_id]" },
                new[] { "goodsdelete", "[shop_goods]", "[shop_goods_item]", "[goods_id]" },
                new[] { "articledelete", "[shop_article]", "[shop_goods_article]", "[article_id]" },
                new[] { "topicdelete", "[shop_topic]", "[shop_topic_item]", "[topic_id]" }
            };
            foreach (var c in children)
            {
                int parent = _site.Insert("INSERT INTO " + c[1] + " ([dele]) VALUES (0)");
                // Each child is tied to its parent only through the named key column.
                int child = _site.Insert("INSERT INTO " + c[2] + " (" + c[3] + ") VALUES (@p0)", parent);
                // Worked case: one parent plus its one child are flagged, so the answer is "2".
                Assert.Equal("2", Action(c[0] + "&id=" + parent));
                Assert.Equal(1, _site.Id("SELECT [dele] FROM " + c[2] + " WHERE [id] = @p0", child));
            }
            // A zero spec id is refused even with a nonzero category id.
            Assert.Equal("-1", Action("categoryspecdelete&id=1&sid=0"));
        }

        [Fact]
        public void Action_answers_the_upload_list_the_spec_table_and_unknown_actions()
        {
            int spec = _site.Insert("INSERT INTO [shop_spec] ([name], [note], [color]) VALUES (@p0, 'n', 1)", "us" + U);
            _site.Insert("INSERT INTO [shop_spec_value] ([spec_id], [text]) VALUES (@p0, @p1)", spec, "uv" + U);
            string table = Action("loadspec");
            // loadspec renders the spec table as HTML, one input named color per spec with an icon
            // attribute, here 0.
            Assert.Contains("name=\"color\" icon=\"0\" value=\"" + spec + "\"", table);
            Assert.Contains("<span>uv" + U + "</span>", table);
            // The table ends with an add button wired to addSpec().
            Assert.Contains("onclick=\"addSpec()\"", table);

            Assert.Equal("1", Action("clearswfupload"));
            // The clear just before leaves the upload list empty, so it answers "null"; swapping
            // the two calls could find leftover entries.
            Assert.Equal("null", Action("loadswfupload"));
            Assert.Equal("-1", Action("nosuchaction"));
            // A client from Browser() that is not signed in gets login page text instead of the
            // topic list.
            Assert.Contains("Login.aspx", _site.Browser().GetStringAsync("/Admin/Shop/Action.aspx?action=gettopic").Result);
        }

        // ---------------------------------------------------------------- helpers

        private string Get(string url)
        {
            // Blocks on the task. GetStringAsync throws on a non-success status, so a failing page
            // fails the test here rather than at an assertion.
            return _admin.GetStringAsync(url).Result;
        }

        private string Action(string query)
        {
            // query is appended raw, so callers add any further parameters themselves with &.
            return Get("/Admin/Shop/Action.aspx?action=" + query);
        }

        private DataRow Row(string sql, params object[] values)
        {
            // Values are bound as @p0, @p1 and so on in order. Reading row 0 throws if the query
            // returns no row.
            return _site.Query(sql, ShopSite.Params(values)).Rows[0];
        }

        private string[] Column(string sql, params object[] values)
        {
            // Reads only the first column; DBNull.ToString gives "", which is why empty or null
            // values compare equal to "".
            return _site.Query(sql, ShopSite.Params(values)).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }
    }
}
