/*
 * Lists job records for an admin page, fifteen per page, and deletes the rows whose boxes are
 * checked. Page_Load runs the session check on every request, and builds the grid only on the
 * first request. The current page travels in the PageNo query string. Both buttons redirect back
 * with it, so each action ends in a fresh GET that rebuilds the grid. Row numbering during binding
 * reads the page number that Headhunt_Search writes into txt_PageNo before it binds.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	/// 职位管理
	/// </summary>
	public class Headhunt_Job : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_Headhunt;
		Publics dll_Publics =new Publics();
		Offices dll_Offices =new Offices();
		Database dll_Database =new Database();
		HeadhuntDB dll_HeadhuntDB =new HeadhuntDB();

		#region 页面初始化
		/// <summary>
		/// Runs the permission check on every request and binds the grid only on the first request.
		/// Postbacks keep the grid from view state, and the button handlers redirect afterwards anyway.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The check runs before anything else, postbacks included. A failing session is
			// redirected before any button handler can run.
			Security_Manage_Valid();
			if(!this.Page.IsPostBack)
			{
				Headhunt_Search();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		void Security_Manage_Valid()
		{
			// All three session values must be present. If any is missing, the session is
			// abandoned and the user is sent to the login page.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string GM=Session["SuperName"].ToString();
				string SM=Session["SuperCode"].ToString();
				string ML=Session["SuperSet"].ToString();
				if(dll_Offices.Security_Manage_Valid(GM,SM))
				{
					// A session that passes validation but whose SuperSet lacks "0802" goes to the
					// error page and keeps its session.
					if(ML.IndexOf("0802")<0)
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
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion


		#region 查询职位列表
		void Headhunt_Search()
		{
			// The whole list is fetched with "0" as the page argument, and the PagedDataSource
			// below does the paging in memory.
			string Page="0";
			DataView dvHeadhunt=dll_HeadhuntDB.Headhunt_Job_List(Page);

			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=dvHeadhunt;
			pds.AllowPaging=true;
			pds.PageSize=15;

			int CurrentPage=1;
			if(Request.Params["PageNo"]!=null)
			{
   				string strPage=dll_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is used only if it is numeric and between 1 and PageCount; anything else
				// shows page 1. For example, with 40 records PageCount is 3, so PageNo=5 falls
				// back to page 1.
				if(dll_Publics.IsNumeric(strPage) && Convert.ToInt32(strPage)>=1 && Convert.ToInt32(strPage)<=pds.PageCount)
					CurrentPage=Convert.ToInt32(strPage);
			}
			pds.CurrentPageIndex = CurrentPage-1;   
			lbl_Page.Text="共<font color=#ff0000>"+dvHeadhunt.Count+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurrentPage+"</font>页"; 
			// This must be set before DataBind, because Headhunt_ItemDataBound reads it for row
			// numbers and btn_Delete_Click reuses it for its redirect.
			txt_PageNo.Text=CurrentPage.ToString();

			// 翻页设置
			if(!pds.IsFirstPage)
			{
				// These links get a URL only when the current page is not the first one. On the
				// first page they are only greyed out.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			
			grd_Headhunt.DataSource=pds; 
			grd_Headhunt.DataBind(); 
			dvHeadhunt.Dispose();
		}
		#endregion

		#region 职位绑定
		protected void Headhunt_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				int CurrentPage=1;
				if(dll_Publics.IsNumeric(txt_PageNo.Text.ToString()))
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				
				// The running number continues across pages, using the same 15 as PageSize. For
				// example, page 2 with ItemIndex 0 gives (2-1)*15+0+1 = 16.
				e.Item.Cells[0].Text=Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);
				// A count of "0" is shown as "若干人", and any other value gets "人" appended.
				if(e.Item.Cells[3].Text=="0")
					e.Item.Cells[3].Text="若干人";
				else
					e.Item.Cells[3].Text=e.Item.Cells[3].Text+"人";
			}
		}
		#endregion

		
		#region 翻页跳转
		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			// The typed page is not checked here. Headhunt_Search falls back to page 1 if the
			// value is not a valid page.
			string PageNo=dll_Publics.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}
		#endregion

		#region 删除职位
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<grd_Headhunt.Items.Count; i++)
			{
				// DataKeys[i] pairs with Items[i], so each row's key is read by the same index.
				// The checkbox ID "chk_Heaid" must match the one in the grid template.
				int Heaid=Convert.ToInt32(grd_Headhunt.DataKeys[i].ToString());
  				CheckBox chk_Headhunt=(CheckBox)grd_Headhunt.Items[i].FindControl("chk_Heaid");
				if(chk_Headhunt.Checked)
					dll_HeadhuntDB.Headhunt_Job_Delete(Heaid.ToString());
  			}
			// The redirect returns to the same page number. If a delete empties the last page,
			// that number now exceeds PageCount and page 1 is shown instead.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

	}
}
