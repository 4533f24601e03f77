// Stand-in for the Unity engine (not rebuilt): WWW (real HTTP through HttpClient; file:// and jar:file:// read from disk) and WWWForm.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler { UseCookies = false });
        static readonly object s_Lock = new object();
        static int s_InFlight;

        readonly string m_Url;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        volatile bool m_Done;

        /// <summary>GET.</summary>
        public WWW(string url) : this(url, null, null, false) { }

        /// <summary>POST of the form, url-encoded.</summary>
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers, form != null) { }

        /// <summary>POST when postData is given, else GET; with those headers.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, postData != null) { }

        WWW(string url, byte[] body, Dictionary<string, string> headers, bool post)
        {
            m_Url = url;
            if (url != null && (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase)))
            {
                ReadFile(url);
                return;
            }
            var request = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, url);
            if (post)
            {
                request.Content = new ByteArrayContent(body ?? new byte[0]);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            if (headers != null)
            {
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (request.Content == null) continue;
                        request.Content.Headers.Remove("Content-Type");
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
                    }
                    else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            lock (s_Lock) s_InFlight++;
            Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token).ConfigureAwait(false);
                    int code = (int)response.StatusCode;
                    string reason = string.IsNullOrEmpty(response.ReasonPhrase)
                        ? Regex.Replace(response.StatusCode.ToString(), "(?<=[a-z])(?=[A-Z])", " ")
                        : response.ReasonPhrase;
                    var headers = new Dictionary<string, string>();
                    headers["STATUS"] = "HTTP/" + response.Version.ToString(2) + " " + code + " " + reason;
                    foreach (var h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_Bytes = bytes;
                    m_Headers = headers;
                    if (code < 200 || code > 299) m_Error = code + " " + reason;
                }
            }
            catch (Exception e)
            {
                m_Error = ErrorText(e);
            }
            finally
            {
                request.Dispose();
                m_Done = true;
                lock (s_Lock)
                {
                    s_InFlight--;
                    Monitor.PulseAll(s_Lock);
                }
            }
        }

        /// <summary>Called once a frame: while requests are in flight, the frame lasts until one ends or for at most
        /// one frame of real time, so that frame time keeps pace with the network.</summary>
        internal static void PaceWithNetwork(float seconds)
        {
            lock (s_Lock)
            {
                if (s_InFlight > 0) Monitor.Wait(s_Lock, TimeSpan.FromSeconds(Math.Max(0f, seconds)));
            }
        }

        string ErrorText(Exception e)
        {
            if (m_Cancel.IsCancellationRequested) return "Request aborted";
            for (Exception x = e; x != null; x = x.InnerException)
            {
                if (x is HttpRequestException hre)
                {
                    if (hre.HttpRequestError == HttpRequestError.NameResolutionError)
                        return "Could not resolve host: " + HostOf(m_Url);
                    if (hre.HttpRequestError == HttpRequestError.ConnectionError)
                        return "Couldn't connect to server: " + hre.Message;
                }
                if (x is System.Net.Sockets.SocketException se)
                {
                    if (se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound || se.SocketErrorCode == System.Net.Sockets.SocketError.NoData)
                        return "Could not resolve host: " + HostOf(m_Url);
                    if (se.SocketErrorCode == System.Net.Sockets.SocketError.ConnectionRefused)
                        return "Couldn't connect to server: " + se.Message;
                }
            }
            return e.Message;
        }

        static string HostOf(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.Host : url;
        }

        void ReadFile(string url)
        {
            string path;
            if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                // jar:file://<archive>!/<entry>: the package is played by a folder, so the entry is <archive>/<entry>.
                string rest = url.Substring("jar:file://".Length);
                int bang = rest.IndexOf("!/", StringComparison.Ordinal);
                path = bang < 0 ? rest : Path.Combine(rest.Substring(0, bang), rest.Substring(bang + 2));
            }
            else path = url.Substring("file://".Length);
            path = Uri.UnescapeDataString(path);
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_Error = "Couldn't open file " + path + " (" + e.Message + ")";
            }
            m_Done = true;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public Dictionary<string, string> responseHeaders { get { return m_Done ? m_Headers : new Dictionary<string, string>(); } }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D();
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose()
        {
            if (!m_Done) m_Cancel.Cancel();
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public WWWForm() { }

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }

        /// <summary>The fields url-encoded, in the order they were added (a repeated key appears twice).</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var pair in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
