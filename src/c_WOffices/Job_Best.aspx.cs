/*
 * Lists the jobs whose BestFlag is 1 for the sub-site held in Session["Subid"], fifteen per page,
 * and lets an operator change flags on the rows ticked in the grid or delete them. Page_Load
 * checks the session and calls BindList only on a first request. BindList reads the PageNo query
 * value, binds the grid and writes the current page into txt_PageNo. JobList_ItemDataBound then
 * reads that text box to number each row. Every button handler walks the grid rows restored on
 * postback, acts on each checked row, then redirects to the same page number so BindList runs
 * again on a fresh request.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	public class Job_Best : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_NoBest;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;

		/// <summary>
		/// Sub-site id copied from the session in Page_Load; BindList concatenates it into the
		/// Subid filter of the list query.
		/// </summary>
		public string pub_Subid;
		Publics MyBll = new Publics();
		Offices Tb  = new Offices();
		Systems Sys = new Systems();
		Database DB = new Database();
		CompanyDB MyCompany = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with a single argument ends the request, so the ToString below
			// only runs when the session value exists.
			if(Session["Subid"]==null)	Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			// Requires both SuperName and Subid in the session and Tb.System_Subweb_Valid to
			// accept the pair; otherwise the user is sent to Login.aspx.
			CheckUserLogin();
			// On postback the grid rows, their checkboxes and DataKeys come back from view state,
			// which the button handlers read; rebinding here would rebuild the rows from the
			// database before the click handler runs.
			if(!Page.IsPostBack)
			{
				BindList();
				// Client-side confirm prompts on the buttons that remove a flag or delete;
				// cancelling the dialog returns false and stops the postback.
				btn_NoBest.Attributes.Add("onclick","return confirm('确认取消选中职位的急聘资格？');");
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		private void CheckUserLogin()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string UserName = Session["SuperName"].ToString();
				string Subid    = Session["Subid"].ToString();
				if(!Tb.System_Subweb_Valid(UserName,Subid)) Response.Redirect("Login.aspx");
			}
			else Response.Redirect("Login.aspx");
		}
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


		#region 绑定职位列表
		public void BindList()
		{
			string SQLStr;
			string Subid=pub_Subid;
			// Rows come newest CreateDate first. JobList_ItemDataBound reads fields by position (5
			// to 11), so reordering this select list changes what each cell shows.
			SQLStr = "Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate,j.ValidityDays"
				+" From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid "
				+" Where j.BestFlag=1 And a.Subid=" + Subid +" Order By CreateDate Desc";
			DataView MyView = DB.ReaderDataView(SQLStr);
		
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = MyView;
			objPds.AllowPaging = true;
			objPds.PageSize = 15;
			// An absent, non-numeric or out-of-range PageNo leaves page 1; e.g. 31 rows give
			// PageCount 3, so PageNo=5 shows page 1 and PageNo=3 shows only the 31st row.
			int CurrentPage = 1;
			string PageNo;
			if(Request.Params["PageNo"] != null) 
			{
				PageNo = MyBll.ReplaceString(Request.Params["PageNo"].ToString());
				if(MyBll.IsNumeric(PageNo))  
					if((Convert.ToInt32(PageNo)>=1) && (Convert.ToInt32(PageNo)<=objPds.PageCount))
						CurrentPage = Convert.ToInt32(PageNo);
			}
			objPds.CurrentPageIndex = CurrentPage - 1;
			lbl_Page.Text = "共<font color=#ff0000>" + MyView.Count + "</font>条 分<font color=#ff0000>" + objPds.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurrentPage +"</font>页";
			// Must be set before DataBind: JobList_ItemDataBound reads this text to number rows,
			// and the button handlers redirect back to it.
			txt_PageNo.Text=CurrentPage.ToString();

			// On the first or last page these links get no NavigateUrl and are only greyed out.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_JobList.DataSource=objPds;
			grd_JobList.DataBind();

			MyView.Dispose();
		}
		#endregion

		#region 信息列表:JobList_ItemDataBound
		protected void JobList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// ItemIndex is -1 for header and footer items, so only data rows are filled in.
			if(e.Item.ItemIndex >= 0)
			{
				string JobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string JobFlag= ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string BestFlag= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string TopFlag= ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string HotFlag= ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string CreateDate= ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string ValidityDays= ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				int PageNo=1;
				if(MyBll.IsNumeric(txt_PageNo.Text.ToString())) PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Running number across pages: on page 3 the fifth row (ItemIndex 4) shows
				// (3-1)*15+4+1 = 35; the 15 has to match PageSize in BindList.
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text=MyBll.Company_JobFlag(JobFlag);
				if(TopFlag=="1") e.Item.Cells[4].Text="√";
				else {e.Item.Cells[4].Text="-"; e.Item.Cells[4].ForeColor=Color.Gray;}
				if(HotFlag=="1") e.Item.Cells[5].Text="√";
				else {e.Item.Cells[5].Text="-"; e.Item.Cells[5].ForeColor=Color.Gray;}
				// Expiry shown is CreateDate plus ValidityDays, e.g. created on the 1st with 30
				// days shows the 31st.
				e.Item.Cells[6].Text=Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();			
			}
		}
		#endregion

		#region 常规信息列表操作
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed page goes through ReplaceString and into the URL; BindList later validates
			// it and falls back to page 1.
			string PageNo = MyBll.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
		}

		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// One UPDATE per checked row, keyed by the grid's stored key for that row.
			for (int i=0;i<grd_JobList.Items.Count ;i++)
			{
				int Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox obj = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(obj.Checked) DB.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid=" + Jobid + "");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count ;i++)
			{
				int Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox obj = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(obj.Checked) DB.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid=" + Jobid + "");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Cleared jobs no longer match this list's BestFlag=1 filter, so after the redirect the
		/// page holds fewer rows, and a page number above the new PageCount falls back to page 1.
		/// </summary>
		protected void btn_NoBest_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count ;i++)
			{
				int Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox obj = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(obj.Checked) DB.UpdateData("Update [bst_Company_Job] Set BestFlag=0 Where Jobid=" + Jobid + "");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count ;i++)
			{
				int Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox obj = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(obj.Checked) DB.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid=" + Jobid + "");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count ;i++)
			{
				int Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox obj = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				// Deletion is left to Tb.Offices_Job_Delete, which takes the id as a string.
				if(obj.Checked) Tb.Offices_Job_Delete(Jobid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion
   
	}
}
