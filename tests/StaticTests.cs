// Static pages: the job, company and resume pages that Components/*DB Build_Html* write under Html/ from the
// templates of Public/ (c_Public/ on the city site), with the parts they frame from Controls/Template
// (C_Controls/Template) and the visits Public/ReadClick.aspx counts; on the main site and on the city site.
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class StaticTests
{
    public record Site(string? Host, string Com) { public bool City => Host != null; }
    public static readonly TheoryData<Site> Sites = new() { new(null, "/Company/"), new("city1.localhost", "/c_Company/") };
    static long Count(string sql, params (string, object)[] p) => Convert.ToInt64(Db.Scalar(sql, p));

    // The page with its frames and scripts loaded as a browser loads them (same cookies): the texts of all, page first
    static async Task<string> Parts(Browser b)
    {
        var (page, url) = (b.Html, b.Url);
        var text = Text(page);
        foreach (Match m in Regex.Matches(page, @"<(?:iframe|script) src=""([^""]+)"""))
            text += "\n" + Text(await b.Get(new Uri(url, HttpUtility.HtmlDecode(m.Groups[1].Value)).ToString()));
        (b.Html, b.Url) = (page, url);
        return text;
    }

    // setup: a paying company of the site (contacts shown, templates allowed, resume downloads left) with two open jobs
    static (int Comid, string User, string[] Jobs) Company(Site s)
    {
        var user = Unique("k1");
        Db.Rows("Insert Into bst_Company_Account (Username,Password,Email,Subid,CompanyName,CompanyMemo,Address,LocusArea,LocusCity,Linkman,Phone,PhoneKeep,UserLevel,UserSetting,BeginDate,EndDate,JobNum,ResumeNum,Templateid,RegDate,UpdateDate) " +
            "Values (@u,Upper(Md5('pass99')),Concat(@u,'@example.com'),@s,Concat('公司',@u),'软件','一路1号',1001,1101,'王经理','010-5550123',1,2,'21,22,23',Now()-Interval 1 Day,Now()+Interval 30 Day,5,5,0,Now(),Now())", ("@u", user), ("@s", s.City ? 1 : 0));
        var comid = Convert.ToInt32(Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", user)));
        foreach (var n in new[] { 1, 2 })
            Db.Rows("Insert Into bst_Company_Job (Comid,Username,JobName,ValidityDays,WorkPlace,Linkman,Phone,PhoneKeep,JobFlag,VisitNum,SendNum,MinAge,MaxAge,CreateDate,UpdateDate) " +
                "Values (@c,@u,Concat('职',@n,@u),30,'1001-1101|','李主管',Concat('010-555000',@n),1,1,0,0,20,40,Now(),Now() - Interval @n Minute)", ("@c", comid), ("@u", user), ("@n", n));
        return (comid, user, ["职1" + user, "职2" + user]);
    }

    // The home page's company login, then the user center's menu link to page
    static async Task CompanyMenu(Browser b, string user, string page)
    {
        await b.Get("/");
        await b.Follow("Company/Login\\.aspx$");
        await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass99" });
        await b.Follow("^" + page + "$");
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Job_and_company_pages_show_contacts_jobs_and_visits_in_both_templates(Site s)
    {
        var (comid, user, jobs) = Company(s);
        Db.Rows("Update bst_Company_Account Set VideoFlag=1,VideoUrl='v1.flv',VideoState=1,VideoDate=Now(),VideoDays=30 Where Comid=@c", ("@c", comid));   // an open company video
        var c = new Browser(s.Host);
        await CompanyMenu(c, user, "Com_Account_Basic.aspx");
        Assert.Contains("保存成功", await c.Post("btn_Submit"));   // saving writes the company's and its jobs' pages
        var v = new Browser(s.Host);   // a visitor: the contact needs a login
        await v.Get("/");
        await v.Follow(jobs[0]);
        Assert.StartsWith("/Html/JobDetail/", v.Url.AbsolutePath);
        var page = await Parts(v);
        Assert.Contains("登录后查看联系方式", page);
        Assert.DoesNotContain("010-5550001", page);
        Assert.Equal(1L, Count("Select VisitNum From bst_Company_Job Where JobName=@n", ("@n", jobs[0])));
        var (p, _, _) = await PersonTests.Register(s.City);   // a person sees it, and the job's count of visits
        foreach (var template in new[] { "0", "2" })
        {
            if (template == "2")
            {
                await CompanyMenu(c, user, "Com_Template.aspx");
                Assert.Contains("保存成功", await c.Post("btn_Submit", new() { ["rbn_Template"] = "2" }));
            }
            await p.Get("/");
            await p.Follow(jobs[0]);
            var visits = Count("Select VisitNum From bst_Company_Job Where JobName=@n", ("@n", jobs[0]));
            page = await Parts(p);
            Assert.Contains("联系电话：010-5550001", page);
            Assert.Matches(jobs[0] + ".*?浏览 " + visits, page);
            Assert.Equal(visits + 1, Count("Select VisitNum From bst_Company_Job Where JobName=@n", ("@n", jobs[0])));
            await p.Follow($"Company/{comid}\\.html");   // the company's page: its jobs, newest jobs, contact
            Assert.Contains(template == "2" ? "Company_JobList2.aspx" : "Company_JobList.aspx", p.Html);
            Assert.Equal(2, Regex.Matches(p.Html, "FlashVars[ =](value=)?'vcastr_file=../UploadFiles/Company/VideoFile/v1.flv&").Count);   // the player's object and embed both name the video
            page = await Parts(p);
            Assert.Equal(2, Regex.Matches(page, jobs[1]).Count);
            Assert.Contains("联系电话：010-5550123", page);
        }
        Assert.Equal(2L, Count("Select VisitNum From bst_Company_Account Where Comid=@c", ("@c", comid)));
    }

    [Theory, MemberData(nameof(Sites))]
    public async Task Resume_page_shows_the_contact_to_a_company_after_its_download(Site s)
    {
        var (b, user, perid) = await PersonTests.Register(s.City);
        var resid = await PersonTests.CreateResume(b, user, "简历" + user);   // writes the resume's page
        var (comid, com, _) = Company(s);
        Db.Rows("Insert Into bst_Company_ResumeFavorite (Comid,Username,Perid,Resid,UpdateDate) Values (@c,@u,@p,@r,Now())", ("@c", comid), ("@u", com), ("@p", perid), ("@r", resid));   // setup
        var c = new Browser(s.Host);
        await CompanyMenu(c, com, "Com_Resume_Favorite.aspx");
        await c.Follow($"Html/Resume/{resid}\\.html");
        var resume = c.Url;
        var page = await Parts(c);
        Assert.DoesNotContain(user + "@example.com", page);
        Assert.Equal(1L, Count("Select Count(*) From bst_Person_ViewList Where Comid=@c And Resid=@r", ("@c", comid), ("@r", resid)));
        await c.Get(new Uri(c.Url, HttpUtility.HtmlDecode(Regex.Match(c.Html, @"src=""([^""]*Resume_CnContact[^""]*)""").Groups[1].Value)).ToString());
        Assert.Contains(user + "@example.com", Text(await c.Post("img_Download")));
        Assert.Equal(4L, Count("Select ResumeNum From bst_Company_Account Where Comid=@c", ("@c", comid)));
        await c.Get(resume.ToString());   // back to the resume's page: the contact stays
        Assert.Contains(user + "@example.com", await Parts(c));
    }
}
