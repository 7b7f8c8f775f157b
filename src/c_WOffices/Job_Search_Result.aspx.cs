/*
 * Code-behind for a paged list of job records that an office account can search and then flag,
 * unflag, mark as best or hot, or delete. Page_Load checks the session and, on the first GET only,
 * runs the search, binds 15 rows per page and builds the pager links from the same query-string
 * filters. JobList_ItemDataBound reads the page number back from txt_PageNo to number each row.
 * Every button handler ends in a redirect, so the list is always rebuilt by a fresh GET rather
 * than on postback.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Job_Search_Result : Page
	{
		/// <summary>
		/// Helper for input cleaning, numeric checks and display text; the other business fields
		/// below are data-access helpers used by the search, the session check and the updates.
		/// </summary>
		Publics business= new Publics();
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
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;
		Offices  business2= new Offices();
		Systems  business1= new Systems();
		Database business0 = new Database();
		CompanyDB business3 = new CompanyDB();
		/// <summary>
		/// Office id taken from the session in Page_Load and passed to the search, which scopes the
		/// results to it.
		/// </summary>
		public string pub_Subid;



		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing Subid ends the request here, because Response.Redirect stops the page by
			// default; the ToString below relies on this.
			if(Session["Subid"] == null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			
			Check_System_Subweb();
			// The grid is bound only on the first GET; postbacks use the rows already in the grid,
			// which the button handlers then loop over.
			if(!Page.IsPostBack)
			{
				Offices_Job_Search();
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// Both SuperName and Subid must be in the session and accepted by System_Subweb_Valid; any
		/// other case sends the user to the login page.
		/// </summary>
		private void Check_System_Subweb()
		{
			if((Session["SuperName"] != null) && (Session["Subid"] != null))
			{
				string name = Session["SuperName"].ToString();
				string id = Session["Subid"].ToString();
				if(!business2.System_Subweb_Valid(name,id))
					//非法登录或权限不够时退出，并重定向到登录画面
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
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
		/// 设计器支持所必需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		private void Offices_Job_Search()
		{
			string jobType = "";
			string workPlace = "";
			// Numeric filters default to "0" when missing or not numeric, so the search always
			// gets a number-like key for them.
			string tradeKey  = "0";
			string propKey   = "0";
			string dateKey   = "0";
			string outKey    = "";

			if(Request.Params["JobType"]!=null)
				jobType = business.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WorkPlace"]!=null)
				workPlace = business.ReplaceString(Request.Params["WorkPlace"].ToString());
			if((Request.Params["Trade"]!=null) && business.IsNumeric(Request.Params["Trade"].ToString()))
				tradeKey = business.ReplaceString(Request.Params["Trade"].ToString());
			if((Request.Params["JobProperty"]!=null) && business.IsNumeric(Request.Params["JobProperty"].ToString()))
				propKey = business.ReplaceString(Request.Params["JobProperty"].ToString());
			if((Request.Params["PublishDate"]!=null) && business.IsNumeric(Request.Params["PublishDate"].ToString()))
				dateKey = business.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null)
				outKey  = business.ReplaceString(Request.Params["Key"].ToString());

			DataView       dv = business2.Offices_Job_Search(jobType,workPlace,tradeKey,propKey,dateKey,outKey,pub_Subid);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = dv;
			pds.AllowPaging = true;
			// This size must match the 15 used for row numbering in JobList_ItemDataBound.
			pds.PageSize = 15;
			int curPage = 1;
			string newPage;
			if(Request.Params["PageNo"]!=null)
			{
				newPage = business.ReplaceString(Request.Params["PageNo"].ToString());
				// An invalid or out-of-range PageNo keeps page 1; with 40 rows PageCount is 3, so
				// PageNo=5 or PageNo=0 shows page 1.
				if((business.IsNumeric(newPage))&&
					(Convert.ToInt32(newPage)>=1)&&
					(Convert.ToInt32(newPage)<=pds.PageCount))
					curPage = Convert.ToInt32(newPage);
			}
			pds.CurrentPageIndex = curPage-1;

			// Summary shown above the grid: total rows, page count and the current page.
			lbl_Page.Text = "共<font color=#ff0000>"+dv.Count+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前<font color=#ff0000>"+curPage+"</font>页";
			// This value is read back by JobList_ItemDataBound for numbering, so it has to be set
			// before DataBind.
			txt_PageNo.Text = curPage.ToString();

			// Each pager link repeats all six filters so paging keeps the same search; only Key is
			// URL-encoded here.
			if(!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?JobType="+jobType+"&WorkPlace="+workPlace+"&Trade="+tradeKey+"&JobProperty="+propKey+"&PublishDate="+dateKey+"&Key="+Server.UrlEncode(outKey)+"&PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString()+"?JobType="+jobType+"&WorkPlace="+workPlace+"&Trade="+tradeKey+"&JobProperty="+propKey+"&PublishDate="+dateKey+"&Key="+Server.UrlEncode(outKey)+"&PageNo="+Convert.ToString(curPage-1);
			}
			else
			{
				// On the first page First and Prev get no target and are only greyed out; Next and
				// Last are handled the same way on the last page.
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor  = Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?JobType="+jobType+"&WorkPlace="+workPlace+"&Trade="+tradeKey+"&JobProperty="+propKey+"&PublishDate="+dateKey+"&Key="+Server.UrlEncode(outKey)+"&PageNo="+Convert.ToString(curPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?JobType="+jobType+"&WorkPlace="+workPlace+"&Trade="+tradeKey+"&JobProperty="+propKey+"&PublishDate="+dateKey+"&Key="+Server.UrlEncode(outKey)+"&PageNo="+pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			grd_JobList.DataSource = pds;
			grd_JobList.DataBind();
			// Dispose comes after DataBind, since the grid reads the view during binding.
			dv.Dispose();
		}

		protected void JobList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are formatted.
			if(e.Item.ItemIndex>=0)
			{
				// Columns are read by position, so the search result must keep property, flag,
				// best, hot and date at indexes 5 to 9.
				string cont_Prop = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
				string cont_Flag = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();
				string cont_Best = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[7].ToString();
				string cont_Hot  = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[8].ToString();
				string cont_Date = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[9].ToString();

				int curNum = 1;
				if(business.IsNumeric(txt_PageNo.Text.ToString()))
					curNum = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row number across pages: on page 3, the first row (index 0) gets (3-1)*15+0+1 =
				// 31.
				e.Item.Cells[0].Text = Convert.ToString((curNum-1)*15+e.Item.ItemIndex+1);

				e.Item.Cells[3].Text = business.Public_JobProperty(cont_Prop);
				e.Item.Cells[4].Text = business.Company_JobFlag(cont_Flag);
				
				// Values of "1" show a check mark; anything else, including an empty value, shows
				// a grey dash.
				if(cont_Best == "1")
					e.Item.Cells[5].Text = "√";
				else
				{
					e.Item.Cells[5].Text = "-";
					e.Item.Cells[5].ForeColor = Color.Gray;
				}
				if(cont_Hot == "1")
					e.Item.Cells[6].Text = "√";
				else
				{
					e.Item.Cells[6].Text = "-";
					e.Item.Cells[6].ForeColor = Color.Gray;
				}
				if(cont_Date == "1")
					e.Item.Cells[7].Text = "√";
				else
				{
					e.Item.Cells[7].Text = "-";
					e.Item.Cells[7].ForeColor = Color.Gray;
				}
			}
		}

		/// <summary>
		/// Rebuilds the current filters and redirects with the page number the user typed; an
		/// invalid number is turned into page 1 by Offices_Job_Search on the next GET.
		/// </summary>
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			string pageNo;
			string jobType = "";
			string workPlace = "";
			string tradeKey  = "0";
			string propKey   = "0";
			string dateKey   = "0";
			string outKey    = "";

			if(Request.Params["JobType"]!=null)
				jobType = business.ReplaceString(Request.Params["JobType"].ToString());
			if(Request.Params["WorkPlace"]!=null)
				workPlace = business.ReplaceString(Request.Params["WorkPlace"].ToString());
			if((Request.Params["Trade"]!=null) && business.IsNumeric(Request.Params["Trade"].ToString()))
				tradeKey = business.ReplaceString(Request.Params["Trade"].ToString());
			if((Request.Params["JobProperty"]!=null) && business.IsNumeric(Request.Params["JobProperty"].ToString()))
				propKey = business.ReplaceString(Request.Params["JobProperty"].ToString());
			if((Request.Params["PublishDate"]!=null) && business.IsNumeric(Request.Params["PublishDate"].ToString()))
				dateKey = business.ReplaceString(Request.Params["PublishDate"].ToString());
			if(Request.Params["Key"]!=null)
				outKey  = business.ReplaceString(Request.Params["Key"].ToString());

			pageNo = business.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?JobType="+jobType+"&WorkPlace="+workPlace+"&Trade="+tradeKey+"&JobProperty="+propKey+"&PublishDate="+dateKey+"&Key="+Server.UrlEncode(outKey)+"&PageNo="+pageNo.ToString());
		}

		/// <summary>
		/// Sets JobFlag to 1 for every checked row; DataKeys[i] holds the job id of grid item i,
		/// and Convert.ToInt32 throws if a key is not an integer.
		/// </summary>
		protected void btn_Flag_Click(object sender, EventArgs e)
		{
			for(int i=0; i<grd_JobList.Items.Count; i++)
			{
				int iJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid = (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));
				if(chk_Jobid.Checked)
					business0.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid="+iJobid.ToString());
			}
			// After the update the same search and page are shown again.
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Clears JobFlag for checked rows; the confirm prompt attached in Page_Load runs before
		/// this postback.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, EventArgs e)
		{
			for(int i=0; i<grd_JobList.Items.Count; i++)
			{
				int iJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid = (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));
				if(chk_Jobid.Checked)
					business0.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid="+iJobid.ToString());
			}
			// Redirecting to the same URL reloads the search and page so the cleared flags show.
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Only sets BestFlag to 1; no handler in this class sets it back to 0.
		/// </summary>
		protected void btn_Best_Click(object sender, EventArgs e)
		{
			for(int i=0; i<grd_JobList.Items.Count; i++)
			{
				int iJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid = (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));
				if(chk_Jobid.Checked)
					business0.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid="+iJobid.ToString());
			}
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Only sets HotFlag to 1 for checked rows; as with BestFlag, no handler in this class
		/// clears it.
		/// </summary>
		protected void btn_Hot_Click(object sender, EventArgs e)
		{
			for(int i=0; i<grd_JobList.Items.Count; i++)
			{
				int iJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid = (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));
				if(chk_Jobid.Checked)
					business0.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid="+iJobid.ToString());
			}
			Response.Redirect(Request.RawUrl);
		}

		/// <summary>
		/// Deletes checked rows one at a time through Offices_Job_Delete rather than a direct SQL
		/// update, after the confirm prompt attached in Page_Load.
		/// </summary>
		protected void btn_Delete_Click(object sender, EventArgs e)
		{
			for(int i=0; i<grd_JobList.Items.Count; i++)
			{
				int iJobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid = (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));
				if(chk_Jobid.Checked)
					business2.Offices_Job_Delete(iJobid.ToString());
			}
			// The reload may now show fewer rows, or an out-of-range PageNo that falls back to
			// page 1.
			Response.Redirect(Request.RawUrl);
		}
	}
}
