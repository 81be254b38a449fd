// Stand-in for UnityEngine's WWW/WWWForm (real HTTP through System.Net.Http) and the Networking and SceneManagement namespaces.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    // GET for WWW(url), POST application/x-www-form-urlencoded for WWW(url, form); started at once, polled through isDone.
    public class WWW : IDisposable
    {
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public string url { get; }
        public bool isDone => done;
        /// <summary>
        /// Only 0 or 1 here, while Unity's WWW reports fractional download progress in between.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes ?? new byte[0]);
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    var req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
                    using var resp = await Http.Client.SendAsync(req, cancel.Token).ConfigureAwait(false);
                    var body = await resp.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
                    var headers = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value));
                    headers["STATUS"] = $"HTTP/{resp.Version.Major}.{resp.Version.Minor} {(int)resp.StatusCode} {resp.ReasonPhrase}";
                    responseHeaders = headers;
                    bytes = body;
                    if ((int)resp.StatusCode >= 400) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                finally { done = true; }
            });
        }

        public void Dispose() => cancel.Cancel();
    }
}

namespace UnityEngine.Networking
{
    // The one HttpClient that every WWW shares.
    public static class Http
    {
        public static HttpClient Client { get; } = new HttpClient();
    }
}

namespace UnityEngine.SceneManagement
{
    // One scene only, built by the host.
    public static class SceneManager
    {
        /// <summary>
        /// Fixed at 1 here, where Unity counts the scenes currently loaded.
        /// </summary>
        public static int sceneCount => 1;
    }
}
