/*
 * Renders one résumé for browsing, chosen by the Perid and Resid request values, and decides how
 * much of its owner's contact detail a visitor may see. Page_Load needs a Subid in session, loads
 * site settings through Web_Parameter, hides every section panel and calls Refresh_Page.
 * Refresh_Page reads the résumé's section flags and template colours, then binds the basic-info
 * list and each enabled section's DataList. Each list's ItemDataBound handler turns one row, read
 * by column position, into HTML-encoded label text, and the basic-info handler also picks one of
 * four access panels. img_Download_Click records a download, takes one unit of the company's quota
 * for a first download, and redirects back so the reload can show the contact panel.
 */
namespace DranoVio.c_Resume.Browse
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		CResumeDetail 的摘要说明。
	/// </summary>
	public class CResumeDetail : System.Web.UI.Page
	{
		/// <summary>
		/// Page-wide values filled during the first load: site name, URL and logo from
		/// Web_Parameter, plus the résumé id, owner name and template id from Refresh_Page;
		/// pub_Subid is set on every request from the session.
		/// </summary>
		public string pub_WebName, pub_WebUrl, pub_RealName, pub_Resid, pub_Subid, pub_LogoUrl, pub_Templateid;
		/// <summary>
		/// Template colours, taken from the résumé's template row or from the fixed fallback set in
		/// Refresh_Page when that row is absent.
		/// </summary>
		public string pub_BackColor, pub_Border, pub_ModlueColor, pub_ModlueFontColor;
	
		/// <summary>
		/// One DataList per résumé section; each is bound only when Refresh_Page finds that
		/// section's flag set, except lit_ResumeBasic, which is always bound.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_ResumeBasic,lit_Educate,lit_Work,lit_Language;
		protected System.Web.UI.WebControls.DataList lit_Train,lit_ItSkill,lit_Item,lit_Cert,lit_Addons;
		/// <summary>
		/// Page-level labels filled from inside ResumeBasic_ItemDataBound rather than from a list
		/// item, so they hold the values of the last basic-info row bound.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_Appraise,lbl_SkillDesc;
		/// <summary>
		/// Section panels start hidden on the first load and are switched on by Refresh_Page
		/// according to the résumé's State* flags.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_Appraise,pan_Educate,pan_Work,pan_Language,pan_Skill;
		protected System.Web.UI.WebControls.Panel pan_Train,pan_ItSkill,pan_Item,pan_Cert,pan_Addons;
		protected System.Web.UI.WebControls.Label lbl_WorkObject,lbl_Contact1,lbl_Contact2;
		protected System.Web.UI.WebControls.Label lbl_Contact3,lbl_Email,lbl_HomePage,lbl_PostCode,lbl_Address;
		/// <summary>
		/// Exactly one of these four access panels is made visible at the end of
		/// ResumeBasic_ItemDataBound: login prompt, contact details, download offer, or the
		/// fallback when none of those applies.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_ViewContact,pan_ViewLogin,pan_ViewDownload,pan_ViewLost;
		protected System.Web.UI.WebControls.ImageButton img_Download;

		//私有变量
		private DranoVio.Components.Publics 	cls_Common 			= new DranoVio.Components.Publics();
		/// <summary>
		/// Helper objects created with each page instance; across this page they are used for
		/// reading single rows and flags, running updates, and turning stored codes into display
		/// text.
		/// </summary>
		private DranoVio.Components.Database 	cls_Connection 		= new DranoVio.Components.Database();
		private DranoVio.Components.Systems 	c_System 			= new DranoVio.Components.Systems();
		private DranoVio.Components.ResumeDB 	c_Resume 			= new DranoVio.Components.ResumeDB();
		private DranoVio.Components.CompanyDB 	c_Company			= new DranoVio.Components.CompanyDB();
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached before the
		/// Load event fires.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Windows 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 页面载入时执行此过程
		/// </summary>
		/// <param name="sender">事件源</param>
		/// <param name="e">事件数据</param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session there are no site settings to load, so the visitor is
			// sent to the home page instead.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../../Index.aspx");
			}
			else
			{
				// pub_Subid is set on every request, postbacks included, because Web_Parameter and
				// any later code read it from this field.
				pub_Subid=Session["Subid"].ToString();
				// Section setup runs only on the first request; on a postback such as the download
				// click, the lists and panels keep the state they had when the page was last
				// rendered.
				if (!this.IsPostBack)
				{
					// Runs first because it can end the whole response when the site is switched
					// off, before any résumé data is read.
					this.Web_Parameter();
					//设置初始值
					pan_Appraise.Visible = false;
					// Every section starts hidden so that only the sections whose flags
					// Refresh_Page finds set to "1" end up shown.
					pan_Educate.Visible = false;
					pan_Work.Visible = false;
					pan_Language.Visible = false;
					pan_Skill.Visible = false;
					pan_Train.Visible = false;
					pan_ItSkill.Visible = false;
					pan_Item.Visible = false;
					pan_Cert.Visible = false;
					pan_Addons.Visible = false;
					// Must run after the panels are hidden, since it only ever turns panels on.
					Refresh_Page();
				}
			}
		}
		#region 参数
		//读取参数
		private void Web_Parameter()
		{
			SqlDataReader resuperm ; 
			// The reader is read once; when the site row says WebState is "False", the stored
			// closing message is written as the whole response and the page ends there.
			resuperm = c_System.System_Parameter_SubHeader(pub_Subid);
			if(resuperm.Read())
			{
				if(resuperm["WebState"].ToString()=="False")
				{ 
					Response.Write (resuperm["CloseInfo"].ToString());
					resuperm.Close();
					Response.End ();
				}
				pub_WebName=resuperm["WebName"].ToString();
				pub_WebUrl=resuperm["WebUrl"].ToString();
				pub_LogoUrl=resuperm["LogoUrl"].ToString();
			}
			// Closes the reader in the normal path; the closed-site branch closes it itself before
			// Response.End.
			resuperm.Close();	
		}
		#endregion

		#region 页面参数
		//页面参数设置
		private void Refresh_Page() 
		{
			// Loads the résumé header row and drives the rest of the first render: template
			// colours, the basic-info list, and each optional section.
			string strSQL,Perid,Resid;
			SqlDataReader arscomper;
			Perid="0";
			Resid="0";
			// A Perid or Resid that is missing or fails IsNumeric stays "0", so the query below
			// finds no row and the visitor is sent to the error page.
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			strSQL = "Select RealName,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,TemplateID ";
			strSQL +="From [bsv_Person_Browse_Resume] Where Perid=" + Perid + " And Resid=" + Resid;
			// ReaderRow is used here as returning either a reader already on the matching row or
			// null; the null case means the Perid and Resid pair matched no row.
			arscomper = cls_Connection.ReaderRow(strSQL);
			if (arscomper!=null)  
			{
				pub_Resid = Resid.ToString ();
				pub_RealName = arscomper["RealName"].ToString();
				
				//样板信息
				strSQL = "Select * From [bst_Person_Template] Where Tid=" + arscomper["TemplateID"].ToString();
				SqlDataReader arsperm;
				arsperm = cls_Connection.ReaderRow(strSQL);
				
				if (arsperm != null)  {
					pub_Templateid = arsperm["Tid"].ToString();
					pub_BackColor = arsperm["BackColor"].ToString();
					pub_Border = arsperm["Border"].ToString();
					pub_ModlueColor = arsperm["ModlueColor"].ToString();
					pub_ModlueFontColor = arsperm["ModlueFontColor"].ToString();
					arsperm.Close();
				} else {
					// With no template row, template 1 and a fixed colour set are used, so the
					// colour fields are never left empty.
					pub_Templateid="1";
					pub_BackColor="#226995";
					pub_Border="#134A71";
					pub_ModlueColor="#226995";
					pub_ModlueFontColor="#1F6087";
				}

				//读取基本信息
				ResumeBasicList();
				
				//状态
				if (arscomper["StateAppraise"].ToString()=="1")
				{
					pan_Appraise.Visible = true;
				}
				//教育情况
				if (arscomper["StateEducate"].ToString()=="1")
				{
					pan_Educate.Visible = true;
					EducateList();
				}
				//工作经历
				if (arscomper["StateWork"].ToString()=="1")
				{
					pan_Work.Visible = true;
					WorkList();
				}
				//语言技能
				if (arscomper["StateLanguage"].ToString()=="1")
				{
					pan_Language.Visible = true;
					FillLanguage();
				}
				//专业技能
				if (arscomper["StateSkill"].ToString()=="1" 
					&& arscomper["SkillKeep"].ToString()=="1")
				{
					pan_Skill.Visible = true;
				}
				//培训
				if (arscomper["StateTrain"].ToString()=="1")
				{
					pan_Train.Visible = true;
					TrainList();
				}
				//IT技能
				if (arscomper["StateIt"].ToString()=="1")
				{
					pan_ItSkill.Visible = true;
					FillItSkill();
				}
				//项目经验
				if (arscomper["StateItem"].ToString()=="1")
				{
					pan_Item.Visible = true;
					ItemList();
				}
				//证书
				if (arscomper["StateCert"].ToString()=="1")
				{
					pan_Cert.Visible = true;
					CertList();
				}
				//补充信息
				if (arscomper["StateAddons"].ToString()=="1")
				{
					pan_Addons.Visible = true;
					AddonsList();
				}
				// The header reader stays open until every section list has been bound, because
				// each flag is read from it along the way.
				arscomper.Close();
			}
			else
			{
				// A résumé that cannot be found goes to the shared error page with error code 1001
				// and a return path to the company area.
				Response.Redirect ("../../c_Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}
		}
		#endregion

		#region 个人基本信息
		//显示列表
		private void ResumeBasicList() 
		{
			// Binds the basic-info list; the row is fetched through Person_Browse_CResumeDetail
			// with the same Perid and Resid parsing as Refresh_Page.
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_CResumeDetail(Perid,Resid);
			lit_ResumeBasic.DataSource = Dataset ;
			lit_ResumeBasic.DataBind();
			// DataBind has already built the list items from the view, so disposing it afterwards
			// does not affect what is rendered.
			Dataset.Dispose();
		}

		//详细资料
		protected void ResumeBasic_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows are filled; header, footer and separator items carry no DataItem row.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_ResumeSign;
				Label lbl_Sex,lbl_Marriage,lbl_Nation,lbl_WorkPlace;
				Label lbl_HomePlace,lbl_Degree,lbl_Polity;
				Label lbl_Graduate,lbl_Photo;
				string Perid,Resid,Sex,Marriage,Nation,WorkPlaceProvinceID,WorkPlaceCityID,HomePlaceProvinceID;
				string HomePlaceCityID,Degree,Polity,Photo,Graduate,ContactV;

				lbl_ResumeSign = (Label) e.Item.FindControl("lbl_ResumeSign");
				lbl_Sex = (Label) e.Item.FindControl("lbl_Sex");
				lbl_Marriage = (Label) e.Item.FindControl("lbl_Marriage");
				lbl_Nation = (Label) e.Item.FindControl("lbl_Nation");
				lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				lbl_HomePlace = (Label) e.Item.FindControl("lbl_HomePlace");
				lbl_Degree = (Label) e.Item.FindControl("lbl_Degree");
				lbl_Polity = (Label) e.Item.FindControl("lbl_Polity");
				lbl_Graduate = (Label) e.Item.FindControl("lbl_Graduate");
				lbl_Photo = (Label) e.Item.FindControl("lbl_Photo");

				// Columns are read by position, so the column order returned by
				// Person_Browse_CResumeDetail must match these indexes; here Resid is column 0 and
				// Perid is column 1.
				Perid = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[1].ToString() ;
				Resid = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[0].ToString() ;
				Sex = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				Marriage = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString() ;
				Nation = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString() ;
				WorkPlaceProvinceID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString() ;
				WorkPlaceCityID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString() ;
				HomePlaceProvinceID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString() ;
				HomePlaceCityID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[13].ToString() ;
				Degree = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString() ;
				Graduate = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[15].ToString() ;
				Polity = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString() ;
				Photo = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[55].ToString() ;
				ContactV = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[56].ToString() ;

				// Coded fields are turned into display text by the lookup helpers; the "1" passed
				// to the System_*_Read calls is the same argument every call on this page uses.
				lbl_Sex.Text = cls_Common.Person_Sex(Sex);
				lbl_Marriage.Text = cls_Common.Person_Marriage(Marriage);
				lbl_Nation.Text = c_System.System_Nation_Read(Nation,"1");
				lbl_WorkPlace.Text  = c_System.System_Place_Read(WorkPlaceProvinceID,WorkPlaceCityID,"1");
				lbl_HomePlace.Text  = c_System.System_Place_Read(HomePlaceProvinceID,HomePlaceCityID,"1");
				lbl_Degree.Text = c_System.System_Degree_Read(Degree,"1");
				// The graduation value is rewritten by putting the year character in place of its
				// dash and adding the month character, so "2005-07" becomes "2005年07月", and it is
				// HTML-encoded.
				if (Graduate.Length >0) lbl_Graduate.Text = HttpUtility.HtmlEncode(Graduate.Replace("-","年") + "月");
				lbl_Polity.Text= cls_Common.Person_Polity(Polity);
				// The uploaded photo is shown only when the ContactV column is "1" and a file name
				// exists; otherwise the default placeholder image is used, and both are drawn at
				// 100×120.
				if (ContactV=="1" && Photo.Length>0) {
					lbl_Photo.Text =  "<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlEncode(Photo.ToString()) + "\" width=100 height=120>";
				} else {
					lbl_Photo.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				}

				Panel  pan_CnWish;
				Label lbl_CurrentTrade,lbl_CurrentJob,lbl_CurrentJobLevel,lbl_WorkYears,lbl_CurrentPay;
				Label lbl_Abroad,lbl_WishJobProperty,lbl_WishTrade,lbl_WishJob,lbl_WishWorkPlace,lbl_WishPay;
				Label lbl_OnJobDate,lbl_Require;
				string CurrentTradeID,CurrentJobLevel,WorkYears,CurrentPay;
				string CurrentPayCurrency,CurrentPayType,Abroad,JobProperty,WishTrade,WishJob,WishWorkPlace;
				string WishPay,WishPayCurrency,WishPayType,WishDeal,OnJobDate,OnJobDateType,Require;
				string CurrentJobID,CurrentJobSubID;
				pan_CnWish = (Panel) e.Item.FindControl("pan_CnWish");
				lbl_CurrentTrade = (Label) e.Item.FindControl("lbl_CurrentTrade");
				lbl_CurrentJob = (Label) e.Item.FindControl("lbl_CurrentJob");
				lbl_CurrentJobLevel = (Label) e.Item.FindControl("lbl_CurrentJobLevel");
				lbl_WorkYears = (Label) e.Item.FindControl("lbl_WorkYears");
				lbl_CurrentPay = (Label) e.Item.FindControl("lbl_CurrentPay");
				lbl_Abroad = (Label) e.Item.FindControl("lbl_Abroad");
				lbl_WishJobProperty = (Label) e.Item.FindControl("lbl_WishJobProperty");
				lbl_WishTrade = (Label) e.Item.FindControl("lbl_WishTrade");
				lbl_WishJob  = (Label) e.Item.FindControl("lbl_WishJob");
				lbl_WishWorkPlace = (Label) e.Item.FindControl("lbl_WishWorkPlace");
				lbl_WishPay = (Label) e.Item.FindControl("lbl_WishPay");
				lbl_OnJobDate = (Label) e.Item.FindControl("lbl_OnJobDate");
				lbl_Require = (Label) e.Item.FindControl("lbl_Require");

				// The job, pay and wish fields come from columns 33 to 51, with Require at 57;
				// these positions are tied to the query result just as the indexes above are.
				CurrentTradeID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[33].ToString() ;
				CurrentJobID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[34].ToString() ;
				CurrentJobSubID = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[35].ToString() ;
				CurrentJobLevel = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[36].ToString() ;
				WorkYears = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[37].ToString() ;
				Abroad = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[38].ToString() ;
				CurrentPayType = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[39].ToString() ;
				CurrentPayCurrency = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[40].ToString() ;
				CurrentPay = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[41].ToString() ;
				JobProperty = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[42].ToString() ;
				WishTrade = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[43].ToString() ;
				WishJob = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[44].ToString() ;
				WishWorkPlace = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[45].ToString() ;
				WishPayType = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[46].ToString() ;
				WishPayCurrency = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[47].ToString() ;
				WishPay = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[48].ToString() ;
				WishDeal = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[49].ToString() ;
				OnJobDateType = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[50].ToString() ;
				OnJobDate = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[51].ToString() ;
				Require = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[57].ToString() ;
				// The pan_CnWish panel starts hidden and is shown only when column 61 is "1".
				pan_CnWish.Visible = false;

				string CnWish = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[61].ToString() ;

				if (CnWish =="1") 
				{
					pan_CnWish.Visible = true;
				}
				lbl_CurrentTrade.Text = c_System.System_Trade_Read(CurrentTradeID,"1");
				lbl_CurrentJob.Text = c_System.System_JobType_Read(CurrentJobID,CurrentJobSubID,"1");
				lbl_CurrentJobLevel.Text = cls_Common.Person_CurrentJobLevel(CurrentJobLevel);
				lbl_WorkYears.Text = cls_Common.Public_WorkYears(WorkYears);
				// Current pay is shown as pay-type text, then the encoded amount, then currency
				// text, and only when an amount is stored.
				if (CurrentPay.Length>0) lbl_CurrentPay.Text =  cls_Common.Public_PayType(CurrentPayType)+  HttpUtility.HtmlEncode(CurrentPay)+ cls_Common.Public_PayCurrency(CurrentPayCurrency);
				lbl_Abroad.Text = cls_Common.Person_Abroad(Abroad);
				lbl_WishJobProperty.Text = cls_Common.Public_JobProperty(JobProperty);

				// WishTrade holds ids each followed by '|'; the loop stops one short of the split
				// length to skip the empty piece after the last '|'. For "3|7|" the split gives
				// "3", "7" and "", and only 3 and 7 are looked up.
				if (WishTrade != System.DBNull.Value.ToString()) 
				{
					string[] sTrade;
					string TradeSort;
					sTrade = WishTrade.Split('|');
					for (int i=0;i<sTrade.Length-1;i++)   
					{
						TradeSort = "";
						TradeSort= c_System.System_Trade_Read(sTrade[i].ToString(),"1");
						// Ids that look up to empty text are dropped, and each name found goes on
						// its own line.
						if (TradeSort !="") lbl_WishTrade.Text = lbl_WishTrade.Text + TradeSort + "<br>";
					}
				}
				if (WishJob != System.DBNull.Value.ToString()) 
				{
					string[] sJob,jJob;
					string JobSort;
					// Each WishJob entry is "type-subtype" followed by '|', and each entry needs a
					// '-' so that jJob[1] exists; as with WishTrade, the last, empty piece is
					// skipped.
					sJob = WishJob.Split('|');
					for (int j=0;j<sJob.Length-1;j++)  
					{
						jJob = sJob[j].Split('-');
						JobSort = "";
						JobSort = c_System.System_JobType_Read(jJob[0].ToString(),jJob[1].ToString(),"1");
						if (JobSort !="") lbl_WishJob.Text = lbl_WishJob.Text + JobSort + "<br>";
					}
				}
				if (WishWorkPlace != System.DBNull.Value.ToString()) 
				{
					string[] sPlace,jPlace;
					string PlaceSort;
					// Wished work places use the same "province-city|" format; each name found is
					// appended after a "、" separator.
					sPlace = WishWorkPlace.Split('|');
					for (int k=0;k<sPlace.Length-1;k++)   
					{
						jPlace = sPlace[k].Split('-');
						PlaceSort = "";
						PlaceSort = c_System.System_Place_Read(jPlace[0].ToString(),jPlace[1].ToString(),"1");
						if (PlaceSort !="") lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text +"、" + PlaceSort;
					}
					// Drops the one leading "、" added before the first name, so "、A、B" becomes
					// "A、B".
					if (lbl_WishWorkPlace.Text.Length >0) lbl_WishWorkPlace.Text=lbl_WishWorkPlace.Text.Substring(1).ToString();
				}
				if (WishPay.Length>0) lbl_WishPay.Text =  cls_Common.Public_PayType(WishPayType)+  HttpUtility.HtmlEncode(WishPay)+ cls_Common.Public_PayCurrency(WishPayCurrency);
				// When WishDeal is "1", the negotiable marker is appended after any amount shown,
				// or on its own if no amount is stored.
				if (WishDeal=="1") lbl_WishPay.Text = lbl_WishPay.Text + " 面议";
				// OnJobDateType "0" means a free-text date stored in OnJobDate, which is shown
				// encoded; any other value is shown as the text its code maps to.
				if (OnJobDateType!="0") 
					lbl_OnJobDate.Text = cls_Common.Person_OnDateType(OnJobDateType) ;
				else
					lbl_OnJobDate.Text = HttpUtility.HtmlEncode(OnJobDate) ;
				if (Require.Length>0) 
				{
					// The text is encoded before newlines and spaces are replaced, so the "<br>"
					// and "&nbsp;" added afterwards stay as markup while the user's own text
					// cannot add any.
					Require=HttpUtility.HtmlEncode(Require);
					Require=Require.Replace("\n","<br>");
					Require=Require.Replace(" ","&nbsp;");
					// The encoded text is wrapped in a complete table row with a label cell and
					// followed by a one-pixel divider row, so the markup around lbl_Require must
					// be a table that expects rows.
					lbl_Require.Text = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + Require + "</td></tr>";
					lbl_Require.Text += "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				//页头基本信息
				lbl_ResumeSign.Text ="";
				if (lbl_CurrentTrade.Text.Length>0)  lbl_ResumeSign.Text = lbl_ResumeSign.Text + " | "  + lbl_CurrentTrade.Text.ToString() ;
				if (lbl_WorkYears.Text.Length>0)  lbl_ResumeSign.Text = lbl_ResumeSign.Text + " | "  + lbl_WorkYears.Text.ToString() ;
				if (lbl_Degree.Text.Length >0) lbl_ResumeSign.Text = lbl_ResumeSign.Text  + " | " + lbl_Degree.Text.ToString();
				if (lbl_WorkPlace.Text.Length >0) lbl_ResumeSign.Text = lbl_ResumeSign.Text  + " | " + lbl_WorkPlace.Text.ToString();
				if (lbl_ResumeSign.Text.Length>3) lbl_ResumeSign.Text = lbl_ResumeSign.Text.Substring(3);

				string Appraise,WorkObject;
				string Contact1,Contact2,Contact3,Email,HomePage,PostCode,Address;
				string Contact1V,Contact2V,Contact3V;
					
				Appraise = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[31].ToString() ;
				WorkObject = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[32].ToString() ;
					
				// Self-appraisal, career goal and skill description are encoded first and then
				// given line breaks and non-breaking spaces, following the same order as Require
				// above.
				if (Appraise.Length>0) 
				{
					Appraise = HttpUtility.HtmlEncode(Appraise);
					Appraise = Appraise.Replace("\n","<br>");
					Appraise=Appraise.Replace(" ","&nbsp;");
					lbl_Appraise.Text = Appraise;
				}
				if (WorkObject.Length>0) 
				{
					WorkObject = HttpUtility.HtmlEncode(WorkObject);
					WorkObject = WorkObject.Replace("\n","<br>");
					WorkObject = WorkObject.Replace(" ","&nbsp;");
					lbl_WorkObject.Text = "<TR vAlign=top>";
					lbl_WorkObject.Text += "<TD style=PADDING-LEFT: 5px>职业目标：</TD><TD>" + WorkObject + "</TD>";
					lbl_WorkObject.Text += "</TR>";
					lbl_WorkObject.Text += "<TR>";
					lbl_WorkObject.Text += "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_WorkObject.Text += "</TR>";
				}

				string SkillDesc ;
				SkillDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[52].ToString() ;

				if (SkillDesc.Length>0) 
				{
					SkillDesc = HttpUtility.HtmlEncode(SkillDesc);
					SkillDesc = SkillDesc.Replace("\n","<br>");
					SkillDesc = SkillDesc.Replace(" ","&nbsp;");
					lbl_SkillDesc.Text = SkillDesc;
				}

				Email = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[2].ToString() ;
				Contact1 = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[17].ToString() ;
				Contact2 = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[18].ToString() ;
				Contact3 = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[19].ToString() ;
				Contact1V = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[20].ToString() ;
				Contact2V = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[21].ToString() ;
				Contact3V = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[22].ToString() ;
				HomePage = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[25].ToString() ;
				PostCode = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[23].ToString() ;
				Address = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[24].ToString() ;

				// The e-mail is HTML-encoded both in the mailto link and in its visible text.
				lbl_Email.Text = "<a href=\"mailto:" + HttpUtility.HtmlEncode(Email) + "\">" + HttpUtility.HtmlEncode(Email) + "</a>";

				string ContactSign;

				// Each of the three contact slots is shown only when it has both a contact-type
				// code and a value; the type code is turned into the row's label text.
				if (Contact1V != System.DBNull.Value.ToString())
				{
					if (Contact1.Length>0) 
					{
						ContactSign = c_System.System_Contactway_Read(Contact1V,"1");
						lbl_Contact1.Text = "<tr>";
						lbl_Contact1.Text += "<td width=14% style=PADDING-LEFT:5px>" + ContactSign + "：</td>";
						lbl_Contact1.Text += "<td width=86%>" + HttpUtility.HtmlEncode(Contact1) + "</td>";
						lbl_Contact1.Text += "</tr>";
						lbl_Contact1.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
					}
				}
				if (Contact2V != System.DBNull.Value.ToString())
				{
					if (Contact2.Length>0) 
					{
						ContactSign = c_System.System_Contactway_Read(Contact2V,"1");
						lbl_Contact2.Text = "<tr>";
						lbl_Contact2.Text += "<td width=14% style=PADDING-LEFT:5px>" + ContactSign + "：</td>";
						lbl_Contact2.Text += "<td width=86%>" + HttpUtility.HtmlEncode(Contact2) + "</td>";
						lbl_Contact2.Text += "</tr>";
						lbl_Contact2.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
					}
				}
				if (Contact3V != System.DBNull.Value.ToString())
				{
					if (Contact3.Length>0) 
					{
						ContactSign = c_System.System_Contactway_Read(Contact3V,"1");
						lbl_Contact3.Text = "<tr>";
						lbl_Contact3.Text += "<td width=14% style=PADDING-LEFT:5px>" + ContactSign + "：</td>";
						lbl_Contact3.Text += "<td width=86%>" + HttpUtility.HtmlEncode(Contact3) + "</td>";
						lbl_Contact3.Text += "</tr>";
						lbl_Contact3.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
					}
				}
				if (HomePage.Length>0)
				{
					lbl_HomePage.Text +="<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
					string HomePageText = HttpUtility.HtmlEncode(HomePage);
					// The home page becomes a clickable link only when IsWebLink accepts it;
					// otherwise the encoded text is shown without a link.
					if (IsWebLink(HomePage))
						lbl_HomePage.Text +="<td width=86%><a href=\"" + HomePageText + "\" target=_blank>" + HomePageText + "</a></td>";
					else
						lbl_HomePage.Text +="<td width=86%>" + HomePageText + "</td>";
					lbl_HomePage.Text +="</tr>";
					lbl_HomePage.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// A post code made only of spaces counts as empty, and the code is trimmed before
				// display.
				if (PostCode.Trim().Length>0)
				{
					lbl_PostCode.Text +="<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
					lbl_PostCode.Text +="<td width=86%>" + HttpUtility.HtmlEncode(PostCode.Trim().ToString()) + "</td>";
					lbl_PostCode.Text +="</tr>";
					lbl_PostCode.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (Address.Length>0)
				{
					lbl_Address.Text +="<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
					lbl_Address.Text +="<td width=86%>" + HttpUtility.HtmlEncode(Address) + "</td>";
					lbl_Address.Text +="</tr>";
					lbl_Address.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				//show or not
				string Comid="0",Username="0",downAccount="0",IsDown="0";
				string downSQL;

				SqlDataReader ars;

				// With no company in session, Comid stays "0" for the two queries below.
				if (Session["Comid"]!=null)
				{
					Comid = Session["Comid"].ToString();
				}
				// Perid here comes from the bound row, so the owner is recognised when the session
				// Perid matches the résumé's own person id.
				if (Session["Perid"]!=null && Perid == Session["Perid"].ToString())
				{
					Username = "1";
				}
				downSQL = "Select Mid From [bst_Company_ResumeDownload] Where Comid="+Comid + " And Perid="+Perid + " And Resid=" + Resid;
				// ReaderFlag is used as a yes/no test for whether this company already has a
				// download record for this résumé.
				if (cls_Connection.ReaderFlag(downSQL))
				{
					downAccount = "1";
				}
				downSQL = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + Comid;
				ars = cls_Connection.ReaderRows(downSQL);
				// Only the first account row is read; with no row, IsDown stays "0".
				if (ars.Read())
				{
					string ResumeNum = ars["ResumeNum"].ToString();
					string Finaldate = ars["BeginDate"].ToString();
					string Enddate = ars["EndDate"].ToString();
					// Downloading is open only while quota remains and the current time falls
					// between BeginDate and EndDate inclusive; ResumeNum and both dates must
					// convert, or Convert throws.
					if (Convert.ToInt32(ResumeNum) > 0 && Convert.ToDateTime(Finaldate)<= DateTime.Now && Convert.ToDateTime(Enddate)>= DateTime.Now)
					{
						IsDown = "1";
					}
				}
				ars.Close();

				// A visitor who is neither a company user, nor a SuperName session, nor the owner
				// sees only the login prompt.
				if (Session["Comid"]==null &&
					Session["SuperName"]==null &&
					Username == "0") 
				{
					pan_ViewLogin.Visible=true;
					pan_ViewDownload.Visible=false;
					pan_ViewLost.Visible=false;
					pan_ViewContact.Visible=false;
				} 
				else 
				{
					pan_ViewLogin.Visible=false;
					pan_ViewDownload.Visible=false;
					pan_ViewLost.Visible=false;
					pan_ViewContact.Visible=false;
					// Contact details are shown to a company that already downloaded this résumé,
					// to a SuperName session, or to the owner; the others fall through to the
					// download offer or to the fallback panel.
					if (downAccount == "1" 
						|| Session["SuperName"]!=null 
						|| Username=="1") 
					{
						
						pan_ViewContact.Visible=true;

						// Only a company that has downloaded before has its view counted, by
						// adding one to Clicks and refreshing UpdateDate; the owner and SuperName
						// views change nothing.
						if (downAccount == "1")
						{
							downSQL = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid  ;
							cls_Connection.UpdateData(downSQL);
						}
					} 
					else if (IsDown == "1") pan_ViewDownload.Visible=true;
					else pan_ViewLost.Visible=true;
				}
			}
		}
		#endregion

		#region 个人学习经历
		/// <summary>
		/// Section loaders share one pattern: parse Perid and Resid as Refresh_Page does, fetch the
		/// section rows through ResumeDB with "1" as the third argument, bind, then dispose the
		/// view.
		/// </summary>
		private void EducateList() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_Educate(Perid,Resid,"1");
			lit_Educate.DataSource = Dataset ;
			lit_Educate.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Educate_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Education rows use columns 3 to 6 for the begin and end year and month, 8 for the
			// place, 9 for the degree code, 10 for the certificate and 13 for the description.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_EducateDate;
				Label lbl_EducateDegree,lbl_Place,lbl_SpecialtyDesc;
				string BeginYear,BeginMonth,EndYear,EndMonth;
				string EducateDegree,EducateSchool,CertName,SpecialtyDesc;

				lbl_EducateDate = (Label) e.Item.FindControl("lbl_EducateDate");
				lbl_EducateDegree = (Label) e.Item.FindControl("lbl_EducateDegree");
				lbl_Place = (Label) e.Item.FindControl("lbl_Place");
				lbl_SpecialtyDesc = (Label) e.Item.FindControl("lbl_SpecialtyDesc");

				BeginYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				BeginMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				EndYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString() ;
				EndMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString() ;
				EducateDegree = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString() ;
				EducateSchool = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString() ;
				CertName = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString() ;
				SpecialtyDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[13].ToString() ;

				lbl_EducateDate.Text = BeginYear + "年"  +  BeginMonth + "月 - ";
				// An EndYear of "0" marks an entry that has not ended, so the range reads e.g.
				// "2003年9月 - 至今" instead of showing an end month.
				if (EndYear== "0") 
					lbl_EducateDate.Text = lbl_EducateDate.Text + "至今" ; 
				else 
					lbl_EducateDate.Text = lbl_EducateDate.Text + EndYear + "年"  +  EndMonth + "月";
				lbl_EducateDegree.Text = c_System.System_Degree_Read(EducateDegree,"1") ;
				// The place and certificate row appears when either value exists; the one that is
				// missing shows as an empty cell.
				if (EducateSchool.Length>0 || CertName.Length>0) 
				{
					lbl_Place.Text = "<TR bgColor=#ffffff>";
					lbl_Place.Text = lbl_Place.Text + "<TD width=14%>所 在 地：</TD><TD width=36%>" + HttpUtility.HtmlEncode(EducateSchool) + "</TD>";
					lbl_Place.Text = lbl_Place.Text + "<TD width=14%>证书：</TD><TD>" + HttpUtility.HtmlEncode(CertName) + "</TD>";
					lbl_Place.Text += "</TR>";
				}
				if (SpecialtyDesc.Length>0)
				{
					SpecialtyDesc = HttpUtility.HtmlEncode(SpecialtyDesc);
					SpecialtyDesc = SpecialtyDesc.Replace("\n","<br>");
					SpecialtyDesc = SpecialtyDesc.Replace(" ","&nbsp;");
					lbl_SpecialtyDesc.Text = "<TR bgColor=#ffffff>";
					lbl_SpecialtyDesc.Text = lbl_SpecialtyDesc.Text + "<TD width=14%>专业描述：</TD><TD colSpan=3>" + SpecialtyDesc + "</TD>";
					lbl_SpecialtyDesc.Text += "</TR>";
				}
			}
		}
		#endregion

		#region 个人工作经历
		private void WorkList() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_Work(Perid,Resid,"1");
			lit_Work.DataSource = Dataset ;
			lit_Work.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Work_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Work rows keep the date columns at 3 to 6 like education, then trade, company type,
			// size and city at 8 to 11, and job description and leaving reason at 14 and 15.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_WorkDate;
				Label lbl_CompanyTrade,lbl_CompanyProperty,lbl_CompanyEmployee,lbl_JobDesc,lbl_Leavereason;
				string BeginYear,BeginMonth,EndYear,EndMonth;
				string CompanyTrade,CompanyProperty,CompanyEmployee,WorkCompanyCity,JobDesc,Leavereason;

				lbl_WorkDate = (Label) e.Item.FindControl("lbl_WorkDate");
				lbl_CompanyTrade = (Label) e.Item.FindControl("lbl_CompanyTrade");
				lbl_CompanyProperty = (Label) e.Item.FindControl("lbl_CompanyProperty");
				lbl_CompanyEmployee = (Label) e.Item.FindControl("lbl_CompanyEmployee");
				lbl_JobDesc = (Label) e.Item.FindControl("lbl_JobDesc");
				lbl_Leavereason = (Label) e.Item.FindControl("lbl_Leavereason");
				
				BeginYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				BeginMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				EndYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString() ;
				EndMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString() ;
				CompanyTrade = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString() ;
				CompanyProperty = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString() ;
				CompanyEmployee = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString() ;
				WorkCompanyCity = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString() ;
				JobDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[14].ToString() ;
				Leavereason = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[15].ToString() ;

				lbl_WorkDate.Text = BeginYear + "年"  +  BeginMonth + "月 - ";
				if (EndYear== "0") 
					lbl_WorkDate.Text = lbl_WorkDate.Text + "至今" ; 
				else 
					lbl_WorkDate.Text = lbl_WorkDate.Text + EndYear + "年"  +  EndMonth + "月";

				if (CompanyTrade!=System.DBNull.Value.ToString()) 
					lbl_CompanyTrade.Text = c_System.System_Trade_Read(CompanyTrade,"1");
				// A company type of "0" counts as not given, the same as a null value.
				if (CompanyProperty!=System.DBNull.Value.ToString() && CompanyProperty!="0")
					lbl_CompanyProperty.Text = cls_Common.Company_Property(CompanyProperty) ;
				// The size and location row is built when either a city or a non-zero size exists;
				// the size cell then shows whatever Company_Employee returns for the stored value.
				if (WorkCompanyCity.Length>0 || (CompanyEmployee!=System.DBNull.Value.ToString() && CompanyEmployee !="0")) 
				{
					lbl_CompanyEmployee.Text = "<TR bgColor=#ffffff>";
					lbl_CompanyEmployee.Text = lbl_CompanyEmployee.Text + "<TD width=14%>公司规模：</TD><TD width=36%>" + cls_Common.Company_Employee(CompanyEmployee) + "</TD>";
					lbl_CompanyEmployee.Text = lbl_CompanyEmployee.Text + "<TD width=14%>工作地点：</TD><TD>" + HttpUtility.HtmlEncode(WorkCompanyCity) + "</TD>";
					lbl_CompanyEmployee.Text += "</TR>";
				}
				if (JobDesc.Length>0) 
				{
					JobDesc = HttpUtility.HtmlEncode(JobDesc);
					JobDesc = JobDesc.Replace("\n","<br>");
					JobDesc = JobDesc.Replace(" ","&nbsp;");
					lbl_JobDesc.Text = "<TR bgColor=#ffffff>";
					lbl_JobDesc.Text = lbl_JobDesc.Text + "<TD width=14%>工作描述：</TD><TD colSpan=3>" + JobDesc + "</TD>";
					lbl_JobDesc.Text += "</TR>";
				}
				if (Leavereason.Length>0) 
				{
					lbl_Leavereason.Text = "<TR bgColor=#ffffff>";
					lbl_Leavereason.Text = lbl_Leavereason.Text + "<TD width=14%>离职原因：</TD><TD colSpan=3>" + HttpUtility.HtmlEncode(Leavereason) + "</TD>";
					lbl_Leavereason.Text += "</TR>";
				}
			}
		}
		#endregion

		#region 个人语言技能
		private void FillLanguage() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Language_List(Perid,Resid,"1");
			lit_Language.DataSource = Dataset ;
			lit_Language.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Language_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Each language row maps column 3 to a language name and column 4 to a mastery level.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_LanguageName;
				Label lbl_Mastery;
				string LanguageName,LanguageMastery;

				lbl_LanguageName = (Label) e.Item.FindControl("lbl_LanguageName");
				lbl_Mastery = (Label) e.Item.FindControl("lbl_Mastery");
				
				LanguageName = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				LanguageMastery = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;

				lbl_LanguageName.Text = c_System.System_Language_Read(LanguageName,"1");
				lbl_Mastery.Text = cls_Common.Person_LanguageMastery(LanguageMastery);
			}
		}
		#endregion

		#region 个人培训情况
		private void TrainList() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_Train(Perid,Resid,"1");
			lit_Train.DataSource = Dataset ;
			lit_Train.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Train_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Training rows follow the same date layout as education and work, with the course
			// description in column 11.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_TrainDate;
				Label lbl_TrainDesc;
				string BeginYear,BeginMonth,EndYear,EndMonth,TrainDesc;
	
				lbl_TrainDate = (Label) e.Item.FindControl("lbl_TrainDate");
				lbl_TrainDesc = (Label) e.Item.FindControl("lbl_TrainDesc");
				
				BeginYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				BeginMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				EndYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString() ;
				EndMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString() ;
				TrainDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString() ;

				lbl_TrainDate.Text = BeginYear + "年"  +  BeginMonth + "月 - ";
				if (EndYear== "0") 
					lbl_TrainDate.Text = lbl_TrainDate.Text + "至今" ; 
				else 
					lbl_TrainDate.Text = lbl_TrainDate.Text + EndYear + "年"  +  EndMonth + "月";
				if (TrainDesc.Length>0) 
				{
					TrainDesc = HttpUtility.HtmlEncode(TrainDesc);
					TrainDesc = TrainDesc.Replace("\n","<br>");
					TrainDesc=TrainDesc.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text = "<TR bgColor=#ffffff>";
					lbl_TrainDesc.Text = lbl_TrainDesc.Text + "<TD width=14%>课程描述：</TD><TD colSpan=3>" + TrainDesc + "</TD>";
					lbl_TrainDesc.Text += "</TR>";
				}
			}
		}
		#endregion

		#region 个人IT技能
		private void FillItSkill() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_ItSkill(Perid,Resid,"1");
			lit_ItSkill.DataSource = Dataset ;
			lit_ItSkill.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void ItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// An IT skill is named from its type and name codes in columns 3 and 4; its level in
			// column 6 uses the same mastery mapping as languages.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_SkillName,lbl_ItMastery;
				string KeepItSkillType,KeepItSkillName,ItSkillMastery;

				lbl_SkillName = (Label) e.Item.FindControl("lbl_SkillName");
				lbl_ItMastery = (Label) e.Item.FindControl("lbl_ItMastery");
				
				KeepItSkillType = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				KeepItSkillName = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				ItSkillMastery = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString() ;

				lbl_SkillName.Text = c_System.System_ItSkill_Read(KeepItSkillType,KeepItSkillName,"1");
				lbl_ItMastery.Text = cls_Common.Person_LanguageMastery(ItSkillMastery);
			}
		}
		#endregion

		#region 个人项目经验
		private void ItemList() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_Item(Perid,Resid,"1");
			lit_Item.DataSource = Dataset ;
			lit_Item.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Item_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Project rows: dates in columns 3 to 6, then software, hardware, tools, project
			// description and responsibility description in columns 8 to 12; each optional part
			// renders only when it is non-empty.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_ItemDate;
				Label lbl_Software,lbl_Hardware,lbl_ToolName,lbl_ItemDesc,lbl_BurdenDesc;
				string BeginYear,BeginMonth,EndYear,EndMonth;
				string Software,Hardware,ToolName,ItemDesc,BurdenDesc;

				lbl_ItemDate = (Label) e.Item.FindControl("lbl_ItemDate");
				lbl_Software = (Label) e.Item.FindControl("lbl_Software");
				lbl_Hardware = (Label) e.Item.FindControl("lbl_Hardware");
				lbl_ToolName = (Label) e.Item.FindControl("lbl_ToolName");
				lbl_ItemDesc = (Label) e.Item.FindControl("lbl_ItemDesc");
				lbl_BurdenDesc = (Label) e.Item.FindControl("lbl_BurdenDesc");
				
				BeginYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				BeginMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				EndYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString() ;
				EndMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString() ;
				Software = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString() ;
				Hardware = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString() ;
				ToolName = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[10].ToString() ;
				ItemDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[11].ToString() ;
				BurdenDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[12].ToString() ;

				lbl_ItemDate.Text = BeginYear + "年"  +  BeginMonth + "月 - ";
				if (EndYear== "0") 
					lbl_ItemDate.Text = lbl_ItemDate.Text + "至今" ; 
				else 
					lbl_ItemDate.Text = lbl_ItemDate.Text + EndYear + "年"  +  EndMonth + "月";
				if (Software.Length>0) 
				{
					lbl_Software.Text = "<TR bgColor=#ffffff>";
					lbl_Software.Text = lbl_Software.Text + "<TD width=14%>软件环境：</TD><TD width=86%>" + HttpUtility.HtmlEncode(Software) + "</TD>";
					lbl_Software.Text += "</TR>";
				}
				if (Hardware.Length>0) 
				{
					lbl_Hardware.Text = "<TR bgColor=#ffffff>";
					lbl_Hardware.Text = lbl_Hardware.Text + "<TD width=14%>硬件环境：</TD><TD width=86%>" + HttpUtility.HtmlEncode(Hardware) + "</TD>";
					lbl_Hardware.Text += "</TR>";
				}
				if (ToolName.Length>0) 
				{
					lbl_ToolName.Text = "<TR bgColor=#ffffff>";
					lbl_ToolName.Text = lbl_ToolName.Text + "<TD width=14%>开发工具：</TD><TD width=86%>" + HttpUtility.HtmlEncode(ToolName) + "</TD>";
					lbl_ToolName.Text += "</TR>";
				}
				if (ItemDesc.Length>0) 
				{
					ItemDesc = HttpUtility.HtmlEncode(ItemDesc);
					ItemDesc = ItemDesc.Replace("\n","<br>");
					ItemDesc = ItemDesc.Replace(" ","&nbsp;");
					// The two descriptions go into item labels as plain encoded text with no
					// table-row wrapper, so the row layout for them comes from the item markup.
					lbl_ItemDesc.Text = ItemDesc;
				}
				if (BurdenDesc.Length>0) 
				{
					BurdenDesc = HttpUtility.HtmlEncode(BurdenDesc);
					BurdenDesc = BurdenDesc.Replace("\n","<br>");
					BurdenDesc = BurdenDesc.Replace(" ","&nbsp;");
					lbl_BurdenDesc.Text = BurdenDesc;
				}
			}
		}
		#endregion

		#region 个人证书信息
		private void CertList() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_Certificate(Perid,Resid,"1");
			lit_Cert.DataSource = Dataset ;
			lit_Cert.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Cert_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// A certificate has only an obtained year and month, with no range or end marker.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_ObtainDate;
				Label lbl_CertName;
				string BeginYear,BeginMonth,CertificateType,Certificate,CertificateName;

				lbl_ObtainDate = (Label) e.Item.FindControl("lbl_ObtainDate");
				lbl_CertName = (Label) e.Item.FindControl("lbl_CertName");
				
				BeginYear = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				BeginMonth = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;
				CertificateType = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString() ;
				Certificate = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString() ;
				CertificateName = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString() ;

				lbl_ObtainDate.Text = BeginYear + "年"  +  BeginMonth + "月";
				
				// A typed certificate name wins over the coded type and certificate pair, which is
				// looked up only when no name was typed.
				if (CertificateName.Length>0) lbl_CertName.Text = HttpUtility.HtmlEncode(CertificateName); else lbl_CertName.Text = c_System.System_Certificate_Read(CertificateType,Certificate,"1");
			}
		}
		#endregion
		
		#region 个人补充信息
		private void AddonsList() 
		{
			DataView Dataset;
			string Perid,Resid;
			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			Dataset = c_Resume.Person_Browse_Addons(Perid,Resid,"1");
			lit_Addons.DataSource = Dataset ;
			lit_Addons.DataBind();
			Dataset.Dispose();
		}

		//详细资料
		protected void Addons_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Each supplementary item has a coded topic in column 3 and free text in column 4,
			// which gets the same encode-then-format treatment as the other long texts.
			if ( (e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem) ) 
			{
				//载入所有详细资料
				Label lbl_Topic;
				Label lbl_AddonsDesc;
				string Topic,AddonsDesc;

				lbl_Topic = (Label) e.Item.FindControl("lbl_Topic");
				lbl_AddonsDesc = (Label) e.Item.FindControl("lbl_AddonsDesc");
				
				Topic = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString() ;
				AddonsDesc = ((System.Data.DataRowView) e.Item.DataItem).Row.ItemArray[4].ToString() ;

				lbl_Topic.Text = cls_Common.Person_AddonsTopic(Topic);
				if (AddonsDesc.Length>0) 
				{
					AddonsDesc = HttpUtility.HtmlEncode(AddonsDesc);
					AddonsDesc = AddonsDesc.Replace("\n","<br>");
					AddonsDesc=AddonsDesc.Replace(" ","&nbsp;");
					lbl_AddonsDesc.Text = AddonsDesc;
				}
			}
		}
		#endregion

		//主页地址可作为链接
		private static bool IsWebLink(string url)
		{
			string s = url.Trim().ToLower();
			return s.StartsWith("http://") || s.StartsWith("https://") || s.IndexOf(':') < 0;
		}

		//下载简历控制
		protected void img_Download_Click(object sender, ImageClickEventArgs e)
		{
			// Handles the download button: the visitor must be a logged-in company, the quota is
			// checked, the download is recorded, and the page is reloaded.
			string strSQL;
			string Comid,Username = "";
			string Perid,Resid;

			Perid="0";
			Resid="0";
			if (Request.Params["Perid"]!=null && cls_Common.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = cls_Common.ReplaceString(Request.Params["Perid"].ToString());

			if (Request.Params["Resid"]!=null && cls_Common.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = cls_Common.ReplaceString(Request.Params["Resid"].ToString());

			// A visitor without a company session is sent to the company login page with a PrevUrl
			// that leads back to this résumé; Response.Redirect(string) ends the response, so the
			// session reads below are not reached.
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect ("../../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Perid=" + Perid + "&Resid=" + Resid);
			}
			Comid = Session["Comid"].ToString();
			Username = Session["comUsername"].ToString();
			
			//查看是否超过下载天数
			strSQL = "Select ResumeNum From [bst_Company_Account] Where Comid=" + Comid + " And Username='" + Username.Replace("'","''") + "'";
			SqlDataReader arscn;
			arscn = cls_Connection.ReaderRow(strSQL);

			// When no account row matches, the quota check is skipped and the handler goes on to
			// the download record.
			if (arscn !=null ) 
			{
				// With no quota left, an alert script is written and the response ends, so no
				// download is recorded and no quota is used.
				if (Convert.ToInt32(arscn["ResumeNum"].ToString()) <=0 )
				{
					Response.Write ("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
					Response.End ();
				}
				arscn.Close();
			}

			//查看此简历是否已下载
			strSQL = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid ;
			// A second download of the same résumé only raises Clicks and UpdateDate, and costs no
			// quota.
			if (cls_Connection.ReaderFlag(strSQL))
			{
				//若已下载过，更新点击次数
				strSQL = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + Comid + " And Perid=" + Perid + " And Resid=" + Resid  ;
				cls_Connection.UpdateData(strSQL);
			}
			else 
			{
				//未下载过，新建一条纪录
				c_Company.Company_ResumeDownload_Add(Comid,Username,Perid,Resid,"0");
				strSQL = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + Comid +  " And Username='" + Username.Replace("'","''") +  "' And ResumeNum>0";
				cls_Connection.UpdateData(strSQL);
			}
			// Redirecting to the same Perid and Resid reloads the page with a fresh GET, where the
			// new download record makes the contact panel visible.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Perid=" + Perid+ "&Resid=" + Resid);
		}
	}
}
