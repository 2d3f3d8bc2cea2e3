// Stand-in of the game server for this project: a small HTTP/1.1 server on a TcpListener (GET, one
// request per connection) for the .php endpoints the client names. Handlers are mapped by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class HttpRequest
    {
        public string Method { get; internal set; }
        /// <summary>The path without the query string, e.g. "/api/bulletin.php".</summary>
        public string Path { get; internal set; }
        /// <summary>The request target as sent, with its query string.</summary>
        public string Target { get; internal set; }
        /// <summary>Query parameters, decoded; a repeated name keeps its last value.</summary>
        public IReadOnlyDictionary<string, string> Query { get; internal set; }

        public string Get(string name) => Query.TryGetValue(name, out var v) ? v : null;
    }

    public class HttpResponse
    {
        public int Status { get; set; } = 200;
        public string ContentType { get; set; } = "application/json; charset=utf-8";
        public string Body { get; set; } = "";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        public static HttpResponse Json(object value, int status = 200) => new HttpResponse { Status = status, Body = JsonSerializer.Serialize(value, JsonOptions) };
    }

    public class HttpEndpoints
    {
        private readonly Dictionary<string, Func<HttpRequest, HttpResponse>> routes = new Dictionary<string, Func<HttpRequest, HttpResponse>>(StringComparer.OrdinalIgnoreCase);
        private readonly Action<string> log;
        private TcpListener listener;

        public HttpEndpoints(Action<string> log) { this.log = log; }

        public int Port { get; private set; }

        /// <summary>Maps a path (e.g. "/api/bulletin.php"); the handler runs on a pool thread.</summary>
        public void Map(string path, Func<HttpRequest, HttpResponse> handler)
        {
            lock (routes) routes[path] = handler;
        }

        internal void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer HTTP" }.Start();
        }

        internal void Stop()
        {
            try { listener?.Stop(); } catch { }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // stopped
                Task.Run(() => Serve(c));
            }
        }

        private void Serve(TcpClient c)
        {
            using (c)
            {
                try
                {
                    c.ReceiveTimeout = 10000;
                    var stream = c.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII, false);
                    string requestLine = reader.ReadLine();
                    if (string.IsNullOrEmpty(requestLine)) return;
                    int contentLength = 0;
                    string header;
                    while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                    {
                        int colon = header.IndexOf(':');
                        if (colon > 0 && header.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                            int.TryParse(header.Substring(colon + 1).Trim(), out contentLength);
                    }
                    if (contentLength > 0) reader.ReadBlock(new char[Math.Min(contentLength, 1 << 20)], 0, Math.Min(contentLength, 1 << 20));

                    var response = Answer(requestLine);
                    log("HTTP " + requestLine + " -> " + response.Status);
                    var body = Encoding.UTF8.GetBytes(response.Body ?? "");
                    var head = "HTTP/1.1 " + response.Status + " " + Reason(response.Status) + "\r\n"
                        + "Content-Type: " + response.ContentType + "\r\n"
                        + "Content-Length: " + body.Length + "\r\n"
                        + "Access-Control-Allow-Origin: *\r\n"
                        + "Cache-Control: no-cache\r\n"
                        + "Connection: close\r\n\r\n";
                    var headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    if (!requestLine.StartsWith("HEAD ", StringComparison.Ordinal)) stream.Write(body, 0, body.Length);
                    stream.Flush();
                    c.Client.Shutdown(SocketShutdown.Send);
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            }
        }

        private HttpResponse Answer(string requestLine)
        {
            var parts = requestLine.Split(' ');
            if (parts.Length < 2) return new HttpResponse { Status = 400, ContentType = "text/plain", Body = "bad request" };
            var req = new HttpRequest { Method = parts[0], Target = parts[1] };
            string target = parts[1];
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                target = new Uri(target).PathAndQuery; // absolute form, as a proxy request would send it
            int q = target.IndexOf('?');
            req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            req.Query = ParseQuery(q < 0 ? "" : target.Substring(q + 1));

            if (req.Method != "GET" && req.Method != "HEAD" && req.Method != "POST")
                return new HttpResponse { Status = 405, ContentType = "text/plain", Body = "method not allowed" };
            Func<HttpRequest, HttpResponse> handler;
            lock (routes) routes.TryGetValue(req.Path, out handler);
            if (handler == null) return new HttpResponse { Status = 404, ContentType = "text/plain", Body = "not found: " + req.Path };
            try { return handler(req); }
            catch (Exception e)
            {
                log("HTTP handler for " + req.Path + " failed: " + e);
                return new HttpResponse { Status = 500, ContentType = "text/plain", Body = "server error" };
            }
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var d = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
                d[Decode(k)] = Decode(v);
            }
            return d;
        }

        private static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        private static string Reason(int status) => status switch
        {
            200 => "OK", 400 => "Bad Request", 404 => "Not Found", 405 => "Method Not Allowed", 500 => "Internal Server Error", _ => "Status",
        };
    }
}
