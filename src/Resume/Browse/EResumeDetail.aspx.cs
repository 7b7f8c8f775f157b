/*
 * Renders a read-only English resume page for the Perid and Resid in the request, and decides how
 * much contact detail the viewer may see. On the first request it checks the site state, hides the
 * ten section panels, reads the resume's header row, picks template values and binds the
 * basic-info DataList. It then binds only the sections whose state flag is "1". Each DataList's
 * ItemDataBound handler reads columns by position from the bound row and writes HTML-encoded text
 * or table-row markup into labels. Contact visibility depends on session values, an existing
 * download record, and the company account's remaining count and date range. img_Download_Click
 * records a download, lowers the count only for a first download of that resume, and reloads the
 * page.
 */
namespace DranoVio.Resume.Browse
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Data.OleDb;
	using DranoVio.Components;

	/// <summary>
	/// EResumeDetail 的摘要说明。
	/// </summary>
	public class EResumeDetail : System.Web.UI.Page
	{
		#region 页面元素

		//页面标题
		public string pub_WebName;
		/// <summary>
		/// Set from the site parameter row in Page_Title. They stay null when that reader comes
		/// back null.
		/// </summary>
		public string pub_WebDomain;
		public string pub_WebUrl;
		public string pub_RealName;

		//模板
		public string pub_Resid;
		/// <summary>
		/// pub_Templateid and the four fields after it come from the bst_Person_Template row
		/// matched by the resume's TemplateID, or from fixed fallback literals when no row is
		/// found. All of them are set only when the resume header row exists.
		/// </summary>
		public string pub_Templateid;
		public string pub_BackColor;
		public string pub_Border;
		public string pub_ModlueColor;
		public string pub_ModlueFontColor;

        //基本信息区域
		protected DataList lit_EnResumeBasic;

		//学习信息区域
		protected DataList lit_EnEducate;

		//工作信息区域
		protected DataList lit_EnWork;

		//语言技能区域
		protected DataList lit_EnLanguage;

		//专业培训区域
		protected DataList lit_EnTrain;

		//计算机技能区域
		protected DataList lit_EnItSkill;

		//作品区域
		protected DataList lit_EnItem;

		//证书资质区域
		protected DataList lit_EnCert;

		//附加信息区域
		protected DataList lit_EnAddons;
		/// <summary>
		/// These labels and panels are page-level, not inside a DataList template. Yet the
		/// appraisal, skill description, objective, contact and view panels are all filled inside
		/// EnResumeBasic_ItemDataBound, so their content depends on that binding having run.
		/// </summary>
		protected Label lbl_EnAppraise;
		protected Label lbl_EnSkillDesc;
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
		/// After a basic-info item has bound, exactly one of these four panels is visible: the
		/// handler hides the other three in every branch. If no item binds, they keep whatever
		/// state the markup gives them.
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_ViewContact;
		protected System.Web.UI.WebControls.Panel pan_ViewLogin;
		protected System.Web.UI.WebControls.Panel pan_ViewDownload;
		protected System.Web.UI.WebControls.Panel pan_ViewLost;
		/// <summary>
		/// Its click is handled by img_Download_Click, which ends by redirecting to a fresh request
		/// for the same resume.
		/// </summary>
		protected System.Web.UI.WebControls.ImageButton img_Download;

		#endregion
        //
        //对象声明
        //
        Publics syspub = new Publics();
        /// <summary>
        /// Runs the SQL strings built in this class. ReaderRow results are null-checked as the
        /// no-row signal, while the ReaderRows result is stepped with Read(); UpdateData runs the
        /// Update statements.
        /// </summary>
        Database data = new Database();
        Systems syssb = new Systems();
        /// <summary>
        /// Despite its name, this field is a ResumeDB instance used to fetch the section DataViews.
        /// The resume ID itself lives in the local strResid strings.
        /// </summary>
        ResumeDB resid = new ResumeDB();
        CompanyDB comdb = new CompanyDB();

		/// <summary>
		/// All work happens on the first request only. A postback from the download button leaves
		/// rendering to view state and to the click handler, which redirects to a new non-postback
		/// request anyway.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
                // Page_Title runs first because it can end the response when the site is closed,
                // before any resume query is made.
                Page_Title();
				//初始显示
				pan_EnAppraise.Visible  = false;  
				pan_EnEducate.Visible   = false;      
				pan_EnWork.Visible      = false;
				pan_EnLanguage.Visible  = false;
				pan_EnSkill.Visible     = false;
				pan_EnTrain.Visible     = false;
				pan_EnItSkill.Visible   = false;
				pan_EnItem.Visible      = false;
				pan_EnCert.Visible      = false;
				pan_EnAddons.Visible    = false;

                EnResumeDetail_Read();
			}
		}

        #region 标题
        //
        //标题
        //
        private void Page_Title()
        {
            // The site parameters are looked up with ID 0, passed as the string "0".
            int WebID = 0;
            // This local Systems instance shadows the syssb field for the rest of the method.
            Systems syssb = new Systems();
            SqlDataReader dr = syssb.System_Parameter_Title(WebID.ToString());
            if(dr != null)
            {
                //网站已关闭
                if(dr["WebState"].ToString() == "False")
                {
                    // The comparison is against the exact text "False". The reader is closed
                    // before Response.End because End stops the request, so nothing after it in
                    // this method runs.
                    Response.Write(dr["CloseInfo"].ToString()); 
                    dr.Close();
                    Response.End();
                }

                //网站信息
                this.pub_WebName = dr["WebName"].ToString();
                this.pub_WebDomain = dr["WebDomain"].ToString();
                this.pub_WebUrl = dr["WebUrl"].ToString();
                // Reached only on the open-site path; the closed-site path has already closed the
                // reader and ended the response.
                dr.Close();
            }
        }
        #endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs. The
		/// ItemDataBound handlers and img_Download_Click are not attached in this class.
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

		#region 读取简历信息
		//
		//读取简历信息
		//
		private void EnResumeDetail_Read()
		{
			string strSel;
			string strPerid = "0";
			string strResid = "0";
			// A parameter is used only when present and accepted by syspub.IsNumeric; otherwise
			// the ID stays "0". Every reader method and the click handler repeat this same
			// parsing, so they all see the same IDs within one request.
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// Fetches the name, the per-section state flags, EnSkillKeep and TemplateID, limited
			// to rows with EnResume=1. The IDs are concatenated into the SQL text, so they are
			// expected to be the numeric strings produced above.
			strSel = "Select EnRealName,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID " ; 
			strSel+= "From [bsv_Person_Browse_EnResume] Where EnResume=1 And Perid=" + strPerid + " And Resid=" + strResid;
			// A null reader means no visible English resume matched, which takes the
			// error-redirect branch at the bottom.
			SqlDataReader dr_row = data.ReaderRow(strSel);
			if(dr_row != null)
			{
				// pub_Resid is the parsed query value, not a column from the row. The real name is
				// HTML-encoded before it is stored for display.
				pub_Resid = strResid.ToString();             
				pub_RealName = HttpUtility.HtmlEncode(dr_row["EnRealName"].ToString());

				//===模板=======================
				strSel = "Select * From [bst_Person_Template] Where Tid=" + dr_row["TemplateID"].ToString();

				//为空时则为默认模板1
				SqlDataReader dr_row2 = data.ReaderRow(strSel);
				// When a template row exists, its Tid and four values are copied. dr_row2 is
				// closed only in this branch because the fallback branch has no reader.
				if(dr_row2 != null)
				{
					pub_Templateid = dr_row2["Tid"].ToString();
					pub_BackColor = dr_row2["BackColor"].ToString();
					pub_Border = dr_row2["Border"].ToString();
					pub_ModlueColor = dr_row2["ModlueColor"].ToString();
					pub_ModlueFontColor = dr_row2["ModlueFontColor"].ToString();
					dr_row2.Close();
				}
				else
				{
					// Fallback template ID "1" with fixed values, used exactly as given.
					pub_Templateid = "1";
					pub_BackColor = "#226995";   
					pub_Border = "#134A71";     
					pub_ModlueColor = "#226995";
					pub_ModlueFontColor = "#1F6087";
				}
				//===============================

				EnResumeBasic_Read();

				//初始显示
				if(dr_row["EnStateAppraise"].ToString() == "1")
					pan_EnAppraise.Visible  = true;                
				// The appraisal check above only toggles its panel, because lbl_EnAppraise was
				// already filled during EnResumeBasic_Read's binding. From here on, each section
				// whose flag is "1" is shown and its DataList bound. A flag of anything else skips
				// that section's query entirely.
				if(dr_row["EnStateEducate"].ToString() == "1")
				{
					pan_EnEducate.Visible   = true;              
					EnEducate_Read();
				}
				if(dr_row["EnStateWork"].ToString() == "1")
				{
					pan_EnWork.Visible      = true;              
					EnWork_Read();
				}
				if(dr_row["EnStateLanguage"].ToString() == "1")
				{
					pan_EnLanguage.Visible  = true;             
					EnLanguage_Read();
				}
				// Both EnStateSkill and EnSkillKeep must be "1" for this panel. Like appraisal, it
				// has no DataList of its own; its text is lbl_EnSkillDesc, set during the basic
				// binding.
				if(dr_row["EnStateSkill"].ToString() == "1"  && dr_row["EnSkillKeep"].ToString() == "1")
					pan_EnSkill.Visible     = true;                
				if(dr_row["EnStateTrain"].ToString() == "1")
				{
					pan_EnTrain.Visible     = true;                
					EnTrain_Read();
				}
				if(dr_row["EnStateIt"].ToString() == "1")
				{
					pan_EnItSkill.Visible   = true;             
					EnItSkill_Read();
				}
				if(dr_row["EnStateItem"].ToString() == "1")
				{
					pan_EnItem.Visible      = true;             
					EnItem_Read();
				}
				if(dr_row["EnStateCert"].ToString() == "1")
				{
					pan_EnCert.Visible      = true; 
					EnCert_Read();
				}
				if(dr_row["EnStateAddons"].ToString() == "1")
				{
					pan_EnAddons.Visible    = true;    
					EnAddons_Read();
				}
				// dr_row stays open while the section readers run and is closed only after the
				// last flag has been read.
				dr_row.Close();
			}
			else
			{
				// With no matching row, the browser is sent to the shared error page with the
				// Param and PrevUrl values shown. Redirect(string) already ends the response, so
				// the End call after it is not reached.
				Response.Redirect("../../Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}			
		}
		#endregion    

		#region 读取个人基本资料
		//
		//读取个人基本资料
		//
		private void EnResumeBasic_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The basic view is bound and then disposed; disposal comes only after DataBind has
			// created the items.
			DataView myDataView = resid.Person_Browse_EResumeDetail(strPerid,strResid);

			lit_EnResumeBasic.DataSource = myDataView;
			lit_EnResumeBasic.DataBind();
			myDataView.Dispose();
		}
            
		/// <summary>
		/// Runs for each data item of the basic DataList; header, footer and separator items are
		/// skipped. Columns are read by ordinal position from ItemArray, so the view returned by
		/// Person_Browse_EResumeDetail must keep these positions. For example, 0 feeds strResid, 1
		/// strPerid, 55 the photo file name, 56 its state and 61 the wish state.
		/// </summary>
		protected void EnResumeBasic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnResumeSign = (Label)e.Item.FindControl("lbl_EnResumeSign");
				Label lbl_EnSex = (Label)e.Item.FindControl("lbl_EnSex");
				Label lbl_EnMarriage = (Label)e.Item.FindControl("lbl_EnMarriage"); 
				Label lbl_EnNation = (Label)e.Item.FindControl("lbl_EnNation");
				Label lbl_EnWorkPlace = (Label)e.Item.FindControl("lbl_EnWorkPlace"); 
				Label lbl_EnHomePlace = (Label)e.Item.FindControl("lbl_EnHomePlace"); 
				Label lbl_EnDegree = (Label)e.Item.FindControl("lbl_EnDegree"); 
				Label lbl_EnPolity = (Label)e.Item.FindControl("lbl_EnPolity"); 
				Label lbl_EnGraduate = (Label)e.Item.FindControl("lbl_EnGraduate"); 
				Label lbl_EnPhoto = (Label)e.Item.FindControl("lbl_EnPhoto"); 

				// Perid and Resid here come from the bound row, not from the query string.
				// strPerid is later compared with Session["Perid"] and used in the download and
				// account queries.
				string strPerid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
				string strResid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strEnSex =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strEnMarriage =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strEnNationID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strEnWorkNationID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strEnWorkRegionID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string strEnHomeNationID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string strEnHomeRegionID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				string strEnDegreeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string strEnGraduate =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				string strEnPolity =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();

				string strEnPhoto =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
				string strEnState =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();
				
				// Coded values become display text through the syspub and syssb helpers. Every
				// syssb lookup on this page passes "2" as its last argument, and their results are
				// assigned as returned, without HTML encoding.
				lbl_EnSex.Text = syspub.Person_EnSex(strEnSex);
				lbl_EnMarriage.Text = syspub.Person_EnMarriage(strEnMarriage);
				lbl_EnNation.Text = syssb.System_Nation_Read(strEnNationID,"2");
				lbl_EnWorkPlace.Text = syssb.System_Place_Read(strEnWorkNationID,strEnWorkRegionID,"2");
				lbl_EnHomePlace.Text = syssb.System_Place_Read(strEnHomeNationID,strEnHomeRegionID,"2");
				lbl_EnDegree.Text = syssb.System_Degree_Read(strEnDegreeID,"2");
				// Only free text from the row is encoded. Graduate text is written only when it is
				// non-empty, so an empty column leaves the label's markup text unchanged.
				if(strEnGraduate.Length>0)
					lbl_EnGraduate.Text = HttpUtility.HtmlEncode(strEnGraduate);
				lbl_EnPolity.Text = syspub.Person_EnPolity(strEnPolity);
				// A custom photo is used only when the state column is exactly "1" and a file name
				// exists. In every other case the default image is shown; both cases use a fixed
				// 100 by 120 size.
				if(strEnState == "1" && strEnPhoto.Length>0)
					lbl_EnPhoto.Text = "<img src=../../UpLoadfiles/Person/PhotoFile/"+ strEnPhoto.ToString() +" width=100 height=120>";
				else
					lbl_EnPhoto.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

				//求职意向
				Panel   pan_EnWish =(Panel)e.Item.FindControl("pan_EnWish");
				Label lbl_EnCurrentTrade =(Label)e.Item.FindControl("lbl_EnCurrentTrade");
				Label lbl_EnCurrentJob =(Label)e.Item.FindControl("lbl_EnCurrentJob");
				Label lbl_EnCurrentJobLevel =(Label)e.Item.FindControl("lbl_EnCurrentJobLevel");
				Label lbl_EnWorkYears =(Label)e.Item.FindControl("lbl_EnWorkYears");
				Label lbl_EnCurrentPay =(Label)e.Item.FindControl("lbl_EnCurrentPay");
				Label lbl_EnAbroad =(Label)e.Item.FindControl("lbl_EnAbroad");
				Label lbl_EnWishJobProperty =(Label)e.Item.FindControl("lbl_EnWishJobProperty");
				Label lbl_EnWishTrade =(Label)e.Item.FindControl("lbl_EnWishTrade");
				Label lbl_EnWishJob =(Label)e.Item.FindControl("lbl_EnWishJob");
				Label lbl_EnWishWorkPlace =(Label)e.Item.FindControl("lbl_EnWishWorkPlace");
				Label lbl_EnWishPay =(Label)e.Item.FindControl("lbl_EnWishPay");
				Label lbl_EnOnJobDate =(Label)e.Item.FindControl("lbl_EnOnJobDate");
				Label lbl_EnRequire =(Label)e.Item.FindControl("lbl_EnRequire");

				// Ordinals 33 to 51, 57 and 61 feed the current-job and job-wish block. Note that
				// the pay currency (40, 47) sits before the pay amount (41, 48) in the row.
				string strEnCurrentTrade =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
				string strEnCurrentJobTypeDigID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
				string strEnCurrentJobTypeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
				string strEnCurrentJobLevel =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
				string strEnWorkYears =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
				string strEnCurrentPayTypeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
				string strEnCurrentPayID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
				string strEnCurrentPayCurrency =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
				string strEnAbroad =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
				string strEnWishJobProperty =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
				string strEnWishTradeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
				string strEnWishJobID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
				string strEnWishRegionID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
				string strEnWishPayTypeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
				string strEnWishPayID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
				string strEnWishPayCurrency =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
				string strEnInterview =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
				string strEnOnJobDateType =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
				string strEnOnJobDate =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
				string strEnOtherRequire =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();

				string strEnWishState =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

				// The wish panel is hidden first and shown only for a wish state of exactly "1".
				// Its labels are still filled below either way.
				pan_EnWish.Visible = false;
				if(strEnWishState == "1")
					pan_EnWish.Visible = true;

				lbl_EnCurrentTrade.Text = syssb.System_Trade_Read(strEnCurrentTrade,"2");
				lbl_EnCurrentJob.Text = syssb.System_JobType_Read(strEnCurrentJobTypeDigID,strEnCurrentJobTypeID,"2");
				lbl_EnCurrentJobLevel.Text = syspub.Person_EnCurrentJobLevel(strEnCurrentJobLevel);
				lbl_EnWorkYears.Text = syspub.Public_EnWorkYears(strEnWorkYears);
				// Current pay is built as pay-type text, then the encoded amount, then currency
				// text. This happens only when the amount column is non-empty, so a type or
				// currency without an amount shows nothing.
				if(strEnCurrentPayID.Length>0)
					lbl_EnCurrentPay.Text  = syspub.Public_EnPayType(strEnCurrentPayTypeID) + HttpUtility.HtmlEncode(strEnCurrentPayID) + syspub.Public_EnPayCurrency(strEnCurrentPayCurrency);
				lbl_EnAbroad.Text =  syspub.Person_EnAbroad(strEnAbroad);
				lbl_EnWishJobProperty.Text = syspub.Public_EnJobProperty(strEnWishJobProperty);

				// Wish trades are stored as '|'-separated IDs ending with a separator, and the
				// loop stops at Length-1 to drop the empty last piece. For "3|7|", Split gives
				// ["3","7",""], so only 3 and 7 are looked up. Each non-empty result adds a line
				// ending in <br>. A null column skips the block.
				if(strEnWishTradeID != System.DBNull.Value.ToString())
				{
					string[] str_EnWishTradeID = strEnWishTradeID.Split(new Char [] {'|'});
					string lbl_EnWishTradeText;
				
					for(int i=0;i<str_EnWishTradeID.Length-1;i++)
					{
						lbl_EnWishTradeText = "";
						lbl_EnWishTradeText = syssb.System_Trade_Read(str_EnWishTradeID[i].ToString(),"2");
					if(lbl_EnWishTradeText != "")
						lbl_EnWishTrade.Text = lbl_EnWishTrade.Text + lbl_EnWishTradeText + "<br>";
					}
				}
			            
				// Each wish job is a pair written with '-', inside the same '|' list with a
				// trailing separator. For "12-5|30-2|", System_JobType_Read gets (12,5) and then
				// (30,2). A piece with no '-' has no index 1, and reading it throws
				// IndexOutOfRangeException.
				if(strEnWishJobID != System.DBNull.Value.ToString())
				{
					string[] str_EnWishJobID = strEnWishJobID.Split(new Char [] {'|'});
					string[] str_EnWishJobIDTemp;//中间数组
					string lbl_EnWishJobText;
				
					for(int i=0;i<str_EnWishJobID.Length-1;i++)
					{
						str_EnWishJobIDTemp = str_EnWishJobID[i].Split(new Char [] {'-'});
						lbl_EnWishJobText = "";
						lbl_EnWishJobText = syssb.System_JobType_Read(str_EnWishJobIDTemp[0].ToString(),str_EnWishJobIDTemp[1].ToString(),"2");
						if(lbl_EnWishJobText != "")
							lbl_EnWishJob.Text = lbl_EnWishJob.Text + lbl_EnWishJobText + "<br>";
					}
				}

				// Regions use the same "first-second|" layout as wish jobs, and each pair goes to
				// System_Place_Read.
				if(strEnWishRegionID != System.DBNull.Value.ToString())
				{
					string[] str_EnWishRegionID = strEnWishRegionID.Split(new Char [] {'|'});
					string[] str_EnWishRegionIDTemp;//中间数组
					string lbl_EnWishRegionText;
				
					for(int i=0;i<str_EnWishRegionID.Length-1;i++)
					{
						str_EnWishRegionIDTemp = str_EnWishRegionID[i].Split(new Char [] {'-'});
						lbl_EnWishRegionText = "";
						lbl_EnWishRegionText = syssb.System_Place_Read(str_EnWishRegionIDTemp[0].ToString(),str_EnWishRegionIDTemp[1].ToString(),"2");
						// Each found place is prefixed with "、", and the leading one is cut by
						// Substring(1) after the loop. For places A and B, the text goes from "、A"
						// to "、A、B" to "A、B". This works because the separator is a single
						// character.
						if(lbl_EnWishRegionText != "")
							lbl_EnWishWorkPlace.Text = lbl_EnWishWorkPlace.Text + "、" + lbl_EnWishRegionText;
					}
					//去掉前面的顿号
					if(lbl_EnWishWorkPlace.Text.Length>0)
						lbl_EnWishWorkPlace.Text = lbl_EnWishWorkPlace.Text.Substring(1).ToString();			
				}
			        
				// Wish pay follows the same type + encoded amount + currency pattern as current
				// pay, and is written only when an amount exists.
				if(strEnWishPayID.Length>0)
                    lbl_EnWishPay.Text  = syspub.Public_EnPayType(strEnWishPayTypeID) + HttpUtility.HtmlEncode(strEnWishPayID) + syspub.Public_EnPayCurrency(strEnWishPayCurrency);

				// The suffix is appended even when no pay amount was written, in which case the
				// label reads just " Interview".
				if(strEnInterview == "1")
					lbl_EnWishPay.Text += " Interview";

				// A date type of "0" shows the stored date as encoded free text. Any other type is
				// turned into fixed text by Person_EnOnDateType, and the stored date is ignored.
				if(strEnOnJobDateType != "0")
					lbl_EnOnJobDate.Text = syspub.Person_EnOnDateType(strEnOnJobDateType);
				else
					lbl_EnOnJobDate.Text = HttpUtility.HtmlEncode(strEnOnJobDate);

				if(strEnOtherRequire.Length>0)
				{
					// The text is encoded first so that the <br> and &nbsp; added afterwards are
					// kept as markup while the user's own text is not.
					strEnOtherRequire = HttpUtility.HtmlEncode(strEnOtherRequire);
					strEnOtherRequire = strEnOtherRequire.Replace("\n","<br>");
					strEnOtherRequire = strEnOtherRequire.Replace(" ","&nbsp;");
					// Written as a full table row plus a one-pixel divider row. Nothing at all is
					// emitted when the text is empty, so the surrounding table simply has no such
					// row.
					lbl_EnRequire.Text = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>"+ strEnOtherRequire +"</td></tr>";
					lbl_EnRequire.Text += "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}

				// The summary joins trade, work years, degree and work place, each prefixed with "
				// | ", and then drops the first three characters. For trade T and degree D, the
				// text goes " | T" then " | T | D" then "T | D".
				lbl_EnResumeSign.Text = "";
				if(lbl_EnCurrentTrade.Text.Length>0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnCurrentTrade.Text.ToString();
				if(lbl_EnWorkYears.Text.Length>0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnWorkYears.Text.ToString();
				if(lbl_EnDegree.Text.Length>0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnDegree.Text.ToString();
				if(lbl_EnWorkPlace.Text.Length>0)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text + " | " + lbl_EnWorkPlace.Text.ToString();
				// The length guard keeps Substring(3) from running on an empty summary, where it
				// would throw.
				if(lbl_EnResumeSign.Text.Length>3)
					lbl_EnResumeSign.Text = lbl_EnResumeSign.Text.Substring(3);

				//===自我评价
				string strEnAppraise = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
				//===个人技能
				string strEnSkillDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
				//===职业目标
				string strEnWorkObject = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
				// Appraisal, objective and skill description go to page-level labels outside the
				// DataList. If several rows bind, the last non-empty value is the one shown.
				if(strEnAppraise.Length>0)
				{
					strEnAppraise = HttpUtility.HtmlEncode(strEnAppraise);
					strEnAppraise = strEnAppraise.Replace("\n","<br>");
					strEnAppraise = strEnAppraise.Replace(" ","&nbsp;");
					lbl_EnAppraise.Text = strEnAppraise;
				}
				if(strEnWorkObject.Length>0)
				{
					strEnWorkObject = HttpUtility.HtmlEncode(strEnWorkObject);
					strEnWorkObject = strEnWorkObject.Replace("\n","<br>");
					strEnWorkObject = strEnWorkObject.Replace(" ","&nbsp;");
					// The objective is emitted as a four-column-span table row plus a divider, in
					// the same style as the other optional rows.
					lbl_EnWorkObject.Text = "<TR vAlign=top>";
					lbl_EnWorkObject.Text += "<TD style=PADDING-LEFT: 5px>Objective:</TD><TD>" + strEnWorkObject + "</TD>";
					lbl_EnWorkObject.Text += "</TR>";
					lbl_EnWorkObject.Text += "<TR>";
					lbl_EnWorkObject.Text += "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
					lbl_EnWorkObject.Text += "</TR>";
				}
				if(strEnSkillDesc.Length>0)
				{
					strEnSkillDesc = HttpUtility.HtmlEncode(strEnSkillDesc);
					strEnSkillDesc = strEnSkillDesc.Replace("\n","<br>");
					strEnSkillDesc = strEnSkillDesc.Replace(" ","&nbsp;");
					lbl_EnSkillDesc.Text = strEnSkillDesc;
				}

				//===联系方式
				string strEnUsername = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				// Ordinals 17 to 19 hold up to three contact values, and 20 to 22 the matching
				// contact-way IDs. 23 to 25 hold the postcode, address and home page.
				string strEnContact1 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				string strEnContact2 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string strEnContact3 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string strEnContactWay1ID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
				string strEnContactWay2ID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
				string strEnContactWay3ID = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
				string strEnHomePage =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
				string strEnPostCode =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
				string strEnAddress =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
				
				// The username column is used as the e-mail address: attribute-encoded inside the
				// mailto href and HTML-encoded as link text. It is written even when the column is
				// empty.
				lbl_EnEmail.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(strEnUsername) +"\">"+ HttpUtility.HtmlEncode(strEnUsername)+"</a>";

				// A contact row is written only when both its way ID and its value are present.
				// The title from System_Contactway_Read goes in as returned, and the value is
				// encoded. The three blocks below differ only in the column they read and the
				// label they fill.
				if(strEnContactWay1ID != System.DBNull.Value.ToString() && strEnContact1.Length>0)
				{
					string strEnContact1Title;
					strEnContact1Title = syssb.System_Contactway_Read(strEnContactWay1ID,"2");
					lbl_EnContact1.Text = "<tr>";
					lbl_EnContact1.Text+= "<td width=14% style=PADDING-LEFT:5px>"+strEnContact1Title+":</td>";
					lbl_EnContact1.Text+= "<td width=86%>"+HttpUtility.HtmlEncode(strEnContact1)+"</td>";
					lbl_EnContact1.Text+= "</tr>";
					lbl_EnContact1.Text+= "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(strEnContactWay2ID != System.DBNull.Value.ToString() && strEnContact2.Length>0)
				{
					string strEnContact2Title;
					strEnContact2Title = syssb.System_Contactway_Read(strEnContactWay2ID,"2");
					lbl_EnContact2.Text = "<tr>";
					lbl_EnContact2.Text+= "<td width=14% style=PADDING-LEFT:5px>"+strEnContact2Title+":</td>";
					lbl_EnContact2.Text+= "<td width=86%>"+HttpUtility.HtmlEncode(strEnContact2)+"</td>";
					lbl_EnContact2.Text+= "</tr>";
					lbl_EnContact2.Text+= "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(strEnContactWay3ID != System.DBNull.Value.ToString() && strEnContact3.Length>0)
				{
					string strEnContact3Title;
					strEnContact3Title = syssb.System_Contactway_Read(strEnContactWay3ID,"2");
					lbl_EnContact3.Text = "<tr>";
					lbl_EnContact3.Text+= "<td width=14% style=PADDING-LEFT:5px>"+strEnContact3Title+":</td>";
					lbl_EnContact3.Text+= "<td width=86%>"+HttpUtility.HtmlEncode(strEnContact3)+"</td>";
					lbl_EnContact3.Text+= "</tr>";
					lbl_EnContact3.Text+= "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The home page becomes a clickable link only when IsWebAddress accepts it;
				// otherwise it is shown as encoded text. The href uses the trimmed value, while
				// the link text keeps the original spacing.
				if(strEnHomePage.Length>0)
				{
					lbl_EnHomePage.Text+="<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
					if(IsWebAddress(strEnHomePage))
						lbl_EnHomePage.Text+="<td width=86%><a href=\""+ HttpUtility.HtmlAttributeEncode(strEnHomePage.Trim()) +"\" target=_blank>"+ HttpUtility.HtmlEncode(strEnHomePage) +"</a></td>";
					else
						lbl_EnHomePage.Text+="<td width=86%>"+ HttpUtility.HtmlEncode(strEnHomePage) +"</td>";
					lbl_EnHomePage.Text+="</tr>";
					lbl_EnHomePage.Text+= "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				// The postcode is trimmed for both the test and the output, so a value of spaces
				// only writes nothing. The address below is tested untrimmed.
				if(strEnPostCode.Trim().Length>0)
				{
					lbl_EnPostCode.Text+="<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
					lbl_EnPostCode.Text+="<td width=86%>"+HttpUtility.HtmlEncode(strEnPostCode.Trim().ToString())+"</td>";
					lbl_EnPostCode.Text+="</tr>";
					lbl_EnPostCode.Text+= "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				if(strEnAddress.Length>0)
				{
					lbl_EnAddress.Text+="<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
					lbl_EnAddress.Text+="<td width=86%>"+HttpUtility.HtmlEncode(strEnAddress)+"</td>";
					lbl_EnAddress.Text+="</tr>";
					lbl_EnAddress.Text+= "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
                
                //===============================================================
                //检测是否可查看
                
                //===============================================================

                string strSel;
                // Four "0"/"1" flags drive the contact panels. strComid stays "0" when no company
                // session exists, so the download and account queries below then look up company
                // 0.
                string strComid = "0";
                string strIsMyResume = "0";
                string strCheckDownload = "0";
                string strCheckState = "0";
                if(Session["Comid"] != null)
                    strComid = Session["Comid"].ToString();
                // The viewer owns this resume when the session Perid equals the Perid of the bound
                // row.
                if(Session["Perid"] != null && strPerid == Session["Perid"].ToString())
                {
                    strIsMyResume = "1";
                }
                // ReaderFlag's result marks whether this company already has a download record for
                // this exact person and resume.
                strSel = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + strComid + " And Perid="+ strPerid +" And Resid="+ strResid;
                if(data.ReaderFlag(strSel) == true)
                {
                    strCheckDownload = "1";
                }
                // The account qualifies only when ResumeNum is above 0 and the current time falls
                // between BeginDate and EndDate inclusive. For example, a count of 5 inside the
                // range gives "1", while a count of 0 leaves "0" even inside the range. With no
                // account row, Read() returns false and the flag stays "0". Convert throws if a
                // column cannot be parsed as a number or a date.
                strSel = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + strComid;
                SqlDataReader dr;
                dr = data.ReaderRows(strSel);
                if (dr.Read()) 
                {
                    string strResumeNum = dr["ResumeNum"].ToString();
                    string BeginDate = dr["BeginDate"].ToString();
                    string EndDate = dr["EndDate"].ToString();
                    if(Convert.ToInt32(strResumeNum) > 0
                        && Convert.ToDateTime(BeginDate) <= System.DateTime.Now
                        && Convert.ToDateTime(EndDate) >= System.DateTime.Now)
                    {
                        strCheckState="1";
                    }
                }

                // The reader is closed on both the found and not-found paths.
                dr.Close();

                //登录后显示:查看原简历
                if(Session["Comid"]== null && Session["SuperName"] == null && strIsMyResume == "0")
                {
                    // A viewer with no Comid session, no SuperName session and no ownership sees
                    // only the login panel.
                    pan_ViewLogin.Visible = true;
                    pan_ViewDownload.Visible = false;
                    pan_ViewLost.Visible = false;
                    pan_ViewContact.Visible = false;

                }
                else //登录后检测是否有权限下载联系信息
                {
                    // All four panels are cleared first, so exactly one is turned on below.
                    pan_ViewLogin.Visible = false;
                    pan_ViewDownload.Visible = false;
                    pan_ViewLost.Visible = false;
                    pan_ViewContact.Visible = false;
                    // Contact details show when this company has a download record, a SuperName
                    // session exists, or the viewer owns the resume. Only the download-record case
                    // adds a click and refreshes UpdateDate, and it does so on every first-load
                    // view of the page.
                    if(strCheckDownload == "1" || Session["SuperName"] != null || strIsMyResume == "1")
                    {
                        pan_ViewContact.Visible = true;
                        if(strCheckDownload == "1")
                        {
                            strSel = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + strComid + " And Perid="+ strPerid +" And Resid="+ strResid;
                            data.UpdateData(strSel);
                        }
                	}
                	else
                	{   
                        // A company without a prior download sees the download button only if its
                        // account qualified above; otherwise it gets the lost panel.
                        if (strCheckState == "1")
                            pan_ViewDownload.Visible = true;
                        else
                            pan_ViewLost.Visible = true;
                	}
                }
			}
		}
		private static bool IsWebAddress(string url)
		{
			string value = url.Trim();
			return value.IndexOf(':') < 0
				|| value.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
				|| value.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
		}
		#endregion       
        
		#region 读取学习情况列表
		//
		//读取学习情况列表
		//
		private void EnEducate_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The education view is bound and disposed in the same way as the basic view. "2" is
			// passed as the last argument here and in every other section reader.
			DataView myDataView = resid.Person_Browse_Educate(strPerid,strResid,"2");

			lit_EnEducate.DataSource = myDataView;
			lit_EnEducate.DataBind();
			myDataView.Dispose();
		}
            
		/// <summary>
		/// Row ordinals 3 to 6 hold the begin and end year and month, in the same positions as the
		/// work, training and project sections.
		/// </summary>
		protected void EnEducate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnEducateDate = (Label)e.Item.FindControl("lbl_EnEducateDate");
				Label lbl_EnEducateDegree = (Label)e.Item.FindControl("lbl_EnEducateDegree"); 
				Label lbl_EnPlace = (Label)e.Item.FindControl("lbl_EnPlace"); 
				Label lbl_EnSpecialtyDesc = (Label)e.Item.FindControl("lbl_EnSpecialtyDesc"); 

				//开始时间
				string strEnBeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnBeginMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//结束时间
				string strEnEndYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strEnEndMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				string strEnDegreeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strEnCityState =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strEnSpecialty =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strEnSpecialtyDesc =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

				lbl_EnEducateDate.Text = strEnBeginYear +"/"+ strEnBeginMonth +" - ";
				// An end year of "0" renders "Present"; otherwise the end year and month are
				// joined with "/", exactly as stored.
				if(strEnEndYear == "0")
                    lbl_EnEducateDate.Text +="Present";
				else
					lbl_EnEducateDate.Text += strEnEndYear +"/"+ strEnEndMonth +"";
				lbl_EnEducateDegree.Text = syssb.System_Degree_Read(strEnDegreeID,"2");
				
				// The city/certificate row appears when either value is present, and both cells
				// are always written, one possibly empty.
				if(strEnCityState.Length>0 || strEnSpecialty.Length>0)
				{
					lbl_EnPlace.Text = "<TR bgColor=#ffffff>";
					lbl_EnPlace.Text = lbl_EnPlace.Text + "<TD width=14%>City:</TD><TD width=36%>"+HttpUtility.HtmlEncode(strEnCityState)+"</TD>";
					lbl_EnPlace.Text = lbl_EnPlace.Text + "<TD width=14%>Certificate:</TD><TD>"+HttpUtility.HtmlEncode(strEnSpecialty)+"</TD>";
					lbl_EnPlace.Text += "</TR>";
				}

				// The description becomes its own row, with newlines turned into <br> after
				// encoding.
				if(strEnSpecialtyDesc.Length>0)
				{
					strEnSpecialtyDesc = HttpUtility.HtmlEncode(strEnSpecialtyDesc);
					strEnSpecialtyDesc = strEnSpecialtyDesc.Replace("\n","<br>");
					strEnSpecialtyDesc = strEnSpecialtyDesc.Replace(" ","&nbsp;");
					lbl_EnSpecialtyDesc.Text = "<TR bgColor=#ffffff>";
					lbl_EnSpecialtyDesc.Text = lbl_EnSpecialtyDesc.Text + "<TD width=14%>Description:</TD><TD colSpan=3>"+strEnSpecialtyDesc+"</TD>";
					lbl_EnSpecialtyDesc.Text += "</TR>";
				}
			}
		}
		#endregion    

		#region 读取工作经验
		//
		//读取工作经验
		//
		private void EnWork_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The work view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Browse_Work(strPerid,strResid,"2");

			lit_EnWork.DataSource = myDataView;
			lit_EnWork.DataBind();
			myDataView.Dispose();
		}
            
		/// <summary>
		/// Ordinals 8 to 11 hold trade, company type, size and region; 14 is the job description
		/// and 15 the reason for leaving.
		/// </summary>
		protected void EnWork_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnWorkDate = (Label)e.Item.FindControl("lbl_EnWorkDate");
				Label lbl_EnCompanyTrade = (Label)e.Item.FindControl("lbl_EnCompanyTrade"); 
				Label lbl_EnCompanyProperty = (Label)e.Item.FindControl("lbl_EnCompanyProperty"); 
				Label lbl_EnCompanyEmployee = (Label)e.Item.FindControl("lbl_EnCompanyEmployee"); 
				Label lbl_EnJobDesc = (Label)e.Item.FindControl("lbl_EnJobDesc"); 
				Label lbl_EnLeavereason = (Label)e.Item.FindControl("lbl_EnLeavereason"); 

				//开始
				string strEnBeginYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnBeginMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//截至
				string strEnEndYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strEnEndMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				string strEnCompanyTrade =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				//公司类型
				string strEnCompanyPropertyID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				//公司规模
				string strEnCompanyEmployeeID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				//公司区域
				string strEnCompanyRegion =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				string strEnJobDesc =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				string strEnLeavereason=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				
				lbl_EnWorkDate.Text = strEnBeginYear +"/"+ strEnBeginMonth +" - ";
				if(strEnEndYear == "0")
                    lbl_EnWorkDate.Text +="Present";
				else
					lbl_EnWorkDate.Text += strEnEndYear +"/"+ strEnEndMonth +"";

				// The trade lookup is skipped when the column is null, and the label is then left
				// untouched.
				if(strEnCompanyTrade != System.DBNull.Value.ToString())
				{
					lbl_EnCompanyTrade.Text = syssb.System_Trade_Read(strEnCompanyTrade,"2");
				}

				// Company type text is looked up only for a non-null ID other than "0".
				if(strEnCompanyPropertyID != System.DBNull.Value.ToString() && strEnCompanyPropertyID != "0")
					lbl_EnCompanyProperty.Text = syspub.Company_EnProperty(strEnCompanyPropertyID);

				// The size/location row appears if a region exists or the size ID is set and
				// non-zero. Company_EnEmployee is still called when only the region is present.
				if(strEnCompanyRegion.Length>0 || (strEnCompanyEmployeeID != System.DBNull.Value.ToString() && strEnCompanyEmployeeID != "0"))
				{
					lbl_EnCompanyEmployee.Text = "<TR bgColor=#ffffff>";
					lbl_EnCompanyEmployee.Text+= "<TD width=14%>Company Size:</TD><TD width=36%>"+ syspub.Company_EnEmployee(strEnCompanyEmployeeID) +"</TD>";
					lbl_EnCompanyEmployee.Text+= "<TD width=14%>Location:</TD><TD>"+ HttpUtility.HtmlEncode(strEnCompanyRegion) +"</TD>";
					lbl_EnCompanyEmployee.Text+= "</TR>";
				}
			    
				if(strEnJobDesc.Length>0)
				{
					strEnJobDesc = HttpUtility.HtmlEncode(strEnJobDesc);
					strEnJobDesc = strEnJobDesc.Replace("\n","<br>");
					strEnJobDesc = strEnJobDesc.Replace(" ","&nbsp;");
					lbl_EnJobDesc.Text = "<TR bgColor=#ffffff>";
					lbl_EnJobDesc.Text = lbl_EnJobDesc.Text + "<TD width=14%>Description:</TD><TD colSpan=3>"+strEnJobDesc+"</TD>";
					lbl_EnJobDesc.Text += "</TR>";
				}
				// The reason for leaving is encoded but, unlike the descriptions, its newlines and
				// spaces are left as they are.
				if(strEnLeavereason.Length>0)
				{
					lbl_EnLeavereason.Text = "<TR bgColor=#ffffff>";
					lbl_EnLeavereason.Text = lbl_EnLeavereason.Text + "<TD width=14%>Reason for Quit:</TD><TD colSpan=3>"+HttpUtility.HtmlEncode(strEnLeavereason)+"</TD>";
					lbl_EnLeavereason.Text += "</TR>";
				}
			}
		}
		#endregion    

		#region 读取语言技能
		//
		//读取语言技能
		//
		private void EnLanguage_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The language view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Language_List(strPerid,strResid,"2");

			lit_EnLanguage.DataSource = myDataView;
			lit_EnLanguage.DataBind();
			myDataView.Dispose();
		}
            
		protected void EnLanguage_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnLanguageName = (Label)e.Item.FindControl("lbl_EnLanguageName");
				Label lbl_EnMastery = (Label)e.Item.FindControl("lbl_EnMastery"); 

				string strEnLanguage =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnMaster  =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				// Language name comes from a syssb lookup and mastery from syspub; both are
				// assigned as returned.
				lbl_EnLanguageName.Text = syssb.System_Language_Read(strEnLanguage,"2");
				lbl_EnMastery.Text = syspub.Person_EnLanguageMastery(strEnMaster); 
			}
		}
		#endregion    

		#region 读取专业培训
		//
		//读取专业培训
		//
		private void EnTrain_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The training view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Browse_Train(strPerid,strResid,"2");

			lit_EnTrain.DataSource = myDataView;
			lit_EnTrain.DataBind();
			myDataView.Dispose();
		}
            
		protected void EnTrain_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnTrainDate = (Label)e.Item.FindControl("lbl_EnTrainDate");
				Label lbl_EnTrainDesc = (Label)e.Item.FindControl("lbl_EnTrainDesc"); 

				//开始时间
				string strEnBeginYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnBeginMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//结束时间
				string strEnEndYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strEnEndMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strEnTrainDesc =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				lbl_EnTrainDate.Text = strEnBeginYear +"/"+ strEnBeginMonth +" - ";
				// Same "Present" rule as the education and work dates: an end year of "0" replaces
				// the end part.
				if(strEnEndYear == "0")
					lbl_EnTrainDate.Text +="Present";
				else
					lbl_EnTrainDate.Text += strEnEndYear +"/"+ strEnEndMonth +"";

				// Training text at ordinal 11 gets the same encode, then newline and space
				// conversion, before being wrapped in a row.
				if(strEnTrainDesc.Length>0)
				{
					strEnTrainDesc = HttpUtility.HtmlEncode(strEnTrainDesc);
					strEnTrainDesc = strEnTrainDesc.Replace("\n","<br>");
					strEnTrainDesc = strEnTrainDesc.Replace(" ","&nbsp;");
					lbl_EnTrainDesc.Text = "<TR bgColor=#ffffff>";
					lbl_EnTrainDesc.Text = lbl_EnTrainDesc.Text + "<TD width=14%>Description:</TD><TD colSpan=3>"+strEnTrainDesc+"</TD>";
					lbl_EnTrainDesc.Text += "</TR>";
				}
			}
		}

		#endregion    

		#region 读取计算机技能
		//
		//读取计算机技能
		//
		private void EnItSkill_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The IT-skill view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Browse_ItSkill(strPerid,strResid,"2");

			lit_EnItSkill.DataSource = myDataView;
			lit_EnItSkill.DataBind();
			myDataView.Dispose();
		}
            
		protected void EnItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnSkillName = (Label)e.Item.FindControl("lbl_EnSkillName");
				Label lbl_EnItMastery = (Label)e.Item.FindControl("lbl_EnItMastery"); 

				string strEnItSkillDigID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnItSkillID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strEnMaster =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				// The skill name is a two-part lookup from ordinals 3 and 4. Mastery at ordinal 6
				// goes through the same syspub method as the language section.
				lbl_EnSkillName.Text = syssb.System_ItSkill_Read(strEnItSkillDigID,strEnItSkillID,"2");
				lbl_EnItMastery.Text = syspub.Person_EnLanguageMastery(strEnMaster);
			}
		}
		#endregion    

		#region 读取作品展示
		//
		//读取作品展示
		//
		private void EnItem_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The project view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Browse_Item(strPerid,strResid,"2");

			lit_EnItem.DataSource = myDataView;
			lit_EnItem.DataBind();
			myDataView.Dispose();
		}
            
		protected void EnItem_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnItemDate = (Label)e.Item.FindControl("lbl_EnItemDate");
				Label lbl_EnSoftware = (Label)e.Item.FindControl("lbl_EnSoftware");
				Label lbl_EnHardware = (Label)e.Item.FindControl("lbl_EnHardware"); 
				Label lbl_EnToolName = (Label)e.Item.FindControl("lbl_EnToolName");
				Label lbl_EnItemDesc = (Label)e.Item.FindControl("lbl_EnItemDesc"); 
				Label lbl_EnBurdenDesc = (Label)e.Item.FindControl("lbl_EnBurdenDesc"); 

				//开始时间
				string strEnBeginYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnBeginMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//结束时间
				string strEnEndYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strEnEndMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				string strEnSoftware =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string strEnHardware =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strEnToolName =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strEnItemDesc =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string strEnBurdenDesc =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				
				lbl_EnItemDate.Text = strEnBeginYear +"/"+ strEnBeginMonth +" - ";
				if(strEnEndYear == "0")
					lbl_EnItemDate.Text +="Present";
				else
					lbl_EnItemDate.Text += strEnEndYear +"/"+ strEnEndMonth +"";

				// Software, hardware and tools each get their own encoded row, and only when their
				// column is non-empty.
				if(strEnSoftware.Length>0)
				{
					lbl_EnSoftware.Text = "<TR bgColor=#ffffff>";
					lbl_EnSoftware.Text = lbl_EnSoftware.Text + "<TD width=14%>Software:</TD><TD width=86%>"+HttpUtility.HtmlEncode(strEnSoftware)+"</TD>";
					lbl_EnSoftware.Text += "</TR>";
				}
				if(strEnHardware.Length>0)
				{
					lbl_EnHardware.Text = "<TR bgColor=#ffffff>";
					lbl_EnHardware.Text = lbl_EnHardware.Text + "<TD width=14%>Hardware:</TD><TD width=86%>"+HttpUtility.HtmlEncode(strEnHardware)+"</TD>";
					lbl_EnHardware.Text += "</TR>";
				}
				if(strEnToolName.Length>0)
				{
					lbl_EnToolName.Text = "<TR bgColor=#ffffff>";
					lbl_EnToolName.Text = lbl_EnToolName.Text + "<TD width=14%>Tools:</TD><TD width=86%>"+HttpUtility.HtmlEncode(strEnToolName)+"</TD>";
					lbl_EnToolName.Text += "</TR>";
				}

				// Project and responsibility descriptions go straight into their labels without
				// row markup, after the same encode-and-convert steps.
				if(strEnItemDesc.Length>0)
				{
					strEnItemDesc = HttpUtility.HtmlEncode(strEnItemDesc);
					strEnItemDesc = strEnItemDesc.Replace("\n","<br>");
					strEnItemDesc = strEnItemDesc.Replace(" ","&nbsp;");
					lbl_EnItemDesc.Text = strEnItemDesc;
				}

				if(strEnBurdenDesc.Length>0)
				{
					strEnBurdenDesc = HttpUtility.HtmlEncode(strEnBurdenDesc);
					strEnBurdenDesc = strEnBurdenDesc.Replace("\n","<br>");
					strEnBurdenDesc = strEnBurdenDesc.Replace(" ","&nbsp;");
					lbl_EnBurdenDesc.Text = strEnBurdenDesc;
				}

			}
		}

		#endregion    

		#region 读取证书资质
		//
		//读取证书资质
		//
		private void EnCert_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The certificate view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Browse_Certificate(strPerid,strResid,"2");

			lit_EnCert.DataSource = myDataView;
			lit_EnCert.DataBind();
			myDataView.Dispose();
		}
            
		protected void EnCert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnObtainDate = (Label)e.Item.FindControl("lbl_EnObtainDate");
				Label lbl_EnCertName = (Label)e.Item.FindControl("lbl_EnCertName"); 

				//开始时间
				string strEnBeginYear =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnBeginMonth =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strEnCertDigID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strEnCertID =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strCertItem =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				
				// Only the begin year and month are shown; certificates have no end date here.
				lbl_EnObtainDate.Text = strEnBeginYear +"/"+ strEnBeginMonth + "";
				
				// Free text at ordinal 7 wins when present. Otherwise the name comes from the
				// two-part lookup using ordinals 5 and 6.
				if(strCertItem.Length>0)
					lbl_EnCertName.Text = HttpUtility.HtmlEncode(strCertItem);
				else
					lbl_EnCertName.Text = syssb.System_Certificate_Read(strEnCertDigID,strEnCertID,"2");
			}
		}
		#endregion    

		#region 读取附加信息
		//
		//读取附加信息
		//
		private void EnAddons_Read()
		{
			string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

			// The additional-info view is bound and disposed like the other sections.
			DataView myDataView = resid.Person_Browse_Addons(strPerid,strResid,"2");

			lit_EnAddons.DataSource = myDataView;
			lit_EnAddons.DataBind();
			myDataView.Dispose();
		}
            
		protected void EnAddons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_EnTopic = (Label)e.Item.FindControl("lbl_EnTopic");
				Label lbl_EnAddonsDesc = (Label)e.Item.FindControl("lbl_EnAddonsDesc"); 

				string strEnTopic =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strEnAddonsDesc =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				// The topic code becomes fixed text through syspub; the free description is
				// encoded and converted only when non-empty.
				lbl_EnTopic.Text = syspub.Person_EnAddonsTopic(strEnTopic);

				if(strEnAddonsDesc.Length>0)
				{
					strEnAddonsDesc = HttpUtility.HtmlEncode(strEnAddonsDesc);
					strEnAddonsDesc = strEnAddonsDesc.Replace("\n","<br>");
					strEnAddonsDesc = strEnAddonsDesc.Replace(" ","&nbsp;");
					lbl_EnAddonsDesc.Text = strEnAddonsDesc;
				}
			}
		}
		#endregion    

        //
        //下载联系方式
        //
        protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
			string strSel;
            string strComid;
            string strComusername;
            
            // The IDs are parsed exactly as on page load, so the record and the redirect use the
            // same Perid and Resid that were rendered.
            string strPerid = "0";
            string strResid = "0";
			if(Request.Params["Perid"] != null && syspub.IsNumeric(Request.Params["Perid"].ToString()))
				strPerid = syspub.ReplaceString(Request.Params["Perid"].ToString()); 
			if(Request.Params["Resid"] != null && syspub.IsNumeric(Request.Params["Resid"].ToString()))
				strResid = syspub.ReplaceString(Request.Params["Resid"].ToString()); 

            //判断是否登录
			if(Session["Comid"] == null || Session["comUsername"] == null)
			{
                // Redirect(string) ends the response, so the session reads below run only for a
                // logged-in company. The return URL carries the current path and both IDs.
                Response.Redirect("../../Company/Login.aspx?PrevUrl="+ Request.CurrentExecutionFilePath.ToString() +"?Perid="+ strPerid +"&Resid="+ strResid);
			}

            strComid=Session["Comid"].ToString();
            strComusername=Session["comUsername"].ToString();

			// The quota is read for the session's company and username, with single quotes in the
			// username doubled for the SQL string literal.
			strSel = "Select ResumeNum From [bst_Company_Account] Where Comid=" + strComid + " And Username='"+ strComusername.Replace("'","''") +"'";
			SqlDataReader dr;
			dr = data.ReaderRow(strSel);
			if(dr != null)
			{
				// A count of zero or less writes a script that shows an alert and steps the
				// browser back, then ends the response. For a positive count the reader is closed
				// and the flow continues. With no matching account row, this check is skipped.
				if(Convert.ToInt32(dr["ResumeNum"].ToString())<=0)
				{
					Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
					Response.End();
				}
				dr.Close();
			}
			//判断是否下载次数
			strSel = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + strComid + " And Perid="+ strPerid +" And Resid="+ strResid;
			// An existing record for this company and resume only adds a click, so opening an
			// already-downloaded resume again does not use up the count.
			if(data.ReaderFlag(strSel) == true)
			{
				strSel = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + strComid + " And Perid="+ strPerid +" And Resid="+ strResid;
				data.UpdateData(strSel);
			}
			else
			{
                // A first download adds the record, with "0" as its last argument. The count is
                // then lowered by one, and the ResumeNum>0 condition keeps it from going below
                // zero.
                comdb.Company_ResumeDownload_Add(strComid,strComusername,strPerid,strResid,"0");

				strSel = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + strComid + " And Username='"+ strComusername.Replace("'","''") +"' And ResumeNum>0";
				data.UpdateData(strSel);
			}

			// Redirecting to the same page turns the next view into a fresh first request.
			// Page_Load then finds the download record, shows the contact panel and adds one more
			// click.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Perid="+ strPerid +"&Resid="+ strResid +"");
        }

    }
}
