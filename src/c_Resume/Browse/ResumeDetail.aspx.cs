/*
 * Renders one person's resume in a Chinese form, an English form or both, and handles a company's
 * request to download it. Page_Load requires Session["Subid"], loads site settings and hides every
 * section panel. ResumeBasic_Load then reads the resume's flags and, for each section flagged "1",
 * shows its panel and calls a _List method that binds a DataList. Each list's ItemDataBound
 * handler turns the row's positional columns into label text and table markup. The two basic-data
 * handlers also pick which contact or download panel the viewer sees, from session keys and
 * company account rows. img_Download_Click records the download, charges the company's quota only
 * on the first download of a resume, and redirects back to this page.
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
using DranoVio.Components;

namespace DranoVio.c_Resume.Browse
{
	/// <summary>
	/// Code-behind for the resume detail page. Chinese controls and their English twins are
	/// declared as separate field groups, and each group is filled only by its own handlers.
	/// </summary>
	public class ResumeDetail : System.Web.UI.Page
	{
		/// <summary>
		/// Filled on the first request only. Public_Information sets the site name, URL, domain and
		/// logo, Page_Load sets pub_Subid from the session, and ResumeBasic_Load sets the title,
		/// the resume id and the template values.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_WebUrl;
		/// <summary>
		/// Built from the Chinese real name and the site name when the Chinese resume is enabled.
		/// Otherwise it is built from the English real name and the site domain. It stays null if
		/// neither flag is "1", but the SQL filter already excludes that case.
		/// </summary>
		public string pub_ResumeTitle;
		/// <summary>
		/// Set only after the resume row is found, so a null value here means no resume was
		/// rendered.
		/// </summary>
		public string pub_Resid;
		public string pub_LogoUrl;
		/// <summary>
		/// These five style values come from the resume's template row. When no template row
		/// matches, ResumeBasic_Load writes a fixed fallback set starting at template "1".
		/// </summary>
		public string pub_Templateid;
		public string pub_BackColor;
		public string pub_Border;
		public string pub_ModlueColor;
		public string pub_ModlueFontColor;
		/// <summary>
		/// Top-level containers for the two languages. Page_Load hides both, and ResumeBasic_Load
		/// shows each one whose cnResume or enResume column is "1". Both can be visible at once.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_CnResume;
		protected System.Web.UI.WebControls.Panel pan_EnResume;
		/// <summary>
		/// One DataList per Chinese section. Each list is bound only when its section flag is "1",
		/// and its ItemDataBound handler fills the labels inside every item.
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
		/// These labels sit on the page itself, not inside a DataList item.
		/// ResumeBasic_ItemDataBound writes them directly, so if the basic view ever held several
		/// rows, the last row's text would remain.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_Appraise;
		protected System.Web.UI.WebControls.Label lbl_SkillDesc;
		/// <summary>
		/// Section panels whose visibility follows the State* columns of the resume row. pan_Skill
		/// also needs SkillKeep to be "1", and it has no list of its own.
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
		/// Contact-row labels. Each one receives a whole &lt;tr&gt; of markup, or nothing at all
		/// when its source value is empty.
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
		/// Only one of these four viewer panels is made visible per bind: full contact, login
		/// prompt, download offer, or the panel shown when the company cannot download.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_ViewContact;
		protected System.Web.UI.WebControls.Panel pan_ViewLogin;
		protected System.Web.UI.WebControls.Panel pan_ViewDownload;
		protected System.Web.UI.WebControls.Panel pan_ViewLost;
		/// <summary>
		/// Download button. Its click handler is img_Download_Click; only the Chinese button's name
		/// matches that handler.
		/// </summary>
		protected System.Web.UI.WebControls.ImageButton img_Download;
		/// <summary>
		/// English twins of the controls above, filled by the En* methods with the same column
		/// positions but English lookups.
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
		protected System.Web.UI.WebControls.Panel pan_EnViewContact;
		protected System.Web.UI.WebControls.Panel pan_EnViewLogin;
		protected System.Web.UI.WebControls.Panel pan_EnViewDownload;
		protected System.Web.UI.WebControls.Panel pan_EnViewLost;
		protected System.Web.UI.WebControls.ImageButton img_EnDownload;


		//定义公共对象
		Publics bll = new Publics();
		/// <summary>
		/// Helpers created once per page instance and shared by every method. dal runs the raw SQL
		/// strings built in this class, and rdal supplies the DataViews bound to the lists.
		/// </summary>
		Database dal = new Database();
		Systems sdal = new Systems();
		ResumeDB rdal = new ResumeDB();
		CompanyDB cdal = new CompanyDB();

		#region 初始化数据
		/// <summary>
		/// Runs on every request. The session check comes first, so every later query can rely on
		/// pub_Subid. Binding happens only on a first GET, because on postback the view state keeps
		/// the already-rendered labels and panels.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查是否已登录
			if (Session["Subid"]==null)
			{
				// Response.Redirect with a single argument ends the response, so the return below
				// is a guard that keeps the method from ever using a null session value.
				Response.Redirect("../../Index.aspx");
				return;
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}
			
			// Public_Information must run before ResumeBasic_Load, because the resume title
			// concatenates pub_WebName or pub_WebDomain, which stay null until it has run.
			if (!this.Page.IsPostBack)
			{
				//通用信息
				this.Public_Information();
				//无权查看
				pan_CnResume.Visible=false;
				// Every section panel starts hidden, so only the sections whose flags are "1" in
				// ResumeBasic_Load become visible. A missing or rejected resume therefore shows no
				// section before the redirect.
				pan_EnResume.Visible=false;
				pan_Appraise.Visible=false;
				pan_Educate.Visible=false;
				pan_Work.Visible=false;
				pan_Language.Visible=false;
				pan_Skill.Visible=false;
				pan_Train.Visible=false;
				pan_ItSkill.Visible=false;
				pan_Item.Visible=false;
				pan_Cert.Visible=false;
				pan_Addons.Visible=false;
				pan_EnAppraise.Visible=false;
				pan_EnEducate.Visible=false;
				pan_EnWork.Visible=false;
				pan_EnLanguage.Visible=false;
				pan_EnSkill.Visible=false;
				pan_EnTrain.Visible=false;
				pan_EnItSkill.Visible=false;
				pan_EnItem.Visible=false;
				pan_EnCert.Visible=false;
				pan_EnAddons.Visible=false;
				// Loads the resume, decides which panels to show, and binds the lists. On a
				// missing resume it redirects to the error page.
				ResumeBasic_Load();
			}
		}

		//通用信息
		private void Public_Information()
		{
			// Reads the site parameters for this Subid. When WebState is "False", the site's close
			// message replaces the whole page.
			SqlDataReader reader=sdal.System_Parameter_SubHeader(pub_Subid);
			if (reader.Read())
			{
				// The value compared is the string form of the WebState column, so only a value
				// that prints as "False" closes the page. Any other value, including an empty one,
				// lets the page render.
				if (reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					// Response.End stops the request here, so the Close below is never reached on
					// this path. That is why the reader is closed first.
					Response.End();
				}
				else
				{
					pub_WebName=reader["WebName"].ToString();
					pub_WebUrl=reader["WebUrl"].ToString();
					pub_WebDomain=reader["WebDomain"].ToString();
					pub_LogoUrl=reader["LogoUrl"].ToString();
				}
			}
			// Reached when the row is read normally or when no row exists. With no row, the pub_
			// site fields stay null.
			reader.Close();
		}

		//个人主页链接地址
		private string HomePageHref(string url)
		{
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme==Uri.UriSchemeHttp || uri.Scheme==Uri.UriSchemeHttps))
				return HttpUtility.HtmlAttributeEncode(url);
			// A colon marks a scheme or a port. Once the http/https test above has failed, only
			// colon-free text is let through as a link target.
			if (url.IndexOf(':')<0)
				return HttpUtility.HtmlAttributeEncode(url);
			// The fallback keeps the anchor clickable while pointing nowhere. The visible text is
			// still the encoded home page string.
			return "#";
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached before the
		/// Load event fires. It attaches only Page_Load; none of the other handlers in this class
		/// are attached here.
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

		#region 绑定简历内容
		/// <summary>
		/// Reads Perid and Resid from the request, each defaulting to "0" unless bll.IsNumeric
		/// accepts the value. It fetches the joined resume and person row and uses its flags to
		/// drive every section. The reader stays open until all bindings finish, because each flag
		/// is read from it along the way.
		/// </summary>
		private void ResumeBasic_Load()
		{
			string strSql;
			// The "0" defaults make the WHERE clause match nothing for a missing or non-numeric
			// parameter, so the page goes to the error branch rather than throwing.
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			//检查简历
			SqlDataReader readerBasic;			
			string cnResume;
			string enResume;
			// The column list is the set of flags and names read by name below. The inner join
			// means a resume without a matching bst_Person_Basic row is treated as missing.
			strSql ="Select RealName,enRealName,cnResume,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,EnResume,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid ";
			strSql+="Where r.Perid=" + Perid.ToString();
			strSql+=" And Resid=" + Resid.ToString();
			// A resume is viewable only when at least one language form is enabled. A row with
			// both flags off is reported as not found.
			strSql+=" And (cnResume=1 or enResume=1)";

			// The code treats a non-null result as already positioned on the row, because it
			// indexes readerBasic without calling Read. Null means no matching row.
			readerBasic = dal.ReaderRow(strSql);
			if (readerBasic!=null)
			{
				// pub_Resid is set only on success, and it holds the parsed request value, not a
				// value read back from the row.
				pub_Resid=Resid.ToString();
				
				//风格参数
				strSql="Select * From [bst_Person_Template] Where Tid="+readerBasic["TemplateID"].ToString();
				// The template id comes from the resume row's TemplateID column. ReaderRow follows
				// the same convention as above: null when no template row matches.
				SqlDataReader readerTemp = dal.ReaderRow(strSql);	
				if (readerTemp!=null)
				{
					pub_Templateid=readerTemp["Tid"].ToString();
					pub_BackColor=readerTemp["BackColor"].ToString();
					pub_Border=readerTemp["Border"].ToString();
					pub_ModlueColor=readerTemp["ModlueColor"].ToString();
					pub_ModlueFontColor=readerTemp["ModlueFontColor"].ToString();
					readerTemp.Close();
				}
				else
				{
					// Fallback style when the template is absent. Template "1" is paired with
					// these fixed colors, so the page can still render its style values.
					pub_Templateid="1";
					pub_BackColor="#226995";
					pub_Border="#134A71";
					pub_ModlueColor="#226995";
					pub_ModlueFontColor="#1F6087";
				}

				// Both flags are compared as strings, so only a value whose string form is exactly
				// "1" enables a language.
				cnResume=readerBasic["cnResume"].ToString();
				enResume=readerBasic["enResume"].ToString();

				// The Chinese title wins when both forms exist. The name is HTML-encoded before it
				// is joined with the site name or domain.
				if (cnResume=="1")
					pub_ResumeTitle="个人简历 - "+HttpUtility.HtmlEncode(readerBasic["RealName"].ToString()) + " - " + pub_WebName;
				else if (enResume=="1")
					pub_ResumeTitle="Personal Resume - "+HttpUtility.HtmlEncode(readerBasic["enRealName"].ToString()) + " - " + pub_WebDomain;

				//检查简历状态
				if (cnResume=="1")
				{
					// Showing the container alone is not enough. Each section below also needs its
					// own State flag, and ResumeBasic_List is bound first because its handler
					// fills lbl_Appraise, lbl_SkillDesc and the contact panels used by the Chinese
					// resume.
					pan_CnResume.Visible=true;	
			
					//简历基本资料
					ResumeBasic_List();
					// The appraisal panel has no list to bind. Its text is written into
					// lbl_Appraise by ResumeBasic_ItemDataBound during the ResumeBasic_List call
					// above.
					if (readerBasic["StateAppraise"].ToString()=="1")
						pan_Appraise.Visible=true;	
					if (readerBasic["StateEducate"].ToString()=="1")
					{
						pan_Educate.Visible=true;	
						Educate_List();
					}		
					if (readerBasic["StateWork"].ToString()=="1")
					{
						pan_Work.Visible=true;	
						Work_List();
					}
					if (readerBasic["StateLanguage"].ToString()=="1")
					{
						pan_Language.Visible=true;	
						Language_List();
					}
					// The skills panel needs both StateSkill and SkillKeep to be "1". Its text,
					// lbl_SkillDesc, also comes from ResumeBasic_ItemDataBound.
					if (readerBasic["StateSkill"].ToString()=="1" && readerBasic["SkillKeep"].ToString()=="1")
						pan_Skill.Visible=true;	
					if (readerBasic["StateTrain"].ToString()=="1")
					{
						pan_Train.Visible=true;	
						Train_List();
					}
					if (readerBasic["StateIt"].ToString()=="1")
					{
						pan_ItSkill.Visible=true;	
						ItSkill_List();
					}
					if (readerBasic["StateItem"].ToString()=="1")
					{
						pan_Item.Visible=true;	
						Item_List();
					}
					if (readerBasic["StateCert"].ToString()=="1")
					{
						pan_Cert.Visible=true;	
						Cert_List();
					}
					if (readerBasic["StateAddons"].ToString()=="1")
					{
						pan_Addons.Visible=true;	
						Addons_List();
					}
				}		
		
				
				//检查简历状态
				if (enResume =="1")
				{
					// The English block mirrors the Chinese one with the En* columns and methods,
					// and it runs independently, so a resume with both flags set renders both
					// forms.
					pan_EnResume.Visible=true;	
			
					//简历基本资料
					EnResumeBasic_List();	
					if (readerBasic["EnStateAppraise"].ToString()=="1")
						pan_EnAppraise.Visible=true;	
					if (readerBasic["EnStateEducate"].ToString()=="1")
					{
						pan_EnEducate.Visible=true;	
						EnEducate_List();
					}		
					if (readerBasic["EnStateWork"].ToString()=="1")
					{
						pan_EnWork.Visible=true;	
						EnWork_List();
					}
					if (readerBasic["EnStateLanguage"].ToString()=="1")
					{
						pan_EnLanguage.Visible=true;	
						EnLanguage_List();
					}
					if (readerBasic["EnStateSkill"].ToString()=="1" && readerBasic["EnSkillKeep"].ToString()=="1")
						pan_EnSkill.Visible=true;	
					if (readerBasic["EnStateTrain"].ToString()=="1")
					{
						pan_EnTrain.Visible=true;	
						EnTrain_List();
					}
					if (readerBasic["EnStateIt"].ToString()=="1")
					{
						pan_EnItSkill.Visible=true;	
						EnItSkill_List();
					}
					if (readerBasic["EnStateItem"].ToString()=="1")
					{
						pan_EnItem.Visible=true;	
						EnItem_List();
					}
					if (readerBasic["EnStateCert"].ToString()=="1")
					{
						pan_EnCert.Visible=true;	
						EnCert_List();
					}
					if (readerBasic["EnStateAddons"].ToString()=="1")
					{
						pan_EnAddons.Visible=true;	
						EnAddons_List();
					}
				}		
				// Closed only after the last flag has been read. Moving this earlier would break
				// every readerBasic lookup after it.
				readerBasic.Close();
			}
			else
			{
                // Param=1001 is passed to the error page, and PrevUrl points it back to the
                // company folder. The Redirect already ends the response; End follows it.
                Response.Redirect("../../c_Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}				
		}
		#endregion
		
		#region 中文简历得 - 基本资料
		/// <summary>
		/// Binds the single basic-data row for the Chinese form. Perid and Resid are re-parsed from
		/// the request here, the same way as in ResumeBasic_Load, so each _List method can run on
		/// its own.
		/// </summary>
		private void ResumeBasic_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			// The view's column order is what ResumeBasic_ItemDataBound indexes by position. The
			// view is disposed right after DataBind, because binding has already copied what the
			// template needs.
			DataView MyView = rdal.Person_Browse_CResumeDetail(Perid,Resid);
			lit_ResumeBasic.DataSource = MyView;
			lit_ResumeBasic.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one Chinese basic-data item. Every value is read from ItemArray by position, so
		/// any change to the column order returned by Person_Browse_CResumeDetail changes what each
		/// label shows.
		/// </summary>
		protected void ResumeBasic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			// Header, footer and separator items carry no DataItem row, so only Item and
			// AlternatingItem rows are filled.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_ResumeSign;
				Label lbl_Sex;
				Label lbl_Marriage;
				Label lbl_Nation;
				Label lbl_WorkPlace;
				Label lbl_HomePlace;
				Label lbl_Degree;
				Label lbl_Polity;
				Label lbl_Graduate;
				Label lbl_Photo;
				lbl_ResumeSign=(Label)(e.Item.FindControl("lbl_ResumeSign"));
				lbl_Sex=(Label)(e.Item.FindControl("lbl_Sex"));
				lbl_Marriage=(Label)(e.Item.FindControl("lbl_Marriage"));
				lbl_Nation=(Label)(e.Item.FindControl("lbl_Nation"));
				lbl_WorkPlace=(Label)(e.Item.FindControl("lbl_WorkPlace"));
				lbl_HomePlace=(Label)(e.Item.FindControl("lbl_HomePlace"));
				lbl_Degree=(Label)(e.Item.FindControl("lbl_Degree"));
				lbl_Polity=(Label)(e.Item.FindControl("lbl_Polity"));
				lbl_Graduate=(Label)(e.Item.FindControl("lbl_Graduate"));
				lbl_Photo=(Label)(e.Item.FindControl("lbl_Photo"));

				// Index 1 is the person id and index 0 the resume id, the reverse of their usual
				// order in the request. Both are reused later in the download and ownership
				// queries.
				string Perid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();	
				string Resid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Sex=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Marriage=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Nation=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CurrentPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string CurrentCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string HomePlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string HomeCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string Degree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Graduate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string Polity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				// Indexes 55 and 56 are the photo file name and its show flag. The uploaded photo
				// is used only when the flag is "1" and a file name exists.
				string PhotoFile=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();			
				string photoshow=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

								
				//设置属性
				lbl_Sex.Text=bll.Person_Sex(Sex); 
				lbl_Marriage.Text=bll.Person_Marriage(Marriage);
				lbl_Nation.Text=sdal.System_Nation_Read(Nation,"1");
				lbl_WorkPlace.Text=sdal.System_Place_Read(CurrentPlace,CurrentCity,"1");
				lbl_HomePlace.Text=sdal.System_Place_Read(HomePlace,HomeCity,"1");
				lbl_Degree.Text=sdal.System_Degree_Read(Degree,"1");
				
				// Every hyphen in the encoded graduation value becomes 年, and 月 is appended. For
				// example, "2005-07" becomes "2005年07月". An empty value leaves the label blank.
				if (Graduate.Length>0)
					lbl_Graduate.Text=HttpUtility.HtmlEncode(Graduate).Replace("-","年") + "月";
				lbl_Polity.Text=bll.Person_Polity(Polity);
				// The file name is attribute-encoded inside a quoted src. The default image path
				// is a fixed literal, so it needs no quoting.
				if (photoshow=="1" && PhotoFile.Length>0)
					lbl_Photo.Text="<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(PhotoFile) + "\" width=100 height=120>";
				else
					lbl_Photo.Text="<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

				Panel pan_CnWish;
				Label lbl_CurrentTrade;
				Label lbl_CurrentJob;
				Label lbl_CurrentJobLevel;
				Label lbl_WorkYears;	
				Label lbl_CurrentPay;	
				Label lbl_Abroad;		
				Label lbl_WishJobProperty;	
				Label lbl_WishTrade;
				Label lbl_WishJob;	
				Label lbl_WishWorkPlace;
				Label lbl_WishPay;
				Label lbl_OnJobDate;
				Label lbl_Require;
				pan_CnWish=(Panel)(e.Item.FindControl("pan_CnWish"));
				lbl_CurrentTrade=(Label)(e.Item.FindControl("lbl_CurrentTrade"));
				lbl_CurrentJob=(Label)(e.Item.FindControl("lbl_CurrentJob"));
				lbl_CurrentJobLevel=(Label)(e.Item.FindControl("lbl_CurrentJobLevel"));
				lbl_WorkYears=(Label)(e.Item.FindControl("lbl_WorkYears"));
				lbl_CurrentPay=(Label)(e.Item.FindControl("lbl_CurrentPay"));
				lbl_Abroad=(Label)(e.Item.FindControl("lbl_Abroad"));
				lbl_WishJobProperty=(Label)(e.Item.FindControl("lbl_WishJobProperty"));
				lbl_WishTrade=(Label)(e.Item.FindControl("lbl_WishTrade"));
				lbl_WishJob=(Label)(e.Item.FindControl("lbl_WishJob"));
				lbl_WishWorkPlace=(Label)(e.Item.FindControl("lbl_WishWorkPlace"));
				lbl_WishPay=(Label)(e.Item.FindControl("lbl_WishPay"));
				lbl_OnJobDate=(Label)(e.Item.FindControl("lbl_OnJobDate"));
				lbl_Require=(Label)(e.Item.FindControl("lbl_Require"));
				string CurrentTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();	
				string CurrentJobType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string CurrentJobChild=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string CurrentJobLevel=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string WorkYears=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();	
				string Abroad=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string CurrentPayType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string CurrentPayCurrency=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string CurrentPay=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();	
				string WishJobProperty=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();	
				string WishTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string WishJobType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string WishWorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string WishPayType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				string WishPayCurrency=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();	
				string WishPay=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				string WishPayForNegotiable=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();	     
				string OnDateType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				string OnJobDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				string Require=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
				string StateWish=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();
				// The job-wish block is hidden unless index 61 is "1". Its labels are still filled
				// either way, and the summary line below reads some of them.
				pan_CnWish.Visible=false;
				if (StateWish=="1")
					pan_CnWish.Visible=true;

				//求职意向
				lbl_CurrentTrade.Text=sdal.System_Trade_Read(CurrentTrade,"1");
				// The current-situation labels go through lookup helpers. Only CurrentPay is raw
				// user text, so it alone is HTML-encoded before it is wrapped between the pay-type
				// and currency strings.
				lbl_CurrentJob.Text=sdal.System_JobType_Read(CurrentJobType,CurrentJobChild,"1");
				lbl_CurrentJobLevel.Text=bll.Person_CurrentJobLevel(CurrentJobLevel);
				lbl_WorkYears.Text=bll.Public_WorkYears(WorkYears);
				if (CurrentPay.Length>0)
					lbl_CurrentPay.Text=bll.Public_PayType(CurrentPayType)+ HttpUtility.HtmlEncode(CurrentPay)+bll.Public_PayCurrency(CurrentPayCurrency);
				lbl_Abroad.Text=bll.Person_Abroad(Abroad);
				lbl_WishJobProperty.Text=bll.Public_JobProperty(WishJobProperty);
				//意向行业
				if (WishTrade!=DBNull.Value.ToString())
				{
					// DBNull.Value.ToString() is the empty string, so this test just skips an
					// empty WishTrade.
					string[] strTradeList;
					string strTrade;
					strTradeList=WishTrade.Split('|');
					// The stored list ends with a trailing "|". For example, "3|7|" splits into
					// "3", "7" and "", and the loop stops at Length-1 so the final empty piece is
					// skipped. Lookups that return "" are dropped.
					for (int j=0;j<strTradeList.Length-1;j++)
					{
						strTrade="";
						strTrade=sdal.System_Trade_Read(strTradeList[j].ToString(),"1");
						if (strTrade!="")
							lbl_WishTrade.Text =lbl_WishTrade.Text +  strTrade + "<br>";																			
					}	
				}
				//意向职位
				if (WishJobType!=DBNull.Value.ToString())
				{
					string[] strJobTypeList;
					string[] strJobTypeItem;
					string strJobType;
					strJobTypeList=WishJobType.Split('|');
					for (int j=0;j<strJobTypeList.Length-1;j++)
					{
						// Each element has the form "type-child". For example, "12-3" passes 12
						// and 3 to System_JobType_Read. An element without a hyphen would make
						// index [1] throw.
						strJobTypeItem=strJobTypeList[j].Split('-');
						strJobType="";
						strJobType=sdal.System_JobType_Read(strJobTypeItem[0].ToString(),strJobTypeItem[1].ToString(),"1");
						if (strJobType!="")
							lbl_WishJob.Text =lbl_WishJob.Text + strJobType+"<br>";																			
					}
				}
				//意向工作地
				if (WishWorkPlace!=DBNull.Value.ToString())
				{
					string[] strPlaceList;				
					string[] strPlaceItem;
					string strWorkPlace;
					strPlaceList=WishWorkPlace.Split('|');
					// Each place is prefixed with "、", and the Substring(1) after the loop drops
					// the first separator. For example, "A" and "B" build "、A、B", which becomes
					// "A、B".
					for (int j=0;j<strPlaceList.Length-1;j++)
					{					
						strPlaceItem=strPlaceList[j].Split('-');
						strWorkPlace="";
						strWorkPlace=sdal.System_Place_Read(strPlaceItem[0].ToString(),strPlaceItem[1].ToString(),"1");
						if (strWorkPlace!="")
							lbl_WishWorkPlace.Text =lbl_WishWorkPlace.Text + "、"+ strWorkPlace;																			
					}	
					if (lbl_WishWorkPlace.Text.Length>0)
						lbl_WishWorkPlace.Text =lbl_WishWorkPlace.Text.Substring(1).ToString();
				}
				if (WishPay.Length>0)
					lbl_WishPay.Text=bll.Public_PayType(WishPayType) + HttpUtility.HtmlEncode(WishPay) + bll.Public_PayCurrency(WishPayCurrency);
				// The negotiable marker is appended even when no wish pay was entered, so the
				// label can read just " 面议".
				if (WishPayForNegotiable=="1")
					lbl_WishPay.Text =lbl_WishPay.Text + " 面议";
				// OnDateType "0" means the free-text OnJobDate is shown, encoded. Any other value
				// is mapped by bll.Person_OnDateType.
				if (OnDateType!="0")
					lbl_OnJobDate.Text =bll.Person_OnDateType(OnDateType);
				else
					lbl_OnJobDate.Text =HttpUtility.HtmlEncode(OnJobDate);

				if (Require.Length>0)
				{
					// Encoding must come before the "<br>" and "&nbsp;" replacements: done the
					// other way round, the inserted markup would itself be escaped, and the user's
					// text would reach the page as raw HTML. The same order is kept for every
					// free-text field on this page.
					Require=HttpUtility.HtmlEncode(Require).Replace("\n","<br>");
					Require=Require.Replace(" ","&nbsp;");
					lbl_Require.Text="<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + Require + "</td></tr>";
					lbl_Require.Text+="<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				
				//基本资料汇总
				lbl_ResumeSign.Text="";
				// The summary must come after the labels it copies are filled. Each non-empty part
				// is prefixed with " | ", and the leading three characters are then cut. For
				// example, "IT" and "5年" give " | IT | 5年", which becomes "IT | 5年".
				if (lbl_CurrentTrade.Text.Length>0)
					lbl_ResumeSign.Text =lbl_ResumeSign.Text + " | " +lbl_CurrentTrade.Text.ToString();
				if (lbl_WorkYears.Text.Length>0)
					lbl_ResumeSign.Text =lbl_ResumeSign.Text + " | " +lbl_WorkYears.Text.ToString();
				if (lbl_Degree.Text.Length>0)
					lbl_ResumeSign.Text =lbl_ResumeSign.Text + " | " +lbl_Degree.Text.ToString();
				if (lbl_WorkPlace.Text.Length>0)
					lbl_ResumeSign.Text =lbl_ResumeSign.Text + " | " +lbl_WorkPlace.Text.ToString();
				// The Length>3 guard keeps an empty summary empty instead of calling Substring on
				// a string that is too short.
				if (lbl_ResumeSign.Text.Length>3)
					lbl_ResumeSign.Text =lbl_ResumeSign.Text.Substring(3);
			


				//个人描述
				string Appraise;
				string WorkObject;
				// Indexes 31 and 32 hold the self-appraisal and the career objective. Both go into
				// page-level labels, not item labels.
				Appraise=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				WorkObject=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				if (Appraise.Length>0)
				{
					Appraise=HttpUtility.HtmlEncode(Appraise).Replace("\n","<br>");
					Appraise=Appraise.Replace(" ","&nbsp;");
					lbl_Appraise.Text=Appraise;
				}
				// The objective arrives as a complete table row plus a grey divider row, so an
				// empty objective leaves no gap in the table.
				if (WorkObject.Length>0)
				{
					WorkObject=HttpUtility.HtmlEncode(WorkObject).Replace("\n","<br>");
					WorkObject=WorkObject.Replace(" ","&nbsp;");
					lbl_WorkObject.Text ="<TR vAlign=top>";					
					lbl_WorkObject.Text +="<TD style=PADDING-LEFT: 5px>职业目标：</TD><TD>" + WorkObject + "</TD>";
					lbl_WorkObject.Text +="</TR>";
					lbl_WorkObject.Text +="<TR>";
					lbl_WorkObject.Text +="<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_WorkObject.Text +="</TR>";
				}


				//专业技能
				string SkillKeep;
				// Index 52 is the free-text skills description. It is encoded the same way and
				// shown in pan_Skill, which ResumeBasic_Load reveals only when both skill flags
				// are "1".
				SkillKeep=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				if (SkillKeep.Length>0)
				{
					SkillKeep=HttpUtility.HtmlEncode(SkillKeep).Replace("\n","<br>");
					SkillKeep=SkillKeep.Replace(" ","&nbsp;");
					lbl_SkillDesc.Text=SkillKeep;
				}

				string Email;
				string CellPhone;
				string HomePhone;
				string OfficePhone;
				string CellPhoneType;
				string HomePhoneType;
				string OfficePhoneType;
				string HomePage;
				string HomeAddress;
				string HomeZipCode;
				// Contact columns occupy indexes 2 and 17 to 25. The zip code sits at 23 and the
				// address at 24, even though the locals are read in a different order.
				Email=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				CellPhone=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				HomePhone=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				OfficePhone=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				CellPhoneType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();		 
				HomePhoneType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				OfficePhoneType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				HomePage=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				HomeZipCode=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				HomeAddress=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();

				//联系方式
				lbl_Email.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(Email) + "\">" + HttpUtility.HtmlEncode(Email) + "</a>";
				// A phone row appears only when both its type and its number are present. The row
				// label is the text returned by System_Contactway_Read, and the number is
				// HTML-encoded.
				if (CellPhoneType!=DBNull.Value.ToString() && CellPhone.Length>0)
				{
					string arrowText=sdal.System_Contactway_Read(CellPhoneType,"1");
					lbl_Contact1.Text="<tr>";
					lbl_Contact1.Text +="<td width=14% style=PADDING-LEFT:5px>" + arrowText + "：</td>";
					lbl_Contact1.Text +="<td width=86%>" + HttpUtility.HtmlEncode(CellPhone) + "</td>";
					lbl_Contact1.Text +="</tr>";
					lbl_Contact1.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (HomePhoneType!=DBNull.Value.ToString() && HomePhone.Length>0)
				{
					string arrowText=sdal.System_Contactway_Read(HomePhoneType,"1");
					lbl_Contact2.Text="<tr>";
					lbl_Contact2.Text +="<td width=14% style=PADDING-LEFT:5px>" + arrowText + "：</td>";
					lbl_Contact2.Text +="<td width=86%>" + HttpUtility.HtmlEncode(HomePhone) + "</td>";
					lbl_Contact2.Text +="</tr>";
					lbl_Contact2.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (OfficePhoneType!=DBNull.Value.ToString() && OfficePhone.Length>0)
				{
					string arrowText=sdal.System_Contactway_Read(OfficePhoneType,"1");
					lbl_Contact3.Text="<tr>";
					lbl_Contact3.Text +="<td width=14% style=PADDING-LEFT:5px>" + arrowText + "：</td>";
					lbl_Contact3.Text +="<td width=86%>" + HttpUtility.HtmlEncode(OfficePhone) + "</td>";
					lbl_Contact3.Text +="</tr>";
					lbl_Contact3.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The href goes through HomePageHref and the link text is HTML-encoded. These
				// labels use +=, which is only correct because they start empty on the first
				// request, the only time binding happens.
				if (HomePage.Length>0)
				{
					lbl_HomePage.Text += "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
					lbl_HomePage.Text += "<td width=86%><a href=\"" + HomePageHref(HomePage) + "\" target=_blank>" + HttpUtility.HtmlEncode(HomePage) + "</a></td>";
					lbl_HomePage.Text +="</tr>";
					lbl_HomePage.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The zip code is trimmed before both the emptiness test and the output, so a
				// value of only spaces produces no row.
				if (HomeZipCode.Trim().Length>0)
				{
					lbl_PostCode.Text +="<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
					lbl_PostCode.Text +="<td width=86%>"+ HttpUtility.HtmlEncode(HomeZipCode.Trim()) +"</td>";
					lbl_PostCode.Text +="</tr>";
					lbl_PostCode.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (HomeAddress.Length>0)
				{
					lbl_Address.Text +="<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
					lbl_Address.Text +="<td width=86%>"+ HttpUtility.HtmlEncode(HomeAddress) +"</td>";
					lbl_Address.Text +="</tr>";
					lbl_Address.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				//查看用户
				string strSql;
				// Every flag below is the string "0" or "1". Comid stays "0" when no company is
				// signed in, so the queries still run and simply match no company row.
				string Comid="0";
				string SelfType="0";
				string Downloaded="0";
				string CanDownload="0";
				string ResumeNum="0";
				string vBeginDate="0";
				string vEndDate="0";
				if (Session["Comid"]!=null)
					Comid=Session["Comid"].ToString();
				
				//读取自己简历类型用户
				if (Session["Perid"]!=null &&  Perid == Session["Perid"].ToString())
				{
					// The viewer owns this resume when the session's person id equals the row's
					// Perid. That grants the contact view without any download.
					SelfType="1";
				}
				
				//企业查看是否下载
				strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + Comid +" And Perid=" + Perid + " And Resid="+Resid;
			
				// An existing bst_Company_ResumeDownload row for this company and resume means the
				// company has already paid for it, so it sees contacts without spending quota
				// again.
				if (dal.ReaderFlag(strSql))
				{					
					Downloaded="1";
				}

				//企业帐户简历数
				strSql = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + Comid;
				// A company may download only when its ResumeNum is above zero and the current
				// time falls within the BeginDate to EndDate range. For example, 5 remaining and a
				// range covering today gives CanDownload "1".
				SqlDataReader reader = dal.ReaderRows(strSql);	
				if (reader.Read())
				{
					ResumeNum=reader["ResumeNum"].ToString();	
					vBeginDate=reader["BeginDate"].ToString();
					vEndDate=reader["EndDate"].ToString();
					if (Convert.ToInt32(ResumeNum)>0
						&& Convert.ToDateTime(vBeginDate)<=System.DateTime.Now
						&& Convert.ToDateTime(vEndDate)>=System.DateTime.Now)
					{
						CanDownload="1";
					}
				}	
				reader.Close();
				
				//标识类型显示
				{					
					
					// Anonymous viewers, meaning no company, no SuperName and not the owner, get
					// only the login prompt. Everyone else starts with all four panels hidden and
					// then gets exactly one.
					if (Session["Comid"]==null && Session["SuperName"]==null && SelfType=="0")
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

						// The contact view goes first to a downloading company, a SuperName
						// session or the owner. Otherwise the download offer appears if quota and
						// dates allow, and the no-download panel appears if not.
						if (Downloaded=="1" || Session["SuperName"]!=null || SelfType=="1")
						{	pan_ViewContact.Visible=true;			
							if (Downloaded=="1")
							{
								//统计浏览简历数
								strSql = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + Comid +" And Perid=" + Perid + " And Resid="+Resid;
								// Each view by a company that has already downloaded adds one to
								// Clicks and stamps UpdateDate. The English handler makes no such
								// update, so a view counts once even when both forms render.
								dal.UpdateData(strSql);								
							}
						}
						else if (CanDownload=="1")
						{	pan_ViewDownload.Visible=true;					
						}					
						else
						{	pan_ViewLost.Visible=true;					
						}
					}
				}
			}	
		}	
		#endregion

		#region 中文简历得 - 学习经历
		/// <summary>
		/// Binds the Chinese education list. Passing "1" here, and "2" in the English version,
		/// selects which form's rows Person_Browse_Educate returns.
		/// </summary>
		private void Educate_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Educate(Perid,Resid,"1");
			lit_Educate.DataSource = MyView;
			lit_Educate.DataBind();
			MyView.Dispose();

		}

		/// <summary>
		/// Fills one education row: a date range, the degree lookup, an optional place/certificate
		/// row and an optional description row.
		/// </summary>
		protected void Educate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EducateDate;
				Label lbl_EducateDegree;
				Label lbl_Place;
				Label lbl_SpecialtyDesc;			
				lbl_EducateDate=(Label)(e.Item.FindControl("lbl_EducateDate"));
				lbl_EducateDegree=(Label)(e.Item.FindControl("lbl_EducateDegree"));
				lbl_Place=(Label)(e.Item.FindControl("lbl_Place"));
				lbl_SpecialtyDesc=(Label)(e.Item.FindControl("lbl_SpecialtyDesc"));

				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string EducateDegree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string EducatePlaceCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CertificatePerson=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string SpecialtyDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				//基本资料				
				lbl_EducateDate.Text=BeginYear + "年" + BeginMonth + "月 - ";
				// EndYear "0" marks an ongoing period, shown as 至今. For example, 2001, 9, 0 gives
				// "2001年9月 - 至今".
				if (EndYear=="0")
					lbl_EducateDate.Text+="至今";
				else
					lbl_EducateDate.Text+=EndYear + "年" + EndMonth + "月";
				
				//详细资料
				lbl_EducateDegree.Text=sdal.System_Degree_Read(EducateDegree,"1");
				// The place/certificate row is emitted when either value exists. Both cells are
				// always written, so one of them may be blank.
				if (EducatePlaceCity.Length>0 || CertificatePerson.Length>0)
				{
					lbl_Place.Text="<TR bgColor=#ffffff>";
					lbl_Place.Text +="<TD width=14%>所 在 地：</TD><TD width=36%>"+ HttpUtility.HtmlEncode(EducatePlaceCity) + "</TD>";
					lbl_Place.Text +="<TD width=14%>证书：</TD><TD>"+ HttpUtility.HtmlEncode(CertificatePerson)+"</TD>";
					lbl_Place.Text +="</TR>";
				}
				if (SpecialtyDesc.Length>0)
				{
					SpecialtyDesc=HttpUtility.HtmlEncode(SpecialtyDesc).Replace("\n","<br>");
					SpecialtyDesc=SpecialtyDesc.Replace(" ","&nbsp;");
					lbl_SpecialtyDesc.Text="<TR bgColor=#ffffff>";
					lbl_SpecialtyDesc.Text +="<TD width=14%>专业描述：</TD><TD colSpan=3>"+ SpecialtyDesc+"</TD>";
					lbl_SpecialtyDesc.Text +="</TR>";
				}
			}	
		}	
		#endregion
		
		#region 中文简历得 - 工作经验
		/// <summary>
		/// Binds the Chinese work-history list with the "1" form selector.
		/// </summary>
		private void Work_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Work(Perid,Resid,"1");
			lit_Work.DataSource = MyView;
			lit_Work.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one work row. Lookups turn the trade, property and size codes into text, and the
		/// description and leave reason are encoded.
		/// </summary>
		protected void Work_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_WorkDate;
				Label lbl_CompanyTrade;
				Label lbl_CompanyProperty;
				Label lbl_CompanyEmployee;
				Label lbl_JobDesc;
				Label lbl_Leavereason;
				lbl_WorkDate=(Label)(e.Item.FindControl("lbl_WorkDate"));
				lbl_CompanyTrade=(Label)(e.Item.FindControl("lbl_CompanyTrade"));
				lbl_CompanyProperty=(Label)(e.Item.FindControl("lbl_CompanyProperty"));
				lbl_CompanyEmployee=(Label)(e.Item.FindControl("lbl_CompanyEmployee"));
				lbl_JobDesc=(Label)(e.Item.FindControl("lbl_JobDesc"));
				lbl_Leavereason=(Label)(e.Item.FindControl("lbl_Leavereason"));

				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CompanyTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CompanyProperty=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string CompanyEmployee=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string WorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();	
				string JobDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string LeaveReason=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

				//公司
				lbl_WorkDate.Text=BeginYear + "年" + BeginMonth + "月 - ";
				if (EndYear=="0")
					lbl_WorkDate.Text+="至今";
				else
					lbl_WorkDate.Text+=EndYear + "年" + EndMonth + "月";
				// The trade lookup is skipped for an empty code. The property lookup is also
				// skipped for "0", which this code treats as unset.
				if (CompanyTrade!=DBNull.Value.ToString())	
					lbl_CompanyTrade.Text=sdal.System_Trade_Read(CompanyTrade,"1");
				if (CompanyProperty!=DBNull.Value.ToString() && CompanyProperty!="0")	
					lbl_CompanyProperty.Text=bll.Company_Property(CompanyProperty);	
				// The size/location row appears when a location exists or the size code is set.
				// When only the location is set, Company_Employee still runs with "0" or an empty
				// code.
				if (WorkPlace.Length>0 || (CompanyEmployee!=DBNull.Value.ToString() && CompanyEmployee!="0"))
				{
					lbl_CompanyEmployee.Text="<TR bgColor=#ffffff>";
					lbl_CompanyEmployee.Text +="<TD width=14%>公司规模：</TD><TD width=36%>"+ bll.Company_Employee(CompanyEmployee)+"</TD>";
					lbl_CompanyEmployee.Text +="<TD width=14%>工作地点：</TD><TD>"+ HttpUtility.HtmlEncode(WorkPlace)+"</TD>";
					lbl_CompanyEmployee.Text +="</TR>";
				}
				if (JobDesc.Length>0)
				{
					JobDesc=HttpUtility.HtmlEncode(JobDesc).Replace("\n","<br>");
					JobDesc=JobDesc.Replace(" ","&nbsp;");
					lbl_JobDesc.Text="<TR bgColor=#ffffff>";
					lbl_JobDesc.Text +="<TD width=14%>工作描述：</TD><TD colSpan=3>"+ JobDesc+"</TD>";
					lbl_JobDesc.Text +="</TR>";
				}
				// The leave reason is HTML-encoded but keeps no line breaks, unlike the
				// description fields that turn newlines into <br>.
				if (LeaveReason.Length>0)
				{
					lbl_Leavereason.Text="<TR bgColor=#ffffff>";
					lbl_Leavereason.Text +="<TD width=14%>离职原因：</TD><TD colSpan=3>"+ HttpUtility.HtmlEncode(LeaveReason)+"</TD>";
					lbl_Leavereason.Text +="</TR>";
				}
			}
		}
		#endregion
		
		#region 中文简历得 - 语言能力
		/// <summary>
		/// Binds the Chinese language list with the "1" form selector.
		/// </summary>
		private void Language_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Language_List(Perid,Resid,"1");
			lit_Language.DataSource = MyView;
			lit_Language.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Maps the language code and the mastery code through their lookups. Nothing here is free
		/// text.
		/// </summary>
		protected void Language_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_LanguageName;
				Label lbl_Mastery;
				lbl_LanguageName=(Label)(e.Item.FindControl("lbl_LanguageName"));
				lbl_Mastery=(Label)(e.Item.FindControl("lbl_Mastery"));

				string LanguageType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string LanguageMastery=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				//语言能力
				lbl_LanguageName.Text=sdal.System_Language_Read(LanguageType,"1");
				lbl_Mastery.Text=bll.Person_LanguageMastery(LanguageMastery);
			}
		}
		#endregion
		
		#region 中文简历得 - 培训经历
		/// <summary>
		/// Binds the Chinese training list with the "1" form selector.
		/// </summary>
		private void Train_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Train(Perid,Resid,"1");
			lit_Train.DataSource = MyView;
			lit_Train.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one training row with the same date-range rule as education, and an optional
		/// course-description row built from index 11.
		/// </summary>
		protected void Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_TrainDate;
				Label lbl_TrainDesc;
				lbl_TrainDate=(Label)(e.Item.FindControl("lbl_TrainDate"));
				lbl_TrainDesc=(Label)(e.Item.FindControl("lbl_TrainDesc"));


				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CourseDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				//培训经历
				lbl_TrainDate.Text=BeginYear + "年" + BeginMonth + "月 - ";
				if (EndYear=="0")
					lbl_TrainDate.Text+="至今";
				else
					lbl_TrainDate.Text+=EndYear + "年" + EndMonth + "月";
				
				if (CourseDesc.Length>0)
				{
					CourseDesc=HttpUtility.HtmlEncode(CourseDesc).Replace("\n","<br>");
					CourseDesc=CourseDesc.Replace(" ","&nbsp;");
					lbl_TrainDesc.Text="<TR bgColor=#ffffff>";
					lbl_TrainDesc.Text +="<TD width=14%>课程描述：</TD><TD colSpan=3>"+ CourseDesc+"</TD>";
					lbl_TrainDesc.Text +="</TR>";
				}
			}
		}
		#endregion
		
		#region 中文简历得 - IT技能
		/// <summary>
		/// Binds the Chinese IT-skill list with the "1" form selector.
		/// </summary>
		private void ItSkill_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView=rdal.Person_Browse_ItSkill(Perid,Resid,"1");
			lit_ItSkill.DataSource = MyView;
			lit_ItSkill.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Resolves the skill name from its type and name codes.
		/// </summary>
		protected void ItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_SkillName;
				Label lbl_ItMastery;			
				lbl_SkillName=(Label)(e.Item.FindControl("lbl_SkillName"));
				lbl_ItMastery=(Label)(e.Item.FindControl("lbl_ItMastery"));

				string SkillType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string SkillName=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string ItMastery=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				//IT技能
				lbl_SkillName.Text=sdal.System_ItSkill_Read(SkillType,SkillName,"1");
				// IT mastery is mapped by the same Person_LanguageMastery helper used for
				// languages, so both sections share one set of mastery wording.
				lbl_ItMastery.Text=bll.Person_LanguageMastery(ItMastery);
			}
		}
		#endregion
		
		#region 中文简历得 - 工作业绩
		/// <summary>
		/// Binds the Chinese project list with the "1" form selector.
		/// </summary>
		private void Item_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Item(Perid,Resid,"1");
			lit_Item.DataSource = MyView;
			lit_Item.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one project row. Software, hardware and tool each become a full table row only
		/// when non-empty, and the two long descriptions are encoded with their line breaks kept.
		/// </summary>
		protected void Item_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_ItemDate;
				Label lbl_Software;
				Label lbl_Hardware;
				Label lbl_ToolName;
				Label lbl_ItemDesc;
				Label lbl_BurdenDesc;
				lbl_ItemDate=(Label)(e.Item.FindControl("lbl_ItemDate"));
				lbl_Software=(Label)(e.Item.FindControl("lbl_Software"));
				lbl_Hardware=(Label)(e.Item.FindControl("lbl_Hardware"));
				lbl_ToolName=(Label)(e.Item.FindControl("lbl_ToolName"));
				lbl_ItemDesc=(Label)(e.Item.FindControl("lbl_ItemDesc"));
				lbl_BurdenDesc=(Label)(e.Item.FindControl("lbl_BurdenDesc"));

				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Software=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Hardware=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Tool=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string ItemDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();	
				string BurdenDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();	

				//项目
				lbl_ItemDate.Text=BeginYear + "年" + BeginMonth + "月 - ";
				if (EndYear=="0")
					lbl_ItemDate.Text+="至今";
				else
					lbl_ItemDate.Text+=EndYear + "年" + EndMonth + "月";
				if (Software.Length>0)
				{
					lbl_Software.Text="<TR bgColor=#ffffff>";
					lbl_Software.Text +="<TD width=14%>软件环境：</TD><TD width=86%>"+ HttpUtility.HtmlEncode(Software)+"</TD>";
					lbl_Software.Text +="</TR>";
				}
				if (Hardware.Length>0)
				{
					lbl_Hardware.Text="<TR bgColor=#ffffff>";
					lbl_Hardware.Text +="<TD width=14%>硬件环境：</TD><TD width=86%>"+ HttpUtility.HtmlEncode(Hardware)+"</TD>";
					lbl_Hardware.Text +="</TR>";
				}
				if (Tool.Length>0)
				{
					lbl_ToolName.Text="<TR bgColor=#ffffff>";
					lbl_ToolName.Text +="<TD width=14%>开发工具：</TD><TD width=86%>"+ HttpUtility.HtmlEncode(Tool)+"</TD>";
					lbl_ToolName.Text +="</TR>";
				}
				if (ItemDesc.Length>0)
				{
					ItemDesc=HttpUtility.HtmlEncode(ItemDesc).Replace("\n","<br>");
					ItemDesc=ItemDesc.Replace(" ","&nbsp;");
					// Unlike the other free-text fields, the project and responsibility
					// descriptions are assigned bare, without table-row markup around them.
					lbl_ItemDesc.Text=ItemDesc;
				}
				if (BurdenDesc.Length>0)
				{
					BurdenDesc=HttpUtility.HtmlEncode(BurdenDesc).Replace("\n","<br>");
					BurdenDesc=BurdenDesc.Replace(" ","&nbsp;");
					lbl_BurdenDesc.Text=BurdenDesc;
				}
			}
		}
		#endregion
		
		#region 中文简历得 - 证书汇总
		/// <summary>
		/// Binds the Chinese certificate list with the "1" form selector.
		/// </summary>
		private void Cert_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Certificate(Perid,Resid,"1");
			lit_Cert.DataSource = MyView;
			lit_Cert.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Shows the year and month obtained, and the certificate name.
		/// </summary>
		protected void Cert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_ObtainDate;
				Label lbl_CertName ;
			
				lbl_ObtainDate=(Label)(e.Item.FindControl("lbl_ObtainDate"));
				lbl_CertName =(Label)(e.Item.FindControl("lbl_CertName"));
							
				string ObtainYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string ObtainMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string CertType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string CertchildType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CertName=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				lbl_ObtainDate.Text=ObtainYear + "年" + ObtainMonth + "月";
				// A name typed by the user takes precedence and is encoded. Only an empty name
				// falls back to the lookup by type and child type.
				if (CertName.Length>0)
					lbl_CertName.Text=HttpUtility.HtmlEncode(CertName);
				else
				    lbl_CertName.Text=sdal.System_Certificate_Read(CertType,CertchildType,"1");
			}			
		}
		#endregion
		
		#region 中文简历得 - 其他
		/// <summary>
		/// Binds the Chinese list of other entries with the "1" form selector.
		/// </summary>
		private void Addons_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Addons(Perid,Resid,"1");
			lit_Addons.DataSource = MyView;
			lit_Addons.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Maps the topic code with bll.Person_AddonsTopic and shows the encoded description, with
		/// newlines turned into &lt;br&gt;.
		/// </summary>
		protected void Addons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_Topic;
				Label lbl_AddonsDesc ;
				lbl_Topic=(Label)(e.Item.FindControl("lbl_Topic"));
				lbl_AddonsDesc =(Label)(e.Item.FindControl("lbl_AddonsDesc"));

				string Topic=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string AddonsDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				lbl_Topic.Text=bll.Person_AddonsTopic(Topic); 
				
				if (AddonsDesc.Length>0)
				{
					AddonsDesc=HttpUtility.HtmlEncode(AddonsDesc).Replace("\n","<br>");
					AddonsDesc=AddonsDesc.Replace(" ","&nbsp;");
					lbl_AddonsDesc.Text=AddonsDesc;
				}
			}
		}
		#endregion
		
		#region 英文简历得 - 基本资料
		/// <summary>
		/// Binds the English basic-data row from Person_Browse_EResumeDetail. Its column positions
		/// are indexed exactly as in the Chinese handler.
		/// </summary>
		private void EnResumeBasic_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_EResumeDetail(Perid,Resid);
			lit_EnResumeBasic.DataSource = MyView;
			lit_EnResumeBasic.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// English twin of ResumeBasic_ItemDataBound. It uses the same column indexes, passes "2"
		/// to the sdal lookups, calls the bll En* helpers, and fills the English page-level labels
		/// and viewer panels.
		/// </summary>
		protected void EnResumeBasic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnResumeSign;
				Label lbl_EnSex;
				Label lbl_EnMarriage;
				Label lbl_EnNation;
				Label lbl_EnWorkPlace;
				Label lbl_EnHomePlace;
				Label lbl_EnDegree;
				Label lbl_EnPolity;
				Label lbl_EnGraduate;
				Label lbl_EnPhoto;
				lbl_EnResumeSign=(Label)(e.Item.FindControl("lbl_EnResumeSign"));
				lbl_EnSex=(Label)(e.Item.FindControl("lbl_EnSex"));
				lbl_EnMarriage=(Label)(e.Item.FindControl("lbl_EnMarriage"));
				lbl_EnNation=(Label)(e.Item.FindControl("lbl_EnNation"));
				lbl_EnWorkPlace=(Label)(e.Item.FindControl("lbl_EnWorkPlace"));
				lbl_EnHomePlace=(Label)(e.Item.FindControl("lbl_EnHomePlace"));
				lbl_EnDegree=(Label)(e.Item.FindControl("lbl_EnDegree"));
				lbl_EnPolity=(Label)(e.Item.FindControl("lbl_EnPolity"));
				lbl_EnGraduate=(Label)(e.Item.FindControl("lbl_EnGraduate"));
				lbl_EnPhoto=(Label)(e.Item.FindControl("lbl_EnPhoto"));

				string Perid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();	
				string Resid=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Sex=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string Marriage=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Nation=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CurrentPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string CurrentCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string HomePlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string HomeCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string Degree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string Graduate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string Polity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string PhotoFile=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();			
				string photoshow=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

								
				//设置属性
				lbl_EnSex.Text=bll.Person_EnSex(Sex); 
				lbl_EnMarriage.Text=bll.Person_EnMarriage(Marriage);
				lbl_EnNation.Text=sdal.System_Nation_Read(Nation,"2");
				lbl_EnWorkPlace.Text=sdal.System_Place_Read(CurrentPlace,CurrentCity,"2");
				lbl_EnHomePlace.Text=sdal.System_Place_Read(HomePlace,HomeCity,"2");
				lbl_EnDegree.Text=sdal.System_Degree_Read(Degree,"2");
				
				// The English graduation value is shown as stored, only HTML-encoded, without the
				// 年/月 rewriting done for the Chinese form.
				if (Graduate.Length>0)
					lbl_EnGraduate.Text=HttpUtility.HtmlEncode(Graduate);
				lbl_EnPolity.Text=bll.Person_EnPolity(Polity);
				if (photoshow=="1" && PhotoFile.Length>0)
					lbl_EnPhoto.Text="<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(PhotoFile) + "\" width=100 height=120>";
				else
					lbl_EnPhoto.Text="<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

				Panel pan_EnWish;
				Label lbl_EnCurrentTrade;
				Label lbl_EnCurrentJob;
				Label lbl_EnCurrentJobLevel;
				Label lbl_EnWorkYears;	
				Label lbl_EnCurrentPay;	
				Label lbl_EnAbroad;		
				Label lbl_EnWishJobProperty;	
				Label lbl_EnWishTrade;
				Label lbl_EnWishJob;	
				Label lbl_EnWishWorkPlace;
				Label lbl_EnWishPay;
				Label lbl_EnOnJobDate;
				Label lbl_EnRequire;
				pan_EnWish=(Panel)(e.Item.FindControl("pan_EnWish"));
				lbl_EnCurrentTrade=(Label)(e.Item.FindControl("lbl_EnCurrentTrade"));
				lbl_EnCurrentJob=(Label)(e.Item.FindControl("lbl_EnCurrentJob"));
				lbl_EnCurrentJobLevel=(Label)(e.Item.FindControl("lbl_EnCurrentJobLevel"));
				lbl_EnWorkYears=(Label)(e.Item.FindControl("lbl_EnWorkYears"));
				lbl_EnCurrentPay=(Label)(e.Item.FindControl("lbl_EnCurrentPay"));
				lbl_EnAbroad=(Label)(e.Item.FindControl("lbl_EnAbroad"));
				lbl_EnWishJobProperty=(Label)(e.Item.FindControl("lbl_EnWishJobProperty"));
				lbl_EnWishTrade=(Label)(e.Item.FindControl("lbl_EnWishTrade"));
				lbl_EnWishJob=(Label)(e.Item.FindControl("lbl_EnWishJob"));
				lbl_EnWishWorkPlace=(Label)(e.Item.FindControl("lbl_EnWishWorkPlace"));
				lbl_EnWishPay=(Label)(e.Item.FindControl("lbl_EnWishPay"));
				lbl_EnOnJobDate=(Label)(e.Item.FindControl("lbl_EnOnJobDate"));
				lbl_EnRequire=(Label)(e.Item.FindControl("lbl_EnRequire"));
				string CurrentTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();	
				string CurrentJobType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string CurrentJobChild=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string CurrentJobLevel=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string WorkYears=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();	
				string Abroad=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string CurrentPayType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string CurrentPayCurrency=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string CurrentPay=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();	
				string WishJobProperty=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();	
				string WishTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string WishJobType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string WishWorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string WishPayType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				string WishPayCurrency=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();	
				string WishPay=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				string WishPayForNegotiable=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();	     
				string OnDateType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				string OnJobDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				string Require=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
				string StateWish=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();
				// Index 61 controls the English job-wish block just as it does the Chinese one.
				pan_EnWish.Visible=false;
				if (StateWish=="1")
					pan_EnWish.Visible=true;


				//求职意向
				lbl_EnCurrentTrade.Text=sdal.System_Trade_Read(CurrentTrade,"2");
				lbl_EnCurrentJob.Text=sdal.System_JobType_Read(CurrentJobType,CurrentJobChild,"2");
				lbl_EnCurrentJobLevel.Text=bll.Person_EnCurrentJobLevel(CurrentJobLevel);
				lbl_EnWorkYears.Text=bll.Public_EnWorkYears(WorkYears);
				if (CurrentPay.Length>0)
					lbl_EnCurrentPay.Text=bll.Public_EnPayType(CurrentPayType)+ HttpUtility.HtmlEncode(CurrentPay)+bll.Public_EnPayCurrency(CurrentPayCurrency);
				lbl_EnAbroad.Text=bll.Person_EnAbroad(Abroad);
				lbl_EnWishJobProperty.Text=bll.Public_EnJobProperty(WishJobProperty);
				//意向行业
				if (WishTrade!=DBNull.Value.ToString())
				{
					string[] strTradeList;
					string strTrade;
					strTradeList=WishTrade.Split('|');
					// The same trailing-separator list format as the Chinese form, for example
					// "3|7|". The last empty piece is skipped by stopping at Length-1.
					for (int j=0;j<strTradeList.Length-1;j++)
					{
						strTrade="";
						strTrade=sdal.System_Trade_Read(strTradeList[j].ToString(),"2");
						if (strTrade!="")
							lbl_EnWishTrade.Text =lbl_EnWishTrade.Text +  strTrade + "<br>";																			
					}	
				}
				//意向职位
				if (WishJobType!=DBNull.Value.ToString())
				{
					string[] strJobTypeList;
					string[] strJobTypeItem;
					string strJobType;
					strJobTypeList=WishJobType.Split('|');
					for (int j=0;j<strJobTypeList.Length-1;j++)
					{
						strJobTypeItem=strJobTypeList[j].Split('-');
						strJobType="";
						// Each element must hold a hyphen-separated type and child code, as in the
						// Chinese form.
						strJobType=sdal.System_JobType_Read(strJobTypeItem[0].ToString(),strJobTypeItem[1].ToString(),"2");
						if (strJobType!="")
							lbl_EnWishJob.Text =lbl_EnWishJob.Text + strJobType+"<br>";																			
					}
				}
				//意向工作地
				if (WishWorkPlace!=DBNull.Value.ToString())
				{
					string[] strPlaceList;				
					string[] strPlaceItem;
					string strWorkPlace;
					strPlaceList=WishWorkPlace.Split('|');
					for (int j=0;j<strPlaceList.Length-1;j++)
					{					
						strPlaceItem=strPlaceList[j].Split('-');
						strWorkPlace="";
						strWorkPlace=sdal.System_Place_Read(strPlaceItem[0].ToString(),strPlaceItem[1].ToString(),"2");
						if (strWorkPlace!="")
							lbl_EnWishWorkPlace.Text =lbl_EnWishWorkPlace.Text + "、"+ strWorkPlace;																			
					}	
					// The Chinese "、" separator is used for the English place list too, and the
					// leading one is cut the same way.
					if (lbl_EnWishWorkPlace.Text.Length>0)
						lbl_EnWishWorkPlace.Text =lbl_EnWishWorkPlace.Text.Substring(1).ToString();
				}
				if (WishPay.Length>0)
					lbl_EnWishPay.Text=bll.Public_EnPayType(WishPayType) + HttpUtility.HtmlEncode(WishPay) + bll.Public_EnPayCurrency(WishPayCurrency);
				// The negotiable flag appends " Interview" to the English pay text, even when no
				// pay amount was entered.
				if (WishPayForNegotiable=="1")
					lbl_EnWishPay.Text =lbl_EnWishPay.Text + " Interview";
				if (OnDateType!="0")
					lbl_EnOnJobDate.Text =bll.Person_EnOnDateType(OnDateType);
				else
					lbl_EnOnJobDate.Text =HttpUtility.HtmlEncode(OnJobDate);

				if (Require.Length>0)
				{
					Require=HttpUtility.HtmlEncode(Require).Replace("\n","<br>");
					Require=Require.Replace(" ","&nbsp;");
					lbl_EnRequire.Text="<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + Require + "</td></tr>";
					lbl_EnRequire.Text+="<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				
				//基本资料汇总
				lbl_EnResumeSign.Text="";
				if (lbl_EnCurrentTrade.Text.Length>0)
					lbl_EnResumeSign.Text =lbl_EnResumeSign.Text + " | " +lbl_EnCurrentTrade.Text.ToString();
				if (lbl_EnWorkYears.Text.Length>0)
					lbl_EnResumeSign.Text =lbl_EnResumeSign.Text + " | " +lbl_EnWorkYears.Text.ToString();
				if (lbl_EnDegree.Text.Length>0)
					lbl_EnResumeSign.Text =lbl_EnResumeSign.Text + " | " +lbl_EnDegree.Text.ToString();
				if (lbl_EnWorkPlace.Text.Length>0)
					lbl_EnResumeSign.Text =lbl_EnResumeSign.Text + " | " +lbl_EnWorkPlace.Text.ToString();
				// The same " | " joining and three-character trim as the Chinese summary.
				if (lbl_EnResumeSign.Text.Length>3)
					lbl_EnResumeSign.Text =lbl_EnResumeSign.Text.Substring(3);
			


				//个人描述
				string EnAppraise;
				string EnWorkObject;
				EnAppraise=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				EnWorkObject=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				
				if (EnAppraise.Length>0)
				{
					EnAppraise=HttpUtility.HtmlEncode(EnAppraise).Replace("\n","<br>");
					EnAppraise=EnAppraise.Replace(" ","&nbsp;");
					lbl_EnAppraise.Text=EnAppraise;
				}
				if (EnWorkObject.Length>0)
				{
					EnWorkObject=HttpUtility.HtmlEncode(EnWorkObject).Replace("\n","<br>");
					EnWorkObject=EnWorkObject.Replace(" ","&nbsp;");
					lbl_EnWorkObject.Text ="<TR vAlign=top>";					
					lbl_EnWorkObject.Text +="<TD style=PADDING-LEFT: 5px>Objective:</TD><TD>" + EnWorkObject + "</TD>";
					lbl_EnWorkObject.Text +="</TR>";
					lbl_EnWorkObject.Text +="<TR>";
					lbl_EnWorkObject.Text +="<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_EnWorkObject.Text +="</TR>";
				}

				//专业技能
				string SkillKeep;
				SkillKeep=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				if (SkillKeep.Length>0)
				{
					SkillKeep=HttpUtility.HtmlEncode(SkillKeep).Replace("\n","<br>");
					SkillKeep=SkillKeep.Replace(" ","&nbsp;");
					lbl_EnSkillDesc.Text=SkillKeep;
				}


				string Email;
				string CellPhone;
				string HomePhone;
				string OfficePhone;
				string CellPhoneType;
				string HomePhoneType;
				string OfficePhoneType;
				string HomePage;
				string HomeAddress;
				string HomeZipCode;
				Email=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				CellPhone=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				HomePhone=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				OfficePhone=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				CellPhoneType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();		 
				HomePhoneType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				OfficePhoneType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				HomePage=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				HomeZipCode=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				HomeAddress=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();

				//联系方式
				lbl_EnEmail.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(Email) + "\">" + HttpUtility.HtmlEncode(Email) + "</a>";
				// English contact rows end their labels with an ASCII colon, where the Chinese
				// rows use a full-width one. Otherwise the rules are the same.
				if (CellPhoneType!=DBNull.Value.ToString() && CellPhone.Length>0)
				{
					string arrowText=sdal.System_Contactway_Read(CellPhoneType,"2");
					lbl_EnContact1.Text="<tr>";
					lbl_EnContact1.Text +="<td width=14% style=PADDING-LEFT:5px>" + arrowText + ":</td>";
					lbl_EnContact1.Text +="<td width=86%>" + HttpUtility.HtmlEncode(CellPhone) + "</td>";
					lbl_EnContact1.Text +="</tr>";
					lbl_EnContact1.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (HomePhoneType!=DBNull.Value.ToString() && HomePhone.Length>0)
				{
					string arrowText=sdal.System_Contactway_Read(HomePhoneType,"2");
					lbl_EnContact2.Text="<tr>";
					lbl_EnContact2.Text +="<td width=14% style=PADDING-LEFT:5px>" + arrowText + ":</td>";
					lbl_EnContact2.Text +="<td width=86%>" + HttpUtility.HtmlEncode(HomePhone) + "</td>";
					lbl_EnContact2.Text +="</tr>";
					lbl_EnContact2.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (OfficePhoneType!=DBNull.Value.ToString() && OfficePhone.Length>0)
				{
					string arrowText=sdal.System_Contactway_Read(OfficePhoneType,"2");
					lbl_EnContact3.Text="<tr>";
					lbl_EnContact3.Text +="<td width=14% style=PADDING-LEFT:5px>" + arrowText + ":</td>";
					lbl_EnContact3.Text +="<td width=86%>" + HttpUtility.HtmlEncode(OfficePhone) + "</td>";
					lbl_EnContact3.Text +="</tr>";
					lbl_EnContact3.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (HomePage.Length>0)
				{
					lbl_EnHomePage.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
					lbl_EnHomePage.Text += "<td width=86%><a href=\"" + HomePageHref(HomePage) + "\" target=_blank>" + HttpUtility.HtmlEncode(HomePage) + "</a></td>";
					lbl_EnHomePage.Text +="</tr>";
					lbl_EnHomePage.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (HomeZipCode.Trim().Length>0)
				{
					lbl_EnPostCode.Text +="<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
					lbl_EnPostCode.Text +="<td width=86%>"+ HttpUtility.HtmlEncode(HomeZipCode.Trim()) +"</td>";
					lbl_EnPostCode.Text +="</tr>";
					lbl_EnPostCode.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (HomeAddress.Length>0)
				{
					lbl_EnAddress.Text +="<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
					lbl_EnAddress.Text +="<td width=86%>"+ HttpUtility.HtmlEncode(HomeAddress) +"</td>";
					lbl_EnAddress.Text +="</tr>";
					lbl_EnAddress.Text +="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				//查看用户
				string strSql;
				string Comid="0";
				string SelfType="0";
				string Downloaded="0";
				string CanDownload="0";
				string ResumeNum="0";
				string vBeginDate="0";
				string vEndDate="0";
				// The same ownership, download and quota checks as the Chinese handler, run again
				// when both forms render. Unlike the Chinese handler, this one does not increase
				// Clicks for a downloading company.
				if (Session["Comid"]!=null)
					Comid=Session["Comid"].ToString();
				
				//读取自己简历类型用户
				if (Session["Perid"]!=null &&  Perid == Session["Perid"].ToString())
				{
					SelfType="1";
				}
				
				//企业查看是否下载
				strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + Comid +" And Perid=" + Perid + " And Resid="+Resid;
			
				if (dal.ReaderFlag(strSql))
				{					
					Downloaded="1";
				}

				//企业帐户简历数
				strSql = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + Comid;
				SqlDataReader reader = dal.ReaderRows(strSql);	
				if (reader.Read())
				{
					ResumeNum=reader["ResumeNum"].ToString();	
					vBeginDate=reader["BeginDate"].ToString();
					vEndDate=reader["EndDate"].ToString();
					if (Convert.ToInt32(ResumeNum)>0
						&& Convert.ToDateTime(vBeginDate)<=System.DateTime.Now
						&& Convert.ToDateTime(vEndDate)>=System.DateTime.Now)
					{
						CanDownload="1";
					}
				}	
				reader.Close();
				
				//标识类型显示
				{					
					
					if (Session["Comid"]==null && Session["SuperName"]==null && SelfType=="0")
					{					
						pan_EnViewLogin.Visible=true;
						pan_EnViewDownload.Visible=false;
						pan_EnViewLost.Visible=false;
						pan_EnViewContact.Visible=false;
					}
					else
					{					
						pan_EnViewLogin.Visible=false;
						pan_EnViewDownload.Visible=false;						
						pan_EnViewLost.Visible=false;
						pan_EnViewContact.Visible=false;

						// Panel choice with the same priority: contact view, then the download
						// offer, then the no-download panel.
						if (Downloaded=="1" || Session["SuperName"]!=null || SelfType=="1")
							pan_EnViewContact.Visible=true;			
						else if (CanDownload=="1")
							pan_EnViewDownload.Visible=true;					
						else
							pan_EnViewLost.Visible=true;					
					}
				}
			}	
		}	
		#endregion

		#region 英文简历得 - 学习经历
		/// <summary>
		/// Binds the English education list with the "2" form selector.
		/// </summary>
		private void EnEducate_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Educate(Perid,Resid,"2");
			lit_EnEducate.DataSource = MyView;
			lit_EnEducate.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one English education row. The labels differ from the Chinese one, and dates are
		/// written as year/month.
		/// </summary>
		protected void EnEducate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnEducateDate;
				Label lbl_EnEducateDegree;
				Label lbl_EnPlace;
				Label lbl_EnSpecialtyDesc;			
				lbl_EnEducateDate=(Label)(e.Item.FindControl("lbl_EnEducateDate"));
				lbl_EnEducateDegree=(Label)(e.Item.FindControl("lbl_EnEducateDegree"));
				lbl_EnPlace=(Label)(e.Item.FindControl("lbl_EnPlace"));
				lbl_EnSpecialtyDesc=(Label)(e.Item.FindControl("lbl_EnSpecialtyDesc"));

				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string EducateDegree=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string EducatePlaceCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CertificatePerson=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string SpecialtyDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				//基本资料				
				lbl_EnEducateDate.Text=BeginYear + "/" + BeginMonth + " - ";
				// EndYear "0" shows Present. For example, 2001, 9, 0 gives "2001/9 - Present".
				if (EndYear=="0")
					lbl_EnEducateDate.Text+="Present";
				else
					lbl_EnEducateDate.Text+=EndYear + "/" + EndMonth + "";
				
				//详细资料
				lbl_EnEducateDegree.Text=sdal.System_Degree_Read(EducateDegree,"2");
				if (EducatePlaceCity.Length>0 || CertificatePerson.Length>0)
				{
					lbl_EnPlace.Text="<TR bgColor=#ffffff>";
					lbl_EnPlace.Text +="<TD width=14%>City:</TD><TD width=36%>"+ HttpUtility.HtmlEncode(EducatePlaceCity) + "</TD>";
					lbl_EnPlace.Text +="<TD width=14%>Certificate:</TD><TD>"+ HttpUtility.HtmlEncode(CertificatePerson)+"</TD>";
					lbl_EnPlace.Text +="</TR>";
				}
				if (SpecialtyDesc.Length>0)
				{
					SpecialtyDesc=HttpUtility.HtmlEncode(SpecialtyDesc).Replace("\n","<br>");
					SpecialtyDesc=SpecialtyDesc.Replace(" ","&nbsp;");
					lbl_EnSpecialtyDesc.Text="<TR bgColor=#ffffff>";
					lbl_EnSpecialtyDesc.Text +="<TD width=14%>Description:</TD><TD colSpan=3>"+ SpecialtyDesc+"</TD>";
					lbl_EnSpecialtyDesc.Text +="</TR>";
				}
			}	
		}	
		#endregion
		
		#region 英文简历得 - 工作经验
		/// <summary>
		/// Binds the English work-history list with the "2" form selector.
		/// </summary>
		private void EnWork_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Work(Perid,Resid,"2");
			lit_EnWork.DataSource = MyView;
			lit_EnWork.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one English work row with the English property and size helpers, and the same
		/// emptiness and "0" rules as the Chinese form.
		/// </summary>
		protected void EnWork_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnWorkDate;
				Label lbl_EnCompanyTrade;
				Label lbl_EnCompanyProperty;
				Label lbl_EnCompanyEmployee;
				Label lbl_EnJobDesc;
				Label lbl_EnLeavereason;
				lbl_EnWorkDate=(Label)(e.Item.FindControl("lbl_EnWorkDate"));
				lbl_EnCompanyTrade=(Label)(e.Item.FindControl("lbl_EnCompanyTrade"));
				lbl_EnCompanyProperty=(Label)(e.Item.FindControl("lbl_EnCompanyProperty"));
				lbl_EnCompanyEmployee=(Label)(e.Item.FindControl("lbl_EnCompanyEmployee"));
				lbl_EnJobDesc=(Label)(e.Item.FindControl("lbl_EnJobDesc"));
				lbl_EnLeavereason=(Label)(e.Item.FindControl("lbl_EnLeavereason"));

				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CompanyTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string CompanyProperty=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string CompanyEmployee=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string WorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();	
				string JobDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string LeaveReason=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

				//公司
				lbl_EnWorkDate.Text=BeginYear + "/" + BeginMonth + " - ";
				// The same open-ended rule: EndYear "0" becomes "Present".
				if (EndYear=="0")
					lbl_EnWorkDate.Text+="Present";
				else
					lbl_EnWorkDate.Text+=EndYear + "/" + EndMonth + "";
				if (CompanyTrade!=DBNull.Value.ToString())	
					lbl_EnCompanyTrade.Text=sdal.System_Trade_Read(CompanyTrade,"2");
				if (CompanyProperty!=DBNull.Value.ToString() && CompanyProperty!="0")	
					lbl_EnCompanyProperty.Text=bll.Company_EnProperty(CompanyProperty);	
				if (WorkPlace.Length>0 || (CompanyEmployee!=DBNull.Value.ToString() && CompanyEmployee!="0"))
				{
					lbl_EnCompanyEmployee.Text="<TR bgColor=#ffffff>";
					lbl_EnCompanyEmployee.Text +="<TD width=14%>Company Size:</TD><TD width=36%>"+ bll.Company_EnEmployee(CompanyEmployee)+"</TD>";
					lbl_EnCompanyEmployee.Text +="<TD width=14%>Location:</TD><TD>"+ HttpUtility.HtmlEncode(WorkPlace)+"</TD>";
					lbl_EnCompanyEmployee.Text +="</TR>";
				}
				if (JobDesc.Length>0)
				{
					JobDesc=HttpUtility.HtmlEncode(JobDesc).Replace("\n","<br>");
					JobDesc=JobDesc.Replace(" ","&nbsp;");
					lbl_EnJobDesc.Text="<TR bgColor=#ffffff>";
					lbl_EnJobDesc.Text +="<TD width=14%>Description:</TD><TD colSpan=3>"+ JobDesc+"</TD>";
					lbl_EnJobDesc.Text +="</TR>";
				}
				if (LeaveReason.Length>0)
				{
					lbl_EnLeavereason.Text="<TR bgColor=#ffffff>";
					lbl_EnLeavereason.Text +="<TD width=14%>Reason for Quit:</TD><TD colSpan=3>"+ HttpUtility.HtmlEncode(LeaveReason)+"</TD>";
					lbl_EnLeavereason.Text +="</TR>";
				}
			}
		}
		#endregion

		#region 英文简历得 - 语言能力
		/// <summary>
		/// Binds the English language list with the "2" form selector.
		/// </summary>
		private void EnLanguage_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Language_List(Perid,Resid,"2");
			lit_EnLanguage.DataSource = MyView;
			lit_EnLanguage.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Maps the language and mastery codes through their English lookups.
		/// </summary>
		protected void EnLanguage_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnLanguageName;
				Label lbl_EnMastery;
				lbl_EnLanguageName=(Label)(e.Item.FindControl("lbl_EnLanguageName"));
				lbl_EnMastery=(Label)(e.Item.FindControl("lbl_EnMastery"));

				string LanguageType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string LanguageMastery=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				//语言能力
				lbl_EnLanguageName.Text=sdal.System_Language_Read(LanguageType,"2");
				// The English mastery helper, also reused below for IT skills.
				lbl_EnMastery.Text=bll.Person_EnLanguageMastery(LanguageMastery);
			}
		}
		#endregion
		
		#region 英文简历得 - 培训经历
		/// <summary>
		/// Binds the English training list with the "2" form selector.
		/// </summary>
		private void EnTrain_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Train(Perid,Resid,"2");
			lit_EnTrain.DataSource = MyView;
			lit_EnTrain.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Fills one English training row with the year/month date range and an optional encoded
		/// course description.
		/// </summary>
		protected void EnTrain_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnTrainDate;
				Label lbl_EnTrainDesc;
				lbl_EnTrainDate=(Label)(e.Item.FindControl("lbl_EnTrainDate"));
				lbl_EnTrainDesc=(Label)(e.Item.FindControl("lbl_EnTrainDesc"));


				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CourseDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				//培训经历
				lbl_EnTrainDate.Text=BeginYear + "/" + BeginMonth + " - ";
				if (EndYear=="0")
					lbl_EnTrainDate.Text+="Present";
				else
					lbl_EnTrainDate.Text+=EndYear + "/" + EndMonth + "";
				
				if (CourseDesc.Length>0)
				{
					CourseDesc=HttpUtility.HtmlEncode(CourseDesc).Replace("\n","<br>");
					CourseDesc=CourseDesc.Replace(" ","&nbsp;");
					lbl_EnTrainDesc.Text="<TR bgColor=#ffffff>";
					lbl_EnTrainDesc.Text +="<TD width=14%>Description:</TD><TD colSpan=3>"+ CourseDesc+"</TD>";
					lbl_EnTrainDesc.Text +="</TR>";
				}
			}
		}
		#endregion
		
		#region 英文简历得 - IT技能
		/// <summary>
		/// Binds the English IT-skill list with the "2" form selector.
		/// </summary>
		private void EnItSkill_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView=rdal.Person_Browse_ItSkill(Perid,Resid,"2");
			lit_EnItSkill.DataSource = MyView;
			lit_EnItSkill.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Resolves the English skill name, and maps mastery with the English language-mastery
		/// helper.
		/// </summary>
		protected void EnItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnSkillName;
				Label lbl_EnItMastery;			
				lbl_EnSkillName=(Label)(e.Item.FindControl("lbl_EnSkillName"));
				lbl_EnItMastery=(Label)(e.Item.FindControl("lbl_EnItMastery"));

				string SkillType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string SkillName=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string ItMastery=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				//IT技能
				lbl_EnSkillName.Text=sdal.System_ItSkill_Read(SkillType,SkillName,"2");
				lbl_EnItMastery.Text=bll.Person_EnLanguageMastery(ItMastery);
			}
		}
		#endregion
		
		#region 英文简历得 - 工作业绩
		/// <summary>
		/// Binds the English project list with the "2" form selector.
		/// </summary>
		private void EnItem_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Item(Perid,Resid,"2");
			lit_EnItem.DataSource = MyView;
			lit_EnItem.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// English twin of Item_ItemDataBound. Each optional environment row needs a non-empty
		/// value, and the descriptions are encoded with their line breaks kept.
		/// </summary>
		protected void EnItem_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnItemDate;
				Label lbl_EnSoftware;
				Label lbl_EnHardware;
				Label lbl_EnToolName;
				Label lbl_EnItemDesc;
				Label lbl_EnBurdenDesc;
				lbl_EnItemDate=(Label)(e.Item.FindControl("lbl_EnItemDate"));
				lbl_EnSoftware=(Label)(e.Item.FindControl("lbl_EnSoftware"));
				lbl_EnHardware=(Label)(e.Item.FindControl("lbl_EnHardware"));
				lbl_EnToolName=(Label)(e.Item.FindControl("lbl_EnToolName"));
				lbl_EnItemDesc=(Label)(e.Item.FindControl("lbl_EnItemDesc"));
				lbl_EnBurdenDesc=(Label)(e.Item.FindControl("lbl_EnBurdenDesc"));

				string BeginYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();	
				string BeginMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string EndYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Software=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string Hardware=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string Tool=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string ItemDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();	
				string BurdenDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();	

				//项目
				lbl_EnItemDate.Text=BeginYear + "/" + BeginMonth + " - ";
				if (EndYear=="0")
					lbl_EnItemDate.Text+="Present";
				else
					lbl_EnItemDate.Text+=EndYear + "/" + EndMonth + "";
				if (Software.Length>0)
				{
					lbl_EnSoftware.Text="<TR bgColor=#ffffff>";
					lbl_EnSoftware.Text +="<TD width=14%>Software:</TD><TD width=86%>"+ HttpUtility.HtmlEncode(Software)+"</TD>";
					lbl_EnSoftware.Text +="</TR>";
				}
				if (Hardware.Length>0)
				{
					lbl_EnHardware.Text="<TR bgColor=#ffffff>";
					lbl_EnHardware.Text +="<TD width=14%>Hardware:</TD><TD width=86%>"+ HttpUtility.HtmlEncode(Hardware)+"</TD>";
					lbl_EnHardware.Text +="</TR>";
				}
				if (Tool.Length>0)
				{
					lbl_EnToolName.Text="<TR bgColor=#ffffff>";
					lbl_EnToolName.Text +="<TD width=14%>Tools:</TD><TD width=86%>"+ HttpUtility.HtmlEncode(Tool)+"</TD>";
					lbl_EnToolName.Text +="</TR>";
				}
				if (ItemDesc.Length>0)
				{
					ItemDesc=HttpUtility.HtmlEncode(ItemDesc).Replace("\n","<br>");
					ItemDesc=ItemDesc.Replace(" ","&nbsp;");
					lbl_EnItemDesc.Text=ItemDesc;
				}
				if (BurdenDesc.Length>0)
				{
					BurdenDesc=HttpUtility.HtmlEncode(BurdenDesc).Replace("\n","<br>");
					BurdenDesc=BurdenDesc.Replace(" ","&nbsp;");
					lbl_EnBurdenDesc.Text=BurdenDesc;
				}
			}
		}
		#endregion
		
		#region 英文简历得 - 证书汇总
		/// <summary>
		/// Binds the English certificate list with the "2" form selector.
		/// </summary>
		private void EnCert_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Certificate(Perid,Resid,"2");
			lit_EnCert.DataSource = MyView;
			lit_EnCert.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// The typed certificate name still takes precedence over the lookup. The date is written
		/// as year/month.
		/// </summary>
		protected void EnCert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnObtainDate;
				Label lbl_EnCertName ;
			
				lbl_EnObtainDate=(Label)(e.Item.FindControl("lbl_EnObtainDate"));
				lbl_EnCertName =(Label)(e.Item.FindControl("lbl_EnCertName"));
							
				string ObtainYear=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string ObtainMonth=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string CertType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string CertchildType=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CertName=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				// The empty-string suffix adds nothing, so the result is just "year/month". For
				// example, 2010 and 6 give "2010/6".
				lbl_EnObtainDate.Text=ObtainYear + "/" + ObtainMonth + "";
				if (CertName.Length>0)
					lbl_EnCertName.Text=HttpUtility.HtmlEncode(CertName);
				else
					lbl_EnCertName.Text=sdal.System_Certificate_Read(CertType,CertchildType,"2");
			}			
		}
		#endregion
		
		#region 英文简历得 - 其他
		/// <summary>
		/// Binds the English list of other entries with the "2" form selector.
		/// </summary>
		private void EnAddons_List()
		{
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}
			DataView MyView = rdal.Person_Browse_Addons(Perid,Resid,"2");
			lit_EnAddons.DataSource = MyView;
			lit_EnAddons.DataBind();
			MyView.Dispose();
		}

		/// <summary>
		/// Maps the topic through the English helper and shows the encoded description.
		/// </summary>
		protected void EnAddons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{    
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{ 
				Label lbl_EnTopic;
				Label lbl_EnAddonsDesc ;
				lbl_EnTopic=(Label)(e.Item.FindControl("lbl_EnTopic"));
				lbl_EnAddonsDesc =(Label)(e.Item.FindControl("lbl_EnAddonsDesc"));

				string Topic=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string AddonsDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				lbl_EnTopic.Text=bll.Person_EnAddonsTopic(Topic); 
				
				if (AddonsDesc.Length>0)
				{
					AddonsDesc=HttpUtility.HtmlEncode(AddonsDesc).Replace("\n","<br>");
					AddonsDesc=AddonsDesc.Replace(" ","&nbsp;");
					lbl_EnAddonsDesc.Text=AddonsDesc;
				}
			}
		}
		#endregion
		
		#region 简历动作
		//下载简历
		protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//验证
			string strSql;
			// Runs on a postback from the download button. Perid and Resid are re-parsed from the
			// request with the same "0" defaults, so the redirect and the records below use the
			// values from the page's URL.
			string Perid="0";
			string Resid="0";
			if (Request.Params["Perid"]!=null && bll.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid=bll.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"]!=null && bll.IsNumeric(Request.Params["Resid"].ToString()))
			{
				Resid=bll.ReplaceString(Request.Params["Resid"].ToString());
			}

			// A download needs both the company id and the company username in the session.
			// Otherwise the user is sent to the company login with PrevUrl pointing back at this
			// resume.
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("../../Company/Login.aspx?PrevUrl="+ Request.CurrentExecutionFilePath.ToString() + "?Perid=" + Perid + "&Resid="+Resid);
				return;
			}

			string vComid=Session["Comid"].ToString();
			string vUsername=Session["comUsername"].ToString();
			// Single quotes are doubled because the username is placed inside a quoted T-SQL
			// literal below. For example, O'Brien becomes O''Brien.
			string sqlUsername=vUsername.Replace("'","''");
			
			//取得下载份数
			string errText;
			strSql="Select ResumeNum From [bst_Company_Account] Where Comid=" + vComid + " And Username='"+sqlUsername+"'";
			SqlDataReader reader = dal.ReaderRow(strSql);
			// When no account row matches this company and username, the quota check is skipped
			// and the code goes straight to recording the download.
			if (reader!=null)
			{
				// A quota of zero or less stops the request with a browser alert and a step back
				// in history, so nothing is recorded or charged.
				if (Convert.ToInt32(reader["ResumeNum"].ToString())<=0)
				{
					errText="<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>";						
					Response.Write(errText);
					Response.End();
				}			
				reader.Close();
			}

			//插入下载简历表
			strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + vComid +" And Perid=" + Perid + " And Resid="+Resid;
			// The quota is charged once per company and resume. A repeat download only increases
			// Clicks and updates UpdateDate on the existing record.
			if (dal.ReaderFlag(strSql))
			{
				strSql = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + vComid +" And Perid=" + Perid + " And Resid="+Resid;
				dal.UpdateData(strSql);
			}
			else
			{
				// A first download adds the download record before the quota is reduced, so the
				// next page load finds Downloaded "1" and shows the contacts.
				cdal.Company_ResumeDownload_Add(vComid,vUsername,Perid,Resid,"0");

				// The ResumeNum>0 condition stops this statement from taking the quota below zero.
				// For example, 3 becomes 2 after the first download of a resume, and stays 2 when
				// that resume is downloaded again.
				strSql="Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + vComid +" And Username='"+sqlUsername+"' And ResumeNum>0";
				dal.UpdateData(strSql);
			}
			
			//转回简历查看
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+ "?Perid=" + Perid + "&Resid="+Resid);
			// The redirect to this page with the same Perid and Resid is a fresh GET, so Page_Load
			// rebinds everything and the viewer-panel logic now finds the download record.
			return;
		}
		#endregion
	}	
}
