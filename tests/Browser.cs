using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Npgsql;

// The tests share one database: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The tests' one helper: a browser that keeps its cookie, signs in, GETs a page and posts its form
// back (hidden fields, inputs, selected options, the button or __EVENTTARGET), and plain SQL on
// the program's database for a test's own rows. A control may be named by its ID alone: the name
// that ends in "$ID" on the page is taken.
public class Browser
{
    public const string Site = "http://127.0.0.1:8088";
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true })
    { DefaultRequestHeaders = { { "User-Agent", "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36" } } };
    public string Html { get; private set; }
    public string Url { get; private set; }
    public string ContentType { get; private set; }

    public static string Unique(string name) => name + " " + Guid.NewGuid().ToString("N")[..6];

    public static string Hash(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)))[..11];

    // Signs in on the login page; the seed's admin by default.
    public static Browser SignIn(string user = "admin", string password = "admin")
    {
        var browser = new Browser();
        browser.Get("/Login.aspx");
        browser.Post("btnLogin", new() { ["txtUserName"] = user, ["txtPassword"] = password });
        return browser;
    }

    // A process the admin may view, with a campaign, and its tables made by Process Creation
    // (fields given as name => type, Varchar ones 50 long).
    public static (int pid, int campaign) MakeProcess(string name, params (string name, string type)[] masterFields) =>
        MakeProcess(Random.Shared.Next(100000, 999999), name, masterFields);

    // The process with the id given, made once.
    public static (int pid, int campaign) MakeProcess(int pid, string name, params (string name, string type)[] masterFields)
    {
        if ((long)Scalar("SELECT count(*) FROM process WHERE pid = @p", ("p", pid)) > 0)
            return (pid, Convert.ToInt32(Scalar("SELECT min(campaign_id) FROM campaign_master WHERE process_id = @p", ("p", pid))));
        Sql("INSERT INTO process(pid, process_name, isclosed, process_status) VALUES (@pid, @n, false, true)", ("pid", pid), ("n", name));
        Sql("INSERT INTO process_rights(user_id, process_id, view_process, view_report, export_data) VALUES (1, @pid, true, true, true)", ("pid", pid));
        var campaign = Convert.ToInt32(Scalar("INSERT INTO campaign_master(campaign_name, process_id, status) VALUES (@n, @pid, true) RETURNING campaign_id", ("n", "Campaign " + name), ("pid", pid)));
        var browser = SignIn();
        browser.Get("/cp/ProcessCreation.aspx");
        var fields = new Dictionary<string, string> { ["txtPid"] = pid.ToString() };
        for (int i = 0; i < masterFields.Length; i++)
        {
            var row = "gvMaster$ctl0" + (i + 2) + "$";
            fields[row + "Field_Description"] = masterFields[i].name.Replace("_", " ");
            fields[row + "Field_Name"] = masterFields[i].name;
            fields[row + "Field_Type"] = masterFields[i].type;
            fields[row + "Order_No"] = (i + 1).ToString();
            fields[row + "Field_Length"] = masterFields[i].type == "Varchar" ? "50" : "";
            fields[row + "Control_Type"] = masterFields[i].type == "Date Time" ? "Date Time Picker" : "Text Box";
        }
        browser.Post("btnSave", fields);
        return (pid, campaign);
    }

    // An agent with a free extension, of the process and campaign given or of new ones, made as
    // the masters would hold them.
    public static (string agent, string extension, int pid, int campaign) MakeAgent(string name, int pid = 0, int campaign = 0)
    {
        name = Unique(name);
        pid = pid > 0 ? pid : Random.Shared.Next(100000, 999999);
        var extension = Random.Shared.Next(10000, 19999).ToString();
        Sql("INSERT INTO admin_agent_master(agent_name, agent_password, disable, pid) VALUES (@n, @p, false, @pid)", ("n", name), ("p", Hash("secret")), ("pid", pid));
        Sql("INSERT INTO process(pid, process_name, isclosed) VALUES (@pid, @n, false) ON CONFLICT DO NOTHING", ("pid", pid), ("n", "Process " + name));
        if (campaign == 0)
            campaign = Convert.ToInt32(Scalar("INSERT INTO campaign_master(campaign_name, process_id, status) VALUES (@n, @pid, true) RETURNING campaign_id", ("n", "Campaign " + name), ("pid", pid)));
        Sql("INSERT INTO admin_extention_master(extention_no) VALUES (@e) ON CONFLICT DO NOTHING", ("e", extension));
        return (name, extension, pid, campaign);
    }

    public static Browser SignInAgent((string agent, string extension, int pid, int campaign) a, string password = "secret")
    {
        var browser = new Browser();
        browser.Get("/Login.aspx");
        browser.Post("ddlProcess", new() { ["ddlProcess"] = a.pid.ToString() }, isButton: false);
        browser.Post("btnAgentLogin", new()
        {
            ["txtAgentName"] = a.agent, ["txtAgentPassword"] = password, ["ddlExtention"] = a.extension,
            ["ddlProcess"] = a.pid.ToString(), ["ddlCampaign"] = a.campaign.ToString()
        });
        return browser;
    }

    // Calls an ASP.NET AJAX page method as the page's script does.
    public string PostJson(string path, string json) =>
        Send(new HttpRequestMessage(HttpMethod.Post, Site + path) { Content = new StringContent(json, Encoding.UTF8, "application/json") });

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, Site + path));

    // Posts the current page's form with its fields, the changes given, and the control that posts:
    // a button (an image button sends its click point) or, with isButton false, __EVENTTARGET.
    public string Post(string control, Dictionary<string, string> changes = null, bool isButton = true, string argument = "")
    {
        var fields = Fields();
        foreach (var change in changes ?? new Dictionary<string, string>())
            if (change.Value == null) fields.Remove(Name(change.Key));
            else fields[Name(change.Key)] = change.Value;
        var name = Name(control);
        if (!isButton) { fields["__EVENTTARGET"] = name; fields["__EVENTARGUMENT"] = argument; }
        else if (Regex.IsMatch(Html, "<input[^>]*type=\"image\"[^>]*name=\"" + Regex.Escape(name) + "\"")) { fields[name + ".x"] = "1"; fields[name + ".y"] = "1"; }
        else fields[name] = "x";
        var action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value;
        var request = new HttpRequestMessage(HttpMethod.Post, new System.Uri(new System.Uri(Url), WebUtility.HtmlDecode(action)))
        { Content = new FormUrlEncodedContent(fields) };
        return Send(request);
    }

    // Posts back the first link of the table row that holds the text (a grid's row command).
    public string PostRow(string rowText)
    {
        var row = Regex.Match(Html, "<tr[^>]*>((?!</tr>).)*" + Regex.Escape(rowText) + ".*?</tr>", RegexOptions.Singleline).Value;
        var link = Regex.Match(WebUtility.HtmlDecode(row), "(__doPostBack|WebForm_DoPostback)\\(['\"](?<target>[^'\"]*)['\"],\\s*['\"](?<argument>[^'\"]*)");
        return Post(link.Groups["target"].Value, isButton: false, argument: link.Groups["argument"].Value);
    }

    // Posts back the link with the given text (a LinkButton or LoginStatus).
    public string PostLink(string text)
    {
        var link = Regex.Match(WebUtility.HtmlDecode(Html), "href=\"javascript:__doPostBack\\('(?<target>[^']*)','(?<argument>[^']*)'\\)\"[^>]*>" + Regex.Escape(text) + "</a>");
        return Post(link.Groups["target"].Value, isButton: false, argument: link.Groups["argument"].Value);
    }

    string Name(string id)
    {
        var match = Regex.Match(Html, "[\"'](?<name>[\\w$]*\\$" + Regex.Escape(id) + ")[\"']");
        return match.Success ? match.Groups["name"].Value : id;
    }

    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input(\"[^\"]*\"|[^>\"])*>"))
        {
            var name = Attribute(input.Value, "name");
            var type = Attribute(input.Value, "type") ?? "text";
            if (name == null || type == "submit" || type == "image" || type == "button") continue;
            if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked")) continue;
            fields[name] = WebUtility.HtmlDecode(Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Groups[2].Value, "<option(\"[^\"]*\"|[^>\"])*>").Select(o => o.Value).ToList();
            // A list that takes several choices sends nothing when none is chosen; a drop-down sends its first.
            var chosen = options.FirstOrDefault(o => o.Contains("selected")) ?? (select.Value.Contains("multiple=\"multiple\"") ? null : options.FirstOrDefault());
            if (chosen != null) fields[select.Groups[1].Value] = WebUtility.HtmlDecode(Attribute(chosen, "value"));
        }
        foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            fields[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value);
        return fields;
    }

    // The text of the element with the given id (or one that ends in "_" + id).
    public string Text(string id) =>
        WebUtility.HtmlDecode(Regex.Match(Html, "id=\"(\\w*_)?" + id + "\"[^>]*>(?<text>.*?)</", RegexOptions.Singleline).Groups["text"].Value);

    // The value of the input with the given id.
    public string Value(string id) =>
        WebUtility.HtmlDecode(Attribute(Regex.Match(Html, "<input[^>]*id=\"(\\w*_)?" + id + "\"[^>]*>").Value, "value") ?? "");

    static string Attribute(string tag, string name)
    {
        var match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return match.Success ? match.Groups[1].Value : null;
    }

    string Send(HttpRequestMessage request)
    {
        var response = client.Send(request);
        Url = response.RequestMessage.RequestUri.ToString();
        ContentType = response.Content.Headers.ContentType?.MediaType;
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
