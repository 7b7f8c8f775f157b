/*
 * Renders one stored resume, read only, for the person logged in under the current session.
 * Page_Load requires a Subid in session and, on first load only, runs a login check. It then loads
 * the site settings, which may end the response, and runs Page_CheckPage. Page_CheckPage confirms
 * the requested Resid belongs to the session's Perid, hides every section panel, and shows and
 * binds only the sections whose state flag is "1". Page_Read_ResumeInfo then binds the main
 * record. Each ItemDataBound handler reads row columns by position and turns stored codes into
 * display text through lookups on the Publics and Systems helpers.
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
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    /// <summary>
    /// Holds no state between requests apart from what the controls keep; every value below is
    /// rebuilt from session, query and database on each first load.
    /// </summary>
    public class Res_Resume_Update : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the WebName column in Public_WebInfo; stays null when the parameter reader
        /// comes back null.
        /// </summary>
        public string pub_WebName;  //网站名称
        /// <summary>
        /// Copied from session on every request, postbacks included, before anything else runs, and
        /// passed to System_Parameter_Title to pick the site's settings.
        /// </summary>
        public string pub_Subid;    //分站
        /// <summary>
        /// Assigned in Page_CheckPage only after the ownership query succeeds, and keeps the string
        /// as returned by ReplaceString rather than the parsed number.
        /// </summary>
        public string pub_Resid;

        /// <summary>
        /// Bound once by Page_Read_ResumeInfo with the basic and wish data; its rows are formatted
        /// by lit_MyResume_ItemDataBound.
        /// </summary>
        protected DataList lit_MyResume;
        protected DataList lit_Educate;
        /// <summary>
        /// Every Panel here is hidden by Page_CheckPage and shown again only when its matching
        /// state column reads "1"; pan_Skill and pan_Appraise have no DataList of their own.
        /// </summary>
        protected Panel pan_Educate;
        protected DataList lit_Work;
        protected Panel pan_Work;
        protected DataList lit_Language;
        protected Panel pan_Language;
        protected Panel pan_Skill;
        protected Panel pan_Train;
        protected DataList lit_Train;
        protected DataList lit_ItSkill;
        protected Panel pan_ItSkill;
        protected Panel pan_Item;
        protected DataList lit_Item;
        protected DataList lit_Cert;
        protected Panel pan_Cert;
        protected Panel pan_Addons;
        protected Panel pan_Appraise;
        protected DataList lit_Addons;
        /// <summary>
        /// Page-level labels for the two free-text sections; they are filled from the main resume
        /// row in lit_MyResume_ItemDataBound, not from a section list, whether or not their panels
        /// are visible.
        /// </summary>
        protected Label lbl_SkillDesc;
        protected Label lbl_Appraise;

        /// <summary>
        /// Helper instances created per page instance; myResume is used by Page_CheckPage and the
        /// section list methods, while Page_Read_ResumeInfo creates its own local ResumeDB.
        /// </summary>
        Publics myClass = new Publics();
        Database myData = new Database();
        Systems mySys = new Systems();
        ResumeDB myResume = new ResumeDB();

        /// <summary>
        /// Without a Subid in session the request is redirected to the site index, and
        /// Response.Redirect ends the request there.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                //判断是不是第一次加载页面
                if (!this.Page.IsPostBack)
                {
                    // Runs first so a visitor without Perid and perUsername in session is sent to
                    // login before any resume data is queried.
                    this.CheckIsLogin();

                    // Order matters: if the site is marked closed this writes the closing message
                    // and ends the response, so none of the resume queries below run. On postbacks
                    // none of these four calls run.
                    Public_WebInfo();
                    // Must come before Page_Read_ResumeInfo because it performs the ownership
                    // check that redirects away from resumes the person does not own.
                    Page_CheckPage();          //页面角色控制、简历分块状态以及用户权限控制
                    Page_Read_ResumeInfo();    //简历主表信息
                }
            }
        }
        #region 权限控制
        /// <summary>
        /// Builds a return URL holding the current path plus the requested Resid, defaulting to
        /// "0", so the login page can send the person back. For Resid=15 the Prevurl value ends in
        /// "?Resid=15".
        /// </summary>
        private void CheckIsLogin()
        {
            string pub_NowResid = "0";
            //获取编号
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());
        }
        #endregion

        /// <summary>
        /// 读取网站基本信息
        /// </summary>
        private void Public_WebInfo()
        {
            //读取网站基础信息
            Systems mySystem = new Systems();
            // Only used when non-null; a null reader skips the whole block and leaves pub_WebName
            // unset while the page carries on.
            SqlDataReader TrueReader = mySystem.System_Parameter_Title(pub_Subid);
            if (TrueReader != null)
            {
                // The reader is indexed without calling Read here, so System_Parameter_Title must
                // hand it back already positioned on a row. A boolean column's ToString gives
                // "False", which is what this compares against.
                if (TrueReader["WebState"].ToString() == "False") //判断网站状态
                {
                    // CloseInfo is written straight into the response and Response.End stops the
                    // page, so the reader is closed first.
                    Response.Write(TrueReader["CloseInfo"].ToString());
                    TrueReader.Close();
                    Response.End();
                }

                pub_WebName = TrueReader["WebName"].ToString();
                // The reader is closed on both the closed-site and open-site paths.
                TrueReader.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load is attached by hand in InitializeComponent before base.OnInit; the
        /// ItemDataBound handlers are not attached anywhere in this class, so they only run if the
        /// markup wires them to their DataLists.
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

        //=========================================================================读取简历信息[11]
        #region 读取简历信息
        /// <summary>
        /// 界面访问方式以及简历条块状态
        /// </summary>
        private void Page_CheckPage()
        {
            // Re-reads Resid and repeats the login guard, then decides which sections of the
            // resume are shown and binds their lists.
            string pub_NowResid = "0";

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid="+pub_NowResid.ToString());

            //获取登录信息
            string pub_Perid, pub_UserName;

            //判断简历所属
            pub_Perid = Session["Perid"].ToString();
            pub_UserName = Session["perUsername"].ToString();
            int pub_ResidNumber;
            // TryParse leaves a non-numeric Resid such as "12a" as 0, so only a number is placed
            // after Resid= in the query. A failed parse compares against 0.
            int.TryParse(pub_NowResid, out pub_ResidNumber);
            string sqlPerson = "Select Resid From [bst_Person_Resume] Where Perid=" + pub_Perid.ToString() + " And Resid=" + pub_ResidNumber.ToString() + "";
            // ReaderFlag decides ownership: when no row matches both this Perid and Resid, the
            // viewer goes to the error page with Param=1001, and Redirect ends the request there.
            if (!myData.ReaderFlag(sqlPerson))
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }

            // Reached only for an owned resume, so pub_Resid is never set for someone else's id.
            pub_Resid = pub_NowResid;//转存

            //默认不显示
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

            // The state query gets the Resid string, not the parsed number, together with Perid
            // and the user name.
            SqlDataReader dr = myResume.Person_Resume_ReadState(pub_Perid, pub_UserName, pub_NowResid);

            //显示
            if (dr.Read())
            {
                // Each "1" flag shows its panel and, for sections backed by a DataList, binds that
                // list at once; Appraise and Skill only toggle visibility because their text comes
                // from the main row.
                if (dr["StateAppraise"].ToString() == "1") { this.pan_Appraise.Visible = true; }
                if (dr["StateEducate"].ToString() == "1") { this.pan_Educate.Visible = true; Page_Educate_List(); }
                if (dr["StateWork"].ToString() == "1") { this.pan_Work.Visible = true; Page_Work_List(); }
                if (dr["StateLanguage"].ToString() == "1")   { this.pan_Language.Visible = true; Page_Language_List(); }
                if (dr["StateSkill"].ToString() == "1") { this.pan_Skill.Visible = true; }
                if (dr["StateTrain"].ToString() == "1") { this.pan_Train.Visible = true; Page_Train_List(); }
                if (dr["StateIt"].ToString() == "1")     { this.pan_ItSkill.Visible = true; Page_ItSkill_List(); }
                if (dr["StateItem"].ToString() == "1")   { this.pan_Item.Visible = true; Page_Item_List(); }
                if (dr["StateCert"].ToString() == "1")   { this.pan_Cert.Visible = true; Page_Cert_List(); }
                if (dr["StateAddons"].ToString() == "1") { this.pan_Addons.Visible = true; Page_Addons_List(); }
            }
            // The state reader is closed only after every list has been bound, so it stays open
            // during those calls.
            dr.Close();
        }

        /// <summary>
        /// 简历主信息
        /// </summary>
        private void Page_Read_ResumeInfo()
        {
            // Repeats the Resid read and the login guard, then binds the main resume record to
            // lit_MyResume.
            string pub_NowResid = "0";
            ResumeDB myResume = new ResumeDB();
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            //获取变量信息
            string pub_Perid, pub_UserName;
            pub_Perid = Session["Perid"].ToString();
            pub_UserName = Session["perUsername"].ToString();

            DataView dv = new DataView();
            // Binding this view fires lit_MyResume_ItemDataBound once per row.
            dv = myResume.Person_Resume_ReadBasicWish(pub_Perid,pub_UserName,pub_NowResid);

            this.lit_MyResume.DataSource = dv;
            this.lit_MyResume.DataBind();
            // Disposed after DataBind, which has already read the rows into the list items.
            dv.Dispose();
        }
        /// <summary>
        /// 简历基本信息处理显示
        /// </summary>
        protected void lit_MyResume_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only Item and
            // AlternatingItem are formatted.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //获取数据
                Label lit_Flag = (Label)e.Item.FindControl("lbl_Flag");
                // Each FindControl result is used without a null check, so every one of these IDs
                // must exist in the item template.
                Label lit_ResumeLevel = (Label)e.Item.FindControl("lbl_ResumeLevel");
                Label lit_VisitState = (Label)e.Item.FindControl("lbl_VisitState");
                Label lit_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lit_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lit_HomePlace = (Label)e.Item.FindControl("lbl_HomePlace");
                Label lit_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lit_Contact1 = (Label)e.Item.FindControl("lbl_Contact1");

                //取值
                string pub_Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[29].ToString();
                string pub_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[33].ToString();
                string pub_HomePhoneState = ((DataRowView)e.Item.DataItem).Row.ItemArray[61].ToString();
                string pub_MobilePhoneState = ((DataRowView)e.Item.DataItem).Row.ItemArray[62].ToString();
                string pub_Telephone = ((DataRowView)e.Item.DataItem).Row.ItemArray[28].ToString();
                string pub_VisitState = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_WorkCountryID = ((DataRowView)e.Item.DataItem).Row.ItemArray[40].ToString();
                string pub_WorkProvinceID = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                string pub_HomeCountryID = ((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
                string pub_HomeProvinceID = ((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                string pub_Education = ((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
                string pub_ContactWay = ((DataRowView)e.Item.DataItem).Row.ItemArray[48].ToString();

                // A Flag of "1" shows its FlagSate text plain; any other value shows the same text
                // wrapped in an orange font tag.
                if(pub_Flag=="1"){
                    lit_Flag.Text = myClass.FlagSate(pub_Flag);
                }
                else
                {
                    lit_Flag.Text = "<font color=#ff6600>" + myClass.FlagSate(pub_Flag) + "</font>";
                }

                // pub_Telephone ends up as the value drawn as stars. Both phone states not "1"
                // gives "0"; exactly one not "1" gives "1", e.g. home "1" and mobile "0"; both "1"
                // keeps the value read from column 28. The result picks the image
                // ../Images/Resume/Star1_{value}.gif and is passed to Resume_Level for the alt
                // text.
                if (pub_HomePhoneState != "1" && pub_MobilePhoneState != "1")
                {
                    pub_Telephone = "0";
                }
                else if (pub_HomePhoneState != "1" || pub_MobilePhoneState != "1")
                {
                    pub_Telephone = "1";
                }
                


                //显示文本
                lit_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + pub_Telephone + ".gif width=55 height=10 alt=简历完整度：" + myClass.Resume_Level(pub_Telephone) + ">";

                // Code values are turned into text by the Publics and Systems lookups; the place,
                // degree and contact lookups all receive "1" as their last argument.
                lit_VisitState.Text = myClass.Resume_VisitState(pub_VisitState);
                lit_Sex.Text = myClass.Person_Sex(pub_Sex);
                //工作地区
                lit_WorkPlace.Text = mySys.System_Place_Read(pub_WorkCountryID, pub_WorkProvinceID, "1");
                //家庭地区
                lit_HomePlace.Text = mySys.System_Place_Read(pub_HomeCountryID, pub_HomeProvinceID, "1");
                //最高学历 
                lit_Degree.Text = mySys.System_Degree_Read(pub_Education, "1");
                //联系方式
                lit_Contact1.Text = mySys.System_Contactway_Read(pub_ContactWay, "1");


                //期望从事
                Label lit_CurrentTrade = (Label)e.Item.FindControl("lbl_CurrentTrade");
                // Labels for the current position and the wished-for job, filled from columns 9 to
                // 27 of the same row.
                Label lit_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
                Label lit_CurrentJobLevel = (Label)e.Item.FindControl("lbl_CurrentJobLevel");
                Label lit_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");
                Label lit_CurrentPay = (Label)e.Item.FindControl("lbl_CurrentPay");
                Label lit_Abroad = (Label)e.Item.FindControl("lbl_Abroad");
                Label lit_WishJobProperty = (Label)e.Item.FindControl("lbl_WishJobProperty");
                Label lit_WishTrade = (Label)e.Item.FindControl("lbl_WishTrade");
                Label lit_WishJob = (Label)e.Item.FindControl("lbl_WishJob");
                Label lit_WishWorkPlace = (Label)e.Item.FindControl("lbl_WishWorkPlace");
                Label lit_WishPay = (Label)e.Item.FindControl("lbl_WishPay");
                Label lit_OnJobDate = (Label)e.Item.FindControl("lbl_OnJobDate");

                //最近职位
                string pub_CurrentTrade = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                // Both the job code and the job type code are needed because System_JobType_Read
                // takes the pair.
                string pub_CurrentJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_CurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_CurrentJobLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string pub_WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string pub_CurrentPayUnit = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                string pub_CurrentPayCurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                string pub_CurrentPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string pub_AbroadWorkFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_WishJobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string pub_WishTrade = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string pub_WishJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                string pub_WishPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                string pub_WishPayUnit = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
                string pub_WishPayCurrency = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                string pub_WishPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
                string pub_NegotiablePay = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string pub_OnDateType = ((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
                string pub_OnDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();

                //行业
                lit_CurrentTrade.Text = mySys.System_Trade_Read(pub_CurrentTrade, "1");
                //职位
                lit_CurrentJob.Text = mySys.System_JobType_Read(pub_CurrentJob, pub_CurrentJobType, "1");
                //职位
                lit_CurrentJobLevel.Text = myClass.Person_CurrentJobLevel(pub_CurrentJobLevel);
                //工作年限
                lit_WorkYears.Text = myClass.Public_WorkYears(pub_WorkYears);
                // Current pay is shown only when the amount is non-empty, built as unit text +
                // amount + currency text, e.g. PayType(unit) + "5000" + PayCurrency(currency);
                // otherwise the label keeps its template text.
                if (pub_CurrentPay.Length > 0)
                {
                    lit_CurrentPay.Text = myClass.Public_PayType(pub_CurrentPayUnit) + pub_CurrentPay + myClass.Public_PayCurrency(pub_CurrentPayCurrency);
                }

                //可我外派
                lit_Abroad.Text = myClass.Person_Abroad(pub_AbroadWorkFlag);
                //性质
                lit_WishJobProperty.Text = myClass.Public_JobProperty(pub_WishJobProperty);
                //行业
                if (pub_WishTrade != System.DBNull.Value.ToString())
                {
                    // A DBNull column becomes an empty string through ToString and matches the
                    // test above, so this block is skipped. The list is '|'-separated with a
                    // trailing '|', and the loop stops at Length-1 to drop the empty last piece:
                    // "3|7|" gives "3","7","" and only 3 and 7 are looked up.
                    string[] strTrade = pub_WishTrade.Split('|');
                    string strTradeName;
                    for (int t = 0; t < strTrade.Length - 1; t++)
                    {
                        strTradeName = "";
                        strTradeName = mySys.System_Trade_Read(strTrade[t].ToString(), "1");
                        // Codes whose lookup returns an empty name are left out; each found name
                        // is followed by a <br>.
                        if (strTradeName != "")
                            lit_WishTrade.Text = lit_WishTrade.Text + strTradeName + "<br>";
                    }
                }

                //职位类别
                if (pub_WishJob != System.DBNull.Value.ToString())
                {
                    // Each piece holds two codes joined by '-', e.g. "10-3|12-5|" yields the pairs
                    // (10,3) and (12,5), each passed to System_JobType_Read. The trailing empty
                    // piece is skipped by the Length-1 bound.
                    string[] strWishJobType = pub_WishJob.Split('|');
                    string[] strJobType;
                    string strName;
                    for (int j = 0; j < strWishJobType.Length - 1; j++)
                    {
                        strJobType = strWishJobType[j].Split('-');
                        strName = "";
                        strName = mySys.System_JobType_Read(strJobType[0].ToString(), strJobType[1].ToString(), "1");
                        if (strName != "") lit_WishJob.Text = lit_WishJob.Text + strName + "<br>";
                    }
                }

                //地区
                if (pub_WishPlace != System.DBNull.Value.ToString())
                {
                    // Places use the same "a-b|" format as the job types. Names are joined by
                    // prefixing each one with "、".
                    string[] strWishJobPlace = pub_WishPlace.Split('|');
                    string[] strPlace;
                    string strPlaceName;
                    for (int p = 0; p < strWishJobPlace.Length - 1; p++)
                    {
                        strPlace = strWishJobPlace[p].Split('-');
                        strPlaceName = "";
                        strPlaceName = mySys.System_Place_Read(strPlace[0].ToString(), strPlace[1].ToString(), "1");
                        if (strPlaceName != "") lit_WishWorkPlace.Text = lit_WishWorkPlace.Text + "、"  + strPlaceName;
                    }

                    // The separator is a single character, so Substring(1) strips only the leading
                    // one: "、A、B" becomes "A、B".
                    if (lit_WishWorkPlace.Text.Length > 0)
                        lit_WishWorkPlace.Text = lit_WishWorkPlace.Text.Substring(1).ToString();

                }

                //期望薪水
                if (pub_WishPay.Length > 0)
                    lit_WishPay.Text = myClass.Public_PayType(pub_WishPayUnit) + pub_WishPay + myClass.Public_PayCurrency(pub_WishPayCurrency);
                // Negotiable pay appends " 面议" to whatever the label holds, so it also appears
                // when no amount is set. For the start date below, a type other than "0" is shown
                // through Person_OnDateType and "0" shows the stored date text as is.
                if (pub_NegotiablePay == "1")
                    lit_WishPay.Text = lit_WishPay.Text + " 面议";


                //到岗时间
                if (pub_OnDateType != "0")
                    lit_OnJobDate.Text = myClass.Person_OnDateType(pub_OnDateType);
                else
                    lit_OnJobDate.Text = pub_OnDate;

                //自我评价
                string pub_SelfAppraise = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                // lbl_Appraise is a page-level label, not part of the item, so with several rows
                // the last non-empty text wins. Empty text leaves the label as the template set
                // it.
                if (pub_SelfAppraise.Length > 0)
                {
                    // The text is encoded first and the <br> and &nbsp; markup is added
                    // afterwards. Reversing the order would encode the added tags too, and they
                    // would show as literal text.
                    pub_SelfAppraise = HttpUtility.HtmlEncode(pub_SelfAppraise);
                    pub_SelfAppraise = pub_SelfAppraise.Replace("\n", "<br>");
                    pub_SelfAppraise = pub_SelfAppraise.Replace(" ", "&nbsp;");
                    lbl_Appraise.Text = pub_SelfAppraise;
                }

                //技能说明
                string pub_SkillDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[60].ToString();
                // Same encode-then-markup sequence as the self appraisal, so user text cannot
                // inject tags while line breaks and spaces still render.
                if (pub_SkillDesc.Length > 0)
                {
                    pub_SkillDesc = HttpUtility.HtmlEncode(pub_SkillDesc);
                    pub_SkillDesc = pub_SkillDesc.Replace("\n", "<br>");
                    pub_SkillDesc = pub_SkillDesc.Replace(" ", "&nbsp;");
                    lbl_SkillDesc.Text = pub_SkillDesc;
                }

            }
        }
        #endregion
    
        //==========================================================教育经历[8]
        #region 教育经历
        private void Page_Educate_List()
        {
            //获取变量信息
            string pub_Perid;
            // Repeats the Resid read and login guard; it is only reached from Page_CheckPage when
            // the education flag is "1".
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            // The same Perid and Resid pair scopes the rows to this person's resume; binding fires
            // lit_Educate_ItemDataBound per row.
            DataView dv = myResume.Person_Educate_List(pub_Perid,pub_NowResid,"1");
            this.lit_Educate.DataSource = dv;
            this.lit_Educate.DataBind();
            dv.Dispose();
        }
        #region 教育经历数据处理
        /// <summary>
        /// 教育经历数据处理
        /// </summary>
        protected void lit_Educate_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The column map above lists the positions this handler relies on.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_EducateDate    = (Label)e.Item.FindControl("lbl_EducateDate");
                Label lit_EducateDegree  = (Label)e.Item.FindControl("lbl_EducateDegree");

                //            Resume_Educate.Resid,                            0
                //            Resume_Educate.SchoolState,                      1
                //            Resume_Educate.FullPartFlag,                     2
                //            Resume_Educate.StartYear,                        3
                //            Resume_Educate.StartMonth,                       4
                //            Resume_Educate.EndYear,                          5
                //            Resume_Educate.EndMonth,                         6
                //            Resume_Educate.SchoolName,                       7
                //            Resume_Educate.Degree AS Education,              8
                //            Resume_Educate.SchoolSpecial,                    9
                //            Resume_Educate.SpecAttribute                     10

                string pub_StartYear  = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // Years and months are joined as text without padding or validation.
                string pub_StartMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear    = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth   = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string pub_Education  = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                //起始日期 或 时间
                lit_EducateDate.Text =pub_StartYear + "年" + pub_StartMonth + "月" + " - ";

                // An end year of "0" marks an ongoing entry: 2015, 9, 0 renders as "2015年9月 - 至今",
                // while 2015, 9, 2019, 7 renders as "2015年9月 - 2019年7月".
                if (pub_EndYear == "0")
                {
                    lit_EducateDate.Text = lit_EducateDate.Text + "至今";
                }
                else
                {
                    lit_EducateDate.Text = lit_EducateDate.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                }


                //学历
                lit_EducateDegree.Text = mySys.System_Degree_Read(pub_Education, "1");
            }

        }
        #endregion
        #endregion


        //=============================================工作经历[7]
        /// <summary>
        /// 工作经历
        /// </summary>
        private void Page_Work_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern as the education list, feeding
            // lit_Work_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            // The "1" argument is passed through as it is in every section list call.
            DataView dv = myResume.Person_Work_List(pub_Perid, pub_NowResid, "1");
            this.lit_Work.DataSource = dv;
            this.lit_Work.DataBind();
            dv.Dispose();

        }
        #region 工作经历数据处理
        /// <summary>
        /// 工作经历数据处理
        /// </summary>
        protected void lit_Work_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Uses the same column positions 3 to 6 for start and end as the education rows.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_WorkDate = (Label)e.Item.FindControl("lbl_WorkDate");

                string pub_StartYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_StartMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                //起始日期 或 时间
                lit_WorkDate.Text = pub_StartYear + "年" + pub_StartMonth + "月" + " - ";

                // End year "0" again renders as "至今"; any other year prints the end year and
                // month.
                if (pub_EndYear == "0")
                {
                    lit_WorkDate.Text = lit_WorkDate.Text + "至今";
                }
                else
                {
                    lit_WorkDate.Text = lit_WorkDate.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                }
            }

        }
        #endregion
        //======================================================工作经历


        //=======================================================语言能力[8]
        #region 语言能力
        private void Page_Language_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern, feeding lit_Language_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            DataView dv = myResume.Person_Language_List(pub_Perid, pub_NowResid, "1");
            this.lit_Language.DataSource = dv;
            this.lit_Language.DataBind();
            dv.Dispose();

        }
        /// <summary>
        /// 语言能力数据处理
        /// </summary>
        protected void lit_Language_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_Language = (Label)e.Item.FindControl("lbl_LanguageName");
                Label lit_Mastery  = (Label)e.Item.FindControl("lbl_Mastery");

                // Columns 3 and 4 hold the language code and the mastery code.
                string pub_LanguageID= ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Mastery   = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                //语言类别
                lit_Language.Text = mySys.System_Language_Read(pub_LanguageID, "1");
                // Mastery text comes from Person_LanguageMastery, the same mapping the IT skill
                // rows use.
                lit_Mastery.Text = myClass.Person_LanguageMastery(pub_Mastery);
            }

        }
        #endregion
        //======================================================语言能力


        //===============================================================培训经历[7]
        #region 培训经历
        private void Page_Train_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern, feeding lit_Train_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            DataView dv = myResume.Person_Train_List(pub_Perid, pub_NowResid, "1");
            this.lit_Train.DataSource = dv;
            this.lit_Train.DataBind();
            dv.Dispose();

        }
        /// <summary>
        /// 培训经历数据处理
        /// </summary>
        protected void lit_Train_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Training rows share the start and end column positions and the date format of the
            // education rows.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_TrainDate = (Label)e.Item.FindControl("lbl_TrainDate");

                string pub_StartYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_StartMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();


                //起始日期 或 时间
                lit_TrainDate.Text = pub_StartYear + "年" + pub_StartMonth + "月" + " - ";

                // End year "0" renders as "至今".
                if (pub_EndYear == "0")
                {
                    lit_TrainDate.Text = lit_TrainDate.Text + "至今";
                }
                else
                {
                    lit_TrainDate.Text = lit_TrainDate.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                }

            }
        }
        #endregion



        //==============================================IT技能[8]
        #region IT技能
        private void Page_ItSkill_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern, feeding lit_ItSkill_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            DataView dv = myResume.Person_ItSkill_List(pub_Perid,pub_NowResid,"1");
            this.lit_ItSkill.DataSource = dv;
            this.lit_ItSkill.DataBind();
            dv.Dispose();
        }
        /// <summary>
        /// Skill names need both the group code and the name code, read from columns 3 and 4.
        /// </summary>
        protected void lit_ItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_SkillName    = (Label)e.Item.FindControl("lbl_SkillName");
                Label lit_Mastery      = (Label)e.Item.FindControl("lbl_ItSkillMastery");

                // Column 5 holds the mastery code, which is shown through Person_LanguageMastery
                // as for languages.
                string pub_SkillGroup =((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_SkillName = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_SkillMastery =((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();


                //技能
                lit_SkillName.Text = mySys.System_ItSkill_Read(pub_SkillGroup, pub_SkillName, "1");
                //掌握程度
                lit_Mastery.Text = myClass.Person_LanguageMastery(pub_SkillMastery);

            }
        }
        #endregion


        //=================================================项目经验[8]
        #region 项目经验
        /// <summary>
        /// 项目经验
        /// </summary>
        private void Page_Item_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern, feeding lit_Item_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            DataView dv = myResume.Person_Item_List(pub_Perid, pub_NowResid, "1");
            this.lit_Item.DataSource = dv;
            this.lit_Item.DataBind();
            dv.Dispose();

        }
        /// <summary>
        /// 项目经验
        /// </summary>
        protected void lit_Item_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Project rows use the same columns 3 to 6 and date rules as the other dated sections.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_ItemDate = (Label)e.Item.FindControl("lbl_ItemDate");

                string pub_StartYear  = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_StartMonth = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_EndYear    = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_EndMonth   = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                //起始日期 或 时间
                lit_ItemDate.Text = pub_StartYear + "年" + pub_StartMonth + "月" + " - ";
                // End year "0" renders as "至今"; otherwise the end year and month follow the dash.
                if (pub_EndYear == "0")
                {
                    lit_ItemDate.Text = lit_ItemDate.Text + "至今";
                }
                else
                {
                    lit_ItemDate.Text = lit_ItemDate.Text + pub_EndYear + "年" + pub_EndMonth + "月";
                }

            }
        }
        #endregion


        //==================================================================资格证书[8]
        #region 资格证书
        /// <summary>
        /// 资格证书
        /// </summary>
        private void Page_Cert_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern, feeding lit_Cert_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            DataView dv = myResume.Person_Certificate_List(pub_Perid, pub_NowResid, "1");
            this.lit_Cert.DataSource = dv;
            this.lit_Cert.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// 资格证书
        /// </summary>
        protected void lit_Cert_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Certificates carry one obtain date, not a range, so no "至今" case applies.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_ObtainDate = (Label)e.Item.FindControl("lbl_ObtainDate");
                Label lit_CertName   = (Label)e.Item.FindControl("lbl_CertName");

                string pub_ObtainYear     = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_ObtainMonth    = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_CertificateGroup = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string pub_CertificateName  = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                // When column 7 holds free text, that text is shown HTML-encoded in place of the
                // group and name lookup; when it is empty, System_Certificate_Read's result is
                // assigned as returned.
                string pub_CertificateOher  = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                //获取时间
                lit_ObtainDate.Text = pub_ObtainYear + "年" + pub_ObtainMonth + "月";


                //证书类别
                if (pub_CertificateOher.Length > 0)
                    lit_CertName.Text = HttpUtility.HtmlEncode(pub_CertificateOher);
                else
                    lit_CertName.Text = mySys.System_Certificate_Read(pub_CertificateGroup, pub_CertificateName, "1");

            }
        }
        #endregion

        //==============================================================补充信息
        #region 补充信息
        /// <summary>
        /// 补充信息
        /// </summary>
        private void Page_Addons_List()
        {
            //获取变量信息
            string pub_Perid;
            // Same guard and binding pattern, feeding lit_Addons_ItemDataBound.
            string pub_NowResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_NowResid = myClass.ReplaceString(Request.Params["Resid"].ToString());

            //判断是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_NowResid.ToString());

            pub_Perid = Session["Perid"].ToString();

            // Only the topic column is formatted in code; any other fields of these rows come from
            // the item template.
            DataView dv = myResume.Person_Addons_List(pub_Perid, pub_NowResid, "1");
            this.lit_Addons.DataSource = dv;
            this.lit_Addons.DataBind();
            dv.Dispose();

        }

        /// <summary>
        /// 补充信息
        /// </summary>
        protected void lit_Addons_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lit_Topic = (Label)e.Item.FindControl("lbl_Topic");

                string pub_AddonTopic= ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // Column 3 holds the topic code, mapped to text by Person_AddonsTopic.
                lit_Topic.Text = myClass.Person_AddonsTopic(pub_AddonTopic);
            }

        }
        #endregion
    }
}
