/*
 * Renders a read-only, English-language view of one resume owned by the signed-in person, using
 * the Resid query parameter. Page_Load runs four steps in order, only on the first request: a
 * sign-in check, a site-status check, an ownership check that also shows or hides each section
 * panel, and finally the binding of the basic-information list. Each enabled section binds its own
 * DataList by reading Resid and Perid again from the request and session. Each DataList's
 * ItemDataBound handler turns coded columns, read by position, into display text through lookup
 * helpers on Pub and Sys.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
namespace DranoVio.c_Resume
{
    /// <summary>
    /// Page class; nothing is rebuilt on postback, so all labels and lists hold whatever the first
    /// request bound.
    /// </summary>
    public class Res_Resume_EnUpdate : System.Web.UI.Page
    {
        /// <summary>
        /// Site name copied from the WebName column in Page_Default; it stays null when the
        /// parameter reader is null.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Taken from Session["Subid"] in Page_Load before any other step runs, because
        /// Page_Default passes it to System_Parameter_Title.
        /// </summary>
        public string pub_Subid;
        /// <summary>
        /// Set only after the ownership query in Resume_MyReadResume succeeds, and only to a value
        /// that passed int.TryParse or was reset to "0"; the methods that use a local of the same
        /// name do not touch this field.
        /// </summary>
        public string pub_Resid;
        /// <summary>
        /// Each section's DataList sits inside the panel with the matching suffix, so a hidden
        /// panel hides its list even if the list was never bound.
        /// </summary>
        protected DataList lit_MyResume;
        protected DataList lit_Educate;
        protected Panel pan_Educate;
        protected DataList lit_Work;
        protected Panel pan_Work;
        protected DataList lit_Language;
        protected Panel pan_Language;
        /// <summary>
        /// pan_Skill and pan_Appraise have no DataList; their text comes from lbl_SkillDesc and
        /// lbl_Appraise, which lit_MyResume_ItemDataBound fills.
        /// </summary>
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
        /// These page-level labels are written from inside the lit_MyResume item handler, not from
        /// any section loader.
        /// </summary>
        protected Label lbl_SkillDesc;
        protected Label lbl_Appraise;
        /// <summary>
        /// Helper instances are created fresh with each page object; Sys is the instance the item
        /// handlers use for code-to-name lookups.
        /// </summary>
        Publics Pub = new Publics();
        Database Data = new Database();
        Systems Sys = new Systems();
        ResumeDB Resume = new ResumeDB();
        /// <summary>
        /// Bound to Load in OnInit.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing Subid sends the visitor to the site index; Response.Redirect with one
            // argument ends the request, so later steps do not run for such visitors.
            if (Session["Subid"] == null)
            { Response.Redirect("../Index.aspx"); }
            else
            { pub_Subid = Session["Subid"].ToString(); }
            // The order matters: Page_Default needs pub_Subid, and the ownership check in
            // Resume_MyReadResume must run before Content_Read binds any resume data.
            if (!Page.IsPostBack)
            {
                Purview();
                Page_Default();
                Resume_MyReadResume();
                Content_Read();
            }
        }
        /// <summary>
        /// Only checks sign-in; it reads Resid solely to build the return URL for the login page.
        /// </summary>
        void Purview()
        {
            // A local that hides the field of the same name, so the field is left unchanged here.
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            //----------------用户身份-----------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                // The return URL is the current path plus ?Resid=, so after logging in the person
                // comes back to this same resume.
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
        }
        /// <summary>
        /// Reads site parameters for the current Subid and stops the page when the site is switched
        /// off.
        /// </summary>
        void Page_Default()
        {
            // A local Systems instance hides the Sys field; only this method uses it.
            Systems Sys = new Systems();
            SqlDataReader Reader;
            Reader = Sys.System_Parameter_Title(pub_Subid);
            if (Reader != null)
            {
                // The WebState column is compared as text, so only the exact string "False" closes
                // the site; CloseInfo is written out as the whole response and Response.End stops
                // the later loaders.
                if (Reader["WebState"].ToString() == "False")
                {
                    Response.Write(Reader["CloseInfo"].ToString());
                    Reader.Close();
                    Response.End();
                }
                // Reached only while the site is open, so pub_WebName is set on every request that
                // goes on to render.
                pub_WebName = Reader["WebName"].ToString();
                Reader.Close();
            }
        }

        /// <summary>
        /// Wires Page_Load to the Load event before base initialization runs, so the handler is in
        /// place when Load fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }
        //==============================简历基本信息资料====================================
        void Resume_MyReadResume()
        {
            //--------------获取登录人员的编号和名称----------------
            string Perid;
            // Checks that the signed-in person owns the requested resume, caches the checked id,
            // then shows each section panel whose English state flag is "1" and binds that
            // section's list.
            string perUsername;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            //----------------用户身份-----------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();
            //--------------------------------------权限判断---------------------------------------
            int iResid;
            // A Resid that is not a whole number is replaced by "0" before it goes into the SQL
            // text; for example "12abc" becomes "0", which matches no resume and leads to the
            // error redirect.
            if (!int.TryParse(pub_Resid, out iResid))
            { pub_Resid = "0"; }
            // The row must match both the session's Perid and the Resid, so a valid id that
            // belongs to another person fails the check the same way a missing one does.
            string strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + Perid.ToString() + " And Resid=" + pub_Resid.ToString();
            if (Data.ReaderFlag(strSql) == false)//该登录的人员不存在
            {
                // Param=1001 and the Prevurl are passed to the shared error page;
                // Response.Redirect already ends the request here.
                Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                Response.End();
            }
            // ---------缓存简历编号---------------
            this.pub_Resid = pub_Resid;
            //-----------------------------默认清空所有项目-------------------------------
            pan_Appraise.Visible = false;
            // Every panel starts hidden, so a section appears only when its flag below is exactly
            // "1", and all stay hidden if the state query returns no row.
            pan_Educate.Visible = false;
            pan_Work.Visible = false;
            pan_Language.Visible = false;
            pan_Skill.Visible = false;
            pan_Train.Visible = false;
            pan_ItSkill.Visible = false;
            pan_Item.Visible = false;
            pan_Cert.Visible = false;
            pan_Addons.Visible = false;
            // The state reader is read once; only its first row decides which sections appear.
            SqlDataReader State = Resume.Person_Resume_ReadState(Perid, perUsername, pub_Resid);
            // With no row returned, the page still binds basic information in Content_Read, but
            // every section panel stays hidden.
            if (State.Read())
            {
                // The appraisal panel only becomes visible here; its text is set later, when
                // Content_Read binds lit_MyResume.
                if (State["EnStateAppraise"].ToString() == "1")//状态开启
                {
                    pan_Appraise.Visible = true;
                }
                //-------------------教育经历-----------------------------------
                if (State["EnStateEducate"].ToString() == "1")//状态开启
                {
                    // Each section loader binds only when its flag is on, so lists for hidden
                    // sections are never queried.
                    pan_Educate.Visible = true;
                    Resume_MyReadEducate();
                }
                //-------------------工作经历-----------------------------------
                if (State["EnStateWork"].ToString() == "1")//状态开启
                {
                    pan_Work.Visible = true;
                    Resume_MyReadWork();
                }
                //-------------------语言技能-----------------------------------
                if (State["EnStateLanguage"].ToString() == "1")//状态开启
                {
                    pan_Language.Visible = true;
                    Resume_MyReadLanguage();
                }
                //-------------------其他技能-----------------------------------
                if (State["EnStateSkill"].ToString() == "1")//状态开启
                {
                    // Skill has no list loader; lbl_SkillDesc is filled from column 11 of the
                    // basic-information row.
                    pan_Skill.Visible = true;
                }
                //-------------------培训经历-----------------------------------
                if (State["EnStateTrain"].ToString() == "1")//状态开启
                {
                    pan_Train.Visible = true;
                    Resume_MyReadTrain();
                }
                //-------------------IT技能-----------------------------------
                if (State["EnStateIt"].ToString() == "1")//状态开启
                {
                    pan_ItSkill.Visible = true;
                    Resume_MyReadItSkill();
                }
                //-------------------作品展示-----------------------------------
                if (State["EnStateItem"].ToString() == "1")//状态开启
                {
                    pan_Item.Visible = true;
                    Resume_MyReadItem();
                }
                //-------------------资格证书-----------------------------------
                if (State["EnStateCert"].ToString() == "1")//状态开启
                {
                    pan_Cert.Visible = true;
                    Resume_MyReadCert();
                }
                //-------------------附加信息-----------------------------------
                if (State["EnStateAddons"].ToString() == "1")//状态开启
                {
                    pan_Addons.Visible = true;
                    Resume_MyReadAddons();
                }
            }
            // Closed after all section loaders have run; each loader opens its own DataView, not
            // this reader.
            State.Close();
        }
        //==============================简历基本信息资料====================================
        void Content_Read()
        {
            // Binds the single basic-information and job-wish view to lit_MyResume; every
            // page-level detail shown from it is produced in lit_MyResume_ItemDataBound.
            string Perid;
            string perUsername;
            string pub_Resid = "0";
            // A local ResumeDB hides the Resume field; the request's Resid is read again here
            // rather than taken from the cached field.
            ResumeDB Resume = new ResumeDB();
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            //----------------用户身份-----------------
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            perUsername = Session["perUsername"].ToString();
            DataView dv = new DataView();
            // The DataView returned by the helper replaces the empty one created just above.
            dv = Resume.Person_Resume_ReadEnBasicWish(Perid, perUsername, pub_Resid);
            lit_MyResume.DataSource = dv;
            lit_MyResume.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_MyResume_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // The single | evaluates both comparisons; the effect is the same as ||. Header,
            // footer and separator items are skipped because they carry no DataRowView.
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_Flag");
                Label Labelsub2 = (Label)e.Item.FindControl("lbl_ResumeLevel");
                Label Labelsub3 = (Label)e.Item.FindControl("lbl_VisitState");
                Label Labelsub4 = (Label)e.Item.FindControl("lbl_Sex");
                Label Labelsub5 = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label Labelsub6 = (Label)e.Item.FindControl("lbl_HomePlace");
                Label Labelsub7 = (Label)e.Item.FindControl("lbl_Degree");
                Label Labelsub8 = (Label)e.Item.FindControl("lbl_Contact1");
                // All values are read by column position from the view returned by
                // Person_Resume_ReadEnBasicWish, so reordering its columns changes what every
                // label shows; several variable numbers differ from their column indexes.
                string Ivalue2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue3, Ivalue31, Ivalue32, Ivalue33;
                string Ivalue6 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                Ivalue31 = ((DataRowView)e.Item.DataItem).Row.ItemArray[31].ToString();//简历完整度
                Ivalue32 = ((DataRowView)e.Item.DataItem).Row.ItemArray[58].ToString();//选择求职
                Ivalue33 = ((DataRowView)e.Item.DataItem).Row.ItemArray[59].ToString();//选择招聘
                Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[60].ToString();
                string Ivalue34 = ((DataRowView)e.Item.DataItem).Row.ItemArray[34].ToString();
                string Ivalue41 = ((DataRowView)e.Item.DataItem).Row.ItemArray[41].ToString();
                // Ivalue46 holds column 42, Ivalue42 column 43, Ivalue47 column 44, Ivalue7 column
                // 45 and Ivalue9 column 49; the place lookups below pair 41 with 42 and 43 with
                // 44.
                string Ivalue46 = ((DataRowView)e.Item.DataItem).Row.ItemArray[42].ToString();
                string Ivalue42 = ((DataRowView)e.Item.DataItem).Row.ItemArray[43].ToString();
                string Ivalue47 = ((DataRowView)e.Item.DataItem).Row.ItemArray[44].ToString();
                string Ivalue7 = ((DataRowView)e.Item.DataItem).Row.ItemArray[45].ToString();
                string Ivalue9 = ((DataRowView)e.Item.DataItem).Row.ItemArray[49].ToString();

                //=====================================================
                if (Ivalue3 == "1")
                {
                    // A flag of "1" is shown as plain text; any other value is formatted by
                    // FlagSate and wrapped in an orange font tag.
                    Labelsub1.Text = Pub.FlagSate(Ivalue3);
                }
                else
                {
                    Labelsub1.Text = "<font color=#ff6600>" + Pub.FlagSate(Ivalue3) + "</font>";
                }
                //=====================================================
                if (Ivalue32 != "1" && Ivalue33 != "1")
                {
                    // Columns 58 and 59 override the stored completeness level: both not "1" gives
                    // level "0", exactly one not "1" gives "1", and only when both are "1" is the
                    // value from column 31 kept. For example 58="1" and 59="0" yields "1".
                    Ivalue31 = "0";
                }
                else if (Ivalue32 != "1" || Ivalue33 != "1")
                {
                    Ivalue31 = "1";
                }
                // The level picks the image file Star1_<level>.gif, and Resume_Level supplies the
                // alt text for the same level.
                Labelsub2.Text = "<img src=../Images/Resume/Star1_" + Ivalue31.ToString() + ".gif width=55 height=10 alt=简历完整度：" + Pub.Resume_Level(Ivalue31.ToString()) + ">";
                //=====================================================
                Labelsub3.Text = Pub.Resume_VisitState(Ivalue6);
                Labelsub4.Text = Pub.Person_EnSex(Ivalue34);
                // Each lookup takes a pair of codes and the same "2" argument that the section
                // lists pass to their own lookups.
                Labelsub5.Text = Sys.System_Place_Read(Ivalue41, Ivalue46, "2");
                Labelsub6.Text = Sys.System_Place_Read(Ivalue42, Ivalue47, "2");
                Labelsub7.Text = Sys.System_Degree_Read(Ivalue7, "2");
                Labelsub8.Text = Sys.System_Contactway_Read(Ivalue9, "2");
                //=================================================
                Label Labelsub12 = (Label)e.Item.FindControl("lbl_CurrentTrade");
                Label Labelsub13 = (Label)e.Item.FindControl("lbl_CurrentJob");
                Label Labelsub10 = (Label)e.Item.FindControl("lbl_CurrentJobLevel");
                Label Labelsub9 = (Label)e.Item.FindControl("lbl_WorkYears");
                Label Labelsub11 = (Label)e.Item.FindControl("lbl_CurrentPay");
                Label Labelsub14 = (Label)e.Item.FindControl("lbl_Abroad");
                //--------求职意向
                Label Labelsub23 = (Label)e.Item.FindControl("lbl_WishJobProperty");
                Label Labelsub24 = (Label)e.Item.FindControl("lbl_WishTrade");
                Label Labelsub25 = (Label)e.Item.FindControl("lbl_WishJob");
                Label Labelsub26 = (Label)e.Item.FindControl("lbl_WishWorkPlace");
                Label Labelsub27 = (Label)e.Item.FindControl("lbl_WishPay");
                Label Labelsub28 = (Label)e.Item.FindControl("lbl_OnJobDate");
                string Ivalue12 = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string Ivalue13 = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string Ivalue14 = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string Ivalue15 = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                string Ivalue16 = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                string Ivalue17 = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string Ivalue18 = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string Ivalue19 = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                string Ivalue20 = ((DataRowView)e.Item.DataItem).Row.ItemArray[20].ToString();
                string Ivalue21 = ((DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();
                string Ivalue22 = ((DataRowView)e.Item.DataItem).Row.ItemArray[22].ToString();
                string Ivalue23 = ((DataRowView)e.Item.DataItem).Row.ItemArray[23].ToString();
                string Ivalue24 = ((DataRowView)e.Item.DataItem).Row.ItemArray[24].ToString();
                string Ivalue25 = ((DataRowView)e.Item.DataItem).Row.ItemArray[25].ToString();
                string Ivalue26 = ((DataRowView)e.Item.DataItem).Row.ItemArray[26].ToString();
                string Ivalue27 = ((DataRowView)e.Item.DataItem).Row.ItemArray[27].ToString();
                string Ivalue28 = ((DataRowView)e.Item.DataItem).Row.ItemArray[28].ToString();
                string Ivalue29 = ((DataRowView)e.Item.DataItem).Row.ItemArray[29].ToString();
                string Ivalue30 = ((DataRowView)e.Item.DataItem).Row.ItemArray[30].ToString();

                Labelsub12.Text = Sys.System_Trade_Read(Ivalue12, "2");
                Labelsub13.Text = Sys.System_JobType_Read(Ivalue13, Ivalue14, "2");
                Labelsub10.Text = Pub.Person_EnCurrentJobLevel(Ivalue15);
                Labelsub9.Text = Pub.Public_EnWorkYears(Ivalue16);
                // The current pay is shown only when the amount column 20 is non-empty; the amount
                // is HTML-encoded while the type and currency come from formatters.
                if (Ivalue20.Length > 0)
                { Labelsub11.Text = Pub.Public_EnPayType(Ivalue18) + HttpUtility.HtmlEncode(Ivalue20) + Pub.Public_EnPayCurrency(Ivalue19); }
                Labelsub14.Text = Pub.Person_EnAbroad(Ivalue17);
                //----------------------------------
                Labelsub23.Text = Pub.Public_EnJobProperty(Ivalue21);
                // DBNull.Value.ToString() is the empty string, so this test only skips an empty
                // column.
                if (Ivalue22 != System.DBNull.Value.ToString())
                {
                    string[] vTemp1 = Ivalue22.Split('|');
                    // The loop stops one short of the split length, so the list must end with a
                    // separator; for example "3|7|" splits into "3", "7", "" and looks up only 3
                    // and 7. Codes whose lookup returns an empty name are left out.
                    for (int i = 0; i < vTemp1.Length - 1; i++)
                    {
                        string sTradeName;
                        sTradeName = "";
                        sTradeName = Sys.System_Trade_Read(vTemp1[i].ToString(), "2");
                        if (sTradeName != "")
                        {
                            Labelsub24.Text = Labelsub24.Text + sTradeName + "<br>";
                        }
                    }
                }
                //截取数据
                if (Ivalue23 != System.DBNull.Value.ToString())
                {
                    string[] vTemp2 = Ivalue23.Split('|');
                    for (int i = 0; i < vTemp2.Length - 1; i++)
                    {
                        string sJobTypeName;
                        // Each job segment must have the form first-second; a segment with no '-'
                        // has no element 1, and the indexing throws.
                        string[] vTemp4 = vTemp2[i].Split('-');
                        sJobTypeName = "";
                        sJobTypeName = Sys.System_JobType_Read(vTemp4[0].ToString(), vTemp4[1].ToString(), "2");
                        if (sJobTypeName != "")
                        {
                            Labelsub25.Text = Labelsub25.Text + sJobTypeName + "<br>";
                        }
                    }
                }
                if (Ivalue24 != System.DBNull.Value.ToString())
                {
                    string[] vTemp3 = Ivalue24.Split('|');
                    for (int i = 0; i < vTemp3.Length - 1; i++)
                    {
                        string sPlaceName;
                        string[] vTemp4 = vTemp3[i].Split('-');
                        sPlaceName = "";
                        sPlaceName = Sys.System_Place_Read(vTemp4[0].ToString(), vTemp4[1].ToString(), "2");
                        if (sPlaceName != "")
                        {
                            // Every place name is added with a leading "、"; for example "1-2|3-4|"
                            // builds "、A、B".
                            Labelsub26.Text = Labelsub26.Text + "、" + sPlaceName;
                        }
                    }
                    // Removes the single leading separator, turning "、A、B" into "A、B"; the length
                    // test avoids calling Substring(1) on empty text.
                    if (Labelsub26.Text.Length > 0) Labelsub26.Text = Labelsub26.Text.Substring(1).ToString();
                }
                if (Ivalue27.Length > 0)
                {
                    Labelsub27.Text = Pub.Public_EnPayType(Ivalue25) + HttpUtility.HtmlEncode(Ivalue27) + Pub.Public_EnPayCurrency(Ivalue26);
                }
                // Column 28 set to "1" adds " Interview" after the expected pay, and adds it even
                // when no pay amount was shown.
                if (Ivalue28 == "1")
                {
                    Labelsub27.Text = Labelsub27.Text + " Interview";
                }
                // A non-zero column 29 is a coded start-date type; "0" means a free-text date,
                // which is HTML-encoded from column 30.
                if (Ivalue29 != "0")
                {
                    Labelsub28.Text = Pub.Person_EnOnDateType(Ivalue29);
                }
                else
                { Labelsub28.Text = HttpUtility.HtmlEncode(Ivalue30); }
                //------------------------------
                string Ivalue8;
                string Ivalue11;
                //------------------------------
                Ivalue8 = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                // Encode first, then insert <br> and &nbsp;. In the other order the inserted tags
                // would be escaped and show as literal text.
                if (Ivalue8.Length > 0)
                {
                    Ivalue8 = HttpUtility.HtmlEncode(Ivalue8);
                    Ivalue8 = Ivalue8.Replace("\n", "<br>");
                    Ivalue8 = Ivalue8.Replace(" ", "&nbsp;");
                    // lbl_Appraise belongs to the page, not the item, so if more than one row were
                    // bound, each later non-empty row would overwrite it.
                    lbl_Appraise.Text = Ivalue8;
                }
                Ivalue11 = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                if (Ivalue11.Length > 0)
                {
                    Ivalue11 = HttpUtility.HtmlEncode(Ivalue11);
                    Ivalue11 = Ivalue11.Replace("\n", "<br>");
                    Ivalue11 = Ivalue11.Replace(" ", "&nbsp;");
                    // Same encode-then-format step for the skill description; an empty column 11
                    // leaves lbl_SkillDesc at its markup value.
                    lbl_SkillDesc.Text = Ivalue11;
                }
            }
        }
        //==============================教育经历资料====================================
        void Resume_MyReadEducate()
        {
            // Loads the education rows for this person and resume; the loaders for the other
            // sections follow the same steps with their own list call.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            // The "2" argument is passed to each list call; the DataView is disposed right after
            // binding, because DataBind has already copied the rows into items.
            DataView dv = Resume.Person_Educate_List(Perid, pub_Resid, "2");
            lit_Educate.DataSource = dv;
            lit_Educate.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Educate_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_EducateDate");
                Label Labelsub2 = (Label)e.Item.FindControl("lbl_EducateDegree");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Ivalue6 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string Ivalue8 = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                // Dates are built as start/end pairs from columns 3 to 6; an end year of "0" shows
                // "Present", for example "2015/9 - Present", otherwise "2015/9 - 2019/7".
                Labelsub1.Text = Ivalue3 + "/" + Ivalue4 + " - ";
                if (Ivalue5 == "0")
                { Labelsub1.Text = Labelsub1.Text + "Present"; }
                else
                {
                    Labelsub1.Text = Labelsub1.Text + Ivalue5 + "/" + Ivalue6 + "";
                }
                Labelsub2.Text = Sys.System_Degree_Read(Ivalue8, "2");
            }
        }
        //==============================工作经历资料====================================
        void Resume_MyReadWork()
        {
            // Same flow as the education loader, bound to lit_Work with Person_Work_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_Work_List(Perid, pub_Resid, "2");
            lit_Work.DataSource = dv;
            lit_Work.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Work_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_WorkDate");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Ivalue6 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // Uses the same date format and "0" means "Present" rule as education, taken from
                // columns 3 to 6 of the work rows.
                Labelsub1.Text = Ivalue3 + "/" + Ivalue4 + " - ";
                if (Ivalue5 == "0")
                { Labelsub1.Text = Labelsub1.Text + "Present"; }
                else
                {
                    Labelsub1.Text = Labelsub1.Text + Ivalue5 + "/" + Ivalue6 + "";
                }
            }
        }
        //==============================语言能力资料====================================
        void Resume_MyReadLanguage()
        {
            // Same flow as the other loaders, bound to lit_Language with Person_Language_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_Language_List(Perid, pub_Resid, "2");
            lit_Language.DataSource = dv;
            lit_Language.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Language_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_LanguageName");
                Label Labelsub2 = (Label)e.Item.FindControl("lbl_Mastery");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                // Column 3 is a language code resolved by System_Language_Read; column 4 is a
                // mastery code.
                Labelsub1.Text = Sys.System_Language_Read(Ivalue3, "2");
                Labelsub2.Text = Pub.Person_EnLanguageMastery(Ivalue4);
            }
        }
        //==============================培训经历资料====================================
        void Resume_MyReadTrain()
        {
            // Same flow as the other loaders, bound to lit_Train with Person_Train_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_Train_List(Perid, pub_Resid, "2");
            lit_Train.DataSource = dv;
            lit_Train.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Train_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_TrainDate");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Ivalue6 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // Training dates use the same start/end format, where an end value of "0" shows
                // "Present".
                Labelsub1.Text = Ivalue3 + "/" + Ivalue4 + " - ";
                if (Ivalue5 == "0")
                { Labelsub1.Text = Labelsub1.Text + "Present"; }
                else
                {
                    Labelsub1.Text = Labelsub1.Text + Ivalue5 + "/" + Ivalue6 + "";
                }
            }
        }
        //==============================IT技能资料====================================
        void Resume_MyReadItSkill()
        {
            // Same flow as the other loaders, bound to lit_ItSkill with Person_ItSkill_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_ItSkill_List(Perid, pub_Resid, "2");
            lit_ItSkill.DataSource = dv;
            lit_ItSkill.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_ItSkill_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_SkillName");
                Label Labelsub2 = (Label)e.Item.FindControl("lbl_ItSkillMastery");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                Labelsub1.Text = Sys.System_ItSkill_Read(Ivalue3, Ivalue4, "2");
                // The skill name is looked up from the two codes in columns 3 and 4; mastery in
                // column 5 goes through the same formatter the language list uses.
                Labelsub2.Text = Pub.Person_EnLanguageMastery(Ivalue5);
            }
        }
        //==============================作品展示资料====================================
        void Resume_MyReadItem()
        {
            // Same flow as the other loaders, bound to lit_Item with Person_Item_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_Item_List(Perid, pub_Resid, "2");
            lit_Item.DataSource = dv;
            lit_Item.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Item_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_ItemDate");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Ivalue6 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

                // Work-sample dates follow the same rule, where an end value of "0" in column 5 is
                // shown as "Present".
                Labelsub1.Text = Ivalue3 + "/" + Ivalue4 + " - ";
                if (Ivalue5 == "0")
                { Labelsub1.Text = Labelsub1.Text + "Present"; }
                else
                {
                    Labelsub1.Text = Labelsub1.Text + Ivalue5 + "/" + Ivalue6 + "";
                }
            }
        }
        //==============================资格证书资料====================================
        void Resume_MyReadCert()
        {
            // Same flow as the other loaders, bound to lit_Cert with Person_Certificate_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_Certificate_List(Perid, pub_Resid, "2");
            lit_Cert.DataSource = dv;
            lit_Cert.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Cert_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_ObtainDate");
                Label Labelsub2 = (Label)e.Item.FindControl("lbl_CertName");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Ivalue4 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Ivalue5 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Ivalue6 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string Ivalue7 = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                // A certificate has only one date, shown as column 3 / column 4 with no range.
                Labelsub1.Text = Ivalue3 + "/" + Ivalue4 + "";
                // A non-empty custom name in column 7 takes priority and is HTML-encoded;
                // otherwise the name is looked up from the code pair in columns 5 and 6.
                if (Ivalue7.Length > 0)
                {
                    Labelsub2.Text = HttpUtility.HtmlEncode(Ivalue7);
                }
                else
                {
                    Labelsub2.Text = Sys.System_Certificate_Read(Ivalue5, Ivalue6, "2");
                }
            }
        }
        //==============================附加信息资料====================================
        void Resume_MyReadAddons()
        {
            // Same flow as the other loaders, bound to lit_Addons with Person_Addons_List.
            string Perid;
            string pub_Resid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            { pub_Resid = Pub.ReplaceString(Request.Params["Resid"].ToString()); }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            }
            Perid = Session["Perid"].ToString();
            DataView dv = Resume.Person_Addons_List(Perid, pub_Resid, "2");
            lit_Addons.DataSource = dv;
            lit_Addons.DataBind();
            dv.Dispose();
        }
        //ShowItem 数据绑定
        protected void lit_Addons_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)//-----判断是否是数据项-----
            {
                Label Labelsub1 = (Label)e.Item.FindControl("lbl_Topic");
                string Ivalue3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // Only the topic code in column 3 is turned into text here; any other field must
                // come from the DataList template itself.
                Labelsub1.Text = Pub.Person_EnAddonsTopic(Ivalue3);
            }
        }
    }
}
