// Company: register, log in/out and user center, account pages, jobs, received resumes and
// each action on them, on the main site and on the city site (c_* pages).
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

/// <summary>
/// Runs each test through the Sites theory data, once on the main site and once on the city host.
/// The tests drive the pages with Browser and check the rows the pages leave in MariaDB through Db.
/// Register creates a fresh company with a unique name and a logged-in browser, and most tests
/// start from it. Menu reaches each page through the user center's links, so a missing menu link
/// also fails the test. Level changes the company's service level from a separate back-office
/// browser and then logs the company in again. Apply writes a person, a resume and an application
/// straight into the tables, so no person browser is needed.
/// </summary>
public class CompanyTests
{
    // Host, company / person / resume / back-office folders, home page, Subid
    public record Site(string? Host, string Com, string Per, string Res, string Off, string Home, int Subid);
    /// <summary>
    /// Each row feeds every Theory once. The city row's Subid of 1 is what its registered rows must
    /// carry. Its Host is sent as the request's host name, while the connection still goes to the
    /// main site's address.
    /// </summary>
    public static readonly TheoryData<Site> Sites = new() {
        new(null, "/Company/", "/Person/", "/Resume/", "/WebOffices/", "/Index.aspx", 0),
        new("city1.localhost", "/c_Company/", "/c_Person/", "/c_Resume/", "/c_WOffices/", "/Index_City.aspx", 1) };

    /// <summary>
    /// Passes the tuples on to Db.Scalar, which gives the first column of the first row, or null
    /// when no row comes back. Count(*) comes back as a long, which is why counts are compared with
    /// 1L and 0L.
    /// </summary>
    static object? One(string sql, params (string, object)[] args) => Db.Scalar(sql, args);

    /// <summary>
    /// A fresh Browser has its own cookie container, so each call gives a new session that is not
    /// logged in.
    /// </summary>
    static async Task<Browser> Open(Site s)
    {
        var b = new Browser(s.Host);
        if (s.Subid > 0) await b.Get("/");   // the city home sets the session's Subid that every c_* page reads
        return b;
    }

    // A company registered through the form, with its first profile (Register_Ok); the browser stays logged in
    static async Task<(Browser B, string User, int Comid)> Register(Site s)
    {
        var b = await Open(s);
        // Unique appends eight hex characters of a new Guid to c10, so each run registers a user
        // name of its own.
        var user = Unique("c10");
        await b.Get(s.Com + "Index.aspx");   // the company home's login box links to the register page
        await b.Follow("Register\\.aspx$");
        // The first post must land on Register_Ok. The second post fills the company profile, with
        // the area and city codes posted as they are; the same 1001 and 1101 codes appear in the
        // job forms and in Apply's rows.
        await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123",
            ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        Assert.EndsWith("/Register_Ok.aspx", b.Url.AbsolutePath);
        await b.Post("img_Submit", new() { ["txt_CompanyName"] = "Co " + user, ["txt_CompanyMemo"] = "We build software", ["txt_Linkman"] = "Li Lei",
            ["txt_Phone"] = "010-5550100", ["txt_Email"] = user + "@example.com", ["txt_Address"] = "1 Road", ["ddl_LocusArea"] = "1001", ["hid_LocusCity"] = "1101" });
        Assert.EndsWith("/UserCenter.aspx", b.Url.AbsolutePath);
        // The Comid is read back by the unique Username, so the query finds only this company.
        return (b, user, Convert.ToInt32(One("Select Comid From bst_Company_Account Where Username=@u", ("@u", user))));
    }

    // The user center, then the link of its menu to the page
    static async Task<string> Menu(Browser b, Site s, string page)
    {
        // Loading the user center first makes Follow search its menu. The pattern is anchored at
        // both ends, so only a link whose href or text is exactly the page name matches, not one
        // with a query string.
        await b.Get(s.Com + "UserCenter.aspx");
        return await b.Follow("^" + Regex.Escape(page) + "$");
    }

    // Clicks an upload button and gives back the name that the window writes into the form's box
    public static async Task<string> Upload(Browser b, string button, string box, string name, byte[] data)
    {
        // Browser.Upload leaves the browser on the form again. The EditName check proves the
        // window was opened for this box.
        var (window, page) = await b.Upload(button, name, data);
        Assert.Contains("EditName=" + box, window.Query);
        // The window's answer sets the opener's box with a line like txt_LogoUrl.value='name'.
        // That stored name is what the form must then post.
        var file = Regex.Match(page, box + @"\.value='([^']+)'").Groups[1].Value;
        Assert.NotEqual("", file);
        return file;
    }

    // The naming of the list row (DataList item, one table cell) that holds mark, e.g. "ctl01"
    public static string Item(string html, string mark) => Regex.Match(html.Split("<td>").First(t => t.Contains(mark)), @"\$(ctl\d+)\$").Groups[1].Value;

    static async Task<string> Login(Browser b, Site s, string user, string password = "pass123")
    {
        await b.Get(s.Com + "Login.aspx");
        // Gives back the page that answers the post, which the tests search for the failure
        // message or the user name.
        return await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = password });
    }

    // The back office sets the company's service level (Company_Level) as an admin would; the company logs in again
    static async Task Level(Site s, int comid, string level, Browser company, string user, string? jobNum = null)
    {
        // The back office runs in its own browser, so the company's session is left alone until
        // the final Login.
        var a = await Open(s);
        await a.Get("/Default.aspx");
        await a.Get(s.Off + "Login.aspx");
        // The check code is taken from the CheckCode cookie that the back-office session holds by
        // this point.
        await a.Post("ibn_Login", new() { ["txt_Username"] = "admin", ["txt_Password"] = "admin888", ["txt_CheckCode"] = a.Cookie("CheckCode")! });
        await a.Get($"{s.Off}Company_Level.aspx?Comid={comid}");
        // Setting __EVENTTARGET to the drop-down has the page handle the level change as its own
        // post back would, before btn_Submit saves it. When jobNum is given, it is posted into
        // txt_JobNum with that submit.
        await a.Post(null, new() { ["__EVENTTARGET"] = "ddl_UserLevel", ["ddl_UserLevel"] = level });
        Assert.Contains("操作成功", await a.Post("btn_Submit", jobNum == null ? null : new() { ["txt_JobNum"] = jobNum }));
        // The company's next pages then come from a fresh login made after the change.
        await Login(company, s, user);
    }

    static async Task<int> Publish(Browser b, Site s, string name, string minAge = "22", string maxAge = "35")
    {
        // Posts the job form with a fixed job type and place. minAge and maxAge go through the age
        // drop-downs, and the new Jobid is looked up by the unique job name.
        await Menu(b, s, "Com_Job_Publish.aspx");
        Assert.Contains("职位发布成功", await b.Post("btn_Submit", new() { ["txt_JobName"] = name, ["rbn_JobProperty"] = "1", ["txt_Mans"] = "2", ["ddl_MinAge"] = minAge, ["ddl_MaxAge"] = maxAge,
            ["txt_ValidityDays"] = "30", ["hid_JobType"] = "1001-1101|", ["hid_WorkPlace"] = "1001-1101|", ["txt_JobDesc"] = "Writes code", ["chk_Accept"] = "on" }));
        return Convert.ToInt32(One("Select Jobid From bst_Company_Job Where JobName=@n", ("@n", name)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Register_stores_the_company_mails_it_and_refuses_a_taken_name(Site s)
    {
        var (b, user, comid) = await Register(s);
        // Subid is checked apart from the rest because it differs by site: 0 on the main site and
        // 1 on the city site.
        var row = Db.Rows("Select Subid,Password,CompanyName,UserLevel,JobNum,Linkman From bst_Company_Account Where Comid=@c", ("@c", comid))[0];
        Assert.Equal(s.Subid, Convert.ToInt32(row[0]));
        // The stored password is the MD5 of pass123 in upper-case hex, as Helpers.Md5 gives it. A
        // new company starts at UserLevel 0 with JobNum 5.
        Assert.Equal(new object[] { Md5("pass123"), "Co " + user, 0, 5, "Li Lei" }, [row[1], row[2], Convert.ToInt32(row[3]), Convert.ToInt32(row[4]), row[5]]);
        // A mail sent to the company's address and carrying the user name must have reached the
        // mail sink.
        Assert.Contains(MailsTo(user + "@example.com"), m => m.Contains(user));
        Assert.Contains("Co " + user, await b.Get($"/Html/Company/{comid}.html"));   // the company's static page
        // A second browser, not logged in, reaches the register page through the home page's link
        // and tries the taken name.
        var other = await Open(s);
        await other.Get("/");
        await other.Follow("企业注册");
        await PersonTests.NameCheck(other, user, user + "@example.com");   // the register page's check buttons
        await other.Get(s.Com + "Register.aspx");
        Assert.Contains("该用户名已经被注册", await other.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "x12345",
            ["txt_Password2"] = "x12345", ["txt_Email"] = "other" + user + "@example.com", ["chk_Agree"] = "on" }));
        // The refused registration leaves exactly one account with the name.
        Assert.Equal(1L, One("Select Count(*) From bst_Company_Account Where Username=@u", ("@u", user)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Login_checks_the_password_opens_user_center_and_logout_ends_it(Site s)
    {
        // Only the user and Comid are kept. The new browser b starts the test without a session.
        var (_, user, comid) = await Register(s);
        var b = await Open(s);
        Assert.Contains("登录失败", await Login(b, s, user, "wrong1"));
        await b.Get(s.Com + "UserCenter.aspx");
        // A wrong password opens no session, so the user center redirects to the login page.
        Assert.EndsWith("/Login.aspx", b.Url.AbsolutePath);
        await b.Get(s.Com + "Index.aspx");   // the company home's login box (Login_Company)
        Assert.Contains(user, await b.Post("uc_Login_Company$ibn_Login", new() { ["uc_Login_Company$txt_Username"] = user, ["uc_Login_Company$txt_Password"] = "pass123" }));
        Assert.Contains(user, await b.Follow("UserCenter\\.aspx$"));   // its link to the user center
        Assert.EndsWith("/UserCenter.aspx", b.Url.AbsolutePath);
        await Login(b, s, user);
        // The login box's login and this Login make two. Neither registering nor the failed
        // attempt adds to LoginNum.
        Assert.Equal(2, Convert.ToInt32(One("Select LoginNum From bst_Company_Account Where Comid=@c", ("@c", comid))));
        await b.Follow("^Logout\\.aspx$");   // from the user center's menu
        await b.Get(s.Com + "Com_Account.aspx");
        // After logout, a company page redirects to the login page again.
        Assert.EndsWith("/Login.aspx", b.Url.AbsolutePath);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Account_pages_save_template_basic_password_department_pictures_and_mail(Site s)
    {
        var (b, user, comid) = await Register(s);
        (string, object) c = ("@c", comid);
        await Menu(b, s, "Com_Template.aspx");
        Assert.Contains("不具有选择公司模板的功能", b.Html);   // a new company's service level lacks it
        // Level 2 allows the template page. Level logs the company in again, so b goes on as the
        // same company.
        await Level(s, comid, "2", b, user);
        await Menu(b, s, "Com_Template.aspx");
        Assert.Contains("保存成功", await b.Post("btn_Submit", new() { ["rbn_Template"] = "2" }));
        Assert.Equal(2, Convert.ToInt32(One("Select Templateid From bst_Company_Account Where Comid=@c", c)));
        await Menu(b, s, "Com_Account_Basic.aspx");
        Assert.Contains("保存成功", await b.Post("btn_Submit", new() { ["txt_Linkman"] = "Han Mei", ["txt_Phone"] = "010-5550111" }));
        Assert.Equal("Han Mei", One("Select Linkman From bst_Company_Account Where Comid=@c", c));
        await Menu(b, s, "Com_Account_Password.aspx");
        Assert.Contains("旧密码不正确", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "wrong1", ["txt_Password"] = "new456", ["txt_Password2"] = "new456" }));
        // The refused change must leave the stored hash as it was.
        Assert.Equal(Md5("pass123"), One("Select Password From bst_Company_Account Where Comid=@c", c));
        Assert.Contains("密码修改成功", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "pass123", ["txt_Password"] = "new456", ["txt_Password2"] = "new456" }));
        Assert.Equal(Md5("new456"), One("Select Password From bst_Company_Account Where Comid=@c", c));
        await Menu(b, s, "Com_Department.aspx");
        Assert.Contains("研发部", await b.Post("btn_Submit", new() { ["txt_DeName"] = "研发部", ["txt_Linkman"] = "Wang", ["txt_Phone"] = "010-5550101", ["txt_Email"] = "dev@example.com" }));
        // The department list must show the new name, and exactly one row is stored.
        Assert.Equal(1L, One("Select Count(*) From bst_Company_Department Where Comid=@c And DeName='研发部'", c));
        await Menu(b, s, "Com_Picture_Logo.aspx");
        // The bytes are only the GIF header signature. The returned name is what the window
        // stored.
        var logo = await Upload(b, "btn_UpLoad", "txt_LogoUrl", "logo.gif", "GIF89a"u8.ToArray());   // the upload window's button
        await b.Post("btn_Submit", new() { ["txt_LogoUrl"] = logo, ["chk_LogoKeep"] = "on" });
        await Menu(b, s, "Com_Picture_Cert.aspx");
        var cert = await Upload(b, "btn_UpLoad", "txt_CertUrl", "cert1.gif", "GIF89a"u8.ToArray());
        await b.Post("btn_Submit", new() { ["txt_CertUrl"] = cert });
        // another company that types this company's certificate file name into its own box is refused, so its Delete cannot remove the file
        var (other, _, otherComid) = await Register(s);
        await Menu(other, s, "Com_Picture_Cert.aspx");
        Assert.Contains("证照文件名无效！", await other.Post("btn_Submit", new() { ["txt_CertUrl"] = cert }));
        Assert.Equal("", One("Select IfNull(CertUrl,'') From bst_Company_Account Where Comid=@c", ("@c", otherComid)));
        await Menu(b, s, "Com_Mail_Template.aspx");
        await b.Post("btn_Submit", new() { ["txt_Subject"] = "Thanks {AppName}", ["txt_Body"] = "We read it" });
        // LogoKeep+0 turns the bit column into a number, and every value that is not a string goes
        // through Convert.ToInt32. The row therefore compares as strings and ints.
        Assert.Equal(new object[] { logo, 1, cert, "Thanks {AppName}", "We read it" }, Db.Rows(
            "Select LogoUrl,LogoKeep+0,CertUrl,AutoReplySubject,AutoReplyBody From bst_Company_Account Where Comid=@c", c)[0].Select(v => v is string ? v : Convert.ToInt32(v)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Published_job_is_found_updated_copied_closed_and_reported_and_templates_are_kept(Site s)
    {
        var (b, user, comid) = await Register(s);
        var name = Unique("Job ");
        var jobid = await Publish(b, s, name);   // the new company has no department yet
        // A second job with ages 25 to 40. After two publishes, JobNum has gone from 5 to 3, one
        // per job.
        await Publish(b, s, name + " Two", "25", "40");
        Assert.Equal(3, Convert.ToInt32(One("Select JobNum From bst_Company_Account Where Comid=@c", ("@c", comid))));
        Assert.Equal(new[] { 22, 35 }, Db.Rows("Select MinAge,MaxAge From bst_Company_Job Where Jobid=@j", ("@j", jobid))[0].Select(Convert.ToInt32));
        // The quick search must find the job by its unique name.
        Assert.Contains(name, await b.Get($"{s.Per}Per_Search_Quick.aspx?Keyword={Uri.EscapeDataString(name)}"));
        await b.Get(s.Home);
        Assert.Matches("22.{0,3}35", Text(await b.Follow($"JobDetail/{jobid}\\.html")));   // the whole age range on the job page
        await Menu(b, s, "Com_Job_Manage.aspx");
        await b.Follow($"Com_Job_Update\\.aspx\\?Jobid={jobid}$");
        // The Replace turns selected="selected" value="22" into value="22" selected, so the check
        // holds whichever order the option's two attributes come in.
        Assert.Contains("value=\"22\" selected", Regex.Replace(b.Html, "selected=\"selected\" value=\"(\\d+)\"", "value=\"$1\" selected"));
        Assert.Contains("职位修改成功", await b.Post("btn_Submit", new() { ["txt_JobName"] = name + " Senior", ["txt_Mans"] = "3" }));
        // The update must keep the ages, which the post sends from the form's selected options.
        Assert.Equal(new[] { 3, 22, 35 }, Db.Rows("Select Mans,MinAge,MaxAge From bst_Company_Job Where Jobid=@j And JobName=@n", ("@j", jobid), ("@n", name + " Senior"))[0].Select(Convert.ToInt32));
        // No job of this company has Jobid 0, so the page reports it instead of showing a form.
        await b.Get($"{s.Com}Com_Job_Update.aspx?Jobid=0");
        Assert.Contains("没有找到指定的职位信息", b.Html);   // no such job of this company
        await Menu(b, s, "Com_Job_Manage.aspx");   // the copy gets its own job page, linked from the home page
        // Item finds the DataList row whose link carries this Jobid, e.g. ctl01. The post back
        // names that row's copy command.
        await b.Post(null, new() { ["__EVENTTARGET"] = $"lit_JobList${Item(b.Html, $"Jobid={jobid}\"")}$cmd_Copy" });
        // The copy carries the updated name. Max(Jobid) picks the newer of the two rows with that
        // name.
        var copy = Convert.ToInt32(One("Select Max(Jobid) From bst_Company_Job Where Comid=@c And JobName=@n", ("@c", comid), ("@n", name + " Senior")));
        Assert.NotEqual(jobid, copy);
        await Menu(b, s, "Com_Job_Manage.aspx");   // the home list shows a company's first open job: close the others
        // Every job except the copy is closed by ticking its row's checkbox, which is named
        // through Item like the copy command.
        var others = Db.Rows("Select Jobid From bst_Company_Job Where Comid=@c And Jobid<>@j", ("@c", comid), ("@j", copy)).Select(r => $"lit_JobList${Item(b.Html, $"Jobid={r[0]}\"")}$chk_Jobid").ToList();
        await b.Post("btn_Close", others.ToDictionary(x => x, _ => "on"));
        // JobFlag 2 marks the closed job; the reopen below brings it back to 1.
        Assert.Equal(2, Convert.ToInt32(One("Select JobFlag From bst_Company_Job Where Jobid=@j", ("@j", jobid))));
        await b.Get(s.Home);
        Assert.Contains(name + " Senior", await b.Follow($"JobDetail/{copy}\\.html"));
        await Menu(b, s, "Com_Job_Manage.aspx");
        await b.Post("btn_Open", new() { [$"lit_JobList${Item(b.Html, $"Jobid={jobid}\"")}$chk_Jobid"] = "on" });
        Assert.Equal(1, Convert.ToInt32(One("Select JobFlag From bst_Company_Job Where Jobid=@j", ("@j", jobid))));
        Assert.Contains(name + " Senior", await Menu(b, s, "Com_Job_Report.aspx"));
        var tpl = Unique("Tpl ");
        await Menu(b, s, "Com_Job_TemplateAdd.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_TemplateName"] = tpl, ["txt_JobName"] = "Tester", ["rbn_JobProperty"] = "1",
            ["txt_Mans"] = "1", ["txt_ValidityDays"] = "30", ["hid_JobType"] = "1001-1101|", ["hid_WorkPlace"] = "1001-1101|", ["txt_JobDesc"] = "Tests code" }));
        // The Tmpid is found by the unique template name.
        var tmpid = One("Select Tmpid From bst_Company_JobTemplate Where Comid=@c And TemplateName=@t", ("@c", comid), ("@t", tpl));
        await Menu(b, s, "Com_Job_Publish.aspx");   // choosing the template fills the form
        // Firing the template drop-down's post back must put the template's job name into the
        // form.
        Assert.Contains("value=\"Tester\"", await b.Post(null, new() { ["__EVENTTARGET"] = "ddl_JobTemplate", ["ddl_JobTemplate"] = tmpid!.ToString()! }));
        await Menu(b, s, "Com_Job_Template.aspx");
        await b.Follow($"Com_Job_TemplateUpdate\\.aspx\\?Tmpid={tmpid}$");
        Assert.Contains("职位模板保存成功", await b.Post("btn_Submit", new() { ["txt_JobName"] = "Lead Tester" }));
        Assert.Equal("Lead Tester", One("Select JobName From bst_Company_JobTemplate Where Tmpid=@t", ("@t", tmpid!)));
        await Level(s, comid, "0", b, user, jobNum: "0");   // no jobs left to publish
        await Menu(b, s, "Com_Job_Publish.aspx");
        // With JobNum at 0, the publish page refuses.
        Assert.Contains("发布职位数已达限", Text(b.Html));
    }

    // A person with one resume who applies to the job: the rows Res_ToApply writes
    static (int Perid, int Resid, string Name) Apply(int comid, string user, int jobid)
    {
        var person = Unique("cp");
        (string, object)[] p = [("@u", person), ("@c", comid), ("@cu", user), ("@j", jobid)];
        // The password is stored as upper-case MD5 hex like the site's own. The e-mail is the
        // person's user name at example.com, which the later checks rebuild from name[2..].
        Db.Rows("Insert Into bst_Person_Account (Username,Password,Email) Values (@u,Upper(Md5('pass123')),Concat(@u,'@example.com'))", p);
        Db.Rows("Insert Into bst_Person_Basic (Perid,Username,Realname,Sex,Degree,WorkPlaceArea,WorkPlaceCity,BirthDate) " +
            "Select Perid,Username,Concat('N_',Username),1,5,1001,1101,'1990-01-01' From bst_Person_Account Where Username=@u", p);
        Db.Rows("Insert Into bst_Person_Resume (Perid,Username,ResumeName,Flag,DefaultSign,StateBasic,StateWishJob) Select Perid,Username,'CV',1,1,1,1 From bst_Person_Account Where Username=@u", p);
        // The application goes straight into ResumeAccept with VisitSign 0, so the test can see
        // reading it change that to 1.
        Db.Rows("Insert Into bst_Company_ResumeAccept (Comid,Username,Jobid,Perid,Resid,LetterDesc,ResumeLanguage,VisitSign,ApplyClick,ApplyDate,UpdateDate) " +
            "Select @c,@cu,@j,Perid,Resid,'请查阅我的简历',1,0,0,Now(),Now() From bst_Person_Resume Where Username=@u", p);
        var row = Db.Rows("Select Perid,Resid From bst_Person_Resume Where Username=@u", p)[0];
        // Name is the Realname written above: N_ followed by the person's user name.
        return (Convert.ToInt32(row[0]), Convert.ToInt32(row[1]), "N_" + person);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Received_resume_is_read_invited_kept_downloaded_and_recycled(Site s)
    {
        var (b, user, comid) = await Register(s);
        var jobid = await Publish(b, s, Unique("Job "));
        var (perid, resid, name) = Apply(comid, user, jobid);
        (string, object) c = ("@c", comid);
        // The Mid of this company's only application.
        var mid = One("Select Mid From bst_Company_ResumeAccept Where Comid=@c", c)!;
        Assert.Contains(name, await Menu(b, s, "Com_Resume_Accept.aspx"));
        Assert.Contains("请查阅我的简历", await b.Follow($"Com_Resume_ReadAccept\\.aspx\\?Mid={mid}$"));
        // Opening the letter sets VisitSign to 1.
        Assert.Equal(1, Convert.ToInt32(One("Select VisitSign From bst_Company_ResumeAccept Where Mid=@m", ("@m", mid))));
        await Menu(b, s, "Com_Resume_Accept.aspx");
        Assert.Contains("不具有该权限", await b.Follow($"Com_ToInterview\\.aspx\\?Resid={resid}$"));   // not at the new company's level
        await Level(s, comid, "2", b, user);

        await Menu(b, s, "Com_Resume_Accept.aspx");
        await b.Follow($"Com_ToInterview\\.aspx\\?Resid={resid}$");
        // With chk_Email ticked, the invitation also goes out by mail, which is checked below.
        Assert.Contains("面试邀请发送成功", await b.Post("btn_Send", new() { ["txt_ChatPhone"] = "010-5550199", ["txt_ChatAddr"] = "Room 301", ["chk_Email"] = "on" }));
        Assert.Equal(1L, One("Select Count(*) From bst_Company_ResumeInterview Where Comid=@c And Perid=@p And Jobid=@j", c, ("@p", perid), ("@j", jobid)));
        Assert.Equal("Room 301", One("Select ChatAddr From bst_Person_Interview Where Comid=@c And Perid=@p", c, ("@p", perid)));
        Assert.Contains(name, await Menu(b, s, "Com_Resume_Interview.aspx"));
        // The mail to the person must carry the interview address.
        Assert.Contains(MailsTo(name[2..] + "@example.com"), m => m.Contains("Room 301"));

        await Menu(b, s, "Com_Resume_Accept.aspx");
        Assert.Contains("收藏成功", await b.Follow($"Com_ToFavorite\\.aspx\\?Resid={resid}&Prev=1$"));
        Assert.Contains(name, await Menu(b, s, "Com_Resume_Favorite.aspx"));

        await Menu(b, s, "Com_Resume_DbClass.aspx");
        await b.Post("btn_Submit", new() { ["txt_ClassName"] = "Java" });
        var cid = One("Select Cid From bst_Company_ResumeDbClass Where Comid=@c And ClassName='Java'", c)!;
        await Menu(b, s, "Com_Resume_Accept.aspx");   // the row chosen, its button
        // The ticked row's button leads to the class choice, and the second post stores it.
        await b.Post("btn_ToPersonDB", new() { [$"lit_Resume${Item(b.Html, $"Resid={resid}\"")}$chk_Mid"] = "on" });
        Assert.Contains("加入人才库操作成功", await b.Post("btn_Submit", new() { ["ddl_DbClass"] = cid.ToString()! }));
        Assert.Equal(cid, One("Select Classid From bst_Company_ResumeDatabase Where Comid=@c And Resid=@r", c, ("@r", resid)));
        await Menu(b, s, "Com_Resume_DbClass.aspx");
        Assert.Contains(name, await b.Follow($"Com_Resume_Database\\.aspx\\?Classid={cid}$"));

        await Menu(b, s, "Com_Resume_Accept.aspx");   // the name opens the resume; its contacts cost one download
        var email = name[2..] + "@example.com";
        // Before the download, the resume page does not show the e-mail.
        Assert.DoesNotContain(email, await b.Follow("Browse/Index\\.aspx\\?Perid="));
        Assert.Contains("mailto:" + email, await b.Post("img_Download"));   // the person's e-mail, not the name
        // One download lowers ResumeNum by one, so 1999 means it stood at 2000 after the level
        // change.
        Assert.Equal(1999, Convert.ToInt32(One("Select ResumeNum From bst_Company_Account Where Comid=@c", c)));
        Assert.Contains(name, await Menu(b, s, "Com_Resume_Download.aspx"));

        await Menu(b, s, "Com_Resume_Accept.aspx");
        // The company received one resume, so ctl00 is the only row.
        await b.Post("btn_Recycle", new() { ["lit_Resume$ctl00$chk_Mid"] = "on" });
        // Recycling moves the row out of ResumeAccept.
        Assert.Equal(0L, One("Select Count(*) From bst_Company_ResumeAccept Where Comid=@c", c));
        Assert.Contains(name, await Menu(b, s, "Com_Resume_Recycle.aspx"));
        await b.Post("btn_Revert", new() { ["lit_Resume$ctl00$chk_Mid"] = "on" });
        // Reverting empties the recycle table and puts the resume back on the received list.
        Assert.Equal(0L, One("Select Count(*) From bst_Company_ResumeRecycle Where Comid=@c", c));
        Assert.Contains(name, await Menu(b, s, "Com_Resume_Accept.aspx"));
    }
}
