// C6–C11: resume search and resume pages, membership services and online payment, company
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
    public static readonly TheoryData<Site> Sites = new() { Main, new("city1.localhost", "/c_Company/", "/c_Resume/", 1) };
    const string All = "11,12,13,14,15,16,17,18,19,20,21,22,23,24";


    // A company of the site, logged in through its login page
    static async Task<(Browser B, int Comid)> Company(Site s, string setting = All)
    {
        var user = Unique("sc");
        Db.Rows("Insert Into bst_Company_Account (Username,Password,Email,Subid,CompanyName,UserLevel,UserSetting,BeginDate,EndDate,JobNum,ResumeNum,JobTotal,ResumeTotal,Linkman,Phone) " +
            "Values (@u,Upper(Md5('pass11')),Concat(@u,'@example.com'),@s,@u,0,@set,Now(),Date_Add(Now(),Interval 1 Year),5,10,5,10,'Li','010-1234567')",
            ("@u", user), ("@s", s.Subid), ("@set", setting));
        var b = new Browser(s.Host);
        if (s.Subid > 0) await b.Get("/");
        await b.Get(s.Com + "Login.aspx");
        await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass11" });
        Assert.EndsWith("UserCenter.aspx", b.Url.AbsolutePath);
        return (b, Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", user))));
    }

    // A person of the given site with one open resume (software engineer in Beijing Haidian) and a showcase
    static (int Perid, int Resid, string Name) Resume(int subid, string tag)
    {
        var user = Unique("sp");
        (string, object)[] p = [("@u", user), ("@s", subid), ("@t", tag)];
        Db.Rows("Insert Into bst_Person_Account (Username,Password,Email,Subid) Values (@u,Upper(Md5('pass11')),Concat(@u,'@example.com'),@s)", p);
        Db.Rows("Insert Into bst_Person_Basic (Perid,Username,Realname,Sex,Degree,WorkPlaceArea,WorkPlaceCity,BirthDate,ShowmeFlag,ShowmeAds,ShowmeDate,ShowmeEndDate) " +
            "Select Perid,Username,Concat('N_',Username),1,5,1001,1101,'1990-01-01',1,@t,Now(),Date_Add(Now(),Interval 30 Day) From bst_Person_Account Where Username=@u", p);
        Db.Rows("Insert Into bst_Person_Resume (Perid,Username,ResumeName,Flag,VisitState,cnResume,StateBasic,WishJob,WishWorkPlace,WishTrade,CurrentJobType,CurrentJob,WorkYears,SkillDesc) " +
            "Select Perid,Username,@t,1,1,1,1,'1001-1101','1001-1101','1',1001,1101,3,@t From bst_Person_Account Where Username=@u", p);
        var row = Db.Rows("Select Perid,Resid From bst_Person_Resume Where Username=@u", p)[0];
        return (Convert.ToInt32(row[0]), Convert.ToInt32(row[1]), "N_" + user);
    }

    static string Text(string html) => HttpUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", ""));

    [Theory, MemberData(nameof(Sites))]
    public async Task C6_resume_search_finds_the_sites_resumes_and_opens_them(Site s)
    {
        var tag = Unique("rk");
        var main = Resume(0, tag);
        var city = Resume(1, tag);
        var (b, _) = await Company(s);
        Assert.Contains("<form action=\"Com_Search_Quick.aspx\" method=\"get\">", await b.Get(s.Com + "Search.aspx"));
        var html = await b.Get($"{s.Com}Com_Search_Quick.aspx?Key={tag}");   // the search box sends Key
        var page = Text(html);
        Assert.Contains(city.Name, page);
        Assert.Equal(s.Subid == 0, page.Contains(main.Name));   // a city site searches its own persons only
        Assert.Contains("软件工程师", page);
        Assert.Contains("北京海淀区", page);
        Assert.Contains(city.Name, await b.Get($"{s.Com}Com_Search_Place.aspx?WorkPlace=1001"));
        Assert.Contains("显示0条", Text(await b.Get($"{s.Com}Com_Search_Quick.aspx?Key=none{tag}")));
        Assert.Contains(city.Name, await b.Get($"{s.Res}Browse/ResumeMultiList.aspx?Param={city.Resid}"));
        var link = Regex.Match(html, $@"href=""([^""]+Resid={city.Resid})""").Groups[1].Value;
        Assert.Contains(city.Name, await b.Get(s.Com + HttpUtility.HtmlDecode(link)));
        Assert.EndsWith("/Browse/ResumeDetail.aspx", b.Url.AbsolutePath);
    }

    // What the page holds inside the form that posts the order to the gateway
    static List<KeyValuePair<string, string>> PayFields(string html) =>
        Regex.Matches(html[html.IndexOf("id=\"PayForm\"")..], @"<input type=""hidden"" name=""(\w+)"" value=""([^""]*)""")
            .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, HttpUtility.HtmlDecode(m.Groups[2].Value))).ToList();

    static async Task<(Browser B, int Comid, string Page)> Order(Site s, bool paid)
    {
        var (b, comid) = await Company(s, "11,15,22");
        var form = await b.Get(s.Com + "Com_Service_NetPay.aspx");
        Assert.Contains("请选择您购买的服务项目", await b.Post("btn_Submit"));   // nothing chosen
        b.Html = form;
        Assert.Contains("VIP会员", await b.Post("btn_Submit", new() { [Regex.Match(form, @"name=""([^""]+rbn_Levelid)""").Groups[1].Value] = "rbn_Levelid" }));
        await b.Post("btn_Submit");   // confirmed
        Assert.EndsWith("Com_Service_Send.aspx", b.Url.AbsolutePath);
        Assert.Equal("已提交到网银网关，未支付", Db.Scalar("Select Memo From bst_Company_ServicePay Where Comid=@c And PayState=0", ("@c", comid)));
        var gate = Regex.Match(b.Html, @"id=""PayForm"" method=""post"" action=""([^""]+)""").Groups[1].Value;
        using var http = new HttpClient();
        var answer = await http.PostAsync(gate + (paid ? "?paid=1" : ""), new FormUrlEncodedContent(PayFields(b.Html)));
        b.Html = await answer.Content.ReadAsStringAsync();   // the gateway's page posts the result back to the site
        return (b, comid, Text(await b.Post(null)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task C7_service_order_comes_back_unpaid_from_the_gateway(Site s)
    {
        var (b, comid, page) = await Order(s, false);
        Assert.EndsWith("Com_Service_Receive.aspx", b.Url.AbsolutePath);
        Assert.Contains("支付未完成", page);
        var row = Db.Rows("Select PayState,UpState,Memo From bst_Company_ServicePay Where Comid=@c", ("@c", comid)).Single();
        Assert.Equal(new object[] { (sbyte)0, (sbyte)0, "已提交到网银网关，未支付" }, row);
        Assert.Equal(0, Db.Scalar("Select UserLevel From bst_Company_Account Where Comid=@c", ("@c", comid)));
        Assert.DoesNotContain("发布视频招聘", Text(await b.Get(s.Com + "Com_Service.aspx")));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task C7_service_order_paid_at_the_gateway_upgrades_the_company(Site s)
    {
        var (b, comid, page) = await Order(s, true);
        Assert.Contains("支付成功", page);
        var row = Db.Rows("Select PayState,UpState,Memo From bst_Company_ServicePay Where Comid=@c", ("@c", comid)).Single();
        Assert.Equal(new object[] { (sbyte)1, (sbyte)1, "支付成功，升级成功，服务项目：VIP会员，支付金额：5000.00元" }, row);
        Assert.Equal(new object[] { 2, 100, 2000 }, Db.Rows("Select UserLevel,JobNum,ResumeNum From bst_Company_Account Where Comid=@c", ("@c", comid)).Single());
        Assert.Contains("发布视频招聘", Text(await b.Get(s.Com + "Com_Service.aspx")));
    }

    [Fact]
    public async Task C7_receive_checks_signature_and_amount_and_send_checks_the_service()
    {
        var s = Main;
        var (b, comid) = await Company(s, "11,15,22");
        Assert.Contains("系统内不存在您购买的服务项目", await b.Get(s.Com + "Com_Service_Send.aspx?Levelid=99"));
        await b.Get(s.Com + "Com_Service_Send.aspx?Levelid=2");
        var f = PayFields(b.Html).ToDictionary(x => x.Key, x => x.Value);
        string key = (string)Db.Scalar("Select Paykey From bst_System_Parameter Where Subid=0")!;
        string Sign(string amount) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(
            System.Text.Encoding.UTF8.GetBytes(f["v_oid"] + "20" + amount + "CNY" + key)));
        b.Html = $"<form action=\"{s.Com}Com_Service_Receive.aspx\"><input type=hidden name=v_oid value={f["v_oid"]}><input type=hidden name=v_pstatus value=20>" +
            $"<input type=hidden name=v_amount value=1.00><input type=hidden name=v_moneytype value=CNY><input type=hidden name=v_md5str value={Sign("5000.00")}></form>";
        var form = b.Html;
        Assert.Contains("支付未完成", Text(await b.Post(null)));   // signed for another amount: forged
        Assert.Equal((sbyte)0, Db.Scalar("Select PayState From bst_Company_ServicePay Where Comid=@c", ("@c", comid)));
        b.Html = form.Replace(Sign("5000.00"), Sign("1.00"));
        Assert.Contains("您支付的费用小于该服务项目所需费用", await b.Post(null));
        Assert.Equal("支付费用不足，支付金额：1.00元", Db.Scalar("Select Memo From bst_Company_ServicePay Where Comid=@c", ("@c", comid)));
        Assert.Equal(0, Db.Scalar("Select UserLevel From bst_Company_Account Where Comid=@c", ("@c", comid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task C8_company_publishes_and_updates_part_time_work(Site s)
    {
        var (b, comid) = await Company(s);
        var name = Unique("pt");
        await b.Get(s.Com + "Com_Plurality_Publish.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_JobName"] = name, ["ddl_JobType"] = "2", ["ddl_WorkPlaceArea"] = "1001",
            ["hid_WorkPlaceCity"] = "1101", ["rbn_JobProperty"] = "1", ["txt_JobDesc"] = "weekend", ["txt_Email"] = "pt@example.com" }));
        var pluid = Db.Scalar("Select Pluid From bst_Company_Plurality Where Comid=@c And JobName=@n And WorkPlace='1001-1101' And Treatment='面议'", ("@c", comid), ("@n", name));
        Assert.Contains(name, await b.Get(s.Com + "Com_Plurality_Manage.aspx"));
        await b.Get(s.Com + "Com_Plurality_Update.aspx");   // no offer named
        Assert.Contains("Param=2003", b.Url.Query);
        Assert.Contains(name, await b.Get($"{s.Com}Com_Plurality_Update.aspx?Pluid={pluid}"));
        await b.Post("btn_Submit", new() { ["txt_JobName"] = name + "x", ["hid_WorkPlaceCity"] = "1101" });
        Assert.Equal(name + "x", Db.Scalar("Select JobName From bst_Company_Plurality Where Pluid=@p", ("@p", pluid!)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task C9_company_opens_a_video_room_and_invites_resumes(Site s)
    {
        var (b, comid) = await Company(s);
        var person = Resume(s.Subid, Unique("vk"));
        Db.Rows("Insert Into bst_Company_Job (Comid,Username,JobName,JobFlag,ValidityDays,CreateDate,UpdateDate) Select Comid,Username,'Video job',1,30,Now(),Now() From bst_Company_Account Where Comid=@c", ("@c", comid));
        var form = await b.Get(s.Com + "Com_Video_Room.aspx");
        var today = DateTime.Today;
        var room = new Dictionary<string, string> { ["txt_Roomname"] = "Room1", ["txt_Password"] = "pw", ["txt_BeginDate"] = today.AddDays(2).ToString("yyyy-MM-dd"), ["txt_EndDate"] = today.ToString("yyyy-MM-dd") };
        Assert.Contains("面试结束时间必须大于开始时间", await b.Post("btn_Submit", room));
        b.Html = form;
        room["txt_BeginDate"] = room["txt_EndDate"];
        room["txt_EndDate"] = today.AddDays(2).ToString("yyyy-MM-dd");
        Assert.Contains("视频面试房间创建成功", await b.Post("btn_Submit", room));
        await b.Get($"{s.Com}Com_ToVideoInterview.aspx?Resid={person.Resid}");
        Assert.Contains("视频面试邀请发送成功", await b.Post("btn_Send", new() { ["txt_ChatDesc"] = "Come to {面试房间}", ["chk_Email"] = "on" }));
        Assert.Equal("Come to Room1", Db.Scalar("Select ChatDesc From bst_Person_VideoInterview Where Comid=@c And Resid=@r", ("@c", comid), ("@r", person.Resid)));
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Company_VideoInterview Where Comid=@c And Resid=@r", ("@c", comid), ("@r", person.Resid)));
        Assert.Contains(person.Name, await b.Get(s.Com + "Com_Video_Invite.aspx"));
        Assert.Contains(Mails, m => m.Contains(person.Name[2..] + "@example.com"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task C10_saved_search_is_bespoken_to_the_resume_agent_and_quit(Site s)
    {
        var (b, comid) = await Company(s);
        var name = Unique("sr");
        var form = await b.Get(s.Com + "Com_Searcher_Add.aspx");
        var fields = new Dictionary<string, string> { ["txt_SearchName"] = name, ["hid_JobTypeSub"] = "1101", ["hid_WishWorkPlaceCity"] = "1001", ["rbn_AgentFlag"] = "1", ["txt_AcceptMail"] = "" };
        Assert.Contains("请输入接收邮件地址", await b.Post("btn_Submit", fields));
        b.Html = form;
        fields["rbn_AgentFlag"] = "0";
        Assert.Contains(name, await b.Post("btn_Submit", fields));
        Assert.EndsWith("Com_Searcher.aspx", b.Url.AbsolutePath);
        var mid = Db.Scalar("Select Mid From bst_Company_Searcher Where Comid=@c And SearchName=@n And AgentFlag=0", ("@c", comid), ("@n", name))!;
        Assert.Equal(1, Db.Scalar("Select SearcherNum From bst_Company_Account Where Comid=@c", ("@c", comid)));
        await b.Get($"{s.Com}Com_ResumeAgent_Bespeak.aspx?Mid={mid}");
        Assert.Contains("简历订阅成功", await b.Post("btn_Submit", new() { ["rbn_AgentFlag"] = "1", ["txt_AcceptMail"] = "agent@example.com" }));
        Assert.Equal(new object[] { (sbyte)1, "agent@example.com" }, Db.Rows("Select AgentFlag,AcceptMail From bst_Company_Searcher Where Mid=@m", ("@m", mid)).Single());
        Assert.Contains("已订阅", await b.Get(s.Com + "Com_ResumeAgent.aspx"));
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_Searcher$ctl00$btn_Quit" });
        Assert.Equal((sbyte)0, Db.Scalar("Select AgentFlag From bst_Company_Searcher Where Mid=@m", ("@m", mid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task C11_showcases_list_and_search_persons(Site s)
    {
        var tag = Unique("sm");
        var person = Resume(s.Subid, tag);
        var (b, _) = await Company(s);
        Assert.Contains(person.Name, await b.Get(s.Com + "Showme.aspx"));
        Assert.Contains(person.Name, await b.Get(s.Com + "Showme_List.aspx"));
        Assert.Contains(person.Name, await b.Get($"{s.Com}Showme_Search.aspx?Key={tag}"));
        Assert.DoesNotContain(person.Name, await b.Get($"{s.Com}Showme_Search.aspx?Key=none{tag}"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Search_and_agent_pages_need_the_resume_search_service(Site s)
    {
        var (b, _) = await Company(s, "15,22");
        foreach (var page in new[] { "Com_Search_Quick.aspx", "Com_Searcher_Add.aspx", "Com_ResumeAgent.aspx" })
        {
            await b.Get(s.Com + page);
            Assert.Contains("Param=2911", b.Url.Query);
        }
    }
}
