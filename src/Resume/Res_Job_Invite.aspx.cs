/*
 * Lists the interview invitations the signed-in person has received, paged 20 at a time, with read
 * and unread icons. Each row has a link that opens the invitation in a popup. Page_Load binds the
 * list only on the first request. The browse and delete buttons then work on the ticked rows of
 * the current page, using the DataList keys restored on postback. Every handler checks the session
 * and passes Perid and perUsername to ResumeDB.
 */
namespace DranoVio.Resume
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Res_Job_Invite : System.Web.UI.Page
	{
		#region 系统调用对象
		Publics pub = new Publics();
		ResumeDB res = new ResumeDB();
        #endregion
        /// <summary>
        /// Filled by GetSystem. Being public, the page markup can read it.
        /// </summary>
        public string pub_WebName;
        #region 控件代码

        protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_Interview;

        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                CheckPerson();                          //检查个人是否登录
                GetSystem();                            //获取系统信息
                List_DataBind();                        //绑定邀请列表数据
                // Browsing is sent to a new window, so the redirect in btn_Browse_Click opens the
                // job list there.
                this.btn_Browse.Attributes.Add("onclick", "this.form.target='_blank'");
                // Cancelling the confirm stops the postback, so no rows are deleted.
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？');");
            }              
		}
        #region 检查是否登录 - void CheckPerson()
		// 检查是否登录
		private void CheckPerson()
		{
            // The redirect ends the request, so nothing below runs without a session.
            if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }
        #endregion
        #region 获得网站信息
        private void GetSystem()
        {
            int id = 0;
            DranoVio.Components.Systems s = new DranoVio.Components.Systems();
            SqlDataReader dr = s.System_Parameter_Title(id.ToString());
            if (dr != null)
            {
                // For a closed site, CloseInfo is written and the response is ended. The reader is
                // closed before End because End does not return.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();

                dr.Close();
            }
        }
        #endregion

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
        #region 邀请数据绑定 - void List_DataBind()
        /// <summary>
        /// Binds the current page of invitations using the same clamping and pager rules as the
        /// favourites list.
        /// </summary>
        void List_DataBind()
		{
            if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
			DataView dv = res.Person_Interview_List(Perid, Username);
			// 分页控制
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging = true ;
            ps.PageSize = 20;
			int curpage;
			// A missing, empty or non-numeric PageNo means page 1.
			if(Request.Params["PageNo"] != null)
				if(Request.Params["PageNo"].ToString() != "" && pub.IsNumeric(Request.Params["PageNo"].ToString()))
					curpage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					curpage = 1;
			else 
				curpage = 1;
			// An out-of-range page drops to the last one. With 41 rows there are 3 pages, so
			// PageNo=9 shows page 3. An empty list keeps page 1.
			if (curpage > ps.PageCount && ps.PageCount > 0) curpage = ps.PageCount;
			ps.CurrentPageIndex = curpage - 1;
			lbl_Page.Text = "收到邀请 " + dv.Count.ToString () + " 份，共 " + ps.PageCount.ToString () + " 页";
			lbl_CutPage.Text = "<<b>" + curpage.ToString () + "</b>>";
			// Earlier-page links get a URL only when not on page 1, and later-page links only when
			// not on the last page.
			if (!ps.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString () + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString () + "?PageNo=" + (Convert.ToString (curpage - 1));
			}
			if (!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString () + "?PageNo=" + (Convert.ToString (curpage + 1));
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString () + "?PageNo=" + ps.PageCount.ToString ();
			}
			// 数据控件绑定
        	lit_Interview.DataSource = ps;
			// The DataView is disposed only after binding has read it.
			lit_Interview.DataBind(); 
			// 数据资源被占用，返回前释放资源
			dv.Dispose ();
		}
        #endregion
        #region 邀请数据集绑定事件 - void Interview_ItemDataBound(object sender, DataListItemEventArgs e)
        /// <summary>
        /// Chooses the read or unread icon and builds the popup link for each invitation row.
        /// </summary>
        protected void Interview_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				// 获取该行控件对象
				Label VisitSign = (Label)e.Item.FindControl("lbl_VisitSign");
				Label Read = (Label)e.Item.FindControl("lbl_Read");
				// 获取绑定在数据列表中的内容
				string Mid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				// Column 0 is the invitation id and column 8 its visit flag. These positions
				// depend on the column order of Person_Favorite_List's counterpart,
				// Person_Interview_List.
				string VSign=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				// Only the value "1" counts as read; any other value shows the unread icon.
				// Res_Job_ReadInvite sets the flag to 1 on first view.
				if(VSign=="1")
				{
					VisitSign.Text ="<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
				}else
					VisitSign.Text="<img src=../Images/Public/Icon4_UnRead2.gif width=14 height=12 align=absMiddle>";
				// Opens Res_Job_ReadInvite in a fixed 580 by 580 popup named "rslt", so repeated
				// clicks reuse the same window.
				Read.Text = "<a href=javascript: onClick=javascript:window.open('Res_Job_ReadInvite.aspx?Mid="+Mid.ToString()+"','rslt','width=580,height=580,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
            }
        }
        #endregion
        #region 查看职位按钮单击事件 - void btn_Browse_Click(object sender, EventArgs e)
        /// <summary>
        /// Builds a comma list of the job ids behind the ticked invitations, reading each
        /// invitation back by its key.
        /// </summary>
        protected void btn_Browse_Click(object sender, EventArgs e)
		{
			string jobid_str="";
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
            for (int i = 0; i < lit_Interview.Items.Count; i++)
			{
				int key  = Convert.ToInt32(this.lit_Interview.DataKeys[i]);
				CheckBox chk = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid"); 
				if (chk.Checked)
				{
					// 获取邀请数据
                    SqlDataReader dr = res.Person_Interview_Read(Perid, Username, key.ToString());
					if (dr.Read())
						jobid_str = jobid_str + "," + dr["Jobid"].ToString();
					dr.Close();
				}
			}
			// Removes the leading comma, for example ",7,9" becomes "7,9".
			if (jobid_str.Length > 0)
				jobid_str = jobid_str.Substring(1);
            Response.Redirect("../Company/Browse/JobMultiList.aspx?Param=" + jobid_str);
        }
        #endregion

        #region 删除记录 - void btn_Delete_Click(object sender, EventArgs e)
        protected void btn_Delete_Click(object sender, EventArgs e)
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
            // DataKeys[i] and Items[i] refer to the same row, and only rows of the page currently
            // shown are checked.
            for (int i = 0; i < lit_Interview.Items.Count; i++)
			{
				int key  = Convert.ToInt32(this.lit_Interview.DataKeys[i]);
				CheckBox chk = (CheckBox)lit_Interview.Items[i].FindControl("chk_Mid"); 
				if (chk.Checked)
					// 删除记录 
                    res.Person_Interview_Delete(Perid, Username, key.ToString());
            }
			// Redirecting without PageNo reloads the list at page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        #endregion
    }
}
