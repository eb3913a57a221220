using System.Net;
using System.Text.RegularExpressions;

namespace WebApplication4.Tests
{
    // The site that "host/run test" serves: reads a page, and posts it back with its own hidden fields.
    public static class Site
    {
        public static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };

        public static string Get(string path)
        {
            return Client.GetStringAsync(path).Result;
        }

        // fields: name, value, name, value, ...; a button posts its name as a browser does.
        public static string PostBack(string path, string page, params string[] fields)
        {
            Dictionary<string, string> form = Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            HttpResponseMessage response = Client.PostAsync(path, new FormUrlEncodedContent(form)).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        // The name of the first control after the text whose name ends in control, such as a row's button.
        public static string NameAfter(string page, string text, string control)
        {
            return Regex.Match(page, Regex.Escape(text) + "[\\s\\S]*?name=\"([^\"]*" + control + ")\"").Groups[1].Value;
        }
    }
}
