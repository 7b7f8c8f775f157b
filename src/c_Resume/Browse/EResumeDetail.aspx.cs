/*
 * Renders the English version of one person's resume on a sub-site and decides how much of it the
 * visitor may see. The Perid and Resid request values choose the resume. On the first load,
 * Page_Load reads the sub-site header, hides every section panel and calls PageInit. PageInit
 * reads the resume's section switches and template colours, binds the basic-information list, and
 * then binds only the sections whose switch is 1. The ItemDataBound handlers turn each row's
 * positional columns into label text, HTML-encoding free text and building table rows as markup.
 * The basic-row handler also picks one of four view panels from session values and the download
 * tables, and img_Download_Click records a download, spends a credit and reloads the page.
 */
namespace DranoVio.c_Resume.Browse
{
	using System;
	using System.Data;
    using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	/// Each helper and handler reads Perid and Resid from the request again rather than sharing
	/// them, so each one falls back to "0" on its own when a value is missing or fails IsNumeric.
	/// </summary>
	public class EResumeDetail : System.Web.UI.Page
	{
		/// <summary>
		/// Sub-site header values filled by PageSubInfo; they stay null when the header reader
		/// returns no row.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_WebUrl;
		/// <summary>
		/// Name of the resume owner, taken from the EnRealName column once PageInit finds the
		/// resume row.
		/// </summary>
		public string pub_RealName;
		/// <summary>
		/// Holds the request's Resid, but only after PageInit has found a matching resume row.
		/// </summary>
		public string pub_Resid;
		public string pub_LogoUrl;
		/// <summary>
		/// The template id and the four colours below come from the bst_Person_Template row named
		/// by the resume's TemplateID, or from the fixed fallback set in PageInit.
		/// </summary>
		public string pub_Templateid;
		public string pub_BackColor;
		public string pub_Border;
		public string pub_ModlueColor;
		public string pub_ModlueFontColor;
		/// <summary>
		/// One DataList per resume section; each is bound by its own Init method, and its
		/// ItemDataBound handler formats the rows.
		/// </summary>
		protected DataList lit_EnResumeBasic;
		protected DataList lit_EnEducate;
		protected DataList lit_EnWork;
		protected DataList lit_EnLanguage;
		protected DataList lit_EnTrain;
		protected DataList lit_EnItSkill;
		protected DataList lit_EnItem;
		protected DataList lit_EnCert;
		protected DataList lit_EnAddons;
		/// <summary>
		/// These labels sit outside the DataLists, yet EnResumeBasic_ItemDataBound fills them; the
		/// home page, postcode and address labels are appended with +=, so text from more than one
		/// bound item would pile up.
		/// </summary>
		protected Label lbl_EnAppraise;
		protected Label lbl_EnSkillDesc;
		/// <summary>
		/// Section panels: Page_Load hides all of them on the first load, and PageInit shows each
		/// one whose switch column reads "1".
		/// </summary>
		protected Panel pan_EnAppraise;
		protected Panel pan_EnEducate;
		protected Panel pan_EnWork;
		protected Panel pan_EnLanguage;
		protected Panel pan_EnSkill;
		protected Panel pan_EnTrain;
		protected Panel pan_EnItSkill;
		protected Panel pan_EnItem;
		protected Panel pan_EnCert;
		protected Panel pan_EnAddons;
		protected Label lbl_EnWorkObject;
		protected Label lbl_EnContact1;
		protected Label lbl_EnContact2;
		protected Label lbl_EnContact3;
		protected Label lbl_EnEmail;
		protected Label lbl_EnHomePage;
		protected Label lbl_EnPostCode;
		protected Label lbl_EnAddress;
		/// <summary>
		/// Once the basic row is bound, exactly one of these four panels is visible: the login
		/// prompt, the download offer, the contact details, or the panel used when no download is
		/// possible.
		/// </summary>
		protected Panel pan_ViewContact;
		protected Panel pan_ViewLogin;
		protected Panel pan_ViewDownload;
		protected Panel pan_ViewLost;
		protected ImageButton img_Download;
		/// <summary>
		/// Helper instances for request checks, SQL access, lookup text and resume and company
		/// data; a new set is built for each page request.
		/// </summary>
		Publics ePub = new Publics();
		Database eData = new Database();
		Systems eSys = new Systems();
		ResumeDB eResume = new ResumeDB();
		CompanyDB eCompany = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a Subid in the session the visitor is sent to the site index. On a postback
            // the first-load work below is skipped, because img_Download_Click redirects back here
            // and the page then loads fresh.
            if (Session["Subid"] == null) { Response.Redirect("../../Index.aspx"); return; }
            pub_Subid = Session["Subid"].ToString();

            if (!Page.IsPostBack)
            {
                // PageSubInfo can end the response when the sub-site is closed, so it runs before
                // any resume work.
                PageSubInfo();
                // All sections start hidden, so PageInit only has to switch on the ones this
                // resume has enabled.
                pan_EnAppraise.Visible = false;
                pan_EnEducate.Visible = false;
                pan_EnWork.Visible = false;
                pan_EnLanguage.Visible = false;
                pan_EnSkill.Visible = false;
                pan_EnTrain.Visible = false;
                pan_EnItSkill.Visible = false;
                pan_EnItem.Visible = false;
                pan_EnCert.Visible = false;
                pan_EnAddons.Visible = false;

                PageInit();
            }
		}

		/// <summary>
		/// 载入子站公共信息
		/// </summary>
		private void PageSubInfo()
		{
			// The reader is read once; if there is no row, the header fields stay null and only
			// the reader is closed.
			SqlDataReader dr = eSys.System_Parameter_SubHeader(pub_Subid);
			if (dr.Read())
			{
				// WebState is compared with the text "False". For a closed site, CloseInfo becomes
				// the whole response, and Response.End stops the request before the header fields
				// are assigned.
				if (dr["WebState"].ToString()=="False") 
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebUrl=dr["WebUrl"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				pub_LogoUrl=dr["LogoUrl"].ToString();
			}
			dr.Close();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaches Page_Load to the Load event during Init, which runs before the page raises
		/// Load.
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
		#endregion

		/// <summary>
		/// Parses Perid and Resid, reads the resume header row, picks the template colours, binds
		/// the basic block and then each enabled section. An id keeps "0" unless its request value
		/// passes IsNumeric; ReplaceString is then applied to it.
		/// </summary>
		private void PageInit()
		{
			string sqlstr;
			string sPerid = "0";
			string sResid = "0";

			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// A row qualifies only when EnResume is 1. A resume whose English version is switched
			// off, or a Perid/Resid pair with no row, leads to the error redirect below.
			sqlstr="Select EnRealName,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID "
				+ "From [bsv_Person_Browse_EnResume] "
				+ "Where EnResume=1 And Perid=" + sPerid.ToString() + " And Resid=" + sResid.ToString();
			// Columns are read without calling Read, so the code expects ReaderRow to return a
			// reader already on its first row, or null when nothing matched.
			SqlDataReader dr=eData.ReaderRow(sqlstr);
			if (dr!=null)
			{
				pub_Resid=sResid.ToString();
				pub_RealName=dr["EnRealName"].ToString();

				// The template lookup uses the TemplateID column of the same resume row.
				sqlstr="Select * From [bst_Person_Template] Where Tid=" + dr["TemplateID"].ToString();
				SqlDataReader dr_sty=eData.ReaderRow(sqlstr);
				if (dr_sty!=null)
				{
					pub_Templateid=dr_sty["Tid"].ToString();
					pub_BackColor=dr_sty["BackColor"].ToString();
					pub_Border=dr_sty["Border"].ToString();
					pub_ModlueColor=dr_sty["ModlueColor"].ToString();
					pub_ModlueFontColor=dr_sty["ModlueFontColor"].ToString();
					dr_sty.Close();
				}
				else
				{
                    // Fallback template id and colours used when no template row matches.
                    pub_Templateid = "1";
					pub_BackColor="#226995";
					pub_Border="#134A71";
					pub_ModlueColor="#226995";
					pub_ModlueFontColor="#1F6087";
				}

				// The basic block is bound before the switches are checked. Its ItemDataBound
				// handler fills the appraisal and skill-description labels, so pan_EnAppraise and
				// pan_EnSkill are only made visible below and need no binding of their own.
				this.ResumeInit();

				if (dr["EnStateAppraise"].ToString()=="1") pan_EnAppraise.Visible=true;
				if (dr["EnStateEducate"].ToString()=="1") 
				{
					pan_EnEducate.Visible=true;
					this.EnEducateInit();
				}
				if (dr["EnStateWork"].ToString()=="1") 
				{
					pan_EnWork.Visible=true;
					this.EnWorkInit();
				}
				if (dr["EnStateLanguage"].ToString()=="1") 
				{
					pan_EnLanguage.Visible=true;
					this.EnLanguageInit();
				}
				// The skill panel needs both its state switch and EnSkillKeep to be "1".
				if (dr["EnStateSkill"].ToString()=="1" && dr["EnSkillKeep"].ToString()=="1") pan_EnSkill.Visible=true;
				if (dr["EnStateTrain"].ToString()=="1") 
				{
					pan_EnTrain.Visible=true;
					this.EnTrainInit();
				}
				if (dr["EnStateIt"].ToString()=="1") 
				{
					pan_EnItSkill.Visible=true;
					this.EnItSkillInit();
				}
				if (dr["EnStateItem"].ToString()=="1") 
				{
					pan_EnItem.Visible=true;
					this.EnItemInit();
				}
				if (dr["EnStateCert"].ToString()=="1") 
				{
					pan_EnCert.Visible=true;
					this.EnCertificateInit();
				}
				if (dr["EnStateAddons"].ToString()=="1") 
				{
					pan_EnAddons.Visible=true;
					this.EnAddonsInit();
				}

				// The resume reader is closed only after every switch column has been read.
				dr.Close();
			}
			else
			{
				// With no resume row, the visitor goes to the shared error page with Param=1001,
				// and Response.End stops the request.
				Response.Redirect("../../c_Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}
		}

		#region 简历基本信息
		/// <summary>
		/// Binds the one-resume DataView from Person_Browse_EResumeDetail to lit_EnResumeBasic.
		/// DataBind builds the items during the call, so the view can be disposed straight
		/// afterwards.
		/// </summary>
		private void ResumeInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			DataView dv=eResume.Person_Browse_EResumeDetail(sPerid,sResid);
			lit_EnResumeBasic.DataSource=dv;
			lit_EnResumeBasic.DataBind();
			dv.Dispose();
		}
		/// <summary>
		/// Formats one basic-information row and sets the page-level labels and view panels.
		/// Columns are read by position from Row.ItemArray, so the column order returned by
		/// Person_Browse_EResumeDetail must match these indexes (0 Resid, 1 Perid, 55 photo file,
		/// 56 photo switch, 61 wish switch). Header, footer and separator items fail the item-type
		/// test and are skipped.
		/// </summary>
		protected void EnResumeBasic_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			string sqlstr;
			string sComid;
			// Access flags held as "0"/"1" strings. Keep is set when this company already has a
			// download record, down when the company account can still download, and space when
			// the session Perid equals this row's Perid.
			string sKeepFlag="0";
			string sDownFlag="0";
			string sSpaceFlag="0";

			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				
				Label lbl_EnResumeSign=(Label)e.Item.FindControl("lbl_EnResumeSign");
				Label lbl_EnSex=(Label)e.Item.FindControl("lbl_EnSex");
				Label lbl_EnMarriage=(Label)e.Item.FindControl("lbl_EnMarriage");
				Label lbl_EnNation=(Label)e.Item.FindControl("lbl_EnNation");
				Label lbl_EnWorkPlace=(Label)e.Item.FindControl("lbl_EnWorkPlace");
				Label lbl_EnHomePlace=(Label)e.Item.FindControl("lbl_EnHomePlace");
				Label lbl_EnDegree=(Label)e.Item.FindControl("lbl_EnDegree");
				Label lbl_EnPolity=(Label)e.Item.FindControl("lbl_EnPolity");
				Label lbl_EnGraduate=(Label)e.Item.FindControl("lbl_EnGraduate");
				Label lbl_EnPhoto=(Label)e.Item.FindControl("lbl_EnPhoto");

				string sPerid=((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string sResid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string sSex=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sMarriage=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sNation=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string sWorkProvince=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string sWorkCity=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string sHomeProvince=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string sHomeCity=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string sDegree=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string sGraduate=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string sPolity=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string sPhoto=((DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
				string sIsPhoto=((DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

				lbl_EnSex.Text=ePub.Person_EnSex(sSex);
				lbl_EnMarriage.Text=ePub.Person_EnMarriage(sMarriage);
				lbl_EnNation.Text=eSys.System_Nation_Read(sNation,"2");
				lbl_EnWorkPlace.Text=eSys.System_Place_Read(sWorkProvince,sWorkCity,"2");
				lbl_EnHomePlace.Text=eSys.System_Place_Read(sHomeProvince,sHomeCity,"2");
				lbl_EnDegree.Text=eSys.System_Degree_Read(sDegree,"2");
				// An empty graduate value leaves the label untouched.
				if (sGraduate.Length > 0)
					lbl_EnGraduate.Text = HttpUtility.HtmlEncode(sGraduate);
				lbl_EnPolity.Text=ePub.Person_EnPolity(sPolity);

				// The uploaded photo is used only when the switch column is "1" and a file name
				// exists. Otherwise the default image is shown; both are drawn at 100 by 120.
				if ( sIsPhoto=="1" && sPhoto.Length>0)
					lbl_EnPhoto.Text = "<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(sPhoto.ToString()) + "\" width=100 height=120>";
				else	
					lbl_EnPhoto.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

				
				Panel pan_EnWish=(Panel)e.Item.FindControl("pan_EnWish");
				Label lbl_EnCurrentTrade=(Label)e.Item.FindControl("lbl_EnCurrentTrade");
				Label lbl_EnCurrentJob=(Label)e.Item.FindControl("lbl_EnCurrentJob");
				Label lbl_EnCurrentJobLevel=(Label)e.Item.FindControl("lbl_EnCurrentJobLevel");
				Label lbl_EnWorkYears=(Label)e.Item.FindControl("lbl_EnWorkYears");
				Label lbl_EnCurrentPay=(Label)e.Item.FindControl("lbl_EnCurrentPay");
				Label lbl_EnAbroad=(Label)e.Item.FindControl("lbl_EnAbroad");
				Label lbl_EnWishJobProperty=(Label)e.Item.FindControl("lbl_EnWishJobProperty");
				Label lbl_EnWishTrade=(Label)e.Item.FindControl("lbl_EnWishTrade");
				Label lbl_EnWishJob=(Label)e.Item.FindControl("lbl_EnWishJob");
				Label lbl_EnWishWorkPlace=(Label)e.Item.FindControl("lbl_EnWishWorkPlace");
				Label lbl_EnWishPay=(Label)e.Item.FindControl("lbl_EnWishPay");
				Label lbl_EnOnJobDate=(Label)e.Item.FindControl("lbl_EnOnJobDate");
				Label lbl_EnRequire=(Label)e.Item.FindControl("lbl_EnRequire");

				string sCurrentTrade=((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
				string sCurrentJobClassId=((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string sCurrentJobClassType=((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string sCurrentJobLevel=((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string sWorkYears=((DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
				string sCurrentPayType=((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string sCurrentPay=((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
				string sCurrentPayCurrency=((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string sAbroad=((DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string sJobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
				string sWishTrade=((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string sWishJob=((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string sWishWorkProvince=((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string sWishPayType=((DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				string sWishPay=((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				string sWishPayCurrency=((DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
				string sWishInterview=((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
				string sWishOnJobDateType=((DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				string sWishOnJobDate=((DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				string sRequire=((DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
				string sIsWish=((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

				// The wish panel is hidden unless the wish switch column reads exactly "1".
				pan_EnWish.Visible=false;
				if (sIsWish == "1") pan_EnWish.Visible=true;

				lbl_EnCurrentTrade.Text=eSys.System_Trade_Read(sCurrentTrade,"2");
				lbl_EnCurrentJob.Text=eSys.System_JobType_Read(sCurrentJobClassId,sCurrentJobClassType,"2");
				lbl_EnCurrentJobLevel.Text=ePub.Person_EnCurrentJobLevel(sCurrentJobLevel);
				lbl_EnWorkYears.Text=ePub.Public_EnWorkYears(sWorkYears);
				// Current pay is shown only when an amount exists. It is built as type text, then
				// the raw amount, then currency text.
				if (sCurrentPay.Length > 0)
					lbl_EnCurrentPay.Text=ePub.Public_EnPayType(sCurrentPayType) + sCurrentPay + ePub.Public_EnPayCurrency(sCurrentPayCurrency);
				lbl_EnAbroad.Text=ePub.Person_EnAbroad(sAbroad);
				lbl_EnWishJobProperty.Text=ePub.Public_EnJobProperty(sJobProperty);

				// DBNull.Value.ToString() is the empty string, so this test skips an empty or null
				// list. The list is split on the pipe character (char 124), and the loop stops one
				// short of the array length, so the piece after the last pipe is never looked up.
				// For example, "3|7|" splits into "3", "7" and "", and only 3 and 7 are read.
				// Lookups that return empty text add nothing; the others are joined with <br>.
				if (sWishTrade!=System.DBNull.Value.ToString())
				{
					string[] sWishTrades=sWishTrade.Split(((char)124));
					for (int i=0;i<sWishTrades.Length - 1;i++)
					{
						string sTrade="";
						sTrade=eSys.System_Trade_Read(sWishTrades[i].ToString(),"2");
						if (sTrade != "") lbl_EnWishTrade.Text+=sTrade + "<br>";
					}
				}
				if (sWishJob!=System.DBNull.Value.ToString())
				{
					// Each wished-job entry is an id-type pair split on the hyphen (char 45) and
					// passed to System_JobType_Read; the same stop-one-short loop applies.
					string[] sWishJobs=sWishJob.Split(((char)124));
					for (int j=0;j<sWishJobs.Length - 1;j++)
					{
						string[] sArray = sWishJobs[j].Split(((char)45));
						string str_job="";
						str_job=eSys.System_JobType_Read(sArray[0].ToString(),sArray[1].ToString(),"2");
						if (str_job != "") lbl_EnWishJob.Text+=str_job + "<br>";
					}
				}
				if (sWishWorkProvince!=System.DBNull.Value.ToString())
				{
					// Province-city pairs use the same pipe and hyphen format. Each place found is
					// prefixed with the separator 、, and the Substring(1) after the loop drops the
					// first one, so places A and B build "、A、B", which becomes "A、B".
					string[] sWishWorkProvinces=sWishWorkProvince.Split(((char)124));
					for (int k=0;k<sWishWorkProvinces.Length - 1;k++)
					{
						string[] sArray = sWishWorkProvinces[k].Split(((char)45));
						string str_place="";
						str_place=eSys.System_Place_Read(sArray[0].ToString(),sArray[1].ToString(),"2");
						if (str_place != "") lbl_EnWishWorkPlace.Text+=("、" + str_place);
					}
					if (lbl_EnWishWorkPlace.Text.Length > 0) lbl_EnWishWorkPlace.Text = lbl_EnWishWorkPlace.Text.Substring(1).ToString();
				}

				// Wished pay follows the same type-amount-currency pattern. A wish-interview
				// switch of "1" then appends " Interview", so the label can read just " Interview"
				// when no amount exists.
				if (sWishPay.Length > 0)
					lbl_EnWishPay.Text = ePub.Public_EnPayType(sWishPayType) + sWishPay + ePub.Public_EnPayCurrency(sWishPayCurrency);
				if (sWishInterview == "1") 
					lbl_EnWishPay.Text+=" Interview";
				// A non-zero on-job date type is turned into fixed text; type "0" shows the stored
				// date text instead, HTML-encoded.
				if (sWishOnJobDateType != "0")
					lbl_EnOnJobDate.Text = ePub.Person_EnOnDateType(sWishOnJobDateType);
				else
					lbl_EnOnJobDate.Text = HttpUtility.HtmlEncode(sWishOnJobDate);

				if (sRequire.Length > 0)
				{
					// Text is HTML-encoded before the newline and space replacements so that only
					// the inserted <br> and &nbsp; stay as markup. Reversing the order would
					// encode them too.
					sRequire=HttpUtility.HtmlEncode(sRequire);
					sRequire=sRequire.Replace("\n","<br>");
					sRequire=sRequire.Replace(" ","&nbsp;");
					// The requirement row is written as raw table markup into the label, followed
					// by a one-pixel grey divider row spanning four cells.
					lbl_EnRequire.Text="<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + sRequire + "</td></tr>";
					lbl_EnRequire.Text+="<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}

				//简历副标题
				lbl_EnResumeSign.Text = "";
				// Each non-empty part is appended as " | " plus its text, and the three-character
				// prefix is cut off at the end. Trade T and degree D give " | T | D", which
				// becomes "T | D"; with no parts the text stays empty, because the cut needs more
				// than 3 characters.
				if (lbl_EnCurrentTrade.Text.Length > 0) 
					lbl_EnResumeSign.Text= lbl_EnResumeSign.Text + " | " + lbl_EnCurrentTrade.Text.ToString();
				if (lbl_EnWorkYears.Text.Length > 0) 
					lbl_EnResumeSign.Text= lbl_EnResumeSign.Text + " | " + lbl_EnWorkYears.Text.ToString();
				if (lbl_EnDegree.Text.Length > 0) 
					lbl_EnResumeSign.Text= lbl_EnResumeSign.Text + " | " + lbl_EnDegree.Text.ToString();
				if (lbl_EnWorkPlace.Text.Length > 0) 
					lbl_EnResumeSign.Text= lbl_EnResumeSign.Text + " | " + lbl_EnWorkPlace.Text.ToString();
				if (lbl_EnResumeSign.Text.Length>3)
					lbl_EnResumeSign.Text=lbl_EnResumeSign.Text.Substring(3);

				//特长与自评
				string sAppraise=((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				string sObject=((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				// Appraisal, objective and skill text follow the same encode-then-replace order as
				// the requirement text, turning newlines into <br> and spaces into &nbsp;.
				if (sAppraise.Length > 0)
				{
					sAppraise = HttpUtility.HtmlEncode(sAppraise);
					sAppraise = sAppraise.Replace("\n","<br>");
					sAppraise = sAppraise.Replace(" ","&nbsp;");
					lbl_EnAppraise.Text=sAppraise;
				}

				//职业意向
				if (sObject.Length > 0)
				{
					sObject=HttpUtility.HtmlEncode(sObject);
					sObject=sObject.Replace("\n","<br>");
					sObject=sObject.Replace(" ","&nbsp;");
					// The objective row and its divider are produced only when objective text
					// exists; otherwise the label keeps its default.
					lbl_EnWorkObject.Text="<TR vAlign=top>";
					lbl_EnWorkObject.Text+="<TD style=PADDING-LEFT: 5px>Objective:</TD><TD>" + sObject + "</TD>";
					lbl_EnWorkObject.Text+="</TR>";
					lbl_EnWorkObject.Text+="<TR>";
					lbl_EnWorkObject.Text+="<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_EnWorkObject.Text+="</TR>";
				}

				//技能描述
				string sSkillDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				if (sSkillDesc.Length > 0)
				{
					sSkillDesc = HttpUtility.HtmlEncode(sSkillDesc);
					sSkillDesc = sSkillDesc.Replace("\n","<br>");
					sSkillDesc = sSkillDesc.Replace(" ","&nbsp;");
					lbl_EnSkillDesc.Text=sSkillDesc;
				}


				//联系方式
				string sEmail=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string sContactwayFirst=((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				string sContactwaySecond=((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string sContactwayThird=((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string sContactTypeFirst=((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				string sContactTypeSecond=((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				string sContactTypeThird=((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				string sPostCode=((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				string sAddress=((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
				string sHomePage=((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();

				// The e-mail is attribute-encoded in the mailto address and HTML-encoded in the
				// link text. It is written even when empty.
				lbl_EnEmail.Text="<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(sEmail) + "\">" + HttpUtility.HtmlEncode(sEmail) + "</a>";
				// Each of the three contact slots renders a two-cell row and a grey divider only
				// when both its type and its value are present. The type caption from
				// System_Contactway_Read is inserted as returned, without encoding.
				if (sContactTypeFirst!=System.DBNull.Value.ToString() && sContactwayFirst.Length > 0)
				{
					string sContactInfo= eSys.System_Contactway_Read(sContactTypeFirst,"2");
					lbl_EnContact1.Text="<tr>";
					lbl_EnContact1.Text+="<td width=14% style=PADDING-LEFT:5px>" + sContactInfo + ":</td>";
					lbl_EnContact1.Text+="<td width=86%>" + HttpUtility.HtmlEncode(sContactwayFirst) + "</td>";
					lbl_EnContact1.Text+="</tr>";
					lbl_EnContact1.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (sContactTypeSecond!=System.DBNull.Value.ToString() && sContactwaySecond.Length > 0)
				{
					string sContactInfo= eSys.System_Contactway_Read(sContactTypeSecond,"2");
					lbl_EnContact2.Text="<tr>";
					lbl_EnContact2.Text+="<td width=14% style=PADDING-LEFT:5px>" + sContactInfo + ":</td>";
					lbl_EnContact2.Text+="<td width=86%>" + HttpUtility.HtmlEncode(sContactwaySecond) + "</td>";
					lbl_EnContact2.Text+="</tr>";
					lbl_EnContact2.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (sContactTypeThird!=System.DBNull.Value.ToString() && sContactwayThird.Length > 0)
				{
					string sContactInfo= eSys.System_Contactway_Read(sContactTypeThird,"2");
					lbl_EnContact3.Text="<tr>";
					lbl_EnContact3.Text+="<td width=14% style=PADDING-LEFT:5px>" + sContactInfo + ":</td>";
					lbl_EnContact3.Text+="<td width=86%>" + HttpUtility.HtmlEncode(sContactwayThird) + "</td>";
					lbl_EnContact3.Text+="</tr>";
					lbl_EnContact3.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if (sHomePage.Length > 0)
				{
					// The home page row opens with its caption cell here; the cell added below
					// depends on the scheme test.
					lbl_EnHomePage.Text+="<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
					Uri uHomePage;
					// Absolute http and https addresses, and values without a colon (which cannot
					// carry a scheme), become a link that opens in a new window; any other value is
					// shown as plain text.
					if (sHomePage.IndexOf(':') >= 0 && !(Uri.TryCreate(sHomePage, UriKind.Absolute, out uHomePage) && (uHomePage.Scheme == Uri.UriSchemeHttp || uHomePage.Scheme == Uri.UriSchemeHttps)))
						lbl_EnHomePage.Text+="<td width=86%>" + HttpUtility.HtmlEncode(sHomePage) + "</td>";
					else
						lbl_EnHomePage.Text+="<td width=86%><a href=\"" + HttpUtility.HtmlAttributeEncode(sHomePage) + "\" target=_blank>" + HttpUtility.HtmlEncode(sHomePage) + "</a></td>";
					lbl_EnHomePage.Text+="</tr>";
					lbl_EnHomePage.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The postcode is trimmed both for the empty test and for display, so a value of
				// only spaces produces no row.
				if (sPostCode.Trim().Length > 0)
				{
					lbl_EnPostCode.Text+="<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
					lbl_EnPostCode.Text+="<td width=86%>" + HttpUtility.HtmlEncode(sPostCode.Trim().ToString()) + "</td>";
					lbl_EnPostCode.Text+="</tr>";
					lbl_EnPostCode.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The address row is added whenever the address text is non-empty, with the text
				// HTML-encoded.
				if (sAddress.Length > 0)
				{
					lbl_EnAddress.Text+="<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
					lbl_EnAddress.Text+="<td width=86%>" + HttpUtility.HtmlEncode(sAddress) + "</td>";
					lbl_EnAddress.Text+="</tr>";
					lbl_EnAddress.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}

				
				// Resetting the flags for each item makes every bound row start with no access.
				sComid="0";
				sSpaceFlag="0";
				sKeepFlag="0";
				sDownFlag="0";

				//当前企业ID
				if (Session["Comid"] != null) 
					sComid = Session["Comid"].ToString();
				
				//此用户为该简历本人
				if (Session["Perid"] != null && sPerid == Session["Perid"].ToString()) 
				{
					// Ownership compares the session Perid with column 1 of this row as strings.
					sSpaceFlag = "1";
				}

				//该企业是否已保存过该简历
				sqlstr="Select Mid From [bst_Company_ResumeDownload] Where Comid=" + sComid + " And Perid=" + sPerid + " And Resid=" + sResid;
				// Without a company session, sComid stays "0", so the lookup runs for company 0.
				// ReaderFlag's result alone decides the keep flag.
				if (eData.ReaderFlag(sqlstr)) 
				{
					sKeepFlag = "1";
				}

				//是否还有当前企业是否还有下载次数
				sqlstr="Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + sComid;
				// ReaderRows needs an explicit Read; with no account row the down flag stays "0".
				// Downloads are possible only when ResumeNum is above zero and the current time
				// falls between BeginDate and EndDate, both inclusive.
				SqlDataReader dr=eData.ReaderRows(sqlstr);
				if (dr.Read())
				{
					string sResumeNum=dr["ResumeNum"].ToString();
					string sBeginDate=dr["BeginDate"].ToString();
					string sEndDate=dr["EndDate"].ToString();
					// Example: ResumeNum 3 with the current time inside the window sets the flag;
					// ResumeNum 0, or an EndDate already passed, leaves it at "0".
					if (Convert.ToInt32(sResumeNum) > 0 && Convert.ToDateTime(sBeginDate) <= DateTime.Now && Convert.ToDateTime(sEndDate) >= DateTime.Now)
					{
						sDownFlag = "1";
					}
				}
				dr.Close();
				
				//是否企业已登录
				if (Session["Comid"] == null && Session["SuperName"] == null && sSpaceFlag == "0") 
				{
					// A visitor who is not a company, not a super user and not the owner sees only
					// the login panel.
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
					// Contact details show for a company that already holds the resume, for a
					// super user, or for the owner. A company that holds the resume also has
					// Clicks and UpdateDate bumped on every view. Otherwise a company with credit
					// sees the download panel, and any other visitor sees the no-download panel.
					if (sKeepFlag == "1" || Session["SuperName"] != null || sSpaceFlag == "1")
					{
						pan_ViewContact.Visible=true;
						if (sKeepFlag == "1")
						{
							sqlstr="Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + sComid + " And Perid=" + sPerid + " And Resid=" + sResid;
							eData.UpdateData(sqlstr);
						}	
					}	
					else if (sDownFlag == "1")
						pan_ViewDownload.Visible=true;
					else
						pan_ViewLost.Visible=true;
				}
			}
		}
		#endregion

		#region 教育经历
		/// <summary>
		/// Parses the ids the same way as PageInit and binds the education rows from
		/// Person_Browse_Educate, passing "2" like every section loader here.
		/// </summary>
		private void EnEducateInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			DataView dv=eResume.Person_Browse_Educate(sPerid,sResid,"2");
			lit_EnEducate.DataSource=dv;
			lit_EnEducate.DataBind();
			dv.Dispose();
		}
		protected void EnEducate_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnEducateDate=(Label)e.Item.FindControl("lbl_EnEducateDate");
				Label lbl_EnEducateDegree=(Label)e.Item.FindControl("lbl_EnEducateDegree");
				Label lbl_EnPlace=(Label)e.Item.FindControl("lbl_EnPlace");
				Label lbl_EnSpecialtyDesc=(Label)e.Item.FindControl("lbl_EnSpecialtyDesc");

				// Columns 3 to 6 hold the begin year, begin month, end year and end month. An end
				// year of "0" prints "Present", so an open period reads "year/month - Present".
				string sBeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sBeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sEndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sEndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sDegree=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string sSchool=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string sCertificate=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string sDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();


				//起始年月
				lbl_EnEducateDate.Text=sBeginYear + "/" + sBeginMonth + " - ";

				//结束年月
				if (sEndYear == "0")
					lbl_EnEducateDate.Text+="Present";
				else
					lbl_EnEducateDate.Text+=sEndYear + "/" + sEndMonth + "";

				//最高学历
				lbl_EnEducateDegree.Text=eSys.System_Degree_Read(sDegree,"2");

				//学校与学位
				if (sSchool.Length > 0 || sCertificate.Length > 0)
				{
					// This row is emitted when either the school or the certificate exists; the
					// missing one renders as an empty encoded cell.
					lbl_EnPlace.Text="<TR bgColor=#ffffff>";
					lbl_EnPlace.Text+="<TD width=14%>City:</TD><TD width=36%>" + HttpUtility.HtmlEncode(sSchool) + "</TD>";
					lbl_EnPlace.Text+="<TD width=14%>Certificate:</TD><TD>" + HttpUtility.HtmlEncode(sCertificate) + "</TD>";
					lbl_EnPlace.Text+="</TR>";
				}

				//所学专业
				if (sDesc.Length > 0)
				{
					// Description text is encoded first and then converted, so only the inserted
					// <br> and &nbsp; act as markup.
					sDesc=HttpUtility.HtmlEncode(sDesc);
					sDesc=sDesc.Replace("\n","<br>");
					sDesc=sDesc.Replace(" ","&nbsp;");
					lbl_EnSpecialtyDesc.Text="<TR bgColor=#ffffff>";
					lbl_EnSpecialtyDesc.Text+="<TD width=14%>Description:</TD><TD colSpan=3>" + sDesc + "</TD>";
					lbl_EnSpecialtyDesc.Text+="</TR>";
				}
			}
		}
		#endregion

		#region 工作经历
		/// <summary>
		/// Binds the work-history rows from Person_Browse_Work with the same id parsing.
		/// </summary>
		private void EnWorkInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			DataView dv=eResume.Person_Browse_Work(sPerid,sResid,"2");
			lit_EnWork.DataSource=dv;
			lit_EnWork.DataBind();
			dv.Dispose();
		}
		protected void EnWork_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnWorkDate=(Label)e.Item.FindControl("lbl_EnWorkDate");
				Label lbl_EnCompanyTrade=(Label)e.Item.FindControl("lbl_EnCompanyTrade");
				Label lbl_EnCompanyProperty=(Label)e.Item.FindControl("lbl_EnCompanyProperty");
				Label lbl_EnCompanyEmployee=(Label)e.Item.FindControl("lbl_EnCompanyEmployee");
				Label lbl_EnJobDesc=(Label)e.Item.FindControl("lbl_EnJobDesc");
				Label lbl_EnLeavereason=(Label)e.Item.FindControl("lbl_EnLeavereason");

				// Dates follow the education rule: an end year of "0" prints "Present". Trade and
				// company type are looked up only for non-empty values, and a company type of "0"
				// is skipped too.
				string sBeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sBeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sEndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sEndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sTradeId=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string sProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string sEmployee=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string sLocation=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string sPositionDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string sLeaveReason=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();


				//起始年月
				lbl_EnWorkDate.Text=sBeginYear + "/" + sBeginMonth + " - ";

				//结束年月
				if (sEndYear == "0")
					lbl_EnWorkDate.Text+="Present";
				else
					lbl_EnWorkDate.Text+=sEndYear + "/" + sEndMonth + "";

				//公司行业
				if (sTradeId != System.DBNull.Value.ToString())
					lbl_EnCompanyTrade.Text=eSys.System_Trade_Read(sTradeId,"2");

				//公司性质
				if (sProperty != System.DBNull.Value.ToString() && sProperty != "0")
					lbl_EnCompanyProperty.Text=ePub.Company_EnProperty(sProperty);

				//公司规模与地点
				if (sLocation.Length > 0 || (sEmployee != System.DBNull.Value.ToString() && sEmployee != "0"))
				{
					// The size-and-location row appears when a location exists, or when the
					// employee code is non-empty and non-zero. Company_EnEmployee is still called
					// for the size cell when only the location triggered the row.
					lbl_EnCompanyEmployee.Text="<TR bgColor=#ffffff>";
					lbl_EnCompanyEmployee.Text+="<TD width=14%>Company Size:</TD><TD width=36%>" + ePub.Company_EnEmployee(sEmployee) + "</TD>";
					lbl_EnCompanyEmployee.Text+="<TD width=14%>Location:</TD><TD>" + HttpUtility.HtmlEncode(sLocation) + "</TD>";
					lbl_EnCompanyEmployee.Text+="</TR>";
				}

				//职位描述
				if (sPositionDesc.Length > 0)
				{
					// Position text uses the encode-then-replace order, so its line breaks and
					// spacing survive as markup.
					sPositionDesc=HttpUtility.HtmlEncode(sPositionDesc);
					sPositionDesc=sPositionDesc.Replace("\n","<br>");
					sPositionDesc=sPositionDesc.Replace(" ","&nbsp;");
					lbl_EnJobDesc.Text="<TR bgColor=#ffffff>";
					lbl_EnJobDesc.Text+="<TD width=14%>Description:</TD><TD colSpan=3>" + sPositionDesc + "</TD>";
					lbl_EnJobDesc.Text+="</TR>";
				}

				//离职原因
				if (sLeaveReason.Length > 0)
				{
					// The leave reason is encoded but keeps raw newlines and spaces, unlike the
					// description above.
					lbl_EnLeavereason.Text="<TR bgColor=#ffffff>";
					lbl_EnLeavereason.Text+="<TD width=14%>Reason for Quit:</TD><TD colSpan=3>" + HttpUtility.HtmlEncode(sLeaveReason) + "</TD>";
					lbl_EnLeavereason.Text+="</TR>";
				}
			}
		}
		#endregion

		#region 语言能力
		private void EnLanguageInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binds the language rows from Person_Language_List with the same id parsing.
			DataView dv=eResume.Person_Language_List(sPerid,sResid,"2");
			lit_EnLanguage.DataSource=dv;
			lit_EnLanguage.DataBind();
			dv.Dispose();
		}
		protected void EnLanguage_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnLanguageName=(Label)e.Item.FindControl("lbl_EnLanguageName");
				Label lbl_EnMastery=(Label)e.Item.FindControl("lbl_EnMastery");

				// Column 3 is the language class id for System_Language_Read, and column 4 the
				// mastery code for Person_EnLanguageMastery.
				string sClassId=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sMastery=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				lbl_EnLanguageName.Text=eSys.System_Language_Read(sClassId,"2");
				lbl_EnMastery.Text=ePub.Person_EnLanguageMastery(sMastery);
			}
		}
		#endregion

		#region 培训经历
		private void EnTrainInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binds the training rows from Person_Browse_Train with the same id parsing.
			DataView dv=eResume.Person_Browse_Train(sPerid,sResid,"2");
			lit_EnTrain.DataSource=dv;
			lit_EnTrain.DataBind();
			dv.Dispose();
		}
		protected void EnTrain_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnTrainDate=(Label)e.Item.FindControl("lbl_EnTrainDate");
				Label lbl_EnTrainDesc=(Label)e.Item.FindControl("lbl_EnTrainDesc");

				// Dates use the same "Present" rule for an end year of "0"; column 11 holds the
				// training description.
				string sBeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sBeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sEndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sEndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sTrainDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				//起始年月
				lbl_EnTrainDate.Text=sBeginYear + "/" + sBeginMonth + " - ";

				//结束年月
				if (sEndYear == "0")
					lbl_EnTrainDate.Text+="Present";
				else
					lbl_EnTrainDate.Text+=sEndYear + "/" + sEndMonth + "";

				//培训描述
				if (sTrainDesc.Length > 0)
				{
					// Training text is encoded and then converted, and is wrapped in a full-width
					// description row.
					sTrainDesc=HttpUtility.HtmlEncode(sTrainDesc);
					sTrainDesc=sTrainDesc.Replace("\n","<br>");
					sTrainDesc=sTrainDesc.Replace(" ","&nbsp;");
					lbl_EnTrainDesc.Text="<TR bgColor=#ffffff>";
					lbl_EnTrainDesc.Text+="<TD width=14%>Description:</TD><TD colSpan=3>" + sTrainDesc + "</TD>";
					lbl_EnTrainDesc.Text+="</TR>";
				}
			}
		}
		#endregion

		#region IT技能
		private void EnItSkillInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binds the IT-skill rows from Person_Browse_ItSkill with the same id parsing.
			DataView dv=eResume.Person_Browse_ItSkill(sPerid,sResid,"2");
			lit_EnItSkill.DataSource=dv;
			lit_EnItSkill.DataBind();
			dv.Dispose();
		}
		protected void EnItSkill_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnSkillName=(Label)e.Item.FindControl("lbl_EnSkillName");
				Label lbl_EnItMastery=(Label)e.Item.FindControl("lbl_EnItMastery");

				// The skill name comes from a two-level lookup on columns 3 and 4. The mastery in
				// column 6 goes through the same Person_EnLanguageMastery call as the language
				// section.
				string sFirstId=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sSecondId=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sMastery=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				lbl_EnSkillName.Text=eSys.System_ItSkill_Read(sFirstId,sSecondId,"2");
				lbl_EnItMastery.Text=ePub.Person_EnLanguageMastery(sMastery);
			}
		}
		#endregion

		#region I T 项目
		private void EnItemInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binds the project rows from Person_Browse_Item with the same id parsing.
			DataView dv=eResume.Person_Browse_Item(sPerid,sResid,"2");
			lit_EnItem.DataSource=dv;
			lit_EnItem.DataBind();
			dv.Dispose();
		}
		protected void EnItem_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnItemDate=(Label)e.Item.FindControl("lbl_EnItemDate");
				Label lbl_EnSoftware=(Label)e.Item.FindControl("lbl_EnSoftware");
				Label lbl_EnHardware=(Label)e.Item.FindControl("lbl_EnHardware");
				Label lbl_EnToolName=(Label)e.Item.FindControl("lbl_EnToolName");
				Label lbl_EnItemDesc=(Label)e.Item.FindControl("lbl_EnItemDesc");
				Label lbl_EnBurdenDesc=(Label)e.Item.FindControl("lbl_EnBurdenDesc");

				// Columns 8 to 12 hold the software, hardware, tools, project text and duty text;
				// the dates use the "Present" rule.
				string sBeginYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sBeginMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sEndYear=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sEndMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sSoftwareDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string sHardwareDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string sToolDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string sItemDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string sBurdenDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();


				//起始年月
				lbl_EnItemDate.Text=sBeginYear + "/" + sBeginMonth + " - ";

				//结束年月
				if (sEndYear == "0")
					lbl_EnItemDate.Text+="Present";
				else
					lbl_EnItemDate.Text+=sEndYear + "/" + sEndMonth + "";
				
				//开发软件
				if (sSoftwareDesc.Length > 0)
				{
					// Software, hardware and tool rows are each emitted only when their text
					// exists. They are HTML-encoded without line-break conversion.
					lbl_EnSoftware.Text="<TR bgColor=#ffffff>";
					lbl_EnSoftware.Text+="<TD width=14%>Software:</TD><TD width=86%>" + HttpUtility.HtmlEncode(sSoftwareDesc) + "</TD>";
					lbl_EnSoftware.Text+="</TR>";
				}

				//开发硬件
				if (sHardwareDesc.Length > 0)
				{
					lbl_EnHardware.Text="<TR bgColor=#ffffff>";
					lbl_EnHardware.Text+="<TD width=14%>Hardware:</TD><TD width=86%>" + HttpUtility.HtmlEncode(sHardwareDesc) + "</TD>";
					lbl_EnHardware.Text+="</TR>";
				}

				//使用工具
				if (sToolDesc.Length > 0)
				{
					lbl_EnToolName.Text="<TR bgColor=#ffffff>";
					lbl_EnToolName.Text+="<TD width=14%>Tools:</TD><TD width=86%>" + HttpUtility.HtmlEncode(sToolDesc) + "</TD>";
					lbl_EnToolName.Text+="</TR>";
				}

				//项目描述
				if (sItemDesc.Length > 0)
				{
					// Project and duty text go into their labels as converted text only; the
					// surrounding rows come from the list template, not from this code.
					sItemDesc=HttpUtility.HtmlEncode(sItemDesc);
					sItemDesc=sItemDesc.Replace("\n","<br>");
					sItemDesc=sItemDesc.Replace(" ","&nbsp;");
					lbl_EnItemDesc.Text=sItemDesc;
				}

				//个人职责
				if (sBurdenDesc.Length > 0) 
				{
					sBurdenDesc=HttpUtility.HtmlEncode(sBurdenDesc);
					sBurdenDesc=sBurdenDesc.Replace("\n","<br>");
					sBurdenDesc=sBurdenDesc.Replace(" ","&nbsp;");
					lbl_EnBurdenDesc.Text=sBurdenDesc;
				}
			}
		}
		#endregion

		#region 专业证书
		private void EnCertificateInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binds the certificate rows from Person_Browse_Certificate with the same id parsing.
			DataView dv=eResume.Person_Browse_Certificate(sPerid,sResid,"2");
			lit_EnCert.DataSource=dv;
			lit_EnCert.DataBind();
			dv.Dispose();
		}
		protected void EnCert_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnObtainDate=(Label)e.Item.FindControl("lbl_EnObtainDate");
				Label lbl_EnCertName=(Label)e.Item.FindControl("lbl_EnCertName");

				string sYear=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sMonth=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string sFirstId=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sSecondId=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sCert=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				// The date obtained is a single year/month, with no end part.
				lbl_EnObtainDate.Text=sYear + "/" + sMonth + "";

				// A typed certificate name in column 7 takes priority over the two-level lookup on
				// columns 5 and 6.
				if (sCert.Length > 0) 
					lbl_EnCertName.Text=HttpUtility.HtmlEncode(sCert);
				else
					lbl_EnCertName.Text=eSys.System_Certificate_Read(sFirstId,sSecondId,"2");
			}
		}
		#endregion

		#region 附加项目
		private void EnAddonsInit()
		{
			string sPerid="0";
			string sResid="0";
			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// Binds the extra-topic rows from Person_Browse_Addons with the same id parsing.
			DataView dv=eResume.Person_Browse_Addons(sPerid,sResid,"2");
			lit_EnAddons.DataSource=dv;
			lit_EnAddons.DataBind();
			dv.Dispose();
		}
		protected void EnAddons_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				Label lbl_EnTopic=(Label)e.Item.FindControl("lbl_EnTopic");
				Label lbl_EnAddonsDesc=(Label)e.Item.FindControl("lbl_EnAddonsDesc");

				string sTopicId=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string sDesc=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				// Topic text comes from Person_EnAddonsTopic by id; the description uses the same
				// encode-then-replace steps.
				lbl_EnTopic.Text=ePub.Person_EnAddonsTopic(sTopicId);
				
				//描述
				if (sDesc.Length > 0)
				{
					sDesc=HttpUtility.HtmlEncode(sDesc);
					sDesc=sDesc.Replace("\n","<br>");
					sDesc=sDesc.Replace(" ","&nbsp;");
					lbl_EnAddonsDesc.Text=sDesc;
				}		
			}
		}
		#endregion

		#region 下载简历
		/// <summary>
		/// Runs when the download button is clicked. It checks that the company account still has
		/// credit, then either bumps the existing download record or adds one and takes one credit.
		/// It then redirects to this page with the same Perid and Resid.
		/// </summary>
		protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{

			string sqlstr,sComid,sUsername;
			string sPerid="0";
			string sResid="0";

			if (Request.Params["Perid"] != null && ePub.IsNumeric(Request.Params["Perid"].ToString()))
			{
				sPerid = ePub.ReplaceString(Request.Params["Perid"].ToString());
			}
			if (Request.Params["Resid"] != null && ePub.IsNumeric(Request.Params["Resid"].ToString()))
			{
				sResid = ePub.ReplaceString(Request.Params["Resid"].ToString());
			}

			// A visitor lacking either company session value goes to the company login page, with
			// PrevUrl pointing back at this resume. Response.Redirect with one argument ends the
			// request, so the session reads below run only for a logged-in company.
			if (Session["Comid"] == null || Session["comUsername"]==null)
			{
				Response.Redirect("../../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Perid=" + sPerid + "&Resid=" + sResid);
			}
			
			sComid=Session["Comid"].ToString();
			sUsername=Session["comUsername"].ToString();
			// The credit row must match both the company id and the username; single quotes in the
			// username are doubled.
			sqlstr="Select ResumeNum From [bst_Company_Account] Where Comid=" + sComid + " And Username='" + sUsername.Replace("'", "''") + "'";
			SqlDataReader dr=eData.ReaderRow(sqlstr);
			// With no matching account row, the credit check is skipped.
			if (dr != null)
			{
				// Zero or negative credit writes a script that shows an alert and steps back in
				// history, then ends the response.
				if (Convert.ToInt32(dr["ResumeNum"].ToString()) <= 0)
				{
					Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
					Response.End();
				}
				dr.Close();
			}

			sqlstr="Select Mid From [bst_Company_ResumeDownload] Where Comid=" + sComid + " And Perid=" + sPerid + " And Resid=" + sResid;
			// A resume already recorded for this company costs nothing again; only Clicks and
			// UpdateDate change.
			if (eData.ReaderFlag(sqlstr)) 
			{
				sqlstr="Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + sComid + " And Perid=" + sPerid + " And Resid=" + sResid;
				eData.UpdateData(sqlstr);
			}
			else
			{
				//入库
				eCompany.Company_ResumeDownload_Add(sComid,sUsername,sPerid,sResid,"0");
				//下载简历减数
				sqlstr="Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + sComid + " And Username='" + sUsername.Replace("'", "''") + "' And ResumeNum>0";
				// A first download adds a record through Company_ResumeDownload_Add and then
				// lowers ResumeNum by one. The ResumeNum>0 condition keeps the count from dropping
				// below zero: a count of 1 becomes 0, and the check above then refuses further new
				// downloads.
				eData.UpdateData(sqlstr);
			}

			// Redirecting instead of rendering makes the follow-up a fresh GET. Page_Load then
			// runs PageInit again, and the basic-row handler finds the new download record and
			// shows the contact panel.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Perid=" + sPerid + "&Resid=" + sResid);
		}
		#endregion

		
	}
}
