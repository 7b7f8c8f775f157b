// Drives the running site's Web Forms pages as a browser would: cookies, redirects, and post backs
// that send the page's fields (__VIEWSTATE, __EVENTVALIDATION ...) with the clicked button.
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;
using MySqlConnector;

// One page at a time: tests share the site's sessions and database
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Browser
{
    public static readonly Uri Site = new(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/");
    public readonly CookieContainer Cookies = new();
    readonly HttpClient http;
    public Uri Url;                 // the address of the page last read (after redirects)
    public string Html = "";
    public HttpResponseMessage Response = new();
    public byte[] Body = [];

    // host: the host name to send (e.g. a city site's domain); every name is served by Site's address
    public Browser(string? host = null)
    {
        Url = host == null ? Site : new UriBuilder(Site) { Host = host }.Uri;
        http = new HttpClient(new SocketsHttpHandler
        {
            CookieContainer = Cookies,
            ConnectCallback = async (_, ct) =>
            {
                var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                await socket.ConnectAsync(Site.Host, Site.Port, ct);
                return new NetworkStream(socket, true);
            }
        });
    }

    public Task<string> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Url, path)));

    // Posts the page's form back with the given field values; button is the clicked button's name;
    // file, if given, is sent as multipart/form-data in the named file field
    public Task<string> Post(string? button, Dictionary<string, string>? values = null, (string Field, string Name, byte[] Data)? file = null)
    {
        var form = new List<KeyValuePair<string, string>>();
        void Add(string name, string value) => form.Add(new(name, HttpUtility.HtmlDecode(value)));
        foreach (Match m in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name") ?? "";
            if (name == button)
            {
                if (type == "image") { Add(name + ".x", "1"); Add(name + ".y", "1"); }
                else Add(name, Attr(m.Value, "value") ?? "");
            }
            else if (type is "hidden" or "text" or "password")
                Add(name, Attr(m.Value, "value") ?? "");
            else if (type is "checkbox" or "radio" && m.Value.Contains("checked"))
                Add(name, Attr(m.Value, "value") ?? "on");   // a box without a value sends "on", as browsers do
        }
        foreach (Match m in Regex.Matches(Html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var options = Regex.Matches(m.Groups[2].Value, @"<option\b[^>]*>").Select(o => o.Value).ToList();
            var chosen = options.FirstOrDefault(o => o.Contains("selected")) ?? options.FirstOrDefault();
            if (chosen != null) Add(Attr(m.Groups[1].Value, "name") ?? "", Attr(chosen, "value") ?? "");
        }
        foreach (Match m in Regex.Matches(Html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            Add(Attr(m.Groups[1].Value, "name") ?? "", m.Groups[2].Value);
        foreach (var (name, value) in values ?? [])
        {
            form.RemoveAll(f => f.Key == name);
            form.Add(new(name, value));
        }
        var action = Attr(Regex.Match(Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase).Value, "action") ?? "";
        HttpContent content = new FormUrlEncodedContent(form);
        if (file is { } f)
        {
            var multi = new MultipartFormDataContent();
            foreach (var (name, value) in form) multi.Add(new StringContent(value), name);
            multi.Add(new ByteArrayContent(f.Data), f.Field, f.Name);
            content = multi;
        }
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, HttpUtility.HtmlDecode(action))) { Content = content });
    }

    async Task<string> Send(HttpRequestMessage request)
    {
        Response = await http.SendAsync(request);
        Url = Response.RequestMessage!.RequestUri!;
        Body = await Response.Content.ReadAsByteArrayAsync();
        Html = System.Text.Encoding.UTF8.GetString(Body);
        var error = Regex.Match(Html, @"class=""exceptionMessage"">(.*?)</h2>", RegexOptions.Singleline);
        if (error.Success) throw new HttpRequestException($"{Url}: {HttpUtility.HtmlDecode(error.Groups[1].Value)}");
        return Html;
    }

    // Clicks the first link whose address or text matches pattern (a regular expression), as a user would
    public Task<string> Follow(string pattern)
    {
        foreach (Match m in Regex.Matches(Html, @"<a\b[^>]*?\bhref\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))[^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var href = HttpUtility.HtmlDecode(m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value);
            if (!href.StartsWith("javascript:") && (Regex.IsMatch(href, pattern) || Regex.IsMatch(Helpers.Text(m.Groups[4].Value), pattern)))
                return Get(href);
        }
        throw new Xunit.Sdk.XunitException($"{Url}: no link matches {pattern}");
    }

    // Clicks an upload button: opens the upload window that its onclick names, sends the file there and gives back
    // the window's address and answer; the browser is then on the form again, as the window's opener still is
    public async Task<(Uri Window, string Page)> Upload(string button, string name, byte[] data)
    {
        var (form, url) = (Html, Url);
        var tag = HttpUtility.HtmlDecode(Regex.Match(form, @"<input\b[^>]*\bid=""" + button + @"""[^>]*>").Value);
        var open = Regex.Match(tag, @"window\.open\('([^']*UpLoadFile\.aspx[^']*)'").Groups[1].Value;
        if (open == "") throw new Xunit.Sdk.XunitException($"{Url}: {button} opens no upload window");
        await Get(open);
        var (window, page) = (Url, await Post("btn_Submit", null, ("UploadFile", name, data)));
        (Html, Url) = (form, url);
        return (window, page);
    }

    // Clicks a button whose window takes a box's value (window.open('...'+encodeURIComponent(document.Form1.box.value),...)),
    // the box holding value; gives back the window's answer; the browser is then on the form again
    public async Task<string> Window(string button, string box, string value)
    {
        var (form, url) = (Html, Url);
        var tag = HttpUtility.HtmlDecode(Regex.Match(form, @"<input\b[^>]*\bid=""" + button + @"""[^>]*>").Value);
        var open = Regex.Match(tag, @"window\.open\('([^']*)'\+encodeURIComponent\(document\.Form1\." + box + @"\.value\)").Groups[1].Value;
        if (open == "") throw new Xunit.Sdk.XunitException($"{Url}: {button} opens no window with {box}");
        var page = await Get(open + Uri.EscapeDataString(value));
        (Html, Url) = (form, url);
        return page;
    }

    public string? Cookie(string name) => Cookies.GetCookies(Url)[name]?.Value;

    static string? Attr(string tag, string name)
    {
        var m = Regex.Match(tag, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value : null;
    }
}

// What the database holds (MariaDB behind the SQL Server replacement)
public static class Db
{
    static readonly string Cs = Environment.GetEnvironmentVariable("MARIADB_CS")
        ?? "Server=127.0.0.1;Port=3307;Database=dranovio;User ID=dranovio;Password=dranovio;";

    public static List<object[]> Rows(string sql, params (string Name, object Value)[] args)
    {
        using var conn = new MySqlConnection(Cs);
        conn.Open();
        using var cmd = new MySqlCommand(sql, conn);
        foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value);
        using var reader = cmd.ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    public static object? Scalar(string sql, params (string Name, object Value)[] args) => Rows(sql, args).FirstOrDefault()?[0];
}

// What several test files need besides the browser: unique names, a page's text, the site's password hash,
// and the messages the mail sink stored (MAIL_DIR, else every mail folder under .run)
public static class Helpers
{
    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];
    public static string Text(string html) => HttpUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " "));
    public static string Md5(string s) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s)));
    public static IEnumerable<string> Mails => Directory.GetFiles(Environment.GetEnvironmentVariable("MAIL_DIR")
        ?? Path.Combine(AppContext.BaseDirectory, "../../../../.run"), "*.eml", SearchOption.AllDirectories).Select(File.ReadAllText);
    public static IEnumerable<string> MailsTo(string address) => Mails.Where(m => m.Contains("To: <" + address + ">"));
}
