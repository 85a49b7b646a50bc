// Stand-in for Unity's WWW and WWWForm (UnityEngine): a real form POST, sent when the WWW is made and
// waited for there. The setting WEB_BACKEND (e.g. http://127.0.0.1:8090) replaces the scheme and host of
// every URL; the path stays.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : YieldInstruction
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url, WWWForm form)
        {
            text = "";
            string backend = Environment.GetEnvironmentVariable("WEB_BACKEND");
            if (!string.IsNullOrEmpty(backend))
            {
                var u = new Uri(url);
                url = backend.TrimEnd('/') + u.PathAndQuery;
            }
            try
            {
                HttpResponseMessage r = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                string body = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (r.IsSuccessStatusCode) text = body;
                else error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
