/*
 * Lists the logged-in person's job applications in a DataList, twenty per page, with the page
 * taken from the PageNo query value. Each row shows either an open job with its end date and an
 * apply link, or a closed job in grey. Checked rows can be deleted, or opened together in a job
 * list page. Page_Load checks the session and site state on the first request only, so each button
 * handler repeats the session check. Deleting calls Page_Restore again to rebind the list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Job_AppList 的摘要说明。
	/// </summary>
	public class Res_Job_AppList : System.Web.UI.Page
	{
		public string pub_WebName;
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
		protected System.Web.UI.WebControls.DataList lit_Apply;
		
		Publics bsPublic = new Publics();
		ResumeDB bsResume = new ResumeDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
                Check_Session();                                        //验证Session			
				Check_WebIsOpen();										//检测网站是否开放
				Page_Restore();											//页面初始化

				// The browse postback gets a blank target so its redirect opens in a new window;
				// the delete button's confirm cancels the postback when the user declines.
				btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
			}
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

		/// <summary>
		/// 状态检测
		/// </summary>
		private void Check_Session()
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
		}

		private void Check_WebIsOpen()
		{
			string intMid = "0";
			Systems bsSystems = new Systems();
			System.Data.SqlClient.SqlDataReader rsSys = bsSystems.System_Parameter_Title(intMid.ToString());
			if (rsSys != null)
			{
				if(rsSys["WebState"].ToString() == "False")
				{
					Response.Write(rsSys["CloseInfo"].ToString());
					rsSys.Close();
					Response.End();
				}
				pub_WebName = rsSys["WebName"].ToString();
				rsSys.Close();
			}
		}
		
		/// <summary>
		/// 列表显示申请过的职位
		/// </summary>
		private void Page_Restore()
		{			
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string intPerid = Session["Perid"].ToString();
			string strOpenid = Session["perUsername"].ToString();

			// Person_JobApply_List is filtered by Perid and Openid; its column order matters
			// because Apply_ItemDataBound reads columns by position.
			DataView dvPager = bsResume.Person_JobApply_List(intPerid,strOpenid);
			PagedDataSource pdPager = new PagedDataSource();
			pdPager.DataSource=dvPager;
			pdPager.AllowPaging=true;
			pdPager.PageSize=20;
		
			int CurrentPage;
			if (Request.Params["PageNo"] != null)
			{
				// A missing, empty or non-numeric PageNo falls back to page 1, and a numeric value
				// past the last page is clamped to the page count below.
				if (Request.Params["PageNo"].ToString() != "" && bsPublic.IsNumeric(Request.Params["PageNo"].ToString()))
					CurrentPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrentPage = 1;			
			}
			else
			{
				CurrentPage = 1;
			}
			// With 45 applications, PageCount is 3, so PageNo=5 is clamped to 3 and
			// CurrentPageIndex becomes 2; an empty list has PageCount 0 and keeps the requested
			// page.
			if (CurrentPage > pdPager.PageCount && pdPager.PageCount > 0) CurrentPage = pdPager.PageCount;
			pdPager.CurrentPageIndex=CurrentPage-1;
		
			lbl_Page.Text = "已申请职位 " + dvPager.Count.ToString() + " 个，共 "+pdPager.PageCount+" 页";
			lbl_CutPage.Text = "<<b>" + CurrentPage.ToString() + "</b>>";
			// The links get a NavigateUrl only when a page exists in that direction, so on the
			// first page First and Prev have none.
			if (!pdPager.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage - 1);
			}
			if (!pdPager.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pdPager.PageCount.ToString();
			}
			
			lit_Apply.DataSource=pdPager;
			lit_Apply.DataBind();

			// Disposed only after DataBind has built the items from the paged source.
			dvPager.Dispose();
		}
		protected void Apply_ItemDataBound(Object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_JobName = (Label)e.Item.FindControl("lbl_JobName");
				Label lbl_EndDate = (Label)e.Item.FindControl("lbl_EndDate");
				Label lbl_Apply = (Label)e.Item.FindControl("lbl_Apply");
				
				// Columns 4, 5, 6, 9, 10 and 11 are read by position, so any change to the list
				// query's column order changes what these hold.
				string perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string applydate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				string jobname = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string begindate = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string validday = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

				// The job closes validday days after begindate, compared by date only: a job
				// beginning on day D with validday 30 stays open through day D+30.
				DateTime endtime = Convert.ToDateTime(begindate).AddDays(Convert.ToInt32(validday)).Date;
				DateTime today = DateTime.Now.Date;
				if(endtime >= today)
				{
					lbl_JobName.Text = "<a href=../Html/JobDetail/" + jobid + ".html target=_blank>" + HttpUtility.HtmlEncode(jobname) + "</a>";
					lbl_EndDate.Text = endtime.ToShortDateString();
					//申请职位按钮
					if(Convert.ToDateTime(applydate).AddHours(24) < DateTime.Now)
						lbl_Apply.Text = "<a href=Res_ToApply.aspx?Jobid=" + jobid + " target=_blank class=uline>申请</a>";
					else
					{
						lbl_Apply.Text = "<u>申请</u>";
						lbl_Apply.ForeColor = Color.Gray;
					}
				}
				else
				{
					lbl_JobName.Text = HttpUtility.HtmlEncode(jobname);
					lbl_EndDate.Text = "--";
					lbl_Apply.Text = "<u>申请</u>";
					lbl_Apply.ForeColor = Color.Gray;
				}
			}
		}
		
		/// <summary>
		/// 删除所选的职位申请记录
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string intPerid = Session["Perid"].ToString();
			string strOpenid = Session["perUsername"].ToString();

			// DataKeys[i] holds the application ID for row i, and only checked rows are deleted,
			// each under the session's Perid and Openid. Page_Restore then rebinds using the
			// PageNo still in the query, clamped if that page no longer exists.
			for (int i=0;i<lit_Apply.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(lit_Apply.DataKeys[i]);
				CheckBox chkid = (CheckBox) lit_Apply.Items[i].FindControl("chk_Mid");
				if (chkid.Checked) bsResume.Person_JobApply_Delete(intPerid,strOpenid,Mid.ToString());
			}
			Page_Restore();
		}

		/// <summary>
		/// 批量查看
		/// </summary>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{
			string strParam="";			
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string intPerid = Session["Perid"].ToString();
			string strOpenid = Session["perUsername"].ToString();

			// Jobid values of the checked applications are joined with commas and the leading
			// comma is cut: checked jobs 12 and 37 give "12,37". With nothing checked, Param is
			// empty, and a record that Read cannot find is skipped.
			for (int i=0;i<lit_Apply.Items.Count;i++)
			{			
				int Mid = Convert.ToInt32(lit_Apply.DataKeys[i]);
				CheckBox chkid = (CheckBox) lit_Apply.Items[i].FindControl("chk_Mid");
				if (chkid.Checked)
				{
					System.Data.SqlClient.SqlDataReader rsPerson = bsResume.Person_JobApply_Read(intPerid,strOpenid,Mid.ToString());
					if (rsPerson.Read()) strParam = strParam + "," + rsPerson["Jobid"].ToString();
					rsPerson.Close();
				}
			}
			if(strParam.Length > 0) strParam = strParam.Substring(1);
			Response.Redirect("../Company/Browse/JobMultiList.aspx?Param="+strParam);
		}
	}
}
