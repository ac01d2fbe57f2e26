/*
 * Runs a novel-reading site by fetching pages from an outside source site as GB2312 text and
 * pulling fields out with regular expressions. Each action builds HTML fragments into ViewBag
 * properties for its view. Index builds the recommended and recently updated lists. Category and
 * Search build a paged book list. Book builds the info block and chapter catalog, and Chapter
 * builds the chapter text and its navigation links. Every link it emits points back at this
 * controller's own /Home/... routes, so readers stay on this site while content is read from the
 * source on each uncached request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using PRINELIN.Common;

namespace Books.Controllers
{
    public class HomeController : Controller
    {
        [HttpGet]
        [OutputCache(Duration=3600)]
        public ActionResult Index()
        {
            // Line breaks are removed because the patterns use `.*?` without Singleline mode, and
            // `.` does not cross a newline there; flattening the page lets one match span a whole
            // block of markup.
            string html = Utils.GetHtml(@"http://www.kanshu.la/", "GB2312").Replace("\n","").Replace("\r","");
            // Starts empty so the loop below can append with +=.
            ViewBag.Recom = "";
            //推荐小说
            string hotHtml = Utils.RegexMatch(html, @"<div class=""hot"">.*?</div>").Value;
            // The hot block is isolated first so this entry pattern only sees recommended books.
            // Its lazy `.*?</div>` ends at the first closing div after the opening tag.
            MatchCollection hotMatches = Utils.RegexMatches(hotHtml, @"<dl>\s+<dt><a href=""/book/(?<id>[^\/]*?)/"" target=""_blank""><img src=""(?<img>[^""]*?)"" alt=""(?<name>[^""]*?)"" /></a></dt>.*?<p>作者：<a href=""/zz/.*?/"" target=""_blank"" >(?<author>[^\<].*?)</a></p>.*?</dl>");
            foreach (Match match in hotMatches)
            {
                // The scraped book id becomes the /Home/Book/{id}/ route, and the name and author
                // are joined into the title and alt text. The raw image path goes through
                // Utils.GetImage.
                ViewBag.Recom += string.Format(@"<li><a class=""bold"" href=""/Home/Book/{0}/"" title=""{1} - {2}""><img src=""{3}"" alt=""{1} - {2}"" />{1}</a></li>",
                                      match.Groups["id"].Value,
                                      match.Groups["name"].Value, match.Groups["author"].Value,
                                      Utils.GetImage(match.Groups["img"].Value));
            }
            // A fixed first row, stamped with the current short time, always precedes the scraped
            // update rows.
            ViewBag.Update = @"<li><a class=""bold"" href=""http://novelhub.example/"">书香站</a><small>Admin</small><a href=""http://novelhub.example/"">novelhub.example</a><span class=""date"">" + DateTime.Now.ToShortTimeString() + "</span></li>";
            //更新小说
            string updateHtml = Utils.RegexMatch(html, @"<table width=""100%"" border=""0"" align=""center"" cellpadding=""0"" cellspacing=""4"">(.*)</table>").Groups[1].Value;

            // Each table row yields the category, book id, book name, the digits of the latest
            // chapter file name (chapid), chapter title, author and update time.
            MatchCollection updateMatches = Utils.RegexMatches(updateHtml, @"<tr>\s+<td>(?<cate>[^\<]*?)</td>\s+<td><p class=""txtLeft""><a href=""/book/(?<id>[^\/]*?)/"">(?<name>[^\<]*?)</a></p></td>\s+<td><p class=""txtLeft""><a href=""/book/.*?/(?<chapid>\d+).shtml"" target=""_blank"">(?<chap>[^\<]*?)</a></p></td>\s+<td align=""left""><p class=""txtLeft""><a href=""/zz/.*?/"" target=""_blank"">(?<auth>[^\<]*?)</a></p></td>\s+<td>(?<time>[^\<]*?)</td>\s+</tr>");
            foreach (Match match in updateMatches)
            {
                // The chapter link /Home/Chapter/{id}/{chapid}/ carries the two values that the
                // Chapter action takes as id and cid.
                ViewBag.Update += @"<li><a class=""bold"" href=""/Home/Book/" + match.Groups["id"].Value + @"/"">" + match.Groups["name"]
                        .Value + @"</a><small>" + match.Groups["auth"].Value +
                        @"</small><a href=""/Home/Chapter/" + match.Groups["id"].Value + "/" +
                        match.Groups["chapid"].Value + @"/"">" + match.Groups["chap"].Value + @"</a><span class=""date"">" +
                        match.Groups["time"].Value + @"</span></li>";
            }
            return View();
        }

        [HttpGet]
        [OutputCache(Duration=3600)]
        public ActionResult Category(string id,int page=1)
        {
            // Page 1 maps to index.shtml and any other page number is appended, so page 3 fetches
            // index3.shtml under the category folder.
            string html =
                Utils.GetHtml(@"http://www.kanshu.la/" + id + @"/index" + (page == 1 ? "" : page.ToString()) + ".shtml",
                              "GB2312").Replace("\n", "").Replace("\r", "");
            // The view title is copied from the source page's <title> text.
            ViewBag.Title = Utils.RegexMatch(html, @"<title>([^\<]*?)</title>").Groups[1].Value;
            //小说列表
            ViewBag.List = "";
            // The lazy match stops at the first </div> after the list container, so only the
            // markup before it is searched for entries.
            string listHtml = Utils.RegexMatch(html,
                                            @"<div class=""classleft"">(.*?)</div>").
                Groups[1].Value;
            MatchCollection matches =
                Utils.RegexMatches(listHtml,
                                   @"<dl>\s+<dt><a href=""http://www.kanshu.la/book/.*?/""><img src=""(?<img>[^""]*?)"" alt="".*?"" onerror=""src='http://img.kanshu.la:88/no.jpg'""/></a></dt>\s+<dd>\s+<p class=""name"">《<a href=""/book/(?<id>[^""]*?)/"">(?<name>[^\<]*?)</a>》</p>\s+作者：<a href=""/zz/.*?/"" target=""_blank"">(?<auth>[^\<]*?)</a><br>最新：<a href=""/book/.*?/(?<chapid>\d+).shtml"" title=""更新时间：(?<time>[^""]*?)"">(?<chap>[^\<]*?)</a>\s+</dd>\s+</dl>");
            foreach (Match match in matches)
            {
                ViewBag.List += @"<li><a class=""bold"" href=""/Home/Book/" + match.Groups["id"].Value + @"/"">" + match.Groups["name"]
                        .Value + @"</a><small>" + match.Groups["auth"].Value +
                        @"</small><a href=""/Home/Chapter/" + match.Groups["id"].Value + "/" +
                        match.Groups["chapid"].Value + @"/"">" + match.Groups["chap"].Value + @"</a><span class=""date"">" +
                        match.Groups["time"].Value + @"</span></li>";
            }
            //翻页
            Match pager =
                Utils.RegexMatch(html,
                                 @"<DIV class=pages>此类共(?<record>\d+)部小说，每页(?<size>\d+)部，当前第(?<curr>\d+)/(?<page>\d+)页 <br>");
            // The four pager values are read from the source page's own summary text rather than
            // computed here. They are converted with Utils.ToInt32.
            int RecordCount = Utils.ToInt32(pager.Groups["record"].Value);
            int PageSize = Utils.ToInt32(pager.Groups["size"].Value);
            int PageCurr = Utils.ToInt32(pager.Groups["curr"].Value);
            int PageCount = Utils.ToInt32(pager.Groups["page"].Value);
            ViewBag.Page = "<span>" + ViewBag.Title + " 共有" + RecordCount + "部小说，每页" + PageSize + "部，当前第" + PageCurr + "/" + PageCount + "页</span> ";
            // Escaped once and reused in all four pager links, so the category value stays a
            // single route segment.
            string idPath = PathSegment(id);
            // First and previous links appear only after page 1. For page 2, both point to /1/; on
            // page 1 they are plain spans.
            if (page > 1)
            {
                ViewBag.Page += @"<a href=""/Home/Category/" + idPath + "/1/" + @""">首页</a> " +
                                 @"<a href=""/Home/Category/" + idPath + "/" + (page - 1) + @"/"">上页</a> ";
            }else
            {
                ViewBag.Page += "<span>首页</span> <span>上页</span> ";
            }
            // Next and last links appear only while the requested page is below the source's page
            // count. For page 3 of 5, next is /4/ and last is /5/.
            if (page < PageCount)
            {
                ViewBag.Page += @"<a href=""/Home/Category/" + idPath + "/" + (page + 1) + @"/"">下页</a> " +
                                 @"<a href=""/Home/Category/" + idPath + "/" +
                                 PageCount + @"/"">尾页</a> ";
            }
            else
            {
                ViewBag.Page += "<span>下页</span> <span>尾页</span> ";
            }
            return View();
        }

        [OutputCache(Duration=3600)]
        [HttpGet]
        public ActionResult Search(string key,int page=1)
        {
            // The key is URL-encoded in GB2312 to match the source site's encoding, and the page
            // number forms the file name, e.g. /2.shtml. Highlight font tags are stripped so that
            // matched names contain no '<' and still fit the [^\<] groups.
            string html =
                Utils.GetHtml(
                    @"http://www.kanshu.la/so/" +
                    HttpUtility.UrlEncode(key, System.Text.Encoding.GetEncoding("GB2312")) +
                    "/" + page + ".shtml", "GB2312").Replace("\n", "").Replace("\r", "").Replace("<font color=red>","").Replace("</font>","");
            ViewBag.Title = key + "的搜索结果";
            //小说列表
            ViewBag.List = "<li>没有搜索到您要找的内容！</li>";
            ViewBag.Page = "";
            // When the source reports no results, the default message stays in List and Page stays
            // empty.
            if(html.IndexOf("没有搜索到您要找的内容")==-1)
            {
                string listHtml = Utils.RegexMatch(html,@"<div class=""classleft"">(.*?)</div>").Groups[1].Value;
                MatchCollection matches = Utils.RegexMatches(listHtml,
                                @"<dl>\s+<dt><a href=""http://www.kanshu.la/book/.*?/""><img src=""(?<img>[^""]*?)"" alt="".*?"" onerror=""src='http://img.kanshu.la:88/no.jpg'""/></a></dt>\s+<dd>\s+<p class=""name"">《<a href=""/book/(?<id>[^""]*?)/"">(?<name>[^\<]*?)</a>》</p>\s+作者：<a href=""/zz/.*?/"" target=""_blank"">(?<auth>[^\<]*?)</a><br>最新：<a href=""/book/.*?/(?<chapid>\d+).shtml"" title=""更新时间：(?<time>[^""]*?)"">(?<chap>[^\<]*?)</a>\s+</dd>\s+</dl>");
                // Clears the default message before results are appended.
                ViewBag.List = "";
                foreach (Match match in matches)
                {
                    ViewBag.List += @"<li><a class=""bold"" href=""/Home/Book/" + match.Groups["id"].Value + @"/"">" + match.Groups["name"]
                            .Value + @"</a><small>" + match.Groups["auth"].Value +
                            @"</small><a href=""/Home/Chapter/" + match.Groups["id"].Value + "/" +
                            match.Groups["chapid"].Value + @"/"">" + match.Groups["chap"].Value + @"</a><span class=""date"">" +
                            match.Groups["time"].Value + @"</span></li>";
                }
                //翻页
                Match pager = Utils.RegexMatch(html,@"<DIV class=pages>此类共(?<record>\d+)部小说，每页(?<size>\d+)部，当前第(?<curr>\d+)/(?<page>\d+)页 <br>");
                int RecordCount = Utils.ToInt32(pager.Groups["record"].Value);
                int PageSize = Utils.ToInt32(pager.Groups["size"].Value);
                int PageCurr = Utils.ToInt32(pager.Groups["curr"].Value);
                int PageCount = Utils.ToInt32(pager.Groups["page"].Value);
                // The title contains the user's search key, so it is HTML-encoded before going
                // into the pager text.
                ViewBag.Page = "<span>" + HttpUtility.HtmlEncode((string)ViewBag.Title) + " 共有" + RecordCount + "部小说，每页" + PageSize + "部，当前第" + PageCurr + "/" + PageCount + "页</span> ";
                // The key is escaped as one path segment so the pager links route back to Search
                // with the same key.
                string keyPath = PathSegment(key);
                if (page > 1)
                {
                    ViewBag.Page += @"<a href=""/Home/Search/" + keyPath + "/1/" + @""">首页</a> " +
                                     @"<a href=""/Home/Search/" + keyPath + "/" + (page - 1) + @"/"">上页</a> ";
                }
                else
                {
                    ViewBag.Page += "<span>首页</span> <span>上页</span> ";
                }
                if (page < PageCount)
                {
                    ViewBag.Page += @"<a href=""/Home/Search/" + keyPath + "/" + (page + 1) + @"/"">下页</a> " +
                                     @"<a href=""/Home/Search/" + keyPath + "/" +
                                     PageCount + @"/"">尾页</a> ";
                }
                else
                {
                    ViewBag.Page += "<span>下页</span> <span>尾页</span> ";
                }
            }
            return View();
        }

        [OutputCache(Duration=3600)]
        [HttpGet]
        public ActionResult Book(string id)
        {
            string html = Utils.GetHtml(@"http://www.kanshu.la/book/" + id + "/", "GB2312").Replace("\n", "").Replace("\r", "");
            //小说详情
            Match matchHtml = Utils.RegexMatch(html,
                                   @"<h1>《<a href=""http://www.kanshu.la/book/(?<id>[^\/]*?)/"">(?<name>[^\<]*?)</a>》</h1><div style=""text-align:center;"">小说所属分类：<a href=""/(?<cateid>[^\/]*?)/"">(?<cate>[^\<]*?)</a>&nbsp;&nbsp;作者：<a class=co_1 href=""/zz/.*?/"" title=""查看其它小说"" class=""co_1"" target=_blank>(?<auth>[^\<]*?)</a>&nbsp;&nbsp;阅读：<span id=""vhit"">loading...</span>次</div><P>(?<intro>.*?)</p><div class=""upt""><b>最新章节：<a href=""/book/.*?/(?<chapid>\d+).shtml"">(?<chap>[^\<]*?)</a>\s+更新时间：(?<chaptime>[^\<]*?)</b></div>");
            // Every info field (id, name, category, author, intro, latest chapter and its time)
            // comes from one pattern over the flattened page.
            ViewBag.Title = matchHtml.Groups["name"].Value;
            string image =
                Utils.GetImage(
                    Utils.RegexMatch(html,
                                     @"<div id=""focus_book_cont"" class=""clearfix hslice""><img src=""([^""]*?)"" alt=""").
                        Groups[1].Value);
            // Falls back to a local placeholder image when GetImage yields null or empty.
            if (string.IsNullOrEmpty(image))
                image = "/no.jpg";
            // Four-space runs are removed from the intro before it is embedded.
            ViewBag.Info = @"<div class=""info""><img src=""" + image +
                            @""" alt="""" /><p style="""">分类：<a href=""/Home/Category/" + matchHtml.Groups["cateid"].Value + @"/"">" + matchHtml.Groups["cate"].Value +
                            @"</a>&nbsp; 作者：<a href=""javascript:;"">" + matchHtml.Groups["auth"].Value +
                            @"</a><br />更新：<a href=""/Home/Chapter/" + matchHtml.Groups["id"].Value + "/" + matchHtml.Groups["chapid"].Value + @"/"">" + matchHtml.Groups["chap"].Value + @"</a> <i style=""font-weight: normal;"">" + matchHtml.Groups["chaptime"].Value + @"</i></p><p style=""margin: 3px 0 0; padding: 0px;"">" + matchHtml.Groups["intro"].Value.Replace("    ", "") + @"</p><div class=""clear"">&nbsp;</div></div>";
            //小说目录
            ViewBag.Chapters = "";
            string catalogHtml =
                Utils.RegexMatch(html, @"<div class=box1 id=book_detail>.*?</div>").Value;
            MatchCollection matches =
                Utils.RegexMatches(catalogHtml,
                                   @"<li><a href=""/book/.*?/(?<chapid>\d+).shtml"">(?<chap>[^\<]*?)</a></li>");
            foreach (Match match in matches)
            {
                // Chapter links reuse the escaped request id rather than a scraped one, paired
                // with each chapter's numeric file name.
                ViewBag.Chapters += @"<li><a href=""/Home/Chapter/" + PathSegment(id) + "/" + match.Groups["chapid"].Value + @"/ "">" +
                        match.Groups["chap"].Value + @"</a></li>";
            }
            return View();
        }

        [HttpGet]
        [OutputCache(Duration=3600)]
        public ActionResult Chapter(string id, int cid)
        {
            // Fetches the chapter page at book/{id}/{cid}.shtml; the text itself is loaded
            // separately below.
            string html = Utils.GetHtml(@"http://www.kanshu.la/book/" + id + "/" + cid + ".shtml", "GB2312").Replace("\r", "").Replace("\n","");
            Match matchHtml =
               Utils.RegexMatch(html,
                                @"<SPAN class=ksw_weizhi>您现在的位置：<A href=""http://www.kanshu.la"">看书啦</A> &gt; <A href=""http://www.kanshu.la/(?<cateid>[^\/]*?)/"">(?<cate>[^\<]*?)</A>&gt; <A href=""http://www.kanshu.la/book/.*?/"">(?<name>[^\<]*?)</A> &gt;(?<chap>[^\<]*?) </SPAN>");
            // The title is formatted as "chapter - book" from the breadcrumb match.
            ViewBag.Title = matchHtml.Groups["chap"].Value + " - " + matchHtml.Groups["name"].Value;
            string bookId = PathSegment(id);
            ViewBag.Info = "分类：<a href=\"/Home/Category/"+matchHtml.Groups["cateid"].Value+"/\">"+matchHtml.Groups["cate"].Value+"</a>&nbsp; 书名：<a href=\"/Home/Book/"+bookId+"/\">" + matchHtml.Groups["name"].Value + "</a>&nbsp; 作者："+Utils.RegexMatch(html,@"作者：<A href=""http://www.kanshu.la/zz/.*?/"" target=_blank> ([^\<]*?)</A></DIV>").Groups[1].Value;
            // The argument of the page's outputTxt("...") call is the token for the separate text
            // request that follows.
            string txt = Utils.RegexMatch(html, @"outputTxt\(""([^""]*?)""\);").Groups[1].Value;
            // The text service replies with script lines. Stripping the writeln wrapper and
            // closing "');" leaves the raw content, e.g. "document.writeln('abc');" becomes "abc".
            ViewBag.Content = Utils.GetHtml(@"http://txt.kanshu.la:88/index.php?txt=" + txt, "GB2312").Replace("document.writeln('", "").Replace("');", "");
            // The unnamed groups are numbered before the named ones. Group 1 is the whole previous
            // file name, group 2 its digits, group 3 the whole next file name, group 4 its digits,
            // and prev and next come after those.
            Match matchPageNav =
                Utils.RegexMatch(html,
                                 @"<DIV class=cz_bar><SPAN>(?<prev>[^\<]*?)</SPAN>\s+<A id=a_01 href=""/book/.*?/((\d+).shtml)?"">上一章 </A>\s+<A id=a_02 href=""http://www.kanshu.la/book/.*?/"">回目录</A>\s+<A id=a_03 href=""/book/.*?/((\d+).shtml)?"">下一章</A>\s+<SPAN>(?<next>[^\<]*?)</SPAN> </DIV>");
            // An empty group 2 or 4 means that the link ends at the book folder, as at the first
            // or last chapter. The button then falls back to the book's catalog page instead of a
            // chapter.
            ViewBag.Link = "<span>" + matchPageNav.Groups["prev"].Value + "</span> <a href=\"/Home/" +(string.IsNullOrEmpty(matchPageNav.Groups[2].Value.Trim()) ? "Book/"+bookId+"/" : "Chapter/"+bookId+"/" + matchPageNav.Groups[2].Value.Trim() + "/")+"\">上章</a> <a href=\"/Home/Book/"+bookId+"/\">书目</a> <a href=\"/Home/" +(string.IsNullOrEmpty(matchPageNav.Groups[4].Value.Trim()) ? "Book/"+bookId+"/" : "Chapter/"+bookId+"/" + matchPageNav.Groups[4].Value.Trim() + "/")+"\">下章</a> <span>" + matchPageNav.Groups["next"].Value + "</span>";
            return View();
        }

        private static string PathSegment(string value)
        {
            // Null and empty both become "", and anything else is percent-escaped. For example,
            // "a/b" becomes "a%2Fb", so a slash cannot add a route segment.
            return string.IsNullOrEmpty(value) ? (value ?? "") : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Renders the error view with no caching attribute, unlike the other actions.
        /// </summary>
        public ActionResult Error()
        {
            return View();
        }
    }
}
