/*
 * Unit-tests the helpers in PRINELIN.Common directly, with no web server running. It covers the
 * input checks and conversions in Utils, the Rijndael cookie round trip, reading query values
 * through RequestHelper, the Pager control's rendered links, and ToPagedList on a query. Tests
 * that read the request call Request first, because the values they assert come from the query it
 * installs.
 */
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using PRINELIN.Common;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// The rules of 002 that the pages rest on.
    /// </summary>
    public class CommonTests
    {
        /// <summary>
        /// Builds an HttpContext for a GET of /wap/list.aspx with the given query, whose response
        /// writes to a throwaway StringWriter, and installs it as the current context. It replaces
        /// whatever context came before, so each test reads only its own query.
        /// </summary>
        private static void Request(string query)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("list.aspx", "http://localhost/wap/list.aspx?" + query, query), new HttpResponse(new StringWriter()));
        }

        [Fact]
        public void Utils_checks_accept_the_shapes_the_forms_need_and_refuse_the_rest()
        {
            Assert.True(Utils.IsMobile("13812345678"));
            // The first number is refused for its prefix and the next one for having ten digits
            // instead of eleven.
            Assert.False(Utils.IsMobile("12812345678"));
            Assert.False(Utils.IsMobile("1381234567"));
            Assert.True(Utils.IsTele("010-12345678"));
            Assert.False(Utils.IsTele("12345"));
            Assert.True(Utils.IsZip("100000"));
            Assert.False(Utils.IsZip("10000a"));
            Assert.True(Utils.IsNumeric("0123"));
            Assert.False(Utils.IsNumeric("12a"));
            // A null string is refused rather than throwing.
            Assert.False(Utils.IsNumeric(null));
        }

        [Fact]
        public void Utils_conversions_fall_back_to_their_defaults()
        {
            Assert.Equal(12, Utils.ToInt32("12"));
            // Text that does not parse gives the default passed in.
            Assert.Equal(7, Utils.ToInt32("x", 7));
            Assert.Equal(0m, Utils.ToDecimal("", 0));
            Assert.Equal("", Utils.ToStr(null));
            // StrCut takes a start index and a length: from index 1, two characters give "bc", and
            // a start past the end gives an empty string rather than an exception.
            Assert.Equal("bc", Utils.StrCut("abcd", 1, 2));
            Assert.Equal("", Utils.StrCut("abcd", 9, 2));
            // The two-character separator is matched as a whole, so "a||b" splits into two parts.
            Assert.Equal(new[] { "a", "b" }, Utils.SplitString("a||b", "||"));
            // The MD5 digest comes back as uppercase hex.
            Assert.Equal("E10ADC3949BA59ABBE56E057F20F883E", Utils.Md5("123456"));
            // FileExt keeps the dot and takes only the last extension, while FileName drops the
            // folder and that extension, so its inner dot stays.
            Assert.Equal(".jpg", Utils.FileExt("a/b.c.jpg"));
            Assert.Equal("b.c", Utils.FileName("a/b.c.jpg"));
        }

        [Fact]
        public void Rijndael_round_trips_a_cookie_and_refuses_bad_input()
        {
            string cookie = Utils.Encrypt("key", "1|admin|2");
            Assert.NotEqual("1|admin|2", cookie);
            Assert.Equal("1|admin|2", Utils.Decrypt("key", cookie));
            // A wrong key gives different text rather than an error, while input that is not
            // Base64, or is empty, gives an empty string.
            Assert.NotEqual("1|admin|2", Utils.Decrypt("other", cookie));
            Assert.Equal("", Utils.Decrypt("key", "not base64!"));
            Assert.Equal("", Utils.Decrypt("key", ""));
        }

        [Fact]
        public void RequestHelper_gives_defaults_for_missing_or_bad_values()
        {
            // page=x does not parse as a number, ids has an empty middle entry, and name is
            // percent-encoded UTF-8.
            Request("id=5&page=x&ids=1,,2&name=%E4%B8%AD");
            Assert.Equal(5, RequestHelper.QueryInt("id"));
            // A value that does not parse gives the default passed in, and a missing key with no
            // default gives 0.
            Assert.Equal(1, RequestHelper.QueryInt("page", 1));
            Assert.Equal(0, RequestHelper.QueryInt("none"));
            Assert.Equal("", RequestHelper.QueryString("none"));
            Assert.Equal("中", RequestHelper.QueryString("name"));
            // An empty entry keeps its place, so parallel lists stay aligned.
            Assert.Equal(new[] { "1", "", "2" }, RequestHelper.QueryString("ids", ','));
            Assert.Empty(RequestHelper.QueryString("none", ','));
            // The request is a GET with no form body, so the form readers give their empty
            // defaults even for a name that is in the query.
            Assert.Equal("", RequestHelper.FormString("name"));
            Assert.Equal(0, RequestHelper.FormByte("name"));
        }

        [Fact]
        public void Pager_links_keep_the_other_query_values()
        {
            Request("cid=3&page=2");
            // 31 records at 10 a page round up to 4 pages, so there is a link to page 4 and none
            // to page 5.
            var pager = new Pager { PageSize = 10, RecordCount = 31 };
            var writer = new StringWriter();
            pager.RenderControl(new HtmlTextWriter(writer));
            string html = writer.ToString();
            Assert.Contains("第2/4页", html);
            // Each link keeps cid from the current query and changes only page; the ampersand
            // comes out HTML-encoded.
            Assert.Contains("href=\"/wap/list.aspx?cid=3&amp;page=1\"", html);
            Assert.Contains("href=\"/wap/list.aspx?cid=3&amp;page=3\"", html);
            Assert.Contains("href=\"/wap/list.aspx?cid=3&amp;page=4\"", html);
            Assert.DoesNotContain("page=5", html);
        }

        [Fact]
        public void Pager_on_the_last_page_has_no_next_link()
        {
            Request("page=3");
            var writer = new StringWriter();
            // 30 records at 10 a page make exactly 3 pages, so page 3 is the last one and has no
            // link onward.
            new Pager { PageSize = 10, RecordCount = 30 }.RenderControl(new HtmlTextWriter(writer));
            Assert.Contains("第3/3页", writer.ToString());
            Assert.DoesNotContain("page=4", writer.ToString());
        }

        [Fact]
        public void PagedList_counts_the_whole_query_and_takes_one_page()
        {
            // 21 items at 10 a page: page 3 holds only item 21, while RecordCount and PageCount
            // describe the whole query.
            var list = Enumerable.Range(1, 21).AsQueryable().ToPagedList(3, 10);
            Assert.Equal(new[] { 21 }, list.ToArray());
            Assert.Equal(21, list.RecordCount);
            Assert.Equal(3, list.PageCount);
            // A page number of 0 is read as the first page, which gives items 1 and 2.
            Assert.Equal(new[] { 1, 2 }, Enumerable.Range(1, 5).AsQueryable().ToPagedList(0, 2).ToArray());
        }
    }
}
