/*
 * Lists job postings whose TopFlag is 1, fifteen per page, so that an administrator can change
 * flags on the ticked rows or delete them. Each request runs UserLogin_Check. The first load runs
 * BindData, which validates the requested page, sets up the pager and binds the grid, calling
 * JobList_ItemDataBound for each row. Button handlers read the grid restored from view state,
 * update every checked job, and redirect to the same page so the list is read again. The cells
 * built for each row also show the end of the top placement and mark it red once it has passed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	public class Job_Commend : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		/// <summary>
		/// Holds the current page: BindData writes it, row numbering reads it, and every button
		/// handler redirects with it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_NoCommend;
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;
		public Job_Commend()
		{

		}

		/// <summary>
		/// Access is checked on postbacks as well, before any button handler runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			UserLogin_Check();
			if(!Page.IsPostBack)
			{
				BindData();
				btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中职位的推荐资格？');");
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}


		#region 重载方法
		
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

		#region 用户访问管理
		/// <summary>
		/// Requires all three session values and a name and code pair accepted by
		/// Security_Manage_Valid; otherwise the session is abandoned and the user is sent to login.
		/// A valid user whose permission string lacks "0603" is sent to the error page.
		/// </summary>
		private void UserLogin_Check()
		{
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string mSuperName=Session["SuperName"].ToString();
				string mSuperCode=Session["SuperCode"].ToString();
				string mSuperSet=Session["SuperSet"].ToString();

				Offices Offices_Post=new Offices();

				if (Offices_Post.Security_Manage_Valid(mSuperName,mSuperCode))
				{
					if (mSuperSet.IndexOf("0603")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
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
		#region 数据绑定

		private void BindData()
		{
			Publics Pub_Class=new Publics();
			Database DbStore=new Database();
			// JobList_ItemDataBound reads columns by position, with TopDate at index 12 and
			// TopDays at index 13, so added columns belong at the end.
			string sqlQuery = "Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate,j.ValidityDays,j.TopDate,TopDays" +
				" From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid " +
				" Where j.TopFlag=1 Order By CreateDate Desc";
			DataView myDataView = DbStore.ReaderDataView (sqlQuery);
			PagedDataSource MyPds=new PagedDataSource();
			MyPds.DataSource=myDataView;
			MyPds.AllowPaging=true;
			MyPds.PageSize=15;
			int intPageNo=1;
			if (Request.Params["PageNo"]!=null)
			{
				string QueryString=Pub_Class.ReplaceString(Request.Params["PageNo"].ToString());
				// Out-of-range or non-numeric pages fall back to 1. With 16 rows PageCount is 2:
				// PageNo=2 is kept, but PageNo=0 or 3 shows page 1.
				if ((Pub_Class.IsNumeric(QueryString)==true) && (Convert.ToInt32(QueryString))>=1 && (Convert.ToInt32(QueryString))<=MyPds.PageCount)
				{
					intPageNo=Convert.ToInt32(QueryString);
				}
			}
			// CurrentPageIndex is zero-based.
			MyPds.CurrentPageIndex=intPageNo-1;
			lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count+"</font>条 "+"分<font color=#ff0000>"+MyPds.PageCount+"</font>页 | "+"当前<font color=#ff0000>"+intPageNo+"</font>页";
			// This must be set before DataBind, because the row numbering reads it during binding.
			txt_PageNo.Text=intPageNo.ToString();
			// Unusable First/Prev or Next/Last links get no URL and turn grey.
			if (!MyPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo-1);				
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!MyPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+MyPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_JobList.DataSource=MyPds;
			grd_JobList.DataBind();
			myDataView.Dispose();
		}
		#endregion
		#region 表格绑定
		/// <summary>
		/// Fills the computed cells of each data row; header and footer items, which have ItemIndex
		/// -1, are skipped.
		/// </summary>
		protected void JobList_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex>=0)
			{
				Publics PubClass=new Publics();
				string JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string JobFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string BestFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string TopFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string HotFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string TopDate=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				string TopDays=((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				int PageNo=1;
				if (PubClass.IsNumeric(txt_PageNo.Text.ToString())==true)
				{
					PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				}
				// Running number across pages, using the same 15 as PageSize: page 2, item index 4
				// gives (2-1)*15+4+1 = 20.
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text=PubClass.Company_JobFlag(JobFlag);
				// On this page cell 4 shows BestFlag, where the BestFlag list shows TopFlag, since
				// every row here has TopFlag 1.
				if (BestFlag=="1")
				{
					e.Item.Cells[4].Text="√";
				}
				else
				{
					e.Item.Cells[4].Text="-";
					e.Item.Cells[4].ForeColor=Color.Gray;
				}
				if (HotFlag=="1")
				{
					e.Item.Cells[5].Text="√";
				}
				else
				{
					e.Item.Cells[5].Text="-";
					e.Item.Cells[5].ForeColor=Color.Gray;
				}
				// Cell 6 shows when the top placement ends, TopDate plus TopDays; TopDays 7 gives
				// the date one week after TopDate.
				e.Item.Cells[6].Text=Convert.ToDateTime(TopDate).AddDays(Convert.ToInt32(TopDays)).ToShortDateString();
				// Only the date parts are compared, so a placement ending today keeps its normal
				// colour and turns red from the next day.
				if (Convert.ToDateTime(TopDate).AddDays(Convert.ToInt32(TopDays)).Date<System.DateTime.Now.Date)
				{
					e.Item.Cells[6].ForeColor=Color.Red;
				}
			}
		}



		#endregion
		#region 页面按钮事件
		/// <summary>
		/// The page number is only passed through ReplaceString here; BindData does the range check
		/// after the redirect.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			Publics Pub_Class=new Publics();
			string yPageNo=Pub_Class.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+yPageNo.ToString());
		}
		/// <summary>
		/// Clears the top placement completely by resetting TopDate and TopDays along with the
		/// flag. Cleared jobs drop out of this list after the redirect, and BindData falls back to
		/// page 1 if the current page no longer exists.
		/// </summary>
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			Database DbStore=new Database();
			for(int i=0;i< this.grd_JobList.Items.Count;i++)
			{
				// Each bulk handler relies on DataKeys[i] holding the Jobid of Items[i] in the
				// restored grid.
				int Jobid=Convert.ToInt32(this.grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked==true)
				{
					DbStore.UpdateData("Update [bst_Company_Job] Set TopFlag=0,TopDate=Null,TopDays=0 Where Jobid="+Jobid);
				}
			}
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			Database DbStore=new Database();
			for(int i=0;i< this.grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(this.grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked==true)
				{
					DbStore.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid="+Jobid);
				}
			}
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			Database DbStore=new Database();
			for(int i=0;i< this.grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(this.grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked==true)
				{
					DbStore.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid="+Jobid);
				}
			}
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// Setting BestFlag to 1 also puts the job into the list of Job_Best, which selects rows
		/// with BestFlag 1. The job stays here because TopFlag is not changed.
		/// </summary>
		protected void btn_Best_Click(object sender, System.EventArgs e)
		{
			Database DbStore=new Database();
			for(int i=0;i< this.grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(this.grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked==true)
				{
					DbStore.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid="+Jobid);
				}
			}
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			Database DbStore=new Database();
			for(int i=0;i< this.grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(this.grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked==true)
				{
					DbStore.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid="+Jobid);
				}
			}
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}


		/// <summary>
		/// Each checked job is removed through Offices_Job_Delete, one call per row, before the
		/// redirect reloads the page.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			Offices Offices_Company=new Offices();
			for(int i=0;i< this.grd_JobList.Items.Count;i++)
			{
				int Jobid=Convert.ToInt32(this.grd_JobList.DataKeys[i].ToString());
				CheckBox chk_Jobid=(CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
				if (chk_Jobid.Checked==true)
				{
					Offices_Company.Offices_Job_Delete(Jobid.ToString());
				}
			}
			Response.Redirect(@Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion		
	}
}
