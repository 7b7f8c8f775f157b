// Training institutions and campus (schools), on the main site and the city site (c_* twins),
// each job reached by clicking from the area's index page or the user center.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class TrainCampusTests
{
    /// <summary>
    /// The bytes start with the GIF89a signature followed by plain text. The same array is used for
    /// the institution's logo and video still and for the school's logo.
    /// </summary>
    static readonly byte[] Gif = "GIF89a picture"u8.ToArray();

    // A visitor comes in through the home page (the city home keeps the city in the session), then the area's index
    static async Task<Browser> Visitor(bool city, string area)
    {
        // The city twin has to be reached on the city site's own domain, which is read from the
        // bst_System_Subweb row with Flag=1. The `!` means a missing row is not handled here. The
        // main site uses Browser's default constructor.
        var b = city ? new Browser((string)Db.Scalar("Select DomainName From bst_System_Subweb Where Flag=1")!) : new Browser();
        await b.Get("/");
        // The argument is a regular expression, with an escaped dot and a `$` anchor. For "Train"
        // it matches a link whose address ends in "Train/Index.aspx", on either site.
        await b.Follow($@"{area}/Index\.aspx$");
        return b;
    }

    /// <summary>
    /// For example, city=true with "Train" gives "/c_Train/", and city=false with "Campus" gives
    /// "/Campus/".
    /// </summary>
    static string Area(bool city, string area) => city ? $"/c_{area}/" : $"/{area}/";

    // On the Register page: user name, password, mail, then the basic details that Register_Ok asks for
    static async Task<string> Register(Browser b, string user, string nameField)
    {
        // The mail is built from the user name, so a later name check can ask about this exact
        // address. Both password boxes get the same value so the first step can succeed.
        await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123", ["txt_Email"] = user + "@x.com", ["chk_Agree"] = "on" });
        Assert.EndsWith("/Register_Ok.aspx", b.Url.AbsolutePath);
        // One dictionary serves the institution, school and company detail pages. It carries both
        // the Postcode and PostCode spellings and all three description boxes, and nameField picks
        // the name box. The method returns the page that answers this second post.
        return await b.Post("img_Submit", new()
        {
            [nameField] = user + "名", ["txt_Linkman"] = "Li", ["txt_Phone"] = "010-1234567", ["txt_Email"] = user + "@x.com",
            ["txt_Postcode"] = "100000", ["txt_PostCode"] = "100000", ["txt_Address"] = "海淀路1号", ["txt_TrainDesc"] = "简介",
            ["txt_SchoolDesc"] = "简介", ["txt_CompanyMemo"] = "简介", ["rbn_Gender1"] = "rbn_Gender1", ["ddl_LocusArea"] = "1001",
            ["hid_LocusCity"] = "1101", ["ddl_ExistYear"] = "2000", ["ddl_ExistMonth"] = "5"
        });
    }

    // An institution or a school registers from its area's index page and lands in its user center
    static async Task<(Browser b, string user)> Account(bool city, string area)
    {
        var b = await Visitor(city, area);
        // The first two letters of the area, lowered, become the prefix passed to Unique: "Train"
        // gives "tr" and "Campus" gives "ca".
        var user = Unique(area[..2].ToLower());
        await b.Follow("Register.aspx");
        await Register(b, user, area == "Train" ? "txt_TrainName" : "txt_SchoolName");
        // For example, a city school must end up on "/c_Campus/UserCenter.aspx".
        Assert.EndsWith(Area(city, area) + "UserCenter.aspx", b.Url.AbsolutePath);
        return (b, user);
    }

    // Clicks an upload button (a wrong file first where mistake is given) and gives back the stored file's name
    static async Task<string> Upload(Browser b, string button, string file, byte[] data, string? mistake = null)
    {
        // When a mistake message is given, a text file goes up first and that message must appear.
        // Only then is the real file sent.
        if (mistake != null) Assert.Contains(mistake, (await b.Upload(button, "notes.txt", "hello"u8.ToArray())).Page);
        var (_, page) = await b.Upload(button, file, data);
        Assert.Contains("文件上传成功", page);
        // The stored name is taken from a script that assigns `.value='…'` in the answer page. If
        // there is no such script, an empty string comes back.
        return Regex.Match(page, @"\.value='([^']+)'").Groups[1].Value;
    }

    // The address a search button's script sends the browser to, with the form's values filled in
    static string Search(Browser b, string page, Dictionary<string, string> values)
    {
        // The pattern finds an onclick whose location.href contains the page name and captures
        // everything up to the attribute's closing double quote. The capture is HTML-decoded
        // because attribute text is escaped in markup.
        var js = HttpUtility.HtmlDecode(Regex.Match(b.Html, @"onclick=""location\.href='([^""]*" + page + @"[^""]*)""").Groups[1].Value);
        // An empty capture means the page has no button pointing at that results page.
        Assert.NotEqual("", js);
        // Each `'+document.getElementById('id').value+'` piece, optionally wrapped in
        // encodeURIComponent, is replaced by that id's escaped value. For example,
        // `R.aspx?Trade='+document.getElementById('ddl_Trade').value+'&Key='+encodeURIComponent(document.getElementById('txt_Key').value)`
        // becomes `R.aspx?Trade=0&Key=…`. An id missing from the dictionary throws.
        return Regex.Replace(js, @"'\+(?:encodeURIComponent\()?document\.getElementById\('(\w+)'\)\.value\)?(?:\+'|$)", m => Uri.EscapeDataString(values[m.Groups[1].Value]));
    }

    // The window a row's "阅读" link opens
    static string Window(Browser b, string page) => Regex.Match(b.Html, @"window\.open\('(" + page + @"[^']*)'").Groups[1].Value;

    /// <summary>
    /// The control name and a `$` separator prefix the button and boxes, so "uc_Login_Train" posts
    /// "uc_Login_Train$ibn_Login".
    /// </summary>
    static async Task Login(Browser b, string control, string user, string password) =>
        await b.Post($"{control}$ibn_Login", new() { [$"{control}$txt_Username"] = user, [$"{control}$txt_Password"] = password });

    /// <summary>
    /// There are four cases: both areas, each on the main site and on the city site.
    /// </summary>
    [Theory, InlineData(false, "Train"), InlineData(true, "Train"), InlineData(false, "Campus"), InlineData(true, "Campus")]
    public async Task Register_check_buttons_tell_a_taken_name_and_mail_from_free_ones(bool city, string area)
    {
        // The first account takes the name and mail. A second, anonymous browser then opens a
        // fresh Register page to check them.
        var (_, user) = await Account(city, area);
        var b = await Visitor(city, area);
        await b.Follow("Register.aspx");
        await PersonTests.NameCheck(b, user, user + "@x.com");
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Institution_uploads_its_logo_and_a_video_through_their_buttons(bool city)
    {
        var (b, user) = await Account(city, "Train");
        await b.Follow("Tra_Account_Logo");
        // The logo page is the only upload where the wrong-file message is tested.
        var logo = await Upload(b, "btn_UpLoad", "logo.gif", Gif, "只能上传JPG或者GIF文件");
        Assert.Contains("保存成功", await b.Post("btn_Submit", new() { ["txt_LogoUrl"] = logo }));
        Assert.Equal(logo, Db.Scalar("Select LogoUrl From bst_Train_Account Where Username=@n", ("@n", user)));

        await b.Follow("Tra_Service_Apply");
        // The radio's full name is read from the page instead of being written out. Its posted
        // value is the short id.
        var radio = Regex.Match(b.Html, @"name=""([^""]*rbn_Levelid)""").Groups[1].Value;
        Assert.Contains("申请成功", await b.Post("btn_Apply", new() { [radio] = "rbn_Levelid" }));
        // the back office grants the level that holds video (item 14); it counts from the next login
        Db.Rows("Update bst_Train_Account Set UserSetting='11,12,13,14,15,16,17' Where Username=@n", ("@n", user));
        // The level is granted only after applying. To pick it up, the account logs out and logs
        // back in through the login box on the area's index page.
        await b.Follow("Logout.aspx");
        await b.Get(Area(city, "Train") + "Index.aspx");
        await Login(b, "uc_Login_Train", user, "pass123");
        await b.Follow("UserCenter.aspx");
        await b.Follow("Tra_Video_Upload");
        var video = await Upload(b, "btn_UpLoad", "v.flv", "FLV video"u8.ToArray());
        var photo = await Upload(b, "btn_UpPhoto", "v.gif", Gif);
        Assert.Contains("视频上传成功", await b.Post("btn_Submit", new() { ["txt_VideoUrl"] = video, ["txt_PhotoUrl"] = photo }));
        // Row 0 is compared as an object array, so both columns must hold the uploaded names in
        // this order.
        Assert.Equal(new object[] { video, photo }, Db.Rows("Select VideoUrl, VideoPhotoUrl From bst_Train_Account Where Username=@n", ("@n", user))[0]);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Visitor_finds_a_lesson_teacher_and_download_and_applies_which_the_institution_reads(bool city)
    {
        // The setting is written before anything is published. This way, the lesson page the
        // visitor opens later already reflects item 17.
        var (b, user) = await Account(city, "Train");
        // sign-up is shown while the institution holds item 17 (granted by the back office)
        Db.Rows("Update bst_Train_Account Set UserSetting='11,12,13,14,15,16,17' Where Username=@n", ("@n", user));
        // All titles are derived from the unique user name, so following a link by its text
        // reaches this run's records only.
        string lesson = user + "课程", teacher = user + "老师", file = user + "资料", T = Area(city, "Train");
        await b.Follow("Tra_Lesson_Publish");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new()
        {
            ["txt_LessonName"] = lesson, ["ddl_Property"] = "3", ["txt_BeginDate"] = "2020-01-01", ["txt_EndDate"] = "2030-02-01",
            ["ddl_LocusPlaceArea"] = "1001", ["hid_LocusPlaceCity"] = "1101", ["txt_Address"] = "海淀路1号", ["txt_Price"] = "800",
            ["txt_Objects"] = "在职人员", ["txt_Cause"] = "提升", ["txt_Content"] = "课程内容", ["txt_Numbers"] = "30",
            ["txt_Languages"] = "中文", ["txt_Teacher"] = "王老师", ["txt_Linkman"] = "Li", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "l@x.com"
        }));
        await b.Follow("Tra_Teacher_Publish");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Realname"] = teacher, ["txt_Lessons"] = "Java", ["txt_ResumeDesc"] = "十年教龄", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "t@x.com" }));
        await b.Follow("Tra_Download_Publish");
        // The download's description contains "<rar>" so that it can be checked as text on the
        // visitor's page.
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Title"] = file, ["txt_Content"] = "课件说明<rar>", ["txt_Filename"] = user + ".rar" }));

        var v = await Visitor(city, "Train");
        await v.Follow(lesson);
        Assert.Contains("课程内容", Text(v.Html));
        await v.Follow("TeacherList");
        Assert.Contains("十年教龄", Text(await v.Follow(teacher)));
        await v.Follow("DownloadList");
        Assert.Contains("课件说明", Text(await v.Follow(file)));
        Assert.Contains("<rar>", Text(v.Html));   // shown as typed, not taken as markup
        await v.Follow("Lesson.aspx");
        // The property value "3" matches the one chosen when the lesson was published, and the key
        // is the lesson's own name.
        await v.Get(Search(v, "Lesson_Search", new() { ["sch_Property"] = "3", ["sch_Key"] = lesson }));
        await v.Follow(lesson);
        await v.Follow("在线报名");
        Assert.Contains("报名信息已成功提交", await v.Post("btn_Submit", new() { ["txt_Realname"] = "张三", ["txt_Phone"] = "010-7654321", ["txt_Email"] = "z@x.com", ["txt_Memo"] = user + "想参加" }));

        // the institution comes back through the area's login box: a wrong password first
        var i = await Visitor(city, "Train");
        // A fresh browser is used so the institution is not already logged in from the first
        // session.
        await Login(i, "uc_Login_Train", user, "wrong1");
        Assert.Contains("登录失败", i.Html);
        // The index is fetched again so the correct password is posted from a page that has the
        // login box.
        await i.Get(T + "Index.aspx");
        await Login(i, "uc_Login_Train", user, "pass123");
        await i.Follow("UserCenter.aspx");
        await i.Follow("Tra_Action.aspx");
        Assert.Contains("张三", Text(i.Html));
        // The read link is opened by a window.open script rather than by an anchor, so its address
        // is taken with Window and fetched with Get. Finding the memo proves the visitor's
        // application reached the institution.
        Assert.Contains(user + "想参加", Text(await i.Get(Window(i, "Tra_Action_Read.aspx"))));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task School_uploads_its_logo_and_publishes_news_and_students_that_visitors_find(bool city)
    {
        var (b, user) = await Account(city, "Campus");
        await b.Follow("Cam_Account_Logo");
        var logo = await Upload(b, "btn_UpLoad", "logo.gif", Gif);
        Assert.Contains("保存成功", await b.Post("btn_Submit", new() { ["txt_LogoUrl"] = logo }));
        Assert.Equal(logo, Db.Scalar("Select LogoUrl From bst_Campus_Account Where Username=@n", ("@n", user)));

        var news = new[] { user + "宣讲会", user + "双选会" };
        var students = new[] { user + "甲", user + "乙" };
        // Each publish starts from the user center so that Follow can find the publish link again.
        foreach (var n in news)
        {
            await b.Follow("UserCenter.aspx");
            await b.Follow("Cam_Info_Publish");
            Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Title"] = n, ["txt_Content"] = n + "内容" }));
        }
        // tab and tabUrl keep the student form page as it was before the last submit, and form
        // keeps the last fields posted.
        var (tab, tabUrl, form) = ("", b.Url, new Dictionary<string, string>());
        foreach (var s in students)
        {
            if (s == students[1]) Db.Rows("Update bst_Campus_Account Set StudentNum=1 Where Username=@n", ("@n", user));   // one slot left
            await b.Follow("UserCenter.aspx");
            await b.Follow("Cam_Student_Publish");
            (tab, tabUrl) = (b.Html, b.Url);
            form = new Dictionary<string, string>
            {
                ["txt_Realname"] = s, ["txt_Specialty"] = s + "专业", ["hid_HomePlaceCity"] = "1101", ["hid_WishJob"] = "1101",
                ["hid_WishWorkPlaceCity"] = "1101", ["txt_OnJobDate"] = "2027-07", ["txt_GradeDesc"] = "优", ["txt_WorkDesc"] = "实习",
                ["txt_SkillDesc"] = "Java", ["txt_CertDesc"] = "四级", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "s@x.com",
                ["txt_Postcode"] = "100000", ["txt_Address"] = "海淀路1号"
            };
            // Only the first student is first posted without rbn_Sex, and that post must fail.
            // Both students then save once rbn_Sex is added.
            if (s == students[0]) Assert.Contains("保存失败", await b.Post("btn_Submit", form));   // no sex chosen
            form["rbn_Sex"] = "False";
            Assert.Contains("操作成功", await b.Post("btn_Submit", form));
        }
        // the same form, still open in a second tab, is sent again after the last slot was used
        (b.Html, b.Url) = (tab, tabUrl);
        // With Html and Url set back to the saved page, Post submits that earlier form again. The
        // one slot set before the second student is already used, so the limit message must
        // appear.
        Assert.Contains("已达限", await b.Post("btn_Submit", form));
        // Count(*) is passed through Convert.ToInt64, so the comparison with 2L holds whatever
        // integer type the database returns. Two rows means the replayed form added nothing.
        Assert.Equal(2L, Convert.ToInt64(Db.Scalar("Select Count(*) From bst_Campus_Student Where Username=@n", ("@n", user))));

        var v = await Visitor(city, "Campus");
        // Each pair is a title and a text its page must show: a news item with its content, or a
        // student with its specialty. Every pair is reached from the campus home link.
        foreach (var (name, shown) in news.Select(n => (n, n + "内容")).Concat(students.Select(s => (s, s + "专业"))))
        {
            await v.Follow("校园首页");
            Assert.Contains(shown, Text(await v.Follow(name)));
        }
        await v.Follow("StudentList");   // the school's own list, from its menu
        Assert.All(students, s => Assert.Contains(s, Text(v.Html)));
        // PathAndQuery already has a query string, so "&PageNo=0" is appended to it. Both students
        // must still be listed.
        await v.Get(v.Url.PathAndQuery + "&PageNo=0");   // a page number below the first shows the first page
        Assert.All(students, s => Assert.Contains(s, Text(v.Html)));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Campus_job_search_lists_and_finds_a_graduate_job(bool city)
    {
        // a company publishes a full-time job for graduates (WorkYears -1)
        var c = await Visitor(city, "Campus");
        // The company area follows the same site choice: "/c_Company/" on the city site,
        // "/Company/" on the main site.
        string user = Unique("co"), job = user + "校招", Co = city ? "/c_Company/" : "/Company/";
        await c.Get(Co + "Register.aspx");
        await Register(c, user, "txt_CompanyName");
        // The department is added through its page, but this post's answer is not checked.
        await c.Get(Co + "Com_Department.aspx");
        await c.Post("btn_Submit", new() { ["txt_DeName"] = "人事部", ["txt_Linkman"] = "Wang", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "d@x.com" });
        await c.Get(Co + "Com_Job_Publish.aspx");
        Assert.Contains("职位发布成功", await c.Post("btn_Submit", new()
        {
            ["txt_JobName"] = job, ["rbn_JobProperty"] = "1", ["ddl_WorkYears"] = "-1", ["txt_Mans"] = "3", ["txt_ValidityDays"] = "30", ["hid_JobType"] = "1001-1101",
            ["hid_WorkPlace"] = "1001-1101", ["txt_JobDesc"] = "应届生", ["txt_Linkman"] = "Wang", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "j@x.com", ["txt_PostCode"] = "100000", ["txt_Address"] = "海淀路1号"
        }));

        var v = await Visitor(city, "Campus");
        // This visitor starts from the campus index, and the job title link is followed from
        // there.
        Assert.Contains("应届生", Text(await v.Follow(job)));   // the index's graduate job opens its own site's job page
        // On the city site, for example, this path is "/c_Company/Browse/JobDetail.aspx".
        Assert.Equal(Co + "Browse/JobDetail.aspx", v.Url.AbsolutePath);
        // A fresh visitor is used because the last one now sits on the company's job page.
        v = await Visitor(city, "Campus");
        await v.Follow("JobSearch_List");
        Assert.Contains(job, Text(v.Html));
        await v.Follow("校园首页");
        // the search button sends the form's lists and key to the results page
        string Find(string key) => Search(v, "JobSearch_Result", new() { ["ddl_Trade"] = "0", ["hid_JobTypeSub"] = "1000", ["hid_WorkPlaceCity"] = "1101", ["ddl_PublishDate"] = "0", ["txt_Key"] = key });
        // Find reads the search button from whatever page v holds, which here is the campus home.
        // The mistyped key is the same title with an "x" added.
        string found = Find(job), mistyped = Find(job + "x");
        // Each box's value lands in its parameter, and only the key is escaped here. The result is
        // a relative address.
        Assert.Equal($"JobSearch_Result.aspx?Trade=0&JobType=1000&WorkPlace=1101&PublishDate=0&Key={Uri.EscapeDataString(job)}", found);
        Assert.DoesNotContain(job, Text(await v.Get(mistyped)));   // a mistyped key finds nothing
        Assert.Contains(job, Text(await v.Get(found)));
        Assert.Contains("应届生", Text(await v.Follow(job)));
    }
}
