/*
 * Renders one resume for a company to view. On the first request it checks whether the site is
 * open, reads the resume's section switches and color template, binds the basic-info list, and
 * binds each section list whose switch is on; each list fills its rows through its own
 * ItemDataBound handler. The basic-info row handler also writes several page-level labels and
 * picks which of four contact panels to show. That choice rests on the session's company, owner
 * and admin values, on any existing download record, and on the company account's remaining count
 * and date window. The image button charges the account once per resume by adding a download
 * record and lowering ResumeNum, then redirects back here so the first-request path runs again.
 * Every method that needs Perid and Resid reads them from the request itself and defaults them to
 * "0".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace DranoVio.Resume.Browse
{
	/// <summary>
	/// 企业浏览简历详细
	/// </summary>
	public class CResumeDetail : System.Web.UI.Page
	{
		//参数变量
		public string pub_WebName;
		/// <summary>
		/// pub_WebName and pub_WebUrl are filled by CheckWebState from the site parameter row. Like
		/// every pub_ field, they are set only on a first request, because Page_Load does nothing
		/// on a postback.
		/// </summary>
		public string pub_WebUrl;
		public string pub_RealName;
		public string pub_Resid;
		/// <summary>
		/// The template id and colors come from the resume's bst_Person_Template row, or from the
		/// fixed defaults in LoadResumeBasic when that row is not found.
		/// </summary>
		public string pub_Templateid;
		public string pub_BackColor;
		public string pub_Border;
		public string pub_ModlueColor;
		public string pub_ModlueFontColor;

		//控件
		protected System.Web.UI.WebControls.DataList lit_ResumeBasic;
		/// <summary>
		/// The section lists and panels below start hidden in Page_Load and are switched on one by
		/// one in LoadResumeBasic. The labels declared as page fields further down (lbl_Appraise,
		/// lbl_SkillDesc, lbl_WorkObject and the contact labels) are written directly by
		/// ResumeBasic_ItemDataBound, not found per row.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_Educate;
		protected System.Web.UI.WebControls.DataList lit_Work;
		protected System.Web.UI.WebControls.DataList lit_Language;
		protected System.Web.UI.WebControls.DataList lit_Train;
		protected System.Web.UI.WebControls.DataList lit_ItSkill;
		protected System.Web.UI.WebControls.DataList lit_Item;
		protected System.Web.UI.WebControls.DataList lit_Cert;
		protected System.Web.UI.WebControls.DataList lit_Addons;
		protected System.Web.UI.WebControls.Label lbl_Appraise;
		protected System.Web.UI.WebControls.Label lbl_SkillDesc;
		protected System.Web.UI.WebControls.Panel pan_Appraise;
		protected System.Web.UI.WebControls.Panel pan_Educate;
		protected System.Web.UI.WebControls.Panel pan_Work;
		protected System.Web.UI.WebControls.Panel pan_Language;
		protected System.Web.UI.WebControls.Panel pan_Skill;
		protected System.Web.UI.WebControls.Panel pan_Train;
		protected System.Web.UI.WebControls.Panel pan_ItSkill;
		protected System.Web.UI.WebControls.Panel pan_Item;
		protected System.Web.UI.WebControls.Panel pan_Cert;
		protected System.Web.UI.WebControls.Panel pan_Addons;
		protected System.Web.UI.WebControls.Label lbl_WorkObject;
		protected System.Web.UI.WebControls.Label lbl_Contact1;
		protected System.Web.UI.WebControls.Label lbl_Contact2;
		protected System.Web.UI.WebControls.Label lbl_Contact3;
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.Label lbl_HomePage;
		protected System.Web.UI.WebControls.Label lbl_PostCode;
		protected System.Web.UI.WebControls.Label lbl_Address;
		/// <summary>
		/// ResumeBasic_ItemDataBound first hides these four panels and then shows exactly one:
		/// login, contact, download or lost.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_ViewContact;
		protected System.Web.UI.WebControls.Panel pan_ViewLogin;
		protected System.Web.UI.WebControls.Panel pan_ViewDownload;
		protected System.Web.UI.WebControls.Panel pan_ViewLost;
		protected System.Web.UI.WebControls.ImageButton img_Download;

		//声明
		private DranoVio.Components.Publics PB = new DranoVio.Components.Publics();
		/// <summary>
		/// The helper objects are created fresh with each page instance, so one set serves one
		/// request. CheckWebState makes its own Systems instance instead of using SST.
		/// </summary>
		private DranoVio.Components.Database DB = new DranoVio.Components.Database();
		private DranoVio.Components.Systems SST = new DranoVio.Components.Systems();
		private DranoVio.Components.ResumeDB RDB = new DranoVio.Components.ResumeDB();
		private DranoVio.Components.CompanyDB CDB = new DranoVio.Components.CompanyDB();


		#region CallWebFormDesigner
		/// <summary>
		/// 页面生命周期
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//第一次访问时执行
			if (!this.Page.IsPostBack)
			{
				//检查网站状态
				CheckWebState();
				//控制面板
				pan_Appraise.Visible=false;
				// Each section panel is hidden before any data is read. LoadResumeBasic then shows
				// only those whose state column is exactly "1", so any other value, including an
				// empty one, keeps the section off.
				pan_Educate.Visible=false;
				pan_Work.Visible=false;
				pan_Language.Visible=false;
				pan_Skill.Visible=false;
				pan_Train.Visible=false;
				pan_ItSkill.Visible=false;
				pan_Item.Visible=false;
				pan_Cert.Visible=false;
				pan_Addons.Visible=false;

				//取得数据
				LoadResumeBasic();
			}
		}

		/// <summary>
		/// 检查网站状态
		/// </summary>
		private void CheckWebState()
		{
			// Sid is always 0, so the same site-parameter query runs on every first request.
			int Sid=0;
			// This local SST hides the SST field for the rest of the method.
			DranoVio.Components.Systems SST=new DranoVio.Components.Systems();
			SqlDataReader dr=SST.System_Parameter_Title(Sid.ToString());
			if (dr!=null)
			{
				// The site state is compared as the text "False". When the site is closed,
				// CloseInfo is written out as it is, the reader is closed, and Response.End stops
				// the request, so the name and URL below are never read and no page is rendered.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				// Reached only when the site is open and a parameter row was returned.
				pub_WebName=dr["WebName"].ToString();
				pub_WebUrl=dr["WebUrl"].ToString();
				dr.Close();
			}
		}


		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so that Page_Load is attached before
			// the Load event fires.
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

		#region 简历基本信息
		/// <summary>
		/// 简历基本信息
		/// </summary>
		private void LoadResumeBasic()
		{
			//处理数字型参数
			string Perid="0";
			// Both ids start as "0". A request value replaces the default only when it is present
			// and passes PB.IsNumeric, and it then goes through PB.ReplaceString before it is put
			// into SQL text. The same block is repeated in every loader and in img_Download_Click.
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// The row must match both Perid and Resid. Each State column switches one section on
			// ("1") or off, SkillKeep is a second switch for the skill panel, and TemplateID
			// selects the color row.
			string strSql="Select RealName,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,TemplateID From [bsv_Person_Browse_Resume] Where Perid="+Perid.ToString()+" And Resid="+Resid.ToString()+"";
			// A null reader is treated as "no such resume" and sends the visitor to the error page
			// in the else branch. When it is not null, its columns are read straight away with no
			// Read call.
			SqlDataReader dr=DB.ReaderRow(strSql);
			if (dr!=null)
			{
				// pub_Resid holds the validated id, not the raw request text. RealName is
				// HTML-encoded before being exposed.
				pub_Resid=Resid.ToString();
				pub_RealName=Server.HtmlEncode(dr["RealName"].ToString());

				//取得模版显示信息
				strSql="Select * From [bst_Person_Template] Where Tid="+dr["TemplateID"].ToString()+"";
				// TemplateID is put into the SQL text as read from the resume row. If no template
				// row comes back, the else branch supplies template "1" and its fixed colors.
				SqlDataReader drt=DB.ReaderRow(strSql);
				if (drt!=null)
				{
					pub_Templateid=drt["Tid"].ToString();
					pub_BackColor=drt["BackColor"].ToString();
					pub_Border=drt["Border"].ToString();
					pub_ModlueColor=drt["ModlueColor"].ToString();
					pub_ModlueFontColor=drt["ModlueFontColor"].ToString();
					drt.Close();
				}
				else
				{
					// These fixed values are the fallback when the resume's template row is not
					// found.
					pub_Templateid="1";
					pub_BackColor="#226995";
					pub_Border="#134A71";
					pub_ModlueColor="#226995";
					pub_ModlueFontColor="#1F6087";
				}

				//载入基本内容
				LoadResumeBasicInfo();

				//控制面板显示
				if (dr["StateAppraise"].ToString()=="1") pan_Appraise.Visible=true;
				// A section with its own list binds that list only when its switch is "1".
				// pan_Appraise and pan_Skill have no loader, because their text was already
				// written by the basic-info row handler during LoadResumeBasicInfo, which runs
				// whether or not those panels end up visible.
				if (dr["StateEducate"].ToString()=="1")
				{
					pan_Educate.Visible=true;
					LoadEducate();
				}
				if (dr["StateWork"].ToString()=="1")
				{
					pan_Work.Visible=true;
					LoadWork();
				}
				if (dr["StateLanguage"].ToString()=="1")
				{
					pan_Language.Visible=true;
					LoadLanguage();
				}
				// The skill panel needs both StateSkill and SkillKeep to be "1". Either one alone
				// leaves lbl_SkillDesc filled but hidden.
				if (dr["StateSkill"].ToString()=="1" && dr["SkillKeep"].ToString()=="1") pan_Skill.Visible=true;
				if (dr["StateTrain"].ToString()=="1")
				{
					pan_Train.Visible=true;
					LoadTrain();
				}
				if (dr["StateIt"].ToString()=="1")
				{
					pan_ItSkill.Visible=true;
					LoadItSkill();
				}
				if (dr["StateItem"].ToString()=="1")
				{
					pan_Item.Visible=true;
					LoadItem();
				}
				if (dr["StateCert"].ToString()=="1")
				{
					pan_Cert.Visible=true;
					LoadCert();
				}
				if (dr["StateAddons"].ToString()=="1")
				{
					pan_Addons.Visible=true;
					LoadAddons();				
				}
				// dr stays open until every section list has been bound, so the section queries
				// run while this reader is still open.
				dr.Close();
			}
			else
			{
				// Param=1001 and PrevUrl tell the error page what happened and where to return.
				// Response.Redirect ends the request by default.
				Response.Redirect("../../Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}

		}
		
		/// <summary>
		/// 取得简历基础信息列表
		/// </summary>
		private void LoadResumeBasicInfo()
		{
			//处理数字型参数
			string Perid="0";
			// The ids are parsed again from the request, with the same defaults, rather than
			// passed in by LoadResumeBasic.
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// DataBind raises ResumeBasic_ItemDataBound once per row. The items are built during
			// the bind, so the view can be disposed right afterwards.
			DataView dv=RDB.Person_Browse_CResumeDetail(Perid,Resid);
			lit_ResumeBasic.DataSource=dv;
			lit_ResumeBasic.DataBind();
			dv.Dispose(); 
		}
		
		/// <summary>
		/// Fills one basic-info row and several page-level labels. Values are taken from
		/// Row.ItemArray by position, so every index below depends on the exact column order of the
		/// view returned by RDB.Person_Browse_CResumeDetail. For example, 0 is Resid, 1 is Perid,
		/// 55 and 56 are the photo file and photo state, and 61 is the display switch. Adding or
		/// reordering a column in that view shifts every index.
		/// </summary>
		protected void ResumeBasic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only Item and
			// AlternatingItem are processed.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_ResumeSign;
				System.Web.UI.WebControls.Label lbl_Sex;
				System.Web.UI.WebControls.Label lbl_Marriage;
				System.Web.UI.WebControls.Label lbl_Nation;
				System.Web.UI.WebControls.Label lbl_WorkPlace;
				System.Web.UI.WebControls.Label lbl_HomePlace;
				System.Web.UI.WebControls.Label lbl_Degree;
				System.Web.UI.WebControls.Label lbl_Polity;
				System.Web.UI.WebControls.Label lbl_Graduate;
				System.Web.UI.WebControls.Label lbl_Photo;
				string Perid;
				string Resid;			
				string Sex;
				string Marriage;
				string NationCode;
				string WorkProvinceCode;
				string WorkCityCode;
				string CnProvinceCode;
				string CnCityCode;
				string DegreeCode;
				string PolityCode;
				string Graduate;
				string PhotoFile;
				string PhotoState;

				//控件
				lbl_ResumeSign = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ResumeSign");
				lbl_Sex = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
				lbl_Marriage = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Marriage");
				lbl_Nation = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Nation");
				lbl_WorkPlace = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
				lbl_HomePlace = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_HomePlace");
				lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
				lbl_Polity = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Polity");
				lbl_Graduate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Graduate");
				lbl_Photo = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Photo");

				//赋值
				Perid=((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				// This Perid comes from the bound row, not from the query string. It is the value
				// compared with Session["Perid"] in the owner check further down.
				Resid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();	
				Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				Marriage=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				NationCode=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				WorkProvinceCode=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				WorkCityCode=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				CnProvinceCode=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				CnCityCode=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				DegreeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				PolityCode=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				Graduate=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				PhotoFile=((DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
				PhotoState=((DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

				//处理参数
				lbl_Sex.Text=PB.Person_Sex(Sex);
				lbl_Marriage.Text=PB.Person_Marriage(Marriage);
				// The code lookups all pass "1" as their last argument, as do the other lookups on
				// this page.
				lbl_Nation.Text=SST.System_Nation_Read(NationCode,"1");
				lbl_WorkPlace.Text=SST.System_Place_Read(WorkProvinceCode,WorkCityCode,"1");
				lbl_HomePlace.Text=SST.System_Place_Read(CnProvinceCode,CnCityCode,"1");
				lbl_Degree.Text=SST.System_Degree_Read(DegreeCode,"1");
				// Graduate is stored as year and month joined by '-'. For a value such as
				// "2005-07", Replace gives "2005年07", which is encoded, and "月" is appended to
				// give "2005年07月". An empty value leaves the label blank.
				if (Graduate.Length>0)
					lbl_Graduate.Text=Server.HtmlEncode(Graduate.Replace("-","年"))+"月";
				lbl_Polity.Text=PB.Person_Polity(PolityCode);
				// The uploaded photo is used only when PhotoState is "1" and a file name exists;
				// in every other case the default picture is shown. The file name is HTML-encoded
				// inside the src attribute.
				if (PhotoState=="1" && PhotoFile.Length>0)
					lbl_Photo.Text="<img src=\"../../UpLoadfiles/Person/PhotoFile/"+Server.HtmlEncode(PhotoFile.ToString())+"\" width=100 height=120>";
				else
					lbl_Photo.Text="<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

				#region 求职意向
				//声明
				System.Web.UI.WebControls.Panel pan_CnWish;
				System.Web.UI.WebControls.Label lbl_CurrentTrade;
				System.Web.UI.WebControls.Label lbl_CurrentJob;
				System.Web.UI.WebControls.Label lbl_CurrentJobLevel;
				System.Web.UI.WebControls.Label lbl_WorkYears;
				System.Web.UI.WebControls.Label lbl_CurrentPay;
				System.Web.UI.WebControls.Label lbl_Abroad;
				System.Web.UI.WebControls.Label lbl_WishJobProperty;
				System.Web.UI.WebControls.Label lbl_WishTrade;
				System.Web.UI.WebControls.Label lbl_WishJob;
				System.Web.UI.WebControls.Label lbl_WishWorkPlace;
				System.Web.UI.WebControls.Label lbl_WishPay;
				System.Web.UI.WebControls.Label lbl_OnJobDate;
				System.Web.UI.WebControls.Label lbl_Require;
				string CurrentTradeCode;
				string CurrentJobTypeCode;
				string CurrentPropertyCode;
				string CurrentJobLevelCode;
				string CurrentYears;
				string CurrentPayType;
				string CurrentPay;
				string CurrentPayCurrency;
				string TransAbroad;
				string WishJobPropertyCode;
				string WishTradeCode;
				string WishJobTypeCode;
				string WishPlace;
				string WishPayType;
				string WishPayCurrency;
				string WishPay;
				string WishPaySecret;
				string OnJobDateID;
				string OnJobDate;
				string AddDesc;
				string DisplayResume;

				//控件
				pan_CnWish=(System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_CnWish");
				lbl_CurrentTrade=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentTrade");
				lbl_CurrentJob=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJob");
				lbl_CurrentJobLevel=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJobLevel");
				lbl_WorkYears=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkYears");
				lbl_CurrentPay=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentPay");
				lbl_Abroad=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Abroad");
				lbl_WishJobProperty=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishJobProperty");
				lbl_WishTrade=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishTrade");
				lbl_WishJob=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishJob");
				lbl_WishWorkPlace=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishWorkPlace");
				lbl_WishPay=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishPay");
				lbl_OnJobDate=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_OnJobDate");
				lbl_Require=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Require");

				//赋值
				CurrentTradeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
				// The indices are not read in column order. Current pay type, currency and amount
				// are 39, 40 and 41, and transfer abroad (38) sits between years (37) and pay
				// type.
				CurrentJobTypeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				CurrentPropertyCode=((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				CurrentJobLevelCode=((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				CurrentYears=((DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
				CurrentPayType=((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				CurrentPay=((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
				CurrentPayCurrency=((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				TransAbroad=((DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				WishJobPropertyCode=((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
				WishTradeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				WishJobTypeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				WishPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				WishPayType=((DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				WishPayCurrency=((DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
				WishPay=((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				WishPaySecret=((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
				OnJobDateID=((DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				OnJobDate=((DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				AddDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
				DisplayResume=((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

				//隐藏整个求职意向面板
				pan_CnWish.Visible=false;
				// The job-wish panel is shown only when DisplayResume is "1". The labels inside it
				// are filled below either way.
				if (DisplayResume=="1")
					pan_CnWish.Visible=true;

				//处理参数
				lbl_CurrentTrade.Text=SST.System_Trade_Read(CurrentTradeCode,"1");
				// The current job title needs both the job type code and the property code.
				lbl_CurrentJob.Text=SST.System_JobType_Read(CurrentJobTypeCode,CurrentPropertyCode,"1");
				lbl_CurrentJobLevel.Text=PB.Person_CurrentJobLevel(CurrentJobLevelCode);
				lbl_WorkYears.Text=PB.Public_WorkYears(CurrentYears);
				// The current pay line is pay-type text, then the amount, then currency text, and
				// it is built only when an amount exists. For type, amount and currency codes that
				// map to a monthly label, "5000" and a currency name, the line reads in that
				// order.
				if (CurrentPay.Length>0)
					lbl_CurrentPay.Text=PB.Public_PayType(CurrentPayType)+CurrentPay+PB.Public_PayCurrency(CurrentPayCurrency);
				lbl_Abroad.Text=PB.Person_Abroad(TransAbroad);
				lbl_WishJobProperty.Text=PB.Public_JobProperty(WishJobPropertyCode);

				//求职意向
				if (WishTradeCode!=System.DBNull.Value.ToString())
				{
					// DBNull.Value.ToString() is the empty string, so these checks mean "not
					// empty". The codes are separated by '|', and the loop stops one short of the
					// last piece, taking it as the empty tail after a closing '|'. For example,
					// "3|7|" splits into "3", "7", "" and two trades are looked up. A lookup that
					// returns "" adds nothing.
					string[] WishTradeArr=WishTradeCode.Split('|');
					for (int i=0;i<WishTradeArr.Length-1;i++)
					{
						//取得行业名称
						string Temp="";
						Temp=SST.System_Trade_Read(WishTradeArr[i].ToString(),"1");
						if (Temp!="")
							lbl_WishTrade.Text+=Temp+"<br>";
					}
				}
				if (WishJobTypeCode!=System.DBNull.Value.ToString())
				{
					string[] WishJobTypeArr=WishJobTypeCode.Split('|');
					string[] WishJobTypeArr1;
					// Each job piece has the form "type-property" and is split on '-'. A piece
					// without '-' has no index 1, and the lookup line would throw. The same loop
					// bound as for trades drops the final piece.
					for (int x=0;x<WishJobTypeArr.Length-1;x++)
					{
						WishJobTypeArr1=WishJobTypeArr[x].Split('-');
						//取得职位名称
						string Temp="";
						Temp=SST.System_JobType_Read(WishJobTypeArr1[0].ToString(),WishJobTypeArr1[1].ToString(),"1");
						if (Temp!="") 
							lbl_WishJob.Text+=Temp+"<br>";
					}
				}
				if (WishPlace!=System.DBNull.Value.ToString())
				{
					string[] WishPlaceArr=WishPlace.Split('|');
					string[] WishPlaceArr1;
					// Places use the same "province-city|" form. Each found name is prefixed with
					// "、", and Substring(1) then removes only the leading separator:
					// "11-01|12-03|" becomes "、A、B" and then "A、B".
					for (int z=0;z<WishPlaceArr.Length-1;z++)
					{
						WishPlaceArr1=WishPlaceArr[z].Split('-');
						//取得城市名称
						string Temp="";
						Temp=SST.System_Place_Read(WishPlaceArr1[0].ToString(),WishPlaceArr1[1].ToString(),"1");
						if (Temp!="")
							lbl_WishWorkPlace.Text+="、"+Temp;
					}
					if (lbl_WishWorkPlace.Text.Length>0) lbl_WishWorkPlace.Text=lbl_WishWorkPlace.Text.Substring(1).ToString();
				}
				// The wished-for pay uses the same type, amount and currency order as the current
				// pay.
				if (WishPay.Length>0)
					lbl_WishPay.Text=PB.Public_PayType(WishPayType)+WishPay+PB.Public_PayCurrency(WishPayCurrency);
				// " 面议" is appended whenever WishPaySecret is "1", even with no amount, in which
				// case the label holds only " 面议".
				if (WishPaySecret=="1")
					lbl_WishPay.Text+=" 面议";
				// OnJobDateID "0" means the start date was given as free text in OnJobDate, which
				// is encoded. Any other id is turned into text through PB.Person_OnDateType.
				if (OnJobDateID!="0")
					lbl_OnJobDate.Text=PB.Person_OnDateType(OnJobDateID);
				else
					lbl_OnJobDate.Text=Server.HtmlEncode(OnJobDate);
				// The other-requirements text becomes two full table rows, a content row and a
				// thin divider row, but only when the text exists.
				if (AddDesc.Length>0)
				{
					// Encode first, then add the <br> and &nbsp; markup. The other way round, the
					// encoding would turn that markup back into visible text. The same order is
					// used for every multi-line text on this page.
					AddDesc=Server.HtmlEncode(AddDesc);
					AddDesc=AddDesc.Replace("\n","<br>");
					AddDesc=AddDesc.Replace(" ","&nbsp;");
					lbl_Require.Text="<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>"+AddDesc+"</td></tr>";
					lbl_Require.Text+="<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				#endregion

				//条件
				lbl_ResumeSign.Text="";
				// The summary line reuses label texts set above, so those labels must be filled
				// before this point. Each non-empty part is added as " | " plus its text.
				if (lbl_CurrentTrade.Text.Length>0)
					lbl_ResumeSign.Text=lbl_ResumeSign.Text+" | "+lbl_CurrentTrade.Text.ToString();
				if (lbl_WorkYears.Text.Length>0)
					lbl_ResumeSign.Text=lbl_ResumeSign.Text+" | "+lbl_WorkYears.Text.ToString();
				if (lbl_Degree.Text.Length>0)
					lbl_ResumeSign.Text=lbl_ResumeSign.Text+" | "+lbl_Degree.Text.ToString();
				if (lbl_WorkPlace.Text.Length>0)
					lbl_ResumeSign.Text=lbl_ResumeSign.Text+" | "+lbl_WorkPlace.Text.ToString();
				// The first three characters are always the leading " | ". For trade "IT" and
				// years "3年", " | IT | 3年" becomes "IT | 3年". If nothing was added the label stays
				// "", and the length test keeps Substring from running.
				if (lbl_ResumeSign.Text.Length>3)
					lbl_ResumeSign.Text=lbl_ResumeSign.Text.Substring(3);

				#region 自我评价
				//变量
				string Appraise;
				string WorkObject;

				//赋值
				Appraise=((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				// Self-appraisal is column 31 and career objective is column 32.
				WorkObject=((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();

				//自我评价
				if (Appraise.Length>0)
				{
					// lbl_Appraise is a page field, not a row control, so if more than one row
					// were bound the last one's text would remain. It is written even when
					// pan_Appraise ends up hidden.
					Appraise=Server.HtmlEncode(Appraise);
					Appraise=Appraise.Replace("\n","<br>");
					Appraise=Appraise.Replace(" ","&nbsp;");
					lbl_Appraise.Text=Appraise;
				}

				//职业目标
				if (WorkObject.Length>0)
				{
					// The objective becomes a label row plus a thin divider row. With no text,
					// lbl_WorkObject keeps whatever the markup gave it.
					WorkObject=Server.HtmlEncode(WorkObject);
					WorkObject=WorkObject.Replace("\n","<br>");
					WorkObject=WorkObject.Replace(" ","&nbsp;");
					lbl_WorkObject.Text="<TR vAlign=top>";
					lbl_WorkObject.Text+="<TD style=PADDING-LEFT: 5px>职业目标：</TD><TD>"+WorkObject+"</TD>";
					lbl_WorkObject.Text+="</TR>";
					lbl_WorkObject.Text+="<TR>";
					lbl_WorkObject.Text+="<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_WorkObject.Text+="</TR>";
				}
				#endregion

				#region 特长
				string SkillDesc;
				// The skill text is column 52. It only appears inside pan_Skill, which needs both
				// StateSkill and SkillKeep to be "1".
				SkillDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				if (SkillDesc.Length>0)
				{
					SkillDesc=Server.HtmlEncode(SkillDesc);
					SkillDesc=SkillDesc.Replace("\n","<br>");
					SkillDesc=SkillDesc.Replace(" ","&nbsp;");
					lbl_SkillDesc.Text=SkillDesc;
				}
				#endregion
				
				#region 联系方式
				//声明
				string Phone;
				string Mobile;
				string OtherContact;
				string Email;
				string HomePage;
				string PostCode;
				string Address;
				string Connectway1;
				string Connectway2;
				string Connectway3;
				string ConnectDesc1;
				string ConnectDesc2;
				string ConnectDesc3;

				//赋值
				Email=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				// Email is column 2. Phone, mobile and other contact are 17 to 19, and their
				// contact-way codes are 20 to 22, used as row headings below. Postcode, address
				// and home page are 23, 24 and 25.
				Phone=((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				Mobile=((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				OtherContact=((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				Connectway1=((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				Connectway2=((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				Connectway3=((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				HomePage=((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				PostCode=((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				Address=((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();

				//参数
				lbl_Email.Text="<a href=\"mailto:"+Server.HtmlEncode(Email)+"\">"+Server.HtmlEncode(Email)+"</a>";
				// Each contact row needs both its way code and its value to be non-empty. The
				// heading comes from System_Contactway_Read for that code, and the value is
				// HTML-encoded. The email link written just above is written in all cases, so an
				// empty address gives an empty mailto link.
				if (Connectway1!=System.DBNull.Value.ToString() && Phone.Length>0)
				{
					ConnectDesc1=SST.System_Contactway_Read(Connectway1,"1");
					if (Connectway1=="1")
						lbl_Contact1.Text="<tr>";
					else
						lbl_Contact1.Text="<tr>";
					lbl_Contact1.Text+="<td width=14% style=PADDING-LEFT:5px>"+ConnectDesc1+"：</td>";
					lbl_Contact1.Text+="<td width=86%>"+Server.HtmlEncode(Phone)+"</td>";
					lbl_Contact1.Text+="</tr>";
					lbl_Contact1.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (Connectway2!=System.DBNull.Value.ToString() && Mobile.Length>0)
				{
					ConnectDesc2=SST.System_Contactway_Read(Connectway2,"1");
					if (Connectway2=="1")
						lbl_Contact2.Text="<tr>";
					else
						lbl_Contact2.Text="<tr>";
					lbl_Contact2.Text+="<td width=14% style=PADDING-LEFT:5px>"+ConnectDesc2+"：</td>";
					lbl_Contact2.Text+="<td width=86%>"+Server.HtmlEncode(Mobile)+"</td>";
					lbl_Contact2.Text+="</tr>";
					lbl_Contact2.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (Connectway3!=System.DBNull.Value.ToString() && OtherContact.Length>0)
				{
					ConnectDesc3=SST.System_Contactway_Read(Connectway3,"1");
					if (Connectway3=="1")
						lbl_Contact3.Text="<tr>";
					else
						lbl_Contact3.Text="<tr>";
					lbl_Contact3.Text+="<td width=14% style=PADDING-LEFT:5px>"+ConnectDesc3+"：</td>";
					lbl_Contact3.Text+="<td width=86%>"+Server.HtmlEncode(OtherContact)+"</td>";
					lbl_Contact3.Text+="</tr>";
					lbl_Contact3.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The home page row is appended to the label with +=, after whatever text the
				// label already holds.
				if (HomePage.Length>0)
				{
					lbl_HomePage.Text+="<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
					string HomeLink=HomePage.Trim();
					if (HomeLink.IndexOf(':')<0 || HomeLink.StartsWith("http://",StringComparison.OrdinalIgnoreCase) || HomeLink.StartsWith("https://",StringComparison.OrdinalIgnoreCase))
						lbl_HomePage.Text+="<td width=86%><a href=\""+Server.HtmlEncode(HomePage)+"\" target=_blank>"+Server.HtmlEncode(HomePage)+"</a></td>";
					else
						lbl_HomePage.Text+="<td width=86%>"+Server.HtmlEncode(HomePage)+"</td>";
					lbl_HomePage.Text+="</tr>";
					lbl_HomePage.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The postcode is trimmed both for the check and for display, so a value made only
				// of spaces adds no row.
				if (PostCode.Trim().Length>0)
				{
					lbl_PostCode.Text+="<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
					lbl_PostCode.Text+="<td width=86%>"+Server.HtmlEncode(PostCode.Trim().ToString())+"</td>";
					lbl_PostCode.Text+="</tr>";
					lbl_PostCode.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (Address.Length>0)
				{
					lbl_Address.Text+="<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
					lbl_Address.Text+="<td width=86%>"+Server.HtmlEncode(Address)+"</td>";
					lbl_Address.Text+="</tr>";
					lbl_Address.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				#endregion
				
				#region 控制面板
				//声明变量
				string strSql;
				string Comid;
				string Mid;
				int ResumeNum;
				string BeginDate;
				string EndDate;
				string ViewContact;
				string ViewLogin;


				//赋值
				Comid="0";
				// All four switches start at "0" and are raised only by the checks below.
				Mid="0";
				ViewContact="0";
				ViewLogin="0";
				// With no company session, Comid stays "0" and both queries below run with
				// Comid=0.
				if (Session["Comid"]!=null) Comid=Session["Comid"].ToString();
				// Mid becomes "1" only when the logged-in person is the owner of this resume, by
				// comparing the session Perid with the row's Perid.
				if (Session["Perid"]!=null && Perid==Session["Perid"].ToString())
					Mid="1";
				SqlDataReader drc;

				//下载简历表里面有数据，可以查看
				strSql="Select Mid From [bst_Company_ResumeDownload] Where Comid="+Comid+" And Perid="+Perid+" And Resid="+Resid+"";
				// A download record for this company, person and resume means the company has
				// already paid for this resume, so its contact details may be shown.
				if (DB.ReaderFlag(strSql))
				{
					ViewContact="1";
				}

				//检查企业是否在下载简历有效期内，简历下载数是否有剩余点数
				strSql="Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid="+Comid+"";
				// Unlike the ReaderRow results used elsewhere, this reader is advanced with Read()
				// before its columns are used. It is closed whether or not a row came back.
				drc=DB.ReaderRows(strSql);
				if (drc.Read())
				{
					// int.Parse and Convert.ToDateTime throw if ResumeNum is not an integer or a
					// date is empty or cannot be parsed.
					ResumeNum=int.Parse(drc["ResumeNum"].ToString());
					BeginDate=drc["BeginDate"].ToString();
					EndDate=drc["EndDate"].ToString();
					// The date window includes both ends. With ResumeNum 5 and the current time
					// between BeginDate and EndDate, ViewLogin becomes "1". With ResumeNum 0 it
					// stays "0", whatever the dates.
					if (ResumeNum>0 && Convert.ToDateTime(BeginDate)<=DateTime.Now && Convert.ToDateTime(EndDate)>=DateTime.Now)
					{
						ViewLogin="1";
					}
				}
				drc.Close();

				//跳转判断
				if (Session["Comid"]==null && Session["SuperName"]==null && Mid=="0")
				{
					//没有登录，跳转到登录
					pan_ViewLogin.Visible=true;
					// The login panel is shown only when there is no company session, no admin
					// (SuperName) session, and the visitor is not the owner.
					pan_ViewDownload.Visible=false;
					pan_ViewLost.Visible=false;
					pan_ViewContact.Visible=false;
				}
				else
				{
					//已经登录，检查企业是否可以查看联系方式
					pan_ViewLogin.Visible=false;
					// Reached by a logged-in company, an admin, or the owner. Mid "1" alone is
					// enough, even with no company session.
					pan_ViewDownload.Visible=false;
					pan_ViewLost.Visible=false;
					pan_ViewContact.Visible=false;
					// The contact panel wins when a download record exists, an admin session is
					// present, or the owner is viewing. Otherwise a company whose account has
					// points left and is inside its date window gets the download panel, and
					// everyone else gets the lost panel.
					if (ViewContact=="1" || Session["SuperName"]!=null || Mid=="1")
					{
						pan_ViewContact.Visible=true;
						// The click count rises only when a download record exists. An admin or
						// owner viewing without such a record changes nothing.
						if (ViewContact=="1") 
						{
							//更新下载简历明细的点击率
							strSql="Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid="+Comid+" And Perid="+Perid+" And Resid="+Resid+"";
							DB.UpdateData(strSql);
						}
					} 
					else if (ViewLogin=="1")
						pan_ViewDownload.Visible=true;
					else
						pan_ViewLost.Visible=true;
				}
				#endregion
			}
		}
		#endregion

		#region 教育经历
		/// <summary>
		/// 加载教育经历列表
		/// </summary>
		private void LoadEducate()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises Educate_ItemDataBound for each education row.
			DataView dv=RDB.Person_Browse_Educate(Perid,Resid,"1");
			lit_Educate.DataSource=dv;
			lit_Educate.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one education row. Columns 3 to 6 are begin year, begin month, end year and end
		/// month, the same positions used by the work, training and project handlers.
		/// </summary>
		protected void Educate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_EducateDate;
				System.Web.UI.WebControls.Label lbl_EducateDegree;
				System.Web.UI.WebControls.Label lbl_Place;
				System.Web.UI.WebControls.Label lbl_SpecialtyDesc;
				string BeginYear;
				string BeginMonth;
				string EndYear;
				string EndMonth;
				string DegreeCode;
				string SchoolPlace;
				string Certificate;
				string SpecialtyDesc;

				//控件
				lbl_EducateDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EducateDate");
				lbl_EducateDegree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EducateDegree");
				lbl_Place = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Place");
				lbl_SpecialtyDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_SpecialtyDesc");

				//赋值
				BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				DegreeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				SchoolPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				Certificate=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				SpecialtyDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				//教育日期
				lbl_EducateDate.Text=BeginYear+"年"+BeginMonth+"月 - ";
				// EndYear "0" marks an entry that is still running. The text then ends in "至今" and
				// EndMonth is ignored; with BeginMonth "9" the text reads "…年9月 - 至今".
				if (EndYear=="0")
					lbl_EducateDate.Text+="至今";
				else
					lbl_EducateDate.Text+=EndYear+"年"+EndMonth+"月";

				//处理数字
				lbl_EducateDegree.Text=SST.System_Degree_Read(DegreeCode,"1");

				//所在地
				if (SchoolPlace.Length>0 || Certificate.Length>0)
				{
					// The place-and-certificate row is added when either value is present. Both
					// cells are always written, so a missing value leaves its cell empty.
					lbl_Place.Text="<TR bgColor=#ffffff>";
					lbl_Place.Text=lbl_Place.Text+"<TD width=14%>所 在 地："+"</TD><TD width=36%>"+Server.HtmlEncode(SchoolPlace)+"</TD>";
					lbl_Place.Text=lbl_Place.Text+"<TD width=14%>证书："+"</TD><TD>"+Server.HtmlEncode(Certificate)+"</TD>";
					lbl_Place.Text+="</TR>";
				}

				//专业描述
				if (SpecialtyDesc.Length>0)
				{
					// The specialty text is encoded first and then given <br> and &nbsp;, the same
					// order as the other multi-line texts, and placed in a cell spanning three
					// columns.
					SpecialtyDesc=Server.HtmlEncode(SpecialtyDesc);
					SpecialtyDesc=SpecialtyDesc.Replace("\n","<br>");
					SpecialtyDesc=SpecialtyDesc.Replace(" ","&nbsp;");
					lbl_SpecialtyDesc.Text="<TR bgColor=#ffffff>";
					lbl_SpecialtyDesc.Text=lbl_SpecialtyDesc.Text+"<TD width=14%>专业描述："+"</TD><TD colSpan=3>"+SpecialtyDesc+"</TD>";
					lbl_SpecialtyDesc.Text+="</TR>";
				}

			}
		}
		#endregion

		#region 工作经验
		/// <summary>
		/// 加载工作经验
		/// </summary>
		private void LoadWork()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises Work_ItemDataBound for each work row.
			DataView dv=RDB.Person_Browse_Work(Perid,Resid,"1");
			lit_Work.DataSource=dv;
			lit_Work.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one work row. Trade, property and size codes are 8, 9 and 10, the place is 11, and
		/// description and leaving reason are 14 and 15.
		/// </summary>
		protected void Work_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_WorkDate;
				System.Web.UI.WebControls.Label lbl_CompanyTrade;
				System.Web.UI.WebControls.Label lbl_CompanyProperty;
				System.Web.UI.WebControls.Label lbl_CompanyEmployee;
				System.Web.UI.WebControls.Label lbl_JobDesc;
				System.Web.UI.WebControls.Label lbl_Leavereason;
				string BeginYear;
				string BeginMonth;
				string EndYear;
				string EndMonth;
				string TradeCode;
				string Property;
				string Employee;
				string WorkPlace;
				string JobDesc;
				string Leavereason;

				//控件
				lbl_WorkDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkDate");
				lbl_CompanyTrade = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CompanyTrade");
				lbl_CompanyProperty = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CompanyProperty");
				lbl_CompanyEmployee = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CompanyEmployee");
				lbl_JobDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobDesc");
				lbl_Leavereason = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Leavereason");

				//赋值
				BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				TradeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				Property=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				Employee=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				JobDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				Leavereason=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

				//处理型参数
				lbl_WorkDate.Text=BeginYear+"年"+BeginMonth+"月 - ";
				// The same open-ended rule applies as for education: EndYear "0" gives "至今".
				if (EndYear=="0")
					lbl_WorkDate.Text+="至今";
				else
					lbl_WorkDate.Text+=EndYear+"年"+EndMonth+"月";
				if (TradeCode!=System.DBNull.Value.ToString())
					lbl_CompanyTrade.Text=SST.System_Trade_Read(TradeCode,"1");
				// Property "0" or empty leaves the company type blank.
				if (Property!=System.DBNull.Value.ToString() && Property!="0")
					lbl_CompanyProperty.Text=PB.Company_Property(Property);
				// The size-and-place row is added when the place is non-empty or the size code is
				// non-empty and not "0". Both cells are then written, so PB.Company_Employee may
				// receive "0" when only the place is given.
				if (WorkPlace.Length>0 || (Employee!=System.DBNull.Value.ToString() && Employee!="0"))
				{
					lbl_CompanyEmployee.Text="<TR bgColor=#ffffff>";
					lbl_CompanyEmployee.Text=lbl_CompanyEmployee.Text+"<TD width=14%>公司规模："+"</TD><TD width=36%>"+PB.Company_Employee(Employee)+"</TD>";
					lbl_CompanyEmployee.Text=lbl_CompanyEmployee.Text+"<TD width=14%>工作地点："+"</TD><TD>"+Server.HtmlEncode(WorkPlace)+"</TD>";
					lbl_CompanyEmployee.Text+="</TR>";
				}
				// The job description row spans three columns, with line breaks and spaces kept.
				if (JobDesc.Length>0)
				{
					JobDesc=Server.HtmlEncode(JobDesc);
					JobDesc=JobDesc.Replace("\n","<br>");
					JobDesc=JobDesc.Replace(" ","&nbsp;");
					lbl_JobDesc.Text="<TR bgColor=#ffffff>";
					lbl_JobDesc.Text=lbl_JobDesc.Text+"<TD width=14%>工作描述："+"</TD><TD colSpan=3>"+JobDesc+"</TD>";
					lbl_JobDesc.Text+="</TR>";
				}
				// The leaving reason is encoded but given no <br> or &nbsp;, so its line breaks
				// are not kept on screen.
				if (Leavereason.Length>0)
				{
					lbl_Leavereason.Text="<TR bgColor=#ffffff>";
					lbl_Leavereason.Text=lbl_Leavereason.Text+"<TD width=14%>离职原因："+"</TD><TD colSpan=3>"+Server.HtmlEncode(Leavereason)+"</TD>";
					lbl_Leavereason.Text+="</TR>";
				}
			}
		}
		#endregion

		#region 语言专长
		/// <summary>
		/// 加载语言专长
		/// </summary>
		private void LoadLanguage()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// The language list is loaded through RDB.Person_Language_List, where the other
			// sections use Person_Browse_ loaders.
			DataView dv=RDB.Person_Language_List(Perid,Resid,"1");
			lit_Language.DataSource=dv;
			lit_Language.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one language row from the language code in column 3 and the mastery code in column
		/// 4.
		/// </summary>
		protected void Language_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_LanguageName;
				System.Web.UI.WebControls.Label lbl_Mastery;
				string LanguageCode;
				string MasteryCode;

				//控件
				lbl_LanguageName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LanguageName");
				lbl_Mastery = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Mastery");

				//赋值
				LanguageCode=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				MasteryCode=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				//处理变量
				lbl_LanguageName.Text=SST.System_Language_Read(LanguageCode,"1");
				// The mastery text comes from PB.Person_LanguageMastery, the same call the IT
				// skill rows use.
				lbl_Mastery.Text=PB.Person_LanguageMastery(MasteryCode);
			}
		}
		#endregion

		#region 培训经历
		/// <summary>
		/// 加载培训经历
		/// </summary>
		private void LoadTrain()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises Train_ItemDataBound for each training row.
			DataView dv=RDB.Person_Browse_Train(Perid,Resid,"1");
			lit_Train.DataSource=dv;
			lit_Train.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one training row. Only the dates (columns 3 to 6) and the course description
		/// (column 11) are used.
		/// </summary>
		protected void Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_TrainDate;
				System.Web.UI.WebControls.Label lbl_TrainDesc;
				string BeginYear;
				string BeginMonth;
				string EndYear;
				string EndMonth;
				string CourseDesc;

				//控件
				lbl_TrainDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TrainDate");
				lbl_TrainDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TrainDesc");

				//赋值
				BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				CourseDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				//处理变量
				lbl_TrainDate.Text=BeginYear+"年"+BeginMonth+"月 - ";
				// EndYear "0" gives "至今", as in the other dated sections.
				if (EndYear=="0")
					lbl_TrainDate.Text+="至今";
				else
					lbl_TrainDate.Text+=EndYear+"年"+EndMonth+"月";
				// The course description row is added only when text exists, spanning three
				// columns.
				if (CourseDesc.Length>0)
				{
					CourseDesc=Server.HtmlEncode(CourseDesc);
					CourseDesc=CourseDesc.Replace("\n","<br>");
					CourseDesc=CourseDesc.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text="<TR bgColor=#ffffff>";
					lbl_TrainDesc.Text=lbl_TrainDesc.Text+"<TD width=14%>课程描述："+"</TD><TD colSpan=3>"+CourseDesc+"</TD>";
					lbl_TrainDesc.Text+="</TR>";
				}
			}
		}
		#endregion

		#region IT技能
		/// <summary>
		/// 加载IT技能
		/// </summary>
		private void LoadItSkill()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises ItSkill_ItemDataBound for each IT skill row.
			DataView dv=RDB.Person_Browse_ItSkill(Perid,Resid,"1");
			lit_ItSkill.DataSource=dv;
			lit_ItSkill.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one IT skill row. The name needs both the category code (column 3) and the skill
		/// code (column 4), and mastery is read from column 6, which skips column 5.
		/// </summary>
		protected void ItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_SkillName;
				System.Web.UI.WebControls.Label lbl_ItMastery;
				string SkillPropertyCode;
				string SkillCode;
				string MasteryCode;

				//控件
				lbl_SkillName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_SkillName");
				lbl_ItMastery = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItMastery");

				//赋值
				SkillPropertyCode=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				SkillCode=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				MasteryCode=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				//处理变量
				lbl_SkillName.Text=SST.System_ItSkill_Read(SkillPropertyCode,SkillCode,"1");
				// Mastery uses the same PB.Person_LanguageMastery call as the language rows.
				lbl_ItMastery.Text=PB.Person_LanguageMastery(MasteryCode);
			}
		}
		#endregion

		#region 项目经验
		/// <summary>
		/// 加载项目经验
		/// </summary>
		private void LoadItem()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises Item_ItemDataBound for each project row.
			DataView dv=RDB.Person_Browse_Item(Perid,Resid,"1");
			lit_Item.DataSource=dv;
			lit_Item.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one project row. Software, hardware and tool are columns 8 to 10, and the project
		/// and responsibility descriptions are 11 and 12.
		/// </summary>
		protected void Item_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_ItemDate;
				System.Web.UI.WebControls.Label lbl_Software;
				System.Web.UI.WebControls.Label lbl_Hardware;
				System.Web.UI.WebControls.Label lbl_ToolName;
				System.Web.UI.WebControls.Label lbl_ItemDesc;
				System.Web.UI.WebControls.Label lbl_BurdenDesc;
				string BeginYear;
				string BeginMonth;
				string EndYear;
				string EndMonth;
				string Software;
				string Hardware;
				string Tool;
				string ItemDesc;
				string BurdenDesc;

				//控件
				lbl_ItemDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItemDate");
				lbl_Software = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Software");
				lbl_Hardware = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Hardware");
				lbl_ToolName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ToolName");
				lbl_ItemDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItemDesc");
				lbl_BurdenDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_BurdenDesc");

				//赋值
				BeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				BeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				EndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				EndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				Software=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				Hardware=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				Tool=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				ItemDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				BurdenDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();

				//处理数字
				lbl_ItemDate.Text=BeginYear+"年"+BeginMonth+"月 - ";
				// EndYear "0" gives "至今", as in the other dated sections.
				if (EndYear=="0")
					lbl_ItemDate.Text+="至今";
				else
					lbl_ItemDate.Text+=EndYear+"年"+EndMonth+"月";
				// Each environment row (software, hardware, tool) is added only when its own value
				// is present, as a single full-width cell.
				if (Software.Length>0)
				{
					lbl_Software.Text="<TR bgColor=#ffffff>";
					lbl_Software.Text=lbl_Software.Text+"<TD width=14%>软件环境："+"</TD><TD width=86%>"+Server.HtmlEncode(Software)+"</TD>";
					lbl_Software.Text+="</TR>";
				}
				if (Hardware.Length>0)
				{
					lbl_Hardware.Text="<TR bgColor=#ffffff>";
					lbl_Hardware.Text=lbl_Hardware.Text+"<TD width=14%>硬件环境："+"</TD><TD width=86%>"+Server.HtmlEncode(Hardware)+"</TD>";
					lbl_Hardware.Text+="</TR>";
				}
				if (Tool.Length>0)
				{
					lbl_ToolName.Text="<TR bgColor=#ffffff>";
					lbl_ToolName.Text=lbl_ToolName.Text+"<TD width=14%>开发工具："+"</TD><TD width=86%>"+Server.HtmlEncode(Tool)+"</TD>";
					lbl_ToolName.Text+="</TR>";
				}
				// Project and responsibility texts go straight into labels whose row markup is not
				// built here. They get the same encode, then <br>, then &nbsp; treatment.
				if (ItemDesc.Length>0)
				{
					ItemDesc=Server.HtmlEncode(ItemDesc);
					ItemDesc=ItemDesc.Replace("\n","<br>");
					ItemDesc=ItemDesc.Replace(" ","&nbsp;");
					lbl_ItemDesc.Text=ItemDesc;
				}
				if (BurdenDesc.Length>0)
				{
					BurdenDesc=Server.HtmlEncode(BurdenDesc);
					BurdenDesc=BurdenDesc.Replace("\n","<br>");
					BurdenDesc=BurdenDesc.Replace(" ","&nbsp;");
					lbl_BurdenDesc.Text=BurdenDesc;
				}
			}
		}
		#endregion

		#region 资格证书
		/// <summary>
		/// 加载资格证书
		/// </summary>
		private void LoadCert()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises Cert_ItemDataBound for each certificate row.
			DataView dv=RDB.Person_Browse_Certificate(Perid,Resid,"1");
			lit_Cert.DataSource=dv;
			lit_Cert.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one certificate row from the obtained year and month (3, 4), the type and
		/// certificate codes (5, 6), and a free-text name (7).
		/// </summary>
		protected void Cert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_ObtainDate;
				System.Web.UI.WebControls.Label lbl_CertName;
				string ObtainYear;
				string ObtainMonth;
				string CertypeCode;
				string CertificateCode;
				string CertificateName;

				//控件
				lbl_ObtainDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ObtainDate");
				lbl_CertName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CertName");

				//赋值
				ObtainYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				ObtainMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				CertypeCode=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				CertificateCode=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				CertificateName=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				//处理
				lbl_ObtainDate.Text=ObtainYear+"年"+ObtainMonth+"月";
				// A typed certificate name takes priority. The code lookup is used only when no
				// name was entered.
				if (CertificateName.Length>0)
					lbl_CertName.Text=Server.HtmlEncode(CertificateName);
				else
					lbl_CertName.Text=SST.System_Certificate_Read(CertypeCode,CertificateCode,"1");
			}
		}
		#endregion

		#region 附加信息
		/// <summary>
		/// 加载附加信息
		/// </summary>
		private void LoadAddons()
		{
			//处理数字型参数
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binding raises Addons_ItemDataBound for each extra-information row.
			DataView dv=RDB.Person_Browse_Addons(Perid,Resid,"1");
			lit_Addons.DataSource=dv;
			lit_Addons.DataBind();
			dv.Dispose(); 
		}

		/// <summary>
		/// Fills one extra-information row from the topic code (column 3) and free text (column 4).
		/// </summary>
		protected void Addons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//声明
				System.Web.UI.WebControls.Label lbl_Topic;
				System.Web.UI.WebControls.Label lbl_AddonsDesc;
				string TopicCode;
				string Content;

				//控件
				lbl_Topic = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Topic");
				lbl_AddonsDesc = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_AddonsDesc");

				//处理变量
				TopicCode=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				Content=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// The topic heading is always set. The content keeps its line breaks and spaces
				// only when it is non-empty.
				lbl_Topic.Text=PB.Person_AddonsTopic(TopicCode);
				if (Content.Length>0)
				{
					Content=Server.HtmlEncode(Content);
					Content=Content.Replace("\n","<br>");
					Content=Content.Replace(" ","&nbsp;");
					lbl_AddonsDesc.Text=Content;
				}

			}
		}
		#endregion

		#region 下载简历
		/// <summary>
		/// Runs on a postback from img_Download. Every path ends the request, through the login
		/// redirect, the limit alert with Response.End, or the final redirect, so this page is
		/// never rendered after the click.
		/// </summary>
		protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//声明
			string strSql;
			string Comid;
			string Comname;
			// The ids are parsed here with the same defaults, because Page_Load does not run its
			// loading code on a postback.
			string Perid="0";
			string Resid="0";
			//处理数字型参数
			if (Request.Params["Perid"]!=null && PB.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=PB.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && PB.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=PB.ReplaceString(Request.Params["Resid"].ToString());
			}
			
			//判断是否登录
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				// Without both a company id and a company user name in the session, the visitor is
				// sent to the company login with this page and its ids as PrevUrl.
				// Response.Redirect ends the request, so the session reads below run only for a
				// logged-in company.
				Response.Redirect("../../Company/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&Resid="+Resid);
			}
			Comid=Session["Comid"].ToString();
			Comname=Session["comUsername"].ToString();
			
			//企业简历账户简历点数检查
			strSql="Select ResumeNum From [bst_Company_Account] Where Comid="+Comid+" And Username='"+Comname.Replace("'","''")+"'";
			// The account must match both Comid and the session user name, with single quotes
			// doubled inside the SQL string literal. If no row matches, the reader is null and the
			// limit check is skipped.
			SqlDataReader dr=DB.ReaderRow(strSql);
			if (dr!=null)
			{
				// With no downloads left, a script alert is written that sends the browser back,
				// and Response.End stops the request before anything is recorded.
				if (Convert.ToInt32(dr["ResumeNum"].ToString())<=0)
				{
					Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
					Response.End(); 
				}
				dr.Close();
			}

			//开始下载
			#region 下载简历
			strSql="Select Mid From [bst_Company_ResumeDownload] Where Comid="+Comid+" And Perid="+Perid+" And Resid="+Resid+"";
			// A resume already downloaded by this company only raises its click count. No point is
			// charged again, so repeated clicks cost nothing.
			if (DB.ReaderFlag(strSql))
			{
				//更新下载简历明细的点击率
				strSql="Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid="+Comid+" And Perid="+Perid+" And Resid="+Resid+"";
				DB.UpdateData(strSql);
			}
			else
			{
				//添加企业下载简历明细信息
				CDB.Company_ResumeDownload_Add(Comid,Comname,Perid,Resid,"0");

				//企业简历账户简历点数减少
				strSql="Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid="+Comid+" And Username='"+Comname.Replace("'","''")+"' And ResumeNum>0";
				// For a new download the record is added first and the count is lowered
				// afterwards. The ResumeNum>0 condition keeps the count from going below zero. The
				// redirect that follows reloads the page as a fresh request, so
				// ResumeBasic_ItemDataBound now finds the record and shows the contact panel.
				DB.UpdateData(strSql);

			}
			#endregion

			//完成跳转
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&Resid="+Resid);
		}
		#endregion
	}
}
