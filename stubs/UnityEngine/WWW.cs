// Stand-in for UnityEngine's WWW and WWWForm (Unity is not available here): the constructor posts
// the form (application/x-www-form-urlencoded) over HTTP for real and waits for the answer, so runs
// stay deterministic; a coroutine yielding it resumes the next frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; } = "";
        public string error { get; }

        public WWW(string url, WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) };
                using HttpResponseMessage response = client.Send(request);
                using var reader = new System.IO.StreamReader(response.Content.ReadAsStream());
                text = reader.ReadToEnd();
                if (!response.IsSuccessStatusCode) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                text = "";
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
