// Stand-in for Unity's engine: WWW. The fetch happens on construction: files from disk, http(s) with a short timeout.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        public WWW(string url)
        {
            this.url = url;
            // The fetch blocks the caller here, so isDone is already true once the constructor
            // returns, unlike Unity's WWW, which downloads in the background and keeps isDone
            // false until it finishes.
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    FetchHttp();
                else
                    FetchFile(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url);
            }
            catch (Exception)
            {
                Fail("Cannot connect to destination host");
            }
            isDone = true;
        }

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        // UTF-8 without a byte order mark, as Unity decodes it.
        public string text
        {
            get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        void FetchHttp()
        {
            using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
            {
                if (!response.IsSuccessStatusCode)
                {
                    Fail((int)response.StatusCode + " " + response.ReasonPhrase);
                    return;
                }
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
        }

        void FetchFile(string path)
        {
            if (!File.Exists(path))
            {
                Fail("Couldn't open file " + path);
                return;
            }
            bytes = File.ReadAllBytes(path);
        }

        void Fail(string message)
        {
            error = message;
            bytes = new byte[0];
        }
    }
}
