// The tests' one helper: a cookie session against the site that `lorvanex.sh test` serves on
// localhost, Web Forms post-backs that send back what the form holds, and the test database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorvanex.Tests
{
    /// <summary>
    /// One cookie session against the test server. Test parallelization is off for the whole
    /// assembly because all tests share that server and one database.
    /// </summary>
    public class Site
    {
        public const string Root = "http://localhost:8080/";
        readonly HttpClient client;
        public string Html { get; private set; }
        public string Url { get; private set; }

        public Site()
        {
            // Each Site keeps its own cookies, so a new Site is always signed out.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
        }

        public string Get(string path)
        {
            Url = Root + path;
            // Blocks on the request. GetStringAsync throws when the status is not a success.
            Html = client.GetStringAsync(Url).Result;
            return Html;
        }

        /// <summary>Posts the page last fetched back to itself: every field as the form holds it, then the given ones.</summary>
        public string PostBack(Dictionary<string, string> fields, string button = "btn_Submit", IEnumerable<KeyValuePair<string, byte[]>> files = null)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
                // A browser skips these fields too. Submit buttons are left out so that only the
                // button named below counts as clicked.
                if (name == null || type == "submit" || type == "file" || ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")))
                    continue;
                form.Add(Pair(name, Attr(m.Value, "value") ?? ""));
            }
            foreach (Match m in Regex.Matches(Html, @"<select\b([^>]*)>([\s\S]*?)</select>", RegexOptions.IgnoreCase))
            {
                var options = Regex.Matches(m.Groups[2].Value, @"<option\b[^>]*>").Cast<Match>().ToList();
                // A browser does the same: with no selected option, the first one is sent. A
                // select with no options sends nothing.
                var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
                if (chosen != null)
                    form.Add(Pair(Attr(m.Groups[1].Value, "name"), Attr(chosen.Value, "value")));
            }
            foreach (Match m in Regex.Matches(Html, @"<textarea\b([^>]*)>([\s\S]*?)</textarea>", RegexOptions.IgnoreCase))
                form.Add(Pair(Attr(m.Groups[1].Value, "name"), HttpUtility.HtmlDecode(m.Groups[2].Value.Trim('\r', '\n', '\t'))));
            foreach (var field in fields)
            {
                string name = FieldName(field.Key);
                // The value given replaces what the form held, so each field is sent only once.
                form.RemoveAll(p => p.Key == name);
                form.Add(Pair(name, field.Value));
            }
            if (button != null)
                form.Add(Pair(FieldName(button), "submit"));
            var content = new MultipartFormDataContent();
            foreach (var p in form)
                content.Add(new StringContent(p.Value), p.Key);
            foreach (var file in files ?? new KeyValuePair<string, byte[]>[0])
                content.Add(new ByteArrayContent(file.Value), FieldName(file.Key), "picture.png");
            string action = Attr(Regex.Match(Html, @"<form\b[^>]*>").Value, "action");
            // The action is HTML-encoded, for example &amp;. It is decoded and then resolved
            // against the current URL.
            Url = new Uri(new Uri(Url), HttpUtility.HtmlDecode(action)).ToString();
            // PostAsync does not throw on an error status, so an error page ends up in Html.
            Html = client.PostAsync(Url, content).Result.Content.ReadAsStringAsync().Result;
            return Html;
        }

        /// <summary>Fills in an admin add page and saves it; returns the new item's ID, or 0 with the page's message.</summary>
        public int Add(string path, Dictionary<string, string> fields, IEnumerable<KeyValuePair<string, byte[]>> files = null)
        {
            Get(path);
            // The match is case-sensitive, so the link must read "Detail.Aspx".
            Match m = Regex.Match(PostBack(fields, "btn_Submit", files), @"Detail\.Aspx\?ID=(\d+)");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }

        /// <summary>Opens an admin detail page and saves it with the given fields.</summary>
        public string Edit(string path, int id, Dictionary<string, string> fields, IEnumerable<KeyValuePair<string, byte[]>> files = null)
        {
            Get(path + "?ID=" + id);
            return PostBack(fields, "btn_Submit", files);
        }

        /// <summary>The full name of the control whose ID ends with the given one.</summary>
        public string FieldName(string id)
        {
            // Web Forms prefixes nested controls with "container$". The first name that ends in
            // "$" + id, or is exactly id, wins.
            Match m = Regex.Match(Html, "name=\"([^\"]*\\$)?" + Regex.Escape(id) + "\"");
            Assert.True(m.Success, "no field " + id + " on " + Url);
            return m.Groups[1].Value + id;
        }

        static KeyValuePair<string, string> Pair(string k, string v) { return new KeyValuePair<string, string>(k, v); }

        static string Attr(string tag, string name)
        {
            // Only double-quoted values are found. Returns null when the attribute is absent.
            Match m = Regex.Match(tag, @"\b" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        public static Site SignedIn()
        {
            var site = new Site();
            site.SignIn("admin", "admin888");
            return site;
        }

        public string SignIn(string name, string password)
        {
            Get("Admin/Login.aspx");
            return PostBack(new Dictionary<string, string> { { "username", name }, { "password", password } }, "btn_Login");
        }

        /// <summary>The test database, in the site root that the tests are served from.</summary>
        public static string DatabasePath
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "lorvanex.sh")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return Path.Combine(dir, "run/test-site/App_Data/lorvanex.db");
            }
        }

        /// <summary>Runs SQL on the test database; returns the first column of the first row.</summary>
        public static object Sql(string sql)
        {
            // A new connection per call. The timeout lets a write wait while the server holds the
            // database.
            using (var db = new SqliteConnection("Data Source=" + DatabasePath + ";Default Timeout=30"))
            {
                db.Open();
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // Returns null when the statement yields no row.
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>Form fields from pairs of control ID and value.</summary>
        public static Dictionary<string, string> Fields(params string[] pairs)
        {
            var fields = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                fields[pairs[i]] = pairs[i + 1];
            return fields;
        }

        /// <summary>A name no other test uses.</summary>
        public static string Unique(string prefix)
        {
            // Eight hex digits from a new GUID.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
