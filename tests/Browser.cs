using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace Site.Tests
{
    /// <summary>A cookie-keeping client that posts forms back as a browser does (full postbacks, no script).</summary>
    public class Browser
    {
        readonly HttpClient http;
        readonly string baseUrl;
        public string Html = "";
        public Uri Url;
        public HttpStatusCode Status;

        public Browser(string baseUrl)
        {
            this.baseUrl = baseUrl;
            // The cookie container carries the session and sign-in cookies across requests. With
            // auto-redirect on, Url ends up as the final address after any redirects.
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
            http.Timeout = TimeSpan.FromSeconds(180);
        }

        /// <summary>
        /// A path not starting with "http" is appended to baseUrl, so it must begin with "/".
        /// </summary>
        Uri Abs(string path) { return path.StartsWith("http") ? new Uri(path) : new Uri(baseUrl + path); }

        public Browser Get(string path) { return Take(http.GetAsync(Abs(path)).Result); }

        public byte[] Bytes(string path) { return http.GetByteArrayAsync(Abs(path)).Result; }

        Browser Take(HttpResponseMessage r)
        {
            Status = r.StatusCode;
            Url = r.RequestMessage.RequestUri;
            Html = r.Content.ReadAsStringAsync().Result;
            return this;
        }

        static string Attr(string tag, string name)
        {
            // The name must follow whitespace, so "data-name" does not match. Unquoted values are
            // not matched and give null.
            var m = Regex.Match(tag, "\\s" + name + "\\s*=\\s*(\"([^\"]*)\"|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }

        /// <summary>The values the form would send now (inputs, checked boxes, selected options, textareas).</summary>
        public List<KeyValuePair<string, string>> FormFields()
        {
            var list = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(Html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
                // Buttons are never sent here. Post adds only the button that was clicked, and
                // file inputs are not sent at all.
                if (name == null || type == "submit" || type == "button" || type == "image" || type == "file" || type == "reset") continue;
                // An unchecked box or radio is left out, as a browser leaves it out.
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(tag, "\\schecked", RegexOptions.IgnoreCase)) continue;
                if (Regex.IsMatch(tag, "\\sdisabled", RegexOptions.IgnoreCase)) continue;
                // A checked box without a value attribute sends "on".
                list.Add(new KeyValuePair<string, string>(name, Attr(tag, "value") ?? (type == "checkbox" || type == "radio" ? "on" : "")));
            }
            foreach (Match m in Regex.Matches(Html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                // HTML drops the first newline after <textarea>, so a leading "\r\n" or leading
                // '\n's are removed before decoding.
                if (name != null) list.Add(new KeyValuePair<string, string>(name, HttpUtility.HtmlDecode(m.Groups[2].Value.StartsWith("\r\n") ? m.Groups[2].Value.Substring(2) : m.Groups[2].Value.TrimStart('\n'))));
            }
            foreach (Match m in Regex.Matches(Html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                if (name == null || Regex.IsMatch(m.Groups[1].Value, "\\sdisabled", RegexOptions.IgnoreCase)) continue;
                var options = Regex.Matches(m.Groups[2].Value, "<option\\b([^>]*)>(.*?)</option>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Cast<Match>().ToList();
                // Without a selected option the first one is sent, as a browser does. "selected"
                // is matched anywhere in the option's attributes.
                var sel = options.FirstOrDefault(o => Regex.IsMatch(o.Groups[1].Value, "selected", RegexOptions.IgnoreCase)) ?? options.FirstOrDefault();
                // An option without a value attribute sends its text.
                if (sel != null) list.Add(new KeyValuePair<string, string>(name, Attr(sel.Groups[1].Value, "value") ?? HttpUtility.HtmlDecode(sel.Groups[2].Value)));
            }
            return list;
        }

        /// <summary>The full name of the form field whose name is <paramref name="id"/> or ends with "$"+id.</summary>
        public string NameOf(string id)
        {
            // __doPostBack targets are matched as well, so links that carry no name attribute can
            // still be found. The first match in the page wins.
            foreach (Match m in Regex.Matches(Html, "name=\"([^\"]*)\"|__doPostBack\\(\\s*(?:'|&#39;|&quot;)([^'&]*)", RegexOptions.IgnoreCase))
            {
                string n = HttpUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
                // ASP.NET nested names end in "$" + id.
                if (n == id || n.EndsWith("$" + id)) return n;
            }
            throw new Exception("no field " + id + " on " + Url);
        }

        public string Value(string id)
        {
            string n = NameOf(id);
            var f = FormFields().FirstOrDefault(kv => kv.Key == n);
            // A name missing from the form gives the default pair, whose Value is null.
            return f.Value;
        }

        /// <summary>Posts the page's form back. <paramref name="set"/> holds field ids (or full names) and values;
        /// a null value removes the field (an unchecked box). <paramref name="button"/> is the id of the submit button clicked.</summary>
        public Browser Post(IDictionary<string, string> set = null, string button = null, string eventTarget = null, string eventArgument = "")
        {
            var fields = FormFields();
            if (set != null)
                foreach (var kv in set)
                {
                    // A key containing "$" is taken as a full name and skips the lookup.
                    string n = kv.Key.Contains("$") ? kv.Key : NameOf(kv.Key);
                    // Existing entries are removed first so the new value replaces them instead of
                    // being sent twice.
                    fields.RemoveAll(f => f.Key == n);
                    if (kv.Value != null) fields.Add(new KeyValuePair<string, string>(n, kv.Value));
                }
            if (button != null)
            {
                string n = NameOf(button);
                var tag = Regex.Match(Html, "<input\\b[^>]*name=\"" + Regex.Escape(n) + "\"[^>]*>", RegexOptions.IgnoreCase);
                // The clicked button's name and value are posted, so the server can tell which
                // button fired.
                fields.Add(new KeyValuePair<string, string>(n, tag.Success ? (Attr(tag.Value, "value") ?? "") : ""));
            }
            if (eventTarget != null)
            {
                // Any event fields already in the form are replaced, not duplicated.
                fields.RemoveAll(f => f.Key == "__EVENTTARGET" || f.Key == "__EVENTARGUMENT");
                fields.Add(new KeyValuePair<string, string>("__EVENTTARGET", eventTarget.Contains("$") ? eventTarget : NameOf(eventTarget)));
                fields.Add(new KeyValuePair<string, string>("__EVENTARGUMENT", eventArgument));
            }
            var action = Attr(Regex.Match(Html, "<form\\b[^>]*>", RegexOptions.IgnoreCase).Value, "action");
            // A relative action is resolved against the current page.
            Uri target = string.IsNullOrEmpty(action) ? Url : new Uri(Url, action);
            // FormUrlEncodedContent refuses values longer than 32766 characters (a large view state)
            var body = new StringContent(string.Join("&", fields.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))),
                System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
            // This removes "; charset=utf-8" from the Content-Type. The body is still UTF-8
            // percent-encoded.
            body.Headers.ContentType.CharSet = null;
            return Take(http.PostAsync(target, body).Result);
        }

        /// <summary>Posts a multipart form with one file field (the upload popup).</summary>
        public Browser PostFile(string fileField, string fileName, byte[] data, string button)
        {
            var content = new MultipartFormDataContent();
            foreach (var f in FormFields()) content.Add(new StringContent(f.Value), f.Key);
            content.Add(new ByteArrayContent(data), NameOf(fileField), fileName);
            string b = NameOf(button);
            // The clicked button is sent with an empty value.
            content.Add(new StringContent(""), b);
            var action = Attr(Regex.Match(Html, "<form\\b[^>]*>", RegexOptions.IgnoreCase).Value, "action");
            return Take(http.PostAsync(string.IsNullOrEmpty(action) ? Url : new Uri(Url, action), content).Result);
        }

        /// <summary>
        /// Tags become spaces before entities are decoded, so text from adjacent elements stays
        /// apart.
        /// </summary>
        public string Text { get { return HttpUtility.HtmlDecode(Regex.Replace(Html, "<[^>]*>", " ")); } }
    }
}
