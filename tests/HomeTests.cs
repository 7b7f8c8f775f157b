// Home pages (main site and city site): city links, the 每周精彩 box, company links; verification-code image.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class HomeTests
{
    [Fact]
    public async Task Home_page_shows_site_name_and_reference_lists()
    {
        var b = new Browser();
        var page = HttpUtility.HtmlDecode(await b.Get("Index.aspx"));
        Assert.Contains((string)Db.Scalar("Select WebName From bst_System_Parameter Where Subid=0")!, page);
        var lists = Db.Rows("Select cnJobName From bst_System_JobType Where Parentid=0 And Jid>1000")
            .Concat(Db.Rows("Select cnPlaceName From bst_System_Place Where Parentid=0 And Pid>1000"))
            .Concat(Db.Rows("Select Left(cnName,3) From bst_System_Subweb Where Flag=1"));
        Assert.NotEmpty(lists);
        foreach (var row in lists) Assert.Contains((string)row[0], page);
    }

    [Fact]
    public async Task Home_page_login_box_posts_back()
    {
        var b = new Browser();
        await b.Get("Index.aspx");
        var page = await b.Post("img_Login", new() { ["txt_Username"] = "nobody_here", ["txt_Password"] = "wrong" });
        Assert.Contains("登录失败", page);
    }

    [Fact]
    public async Task City_link_on_the_home_page_opens_the_city_home_with_its_own_name()
    {
        var row = Db.Rows("Select w.DomainName, p.WebName From bst_System_Subweb As w Inner Join bst_System_Parameter As p On w.Webid=p.Subid Where w.Flag=1")[0];
        var b = new Browser();
        await b.Get("Index.aspx");
        var page = HttpUtility.HtmlDecode(await b.Follow($"^http://{Regex.Escape((string)row[0])}$"));   // port 80, where nginx also listens
        Assert.Equal($"http://{row[0]}/Index_City.aspx", b.Url.ToString());
        Assert.Contains((string)row[1], page);
    }

    // The back-office logins show the code image beside the code box; it sets the code the login compares
    [Theory, InlineData(null), InlineData("city1.localhost")]
    public async Task Back_office_login_shows_the_verification_code_image_that_sets_its_cookie(string? host)
    {
        var b = new Browser(host);
        if (host != null) await b.Get("/");
        var page = await b.Get(host == null ? "/WebOffices/Login.aspx" : "/c_WOffices/Login.aspx");
        Assert.Matches(@"name=""txt_CheckCode""[^>]*/?>\s*<img src=""\.\./Default\.aspx"">", page);
        await b.Get("../Default.aspx");
        Assert.StartsWith("image/", b.Response.Content.Headers.ContentType!.MediaType!.ToLower());
        Assert.Equal("GIF8"u8.ToArray(), b.Body[..4]);
        Assert.Matches("^[0-9]{4}$", b.Cookie("CheckCode"));
    }

    // News filed in the back office under 公共资讯 / 每周精彩 (1049) shows in the home page's 每周精彩 box and opens
    [Theory, InlineData(null), InlineData("city1.localhost")]
    public async Task Weekly_box_lists_news_filed_under_it_in_the_back_office(string? host)
    {
        var a = new Browser(host);
        if (host != null) await a.Get("/");
        var off = host == null ? "/WebOffices/" : "/c_WOffices/";
        await a.Get(off + "Login.aspx");
        await a.Get("../Default.aspx");
        await a.Get(off + "Login.aspx");
        await a.Post("ibn_Login", new() { ["txt_Username"] = "admin", ["txt_Password"] = "admin888", ["txt_CheckCode"] = a.Cookie("CheckCode")! });
        await a.Get("Header.aspx");   // the top frame
        await a.Follow(@"Menu/Left10\.aspx$");
        await a.Follow("Info_Add");
        var title = Unique("w");
        await a.Post("btn_Submit", new() { ["txt_Title"] = title, ["ddl_Typeid"] = "1006", ["hid_TypeSubid"] = "1049", ["txt_Content"] = "Weekly body", ["chk_Flag"] = "on" });

        var b = new Browser(host);
        var home = await b.Get(host == null ? "Index.aspx" : "/");
        Assert.Contains(title, Regex.Match(home, "每周精彩</h3>(.*?)<h3>", RegexOptions.Singleline).Groups[1].Value);
        Assert.Contains("Weekly body", Text(await b.Follow(title)));
    }

    // A company's name in the home page's newest-jobs list opens its detail page (Browse/Index sends there by UrlSign's default)
    [Theory, InlineData(null), InlineData("city1.localhost")]
    public async Task Company_name_in_the_newest_jobs_list_opens_its_detail_page(string? host)
    {
        var name = Unique("Co");
        // setup: a company with a passed job (registering and publishing are other areas')
        Db.Rows("Insert Into bst_Company_Account (Username, Password, CompanyName, CompanyMemo, Subid, UpdateDate) Values (@u, '', @u, 'We make things', @s, Now())", ("@u", name), ("@s", host == null ? 0 : 1));
        Db.Rows("Insert Into bst_Company_Job (Comid, Username, JobName, JobFlag, ValidityDays, CreateDate, UpdateDate) Select Comid, Username, 'Clerk', 1, 30, Now(), Now() From bst_Company_Account Where Username=@u", ("@u", name));
        var b = new Browser(host);
        await b.Get(host == null ? "Index.aspx" : "/");
        var page = Text(await b.Follow($"^{name}$"));
        Assert.EndsWith("/Browse/CompanyDetail.aspx", b.Url.AbsolutePath);
        Assert.Contains("We make things", page);
        Assert.Contains("<b>1</b>", await b.Get(b.Url.PathAndQuery + "&PageNo=0"));   // a page number before the first shows the first page of its jobs
    }
}
