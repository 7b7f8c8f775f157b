// Job seeker, part 2: apply (mail to the company), favourites, applied list, invitations and
// letters, resume sent out by mail, job agent and saved searches, priority recommendation, showcase,
// tell a friend, part-time work, video resume; each on the main site and on the city site (c_* pages),
// from the user center through the pages' links and buttons.
using System.Text.RegularExpressions;
using Xunit;
using static Helpers;

/// <summary>
/// Each test is a theory run once per entry in Sites, so every flow is exercised on both the main
/// site and the city site. The tests write rows straight into the database where a company or the
/// back office would normally act, then drive the person's pages and check both the HTML and the
/// stored rows.
/// </summary>
public class ApplyTests
{
    /// <summary>
    /// Host is null for the main site, so City is true only for the city site. Subid is written
    /// into company rows and used to read that site's mail settings. Per is the path prefix for the
    /// person pages.
    /// </summary>
    public record Site(string? Host, string Per, string Res, string Pub, int Subid) { public bool City => Host != null; }
    /// <summary>
    /// There are two cases: the main site with no host and Subid 0, and city1.localhost with Subid
    /// 1. xUnit runs every theory below once for each.
    /// </summary>
    public static readonly TheoryData<Site> Sites = new()
        { new(null, "/Person/", "/Resume/", "/Public/", 0), new("city1.localhost", "/c_Person/", "/c_Resume/", "/c_Public/", 1) };
    /// <summary>
    /// All messages sent to one address are joined into a single string, so one Contains check can
    /// match text in any of them.
    /// </summary>
    static string MailTo(string address) => string.Join("\n", MailsTo(address));
    /// <summary>
    /// The scalar is converted to long so assertions can compare against 1L or 2L whatever integer
    /// type the provider returns. It is also used to read single values such as SendNum, VisitSign
    /// and AgentFlag.
    /// </summary>
    static long Count(string sql, params (string, object)[] p) => Convert.ToInt64(Db.Scalar(sql, p));
    /// <summary>
    /// Returns the user center's HTML. One test keeps that HTML so it can follow several menu links
    /// from the same page.
    /// </summary>
    static Task<string> Center(Browser b, string user) => PersonTests.Center(b, user);

    // A person registered from the home page, with one resume made through the user center's create page;
    // the back office's approval and the finished resume sections are set in the database
    static async Task<(Browser B, int Perid, int Resid, string User)> Person(Site s)
    {
        // The person is registered on the site under test (City decides which). The browser
        // returned here is the one every later step uses.
        var (b, user, perid) = await PersonTests.Register(s.City);
        var resid = await PersonTests.CreateResume(b, user, "简历" + user);
        // Flag and StateBasic are the switches later tests turn back off: Flag=0 tests an
        // unapproved resume, and StateBasic=0 tests an unfinished one.
        Db.Rows("Update bst_Person_Resume Set Flag=1,StateBasic=1,StateWishJob=1,DefaultSign=1 Where Resid=@r", ("@r", resid));
        // These basic fields are set only here and never through the pages.
        Db.Rows("Update bst_Person_Basic Set Realname=@n,Sex=1,BirthDate='1990-01-01',Degree=5 Where Perid=@p", ("@n", "张" + user), ("@p", perid));
        return (b, perid, resid, user);
    }

    // A company of the site with two open jobs that mail each application (the company's own pages belong to another area)
    static (int Comid, string Email, int[] Jobs, string[] Names) Company(Site s)
    {
        var user = Unique("ac");
        // The password is stored as the upper-case MD5 hex of 'pass99'. The auto-reply subject and
        // body are templates with placeholders. The applicant's mail is checked for the body's
        // 已收到.
        Db.Rows("Insert Into bst_Company_Account (Username,Password,Email,Subid,CompanyName,UserLevel,JobNum,ResumeNum,RegDate,AutoReplySubject,AutoReplyBody) " +
            "Values (@u,Upper(Md5('pass99')),Concat(@u,'@example.com'),@s,Concat('公司',@u),1,0,0,Now(),'{AppName}: {JobName}','{CompanyName} 已收到')", ("@u", user), ("@s", s.Subid));
        var comid = Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", user)));
        // With n = 1 and 2 the jobs are named 职位{user}_1 and 职位{user}_2. AutoReply is n-1, so only
        // the second job sends an automatic reply. Both accept mail, and both are posted for ages
        // 20 to 40.
        foreach (var n in new[] { 1, 2 })
            Db.Rows("Insert Into bst_Company_Job (Comid,Username,JobName,ValidityDays,WorkPlace,AcceptMail,AutoReply,JobFlag,SendNum,VisitNum,MinAge,MaxAge,CreateDate,UpdateDate) " +
                "Values (@c,@u,Concat('职位',@u,'_',@n),30,'1001-1101|',1,@n-1,1,0,0,20,40,Now(),Now())", ("@c", comid), ("@u", user), ("@n", n));
        // Reading both columns from the same rows, ordered by Jobid, keeps Jobs[i] and Names[i]
        // describing the same job. The tests treat index 0 as the job whose name ends in _1.
        var jobs = Db.Rows("Select Jobid, JobName From bst_Company_Job Where Comid=@c Order By Jobid", ("@c", comid));
        return (comid, user + "@example.com", jobs.Select(r => Convert.ToInt32(r[0])).ToArray(), jobs.Select(r => (string)r[1]).ToArray());
    }

    // User center → 高级搜索 → its search for the job's name → the job's page
    static async Task OpenJob(Browser b, string user, string job)
    {
        // Start from the user center every time, so the path goes through the menu link rather
        // than a stored URL.
        await Center(b, user);
        await b.Follow("高级搜索");
        // Opens checks that the 搜索 button targets Per_Search_Quick.aspx. The button's script
        // builds the query in a real browser, so the next line builds the same query by hand.
        PersonTests.Opens(b, "搜索", "Per_Search_Quick.aspx?");
        // The job name is percent-encoded as UTF-8 so the Chinese characters survive in the query
        // string. KeyClass=1 and the zero filters are passed as the page's script would send them.
        await b.Get("Per_Search_Quick.aspx?Trade=0&JobType=&WorkPlace=&PublishDate=0&KeyClass=1&Key=" + Uri.EscapeDataString(job));
        // Job names are unique per company, so the link text picks exactly one job. The test then
        // insists that the click landed on the job detail page.
        await b.Follow(job);
        Assert.EndsWith("/JobDetail.aspx", b.Url.AbsolutePath);
    }

    // A link the code writes without quotes (href=Page.aspx?..., or in an onclick's window.open('...')), opened as the browser would
    static Task<string> OpenBare(Browser b, string pattern)
    {
        // The pattern is inserted unescaped, so callers escape dots and question marks themselves.
        // The required trailing space, '>' or quote stops a partial match: with Mid=5, the pattern
        // …Mid=5 cannot match a link ending in Mid=50.
        var m = Regex.Match(b.Html, @"(?:href=|window\.open\(')(" + pattern + @")[\s>']");
        // Only the first match is opened. A missing link fails with the current URL and the
        // pattern in the message.
        Assert.True(m.Success, $"{b.Url}: no link {pattern}");
        return b.Get(m.Groups[1].Value);
    }

    /// <summary>
    /// Finds the first input whose name attribute ends with the given suffix and returns the whole
    /// name, generated prefix included. That way a checkbox inside a repeater can be posted without
    /// knowing its row prefix.
    /// </summary>
    static string Box(Browser b, string name) => Regex.Match(b.Html, @"name=""([^""]+" + name + @")""").Groups[1].Value;

    [Theory, MemberData(nameof(Sites))]
    public async Task Apply_from_the_job_page_mails_the_resume_to_the_company_and_lists_the_application(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        var (comid, email, jobs, names) = Company(s);
        // Home and work place codes are written here so the mailed resume has both place rows to
        // check.
        Db.Rows("Update bst_Person_Basic Set HomePlaceArea=1001,HomePlaceCity=1101,WorkPlaceArea=1002,WorkPlaceCity=1201 Where Perid=@p", ("@p", perid));
        await OpenJob(b, user, names[1]);
        await b.Follow("申请该职位");
        // Posting with no job box ticked must be refused before anything is stored.
        Assert.Contains("请选择职位", await b.Post("btn_Apply"));
        // The job's own checkbox is ticked under the name Box found on the page. The letter text
        // is sent along and later checked in the company's mail.
        Assert.Contains("职位申请成功", await b.Post("btn_Apply", new() { [Box(b, "chk_Jobid")] = "on", ["chk_Letter"] = "on", ["txt_Letter"] = "我的求职信" }));
        Assert.Equal(1L, Count("Select Count(*) From bst_Company_ResumeAccept Where Comid=@c And Jobid=@j And Perid=@p And Resid=@r", ("@c", comid), ("@j", jobs[1]), ("@p", perid), ("@r", resid)));
        // SendNum starts at 0 in Company, so 1 proves that exactly this application was counted.
        Assert.Equal(1L, Count("Select SendNum From bst_Company_Job Where Jobid=@j", ("@j", jobs[1])));
        var mail = MailTo(email);
        Assert.Contains("收到应聘简历", mail);
        Assert.Contains("我的求职信", mail);
        Assert.Contains(">HomePlace</td><td>北京", mail);  // home and work place each in its own row
        Assert.Contains(">WorkPlace</td><td>上海", mail);
        Assert.Contains("已收到", MailTo(user + "@example.com"));  // the job's automatic reply to the applicant
        // a second application within 24 hours is not counted again
        await OpenJob(b, user, names[1]);
        await b.Follow("申请该职位");
        await b.Post("btn_Apply", new() { [Box(b, "chk_Jobid")] = "on" });
        // Still 1 after the repeat: the second post must not raise the count.
        Assert.Equal(1L, Count("Select SendNum From bst_Company_Job Where Jobid=@j", ("@j", jobs[1])));
        // a resume the back office has not approved is recorded but not mailed
        Db.Rows("Update bst_Person_Resume Set Flag=0 Where Resid=@r", ("@r", resid));
        await OpenJob(b, user, names[0]);
        await b.Follow("申请该职位");
        await b.Post("btn_Apply", new() { [Box(b, "chk_Jobid")] = "on" });
        // The row is written even though the mail is held back.
        Assert.Equal(1L, Count("Select Count(*) From bst_Company_ResumeAccept Where Jobid=@j And Perid=@p", ("@j", jobs[0]), ("@p", perid)));
        // The mailbox already holds the mail for the other job. The negative check therefore looks
        // for this job's name together with the mail's heading.
        Assert.DoesNotContain(names[0] + " 收到应聘简历", MailTo(email));
        await Center(b, user);
        // Two entries are listed: jobs[1], applied to twice but listed once, and jobs[0].
        var list = Text(await b.Follow("已申请职位"));
        Assert.Contains("已申请职位 2 个", list);
        Assert.Contains(names[1], list);
        // ctl00 is the first row of the repeater. Ticking it deletes one of the two applications.
        await b.Post("btn_Delete", new() { ["lit_Apply$ctl00$chk_Mid"] = "on" });
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_JobApply Where Perid=@p", ("@p", perid)));
        // a page number past the last page, as a stale link gives, shows the last page
        Assert.Contains((string)Db.Scalar("Select j.JobName From bst_Person_JobApply a Join bst_Company_Job j On a.Jobid=j.Jobid Where a.Perid=@p", ("@p", perid))!, Text(await b.Get("Res_Job_AppList.aspx?PageNo=2")));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Favourites_keep_one_row_a_job_and_apply_to_two_jobs_at_once(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        var (comid, _, _, names) = Company(s);
        // The sequence 0, 1, 0 favourites the first job twice. The page still reports success, but
        // the row count below must stay at 2.
        foreach (var n in new[] { 0, 1, 0 })
        {
            await OpenJob(b, user, names[n]);
            Assert.Contains("收藏成功", await b.Follow("收藏该职位"));
        }
        // An empty Jobid is refused with a message rather than stored.
        Assert.Contains("请选择要收藏的职位", await b.Get("Res_ToFavorite.aspx?Jobid="));
        Assert.Equal(2L, Count("Select Count(*) From bst_Person_Favorite Where Perid=@p", ("@p", perid)));
        await Center(b, user);
        Assert.Contains("现收藏职位 2 个", Text(await b.Follow("职位收藏夹")));
        // Applying from the favourites list forwards both ticked jobs to the apply page, where the
        // next post selects them again.
        await b.Post("btn_Apply", new() { ["lit_Favorite$ctl00$chk_Mid"] = "on", ["lit_Favorite$ctl01$chk_Mid"] = "on" });
        Assert.EndsWith("/Res_ToApply.aspx", b.Url.AbsolutePath);
        // The apply page lists the forwarded jobs as two repeater rows, ctl00 and ctl01.
        Assert.Contains("职位申请成功", await b.Post("btn_Apply", new() { ["lit_JobList$ctl00$chk_Jobid"] = "on", ["lit_JobList$ctl01$chk_Jobid"] = "on" }));
        // One ResumeAccept row per job: two in all.
        Assert.Equal(2L, Count("Select Count(*) From bst_Company_ResumeAccept Where Comid=@c And Perid=@p", ("@c", comid), ("@p", perid)));
        await Center(b, user);
        await b.Follow("职位收藏夹");
        // Deleting the first favourite leaves one. The count is read from the page returned by the
        // post.
        await b.Post("btn_Delete", new() { ["lit_Favorite$ctl00$chk_Mid"] = "on" });
        Assert.Contains("现收藏职位 1 个", Text(b.Html));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Letters_are_added_edited_deleted_and_limited_to_five(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        await Center(b, user);
        await b.Follow("求职信");
        // Each post creates one letter on the same page. There is no navigation between the two
        // posts.
        foreach (var n in new[] { "信一", "信二" })
            await b.Post("btn_Submit", new() { ["txt_LetterName"] = n, ["txt_LetterDesc"] = n + "内容" });
        // Mids are ordered so mids[0] is the first letter. Both the edit and the delete links are
        // chosen by Mid.
        var mids = Db.Rows("Select Mid From bst_Person_Letter Where Perid=@p Order By Mid", ("@p", perid)).Select(r => r[0].ToString()).ToList();
        Assert.Equal(2, mids.Count);
        Assert.Contains("信二内容", Text(b.Html));
        // Follow takes a pattern. The trailing $ anchors the Mid, so Mid=1 does not also pick
        // Mid=12.
        await b.Follow($"Action=update&Mid={mids[0]}$");
        await b.Post("btn_Update", new() { ["txt_LetterName"] = "信一改" });
        Assert.Equal("信一改", Db.Scalar("Select LetterName From bst_Person_Letter Where Mid=@m", ("@m", mids[0])));
        await b.Follow($"Action=delete&Mid={mids[1]}$");
        // LetterNum is a counter in the account row: 2 created minus 1 deleted gives 1.
        Assert.Equal(1L, Count("Select LetterNum From bst_Person_Account Where Perid=@p", ("@p", perid)));
        // Setting the counter to 5 reaches the limit without making five letters. The refusal that
        // follows shows the page checks this counter rather than counting rows.
        Db.Rows("Update bst_Person_Account Set LetterNum=5 Where Perid=@p", ("@p", perid));
        Assert.Contains("不能创建新的求职信", await b.Post("btn_Submit", new() { ["txt_LetterName"] = "信六", ["txt_LetterDesc"] = "x" }));
        // a letter is offered on the apply page
        await OpenJob(b, user, Company(s).Names[0]);
        Assert.Contains("信一改", await b.Follow("申请该职位"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Invitations_are_listed_read_once_and_deleted(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        var (comid, email, jobs, _) = Company(s);
        // The invitation starts with VisitSign 0 (unread). Reading it must set the flag to 1.
        Db.Rows("Insert Into bst_Person_Interview (Perid,Username,Resid,Comid,Jobid,InterviewDate,ChatAddr,ChatPhone,ChatDesc,VisitSign,UpdateDate) " +
            "Values (@p,@u,@r,@c,@j,'2027-01-05','一号楼','010-1','请带简历',0,Now())", ("@p", perid), ("@u", user), ("@r", resid), ("@c", comid), ("@j", jobs[0]));
        var mid = Db.Scalar("Select Mid From bst_Person_Interview Where Perid=@p", ("@p", perid))!;
        await Center(b, user);
        await b.Follow("面试邀请");
        // The invitation link is written without quotes, so it is found with OpenBare. The Mid is
        // put into the pattern to match only this invitation.
        var page = Text(await OpenBare(b, $@"Res_Job_ReadInvite\.aspx\?Mid={mid}"));
        Assert.Contains("一号楼", page);
        Assert.Contains("请带简历", page);
        Assert.Equal(1L, Count("Select VisitSign From bst_Person_Interview Where Mid=@m", ("@m", mid)));
        // Mid=0 matches no row and shows the not-found message.
        Assert.Contains("没有找到该信息", await b.Get("Res_Job_ReadInvite.aspx?Mid=0"));
        await Center(b, user);
        await b.Follow("面试邀请");
        await b.Post("btn_Delete", new() { ["lit_Interview$ctl00$chk_Mid"] = "on" });
        Assert.Equal(0L, Count("Select Count(*) From bst_Person_Interview Where Perid=@p", ("@p", perid)));
        // companies that viewed the resume
        Db.Rows("Insert Into bst_Person_ViewList (Perid,Username,Resid,Comid,VisitNum,VisitDate) Values (@p,@u,@r,@c,2,Now())", ("@p", perid), ("@u", user), ("@r", resid), ("@c", comid));
        await Center(b, user);
        // The company name is rebuilt from the part of the email before '@', which Company made
        // equal to the username.
        Assert.Contains("公司" + email.Split('@')[0], Text(await b.Follow("谁看过我的简历")));
        await b.Post("btn_Delete", new() { ["lit_ViewList$ctl00$chk_Mid"] = "on" });
        Assert.Equal(0L, Count("Select Count(*) From bst_Person_ViewList Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Resume_is_sent_out_by_mail(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        Db.Rows("Update bst_Person_Basic Set HomePlaceArea=1001,HomePlaceCity=1101,WorkPlaceArea=1002,WorkPlaceCity=1201 Where Perid=@p", ("@p", perid));
        var to = Unique("hr") + "@example.org";
        // an unfinished resume cannot be chosen
        Db.Rows("Update bst_Person_Resume Set StateBasic=0 Where Resid=@r", ("@r", resid));
        await Center(b, user);
        await b.Follow("外发简历");
        Assert.Contains("请选择简历", await b.Post("btn_Send", new() { ["txt_AcceptMail"] = to, ["txt_Subject"] = "x" }));
        Db.Rows("Update bst_Person_Resume Set StateBasic=1 Where Resid=@r", ("@r", resid));
        await Center(b, user);
        await b.Follow("外发简历");
        Assert.Contains("简历发送成功", await b.Post("btn_Send", new() { ["txt_AcceptMail"] = to, ["txt_Subject"] = "应聘" + user, ["chk_Letter"] = "on", ["txt_Letter"] = "您好" }));
        var mail = MailTo(to);
        // The sender must be the MailFrom of this site's Subid: 0 for the main site, 1 for the
        // city site.
        Assert.Contains("From: <" + Db.Scalar("Select MailFrom From bst_System_Parameter Where Subid=@s", ("@s", s.Subid)) + ">", mail);  // the site's own mail settings
        // The resume's name, made as 简历 + user, appears in the mail.
        Assert.Contains("简历" + user, mail);
        Assert.Contains("您好", mail);
        Assert.Contains(">HomePlace</td><td>北京", mail);  // home and work place each in its own row
        Assert.Contains(">WorkPlace</td><td>上海", mail);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Saved_searches_and_job_agent(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        await Center(b, user);
        await b.Follow("职位搜索器");
        await b.Follow("新增搜索器");
        // Turning the agent on without a receiving address is refused.
        Assert.Contains("请输入接收邮件地址", await b.Post("btn_Submit", new() { ["txt_SearchName"] = "搜一", ["hid_JobTypeSub"] = "1001", ["hid_WorkPlaceCity"] = "1001", ["rbn_AgentFlag"] = "1" }));
        // 搜一 is saved with the agent on and 搜二 with it off. After each save the page returns to
        // Per_Searcher.aspx, and 新增搜索器 is followed again for the next one.
        foreach (var (n, agent) in new[] { ("搜一", "1"), ("搜二", "0") })
        {
            await b.Post("btn_Submit", new() { ["txt_SearchName"] = n, ["hid_JobTypeSub"] = "1001", ["hid_WorkPlaceCity"] = "1001", ["rbn_AgentFlag"] = agent, ["txt_AcceptMail"] = "me@example.com", ["txt_Key"] = "工程师" });
            Assert.EndsWith("/Per_Searcher.aspx", b.Url.AbsolutePath);
            await b.Follow("新增搜索器");
        }
        var mids = Db.Rows("Select Mid From bst_Person_Searcher Where Perid=@p Order By Mid", ("@p", perid)).Select(r => r[0].ToString()).ToList();
        // SearcherNum is the account's counter for saved searches.
        Assert.Equal(2L, Count("Select SearcherNum From bst_Person_Account Where Perid=@p", ("@p", perid)));
        await Center(b, user);
        Assert.Contains("搜二", Text(await b.Follow("职位搜索器")));
        // The anchored pattern opens the update page of the second search only.
        await b.Follow($"Per_Searcher_Update.aspx\\?Mid={mids[1]}$");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_SearchName"] = "搜二改" }));
        await Center(b, user);
        await b.Follow("职位订阅");
        await OpenBare(b, $@"Per_JobAgent_Bespeak\.aspx\?Mid={mids[1]}");
        // Subscribing to 搜二 turns its agent on and replaces the receiving address.
        Assert.Contains("职位订阅成功", await b.Post("btn_Submit", new() { ["rbn_AgentFlag"] = "1", ["txt_AcceptMail"] = "agent@example.com" }));
        // AgentFlag is read back as sbyte, so the expected array uses (sbyte)1. All three columns
        // must match at once.
        Assert.Equal(new object[] { "搜二改", (sbyte)1, "agent@example.com" }, Db.Rows("Select SearchName,AgentFlag,AcceptMail From bst_Person_Searcher Where Mid=@m", ("@m", mids[1])).Single());
        await Center(b, user);
        await b.Follow("职位订阅");
        // A null button with __EVENTTARGET set imitates a link button's postback. ctl00 is the
        // first row listed, which the test expects to be 搜一.
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_Searcher$ctl00$btn_Quit" });
        Assert.Equal(0L, Count("Select AgentFlag From bst_Person_Searcher Where Mid=@m", ("@m", mids[0])));
        await Center(b, user);
        await b.Follow("职位搜索器");
        // Deleting the first row of the searcher list leaves one saved search.
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_Searcher$ctl00$btn_Delete" });
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_Searcher Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Priority_recommendation_showcase_and_tell_a_friend(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        await Center(b, user);
        // The 高级人才 entry in the menu is a bare link, so OpenBare opens it.
        await OpenBare(b, "Per_Advance.aspx");
        await b.Follow("申请高级人才");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["hid_WishTrade"] = "1|", ["hid_WishJob"] = "1001-1101|", ["hid_WishWorkPlace"] = "1001-1101|",
            ["txt_WishPay"] = "20000", ["txt_EduDesc"] = "北大", ["txt_WorkDesc"] = "十年", ["txt_Achievement"] = "多项", ["txt_Appraise"] = "踏实" }));
        // A new request is stored with Flag=0, meaning not yet passed.
        var advid = Db.Scalar("Select Advid From bst_Person_Advance Where Perid=@p And Flag=0", ("@p", perid));
        // Saving also writes a static page named by Advid. Four levels up from the test's build
        // output leads to the site's source tree.
        Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, $"../../../../src/Html/AdvancePerson/{advid}.html")));
        await Center(b, user);
        Assert.Contains("未通过网站审核", await OpenBare(b, "Per_Advance.aspx"));
        // A second request is refused while the first one exists.
        Assert.Contains("已经存在", await b.Get("Per_Advance_Add.aspx"));

        await Center(b, user);
        await OpenBare(b, "Per_Showme.aspx");
        await b.Follow("申请自荐人才");
        Assert.Contains("请等待审核", await b.Post("btn_Submit", new() { ["txt_ShowmeAds"] = "我很能干", ["ddl_Showmeid"] = "2" }));
        // The showcase request waits for approval (ShowmeFlag 0) and keeps the chosen Showmeid 2
        // and the ad text.
        Assert.Equal(new object[] { (sbyte)0, "我很能干", 2 }, Db.Rows("Select ShowmeFlag,ShowmeAds,Showmeid From bst_Person_Basic Where Perid=@p", ("@p", perid)).Single());

        var (_, _, _, names) = Company(s);
        var friend = Unique("fr") + "@example.net";
        // s.Per makes the path absolute for the site under test. Comid and Jobid 0 name no job, so
        // the page redirects to Error.aspx.
        await b.Get(s.Per + "Per_ToFriend.aspx?Comid=0&Jobid=0");
        Assert.EndsWith("Error.aspx", b.Url.AbsolutePath);
        await OpenJob(b, user, names[0]);
        await b.Follow("推荐给好友");
        Assert.Contains("发送成功", await b.Post("btn_Send", new() { ["txt_Email"] = friend, ["txt_Subject"] = "好职位" }));
        // The friend's mail names the first job, whose name ends in _1.
        Assert.Contains("_1", MailTo(friend));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Menu_opens_the_passed_recommendation_and_showcase_and_the_best_and_hot_jobs(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        // Flag=1 makes the priority-recommendation row already passed, so the menu shows the
        // passed state.
        Db.Rows("Insert Into bst_Person_Advance (Perid,Username,WorkYears,WishTrade,WishJob,WishWorkPlace,WishPayType,WishPayCurrency,WishPay,EduDesc,WorkDesc,Achievement,Appraise,Flag) " +
            "Values (@p,@u,3,'1|','1001-1101|','1001-1101|',1,1,'20000','北大','十年','多项','踏实',1)", ("@p", perid), ("@u", user));   // setup: both passed
        // The showcase is passed and runs for 30 days from now.
        Db.Rows("Update bst_Person_Basic Set ShowmeFlag=1,Showmeid=2,ShowmeAds='我很能干',ShowmeDate=Now(),ShowmeEndDate=Date_Add(Now(),Interval 30 Day) Where Perid=@p", ("@p", perid));
        var (comid, _, jobs, names) = Company(s);
        // Each boolean comparison stores 1 only for the matching job and 0 for the other one.
        Db.Rows("Update bst_Company_Job Set BestFlag=(Jobid=@j),HotFlag=(Jobid=@k) Where Comid=@c", ("@c", comid), ("@j", jobs[0]), ("@k", jobs[1]));   // setup: the company's best job, the office's hot job
        var center = await Center(b, user);
        Assert.Contains("您目前是自荐人才", center);
        // The ^ and $ anchors keep 高级人才 from matching longer link texts such as 申请高级人才.
        Assert.Contains("已通过网站审核", await b.Follow("^高级人才$"));
        // Putting the saved center HTML back lets the next Follow use the center's links without
        // loading the page again.
        b.Html = center;
        Assert.Contains("我很能干", await b.Follow("^自荐人才$"));
        b.Html = center;
        await b.Follow("^全部职位$");
        // Both jobs must be linked by their static page, /{Jobid}.html, with the job's name as the
        // link text.
        foreach (var n in new[] { 0, 1 }) Assert.Contains($"/{jobs[n]}.html\">{names[n]}</a>", b.Html);   // Search_Job_BestNew, Search_Job_HotNew
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Part_time_offers_are_published_searched_listed_and_deleted(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        // A second browser on the city host logs in as the same user. Part-time offers are
        // published from the city site for both cases.
        var city = new Browser("city1.localhost");
        await Center(city, user);
        await city.Follow("兼职管理");
        // Opens returns the URL the Publish button targets, and the browser then loads it.
        await city.Get(PersonTests.Opens(city, "Publish", "Per_Plurality_Publish.aspx"));
        foreach (var n in new[] { "兼职一", "兼职二" })
            Assert.Contains("操作成功", await city.Post("btn_Submit", new() { ["txt_JobName"] = n + user, ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101",
                ["txt_MyDesc"] = "周末", ["txt_Linkman"] = "张", ["txt_Phone"] = "13800000000", ["txt_Email"] = "p@example.com", ["rbn_JobProperty"] = "1" }));
        // No Treatment is posted, so the stored value is the page's default, 面议.
        Assert.Equal("面议", Db.Scalar("Select Treatment From bst_Person_Plurality Where Perid=@p Limit 1", ("@p", perid)));
        // the search for the companies' part-time offers
        var (comid, _, _, _) = Company(s with { Subid = 1 });
        var offer = Unique("兼职");
        Db.Rows("Insert Into bst_Company_Plurality (Comid,JobName,JobType,WorkPlace,JobFlag,ValidityDays,CreateDate,UpdateDate) Values (@c,@j,1,'1001-1101',1,30,Now(),Now())", ("@c", comid), ("@j", offer));
        await Center(city, user);
        await city.Follow("兼职搜索");
        var search = PersonTests.Opens(city, "搜索", "../c_Plurality/Person_Search.aspx?JobType=");
        // The search button's script must pass these three parameters. The test then builds the
        // same URL, starting with JobType 0.
        foreach (var q in new[] { "&WorkPlace=", "&PublishDate=", "&Key=" }) Assert.Contains(q, PersonTests.OnClick(city, "搜索"));
        Assert.Contains(offer, await city.Get(search + "0&WorkPlace=0&PublishDate=0&Key=" + Uri.EscapeDataString(offer)));

        await Center(b, user);
        // The list is read with the browser for the site under test. It shows both offers
        // published from the city site.
        Assert.Contains("职位：2 条", Text(await b.Follow("兼职管理")));
        // Posting lbn_Delete of the first row removes one offer, which both the page and the table
        // must show.
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_JobList$ctl00$lbn_Delete" });
        Assert.Contains("职位：1 条", Text(b.Html));
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_Plurality Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Video_resume_is_uploaded_listed_and_deleted(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        await Center(b, user);
        await b.Follow("上传视频");
        // Any file that is not FLV is refused by its extension.
        Assert.Contains("只能上传FLV文件", await PersonTests.Upload(b, "btn_UpLoad", "Person_Video", "me.avi", [1, 2]));
        // The bytes begin with FLV so the upload looks like a video. Upload returns the stored
        // file's name.
        var video = await PersonTests.Upload(b, "btn_UpLoad", "Person_Video", "me.flv", "FLV\u0001\u0005"u8.ToArray());
        // The photo's bytes begin with the JPEG start-of-image marker.
        var photo = await PersonTests.Upload(b, "btn_UpPhoto", "Person_VideoPhoto", "me.jpg", [0xFF, 0xD8, 0xFF, 0xE0]);
        var dir = Path.Combine(AppContext.BaseDirectory, "../../../../src/UpLoadFiles/Person/");
        // Each upload lands in its own folder of the site's UpLoadFiles tree.
        Assert.True(File.Exists(dir + "VideoFile/" + video) && File.Exists(dir + "VideoPhotoFile/" + photo));
        Assert.Contains("上传成功", await b.Post("btn_Submit", new() { ["txt_VideoUrl"] = video, ["txt_PhotoUrl"] = photo }));
        await Center(b, user);
        var page = await b.Follow("视频简历");
        Assert.Contains(video, page);
        Assert.Contains("VideoPhotoFile/" + photo, page);
        // A new video waits for approval, and the list says so.
        Assert.Contains("没有通过网站审核", page);
        await Center(b, user);
        // While a video exists, a new upload is refused until it is deleted.
        Assert.Contains("请先删除您的视频简历", await b.Follow("上传视频"));
        Assert.Contains("没有录制成功", await b.Get("Res_Video_Record.aspx?Action=save&Flvname=none"));  // the video server's call: it wrote no recording
        await Center(b, user);
        await b.Follow("视频照片");
        // A second photo with different bytes replaces the first. The database must then hold the
        // new name.
        var photo2 = await PersonTests.Upload(b, "btn_UpLoad", "Person_VideoPhoto", "me2.jpg", [0xFF, 0xD8, 0xFF, 0xE1]);
        await b.Post("btn_Submit", new() { ["txt_PhotoUrl"] = photo2 });
        Assert.Equal(photo2, Db.Scalar("Select VideoPhotoUrl From bst_Person_Basic Where Perid=@p", ("@p", perid)));
        await Center(b, user);
        await b.Follow("视频简历");
        Assert.Contains("删除成功", await b.Post("btn_Delete"));
        // Deleting removes the file as well as the database entry.
        Assert.False(File.Exists(dir + "VideoFile/" + video));
        // IfNull lets a cleared column compare equal to an empty string, whether the page stored
        // NULL or ''.
        Assert.Equal("", Db.Scalar("Select IfNull(VideoUrl,'') From bst_Person_Basic Where Perid=@p", ("@p", perid)));

        // video interview: apply from the job's page, then the company's invitation is listed and read
        var (comid, _, jobs, names) = Company(s);
        await OpenJob(b, user, names[1]);
        await b.Follow("申请视频面试");
        // The video-interview apply page uses the same job checkbox as the ordinary apply page.
        Assert.Contains("视频面试申请成功", await b.Post("btn_Apply", new() { [Box(b, "chk_Jobid")] = "on" }));
        Assert.Equal(1L, Count("Select Count(*) From bst_Company_VideoAccept Where Jobid=@j And Perid=@p", ("@j", jobs[1]), ("@p", perid)));
        // A room is opened for one day with Flag=1 so the invitation can point to it.
        Db.Rows("Insert Into bst_Video_Room (Comid,Username,Jobid,Type,Typeid,RoomName,Password,BeginTime,EndTime,Flag,UpdateDate) Values (@c,'c',@j,'1',0,'面试间','123',Now(),Date_Add(Now(),Interval 1 Day),1,Now())", ("@c", comid), ("@j", jobs[1]));
        // Max(Mid) for this company picks the room inserted just before.
        Db.Rows("Insert Into bst_Person_VideoInterview (Perid,Username,Resid,Comid,Roomid,Jobid,ChatDesc,VisitSign,UpdateDate) Values (@p,@u,@r,@c,(Select Max(Mid) From bst_Video_Room Where Comid=@c),@j,'准时',0,Now())",
            ("@p", perid), ("@u", user), ("@r", resid), ("@c", comid), ("@j", jobs[1]));
        var mid = Db.Scalar("Select Mid From bst_Person_VideoInterview Where Perid=@p", ("@p", perid));
        await Center(b, user);
        await b.Follow("视频面试邀请");
        // The invitation page shows the room's name.
        Assert.Contains("面试间", await OpenBare(b, $@"Res_Video_ReadInvite\.aspx\?Mid={mid}"));
        Db.Rows("Update bst_Person_VideoInterview Set ChatDesc='带上<简历>' Where Mid=@m", ("@m", mid!));
        Assert.Contains("带上&lt;简历&gt;", await b.Get($"Res_Video_ReadInvite.aspx?Mid={mid}"));  // the company's text shows as written
        // VisitSign goes from 0 to 1 once the invitation has been read.
        Assert.Equal(1L, Count("Select VisitSign From bst_Person_VideoInterview Where Mid=@m", ("@m", mid!)));
    }
}
