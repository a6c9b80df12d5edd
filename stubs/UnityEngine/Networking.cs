// Stand-in for UnityEngine.WWW and WWWForm: real requests through HttpClient (a GET, or a form POST),
// with a five-second timeout; a file:// URL reads the file. A coroutine that yields a WWW goes on once
// it is done: the frame that checks it waits for the request, so the simulated clock never runs ahead
// of it and a request ends within one frame. Failures end in the error path as in Unity (error set,
// text empty). A URL whose host is a literal IP address (a fixed server address named in the code)
// goes to this machine instead, the host set in WWW.FixedAddressHost (not Unity's API), where no such
// server runs. A URL whose host is the address lookup's (WWW.AddressLookupHost, not Unity's API) goes
// to the lookup stand-in on this machine (stubs/IpLookup), started then.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        internal HttpContent Content() => new FormUrlEncodedContent(fields);
    }

    public partial class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(5) };

        readonly Task task;
        byte[] body = new byte[0];
        string _error;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            task = Fetch(url, form);
        }

        public static string FixedAddressHost = "127.0.0.1";
        public static string AddressLookupHost = "ipcheck.example";

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    body = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                if (IPAddress.TryParse(uri.Host, out var ip) && !IPAddress.IsLoopback(ip))
                    uri = new UriBuilder(uri) { Host = FixedAddressHost }.Uri;
                if (uri.Host == AddressLookupHost)
                    uri = new UriBuilder(uri) { Host = "127.0.0.1", Port = IpLookup.IpLookupServer.Port }.Uri;
                using var response = form == null ? await client.GetAsync(uri) : await client.PostAsync(uri, form.Content());
                foreach (var h in response.Headers.Concat(response.Content.Headers))
                    headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                body = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) _error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                _error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
                body = new byte[0];
            }
        }

        public bool isDone => task.IsCompleted;
        public override bool keepWaiting
        {
            get
            {
                task.Wait();
                return false;
            }
        }

        public string error => isDone ? _error : null;
        public byte[] bytes => isDone ? body : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Dictionary<string, string> responseHeaders => isDone ? headers : new Dictionary<string, string>();

        // A new texture of the downloaded image on each call (2 x 2 if the bytes are not a PNG or JPEG).
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
