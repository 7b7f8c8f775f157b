/*
 * Builds the home page of a job site for the main station: it checks the request's host name,
 * sends visitors of a known city sub-site to that site's own page, and otherwise loads the main
 * site's title and meta fields. On the first, non-postback load, Page_Load runs a fixed sequence
 * of binders, each of which runs one query and fills a DataList, drop-down or public array. Some
 * lists also have ItemDataBound handlers that reformat each row by column position, so those
 * handlers depend on the column order of their query. Postbacks skip all binding and only serve
 * the login button and the site selector.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using DranoVio.Components;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Entity;
using Discuz.Common;

namespace DranoVio
{
	/// <summary>
	/// 程序描述:系统首页
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Page_GetSysId from the parameter row whose Subid is 0; the same is true of the
		/// five strings that follow, and all of them stay null if that row is missing.
		/// </summary>
		public string pub_WebName;
		public string pub_WebTitle;
		public string pub_WebDomain;
		public string pub_WebUrl;
		public string pub_MetaKeyWord;
		public string pub_MetaDesc;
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
		/// Filled by AdsList_Bind_190_152, which reads at most five rows, so its index stays within
		/// these five slots; any slot without a matching ad stays null. pub_AdUrl holds the link
		/// for the image at the same index.
		/// </summary>
		public string[] pub_AdImg=new string[5];
		public string[] pub_AdUrl=new string[5];
		Publics bc=new Publics();
		Database da=new Database();
		Systems sc=new Systems();
		CompanyDB cd=new CompanyDB();
		PersonDB pd=new PersonDB();
		InfoDB id=new InfoDB();

		/// <summary>
		/// Postbacks from the login button or the site selector skip every binder, so the lists are
		/// bound only once, on the first request.
		/// </summary>
		private void Page_Load(System.Object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// Runs first because it can end the response or redirect to the city page, and
				// then none of the binders below need to run.
				Page_GetSysId();
				WebList_Bind();
				CityList_Bind();
				AdsList_Bind_320_50();
				AdsList_Bind_190_152();
				AdsList_Bind_190_48();
				JobType_Bind();
				WorkPlace_Bind();
				Info_1049_Bind();
				JobList_Bind_Urgent();
				JobList_Bind_Hot();
				Video_CompanyPlay_Bind();
				Video_Company_Bind();
				Bbs_Hot_Bind();
				CompanyList_Bind_Brand();
				JobList_Bind_Headhunt();
				JobList_Bind_Best();
				JobList_Bind_New();
				Employment_Hot_Bind();
				Employment_New_Bind();
				Hr_Hot_Bind();
				Hr_New_Bind();
				Friend_New_Bind();
				Person_Advance_Bind();
				Person_Showme_Bind();
				Link_New_Bind();
				Footer_Bind();
			}
		}

		/// <summary>
		/// Selects the site from the host name in the request. Hosts outside a fixed allow-list get
		/// an alert script and an ended response. A host that matches a DomainName in
		/// bst_System_Subweb has its Webid stored in Session["Subid"] and is redirected to
		/// Index_City.aspx. Any other host gets the main site's parameters, which are always read
		/// for Subid 0.
		/// </summary>
		private void Page_GetSysId()
		{
			string Subid="0";
			string WebDomain;
			// The host name is lowercased, so the allow-list check and the DomainName lookup are
			// done on the lowercase form.
			WebDomain=Request.ServerVariables["Server_Name"].ToLower().ToString();
			// IndexOf is a substring test, so any host whose name contains one of the four listed
			// values passes.
			if ((WebDomain.IndexOf("site-one.example")<0)&&(WebDomain.IndexOf("site-two.example")<0)&&(WebDomain.IndexOf("localhost")<0)&&(WebDomain.IndexOf("127.0.0.1")<0))
			{
				System.Web.HttpContext.Current.Response.Write("<script>alert('您的站点没有通过软件开发商授权，暂时不能访问！');window.close();</script>");
				System.Web.HttpContext.Current.Response.End();
			}
			SqlDataReader datacity;
			// Doubling single quotes keeps the host name inside the SQL string literal.
			datacity=da.ReaderRows("Select Webid From [bst_System_Subweb] Where DomainName='"+WebDomain.Replace("'","''")+"'");
			if (datacity.Read())
			{
				Session["Subid"]=datacity["Webid"].ToString();
				// The reader is closed before Response.Redirect because the redirect ends the
				// response, and the final Close is then never reached.
				datacity.Close();
				Response.Redirect("Index_City.aspx");
			}
			else
			{
				datacity.Close();
				datacity=da.ReaderRows("Select WebName,WebDomain,WebTitle,WebUrl,WebState,CloseInfo,MetaKeyWord,MetaDesc From [bst_System_Parameter] Where Subid="+Subid);
				if (datacity.Read())
				{
					// WebState is compared as text, so "False" is the bool column's string form.
					// When the site is closed, CloseInfo is written out as-is and the response
					// ends before the title fields are set.
					if (datacity["WebState"].ToString()=="False")
					{
						Response.Write(datacity["CloseInfo"]);
						datacity.Close();
						Response.End();
					}
					pub_WebName=datacity["WebName"].ToString();
					pub_WebDomain=datacity["WebDomain"].ToString();
					pub_WebTitle=datacity["WebTitle"].ToString();
					pub_WebUrl=datacity["WebUrl"].ToString();
					pub_MetaKeyWord=datacity["MetaKeyWord"].ToString();
					pub_MetaDesc=datacity["MetaDesc"].ToString();
				}
			}
			datacity.Close();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region Web刷新
		/// <summary>
		/// Fills the site selector with one entry per sub-site row: cnName is the text and an http
		/// URL built from DomainName is the value. WebList_Changed reads that value back.
		/// </summary>
		private void WebList_Bind()
		{
			SqlDataReader datasub=sc.System_Subweb_List();
			while(datasub.Read())
			{
				ddl_WebList.Items.Add(new ListItem(datasub["cnName"].ToString(),"http://"+ datasub["DomainName"].ToString() +""));
			}
			datasub.Close();
		}
		/// <summary>
		/// Sends the browser to the chosen sub-site URL. It needs the drop-down to keep its items
		/// across the postback, since binding happens only on the first load.
		/// </summary>
		protected void WebList_Changed(object sender, EventArgs e)
		{
			Response.Redirect(ddl_WebList.SelectedValue.ToString());
		}
		#endregion

		#region 城市站点列表
		private void CityList_Bind()
		{
			// Lists up to 20 sub-sites with Flag=1 in Orderid order, with each name cut to its
			// first three characters.
			string sqlCity="Select top 20 Webid,Left(cnName,3) As cnName,enName,DomainName From [bst_System_Subweb] Where Flag=1 Order by Orderid Asc";
			DataView dataCity=da.ReaderDataView(sqlCity);
			lit_CityList.DataSource=dataCity;
			lit_CityList.DataBind();
			dataCity.Dispose();
		}
		#endregion

		#region 会员登录
		/// <summary>
		/// Signs in a person account. Both inputs go through ReplaceString, and the password is
		/// then turned into an MD5 hex string. The row returned by Person_Account_Login must carry
		/// a Password equal to that string, compared case-sensitively. On success the method
		/// records the login, sets Session["Perid"] and Session["perUsername"], optionally signs
		/// into the forum, and redirects to the user center. Any failure writes an alert script
		/// that goes back one page.
		/// </summary>
		protected void img_Login_Click(object sender, System.Web.UI.ImageClickEventArgs e) 
		{
			string UserName=bc.ReplaceString(txt_Username.Text.ToString());
			string sqlReplace_Password=bc.ReplaceString(txt_Password.Text.ToString());
			// HashPasswordForStoringInConfigFile with "MD5" returns uppercase hex, so the stored
			// Password must use the same form for the comparison below to succeed.
			string sqlMD5_Password=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sqlReplace_Password.ToString(), "MD5");
			string UserIP=Request.UserHostAddress.ToString();
			SqlDataReader datalogin=pd.Person_Account_Login (UserName,sqlMD5_Password);
			if (datalogin.Read())
			{
				// The hash is checked here again after the query, so a row returned without a
				// matching Password still counts as a failed login.
				if (sqlMD5_Password==datalogin["Password"].ToString())
				{
					string LoginCid=datalogin["Perid"].ToString();
					// Perid comes back as text and is converted to int for the update call; a
					// value that is not numeric would throw here, before the session is set.
					pd.Person_Account_LoginUpdate(Convert.ToInt32(LoginCid),UserName,UserIP);
					Session["Perid"]=LoginCid;
					Session["perUsername"]=UserName;
					
					//论坛同步登陆
					string Forum_Flag=sc.System_Parameter_BbsFlag("0");
					// Forum sign-in happens only when System_Parameter_BbsFlag returns exactly "1"
					// for Subid 0. It is given the plaintext password as processed by
					// ReplaceString, not the hash.
					if (Forum_Flag=="1")
					{
						Discuz_User pub_syn= new Discuz_User();
						pub_syn.Login(UserName,bc.ReplaceString(txt_Password.Text.ToString()),false);
					}
					//论坛同步登陆结束
					datalogin.Close();
					// Response.Redirect ends the response, so this is the last step of a
					// successful login.
					Response.Redirect("Person/UserCenter.aspx");
				}
				else
				{
					Response.Write ("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					datalogin.Close();
					return;
				}
				datalogin.Close();
			}
			else
			{
				datalogin.Close();
				Response.Write ("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
		}
		#endregion

		#region 首页广告条
		//首页广告条（320×50）
		private void AdsList_Bind_320_50()
		{
			string sqlAdsList;
			string Subid="0";
			// Each of the three ad methods selects the main site's (Subid 0) home-page ads of one
			// fixed size whose date window covers today. BeginDate must be on or before today and
			// EndDate on or after today, both counted in whole days, and rows are taken in Orderid
			// order. This one takes at most two 320×50 ads.
			sqlAdsList="Select Top 2 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=1 And AdWidth=320 And AdHeight=50 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+Subid+" Order By Orderid Asc";
			DataView dataAdsList=da.ReaderDataView(sqlAdsList);
			lit_AdsList_320.DataSource=dataAdsList;
			lit_AdsList_320.DataBind();
			dataAdsList.Dispose();
		}
		//首页广告条（180×152）
		private void AdsList_Bind_190_152()
		{
			string sqlAdsList;
			// i is the next free slot in pub_AdImg and pub_AdUrl. With three matching rows it ends
			// at 3, and slots 3 and 4 stay null.
			int i=0;
			string Subid="0";
			// The query asks for 180×152 ads even though the method name says 190. The Top 5 limit
			// matches the length of the two arrays this method fills.
			sqlAdsList="Select Top 5 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=1 And AdWidth=180 And AdHeight=152 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+Subid+" Order By Orderid Asc";
			SqlDataReader dataPrice=da.ReaderRows(sqlAdsList);
			while (dataPrice.Read())
			{
				pub_AdImg[i]=dataPrice["AdFile"].ToString();
				pub_AdUrl[i]=dataPrice["AdUrl"].ToString();
				i=i+1;
			}
			dataPrice.Close();
		}

		//首页广告条（190×48）
		private void AdsList_Bind_190_48()
		{
			string sqlAdsList;
			string Subid="0";
			// Takes up to 40 ads of 190×48 for a DataList, using the same date window as the other
			// two ad methods.
			sqlAdsList="Select Top 40 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=1 And AdWidth=190 And AdHeight=48 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+Subid+" Order By Orderid Asc";
			DataView dataAdsList=da.ReaderDataView(sqlAdsList);
			lit_AdsList_190.DataSource=dataAdsList;
			lit_AdsList_190.DataBind();
			dataAdsList.Dispose();
		}
		#endregion

		#region 行业类型下拉菜单
		private void JobType_Bind()
		{
			// Only top-level job types (Parentid=0) with Jid above 1000 appear. Jid is the item
			// value and cnJobName is the shown text. The items are added after the items defined
			// in the markup.
			string sql_JobType="Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order by Orderid Asc";
			SqlDataReader data_JobType=da.ReaderRows(sql_JobType);
			while(data_JobType.Read())
			{
				ddl_JobType.Items.Add(new ListItem(data_JobType["cnJobName"].ToString(),""+data_JobType["Jid"].ToString()+""));
			}
			data_JobType.Close();
		}
		#endregion

		#region 工作地点下拉菜单
		private void WorkPlace_Bind()
		{
			// Same pattern as JobType_Bind: top-level places (Parentid=0) with Pid above 1000,
			// with Pid as the value.
			string sql_WorkPlace="Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order by Orderid Asc";
			SqlDataReader data_WorkPlace=da.ReaderRows(sql_WorkPlace);
			while(data_WorkPlace.Read())
			{
				ddl_WorkPlace.Items.Add(new ListItem(data_WorkPlace["cnPlaceName"].ToString(),""+data_WorkPlace["Pid"].ToString()+""));
			}
			data_WorkPlace.Close();
		}
		#endregion

		#region 每周精彩一页|Info_1049
		private void Info_1049_Bind()
		{
			string Subid="0";
			string Typeid="1049";
			string sqlinfo2;
			// Shows the eight most recently updated active articles (Flag=1) whose TypeSubid is
			// 1049, for Subid 0, with each title cut to 13 characters.
			sqlinfo2="Select Top 8 Nid,Left(Title,13) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid="+Typeid+"  And Subid="+Subid+" Order By UpdateDate Desc";
			DataView datainfo=da.ReaderDataView(sqlinfo2);
			lit_Info_1049.DataSource=datainfo;
			lit_Info_1049.DataBind();
			datainfo.Dispose();
		}
		#endregion

		#region 紧急招聘职位
		private void JobList_Bind_Urgent()
		{
			// A job counts as live while the number of whole days since CreateDate is at most
			// ValidityDays. For example, a job posted 30 days ago with ValidityDays 30 still
			// shows, and on day 31 it drops out. This list takes up to 24 live jobs with
			// BestFlag=1, newest update first.
			string SqlJobUrgent="Select Top 24 Jobid,Comid,Left(CompanyName,12) As CompanyName,Left(JobName,7) As JobName,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And BestFlag=1 Order by UpdateDate Desc";
			DataView dataJobUrgent=da.ReaderDataView(SqlJobUrgent);
			lit_JobList_Urgent.DataSource=dataJobUrgent;
			lit_JobList_Urgent.DataBind();
			dataJobUrgent.Dispose();
		}
		#endregion

		#region 热门职位推荐
		private void JobList_Bind_Hot()
		{
			string Subid="0";
			// The rows come from Search_Job_HotNew for Subid 0. JobList_Hot_ItemDataBound reads
			// their third and fourth columns by position.
			DataView dataJobHot=pd.Search_Job_HotNew(Subid);
			lit_JobList_Hot.DataSource=dataJobHot;
			lit_JobList_Hot.DataBind();
			dataJobHot.Dispose();			
		}
		/// <summary>
		/// Runs only for data rows, not header or footer. It takes the job name from column index 2
		/// and a date from index 3 of the Search_Job_HotNew row. The name is HTML-encoded and cut
		/// to nine characters, and the date must parse as a DateTime or this throws. The date is
		/// shown as month-day without zero padding: month 3, day 7 becomes "3-7".
		/// </summary>
		protected void JobList_Hot_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_JobHotName=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobHotName");
				System.Web.UI.WebControls.Label lbl_JobHotDate=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobHotDate");
				string lit_JobHotName=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string lit_JobHotDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				lbl_JobHotName.Text=HttpUtility.HtmlEncode(lit_JobHotName);
				if (lit_JobHotName.Length>9)
				{
					lbl_JobHotName.Text=HttpUtility.HtmlEncode(lit_JobHotName.Substring(0,9));
				}
				lbl_JobHotDate.Text=DateTime.Parse(lit_JobHotDate).Month.ToString()+"-"+DateTime.Parse(lit_JobHotDate).Day.ToString();
			}
		}
		#endregion

		#region 推荐雇主职位|Best_Bind
		private void JobList_Bind_Best()
		{
        // Lists up to 24 companies that have at least one live job, whose UserSetting text
        // contains "18", and whose BeginDate to EndDate window covers today, newest update first.
        string SqlBest = "Select Top 24 Comid,Left(CompanyName,18) As CompanyName,UpdateDate,BestColor From [bst_Company_Account] Where Comid In (Select Comid From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays) And UserSetting Like '%18%' And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,GetDate())<=0 Order By UpdateDate Desc";
			DataView dataBest=da.ReaderDataView(SqlBest);
			lit_JobList_Best.DataSource=dataBest;
			lit_JobList_Best.DataBind();
			dataBest.Dispose();
		}
		#endregion

		#region 最新职位更新|New_Bind
		private void JobList_Bind_New()
		{
        // Lists up to 45 companies with at least one live job, newest update first. Each row then
        // runs a second query in JobList_New_ItemDataBound, so this page runs up to 45 extra
        // queries here.
        string SqlNew = "Select Top 45 Comid,Left(CompanyName,18) As CompanyName,UpdateDate From [bst_Company_Account] Where Comid In (Select Comid From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays) Order By UpdateDate Desc";
			DataView dataNew=da.ReaderDataView(SqlNew);
			lit_JobList_New.DataSource=dataNew;
			lit_JobList_New.DataBind();
			dataNew.Dispose();
		}
		/// <summary>
		/// Column 0 is the company's Comid, despite the variable name, and it is pasted into the
		/// job query. Column 2 is UpdateDate. A "new" image is shown when the company updated
		/// within the last seven days. Up to ten of the company's live jobs are then turned into
		/// links in lbl_JobNewName under a budget of about 20 characters, counted on the names
		/// joined with single spaces.
		/// </summary>
		protected void JobList_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_JobNewName=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobNewName");
				System.Web.UI.WebControls.Label lbl_BestNew=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_BestNew");
				string lit_CompanyNewName=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string lit_LinkJobId;
				string lit_LinkJobName;
				string lit_LastJobName;
				string lit_NewDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				if(DateTime.Parse(lit_NewDate).AddDays(7)>=DateTime.Now)
				{
					lbl_BestNew.Text="<img src=Images/Index/New1.gif width=20 heigth=10>";					
				}
				lit_LastJobName="";
				int num_JobNew=1;
				int len_JobName=0;
				SqlDataReader datasql=da.ReaderRows("Select Top 10 Jobid,JobName From [bst_Company_Job] Where Comid="+lit_CompanyNewName+" And  JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order By UpdateDate Desc");
				while (datasql.Read())
				{
					lit_LinkJobId=datasql["Jobid"].ToString();
					lit_LinkJobName=datasql["JobName"].ToString();
					lit_LastJobName=lit_LastJobName+lit_LinkJobName+" ";
					// The first job is always linked, cut to 20 characters if longer. Later jobs
					// are linked in full while the running joined text stays within 20 characters.
					// The first job that goes over is linked cut to 20 minus the length used so
					// far, and then the loop stops. For example, "Sales Manager" uses 14
					// characters with its space and is linked. "Accountant" then pushes the total
					// to 25, so only its first 20-14=6 characters, "Accoun", are linked.
					if (lit_LastJobName.Length<=20||num_JobNew==1)
					{
						if (lit_LinkJobName.Length>20)
							lbl_JobNewName.Text=lbl_JobNewName.Text+"<a href=Html/JobDetail/"+HttpUtility.UrlEncode(lit_LinkJobId)+".html class=red11 target=_blank>"+HttpUtility.HtmlEncode(lit_LinkJobName.Substring(0,20))+"</a> ";
						else
							lbl_JobNewName.Text=lbl_JobNewName.Text+"<a href=Html/JobDetail/"+HttpUtility.UrlEncode(lit_LinkJobId)+".html class=red11 target=_blank>"+HttpUtility.HtmlEncode(lit_LinkJobName)+"</a> ";
						// The used length is capped at 20 so that the cut in the else branch is
						// never given a negative length.
						len_JobName=lit_LastJobName.Length;
						if (len_JobName>20)
							len_JobName=20;
					}
					else
					{
						if (lit_LinkJobName.Length>20-len_JobName)
							lbl_JobNewName.Text=lbl_JobNewName.Text+"<a href=Html/JobDetail/"+HttpUtility.UrlEncode(lit_LinkJobId)+".html class=red11 target=_blank>"+HttpUtility.HtmlEncode(lit_LinkJobName.Substring(0,20-len_JobName))+"</a> ";	
						else
							lbl_JobNewName.Text=lbl_JobNewName.Text+"<a href=Html/JobDetail/"+HttpUtility.UrlEncode(lit_LinkJobId)+".html class=red11 target=_blank>"+HttpUtility.HtmlEncode(lit_LinkJobName)+"</a> ";
						break;
					}
					num_JobNew+=1;
				}
				datasql.Close();
			}				
		}
		#endregion

		#region 广告视频
		//企业视频
		private void Video_CompanyPlay_Bind()
		{
			// Picks the single most recently updated company video to play. The company needs
			// UserLevel above 0, VideoFlag 2, a non-empty VideoUrl and a VideoState other than 3,
			// and VideoDate must be no later than today and no more than VideoDays days in the
			// past.
			string SqlCompanyVideo="Select Top 1 Comid,Left(CompanyName,14) As CompanyName,VideoUrl From [bst_Company_Account] Where UserLevel>0 And VideoFlag=2 And VideoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By UpdateDate Desc";
			DataView dataCompanyVideo=da.ReaderDataView(SqlCompanyVideo);
			lit_Video_CompanyPlay.DataSource=dataCompanyVideo;
			lit_Video_CompanyPlay.DataBind();
			dataCompanyVideo.Dispose();
		}

		//企业精彩视频
		private void Video_Company_Bind()
		{
			// Same video rules as Video_CompanyPlay_Bind, but it takes four rows and requires a
			// non-empty VideoPhotoUrl instead of VideoUrl. It adds Trade and the two location
			// codes at column positions 2 to 4, which Video_Company_ItemDataBound reads.
			string SqlCompanyVideo="Select Top 4 Comid,Left(CompanyName,12) As CompanyName,Trade,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate From [bst_Company_Account] Where UserLevel>0 And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By UpdateDate Desc";
			DataView dataCompanyVideo=da.ReaderDataView(SqlCompanyVideo);
			lit_Video_Company.DataSource=dataCompanyVideo;
			lit_Video_Company.DataBind();
			dataCompanyVideo.Dispose();
		}
		/// <summary>
		/// Turns the Trade code and the LocusArea/LocusCity pair into display text through
		/// System_Trade_Read and System_Place_Read, and cuts each result to nine characters. The
		/// place lookup is skipped when either location column is null or blank, which leaves the
		/// label empty.
		/// </summary>
		protected void Video_Company_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Trade=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Trade");
				System.Web.UI.WebControls.Label lbl_Locus=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Locus");
				string lit_Trade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string lit_LocusArea=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string lit_LocusCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				lbl_Trade.Text=sc.System_Trade_Read(lit_Trade,"1");
				if (lbl_Trade.Text.Length>9)
					lbl_Trade.Text=lbl_Trade.Text.Substring(0,9).ToString();
				if (lit_LocusArea!=DBNull.Value.ToString() && lit_LocusCity!=DBNull.Value.ToString())
				{
					lbl_Locus.Text=sc.System_Place_Read(lit_LocusArea,lit_LocusCity,"1");
					if (lbl_Locus.Text.Length>9)
						lbl_Locus.Text=lbl_Locus.Text.Substring(0,9).ToString();
				}
			}
		}
		#endregion

		#region 企业品牌展示
		private void CompanyList_Bind_Brand()
		{
			// Lists up to 30 companies whose UserSetting text contains "17" and that have a
			// non-empty LogoIndexUrl, within their Begin/End date window, newest update first.
			string SqlLogo="Select Top 30 Comid,Left(CompanyName,11) As CompanyName,LogoIndexUrl From [bst_Company_Account] Where UserSetting Like '%17%' And Len(LogoIndexUrl)>0 And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,GetDate())<=0 Order By UpdateDate Desc";
			DataView dataLogo=da.ReaderDataView(SqlLogo);
			lit_CompanyList_Brand.DataSource=dataLogo;
			lit_CompanyList_Brand.DataBind();
			dataLogo.Dispose();
		}
		#endregion

		#region 高端职位推荐
		private void JobList_Bind_Headhunt()
		{
			// Lists the eight most recently updated headhunting jobs with no filter, each name cut
			// to 12 characters.
			string SqlHeadhunt="Select Top 8 Heaid,Left(JobName,12) As JobName,Mans,YearPay,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";
			DataView dataHeadhunt=da.ReaderDataView(SqlHeadhunt);
			lit_JobList_Headhunt.DataSource=dataHeadhunt;
			lit_JobList_Headhunt.DataBind();
			dataHeadhunt.Dispose();
		}
		#endregion

		#region 会员快速求职|Person_Showme_Bind
		private void Person_Showme_Bind()
		{
			// Lists up to eight resumes with Flag 1, VisitState 1 and cnResume 1 whose owner has
			// ShowmeFlag 1 and a ShowmeEndDate of today or later, newest ShowmeDate first. The
			// inner join to bst_Person_Account also drops resumes whose person has no account row.
			// Person_Showme_ItemDataBound reads columns 5 to 8 of this select list.
			string SqlPerson="Select Top 8 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.Sex,b.Degree,b.ShowmeDate,r.WishJob From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
			DataView dataPerson=da.ReaderDataView(SqlPerson);
			lit_Person_Showme.DataSource=dataPerson;
			lit_Person_Showme.DataBind();
			dataPerson.Dispose();
		}
		/// <summary>
		/// Reads Sex, Degree, ShowmeDate and WishJob from columns 5, 6, 7 and 8 of the
		/// Person_Showme_Bind query, so changing that select list's order breaks this handler. Sex
		/// and degree codes become display text through Person_Sex and System_Degree_Read, and the
		/// date is shown as month-day.
		/// </summary>
		protected void Person_Showme_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Showme_Sex=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Showme_Sex");
				System.Web.UI.WebControls.Label lbl_Showme_Degree=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Showme_Degree");
				System.Web.UI.WebControls.Label lbl_Showme_WishJob=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Showme_WishJob");
				System.Web.UI.WebControls.Label lbl_Showme_Date=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Showme_Date");
				string lit_Sex=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string lit_Degree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string lit_ShowmeUpdateDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string lit_ResumeWishJob=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				lbl_Showme_Sex.Text=bc.Person_Sex(lit_Sex);
				lbl_Showme_Degree.Text=sc.System_Degree_Read(lit_Degree,"1");
				// WishJob holds "|"-separated entries, and only the first entry is used. It must
				// have the form "parent-child", because both parts are passed to
				// System_JobType_Read. An entry such as "1001-1005" gives "1001" and "1005", while
				// an entry without a "-" throws at the [1] index.
				if (lit_ResumeWishJob!=DBNull.Value.ToString() && lit_ResumeWishJob.Length>0)
				{
					string[] suTemp,suTemp2;
					char[] sep={'|'};
					suTemp=lit_ResumeWishJob.Split(sep);
					string firstWishJob=suTemp[0];
					char[] sep2={'-'};
					suTemp2=firstWishJob.Split(sep2);
					lbl_Showme_WishJob.Text=sc.System_JobType_Read(suTemp2[0],suTemp2[1],"1");
				}
				lbl_Showme_Date.Text=DateTime.Parse(lit_ShowmeUpdateDate).Month.ToString()+"-"+DateTime.Parse(lit_ShowmeUpdateDate).Day.ToString();
			}				
		}
		#endregion

		#region 会员自我推荐|Person_Advance_Bind
		private void Person_Advance_Bind()
		{
			// Lists the eight most recently updated self-promotion entries with Flag 1 whose
			// person has both an account row and a basic-info row, because of the two inner joins.
			string SqlAdvance="Select Top 8 d.Advid,a.Perid,b.Sex,b.Degree,d.WishJob,d.UpdateDate From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where d.Flag=1 Order By d.UpdateDate Desc";
			DataView dataAdvance=da.ReaderDataView(SqlAdvance);
			lit_Person_Advance.DataSource=dataAdvance;
			lit_Person_Advance.DataBind();
			dataAdvance.Dispose();
		}
		/// <summary>
		/// Same formatting as Person_Showme_ItemDataBound, but the positions are shifted to Sex 2,
		/// Degree 3, WishJob 4 and UpdateDate 5 to match the Person_Advance_Bind select list. The
		/// same "parent-child" rule applies to the first WishJob entry.
		/// </summary>
		protected void Person_Advance_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Sex=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
				System.Web.UI.WebControls.Label lbl_Degree=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
				System.Web.UI.WebControls.Label lbl_AdvanceWishJob=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_AdvanceWishJob");
				System.Web.UI.WebControls.Label lbl_AdvanceDate=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_AdvanceDate");
				string lit_Sex=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string lit_Degree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string lit_AdvanceWishJob=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string lit_AdvanceDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				lbl_Sex.Text=bc.Person_Sex(lit_Sex);
				lbl_Degree.Text=sc.System_Degree_Read(lit_Degree,"1");
				if (lit_AdvanceWishJob!=DBNull.Value.ToString() && lit_AdvanceWishJob.Length>0)
				{
					string[] suTemp,suTemp2;
					char[] sep={'|'};
					suTemp=lit_AdvanceWishJob.Split(sep);
					string firstWishJob=suTemp[0];
					char[] sep2={'-'};
					suTemp2=firstWishJob.Split(sep2);
					lbl_AdvanceWishJob.Text=sc.System_JobType_Read(suTemp2[0],suTemp2[1],"1");
				}
				lbl_AdvanceDate.Text=DateTime.Parse(lit_AdvanceDate).Month.ToString()+"-"+DateTime.Parse(lit_AdvanceDate).Day.ToString();
			}				
		}
		#endregion

		#region 招聘信息-热门推荐
		private void Employment_Hot_Bind()
		{
			string Subid="0";
			string SqlHot="1001";
			// The code "1001" is passed to Information_HotTop together with Subid 0.
			// Employment_Hot_ItemDataBound reads the fourth column of its result as the body text.
			DataView dataHot=id.Information_HotTop(SqlHot,Subid);
			lit_Employment_Hot.DataSource=dataHot;
			lit_Employment_Hot.DataBind();
			dataHot.Dispose();
		}
		/// <summary>
		/// Makes a short plain preview of column 3. The text is cut to 25 characters plus "..."
		/// first, and then newlines, spaces, and the exact lowercase tags &lt;br&gt;, &lt;p&gt; and
		/// &lt;/p&gt; are removed, so the preview can end up shorter than 25 characters. For
		/// example, 30 characters with four spaces become 21 characters plus "...". Empty content
		/// leaves the label unset.
		/// </summary>
		protected void Employment_Hot_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Employment_Content=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Employment_Content");
				string lit_Employment_Content=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if (lit_Employment_Content.Length>0)
				{
					if (lit_Employment_Content.Length>25)
						lit_Employment_Content=lit_Employment_Content.Substring(0,25)+"...";
					lit_Employment_Content=lit_Employment_Content.Replace("\n","");
					lit_Employment_Content=lit_Employment_Content.Replace(" ","");
					lit_Employment_Content=lit_Employment_Content.Replace("<br>","");
					lit_Employment_Content=lit_Employment_Content.Replace("<p>","");
					lit_Employment_Content=lit_Employment_Content.Replace("</p>","");
					lbl_Employment_Content.Text=lit_Employment_Content;
				}
			}
		}
		#endregion

		#region 招聘信息-最新推荐
		private void Employment_New_Bind()
		{
			string Subid="0";
			string SqlNew,Typeid="1001";
			// Takes the eight newest active articles of top type 1001 for Subid 0 and joins each
			// to bst_Information_Type through TypeSubid to show the subtype name. Each title is
			// cut to 13 characters.
			SqlNew="Select Top 8 Nid,Left(Title,13) As Title,t.TypeName,UpdateDate From [bst_Information_Base] As n Inner Join [bst_Information_Type] As t On n.TypeSubid=t.Mid Where Typeid="+Typeid+" And Subid="+Subid+" And Flag=1 Order By UpdateDate Desc";
			DataView dataNew=da.ReaderDataView(SqlNew);
			lit_Employment_New.DataSource=dataNew;
			lit_Employment_New.DataBind();
			dataNew.Dispose();
		}
		#endregion

		#region 人事代理-热门推荐
		private void Hr_Hot_Bind()
		{
			string Subid="0";
			string SqlHot="1002";
			// Uses the same path as Employment_Hot_Bind with code "1002"; Hr_Hot_ItemDataBound
			// builds the previews.
			DataView dataHot=id.Information_HotTop(SqlHot,Subid);
			lit_Hr_Hot.DataSource=dataHot;
			lit_Hr_Hot.DataBind();
			dataHot.Dispose();
		}
		/// <summary>
		/// Builds the preview the same way as Employment_Hot_ItemDataBound: cut to 25 characters
		/// plus "...", then remove newlines, spaces and the three tags.
		/// </summary>
		protected void Hr_Hot_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Hr_Content=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Hr_Content");
				string lit_Hr_Content=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if (lit_Hr_Content.Length>0)
				{
					if (lit_Hr_Content.Length>25)
						lit_Hr_Content=lit_Hr_Content.Substring(0,25)+"...";
					lit_Hr_Content=lit_Hr_Content.Replace("\n","");
					lit_Hr_Content=lit_Hr_Content.Replace(" ","");
					lit_Hr_Content=lit_Hr_Content.Replace("<br>","");
					lit_Hr_Content=lit_Hr_Content.Replace("<p>","");
					lit_Hr_Content=lit_Hr_Content.Replace("</p>","");
					lbl_Hr_Content.Text=lit_Hr_Content;
				}
			}
		}
		#endregion

		#region 人事代理-最新推荐
		private void Hr_New_Bind()
		{
			string Subid="0";
			string SqlNew,Typeid="1002";
			// Same query as Employment_New_Bind with the top type changed to 1002.
			SqlNew="Select Top 8 Nid,Left(Title,13) As Title,t.TypeName,UpdateDate From [bst_Information_Base] As n Inner Join [bst_Information_Type] As t On n.TypeSubid=t.Mid Where Typeid="+Typeid+" And Subid="+Subid+" And Flag=1 Order By UpdateDate Desc";
			DataView dataNew=da.ReaderDataView(SqlNew);
			lit_Hr_New.DataSource=dataNew;
			lit_Hr_New.DataBind();
			dataNew.Dispose();
		}
		#endregion

		#region 推荐友情链接
		private void Friend_New_Bind()
		{
			string Subid="0";
			string SqlFriend;
			// Selects up to 12 active links with Classid 0 and Style 1, including LogoFile,
			// ordered by OrderNum and then by newest update to break ties.
			SqlFriend="Select Top 12 Mid,LinkName,WebUrl,LogoFile,UpdateDate From [bst_Other_FriendLink] Where Classid=0 And Style=1 And Flag=1 And Subid="+Subid+" Order by OrderNum Asc,UpdateDate Desc";
			DataView dataFriend=da.ReaderDataView(SqlFriend);
			lit_Friend_New.DataSource=dataFriend;
			lit_Friend_New.DataBind();
			dataFriend.Dispose();
		}
		#endregion

		#region 文本链接
		private void Link_New_Bind()
		{
			string Subid="0";
			string SqlLink;
			// Selects up to 80 active links with Classid 1 and Style 0, without logos, each name
			// cut to seven characters, in the same order as Friend_New_Bind.
			SqlLink="Select Top 80 Mid,Left(LinkName,7) As LinkName,WebUrl,UpdateDate From [bst_Other_FriendLink] Where Classid=1 And Style=0 And Flag=1 And Subid="+Subid+" Order by OrderNum Asc,UpdateDate Desc";
			DataView dataLink=da.ReaderDataView(SqlLink);
			lit_Link_New.DataSource=dataLink;
			lit_Link_New.DataBind();
			dataLink.Dispose();				
		}
		#endregion

		#region 论坛推荐|Bbs_Hot_Bind
		private void Bbs_Hot_Bind()
		{
			// Reads forum topics directly from dnt_topics: the eight most viewed, with higher tid
			// winning ties, each title cut to 13 characters.
			string SqlBbs="Select Top 8 tid,Left(Title,13) As Title,Postdatetime From [dnt_topics] Order By Views Desc,tid Desc";
			DataView dataBbs=da.ReaderDataView(SqlBbs);
			lit_Bbs_Hot.DataSource=dataBbs;
			lit_Bbs_Hot.DataBind();
			dataBbs.Dispose();
		}
		#endregion

		#region 底部版权信息
		private void Footer_Bind()
		{
			int Subid=0;
			// The empty DataView made here is replaced at once by the result of
			// System_Parameter_Footer for Subid 0.
			DataView dataFooter=new DataView ();
			dataFooter=sc.System_Parameter_Footer(Subid.ToString());
			lit_Footer.DataSource=dataFooter;
			lit_Footer.DataBind();
			dataFooter.Dispose();
		}
		#endregion
	}
}
