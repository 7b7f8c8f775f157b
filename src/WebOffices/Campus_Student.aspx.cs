/*
 * Admin list of campus student records, fifteen per page, with bulk actions on the rows whose
 * chk_Mid box is ticked: set or clear Flag, set or clear Commend, or delete. Validate_Admin_Valid
 * checks every request against permission code 0408. On first load r_Student_Page fetches the full
 * DataView, pages it with a PagedDataSource, builds the First, Prev, Next and Last links that
 * carry PageNo in the query string, and binds the grid. StudentList_ItemDataBound then fills in
 * each row's running number, sex, degree text and two status marks. Each bulk action walks the
 * grid's posted items with their DataKeys, updates matching records by Mid, and redirects back to
 * the same page number so the list is rebuilt from the database.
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

/// <summary>
/// 页面:会员学子列表(Campus_Student) 代码类
/// </summary>

namespace DranoVio.WebOffices
{
    public class Campus_Student : System.Web.UI.Page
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

        Publics M_Pub = new DranoVio.Components.Publics();
        Offices M_Ofc = new  DranoVio.Components.Offices();
        Systems M_Sys = new  DranoVio.Components.Systems();
        Database M_Da = new  DranoVio.Components.Database();
        CampusDB M_Cam = new  DranoVio.Components.CampusDB();
        /// <summary>
        /// 权限及初始化页面
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // This runs on every request, before any other work. A refusing redirect ends the
            // request, so neither the listing nor a bulk action runs.
            Validate_Admin_Valid();
            if (!this.Page.IsPostBack)
            {
                r_Student_Page();
                // Confirm prompts are added only to the clearing and delete buttons. If the user
                // declines, the onclick returns false and the postback is cancelled.
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中记录的审核资格？');");
                btn_NoCommend.Attributes.Add("onclick", "return confirm('确认取消选中记录的推荐资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }
        /// <summary>
        /// 验证管理权限
        /// </summary>
        private void Validate_Admin_Valid()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string S_Name = Session["SuperName"].ToString();
                string S_Code = Session["SuperCode"].ToString();
                string S_Set = Session["SuperSet"].ToString();
                if (M_Ofc.Security_Manage_Valid(S_Name, S_Code) == true)
                {
                    // Credentials that pass but lack the substring 0408 send the user to the error
                    // page with Param=9001.
                    if (S_Set.IndexOf("0408") < 0)
                        Response.Redirect("Error.aspx?Param=9001");                    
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
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        /// <summary>
        /// 读取管理列表
        /// </summary>
        private void r_Student_Page()
        {
            string S_Camid = "0";
            // The fixed value "0" is passed straight to Offices_Campus_Student.
            DataView DV = M_Ofc.Offices_Campus_Student( S_Camid );
            PagedDataSource PDS = new PagedDataSource();
            PDS.DataSource = DV;
            PDS.AllowPaging = true;
            // The page size of 15 must match the 15 used for row numbering in
            // StudentList_ItemDataBound.
            PDS.PageSize = 15;
            int S_PageNo = 1;
            if (Request.Params["PageNo"] != null)
            {
                string S_PNo = M_Pub.ReplaceString(Request.Params["PageNo"].ToString());
                // PageNo is used only if it is numeric and between 1 and PageCount; otherwise page
                // 1 is shown. Example: with 40 rows PageCount is 3, so PageNo=5 falls back to 1.
                if (M_Pub.IsNumeric(S_PNo) == true && Convert.ToInt32(S_PNo) >= 1 && Convert.ToInt32(S_PNo) <= PDS.PageCount)
                    S_PageNo = Convert.ToInt32(S_PNo);
            }
            // PagedDataSource counts pages from zero, so page 1 is index 0.
            PDS.CurrentPageIndex = S_PageNo - 1;
            lbl_Page.Text = "共<font color=#ff0000>" + DV.Count.ToString() + "</font>条 分<font color=#ff0000>" + PDS.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + S_PageNo.ToString() + "</font>页";
            // The page number is written to the text box before DataBind, because the item handler
            // reads it from there for row numbering.
            txt_PageNo.Text = S_PageNo.ToString();
            // On the first page the First and Prev links get no target and are shown in gray. The
            // Next and Last links are handled the same way on the last page.
            if (!PDS.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(S_PageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!PDS.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(S_PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PDS.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            grd_StudentList.DataSource = PDS;
            grd_StudentList.DataBind();
            DV.Dispose();
        }
        /// <summary>
        /// 数据绑定事件
        /// </summary>
        protected void StudentList_ItemDataBound(Object sender, DataGridItemEventArgs e)
        {
            //数据绑定
            if (e.Item.ItemIndex >= 0)
            {
                // Values are read by column position (5, 6, 9 and 10), so they depend on the
                // column order of the view returned by Offices_Campus_Student.
                string S_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string S_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string S_Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string S_Commend = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                int S_PageNo = 1;
                if (M_Pub.IsNumeric(txt_PageNo.Text.ToString()))
                    S_PageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
                // The running number counts across pages. Example: page 3, item index 4 gives
                // (3-1)*15+4+1 = 35.
                e.Item.Cells[0].Text = Convert.ToString((S_PageNo - 1) * 15 + e.Item.ItemIndex + 1);
                e.Item.Cells[3].Text = M_Pub.Person_Sex(S_Sex);
                // The stored degree value is turned into display text through System_Degree_Read
                // with the fixed argument "1".
                e.Item.Cells[4].Text = M_Sys.System_Degree_Read(S_Degree, "1");
                // A Flag of "1" shows a check mark. Any other value, including empty, shows a red
                // cross.
                if (S_Flag == "1")
                    e.Item.Cells[7].Text = "√";
                else
                {
                    e.Item.Cells[7].Text = "×";
                    e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
                }
                // A Commend of "1" shows a check mark. Anything else shows a gray dash.
                if (S_Commend == "1")
                    e.Item.Cells[8].Text = "√";
                else
                {
                    e.Item.Cells[8].Text = "-";
                    e.Item.Cells[8].ForeColor = System.Drawing.Color.Gray;
                }
            }
        }
        /// <summary>
        /// 页面跳转
        /// </summary>
        protected void btn_GoPage_Click(System.Object sender, System.EventArgs e)
        {
            string S_PageNo = M_Pub.ReplaceString(txt_PageNo.Text.ToString());
            // The typed value is passed on as it is. r_Student_Page then checks its range and
            // falls back to page 1 when it is invalid.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + S_PageNo.ToString());
        }
        /// <summary>
        /// 设置操作
        /// </summary>
        protected void btn_Flag_Click(System.Object sender, System.EventArgs e)
        {
            // DataKeys[i] pairs with Items[i]. Converting the key to an integer means only a
            // number reaches the SQL text, and a non-numeric key throws before any update for that
            // row.
            for (int i = 0; i < grd_StudentList.Items.Count; i++)
            {
                int S_Mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)(grd_StudentList.Items[i].FindControl("chk_Mid"));
                if (chk_Mid.Checked)
                    M_Da.UpdateData("Update [bst_Campus_Student] Set Flag=1 Where Mid=" + S_Mid.ToString());
            }
            // Redirecting to the page in txt_PageNo makes the next request reload the list from
            // the database, showing the changed flags.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        /// <summary>
        /// 取消操作
        /// </summary>
        protected void btn_NoFlag_Click(System.Object sender, System.EventArgs e)
        {
            // This mirrors btn_Flag_Click but writes Flag=0 for each checked row.
            for (int i = 0; i < grd_StudentList.Items.Count; i++)
            {
                int S_Mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)(grd_StudentList.Items[i].FindControl("chk_Mid"));
                if (chk_Mid.Checked)
                    M_Da.UpdateData("Update [bst_Campus_Student] Set Flag=0 Where Mid=" + S_Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        /// <summary>
        /// 设置操作
        /// </summary>
        protected void btn_Commend_Click(System.Object sender, System.EventArgs e)
        {
            // This sets Commend=1 on each checked row, with the same key pairing and redirect as
            // the Flag actions.
            for (int i = 0; i < grd_StudentList.Items.Count; i++)
            {
                int S_Mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)(grd_StudentList.Items[i].FindControl("chk_Mid"));
                if (chk_Mid.Checked)
                    M_Da.UpdateData("Update [bst_Campus_Student] Set Commend=1 Where Mid=" + S_Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        /// <summary>
        /// 取消操作
        /// </summary>
        protected void btn_NoCommend_Click(System.Object sender, System.EventArgs e)
        {
            // This writes Commend=0 for each checked row, then returns to the same page.
            for (int i = 0; i < grd_StudentList.Items.Count; i++)
            {
                int S_Mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)(grd_StudentList.Items[i].FindControl("chk_Mid"));
                if (chk_Mid.Checked)
                    M_Da.UpdateData("Update [bst_Campus_Student] Set Commend=0 Where Mid=" + S_Mid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        /// <summary>
        /// 删除操作
        /// </summary>
        protected void btn_Delete_Click(System.Object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_StudentList.Items.Count; i++)
            {
                int S_Mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
                CheckBox chk_Mid = (CheckBox)(grd_StudentList.Items[i].FindControl("chk_Mid"));
                if (chk_Mid.Checked)
                {
                    // The student's Camid is looked up first because Campus_Student_Delete takes
                    // both the Camid and the Mid. A Mid with no matching row is skipped.
                    SqlDataReader DR = M_Da.ReaderRow("Select Camid From [bst_Campus_Student] Where Mid=" + S_Mid.ToString());
                    if (DR != null)
                    {
                        M_Cam.Campus_Student_Delete(DR["Camid"].ToString(), S_Mid.ToString());
                        DR.Close();
                    }
                    
                }
            }
            // After the deletes the page count may drop. r_Student_Page then shows page 1 if the
            // old page number is now out of range.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
    }
}
