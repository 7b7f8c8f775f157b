// B9–B15 job seeker, part 2: apply (mail to the company), favourites, applied list, invitations and
// letters, resume sent out by mail, job agent and saved searches, priority recommendation, showcase,
// tell a friend, part-time work, video resume; each on the main site and on the city site (c_* pages).
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class ApplyTests
{
    public record Site(string? Host, string Per, string Res, string Pub, int Subid);
    public static readonly TheoryData<Site> Sites = new()
        { new(null, "/Person/", "/Resume/", "/Public/", 0), new("city1.localhost", "/c_Person/", "/c_Resume/", "/c_Public/", 1) };
    static string Text(string html) => HttpUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", ""));
    static string MailTo(string address) => string.Join("\n", Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "../../../../.run"), "*.eml", SearchOption.AllDirectories)
        .Select(File.ReadAllText).Where(m => m.Contains("To: <" + address + ">")));
    static long Count(string sql, params (string, object)[] p) => Convert.ToInt64(Db.Scalar(sql, p));

    // A person registered and logged in through the site, with one resume made on the create page;
    // the back office's approval and the finished resume sections are set in the database
    static async Task<(Browser B, int Perid, int Resid, string User)> Person(Site s)
    {
        var b = new Browser(s.Host);
        if (s.Host != null) await b.Get("/");
        var user = Unique("ap");
        await b.Get(s.Res + "Register.aspx");
        await b.Post("img_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass99", ["txt_Password2"] = "pass99",
            ["txt_Email"] = user + "@example.com", ["chk_Agree"] = "on" });
        await b.Get(s.Res + "Res_Create_Resume.aspx");
        await b.Post("btn_Submit", new() { ["txt_ResumeName"] = "简历" + user, ["rbn_LanguageSign"] = "1", ["rbn_VisitState"] = "1" });
        var perid = Convert.ToInt32(Db.Scalar("Select Perid From bst_Person_Account Where Username=@u", ("@u", user)));
        var resid = Convert.ToInt32(Db.Scalar("Select Resid From bst_Person_Resume Where Perid=@p", ("@p", perid)));
        Db.Rows("Update bst_Person_Resume Set Flag=1,StateBasic=1,StateWishJob=1,DefaultSign=1 Where Resid=@r", ("@r", resid));
        Db.Rows("Update bst_Person_Basic Set Realname=@n,Sex=1,BirthDate='1990-01-01',Degree=5 Where Perid=@p", ("@n", "张" + user), ("@p", perid));
        return (b, perid, resid, user);
    }

    // A company of the site with two open jobs that mail each application (the company's own pages belong to area C)
    static (int Comid, string Email, int[] Jobs) Company(Site s)
    {
        var user = Unique("ac");
        Db.Rows("Insert Into bst_Company_Account (Username,Password,Email,Subid,CompanyName,UserLevel,JobNum,ResumeNum,RegDate,AutoReplySubject,AutoReplyBody) " +
            "Values (@u,Upper(Md5('pass99')),Concat(@u,'@example.com'),@s,Concat('公司',@u),1,0,0,Now(),'{AppName}: {JobName}','{CompanyName} 已收到')", ("@u", user), ("@s", s.Subid));
        var comid = Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", user)));
        foreach (var n in new[] { 1, 2 })
            Db.Rows("Insert Into bst_Company_Job (Comid,Username,JobName,ValidityDays,WorkPlace,AcceptMail,AutoReply,JobFlag,SendNum,VisitNum,MinAge,MaxAge,CreateDate,UpdateDate) " +
                "Values (@c,@u,Concat('职位',@u,'_',@n),30,'1001-1101|',1,@n-1,1,0,0,20,40,Now(),Now())", ("@c", comid), ("@u", user), ("@n", n));
        var jobs = Db.Rows("Select Jobid From bst_Company_Job Where Comid=@c Order By Jobid", ("@c", comid)).Select(r => Convert.ToInt32(r[0])).ToArray();
        return (comid, user + "@example.com", jobs);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Apply_mails_the_resume_to_the_company_and_lists_the_application(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        var (comid, email, jobs) = Company(s);
        await b.Get(s.Res + $"Res_ToApply.aspx?Jobid={jobs[0]},{jobs[1]}");
        Assert.Contains("请选择职位", await b.Post("btn_Apply"));
        await b.Get(s.Res + $"Res_ToApply.aspx?Jobid={jobs[0]},{jobs[1]}");
        var job2 = Regex.Match(b.Html, @"职位\w+_2.*?name=""([^""]+chk_Jobid)""", RegexOptions.Singleline).Groups[1].Value;
        Assert.Contains("职位申请成功", await b.Post("btn_Apply", new() { [job2] = "on", ["chk_Letter"] = "on", ["txt_Letter"] = "我的求职信" }));
        Assert.Equal(1L, Count("Select Count(*) From bst_Company_ResumeAccept Where Comid=@c And Jobid=@j And Perid=@p And Resid=@r", ("@c", comid), ("@j", jobs[1]), ("@p", perid), ("@r", resid)));
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_JobApply Where Perid=@p", ("@p", perid)));
        Assert.Equal(1L, Count("Select SendNum From bst_Company_Job Where Jobid=@j", ("@j", jobs[1])));
        var mail = MailTo(email);
        Assert.Contains("收到应聘简历", mail);
        Assert.Contains("我的求职信", mail);
        Assert.Contains("已收到", MailTo(user + "@example.com"));  // the job's automatic reply to the applicant
        // a second application within 24 hours is not counted again
        await b.Get(s.Res + $"Res_ToApply.aspx?Jobid={jobs[1]}");
        await b.Post("btn_Apply", new() { [Regex.Match(b.Html, @"name=""([^""]+chk_Jobid)""").Groups[1].Value] = "on" });
        Assert.Equal(1L, Count("Select SendNum From bst_Company_Job Where Jobid=@j", ("@j", jobs[1])));
        // a resume the back office has not approved is recorded but not mailed
        Db.Rows("Update bst_Person_Resume Set Flag=0 Where Resid=@r", ("@r", resid));
        await b.Get(s.Res + $"Res_ToApply.aspx?Jobid={jobs[0]}");
        await b.Post("btn_Apply", new() { [Regex.Match(b.Html, @"name=""([^""]+chk_Jobid)""").Groups[1].Value] = "on" });
        Assert.Equal(1L, Count("Select Count(*) From bst_Company_ResumeAccept Where Jobid=@j And Perid=@p", ("@j", jobs[0]), ("@p", perid)));
        Assert.DoesNotContain(Db.Scalar("Select JobName From bst_Company_Job Where Jobid=@j", ("@j", jobs[0])) + " 收到应聘简历", MailTo(email));
        var list = Text(await b.Get(s.Res + "Res_Job_AppList.aspx"));
        Assert.Contains("已申请职位 2 个", list);
        Assert.Contains((string)Db.Scalar("Select JobName From bst_Company_Job Where Jobid=@j", ("@j", jobs[1]))!, list);
        await b.Post("btn_Delete", new() { ["lit_Apply$ctl00$chk_Mid"] = "on" });
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_JobApply Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Favourites_keep_one_row_a_job_and_can_be_deleted(Site s)
    {
        var (b, perid, _, _) = await Person(s);
        var (_, _, jobs) = Company(s);
        Assert.Contains("收藏成功", await b.Get(s.Res + $"Res_ToFavorite.aspx?Jobid={jobs[0]},{jobs[1]},x"));
        await b.Get(s.Res + $"Res_ToFavorite.aspx?Jobid={jobs[0]}");
        Assert.Contains("请选择要收藏的职位", await b.Get(s.Res + "Res_ToFavorite.aspx?Jobid="));
        Assert.Equal(2L, Count("Select Count(*) From bst_Person_Favorite Where Perid=@p", ("@p", perid)));
        Assert.Contains("现收藏职位 2 个", Text(await b.Get(s.Res + "Res_Job_Favorite.aspx")));
        await b.Post("btn_Delete", new() { ["lit_Favorite$ctl00$chk_Mid"] = "on" });
        Assert.Contains("现收藏职位 1 个", Text(b.Html));
        await b.Post("btn_Apply", new() { ["lit_Favorite$ctl00$chk_Mid"] = "on" });
        Assert.Contains("Res_ToApply.aspx", b.Url.AbsolutePath);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Letters_are_added_edited_deleted_and_limited_to_five(Site s)
    {
        var (b, perid, _, _) = await Person(s);
        foreach (var n in new[] { "信一", "信二" })
        {
            await b.Get(s.Res + "Res_Letter_Index.aspx");
            await b.Post("btn_Submit", new() { ["txt_LetterName"] = n, ["txt_LetterDesc"] = n + "内容" });
        }
        var mids = Db.Rows("Select Mid From bst_Person_Letter Where Perid=@p Order By Mid", ("@p", perid)).Select(r => r[0].ToString()).ToList();
        Assert.Equal(2, mids.Count);
        Assert.Contains("信二内容", Text(b.Html));
        await b.Get(s.Res + $"Res_Letter_Index.aspx?Action=update&Mid={mids[0]}");
        await b.Post("btn_Update", new() { ["txt_LetterName"] = "信一改" });
        Assert.Equal("信一改", Db.Scalar("Select LetterName From bst_Person_Letter Where Mid=@m", ("@m", mids[0])));
        await b.Get(s.Res + $"Res_Letter_Index.aspx?Action=delete&Mid={mids[1]}");
        Assert.Equal(1L, Count("Select LetterNum From bst_Person_Account Where Perid=@p", ("@p", perid)));
        Db.Rows("Update bst_Person_Account Set LetterNum=5 Where Perid=@p", ("@p", perid));
        await b.Get(s.Res + "Res_Letter_Index.aspx");
        Assert.Contains("不能创建新的求职信", await b.Post("btn_Submit", new() { ["txt_LetterName"] = "信六", ["txt_LetterDesc"] = "x" }));
        // a letter is offered on the apply page
        await b.Get(s.Res + "Res_ToApply.aspx?Jobid=" + Company(s).Jobs[0]);
        Assert.Contains("信一改", b.Html);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Invitations_are_listed_read_once_and_deleted(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        var (comid, email, jobs) = Company(s);
        Db.Rows("Insert Into bst_Person_Interview (Perid,Username,Resid,Comid,Jobid,InterviewDate,ChatAddr,ChatPhone,ChatDesc,VisitSign,UpdateDate) " +
            "Values (@p,@u,@r,@c,@j,'2027-01-05','一号楼','010-1','请带简历',0,Now())", ("@p", perid), ("@u", user), ("@r", resid), ("@c", comid), ("@j", jobs[0]));
        var mid = Db.Scalar("Select Mid From bst_Person_Interview Where Perid=@p", ("@p", perid))!;
        Assert.Contains($"Res_Job_ReadInvite.aspx?Mid={mid}", await b.Get(s.Res + "Res_Job_Invite.aspx"));
        var page = Text(await b.Get(s.Res + $"Res_Job_ReadInvite.aspx?Mid={mid}"));
        Assert.Contains("一号楼", page);
        Assert.Contains("请带简历", page);
        Assert.Equal(1L, Count("Select VisitSign From bst_Person_Interview Where Mid=@m", ("@m", mid)));
        Assert.Contains("没有找到该信息", await b.Get(s.Res + "Res_Job_ReadInvite.aspx?Mid=0"));
        await b.Get(s.Res + "Res_Job_Invite.aspx");
        await b.Post("btn_Delete", new() { ["lit_Interview$ctl00$chk_Mid"] = "on" });
        Assert.Equal(0L, Count("Select Count(*) From bst_Person_Interview Where Perid=@p", ("@p", perid)));
        // companies that viewed the resume
        Db.Rows("Insert Into bst_Person_ViewList (Perid,Username,Resid,Comid,VisitNum,VisitDate) Values (@p,@u,@r,@c,2,Now())", ("@p", perid), ("@u", user), ("@r", resid), ("@c", comid));
        Assert.Contains("公司" + email.Split('@')[0], Text(await b.Get(s.Res + "Res_Job_ResumeList.aspx")));
        await b.Post("btn_Delete", new() { ["lit_ViewList$ctl00$chk_Mid"] = "on" });
        Assert.Equal(0L, Count("Select Count(*) From bst_Person_ViewList Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Resume_is_sent_out_by_mail(Site s)
    {
        var (b, _, resid, user) = await Person(s);
        var to = Unique("hr") + "@example.org";
        // an unfinished resume cannot be chosen
        Db.Rows("Update bst_Person_Resume Set StateBasic=0 Where Resid=@r", ("@r", resid));
        await b.Get(s.Res + "Res_Resume_OutSend.aspx");
        Assert.Contains("请选择简历", await b.Post("btn_Send", new() { ["txt_AcceptMail"] = to, ["txt_Subject"] = "x" }));
        Db.Rows("Update bst_Person_Resume Set StateBasic=1 Where Resid=@r", ("@r", resid));
        await b.Get(s.Res + "Res_Resume_OutSend.aspx");
        Assert.Contains("简历发送成功", await b.Post("btn_Send", new() { ["txt_AcceptMail"] = to, ["txt_Subject"] = "应聘" + user, ["chk_Letter"] = "on", ["txt_Letter"] = "您好" }));
        var mail = MailTo(to);
        Assert.Contains("简历" + user, mail);
        Assert.Contains("您好", mail);
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Saved_searches_and_job_agent(Site s)
    {
        var (b, perid, _, _) = await Person(s);
        await b.Get(s.Per + "Per_Searcher_Add.aspx");
        Assert.Contains("请输入接收邮件地址", await b.Post("btn_Submit", new() { ["txt_SearchName"] = "搜一", ["hid_JobTypeSub"] = "1001", ["hid_WorkPlaceCity"] = "1001", ["rbn_AgentFlag"] = "1" }));
        foreach (var (n, agent) in new[] { ("搜一", "1"), ("搜二", "0") })
        {
            await b.Get(s.Per + "Per_Searcher_Add.aspx");
            await b.Post("btn_Submit", new() { ["txt_SearchName"] = n, ["hid_JobTypeSub"] = "1001", ["hid_WorkPlaceCity"] = "1001", ["rbn_AgentFlag"] = agent, ["txt_AcceptMail"] = "me@example.com", ["txt_Key"] = "工程师" });
        }
        var mids = Db.Rows("Select Mid From bst_Person_Searcher Where Perid=@p Order By Mid", ("@p", perid)).Select(r => r[0].ToString()).ToList();
        Assert.Equal(2L, Count("Select SearcherNum From bst_Person_Account Where Perid=@p", ("@p", perid)));
        Assert.Contains("搜二", Text(b.Html));
        await b.Get(s.Per + $"Per_Searcher_Update.aspx?Mid={mids[1]}");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["txt_SearchName"] = "搜二改" }));
        await b.Get(s.Per + $"Per_JobAgent_Bespeak.aspx?Mid={mids[1]}");
        Assert.Contains("职位订阅成功", await b.Post("btn_Submit", new() { ["rbn_AgentFlag"] = "1", ["txt_AcceptMail"] = "agent@example.com" }));
        Assert.Equal(new object[] { "搜二改", (sbyte)1, "agent@example.com" }, Db.Rows("Select SearchName,AgentFlag,AcceptMail From bst_Person_Searcher Where Mid=@m", ("@m", mids[1])).Single());
        await b.Get(s.Per + "Per_JobAgent.aspx");
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_Searcher$ctl00$btn_Quit" });
        Assert.Equal(0L, Count("Select AgentFlag From bst_Person_Searcher Where Mid=@m", ("@m", mids[0])));
        await b.Get(s.Per + "Per_Searcher.aspx");
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_Searcher$ctl00$btn_Delete" });
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_Searcher Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Priority_recommendation_showcase_and_tell_a_friend(Site s)
    {
        var (b, perid, _, _) = await Person(s);
        await b.Get(s.Per + "Per_Advance_Add.aspx");
        Assert.Contains("操作成功", await b.Post("btn_Submit", new() { ["hid_WishTrade"] = "1|", ["hid_WishJob"] = "1001-1101|", ["hid_WishWorkPlace"] = "1001-1101|",
            ["txt_WishPay"] = "20000", ["txt_EduDesc"] = "北大", ["txt_WorkDesc"] = "十年", ["txt_Achievement"] = "多项", ["txt_Appraise"] = "踏实" }));
        var advid = Db.Scalar("Select Advid From bst_Person_Advance Where Perid=@p And Flag=0", ("@p", perid));
        Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, $"../../../../src/Html/AdvancePerson/{advid}.html")));
        Assert.Contains("未通过网站审核", await b.Get(s.Per + "Per_Advance.aspx"));
        Assert.Contains("已经存在", await b.Get(s.Per + "Per_Advance_Add.aspx"));

        await b.Get(s.Per + "Per_Showme_Add.aspx");
        Assert.Contains("请等待审核", await b.Post("btn_Submit", new() { ["txt_ShowmeAds"] = "我很能干", ["ddl_Showmeid"] = "2" }));
        Assert.Equal(new object[] { (sbyte)0, "我很能干", 2 }, Db.Rows("Select ShowmeFlag,ShowmeAds,Showmeid From bst_Person_Basic Where Perid=@p", ("@p", perid)).Single());

        var (comid, _, jobs) = Company(s);
        var friend = Unique("fr") + "@example.net";
        await b.Get(s.Per + "Per_ToFriend.aspx?Comid=0&Jobid=0");
        Assert.EndsWith("Error.aspx", b.Url.AbsolutePath);
        await b.Get(s.Per + $"Per_ToFriend.aspx?Comid={comid}&Jobid={jobs[0]}");
        Assert.Contains("发送成功", await b.Post("btn_Send", new() { ["txt_Email"] = friend, ["txt_Subject"] = "好职位" }));
        Assert.Contains("_1", MailTo(friend));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Part_time_offers_are_published_listed_and_deleted(Site s)
    {
        var (b, perid, _, user) = await Person(s);
        var city = new Browser("city1.localhost");
        await city.Get("/");
        await city.Get("/c_Person/Login.aspx");
        await city.Post("img_Login", new() { ["txt_Username"] = user, ["txt_Password"] = "pass99" });
        foreach (var n in new[] { "兼职一", "兼职二" })
        {
            await city.Get("/c_Person/Per_Plurality_Publish.aspx");
            Assert.Contains("操作成功", await city.Post("btn_Submit", new() { ["txt_JobName"] = n, ["ddl_WorkPlaceArea"] = "1001", ["hid_WorkPlaceCity"] = "1101",
                ["txt_MyDesc"] = "周末", ["txt_Linkman"] = "张", ["txt_Phone"] = "13800000000", ["txt_Email"] = "p@example.com", ["rbn_JobProperty"] = "1" }));
        }
        Assert.Equal("面议", Db.Scalar("Select Treatment From bst_Person_Plurality Where Perid=@p Limit 1", ("@p", perid)));
        Assert.Contains("职位：2 条", Text(await b.Get(s.Per + "Per_Plurality_Manage.aspx")));
        await b.Post(null, new() { ["__EVENTTARGET"] = "lit_JobList$ctl00$lbn_Delete" });
        Assert.Contains("职位：1 条", Text(b.Html));
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_Plurality Where Perid=@p", ("@p", perid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Video_resume_is_uploaded_listed_and_deleted(Site s)
    {
        var (b, perid, resid, user) = await Person(s);
        async Task<string> Upload(string ext, string path, string name, byte[] data)
        {
            await b.Get(s.Pub + $"UpLoadFile.aspx?FormName=Form1&EditName=x&ExtName={ext}&UpPath={path}");
            await b.Post("btn_Submit", file: ("UploadFile", name, data));
            return Regex.Match(b.Html, @"\.value='([^']*)'").Groups[1].Value;
        }
        Assert.Equal("", await Upload("flv", "Person_Video", "me.avi", [1, 2]));
        Assert.Contains("只能上传FLV文件", b.Html);
        var video = await Upload("flv", "Person_Video", "me.flv", "FLV\u0001\u0005"u8.ToArray());
        var photo = await Upload("jpg", "Person_VideoPhoto", "me.jpg", [0xFF, 0xD8, 0xFF, 0xE0]);
        var dir = Path.Combine(AppContext.BaseDirectory, "../../../../src/UpLoadFiles/Person/");
        Assert.True(File.Exists(dir + "VideoFile/" + video) && File.Exists(dir + "VideoPhotoFile/" + photo));
        await b.Get(s.Res + "Res_Video_Upload.aspx");
        Assert.Contains("上传成功", await b.Post("btn_Submit", new() { ["txt_VideoUrl"] = video, ["txt_PhotoUrl"] = photo }));
        var page = await b.Get(s.Res + "Res_Video_Resume.aspx");
        Assert.Contains(video, page);
        Assert.Contains("VideoPhotoFile/" + photo, page);
        Assert.Contains("没有通过网站审核", page);
        Assert.Contains("请先删除您的视频简历", await b.Get(s.Res + "Res_Video_Upload.aspx"));
        Assert.Contains("没有录制成功", await b.Get(s.Res + "Res_Video_Record.aspx?Action=save&Flvname=none"));  // the video server wrote no recording
        await b.Get(s.Res + "Res_Video_UpPhoto.aspx");
        await b.Post("btn_Submit", new() { ["txt_PhotoUrl"] = photo });
        Assert.Equal(photo, Db.Scalar("Select VideoPhotoUrl From bst_Person_Basic Where Perid=@p", ("@p", perid)));
        await b.Get(s.Res + "Res_Video_Resume.aspx");
        Assert.Contains("删除成功", await b.Post("btn_Delete"));
        Assert.False(File.Exists(dir + "VideoFile/" + video));
        Assert.Equal("", Db.Scalar("Select IfNull(VideoUrl,'') From bst_Person_Basic Where Perid=@p", ("@p", perid)));

        // video interview: apply, then the company's invitation is listed and read
        var (comid, _, jobs) = Company(s);
        await b.Get(s.Res + $"Res_ToVideo.aspx?Jobid={jobs[1]}");
        Assert.Contains("视频面试申请成功", await b.Post("btn_Apply", new() { [Regex.Match(b.Html, @"name=""([^""]+chk_Jobid)""").Groups[1].Value] = "on" }));
        Assert.Equal(1L, Count("Select Count(*) From bst_Company_VideoAccept Where Jobid=@j And Perid=@p", ("@j", jobs[1]), ("@p", perid)));
        Db.Rows("Insert Into bst_Video_Room (Comid,Username,Jobid,Type,Typeid,RoomName,Password,BeginTime,EndTime,Flag,UpdateDate) Values (@c,'c',@j,'1',0,'面试间','123',Now(),Date_Add(Now(),Interval 1 Day),1,Now())", ("@c", comid), ("@j", jobs[1]));
        Db.Rows("Insert Into bst_Person_VideoInterview (Perid,Username,Resid,Comid,Roomid,Jobid,ChatDesc,VisitSign,UpdateDate) Values (@p,@u,@r,@c,(Select Max(Mid) From bst_Video_Room Where Comid=@c),@j,'准时',0,Now())",
            ("@p", perid), ("@u", user), ("@r", resid), ("@c", comid), ("@j", jobs[1]));
        var mid = Db.Scalar("Select Mid From bst_Person_VideoInterview Where Perid=@p", ("@p", perid));
        Assert.Contains($"Res_Video_ReadInvite.aspx?Mid={mid}", await b.Get(s.Res + "Res_Video_Invite.aspx"));
        Assert.Contains("面试间", await b.Get(s.Res + $"Res_Video_ReadInvite.aspx?Mid={mid}"));
        Assert.Equal(1L, Count("Select VisitSign From bst_Person_VideoInterview Where Mid=@m", ("@m", mid!)));
    }
}
