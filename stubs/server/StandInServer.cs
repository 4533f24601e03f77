// Stand-in for the game's web service (not rebuilt): the HTTP side. Listens on 127.0.0.1 only (HttpListener),
// parses urlencoded forms (last value of a repeated field wins), honours X-HTTP-Method-Override, checks the
// RSA app token and Bearer profile tokens, and always answers with a Content-Type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    /// <summary>
    /// The stand-in server, usable in-process: <c>using var s = new StandInServer();</c> then point the game at
    /// <see cref="Url"/>. <see cref="Data"/> holds its data and what was posted.
    /// </summary>
    public sealed partial class StandInServer : IDisposable
    {
        private readonly HttpListener _listener;
        private readonly RSA _rsa;
        private readonly string _publicKeyXml;
        private readonly Task _loop;
        private volatile bool _disposed;

        /// <summary>Starts listening on http://127.0.0.1:port/ (port 0 = a free port).</summary>
        public StandInServer(int port = 0, string apiKey = null)
        {
            Data = ServerData.CreateDefault(apiKey);
            _rsa = RSA.Create(1024);
            _publicKeyXml = _rsa.ToXmlString(false);

            HttpListener listener = null;
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    listener.Start();
                    Port = p;
                    break;
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    if (port != 0 || attempt >= 10) throw;
                }
            }
            _listener = listener;
            Url = "http://127.0.0.1:" + Port + "/";
            _loop = Task.Run(AcceptLoop);
        }

        /// <summary>Base URL, ending with '/': what the game's localServerURL setting should hold.</summary>
        public string Url { get; }
        public int Port { get; }
        public ServerData Data { get; }
        /// <summary>Optional request log line sink (e.g. Console.Error.WriteLine).</summary>
        public Action<string> Log { get; set; }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try { _listener.Stop(); } catch { }
            try { _listener.Close(); } catch { }
            try { _loop.Wait(2000); } catch { }
            _rsa.Dispose();
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        private async Task AcceptLoop()
        {
            while (!_disposed)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync().ConfigureAwait(false); }
                catch { if (_disposed) break; continue; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            Resp resp;
            Req req = null;
            try
            {
                req = Req.From(ctx.Request);
                lock (Data.Sync)
                {
                    Data.RequestLog.Add(req.Method + " " + req.PathAndQuery);
                    resp = Route(req);
                }
            }
            catch (Exception e)
            {
                resp = Resp.Json(500, new JsonObject { ["Result"] = "ERROR", ["Message"] = "Error interno: " + e.GetType().Name + ": " + e.Message });
            }
            var log = Log;
            if (log != null) { try { log((req == null ? "?" : req.Method + " " + req.PathAndQuery) + " -> " + resp.Status); } catch { } }
            try
            {
                var r = ctx.Response;
                r.StatusCode = resp.Status;
                r.StatusDescription = Reason(resp.Status);
                r.ContentType = resp.ContentType;
                r.ContentLength64 = resp.Body.Length;
                // The listener drops an idle connection unannounced; a client that reused it would fail to send.
                r.KeepAlive = false;
                r.OutputStream.Write(resp.Body, 0, resp.Body.Length);
                r.OutputStream.Close();
                r.Close();
            }
            catch { }
        }

        private static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 403: return "Forbidden";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                case 422: return "Unprocessable Entity";
                default: return status >= 500 ? "Internal Server Error" : "Error";
            }
        }

        // ---------------- tokens ----------------

        /// <summary>True when the last posted 'token' decrypts to the API key.</summary>
        private bool AppTokenValid(Req req)
        {
            string token = req.Get("token");
            if (string.IsNullOrEmpty(token)) return false;
            try
            {
                var bytes = Convert.FromBase64String(token.Trim().Replace(' ', '+'));
                var plain = _rsa.Decrypt(bytes, RSAEncryptionPadding.Pkcs1);
                return Data.ApiKeys.Contains(Encoding.Unicode.GetString(plain));
            }
            catch
            {
                return false;
            }
        }

        private static Resp InvalidToken()
        {
            return AppError("INVALID TOKEN");
        }

        /// <summary>The profile whose token is in "Authorization: Bearer X", or null.</summary>
        private ProfileRecord BearerProfile(Req req)
        {
            string h = req.Header("Authorization");
            if (string.IsNullOrEmpty(h)) return null;
            h = h.Trim();
            if (!h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return null;
            return Data.FindProfileByToken(h.Substring(7).Trim());
        }

        private static Resp TokenNotProvided()
        {
            return Resp.Json(400, new JsonObject { ["error"] = "token_not_provided" });
        }

        // ---------------- answer helpers ----------------

        /// <summary>HTTP 200 + {"Result":"ERROR","Message":m}: how the service reports application errors.</summary>
        private static Resp AppError(string message)
        {
            return Resp.Json(200, new JsonObject { ["Result"] = "ERROR", ["Message"] = message });
        }

        /// <summary>HTTP 422 with a Laravel-style validation body: {"field":["validation.rule"]}.</summary>
        private static Resp Invalid(string field, string rule)
        {
            return Resp.Json(422, new JsonObject { [field] = new JsonArray("validation." + rule) });
        }

        private static string D(DateTime d) { return d.ToString(ServerData.DateFormat, System.Globalization.CultureInfo.InvariantCulture); }

        private static bool TryDate(string s, out DateTime d)
        {
            d = default(DateTime);
            if (string.IsNullOrWhiteSpace(s)) return false;
            return DateTime.TryParseExact(s.Trim(), ServerData.DateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d)
                || DateTime.TryParse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d);
        }

        private static int? Int(string s)
        {
            int v;
            return s != null && int.TryParse(s.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : (int?)null;
        }

        /// <summary>Reads a JSON value that may be a number or a numeric string.</summary>
        private static int? JInt(JsonNode n)
        {
            if (n == null) return null;
            if (n is JsonValue v)
            {
                if (v.TryGetValue<int>(out var i)) return i;
                if (v.TryGetValue<long>(out var l)) return (int)l;
                if (v.TryGetValue<double>(out var dbl)) return (int)dbl;
                if (v.TryGetValue<string>(out var s)) return Int(s);
            }
            return null;
        }

        private static string JStr(JsonNode n)
        {
            if (n == null) return null;
            if (n is JsonValue v && v.TryGetValue<string>(out var s)) return s;
            return n.ToJsonString();
        }

        // ---------------- request / response ----------------

        internal sealed class Req
        {
            public string Method;
            public string[] Segments;
            public string PathAndQuery;
            public readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
            private HttpListenerRequest _raw;

            public string Path { get { return string.Join("/", Segments); } }

            /// <summary>Last value of a form (or query) field, or null.</summary>
            public string Get(string name)
            {
                for (int i = Fields.Count - 1; i >= 0; i--)
                    if (Fields[i].Key == name) return Fields[i].Value;
                return null;
            }

            public string Header(string name) { return _raw.Headers[name]; }

            public static Req From(HttpListenerRequest raw)
            {
                var r = new Req { _raw = raw };
                string method = raw.HttpMethod.ToUpperInvariant();
                string over = raw.Headers["X-HTTP-Method-Override"];
                if (method == "POST" && !string.IsNullOrWhiteSpace(over)) method = over.Trim().ToUpperInvariant();
                r.Method = method;

                // RawUrl keeps a doubled slash ("//img/x.png"); empty segments are dropped.
                string rawUrl = raw.RawUrl ?? "/";
                int q = rawUrl.IndexOf('?');
                string path = q >= 0 ? rawUrl.Substring(0, q) : rawUrl;
                string query = q >= 0 ? rawUrl.Substring(q + 1) : string.Empty;
                r.Segments = path.Split('/').Where(s => s.Length > 0).Select(Uri.UnescapeDataString).ToArray();
                r.PathAndQuery = string.Join("/", r.Segments) + (query.Length > 0 ? "?" + query : string.Empty);
                ParseUrlEncoded(query, r.Fields);

                if (raw.HasEntityBody)
                {
                    string body;
                    using (var sr = new StreamReader(raw.InputStream, Encoding.UTF8)) body = sr.ReadToEnd();
                    string ct = raw.ContentType ?? string.Empty;
                    if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) ParseMultipart(body, ct, r.Fields);
                    else ParseUrlEncoded(body, r.Fields);
                }
                return r;
            }

            private static void ParseUrlEncoded(string s, List<KeyValuePair<string, string>> into)
            {
                if (string.IsNullOrEmpty(s)) return;
                foreach (var part in s.Split('&'))
                {
                    if (part.Length == 0) continue;
                    int eq = part.IndexOf('=');
                    string k = eq >= 0 ? part.Substring(0, eq) : part;
                    string v = eq >= 0 ? part.Substring(eq + 1) : string.Empty;
                    into.Add(new KeyValuePair<string, string>(Decode(k), Decode(v)));
                }
            }

            private static string Decode(string s)
            {
                try { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
                catch { return s; }
            }

            private static void ParseMultipart(string body, string contentType, List<KeyValuePair<string, string>> into)
            {
                int bi = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                if (bi < 0) return;
                string boundary = "--" + contentType.Substring(bi + 9).Trim().Trim('"');
                foreach (var part in body.Split(new[] { boundary }, StringSplitOptions.None))
                {
                    int sep = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (sep < 0) continue;
                    string head = part.Substring(0, sep);
                    int ni = head.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                    if (ni < 0) continue;
                    int ne = head.IndexOf('"', ni + 6);
                    string name = head.Substring(ni + 6, ne - ni - 6);
                    string value = part.Substring(sep + 4);
                    if (value.EndsWith("\r\n", StringComparison.Ordinal)) value = value.Substring(0, value.Length - 2);
                    into.Add(new KeyValuePair<string, string>(name, value));
                }
            }
        }

        internal sealed class Resp
        {
            public int Status;
            public string ContentType;
            public byte[] Body;

            private static readonly JsonSerializerOptions Opts = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

            public static Resp Json(int status, JsonNode node)
            {
                return new Resp { Status = status, ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(node.ToJsonString(Opts)) };
            }

            public static Resp Text(int status, string text)
            {
                return new Resp { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
            }

            public static Resp Bytes(string contentType, byte[] body)
            {
                return new Resp { Status = 200, ContentType = contentType, Body = body };
            }
        }
    }
}
