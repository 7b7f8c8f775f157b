// B1–B8 job seeker: register, log in/out, account, create and edit resumes, resume settings,
// job search and browse, each on the main site and on the city site (c_* pages).
using System.Web;
using Xunit;
using static Helpers;

public class PersonTests
{
    const string CityHost = "city1.localhost";
    static string Person(bool city) => city ? "/c_Person/" : "/Person/";
    static string Resume(bool city) => city ? "/c_Resume/" : "/Resume/";

    static async Task<Browser> Open(bool city)
    {
        var b = new Browser(city ? CityHost : null);
        if (city) await b.Get("/");  // the city home sets the session's Subid that every c_* page reads
        return b;
    }

    // Registers a new person through the register form; the browser is then logged in
    static async Task<(Browser B, string User, int Perid)> Register(bool city, string password = "pass123")
    {
        var b = await Open(city);
        var user = Unique("p8");
        await b.Get(Resume(city) + "Register.aspx");
        await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = password, ["txt_Password2"] = password,
            ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        Assert.EndsWith("/Register_Ok.aspx", b.Url.AbsolutePath);
        return (b, user, Convert.ToInt32(Db.Scalar("Select Perid From bst_Person_Account Where Username=@u", ("@u", user))));
    }

    static async Task<string> Login(Browser b, bool city, string user, string password)
    {
        await b.Get(Person(city) + "Login.aspx");
        return await b.Post("img_Login", new() { ["txt_Username"] = user, ["txt_Password"] = password });
    }

    static async Task<int> CreateResume(Browser b, bool city, string name)
    {
        await b.Get(Resume(city) + "Res_Create_Resume.aspx");
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = name, ["rbn_LanguageSign"] = "1", ["rbn_VisitState"] = "1" });
        return Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where ResumeName=@n", ("@n", name)));
    }

    static string? MailTo(string address) => MailsTo(address).FirstOrDefault();

    [Theory, InlineData(false), InlineData(true)]
    public async Task Register_creates_pending_account_sends_welcome_mail_and_refuses_a_taken_name(bool city)
    {
        var (b, user, perid) = await Register(city);
        var row = Db.Rows("Select Subid, Flag, Password From bst_Person_Account Where Perid=@p", ("@p", perid))[0];
        Assert.Equal(city ? 1 : 0, Convert.ToInt32(row[0]));
        Assert.Equal(0, Convert.ToInt32(row[1]));  // waits for the back office's approval
        Assert.Equal(Md5("pass123"), row[2]);
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Person_Basic Where Perid=@p", ("@p", perid)));
        Assert.Contains(user, MailTo(user + "@example.com"));

        await b.Get(Resume(city) + "Register_Check.aspx?Type=username&Value=" + user);
        Assert.Contains("该用户名已被其他用户使用", b.Html);
        await b.Get(Resume(city) + "Register.aspx");
        var page = await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "x12345", ["txt_Password2"] = "x12345",
            ["txt_Email"] = Unique("o") + "@example.com", ["chk_Agree"] = "on" });
        Assert.Contains("该用户名已经被注册", page);
        await b.Post("img_Submit", new() { ["txt_Username"] = Unique("p8"), ["txt_Password"] = "x12345", ["txt_Password2"] = "x12345",
            ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        Assert.Contains("该邮件地址已被其他用户使用", b.Html);
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Person_Account Where Email=@e", ("@e", user + "@example.com")));
    }

    [Fact]
    public async Task With_the_forum_flag_on_register_and_login_also_sign_in_to_the_forum()
    {
        Db.Rows("Update bst_System_Parameter Set BbsFlag=1 Where Subid=0");
        try
        {
            var (b, user, _) = await Register(false);
            Assert.Equal(Md5("pass123").ToLower(), Db.Scalar("Select password From dnt_users Where username=@u", ("@u", user)));
            Assert.NotNull(b.Cookie("dnt"));
            var b2 = await Open(false);
            await Login(b2, false, user, "pass123");
            Assert.Contains("userid=", b2.Cookie("dnt"));
            await b2.Get("/Person/Logout.aspx?Username=" + user);
            Assert.True(string.IsNullOrEmpty(b2.Cookie("dnt")));
        }
        finally { Db.Rows("Update bst_System_Parameter Set BbsFlag=0 Where Subid=0"); }
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Login_refuses_a_wrong_password_and_logout_ends_the_session(bool city)
    {
        var (_, user, perid) = await Register(city);
        var b = await Open(city);
        Assert.Contains("登录失败", await Login(b, city, user, "wrong1"));
        var page = await Login(b, city, user, "pass123");
        Assert.EndsWith(Person(city) + "UserCenter.aspx", b.Url.AbsolutePath);
        Assert.Contains(user, page);
        Assert.Contains("待审核", page);  // the code lets a pending account log in and tells it so
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select LoginNum From bst_Person_Account Where Perid=@p", ("@p", perid))));
        await b.Get(Person(city) + "Logout.aspx");
        await b.Get(Person(city) + "UserCenter.aspx");
        Assert.EndsWith("/Login.aspx", b.Url.AbsolutePath);

        // the login box (Login_Person) on the job seeker's home page
        await b.Get(Person(city) + "Index.aspx");
        Assert.DoesNotContain(user, b.Html);
        await b.Post("uc_Login_Person$ibn_Login", new() { ["uc_Login_Person$txt_Username"] = user, ["uc_Login_Person$txt_Password"] = "pass123" });
        Assert.Contains(user, b.Html);
        Assert.Equal(2, Convert.ToInt32(Db.Scalar("Select LoginNum From bst_Person_Account Where Perid=@p", ("@p", perid))));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Account_pages_change_password_and_email(bool city)
    {
        var (other, otherUser, _) = await Register(city);
        var (b, user, perid) = await Register(city);
        Assert.Contains(user + "@example.com", await b.Get(Person(city) + "Per_Account.aspx"));
        await b.Get(Person(city) + "Per_Account_Password.aspx");
        Assert.Contains("旧密码不正确", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "nope99", ["txt_Password"] = "newpw1", ["txt_Password2"] = "newpw1" }));
        await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "pass123", ["txt_Password"] = "newpw1", ["txt_Password2"] = "newpw1" });
        Assert.Contains("密码修改成功", b.Html);
        Assert.Equal(Md5("newpw1"), Db.Scalar("Select Password From bst_Person_Account Where Perid=@p", ("@p", perid)));

        await b.Get(Person(city) + "Per_Account_Email.aspx");
        Assert.Contains("该邮箱已被其他用户占用", await b.Post("btn_Submit", new() { ["txt_Email"] = otherUser + "@example.com" }));
        await b.Post("btn_Submit", new() { ["txt_Email"] = user + "@new.example.com" });
        Assert.Contains("邮箱修改成功", b.Html);
        Assert.Equal(user + "@new.example.com", Db.Scalar("Select Email From bst_Person_Account Where Perid=@p", ("@p", perid)));

        await b.Get(Person(city) + "Per_Account_Basic.aspx");
        await b.Post("btn_Submit", new() { ["txt_Realname"] = "李四", ["rbn_Sex"] = "False", ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101",
            ["ddl_HomePlaceArea"] = "1001", ["hid_HomePlaceCity"] = "1101", ["txt_Contactway1"] = "13900000000" });
        await b.Get(Person(city) + "Per_Account_Picture.aspx");
        await b.Post("btn_Submit", new() { ["txt_PhotoUrl"] = "../UpLoad/Person/" + user + ".jpg" });
        var basic = Db.Rows("Select Realname, Contactway1, PhotoUrl From bst_Person_Basic Where Perid=@p", ("@p", perid))[0];
        Assert.Equal(new object[] { "李四", "13900000000", "../UpLoad/Person/" + user + ".jpg" }, basic);
        Assert.Contains("李四", await b.Get(Person(city) + "UserCenter.aspx"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Create_resume_then_fill_its_basic_information(bool city)
    {
        var (b, user, perid) = await Register(city);
        var name = Unique("简历");
        var resid = await CreateResume(b, city, name);
        Assert.EndsWith(Resume(city) + "Res_Create_Basic.aspx", b.Url.AbsolutePath);
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select ResumeNum From bst_Person_Account Where Perid=@p", ("@p", perid))));
        Assert.Contains(name, await b.Get("/Html/Resume/" + resid + ".html"));

        await b.Get(Resume(city) + "Res_Create_Resume.aspx");
        Assert.Contains("该简历名称已被占用", await b.Post("btn_Submit", new() { ["txt_ResumeName"] = name, ["rbn_LanguageSign"] = "1" }));

        await b.Get(Resume(city) + "Res_Create_Basic.aspx?Resid=" + resid);
        await b.Post("btn_Submit", new() { ["txt_Realname"] = "王小明", ["rbn_Sex"] = "True", ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101",
            ["ddl_HomePlaceArea"] = "1001", ["hid_HomePlaceCity"] = "1101", ["txt_Contactway1"] = "13800138000", ["ddl_BirthYear"] = "1990" });
        Assert.Contains("保存成功", b.Html);
        Assert.Equal("王小明", Db.Scalar("Select Realname From bst_Person_Basic Where Perid=@p", ("@p", perid)));
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select StateBasic From bst_Person_Resume Where Resid=@r", ("@r", resid))));
        Assert.Contains("王小明", await b.Get("/Html/Resume/" + resid + ".html"));

        // next steps: the wish (city site) and the education + work page, then the finish page
        if (city)
        {
            await b.Get(Resume(city) + "Res_Create_Wish.aspx?Resid=" + resid);
            await b.Post("btn_Submit", Wish);
            Assert.Equal("1001-1101|", Db.Scalar("Select WishWorkPlace From bst_Person_Resume Where Resid=@r", ("@r", resid)));
        }
        else await b.Get(Resume(city) + "Res_Create_Work.aspx?Resid=" + resid);
        Assert.EndsWith("/Res_Create_Work.aspx", b.Url.AbsolutePath);
        await b.Post("btn_Submit", new() { ["txt_SchoolName"] = "复旦大学", ["ddl_eBeginYear"] = "2005", ["ddl_eEndYear"] = "2009",
            ["txt_CompanyName"] = "乙公司", ["txt_JobName"] = "分析师", ["ddl_wBeginYear"] = "2009", ["ddl_wEndYear"] = "2013" });
        Assert.EndsWith("/Res_Create_Finish.aspx", b.Url.AbsolutePath);
        Assert.Equal("复旦大学", Db.Scalar("Select SchoolName From bst_Person_Educate Where Resid=@r", ("@r", resid)));
        Assert.Equal("乙公司", Db.Scalar("Select CompanyName From bst_Person_Work Where Resid=@r", ("@r", resid)));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Create_english_resume_through_its_steps(bool city)
    {
        var (b, _, perid) = await Register(city);
        var name = Unique("CV");
        await b.Get(Resume(city) + "Res_Create_Resume.aspx");
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = name, ["rbn_LanguageSign"] = "2", ["rbn_VisitState"] = "1" });
        var resid = Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where ResumeName=@n", ("@n", name)));
        Assert.EndsWith(Resume(city) + "Res_Create_EnBasic.aspx", b.Url.AbsolutePath);
        if (city)  // the city site has an English basic page; the main site starts with the English wish
        {
            await b.Post("btn_Submit", new() { ["txt_Realname"] = "Tom Wang", ["rbn_Sex"] = "True", ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101",
                ["ddl_HomePlaceArea"] = "1001", ["hid_HomePlaceCity"] = "1101", ["txt_Contactway1"] = "13800138000" });
            Assert.Equal("Tom Wang", Db.Scalar("Select EnRealName From bst_Person_Basic Where Perid=@p", ("@p", perid)));
            await b.Get(Resume(city) + "Res_Create_EnWish.aspx?Resid=" + resid);
        }
        await b.Post("btn_Submit", Wish);
        await b.Get(Resume(city) + "Res_Create_EnWork.aspx?Resid=" + resid);
        await b.Post("btn_Submit", new() { ["txt_SchoolName"] = "Fudan", ["ddl_eBeginYear"] = "2005", ["ddl_eEndYear"] = "2009",
            ["txt_CompanyName"] = "B Co", ["txt_JobName"] = "Analyst", ["ddl_wBeginYear"] = "2009", ["ddl_wEndYear"] = "2013" });
        Assert.EndsWith("/Res_Create_Finish.aspx", b.Url.AbsolutePath);
        var r = Db.Rows("Select EnResume, EnStateWishJob, EnWishJob From bst_Person_Resume Where Resid=@r", ("@r", resid))[0];
        Assert.Equal(new object[] { 1, 1, "1001-1101|" }, r.Select(v => v is string ? v : Convert.ToInt32(v)).ToArray());
        Assert.Equal("Fudan", Db.Scalar("Select SchoolName From bst_Person_Educate Where Resid=@r And Lang=2", ("@r", resid)));
    }

    static readonly Dictionary<string, string> Wish = new() { ["hid_WishWorkPlace"] = "1001-1101|", ["hid_WishTrade"] = "1001|",
        ["hid_WishJob"] = "1001-1101|", ["hid_CurrentJob"] = "1101", ["rbn_Abroad"] = "0", ["rbn_WishJobProperty"] = "1", ["txt_WishPay"] = "8000", ["txt_CurrentPay"] = "6000" };

    [Theory, InlineData(false), InlineData(true)]
    public async Task Edit_chinese_and_english_resume_sections(bool city)
    {
        var (b, _, _) = await Register(city);
        var resid = await CreateResume(b, city, Unique("简历"));
        var page = Resume(city) + "Res_Resume_Educate.aspx?Resid=" + resid;
        await b.Get(page);
        Assert.Contains("结束时间不能小于起始时间", await b.Post("btn_Submit", new() { ["txt_SchoolName"] = "清华大学", ["ddl_eBeginYear"] = "2012", ["ddl_eEndYear"] = "2008" }));
        foreach (var (p, fields) in new (string, Dictionary<string, string>)[] {
            ("Res_Resume_Educate", new() { ["txt_SchoolName"] = "清华大学", ["txt_Specialty"] = "计算机", ["ddl_eBeginYear"] = "2008", ["ddl_eEndYear"] = "2012" }),
            ("Res_Resume_Work", new() { ["txt_CompanyName"] = "甲公司", ["txt_JobName"] = "程序员", ["ddl_wBeginYear"] = "2012", ["ddl_wEndYear"] = "2015" }),
            ("Res_Resume_Appraise", new() { ["txt_Appraise"] = "踏实肯干", ["txt_WorkObject"] = "架构师" }),
            ("Res_Resume_Wish", Wish),
            ("Res_Resume_EnEducate", new() { ["txt_SchoolName"] = "Tsinghua", ["txt_Specialty"] = "CS", ["ddl_eBeginYear"] = "2008", ["ddl_eEndYear"] = "2012" }),
            ("Res_Resume_EnWork", new() { ["txt_CompanyName"] = "ACME", ["txt_JobName"] = "Coder", ["ddl_wBeginYear"] = "2012", ["ddl_wEndYear"] = "2015" }),
            ("Res_Resume_EnAppraise", new() { ["txt_Appraise"] = "Hard working", ["txt_WorkObject"] = "Architect" }) })
        {
            await b.Get(Resume(city) + p + ".aspx?Resid=" + resid);
            await b.Post("btn_Submit", fields);
        }
        object? One(string sql) => Db.Scalar(sql, ("@r", resid));
        Assert.Equal("清华大学", One("Select SchoolName From bst_Person_Educate Where Resid=@r And Lang=1"));
        Assert.Equal("Tsinghua", One("Select SchoolName From bst_Person_Educate Where Resid=@r And Lang=2"));
        Assert.Equal("甲公司", One("Select CompanyName From bst_Person_Work Where Resid=@r And Lang=1"));
        Assert.Equal("ACME", One("Select CompanyName From bst_Person_Work Where Resid=@r And Lang=2"));
        Assert.Equal("1001-1101|", One("Select WishJob From bst_Person_Resume Where Resid=@r"));
        var r = Db.Rows("Select Appraise, EnAppraise, StateEducate, StateWork, StateAppraise, StateWishJob, EnStateEducate, EnStateWork, EnStateAppraise From bst_Person_Resume Where Resid=@r", ("@r", resid))[0];
        Assert.Equal(new object[] { "踏实肯干", "Hard working" }, r[..2]);
        Assert.All(r[2..], v => Assert.Equal(1, Convert.ToInt32(v)));
        var html = HttpUtility.HtmlDecode(await b.Get("/Html/Resume/" + resid + ".html"));
        foreach (var text in new[] { "清华大学", "甲公司", "踏实肯干" }) Assert.Contains(text, html);
        Assert.Contains("清华大学", await b.Get(Resume(city) + "Res_Resume_Update.aspx?Resid=" + resid));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Resume_settings_rename_open_template_and_company_filter(bool city)
    {
        var (b, user, perid) = await Register(city);
        var resid = await CreateResume(b, city, Unique("简历"));
        var newName = Unique("新名");
        var company = Unique("屏蔽公司");
        Db.Rows("Insert Into bst_Company_Account (Username, CompanyName, Subid, UpdateDate) Values (@u, @n, @s, Now())", ("@u", Unique("c")), ("@n", company), ("@s", city ? 1 : 0));

        await b.Get(Resume(city) + "Res_Resume_ResumeName.aspx?Resid=" + resid);
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = newName });
        await b.Get(Resume(city) + "Res_Resume_Open.aspx?Resid=" + resid);
        await b.Post("btn_Submit", new() { ["rbn_VisitState"] = "3" });
        await b.Get(Resume(city) + "Res_Resume_Template.aspx?Resid=" + resid);
        await b.Post("btn_Submit", new() { ["rbn_Template"] = "2" });
        var r = Db.Rows("Select ResumeName, VisitState, TemplateID From bst_Person_Resume Where Resid=@r", ("@r", resid))[0];
        Assert.Equal(new object[] { newName, 3, 2 }, r.Select(v => v is string ? v : Convert.ToInt32(v)).ToArray());
        Assert.Contains(newName, await b.Get(Resume(city) + "Res_MyResume.aspx"));
        Assert.Contains(newName, await b.Get(Resume(city) + "Index.aspx"));

        // the first resume is the default one; Res_Resume_Default moves that to the second
        var second = await CreateResume(b, city, Unique("简历"));
        await b.Get(Resume(city) + "Res_Resume_Default.aspx");
        await b.Post("btn_Submit", new() { ["rbn_Resume"] = second.ToString() });
        Assert.Equal(second, Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where Perid=@p And DefaultSign=1", ("@p", perid))));

        await b.Get(Resume(city) + "Res_Resume_CompanyFilter.aspx");
        Assert.Contains(company, await b.Post("btn_Search", new() { ["txt_Key"] = company }));
        await b.Post("btn_Filter", new() { ["lit_CompanySearch$ctl00$chk_Comid"] = "on" });
        Assert.Equal(company, Db.Scalar("Select c.CompanyName From bst_Person_Filter f Join bst_Company_Account c On f.Comid=c.Comid Where f.Perid=@p", ("@p", perid)));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Job_search_finds_a_published_job_and_shows_its_pages(bool city)
    {
        var company = Unique("招聘公司");
        var job = Unique("测试职位");
        var cUser = Unique("c");
        Db.Rows("Insert Into bst_Company_Account (Username, CompanyName, Subid, UrlSign, UpdateDate) Values (@u, @n, @s, 1, Now())", ("@u", cUser), ("@n", company), ("@s", city ? 1 : 0));
        var comid = Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", cUser)));
        Db.Rows("Insert Into bst_Company_Job (Comid, Username, JobName, JobType, WorkPlace, JobDesc, ValidityDays, JobFlag, BestFlag, CreateDate, UpdateDate, TopDate) " +
            "Values (@c, @u, @j, '1001-1101|', '1001-1101|', '职位描述', 30, 1, 1, Now(), Now(), Now())", ("@c", comid), ("@u", cUser), ("@j", job));
        var jobid = Convert.ToInt32(Db.Scalar("Select Jobid From bst_Company_Job Where JobName=@j", ("@j", job)));

        var b = await Open(city);
        Assert.Contains(job, await b.Get(Person(city) + "Per_Search_Index.aspx?Key=" + Uri.EscapeDataString(job)));
        Assert.Contains(job, await b.Get(Person(city) + "Per_Search_Quick.aspx?Key=" + Uri.EscapeDataString(job)));
        Assert.DoesNotContain(job, await b.Get(Person(city) + "Per_Search_Quick.aspx?Key=" + Unique("无此职位")));
        Assert.Contains(job, await b.Get(Person(city) + "Per_Search_JobType.aspx?JobType=1001"));
        Assert.Contains(job, await b.Get(Person(city) + "Per_Search_Place.aspx?WorkPlace=1001"));
        foreach (var page in new[] { "Index.aspx", "Urgent.aspx", "Urgent_List.aspx" })  // lists of recommended (BestFlag) jobs
            Assert.Contains(job, await b.Get(Person(city) + page));
        var browse = city ? "/c_Company/Browse/" : "/Company/Browse/";
        Assert.Contains(job, await b.Get(browse + $"JobDetail.aspx?Comid={comid}&Jobid={jobid}"));
        Assert.Contains(job, await b.Get(browse + $"JobDetails.aspx?Comid={comid}"));
        Assert.Contains(job, await b.Get(browse + $"JobMultiList.aspx?Param={jobid}"));
        await b.Get(browse + $"Index.aspx?Comid={comid}");
        Assert.EndsWith("/CompanyDetail.aspx", b.Url.AbsolutePath);
        Assert.Contains(company, b.Html);
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select VisitNum From bst_Company_Job Where Jobid=@j", ("@j", jobid))));
    }
}
