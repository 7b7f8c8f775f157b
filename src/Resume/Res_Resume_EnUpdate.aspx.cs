/*
 * Renders a signed-in person's English resume as a read-only page. On the first request, Page_Load
 * sends visitors without a session to the login page. It stops with the site's closing notice when
 * the system parameters mark the site as off, and checks that the requested Resid belongs to the
 * session's Perid. It then hides every section panel, re-shows only those whose English state flag
 * is "1", and binds each shown section's DataList. The basic-information DataList is bound last;
 * its ItemDataBound handler turns coded column values into display text through the Publics and
 * Systems lookups and also fills the page-level appraise and skill labels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using Discuz.Common;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Entity;

namespace DranoVio.Resume
{
	/// <summary>
	/// Code-behind page whose work all happens on the first, non-postback load; each section has a
	/// loader that binds a DataList and an ItemDataBound handler that formats one row at a time.
	/// </summary>
	public class Res_Resume_EnUpdate : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Web_System_Read from the WebName system parameter.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Holds the Resid string from the request once Person_Resume_GetResid has confirmed that
		/// the session's Perid owns a resume with that number.
		/// </summary>
		public string pub_Resid;
		protected System.Web.UI.WebControls.DataList lit_MyResume;
		protected System.Web.UI.WebControls.DataList lit_Educate;
		protected System.Web.UI.WebControls.Panel pan_Educate;
		protected System.Web.UI.WebControls.DataList lit_Work;
		protected System.Web.UI.WebControls.Panel pan_Work;
		protected System.Web.UI.WebControls.DataList lit_Language;
		protected System.Web.UI.WebControls.Panel pan_Language;
		protected System.Web.UI.WebControls.Panel pan_Skill;
		protected System.Web.UI.WebControls.Panel pan_Train;
		protected System.Web.UI.WebControls.DataList lit_Train;
		protected System.Web.UI.WebControls.DataList lit_ItSkill;
		protected System.Web.UI.WebControls.Panel pan_ItSkill;
		protected System.Web.UI.WebControls.Panel pan_Item;
		protected System.Web.UI.WebControls.DataList lit_Item;
		protected System.Web.UI.WebControls.DataList lit_Cert;
		protected System.Web.UI.WebControls.Panel pan_Cert;
		protected System.Web.UI.WebControls.Panel pan_Addons;
		protected System.Web.UI.WebControls.Panel pan_Appraise;
		protected System.Web.UI.WebControls.DataList lit_Addons;
		protected System.Web.UI.WebControls.Label lbl_SkillDesc;
		protected System.Web.UI.WebControls.Label lbl_Appraise;

		/// <summary>
		/// Helper components created once per page instance and shared by the loaders and the
		/// ItemDataBound handlers below.
		/// </summary>
		private	DranoVio.Components.Publics			publics = new DranoVio.Components.Publics();
		private	DranoVio.Components.Database			database = new DranoVio.Components.Database();
		private	DranoVio.Components.Systems			systemData = new DranoVio.Components.Systems();
		private	DranoVio.Components.ResumeDB			resumeDB = new DranoVio.Components.ResumeDB();
		
		/// <summary>
		/// Runs only when the page is not a postback, so a postback rebinds nothing and the lists
		/// keep whatever state the controls restore themselves.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (! Page.IsPostBack)
			{
				// Must come first: Response.Redirect ends the response, so later steps never read
				// a missing session.
				Check_Person_Validation();
				// May end the response when the site is closed, so no resume data is queried in
				// that case.
				Web_System_Read();
				// Does the ownership check and sets panel visibility, binding the flagged section
				// lists as it goes.
				Person_Resume_GetResid();
				// Binds the basic-information list last, which also fills lbl_Appraise and
				// lbl_SkillDesc shown inside the panels set up in the previous step.
				Person_Resume_ReadEn();
			}
		}

		#region 检测登录用户是否正确
		/// <summary>
		/// Sends a visitor without both Perid and perUsername in the session to the login page,
		/// passing the current path plus the Resid as Prevurl so the login can come back here.
		/// </summary>
		private void Check_Person_Validation()
		{
			// Resid defaults to "0" when the query or form has no value, so the return URL always
			// carries a Resid parameter.
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			// Both session keys are required; either one missing triggers the redirect.
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
		}
		#endregion

		#region 读取系统参数
		/// <summary>
		/// Reads the system parameters for class 0 and either ends the response with the closing
		/// message or stores the site name.
		/// </summary>
		private void Web_System_Read()
		{
			int classid = 0;
            DranoVio.Components.Systems systems = new DranoVio.Components.Systems(); 
			// The returned reader is used directly by column name, so it must be positioned on a
			// row by System_Parameter_Title when not null.
			SqlDataReader SysteEntity = systems.System_Parameter_Title(classid.ToString());
			// A null reader skips the block, leaving pub_WebName unset and letting the page
			// continue.
			if(SysteEntity != null) 
			{ 
				// Only the exact string "False" closes the page; any other value lets it go on.
				if(SysteEntity["WebState"].ToString() == "False")
				{	
					Response.Write(SysteEntity["CloseInfo"].ToString());
					// The reader is closed before Response.End because End stops execution and the
					// Close further down would not run.
					SysteEntity.Close();
					Response.End();
				}
				
				// Only reached when the site is open.
				pub_WebName = SysteEntity["WebName"].ToString();
 
				SysteEntity.Close(); 
			}		
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent has to run before base.OnInit so that the Load handler is attached
		/// before the page raises Load.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
		#endregion

		#region 读取系统Resid
		/// <summary>
		/// Confirms that the requested resume belongs to the signed-in person, then shows only the
		/// sections whose English state flag is "1" and binds their lists.
		/// </summary>
		private void Person_Resume_GetResid()
		{
			string Resid = "0";

			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			// Repeats the session check so that the Session reads just below never see null, even
			// when this method is called on its own.
			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 
			string Username = Session["perUsername"].ToString(); 
			
			// TryParse leaves residNumber at 0 for a non-numeric Resid, so for example "abc"
			// becomes "Resid=0" in the ownership query.
			int residNumber;
			int.TryParse(Resid, out residNumber);
			// Matches on both Perid and Resid, so a Resid belonging to another person returns no
			// row.
			string strSQL = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + residNumber.ToString();

			// When ReaderFlag reports no row, the visitor is sent to the error page and nothing
			// below runs.
			if(database.ReaderFlag(strSQL) == false)
			{
				Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
				Response.End();
			}

			// Stores the original string rather than residNumber; the later section loaders also
			// read Resid from the request again.
			pub_Resid = Resid;

			// Every panel is hidden first so that a missing flag, a flag other than "1", or an
			// empty state result leaves that section hidden.
			pan_Appraise.Visible = false;
	
			pan_Educate.Visible = false;
			pan_Work.Visible = false;
			pan_Language.Visible = false;
			pan_Skill.Visible = false;
			pan_Train.Visible = false;
			pan_ItSkill.Visible = false;
			pan_Item.Visible = false;
			pan_Cert.Visible = false;
			pan_Addons.Visible = false;

			// The state query receives the raw Resid string, not the parsed number used in the
			// ownership check.
			SqlDataReader SysteEntity = resumeDB.Person_Resume_ReadState(Perid,Username,Resid);
				
			// Only the first row is read; with no row, every panel stays hidden and no section
			// list is bound.
			if(SysteEntity.Read())  
			{ 			
				// Appraise and Skill, like this one, only toggle visibility; their text comes from
				// lit_MyResume_ItemDataBound during Person_Resume_ReadEn.
				if(SysteEntity["EnStateAppraise"].ToString() == "1")
					pan_Appraise.Visible = true;

				// Each remaining flag both shows its panel and binds its list, so hidden sections
				// never query their rows.
				if(SysteEntity["EnStateEducate"].ToString() == "1")
				{
					pan_Educate.Visible = true;
					Person_Resume_ReadEducate();
				}

				if(SysteEntity["EnStateWork"].ToString() == "1")
				{
					pan_Work.Visible = true;
					Person_Resume_ReadWork();
				}

				if(SysteEntity["EnStateLanguage"].ToString() == "1")
				{
					pan_Language.Visible = true;
					pan_Language_List();
				}

				if(SysteEntity["EnStateSkill"].ToString() == "1")
					pan_Skill.Visible = true;

				if(SysteEntity["EnStateTrain"].ToString() == "1")
				{
					pan_Train.Visible = true;
					pan_Train_List();
				}

				if(SysteEntity["EnStateIt"].ToString() == "1")
				{
					pan_ItSkill.Visible = true;
					pan_ItSkill_List();
				}

				if(SysteEntity["EnStateItem"].ToString() == "1")
				{
					pan_Item.Visible = true;
					pan_Item_List();
				}

				if(SysteEntity["EnStateCert"].ToString() == "1")
				{
					pan_Cert.Visible = true;
					pan_Cert_List();
				}

				if(SysteEntity["EnStateAddons"].ToString() == "1")
				{	
					pan_Addons.Visible = true;
					pan_Addons_List();
				}
			}
			// Closed whether or not a row was read.
			SysteEntity.Close();

		}
		#endregion

		#region 读取基本意向
		/// <summary>
		/// Binds the basic-information and job-wish DataList for this Perid, Username and Resid;
		/// formatting happens in lit_MyResume_ItemDataBound.
		/// </summary>
		private void Person_Resume_ReadEn()
		{
			string Resid = "0";
			Components.ResumeDB resumeReader = new Components.ResumeDB();
	
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 
			string Username = Session["perUsername"].ToString(); 
			
			DataView Dvpub_Resume = new DataView();
			// The fresh DataView built just above is replaced by the returned view right away.
			Dvpub_Resume = resumeReader.Person_Resume_ReadEnBasicWish(Perid,Username,Resid);
			lit_MyResume.DataSource = Dvpub_Resume;
			lit_MyResume.DataBind();
			// Disposing after DataBind is fine because DataBind raises every ItemDataBound event
			// before it returns.
			Dvpub_Resume.Dispose();
		}

		/// <summary>
		/// Turns one basic-information row into display text. Columns are read by position from
		/// ItemArray, so any change to the column order of the query behind
		/// Person_Resume_ReadEnBasicWish shifts every value here.
		/// </summary>
		protected void lit_MyResume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are formatted.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Flag = (Label) e.Item.FindControl("lbl_Flag");
				Label lbl_ResumeLevel = (Label) e.Item.FindControl("lbl_ResumeLevel");
				Label lbl_VisitState = (Label) e.Item.FindControl("lbl_VisitState");
				Label lbl_Sex = (Label) e.Item.FindControl("lbl_Sex");
				Label lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				Label lbl_HomePlace = (Label) e.Item.FindControl("lbl_HomePlace");
				Label lbl_Degree = (Label) e.Item.FindControl("lbl_Degree");
				Label lbl_Contact1 = (Label) e.Item.FindControl("lbl_Contact1");

				string resumeTruename = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string resumeLevel1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				// Starts from column 31 and may be overridden below from columns 58 and 59.
				string resumeLevel = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				string resumeLevel3 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[58].ToString();
				string resumeLevel4 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[59].ToString();
				string resumeLevel5 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[60].ToString();
                
				string sex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string wPlace1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
				string wPlace2 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
				string hPlace1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string hPlace2 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string Resumecontact1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
			
				// A value of "1" gives plain text; any other value gets the same lookup text
				// wrapped in an orange font tag.
				if(resumeLevel5 == "1")
					lbl_Flag.Text = publics.FlagSate(resumeLevel5);
				else
					lbl_Flag.Text = "<font color=#ff6600>" + publics.FlagSate(resumeLevel5) + "</font>";
				
				// Both columns not "1" forces level "0"; exactly one not "1" forces "1"; both "1"
				// keeps column 31. For example, 58="1" and 59="0" gives "1".
				if(resumeLevel3 != "1" && resumeLevel4 != "1")
				{
					resumeLevel = "0";
				}
				else if(resumeLevel3 != "1" || resumeLevel4 != "1")
				{
					// Reached when exactly one of the two columns is "1".
					resumeLevel = "1";
				}

				// The level picks the star image Star1_<level>.gif, and its alt text comes from
				// Resume_Level for the same value.
				lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + resumeLevel + ".gif width=55 height=10 alt=简历完整度：" + publics.Resume_Level(resumeLevel) + ">";
			    
				lbl_VisitState.Text = publics.Resume_VisitState(resumeLevel1);
				lbl_Sex.Text = publics.Person_EnSex(sex);
				// Place, degree and contact lookups all pass "2" as their last argument, as every
				// Systems lookup on this page does.
				lbl_WorkPlace.Text = systemData.System_Place_Read(wPlace1,wPlace2,"2");
				lbl_HomePlace.Text = systemData.System_Place_Read(hPlace1,hPlace2,"2");
				lbl_Degree.Text = systemData.System_Degree_Read(degree,"2");
				lbl_Contact1.Text = systemData.System_Contactway_Read(Resumecontact1,"2");

				Label lbl_CurrentTrade = (Label) e.Item.FindControl("lbl_CurrentTrade");
				Label lbl_CurrentJob = (Label) e.Item.FindControl("lbl_CurrentJob");
				Label lbl_CurrentJobLevel = (Label) e.Item.FindControl("lbl_CurrentJobLevel");
				Label lbl_WorkYears = (Label) e.Item.FindControl("lbl_WorkYears");
				Label lbl_CurrentPay = (Label) e.Item.FindControl("lbl_CurrentPay");
				Label lbl_Abroad = (Label) e.Item.FindControl("lbl_Abroad");
				Label lbl_WishJobProperty = (Label) e.Item.FindControl("lbl_WishJobProperty");
				Label lbl_WishTrade = (Label) e.Item.FindControl("lbl_WishTrade");
				Label lbl_WishJob = (Label) e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace = (Label) e.Item.FindControl("lbl_WishWorkPlace");
				Label lbl_WishPay = (Label) e.Item.FindControl("lbl_WishPay");
				Label lbl_OnJobDate = (Label) e.Item.FindControl("lbl_OnJobDate");

				// The second group of positional columns holds the current job and the wishes; the
				// pay fields are not in column order (type 18, currency 19, amount 20).
				string currentTrade = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string currentJobClass1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string currentJobClass2 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string currentJobLevel = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string workYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				string payType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string payFrom = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				string payCurrency = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string abroad = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				string wishJobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				string wishTrades = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				string wishJobs = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				string wishPlaces = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
				string wishPayFrom = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();
				string wishPayType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				string wishPayCurrency = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
				string wishPayInterview = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[28].ToString();
				string onJobDateType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[29].ToString();
				string onJobDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[30].ToString();

				lbl_CurrentTrade.Text = systemData.System_Trade_Read(currentTrade,"2");
				lbl_CurrentJob.Text = systemData.System_JobType_Read(currentJobClass1,currentJobClass2,"2");

				lbl_CurrentJobLevel.Text = publics.Person_EnCurrentJobLevel(currentJobLevel);
				lbl_WorkYears.Text = publics.Public_EnWorkYears(workYear);

				// Current pay is shown only when the amount column is non-empty, as type text,
				// then amount, then currency text.
				if(payFrom.Length > 0)
					lbl_CurrentPay.Text = publics.Public_EnPayType(payType) + payFrom + publics.Public_EnPayCurrency(payCurrency);
				lbl_Abroad.Text = publics.Person_EnAbroad(abroad);
				lbl_WishJobProperty.Text = publics.Public_EnJobProperty(wishJobProperty);
				
				// A null column comes back from ToString as the same string as
				// DBNull.Value.ToString(), so a null column skips the list.
				if(wishTrades != System.DBNull.Value.ToString())
				{
					// Entries are '|'-terminated, and the loop stops before the last split
					// element. For example, "3|7|" splits into "3", "7", "" and looks up only 3
					// and 7.
					string[]	Tarray = wishTrades.Split( '|');
					string	stTrade;
					// A lookup that returns an empty string is dropped, so unknown codes add no
					// empty line.
					for (int	i=0;i < Tarray.Length-1;i++) 
					{
						stTrade = "";
						stTrade = systemData.System_Trade_Read(Tarray[i].ToString(),"2");
						if(stTrade != "")
							lbl_WishTrade.Text = lbl_WishTrade.Text + stTrade + "<br>";
					}
				}

				// Each job entry is two codes joined by '-', for example "12-5|", and both parts
				// go to System_JobType_Read.
				if(wishJobs != System.DBNull.Value.ToString())
				{
					string[]	Tarray;
					string[]	Jarray = wishJobs.Split( '|');
					string	stJob;
					for (int	i=0;i < Jarray.Length-1;i++) 
					{
						// An entry without a '-' would leave Tarray with one element, so the [1]
						// below depends on the stored format.
						Tarray = Jarray[i].Split( '-');
						stJob = "";
						stJob = systemData.System_JobType_Read(Tarray[0].ToString(),Tarray[1].ToString(),"2");
						if(stJob != "")
							lbl_WishJob.Text = lbl_WishJob.Text + stJob + "<br>";
					}
				}


				// Place entries use the same "a-b|" format; each found place is prefixed with "、".
				if(wishPlaces != System.DBNull.Value.ToString())
				{
					string[]	Tarray;
					string[]	Parray = wishPlaces.Split( '|');
					string	stPlace;
					for (int	i=0;i < Parray.Length-1;i++) 
					{
						Tarray = Parray[i].Split( '-');
						stPlace = "";
						stPlace = systemData.System_Place_Read(Tarray[0].ToString(),Tarray[1].ToString(),"2");
						if(stPlace != "")
							lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text + "、" + stPlace;
					}
					// Dropping the first character removes the leading separator, so "、A、B"
					// becomes "A、B"; this relies on the separator being one character.
					if(lbl_WishWorkPlace.Text.Length > 0)
						lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text.Substring(1).ToString(); 
				}

				// Wished pay uses the same type, amount and currency layout as current pay.
				if(wishPayFrom.Length > 0)
					lbl_WishPay.Text = publics.Public_EnPayType(wishPayType) + wishPayFrom + publics.Public_EnPayCurrency(wishPayCurrency);
				// " Interview" is appended whenever the flag is "1", even if no amount was written
				// above.
				if(wishPayInterview == "1")
					lbl_WishPay.Text = lbl_WishPay.Text + " Interview";

				// A type other than "0" is shown as lookup text; "0" shows the raw date column 30
				// instead.
				if(onJobDateType != "0")
					lbl_OnJobDate.Text = publics.Person_EnOnDateType(onJobDateType);
				else
					lbl_OnJobDate.Text = onJobDate;

				// Fills a label outside the DataList, so with several bound rows the last
				// non-empty value remains.
				string resumeAppraise = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				if(resumeAppraise.Length > 0)
				{	
					// The text is encoded before the replacements, so the <br> and &nbsp; added
					// next stay as markup and user text cannot inject tags.
					resumeAppraise = HttpUtility.HtmlEncode(resumeAppraise);
					resumeAppraise = resumeAppraise.Replace("\n", "<br>");
					// Spaces become &nbsp; so the user's spacing and indentation survive HTML
					// rendering.
					resumeAppraise = resumeAppraise.Replace(" ", "&nbsp;");
					lbl_Appraise.Text = resumeAppraise;
				}	
			    
				// Same encoding and line-break handling as the appraise text, filling the
				// page-level skill label.
				string skillDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				if(skillDesc.Length > 0)
				{
					skillDesc = HttpUtility.HtmlEncode(skillDesc);
					skillDesc = skillDesc.Replace("\n", "<br>");
					skillDesc = skillDesc.Replace(" ", "&nbsp;");
					lbl_SkillDesc.Text = skillDesc;
				}
			}
		}
		#endregion
		
		#region 读取教育
		/// <summary>
		/// Binds the education list for the session's Perid and the requested Resid; called only
		/// when EnStateEducate is "1".
		/// </summary>
		private void Person_Resume_ReadEducate()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			// Like the other section loaders, this passes "2" as the last argument and the Resid
			// read from the request, not pub_Resid.
			DataView DvList = resumeDB.Person_Educate_List(Perid,Resid,"2");
			lit_Educate.DataSource = DvList;
			lit_Educate.DataBind();
			// Disposed after DataBind, when all ItemDataBound events have already run.
			DvList.Dispose();
		}

		/// <summary>
		/// Builds the date range and degree text for one education row from positional columns 3 to
		/// 6 and 8.
		/// </summary>
		protected void lit_Educate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_EducateDate = (Label) e.Item.FindControl("lbl_EducateDate");
				Label lbl_EducateDegree = (Label) e.Item.FindControl("lbl_EducateDegree");

				string EducateDateFYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string EducateDateFMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EducateDateTYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EducateDateTMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				// Dates are shown as year/month, for example 2005 and 9 giving "2005/9 - ".
				lbl_EducateDate.Text = EducateDateFYear + "/" + EducateDateFMonth + " - ";
				// An end year of "0" means the period is ongoing, so "2005/9 - Present" is shown
				// instead of a month.
				if(EducateDateTYear == "0")
					lbl_EducateDate.Text = lbl_EducateDate.Text + "Present";
				else
					lbl_EducateDate.Text = lbl_EducateDate.Text + EducateDateTYear + "/" + EducateDateTMonth + "";
				
				// The degree code is turned into text with the same lookup used for the
				// basic-information degree.
				lbl_EducateDegree.Text = systemData.System_Degree_Read(Degree,"2");
			}
		}
		#endregion

		#region 读取工作经历
		/// <summary>
		/// Binds the work-experience list; called only when EnStateWork is "1".
		/// </summary>
		private void Person_Resume_ReadWork()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_Work_List(Perid,Resid,"2");
			lit_Work.DataSource = DvList;
			lit_Work.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// Formats only the date range of a work row; the other fields come straight from the
		/// markup bindings.
		/// </summary>
		protected void lit_Work_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_WorkDate = (Label) e.Item.FindControl("lbl_WorkDate");
				string WorkDateFYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string WorkDateFMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string WorkDateTYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string WorkDateTMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				// Same year/month range rule as education: end year "0" shows "Present".
				lbl_WorkDate.Text = WorkDateFYear + "/" + WorkDateFMonth + " - ";
				if(WorkDateTYear == "0")
					lbl_WorkDate.Text = lbl_WorkDate.Text + "Present";
				else
					lbl_WorkDate.Text = lbl_WorkDate.Text + WorkDateTYear + "/" + WorkDateTMonth + "";
			}
		}
		#endregion
		
		#region 语言能力
		/// <summary>
		/// Binds the language list; called only when EnStateLanguage is "1".
		/// </summary>
		private void pan_Language_List()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_Language_List(Perid,Resid,"2");
			lit_Language.DataSource = DvList;
			lit_Language.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// Turns the language code in column 3 and the mastery code in column 4 into text.
		/// </summary>
		protected void lit_Language_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_LanguageName = (Label) e.Item.FindControl("lbl_LanguageName");
				Label lbl_Mastery = (Label) e.Item.FindControl("lbl_Mastery");

				string languageKey = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string languageMastery = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				lbl_LanguageName.Text = systemData.System_Language_Read(languageKey,"2");
				// The same mastery lookup is also used for IT skills.
				lbl_Mastery.Text  = publics.Person_EnLanguageMastery(languageMastery);
			}
		}
		#endregion

		#region 读取培训动态
		/// <summary>
		/// Binds the training list; called only when EnStateTrain is "1".
		/// </summary>
		private void pan_Train_List()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_Train_List(Perid,Resid,"2");
			lit_Train.DataSource = DvList;
			lit_Train.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// Formats the training date range with the same "Present" rule for an end year of "0".
		/// </summary>
		protected void lit_Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_TrainDate = (Label) e.Item.FindControl("lbl_TrainDate");
				string TrainDateFYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string TrainDateFMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string TrainDateTYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string TrainDateTMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_TrainDate.Text = TrainDateFYear + "/" + TrainDateFMonth + " - ";
				if(TrainDateTYear == "0")
					lbl_TrainDate.Text = lbl_TrainDate.Text + "Present";
				else
					lbl_TrainDate.Text = lbl_TrainDate.Text + TrainDateTYear + "/" + TrainDateTMonth + "";
			}
		}
		#endregion
		
		#region 读取IT技能列表
		/// <summary>
		/// Binds the IT skill list; called only when EnStateIt is "1".
		/// </summary>
		private void pan_ItSkill_List()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_ItSkill_List(Perid,Resid,"2");
			lit_ItSkill.DataSource = DvList;
			lit_ItSkill.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// The skill name needs both the class (column 3) and the key (column 4) for the lookup.
		/// </summary>
		protected void lit_ItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_SkillName = (Label) e.Item.FindControl("lbl_SkillName");
				Label lbl_ItSkillMastery = (Label) e.Item.FindControl("lbl_ItSkillMastery");

				string ItSkillClass = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string skillKey = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string skillMastery = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

				lbl_SkillName.Text = systemData.System_ItSkill_Read(ItSkillClass,skillKey,"2");
				// Mastery text comes from the language mastery lookup, so both lists share one
				// scale.
				lbl_ItSkillMastery.Text  = publics.Person_EnLanguageMastery(skillMastery);
			}
		}
		#endregion

		#region 读取专业作品列表
		/// <summary>
		/// Binds the project or work item list; called only when EnStateItem is "1".
		/// </summary>
		private void pan_Item_List()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_Item_List(Perid,Resid,"2");
			lit_Item.DataSource = DvList;
			lit_Item.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// Formats the item date range; an end year of "0" shows "Present".
		/// </summary>
		protected void lit_Item_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_ItemDate = (Label) e.Item.FindControl("lbl_ItemDate");
				string ItemDateFYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string ItemDateFMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string ItemDateTYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string ItemDateTMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_ItemDate.Text = ItemDateFYear + "/" + ItemDateFMonth + " - ";
				if(ItemDateTYear == "0")
					lbl_ItemDate.Text = lbl_ItemDate.Text + "Present";
				else
					lbl_ItemDate.Text = lbl_ItemDate.Text + ItemDateTYear + "/" + ItemDateTMonth + "";
			}
		}
		#endregion

		#region 读取证书资质列表
		/// <summary>
		/// Binds the certificate list; called only when EnStateCert is "1".
		/// </summary>
		private void pan_Cert_List()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_Certificate_List(Perid,Resid,"2");
			lit_Cert.DataSource = DvList;
			lit_Cert.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// Shows the obtained date as year/month, with no range, and picks the certificate name
		/// source.
		/// </summary>
		protected void lit_Cert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_ObtainDate = (Label) e.Item.FindControl("lbl_ObtainDate");
				Label lbl_CertName = (Label) e.Item.FindControl("lbl_CertName");

				string ObtainDateYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string ObtainDateMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string CertificateClass = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string CertificateKey = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CertificateKeyDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				lbl_ObtainDate.Text = ObtainDateYear + "/" + ObtainDateMonth + "";
				// A non-empty free-text description takes priority and is HTML-encoded; otherwise
				// the name comes from the class and key lookup.
				if(CertificateKeyDesc.Length > 0)
					lbl_CertName.Text = HttpUtility.HtmlEncode(CertificateKeyDesc);
				else
					lbl_CertName.Text = systemData.System_Certificate_Read(CertificateClass,CertificateKey,"2");
			}
		}
		#endregion

		#region 读取附加说明
		/// <summary>
		/// Binds the additional-notes list; called only when EnStateAddons is "1".
		/// </summary>
		private void pan_Addons_List()
		{
			string Resid = "0";
			if(Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				Resid = publics.ReplaceString(Request.Params["Resid"].ToString());

			if(Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());

			string Perid = Session["Perid"].ToString(); 

			DataView DvList = resumeDB.Person_Addons_List(Perid,Resid,"2");
			lit_Addons.DataSource = DvList;
			lit_Addons.DataBind();
			DvList.Dispose();
		}

		/// <summary>
		/// Only the topic code needs conversion; the other fields are bound in the markup.
		/// </summary>
		protected void lit_Addons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Topic = (Label) e.Item.FindControl("lbl_Topic");
				string Topic = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// The topic code in column 3 is turned into English topic text.
				lbl_Topic.Text = publics.Person_EnAddonsTopic(Topic);
			}
		}
		#endregion
	}
}
