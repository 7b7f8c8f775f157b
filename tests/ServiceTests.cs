// Resume search and resume pages, membership services and online payment, company
// part-time work, video interview, resume agent and showcases, on the main site and a city site.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class ServiceTests
{
    // Host, company folder, resume folder, Subid. The main site is reached by the name its WebUrl
    // holds (localhost), since the payment gateway hands the browser back to that address.
    public record Site(string Host, string Com, string Res, int Subid);
    static readonly Site Main = new("localhost", "/Company/", "/Resume/", 0);
    /// <summary>
    /// Each theory marked with this data runs once for the main site and once for city1, whose
    /// folders carry the c_ prefix and whose rows use Subid 1.
    /// </summary>
    public static readonly TheoryData<Site> Sites = new() { Main, new("city1.localhost", "/c_Company/", "/c_Resume/", 1) };
    /// <summary>
    /// This is the default UserSetting, holding every listed code. Tests pass shorter lists, for
    /// example "11,15,22" for payments and "15,22" to show the search pages refusing.
    /// </summary>
    const string All = "11,12,13,14,15,16,17,18,19,20,21,22,23,24";


    // A company of the site, logged in through its login page
    static async Task<(Browser B, int Comid)> Company(Site s, string setting = All)
    {
        var user = Unique("sc");
        // The password is stored through MySQL as the uppercase MD5 of pass11. The level is 0, the
        // period runs one year from now, JobNum is 5 and ResumeNum is 10, and UserSetting holds
        // the given codes.
        Db.Rows("Insert Into bst_Company_Account (Username,Password,Email,Subid,CompanyName,UserLevel,UserSetting,BeginDate,EndDate,JobNum,ResumeNum,JobTotal,ResumeTotal,Linkman,Phone) " +
            "Values (@u,Upper(Md5('pass11')),Concat(@u,'@example.com'),@s,@u,0,@set,Now(),Date_Add(Now(),Interval 1 Year),5,10,5,10,'Li','010-1234567')",
            ("@u", user), ("@s", s.Subid), ("@set", setting));
        var b = new Browser(s.Host);
        // On a city site the home page is loaded first, so the session belongs to that site before
        // the login page is requested.
        if (s.Subid > 0) await b.Get("/");
        await b.Get(s.Com + "Login.aspx");
        await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass11" });
        // Login counts as successful only when it lands on UserCenter.aspx, so a failed login
        // stops the test here.
        Assert.EndsWith("UserCenter.aspx", b.Url.AbsolutePath);
        return (b, Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", user))));
    }

    // A person of the given site with one open resume (software engineer in Beijing Haidian) and a showcase
    static (int Perid, int Resid, string Name) Resume(int subid, string tag)
    {
        var user = Unique("sp");
        (string, object)[] p = [("@u", user), ("@s", subid), ("@t", tag)];
        Db.Rows("Insert Into bst_Person_Account (Username,Password,Email,Subid) Values (@u,Upper(Md5('pass11')),Concat(@u,'@example.com'),@s)", p);
        // The showcase is on (ShowmeFlag 1) with the tag as its ad, running from now to 30 days
        // ahead. Realname is N_ plus the username, which is the name the tests look for in pages.
        Db.Rows("Insert Into bst_Person_Basic (Perid,Username,Realname,Sex,Degree,WorkPlaceArea,WorkPlaceCity,BirthDate,ShowmeFlag,ShowmeAds,ShowmeDate,ShowmeEndDate) " +
            "Select Perid,Username,Concat('N_',Username),1,5,1001,1101,'1990-01-01',1,@t,Now(),Date_Add(Now(),Interval 30 Day) From bst_Person_Account Where Username=@u", p);
        // The tag goes into ResumeName and SkillDesc so a Key search for it finds the resume. The
        // job type, place and trade codes match those the searches send.
        Db.Rows("Insert Into bst_Person_Resume (Perid,Username,ResumeName,Flag,VisitState,cnResume,StateBasic,WishJob,WishWorkPlace,WishTrade,CurrentJobType,CurrentJob,WorkYears,SkillDesc,UpdateDate) " +
            "Select Perid,Username,@t,1,1,1,1,'1001-1101','1001-1101','1',1001,1101,3,@t,Now() From bst_Person_Account Where Username=@u", p);
        // [0] relies on each new person having exactly one resume, inserted just above.
        var row = Db.Rows("Select Perid,Resid From bst_Person_Resume Where Username=@u", p)[0];
        return (Convert.ToInt32(row[0]), Convert.ToInt32(row[1]), "N_" + user);
    }

    /// <summary>
    /// Tags are stripped before entities are decoded, so an encoded '&lt;' in the text survives as
    /// a character.
    /// </summary>
    static string Text(string html) => HttpUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", ""));

    // The user center, then the link of its menu to the page
    static async Task<string> Menu(Browser b, Site s, string page)
    {
        await b.Get(s.Com + "UserCenter.aspx");
        // The page name is escaped and anchored, so only a link that matches the whole name is
        // followed and not one that merely contains it.
        return await b.Follow("^" + Regex.Escape(page) + "$");
    }

    // The address that a search button (btn_Search) builds: its page and query names, with the values the form holds
    static string Search(string html, string page, string values)
    {
        // The button's markup is decoded so that &amp; in its script reads as &, matching the
        // checks below.
        var click = HttpUtility.HtmlDecode(Regex.Match(html, @"<input[^>]*id=""btn_Search""[^>]*>").Value);
        Assert.Contains(page + "?", click);
        // Each name in values must appear in the button's script, with ? before the first and &
        // before the others. For example, "JobType=1001-1101&WorkPlace=..." needs "?JobType=" and
        // "&WorkPlace=". Only the names are checked; the address returned is built from the given
        // values.
        foreach (Match m in Regex.Matches(values, @"(\w+)=")) Assert.Contains((m.Index == 0 ? "?" : "&") + m.Groups[1].Value + "=", click);
        return page + "?" + values;
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Resume_search_sends_every_criterion_and_opens_the_resumes(Site s)
    {
        var tag = Unique("rk");
        var main = Resume(0, tag);
        var city = Resume(1, tag);
        var city2 = Resume(1, tag);
        var (b, _) = await Company(s);
        await Menu(b, s, "Search.aspx");   // job type, place and trade chosen, the key typed
        // The first result page is kept in html, because the loop at the end clicks its resume
        // links.
        var html = await b.Get(Search(b.Html, "Com_Search_Quick.aspx", $"JobType=1001-1101&WorkPlace=1001-1101&Trade=1&PublishDate=0&Key={tag}"));
        var page = Text(html);
        Assert.Contains(city.Name, page);
        Assert.Equal(s.Subid == 0, page.Contains(main.Name));   // a city site searches its own persons only
        Assert.Contains("软件工程师", page);
        Assert.Contains("北京海淀区", page);
        // Job type 1002 matches none of the tagged resumes, so the result count is 0.
        Assert.Contains("显示0条", Text(await b.Get("Com_Search_Quick.aspx?JobType=1002&WorkPlace=&Trade=0&PublishDate=0&Key=" + tag)));   // another job type
        await Menu(b, s, "AdvanceSearch.aspx");   // sex and degree too
        var adv = $"JobType=1001&WishWorkPlace=1001&Trade=0&JobProperty=0&Degree=5&WorkYears=0&Sex=1&MinAge=0&MaxAge=0&WorkPlace=1001&PublishDate=0&EnResume=0&Key={tag}";
        Assert.Contains(city.Name, await b.Get(Search(b.Html, "Com_Search_Advance.aspx", adv)));
        // The same search with Sex=2 drops the city person, whose Sex is 1.
        Assert.DoesNotContain(city.Name, await b.Get("Com_Search_Advance.aspx?" + adv.Replace("Sex=1", "Sex=2")));
        var plus = tag + "+C";   // 31 resumes for a key with a plus: the next page searches the same key
        // These are 31 resumes on the searching site. The second page then starts at 31 and shows
        // only the 31st, so the key with its plus must survive into the next-page link.
        for (var i = 0; i < 31; i++) Resume(s.Subid, plus);
        // The key is escaped so that + reaches the server as a plus, not as a space.
        await b.Get("Com_Search_Advance.aspx?" + adv.Replace("Key=" + tag, "Key=" + Uri.EscapeDataString(plus)));
        Assert.Contains("第31-31条", Text(await b.Follow("^HeadNext$")));
        await b.Get("Com_Search_Quick.aspx?JobType=1001-1101&WorkPlace=1001-1101&Trade=1&PublishDate=0&Key=" + Uri.EscapeDataString(plus));
        Assert.Contains("第31-31条", Text(await b.Follow("^HeadNext$")));
        // The first search page is restored so its resume links can be followed again.
        b.Html = html;
        // On the main site the first two rows are main and city. On the city site, which searches
        // its own persons only, they are city and city2.
        foreach (var r in s.Subid == 0 ? new[] { main, city } : [city, city2])   // two rows, each opens its resume
        {
            await b.Follow($"Browse/Index\\.aspx\\?Perid={r.Perid}&(amp;)?Resid={r.Resid}");
            Assert.Contains(r.Name, b.Html);
            // Index.aspx must end on the resume detail page; the C? allows the city site's page
            // name.
            Assert.Matches("/Browse/C?ResumeDetail.aspx", b.Url.AbsolutePath);
            b.Html = html;
            // The URL is reset to the search page so the relative Browse link resolves the same
            // way on every pass.
            b.Url = new Uri(b.Url, s.Com + "Com_Search_Quick.aspx");
        }
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Class_search_and_the_search_page_showcase_open_the_resume(Site s)
    {
        var r = Resume(s.Subid, Unique("cl"));
        // Moving the showcase date two days ahead puts this person before the other showcases, so
        // it is the one the search page shows.
        Db.Rows("Update bst_Person_Basic Set ShowmeDate=Date_Add(Now(),Interval 2 Day) Where Perid=@p", ("@p", r.Perid));   // setup: the newest passed showcase
        var (b, _) = await Company(s);
        await Menu(b, s, "ClassSearch.aspx");
        Assert.Contains(r.Name, await b.Follow("^计算机/互联网$"));   // the resume's job type
        Assert.Contains(r.Name, await b.Follow($"Browse/Index\\.aspx\\?Perid={r.Perid}&(amp;)?Resid={r.Resid}"));
        await Menu(b, s, "Search.aspx");   // the page's own showcase list and Search_Person_Showme
        // The link is matched with &amp; and the closing quote, so only this exact Resid counts.
        // It must occur twice on the page.
        Assert.Equal(2, Regex.Matches(b.Html, $"Browse/Index\\.aspx\\?Perid={r.Perid}&amp;Resid={r.Resid}\"").Count);
    }

    // What the page holds inside the form that posts the order to the gateway
    static List<KeyValuePair<string, string>> PayFields(string html) =>
        Regex.Matches(html[html.IndexOf("id=\"PayForm\"")..], @"<input type=""hidden"" name=""(\w+)"" value=""([^""]*)""")
            .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, HttpUtility.HtmlDecode(m.Groups[2].Value))).ToList();

    /// <summary>
    /// This buys VIP membership for a company holding codes 11,15,22. An empty submit is refused, a
    /// choice is confirmed, the order is handed to the gateway, and the gateway's answer is posted
    /// back to the site. The text of the result page is returned.
    /// </summary>
    static async Task<(Browser B, int Comid, string Page)> Order(Site s, bool paid)
    {
        var (b, comid) = await Company(s, "11,15,22");
        var form = await Menu(b, s, "Com_Service_NetPay.aspx");
        Assert.Contains("请选择您购买的服务项目", await b.Post("btn_Submit"));   // nothing chosen
        b.Html = form;
        // The radio button sits inside a control, so its full name is read from the form before
        // posting. The next page must name VIP membership.
        Assert.Contains("VIP会员", await b.Post("btn_Submit", new() { [Regex.Match(form, @"name=""([^""]+rbn_Levelid)""").Groups[1].Value] = "rbn_Levelid" }));
        await b.Post("btn_Submit");   // confirmed
        Assert.EndsWith("Com_Service_Send.aspx", b.Url.AbsolutePath);
        // Send.aspx has stored the order with PayState 0 and a memo saying it was submitted but
        // not paid.
        Assert.Equal("已提交到网银网关，未支付", Db.Scalar("Select Memo From bst_Company_ServicePay Where Comid=@c And PayState=0", ("@c", comid)));
        // v_url must be the site's own Receive page on the same host. That is why the main site is
        // reached as localhost.
        Assert.Equal(new Uri(b.Url, s.Com + "Com_Service_Receive.aspx").ToString(), PayFields(b.Html).Single(f => f.Key == "v_url").Value);   // the site's own return
        var gate = Regex.Match(b.Html, @"id=""PayForm"" method=""post"" action=""([^""]+)""").Groups[1].Value;
        using var http = new HttpClient();
        // With ?paid=1 the gateway's answer leads to a paid result, and without it to an unpaid
        // one, as the next two tests check.
        var answer = await http.PostAsync(gate + (paid ? "?paid=1" : ""), new FormUrlEncodedContent(PayFields(b.Html)));
        b.Html = await answer.Content.ReadAsStringAsync();   // the gateway's page posts the result back to the site
        // Posting null submits the form on the gateway's page to its action, the site's Receive
        // page.
        return (b, comid, Text(await b.Post(null)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Service_order_comes_back_unpaid_from_the_gateway(Site s)
    {
        var (b, comid, page) = await Order(s, false);
        Assert.Equal(s.Com + "Com_Service_Receive.aspx", b.Url.AbsolutePath);
        Assert.Contains("支付未完成", page);
        var row = Db.Rows("Select PayState,UpState,Memo From bst_Company_ServicePay Where Comid=@c", ("@c", comid)).Single();
        // PayState and UpState come back as sbyte, and both stay 0.
        Assert.Equal(new object[] { (sbyte)0, (sbyte)0, "已提交到网银网关，未支付" }, row);
        // UserLevel is still 0, and the video service does not appear.
        Assert.Equal(0, Db.Scalar("Select UserLevel From bst_Company_Account Where Comid=@c", ("@c", comid)));
        Assert.DoesNotContain("发布视频招聘", Text(await b.Get(s.Com + "Com_Service.aspx")));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Service_order_paid_at_the_gateway_upgrades_the_company(Site s)
    {
        var (b, comid, page) = await Order(s, true);
        Assert.Contains("支付成功", page);
        var row = Db.Rows("Select PayState,UpState,Memo From bst_Company_ServicePay Where Comid=@c", ("@c", comid)).Single();
        Assert.Equal(new object[] { (sbyte)1, (sbyte)1, "支付成功，升级成功，服务项目：VIP会员，支付金额：5000.00元" }, row);
        // The VIP upgrade sets UserLevel 2, JobNum 100 and ResumeNum 2000.
        Assert.Equal(new object[] { 2, 100, 2000 }, Db.Rows("Select UserLevel,JobNum,ResumeNum From bst_Company_Account Where Comid=@c", ("@c", comid)).Single());
        Assert.Contains("发布视频招聘", Text(await b.Get(s.Com + "Com_Service.aspx")));
        var oid = Db.Scalar("Select v_oid From bst_Company_ServicePay Where Comid=@c", ("@c", comid));
        var key = Db.Scalar("Select Paykey From bst_System_Parameter Where Subid=@s", ("@s", s.Subid));
        // JobNum is set to 99 so that a second upgrade would show up as a reset to 100.
        Db.Rows("Update bst_Company_Account Set JobNum=99 Where Comid=@c", ("@c", comid));   // one job published since
        // This rebuilds the gateway's answer with status 20 and amount 5000.00. It is signed as
        // the MD5 of oid, status, amount, currency and the site's Paykey, concatenated in that
        // order.
        b.Html = $"<form action=\"{s.Com}Com_Service_Receive.aspx\"><input type=hidden name=v_oid value={oid}><input type=hidden name=v_pstatus value=20>" +
            $"<input type=hidden name=v_amount value=5000.00><input type=hidden name=v_moneytype value=CNY><input type=hidden name=v_md5str value={Md5($"{oid}205000.00CNY{key}")}></form>";
        Assert.Contains("支付成功", Text(await b.Post(null)));   // the gateway's answer posted again (a reload): no second upgrade
        Assert.Equal(99, Db.Scalar("Select JobNum From bst_Company_Account Where Comid=@c", ("@c", comid)));
    }

    [Fact]
    public async Task Receive_checks_signature_and_amount_and_send_checks_the_service()
    {
        var s = Main;
        var (b, comid) = await Company(s, "11,15,22");
        // Levelid 99 names no service, so Send refuses it.
        Assert.Contains("系统内不存在您购买的服务项目", await b.Get(s.Com + "Com_Service_Send.aspx?Levelid=99"));
        await b.Get(s.Com + "Com_Service_Send.aspx?Levelid=2");
        var f = PayFields(b.Html).ToDictionary(x => x.Key, x => x.Value);
        string key = (string)Db.Scalar("Select Paykey From bst_System_Parameter Where Subid=0")!;
        // Gives the uppercase hex MD5 of the UTF-8 bytes of oid + "20" + amount + "CNY" + key, the
        // same order used on the earlier paid test.
        string Sign(string amount) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(
            System.Text.Encoding.UTF8.GetBytes(f["v_oid"] + "20" + amount + "CNY" + key)));
        // The answer claims 1.00 but carries a signature made for 5000.00, so the signature does
        // not match the fields.
        b.Html = $"<form action=\"{s.Com}Com_Service_Receive.aspx\"><input type=hidden name=v_oid value={f["v_oid"]}><input type=hidden name=v_pstatus value=20>" +
            $"<input type=hidden name=v_amount value=1.00><input type=hidden name=v_moneytype value=CNY><input type=hidden name=v_md5str value={Sign("5000.00")}></form>";
        var form = b.Html;
        Assert.Contains("支付未完成", Text(await b.Post(null)));   // signed for another amount: forged
        Assert.Equal((sbyte)0, Db.Scalar("Select PayState From bst_Company_ServicePay Where Comid=@c", ("@c", comid)));
        // Now the signature matches 1.00. The page reports that the amount is below the price,
        // notes it in Memo, and leaves UserLevel at 0.
        b.Html = form.Replace(Sign("5000.00"), Sign("1.00"));
        Assert.Contains("您支付的费用小于该服务项目所需费用", await b.Post(null));
        Assert.Equal("支付费用不足，支付金额：1.00元", Db.Scalar("Select Memo From bst_Company_ServicePay Where Comid=@c", ("@c", comid)));
        Assert.Equal(0, Db.Scalar("Select UserLevel From bst_Company_Account Where Comid=@c", ("@c", comid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Company_publishes_updates_and_searches_part_time_work(Site s)
    {
        var (b, comid) = await Company(s);
        var name = Unique("pt");
        await Menu(b, s, "Com_Plurality_Publish.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_JobName"] = name, ["ddl_JobType"] = "2", ["ddl_WorkPlaceArea"] = "1001",
            ["hid_WorkPlaceCity"] = "1101", ["rbn_JobProperty"] = "1", ["txt_JobDesc"] = "weekend", ["txt_Email"] = "pt@example.com" }));
        // No pay was posted, and the stored Treatment must be 面议. The area and city are stored
        // together as WorkPlace 1001-1101.
        var pluid = Db.Scalar("Select Pluid From bst_Company_Plurality Where Comid=@c And JobName=@n And WorkPlace='1001-1101' And Treatment='面议'", ("@c", comid), ("@n", name));
        // With no Pluid in the query, the update page sends the browser to the error page with
        // Param=2003.
        await b.Get(s.Com + "Com_Plurality_Update.aspx");   // no offer named
        Assert.Contains("Param=2003", b.Url.Query);
        Assert.Contains(name, await Menu(b, s, "Com_Plurality_Manage.aspx"));
        Assert.Contains(name, await b.Follow($"Com_Plurality_Update\\.aspx\\?Pluid={pluid}$"));
        // Only the name and city are posted, so the other fields keep the values the form was
        // served with.
        await b.Post("btn_Submit", new() { ["txt_JobName"] = name + "x", ["hid_WorkPlaceCity"] = "1101" });
        Assert.Equal(name + "x", Db.Scalar("Select JobName From bst_Company_Plurality Where Pluid=@p", ("@p", pluid!)));
        var person = Resume(s.Subid, Unique("pk"));   // a person's offer, found by the company's search
        // The person's offer is inserted directly, with job type 2, Flag 1 and the same place, so
        // the company's search can find it.
        Db.Rows("Insert Into bst_Person_Plurality (Perid,Username,JobName,WorkPlace,JobType,Flag) Select Perid,Username,@n,'1001-1101',2,1 From bst_Person_Account Where Perid=@p", ("@n", name + "p"), ("@p", person.Perid));
        await Menu(b, s, "Com_Plurality_Search.aspx");
        var plu = s.Subid == 0 ? "../Plurality/Company_Search.aspx" : "../c_Plurality/Company_Search.aspx";
        Assert.Contains(name + "p", await b.Get(Search(b.Html, plu, $"JobType=2&WorkPlace=1001&PublishDate=0&Key={name}")));
        // Job type 3 does not match the offer's type 2, so it is not listed.
        Assert.DoesNotContain(name + "p", await b.Get($"{plu}?JobType=3&WorkPlace=1001&PublishDate=0&Key={name}"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Company_opens_a_video_room_and_invites_resumes(Site s)
    {
        var (b, comid) = await Company(s);
        var person = Resume(s.Subid, Unique("vk"));
        Db.Rows("Insert Into bst_Company_Job (Comid,Username,JobName,JobFlag,ValidityDays,CreateDate,UpdateDate) Select Comid,Username,'Video job',1,30,Now(),Now() From bst_Company_Account Where Comid=@c", ("@c", comid));
        await Menu(b, s, "Com_Video_Upload.aspx");   // the video and its picture through the upload windows
        var video = await CompanyTests.Upload(b, "btn_UpLoad", "txt_VideoUrl", "v.flv", "FLV\x01"u8.ToArray());
        var photo = await CompanyTests.Upload(b, "btn_UpPhoto", "txt_PhotoUrl", "p.jpg", "JPEG"u8.ToArray());
        await b.Post("btn_Submit", new() { ["txt_VideoUrl"] = video, ["txt_PhotoUrl"] = photo });
        // The two values returned by the upload windows are posted and must be stored as VideoUrl
        // and VideoPhotoUrl.
        Assert.Equal(new object[] { video, photo }, Db.Rows("Select VideoUrl,VideoPhotoUrl From bst_Company_Account Where Comid=@c", ("@c", comid)).Single());
        var form = await Menu(b, s, "Com_Video_Room.aspx");
        var today = DateTime.Today;
        var room = new Dictionary<string, string> { ["txt_Roomname"] = "Room1", ["txt_Password"] = "pw", ["txt_BeginDate"] = today.AddDays(2).ToString("yyyy-MM-dd"), ["txt_EndDate"] = today.ToString("yyyy-MM-dd") };
        // The begin date falls two days after the end date, so the room is refused.
        Assert.Contains("面试结束时间必须大于开始时间", await b.Post("btn_Submit", room));
        b.Html = form;
        // The dates are swapped so the room runs from today to two days ahead.
        room["txt_BeginDate"] = room["txt_EndDate"];
        room["txt_EndDate"] = today.AddDays(2).ToString("yyyy-MM-dd");
        Assert.Contains("视频面试房间创建成功", await b.Post("btn_Submit", room));
        var mid = Db.Scalar("Select Mid From bst_Video_Room Where Comid=@c", ("@c", comid));
        await Menu(b, s, "Com_Video_Room.aspx");   // the row's update and delete links
        Assert.Contains("value=\"Room1\"", await b.Follow($"Action=update&Mid={mid}$"));
        await b.Post("btn_Update", new() { ["txt_Roomname"] = "Room2" });
        Assert.Equal("Room2", Db.Scalar("Select RoomName From bst_Video_Room Where Mid=@m", ("@m", mid!)));
        await b.Get($"{s.Com}Com_ToVideoInterview.aspx?Resid={person.Resid}");
        // {面试房间} in the message is replaced by the room's current name, giving "Come to Room2".
        // Ticking chk_Email also sends a mail, checked at the end.
        Assert.Contains("视频面试邀请发送成功", await b.Post("btn_Send", new() { ["txt_ChatDesc"] = "Come to {面试房间}", ["chk_Email"] = "on" }));
        Assert.Equal("Come to Room2", Db.Scalar("Select ChatDesc From bst_Person_VideoInterview Where Comid=@c And Resid=@r", ("@c", comid), ("@r", person.Resid)));
        // The company's own record of the invitation must hold exactly one row for this resume.
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Company_VideoInterview Where Comid=@c And Resid=@r", ("@c", comid), ("@r", person.Resid)));
        Assert.Contains(person.Name, await Menu(b, s, "Com_Video_Invite.aspx"));
        await Menu(b, s, "Com_Video_Room.aspx");
        await b.Follow($"Action=delete&Mid={mid}$");
        Assert.Equal(0L, Db.Scalar("Select Count(*) From bst_Video_Room Where Mid=@m", ("@m", mid!)));
        // Name is N_ plus the username, so [2..] gives the username. The person's address is that
        // username at example.com.
        Assert.Contains(Mails, m => m.Contains(person.Name[2..] + "@example.com"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Saved_search_is_bespoken_to_the_resume_agent_and_quit(Site s)
    {
        var (b, comid) = await Company(s);
        var name = Unique("sr");
        var form = await b.Get(s.Com + "Com_Searcher_Add.aspx");
        var fields = new Dictionary<string, string> { ["txt_SearchName"] = name, ["hid_JobTypeSub"] = "1101", ["hid_WishWorkPlaceCity"] = "1001", ["rbn_AgentFlag"] = "1", ["txt_AcceptMail"] = "" };
        // Choosing the agent (AgentFlag 1) with an empty address is refused.
        Assert.Contains("请输入接收邮件地址", await b.Post("btn_Submit", fields));
        b.Html = form;
        // With AgentFlag 0 the search saves without an address and leads to the list.
        fields["rbn_AgentFlag"] = "0";
        Assert.Contains(name, await b.Post("btn_Submit", fields));
        Assert.EndsWith("Com_Searcher.aspx", b.Url.AbsolutePath);
        var mid = Db.Scalar("Select Mid From bst_Company_Searcher Where Comid=@c And SearchName=@n And AgentFlag=0", ("@c", comid), ("@n", name))!;
        // Saving the search raises the company's SearcherNum to 1.
        Assert.Equal(1, Db.Scalar("Select SearcherNum From bst_Company_Account Where Comid=@c", ("@c", comid)));
        await b.Get($"{s.Com}Com_ResumeAgent_Bespeak.aspx?Mid={mid}");
        Assert.Contains("简历订阅成功", await b.Post("btn_Submit", new() { ["rbn_AgentFlag"] = "1", ["txt_AcceptMail"] = "agent@example.com" }));
        Assert.Equal(new object[] { (sbyte)1, "agent@example.com" }, Db.Rows("Select AgentFlag,AcceptMail From bst_Company_Searcher Where Mid=@m", ("@m", mid)).Single());
        Assert.Contains("已订阅", await b.Get(s.Com + "Com_ResumeAgent.aspx"));
        // The postback targets the quit button in the first row of lit_Searcher, which turns the
        // agent off again.
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_Searcher$ctl00$btn_Quit" });
        Assert.Equal((sbyte)0, Db.Scalar("Select AgentFlag From bst_Company_Searcher Where Mid=@m", ("@m", mid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Showcases_search_and_page_without_gap_or_repeat(Site s)
    {
        var tag = Unique("sm");
        // Twenty-five people are created in order, all sharing one tag.
        var people = Enumerable.Range(0, 25).Select(_ => Resume(s.Subid, tag)).ToList();
        // All of them get the same date with no time part, so their order depends only on the
        // page's tie-break. The expected result is the reverse of the creation order.
        Db.Rows("Update bst_Person_Basic Set ShowmeDate=Date_Add(CurDate(),Interval 1 Day) Where ShowmeAds=@t", ("@t", tag));   // one day, no time: the newest
        var (b, _) = await Company(s);
        await Menu(b, s, "Showme.aspx");
        Assert.Contains(people[0].Name, await b.Get(Search(b.Html, "Showme_Search.aspx", $"Trade=0&PublishDate=0&Key={people[0].Name}")));
        Assert.DoesNotContain(people[0].Name, await b.Get($"Showme_Search.aspx?Trade=0&PublishDate=0&Key=none{tag}"));
        await Menu(b, s, "Showme_List.aspx");   // 20 a page: the same date, in a fixed order across the pages
        var seen = new List<string>();
        for (var n = 1; ; n++)
        {
            // Unique("sp") names appear as N_sp plus eight word characters. Only names of this
            // test's people are kept, once per page even when a name is shown more than once.
            seen.AddRange(Regex.Matches(b.Html, @"N_sp\w{8}").Select(m => m.Value).Where(v => people.Any(p => p.Name == v)).Distinct());
            // The loop stops when the page has no Next link to page n+1.
            if (!Regex.IsMatch(b.Html, $@"href=""[^""]*PageNo={n + 1}""[^>]*>Next<")) break;
            await b.Follow("^Next$");
        }
        // Every person must appear exactly once, in reverse creation order, across all pages.
        Assert.Equal(people.Select(p => p.Name).Reverse(), seen);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Search_and_agent_pages_need_the_resume_search_service(Site s)
    {
        // With only 15 and 22, every search and agent page must redirect to the error page with
        // Param=2911.
        var (b, _) = await Company(s, "15,22");
        foreach (var page in new[] { "Com_Search_Quick.aspx", "Com_Searcher_Add.aspx", "Com_ResumeAgent.aspx" })
        {
            await b.Get(s.Com + page);
            Assert.Contains("Param=2911", b.Url.Query);
        }
    }
}
