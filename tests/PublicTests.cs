// Public utilities (get password, upload, user agreement, error page, ReadClick), about pages and
// feedback, the company's map page, and the shared header, footer and login boxes, on the main site
// and on the city site (c_Public/, C_About/, C_Controls/).
using System.Text.RegularExpressions;
using System.Web;
using Xunit;
using static Helpers;

public class PublicTests
{
    /// <summary>
    /// The public utility pages sit under c_Public on the city site and under Public on the main
    /// site, so each theory runs the same steps against both folders.
    /// </summary>
    static string Pub(bool city) => city ? "/c_Public/" : "/Public/";
    /// <summary>
    /// This is the same switch for the about pages: C_About on the city site, About on the main
    /// site.
    /// </summary>
    static string About(bool city) => city ? "/C_About/" : "/About/";

    /// <summary>
    /// Each theory starts here. It builds a browser for the chosen host and loads the home page
    /// before any other request, so later requests run in a session that the home page has already
    /// set up.
    /// </summary>
    static async Task<Browser> Open(bool city)
    {
        var b = new Browser(city ? "city1.localhost" : null);
        await b.Get(city ? "/" : "/Index.aspx");  // the city home sets the session's Subid that every c_* page reads
        return b;
    }

    /// <summary>
    /// Returns the first mail sent to the address, or null. The get-password test applies ! to the
    /// result, so a missing mail makes Regex.Match throw at once instead of failing on a later
    /// assert.
    /// </summary>
    static string? MailTo(string address) => MailsTo(address).FirstOrDefault();

    // The first bytes of the picture that the page's <img src=...> matching pattern names, loaded as the browser would
    static async Task<string> Picture(Browser b, string pattern)
    {
        // Group 1 captures the src that matches the pattern, and the following whitespace or '>'
        // ends an unquoted attribute. If no image matches, src is empty and the new Uri resolves
        // to the page itself.
        var src = Regex.Match(b.Html, $@"<img src=({pattern})[\s>]").Groups[1].Value;
        // A second Browser on the same host fetches the image. The relative src, for example
        // ../Uploadfiles/default/PersonPhoto.gif, is resolved against the page's own URL.
        var c = new Browser(b.Url.Host);
        await c.Get(new Uri(b.Url, src).AbsolutePath);
        // Only the first four bytes are decoded as ASCII. That is enough to compare against a file
        // signature such as GIF8, and a body shorter than four bytes throws on the range.
        return System.Text.Encoding.ASCII.GetString(c.Body[..4]);
    }

    // A person account made for the test, approved, with password pass123 and its basic record
    static string NewPerson(bool city)
    {
        var user = Unique("a7");
        // The stored password is the MD5 of pass123, which is what the login posts use later.
        // Subid is 1 for the city run and 0 for the main run, matching the site that Open points
        // at.
        Db.Rows("Insert Into bst_Person_Account (Username, Password, Email, Flag, Subid, RegDate) Values (@u, @p, @e, 1, @s, Now())",
            ("@u", user), ("@p", Md5("pass123")), ("@e", user + "@example.com"), ("@s", city ? 1 : 0));
        // Perid is copied from the account row just inserted, found by username. Realname is set
        // to the username, so pages that show the real name show the username the tests search
        // for.
        Db.Rows("Insert Into bst_Person_Basic (Perid, Username, Realname) Select Perid, Username, Username From bst_Person_Account Where Username=@u", ("@u", user));
        return user;
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Get_password_mails_a_new_password_and_refuses_a_wrong_email(bool city)
    {
        var user = NewPerson(city);
        var b = await Open(city);
        await b.Get(Pub(city) + "GetPassword.aspx");
        // The username is right but the email is wrong. The page must refuse, and the stored hash
        // must still be that of pass123, so a refused request changes nothing.
        var page = await b.Post("btn_Submit", new() { ["ddl_UserType"] = "person", ["txt_Username"] = user, ["txt_Email"] = "other@example.com" });
        Assert.Contains("没有找到该会员", page);
        Assert.Equal(Md5("pass123"), Db.Scalar("Select Password From bst_Person_Account Where Username=@u", ("@u", user)));

        // The form page is loaded again before the second post, so the post uses the freshly
        // served form rather than the error result.
        await b.Get(Pub(city) + "GetPassword.aspx");
        Assert.Contains("您已成功取回密码", await b.Post("btn_Submit", new() { ["ddl_UserType"] = "person", ["txt_Username"] = user, ["txt_Email"] = user + "@example.com" }));
        var mail = MailTo(user + "@example.com")!;
        // The new password is read from the mail as the six digits after the label. Its MD5 must
        // equal the stored hash, which proves the mailed and stored passwords are the same.
        var password = Regex.Match(mail, @"新密码：(\d{6})").Groups[1].Value;
        Assert.Equal(Md5(password), Db.Scalar("Select Password From bst_Person_Account Where Username=@u", ("@u", user)));
        // The mail names the site. On the city run it must carry the city site's name.
        Assert.Contains(city ? "城市一人才网" : "人才网", mail);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Upload_stores_the_file_where_its_kind_says_after_login(bool city)
    {
        var b = await Open(city);
        // The query names txt_Photo as the field that the success script fills and Person_Photo as
        // the kind. The photo is then expected under Person/PhotoFile.
        var url = Pub(city) + "UpLoadFile.aspx?FormName=Form1&EditName=txt_Photo&ImageName=img_Photo&ExtName=jpg&UpPath=Person_Photo";
        // Before login, the upload page answers with the must-log-in message instead of the form.
        Assert.Contains("必须先登录到网站", await b.Get(url));

        var user = NewPerson(city);
        await b.Get((city ? "/c_Person/" : "/Person/") + "Login.aspx");
        await b.Post("img_Login", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123" });
        // A successful person login lands on the user center, whose default photo must be a real
        // GIF.
        Assert.Equal("GIF8", await Picture(b, @"\.\./Uploadfiles/default/PersonPhoto\.gif"));   // the user center's default photo
        await b.Get(url);
        // The rejections are tested in order. A .txt name fails on type, then 101 KB of zeros
        // under a .jpg name fails the 100K limit.
        Assert.Contains("只能上传JPG或者GIF文件", await b.Post("btn_Submit", null, ("UploadFile", "notes.txt", "hello"u8.ToArray())));
        Assert.Contains("文件不能超过100K", await b.Post("btn_Submit", null, ("UploadFile", "big.jpg", new byte[101 * 1024])));
        // The accepted file has a .jpg name but GIF bytes, and the page takes it. Its content is
        // compared back byte for byte below.
        var page = await b.Post("btn_Submit", null, ("UploadFile", "me.jpg", "GIF89a picture"u8.ToArray()));
        Assert.Contains("文件上传成功", page);
        // The stored name is digits plus .jpg, taken from the script that sets txt_Photo. The same
        // name must appear in the link under Person/PhotoFile.
        var name = Regex.Match(page, @"txt_Photo\.value='(\d+\.jpg)'").Groups[1].Value;
        Assert.Contains("../UpLoadFiles/Person/PhotoFile/" + name, page);
        // A new browser that has not logged in reads the file back at that path, so the upload is
        // reachable without a session.
        Assert.Equal("GIF89a picture", await new Browser().Get("/UpLoadFiles/Person/PhotoFile/" + name));
        // The file is deleted from the source tree's UpLoadFiles folder, four levels above the
        // test binaries, so repeated runs do not leave files behind.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "../../../../src/UpLoadFiles/Person/PhotoFile", name));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Agreement_and_error_page_show_their_texts(bool city)
    {
        var b = await Open(city);
        // Text strips the markup before matching, so tags inside the heading cannot split the
        // expected phrase.
        Assert.Contains("人才网（localhost）用户注册条款", Text(await b.Get(Pub(city) + "UserAgreement.aspx")));  // the main site's name on both
        // Param picks the message and Prevurl becomes the target of the back link.
        var page = await b.Get(Pub(city) + "Error.aspx?Param=2001&Prevurl=../Company/Index.aspx");
        Assert.Contains("没有找到指定的职位信息！", page);
        // The pattern accepts the href with or without quotes.
        Assert.Matches(@"<a href=""?\.\./Company/Index\.aspx""?>\[返回上一页\]</a>", page);
        // An unknown Param must show none of the not-found messages.
        Assert.DoesNotContain("没有找到", Text(await b.Get(Pub(city) + "Error.aspx?Param=7777")));
        if (city) Assert.Contains("href=\"../Index.aspx\"", await b.Get("/c_Public/Error.aspx?Param=2001&Prevurl=javascript:alert(1)"));  // the city page sends other schemes home
    }

    [Fact]
    public async Task ReadClick_counts_news_hits_and_company_visits_but_not_a_company_reading_itself()
    {
        Db.Rows("Insert Into bst_Information_Base (Title, Hits) Values (@t, 41)", ("@t", Unique("n7")));
        // Max(Nid), read right after the insert, is taken as the new row's id.
        var nid = Db.Scalar("Select Max(Nid) From bst_Information_Base")!;
        var b = new Browser();
        // The page answers with a script that writes the new count: 41 plus one visit gives 42,
        // and the stored Hits must also be 42.
        Assert.Equal("document.write(42);", await b.Get($"/Public/ReadClick.aspx?TypeName=Info&Param={nid}"));
        Assert.Equal(42, Convert.ToInt32(Db.Scalar("Select Hits From bst_Information_Base Where Nid=@n", ("@n", nid))));
        Assert.Equal("document.write(1);", await b.Get("/Public/ReadClick.aspx?TypeName=Info&Param=x1"));  // not a number: no news, nothing counted

        var user = Unique("c7");
        // VisitNum starts at 5, so one anonymous visit must make it 6.
        Db.Rows("Insert Into bst_Company_Account (Username, Password, CompanyName, VisitNum, UpdateDate) Values (@u, @p, @u, 5, Now())", ("@u", user), ("@p", Md5("pass123")));
        var comid = Db.Scalar("Select Comid From bst_Company_Account Where Username=@u", ("@u", user))!;
        await b.Get($"/Public/ReadClick.aspx?TypeName=Company&Param={comid}");
        Assert.Equal(6, Convert.ToInt32(Db.Scalar("Select VisitNum From bst_Company_Account Where Comid=@c", ("@c", comid))));
        await b.Get("/Company/Login.aspx");
        // Once the company is logged in as the owner of that Comid, the same request must leave
        // VisitNum at 6.
        await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123" });
        await b.Get($"/Public/ReadClick.aspx?TypeName=Company&Param={comid}");
        Assert.Equal(6, Convert.ToInt32(Db.Scalar("Select VisitNum From bst_Company_Account Where Comid=@c", ("@c", comid))));

        // a company reading a resume: the resume's visits and the company's visit log both count
        Db.Rows("Insert Into bst_Person_Resume (Perid, Username, ResumeName) Values (1, @u, @u)", ("@u", user));
        var resid = Db.Scalar("Select Resid From bst_Person_Resume Where ResumeName=@u", ("@u", user))!;
        // Two reads by the logged-in company raise the resume's VisitNum to 2. The company's
        // view-log row for this resume must also read 2, so the second read adds to the same row.
        for (int i = 0; i < 2; i++) await b.Get($"/Public/ReadClick.aspx?TypeName=Resume&Param={resid}");
        Assert.Equal(2, Convert.ToInt32(Db.Scalar("Select VisitNum From bst_Person_Resume Where Resid=@r", ("@r", resid))));
        Assert.Equal(2, Convert.ToInt32(Db.Scalar("Select VisitNum From bst_Person_ViewList Where Resid=@r And Comid=@c", ("@r", resid), ("@c", comid))));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task About_pages_show_their_sites_texts_and_links(bool city)
    {
        var b = await Open(city);
        // This is the site's row of about texts, and [0] throws if the site has none. The column
        // order AboutUs, Contact, Service, Statement matches the pages array by index.
        var row = Db.Rows("Select AboutUs, Contact, Service, Statement From bst_System_About Where Subid=@s", ("@s", city ? 1 : 0))[0];
        string[] pages = ["About", "Contact", "Service", "Statement"];
        for (int i = 0; i < 4; i++) Assert.Contains((string)row[i], Text(await b.Get(About(city) + pages[i] + ".aspx")));
        var friend = Text(await b.Get(About(city) + "Friend.aspx"));
        var link = Text(await b.Get(About(city) + "Link.aspx"));
        // Each link with Flag 1 and Style 0 or 1 must appear on Friend.aspx when Classid is 0 and
        // on Link.aspx when Classid is 1.
        foreach (var r in Db.Rows("Select LinkName, Classid From bst_Other_FriendLink Where Flag=1 And Classid In (0,1) And Style In (0,1) And Subid=@s", ("@s", city ? 1 : 0)))
            Assert.Contains((string)r[0], Convert.ToInt32(r[1]) == 0 ? friend : link);
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Feedback_is_stored_cleaned_and_listed_in_the_back_office(bool city)
    {
        var b = await Open(city);
        var name = Unique("f7");
        await b.Get(About(city) + "Feedback.aspx");
        // The memo holds an apostrophe and a semicolon, so the stored row can show that both were
        // removed.
        Assert.Contains("已成功提交", await b.Post("btn_Submit", new() { ["ddl_Typeid"] = "3", ["txt_Memo"] = "Nice site; it's fast",
            ["txt_Realname"] = name, ["txt_Email"] = name + "@example.com", ["txt_Phone"] = "010-5550100", ["txt_QQ"] = "12345" }));
        var row = Db.Rows("Select Typeid, Memo, Subid, Email From bst_Other_Feedback Where Realname=@n", ("@n", name))[0];
        // The Typeid chosen in the drop-down (3) is stored as is, and Subid records which site
        // received the feedback.
        Assert.Equal(3, Convert.ToInt32(row[0]));
        Assert.Equal("Nice site its fast", row[1]);  // quotes and semicolons are taken out
        Assert.Equal(city ? 1 : 0, Convert.ToInt32(row[2]));

        // A second browser keeps the back-office session apart from the visitor who sent the
        // feedback.
        var a = await Open(city);
        var office = city ? "/c_WOffices/" : "/WebOffices/";
        await a.Get("/Default.aspx");
        await a.Get(office + "Login.aspx");
        // The check code posted is the value of the CheckCode cookie that the browser holds after
        // loading the login page.
        await a.Post("ibn_Login", new() { ["txt_Username"] = "admin", ["txt_Password"] = "admin888", ["txt_CheckCode"] = a.Cookie("CheckCode")! });
        // The new feedback is found in the back-office list by its unique real name.
        Assert.Contains(name, await a.Get(office + "Other_Feedback.aspx"));
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Map_page_saves_the_marked_place_for_a_company_with_the_map_right(bool city)
    {
        var user = Unique("m7");
        // UserSetting |21|24| gives the company its rights. The account period runs from one day
        // ago to 30 days ahead, so it is current. Dropping 24 later makes the map page refuse, so
        // 24 is the right that page checks.
        Db.Rows("Insert Into bst_Company_Account (Username, Password, CompanyName, Phone, Address, LocusArea, LocusCity, UserSetting, BeginDate, EndDate, Subid, UpdateDate) " +
            "Values (@u, @p, @u, '010-1', 'Old Road', 1001, 1101, @set, Now() - Interval 1 Day, Now() + Interval 30 Day, @s, Now())",
            ("@u", user), ("@p", Md5("pass123")), ("@set", "|21|24|"), ("@s", city ? 1 : 0));
        var b = await Open(city);
        var map = "/EMap/" + (city ? "Com_Account_CMap.aspx" : "Com_Account_Map.aspx");
        await b.Follow(@"Company/Login\.aspx");   // 企业登录 on the home page
        await b.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123" });
        Assert.Equal("GIF8", await Picture(b, @"\.\./Uploadfiles/default/CompanyLogo\.gif"));   // the user center's default logo
        // The user center's map link is unquoted and points at ../Emap. C? accepts either site's
        // page name, and the path is then compared without regard to case, since the link says
        // Emap while the expected path says EMap.
        await b.Get(Regex.Match(b.Html, @"<a href=(\.\./Emap/Com_Account_C?Map\.aspx)>").Groups[1].Value);   // its map link (unquoted)
        Assert.EndsWith(map, b.Url.AbsolutePath, StringComparison.OrdinalIgnoreCase);
        Assert.Contains("Old Road", b.Html);
        // The city name for Pid 1101, the account's LocusCity, must appear on the map page.
        Assert.Contains((string)Db.Scalar("Select cnPlaceName From bst_System_Place Where Pid=1101")!, b.Html);
        // An empty nid means no place was marked, and the page asks for one instead of saving.
        Assert.Contains("请先标注地图位置", await b.Post("btn_Submit", new() { ["nid"] = "" }));
        // The marked place and the address are saved into Mapid and Address, replacing Old Road.
        await b.Post("btn_Submit", new() { ["nid"] = "M1001", ["address"] = "New Road 8" });
        var row = Db.Rows("Select Mapid, Address From bst_Company_Account Where Username=@u", ("@u", user))[0];
        Assert.Equal(["M1001", "New Road 8"], row);

        // Only right 24 is removed. Everything else about the account stays as before.
        Db.Rows("Update bst_Company_Account Set UserSetting='|21|' Where Username=@u", ("@u", user));
        var c = await Open(city);
        // The company logs in with Prevurl set to the map page, so after login it is sent straight
        // there and gets the refusal.
        await c.Get((city ? "/c_Company/" : "/Company/") + "Login.aspx?Prevurl=" + map);
        await c.Post("ibn_Submit", new() { ["txt_Username"] = user, ["txt_Password"] = "pass123" });
        Assert.Contains("电子地图", Text(c.Html));   // without the right: the error page
    }

    [Theory, InlineData(false), InlineData(true)]
    public async Task Header_lists_city_sites_footer_links_the_about_pages_and_login_box_logs_in(bool city)
    {
        var b = await Open(city);
        var page = await b.Get((city ? "/c_Person/" : "/Person/") + "Index.aspx");
        // The header on both sites lists the city site's address.
        Assert.Contains("http://city1.localhost", page);
        Assert.Contains("Feedback.aspx", page);
        Assert.Contains("GetPassword.aspx", page);
        var user = NewPerson(city);
        // The login box is a user control, so its fields and button carry the uc_Login_Person$
        // prefix. A wrong password gives the failure message.
        Assert.Contains("登录失败", await b.Post("uc_Login_Person$ibn_Login", new() { ["uc_Login_Person$txt_Username"] = user, ["uc_Login_Person$txt_Password"] = "wrong" }));
        // The page is loaded again so the second post uses a fresh form rather than the failure
        // page.
        await b.Get((city ? "/c_Person/" : "/Person/") + "Index.aspx");
        page = await b.Post("uc_Login_Person$ibn_Login", new() { ["uc_Login_Person$txt_Username"] = user, ["uc_Login_Person$txt_Password"] = "pass123" });
        Assert.Contains(user, Text(page));
        // After login the box no longer renders its password field, and the page shows the
        // username.
        Assert.DoesNotContain("uc_Login_Person$txt_Password", page);

        // Posting with __EVENTTARGET set to the drop-down acts like its automatic postback. The
        // selected value is the city site's address, and the browser ends up on that host.
        await b.Post(null, new() { ["__EVENTTARGET"] = "uc_Header$ddl_WebList", ["uc_Header$ddl_WebList"] = "http://city1.localhost" });
        Assert.Equal("city1.localhost", b.Url.Host);   // the header's site list goes to the chosen city site
    }
}
