// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient on a background task; jar:/file: URLs read local files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
        internal HttpContent Content() => new FormUrlEncodedContent(fields);
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>
        /// A hook that Unity's WWW lacks: when set, every URL passes through it in the constructor
        /// before the fetch starts.
        /// </summary>
        public static Func<string, string> UrlRewriter;
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] data = new byte[0];
        string err;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, form?.Content()) { }

        WWW(string url, HttpContent body)
        {
            if (UrlRewriter != null) url = UrlRewriter(url);
            Task.Run(() => Fetch(url, body));
        }

        async Task Fetch(string url, HttpContent body)
        {
            try
            {
                if (url.StartsWith("jar:") || url.StartsWith("file:"))
                {
                    // jar:file://<apk>!/<entry> is read as the file <apk>/<entry>.
                    string path = url.StartsWith("jar:") ? url.Substring(4) : url;
                    path = path.Substring(path.StartsWith("file://") ? 7 : 5).Replace("!/", "/");
                    data = await File.ReadAllBytesAsync(path, cancel.Token);
                    return;
                }
                using var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = body };
                using HttpResponseMessage response = await client.SendAsync(request, cancel.Token);
                data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public bool isDone => done;
        public override bool keepWaiting => !done;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];

        public string text
        {
            get
            {
                byte[] b = bytes;
                int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, bom, b.Length - bom);
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { cancel.Cancel(); }
    }
}
