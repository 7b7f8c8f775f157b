/*
 * Builds the home page of one sub-site of a job portal, picked by the site id held in session.
 * Page_Load checks that id, then on first load runs a fixed sequence of loaders. Each loader
 * queries the database and binds a DataList, fills a DropDownList, or fills public fields. News
 * runs first because it can end the response or redirect, and it sets pub_Subid and the other site
 * fields. Most later loaders put pub_Subid into their SQL text. ItemDataBound handlers shorten and
 * translate individual row values into labels, and the login button handler signs a person account
 * in through the session.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio
{
	/// <summary>
	/// Page class whose controls are declared below as protected fields. Page data lives in the
	/// pub_ fields, and the helper objects do the database work.
	/// </summary>
	public class Index_City : System.Web.UI.Page
	{
		/// <summary>
		/// Site fields are filled by News() only on the first request. On a postback News is not
		/// called, so they stay null while the click handlers run.
		/// </summary>
		public string pub_WebName ;
		public string pub_WebTitle ;
		public string pub_WebDomain ;
		public string pub_WebUrl ;
		public string pub_MetaKeyWord ;
		public string pub_MetaDesc ;
		public string pub_LogoUrl ;
		/// <summary>
		/// The site id as a string. Page_Load sets it from session on every request, and News
		/// replaces it with the database value. It is concatenated directly into most queries in
		/// this class.
		/// </summary>
		public string pub_Subid ;

		/// <summary>
		/// Image files for the 180*152 ad slots. pub_AdsPic fills the array in order and leaves
		/// unused slots null.
		/// </summary>
		public string[] pub_AdImg = new string[5] ;
		/// <summary>
		/// Link targets that match pub_AdImg by index.
		/// </summary>
		public string[] pub_AdUrl = new string[5] ;
		
		protected System.Web.UI.WebControls.DropDownList ddl_WebList;
		protected System.Web.UI.WebControls.DataList lit_AdsList_320;
		protected System.Web.UI.WebControls.DataList lit_AdsList_190;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ValidationSummary vas_Login;
		protected System.Web.UI.WebControls.ImageButton img_Login;
		protected System.Web.UI.WebControls.DropDownList ddl_JobType;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_CityList;
		protected System.Web.UI.WebControls.DataList lit_JobList_Urgent;
		protected System.Web.UI.WebControls.DataList lit_JobList_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_1049;
		protected System.Web.UI.WebControls.DataList lit_Video_CompanyPlay;
		protected System.Web.UI.WebControls.DataList lit_Video_Company;
		protected System.Web.UI.WebControls.DataList lit_Video_Room;
		protected System.Web.UI.WebControls.DataList lit_CompanyList_Brand;
		protected System.Web.UI.WebControls.DataList lit_JobList_Best;
		protected System.Web.UI.WebControls.DataList lit_JobList_New;
		protected System.Web.UI.WebControls.DataList lit_JobList_Headhunt;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Person_Advance;
		protected System.Web.UI.WebControls.DataList lit_Employment_Hot;
		protected System.Web.UI.WebControls.DataList lit_Employment_New;
		protected System.Web.UI.WebControls.DataList lit_Hr_Hot;
		protected System.Web.UI.WebControls.DataList lit_Hr_New;
		protected System.Web.UI.WebControls.DataList lit_Friend_New;
		protected System.Web.UI.WebControls.DataList lit_Link_New;
		protected System.Web.UI.WebControls.DataList lit_Bbs_Hot;
		protected System.Web.UI.WebControls.DataList lit_Footer;

		/// <summary>
		/// Helper objects are created fresh for each page instance. No state is kept between
		/// requests except what goes into Session.
		/// </summary>
		Publics      myPub  = new Publics();
		Database     myData = new Database();
		Systems      mySys  = new Systems();
		CompanyDB    myUse  = new CompanyDB();
		PersonDB     myPer  = new PersonDB();
		InfoDB	     myInfo = new InfoDB();

		/// <summary>
		/// Runs on every request, including postbacks, so pub_Subid is set before a click handler
		/// such as img_Login_Click reads it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// Without a site id in session the visitor is sent to the root page. Response.Redirect
			// ends the response there, so the else branch never runs with a null session value.
			if( Session["Subid"] == null )
				Response.Redirect("Index.aspx");
			else
			{
				pub_Subid   = Session["Subid"].ToString() ;

				// Only the parse result matters. The check makes sure pub_Subid holds integer text
				// before the loaders concatenate it into SQL; otherwise the visitor is redirected
				// away.
				int subidNumber;
				if( ! int.TryParse(pub_Subid, out subidNumber) )
					Response.Redirect("Index.aspx");

				// Binding happens only on the first request. On postbacks the lists are rebuilt
				// from view state, so the queries are not repeated.
				if( ! Page.IsPostBack )
				{
					// Must stay first: it can stop the response for an unlisted host or a closed
					// site, or redirect when the site id has no matching row, before any other
					// query runs.
					News();
					WebList();
					pub_CityList();
					pub_AdsPic_320();
					pub_AdsPic();
					pub_AdsPic_190();
					JobType();
					WorkPlace();
					Info_1049();
					JobList_Urgent();
					JobList_Hot();
					Video_CompanyPlay();
					Video_Company();
					Bbs_Hot();
					CompanyList_Brand();
					JobList_Headhunt();
					JobList_Best();
					JobList_New();
					Employment_Hot();
					Employment_New();
					Hr_Hot();
					Hr_New();
					Friend_New();
					Person_Advance();
					Person_Showme();
					Link_New();
					// Last in the sequence. It binds the footer list from site parameters.
					System_Footer();
				}
			}
		}

    /// <summary>
    /// Loads the settings row for the current site and copies it into the pub_ fields and back into
    /// Session["Subid"]. It also stops the page early when the host name or the site state does not
    /// allow access.
    /// </summary>
    private void News()
    {
        string Subid = this.pub_Subid;
        // The host name is lower-cased so that the IndexOf checks below match regardless of how
        // the host was typed.
        string ServerName = Request.ServerVariables["Server_Name"].ToLower().ToString();

        // Only hosts whose name contains one of the listed strings pass. Any other host gets an
        // alert script, and Response.End stops the rest of the page.
        if (ServerName.IndexOf("licensed-a.example") < 0 && ServerName.IndexOf("licensed-b.example") < 0 && ServerName.IndexOf("localhost") < 0 && ServerName.IndexOf("127.0.0.1") < 0)
        {
            HttpContext.Current.Response.Write("<script>alert('您的站点没有通过软件开发商授权，暂时不能访问！');window.close();</script>");
            HttpContext.Current.Response.End();
        }


        string strSel   = "Select Subid,WebName,WebDomain,WebTitle,WebUrl,WebState,CloseInfo,MetaKeyWord,MetaDesc,LogoUrl " ;
               strSel  += "From [bst_System_Subweb] As w Inner Join [bst_System_Parameter] As p On w.Webid=p.Subid " ;
               // The join keeps only sub-sites with Flag=1 that also have a parameter row, so an
               // inactive site falls into the else branch below.
               strSel  += "Where w.Flag=1 And p.Subid=" + Subid ;

        SqlDataReader sdr = myData.ReaderRows(strSel);

        if( sdr.Read() )
        {
            // A false bit column reads as the string "False". In that case the stored closing text
            // is written out, the reader is closed, and the response ends, so no field below is
            // set.
            if( sdr["WebState"].ToString()=="False" )
            {
                Response.Write(sdr["CloseInfo"]);
                sdr.Close();
                Response.End();
            }

            pub_Subid      = sdr["Subid"].ToString();
            pub_WebName    = sdr["WebName"].ToString();
            pub_WebDomain  = sdr["WebDomain"].ToString();
            pub_WebTitle   = sdr["WebTitle"].ToString();
            pub_WebUrl     = sdr["WebUrl"].ToString();
            pub_MetaKeyWord= sdr["MetaKeyWord"].ToString();
            pub_MetaDesc   = sdr["MetaDesc"].ToString();
            pub_LogoUrl    = sdr["LogoUrl"].ToString();
            // Writes the database value back to session, so later requests use the id as stored in
            // the table.
            Session["Subid"]    = sdr["Subid"].ToString();
        }
        else
        {
            sdr.Close();
            // No matching site row: the reader is closed first, and the redirect ends the
            // response, so the Close at the end of the method is not reached on this path.
            Response.Redirect("Public/Error.aspx?Param=9002&PrevUrl=../Index.aspx");
        }

        // Closes the reader on the normal path, after a row was read and the site is open.
        sdr.Close();
    }

    /// <summary>
    /// Event wiring in InitializeComponent has to happen before base.OnInit, so that the Load
    /// handler is attached before the page lifecycle raises Load.
    /// </summary>
    override protected void OnInit(EventArgs e)
    {
        // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
        InitializeComponent();
        base.OnInit(e);
    }

    /// <summary>
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
        this.Load += new System.EventHandler(this.Page_Load);
    }
    #region 网站列表 WebList()
    private void WebList()
    {
        SqlDataReader sdr = mySys.System_Subweb_List();  //站点数据
        while( sdr.Read() )
            ddl_WebList.Items.Add(new ListItem(sdr["cnName"].ToString(),"http://" + sdr["DomainName"].ToString()));  //列表
        sdr.Close();
    }
    /// <summary>
    /// Handler for a selection change in the site list. It sends the browser straight to the chosen
    /// site's URL.
    /// </summary>
    protected void WebList_Changed(object sender, System.EventArgs e)
    {
        Response.Redirect(ddl_WebList.SelectedValue.ToString());
    }
    #endregion

    #region 浏览城市列表
    /// <summary>
    /// Binds up to 20 active sub-sites in Orderid order for the city list. Display names are cut to
    /// their first 3 characters in SQL.
    /// </summary>
    private void pub_CityList() 
    {
        string strSel;

        strSel = "Select top 20 Webid,Left(cnName,3) As cnName,enName,DomainName From [bst_System_Subweb] Where Flag=1 Order by Orderid Asc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_CityList.DataSource = myDV;
        lit_CityList.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 会员登陆
    /// <summary>
    /// Signs a person account in. The password is MD5-hashed before lookup, so the stored Password
    /// column must hold the same hash text for the string comparison below to succeed.
    /// </summary>
    protected void img_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        string Subid    = pub_Subid;
        string Username = myPub.ReplaceString(txt_Username.Text.ToString());
        string Password = myPub.ReplaceString(txt_Password.Text.ToString());
        // HashPasswordForStoringInConfigFile returns upper-case hex. The comparison below is
        // case-sensitive, so a stored lower-case hash would never match.
        Password        = FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");  //MD5加密
        string Ipaddr   = Request.UserHostAddress.ToString();
        SqlDataReader sdr    = myPer.Person_Account_Login(Username,Password);
        if( sdr.Read() )
        {
            // Compares again in code after Person_Account_Login returned a row. A row whose stored
            // hash differs takes the same failure path as no row at all.
            if( Password == sdr["Password"].ToString() )
            {
                string Perid = sdr["Perid"].ToString();

                // Records this login's IP and time before the session is set.
                myPer.Person_Account_LoginUpdate(Convert.ToInt32(Perid),Username,Ipaddr);   //本次登录IP,上次登录IP,本次登录时间,上次登录时间

                Session["Perid"]   = Perid;
                Session["perUsername"] = Username;

                // When the site's forum flag is "1", the same user is also logged into the forum.
                // That login receives the unhashed, ReplaceString-processed password, not the MD5
                // hash.
                string Flag = mySys.System_Parameter_BbsFlag(Subid);
                if( Flag == "1" )
                {
                    Discuz_User myBbsUser = new Discuz_User();
                    myBbsUser.Login(Username,myPub.ReplaceString(txt_Password.Text.ToString()),false);
                }
                sdr.Close();
                // The reader is closed before redirecting, because Response.Redirect ends the
                // request and code after it does not run.
                Response.Redirect("c_Person/UserCenter.aspx");
            }
            else
            {
                sdr.Close();
                // Failure is reported with a script alert and a history.back, so the visitor
                // returns to the filled form instead of getting a fresh page.
                Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
                return;
            }
        }
        else
        {
            sdr.Close();
            Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
        }
    }
    #endregion

    #region 广告列表
    /// <summary>
    /// Binds up to 2 ads of exactly 320*50 on page 1 of this site. The two Datediff terms keep an
    /// ad only from its BeginDate through its EndDate inclusive, counted in whole days.
    /// </summary>
    private void pub_AdsPic_320()   //320*50调用
    {
        string Subid = pub_Subid;
        string strSel = "Select Top 2 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=1 And AdWidth=320 And AdHeight=50 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " Order By Orderid Asc";
        DataView myDv=myData.ReaderDataView(strSel);
        lit_AdsList_320.DataSource = myDv;
        lit_AdsList_320.DataBind();
        myDv.Dispose();
    }

    /// <summary>
    /// Copies up to 5 active 180*152 ads into the public arrays rather than binding a list. Top 5
    /// keeps the index i in the 0..4 range of the five-slot arrays.
    /// </summary>
    private void pub_AdsPic()   //180*152调用
    {
        int i=0;
        string strSel;
        string Subid = pub_Subid;
        strSel = "Select Top 5 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=1 And AdWidth=180 And AdHeight=152 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " Order By Orderid Asc";
        SqlDataReader sdr=myData.ReaderRows(strSel);
        while( sdr.Read() )
        {
            pub_AdImg[i] = sdr["AdFile"].ToString() ;
            pub_AdUrl[i] = sdr["AdUrl"].ToString() ;
            i++;
        }
        sdr.Close();
    }

    /// <summary>
    /// Same date-window rule as the other ad loaders, for up to 40 ads of 190*48.
    /// </summary>
    private void pub_AdsPic_190()  //190*48调用
    {
        string Subid = pub_Subid;
        string strSel = "Select Top 40 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=1 And AdWidth=190 And AdHeight=48 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " Order By Orderid Asc";
        DataView myDv=myData.ReaderDataView(strSel);
        lit_AdsList_190.DataSource = myDv;
        lit_AdsList_190.DataBind();
        myDv.Dispose();
    }
    #endregion

    #region 职位搜索
    /// <summary>
    /// Fills the job-type search list with top-level types (Parentid=0) whose Jid is over 1000. Jid
    /// becomes the item value.
    /// </summary>
    private void JobType()
    {
        string strSel = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order by Orderid Asc";
        SqlDataReader sdr = myData.ReaderRows(strSel);
        while( sdr.Read() )
            ddl_JobType.Items.Add(new ListItem(sdr["cnJobName"].ToString(),sdr["Jid"].ToString()));
        sdr.Close();
    }

    /// <summary>
    /// Fills the work-place search list the same way from top-level places with Pid over 1000.
    /// </summary>
    private void WorkPlace()
    {
        string strSel = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order by Orderid Asc";
        SqlDataReader sdr = myData.ReaderRows(strSel);
        while( sdr.Read() )
            ddl_WorkPlace.Items.Add(new ListItem(sdr["cnPlaceName"].ToString(),sdr["Pid"].ToString()));
        sdr.Close();
    }
    #endregion

    #region 资讯列表_1049
    /// <summary>
    /// Binds the 8 newest active articles of info sub-type 1049 for this site. Titles are cut to 13
    /// characters in SQL.
    /// </summary>
    private void Info_1049()
    {
        string Subid = pub_Subid;
        string TypeSubid = "1049";

        string strSel = "Select Top 8 Nid,Left(Title,13) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + TypeSubid + "  And Subid=" + Subid + " Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Info_1049.DataSource = myDV;
        lit_Info_1049.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 紧急招聘
    /// <summary>
    /// Binds up to 24 active jobs with BestFlag=1 whose age in days since CreateDate is still
    /// within ValidityDays. For example, a job created 10 days ago with ValidityDays 30 is shown,
    /// and one with ValidityDays 7 is not.
    /// </summary>
    private void JobList_Urgent()
    {
        string Subid = pub_Subid;

        string strSel = "Select Top 24 Jobid,Comid,Left(CompanyName,12) As CompanyName,Left(JobName,7) As JobName,CreateDate " ;
               strSel += "From [bsv_Company_Browse_JobDetail] " ;
               strSel += "Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And BestFlag=1 And Subid=" + Subid ;
               strSel += " Order by UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_JobList_Urgent.DataSource = myDV;
        lit_JobList_Urgent.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 本周热招
    /// <summary>
    /// Hot-job rows come from PersonDB.Search_Job_HotNew. JobList_Hot_ItemDataBound formats them.
    /// </summary>
    private void JobList_Hot()
    {
        string Subid = pub_Subid;

        DataView myDV=myPer.Search_Job_HotNew(Subid);
        lit_JobList_Hot.DataSource = myDV;
        lit_JobList_Hot.DataBind();
        myDV.Dispose();
    }

    /// <summary>
    /// Only Item and AlternatingItem rows carry a DataItem, so header, footer and separator rows
    /// are skipped.
    /// </summary>
    protected void JobList_Hot_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_JobHotName   = (Label)e.Item.FindControl("lbl_JobHotName");
            Label lbl_JobHotDate   = (Label)e.Item.FindControl("lbl_JobHotDate");

            string strJobName  = DataBinder.Eval(e.Item.DataItem,"HotJobName").ToString();
            string strDays     = DataBinder.Eval(e.Item.DataItem,"UpdateDate").ToString();

            lbl_JobHotName.Text     = strJobName;
            // Names longer than 9 characters are cut to their first 9, with no ellipsis.
            if( strJobName.Length > 9 )
                lbl_JobHotName.Text = strJobName.Substring(0,9);

            // The update date is shown as month-day without leading zeros, for example month 3 day
            // 5 gives "3-5".
            lbl_JobHotDate.Text     = Convert.ToDateTime(strDays).Month.ToString() + "-" + Convert.ToDateTime(strDays).Day.ToString();
        }
    }
    #endregion

    #region 公司广告
    /// <summary>
    /// Picks the single most recently updated company whose video is approved (VideoFlag=2), not in
    /// state 3, has a URL, and is inside its VideoDays window starting at VideoDate.
    /// </summary>
    private void Video_CompanyPlay()
    {
        string Subid = pub_Subid;
        string strSel = "Select Top 1 Comid,Left(CompanyName,14) As CompanyName,VideoUrl " ;
               strSel += "From [bst_Company_Account] " ;
               strSel += "Where UserLevel>0 And VideoFlag=2 And VideoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays And Subid=" + Subid ;
               strSel += " Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Video_CompanyPlay.DataSource = myDV;
        lit_Video_CompanyPlay.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 视频面试室
    /// <summary>
    /// Same video window and state rules as Video_CompanyPlay, but it requires a preview photo and
    /// returns up to 4 companies with trade and location fields for the item handler.
    /// </summary>
    private void Video_Company()
    {
        string Subid = pub_Subid;

        string strSel = "Select Top 4 Comid,Left(CompanyName,12) As CompanyName,Trade,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate " ;
               strSel += "From [bst_Company_Account] " ;
               strSel += "Where UserLevel>0 And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays And Subid=" + Subid ;
               strSel += " Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Video_Company.DataSource = myDV;
        lit_Video_Company.DataBind();
        myDV.Dispose();
    }

    /// <summary>
    /// Turns the stored trade and location codes into display names through Systems lookups,
    /// cutting each result to 9 characters.
    /// </summary>
    protected void Video_Company_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_Trade = (Label)e.Item.FindControl("lbl_Trade");
            Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");

            string Trade       = DataBinder.Eval(e.Item.DataItem,"Trade").ToString();
            string LocusArea   = DataBinder.Eval(e.Item.DataItem,"LocusArea").ToString();
            string LocusCity   = DataBinder.Eval(e.Item.DataItem,"LocusCity").ToString();

            lbl_Trade.Text     = mySys.System_Trade_Read(Trade,"1");
            if( lbl_Trade.Text.Length > 9 )
                lbl_Trade.Text = lbl_Trade.Text.Substring(0,9).ToString();

            // A database null turns into DBNull's string form after ToString, so the location is
            // looked up only when both the area and city codes are present. Otherwise lbl_Locus
            // keeps its markup value.
            if( LocusArea != System.DBNull.Value.ToString() && LocusCity != System.DBNull.Value.ToString() )
            {
                lbl_Locus.Text = mySys.System_Place_Read(LocusArea,LocusCity,"1");
                if( lbl_Locus.Text.Length > 9 )
                    lbl_Locus.Text = lbl_Locus.Text.Substring(0,9).ToString();
            }
        }
    }
    #endregion

    #region 互动社区
    /// <summary>
    /// Lists the 8 most viewed forum topics, with ties broken by newest tid. There is no site
    /// filter, so every sub-site shows the same forum topics.
    /// </summary>
    private void Bbs_Hot()
    {
        string strSel = "Select Top 8 tid,Left(Title,13) As Title,Postdatetime From [dnt_topics] Order By Views Desc,tid Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Bbs_Hot.DataSource = myDV;
        lit_Bbs_Hot.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 品牌厂家
    /// <summary>
    /// Binds up to 30 companies whose UserSetting text contains "17", that have a non-empty index
    /// logo, and whose BeginDate..EndDate window includes today.
    /// </summary>
    private void CompanyList_Brand()
    {
        string Subid = pub_Subid;

        string strSel = "Select Top 30 Comid,Left(CompanyName,11) As CompanyName,LogoIndexUrl " ;
               strSel += "From [bst_Company_Account] " ;
               strSel += "Where UserSetting Like '%17%' And Len(LogoIndexUrl)>0 And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,GetDate())<=0 And Subid=" + Subid;
               strSel += " Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_CompanyList_Brand.DataSource = myDV;
        lit_CompanyList_Brand.DataBind();
        myDV.Dispose();
    }

    #endregion

    #region 最新猎头职位
    /// <summary>
    /// Binds the 8 most recently updated headhunting jobs of this site, with names cut to 12
    /// characters.
    /// </summary>
    private void JobList_Headhunt()
    {
        string Subid = pub_Subid;

        string strSel = "Select Top 8 Heaid,Left(JobName,12) As JobName,Mans,YearPay,UpdateDate From [bst_Headhunt_Job] Where Subid=" + Subid + " Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_JobList_Headhunt.DataSource = myDV;
        lit_JobList_Headhunt.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 最新最佳雇主
    /// <summary>
    /// Companies of this site that have at least one job that is active and still valid, that have
    /// "18" in UserSetting, and whose service window includes today. Up to 24 are shown, newest
    /// update first.
    /// </summary>
    private void JobList_Best()
    {
        string Subid = pub_Subid;

        string strSel =  "Select Top 24 Comid,Left(CompanyName,18) As CompanyName,UpdateDate,BestColor " ;
               strSel += "From [bst_Company_Account] " ;
               strSel += "Where Subid=" + Subid ;
               strSel += " And Comid In (Select Comid From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays)" ;
               strSel += " And UserSetting Like '%18%' And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,GetDate())<=0 " ;
               strSel += "Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_JobList_Best.DataSource = myDV;
        lit_JobList_Best.DataBind();
        myDV.Dispose();
    }
    #endregion
 
    #region 最新职位
    /// <summary>
    /// Binds up to 45 companies that have at least one active, still-valid job. Their job links are
    /// built per row in JobList_New_ItemDataBound.
    /// </summary>
    private void JobList_New()
    {
        string Subid = pub_Subid;
        string strSel =  "Select Top 45 Comid,Left(CompanyName,18) As CompanyName,UpdateDate " ;
               strSel += "From [bst_Company_Account] " ;
               strSel += "Where Subid=" + Subid ;
               strSel += " And Comid In (Select Comid From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays)" ;
               strSel += " Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_JobList_New.DataSource = myDV;
        lit_JobList_New.DataBind();
        myDV.Dispose();
    }

    /// <summary>
    /// For each company row this runs one more query. It adds a "new" icon when the company was
    /// updated within 7 days and appends links to its jobs until roughly 20 characters of job names
    /// are used.
    /// </summary>
    protected void JobList_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_JobNewName = (Label)e.Item.FindControl("lbl_JobNewName");
            Label lbl_BestNew    = (Label)e.Item.FindControl("lbl_BestNew");

            string Comid    = DataBinder.Eval(e.Item.DataItem,"Comid").ToString();
            string UpdateDate  = DataBinder.Eval(e.Item.DataItem,"UpdateDate").ToString();

            // A row updated less than 7 days before now gets the icon. An older row leaves
            // lbl_BestNew as set in markup.
            if( Convert.ToDateTime(UpdateDate).AddDays(7) >= System.DateTime.Now )
                lbl_BestNew.Text  = "<img src=Images/Index/New1.gif width=20 heigth=10>";

            string JobStr="" ;
            string Jobid;
            string JobName;
            int n=1;
            int strLen=0  ;

            // One query per bound row, so this list costs up to 45 extra round trips. The filter
            // matches the validity rule of JobList_New, so each listed company returns at least
            // one job.
            SqlDataReader sdr = myData.ReaderRows("Select Top 10 Jobid,JobName From [bst_Company_Job] Where Comid=" + Comid + " And  JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order By UpdateDate Desc" );
            while( sdr.Read() )
            {
                Jobid   = sdr["Jobid"].ToString();
                JobName = sdr["JobName"].ToString();

                // JobStr is grown before the check, so the length tested below already includes
                // the current name and its trailing space.
                JobStr  = JobStr + JobName + " ";
                // The first job always gets a full link, cut to 20 characters. Later jobs get full
                // links while the running text stays within 20. Example: "Sales" makes JobStr
                // "Sales " (6) and strLen 6. "Engineer" makes it 15 and strLen 15. "Accountant
                // Manager" makes it 34, so the else branch links only its first 20-15=5
                // characters, "Accou", and stops.
                if( JobStr.Length<=20 || n==1 )
                {
                    if( JobName.Length > 20)
                        lbl_JobNewName.Text = lbl_JobNewName.Text + "<a href=Html/JobDetail/" + Jobid + ".html class=red11 target=_blank>" + JobName.Substring(0,20) + "</a> ";
                    else
                        lbl_JobNewName.Text = lbl_JobNewName.Text + "<a href=Html/JobDetail/" + Jobid + ".html class=red11 target=_blank>" + JobName + "</a> ";
            
                    // strLen records how much of the 20-character budget is used, capped at 20,
                    // and the else branch uses it to size the last, truncated name.
                    strLen=JobStr.Length;
                    if( strLen>20 )
                        strLen=20;
                }
                else
                {
                    if( JobName.Length > (20-strLen) )
                        lbl_JobNewName.Text = lbl_JobNewName.Text + "<a href=Html/JobDetail/"  + Jobid + ".html class=red11 target=_blank>" + JobName.Substring(0,(20-strLen)) + "</a> ";    //限制20个字节
                    else
                        lbl_JobNewName.Text = lbl_JobNewName.Text + "<a href=Html/JobDetail/"  + Jobid + ".html class=red11 target=_blank>" + JobName + "</a> ";
                    // After one truncated job the loop ends, so at most one partial name is shown
                    // per company.
                    break;
                }
                n++;
            }
            sdr.Close();
        }
    }
    #endregion
 
    #region 招聘资讯_最热门
    /// <summary>
    /// Binds the hot articles of info type 1001 for this site, as returned by
    /// InfoDB.Information_HotTop. Content is shortened in Employment_Hot_ItemDataBound.
    /// </summary>
    private void Employment_Hot()
    {
        string Subid = pub_Subid;
        string Typeid = "1001" ;
        DataView myDV=myInfo.Information_HotTop(Typeid,Subid);
        lit_Employment_Hot.DataSource = myDV;
        lit_Employment_Hot.DataBind();
        myDV.Dispose();
    }

    protected void Employment_Hot_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_Employment_Content = (Label)e.Item.FindControl("lbl_Employment_Content");

            string InfoContent     = DataBinder.Eval(e.Item.DataItem,"InfoContent").ToString();

            // Empty content leaves the label untouched.
            if( InfoContent.Length > 0 )
            {
                // Truncation comes before the stripping below, so the 25 characters can include
                // spaces and tags. After removal the shown text may be shorter than 25 characters,
                // followed by "...".
                if( InfoContent.Length > 25 )
                    InfoContent = InfoContent.Substring(0,25) + "...";	
                InfoContent = InfoContent.Replace("\n","");
                InfoContent = InfoContent.Replace(" ","");
                InfoContent = InfoContent.Replace("<br>","");
                InfoContent = InfoContent.Replace("<p>","");
                InfoContent = InfoContent.Replace("</p>","");
                lbl_Employment_Content.Text   = InfoContent;
            }
        }
    }
    #endregion

    #region 招聘资讯_最新
    /// <summary>
    /// Joins articles to their type row to get TypeName, keeping the 8 newest active articles of
    /// type 1001 for this site.
    /// </summary>
    private void Employment_New()
    {
        string Subid = pub_Subid;
        string Typeid = "1001";

        string strSel="Select Top 8 Nid,Left(Title,13) As Title,t.TypeName,UpdateDate From [bst_Information_Base] As n Inner Join [bst_Information_Type] As t On n.TypeSubid=t.Mid Where Typeid=" + Typeid + " And Subid=" + Subid + " And Flag=1 Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Employment_New.DataSource = myDV;
        lit_Employment_New.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region  人力快讯_最热门
    /// <summary>
    /// Same as Employment_Hot, but for info type 1002.
    /// </summary>
    private void Hr_Hot()
    {
        string Subid = pub_Subid;
        string Typeid = "1002";
        DataView myDV=myInfo.Information_HotTop(Typeid,Subid);
        lit_Hr_Hot.DataSource = myDV;
        lit_Hr_Hot.DataBind();
        myDV.Dispose();
    }

    /// <summary>
    /// Same shortening as Employment_Hot_ItemDataBound: the text is cut to 25 characters plus
    /// "...", then newlines, spaces, &lt;br&gt;, &lt;p&gt; and &lt;/p&gt; are removed.
    /// </summary>
    protected void Hr_Hot_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_Hr_Content = (Label)e.Item.FindControl("lbl_Hr_Content");

            string InfoContent     = DataBinder.Eval(e.Item.DataItem,"InfoContent").ToString();

            if( InfoContent.Length > 0 )
            {
                if( InfoContent.Length > 25 )
                    InfoContent           = InfoContent.Substring(0,25) + "...";	
                InfoContent = InfoContent.Replace("\n","");
                InfoContent = InfoContent.Replace(" ","");
                InfoContent = InfoContent.Replace("<br>","");
                InfoContent = InfoContent.Replace("<p>","");
                InfoContent = InfoContent.Replace("</p>","");
                lbl_Hr_Content.Text       = InfoContent;
            }
        }
    }
    #endregion

    #region 人力快讯_最新
    /// <summary>
    /// Same query shape as Employment_New, for info type 1002.
    /// </summary>
    private void Hr_New()
    {
        string Subid = pub_Subid;
        string Typeid = "1002";

        string strSel="Select Top 8 Nid,Left(Title,13) As Title,t.TypeName,UpdateDate From [bst_Information_Base] As n Inner Join [bst_Information_Type] As t On n.TypeSubid=t.Mid Where Typeid=" + Typeid + " And Subid=" + Subid + " And Flag=1 Order By UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Hr_New.DataSource = myDV;
        lit_Hr_New.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 友情链接
    /// <summary>
    /// Binds up to 12 active links with Classid=0 and Style=1, ordered by OrderNum and then newest
    /// update.
    /// </summary>
    private void Friend_New()
    {
        string Subid = pub_Subid;

        string strSel =  "Select Top 12 Mid,LinkName,WebUrl,LogoFile,UpdateDate From [bst_Other_FriendLink] Where Classid=0 And Style=1 And Flag=1 And Subid=" + Subid + " Order by OrderNum Asc,UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Friend_New.DataSource = myDV;
        lit_Friend_New.DataBind();
        myDV.Dispose();
    }
	#endregion
 
    #region 推荐简历
    /// <summary>
    /// Binds the 8 most recently updated active recommendation entries of people whose account
    /// belongs to this site. Sex, degree and wished job are translated in
    /// Person_Advance_ItemDataBound.
    /// </summary>
    private void Person_Advance()
    {
        string Subid = pub_Subid;

        string strSel = "Select Top 8 d.Advid,a.Perid,b.Sex,b.Degree,d.WishJob,d.UpdateDate From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where a.Subid=" + Subid + " And d.Flag=1 Order By d.UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Person_Advance.DataSource = myDV;
        lit_Person_Advance.DataBind();
        myDV.Dispose();
    }

    protected void Person_Advance_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_Sex                = (Label)e.Item.FindControl("lbl_Sex");
            Label lbl_Degree             = (Label)e.Item.FindControl("lbl_Degree");
            Label lbl_AdvanceWishJob     = (Label)e.Item.FindControl("lbl_AdvanceWishJob");
            Label lbl_AdvanceDate        = (Label)e.Item.FindControl("lbl_AdvanceDate");

            string Sex        = DataBinder.Eval(e.Item.DataItem,"Sex").ToString();
            string Degree     = DataBinder.Eval(e.Item.DataItem,"Degree").ToString();
            string WishJob    = DataBinder.Eval(e.Item.DataItem,"WishJob").ToString();
            string UpdateDate = DataBinder.Eval(e.Item.DataItem,"UpdateDate").ToString();

            lbl_Sex.Text      = myPub.Person_Sex(Sex);
            lbl_Degree.Text   = mySys.System_Degree_Read(Degree,"1");
            
            // WishJob holds '|'-separated entries of two '-'-separated codes. Only the first entry
            // is used, for example "12-34|56-78" gives the codes "12" and "34". An entry without a
            // '-' would make tl[1] throw.
            if( WishJob != System.DBNull.Value.ToString() && WishJob.Length>0 )
            {
                string strStr = WishJob;
                string[] stl;
                string[] tl;

                stl = strStr.Split('|');
                string jList = stl[0];
                tl = jList.Split('-');
                lbl_AdvanceWishJob.Text = mySys.System_JobType_Read(tl[0],tl[1],"1");
            }
            // Shown as month-day without leading zeros, as in the hot-job list.
            lbl_AdvanceDate.Text   = Convert.ToDateTime(UpdateDate).Month.ToString() + "-" + Convert.ToDateTime(UpdateDate).Day.ToString();
        }
    }
    #endregion

    #region 推荐人才（首页）
    /// <summary>
    /// Binds up to 8 resumes of this site's people that are active, visible, marked cnResume, and
    /// whose show-me flag is on with ShowmeEndDate today or later. Newest ShowmeDate comes first.
    /// </summary>
    private void Person_Showme()
    {
        string Subid = pub_Subid;
        string strSel = "Select Top 8 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.Sex,b.Degree,b.ShowmeDate,r.WishJob " ;
               strSel += "From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid " ;
               strSel += "Where a.Subid=" + Subid + " And r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 " ;
               strSel += "Order By b.ShowmeDate Desc"  ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Person_Showme.DataSource = myDV;
        lit_Person_Showme.DataBind();
        myDV.Dispose();
    }

    /// <summary>
    /// Mirrors Person_Advance_ItemDataBound but writes to the Showme labels and dates the row by
    /// ShowmeDate.
    /// </summary>
    protected void Person_Showme_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
    {
        if( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
        {
            Label lbl_Showme_Sex          = (Label)e.Item.FindControl("lbl_Showme_Sex");
            Label lbl_Showme_Degree       = (Label)e.Item.FindControl("lbl_Showme_Degree");
            Label lbl_Showme_WishJob      = (Label)e.Item.FindControl("lbl_Showme_WishJob");
            Label lbl_Showme_Date         = (Label)e.Item.FindControl("lbl_Showme_Date");

            string Sex        = DataBinder.Eval(e.Item.DataItem,"Sex").ToString();
            string Degree     = DataBinder.Eval(e.Item.DataItem,"Degree").ToString();
            string WishJob    = DataBinder.Eval(e.Item.DataItem,"WishJob").ToString();
            string ShowmeDate = DataBinder.Eval(e.Item.DataItem,"ShowmeDate").ToString();

            lbl_Showme_Sex.Text      = myPub.Person_Sex(Sex);
            lbl_Showme_Degree.Text   = mySys.System_Degree_Read(Degree,"1");
            
            // Same WishJob format and parsing as in Person_Advance_ItemDataBound: the first '|'
            // entry is split on '-' into two codes.
            if( WishJob != System.DBNull.Value.ToString() && WishJob.Length>0 )
            {
                string strStr = WishJob;
                string[] stl;
                string[] tl;

                stl = strStr.Split('|');
                string jList = stl[0];
                tl = jList.Split('-');
                lbl_Showme_WishJob.Text = mySys.System_JobType_Read(tl[0],tl[1],"1");
            }
            lbl_Showme_Date.Text   = Convert.ToDateTime(ShowmeDate).Month.ToString() + "-" + Convert.ToDateTime(ShowmeDate).Day.ToString();
        }
    }
    #endregion

    #region 合作社区
    /// <summary>
    /// Binds up to 80 active links with Classid=1 and Style=0 for this site. Names are cut to 7
    /// characters in SQL.
    /// </summary>
    private void Link_New()
    {
        string Subid = pub_Subid;

        string strSel =  "Select Top 80 Mid,Left(LinkName,7) As LinkName,WebUrl,UpdateDate From [bst_Other_FriendLink] Where Classid=1 And Style=0 And Flag=1 And Subid=" + Subid + " Order by OrderNum Asc,UpdateDate Desc" ;
        DataView myDV=myData.ReaderDataView(strSel);
        lit_Link_New.DataSource = myDV;
        lit_Link_New.DataBind();
        myDV.Dispose();
    }
    #endregion

    #region 页脚 System_Footer()
    /// <summary>
    /// Binds the footer from the site's parameter data. The empty DataView created first is
    /// replaced by the returned one, which is the one that gets disposed.
    /// </summary>
    private void System_Footer()
    {
        string Subid = pub_Subid;

        DataView myDV=new DataView();
        myDV=mySys.System_Parameter_Footer(Subid);
        lit_Footer.DataSource = myDV;
        lit_Footer.DataBind();
        myDV.Dispose();
    }
    #endregion
  }
}
