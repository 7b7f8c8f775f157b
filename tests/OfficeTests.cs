// Back office: the admin logs in to the main site's (WebOffices/) or a city site's (c_WOffices/)
// back office and manages what the public pages made; the effects show in the database and on the public pages.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

/// <summary>
/// Theories run once per Sites row, so each back-office path, folder and Subid check is taken from
/// the Site record; the facts build a main-site Site themselves. Admin logs in, Menu reaches pages
/// the way the header frame does, and each outcome is checked in the database through One and
/// Db.Rows or on a public page fetched by a fresh browser.
/// </summary>
public class OfficeTests
{
    // Host, back office, company / resume / news folders, Subid
    public record Site(string? Host, string Off, string Com, string Res, string Info, int Subid);
    /// <summary>
    /// The main site has no host and Subid 0; the city row uses city1.localhost, the c_ prefixed
    /// folders and Subid 1. Tests compare stored Subid columns with this value, and the
    /// base-settings test picks the other site's row as 1 - Subid, so the two values must stay 0
    /// and 1.
    /// </summary>
    public static readonly TheoryData<Site> Sites = new() {
        new(null, "/WebOffices/", "/Company/", "/Resume/", "/Info/", 0),
        new("city1.localhost", "/c_WOffices/", "/c_Company/", "/c_Resume/", "/c_Info/", 1) };

    /// <summary>
    /// Gives the first column of the first row; tests treat a null result as no matching row,
    /// convert it for flag checks, and put ids into link patterns.
    /// </summary>
    static object? One(string sql, params (string, object)[] args) => Db.Scalar(sql, args);
    /// <summary>
    /// Matches on the subject text only, so each caller passes a fresh Unique subject; that way an
    /// earlier mail to the same address cannot satisfy the check.
    /// </summary>
    static bool Mailed(string to, string subject) =>
        MailsTo(to).Any(m => m.Contains(subject));

    /// <summary>
    /// Each role (admin, company, person, public visitor) gets its own Browser, so their sessions
    /// stay apart within one test.
    /// </summary>
    static async Task<Browser> Open(string? host)
    {
        var b = new Browser(host);
        if (host != null) await b.Get("/");   // the city home sets the session's Subid
        return b;
    }

    /// <summary>
    /// Returns the browser on whatever page the login answered with: tests read Html for the
    /// refusal text or Url for Index.aspx. With code left null, the CheckCode cookie's value is
    /// sent as the code, so only the user and password decide; a given code such as zzzz is sent as
    /// it is.
    /// </summary>
    static async Task<Browser> Admin(Site s, string user = "admin", string password = "admin888", string? code = null)
    {
        var b = await Open(s.Host);
        // This fetch must come before the login post, because the code sent below is read from the
        // cookie it sets; the ! depends on that.
        await b.Get("/Default.aspx");   // the verification-code image sets the CheckCode cookie
        // The login page is loaded so the post below goes out from its form.
        await b.Get(s.Off + "Login.aspx");
        await b.Post("ibn_Login", new() { ["txt_Username"] = user, ["txt_Password"] = password, ["txt_CheckCode"] = code ?? b.Cookie("CheckCode")! });
        return b;
    }

    // A company registered through the form, with its first profile; the browser stays logged in
    static async Task<(Browser B, string User)> Company(Site s)
    {
        // A new browser, so the company's session is separate from the admin's and stays logged in
        // for the caller.
        var c = await Open(s.Host);
        // The unique name lets later queries find exactly this company's rows by Username, run
        // after run.
        var user = Unique("c10");
        await c.Get(s.Com + "Register.aspx");
        // Account step: the two passwords match and the terms box is ticked; the e-mail is the
        // username at example.com, which the mail checks rely on.
        await c.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123", ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        // Profile step, sent from the page the account step returned; the same 1001/1101 id pair
        // is posted as area and city here and as job type and place in the job test.
        await c.Post("img_Submit", new() { ["txt_CompanyName"] = "Co " + user, ["txt_CompanyMemo"] = "We build", ["txt_Linkman"] = "Li", ["txt_Phone"] = "010-5550100",
            ["txt_Email"] = user + "@example.com", ["txt_Address"] = "1 Road", ["ddl_LocusArea"] = "1001", ["hid_LocusCity"] = "1101" });
        return (c, user);
    }

    // A training institution registered through the form, awaiting approval
    static async Task<string> Train(Site s)
    {
        var t = await Open(s.Host);
        var user = Unique("t10");
        // Site has no training folder, so the folder is chosen from the host: /Train/ on the main
        // site, /c_Train/ on a city.
        await t.Get((s.Host == null ? "/Train/" : "/c_Train/") + "Register.aspx");
        // Only the account step is sent; the institution is left for the auditing test to approve,
        // and its browser is dropped.
        await t.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123", ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        return user;
    }

    // Whether a paged list shows the text on one of its pages (the lists link their next page by ?PageNo=n)
    static async Task<bool> Listed(Browser b, string list, string text)
    {
        // Fetches at most 99 pages. Example: text on page 3 of a 5-page list fetches pages 1, 2
        // and 3 and returns true; text on no page stops after page 5, which links no PageNo=6.
        for (var page = 1; page < 100; page++)
        {
            var html = await b.Get($"{list}?PageNo={page}");
            if (html.Contains(text)) return true;
            // A page without a link to the next number is the last one, so the search ends there
            // with false.
            if (!html.Contains($"PageNo={page + 1}")) return false;
        }
        // Reached only when 99 pages in a row each linked a further page.
        return false;
    }

    // The name of the check box in the list row that shows the text
    static string Box(Browser b, string text) =>
        Regex.Match(b.Html.Split("<tr").Skip(1).First(r => r.Contains(text)), @"name=""([^""]*\$chk_\w+)""").Groups[1].Value;

    // The back office's menus: the header (the top frame of Index.aspx) opens a menu, the menu opens the page
    static async Task<string> Menu(Browser b, Site s, string menu, string page)
    {
        // The header is reloaded on each call, so the menu link is found whatever page the browser
        // was on before.
        await b.Get(s.Off + "Header.aspx");
        await b.Follow(menu);
        // The pattern needs a slash before the page name and .aspx at the end, so a link to
        // another page whose name merely ends with or contains the same text is not followed.
        return await b.Follow($"/{page}\\.aspx$");
    }

    // A search page's button: its script sends the page's lists and box to the results page under the names that
    // page reads; values the test gives replace what the lists hold first (the "0 不限" item)
    static Task<string> Search(Browser b, string result, Dictionary<string, string> values)
    {
        // HtmlDecode turns entity-encoded quotes in the onclick attribute back into the '
        // characters that the patterns below look for.
        var js = HttpUtility.HtmlDecode(Regex.Match(b.Html, @"id=""btn_Search""[^>]*onclick=""([^""]*)""").Groups[1].Value);
        // Only a plain redirect to the expected results page is accepted; any other script fails
        // here before a query is built.
        Assert.StartsWith($"location.href='{result}.aspx?", js);
        // Each name='+encodeURIComponent(expr) pair in the script becomes one parameter. For a
        // checkbox test x.checked?a:b the unticked value b is taken. Otherwise each element id in
        // expr is looked up and its value attribute, or else the value of the option right after
        // its tag, is used; the first non-empty result wins, else "". A name given twice in the
        // script would make ToDictionary throw.
        var sent = Regex.Matches(js, @"(\w+)='\+encodeURIComponent\((.*?)\)(?=\+'|;)").ToDictionary(m => m.Groups[1].Value, m =>
            Regex.Match(m.Groups[2].Value, @"\.checked\?\w+:(\w+)") is { Success: true } box ? box.Groups[1].Value :   // a box left unticked
            Regex.Matches(m.Groups[2].Value, @"getElementById\('(\w+)'\)").Select(c => Regex.Match(b.Html, $@"<(?:select|input)\b[^>]*id=""{c.Groups[1].Value}""(?:[^>]*value=""([^""]*)"")?[^>]*>(?:\s*<option\b[^>]*value=""([^""]*)"")?") is var e ? e.Groups[1].Value + e.Groups[2].Value : "")
                .FirstOrDefault(v => v != "") ?? "");
        // Each key the test overrides must be one the script sends, so a misspelt key fails here
        // instead of becoming an extra parameter.
        Assert.Empty(values.Keys.Except(sent.Keys));
        // The test's values replace the defaults read from the page; names the test leaves out
        // keep those defaults.
        foreach (var (k, v) in values) sent[k] = v;
        // EscapeDataString encodes + as %2B, so a key such as the News+ title reaches the results
        // page with its plus sign.
        return b.Get(result + ".aspx?" + string.Join("&", sent.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value))));
    }

    /// <summary>
    /// Registers a person and gives them one resume named "Res " plus the username; only the
    /// username is returned, and the tests find both rows by it.
    /// </summary>
    static async Task<string> Person(Site s)
    {
        var p = await Open(s.Host);
        var per = Unique("p8");
        await p.Get(s.Res + "Register.aspx");
        await p.Post("img_Submit", new() { ["txt_Username"] = per, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123", ["txt_Email"] = per + "@example.com", ["chk_Agree"] = "on" });
        // The resume form is opened in the same session the registration left logged in.
        await p.Get(s.Res + "Res_Create_Resume.aspx");
        await p.Post("btn_Submit", new() { ["txt_ResumeName"] = "Res " + per, ["rbn_LanguageSign"] = "1", ["rbn_VisitState"] = "1" });
        return per;
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Login_checks_code_and_password_opens_frames_and_menus_and_logout_ends_it(Site s)
    {
        // Right user and password but a wrong code: the code error appears, so the code is checked
        // with the password correct.
        Assert.Contains("验证码不正确", (await Admin(s, code: "zzzz")).Html);
        var none = await Open(s.Host);   // the code image never loaded, so no CheckCode cookie
        await none.Get(s.Off + "Login.aspx");
        // Even a plausible code fails when the session holds no code to compare it with.
        Assert.Contains("验证码不正确", await none.Post("ibn_Login", new() { ["txt_Username"] = "admin", ["txt_Password"] = "admin888", ["txt_CheckCode"] = "1234" }));
        // Correct code, wrong password: the user-or-password error is shown.
        var bad = await Admin(s, password: "wrong1");
        Assert.Contains("用户名或密码错误", bad.Html);
        // After the failed login there is no admin session, so a back-office page redirects to
        // Login.aspx.
        await bad.Get(s.Off + "Company_All.aspx");
        Assert.EndsWith(s.Off + "Login.aspx", bad.Url.AbsolutePath);

        // A good login lands on the frameset page Index.aspx, whose top frame is Header.aspx.
        var b = await Admin(s);
        Assert.EndsWith(s.Off + "Index.aspx", b.Url.AbsolutePath);
        Assert.Contains("src=\"Header.aspx\"", b.Html);
        // The company menu opens the all-companies list, which proves the header, the menu and the
        // page link up.
        Assert.Contains("Company_All", await Menu(b, s, "企业管理", "Company_All"));
        // Text strips the markup, so the check reads the start page's visible words.
        Assert.Contains("人才网", Text(await b.Get(s.Off + "Right.aspx")));
        await b.Get(s.Off + "Header.aspx");
        // The logout link is matched exactly, so the check below sees the session ended.
        await b.Follow("^Logout$");
        await b.Get(s.Off + "Company_All.aspx");
        Assert.EndsWith(s.Off + "Login.aspx", b.Url.AbsolutePath);
    }

    // Found by the search, the company gets its level, and its application for a service is granted from the list
    [Theory, MemberData(nameof(Sites))]
    public async Task A_company_found_by_the_search_gets_a_level_and_its_service_application_is_granted(Site s)
    {
        // The company's browser stays logged in, so it can apply for a service straight away.
        var (c, user) = await Company(s);
        var form = await c.Get(s.Com + "Com_Service_Apply.aspx");
        // ASP.NET posts a RadioButton as its group's full name with the button's own id as the
        // value; the full name carries a container prefix, so it is read from the form.
        await c.Post("btn_Apply", new() { [Regex.Match(form, @"name=""([^""]+rbn_Levelid)""").Groups[1].Value] = "rbn_Levelid" });
        // The ids are read from the database so the links below can be matched exactly.
        var comid = One("Select Comid From bst_Company_Account Where Username=@u", ("@u", user))!;
        var mid = One("Select Mid From bst_Company_ServiceApply Where Comid=@c", ("@c", comid))!;

        var a = await Admin(s);
        await Menu(a, s, "企业管理", "Company_All");
        Assert.Contains("请选择企业", await a.Post("btn_SendMail"));   // nothing chosen
        await Menu(a, s, "企业管理", "Company_Search");
        // The Key override narrows the results to this company's unique username.
        Assert.Contains(user, await Search(a, "Company_Search_Result", new() { ["Key"] = user }));
        // The trailing $ makes the match exact: Comid 12 does not match a link for Comid 123.
        await a.Follow($"Company_Level\\.aspx\\?Comid={comid}$");
        // Naming the list in __EVENTTARGET makes ASP.NET treat the post as the list's change
        // event, so the form the next post sends carries the level's totals.
        await a.Post(null, new() { ["__EVENTTARGET"] = "ddl_UserLevel", ["ddl_UserLevel"] = "2" });   // the level's totals fill in
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_BeginDate"] = "2026-12-01" }));
        // Level 2 with a JobTotal of 100 shows that the totals filled in by the change event were
        // saved with the level.
        Assert.Equal("2 100", string.Join(" ", Db.Rows("Select UserLevel,JobTotal From bst_Company_Account Where Comid=@c", ("@c", comid))[0]));

        await Menu(a, s, "企业管理", "Company_Service_Apply");
        // The link carries both the application's Mid and the company's Comid, and both must
        // match.
        await a.Follow($"Company_Service_Up\\.aspx\\?Mid={mid}&Comid={comid}$");
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_BeginDate"] = "2026-12-01" }));
        // UpFlag 1 records the application as granted.
        Assert.Equal(1, Convert.ToInt32(One("Select UpFlag From bst_Company_ServiceApply Where Mid=@m", ("@m", mid))));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Auditing_lets_companies_persons_and_resumes_in_and_send_mail_reaches_them(Site s)
    {
        var (c, com) = await Company(s);
        var per = await Person(s);
        // The registration stored the site's Subid, so a city company belongs to city1.
        Assert.Equal(s.Subid, Convert.ToInt32(One("Select Subid From bst_Company_Account Where Username=@u", ("@u", com))));
        await c.Get(s.Com + "UserCenter.aspx");
        // From the company's user centre the licence link opens the licence form.
        await c.Follow("营业执照");
        await c.Post("btn_Submit", new() { ["txt_Licence"] = "L" + com, ["txt_CertUrl"] = com + ".jpg" });   // a licence waiting for review (2)

        var a = await Admin(s);
        await Menu(a, s, "企业管理", "Company_Auditing");
        // The Comid is read inline, so only this company's certificate link is followed.
        await a.Follow($"Company_Cert\\.aspx\\?Comid={One("Select Comid From bst_Company_Account Where Username=@u", ("@u", com))}$");
        await a.Post("btn_Submit");   // sent unchanged, it stays waiting
        // CertSign is still 2 after the unchanged post, the value it had while waiting.
        Assert.Equal(2, Convert.ToInt32(One("Select CertSign From bst_Company_Account Where Username=@u", ("@u", com))));
        await Menu(a, s, "企业管理", "Company_Auditing");
        // Box reads the checkbox name from the row that shows this company, so only it is
        // approved.
        await a.Post("btn_Auditing", new() { [Box(a, com)] = "on" });
        // Approval raises UserLevel to 1 and takes the company off the waiting list.
        Assert.Equal(1, Convert.ToInt32(One("Select UserLevel From bst_Company_Account Where Username=@u", ("@u", com))));
        Assert.DoesNotContain(com, a.Html);
        Assert.Contains(com, await Menu(a, s, "企业管理", "Company_Free"));   // a trial member, not a paying one
        Assert.DoesNotContain(com, await Menu(a, s, "企业管理", "Company_Vip"));
        await Menu(a, s, "企业管理", "Company_All");   // an emptied page box opens the first page
        Assert.Contains(com, await a.Post("btn_GoPage", new() { ["txt_PageNo"] = "" }));
        // With the row ticked, the password button opens the password form for that company.
        await a.Post("btn_Password", new() { [Box(a, com)] = "on" });   // a new password, then back to the list
        // After saving, the answer is a script back to the full list that keeps a page number.
        Assert.Contains($"location.href='{s.Off}Company_All.aspx?PageNo=", await a.Post("btn_Submit", new() { ["txt_Password"] = "pass456" }));
        // a woman (Sex false) is found by 女 (2); after an action the results come back with the search
        Db.Rows("Update bst_Person_Basic b Join bst_Person_Account p On p.Perid=b.Perid Set b.Sex=0 Where p.Username=@u", ("@u", per));
        await Menu(a, s, "个人管理", "Person_Search");
        // Sex 2 replaces the list's default; together with the unique key only this person
        // matches.
        await Search(a, "Person_Search_Result", new() { ["Key"] = per, ["Sex"] = "2" });
        // A count of 1 after the Flag action shows the page ran the same search again instead of
        // showing the full list.
        Assert.Contains("共<font color=#ff0000>1</font>条", await a.Post("btn_Flag", new() { [Box(a, per)] = "on" }));
        // Flag 1 on the account marks the person as let in.
        Assert.Equal(1, Convert.ToInt32(One("Select Flag From bst_Person_Account Where Username=@u", ("@u", per))));
        await Menu(a, s, "个人管理", "Person_Resume_Search");
        // The resume search uses the resume's own name as key.
        await Search(a, "Person_Resume_SearchResult", new() { ["Key"] = "Res " + per, ["Sex"] = "2" });
        // The same check as for persons: the results come back filtered after the action.
        Assert.Contains("共<font color=#ff0000>1</font>条", await a.Post("btn_Flag", new() { [Box(a, "Res " + per)] = "on" }));
        Assert.Equal(1, Convert.ToInt32(One("Select Flag From bst_Person_Resume Where ResumeName=@n", ("@n", "Res " + per))));
        // of two ticked institutions, one deleted from the full list meanwhile (another tab), the other still gets in
        var (gone, tra) = (await Train(s), await Train(s));
        var form = await Menu(a, s, "培训管理", "Train_Auditing");
        // The checkbox names are taken now, while the page still shows both rows.
        var ticked = new Dictionary<string, string> { [Box(a, gone)] = "on", [Box(a, tra)] = "on" };
        await Menu(a, s, "培训管理", "Train_All");
        // The deletion is posted from the full list, which replaces the browser's page.
        await a.Post("btn_Delete", new() { [Box(a, gone)] = "on" });
        // Putting the saved auditing page back makes the next post go out from it, as from a tab
        // left open.
        a.Html = form;
        // Both boxes are posted; the missing row must not keep the other one from being approved.
        await a.Post("btn_Auditing", ticked);
        Assert.Equal(1, Convert.ToInt32(One("Select UserLevel From bst_Train_Account Where Username=@u", ("@u", tra))));

        // The same send-mail path is checked from the company list and from the person list.
        foreach (var (menu, list, user) in new[] { ("企业管理", "Company_All", com), ("个人管理", "Person_All", per) })
        {
            await Menu(a, s, menu, list);
            // With the row ticked, the send-mail button opens the mail form for that account.
            await a.Post("btn_SendMail", new() { [Box(a, user)] = "on" });
            // A fresh subject each round, so the mail check below cannot match an earlier mail.
            var subject = Unique("Notice ");
            await a.Post("btn_Send", new() { ["txt_Subject"] = subject, ["txt_Body"] = "Hello from the office" });
            Assert.True(Mailed(user + "@example.com", subject));
        }
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task A_persons_showcase_gets_a_new_start_date_and_one_that_is_not_a_date_is_refused(Site s)
    {
        var user = Unique("sm");
        // The person is inserted directly with this site's Subid, so the test does not need the
        // registration form.
        Db.Rows("Insert Into bst_Person_Account (Username,Email,Subid) Values (@u,'s@example.com',@s)", ("@u", user), ("@s", s.Subid));
        // ShowmeFlag 1 with both dates set to the current time puts the person on the showcase
        // list.
        Db.Rows("Insert Into bst_Person_Basic (Perid,Username,Realname,ShowmeFlag,Showmeid,ShowmeAds,ShowmeDate,ShowmeEndDate) " +
            "Select Perid,Username,@u,1,1,'Good',Now(),Now() From bst_Person_Account Where Username=@u", ("@u", user));
        var perid = One("Select Perid From bst_Person_Account Where Username=@u", ("@u", user));
        var a = await Admin(s);
        await Menu(a, s, "个人管理", "Person_Showme");
        // The showcase list may run over several pages, so Listed walks them until it finds the
        // user.
        Assert.True(await Listed(a, s.Off + "Person_Showme.aspx", user));
        // The update form is kept, so the second post can start from it again.
        var form = await a.Follow($"Person_Showme_Manage\\.aspx\\?Perid={perid}$");
        // A text that is not a date is refused with the date-format message.
        Assert.Contains("日期格式不正确", await a.Post("btn_Submit", new() { ["txt_ShowmeDate"] = "next friday" }));
        // The refusal replaced the page, so the form as first opened is made current before the
        // next post.
        a.Html = form;
        // Both the start date and the showcase choice change in this post.
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_ShowmeDate"] = "2026-12-20", ["ddl_Showmeid"] = "2" }));
        // The end date the test expects is three months after the start date it sends with
        // ddl_Showmeid 2.
        Assert.Equal(new DateTime(2027, 3, 20), One("Select ShowmeEndDate From bst_Person_Basic Where Perid=@p", ("@p", perid)));
    }

    // A company orders VIP service online (left unpaid); the office raises it to the ordered level by hand
    [Theory, MemberData(nameof(Sites))]
    public async Task Netpay_up_gives_the_company_the_ordered_level(Site s)
    {
        var (c, user) = await Company(s);
        // The level is picked as in the service test: the radio's prefixed group name with its id
        // as value.
        var form = await c.Get(s.Com + "Com_Service_NetPay.aspx");
        await c.Post("btn_Submit", new() { [Regex.Match(form, @"name=""([^""]+rbn_Levelid)""").Groups[1].Value] = "rbn_Levelid" });
        // A second submit goes out from the page the first one returned; nothing is paid.
        await c.Post("btn_Submit");
        var comid = One("Select Comid From bst_Company_Account Where Username=@u", ("@u", user))!;
        // The order's Pid is read so the office link below can be matched exactly.
        var pid = One("Select Pid From bst_Company_ServicePay Where Comid=@c", ("@c", comid))!;
        var a = await Admin(s);
        // The unpaid order shows on the office's NetPay list.
        Assert.Contains(user, await Menu(a, s, "企业管理", "Company_NetPay"));
        await a.Follow($"Company_NetPay_Up\\.aspx\\?Pid={pid}&Comid={comid}$");
        Assert.Contains("操作成功", await a.Post("btn_Submit"));
        // The joined row shows level 2 on the account and UpState 1 on the order.
        Assert.Equal("2 1", string.Join(" ", Db.Rows("Select a.UserLevel,p.UpState From bst_Company_Account a Join bst_Company_ServicePay p On p.Comid=a.Comid Where p.Pid=@p", ("@p", pid))[0]));
    }

    // The job of a company without departments is found, updated (department "0 不限"), commended, made best and hot
    [Theory, MemberData(nameof(Sites))]
    public async Task A_job_found_by_the_search_is_updated_commended_and_made_best_and_hot(Site s)
    {
        var (c, user) = await Company(s);
        var a = await Admin(s);
        await Menu(a, s, "企业管理", "Company_Auditing");
        // The company is approved first; its job posts are made after that.
        await a.Post("btn_Auditing", new() { [Box(a, user)] = "on" });
        // A fresh browser logs the company in again after the approval.
        c = await Open(s.Host);
        await c.Get(s.Com + "Login.aspx");
        await c.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123" });
        var job = Unique("Job ");
        foreach (var name in new[] { job, Unique("Other ") })   // the other job is left out by the search
        {
            await c.Get(s.Com + "Com_Job_Publish.aspx");
            // Both jobs share the type and place pair 1001-1101 and differ only by name, so the
            // search by key keeps one of them.
            await c.Post("btn_Submit", new() { ["txt_JobName"] = name, ["rbn_JobProperty"] = "1", ["txt_Mans"] = "2", ["txt_ValidityDays"] = "30",
                ["hid_JobType"] = "1001-1101|", ["hid_WorkPlace"] = "1001-1101|", ["txt_JobDesc"] = "Writes code", ["chk_Accept"] = "on" });
        }
        // The id is read by the first job's unique name.
        var jobid = One("Select Jobid From bst_Company_Job Where JobName=@n", ("@n", job))!;

        await Menu(a, s, "职位管理", "Job_Search");
        // The search page and its URL are kept so they can be sent again after the logout below.
        var (search, searchUrl) = (a.Html, a.Url);
        Assert.Contains(job, await Search(a, "Job_Search_Result", new() { ["Key"] = job }));
        // The link pattern ends with & because the update link carries more query after Jobid; the
        // form and URL are kept to be sent again later.
        var (form, formUrl) = (await a.Follow($"Job_Update\\.aspx\\?Jobid={jobid}&"), a.Url);
        // Only the absence of the save-failed message is checked here; the database read below
        // proves the save.
        Assert.DoesNotContain("保存失败", await a.Post("btn_Submit", new() { ["txt_JobName"] = job + "x", ["txt_Mans"] = "5" }));
        Assert.Equal(job + "x 5", string.Join(" ", Db.Rows("Select JobName,Mans From bst_Company_Job Where Jobid=@j", ("@j", jobid))[0]));
        await a.Get(s.Off + "Header.aspx");   // the form, sent again after its admin logged out, saves nothing
        await a.Follow("^Logout$");
        (a.Html, a.Url) = (form, formUrl);
        // The saved form is sent again with a new name after the logout.
        await a.Post("btn_Submit", new() { ["txt_JobName"] = job + "y" });
        // The name is still the one saved before the logout.
        Assert.Equal(job + "x", One("Select JobName From bst_Company_Job Where Jobid=@j", ("@j", jobid)));
        (a.Html, a.Url) = (search, searchUrl);   // the search form, sent after the logout, opens the login page
        await a.Post(null, new() { ["txt_Key"] = job });
        // The search page's post, with no session, lands on a login page.
        Assert.EndsWith("Login.aspx", a.Url.AbsolutePath);
        // A new login is needed for the rest of the test.
        a = await Admin(s);
        // The search key now carries the saved x, so it matches only the updated job.
        job += "x";
        await Menu(a, s, "职位管理", "Job_Search");
        await Search(a, "Job_Search_Result", new() { ["Key"] = job });
        Assert.Contains("共<font color=#ff0000>1</font>条", await a.Post("btn_Flag", new() { [Box(a, job)] = "on" }));   // the search is kept
        // The link pattern ends with & because the commend link carries more query after Jobid.
        await a.Follow($"Job_Commend_Manage\\.aspx\\?Jobid={jobid}&");
        // The commend form gets the top flag, a start date and a count of days.
        await a.Post("btn_Submit", new() { ["rbn_TopFlag"] = "1", ["txt_TopDate"] = "2026-12-01", ["txt_TopDays"] = "30" });
        // TopFlag 1 shows the commendation was saved.
        Assert.Equal(1, Convert.ToInt32(One("Select TopFlag From bst_Company_Job Where Jobid=@j", ("@j", jobid))));
        Assert.Contains(job, await Menu(a, s, "职位管理", "Job_Commend"));

        // The job is not on the best list before the buttons, so the later check shows the button
        // put it there.
        Assert.DoesNotContain(job, await Menu(a, s, "职位管理", "Job_Best"));
        foreach (var button in new[] { "btn_Best", "btn_Hot" })
        {
            // The full list is loaded again before each button, so Box reads the checkbox from a
            // page that holds the row.
            await Menu(a, s, "职位管理", "Job_All");
            await a.Post(button, new() { [Box(a, job)] = "on" });
        }
        // Both flags are 1, one set by each button.
        Assert.Equal("1 1", string.Join(" ", Db.Rows("Select BestFlag,HotFlag From bst_Company_Job Where Jobid=@j", ("@j", jobid))[0]));
        Assert.Contains(job, await Menu(a, s, "职位管理", "Job_Best"));
        Assert.Contains(job, await Menu(a, s, "职位管理", "Job_Hot"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task News_needs_a_subtype_then_shows_on_the_sites_news_page_can_be_commended_and_is_found_by_the_search(Site s)
    {
        var a = await Admin(s);
        // The + in the title lets the search further down check that the key keeps its plus sign
        // through the query.
        var title = Unique("News+");
        await Menu(a, s, "资讯管理", "Info_All");
        await a.Follow("Info_Add\\.aspx$");
        // A type with an empty sub-type is refused with the choose-a-category message.
        Assert.Contains("请选择资讯类别", await a.Post("btn_Submit", new() { ["txt_Title"] = title, ["ddl_Typeid"] = "1001", ["hid_TypeSubid"] = "", ["txt_Content"] = "Body" }));
        // The refused post stored no row with this title.
        Assert.Null(One("Select Nid From bst_Information_Base Where Title=@t", ("@t", title)));
        await Menu(a, s, "资讯管理", "Info_All");
        await a.Follow("Info_Add\\.aspx$");
        // The second post gives sub-type 1011 and ticks chk_Flag.
        await a.Post("btn_Submit", new() { ["txt_Title"] = title, ["ddl_Typeid"] = "1001", ["hid_TypeSubid"] = "1011", ["txt_Content"] = "Body text", ["chk_Flag"] = "on" });
        // The item is stored under the Subid of the site whose office added it.
        Assert.Equal(s.Subid, Convert.ToInt32(One("Select Subid From bst_Information_Base Where Title=@t", ("@t", title))));
        // Not commended yet, so the commend list does not hold it.
        Assert.DoesNotContain(title, await Menu(a, s, "资讯管理", "Info_Commend"));
        await Menu(a, s, "资讯管理", "Info_All");
        // The commend button, with the item's row ticked on the full list.
        await a.Post("btn_Commend", new() { [Box(a, title)] = "on" });
        Assert.Contains(title, await Menu(a, s, "资讯管理", "Info_Commend"));
        // A fresh public browser on the same host finds the item on that site's Employment news
        // page.
        Assert.Contains(title, await (await Open(s.Host)).Get(s.Info + "Employment.aspx"));
        // the search: the sub-type list stands at "-" (1000, any) until a type is chosen; an id matches the type or the sub-type
        async Task<string> Find(Dictionary<string, string> values)
        {
            // The search page is reloaded for each call, so every list starts again at its
            // default.
            await Menu(a, s, "资讯管理", "Info_Search");
            return await Search(a, "Info_Search_Result", values);
        }
        // With no overrides every list keeps its default, so the item is found.
        Assert.Contains(title, await Find(new()));
        // 1001 is the type the item was stored under.
        Assert.Contains(title, await Find(new() { ["Typeid"] = "1001" }));
        // Another type, 1002, leaves the item out.
        Assert.DoesNotContain(title, await Find(new() { ["Typeid"] = "1002" }));
        // 1011 is the item's sub-type, so sent as Typeid it matches too; the key is part of the
        // title.
        Assert.Contains(title, await Find(new() { ["Typeid"] = "1011", ["Key"] = "News" }));
        // A sub-type other than the item's leaves it out.
        Assert.DoesNotContain(title, await Find(new() { ["Typeid"] = "1012" }));
        // A key nothing matches gives a count of 0.
        Assert.Contains("共<font color=#ff0000>0</font>条", await Find(new() { ["Key"] = Unique("None ") }));
        await Find(new() { ["Key"] = title });   // an item marked hot from the results: the list comes back with the search's key, "+" and all
        Assert.Contains("共<font color=#ff0000>1</font>条", await a.Post("btn_Hot", new() { [Box(a, title)] = "on" }));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task A_headhunt_job_added_in_the_office_shows_on_that_sites_headhunt_page(Site s)
    {
        var a = await Admin(s);
        var job = Unique("HH ");
        await Menu(a, s, "猎头管理", "Headhunt_Job");
        await a.Follow("Headhunt_Job_Add\\.aspx$");
        // The form is filled with the job, its company, pay, description, requirements, contact
        // and a work-place city.
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_JobName"] = job, ["txt_CompanyName"] = "HH Co", ["txt_Mans"] = "2", ["txt_YearPay"] = "30",
            ["txt_JobDesc"] = "Leads", ["txt_Require"] = "Years", ["txt_Linkman"] = "Wang", ["txt_Phone"] = "010-1", ["txt_Email"] = "hh@example.com", ["hid_WorkPlaceCity"] = "1101" }));
        // The job is stored under the office's Subid.
        Assert.Equal(s.Subid, Convert.ToInt32(One("Select Subid From bst_Headhunt_Job Where JobName=@n", ("@n", job))));
        Assert.Contains(job, await Menu(a, s, "猎头管理", "Headhunt_Job"));
        // A fresh public browser finds the job on the headhunt home of that site; the folder is
        // chosen by Subid.
        Assert.Contains(job, await (await Open(s.Host)).Get(s.Subid == 0 ? "/Headhunt/Index.aspx" : "/c_Headhunt/Index.aspx"));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task A_persons_part_time_post_opens_in_the_office_with_its_values_and_an_edit_is_saved(Site s)
    {
        var user = Unique("pp");
        // A person with this site's Subid is inserted straight into the table.
        Db.Rows("Insert Into bst_Person_Account (Username,Email,Subid) Values (@u,'p@example.com',@s)", ("@u", user), ("@s", s.Subid));
        // The part-time post uses the username as its JobName and carries Flag 1; its Perid is
        // read from the account just inserted.
        Db.Rows("Insert Into bst_Person_Plurality (Perid,Username,JobName,WorkPlace,MyDesc,Treatment,JobType,ValidityDays,JobProperty,Linkman,Phone,Email,Flag) " +
            "Values ((Select Perid From bst_Person_Account Where Username=@u),@u,@u,'1001-1101','Weekends','面议',2,7,1,'Zhang','13800000000','p@example.com',1)", ("@u", user));
        var pluid = One("Select Pluid From bst_Person_Plurality Where Username=@u", ("@u", user))!;
        var a = await Admin(s);
        await Menu(a, s, "兼职管理", "Plurality_Person");
        // The link pattern ends with & because the update link carries more query after Pluid.
        var html = await a.Follow($"Plurality_Person_Update\\.aspx\\?Pluid={pluid}&");
        // The form is filled with the stored values: the job name, which equals the username here,
        // and the phone.
        Assert.Contains($"value=\"{user}\"", html);
        Assert.Contains("13800000000", html);
        // Only the job name changes; the other fields are sent as the form holds them.
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_JobName"] = user + "x" }));
        Assert.Equal(user + "x", One("Select JobName From bst_Person_Plurality Where Pluid=@p", ("@p", pluid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Links_friend_links_and_ads_are_added_to_the_sites_lists_and_an_ad_must_end_after_it_begins(Site s)
    {
        var a = await Admin(s);
        // Links and friend links use the same form fields and both land in bst_Other_FriendLink;
        // only the list and form pages differ.
        foreach (var kind in new[] { "Link", "Friend" })
        {
            var name = Unique(kind);
            await Menu(a, s, "其他管理", "Other_" + kind);
            await a.Follow($"Other_{kind}_Update\\.aspx$");
            await a.Post("btn_Submit", new() { ["txt_LinkName"] = name, ["txt_WebUrl"] = "http://127.0.0.1/", ["txt_OrderNum"] = "1", ["ddl_Flag"] = "1" });
            // The row is stored under the office's Subid.
            Assert.Equal(s.Subid, Convert.ToInt32(One("Select Subid From bst_Other_FriendLink Where LinkName=@n", ("@n", name))));
            // The list may run over pages, so Listed looks through all of them.
            Assert.True(await Listed(a, s.Off + "Other_" + kind + ".aspx", name));
        }
        var ad = Unique("Ad");
        // The first attempt has an end date a month before its start, so it must be refused.
        var form = new Dictionary<string, string> { ["txt_AdName"] = ad, ["ddl_Pageid"] = "1", ["txt_AdUrl"] = "http://127.0.0.1/", ["txt_AdWidth"] = "100", ["txt_AdHeight"] = "50",
            ["txt_AdFile"] = ad + ".gif", ["txt_BeginDate"] = "2026-12-01", ["txt_EndDate"] = "2026-11-01", ["txt_Orderid"] = "1" };
        await Menu(a, s, "其他管理", "Other_Ads");
        await a.Follow("Other_Ads_Update\\.aspx$");
        Assert.Contains("广告截止时间必须大于开始时间", await a.Post("btn_Submit", form));
        // The end date is moved past the start for the later posts.
        form["txt_EndDate"] = "2027-12-01";
        await Menu(a, s, "其他管理", "Other_Ads");
        await a.Follow("Other_Ads_Update\\.aspx$");
        // new(form) copies the dictionary, so the bad begin date goes into this post only and form
        // keeps the good one.
        Assert.Contains("操作失败", await a.Post("btn_Submit", new(form) { ["txt_BeginDate"] = "next monday" }));   // not a date
        // The refused page and its URL are kept, to be sent again after the logout.
        var (page, url) = (a.Html, a.Url);
        await a.Get(s.Off + "Header.aspx");
        await a.Follow("^Logout$");
        (a.Html, a.Url) = (page, url);   // the form left open in another window is sent after the logout
        await a.Post("btn_Submit", form);
        // The post without a session ends on the login page.
        Assert.EndsWith(s.Off + "Login.aspx", a.Url.AbsolutePath);
        // The post sent after the logout stored no ad.
        Assert.Null(One("Select Mid From bst_Other_Ads Where AdName=@n", ("@n", ad)));
        a = await Admin(s);
        await Menu(a, s, "其他管理", "Other_Ads");
        await a.Follow("Other_Ads_Update\\.aspx$");
        // The same values, sent with a session, are stored.
        await a.Post("btn_Submit", form);
        Assert.Equal(s.Subid, Convert.ToInt32(One("Select Subid From bst_Other_Ads Where AdName=@n", ("@n", ad))));
        Assert.True(await Listed(a, s.Off + "Other_Ads.aspx", ad));
        if (s.Subid == 0)   // two ads share an uploaded picture: deleting one leaves the other's picture
        {
            await Menu(a, s, "其他管理", "Other_Ads");
            await a.Follow("Other_Ads_Update\\.aspx$");
            // The returned name is put into txt_AdFile for both ads below, so they share one
            // stored picture.
            var pic = await CompanyTests.Upload(a, "btn_UpPhoto", "txt_AdFile", "ad.jpg", [0xFF, 0xD8, 0xFF, 0xE0]);
            foreach (var n in new[] { "1", "2" })
            {
                await Menu(a, s, "其他管理", "Other_Ads");
                await a.Follow("Other_Ads_Update\\.aspx$");
                // Each ad gets its own name and the same picture.
                await a.Post("btn_Submit", new(form) { ["txt_AdName"] = ad + n, ["txt_AdFile"] = pic });
            }
            // Listed leaves the browser on the page holding ad1, so Box can find its row there.
            Assert.True(await Listed(a, s.Off + "Other_Ads.aspx", ad + "1"));
            await a.Post("btn_Delete", new() { [Box(a, ad + "1")] = "on" });
            Assert.Null(One("Select Mid From bst_Other_Ads Where AdName=@n", ("@n", ad + "1")));
            // The shared file is looked for under src/UpLoadFiles/Other/AdFile, reached from the
            // test output folder.
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "../../../../src/UpLoadFiles/Other/AdFile/", pic)));
            // The main-site run ends here; only the city run goes on to the check against another
            // site's ad.
            return;
        }
        var other = One("Select Min(Mid) From bst_Other_Ads Where Subid<>@s", ("@s", s.Subid))!;   // the main site's ad, opened by its number
        var otherName = One("Select AdName From bst_Other_Ads Where Mid=@m", ("@m", other));
        // The update page is opened by typing the other site's Mid into the URL.
        await a.Get($"{s.Off}Other_Ads_Update.aspx?Action=update&Mid={other}");
        // Saving it is refused.
        Assert.Contains("操作失败", await a.Post("btn_Save", new(form) { ["txt_AdName"] = ad + "x" }));
        // The other site's ad keeps its name.
        Assert.Equal(otherName, One("Select AdName From bst_Other_Ads Where Mid=@m", ("@m", other)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task A_feedback_is_read_from_the_list(Site s)
    {
        var memo = Unique("Feedback ");
        // The feedback row is inserted directly with Flag 0 and this site's Subid.
        Db.Rows("Insert Into bst_Other_Feedback (Realname,Phone,Email,QQ,Typeid,Memo,Flag,UpdateDate,Subid) Values ('Zhao','010-2','f@example.com','1',1,@m,0,Now(),@s)", ("@m", memo), ("@s", s.Subid));
        var mid = One("Select Mid From bst_Other_Feedback Where Memo=@m", ("@m", memo));
        var a = await Admin(s);
        await Menu(a, s, "其他管理", "Other_Feedback");
        // The detail page opened from the list shows the memo.
        Assert.Contains(memo, await a.Follow($"Other_Feedback_Detail\\.aspx\\?Mid={mid}$"));
        // Angle brackets in the memo test how the detail page shows it.
        var typed = Unique("Sizes <S> to <M> ");
        Db.Rows("Insert Into bst_Other_Feedback (Realname,Phone,Email,QQ,Typeid,Memo,Flag,UpdateDate,Subid) Values ('Zhao','010-2','f@example.com','1',1,@m,0,Now(),@s)", ("@m", typed), ("@s", s.Subid));
        await Menu(a, s, "其他管理", "Other_Feedback");
        var html = await a.Follow($"Other_Feedback_Detail\\.aspx\\?Mid={One("Select Mid From bst_Other_Feedback Where Memo=@m", ("@m", typed))}$");
        // The visible text holds the memo exactly as it was stored.
        Assert.Contains(typed, Text(html));
        Assert.DoesNotContain("<S>", html);   // shown as typed, not taken as markup
    }

    // Group mail goes to every account of the chosen kind (of this site on a city) and to no other, then back to the mail page
    [Theory, MemberData(nameof(Sites))]
    public async Task Group_mail_reaches_only_the_chosen_kind_and_returns_to_the_mail_page(Site s)
    {
        var tag = Unique("g");
        // One account of each kind, all with the same tag, this site's Subid and an address made
        // from kind and tag.
        foreach (var kind in new[] { "Person", "Company", "Train", "Campus" })
            Db.Rows($"Insert Into bst_{kind}_Account (Username,Email,Subid) Values (@u,@e,@s)", ("@u", kind + tag), ("@e", kind + tag + "@example.com"), ("@s", s.Subid));
        var a = await Admin(s);
        foreach (var kind in new[] { "Person", "Company", "Train", "Campus" })
        {
            var subject = Unique("Group ");
            // The mail page is reloaded before each send.
            await Menu(a, s, "其他管理", "Other_SendMail");
            // After sending, the answer is a script back to the mail page.
            Assert.Contains("location.href='Other_SendMail.aspx'", await a.Post("btn_Send", new() { ["ddl_UserType"] = kind, ["txt_Subject"] = subject, ["txt_Body"] = "To all" }));
            foreach (var other in new[] { "Person", "Company", "Train", "Campus" })
                Assert.Equal(other == kind, Mailed(other + tag + "@example.com", subject));
        }
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Base_settings_change_the_sites_own_row_and_show_on_its_home(Site s)
    {
        var a = await Admin(s);
        // Next's upper bound is excluded, so the number runs from 1000000 to 9999998 and always
        // has seven digits.
        var phone = "021-" + Random.Shared.Next(1000000, 9999999);
        // 1 - Subid gives the other site: 1 on the main site, 0 on city1.
        var other = One("Select Phone From bst_System_Parameter Where Subid=@s", ("@s", 1 - s.Subid));
        await Menu(a, s, "系统设置", "System_Base");
        Assert.Contains("保存成功", await a.Post("btn_Submit", new() { ["txt_Phone"] = phone }));
        // This site's row holds the new phone.
        Assert.Equal(phone, One("Select Phone From bst_System_Parameter Where Subid=@s", ("@s", s.Subid)));
        // The other site's phone is unchanged.
        Assert.Equal(other, One("Select Phone From bst_System_Parameter Where Subid=@s", ("@s", 1 - s.Subid)));
        // The site's home page, opened by a fresh browser, shows the new phone.
        Assert.Contains(phone, await (await Open(s.Host)).Get("/"));
        // 关闭 then 开启 again, each sent as a browser sends a clicked radio: its group's name with its own value
        foreach (var (id, open) in new[] { ("rbn_WebState2", false), ("rbn_WebState1", true) })
        {
            await Menu(a, s, "系统设置", "System_Base");
            // The group name is read from the radio's tag because ASP.NET writes a prefixed name.
            var radio = Regex.Match(a.Html, $@"<input id=""{id}""[^>]*name=""([^""]*)""").Groups[1].Value;
            Assert.Contains("保存成功", await a.Post("btn_Submit", new() { [radio] = id }));
            // WebState follows the radio: false after the first round, true after the second, so
            // the site is open again at the end.
            Assert.Equal(open, Convert.ToBoolean(One("Select WebState From bst_System_Parameter Where Subid=@s", ("@s", s.Subid))));
        }
    }

    // A top-level job type and place, then one under it, are added from their lists, the second renamed; a type with
    // sub-types cannot be moved under another; the public search lists show them
    [Fact]
    public async Task Top_level_and_second_level_job_types_and_places_are_added_renamed_and_listed()
    {
        // Only the back-office folder is used here; the other folders stay empty.
        var s = new Site(null, "/WebOffices/", "", "", "", 0);
        var a = await Admin(s);
        // Each tuple holds the list page, id column, name-column stem, table and the query name
        // the public search page reads.
        foreach (var (list, id, name, table, query) in new[] { ("System_JobType", "Jid", "JobName", "bst_System_JobType", "jobtypeid"), ("System_Place", "Pid", "PlaceName", "bst_System_Place", "provinceid") })
        {
            var top = Unique("Top");
            await Menu(a, s, "系统设置", list);
            await a.Follow($"{list}_Update\\.aspx$");
            // The Chinese and English names are both set to the unique top name.
            Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_cn" + name] = top, ["txt_en" + name] = top, ["txt_Orderid"] = "1" }));
            // Parentid 0 is where the test looks for the new top-level row.
            var topid = One($"Select {id} From {table} Where cn{name}=@n And Parentid=0", ("@n", top))!;
            await Menu(a, s, "系统设置", list);
            // The second-level list of the new top item links to an add form that carries its
            // Parentid.
            await a.Follow($"{list}_Two\\.aspx\\?Parentid={topid}$");
            await a.Follow($"{list}_Update\\.aspx\\?Parentid={topid}$");
            var sub = Unique("Sub");
            await a.Post("btn_Submit", new() { ["txt_cn" + name] = sub, ["txt_en" + name] = sub, ["txt_Orderid"] = "1" });
            // The sub-item is found under the top item's id.
            var subid = One($"Select {id} From {table} Where cn{name}=@n And Parentid=@p", ("@n", sub), ("@p", topid))!;
            await Menu(a, s, "系统设置", list);
            await a.Follow($"{list}_Two\\.aspx\\?Parentid={topid}$");
            // The edit link of the sub-item is matched exactly with Action=update and its id.
            await a.Follow($"{list}_Update\\.aspx\\?Action=update&{id}={subid}$");
            await a.Post("btn_Save", new() { ["txt_cn" + name] = sub + "r" });
            // The rename is saved on the sub-item's row.
            Assert.Equal(sub + "r", One($"Select cn{name} From {table} Where {id}=@i", ("@i", subid)));
            await Menu(a, s, "系统设置", list);
            await a.Follow($"{list}_Update\\.aspx\\?Action=update&{id}={topid}$");
            // The top item now has a sub-item, so moving it under 1001 is refused.
            Assert.Contains("不能被转移到其他类别", await a.Post("btn_Save", new() { ["ddl_ParentType"] = "1001" }));
            var p = await Open(null);
            // The public class-search page lists the new top-level item.
            Assert.Contains(top, await p.Get("/Person/ClassSearch.aspx"));
            Assert.Contains(sub + "r", await p.Get($"/Person/AdvanceSearch.aspx?{query}={topid}"));   // the sub-list its script asks for
        }
        // Trades are added through the same kind of form, then it is sent again after a logout.
        var trade = Unique("Trade");
        await Menu(a, s, "系统设置", "System_Trade");
        // The add form and its URL are kept, to be sent again after the logout.
        var (form, url) = (await a.Follow("System_Trade_Update\\.aspx$"), a.Url);
        Assert.Contains("操作成功", await a.Post("btn_Submit", new() { ["txt_cnName"] = trade, ["txt_enName"] = trade, ["txt_Orderid"] = "1" }));
        await a.Get(s.Off + "Header.aspx");   // the add form, sent again after its admin logged out, adds nothing
        await a.Follow("^Logout$");
        (a.Html, a.Url) = (form, url);
        await a.Post("btn_Submit", new() { ["txt_cnName"] = trade + "x", ["txt_enName"] = trade, ["txt_Orderid"] = "1" });
        // The re-sent form ends on the login page.
        Assert.EndsWith("Login.aspx", a.Url.AbsolutePath);
        // Joining all rows with this English name must give only the first name; a second row
        // would read as trade,tradex.
        Assert.Equal(trade, string.Join(",", Db.Rows("Select cnName From bst_System_Trade Where enName=@n", ("@n", trade)).Select(r => r[0])));
    }

    [Fact]
    public async Task A_city_site_is_updated_from_the_city_list()
    {
        var s = new Site(null, "/WebOffices/", "", "", "", 0);
        var a = await Admin(s);
        var name = Unique("cu");
        await Menu(a, s, "分站管理", "Web_Manage");
        await a.Follow("Web_Manage_Add\\.aspx$");
        // A new city site is made first, so there is one to update.
        await a.Post("btn_Submit", new() { ["txt_cnName"] = "City " + name, ["txt_enName"] = name, ["txt_SupperName"] = "cadmin", ["txt_Password"] = "cpw123",
            ["txt_LogoUrl"] = "logo.gif", ["ddl_Flag"] = "1", ["txt_Orderid"] = "9", ["txt_DomainName"] = name + ".localhost" });
        // The Webid is read by the unique domain.
        var webid = One("Select Webid From bst_System_Subweb Where DomainName=@d", ("@d", name + ".localhost"))!;
        await Menu(a, s, "分站管理", "Web_Manage");
        await a.Follow($"Web_Manage_Update\\.aspx\\?Webid={webid}$");
        // The new Chinese name is sent with the password field filled again.
        await a.Post("btn_Submit", new() { ["txt_cnName"] = "Town " + name, ["txt_Password"] = "cpw123" });
        Assert.Equal("Town " + name, One("Select cnName From bst_System_Subweb Where Webid=@w", ("@w", webid)));
        // The city's home, opened at its own domain, shows the new name.
        Assert.Contains("Town " + name, Text(await (await Open(name + ".localhost")).Get("/Index_City.aspx")));
    }

    // Collection reads the outside sites' pages at the CollectionJobUrl / CollectionInfoUrl settings (stubs/Collection,
    // ids 1-2) into jobs, their companies and news of the admin's site, once
    [Theory, MemberData(nameof(Sites))]
    public async Task Collection_stores_the_jobs_and_news_of_the_source_pages_once(Site s)
    {
        // setup: what an earlier run collected from these pages goes, so that this run collects it anew
        Db.Rows("Delete From bst_Information_Base Where SourceWeb=1 And SourceNewid In (1,2)");
        // Earlier collected jobs with source ids 1 and 2 are removed.
        Db.Rows("Delete From bst_Company_Job Where SourceWeb=1 And SourceJobid In (1,2)");
        // Earlier collected companies with source ids 7001 and 7002 are removed as well.
        Db.Rows("Delete From bst_Company_Account Where SourceWeb=1 And SourceComid In (7001,7002)");
        var a = await Admin(s);
        await a.Get(s.Off + "Header.aspx");   // the top frame
        // The collection menu is Left13 on the main office and Left11 on a city office; the menu
        // page and its URL are kept for the job run below.
        var (menu, menuUrl) = (await a.Follow($@"Menu/Left{(s.Host == null ? 13 : 11)}\.aspx$"), a.Url);
        var form = await a.Follow("Collection_Info");
        // IDMin above IDMax is tried first, to check the range rule.
        var values = new Dictionary<string, string> { ["ddl_Typeid"] = "1001", ["hid_TypeSubid"] = "1011", ["ddl_SourceWeb"] = "1", ["txt_IDMin"] = "2", ["txt_IDMax"] = "1" };
        Assert.Contains("截止ID不能小于起始ID", await a.Post("btn_Submit", values));
        // The refused run stored nothing.
        Assert.Null(One("Select Nid From bst_Information_Base Where SourceWeb=1 And SourceNewid=1"));
        (a.Html, values["txt_IDMin"], values["txt_IDMax"]) = (form, "1", "2");   // back to the form
        // Range 1 to 2 collects both news items.
        Assert.Contains("共采集到 2 条资讯", await a.Post("btn_Submit", values));
        var news = Db.Rows("Select Title, Author, Subid, TypeSubid From bst_Information_Base Where SourceWeb=1 And SourceNewid In (1,2) Order By SourceNewid");
        // Titles and authors are those of the source pages; both items get this site's Subid and
        // the chosen sub-type 1011, ordered by source id.
        Assert.Equal([["2026年秋季校园招聘会日程公布", "人才市场报", s.Subid, 1011], ["求职者如何准备第一次面试", "职场周刊", s.Subid, 1011]],
            news.Select(r => new object[] { r[0], r[1], Convert.ToInt32(r[2]), Convert.ToInt32(r[3]) }));
        // The form is made current again to run the same range a second time.
        a.Html = form;
        // The same ids again add nothing, so each item is stored once.
        Assert.Contains("共采集到 0 条资讯", await a.Post("btn_Submit", values));

        (a.Html, a.Url) = (menu, menuUrl);
        // The job collection page is opened from the kept menu.
        form = await a.Follow("Collection_Job");
        values = new() { ["ddl_JobType"] = "1001", ["hid_JobTypeSub"] = "1101", ["ddl_SourceWeb"] = "1", ["txt_IDMin"] = "2", ["txt_IDMax"] = "1" };
        // The same range rule holds for jobs.
        Assert.Contains("截止ID不能小于起始ID", await a.Post("btn_Submit", values));
        (a.Html, values["txt_IDMin"], values["txt_IDMax"]) = (form, "1", "2");
        // Range 1 to 2 collects both jobs.
        Assert.Contains("共采集到 2 条职位", await a.Post("btn_Submit", values));
        var jobs = Db.Rows("Select j.JobName, c.CompanyName, c.Subid From bst_Company_Job As j Inner Join bst_Company_Account As c On j.Comid=c.Comid " +
            "Where j.SourceWeb=1 And j.SourceJobid In (1,2) Order By j.SourceJobid");
        // Each job comes with its company name from the source, and the company is given this
        // site's Subid.
        Assert.Equal([["Java开发工程师", "星海软件有限公司", s.Subid], ["销售代表", "东方贸易有限公司", s.Subid]],
            jobs.Select(r => new object[] { r[0], r[1], Convert.ToInt32(r[2]) }));
        // Both collected jobs get LanguageSign 1 and LanguageLevel '2' from the source pages.
        Assert.Equal(2, Convert.ToInt32(One("Select Count(*) From bst_Company_Job Where SourceWeb=1 And SourceJobid In (1,2) And LanguageSign=1 And LanguageLevel='2'")));   // 英语&nbsp;良好
        Assert.Equal(0, Convert.ToInt32(One("Select Count(*) From bst_Company_Account As c Inner Join bst_Company_Job As j On j.Comid=c.Comid " +
            "Where j.SourceWeb=1 And j.SourceJobid In (1,2) And c.Password=Upper(MD5(c.Comid))")));   // a collected company's password is not its number
        a.Html = form;
        // A second run over the same ids collects no jobs.
        Assert.Contains("共采集到 0 条职位", await a.Post("btn_Submit", values));
    }

    [Fact]
    public async Task An_admin_sees_only_the_pages_his_powers_allow_and_a_new_password_or_a_block_holds()
    {
        var site = new Site(null, "/WebOffices/", "", "", "", 0);
        var a = await Admin(site);
        var user = Unique("adm");
        await Menu(a, site, "安全管理", "Security_Manage");
        await a.Follow("Security_Update\\.aspx$");
        // A new admin with flag 1, so the admin can log in.
        await a.Post("btn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pw1234", ["ddl_Flag"] = "1" });
        var secid = One("Select Secid From bst_Security_Manage Where Username=@u", ("@u", user));
        await Menu(a, site, "安全管理", "Security_Manage");
        // The powers page of the new admin is matched by its Secid.
        await a.Follow($"Security_Setting\\.aspx\\?Secid={secid}$");
        a.Html = a.Html.Replace("checked=\"checked\"", "");   // the admin unticks every power but one
        // The label Company_All points to the checkbox's index, and the posted name is
        // chk_Setting$ followed by that index.
        var box = "chk_Setting$" + Regex.Match(a.Html, @"<label for=""chk_Setting_(\d+)"">Company_All<").Groups[1].Value;   // item 0201
        await a.Post("btn_Submit", new() { [box] = "on" });
        // The stored setting begins with 0201 followed by 0100.
        Assert.StartsWith("0201,0100", (string)One("Select Setting From bst_Security_Manage Where Secid=@s", ("@s", secid!))!);

        // The new admin logs in with the first password.
        var b = await Admin(site, user, "pw1234");
        await b.Get("/WebOffices/Company_All.aspx");
        // The allowed page opens where it was asked for.
        Assert.EndsWith("/Company_All.aspx", b.Url.AbsolutePath);
        await b.Get("/WebOffices/Person_All.aspx");
        // A page outside the powers redirects to Error.aspx with Param 9001.
        Assert.Equal("/WebOffices/Error.aspx?Param=9001", b.Url.PathAndQuery);

        await Menu(a, site, "安全管理", "Security_Manage");   // a new password, and the admin blocked
        await a.Follow($"Security_Update\\.aspx\\?Action=update&Secid={secid}$");
        // One save sets both the new password and flag 0.
        await a.Post("btn_Save", new() { ["txt_Password"] = "pw5678", ["ddl_Flag"] = "0" });
        // The old password is refused.
        Assert.Contains("用户名或密码错误", (await Admin(site, user, "pw1234")).Html);
        // The new password reaches the blocked check and is refused with its own message.
        Assert.Contains("该用户已被屏蔽", (await Admin(site, user, "pw5678")).Html);
    }

    [Fact]
    public async Task A_new_city_site_opens_at_its_domain_and_its_admin_logs_into_its_back_office_and_a_taken_domain_is_refused()
    {
        var a = await Admin(new Site(null, "/WebOffices/", "", "", "", 0));
        var name = Unique("cz");
        var form = new Dictionary<string, string> { ["txt_cnName"] = "City " + name, ["txt_enName"] = name, ["txt_SupperName"] = "cadmin", ["txt_Password"] = "cpw123",
            ["txt_LogoUrl"] = "logo.gif", ["ddl_Flag"] = "1", ["txt_Orderid"] = "9", ["txt_DomainName"] = name + ".localhost" };
        // The add page is opened straight from its URL rather than through the menu.
        await a.Get("/WebOffices/Web_Manage_Add.aspx");
        await a.Post("btn_Submit", form);
        // The new city shows on the city list, maybe past its first page.
        Assert.True(await Listed(a, "/WebOffices/Web_Manage.aspx", "City " + name));
        await a.Get("/WebOffices/Web_Manage_Add.aspx");
        // The same domain a second time is refused with the domain-taken message.
        Assert.Contains("该分站域名已经存在", await a.Post("btn_Submit", form));
        // Still one row for the domain after the refused add.
        Assert.Equal(1L, Convert.ToInt64(One("Select Count(*) From bst_System_Subweb Where DomainName=@d", ("@d", name + ".localhost"))));
        // The new city's home opens at its domain and shows its name.
        Assert.Contains("City " + name, Text(await (await Open(name + ".localhost")).Get("/Index_City.aspx")));
        var webid = One("Select Webid From bst_System_Subweb Where DomainName=@d", ("@d", name + ".localhost"));
        // The login goes through city1's host and picks the city from the list.
        var c = await Open("city1.localhost");   // the new city's admin chooses it on the city back office's login
        // As in Admin, this fetch sets the CheckCode cookie read below.
        await c.Get("/Default.aspx");
        await c.Get("/c_WOffices/Login.aspx");
        var login = new Dictionary<string, string> { ["txt_Username"] = "cadmin", ["txt_Password"] = "cpw123", ["txt_CheckCode"] = c.Cookie("CheckCode")!, ["ddl_WebList"] = "1" };
        // With ddl_WebList 1, the new city's admin is checked against the other city and refused.
        Assert.Contains("用户名或密码错误", await c.Post("ibn_Login", login));   // not city1's admin
        await c.Get("/c_WOffices/Login.aspx");
        // The list now names the new city by its Webid.
        login["ddl_WebList"] = $"{webid}";
        await c.Post("ibn_Login", login);
        // The login lands on the city office's frameset.
        Assert.EndsWith("/c_WOffices/Index.aspx", c.Url.AbsolutePath);
        // The city office's start page shows the new city's name.
        Assert.Contains("City " + name, await c.Get("/c_WOffices/Right.aspx"));   // its own back office
    }

    [Fact]
    public async Task Html_update_writes_a_static_news_page_that_opens()
    {
        var s = new Site(null, "/WebOffices/", "", "", "", 0);
        var a = await Admin(s);
        var title = Unique("Static ");
        await Menu(a, s, "资讯管理", "Info_All");
        await a.Follow("Info_Add\\.aspx$");
        // The news item is stored and flagged like the one in the news test.
        await a.Post("btn_Submit", new() { ["txt_Title"] = title, ["ddl_Typeid"] = "1001", ["hid_TypeSubid"] = "1011", ["txt_Content"] = "Static body", ["chk_Flag"] = "on" });
        // The Nid is kept as text, to fill the form and the page path.
        var nid = One("Select Nid From bst_Information_Base Where Title=@t", ("@t", title))!.ToString();
        await Menu(a, s, "系统设置", "System_HtmlUpdate");
        // Min and max are both the one Nid, so the range covers just this item.
        await a.Post("btn_Info", new() { ["txt_InfoMin"] = nid!, ["txt_InfoMax"] = nid! });
        // A browser with no host opens the written page under /Html/Info/ by the item's Nid.
        Assert.Contains(title, await new Browser().Get($"/Html/Info/{nid}.html"));
    }
}
