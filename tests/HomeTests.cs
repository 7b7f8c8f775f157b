// A1 home pages (main site and city site) and A2 verification-code image.
using System.Web;
using Xunit;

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
    public async Task City_host_lands_on_city_home_with_its_own_name()
    {
        var row = Db.Rows("Select w.DomainName, p.WebName From bst_System_Subweb As w Inner Join bst_System_Parameter As p On w.Webid=p.Subid Where w.Flag=1")[0];
        var b = new Browser((string)row[0]);
        var page = HttpUtility.HtmlDecode(await b.Get("/"));
        Assert.EndsWith("/Index_City.aspx", b.Url.AbsolutePath);
        Assert.Contains((string)row[1], page);
    }

    [Fact]
    public async Task Verification_code_is_an_image_and_sets_its_cookie()
    {
        var b = new Browser();
        await b.Get("Default.aspx");
        Assert.StartsWith("image/", b.Response.Content.Headers.ContentType!.MediaType!.ToLower());
        Assert.Equal("GIF8"u8.ToArray(), b.Body[..4]);
        Assert.Matches("^[0-9]{4}$", b.Cookie("CheckCode"));
    }
}
