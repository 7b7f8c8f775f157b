/*
 * Runs the job application page. On first load it checks the login session and the site status,
 * then binds the requested jobs, the user's resumes and saved cover letters, wiring their browser
 * behavior through script calls. On the apply postback the click handler reads the ticked jobs and
 * the chosen resume, then for each job writes or refreshes the company-side and person-side
 * records. Only a first application, or a repeat after 24 hours, raises the job's send count and
 * can trigger the HTML resume mail to the company and the auto-reply. The REBT_ helpers render
 * resume sections with "1" for Chinese data and "2" for English.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;
///职位申请
namespace DranoVio.Resume
{
    /// <summary>
    /// Page class whose state lives in the control fields and helper objects below; between
    /// requests only the session values and what the controls restore on postback carry over, since
    /// all binding happens on the first load.
    /// </summary>
    public class Res_ToApply : System.Web.UI.Page
    {
        /// <summary>
        /// Site name taken from the WebName setting by WebState on first load. It stays null when
        /// the settings reader comes back null, and it is not set on postbacks because WebState
        /// runs only when the request is not a postback.
        /// </summary>
        public String pub_WebName;

        //*** 控件声明 Start ***//
        protected Button btn_Apply;
        /// <summary>
        /// Cover letter chooser, filled by LetterList_Bind with the letter name as text and its Mid
        /// as value. It is disabled on first load, and its onchange attribute calls ChangeLetter
        /// with a number worked out in LetterList_Bind.
        /// </summary>
        protected DropDownList ddl_Letter;
        /// <summary>
        /// Serves as a holder for hidden inputs rather than visible text: LetterList_Bind appends
        /// one hidden input per letter, named Hidden plus the letter's Mid, whose value is the
        /// letter's description.
        /// </summary>
        protected Label lbl_LetterDesc;
        /// <summary>
        /// Decides in btn_Apply_Click whether a cover letter table is built from txt_Letter and
        /// stored as LetterDesc. Its onclick attribute, added on first load, calls LetterChanged in
        /// the page script.
        /// </summary>
        protected CheckBox chk_Letter;
        /// <summary>
        /// Free text of the cover letter. It goes unchanged into the letter table of the company
        /// mail and, after ReplaceRichString, into each application record.
        /// </summary>
        protected TextBox txt_Letter;
        /// <summary>
        /// Requested jobs bound from the Jobid query value. Each row must contain a chk_Jobid
        /// checkbox, and DataKeys must hold the job id of that row, because btn_Apply_Click reads
        /// both back by position.
        /// </summary>
        protected DataList lit_JobList;
        /// <summary>
        /// The signed-in user's resumes. Each row must contain rbn_Resid, chk_CnResume,
        /// chk_EnResume, two panels and two level labels, which are found by ID in
        /// ResumeList_ItemDataBound and btn_Apply_Click, and DataKeys must hold the resume id.
        /// </summary>
        protected DataList lit_ResumeList;
        //*** 控件声明 End ***//

        //*** 组件声明 Start ***//
        Publics myPub = new Publics();
        /// <summary>
        /// Runs SQL text built on this page. Results from ReaderRow are read without calling Read,
        /// so they are used as already positioned on a row, and a null result is treated as no
        /// matching row.
        /// </summary>
        Database myData = new Database();
        /// <summary>
        /// Lookup helper that turns stored codes (places, trades, degrees, job types, nations,
        /// contact types and more) into display text. Chinese sections pass "1" as the last
        /// argument and English sections pass "2".
        /// </summary>
        Systems mySystem = new Systems();
        /// <summary>
        /// Reads the resume list and each resume section. The section readers take the same "1" or
        /// "2" argument as the lookups, and this helper also adds a new person-side application
        /// record.
        /// </summary>
        ResumeDB myResumeDB = new ResumeDB();
        /// <summary>
        /// Used only by LetterList_Bind to read the user's saved cover letters.
        /// </summary>
        LetterDB myLetterDB = new LetterDB();
        /// <summary>
        /// Used only in the auto-reply step, to read the applicant's email address and real name.
        /// </summary>
        PersonDB myPersonDB = new PersonDB();
        /// <summary>
        /// Used only to add a company-side acceptance record when no earlier one exists for the
        /// same job, person and resume.
        /// </summary>
        CompanyDB myCompanyDB = new CompanyDB();
        //*** 组件声明 End ***//

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so that Page_Load is attached to Load before the base
            // initialization goes on.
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

        //*** 页面载入 Start ***//
        private void Page_Load(object sender, System.EventArgs e)
        {
            // All checks and binding run only on first load. On the apply postback the lists keep
            // the items and DataKeys restored from the earlier render, and btn_Apply_Click reads
            // those back, so re-binding here would reset the user's choices.
            if (!this.Page.IsPostBack)
            {
                //页面参数验证
                Page_Validate();

                //网站状态
                WebState();

                //求职信控件的状态控制
                chk_Letter.Attributes.Add("onclick", "LetterChanged();");
                // Both letter inputs start disabled on the server side; the onclick hook added
                // just above calls LetterChanged in the browser.
                txt_Letter.Enabled = false;
                ddl_Letter.Enabled = false;

                //职位列表
                JobList_Bind();

                //简历列表
                ResumeList_Bind();

                //求职信列表
                LetterList_Bind();
            }
        }
        //*** 页面载入 End ***//

        #region 页面参数验证
        private void Page_Validate()
        {
            // Jobid is read only to rebuild the login redirect, so the Prevurl value carries the
            // current page path plus the same Jobid. When Jobid is absent the address ends in
            // "?Jobid=" with no value. Response.Redirect ends the request, so nothing after it
            // runs for a user without both session values.
            String Jobid = "";
            if(Request.Params["Jobid"]!=null)
                Jobid = myPub.ReplaceString(Request.Params["Jobid"].ToString());

            //判断用户是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + Jobid);
        }
        #endregion

        #region 网站状态
        /// <summary>
        /// Stops the page when the site is switched off. If WebState reads "False", the stored
        /// closing message is written and Response.End ends the request, so none of the binding in
        /// Page_Load runs. Otherwise it only captures the site name. A null reader skips both steps
        /// and the site is treated as open.
        /// </summary>
        private void WebState()
        {
            int sysid = 0;
            Systems mySystem = new Systems();
            // The settings row is requested with id "0". The reader is used without calling Read,
            // so it is taken to be already on its row.
            SqlDataReader myReader = mySystem.System_Parameter_Title(sysid.ToString());
            if (myReader != null)
            {
                // The test compares against the text "False", so the string form of the flag
                // decides; any other value, an empty one included, leaves the site open.
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    // The reader is closed before Response.End, because End stops the request and
                    // the Close further down would never run.
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                myReader.Close();
            }
        }
        #endregion

        #region 职位列表
        /// <summary>
        /// Builds a SQL filter from the comma-separated Jobid value and binds the matching active
        /// jobs. A missing or empty Jobid instead writes an alert and a window.close script, leaves
        /// the list unbound and lets the page go on rendering.
        /// </summary>
        public void JobList_Bind()
        {
            int success = 1;
            String strSql;
            String Jobid = "";
            if (Request.Params["Jobid"] != null)
            {
                if (Request.Params["Jobid"].ToString() != "")
                    Jobid = myPub.ReplaceString(Request.Params["Jobid"].ToString());
                else
                    success = 0;
            }
            else
                success = 0;

            if (success == 0)
            {
                Response.Write("<script>alert('请选择职位！');window.close();</script>");
            }
            else
            {
                // Example: Jobid "12,abc,15" gives (j.Jobid=12 or j.Jobid=15), and "abc,7" gives
                // (j.Jobid=0 or j.Jobid=7). The first entry is set to 0 rather than dropped
                // because the opening "j.Jobid=" term must always have a value. Later entries that
                // are not numeric are skipped.
                String[] A_strJobid = Jobid.Split(',');
                if (!myPub.IsNumeric(A_strJobid[0].ToString()))
                    A_strJobid[0] = "0";

                strSql = "Select c.Comid,c.CompanyName,j.Jobid,j.JobName,j.WorkPlace,j.CreateDate ";
                strSql = strSql + "From [bst_Company_Job] As j Inner Join [bst_Company_Account] As c On j.Comid=c.Comid ";
                // Only jobs with JobFlag 1 whose age in days is within ValidityDays are listed.
                // Example: a job created 10 days ago gives DateDiff 10, so it shows with
                // ValidityDays 30 and is left out with ValidityDays 7.
                strSql = strSql + "Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays ";
                // The first id opens a bracket that the OR terms from the loop join, so one query
                // covers every requested id.
                strSql = strSql + " And (j.Jobid=" + A_strJobid[0].ToString();
                for (int i = 1; i < A_strJobid.Length; i++)
                {
                    if (myPub.IsNumeric(A_strJobid[i].ToString()))
                        strSql = strSql + " or j.Jobid=" + A_strJobid[i].ToString();
                }
                // The closing bracket groups the OR terms, so the JobFlag and validity tests apply
                // to every listed id and not just the last one. The newest updated jobs come
                // first.
                strSql = strSql + ") Order By j.UpdateDate Desc";

                // The DataView is disposed right after DataBind, because binding has already
                // created the list items from it.
                DataView myDataView = myData.ReaderDataView(strSql);
                lit_JobList.DataSource = myDataView;
                lit_JobList.DataBind();
                myDataView.Dispose();
            }
        }
        #endregion

        #region 职位列表绑定
        /// <summary>
        /// Replaces the WorkPlace column (position 4 of the JobList_Bind select: Comid,
        /// CompanyName, Jobid, JobName, WorkPlace) with readable place names. Header, footer and
        /// separator rows are skipped because they carry no data row.
        /// </summary>
        protected void JobList_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_WorkPlace	=	(Label)e.Item.FindControl("lbl_WorkPlace");	

                // DBNull.Value.ToString() is the empty string, so this test and the "" test both
                // mean the column holds no text.
                String str_WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                if (str_WorkPlace != DBNull.Value.ToString() && str_WorkPlace != "")
                {
                    // WorkPlace holds area-city pairs, each followed by '|'. Example: "10-3|11-5|"
                    // splits into "10-3", "11-5" and a trailing empty piece that Length - 1 leaves
                    // out, and each pair is split on '-' into area and city for the lookup. A
                    // value without the trailing '|' loses its last pair.
                    String[] A_strWorkPlace = str_WorkPlace.Split('|');
                    for (int i = 0; i < A_strWorkPlace.Length - 1; i++)
                    {
                        String[] A_str = A_strWorkPlace[i].Split('-');
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text + ";" + mySystem.System_Place_Read(A_str[0], A_str[1], "1");
                    }
                    // Every name was added with a leading ';', so the first character is dropped:
                    // ";A;B" becomes "A;B". The check keeps Substring off an empty label when no
                    // pair was processed.
                    if(lbl_WorkPlace.Text.ToString()!="") 
                        lbl_WorkPlace.Text = lbl_WorkPlace.Text.ToString().Substring(1);
                }
            }
        }
        #endregion

        #region 简历列表
        /// <summary>
        /// Binds the user's resumes from Person_Resume_ApplyList. The session check repeats the one
        /// in Page_Validate, and because Redirect ends the request, the Session reads below only
        /// run for a signed-in user.
        /// </summary>
        public void ResumeList_Bind()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            String Perid = Session["Perid"].ToString();
            String Username = Session["perUsername"].ToString();

            // The DataView is disposed once DataBind has built the rows; ResumeList_ItemDataBound
            // runs during that DataBind, while the data is still there.
            DataView myDataView = myResumeDB.Person_Resume_ApplyList(Perid, Username);
            lit_ResumeList.DataSource = myDataView;
            lit_ResumeList.DataBind();
            myDataView.Dispose();
        }
        #endregion

        #region 简历列表绑定
        /// <summary>
        /// Sets up each resume row. It shows the Chinese and English panels for the versions that
        /// exist, marks a version whose two completeness values are not both "1" with a label
        /// meaning incomplete, and enables the radio button only when at least one version is
        /// complete. The radio's onclick and the startup scripts pass the row number and the
        /// choosable languages to the page script.
        /// </summary>
        protected void ResumeList_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                RadioButton rbn_Resid = (RadioButton)e.Item.FindControl("rbn_Resid");

                Panel pan_CnResume = (Panel)e.Item.FindControl("pan_CnResume");
                Panel pan_EnResume = (Panel)e.Item.FindControl("pan_EnResume");
                CheckBox chk_CnResume = (CheckBox)e.Item.FindControl("chk_CnResume");
                CheckBox chk_EnResume = (CheckBox)e.Item.FindControl("chk_EnResume");
                Label lbl_CnLevel = (Label)e.Item.FindControl("lbl_CnLevel");
                Label lbl_EnLevel = (Label)e.Item.FindControl("lbl_EnLevel");

                // Values are read by position from ItemArray, so this code depends on the column
                // order of Person_Resume_ApplyList: position 0 feeds str_Resid, 7 str_Flag, 8 to
                // 10 the Cn values, 11 str_ResumeLanguage, 12 to 14 the En values and 15
                // str_Browse.
                String str_Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                String str_Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                String str_CnFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                String str_CnResumeCom = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                String str_CnResumeStu = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                String str_ResumeLanguage = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                String str_EnFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                String str_EnResumeCom = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                String str_EnResumeStu = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                String str_Browse = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                // Both panels start hidden, so a row shows only the language versions whose flag
                // is "1".
                pan_CnResume.Visible = false;
                pan_EnResume.Visible = false;

                //中文简历状态判断
                if (str_CnFlag == "1")
                {
                    pan_CnResume.Visible = true;
                    // A version counts as complete only when both its Com and Stu values are "1".
                    // Otherwise the level label gets the incomplete text, while the panel is still
                    // shown.
                    if (str_CnResumeCom != "1" || str_CnResumeStu != "1")
                        lbl_CnLevel.Text = "不完整";
                }

                //英文简历状态判断
                if (str_EnFlag == "1")
                {
                    pan_EnResume.Visible = true;
                    // The English version follows the same completeness rule. The startup script
                    // after this block uses the fixed key PageChkLoad, so although every row asks
                    // for it, the page emits a single call.
                    if (str_EnResumeCom != "1" || str_EnResumeStu != "1")
                        lbl_EnLevel.Text = "不完整";
                }

                //Chkbox OnLoad
                this.Page.RegisterStartupScript("PageChkLoad", "<script>PageChkLoad();</script>");

                //简历显示判断
                if ((str_CnResumeCom == "1" && str_CnResumeStu == "1") || (str_EnResumeCom == "1" && str_EnResumeStu == "1"))
                {
                    // ItemIndex starts at zero, so the first row passes "1" to the script.
                    // Example: the third row, complete in Chinese only, gets
                    // RadioClick('3','1','0').
                    String str_ItemIndex = Convert.ToString(e.Item.ItemIndex + 1);
                    String str_CnOptional, str_EnOptional;

                    if (str_CnResumeCom == "1" && str_CnResumeStu == "1")
                    {
                        str_CnOptional = "1";
                    }
                    else
                    {
                        str_CnOptional = "0";
                    }

                    if (str_EnResumeCom == "1" && str_EnResumeStu == "1")
                    {
                        str_EnOptional = "1";
                    }
                    else
                    {
                        str_EnOptional = "0";
                    }

                    rbn_Resid.Attributes.Add("onclick", "RadioClick('" + str_ItemIndex + "','" + str_CnOptional + "','" + str_EnOptional + "');");

                    // Flag "1" marks the resume to preselect: its radio is checked, the boxes of
                    // complete versions are ticked and PageCutChkLoad is registered with the same
                    // values. That key is fixed, so if several rows have Flag "1" only the first
                    // registration is emitted, while each such row still has its radio checked on
                    // the server.
                    if (str_Flag == "1")
                    {
                        rbn_Resid.Checked = true;
                        //中文简历
                        if (str_CnResumeCom == "1" && str_CnResumeStu == "1")
                        {
                            chk_CnResume.Checked = true;
                            str_CnOptional = "1";
                        }
                        else
                        {
                            str_CnOptional = "0";
                        }

                        //英文简历
                        if (str_EnResumeCom == "1" && str_EnResumeStu == "1")
                        {
                            chk_EnResume.Checked = true;
                            str_EnOptional = "1";
                        }
                        else
                        {
                            str_EnOptional = "0";
                        }

                        this.Page.RegisterStartupScript("PageCutChkLoad", "<script>PageCutChkLoad('" + str_ItemIndex + "','" + str_CnOptional + "','" + str_EnOptional + "');</script>");
                    }
                }
                else
                {
                    // A row with no complete version cannot be chosen. btn_Apply_Click only looks
                    // at checked radios, so such a resume is never submitted.
                    rbn_Resid.Enabled = false;
                }
            }
        }
        #endregion

        #region 求职信列表
        /// <summary>
        /// Loads the user's cover letters into ddl_Letter and writes each description into a hidden
        /// input named Hidden plus the letter's Mid. The counter starts at 1 and rises once per
        /// letter, so ChangeLetter receives the letter count plus one: three letters give
        /// ChangeLetter(4), and no letters give ChangeLetter(1).
        /// </summary>
        public void LetterList_Bind()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

            String Perid = Session["Perid"].ToString();
            String Username = Session["perUsername"].ToString();

            // Unlike the ReaderRow results elsewhere, this reader is advanced with Read, so a user
            // with no letters simply skips the loop. LetterDesc is placed inside a single-quoted
            // value attribute as stored.
            SqlDataReader myReader = myLetterDB.Person_Letter_ReadList(Perid, Username);
            int i=1;
            while (myReader.Read())
            {
                ddl_Letter.Items.Add(new ListItem(myReader["LetterName"].ToString(), myReader["Mid"].ToString()));
                lbl_LetterDesc.Text = lbl_LetterDesc.Text + "<input type='hidden' name='Hidden" + myReader["Mid"].ToString() + "' value='" + myReader["LetterDesc"].ToString() + "' />";
                i = i + 1;
            }
            myReader.Close();
            ddl_Letter.Attributes.Add("onchange", "ChangeLetter(" + i.ToString() + ");");
        }
        #endregion

        #region 应聘职位
        /// <summary>
        /// Handles the apply postback in stages. It collects the ticked jobs and the chosen resume
        /// with its languages, builds the optional cover letter, reads the mail settings, then for
        /// each job updates the records and sends the mails. A failed check writes an alert with
        /// history.back and returns before anything is written; the success alert follows only
        /// after the loop ends.
        /// </summary>
        protected void btn_Apply_Click(object sender, System.EventArgs e)
        {
            #region 变量定义
            String strSql,sql;
            // GV_Jobid collects the ticked job ids as a comma list. GV_Resid starts as "0" but is
            // always replaced before use, because the method returns when no resume radio is
            // checked.
            String GV_Jobid="";
            String Jobid; String Perid; String Username;
            Jobid = "";
            if(Request.Params["Jobid"]!=null)
                Jobid = myPub.ReplaceString(Request.Params["Jobid"].ToString());
            // The session is checked again because a postback can arrive after the session has
            // ended. Redirect ends the request, so Perid and Username are never read from a
            // missing session.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + Jobid);
            Perid = Session["Perid"].ToString();
            Username = Session["perUsername"].ToString();

            String GV_Resid="0";
            String Letter = ""; String LetterDesc = ""; String Webhtml = ""; String Webheader = ""; String Webmid = ""; String Webguid = "";
            // html_ResumeLanguage ends as "1" for Chinese only, "2" for English only and "0" for
            // both. html_CnKeep and html_EnKeep record which versions go into the company mail.
            String html_ResumeFlag = ""; String html_ResumeLanguage = "0";
            String html_CnKeep = "0"; String html_EnKeep = "0";
            String html_WebName=""; String html_WebDomain=""; String html_WebUrl=""; String html_MailFrom=""; String html_MailUsername=""; String html_MailAppPass=""; String html_MailSmtp="";
            String html_CompanyName=""; String html_AutoReplyStatus; String html_AutoReplySubject; String html_AutoReplyBody; String html_JobName; String html_AcceptMail;
            String html_PerName; String html_PerEmail; String html_MailSubject;
            // num_JobChecked and num_ResumeChecked are yes/no markers, set to 1 rather than
            // counted.
            int num_JobChecked = 0; int num_ResumeChecked = 0;
            #endregion

            #region 初始化职位及简历
            // Reads the ticked jobs from the items restored on postback. DataKeys[i] is the job id
            // of row i, so items and keys must keep the same order.
            for (int i = 0; i < lit_JobList.Items.Count; i++)
            {
                CheckBox chk_Jobid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Jobid");
                if (chk_Jobid.Checked)
                {
                    GV_Jobid = GV_Jobid + "," + lit_JobList.DataKeys[i].ToString();
                    num_JobChecked = 1;
                }
            }

            // With no job ticked, the alert sends the browser back and the method stops before any
            // record or mail is made.
            if (num_JobChecked == 0)
            {
                Response.Write("<script>alert('请选择职位！');history.back(-1);</script>");
                return;
            }

            // Each id was added with a leading comma, so the first character is dropped: ",12,15"
            // becomes "12,15". The length test cannot fail here because at least one job was
            // ticked.
            if (GV_Jobid.Length > 0)
                GV_Jobid = GV_Jobid.Substring(1);

            // Walks every resume row, and only a row whose radio is checked contributes. If more
            // than one row were checked, the last one would set GV_Resid.
            for (int i = 0; i < lit_ResumeList.Items.Count; i++)
            {
                RadioButton rbn_Resid = (RadioButton)lit_ResumeList.Items[i].FindControl("rbn_Resid");
                CheckBox chk_CnResume = (CheckBox)lit_ResumeList.Items[i].FindControl("chk_CnResume");
                CheckBox chk_EnResume = (CheckBox)lit_ResumeList.Items[i].FindControl("chk_EnResume");

                if (rbn_Resid.Checked)
                {
                    GV_Resid = Convert.ToString(lit_ResumeList.DataKeys[i]);
                    // Example: with both boxes ticked the language is first set to "1", then to
                    // "2", and the both-case below resets it to "0"; with only English ticked it
                    // stays "2".
                    if (chk_CnResume.Checked)
                    {
                        html_CnKeep = "1";
                        html_ResumeLanguage = "1";
                    }
                    if (chk_EnResume.Checked)
                    {
                        html_EnKeep = "1";
                        html_ResumeLanguage = "2";
                    }
                    if (chk_CnResume.Checked && chk_EnResume.Checked)
                    {
                        html_ResumeLanguage = "0";
                    }

                    // A chosen resume with neither version ticked is rejected here, before any
                    // record is written.
                    if (html_CnKeep == "0" && html_EnKeep == "0")
                    {
                        Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                        return;
                    }
                    num_ResumeChecked = 1;
                }
            }

            // Reached with no checked radio, so GV_Resid would still be "0"; the method returns
            // instead.
            if (num_ResumeChecked == 0)
            {
                Response.Write("<script>alert('请选择简历！');history.back(-1);</script>");
                return;
            }
            #endregion

            #region 求职信
            // The letter is built once, before the job loop, and reused for every job. Its outer
            // table has a {html_Border} placeholder that is filled later, when the letter is put
            // into the resume mail.
            if (chk_Letter.Checked)
            {
                #region 模版
                //职位申请头部
                Letter += "<table width=700 border=0 align=center cellpadding=10 cellspacing=1 bgcolor={html_Border}>";
                Letter += "<tr><td bgcolor=#FFFFFF>";
                Letter += "<table width=100% border=0 cellspacing=0 cellpadding=4>";
                Letter += "<tr><td><strong>求职信</strong></td></tr>";
                Letter += "<tr><td>" + txt_Letter.Text.ToString() + "</td></tr>";
                Letter += "</table>";
                Letter += "</td></tr>";
                Letter += "</table>";

                //职位申请尾部
                Letter += "<table width=700 border=0 align=center cellpadding=0 cellspacing=0>";
                Letter += "<tr><td height=10 align=right></td></tr></table>";
                #endregion

                // LetterDesc is the stored form of the letter, written into each acceptance
                // record. It stays empty when the box is not ticked, so the records then get an
                // empty description.
                LetterDesc = myPub.ReplaceRichString(txt_Letter.Text.ToString());
            }
            #endregion

            #region 系统配置信息
            // Mail settings are read once for all jobs. If the reader is null, every value stays
            // empty and SendMail is still called with those empty values.
            SqlDataReader myReaderMail = mySystem.System_Parameter_Mail("0");
            if (myReaderMail != null)
            {
                html_WebName = myReaderMail["WebName"].ToString();
                html_WebDomain = myReaderMail["WebDomain"].ToString();
                html_WebUrl = myReaderMail["WebUrl"].ToString();
                html_MailFrom = myReaderMail["MailFrom"].ToString();
                html_MailUsername = myReaderMail["MailUsername"].ToString();
                html_MailAppPass = myReaderMail["MailPassword"].ToString();
                html_MailSmtp = myReaderMail["MailSmtp"].ToString();
                myReaderMail.Close();
            }
            #endregion

            #region 简历提交
            // GV_Jobid holds at least one id here, so the loop runs at least once. Each pass
            // handles one job fully: company lookup, acceptance record, person record, company
            // mail and auto-reply.
            String[] GetArray_Jobid = GV_Jobid.Split(',');
            for (Int32 i = 0; i < GetArray_Jobid.Length; i++)
            {
                #region 公司邮件
                //公司邮件
                strSql = "Select c.Comid,c.Username,c.Email,c.CompanyName,c.AutoReplySubject,c.AutoReplyBody,j.JobName,j.AcceptMail,j.AutoReply ";
                // Loads the job's company, its address for notices, the auto-reply text and the
                // job's AcceptMail and AutoReply switches. If the job has no row the method
                // returns at once, so later jobs are not processed and the success alert is not
                // written.
                strSql = strSql + "From [bst_Company_Job] As j Inner Join [bst_Company_Account] As c On j.Comid=c.Comid ";
                strSql = strSql + "Where j.Jobid=" + GetArray_Jobid[i].ToString();
                SqlDataReader myReaderCom = myData.ReaderRow(strSql);
                if (myReaderCom == null)
                    return;
                String GV_Comid = myReaderCom["Comid"].ToString();
                String GV_Username = myReaderCom["Username"].ToString();
                String GV_Comemail = myReaderCom["Email"].ToString();
                html_CompanyName = myReaderCom["CompanyName"].ToString();
                html_AutoReplySubject = myReaderCom["AutoReplySubject"].ToString();
                html_AutoReplyBody = myReaderCom["AutoReplyBody"].ToString();
                html_JobName = myReaderCom["JobName"].ToString();
                html_AcceptMail = myReaderCom["AcceptMail"].ToString();
                html_AutoReplyStatus = myReaderCom["AutoReply"].ToString();
                // The company reader is closed before the next queries, since everything needed
                // from it now sits in local variables.
                myReaderCom.Close();
                #endregion

                #region 简历收取的处理
                // num_Flag becomes 1 only when this pass counts as a new application. It gates the
                // send count, the company mail and the auto-reply for this job.
                int num_Flag=0;

                //公司接受简历表
                strSql = "Select Mid,ApplyDate From [bst_Company_ResumeAccept] ";
                // Looks for an earlier acceptance record for this company, job, person and resume.
                strSql = strSql + "Where Comid=" + GV_Comid + " And Jobid=" + GetArray_Jobid[i].ToString() + " And Perid=" + Perid + " And Resid=" + GV_Resid;
                SqlDataReader myReader = myData.ReaderRow(strSql);
                if (myReader != null)
                {
                    // A repeat application counts only after 24 hours. Example: last ApplyDate
                    // 09:00 yesterday and now 08:00 gives 09:00 today, which is not earlier than
                    // now, so nothing is updated and num_Flag stays 0; at 10:00 the record is
                    // updated. The date is parsed from text, so the server's current culture
                    // applies.
                    if ((Convert.ToDateTime(myReader["ApplyDate"].ToString())).AddHours(24) < System.DateTime.Now)
                    {
                        // A counted repeat raises ApplyClick, resets ApplyDate to the database
                        // time, sets VisitSign back to 0 and replaces LetterDesc and
                        // ResumeLanguage with this submission's values.
                        strSql = "Update [bst_Company_ResumeAccept] Set ApplyClick=ApplyClick+1,ApplyDate=Getdate(),LetterDesc='" + LetterDesc + "',VisitSign=0,ResumeLanguage=" + html_ResumeLanguage + " ";
                        strSql = strSql + "Where Mid=" + myReader["Mid"].ToString() + " And Perid=" + Perid;
                        myData.UpdateData(strSql);
                        num_Flag = 1; //应聘成功
                    }
                    myReader.Close();
                }
                else
                {
                    // No earlier record means a first application, which always counts.
                    String Acceptid = myCompanyDB.Company_ResumeAccept_Add(GV_Comid, GV_Username, GetArray_Jobid[i].ToString(), Perid, GV_Resid, LetterDesc, html_ResumeLanguage);
                    num_Flag = 1; //应聘成功
                }

                // SendNum rises once per counted application for each job, so quick repeats within
                // 24 hours leave it unchanged.
                if (num_Flag == 1)
                {
                    //更新职位应聘数
                    strSql = "Update [bst_Company_Job] Set SendNum=SendNum+1 Where Comid=" + GV_Comid + " And Jobid=" + GetArray_Jobid[i].ToString();
                    myData.UpdateData(strSql);
                }
                #endregion

                #region 插入个人记录
                // The person-side record follows the same 24-hour rule, but its outcome does not
                // touch num_Flag: a quick repeat leaves it unchanged and a later one only
                // refreshes ApplyDate.
                strSql = "Select Mid,ApplyDate From [bst_Person_JobApply] ";
                strSql = strSql + "Where Comid=" + GV_Comid + " And Jobid=" + GetArray_Jobid[i].ToString() + " And Perid=" + Perid + " And Resid=" + GV_Resid;
                myReader = myData.ReaderRow(strSql);
                if (myReader != null)
                {
                    if ((Convert.ToDateTime(myReader["ApplyDate"].ToString())).AddHours(24) < System.DateTime.Now)
                    {
                        strSql = "Update [bst_Person_JobApply] Set ApplyDate=Getdate() Where Mid=" + myReader["Mid"].ToString() + " And Perid=" + Perid;
                        myData.UpdateData(strSql);
                    }
                    myReader.Close();
                }
                else
                {
                    // Adds the first person-side record with the same resume and language choice
                    // as the company side.
                    myResumeDB.Person_JobApply_Add(Perid, Username, GV_Resid, GV_Comid, GetArray_Jobid[i].ToString(), html_ResumeLanguage);
                }
                #endregion

                #region 公司通知处理
                // The company mail is sent only when the job has AcceptMail "1" and this pass
                // counted as an application.
                if (html_AcceptMail == "1" && num_Flag == 1) //接受应聘提示 且 为应聘成功
                {
                    #region 简历信息
                    strSql = "Select cnResume,StateWishJob,StateAppraise,StateEducate,StateWork,StateLanguage,StateTrain,StateSkill,StateIt,StateItem,StateCert,StateAddons,SkillKeep,EnResume,EnStateWishJob,EnStateAppraise,EnStateEducate,EnStateWork,EnStateLanguage,EnStateTrain,EnStateSkill,EnStateIt,EnStateItem,EnStateCert,EnStateAddons,EnSkillKeep,TemplateID ";
                    strSql = strSql + "From [bst_Person_Resume] ";
                    // Only a resume with Flag 1 and at least one version marked present is mailed;
                    // otherwise the reader is null and no company mail is sent for this job. The
                    // State columns decide which sections appear, and TemplateID picks the mail
                    // colors.
                    strSql = strSql + "Where Flag=1 And (cnResume=1 or enResume=1) And Perid=" + Perid + " And Resid=" + GV_Resid;
                    #endregion
                    
                    myReader = myData.ReaderRow(strSql);
                    if (myReader != null)
                    {
                        #region 模版类型
                        // Colors come from the resume's template row, and fixed default colors are
                        // used when that row is missing. Webhtml, Webheader, Webmid and Webguid
                        // hold BackColor, Border, ModlueColor and ModlueFontColor in that order.
                        sql = "Select * From [bst_Person_Template] Where Tid=" + myReader["TemplateID"].ToString();
                        SqlDataReader myReaderTemplate = myData.ReaderRow(sql);
                        if (myReaderTemplate != null)
                        {
                            Webhtml = myReaderTemplate["BackColor"].ToString();
                            Webheader = myReaderTemplate["Border"].ToString();
                            Webmid = myReaderTemplate["ModlueColor"].ToString();
                            Webguid = myReaderTemplate["ModlueFontColor"].ToString();
                            myReaderTemplate.Close();
                        }
                        else
                        {
                            Webhtml = "#226995";
                            Webheader = "#134A71";
                            Webmid = "#226995";
                            Webguid = "#1F6087";
                        }
                        #endregion

                        #region 邮件模版
                        // The template file is read again for every job because each Replace below
                        // uses up its placeholders, and a copy filled for one company would have
                        // none left for the next. Encoding.Default reads it with the server's
                        // default code page.
                        StreamReader myMail = new StreamReader(Server.MapPath("../Public/MailResume.htm"), System.Text.Encoding.Default);
                        html_ResumeFlag = myMail.ReadToEnd();
                        myMail.Close();
                        #endregion

                        #region 中文简历筛选
                        // When the Chinese version is wanted, its block is shown and each
                        // section's Div placeholder gets "display:" or "display:none", while
                        // sections with tables also get their HTML from the matching REBT_ helper.
                        // Otherwise only {html_CnResume} is set to hidden, and the other Chinese
                        // placeholders stay as they are in the template.
                        if (html_CnKeep == "1")
                        {
                            #region 简历主体 - 生成中文简历
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_CnResume}", "style='display:'");

                            //筛选中文简历
                            if (myReader["StateWishJob"].ToString() == "1")
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishJobDiv}", "display:");
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishJobDiv}", "display:none");

                            // WishJob and Appraise are only shown or hidden here; their text is
                            // filled in the basic-info step below.
                            if (myReader["StateAppraise"].ToString() == "1")
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_AppraiseDiv}", "display:");
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_AppraiseDiv}", "display:none");

                            // A table placeholder is filled only when its section is shown, so a
                            // hidden section keeps its {html_...Table} placeholder inside the
                            // hidden block.
                            if (myReader["StateEducate"].ToString() == "1")
                            {
                                String str_Educate = REBT_Resume_Educate(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EducateDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EducateTable}", str_Educate);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EducateDiv}", "display:none");

                            if (myReader["StateWork"].ToString() == "1")
                            {
                                String str_Work = REBT_Resume_Work(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WorkDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WorkTable}", str_Work);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WorkDiv}", "display:none");

                            if (myReader["StateLanguage"].ToString() == "1")
                            {
                                String str_Language = REBT_Resume_Language(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_LanguageDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_LanguageTable}", str_Language);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_LanguageDiv}", "display:none");

                            // Skills need both StateSkill and SkillKeep to be "1"; the skill text
                            // itself comes from SkillDesc in the basic-info step.
                            if (myReader["StateSkill"].ToString() == "1" && myReader["SkillKeep"].ToString() == "1")
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_SkillDiv}", "display:");
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_SkillDiv}", "display:none");

                            if (myReader["StateTrain"].ToString() == "1")
                            {
                                String str_Train = REBT_Resume_Train(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_TrainDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_TrainTable}", str_Train);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_TrainDiv}", "display:none");

                            if (myReader["StateIt"].ToString() == "1")
                            {
                                String str_ItSkill = REBT_Resume_ItSkill(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ItSkillDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ItSkillTable}", str_ItSkill);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ItSkillDiv}", "display:none");

                            if (myReader["StateItem"].ToString() == "1")
                            {
                                String str_Item = REBT_Resume_Item(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ItemDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ItemTable}", str_Item);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ItemDiv}", "display:none");

                            if (myReader["StateCert"].ToString() == "1")
                            {
                                String str_Cert = REBT_Resume_Cert(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CertDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CertTable}", str_Cert);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CertDiv}", "display:none");
                            
                            if (myReader["StateAddons"].ToString() == "1")
                            {
                                String str_Addons = REBT_Resume_Addons(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_AddonsDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_AddonsTable}", str_Addons);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_AddonsDiv}", "display:none");
                            #endregion

                            #region 基本信息
                            // Reads the Chinese basic details with Read, so a missing row skips
                            // every basic placeholder; the reader is closed either way.
                            SqlDataReader myReaderBasic = myResumeDB.Person_Browse_CResumeDetail_Read(Perid, GV_Resid);
                            if (myReaderBasic.Read())
                            {
                                String html_Degree = mySystem.System_Degree_Read(myReaderBasic["Degree"].ToString(), "1");
                                String html_Graduate = myReaderBasic["Graduate"].ToString();
                                // Graduate is stored as year-month. Each '-' becomes the year
                                // character and the month character is added at the end: "2008-7"
                                // becomes 2008年7月. A value without '-' only gains the month
                                // character.
                                html_Graduate = html_Graduate.Replace("-", "年") + "月";
                                String html_WorkPlace = mySystem.System_Place_Read(myReaderBasic["WorkPlaceArea"].ToString(), myReaderBasic["WorkPlaceCity"].ToString(), "1");
                                String html_HomePlace = mySystem.System_Place_Read(myReaderBasic["HomePlaceArea"].ToString(), myReaderBasic["HomePlaceCity"].ToString(), "1");

                                String html_Photo;
                                // The uploaded photo is used only when PhotoKeep is "1" and a file
                                // name exists; otherwise the default image is used. Both paths are
                                // built on html_WebUrl, so the image links are absolute in the
                                // mail.
                                if (myReaderBasic["PhotoKeep"].ToString() == "1" && myReaderBasic["PhotoUrl"].ToString().Length > 0)
                                    html_Photo = html_WebUrl + "UpLoadfiles/Person/PhotoFile/" + myReaderBasic["PhotoUrl"].ToString();
                                else
                                    html_Photo = html_WebUrl + "UpLoadfiles/Default/PersonPhoto.gif";

                                String html_CurrentTrade = mySystem.System_Trade_Read(myReaderBasic["CurrentTrade"].ToString(), "1");
                                String html_WorkYears = myPub.Public_WorkYears(myReaderBasic["WorkYears"].ToString());
                                String html_CurrentPay = "";
                                // Current pay shows only when an amount exists, as pay type text,
                                // then the amount, then currency text; wished pay below follows
                                // the same rule.
                                if (myReaderBasic["CurrentPay"].ToString().Length > 0)
                                    html_CurrentPay = myPub.Public_PayType(myReaderBasic["CurrentPayType"].ToString()) + myReaderBasic["CurrentPay"].ToString() + myPub.Public_PayCurrency(myReaderBasic["CurrentPayCurrency"].ToString());
                                String html_WishPay = "";
                                if (myReaderBasic["WishPay"].ToString().Length > 0)
                                    html_WishPay = myPub.Public_PayType(myReaderBasic["WishPayType"].ToString()) + myReaderBasic["WishPay"].ToString() + myPub.Public_PayCurrency(myReaderBasic["WishPayCurrency"].ToString());
                                String html_WishTrade = "";
                                // WishTrade is a list of trade codes, each ended by '|'. Example:
                                // "3|7|" looks up 3 and 7 and joins the non-empty names, each
                                // followed by <br>; the empty piece after the last '|' is skipped
                                // by Length - 1.
                                if (myReaderBasic["WishTrade"].ToString() != DBNull.Value.ToString())
                                {
                                    String[] A_strWishTrade = myReaderBasic["WishTrade"].ToString().Split('|');
                                    for (int m = 0; m < A_strWishTrade.Length - 1; m++)
                                    {
                                        String GP_Result = "";
                                        GP_Result = mySystem.System_Trade_Read(A_strWishTrade[m].ToString(), "1");
                                        //不需要检测值是否存在
                                        if (GP_Result != "")
                                            html_WishTrade = html_WishTrade + GP_Result + "<br>";
                                    }
                                }
                                String html_WishJob = "";
                                if (myReaderBasic["WishJob"].ToString() != DBNull.Value.ToString())
                                {
                                    // Each WishJob entry is a type-job pair such as "2-15", split
                                    // on '-' before the lookup; names that come back empty are
                                    // left out.
                                    String[] A_strWishJob = myReaderBasic["WishJob"].ToString().Split('|');
                                    for (int m = 0; m < A_strWishJob.Length - 1; m++)
                                    {
                                        String[] A_str = A_strWishJob[m].Split('-');
                                        String GP_Result = "";
                                        GP_Result = mySystem.System_JobType_Read(A_str[0].ToString(), A_str[1].ToString(), "1");
                                        //不需要检测值是否存在
                                        if (GP_Result != "")
                                            html_WishJob = html_WishJob + GP_Result + "<br>";
                                    }
                                }
                                String html_WishWorkPlace = "";
                                if (myReaderBasic["WishWorkPlace"].ToString() != DBNull.Value.ToString())
                                {
                                    // Places are joined with the ideographic comma and the first
                                    // one is removed: "、A、B" becomes "A、B". The length test keeps
                                    // Substring off an empty result.
                                    String[] A_strWishWorkPlace = myReaderBasic["WishWorkPlace"].ToString().Split('|');
                                    for (int m = 0; m < A_strWishWorkPlace.Length - 1; m++)
                                    {
                                        String[] A_str = A_strWishWorkPlace[m].Split('-');
                                        String GP_Result = "";
                                        GP_Result = mySystem.System_Place_Read(A_str[0].ToString(), A_str[1].ToString(), "1");
                                        //不需要检测值是否存在
                                        if (GP_Result != "")
                                            html_WishWorkPlace = html_WishWorkPlace + "、" + GP_Result;
                                    }
                                    if (html_WishWorkPlace.Length > 0)
                                        html_WishWorkPlace = html_WishWorkPlace.Substring(1).ToString();
                                }
                                String html_OnJobDate = "";
                                // An OnJobType other than "0" is turned into fixed descriptive
                                // text; with "0" the stored OnJobDate text is shown as it is.
                                if (myReaderBasic["OnJobType"].ToString() != "0")
                                    html_OnJobDate = myPub.Person_OnDateType(myReaderBasic["OnJobType"].ToString());
                                else
                                    html_OnJobDate = myReaderBasic["OnJobDate"].ToString();

                                // Free text gets newlines turned into <br> and spaces into &nbsp;
                                // so line breaks and spacing show in the HTML mail. Require also
                                // gets its own table row, and stays empty without text so its
                                // placeholder disappears.
                                String str_Require = myReaderBasic["Require"].ToString();
                                String html_Require = "";
                                if (str_Require.Length > 0)
                                {
                                    str_Require = str_Require.Replace("\n", "<br>");
                                    str_Require = str_Require.Replace(" ", "&nbsp;");
                                    html_Require = "<tr valign=top><td width=14% style=padding-left:5px;>其他要求：</td><td colspan=3>" + str_Require + "</td></tr>";
                                    html_Require = html_Require + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                // Builds the summary line from the non-empty parts joined by " |
                                // ". Example: trade "IT" and degree "Master" give " | IT |
                                // Master", and Substring(3) removes the first separator to give
                                // "IT | Master". The Length > 3 test keeps an empty label empty.
                                String html_Label = "";
                                if (html_CurrentTrade.Length > 0)
                                    html_Label = html_Label + " | " + html_CurrentTrade.ToString();
                                if (html_WorkYears.Length > 0)
                                    html_Label = html_Label + " | " + html_WorkYears.ToString();
                                if (html_Degree.Length > 0)
                                    html_Label = html_Label + " | " + html_Degree.ToString();
                                if (html_WorkPlace.Length > 0)
                                    html_Label = html_Label + " | " + html_WorkPlace.ToString();
                                if (html_Label.Length > 3)
                                    html_Label = html_Label.Substring(3);

                                String str_Appraise = myReaderBasic["Appraise"].ToString();
                                String str_WorkObject = myReaderBasic["WorkObject"].ToString();
                                String html_Appraise = "", html_WorkObject = "";
                                // Appraise and SkillDesc get only the line and space conversion,
                                // while WorkObject is also wrapped in its own row with a divider.
                                if (str_Appraise.Length > 0)
                                {
                                    str_Appraise = str_Appraise.Replace("\n", "<br>");
                                    str_Appraise = str_Appraise.Replace(" ", "&nbsp;");
                                    html_Appraise = str_Appraise;
                                }
                                if (str_WorkObject.Length > 0)
                                {
                                    str_WorkObject = str_WorkObject.Replace("\n", "<br>");
                                    str_WorkObject = str_WorkObject.Replace(" ", "&nbsp;");
                                    html_WorkObject = "<TR vAlign=top>";
                                    html_WorkObject = html_WorkObject + "<TD style=PADDING-LEFT: 5px width=14%>职业目标：</TD><TD>" + str_WorkObject + "</TD>";
                                    html_WorkObject = html_WorkObject + "</TR>";
                                    html_WorkObject = html_WorkObject + "<TR>";
                                    html_WorkObject = html_WorkObject + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                                    html_WorkObject = html_WorkObject + "</TR>";
                                }

                                String str_SkillDesc = myReaderBasic["SkillDesc"].ToString();
                                String html_SkillDesc = "";
                                if (str_SkillDesc.Length > 0)
                                {
                                    str_SkillDesc = str_SkillDesc.Replace("\n", "<br>");
                                    str_SkillDesc = str_SkillDesc.Replace(" ", "&nbsp;");
                                    html_SkillDesc = str_SkillDesc;
                                }

                                String str_Contact1 = myReaderBasic["Contact1"].ToString();
                                String str_ContactWay1 = myReaderBasic["ContactWay1"].ToString();
                                String html_Contact1 = "";
                                // There are up to three contact slots. Each is shown only with a
                                // type code and a non-empty value, and the type code is turned
                                // into its label; an empty slot gives an empty string, so its
                                // placeholder vanishes.
                                if (str_Contact1 != DBNull.Value.ToString() && str_ContactWay1.Length > 0)
                                {
                                    String str_Title1 = mySystem.System_Contactway_Read(str_Contact1, "1");
                                    html_Contact1 = "<tr>";
                                    html_Contact1 = html_Contact1 + "<td width=14% style=PADDING-LEFT:5px>" + str_Title1 + "：</td>";
                                    html_Contact1 = html_Contact1 + "<td width=86%>" + str_ContactWay1 + "</td>";
                                    html_Contact1 = html_Contact1 + "</tr>";
                                    html_Contact1 = html_Contact1 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }
                                String str_Contact2 = myReaderBasic["Contact2"].ToString();
                                String str_ContactWay2 = myReaderBasic["ContactWay2"].ToString();
                                String html_Contact2 = "";
                                if (str_Contact2 != DBNull.Value.ToString() && str_ContactWay2.Length > 0)
                                {
                                    String str_Title2 = mySystem.System_Contactway_Read(str_Contact2, "1");
                                    html_Contact2 = "<tr>";
                                    html_Contact2 = html_Contact2 + "<td width=14% style=PADDING-LEFT:5px>" + str_Title2 + "：</td>";
                                    html_Contact2 = html_Contact2 + "<td width=86%>" + str_ContactWay2 + "</td>";
                                    html_Contact2 = html_Contact2 + "</tr>";
                                    html_Contact2 = html_Contact2 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }
                                String str_Contact3 = myReaderBasic["Contact3"].ToString();
                                String str_ContactWay3 = myReaderBasic["ContactWay3"].ToString();
                                String html_Contact3 = "";
                                if (str_Contact3 != DBNull.Value.ToString() && str_ContactWay3.Length > 0)
                                {
                                    String str_Title3 = mySystem.System_Contactway_Read(str_Contact3, "1");
                                    html_Contact3 = "<tr>";
                                    html_Contact3 = html_Contact3 + "<td width=14% style=PADDING-LEFT:5px>" + str_Title3 + "：</td>";
                                    html_Contact3 = html_Contact3 + "<td width=86%>" + str_ContactWay3 + "</td>";
                                    html_Contact3 = html_Contact3 + "</tr>";
                                    html_Contact3 = html_Contact3 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String str_Homepage = myReaderBasic["HomePage"].ToString();
                                String html_Homepage = "";
                                // The home page row appears only when a value exists, as a link
                                // that opens a new window.
                                if (str_Homepage.Length > 0)
                                {
                                    html_Homepage = html_Homepage + "<tr><td width=14% style=PADDING-LEFT:5px>个人主页：</td>";
                                    html_Homepage = html_Homepage + "<td width=86%><a href=" + str_Homepage + " target=_blank>" + str_Homepage + "</a></td>";
                                    html_Homepage = html_Homepage + "</tr>";
                                    html_Homepage = html_Homepage + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String str_PostCode = myReaderBasic["PostCode"].ToString();
                                String html_PostCode = "";
                                // The post code is trimmed before the test and before output, so a
                                // code of only spaces counts as missing.
                                if (str_PostCode.Trim().Length > 0)
                                {
                                    html_PostCode = html_PostCode + "<tr><td width=14% style=PADDING-LEFT:5px>邮政编码：</td>";
                                    html_PostCode = html_PostCode + "<td width=86%>" + str_PostCode.Trim().ToString() + "</td>";
                                    html_PostCode = html_PostCode + "</tr>";
                                    html_PostCode = html_PostCode + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String str_Address = myReaderBasic["Address"].ToString();
                                String html_Address = "";
                                if (str_Address.Length > 0)
                                {
                                    html_Address = html_Address + "<tr><td width=14% style=PADDING-LEFT:5px>通讯地址：</td>";
                                    html_Address = html_Address + "<td width=86%>" + str_Address + "</td>";
                                    html_Address = html_Address + "</tr>";
                                    html_Address = html_Address + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                // The mail link is built every time, even when the address is
                                // empty.
                                String html_Email = "<a href=mailto:" + myReaderBasic["Email"].ToString() + ">" + myReaderBasic["Email"].ToString() + "</a>";

                                // The shown resume number is the text "21000" joined with the
                                // resume id, not a sum: resume id 57 gives "2100057".
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Resumeid}", "21000" + GV_Resid);
                                // UpdateDate is parsed from text and printed again in the server's
                                // short date format.
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_UpdateDate}", System.Convert.ToDateTime(myReaderBasic["UpdateDate"].ToString()).ToShortDateString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ResumeName}", myReaderBasic["ResumeName"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_ResumeSign}", html_Label);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_RealName}", myReaderBasic["RealName"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Sex}", myPub.Person_Sex(myReaderBasic["Sex"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_BirthDate}", myReaderBasic["BirthDate"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Marriage}", myPub.Person_Marriage(myReaderBasic["Marriage"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Country}", myReaderBasic["Country"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Nation}", mySystem.System_Nation_Read(myReaderBasic["Nation"].ToString(), "1"));
                                // CM is always added, so an empty Stature still shows CM.
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Stature}", myReaderBasic["Stature"].ToString() + "CM");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Polity}", myPub.Person_Polity(myReaderBasic["Polity"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Degree}", html_Degree);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Graduate}", html_Graduate);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_HomePlace}", html_HomePlace);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WorkPlace}", html_WorkPlace);

                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Photo}", html_Photo);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CurrentTrade}", html_CurrentTrade);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CurrentJob}", mySystem.System_JobType_Read(myReaderBasic["CurrentJobType"].ToString(), myReaderBasic["CurrentJob"].ToString(), "1"));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CurrentJobLevel}", myPub.Person_CurrentJobLevel(myReaderBasic["CurrentJobLevel"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WorkYears}", html_WorkYears);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_CurrentPay}", html_CurrentPay);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Abroad}", myPub.Person_Abroad(myReaderBasic["Abroad"].ToString()));

                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishJobProperty}", myPub.Public_JobProperty(myReaderBasic["WishJobProperty"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishWorkPlace}", html_WishWorkPlace);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishTrade}", html_WishTrade);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishJob}", html_WishJob);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WishPay}", html_WishPay);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_OnJobDate}", html_OnJobDate);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Require}", html_Require);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Appraise}", html_Appraise);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_WorkObject}", html_WorkObject);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_SkillDesc}", html_SkillDesc);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Contact1}", html_Contact1);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Contact2}", html_Contact2);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Contact3}", html_Contact3);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Email}", html_Email);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_HomePage}", html_Homepage);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_PostCode}", html_PostCode);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_Address}", html_Address);
                            }
                            myReaderBasic.Close();
                            #endregion
                        }
                        else
                        {
                            // Hides the Chinese block only; the other Chinese placeholders inside
                            // it are not replaced.
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_CnResume}", "style='display:none'");
                        }
                        #endregion

                        #region 英文简历筛选
                        // The English block mirrors the Chinese one with En-prefixed placeholders
                        // and columns, the "2" lookups and the En REBT_ helpers. Several columns,
                        // such as Sex, BirthDate, Degree, Graduate, the contacts, HomePage and
                        // PostCode, are read without the prefix.
                        if (html_EnKeep == "1")
                        {
                            #region 简历主体 - 生成英文简历
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_EnResume}", "style='display:'");

                            //筛选英文简历
                            if (myReader["EnStateWishJob"].ToString() == "1")
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishJobDiv}", "display:");
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishJobDiv}", "display:none");

                            if (myReader["EnStateAppraise"].ToString() == "1")
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAppraiseDiv}", "display:");
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAppraiseDiv}", "display:none");

                            if (myReader["EnStateEducate"].ToString() == "1")
                            {
                                String str_Educate = REBT_Resume_EnEducate(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnEducateDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnEducateTable}", str_Educate);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnEducateDiv}", "display:none");

                            if (myReader["EnStateWork"].ToString() == "1")
                            {
                                String str_Work = REBT_Resume_EnWork(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWorkDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWorkTable}", str_Work);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWorkDiv}", "display:none");

                            if (myReader["EnStateLanguage"].ToString() == "1")
                            {
                                String str_Language = REBT_Resume_EnLanguage(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnLanguageDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnLanguageTable}", str_Language);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnLanguageDiv}", "display:none");

                            // As in Chinese, English skills need both EnStateSkill and EnSkillKeep
                            // to be "1".
                            if (myReader["EnStateSkill"].ToString() == "1" && myReader["EnSkillKeep"].ToString() == "1")
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnSkillDiv}", "display:");
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnSkillDiv}", "display:none");

                            if (myReader["EnStateTrain"].ToString() == "1")
                            {
                                String str_Train = REBT_Resume_EnTrain(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnTrainDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnTrainTable}", str_Train);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnTrainDiv}", "display:none");

                            if (myReader["EnStateIt"].ToString() == "1")
                            {
                                String str_ItSkill = REBT_Resume_EnItSkill(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnItSkillDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnItSkillTable}", str_ItSkill);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnItSkillDiv}", "display:none");

                            if (myReader["EnStateItem"].ToString() == "1")
                            {
                                String str_Item = REBT_Resume_EnItem(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnItemDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnItemTable}", str_Item);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnItemDiv}", "display:none");

                            if (myReader["EnStateCert"].ToString() == "1")
                            {
                                String str_Cert = REBT_Resume_EnCert(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCertDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCertTable}", str_Cert);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCertDiv}", "display:none");

                            if (myReader["EnStateAddons"].ToString() == "1")
                            {
                                String str_Addons = REBT_Resume_EnAddons(Perid, GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAddonsDiv}", "display:");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAddonsTable}", str_Addons);
                            }
                            else
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAddonsDiv}", "display:none");
                            #endregion

                            #region 基本信息
                            // Reads the English details with Read; the reader is closed whether or
                            // not a row was found.
                            SqlDataReader myReaderBasic = myResumeDB.Person_Browse_EResumeDetail_Read(Perid, GV_Resid);
                            if (myReaderBasic.Read())
                            {
                                String html_Degree = mySystem.System_Degree_Read(myReaderBasic["Degree"].ToString(), "2");
                                String html_Graduate = myReaderBasic["Graduate"].ToString();
                                // The English graduation text uses the same Chinese year and month
                                // characters as the Chinese block: "2008-7" becomes 2008年7月.
                                html_Graduate = html_Graduate.Replace("-", "年") + "月";
                                String html_WorkPlace = mySystem.System_Place_Read(myReaderBasic["WorkPlaceArea"].ToString(), myReaderBasic["WorkPlaceCity"].ToString(), "2");
                                String html_HomePlace = mySystem.System_Place_Read(myReaderBasic["HomePlaceArea"].ToString(), myReaderBasic["HomePlaceCity"].ToString(), "2");

                                String html_Photo;
                                if (myReaderBasic["PhotoKeep"].ToString() == "1" && myReaderBasic["PhotoUrl"].ToString().Length > 0)
                                    html_Photo = html_WebUrl + "UpLoadfiles/Person/PhotoFile/" + myReaderBasic["PhotoUrl"].ToString();
                                else
                                    html_Photo = html_WebUrl + "UpLoadfiles/Default/PersonPhoto.gif";

                                String html_CurrentTrade = mySystem.System_Trade_Read(myReaderBasic["EnCurrentTrade"].ToString(), "2");
                                String html_WorkYears = myPub.Public_EnWorkYears(myReaderBasic["EnWorkYears"].ToString());
                                String html_CurrentPay = "";
                                if (myReaderBasic["EnCurrentPay"].ToString().Length > 0)
                                    html_CurrentPay = myPub.Public_EnPayType(myReaderBasic["EnCurrentPayType"].ToString()) + myReaderBasic["EnCurrentPay"].ToString() + myPub.Public_EnPayCurrency(myReaderBasic["EnCurrentPayCurrency"].ToString());
                                String html_WishPay = "";
                                if (myReaderBasic["EnWishPay"].ToString().Length > 0)
                                    html_WishPay = myPub.Public_EnPayType(myReaderBasic["EnWishPayType"].ToString()) + myReaderBasic["EnWishPay"].ToString() + myPub.Public_EnPayCurrency(myReaderBasic["EnWishPayCurrency"].ToString());
                                String html_WishTrade = "";
                                if (myReaderBasic["EnWishTrade"].ToString() != DBNull.Value.ToString())
                                {
                                    String[] A_strWishTrade = myReaderBasic["EnWishTrade"].ToString().Split('|');
                                    for (int m = 0; m < A_strWishTrade.Length - 1; m++)
                                    {
                                        String GP_Result = "";
                                        GP_Result = mySystem.System_Trade_Read(A_strWishTrade[m].ToString(), "2");
                                        //不需要检测值是否存在
                                        if (GP_Result != "")
                                            html_WishTrade = html_WishTrade + GP_Result + "<br>";
                                    }
                                }
                                String html_WishJob = "";
                                if (myReaderBasic["EnWishJob"].ToString() != DBNull.Value.ToString())
                                {
                                    String[] A_strWishJob = myReaderBasic["EnWishJob"].ToString().Split('|');
                                    for (int m = 0; m < A_strWishJob.Length - 1; m++)
                                    {
                                        String[] A_str = A_strWishJob[m].Split('-');
                                        String GP_Result = "";
                                        GP_Result = mySystem.System_JobType_Read(A_str[0].ToString(), A_str[1].ToString(), "2");
                                        //不需要检测值是否存在
                                        if (GP_Result != "")
                                            html_WishJob = html_WishJob + GP_Result + "<br>";
                                    }
                                }
                                String html_WishWorkPlace = "";
                                if (myReaderBasic["EnWishWorkPlace"].ToString() != DBNull.Value.ToString())
                                {
                                    String[] A_strWishWorkPlace = myReaderBasic["EnWishWorkPlace"].ToString().Split('|');
                                    for (int m = 0; m < A_strWishWorkPlace.Length - 1; m++)
                                    {
                                        String[] A_str = A_strWishWorkPlace[m].Split('-');
                                        String GP_Result = "";
                                        GP_Result = mySystem.System_Place_Read(A_str[0].ToString(), A_str[1].ToString(), "2");
                                        //不需要检测值是否存在
                                        if (GP_Result != "")
                                            html_WishWorkPlace = html_WishWorkPlace + "、" + GP_Result;
                                    }
                                    if (html_WishWorkPlace.Length > 0)
                                        html_WishWorkPlace = html_WishWorkPlace.Substring(1).ToString();
                                }
                                String html_OnJobDate = "";
                                if (myReaderBasic["EnOnJobType"].ToString() != "0")
                                    html_OnJobDate = myPub.Person_EnOnDateType(myReaderBasic["EnOnJobType"].ToString());
                                else
                                    html_OnJobDate = myReaderBasic["EnOnJobDate"].ToString();

                                String str_Require = myReaderBasic["EnRequire"].ToString();
                                String html_Require = "";
                                if (str_Require.Length > 0)
                                {
                                    str_Require = str_Require.Replace("\n", "<br>");
                                    str_Require = str_Require.Replace(" ", "&nbsp;");
                                    html_Require = "<tr valign=top><td width=14% style=padding-left:5px;>Other Requires:</td><td colspan=3>" + str_Require + "</td></tr>";
                                    html_Require = html_Require + "<tr><td colspan=4 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String html_Label = "";
                                if (html_CurrentTrade.Length > 0)
                                    html_Label = html_Label + " | " + html_CurrentTrade.ToString();
                                if (html_WorkYears.Length > 0)
                                    html_Label = html_Label + " | " + html_WorkYears.ToString();
                                if (html_Degree.Length > 0)
                                    html_Label = html_Label + " | " + html_Degree.ToString();
                                if (html_WorkPlace.Length > 0)
                                    html_Label = html_Label + " | " + html_WorkPlace.ToString();
                                if (html_Label.Length > 3)
                                    html_Label = html_Label.Substring(3);

                                String str_Appraise = myReaderBasic["EnAppraise"].ToString();
                                String str_WorkObject = myReaderBasic["EnWorkObject"].ToString();
                                String html_Appraise = "", html_WorkObject = "";
                                if (str_Appraise.Length > 0)
                                {
                                    str_Appraise = str_Appraise.Replace("\n", "<br>");
                                    str_Appraise = str_Appraise.Replace(" ", "&nbsp;");
                                    html_Appraise = str_Appraise;
                                }
                                if (str_WorkObject.Length > 0)
                                {
                                    str_WorkObject = str_WorkObject.Replace("\n", "<br>");
                                    str_WorkObject = str_WorkObject.Replace(" ", "&nbsp;");
                                    html_WorkObject = "<TR vAlign=top>";
                                    html_WorkObject = html_WorkObject + "<TD style=PADDING-LEFT: 5px width=14%>Objective:</TD><TD>" + str_WorkObject + "</TD>";
                                    html_WorkObject = html_WorkObject + "</TR>";
                                    html_WorkObject = html_WorkObject + "<TR>";
                                    html_WorkObject = html_WorkObject + "<TD bgColor=#eaeaea colSpan=2 height=1></TD>";
                                    html_WorkObject = html_WorkObject + "</TR>";
                                }

                                String str_SkillDesc = myReaderBasic["EnSkillDesc"].ToString();
                                String html_SkillDesc = "";
                                if (str_SkillDesc.Length > 0)
                                {
                                    str_SkillDesc = str_SkillDesc.Replace("\n", "<br>");
                                    str_SkillDesc = str_SkillDesc.Replace(" ", "&nbsp;");
                                    html_SkillDesc = str_SkillDesc;
                                }

                                String str_Contact1 = myReaderBasic["Contact1"].ToString();
                                String str_ContactWay1 = myReaderBasic["ContactWay1"].ToString();
                                String html_Contact1 = "";
                                if (str_Contact1 != DBNull.Value.ToString() && str_ContactWay1.Length > 0)
                                {
                                    String str_Title1 = mySystem.System_Contactway_Read(str_Contact1, "2");
                                    html_Contact1 = "<tr>";
                                    html_Contact1 = html_Contact1 + "<td width=14% style=PADDING-LEFT:5px>" + str_Title1 + "：</td>";
                                    html_Contact1 = html_Contact1 + "<td width=86%>" + str_ContactWay1 + "</td>";
                                    html_Contact1 = html_Contact1 + "</tr>";
                                    html_Contact1 = html_Contact1 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }
                                String str_Contact2 = myReaderBasic["Contact2"].ToString();
                                String str_ContactWay2 = myReaderBasic["ContactWay2"].ToString();
                                String html_Contact2 = "";
                                if (str_Contact2 != DBNull.Value.ToString() && str_ContactWay2.Length > 0)
                                {
                                    String str_Title2 = mySystem.System_Contactway_Read(str_Contact2, "2");
                                    html_Contact2 = "<tr>";
                                    html_Contact2 = html_Contact2 + "<td width=14% style=PADDING-LEFT:5px>" + str_Title2 + "：</td>";
                                    html_Contact2 = html_Contact2 + "<td width=86%>" + str_ContactWay2 + "</td>";
                                    html_Contact2 = html_Contact2 + "</tr>";
                                    html_Contact2 = html_Contact2 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }
                                String str_Contact3 = myReaderBasic["Contact3"].ToString();
                                String str_ContactWay3 = myReaderBasic["ContactWay3"].ToString();
                                String html_Contact3 = "";
                                if (str_Contact3 != DBNull.Value.ToString() && str_ContactWay3.Length > 0)
                                {
                                    String str_Title3 = mySystem.System_Contactway_Read(str_Contact3, "2");
                                    html_Contact3 = "<tr>";
                                    html_Contact3 = html_Contact3 + "<td width=14% style=PADDING-LEFT:5px>" + str_Title3 + "：</td>";
                                    html_Contact3 = html_Contact3 + "<td width=86%>" + str_ContactWay3 + "</td>";
                                    html_Contact3 = html_Contact3 + "</tr>";
                                    html_Contact3 = html_Contact3 + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String str_Homepage = myReaderBasic["HomePage"].ToString();
                                String html_Homepage = "";
                                if (str_Homepage.Length > 0)
                                {
                                    html_Homepage = html_Homepage + "<tr><td width=14% style=PADDING-LEFT:5px>Web Page:</td>";
                                    html_Homepage = html_Homepage + "<td width=86%><a href=" + str_Homepage + " target=_blank>" + str_Homepage + "</a></td>";
                                    html_Homepage = html_Homepage + "</tr>";
                                    html_Homepage = html_Homepage + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String str_PostCode = myReaderBasic["PostCode"].ToString();
                                String html_PostCode = "";
                                if (str_PostCode.Trim().Length > 0)
                                {
                                    html_PostCode = html_PostCode + "<tr><td width=14% style=PADDING-LEFT:5px>Postcode:</td>";
                                    html_PostCode = html_PostCode + "<td width=86%>" + str_PostCode.Trim().ToString() + "</td>";
                                    html_PostCode = html_PostCode + "</tr>";
                                    html_PostCode = html_PostCode + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }

                                String str_Address = myReaderBasic["EnAddress"].ToString();
                                String html_Address = "";
                                if (str_Address.Length > 0)
                                {
                                    html_Address = html_Address + "<tr><td width=14% style=PADDING-LEFT:5px>Address:</td>";
                                    html_Address = html_Address + "<td width=86%>" + str_Address + "</td>";
                                    html_Address = html_Address + "</tr>";
                                    html_Address = html_Address + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                                }
                                String html_Email = "<a href=mailto:" + myReaderBasic["Email"].ToString() + ">" + myReaderBasic["Email"].ToString() + "</a>";

                                // Both versions get the same shown number built from "21000" and
                                // the resume id.
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnResumeid}", "21000" + GV_Resid);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnUpdateDate}", Convert.ToDateTime(myReaderBasic["UpdateDate"].ToString()).ToShortDateString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnResumeName}", myReaderBasic["ResumeName"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnResumeSign}", html_Label);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnRealName}", myReaderBasic["EnRealName"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnSex}", myPub.Person_EnSex(myReaderBasic["Sex"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnBirthDate}", myReaderBasic["BirthDate"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnMarriage}", myPub.Person_EnMarriage(myReaderBasic["Marriage"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCountry}", myReaderBasic["EnCountry"].ToString());
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnNation}", mySystem.System_Nation_Read(myReaderBasic["Nation"].ToString(), "2"));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnStature}", myReaderBasic["Stature"].ToString() + "CM");
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnPolity}", myPub.Person_EnPolity(myReaderBasic["Polity"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnDegree}", html_Degree);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnGraduate}", html_Graduate);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnHomePlace}", html_HomePlace);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWorkPlace}", html_WorkPlace);

                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnPhoto}", html_Photo);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCurrentTrade}", html_CurrentTrade);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCurrentJob}", mySystem.System_JobType_Read(myReaderBasic["EnCurrentJobType"].ToString(), myReaderBasic["EnCurrentJob"].ToString(), "2"));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCurrentJobLevel}", myPub.Person_EnCurrentJobLevel(myReaderBasic["EnCurrentJobLevel"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWorkYears}", html_WorkYears);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnCurrentPay}", html_CurrentPay);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAbroad}", myPub.Person_EnAbroad(myReaderBasic["EnAbroad"].ToString()));
                                
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishJobProperty}", myPub.Public_EnJobProperty(myReaderBasic["EnWishJobProperty"].ToString()));
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishWorkPlace}", html_WishWorkPlace);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishTrade}", html_WishTrade);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishJob}", html_WishJob);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWishPay}", html_WishPay);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnOnJobDate}", html_OnJobDate);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnRequire}", html_Require);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAppraise}", html_Appraise);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnWorkObject}", html_WorkObject);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnSkillDesc}", html_SkillDesc);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnContact1}", html_Contact1);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnContact2}", html_Contact2);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnContact3}", html_Contact3);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnEmail}", html_Email);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnHomePage}", html_Homepage);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnPostCode}", html_PostCode);
                                html_ResumeFlag = html_ResumeFlag.Replace("{html_EnAddress}", html_Address);
                            }
                            myReaderBasic.Close();
                            #endregion
                        }
                        else
                        {
                            // Hides the English block only; its other placeholders stay as they
                            // are in the template.
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_EnResume}", "style='display:none'");
                        }
                        #endregion

                        #region 联系方式显示
                        // Contact sections in both languages show only if this company already has
                        // a download record for this person and resume; otherwise both are hidden.
                        String Down_Result = "0";

                        //普通下载判断
                        strSql = "Select Mid From [bst_Company_ResumeDownload] Where Comid=" + GV_Comid + " And Perid=" + Perid + " And Resid=" + GV_Resid;
                        // ReaderFlag answers only whether any row matched; the Mid value is not
                        // read.
                        if (myData.ReaderFlag(strSql))
                        {
                            Down_Result = "1";
                        }

                        //联系方式筛选
                        if (Down_Result == "1")
                        {
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_ContactDiv}", "display:");
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_EnContactDiv}", "display:");
                        }
                        else
                        {
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_ContactDiv}", "display:none");
                            html_ResumeFlag = html_ResumeFlag.Replace("{html_EnContactDiv}", "display:none");
                        }
                        #endregion

                        #region 邮件附头
                        // The subject is the job name, a fixed phrase and the site name.
                        html_MailSubject = html_JobName + " 收到应聘简历 - 来自" + html_WebName;
                        
                        //中文邮件
                        if (Letter != "")
                            Letter = Letter.Replace("{html_BackColor}", Webheader);

                        // Order matters: the letter is put in before the color placeholders are
                        // replaced, so its {html_Border} is filled by the replacement two lines
                        // below. The Replace on Letter above changes the Letter variable itself,
                        // which later jobs reuse; without a letter {html_Letter} becomes empty.
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_Letter}", Letter);
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_BackColor}", Webhtml);
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_Border}", Webheader);
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_ModlueColor}", Webmid);
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_ModlueFontColor}", Webguid);

                        // Site placeholders are replaced last, so any that appear in the inserted
                        // resume text or letter are replaced too.
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_WebUrl}", html_WebUrl);
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_WebDomain}", html_WebDomain);
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_WebName}", html_WebName);
                        
                        html_ResumeFlag = html_ResumeFlag.Replace("{html_ResumeLogo}", html_WebUrl + "Images/Public/Logo_Resume.jpg");
                        #endregion

                        //发送邮件
                        String Send_Message = myPub.SendMail(GV_Comemail, html_MailSubject, html_ResumeFlag, html_MailFrom, html_MailUsername, html_MailAppPass, html_MailSmtp, "html");
                        // The resume reader stays open until after the mail is sent, because its
                        // State columns are read all through the build.
                        myReader.Close();
                    }
                }
                #endregion

                #region 自动回复
                // The auto-reply goes to the applicant only when the job has AutoReply "1" and
                // this pass counted. html_ResumeFlag is reused here as the reply body, which is
                // safe because the company mail has already been sent.
                if (html_AutoReplyStatus == "1" && num_Flag == 1) //接受自动回复 且 应聘成功
                {
                    myReader = myPersonDB.Person_Basic_Read(Perid);
                    if (myReader.Read())
                    {
                        html_PerEmail = myReader["Email"].ToString();
                        html_PerName = myReader["RealName"].ToString();

                        html_MailSubject = html_AutoReplySubject;
                        html_ResumeFlag = html_AutoReplyBody;

                        // Subject and body are filled separately, and an empty part stays empty.
                        // Only {AppName}, {CompanyName} and {JobName} are replaced, and the reply
                        // is sent as text, unlike the HTML company mail.
                        if (html_MailSubject.Length > 0)
                        {
                            html_MailSubject = html_MailSubject.Replace("{AppName}", html_PerName);
                            html_MailSubject = html_MailSubject.Replace("{CompanyName}", html_CompanyName);
                            html_MailSubject = html_MailSubject.Replace("{JobName}", html_JobName);
                        }
                        if (html_ResumeFlag.Length > 0)
                        {
                            html_ResumeFlag = html_ResumeFlag.Replace("{AppName}", html_PerName);
                            html_ResumeFlag = html_ResumeFlag.Replace("{CompanyName}", html_CompanyName);
                            html_ResumeFlag = html_ResumeFlag.Replace("{JobName}", html_JobName);
                        }

                        String Send_Message = myPub.SendMail(html_PerEmail, html_MailSubject, html_ResumeFlag, html_MailFrom, html_MailUsername, html_MailAppPass, html_MailSmtp, "text");
                    }
                    // Closed whether or not the applicant row was found; with no row no reply is
                    // sent.
                    myReader.Close();
                }
                #endregion
            }
            #endregion

            // Reached only when every job in the loop was found. It is written once for the whole
            // submission, and the script then closes the window.
            Response.Write("<script>alert('职位申请成功！');window.close();</script>");
        }
        #endregion

        #region -- 插入原始简历记录 --
        #region 教育经历
        /// <summary>
        /// Renders the Chinese education entries as one table each, followed by a 5-pixel spacer
        /// table. It returns an empty string when the resume has no entries, and the reader gets
        /// "1" like the lookups.
        /// </summary>
        String REBT_Resume_Educate(String REBT_Perid, String REBT_Resid)
        {
            String html_Educate="";

            SqlDataReader myReader = myResumeDB.Person_Browse_Educate_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();

                String Date;
                String Degree;
                String html_SchoolPlace = myReader["SchoolPlace"].ToString();
                String html_CertNo = myReader["CertNo"].ToString();
                String html_SpecialtyDesc = myReader["SpecialtyDesc"].ToString();
                
                // Builds the date range. Example: start 2004/9 and end 2008/7 give 2004年9月 -
                // 2008年7月; EndYear "0" means ongoing and gives 2004年9月 - 至今, with the end month
                // ignored.
                Date = Byear + "年" + Bmonth + "月 - ";
                if (Eyear == "0")
                    Date = Date + "至今";
                else
                    Date = Date + Eyear + "年" + Emonth + "月";

                Degree = mySystem.System_Degree_Read(myReader["Degree"].ToString(), "1");

                html_Educate = html_Educate + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_Educate = html_Educate + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>学校名称：</td><td colspan=3 bgcolor=#f3f3f3><b>" + myReader["SchoolName"].ToString() + "</b> ( " + Date + " )</td></tr>";
                html_Educate = html_Educate + "<tr bgcolor=#FFFFFF> ";
                html_Educate = html_Educate + "<td width=14%>专业名称：</td><td width=36%>" + myReader["Specialty"].ToString() + "</td>";
                html_Educate = html_Educate + "<td width=14%>学历：</td><td>" + Degree + "</td>";
                html_Educate = html_Educate + "</tr>";

                // The location and certificate row appears when either value exists, leaving the
                // other cell empty.
                if (html_SchoolPlace.Length > 0 || html_CertNo.Length > 0)
                {
                    html_Educate=html_Educate+"<tr bgcolor=#FFFFFF> ";
                    html_Educate=html_Educate+"<td width=14%>所 在 地：</td><td width=36%>" + html_SchoolPlace + "</td>";
                    html_Educate = html_Educate + "<td width=14%>证书：</td><td>" + html_CertNo + "</td>";
                    html_Educate = html_Educate + "</tr>";
                }
                
                if (html_SpecialtyDesc.Length>0)
                {
                    // The description keeps its line breaks and spacing in HTML by turning
                    // newlines into <br> and spaces into &nbsp;.
                    html_SpecialtyDesc = html_SpecialtyDesc.Replace("\n", "<br>");
                    html_SpecialtyDesc = html_SpecialtyDesc.Replace(" ", "&nbsp;");
                    html_Educate = html_Educate + "<tr bgcolor=#FFFFFF><td width=14%>专业描述：</td><td colspan=3>" + html_SpecialtyDesc + "</td></tr>";
                }

                html_Educate = html_Educate + "</table>";
                html_Educate = html_Educate+"<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_Educate = html_Educate+"<TR><TD height=5></TD></TR>";
                html_Educate = html_Educate+"</table>";

            }
            myReader.Close();

            return html_Educate;
        }
        #endregion
        #region 工作经历
        /// <summary>
        /// Renders the Chinese work entries as one table each with a spacer table after it, using
        /// the same date range rule as education; it returns an empty string when there are no
        /// entries.
        /// </summary>
        String REBT_Resume_Work(String REBT_Perid, String REBT_Resid)
        {
            String html_Work="";

            SqlDataReader myReader = myResumeDB.Person_Browse_Work_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();
                String html_CompanyTrade = "";
                String html_CompanyProperty = "";

                String Date;
                String html_WorkPlace = myReader["WorkPlace"].ToString();
                String pub_CompanyEmployee = myReader["CompanyEmployee"].ToString();
                String html_JobDesc = myReader["JobDesc"].ToString();
                String html_Leavereason = myReader["Leavereason"].ToString();

                Date = Byear + "年" + Bmonth + "月 - ";
                if (Eyear == "0")
                    Date = Date + "至今";
                else
                    Date = Date + Eyear + "年" + Emonth + "月";

                // CompanyTrade and CompanyProperty are looked up only when present. A property of
                // "0" counts as unset and leaves the cell empty.
                if (myReader["CompanyTrade"].ToString() != DBNull.Value.ToString())
                    html_CompanyTrade = mySystem.System_Trade_Read(myReader["CompanyTrade"].ToString(), "1");
                if (myReader["CompanyProperty"].ToString() != DBNull.Value.ToString() && myReader["CompanyProperty"].ToString() != "0")
                    html_CompanyProperty = myPub.Company_Property(myReader["CompanyProperty"].ToString());

                html_Work = html_Work + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_Work = html_Work + "<tr bgcolor=#f5f5f5>";
                html_Work = html_Work + "<td width=14% bgcolor=#f3f3f3>公司名称：</td>";
                html_Work = html_Work + "<td colspan=3 bgcolor=#f3f3f3><b>" + myReader["CompanyName"].ToString() + "</b> ( " + Date + " )</td>";
                html_Work = html_Work + "</tr>";
                html_Work = html_Work + "<tr bgcolor=#FFFFFF>";
                html_Work = html_Work + "<td width=14%>所属行业：</td><td width=36%>" + html_CompanyTrade + "</td>";
                html_Work = html_Work + "<td width=14%>公司性质：</td><td>" + html_CompanyProperty + "</td>";
                html_Work = html_Work + "</tr>";

                // The size and location row shows when a location exists, or when the employee
                // code is set and not "0". With only a location, Company_Employee is still called
                // with the raw code.
                if (html_WorkPlace.Length > 0 || (pub_CompanyEmployee != DBNull.Value.ToString() && pub_CompanyEmployee != "0"))
                {
                    html_Work = html_Work + "<tr bgcolor=#FFFFFF>";
                    html_Work = html_Work + "<td width=14%>公司规模：</td><td width=36%>" + myPub.Company_Employee(pub_CompanyEmployee) + "</td>";
                    html_Work = html_Work + "<td width=14%>工作地点：</td><td>" + html_WorkPlace + "</td>";
                    html_Work = html_Work + "</tr>";
                }
                html_Work = html_Work + "<tr bgcolor=#FFFFFF><td width=14%>职位名称：</td><td colspan=3>" + myReader["JobName"].ToString() + "</td></tr>";

                if (html_JobDesc.Length > 0)
                {
                    html_JobDesc = html_JobDesc.Replace("\n", "<br>");
                    html_JobDesc = html_JobDesc.Replace(" ", "&nbsp;");
                    html_Work = html_Work + "<tr bgcolor=#FFFFFF><td width=14%>工作描述：</td><td colspan=3>" + html_JobDesc + "</td></tr>";
                }
                // The leave reason goes in without the newline and space conversion used for the
                // job description.
                if (html_Leavereason.Length > 0)
                    html_Work = html_Work + "<tr bgcolor=#FFFFFF><td width=14%>离职原因：</td><td colspan=3>" + html_Leavereason + "</td></tr>";
                html_Work = html_Work + "</table>";
                html_Work = html_Work + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_Work = html_Work + "<TR><TD height=5></TD></TR>";
                html_Work = html_Work + "</table>";

            }
            myReader.Close();

            return html_Work;
        }
        #endregion
        #region 语言能力
        /// <summary>
        /// Always returns a table with its header row, even when the resume has no languages. Each
        /// row turns the language code and the mastery code into text.
        /// </summary>
        String REBT_Resume_Language(String REBT_Perid, String REBT_Resid)
        {
            String html_Language="";
            html_Language = html_Language + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            html_Language = html_Language + "<tr bgcolor=#f3f3f3><td width=80%>语种名称</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";
            SqlDataReader myReader = myResumeDB.Person_Language_List_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                html_Language = html_Language + "<tr bgcolor=#FFFFFF><td width=80%>";
                html_Language = html_Language + mySystem.System_Language_Read(myReader["LanguageName"].ToString(), "1") + "</td><td bgcolor=#FFFFFF>";
                html_Language = html_Language + myPub.Person_LanguageMastery(myReader["Mastery"].ToString()) + "</td></tr>";
            }
            myReader.Close();
            html_Language = html_Language + "</table>";
            return html_Language;
        }
        #endregion
        #region 培训经历
        /// <summary>
        /// Renders the Chinese training entries with the same date range rule and spacer tables as
        /// education, and returns an empty string when there are none.
        /// </summary>
        String REBT_Resume_Train(String REBT_Perid, String REBT_Resid)
        {
            String html_Train="";

            SqlDataReader myReader = myResumeDB.Person_Browse_Train_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();
                String html_TrainDesc = myReader["TrainDesc"].ToString();

                String Date;
                Date = Byear + "年" + Bmonth + "月 - ";
                if (Eyear == "0")
                    Date = Date + "至今";
                else
                    Date = Date + Eyear + "年" + Emonth + "月";

                html_Train = html_Train + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_Train = html_Train + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>培训机构：</td><td colspan=3 bgcolor=#f3f3f3><b>" + myReader["TrainName"].ToString() + "</b> ( " + Date + " )</td></tr>";
                html_Train = html_Train + "<tr bgcolor=#FFFFFF> ";
                html_Train = html_Train + "<td width=14%>课程名称：</td><td width=36%>" + myReader["LessonName"].ToString() + "</td>";
                html_Train = html_Train + "<td width=14%>证书：</td><td>" + myReader["CertName"].ToString() + "</td>";
                html_Train = html_Train + "</tr>";
                // The description row appears only with text, after the line and space conversion;
                // the course and certificate cells are always present.
                if (html_TrainDesc.Length > 0)
                {
                    html_TrainDesc = html_TrainDesc.Replace("\n", "<br>");
                    html_TrainDesc = html_TrainDesc.Replace(" ", "&nbsp;");
                    html_Train = html_Train + "<tr bgcolor=#FFFFFF><td width=14%>课程描述：</td><td colspan=3>" + html_TrainDesc + "</td></tr>";
                }
                html_Train = html_Train + "</table>";
                html_Train = html_Train + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_Train = html_Train + "<TR><TD height=5></TD></TR>";
                html_Train = html_Train + "</table>";

            }
            myReader.Close();

            return html_Train;
        }
        #endregion
        #region - 计算机技能与水平
        /// <summary>
        /// Like the language table, it always includes the header. Mastery uses the same mapping as
        /// languages, and UseMonth is followed by the Chinese month unit: "18" gives 18个月.
        /// </summary>
        String REBT_Resume_ItSkill(String REBT_Perid, String REBT_Resid)
        {
            String html_ItSkill="";
            html_ItSkill = html_ItSkill + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            html_ItSkill = html_ItSkill + "<tr bgcolor=#f3f3f3><td width=65%>技能名称</td><td width=15%>使用时间</td><td bgcolor=#f3f3f3>掌握程度</td></tr>";

            SqlDataReader myReader = myResumeDB.Person_Browse_ItSkill_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                html_ItSkill = html_ItSkill + "<tr bgcolor=#FFFFFF>" ;
                html_ItSkill = html_ItSkill + "<td>" + mySystem.System_ItSkill_Read(myReader["SkillType"].ToString(), myReader["SkillName"].ToString(), "1") + "</td>";
                html_ItSkill = html_ItSkill + "<td>" + myReader["UseMonth"].ToString() + "个月</td>";
                html_ItSkill = html_ItSkill + "<td bgcolor=#FFFFFF>" + myPub.Person_LanguageMastery(myReader["Mastery"].ToString()) + "</td>";
                html_ItSkill = html_ItSkill + "</tr>";

            }
            myReader.Close();
            html_ItSkill = html_ItSkill + "</table>";
            return html_ItSkill;
        }
        #endregion
        #region 项目经历
        /// <summary>
        /// Renders Chinese project entries. The software, hardware and tool rows appear only when
        /// non-empty, and both description rows keep line breaks and spacing.
        /// </summary>
        String REBT_Resume_Item(String REBT_Perid, String REBT_Resid)
        {
            String html_Item="";

            SqlDataReader myReader = myResumeDB.Person_Browse_Item_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();

                String Date;
                String html_Software = myReader["Software"].ToString();
                String html_Hardware = myReader["Hardware"].ToString();
                String html_ToolName = myReader["ToolName"].ToString();
                String html_ItemDesc = myReader["ItemDesc"].ToString();
                String html_BurdenDesc = myReader["BurdenDesc"].ToString();
                
                Date = Byear + "年" + Bmonth + "月 - ";
                if (Eyear == "0")
                    Date = Date + "至今";
                else
                    Date = Date + Eyear + "年" + Emonth + "月";

                html_Item = html_Item + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_Item = html_Item + "<tr bgcolor=#f3f3f3><td>项目名称：</td><td width=86%><b>" + myReader["ItemName"].ToString() + "</b> ( " + Date + " )</td></tr>";
                
                if (html_Software.Length > 0)
                    html_Item=html_Item+"<tr bgcolor=#FFFFFF><td width=14%>软件环境：</td><td width=86%>" + html_Software + "</td></tr>";
                if (html_Hardware.Length > 0)
                    html_Item=html_Item+"<tr bgcolor=#FFFFFF><td width=14%>硬件环境：</td><td>" + html_Hardware + "</td></tr>";
                if (html_ToolName.Length > 0)
                    html_Item=html_Item+"<tr bgcolor=#FFFFFF><td width=14%>开发工具：</td><td>" + html_ToolName + "</td></tr>";
                if (html_ItemDesc.Length > 0)
                {
                    html_ItemDesc = html_ItemDesc.Replace("\n", "<br>");
                    html_ItemDesc = html_ItemDesc.Replace(" ", "&nbsp;");
                    html_Item = html_Item + "<tr bgcolor=#FFFFFF><td width=14%>项目描述：</td><td>" + html_ItemDesc + "</td></tr>";
                }
                if (html_BurdenDesc.Length > 0)
                {
                    html_BurdenDesc = html_BurdenDesc.Replace("\n", "<br>");
                    html_BurdenDesc = html_BurdenDesc.Replace(" ", "&nbsp;");
                    html_Item = html_Item + "<tr bgcolor=#FFFFFF><td width=14%>责任描述：</td><td>" + html_BurdenDesc + "</td></tr>";
                }
                html_Item = html_Item + "</table>";
                html_Item = html_Item + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_Item = html_Item + "<TR><TD height=5></TD></TR>";
                html_Item = html_Item + "</table>";

            }
            myReader.Close();

            return html_Item;
        }
        #endregion
        #region 资格证书
        /// <summary>
        /// Always returns a table with a header. A typed CertName wins, and the coded lookup by
        /// type and sub-type is used only when it is empty; the date shows the year and month
        /// obtained, with no range.
        /// </summary>
        String REBT_Resume_Cert(String REBT_Perid, String REBT_Resid)
        {
            String html_Cert="";
            html_Cert = html_Cert + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            html_Cert = html_Cert + "<tr bgcolor=#f3f3f3>";
            html_Cert = html_Cert + "<td width=65%>技能名称</td><td width=15%>获得时间</td><td bgcolor=#f3f3f3>成绩</td>";
            html_Cert = html_Cert + "</tr>";
            String Byear, Bmonth, mCertType, mCertSub;

            SqlDataReader myReader = myResumeDB.Person_Browse_Certificate_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                Byear = myReader["ObtainYear"].ToString();
                Bmonth = myReader["ObtainMonth"].ToString();
                mCertType = myReader["CertType"].ToString();
                mCertSub = myReader["CertSub"].ToString();
                
                String Date = Byear + "年" + Bmonth + "月";
                String pub_Cert;

                if (myReader["CertName"].ToString().Length > 0)
                    pub_Cert = myReader["CertName"].ToString();
                else
                    pub_Cert = mySystem.System_Certificate_Read(mCertType, mCertSub, "1");

                html_Cert = html_Cert + "<tr bgcolor=#FFFFFF>";
                html_Cert = html_Cert + "<td width=65%>" + pub_Cert + "</td>";
                html_Cert = html_Cert + "<td width=15%>" + Date + "</td>";
                html_Cert = html_Cert + "<td>" + myReader["Grade"].ToString() + "</td>";
                html_Cert = html_Cert + "</tr>";
            }
            myReader.Close();

            html_Cert = html_Cert + "</table>";
            return html_Cert;
        }
        #endregion
        #region 附加信息
        /// <summary>
        /// Each entry becomes its own two-column table with a topic label from Person_AddonsTopic.
        /// An entry with empty text still gets a row, and no entries give an empty string.
        /// </summary>
        String REBT_Resume_Addons(String REBT_Perid, String REBT_Resid)
        {
            String html_Addons="";
            String ITitle, IDesc;

            SqlDataReader myReader = myResumeDB.Person_Browse_Addons_Read(REBT_Perid, REBT_Resid, "1");
            while (myReader.Read())
            {
                IDesc = myReader["AddonsDesc"].ToString();
                ITitle = myPub.Person_AddonsTopic(myReader["Topic"].ToString());

                if (IDesc.Length > 0)
                {
                    IDesc = IDesc.Replace("\n", "<br>");
                    IDesc = IDesc.Replace(" ", "&nbsp;");
                }

                html_Addons = html_Addons + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
                html_Addons = html_Addons + "<TR valign=top>";
                html_Addons = html_Addons + "<TD style=PADDING-LEFT: 5px width=14%>" + ITitle + "：</TD>";
                html_Addons = html_Addons + "<TD>" + IDesc + "</TD>";
                html_Addons = html_Addons + "</TR>";
                html_Addons = html_Addons + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                html_Addons = html_Addons + "</TABLE>";
            }
            myReader.Close();

            return html_Addons;
        }
        #endregion
        #endregion

        #region -- 插入英文简历记录 --
        #region 教育经历
        /// <summary>
        /// English version of REBT_Resume_Educate: the reader and lookups get "2", labels are
        /// English and dates use slashes. Example: 2004/9 - 2008/7, or 2004/9 - Present when
        /// EndYear is "0".
        /// </summary>
        String REBT_Resume_EnEducate(String REBT_Perid, String REBT_Resid)
        {
            String html_Educate="";
            SqlDataReader myReader = myResumeDB.Person_Browse_Educate_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();

                String Date;
                String Degree;
                String html_SchoolPlace = myReader["SchoolPlace"].ToString();
                String html_CertNo = myReader["CertNo"].ToString();
                String html_SpecialtyDesc = myReader["SpecialtyDesc"].ToString();
                
                Date = Byear + "/" + Bmonth + " - ";
                if (Eyear == "0")
                    Date = Date + "Present";
                else
                    Date = Date + Eyear + "/" + Emonth + "";

                Degree = mySystem.System_Degree_Read(myReader["Degree"].ToString(), "2");

                html_Educate = html_Educate + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_Educate = html_Educate + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>School:</td><td colspan=3 bgcolor=#f3f3f3><b>" + myReader["SchoolName"].ToString() + "</b> ( " + Date + " )</td></tr>";
                html_Educate = html_Educate + "<tr bgcolor=#FFFFFF> ";
                html_Educate = html_Educate + "<td width=14%>Ma:</td><td width=36%>" + myReader["Specialty"].ToString() + "</td>";
                html_Educate = html_Educate + "<td width=14%>Degree:</td><td>" + Degree + "</td>";
                html_Educate = html_Educate + "</tr>";

                if (html_SchoolPlace.Length > 0 || html_CertNo.Length > 0)
                {
                    html_Educate = html_Educate + "<tr bgcolor=#FFFFFF> ";
                    html_Educate = html_Educate + "<td width=14%>City:</td><td width=36%>" + html_SchoolPlace + "</td>";
                    html_Educate = html_Educate + "<td width=14%>Certificate:</td><td>" + html_CertNo + "</td>";
                    html_Educate = html_Educate + "</tr>";
                }
                
                if (html_SpecialtyDesc.Length > 0)
                {
                    html_SpecialtyDesc = html_SpecialtyDesc.Replace("\n", "<br>");
                    html_SpecialtyDesc = html_SpecialtyDesc.Replace(" ", "&nbsp;");
                    html_Educate = html_Educate + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + html_SpecialtyDesc + "</td></tr>";
                }

                html_Educate = html_Educate + "</table>";
                html_Educate = html_Educate + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_Educate = html_Educate + "<TR><TD height=5></TD></TR>";
                html_Educate = html_Educate + "</table>";

            }
            myReader.Close();

            return html_Educate;
        }
        #endregion
        #region 工作经历
        /// <summary>
        /// English version of REBT_Resume_Work with "2" lookups, the English company type and size
        /// mappings and slash dates; the rules for empty trade, property "0" and the size row are
        /// the same.
        /// </summary>
        String REBT_Resume_EnWork(String REBT_Perid, String REBT_Resid)
        {
            String html_EnWork = "";

            SqlDataReader myReader = myResumeDB.Person_Browse_Work_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();
                String html_CompanyTrade = "";
                String html_CompanyProperty = "";

                String Date;
                String html_WorkPlace = myReader["WorkPlace"].ToString();
                String pub_CompanyEmployee = myReader["CompanyEmployee"].ToString();
                String html_JobDesc = myReader["JobDesc"].ToString();
                String html_Leavereason = myReader["Leavereason"].ToString();

                Date = Byear + "/" + Bmonth + " - ";
                if (Eyear == "0")
                    Date = Date + "Present";
                else
                    Date = Date + Eyear + "/" + Emonth + "";

                if (myReader["CompanyTrade"].ToString() != DBNull.Value.ToString())
                    html_CompanyTrade = mySystem.System_Trade_Read(myReader["CompanyTrade"].ToString(), "2");
                if (myReader["CompanyProperty"].ToString() != DBNull.Value.ToString() && myReader["CompanyProperty"].ToString() != "0")
                    html_CompanyProperty = myPub.Company_EnProperty(myReader["CompanyProperty"].ToString());

                html_EnWork = html_EnWork + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_EnWork = html_EnWork + "<tr bgcolor=#f5f5f5>";
                html_EnWork = html_EnWork + "<td width=14% bgcolor=#f3f3f3>Company:</td>";
                html_EnWork = html_EnWork + "<td colspan=3 bgcolor=#f3f3f3><b>" + myReader["CompanyName"].ToString() + "</b> ( " + Date + " )</td>";
                html_EnWork = html_EnWork + "</tr>";
                html_EnWork = html_EnWork + "<tr bgcolor=#FFFFFF>";
                html_EnWork = html_EnWork + "<td width=14%>Industry:</td><td width=36%>" + html_CompanyTrade + "</td>";
                html_EnWork = html_EnWork + "<td width=14%>Company Type:</td><td>" + html_CompanyProperty + "</td>";
                html_EnWork = html_EnWork + "</tr>";

                if (html_WorkPlace.Length > 0 || (pub_CompanyEmployee != DBNull.Value.ToString() && pub_CompanyEmployee != "0"))
                {
                    html_EnWork = html_EnWork + "<tr bgcolor=#FFFFFF>";
                    html_EnWork = html_EnWork + "<td width=14%>Company Size:</td><td width=36%>" + myPub.Company_EnEmployee(pub_CompanyEmployee) + "</td>";
                    html_EnWork = html_EnWork + "<td width=14%>Location:</td><td>" + html_WorkPlace + "</td>";
                    html_EnWork = html_EnWork + "</tr>";
                }
                html_EnWork = html_EnWork + "<tr bgcolor=#FFFFFF><td width=14%>Job Title:</td><td colspan=3>" + myReader["JobName"].ToString() + "</td></tr>";

                if (html_JobDesc.Length > 0)
                {
                    html_JobDesc = html_JobDesc.Replace("\n", "<br>");
                    html_JobDesc = html_JobDesc.Replace(" ", "&nbsp;");
                    html_EnWork = html_EnWork + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + html_JobDesc + "</td></tr>";
                }
                if (html_Leavereason.Length > 0)
                    html_EnWork = html_EnWork + "<tr bgcolor=#FFFFFF><td width=14%>Reason for Quit:</td><td colspan=3>" + html_Leavereason + "</td></tr>";
                html_EnWork = html_EnWork + "</table>";
                html_EnWork = html_EnWork + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_EnWork = html_EnWork + "<TR><TD height=5></TD></TR>";
                html_EnWork = html_EnWork + "</table>";

            }
            myReader.Close();

            return html_EnWork;
        }
        #endregion
        #region 语言能力
        /// <summary>
        /// English version of the language table: the header is always present, and mastery uses
        /// the English mapping.
        /// </summary>
        String REBT_Resume_EnLanguage(String REBT_Perid, String REBT_Resid)
        {
            String html_EnLanguage="";
            html_EnLanguage = html_EnLanguage + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            html_EnLanguage = html_EnLanguage + "<tr bgcolor=#f3f3f3><td width=80%>Language</td><td bgcolor=#f3f3f3>Level</td></tr>";
            SqlDataReader myReader = myResumeDB.Person_Language_List_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                html_EnLanguage = html_EnLanguage + "<tr bgcolor=#FFFFFF><td width=80%>";
                html_EnLanguage = html_EnLanguage + mySystem.System_Language_Read(myReader["LanguageName"].ToString(), "2") + "</td><td bgcolor=#FFFFFF>";
                html_EnLanguage = html_EnLanguage + myPub.Person_EnLanguageMastery(myReader["Mastery"].ToString()) + "</td></tr>";
            }
            myReader.Close();
            html_EnLanguage = html_EnLanguage + "</table>";
            return html_EnLanguage;
        }
        #endregion
        #region 培训经历
        /// <summary>
        /// English version of the training tables with slash dates and Present for EndYear "0"; it
        /// returns an empty string when there are no entries.
        /// </summary>
        String REBT_Resume_EnTrain(String REBT_Perid, String REBT_Resid)
        {
            String html_EnTrain="";
            SqlDataReader myReader = myResumeDB.Person_Browse_Train_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();
                String html_TrainDesc = myReader["TrainDesc"].ToString();

                String Date;
                Date = Byear + "/" + Bmonth + " - ";
                if (Eyear == "0")
                    Date = Date + "Present";
                else
                    Date = Date + Eyear + "/" + Emonth + "";

                html_EnTrain = html_EnTrain + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_EnTrain = html_EnTrain + "<tr bgcolor=#f5f5f5><td width=14% bgcolor=#f3f3f3>Institution:</td><td colspan=3 bgcolor=#f3f3f3><b>" + myReader["TrainName"].ToString() + "</b> ( " + Date + " )</td></tr>";
                html_EnTrain = html_EnTrain + "<tr bgcolor=#FFFFFF> ";
                html_EnTrain = html_EnTrain + "<td width=14%>Course:</td><td width=36%>" + myReader["LessonName"].ToString() + "</td>";
                html_EnTrain = html_EnTrain + "<td width=14%>Certification:</td><td>" + myReader["CertName"].ToString() + "</td>";
                html_EnTrain = html_EnTrain + "</tr>";
                if (html_TrainDesc.Length > 0)
                {
                    html_TrainDesc = html_TrainDesc.Replace("\n", "<br>");
                    html_TrainDesc = html_TrainDesc.Replace(" ", "&nbsp;");
                    html_EnTrain = html_EnTrain + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td colspan=3>" + html_TrainDesc + "</td></tr>";
                }
                html_EnTrain = html_EnTrain + "</table>";
                html_EnTrain = html_EnTrain + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_EnTrain = html_EnTrain + "<TR><TD height=5></TD></TR>";
                html_EnTrain = html_EnTrain + "</table>";

            }
            myReader.Close();

            return html_EnTrain;
        }
        #endregion
        #region - 计算机技能与水平
        /// <summary>
        /// English version of the computer skills table. UseMonth is followed by " Months", so "18"
        /// gives 18 Months, and mastery uses the English language mapping.
        /// </summary>
        String REBT_Resume_EnItSkill(String REBT_Perid, String REBT_Resid)
        {
            String html_EnItSkill="";
            html_EnItSkill = html_EnItSkill + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            html_EnItSkill = html_EnItSkill + "<tr bgcolor=#f3f3f3><td width=65%>Skill</td><td width=15%>Experience</td><td bgcolor=#f3f3f3>Level</td></tr>";

            SqlDataReader myReader = myResumeDB.Person_Browse_ItSkill_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                html_EnItSkill = html_EnItSkill + "<tr bgcolor=#FFFFFF>" ;
                html_EnItSkill = html_EnItSkill + "<td>" + mySystem.System_ItSkill_Read(myReader["SkillType"].ToString(), myReader["SkillName"].ToString(), "2") + "</td>";
                html_EnItSkill = html_EnItSkill + "<td>" + myReader["UseMonth"].ToString() + " Months</td>";
                html_EnItSkill = html_EnItSkill + "<td bgcolor=#FFFFFF>" + myPub.Person_EnLanguageMastery(myReader["Mastery"].ToString()) + "</td>";
                html_EnItSkill = html_EnItSkill + "</tr>";

            }
            myReader.Close();
            html_EnItSkill = html_EnItSkill + "</table>";
            return html_EnItSkill;
        }
        #endregion
        #region 项目经历
        /// <summary>
        /// English version of the project tables: optional rows appear only when non-empty, and the
        /// description rows keep line breaks and spacing.
        /// </summary>
        String REBT_Resume_EnItem(String REBT_Perid, String REBT_Resid)
        {
            String html_EnItem="";

            SqlDataReader myReader = myResumeDB.Person_Browse_Item_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                String Byear = myReader["BeginYear"].ToString();
                String Bmonth = myReader["BeginMonth"].ToString();
                String Eyear = myReader["EndYear"].ToString();
                String Emonth = myReader["EndMonth"].ToString();

                String Date;
                String html_Software = myReader["Software"].ToString();
                String html_Hardware = myReader["Hardware"].ToString();
                String html_ToolName = myReader["ToolName"].ToString();
                String html_ItemDesc = myReader["ItemDesc"].ToString();
                String html_BurdenDesc = myReader["BurdenDesc"].ToString();
                
                Date = Byear + "/" + Bmonth + " - ";
                if (Eyear == "0")
                    Date = Date + "Present";
                else
                    Date = Date + Eyear + "/" + Emonth + "";

                html_EnItem = html_EnItem + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#EAEAEA>";
                html_EnItem = html_EnItem + "<tr bgcolor=#f3f3f3><td>Project Name:</td><td width=86%><b>" + myReader["ItemName"].ToString() + "</b> ( " + Date + " )</td></tr>";
                
                if (html_Software.Length > 0)
                    html_EnItem = html_EnItem + "<tr bgcolor=#FFFFFF><td width=14%>Software:</td><td width=86%>" + html_Software + "</td></tr>";
                if (html_Hardware.Length > 0)
                    html_EnItem = html_EnItem + "<tr bgcolor=#FFFFFF><td width=14%>Hardware:</td><td>" + html_Hardware + "</td></tr>";
                if (html_ToolName.Length > 0)
                    html_EnItem = html_EnItem + "<tr bgcolor=#FFFFFF><td width=14%>Tools:</td><td>" + html_ToolName + "</td></tr>";
                if (html_ItemDesc.Length > 0)
                {
                    html_ItemDesc = html_ItemDesc.Replace("\n", "<br>");
                    html_ItemDesc = html_ItemDesc.Replace(" ", "&nbsp;");
                    html_EnItem = html_EnItem + "<tr bgcolor=#FFFFFF><td width=14%>Description:</td><td>" + html_ItemDesc + "</td></tr>";
                }
                if (html_BurdenDesc.Length > 0)
                {
                    html_BurdenDesc = html_BurdenDesc.Replace("\n", "<br>");
                    html_BurdenDesc = html_BurdenDesc.Replace(" ", "&nbsp;");
                    html_EnItem = html_EnItem + "<tr bgcolor=#FFFFFF><td width=14%>Responsibility:</td><td>" + html_BurdenDesc + "</td></tr>";
                }
                html_EnItem = html_EnItem + "</table>";
                html_EnItem = html_EnItem + "<table cellSpacing=0 cellPadding=0 width=100% border=0>";
                html_EnItem = html_EnItem + "<TR><TD height=5></TD></TR>";
                html_EnItem = html_EnItem + "</table>";

            }
            myReader.Close();

            return html_EnItem;
        }
        #endregion
        #region 资格证书
        /// <summary>
        /// English version of the certificate table: a typed CertName still wins over the "2"
        /// lookup, and the date shows as year/month, for example 2010/6.
        /// </summary>
        String REBT_Resume_EnCert(String REBT_Perid, String REBT_Resid)
        {
            String html_EnCert="";
            html_EnCert = html_EnCert + "<table width=100% border=0 cellpadding=4 cellspacing=1 bgcolor=#eaeaea>";
            html_EnCert = html_EnCert + "<tr bgcolor=#f3f3f3>";
            html_EnCert = html_EnCert + "<td width=65%>Certification</td><td width=15%>Date Obtained</td><td bgcolor=#f3f3f3>Score</td>";
            html_EnCert = html_EnCert + "</tr>";
            String Byear, Bmonth, mCertType, mCertSub;

            SqlDataReader myReader = myResumeDB.Person_Browse_Certificate_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                Byear = myReader["ObtainYear"].ToString();
                Bmonth = myReader["ObtainMonth"].ToString();
                mCertType = myReader["CertType"].ToString();
                mCertSub = myReader["CertSub"].ToString();
                
                String Date = Byear + "/" + Bmonth + "";
                String pub_Cert;

                if (myReader["CertName"].ToString().Length > 0)
                    pub_Cert = myReader["CertName"].ToString();
                else
                    pub_Cert = mySystem.System_Certificate_Read(mCertType, mCertSub, "2");

                html_EnCert = html_EnCert + "<tr bgcolor=#FFFFFF>";
                html_EnCert = html_EnCert + "<td width=65%>" + pub_Cert + "</td>";
                html_EnCert = html_EnCert + "<td width=15%>" + Date + "</td>";
                html_EnCert = html_EnCert + "<td>" + myReader["Grade"].ToString() + "</td>";
                html_EnCert = html_EnCert + "</tr>";
            }
            myReader.Close();

            html_EnCert = html_EnCert + "</table>";
            return html_EnCert;
        }
        #endregion
        #region 附加信息
        /// <summary>
        /// English version of the extra-info tables, with topic labels from Person_EnAddonsTopic
        /// and the same line and space conversion.
        /// </summary>
        String REBT_Resume_EnAddons(String REBT_Perid, String REBT_Resid)
        {
            String html_EnAddons="";
            String ITitle, IDesc;

            SqlDataReader myReader = myResumeDB.Person_Browse_Addons_Read(REBT_Perid, REBT_Resid, "2");
            while (myReader.Read())
            {
                IDesc = myReader["AddonsDesc"].ToString();
                ITitle = myPub.Person_EnAddonsTopic(myReader["Topic"].ToString());

                if (IDesc.Length > 0)
                {
                    IDesc = IDesc.Replace("\n", "<br>");
                    IDesc = IDesc.Replace(" ", "&nbsp;");
                }

                html_EnAddons = html_EnAddons + "<TABLE cellSpacing=0 cellPadding=4 width=100% border=0>";
                html_EnAddons = html_EnAddons + "<TR valign=top>";
                html_EnAddons = html_EnAddons + "<TD style=PADDING-LEFT: 5px width=14%>" + ITitle + "：</TD>";
                html_EnAddons = html_EnAddons + "<TD>" + IDesc + "</TD>";
                html_EnAddons = html_EnAddons + "</TR>";
                html_EnAddons = html_EnAddons + "<tr><td colspan=2 height=1 bgcolor=#eaeaea></td></tr>";
                html_EnAddons = html_EnAddons + "</TABLE>";
            }
            myReader.Close();

            return html_EnAddons;
        }
        #endregion
        #endregion
    }
}
