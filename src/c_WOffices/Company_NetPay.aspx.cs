/*
 * Lists the logged-in user's company service payment records in a paged grid and lets them mark
 * selected rows as paid or delete them. Page_Load checks the session and login. On the first
 * request it binds the list from Offices_Company_ServicePay for the Subid, 15 rows per page, on
 * the page named by the PageNo query value. PayList_ItemDataBound numbers each row across pages
 * and turns the two state columns into marks. The page-jump, mark-paid and delete buttons all end
 * by redirecting to a PageNo URL, so the list is always rebuilt by a fresh request.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_NetPay 的摘要说明。
	/// </summary>
	public class Company_NetPay : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Succeed;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_PayList;
		/// <summary>
		/// Holds the login's Subid from session; the list is filtered by it.
		/// </summary>
		public string pub_Subid;
		//use Public Function
		DranoVio.Components.Publics bsppub = new DranoVio.Components.Publics();
		DranoVio.Components.Offices bsofs = new DranoVio.Components.Offices();
		DranoVio.Components.Systems bspsys = new DranoVio.Components.Systems();
		DranoVio.Components.Database  bspdb = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB bspcom = new DranoVio.Components.CompanyDB();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) 
				Response.Redirect("Login.aspx");
			//取得登陆者SUBID
			pub_Subid=Session["Subid"].ToString();
			//##################权限认证##################
			CkSubwebSession();
			if (!this.Page.IsPostBack)
			{
				Offices_CompanyPayList();
				// The browser confirm returns false on cancel, which stops the delete postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
				
		#region 检测登陆账号
		private void CkSubwebSession()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_SuperName=Session["SuperName"].ToString();//登陆者姓名
				string pub_Subid=Session["Subid"].ToString();//登陆者CODE
				if(!bsofs.System_Subweb_Valid(pub_SuperName,pub_Subid))
					//检测当前登录超级管理员的有效性如果无效则跳转
					Response.Redirect("Login.aspx");	
			}
			else
				Response.Redirect("Login.aspx");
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 取得佣金分润列表
		private void Offices_CompanyPayList()
		{
			// This local copy hides the field of the same name.
			string pub_Subid=this.pub_Subid;
			DataView myDV=bsofs.Offices_Company_ServicePay(pub_Subid);
			PagedDataSource myPage = new PagedDataSource();
			myPage.DataSource=myDV; 
			myPage.AllowPaging=true;
			myPage.PageSize=15;

			int int_CurrentPage=1;
			if (Request.Params["PageNo"]!=null)
			{
				string pub_CurrentPage=bsppub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageCount is known here because DataSource and PageSize are already set. A
				// non-numeric or out-of-range PageNo keeps page 1.
				if (bsppub.IsNumeric(pub_CurrentPage) && 
					Convert.ToInt32(pub_CurrentPage)>=1 && 
					Convert.ToInt32(pub_CurrentPage)<=myPage.PageCount)
					int_CurrentPage=Convert.ToInt32(pub_CurrentPage);
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			myPage.CurrentPageIndex=int_CurrentPage-1;
			// For example, 31 records give 3 pages of 15.
			lbl_Page.Text ="共<font color=#ff0000>"+myDV.Count.ToString()+
				"</font>条 分<font color=#ff0000>"+myPage.PageCount.ToString()+
				"</font>页 | 当前<font color=#ff0000>"+int_CurrentPage+
				"</font>页";
			txt_PageNo.Text=int_CurrentPage.ToString();
			// On the first page the links get no NavigateUrl and are only greyed out; the same
			// applies to Next and Last on the last page.
			if (!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(int_CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if (!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(int_CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+myPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			grd_PayList.DataSource=myPage;
			grd_PayList.DataBind();
			// The view is disposed after DataBind has copied the rows into the grid.
			myDV.Dispose();
		}

		protected void PayList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have a negative ItemIndex and are skipped.
			if (e.Item.ItemIndex>=0)
			{ 
				// Positions 5 and 6 depend on the column order returned by
				// Offices_Company_ServicePay.
				string pub_PayState=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_UpState=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				int int_PageNo=1;
				if (bsppub.IsNumeric(txt_PageNo.Text.ToString()))
					int_PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				// The running number uses the page number put into txt_PageNo before DataBind, and
				// 15 must match PageSize. For example, page 3, item 4 gives (2*15)+4+1 = 35.
				e.Item.Cells[0].Text=Convert.ToString(((int_PageNo-1)*15)+e.Item.ItemIndex+1);
				if (pub_PayState=="1")
					e.Item.Cells[5].Text="√";
				else
				{
					e.Item.Cells[5].Text="×";
					e.Item.Cells[5].ForeColor=System.Drawing.Color.Red;
				}
				if (pub_UpState=="1")
					e.Item.Cells[6].Text="√";
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=System.Drawing.Color.Red;
				}
			}
		}
		
		/// <summary>
		/// The page value is checked on the next load, so an invalid entry shows page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pub_PageNo=bsppub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pub_PageNo.ToString());
		}

		protected void btn_Succeed_Click(object sender, System.EventArgs e)
		{
			// Because the grid is bound only on the first request, Items and DataKeys come from
			// view state on postback, and DataKeys[i] belongs to Items[i].
			for (int i=0;i<grd_PayList.Items.Count;i++)
			{
				//取得分润ID
				int int_Pid=Convert.ToInt32(grd_PayList.DataKeys[i].ToString());
				CheckBox cbx_Check=(CheckBox)grd_PayList.Items[i].FindControl("chk_Pid");
				if (cbx_Check.Checked)
					bspdb.UpdateData("Update [bst_Company_ServicePay] Set PayState=1 Where Pid="+int_Pid.ToString());
			}
			// Returns to the current page. If that page no longer exists after deletes, the next
			// load falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_PayList.Items.Count;i++)
			{
				//取得分润ID
				int int_Pid=Convert.ToInt32(grd_PayList.DataKeys[i].ToString());
				CheckBox cbx_Check=(CheckBox)grd_PayList.Items[i].FindControl("chk_Pid");
				if (cbx_Check.Checked)
					bspdb.UpdateData("Delete [bst_Company_ServicePay] Where Pid="+int_Pid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
