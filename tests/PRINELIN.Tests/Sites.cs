using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace PRINELIN.Tests
{
    /// <summary>
    /// Starts the programs the README's way on free ports: the SQL Server stand-in and the shop
    /// site under the xsp4 stand-in (on a copy of 004's web root, whose web.config names the stand-in's port).
    /// </summary>
    public class ShopSite : IDisposable
    {
        public static readonly string Repo = FindRepo();
        public static readonly string Xsp = Path.Combine(Repo, "stubs", "Xsp", "xsp4");
        public readonly string Root;
        public readonly string ConnectionString;
        public readonly string Url;
        private readonly string _temp;
        private readonly Process _db;
        private readonly Process _web;

        public ShopSite()
        {
            _temp = Path.Combine(Path.GetTempPath(), "shop-tests-" + Guid.NewGuid().ToString("N"));
            Root = Path.Combine(_temp, "web");
            CopyDir(Path.Combine(Repo, "004_PRINELINWeb", "src"), Root);

            int dbPort = FreePort();
            _db = StartStub("SqlServer", dbPort, " \"" + Path.Combine(_temp, "shop.db") + "\"");
            ConnectionString = string.Format("Data Source=127.0.0.1,{0};Initial Catalog=shop;User ID=sa;Password=shop;", dbPort);
            _web = StartWeb(Root, "127.0.0.1,14330", "127.0.0.1," + dbPort, out Url);
        }

        /// <summary>
        /// A browser of its own: cookies kept, redirects not followed.
        /// </summary>
        public HttpClient Browser()
        {
            var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false, UseProxy = false };
            return new HttpClient(handler) { BaseAddress = new Uri(Url), Timeout = TimeSpan.FromMinutes(3) };
        }

        /// <summary>
        /// A browser signed in to the back office.
        /// </summary>
        public HttpClient Admin(string username = "admin", string password = "admin888")
        {
            var browser = Browser();
            var answer = browser.PostAsync("/Admin/Login.aspx", Form("username", username, "password", password)).Result;
            Assert.Equal(HttpStatusCode.Found, answer.StatusCode);
            return browser;
        }

        // The templates are built once: each rebuild rewrites the pages, and after enough
        // recompiles ASP.NET restarts the application, which empties the caches under test.
        private bool _built;

        /// <summary>
        /// Builds the templates as an administrator, then gives an anonymous phone browser.
        /// </summary>
        public HttpClient Phone()
        {
            if (!_built) Assert.Equal(HttpStatusCode.OK, Admin().GetAsync("/Admin/Page/Analyze.aspx").Result.StatusCode);
            _built = true;
            var phone = Browser();
            phone.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (iPhone; CPU iPhone OS 16_0 like Mac OS X) Mobile/15E148");
            return phone;
        }

        /// <summary>
        /// The page's __VIEWSTATE, or null when it has none.
        /// </summary>
        public static string ViewState(HttpClient browser, string url)
        {
            Match m = Regex.Match(browser.GetStringAsync(url).Result, "id=\"__VIEWSTATE\" value=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        public static FormUrlEncodedContent Form(params string[] pairs)
        {
            var values = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            for (int i = 0; i < pairs.Length; i += 2)
                values.Add(new System.Collections.Generic.KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            return new FormUrlEncodedContent(values);
        }

        /// <summary>
        /// Posts a page's form as a browser does: it opens the page and sends its hidden ASP.NET
        /// fields along with the given ones. Answers the page, often the script that Utils.ShowInfo writes.
        /// </summary>
        public static string Submit(HttpClient browser, string url, params string[] fields)
        {
            var pairs = new List<string>();
            foreach (Match m in Regex.Matches(browser.GetStringAsync(url).Result, "<input type=\"hidden\" name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\""))
            {
                pairs.Add(m.Groups[1].Value);
                pairs.Add(WebUtility.HtmlDecode(m.Groups[2].Value));
            }
            pairs.AddRange(fields);
            var answer = browser.PostAsync(url, Form(pairs.ToArray())).Result;
            Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
            return answer.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The values as the parameters @p0, @p1, ...
        /// </summary>
        public static SqlParameter[] Params(object[] values)
        {
            return values.Select((v, i) => new SqlParameter("@p" + i, v)).ToArray();
        }

        /// <summary>
        /// Runs an INSERT whose values are @p0, @p1, ... and answers the new row's id.
        /// </summary>
        public int Insert(string sql, params object[] values)
        {
            return Id(sql + "; SELECT @@IDENTITY", values);
        }

        /// <summary>
        /// The query's first value as a number; its values are @p0, @p1, ...
        /// </summary>
        public int Id(string sql, params object[] values)
        {
            return Convert.ToInt32(Scalar(sql, Params(values)));
        }

        public DataTable Query(string sql, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            using (var adapter = new SqlDataAdapter(cmd))
            {
                cmd.Parameters.AddRange(parms);
                var dt = new DataTable();
                adapter.Fill(dt);
                return dt;
            }
        }

        public object Scalar(string sql, params SqlParameter[] parms)
        {
            using (var conn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                cmd.Parameters.AddRange(parms);
                return cmd.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Stop(_web);
            Stop(_db);
            try { Directory.Delete(_temp, true); } catch (IOException) { }
        }

        /// <summary>
        /// Starts a stand-in from stubs/ the README's way and waits until it listens.
        /// </summary>
        internal static Process StartStub(string name, int port, string moreArgs)
        {
            var p = Start("dotnet", string.Format("run --no-build --project \"{0}\" -- {1}{2}", Path.Combine(Repo, "stubs", name), port, moreArgs), Repo);
            WaitForPort(port);
            return p;
        }

        /// <summary>
        /// Points the copied web root's web.config at the stand-in's port, then serves the root with
        /// the xsp4 stand-in on a free port.
        /// </summary>
        internal static Process StartWeb(string root, string setting, string value, out string url)
        {
            string config = Path.Combine(root, "web.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace(setting, value));
            int port = FreePort();
            var p = Start(Xsp, string.Format("--root \"{0}\" --address 127.0.0.1 --port {1} --nonstop", root, port), root);
            WaitForPort(port);
            url = "http://127.0.0.1:" + port;
            return p;
        }

        internal static Process Start(string file, string args, string dir)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            var p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        internal static void Stop(Process p)
        {
            try { if (!p.HasExited) { Process.Start("pkill", "-TERM -P " + p.Id).WaitForExit(); p.Kill(); } } catch (InvalidOperationException) { }
        }

        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        internal static void WaitForPort(int port)
        {
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }
            throw new TimeoutException("nothing listens on port " + port);
        }

        internal static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
        }

        private static string FindRepo()
        {
            string dir = Path.GetDirectoryName(typeof(ShopSite).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "PRINELIN.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    /// <summary>
    /// Starts the novel site stand-in and the Books site (on a copy of its web root, whose
    /// web.config names the stand-in as its proxy) on free ports.
    /// </summary>
    public class BooksSite : IDisposable
    {
        public readonly string Url;
        private readonly string _temp;
        private readonly Process _novels;
        private readonly Process _web;

        public BooksSite()
        {
            _temp = Path.Combine(Path.GetTempPath(), "books-tests-" + Guid.NewGuid().ToString("N"));
            string root = Path.Combine(_temp, "web");
            ShopSite.CopyDir(Path.Combine(ShopSite.Repo, "001_BooksControllers", "src"), root);

            int novelPort = ShopSite.FreePort();
            _novels = ShopSite.StartStub("NovelSite", novelPort, "");
            _web = ShopSite.StartWeb(root, "http://127.0.0.1:8082", "http://127.0.0.1:" + novelPort, out Url);
        }

        public string Get(string path)
        {
            using (var client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromMinutes(3) })
            {
                return client.GetStringAsync(Url + path).Result;
            }
        }

        public void Dispose()
        {
            ShopSite.Stop(_web);
            ShopSite.Stop(_novels);
            try { Directory.Delete(_temp, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("shop")]
    public class ShopCollection : ICollectionFixture<ShopSite> { }
}
