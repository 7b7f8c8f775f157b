/*
 * Lists the jobs marked hot (HotFlag=1) whose company belongs to the session's sub-site, 15 per
 * page, and lets the operator approve, unapprove, mark best, un-hot or delete the checked rows.
 * Page_Load checks the session. On the first request DataBind loads the rows into a
 * PagedDataSource, sets the pager links and the page text box from the PageNo query value, and
 * binds the grid. JobList_ItemDataBound formats each row using that text box. Each action button
 * walks the grid's rows and DataKeys in step, changes each checked job, and redirects to the same
 * page number so DataBind runs again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// 热门职位确认页面
	/// </summary>
	public class Job_Hot : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_NoHot;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;

		public string pub_Subid;
		Publics bll = new Publics();
		Offices bllOffice = new Offices();
		Systems bllSystem = new Systems();
		Database bllData = new Database();
		CompanyDB bllCompany = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("Login.aspx");
			}
			pub_Subid=Session["Subid"].ToString();
			//判断当前申请人是否已经取得Subid会员网站编号
			Check_Users();
			if(!this.IsPostBack)
			{
				//加载初始数据
				DataBind();

				// Returning false from confirm cancels the button's postback, so choosing Cancel
				// leaves the rows unchanged.
				btn_NoHot.Attributes.Add("onclick","return confirm('确认取消选中职位的热门资格？');");
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#region 判断当前申请人是否已经取得Subid会员网站编号
		private void Check_Users()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string sSuperName = Session["SuperName"].ToString();
				string sSubid = Session["Subid"].ToString();
				if(!bllOffice.System_Subweb_Valid(sSuperName,sSubid))
				{
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//===============================================================
		//加载页面初始数据
		//===============================================================
		private void DataBind()
		{
			string sql;
			string subid = pub_Subid;
			// The inner join keeps only companies whose account Subid equals the session value,
			// with the newest jobs first.
			sql = "Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate,j.ValidityDays"
				+ " From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid "
				+ " Where j.HotFlag=1 And a.Subid=" + subid
				+ " Order By CreateDate Desc";
			System.Data.DataView dv = bllData.ReaderDataView(sql);
			System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource();
			pds.DataSource = dv;
			pds.AllowPaging = true;
			pds.PageSize = 15;
			//获取当前页数
			int currentPageIndex=1;
			string sPageNo;
			if(Request.Params["PageNo"]!=null)
			{
				sPageNo = bll.ReplaceString(Request.Params["PageNo"].ToString()); 
				if(bll.IsNumeric(sPageNo))
				{
					// A PageNo outside 1..PageCount is ignored and page 1 is shown. For example,
					// 40 rows give PageCount 3 (15, 15, 10), so PageNo=5 falls back to 1, while
					// PageNo=3 shows rows 31 to 40.
					if(System.Convert.ToInt32(sPageNo)>=1 && System.Convert.ToInt32(sPageNo)<=pds.PageCount) 
						currentPageIndex=System.Convert.ToInt32(sPageNo);
				}
			}
			// PagedDataSource counts pages from zero, while the URL and the text box count from
			// one.
			pds.CurrentPageIndex = currentPageIndex-1;
			//对前页进行赋值
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + currentPageIndex.ToString() + "</font>页";
			// The text box must hold the current page before the grid binds below, because
			// ItemDataBound numbers its rows from it.
			txt_PageNo.Text = currentPageIndex.ToString();

			// On the first or last page, the links that cannot be used get no URL and are greyed
			// out instead.
			if(!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(currentPageIndex-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" +System.Convert.ToString(currentPageIndex+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			//绑定列表数据
			grd_JobList.DataSource = pds;
			grd_JobList.DataBind();
			dv.Dispose();
		}
		
		//===============================================================
		//绑定列表数据
		//===============================================================
		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have a negative ItemIndex and are skipped.
			if(e.Item.ItemIndex >= 0)
			{
				// ItemArray positions follow the SELECT column order: 6 JobFlag, 7 BestFlag, 8
				// TopFlag, 10 CreateDate, 11 ValidityDays.
				string sJobFlag=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string sBestFlag=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string sTopFlag=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string sCreateDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string sValidityDays=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				//编号
				int pageNo = 1;
				if(bll.IsNumeric(txt_PageNo.Text.ToString())) pageNo = System.Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row numbers run on across pages: on page 2 the fourth item (ItemIndex 3) shows
				// (2-1)*15+3+1 = 19. The 15 must match PageSize in DataBind.
				e.Item.Cells[0].Text = System.Convert.ToString((pageNo-1)*15 + e.Item.ItemIndex + 1 );
				//职位状态
				e.Item.Cells[3].Text = bll.Company_JobFlag(sJobFlag);
				//是否精华
				if(sBestFlag=="1") e.Item.Cells[4].Text = "√";
				else
				{
					e.Item.Cells[4].Text = "-";
					e.Item.Cells[4].ForeColor = System.Drawing.Color.Gray;
				}
				//是否置顶
				if(sTopFlag=="1") e.Item.Cells[5].Text = "√";
				else
				{
					e.Item.Cells[5].Text = "-";
					e.Item.Cells[5].ForeColor = System.Drawing.Color.Gray;
				}
				//有效期限
				e.Item.Cells[6].Text = System.Convert.ToDateTime(sCreateDate).AddDays(System.Convert.ToInt32(sValidityDays)).ToShortDateString();
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string sPageNo = bll.ReplaceString(txt_PageNo.Text.ToString()); 
			// The typed page number is not checked here; DataBind falls back to page 1 for any
			// invalid value.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + sPageNo.ToString());
		}

		//审核选中Jid
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			int sJobid;
			// DataKeys[i] holds the Jobid of Items[i], both restored on postback, so the key and
			// the check box refer to the same row.
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				sJobid = System.Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Jobid=(System.Web.UI.WebControls.CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chk_Jobid.Checked) bllData.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid=" + sJobid.ToString());
			}
			// Redirecting instead of rebinding reruns DataBind on a fresh request, so the list
			// shows the update and stays on the same page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+ "?PageNo=" + txt_PageNo.Text.ToString());
		}
		//取消审核选中Jid
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			int sJobid;
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				sJobid = System.Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Jobid=(System.Web.UI.WebControls.CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chk_Jobid.Checked) bllData.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid=" + sJobid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		
		//推荐到精华区 selected Jid
		protected void btn_Best_Click(object sender, System.EventArgs e)
		{
			int sJobid;
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				sJobid = System.Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Jobid=(System.Web.UI.WebControls.CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if(chk_Jobid.Checked) bllData.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid=" + sJobid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+ "?PageNo=" + txt_PageNo.Text.ToString());
		}
		//取消热门 selected Jid
		protected void btn_NoHot_Click(object sender, System.EventArgs e)
		{
			int sJobid;
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				sJobid = System.Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Jobid=(System.Web.UI.WebControls.CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				// A job set to HotFlag 0 drops out of this list. If that empties the last page,
				// the redirected PageNo exceeds PageCount and page 1 is shown.
				if(chk_Jobid.Checked) bllData.UpdateData("Update [bst_Company_Job] Set HotFlag=0 Where Jobid=" + sJobid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+ "?PageNo=" + txt_PageNo.Text.ToString());
		}

		//删除选中的Jid
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			int sJobid;
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				sJobid = System.Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Jobid=(System.Web.UI.WebControls.CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				// Deletion goes through Offices_Job_Delete with the job id instead of a direct
				// UPDATE on the table.
				if(chk_Jobid.Checked)  bllOffice.Offices_Job_Delete(sJobid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
