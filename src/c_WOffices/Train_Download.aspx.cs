/*
 * Lists the download records of the signed-in sub-site fifteen per page, taken from
 * Offices.Offices_Train_Download. An operator can set or clear the Flag and Commend values of
 * ticked rows, or delete them. Page_Load checks Session and System_Subweb_Valid and binds the grid
 * only on the first GET; BindData takes the page from the PageNo query value.
 * DownloadList_ItemDataBound writes row numbers and Flag/Commend marks. Each button handler walks
 * the grid rows restored from view state, pairs checkbox chk_Mid with the DataKeys entry at the
 * same index, writes to bst_Train_Download or calls TrainDB, then redirects to the same page
 * number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_Download:System.Web.UI.Page
	{
        /// <summary>
        /// A page instance is created per request, so these helper objects live for one request
        /// only.
        /// </summary>
        Publics bll = new Publics();
        Offices offs = new Offices();
        Systems sysdb = new Systems();
        Database data = new Database();
        TrainDB traindb = new TrainDB();

        #region 页面变量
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
        protected System.Web.UI.WebControls.DataGrid grd_DownloadList;
        /// <summary>
        /// Set from Session["Subid"] in Page_Load and passed to Offices_Train_Download as the
        /// sub-site filter.
        /// </summary>
        public string pub_Subid;       
        #endregion

        #region 页面初始化
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect(url) ends the request, so the ToString below is not reached when
            // Subid is missing.
            if (Session["Subid"] == null) Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            Page_Check();				//检查用户权限
            // Binding happens only on the first GET. Postbacks rebuild the grid from view state,
            // and every handler ends with a redirect that binds it again.
            if (!Page.IsPostBack)
            {
                BindData();					//DataGrid数据绑定	

                // The clear and delete buttons ask for confirmation, while btn_Flag and
                // btn_Commend post back at once. The attributes stay in view state across
                // postbacks.
                this.btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中记录的审核资格？');");
                this.btn_NoCommend.Attributes.Add("onclick", "return confirm('确认取消选中记录的推荐资格？');");
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        //检查用户权限
        private void Page_Check() 
        {
            // Both session keys must be present, and only a true result from System_Subweb_Valid
            // lets the request continue; every other path goes to Login.aspx.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string strUserName = Session["SuperName"].ToString();
                string strSubid = Session["Subid"].ToString();
                if (!offs.System_Subweb_Valid(strUserName,strSubid))
                {
                    Response.Redirect("Login.aspx");
                }
                else
                {
                    return;
                } 
            }
            else 
            {
                Response.Redirect("Login.aspx");
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load is attached to Load only inside InitializeComponent, so this call is what
        /// makes it run.
        /// </summary>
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

        #region DataGrid数据绑定
        //读取数据库、绑定DataGrid
        private void BindData()
        {
            string pub_Subid2 = pub_Subid;
            // DownloadList_ItemDataBound reads fields 5 and 6 of this view by position, so its
            // column order must stay as returned.
            DataView myDataView = offs.Offices_Train_Download(pub_Subid2);

            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = myDataView;
            pds.AllowPaging = true;
            pds.PageSize = 15; //设置每页显示记录数
            int CurPage = 1;
            //*** 确认页码是否合法

            if (Request.Params["PageNo"] != null)
            {
                string pageno = bll.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo that is not numeric or lies outside 1..PageCount leaves CurPage at 1.
                if (bll.IsNumeric(pageno) && Convert.ToInt32(pageno) >= 1 && Convert.ToInt32(pageno) <= pds.PageCount)
                    CurPage = Convert.ToInt32(pageno);
            }
            // CurrentPageIndex is zero-based, so page 1 is index 0.
            pds.CurrentPageIndex  = CurPage - 1;
           
            //*** 记录总数
            lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count +"</font>条 分<font color=#ff0000>" +pds.PageCount+"</font>页 | 当前<font color=#ff0000>" + CurPage +"</font>页";          
            // This must be set before DataBind, because the ItemDataBound handler reads it to
            // number the rows.
            txt_PageNo.Text=CurPage.ToString();
			//***设置分页页按钮
            if(!pds.IsFirstPage)
            {
                hyl_First.NavigateUrl =Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
            }
            else
            {
                this.hyl_First.ForeColor =Color.Gray ;
                this.hyl_Prev.ForeColor =Color.Gray ;
            }
            if(!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor =Color.Gray ;
                this.hyl_Last.ForeColor =Color.Gray ;
            }  
			grd_DownloadList.DataSource =pds;
            grd_DownloadList.DataBind();
			// The view is disposed only after DataBind has copied the current page into the grid.
			myDataView.Dispose();
        }
        #endregion

        #region DataGrid事件
        /// <summary>
        /// Runs for each grid item during DataBind. Header and footer have ItemIndex -1, so only
        /// data rows are changed.
        /// </summary>
        protected void DownloadList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                // Fields 5 and 6 of the bound row are taken as Flag and Commend by position.
                string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string Commend = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                int CurPage = 1;
                if (bll.IsNumeric(txt_PageNo.Text.ToString()))
                    CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());
                
                // The ordinal counts across pages. Page 3, first row gives (3-1)*15+0+1 = 31. The
                // 15 must match PageSize in BindData.
                e.Item.Cells[0].Text = Convert.ToString((CurPage - 1) * 15 + e.Item.ItemIndex + 1);

                // Only the text "1" counts as flagged. Any other value, including an empty one
                // from NULL, shows a red cross in cell 3.
                if (Flag == "1") e.Item.Cells[3].Text = "√";
                else
                {
                    e.Item.Cells[3].Text = "×";
                    e.Item.Cells[3].ForeColor = System.Drawing.Color.Red;
                }
                // Only "1" shows a check mark in cell 4; every other Commend value shows a gray
                // dash.
                if (Commend == "1") e.Item.Cells[4].Text = "√";
                else
                {
                    e.Item.Cells[4].Text = "-";
                    e.Item.Cells[4].ForeColor = System.Drawing.Color.Gray;
                }
            }
        }
        #endregion

        #region 事件处理
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string CurPage = bll.ReplaceString(this.txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + CurPage.ToString());
        }

        //审核文章
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            // Sets Flag to 1 for each ticked row's Mid, one UPDATE per row, then redirects back to
            // the same page so the grid shows the new marks.
            for (int i = 0; i < grd_DownloadList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
                if (chk_User.Checked)
                    data.UpdateData("Update [bst_Train_Download] Set Flag=1 Where Mid=" + s2.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //取消审核文章
        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            // Sets Flag back to 0 for each ticked Mid; the client confirmation was attached in
            // Page_Load.
            for (int i = 0; i < grd_DownloadList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
                if (chk_User.Checked)
                    data.UpdateData("Update [bst_Train_Download] Set Flag=0 Where Mid=" + s2.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //推荐文章
        protected void btn_Commend_Click(object sender, System.EventArgs e)
        {
            // Sets Commend to 1 for each ticked Mid, one UPDATE per row.
            for (int i = 0; i < grd_DownloadList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
                if (chk_User.Checked)
                    data.UpdateData("Update [bst_Train_Download] Set Commend=1 Where Mid=" + s2.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //取消推荐文章
        protected void btn_NoCommend_Click(object sender, System.EventArgs e)
        {
            // Sets Commend back to 0 for each ticked Mid, after the confirmation attached in
            // Page_Load.
            for (int i = 0; i < grd_DownloadList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
                if (chk_User.Checked)
                    data.UpdateData("Update [bst_Train_Download] Set Commend=0 Where Mid=" + s2.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //删除
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_DownloadList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
                if (chk_User.Checked)
                {
                    SqlDataReader dr;
                    // The record's Traid is looked up first because Train_Download_Delete takes
                    // both Traid and Mid. If ReaderRow returns null, that row is skipped.
                    dr = data.ReaderRow("Select Traid,Username From [bst_Train_Download] Where Mid=" + s2.ToString());
                    if (dr != null)
                    {
                        traindb.Train_Download_Delete(dr["Traid"].ToString(), s2.ToString());
                        dr.Close();
                    }
                }
            }
            // The redirect reloads the list without the deleted rows. A page number now past the
            // end falls back to page 1 in BindData.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

	}
}
