// Job seeker: register, log in/out, account, create and edit resumes, resume settings,
// job search and browse, each on the main site and on the city site (c_* pages). Every job starts
// at the home page or the user center and reaches its pages through their links and buttons.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

/// <summary>
/// Each Theory runs twice, once on the main site (false) and once on the city site (true). The
/// public static helpers leave the browser on a known page so that the caller can go on following
/// that page's links.
/// </summary>
public class PersonTests
{
    /// <summary>
    /// Host passed to Browser for the city site; the main site passes null instead.
    /// </summary>
    const string CityHost = "city1.localhost";
    /// <summary>
    /// Folder of the job seeker's pages, e.g. Person(true) + "UserCenter.aspx" gives
    /// /c_Person/UserCenter.aspx, as the login test checks.
    /// </summary>
    static string Person(bool city) => city ? "/c_Person/" : "/Person/";

    // The home page (the city home also sets the session's Subid that every c_* page reads)
    static async Task<Browser> Home(bool city)
    {
        // A new Browser on every call; the tests call Home again wherever they need a visitor
        // other than the one who registered.
        var b = new Browser(city ? CityHost : null);
        await b.Get("/");
        return b;
    }

    // Registers a new person through the home page's register link; the browser is then logged in
    public static async Task<(Browser B, string User, int Perid)> Register(bool city, string password = "pass123")
    {
        var b = await Home(city);
        // The name must be new each time, because a taken name is refused with 该用户名已经被注册, as the
        // register test shows.
        var user = Unique("p8");
        await b.Follow("个人注册");
        // Both password boxes carry the same value, and chk_Agree "on" is what a ticked checkbox
        // posts.
        await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = password, ["txt_Password2"] = password,
            ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        // Register_Ok.aspx is where an accepted registration lands, so a refused form fails here
        // rather than later.
        Assert.EndsWith("/Register_Ok.aspx", b.Url.AbsolutePath);
        // The page does not show Perid, so it is read back by user name; callers get the logged-in
        // browser, the name and the id together.
        return (b, user, Convert.ToInt32(Db.Scalar("Select Perid From bst_Person_Account Where Username=@u", ("@u", user))));
    }

    // The user center, reached as a returning user does: the home page's login box
    public static async Task<string> Center(Browser b, string user, string password = "pass123")
    {
        // Opening / first puts the browser on the page with the login box, whatever page it was on
        // before.
        await b.Get("/");
        // Returns the page after the login post: the user center on success, or a page holding
        // 登录失败 with a wrong password.
        return await b.Post("img_Login", new() { ["txt_Username"] = user, ["txt_Password"] = password });
    }

    // User center → 创建简历 → the create form; returns the new resume's id (the browser is on its first step)
    public static async Task<int> CreateResume(Browser b, string user, string name, string lang = "1")
    {
        // Logging in again puts the browser on the user center, which has the 创建简历 link.
        await Center(b, user);
        await b.Follow("创建简历");
        // rbn_LanguageSign "1" starts the Chinese steps and "2" the English ones, which land on
        // Res_Create_EnBasic.aspx.
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = name, ["rbn_LanguageSign"] = lang, ["rbn_VisitState"] = "1" });
        // The id is looked up by resume name, so callers pass a new name each time; a reused name
        // would be refused by the form anyway.
        return Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where ResumeName=@n", ("@n", name)));
    }

    // What a button's onclick opens (window.open('...') or location.href='...'), after checking that it names the page
    public static string Opens(Browser b, string button, string page)
    {
        // Takes the quoted URL of either form, e.g. window.open('Per_Search_Quick.aspx?JobType=')
        // yields Per_Search_Quick.aspx?JobType=. With no match the group is empty and the Contains
        // check fails.
        var url = Regex.Match(OnClick(b, button), @"(?:window\.open\(|location\.href=)'([^']*)'").Groups[1].Value;
        Assert.Contains(page, url);
        return url;
    }
    /// <summary>
    /// Matches the input whose id or value attribute equals button, so a button can be named by its
    /// caption (搜索) as well as by its id. The id or value must come before onclick in the tag. The
    /// onclick text is HTML-decoded before Opens looks for its quotes.
    /// </summary>
    public static string OnClick(Browser b, string button) =>
        HttpUtility.HtmlDecode(Regex.Match(b.Html, $@"<input\b[^>]*\b(?:id|value)=""{button}""[^>]*\bonclick=""([^""]*)""").Groups[1].Value);

    // Uploads a file in the window that the button opens and returns the name the window hands back to the form
    public static async Task<string> Upload(Browser b, string button, string kind, string name, byte[] data)
    {
        // b.Upload gives back the URL of the window the button opened and the page that window
        // shows after the file is sent.
        var (window, page) = await b.Upload(button, name, data);
        // Every upload goes through the shared UpLoadFile.aspx window for Form1; UpPath then names
        // the kind, e.g. Person_Photo.
        Assert.Contains("UpLoadFile.aspx?FormName=Form1&EditName=", window.PathAndQuery);
        Assert.Contains("UpPath=" + kind, window.Query);
        // On success the window's script writes the stored name into a field of the opener:
        // .value='x' yields x.
        var value = Regex.Match(page, @"\.value='([^']*)'").Groups[1].Value;
        // An empty value means the upload was refused. The window's text is returned behind an
        // error: prefix so a test can check it with StartsWith, as the photo test does with a .txt
        // file.
        return value == "" ? "error:" + Text(page) : value;
    }

    /// <summary>
    /// Fields of the basic-details form: area 1001 and city 1101 for both work and home, plus a
    /// phone number. The account details page and the resume basic step both use them, with With
    /// adding the real name.
    /// </summary>
    static readonly Dictionary<string, string> Basic = new() { ["rbn_Sex"] = "True", ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101",
        ["ddl_HomePlaceArea"] = "1001", ["hid_HomePlaceCity"] = "1101", ["txt_Contactway1"] = "13800138000" };
    /// <summary>
    /// Posted only on the city site, where a wish step sits between basic and education. Each hid_
    /// list entry ends with |, as in 1001-1101|.
    /// </summary>
    static readonly Dictionary<string, string> Wish = new() { ["hid_WishWorkPlace"] = "1001-1101|", ["hid_WishTrade"] = "1001|",
        ["hid_WishJob"] = "1001-1101|", ["hid_CurrentJob"] = "1101", ["rbn_Abroad"] = "0", ["rbn_WishJobProperty"] = "1", ["txt_WishPay"] = "8000", ["txt_CurrentPay"] = "6000" };
    /// <summary>
    /// Merges two field sets, with b winning on shared keys: the keys of a that b lacks, then all
    /// of b. E.g. With(Basic, {txt_Realname}) gives the six Basic fields plus the name.
    /// </summary>
    static Dictionary<string, string> With(Dictionary<string, string> a, Dictionary<string, string> b) => a.Where(p => !b.ContainsKey(p.Key)).Concat(b).ToDictionary(p => p.Key, p => p.Value);

    [Theory, InlineData(false), InlineData(true)]
    public async Task Register_creates_pending_account_sends_welcome_mail_and_refuses_a_taken_name(bool city)
    {
        var (b, user, perid) = await Register(city);
        var row = Db.Rows("Select Subid, Flag, Password From bst_Person_Account Where Perid=@p", ("@p", perid))[0];
        // Subid is 1 for an account made on the city site and 0 for the main site.
        Assert.Equal(city ? 1 : 0, Convert.ToInt32(row[0]));
        Assert.Equal(0, Convert.ToInt32(row[1]));  // waits for the back office's approval
        // The stored password equals Md5 of the one typed.
        Assert.Equal(Md5("pass123"), row[2]);
        // Registering also makes exactly one bst_Person_Basic row for the person.
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Person_Basic Where Perid=@p", ("@p", perid)));
        // FirstOrDefault gives null when no mail reached that address, which makes the Contains
        // check fail.
        Assert.Contains(user, MailsTo(user + "@example.com").FirstOrDefault());
        // The browser from Register is already logged in, so 会员中心 shows the user's name.
        Assert.Contains(user, await b.Follow("会员中心"));

        // A second visitor on a new browser tries the same name.
        b = await Home(city);
        await b.Follow("个人注册");
        var page = await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "x12345", ["txt_Password2"] = "x12345",
            ["txt_Email"] = Unique("o") + "@example.com", ["chk_Agree"] = "on" });
        Assert.Contains("该用户名已经被注册", page);
        // The second post is made from the page the refusal left, this time with a new name but
        // the first user's mail.
        await b.Post("img_Submit", new() { ["txt_Username"] = Unique("p8"), ["txt_Password"] = "x12345", ["txt_Password2"] = "x12345",
            ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        Assert.Contains("该邮件地址已被其他用户使用", b.Html);
        // A count of 1 shows that neither refused post made an account with that mail.
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Person_Account Where Email=@e", ("@e", user + "@example.com")));
    }

    // On a register page: the check buttons' windows answer taken / free for the name and the mail; the agree box links the agreement
    internal static async Task NameCheck(Browser b, string user, string email)
    {
        // b.Window opens the check window with the named text box set to the value and returns the
        // window's page.
        Assert.Contains("该用户名已被其他用户使用", await b.Window("btn_CheckUsername", "txt_Username", user));
        Assert.Contains("该邮箱地址已被其他用户使用", await b.Window("btn_CheckEmail", "txt_Email", email));
        Assert.Contains("您可以使用该用户名", await b.Window("btn_CheckUsername", "txt_Username", Unique("free")));
        Assert.Contains("您可以使用该邮箱地址", await b.Window("btn_CheckEmail", "txt_Email", Unique("free") + "@example.com"));
        // A c_ path means the register page belongs to the city site, whose agreement lives under
        // /c_Public/.
        var city = b.Url.AbsolutePath.StartsWith("/c_");
        Assert.Contains("用户注册条款", await b.Follow("UserAgreement"));
        Assert.EndsWith((city ? "/c_Public/" : "/Public/") + "UserAgreement.aspx", b.Url.AbsolutePath);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Register_check_buttons_tell_a_taken_name_and_mail_from_free_ones(bool city)
    {
        // Registering first makes both the name and the mail taken for the checks that follow.
        var (_, user, _) = await Register(city);
        var b = await Home(city);
        await b.Follow("个人注册");
        await NameCheck(b, user, user + "@example.com");
    }

    [Fact]
    public async Task With_the_forum_flag_on_register_and_login_also_sign_in_to_the_forum()
    {
        // A Fact, not a Theory: the flag is set for Subid 0, the main site, only. The finally puts
        // it back to 0 even when an assert fails.
        Db.Rows("Update bst_System_Parameter Set BbsFlag=1 Where Subid=0");
        try
        {
            var (b, user, _) = await Register(false);
            // The forum's user table gets the lower-case Md5 of the password.
            Assert.Equal(Md5("pass123").ToLower(), Db.Scalar("Select password From dnt_users Where username=@u", ("@u", user)));
            // Registration itself already sets the forum cookie dnt.
            Assert.NotNull(b.Cookie("dnt"));
            var b2 = await Home(false);
            await Center(b2, user);
            // A later login on another browser also sets dnt, and it carries a userid= part.
            Assert.Contains("userid=", b2.Cookie("dnt"));
            await b2.Get("/Person/Logout.aspx?Username=" + user);  // the forum's own sign-out call
            // After the forum's sign-out call the cookie is empty or gone.
            Assert.True(string.IsNullOrEmpty(b2.Cookie("dnt")));
        }
        finally { Db.Rows("Update bst_System_Parameter Set BbsFlag=0 Where Subid=0"); }
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Login_refuses_a_wrong_password_and_logout_ends_the_session(bool city)
    {
        var (_, user, perid) = await Register(city);
        var b = await Home(city);
        // A wrong password leaves the user on a 登录失败 page instead of the user center.
        Assert.Contains("登录失败", await Center(b, user, "wrong1"));
        var page = await Center(b, user);
        Assert.EndsWith(Person(city) + "UserCenter.aspx", b.Url.AbsolutePath);
        Assert.Contains(user, page);
        Assert.Contains("待审核", page);  // the code lets a pending account log in and tells it so
        // LoginNum is 1 here: the one good login counts, while the registration and the wrong
        // password did not add to it.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select LoginNum From bst_Person_Account Where Perid=@p", ("@p", perid))));
        await b.Follow("退出");
        // After 退出 the page no longer shows the user's name.
        Assert.DoesNotContain(user, b.Html);

        // logging out lands on the job seeker's home page, whose login box (Login_Person) logs in again
        await b.Post("uc_Login_Person$ibn_Login", new() { ["uc_Login_Person$txt_Username"] = user, ["uc_Login_Person$txt_Password"] = "pass123" });
        Assert.Contains(user, b.Html);
        // The second good login raises LoginNum to 2.
        Assert.Equal(2, Convert.ToInt32(Db.Scalar("Select LoginNum From bst_Person_Account Where Perid=@p", ("@p", perid))));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Account_pages_change_password_email_details_and_photo(bool city)
    {
        // A second account whose mail serves as the taken address in the change-mail check.
        var (_, otherUser, _) = await Register(city);
        var (b, user, perid) = await Register(city);
        await b.Follow("会员中心");
        Assert.Contains(user + "@example.com", await b.Follow("账户信息"));
        await Center(b, user);
        await b.Follow("修改密码");
        // The wrong old password is refused first; the next post, with the right one, changes the
        // stored password to Md5("newpw1").
        Assert.Contains("旧密码不正确", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "nope99", ["txt_Password"] = "newpw1", ["txt_Password2"] = "newpw1" }));
        Assert.Contains("密码修改成功", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "pass123", ["txt_Password"] = "newpw1", ["txt_Password2"] = "newpw1" }));
        Assert.Equal(Md5("newpw1"), Db.Scalar("Select Password From bst_Person_Account Where Perid=@p", ("@p", perid)));

        // From here on, logins use the new password.
        await Center(b, user, "newpw1");
        await b.Follow("修改邮箱");
        Assert.Contains("该邮箱已被其他用户占用", await b.Post("btn_Submit", new() { ["txt_Email"] = otherUser + "@example.com" }));
        Assert.Contains("邮箱修改成功", await b.Post("btn_Submit", new() { ["txt_Email"] = user + "@new.example.com" }));
        Assert.Equal(user + "@new.example.com", Db.Scalar("Select Email From bst_Person_Account Where Perid=@p", ("@p", perid)));

        await Center(b, user, "newpw1");
        await b.Follow("个人资料");
        // The details form takes the Basic fields plus the real name.
        await b.Post("btn_Submit", With(Basic, new() { ["txt_Realname"] = "李四" }));
        await Center(b, user, "newpw1");
        await b.Follow("个人照片");
        // A .txt file comes back with the error: prefix.
        Assert.StartsWith("error:", await Upload(b, "btn_UpLoad", "Person_Photo", "me.txt", [1, 2]));  // a wrong file type is refused
        // The four bytes are the opening marker of a JPEG file, and the name ends in .jpg.
        var photo = await Upload(b, "btn_UpLoad", "Person_Photo", "me.jpg", [0xFF, 0xD8, 0xFF, 0xE0]);
        // The returned name is posted in txt_PhotoUrl, just as the upload window would fill it in.
        await b.Post("btn_Submit", new() { ["txt_PhotoUrl"] = photo });
        var basic = Db.Rows("Select Realname, Contactway1, PhotoUrl From bst_Person_Basic Where Perid=@p", ("@p", perid))[0];
        // One row holds the name, the phone from Basic and the uploaded photo's name.
        Assert.Equal(new object[] { "李四", "13800138000", photo }, basic);
        Assert.Contains("李四", await Center(b, user, "newpw1"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Create_chinese_resume_through_its_steps_and_preview_it_from_the_finish_page(bool city)
    {
        var (b, user, perid) = await Register(city);
        var name = Unique("简历");
        // Right after registering, the browser is on Register_Ok.aspx, and 创建简历 is followed from
        // there.
        await b.Follow("创建简历");
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = name, ["rbn_LanguageSign"] = "1", ["rbn_VisitState"] = "1" });
        var resid = Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where ResumeName=@n", ("@n", name)));
        // Creating a resume raises the account's ResumeNum to 1.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select ResumeNum From bst_Person_Account Where Perid=@p", ("@p", perid))));
        Assert.Contains(name, await b.Get("/Html/Resume/" + resid + ".html"));  // the static page the code writes
        await Center(b, user);
        await b.Follow("创建简历");
        // The same name a second time is refused with 该简历名称已被占用.
        Assert.Contains("该简历名称已被占用", await b.Post("btn_Submit", new() { ["txt_ResumeName"] = name, ["rbn_LanguageSign"] = "1" }));

        await Center(b, user);
        await b.Follow("我的简历");
        await b.Follow("修改中文简历");
        await b.Follow("基本信息");
        Assert.Contains("保存成功", await b.Post("btn_Submit", With(Basic, new() { ["txt_Realname"] = "王小明", ["ddl_BirthYear"] = "1990" })));
        // Saving the basic step sets StateBasic to 1 for that resume.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select StateBasic From bst_Person_Resume Where Resid=@r", ("@r", resid))));

        // the steps: basic → (city: wish) → education and work → finish
        var steps = await CreateResume(b, user, Unique("简历"));
        Assert.Contains("保存成功", await b.Post("btn_Submit", With(Basic, new() { ["txt_Realname"] = "王小明" })));
        await b.Get(b.Url.PathAndQuery);   // the page's script reloads it
        await b.Follow("下一步");
        // Only the city site has the wish step, so only it posts Wish here.
        if (city) await b.Post("btn_Submit", Wish);
        await b.Post("btn_Submit", new() { ["txt_SchoolName"] = "复旦大学", ["ddl_eBeginYear"] = "2005", ["ddl_eEndYear"] = "2009",
            ["txt_CompanyName"] = "乙公司", ["txt_JobName"] = "分析师", ["ddl_wBeginYear"] = "2009", ["ddl_wEndYear"] = "2013" });
        // Saving the education and work step lands on the finish page.
        Assert.EndsWith("/Res_Create_Finish.aspx", b.Url.AbsolutePath);
        Assert.Equal("复旦大学", Db.Scalar("Select SchoolName From bst_Person_Educate Where Resid=@r", ("@r", steps)));
        Assert.Equal("乙公司", Db.Scalar("Select CompanyName From bst_Person_Work Where Resid=@r", ("@r", steps)));
        var preview = Text(await b.Follow("预览简历"));  // the preview finds the resume by the person and the resume
        Assert.DoesNotContain("没有找到您指定的简历", preview);
        Assert.Contains("复旦大学", preview);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Create_english_resume_with_an_english_name_through_its_steps(bool city)
    {
        var (b, user, perid) = await Register(city);
        // "2" makes it an English resume.
        var resid = await CreateResume(b, user, Unique("CV"), "2");
        Assert.EndsWith("/Res_Create_EnBasic.aspx", b.Url.AbsolutePath);
        Assert.Contains("Save Succeed", await b.Post("btn_Submit", With(Basic, new() { ["txt_Realname"] = "Tom Wang" })));
        // The English name is stored per person in bst_Person_Basic, not per resume.
        Assert.Equal("Tom Wang", Db.Scalar("Select EnRealName From bst_Person_Basic Where Perid=@p", ("@p", perid)));
        await b.Get(b.Url.PathAndQuery);
        // The reloaded step shows the saved English name.
        Assert.Contains("Tom Wang", b.Html);
        await b.Follow("下一步");
        if (city) await b.Post("btn_Submit", Wish);
        await b.Post("btn_Submit", new() { ["txt_SchoolName"] = "Fudan", ["ddl_eBeginYear"] = "2005", ["ddl_eEndYear"] = "2009",
            ["txt_CompanyName"] = "B Co", ["txt_JobName"] = "Analyst", ["ddl_wBeginYear"] = "2009", ["ddl_wEndYear"] = "2013" });
        Assert.EndsWith("/Res_Create_Finish.aspx", b.Url.AbsolutePath);
        var r = Db.Rows("Select EnResume, EnStateBasic, EnStateEducate, EnStateWork From bst_Person_Resume Where Resid=@r", ("@r", resid))[0];
        // EnResume and the three English step flags are all 1 after the steps.
        Assert.All(r, v => Assert.Equal(1, Convert.ToInt32(v)));
        var preview = Text(await b.Follow("预览简历"));
        Assert.Contains("Tom Wang", preview);
        Assert.Contains("Fudan", preview);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Edit_resume_sections_from_my_resumes_keeps_item_and_certificate_dates_whole(bool city)
    {
        var (b, user, _) = await Register(city);
        var resid = await CreateResume(b, user, Unique("简历"));
        // Each section is reached from the user center through 我的简历, so every call starts from a
        // new login.
        async Task Section(string link)
        {
            await Center(b, user);
            await b.Follow("我的简历");
            await b.Follow("修改中文简历");
            await b.Follow(link);
        }
        await Section("教育经历");
        // Two schools are added with the same dates.
        foreach (var school in new[] { "清华大学", "北京大学" })
            await b.Post("btn_Submit", new() { ["txt_SchoolName"] = school, ["txt_Specialty"] = "计算机", ["ddl_eBeginYear"] = "2008", ["ddl_eEndYear"] = "2012" });
        // 修改 is followed on the page left after the two posts; the counts below check that exactly
        // one of the two rows became 复旦大学.
        await b.Follow("修改");
        await b.Post("btn_Update", new() { ["txt_SchoolName"] = "复旦大学" });
        await Section("工作经历");
        // Two works are added; one of them is then renamed to 架构师.
        foreach (var company in new[] { "甲公司", "乙公司" })
            await b.Post("btn_Submit", new() { ["txt_CompanyName"] = company, ["txt_JobName"] = "程序员", ["ddl_wBeginYear"] = "2012", ["ddl_wEndYear"] = "2015" });
        await b.Follow("修改");
        await b.Post("btn_Update", new() { ["txt_JobName"] = "架构师" });
        Db.Rows("Update bst_Person_Work Set CompanyProperty=0 Where Resid=@r And CompanyName='乙公司'", ("@r", resid));   // a work without company type

        await Section("项目经验");
        var item = new Dictionary<string, string> { ["txt_ItemName"] = "系统A", ["txt_ItemDesc"] = "描述", ["txt_BurdenDesc"] = "负责",
            ["ddl_eBeginYear"] = "2014", ["ddl_eBeginMonth"] = "1", ["ddl_eEndYear"] = "2013", ["ddl_eEndMonth"] = "12" };
        // Begin 2014 with end 2013 is refused.
        Assert.Contains("结束时间不能小于起始时间", await b.Post("btn_Submit", item));  // an end before the start is refused
        // The same item with the years swapped, 2013 to 2014, is kept.
        await b.Post("btn_Submit", With(item, new() { ["ddl_eBeginYear"] = "2013", ["ddl_eEndYear"] = "2014" }));
        await b.Follow("修改");
        await b.Post("btn_Update", new() { ["txt_ItemName"] = "系统B" });
        // Renaming the item keeps its four date parts as posted: 2013/1 to 2014/12. Numbers are
        // turned into int so the array compares whatever numeric type the driver returns.
        Assert.Equal(new object[] { "系统B", 2013, 1, 2014, 12 }, Db.Rows("Select ItemName, BeginYear, BeginMonth, EndYear, EndMonth From bst_Person_Item Where Resid=@r", ("@r", resid))
            .Single().Select(v => v is string ? v : Convert.ToInt32(v)).ToArray());

        await Section("证书");
        await b.Post("btn_Submit", new() { ["ddl_BeginYear"] = "2013", ["ddl_BeginMonth"] = "12", ["ddl_CertType"] = "1", ["hid_CertSub"] = "101", ["txt_CertName"] = "四级", ["txt_Grade"] = "优" });
        // The certificate's BeginYear and BeginMonth fields end up as ObtainYear 2013 and
        // ObtainMonth 12.
        Assert.Equal(new object[] { 2013, 12 }, Db.Rows("Select ObtainYear, ObtainMonth From bst_Person_Certificate Where Resid=@r", ("@r", resid))
            .Single().Select(Convert.ToInt32).Cast<object>().ToArray());

        await Section("附加信息");  // editing an item keeps its shown/hidden flag
        // chk_State "on" stores State 1; the update post below sends no chk_State, yet State stays
        // 1.
        await b.Post("btn_Submit", new() { ["txt_AddonsDesc"] = "爱好", ["chk_State"] = "on" });
        await b.Follow("修改");
        await b.Post("btn_Update", new() { ["txt_AddonsDesc"] = "爱好读书" });
        Assert.Equal(new object[] { "爱好读书", 1 }, Db.Rows("Select AddonsDesc, State From bst_Person_Addons Where Resid=@r", ("@r", resid))
            .Single().Select(v => v is string ? v : Convert.ToInt32(v)).ToArray());

        object? One(string sql) => Db.Scalar(sql, ("@r", resid));
        // Two of the three school names remain and one of them is 复旦大学, so the edit replaced one
        // school and kept the other.
        Assert.Equal(2L, One("Select Count(*) From bst_Person_Educate Where Resid=@r And SchoolName In ('复旦大学','清华大学','北京大学')"));
        Assert.Equal(1L, One("Select Count(*) From bst_Person_Educate Where Resid=@r And SchoolName='复旦大学'"));
        Assert.Equal(2L, One("Select Count(*) From bst_Person_Work Where Resid=@r"));
        Assert.Equal(1L, One("Select Count(*) From bst_Person_Work Where Resid=@r And JobName='架构师'"));
        // The static resume page is decoded before the checks, so its Chinese text compares as
        // plain text.
        var html = HttpUtility.HtmlDecode(await b.Get("/Html/Resume/" + resid + ".html"));
        foreach (var text in new[] { "复旦大学", "架构师", "系统B" }) Assert.Contains(text, html);
        // 国有企业 appears once: the company type of 甲公司 is shown, and 乙公司, with CompanyProperty 0,
        // shows none.
        Assert.Single(Regex.Matches(html, "国有企业"));   // the company type of 甲公司 only, not carried to 乙公司
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Resume_settings_and_preview_from_my_resumes(bool city)
    {
        var (b, user, perid) = await Register(city);
        var resid = await CreateResume(b, user, Unique("简历"));
        var newName = Unique("新名");
        var company = Unique("屏蔽公司");
        // A company with the same Subid as the person, for the 屏蔽公司 search to find.
        Db.Rows("Insert Into bst_Company_Account (Username, CompanyName, Subid, UpdateDate) Values (@u, @n, @s, Now())", ("@u", Unique("c")), ("@n", company), ("@s", city ? 1 : 0));

        async Task MyResumes() { await Center(b, user); await b.Follow("我的简历"); }
        await MyResumes();
        await b.Follow("简历名称");
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = newName });
        await MyResumes();
        await b.Follow("公开设置");
        // VisitState 3 and template 2 are read back below along with the new name.
        await b.Post("btn_Submit", new() { ["rbn_VisitState"] = "3" });
        await MyResumes();
        await b.Follow("简历模板");
        await b.Post("btn_Submit", new() { ["rbn_Template"] = "2" });
        var r = Db.Rows("Select ResumeName, VisitState, TemplateID From bst_Person_Resume Where Resid=@r", ("@r", resid))[0];
        // Numbers are turned into int so the row compares with the expected array.
        Assert.Equal(new object[] { newName, 3, 2 }, r.Select(v => v is string ? v : Convert.ToInt32(v)).ToArray());
        await MyResumes();
        Assert.Contains(newName, b.Html);
        Assert.DoesNotContain("没有找到您指定的简历", Text(await b.Follow("预览中文简历")));

        // the first resume is the default one; 默认简历 moves that to the second
        var second = await CreateResume(b, user, Unique("简历"));
        await Center(b, user);
        await b.Follow("默认简历");
        await b.Post("btn_Submit", new() { ["rbn_Resume"] = second.ToString() });
        // The row read with DefaultSign 1 must now be the second resume.
        Assert.Equal(second, Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where Perid=@p And DefaultSign=1", ("@p", perid))));

        await Center(b, user);
        await b.Follow("屏蔽公司");
        Assert.Contains(company, await b.Post("btn_Search", new() { ["txt_Key"] = company }));
        // lit_CompanySearch$ctl00$chk_Comid is the checkbox in the first row of the search result;
        // posting it with btn_Filter stores the filter.
        await b.Post("btn_Filter", new() { ["lit_CompanySearch$ctl00$chk_Comid"] = "on" });
        // The stored filter joins back to the company that was searched for.
        Assert.Equal(company, Db.Scalar("Select c.CompanyName From bst_Person_Filter f Join bst_Company_Account c On f.Comid=c.Comid Where f.Perid=@p", ("@p", perid)));
    }

    // A company of the site with one open, recommended job (the company's own pages belong to another area)
    public static (int Comid, int Jobid, string Company, string Job) CompanyJob(bool city)
    {
        var (cUser, company, job) = (Unique("c"), Unique("招聘公司"), Unique("测试职位"));
        // UrlSign 1 and the person's Subid make the company visible on the same site as the
        // person.
        Db.Rows("Insert Into bst_Company_Account (Username, CompanyName, Subid, UrlSign, UpdateDate) Values (@u, @n, @s, 1, Now())", ("@u", cUser), ("@n", company), ("@s", city ? 1 : 0));
        var comid = Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", cUser)));
        // The job has JobType and WorkPlace 1001-1101|, JobFlag 1 and BestFlag 1, and its dates
        // are set to Now(), so date filters with PublishDate 0 still include it.
        Db.Rows("Insert Into bst_Company_Job (Comid, Username, JobName, JobType, WorkPlace, JobDesc, ValidityDays, JobFlag, BestFlag, CreateDate, UpdateDate, TopDate) " +
            "Values (@c, @u, @j, '1001-1101|', '1001-1101|', '职位描述', 30, 1, 1, Now(), Now(), Now())", ("@c", comid), ("@u", cUser), ("@j", job));
        // The Jobid is looked up by the job's new name.
        return (comid, Convert.ToInt32(Db.Scalar("Select Jobid From bst_Company_Job Where JobName=@j", ("@j", job))), company, job);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Job_searches_find_a_published_job_and_open_its_pages(bool city)
    {
        var (_, jobid, company, job) = CompanyJob(city);
        var (b, user, _) = await Register(city);
        // The job name is escaped because it goes into a query string.
        var key = Uri.EscapeDataString(job);

        // the home page's quick search
        await b.Get("/");
        // The home search's onclick ends in JobType=, so the test appends 1001 and the other
        // criteria itself.
        Assert.Contains(job, await b.Get(Opens(b, "搜索", "Per_Search_Quick.aspx?JobType=") + "1001&WorkPlace=&PublishDate=0"));
        // the job seeker's home page and the advanced search send every criterion to the quick search
        foreach (var page in new[] { "找工作", "高级搜索" })
        {
            await Center(b, user);
            await b.Follow(page);
            Opens(b, "搜索", "Per_Search_Quick.aspx?Trade=");
            // Every criterion is named in the button's onclick, not only Trade.
            foreach (var q in new[] { "&JobType=", "&WorkPlace=", "&PublishDate=", "&KeyClass=", "&Key=" }) Assert.Contains(q, OnClick(b, "搜索"));
            // KeyClass 1 matches the key against job names, so the job is found.
            Assert.Contains(job, await b.Get($"Per_Search_Quick.aspx?Trade=0&JobType=1001&WorkPlace=1001&PublishDate=0&KeyClass=1&Key={key}"));
            Assert.DoesNotContain(job, await b.Get($"Per_Search_Quick.aspx?Trade=0&JobType=&WorkPlace=&PublishDate=0&KeyClass=2&Key={key}"));  // 2: the key is a company name
        }
        // the class search, then the job and its company
        await Center(b, user);
        await b.Follow("分类搜索");
        // The class link for 计算机/互联网 lists the job, whose JobType starts with 1001.
        Assert.Contains(job, await b.Follow("计算机/互联网"));
        await b.Follow(job);
        Assert.EndsWith("/JobDetail.aspx", b.Url.AbsolutePath);
        Assert.Contains("职位描述", b.Html);
        // Opening the detail page once raises VisitNum to 1.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("Select VisitNum From bst_Company_Job Where Jobid=@j", ("@j", jobid))));
        // The company's detail page lists the job.
        Assert.Contains(job, await b.Follow(company));
        Assert.EndsWith("/CompanyDetail.aspx", b.Url.AbsolutePath);
        // the lists of recommended (BestFlag) jobs
        await Center(b, user);
        Assert.Contains(job, await b.Follow("找工作"));
        foreach (var page in new[] { "Urgent", "Urgent_List" })  // each from the list before it
        {
            // Follow is given anchored patterns here, Urgent.aspx and then Urgent_List.aspx, each
            // reached from the page before.
            await b.Follow($@"^{page}\.aspx$");
            var list = b.Url;
            Assert.Contains("职位描述", await b.Follow(job));
            // Going back to the list lets the next pass follow its link from there.
            await b.Get(list.PathAndQuery);
        }
    }
}
