/*
 * Lets a signed-in person pick one of their resumes, choose its Chinese and/or English version,
 * optionally add a cover letter, and email the result as HTML to an address they type in. On first
 * load it checks the session, stops if the site is marked closed, binds the resume list and the
 * saved letters, and attaches client-side script hooks to the radio buttons and letter controls.
 * On the send button it finds the checked row and reads that resume's section flags and colour
 * template. It then loads an HTML mail template from disk and fills its {html_...} placeholders
 * section by section, using the Webpage_0xx builders. Each builder opens a reader, turns every
 * record into table markup with typed text HTML-encoded, closes the reader and returns the string;
 * the flags reader stays open for the whole fill and is closed only after the mail is sent.
 */
namespace DranoVio.Resume
{
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Data.SqlClient;
    using System;
    using System.IO;
    using System.Text;
    using DranoVio.Components;

    /// <summary>
    /// ASP.NET code-behind page: the protected control fields below are matched by ID to the page's
    /// controls, and all data access goes through the five component objects declared after them.
    /// </summary>
    public class Res_Resume_OutSend : System.Web.UI.Page
    {
        /// <summary>
        /// Set only by Webpage_001, which runs on the first request and not on postbacks, so on a
        /// postback this field keeps its default null.
        /// </summary>
        public String pub_WebName;

        /// <summary>
        /// Recipient address typed by the user; its text passes through ReplaceString before it
        /// becomes the mail target in btn_Send_Click.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
        /// <summary>
        /// Subject typed by the user; after ReplaceString, btn_Send_Click appends ' - 来自' (from)
        /// and the site name from the mail settings.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_Subject;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_AcceptMail;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
        /// <summary>
        /// Its handler btn_Send_Click is not attached in InitializeComponent, which wires only the
        /// Load event.
        /// </summary>
        protected System.Web.UI.WebControls.Button btn_Send;
        /// <summary>
        /// Filled by BindLetter with one item per saved letter, using LetterName as the text and
        /// Mid as the value; it is disabled on first load.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddl_Letter;
        /// <summary>
        /// BindLetter appends one hidden input per letter to this label's Text, so the label
        /// carries the letter descriptions to the browser rather than visible text.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_LetterDesc;
        /// <summary>
        /// Controls whether the cover letter goes into the mail: on first load it gets an onclick
        /// that calls LetterChanged(), and btn_Send_Click builds the letter block only when it is
        /// checked.
        /// </summary>
        protected System.Web.UI.WebControls.CheckBox chk_Letter;
        /// <summary>
        /// Letter body; it starts disabled and btn_Send_Click HTML-encodes its text into the letter
        /// block.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox txt_Letter;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_AcceptMail;
        /// <summary>
        /// One item per resume; each item holds rbn_Resid, chk_CnResume, chk_EnResume, the two
        /// panels and level labels, set up in ResumeList_ItemDataBound and read back by index in
        /// btn_Send_Click.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_ResumeList;

        /// <summary>
        /// New helper objects for every page instance: bll_Pub gives ReplaceString, the
        /// code-to-text helpers and SendMail; bll_Sys gives parameter and lookup reads; bll_Db runs
        /// the ad-hoc queries; bll_Res and bll_Ltr read resume and letter data.
        /// </summary>
        Publics bll_Pub = new Publics();
        Systems bll_Sys = new Systems();
        Database bll_Db = new Database();
        ResumeDB bll_Res = new ResumeDB();
        LetterDB bll_Ltr = new LetterDB();

        /// <summary>
        /// All setup runs only on the first request; a postback rebinds nothing, so btn_Send_Click
        /// sees the list items restored from the earlier render.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                // The session check comes first, so a visitor without a session is redirected
                // before any data is read.
                chk_Data();
                // This can end the response when the site is marked closed, in which case none of
                // the binding below runs.
                Webpage_001();
                // Browser-side hook for toggling the letter controls; on the server both letter
                // controls start disabled on the next lines.
                chk_Letter.Attributes.Add("onclick", "LetterChanged();");
                txt_Letter.Enabled = false;
                ddl_Letter.Enabled = false;
                // Binding raises ResumeList_ItemDataBound for each row, and that handler registers
                // the startup scripts the page needs.
                BindResumeList();
                BindLetter();
            }
        }

        #region 数据判断
        /// <summary>
        /// Session guard for the first request; the Resid value it reads is kept only in a local
        /// variable.
        /// </summary>
        void chk_Data()
        {
            string resid = "";
            // Request.Params looks up the name across query string, form, cookies and server
            // variables, and the value is passed through ReplaceString.
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "") resid = bll_Pub.ReplaceString(Request.Params["Resid"].ToString());

            // If either session key is missing, this redirects to the person login page with the
            // current file path as Prevurl; Response.Redirect with one argument ends the request,
            // so nothing after it runs.
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

        }
        #endregion

        /// <summary>
        /// Reads the site title parameters for parent id 0; if the site state reads 'False' it
        /// writes the close message and ends the response, otherwise it stores the site name in
        /// pub_WebName.
        /// </summary>
        void Webpage_001()
        {
            int parentid = 0;

            SqlDataReader sqlDr;

            // The reader is indexed without calling Read, so this code depends on
            // System_Parameter_Title returning either null or a reader already on a row.
            sqlDr = bll_Sys.System_Parameter_Title(parentid.ToString());
            if (sqlDr != null)
            {
                // Only the exact text 'False' closes the site; any other value, including an empty
                // one, lets the page continue.
                if (sqlDr["WebState"].ToString() == "False")
                {
                    Response.Write(sqlDr["CloseInfo"].ToString());
                    // Closed before Response.End, because ending the response stops the request
                    // and would skip the Close further down.
                    sqlDr.Close();
                    Response.End();
                }

                // Read only when the site is open, because the closed branch has already ended the
                // request.
                this.pub_WebName = sqlDr["WebName"].ToString();

                sqlDr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Attaches the Load handler before the base OnInit runs, so Page_Load is in place when the
        /// lifecycle later raises Load.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Base initialisation runs after the handler is wired.
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 绑定简历
        /// <summary>
        /// Binds the person's resumes from Person_Resume_ApplyList, using the session's Perid and
        /// user name; each row is then formatted in ResumeList_ItemDataBound.
        /// </summary>
        void BindResumeList()
        {
            // Same guard as chk_Data, so the session reads below never run while a key is missing.
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            String strPerid = Session["Perid"].ToString();
            String strUid = Session["perUsername"].ToString();

            DataView ResumeList;
            // The returned view's column order matters, because ResumeList_ItemDataBound reads its
            // columns by position.
            ResumeList = bll_Res.Person_Resume_ApplyList(strPerid, strUid);

            lit_ResumeList.DataSource = ResumeList;
            lit_ResumeList.DataBind();

            ResumeList.Dispose();
        }

        /// <summary>
        /// Sets up each data row; header, footer and separator items are skipped. It shows the
        /// panel of each enabled version, labels an incomplete version, and enables the row's radio
        /// button only when at least one version is complete.
        /// </summary>
        protected void ResumeList_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            // Only Item and AlternatingItem carry a DataRowView; other item types have no DataItem
            // to cast.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                RadioButton rbn_Resid = (RadioButton)e.Item.FindControl("rbn_Resid");
                Panel pan_CnResume = (Panel)e.Item.FindControl("pan_CnResume");
                Panel pan_EnResume = (Panel)e.Item.FindControl("pan_EnResume");
                CheckBox chk_CnResume = (CheckBox)e.Item.FindControl("chk_CnResume");
                CheckBox chk_EnResume = (CheckBox)e.Item.FindControl("chk_EnResume");
                Label lbl_CnLevel = (Label)e.Item.FindControl("lbl_CnLevel");
                Label lbl_EnLevel = (Label)e.Item.FindControl("lbl_EnLevel");

                // Columns are read by position, so the query must keep this layout: 0 is the
                // resume id, 7 the default flag, 8 to 10 the Chinese state and its two
                // completeness flags, and 12 to 14 the same three for English.
                string resumeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string defaultresumeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string stateCnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string cnDuScale = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string cnDuPK = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string stateEnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string enDuScale = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string enDuPK = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

                // Both panels start hidden, so a version whose state is not '1' never shows.
                pan_CnResume.Visible = false;
                pan_EnResume.Visible = false;

                // A version's panel shows only when its state column is exactly '1'.
                if (stateCnResume == "1")
                {
                    pan_CnResume.Visible = true;
                    // A version is complete only when both its Scale and PK flags are '1';
                    // otherwise its level label reads '不完整' (incomplete).
                    if (cnDuScale != "1" || cnDuPK != "1") lbl_CnLevel.Text = "不完整";
                }

                if (stateEnResume == "1")
                {
                    pan_EnResume.Visible = true;
                    if (enDuScale != "1" || enDuPK != "1") lbl_EnLevel.Text = "不完整";
                }

                // The same key is registered for every row, and RegisterStartupScript keeps only
                // the first script per key, so PageChkLoad() is emitted once.
                Page.RegisterStartupScript("PageChkLoad", "<script>PageChkLoad();</script>");

                // The row can be selected when either version is complete. For example, Chinese
                // flags 1/1 with English 1/0 give cnDuState '1' and enDuState '0'.
                if ((cnDuScale == "1" && cnDuPK == "1") || (enDuScale == "1" && enDuPK == "1"))
                {
                    // A 1-based row number for the client scripts; ItemIndex 2 becomes '3'.
                    string iNo = System.Convert.ToString(e.Item.ItemIndex + 1);

                    string cnDuState;
                    if (cnDuScale == "1" && cnDuPK == "1")
                    {
                        cnDuState = "1";
                    }
                    else
                    {
                        cnDuState = "0";
                    }

                    string enDuState;
                    if (enDuScale == "1" && enDuPK == "1")
                    {
                        enDuState = "1";
                    }
                    else
                    {
                        enDuState = "0";
                    }

                    // RadioClick receives the row number and, as '1' or '0', whether each version
                    // may be ticked.
                    rbn_Resid.Attributes.Add("onclick", "RadioClick('" + iNo + "','" + cnDuState + "','" + enDuState + "');");


                    // For the default resume the radio starts checked and the checkbox of each
                    // complete version is pre-ticked; PageCutChkLoad then repeats the same state
                    // in the browser.
                    if (defaultresumeid == "1")
                    {
                        rbn_Resid.Checked = true;

                        if (cnDuScale == "1" && cnDuPK == "1")
                        {
                            chk_CnResume.Checked = true;
                            cnDuState = "1";
                        }
                        else
                        {
                            cnDuState = "0";
                        }

                        if (enDuScale == "1" && enDuPK == "1")
                        {
                            chk_EnResume.Checked = true;
                            enDuState = "1";
                        }
                        else
                        {
                            enDuState = "0";
                        }

                        // This key differs from PageChkLoad, so both scripts are emitted; if
                        // several rows are marked default, only the first row's call is kept,
                        // because only the first script per key is kept.
                        Page.RegisterStartupScript("PageCutChkLoad", "<script>PageCutChkLoad('" + iNo + "','" + cnDuState + "','" + enDuState + "');</script>");
                    }

                }
                else
                {
                    // Neither version is complete, so this row's radio button cannot be chosen.
                    rbn_Resid.Enabled = false;
                }

            }
        }
        #endregion

        #region 绑定求职信
        /// <summary>
        /// Loads the person's saved letters into ddl_Letter and writes each letter's description
        /// into a hidden input named 'Hidden' followed by the letter's Mid, which the browser
        /// script can read when the selection changes.
        /// </summary>
        void BindLetter()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            String strPerid = Session["Perid"].ToString();
            String strUid = Session["perUsername"].ToString();


            SqlDataReader sqlDr;
            // The reader is iterated with Read, so an empty result simply leaves the list and
            // label unchanged.
            sqlDr = bll_Ltr.Person_Letter_ReadList(strPerid, strUid);

            // The counter starts at 1 and goes up by one per letter, so it ends at the letter
            // count plus one; three letters give ChangeLetter(4).
            int i = 1;
            while (sqlDr.Read())
            {
                ddl_Letter.Items.Add(new ListItem(sqlDr["LetterName"].ToString(), sqlDr["Mid"].ToString()));
                // The description is HTML-encoded because it sits inside a double-quoted value
                // attribute; each call appends to the label's existing Text.
                lbl_LetterDesc.Text += "<input type='hidden' name='Hidden" + sqlDr["Mid"].ToString() + "' value=\"" + Server.HtmlEncode(sqlDr["LetterDesc"].ToString()) + "\" />";
                i = i + 1;
            }

            sqlDr.Close();

            // The onchange hook is added after the loop so it carries the final count.
            ddl_Letter.Attributes.Add("onchange", "ChangeLetter(" + i.ToString() + ");");
        }
        #endregion

        #region 发送简历
        /// <summary>
        /// Checks the selection, loads the mail settings, builds the mail body from the template,
        /// sends it and shows an alert. The resume id and version flags come from the posted
        /// DataList; typed values pass through ReplaceString or HtmlEncode before they enter the
        /// mail.
        /// </summary>
        protected void btn_Send_Click(object sender, System.EventArgs e)
        {
            // Fixed argument passed to System_Parameter_Mail.
            String state82 = "0";
            // Holds the whole mail body: first the template text, then the same text after each
            // placeholder is replaced in turn.
            String myEltter = "";

            // These stay '0' until a checked row sets them; '1' marks a chosen version.
            String resumeid = "0";
            String cnResume = "0";
            String enResume = "0";

            String strPerid, strUid;

            // Same session guard as the other methods; the redirect ends the request before the
            // session values are read.
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            strPerid = Session["Perid"].ToString();
            strUid = Session["perUsername"].ToString();

            string strMailto, strSubject;
            // Both typed values pass through ReplaceString before they reach SendMail.
            strMailto = bll_Pub.ReplaceString(txt_AcceptMail.Text.ToString());
            strSubject = bll_Pub.ReplaceString(txt_Subject.Text.ToString());

            // Mail settings start empty and stay empty if the settings reader comes back null.
            string bodyLetter = "";
            string strWebName = "";
            string strWebDomain = "";
            string strWebUrl = "";
            string strMailFrom = "";
            string strMailUsername = "";
            string strMailPassword = "";
            string strMailSmtp = "";

            // The letter block is HTML built here with an {html_Border} placeholder in its
            // bgcolor. It is spliced into the template before the colour placeholders are filled,
            // so that placeholder also receives tplBorder.
            if (chk_Letter.Checked)
            {
                bodyLetter = "<table width=700 border=0 align=center cellpadding=10 cellspacing=1 bgcolor={html_Border}>";
                bodyLetter += "<tr><td bgcolor=#FFFFFF>";
                bodyLetter += "<table width=100% border=0 cellspacing=0 cellpadding=4>";
                bodyLetter += "<tr><td><strong>求职信</strong></td></tr>";
                // Encoded so that characters such as < and & in the letter show as text inside the
                // cell.
                bodyLetter += "<tr><td>" + Server.HtmlEncode(txt_Letter.Text.ToString()) + "</td></tr>";
                bodyLetter += "</table>";
                bodyLetter += "</td></tr>";
                bodyLetter += "</table>";
                bodyLetter += "<table width=700 border=0 align=center cellpadding=0 cellspacing=0>";
                bodyLetter += "<tr><td height=10 align=right></td></tr></table>";
            }

            // Set to 1 when a checked row passes the version check; it stays 0 when no radio
            // button is checked.
            int intChk = 0;
            // 获取发送简历ID
            for (int i = 0; i < lit_ResumeList.Items.Count; i++)
            {
                // Controls are found by ID inside each item, so the item template must keep these
                // three IDs.
                RadioButton rbn_Resid = (RadioButton)lit_ResumeList.Items[i].FindControl("rbn_Resid");
                CheckBox chk_CnResume = (CheckBox)lit_ResumeList.Items[i].FindControl("chk_CnResume");
                CheckBox chk_EnResume = (CheckBox)lit_ResumeList.Items[i].FindControl("chk_EnResume");

                // The checked row supplies resumeid from DataKeys at the same index, which matches
                // Items because both follow the bound order.
                if (rbn_Resid.Checked)
                {
                    // Convert.ToString turns the stored key into the text used for the queries and
                    // the builders below.
                    resumeid = System.Convert.ToString(lit_ResumeList.DataKeys[i]);

                    if (chk_CnResume.Checked)
                    {
                        cnResume = "1";
                    }

                    if (chk_EnResume.Checked)
                    {
                        enResume = "1";
                    }

                    // A chosen resume with neither version ticked is refused: the script alerts
                    // and goes back, and return stops the handler before any mail work.
                    if (cnResume == "0" && enResume == "0")
                    {
                        Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                        return;
                    }

                    intChk = 1;
                }
            }

            // No row passed the checks, so the same alert is shown and nothing is sent.
            if (intChk == 0)
            {
                Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                return;
            }
            else
            {
                // 读取系统邮件参数
                SqlDataReader sqlDr;
                // Indexed without Read, as in Webpage_001, so this depends on the returned reader
                // already being on a row; if it is null, all mail settings stay empty strings.
                sqlDr = bll_Sys.System_Parameter_Mail(state82);
                if (sqlDr != null)
                {
                    strWebName = sqlDr["WebName"].ToString();
                    strWebDomain = sqlDr["WebDomain"].ToString();
                    strWebUrl = sqlDr["WebUrl"].ToString();
                    strMailFrom = sqlDr["MailFrom"].ToString();
                    strMailUsername = sqlDr["MailUsername"].ToString();
                    strMailPassword = sqlDr["MailPassword"].ToString();
                    strMailSmtp = sqlDr["MailSmtp"].ToString();
                    sqlDr.Close();
                }

                // TryParse leaves 0 when the text is not a whole number, so the query always
                // receives numbers; resumeid '42' gives 42, 'abc' gives 0.
                long lngPerid, lngResid;
                long.TryParse(strPerid, out lngPerid);
                long.TryParse(resumeid, out lngResid);

                // Reads every section flag for both versions plus TemplateID, limited to a row
                // with Flag=1, at least one enabled version, and the session's Perid, so another
                // person's Resid yields no row.
                String wsql = "Select cnResume,StateWishJob,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,EnResume,EnStateWishJob,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID From [bst_Person_Resume] Where Flag=1 And (cnResume=1 or enResume=1) And Perid=" + lngPerid.ToString() + " And Resid=" + lngResid.ToString();
                // A null result here leads to the error redirect in the else branch at the end.
                sqlDr = bll_Db.ReaderRow(wsql);
                if (sqlDr != null)
                {
                    // 读取简历模版数据
                    wsql = "Select * From [bst_Person_Template] Where Tid=" + sqlDr["TemplateID"].ToString();
                    SqlDataReader m_DR1;
                    m_DR1 = bll_Db.ReaderRow(wsql);

                    string tplBackColor, tplBorder, tplModlueColor, tplModlueFontColor;
                    // Either branch leaves all four colour strings assigned before they are used.
                    if (m_DR1 != null)
                    {
                        //模版背景
                        tplBackColor = m_DR1["BackColor"].ToString();
                        //模版边框
                        tplBorder = m_DR1["Border"].ToString();
                        //模块背景
                        tplModlueColor = m_DR1["ModlueColor"].ToString();
                        //模块文字
                        tplModlueFontColor = m_DR1["ModlueFontColor"].ToString();
                    }
                    else
                    {
                        // Fallback colours used when no template row matches.
                        tplBackColor = "#226995";
                        tplBorder = "#134A71";
                        tplModlueColor = "#226995";
                        tplModlueFontColor = "#1F6087";
                    }
                    // Closed right after the colours are read, so only the flags reader stays
                    // open.
                    if (m_DR1 != null) m_DR1.Close();


                    // 读取简历模版
                    FileStream aFile;
                    StreamReader sReader;
                    // Reads the mail template from ../Public/MailResume.htm relative to this page,
                    // decoded with Encoding.Default; if the file is missing, FileNotFoundException
                    // propagates out of the handler.
                    aFile = new FileStream(Server.MapPath("../Public/MailResume.htm"), FileMode.Open, FileAccess.Read);
                    // Nested try/finally blocks close the reader and then the stream even if
                    // reading throws.
                    try
                    {
                        sReader = new StreamReader(aFile, System.Text.Encoding.Default);
                        try
                        {
                            myEltter = sReader.ReadToEnd();
                        }
                        finally
                        {
                            sReader.Close();
                        }
                    }
                    finally
                    {
                        aFile.Close();
                    }

                    // Chinese pass: it unhides the Chinese block, then shows or hides each section
                    // by writing 'display:' or 'display:none' into that section's style
                    // placeholder, and fills each shown section that has a table from the matching
                    // builder.
                    if (cnResume == "1")
                    {
                        // An empty display value in the style attribute leaves the block visible.
                        myEltter = myEltter.Replace("{html_CnResume}", "style='display:'");

                        // Wish-job and appraisal have no table builder; their content comes from
                        // the detail row further down, so only their visibility is set here.
                        if (sqlDr["StateWishJob"].ToString() == "1")
                            myEltter = myEltter.Replace("{html_WishJobDiv}", "display:");
                        else
                            myEltter = myEltter.Replace("{html_WishJobDiv}", "display:none");

                        if (sqlDr["StateAppraise"].ToString() == "1")
                            myEltter = myEltter.Replace("{html_AppraiseDiv}", "display:");
                        else
                            myEltter = myEltter.Replace("{html_AppraiseDiv}", "display:none");

                        // Each builder is called only when its section is shown, so a hidden
                        // section keeps its {..Table} placeholder inside a display:none block.
                        if (sqlDr["StateEducate"].ToString() == "1")
                        {
                            // Webpage_003 reads the education records for the same person and
                            // resume id.
                            String strReg = Webpage_003(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EducateDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EducateTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EducateDiv}", "display:none");

                        if (sqlDr["StateWork"].ToString() == "1")
                        {
                            String strReg = Webpage_004(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_WorkDiv}", "display:");
                            myEltter = myEltter.Replace("{html_WorkTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_WorkDiv}", "display:none");

                        if (sqlDr["StateLanguage"].ToString() == "1")
                        {
                            String strReg = Webpage_005(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_LanguageDiv}", "display:");
                            myEltter = myEltter.Replace("{html_LanguageTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_LanguageDiv}", "display:none");

                        // The skill block needs both the section flag and SkillKeep to be '1'; its
                        // text comes from SkillDesc further down.
                        if (sqlDr["StateSkill"].ToString() == "1" && sqlDr["SkillKeep"].ToString() == "1")
                            myEltter = myEltter.Replace("{html_SkillDiv}", "display:");
                        else
                            myEltter = myEltter.Replace("{html_SkillDiv}", "display:none");

                        if (sqlDr["StateTrain"].ToString() == "1")
                        {
                            String strReg = Webpage_006(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_TrainDiv}", "display:");
                            myEltter = myEltter.Replace("{html_TrainTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_TrainDiv}", "display:none");

                        if (sqlDr["StateIt"].ToString() == "1")
                        {
                            String strReg = Webpage_007(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_ItSkillDiv}", "display:");
                            myEltter = myEltter.Replace("{html_ItSkillTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_ItSkillDiv}", "display:none");

                        if (sqlDr["StateItem"].ToString() == "1")
                        {
                            String strReg = Webpage_008(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_ItemDiv}", "display:");
                            myEltter = myEltter.Replace("{html_ItemTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_ItemDiv}", "display:none");

                        if (sqlDr["StateCert"].ToString() == "1")
                        {
                            String strReg = Webpage_009(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_CertDiv}", "display:");
                            myEltter = myEltter.Replace("{html_CertTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_CertDiv}", "display:none");

                        if (sqlDr["StateAddons"].ToString() == "1")
                        {
                            String strReg = Webpage_010(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_AddonsDiv}", "display:");
                            myEltter = myEltter.Replace("{html_AddonsTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_AddonsDiv}", "display:none");

                        SqlDataReader DR;
                        // Detail row for the Chinese version; if Read finds no row, the field
                        // placeholders stay in the text and only the reader is closed.
                        DR = bll_Res.Person_Browse_CResumeDetail_Read(strPerid, resumeid);
                        // Only the first row is used.
                        if (DR.Read())
                        {
                            // 读取基础部分数据
                            String DegreeName = "";
                            String strGraduate = "";
                            String strWorkPlace = "";
                            String strHomePlace = "";
                            String strPhoto = "";
                            String strCurrentTrade = "";
                            String strWorkYears = "";
                            String strCurrentPay = "";
                            String strWishPay = "";
                            String strWishTrade = "";
                            String strWishJob = "";
                            String strWishWorkPlace = "";
                            String strOnJobDate = "";
                            String strRequire = "";
                            String strReqireDiv = "";
                            String strAppraise = "";
                            String strWorkObject = "";
                            String strWorkObjectDiv = "";
                            String strSkillDesc = "";
                            String strContact1 = "";
                            String strContact2 = "";
                            String strContact3 = "";
                            String strEmail = "";
                            String strHomePage = "";
                            String strHomePageDiv = "";
                            String strPostCode = "";
                            String strPostCodeDiv = "";
                            String strAddress = "";
                            String strAddressDiv = "";
                            String strBasic = "";
                            // In this pass the code-to-text lookups receive '1'; the English pass
                            // calls the same lookups with '2'.
                            DegreeName = bll_Sys.System_Degree_Read(DR["Degree"].ToString(), "1");
                            strGraduate = DR["Graduate"].ToString();
                            // A year-dash-month value becomes year 年 month 月, so 'Y-M' becomes
                            // 'Y年M月'; a value without a dash just gains 月 at the end.
                            strGraduate = strGraduate.Replace("-", "年") + "月";
                            strHomePlace = bll_Sys.System_Place_Read(DR["HomePlaceArea"].ToString(), DR["HomePlaceCity"].ToString(), "1");
                            strWorkPlace = bll_Sys.System_Place_Read(DR["WorkPlaceArea"].ToString(), DR["WorkPlaceCity"].ToString(), "1");
                            // Uses the uploaded photo only when PhotoKeep is '1' and a file name
                            // exists, otherwise the default image; both URLs are absolute under
                            // WebUrl from the mail settings so they resolve when the mail is
                            // opened elsewhere.
                            if (DR["PhotoKeep"].ToString() == "1" && DR["PhotoUrl"].ToString().Length > 0)
                                strPhoto = strWebUrl + "UpLoadfiles/Person/PhotoFile/" + DR["PhotoUrl"].ToString();
                            else
                                strPhoto = strWebUrl + "UpLoadfiles/Default/PersonPhoto.gif";
                            // Current trade and work years also feed the one-line summary built
                            // below.
                            strCurrentTrade = bll_Sys.System_Trade_Read(DR["CurrentTrade"].ToString(), "1");
                            strWorkYears = bll_Pub.Public_WorkYears(DR["WorkYears"].ToString());
                            // Pay text is the type, then the encoded amount, then the currency; it
                            // is empty when no amount is stored.
                            if (DR["CurrentPay"].ToString().Length > 0)
                                strCurrentPay = bll_Pub.Public_PayType(DR["CurrentPayType"].ToString()) + Server.HtmlEncode(DR["CurrentPay"].ToString()) + bll_Pub.Public_PayCurrency(DR["CurrentPayCurrency"].ToString());
                            else
                                strCurrentPay = "";
                            if (DR["WishPay"].ToString().Length > 0)
                                strWishPay = bll_Pub.Public_PayType(DR["WishPayType"].ToString()) + Server.HtmlEncode(DR["WishPay"].ToString()) + bll_Pub.Public_PayCurrency(DR["WishPayCurrency"].ToString());
                            else
                                strWishPay = "";

                            // Each code in the list is followed by '|', so splitting leaves an
                            // empty last element that the Length - 1 bound skips. For example,
                            // 'a|b|' gives ['a','b',''] and two lookups; codes whose lookup
                            // returns empty are dropped.
                            if (DR["WishTrade"].ToString() != System.DBNull.Value.ToString())
                            {
                                // Each trade name found is followed by <br>, so each one sits on
                                // its own line.
                                string[] strList = DR["WishTrade"].ToString().Split('|');
                                for (int ListI = 0; ListI < strList.Length - 1; ListI++)
                                {
                                    String Res = "";
                                    Res = bll_Sys.System_Trade_Read(strList[ListI].ToString(), "1");
                                    if (Res != "")
                                        strWishTrade = strWishTrade + Res + "<br>";
                                }
                            }

                            if (DR["WishJob"].ToString() != System.DBNull.Value.ToString())
                            {
                                // Each entry has the form 'type-sub' and both halves go to
                                // System_JobType_Read; an entry without '-' makes strSub[1] throw
                                // IndexOutOfRangeException.
                                string[] strList = DR["WishJob"].ToString().Split('|');
                                for (int ListI = 0; ListI < strList.Length - 1; ListI++)
                                {
                                    String[] strSub = strList[ListI].Split('-');
                                    String Res = "";
                                    // Empty lookup results are dropped, as with the trades.
                                    Res = bll_Sys.System_JobType_Read(strSub[0].ToString(), strSub[1].ToString(), "1");
                                    if (Res != "")
                                        strWishJob = strWishJob + Res + "<br>";
                                }
                            }

                            if (DR["WishWorkPlace"].ToString() != System.DBNull.Value.ToString())
                            {
                                // Each place is added with a leading '、', and Substring(1) then
                                // removes the first one; results P and Q give '、P、Q' and then
                                // 'P、Q'.
                                string[] strList = DR["WishWorkPlace"].ToString().Split('|');
                                for (int ListI = 0; ListI < strList.Length - 1; ListI++)
                                {
                                    String[] strSub = strList[ListI].Split('-');
                                    String Res = "";
                                    Res = bll_Sys.System_Place_Read(strSub[0].ToString(), strSub[1].ToString(), "1");
                                    if (Res != "")
                                        strWishWorkPlace = strWishWorkPlace + "、" + Res;
                                }
                                // The length check stops Substring(1) from being called on an
                                // empty string.
                                if (strWishWorkPlace.Length > 0)
                                    strWishWorkPlace = strWishWorkPlace.Substring(1).ToString();

                            }

                            // A non-zero OnJobType maps to a fixed phrase from Person_OnDateType;
                            // '0' means the typed OnJobDate text is used, encoded.
                            if (DR["OnJobType"].ToString() != "0")
                                strOnJobDate = bll_Pub.Person_OnDateType(DR["OnJobType"].ToString());
                            else
                                strOnJobDate = Server.HtmlEncode(DR["OnJobDate"].ToString());

                            // The text is encoded first and then turned into markup. Replacing
                            // newlines before encoding would escape the <br> tags. Spaces become
                            // &nbsp; so that runs of spaces survive in HTML.
                            strRequire = Server.HtmlEncode(DR["Require"].ToString());
                            // The row appears only when the encoded text is non-empty; its cell
                            // spans three columns of a four-column layout, unlike the two-column
                            // contact rows.
                            if (strRequire.Length > 0)
                            {
                                strRequire = strRequire.Replace("\n", "<br>");
                                strRequire = strRequire.Replace(" ", "&nbsp;");
                                strReqireDiv = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + strRequire + "</td></tr>";
                                strReqireDiv = strReqireDiv + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                            }
                            else
                                strReqireDiv = "";

                            // Builds the one-line summary by putting ' | ' before each non-empty
                            // part and then cutting the first three characters. Trade T and years
                            // Y give ' | T | Y' and then 'T | Y'; with no parts the string stays
                            // empty because Length > 3 is false.
                            if (strCurrentTrade.Length > 0)
                                strBasic = strBasic + " | " + strCurrentTrade.ToString();
                            if (strWorkYears.Length > 0)
                                strBasic = strBasic + " | " + strWorkYears.ToString();
                            if (DegreeName.Length > 0)
                                strBasic = strBasic + " | " + DegreeName.ToString();
                            if (strWorkPlace.Length > 0)
                                strBasic = strBasic + " | " + strWorkPlace.ToString();
                            // Three is exactly the length of the ' | ' separator added before the
                            // first part.
                            if (strBasic.Length > 3)
                                strBasic = strBasic.Substring(3);

                            // Appraisal and objective use the same order: encode, then <br>, then
                            // &nbsp;. The space pass can run after the <br> insertion because
                            // '<br>' contains no space.
                            strAppraise = Server.HtmlEncode(DR["Appraise"].ToString());
                            strWorkObject = Server.HtmlEncode(DR["WorkObject"].ToString());

                            if (strAppraise.Length > 0)
                            {
                                strAppraise = strAppraise.Replace("\n", "<br>");
                                strAppraise = strAppraise.Replace(" ", "&nbsp;");
                            }

                            if (strWorkObject.Length > 0)
                            {
                                strWorkObject = strWorkObject.Replace("\n", "<br>");
                                strWorkObject = strWorkObject.Replace(" ", "&nbsp;");
                                // The objective becomes a two-row fragment with a divider row; it
                                // stays empty when there is no text.
                                strWorkObjectDiv = "<TR vAlign=top>";
                                strWorkObjectDiv = strWorkObjectDiv + "<TD style=PADDING-LEFT: 5px width=14%>职业目标：</TD><TD>" + strWorkObject + "</TD>";
                                strWorkObjectDiv = strWorkObjectDiv + "</TR>";
                                strWorkObjectDiv = strWorkObjectDiv + "<TR>";
                                strWorkObjectDiv = strWorkObjectDiv + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                                strWorkObjectDiv = strWorkObjectDiv + "</TR>";
                            }

                            // The skill description gets the same conversion and goes straight
                            // into {html_SkillDesc}.
                            strSkillDesc = Server.HtmlEncode(DR["SkillDesc"].ToString());
                            if (strSkillDesc.Length > 0)
                            {
                                strSkillDesc = strSkillDesc.Replace("\n", "<br>");
                                strSkillDesc = strSkillDesc.Replace(" ", "&nbsp;");
                            }

                            // 联系方式
                            String strName;
                            String strWay;
                            // The three contact slots are rendered the same way: a row appears
                            // only when the contact type text is non-empty and the encoded contact
                            // value has characters, with the label taken from
                            // System_Contactway_Read.
                            strName = DR["Contact1"].ToString();
                            strWay = Server.HtmlEncode(DR["ContactWay1"].ToString());
                            // Comparing with DBNull's string form means a null type column adds no
                            // row.
                            if (strName != System.DBNull.Value.ToString() && strWay.Length > 0)
                            {
                                String strConLabel = bll_Sys.System_Contactway_Read(strName, "1");
                                strContact1 = "<tr>";
                                strContact1 = strContact1 + "<td width=14% style=PADDING-LEFT:5px>" + strConLabel + "：</td>";
                                strContact1 = strContact1 + "<td width=86%>" + strWay + "</td>";
                                strContact1 = strContact1 + "</tr>";
                                strContact1 = strContact1 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // Second slot, handled the same way as the first.
                            strName = DR["Contact2"].ToString();
                            strWay = Server.HtmlEncode(DR["ContactWay2"].ToString());
                            if (strName != System.DBNull.Value.ToString() && strWay.Length > 0)
                            {
                                String strConLabel = bll_Sys.System_Contactway_Read(strName, "1");
                                strContact2 = "<tr>";
                                strContact2 = strContact2 + "<td width=14% style=PADDING-LEFT:5px>" + strConLabel + "：</td>";
                                strContact2 = strContact2 + "<td width=86%>" + strWay + "</td>";
                                strContact2 = strContact2 + "</tr>";
                                strContact2 = strContact2 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            strName = DR["Contact3"].ToString();
                            strWay = Server.HtmlEncode(DR["ContactWay3"].ToString());
                            if (strName != System.DBNull.Value.ToString() && strWay.Length > 0)
                            {
                                String strConLabel = bll_Sys.System_Contactway_Read(strName, "1");
                                strContact3 = "<tr>";
                                strContact3 = strContact3 + "<td width=14% style=PADDING-LEFT:5px>" + strConLabel + "：</td>";
                                strContact3 = strContact3 + "<td width=86%>" + strWay + "</td>";
                                strContact3 = strContact3 + "</tr>";
                                strContact3 = strContact3 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // 个人主页
                            strHomePage = Server.HtmlEncode(DR["HomePage"].ToString());
                            if (strHomePage.Length > 0)
                            {
                                strHomePageDiv = strHomePageDiv + "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
                                // Encoding also escapes quotes, so the value cannot end the href
                                // attribute early.
                                strHomePageDiv = strHomePageDiv + "<td width=86%><a href=\"" + strHomePage + "\" target=_blank>" + strHomePage + "</a></td>";
                                strHomePageDiv = strHomePageDiv + "</tr>";
                                strHomePageDiv = strHomePageDiv + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // 邮政编码
                            strPostCode = Server.HtmlEncode(DR["PostCode"].ToString());
                            // The text is trimmed for both the emptiness test and the output, so a
                            // code made only of spaces adds no row.
                            if (strPostCode.Trim().Length > 0)
                            {
                                strPostCodeDiv = strPostCodeDiv + "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
                                strPostCodeDiv = strPostCodeDiv + "<td width=86%>" + strPostCode.Trim().ToString() + "</td>";
                                strPostCodeDiv = strPostCodeDiv + "</tr>";
                                strPostCodeDiv = strPostCodeDiv + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // 通讯地址
                            strAddress = Server.HtmlEncode(DR["Address"].ToString());
                            if (strAddress.Length > 0)
                            {
                                strAddressDiv = strAddressDiv + "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
                                strAddressDiv = strAddressDiv + "<td width=86%>" + strAddress + "</td>";
                                strAddressDiv = strAddressDiv + "</tr>";
                                strAddressDiv = strAddressDiv + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // Email
                            strEmail = "<a href=\"mailto:" + Server.HtmlEncode(DR["Email"].ToString()) + "\">" + Server.HtmlEncode(DR["Email"].ToString()) + "</a>";



                            // The displayed number is the id text with '21000' in front; id 35
                            // shows as '2100035'.
                            myEltter = myEltter.Replace("{html_Resumeid}", "21000" + resumeid);
                            // Convert.ToDateTime parses with the current culture and throws
                            // FormatException on an empty or unparseable value, which aborts the
                            // send.
                            myEltter = myEltter.Replace("{html_UpdateDate}", System.Convert.ToDateTime(DR["UpdateDate"].ToString()).ToShortDateString());
                            myEltter = myEltter.Replace("{html_ResumeName}", Server.HtmlEncode(DR["ResumeName"].ToString()));
                            myEltter = myEltter.Replace("{html_ResumeSign}", strBasic);

                            // Free-text fields are encoded here, while lookup results and
                            // fragments already built above go in as they are.
                            myEltter = myEltter.Replace("{html_RealName}", Server.HtmlEncode(DR["RealName"].ToString()));
                            myEltter = myEltter.Replace("{html_Sex}", bll_Pub.Person_Sex(DR["Sex"].ToString()));
                            myEltter = myEltter.Replace("{html_BirthDate}", Server.HtmlEncode(DR["BirthDate"].ToString()));
                            myEltter = myEltter.Replace("{html_Marriage}", bll_Pub.Person_Marriage(DR["Marriage"].ToString()));
                            myEltter = myEltter.Replace("{html_Country}", Server.HtmlEncode(DR["Country"].ToString()));
                            myEltter = myEltter.Replace("{html_Nation}", bll_Sys.System_Nation_Read(DR["Nation"].ToString(), "1"));
                            // Stature is shown with a fixed 'CM' suffix.
                            myEltter = myEltter.Replace("{html_Stature}", Server.HtmlEncode(DR["Stature"].ToString()) + "CM");
                            myEltter = myEltter.Replace("{html_Polity}", bll_Pub.Person_Polity(DR["Polity"].ToString()));
                            myEltter = myEltter.Replace("{html_Degree}", DegreeName);
                            myEltter = myEltter.Replace("{html_Graduate}", strGraduate);
                            myEltter = myEltter.Replace("{html_HomePlace}", strHomePlace);
                            myEltter = myEltter.Replace("{html_WorkPlace}", strWorkPlace);
                            // The photo URL fills the template's photo placeholder, which the
                            // template uses as an image address.
                            myEltter = myEltter.Replace("{html_Photo}", strPhoto);
                            myEltter = myEltter.Replace("{html_CurrentTrade}", strCurrentTrade);
                            myEltter = myEltter.Replace("{html_CurrentJob}", bll_Sys.System_JobType_Read(DR["CurrentJobType"].ToString(), DR["CurrentJob"].ToString(), "1"));
                            myEltter = myEltter.Replace("{html_CurrentJobLevel}", bll_Pub.Person_CurrentJobLevel(DR["CurrentJobLevel"].ToString()));
                            myEltter = myEltter.Replace("{html_WorkYears}", strWorkYears);
                            myEltter = myEltter.Replace("{html_CurrentPay}", strCurrentPay);
                            myEltter = myEltter.Replace("{html_Abroad}", bll_Pub.Person_Abroad(DR["Abroad"].ToString()));
                            myEltter = myEltter.Replace("{html_WishJobProperty}", bll_Pub.Public_JobProperty(DR["WishJobProperty"].ToString()));
                            myEltter = myEltter.Replace("{html_WishWorkPlace}", strWishWorkPlace);
                            myEltter = myEltter.Replace("{html_WishTrade}", strWishTrade);
                            myEltter = myEltter.Replace("{html_WishJob}", strWishJob);
                            myEltter = myEltter.Replace("{html_WishPay}", strWishPay);
                            myEltter = myEltter.Replace("{html_OnJobDate}", strOnJobDate);
                            myEltter = myEltter.Replace("{html_Require}", strReqireDiv);
                            myEltter = myEltter.Replace("{html_Appraise}", strAppraise);
                            myEltter = myEltter.Replace("{html_WorkObject}", strWorkObjectDiv);
                            myEltter = myEltter.Replace("{html_SkillDesc}", strSkillDesc);
                            myEltter = myEltter.Replace("{html_Contact1}", strContact1);
                            myEltter = myEltter.Replace("{html_Contact2}", strContact2);
                            myEltter = myEltter.Replace("{html_Contact3}", strContact3);
                            myEltter = myEltter.Replace("{html_Email}", strEmail);
                            myEltter = myEltter.Replace("{html_HomePage}", strHomePageDiv);
                            myEltter = myEltter.Replace("{html_PostCode}", strPostCodeDiv);
                            myEltter = myEltter.Replace("{html_Address}", strAddressDiv);

                        }
                        // Closed whether or not a row was read.
                        DR.Close();
                    }
                    else
                        myEltter = myEltter.Replace("{html_CnResume}", "style='display:none'");

                    // English pass: it mirrors the Chinese one, using the En-prefixed flags, '2'
                    // for lookups, English labels, and Webpage_013 to Webpage_020 for the tables.
                    if (enResume == "1")
                    {
                        myEltter = myEltter.Replace("{html_EnResume}", "style='display:'");

                        // Same visibility pattern as the Chinese block, using the En flag columns.
                        if (sqlDr["EnStateWishJob"].ToString() == "1")
                            myEltter = myEltter.Replace("{html_EnWishJobDiv}", "display:");
                        else
                            myEltter = myEltter.Replace("{html_EnWishJobDiv}", "display:none");

                        if (sqlDr["EnStateAppraise"].ToString() == "1")
                            myEltter = myEltter.Replace("{html_EnAppraiseDiv}", "display:");
                        else
                            myEltter = myEltter.Replace("{html_EnAppraiseDiv}", "display:none");

                        if (sqlDr["EnStateEducate"].ToString() == "1")
                        {
                            String strReg = Webpage_013(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnEducateDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnEducateTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnEducateDiv}", "display:none");

                        if (sqlDr["EnStateWork"].ToString() == "1")
                        {
                            String strReg = Webpage_014(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnWorkDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnWorkTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnWorkDiv}", "display:none");

                        if (sqlDr["EnStateLanguage"].ToString() == "1")
                        {
                            String strReg = Webpage_015(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnLanguageDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnLanguageTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnLanguageDiv}", "display:none");

                        // As in Chinese, the skill block needs both EnStateSkill and EnSkillKeep
                        // to be '1'.
                        if (sqlDr["EnStateSkill"].ToString() == "1" && sqlDr["EnSkillKeep"].ToString() == "1")
                            myEltter = myEltter.Replace("{html_EnSkillDiv}", "display:");
                        else
                            myEltter = myEltter.Replace("{html_EnSkillDiv}", "display:none");

                        if (sqlDr["EnStateTrain"].ToString() == "1")
                        {
                            String strReg = Webpage_016(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnTrainDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnTrainTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnTrainDiv}", "display:none");

                        if (sqlDr["EnStateIt"].ToString() == "1")
                        {
                            String strReg = Webpage_017(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnItSkillDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnItSkillTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnItSkillDiv}", "display:none");

                        if (sqlDr["EnStateItem"].ToString() == "1")
                        {
                            String strReg = Webpage_018(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnItemDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnItemTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnItemDiv}", "display:none");

                        if (sqlDr["EnStateCert"].ToString() == "1")
                        {
                            String strReg = Webpage_019(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnCertDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnCertTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnCertDiv}", "display:none");

                        if (sqlDr["EnStateAddons"].ToString() == "1")
                        {
                            String strReg = Webpage_020(strPerid, resumeid);
                            myEltter = myEltter.Replace("{html_EnAddonsDiv}", "display:");
                            myEltter = myEltter.Replace("{html_EnAddonsTable}", strReg);
                        }
                        else
                            myEltter = myEltter.Replace("{html_EnAddonsDiv}", "display:none");

                        SqlDataReader DR;
                        // Detail row for the English version; shared fields such as Degree, Sex,
                        // the contacts and PostCode come from unprefixed columns, while
                        // En-prefixed columns hold the English text.
                        DR = bll_Res.Person_Browse_EResumeDetail_Read(strPerid, resumeid);
                        // As in the Chinese pass, a missing row leaves the English field
                        // placeholders in place.
                        if (DR.Read())
                        {
                            // 读取基础部分数据
                            String DegreeName = "";
                            String strGraduate = "";
                            String strWorkPlace = "";
                            String strHomePlace = "";
                            String strPhoto = "";
                            String strCurrentPay = "";
                            String strWishPay = "";
                            String strWishTrade = "";
                            String strWishJob = "";
                            String strWishWorkPlace = "";
                            String strOnJobDate = "";
                            String strRequire = "";
                            String strReqireDiv = "";
                            String strWorkObject = "";
                            String strWorkObjectDiv = "";
                            String strSkillDesc = "";
                            String strContact1 = "";
                            String strContact2 = "";
                            String strContact3 = "";
                            String strEmail = "";
                            String strHomePage = "";
                            String strHomePageDiv = "";
                            String strAppraise = "";
                            String strPostCode = "";
                            String strPostCodeDiv = "";
                            String strAddress = "";
                            String strAddressDiv = "";
                            String strEnCurrentTrade = "";
                            String strEnWorkYears = "";
                            String strBasic = "";
                            // Degree, places and later lookups receive '2' in this pass.
                            DegreeName = bll_Sys.System_Degree_Read(DR["Degree"].ToString(), "2");
                            strGraduate = DR["Graduate"].ToString();
                            // Same year/month conversion as in the Chinese pass, giving 'Y年M月'.
                            strGraduate = strGraduate.Replace("-", "年") + "月";
                            strHomePlace = bll_Sys.System_Place_Read(DR["HomePlaceArea"].ToString(), DR["HomePlaceCity"].ToString(), "2");
                            strWorkPlace = bll_Sys.System_Place_Read(DR["WorkPlaceArea"].ToString(), DR["WorkPlaceCity"].ToString(), "2");
                            if (DR["PhotoKeep"].ToString() == "1" && DR["PhotoUrl"].ToString().Length > 0)
                                strPhoto = strWebUrl + "UpLoadfiles/Person/PhotoFile/" + DR["PhotoUrl"].ToString();
                            else
                                strPhoto = strWebUrl + "UpLoadfiles/Default/PersonPhoto.gif";
                            // Trade and work years come from the En columns through the English
                            // helpers and feed the summary line.
                            strEnCurrentTrade = bll_Sys.System_Trade_Read(DR["EnCurrentTrade"].ToString(), "2");
                            strEnWorkYears = bll_Pub.Public_EnWorkYears(DR["EnWorkYears"].ToString());
                            if (DR["EnCurrentPay"].ToString().Length > 0)
                                strCurrentPay = bll_Pub.Public_EnPayType(DR["EnCurrentPayType"].ToString()) + Server.HtmlEncode(DR["EnCurrentPay"].ToString()) + bll_Pub.Public_EnPayCurrency(DR["EnCurrentPayCurrency"].ToString());
                            else
                                strCurrentPay = "";
                            if (DR["EnWishPay"].ToString().Length > 0)
                                strWishPay = bll_Pub.Public_EnPayType(DR["EnWishPayType"].ToString()) + Server.HtmlEncode(DR["EnWishPay"].ToString()) + bll_Pub.Public_EnPayCurrency(DR["EnWishPayCurrency"].ToString());
                            else
                                strWishPay = "";

                            // Same '|'-terminated list handling as in the Chinese pass, with '2'
                            // lookups.
                            if (DR["EnWishTrade"].ToString() != System.DBNull.Value.ToString())
                            {
                                string[] strList = DR["EnWishTrade"].ToString().Split('|');
                                for (int ListI = 0; ListI < strList.Length - 1; ListI++)
                                {
                                    String Res = "";
                                    Res = bll_Sys.System_Trade_Read(strList[ListI].ToString(), "2");
                                    if (Res != "")
                                        strWishTrade = strWishTrade + Res + "<br>";
                                }
                            }

                            if (DR["EnWishJob"].ToString() != System.DBNull.Value.ToString())
                            {
                                string[] strList = DR["EnWishJob"].ToString().Split('|');
                                for (int ListI = 0; ListI < strList.Length - 1; ListI++)
                                {
                                    String[] strSub = strList[ListI].Split('-');
                                    String Res = "";
                                    Res = bll_Sys.System_JobType_Read(strSub[0].ToString(), strSub[1].ToString(), "2");
                                    if (Res != "")
                                        strWishJob = strWishJob + Res + "<br>";
                                }
                            }

                            // Places use the same '、' joining as in the Chinese pass.
                            if (DR["EnWishWorkPlace"].ToString() != System.DBNull.Value.ToString())
                            {
                                string[] strList = DR["EnWishWorkPlace"].ToString().Split('|');
                                for (int ListI = 0; ListI < strList.Length - 1; ListI++)
                                {
                                    String[] strSub = strList[ListI].Split('-');
                                    String Res = "";
                                    Res = bll_Sys.System_Place_Read(strSub[0].ToString(), strSub[1].ToString(), "2");
                                    if (Res != "")
                                        strWishWorkPlace = strWishWorkPlace + "、" + Res;
                                }
                                // Removes the leading '、' added before the first place.
                                if (strWishWorkPlace.Length > 0)
                                    strWishWorkPlace = strWishWorkPlace.Substring(1).ToString();
                            }

                            // '0' again means the typed date text is used; any other value maps
                            // through the English phrase helper.
                            if (DR["EnOnJobType"].ToString() != "0")
                                strOnJobDate = bll_Pub.Person_EnOnDateType(DR["EnOnJobType"].ToString());
                            else
                                strOnJobDate = Server.HtmlEncode(DR["EnOnJobDate"].ToString());

                            // Same four-column row as the Chinese version, with the English label
                            // 'Other Requires:'.
                            strRequire = Server.HtmlEncode(DR["EnRequire"].ToString());
                            if (strRequire.Length > 0)
                            {
                                strRequire = strRequire.Replace("\n", "<br>");
                                strRequire = strRequire.Replace(" ", "&nbsp;");
                                strReqireDiv = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + strRequire + "</td></tr>";
                                strReqireDiv = strReqireDiv + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                            }
                            else
                                strReqireDiv = "";


                            // Same ' | ' summary, with the first three characters removed.
                            if (strEnCurrentTrade.Length > 0)
                                strBasic = strBasic + " | " + strEnCurrentTrade.ToString();
                            if (strEnWorkYears.Length > 0)
                                strBasic = strBasic + " | " + strEnWorkYears.ToString();
                            if (DegreeName.Length > 0)
                                strBasic = strBasic + " | " + DegreeName.ToString();
                            if (strWorkPlace.Length > 0)
                                strBasic = strBasic + " | " + strWorkPlace.ToString();
                            if (strBasic.Length > 3)
                                strBasic = strBasic.Substring(3);

                            // Objective and appraisal come from En columns and use the same
                            // encode, <br>, &nbsp; order.
                            strWorkObject = Server.HtmlEncode(DR["EnWorkObject"].ToString());
                            strAppraise = Server.HtmlEncode(DR["EnAppraise"].ToString());
                            if (strAppraise.Length > 0)
                            {
                                strAppraise = strAppraise.Replace("\n", "<br>");
                                strAppraise = strAppraise.Replace(" ", "&nbsp;");
                            }

                            if (strWorkObject.Length > 0)
                            {
                                strWorkObject = strWorkObject.Replace("\n", "<br>");
                                strWorkObject = strWorkObject.Replace(" ", "&nbsp;");
                                strWorkObjectDiv = "<TR vAlign=top>";
                                strWorkObjectDiv = strWorkObjectDiv + "<TD style=PADDING-LEFT: 5px width=14%>Objective:</TD><TD>" + strWorkObject + "</TD>";
                                strWorkObjectDiv = strWorkObjectDiv + "</TR>";
                                strWorkObjectDiv = strWorkObjectDiv + "<TR>";
                                strWorkObjectDiv = strWorkObjectDiv + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                                strWorkObjectDiv = strWorkObjectDiv + "</TR>";
                            }

                            strSkillDesc = Server.HtmlEncode(DR["EnSkillDesc"].ToString());
                            if (strSkillDesc.Length > 0)
                            {
                                strSkillDesc = strSkillDesc.Replace("\n", "<br>");
                                strSkillDesc = strSkillDesc.Replace(" ", "&nbsp;");
                            }

                            // 联系方式
                            String strName;
                            String strWay;
                            // The contact slots reuse the shared Contact and ContactWay columns
                            // with '2' label lookups; each label is still followed by the
                            // full-width '：'.
                            strName = DR["Contact1"].ToString();
                            strWay = Server.HtmlEncode(DR["ContactWay1"].ToString());
                            // A row needs both a type and a non-empty value, as in the Chinese
                            // pass.
                            if (strName != System.DBNull.Value.ToString() && strWay.Length > 0)
                            {
                                String strConLabel = bll_Sys.System_Contactway_Read(strName, "2");
                                strContact1 = "<tr>";
                                strContact1 = strContact1 + "<td width=14% style=PADDING-LEFT:5px>" + strConLabel + "：</td>";
                                strContact1 = strContact1 + "<td width=86%>" + strWay + "</td>";
                                strContact1 = strContact1 + "</tr>";
                                strContact1 = strContact1 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            strName = DR["Contact2"].ToString();
                            strWay = Server.HtmlEncode(DR["ContactWay2"].ToString());
                            if (strName != System.DBNull.Value.ToString() && strWay.Length > 0)
                            {
                                String strConLabel = bll_Sys.System_Contactway_Read(strName, "2");
                                strContact2 = "<tr>";
                                strContact2 = strContact2 + "<td width=14% style=PADDING-LEFT:5px>" + strConLabel + "：</td>";
                                strContact2 = strContact2 + "<td width=86%>" + strWay + "</td>";
                                strContact2 = strContact2 + "</tr>";
                                strContact2 = strContact2 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            strName = DR["Contact3"].ToString();
                            strWay = Server.HtmlEncode(DR["ContactWay3"].ToString());
                            if (strName != System.DBNull.Value.ToString() && strWay.Length > 0)
                            {
                                String strConLabel = bll_Sys.System_Contactway_Read(strName, "2");
                                strContact3 = "<tr>";
                                strContact3 = strContact3 + "<td width=14% style=PADDING-LEFT:5px>" + strConLabel + "：</td>";
                                strContact3 = strContact3 + "<td width=86%>" + strWay + "</td>";
                                strContact3 = strContact3 + "</tr>";
                                strContact3 = strContact3 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // 个人主页
                            strHomePage = Server.HtmlEncode(DR["HomePage"].ToString());
                            // The home page link is built the same way as in the Chinese pass,
                            // with the English label 'Web Page:'.
                            if (strHomePage.Length > 0)
                            {
                                strHomePageDiv = strHomePageDiv + "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
                                strHomePageDiv = strHomePageDiv + "<td width=86%><a href=\"" + strHomePage + "\" target=_blank>" + strHomePage + "</a></td>";
                                strHomePageDiv = strHomePageDiv + "</tr>";
                                strHomePageDiv = strHomePageDiv + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // 邮政编码
                            strPostCode = Server.HtmlEncode(DR["PostCode"].ToString());
                            if (strPostCode.Trim().Length > 0)
                            {
                                strPostCodeDiv = strPostCodeDiv + "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
                                strPostCodeDiv = strPostCodeDiv + "<td width=86%>" + strPostCode.Trim().ToString() + "</td>";
                                strPostCodeDiv = strPostCodeDiv + "</tr>";
                                strPostCodeDiv = strPostCodeDiv + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // 通讯地址
                            strAddress = Server.HtmlEncode(DR["EnAddress"].ToString());
                            // The address comes from EnAddress rather than the shared Address
                            // column.
                            if (strAddress.Length > 0)
                            {
                                strAddressDiv = strAddressDiv + "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
                                strAddressDiv = strAddressDiv + "<td width=86%>" + strAddress + "</td>";
                                strAddressDiv = strAddressDiv + "</tr>";
                                strAddressDiv = strAddressDiv + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                            }

                            // Email
                            strEmail = "<a href=\"mailto:" + Server.HtmlEncode(DR["Email"].ToString()) + "\">" + Server.HtmlEncode(DR["Email"].ToString()) + "</a>";

                            // The English id uses the same '21000' prefix as the Chinese one.
                            myEltter = myEltter.Replace("{html_EnResumeid}", "21000" + resumeid);
                            myEltter = myEltter.Replace("{html_EnUpdateDate}", System.Convert.ToDateTime(DR["UpdateDate"].ToString()).ToShortDateString());
                            myEltter = myEltter.Replace("{html_EnResumeName}", Server.HtmlEncode(DR["ResumeName"].ToString()));
                            myEltter = myEltter.Replace("{html_EnResumeSign}", strBasic);
                            // Name and country come from En columns; sex, marriage and politics
                            // use the English helpers on the shared codes.
                            myEltter = myEltter.Replace("{html_EnRealName}", Server.HtmlEncode(DR["EnRealName"].ToString()));
                            myEltter = myEltter.Replace("{html_EnSex}", bll_Pub.Person_EnSex(DR["Sex"].ToString()));
                            myEltter = myEltter.Replace("{html_EnBirthDate}", Server.HtmlEncode(DR["BirthDate"].ToString()));
                            myEltter = myEltter.Replace("{html_EnMarriage}", bll_Pub.Person_EnMarriage(DR["Marriage"].ToString()));
                            myEltter = myEltter.Replace("{html_EnCountry}", Server.HtmlEncode(DR["EnCountry"].ToString()));
                            myEltter = myEltter.Replace("{html_EnNation}", bll_Sys.System_Nation_Read(DR["Nation"].ToString(), "2"));
                            // Stature again gets the fixed 'CM' suffix.
                            myEltter = myEltter.Replace("{html_EnStature}", Server.HtmlEncode(DR["Stature"].ToString()) + "CM");
                            myEltter = myEltter.Replace("{html_EnPolity}", bll_Pub.Person_EnPolity(DR["Polity"].ToString()));
                            myEltter = myEltter.Replace("{html_EnDegree}", DegreeName);
                            myEltter = myEltter.Replace("{html_EnGraduate}", strGraduate);
                            myEltter = myEltter.Replace("{html_EnHomePlace}", strHomePlace);
                            myEltter = myEltter.Replace("{html_EnWorkPlace}", strWorkPlace);
                            myEltter = myEltter.Replace("{html_EnPhoto}", strPhoto);
                            myEltter = myEltter.Replace("{html_EnCurrentTrade}", strEnCurrentTrade);
                            myEltter = myEltter.Replace("{html_EnCurrentJob}", bll_Sys.System_JobType_Read(DR["EnCurrentJobType"].ToString(), DR["EnCurrentJob"].ToString(), "2"));
                            myEltter = myEltter.Replace("{html_EnCurrentJobLevel}", bll_Pub.Person_EnCurrentJobLevel(DR["EnCurrentJobLevel"].ToString()));
                            myEltter = myEltter.Replace("{html_EnWorkYears}", strEnWorkYears);
                            myEltter = myEltter.Replace("{html_EnCurrentPay}", strCurrentPay);
                            myEltter = myEltter.Replace("{html_EnAbroad}", bll_Pub.Person_EnAbroad(DR["EnAbroad"].ToString()));
                            myEltter = myEltter.Replace("{html_EnWishJobProperty}", bll_Pub.Public_EnJobProperty(DR["EnWishJobProperty"].ToString()));
                            myEltter = myEltter.Replace("{html_EnWishWorkPlace}", strWishWorkPlace);
                            myEltter = myEltter.Replace("{html_EnWishTrade}", strWishTrade);
                            myEltter = myEltter.Replace("{html_EnWishJob}", strWishJob);
                            myEltter = myEltter.Replace("{html_EnWishPay}", strWishPay);
                            myEltter = myEltter.Replace("{html_EnOnJobDate}", strOnJobDate);
                            myEltter = myEltter.Replace("{html_EnRequire}", strReqireDiv);
                            myEltter = myEltter.Replace("{html_EnAppraise}", strAppraise);
                            myEltter = myEltter.Replace("{html_EnWorkObject}", strWorkObjectDiv);
                            myEltter = myEltter.Replace("{html_EnSkillDesc}", strSkillDesc);
                            myEltter = myEltter.Replace("{html_EnContact1}", strContact1);
                            myEltter = myEltter.Replace("{html_EnContact2}", strContact2);
                            myEltter = myEltter.Replace("{html_EnContact3}", strContact3);
                            myEltter = myEltter.Replace("{html_EnEmail}", strEmail);
                            myEltter = myEltter.Replace("{html_EnHomePage}", strHomePageDiv);
                            myEltter = myEltter.Replace("{html_EnPostCode}", strPostCodeDiv);
                            myEltter = myEltter.Replace("{html_EnAddress}", strAddressDiv);


                        }
                        // Closed whether or not a row was read.
                        DR.Close();
                    }
                    else
                        myEltter = myEltter.Replace("{html_EnResume}", "style='display:none'");

                    // Adds ' - 来自' (from) and the site name from the mail settings to the subject.
                    strSubject = strSubject + " - 来自" + strWebName;

                    if (bodyLetter != "")
                        bodyLetter = bodyLetter.Replace("{html_BackColor}", tplBorder);

                    // The letter is inserted before the colour placeholders so that the
                    // {html_Border} inside it is filled on the following lines; if the letter box
                    // was unchecked, an empty string is inserted.
                    myEltter = myEltter.Replace("{html_Letter}", bodyLetter);
                    // Colour and site placeholders are replaced last because they can appear
                    // anywhere in the template and in the letter block already spliced in.
                    myEltter = myEltter.Replace("{html_BackColor}", tplBackColor);
                    myEltter = myEltter.Replace("{html_Border}", tplBorder);
                    myEltter = myEltter.Replace("{html_ModlueColor}", tplModlueColor);
                    myEltter = myEltter.Replace("{html_ModlueFontColor}", tplModlueFontColor);
                    myEltter = myEltter.Replace("{html_WebUrl}", strWebUrl);
                    myEltter = myEltter.Replace("{html_WebDomain}", strWebDomain);
                    myEltter = myEltter.Replace("{html_WebName}", strWebName);
                    // The logo URL is absolute under WebUrl, like the photo.
                    myEltter = myEltter.Replace("{html_ResumeLogo}", strWebUrl + "Images/Public/Logo_Resume.jpg");

                    // Sends the finished body as HTML, using the sender address, account, password
                    // and SMTP host from the mail settings.
                    String state = bll_Pub.SendMail(strMailto, strSubject, myEltter, strMailFrom, strMailUsername, strMailPassword, strMailSmtp, "html");
                    // Shows the alert, then reloads the page by its own path, which starts a fresh
                    // first-request load.
                    Response.Write("<script>alert('简历发送成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");

                    // The flags reader is closed only here because every section check above reads
                    // from it.
                    sqlDr.Close();

                }
                else
                {
                    // No matching flags row: redirects to the shared error page with a fixed code
                    // and a return path to the resume folder.
                    Response.Redirect("../Public/Error.aspx?Param=1001&PrevUrl=../Resume/");
                    Response.End();
                }
            }

        }
        #endregion


        #region 简历基础教育背景

        /// <summary>
        /// Builds the Chinese education section: one bordered table per record from
        /// Person_Browse_Educate_Read, each followed by a 5-pixel spacer table; it returns an empty
        /// string when there are no records.
        /// </summary>
        String Webpage_003(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;
            string DegreeName;
            string strCertID;
            string strCertName;
            string strSpecDesc;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Educate_Read(strPerid, Resid, "1");
            // Each record appends its own table, so the output keeps the order in which the reader
            // returns records.
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                strCertID = DR["SchoolPlace"].ToString();
                strCertName = DR["CertNo"].ToString();
                strSpecDesc = DR["SpecialtyDesc"].ToString();

                // The period text is 'BY年BM月 - ', followed by '至今' (to date) when EndYear is '0',
                // or by 'EY年EM月' otherwise.
                moreMonth = BeginYear + "年" + BeginMonth + "月 - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "至今";
                else
                    moreMonth = moreMonth + EndYear + "年" + EndMonth + "月";

                DegreeName = bll_Sys.System_Degree_Read(DR["Degree"].ToString(), "1");
                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>学校名称：</td><td colspan=3 bgcolor=#f3f3f3><b>" + Server.HtmlEncode(DR["SchoolName"].ToString()) + "</b> ( " + moreMonth + " )</td></tr>";
                strReg = strReg + "<tr bgcolor=#FFFFFF> ";
                strReg = strReg + "<td width=14%>专业名称：</td><td width=36%>" + Server.HtmlEncode(DR["Specialty"].ToString()) + "</td>";
                strReg = strReg + "<td width=14%>学历：</td><td>" + DegreeName + "</td>";
                strReg = strReg + "</tr>";

                // The second row appears when either SchoolPlace (held in strCertID) or CertNo
                // (held in strCertName) has text; both values are encoded.
                if (strCertID.Length > 0 || strCertName.Length > 0)
                {
                    strReg = strReg + "<tr bgcolor=#FFFFFF> ";
                    strReg = strReg + "<td width=14%>所 在 地：</td><td width=36%>" + Server.HtmlEncode(strCertID) + "</td>";
                    strReg = strReg + "<td width=14%>证书：</td><td>" + Server.HtmlEncode(strCertName) + "</td>";
                    strReg = strReg + "</tr>";
                }
                if (strSpecDesc.Length > 0)
                {
                    // Encoded before <br> is added so the tag stays markup; any '\r' before a '\n'
                    // stays in the text and is treated as whitespace.
                    strSpecDesc = Server.HtmlEncode(strSpecDesc).Replace("\n", "<br>");
                    strSpecDesc = strSpecDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>专业描述：</td><td colspan=3>" + strSpecDesc + "</td></tr>";
                }
                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            // The reader is closed after the loop; the returned string replaces
            // {html_EducateTable}.
            DR.Close();

            return strReg;
        }

        #endregion

        #region 简历基础工作经验
        /// <summary>
        /// Builds the Chinese work-experience section with one table per job: company and period,
        /// industry and company type, an optional size and location row, the job title, and an
        /// optional description and leaving reason.
        /// </summary>
        String Webpage_004(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;
            string furTrade;
            string furCompanyType;
            string WorkPlace;
            string CompanyEmployee;
            string JobDesc;
            string Leavereason;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Work_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                WorkPlace = DR["WorkPlace"].ToString();
                CompanyEmployee = DR["CompanyEmployee"].ToString();
                JobDesc = DR["JobDesc"].ToString();
                Leavereason = DR["Leavereason"].ToString();

                // Same period format as the education section, with '至今' for an EndYear of '0'.
                moreMonth = BeginYear + "年" + BeginMonth + "月 - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "至今";
                else
                    moreMonth = moreMonth + EndYear + "年" + EndMonth + "月";


                // Industry and company type are looked up only when present; a CompanyProperty of
                // '0' counts as unset.
                if (DR["CompanyTrade"].ToString() != System.DBNull.Value.ToString()) furTrade = bll_Sys.System_Trade_Read(DR["CompanyTrade"].ToString(), "1"); else furTrade = "";
                if (DR["CompanyProperty"].ToString() != System.DBNull.Value.ToString() && DR["CompanyProperty"].ToString() != "0") furCompanyType = bll_Pub.Company_Property(DR["CompanyProperty"].ToString()); else furCompanyType = "";

                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f5f5f5>";
                strReg = strReg + "<td width=14% bgcolor=#f3f3f3>公司名称：</td>";
                strReg = strReg + "<td colspan=3 bgcolor=#f3f3f3><b>" + Server.HtmlEncode(DR["CompanyName"].ToString()) + "</b> ( " + moreMonth + " )</td>";
                strReg = strReg + "</tr>";
                strReg = strReg + "<tr bgcolor=#FFFFFF>";
                strReg = strReg + "<td width=14%>所属行业：</td><td width=36%>" + furTrade + "</td>";
                strReg = strReg + "<td width=14%>公司性质：</td><td>" + furCompanyType + "</td>";
                strReg = strReg + "</tr>";
                // The size and location row needs a location or a non-zero employee code; when
                // only the location exists, Company_Employee still receives the empty or '0' code.
                if (WorkPlace.Length > 0 || (CompanyEmployee != System.DBNull.Value.ToString() && CompanyEmployee != "0"))
                {
                    strReg = strReg + "<tr bgcolor=#FFFFFF>";
                    strReg = strReg + "<td width=14%>公司规模：</td><td width=36%>" + bll_Pub.Company_Employee(CompanyEmployee) + "</td>";
                    strReg = strReg + "<td width=14%>工作地点：</td><td>" + Server.HtmlEncode(WorkPlace) + "</td>";
                    strReg = strReg + "</tr>";
                }

                strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>职位名称：</td><td colspan=3>" + Server.HtmlEncode(DR["JobName"].ToString()) + "</td></tr>";

                // The job description gets the encode, <br>, &nbsp; conversion.
                if (JobDesc.Length > 0)
                {
                    JobDesc = Server.HtmlEncode(JobDesc).Replace("\n", "<br>");
                    JobDesc = JobDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>工作描述：</td><td colspan=3>" + JobDesc + "</td></tr>";
                }

                // The leaving reason is encoded on a single line, without the <br> and &nbsp;
                // conversion used for the descriptions.
                if (Leavereason.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>离职原因：</td><td colspan=3>" + Server.HtmlEncode(Leavereason) + "</td></tr>";

                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }

        #endregion

        #region 简历基础语种

        /// <summary>
        /// Builds the Chinese language table: a header row, then one row per language with its name
        /// and mastery text from the lookups; the header alone is returned when there are no
        /// records.
        /// </summary>
        String Webpage_005(string strPerid, string Resid)
        {
            string strReg = "";
            strReg = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strReg = strReg + "<tr bgcolor=#f3f3f3><td width=80%>语种名称</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
            SqlDataReader DR;
            DR = bll_Res.Person_Language_List_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                // The language name comes from a code lookup with '1', and mastery from
                // Person_LanguageMastery.
                strReg = strReg + "<tr bgcolor=#FFFFFF><td width=80%>" + bll_Sys.System_Language_Read(DR["LanguageName"].ToString(), "1") + "</td>";
                strReg = strReg + "<td bgcolor=#FFFFFF>" + bll_Pub.Person_LanguageMastery(DR["Mastery"].ToString()) + "</td></tr>";
            }
            DR.Close();
            strReg = strReg + "</table>";

            return strReg;
        }

        #endregion

        #region 简历基础培训经历

        /// <summary>
        /// Builds the Chinese training section with one table per course: institution and period,
        /// course and certificate, and an optional encoded description.
        /// </summary>
        String Webpage_006(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;
            string TrainDesc;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Train_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                TrainDesc = DR["TrainDesc"].ToString();

                // Same period format as the other Chinese sections.
                moreMonth = BeginYear + "年" + BeginMonth + "月 - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "至今";
                else
                    moreMonth = moreMonth + EndYear + "年" + EndMonth + "月";
                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>培训机构：</td><td colspan=3 bgcolor=#f3f3f3><b>" + Server.HtmlEncode(DR["TrainName"].ToString()) + "</b> ( " + moreMonth + " )</td></tr>";
                strReg = strReg + "<tr bgcolor=#FFFFFF> ";
                strReg = strReg + "<td width=14%>课程名称：</td><td width=36%>" + Server.HtmlEncode(DR["LessonName"].ToString()) + "</td>";
                strReg = strReg + "<td width=14%>证书：</td><td>" + Server.HtmlEncode(DR["CertName"].ToString()) + "</td>";
                strReg = strReg + "</tr>";

                // The description row appears only when TrainDesc has text.
                if (TrainDesc.Length > 0)
                {
                    TrainDesc = Server.HtmlEncode(TrainDesc).Replace("\n", "<br>");
                    TrainDesc = TrainDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>课程描述：</td><td colspan=3>" + TrainDesc + "</td></tr>";
                }
                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }

        #endregion

        #region 简历基础IT技能

        /// <summary>
        /// Builds the Chinese IT-skill table: the skill name from its type and name codes, the
        /// months of use followed by '个月' (months), and mastery from the same helper the language
        /// table uses.
        /// </summary>
        String Webpage_007(string strPerid, string Resid)
        {
            string strReg = "";
            strReg = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strReg = strReg + "<tr bgcolor=#f3f3f3><td width=65%>技能名称</td><td width=15%>使用时间</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
            SqlDataReader DR;
            DR = bll_Res.Person_Browse_ItSkill_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                strReg = strReg + "<tr bgcolor=#FFFFFF>";
                // The skill name needs both SkillType and SkillName, passed as a pair to
                // System_ItSkill_Read.
                strReg = strReg + "<td>" + bll_Sys.System_ItSkill_Read(DR["SkillType"].ToString(), DR["SkillName"].ToString(), "1") + "</td>";
                strReg = strReg + "<td>" + DR["UseMonth"].ToString() + "个月</td>";
                strReg = strReg + "<td bgcolor=#FFFFFF>" + bll_Pub.Person_LanguageMastery(DR["Mastery"].ToString()) + "</td>";
                strReg = strReg + "</tr>";
            }
            DR.Close();
            strReg = strReg + "</table>";

            return strReg;
        }
        #endregion

        #region 简历基础项目经验

        /// <summary>
        /// Builds the Chinese project section: name and period in the first row, then software,
        /// hardware and tool rows each only when non-empty, then project and responsibility
        /// descriptions converted to &lt;br&gt; and &amp;nbsp; markup.
        /// </summary>
        String Webpage_008(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;

            string Software; // 软件环境
            string Hardware; // 硬件环境
            string ToolName; // 开发工具
            string ItemDesc; // 项目介绍
            string BurdenDesc; // 业绩描述

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Item_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                Software = DR["Software"].ToString();
                Hardware = DR["Hardware"].ToString();
                ToolName = DR["ToolName"].ToString();
                ItemDesc = DR["ItemDesc"].ToString();
                BurdenDesc = DR["BurdenDesc"].ToString();

                moreMonth = BeginYear + "年" + BeginMonth + "月 - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "至今";
                else
                    moreMonth = moreMonth + EndYear + "年" + EndMonth + "月";

                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f3f3f3><td>项目名称：</td><td width=86%><b>" + Server.HtmlEncode(DR["ItemName"].ToString()) + "</b> ( " + moreMonth + " )</td></tr>";
                // Each environment row is added only when its text is non-empty, and its value is
                // encoded.
                if (Software.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>软件环境：</td><td width=86%>" + Server.HtmlEncode(Software) + "</td></tr>";
                if (Hardware.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>硬件环境：</td><td>" + Server.HtmlEncode(Hardware) + "</td></tr>";
                if (ToolName.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>开发工具：</td><td>" + Server.HtmlEncode(ToolName) + "</td></tr>";

                // Both descriptions use the encode, <br>, &nbsp; order.
                if (ItemDesc.Length > 0)
                {
                    ItemDesc = Server.HtmlEncode(ItemDesc).Replace("\n", "<br>");
                    ItemDesc = ItemDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>项目描述：</td><td>" + ItemDesc + "</td></tr>";
                }
                if (BurdenDesc.Length > 0)
                {
                    BurdenDesc = Server.HtmlEncode(BurdenDesc).Replace("\n", "<br>");
                    BurdenDesc = BurdenDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>责任描述：</td><td>" + BurdenDesc + "</td></tr>";
                }
                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }
        #endregion

        #region 简历基础资格证书
        /// <summary>
        /// Builds the Chinese certificate table: a typed CertName is used and encoded when present,
        /// otherwise the name is looked up from CertType and CertSub; the date is 'Y年M月' and the
        /// grade is encoded.
        /// </summary>
        String Webpage_009(string strPerid, string Resid)
        {
            string strReg = "";
            strReg = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strReg = strReg + "<tr bgcolor=#f3f3f3>";
            strReg = strReg + "<td width=65%>技能名称</td><td width=15%>获得时间</td><td bgcolor=#f3f3f3>成绩</td>";
            strReg = strReg + "</tr>";
            string ObtainYear, ObtainMonth, mobYear, modCertType, modCertSub, CertName;
            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Certificate_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                ObtainYear = DR["ObtainYear"].ToString();
                ObtainMonth = DR["ObtainMonth"].ToString();
                modCertType = DR["CertType"].ToString();
                modCertSub = DR["CertSub"].ToString();

                mobYear = ObtainYear + "年" + ObtainMonth + "月";

                // A non-empty typed name takes priority over the code lookup.
                if (DR["CertName"].ToString().Length > 0)
                    CertName = Server.HtmlEncode(DR["CertName"].ToString());
                else
                    CertName = bll_Sys.System_Certificate_Read(modCertType, modCertSub, "1");

                strReg = strReg + "<tr bgcolor=#FFFFFF>";
                strReg = strReg + "<td width=65%>" + CertName + "</td>";
                strReg = strReg + "<td width=15%>" + mobYear + "</td>";
                strReg = strReg + "<td>" + Server.HtmlEncode(DR["Grade"].ToString()) + "</td>";

                strReg = strReg + "</tr>";
            }
            DR.Close();
            strReg = strReg + "</table>";

            return strReg;
        }
        #endregion

        #region 简历基础附加信息
        /// <summary>
        /// Builds the Chinese additional-information rows: topic text from Person_AddonsTopic and
        /// the encoded description, each in its own two-cell table with a divider row.
        /// </summary>
        String Webpage_010(string strPerid, string Resid)
        {
            string strReg = "";
            string strTopic;
            string strTopDesc;
            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Addons_Read(strPerid, Resid, "1");
            while (DR.Read())
            {
                strTopDesc = Server.HtmlEncode(DR["AddonsDesc"].ToString());
                strTopic = bll_Pub.Person_AddonsTopic(DR["Topic"].ToString());
                // Only a non-empty description gets the <br> and &nbsp; conversion; the topic row
                // is written even when the description is empty.
                if (strTopDesc.Length > 0)
                {
                    strTopDesc = strTopDesc.Replace("\n", "<br>");
                    strTopDesc = strTopDesc.Replace(" ", "&nbsp;");
                }

                strReg = strReg + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
                strReg = strReg + "<TR valign=top>";
                strReg = strReg + "<TD style=PADDING-LEFT: 5px width=14%>" + strTopic + "：</TD>";
                strReg = strReg + "<TD>" + strTopDesc + "</TD>";
                strReg = strReg + "</TR>";
                strReg = strReg + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                strReg = strReg + "</TABLE>";
            }
            DR.Close();

            return strReg;
        }
        #endregion





        #region 简历扩展教育背景

        /// <summary>
        /// English counterpart of Webpage_003, with the same rows and conditions, English labels,
        /// '2' lookups, and dates as 'Y/M'.
        /// </summary>
        String Webpage_013(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;
            string DegreeName;
            string strCertID;
            string strCertName;
            string strSpecDesc;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Educate_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                strCertID = DR["SchoolPlace"].ToString();
                strCertName = DR["CertNo"].ToString();
                strSpecDesc = DR["SpecialtyDesc"].ToString();

                // The period becomes 'BY/BM - Present' when EndYear is '0', and 'BY/BM - EY/EM'
                // otherwise.
                moreMonth = BeginYear + "/" + BeginMonth + " - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "Present";
                else
                    moreMonth = moreMonth + EndYear + "/" + EndMonth;

                DegreeName = bll_Sys.System_Degree_Read(DR["Degree"].ToString(), "2");
                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>School:</td><td colspan=3 bgcolor=#f3f3f3><b>" + Server.HtmlEncode(DR["SchoolName"].ToString()) + "</b> ( " + moreMonth + " )</td></tr>";
                strReg = strReg + "<tr bgcolor=#FFFFFF> ";
                strReg = strReg + "<td width=14%>Ma:</td><td width=36%>" + Server.HtmlEncode(DR["Specialty"].ToString()) + "</td>";
                strReg = strReg + "<td width=14%>Degree:</td><td>" + DegreeName + "</td>";
                strReg = strReg + "</tr>";

                // Same condition as in Chinese: SchoolPlace or CertNo must have text.
                if (strCertID.Length > 0 || strCertName.Length > 0)
                {
                    strReg = strReg + "<tr bgcolor=#FFFFFF> ";
                    strReg = strReg + "<td width=14%>City:</td><td width=36%>" + Server.HtmlEncode(strCertID) + "</td>";
                    strReg = strReg + "<td width=14%>Certificate:</td><td>" + Server.HtmlEncode(strCertName) + "</td>";
                    strReg = strReg + "</tr>";
                }
                if (strSpecDesc.Length > 0)
                {
                    strSpecDesc = Server.HtmlEncode(strSpecDesc).Replace("\n", "<br>");
                    strSpecDesc = strSpecDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + strSpecDesc + "</td></tr>";
                }
                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }

        #endregion

        #region 简历扩展工作经验
        /// <summary>
        /// English counterpart of Webpage_004, using Company_EnProperty, Company_EnEmployee, '2'
        /// lookups and 'Y/M' dates.
        /// </summary>
        String Webpage_014(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;
            string furTrade;
            string furCompanyType;
            string WorkPlace;
            string CompanyEmployee;
            string JobDesc;
            string Leavereason;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Work_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                WorkPlace = DR["WorkPlace"].ToString();
                CompanyEmployee = DR["CompanyEmployee"].ToString();
                JobDesc = DR["JobDesc"].ToString();
                Leavereason = DR["Leavereason"].ToString();

                moreMonth = BeginYear + "/" + BeginMonth + " - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "Present";
                else
                    moreMonth = moreMonth + EndYear + "/" + EndMonth;

                // A CompanyProperty of '0' or null again leaves the company type empty.
                if (DR["CompanyTrade"].ToString() != System.DBNull.Value.ToString()) furTrade = bll_Sys.System_Trade_Read(DR["CompanyTrade"].ToString(), "2"); else furTrade = "";
                if (DR["CompanyProperty"].ToString() != System.DBNull.Value.ToString() && DR["CompanyProperty"].ToString() != "0") furCompanyType = bll_Pub.Company_EnProperty(DR["CompanyProperty"].ToString()); else furCompanyType = "";

                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f5f5f5>";
                strReg = strReg + "<td width=14% bgcolor=#f3f3f3>Company:</td>";
                strReg = strReg + "<td colspan=3 bgcolor=#f3f3f3><b>" + Server.HtmlEncode(DR["CompanyName"].ToString()) + "</b> ( " + moreMonth + " )</td>";
                strReg = strReg + "</tr>";
                strReg = strReg + "<tr bgcolor=#FFFFFF>";
                strReg = strReg + "<td width=14%>Industry:</td><td width=36%>" + furTrade + "</td>";
                strReg = strReg + "<td width=14%>Company Type:</td><td>" + furCompanyType + "</td>";
                strReg = strReg + "</tr>";
                // Same size and location condition as in the Chinese section.
                if (WorkPlace.Length > 0 || (CompanyEmployee != System.DBNull.Value.ToString() && CompanyEmployee != "0"))
                {
                    strReg = strReg + "<tr bgcolor=#FFFFFF>";
                    strReg = strReg + "<td width=14%>Company Size:</td><td width=36%>" + bll_Pub.Company_EnEmployee(CompanyEmployee) + "</td>";
                    strReg = strReg + "<td width=14%>Location:</td><td>" + Server.HtmlEncode(WorkPlace) + "</td>";
                    strReg = strReg + "</tr>";
                }

                strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Job Title:</td><td colspan=3>" + Server.HtmlEncode(DR["JobName"].ToString()) + "</td></tr>";

                if (JobDesc.Length > 0)
                {
                    JobDesc = Server.HtmlEncode(JobDesc).Replace("\n", "<br>");
                    JobDesc = JobDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + JobDesc + "</td></tr>";
                }

                // As in Chinese, the leaving reason is encoded without line-break conversion.
                if (Leavereason.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Reason for Quit:</td><td colspan=3>" + Server.HtmlEncode(Leavereason) + "</td></tr>";

                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }

        #endregion

        #region 简历扩展语种

        /// <summary>
        /// English language table, built like Webpage_005 with '2' lookups and
        /// Person_EnLanguageMastery; the header is returned even when there are no records.
        /// </summary>
        String Webpage_015(string strPerid, string Resid)
        {
            string strReg = "";
            strReg = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strReg = strReg + "<tr bgcolor=#f3f3f3><td width=80%>Language</td><td bgcolor=#f3f3f3>Level</td></tr>";
            SqlDataReader DR;
            DR = bll_Res.Person_Language_List_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                strReg = strReg + "<tr bgcolor=#FFFFFF><td width=80%>" + bll_Sys.System_Language_Read(DR["LanguageName"].ToString(), "2") + "</td>";
                strReg = strReg + "<td bgcolor=#FFFFFF>" + bll_Pub.Person_EnLanguageMastery(DR["Mastery"].ToString()) + "</td></tr>";
            }
            DR.Close();
            strReg = strReg + "</table>";

            return strReg;
        }

        #endregion

        #region 简历扩展培训经历

        /// <summary>
        /// English training section, built like Webpage_006 with English labels and 'Y/M' dates.
        /// </summary>
        String Webpage_016(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;
            string TrainDesc;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Train_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                TrainDesc = DR["TrainDesc"].ToString();

                moreMonth = BeginYear + "/" + BeginMonth + " - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "Present";
                else
                    moreMonth = moreMonth + EndYear + "/" + EndMonth;
                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>Institution:</td><td colspan=3 bgcolor=#f3f3f3><b>" + Server.HtmlEncode(DR["TrainName"].ToString()) + "</b> ( " + moreMonth + " )</td></tr>";
                strReg = strReg + "<tr bgcolor=#FFFFFF> ";
                strReg = strReg + "<td width=14%>Course:</td><td width=36%>" + Server.HtmlEncode(DR["LessonName"].ToString()) + "</td>";
                strReg = strReg + "<td width=14%>Certification:</td><td>" + Server.HtmlEncode(DR["CertName"].ToString()) + "</td>";
                strReg = strReg + "</tr>";

                // The description row is added only when TrainDesc has text.
                if (TrainDesc.Length > 0)
                {
                    TrainDesc = Server.HtmlEncode(TrainDesc).Replace("\n", "<br>");
                    TrainDesc = TrainDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + TrainDesc + "</td></tr>";
                }
                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }

        #endregion

        #region 简历扩展IT技能

        /// <summary>
        /// English IT-skill table, built like Webpage_007, with ' Months' after the usage count and
        /// English mastery text.
        /// </summary>
        String Webpage_017(string strPerid, string Resid)
        {
            string strReg = "";
            strReg = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strReg = strReg + "<tr bgcolor=#f3f3f3><td width=65%>Skill</td><td width=15%>Experience</td><td bgcolor=#f3f3f3>Level</td></tr>";
            SqlDataReader DR;
            DR = bll_Res.Person_Browse_ItSkill_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                strReg = strReg + "<tr bgcolor=#FFFFFF>";
                strReg = strReg + "<td>" + bll_Sys.System_ItSkill_Read(DR["SkillType"].ToString(), DR["SkillName"].ToString(), "2") + "</td>";
                strReg = strReg + "<td>" + DR["UseMonth"].ToString() + " Months</td>";
                strReg = strReg + "<td bgcolor=#FFFFFF>" + bll_Pub.Person_EnLanguageMastery(DR["Mastery"].ToString()) + "</td>";
                strReg = strReg + "</tr>";
            }
            DR.Close();
            strReg = strReg + "</table>";

            return strReg;
        }
        #endregion

        #region 简历扩展项目经验

        /// <summary>
        /// English project section, built like Webpage_008, with the same optional rows and English
        /// labels.
        /// </summary>
        String Webpage_018(string strPerid, string Resid)
        {
            string strReg = "";
            string BeginYear;
            string BeginMonth;
            string EndYear;
            string EndMonth;
            string moreMonth;

            string Software; // 软件环境
            string Hardware; // 硬件环境
            string ToolName; // 开发工具
            string ItemDesc; // 项目介绍
            string BurdenDesc; // 业绩描述

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Item_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                BeginYear = DR["BeginYear"].ToString();
                BeginMonth = DR["BeginMonth"].ToString();
                EndYear = DR["EndYear"].ToString();
                EndMonth = DR["EndMonth"].ToString();
                Software = DR["Software"].ToString();
                Hardware = DR["Hardware"].ToString();
                ToolName = DR["ToolName"].ToString();
                ItemDesc = DR["ItemDesc"].ToString();
                BurdenDesc = DR["BurdenDesc"].ToString();

                moreMonth = BeginYear + "/" + BeginMonth + " - ";
                if (EndYear == "0")
                    moreMonth = moreMonth + "Present";
                else
                    moreMonth = moreMonth + EndYear + "/" + EndMonth;

                strReg = strReg + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                strReg = strReg + "<tr bgcolor=#f3f3f3><td>Project Name:</td><td width=86%><b>" + Server.HtmlEncode(DR["ItemName"].ToString()) + "</b> ( " + moreMonth + " )</td></tr>";
                if (Software.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Software:</td><td width=86%>" + Server.HtmlEncode(Software) + "</td></tr>";
                if (Hardware.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Hardware:</td><td>" + Server.HtmlEncode(Hardware) + "</td></tr>";
                if (ToolName.Length > 0)
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Tools:</td><td>" + Server.HtmlEncode(ToolName) + "</td></tr>";

                // Both descriptions use the encode, <br>, &nbsp; order.
                if (ItemDesc.Length > 0)
                {
                    ItemDesc = Server.HtmlEncode(ItemDesc).Replace("\n", "<br>");
                    ItemDesc = ItemDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td>" + ItemDesc + "</td></tr>";
                }
                if (BurdenDesc.Length > 0)
                {
                    BurdenDesc = Server.HtmlEncode(BurdenDesc).Replace("\n", "<br>");
                    BurdenDesc = BurdenDesc.Replace(" ", "&nbsp;");
                    strReg = strReg + "<tr bgcolor=#FFFFFF><td width=14%>Responsibility:</td><td>" + BurdenDesc + "</td></tr>";
                }
                strReg = strReg + "</table>";
                strReg = strReg + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                strReg = strReg + "<TR><TD height=5></TD></TR>";
                strReg = strReg + "</table>";
            }
            DR.Close();

            return strReg;
        }
        #endregion

        #region 简历扩展资格证书
        /// <summary>
        /// English certificate table, built like Webpage_009, with 'Y/M' dates and '2' lookups for
        /// untyped names.
        /// </summary>
        String Webpage_019(string strPerid, string Resid)
        {
            string strReg = "";
            strReg = "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            strReg = strReg + "<tr bgcolor=#f3f3f3>";
            strReg = strReg + "<td width=65%>Certification</td><td width=15%>Date Obtained</td><td bgcolor=#f3f3f3>Score</td>";
            strReg = strReg + "</tr>";
            string ObtainYear, ObtainMonth, mobYear, modCertType, modCertSub, CertName;

            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Certificate_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                ObtainYear = DR["ObtainYear"].ToString();
                ObtainMonth = DR["ObtainMonth"].ToString();
                modCertType = DR["CertType"].ToString();
                modCertSub = DR["CertSub"].ToString();

                mobYear = ObtainYear + "/" + ObtainMonth;

                // A typed certificate name again takes priority over the code lookup.
                if (DR["CertName"].ToString().Length > 0)
                    CertName = Server.HtmlEncode(DR["CertName"].ToString());
                else
                    CertName = bll_Sys.System_Certificate_Read(modCertType, modCertSub, "2");

                strReg = strReg + "<tr bgcolor=#FFFFFF>";
                strReg = strReg + "<td width=65%>" + CertName + "</td>";
                strReg = strReg + "<td width=15%>" + mobYear + "</td>";
                strReg = strReg + "<td>" + Server.HtmlEncode(DR["Grade"].ToString()) + "</td>";

                strReg = strReg + "</tr>";
            }
            DR.Close();
            strReg = strReg + "</table>";

            return strReg;
        }
        #endregion

        #region 简历扩展附加信息
        /// <summary>
        /// English additional-information rows, built like Webpage_010, with topic text from
        /// Person_EnAddonsTopic.
        /// </summary>
        String Webpage_020(string strPerid, string Resid)
        {
            string strReg = "";
            string strTopic;
            string strTopDesc;
            SqlDataReader DR;
            DR = bll_Res.Person_Browse_Addons_Read(strPerid, Resid, "2");
            while (DR.Read())
            {
                strTopDesc = Server.HtmlEncode(DR["AddonsDesc"].ToString());
                strTopic = bll_Pub.Person_EnAddonsTopic(DR["Topic"].ToString());
                // Only a non-empty description gets the <br> and &nbsp; conversion.
                if (strTopDesc.Length > 0)
                {
                    strTopDesc = strTopDesc.Replace("\n", "<br>");
                    strTopDesc = strTopDesc.Replace(" ", "&nbsp;");
                }

                strReg = strReg + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
                strReg = strReg + "<TR valign=top>";
                strReg = strReg + "<TD style=PADDING-LEFT: 5px width=14%>" + strTopic + "：</TD>";
                strReg = strReg + "<TD>" + strTopDesc + "</TD>";
                strReg = strReg + "</TR>";
                strReg = strReg + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                strReg = strReg + "</TABLE>";
            }
            // The reader is closed after the loop; the string replaces {html_EnAddonsTable}.
            DR.Close();

            return strReg;
        }
        #endregion

    }
}
