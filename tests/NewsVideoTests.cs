// News, headhunting, part-time market, video and video rooms, on the main site (host null) and the city site.
// Setup rows written straight to the database are marked "setup": memberships, the advance resume, a company job.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public partial class NewsVideoTests
{
    const string City = "city1.localhost";
    static string C(string? host) => host == null ? "" : "c_";
    static string Office(string? host) => host == null ? "WebOffices" : "c_WOffices";
    static int Subid(string? host) => host == null ? 0 : 1;
    static int Id(string sql, params (string, object)[] args) => Convert.ToInt32(Db.Scalar(sql, args));

    static async Task<Browser> Open(string? host)
    {
        var b = new Browser(host);
        await b.Get("/");          // the city home puts the city's Subid in the session
        return b;
    }


    static async Task<Browser> Admin(string? host)
    {
        var b = await Open(host);
        await b.Get("/Default.aspx");
        await b.Get($"/{Office(host)}/Login.aspx");
        await b.Post("ibn_Login", new() { ["txt_Username"] = "admin", ["txt_Password"] = "admin888", ["txt_CheckCode"] = b.Cookie("CheckCode")! });
        return b;
    }

    // Registers and logs in an account: folders of register / login pages, login button
    static async Task<Browser> Account(string? host, string name, string register, string login, string button)
    {
        var b = await Open(host);
        await b.Get($"/{C(host)}{register}/Register.aspx");
        await b.Post("img_Submit", new() { ["txt_Username"] = name, ["txt_Password"] = "pass1234", ["txt_Password2"] = "pass1234", ["txt_Email"] = name + "@example.com", ["chk_Agree"] = "on" });
        await b.Get($"/{C(host)}{login}/Login.aspx");
        await b.Post(button, new() { ["txt_Username"] = name, ["txt_Password"] = "pass1234" });
        return b;
    }
    static Task<Browser> Person(string? host, string name) => Account(host, name, "Resume", "Person", "img_Login");

    static async Task<Browser> Company(string? host, string name, bool vip = true)
    {
        var b = await Account(host, name, "Company", "Company", "ibn_Submit");
        if (!vip) return b;
        // setup: the membership that opens video, rooms and the headhunt person pool (given in the back office's company pages)
        Db.Rows("Update bst_Company_Account Set UserLevel=2, UserSetting='11,12,13,14,15,16,17,18,19,20,21,22,23,24', CompanyName=@n Where Username=@u", ("@n", name + "公司"), ("@u", name));
        await b.Get($"/{C(host)}Company/Login.aspx");
        await b.Post("ibn_Submit", new() { ["txt_Username"] = name, ["txt_Password"] = "pass1234" });
        return b;
    }

    // setup: a real name and a passed advance resume (the person pages that write them are another area's)
    static int Advance(string name, string real)
    {
        var perid = Id("Select Perid From bst_Person_Account Where Username=@u", ("@u", name));
        Db.Rows("Update bst_Person_Basic Set RealName=@r, Sex=1, Degree=5, WorkPlaceArea=1001, WorkPlaceCity=1101 Where Perid=@p", ("@r", real), ("@p", perid));
        Db.Rows("Insert Into bst_Person_Advance (Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,EduDesc,WorkDesc,Achievement,Appraise,Flag) Values (@p,@u,8,'2','1001-1101','1001-1101','硕士','十年管理',@a,'自评',1)",
            ("@p", perid), ("@u", name), ("@a", real + "的业绩"));
        return Id("Select Advid From bst_Person_Advance Where Perid=@p", ("@p", perid));
    }

    // Ticks the grid row's check box that follows the text and clicks the button
    static Task<string> Tick(Browser b, string text, string box, string button)
    {
        var name = Regex.Match(b.Html[b.Html.IndexOf(text)..], $@"name=""([^""]*{box})""").Groups[1].Value;
        return b.Post(button, new() { [name] = "on" });
    }

    // Clicks a search button: its onclick builds the address from the form's fields, as the browser's script does
    // (values names the fields; a list not named keeps its first item, 0 不限)
    static Task<string> Search(Browser b, string button, Dictionary<string, string> values)
    {
        var script = HttpUtility.HtmlDecode(Regex.Match(b.Html, $@"id=""{button}""[^>]*onclick=""location.href=([^""]*)""").Groups[1].Value);
        Assert.NotEmpty(script);
        script = Regex.Replace(script, @"(?:encodeURIComponent\()?document\.Form1\.(\w+)\.value\)?", m => "'" + Uri.EscapeDataString(values.GetValueOrDefault(m.Groups[1].Value, "0")) + "'");
        return b.Get(string.Concat(Regex.Matches(script, "'([^']*)'").Select(m => m.Groups[1].Value)));
    }

    // Follows the paged list's Next link until a link matches, then clicks it
    static async Task<string> Find(Browser b, string pattern)
    {
        while (!Regex.IsMatch(b.Html, $@"href=[""'][^""']*{pattern.TrimEnd('$')}[""']")) await b.Follow("^Next$");
        return await b.Follow(pattern);
    }

    // Each channel's index is reached from the home page's 职场资讯 through the channels' links; the area pages that
    // list a channel's newest items (Train/Index; on the city c_Person, c_Train, c_Campus, c_Headhunt) link them too
    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task News_added_in_back_office_shows_in_its_list_search_and_detail(string? host)
    {
        var a = await Admin(host);
        foreach (var (channel, list, type, sub) in new[] { ("Employment", "Employment_List", 1001, host == null ? 1012 : 1013), ("Hr", "Hr_List", 1002, host == null ? 1020 : 1021),
            ("Train", "Train_List", 1003, host == null ? 1029 : 1030), ("Campus", "Campus_List", 1004, host == null ? 1036 : 1037),
            ("Headhunt", "Headhunt_List", 1005, 1046), ("Public", "Public", 1006, 1044) })
        {
            var title = Unique("新闻");
            await a.Get($"/{Office(host)}/Info_Add.aspx");
            Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["ddl_Typeid"] = $"{type}", ["hid_TypeSubid"] = $"{sub}", ["txt_Title"] = title,
                ["txt_Content"] = title + "正文", ["txt_Author"] = "编辑甲", ["chk_Flag"] = "on" }));
            var nid = Id("Select Nid From bst_Information_Base Where Title=@t And Subid=@s And Typeid=@ty And TypeSubid=@sub", ("@t", title), ("@s", Subid(host)), ("@ty", type), ("@sub", sub));

            // the channel's index, its box of the subcategory (public news: the 招聘信息 box of any channel), the item
            var b = await Open(host);
            await b.Follow(@"Info/Employment\.aspx$");
            var index = Text(await b.Follow($@"(^|/){(channel == "Public" ? "Employment" : channel)}\.aspx$"));
            if (channel != "Public") Assert.Contains(title, index);
            await b.Follow($@"{list}\.aspx\?Classid={sub}$");
            Assert.Contains(title + "正文", Text(await b.Follow($@"{channel}_Detail\.aspx\?Newid={nid}$")));
            Assert.Contains(title, Text(await Search(b, "btn_Search", new() { ["ddl_Classid"] = $"{sub}", ["Key"] = title[2..] })));
            Assert.DoesNotContain(title, Text(await Search(b, "btn_Search", new() { ["Key"] = $"nothing{nid}" })));
            await b.Get($"/{C(host)}Info/Info_Detail.aspx?Nid={nid}");
            Assert.EndsWith($"/{channel}_Detail.aspx", b.Url.AbsolutePath);
            Assert.Contains(title + "正文", Text(await b.Get($"/Html/Info/{nid}.html")));

            var area = (host, channel) switch { (null, "Train") => "Train", (City, "Employment") => "c_Person", (City, "Train" or "Campus" or "Headhunt") => "c_" + channel, _ => null };
            if (area == null) continue;
            await b.Get("/");
            await b.Follow($@"{area}/Index\.aspx$");
            Assert.Contains(title + "正文", Text(await b.Follow($@"{C(host)}Info/{channel}_Detail\.aspx\?Newid={nid}$")));
        }

        // a keyword with '+' keeps its search on the next page (setup: 21 passed headhunt news that hold it)
        var key = "C++" + Unique("k");
        for (int i = 0; i < 21; i++)
            Db.Rows("Insert Into bst_Information_Base (Subid, Typeid, TypeSubid, Title, Content, Flag) Values (@s, 1005, 1046, @t, @t, 1)", ("@s", Subid(host)), ("@t", "高级" + key + "工程师"));
        var h = await Open(host);
        await h.Follow(@"Info/Employment\.aspx$");
        await h.Follow(@"(^|/)Headhunt\.aspx$");
        Assert.Contains("共<font color=#ff0000>21</font>条", await Search(h, "btn_Search", new() { ["Key"] = key }));
        var next = await h.Follow("^Next$");
        Assert.Contains("共<font color=#ff0000>21</font>条", next);
        Assert.Contains("当前第<font color=#ff0000>2</font>页", next);
    }

    [Fact]
    public async Task News_under_a_subcategory_of_another_category_is_refused()
    {
        var title = Unique("错类");
        var a = await Admin(null);
        await a.Get("/WebOffices/Info_Add.aspx");
        Assert.Contains("请选择资讯类别", await a.Post("btn_Submit", new() { ["ddl_Typeid"] = "1002", ["hid_TypeSubid"] = "1012", ["txt_Title"] = title, ["txt_Content"] = "x", ["chk_Flag"] = "on" }));
        Assert.Null(Db.Scalar("Select Nid From bst_Information_Base Where Title=@t", ("@t", title)));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Headhunt_job_applied_for_shows_in_the_back_office_list(string? host)
    {
        var job = Unique("猎聘");
        var a = await Admin(host);
        await a.Get($"/{Office(host)}/Headhunt_Job_Add.aspx");
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_JobName"] = job, ["txt_CompanyName"] = job + "公司", ["ddl_Trade"] = "2", ["ddl_WorkPlaceArea"] = "1001",
            ["hid_WorkPlaceCity"] = "1101", ["txt_Mans"] = "2", ["txt_YearPay"] = "50万", ["txt_JobDesc"] = job + "职责", ["txt_Require"] = "十年", ["txt_Email"] = "hh@example.com" }));
        var heaid = Id("Select Heaid From bst_Headhunt_Job Where JobName=@j And Subid=@s", ("@j", job), ("@s", Subid(host)));
        Assert.Contains(job + "职责", Text(await a.Get($"/Html/HeadhuntJob/{heaid}.html")));

        // a visitor: the area's index, its job list, the job, the search box; applying asks for a login
        var hh = $"/{C(host)}Headhunt/";
        var detail = $@"Job_Detail\.aspx\?Heaid={heaid}$";
        var anon = await Open(host);
        Assert.Contains(job, Text(await anon.Follow(@"Headhunt/Index\.aspx$")));   // from the home page
        await anon.Follow("Job_List");
        Assert.Contains(job, Text(await Search(anon, "btn_SearchJob", new() { ["Key"] = job })));
        Assert.Contains(job + "职责", Text(await anon.Follow(detail)));
        Assert.Contains("请先登录", await anon.Follow("Job_Apply"));

        // a person applies from the job's page: without an advance resume first (refused), then twice
        var name = Unique("hp");
        var p = await Person(host, name);
        async Task<string> Apply() { await p.Get(hh + "Index.aspx"); await p.Follow(detail); return await p.Follow("Job_Apply"); }
        Assert.Contains("您没有高级人才简历", await Apply());
        var real = Unique("高管");
        var advid = Advance(name, real);
        Assert.Contains("猎聘职位申请成功", await Apply());
        Assert.Contains("猎聘职位申请成功", await Apply());
        // a second application within a day counts once
        Assert.Equal(1, Id("Select Count(*) From bst_Headhunt_JobApply Where Heaid=@h And Advid=@a And ApplyClick=1", ("@h", heaid), ("@a", advid)));
        Assert.Equal(1, Id("Select SendNum From bst_Headhunt_Job Where Heaid=@h", ("@h", heaid)));
        await a.Get($"/{Office(host)}/Headhunt_Job.aspx");
        Assert.Contains(name, Text(await a.Follow($@"Headhunt_Job_AppList\.aspx\?Heaid={heaid}$")));
        Assert.Contains(real + "的业绩", await a.Follow($@"Person_Advance_Update\.aspx\?Advid={advid}&"));   // the applicant's row
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Headhunt_persons_are_for_members_and_the_service_is_ordered(string? host)
    {
        var hh = $"/{C(host)}Headhunt/";
        var person = Unique("hq");
        await Person(host, person);
        var real = Unique("人才");
        var advid = Advance(person, real);

        var plain = await Company(host, Unique("hn"), vip: false);
        await plain.Get(hh + "Index.aspx");
        await plain.Follow("Person_List");
        Assert.Contains("Param=2912", plain.Url.Query);
        var member = await Company(host, Unique("hm"));
        await member.Get(hh + "Index.aspx");
        Assert.Contains(real, Text(await member.Follow("Person_List")));
        Assert.Contains(real, Text(await Search(member, "btn_SearchPerson", new() { ["ddl_WorkPlace"] = "1001", ["Key"] = "" })));
        Assert.Contains(real + "的业绩", Text(await member.Follow($@"Person_Detail\.aspx\?Advid={advid}$")));

        // the service pages, from the area's index
        foreach (var page in new[] { "Person", "Service_Intro", "Service_Fee", "Service_Flow", "Service_Order" }) { await member.Get(hh + "Index.aspx"); await member.Follow($@"^{page}\.aspx$"); }
        var job = Unique("订单");
        Assert.Contains("订单信息已成功提交", await member.Post("btn_Submit", new() { ["txt_JobName"] = job, ["txt_CompanyName"] = job + "公司", ["ddl_Trade"] = "2", ["ddl_WorkPlaceArea"] = "1001",
            ["hid_WorkPlaceCity"] = "1101", ["txt_Mans"] = "1", ["txt_JobDesc"] = "职责", ["txt_Require"] = "要求", ["txt_Linkman"] = "王", ["txt_Phone"] = "123", ["txt_Email"] = "o@example.com" }));
        Assert.Equal(1, Id("Select Count(*) From bst_Headhunt_Order Where JobName=@j And Subid=@s And YearPay='面议'", ("@j", job), ("@s", Subid(host))));
        Assert.Contains(job, Text(await (await Admin(host)).Get($"/{Office(host)}/Headhunt_Order.aspx")));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Part_time_offers_show_in_the_market_once_passed(string? host)
    {
        var pl = $"/{C(host)}Plurality/";
        var offer = Unique("兼职");
        var com = await Company(host, Unique("pc"), vip: false);
        await com.Get($"/{C(host)}Company/Com_Plurality_Publish.aspx");
        Assert.Contains("操作成功", await com.Post("btn_Submit", new() { ["txt_JobName"] = offer, ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101", ["txt_JobDesc"] = offer + "描述",
            ["ddl_JobType"] = "3", ["rbn_JobProperty"] = "1", ["txt_Linkman"] = "孙", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "p@example.com" }));
        var comPluid = Id("Select Pluid From bst_Company_Plurality Where JobName=@j", ("@j", offer));
        // person offers are published on the city site (a main-site person has no publish page); the main market lists every site's
        var wish = Unique("求兼职");
        var per = await Person(City, Unique("pp"));
        await per.Get("/c_Person/Per_Plurality_Publish.aspx");
        Assert.Contains("操作成功", await per.Post("btn_Submit", new() { ["txt_JobName"] = wish, ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101", ["txt_MyDesc"] = wish + "介绍",
            ["ddl_JobType"] = "1", ["rbn_JobProperty"] = "1", ["txt_Linkman"] = "周", ["txt_Phone"] = "010-7654321", ["txt_Email"] = "q@example.com" }));
        var perPluid = Id("Select Pluid From bst_Person_Plurality Where JobName=@j", ("@j", wish));

        var b = await Open(host);
        await b.Get(pl + "Person.aspx");
        Assert.DoesNotContain(offer, Text(await b.Follow("Person_List")));
        await b.Get($"{pl}Person_Detail.aspx?Pluid={comPluid}");
        Assert.Contains("Error.aspx", b.Url.AbsolutePath);

        var a = await Admin(host);
        await a.Get($"/{Office(host)}/Plurality_Company_Auditing.aspx");
        await Tick(a, offer, "chk_Pluid", "btn_Flag");
        await a.Get($"/{Office(host)}/Plurality_Person_Auditing.aspx");
        await Tick(a, wish, "chk_Pluid", "btn_Flag");
        Assert.Equal(1, Id("Select JobFlag From bst_Company_Plurality Where Pluid=@p", ("@p", comPluid)));

        // the market's pages for persons (company offers) and for companies (person offers): index, list, search box, offer
        foreach (var (side, name, pluid, desc) in new[] { ("Person", offer, comPluid, offer + "描述"), ("Company", wish, perPluid, wish + "介绍") })
        {
            await b.Get("/");
            await b.Follow(@"Plurality/Person\.aspx$");      // the home page's 兼职, then the market's header
            Assert.Contains(name, Text(await b.Follow($@"Plurality/{side}\.aspx$")));
            Assert.Contains(name, Text(await b.Follow($"{side}_List")));
            Assert.Contains(name, Text(await Search(b, "btn_Search", new() { ["txt_Key"] = name })));
            Assert.DoesNotContain(name, Text(await Search(b, "btn_Search", new() { ["txt_Key"] = "nothing" + name })));
            await Search(b, "btn_Search", new() { ["txt_Key"] = name });
            Assert.Contains(desc, Text(await b.Follow($@"{side}_Detail\.aspx\?Pluid={pluid}$")));
        }
    }

    // Uploads a video by address, then passes it in the back office's manage page
    static async Task Video(Browser owner, Browser admin, string upload, string manage, string url)
    {
        await owner.Get(upload);
        Assert.Contains("上传成功", await owner.Post("btn_Submit", new() { ["txt_VideoUrl"] = url, ["txt_PhotoUrl"] = Unique("photo") + ".jpg" }));
        await admin.Get(manage);
        Assert.Contains("操作成功", await admin.Post("btn_Submit", new() { ["ddl_VideoFlag"] = "1", ["txt_VideoDate"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"),
            ["txt_VideoEndDate"] = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"), ["rbl_VideoState"] = "1" }));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Videos_passed_by_the_back_office_show_in_lists_searches_and_play_pages(string? host)
    {
        var v = $"/{C(host)}Video/";
        var (cname, pname, tname) = (Unique("vc"), Unique("vp"), Unique("vt"));
        var com = await Company(host, cname);
        var per = await Person(host, pname);
        var tra = await Account(host, tname, "Train", "Train", "ibn_Submit");
        // setup: names shown in the lists and the training membership that opens video upload
        Db.Rows("Update bst_Person_Basic b Join bst_Person_Account a On a.Perid=b.Perid Set b.RealName=@n Where a.Username=@n", ("@n", pname));
        Db.Rows("Update bst_Train_Account Set UserLevel=2, UserSetting='11,12,13,14,15,16', TrainName=@n Where Username=@n", ("@n", tname));
        await tra.Get($"/{C(host)}Train/Login.aspx");
        await tra.Post("ibn_Submit", new() { ["txt_Username"] = tname, ["txt_Password"] = "pass1234" });
        var comid = Id("Select Comid From bst_Company_Account Where Username=@u", ("@u", cname));
        var perid = Id("Select Perid From bst_Person_Account Where Username=@u", ("@u", pname));
        var traid = Id("Select Traid From bst_Train_Account Where Username=@u", ("@u", tname));

        var b = await Open(host);
        await b.Get($"{v}Company_Play.aspx?Comid={comid}");
        Assert.Contains("Error.aspx", b.Url.AbsolutePath);

        var a = await Admin(host);
        var o = $"/{Office(host)}/";
        await Video(com, a, $"/{C(host)}Company/Com_Video_Upload.aspx", $"{o}Video_Company_Manage.aspx?Comid={comid}&Username={cname}", $"http://127.0.0.1/{cname}.flv");
        await Video(per, a, $"/{C(host)}Resume/Res_Video_Upload.aspx", $"{o}Video_Resume_Manage.aspx?Perid={perid}&Username={pname}", $"http://127.0.0.1/{pname}.flv");
        await Video(tra, a, $"/{C(host)}Train/Tra_Video_Upload.aspx", $"{o}Video_Train_Manage.aspx?Traid={traid}&Username={tname}", $"http://127.0.0.1/{tname}.flv");
        Assert.Equal(1, Id("Select VideoFlag From bst_Company_Account Where Comid=@c", ("@c", comid)));

        // the video area's index, the kind's channel, the kind's list (paged), the search box, the play page
        foreach (var (kind, name, play) in new[] { ("Company", cname, $"Comid={comid}"), ("Person", pname, $"Perid={perid}"), ("Train", tname, $"Traid={traid}") })
        {
            await b.Get("/");
            await b.Follow(@"Video/Index\.aspx$");           // the home page's 视频, then the kind's channel from the header
            Assert.Contains(name, Text(await b.Follow($@"Video/{kind}\.aspx$")));
            await b.Follow(@"Video/Index\.aspx$");
            await b.Follow($"{kind}_List");
            Assert.Contains(name, Text(await Search(b, "btn_Search", new() { ["Key"] = name })));
            Assert.DoesNotContain(name, Text(await Search(b, "btn_Search", new() { ["Key"] = "nothing" })));
            await Search(b, "btn_Search", new() { ["Key"] = name + "&nothing" });   // a keyword with an ampersand, then the page box
            Assert.DoesNotContain(name, Text(await b.Post("btn_GoPage", new() { ["txt_PageNo"] = "1" })));
            Assert.StartsWith(name + "&nothing", HttpUtility.ParseQueryString(b.Url.Query)["Key"]);
            await b.Get(v + "Index.aspx");
            await b.Follow($"{kind}_List");
            Assert.Contains($"http://127.0.0.1/{name}.flv", Text(await Find(b, $@"{kind}_Play\.aspx\?{play}$")));
            if (kind == "Person")   // the play page's login box logs the person in and comes back to the same video
                Assert.Contains($"http://127.0.0.1/{name}.flv", Text(await b.Post("uc_Login_Video_Person$ibn_Login",
                    new() { ["uc_Login_Video_Person$txt_Username"] = name, ["uc_Login_Video_Person$txt_Password"] = "pass1234" })));
        }
    }

    [Theory]
    [InlineData(null)]
    [InlineData(City)]
    public async Task Room_log_in_leads_to_the_room_and_its_settings(string? host)
    {
        var v = $"/{C(host)}Video/";
        var (cname, room) = (Unique("vr"), Unique("房间"));
        var com = await Company(host, cname);
        var comid = Id("Select Comid From bst_Company_Account Where Username=@u", ("@u", cname));
        // setup: a passed job for the room (job publishing is another area's)
        Db.Rows("Insert Into bst_Company_Job (Comid,Username,JobName,JobFlag,ValidityDays,CreateDate,UpdateDate) Values (@c,@u,'面试职位',1,30,Now(),Now())", ("@c", comid), ("@u", cname));
        await com.Get($"/{C(host)}Company/Com_Video_Room.aspx");
        Assert.Contains("创建成功", await com.Post("btn_Submit", new() { ["txt_Roomname"] = room, ["txt_Password"] = "rm123",
            ["txt_BeginDate"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), ["txt_EndDate"] = DateTime.Today.AddDays(2).ToString("yyyy-MM-dd") }));
        var mid = Id("Select Mid From bst_Video_Room Where RoomName=@r", ("@r", room));
        var login = $@"Room_Login\.aspx\?Roomid={mid}$";

        var b = await Open(host);
        await b.Follow(@"Video/Index\.aspx$");   // from the home page
        await b.Follow("Room_List");
        Assert.Contains(room, Text(await Search(b, "btn_Search", new() { ["Key"] = room })));
        Assert.Contains("请先登录", await b.Follow(login));
        Assert.Contains("请先登录", await b.Get($"{v}Room/Index.aspx?Roomid={mid}"));

        // a person: the room list, the room's log in, a wrong password once, then the right one
        var pname = Unique("rp");
        var p = await Person(host, pname);
        await p.Get($"{v}Room/Index.aspx?Roomid={mid}");   // the room's own address leads to its log in
        Assert.Equal($"{v}Room_Login.aspx", p.Url.AbsolutePath);
        await p.Get(v + "Index.aspx");
        await p.Follow("Room_List");
        await Find(p, login);
        Assert.Contains("密码错误", await p.Post("btn_Submit", new() { ["txt_Password"] = "wrong" }));
        await p.Get(p.Url.PathAndQuery);    // the page's script goes back to the log in form
        var page = Text(await p.Post("btn_Submit", new() { ["txt_Password"] = "rm123" }));
        Assert.EndsWith("/Room/Index.aspx", p.Url.AbsolutePath);
        Assert.Contains(room, page);
        Assert.Contains(cname + "公司", page);

        var fms = (string)Db.Scalar("Select FmsServer From bst_System_Parameter Where Subid=@s", ("@s", Subid(host)))!;
        var settings = await p.Get($"{v}Room/Avc_Settings.aspx");
        Assert.Contains($"&username={pname}&", settings);
        Assert.Contains($"&connectionstring=rtmp://{fms}/{mid}/&", settings);   // rtmp://127.0.0.1/<room>/
        Assert.Contains("没有找到您指定的信息", await p.Get($"{v}Room/UserInfo.aspx?Username=nobody{mid}"));
    }
}
