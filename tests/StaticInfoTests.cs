// Static pages: news, headhunt job, priority person (Public/Template, c_Public/Template, written under Html/) frame
// their live parts from Controls/Template (C_Controls/Template on the city) and count visits by Public/ReadClick.aspx,
// on the main site (host null) and the city site. No page links these static pages: the tests click to the record's row
// from the home page, then open the page where Build_Html* writes it, and load its frames and scripts as a browser does.
// Setup rows written straight to the database are marked "setup": the passed advance resume.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

// The same class as NewsVideoTests, whose helpers (Open, Admin, Person, Company ...) these tests use
public partial class NewsVideoTests
{
    static string WebName(string? host) => (string)Db.Scalar("Select WebName From bst_System_Parameter Where Subid=@s", ("@s", Subid(host)))!;

    // Loads the frame (iframe) or script of the page whose address matches, from the page's address; the browser stays
    // in the frame when stay, else it is on the page again
    static async Task<string> Load(Browser b, string tag, string pattern, bool stay = false)
    {
        var (html, url) = (b.Html, b.Url);
        var src = Regex.Matches(html, $@"<{tag}\b[^>]*\bsrc=""([^""]*)""").Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).FirstOrDefault(s => Regex.IsMatch(s, pattern));
        Assert.True(src != null, $"{url}: no {tag} {pattern}");
        var page = await b.Get(src);
        if (!stay) (b.Html, b.Url) = (html, url);
        return page;
    }

    // Clicks a framed search button: its window.open builds the results address from the form's fields
    static Task<string> FramedSearch(Browser b, string button, Dictionary<string, string> values)
    {
        var js = HttpUtility.HtmlDecode(Regex.Match(b.Html, $@"id=""{button}""[^>]*onclick=""window\.open\(([^""]*)\)""").Groups[1].Value);
        Assert.NotEmpty(js);
        js = Regex.Replace(js, @"(?:encodeURIComponent\()?document\.Form1\.(\w+)\.value\)?", m => "'" + Uri.EscapeDataString(values.GetValueOrDefault(m.Groups[1].Value, "0")) + "'");
        return b.Get(string.Concat(Regex.Matches(js, "'([^']*)'").Select(m => m.Groups[1].Value)));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Static_news_page_frames_its_channel_header_and_right_column_and_counts_hits(string? host)
    {
        var a = await Admin(host);
        var b = await Open(host);
        foreach (var (channel, type, sub) in new[] { ("Employment", 1001, 1011), ("Hr", 1002, 1019), ("Train", 1003, 1027), ("Campus", 1004, 1035), ("Headhunt", 1005, 1045), ("Public", 1006, 1044) })
        {
            var title = Unique("静态");
            await a.Get($"/{Office(host)}/Info_Add.aspx");
            await a.Post("btn_Submit", new() { ["ddl_Typeid"] = $"{type}", ["hid_TypeSubid"] = $"{sub}", ["txt_Title"] = title, ["txt_Content"] = title + "正文", ["chk_Flag"] = "on", ["chk_Hot"] = "on" });
            var nid = Id("Select Nid From bst_Information_Base Where Title=@t", ("@t", title));
            if (channel == "Employment")
            {
                await b.Get("/");
                await b.Follow(@"Info/Employment\.aspx$");
                Assert.Matches($@"Employment_Detail\.aspx\?Newid={nid}'", b.Html);   // its row in the channel's index
            }
            Assert.Contains(title + "正文", Text(await b.Get($"/Html/Info/{nid}.html")));
            Assert.Contains(WebName(host), await Load(b, "iframe", $@"/Template/Header_Info_{channel}\.aspx"));
            Assert.Matches($@"{channel}_Detail\.aspx\?Newid={nid}'[^>]*>{title}<", await Load(b, "iframe", $@"/Template/Right_Info_{channel}\.aspx"));
            await Load(b, "iframe", "/Template/Footer.aspx");
            for (var i = 1; i <= 2; i++)
            {
                var script = await Load(b, "script", $@"ReadClick\.aspx\?TypeName=Info&Param={nid}$");
                Assert.Equal(i, Id("Select Hits From bst_Information_Base Where Nid=@n", ("@n", nid)));
                Assert.Equal($"document.write({i});", script.Trim());
            }
        }
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Static_headhunt_job_page_shows_its_contact_search_box_and_visits(string? host)
    {
        var job = Unique("静猎");
        var a = await Admin(host);
        await a.Get($"/{Office(host)}/Headhunt_Job_Add.aspx");
        await a.Post("btn_Submit", new() { ["txt_JobName"] = job, ["txt_CompanyName"] = job + "公司", ["ddl_Trade"] = "2", ["ddl_WorkPlaceArea"] = "1001",
            ["hid_WorkPlaceCity"] = "1101", ["txt_Mans"] = "2", ["txt_YearPay"] = "50万", ["txt_JobDesc"] = job + "职责", ["txt_Require"] = "十年", ["txt_Linkman"] = "钱顾问", ["txt_Email"] = "hh@example.com" });
        var heaid = Id("Select Heaid From bst_Headhunt_Job Where JobName=@j", ("@j", job));

        var b = await Open(host);
        await b.Follow(@"Headhunt/Index\.aspx$");
        Assert.Matches($@"Job_Detail\.aspx\?Heaid={heaid}'", b.Html);
        Assert.Contains("钱顾问", Text(await b.Get($"/Html/HeadhuntJob/{heaid}.html")));
        Assert.Contains("hh@example.com", b.Html);
        Assert.Contains(WebName(host), await Load(b, "iframe", @"/Template/Header_Headhunt_Job\.aspx"));
        await Load(b, "iframe", "/Template/Footer.aspx");
        Assert.Equal("document.write(1);", (await Load(b, "script", $@"ReadClick\.aspx\?TypeName=HeadhuntJob&Param={heaid}$")).Trim());
        Assert.Equal(1, Id("Select VisitNum From bst_Headhunt_Job Where Heaid=@h", ("@h", heaid)));

        // the framed search box: its newest jobs link the job, its search finds it
        await Load(b, "iframe", @"/Template/Headhunt_JobSearch\.aspx", stay: true);
        Assert.Matches($@"{C(host)}Headhunt/Job_Detail\.aspx\?Heaid={heaid}'", b.Html);
        Assert.Contains(job, Text(await FramedSearch(b, "btn_SearchJob", new() { ["Key"] = job })));
        Assert.EndsWith($"/{C(host)}Headhunt/Job_Search.aspx", b.Url.AbsolutePath);
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Static_priority_person_page_shows_search_box_and_contact_to_members(string? host)
    {
        var name = Unique("sp");
        await Person(host, name);
        var real = Unique("静才");
        // setup: a contact, a real name and a passed advance resume
        var perid = Id("Select Perid From bst_Person_Account Where Username=@u", ("@u", name));
        Db.Rows("Update bst_Person_Basic Set RealName=@r, Sex=1, Degree=5, BirthDate='1980-01-01', Contact1=1, ContactWay1='13900001111' Where Perid=@p", ("@r", real), ("@p", perid));
        Db.Rows("Insert Into bst_Person_Advance (Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,EduDesc,WorkDesc,Achievement,Appraise,Flag) Values (@p,@u,8,'2|','1001-1101|','1001-1101|','硕士','十年管理',@a,'自评',1)",
            ("@p", perid), ("@u", name), ("@a", real + "的业绩"));
        var advid = Id("Select Advid From bst_Person_Advance Where Perid=@p", ("@p", perid));
        var a = await Admin(host);
        await a.Get($"/{Office(host)}/System_HtmlUpdate.aspx");
        await a.Post("btn_AdvancePerson", new() { ["txt_AdvancePersonMin"] = $"{advid}", ["txt_AdvancePersonMax"] = $"{advid}" });

        // a member company (setup: the membership with right 12) and a free one
        var member = Unique("sm");
        var m = await Company(host, member);
        var free = await Company(host, Unique("sf"), vip: false);

        await m.Get("/");
        await m.Follow(@"Headhunt/Index\.aspx$");
        Assert.Matches($@"Person_Detail\.aspx\?Advid={advid}'", m.Html);
        Assert.Contains(real, Text(await m.Get($"/Html/AdvancePerson/{advid}.html")));
        Assert.Contains(WebName(host), await Load(m, "iframe", @"/Template/Header_Headhunt_Person\.aspx"));
        await Load(m, "iframe", "/Template/Footer.aspx");
        Assert.Contains("手机：13900001111", Text(await Load(m, "iframe", $@"/Template/Headhunt_PersonContact\.aspx\?Advid={advid}$")));
        await Load(m, "iframe", @"/Template/Headhunt_PersonSearch\.aspx", stay: true);
        Assert.Contains(real, Text(await FramedSearch(m, "btn_SearchPerson", new() { ["Key"] = real })));

        // a free member sees no contact
        await free.Get($"/Html/AdvancePerson/{advid}.html");
        var contact = Text(await Load(free, "iframe", @"/Template/Headhunt_PersonContact\.aspx"));
        Assert.DoesNotContain("13900001111", contact);
        Assert.Contains("不具有该权限", contact);
    }
}
