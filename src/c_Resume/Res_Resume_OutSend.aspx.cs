/*
 * Lets a signed-in job seeker pick one of their resumes, choose its Chinese version, its English
 * version or both, optionally add a cover letter, and email the result as an HTML message to an
 * address they type in. On the first request Page_Load checks the session, loads the site
 * settings, binds the resume DataList and fills the cover-letter dropdown;
 * ResumeList_ItemDataBound decides for each row which radio button and checkboxes can be used. On
 * submit, btn_Send_Click reads the choice back from the controls and loads the mail settings, the
 * resume row and its colour template. It then fills the MailResume.htm frame by string
 * replacement, calling the fun_* builders for each shown section, and hands the finished body to
 * SendMail. The session keys Subid, Perid and perUsername must be present, or the request is
 * redirected before any data is read.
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
using System.IO;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    /// <summary>
    /// Code-behind for the send-resume page. The Publics, Systems, Database, ResumeDB and LetterDB
    /// objects below are created with each page instance, so nothing is shared between requests
    /// except the session, view state and the control tree.
    /// </summary>
    public class Res_Resume_OutSend : System.Web.UI.Page
    {
        /// <summary>
        /// Site name. WebParameter sets it, and WebParameter runs only on the first, non-postback
        /// load. btn_Send_Click declares a local variable with the same name, so the send path
        /// neither reads nor changes this field.
        /// </summary>
        public string pub_WebName;           //网站名称
        /// <summary>
        /// Copied from Session["Subid"] at the start of every load, and again in btn_Send_Click,
        /// because field values are lost between requests. It is the key passed to
        /// System_Parameter_Title and System_Parameter_Mail.
        /// </summary>
        public string pub_Subid;             //站点ID

        /// <summary>
        /// Recipient address and subject. btn_Send_Click passes both through ReplaceString before
        /// using them; the subject later gets the site name appended.
        /// </summary>
        protected TextBox txt_AcceptMail;
        protected TextBox txt_Subject;
        protected RequiredFieldValidator rfv_AcceptMail;
        protected RequiredFieldValidator rfv_Subject;
        protected Button btn_Send;
        /// <summary>
        /// Cover-letter dropdown: item text is LetterName and item value is Mid. LetterList fills
        /// it, and it is disabled on the first load.
        /// </summary>
        protected DropDownList ddl_Letter;
        /// <summary>
        /// Not used for visible text. LetterList appends one hidden input per letter to its Text,
        /// so every letter's description reaches the browser with the page, keyed by the same Mid
        /// as the dropdown value.
        /// </summary>
        protected Label lbl_LetterDesc;
        /// <summary>
        /// When this box is checked at send time, the text in txt_Letter is wrapped into the
        /// cover-letter block of the mail. Its onclick calls the page's client function
        /// LetterChanged.
        /// </summary>
        protected CheckBox chk_Letter;
        protected TextBox txt_Letter;
        protected RegularExpressionValidator rev_AcceptMail;
        /// <summary>
        /// Resume list. The code finds rbn_Resid, chk_CnResume, chk_EnResume, pan_CnResume,
        /// pan_EnResume, lbl_CnLevel and lbl_EnLevel in each item by id and casts them directly.
        /// DataKeys[i] supplies the resume id when the mail is sent.
        /// </summary>
        protected DataList lit_ResumeList;

        /// <summary>
        /// Used here for ReplaceString, SendMail and the code-to-text helpers such as Person_Sex,
        /// Public_PayType and Person_LanguageMastery.
        /// </summary>
        Publics bll_public = new Publics();        //公共函数库
        /// <summary>
        /// Supplies the site and mail parameters, plus the lookups that turn stored codes into
        /// names: degree, place, trade, job type, nation, contact type, language, IT skill and
        /// certificate.
        /// </summary>
        Systems bll_system = new Systems();        //调用系统管理类
        /// <summary>
        /// Runs the hand-built select statements in btn_Send_Click through ReaderRow. The caller
        /// reads columns without calling Read and treats a null return as "no row".
        /// </summary>
        Database db_obj = new Database();        //数据库操作类
        /// <summary>
        /// Resume data access. It provides the list bound to the DataList, the Chinese and English
        /// detail readers, and the per-section readers used by the fun_* builders.
        /// </summary>
        ResumeDB res_obj = new ResumeDB();        //简历类
        LetterDB let_obj = new LetterDB();        //求职信类

        /// <summary>
        /// Runs on every request, including the postback from btn_Send. Everything inside the
        /// IsPostBack test happens only on the first GET. On a postback the DataList items,
        /// dropdown items and the label holding the hidden inputs are rebuilt from view state,
        /// which is how btn_Send_Click can still find the checked radio.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The Subid check sits outside the IsPostBack test, so it guards postbacks too.
            // Response.Redirect ends the response, so ToString on a missing session value is never
            // reached.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
            if (!Page.IsPostBack)
            {
                // The login check comes first, so a visitor without Perid and perUsername is
                // redirected before the site settings or any list is loaded.
                IdentityCheck();           //验证会员身份
                // Can end the response by itself: if the site is marked closed, only its closing
                // text is written.
                WebParameter();            //获取企业网站信息
                // The checkbox's client click calls LetterChanged. On the server side, the letter
                // text box and the dropdown below both start disabled on every first load.
                chk_Letter.Attributes.Add("onclick", "LetterChanged();");
                txt_Letter.Enabled = false;   //禁用求职信编辑框
                ddl_Letter.Enabled = false;   //禁用下拉列表
                // ResumeList and LetterList each check the two login session keys again before
                // they read them.
                ResumeList();           //取出简历列表信息
                LetterList();           //取出求职信列表信息
            }
        }

        #region 验证会员身份====================================
        /// <summary>
        /// Reads the Resid query value into a local through ReplaceString. Then, if either Perid or
        /// perUsername is missing from the session, it redirects to the person login page and
        /// passes this page's path as Prevurl.
        /// </summary>
        private void IdentityCheck()
        {
            string pub_resid = "";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") pub_resid = bll_public.ReplaceString(Request.Params["Resid"].ToString());
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }
        #endregion

        #region 获取企业网站信息================================
        /// <summary>
        /// Loads the title settings for pub_Subid. If the helper returns null, nothing happens and
        /// pub_WebName keeps its default of null.
        /// </summary>
        private void WebParameter()
        {
            Systems bll_system = new Systems();
            SqlDataReader dr;
            dr = bll_system.System_Parameter_Title(pub_Subid);
            // Columns are read right away, with no Read call. The code therefore relies on
            // System_Parameter_Title returning a reader already positioned on its row, or null
            // when there is none.
            if (dr != null)
            {
                // WebState is compared with the text "False", which is the ToString form of a
                // false boolean column. A closed site gets only its CloseInfo text, and the
                // response ends, so ResumeList and LetterList never run.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    // The reader is closed before Response.End because End stops the request at
                    // that point, and a close placed after it would not run.
                    dr.Close();
                    Response.End();
                }

                pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Attaches Page_Load to the Load event before the base Init runs. Neither btn_Send_Click
        /// nor ResumeList_ItemDataBound is attached in this method.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 取出简历列表信息================================
        /// <summary>
        /// Binds the signed-in person's resumes to lit_ResumeList. ResumeList_ItemDataBound reads
        /// each row by ordinal: 0 for the id, 7 for Mailing, and 8 to 15 for the language and state
        /// flags. Person_Resume_ApplyList must therefore return its columns in that order.
        /// </summary>
        private void ResumeList()
        {
            // Checks the login session keys again, because this method reads Perid and perUsername
            // directly. Redirect ends the response, so the reads below run only when both keys are
            // present.
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string pub_Perid = Session["Perid"].ToString();
            string pub_Username = Session["perUsername"].ToString();

            DataView dv = res_obj.Person_Resume_ApplyList(pub_Perid, pub_Username);

            lit_ResumeList.DataSource = dv;
            lit_ResumeList.DataBind();
            // Disposed after DataBind, which has already built the DataList items from the view.
            dv.Dispose();
        }

        //判断DataList项状态
        protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows (Item and AlternatingItem) are handled. Header, footer and separator
            // items have no row to read and are left alone.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // The controls are found by their ids in the item template. Each cast is a direct
                // cast, so the ids here and in the markup have to match.
                RadioButton rbn_Resid = (RadioButton)e.Item.FindControl("rbn_Resid");   //取出简历复选框
                Panel pan_CnResume = (Panel)e.Item.FindControl("pan_CnResume");
                Panel pan_EnResume = (Panel)e.Item.FindControl("pan_EnResume");
                CheckBox chk_CnResume = (CheckBox)e.Item.FindControl("chk_CnResume");
                CheckBox chk_EnResume = (CheckBox)e.Item.FindControl("chk_EnResume");
                Label lbl_CnLevel = (Label)e.Item.FindControl("lbl_CnLevel");
                Label lbl_EnLevel = (Label)e.Item.FindControl("lbl_EnLevel");

                // Values are taken by position in ItemArray, not by column name, and each is
                // turned into a string. The flags below are compared with the text "1", so a set
                // flag must render as exactly 1.
                string pub_Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();              //取出Resid
                string pub_Mailing = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();            //取出Mailing
                string pub_CnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();           //取出cnResume
                string pub_CnBaseComplete = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();     //取出StateCnBase
                string pub_CnComplete = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();         //取出StateCnResume
                string pub_EnAlreadyCreate = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_EnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();           //取出enResume
                string pub_EnBaseComplete = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();     //取出StateEnBase
                string pub_EnComplete = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();         //取出StateEnResume
                string pub_UpDateTime = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                // Both panels start hidden. A panel is shown only when its language version
                // exists.
                pan_CnResume.Visible = false;
                pan_EnResume.Visible = false;

                // A version that exists but whose base state or detail state is not "1" is still
                // shown, and its level label reads 不完整. A label whose version is complete keeps
                // its markup text.
                if (pub_CnResume == "1")
                {
                    pan_CnResume.Visible = true;
                    if (pub_CnBaseComplete != "1" || pub_CnComplete != "1") lbl_CnLevel.Text = "不完整";
                }
                if (pub_EnResume == "1")
                {
                    pan_EnResume.Visible = true;
                    if (pub_EnBaseComplete != "1" || pub_EnComplete != "1") lbl_EnLevel.Text = "不完整";
                }

                // Called once per data row with the same key. A startup script registered again
                // under an existing key is not added again, so PageChkLoad is emitted once per
                // page.
                Page.RegisterStartupScript("PageChkLoad", "<script>PageChkLoad();</script>");
                // A row can be chosen only when at least one language version is fully complete,
                // meaning its base state and detail state are both "1". Otherwise its radio is
                // disabled.
                if ((pub_CnBaseComplete == "1" && pub_CnComplete == "1") || (pub_EnBaseComplete == "1" && pub_EnComplete == "1"))
                {
                    // The number passed to the client is 1-based: the row with ItemIndex 2 passes
                    // '3'.
                    string pub_Index = Convert.ToString(e.Item.ItemIndex + 1);     //组合对应checkbox序号

                    //格式: 序号,中文简历状态,英文简历状态
                    string pub_CnNum;
                    // Each flag sent to the client is "1" only for a fully complete version.
                    // Example: the first row (ItemIndex 0) with a complete Chinese version and an
                    // incomplete English one gets onclick RadioClick('1','1','0').
                    if (pub_CnBaseComplete == "1" && pub_CnComplete == "1") { pub_CnNum = "1"; } else { pub_CnNum = "0"; }
                    string pub_EnNum;
                    if (pub_EnBaseComplete == "1" && pub_EnComplete == "1") { pub_EnNum = "1"; } else { pub_EnNum = "0"; }
                    rbn_Resid.Attributes.Add("onclick", "RadioClick('" + pub_Index + "','" + pub_CnNum + "','" + pub_EnNum + "');");

                    //自动选择打对勾的复历
                    if (pub_Mailing == "1")
                    {
                        // A row whose Mailing column is "1" is preselected, together with the
                        // checkbox of each complete version, and PageCutChkLoad receives the same
                        // row number and flags as RadioClick. If several rows have Mailing "1",
                        // all of their radios are checked, but only the first row's PageCutChkLoad
                        // is emitted because later registrations reuse the same key.
                        rbn_Resid.Checked = true;
                        if (pub_CnBaseComplete == "1" && pub_CnComplete == "1")
                        {
                            chk_CnResume.Checked = true;
                            pub_CnNum = "1";
                        }
                        else
                        {
                            pub_CnNum = "0";
                        }
                        if (pub_EnBaseComplete == "1" && pub_EnComplete == "1")
                        {
                            chk_EnResume.Checked = true;
                            pub_EnNum = "1";
                        }
                        else
                        {
                            pub_EnNum = "0";
                        }
                        // Example: the second row (ItemIndex 1) with Mailing "1" and only its
                        // English version complete registers PageCutChkLoad('2','0','1'), and
                        // chk_EnResume alone is checked on the server.
                        Page.RegisterStartupScript("PageCutChkLoad", "<script>PageCutChkLoad('" + pub_Index + "','" + pub_CnNum + "','" + pub_EnNum + "');</script>");
                    }
                }
                else
                {
                    // Only the radio is disabled. The row's checkboxes keep their markup state,
                    // and its panels still show as set above.
                    rbn_Resid.Enabled = false;
                }
            }
        }
        #endregion

        #region 取出求职信模板列表===============================
        /// <summary>
        /// Fills ddl_Letter and writes one hidden input per letter into lbl_LetterDesc. Each input
        /// is named Hidden plus the letter's Mid, and its value is the HTML-encoded LetterDesc with
        /// single quotes turned into &amp;#39;, so a quote in the text cannot end the single-quoted
        /// value attribute.
        /// </summary>
        private void LetterList()
        {
            // Same login check as ResumeList: Redirect ends the response before the session values
            // are read.
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            string pub_Perid = Session["Perid"].ToString();
            string pub_Username = Session["perUsername"].ToString();

            // Read with a while loop. A person with no letters gets an empty dropdown and no
            // hidden inputs, and the counter stays at 1.
            SqlDataReader dr = let_obj.Person_Letter_ReadList(pub_Perid, pub_Username);
            // i ends at the number of letters plus one, because it starts at 1 and goes up once
            // per row. Three letters give ChangeLetter(4).
            int i = 1;

            //填充下拉菜单
            while (dr.Read())
            {
                // The Mid used as the item value is the same Mid used in the hidden input's name,
                // and that shared key links an option to its description on the client.
                ddl_Letter.Items.Add(new ListItem(dr["LetterName"].ToString(), dr["Mid"].ToString()));
                // The label's Text is appended to rather than replaced. This method runs only on
                // the first load, and the label keeps its text through view state on postbacks.
                lbl_LetterDesc.Text += ("<input type='hidden' name='Hidden" + dr["Mid"].ToString() + "' value='" + Server.HtmlEncode(dr["LetterDesc"].ToString()).Replace("'", "&#39;") + "' />");
                i++;
            }
            // The reader is closed before the count is used, so no connection is held while the
            // onchange attribute is built.
            dr.Close();

            ddl_Letter.Attributes.Add("onchange", "ChangeLetter(" + i.ToString() + ");");
        }

        #endregion

        #region 发送简历=========================================
        /// <summary>
        /// Builds and sends the resume mail in one pass. It validates the selection, loads the
        /// site's mail settings, loads the chosen resume row and its colour template, and fills
        /// MailResume.htm section by section for each chosen language. It then applies colours and
        /// site values and calls SendMail. Early exits write a script alert with history.back, or
        /// redirect to the error page when the resume row is missing.
        /// </summary>
        protected void btn_Send_Click(object sender, System.EventArgs e)
        {
            // Read again from the session because the value Page_Load put in the field earlier in
            // this request is the only one available; nothing carries over from the first GET.
            pub_Subid = Session["Subid"].ToString();    //企业站点ID

            string pub_Perid;       //个人ID
            string pub_Username;    //会员名
            string pub_Email = "";       //接收者Email

            // Defaults: resume id "0" and both language flags "0" until the loop below finds a
            // checked row.
            string pub_Resid = "0";   //简历ID
            string pub_FlagCn = "0";       //中文简历
            string pub_FlagEn = "0";       //英文简历
            // This local hides the pub_WebName field. It is filled from the mail settings and used
            // for the subject suffix and the {html_WebName} token.
            string pub_WebName = "";    //企业名称
            string pub_WebDomain = "";  //企业域名
            string pub_WebUrl = "";     //企业网址

            string pub_MailFrom = "";   //发件人
            string pub_MailUsername = "";   //帐号
            string pub_MailPassword = "";   //密码
            string pub_MailSmtp = "";       //服务器

            // The HTML body. It starts as the raw frame file and is rewritten by successive
            // Replace calls. Replace changes every occurrence, so a token used several times in
            // the frame is filled everywhere at once.
            string pub_Body = "";      //邮件内容
            string pub_Subject;    //邮件标题
            string pub_LetterHtml = "";    //求职信

            string pub_EducateList;                //教育列表
            string pub_WorkList;                //工作列表
            string pub_LanguageList;              //语言列表
            string pub_TrainList;              //培训列表
            string pub_ItSkillList;              //IT列表
            string pub_ItemList;              //项目列表
            string pub_CertList;              //证书列表
            string pub_AddonsList;              //附加列表

            string pub_BackColor;            //简历表色
            string pub_Border;              //简历边色
            string pub_ModlueColor;    //简历模块色
            string pub_ModlueFontColor;    //简历模块文字色

            //验证页面参数完整性
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            // The login redirect above ends the request when a key is missing, so these reads run
            // only for a signed-in person.
            pub_Perid = Session["Perid"].ToString();
            pub_Username = Session["perUsername"].ToString();
            // The recipient and subject both pass through ReplaceString. The letter text is placed
            // into its block exactly as the Text property returns it.
            pub_Email = bll_public.ReplaceString(txt_AcceptMail.Text.ToString());
            pub_Subject = bll_public.ReplaceString(txt_Subject.Text.ToString());

            //填充求职信内容
            if (chk_Letter.Checked)
            {
                // The cover letter becomes a 700-pixel bordered table followed by a spacer table.
                // Its border colour is left as the {html_Border} token, which is filled once the
                // letter has been inserted into the body. When the box is unchecked, the letter
                // HTML stays empty and {html_Letter} is later replaced with nothing.
                pub_LetterHtml = "<table width=700 border=0 align=center cellpadding=10 cellspacing=1 bgcolor={html_Border}>";
                pub_LetterHtml += "<tr><td bgcolor=#FFFFFF>";
                pub_LetterHtml += "<table width=100% border=0 cellspacing=0 cellpadding=4>";
                pub_LetterHtml += "<tr><td><strong>求职信</strong></td></tr>";
                pub_LetterHtml += "<tr><td>" + txt_Letter.Text.ToString() + "</td></tr>";
                pub_LetterHtml += "</table>";
                pub_LetterHtml += "</td></tr>";
                pub_LetterHtml += "</table>";
                pub_LetterHtml += "<table width=700 border=0 align=center cellpadding=0 cellspacing=0>";
                pub_LetterHtml += "<tr><td height=10 align=right></td></tr></table>";
            }

            //循环简历列表，取出选择的项
            int chk = 0;
            // Walks every DataList item. The resume id comes from DataKeys[i], so the DataList's
            // key field must be the resume id. A checked row with neither version box ticked stops
            // the send with an alert and history.back before anything is read from the database.
            for (int i = 0; i < lit_ResumeList.Items.Count; i++)
            {
                RadioButton rbn_Resid = (RadioButton)lit_ResumeList.Items[i].FindControl("rbn_Resid");   //取出Radio
                CheckBox chk_CnResume = (CheckBox)lit_ResumeList.Items[i].FindControl("chk_CnResume");   //中文简历
                CheckBox chk_EnResume = (CheckBox)lit_ResumeList.Items[i].FindControl("chk_EnResume");   //英文简历

                if (rbn_Resid.Checked)
                {
                    // Each checked row overwrites pub_Resid, while the language flags are only
                    // ever set, never cleared. If more than one row reports its radio as checked,
                    // the last one's id is used, and the flags combine across those rows.
                    pub_Resid = Convert.ToString(lit_ResumeList.DataKeys[i]);

                    if (chk_CnResume.Checked)
                    {
                        pub_FlagCn = "1";
                    }
                    if (chk_EnResume.Checked)
                    {
                        pub_FlagEn = "1";
                    }

                    // The flags are not reset between rows, so this test looks at the flags
                    // gathered so far rather than at this row alone.
                    if (pub_FlagCn == "0" && pub_FlagEn == "0")
                    {
                        Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                        return;
                    }
                    chk += 1;
                }
            }
            // No checked radio at all also ends the request with the same alert. The database has
            // not been queried yet.
            if (chk == 0)
            {
                Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                return;
            }

            //取出企业信息
            SqlDataReader dr;
            // Site name, domain, URL and SMTP settings. When the reader is null, all seven values
            // stay empty strings and the send still goes ahead with them.
            dr = bll_system.System_Parameter_Mail(pub_Subid);
            if (dr != null)
            {
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                pub_WebUrl = dr["WebUrl"].ToString();

                pub_MailFrom = dr["MailFrom"].ToString();
                pub_MailUsername = dr["MailUsername"].ToString();
                pub_MailPassword = dr["MailPassword"].ToString();
                pub_MailSmtp = dr["MailSmtp"].ToString();
                dr.Close();
            }

            //提取简历信息,组合邮件内容
            String cmdText = "Select cnResume,StateWishJob,StateAppraise,StateEducate,StateWork,StateLanguage,"
            +"StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,EnResume,EnStateWishJob,"
            +"EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,"
            +"EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID From [bst_Person_Resume] Where Flag=1 "
            + "And (cnResume=1 or enResume=1) And Perid=" + pub_Perid + " And Resid=" + pub_Resid;

            // Fetches the resume row only if it is active (Flag=1), has at least one language
            // version, and belongs to the signed-in Perid. A Resid that fails any of these gives
            // null and leads to the error redirect at the end. This reader stays open through the
            // whole body build and is closed after the mail is sent.
            dr = db_obj.ReaderRow(cmdText);
            if (dr != null)
            {
                // Colours come from the template named by the resume's TemplateID. If no template
                // row comes back, the four fixed fallback colours below are used instead.
                cmdText = "Select * From [bst_Person_Template] Where Tid=" + dr["TemplateID"].ToString();
                SqlDataReader dr_template = db_obj.ReaderRow(cmdText);
                if (dr_template != null)
                {
                    pub_BackColor = dr_template["BackColor"].ToString();    //取出底色
                    pub_Border = dr_template["Border"].ToString();      //取出边线色
                    pub_ModlueColor = dr_template["ModlueColor"].ToString();  //取出模块色
                    pub_ModlueFontColor = dr_template["ModlueFontColor"].ToString();     //取出模块文字色
                }
                else      //默认值
                {
                    pub_BackColor = "#226995";
                    pub_Border = "#134A71";
                    pub_ModlueColor = "#226995";
                    pub_ModlueFontColor = "#1F6087";
                }
                // The template reader is closed once its colours have been copied, so only the
                // resume reader stays open during the build.
                if (dr_template != null) dr_template.Close();

                //读取简历模板框架
                StreamReader sr = new StreamReader(Server.MapPath("../Public/MailResume.htm"), System.Text.Encoding.Default);
                // MailResume.htm is read with Encoding.Default, which is the server's ANSI code
                // page, so the file has to be stored in that encoding for its text to come through
                // intact. Every {html_...} token in it is a placeholder filled below.
                pub_Body = sr.ReadToEnd();     //取出文本
                sr.Close();

                //判断简历显示的模块
                //中文简历
                if (pub_FlagCn == "1")
                {
                    // The Chinese block is shown. Each section then gets "display:" (shown) or
                    // "display:none". A shown section has its {html_...Table} token replaced with
                    // HTML from the matching fun_* builder; a hidden section's table token is left
                    // in the text inside the hidden block.
                    pub_Body = pub_Body.Replace("{html_CnResume}", "style='display:'");

                    // The wish-job and appraisal sections only switch visibility here. Their
                    // content comes from the detail values replaced further down.
                    if (dr["StateWishJob"].ToString() == "1") pub_Body = pub_Body.Replace("{html_WishJobDiv}", "display:"); else pub_Body = pub_Body.Replace("{html_WishJobDiv}", "display:none");
                    if (dr["StateAppraise"].ToString() == "1") pub_Body = pub_Body.Replace("{html_AppraiseDiv}", "display:"); else pub_Body = pub_Body.Replace("{html_AppraiseDiv}", "display:none");
                    if (dr["StateEducate"].ToString() == "1")
                    {
                        // pub_Perid and pub_Resid are passed as the builder's p0 and p1. The same
                        // pair goes to every section builder, so all sections read from the same
                        // person and resume.
                        pub_EducateList = fun_EducateList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EducateDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EducateTable}", pub_EducateList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EducateDiv}", "display:none");
                    }

                    if (dr["StateWork"].ToString() == "1")
                    {
                        pub_WorkList = fun_WorkList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_WorkDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_WorkTable}", pub_WorkList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_WorkDiv}", "display:none");
                    }

                    if (dr["StateLanguage"].ToString() == "1")
                    {
                        pub_LanguageList = fun_LanguageList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_LanguageDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_LanguageTable}", pub_LanguageList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_LanguageDiv}", "display:none");
                    }

                    // The skill section needs both StateSkill and SkillKeep to be "1". No table is
                    // built for it; its text is the SkillDesc value placed into {html_SkillDesc}
                    // later.
                    if (dr["StateSkill"].ToString() == "1" && dr["SkillKeep"].ToString() == "1") pub_Body = pub_Body.Replace("{html_SkillDiv}", "display:"); else pub_Body = pub_Body.Replace("{html_SkillDiv}", "display:none");

                    if (dr["StateTrain"].ToString() == "1")
                    {
                        pub_TrainList = fun_TrainList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_TrainDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_TrainTable}", pub_TrainList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_TrainDiv}", "display:none");
                    }

                    if (dr["StateIt"].ToString() == "1")
                    {
                        pub_ItSkillList = fun_ItList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_ItSkillDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_ItSkillTable}", pub_ItSkillList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_ItSkillDiv}", "display:none");
                    }

                    if (dr["StateItem"].ToString() == "1")
                    {
                        pub_ItemList = fun_ProjectList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_ItemDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_ItemTable}", pub_ItemList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_ItemDiv}", "display:none");
                    }

                    if (dr["StateCert"].ToString() == "1")
                    {
                        pub_CertList = fun_CertList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_CertDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_CertTable}", pub_CertList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_CertDiv}", "display:none");
                    }

                    if (dr["StateAddons"].ToString() == "1")
                    {
                        pub_AddonsList = fun_AddonsList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_AddonsDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_AddonsTable}", pub_AddonsList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_AddonsDiv}", "display:none");
                    }

                    //提取简历邮件中的项目
                    SqlDataReader dr_resume = res_obj.Person_Browse_CResumeDetail_Read(pub_Perid, pub_Resid);
                    // Only the first row of the detail reader is used. With no row, all the
                    // Chinese detail placeholders are left unreplaced, but the reader is still
                    // closed after the block.
                    if (dr_resume.Read())
                    {
                        string pub_Degree;
                        string pub_Graduate;
                        string pub_WorkPlaceCn;
                        string pub_HomePlaceCn;
                        string pub_Photo;
                        string pub_TradeCn;
                        string pub_WorkYears;
                        string pub_CurrentPay = "";
                        string pub_WishPay = "";
                        string pub_WishTrade = "";
                        string pub_WishJob = "";
                        string pub_WishWorkPlace = "";
                        string pub_OnJobDate = "";
                        string pub_Require;
                        string pub_Require_Html = "";
                        string pub_Address;
                        string pub_Address_Html = "";
                        string pub_Appraise;
                        string pub_Appraise_Html = "";
                        string pub_WorkObject;
                        string pub_WorkObject_Html = "";
                        string pub_SkillDesc;
                        string pub_SkillDesc_Html = "";
                        string pub_Contactway1;
                        string pub_Contactway2;
                        string pub_Contactway3;
                        string pub_Contact1;
                        string pub_Contact2;
                        string pub_Contact3;
                        string pub_Contact1_Html = "";
                        string pub_Contact2_Html = "";
                        string pub_Contact3_Html = "";
                        string pub_ContactWay1;
                        string pub_ContactWay2;
                        string pub_ContactWay3;
                        string pub_PostCode;
                        string pub_PostCode_Html = "";
                        string pub_HomePage;
                        string pub_HomePage_Html = "";
                        string pub_Email_Html;
                        string pub_ResumeName = "";

                        // Chinese lookups pass "1". The English block makes the same calls with
                        // "2".
                        pub_Degree = bll_system.System_Degree_Read(dr_resume["Degree"].ToString(), "1");        //学历
                        pub_Graduate = dr_resume["Graduate"].ToString();          //毕业时间
                        // Each dash becomes 年 and 月 is appended: a stored 2004-07 becomes
                        // 2004年07月.
                        pub_Graduate = pub_Graduate.Replace("-", "年") + "月";
                        pub_HomePlaceCn = bll_system.System_Place_Read(dr_resume["HomePlaceArea"].ToString(), dr_resume["HomePlaceCity"].ToString(), "1");    //取户县所在城市中文
                        pub_WorkPlaceCn = bll_system.System_Place_Read(dr_resume["WorkPlaceArea"].ToString(), dr_resume["WorkPlaceCity"].ToString(), "1");    //取工作所在城市中文
                        // The photo is used only when PhotoKeep is "1" and a file name is stored;
                        // otherwise the default picture is used. Either path is appended directly
                        // to WebUrl with no separator added.
                        if (dr_resume["PhotoKeep"].ToString() == "1" && dr_resume["PhotoUrl"].ToString().Length > 0) { pub_Photo = pub_WebUrl + "UpLoadfiles/Person/PhotoFile/" + dr_resume["PhotoUrl"].ToString(); } else { pub_Photo = pub_WebUrl + "UpLoadfiles/Default/PersonPhoto.gif"; }
                        pub_TradeCn = bll_system.System_Trade_Read(dr_resume["CurrentTrade"].ToString(), "1");         //取行业名称中文
                        pub_WorkYears = bll_public.Public_WorkYears(dr_resume["WorkYears"].ToString());               //工作年限
                        // Pay text is built only when an amount is stored, as pay-type label +
                        // amount + currency label. With no amount, the placeholder is replaced by
                        // an empty string.
                        if (dr_resume["CurrentPay"].ToString().Length > 0)
                        {
                            pub_CurrentPay = bll_public.Public_PayType(dr_resume["CurrentPayType"].ToString()) + dr_resume["CurrentPay"].ToString() + bll_public.Public_PayCurrency(dr_resume["CurrentPayCurrency"].ToString());  //当前工资
                        }
                        if (dr_resume["WishPay"].ToString().Length > 0)
                        {
                            pub_WishPay = bll_public.Public_PayType(dr_resume["WishPayType"].ToString()) + dr_resume["WishPay"].ToString() + bll_public.Public_PayCurrency(dr_resume["WishPayCurrency"].ToString());  //期望工资
                        }
                        // DBNull.Value.ToString() is the empty string, so this is a non-empty
                        // test. The value is |-separated, and the loop stops one piece short of
                        // the end, so it expects a trailing |. For example, 12|15| splits into 12,
                        // 15 and an empty last piece, and only 12 and 15 are looked up. Lookups
                        // that come back empty add nothing.
                        if (dr_resume["WishTrade"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] FormatterWishTrade = dr_resume["WishTrade"].ToString().Split('|');
                            for (int i = 0; i < FormatterWishTrade.Length - 1; i++)
                            {
                                string pub_WishTrade_Read = "";
                                pub_WishTrade_Read = bll_system.System_Trade_Read(FormatterWishTrade[i].ToString(), "1");
                                if (pub_WishTrade_Read != "")
                                {
                                    pub_WishTrade = pub_WishTrade + pub_WishTrade_Read + "<br>";
                                }
                            }
                        }
                        if (dr_resume["WishJob"].ToString() != System.DBNull.Value.ToString())
                        {
                            // Each piece is a job type and a job code joined by a dash: 3-41 leads
                            // to System_JobType_Read("3", "41", "1"). Every stored piece therefore
                            // has to contain a dash for B[1] to exist.
                            string[] FormatterWishJob = dr_resume["WishJob"].ToString().Split('|');
                            for (int i = 0; i < FormatterWishJob.Length - 1; i++)
                            {
                                string[] B = FormatterWishJob[i].Split('-');
                                string pub_WishJob_Read = "";
                                pub_WishJob_Read = bll_system.System_JobType_Read(B[0].ToString(), B[1].ToString(), "1");
                                if (pub_WishJob_Read != "")
                                {
                                    pub_WishJob = pub_WishJob + pub_WishJob_Read + "<br>";
                                }
                            }
                        }
                        if (dr_resume["WishWorkPlace"].ToString() != System.DBNull.Value.ToString())
                        {
                            // The places are joined with a leading 、 that Substring(1) then
                            // removes. Two places A and B build 、A、B and end up as A、B. If no
                            // place resolves, the result stays empty.
                            string[] FormatterWishWorkPlace = dr_resume["WishWorkPlace"].ToString().Split('|');
                            for (int i = 0; i < FormatterWishWorkPlace.Length - 1; i++)
                            {
                                string[] B = FormatterWishWorkPlace[i].Split('-');
                                string pub_WishWorkPlace_Read = "";
                                pub_WishWorkPlace_Read = bll_system.System_Place_Read(B[0].ToString(), B[1].ToString(), "1");
                                if (pub_WishWorkPlace_Read != "")
                                {
                                    pub_WishWorkPlace = pub_WishWorkPlace + "、" + pub_WishWorkPlace_Read;
                                }
                            }
                            if (pub_WishWorkPlace.Length > 0) pub_WishWorkPlace = pub_WishWorkPlace.Substring(1).ToString();    //去掉第一个顿号
                        }
                        // An OnJobType other than "0" is a preset start choice turned into text by
                        // Person_OnDateType. "0" means an explicit date, which is taken from
                        // OnJobDate as stored.
                        if (dr_resume["OnJobType"].ToString() != "0")
                        {
                            pub_OnJobDate = bll_public.Person_OnDateType(dr_resume["OnJobType"].ToString());     //就职日期
                        }
                        else
                        {
                            pub_OnJobDate = dr_resume["OnJobDate"].ToString();
                        }

                        //需求特征
                        pub_Require = dr_resume["Require"].ToString();
                        // Free text is turned into HTML by replacing newlines with <br> and spaces
                        // with &nbsp;. It is then wrapped in a labelled row followed by a 1-pixel
                        // grey divider row. With no text, the token becomes empty.
                        if (pub_Require.Length > 0)
                        {
                            pub_Require = pub_Require.Replace("\n", "<br>");
                            pub_Require = pub_Require.Replace(" ", "&nbsp;");
                            pub_Require_Html = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + pub_Require + "</td></tr>";
                            pub_Require_Html = pub_Require_Html + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                        }

                        //简历签名=行业＋工作年限＋学历＋现居地
                        if (pub_TradeCn.Length > 0) pub_ResumeName += " | " + pub_TradeCn.ToString();
                        // The signature joins trade, work years, degree and current place with " |
                        // ". The leading separator is three characters long, and Substring(3)
                        // strips it: " | IT | 5年" becomes "IT | 5年". If all four values are empty,
                        // the signature stays empty.
                        if (pub_WorkYears.Length > 0) pub_ResumeName += " | " + pub_WorkYears.ToString();
                        if (pub_Degree.Length > 0) pub_ResumeName += " | " + pub_Degree.ToString();
                        if (pub_WorkPlaceCn.Length > 0) pub_ResumeName += " | " + pub_WorkPlaceCn.ToString();
                        //去掉第一个分隔符
                        if (pub_ResumeName.Length > 3) pub_ResumeName = pub_ResumeName.Substring(3);

                        //当前评价
                        pub_Appraise = dr_resume["Appraise"].ToString();
                        // The appraisal gets the same newline and space conversion but no
                        // surrounding row; the frame supplies its own layout around
                        // {html_Appraise}.
                        if (pub_Appraise.Length > 0)
                        {
                            pub_Appraise = pub_Appraise.Replace("\n", "<br>");
                            pub_Appraise = pub_Appraise.Replace(" ", "&nbsp;");
                            pub_Appraise_Html = pub_Appraise;
                        }

                        //职业目标
                        pub_WorkObject = dr_resume["WorkObject"].ToString();
                        // The career goal is wrapped in its own labelled row and grey divider row
                        // only when text exists, so an empty goal leaves no gap in the table.
                        if (pub_WorkObject.Length > 0)
                        {
                            pub_WorkObject = pub_WorkObject.Replace("\n", "<br>");
                            pub_WorkObject = pub_WorkObject.Replace(" ", "&nbsp;");
                            pub_WorkObject_Html = "<TR vAlign=top>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "<TD style=PADDING-LEFT: 5px width=14%>职业目标：</TD><TD>" + pub_WorkObject + "</TD>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "</TR>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "<TR>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "</TR>";
                        }

                        //技能介绍
                        pub_SkillDesc = dr_resume["SkillDesc"].ToString();
                        // The skill text is converted like the appraisal and fills
                        // {html_SkillDesc}. It is visible only if the skill section was switched
                        // on above.
                        if (pub_SkillDesc.Length > 0)
                        {
                            pub_SkillDesc = pub_SkillDesc.Replace("\n", "<br>");
                            pub_SkillDesc = pub_SkillDesc.Replace(" ", "&nbsp;");
                            pub_SkillDesc_Html = pub_SkillDesc;
                        }

                        //联系方式1
                        pub_Contactway1 = dr_resume["Contact1"].ToString();          //取联系方式类型
                        pub_ContactWay1 = dr_resume["ContactWay1"].ToString();
                        // A contact row is written only when the contact type is set and the
                        // contact value is non-empty. System_Contactway_Read turns the type into
                        // its label. The second and third contacts follow the same rule.
                        if (pub_Contactway1 != System.DBNull.Value.ToString() && pub_ContactWay1.Length > 0)
                        {
                            pub_Contact1 = bll_system.System_Contactway_Read(pub_Contactway1, "1");    //提取联系方式
                            pub_Contact1_Html = "<tr>";
                            pub_Contact1_Html = pub_Contact1_Html + "<td width=14% style=PADDING-LEFT:5px>" + pub_Contact1 + "：</td>";
                            pub_Contact1_Html = pub_Contact1_Html + "<td width=86%>" + pub_ContactWay1 + "</td>";
                            pub_Contact1_Html = pub_Contact1_Html + "</tr>";
                            pub_Contact1_Html = pub_Contact1_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //联系方式2
                        pub_Contactway2 = dr_resume["Contact2"].ToString();          //取联系方式类型
                        pub_ContactWay2 = dr_resume["ContactWay2"].ToString();
                        if (pub_Contactway2 != System.DBNull.Value.ToString() && pub_ContactWay2.Length > 0)
                        {
                            pub_Contact2 = bll_system.System_Contactway_Read(pub_Contactway2, "1");    //提取联系方式
                            pub_Contact2_Html = "<tr>";
                            pub_Contact2_Html = pub_Contact2_Html + "<td width=14% style=PADDING-LEFT:5px>" + pub_Contact2 + "：</td>";
                            pub_Contact2_Html = pub_Contact2_Html + "<td width=86%>" + pub_ContactWay2 + "</td>";
                            pub_Contact2_Html = pub_Contact2_Html + "</tr>";
                            pub_Contact2_Html = pub_Contact2_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //联系方式3
                        pub_Contactway3 = dr_resume["Contact3"].ToString();          //取联系方式类型
                        pub_ContactWay3 = dr_resume["ContactWay3"].ToString();
                        if (pub_Contactway3 != System.DBNull.Value.ToString() && pub_ContactWay3.Length > 0)
                        {
                            pub_Contact3 = bll_system.System_Contactway_Read(pub_Contactway3, "1");    //提取联系方式
                            pub_Contact3_Html = "<tr>";
                            pub_Contact3_Html = pub_Contact3_Html + "<td width=14% style=PADDING-LEFT:5px>" + pub_Contact3 + "：</td>";
                            pub_Contact3_Html = pub_Contact3_Html + "<td width=86%>" + pub_ContactWay3 + "</td>";
                            pub_Contact3_Html = pub_Contact3_Html + "</tr>";
                            pub_Contact3_Html = pub_Contact3_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }

                        //个人主页
                        pub_HomePage = dr_resume["HomePage"].ToString();
                        // The home page becomes a link whose href and text are both the stored
                        // value, and the row is added only when that value is non-empty.
                        if (pub_HomePage.Length > 0)
                        {
                            pub_HomePage_Html = pub_HomePage_Html + "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
                            pub_HomePage_Html = pub_HomePage_Html + "<td width=86%><a href=" + pub_HomePage + " target=_blank>" + pub_HomePage + "</a></td>";
                            pub_HomePage_Html = pub_HomePage_Html + "</tr>";
                            pub_HomePage_Html = pub_HomePage_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //邮政编码
                        pub_PostCode = dr_resume["PostCode"].ToString();
                        // The postcode is trimmed both for the emptiness test and for display, so
                        // a value of only spaces adds no row.
                        if (pub_PostCode.Trim().Length > 0)
                        {
                            pub_PostCode_Html = pub_PostCode_Html + "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
                            pub_PostCode_Html = pub_PostCode_Html + "<td width=86%>" + pub_PostCode.Trim().ToString() + "</td>";
                            pub_PostCode_Html = pub_PostCode_Html + "</tr>";
                            pub_PostCode_Html = pub_PostCode_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //通讯地址
                        pub_Address = dr_resume["Address"].ToString();
                        // The address row is added when the stored text is non-empty, with no
                        // newline conversion.
                        if (pub_Address.Length > 0)
                        {
                            pub_Address_Html = pub_Address_Html + "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
                            pub_Address_Html = pub_Address_Html + "<td width=86%>" + pub_Address + "</td>";
                            pub_Address_Html = pub_Address_Html + "</tr>";
                            pub_Address_Html = pub_Address_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //Email
                        pub_Email_Html = "<a href=mailto:" + dr_resume["Email"].ToString() + ">" + dr_resume["Email"].ToString() + "</a>";

                        //替换模块里的数据
                        pub_Body = pub_Body.Replace("{html_Resumeid}", "21000" + pub_Resid);
                        // The resume number on the line above is built by joining strings, not by
                        // arithmetic: Resid 35 gives 2100035. UpdateDate is parsed back from its
                        // string form and printed with the server culture's short date pattern.
                        pub_Body = pub_Body.Replace("{html_UpdateDate}", Convert.ToDateTime(dr_resume["UpdateDate"].ToString()).ToShortDateString());
                        pub_Body = pub_Body.Replace("{html_ResumeName}", dr_resume["ResumeName"].ToString());
                        pub_Body = pub_Body.Replace("{html_ResumeSign}", pub_ResumeName);
                        pub_Body = pub_Body.Replace("{html_RealName}", dr_resume["RealName"].ToString());
                        // Sex, marriage, polity, current job level, abroad and job property are
                        // stored as codes and turned into text by the Person_ and Public_ helpers.
                        // Nation, current job and place names go through the Systems lookups with
                        // "1".
                        pub_Body = pub_Body.Replace("{html_Sex}", bll_public.Person_Sex(dr_resume["Sex"].ToString()));
                        pub_Body = pub_Body.Replace("{html_BirthDate}", dr_resume["BirthDate"].ToString());
                        pub_Body = pub_Body.Replace("{html_Marriage}", bll_public.Person_Marriage(dr_resume["Marriage"].ToString()));
                        pub_Body = pub_Body.Replace("{html_Country}", dr_resume["Country"].ToString());
                        pub_Body = pub_Body.Replace("{html_Nation}", bll_system.System_Nation_Read(dr_resume["Nation"].ToString(), "1"));
                        // Height is written as the stored value followed by CM; an empty value
                        // leaves just CM.
                        pub_Body = pub_Body.Replace("{html_Stature}", dr_resume["Stature"].ToString() + "CM");
                        pub_Body = pub_Body.Replace("{html_Polity}", bll_public.Person_Polity(dr_resume["Polity"].ToString()));
                        pub_Body = pub_Body.Replace("{html_Degree}", pub_Degree);
                        pub_Body = pub_Body.Replace("{html_Graduate}", pub_Graduate);
                        pub_Body = pub_Body.Replace("{html_HomePlace}", pub_HomePlaceCn);
                        pub_Body = pub_Body.Replace("{html_WorkPlace}", pub_WorkPlaceCn);
                        pub_Body = pub_Body.Replace("{html_Photo}", pub_Photo);
                        pub_Body = pub_Body.Replace("{html_CurrentTrade}", pub_TradeCn);
                        pub_Body = pub_Body.Replace("{html_CurrentJob}", bll_system.System_JobType_Read(dr_resume["CurrentJobType"].ToString(), dr_resume["CurrentJob"].ToString(), "1"));
                        pub_Body = pub_Body.Replace("{html_CurrentJobLevel}", bll_public.Person_CurrentJobLevel(dr_resume["CurrentJobLevel"].ToString()));
                        pub_Body = pub_Body.Replace("{html_WorkYears}", pub_WorkYears);
                        pub_Body = pub_Body.Replace("{html_CurrentPay}", pub_CurrentPay);
                        pub_Body = pub_Body.Replace("{html_Abroad}", bll_public.Person_Abroad(dr_resume["Abroad"].ToString()));
                        pub_Body = pub_Body.Replace("{html_WishJobProperty}", bll_public.Public_JobProperty(dr_resume["WishJobProperty"].ToString()));
                        pub_Body = pub_Body.Replace("{html_WishWorkPlace}", pub_WishWorkPlace);
                        pub_Body = pub_Body.Replace("{html_WishTrade}", pub_WishTrade);
                        pub_Body = pub_Body.Replace("{html_WishJob}", pub_WishJob);
                        pub_Body = pub_Body.Replace("{html_WishPay}", pub_WishPay);
                        pub_Body = pub_Body.Replace("{html_OnJobDate}", pub_OnJobDate);
                        pub_Body = pub_Body.Replace("{html_Require}", pub_Require_Html);
                        pub_Body = pub_Body.Replace("{html_Appraise}", pub_Appraise_Html);
                        pub_Body = pub_Body.Replace("{html_WorkObject}", pub_WorkObject_Html);
                        pub_Body = pub_Body.Replace("{html_SkillDesc}", pub_SkillDesc_Html);
                        pub_Body = pub_Body.Replace("{html_Contact1}", pub_Contact1_Html);
                        pub_Body = pub_Body.Replace("{html_Contact2}", pub_Contact2_Html);
                        pub_Body = pub_Body.Replace("{html_Contact3}", pub_Contact3_Html);
                        pub_Body = pub_Body.Replace("{html_Email}", pub_Email_Html);
                        pub_Body = pub_Body.Replace("{html_HomePage}", pub_HomePage_Html);
                        pub_Body = pub_Body.Replace("{html_PostCode}", pub_PostCode_Html);
                        pub_Body = pub_Body.Replace("{html_Address}", pub_Address_Html);
                    }
                    // Closed whether or not a detail row was read.
                    dr_resume.Close();
                }
                else
                {
                    // When the Chinese version was not chosen, only its wrapper is hidden. The
                    // section and value tokens inside it stay in the text unreplaced.
                    pub_Body = pub_Body.Replace("{html_CnResume}", "style='display:none'");         //不显示中文简历
                }

                //英文简历
                if (pub_FlagEn == "1")
                {
                    // Mirrors the Chinese block, using En-prefixed tokens and columns together
                    // with the English builders. The section list locals declared at the top of
                    // the method are reused; each is assigned just before it is read.
                    pub_Body = pub_Body.Replace("{html_EnResume}", "style='display:'");

                    if (dr["EnStateWishJob"].ToString() == "1") pub_Body = pub_Body.Replace("{html_EnWishJobDiv}", "display:"); else pub_Body = pub_Body.Replace("{html_EnWishJobDiv}", "display:none");
                    if (dr["EnStateAppraise"].ToString() == "1") pub_Body = pub_Body.Replace("{html_EnAppraiseDiv}", "display:"); else pub_Body = pub_Body.Replace("{html_EnAppraiseDiv}", "display:none");
                    if (dr["EnStateEducate"].ToString() == "1")
                    {
                        pub_EducateList = fun_EnEducateList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnEducateDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnEducateTable}", pub_EducateList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnEducateDiv}", "display:none");
                    }

                    if (dr["EnStateWork"].ToString() == "1")
                    {
                        pub_WorkList = fun_EnWorkList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnWorkDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnWorkTable}", pub_WorkList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnWorkDiv}", "display:none");
                    }

                    if (dr["EnStateLanguage"].ToString() == "1")
                    {
                        pub_LanguageList = fun_EnLanguageList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnLanguageDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnLanguageTable}", pub_LanguageList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnLanguageDiv}", "display:none");
                    }

                    // As in the Chinese block, the English skill section needs both EnStateSkill
                    // and EnSkillKeep to be "1", and no table is built for it.
                    if (dr["EnStateSkill"].ToString() == "1" && dr["EnSkillKeep"].ToString() == "1") pub_Body = pub_Body.Replace("{html_EnSkillDiv}", "display:"); else pub_Body = pub_Body.Replace("{html_EnSkillDiv}", "display:none");

                    if (dr["EnStateTrain"].ToString() == "1")
                    {
                        pub_TrainList = fun_EnTrainList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnTrainDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnTrainTable}", pub_TrainList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnTrainDiv}", "display:none");
                    }

                    if (dr["EnStateIt"].ToString() == "1")
                    {
                        pub_ItSkillList = fun_EnItList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnItSkillDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnItSkillTable}", pub_ItSkillList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnItSkillDiv}", "display:none");
                    }

                    if (dr["EnStateItem"].ToString() == "1")
                    {
                        pub_ItemList = fun_EnProjectList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnItemDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnItemTable}", pub_ItemList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnItemDiv}", "display:none");
                    }

                    if (dr["EnStateCert"].ToString() == "1")
                    {
                        pub_CertList = fun_EnCertList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnCertDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnCertTable}", pub_CertList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnCertDiv}", "display:none");
                    }

                    if (dr["EnStateAddons"].ToString() == "1")
                    {
                        pub_AddonsList = fun_EnAddonsList(pub_Perid, pub_Resid);
                        pub_Body = pub_Body.Replace("{html_EnAddonsDiv}", "display:");
                        pub_Body = pub_Body.Replace("{html_EnAddonsTable}", pub_AddonsList);
                    }
                    else
                    {
                        pub_Body = pub_Body.Replace("{html_EnAddonsDiv}", "display:none");
                    }


                    //提取简历邮件中的项目
                    SqlDataReader dr_resume = res_obj.Person_Browse_EResumeDetail_Read(pub_Perid, pub_Resid);
                    // English detail row. Only the first row is used, and with no row the English
                    // detail tokens are left as they are.
                    if (dr_resume.Read())
                    {
                        string pub_Degree;
                        string pub_Graduate;
                        string pub_WorkPlaceCn;
                        string pub_HomePlaceCn;
                        string pub_Photo;
                        string pub_TradeCn;
                        string pub_WorkYears;
                        string pub_CurrentPay = "";
                        string pub_WishPay = "";
                        string pub_WishTrade = "";
                        string pub_WishJob = "";
                        string pub_WishWorkPlace = "";
                        string pub_OnJobDate = "";
                        string pub_Require;
                        string pub_Require_Html = "";
                        string pub_Address;
                        string pub_Address_Html = "";
                        string pub_Appraise;
                        string pub_Appraise_Html = "";
                        string pub_WorkObject;
                        string pub_WorkObject_Html = "";
                        string pub_SkillDesc;
                        string pub_SkillDesc_Html = "";
                        string pub_Contactway1;
                        string pub_Contactway2;
                        string pub_Contactway3;
                        string pub_Contact1;
                        string pub_Contact2;
                        string pub_Contact3;
                        string pub_Contact1_Html = "";
                        string pub_Contact2_Html = "";
                        string pub_Contact3_Html = "";
                        string pub_ContactWay1;
                        string pub_ContactWay2;
                        string pub_ContactWay3;
                        string pub_PostCode;
                        string pub_PostCode_Html = "";
                        string pub_HomePage;
                        string pub_HomePage_Html = "";
                        string pub_Email_Html;
                        string pub_EnResumeName = "";

                        // Lookups pass "2" instead of "1". Otherwise this section follows the
                        // Chinese one step by step; Graduate is formatted the same way, with 年 and
                        // 月.
                        pub_Degree = bll_system.System_Degree_Read(dr_resume["Degree"].ToString(), "2");        //学历
                        pub_Graduate = dr_resume["Graduate"].ToString();          //毕业时间
                        pub_Graduate = pub_Graduate.Replace("-", "年") + "月";
                        pub_HomePlaceCn = bll_system.System_Place_Read(dr_resume["HomePlaceArea"].ToString(), dr_resume["HomePlaceCity"].ToString(), "2");    //取户县所在城市中文
                        pub_WorkPlaceCn = bll_system.System_Place_Read(dr_resume["WorkPlaceArea"].ToString(), dr_resume["WorkPlaceCity"].ToString(), "2");    //取工作所在城市中文
                        if (dr_resume["PhotoKeep"].ToString() == "1" && dr_resume["PhotoUrl"].ToString().Length > 0) { pub_Photo = pub_WebUrl + "UpLoadfiles/Person/PhotoFile/" + dr_resume["PhotoUrl"].ToString(); } else { pub_Photo = pub_WebUrl + "UpLoadfiles/Default/PersonPhoto.gif"; }
                        pub_TradeCn = bll_system.System_Trade_Read(dr_resume["EnCurrentTrade"].ToString(), "2");         //取行业名称中文
                        // Work years and both pay values use the En helpers on the En-prefixed
                        // columns. A pay line is built only when an amount is stored.
                        pub_WorkYears = bll_public.Public_EnWorkYears(dr_resume["EnWorkYears"].ToString());               //工作年限
                        if (dr_resume["EnCurrentPay"].ToString().Length > 0)
                        {
                            pub_CurrentPay = bll_public.Public_EnPayType(dr_resume["EnCurrentPayType"].ToString()) + dr_resume["EnCurrentPay"].ToString() + bll_public.Public_EnPayCurrency(dr_resume["EnCurrentPayCurrency"].ToString());  //当前工资
                        }
                        if (dr_resume["EnWishPay"].ToString().Length > 0)
                        {
                            pub_WishPay = bll_public.Public_EnPayType(dr_resume["EnWishPayType"].ToString()) + dr_resume["EnWishPay"].ToString() + bll_public.Public_EnPayCurrency(dr_resume["EnWishPayCurrency"].ToString());  //期望工资
                        }

                        // Same trailing-| rule as the Chinese lists: with EnWishTrade 7|9|, only 7
                        // and 9 are looked up.
                        if (dr_resume["EnWishTrade"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] FormatterWishTrade = dr_resume["EnWishTrade"].ToString().Split('|');
                            for (int i = 0; i < FormatterWishTrade.Length - 1; i++)
                            {
                                string pub_WishTrade_Read = "";
                                pub_WishTrade_Read = bll_system.System_Trade_Read(FormatterWishTrade[i].ToString(), "2");
                                if (pub_WishTrade_Read != "")
                                {
                                    pub_WishTrade = pub_WishTrade + pub_WishTrade_Read + "<br>";
                                }
                            }
                        }
                        // Each EnWishJob piece must hold a dash-separated job type and job code,
                        // as in the Chinese block.
                        if (dr_resume["EnWishJob"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] FormatterWishJob = dr_resume["EnWishJob"].ToString().Split('|');
                            for (int i = 0; i < FormatterWishJob.Length - 1; i++)
                            {
                                string[] B = FormatterWishJob[i].Split('-');
                                string pub_WishJob_Read = "";
                                pub_WishJob_Read = bll_system.System_JobType_Read(B[0].ToString(), B[1].ToString(), "2");
                                if (pub_WishJob_Read != "")
                                {
                                    pub_WishJob = pub_WishJob + pub_WishJob_Read + "<br>";
                                }
                            }
                        }

                        // Places are joined with 、 here too, and Substring(1) removes the leading
                        // one.
                        if (dr_resume["EnWishWorkPlace"].ToString() != System.DBNull.Value.ToString())
                        {
                            string[] FormatterWishWorkPlace = dr_resume["EnWishWorkPlace"].ToString().Split('|');
                            for (int i = 0; i < FormatterWishWorkPlace.Length - 1; i++)
                            {
                                string[] B = FormatterWishWorkPlace[i].Split('-');
                                string pub_WishWorkPlace_Read = "";
                                pub_WishWorkPlace_Read = bll_system.System_Place_Read(B[0].ToString(), B[1].ToString(), "2");
                                if (pub_WishWorkPlace_Read != "")
                                {
                                    pub_WishWorkPlace = pub_WishWorkPlace + "、" + pub_WishWorkPlace_Read;
                                }
                            }
                            if (pub_WishWorkPlace.Length > 0) pub_WishWorkPlace = pub_WishWorkPlace.Substring(1).ToString();    //去掉第一个顿号
                        }
                        // "0" again means an explicit EnOnJobDate is shown as stored; other codes
                        // go through Person_EnOnDateType.
                        if (dr_resume["EnOnJobType"].ToString() != "0")
                        {
                            pub_OnJobDate = bll_public.Person_EnOnDateType(dr_resume["EnOnJobType"].ToString());     //就职日期
                        }
                        else
                        {
                            pub_OnJobDate = dr_resume["EnOnJobDate"].ToString();
                        }

                        //需求特征
                        pub_Require = dr_resume["EnRequire"].ToString();
                        // The other-requirements row uses the English label and the same 4-column
                        // divider as the Chinese row.
                        if (pub_Require.Length > 0)
                        {
                            pub_Require = pub_Require.Replace("\n", "<br>");
                            pub_Require = pub_Require.Replace(" ", "&nbsp;");
                            pub_Require_Html = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + pub_Require + "</td></tr>";
                            pub_Require_Html = pub_Require_Html + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                        }

                        //简历签名=行业＋工作年限＋学历＋现居地
                        if (pub_TradeCn.Length > 0) pub_EnResumeName += " | " + pub_TradeCn.ToString();
                        // The English signature uses the same " | " joining and three-character
                        // strip: " | IT | 3 years" becomes "IT | 3 years".
                        if (pub_WorkYears.Length > 0) pub_EnResumeName += " | " + pub_WorkYears.ToString();
                        if (pub_Degree.Length > 0) pub_EnResumeName += " | " + pub_Degree;
                        if (pub_WorkPlaceCn.Length > 0) pub_EnResumeName += " | " + pub_WorkPlaceCn.ToString();
                        //去掉第一个分隔符
                        if (pub_EnResumeName.Length > 3) pub_EnResumeName = pub_EnResumeName.Substring(3);

                        //当前评价
                        pub_Appraise = dr_resume["EnAppraise"].ToString();
                        // The English appraisal, goal and skill texts get the same newline and
                        // space conversion as the Chinese ones.
                        if (pub_Appraise.Length > 0)
                        {
                            pub_Appraise = pub_Appraise.Replace("\n", "<br>");
                            pub_Appraise = pub_Appraise.Replace(" ", "&nbsp;");
                            pub_Appraise_Html = pub_Appraise;
                        }

                        //职业目标
                        pub_WorkObject = dr_resume["EnWorkObject"].ToString();
                        if (pub_WorkObject.Length > 0)
                        {
                            pub_WorkObject = pub_WorkObject.Replace("\n", "<br>");
                            pub_WorkObject = pub_WorkObject.Replace(" ", "&nbsp;");
                            pub_WorkObject_Html = "<TR vAlign=top>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "<TD style=PADDING-LEFT: 5px width=14%>Objective:</TD><TD>" + pub_WorkObject + "</TD>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "</TR>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "<TR>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                            pub_WorkObject_Html = pub_WorkObject_Html + "</TR>";
                        }

                        //技能介绍
                        pub_SkillDesc = dr_resume["EnSkillDesc"].ToString();
                        if (pub_SkillDesc.Length > 0)
                        {
                            pub_SkillDesc = pub_SkillDesc.Replace("\n", "<br>");
                            pub_SkillDesc = pub_SkillDesc.Replace(" ", "&nbsp;");
                            pub_SkillDesc_Html = pub_SkillDesc;
                        }

                        //联系方式1
                        pub_Contactway1 = dr_resume["Contact1"].ToString();          //取联系方式类型
                        pub_ContactWay1 = dr_resume["ContactWay1"].ToString();
                        // The English contacts read the same Contact and ContactWay columns as the
                        // Chinese block; only the label lookup changes, to "2". The three contact
                        // rows still end their label cell with the full-width colon.
                        if (pub_Contactway1 != System.DBNull.Value.ToString() && pub_ContactWay1.Length > 0)
                        {
                            pub_Contact1 = bll_system.System_Contactway_Read(pub_Contactway1, "2");    //提取联系方式
                            pub_Contact1_Html = "<tr>";
                            pub_Contact1_Html = pub_Contact1_Html + "<td width=14% style=PADDING-LEFT:5px>" + pub_Contact1 + "：</td>";
                            pub_Contact1_Html = pub_Contact1_Html + "<td width=86%>" + pub_ContactWay1 + "</td>";
                            pub_Contact1_Html = pub_Contact1_Html + "</tr>";
                            pub_Contact1_Html = pub_Contact1_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //联系方式2
                        pub_Contactway2 = dr_resume["Contact2"].ToString();          //取联系方式类型
                        pub_ContactWay2 = dr_resume["ContactWay2"].ToString();
                        if (pub_Contactway2 != System.DBNull.Value.ToString() && pub_ContactWay2.Length > 0)
                        {
                            pub_Contact2 = bll_system.System_Contactway_Read(pub_Contactway2, "2");    //提取联系方式
                            pub_Contact2_Html = "<tr>";
                            pub_Contact2_Html = pub_Contact2_Html + "<td width=14% style=PADDING-LEFT:5px>" + pub_Contact2 + "：</td>";
                            pub_Contact2_Html = pub_Contact2_Html + "<td width=86%>" + pub_ContactWay2 + "</td>";
                            pub_Contact2_Html = pub_Contact2_Html + "</tr>";
                            pub_Contact2_Html = pub_Contact2_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //联系方式3
                        pub_Contactway3 = dr_resume["Contact3"].ToString();          //取联系方式类型
                        pub_ContactWay3 = dr_resume["ContactWay3"].ToString();
                        if (pub_Contactway3 != System.DBNull.Value.ToString() && pub_ContactWay3.Length > 0)
                        {
                            pub_Contact3 = bll_system.System_Contactway_Read(pub_Contactway3, "2");    //提取联系方式
                            pub_Contact3_Html = "<tr>";
                            pub_Contact3_Html = pub_Contact3_Html + "<td width=14% style=PADDING-LEFT:5px>" + pub_Contact3 + "：</td>";
                            pub_Contact3_Html = pub_Contact3_Html + "<td width=86%>" + pub_ContactWay3 + "</td>";
                            pub_Contact3_Html = pub_Contact3_Html + "</tr>";
                            pub_Contact3_Html = pub_Contact3_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }

                        //个人主页
                        pub_HomePage = dr_resume["HomePage"].ToString();
                        // Home page and postcode read the same columns as the Chinese block, with
                        // English labels; the address comes from EnAddress instead.
                        if (pub_HomePage.Length > 0)
                        {
                            pub_HomePage_Html = pub_HomePage_Html + "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
                            pub_HomePage_Html = pub_HomePage_Html + "<td width=86%><a href=" + pub_HomePage + " target=_blank>" + pub_HomePage + "</a></td>";
                            pub_HomePage_Html = pub_HomePage_Html + "</tr>";
                            pub_HomePage_Html = pub_HomePage_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //邮政编码
                        pub_PostCode = dr_resume["PostCode"].ToString();
                        if (pub_PostCode.Trim().Length > 0)
                        {
                            pub_PostCode_Html = pub_PostCode_Html + "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
                            pub_PostCode_Html = pub_PostCode_Html + "<td width=86%>" + pub_PostCode.Trim().ToString() + "</td>";
                            pub_PostCode_Html = pub_PostCode_Html + "</tr>";
                            pub_PostCode_Html = pub_PostCode_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //通讯地址
                        pub_Address = dr_resume["EnAddress"].ToString();
                        if (pub_Address.Length > 0)
                        {
                            pub_Address_Html = pub_Address_Html + "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
                            pub_Address_Html = pub_Address_Html + "<td width=86%>" + pub_Address + "</td>";
                            pub_Address_Html = pub_Address_Html + "</tr>";
                            pub_Address_Html = pub_Address_Html + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                        }
                        //Email
                        pub_Email_Html = "<a href=mailto:" + dr_resume["Email"].ToString() + ">" + dr_resume["Email"].ToString() + "</a>";

                        //替换模块里的数据
                        pub_Body = pub_Body.Replace("{html_EnResumeid}", "21000" + pub_Resid);
                        // Same id prefix and date formatting as the Chinese block, placed into the
                        // En tokens.
                        pub_Body = pub_Body.Replace("{html_EnUpdateDate}", Convert.ToDateTime(dr_resume["UpdateDate"].ToString()).ToShortDateString());
                        pub_Body = pub_Body.Replace("{html_EnResumeName}", dr_resume["ResumeName"].ToString());
                        pub_Body = pub_Body.Replace("{html_EnResumeSign}", pub_EnResumeName);
                        // The name, country, current job and the related fields come from En
                        // columns. Sex, marriage, nation, polity and height come from the shared
                        // columns, passed through the En helpers or the "2" lookups.
                        pub_Body = pub_Body.Replace("{html_EnRealName}", dr_resume["EnRealName"].ToString());
                        pub_Body = pub_Body.Replace("{html_EnSex}", bll_public.Person_EnSex(dr_resume["Sex"].ToString()));
                        pub_Body = pub_Body.Replace("{html_EnBirthDate}", dr_resume["BirthDate"].ToString());
                        pub_Body = pub_Body.Replace("{html_EnMarriage}", bll_public.Person_EnMarriage(dr_resume["Marriage"].ToString()));
                        pub_Body = pub_Body.Replace("{html_EnCountry}", dr_resume["EnCountry"].ToString());
                        pub_Body = pub_Body.Replace("{html_EnNation}", bll_system.System_Nation_Read(dr_resume["Nation"].ToString(), "2"));
                        pub_Body = pub_Body.Replace("{html_EnStature}", dr_resume["Stature"].ToString() + "CM");
                        pub_Body = pub_Body.Replace("{html_EnPolity}", bll_public.Person_EnPolity(dr_resume["Polity"].ToString()));
                        pub_Body = pub_Body.Replace("{html_EnDegree}", pub_Degree);
                        pub_Body = pub_Body.Replace("{html_EnGraduate}", pub_Graduate);
                        pub_Body = pub_Body.Replace("{html_EnHomePlace}", pub_HomePlaceCn);
                        pub_Body = pub_Body.Replace("{html_EnWorkPlace}", pub_WorkPlaceCn);
                        pub_Body = pub_Body.Replace("{html_EnPhoto}", pub_Photo);
                        pub_Body = pub_Body.Replace("{html_EnCurrentTrade}", pub_TradeCn);
                        pub_Body = pub_Body.Replace("{html_EnCurrentJob}", bll_system.System_JobType_Read(dr_resume["EnCurrentJobType"].ToString(), dr_resume["EnCurrentJob"].ToString(), "2"));
                        pub_Body = pub_Body.Replace("{html_EnCurrentJobLevel}", bll_public.Person_EnCurrentJobLevel(dr_resume["EnCurrentJobLevel"].ToString()));
                        pub_Body = pub_Body.Replace("{html_EnWorkYears}", pub_WorkYears);
                        pub_Body = pub_Body.Replace("{html_EnCurrentPay}", pub_CurrentPay);
                        pub_Body = pub_Body.Replace("{html_EnAbroad}", bll_public.Person_EnAbroad(dr_resume["EnAbroad"].ToString()));
                        pub_Body = pub_Body.Replace("{html_EnWishJobProperty}", bll_public.Public_EnJobProperty(dr_resume["EnWishJobProperty"].ToString()));
                        pub_Body = pub_Body.Replace("{html_EnWishWorkPlace}", pub_WishWorkPlace);
                        pub_Body = pub_Body.Replace("{html_EnWishTrade}", pub_WishTrade);
                        pub_Body = pub_Body.Replace("{html_EnWishJob}", pub_WishJob);
                        pub_Body = pub_Body.Replace("{html_EnWishPay}", pub_WishPay);
                        pub_Body = pub_Body.Replace("{html_EnOnJobDate}", pub_OnJobDate);
                        pub_Body = pub_Body.Replace("{html_EnRequire}", pub_Require_Html);
                        pub_Body = pub_Body.Replace("{html_EnAppraise}", pub_Appraise_Html);
                        pub_Body = pub_Body.Replace("{html_EnWorkObject}", pub_WorkObject_Html);
                        pub_Body = pub_Body.Replace("{html_EnSkillDesc}", pub_SkillDesc_Html);
                        pub_Body = pub_Body.Replace("{html_EnContact1}", pub_Contact1_Html);
                        pub_Body = pub_Body.Replace("{html_EnContact2}", pub_Contact2_Html);
                        pub_Body = pub_Body.Replace("{html_EnContact3}", pub_Contact3_Html);
                        pub_Body = pub_Body.Replace("{html_EnEmail}", pub_Email_Html);
                        pub_Body = pub_Body.Replace("{html_EnHomePage}", pub_HomePage_Html);
                        pub_Body = pub_Body.Replace("{html_EnPostCode}", pub_PostCode_Html);
                        pub_Body = pub_Body.Replace("{html_EnAddress}", pub_Address_Html);
                    }
                    dr_resume.Close();
                }
                else
                {
                    // When the English version was not chosen, only its wrapper is hidden, and the
                    // En tokens inside stay in the text.
                    pub_Body = pub_Body.Replace("{html_EnResume}", "style='display:none'");         //不显示英文简历
                }

                //特殊替换区
                pub_Subject = pub_Subject + " - 来自" + pub_WebName;
                if (pub_LetterHtml != "") pub_LetterHtml = pub_LetterHtml.Replace("{html_BackColor}", pub_Border);
                // The letter is inserted before the colour tokens are replaced. The {html_Border}
                // inside the letter table is then filled by the Border replacement two lines
                // below; doing the colours first would leave that token raw.
                pub_Body = pub_Body.Replace("{html_Letter}", pub_LetterHtml);   //先求职信替换
                // The colours come either from the resume's template row or from the fallback
                // values chosen when no template was found.
                pub_Body = pub_Body.Replace("{html_BackColor}", pub_BackColor);   //再底色替换
                pub_Body = pub_Body.Replace("{html_Border}", pub_Border);   //边线颜色
                pub_Body = pub_Body.Replace("{html_ModlueColor}", pub_ModlueColor);   //模块颜色
                pub_Body = pub_Body.Replace("{html_ModlueFontColor}", pub_ModlueFontColor);       //模块文字颜色

                // The site values come from the mail settings and are empty strings when that
                // reader was null. The logo path is appended to WebUrl with no separator added.
                pub_Body = pub_Body.Replace("{html_WebUrl}", pub_WebUrl);       //网站网址
                pub_Body = pub_Body.Replace("{html_WebDomain}", pub_WebDomain);  //域名链接
                pub_Body = pub_Body.Replace("{html_WebName}", pub_WebName);  //企业名称
                pub_Body = pub_Body.Replace("{html_ResumeLogo}", pub_WebUrl + "Images/Public/Logo_Resume.jpg");   //Logo图



                //发送邮件
                string msg = bll_public.SendMail(pub_Email, pub_Subject, pub_Body, pub_MailFrom, pub_MailUsername, pub_MailPassword, pub_MailSmtp, "html");
                // The alert sends the browser to this page's own path. That is a fresh GET, so
                // Page_Load rebuilds the resume list and the letter dropdown from scratch.
                Response.Write("<script>alert('简历发送成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
                // The resume reader opened for the section flags is closed only here, after the
                // whole body has been built and sent.
                dr.Close();
            }
            else
            {
                // Reached when no resume row matched the active, person and Resid conditions. The
                // request goes to the shared error page with Param=1001 and the resume folder as
                // PrevUrl.
                Response.Redirect("../c_Public/Error.aspx?Param=1001&PrevUrl=../c_Resume/");
                Response.End();
            }
        }
        #endregion

        #region 中文简历 - 测试生成教育列表=========
        /// <summary>
        /// Returns one bordered table per education row of person p0's resume p1, each followed by
        /// a 5-pixel spacer table. With no rows it returns an empty string. The "1" passed to the
        /// reader and to the degree lookup matches the other Chinese-block calls.
        /// </summary>
        private string fun_EducateList(string p0, string p1)
        {
            string strEducate = "";

            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_DegreeCn;             //学历类型中文
            string pub_SpecialtyDesc;        //专业描述

            SqlDataReader dr = res_obj.Person_Browse_Educate_Read(p0, p1, "1");
            while (dr.Read())
            {
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_SpecialtyDesc = dr["SpecialtyDesc"].ToString();

                pub_DateDesc = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                // EndYear "0" marks an entry still in progress. Start 2001 and 9 with end year 0
                // gives 2001年9月 - 至今; any other end year gives, for example, 2001年9月 - 2005年7月.
                if (pub_EndYear == "0") pub_DateDesc += "至今"; else pub_DateDesc += pub_EndYear + "年" + pub_EndMonth + "月";
                pub_DegreeCn = bll_system.System_Degree_Read(dr["Degree"].ToString(), "1");

                strEducate = strEducate + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strEducate = strEducate + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>学校名称：</td><td colspan=3 bgcolor=#f3f3f3><b>" + dr["SchoolName"].ToString() + "</b> ( " + pub_DateDesc + " )</td></tr>";
                strEducate = strEducate + "<tr bgcolor=#FFFFFF> ";
                strEducate = strEducate + "<td width=14%>专业名称：</td><td width=36%>" + dr["Specialty"].ToString() + "</td>";
                strEducate = strEducate + "<td width=14%>学历：</td><td>" + pub_DegreeCn + "</td>";
                strEducate = strEducate + "</tr>";
                string pub_SchoolPlace = dr["SchoolPlace"].ToString();
                string pub_CertNo = dr["CertNo"].ToString();
                // The place and certificate row appears when either value is non-empty; the other
                // cell is then left blank.
                if (pub_SchoolPlace.Length > 0 || pub_CertNo.Length > 0)
                {
                    strEducate = strEducate + "<tr bgcolor=#FFFFFF> ";
                    strEducate = strEducate + "<td width=14%>所 在 地：</td><td width=36%>" + pub_SchoolPlace + "</td>";
                    strEducate = strEducate + "<td width=14%>证书：</td><td>" + pub_CertNo + "</td>";
                    strEducate = strEducate + "</tr>";
                }
                // The specialty description gets the newline and space conversion and its own
                // full-width row. It is skipped when empty.
                if (pub_SpecialtyDesc.Length > 0)
                {
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace("\n", "<br>");
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace(" ", "&nbsp;");
                    strEducate = strEducate + "<tr bgcolor=#FFFFFF><td width=14%>专业描述：</td><td colspan=3>" + pub_SpecialtyDesc + "</td></tr>";
                }
                strEducate = strEducate + "</table>";

                strEducate = strEducate + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strEducate = strEducate + "<TR><TD height=5></TD></TR>";
                strEducate = strEducate + "</table>";
            }
            dr.Close();
            return strEducate;
        }
        #endregion

        #region 中文简历 - 测试生成工作列表=========
        /// <summary>
        /// Returns one table per work row for p0 and p1, built like the education tables: a header
        /// row with the company name and dates, then the industry and type row, the optional size
        /// and place row, the job title, and the optional description and leave-reason rows.
        /// </summary>
        private string fun_WorkList(string p0, string p1)
        {
            string strWork = "";

            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_TradeCn = "";             //行业类型中文
            string pub_TypeCn = "";              //性质类型中文
            string pub_WorkPlace;            //工作地点
            string pub_CompanyEmployee;      //员工数量
            string pub_JobDesc;              //工作描述
            string pub_Leavereason;          //离职原因

            SqlDataReader dr = res_obj.Person_Browse_Work_Read(p0, p1, "1");
            while (dr.Read())
            {
                // Both lookup results are cleared at the start of each row, so a company without a
                // trade or type does not show the previous row's values.
                pub_TradeCn = ""; pub_TypeCn = "";
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_WorkPlace = dr["WorkPlace"].ToString();
                pub_CompanyEmployee = dr["CompanyEmployee"].ToString();
                pub_JobDesc = dr["JobDesc"].ToString();
                pub_Leavereason = dr["Leavereason"].ToString();

                pub_DateDesc = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                if (pub_EndYear == "0") pub_DateDesc += "至今"; else pub_DateDesc += pub_EndYear + "年" + pub_EndMonth + "月";
                // The trade is looked up only when a value is stored. The company type is looked
                // up only when it is non-empty and not "0", so "0" leaves that cell blank.
                if (dr["CompanyTrade"].ToString() != System.DBNull.Value.ToString()) pub_TradeCn = bll_system.System_Trade_Read(dr["CompanyTrade"].ToString(), "1");
                if (dr["CompanyProperty"].ToString() != System.DBNull.Value.ToString() && dr["CompanyProperty"].ToString() != "0") pub_TypeCn = bll_public.Company_Property(dr["CompanyProperty"].ToString());

                strWork = strWork + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strWork = strWork + "<tr bgcolor=#f5f5f5>";
                strWork = strWork + "<td width=14% bgcolor=#f3f3f3>公司名称：</td>";
                strWork = strWork + "<td colspan=3 bgcolor=#f3f3f3><b>" + dr["CompanyName"].ToString() + "</b> ( " + pub_DateDesc + " )</td>";
                strWork = strWork + "</tr>";
                strWork = strWork + "<tr bgcolor=#FFFFFF>";
                strWork = strWork + "<td width=14%>所属行业：</td><td width=36%>" + pub_TradeCn + "</td>";
                strWork = strWork + "<td width=14%>公司性质：</td><td>" + pub_TypeCn + "</td>";
                strWork = strWork + "</tr>";
                // The size and place row appears when the place is set, or when the employee code
                // is non-empty and not "0". When only the place is set, Company_Employee still
                // receives the empty or "0" code.
                if (pub_WorkPlace.Length > 0 || (pub_CompanyEmployee != System.DBNull.Value.ToString() && pub_CompanyEmployee != "0"))
                {
                    strWork = strWork + "<tr bgcolor=#FFFFFF>";
                    strWork = strWork + "<td width=14%>公司规模：</td><td width=36%>" + bll_public.Company_Employee(pub_CompanyEmployee) + "</td>";
                    strWork = strWork + "<td width=14%>工作地点：</td><td>" + pub_WorkPlace + "</td>";
                    strWork = strWork + "</tr>";
                }
                strWork = strWork + "<tr bgcolor=#FFFFFF><td width=14%>职位名称：</td><td colspan=3>" + dr["JobName"].ToString() + "</td></tr>";
                if (pub_JobDesc.Length > 0)
                {
                    pub_JobDesc = pub_JobDesc.Replace("\n", "<br>");
                    pub_JobDesc = pub_JobDesc.Replace(" ", "&nbsp;");
                    strWork = strWork + "<tr bgcolor=#FFFFFF><td width=14%>工作描述：</td><td colspan=3>" + pub_JobDesc + "</td></tr>";
                }
                // The leave reason is added as stored, without the newline and space conversion
                // used for the job description.
                if (pub_Leavereason.Length > 0) strWork = strWork + "<tr bgcolor=#FFFFFF><td width=14%>离职原因：</td><td colspan=3>" + pub_Leavereason + "</td></tr>";
                strWork = strWork + "</table>";

                strWork = strWork + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strWork = strWork + "<TR><TD height=5></TD></TR>";
                strWork = strWork + "</table>";
            }
            dr.Close();
            return strWork;
        }
        #endregion

        #region 中文简历 - 生成语言列表===============
        /// <summary>
        /// Unlike the other list builders, this one returns a table with a header row even when the
        /// person has no language rows.
        /// </summary>
        private string fun_LanguageList(string p0, string p1)
        {
            string strLanguage = "";
            string pub_LanguageName;
            string pub_LanguageMastery;

            //初始化语言列表
            strLanguage = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strLanguage = strLanguage + "<tr bgcolor=#f3f3f3><td width=80%>语种名称</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
            //提取语言列表
            SqlDataReader dr = res_obj.Person_Language_List_Read(p0, p1, "1");
            while (dr.Read())
            {
                // The language name is a code resolved through System_Language_Read, and the
                // mastery level is resolved through Person_LanguageMastery.
                pub_LanguageName = bll_system.System_Language_Read(dr["LanguageName"].ToString(), "1");
                pub_LanguageMastery = bll_public.Person_LanguageMastery(dr["Mastery"].ToString());
                strLanguage = strLanguage + "<tr bgcolor=#FFFFFF><td width=80%>" + pub_LanguageName + "</td><td bgcolor=#FFFFFF>" + pub_LanguageMastery + "</td></tr>";
            }
            dr.Close();
            strLanguage = strLanguage + "</table>";
            return strLanguage;
        }
        #endregion

        #region 中文简历 - 测试生成培训列表======
        /// <summary>
        /// Returns one table per training row. The header shows the institution and date range; the
        /// same 至今 rule applies when EndYear is "0".
        /// </summary>
        private string fun_TrainList(string p0, string p1)
        {
            string strTrain = "";

            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_TrainDesc;            //培训描述

            SqlDataReader dr = res_obj.Person_Browse_Train_Read(p0, p1, "1");
            while (dr.Read())
            {
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_TrainDesc = dr["TrainDesc"].ToString();

                pub_DateDesc = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                if (pub_EndYear == "0") pub_DateDesc += "至今"; else pub_DateDesc += pub_EndYear + "年" + pub_EndMonth + "月";

                strTrain = strTrain + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strTrain = strTrain + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>培训机构：</td><td colspan=3 bgcolor=#f3f3f3><b>" + dr["TrainName"].ToString() + "</b> ( " + pub_DateDesc + " )</td></tr>";
                strTrain = strTrain + "<tr bgcolor=#FFFFFF> ";
                strTrain = strTrain + "<td width=14%>课程名称：</td><td width=36%>" + dr["LessonName"].ToString() + "</td>";
                strTrain = strTrain + "<td width=14%>证书：</td><td>" + dr["CertName"].ToString() + "</td>";
                strTrain = strTrain + "</tr>";
                // The course description row is added only when text exists, after the usual
                // newline and space conversion.
                if (pub_TrainDesc.Length > 0)
                {
                    pub_TrainDesc = pub_TrainDesc.Replace("\n", "<br>");
                    pub_TrainDesc = pub_TrainDesc.Replace(" ", "&nbsp;");
                    strTrain = strTrain + "<tr bgcolor=#FFFFFF><td width=14%>课程描述：</td><td colspan=3>" + pub_TrainDesc + "</td></tr>";
                }
                strTrain = strTrain + "</table>";

                strTrain = strTrain + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strTrain = strTrain + "<TR><TD height=5></TD></TR>";
                strTrain = strTrain + "</table>";
            }
            dr.Close();
            return strTrain;
        }
        #endregion

        #region 中文简历 - IT技能表格=============
        /// <summary>
        /// Like the language list, this returns a header-only table when no IT skill rows exist.
        /// Months of use are printed with 个月 appended: 18 becomes 18个月.
        /// </summary>
        private string fun_ItList(string p0, string p1)
        {
            string strIt = "";
            strIt = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strIt = strIt + "<tr bgcolor=#f3f3f3><td width=65%>技能名称</td><td width=15%>使用时间</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
            SqlDataReader dr = res_obj.Person_Browse_ItSkill_Read(p0, p1, "1");
            while (dr.Read())
            {
                strIt = strIt + "<tr bgcolor=#FFFFFF>";
                strIt = strIt + "<td>" + bll_system.System_ItSkill_Read(dr["SkillType"].ToString(), dr["SkillName"].ToString(), "1") + "</td>";
                strIt = strIt + "<td>" + dr["UseMonth"].ToString() + "个月</td>";
                // Skill mastery uses the same Person_LanguageMastery helper as the language list,
                // so both tables share one set of level labels.
                strIt = strIt + "<td bgcolor=#FFFFFF>" + bll_public.Person_LanguageMastery(dr["Mastery"].ToString()) + "</td>";
                strIt = strIt + "</tr>";
            }
            dr.Close();
            strIt = strIt + "</table>";
            return strIt;
        }
        #endregion

        #region 中文简历 - 测试生成项目经验======
        /// <summary>
        /// Returns one table per project row. The software, hardware and tool rows are included
        /// only when their values are non-empty; the description and responsibility rows are added
        /// only when text exists, after newline and space conversion.
        /// </summary>
        private string fun_ProjectList(string p0, string p1)
        {
            string strProject = "";

            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_Software;             //软件
            string pub_Hardware;             //硬件
            string pub_ToolName;             //工具
            string pub_ItemDesc;             //描述
            string pub_BurdenDesc;           //责任

            SqlDataReader dr = res_obj.Person_Browse_Item_Read(p0, p1, "1");
            while (dr.Read())
            {
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_Software = dr["Software"].ToString();
                pub_Hardware = dr["Hardware"].ToString();
                pub_ToolName = dr["ToolName"].ToString();
                pub_ItemDesc = dr["ItemDesc"].ToString();
                pub_BurdenDesc = dr["BurdenDesc"].ToString();

                pub_DateDesc = pub_BeginYear + "年" + pub_BeginMonth + "月 - ";
                if (pub_EndYear == "0") pub_DateDesc += "至今"; else pub_DateDesc += pub_EndYear + "年" + pub_EndMonth + "月";

                strProject = strProject + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                // The name row's label cell has no width set; the later rows set 14% on theirs.
                strProject = strProject + "<tr bgcolor=#f3f3f3><td>项目名称：</td><td width=86%><b>" + dr["ItemName"].ToString() + "</b> ( " + pub_DateDesc + " )</td></tr>";
                if (pub_Software.Length > 0) strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>软件环境：</td><td width=86%>" + pub_Software + "</td></tr>";
                if (pub_Hardware.Length > 0) strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>硬件环境：</td><td>" + pub_Hardware + "</td></tr>";
                if (pub_ToolName.Length > 0) strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>开发工具：</td><td>" + pub_ToolName + "</td></tr>";
                if (pub_ItemDesc.Length > 0)
                {
                    pub_ItemDesc = pub_ItemDesc.Replace("\n", "<br>");
                    pub_ItemDesc = pub_ItemDesc.Replace(" ", "&nbsp;");
                    strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>项目描述：</td><td>" + pub_ItemDesc + "</td></tr>";
                }
                if (pub_BurdenDesc.Length > 0)
                {
                    pub_BurdenDesc = pub_BurdenDesc.Replace("\n", "<br>");
                    pub_BurdenDesc = pub_BurdenDesc.Replace(" ", "&nbsp;");
                    strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>责任描述：</td><td>" + pub_BurdenDesc + "</td></tr>";
                }
                strProject = strProject + "</table>";

                strProject = strProject + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strProject = strProject + "<TR><TD height=5></TD></TR>";
                strProject = strProject + "</table>";
            }
            dr.Close();
            return strProject;
        }
        #endregion

        #region 中文简历 - 测试生成证书表格===========
        /// <summary>
        /// Returns a header row followed by one row per certificate, or the header alone when there
        /// are none.
        /// </summary>
        private string fun_CertList(string p0, string p1)
        {
            string strCert = "";
            strCert = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strCert = strCert + "<tr bgcolor=#f3f3f3>";
            strCert = strCert + "<td width=65%>技能名称</td><td width=15%>获得时间</td><td bgcolor=#f3f3f3>成绩</td>";
            strCert = strCert + "</tr>";

            string pub_ObtainYear;
            string pub_ObtainMonth;
            string pub_ObtainDate;
            string pub_CertType;
            string pub_CertSub;
            string pub_CertName;

            SqlDataReader dr = res_obj.Person_Browse_Certificate_Read(p0, p1, "1");
            while (dr.Read())
            {
                pub_ObtainYear = dr["ObtainYear"].ToString();
                pub_ObtainMonth = dr["ObtainMonth"].ToString();
                pub_CertType = dr["CertType"].ToString();
                pub_CertSub = dr["CertSub"].ToString();

                // Example: ObtainYear 2010 and ObtainMonth 6 give 2010年6月.
                pub_ObtainDate = pub_ObtainYear + "年" + pub_ObtainMonth + "月";
                // A stored CertName takes precedence. Only when it is empty is the name looked up
                // from CertType and CertSub.
                if (dr["CertName"].ToString().Length > 0) pub_CertName = dr["CertName"].ToString(); else pub_CertName = bll_system.System_Certificate_Read(pub_CertType, pub_CertSub, "1");


                strCert = strCert + "<tr bgcolor=#FFFFFF>";
                strCert = strCert + "<td width=65%>" + pub_CertName + "</td>";
                strCert = strCert + "<td width=15%>" + pub_ObtainDate + "</td>";
                strCert = strCert + "<td>" + dr["Grade"].ToString() + "</td>";
                strCert = strCert + "</tr>";
            }
            dr.Close();
            strCert = strCert + "</table>";
            return strCert;
        }
        #endregion

        #region 中文简历 - 测试生成附加信息表格=======
        /// <summary>
        /// Returns one small table per add-on row, with the topic label on the left and the
        /// description on the right. With no rows it returns an empty string.
        /// </summary>
        private string fun_AddonsList(string p0, string p1)
        {
            string strAddons = "";
            string pub_JobTopic;
            string pub_AddonsDesc;

            SqlDataReader dr = res_obj.Person_Browse_Addons_Read(p0, p1, "1");
            while (dr.Read())
            {
                pub_AddonsDesc = dr["AddonsDesc"].ToString();
                pub_JobTopic = bll_public.Person_AddonsTopic(dr["Topic"].ToString());

                // A blank description still produces a row, showing only the topic label.
                if (pub_AddonsDesc.Length > 0)
                {
                    pub_AddonsDesc = pub_AddonsDesc.Replace("\n", "<br>");
                    pub_AddonsDesc = pub_AddonsDesc.Replace(" ", "&nbsp;");
                }

                strAddons = strAddons + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
                strAddons = strAddons + "<TR valign=top>";
                strAddons = strAddons + "<TD style=PADDING-LEFT: 5px width=14%>" + pub_JobTopic + "：</TD>";
                strAddons = strAddons + "<TD>" + pub_AddonsDesc + "</TD>";
                strAddons = strAddons + "</TR>";
                strAddons = strAddons + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                strAddons = strAddons + "</TABLE>";
            }
            dr.Close();
            return strAddons;
        }
        #endregion

        #region 英文简历 - 生成教育列表===========
        /// <summary>
        /// Same layout as fun_EducateList, with "2" passed and English labels. Dates use slashes:
        /// start 2001 and 9 with end year 0 gives 2001/9 - Present.
        /// </summary>
        private string fun_EnEducateList(string p0, string p1)
        {
            string strEducate = "";

            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_DegreeEn;             //学历类型英文
            string pub_SpecialtyDesc;        //专业描述

            SqlDataReader dr = res_obj.Person_Browse_Educate_Read(p0, p1, "2");
            while (dr.Read())
            {
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_SpecialtyDesc = dr["SpecialtyDesc"].ToString();

                pub_DateDesc = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                if (pub_EndYear == "0") pub_DateDesc += "Present"; else pub_DateDesc += pub_EndYear + "/" + pub_EndMonth;
                pub_DegreeEn = bll_system.System_Degree_Read(dr["Degree"].ToString(), "2");

                strEducate = strEducate + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strEducate = strEducate + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>School:</td><td colspan=3 bgcolor=#f3f3f3><b>" + dr["SchoolName"].ToString() + "</b> ( " + pub_DateDesc + " )</td></tr>";
                strEducate = strEducate + "<tr bgcolor=#FFFFFF> ";
                strEducate = strEducate + "<td width=14%>Ma:</td><td width=36%>" + dr["Specialty"].ToString() + "</td>";
                strEducate = strEducate + "<td width=14%>Degree:</td><td>" + pub_DegreeEn + "</td>";
                strEducate = strEducate + "</tr>";
                string pub_SchoolPlace = dr["SchoolPlace"].ToString();
                string pub_CertNo = dr["CertNo"].ToString();
                if (pub_SchoolPlace.Length > 0 || pub_CertNo.Length > 0)
                {
                    strEducate = strEducate + "<tr bgcolor=#FFFFFF> ";
                    strEducate = strEducate + "<td width=14%>City:</td><td width=36%>" + pub_SchoolPlace + "</td>";
                    strEducate = strEducate + "<td width=14%>Certificate:</td><td>" + pub_CertNo + "</td>";
                    strEducate = strEducate + "</tr>";
                }
                if (pub_SpecialtyDesc.Length > 0)
                {
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace("\n", "<br>");
                    pub_SpecialtyDesc = pub_SpecialtyDesc.Replace(" ", "&nbsp;");
                    strEducate = strEducate + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + pub_SpecialtyDesc + "</td></tr>";
                }
                strEducate = strEducate + "</table>";

                strEducate = strEducate + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strEducate = strEducate + "<TR><TD height=5></TD></TR>";
                strEducate = strEducate + "</table>";
            }
            dr.Close();
            return strEducate;
        }
        #endregion

        #region 英文简历 - 生成工作列表===========
        /// <summary>
        /// English counterpart of fun_WorkList, with the same rules for the row reset, the type "0"
        /// check and the size/place row; the labels are English, and Company_EnProperty and
        /// Company_EnEmployee are used.
        /// </summary>
        private string fun_EnWorkList(string p0, string p1)
        {
            string strWork = "";

            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_TradeEn = "";             //行业类型英文
            string pub_TypeEn = "";              //性质类型英文
            string pub_WorkPlace;            //工作地点
            string pub_CompanyEmployee;      //员工数量
            string pub_JobDesc;              //工作描述
            string pub_Leavereason;          //离职原因

            SqlDataReader dr = res_obj.Person_Browse_Work_Read(p0, p1, "2");
            while (dr.Read())
            {
                // Cleared at the start of each row for the same reason as in the Chinese builder.
                pub_TradeEn = ""; pub_TypeEn = "";
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_WorkPlace = dr["WorkPlace"].ToString();
                pub_CompanyEmployee = dr["CompanyEmployee"].ToString();
                pub_JobDesc = dr["JobDesc"].ToString();
                pub_Leavereason = dr["Leavereason"].ToString();

                pub_DateDesc = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                // A finished job reads, for example, 2003/4 - 2006/8; an EndYear of "0" gives
                // Present instead.
                if (pub_EndYear == "0") pub_DateDesc += "Present"; else pub_DateDesc += pub_EndYear + "/" + pub_EndMonth;
                if (dr["CompanyTrade"].ToString() != System.DBNull.Value.ToString()) pub_TradeEn = bll_system.System_Trade_Read(dr["CompanyTrade"].ToString(), "2");
                if (dr["CompanyProperty"].ToString() != System.DBNull.Value.ToString() && dr["CompanyProperty"].ToString() != "0") pub_TypeEn = bll_public.Company_EnProperty(dr["CompanyProperty"].ToString());

                strWork = strWork + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strWork = strWork + "<tr bgcolor=#f5f5f5>";
                strWork = strWork + "<td width=14% bgcolor=#f3f3f3>Company:</td>";
                strWork = strWork + "<td colspan=3 bgcolor=#f3f3f3><b>" + dr["CompanyName"].ToString() + "</b> ( " + pub_DateDesc + " )</td>";
                strWork = strWork + "</tr>";
                strWork = strWork + "<tr bgcolor=#FFFFFF>";
                strWork = strWork + "<td width=14%>Industry:</td><td width=36%>" + pub_TradeEn + "</td>";
                strWork = strWork + "<td width=14%>Company Type:</td><td>" + pub_TypeEn + "</td>";
                strWork = strWork + "</tr>";
                // The size and place row follows the same rule as the Chinese builder;
                // Company_EnEmployee receives the raw code.
                if (pub_WorkPlace.Length > 0 || (pub_CompanyEmployee != System.DBNull.Value.ToString() && pub_CompanyEmployee != "0"))
                {
                    strWork = strWork + "<tr bgcolor=#FFFFFF>";
                    strWork = strWork + "<td width=14%>Company Size:</td><td width=36%>" + bll_public.Company_EnEmployee(pub_CompanyEmployee) + "</td>";
                    strWork = strWork + "<td width=14%>Location:</td><td>" + pub_WorkPlace + "</td>";
                    strWork = strWork + "</tr>";
                }
                strWork = strWork + "<tr bgcolor=#FFFFFF><td width=14%>Job Title:</td><td colspan=3>" + dr["JobName"].ToString() + "</td></tr>";
                if (pub_JobDesc.Length > 0)
                {
                    pub_JobDesc = pub_JobDesc.Replace("\n", "<br>");
                    pub_JobDesc = pub_JobDesc.Replace(" ", "&nbsp;");
                    strWork = strWork + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + pub_JobDesc + "</td></tr>";
                }
                if (pub_Leavereason.Length > 0) strWork = strWork + "<tr bgcolor=#FFFFFF><td width=14%>Reason for Quit:</td><td colspan=3>" + pub_Leavereason + "</td></tr>";
                strWork = strWork + "</table>";

                strWork = strWork + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strWork = strWork + "<TR><TD height=5></TD></TR>";
                strWork = strWork + "</table>";
            }
            dr.Close();
            return strWork;
        }
        #endregion

        #region 英文简历 - 生成语言列表===============
        /// <summary>
        /// English language table. It keeps the header row even when empty, and uses
        /// Person_EnLanguageMastery for the levels.
        /// </summary>
        private string fun_EnLanguageList(string p0, string p1)
        {
            string strLanguage = "";
            string pub_LanguageName;
            string pub_LanguageMastery;

            //初始化语言列表
            strLanguage = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strLanguage = strLanguage + "<tr bgcolor=#f3f3f3><td width=80%>Language</td><td bgcolor=#f3f3f3>Level</td></tr>";
            //提取语言列表
            SqlDataReader dr = res_obj.Person_Language_List_Read(p0, p1, "2");
            while (dr.Read())
            {
                pub_LanguageName = bll_system.System_Language_Read(dr["LanguageName"].ToString(), "2");
                pub_LanguageMastery = bll_public.Person_EnLanguageMastery(dr["Mastery"].ToString());
                strLanguage = strLanguage + "<tr bgcolor=#FFFFFF><td width=80%>" + pub_LanguageName + "</td><td bgcolor=#FFFFFF>" + pub_LanguageMastery + "</td></tr>";
            }
            dr.Close();
            strLanguage = strLanguage + "</table>";
            return strLanguage;
        }
        #endregion

        #region 英文简历 - 生成培训列表======
        /// <summary>
        /// English training tables, with slash dates and Present for an EndYear of "0". The
        /// description row is added only when text exists.
        /// </summary>
        private string fun_EnTrainList(string p0, string p1)
        {
            string strTrain = "";
            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_TrainDesc;            //培训描述


            SqlDataReader dr = res_obj.Person_Browse_Train_Read(p0, p1, "2");
            while (dr.Read())
            {
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_TrainDesc = dr["TrainDesc"].ToString();

                pub_DateDesc = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                if (pub_EndYear == "0") pub_DateDesc += "Present"; else pub_DateDesc += pub_EndYear + "/" + pub_EndMonth;

                strTrain = strTrain + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strTrain = strTrain + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>Institution:</td><td colspan=3 bgcolor=#f3f3f3><b>" + dr["TrainName"].ToString() + "</b> ( " + pub_DateDesc + " )</td></tr>";
                strTrain = strTrain + "<tr bgcolor=#FFFFFF> ";
                strTrain = strTrain + "<td width=14%>Course:</td><td width=36%>" + dr["LessonName"].ToString() + "</td>";
                strTrain = strTrain + "<td width=14%>Certification:</td><td>" + dr["CertName"].ToString() + "</td>";
                strTrain = strTrain + "</tr>";
                if (pub_TrainDesc.Length > 0)
                {
                    pub_TrainDesc = pub_TrainDesc.Replace("\n", "<br>");
                    pub_TrainDesc = pub_TrainDesc.Replace(" ", "&nbsp;");
                    strTrain = strTrain + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + pub_TrainDesc + "</td></tr>";
                }
                strTrain = strTrain + "</table>";

                strTrain = strTrain + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strTrain = strTrain + "<TR><TD height=5></TD></TR>";
                strTrain = strTrain + "</table>";
            }
            dr.Close();
            return strTrain;
        }
        #endregion

        #region 英文简历 - IT技能表格=============
        /// <summary>
        /// English IT table. Months of use get " Months" appended, so 18 becomes 18 Months, and the
        /// levels come from Person_EnLanguageMastery.
        /// </summary>
        private string fun_EnItList(string p0, string p1)
        {
            string strIt = "";
            strIt = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strIt = strIt + "<tr bgcolor=#f3f3f3><td width=65%>Skill</td><td width=15%>Experience</td><td bgcolor=#f3f3f3>Level</td></tr>";
            SqlDataReader dr = res_obj.Person_Browse_ItSkill_Read(p0, p1, "2");
            while (dr.Read())
            {
                strIt = strIt + "<tr bgcolor=#FFFFFF>";
                strIt = strIt + "<td>" + bll_system.System_ItSkill_Read(dr["SkillType"].ToString(), dr["SkillName"].ToString(), "2") + "</td>";
                strIt = strIt + "<td>" + dr["UseMonth"].ToString() + " Months</td>";
                strIt = strIt + "<td bgcolor=#FFFFFF>" + bll_public.Person_EnLanguageMastery(dr["Mastery"].ToString()) + "</td>";
                strIt = strIt + "</tr>";
            }
            dr.Close();
            strIt = strIt + "</table>";
            return strIt;
        }
        #endregion

        #region 英文简历 - 生成项目经验======
        /// <summary>
        /// English project tables. The optional rows and the newline and space conversion follow
        /// the same rules as fun_ProjectList.
        /// </summary>
        private string fun_EnProjectList(string p0, string p1)
        {
            string strProject = "";
            string pub_BeginYear;            //起始年份
            string pub_BeginMonth;           //起始年份
            string pub_EndYear;              //截止年份
            string pub_EndMonth;             //截止月份
            string pub_DateDesc;             //年限描述
            string pub_Software;             //软件
            string pub_Hardware;             //硬件
            string pub_ToolName;             //工具
            string pub_ItemDesc;             //描述
            string pub_BurdenDesc;           //责任



            SqlDataReader dr = res_obj.Person_Browse_Item_Read(p0, p1, "2");
            while (dr.Read())
            {
                pub_BeginYear = dr["BeginYear"].ToString();
                pub_BeginMonth = dr["BeginMonth"].ToString();
                pub_EndYear = dr["EndYear"].ToString();
                pub_EndMonth = dr["EndMonth"].ToString();
                pub_Software = dr["Software"].ToString();
                pub_Hardware = dr["Hardware"].ToString();
                pub_ToolName = dr["ToolName"].ToString();
                pub_ItemDesc = dr["ItemDesc"].ToString();
                pub_BurdenDesc = dr["BurdenDesc"].ToString();

                pub_DateDesc = pub_BeginYear + "/" + pub_BeginMonth + " - ";
                if (pub_EndYear == "0") pub_DateDesc += "Present"; else pub_DateDesc += pub_EndYear + "/" + pub_EndMonth;

                strProject = strProject + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strProject = strProject + "<tr bgcolor=#f3f3f3><td>Project Name:</td><td width=86%><b>" + dr["ItemName"].ToString() + "</b> ( " + pub_DateDesc + " )</td></tr>";
                if (pub_Software.Length > 0) strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>Software:</td><td width=86%>" + pub_Software + "</td></tr>";
                if (pub_Hardware.Length > 0) strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>Hardware:</td><td>" + pub_Hardware + "</td></tr>";
                if (pub_ToolName.Length > 0) strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>Tools:</td><td>" + pub_ToolName + "</td></tr>";
                if (pub_ItemDesc.Length > 0)
                {
                    pub_ItemDesc = pub_ItemDesc.Replace("\n", "<br>");
                    pub_ItemDesc = pub_ItemDesc.Replace(" ", "&nbsp;");
                    strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td>" + pub_ItemDesc + "</td></tr>";
                }
                if (pub_BurdenDesc.Length > 0)
                {
                    pub_BurdenDesc = pub_BurdenDesc.Replace("\n", "<br>");
                    pub_BurdenDesc = pub_BurdenDesc.Replace(" ", "&nbsp;");
                    strProject = strProject + "<tr bgcolor=#FFFFFF><td width=14%>Responsibility:</td><td>" + pub_BurdenDesc + "</td></tr>";
                }
                strProject = strProject + "</table>";

                strProject = strProject + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";   //生成间隔空白项
                strProject = strProject + "<TR><TD height=5></TD></TR>";
                strProject = strProject + "</table>";
            }
            dr.Close();

            return strProject;

        }
        #endregion

        #region 英文简历 - 生成证书表格===========
        /// <summary>
        /// English certificate table. The dates are year/month, so ObtainYear 2010 and ObtainMonth
        /// 6 give 2010/6, and a stored CertName again takes precedence over the lookup.
        /// </summary>
        private string fun_EnCertList(string p0, string p1)
        {
            string strCert = "";
            strCert = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strCert = strCert + "<tr bgcolor=#f3f3f3>";
            strCert = strCert + "<td width=65%>Certification</td><td width=15%>Date Obtained</td><td bgcolor=#f3f3f3>Score</td>";
            strCert = strCert + "</tr>";
            string pub_ObtainYear;
            string pub_ObtainMonth;
            string pub_ObtainDate;
            string pub_CertType;
            string pub_CertSub;
            string pub_CertName;

            SqlDataReader dr = res_obj.Person_Browse_Certificate_Read(p0, p1, "2");
            while (dr.Read())
            {
                pub_ObtainYear = dr["ObtainYear"].ToString();
                pub_ObtainMonth = dr["ObtainMonth"].ToString();
                pub_CertType = dr["CertType"].ToString();
                pub_CertSub = dr["CertSub"].ToString();

                pub_ObtainDate = pub_ObtainYear + "/" + pub_ObtainMonth + "";
                if (dr["CertName"].ToString().Length > 0) pub_CertName = dr["CertName"].ToString(); else pub_CertName = bll_system.System_Certificate_Read(pub_CertType, pub_CertSub, "2");
                strCert = strCert + "<tr bgcolor=#FFFFFF>";
                strCert = strCert + "<td width=65%>" + pub_CertName + "</td>";
                strCert = strCert + "<td width=15%>" + pub_ObtainDate + "</td>";
                strCert = strCert + "<td>" + dr["Grade"].ToString() + "</td>";
                strCert = strCert + "</tr>";
            }
            dr.Close();
            strCert = strCert + "</table>";
            return strCert;
        }
        #endregion

        #region 英文简历 - 生成附加信息表格=======
        /// <summary>
        /// English add-on tables. The topic comes from Person_EnAddonsTopic but is still followed
        /// by the full-width colon used in the Chinese builder.
        /// </summary>
        private string fun_EnAddonsList(string p0, string p1)
        {
            string strAddons = "";
            string pub_JobTopic;
            string pub_AddonsDesc;

            SqlDataReader dr = res_obj.Person_Browse_Addons_Read(p0, p1, "2");
            while (dr.Read())
            {
                pub_AddonsDesc = dr["AddonsDesc"].ToString();
                pub_JobTopic = bll_public.Person_EnAddonsTopic(dr["Topic"].ToString());

                if (pub_AddonsDesc.Length > 0)
                {
                    pub_AddonsDesc = pub_AddonsDesc.Replace("\n", "<br>");
                    pub_AddonsDesc = pub_AddonsDesc.Replace(" ", "&nbsp;");
                }

                strAddons = strAddons + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
                strAddons = strAddons + "<TR valign=top>";
                strAddons = strAddons + "<TD style=PADDING-LEFT: 5px width=14%>" + pub_JobTopic + "：</TD>";
                strAddons = strAddons + "<TD>" + pub_AddonsDesc + "</TD>";
                strAddons = strAddons + "</TR>";
                strAddons = strAddons + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                strAddons = strAddons + "</TABLE>";
            }

            dr.Close();
            return strAddons;
        }
        #endregion
    }
}
