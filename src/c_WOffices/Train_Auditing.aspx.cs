/*
 * Lists the training accounts of the signed-in sub-site whose UserLevel is 0, fifteen per page,
 * and lets an operator act on the rows ticked in the grid. Page_Load sends the user to Login.aspx
 * unless Session holds Subid and SuperName and Offices.System_Subweb_Valid accepts them. BindData
 * then fills the grid and pager from the PageNo query value, and TrainList_ItemDataBound adds each
 * row's ordinal and lesson count. The audit and delete buttons change the database and redirect
 * back to the same page number. The password and mail buttons pass the ticked Traid list to other
 * pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_Auditing:System.Web.UI.Page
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
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.DataGrid grd_TrainList;
        /// <summary>
        /// Copied from Session["Subid"] in Page_Load before anything else runs; BindData puts it
        /// into the SQL text as the sub-site filter.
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
            // Binding runs only on the first GET; button postbacks rely on the grid's
            // view state and always finish with a redirect that reloads the page.
            if (!Page.IsPostBack)
            {
                BindData();					//DataGrid数据绑定	
                // Returning false from confirm cancels the click on the client, so no postback and
                // no delete happen when the operator declines. Button attributes are kept in view
                // state, so adding this once on the first load keeps it on later postbacks.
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
        /// Page_Load is attached to Load only inside InitializeComponent, so removing this call
        /// would stop Page_Load from ever running.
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
            string sSql;
            string pub_Subid2 = pub_Subid;
            // Only accounts at UserLevel 0 in this sub-site are listed, newest registration first.
            // The inner join keeps an account only if bst_Train_Service has a row whose Levelid
            // equals its UserLevel. Linkman is cut to its first 6 characters for the grid.
            sSql = "Select Traid,Username,TrainName,Left(Linkman,6) As Linkman,Phone," +
                "RegDate,ServiceName From [bst_Train_Account] As a Inner Join [bst_Train_Service] As s On a.UserLevel=s.Levelid " +
				"Where a.UserLevel=0 And Subid=" + pub_Subid2 + " Order By RegDate Desc";
            // The whole result comes back as one DataView, and paging below happens in memory.
            DataView myDataView = data.ReaderDataView(sSql);

            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = myDataView;
            pds.AllowPaging = true;
            // PageCount follows from the row count and this size; for example, 31 rows give 3
            // pages.
            pds.PageSize = 15; //设置每页显示记录数
			int CurPage=1;
			//*** 确认页码是否合法
						
			if(Request.Params["PageNo"] !=null)
			{
				string pageno = bll.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is not numeric or lies outside 1..PageCount leaves CurPage at 1;
				// for example, PageNo=5 with 3 pages shows page 1.
				if(bll.IsNumeric(pageno) && Convert.ToInt32(pageno)>=1 && Convert.ToInt32(pageno)<=pds.PageCount) 
					CurPage = Convert.ToInt32(pageno);
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			pds.CurrentPageIndex  = CurPage - 1;
           
			//*** 记录总数
            lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count +"</font>条 分<font color=#ff0000>" +pds.PageCount+"</font>页 | 当前<font color=#ff0000>" + CurPage +"</font>页";          
            // This must be set before DataBind below, because TrainList_ItemDataBound reads it to
            // number the rows, and the button handlers send it back in their redirects.
            txt_PageNo.Text=CurPage.ToString();
			//***设置分页页按钮
            if(!pds.IsFirstPage)
				{
					// On the first page, First and Prev get no URL and are grayed instead; with a
					// single page, all four links end up gray.
					hyl_First.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
					hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+ "?PageNo=" +  Convert.ToString(CurPage-1) ;				
				}
			else
				{
					this.hyl_First.ForeColor =Color.Gray ;
					this.hyl_Prev.ForeColor =Color.Gray ;
				}
			if(!pds.IsLastPage)
				{
					hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+ "?PageNo=" +  Convert.ToString(CurPage+1) ;
					hyl_Last.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
				}
			else
				{
					this.hyl_Next.ForeColor =Color.Gray ;
					this.hyl_Last.ForeColor =Color.Gray ;
				}  
			grd_TrainList.DataSource =pds;
            grd_TrainList.DataBind();
			// The view is disposed only after DataBind has already copied the current page into
			// the grid.
			myDataView.Dispose();
        }
        #endregion

        #region DataGrid事件
        /// <summary>
        /// Runs for each grid item during DataBind. Header and footer items have ItemIndex -1, so
        /// only data rows are filled.
        /// </summary>
        protected void TrainList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_LessonCount = (Label)e.Item.FindControl("lbl_LessonCount");
                // Column 0 of the row is Traid, the first field in BindData's select list.
                string Traid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string sSql, sCount;
                int CurPage = 1;
                if (bll.IsNumeric(txt_PageNo.Text.ToString()))
                    CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());

                // The ordinal counts across pages. Page 2, third row (ItemIndex 2) gives
                // (2-1)*15+2+1 = 18. The 15 must match PageSize in BindData.
                e.Item.Cells[0].Text = Convert.ToString((CurPage - 1) * 15 + e.Item.ItemIndex + 1);

                // One count query runs per displayed row, so up to 15 per page.
                sSql = "Select Count(*) From [bst_Train_Lesson] Where Traid=" + Traid.ToString();
                SqlDataReader dr = data.ReaderRow(sSql);
                if (dr != null)
                {
                    sCount = dr.GetValue(0).ToString();
                    // A zero count is shown as plain text. Any other count becomes a link to
                    // Train_Lesson_User.aspx for that Traid.
                    if (sCount == "0") lbl_LessonCount.Text = sCount;
                    else lbl_LessonCount.Text = "<a href=Train_Lesson_User.aspx?Traid=" + Traid + " class=uline>" + sCount +"</a>";
                }
                dr.Close();
            }
        }
        #endregion

        #region 事件处理
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string CurPage = bll.ReplaceString(this.txt_PageNo.Text.ToString());
            // The typed value goes into the URL as is, and BindData on the next request falls back
            // to page 1 if it is not a valid page.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + CurPage.ToString());
        }

        //审核机构申请
        protected void btn_Auditing_Click(object sender, System.EventArgs e)
        {
            string sSql;
            string sTermUnit = "month", sSetting = "";
            // These defaults apply when no service row is found: term unit month, term 2, lesson
            // count 0, and empty setting. Traid2 is both the service record read and the UserLevel
            // given to audited accounts.
            int Traid2 = 1, iServiceType = 2, iConnect = 0;
            SqlDataReader dr = traindb.Train_Service_Read(Traid2.ToString());
            if (dr.Read())
            {
                sSetting = dr["Setting"].ToString();
                iServiceType = Convert.ToInt32(dr["Terms"].ToString());
                sTermUnit = dr["TermUnit"].ToString();
                iConnect = Convert.ToInt32(dr["LessonNum"].ToString());
            }
            dr.Close();

            // The rows come from view state, and DataKeys holds the key of each row at the same
            // index.
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_User.Checked)
                {
                    //单位申请中
                    sSql = "Select UserLevel From [bst_Train_Account] Where Traid=" + s2.ToString();
                    // UserLevel is read again so that only accounts still at 0 are changed; a
                    // ticked row that is no longer at 0 is left as it is.
                    dr = data.ReaderRow(sSql);
                    if (dr != null && dr["UserLevel"].ToString() == "0")
                    {
                        // BeginDate becomes now and EndDate becomes DateAdd(TermUnit, Terms, now).
                        // With the defaults, that is two months from now. Single quotes in Setting
                        // are doubled to keep the string literal intact.
                        sSql = "Update [bst_Train_Account] Set UserLevel=" + Traid2.ToString()+",UserSetting='" + sSetting.Replace("'", "''") + "',BeginDate=Getdate(),"+
                         "EndDate=DateAdd(" + sTermUnit + "," + iServiceType.ToString() + ",Getdate()),LessonNum=" + iConnect.ToString() +
                         " Where Traid=" + s2.ToString();
                        data.UpdateData(sSql);
                    }                    
                    if (dr != null) dr.Close();
                }
            }
            // The redirect reloads the list, so audited accounts drop out of it. If the page
            // number is then past the end, BindData shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        //修改记录密码
        protected void btn_Password_Click(object sender, System.EventArgs e)
        {
            string subid = "";
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_User = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_User.Checked)
                    subid = subid + "," + s2.ToString();
            }
            // Ticked keys 12 and 40 build ",12,40", and Substring(1) turns this into "12,40".
            if (subid.Length > 0) subid = subid.Substring(1);
            else
            {
                // With nothing ticked, a script alert is written and the browser goes back, so no
                // redirect happens.
                Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
                return;
            }
            // In the resulting query string, PrevUrl holds this page's path with its PageNo, and
            // Param holds the id list.
            Response.Redirect("Train_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() +
                "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + subid);
        }

        //发送邮件
        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            // Collects the ticked Traid values the same way as btn_Password_Click, but hands them
            // to Train_SendMail.aspx.
            string subid = "";
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_User = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_User.Checked)
                    subid = subid + "," + s2.ToString();
            }
            if (subid.Length > 0) subid = subid.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
                return;
            }
            Response.Redirect("Train_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() +
                "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + subid);
        }

        //删除
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int s2 = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());

                CheckBox chk_User = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_User.Checked)
                {
                    // Each ticked account is removed through Offices.Offices_Train_Delete by its
                    // Traid; the browser confirmation is attached in Page_Load.
                    offs.Offices_Train_Delete(s2.ToString());
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion

    }
}
