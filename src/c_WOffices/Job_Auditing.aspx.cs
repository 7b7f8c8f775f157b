/*
 * Lists the jobs whose JobFlag is still 0 and whose company account carries the sub-site id from
 * session, newest first, fifteen to a page, so an operator can approve them, mark them Best or
 * Hot, or delete them. Page_Load checks the session on every request and binds only on the first.
 * DataBind builds the query, picks the page from PageNo and sets the pager, and
 * JobList_ItemDataBound formats each row. Because the query keeps only JobFlag 0, a job approved
 * by btn_Flag_Click drops out of the list when the handler redirects back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Job_Auditing : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;

		DranoVio.Components.Publics P = new DranoVio.Components.Publics();
		DranoVio.Components.Offices Of = new DranoVio.Components.Offices();
		DranoVio.Components.Systems Sy = new DranoVio.Components.Systems();
		DranoVio.Components.Database G = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB C = new DranoVio.Components.CompanyDB();
		public string pub_Subid;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				{Response.Redirect("Login.aspx");}
			//--Session初始化
			pub_Subid = Session["Subid"].ToString();

			// Runs on postbacks as well, so approve and delete clicks are refused without a valid
			// session.
			Valid_Web();
			//--载入[首次载入]设置
			if(!Page.IsPostBack)
			{
				// Postbacks skip binding so the grid keeps the posted rows and ticks for the click
				// handlers, which redirect rather than rebind.
				DataBind();

				//--确认是否操作
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}


		//功能函数区→

		//==========================================================================
		/// <summary>
		/// 指定地址栏参数是否合法
		/// </summary>
		//==========================================================================
		private void Valid_Web()
		{
			if((Session["SuperName"]!=null)&(Session["Subid"]!=null))
			{
				string vpar_Super=Session["SuperName"].ToString();
				string vpar_Subid=Session["Subid"].ToString();

				if(!Of.System_Subweb_Valid(vpar_Super,vpar_Subid))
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//==========================================================================
		/// <summary>
		/// 数据绑定
		/// </summary>
		//==========================================================================
		private void DataBind()
		{
			//读取数据
			string vpar_Subid = pub_Subid;
			int vpar_SubidNo;
			// A session value that is not an integer becomes 0, and only the parsed integer is put
			// into the query text, so the filter then matches accounts with Subid 0.
			if(!int.TryParse(vpar_Subid, out vpar_SubidNo))
				{vpar_SubidNo = 0;}
			string vpar_SQLstr;
			// The column order sets the positions JobList_ItemDataBound reads: 5 JobProperty, 6
			// JobFlag, 7 BestFlag, 8 TopFlag, 9 HotFlag. The inner join drops jobs whose Comid has
			// no account row.
			vpar_SQLstr = "Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate,j.ValidityDays "+
						"From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid  "+
						"Where j.JobFlag=0 And a.Subid="+vpar_SubidNo.ToString()+" "+			 
						"Order By CreateDate Desc";
			DataView theDataView = G.ReaderDataView(vpar_SQLstr);

			//动态分页设置
			PagedDataSource PDS=new PagedDataSource();
			PDS.DataSource=theDataView;
			PDS.AllowPaging=true;
			// Must match the 15 used for row numbering in JobList_ItemDataBound.
			PDS.PageSize=15;
			int CurPage=1;
			
			//获取地址栏页面参数
			string vpar_PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				vpar_PageNo=P.ReplaceString(Request.Params["PageNo"].ToString());
                // An out-of-range PageNo is ignored rather than clamped: with 20 pending jobs
                // PageCount is 2, so PageNo=5 shows page 1, not page 2.
                if((P.IsNumeric(vpar_PageNo)) && (Convert.ToInt32(vpar_PageNo)>=1) && (Convert.ToInt32(vpar_PageNo)<=PDS.PageCount))
					{CurPage=Convert.ToInt32(vpar_PageNo);}
			}

			//设定页码
			PDS.CurrentPageIndex=CurPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+theDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+PDS.PageCount.ToString()+"</font>页"+" | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			// Written before the grid binds, since each row's number is computed from this box.
			txt_PageNo.Text=CurPage.ToString();

			//设定链接
			if(!PDS.IsFirstPage)
			{
				// First and Prev get targets only past page 1, and otherwise are greyed and left
				// without a target; Next and Last follow the same rule at the final page.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if(!PDS.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			
			//数据绑定
			grd_JobList.DataSource = PDS;
			grd_JobList.DataBind();

			//释放资源
			theDataView.Dispose();
		}

		//==========================================================================
		/// <summary>
		/// 格式化数据行输出
		/// </summary>
		//==========================================================================
		protected void JobList_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{
			// Skips the header and footer, whose ItemIndex is -1.
			if(e.Item.ItemIndex>=0)
			{
				string vpar_JobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				// JobFlag is always 0 here because of the query's filter, yet it still goes
				// through P.Company_JobFlag for cell 4.
				string vpar_JobFlag     = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string vpar_BestFlag    = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string vpar_TopFlag     = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string vpar_HotFlag     = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				
				//获取当前页的页码
				int CurPage=1;
				if(P.IsNumeric(txt_PageNo.Text.ToString()))
					{CurPage=Convert.ToInt32(txt_PageNo.Text.ToString());}

				// Numbers rows across pages: on page 2 the fifth row (ItemIndex 4) shows
				// (2-1)*15+4+1 = 20.
				e.Item.Cells[0].Text = Convert.ToString((CurPage-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = P.Public_JobProperty(vpar_JobProperty);
				e.Item.Cells[4].Text = P.Company_JobFlag(vpar_JobFlag);
				
				//Best
				if(vpar_BestFlag=="1")
					{e.Item.Cells[5].Text = "√";}
				else
				{
					// Anything other than "1", an empty database value included, shows a grey
					// dash; Top and Hot below use the same test.
					e.Item.Cells[5].Text = "-";
					e.Item.Cells[5].ForeColor=System.Drawing.Color.Gray;
				}
				
				//Top
				if(vpar_TopFlag=="1")
					{e.Item.Cells[6].Text = "√";}
				else
				{
					e.Item.Cells[6].Text = "-";
					e.Item.Cells[6].ForeColor=System.Drawing.Color.Gray;
				}


				//Hot
				if(vpar_HotFlag=="1")
					{e.Item.Cells[7].Text = "√";}
				else
				{
					e.Item.Cells[7].Text = "-";
					e.Item.Cells[7].ForeColor=System.Drawing.Color.Gray;
				}					
			}
		}
		//功能函数区←


		#region 事件处理函数→
		//==========================================================================

		//事件处理函数区→		

		//==========================================================================
		/// <summary>
		/// 跳转到指定的页面
		/// </summary>
		//==========================================================================	
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{				
			// No range check here; the next request's DataBind falls back to page 1 when the value
			// is not a valid page number.
			string vpar_PageNo=P.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+vpar_PageNo.ToString());
		}

		//==========================================================================
		/// <summary>
		/// 设置审核标记
		/// </summary>
		//==========================================================================			
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// Items and DataKeys share indexes, so row i's checkbox and key belong to the same
			// job.
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int gBox_Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox theChk = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

				// Approving sets JobFlag to 1, which takes the job out of this page's query.
				if(theChk.Checked)
					{G.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid="+gBox_Jobid.ToString());}
			}

			// Approving can shrink the page count. With 16 pending jobs, approving the one row on
			// page 2 leaves 15, so PageCount becomes 1, PageNo=2 is rejected and page 1 is shown.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//==========================================================================
		/// <summary>
		/// 设置精华标记
		/// </summary>
		//==========================================================================			
		protected void btn_Best_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int gBox_Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox theChk = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

				// BestFlag does not affect the query filter, so marked jobs stay listed with a
				// tick in cell 5.
				if(theChk.Checked)
					{G.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid="+gBox_Jobid.ToString());}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//==========================================================================
		/// <summary>
		/// 设置热门标记
		/// </summary>
		//==========================================================================			
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int gBox_Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox theChk = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

				// HotFlag likewise leaves the row listed, now ticked in cell 7.
				if(theChk.Checked)
					{G.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid="+gBox_Jobid.ToString());}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//==========================================================================
		/// <summary>
		/// 删除选中的记录
		/// </summary>
		//==========================================================================	
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int gBox_Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox theChk = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

				// Each ticked job is removed through Offices_Job_Delete, one call per row.
				if(theChk.Checked)
					{Of.Offices_Job_Delete(gBox_Jobid.ToString());}
			}

			// After deletions the current page may be gone, in which case the reloaded list falls
			// back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//事件处理函数区←
		
		#endregion
	}
}
