// Stand-in for the Unity engine: WWW and WWWForm over real HTTP. No request leaves the machine: the
// setting UNITY_WWW_HOSTS maps host names to loopback addresses ("games.example=127.0.0.1:5080,...");
// a request to a host it does not map fails at once with error set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> request;
        byte[] bytes;
        public string error;
        readonly string url;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri target = Map(url);
            if (target == null) { error = "Couldn't resolve host " + new Uri(url).Host; return; }
            Host.Write("WWW " + (form != null ? "POST " : "GET ") + url);
            request = form != null
                ? client.PostAsync(target, new FormUrlEncodedContent(form.fields)).ContinueWith(t => t.Result.EnsureSuccessStatusCode().Content.ReadAsByteArrayAsync().Result)
                : client.GetByteArrayAsync(target);
        }

        static Uri Map(string url)
        {
            Uri uri = new Uri(url);
            string setting = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS") ?? "";
            foreach (string pair in setting.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && kv[0].Trim() == uri.Host)
                    return new UriBuilder(uri) { Scheme = "http", Host = kv[1].Split(':')[0], Port = int.Parse(kv[1].Split(':')[1]) }.Uri;
            }
            return null;
        }

        /// <summary>Waits for the download; a coroutine that yields this resumes after it.</summary>
        internal void Wait()
        {
            if (request == null || bytes != null || error != null) return;
            try { bytes = request.GetAwaiter().GetResult(); }
            catch (Exception ex) { error = ex.InnerException?.Message ?? ex.Message; }
        }

        public string text { get { Wait(); return bytes != null ? System.Text.Encoding.UTF8.GetString(bytes) : ""; } }

        public Texture2D texture
        {
            get
            {
                Wait();
                if (bytes == null || bytes.Length == 0) return null;
                // The bytes are not decoded and the texture is always 8 by 8; Unity decodes a
                // downloaded PNG or JPG into a texture of the image's size.
                return new Texture2D(8, 8) { name = url };
            }
        }
    }
}
