// Stand-in for xsp4, the Mono ASP.NET web server. Debian's mono-xsp4 4.2 does not start under
// Mono 6.8 (its TLS code needs types that Mono.Security no longer has), so this small host takes
// its place with the same options: --root, --address, --port, --nonstop. It serves one ASP.NET
// application through System.Web.Hosting and HttpListener.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace XspHost
{
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Listen(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        HttpRuntime.ProcessRequest(new Request(context));
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        try { context.Response.Abort(); } catch (Exception) { }
                    }
                });
            }
        }

        public static int Main(string[] args)
        {
            string root = ".", address = "0.0.0.0", port = "8080";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--root") root = args[++i];
                else if (args[i] == "--address") address = args[++i];
                else if (args[i] == "--port") port = args[++i];
            }
            root = Path.GetFullPath(root);
            // The application's domain loads this host from the site's bin folder.
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            File.Copy(typeof(Host).Assembly.Location, Path.Combine(root, "bin", "XspHost.exe"), true);
            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
            string prefix = string.Format("http://{0}:{1}/", address == "0.0.0.0" ? "+" : address, port);
            Console.WriteLine("Listening on {0}, root {1}", prefix, root);
            host.Listen(prefix);
            return 0;
        }
    }

    /// <summary>
    /// One HTTP request handed from HttpListener to ASP.NET.
    /// </summary>
    public class Request : SimpleWorkerRequest
    {
        private readonly HttpListenerContext _context;
        private readonly string _path;
        private readonly string _query;

        public Request(HttpListenerContext context) : base("", "", null)
        {
            _context = context;
            string raw = context.Request.RawUrl;
            int q = raw.IndexOf('?');
            _path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
            _query = q < 0 ? "" : raw.Substring(q + 1);
        }

        public override string GetUriPath() { return _path; }
        public override string GetFilePath() { return _path; }
        public override string GetFilePathTranslated() { return HostingEnvironment.MapPath(_path); }
        public override string GetPathInfo() { return ""; }
        public override string GetQueryString() { return _query; }
        public override string GetRawUrl() { return _context.Request.RawUrl; }
        public override string GetHttpVerbName() { return _context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/1.1"; }
        public override string GetRemoteAddress() { return _context.Request.RemoteEndPoint.Address.ToString(); }
        public override string GetLocalAddress() { return _context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return _context.Request.LocalEndPoint.Port; }
        public override string GetKnownRequestHeader(int index) { return _context.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return _context.Request.Headers[name]; }

        public override string[][] GetUnknownRequestHeaders()
        {
            var headers = _context.Request.Headers;
            var result = new string[headers.Count][];
            for (int i = 0; i < headers.Count; i++) result[i] = new[] { headers.GetKey(i), headers[i] };
            return result;
        }

        public override int ReadEntityBody(byte[] buffer, int size) { return _context.Request.InputStream.Read(buffer, 0, size); }
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }
        public override byte[] GetPreloadedEntityBody() { return null; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _context.Response.StatusCode = statusCode;
            _context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Content-Length") _context.Response.ContentLength64 = long.Parse(value);
            else if (name != "Transfer-Encoding" && name != "Connection") _context.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length) { _context.Response.OutputStream.Write(data, 0, length); }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Position = offset;
                var buffer = new byte[length];
                int read = file.Read(buffer, 0, buffer.Length);
                _context.Response.OutputStream.Write(buffer, 0, read);
            }
        }

        public override void FlushResponse(bool finalFlush) { _context.Response.OutputStream.Flush(); }
        public override void EndOfRequest() { _context.Response.Close(); }
    }
}
