/*
 * Lists jobs flagged as hot, together with their company names, in a DataGrid of 15 rows per page,
 * and applies bulk actions to the rows whose checkbox is ticked. Every request, postbacks
 * included, passes Manage_Valid first. On the first GET, Load_JobList reads the PageNo parameter,
 * fills the pager text and links, stores the current page in txt_PageNo and binds the grid. During
 * binding, JobList_ItemDataBound formats each row. Each action button updates or deletes the
 * checked jobs and then redirects to the same page number, so the list is reloaded from the
 * database.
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


namespace DranoVio.WebOffices
{
	/// <summary>
	/// Job_Hot 的摘要说明。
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
		protected System.Web.UI.WebControls.DataGrid grd_JobList;

		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_NoHot;

		Publics		IBLL_Publics	=	new Publics();
		Offices		IBLL_Offices	=	new Offices();
		Systems		IBLL_Systems	=	new Systems();
		Database	IBLL_Database	=	new Database();
        CompanyDB   IBLL_Company    =   new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			/*==> 页面验证与权限管理 <格式:IBLL_Offices.Security_Manage_Valid(Session["SuperName"].ToString(),Session["SuperCode"].ToString())==true+栏位权限 启用;否则==>*/
			Manage_Valid();
			if (!Page.IsPostBack)
			{
				Load_JobList();

				// Only the hot-removal, approval-removal and delete buttons ask the user for
				// confirmation.
				btn_NoHot.Attributes.Add("onclick","return confirm('确认取消选中职位的热门资格？');");
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
        #region 页面验证与权限管理
        //页面验证与权限管理
        private void Manage_Valid()
        {
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strGroup = Session["SuperName"].ToString();
                string strPwd = Session["SuperCode"].ToString();
                string strCase = Session["SuperSet"].ToString();

                if (IBLL_Offices.Security_Manage_Valid(strGroup, strPwd))
                {
                    // Requires permission code "0604". Anyone without it is sent to the error page
                    // with code 9001.
                    if (strCase.IndexOf("0604") < 0)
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
        #endregion


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs.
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

		private void Load_JobList()
		{
			// The inner join drops jobs that have no matching company account, and the newest jobs
			// come first.
			string strSQL=	"Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate,j.ValidityDays From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid " + 
				" Where j.HotFlag=1 Order By CreateDate Desc";

			DataView dv = IBLL_Database.ReaderDataView(strSQL);

			PagedDataSource objPDS=new PagedDataSource();
			objPDS.DataSource = dv;
			objPDS.AllowPaging=true;
			// The page size of 15 is also written into the row-number formula in
			// JobList_ItemDataBound, so the two must change together.
			objPDS.PageSize=15;

			int intPageNo = 1;

			// 页码分析
			if (Request.Params["PageNo"] != null)
			{
				string Str_PageNo = IBLL_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				// A page number that is not numeric or lies outside 1..PageCount is ignored and
				// page 1 is shown. For example, PageNo=9 with 4 pages shows page 1.
				if (IBLL_Publics.IsNumeric(Str_PageNo))
					if (Convert.ToInt32(Str_PageNo) >= 1 && Convert.ToInt32(Str_PageNo) <= objPDS.PageCount)
						intPageNo = Convert.ToInt32(Str_PageNo);
			}

			// PagedDataSource counts pages from zero, so page 1 is index 0.
			objPDS.CurrentPageIndex=intPageNo-1;

			// 页面导航信息
			lbl_Page.Text="共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPDS.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>"+(intPageNo).ToString()+"</font>页";
			// This must be set before DataBind: JobList_ItemDataBound reads the box to number
			// rows, and the action buttons redirect back to its value.
			txt_PageNo.Text = intPageNo.ToString();


			// 页码翻页链接指向
			if (objPDS.IsFirstPage == false) 
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			if (objPDS.IsLastPage == false) 
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			

			// 绑定JobList
			grd_JobList.DataSource=objPDS;
			grd_JobList.DataBind();



			// The view is disposed only after DataBind, because the grid reads it while binding.
			dv.Dispose();
		}

		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// A negative ItemIndex means a header or footer row, and those are left unchanged.
			if (e.Item.ItemIndex >= 0)
			{
				string strJobProperty,
					strJobFlag,
					strBestFlag,
					strTopFlag,
					strHotFlag,
					strPublishDate,
					strValidityDays;

				// Values are read by column position, so indexes 5 to 11 must follow the SELECT
				// order in Load_JobList, from JobProperty through ValidityDays.
				strJobProperty =	(((DataRowView) e.Item.DataItem).Row.ItemArray[5]).ToString();
				strJobFlag =		(((DataRowView) e.Item.DataItem).Row.ItemArray[6]).ToString();
				strBestFlag =		(((DataRowView) e.Item.DataItem).Row.ItemArray[7]).ToString();
				strTopFlag =		(((DataRowView) e.Item.DataItem).Row.ItemArray[8]).ToString();
				strHotFlag =		(((DataRowView) e.Item.DataItem).Row.ItemArray[9]).ToString();
				strPublishDate =	(((DataRowView) e.Item.DataItem).Row.ItemArray[10]).ToString();
				strValidityDays =	(((DataRowView) e.Item.DataItem).Row.ItemArray[11]).ToString();

				int intPageNo = 1;
				
				if (IBLL_Publics.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());

				// Rows are numbered across pages. For example, the fifth row (ItemIndex 4) on page
				// 3 gives (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((intPageNo-1) * 15 + e.Item.ItemIndex +1);

                e.Item.Cells[3].Text = IBLL_Publics.Company_JobFlag(strJobFlag);

				// Cells 4 and 5 show a tick when the flag is "1" and a grey dash for any other
				// value, NULL included.
				if (strBestFlag == "1")
					e.Item.Cells[4].Text = "√";
				else
				{
					e.Item.Cells[4].Text = "-";
					e.Item.Cells[4].ForeColor = System.Drawing.Color.Gray;
				}

				if (strTopFlag == "1")
					e.Item.Cells[5].Text = "√";
				else
				{
					e.Item.Cells[5].Text = "-";
					e.Item.Cells[5].ForeColor = System.Drawing.Color.Gray;
				}

				// Cell 6 shows the expiry date, which is CreateDate plus ValidityDays days. For
				// example, a job created on the 1st of a month with ValidityDays 14 shows the
				// 15th.
				e.Item.Cells[6].Text = Convert.ToDateTime(strPublishDate).AddDays(Convert.ToInt32(strValidityDays)).ToShortDateString();
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo	= IBLL_Publics.ReplaceString(txt_PageNo.Text.ToString());

			// The typed value is passed on as it is. Load_JobList falls back to page 1 if it is
			// not a valid page number.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ strPageNo.ToString());
		}

		/// <summary>
		/// Items and DataKeys share indexes, so DataKeys[i] is the key of the job shown in row i.
		/// Each checked row gets its own UPDATE setting JobFlag to 1.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count;i++)
			{
				int intJNo	= Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk		= (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));

				if (chk.Checked)
					IBLL_Database.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid=" + intJNo.ToString());
			}

			// Redirecting reloads the same page with fresh data instead of rebinding within this
			// postback.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Uses the same loop as btn_Flag_Click but sets JobFlag to 0.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count;i++)
			{
				int intJNo	= Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk		= (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));

				if (chk.Checked)
					IBLL_Database.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid=" + intJNo.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Sets BestFlag to 1 on the checked jobs. They stay in this list because their HotFlag is
		/// unchanged.
		/// </summary>
		protected void btn_Best_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count;i++)
			{
				int intJNo	= Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk		= (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));

				if (chk.Checked)
					IBLL_Database.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid=" + intJNo.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Clears HotFlag, so the checked jobs drop out of this list after the redirect. If the
		/// saved page number then lies beyond the last page, Load_JobList shows page 1.
		/// </summary>
		protected void btn_NoHot_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count;i++)
			{
				int intJNo	= Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk		= (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));

				if (chk.Checked)
					IBLL_Database.UpdateData("Update [bst_Company_Job] Set HotFlag=0 Where Jobid=" + intJNo.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Each checked job is removed through Offices_Job_Delete, one call per job, rather than by
		/// an SQL statement built here.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_JobList.Items.Count;i++)
			{
				int intJNo	= Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox chk		= (CheckBox)(grd_JobList.Items[i].FindControl("chk_Jobid"));

				if (chk.Checked)
					IBLL_Offices.Offices_Job_Delete(intJNo.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() +"?PageNo="+ txt_PageNo.Text.ToString());
		}
	}
}
