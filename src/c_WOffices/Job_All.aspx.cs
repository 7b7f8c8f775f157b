/*
 * Lists the jobs that Offices_Job_All returns for the sub-site id held in session, fifteen to a
 * page, and lets an operator set or clear the review flag, set the Best or Hot flag, or delete the
 * rows ticked in the grid. Page_Load checks the session on every request, and only on the first
 * request calls DataBind. DataBind picks the page from the PageNo query value, binds the grid and
 * sets the pager, while JobList_ItemDataBound formats each row. The flag and delete handlers act
 * on the ticked rows, then redirect back to the same PageNo so the list is read again.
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
	public class Job_All : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		/// <summary>
		/// Holds the page number DataBind settled on. JobList_ItemDataBound numbers rows from it,
		/// and every handler copies it into its redirect so the user stays on that page.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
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
			// Response.Redirect ends the request, so a missing Subid never reaches the ToString
			// call below.
			if(Session["Subid"]==null)
				{Response.Redirect("Login.aspx");}
			//--Session初始化
			pub_Subid = Session["Subid"].ToString();

			// Runs on postbacks too, so no button handler runs unless both session values are
			// present and pass the check.
			Valid_Web();
			//--载入[首次载入]设置
			if(!Page.IsPostBack)
			{
				// Binding only on the first request keeps the grid's rows and checkbox ticks from
				// the posted page; rebinding here would reset the ticks before the click handlers
				// read them.
				DataBind();

				//--确认是否操作
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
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
			// Any failed step sends the user to Login.aspx: a missing SuperName, a missing Subid,
			// or a false result from System_Subweb_Valid.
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
			// JobList_ItemDataBound reads this view's columns by position 5 to 9, so the view must
			// keep that column order.
			DataView theDataView = Of.Offices_Job_All(vpar_Subid);

			//动态分页设置
			PagedDataSource PDS=new PagedDataSource();
			PDS.DataSource=theDataView;
			PDS.AllowPaging=true;
			// The same 15 is hard-coded in the row numbering in JobList_ItemDataBound; change both
			// together.
			PDS.PageSize=15;
			int CurPage=1;
			
			//获取地址栏页面参数
			string vpar_PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				vpar_PageNo=P.ReplaceString(Request.Params["PageNo"].ToString());
                // PageNo is used only when it passes P.IsNumeric and lies between 1 and PageCount,
                // and the && keeps Convert.ToInt32 from running on text that failed the first
                // test. With 31 rows PageCount is 3, so PageNo=2 shows rows 16 to 30, while
                // PageNo=4 or 0 leaves CurPage at 1.
                if((P.IsNumeric(vpar_PageNo)) && (Convert.ToInt32(vpar_PageNo)>=1) && (Convert.ToInt32(vpar_PageNo)<=PDS.PageCount))
					{CurPage=Convert.ToInt32(vpar_PageNo);}
			}

			//设定页码
			PDS.CurrentPageIndex=CurPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+theDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+PDS.PageCount.ToString()+"</font>页"+" | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			// Set before the grid is bound, because JobList_ItemDataBound reads this box while the
			// rows are created.
			txt_PageNo.Text=CurPage.ToString();

			//设定链接
			if(!PDS.IsFirstPage)
			{
				// First and Prev get targets only on pages after the first; on the first page both
				// are left without a target and greyed out instead.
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
				// Next and Last follow the same rule at the far end; with 31 rows, Last points at
				// PageNo=3.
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
			// Header and footer items have ItemIndex -1 and carry no data row, so only data rows
			// are formatted.
			if(e.Item.ItemIndex>=0)
			{
				// Values are read by column position 5 to 9 rather than by name, so any change to
				// the source view's column order shifts them.
				string vpar_JobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string vpar_JobFlag     = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string vpar_BestFlag    = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string vpar_TopFlag     = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string vpar_HotFlag     = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				
				//获取当前页的页码
				int CurPage=1;
				// The row number uses the page already checked into txt_PageNo, falling back to 1
				// if it fails P.IsNumeric.
				if(P.IsNumeric(txt_PageNo.Text.ToString()))
					{CurPage=Convert.ToInt32(txt_PageNo.Text.ToString());}

				// Gives a running number across pages: on page 3 the first row (ItemIndex 0) shows
				// (3-1)*15+0+1 = 31.
				e.Item.Cells[0].Text = Convert.ToString((CurPage-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = P.Public_JobProperty(vpar_JobProperty);
				e.Item.Cells[4].Text = P.Company_JobFlag(vpar_JobFlag);
				
				//Best
				if(vpar_BestFlag=="1")
					{e.Item.Cells[5].Text = "√";}
				else
				{
					// Any value other than "1", including an empty database value, shows a grey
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
			// The typed value is passed on after P.ReplaceString with no range check here; the
			// redirected request's DataBind falls back to page 1 if it is not a valid page.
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
			// Walks the rows posted back with the grid; DataKeys[i] holds the key of the same row
			// as Items[i].
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int gBox_Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox theChk = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

				// Only ticked rows are updated, with one UPDATE per row setting JobFlag to 1.
				if(theChk.Checked)
					{G.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid="+gBox_Jobid.ToString());}
			}

			// Redirecting makes a fresh GET, so DataBind runs again and shows the updated flags on
			// the same page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//==========================================================================
		/// <summary>
		/// 取消审核标记
		/// </summary>
		//==========================================================================			
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{
				int gBox_Jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
				CheckBox theChk = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");

				// Sets JobFlag back to 0 on each ticked row; the button asks for confirmation
				// before posting back.
				if(theChk.Checked)
					{G.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid="+gBox_Jobid.ToString());}
			}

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

				// Deletion goes through Offices_Job_Delete, once per ticked job, passing the id as
				// text.
				if(theChk.Checked)
					{Of.Offices_Job_Delete(gBox_Jobid.ToString());}
			}

			// After deletions the current page may no longer exist. With 31 rows on page 3,
			// deleting the single row there leaves PageCount 2, so PageNo=3 is rejected and page 1
			// is shown.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//事件处理函数区←
		
		#endregion
	}
}
