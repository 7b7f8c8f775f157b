/*
 * Renders one resume in a Chinese part, an English part or both, picked from the comma list of
 * resume ids in the Param request value. It also lets a logged-in company spend a download credit
 * to unlock the candidate's contact details. On first load Page_Load reads the site settings,
 * hides every section panel and calls Load_ResumeList, which resolves one person id and resume id,
 * binds the side list through Load_ResumeListData and builds the main view through
 * Load_ResumeDetail. Load_ResumeDetail shows the panels of the sections the resume enables and
 * binds their DataLists; the ItemDataBound handlers turn coded values into text through the
 * DranoVio.Components helpers and build small HTML table rows as label text. The two basic-info
 * handlers also leave exactly one of four contact views visible: login prompt, contact details,
 * download button or out-of-credits notice. img_Download_Click records the purchase, deducts a
 * credit and redirects back so the page loads again with the contact details.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.Resume.Browse
{
	/// <summary>
	/// Page class whose state lives in public string fields and control fields. All data work
	/// happens on the first GET request: Page_Load does nothing on postback, and the click handler
	/// in this class ends with a redirect to a fresh GET.
	/// </summary>
	public class ResumeMultiList : System.Web.UI.Page
	{
        /// <summary>
        /// Site name read by Load_WebParameter; Load_ResumeDetail appends it to the Chinese page
        /// title.
        /// </summary>
        public string pub_WebName;	
		/// <summary>
		/// Site domain from the same settings row; appended to the English title in place of the
		/// site name.
		/// </summary>
		public string pub_WebDomain;
		public string pub_WebUrl;
		/// <summary>
		/// Page title. It is set only when the resume row has cnResume or enResume equal to "1",
		/// and the Chinese form wins when both are set.
		/// </summary>
		public string pub_ResumeTitle;
        /// <summary>
        /// Copy of the processed Param request value, stored by Load_ResumeListData. Fields are not
        /// kept across requests, so img_Download_Click reads Param from the request again instead
        /// of using this field.
        /// </summary>
        public string pub_Param;
        /// <summary>
        /// Id of the resume actually shown. It is set only after Load_ResumeDetail finds a matching
        /// row, so it stays null when the page redirects to the error page.
        /// </summary>
        public string pub_Resid;
        /// <summary>
        /// This field and the four after it are layout values. They come from the resume's template
        /// row, or from the fixed defaults in Load_ResumeDetail when no template row has that Tid.
        /// </summary>
        public string pub_Templateid;
        public string pub_BackColor;
        public string pub_Border;
        public string pub_ModlueColor;
        public string pub_ModlueFontColor;
 	
		/// <summary>
		/// Side list of every requested resume whose Flag is 1. Load_ResumeListData binds it once
		/// per first load.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_ResumeList;
		/// <summary>
		/// Outer containers for the Chinese and English parts. Both start hidden, and each is shown
		/// only when the resume row's cnResume or enResume is "1".
		/// </summary>
		protected System.Web.UI.WebControls.Panel pan_CnResume;
		protected System.Web.UI.WebControls.Panel pan_EnResume;

        /// <summary>
        /// DataLists for the Chinese part. A section's list is bound only when its State flag is
        /// "1", so lists of hidden sections receive no data at all.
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
        /// These two labels have no list of their own. ResumeBasic_ItemDataBound fills them from
        /// the basic-info row, and Load_ResumeDetail decides through pan_Appraise and pan_Skill
        /// whether they are seen.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_Appraise;
        protected System.Web.UI.WebControls.Label lbl_SkillDesc;


  	    /// <summary>
  	    /// Section panels for the Chinese part. Page_Load hides all of them before
  	    /// Load_ResumeDetail turns on the enabled ones.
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
 
        //联系方式
        protected System.Web.UI.WebControls.Label lbl_WorkObject;
        /// <summary>
        /// Page-level contact labels. ResumeBasic_ItemDataBound fills each with whole HTML table
        /// rows, and a label stays empty when its source column is empty.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_Contact1;
        protected System.Web.UI.WebControls.Label lbl_Contact2;
        protected System.Web.UI.WebControls.Label lbl_Contact3;
        protected System.Web.UI.WebControls.Label lbl_Email;
        protected System.Web.UI.WebControls.Label lbl_HomePage;
        protected System.Web.UI.WebControls.Label lbl_PostCode;
        protected System.Web.UI.WebControls.Label lbl_Address;
        /// <summary>
        /// Four alternative contact views. The basic-info handler leaves exactly one visible, based
        /// on the session login, an existing purchase record and the account's remaining credit.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_ViewContact;
        protected System.Web.UI.WebControls.Panel pan_ViewLogin;
        protected System.Web.UI.WebControls.Panel pan_ViewDownload;
        protected System.Web.UI.WebControls.Panel pan_ViewLost;
        /// <summary>
        /// Image button for spending a download credit; its handler is img_Download_Click.
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton img_Download;
 

        /// <summary>
        /// English counterparts of the Chinese lists. Their handlers pass language code "2" to the
        /// lookup helpers where the Chinese handlers pass "1".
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
        /// English appraisal and skill texts, filled by EnResumeBasic_ItemDataBound and shown or
        /// hidden through pan_EnAppraise and pan_EnSkill.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_EnAppraise;
        protected System.Web.UI.WebControls.Label lbl_EnSkillDesc;

  	    /// <summary>
  	    /// English section panels. Page_Load hides them, and Load_ResumeDetail shows them from the
  	    /// En-prefixed State columns.
  	    /// </summary>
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
 
        //联系方式
        protected System.Web.UI.WebControls.Label lbl_EnWorkObject;
        /// <summary>
        /// English contact labels, filled by EnResumeBasic_ItemDataBound with rows captioned in
        /// English.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_EnContact1;
        protected System.Web.UI.WebControls.Label lbl_EnContact2;
        protected System.Web.UI.WebControls.Label lbl_EnContact3;
        protected System.Web.UI.WebControls.Label lbl_EnEmail;
        protected System.Web.UI.WebControls.Label lbl_EnHomePage;
        protected System.Web.UI.WebControls.Label lbl_EnPostCode;
        protected System.Web.UI.WebControls.Label lbl_EnAddress;
        /// <summary>
        /// English copies of the four contact views. The English basic-info handler chooses among
        /// them with the same conditions as the Chinese one.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_EnViewContact;
        protected System.Web.UI.WebControls.Panel pan_EnViewLogin;
        protected System.Web.UI.WebControls.Panel pan_EnViewDownload;
        protected System.Web.UI.WebControls.Panel pan_EnViewLost;
        protected System.Web.UI.WebControls.ImageButton img_EnDownload;

		//类
		DranoVio.Components.Publics				bsPublics				=new DranoVio.Components.Publics();
		/// <summary>
		/// Component instances created with the page. bsDatabase is handed raw SQL text through
		/// ReaderRow, ReaderRows, ReaderFlag, ReaderDataView and UpdateData, while bsPublics and
		/// bsSystems turn stored codes into display wording for the given language code.
		/// </summary>
		DranoVio.Components.Systems				bsSystems				=new DranoVio.Components.Systems();
		DranoVio.Components.Database               bsDatabase              =new DranoVio.Components.Database();
		DranoVio.Components.ResumeDB				bsResumeDB				=new DranoVio.Components.ResumeDB();
		DranoVio.Components.CompanyDB				bsCompanyDB				=new DranoVio.Components.CompanyDB();

		/// <summary>
		/// Builds the whole page on the first request only; nothing here reloads on postback. The
		/// order matters: Load_WebParameter may end the response for a closed site before any
		/// resume query runs, and every panel is hidden before Load_ResumeList shows the enabled
		/// ones.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{    
				// Runs first so a closed site stops the request early. It also sets pub_WebName
				// and pub_WebDomain before Load_ResumeDetail builds the title from them.
				Load_WebParameter();
 
 
				//隐藏块
				pan_CnResume.Visible			=false;
				pan_EnResume.Visible			=false;
				//隐藏块
				pan_Appraise.Visible			=false;
				pan_Educate.Visible				=false;
				pan_Work.Visible				=false;
				pan_Language.Visible			=false;
				pan_Skill.Visible				=false;
				pan_Train.Visible				=false;
				pan_ItSkill.Visible				=false;
				pan_Item.Visible				=false;
				pan_Cert.Visible				=false;
				pan_Addons.Visible				=false;			
				//隐藏块
			    pan_EnAppraise.Visible			=false;
                pan_EnEducate.Visible			=false;
                pan_EnWork.Visible				=false;
                pan_EnLanguage.Visible			=false;
                pan_EnSkill.Visible				=false;
                pan_EnTrain.Visible				=false;
                pan_EnItSkill.Visible			=false;
                pan_EnItem.Visible				=false;
                pan_EnCert.Visible				=false;
                pan_EnAddons.Visible			=false;	

				// Resolves the ids from the request and binds the side list and detail view, or
				// redirects to the error page.
				Load_ResumeList();
	
			}  
		}

        //载入网站参数 标题
        void Load_WebParameter()
        {
            // Site id 0 selects the settings row. If ReaderRow returns null, no field is set, and
            // the site name and domain stay null, which string concatenation treats as empty text
            // in the title.
            int webid=0;
            DranoVio.Components.Systems bs = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr = bs.System_Parameter_Title(webid.ToString());
            if (dr != null)
            {
                // WebState is compared with "False", the text a boolean column gives through
                // ToString. Any other value, including the empty text from NULL, counts as an open
                // site.
                if (dr["WebState"].ToString() == "False")
                {
                    // 如果该网站暂时关闭则提示关闭原因
                    Response.Write(dr["CloseInfo"].ToString());
                    // The reader is closed before Response.End, because End stops the request at
                    // once and the lines below are not reached for a closed site.
                    dr.Close();
                    Response.End();
                }
                // Reached only for an open site; the reader is then closed after both values are
                // copied.
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();              
                dr.Close();
            }
        }

		#region Web Form Designer generated code
		/// <summary>
		/// Attaches Page_Load through InitializeComponent before base.OnInit, so the Load handler
		/// is in place before the page's later lifecycle events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//此调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
 
 
 
		//简历列表
		void Load_ResumeList()
		{
			// Entry point for the data part of the first load: it picks the person and resume ids,
			// then hands off to the list and detail loaders.
			string sqlstr;
			// param stays empty when Param is absent. perid and resid start as "0", which this
			// method treats as "not supplied or not numeric".
			string param="";
			string perid="0";
			string resid="0";
            string[] pdata;

            //获取传入参数
            if (Request.Params["Param"] != null)
                param = bsPublics.ReplaceString(Request.Params["Param"].ToString());
            // Perid and Resid are taken only when bsPublics.IsNumeric accepts them; otherwise they
            // stay "0". Request.Params searches the query string, form, cookies and server
            // variables together.
            if (Request.Params["Perid"] != null && bsPublics.IsNumeric(Request.Params["Perid"].ToString()))
                perid = bsPublics.ReplaceString(Request.Params["Perid"].ToString());
            if (Request.Params["Resid"] != null && bsPublics.IsNumeric(Request.Params["Resid"].ToString()))
                resid = bsPublics.ReplaceString(Request.Params["Resid"].ToString());
            // Param is required even when Perid and Resid are both given. Without it the visitor
            // is sent to the error page with code 1001.
            if (param != "")
            {
                //根据传入的Resid获取Perid值
                if (perid == "0" || resid == "0")
                {
                    // When either id is missing, the first entry of the comma list decides: Param
                    // "12,15" looks up Resid 12 and takes its Perid. A non-numeric first entry
                    // becomes 0, and if no row matches, perid and resid keep the values they had
                    // and Load_ResumeDetail is asked for those.
                    pdata = param.Split(',');
                    sqlstr = "Select Perid,Resid From [bst_Person_Resume] Where Resid=" + (bsPublics.IsNumeric(pdata[0]) ? pdata[0].ToString() : "0") + "";
                    SqlDataReader dr = bsDatabase.ReaderRow(sqlstr);
                    if (dr != null)
                    {
                        perid = dr["Perid"].ToString();
                        resid = dr["Resid"].ToString();
                        dr.Close();
                    }
                }
                // The side list takes every id in Param, and the detail view takes the one
                // resolved resume. The two use separate queries, and only the list filters on
                // Flag=1, so the shown resume need not appear in the list.
                Load_ResumeListData();
                Load_ResumeDetail(perid, resid);
            }
            else
                Response.Redirect("../../Public/Error.aspx?Param=1001&Prevurl=../../Company/");                		
		}

		//获取列表值
		void Load_ResumeListData()
		{
			string sqlstr;
			string param="";
            string[] pdata;
            int i;

            // Reads Param from the request again instead of receiving it from Load_ResumeList.
            // Both calls see the same request value, so they agree.
            if (Request.Params["Param"] != null)
                param = bsPublics.ReplaceString(Request.Params["Param"].ToString());
            // Stored before splitting, so the field holds the whole comma list.
            pub_Param=param;
            // Split never returns an empty array, so pdata[0] always exists; an empty string
            // splits into one empty entry.
            pdata = param.Split(',');
            // Only resumes with Flag=1 join the list, each paired with the person's Realname
            // through the shared Perid.
            sqlstr = "Select b.Perid,b.Realname,r.Resid From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
            // Builds an OR chain over every entry: Param "12,abc,15" gives (r.Resid=12 or
            // r.Resid=0 or r.Resid=15). An entry that IsNumeric rejects is replaced by 0 rather
            // than dropped, so the parentheses and or-joins stay well formed.
            sqlstr += " And (r.Resid=" + (bsPublics.IsNumeric(pdata[0]) ? pdata[0].ToString() : "0");
            for (i = 1; i < pdata.Length; i++)
                sqlstr += " or r.Resid=" + (bsPublics.IsNumeric(pdata[i]) ? pdata[i].ToString() : "0");
            // The most recently updated resume comes first.
            sqlstr += ") Order By r.UpdateDate Desc";
            DataView dv = bsDatabase.ReaderDataView(sqlstr);
            lit_ResumeList.DataSource=dv;
		    lit_ResumeList.DataBind ();
            // DataBind has already built the list items, so disposing the view afterwards does not
            // change what renders. Every loader in this class follows the same bind-then-dispose
            // order.
            dv.Dispose();
		}

		//载入简历
		void Load_ResumeDetail(string perid,string resid)
		{
			string sqlstr;
            SqlDataReader dr;
            string cnresume,enresume;
			// Five pieces of one query: the column list, the Perid filter, the Resid filter, the
			// rule that at least one language part is enabled, and an empty tail joined in order
			// below.
			string[] param = new string[5];

			// Column list for both parts: Chinese flags first, then the En-prefixed flags, then
			// TemplateID. All are read by name below, so their order here does not matter.
			param[0]="Select RealName,enRealName,cnResume,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,";
			param[0]+="EnResume,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID ";
			param[0]+="From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid";
			// perid and resid go into the text as given. They are IsNumeric-checked request
			// values, "0", or ids read back from the resume table in Load_ResumeList.
			param[1]=" Where r.Perid=" + perid;
			param[2]=" And Resid=" + resid;
			// A resume with neither cnResume nor enResume equal to 1 returns no row and takes the
			// error redirect below.
			param[3]=" And (cnResume=1 or enResume=1)";
			param[4]="";
        		
			sqlstr=param[0]+param[1]+param[2]+param[3]+param[4];
			// ReaderRow is used as returning either null or a reader already on its first row,
			// since fields are read without calling Read. This reader stays open until the end of
			// the method while the section loaders run their own queries.
			dr=bsDatabase.ReaderRow(sqlstr);
			// Found: the resume belongs to this person and has at least one language part enabled.
			if (dr!=null)
			{
				//简历ID
				pub_Resid=resid;

				//读取模板参数
				sqlstr="Select * From [bst_Person_Template] Where Tid=" + dr["TemplateID"].ToString();
				// Template lookup by the resume's TemplateID. When no row has that Tid, the else
				// branch sets Tid 1 and fixed colors instead.
				SqlDataReader dr1=bsDatabase.ReaderRow(sqlstr);
				if (dr1!=null)
				{
					//载入版面模式
					pub_Templateid=dr1["Tid"].ToString();
					pub_BackColor=dr1["BackColor"].ToString();
					pub_Border=dr1["Border"].ToString();
					pub_ModlueColor=dr1["ModlueColor"].ToString();
					pub_ModlueFontColor=dr1["ModlueFontColor"].ToString();	
                    dr1.Close();
				}
                else
                {
                    // Fixed fallback layout used when the template row is missing.
                    pub_Templateid = "1";
                    pub_BackColor = "#226995";
                    pub_Border = "#134A71";
                    pub_ModlueColor = "#226995";
                    pub_ModlueFontColor = "#1F6087";	
                }

                // Both flags are read as text, so only the exact string "1" enables a part.
                cnresume=dr["cnResume"].ToString();
                enresume=dr["enResume"].ToString();
                // The title prefers Chinese: with both parts enabled it becomes 个人简历 - <encoded
                // RealName> - <site name>. The person's name is HTML-encoded; the site name and
                // domain are used as stored.
                if (cnresume == "1")
                    pub_ResumeTitle = "个人简历 - " + HttpUtility.HtmlEncode(dr["RealName"].ToString()) + " - " + pub_WebName;
                else if (enresume == "1")
                    pub_ResumeTitle = "Personal Resume - " + HttpUtility.HtmlEncode(dr["enRealName"].ToString()) + " - " + pub_WebDomain;

				//显示模块

				//个人简历
				if (cnresume=="1")
				{
					//载入
					pan_CnResume.Visible=true;
					// The basic block loads before any section. Its row handler also fills
					// lbl_Appraise, lbl_SkillDesc and the contact views, so the panels below only
					// need to be shown or hidden.
					Load_ResumeBasic(perid,resid);	

					// The appraisal panel has no list of its own; its text comes from the
					// basic-info row, so only visibility is set here.
					if (dr["StateAppraise"].ToString()=="1")
						pan_Appraise.Visible=true;

					// Every section follows the same pattern: flag "1" shows the panel and binds
					// its list. Any other value, including the empty text from NULL, leaves both
					// the panel hidden and the list unbound.
					if (dr["StateEducate"].ToString()=="1" )
					{
						pan_Educate.Visible=true;
						Load_Educate(perid,resid);	
					}
					if (dr["StateWork"].ToString()=="1" )
					{
						pan_Work.Visible=true;
						Load_Work(perid,resid);	
					}
					if (dr["StateLanguage"].ToString()=="1" )
					{
						pan_Language.Visible=true;					
						Load_Language(perid,resid);
					}
					// The skill panel needs both StateSkill and SkillKeep to be "1". Its text,
					// lbl_SkillDesc, was filled from the basic-info row.
					if (dr["StateSkill"].ToString()=="1" && dr["SkillKeep"].ToString()=="1")
						pan_Skill.Visible=true;
					if (dr["StateTrain"].ToString()=="1" )
					{
						pan_Train.Visible=true;
						Load_Train(perid,resid);	
					}
					if (dr["StateIt"].ToString()=="1" )
					{
						pan_ItSkill.Visible=true;
						Load_ItSkill(perid,resid);	
					}				
					if (dr["StateItem"].ToString()=="1" )
					{
						pan_Item.Visible=true;
						Load_Item(perid,resid);	
					}
					if (dr["StateCert"].ToString()=="1" )
					{
						pan_Cert.Visible=true;
						Load_Cert(perid,resid);	
					}					
					if (dr["StateAddons"].ToString()=="1" )
					{
						pan_Addons.Visible=true;
						Load_Addons(perid,resid);	
					}
				}
	

				//英文简历
				if (enresume=="1")
				{
					// The English part follows the Chinese one step by step using the En-prefixed
					// flags. It can be shown together with the Chinese part.
					pan_EnResume.Visible=true;	
					Load_EnResumeBasic(perid,resid);

					if (dr["EnStateAppraise"].ToString()=="1")
						pan_EnAppraise.Visible=true;
					if (dr["EnStateEducate"].ToString()=="1" )
					{
						pan_EnEducate.Visible=true;
						Load_EnEducate(perid,resid);	
					}
					if (dr["EnStateWork"].ToString()=="1" )
					{
						pan_EnWork.Visible=true;
						Load_EnWork(perid,resid);	
					}
					if (dr["EnStateLanguage"].ToString()=="1" )
					{
						pan_EnLanguage.Visible=true;	
						Load_EnLanguage(perid,resid);
					}
					// Same double condition as the Chinese skill panel, using EnStateSkill and
					// EnSkillKeep.
					if (dr["EnStateSkill"].ToString()=="1" && dr["EnSkillKeep"].ToString()=="1")
						pan_EnSkill.Visible=true;
					if (dr["EnStateTrain"].ToString()=="1" )
					{
						pan_EnTrain.Visible=true;
						Load_EnTrain(perid,resid);	
					}
					if (dr["EnStateIt"].ToString()=="1" )
					{
						pan_EnItSkill.Visible=true;
						Load_EnItSkill(perid,resid);	
					}
					if (dr["EnStateItem"].ToString()=="1" )
					{
						pan_EnItem.Visible=true;
						Load_EnItem(perid,resid);	
					}
					if (dr["EnStateCert"].ToString()=="1" )
					{
						pan_EnCert.Visible=true;
						Load_EnCert(perid,resid);	
					}					
					if (dr["EnStateAddons"].ToString()=="1" )
					{
						pan_EnAddons.Visible=true;
						Load_EnAddons(perid,resid);	
					}
				}
				// Closed only after every section loader has run, because the flags above are read
				// from this reader throughout.
				dr.Close();
			}
			else
			{
				// No matching resume: the visitor is sent to the error page with code 1001.
				Response.Redirect("../../Public/Error.aspx?Param=1001&PrevUrl=../Company/");                		
				Response.End();
			}
		}


        #region 个人简历

        //载入个人简历
        void Load_ResumeBasic(string perid, string resid)
        {		    
            // Person_Browse_CResumeDetail returns the rows that ResumeBasic_ItemDataBound reads by
            // fixed column position. Changing the column order of that result would shift every
            // value read there.
            DataView dv = bsResumeDB.Person_Browse_CResumeDetail(perid, resid);
		    lit_ResumeBasic.DataSource=dv;
		    lit_ResumeBasic.DataBind();
            dv.Dispose();
        }

		
        //应聘基本信息
        protected void ResumeBasic_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Sixty slots of scratch text, of which only a few are used. Several slots are reused
            // for unrelated values in turn: param[3] holds a job code, then the postal address,
            // then the account end date.
            string[] param=new string[60];

            string perid;
            string resid;
            string coptions;
            string abroadoptions;
            string contactoptions;
            string contactoptions1;
            string contactoptions2;
            string contact;
            string contact1;
            string contact2;
            string sex;
            string marriage;
            string nation;
            string workplace;
            string workcity;
            string homeplace;
            string homecity;
            string degree;
            string polity;
            string graduate;
            string photofile;
            string photoview;
            string paytype;
            string payamount;
            string paycurrency;
            string worktype;
            string workyear;
            string currentjoblevel;
            string wishjobproperty;
            string wishpaytype,wishpayamount,wishpaycurrency,wishpaynegotiable,onjobdatestate,onjobdate,other;
            string appraise,skillkeep;

            string resumesign,address;
            string jobtypename;
            string partcity;
            int i;
            string trade;

            string attachview;

            // Header, footer and separator items carry no data row, so only normal and alternating
            // items are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // Controls are found by ID inside the item template. FindControl returns null for
                // an ID it cannot find, and the Text assignments below expect every one of these
                // controls to exist.
                Label lbl_resumesign = (Label)e.Item.FindControl("lbl_ResumeSign");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Marriage = (Label)e.Item.FindControl("lbl_Marriage");
                Label lbl_Nation = (Label)e.Item.FindControl("lbl_Nation");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_HomePlace = (Label)e.Item.FindControl("lbl_HomePlace");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_Polity = (Label)e.Item.FindControl("lbl_Polity");
                Label lbl_Graduate = (Label)e.Item.FindControl("lbl_Graduate");
                Label lbl_Photo = (Label)e.Item.FindControl("lbl_Photo");
                // Values are read by column position, not by name: index 0 is the resume id and 1
                // the person id. This perid comes from the row, not from the request, and it is
                // what the own-resume check below compares with the session.
                perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                marriage = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                nation = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                workplace = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                workcity = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                homeplace = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                homecity = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                polity = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                graduate = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                photofile = ((DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
                photoview = ((DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

                // Coded values become display text through the component helpers. The "1" argument
                // selects the Chinese wording, where the English handler passes "2".
                lbl_Sex.Text = bsPublics.Person_Sex(sex);
                lbl_Marriage.Text = bsPublics.Person_Marriage(marriage);
                lbl_Nation.Text = bsSystems.System_Nation_Read(nation, "1");
                lbl_WorkPlace.Text = bsSystems.System_Place_Read(workplace, workcity, "1");
                lbl_HomePlace.Text = bsSystems.System_Place_Read(homeplace, homecity, "1");
                lbl_Degree.Text = bsSystems.System_Degree_Read(degree, "1");
                // A graduation value such as "2005-07" is shown as 2005年07月: each '-' becomes 年, 月
                // is appended, and the result is HTML-encoded.
                if (graduate.Length > 0)
                    lbl_Graduate.Text = HttpUtility.HtmlEncode(graduate.Replace("-", "年") + "月");
                lbl_Polity.Text = bsPublics.Person_Polity(polity);
                // The uploaded photo is used only when photoview is "1" and a file name exists;
                // otherwise the default picture shows. The file name is attribute-encoded inside a
                // quoted src.
                if (photoview == "1" && photofile.Length > 0)
                    lbl_Photo.Text = "<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(photofile.ToString()) + "\" width=100 height=120>";
                else
                    lbl_Photo.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

                ///////////////////
                //求职意向区默认隐藏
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

                // Second block of fixed positions, indexes 33 to 61, covering the current job, pay
                // and wishes. param[3] and param[4] are the two parts of the current job type
                // code.
                worktype = ((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
                param[3] = ((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
                param[4] = ((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
                currentjoblevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
                workyear = ((DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
                abroadoptions = ((DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
                paytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
                paycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
                payamount = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                wishjobproperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
                wishpaytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
                wishpaycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
                wishpayamount = ((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
                wishpaynegotiable = ((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
                onjobdatestate = ((DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
                onjobdate = ((DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
                other = ((DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
                skillkeep = ((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

                // The wish area starts hidden and shows only when the value read from index 61
                // into skillkeep is "1".
                pan_CnWish.Visible = false;
                if (skillkeep == "1")
                    pan_CnWish.Visible = true;

                lbl_CurrentTrade.Text = bsSystems.System_Trade_Read(worktype, "1");
                lbl_CurrentJob.Text = bsSystems.System_JobType_Read(param[3], param[4], "1");
                lbl_CurrentJobLevel.Text = bsPublics.Person_CurrentJobLevel(currentjoblevel);
                lbl_WorkYears.Text = bsPublics.Public_WorkYears(workyear);
                // Current pay is shown only when an amount exists. The amount is encoded, while
                // the pay type and currency words come from bsPublics.
                if (payamount.Length > 0)
                    lbl_CurrentPay.Text = bsPublics.Public_PayType(paytype) + HttpUtility.HtmlEncode(payamount) + bsPublics.Public_PayCurrency(paycurrency);
                lbl_Abroad.Text = bsPublics.Person_Abroad(abroadoptions);
                lbl_WishJobProperty.Text = bsPublics.Public_JobProperty(wishjobproperty);

                //应聘行业
                if (param[5] != DBNull.Value.ToString())
                {
                    string[] parts6 = param[5].Split('|');
                    for (i = 0; i < parts6.Length - 1; i++)
                    {
                        trade = "";
                        trade = bsSystems.System_Trade_Read(parts6[i].ToString(),"1");
                        if (trade != "")
                            lbl_WishTrade.Text = lbl_WishTrade.Text + trade + "<br>";
                    }
                }
                //应聘职位
                if (param[6] != DBNull.Value.ToString())
                {
                    string[] parts7 = param[6].Split('|');            
			        for (i=0;i<parts7.Length-1;i++)
			        {
			            jobtypename="";
			            // Each job entry is two codes joined by '-': for "5-12|" the first entry
			            // gives "5" and "12". An entry needs its '-' because index 1 is read.
			            string[] jobtypedata=parts7[i].Split('-');
			            jobtypename=bsSystems.System_JobType_Read(jobtypedata[0].ToString(),	jobtypedata[1].ToString(),"1");
			            if (jobtypename!="")
			                lbl_WishJob.Text=lbl_WishJob.Text+ jobtypename + "<br>";
			        }
			    }
                //应聘地点
                if (param[7] != DBNull.Value.ToString())
                {
                    string[] parts8 = param[7].Split('|');            
			        for (i=0;i<parts8.Length-1;i++)
			        {
			            partcity = "";
			            // Places are also code pairs joined by '-'. Each found name is added after
			            // a leading 、, and after the loop the first character is cut, so "、A、B"
			            // becomes "A、B" (assuming the label starts empty).
			            string[] cityparty = parts8[i].Split('-');
			            partcity = bsSystems.System_Place_Read(cityparty[0].ToString(), cityparty[1].ToString(), "1");
			            if (partcity!="")
			                lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text + "、" + partcity;
			        }
			        if (lbl_WishWorkPlace.Text.Length>0)
				        lbl_WishWorkPlace.Text=lbl_WishWorkPlace.Text.Substring(1).ToString();
			    }
			    //薪资
			    if (wishpayamount.Length>0)
				    lbl_WishPay.Text = bsPublics.Public_PayType(wishpaytype)+ HttpUtility.HtmlEncode(wishpayamount) + bsPublics.Public_PayCurrency(wishpaycurrency);
				// The negotiable word 面议 is appended whether or not an amount was shown, so the
				// label can hold that word alone.
				if (wishpaynegotiable=="1")
					lbl_WishPay.Text+=" 面议";
				// An onjobdatestate other than "0" is a coded choice turned into text. For "0" the
				// stored date in onjobdate is shown as is, encoded.
				if (onjobdatestate!="0")
					lbl_OnJobDate.Text = bsPublics.Person_OnDateType(onjobdatestate);
				else
					lbl_OnJobDate.Text= HttpUtility.HtmlEncode(onjobdate);
				//应聘其他要求
				if (other.Length>0)
				{
					// Free text is HTML-encoded first, and only then are newlines turned into <br>
					// and spaces into &nbsp;. This order keeps the added markup working; encoding
					// afterwards would turn <br> into visible text.
					other=HttpUtility.HtmlEncode(other).Replace("\n","<br>");
					other=other.Replace(" ","&nbsp;");
					lbl_Require.Text="<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" +  other + "</td></tr>";
					lbl_Require.Text+="<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
				}
				///////////////

				//摘要
				resumesign="";
				// The summary is built from up to four label texts set above, so it must run after
				// them. Each part gets a " | " prefix and the first three characters are cut:
				// trade T and degree D give " | T | D", then "T | D". With no parts the summary
				// stays empty.
				if (lbl_CurrentTrade.Text.Length>0)
					resumesign=resumesign + " | " + lbl_CurrentTrade.Text.ToString();
				if (lbl_WorkYears.Text.Length>0)
					resumesign=resumesign + " | " + lbl_WorkYears.Text.ToString();
				if (lbl_Degree.Text.Length>0)
					resumesign=resumesign + " | " + lbl_Degree.Text.ToString();
				if (lbl_WorkPlace.Text.Length>0)
					resumesign=resumesign + " | " + lbl_WorkPlace.Text.ToString();
				if (resumesign.Length>3)
					resumesign=resumesign.Substring(3);
				lbl_resumesign.Text=resumesign;
				
               
			    //职业评价
			    appraise=((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
			    if(appraise.Length>0)
			    {
				    appraise=HttpUtility.HtmlEncode(appraise).Replace("\n","<br>");
				    appraise=appraise.Replace(" ","&nbsp;");
				    lbl_Appraise.Text=appraise;
			    }

			    //职业目标
                address = ((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
			    if(address.Length>0)
			    {
				    address=HttpUtility.HtmlEncode(address).Replace("\n","<br>");
				    address=address.Replace(" ","&nbsp;");
				    lbl_WorkObject.Text="<TR vAlign=top>";
				    lbl_WorkObject.Text+="<TD style=PADDING-LEFT: 5px>职业目标：</TD><TD>" + address + "</TD>";
				    lbl_WorkObject.Text+="</TR>";
				    lbl_WorkObject.Text+="<TR>";
				    lbl_WorkObject.Text+="<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
				    lbl_WorkObject.Text+="</TR>";
			    }
			    //技能说明
                attachview = ((DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
			    if(attachview.Length>0)
			    {
				    attachview=HttpUtility.HtmlEncode(attachview).Replace("\n","<br>");
				    attachview=attachview.Replace(" ","&nbsp;");
				    lbl_SkillDesc.Text=attachview;
			    }

			    //联系方式
                coptions=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                contact = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
			    contact1=((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
			    contact2=((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                contactoptions = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                contactoptions1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                contactoptions2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();

				//网页主页                     
                param[1] = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                //邮政编码
                param[2] = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                //通讯地址
                param[3] = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();


				//Email
                lbl_Email.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(coptions) + "\">" + HttpUtility.HtmlEncode(coptions) + "</a>";
				//联系方式1
				if (contactoptions!=System.DBNull.Value.ToString()&&contact.Length>0)
				{
					// A contact row is built only when both the way code and its value are
					// non-empty. The code becomes the caption through System_Contactway_Read, and
					// the value is encoded. The mailto line above is built even for an empty
					// address.
					param[0]=bsSystems.System_Contactway_Read(contactoptions,"1");
					lbl_Contact1.Text="<tr>";
					lbl_Contact1.Text+="<td width=14% style=PADDING-LEFT:5px>" + param[0] + "：</td>";
					lbl_Contact1.Text+="<td width=86%>" + HttpUtility.HtmlEncode(contact) + "</td>";
					lbl_Contact1.Text+="</tr>";
					lbl_Contact1.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				//联系方式2
                if (contactoptions1 != System.DBNull.Value.ToString() && contact1.Length > 0)
				{
                    param[0] = bsSystems.System_Contactway_Read(contactoptions1, "1");
					lbl_Contact2.Text="<tr>";
					lbl_Contact2.Text+="<td width=14% style=PADDING-LEFT:5px>"+ param[0] +"：</td>";
					lbl_Contact2.Text+="<td width=86%>" + HttpUtility.HtmlEncode(contact1) + "</td>";
					lbl_Contact2.Text+="</tr>";
					lbl_Contact2.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				//联系方式3
                if (contactoptions2 != System.DBNull.Value.ToString() && contact2.Length > 0)
				{
                    param[0] = bsSystems.System_Contactway_Read(contactoptions2, "1");
					lbl_Contact3.Text="<tr>";
				    lbl_Contact3.Text+="<td width=14% style=PADDING-LEFT:5px>"+ param[0] +"：</td>";
				    lbl_Contact3.Text+="<td width=86%>" + HttpUtility.HtmlEncode(contact2) + "</td>";
				    lbl_Contact3.Text+="</tr>";
				    lbl_Contact3.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				//个人主页
                if (param[1].Length > 0)
				{
					// The home page row uses HomePageLink, which links only http, https or
					// scheme-less values. The postcode check below trims first, so a value of only
					// spaces adds no row.
					lbl_HomePage.Text+="<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
					lbl_HomePage.Text+="<td width=86%>" + HomePageLink(param[1]) + "</td>";
					lbl_HomePage.Text+="</tr>";
					lbl_HomePage.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				} 
				//邮政编码
                if (param[2].Trim().Length > 0)
				{
					lbl_PostCode.Text+="<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
					lbl_PostCode.Text+="<td width=86%>" + HttpUtility.HtmlEncode(param[2].Trim().ToString()) + "</td>";
					lbl_PostCode.Text+="</tr>";
					lbl_PostCode.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
				//通讯地址
                if (param[3].Length > 0)
				{
					lbl_Address.Text+="<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
					lbl_Address.Text+="<td width=86%>" + HttpUtility.HtmlEncode(param[3]) + "</td>";
					lbl_Address.Text+="</tr>";
					lbl_Address.Text+="<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
				}
                /////////////
                string comid = "0";
                // Access state for the contact views. comid falls back to "0" when no company is
                // logged in; flag marks candidates viewing their own resume; dflag marks an
                // existing purchase record; accountflag marks an account with credit inside its
                // valid period.
                string flag = "0";
                string dflag = "0";
                string accountflag = "0";
                if (Session["Comid"] != null)
                    comid = Session["Comid"].ToString();

                //判断是否为自己的简历
                if (Session["Perid"] != null && perid == Session["Perid"].ToString())
                {
                    flag = "1";
                }

                //判断帐号是否购买了简历下载
                param[0] = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + comid + " And Perid=" + perid + " And Resid=" + resid + "";
                // ReaderFlag is used as a yes/no test for whether the query finds a row. A company
                // that already bought this resume gets dflag "1".
                if (bsDatabase.ReaderFlag(param[0]))
                {
                    dflag = "1";
                }

                //判断帐号是否有可用的简历下载数
                param[0] = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + comid + "";
                // Unlike ReaderRow, this reader is advanced with Read(), so a missing account row
                // leaves accountflag at "0". Credit counts only when ResumeNum is above 0 and now
                // lies between BeginDate and EndDate inclusive; for example, ResumeNum 3 with an
                // EndDate last month gives no credit.
                SqlDataReader dr=bsDatabase.ReaderRows(param[0]);
                if (dr.Read())
                {
                    param[1] = dr["ResumeNum"].ToString();
                    param[2] = dr["BeginDate"].ToString();
                    param[3] = dr["EndDate"].ToString();
                    if (Convert.ToInt32(param[1]) > 0 && Convert.ToDateTime(param[2]) <= System.DateTime.Now &&
                        Convert.ToDateTime(param[3]) >= System.DateTime.Now)
                    {
                        accountflag = "1";
                    }
                }
                // Closed whether or not a row was read.
                dr.Close();
               

                //显示判断	
                //未登录
                if (Session["Comid"] == null && Session["SuperName"] == null && flag == "0")
                {
                    pan_ViewLogin.Visible = true;
                    pan_ViewDownload.Visible = false;
                    pan_ViewLost.Visible = false;
                    pan_ViewContact.Visible = false;
                }
                else
                {
                    //已登录
                    pan_ViewLogin.Visible = false;

                    // All three views are reset here, so exactly one is turned on in the branches
                    // below.
                    pan_ViewDownload.Visible = false;
                    pan_ViewLost.Visible = false;
                    pan_ViewContact.Visible = false;
                    //已购买帐号或管理员或自己简历
                    if (dflag == "1" || Session["SuperName"] != null || flag == "1")
                    {
                        // Contact details show for a company with a purchase record, an admin
                        // session (SuperName) or the owner. Any other logged-in visitor sees the
                        // download button when accountflag is "1", else the out-of-credits panel.
                        pan_ViewContact.Visible = true;
                        //已购买则更新查看次数
                        if (dflag == "1")
                        {
                            // Each first load viewed by a purchasing company adds one to Clicks
                            // and refreshes UpdateDate on its purchase record, not only the load
                            // right after a download.
                            param[0] = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + comid + " And Perid=" + perid + " And Resid=" + resid + "";
                            bsDatabase.UpdateData(param[0]);
                        }
                    }
                    else
                    {

                        //有可用下载数
                        if (accountflag == "1")
                        {
                            //show Button
                            pan_ViewDownload.Visible = true;
                        }
                        else
                        {
                            //show label
                            pan_ViewLost.Visible = true;
                        }
                    }
                }


            }
        }

		//载入个人教育经历
		void Load_Educate(string perid,string resid)
		{
		    // Section loaders share one pattern: the resume component returns a DataView for the
		    // person, resume and language code "1", the list binds it, and the view is disposed.
		    DataView dv=bsResumeDB.Person_Browse_Educate(perid,resid,"1");
		    lit_Educate.DataSource=dv;
		    lit_Educate.DataBind ();
            dv.Dispose();
        }
		
		
        //个人教育经历
         protected void Educate_ItemDataBound(object sender, DataListItemEventArgs e)
         {
             // Slot numbers are not column numbers: param[5] holds column 3, and only the slots
             // assigned below carry data.
             string[] param = new string[20];

             if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
             {
                 Label lbl_EducateDate = (Label)e.Item.FindControl("lbl_EducateDate");
                 Label lbl_EducateDegree = (Label)e.Item.FindControl("lbl_EducateDegree");
                 Label lbl_Place = (Label)e.Item.FindControl("lbl_Place");
                 Label lbl_SpecialtyDesc = (Label)e.Item.FindControl("lbl_SpecialtyDesc");

                 // Start year and month, then end year and month, come from columns 3–6. They are
                 // followed by place (8), degree code (9), certificate (10) and description (13).
                 param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                 param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                 param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                 param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                 param[11] = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                 param[10] = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                 param[12] = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                 param[15] = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                 // Dates read start - end as year年month月. An end year of "0" means ongoing and
                 // prints 至今: start 2001/9 with end year 0 gives 2001年9月 - 至今.
                 lbl_EducateDate.Text = param[5] + "年" + param[6] + "月 - ";
                 if (param[7] == "0")
                     lbl_EducateDate.Text += "至今";
                 else
                     lbl_EducateDate.Text += param[7] + "年" + param[8] + "月";

                 lbl_EducateDegree.Text = bsSystems.System_Degree_Read(param[11], "1");
                 // The place and certificate row is added when either value exists, and the
                 // missing one prints as an empty cell.
                 if (param[10].Length > 0 || param[12].Length > 0)
                 {
                     lbl_Place.Text = "<TR bgColor=#ffffff>";
                     lbl_Place.Text += "<TD width=14%>所 在 地：</TD><TD width=36%>" + HttpUtility.HtmlEncode(param[10]) + "</TD>";
                     lbl_Place.Text += "<TD width=14%>证书：</TD><TD>" + HttpUtility.HtmlEncode(param[12]) + "</TD>";
                     lbl_Place.Text += "</TR>";
                 }
                 // The description is encoded first, then its line breaks and spaces are turned
                 // into markup, as for the other free-text fields.
                 if (param[15].Length > 0)
                 {
                     param[15] = HttpUtility.HtmlEncode(param[15]).Replace("\n", "<br>");
                     param[15] = param[15].Replace(" ", "&nbsp;");
                     lbl_SpecialtyDesc.Text = "<TR bgColor=#ffffff>";
                     lbl_SpecialtyDesc.Text += "<TD width=14%>专业描述：</TD><TD colSpan=3>" + param[15] + "</TD>";
                     lbl_SpecialtyDesc.Text += "</TR>";
                 }

             }
         }

		//载入个人工作经历
		void Load_Work(string perid,string resid)
		{
		    // Work history rows for language "1", bound with the shared loader pattern.
		    DataView dv=bsResumeDB.Person_Browse_Work(perid,resid,"1");
		    lit_Work.DataSource=dv;
		    lit_Work.DataBind ();
            dv.Dispose();
        }
		
		
	    //个人工作经历
        protected void Work_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Reads dates from columns 3–6, trade code (8), company property (9), size (10), work
            // place (11), job description (14) and leave reason (15).
            string[] param = new string[20];

		    if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
            {
                Label lbl_WorkDate=(Label)e.Item.FindControl("lbl_WorkDate");
                Label lbl_CompanyTrade=(Label)e.Item.FindControl("lbl_CompanyTrade");
                Label lbl_CompanyProperty=(Label)e.Item.FindControl("lbl_CompanyProperty");
                Label lbl_CompanyEmployee=(Label)e.Item.FindControl("lbl_CompanyEmployee");
                Label lbl_JobDesc=(Label)e.Item.FindControl("lbl_JobDesc");
                Label lbl_Leavereason=(Label)e.Item.FindControl("lbl_Leavereason"); 
                param[5]=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6]=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7]=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8]=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
         	    param[9]=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                param[12]=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                param[13]=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                param[14]=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                param[18]=((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                param[19]=((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                lbl_WorkDate.Text = param[5] + "年" + param[6] + "月 - ";
                if (param[7] == "0")
                    lbl_WorkDate.Text += "至今";
                else
                    lbl_WorkDate.Text += param[7] + "年" + param[8] + "月";

                // These guards compare with DBNull.Value.ToString(), the empty string, so they
                // only skip empty values. A property or size code of "0" is skipped as well.
                if (param[9] != System.DBNull.Value.ToString())
                lbl_CompanyTrade.Text=bsSystems.System_Trade_Read(param[9],"1");

                if (param[12] != System.DBNull.Value.ToString() && param[12] != "0")
                    lbl_CompanyProperty.Text = bsPublics.Company_Property(param[12]);
                // The size and location row appears when a location exists or the size code is
                // non-zero. Company_Employee is called even when only the location is present.
                if (param[14] != System.DBNull.Value.ToString() || (param[13]!=System.DBNull.Value.ToString()&&param[13]!="0"))
                {
                    lbl_CompanyEmployee.Text = "<TR bgColor=#ffffff>";
                    lbl_CompanyEmployee.Text+="<TD width=14%>公司规模：</TD><TD width=36%>" + bsPublics.Company_Employee(param[13]) + "</TD>";
                    lbl_CompanyEmployee.Text+="<TD width=14%>工作地点：</TD><TD>" + HttpUtility.HtmlEncode(param[14]) + "</TD>";
                    lbl_CompanyEmployee.Text+="</TR>";
                }
                // The job description keeps its line breaks through the encode-then-markup steps.
                // The leave reason below is only encoded, so its line breaks are not turned into
                // <br>.
                if (param[18] != System.DBNull.Value.ToString())
                {
                    param[18] = HttpUtility.HtmlEncode(param[18]).Replace("\n", "<br>");
                    param[18] = param[18].Replace(" ", "&nbsp;");
                    lbl_JobDesc.Text = "<TR bgColor=#ffffff>";
                    lbl_JobDesc.Text+="<TD width=14%>工作描述：</TD><TD colSpan=3>" + param[18] + "</TD>";
                    lbl_JobDesc.Text+="</TR>";
                }
                if (param[19] != System.DBNull.Value.ToString())
                {
                    lbl_Leavereason.Text = "<TR bgColor=#ffffff>";
                    lbl_Leavereason.Text+="<TD width=14%>离职原因：</TD><TD colSpan=3>" + HttpUtility.HtmlEncode(param[19]) + "</TD>";
                    lbl_Leavereason.Text+="</TR>";
                }
            }
        }

		//载入个人语言能力
		void Load_Language(string perid,string resid)
		{
		    // Language rows come from Person_Language_List rather than a Person_Browse_ method,
		    // but they are bound the same way.
		    DataView dv=bsResumeDB.Person_Language_List(perid,resid,"1");
			lit_Language.DataSource=dv;
			lit_Language.DataBind ();
            dv.Dispose();
        }



        //个人语言能力
        protected void Language_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The language code (column 3) and mastery code (column 4) are both turned into text
            // by lookups; no free text is written here.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_LanguageName=(Label)e.Item.FindControl("lbl_LanguageName");
                Label lbl_Mastery=(Label)e.Item.FindControl("lbl_Mastery"); 

		        param[5]=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
		        param[6]=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

		        lbl_LanguageName.Text=bsSystems.System_Language_Read(param[5],"1");
		        lbl_Mastery.Text=bsPublics.Person_LanguageMastery(param[6]);
            }
        }

		//载入个人培训
		void Load_Train(string perid,string resid)
		{
			// Training rows for language "1".
			DataView dv=bsResumeDB.Person_Browse_Train(perid,resid,"1");
			lit_Train.DataSource=dv;
			lit_Train.DataBind ();
            dv.Dispose();
        }
		
	 	
        //个人培训
        protected void Train_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Training uses the same date layout as education; its description sits at column 11.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_TrainDate = (Label)e.Item.FindControl("lbl_TrainDate");
                Label lbl_TrainDesc = (Label)e.Item.FindControl("lbl_TrainDesc");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                param[11] = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

                lbl_TrainDate.Text = param[5] + "年" + param[6] + "月 - ";
                if (param[7] == "0")
                    lbl_TrainDate.Text += "至今";
                else
                    lbl_TrainDate.Text += param[7] + "年" + param[8] + "月";

                // Only a non-empty description adds a row, converted with the encode-then-markup
                // steps.
                if (param[11].Length > 0)
                {
                    param[11] = HttpUtility.HtmlEncode(param[11]).Replace("\n", "<br>");
                    param[11] = param[11].Replace(" ", "&nbsp;");
                    lbl_TrainDesc.Text = "<TR bgColor=#ffffff>";
                    lbl_TrainDesc.Text += "<TD width=14%>课程描述：</TD><TD colSpan=3>" + param[11] + "</TD>";
                    lbl_TrainDesc.Text += "</TR>";
                }
            }
        }

		//载入个人IT技能
		void Load_ItSkill(string perid,string resid)
		{
		    // IT skill rows for language "1".
		    DataView dv=bsResumeDB.Person_Browse_ItSkill(perid,resid,"1");
		    lit_ItSkill.DataSource=dv;
		    lit_ItSkill.DataBind ();
            dv.Dispose();
        }
		
	 	
	    //个人IT技能
        protected void ItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The skill name comes from two codes in columns 3 and 4. The mastery code at column 6
            // uses the same Person_LanguageMastery wording as languages.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_SkillName = (Label)e.Item.FindControl("lbl_SkillName");
                Label lbl_ItMastery = (Label)e.Item.FindControl("lbl_ItMastery");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                lbl_SkillName.Text = bsSystems.System_ItSkill_Read(param[5], param[6], "1");
                lbl_ItMastery.Text = bsPublics.Person_LanguageMastery(param[8]);
            }
        }

		//载入个人项目经验
		void Load_Item(string perid,string resid)
		{
            // Project rows for language "1".
            DataView dv = bsResumeDB.Person_Browse_Item(perid, resid, "1");
		    lit_Item.DataSource=dv;
		    lit_Item.DataBind ();
            dv.Dispose();
        }
		
		
	     

        //个人项目经验
        protected void Item_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Project rows: columns 8–10 are single-line environment and tool texts that are only
            // encoded, while 11 and 12 are multi-line descriptions that keep their line breaks.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_ItemDate = (Label)e.Item.FindControl("lbl_ItemDate");
                Label lbl_Software = (Label)e.Item.FindControl("lbl_Software");
                Label lbl_Hardware = (Label)e.Item.FindControl("lbl_Hardware");
                Label lbl_ToolName = (Label)e.Item.FindControl("lbl_ToolName");
                Label lbl_ItemDesc = (Label)e.Item.FindControl("lbl_ItemDesc");
                Label lbl_BurdenDesc = (Label)e.Item.FindControl("lbl_BurdenDesc");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                param[11] = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                param[12] = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                param[13] = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                param[14] = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                param[15] = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();

                lbl_ItemDate.Text = param[5] + "年" + param[6] + "月 - ";
                if (param[7] == "0")
                    lbl_ItemDate.Text += "至今";
                else
                    lbl_ItemDate.Text += param[7] + "年" + param[8] + "月";

                // Each environment row is added only when its text is non-empty, so a project can
                // show any subset of the three.
                if (param[11].Length > 0)
                {
                    lbl_Software.Text = "<TR bgColor=#ffffff>";
                    lbl_Software.Text+="<TD width=14%>软件环境：</TD><TD width=86%>" + HttpUtility.HtmlEncode(param[11]) + "</TD>";
                    lbl_Software.Text+="</TR>";
                }
                if (param[12].Length > 0)
                {
                    lbl_Hardware.Text = "<TR bgColor=#ffffff>";
                    lbl_Hardware.Text+="<TD width=14%>硬件环境：</TD><TD width=86%>" + HttpUtility.HtmlEncode(param[12]) + "</TD>";
                    lbl_Hardware.Text+="</TR>";
                }
                if (param[13].Length > 0)
                {
                    lbl_ToolName.Text = "<TR bgColor=#ffffff>";
                    lbl_ToolName.Text+="<TD width=14%>开发工具：</TD><TD width=86%>" + HttpUtility.HtmlEncode(param[13]) + "</TD>";
                    lbl_ToolName.Text+="</TR>";
                }
                if (param[14].Length > 0)
                {
                    param[14] = HttpUtility.HtmlEncode(param[14]).Replace("\n", "<br>");
                    param[14] = param[14].Replace(" ", "&nbsp;");
                    lbl_ItemDesc.Text = param[14];
                }
                if (param[15].Length > 0)
                {
                    param[15] = HttpUtility.HtmlEncode(param[15]).Replace("\n", "<br>");
                    param[15] = param[15].Replace(" ", "&nbsp;");
                    lbl_BurdenDesc.Text = param[15];
                }
            }
        }

		//载入个人证书
		void Load_Cert(string perid,string resid)
		{
		    // Certificate rows for language "1".
		    DataView dv=bsResumeDB.Person_Browse_Certificate(perid,resid,"1");
		    lit_Cert.DataSource=dv;
		    lit_Cert.DataBind ();
            dv.Dispose();
        }
		

        //个人证书
        protected void Cert_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // A free-text certificate name at column 7 wins over the coded one. Columns 5 and 6
            // are looked up with System_Certificate_Read only when that name is empty.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_ObtainDate = (Label)e.Item.FindControl("lbl_ObtainDate");
                Label lbl_CertName = (Label)e.Item.FindControl("lbl_CertName");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                param[9] = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                // The obtain date uses columns 3 and 4 and has no end date.
                lbl_ObtainDate.Text = param[5] + "年" + param[6] + "月";
                if (param[9].Length > 0)
                    lbl_CertName.Text = HttpUtility.HtmlEncode(param[9]);
                else
                    lbl_CertName.Text = bsSystems.System_Certificate_Read(param[7], param[8], "1");
            }
        }

		//载入个人附加信息
		void Load_Addons(string perid,string resid)
		{
		    // Additional-information rows for language "1".
		    DataView dv=bsResumeDB.Person_Browse_Addons(perid,resid,"1");
		    lit_Addons.DataSource=dv;
		    lit_Addons.DataBind ();
            dv.Dispose();
        }
		
		
        //个人附加信息
        protected void Addons_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The topic code at column 3 becomes a title through Person_AddonsTopic. The
            // description at column 4 keeps its line breaks.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Topic = (Label)e.Item.FindControl("lbl_Topic");
                Label lbl_AddonsDesc = (Label)e.Item.FindControl("lbl_AddonsDesc");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                lbl_Topic.Text = bsPublics.Person_AddonsTopic(param[5]);
                if (param[6].Length > 0)
                {
                    param[6] = HttpUtility.HtmlEncode(param[6]).Replace("\n", "<br>");
                    param[6] = param[6].Replace(" ", "&nbsp;");
                    lbl_AddonsDesc.Text = param[6];
                }
            }
        }

        #endregion

        #region 英文简历


		//载入个人简历
		void Load_EnResumeBasic(string perid,string resid)
		{
		    // English basic data from Person_Browse_EResumeDetail. EnResumeBasic_ItemDataBound
		    // reads it at the same column positions as the Chinese handler, so both results need
		    // the same column order.
		    DataView dv=bsResumeDB.Person_Browse_EResumeDetail(perid,resid);
		    lit_EnResumeBasic.DataSource=dv;
		    lit_EnResumeBasic.DataBind ();
            dv.Dispose();
		}
		
	 	
		//应聘基本信息
 		protected void EnResumeBasic_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Mirrors ResumeBasic_ItemDataBound with En-prefixed control IDs, English wording
            // helpers and language code "2". The points where it differs are noted below.
            string[] param = new string[60];

            string perid;
            string resid;
            string coptions;
            string abroadoptions;
            string contactoptions;
            string contactoptions1;
            string contactoptions2;
            string contact;
            string contact1;
            string contact2;
            string sex;
            string marriage;
            string nation;
            string workplace;
            string workcity;
            string homeplace;
            string homecity;
            string degree;
            string polity;
            string graduate;
            string photofile;
            string photoview;
            string paytype;
            string payamount;
            string paycurrency;
            string worktype;
            string workyear;
            string currentjoblevel;
            string wishjobproperty;
            string wishpaytype, wishpayamount, wishpaycurrency, wishpaynegotiable, onjobdatestate, onjobdate, other;
            string appraise,skillkeep;

            string resumesign,address;
            string jobtypename;
            string partcity;
            int i;
            string trade;

            string attachview;

		    if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
		    {
                Label lbl_ResumeSign = (Label)e.Item.FindControl("lbl_EnResumeSign");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_EnSex");
                Label lbl_Marriage = (Label)e.Item.FindControl("lbl_EnMarriage");
                Label lbl_Nation = (Label)e.Item.FindControl("lbl_EnNation");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_EnWorkPlace");
                Label lbl_HomePlace = (Label)e.Item.FindControl("lbl_EnHomePlace");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_EnDegree");
                Label lbl_Polity = (Label)e.Item.FindControl("lbl_EnPolity");
                Label lbl_Graduate = (Label)e.Item.FindControl("lbl_EnGraduate");
                Label lbl_Photo = (Label)e.Item.FindControl("lbl_EnPhoto");
                perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                marriage = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                nation = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                workplace = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                workcity = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                homeplace = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                homecity = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                polity = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                graduate = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                photofile = ((DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
                photoview = ((DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

                // Sex, marriage and political status use the En-variant helpers, and the System_
                // lookups receive "2".
                lbl_Sex.Text = bsPublics.Person_EnSex(sex);
                lbl_Marriage.Text = bsPublics.Person_EnMarriage(marriage);
                lbl_Nation.Text = bsSystems.System_Nation_Read(nation, "2");
                lbl_WorkPlace.Text = bsSystems.System_Place_Read(workplace, workcity, "2");
                lbl_HomePlace.Text = bsSystems.System_Place_Read(homeplace, homecity, "2");
                lbl_Degree.Text = bsSystems.System_Degree_Read(degree, "2");
                // The graduation value is shown as stored, only encoded, with no 年/月 conversion.
                if (graduate.Length > 0)
                    lbl_Graduate.Text = HttpUtility.HtmlEncode(graduate);
                lbl_Polity.Text = bsPublics.Person_EnPolity(polity);
                // Same photo rule as the Chinese handler: an uploaded photo only when photoview is
                // "1" and a file name exists.
                if (photoview == "1" && photofile.Length > 0)
                    lbl_Photo.Text = "<img src=../../UpLoadfiles/Person/PhotoFile/" + photofile.ToString() + " width=100 height=120>";
                else
                    lbl_Photo.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

                ///////////////////
                //求职意向区默认隐藏
                Panel pan_EnWish = (Panel)e.Item.FindControl("pan_EnWish"); 
                Label lbl_CurrentTrade = (Label)e.Item.FindControl("lbl_EnCurrentTrade");
                Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_EnCurrentJob");
                Label lbl_CurrentJobLevel = (Label)e.Item.FindControl("lbl_EnCurrentJobLevel"); 
                Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_EnWorkYears");
                Label lbl_CurrentPay = (Label)e.Item.FindControl("lbl_EnCurrentPay");
                Label lbl_Abroad = (Label)e.Item.FindControl("lbl_EnAbroad");
                Label lbl_WishJobProperty = (Label)e.Item.FindControl("lbl_EnWishJobProperty"); 
                Label lbl_WishTrade = (Label)e.Item.FindControl("lbl_EnWishTrade");
                Label lbl_WishJob = (Label)e.Item.FindControl("lbl_EnWishJob");
                Label lbl_WishWorkPlace = (Label)e.Item.FindControl("lbl_EnWishWorkPlace");
                Label lbl_WishPay = (Label)e.Item.FindControl("lbl_EnWishPay");
                Label lbl_OnJobDate = (Label)e.Item.FindControl("lbl_EnOnJobDate"); 
                Label lbl_Require = (Label)e.Item.FindControl("lbl_EnRequire");

                worktype = ((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
                param[3] = ((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
                param[4] = ((DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
                currentjoblevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
                workyear = ((DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
                abroadoptions = ((DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
                paytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
                paycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
                payamount = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                wishjobproperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
                wishpaytype = ((DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
                wishpaycurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
                wishpayamount = ((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
                wishpaynegotiable = ((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
                onjobdatestate = ((DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
                onjobdate = ((DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
                other = ((DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
                skillkeep = ((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

                // The wish area shows only when skillkeep is "1", as in the Chinese handler.
                pan_EnWish.Visible = false;
                if (skillkeep == "1")
                    pan_EnWish.Visible = true;
             
                lbl_CurrentTrade.Text = bsSystems.System_Trade_Read(worktype, "2");
                lbl_CurrentJob.Text = bsSystems.System_JobType_Read(param[3], param[4], "2");
                lbl_CurrentJobLevel.Text = bsPublics.Person_EnCurrentJobLevel(currentjoblevel);
                lbl_WorkYears.Text = bsPublics.Public_EnWorkYears(workyear);
                if (payamount.Length > 0)
                    lbl_CurrentPay.Text = bsPublics.Public_EnPayType(paytype) + HttpUtility.HtmlEncode(payamount) + bsPublics.Public_EnPayCurrency(paycurrency);
                lbl_Abroad.Text = bsPublics.Person_EnAbroad(abroadoptions);
                lbl_WishJobProperty.Text = bsPublics.Public_EnJobProperty(wishjobproperty);


                //应聘行业
                if (param[5] != DBNull.Value.ToString())
                {
                    // Same '|'-terminated lists as the Chinese handler: the final empty piece is
                    // skipped and each code is looked up with "2".
                    string[] parts6 = param[5].Split('|');
                    for (i = 0; i < parts6.Length - 1; i++)
                    {
                        trade = "";
                        trade = bsSystems.System_Trade_Read(parts6[i].ToString(), "2");
                        if (trade != "")
                            lbl_WishTrade.Text = lbl_WishTrade.Text + trade + "<br>";
                    }
                }
                //应聘职位
                if (param[6] != DBNull.Value.ToString())
                {
                    string[] parts7 = param[6].Split('|');
			        for (i=0;i<parts7.Length-1;i++)
			        {
			            jobtypename = "";
                        string[] jobtypedata=parts7[i].Split('-');
                        jobtypename = bsSystems.System_JobType_Read(jobtypedata[0].ToString(),jobtypedata[1].ToString(), "2");
			            if (jobtypename!="")
			                lbl_WishJob.Text=lbl_WishJob.Text+ jobtypename + "<br>";
			        }
			    }
                //应聘地点
                if (param[7] != DBNull.Value.ToString())
                {
                    string[] parts8 = param[7].Split('|');
                    for (i = 0; i < parts8.Length - 1; i++)
                    {
                        partcity = "";
                        string[] cityparty = parts8[i].Split('-');
                        // Places are joined with 、 and the leading separator is cut, exactly as in
                        // the Chinese handler.
                        partcity = bsSystems.System_Place_Read(cityparty[0].ToString(), cityparty[1].ToString(), "2");
                        if (partcity != "")
                            lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text + "、" + partcity;
                    }
                    if (lbl_WishWorkPlace.Text.Length > 0)
                        lbl_WishWorkPlace.Text = lbl_WishWorkPlace.Text.Substring(1).ToString();
                }
                //薪资
                if (wishpayamount.Length > 0)
                    lbl_WishPay.Text = bsPublics.Public_EnPayType(wishpaytype) + HttpUtility.HtmlEncode(wishpayamount) + bsPublics.Public_EnPayCurrency(wishpaycurrency);
                // " Interview" is appended for a negotiable wish even when no amount was shown,
                // matching the Chinese handler's rule.
                if (wishpaynegotiable == "1")
                    lbl_WishPay.Text += " Interview";
                if (onjobdatestate != "0")
                    lbl_OnJobDate.Text = bsPublics.Person_EnOnDateType(onjobdatestate);
                else
                    lbl_OnJobDate.Text = HttpUtility.HtmlEncode(onjobdate);
                //应聘其他要求
                if (other.Length > 0)
                {
                    // Other requirements are encoded before <br> and &nbsp; are inserted, then
                    // wrapped in one table row and a divider row.
                    other = HttpUtility.HtmlEncode(other).Replace("\n", "<br>");
                    other = other.Replace(" ", "&nbsp;");
                    lbl_Require.Text = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + other + "</td></tr>";
                    lbl_Require.Text += "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                }
                ///////////////

                //摘要
                resumesign = "";
                // Same summary rule: " | T | D" is cut to "T | D", and with no parts the summary
                // stays empty.
                if (lbl_CurrentTrade.Text.Length > 0)
                    resumesign = resumesign + " | " + lbl_CurrentTrade.Text.ToString();
                if (lbl_WorkYears.Text.Length > 0)
                    resumesign = resumesign + " | " + lbl_WorkYears.Text.ToString();
                if (lbl_Degree.Text.Length > 0)
                    resumesign = resumesign + " | " + lbl_Degree.Text.ToString();
                if (lbl_WorkPlace.Text.Length > 0)
                    resumesign = resumesign + " | " + lbl_WorkPlace.Text.ToString();
                if (resumesign.Length > 3)
                    resumesign = resumesign.Substring(3);
                lbl_ResumeSign.Text = resumesign;


                //职业评价
                appraise = ((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
                if (appraise.Length > 0)
                {
                    appraise = HttpUtility.HtmlEncode(appraise).Replace("\n", "<br>");
                    appraise = appraise.Replace(" ", "&nbsp;");
                    // Goes to lbl_EnAppraise on the page, which pan_EnAppraise shows or hides.
                    lbl_EnAppraise.Text = appraise;
                }

                //职业目标
                address = ((DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
                if (address.Length > 0)
                {
                    address = HttpUtility.HtmlEncode(address).Replace("\n", "<br>");
                    address = address.Replace(" ", "&nbsp;");
                    // The objective becomes one table row in lbl_EnWorkObject plus a divider row,
                    // as in the Chinese handler.
                    lbl_EnWorkObject.Text = "<TR vAlign=top>";
                    lbl_EnWorkObject.Text += "<TD style=PADDING-LEFT: 5px>Objective:</TD><TD>" + address + "</TD>";
                    lbl_EnWorkObject.Text += "</TR>";
                    lbl_EnWorkObject.Text += "<TR>";
                    lbl_EnWorkObject.Text += "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
                    lbl_EnWorkObject.Text += "</TR>";
                }
                //技能说明
                attachview = ((DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
                if (attachview.Length > 0)
                {
                    attachview = HttpUtility.HtmlEncode(attachview).Replace("\n", "<br>");
                    attachview = attachview.Replace(" ", "&nbsp;");
                    lbl_EnSkillDesc.Text = attachview;
                }

                //联系方式
                coptions = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                contact = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                contact1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                contact2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                contactoptions = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                contactoptions1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                contactoptions2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();

                //网页主页                     
                param[1] = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                //邮政编码
                param[2] = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                //通讯地址
                param[3] = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();


                //Email
                lbl_EnEmail.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(coptions) + "\">" + HttpUtility.HtmlEncode(coptions) + "</a>";
                //联系方式1
                if (contactoptions != System.DBNull.Value.ToString() && contact.Length > 0)
                {
                    // Contact rows use the English contact-way wording and a ':' after the
                    // caption; the conditions match the Chinese handler.
                    param[0] = bsSystems.System_Contactway_Read(contactoptions, "2");
                    lbl_EnContact1.Text = "<tr>";
                    lbl_EnContact1.Text += "<td width=14% style=PADDING-LEFT:5px>" + param[0] + ":</td>";
                    lbl_EnContact1.Text += "<td width=86%>" + HttpUtility.HtmlEncode(contact) + "</td>";
                    lbl_EnContact1.Text += "</tr>";
                    lbl_EnContact1.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                //联系方式2
                if (contactoptions1 != System.DBNull.Value.ToString() && contact1.Length > 0)
                {
                    param[0] = bsSystems.System_Contactway_Read(contactoptions1, "2");
                    lbl_EnContact2.Text = "<tr>";
                    lbl_EnContact2.Text += "<td width=14% style=PADDING-LEFT:5px>" + param[0] + ":</td>";
                    lbl_EnContact2.Text += "<td width=86%>" + HttpUtility.HtmlEncode(contact1) + "</td>";
                    lbl_EnContact2.Text += "</tr>";
                    lbl_EnContact2.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                //联系方式3
                if (contactoptions2 != System.DBNull.Value.ToString() && contact2.Length > 0)
                {
                    param[0] = bsSystems.System_Contactway_Read(contactoptions2, "2");
                    lbl_EnContact3.Text = "<tr>";
                    lbl_EnContact3.Text += "<td width=14% style=PADDING-LEFT:5px>" + param[0] + ":</td>";
                    lbl_EnContact3.Text += "<td width=86%>" + HttpUtility.HtmlEncode(contact2) + "</td>";
                    lbl_EnContact3.Text += "</tr>";
                    lbl_EnContact3.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                //个人主页
                if (param[1].Length > 0)
                {
                    // Home page, postcode and address rows are appended with +=, under the same
                    // emptiness checks as the Chinese handler.
                    lbl_EnHomePage.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
                    lbl_EnHomePage.Text += "<td width=86%>" + HomePageLink(param[1]) + "</td>";
                    lbl_EnHomePage.Text += "</tr>";
                    lbl_EnHomePage.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                //邮政编码
                if (param[2].Trim().Length > 0)
                {
                    lbl_EnPostCode.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
                    lbl_EnPostCode.Text += "<td width=86%>" + HttpUtility.HtmlEncode(param[2].Trim().ToString()) + "</td>";
                    lbl_EnPostCode.Text += "</tr>";
                    lbl_EnPostCode.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                //通讯地址
                if (param[3].Length > 0)
                {
                    lbl_EnAddress.Text += "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
                    lbl_EnAddress.Text += "<td width=86%>" + HttpUtility.HtmlEncode(param[3]) + "</td>";
                    lbl_EnAddress.Text += "</tr>";
                    lbl_EnAddress.Text += "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                /////////////
                string comid = "0";
                // The access flags are computed here again, independently of the Chinese handler,
                // so a page showing both parts runs the purchase and account queries twice.
                string flag = "0";
                string dflag = "0";
                string accountflag = "0";
                if (Session["Comid"] != null)
                    comid = Session["Comid"].ToString();

                //判断是否为自己的简历
                if (Session["Perid"] != null && perid == Session["Perid"].ToString())
                {
                    flag = "1";
                }

                //判断帐号是否购买了简历下载
                param[0] = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + comid + " And Perid=" + perid + " And Resid=" + resid + "";
                // dflag is "1" when a purchase record exists for this company, person and resume.
                if (bsDatabase.ReaderFlag(param[0]))
                {
                    dflag = "1";
                }

                //判断帐号是否有可用的简历下载数
                param[0] = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + comid + "";
                // The same credit rule as the Chinese handler: ResumeNum above 0 and now within
                // BeginDate..EndDate.
                SqlDataReader dr = bsDatabase.ReaderRows(param[0]);
                if (dr.Read())
                {
                    param[1] = dr["ResumeNum"].ToString();
                    param[2] = dr["BeginDate"].ToString();
                    param[3] = dr["EndDate"].ToString();
                    if (Convert.ToInt32(param[1]) > 0 && Convert.ToDateTime(param[2]) <= System.DateTime.Now &&
                        Convert.ToDateTime(param[3]) >= System.DateTime.Now)
                    {
                        accountflag = "1";
                    }
                }
                dr.Close();

                //显示判断	
                //未登录
                if (Session["Comid"] == null && Session["SuperName"] == null && flag == "0")
                {
                    // The anonymous visitor sees only the English login prompt.
                    pan_EnViewLogin.Visible = true;
                    pan_EnViewDownload.Visible = false;
                    pan_EnViewLost.Visible = false;
                    pan_EnViewContact.Visible = false;
                }
                else
                {
                    //已登录
                    pan_EnViewLogin.Visible = false;

                    // All three views are reset before exactly one is shown below.
                    pan_EnViewDownload.Visible = false;
                    pan_EnViewLost.Visible = false;
                    pan_EnViewContact.Visible = false;
                    //已购买帐号或管理员或自己简历
                    if (dflag == "1" || Session["SuperName"] != null || flag == "1")
                    {
                        // Contact details show for a purchase, an admin or the owner. Unlike the
                        // Chinese handler, this branch does not update any Clicks counter.
                        pan_EnViewContact.Visible = true;
                    }
                    else
                    {

                        //有可用下载数
                        if (accountflag == "1")
                        {
                            //show Button
                            pan_EnViewDownload.Visible = true;
                        }
                        else
                        {
                            //show label
                            pan_EnViewLost.Visible = true;
                        }
                    }
                }	
		    }
		}

 
		//载入个人教育经历
		void Load_EnEducate(string perid,string resid)
		{
		    // English education rows: the shared loader pattern with code "2".
		    DataView dv=bsResumeDB.Person_Browse_Educate (perid,resid,"2");
		    lit_EnEducate.DataSource=dv;
		    lit_EnEducate.DataBind ();
            dv.Dispose();
        }
		
 		
 	 	
         //个人教育经历
         protected void EnEducate_ItemDataBound(object sender, DataListItemEventArgs e)
         {
             // Reads the same columns as Educate_ItemDataBound: dates 3–6, place 8, degree 9,
             // certificate 10 and description 13.
             string[] param = new string[20];

             if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
             {
                 Label lbl_EducateDate = (Label)e.Item.FindControl("lbl_EnEducateDate");
                 Label lbl_EducateDegree = (Label)e.Item.FindControl("lbl_EnEducateDegree");
                 Label lbl_Place = (Label)e.Item.FindControl("lbl_EnPlace");
                 Label lbl_SpecialtyDesc = (Label)e.Item.FindControl("lbl_EnSpecialtyDesc");

                 param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                 param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                 param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                 param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                 param[11] = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                 param[10] = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                 param[12] = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                 param[15] = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();


                 // English dates use year/month with Present: start 2001/9 with end year 0 gives
                 // 2001/9 - Present.
                 lbl_EducateDate.Text = param[5] + "/" + param[6] + " - ";
                 if (param[7] == "0")
                     lbl_EducateDate.Text += "Present";
                 else
                     lbl_EducateDate.Text += param[7] + "/" + param[8] + "";


                 lbl_EducateDegree.Text = bsSystems.System_Degree_Read(param[11], "2");
                 if (param[10].Length > 0 || param[12].Length > 0)
                 {
                     lbl_Place.Text = "<TR bgColor=#ffffff>";
                     lbl_Place.Text += "<TD width=14%>City:</TD><TD width=36%>" + HttpUtility.HtmlEncode(param[10]) + "</TD>";
                     lbl_Place.Text += "<TD width=14%>Certificate:</TD><TD>" + HttpUtility.HtmlEncode(param[12]) + "</TD>";
                     lbl_Place.Text += "</TR>";
                 }
                 // The description keeps its line breaks through encode-then-markup, under an
                 // English caption.
                 if (param[15].Length > 0)
                 {
                     param[15] = HttpUtility.HtmlEncode(param[15]).Replace("\n", "<br>");
                     param[15] = param[15].Replace(" ", "&nbsp;");
                     lbl_SpecialtyDesc.Text = "<TR bgColor=#ffffff>";
                     lbl_SpecialtyDesc.Text += "<TD width=14%>Description:</TD><TD colSpan=3>" + param[15] + "</TD>";
                     lbl_SpecialtyDesc.Text += "</TR>";
                 }
             }
         }

		//载入个人工作经历
		void Load_EnWork(string perid,string resid)
		{
		    // English work rows with code "2".
		    DataView dv=bsResumeDB.Person_Browse_Work (perid,resid,"2");
		    lit_EnWork.DataSource=dv;
		    lit_EnWork.DataBind ();
            dv.Dispose();
        }
		

        //个人工作经历
        protected void EnWork_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Same column positions as Work_ItemDataBound.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_WorkDate = (Label)e.Item.FindControl("lbl_EnWorkDate");
                Label lbl_CompanyTrade = (Label)e.Item.FindControl("lbl_EnCompanyTrade");
                Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_EnCompanyProperty");
                Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_EnCompanyEmployee");
                Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_EnJobDesc");
                Label lbl_Leavereason = (Label)e.Item.FindControl("lbl_EnLeavereason");
     
                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
         	    param[9]=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                param[12] = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                param[13] = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                param[14] = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                param[18] = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                param[19] = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                // Same date rule as the English education handler, with Present for an end year of
                // "0".
                lbl_WorkDate.Text = param[5] + "/" + param[6] + " - ";
                if (param[7] == "0")
                    lbl_WorkDate.Text += "Present";
                else
                    lbl_WorkDate.Text += param[7] + "/" + param[8] + "";


                if (param[9] != System.DBNull.Value.ToString())
                    lbl_CompanyTrade.Text = bsSystems.System_Trade_Read(param[9], "2");

				
                // Company_EnProperty and Company_EnEmployee supply the English wording. The guards
                // match Work_ItemDataBound: empty values and a "0" code are skipped.
                if (param[12] != System.DBNull.Value.ToString() && param[12] != "0")
                    lbl_CompanyProperty.Text = bsPublics.Company_EnProperty(param[12]);

                if (param[14] != System.DBNull.Value.ToString() || (param[13] != System.DBNull.Value.ToString() && param[13] != "0"))
                {
                    lbl_CompanyEmployee.Text = "<TR bgColor=#ffffff>";
                    lbl_CompanyEmployee.Text += "<TD width=14%>Company Size:</TD><TD width=36%>" + bsPublics.Company_EnEmployee(param[13]) + "</TD>";
                    lbl_CompanyEmployee.Text += "<TD width=14%>Location:</TD><TD>" + HttpUtility.HtmlEncode(param[14]) + "</TD>";
                    lbl_CompanyEmployee.Text += "</TR>";
                }
                // As in the Chinese handler, the job description keeps its line breaks, while the
                // leave reason below is only encoded.
                if (param[18] != System.DBNull.Value.ToString())
                {
                    param[18] = HttpUtility.HtmlEncode(param[18]).Replace("\n", "<br>");
                    param[18] = param[18].Replace(" ", "&nbsp;");
                    lbl_JobDesc.Text = "<TR bgColor=#ffffff>";
                    lbl_JobDesc.Text += "<TD width=14%>Description:</TD><TD colSpan=3>" + param[18] + "</TD>";
                    lbl_JobDesc.Text += "</TR>";
                }
                if (param[19] != System.DBNull.Value.ToString())
                {
                    lbl_Leavereason.Text = "<TR bgColor=#ffffff>";
                    lbl_Leavereason.Text += "<TD width=14%>Reason for Quit:</TD><TD colSpan=3>" + HttpUtility.HtmlEncode(param[19]) + "</TD>";
                    lbl_Leavereason.Text += "</TR>";
                }
            }
        }

		//载入个人语言能力
		void Load_EnLanguage(string perid,string resid)
		{
		    // English language rows from Person_Language_List with code "2".
		    DataView dv=bsResumeDB.Person_Language_List(perid,resid,"2");
		    lit_EnLanguage.DataSource=dv;
		    lit_EnLanguage.DataBind ();
            dv.Dispose();
        }
		

	 	

        //个人语言能力
        protected void EnLanguage_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Language name and mastery from codes only, using the English mastery wording.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_LanguageName = (Label)e.Item.FindControl("lbl_EnLanguageName");
                Label lbl_Mastery = (Label)e.Item.FindControl("lbl_EnMastery");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                lbl_LanguageName.Text = bsSystems.System_Language_Read(param[5], "2");
                lbl_Mastery.Text = bsPublics.Person_EnLanguageMastery(param[6]);
            }
        }

		//载入个人培训
		void Load_EnTrain(string perid,string resid)
		{
			// English training rows with code "2".
			DataView dv=bsResumeDB.Person_Browse_Train (perid,resid,"2");
			lit_EnTrain.DataSource=dv;
			lit_EnTrain.DataBind ();
            dv.Dispose();
        }
		
	 	

        //个人培训
        protected void EnTrain_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Training dates use the English year/month layout; the description at column 11 adds
            // a row only when it is non-empty.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_TrainDate = (Label)e.Item.FindControl("lbl_EnTrainDate");
                Label lbl_TrainDesc = (Label)e.Item.FindControl("lbl_EnTrainDesc");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                param[11] = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

                lbl_TrainDate.Text = param[5] + "/" + param[6] + " - ";
                if (param[7] == "0")
                    lbl_TrainDate.Text += "Present";
                else
                    lbl_TrainDate.Text += param[7] + "/" + param[8] + "";

                if (param[11].Length > 0)
                {
                    param[11] = HttpUtility.HtmlEncode(param[11]).Replace("\n", "<br>");
                    param[11] = param[11].Replace(" ", "&nbsp;");
                    lbl_TrainDesc.Text = "<TR bgColor=#ffffff>";
                    lbl_TrainDesc.Text += "<TD width=14%>Description:</TD><TD colSpan=3>" + param[11] + "</TD>";
                    lbl_TrainDesc.Text += "</TR>";
                }
            }
        }

		//载入个人IT技能
		void Load_EnItSkill(string perid,string resid)
		{
		    // English IT skill rows with code "2".
		    DataView dv=bsResumeDB.Person_Browse_ItSkill(perid,resid,"2");
		    lit_EnItSkill.DataSource=dv;
		    lit_EnItSkill.DataBind ();
            dv.Dispose();
        }
		
	 	
        //个人IT技能
        protected void EnItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The skill name comes from two codes, and the mastery text uses
            // Person_EnLanguageMastery.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_SkillName = (Label)e.Item.FindControl("lbl_EnSkillName");
                Label lbl_ItMastery = (Label)e.Item.FindControl("lbl_EnItMastery");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                lbl_SkillName.Text = bsSystems.System_ItSkill_Read(param[5], param[6], "2");
                lbl_ItMastery.Text = bsPublics.Person_EnLanguageMastery(param[8]);
            }
        }

		//载入个人项目经验
		void Load_EnItem(string perid,string resid)
		{
		    // English project rows with code "2".
		    DataView dv=bsResumeDB.Person_Browse_Item(perid,resid,"2");
		    lit_EnItem.DataSource=dv;
		    lit_EnItem.DataBind ();
            dv.Dispose();
        }
		
	 	

        //个人项目经验
        protected void EnItem_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Same columns as Item_ItemDataBound: environment texts at 8–10 are only encoded, and
            // descriptions at 11–12 keep their line breaks.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_ItemDate = (Label)e.Item.FindControl("lbl_EnItemDate");
                Label lbl_Software = (Label)e.Item.FindControl("lbl_EnSoftware");
                Label lbl_Hardware = (Label)e.Item.FindControl("lbl_EnHardware");
                Label lbl_ToolName = (Label)e.Item.FindControl("lbl_EnToolName");
                Label lbl_ItemDesc = (Label)e.Item.FindControl("lbl_EnItemDesc");
                Label lbl_BurdenDesc = (Label)e.Item.FindControl("lbl_EnBurdenDesc");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                param[11] = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                param[12] = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                param[13] = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                param[14] = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                param[15] = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();

                lbl_ItemDate.Text = param[5] + "/" + param[6] + " - ";
                if (param[7] == "0")
                    lbl_ItemDate.Text += "Present";
                else
                    lbl_ItemDate.Text += param[7] + "/" + param[8] + "";

                if (param[11].Length > 0)
                {
                    lbl_Software.Text = "<TR bgColor=#ffffff>";
                    lbl_Software.Text += "<TD width=14%>Software:</TD><TD width=86%>" + HttpUtility.HtmlEncode(param[11]) + "</TD>";
                    lbl_Software.Text += "</TR>";
                }
                if (param[12].Length > 0)
                {
                    lbl_Hardware.Text = "<TR bgColor=#ffffff>";
                    lbl_Hardware.Text += "<TD width=14%>Hardware:</TD><TD width=86%>" + HttpUtility.HtmlEncode(param[12]) + "</TD>";
                    lbl_Hardware.Text += "</TR>";
                }
                if (param[13].Length > 0)
                {
                    lbl_ToolName.Text = "<TR bgColor=#ffffff>";
                    lbl_ToolName.Text += "<TD width=14%>Tools:</TD><TD width=86%>" + HttpUtility.HtmlEncode(param[13]) + "</TD>";
                    lbl_ToolName.Text += "</TR>";
                }
                if (param[14].Length > 0)
                {
                    param[14] = HttpUtility.HtmlEncode(param[14]).Replace("\n", "<br>");
                    param[14] = param[14].Replace(" ", "&nbsp;");
                    lbl_ItemDesc.Text = param[14];
                }
                if (param[15].Length > 0)
                {
                    param[15] = HttpUtility.HtmlEncode(param[15]).Replace("\n", "<br>");
                    param[15] = param[15].Replace(" ", "&nbsp;");
                    lbl_BurdenDesc.Text = param[15];
                }
            }
        }

		//载入个人证书
		void Load_EnCert(string perid,string resid)
		{
		    // English certificate rows with code "2".
		    DataView dv=bsResumeDB.Person_Browse_Certificate(perid,resid,"2");
		    lit_EnCert.DataSource=dv;
		    lit_EnCert.DataBind ();
            dv.Dispose();
        }
		

        //个人证书
        protected void EnCert_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The free-text name at column 7 wins; otherwise the coded certificate is looked up
            // with "2".
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_ObtainDate = (Label)e.Item.FindControl("lbl_EnObtainDate");
                Label lbl_CertName = (Label)e.Item.FindControl("lbl_EnCertName");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                param[7] = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                param[8] = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                param[9] = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                // The obtain date is year/month from columns 3 and 4.
                lbl_ObtainDate.Text = param[5] + "/" + param[6] + "";
                if (param[9].Length > 0)
                    lbl_CertName.Text = HttpUtility.HtmlEncode(param[9]);
                else
                    lbl_CertName.Text = bsSystems.System_Certificate_Read(param[7], param[8], "2");
            }
        }

		//载入个人附加信息
		void Load_EnAddons(string perid,string resid)
		{
		    // English additional-information rows with code "2".
		    DataView dv=bsResumeDB.Person_Browse_Addons(perid,resid,"2");
		    lit_EnAddons.DataSource=dv;
		    lit_EnAddons.DataBind ();
            dv.Dispose();
        }
		

        //个人附加信息
        protected void EnAddons_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The topic comes from Person_EnAddonsTopic, and the description keeps its line
            // breaks.
            string[] param = new string[20];

            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Topic = (Label)e.Item.FindControl("lbl_EnTopic");
                Label lbl_AddonsDesc = (Label)e.Item.FindControl("lbl_EnAddonsDesc");

                param[5] = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                param[6] = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                lbl_Topic.Text = bsPublics.Person_EnAddonsTopic(param[5]);

                if (param[6].Length > 0)
                {
                    param[6] = HttpUtility.HtmlEncode(param[6]).Replace("\n", "<br>");
                    param[6] = param[6].Replace(" ", "&nbsp;");
                    lbl_AddonsDesc.Text = param[6];
                }
            }
        }

        #endregion
 

         //立即下载
        protected void img_Download_Click(object sender, ImageClickEventArgs e)
        {
            // Spends a credit on the resume shown on this page. It resolves the ids the way
            // Load_ResumeList does, requires a company login, refuses when ResumeNum is 0 or less,
            // then either counts another click on an existing purchase or adds a purchase and
            // deducts one credit. It ends with a redirect to this page, which loads as a fresh
            // GET, so Page_Load rebuilds the page and the contact view can show.
            string sqlstr;
            string comid;
            string comname;
            string perid = "0";
            string resid = "0";
            string param = "";
            if (Request.Params["Param"] != null)
                param = bsPublics.ReplaceString(Request.Params["Param"].ToString());
            if (Request.Params["Perid"] != null && bsPublics.IsNumeric(Request.Params["Perid"].ToString()))
                perid = bsPublics.ReplaceString(Request.Params["Perid"].ToString());
            if (Request.Params["Resid"] != null && bsPublics.IsNumeric(Request.Params["Resid"].ToString()))
                resid = bsPublics.ReplaceString(Request.Params["Resid"].ToString());
            // Without Param the ids stay as read from Perid and Resid; unlike Load_ResumeList,
            // there is no error redirect here.
            if (param != "")
            {
                //根据传入的Resid获取Perid值
                if (perid == "0" || resid == "0")
                {
                    string[] pdata = param.Split(',');
                    sqlstr = "Select Perid,Resid From [bst_Person_Resume] Where Resid=" + (bsPublics.IsNumeric(pdata[0]) ? pdata[0].ToString() : "0") + "";
                    SqlDataReader dr = bsDatabase.ReaderRow(sqlstr);
                    if (dr != null)
                    {
                        perid = dr["Perid"].ToString();
                        resid = dr["Resid"].ToString();
                        dr.Close();
                    }
                }
            }
            //是否登录
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                // Not logged in as a company: Response.Redirect ends the request, so the session
                // reads below run only when both Comid and comUsername are set.
                Response.Redirect("../../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Perid=" + perid + "&Resid=" + resid + "");
            }
            comid = Session["Comid"].ToString();
            comname = Session["comUsername"].ToString();
            //判断帐号是否可以下载
            sqlstr = "Select ResumeNum From [bst_Company_Account] Where Comid=" + comid + " And Username='" + comname.Replace("'", "''") + "'";
            // The account is matched by both Comid and the session user name, with single quotes
            // doubled inside the name literal. If no account row is found the credit check is
            // skipped and the flow continues.
            SqlDataReader dr1 = bsDatabase.ReaderRow(sqlstr);
            if (dr1 != null)
            {
                if (Convert.ToInt32(dr1["ResumeNum"].ToString()) <= 0)
                {
                    // A ResumeNum of 0 or less shows an alert, steps back in the browser history
                    // and ends the request before any record is written.
                    Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
                    Response.End();
                }
                dr1.Close();
            }
            //判断是否单独购买了简历
            sqlstr = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + comid + " And Perid=" + perid + " And Resid=" + resid + "";
            // An existing purchase only increments Clicks, so buying the same resume again spends
            // no credit.
            if (bsDatabase.ReaderFlag(sqlstr))
            {
                sqlstr = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + comid + " And Perid=" + perid + " And Resid=" + resid + "";
                bsDatabase.UpdateData(sqlstr);
            }
            else
            {
                // New purchase: the record is added first, then one credit is deducted. The
                // ResumeNum>0 condition keeps the update from running on an account already at 0.
                bsCompanyDB.Company_ResumeDownload_Add(comid, comname, perid, resid, "0");
                //扣除简历数
                sqlstr = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + comid + " And Username='" + comname.Replace("'", "''") + "' And ResumeNum>0";
                bsDatabase.UpdateData(sqlstr);

            }

            // Redirects back with Param, Perid and Resid so the next GET resolves the same resume.
            // The company now has a purchase record, so the contact details show.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + param + "&Perid=" + perid + "&Resid=" + resid + "");
        }

        //个人主页链接
        private static string HomePageLink(string url)
        {
            // Turns a stored home page into HTML. The visible text is always the encoded original,
            // and a link is added unless the value starts with a scheme other than http or https.
            // A scheme here means a colon that comes before any '/', '?' or '#'.
            string text = HttpUtility.HtmlEncode(url);
            // The trimmed value drives the checks and the href, while the shown text keeps the
            // original spacing.
            string href = url.Trim();
            int colon = href.IndexOf(':');
            int end = href.IndexOfAny(new char[] { '/', '?', '#' });
            if (colon >= 0 && (end < 0 || colon < end) &&
                !href.StartsWith("http:", StringComparison.OrdinalIgnoreCase) &&
                !href.StartsWith("https:", StringComparison.OrdinalIgnoreCase))
                return text;
            // The href is attribute-encoded inside quotes, and target=_blank opens the link in a
            // new window.
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(href) + "\" target=_blank>" + text + "</a>";
        }

	}
}
