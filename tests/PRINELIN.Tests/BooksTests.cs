/*
 * Checks the Books site's rendered HTML by fetching pages through the BooksSite fixture and
 * matching fragments of the home page, a category page, search, a book, a chapter and a missing
 * category. xUnit builds one BooksSite for this class through IClassFixture and hands it to the
 * constructor, so every test reads the same running site and its data. Each test asserts only on
 * substrings, so the rest of a page's markup can change without breaking them.
 */
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// The Books site's pages, read through the novel site stand-in.
    /// </summary>
    public class BooksTests : IClassFixture<BooksSite>
    {
        private readonly BooksSite _site;

        /// <summary>
        /// xUnit passes the class fixture here; it is kept so each test can call Get with a path.
        /// </summary>
        public BooksTests(BooksSite site)
        {
            _site = site;
        }

        [Fact]
        public void Home_lists_recommended_and_updated_novels()
        {
            string html = _site.Get("/");
            Assert.Contains("title=\"星海炼心诀 - 云中客\"><img src=\"/covers/", html);
            Assert.Contains("<a class=\"bold\" href=\"/Home/Book/201/\">城南旧事簿</a><small>白露</small><a href=\"/Home/Chapter/201/6002/\">第二章 常客</a>", html);
        }

        [Fact]
        public void Category_page_two_shows_its_books_and_page_links()
        {
            // Category 1 has three pages, so page 2 has links both back to page 1 and on to page
            // 3.
            string html = _site.Get("/Home/Category/1/2/");
            Assert.Contains("当前第2/3页", html);
            Assert.Contains("href=\"/Home/Category/1/1/\"", html);
            Assert.Contains("href=\"/Home/Category/1/3/\"", html);
            // Book 104 is on page 2 and book 101 is not, which shows the list is split into pages
            // rather than shown whole.
            Assert.Contains("/Home/Book/104/", html);
            Assert.DoesNotContain("/Home/Book/101/", html);
        }

        [Fact]
        public void Search_finds_books_by_name_or_author()
        {
            // The key is escaped into the path the way a browser sends it, and its hits fill two
            // pages.
            string html = _site.Get("/Home/Search/" + System.Uri.EscapeDataString("云中") + "/1/");
            Assert.Contains("云中的搜索结果", html);
            Assert.Contains("当前第1/2页", html);
            Assert.Contains("/Home/Book/101/", html);
        }

        [Fact]
        public void Search_without_hits_says_so()
        {
            string html = _site.Get("/Home/Search/nothing/1/");
            Assert.Contains("没有搜索到您要找的内容", html);
            // The form without script sends an empty key.
            Assert.Contains("没有搜索到您要找的内容", _site.Get("/Home/Search/?key="));
        }

        [Fact]
        public void Book_shows_its_info_and_chapter_list()
        {
            string html = _site.Get("/Home/Book/101/");
            Assert.Contains("<div class=\"info\">", html);
            Assert.Contains("/Home/Category/1/", html);
            Assert.Contains("/Home/Chapter/101/5001/", html);
            Assert.Contains("/Home/Chapter/101/5003/", html);
        }

        [Fact]
        public void Chapter_shows_its_text_and_links_to_its_neighbours()
        {
            string html = _site.Get("/Home/Chapter/101/5002/");
            Assert.Contains("那卷书被压在一块青石下面", html);
            Assert.Contains("<a href=\"/Home/Chapter/101/5001/\">上章</a>", html);
            Assert.Contains("<a href=\"/Home/Chapter/101/5003/\">下章</a>", html);
            // The first chapter has no earlier chapter, so its previous link points back to the
            // book page.
            string first = _site.Get("/Home/Chapter/101/5001/");
            Assert.Contains("<a href=\"/Home/Book/101/\">上章</a>", first);
        }

        [Fact]
        public void A_category_that_does_not_exist_shows_the_error_view()
        {
            // The remote site's failure shows, not a blank page.
            string html = _site.Get("/Home/Category/9/");
            Assert.Contains("<p class=\"error\">", html);
            Assert.Contains("404", html);
        }
    }
}
