/*
 * Shows the students registered under one campus account, 15 rows a page, and lets an
 * administrator flag, commend or delete the rows they check. The account comes from the Camid
 * query value. Every request first passes CheckLogin. The first GET binds the grid through
 * Campus_List_Use, and StudentList_ItemDataBound turns raw columns into display text. Each action
 * button posts back, walks the grid rows and DataKeys restored from view state, and writes to the
 * database. It then redirects to a GET with the same Camid and page, so the list is rebuilt from
 * fresh data.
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
	public class Campus_Student_User : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.Button btn_Flag;
        protected System.Web.UI.WebControls.Button btn_NoFlag;
        protected System.Web.UI.WebControls.Button btn_Commend;
        protected System.Web.UI.WebControls.Button btn_NoCommend;
        protected System.Web.UI.WebControls.DataGrid grd_StudentList;

        /// <summary>
        /// These helpers are created for each page instance. Database runs the SQL strings built
        /// below, and CampusDB's Campus_Student_Delete does the per-student delete.
        /// </summary>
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
        /// CheckLogin runs on every request. Setup runs only on the first request: button postbacks
        /// skip the grid rebind, and rely on the grid rows and DataKeys restored from view state.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            CheckLogin();
            if(!Page.IsPostBack)
            {
                Campus_List_Use();
                // The confirm dialogs are attached only on the first render and travel in view
                // state after that. A false return from confirm stops the postback, so a cancelled
                // dialog runs no handler. The Flag and Commend buttons get no dialog.
                btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
                btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
            }
        }

        /// <summary>
        /// All three session values are required. If one is missing, or Security_Manage_Valid
        /// rejects the name and code, the session is abandoned and the user goes to Login.aspx. A
        /// valid user whose SuperSet string lacks the substring 0400 goes to the error page
        /// instead. Response.Redirect ends the request, so no handler runs after a failed check.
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
                    if(SuperSet.IndexOf("0400")<0)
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
            // Camid stays 0 when the query value is missing or not numeric, so the query then
            // filters on Camid=0 instead of failing.
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            // StudentList_ItemDataBound reads Sex, Degree, Flag and Commend by position (5, 6, 9,
            // 10), so adding or moving a column before them shifts those reads. Specialty is cut
            // to its first 12 characters.
            string SqlStr="Select s.Mid,s.Camid,s.Username,a.SchoolName,s.RealName,s.Sex,s.Degree,s.Graduate,Left(s.Specialty,12) As Specialty,s.Flag,s.Commend,s.UpdateDate From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid Where s.Camid=" + Camid + " Order By s.UpdateDate Desc";
            DataView ObjDataView = ObjDatabase.ReaderDataView(SqlStr);
            PagedDataSource ObjPage = new PagedDataSource();
            ObjPage.DataSource = ObjDataView;
            ObjPage.AllowPaging = true;
            // The page size of 15 is repeated in the row numbering in StudentList_ItemDataBound,
            // and the two must change together.
            ObjPage.PageSize = 15;
            int PageNo = 1;
            if(Request.Params["PageNo"]!=null)
            {
                string PageNoStr=ObjPublics.ReplaceString(Request.Params["PageNo"].ToString());
                // A non-numeric or out-of-range PageNo falls back to page 1. For example, with 40
                // rows PageCount is 3, so PageNo=5 shows page 1. PageCount is valid here only
                // because DataSource and PageSize are already set.
                if(ObjPublics.IsNumeric(PageNoStr) && Convert.ToInt32(PageNoStr)>=1 && Convert.ToInt32(PageNoStr)<=ObjPage.PageCount)
                    PageNo=Convert.ToInt32(PageNoStr);
            }
            ObjPage.CurrentPageIndex=PageNo-1;
            lbl_Page.Text = "共<font color=#ff0000>" + ObjDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + ObjPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + PageNo.ToString() + "</font>页";
            // This must be set before DataBind, because ItemDataBound reads it to number rows. The
            // action buttons also read it to redirect back to the same page.
            txt_PageNo.Text=PageNo.ToString();
            // On the first page, First and Prev get no URL and are only greyed; Next and Last work
            // the same way on the last page. Each link carries Camid so paging stays on the same
            // account.
            if(!ObjPage.IsFirstPage)
            {
                hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=1";
                hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + Convert.ToString(PageNo-1);
            }
            else{hyl_First.ForeColor=System.Drawing.Color.Gray;hyl_Prev.ForeColor=System.Drawing.Color.Gray;}
            if(!ObjPage.IsLastPage)
            {
                hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + Convert.ToString(PageNo+1);
                hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + ObjPage.PageCount.ToString();
            }
            else{hyl_Next.ForeColor=System.Drawing.Color.Gray;hyl_Last.ForeColor=System.Drawing.Color.Gray;}
            grd_StudentList.DataSource=ObjPage;
            grd_StudentList.DataBind();
            ObjDataView.Dispose();
        }

        protected void StudentList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1, so only data rows are formatted.
            if(e.Item.ItemIndex>=0)
            {
                string Sex=    ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Degree= ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string Flag=   ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string Commend=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                int PageNo=1;
                if(ObjPublics.IsNumeric(txt_PageNo.Text.ToString()))
                    PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
                // Numbering runs across pages: on page 3 the first row (ItemIndex 0) shows
                // (3-1)*15+0+1 = 31.
                e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
                // Cell positions follow the grid's column layout, which is not the same as the
                // query's column order.
                e.Item.Cells[3].Text=ObjPublics.Person_Sex(Sex);
                e.Item.Cells[4].Text=ObjSystems.System_Degree_Read(Degree,"1");

                // Flag 1 shows a check mark. Any other value, including a null read as empty text,
                // shows a red cross. Commend below works the same way but shows a grey dash.
                if(Flag=="1")
                    e.Item.Cells[7].Text="√";
                else
                {
                    e.Item.Cells[7].Text="×";
                    e.Item.Cells[7].ForeColor=System.Drawing.Color.Red;
                }

                if(Commend=="1")
                    e.Item.Cells[8].Text="√";
                else
                {
                    e.Item.Cells[8].Text="-";
                    e.Item.Cells[8].ForeColor=System.Drawing.Color.Gray;
                }
            }
        }

        /// <summary>
        /// Sends the typed page number back as a GET. Campus_List_Use validates it there, so a bad
        /// entry lands on page 1.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            string PageNo=ObjPublics.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + PageNo.ToString());
        }

        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            // Page_Load does not rebind on postback, so this loop relies on the items and DataKeys
            // restored from view state. DataKeys[i] is the Mid of Items[i], and each checked row
            // gets its own UPDATE.
            for(int i=0;i<grd_StudentList.Items.Count;i++)
            {
                int Mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
                if(chk_Mid.Checked)
                    ObjDatabase.UpdateData("Update [bst_Campus_Student] Set Flag=1 Where Mid=" + Mid.ToString());
            }
            // Redirecting to a GET reloads the list with the new values and keeps the current
            // Camid and page.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + txt_PageNo.Text.ToString());

        }

        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            // This is the same loop as btn_Flag_Click, setting Flag back to 0.
            for(int i=0;i<grd_StudentList.Items.Count;i++)
            {
                int Mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
                if(chk_Mid.Checked)
                    ObjDatabase.UpdateData("Update [bst_Campus_Student] Set Flag=0 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + txt_PageNo.Text.ToString());
        }

        protected void btn_Commend_Click(object sender, System.EventArgs e)
        {
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            // This is the same loop, setting Commend to 1 for checked rows.
            for(int i=0;i<grd_StudentList.Items.Count;i++)
            {
                int Mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
                if(chk_Mid.Checked)
                    ObjDatabase.UpdateData("Update [bst_Campus_Student] Set Commend=1 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + txt_PageNo.Text.ToString());
        }

        protected void btn_NoCommend_Click(object sender, System.EventArgs e)
        {
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            // This is the same loop, setting Commend back to 0 for checked rows.
            for(int i=0;i<grd_StudentList.Items.Count;i++)
            {
                int Mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
                if(chk_Mid.Checked)
                    ObjDatabase.UpdateData("Update [bst_Campus_Student] Set Commend=0 Where Mid=" + Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + txt_PageNo.Text.ToString());
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string Camid="0";
            if(Request.Params["Camid"]!=null && ObjPublics.IsNumeric(Request.Params["Camid"].ToString()))
            {
                Camid=ObjPublics.ReplaceString(Request.Params["Camid"].ToString());
            }
            for(int i=0;i<grd_StudentList.Items.Count;i++)
            {
                int Mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
                if(chk_Mid.Checked)
                {
                    // Each checked student's Camid is read from the database, not taken from the
                    // query value. It is then passed with Mid to Campus_Student_Delete. A lookup
                    // that returns null skips that row.
                    SqlDataReader ObjDataReader=ObjDatabase.ReaderRow("Select Camid From [bst_Campus_Student] Where Mid=" + Mid.ToString());
                    if(ObjDataReader!=null)
                    {
                        ObjCampusDB.Campus_Student_Delete(ObjDataReader["Camid"].ToString(),Mid.ToString());
                        // The reader is closed only after the delete call has used its Camid
                        // value.
                        ObjDataReader.Close();
                    }
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Camid=" + Camid + "&PageNo=" + txt_PageNo.Text.ToString());
        }
	}
}
