// Stand-in for the remote novel site that 001_BooksControllers reads: www.kanshu.la (pages),
// txt.kanshu.la:88 (chapter text) and img.kanshu.la:88 (images). It is not the real site.
// Books names it as its HTTP proxy, so requests arrive as "GET http://host/path HTTP/1.1" (or with a
// Host header). Pages are generated from data.json, GB2312-encoded, in the HTML shapes that
// HomeController's regular expressions read: the home page's "hot" block and update table, category and
// search lists with a "pages" pager, a book's "focus_book_cont" head and chapter list, a chapter's
// position bar and prev/next bar, and the chapter text as document.writeln lines.
// Start: dotnet run --project stubs/NovelSite -- <port>   (listens on 127.0.0.1)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace NovelSite
{
    public class Chapter { public int Id { get; set; } public string Title { get; set; } public string Time { get; set; } public List<string> Text { get; set; } = new(); }
    public class Book
    {
        public int Id { get; set; } public int Cate { get; set; } public string Name { get; set; } public string Author { get; set; }
        public bool Hot { get; set; } public string Intro { get; set; } public List<Chapter> Chapters { get; set; } = new();
        public Chapter Last => Chapters[^1];
    }
    public class Category { public int Id { get; set; } public string Name { get; set; } }
    public class Data { public int PageSize { get; set; } = 3; public List<Category> Categories { get; set; } = new(); public List<Book> Books { get; set; } = new(); }

    public static class Program
    {
        static Data data;
        static Encoding gb;
        // A 1x1 transparent GIF: the one placeholder image for every img.kanshu.la:88 address.
        static readonly byte[] Blank = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");

        public static void Main(string[] args)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            gb = Encoding.GetEncoding("GB2312");
            int port = args.Length > 0 ? int.Parse(args[0]) : 8082;
            data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("NovelSite stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    string line = ReadLine(stream), host = null;
                    if (string.IsNullOrEmpty(line)) return;
                    for (string h; !string.IsNullOrEmpty(h = ReadLine(stream));)
                        if (h.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = h.Substring(5).Trim();
                    string target = line.Split(' ')[1];
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        int slash = target.IndexOf('/', 7);
                        host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
                        target = slash < 0 ? "/" : target.Substring(slash);
                    }
                    string name = (host ?? "").Split(':')[0].ToLowerInvariant();
                    var (status, type, body) = Route(name, target);
                    Console.WriteLine(status + " " + name + target);
                    var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") +
                        "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head);
                    stream.Write(body);
                }
                catch (IOException) { }
            }
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            for (int b; (b = s.ReadByte()) >= 0 && b != '\n';)
                if (b != '\r') sb.Append((char)b);
            return sb.ToString();
        }

        static (int, string, byte[]) Route(string host, string target)
        {
            string path = target.Split('?')[0];
            string query = target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : "";
            if (host == "img.kanshu.la") return (200, "image/gif", Blank);
            string text = host == "txt.kanshu.la" ? (path == "/index.php" ? Txt(query) : null) : Page(path);
            return text == null
                ? (404, "text/html; charset=gb2312", gb.GetBytes(Shell("404", "<p>页面不存在</p>")))
                : (200, "text/html; charset=gb2312", gb.GetBytes(text));
        }

        // www.kanshu.la pages; null means 404.
        static string Page(string path)
        {
            string[] p = path.Trim('/').Split('/');
            if (p.Length == 1 && p[0] == "") return Home();
            if (p.Length == 2 && int.TryParse(p[0], out int cid) && p[1].StartsWith("index") && p[1].EndsWith(".shtml"))
            {
                string n = p[1].Substring(5, p[1].Length - 11);
                if (n == "") return CategoryPage(cid, 1);
                return int.TryParse(n, out int page) && page > 1 ? CategoryPage(cid, page) : null;
            }
            if (p.Length == 3 && p[0] == "so" && p[2].EndsWith(".shtml") && int.TryParse(p[2][..^6], out int sp))
                return SearchPage(gb.GetString(WebUtility.UrlDecodeToBytes(Encoding.ASCII.GetBytes(p[1]), 0, p[1].Length)), sp);
            if (p[0] == "book" && p.Length >= 2 && int.TryParse(p[1], out int bid))
            {
                var book = data.Books.FirstOrDefault(b => b.Id == bid);
                if (book == null) return null;
                if (p.Length == 2) return BookPage(book);
                if (p.Length == 3 && p[2].EndsWith(".shtml") && int.TryParse(p[2][..^6], out int chid))
                    return ChapterPage(book, chid);
            }
            return null;
        }

        static string Shell(string title, string body) =>
            "<html>\r\n<head>\r\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\" />\r\n<title>" + title +
            "</title>\r\n</head>\r\n<body>\r\n" + body + "\r\n</body>\r\n</html>\r\n";

        static string CateName(int id) => data.Categories.FirstOrDefault(c => c.Id == id)?.Name ?? "";
        static string Cover(Book b) => "http://img.kanshu.la:88/cover/" + b.Id + ".jpg";

        static string Home()
        {
            var sb = new StringBuilder("<div class=\"hot\">\r\n");
            foreach (var b in data.Books.Where(b => b.Hot))
                sb.Append("<dl> <dt><a href=\"/book/" + b.Id + "/\" target=\"_blank\"><img src=\"" + Cover(b) + "\" alt=\"" + b.Name +
                          "\" /></a></dt>\r\n<dd><p>" + b.Intro + "</p>\r\n<p>作者：<a href=\"/zz/" + b.Id + "/\" target=\"_blank\" >" + b.Author +
                          "</a></p></dd>\r\n</dl>\r\n");
            sb.Append("</div>\r\n<table width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"4\">\r\n" +
                      "<tr> <th>分类</th> <th>书名</th> <th>最新章节</th> <th>作者</th> <th>更新时间</th> </tr>\r\n");
            foreach (var b in data.Books.OrderByDescending(b => b.Last.Time))
                sb.Append("<tr> <td>" + CateName(b.Cate) + "</td> <td><p class=\"txtLeft\"><a href=\"/book/" + b.Id + "/\">" + b.Name +
                          "</a></p></td> <td><p class=\"txtLeft\"><a href=\"/book/" + b.Id + "/" + b.Last.Id + ".shtml\" target=\"_blank\">" +
                          b.Last.Title + "</a></p></td> <td align=\"left\"><p class=\"txtLeft\"><a href=\"/zz/" + b.Id + "/\" target=\"_blank\">" +
                          b.Author + "</a></p></td> <td>" + b.Last.Time + "</td> </tr>\r\n");
            sb.Append("</table>");
            return Shell("看书啦", sb.ToString());
        }

        // The list and pager shared by category and search pages; null when the page is out of range.
        static string Listing(List<Book> books, int page, Func<int, string> link, Func<string, string> mark)
        {
            int size = data.PageSize, count = (books.Count + size - 1) / size;
            if (page < 1 || page > count) return null;
            var sb = new StringBuilder("<div class=\"classleft\">\r\n");
            foreach (var b in books.Skip((page - 1) * size).Take(size))
                sb.Append("<dl> <dt><a href=\"http://www.kanshu.la/book/" + b.Id + "/\"><img src=\"" + Cover(b) + "\" alt=\"" + b.Name +
                          "\" onerror=\"src='http://img.kanshu.la:88/no.jpg'\"/></a></dt>\r\n <dd> <p class=\"name\">《<a href=\"/book/" + b.Id + "/\">" +
                          mark(b.Name) + "</a>》</p> 作者：<a href=\"/zz/" + b.Id + "/\" target=\"_blank\">" + mark(b.Author) +
                          "</a><br>最新：<a href=\"/book/" + b.Id + "/" + b.Last.Id + ".shtml\" title=\"更新时间：" + b.Last.Time + "\">" +
                          b.Last.Title + "</a> </dd> </dl>\r\n");
            sb.Append("</div>\r\n<DIV class=pages>此类共" + books.Count + "部小说，每页" + size + "部，当前第" + page + "/" + count + "页 <br>");
            sb.Append(page > 1 ? "<a href=\"" + link(1) + "\">首页</a> <a href=\"" + link(page - 1) + "\">上一页</a> " : "");
            sb.Append(page < count ? "<a href=\"" + link(page + 1) + "\">下一页</a> <a href=\"" + link(count) + "\">尾页</a>" : "");
            return sb.Append("</DIV>").ToString();
        }

        static string CategoryPage(int id, int page)
        {
            string name = CateName(id);
            if (name == "") return null;
            string list = Listing(data.Books.Where(b => b.Cate == id).ToList(), page,
                n => "/" + id + "/index" + (n == 1 ? "" : n.ToString()) + ".shtml", s => s);
            return list == null ? null : Shell(name + "_看书啦", list);
        }

        static string SearchPage(string key, int page)
        {
            key = key.Trim();
            var hits = key == "" ? new List<Book>() : data.Books.Where(b => b.Name.Contains(key) || b.Author.Contains(key)).ToList();
            string enc = string.Concat(gb.GetBytes(key).Select(c => c < 128 && char.IsLetterOrDigit((char)c) ? ((char)c).ToString() : "%" + c.ToString("x2")));
            string list = Listing(hits, page, n => "/so/" + enc + "/" + n + ".shtml",
                s => s.Replace(key, "<font color=red>" + key + "</font>"));
            return Shell(key + "_搜索结果_看书啦",
                list ?? "<div class=\"classleft\">\r\n<p>没有搜索到您要找的内容！</p>\r\n</div>");
        }

        static string BookPage(Book b)
        {
            var sb = new StringBuilder("<div id=\"focus_book_cont\" class=\"clearfix hslice\"><img src=\"" + Cover(b) + "\" alt=\"" + b.Name + "\" />\r\n");
            sb.Append("<h1>《<a href=\"http://www.kanshu.la/book/" + b.Id + "/\">" + b.Name + "</a>》</h1><div style=\"text-align:center;\">小说所属分类：<a href=\"/" +
                      b.Cate + "/\">" + CateName(b.Cate) + "</a>&nbsp;&nbsp;作者：<a class=co_1 href=\"/zz/" + b.Id +
                      "/\" title=\"查看其它小说\" class=\"co_1\" target=_blank>" + b.Author +
                      "</a>&nbsp;&nbsp;阅读：<span id=\"vhit\">loading...</span>次</div><P>" + b.Intro +
                      "</p><div class=\"upt\"><b>最新章节：<a href=\"/book/" + b.Id + "/" + b.Last.Id + ".shtml\">" + b.Last.Title +
                      "</a> 更新时间：" + b.Last.Time + "</b></div>\r\n</div>\r\n<div class=box1 id=book_detail>\r\n");
            foreach (var c in b.Chapters)
                sb.Append("<li><a href=\"/book/" + b.Id + "/" + c.Id + ".shtml\">" + c.Title + "</a></li>\r\n");
            sb.Append("</div>");
            return Shell(b.Name + "_看书啦", sb.ToString());
        }

        static string ChapterPage(Book b, int chapterId)
        {
            int i = b.Chapters.FindIndex(c => c.Id == chapterId);
            if (i < 0) return null;
            var c = b.Chapters[i];
            var prev = i > 0 ? b.Chapters[i - 1] : null;
            var next = i + 1 < b.Chapters.Count ? b.Chapters[i + 1] : null;
            string body =
                "<SPAN class=ksw_weizhi>您现在的位置：<A href=\"http://www.kanshu.la\">看书啦</A> &gt; <A href=\"http://www.kanshu.la/" + b.Cate + "/\">" +
                CateName(b.Cate) + "</A>&gt; <A href=\"http://www.kanshu.la/book/" + b.Id + "/\">" + b.Name + "</A> &gt;" + c.Title + " </SPAN>\r\n" +
                "<DIV class=author>作者：<A href=\"http://www.kanshu.la/zz/" + b.Id + "/\" target=_blank> " + b.Author + "</A></DIV>\r\n" +
                "<DIV id=content><script type=\"text/javascript\">outputTxt(\"" + b.Id + "_" + c.Id + "\");</script></DIV>\r\n" +
                "<DIV class=cz_bar><SPAN>" + (prev?.Title ?? "已是第一章") + "</SPAN> <A id=a_01 href=\"/book/" + b.Id + "/" + (prev == null ? "" : prev.Id + ".shtml") +
                "\">上一章 </A> <A id=a_02 href=\"http://www.kanshu.la/book/" + b.Id + "/\">回目录</A> <A id=a_03 href=\"/book/" + b.Id + "/" +
                (next == null ? "" : next.Id + ".shtml") + "\">下一章</A> <SPAN>" + (next?.Title ?? "已是最后一章") + "</SPAN> </DIV>";
            return Shell(c.Title + "_" + b.Name + "_看书啦", body);
        }

        // txt.kanshu.la:88/index.php?txt={book}_{chapter}
        static string Txt(string query)
        {
            string key = query.Split('&').Select(q => q.Split('=')).Where(q => q[0] == "txt" && q.Length > 1).Select(q => q[1]).FirstOrDefault() ?? "";
            string[] k = key.Split('_');
            var b = k.Length == 2 ? data.Books.FirstOrDefault(x => x.Id.ToString() == k[0]) : null;
            var c = b?.Chapters.FirstOrDefault(x => x.Id.ToString() == k[1]);
            if (c == null) return null;
            return string.Concat(c.Text.Select(t => "document.writeln('&nbsp;&nbsp;&nbsp;&nbsp;" + t.Replace("\\", "\\\\").Replace("'", "\\'") + "<br/><br/>');\r\n"));
        }
    }
}
