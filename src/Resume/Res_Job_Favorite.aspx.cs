/*
 * Shows the signed-in person's saved jobs as a paged list and lets them view, apply to or delete
 * selected ones. On the first request Page_Load checks the session, loads site settings and binds
 * the list. Every handler re-checks Session["Perid"] and Session["perUsername"] and passes both to
 * ResumeDB, so each call is limited to that person's records. The button handlers read the
 * checkbox and DataKeys of each list row, then redirect. Deleting a single row rebinds in place,
 * while the bulk actions move to another URL.
 */
namespace DranoVio.Resume
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Res_Job_Favorite : System.Web.UI.Page
	{
        /// <summary>
        /// Set by GetSystem. Being public, the page markup can read it.
        /// </summary>
        public string pub_WebName;

        #region 系统调用对象
        Publics pub = new Publics();
        ResumeDB res = new ResumeDB();
        #endregion
        #region 控件代码

		protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.DataList lit_Favorite;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

        #endregion
        /// <summary>
        /// Runs its steps only on the first GET. On a postback the list is not rebound here, so the
        /// button handlers see the items and DataKeys restored from the previous rendering.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                CheckPerson(); 
                GetSystem();
                List_DataBind();
                // Sends the form to a new window, so the redirects in the browse and apply
                // handlers open there and this list stays put.
                this.btn_Browse.Attributes.Add("onclick", "this.form.target='_blank'");
                this.btn_Apply.Attributes.Add("onclick", "this.form.target='_blank'");
                // If the browser confirm returns false, the postback is cancelled and nothing is
                // deleted.
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？');");
            }
        }
        #region 检查是否登录 - void CheckPerson()
		// 检查是否登录
		private void CheckPerson()
		{
            // Response.Redirect ends the request, so code after a failed check never runs with a
            // null session.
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
                // When the site is switched off, CloseInfo is written out and Response.End stops
                // the page. The reader is closed first because End does not return.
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
        #region 职位收藏数据绑定 - void List_DataBind()
        /// <summary>
        /// Builds one page of favourites from the PageNo query value and sets the pager labels and
        /// links. It is also called after a single-row delete.
        /// </summary>
        void List_DataBind()
		{

			// Repeats the login check because this method is also reached from the ItemCommand
			// postback.
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());

			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
			DataView dv = res.Person_Favorite_List(Perid, Username);
			// 分页控制
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging = true ;
            ps.PageSize = 20;
			int curpage;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if(Request.Params["PageNo"] != null)
				if(Request.Params["PageNo"].ToString() != "" && pub.IsNumeric(Request.Params["PageNo"].ToString()))
					curpage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					curpage = 1;
			else 
				curpage = 1;
			// Clamps to the last page. With 45 rows and PageSize 20 there are 3 pages, so PageNo=5
			// becomes 3 and CurrentPageIndex becomes 2. With no rows PageCount is 0, so curpage
			// stays 1.
			if (curpage > ps.PageCount && ps.PageCount > 0) curpage = ps.PageCount;
			ps.CurrentPageIndex = curpage - 1;
			lbl_Page.Text = "现收藏职位 " + dv.Count.ToString () + " 个，共 " + ps.PageCount.ToString () + " 页";
			lbl_CutPage.Text = "<<b>" + curpage.ToString () + "</b>>";
			// The First and Prev links are set only when an earlier page exists, and Next and Last
			// only when a later one exists.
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
        	lit_Favorite.DataSource = ps;
			// The view is disposed only after DataBind, because binding reads from it.
			lit_Favorite.DataBind(); 
			// 数据资源被占用，返回前释放资源
			dv.Dispose ();
		}
        #endregion
        #region 收藏数据集绑定时触发事件 - void Favorite_ItemDataBound(object sender, DataListItemEventArgs e)
        /// <summary>
        /// Formats each data row according to whether its application window is still open.
        /// </summary>
        protected void Favorite_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no DataItem and are skipped.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
                Label Jname = (Label)e.Item.FindControl("lbl_JobName");
                Label EndDate = (Label)e.Item.FindControl("lbl_EndDate");
				Label Apply = (Label)e.Item.FindControl("lbl_Apply");
				LinkButton Delete = (LinkButton)e.Item.FindControl("lbn_Delete");
                Delete.Attributes.Add("onclick", "return confirm('确认删除该收藏职位？');");
				// 获取绑定在数据列表中的内容
              string Jid=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
              string fid=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
			  string Jname_s=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
			  string SDate=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
			  string apply_sj=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
			  // The deadline is the start date plus the day count, with the time dropped. For
			  // example, a start ten days ago with a count of 10 gives today, which still counts
			  // as open because the test uses >=.
			  DateTime EndDate_c=Convert.ToDateTime(SDate).AddDays (Convert.ToInt32(apply_sj)).Date;
			  DateTime date=DateTime.Now.Date;
                if (EndDate_c >= date)
                {
                    Jname.Text = "<a href=../Html/JobDetail/" + Jid + ".html target=_blank>" + HttpUtility.HtmlEncode(Jname_s) + "</a>";
                    EndDate.Text = EndDate_c.ToShortDateString();
                    Apply.Text = "<a href=Res_ToApply.aspx?Jobid=" + Jid + " target=_blank class=uline>申请</a>";
                }
                else
                {
                    // For a closed job the name is shown without a link, and the apply text is
                    // grey with no link.
                    Jname.Text = HttpUtility.HtmlEncode(Jname_s);
                    EndDate.Text = "--";
                    Apply.Text = "<u>申请</u>";
                    Apply.ForeColor = Color.Gray;
                }
            }
        }
        #endregion
        #region 收藏数据集行命令事件 - void Favorite_ItemCommand(object sender, DataListCommandEventArgs e)
        /// <summary>
        /// Handles row buttons. The DataList key at the item's index identifies the favourite
        /// record.
        /// </summary>
        protected void Favorite_ItemCommand(object sender, DataListCommandEventArgs e)
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			// 获取列表内容
			int id;
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
			id = Convert.ToInt32(lit_Favorite.DataKeys[e.Item.ItemIndex].ToString());
			const string delcmd  = "Delete";

            switch (e.CommandName.ToString ())
			{
				case delcmd :
                    res.Person_Favorite_Delete(Perid, Username, id.ToString());
					break;
			}
			// Rebinds whatever the command was, so the current page reflects the deletion.
			List_DataBind();
		}
        #endregion

        #region 删除收藏 - void btn_Delete_Click(object sender, EventArgs e)
        protected void btn_Delete_Click(object sender, EventArgs e)
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
            // Items and DataKeys cover only the current page and share the same index, so only
            // ticked rows on that page are deleted.
            for (int i = 0; i < lit_Favorite.Items.Count; i++)
			{
				int key  = Convert.ToInt32(this.lit_Favorite.DataKeys[i]);
				CheckBox chk = (CheckBox)lit_Favorite.Items[i].FindControl("chk_Mid"); 
				if (chk.Checked)
					// 删除记录 
                    res.Person_Favorite_Delete(Perid, Username, key.ToString());
            }
			// Redirects to the bare path, which drops PageNo and shows page 1 again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        #endregion
        #region 查看职位按钮单击事件 - void btn_Browse_Click(object sender, EventArgs e)
        /// <summary>
        /// Collects the job id of each ticked favourite into a comma list for the multi-job view.
        /// </summary>
        protected void btn_Browse_Click(object sender, EventArgs e)
		{
			string jobid_str="";
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
            for (int i = 0; i < lit_Favorite.Items.Count; i++)
			{
				int key  = Convert.ToInt32(this.lit_Favorite.DataKeys[i]);
				CheckBox chk = (CheckBox)lit_Favorite.Items[i].FindControl("chk_Mid"); 
				if (chk.Checked)
				{
					// 获取收藏数据
                    SqlDataReader dr = res.Person_Favorite_Read(Perid, Username, key.ToString());
					// A favourite that no longer reads back adds nothing. The reader is closed
					// either way.
					if (dr.Read())
						jobid_str = jobid_str + "," + dr["Jobid"].ToString();
					dr.Close();
				}
			}
			// Strips the leading comma, so ",12,15" becomes "12,15". If nothing was ticked, Param
			// is empty.
			if (jobid_str.Length > 0)
				jobid_str = jobid_str.Substring(1);
            Response.Redirect("../Company/Browse/JobMultiList.aspx?Param=" + jobid_str);
        }
        #endregion
        #region 申请职位按钮单击事件 - void btn_Apply_Click(object sender, EventArgs e)
        /// <summary>
        /// Same collection as the browse handler, but sends the ids to the apply page.
        /// </summary>
        protected void btn_Apply_Click(object sender, EventArgs e)
		{
			string jobid_str="";
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();
            for (int i = 0; i < lit_Favorite.Items.Count; i++)
			{
				int key  = Convert.ToInt32(this.lit_Favorite.DataKeys[i]);
				CheckBox chk = (CheckBox)lit_Favorite.Items[i].FindControl("chk_Mid"); 
				if (chk.Checked)
				{
					// 获取收藏数据
                    SqlDataReader dr = res.Person_Favorite_Read(Perid, Username, key.ToString());
					if (dr.Read())
						jobid_str = jobid_str + "," + dr["Jobid"].ToString();
					dr.Close();
				}
			}
			if (jobid_str.Length > 0)
				jobid_str = jobid_str.Substring(1);
			Response.Redirect("Res_ToApply.aspx?Jobid=" + jobid_str);
        }
        #endregion

    }
}
