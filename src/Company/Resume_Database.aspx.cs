/*
 * Shows a logged-in company member the resumes saved in their resume library, optionally narrowed
 * to one of their own categories by the Classid query value, 20 to a page, and lets them act on
 * the rows they tick. On the first GET, Page_Load runs the access check, the site-open check,
 * fills the two category drop-downs and binds the list; postbacks skip all of that and the button
 * handlers walk the DataList items restored from view state, pairing each item's DataKeys entry
 * with its chk_Mid box. Every handler re-reads Comid and comUsername from session and ends with a
 * redirect, so the list is always rebuilt by a fresh GET.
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

namespace DranoVio.Company
{
    public class Com_Resume_Database : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by WebState from the site parameter record; they stay empty when the reader comes
        /// back null.
        /// </summary>
        public string pub_WebName, pub_WebDomain;
        protected System.Web.UI.WebControls.DataList lit_Resume;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.Label lbl_CutPage;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.Button btn_Browse;
        protected System.Web.UI.WebControls.Button btn_FilterSucceed;
        protected System.Web.UI.WebControls.Button btn_Apply;
        protected System.Web.UI.WebControls.Button btn_FilterLost;
        protected System.Web.UI.WebControls.Button btn_Recycle;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.DropDownList ddl_DbClass;
        protected System.Web.UI.WebControls.DropDownList ddl_objDbClass;
        protected System.Web.UI.WebControls.Button btn_Move;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

        /// <summary>
        /// Helper objects for numeric checks, code-to-text lookups, raw SQL and the company
        /// resume-library data calls; one set per page instance.
        /// </summary>
        Publics bases = new Publics();
        Systems sysBases = new Systems();
        DranoVio.Components.Database DB = new DranoVio.Components.Database();
        CompanyDB comBases = new CompanyDB();

        private void Page_Load(object sender, System.EventArgs e)
        { 
            // 在此处放置用户代码以初始化页面
            if (!this.Page.IsPostBack)
            {
                // Page_Verify comes first so a missing login or right redirects before any
                // database work; Response.Redirect(string) ends the response, so later calls never
                // run in that case.
                Page_Verify();
                // WebState may write the closed-site notice and call Response.End, which also
                // stops the two binding calls below.
                WebState();
                Class();
                ResumeDatabase();

                // Browse and interview results open in a new window because these buttons switch
                // the form target to _blank just before posting.
                btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
                btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
                // Returning false from confirm cancels the postback, so btn_Delete_Click only runs
                // after the user accepts.
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
            }
        }

        #region 验证该企业会员是否存在及是否有查看权限
        private void Page_Verify()
        {
            // "0" means no category; a query value is taken only when numeric, so only digits are
            // echoed into the redirect URLs below.
            string Classid="0";
            if (Request.Params["Classid"] != null)
            if (bases.IsNumeric(Request.Params["Classid"].ToString()))
            Classid=Request.Params["Classid"].ToString();

            // All four session keys are needed; if any is missing the user goes to the login page
            // with a return URL that keeps the current Classid.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());

            string comSetting = Session["comSetting"].ToString(); //服务功能
            string comTerm = Session["comTerm"].ToString(); //服务期限
            // The service-setting string must contain "16" somewhere and the term must not be "0",
            // or the user is sent to the shared error page.
            if (comSetting.IndexOf("16") < 0 || comTerm=="0")
            Response.Redirect("../Public/Error.aspx?Param=2916&PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());
        }
        #endregion

        #region 初始化网站基本信息及状态
        private void WebState()
        {
            // Channel 0 is passed to fetch the site-wide parameter record.
            int Channelid = 0;

            Systems bll = new Systems();
            SqlDataReader sdr = bll.System_Parameter_Title(Channelid.ToString());
            if (sdr != null)
            {
                // The flag is compared as the text "False"; the reader is closed before
                // Response.End because End stops execution and the later Close would never run.
                if (sdr["WebState"].ToString() == "False")
                {
                    Response.Write(sdr["CloseInfo"].ToString());
                    sdr.Close();
                    Response.End();
                }

                pub_WebName = sdr["WebName"].ToString();
                pub_WebDomain = sdr["WebDomain"].ToString();

                sdr.Close();
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent hooks Page_Load to Load before the base init, so the handler is
            // attached when the Load event fires.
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

        #region 判断企业会员选择类型及简历列表
        /// <summary>
        /// Fills both category lists from this company's category table in Cid order: ddl_DbClass
        /// drives filtering, ddl_objDbClass is the target for moving resumes.
        /// </summary>
        private void Class()
        {
            string comSQL;
            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

            string Comid=Session["Comid"].ToString();
            
            string Classid="0";

            if (Request.Params["Classid"] != null)
            if (bases.IsNumeric(Request.Params["Classid"].ToString()))
            Classid=Request.Params["Classid"].ToString();

            // Comid is the session value inserted straight into the SQL text.
            comSQL= "Select Cid,ClassName From [bst_Company_ResumeDbClass]"
            +" Where Comid="+Comid+" Order By Cid Asc";
            
            SqlDataReader sdr = DB.ReaderRows(comSQL);
            while (sdr.Read())
            {
                // Both lists get the same items, ClassName as text and Cid as value, so a Classid
                // selects the same entry in each.
                ddl_DbClass.Items.Add(new ListItem(sdr["ClassName"].ToString(),sdr["Cid"].ToString()));
                ddl_objDbClass.Items.Add(new ListItem(sdr["ClassName"].ToString(),sdr["Cid"].ToString()));
            } 
            sdr.Close();

            // Setting SelectedValue to a value not among the loaded items throws
            // ArgumentOutOfRangeException, so a numeric Classid that is not one of this company's
            // categories fails here.
            if(Classid!="0")
            {
                ddl_DbClass.SelectedValue = Classid.ToString();
                ddl_objDbClass.SelectedValue = Classid.ToString();
            }
        }

        /// <summary>
        /// Category change reloads by GET with only Classid, so ResumeDatabase rebinds that
        /// category starting at page 1.
        /// </summary>
        protected void DbClass_SelectedIndexChanged(Object sender, EventArgs e)
        {
            string Classid=ddl_DbClass.SelectedValue.ToString();
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Classid="+Classid.ToString());
        }
        #endregion

        #region 简历库列表
        /// <summary>
        /// Binds one page of the library for the session company and user through a PagedDataSource
        /// and builds the First/Prev/Next/Last links, each carrying the current Classid.
        /// </summary>
        private void ResumeDatabase()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            string Classid = "0";
            if (Request.Params["Classid"] != null && bases.IsNumeric(Request.Params["Classid"].ToString())) Classid = Request.Params["Classid"].ToString();
            // Classid "0" is passed when no category is chosen.
            DataView dataResume = comBases.Company_ResumeDatabase_List(Comid.ToString(), Username.ToString(), Classid.ToString());

            PagedDataSource pageResume = new PagedDataSource();
            pageResume.DataSource = dataResume;

            pageResume.AllowPaging = true;
            pageResume.PageSize = 20;

            // PageNo falls back to 1 when absent, empty or not numeric.
            int PageNo;
            if (Request.Params["PageNo"] != null)
                if (Request.Params["PageNo"].ToString() != "" && bases.IsNumeric(Request.Params["PageNo"].ToString()))
                    PageNo = System.Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    PageNo = 1;
            else
                PageNo = 1;

            // Clamp order matters: with 45 resumes PageCount is 3, so PageNo=7 becomes 3; with no
            // resumes PageCount is 0, the first check gives 0 and the second lifts it back to 1.
            if (PageNo > pageResume.PageCount)
                PageNo = pageResume.PageCount;
            if (PageNo < 1)
                PageNo = 1;
            // CurrentPageIndex is zero-based, so page 3 is index 2.
            pageResume.CurrentPageIndex = PageNo - 1;
            lbl_Page.Text = "简历： " + dataResume.Count.ToString() + " 份，共 " + pageResume.PageCount.ToString() + " 页";
            // The stray angle brackets are not tags, so the page number shows bold between them,
            // as in <3>.
            lbl_CutPage.Text = "<<b>" + PageNo.ToString() + "</b>>";

            // On the first page First and Prev get no URL; the same holds for Next and Last on the
            // last page.
            if (!pageResume.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&PageNo=" + Convert.ToString(PageNo - 1);
            }

            if (!pageResume.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&PageNo=" + Convert.ToString(PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid + "&PageNo=" + pageResume.PageCount.ToString();
            }

            lit_Resume.DataSource = pageResume;
            lit_Resume.DataBind();

            // The DataList already holds its items after DataBind, so the view can be disposed
            // here.
            dataResume.Dispose();
        }

        /// <summary>
        /// Fills each data row of the list; header, footer and separator rows are skipped by the
        /// item-type check.
        /// </summary>
        protected void Resume_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Filter = (Label)e.Item.FindControl("lbl_Filter");
                
                Label lbl_Realname = (Label)e.Item.FindControl("lbl_Realname");
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");

                // Columns are read by position in the row from Company_ResumeDatabase_List, so
                // changing that query's column order shifts every value below.
                string Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Username = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string City1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string City2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string JobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string JobTypeValue = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string PhotoPath = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string Photo = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                string Video = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                string FilterSign = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();                

                #region 简历筛选标识
                // FilterSign "1" and "2" are the values written by the pass and fail buttons
                // further down; anything else shows the not-filtered icon.
                if (FilterSign == "1")
                    lbl_Filter.Text = "<img src=../Images/Company/Icon1_FilterSucceed.gif width=12 height=12 alt=通过筛选>";
                else if (FilterSign == "2")
                    lbl_Filter.Text = "<img src=../Images/Company/Icon1_FilterLost.gif width=12 height=12 alt=未通过筛选>";
                else
                    lbl_Filter.Text = "<img src=../Images/Company/Icon1_FilterNo.gif width=12 height=12 alt=未筛选>";
                #endregion

                // The name links to the static resume page named by Resid; only the user name is
                // HTML-encoded.
                lbl_Realname.Text = "<a href=../Html/Resume/" + Resid + ".html target=_blank>" + Server.HtmlEncode(Username) + "</a>";
                // The photo icon needs both the flag "1" and a non-empty path; the video icon
                // shows for any Video value other than "0".
                if (Photo == "1" && PhotoPath.Length > 0)
                    lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
                if (Video != "0")
                    lbl_Realname.Text = lbl_Realname.Text + "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";

                // Code fields are turned into display text by the shared lookup helpers.
                lbl_Sex.Text = bases.Person_Sex(Sex);
                lbl_Degree.Text = sysBases.System_Degree_Read(Degree, "1");
                lbl_CurrentJob.Text = sysBases.System_JobType_Read(JobType, JobTypeValue, "1");
                lbl_WorkPlace.Text = sysBases.System_Place_Read(City1, City2, "1");
                lbl_WorkYears.Text = bases.Public_WorkYears(WorkYears);
            }
        }
        #endregion

        #region 查看简历
        /// <summary>
        /// Collects the Resid of each ticked row and opens the multi-resume view; a row whose
        /// record is not found for this company and user is skipped.
        /// </summary>
        protected void btn_Browse_Click(object sender, EventArgs e)
        {
            string paraList="";
            string Comid;
            string Username;
            
            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            Comid = Session["Comid"].ToString();
            Username = Session["comUsername"].ToString();

            int i;
            for (i = 0; i < lit_Resume.Items.Count; i++)
            {
                   // DataKeys and Items share the same index, so entry i is the record id of item
                   // i.
                   int ResNo = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
                   CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

                   if (chk_Mid.Checked)
                   {
                        // Reading through the data layer with Comid and Username returns only rows
                        // owned by this member.
                        SqlDataReader sdr = comBases.Company_ResumeDatabase_Read(ResNo.ToString(),Comid.ToString(),Username.ToString());
                        if (sdr.Read())
                            paraList =paraList+ ","+ sdr["Resid"].ToString();
                        sdr.Close();
                   }
            }
            // Drops the leading comma: ",12,15" becomes "12,15"; with nothing ticked the redirect
            // still happens with an empty Param.
            if (paraList.Length > 0) paraList = paraList.Substring(1);
            Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param=" + paraList);
        }
        #endregion

        #region 面试通知
        /// <summary>
        /// Same collection as Browse, but the Resid list goes to the interview-notice page, in a
        /// new window because of the form target set on first load.
        /// </summary>
        protected void btn_Apply_Click(object sender, EventArgs e)
        {
            string paraList="";
            string Comid;
            string Username;
            
            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            Comid = Session["Comid"].ToString();
            Username = Session["comUsername"].ToString();

            int i;
            for (i = 0; i < lit_Resume.Items.Count; i++)
            {
                   int ResNo = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
                   CheckBox chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");

                   if (chk_Mid.Checked)
                   {
                        SqlDataReader sdr = comBases.Company_ResumeDatabase_Read(ResNo.ToString(),Comid.ToString(),Username.ToString());
                        if (sdr.Read())
                            paraList =paraList+ ","+ sdr["Resid"].ToString();
                        sdr.Close();
                   }
            }
            // Leading comma removed as in btn_Browse_Click; an empty list is still passed on.
            if (paraList.Length > 0) paraList = paraList.Substring(1);
            Response.Redirect("../Company/Com_ToInterview.aspx?Resid=" + paraList);
        }
        #endregion
        
        #region 设置简历筛选通过
        /// <summary>
        /// Marks each ticked resume as passed (FilterSign "1"), then reloads the current category
        /// at page 1, since PageNo is not carried over.
        /// </summary>
        protected void btn_FilterSucceed_Click(object sender, EventArgs e)
        {
            string Classid="0";
            if (Request.Params["Classid"] != null)
            if (bases.IsNumeric(Request.Params["Classid"].ToString()))
            Classid=Request.Params["Classid"].ToString();

            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            
            int j;
            for (j = 0; j < lit_Resume.Items.Count; j++)
            {
                int Mid = Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
                CheckBox chk_Mid = (CheckBox)lit_Resume.Items[j].FindControl("chk_Mid");
                // The id is sent with the session company and user, so the update is scoped to
                // this member's rows.
                if (chk_Mid.Checked)
                       comBases.Company_ResumeDatabase_Filter(Comid.ToString(), Username.ToString(), Mid, "1");
                 }

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());
        }
        #endregion

        #region 设置简历筛选未通过
        /// <summary>
        /// Same loop as the pass button, but writes "2", which the list shows as the failed icon.
        /// </summary>
        protected void btn_FilterLost_Click(object sender, EventArgs e)
        {
            string Classid="0";
            if (Request.Params["Classid"] != null)
            if (bases.IsNumeric(Request.Params["Classid"].ToString()))
            Classid=Request.Params["Classid"].ToString();

            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            
            int j;
            for (j = 0; j < lit_Resume.Items.Count; j++)
            {
                int Mid = Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
                CheckBox chk_Mid = (CheckBox)lit_Resume.Items[j].FindControl("chk_Mid");

                if (chk_Mid.Checked)
                    comBases.Company_ResumeDatabase_Filter(Comid.ToString(), Username.ToString(), Mid, "2");
            }
            
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());
        }
        #endregion

        #region 删除简历至回收站
        /// <summary>
        /// Moves each ticked resume to the recycle bin: its stored fields are copied into a recycle
        /// record and then the library row is deleted.
        /// </summary>
        protected void btn_Recycle_Click(object sender, EventArgs e)
        {
            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            
            int j;
            for (j = 0; j < lit_Resume.Items.Count; j++)
            {
                int Mid = Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
                CheckBox chk_Mid = (CheckBox)lit_Resume.Items[j].FindControl("chk_Mid");

                if (chk_Mid.Checked)
                {
                    // The read has to come before the delete because the recycle record takes
                    // Perid, Resid, FilterSign, Classid and UpdateDate from this row.
                    SqlDataReader sdr = comBases.Company_ResumeDatabase_Read(Mid.ToString(), Comid.ToString(), Username.ToString());
                    if (sdr.Read())
                    comBases.Company_ResumeRecycle_Add(Comid.ToString(),Username.ToString(),"0",sdr["Perid"].ToString(),sdr["Resid"].ToString(),
                    "","0","0","0",sdr["FilterSign"].ToString(),sdr["Classid"].ToString(),"4",sdr["UpdateDate"].ToString());
                    sdr.Close();

                    // The delete runs even when the read found no row.
                    comBases.Company_ResumeDatabase_Delete(Comid.ToString(), Username.ToString(),Mid);
                }
            }

            // Unlike the other handlers, this redirect drops Classid, so the user lands on the
            // unfiltered list at page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        #endregion

        #region 删除简历
        /// <summary>
        /// Deletes each ticked resume outright, with no recycle copy; the client-side confirm added
        /// on first load guards this button.
        /// </summary>
        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            string Classid="0";
            if (Request.Params["Classid"] != null)
            if (bases.IsNumeric(Request.Params["Classid"].ToString()))
            Classid=Request.Params["Classid"].ToString();

            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            string Comid = Session["Comid"].ToString();
            string Username = Session["comUsername"].ToString();
            
            int j;
            for (j = 0; j < lit_Resume.Items.Count; j++)
            {
                int Mid = Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
                CheckBox chk_Mid = (CheckBox)lit_Resume.Items[j].FindControl("chk_Mid");

                // Each delete is scoped by the session company and user as well as the id.
                if (chk_Mid.Checked)
                    comBases.Company_ResumeDatabase_Delete(Comid.ToString(), Username.ToString(),Mid);
            }
            
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());
        }
        #endregion
        
        #region 移动简历
        /// <summary>
        /// Moves each ticked resume into the category chosen in ddl_objDbClass by updating its
        /// Classid directly with SQL.
        /// </summary>
        protected void btn_Move_Click(object sender, EventArgs e)
        {
            string Comstr;
            string Classid="0";
            if (Request.Params["Classid"] != null)
            if (bases.IsNumeric(Request.Params["Classid"].ToString()))
            Classid=Request.Params["Classid"].ToString();

            if (Session["Comid"] == null || Session["comUsername"] == null)
            Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            
            string Comid=Session["Comid"].ToString();
            string Comuid=Session["comUsername"].ToString();
            
            int NewClassid;
            // A non-integer selection, such as the empty value when the company has no categories,
            // redirects back without changing anything.
            if (!int.TryParse(ddl_objDbClass.SelectedValue.ToString(), out NewClassid))
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());

            int j;
            for (j = 0; j < lit_Resume.Items.Count; j++)
            {
                int Mid = Convert.ToInt32(lit_Resume.DataKeys[j].ToString());
                CheckBox chk_Mid = (CheckBox)lit_Resume.Items[j].FindControl("chk_Mid");

                if (chk_Mid.Checked)
                {
                    // Comid, NewClassid and Mid are numbers, and the username has single quotes
                    // doubled, so a name like O'Neil becomes O''Neil in the literal.
                    Comstr = "Update [bst_Company_ResumeDatabase] Set Classid="+NewClassid
                    + " Where Comid="+Comid+" And Username='"+Comuid.Replace("'", "''")+"' And Mid="+Mid;
                    DB.UpdateData(Comstr);
                }
            }
            
            // Returns to the category being viewed, so resumes moved to another category no longer
            // appear in that list.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Classid=" + Classid.ToString());
        }
        #endregion
    }
}
