// Stand-in for xsp4, the Mono ASP.NET web server. Debian's mono-xsp4 4.2 does not start under
// Mono 6.8 (its TLS code needs types that Mono.Security no longer has), so this small host takes
// its place with the same options: --root, --address, --port, --nonstop. HttpListener takes the
// requests in the main domain and hands each one to the ASP.NET application's domain through
// System.Web.Hosting; when ASP.NET restarts the application, a new domain is started.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace XspHost
{
    /// <summary>
    /// One request and, once processed, its response; copied between the two domains.
    /// </summary>
    [Serializable]
    public class Exchange
    {
        public string Method, RawUrl, RemoteAddress, LocalAddress;
        public int LocalPort;
        public string[][] Headers;
        public byte[] Body;
        public int Status = 200;
        public string StatusText = "OK";
        public List<string[]> ResponseHeaders = new List<string[]>();
        public byte[] ResponseBody;
    }

    public class Host : MarshalByRefObject
    {
        private static Host _host;
        private static readonly object Lock = new object();
        private static string _root;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Runs in the application's domain.
        /// </summary>
        public Exchange Process(Exchange exchange)
        {
            var request = new Request(exchange);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            exchange.ResponseBody = request.Output.ToArray();
            return exchange;
        }

        private static Host Current(Host failed)
        {
            lock (Lock)
            {
                if (_host == null || _host == failed)
                {
                    // The application's domain loads this host from the site's bin folder.
                    Directory.CreateDirectory(Path.Combine(_root, "bin"));
                    File.Copy(typeof(Host).Assembly.Location, Path.Combine(_root, "bin", "XspHost.exe"), true);
                    _host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", _root);
                }
                return _host;
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            var exchange = new Exchange
            {
                Method = context.Request.HttpMethod,
                RawUrl = context.Request.RawUrl,
                RemoteAddress = context.Request.RemoteEndPoint.Address.ToString(),
                LocalAddress = context.Request.LocalEndPoint.Address.ToString(),
                LocalPort = context.Request.LocalEndPoint.Port
            };
            var headers = context.Request.Headers;
            exchange.Headers = new string[headers.Count][];
            for (int i = 0; i < headers.Count; i++) exchange.Headers[i] = new[] { headers.GetKey(i), headers[i] };
            using (var body = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(body);
                exchange.Body = body.ToArray();
            }

            Host host = Current(null);
            Exchange answer;
            try
            {
                answer = host.Process(exchange);
            }
            catch (AppDomainUnloadedException)
            {
                // ASP.NET restarted the application (recompiles, changed files): start it again.
                answer = Current(host).Process(exchange);
            }

            context.Response.StatusCode = answer.Status;
            context.Response.StatusDescription = answer.StatusText;
            foreach (string[] h in answer.ResponseHeaders)
            {
                if (h[0] != "Content-Length" && h[0] != "Transfer-Encoding" && h[0] != "Connection") context.Response.AppendHeader(h[0], h[1]);
            }
            context.Response.ContentLength64 = answer.ResponseBody.Length;
            context.Response.OutputStream.Write(answer.ResponseBody, 0, answer.ResponseBody.Length);
            context.Response.Close();
        }

        public static int Main(string[] args)
        {
            string root = ".", address = "0.0.0.0", port = "8080";
            // --nonstop, like any option not matched here, is skipped, and the host always runs
            // until its process ends. xsp4 without --nonstop stops when Return is pressed.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--root") root = args[++i];
                else if (args[i] == "--address") address = args[++i];
                else if (args[i] == "--port") port = args[++i];
            }
            _root = Path.GetFullPath(root);
            Current(null);
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", address == "0.0.0.0" ? "+" : address, port));
            listener.Start();
            Console.WriteLine("Listening on {0}:{1}, root {2}", address, port, _root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        Serve(context);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        try { context.Response.Abort(); } catch (Exception) { }
                    }
                });
            }
        }
    }

    /// <summary>
    /// One request as ASP.NET sees it.
    /// </summary>
    public class Request : SimpleWorkerRequest
    {
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public readonly MemoryStream Output = new MemoryStream();
        private readonly Exchange _exchange;
        private readonly string _path;
        private readonly string _query;
        private int _read;

        public Request(Exchange exchange) : base("", "", null)
        {
            _exchange = exchange;
            string raw = exchange.RawUrl;
            int q = raw.IndexOf('?');
            _path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
            _query = q < 0 ? "" : raw.Substring(q + 1);
            // A folder is answered by its default page, as xsp4 does.
            if (_path.EndsWith("/"))
            {
                foreach (string page in new[] { "index.aspx", "default.aspx", "index.html" })
                {
                    if (File.Exists(Path.Combine(HttpRuntime.AppDomainAppPath, _path.TrimStart('/') + page)))
                    {
                        _path += page;
                        break;
                    }
                }
            }
        }

        private string Header(string name)
        {
            foreach (string[] h in _exchange.Headers)
            {
                if (string.Equals(h[0], name, StringComparison.OrdinalIgnoreCase)) return h[1];
            }
            return null;
        }

        public override string GetUriPath() { return _path; }
        public override string GetFilePath() { return _path; }
        public override string GetFilePathTranslated() { return HostingEnvironment.MapPath(_path); }
        /// <summary>
        /// Path info is never split off, so a URL such as /page.aspx/extra is taken whole as the
        /// file path. xsp4 passes the part after the page to ASP.NET as PathInfo.
        /// </summary>
        public override string GetPathInfo() { return ""; }
        public override string GetQueryString() { return _query; }
        public override string GetRawUrl() { return _query == "" ? _path : _path + "?" + _query; }
        public override string GetHttpVerbName() { return _exchange.Method; }
        public override string GetHttpVersion() { return "HTTP/1.1"; }
        public override string GetRemoteAddress() { return _exchange.RemoteAddress; }
        public override string GetLocalAddress() { return _exchange.LocalAddress; }
        public override int GetLocalPort() { return _exchange.LocalPort; }
        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }
        public override string[][] GetUnknownRequestHeaders() { return _exchange.Headers; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override byte[] GetPreloadedEntityBody() { return _exchange.Body; }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            int n = Math.Min(size, _exchange.Body.Length - _read);
            Array.Copy(_exchange.Body, _read, buffer, 0, n);
            _read += n;
            return n;
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _exchange.Status = statusCode;
            _exchange.StatusText = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
        public override void SendUnknownResponseHeader(string name, string value) { _exchange.ResponseHeaders.Add(new[] { name, value }); }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Position = offset;
                var buffer = new byte[length];
                int read = file.Read(buffer, 0, buffer.Length);
                Output.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Nothing is sent on flush: the whole response is held in Output and reaches the client
        /// only after EndOfRequest. Under xsp4, flushed output is sent as the page runs.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
