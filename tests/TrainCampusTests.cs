// D1–D3 training institutions and E1–E3 campus (schools), on the main site and the city site (c_* twins).
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class TrainCampusTests
{
    static string Id(string sql, string name) => Db.Scalar(sql, ("@n", name))!.ToString()!;
    static string Field(Browser b, string end) => Regex.Match(b.Html, @"name=""([^""]*" + Regex.Escape(end) + @")""").Groups[1].Value;

    // A visitor comes in through the home page (the city home keeps the city in the session)
    static async Task<Browser> Visitor(bool city)
    {
        var b = city ? new Browser((string)Db.Scalar("Select DomainName From bst_System_Subweb Where Flag=1")!) : new Browser();
        await b.Get("/");
        return b;
    }

    static Dictionary<string, string> Basic(string user, string nameField, string name) => new()
    {
        [nameField] = name, ["txt_Linkman"] = "Li", ["txt_Phone"] = "010-1234567", ["txt_Email"] = user + "@x.com",
        ["txt_Postcode"] = "100000", ["txt_PostCode"] = "100000", ["txt_Address"] = "海淀路1号", ["txt_TrainDesc"] = "简介",
        ["txt_SchoolDesc"] = "简介", ["txt_CompanyMemo"] = "简介", ["rbn_Gender1"] = "rbn_Gender1", ["ddl_LocusArea"] = "1001",
        ["hid_LocusCity"] = "1101", ["ddl_ExistYear"] = "2000", ["ddl_ExistMonth"] = "5"
    };

    // Register (user name, password, mail), then the basic details that Register_Ok asks for
    static async Task<string> Register(Browser b, string folder, string user, string nameField, string name)
    {
        await b.Get($"/{folder}/Register.aspx");
        await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123", ["txt_Email"] = user + "@x.com", ["chk_Agree"] = "on" });
        Assert.EndsWith("/Register_Ok.aspx", b.Url.AbsolutePath);
        return await b.Post("img_Submit", Basic(user, nameField, name));
    }

    static async Task<string> Login(Browser b, string folder, string user, string password)
    {
        await b.Get($"/{folder}/Login.aspx");
        return await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = password });
    }

    static async Task<string> Lesson(Browser b, string T, string name)
    {
        await b.Get(T + "Tra_Lesson_Publish.aspx");
        return await b.Post("btn_Submit", new()
        {
            ["txt_LessonName"] = name, ["ddl_Property"] = "3", ["txt_BeginDate"] = "2027-01-01", ["txt_EndDate"] = "2027-02-01",
            ["ddl_LocusPlaceArea"] = "1001", ["hid_LocusPlaceCity"] = "1101", ["txt_Address"] = "海淀路1号", ["txt_Price"] = "800",
            ["txt_Objects"] = "在职人员", ["txt_Cause"] = "提升", ["txt_Content"] = "课程内容", ["txt_Numbers"] = "30",
            ["txt_Languages"] = "中文", ["txt_Teacher"] = "王老师", ["txt_Linkman"] = "Li", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "l@x.com"
        });
    }

    static async Task<(Browser b, string user, string traid, string T)> Institution(bool city)
    {
        var b = await Visitor(city);
        string user = Unique("tr"), T = city ? "/c_Train/" : "/Train/";
        await Register(b, city ? "c_Train" : "Train", user, "txt_TrainName", user + "培训学校");
        return (b, user, Id("Select Traid From bst_Train_Account Where Username=@n", user), T);
    }

    static async Task<(Browser b, string user, string camid, string C)> School(bool city)
    {
        var b = await Visitor(city);
        string user = Unique("ca"), C = city ? "/c_Campus/" : "/Campus/";
        await Register(b, city ? "c_Campus" : "Campus", user, "txt_SchoolName", user + "大学");
        return (b, user, Id("Select Camid From bst_Campus_Account Where Username=@n", user), C);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Institution_registers_logs_in_and_keeps_its_account(bool city)
    {
        var (b, user, traid, T) = await Institution(city);
        Assert.EndsWith(T + "UserCenter.aspx", b.Url.AbsolutePath);
        Assert.Contains(user + "培训学校", Text(b.Html));
        Assert.Equal(city ? Db.Scalar("Select Webid From bst_System_Subweb Where Flag=1") : 0, Db.Scalar("Select Subid From bst_Train_Account Where Traid=" + traid));

        var other = await Visitor(city);   // the same name again
        await other.Get(T + "Register.aspx");
        Assert.Contains("该用户名已经被注册", await other.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "x12345", ["txt_Password2"] = "x12345", ["txt_Email"] = Unique("m") + "@x.com", ["chk_Agree"] = "on" }));

        await b.Get(T + "Tra_Account_Basic.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_TrainName"] = user + "新名", ["hid_LocusCity"] = "1102" }));
        await b.Get(T + "Tra_Account_Logo.aspx");
        Assert.Contains("保存成功", await b.Post("btn_Submit", new() { ["txt_LogoUrl"] = "logo.gif" }));
        var row = Db.Rows("Select TrainName, LocusCity, LogoUrl From bst_Train_Account Where Traid=" + traid)[0];
        Assert.Equal(new object[] { user + "新名", 1102, "logo.gif" }, row);

        await b.Get(T + "Tra_Account_Password.aspx");
        Assert.Contains("旧密码不正确", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "wrong1", ["txt_Password"] = "new123", ["txt_Password2"] = "new123" }));
        Assert.Contains("密码修改成功", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "pass123", ["txt_Password"] = "new123", ["txt_Password2"] = "new123" }));

        await b.Get(T + "Logout.aspx");
        await b.Get(T + "UserCenter.aspx");
        Assert.EndsWith(T + "Login.aspx", b.Url.AbsolutePath);
        Assert.Contains("登录失败", await Login(b, T.Trim('/'), user, "pass123"));
        await Login(b, T.Trim('/'), user, "new123");
        Assert.EndsWith(T + "UserCenter.aspx", b.Url.AbsolutePath);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Published_lesson_teacher_and_download_show_in_lists_searches_and_details(bool city)
    {
        var (b, user, traid, T) = await Institution(city);
        string lesson = user + "课程", teacher = user + "老师", file = user + "资料";
        Assert.Contains("操作成功", await Lesson(b, T, lesson + "草稿"));
        var mid = Id("Select Mid From bst_Train_Lesson Where LessonName=@n", lesson + "草稿");
        Assert.Equal(4, Convert.ToInt32(Db.Scalar("Select LessonNum From bst_Train_Account Where Traid=" + traid)));
        await b.Get(T + "Tra_Lesson_Update.aspx?Mid=" + mid);
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_LessonName"] = lesson, ["hid_LocusPlaceCity"] = "1101" }));

        await b.Get(T + "Tra_Teacher_Publish.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Realname"] = teacher, ["txt_Lessons"] = "Java", ["txt_ResumeDesc"] = "十年教龄", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "t@x.com" }));
        var tid = Id("Select Mid From bst_Train_Teacher Where Realname=@n", teacher);
        await b.Get(T + "Tra_Download_Publish.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Title"] = file + "草稿", ["txt_Content"] = "说明", ["txt_Filename"] = "a.doc" }));
        var did = Id("Select Mid From bst_Train_Download Where Title=@n", file + "草稿");
        await b.Get(T + "Tra_Download_Update.aspx?Mid=" + did);
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Title"] = file }));

        var v = await Visitor(city);
        foreach (var (page, shown) in new[] {
            ("Tra_Lesson.aspx", lesson), ("Tra_Teacher.aspx", teacher), ("Tra_Download.aspx", file) })
            Assert.Contains(shown, Text(await b.Get(T + page)));
        foreach (var (page, shown) in new[] {
            ("Index.aspx", lesson), ("Lesson_List.aspx", lesson), ("Lesson_Search.aspx?Key=" + lesson, lesson),
            ($"Browse/LessonDetail.aspx?Traid={traid}&Mid={mid}", lesson), ("Teacher_Search.aspx?Key=" + teacher, teacher),
            ($"Browse/TeacherDetail.aspx?Traid={traid}&Mid={tid}", teacher), ("Download_Search.aspx?Key=" + file, file),
            ($"Browse/DownloadDetail.aspx?Traid={traid}&Mid={did}", file), ("Browse/Index.aspx?Traid=" + traid, user + "培训学校") })
            Assert.Contains(shown, Text(await v.Get(T + page)));
        Assert.DoesNotContain(lesson + "草稿", Text(await v.Get(T + "Lesson_List.aspx")));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Job_seekers_application_to_a_lesson_shows_in_the_institutions_list(bool city)
    {
        var (b, user, traid, T) = await Institution(city);
        string lesson = user + "课程", person = Unique("pe");
        await Lesson(b, T, lesson);
        var mid = Id("Select Mid From bst_Train_Lesson Where LessonName=@n", lesson);

        var p = await Visitor(city);
        await p.Get(city ? "/c_Resume/Register.aspx" : "/Resume/Register.aspx");
        await p.Post("img_Submit", new() { ["txt_Username"] = person, ["txt_Password"] = "pass123", ["txt_Password2"] = "pass123", ["txt_Email"] = person + "@x.com", ["chk_Agree"] = "on" });
        Assert.NotNull(Db.Scalar("Select Perid From bst_Person_Account Where Username=@n", ("@n", person)));
        Assert.Contains(lesson, Text(await p.Get($"{T}Browse/LessonDetail.aspx?Traid={traid}&Mid={mid}")));
        await p.Get($"{T}Browse/LessonAction.aspx?Traid={traid}&Mid={mid}");
        Assert.Contains("报名信息已成功提交", await p.Post("btn_Submit", new() { ["txt_Realname"] = person, ["txt_Phone"] = "010-7654321", ["txt_Email"] = person + "@x.com", ["txt_Memo"] = "想参加" }));
        await p.Get($"{T}Browse/LessonApply.aspx?Traid={traid}");
        Assert.Contains("培训需求已成功提交", await p.Post("btn_Submit", new() { ["txt_Title"] = person + "内训", ["txt_BeginDate"] = "2027-03-01", ["txt_EndDate"] = "2027-03-05", ["txt_TrainDesc"] = "团队内训", ["txt_Linkman"] = person, ["txt_Phone"] = "010-7654321", ["txt_Email"] = person + "@x.com" }));

        Assert.Contains(person, Text(await b.Get(T + "Tra_Action.aspx")));
        var aid = Id("Select Aid From bst_Train_Action Where Realname=@n", person);
        Assert.Contains("想参加", Text(await b.Get(T + "Tra_Action_Read.aspx?Aid=" + aid)));
        // Applications received need service item 16, which the default level lacks
        await b.Get(T + "Tra_Apply.aspx");
        Assert.Contains("Param=6916", b.Url.Query);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Service_apply_and_video_pages_follow_the_service_level(bool city)
    {
        var (b, user, traid, T) = await Institution(city);
        await b.Get(T + "Tra_Video_Upload.aspx");
        Assert.Contains("Param=6914", b.Url.Query);
        await b.Get(T + "Tra_Service_Apply.aspx");
        var radio = Field(b, "rbn_Levelid");
        Assert.Contains("请选择您申请的服务项目", await b.Post("btn_Apply"));
        await b.Get(T + "Tra_Service_Apply.aspx");
        Assert.Contains("申请成功", await b.Post("btn_Apply", new() { [radio] = "rbn_Levelid" }));
        await b.Get(T + "Tra_Service_Apply.aspx");
        Assert.Contains("请不要重复申请", await b.Post("btn_Apply", new() { [radio] = "rbn_Levelid" }));
        Assert.Equal(1L, Db.Scalar("Select Count(*) From bst_Train_ServiceApply Where Traid=" + traid));

        // the back office grants the level (setup); the video pages then open
        Db.Rows("Update bst_Train_Account Set UserSetting='11,12,13,14,15,16,17' Where Traid=" + traid);
        await Login(b, T.Trim('/'), user, "pass123");
        await b.Get(T + "Tra_Video_Upload.aspx");
        Assert.Contains("视频上传成功", await b.Post("btn_Submit", new() { ["txt_VideoUrl"] = "v.flv", ["txt_PhotoUrl"] = "v.jpg" }));
        Assert.Contains("v.flv", Text(await b.Get(T + "Tra_Video_Manage.aspx")));
        Assert.Contains("请先删除您的视频", await b.Get(T + "Tra_Video_Record.aspx?Action=Save&Flvname=r.flv"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task School_registers_logs_in_and_keeps_its_account(bool city)
    {
        var (b, user, camid, C) = await School(city);
        Assert.EndsWith(C + "UserCenter.aspx", b.Url.AbsolutePath);
        Assert.Contains(user, Text(b.Html));
        await b.Get(C + "Cam_Account_Basic.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_SchoolName"] = user + "学院", ["hid_LocusCity"] = "1101" }));
        await b.Get(C + "Cam_Account_Logo.aspx");
        Assert.Contains("保存成功", await b.Post("btn_Submit", new() { ["txt_LogoUrl"] = "logo.gif" }));
        Assert.Equal(new object[] { user + "学院", "logo.gif" }, Db.Rows("Select SchoolName, LogoUrl From bst_Campus_Account Where Camid=" + camid)[0]);
        Assert.Contains(user, Text(await b.Get(C + "Cam_Account_Service.aspx")));

        await b.Get(C + "Cam_Service_Apply.aspx");
        var radio = Field(b, "rbn_Levelid");
        Assert.Contains("申请成功", await b.Post("btn_Apply", new() { [radio] = "rbn_Levelid" }));
        await b.Get(C + "Cam_Service_Apply.aspx");
        Assert.Contains("请不要重复申请", await b.Post("btn_Apply", new() { [radio] = "rbn_Levelid" }));

        await b.Get(C + "Cam_Account_Password.aspx");
        Assert.Contains("旧密码不正确", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "wrong1", ["txt_Password"] = "new123", ["txt_Password2"] = "new123" }));
        Assert.Contains("密码修改成功", await b.Post("btn_Submit", new() { ["txt_oldPassword"] = "pass123", ["txt_Password"] = "new123", ["txt_Password2"] = "new123" }));
        await b.Get(C + "Logout.aspx");
        Assert.Contains("登录失败", await Login(b, C.Trim('/'), user, "pass123"));
        await Login(b, C.Trim('/'), user, "new123");
        Assert.EndsWith(C + "UserCenter.aspx", b.Url.AbsolutePath);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Campus_news_and_students_show_in_browse_pages_and_searches(bool city)
    {
        var (b, user, camid, C) = await School(city);
        string news = user + "新闻", student = user + "学生";
        await b.Get(C + "Cam_Info_Publish.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Title"] = news + "草稿", ["txt_Content"] = "宣讲会" }));
        var nid = Id("Select Mid From bst_Campus_Information Where Title=@n", news + "草稿");
        await b.Get(C + "Cam_Info_Update.aspx?Mid=" + nid);
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Title"] = news }));

        var form = new Dictionary<string, string>
        {
            ["txt_Realname"] = student, ["txt_Specialty"] = "计算机", ["hid_HomePlaceCity"] = "1101", ["hid_WishJob"] = "1101",
            ["hid_WishWorkPlaceCity"] = "1101", ["txt_OnJobDate"] = "2027-07", ["txt_GradeDesc"] = "优", ["txt_WorkDesc"] = "实习",
            ["txt_SkillDesc"] = "Java", ["txt_CertDesc"] = "四级", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "s@x.com",
            ["txt_Postcode"] = "100000", ["txt_Address"] = "海淀路1号"
        };
        await b.Get(C + "Cam_Student_Publish.aspx");
        Assert.Contains("保存失败", await b.Post("btn_Submit", form));   // no sex chosen
        form["rbn_Sex"] = "False";
        Assert.Contains("操作成功", await b.Post("btn_Submit", form));
        var sid = Id("Select Mid From bst_Campus_Student Where Realname=@n", student);
        Assert.Equal(19, Convert.ToInt32(Db.Scalar("Select StudentNum From bst_Campus_Account Where Camid=" + camid)));
        await b.Get(C + "Cam_Student_Update.aspx?Mid=" + sid);
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_Specialty"] = "软件工程", ["hid_HomePlaceCity"] = "1101", ["hid_WishJob"] = "1101", ["hid_WishWorkPlaceCity"] = "1101" }));
        Assert.Equal("软件工程", Db.Scalar("Select Specialty From bst_Campus_Student Where Mid=" + sid));
        Assert.Contains(news, Text(await b.Get(C + "Cam_Info.aspx")));
        Assert.Contains(student, Text(await b.Get(C + "Cam_Student.aspx")));

        var v = await Visitor(city);
        foreach (var (page, shown) in new[] {
            ("Index.aspx", news), ("Index.aspx", student), ("Info_List.aspx", news), ("Info_Search.aspx?Key=" + news, news),
            ("School_Search.aspx?Key=" + user, user + "大学"), ("Student.aspx", student), ("Browse/InfoList.aspx?Camid=" + camid, news),
            ($"Browse/InfoDetail.aspx?Camid={camid}&Mid={nid}", "宣讲会"), ("Browse/StudentList.aspx?Camid=" + camid, student),
            ($"Browse/StudentDetail.aspx?Camid={camid}&Mid={sid}", "软件工程"), ("Browse/Index.aspx?Camid=" + camid, user + "大学") })
            Assert.Contains(shown, Text(await v.Get(C + page)));
        Assert.DoesNotContain(news + "草稿", Text(await v.Get(C + "Info_List.aspx")));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Campus_job_search_finds_a_job_a_company_published(bool city)
    {
        var b = await Visitor(city);
        string user = Unique("co"), job = user + "校招", Co = city ? "/c_Company/" : "/Company/";
        await Register(b, Co.Trim('/'), user, "txt_CompanyName", user + "公司");
        await b.Get(Co + "Com_Department.aspx");
        await b.Post("btn_Submit", new() { ["txt_DeName"] = "人事部", ["txt_Linkman"] = "Wang", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "d@x.com" });
        await b.Get(Co + "Com_Job_Publish.aspx");
        Assert.Contains("职位发布成功", await b.Post("btn_Submit", new()
        {
            ["txt_JobName"] = job, ["rbn_JobProperty"] = "4", ["txt_Mans"] = "3", ["txt_ValidityDays"] = "30", ["hid_JobType"] = "1001-1101",
            ["hid_WorkPlace"] = "1001-1101", ["txt_JobDesc"] = "应届生", ["txt_Linkman"] = "Wang", ["txt_Phone"] = "010-1234567", ["txt_Email"] = "j@x.com", ["txt_PostCode"] = "100000", ["txt_Address"] = "海淀路1号"
        }));

        var v = await Visitor(city);
        string C = city ? "/c_Campus/" : "/Campus/";
        Assert.Contains(job, Text(await v.Get(C + "JobSearch_Result.aspx?Key=" + job)));
        Assert.Contains(job, Text(await v.Get(C + "JobSearch.aspx")));
        Assert.Contains(job, Text(await v.Get(C + "JobSearch_List.aspx")));
        Assert.DoesNotContain(job, Text(await v.Get(C + "JobSearch_Result.aspx?Key=" + job + "x")));
    }
}
