/*
 * Lists the resumes that the logged-in company user has downloaded, 20 per page, with the page
 * number taken from the PageNo query value. Each listed row carries a checkbox, and several
 * buttons act on the checked rows. Browse, Apply and ToPersonDB gather the checked resume ids into
 * a comma-separated list and redirect to other pages, which open in a new window. Recycle copies
 * each checked download into the recycle records and then removes it from the download list.
 * Delete removes checked downloads outright. Each handler pairs DataKeys[i] with the checkbox of
 * item i, and each re-checks the session before touching data.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.Company
{
    public class Com_Resume_Download : System.Web.UI.Page
    {
        /// <summary>
        /// Set by Get_Parameter from the site parameter row and left null when no reader is
        /// returned.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.DataList lit_Resume;

        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;

        protected System.Web.UI.WebControls.Label lbl_CutPage;

        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;

        protected System.Web.UI.WebControls.Button btn_Browse;
        protected System.Web.UI.WebControls.Button btn_Download;
        protected System.Web.UI.WebControls.Button btn_Apply;
        protected System.Web.UI.WebControls.Button btn_ToPersonDB;
        protected System.Web.UI.WebControls.Button btn_Recycle;
        protected System.Web.UI.WebControls.Button btn_Delete;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

        Publics bll = new DranoVio.Components.Publics();
        Systems sysBss = new DranoVio.Components.Systems();
        CompanyDB comDb = new DranoVio.Components.CompanyDB();

        /// <summary>
        /// Binding and button attributes happen only on the first GET; on postback the DataList is
        /// rebuilt from view state, so the handlers can read its items and keys.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Check_Users();
                Get_Parameter();
                Get_Resume();
                //属性定义
                this.btn_Browse.Attributes.Add("onclick", "this.form.target='_blank'");
                // Setting the form target to _blank makes the postback from these three buttons
                // load in a new window, so the handlers' redirects open there while this list
                // stays put.
                this.btn_Apply.Attributes.Add("onclick", "this.form.target='_blank'");
                this.btn_ToPersonDB.Attributes.Add("onclick", "this.form.target='_blank'");

                // If the user cancels the confirm box, the click returns false and no postback is
                // sent.
                this.btn_Delete.Attributes.Add("onclick", "return confirm('永久删除后再浏览该简历时需再次下载，确认删除？');");
            }
        }
        /// <summary>
        /// Only the two session keys are required here; Get_Parameter and Get_Resume run after this
        /// check.
        /// </summary>
        void Check_Users()
        {
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        /// <summary>
        /// A false WebState writes CloseInfo and ends the response before the list is bound.
        /// </summary>
        private void Get_Parameter()
        {
            int accid = 0;
            Systems sys = new DranoVio.Components.Systems();
            SqlDataReader srd = sys.System_Parameter_Title(accid.ToString());
            if (srd != null)
            {
                if (srd["WebState"].ToString() == "False")
                {
                    Response.Write(srd["CloseInfo"].ToString());
                    srd.Close();
                    Response.End();
                }
                pub_WebName = srd["WebName"].ToString();
                pub_WebDomain = srd["WebDomain"].ToString();
                srd.Close();
            }
        }
        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }
        private void Get_Resume()
        {
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string ComidTemp;
            string UsernameTemp;
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            DataView myDR;
            // The list is scoped by both the company id and the user name, so two users of one
            // company see separate download lists.
            myDR = comDb.Company_ResumeDownload_List(ComidTemp, UsernameTemp);
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = myDR;
            objPds.AllowPaging = true;
            objPds.PageSize = 20;
            int CurrentPage;
            // Any missing, empty or non-numeric PageNo falls back to page 1.
            if (Request.Params["PageNo"] != null)
            {
                if (Request.Params["PageNo"].ToString() != "")
                {
                    if (bll.IsNumeric(Request.Params["PageNo"].ToString()))
                    {
                        CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
                    }
                    else
                    {
                        CurrentPage = 1;
                    }
                }
                else
                {
                    CurrentPage = 1;
                }
            }
            else
            {
                CurrentPage = 1;
            }
            // The upper clamp comes first so an empty list still ends on page 1. With 45 rows
            // there are 3 pages, so PageNo=9 becomes 3. With 0 rows PageCount is 0, so the page
            // becomes 0 and then 1 on the next check.
            if (CurrentPage > objPds.PageCount)
                CurrentPage = objPds.PageCount;
            if (CurrentPage < 1)
                CurrentPage = 1;
            // PagedDataSource counts pages from zero, so page 3 is index 2.
            objPds.CurrentPageIndex = CurrentPage - 1;
            lbl_Page.Text = "简历： " + myDR.Count.ToString() + " 份，共 " + objPds.PageCount.ToString() + " 页";
            // Renders the current page in bold between angle brackets.
            lbl_CutPage.Text = "<<b>" + CurrentPage.ToString() + "</b>" + ">";
            //首页、尾页、上页、下页
            if (!(objPds.IsFirstPage))
            {
                // On the first page First and Prev get no NavigateUrl, and on the last page Next
                // and Last get none, so those links go nowhere.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage - 1);
            }
            if (!(objPds.IsLastPage))
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
            }
            //显示信息
            lit_Resume.DataSource = objPds;
            // The DataList is bound to the paged view, so only the rows of the current page become
            // items and the button handlers only see those rows.
            lit_Resume.DataBind();
            myDR.Dispose();
        }
        /// <summary>
        /// Reads columns by position from the download list row, so these indexes must match the
        /// column order that Company_ResumeDownload_List returns.
        /// </summary>
        protected void Resume_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                System.Web.UI.WebControls.Label lbl_Realname;
                System.Web.UI.WebControls.Label lbl_Sex;
                System.Web.UI.WebControls.Label lbl_Degree;
                System.Web.UI.WebControls.Label lbl_CurrentJob;
                System.Web.UI.WebControls.Label lbl_WorkPlace;
                System.Web.UI.WebControls.Label lbl_WorkYears;
                //数据绑定
                string resid;
                string Perno;
                string HtmlId;
                string Sex;
                string Degree, Degree1;
                string Place1, Place2;
                string JobType1, JobType2;
                string WorkYears;
                string Realname;
                string Photo;
                string Statefine;
                string Video;
                resid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                Perno = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                HtmlId = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                Realname = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                Place1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                Place2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                JobType1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                JobType2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                WorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                Photo = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                Statefine = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                Video = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                lbl_Realname = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Realname");
                // The name links to the resume's static HTML page named by HtmlId, and the name
                // itself is HTML-encoded before it is inserted.
                lbl_Realname.Text = "<a href=../Html/Resume/" + HtmlId + ".html target=_blank>" + Server.HtmlEncode(Realname) + "</a>";
                // The photo icon needs both Statefine equal to "1" and a non-empty Photo value.
                if ((Statefine == "1") && (Photo.Length > 0))
                {
                    lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 align=absMiddle alt=照片>";
                }
                if (Video != "0")
                {
                    lbl_Realname.Text += "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 align=absMiddle alt=视频简历>";
                }
                lbl_Sex = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Sex");
                // The stored codes for sex, degree, job type, place and work years are turned into
                // display text by the helper lookups.
                lbl_Sex.Text = bll.Person_Sex(Sex);
                lbl_Degree = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Degree");
                lbl_Degree.Text = sysBss.System_Degree_Read(Degree, "1");
                lbl_CurrentJob = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJob");
                lbl_CurrentJob.Text = sysBss.System_JobType_Read(JobType1, JobType2, "1");
                lbl_WorkPlace = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkPlace");
                lbl_WorkPlace.Text = sysBss.System_Place_Read(Place1, Place2, "1");
                lbl_WorkYears = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_WorkYears");
                lbl_WorkYears.Text = bll.Public_WorkYears(WorkYears);
            }
        }
        /// <summary>
        /// Collects the checked ids and sends them to the multi-resume view.
        /// </summary>
        protected void btn_Browse_Click(object sender, System.EventArgs e)
        {
            string Param = "";
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string ComidTemp;
            string UsernameTemp;
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            SqlDataReader myDR;
            CheckBox chk_Mid;
            int resid;
            int i;
            // Item i and DataKeys[i] refer to the same row; a non-numeric key would make
            // Convert.ToInt32 throw.
            for (i = 0; i <= lit_Resume.Items.Count - 1; i++)
            {
                resid = Convert.ToInt32(lit_Resume.DataKeys[i]);
                chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                {
                    myDR = comDb.Company_ResumeDownload_Read(resid.ToString(), ComidTemp, UsernameTemp);
                    // An id is added only if the download record still exists for this company and
                    // user, so stale rows are silently dropped.
                    if (myDR.Read())
                    {
                        Param = Param + "," + myDR["Resid"].ToString();
                    }
                    myDR.Close();
                }
            }
            if (Param.Length > 0)
            {
                // Strips the leading comma, so ",12,15" becomes "12,15"; with nothing checked the
                // redirect carries an empty Param.
                Param = Param.Substring(1);
            }
            Response.Redirect("../Resume/Browse/ResumeMultiList.aspx?Param=" + Param);
        }
        /// <summary>
        /// Same id collection as Browse, sent as Resid to the interview page.
        /// </summary>
        protected void btn_Apply_Click(object sender, System.EventArgs e)
        {
            string Param = "";
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string ComidTemp;
            string UsernameTemp;
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            SqlDataReader myDR;
            CheckBox chk_Mid;
            int resid;
            int i;
            for (i = 0; i <= lit_Resume.Items.Count - 1; i++)
            {
                resid = Convert.ToInt32(lit_Resume.DataKeys[i]);
                chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                {
                    myDR = comDb.Company_ResumeDownload_Read(resid.ToString(), ComidTemp, UsernameTemp);
                    if (myDR.Read())
                    {
                        Param = Param + "," + myDR["Resid"].ToString();
                    }
                    myDR.Close();
                }
            }
            if (Param.Length > 0)
            {
                Param = Param.Substring(1);
            }
            Response.Redirect("../Company/Com_ToInterview.aspx?Resid=" + Param);
        }
        /// <summary>
        /// Same id collection as Browse, sent as Resid to the person database page.
        /// </summary>
        protected void btn_ToPersonDB_Click(object sender, System.EventArgs e)
        {
            string Param = "";
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string ComidTemp;
            string UsernameTemp;
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            SqlDataReader myDR;
            CheckBox chk_Mid;
            int resid;
            int i;
            for (i = 0; i <= lit_Resume.Items.Count - 1; i++)
            {
                resid = Convert.ToInt32(lit_Resume.DataKeys[i]);
                chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                {
                    myDR = comDb.Company_ResumeDownload_Read(resid.ToString(), ComidTemp, UsernameTemp);
                    if (myDR.Read())
                    {
                        Param = Param + "," + myDR["Resid"].ToString();
                    }
                    myDR.Close();
                }
            }
            if (Param.Length > 0)
            {
                Param = Param.Substring(1);
            }
            Response.Redirect("../Company/Com_ToPersonDB.aspx?Resid=" + Param);
        }
        /// <summary>
        /// Each checked download is copied into the recycle records and then deleted.
        /// </summary>
        protected void btn_Recycle_Click(object sender, System.EventArgs e)
        {
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string ComidTemp;
            string UsernameTemp;
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            SqlDataReader myDR;
            CheckBox chk_Mid;
            int resid;
            int i;
            for (i = 0; i <= lit_Resume.Items.Count - 1; i++)
            {
                resid = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
                chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                {
                    myDR = comDb.Company_ResumeDownload_Read(resid.ToString(), ComidTemp, UsernameTemp);
                    if (myDR.Read())
                    {
                        // Carries over Perid, Resid, Clicks and UpdateDate from the download
                        // record; the other arguments are fixed literals.
                        comDb.Company_ResumeRecycle_Add(ComidTemp, UsernameTemp, "0", myDR["Perid"].ToString(), myDR["Resid"].ToString(), "", "0", myDR["Clicks"].ToString(), "0", "0", "0", "3", myDR["UpdateDate"].ToString());
                    }
                    myDR.Close();
                    // The delete runs after the reader is closed and whether or not a record was
                    // found, so the row leaves the list even when nothing was copied.
                    comDb.Company_ResumeDownload_Delete(ComidTemp, UsernameTemp, resid);
                }
            }
            // The redirect drops PageNo, so the user returns to page 1 of the refreshed list.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        /// <summary>
        /// Removes the checked downloads without making a recycle copy; the confirm box added in
        /// Page_Load guards this button.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            //读取用户权限
            if ((Session["Comid"] == null) || (Session["comUsername"] == null))
            {
                Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string ComidTemp;
            string UsernameTemp;
            ComidTemp = Session["Comid"].ToString();
            UsernameTemp = Session["comUsername"].ToString();
            CheckBox chk_Mid;
            int resid;
            int i;
            for (i = 0; i <= lit_Resume.Items.Count - 1; i++)
            {
                resid = Convert.ToInt32(lit_Resume.DataKeys[i].ToString());
                chk_Mid = (CheckBox)lit_Resume.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                {
                    comDb.Company_ResumeDownload_Delete(ComidTemp, UsernameTemp, resid);
                }
            }
            // Reloading the bare path rebinds the list from page 1 without the deleted rows.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
    }
}
