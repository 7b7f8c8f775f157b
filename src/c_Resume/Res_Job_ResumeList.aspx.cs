/*
 * Shows the signed-in person's records from ResumeDB.Person_ViewList_List twenty to a page and
 * lets the person delete checked rows. The first GET checks the site id and login in session, then
 * loads the site name or stops with the closed-site message. It then binds the one page chosen by
 * the PageNo query value. Postbacks do not rebind: the delete handler walks the items restored
 * from view state, deletes each checked row, then redirects to the bare page path, which returns
 * the person to page 1.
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

namespace DranoVio.c_Resume
{
    public class Res_Job_ResumeList : System.Web.UI.Page
    {
        public string pub_WebName, pub_Subid;
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected Label lbl_CutPage;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected Button btn_Delete;
        protected HtmlInputCheckBox chk_All;
        protected DataList lit_ViewList;
        Publics ob = new Publics();
        ResumeDB obDBc = new ResumeDB();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a site id in session nothing else runs; Response.Redirect ends the request
            // here.
            if (Session["Subid"] == null) { Response.Redirect("../Index.aspx"); }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (Page.IsPostBack == false)
                {
                    CheckUser();
                    LoadSysInfo();

                    FirstLoad();
                    // Adds a client-side confirm dialog. Cancelling it returns false and stops the
                    // postback, so btn_Delete_Click never runs.
                    btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？');");
                }
            }
        }

        private void CheckUser()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }

        private void LoadSysInfo()
        {
            Components.Systems obj = new Components.Systems();
            SqlDataReader loSDR = obj.System_Parameter_Title(pub_Subid);

            if (loSDR != null)
            {
                // A WebState of "False" writes the site's close message and ends the response, so
                // neither the site name nor the list is loaded.
                if (loSDR["WebState"].ToString() == "False")
                {
                    Response.Write(loSDR["CloseInfo"].ToString());
                    loSDR.Close();
                    Response.End();
                }

                pub_WebName = loSDR["WebName"].ToString();

                loSDR.Close();
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }

        /// <summary>
        /// Pages with PagedDataSource over the full DataView: every row is fetched, but only the
        /// current page is bound.
        /// </summary>
        private void FirstLoad()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string msPerid = Session["Perid"].ToString();
            string msUsername = Session["perUsername"].ToString();
            DataView myView = obDBc.Person_ViewList_List(msPerid, msUsername);

            PagedDataSource myPage = new PagedDataSource();
            myPage.DataSource = myView;
            myPage.AllowPaging = true;
            myPage.PageSize = 20;
            int iPageNo;
            // A missing, empty or non-numeric PageNo falls back to page 1; a number past the last
            // page gives the last page.
            if (Request.Params["PageNo"] != null)
                if (Request.Params["PageNo"].ToString() != "" && ob.IsNumeric(Request.Params["PageNo"].ToString()))
                    iPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
                else iPageNo = 1;
            else iPageNo = 1;
            // Example: 45 rows at 20 a page give PageCount 3, so PageNo=7 becomes 3 and
            // CurrentPageIndex becomes 2. The PageCount > 0 test keeps an empty list from being
            // set to page 0.
            if (iPageNo > myPage.PageCount && myPage.PageCount > 0) iPageNo = myPage.PageCount;
            myPage.CurrentPageIndex = iPageNo - 1;

            lbl_Page.Text = "记录 " + myView.Count.ToString() + " 条，共 " + myPage.PageCount.ToString() + " 页";
            // For page 3 this text is "<<b>3</b>>", a bold 3 inside angle brackets.
            lbl_CutPage.Text = "<<b>" + iPageNo.ToString() + "</b>>";
            // On the first page, First and Prev keep no NavigateUrl; on the last page, Next and
            // Last do the same.
            if (myPage.IsFirstPage == false)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(iPageNo - 1);
            }
            if (myPage.IsLastPage == false)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(iPageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPage.PageCount.ToString();
            }

            lit_ViewList.DataSource = myPage;
            lit_ViewList.DataBind();
            myView.Dispose();

        }

        protected void ViewList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lblDownSign = (Label)e.Item.FindControl("lbl_DownSign");
                // Reads the eighth column by position, so a change in the procedure's column order
                // changes what this tests. A value of "1" shows a check mark; anything else leaves
                // the label as it was.
                string sDown = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                if (sDown == "1") lblDownSign.Text = "√";

            }
        }

        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();

            for (int i = 0; i < lit_ViewList.Items.Count; i++)
            {
                // DataKeys[i] holds the key of Items[i]. On postback both come from view state,
                // since Page_Load does not rebind then.
                int nId = Convert.ToInt32(lit_ViewList.DataKeys[i]);
                CheckBox chk_Mid = (CheckBox)lit_ViewList.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked)
                {
                    obDBc.Person_ViewList_Delete(Perid, Username, nId.ToString());
                }
            }
            // Redirecting without PageNo reloads page 1 with the deleted rows gone.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());

        }

    }
}
