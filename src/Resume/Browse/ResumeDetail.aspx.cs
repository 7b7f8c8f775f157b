/*
 * Renders one stored resume as a Chinese section, an English section, or both, and lets a
 * logged-in company spend part of its quota to reveal the contact details. The resume is chosen by
 * the numeric Perid and Resid request values. On a request that is not a postback, Page_Load
 * checks the site switch and hides every panel. Resume_List then loads the resume header row,
 * picks colors from its template, and, for each enabled section, shows the panel and calls a
 * loader that binds a DataList. Each list's ItemDataBound method turns stored ids into text
 * through the Components lookups and writes HTML into labels; the basic-info methods also pick one
 * of four contact panels per language from session values, an existing download record and the
 * company account. img_Download_Click records a download, charges the quota once per company and
 * resume, and redirects back so the page renders again with the contact details.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Resume.Browse
{
	/// <summary>
	/// Code-behind page class. The protected control fields below are matched to the page's
	/// controls by ID, so renaming one here or in the markup breaks that link and leaves the field
	/// null.
	/// </summary>
	public class ResumeDetail : System.Web.UI.Page
	{ 
		/// <summary>
		/// Helper instances created with the page object, so each request gets new ones. bsp
		/// validates request values and converts stored codes into display text. dsa runs the raw
		/// SQL reads and updates built in this class.
		/// </summary>
		Components.Publics bsp = new Components.Publics();
		Components.Database dsa = new Components.Database();
		/// <summary>
		/// bsp_System converts catalog ids (nation, place, degree, trade, job type, language,
		/// skill, certificate, contact way) into names. Chinese-section code passes "1" as the last
		/// argument and English-section code passes "2".
		/// </summary>
		Components.Systems bsp_System = new Components.Systems();
		/// <summary>
		/// bsp_Resume returns one DataView per resume section. The handlers read each row by column
		/// position, so they depend on the column order of each view.
		/// </summary>
		Components.ResumeDB bsp_Resume = new Components.ResumeDB();
		/// <summary>
		/// Used only by img_Download_Click, to add a download record.
		/// </summary>
		Components.CompanyDB bsp_Company = new Components.CompanyDB();
		
		/// <summary>
		/// Public per-request strings. Page_Read sets the site name, domain and URL; Resume_List
		/// sets the title, resume id, template id and colors. Each keeps its empty default if those
		/// steps never reach it.
		/// </summary>
		public string pub_WebName = "";
		public string pub_WebDomain = "";
		public string pub_WebUrl = "";
		/// <summary>
		/// When the Chinese version is enabled, the title uses the Chinese name and the site name.
		/// Otherwise it uses the English name and the site domain.
		/// </summary>
		public string pub_ResumeTitle = "";
		public string pub_Resid = "";
		public string pub_Templateid = "";
		/// <summary>
		/// Template colors are copied from the template row as stored. When the resume's TemplateID
		/// has no row, Resume_List uses a fixed fallback set instead.
		/// </summary>
		public string pub_BackColor = "";
		public string pub_Border = "";
		public string pub_ModlueColor = "";
		public string pub_ModlueFontColor = "";
		#region "Web Form Designer generated code"
		/// <summary>
		/// Attaches Page_Load to the Load event. OnInit calls this before base.OnInit, so the
		/// handler is in place before Load fires.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}		
		#endregion

		/// <summary>
		/// Outer containers for the two language versions. Page_Load hides both, and Resume_List
		/// shows each one whose cnResume or EnResume flag is "1".
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_CnResume;
		protected System.Web.UI.WebControls.Panel pan_EnResume;
		/// <summary>
		/// One DataList per Chinese section, each bound by its Resume_* loader. The matching
		/// *_ItemDataBound method reads the rows of that list's view by column position.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_ResumeBasic;
		protected System.Web.UI.WebControls.DataList lit_Educate;
		protected System.Web.UI.WebControls.DataList lit_Work;
		protected System.Web.UI.WebControls.DataList lit_Language;
		protected System.Web.UI.WebControls.DataList lit_Train;
		protected System.Web.UI.WebControls.DataList lit_ItSkill;
		protected System.Web.UI.WebControls.DataList lit_Item;
		protected System.Web.UI.WebControls.DataList lit_Cert;
		protected System.Web.UI.WebControls.DataList lit_Addons;
		/// <summary>
		/// Page-level labels filled from inside ResumeBasic_ItemDataBound rather than from controls
		/// in a list item. Each bound row that has text for them overwrites what an earlier row
		/// wrote.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_Appraise;
		protected System.Web.UI.WebControls.Label lbl_SkillDesc;
		/// <summary>
		/// Chinese section panels. Each stays hidden unless its flag in the resume header row is
		/// "1"; skill also needs SkillKeep.
		/// </summary>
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
		/// <summary>
		/// Chinese contact rows, built as raw table-row HTML by ResumeBasic_ItemDataBound. A row
		/// whose source value is empty gets no text.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_WorkObject;
		protected System.Web.UI.WebControls.Label lbl_Contact1;
		protected System.Web.UI.WebControls.Label lbl_Contact2;
		protected System.Web.UI.WebControls.Label lbl_Contact3;
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.Label lbl_HomePage;
		protected System.Web.UI.WebControls.Label lbl_PostCode;
		protected System.Web.UI.WebControls.Label lbl_Address;
		/// <summary>
		/// Chinese access panels. After ResumeBasic_ItemDataBound runs, exactly one of these four
		/// is visible: login, contact details, download button, or no-quota.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_ViewContact;
		protected System.Web.UI.WebControls.Panel pan_ViewLogin;
		protected System.Web.UI.WebControls.Panel pan_ViewDownload;
		protected System.Web.UI.WebControls.Panel pan_ViewLost;
		protected System.Web.UI.WebControls.ImageButton img_Download;
		/// <summary>
		/// English counterparts of the Chinese lists. Their loaders pass "2" where the Chinese
		/// loaders pass "1".
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_EnResumeBasic;
		protected System.Web.UI.WebControls.DataList lit_EnEducate;
		protected System.Web.UI.WebControls.DataList lit_EnWork;
		protected System.Web.UI.WebControls.DataList lit_EnLanguage;
		protected System.Web.UI.WebControls.DataList lit_EnTrain;
		protected System.Web.UI.WebControls.DataList lit_EnItSkill;
		protected System.Web.UI.WebControls.DataList lit_EnItem;
		protected System.Web.UI.WebControls.DataList lit_EnCert;
		protected System.Web.UI.WebControls.DataList lit_EnAddons;
		/// <summary>
		/// English page-level labels and section panels, filled and toggled the same way as the
		/// Chinese ones, but from EnResumeBasic_ItemDataBound and the En* flags.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_EnAppraise;
		protected System.Web.UI.WebControls.Label lbl_EnSkillDesc;
		protected System.Web.UI.WebControls.Panel pan_EnAppraise;
		protected System.Web.UI.WebControls.Panel pan_EnEducate;
		protected System.Web.UI.WebControls.Panel pan_EnWork;
		protected System.Web.UI.WebControls.Panel pan_EnLanguage;
		protected System.Web.UI.WebControls.Panel pan_EnSkill;
		protected System.Web.UI.WebControls.Panel pan_EnTrain;
		protected System.Web.UI.WebControls.Panel pan_EnItSkill;
		protected System.Web.UI.WebControls.Panel pan_EnItem;
		protected System.Web.UI.WebControls.Panel pan_EnCert;
		protected System.Web.UI.WebControls.Panel pan_EnAddons;
		protected System.Web.UI.WebControls.Label lbl_EnWorkObject;
		protected System.Web.UI.WebControls.Label lbl_EnContact1;
		protected System.Web.UI.WebControls.Label lbl_EnContact2;
		protected System.Web.UI.WebControls.Label lbl_EnContact3;
		protected System.Web.UI.WebControls.Label lbl_EnEmail;
		protected System.Web.UI.WebControls.Label lbl_EnHomePage;
		protected System.Web.UI.WebControls.Label lbl_EnPostCode;
		protected System.Web.UI.WebControls.Label lbl_EnAddress;
		/// <summary>
		/// English access panels. EnResumeBasic_ItemDataBound applies the same choice rules as the
		/// Chinese handler.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_EnViewContact;
		protected System.Web.UI.WebControls.Panel pan_EnViewLogin;
		protected System.Web.UI.WebControls.Panel pan_EnViewDownload;
		protected System.Web.UI.WebControls.Panel pan_EnViewLost;
		protected System.Web.UI.WebControls.ImageButton img_EnDownload;
		/// <summary>
		/// All setup runs only on a request that is not a postback. On a postback from the image
		/// button the panels keep their previous state, and the click handler finishes with a
		/// redirect that starts a new request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				// Page_Read must run first. It can end the request when the site is switched off,
				// and it fills pub_WebName and pub_WebDomain, which Resume_List puts into the
				// title.
				Page_Read();
				// Every panel is hidden before Resume_List runs, so only sections whose flag is
				// exactly "1" end up visible. A flag of "0", an empty value or any other text
				// keeps its panel hidden.
				this.pan_CnResume.Visible = false;
				this.pan_EnResume.Visible = false;
				this.pan_Appraise.Visible = false;
				this.pan_Educate.Visible = false;
				this.pan_Work.Visible = false;
				this.pan_Language.Visible = false;
				this.pan_Skill.Visible = false;
				this.pan_Train.Visible = false;
				this.pan_ItSkill.Visible = false;
				this.pan_Item.Visible = false;
				this.pan_Cert.Visible = false;
				this.pan_Addons.Visible = false;
				this.pan_EnAppraise.Visible = false;
				this.pan_EnEducate.Visible = false;
				this.pan_EnWork.Visible = false;
				this.pan_EnLanguage.Visible = false;
				this.pan_EnSkill.Visible = false;
				this.pan_EnTrain.Visible = false;
				this.pan_EnItSkill.Visible = false;
				this.pan_EnItem.Visible = false;
				this.pan_EnCert.Visible = false;
				this.pan_EnAddons.Visible = false;
				// Loads the resume and turns the enabled panels back on. If no matching resume
				// exists, the visitor is redirected to the error page instead.
				Resume_List();
			}
		}
		
		/// <summary>
		/// Loads the site parameter row and copies the site name, domain and URL into the public
		/// fields. If the site state is off, it writes the closing message and ends the request.
		/// </summary>
		private void Page_Read()
		{
			// The parameter row id is fixed at 0 and passed as text. This method uses its own
			// local Systems instance rather than the page field of the same name.
			int iParametid;
			iParametid = 0;
			Components.Systems bsp_System = new Components.Systems();
			SqlDataReader dr ;
			dr = bsp_System.System_Parameter_Title(iParametid.ToString());
			// A null reader means there is no parameter row; the page then continues with the site
			// fields left empty.
			if(dr != null)
			{	
				// The state is compared as text. A Boolean false converts to "False" through
				// ToString, so only that exact text closes the site; any other value lets the page
				// continue.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					// Response.End stops the request here, after the reader is closed. The field
					// copies below run only when the site is open.
					Response.End();			
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				pub_WebUrl=dr["WebUrl"].ToString();
				dr.Close();	
			}
		}
		
		/// <summary>
		/// Returns the homepage as an http(s) address; values without that prefix get "http://".
		/// </summary>
		private string Homepage_Href(string url)
		{
			string s = url.Trim();
			if(s.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || s.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				return s;
			return "http://" + s;
		}
		
		/// <summary>
		/// Drives the whole render. It reads Perid and Resid, loads the resume header row joined
		/// with the person row, and chooses template colors and the title. Then, for each enabled
		/// language version, it shows the container and calls one loader per enabled section.
		/// </summary>
		private void Resume_List()
		{
			// Both ids default to "0". Each is replaced only when the request value exists and
			// passes bsp.IsNumeric; the result of bsp.ReplaceString is what goes into the SQL.
			// Request.Params also searches form, cookie and server values, not just the query
			// string.
			string Perid = "0";
			string Resid = "0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			
			string strSql;
			SqlDataReader dr2;
			// The row must match both ids and have cnResume or enResume set to 1. A resume with
			// both flags at 0 finds no row and goes to the error redirect at the end of this
			// method.
			strSql = "Select RealName,enRealName,cnResume,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,"+
					 "StateCert,StateAddons,SkillKeep,EnResume,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,"+
					 "EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On "+
					 "r.Perid=b.Perid Where r.Perid=" + Perid + " And Resid="+Resid + " And (cnResume=1 or enResume=1)";
			// Fields are read from dr2 without a call to Read, so this code relies on ReaderRow
			// returning either null or a reader already on its first row. The same holds for dr4
			// below.
			dr2 = dsa.ReaderRow(strSql);
			if(dr2 != null)
			{
				// pub_Resid comes from the parsed request value, not from the row.
				pub_Resid = Resid.ToString();
				// The template is looked up by the resume's TemplateID. When that lookup returns
				// no row, the fixed values in the else branch apply with template id "1".
				strSql = "Select * From [bst_Person_Template] Where Tid="+dr2["TemplateID"].ToString();
				SqlDataReader dr4 ;
				dr4 = dsa.ReaderRow(strSql);
				if(dr4 != null)
				{
					pub_Templateid = dr4["Tid"].ToString();
					pub_BackColor = dr4["BackColor"].ToString();
					pub_Border = dr4["Border"].ToString();
					pub_ModlueColor = dr4["ModlueColor"].ToString();
					pub_ModlueFontColor = dr4["ModlueFontColor"].ToString();
					dr4.Close();
				}
				else
				{
					// Fallback template values used when the TemplateID has no template row.
					pub_Templateid = "1";
					pub_BackColor = "#226995";
					pub_Border = "#134A71";
					pub_ModlueColor = "#226995";
					pub_ModlueFontColor = "#1F6087";
				}
				// Both version flags are read as text, so only the exact string "1" enables a
				// version.
				string Cn = dr2["cnResume"].ToString();
				string En = dr2["enResume"].ToString();
				// When both versions are enabled the Chinese title wins. The English name and site
				// domain are used only for an English-only resume.
				if(Cn == "1")
				    pub_ResumeTitle = "个人简历 - "+HttpUtility.HtmlEncode(dr2["RealName"].ToString())+" - "+pub_WebName;
				else if(En == "1")
				    pub_ResumeTitle = "Personal Resume - "+HttpUtility.HtmlEncode(dr2["enRealName"].ToString())+" - "+pub_WebDomain;
				// Chinese version. The basic-info list is always bound once the version is
				// enabled; every other section is bound only when its own flag is "1". Appraisal
				// and skill have no list of their own: their text comes from the basic-info row,
				// so only their panels are toggled here.
				if(Cn == "1")
				{
					this.pan_CnResume.Visible = true;
					Resume_ResumeBasic();
					// Resume_ResumeBasic has already run on the line above and filled
					// lbl_Appraise, so this step only sets visibility.
					if(dr2["StateAppraise"].ToString() =="1")
						this.pan_Appraise.Visible = true;
					if(dr2["StateEducate"].ToString() =="1")
					{
						this.pan_Educate.Visible = true;
						Resume_Educate();
					}
					if(dr2["StateWork"].ToString() =="1")
					{
						this.pan_Work.Visible = true;
						Resume_Work();
					}
					if(dr2["StateLanguage"].ToString() =="1")
					{
						this.pan_Language.Visible = true;
						Resume_Language();
					}
					// The skill panel needs both StateSkill and SkillKeep to be "1". Its text,
					// lbl_SkillDesc, is set by the basic-info handler.
					if(dr2["StateSkill"].ToString() =="1" && dr2["SkillKeep"].ToString() =="1")
						this.pan_Skill.Visible = true;
					if(dr2["StateTrain"].ToString() =="1")
					{
						this.pan_Train.Visible = true;
						Resume_Train();
					}
					if(dr2["StateIt"].ToString() =="1")
					{
						this.pan_ItSkill.Visible = true;
						Resume_ItSkill();
					}
					if(dr2["StateItem"].ToString() =="1")
					{
						this.pan_Item.Visible = true;
						Resume_Item();
					}
					if(dr2["StateCert"].ToString() =="1")
					{
						this.pan_Cert.Visible = true;
						Resume_Cert();
					}
					if(dr2["StateAddons"].ToString() =="1")
					{
						this.pan_Addons.Visible = true;
						Resume_Addons();
					}
				}
				// English version, checked separately from the Chinese one, so both can render on
				// the same page. It uses the En* flags, EnSkillKeep and the English loaders.
				if(En == "1")
				{
					this.pan_EnResume.Visible = true;
					Resume_EResumeDetail();
					if(dr2["EnStateAppraise"].ToString() =="1")
						this.pan_EnAppraise.Visible = true;
					if(dr2["EnStateEducate"].ToString() =="1")
					{
						this.pan_EnEducate.Visible = true;
						Resume_EnEducate();
					}
					if(dr2["EnStateWork"].ToString() =="1")
					{
						this.pan_EnWork.Visible = true;
						Resume_EnWork();
					}
					if(dr2["EnStateLanguage"].ToString() =="1")
					{
						this.pan_EnLanguage.Visible = true;
						Resume_EnLanguage();
					}
					if(dr2["EnStateSkill"].ToString() =="1" && dr2["EnSkillKeep"].ToString() =="1")
						this.pan_EnSkill.Visible = true;
					if(dr2["EnStateTrain"].ToString() =="1")
					{
						this.pan_EnTrain.Visible = true;
						Resume_EnTrain();
					}
					if(dr2["EnStateIt"].ToString() =="1")
					{
						this.pan_EnItSkill.Visible = true;
						Resume_EnItSkill();
					}
					if(dr2["EnStateItem"].ToString() =="1")
					{
						this.pan_EnItem.Visible = true;
						Resume_EnItem();
					}
					if(dr2["EnStateCert"].ToString() =="1")
					{
						this.pan_EnCert.Visible = true;
						Resume_EnCert();
					}
					if(dr2["EnStateAddons"].ToString() =="1")
					{
						this.pan_EnAddons.Visible = true;
						Resume_EnAddons();
					}
				}
				// dr2 stays open while every loader above runs its own queries. It is closed only
				// after all sections are bound.
				dr2.Close();
			}
			else
			{
				// No matching resume row: the visitor is sent to the shared error page.
				Response.Redirect("../../Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}
		}
		
		#region "ResumeBasic"
		/// <summary>
		/// Binds the Chinese basic-info list from Person_Browse_CResumeDetail. Perid and Resid are
		/// parsed exactly as in Resume_List, so both query the same resume.
		/// </summary>
		private void Resume_ResumeBasic()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_CResumeDetail(Perid,Resid);
			this.lit_ResumeBasic.DataSource = dvResume;
			this.lit_ResumeBasic.DataBind();
			// DataBind has already created the list items from the view, so disposing the view
			// afterward does not change what renders. Every loader below follows the same
			// bind-then-dispose order.
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats the Chinese basic-info row. It converts stored codes to text, builds HTML for
		/// optional fields, fills the page-level appraisal, objective and skill labels, then picks
		/// the access panel and counts a view by a company that already downloaded the resume.
		/// </summary>
		protected void ResumeBasic_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are processed. The same filter opens every handler below.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_ResumeSign = (Label)e.Item.FindControl("lbl_ResumeSign");
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex") ;
				Label lbl_Marriage = (Label)e.Item.FindControl("lbl_Marriage") ;
				Label lbl_Nation = (Label)e.Item.FindControl("lbl_Nation");
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_HomePlace = (Label)e.Item.FindControl("lbl_HomePlace");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_Polity = (Label)e.Item.FindControl("lbl_Polity") ;
				Label lbl_Graduate = (Label)e.Item.FindControl("lbl_Graduate") ;
				Label lbl_Photo = (Label)e.Item.FindControl("lbl_Photo") ;			
				// Columns are read by position from ItemArray: index 1 goes to Perid and index 0
				// to Resid, and every other index follows the column order of the view. Inserting
				// or reordering a column in that view shifts every index here and in
				// EnResumeBasic_ItemDataBound.
				string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Marriage = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Nationid = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string WorkPlaceSid = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string WorkPlaceCid = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string HomePlaceSid = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string HomePlaceCid = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string Degreeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Graduate = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string Polity = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Photoname = ((DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
				string Photostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

				// The code-to-text helpers get the raw column text. Place lookups take two ids
				// from adjacent columns: 10 and 11 for the work place, 12 and 13 for the home
				// place.
				lbl_Sex.Text = bsp.Person_Sex(Sex);
				lbl_Marriage.Text = bsp.Person_Marriage(Marriage);
				lbl_Nation.Text = bsp_System.System_Nation_Read(Nationid,"1");
				lbl_WorkPlace.Text = bsp_System.System_Place_Read(WorkPlaceSid,WorkPlaceCid,"1");
				lbl_HomePlace.Text = bsp_System.System_Place_Read(HomePlaceSid,HomePlaceCid,"1");
				lbl_Degree.Text = bsp_System.System_Degree_Read(Degreeid,"1");
				// A graduation value such as "2005-07" becomes "2005年07月": it is HTML-encoded,
				// each hyphen becomes the year character, and the month character is appended. An
				// empty value leaves the label untouched.
				if(Graduate.Length > 0)
					lbl_Graduate.Text = HttpUtility.HtmlEncode(Graduate).Replace("-","年")+"月";
				lbl_Polity.Text = bsp.Person_Polity(Polity);
				// The uploaded photo is used only when the photo flag (column 56) is "1" and a
				// file name (column 55) exists. Otherwise the default image is shown at the same
				// 100 by 120 size.
				if(Photostate=="1" && Photoname.Length>0)
					lbl_Photo.Text = "<img src=../../UpLoadfiles/Person/PhotoFile/"+Photoname + " width=100 height=120>";
				else
					lbl_Photo.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				Panel pan_CnWish = (Panel)e.Item.FindControl("pan_CnWish");
				Label lbl_CurrentTrade = (Label)e.Item.FindControl("lbl_CurrentTrade");
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
				Label lbl_CurrentJobLevel = (Label)e.Item.FindControl("lbl_CurrentJobLevel");
				Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");
				Label lbl_CurrentPay = (Label)e.Item.FindControl("lbl_CurrentPay");
				Label lbl_Abroad = (Label)e.Item.FindControl("lbl_Abroad");
				Label lbl_WishJobProperty = (Label)e.Item.FindControl("lbl_WishJobProperty");
				Label lbl_WishTrade = (Label)e.Item.FindControl("lbl_WishTrade");
				Label lbl_WishJob = (Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace = (Label)e.Item.FindControl("lbl_WishWorkPlace");
				Label lbl_WishPay = (Label)e.Item.FindControl("lbl_WishPay");
				Label lbl_OnJobDate = (Label)e.Item.FindControl("lbl_OnJobDate");
				Label lbl_Require = (Label)e.Item.FindControl("lbl_Require");

				// Current-job and wish fields come from columns 33 to 51. Column 57 holds the
				// extra requirements and column 61 the flag that shows the wish block.
				string CurrentTradeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
				string CurrentJobTypeid1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string CurrentJobTypeid2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string CurrentJobLevelid = ((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string CurrentWorkFirst = ((DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
				string CurrentAbroad = ((DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string CurrentPaytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string CurrentPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
				string CurrentPaycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string CurrentJobPropertyid = ((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
				string WishTradeCid = ((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string WishJobCid1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string WishJobCid2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string WishPaytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				string WishPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				string WishPaycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
				string WishPayinterview = ((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
				string OnDateTypeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				string OnDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				string Other = ((DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
				string State = ((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

				// The wish block starts hidden and is shown only when column 61 is exactly "1".
				pan_CnWish.Visible = false;
				if(State == "1")
					pan_CnWish.Visible = true;
				lbl_CurrentTrade.Text = bsp_System.System_Trade_Read(CurrentTradeid,"1");
				lbl_CurrentJob.Text = bsp_System.System_JobType_Read(CurrentJobTypeid1,CurrentJobTypeid2,"1");
				lbl_CurrentJobLevel.Text = bsp.Person_CurrentJobLevel(CurrentJobLevelid);
				lbl_WorkYears.Text = bsp.Public_WorkYears(CurrentWorkFirst);
				// Current pay is shown as pay-type text, then the encoded amount, then currency
				// text, and only when an amount is stored.
				if(CurrentPay.Length>0)
					lbl_CurrentPay.Text = bsp.Public_PayType(CurrentPaytype)+	HttpUtility.HtmlEncode(CurrentPay)+bsp.Public_PayCurrency(CurrentPaycurrency);
				lbl_Abroad.Text = bsp.Person_Abroad(CurrentAbroad);
				lbl_WishJobProperty.Text = bsp.Public_JobProperty(CurrentJobPropertyid);
				// Wish trades are stored as ids, each followed by "|". Splitting "3|7|" gives "3",
				// "7" and an empty last piece, and the loop stops at Length-1, so only 3 and 7 are
				// looked up. An id without a closing "|" is therefore not shown. Lookups that
				// return empty text are skipped, and each name is followed by <br>.
				if(WishTradeCid != System.DBNull.Value.ToString())
				{
					string[] Str_WishTrade; 
					string Value_WishTrade = "";
					Str_WishTrade = WishTradeCid.Split('|');
					for(int k=0; k < Str_WishTrade.Length-1; k++)
					{
						Value_WishTrade = "";
						Value_WishTrade = bsp_System.System_Trade_Read(Str_WishTrade[k].ToString(),"1");
						if(Value_WishTrade != "")
							lbl_WishTrade.Text = lbl_WishTrade.Text + Value_WishTrade+"<br>";
					}
				}
				// Wish jobs use the same "|"-terminated list, and each piece is a pair split on
				// "-". For example, "12-3|" looks up job type 12 with sub-id 3. Every piece before
				// the last must contain a "-" so that index 1 exists.
				if(WishJobCid1 != System.DBNull.Value.ToString())
				{
					string[] Str_WishJob;
					string[] Str_WishJobVal;					
					string Value_WishJob = "";
					Str_WishJob = WishJobCid1.Split('|');
					for(int k=0; k < Str_WishJob.Length-1; k++)
					{
						Str_WishJobVal = Str_WishJob[k].Split('-');	
						Value_WishJob = "";
						Value_WishJob = bsp_System.System_JobType_Read(Str_WishJobVal[0].ToString(),Str_WishJobVal[1].ToString(),"1");
						if(Value_WishJob != "")
							lbl_WishJob.Text = lbl_WishJob.Text + Value_WishJob + "<br>";
					}
				}
				// Wish work places come from column 45 in the same pair format and are joined with
				// "、". Each name is added with the separator in front, and the Substring(1) after
				// the loop drops the first separator, so "、A、B" becomes "A、B".
				if(WishJobCid2 != System.DBNull.Value.ToString())
				{
					string[] Str_Area;					
					string[] Str_AreaVal;	
					string Value_Area = "";
					Str_Area = WishJobCid2.Split('|');
					for(int k=0; k < Str_Area.Length-1; k++)
					{						
						Str_AreaVal = Str_Area[k].Split('-');	
						Value_Area = "";
						Value_Area = bsp_System.System_Place_Read(Str_AreaVal[0].ToString(),Str_AreaVal[1].ToString(),"1");
						if(Value_Area != "")
							lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text +"、"+ Value_Area;
					}
					if(lbl_WishWorkPlace.Text.Length > 0)
						lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text.Substring(1).ToString();
				}
				// Wish pay uses the current-pay format. When the negotiable flag is "1", the
				// suffix is appended even if no amount is stored, and the label then starts with a
				// space.
				if(WishPay.Length > 0)
					lbl_WishPay.Text = bsp.Public_PayType(WishPaytype)+HttpUtility.HtmlEncode(WishPay)+bsp.Public_PayCurrency(WishPaycurrency);
				if(WishPayinterview == "1")
					lbl_WishPay.Text = lbl_WishPay.Text + " 面议";
				// A start-date type other than "0" is converted by Person_OnDateType. Type "0"
				// shows the stored free-text date, HTML-encoded.
				if(OnDateTypeid != "0")
					lbl_OnJobDate.Text = bsp.Person_OnDateType(OnDateTypeid);
				else
					lbl_OnJobDate.Text = HttpUtility.HtmlEncode(OnDate);
				// The extra-requirements row is built only when text exists. It has a label cell
				// and a cell spanning three columns, followed by a one-pixel divider row.
				if(Other.Length > 0)
				{
					// Text is HTML-encoded before newlines become <br> and spaces become &nbsp;.
					// Reversing the order would escape the inserted tags.
					Other = HttpUtility.HtmlEncode(Other).Replace("\n","<br>");
					Other = Other.Replace(" ","&nbsp;");
					lbl_Require.Text = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>"+Other+"</td></tr>";
					lbl_Require.Text = lbl_Require.Text + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The summary line joins current trade, work years, degree and work place, each
				// added with a " | " prefix. Dropping the first three characters removes the
				// leading separator, so " | A | B" becomes "A | B". It reads labels filled above,
				// so it must stay after them.
				lbl_ResumeSign.Text = "";
				if(lbl_CurrentTrade.Text.Length > 0)
					lbl_ResumeSign.Text = lbl_ResumeSign.Text + " | " + lbl_CurrentTrade.Text.ToString();
				if(lbl_WorkYears.Text.Length > 0)
					lbl_ResumeSign.Text = lbl_ResumeSign.Text + " | " + lbl_WorkYears.Text.ToString();
				if(lbl_Degree.Text.Length > 0)
					lbl_ResumeSign.Text = lbl_ResumeSign.Text  + " | " + lbl_Degree.Text.ToString();
				if(lbl_WorkPlace.Text.Length > 0)
					lbl_ResumeSign.Text = lbl_ResumeSign.Text + " | " + lbl_WorkPlace.Text.ToString();
				if(lbl_ResumeSign.Text.Length > 3)
					lbl_ResumeSign.Text = lbl_ResumeSign.Text.Substring(3);
				// Appraisal text (column 31) goes into the page-level lbl_Appraise, not a control
				// inside the item. Resume_List sets its panel's visibility separately.
				string Appraise = ((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				if(Appraise.Length>0)
				{
					Appraise = HttpUtility.HtmlEncode(Appraise).Replace("\n","<br>");
					Appraise = Appraise.Replace(" ","&nbsp;");
					lbl_Appraise.Text = Appraise;
				}
				// The career objective (column 32) is written as a full table row plus a divider
				// row into the page-level lbl_WorkObject. Nothing is written when it is empty.
				string WorkObject = ((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				if(WorkObject.Length>0)
				{
					WorkObject = HttpUtility.HtmlEncode(WorkObject).Replace("\n","<br>");
					WorkObject = WorkObject.Replace(" ","&nbsp;");
					lbl_WorkObject.Text = "<TR vAlign=top>";
					lbl_WorkObject.Text = lbl_WorkObject.Text + "<TD style=PADDING-LEFT: 5px>职业目标：</TD><TD>"+WorkObject+"</TD>";
					lbl_WorkObject.Text = lbl_WorkObject.Text + "</TR>";
					lbl_WorkObject.Text = lbl_WorkObject.Text + "<TR>";
					lbl_WorkObject.Text = lbl_WorkObject.Text + "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_WorkObject.Text = lbl_WorkObject.Text + "</TR>";
				}
				// The skill description (column 52) fills the page-level lbl_SkillDesc. It shows
				// only if Resume_List made pan_Skill visible.
				string Skill = ((DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				if(Skill.Length > 0)
				{
					Skill = HttpUtility.HtmlEncode(Skill).Replace("\n","<br>");
					Skill = Skill.Replace(" ","&nbsp;");
					lbl_SkillDesc.Text = Skill;
				}

				string strSql;
				string StrComid;
				string StrPerid;
				string StrNum;
				string StrBeginDate;
				string StrEndDate;
				
				// Resume_State becomes "1" when this company already has a download record for the
				// resume. Contact_State becomes "1" when its account has quota left and the
				// current time is within its valid dates.
				string Resume_State = "0";
				string Contact_State = "0";
				
				string strname;
				strname = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string Contact_Value1;
				string Contact_Value2;
				string Contact_Value3;
				string Contact_Way1;
				string Contact_Way2;
				string Contact_Way3;
				string Person_Homepage;
				string Person_Postcode;
				string Person_Address;
				
				// Three contact slots: the values are in columns 17 to 19 and their way ids in 20
				// to 22, paired by position.
				Contact_Value1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				Contact_Value2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				Contact_Value3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				Contact_Way1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				Contact_Way2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				Contact_Way3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				Person_Homepage = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				Person_Postcode = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				Person_Address = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
				
				// Column 2 feeds the mail link. It is attribute-encoded for the href and
				// HTML-encoded for the visible text.
				lbl_Email.Text = "<a href=\"mailto:"+HttpUtility.HtmlAttributeEncode(strname)+"\">"+HttpUtility.HtmlEncode(strname)+"</a>";
				// A contact row is built only when both the way id and the value are non-empty.
				// DBNull converts to an empty string, so a null way id also fails the test. The
				// way id is replaced by its name before the row is written.
				if(Contact_Way1 != System.DBNull.Value.ToString() && Contact_Value1.Length>0)
				{
					Contact_Way1 = bsp_System.System_Contactway_Read(Contact_Way1,"1");
					lbl_Contact1.Text = "<tr>";
					lbl_Contact1.Text = lbl_Contact1.Text + "<td width=14% style=PADDING-LEFT:5px>"+Contact_Way1 +"：</td>";
					lbl_Contact1.Text = lbl_Contact1.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Contact_Value1)+"</td>";
					lbl_Contact1.Text = lbl_Contact1.Text + "</tr>";
					lbl_Contact1.Text = lbl_Contact1.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Contact_Way2 != System.DBNull.Value.ToString() && Contact_Value2.Length>0)
				{
					Contact_Way2 = bsp_System.System_Contactway_Read(Contact_Way2,"1");
					lbl_Contact2.Text = "<tr>";
					lbl_Contact2.Text = lbl_Contact2.Text + "<td width=14% style=PADDING-LEFT:5px>"+Contact_Way2+"：</td>";
					lbl_Contact2.Text = lbl_Contact2.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Contact_Value2)+"</td>";
					lbl_Contact2.Text = lbl_Contact2.Text + "</tr>";
					lbl_Contact2.Text = lbl_Contact2.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Contact_Way3 != System.DBNull.Value.ToString() && Contact_Value3.Length>0)
				{
					Contact_Way3 = bsp_System.System_Contactway_Read(Contact_Way3,"1");
					lbl_Contact3.Text = "<tr>";
					lbl_Contact3.Text = lbl_Contact3.Text + "<td width=14% style=PADDING-LEFT:5px>"+Contact_Way3+"：</td>";
					lbl_Contact3.Text = lbl_Contact3.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Contact_Value3)+"</td>";
					lbl_Contact3.Text = lbl_Contact3.Text + "</tr>";
					lbl_Contact3.Text = lbl_Contact3.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The home page, postcode and address rows are appended to the label's current
				// text rather than assigned.
				if(Person_Homepage.Length>0)
				{
					lbl_HomePage.Text = lbl_HomePage.Text + "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
					// The homepage is used as the link href as an http(s) address, after attribute encoding.
					lbl_HomePage.Text = lbl_HomePage.Text + "<td width=86%><a href=\""+HttpUtility.HtmlAttributeEncode(Homepage_Href(Person_Homepage)) + "\" target=_blank>"+HttpUtility.HtmlEncode(Person_Homepage)+"</a></td>";
					lbl_HomePage.Text = lbl_HomePage.Text + "</tr>";
					lbl_HomePage.Text = lbl_HomePage.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The postcode is trimmed before the test and before output, so a value made only
				// of spaces produces no row.
				if(Person_Postcode.Trim().Length>0)
				{
					lbl_PostCode.Text = lbl_PostCode.Text + "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
					lbl_PostCode.Text = lbl_PostCode.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Person_Postcode.Trim().ToString())+"</td>";
					lbl_PostCode.Text = lbl_PostCode.Text + "</tr>";
					lbl_PostCode.Text = lbl_PostCode.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Person_Address.Length>0)
				{
					lbl_Address.Text = lbl_Address.Text + "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
					lbl_Address.Text = lbl_Address.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Person_Address)+"</td>";
					lbl_Address.Text = lbl_Address.Text + "</tr>";
					lbl_Address.Text = lbl_Address.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// Session values identify the viewer. Without a Comid, the company id stays "0".
				// StrPerid becomes "1" only when the session's Perid equals this row's Perid, that
				// is, when the owners view their own resume.
				StrComid = "0";
				StrPerid = "0";
				if(Session["Comid"]!=null)
					StrComid = Session["Comid"].ToString();
				if(Session["Perid"]!=null && Perid==Session["Perid"].ToString())
				{
						StrPerid = "1";
				}
				// The download lookup uses this company, person and resume. The result of
				// ReaderFlag decides Resume_State.
				strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid="+StrComid+" And Perid="+Perid+" And Resid="+Resid;
				if(dsa.ReaderFlag(strSql))
				{
						Resume_State = "1";
				}
				// The account row is read with an explicit Read call. Contact_State is set only
				// when ResumeNum is above zero and BeginDate ≤ now ≤ EndDate. For example,
				// ResumeNum 5 with an EndDate already passed leaves it at "0".
				strSql = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid="+StrComid;
				SqlDataReader DataReader;
				DataReader = dsa.ReaderRows(strSql);
				if(DataReader.Read())
				{
						StrNum = DataReader["ResumeNum"].ToString();
						StrBeginDate = DataReader["BeginDate"].ToString();
						StrEndDate = DataReader["EndDate"].ToString();
						if(Convert.ToInt32(StrNum) > 0 && Convert.ToDateTime(StrBeginDate) <=DateTime.Now && Convert.ToDateTime(StrEndDate) >=DateTime.Now)
						{
								Contact_State = "1";
						}
				}
				DataReader.Close();
				// A visitor with no company session, no SuperName session and not the owner sees
				// only the login panel.
				if(Session["Comid"] ==null && Session["SuperName"]==null && StrPerid=="0")
				{
					this.pan_ViewLogin.Visible = true;
					this.pan_ViewDownload.Visible = false;
					this.pan_ViewLost.Visible = false;
					this.pan_ViewContact.Visible = false;
				}
				else
				{
					// Otherwise all four panels are cleared and one is chosen in priority order.
					// Contact details go to a company with a download record, a SuperName session,
					// or the owner. The download button goes to an account with usable quota. The
					// no-quota panel covers every other case.
					this.pan_ViewLogin.Visible = false;
					this.pan_ViewDownload.Visible = false;
					this.pan_ViewLost.Visible = false;
					this.pan_ViewContact.Visible = false;
					if(Resume_State == "1" || Session["SuperName"]!=null || StrPerid=="1")
					{
						this.pan_ViewContact.Visible = true;
						// Only a company with an existing download record has its view counted:
						// each such page view raises Clicks and resets UpdateDate. SuperName and
						// owner views change nothing.
						if(Resume_State == "1")
						{
							strSql = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid="+StrComid+" And Perid="+Perid+" And Resid="+Resid;
							dsa.UpdateData(strSql);
						}
					}
					else if(Contact_State == "1")
						this.pan_ViewDownload.Visible = true;
					else
						this.pan_ViewLost.Visible = true;
				}
			}
		}
		#endregion

		#region "Educate"
		/// <summary>
		/// Binds the Chinese education list. It parses the ids like the other loaders and passes
		/// "1" where the English loader passes "2".
		/// </summary>
		private void Resume_Educate()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Educate(Perid,Resid,"1");
			this.lit_Educate.DataSource = dvResume;
			this.lit_Educate.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats one education entry: the date range, the degree name, an optional place and
		/// certificate row, and an optional description row.
		/// </summary>
		protected void Educate_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_EducateDate = (Label)e.Item.FindControl("lbl_EducateDate");
				Label lbl_EducateDegree = (Label)e.Item.FindControl("lbl_EducateDegree");
				Label lbl_Place = (Label)e.Item.FindControl("lbl_Place");
				Label lbl_SpecialtyDesc = (Label)e.Item.FindControl("lbl_SpecialtyDesc");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Degreeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Educate_Place = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CertName = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Specialty_Desc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				// Dates use the Chinese year and month markers. An end year of "0" marks an entry
				// still in progress and shows the Chinese counterpart of the English "Present".
				// For example, 2001, 9, 2005, 7 gives "2001年9月 - 2005年7月".
				lbl_EducateDate.Text = Begin_Year + "年"+Begin_Month + "月 - ";
				if(End_Year=="0")
					lbl_EducateDate.Text = lbl_EducateDate.Text + "至今";
				else
					lbl_EducateDate.Text = lbl_EducateDate.Text + End_Year+"年"+End_Month+"月";
				lbl_EducateDegree.Text = bsp_System.System_Degree_Read(Degreeid,"1");
				// The place and certificate row is written when either value exists. Both cells
				// are always included, so one may be empty.
				if(Educate_Place.Length > 0 || CertName.Length >0)
				{
					lbl_Place.Text = "<TR bgColor=#ffffff>";
					lbl_Place.Text = lbl_Place.Text + "<TD width=14%>所 在 地：</TD><TD width=36%>"+HttpUtility.HtmlEncode(Educate_Place)+"</TD>";
					lbl_Place.Text = lbl_Place.Text + "<TD width=14%>证书：</TD><TD>"+HttpUtility.HtmlEncode(CertName)+"</TD>";
					lbl_Place.Text = lbl_Place.Text + "</TR>";
				}
				if(Specialty_Desc.Length >0)
				{
					Specialty_Desc = HttpUtility.HtmlEncode(Specialty_Desc).Replace("\n","<br>");
					Specialty_Desc = Specialty_Desc.Replace(" ","&nbsp;");
					lbl_SpecialtyDesc.Text = "<TR bgColor=#ffffff>";
					lbl_SpecialtyDesc.Text = lbl_SpecialtyDesc.Text + "<TD width=14%>专业描述：</TD><TD colSpan=3>"+Specialty_Desc + "</TD>";
					lbl_SpecialtyDesc.Text = lbl_SpecialtyDesc.Text + "</TR>";
				}
			}
		}
		#endregion
		
		#region "Work"
		/// <summary>
		/// Binds the Chinese work-history list, parsing the ids like the other loaders.
		/// </summary>
		private void Resume_Work()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Work(Perid,Resid,"1");
			this.lit_Work.DataSource = dvResume;
			this.lit_Work.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats one work entry: the date range, the trade and company type, an optional size and
		/// location row, a description row, and a leaving-reason row.
		/// </summary>
		protected void Work_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_WorkDate = (Label)e.Item.FindControl("lbl_WorkDate");
				Label lbl_CompanyTrade = (Label)e.Item.FindControl("lbl_CompanyTrade");
				Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty") ;
				Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee") ;
				Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
				Label lbl_Leavereason= (Label)e.Item.FindControl("lbl_Leavereason");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Tradeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Propertyid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Employeeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Place = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Leavereason = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

				lbl_WorkDate.Text = Begin_Year + "年" +Begin_Month + "月 - ";
				if(End_Year=="0")
					lbl_WorkDate.Text = lbl_WorkDate.Text +"至今" ;
				else
					lbl_WorkDate.Text = lbl_WorkDate.Text + End_Year + "年"+End_Month + "月";
				// Trade is looked up only when present. Company type is looked up only when
				// present and not "0".
				if(Tradeid != System.DBNull.Value.ToString())
					lbl_CompanyTrade.Text = bsp_System.System_Trade_Read(Tradeid,"1");
				if(Propertyid != System.DBNull.Value.ToString() && Propertyid != "0")				
					lbl_CompanyProperty.Text = bsp.Company_Property(Propertyid);
				// The size and location row appears when a place is given, or when the
				// employee-count id is set and not "0". When only the place is set,
				// Company_Employee still receives the raw id.
				if(Place.Length > 0 || (Employeeid != System.DBNull.Value.ToString() && Employeeid != "0"))
				{
					lbl_CompanyEmployee.Text = "<TR bgColor=#ffffff>";
					lbl_CompanyEmployee.Text = lbl_CompanyEmployee.Text + "<TD width=14%>公司规模：</TD><TD width=36%>"+bsp.Company_Employee(Employeeid)+"</TD>";
					lbl_CompanyEmployee.Text = lbl_CompanyEmployee.Text + "<TD width=14%>工作地点：</TD><TD>"+HttpUtility.HtmlEncode(Place)+"</TD>";
					lbl_CompanyEmployee.Text = lbl_CompanyEmployee.Text + "</TR>";
				}
				if(Content.Length > 0)
				{
					Content = HttpUtility.HtmlEncode(Content).Replace("\n","<br>");
					Content = Content.Replace(" ","&nbsp;");
					lbl_JobDesc.Text = "<TR bgColor=#ffffff>";
					lbl_JobDesc.Text = lbl_JobDesc.Text + "<TD width=14%>工作描述：</TD><TD colSpan=3>"+Content+"</TD>";
					lbl_JobDesc.Text = lbl_JobDesc.Text + "</TR>";
				}
				// The leaving reason is HTML-encoded but does not get the newline and space
				// conversion used for the description fields.
				if(Leavereason.Length > 0)
				{
					lbl_Leavereason.Text = "<TR bgColor=#ffffff>";
					lbl_Leavereason.Text = lbl_Leavereason.Text + "<TD width=14%>离职原因：</TD><TD colSpan=3>"+HttpUtility.HtmlEncode(Leavereason)+"</TD>";
					lbl_Leavereason.Text = lbl_Leavereason.Text + "</TR>";
				}
			}
		}
		#endregion
		
		#region "Language"
		/// <summary>
		/// Binds the Chinese language list through Person_Language_List with the same id parsing.
		/// </summary>
		private void Resume_Language()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Language_List(Perid,Resid,"1");
			this.lit_Language.DataSource = dvResume;
			this.lit_Language.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Converts the language id (column 3) to its name and the mastery code (column 4) to text.
		/// </summary>
		protected void Language_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_LanguageName = (Label)e.Item.FindControl("lbl_LanguageName");
				Label lbl_Mastery = (Label)e.Item.FindControl("lbl_Mastery");
				string Languageid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Mastery = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				lbl_LanguageName.Text = bsp_System.System_Language_Read(Languageid,"1");
				lbl_Mastery.Text = bsp.Person_LanguageMastery(Mastery);
			}
		}
		#endregion

		#region "Train"
		/// <summary>
		/// Binds the Chinese training list through Person_Browse_Train.
		/// </summary>
		private void Resume_Train()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Train(Perid,Resid,"1");
			this.lit_Train.DataSource = dvResume;
			this.lit_Train.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats one training entry: a date range in the same format as education, plus an
		/// optional course-description row from column 11.
		/// </summary>
		protected void Train_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_TrainDate = (Label)e.Item.FindControl("lbl_TrainDate");
				Label lbl_TrainDesc = (Label)e.Item.FindControl("lbl_TrainDesc");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				lbl_TrainDate.Text = Begin_Year + "年"+Begin_Month + "月 - ";
				if(End_Year=="0")
					lbl_TrainDate.Text = lbl_TrainDate.Text + "至今";
				else
					lbl_TrainDate.Text = lbl_TrainDate.Text + End_Year+"年"+End_Month+"月";
				if(Content.Length >0)
				{
					Content = HttpUtility.HtmlEncode(Content).Replace("\n","<br>");
					Content = Content.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text = "<TR bgColor=#ffffff>";
					lbl_TrainDesc.Text = lbl_TrainDesc.Text + "<TD width=14%>课程描述：</TD><TD colSpan=3>"+Content + "</TD>";
					lbl_TrainDesc.Text = lbl_TrainDesc.Text + "</TR>";
				}
			}
		}
		#endregion
		
		#region "ItSkill"
		/// <summary>
		/// Binds the Chinese IT-skill list through Person_Browse_ItSkill.
		/// </summary>
		private void Resume_ItSkill()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_ItSkill(Perid,Resid,"1");
			this.lit_ItSkill.DataSource = dvResume;
			this.lit_ItSkill.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// The skill name needs both the class id (column 3) and the skill id (column 4). The
		/// mastery code in column 6 goes through the same converter as language mastery.
		/// </summary>
		protected void ItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_SkillName = (Label)e.Item.FindControl("lbl_SkillName");
				Label lbl_ItMastery = (Label)e.Item.FindControl("lbl_ItMastery");
				string Skillclassid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Skillid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string ItMastery = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_SkillName.Text = bsp_System.System_ItSkill_Read(Skillclassid,Skillid,"1");
				lbl_ItMastery.Text = bsp.Person_LanguageMastery(ItMastery);
			}
		}
		#endregion
		
		#region "Item"
		/// <summary>
		/// Binds the Chinese project list through Person_Browse_Item.
		/// </summary>
		private void Resume_Item()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Item(Perid,Resid,"1");
			this.lit_Item.DataSource = dvResume;
			this.lit_Item.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats one project: the date range, then software, hardware and tool rows, each only
		/// when its text exists. The project and responsibility descriptions go straight into their
		/// labels.
		/// </summary>
		protected void Item_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_ItemDate = (Label)e.Item.FindControl("lbl_ItemDate");
				Label lbl_Software = (Label)e.Item.FindControl("lbl_Software");
				Label lbl_Hardware = (Label)e.Item.FindControl("lbl_Hardware") ;
				Label lbl_ToolName = (Label)e.Item.FindControl("lbl_ToolName") ;
				Label lbl_ItemDesc = (Label)e.Item.FindControl("lbl_ItemDesc");
				Label lbl_BurdenDesc= (Label)e.Item.FindControl("lbl_BurdenDesc");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Software = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Hardware = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string ToolName = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string ItemDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string BurdenDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				
				lbl_ItemDate.Text = Begin_Year + "年" +Begin_Month + "月 - ";
				if(End_Year=="0")
					lbl_ItemDate.Text = lbl_ItemDate.Text +"至今" ;
				else
					lbl_ItemDate.Text = lbl_ItemDate.Text + End_Year + "年"+End_Month + "月";
				if(Software.Length > 0)
				{
					lbl_Software.Text = "<TR bgColor=#ffffff>";
					lbl_Software.Text = lbl_Software.Text + "<TD width=14%>软件环境：</TD><TD width=86%>"+HttpUtility.HtmlEncode(Software)+"</TD>";
					lbl_Software.Text = lbl_Software.Text + "</TR>";
				}
				if(Hardware.Length > 0)
				{
					lbl_Hardware.Text = "<TR bgColor=#ffffff>";
					lbl_Hardware.Text = lbl_Hardware.Text + "<TD width=14%>硬件环境：</TD><TD width=86%>"+HttpUtility.HtmlEncode(Hardware)+"</TD>";
					lbl_Hardware.Text = lbl_Hardware.Text + "</TR>";
				}
				if(ToolName.Length > 0)
				{
					lbl_ToolName.Text = "<TR bgColor=#ffffff>";
					lbl_ToolName.Text = lbl_ToolName.Text + "<TD width=14%>开发工具：</TD><TD width=86%>"+HttpUtility.HtmlEncode(ToolName)+"</TD>";
					lbl_ToolName.Text = lbl_ToolName.Text + "</TR>";
				}
				if(ItemDesc.Length > 0)
				{
					ItemDesc = HttpUtility.HtmlEncode(ItemDesc).Replace("\n","<br>");
					ItemDesc = ItemDesc.Replace(" ","&nbsp;");
					lbl_ItemDesc.Text = ItemDesc;
				}
				if(BurdenDesc.Length > 0)
				{
					BurdenDesc = HttpUtility.HtmlEncode(BurdenDesc).Replace("\n","<br>");
					BurdenDesc = BurdenDesc.Replace(" ","&nbsp;");
					lbl_BurdenDesc.Text = BurdenDesc;
				}
			}
		}
		#endregion
		
		#region "Cert"
		/// <summary>
		/// Binds the Chinese certificate list through Person_Browse_Certificate.
		/// </summary>
		private void Resume_Cert()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Certificate(Perid,Resid,"1");
			this.lit_Cert.DataSource = dvResume;
			this.lit_Cert.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats one certificate. The date shows only year and month.
		/// </summary>
		protected void Cert_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_ObtainDate = (Label)e.Item.FindControl("lbl_ObtainDate");
				Label lbl_CertName = (Label)e.Item.FindControl("lbl_CertName");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Certclass = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Certid = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CertName = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				lbl_ObtainDate.Text = Begin_Year+"年"+ Begin_Month+"月";
				// A typed certificate name (column 7) takes precedence. Otherwise the name is
				// looked up from the class id and certificate id in columns 5 and 6.
				if(CertName.Length > 0)
					lbl_CertName.Text = HttpUtility.HtmlEncode(CertName);
				else
					lbl_CertName.Text = bsp_System.System_Certificate_Read(Certclass,Certid,"1");
			}
		}
		#endregion
		
		#region "Addons"
		/// <summary>
		/// Binds the Chinese attachment list through Person_Browse_Addons.
		/// </summary>
		private void Resume_Addons()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Addons(Perid,Resid,"1");
			this.lit_Addons.DataSource = dvResume;
			this.lit_Addons.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Converts the topic code (column 3) to text. A non-empty description (column 4) keeps its
		/// line breaks and spaces after encoding.
		/// </summary>
		protected void Addons_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Topic = (Label)e.Item.FindControl("lbl_Topic");
				Label lbl_AddonsDesc = (Label)e.Item.FindControl("lbl_AddonsDesc");
				string Topic = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string AddonsDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				lbl_Topic.Text = bsp.Person_AddonsTopic(Topic);
				if(AddonsDesc.Length > 0)
				{
					AddonsDesc = HttpUtility.HtmlEncode(AddonsDesc).Replace("\n","<br>");
					AddonsDesc = AddonsDesc.Replace(" ","&nbsp;");
					lbl_AddonsDesc.Text = AddonsDesc;
				}
			}
		}
		#endregion

		#region "EResumeDetail"
		/// <summary>
		/// Binds the English basic-info list from Person_Browse_EResumeDetail. It takes no language
		/// argument.
		/// </summary>
		private void Resume_EResumeDetail()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_EResumeDetail(Perid,Resid);
			this.lit_EnResumeBasic.DataSource = dvResume;
			this.lit_EnResumeBasic.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Uses the same column positions and steps as the Chinese basic-info handler, with English
		/// helpers and lookup argument "2". There are three differences: the graduation value is
		/// encoded but not reformatted, the negotiable-pay suffix is " Interview", and a company
		/// with a download record does not have its view counted here.
		/// </summary>
		protected void EnResumeBasic_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_EnResumeSign = (Label)e.Item.FindControl("lbl_EnResumeSign");
				Label lbl_EnSex = (Label)e.Item.FindControl("lbl_EnSex") ;
				Label lbl_EnMarriage = (Label)e.Item.FindControl("lbl_EnMarriage") ;
				Label lbl_EnNation = (Label)e.Item.FindControl("lbl_EnNation");
				Label lbl_EnWorkPlace = (Label)e.Item.FindControl("lbl_EnWorkPlace");
				Label lbl_EnHomePlace = (Label)e.Item.FindControl("lbl_EnHomePlace");
				Label lbl_EnDegree = (Label)e.Item.FindControl("lbl_EnDegree");
				Label lbl_EnPolity = (Label)e.Item.FindControl("lbl_EnPolity") ;
				Label lbl_EnGraduate = (Label)e.Item.FindControl("lbl_EnGraduate") ;
				Label lbl_EnPhoto = (Label)e.Item.FindControl("lbl_EnPhoto") ;			
				string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Marriage = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Nationid = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string WorkPlaceSid = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string WorkPlaceCid = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string HomePlaceSid = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string HomePlaceCid = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string Degreeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Graduate = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string Polity = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Photoname = ((DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
				string Photostate = ((DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

				lbl_EnSex.Text = bsp.Person_EnSex(Sex);
				lbl_EnMarriage.Text = bsp.Person_EnMarriage(Marriage);
				lbl_EnNation.Text = bsp_System.System_Nation_Read(Nationid,"2");
				lbl_EnWorkPlace.Text = bsp_System.System_Place_Read(WorkPlaceSid,WorkPlaceCid,"2");
				lbl_EnHomePlace.Text = bsp_System.System_Place_Read(HomePlaceSid,HomePlaceCid,"2");
				lbl_EnDegree.Text = bsp_System.System_Degree_Read(Degreeid,"2");
				// The graduation value is shown as stored, so "2005-07" stays "2005-07".
				if(Graduate.Length > 0)
					lbl_EnGraduate.Text = HttpUtility.HtmlEncode(Graduate);
				lbl_EnPolity.Text = bsp.Person_EnPolity(Polity);
				if(Photostate=="1" && Photoname.Length>0)
					lbl_EnPhoto.Text = "<img src=../../UpLoadfiles/Person/PhotoFile/"+Photoname + " width=100 height=120>";
				else
					lbl_EnPhoto.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				Panel pan_EnWish = (Panel)e.Item.FindControl("pan_EnWish");
				Label lbl_EnCurrentTrade = (Label)e.Item.FindControl("lbl_EnCurrentTrade");
				Label lbl_EnCurrentJob = (Label)e.Item.FindControl("lbl_EnCurrentJob");
				Label lbl_EnCurrentJobLevel = (Label)e.Item.FindControl("lbl_EnCurrentJobLevel");
				Label lbl_EnWorkYears = (Label)e.Item.FindControl("lbl_EnWorkYears");
				Label lbl_EnCurrentPay = (Label)e.Item.FindControl("lbl_EnCurrentPay");
				Label lbl_EnAbroad = (Label)e.Item.FindControl("lbl_EnAbroad");
				Label lbl_EnWishJobProperty = (Label)e.Item.FindControl("lbl_EnWishJobProperty");
				Label lbl_EnWishTrade = (Label)e.Item.FindControl("lbl_EnWishTrade");
				Label lbl_EnWishJob = (Label)e.Item.FindControl("lbl_EnWishJob");
				Label lbl_EnWishWorkPlace = (Label)e.Item.FindControl("lbl_EnWishWorkPlace");
				Label lbl_EnWishPay = (Label)e.Item.FindControl("lbl_EnWishPay");
				Label lbl_EnOnJobDate = (Label)e.Item.FindControl("lbl_EnOnJobDate");
				Label lbl_EnRequire = (Label)e.Item.FindControl("lbl_EnRequire");

				string CurrentTradeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
				string CurrentJobTypeid1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string CurrentJobTypeid2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string CurrentJobLevelid = ((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string CurrentWorkFirst = ((DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
				string CurrentAbroad = ((DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string CurrentPaytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string CurrentPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
				string CurrentPaycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string CurrentJobPropertyid = ((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
				string WishTradeCid = ((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string WishJobCid1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string WishJobCid2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string WishPaytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				string WishPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				string WishPaycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
				string WishPayinterview = ((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
				string OnDateTypeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				string OnDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				string Other = ((DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
				string State = ((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

				pan_EnWish.Visible = false;
				if(State == "1")
					pan_EnWish.Visible = true;
				lbl_EnCurrentTrade.Text = bsp_System.System_Trade_Read(CurrentTradeid,"2");
				lbl_EnCurrentJob.Text = bsp_System.System_JobType_Read(CurrentJobTypeid1,CurrentJobTypeid2,"2");
				lbl_EnCurrentJobLevel.Text = bsp.Person_EnCurrentJobLevel(CurrentJobLevelid);
				lbl_EnWorkYears.Text = bsp.Public_EnWorkYears(CurrentWorkFirst);
				if(CurrentPay.Length>0)
					lbl_EnCurrentPay.Text = bsp.Public_EnPayType(CurrentPaytype)+	HttpUtility.HtmlEncode(CurrentPay)+bsp.Public_EnPayCurrency(CurrentPaycurrency);
				lbl_EnAbroad.Text = bsp.Person_EnAbroad(CurrentAbroad);
				lbl_EnWishJobProperty.Text = bsp.Public_EnJobProperty(CurrentJobPropertyid);
				// Same "|"-terminated id lists as the Chinese handler: the piece after the last
				// "|" is never looked up, and job and place pieces must contain "-".
				if(WishTradeCid != System.DBNull.Value.ToString())
				{
					string[] Str_WishTrade; 
					string Value_WishTrade = "";
					Str_WishTrade = WishTradeCid.Split('|');
					for(int k=0; k < Str_WishTrade.Length-1; k++)
					{
						Value_WishTrade = "";
						Value_WishTrade = bsp_System.System_Trade_Read(Str_WishTrade[k].ToString(),"2");
						if(Value_WishTrade != "")
							lbl_EnWishTrade.Text = lbl_EnWishTrade.Text + Value_WishTrade+"<br>";
					}
				}
				if(WishJobCid1 != System.DBNull.Value.ToString())
				{
					string[] Str_WishJob;
					string[] Str_WishJobVal;					
					string Value_WishJob = "";
					Str_WishJob = WishJobCid1.Split('|');
					for(int k=0; k < Str_WishJob.Length-1; k++)
					{
						Str_WishJobVal = Str_WishJob[k].Split('-');	
						Value_WishJob = "";
						Value_WishJob = bsp_System.System_JobType_Read(Str_WishJobVal[0].ToString(),Str_WishJobVal[1].ToString(),"2");
						if(Value_WishJob != "")
							lbl_EnWishJob.Text = lbl_EnWishJob.Text + Value_WishJob + "<br>";
					}
				}
				// Places are joined with the same "、" separator as in the Chinese version, and the
				// first separator is removed after the loop.
				if(WishJobCid2 != System.DBNull.Value.ToString())
				{
					string[] Str_Area;					
					string[] Str_AreaVal;	
					string Value_Area = "";
					Str_Area = WishJobCid2.Split('|');
					for(int k=0; k < Str_Area.Length-1; k++)
					{						
						Str_AreaVal = Str_Area[k].Split('-');	
						Value_Area = "";
						Value_Area = bsp_System.System_Place_Read(Str_AreaVal[0].ToString(),Str_AreaVal[1].ToString(),"2");
						if(Value_Area != "")
							lbl_EnWishWorkPlace.Text = lbl_EnWishWorkPlace.Text +"、"+ Value_Area;
					}
					if(lbl_EnWishWorkPlace.Text.Length > 0)
						lbl_EnWishWorkPlace.Text = lbl_EnWishWorkPlace.Text.Substring(1).ToString();
				}
				if(WishPay.Length > 0)
					lbl_EnWishPay.Text = bsp.Public_EnPayType(WishPaytype)+HttpUtility.HtmlEncode(WishPay)+bsp.Public_EnPayCurrency(WishPaycurrency);
				if(WishPayinterview == "1")
					lbl_EnWishPay.Text = lbl_EnWishPay.Text + " Interview";
				if(OnDateTypeid != "0")
					lbl_EnOnJobDate.Text = bsp.Person_EnOnDateType(OnDateTypeid);
				else
					lbl_EnOnJobDate.Text = HttpUtility.HtmlEncode(OnDate);
				if(Other.Length > 0)
				{
					Other = HttpUtility.HtmlEncode(Other).Replace("\n","<br>");
					Other = Other.Replace(" ","&nbsp;");
					lbl_EnRequire.Text = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>"+Other+"</td></tr>";
					lbl_EnRequire.Text = lbl_EnRequire.Text + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				lbl_EnResumeSign.Text = "";
				if(lbl_EnCurrentTrade.Text.Length > 0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnCurrentTrade.Text.ToString();
				if(lbl_EnWorkYears.Text.Length > 0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnWorkYears.Text.ToString();
				if(lbl_EnDegree.Text.Length > 0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text  + " | " + lbl_EnDegree.Text.ToString();
				if(lbl_EnWorkPlace.Text.Length > 0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnWorkPlace.Text.ToString();
				// Drops the leading " | " exactly as in the Chinese summary line.
				if(lbl_EnResumeSign.Text.Length > 3)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text.Substring(3);
				string Appraise = ((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				if(Appraise.Length>0)
				{
					Appraise = HttpUtility.HtmlEncode(Appraise).Replace("\n","<br>");
					Appraise = Appraise.Replace(" ","&nbsp;");
					lbl_EnAppraise.Text = Appraise;
				}
				string WorkObject = ((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				if(WorkObject.Length>0)
				{
					WorkObject = HttpUtility.HtmlEncode(WorkObject).Replace("\n","<br>");
					WorkObject = WorkObject.Replace(" ","&nbsp;");
					lbl_EnWorkObject.Text = "<TR vAlign=top>";
					lbl_EnWorkObject.Text = lbl_EnWorkObject.Text + "<TD style=PADDING-LEFT: 5px>Objective:</TD><TD>"+WorkObject+"</TD>";
					lbl_EnWorkObject.Text = lbl_EnWorkObject.Text + "</TR>";
					lbl_EnWorkObject.Text = lbl_EnWorkObject.Text + "<TR>";
					lbl_EnWorkObject.Text = lbl_EnWorkObject.Text + "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_EnWorkObject.Text = lbl_EnWorkObject.Text + "</TR>";
				}
				string Skill = ((DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				if(Skill.Length > 0)
				{
					Skill = HttpUtility.HtmlEncode(Skill).Replace("\n","<br>");
					Skill = Skill.Replace(" ","&nbsp;");
					lbl_EnSkillDesc.Text = Skill;
				}

				string strSql;
				string StrComid;
				string StrPerid;
				string StrNum;
				string StrBeginDate;
				string StrEndDate;
				
				string Resume_State = "0";
				string Contact_State = "0";
				
				string strname;
				strname = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string Contact_Value1;
				string Contact_Value2;
				string Contact_Value3;
				string Contact_Way1;
				string Contact_Way2;
				string Contact_Way3;
				string Person_Homepage;
				string Person_Postcode;
				string Person_Address;
				
				Contact_Value1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				Contact_Value2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				Contact_Value3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				Contact_Way1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				Contact_Way2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				Contact_Way3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				Person_Homepage = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				Person_Postcode = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				Person_Address = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
				
				lbl_EnEmail.Text = "<a href=\"mailto:"+HttpUtility.HtmlAttributeEncode(strname)+"\">"+HttpUtility.HtmlEncode(strname)+"</a>";
				if(Contact_Way1 != System.DBNull.Value.ToString() && Contact_Value1.Length>0)
				{
					Contact_Way1 = bsp_System.System_Contactway_Read(Contact_Way1,"2");
					lbl_EnContact1.Text = "<tr>";
					lbl_EnContact1.Text = lbl_EnContact1.Text + "<td width=14% style=PADDING-LEFT:5px>"+Contact_Way1 +":</td>";
					lbl_EnContact1.Text = lbl_EnContact1.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Contact_Value1)+"</td>";
					lbl_EnContact1.Text = lbl_EnContact1.Text + "</tr>";
					lbl_EnContact1.Text = lbl_EnContact1.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Contact_Way2 != System.DBNull.Value.ToString() && Contact_Value2.Length>0)
				{
					Contact_Way2 = bsp_System.System_Contactway_Read(Contact_Way2,"2");
					lbl_EnContact2.Text = "<tr>";
					lbl_EnContact2.Text = lbl_EnContact2.Text + "<td width=14% style=PADDING-LEFT:5px>"+Contact_Way2+":</td>";
					lbl_EnContact2.Text = lbl_EnContact2.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Contact_Value2)+"</td>";
					lbl_EnContact2.Text = lbl_EnContact2.Text + "</tr>";
					lbl_EnContact2.Text = lbl_EnContact2.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Contact_Way3 != System.DBNull.Value.ToString() && Contact_Value3.Length>0)
				{
					Contact_Way3 = bsp_System.System_Contactway_Read(Contact_Way3,"2");
					lbl_EnContact3.Text = "<tr>";
					lbl_EnContact3.Text = lbl_EnContact3.Text + "<td width=14% style=PADDING-LEFT:5px>"+Contact_Way3+":</td>";
					lbl_EnContact3.Text = lbl_EnContact3.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Contact_Value3)+"</td>";
					lbl_EnContact3.Text = lbl_EnContact3.Text + "</tr>";
					lbl_EnContact3.Text = lbl_EnContact3.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Person_Homepage.Length>0)
				{
					lbl_EnHomePage.Text = lbl_EnHomePage.Text + "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
					lbl_EnHomePage.Text = lbl_EnHomePage.Text + "<td width=86%><a href=\""+HttpUtility.HtmlAttributeEncode(Homepage_Href(Person_Homepage)) + "\" target=_blank>"+HttpUtility.HtmlEncode(Person_Homepage)+"</a></td>";
					lbl_EnHomePage.Text = lbl_EnHomePage.Text + "</tr>";
					lbl_EnHomePage.Text = lbl_EnHomePage.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Person_Postcode.Trim().Length>0)
				{
					lbl_EnPostCode.Text = lbl_EnPostCode.Text + "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
					lbl_EnPostCode.Text = lbl_EnPostCode.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Person_Postcode.Trim().ToString())+"</td>";
					lbl_EnPostCode.Text = lbl_EnPostCode.Text + "</tr>";
					lbl_EnPostCode.Text = lbl_EnPostCode.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(Person_Address.Length>0)
				{
					lbl_EnAddress.Text = lbl_EnAddress.Text + "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
					lbl_EnAddress.Text = lbl_EnAddress.Text + "<td width=86%>"+HttpUtility.HtmlEncode(Person_Address)+"</td>";
					lbl_EnAddress.Text = lbl_EnAddress.Text + "</tr>";
					lbl_EnAddress.Text = lbl_EnAddress.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The access decision mirrors the Chinese handler, using the same session keys,
				// download lookup and account dates.
				StrComid = "0";
				StrPerid = "0";
				if(Session["Comid"]!=null)
					StrComid = Session["Comid"].ToString();
				if(Session["Perid"]!=null && Perid==Session["Perid"].ToString())
				{
						StrPerid = "1";
				}
				strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid="+StrComid+" And Perid="+Perid+" And Resid="+Resid;
				if(dsa.ReaderFlag(strSql))
				{
						Resume_State = "1";
				}
				strSql = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid="+StrComid;
				SqlDataReader DataReader;
				DataReader = dsa.ReaderRows(strSql);
				if(DataReader.Read())
				{
						StrNum = DataReader["ResumeNum"].ToString();
						StrBeginDate = DataReader["BeginDate"].ToString();
						StrEndDate = DataReader["EndDate"].ToString();
						if(Convert.ToInt32(StrNum) > 0 && Convert.ToDateTime(StrBeginDate) <=DateTime.Now && Convert.ToDateTime(StrEndDate) >=DateTime.Now)
						{
								Contact_State = "1";
						}
				}
				DataReader.Close();
				if(Session["Comid"] ==null && Session["SuperName"]==null && StrPerid=="0")
				{
					this.pan_EnViewLogin.Visible = true;
					this.pan_EnViewDownload.Visible = false;
					this.pan_EnViewLost.Visible = false;
					this.pan_EnViewContact.Visible = false;
				}
				else
				{
					this.pan_EnViewLogin.Visible = false;
					this.pan_EnViewDownload.Visible = false;
					this.pan_EnViewLost.Visible = false;
					this.pan_EnViewContact.Visible = false;
					// There is no Clicks update in this branch. When both versions render, only
					// the Chinese handler counts the view, and an English-only resume is never
					// counted on view.
					if(Resume_State == "1" || Session["SuperName"]!=null || StrPerid=="1")
						this.pan_EnViewContact.Visible = true;
					else if(Contact_State == "1")
						this.pan_EnViewDownload.Visible = true;
					else
						this.pan_EnViewLost.Visible = true;
				}
			}
		}
		#endregion
		
		#region "EnEducate"
		/// <summary>
		/// Binds the English education list with "2" as the last argument.
		/// </summary>
		private void Resume_EnEducate()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Educate(Perid,Resid,"2");
			this.lit_EnEducate.DataSource = dvResume;
			this.lit_EnEducate.DataBind();
			dvResume.Dispose();
		}
		
		protected void EnEducate_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_EnEducateDate = (Label)e.Item.FindControl("lbl_EnEducateDate");
				Label lbl_EnEducateDegree = (Label)e.Item.FindControl("lbl_EnEducateDegree");
				Label lbl_EnPlace = (Label)e.Item.FindControl("lbl_EnPlace");
				Label lbl_EnSpecialtyDesc = (Label)e.Item.FindControl("lbl_EnSpecialtyDesc");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Degreeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Educate_Place = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CertName = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Specialty_Desc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				
				// English dates use year/month. For example, 2001, 9 with end year 0 gives "2001/9
				// - Present".
				lbl_EnEducateDate.Text = Begin_Year + "/"+Begin_Month+" - ";
				if(End_Year=="0")
					lbl_EnEducateDate.Text = lbl_EnEducateDate.Text + "Present";
				else
					lbl_EnEducateDate.Text = lbl_EnEducateDate.Text + End_Year+"/"+End_Month+"";
				lbl_EnEducateDegree.Text = bsp_System.System_Degree_Read(Degreeid,"2");
				if(Educate_Place.Length > 0 || CertName.Length >0)
				{
					lbl_EnPlace.Text = "<TR bgColor=#ffffff>";
					lbl_EnPlace.Text = lbl_EnPlace.Text + "<TD width=14%>City:</TD><TD width=36%>"+HttpUtility.HtmlEncode(Educate_Place)+"</TD>";
					lbl_EnPlace.Text = lbl_EnPlace.Text + "<TD width=14%>Certificate:</TD><TD>"+HttpUtility.HtmlEncode(CertName)+"</TD>";
					lbl_EnPlace.Text = lbl_EnPlace.Text + "</TR>";
				}
				if(Specialty_Desc.Length >0)
				{
					Specialty_Desc = HttpUtility.HtmlEncode(Specialty_Desc).Replace("\n","<br>");
					Specialty_Desc = Specialty_Desc.Replace(" ","&nbsp;");
					lbl_EnSpecialtyDesc.Text = "<TR bgColor=#ffffff>";
					lbl_EnSpecialtyDesc.Text = lbl_EnSpecialtyDesc.Text + "<TD width=14%>Description:</TD><TD colSpan=3>"+Specialty_Desc + "</TD>";
					lbl_EnSpecialtyDesc.Text = lbl_EnSpecialtyDesc.Text + "</TR>";
				}
			}
		}
		#endregion
		
		#region "EnWork"
		/// <summary>
		/// Binds the English work-history list with "2" as the last argument.
		/// </summary>
		private void Resume_EnWork()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Work(Perid,Resid,"2");
			this.lit_EnWork.DataSource = dvResume;
			this.lit_EnWork.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Formats one English work entry with the same rules as the Chinese one, but through the
		/// English property and employee-count converters.
		/// </summary>
		protected void EnWork_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_EnWorkDate = (Label)e.Item.FindControl("lbl_EnWorkDate");
				Label lbl_EnCompanyTrade = (Label)e.Item.FindControl("lbl_EnCompanyTrade");
				Label lbl_EnCompanyProperty = (Label)e.Item.FindControl("lbl_EnCompanyProperty") ;
				Label lbl_EnCompanyEmployee = (Label)e.Item.FindControl("lbl_EnCompanyEmployee") ;
				Label lbl_EnJobDesc = (Label)e.Item.FindControl("lbl_EnJobDesc");
				Label lbl_EnLeavereason= (Label)e.Item.FindControl("lbl_EnLeavereason");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Tradeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Propertyid = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Employeeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string Place = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Leavereason = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

				lbl_EnWorkDate.Text = Begin_Year + "/" +Begin_Month + " - ";
				if(End_Year=="0")
					lbl_EnWorkDate.Text = lbl_EnWorkDate.Text +"Present" ;
				else
					lbl_EnWorkDate.Text = lbl_EnWorkDate.Text + End_Year + "/"+End_Month + "";
				if(Tradeid != System.DBNull.Value.ToString())
					lbl_EnCompanyTrade.Text = bsp_System.System_Trade_Read(Tradeid,"2");
				if(Propertyid != System.DBNull.Value.ToString() && Propertyid != "0")				
					lbl_EnCompanyProperty.Text = bsp.Company_EnProperty(Propertyid);
				if(Place.Length > 0 || (Employeeid != System.DBNull.Value.ToString() && Employeeid != "0"))
				{
					lbl_EnCompanyEmployee.Text = "<TR bgColor=#ffffff>";
					lbl_EnCompanyEmployee.Text = lbl_EnCompanyEmployee.Text + "<TD width=14%>Company Size:</TD><TD width=36%>"+bsp.Company_EnEmployee(Employeeid)+"</TD>";
					lbl_EnCompanyEmployee.Text = lbl_EnCompanyEmployee.Text + "<TD width=14%>Location:</TD><TD>"+HttpUtility.HtmlEncode(Place)+"</TD>";
					lbl_EnCompanyEmployee.Text = lbl_EnCompanyEmployee.Text + "</TR>";
				}
				if(Content.Length > 0)
				{
					Content = HttpUtility.HtmlEncode(Content).Replace("\n","<br>");
					Content = Content.Replace(" ","&nbsp;");
					lbl_EnJobDesc.Text = "<TR bgColor=#ffffff>";
					lbl_EnJobDesc.Text = lbl_EnJobDesc.Text + "<TD width=14%>Description:</TD><TD colSpan=3>"+Content+"</TD>";
					lbl_EnJobDesc.Text = lbl_EnJobDesc.Text + "</TR>";
				}
				if(Leavereason.Length > 0)
				{
					lbl_EnLeavereason.Text = "<TR bgColor=#ffffff>";
					lbl_EnLeavereason.Text = lbl_EnLeavereason.Text + "<TD width=14%>Reason for Quit:</TD><TD colSpan=3>"+HttpUtility.HtmlEncode(Leavereason)+"</TD>";
					lbl_EnLeavereason.Text = lbl_EnLeavereason.Text + "</TR>";
				}
			}
		}
		#endregion
		
		#region "EnLanguage"
		/// <summary>
		/// Binds the English language list with "2".
		/// </summary>
		private void Resume_EnLanguage()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Language_List(Perid,Resid,"2");
			this.lit_EnLanguage.DataSource = dvResume;
			this.lit_EnLanguage.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// The language name uses lookup argument "2", and mastery uses the English converter.
		/// </summary>
		protected void EnLanguage_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_EnLanguageName = (Label)e.Item.FindControl("lbl_EnLanguageName");
				Label lbl_EnMastery = (Label)e.Item.FindControl("lbl_EnMastery");
				string Languageid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Mastery = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				lbl_EnLanguageName.Text = bsp_System.System_Language_Read(Languageid,"2");
				lbl_EnMastery.Text = bsp.Person_EnLanguageMastery(Mastery);
			}
		}
		#endregion
		
		#region "EnTrain"
		/// <summary>
		/// Binds the English training list with "2".
		/// </summary>
		private void Resume_EnTrain()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Train(Perid,Resid,"2");
			this.lit_EnTrain.DataSource = dvResume;
			this.lit_EnTrain.DataBind();
			dvResume.Dispose();
		}
		
		protected void EnTrain_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_EnTrainDate = (Label)e.Item.FindControl("lbl_EnTrainDate");
				Label lbl_EnTrainDesc = (Label)e.Item.FindControl("lbl_EnTrainDesc");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				lbl_EnTrainDate.Text = Begin_Year +"/"+Begin_Month + " - ";
				if(End_Year=="0")
					lbl_EnTrainDate.Text = lbl_EnTrainDate.Text + "Present";
				else
					lbl_EnTrainDate.Text = lbl_EnTrainDate.Text + End_Year+"/"+End_Month+"";
				if(Content.Length >0)
				{
					Content = HttpUtility.HtmlEncode(Content).Replace("\n","<br>");
					Content = Content.Replace(" ","&nbsp;");
					lbl_EnTrainDesc.Text = "<TR bgColor=#ffffff>";
					lbl_EnTrainDesc.Text = lbl_EnTrainDesc.Text + "<TD width=14%>Description:</TD><TD colSpan=3>"+Content + "</TD>";
					lbl_EnTrainDesc.Text = lbl_EnTrainDesc.Text + "</TR>";
				}
			}
		}
		#endregion
		
		#region "EnItSkill"
		/// <summary>
		/// Binds the English IT-skill list with "2".
		/// </summary>
		private void Resume_EnItSkill()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_ItSkill(Perid,Resid,"2");
			this.lit_EnItSkill.DataSource = dvResume;
			this.lit_EnItSkill.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// Mastery uses the English language-mastery converter, as in the Chinese skill handler.
		/// </summary>
		protected void EnItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_EnSkillName = (Label)e.Item.FindControl("lbl_EnSkillName");
				Label lbl_EnItMastery = (Label)e.Item.FindControl("lbl_EnItMastery");
				string Skillclassid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Skillid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string ItMastery = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_EnSkillName.Text = bsp_System.System_ItSkill_Read(Skillclassid,Skillid,"2");
				lbl_EnItMastery.Text = bsp.Person_EnLanguageMastery(ItMastery);
			}
		}
		#endregion
		
		#region "EnItem"
		/// <summary>
		/// Binds the English project list with "2".
		/// </summary>
		private void Resume_EnItem()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Item(Perid,Resid,"2");
			this.lit_EnItem.DataSource = dvResume;
			this.lit_EnItem.DataBind();
			dvResume.Dispose();
		}
		
		protected void EnItem_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_EnItemDate = (Label)e.Item.FindControl("lbl_EnItemDate");
				Label lbl_EnSoftware = (Label)e.Item.FindControl("lbl_EnSoftware");
				Label lbl_EnHardware = (Label)e.Item.FindControl("lbl_EnHardware") ;
				Label lbl_EnToolName = (Label)e.Item.FindControl("lbl_EnToolName") ;
				Label lbl_EnItemDesc = (Label)e.Item.FindControl("lbl_EnItemDesc");
				Label lbl_EnBurdenDesc= (Label)e.Item.FindControl("lbl_EnBurdenDesc");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string End_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string End_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Software = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Hardware = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string ToolName = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string ItemDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string BurdenDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				lbl_EnItemDate.Text = Begin_Year + "/" +Begin_Month + " - ";
				if(End_Year=="0")
					lbl_EnItemDate.Text = lbl_EnItemDate.Text +"Present" ;
				else
					lbl_EnItemDate.Text = lbl_EnItemDate.Text + End_Year + "/"+End_Month + "";
				if(Software.Length > 0)
				{
					lbl_EnSoftware.Text = "<TR bgColor=#ffffff>";
					lbl_EnSoftware.Text = lbl_EnSoftware.Text + "<TD width=14%>Software:</TD><TD width=86%>"+HttpUtility.HtmlEncode(Software)+"</TD>";
					lbl_EnSoftware.Text = lbl_EnSoftware.Text + "</TR>";
				}
				if(Hardware.Length > 0)
				{
					lbl_EnHardware.Text = "<TR bgColor=#ffffff>";
					lbl_EnHardware.Text = lbl_EnHardware.Text + "<TD width=14%>Hardware:</TD><TD width=86%>"+HttpUtility.HtmlEncode(Hardware)+"</TD>";
					lbl_EnHardware.Text = lbl_EnHardware.Text + "</TR>";
				}
				if(ToolName.Length > 0)
				{
					lbl_EnToolName.Text = "<TR bgColor=#ffffff>";
					lbl_EnToolName.Text = lbl_EnToolName.Text + "<TD width=14%>Tools:</TD><TD width=86%>"+HttpUtility.HtmlEncode(ToolName)+"</TD>";
					lbl_EnToolName.Text = lbl_EnToolName.Text + "</TR>";
				}
				if(ItemDesc.Length > 0)
				{
					ItemDesc = HttpUtility.HtmlEncode(ItemDesc).Replace("\n","<br>");
					ItemDesc = ItemDesc.Replace(" ","&nbsp;");
					lbl_EnItemDesc.Text = ItemDesc;
				}
				if(BurdenDesc.Length > 0)
				{
					BurdenDesc = HttpUtility.HtmlEncode(BurdenDesc).Replace("\n","<br>");
					BurdenDesc = BurdenDesc.Replace(" ","&nbsp;");
					lbl_EnBurdenDesc.Text = BurdenDesc;
				}
			}
		}
		#endregion
		
		#region "EnCert"
		/// <summary>
		/// Binds the English certificate list with "2".
		/// </summary>
		private void Resume_EnCert()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Certificate(Perid,Resid,"2");
			this.lit_EnCert.DataSource = dvResume;
			this.lit_EnCert.DataBind();
			dvResume.Dispose();
		}
		
		protected void EnCert_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_EnObtainDate = (Label)e.Item.FindControl("lbl_EnObtainDate");
				Label lbl_EnCertName = (Label)e.Item.FindControl("lbl_EnCertName");
				string Begin_Year = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Begin_Month = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Certclass = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Certid = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CertName = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				// The obtained date is year/month. A typed certificate name still takes precedence
				// over the catalog lookup.
				lbl_EnObtainDate.Text = Begin_Year+"/"+Begin_Month+"";
				if(CertName.Length > 0)
					lbl_EnCertName.Text = HttpUtility.HtmlEncode(CertName);
				else
					lbl_EnCertName.Text = bsp_System.System_Certificate_Read(Certclass,Certid,"2");
			}
		}
		#endregion
		
		#region "EnAddons"
		/// <summary>
		/// Binds the English attachment list with "2".
		/// </summary>
		private void Resume_EnAddons()
		{
			string Perid = "0";
			string Resid = "0";
			
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			DataView dvResume = bsp_Resume.Person_Browse_Addons(Perid,Resid,"2");
			this.lit_EnAddons.DataSource = dvResume;
			this.lit_EnAddons.DataBind();
			dvResume.Dispose();
		}
		
		/// <summary>
		/// The topic text comes from the English topic converter. The description gets the same
		/// encoding and line-break handling as the Chinese version.
		/// </summary>
		protected void EnAddons_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_EnTopic = (Label)e.Item.FindControl("lbl_EnTopic");
				Label lbl_EnAddonsDesc = (Label)e.Item.FindControl("lbl_EnAddonsDesc");
				string Topic = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string AddonsDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				lbl_EnTopic.Text = bsp.Person_EnAddonsTopic(Topic);
				if(AddonsDesc.Length > 0)
				{
					AddonsDesc = HttpUtility.HtmlEncode(AddonsDesc).Replace("\n","<br>");
					AddonsDesc = AddonsDesc.Replace(" ","&nbsp;");
					lbl_EnAddonsDesc.Text = AddonsDesc;
				}
			}
		}
		#endregion
		#region "Contact"
		
		/// <summary>
		/// Handles a download request. It requires a company login, checks the account's quota,
		/// then either bumps the existing record's counter or adds a record and charges one unit,
		/// and finally reloads the page.
		/// </summary>
		protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string strSql;
			string Comid;
			string Username;
			
			string Perid = "0";
			string Resid = "0";
			if(Request.Params["Perid"]!=null && bsp.IsNumeric(Request.Params["Perid"].ToString()))
				Perid = bsp.ReplaceString(Request.Params["Perid"].ToString());
			if(Request.Params["Resid"]!=null && bsp.IsNumeric(Request.Params["Resid"].ToString()))
				Resid = bsp.ReplaceString(Request.Params["Resid"].ToString());
			// Without both Comid and comUsername in the session, the visitor goes to the company
			// login with a return address to this resume. Response.Redirect ends the response, so
			// the session reads below are not reached.
			if(Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("../../Company/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&Resid="+Resid);
			}
			Comid = Session["Comid"].ToString();
			Username = Session["comUsername"].ToString();
			// The quota row is matched by both company id and user name, with single quotes in the
			// name doubled.
			strSql = "Select ResumeNum From [bst_Company_Account] Where Comid="+Comid+" And Username='"+Username.Replace("'","''")+"'";
			SqlDataReader dr;
			dr = dsa.ReaderRow(strSql);
			if(dr != null)
			{
				// A quota of zero or less shows a script alert and sends the browser back.
				// Response.End stops the handler before any record is written.
				if(Convert.ToInt32(dr["ResumeNum"].ToString()) <= 0)
				{
					Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
					Response.End();
				}
				dr.Close();
			}
			// A resume this company already downloaded costs nothing again: only Clicks and
			// UpdateDate change. A first download adds the record, then takes one unit from
			// ResumeNum, and the ResumeNum>0 condition stops the count from dropping below zero.
			strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid="+Comid+" And Perid="+Perid+" And Resid="+Resid;
			if(dsa.ReaderFlag(strSql))
			{
					strSql = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid="+Comid+" And Perid="+Perid+" And Resid="+Resid;
					dsa.UpdateData(strSql);
			}
			else
			{
					bsp_Company.Company_ResumeDownload_Add(Comid,Username,Perid,Resid,"0");
					strSql = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid="+Comid+" And Username='"+Username.Replace("'","''")+"' And ResumeNum>0";
					dsa.UpdateData(strSql);
			}
	        // Redirecting to the same page with the ids starts a new request that is not a
	        // postback. Page_Load binds again, and with the download record now present the
	        // contact panel shows. The Chinese handler also counts that first view.
	        Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+Perid+"&Resid="+Resid);
		}
		#endregion
	}
}
