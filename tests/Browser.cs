using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;

// The tests' one helper: a browser that keeps its cookie, GETs a page and posts its form back
// (hidden fields, inputs, selected options, the button or __EVENTTARGET), and plain SQL on the
// program's database for a test's own rows.
public class Browser
{
    public const string Site = "http://127.0.0.1:8088";
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
    { DefaultRequestHeaders = { { "User-Agent", "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36" } } };
    public string Html { get; private set; }
    public string Url { get; private set; }

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, Site + path));

    // Posts the current page's form with its fields, the changes given, and the control that posts.
    public string Post(string control, Dictionary<string, string> changes = null, bool isButton = true)
    {
        var fields = Fields();
        foreach (var change in changes ?? new Dictionary<string, string>()) fields[change.Key] = change.Value;
        if (isButton) fields[control] = "x";
        else fields["__EVENTTARGET"] = control;
        var action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
        var request = new HttpRequestMessage(HttpMethod.Post, new System.Uri(new System.Uri(Url), WebUtility.HtmlDecode(action)))
        { Content = new FormUrlEncodedContent(fields) };
        return Send(request);
    }

    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            var name = Attribute(input.Value, "name");
            var type = Attribute(input.Value, "type") ?? "text";
            if (name == null || type == "submit" || type == "image" || type == "button") continue;
            if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked")) continue;
            fields[name] = WebUtility.HtmlDecode(Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Groups[2].Value, "<option([^>]*)>").Select(o => o.Value).ToList();
            var chosen = options.FirstOrDefault(o => o.Contains("selected")) ?? options.FirstOrDefault();
            if (chosen != null) fields[select.Groups[1].Value] = WebUtility.HtmlDecode(Attribute(chosen, "value"));
        }
        foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            fields[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value);
        return fields;
    }

    // The text of the element with the given id.
    public string Text(string id) =>
        WebUtility.HtmlDecode(Regex.Match(Html, "id=\"" + id + "\"[^>]*>(.*?)</", RegexOptions.Singleline).Groups[1].Value);

    static string Attribute(string tag, string name)
    {
        var match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return match.Success ? match.Groups[1].Value : null;
    }

    string Send(HttpRequestMessage request)
    {
        var response = client.Send(request);
        Url = response.RequestMessage.RequestUri.ToString();
        Html = response.Content.ReadAsStringAsync().Result;
        return Html;
    }

    public static void Sql(string sql, params (string, object)[] parameters) => Scalar(sql, parameters);

    public static object Scalar(string sql, params (string, object)[] parameters)
    {
        using var connection = new NpgsqlConnection("Host=127.0.0.1;Port=5433;Database=callcentre;Username=callcentre;Password=callcentre");
        connection.Open();
        using var command = new NpgsqlCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        return command.ExecuteScalar();
    }
}
