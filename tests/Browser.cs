using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;

namespace ProjectMonitor.Tests;

// Drives the running site as a browser does: cookies, the form's fields posted back with its hidden fields,
// controls named by their ID and posted under their full name (ctl00$ContentPlaceHolder1$...).
public class Browser
{
    public const string Director = "director@company.example", DirectorPassword = "director123";
    public const string Employee = "employee@company.example", EmployeePassword = "employee123";
    const string ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=Project_monitor;User ID=sa;Password=project_monitor;Encrypt=false";

    /// <summary>
    /// One handler and its CookieContainer carry the session cookie across every request of this
    /// Browser. WithoutSession builds a new client, so its cookie jar starts empty.
    /// </summary>
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    public string Html { get; private set; } = "";
    public Uri Url { get; private set; }

    public static async Task<Browser> SignIn(string email, string password)
    {
        var browser = new Browser();
        await browser.Open("index.aspx");
        await browser.Submit("btnSignin", ("txtEmail", email), ("txtPassword", password));
        return browser;
    }

    // The same page in a browser without the session cookie, as when the session has expired.
    public Browser WithoutSession() => new() { Html = Html, Url = Url };

    public async Task<string> Open(string path) => await Read(await client.GetAsync(path));

    // Clicks a submit button after setting fields (a check box: "on" ticks it, null clears it).
    public Task<string> Submit(string button, params (string id, string value)[] fields)
    {
        var form = Fill(fields);
        // Fill never posts any button, so the server sees only the one clicked, under its full
        // name and with its own value.
        form[Name(button)] = Attr(Tag(Name(button)), "value") ?? "";
        return Post(form);
    }

    // A __doPostBack link (LinkButton, grid command): the index-th target ending in id, with its argument.
    public Task<string> Click(string id, int index = 0, params (string id, string value)[] fields)
    {
        // EndsWith lets a short ID such as "lnkedit" match the target of any grid row. ElementAt
        // throws when fewer than index + 1 links match.
        var link = Links(Html).Where(l => l.target.EndsWith(id)).ElementAt(index);
        return PostBack(link.target, link.argument, fields);
    }

    // The __doPostBack link in the row that shows text whose target ends in id or whose argument is id or id$...
    public Task<string> ClickInRow(string text, string id, params (string id, string value)[] fields)
    {
        // Row gives "" when no row shows text, so First then throws instead of clicking a link
        // elsewhere on the page.
        var link = Links(Row(text)).First(l => l.target.EndsWith(id) || l.argument == id || l.argument.StartsWith(id + "$"));
        return PostBack(link.target, link.argument, fields);
    }

    /// <summary>
    /// The page is decoded first so quotes written as HTML entities inside onclick or href still
    /// match.
    /// </summary>
    static IEnumerable<(string target, string argument)> Links(string html) =>
        Regex.Matches(WebUtility.HtmlDecode(html), @"__doPostBack\('([^']*)','([^']*)'\)").Select(m => (m.Groups[1].Value, m.Groups[2].Value));

    Task<string> PostBack(string target, string argument, (string id, string value)[] fields)
    {
        var form = Fill(fields);
        form["__EVENTTARGET"] = target;
        form["__EVENTARGUMENT"] = argument;
        return Post(form);
    }

    // Changes an AutoPostBack drop-down list.
    public Task<string> Select(string id, string value) => PostBack(Name(id), "", [(id, value)]);

    public async Task<string> PageMethod(string path, string json)
    {
        var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
        var response = await client.PostAsync(path, content);
        return await response.Content.ReadAsStringAsync();
    }

    public string Name(string id)
    {
        // The optional "...$" prefix lets a bare ID match a full name. The first control in the
        // page whose name ends in id wins.
        var match = Regex.Match(Html, "name=\"((?:[^\"]*\\$)?" + Regex.Escape(id) + ")\"");
        if (!match.Success) throw new InvalidOperationException("no control " + id + " on " + Url);
        return match.Groups[1].Value;
    }

    public string Text(string id)
    {
        // Client IDs join parents with "_", so the id may carry a prefix. Inner tags are stripped
        // and the text trimmed. A missing element gives null, and tests assert on that.
        var match = Regex.Match(Html, "<(\\w+)[^>]* id=\"(?:[^\"]*_)?" + Regex.Escape(id) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
        return match.Success ? WebUtility.HtmlDecode(Regex.Replace(match.Groups[2].Value, "<[^>]*>", "")).Trim() : null;
    }

    /// <summary>
    /// The prefix, a space and eight hex digits keep rows from earlier runs of the same test apart,
    /// since nothing clears the database.
    /// </summary>
    public static string Unique(string prefix) => prefix + " " + Guid.NewGuid().ToString("N")[..8];

    // The table row that shows text, and the full name of a control in it.
    public string Row(string text) => Regex.Matches(Html, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).FirstOrDefault(r => r.Contains(text)) ?? "";

    /// <summary>
    /// A missing row or control gives "", because a failed match's group is empty.
    /// </summary>
    public string NameInRow(string text, string id) => Regex.Match(Row(text), "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"").Groups[1].Value;

    public string Value(string id) => Attr(Tag(Name(id)), "value");

    async Task<string> Post(Dictionary<string, string> form) => await Read(await client.PostAsync(Url, new FormUrlEncodedContent(form)));

    async Task<string> Read(HttpResponseMessage response)
    {
        // This is the address after any redirect, so a bounce to index.aspx shows up in Url. Post
        // sends the next form back here.
        Url = response.RequestMessage.RequestUri;
        Html = await response.Content.ReadAsStringAsync();
        // Url and Html are set before the check, so a failed status message carries the body.
        Assert.True(response.IsSuccessStatusCode, Url + ": " + (int)response.StatusCode + "\n" + Html);
        return Html;
    }

    Dictionary<string, string> Fill((string id, string value)[] fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
        {
            string tag = input.Value, type = Attr(tag, "type") ?? "text", name = Attr(tag, "name");
            // Done as a browser does it: unticked boxes and radios are left out, and no button is
            // sent.
            if (name == null || type is "submit" or "button" or "image" || (type is "checkbox" or "radio" && !tag.Contains("checked"))) continue;
            // A ticked box without a value attribute posts "on".
            form[name] = Attr(tag, "value") ?? (type is "checkbox" or "radio" ? "on" : "");
        }
        foreach (Match select in Regex.Matches(Html, "<select [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(select.Groups[2].Value, "<option[^>]*>").Select(o => o.Value).ToList();
            // With no option marked selected, the first option is posted. A list with no options
            // posts nothing.
            var chosen = options.FirstOrDefault(o => o.Contains("selected")) ?? options.FirstOrDefault();
            if (chosen != null) form[select.Groups[1].Value] = Attr(chosen, "value");
        }
        foreach (Match area in Regex.Matches(Html, "<textarea [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            form[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value).TrimStart('\r', '\n');
        foreach (var (id, value) in fields)
        {
            // A null value removes the field, which is how a check box is posted unticked.
            if (value == null) form.Remove(Name(id));
            else form[Name(id)] = value;
        }
        return form;
    }

    string Tag(string name) => Regex.Match(Html, "<input [^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>").Value;

    static string Attr(string tag, string attr)
    {
        // The leading whitespace keeps attr from matching the end of a longer attribute name. An
        // absent attribute gives null, so it can be told apart from an empty one.
        var match = Regex.Match(tag, "\\s" + attr + "=\"([^\"]*)\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    // The last message of the mail log (run/mail.log) that has all the parts, waiting a few seconds for it; null when none came.
    public static async Task<string> Mail(params string[] parts)
    {
        string mail = null;
        // Reads MAIL_LOG up to 40 times, 250 ms apart, so it waits about 10 seconds. The delay
        // runs only after a read that found nothing.
        for (int i = 0; i < 40 && mail == null; i++, await Task.Delay(250))
            mail = File.ReadAllText(Environment.GetEnvironmentVariable("MAIL_LOG")).Split("MESSAGE FOLLOWS").LastOrDefault(m => parts.All(m.Contains));
        return mail;
    }

    // The database, read and written through the SQL Server stand-in.
    public static DataTable Query(string sql)
    {
        var table = new DataTable();
        using var adapter = new SqlDataAdapter(sql, ConnectionString);
        adapter.Fill(table);
        return table;
    }

    /// <summary>
    /// Throws when the query returns no rows.
    /// </summary>
    public static object Scalar(string sql) => Query(sql).Rows[0][0];

    public static int Execute(string sql)
    {
        using var connection = new SqlConnection(ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        return command.ExecuteNonQuery();
    }
}
