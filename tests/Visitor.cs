using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>What the site answered: status, where it redirects to, and the body.</summary>
    public class Page
    {
        public HttpStatusCode Status;
        public string Location;
        public string Body;

        /// <summary>The path that a redirect leads to, without its query.</summary>
        public string RedirectPath => Location == null ? null : new Uri(new Uri(Visitor.Site), Location).AbsolutePath;
    }

    /// <summary>A browser with its own cookies, driving the started site (SITE_URL) over HTTP.</summary>
    public class Visitor
    {
        public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";

        private readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri(Site)
        };

        /// <summary>A value that no earlier run has used.</summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        public Page Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

        /// <summary>Posts a form; fields alternate name and value.</summary>
        public Page Post(string path, params string[] fields)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            return Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(pairs) });
        }

        /// <summary>Posts a multipart form; fields alternate name and value, and each file is a small GIF ending in its name ("field:name" names it).</summary>
        public Page Upload(string path, string[] files, params string[] fields)
        {
            var content = new MultipartFormDataContent();
            for (int i = 0; i < fields.Length; i += 2)
            {
                content.Add(new StringContent(fields[i + 1]), fields[i]);
            }
            foreach (string file in files)
            {
                string[] parts = file.Split(':');
                string name = parts.Length > 1 ? parts[1] : Unique("pic") + ".gif";
                content.Add(new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes("GIF89a" + name)), parts[0], name);
            }
            return Send(new HttpRequestMessage(HttpMethod.Post, path) { Content = content });
        }

        /// <summary>The anti-forgery token of the form on a page (its cookie is kept by this visitor).</summary>
        public string Token(string path)
        {
            return Regex.Match(Get(path).Body, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private Page Send(HttpRequestMessage request)
        {
            var response = client.Send(request);
            return new Page
            {
                Status = response.StatusCode,
                Location = response.Headers.Location?.OriginalString,
                Body = response.Content.ReadAsStringAsync().Result
            };
        }
    }
}
