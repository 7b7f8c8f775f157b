/*
 * Shows one or more job-seeker resumes on a single page: a list of the resumes named in the
 * comma-separated Param query value, plus the full Chinese and/or English detail of one of them.
 * Page_Load needs the Subid session value, loads site header values, hides every section panel and
 * calls BindPage. BindPage works out one person id and one resume id, fills the list through
 * BindResume and the detail through BindContent. BindContent reads per-section flags and, for each
 * enabled section, shows its panel and binds a DataList whose ItemDataBound handler turns row
 * columns, read by position, into HTML label text. The basic-info handlers also choose whether the
 * viewer sees contact details, a login prompt, a download button or a no-quota notice, and
 * img_Download_Click records a download against the company account and reloads the page.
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
    /// Code-behind holding both language variants of the resume view. Every section exists twice,
    /// the second copy prefixed En, and the two sets are bound by parallel methods. These differ
    /// mainly in label wording, date format and the last argument passed to the lookup helpers: "1"
    /// on the Chinese side and "2" on the English side.
    /// </summary>
    public class ResumeMultiList : System.Web.UI.Page
    {
        /// <summary>
        /// Helper objects created fresh for each request. All database reads and writes on this
        /// page go through these objects, as do all code-to-text lookups such as trade, place,
        /// degree and contact-way names. Cls_CompanyDB is used only by the download handler.
        /// </summary>
        Publics Cls_Publics = new Publics();
        Systems Cls_Systems = new Systems();
        Database Cls_Data = new Database();
        ResumeDB Cls_ResumeDB = new ResumeDB();
        CompanyDB Cls_CompanyDB = new CompanyDB();
        /// <summary>
        /// Site values copied from the header row in BlankSubLogo. pub_WebName ends the Chinese
        /// page title and pub_WebDomain ends the English one, both built in BindContent. They stay
        /// null when the header query returns no row.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Site id taken from the session at the start of every request, before any other step;
        /// BlankSubLogo passes it to the header query.
        /// </summary>
        public string pub_Subid;
        public string pub_WebDomain;
        public string pub_WebUrl;
        /// <summary>
        /// Title text set in BindContent. The Chinese form is used when the Chinese flag equals
        /// "1"; otherwise the English form is used when the English flag does.
        /// </summary>
        public string pub_ResumeTitle;
        /// <summary>
        /// Field copy of the Param value. Only BindResume writes it. BindPage and
        /// img_Download_Click each declare a local of the same name, so their assignments never
        /// reach this field.
        /// </summary>
        public string pub_Param;
        /// <summary>
        /// Set by BindContent to the id of the resume whose detail is shown, once its row has been
        /// found. BindPage uses a local of the same name.
        /// </summary>
        public string pub_Resid;
        public string pub_LogoUrl;
        /// <summary>
        /// This and the following colour fields come either from the template row chosen in
        /// BindContent or, when no template row matches, from the fixed fallback values written
        /// there.
        /// </summary>
        public string pub_Templateid;
        public string pub_BackColor;
        public string pub_Border;
        public string pub_ModlueColor;
        public string pub_ModlueFontColor;

        /// <summary>
        /// Runs on every request, first or postback. Without a Subid in the session the browser is
        /// sent to the site index. Response.Redirect with a single argument ends the request, and
        /// the return keeps the rest of the method from running in any case.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null) { Response.Redirect("../../Index.aspx"); return; }
            pub_Subid = Session["Subid"].ToString();

            // Binding happens only on the first request. On a postback, which here means the
            // download button, nothing is rebound. img_Download_Click therefore ends by
            // redirecting to a fresh request, and that request binds the page again.
            if (!Page.IsPostBack)
            {
                // Must run before BindPage, because BindContent builds the title from pub_WebName
                // and pub_WebDomain. It can also end the whole response when the site header marks
                // the site as off.
                BlankSubLogo();

                // Every Chinese section panel starts hidden, and BindContent turns on only those
                // whose flag reads "1". A section panel left out of this list would stay at its
                // markup default even when its flag is off.
                pan_CnResume.Visible = false;
                pan_EnResume.Visible = false;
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

                // The English section panels, hidden for the same reason so that only sections
                // whose English flags read "1" appear.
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
                // Resolves the ids from the query string and binds the list and detail views. This
                // call is also reached when the site header row was missing, because BlankSubLogo
                // only ends the request on a closed site.
                BindPage();
            }
        }

        /// <summary>
        /// 获取当前域名信息
        /// </summary>
        private void BlankSubLogo()
        {
            // Reads the header row for the current site through Cls_Systems. When no row comes
            // back, the four pub_ site fields keep their null defaults. The reader is closed on
            // both the found and the not-found paths.
            SqlDataReader myReader = Cls_Systems.System_Parameter_SubHeader(pub_Subid);
            if (myReader.Read())
            {
                // When WebState reads "False", the stored CloseInfo text is written in place of
                // the page. Response.End then stops the request, so the field copies below and all
                // later binding are skipped.
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                // Copied only when the site is open; these values feed the title text and any
                // markup that reads the public fields.
                pub_WebName = myReader["WebName"].ToString();
                pub_WebUrl = myReader["WebUrl"].ToString();
                pub_WebDomain = myReader["WebDomain"].ToString();
                pub_LogoUrl = myReader["LogoUrl"].ToString();
            }
            // Closes the reader on the normal path; the closed-site path closed it before ending
            // the response.
            myReader.Close();
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Designer-style init override. InitializeComponent attaches Page_Load to the Load event,
        /// then the base class init runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Base init still runs after the handler is attached, so standard page initialisation
            // is kept.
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
        /// List of all resumes named in Param, bound in BindResume to person id, real name and
        /// resume id, newest update first.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_ResumeList;
        /// <summary>
        /// Outer container for the Chinese detail view. BindContent shows it only when the resume's
        /// Chinese flag reads "1", and the English container beside it follows the English flag in
        /// the same way.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_CnResume;
        protected System.Web.UI.WebControls.Panel pan_EnResume;

        //显示简历详细-中文简历
        protected System.Web.UI.WebControls.DataList lit_ResumeBasic;
        /// <summary>
        /// Chinese section DataLists. Each one is bound by its own Bind method and formatted row by
        /// row in the matching ItemDataBound handler; the basic-info list sits beside them.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_Educate;
        protected System.Web.UI.WebControls.DataList lit_Work;
        protected System.Web.UI.WebControls.DataList lit_Language;
        protected System.Web.UI.WebControls.DataList lit_Train;
        protected System.Web.UI.WebControls.DataList lit_ItSkill;
        protected System.Web.UI.WebControls.DataList lit_Item;
        protected System.Web.UI.WebControls.DataList lit_Cert;
        protected System.Web.UI.WebControls.DataList lit_Addons;

        /// <summary>
        /// Page-level labels for free-text sections. They are filled from inside
        /// ResumeBasic_ItemDataBound rather than from their own DataLists.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_Appraise;
        protected System.Web.UI.WebControls.Label lbl_SkillDesc;

        /// <summary>
        /// Chinese section panels. BindContent makes each one visible when its State flag reads
        /// "1", and Page_Load hides them all first.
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
        /// Page-level contact labels. ResumeBasic_ItemDataBound writes ready-made table rows into
        /// them, so the markup places them inside an existing table.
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
        /// The four access panels: contact details, login prompt, download offer and no-quota
        /// notice. ResumeBasic_ItemDataBound shows exactly one of them for any viewer who reaches
        /// that code.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_ViewContact;
        protected System.Web.UI.WebControls.Panel pan_ViewLogin;
        protected System.Web.UI.WebControls.Panel pan_ViewDownload;
        protected System.Web.UI.WebControls.Panel pan_ViewLost;
        /// <summary>
        /// Download button for the Chinese view; its click handler is img_Download_Click.
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton img_Download;

        //显示简历详细-英文简历
        protected System.Web.UI.WebControls.DataList lit_EnResumeBasic;
        /// <summary>
        /// English section DataLists, bound by the BindEn methods and formatted by the En handlers
        /// with English labels and slash-style dates.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_EnEducate;
        protected System.Web.UI.WebControls.DataList lit_EnWork;
        protected System.Web.UI.WebControls.DataList lit_EnLanguage;
        protected System.Web.UI.WebControls.DataList lit_EnTrain;
        protected System.Web.UI.WebControls.DataList lit_EnItSkill;
        protected System.Web.UI.WebControls.DataList lit_EnItem;
        protected System.Web.UI.WebControls.DataList lit_EnCert;
        protected System.Web.UI.WebControls.DataList lit_EnAddons;

        /// <summary>
        /// English free-text labels, filled from EnResumeBasic_ItemDataBound.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_EnAppraise;
        protected System.Web.UI.WebControls.Label lbl_EnSkillDesc;

        /// <summary>
        /// English section panels, shown by BindContent according to the En State flags.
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

        /// <summary>
        /// English contact labels, holding table-row HTML built in EnResumeBasic_ItemDataBound.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_EnWorkObject;
        protected System.Web.UI.WebControls.Label lbl_EnContact1;
        protected System.Web.UI.WebControls.Label lbl_EnContact2;
        protected System.Web.UI.WebControls.Label lbl_EnContact3;
        protected System.Web.UI.WebControls.Label lbl_EnEmail;
        protected System.Web.UI.WebControls.Label lbl_EnHomePage;
        protected System.Web.UI.WebControls.Label lbl_EnPostCode;
        protected System.Web.UI.WebControls.Label lbl_EnAddress;

        /// <summary>
        /// English access panels, set by the same rules as the Chinese ones. The English path does
        /// not update the download counter.
        /// </summary>
        protected System.Web.UI.WebControls.Panel pan_EnViewContact;
        protected System.Web.UI.WebControls.Panel pan_EnViewLogin;
        protected System.Web.UI.WebControls.Panel pan_EnViewDownload;
        protected System.Web.UI.WebControls.Panel pan_EnViewLost;
        /// <summary>
        /// Download button on the English view. No handler for it appears in this class.
        /// </summary>
        protected System.Web.UI.WebControls.ImageButton img_EnDownload;

        /// <summary>
        /// 简历编号格式化，非数字返回0
        /// </summary>
        private string NumericId(string pmValue)
        {
            // Turns any text into a number for direct use in SQL text. Parseable input is
            // normalised through long and anything else becomes "0". For example, "0042" gives
            // "42", " 7 " gives "7" because leading and trailing spaces are allowed, "-5" stays
            // "-5", and "12a" or "" give "0".
            long idValue;
            // Returning the parsed value's own ToString, rather than the input, strips leading
            // zeros and surrounding spaces from what goes into the query.
            if (long.TryParse(pmValue, out idValue)) return idValue.ToString();
            return "0";
        }

        /// <summary>
        /// 个人主页链接，非网页地址只显示文本
        /// </summary>
        private string HomePageLink(string pmUrl)
        {
            // Builds the home-page cell content. It returns a clickable link for web addresses and
            // encoded plain text for everything else.
            Uri pageUri;
            bool isWebUrl = Uri.TryCreate(pmUrl, UriKind.Absolute, out pageUri)
                ? (pageUri.Scheme == Uri.UriSchemeHttp || pageUri.Scheme == Uri.UriSchemeHttps)
                : pmUrl.IndexOf(':') < 0;
            // Non-web input is shown as HTML-encoded text, so it renders literally and carries no
            // markup.
            if (!isWebUrl) return HttpUtility.HtmlEncode(pmUrl);
            return "<a href=\"" + HttpUtility.HtmlAttributeEncode(pmUrl) + "\" target=_blank>" + HttpUtility.HtmlEncode(pmUrl) + "</a>";
        }

        /// <summary>
        /// Decides which resume the detail view shows, then binds the list and the detail. Without
        /// a Param value the visitor is sent to the error page, whatever Perid and Resid hold.
        /// </summary>
        private void BindPage()
        {
            // Locals shadow the fields of the same names. Both ids default to "0", which the code
            // below treats as "not supplied".
            string pub_Param = "";
            string pub_Perid = "0";
            string pub_Resid = "0";
            string SQLString = "";
            // Param is passed through Cls_Publics.ReplaceString before use; BindResume and the
            // download handler read it the same way.
            if (Request.Params["Param"] != null) pub_Param = Cls_Publics.ReplaceString(Request.Params["Param"].ToString());
            // A Perid or Resid replaces its default "0" only when Cls_Publics.IsNumeric accepts
            // it, so a non-numeric value counts as absent.
            if ((Request.Params["Perid"] != null) && Cls_Publics.IsNumeric((Request.Params["Perid"]).ToString())) pub_Perid = Cls_Publics.ReplaceString(Request.Params["Perid"].ToString());
            if ((Request.Params["Resid"] != null) && Cls_Publics.IsNumeric((Request.Params["Resid"]).ToString())) pub_Resid = Cls_Publics.ReplaceString(Request.Params["Resid"].ToString());
            // Param must be present even when Perid and Resid are both given; the list view is
            // always built from Param.
            if (pub_Param != "")
            {
                // When either id is still "0", both are looked up from the first resume id in
                // Param. With "?Param=12,34&Perid=5", the lookup runs because Resid is "0", and
                // both ids come from resume 12.
                if (pub_Perid == "0" || pub_Resid == "0")
                {
                    // Only the first entry is used for the detail view; the rest appear only in
                    // the list. A Param of ",5" makes the first entry empty, which NumericId turns
                    // into "0".
                    string[] pub_Paramv = pub_Param.Split(',');
                    // NumericId ensures only a whole number reaches the query text.
                    SQLString = "Select Perid,Resid From [bst_Person_Resume] Where Resid=" + NumericId(pub_Paramv[0].ToString());

                    // A null reader is taken as "no matching row". The non-null branch reads
                    // columns without calling Read, so it relies on ReaderRow returning a reader
                    // already on its row.
                    SqlDataReader myReader = Cls_Data.ReaderRow(SQLString);
                    // When no row matches, the ids keep their earlier values, possibly "0".
                    // BindContent then finds no detail row and redirects to the error page.
                    if (myReader != null)
                    {
                        pub_Perid = myReader["Perid"].ToString();
                        pub_Resid = myReader["Resid"].ToString();
                        myReader.Close();
                    }
                }

                // The list is bound before the detail, and from Param alone, so it lists all named
                // resumes whichever one is shown in detail.
                BindResume();
                // The ids passed here end up in SQL text inside BindContent. They come from
                // IsNumeric-checked query values, the Param lookup, or the "0" default.
                BindContent(pub_Perid, pub_Resid); 
            }   
            else Response.Redirect("../../c_Public/Error.aspx?Param=1001&Prevurl=../../Company/");
        }

        /// <summary>
        /// Binds the resume list for every id in Param. Only resumes with Flag=1 are included, and
        /// each is joined to its person's real name.
        /// </summary>
        private void BindResume()
        {
            // Param is read again from the request rather than passed in from BindPage.
            string pub_Param = "";
            string SQLString = "";
            if (Request.Params["Param"] != null) pub_Param = Cls_Publics.ReplaceString(Request.Params["Param"].ToString());
            // This is the only place the pub_Param field is set.
            this.pub_Param = pub_Param;
            // Each comma-separated piece becomes one OR term. Pieces that are empty or not numbers
            // become "Resid=0".
            string[] UsernameArray = pub_Param.Split(',');

            // The fixed part of the query; the id filter is appended in parentheses so that it
            // binds before the Flag condition.
            SQLString = "Select b.Perid,b.Realname,r.Resid From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 ";
            // The first id opens the parenthesis. Split always returns at least one element, so
            // index 0 exists even for an empty Param.
            SQLString = SQLString + " And (r.Resid=" + NumericId(UsernameArray[0].ToString()) + "";
            // Worked example: Param "12,x,34" gives "(r.Resid=12 or r.Resid=0 or r.Resid=34)".
            // Duplicates simply repeat a term and do not repeat the row.
            for (int i = 1; i < UsernameArray.Length; i++)
            {
                SQLString = SQLString + " or r.Resid=" + NumericId(UsernameArray[i].ToString()) + "";
            }
            // Closes the group and sorts the list with the most recently updated resume first.
            SQLString = SQLString + ") Order By r.UpdateDate Desc";
            // The view is disposed straight after DataBind. Binding has already copied the values
            // into the list items, so the list does not need the view afterwards.
            DataView Mydataview = Cls_Data.ReaderDataView(SQLString);
            this.lit_ResumeList.DataSource = Mydataview;
            this.lit_ResumeList.DataBind();
            Mydataview.Dispose();
        }

        /// <summary>
        /// Loads the flags for one resume and shows only the enabled sections in Chinese, English
        /// or both. It picks template colours and the title, then binds each visible section.
        /// </summary>
        private void BindContent(string pmPerid, string pmResid)
        {
            // The query joins the resume to its person and requires at least one language flag to
            // be set. A resume with neither flag gives no row and so ends at the error redirect.
            string SQLString = "Select RealName,enRealName,cnResume,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,EnResume,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID From [bst_Person_Resume] As r Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Perid=" + pmPerid.ToString() + " And Resid=" + pmResid.ToString() + " And (cnResume=1 or enResume=1)";
            // Same convention as in BindPage: null means no row, otherwise the reader is already
            // on the row.
            SqlDataReader myReader = Cls_Data.ReaderRow(SQLString);
            // The detail reader stays open while every section below is bound, so the section
            // queries run alongside it.
            if (myReader != null)
            {
                // Recorded only after the row is found, so pub_Resid stays null when the resume is
                // missing or has no language enabled.
                this.pub_Resid = pmResid.ToString();

                // Looks up the template chosen on the resume. Tid comes from the row just read.
                SQLString = "Select * From [bst_Person_Template] Where Tid=" + myReader["TemplateID"].ToString();
                SqlDataReader myReader1 = Cls_Data.ReaderRow(SQLString);
                // The first template row found supplies the id and all four colours.
                if (myReader1 != null)
                {
                    pub_Templateid = myReader1["Tid"].ToString();
                    pub_BackColor = myReader1["BackColor"].ToString();
                    pub_Border = myReader1["Border"].ToString();
                    pub_ModlueColor = myReader1["ModlueColor"].ToString();
                    pub_ModlueFontColor = myReader1["ModlueFontColor"].ToString();
                    myReader1.Close();
                }
                else 
                { 
                    // Fallback styling when no template row matches: template id "1" and fixed
                    // colour strings, so the markup always has values to use.
                    pub_Templateid = "1";
                    pub_BackColor = "#226995";
                    pub_Border = "#134A71";
                    pub_ModlueColor = "#226995";
                    pub_ModlueFontColor = "#1F6087";
                }

                // Flag values are compared as text equal to "1", so any other text counts as off.
                string ResumeSign = myReader["cnResume"].ToString();
                string ResumeEn = myReader["enResume"].ToString();

                // The Chinese title uses the Chinese real name and the site name. Only when the
                // Chinese flag is off does the English title, with the English name and
                // pub_WebDomain, take its place.
                if (ResumeSign == "1") pub_ResumeTitle = "个人简历 - " + myReader["RealName"].ToString() + " - " + pub_WebName;
                else if (ResumeEn == "1") pub_ResumeTitle = "Personal Resume - " + myReader["enRealName"].ToString() + " - " + pub_WebDomain;

                // 简历显示绑定
                #region 中文简历

                if (ResumeSign == "1")
                {
                    // Showing the outer container is not enough on its own; each inner section
                    // also needs its own flag, checked below.
                    this.pan_CnResume.Visible = true;

                    // Basic info is always bound when the Chinese flag is on. For the appraisal
                    // section the panel is only shown, because its text comes from this basic-info
                    // binding. The skill panel likewise needs both StateSkill and SkillKeep to
                    // read "1" and is filled by the basic-info handler.
                    BindResumeDetail(pmPerid, pmResid);
                    //自我评价
                    if (myReader["StateAppraise"].ToString() == "1") this.pan_Appraise.Visible = true;
                    //教育经历
                    if (myReader["StateEducate"].ToString() == "1") 
                    {
                        // A section's panel and its DataList are switched on together, so a hidden
                        // section is never queried.
                        this.pan_Educate.Visible = true;
                        // The last argument "1" selects the Chinese data for the shared
                        // Cls_ResumeDB method; the English path passes "2".
                        BindEducate(pmPerid, pmResid);
                    }
                    //工作经验
                    if (myReader["StateWork"].ToString() == "1") 
                    {
                        this.pan_Work.Visible = true;
                        BindWork(pmPerid, pmResid);
                    }
                    //语言能力
                    if (myReader["StateLanguage"].ToString() == "1") 
                    {
                        this.pan_Language.Visible = true;
                        BindLanguage(pmPerid, pmResid);
                    }
                    //技能特长
                    if (myReader["StateSkill"].ToString() == "1" && myReader["SkillKeep"].ToString() == "1") this.pan_Skill.Visible = true;
                    //培训经历
                    if (myReader["StateTrain"].ToString() == "1") 
                    { 
                        this.pan_Train.Visible = true;
                        BindTrain(pmPerid, pmResid);
                    }
                    //IT技能
                    if (myReader["StateIt"].ToString() == "1") 
                    {
                        this.pan_ItSkill.Visible = true;
                        BindItSkill(pmPerid, pmResid);
                    }
                    //项目经验
                    if (myReader["StateItem"].ToString() == "1") 
                    {
                        this.pan_Item.Visible = true;
                        BindItem(pmPerid, pmResid);
                    }
                    //证书
                    if (myReader["StateCert"].ToString() == "1") 
                    {
                        this.pan_Cert.Visible = true;
                        BindCert(pmPerid, pmResid);
                    }
                    //附加信息
                    if (myReader["StateAddons"].ToString() == "1") 
                    {
                        this.pan_Addons.Visible = true;
                        BindAddons(pmPerid, pmResid);
                    }
                }

                #endregion

                #region 英文简历

                // Checked separately rather than with else, so a resume with both flags set shows
                // both views one after the other.
                if (ResumeEn == "1")
                {
                    // The English container, independent of the Chinese one.
                    this.pan_EnResume.Visible = true;

                    // Binding the English basic info reruns the access checks and resets the
                    // English access panels from scratch.
                    BindEResumeDetail(pmPerid, pmResid);

                    //自我评价
                    if (myReader["EnStateAppraise"].ToString() == "1") this.pan_EnAppraise.Visible = true;
                    //教育经历
                    if (myReader["EnStateEducate"].ToString() == "1")
                    {
                        this.pan_EnEducate.Visible = true;
                        BindEnEducate(pmPerid, pmResid);
                    }
                    //工作经验
                    if (myReader["EnStateWork"].ToString() == "1")
                    {
                        this.pan_EnWork.Visible = true;
                        BindEnWork(pmPerid, pmResid);
                    }
                    //语言能力
                    if (myReader["EnStateLanguage"].ToString() == "1")
                    {
                        this.pan_EnLanguage.Visible = true;
                        BindEnLanguage(pmPerid, pmResid);
                    }
                    //技能特长
                    if (myReader["EnStateSkill"].ToString() == "1" && myReader["EnSkillKeep"].ToString() == "1") this.pan_EnSkill.Visible = true;
                    //培训经历
                    if (myReader["EnStateTrain"].ToString() == "1")
                    {
                        this.pan_EnTrain.Visible = true;
                        BindEnTrain(pmPerid, pmResid);
                    }
                    //IT技能
                    if (myReader["EnStateIt"].ToString() == "1")
                    {
                        this.pan_EnItSkill.Visible = true;
                        BindEnItSkill(pmPerid, pmResid);
                    }
                    //项目经验
                    if (myReader["EnStateItem"].ToString() == "1")
                    {
                        this.pan_EnItem.Visible = true;
                        BindEnItem(pmPerid, pmResid);
                    }
                    //证书
                    if (myReader["EnStateCert"].ToString() == "1")
                    {
                        this.pan_EnCert.Visible = true;
                        BindEnCert(pmPerid, pmResid);
                    }
                    //附加信息
                    if (myReader["EnStateAddons"].ToString() == "1")
                    {
                        this.pan_EnAddons.Visible = true;
                        BindEnAddons(pmPerid, pmResid);
                    }
                }

                #endregion

                // Closed only after every section has been bound, because the flags were read from
                // this reader throughout.
                myReader.Close();
            }
            else
            {
                // A missing detail row sends the visitor to the error page.
                Response.Redirect("../../c_Public/Error.aspx?Param=1001&PrevUrl=../Company/");
                // Response.End is kept after the redirect so that no further output follows.
                Response.End();
            }
        }

        /// <summary>
        /// Binds the Chinese basic-info list. ResumeBasic_ItemDataBound then formats the row and
        /// sets page-level labels and access panels.
        /// </summary>
        private void BindResumeDetail(string p_Perid, string p_Resid)
        {
            // The handler reads this view's columns by position, so it depends on the column order
            // returned by Person_Browse_CResumeDetail.
            DataView MyDataView = Cls_ResumeDB.Person_Browse_CResumeDetail(p_Perid, p_Resid);
            this.lit_ResumeBasic.DataSource = MyDataView;
            this.lit_ResumeBasic.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// 简历显示项格式
        /// </summary>
        protected void ResumeBasic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Only data rows are formatted. Header, footer and separator items have no DataItem,
            // and casting it would fail.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // FindControl looks up controls inside the current item template. A missing ID
                // gives null, and the assignments below would then throw.
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ResumeSign");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Marriage");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Nation");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
                System.Web.UI.WebControls.Label Label6 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_HomePlace");
                System.Web.UI.WebControls.Label Label7 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
                System.Web.UI.WebControls.Label Label8 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Polity");
                System.Web.UI.WebControls.Label Label9 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Graduate");
                System.Web.UI.WebControls.Label Label10 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Photo");

                //基本属性
                string pub_Perid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                // Columns are read by ordinal position: 0 is the resume id and 1 the person id.
                // Adding or reordering a column in the source query shifts the meaning of every
                // index here.
                string pub_Resid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                // Positions 4, 5, 8 and 9–15 hold the codes that the lookup helpers below turn
                // into display text.
                string pub_Sex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_Marriage = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_Nation = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_WorkProvince = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_WorkCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_HomeProvince = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string pub_HomeCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string pub_Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Polity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_GraduateDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                // Position 55 is the stored photo file name and 56 the flag that allows showing
                // it.
                string pub_PhotoUrl = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
                string pub_PhotoSign = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

                // Code-to-text lookups. The Cls_Systems readers take "1" for the Chinese text, and
                // both work and home place combine a province code with a city code.
                Label2.Text = Cls_Publics.Person_Sex(pub_Sex);
                Label3.Text = Cls_Publics.Person_Marriage(pub_Marriage);
                // Nation, place and degree text come from Cls_Systems lookups. Sex, marriage and
                // polity come from Cls_Publics formatters.
                Label4.Text = Cls_Systems.System_Nation_Read(pub_Nation, "1");
                Label5.Text = Cls_Systems.System_Place_Read(pub_WorkProvince, pub_WorkCity, "1");
                Label6.Text = Cls_Systems.System_Place_Read(pub_HomeProvince, pub_HomeCity, "1");
                Label7.Text = Cls_Systems.System_Degree_Read(pub_Degree, "1");
                // Turns a stored "yyyy-mm" into Chinese year and month form. "2005-07" becomes
                // 2005, the year character, 07, then the month character. An empty date leaves the
                // label empty.
                if (pub_GraduateDate.Length > 0) Label9.Text = pub_GraduateDate.Replace("-", "年") + "月";
                Label8.Text = Cls_Publics.Person_Polity(pub_Polity);
                // The uploaded photo is used only when the flag reads "1" and a file name exists,
                // and the name is attribute-encoded inside src. Otherwise a default image is
                // shown. Either way the size is fixed at 100 by 120.
                if (pub_PhotoSign == "1" && pub_PhotoUrl.Length > 0) Label10.Text = "<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(pub_PhotoUrl.ToString()) + "\" width=100 height=120>";
                else Label10.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

                // Job-wish block controls. The Pan_Show panel holding them is shown only when the
                // wish-display column reads "1".
                System.Web.UI.WebControls.Panel Pan_Show = (System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_CnWish");
                System.Web.UI.WebControls.Label Label11 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentTrade");
                System.Web.UI.WebControls.Label Label12 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJob");
                System.Web.UI.WebControls.Label Label13 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJobLevel");
                System.Web.UI.WebControls.Label Label14 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkYears");
                System.Web.UI.WebControls.Label Label15 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentPay");
                System.Web.UI.WebControls.Label Label16 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Abroad");
                System.Web.UI.WebControls.Label Label17 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishJobProperty");
                System.Web.UI.WebControls.Label Label18 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishTrade");
                System.Web.UI.WebControls.Label Label19 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishJob");
                System.Web.UI.WebControls.Label Label20 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishWorkPlace");
                System.Web.UI.WebControls.Label Label21 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WishPay");
                System.Web.UI.WebControls.Label Label22 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_OnJobDate");
                System.Web.UI.WebControls.Label Label23 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Require");

                //求职意向属性
                string pub_CurrentTrade = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
                // Job-wish columns, positions 33–51 plus 57 and 61. Position 41 is the current pay
                // amount, with 39 and 40 as its type and currency codes.
                string pub_CurrentJobType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
                string pub_CurrentJobValue = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
                string pub_CurrentJobLevel = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
                string pub_WorkYears = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
                string pub_CurrentPayType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
                string pub_CurrentPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                string pub_CurrentPayCurrency = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
                string pub_Abroad = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
                string pub_JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
                string pub_TradeList = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                string pub_JobTypeList = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
                string pub_WorkPlaceList = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
                string pub_WishPayType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
                string pub_WishPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
                string pub_WishPayCurrency = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
                string pub_PayInterview = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
                string pub_OnJobDateType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
                string pub_OnJobDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
                string pub_Requirement = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
                string pub_WishDisplay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

                // Hidden first, then shown only when the wish-display column reads "1".
                Pan_Show.Visible = false;
                if (pub_WishDisplay == "1") Pan_Show.Visible = true;
                // The current trade and job type are resolved here; their text also feeds the
                // summary line built further down.
                Label11.Text = Cls_Systems.System_Trade_Read(pub_CurrentTrade, "1");
                Label12.Text = Cls_Systems.System_JobType_Read(pub_CurrentJobType, pub_CurrentJobValue, "1");
                Label13.Text = Cls_Publics.Person_CurrentJobLevel(pub_CurrentJobLevel);
                Label14.Text = Cls_Publics.Public_WorkYears(pub_WorkYears);
                // The pay line is built only when an amount exists: type text, then the encoded
                // amount, then currency text.
                if (pub_CurrentPay.Length > 0) Label15.Text = Cls_Publics.Public_PayType(pub_CurrentPayType) + HttpUtility.HtmlEncode(pub_CurrentPay) + Cls_Publics.Public_PayCurrency(pub_CurrentPayCurrency);
                Label16.Text = Cls_Publics.Person_Abroad(pub_Abroad);
                Label17.Text = Cls_Publics.Public_JobProperty(pub_JobProperty);

                // Skips the wish-trade list when the column was null, because a null converts to
                // the same text that DBNull.Value gives.
                if (pub_TradeList != System.DBNull.Value.ToString())
                {
                    // The trade list is stored as ids each ending in '|'. The loop stops one short
                    // of the split length to skip the empty tail: "3|7|" splits into 3, 7 and an
                    // empty piece, and only 3 and 7 are read.
                    string[] pub_TradeIndex = pub_TradeList.Split('|');
                    string trade_result;
                    // Names that resolve to empty text are skipped, and each name found is
                    // followed by a line break.
                    for (int i = 0; i < pub_TradeIndex.Length - 1; i++)
                    {
                        trade_result = "";
                        trade_result = Cls_Systems.System_Trade_Read(pub_TradeIndex[i].ToString(), "1");
                        if (trade_result != "") 
                            Label18.Text = Label18.Text + trade_result + "<br>";
                    }
                }

                // Wish job types use the same '|' layout, but each entry is itself a "type-value"
                // pair.
                if (pub_JobTypeList != System.DBNull.Value.ToString())
                {
                    // For "5-12|6-3|" the entries "5-12" and "6-3" are read; each is split on '-'
                    // and passed as type and value.
                    string[] pub_JobTypeIndex = pub_JobTypeList.Split('|');
                    string jobtype_result;
                    for (int i = 0; i < pub_JobTypeIndex.Length - 1; i++)
                    {
                        // An entry without '-' has no second piece, and indexing
                        // pub_JobTypeTemp[1] then throws IndexOutOfRangeException.
                        string[] pub_JobTypeTemp = pub_JobTypeIndex[i].Split('-');
                        jobtype_result = "";
                        // Empty results are skipped, as with trades, so unknown codes leave no
                        // blank lines.
                        jobtype_result = Cls_Systems.System_JobType_Read(pub_JobTypeTemp[0].ToString(), pub_JobTypeTemp[1].ToString(), "1");
                        if (jobtype_result != "")
                            Label19.Text = Label19.Text + jobtype_result + "<br>";
                    }
                }

                // Wish work places are "province-city" pairs, separated and terminated by '|' like
                // the lists above.
                if (pub_WorkPlaceList != System.DBNull.Value.ToString())
                {
                    // Each resolved place is prefixed with the Chinese list separator rather than
                    // followed by a break, giving an inline list.
                    string[] pub_WorkPlaceArray = pub_WorkPlaceList.Split('|');
                    string workplace_result;
                    // Same one-short loop as above, which drops the empty piece after the final
                    // '|'.
                    for (int i = 0; i < pub_WorkPlaceArray.Length - 1; i++)
                    {
                        string[] pub_WorkPlaceTemp = pub_WorkPlaceArray[i].Split('-');
                        workplace_result = "";
                        workplace_result = Cls_Systems.System_Place_Read(pub_WorkPlaceTemp[0].ToString(), pub_WorkPlaceTemp[1].ToString(), "1");
                        // Builds text such as "、A、B" for two resolved places A and B.
                        if (workplace_result != "")
                            Label20.Text = Label20.Text + "、" + workplace_result;
                    }
                    // Removes the leading separator, which is one character: "、A、B" becomes "A、B".
                    if (Label20.Text.Length > 0) Label20.Text = Label20.Text.Substring(1).ToString();
                }
                // The wished pay is built only when an amount exists, with type and currency text
                // around the encoded amount.
                if (pub_WishPay.Length > 0)
                    Label21.Text = Cls_Publics.Public_PayType(pub_WishPayType) + HttpUtility.HtmlEncode(pub_WishPay) + Cls_Publics.Public_PayCurrency(pub_WishPayCurrency);

                // When the interview flag reads "1", a space and the negotiable word are appended.
                // With no amount the label then holds just that suffix.
                if (pub_PayInterview == "1")
                    Label21.Text = Label21.Text + " 面议";

                // Start date: any type code other than "0" is shown as its looked-up text. Code
                // "0" shows the stored date text, encoded.
                if (pub_OnJobDateType != "0") Label22.Text = Cls_Publics.Person_OnDateType(pub_OnJobDateType);
                else Label22.Text = HttpUtility.HtmlEncode(pub_OnJobDate);

                // Free text is HTML-encoded first, then newlines become <br> and spaces become
                // &nbsp;. Encoding must come first, or the inserted tags would themselves be
                // escaped.
                if (pub_Requirement.Length > 0)
                {
                    // Encoding turns any markup typed into the resume into literal text before it
                    // is placed into the table row.
                    pub_Requirement = HttpUtility.HtmlEncode(pub_Requirement);
                    pub_Requirement = pub_Requirement.Replace("\n", "<br>");
                    pub_Requirement = pub_Requirement.Replace(" ", "&nbsp;");
                    // The label holds whole table rows, plus a one-pixel divider row, so the
                    // markup must place it inside a table.
                    Label23.Text = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + pub_Requirement + "</td></tr>";
                    Label23.Text = Label23.Text + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                }

                // Builds a " | "-separated summary from current trade, work years, degree and work
                // place. Only non-empty parts are used, in that order.
                Label1.Text = "";
                // Each part adds a leading " | ". With trade A and degree C this gives " | A | C".
                if (Label11.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label11.Text.ToString();
                if (Label14.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label14.Text.ToString();
                if (Label7.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label7.Text.ToString();
                if (Label5.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label5.Text.ToString();
                // Drops the first three characters, the leading " | ", so " | A | C" becomes "A |
                // C". An empty summary stays empty.
                if (Label1.Text.Length > 3) Label1.Text = Label1.Text.Substring(3);

                // Positions 31 and 32 hold the self-appraisal and career objective. They go to
                // page-level labels, so if the view held several rows the last one bound would
                // decide them.
                string pub_Appraise = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
                string pub_WishObject = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
                // The appraisal text is encoded and line-formatted like the other free text.
                // BindContent decides whether its panel is visible.
                if (pub_Appraise.Length > 0)
                {
                    pub_Appraise = HttpUtility.HtmlEncode(pub_Appraise);
                    pub_Appraise = pub_Appraise.Replace("\n", "<br>");
                    pub_Appraise = pub_Appraise.Replace(" ", "&nbsp;");
                    this.lbl_Appraise.Text = pub_Appraise;
                }
                // The objective is written as a table row with a divider, and only when text
                // exists; otherwise the label keeps its empty default.
                if (pub_WishObject.Length > 0)
                {
                    pub_WishObject = HttpUtility.HtmlEncode(pub_WishObject);
                    pub_WishObject = pub_WishObject.Replace("\n", "<br>");
                    pub_WishObject = pub_WishObject.Replace(" ", "&nbsp;");
                    // The objective row goes into the page-level lbl_WorkObject, built in stages
                    // from table-row fragments.
                    this.lbl_WorkObject.Text = "<TR vAlign=top>";
                    this.lbl_WorkObject.Text = this.lbl_WorkObject.Text + "<TD style=PADDING-LEFT: 5px>职业目标：</TD><TD>" + pub_WishObject + "</TD>";
                    this.lbl_WorkObject.Text = this.lbl_WorkObject.Text + "</TR>";
                    this.lbl_WorkObject.Text = this.lbl_WorkObject.Text + "<TR>";
                    this.lbl_WorkObject.Text = this.lbl_WorkObject.Text + "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
                    this.lbl_WorkObject.Text = this.lbl_WorkObject.Text + "</TR>";
                }

                // Position 52 holds the skill description, shown in the skill panel only when
                // BindContent enabled that panel.
                string pub_SkillDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
                if (pub_SkillDesc.Length > 0)
                {
                    pub_SkillDesc = HttpUtility.HtmlEncode(pub_SkillDesc);
                    pub_SkillDesc = pub_SkillDesc.Replace("\n", "<br>");
                    pub_SkillDesc = pub_SkillDesc.Replace(" ", "&nbsp;");
                    this.lbl_SkillDesc.Text = pub_SkillDesc;
                }

                // Contact columns: 2 is email, 17–19 the three contact values, 20–22 their way
                // codes, 23 postcode, 24 address and 25 home page.
                string pub_Email = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string pub_Contact1Result = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string pub_Contact2Result = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string pub_Contact3Result = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string pub_Contact1Way = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                string pub_Contact2Way = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                string pub_Contact3Way = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
                string pub_HomePage = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string pub_PostCode = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                string pub_Address = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
                // The email link is written on every bind, even when the email is empty. The
                // address is attribute-encoded in href and HTML-encoded in the text.
                this.lbl_Email.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(pub_Email) + "\">" + HttpUtility.HtmlEncode(pub_Email) + "</a>";
                // A contact row appears only when its way code is not null and its value is not
                // empty. The way name comes from a lookup and the value is encoded.
                if (pub_Contact1Way != System.DBNull.Value.ToString() && pub_Contact1Result.Length > 0)
                {
                    string contact1Str;
                    // The lookup gives the label text for this way code; "1" selects the Chinese
                    // label.
                    contact1Str = Cls_Systems.System_Contactway_Read(pub_Contact1Way, "1");
                    this.lbl_Contact1.Text = "<tr>";
                    this.lbl_Contact1.Text = this.lbl_Contact1.Text + "<td width=14% style=PADDING-LEFT:5px>" + contact1Str + "：</td>";
                    this.lbl_Contact1.Text = this.lbl_Contact1.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Contact1Result) + "</td>";
                    this.lbl_Contact1.Text = this.lbl_Contact1.Text + "</tr>";
                    this.lbl_Contact1.Text = this.lbl_Contact1.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_Contact2Way != System.DBNull.Value.ToString() && pub_Contact2Result.Length > 0)
                {
                    string contact2Str;
                    contact2Str = Cls_Systems.System_Contactway_Read(pub_Contact2Way, "1");
                    this.lbl_Contact2.Text = "<tr>";
                    this.lbl_Contact2.Text = this.lbl_Contact2.Text + "<td width=14% style=PADDING-LEFT:5px>" + contact2Str + "：</td>";
                    this.lbl_Contact2.Text = this.lbl_Contact2.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Contact2Result) + "</td>";
                    this.lbl_Contact2.Text = this.lbl_Contact2.Text + "</tr>";
                    this.lbl_Contact2.Text = this.lbl_Contact2.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_Contact3Way != System.DBNull.Value.ToString() && pub_Contact3Result.Length > 0)
                {
                    string contact3Str;
                    contact3Str = Cls_Systems.System_Contactway_Read(pub_Contact3Way, "1");
                    this.lbl_Contact3.Text = "<tr>";
                    this.lbl_Contact3.Text = this.lbl_Contact3.Text + "<td width=14% style=PADDING-LEFT:5px>" + contact3Str + "：</td>";
                    this.lbl_Contact3.Text = this.lbl_Contact3.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Contact3Result) + "</td>";
                    this.lbl_Contact3.Text = this.lbl_Contact3.Text + "</tr>";
                    this.lbl_Contact3.Text = this.lbl_Contact3.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                // The home-page row uses HomePageLink, so only web addresses become links. It
                // appends to whatever the label already holds.
                if (pub_HomePage.Length > 0)
                {
                    this.lbl_HomePage.Text = this.lbl_HomePage.Text + "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
                    // HomePageLink applies its own encoding, so the result is placed here without
                    // further encoding.
                    this.lbl_HomePage.Text = this.lbl_HomePage.Text + "<td width=86%>" + HomePageLink(pub_HomePage) + "</td>";
                    this.lbl_HomePage.Text = this.lbl_HomePage.Text + "</tr>";
                    this.lbl_HomePage.Text = this.lbl_HomePage.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                // The postcode is trimmed before the length check, so a blank-padded postcode
                // makes no row.
                if (pub_PostCode.Trim().Length > 0)
                {
                    this.lbl_PostCode.Text = this.lbl_PostCode.Text + "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
                    this.lbl_PostCode.Text = this.lbl_PostCode.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_PostCode.Trim().ToString()) + "</td>";
                    this.lbl_PostCode.Text = this.lbl_PostCode.Text + "</tr>";
                    this.lbl_PostCode.Text = this.lbl_PostCode.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                // The address row is added only when text exists, with the value encoded.
                if (pub_Address.Length > 0)
                {
                    this.lbl_Address.Text = this.lbl_Address.Text + "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
                    this.lbl_Address.Text = this.lbl_Address.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Address) + "</td>";
                    this.lbl_Address.Text = this.lbl_Address.Text + "</tr>";
                    this.lbl_Address.Text = this.lbl_Address.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }

                // Access state for this viewer. Each flag is "0" or "1", and the company id
                // defaults to "0" when no company is in the session.
                string vbComid = "0";
                string vbPireflag = "0";
                string vbDownloadFlag = "0";
                string vbNumFlag = "0";
                string MyString;

                // A visitor without a company session queries with Comid=0 in both checks below.
                if (Session["Comid"] != null) vbComid = Session["Comid"].ToString();
                // The viewer counts as the owner when the session person id equals this resume's
                // person id.
                if (Session["Perid"] != null && pub_Perid == Session["Perid"].ToString())
                {
                    vbPireflag = "1";
                }
                //判断该个人信息是否被下载过
                MyString = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + vbComid + " And Perid=" + pub_Perid + " And Resid=" + pub_Resid;
                // ReaderFlag decides whether this company already has a download record for this
                // person and resume; a record means contact details may be shown.
                if (Cls_Data.ReaderFlag(MyString))
                {
                    vbDownloadFlag = "1";
                }
                //判断简历可下载余量
                MyString = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + vbComid;
                // Reads the company's remaining download count and the start and end of its valid
                // period.
                SqlDataReader myReader = Cls_Data.ReaderRows(MyString);
                DateTime UpdateDate;
                DateTime EndDate;
                // With no account row, vbNumFlag stays "0" and the no-quota notice is shown to a
                // logged-in non-owner.
                if (myReader.Read())
                {
                    // Convert.ToDateTime throws on text that is not a date, so both date columns
                    // must hold dates whenever a row exists.
                    UpdateDate = Convert.ToDateTime(myReader["BeginDate"].ToString());
                    EndDate = Convert.ToDateTime(myReader["EndDate"].ToString());
                    // Quota counts only when the remaining number is above 0 and now lies between
                    // the start and end dates, both ends included.
                    if (Convert.ToInt32(myReader["ResumeNum"].ToString()) > 0 && UpdateDate <= System.DateTime.Now && EndDate >= System.DateTime.Now)
                    {
                        vbNumFlag = "1";
                    }
                }
                // Closed before the panel choice; all the values needed have been copied into the
                // flags.
                myReader.Close();

                //查看简历权限判断
                if (Session["Comid"] == null && Session["SuperName"] == null && vbPireflag == "0")
                {
                    // Chosen when the viewer is neither a company, nor SuperName, nor the owner:
                    // only the login prompt is shown.
                    pan_ViewLogin.Visible = true;
                    pan_ViewDownload.Visible = false;
                    pan_ViewLost.Visible = false;
                    pan_ViewContact.Visible = false;
                }
                else
                {
                    // For any other viewer all four panels are reset first, so exactly one is
                    // turned on below.
                    pan_ViewLogin.Visible = false;
                    pan_ViewDownload.Visible = false;
                    pan_ViewLost.Visible = false;
                    pan_ViewContact.Visible = false;
                    // Contact details are shown to a company that already downloaded, to a
                    // SuperName session, and to the owner. Otherwise a company with quota sees the
                    // download offer, and one without sees the no-quota notice.
                    if (vbDownloadFlag == "1" || Session["SuperName"] != null || vbPireflag == "1")
                    {
                        pan_ViewContact.Visible = true;
                        // Only a real download record counts a view. The owner and SuperName views
                        // do not touch the counter.
                        if (vbDownloadFlag == "1")
                        {
                            // Each detail view by a company with a download record increases
                            // Clicks by one and stamps the update time.
                            MyString = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + vbComid + " And Perid=" + pub_Perid + " And Resid=" + pub_Resid;
                            Cls_Data.UpdateData(MyString);
                        }
                    }
                    else if (vbNumFlag == "1") pan_ViewDownload.Visible = true;
                    else pan_ViewLost.Visible = true;

                }
            }
        }

        /// <summary>
        /// Binds the Chinese education list; rows are formatted by Educate_ItemDataBound.
        /// </summary>
        private void BindEducate(string p_Perid, string p_Resid)
        {
            // The shared method takes "1" for the Chinese records, and the English binding calls
            // it with "2".
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Educate(p_Perid, p_Resid,"1");
            this.lit_Educate.DataSource = MyDataView;
            this.lit_Educate.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Formats one education row: date range, degree, an optional place and certificate row,
        /// and an optional description row.
        /// </summary>
        protected void Educate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Only data items carry a DataRowView, hence the item-type filter used by every
            // handler here.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EducateDate");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EducateDegree");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Place");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_SpecialtyDesc");
                // Positions 3–6 are begin year, begin month, end year and end month. 8 is the
                // school place, 9 the degree code, 10 the certificate and 13 the specialty text.
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_SchoolPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_Certificate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_SpecialtyDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                // Dates are joined with the Chinese year and month characters. Begin 2001/9 and
                // end 2005/7 read as 2001 year 9 month, a dash, then 2005 year 7 month.
                Label2.Text = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                // An end year of "0" means the period is still ongoing, and the "to present" text
                // replaces the end date.
                if (pub_EndYear == "0") Label2.Text = Label2.Text + "至今";
                else Label2.Text = Label2.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                // The degree code becomes text through the shared lookup with "1".
                Label3.Text = Cls_Systems.System_Degree_Read(pub_Degree, "1");

                // One table row holds both place and certificate. It appears when either is
                // present, and an absent one shows as an empty cell.
                if (pub_SchoolPlace.Length > 0 || pub_Certificate.Length > 0)
                {
                    Label4.Text = "<TR bgColor=#ffffff>";
                    Label4.Text = Label4.Text + "<TD width=14%>所 在 地：</TD><TD width=36%>" + HttpUtility.HtmlEncode(pub_SchoolPlace) + "</TD>";
                    Label4.Text = Label4.Text + "<TD width=14%>证书：</TD><TD>" + HttpUtility.HtmlEncode(pub_Certificate) + "</TD>";
                    Label4.Text = Label4.Text + "</TR>";
                }
                // The specialty text is encoded, then line breaks and spaces are converted, and it
                // is wrapped in a full-width row.
                if (pub_SpecialtyDesc.Length > 0)
                {
                    pub_SpecialtyDesc = HttpUtility.HtmlEncode(pub_SpecialtyDesc);
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace("\n", "<br>");
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace(" ", "&nbsp;");
                    Label5.Text = "<TR bgColor=#ffffff>";
                    Label5.Text = Label5.Text + "<TD width=14%>专业描述：</TD><TD colSpan=3>" + pub_SpecialtyDesc + "</TD>";
                    Label5.Text = Label5.Text + "</TR>";
                }
            }
        }

        /// <summary>
        /// Binds the Chinese work-history list, formatted by Work_ItemDataBound.
        /// </summary>
        private void BindWork(string p_Perid, string p_Resid)
        {
            // "1" selects the Chinese records from the shared work-history method.
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Work(p_Perid, p_Resid,"1");
            this.lit_Work.DataSource = MyDataView;
            this.lit_Work.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Formats one job: date range, employer trade and ownership type, a size and location row,
        /// description and leaving reason.
        /// </summary>
        protected void Work_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CompanyTrade");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CompanyProperty");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CompanyEmployee");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_JobDesc");
                System.Web.UI.WebControls.Label Label6 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Leavereason");
                // Same date positions as education. Employer trade, ownership type, size and place
                // sit at 8–11, the description at 14 and the leaving reason at 15.
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_EmployerTrade = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_EmployerProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_EmployerEmployee = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_EmployerPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_WorkDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Leavereason = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                // Same year and month format as education, with "0" as the end year meaning
                // ongoing.
                Label1.Text = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                if (pub_EndYear == "0") Label1.Text = Label1.Text + "至今";
                else Label1.Text = Label1.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                // A trade is looked up only when the column was not null.
                if (pub_EmployerTrade != System.DBNull.Value.ToString()) Label2.Text = Cls_Systems.System_Trade_Read(pub_EmployerTrade, "1");
                // An ownership type of "0" or null leaves the label empty rather than looking it
                // up.
                if (pub_EmployerProperty != System.DBNull.Value.ToString() && pub_EmployerProperty != "0") Label3.Text = Cls_Publics.Company_Property(pub_EmployerProperty);
                // The size and location row appears when a place exists or the size code is
                // neither null nor "0". The size text is then looked up even if only the place
                // triggered the row.
                if (pub_EmployerPlace.Length > 0 || (pub_EmployerEmployee != System.DBNull.Value.ToString() && pub_EmployerEmployee != "0"))
                {
                    Label4.Text = "<TR bgColor=#ffffff>";
                    // The size comes from the Cls_Publics formatter and is inserted as returned;
                    // only the free-text place is encoded.
                    Label4.Text = Label4.Text + "<TD width=14%>公司规模：</TD><TD width=36%>" + Cls_Publics.Company_Employee(pub_EmployerEmployee) + "</TD>";
                    Label4.Text = Label4.Text + "<TD width=14%>工作地点：</TD><TD>" + HttpUtility.HtmlEncode(pub_EmployerPlace) + "</TD>";
                    Label4.Text = Label4.Text + "</TR>";
                }
                if (pub_WorkDesc.Length > 0)
                {
                    pub_WorkDesc = HttpUtility.HtmlEncode(pub_WorkDesc);
                    pub_WorkDesc = pub_WorkDesc.Replace("\n", "<br>");
                    pub_WorkDesc = pub_WorkDesc.Replace(" ", "&nbsp;");
                    Label5.Text = "<TR bgColor=#ffffff>";
                    Label5.Text = Label5.Text + "<TD width=14%>工作描述：</TD><TD colSpan=3>" + pub_WorkDesc + "</TD>";
                    Label5.Text = Label5.Text + "</TR>";
                }
                // The leaving reason is encoded but keeps newlines as they are, so it renders as
                // one line.
                if (pub_Leavereason.Length > 0)
                {
                    Label6.Text = "<TR bgColor=#ffffff>";
                    Label6.Text = Label6.Text + "<TD width=14%>离职原因：</TD><TD colSpan=3>" + HttpUtility.HtmlEncode(pub_Leavereason) + "</TD>";
                    Label6.Text = Label6.Text + "</TR>";
                }
            }
        }

        /// <summary>
        /// Binds the Chinese language list; each row is a language code and a mastery code.
        /// </summary>
        private void BindLanguage(string p_Perid, string p_Resid)
        {
            // This binding uses Person_Language_List rather than a Browse method, and still passes
            // "1".
            DataView MyDataView = Cls_ResumeDB.Person_Language_List(p_Perid, p_Resid, "1");
            this.lit_Language.DataSource = MyDataView;
            this.lit_Language.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Turns the language code at position 3 and the mastery code at 4 into text.
        /// </summary>
        protected void Language_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LanguageName");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Mastery");
                // Position 3 is the language code and 4 the mastery level.
                string pub_Language = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Master = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // The language name comes from Cls_Systems, the mastery text from Cls_Publics.
                Label1.Text = Cls_Systems.System_Language_Read(pub_Language, "1");
                Label2.Text = Cls_Publics.Person_LanguageMastery(pub_Master);
            }
        }

        /// <summary>
        /// Binds the Chinese training list, formatted by Train_ItemDataBound.
        /// </summary>
        private void BindTrain(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Train(p_Perid, p_Resid, "1");
            this.lit_Train.DataSource = MyDataView;
            this.lit_Train.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Formats one training entry: date range and an optional course description row.
        /// </summary>
        protected void Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TrainDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TrainDesc");
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // The course description is at position 11; the date positions match the other
                // history lists.
                string pub_Desc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                Label1.Text = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                if (pub_EndYear == "0") Label1.Text = Label1.Text + "至今";
                else Label1.Text = Label1.Text + pub_EndYear + "年" + pub_EndMonth + "月";

                // The description row is built only when text exists, encoded and line-formatted
                // like the other free text.
                if (pub_Desc.Length > 0)
                {
                    pub_Desc = HttpUtility.HtmlEncode(pub_Desc);
                    pub_Desc = pub_Desc.Replace("\n", "<br>");
                    pub_Desc = pub_Desc.Replace(" ", "&nbsp;");
                    Label2.Text = "<TR bgColor=#ffffff>";
                    Label2.Text = Label2.Text + "<TD width=14%>课程描述：</TD><TD colSpan=3>" + pub_Desc + "</TD>";
                    Label2.Text = Label2.Text + "</TR>";
                }
            }
        }

        /// <summary>
        /// Binds the Chinese IT-skill list, formatted by ItSkill_ItemDataBound.
        /// </summary>
        private void BindItSkill(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_ItSkill(p_Perid, p_Resid, "1");
            this.lit_ItSkill.DataSource = MyDataView;
            this.lit_ItSkill.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Each IT skill is named by a parent skill index and a child index, with its mastery code
        /// at position 6.
        /// </summary>
        protected void ItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_SkillName");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItMastery");
                // Positions 3 and 4 together pick the skill name; position 5 is not read.
                string pub_SkillIndex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_ChildIndex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_Mastery = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // The two indexes are resolved together into one name.
                Label1.Text = Cls_Systems.System_ItSkill_Read(pub_SkillIndex, pub_ChildIndex, "1");
                // Mastery reuses the language-mastery formatter, so IT and language levels share
                // one scale of text.
                Label2.Text = Cls_Publics.Person_LanguageMastery(pub_Mastery);
            }
        }

        /// <summary>
        /// Binds the Chinese project list, formatted by Item_ItemDataBound.
        /// </summary>
        private void BindItem(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Item(p_Perid, p_Resid, "1");
            this.lit_Item.DataSource = MyDataView;
            this.lit_Item.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Formats one project: date range, optional software, hardware and tool rows, and the
        /// project and duty descriptions.
        /// </summary>
        protected void Item_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItemDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Software");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Hardware");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ToolName");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ItemDesc");
                System.Web.UI.WebControls.Label Label6 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_BurdenDesc");
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // Software, hardware and tools sit at 8–10, the project description at 11 and the
                // duty description at 12.
                string pub_SoftWare = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_HardWare = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_Tool = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_ItemDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_BurdenDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                Label1.Text = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                if (pub_EndYear == "0") Label1.Text = Label1.Text + "至今";
                else Label1.Text = Label1.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                // Each environment row appears only when its text exists, and the value is
                // encoded.
                if (pub_SoftWare.Length > 0)
                {
                    Label2.Text = "<TR bgColor=#ffffff>";
                    Label2.Text = Label2.Text + "<TD width=14%>软件环境：</TD><TD width=86%>" + HttpUtility.HtmlEncode(pub_SoftWare) + "</TD>";
                    Label2.Text = Label2.Text + "</TR>";
                }
                if (pub_HardWare.Length > 0)
                {
                    Label3.Text = "<TR bgColor=#ffffff>";
                    Label3.Text = Label3.Text + "<TD width=14%>硬件环境：</TD><TD width=86%>" + HttpUtility.HtmlEncode(pub_HardWare) + "</TD>";
                    Label3.Text = Label3.Text + "</TR>";
                }
                if (pub_Tool.Length > 0)
                {
                    Label4.Text = "<TR bgColor=#ffffff>";
                    Label4.Text = Label4.Text + "<TD width=14%>开发工具：</TD><TD width=86%>" + HttpUtility.HtmlEncode(pub_Tool) + "</TD>";
                    Label4.Text = Label4.Text + "</TR>";
                }
                // Unlike the other descriptions, these two are written without a row wrapper, so
                // the template supplies the surrounding cells.
                if (pub_ItemDesc.Length > 0)
                {
                    pub_ItemDesc = HttpUtility.HtmlEncode(pub_ItemDesc);
                    pub_ItemDesc = pub_ItemDesc.Replace("\n", "<br>");
                    pub_ItemDesc = pub_ItemDesc.Replace(" ", "&nbsp;");
                    // The encoded, line-formatted project description goes straight into the
                    // label.
                    Label5.Text = pub_ItemDesc;
                }
                // The duty description gets the same treatment and is shown only when present.
                if (pub_BurdenDesc.Length > 0)
                {
                    pub_BurdenDesc = HttpUtility.HtmlEncode(pub_BurdenDesc);
                    pub_BurdenDesc = pub_BurdenDesc.Replace("\n", "<br>");
                    pub_BurdenDesc = pub_BurdenDesc.Replace(" ", "&nbsp;");
                    Label6.Text = pub_BurdenDesc;
                }
            }
        }


        /// <summary>
        /// Binds the Chinese certificate list, formatted by Cert_ItemDataBound.
        /// </summary>
        private void BindCert(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Certificate(p_Perid, p_Resid, "1");
            this.lit_Cert.DataSource = MyDataView;
            this.lit_Cert.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Formats one certificate: when it was obtained and its name.
        /// </summary>
        protected void Cert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_ObtainDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CertName");
                string pub_ObtainYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_ObtainMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // Positions 5 and 6 are a class code pair, used only when no free-text name exists
                // at position 7.
                string pub_ClassSign = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_ClassIndex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_CertName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                // The obtain date uses year and month characters and has no "ongoing" case.
                Label1.Text = pub_ObtainYear + "年" + pub_ObtainMonth + "月";
                // A typed name takes precedence and is encoded. Otherwise the name comes from the
                // class code lookup.
                if (pub_CertName.Length > 0)
                    Label2.Text = HttpUtility.HtmlEncode(pub_CertName);
                else
                    Label2.Text = Cls_Systems.System_Certificate_Read(pub_ClassSign, pub_ClassIndex, "1");
            }
        }

        /// <summary>
        /// Binds the Chinese extra-information list, formatted by Addons_ItemDataBound.
        /// </summary>
        private void BindAddons(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Addons(p_Perid, p_Resid, "1");
            this.lit_Addons.DataSource = MyDataView;
            this.lit_Addons.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Formats one extra-information entry: topic text from its id and the encoded body.
        /// </summary>
        protected void Addons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Topic");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_AddonsDesc");
                // Position 3 is the topic id and 4 the body text.
                string pub_Topicid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Topic = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // The topic title comes from a fixed formatter rather than a database lookup.
                Label1.Text = Cls_Publics.Person_AddonsTopic(pub_Topicid);
                // The body is encoded and line-formatted only when present; otherwise the label
                // stays empty.
                if (pub_Topic.Length > 0) 
                {
                    pub_Topic = HttpUtility.HtmlEncode(pub_Topic);
                    pub_Topic = pub_Topic.Replace("\n", "<br>");
                    pub_Topic = pub_Topic.Replace(" ", "&nbsp;");
                    Label2.Text = pub_Topic;
                }
            }
        }

        #region 英文简历显示绑定

        /// <summary>
        /// Binds the English basic-info list. EnResumeBasic_ItemDataBound then mirrors the Chinese
        /// handler with English text.
        /// </summary>
        private void BindEResumeDetail(string p_Perid, string p_Resid)
        {
            // The English detail method takes no language argument, and its columns are read at
            // the same positions as the Chinese view.
            DataView MyDataView = Cls_ResumeDB.Person_Browse_EResumeDetail(p_Perid, p_Resid);
            this.lit_EnResumeBasic.DataSource = MyDataView;
            this.lit_EnResumeBasic.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// 简历显示项格式
        /// </summary>
        protected void EnResumeBasic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Same data-item filter as the Chinese handler; the column positions that follow match
            // it one for one.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnResumeSign");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnSex");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnMarriage");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnNation");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWorkPlace");
                System.Web.UI.WebControls.Label Label6 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnHomePlace");
                System.Web.UI.WebControls.Label Label7 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnDegree");
                System.Web.UI.WebControls.Label Label8 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnPolity");
                System.Web.UI.WebControls.Label Label9 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnGraduate");
                System.Web.UI.WebControls.Label Label10 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnPhoto");

                //基本属性
                string pub_Perid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                // The resume id at 0 and person id at 1 feed the access checks at the end, as on
                // the Chinese side.
                string pub_Resid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string pub_Sex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_Marriage = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_Nation = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_WorkProvince = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_WorkCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_HomeProvince = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string pub_HomeCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string pub_Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Polity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_GraduateDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                string pub_PhotoUrl = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[55].ToString();
                string pub_PhotoSign = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[56].ToString();

                // English formatters and "2" lookups replace the Chinese ones, but the inputs are
                // the same codes.
                Label2.Text = Cls_Publics.Person_EnSex(pub_Sex);
                Label3.Text = Cls_Publics.Person_EnMarriage(pub_Marriage);
                // Nation, place and degree names are read in English by passing "2".
                Label4.Text = Cls_Systems.System_Nation_Read(pub_Nation, "2");
                Label5.Text = Cls_Systems.System_Place_Read(pub_WorkProvince, pub_WorkCity, "2");
                Label6.Text = Cls_Systems.System_Place_Read(pub_HomeProvince, pub_HomeCity, "2");
                Label7.Text = Cls_Systems.System_Degree_Read(pub_Degree, "2");
                // Unlike the Chinese view, the graduation date is shown exactly as stored, for
                // example "2005-07".
                if (pub_GraduateDate.Length > 0) Label9.Text = pub_GraduateDate;
                Label8.Text = Cls_Publics.Person_EnPolity(pub_Polity);
                // Same photo rule as the Chinese view: an allowed, non-empty file name, otherwise
                // the default image.
                if (pub_PhotoSign == "1" && pub_PhotoUrl.Length > 0) Label10.Text = "<img src=\"../../UpLoadfiles/Person/PhotoFile/" + HttpUtility.HtmlAttributeEncode(pub_PhotoUrl.ToString()) + "\" width=100 height=120>";
                else Label10.Text = "<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";

                System.Web.UI.WebControls.Panel Pan_Show = (System.Web.UI.WebControls.Panel)e.Item.FindControl("pan_EnWish");
                System.Web.UI.WebControls.Label Label11 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCurrentTrade");
                System.Web.UI.WebControls.Label Label12 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCurrentJob");
                System.Web.UI.WebControls.Label Label13 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCurrentJobLevel");
                System.Web.UI.WebControls.Label Label14 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWorkYears");
                System.Web.UI.WebControls.Label Label15 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCurrentPay");
                System.Web.UI.WebControls.Label Label16 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnAbroad");
                System.Web.UI.WebControls.Label Label17 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWishJobProperty");
                System.Web.UI.WebControls.Label Label18 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWishTrade");
                System.Web.UI.WebControls.Label Label19 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWishJob");
                System.Web.UI.WebControls.Label Label20 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWishWorkPlace");
                System.Web.UI.WebControls.Label Label21 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWishPay");
                System.Web.UI.WebControls.Label Label22 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnOnJobDate");
                System.Web.UI.WebControls.Label Label23 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnRequire");

                //求职意向属性
                string pub_CurrentTrade = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
                // The job-wish columns are at the same positions as in the Chinese handler.
                string pub_CurrentJobType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
                string pub_CurrentJobValue = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[35].ToString();
                string pub_CurrentJobLevel = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[36].ToString();
                string pub_WorkYears = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[37].ToString();
                string pub_CurrentPayType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[39].ToString();
                string pub_CurrentPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                string pub_CurrentPayCurrency = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
                string pub_Abroad = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[38].ToString();
                string pub_JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
                string pub_TradeList = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                string pub_JobTypeList = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
                string pub_WorkPlaceList = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
                string pub_WishPayType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[46].ToString();
                string pub_WishPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();
                string pub_WishPayCurrency = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[47].ToString();
                string pub_PayInterview = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();
                string pub_OnJobDateType = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[50].ToString();
                string pub_OnJobDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[51].ToString();
                string pub_Requirement = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[57].ToString();
                string pub_WishDisplay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();

                // The English wish block follows the same display column as the Chinese one.
                Pan_Show.Visible = false;
                if (pub_WishDisplay == "1") Pan_Show.Visible = true;
                // The current trade and job type are looked up in English; the summary line reuses
                // this text.
                Label11.Text = Cls_Systems.System_Trade_Read(pub_CurrentTrade, "2");
                Label12.Text = Cls_Systems.System_JobType_Read(pub_CurrentJobType, pub_CurrentJobValue, "2");
                Label13.Text = Cls_Publics.Person_EnCurrentJobLevel(pub_CurrentJobLevel);
                Label14.Text = Cls_Publics.Public_EnWorkYears(pub_WorkYears);
                // The pay line uses the English type and currency formatters around the encoded
                // amount.
                if (pub_CurrentPay.Length > 0) Label15.Text = Cls_Publics.Public_EnPayType(pub_CurrentPayType) + HttpUtility.HtmlEncode(pub_CurrentPay) + Cls_Publics.Public_EnPayCurrency(pub_CurrentPayCurrency);
                Label16.Text = Cls_Publics.Person_EnAbroad(pub_Abroad);
                Label17.Text = Cls_Publics.Public_EnJobProperty(pub_JobProperty);

                // Same '|'-terminated trade list as on the Chinese side, resolved with "2".
                if (pub_TradeList != System.DBNull.Value.ToString())
                {
                    string[] pub_TradeIndex = pub_TradeList.Split('|');
                    string trade_result;
                    for (int i = 0; i < pub_TradeIndex.Length - 1; i++)
                    {
                        trade_result = "";
                        trade_result = Cls_Systems.System_Trade_Read(pub_TradeIndex[i].ToString(), "2");
                        if (trade_result != "")
                            Label18.Text = Label18.Text + trade_result + "<br>";
                    }
                }

                if (pub_JobTypeList != System.DBNull.Value.ToString())
                {
                    string[] pub_JobTypeIndex = pub_JobTypeList.Split('|');
                    string jobtype_result;
                    for (int i = 0; i < pub_JobTypeIndex.Length - 1; i++)
                    {
                        string[] pub_JobTypeTemp = pub_JobTypeIndex[i].Split('-');
                        jobtype_result = "";
                        jobtype_result = Cls_Systems.System_JobType_Read(pub_JobTypeTemp[0].ToString(), pub_JobTypeTemp[1].ToString(), "2");
                        if (jobtype_result != "")
                            Label19.Text = Label19.Text + jobtype_result + "<br>";
                    }
                }

                if (pub_WorkPlaceList != System.DBNull.Value.ToString())
                {
                    string[] pub_WorkPlaceArray = pub_WorkPlaceList.Split('|');
                    string workplace_result;
                    for (int i = 0; i < pub_WorkPlaceArray.Length - 1; i++)
                    {
                        string[] pub_WorkPlaceTemp = pub_WorkPlaceArray[i].Split('-');
                        workplace_result = "";
                        workplace_result = Cls_Systems.System_Place_Read(pub_WorkPlaceTemp[0].ToString(), pub_WorkPlaceTemp[1].ToString(), "2");
                        if (workplace_result != "")
                            Label20.Text = Label20.Text + "、" + workplace_result;
                    }
                    if (Label20.Text.Length > 0) Label20.Text = Label20.Text.Substring(1).ToString();
                }
                if (pub_WishPay.Length > 0)
                    Label21.Text = Cls_Publics.Public_EnPayType(pub_WishPayType) + HttpUtility.HtmlEncode(pub_WishPay) + Cls_Publics.Public_EnPayCurrency(pub_WishPayCurrency);

                // When the interview flag reads "1", the English word " Interview" is appended,
                // alone if no amount was set.
                if (pub_PayInterview == "1")
                    Label21.Text = Label21.Text + " Interview";

                // The same start-date rule applies: code "0" shows the stored date text, any other
                // code its English description.
                if (pub_OnJobDateType != "0") Label22.Text = Cls_Publics.Person_EnOnDateType(pub_OnJobDateType);
                else Label22.Text = HttpUtility.HtmlEncode(pub_OnJobDate);

                if (pub_Requirement.Length > 0)
                {
                    pub_Requirement = HttpUtility.HtmlEncode(pub_Requirement);
                    pub_Requirement = pub_Requirement.Replace("\n", "<br>");
                    pub_Requirement = pub_Requirement.Replace(" ", "&nbsp;");
                    Label23.Text = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + pub_Requirement + "</td></tr>";
                    Label23.Text = Label23.Text + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                }

                Label1.Text = "";
                if (Label11.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label11.Text.ToString();
                if (Label14.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label14.Text.ToString();
                if (Label7.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label7.Text.ToString();
                if (Label5.Text.Length > 0) Label1.Text = Label1.Text + " | " + Label5.Text.ToString();
                if (Label1.Text.Length > 3) Label1.Text = Label1.Text.Substring(3);

                string pub_Appraise = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();
                string pub_WishObject = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[32].ToString();
                if (pub_Appraise.Length > 0)
                {
                    pub_Appraise = HttpUtility.HtmlEncode(pub_Appraise);
                    pub_Appraise = pub_Appraise.Replace("\n", "<br>");
                    pub_Appraise = pub_Appraise.Replace(" ", "&nbsp;");
                    this.lbl_EnAppraise.Text = pub_Appraise;
                }
                if (pub_WishObject.Length > 0)
                {
                    pub_WishObject = HttpUtility.HtmlEncode(pub_WishObject);
                    pub_WishObject = pub_WishObject.Replace("\n", "<br>");
                    pub_WishObject = pub_WishObject.Replace(" ", "&nbsp;");
                    this.lbl_EnWorkObject.Text = "<TR vAlign=top>";
                    this.lbl_EnWorkObject.Text = this.lbl_EnWorkObject.Text + "<TD style=PADDING-LEFT: 5px>Objective:</TD><TD>" + pub_WishObject + "</TD>";
                    this.lbl_EnWorkObject.Text = this.lbl_EnWorkObject.Text + "</TR>";
                    this.lbl_EnWorkObject.Text = this.lbl_EnWorkObject.Text + "<TR>";
                    this.lbl_EnWorkObject.Text = this.lbl_EnWorkObject.Text + "<TD bgColor=#eaeaea colSpan=4 height=1></TD>";
                    this.lbl_EnWorkObject.Text = this.lbl_EnWorkObject.Text + "</TR>";
                }

                string pub_SkillDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[52].ToString();
                if (pub_SkillDesc.Length > 0)
                {
                    pub_SkillDesc = HttpUtility.HtmlEncode(pub_SkillDesc);
                    pub_SkillDesc = pub_SkillDesc.Replace("\n", "<br>");
                    pub_SkillDesc = pub_SkillDesc.Replace(" ", "&nbsp;");
                    this.lbl_EnSkillDesc.Text = pub_SkillDesc;
                }

                string pub_Email = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string pub_Contact1Result = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string pub_Contact2Result = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string pub_Contact3Result = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string pub_Contact1Way = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                string pub_Contact2Way = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                string pub_Contact3Way = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
                string pub_HomePage = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string pub_PostCode = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                string pub_Address = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
                // The English email link is built the same way as the Chinese one.
                this.lbl_EnEmail.Text = "<a href=\"mailto:" + HttpUtility.HtmlAttributeEncode(pub_Email) + "\">" + HttpUtility.HtmlEncode(pub_Email) + "</a>";
                // English contact rows end the label with a plain colon instead of the full-width
                // one.
                if (pub_Contact1Way != System.DBNull.Value.ToString() && pub_Contact1Result.Length > 0)
                {
                    string contact1Str;

                    contact1Str = Cls_Systems.System_Contactway_Read(pub_Contact1Way, "2");
                    this.lbl_EnContact1.Text = "<tr>";
                    this.lbl_EnContact1.Text = this.lbl_EnContact1.Text + "<td width=14% style=PADDING-LEFT:5px>" + contact1Str + ":</td>";
                    this.lbl_EnContact1.Text = this.lbl_EnContact1.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Contact1Result) + "</td>";
                    this.lbl_EnContact1.Text = this.lbl_EnContact1.Text + "</tr>";
                    this.lbl_EnContact1.Text = this.lbl_EnContact1.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_Contact2Way != System.DBNull.Value.ToString() && pub_Contact2Result.Length > 0)
                {
                    string contact2Str;

                    contact2Str = Cls_Systems.System_Contactway_Read(pub_Contact2Way, "2");
                    this.lbl_EnContact2.Text = "<tr>";
                    this.lbl_EnContact2.Text = this.lbl_EnContact2.Text + "<td width=14% style=PADDING-LEFT:5px>" + contact2Str + ":</td>";
                    this.lbl_EnContact2.Text = this.lbl_EnContact2.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Contact2Result) + "</td>";
                    this.lbl_EnContact2.Text = this.lbl_EnContact2.Text + "</tr>";
                    this.lbl_EnContact2.Text = this.lbl_EnContact2.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_Contact3Way != System.DBNull.Value.ToString() && pub_Contact3Result.Length > 0)
                {
                    string contact3Str;

                    contact3Str = Cls_Systems.System_Contactway_Read(pub_Contact3Way, "2");
                    this.lbl_EnContact3.Text = "<tr>";
                    this.lbl_EnContact3.Text = this.lbl_EnContact3.Text + "<td width=14% style=PADDING-LEFT:5px>" + contact3Str + ":</td>";
                    this.lbl_EnContact3.Text = this.lbl_EnContact3.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Contact3Result) + "</td>";
                    this.lbl_EnContact3.Text = this.lbl_EnContact3.Text + "</tr>";
                    this.lbl_EnContact3.Text = this.lbl_EnContact3.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_HomePage.Length > 0)
                {
                    this.lbl_EnHomePage.Text = this.lbl_EnHomePage.Text + "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
                    // The same HomePageLink rule applies, so only http, https or scheme-less text
                    // becomes a link.
                    this.lbl_EnHomePage.Text = this.lbl_EnHomePage.Text + "<td width=86%>" + HomePageLink(pub_HomePage) + "</td>";
                    this.lbl_EnHomePage.Text = this.lbl_EnHomePage.Text + "</tr>";
                    this.lbl_EnHomePage.Text = this.lbl_EnHomePage.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_PostCode.Trim().Length > 0)
                {
                    this.lbl_EnPostCode.Text = this.lbl_EnPostCode.Text + "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
                    this.lbl_EnPostCode.Text = this.lbl_EnPostCode.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_PostCode.Trim().ToString()) + "</td>";
                    this.lbl_EnPostCode.Text = this.lbl_EnPostCode.Text + "</tr>";
                    this.lbl_EnPostCode.Text = this.lbl_EnPostCode.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }
                if (pub_Address.Length > 0)
                {
                    this.lbl_EnAddress.Text = this.lbl_EnAddress.Text + "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
                    this.lbl_EnAddress.Text = this.lbl_EnAddress.Text + "<td width=86%>" + HttpUtility.HtmlEncode(pub_Address) + "</td>";
                    this.lbl_EnAddress.Text = this.lbl_EnAddress.Text + "</tr>";
                    this.lbl_EnAddress.Text = this.lbl_EnAddress.Text + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                }

                // The access flags are recomputed independently for the English view; nothing is
                // shared with the Chinese pass.
                string vbComid = "0";
                string vbPireflag = "0";
                string vbDownloadFlag = "0";
                string vbNumFlag = "0";
                string MyString;

                // As on the Chinese side, a visitor without a company session queries with
                // Comid=0.
                if (Session["Comid"] != null) vbComid = Session["Comid"].ToString();
                if (Session["Perid"] != null && pub_Perid == Session["Perid"].ToString())
                {
                    vbPireflag = "1";
                }
                //判断该个人信息是否被下载过
                MyString = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + vbComid + " And Perid=" + pub_Perid + " And Resid=" + pub_Resid;
                // The same download-record check as on the Chinese side, for the same company,
                // person and resume.
                if (Cls_Data.ReaderFlag(MyString))
                {
                    vbDownloadFlag = "1";
                }
                //判断简历可下载余量
                MyString = "Select ResumeNum,BeginDate,EndDate From [bst_Company_Account] Where Comid=" + vbComid;
                // The quota row is read again here, with the same date-window and count rule.
                SqlDataReader myReader = Cls_Data.ReaderRows(MyString);
                DateTime UpdateDate;
                DateTime EndDate;
                if (myReader.Read())
                {
                    UpdateDate = Convert.ToDateTime(myReader["BeginDate"].ToString());
                    EndDate = Convert.ToDateTime(myReader["EndDate"].ToString());
                    // Quota requires a count above 0 and now within the start and end dates, both
                    // ends included.
                    if (Convert.ToInt32(myReader["ResumeNum"].ToString()) > 0 && UpdateDate <= System.DateTime.Now && EndDate >= System.DateTime.Now)
                    {
                        vbNumFlag = "1";
                    }
                }
                myReader.Close();

                //查看简历权限判断
                if (Session["Comid"] == null && Session["SuperName"] == null && vbPireflag == "0")
                {
                    // A visitor who is not a company, not SuperName and not the owner sees only
                    // the English login prompt.
                    pan_EnViewLogin.Visible = true;
                    pan_EnViewDownload.Visible = false;
                    pan_EnViewLost.Visible = false;
                    pan_EnViewContact.Visible = false;
                }
                else
                {
                    // All English access panels are cleared before one is chosen.
                    pan_EnViewLogin.Visible = false;
                    pan_EnViewDownload.Visible = false;
                    pan_EnViewLost.Visible = false;
                    pan_EnViewContact.Visible = false;
                    // Same choice as the Chinese view, but here no Clicks update is made, so an
                    // English-only resume never counts views.
                    if (vbDownloadFlag == "1" || Session["SuperName"] != null || vbPireflag == "1") pan_EnViewContact.Visible = true;
                    else if (vbNumFlag == "1") pan_EnViewDownload.Visible = true;
                    else pan_EnViewLost.Visible = true;
                }
            }
        }


        /// <summary>
        /// Binds the English education list, using "2" with the shared method.
        /// </summary>
        private void BindEnEducate(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Educate(p_Perid, p_Resid, "2");
            this.lit_EnEducate.DataSource = MyDataView;
            this.lit_EnEducate.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Educate_ItemDataBound with English labels and slash-separated dates.
        /// </summary>
        protected void EnEducate_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnEducateDate");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnEducateDegree");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnPlace");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnSpecialtyDesc");
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_SchoolPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_Certificate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_SpecialtyDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                // Dates use "year/month": begin 2001, 9 and end 2005, 7 give "2001/9 - 2005/7".
                Label2.Text = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                // An end year of "0" shows "Present" in place of the end date.
                if (pub_EndYear == "0") Label2.Text = Label2.Text + "Present";
                else Label2.Text = Label2.Text + pub_EndYear + "/" + pub_EndMonth + "";
                Label3.Text = Cls_Systems.System_Degree_Read(pub_Degree, "2");

                if (pub_SchoolPlace.Length > 0 || pub_Certificate.Length > 0)
                {
                    Label4.Text = "<TR bgColor=#ffffff>";
                    Label4.Text = Label4.Text + "<TD width=14%>City:</TD><TD width=36%>" + HttpUtility.HtmlEncode(pub_SchoolPlace) + "</TD>";
                    Label4.Text = Label4.Text + "<TD width=14%>Certificate:</TD><TD>" + HttpUtility.HtmlEncode(pub_Certificate) + "</TD>";
                    Label4.Text = Label4.Text + "</TR>";
                }
                if (pub_SpecialtyDesc.Length > 0)
                {
                    pub_SpecialtyDesc = HttpUtility.HtmlEncode(pub_SpecialtyDesc);
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace("\n", "<br>");
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace(" ", "&nbsp;");
                    Label5.Text = "<TR bgColor=#ffffff>";
                    Label5.Text = Label5.Text + "<TD width=14%>Description:</TD><TD colSpan=3>" + pub_SpecialtyDesc + "</TD>";
                    Label5.Text = Label5.Text + "</TR>";
                }
            }
        }

        /// <summary>
        /// Binds the English work-history list.
        /// </summary>
        private void BindEnWork(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Work(p_Perid, p_Resid, "2");
            this.lit_EnWork.DataSource = MyDataView;
            this.lit_EnWork.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Work_ItemDataBound, with English labels and formatters.
        /// </summary>
        protected void EnWork_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnWorkDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCompanyTrade");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCompanyProperty");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCompanyEmployee");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnJobDesc");
                System.Web.UI.WebControls.Label Label6 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnLeavereason");
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_EmployerTrade = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_EmployerProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_EmployerEmployee = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_EmployerPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_WorkDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Leavereason = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                // Slash-style dates, with "Present" when the end year is "0".
                Label1.Text = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                if (pub_EndYear == "0") Label1.Text = Label1.Text + "Present";
                else Label1.Text = Label1.Text + pub_EndYear + "/" + pub_EndMonth + "";
                if (pub_EmployerTrade != System.DBNull.Value.ToString()) Label2.Text = Cls_Systems.System_Trade_Read(pub_EmployerTrade, "2");
                // Ownership type and company size use the English formatters, with the same null
                // and "0" exclusions as the Chinese view.
                if (pub_EmployerProperty != System.DBNull.Value.ToString() && pub_EmployerProperty != "0") Label3.Text = Cls_Publics.Company_EnProperty(pub_EmployerProperty);
                if (pub_EmployerPlace.Length > 0 || (pub_EmployerEmployee != System.DBNull.Value.ToString() && pub_EmployerEmployee != "0"))
                {
                    Label4.Text = "<TR bgColor=#ffffff>";
                    // Company size text is inserted as returned by the formatter; the location is
                    // encoded.
                    Label4.Text = Label4.Text + "<TD width=14%>Company Size:</TD><TD width=36%>" + Cls_Publics.Company_EnEmployee(pub_EmployerEmployee) + "</TD>";
                    Label4.Text = Label4.Text + "<TD width=14%>Location:</TD><TD>" + HttpUtility.HtmlEncode(pub_EmployerPlace) + "</TD>";
                    Label4.Text = Label4.Text + "</TR>";
                }
                if (pub_WorkDesc.Length > 0)
                {
                    pub_WorkDesc = HttpUtility.HtmlEncode(pub_WorkDesc);
                    pub_WorkDesc = pub_WorkDesc.Replace("\n", "<br>");
                    pub_WorkDesc = pub_WorkDesc.Replace(" ", "&nbsp;");
                    Label5.Text = "<TR bgColor=#ffffff>";
                    Label5.Text = Label5.Text + "<TD width=14%>Description:</TD><TD colSpan=3>" + pub_WorkDesc + "</TD>";
                    Label5.Text = Label5.Text + "</TR>";
                }
                if (pub_Leavereason.Length > 0)
                {
                    Label6.Text = "<TR bgColor=#ffffff>";
                    Label6.Text = Label6.Text + "<TD width=14%>Reason for Quit:</TD><TD colSpan=3>" + HttpUtility.HtmlEncode(pub_Leavereason) + "</TD>";
                    Label6.Text = Label6.Text + "</TR>";
                }
            }
        }

        /// <summary>
        /// Binds the English language list through Person_Language_List with "2".
        /// </summary>
        private void BindEnLanguage(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Language_List(p_Perid, p_Resid ,"2");
            this.lit_EnLanguage.DataSource = MyDataView;
            this.lit_EnLanguage.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Language_ItemDataBound with English text.
        /// </summary>
        protected void EnLanguage_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnLanguageName");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnMastery");
                string pub_Language = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Master = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // The language name is looked up in English and mastery uses the English mastery
                // formatter.
                Label1.Text = Cls_Systems.System_Language_Read(pub_Language, "2");
                Label2.Text = Cls_Publics.Person_EnLanguageMastery(pub_Master);
            }
        }

        /// <summary>
        /// Binds the English training list.
        /// </summary>
        private void BindEnTrain(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Train(p_Perid, p_Resid, "2");
            this.lit_EnTrain.DataSource = MyDataView;
            this.lit_EnTrain.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Train_ItemDataBound: a slash-style date range and an optional description row.
        /// </summary>
        protected void EnTrain_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnTrainDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnTrainDesc");
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_Desc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                // "Present" replaces the end date when the end year is "0".
                Label1.Text = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                if (pub_EndYear == "0") Label1.Text = Label1.Text + "Present";
                else Label1.Text = Label1.Text + pub_EndYear + "/" + pub_EndMonth;

                if (pub_Desc.Length > 0)
                {
                    pub_Desc = HttpUtility.HtmlEncode(pub_Desc);
                    pub_Desc = pub_Desc.Replace("\n", "<br>");
                    pub_Desc = pub_Desc.Replace(" ", "&nbsp;");
                    Label2.Text = "<TR bgColor=#ffffff>";
                    Label2.Text = Label2.Text + "<TD width=14%>Description:</TD><TD colSpan=3>" + pub_Desc + "</TD>";
                    Label2.Text = Label2.Text + "</TR>";
                }
            }
        }

        /// <summary>
        /// Binds the English IT-skill list.
        /// </summary>
        private void BindEnItSkill(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_ItSkill(p_Perid, p_Resid, "2");
            this.lit_EnItSkill.DataSource = MyDataView;
            this.lit_EnItSkill.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors ItSkill_ItemDataBound, resolving the parent and child indexes in English.
        /// </summary>
        protected void EnItSkill_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnSkillName");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnItMastery");
                string pub_SkillIndex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_ChildIndex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_Mastery = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // The mastery text uses the English language-mastery formatter, as the Chinese
                // side uses the Chinese one.
                Label1.Text = Cls_Systems.System_ItSkill_Read(pub_SkillIndex, pub_ChildIndex, "2");
                Label2.Text = Cls_Publics.Person_EnLanguageMastery(pub_Mastery);
            }
        }

        /// <summary>
        /// Binds the English project list.
        /// </summary>
        private void BindEnItem(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Item(p_Perid, p_Resid, "2");
            this.lit_EnItem.DataSource = MyDataView;
            this.lit_EnItem.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Item_ItemDataBound: optional environment rows and two descriptions written
        /// without a row wrapper.
        /// </summary>
        protected void EnItem_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnItemDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnSoftware");
                System.Web.UI.WebControls.Label Label3 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnHardware");
                System.Web.UI.WebControls.Label Label4 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnToolName");
                System.Web.UI.WebControls.Label Label5 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnItemDesc");
                System.Web.UI.WebControls.Label Label6 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnBurdenDesc");
                string pub_BeginYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_BeginMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_SoftWare = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string pub_HardWare = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_Tool = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_ItemDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_BurdenDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                // Same slash date format and "Present" rule as the other English history lists.
                Label1.Text = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                if (pub_EndYear == "0") Label1.Text = Label1.Text + "Present";
                else Label1.Text = Label1.Text + pub_EndYear + "/" + pub_EndMonth;
                if (pub_SoftWare.Length > 0)
                {
                    Label2.Text = "<TR bgColor=#ffffff>";
                    Label2.Text = Label2.Text + "<TD width=14%>Software:</TD><TD width=86%>" + HttpUtility.HtmlEncode(pub_SoftWare) + "</TD>";
                    Label2.Text = Label2.Text + "</TR>";
                }
                if (pub_HardWare.Length > 0)
                {
                    Label3.Text = "<TR bgColor=#ffffff>";
                    Label3.Text = Label3.Text + "<TD width=14%>Hardware:</TD><TD width=86%>" + HttpUtility.HtmlEncode(pub_HardWare) + "</TD>";
                    Label3.Text = Label3.Text + "</TR>";
                }
                if (pub_Tool.Length > 0)
                {
                    Label4.Text = "<TR bgColor=#ffffff>";
                    Label4.Text = Label4.Text + "<TD width=14%>Tools:</TD><TD width=86%>" + HttpUtility.HtmlEncode(pub_Tool) + "</TD>";
                    Label4.Text = Label4.Text + "</TR>";
                }
                if (pub_ItemDesc.Length > 0)
                {
                    pub_ItemDesc = HttpUtility.HtmlEncode(pub_ItemDesc);
                    pub_ItemDesc = pub_ItemDesc.Replace("\n", "<br>");
                    pub_ItemDesc = pub_ItemDesc.Replace(" ", "&nbsp;");
                    Label5.Text = pub_ItemDesc;
                }
                if (pub_BurdenDesc.Length > 0)
                {
                    pub_BurdenDesc = HttpUtility.HtmlEncode(pub_BurdenDesc);
                    pub_BurdenDesc = pub_BurdenDesc.Replace("\n", "<br>");
                    pub_BurdenDesc = pub_BurdenDesc.Replace(" ", "&nbsp;");
                    Label6.Text = pub_BurdenDesc;
                }
            }
        }


        /// <summary>
        /// Binds the English certificate list.
        /// </summary>
        private void BindEnCert(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Certificate(p_Perid, p_Resid, "2");
            this.lit_EnCert.DataSource = MyDataView;
            this.lit_EnCert.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Cert_ItemDataBound: a typed name wins over the class-code lookup.
        /// </summary>
        protected void EnCert_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnObtainDate");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnCertName");
                string pub_ObtainYear = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_ObtainMonth = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_ClassSign = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_ClassIndex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_CertName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                // The obtain date is shown as "year/month", for example "2008/6".
                Label1.Text = pub_ObtainYear + "/" + pub_ObtainMonth + "";
                if (pub_CertName.Length > 0)
                    Label2.Text = HttpUtility.HtmlEncode(pub_CertName);
                else
                    Label2.Text = Cls_Systems.System_Certificate_Read(pub_ClassSign, pub_ClassIndex, "2");
            }
        }

        /// <summary>
        /// Binds the English extra-information list.
        /// </summary>
        private void BindEnAddons(string p_Perid, string p_Resid)
        {
            DataView MyDataView = Cls_ResumeDB.Person_Browse_Addons(p_Perid, p_Resid, "2");
            this.lit_EnAddons.DataSource = MyDataView;
            this.lit_EnAddons.DataBind();
            MyDataView.Dispose();
        }

        /// <summary>
        /// Mirrors Addons_ItemDataBound with the English topic formatter.
        /// </summary>
        protected void EnAddons_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                System.Web.UI.WebControls.Label Label1 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnTopic");
                System.Web.UI.WebControls.Label Label2 = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_EnAddonsDesc");
                string pub_Topicid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Topic = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                // The topic title text comes from the English topic formatter.
                Label1.Text = Cls_Publics.Person_EnAddonsTopic(pub_Topicid);
                if (pub_Topic.Length > 0)
                {
                    pub_Topic = HttpUtility.HtmlEncode(pub_Topic);
                    pub_Topic = pub_Topic.Replace("\n", "<br>");
                    pub_Topic = pub_Topic.Replace(" ", "&nbsp;");
                    Label2.Text = pub_Topic;
                }
            }
        }

        #endregion

        /// <summary>
        /// 下载简历
        /// </summary>
        protected void img_Download_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Records a download for the logged-in company and then reloads the page. The ids are
            // resolved from the request exactly as BindPage does, because a postback does not
            // rebind.
            string pub_Perid = "0";
            string pub_Resid = "0";
            string pub_Param = "";
            string pub_Comid;
            string pub_Username;
            string MyString;

            // The query string is read again, since the page keeps no ids between requests.
            if (Request.Params["Param"] != null) pub_Param = Cls_Publics.ReplaceString(Request.Params["Param"].ToString());
            // Non-numeric Perid or Resid values are ignored, leaving the "0" defaults.
            if ((Request.Params["Perid"] != null) && Cls_Publics.IsNumeric((Request.Params["Perid"]).ToString())) pub_Perid = Cls_Publics.ReplaceString(Request.Params["Perid"].ToString());
            if ((Request.Params["Resid"] != null) && Cls_Publics.IsNumeric((Request.Params["Resid"]).ToString())) pub_Resid = Cls_Publics.ReplaceString(Request.Params["Resid"].ToString());

            // Unlike BindPage, a missing Param does not redirect here; the ids simply stay at
            // whatever the query string gave.
            if (pub_Param != "")
            {
                // The Param lookup fills the ids only when one of them is still "0", using the
                // first Param entry.
                if (pub_Perid == "0" || pub_Resid == "0")
                {
                    string[] pub_Paramv = pub_Param.Split(',');
                    // NumericId keeps the lookup value numeric; non-numeric input becomes "0".
                    MyString = "Select Perid,Resid From [bst_Person_Resume] Where Resid=" + NumericId(pub_Paramv[0].ToString());

                    // Null means no resume row, and the ids keep their previous values.
                    SqlDataReader myReader = Cls_Data.ReaderRow(MyString);
                    if (myReader != null)
                    {
                        pub_Perid = myReader["Perid"].ToString();
                        pub_Resid = myReader["Resid"].ToString();
                        myReader.Close();
                    }
                }
            }

            //判断企业登录情况
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                // Without a company login the browser goes to the company login page, with the
                // current path and the ids as its return address. Response.Redirect with one
                // argument ends the request here.
                Response.Redirect("../../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Perid=" + pub_Perid + "&Resid=" + pub_Resid);
            }
            // Reached only with both session values present, because the redirect above ends the
            // request otherwise.
            pub_Comid = Session["Comid"].ToString();
            pub_Username = Session["comUsername"].ToString();

            //判断帐户简历可下载余额
            MyString = "Select ResumeNum From [bst_Company_Account] Where Comid=" + pub_Comid + " And Username='" + pub_Username.Replace("'", "''") + "'";
            // Reads the remaining download count for this company and user name. Single quotes in
            // the user name are doubled before it goes into the SQL text.
            SqlDataReader myReader1 = Cls_Data.ReaderRow(MyString);
            // When no account row matches, this check is skipped and the flow continues to the
            // download record.
            if (myReader1 != null)
            {
                // A count of zero or less stops the download: an alert is written, the browser
                // goes back, and Response.End ends the request.
                if (Convert.ToInt32(myReader1["ResumeNum"].ToString()) <= 0)
                {
                    // The script alerts that the download limit has been reached and returns to
                    // the previous page.
                    Response.Write("<script>alert('您的帐号下载简历数已达限，暂时不能下载简历！');history.back(-1);</script>");
                    Response.End();
                }
                // The reader is closed only on the path that continues.
                myReader1.Close();
            }

            //判断是否已下载过该简历
            MyString = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + pub_Comid + " And Perid=" + pub_Perid + " And Resid=" + pub_Resid;
            // A company that already downloaded this resume is not charged again; only the view
            // counter and timestamp change.
            if (Cls_Data.ReaderFlag(MyString))
            {
                // Same Clicks update as the Chinese detail view performs on each viewing.
                MyString = "Update [bst_Company_ResumeDownload] Set Clicks=Clicks+1,UpdateDate=Getdate() Where Comid=" + pub_Comid + " And Perid=" + pub_Perid + " And Resid=" + pub_Resid;
                Cls_Data.UpdateData(MyString);
            }
            else
            {
                // A first download adds a record through Cls_CompanyDB and then takes one from the
                // account's remaining count.
                Cls_CompanyDB.Company_ResumeDownload_Add(pub_Comid, pub_Username, pub_Perid, pub_Resid, "0");
                // The ResumeNum>0 condition keeps the count from dropping below zero. A count
                // already at 0 is left unchanged, even though the record has just been added.
                MyString = "Update [bst_Company_Account] Set ResumeNum=ResumeNum-1 Where Comid=" + pub_Comid + " And Username='" + pub_Username.Replace("'", "''") + "' And ResumeNum>0";
                Cls_Data.UpdateData(MyString);
            }
            // Reloads the page as a fresh request with Param and both ids. BindPage then skips the
            // Param lookup, because both ids are already numeric and non-zero.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Param=" + pub_Param + "&Perid=" + pub_Perid + "&Resid=" + pub_Resid);
        }
    }
}
