// Stand-in for the Unity engine's web requests (WWW, WWWForm in UnityEngine): real HTTP through HttpClient, honouring http_proxy.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    // GET, or POST of the form (application/x-www-form-urlencoded, UTF-8); done on a later frame.
    public sealed class WWW : IDisposable
    {
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

        readonly Task request;
        readonly int startFrame;
        byte[] body = new byte[0];
        string errorText;
        Texture2D tex;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            startFrame = Time.frameCount;
            HttpClient client = ClientForProxy();
            request = Run(client, url, form);
        }

        public string url { get; private set; }

        // The request has finished (successfully or not), and a frame has passed since it began.
        public bool isDone
        {
            get { return request.IsCompleted && Time.frameCount > startFrame; }
        }

        public string error
        {
            get { return request.IsCompleted ? errorText : null; }
        }

        public byte[] bytes
        {
            get { return request.IsCompleted ? body : new byte[0]; }
        }

        public string text
        {
            get { return request.IsCompleted ? Encoding.UTF8.GetString(body) : ""; }
        }

        // A blank texture; a PNG's size is read from its header.
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    byte[] b = bytes;
                    bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
                    // Unity decodes the image's pixels. This stub keeps only the width and height,
                    // read from the PNG header at byte offsets 16 and 20.
                    tex = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(0, 0);
                    tex.name = url;
                }
                return tex;
            }
        }

        /// <summary>
        /// Empty body: unlike Unity's Dispose, this neither aborts an unfinished request nor frees
        /// its resources.
        /// </summary>
        public void Dispose()
        {
        }

        static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        // The http_proxy (or HTTP_PROXY) setting is read at each request; one client per proxy value.
        static HttpClient ClientForProxy()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrEmpty(proxy))
                proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            proxy = proxy ?? "";
            lock (clients)
            {
                if (!clients.TryGetValue(proxy, out HttpClient client))
                {
                    HttpClientHandler handler = new HttpClientHandler();
                    if (proxy.Length > 0)
                    {
                        handler.Proxy = new WebProxy(proxy.Contains("://") ? proxy : "http://" + proxy);
                        handler.UseProxy = true;
                    }
                    else
                        handler.UseProxy = false;
                    client = new HttpClient(handler);
                    clients[proxy] = client;
                }
                return client;
            }
        }

        async Task Run(HttpClient client, string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                errorText = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
            }
        }
    }
}
