// Stand-in for Unity's WWW and WWWForm: real HTTP. A host name that does not resolve here is
// pointed at this machine by the setting UNITY_WWW_HOSTS ("name=127.0.0.1:port;...") or WWW.hosts.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>Host name -> host:port it is sent to instead.</summary>
        public static readonly Dictionary<string, string> hosts = ReadHosts();
        /// <summary>Requests not yet answered: the host's frames keep pace with real time meanwhile.</summary>
        internal static int inFlight;
        readonly Task task;
        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }

        static Dictionary<string, string> ReadHosts()
        {
            Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS") ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                if (parts.Length == 2) map[parts[0].Trim()] = parts[1].Trim();
            }
            return map;
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            UriBuilder target = new UriBuilder(url);
            if (hosts.TryGetValue(target.Host, out string local))
            {
                string[] hostPort = local.Split(':');
                target.Host = hostPort[0];
                if (hostPort.Length > 1) target.Port = int.Parse(hostPort[1]);
            }
            System.Threading.Interlocked.Increment(ref inFlight);
            task = Fetch(target.Uri, form).ContinueWith(t => System.Threading.Interlocked.Decrement(ref inFlight));
        }

        async Task Fetch(Uri uri, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(uri)
                    : await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
                text = string.Empty;
            }
        }

        /// <summary>The stand-in holds no native request: the response was read and let go in Fetch.</summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
