/*
 * Lists service-level applications from every campus account, newest first, 15 rows a page. Each
 * application is joined with its account's school and contact details and the requested service
 * name. Access needs a logged-in administrator whose SuperSet contains 0406. The first GET binds
 * the grid through Campus_List_Use and CampusList_ItemDataBound. Delete, the only action handled
 * here, posts back, removes the checked applications by Mid and redirects to the same page so the
 * list is rebuilt.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Campus_Up : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.DataGrid grd_CampusList;

        Publics       ObjPublics = new Publics();
        Offices       ObjOffices = new Offices();
        Systems       ObjSystems = new Systems();
        Database      ObjDatabase = new Database();
        CampusDB      ObjCampusDB = new CampusDB();

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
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
        /// CheckLogin runs on every request. Setup runs only on the first request: the Delete
        /// postback relies on view state for the grid rows and DataKeys.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            CheckLogin();
            if(!Page.IsPostBack)
            {
                Campus_List_Use();
                // The dialog is attached only on the first render and kept in view state. A false
                // return from confirm cancels the Delete postback.
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
            }
        }

        /// <summary>
        /// This check matches the student page except for the permission substring, 0406. A missing
        /// or invalid login abandons the session and goes to Login.aspx. A valid login without 0406
        /// goes to the error page.
        /// </summary>
        private void CheckLogin()
        {
            if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
            {
                string SuperName=Session["SuperName"].ToString();
                string SuperCode=Session["SuperCode"].ToString();
                string SuperSet=Session["SuperSet"].ToString();
                if(ObjOffices.Security_Manage_Valid(SuperName,SuperCode))
                {
                    if(SuperSet.IndexOf("0406")<0)
                    {
                        Response.Redirect("Error.aspx?Param=9001");
                    }
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }
	
        private void Campus_List_Use()
        {
            // The inner joins leave out any application whose account or service level has no
            // matching row. UpFlag is the fifth column (index 4), and CampusList_ItemDataBound
            // reads it by that position.
            string SqlStr="Select " 
                + "l.Mid,l.Camid,l.Username,l.Levelid,l.UpFlag,l.ApplyDate,a.SchoolName,a.Linkman,a.Phone,s.ServiceName "
                + "From [bst_Campus_ServiceApply] As l "
                + "Inner Join [bst_Campus_Account] As a On l.Camid=a.Camid "
                + "Inner Join [bst_Campus_Service] As s On l.Levelid=s.Levelid "
                + "Order By ApplyDate Desc";
            DataView ObjDataView = ObjDatabase.ReaderDataView(SqlStr);
            PagedDataSource ObjPage = new PagedDataSource();
            ObjPage.DataSource = ObjDataView;
            ObjPage.AllowPaging = true;
            // The page size of 15 is repeated in the row numbering in CampusList_ItemDataBound.
            ObjPage.PageSize = 15;
            int PageNo = 1;
            if(Request.Params["PageNo"]!=null)
            {
                string PageNoStr=ObjPublics.ReplaceString(Request.Params["PageNo"].ToString());
                // A non-numeric or out-of-range PageNo falls back to page 1, since PageCount
                // bounds the accepted values.
                if(ObjPublics.IsNumeric(PageNoStr) && Convert.ToInt32(PageNoStr)>=1 && Convert.ToInt32(PageNoStr)<=ObjPage.PageCount)
                    PageNo=Convert.ToInt32(PageNoStr);
            }
            ObjPage.CurrentPageIndex=PageNo-1;
            lbl_Page.Text = "共<font color=#ff0000>" + ObjDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + ObjPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + PageNo.ToString() + "</font>页";
            // This must be set before DataBind, because ItemDataBound reads it for numbering and
            // Delete reads it to redirect back.
            txt_PageNo.Text=PageNo.ToString();
            // Pager links carry only PageNo, because this list is not filtered by account.
            if(!ObjPage.IsFirstPage)
            {
                hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo-1);
            }
            else{hyl_First.ForeColor=System.Drawing.Color.Gray;hyl_Prev.ForeColor=System.Drawing.Color.Gray;}
            if(!ObjPage.IsLastPage)
            {
                hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo+1);
                hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ObjPage.PageCount.ToString();
            }
            else{hyl_Next.ForeColor=System.Drawing.Color.Gray;hyl_Last.ForeColor=System.Drawing.Color.Gray;}
            grd_CampusList.DataSource=ObjPage;
            grd_CampusList.DataBind();
            ObjDataView.Dispose();
        }

        protected void CampusList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Only data rows are formatted; header and footer items have ItemIndex -1.
            if(e.Item.ItemIndex>=0)
            {
                string UpFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                int PageNo=1;
                if(ObjPublics.IsNumeric(txt_PageNo.Text.ToString()))
                    PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
                // On page 2, the fifth row (ItemIndex 4) shows (2-1)*15+4+1 = 20.
                e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
                // UpFlag 1 shows a check mark. Any other value, including an empty one, shows a
                // red cross.
                if(UpFlag=="1")
                    e.Item.Cells[6].Text="√";
                else
                {
                    e.Item.Cells[6].Text="×";
                    e.Item.Cells[6].ForeColor=System.Drawing.Color.Red;
                }
            }
        }

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The typed value is checked only when Campus_List_Use runs on the GET, so an invalid
            // page shows page 1.
            string PageNo=ObjPublics.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            // The grid is not rebound on postback, so this loop uses the items and DataKeys
            // restored from view state. DataKeys[i] is the Mid of Items[i], and each checked row
            // is deleted from the applications table by its own statement.
            for(int i=0;i<grd_CampusList.Items.Count;i++)
            {
                int Mid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk_Mid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Mid");
                if(chk_Mid.Checked)
                    ObjDatabase.UpdateData("Delete [bst_Campus_ServiceApply] Where Mid=" + Mid.ToString());
            }
            // Redirecting to a GET rebuilds the list without the deleted rows. If the current page
            // no longer exists, the PageNo check shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
	}
}
