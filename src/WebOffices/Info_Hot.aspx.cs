/*
 * Shows InfoDB's hot list for node "0" in a grid of 15 rows per page, after each request confirms
 * a valid manager session whose permission string contains "1004". The page number travels in the
 * PageNo query string. Information_Load checks that number and writes it into txt_PageNo, and the
 * ItemDataBound handler reads it back to number the rows. The delete and batch buttons act on the
 * checked rows of the posted grid, then redirect to the same page number.
 */
using System;
using System.Data;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Info_Hot 的摘要说明。
	/// </summary>
	public class Info_Hot : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Information;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.Button btn_Delete;

		private Publics pub = new Publics();
		private Offices ofc = new Offices();
		private Database dba = new Database();
		private InfoDB idb = new InfoDB();

		#region 子过程
		//自定义
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			// This runs before the IsPostBack check, so button postbacks are guarded too.
			// Response.Redirect ends the request, so a rejected user reaches no code below.
			Load_Page_Check();
			if (!this.Page.IsPostBack)
			{
				Information_Load();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		private void Load_Page_Check()
		{
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null ) 
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperPwd=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				// The stored name and code are checked again against Offices on every request. A
				// valid manager is still sent to the error page when SuperSet lacks the substring
				// "1004".
				if (ofc.Security_Manage_Valid(SuperName,SuperPwd)==true)
				{
					//系统权限
					if (SuperSet.IndexOf("1004") < 0) Response.Redirect("Error.aspx?Param=9001");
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
		private void Information_Load()
		{
			string nodeid="0";
			DataView objDataSet=idb.Information_Base_Hot(nodeid);
			//设置记录数据集参数
			System.Web.UI.WebControls.PagedDataSource objPagedDataSource=new System.Web.UI.WebControls.PagedDataSource();
			objPagedDataSource.DataSource=objDataSet ;
			objPagedDataSource.AllowPaging=true;
			// PageCount is worked out from the data source and this size, so both are set before
			// the requested page is checked against it.
			objPagedDataSource.PageSize=15;
			int lngPageNo=1;
			string strPageNo;
			if (Request.Params["PageNo"]!=null)
			{
				strPageNo=pub.ReplaceString(Request.Params["PageNo"].ToString());
				// A missing, non-numeric or out-of-range value falls back to page 1. For example,
				// 40 records make 3 pages, so PageNo=5 shows page 1.
				if (pub.IsNumeric(strPageNo)==true && Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=objPagedDataSource.PageCount)
				{
					lngPageNo=Convert.ToInt32(strPageNo);
				}
			}
			objPagedDataSource.CurrentPageIndex=lngPageNo-1;
			lbl_Page.Text="共<font color=#ff0000>"+objDataSet.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPagedDataSource.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+lngPageNo.ToString()+"</font>页";
			// This must be set before the DataBind below, because Information_ItemDataBound reads
			// this text to offset the row numbers.
			txt_PageNo.Text=lngPageNo.ToString(); 
			// On the first page, First and Prev get no URL and are only greyed. The last-page
			// branch below does the same for Next and Last.
			if (objPagedDataSource.IsFirstPage==false)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";	
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(lngPageNo-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			//判断是否为最后页码
			if (objPagedDataSource.IsLastPage==false)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(lngPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPagedDataSource.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			grd_Information.DataSource=objPagedDataSource;
			grd_Information.DataBind();
			objDataSet.Dispose();
		}
		#endregion

		#region 事件过程
		//grd_Information数据绑定处理事件
		protected void Information_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have a negative ItemIndex, so they are skipped.
			if(e.Item.ItemIndex >= 0)
			{
				//同时添加页码
				int lngPageNo=1;
				if (pub.IsNumeric(txt_PageNo.Text.ToString())==true) lngPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Rows are numbered across pages using the fixed size 15. For example, index 4 on
				// page 3 shows (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text=Convert.ToString((lngPageNo-1)*15+e.Item.ItemIndex+1);
				//显示字段处理
				if (e.Item.Cells[4].Text=="1")
				{
					e.Item.Cells[4].Text="√";
				}
				else
				{
					e.Item.Cells[4].Text="";
				}
				if (e.Item.Cells[5].Text=="1")
				{
					e.Item.Cells[5].Text="√";
				}
				else
				{
					e.Item.Cells[5].Text="";
				}
				if (e.Item.Cells[6].Text=="1")
				{
					e.Item.Cells[6].Text="√";
				}
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=System.Drawing.Color.Red;	
				}
			}
		}
		//翻页按钮处理
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string newPage;
			newPage=pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+newPage.ToString());
		}
		//删除处理
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i < grd_Information.Items.Count;i++)
			{
				// DataKeys and Items share the same indexes. On postback both come from the grid's
				// restored state, because Information_Load runs only on the first request.
				int Mid=Convert.ToInt32(grd_Information.DataKeys[i]);
				System.Web.UI.WebControls.CheckBox chk_Nid=(System.Web.UI.WebControls.CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
				if (chk_Nid.Checked==true) idb.Information_Base_Delete(Mid.ToString());
			}
			// This returns to the page number in the posted txt_PageNo text. If the deletion left
			// fewer pages, Information_Load falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		//批量操作处理
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i < grd_Information.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_Information.DataKeys[i]);
				System.Web.UI.WebControls.CheckBox chk_Nid=(System.Web.UI.WebControls.CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
				// Each checked row is passed with "0" as the second argument, then the handler
				// redirects the same way as the delete handler.
				if (chk_Nid.Checked==true) idb.Information_Base_HotUpdate(Mid.ToString(),"0");
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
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

	}
}
