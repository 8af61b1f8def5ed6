// Stand-in for StockCal's market-data web service: a small HTTP server on localhost that answers
// the app's /api/... routes from the JSON files in data/ (chosen by the query parameters, never
// computed per request).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StockCal.Server
{
    public sealed class MarketDataServer : IDisposable
    {
        // route (lower case, no trailing slash) -> data file for the query, or null for 404
        static readonly Dictionary<string, Func<NameValueCollection, string>> Routes =
            new Dictionary<string, Func<NameValueCollection, string>>(StringComparer.OrdinalIgnoreCase)
            {
                ["/api/allindices"] = q => "allindices.json",
                ["/api/fiidii"] = q => "fiidii.json",
                ["/api/fiiindextrend"] = q => "fiiindextrend.json",
                ["/api/indexfno"] = q => "indexfno.json",
                ["/api/optionchain"] = q => Pick(q["type"], "1", "2", "3") is string t ? "optionchain" + t + ".json" : null,
                ["/api/paintrend"] = q => Pick(q["isNifty"], "true", "false") switch
                {
                    "true" => "paintrend_nifty.json",
                    "false" => "paintrend_banknifty.json",
                    _ => null,
                },
                ["/api/indexshares"] = q => Pick(q["id"], "101", "102", "103") is string id ? "indexshares" + id + ".json" : null,
                ["/api/indextrend"] = q => "indextrend.json",
                ["/api/holidays"] = q => "holidays.json",
                ["/api/results"] = q => "results.json",
            };

        // the allowed value matching `value` (trimmed, case-insensitive), else null
        static string Pick(string value, params string[] allowed)
        {
            string v = value?.Trim();
            foreach (string a in allowed)
                if (string.Equals(a, v, StringComparison.OrdinalIgnoreCase)) return a;
            return null;
        }

        readonly HttpListener listener;
        readonly string dataFolder = Path.Combine(AppContext.BaseDirectory, "data");

        public string Url { get; }

        MarketDataServer(int port)
        {
            Url = "http://localhost:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "MarketDataServer" }.Start();
        }

        public static MarketDataServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new MarketDataServer(port);
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { break; }   // listener stopped
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                string file = Routes.TryGetValue(path, out var route) ? route(context.Request.QueryString) : null;
                string full = file == null ? null : Path.Combine(dataFolder, file);
                if (full == null || !File.Exists(full))
                {
                    response.StatusCode = 404;
                    response.ContentLength64 = 0;
                }
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(full, Encoding.UTF8));
                    response.StatusCode = 200;
                    response.ContentType = "application/json; charset=utf-8";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception)
            {
                // client went away or server stopped: nothing to answer
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            try { listener.Stop(); } catch (ObjectDisposedException) { }
            listener.Close();
        }
    }
}
