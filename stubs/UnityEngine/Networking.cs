// Part of the stand-in of the Unity engine for this project, not the engine itself:
// UnityWebRequest and the old WWW. Each does a real HTTP GET on a background task and completes
// on the frame loop. GAMES_WEB (e.g. http://127.0.0.1:8088) replaces the scheme, host and port of
// every request URL, keeping path and query.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    internal static class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly ConcurrentQueue<(int generation, Action complete)> completions = new ConcurrentQueue<(int, Action)>();
        static int generation;

        internal static string Rewrite(string url)
        {
            var web = Environment.GetEnvironmentVariable("GAMES_WEB");
            if (string.IsNullOrEmpty(web) || !Uri.TryCreate(url, UriKind.Absolute, out var u)) return url;
            var target = new Uri(web);
            return new UriBuilder(u) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri.AbsoluteUri;
        }

        /// <summary>GETs url; complete(body, bytes, error) runs on the frame loop; error is null on success.</summary>
        internal static void Get(string url, Action<string, byte[], string> complete)
        {
            int gen = generation;
            var target = Rewrite(url);
            Task.Run(async () =>
            {
                string text = "", error = null;
                byte[] data = new byte[0];
                try
                {
                    using var response = await client.GetAsync(target);
                    data = await response.Content.ReadAsByteArrayAsync();
                    text = System.Text.Encoding.UTF8.GetString(data);
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (TaskCanceledException) { error = "Request timeout"; }
                catch (HttpRequestException) { error = "Cannot connect to destination host"; }
                catch (Exception e) { error = e is UriFormatException || e is InvalidOperationException ? "Malformed URL" : e.Message; }
                completions.Enqueue((gen, () => complete(text, data, error)));
            });
        }

        internal static void DrainCompletions()
        {
            while (completions.TryDequeue(out var c))
                if (c.generation == generation)
                {
                    try { c.complete(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        internal static void Clear()
        {
            generation++;
            while (completions.TryDequeue(out _)) { }
        }
    }

    /// <summary>The old web API: the GET starts at construction; a yield instruction until isDone.</summary>
    public class WWW
    {
        bool done;
        string body = "", failure;

        public WWW(string url)
        {
            this.url = url;
            Web.Get(url, (t, d, e) => { body = t; failure = e; done = true; });
        }

        public string url { get; }
        public bool isDone => done;
        public string text => body;
        /// <summary>Null on success.</summary>
        public string error => failure;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal bool done;
        internal string body = "";

        /// <summary>True once the body has come; as in the engine, never after a connection error.</summary>
        public bool isDone => done;
        public string text => body;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        bool done;
        string failure;
        readonly DownloadHandler handler = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Web.Get(url, (t, d, e) =>
            {
                handler.body = t;
                handler.done = e == null || e.StartsWith("HTTP/");
                failure = e;
                done = true;
                op.done = true;
            });
            return op;
        }

        public bool isDone => done;
        /// <summary>Null on success; set on a connection failure or an HTTP error status.</summary>
        public string error => failure;
        public DownloadHandler downloadHandler => handler;
        public void Dispose() { }
    }
}
