// Stand-in for the Unity engine (UnityEngine): WWW downloads for real (http, https, file), with progress and error; a yield instruction.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Reads a file or downloads a URL on a background task, counting bytes for progress and
    /// keeping any exception's message as error.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly string url;
        volatile bool done;
        long received, total = -1;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(Download);
        }

        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string error { get; private set; }
        public float progress { get { return done ? 1 : total > 0 ? (float)received / total : 0; } }
        public override bool keepWaiting { get { return !done; } }

        async Task Download()
        {
            try
            {
                var uri = new Uri(url);
                Stream source;
                if (uri.IsFile)
                {
                    source = File.OpenRead(uri.LocalPath);
                    total = source.Length;
                }
                else
                {
                    HttpResponseMessage response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
                    if (!response.IsSuccessStatusCode) throw new IOException((int)response.StatusCode + " " + response.ReasonPhrase);
                    total = response.Content.Headers.ContentLength ?? -1;
                    source = await response.Content.ReadAsStreamAsync();
                }
                using (source)
                {
                    var buffer = new byte[8192];
                    int n;
                    while ((n = await source.ReadAsync(buffer, 0, buffer.Length)) > 0) received += n;
                }
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }
    }
}
