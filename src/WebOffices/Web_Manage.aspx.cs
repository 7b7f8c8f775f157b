/*
 * Lists the sub-site records in bst_System_SubWeb, 15 to a page, and lets a super administrator
 * delete the ones ticked on the current page. Every request first passes SuperValid, which sends
 * the user to Login.aspx or to an error page unless the session holds credentials that Offices
 * accepts and a permission set containing "1102". Only a first (non-postback) load binds the grid.
 * Page_Show writes the current page into txt_PageNo before DataBind, so the ItemDataBound handler
 * can number rows across pages. Deleting moves a sub-site's dependent rows to Subid 0 or deletes
 * them, removes its logo file, then deletes the sub-site row.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Web.UI.WebControls;
	using Discuz.Forum;
	using Discuz.Config;
	using Discuz.Entity;
	using DranoVio.Components;

	/// <summary>
	///  分站管理
	/// </summary>
	public class Web_Manage : System.Web.UI.Page
	{
		/// <summary>
		/// Its DataKeys are read as integer sub-site ids in btn_Delete_Click, in the same order as
		/// its Items.
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid grd_WebList;
		protected System.Web.UI.WebControls.Label    lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		/// <summary>
		/// Carries the current page number between Page_Show, row numbering, the Go button and the
		/// redirect after a delete.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		private Publics      publics	      = new Publics();
		private Offices      offices	      = new Offices();
		private Database     database        = new Database();

		private void Page_Load( object sender, System.EventArgs e )
		{ 
			// Runs before the postback check, so button clicks are checked as well as plain page
			// views.
			SuperValid();
			if ( ! Page.IsPostBack )
			{
				Page_Show();
				// The dialog returns false on Cancel, which stops the delete postback.
				btn_Delete.Attributes.Add("onclick", "return confirm('分站删除后不能恢复，确认删除？');");
			}
		}
		/// <summary>
		/// 超管合法性验证
		/// </summary>
		private void SuperValid()
		{
			// All three session keys must be present, or the session is dropped and the user is
			// sent to log in.
			if ( Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null )
			{
				string username = Session["SuperName"].ToString();
				string userpass = Session["SuperCode"].ToString();
				string userset  = Session["SuperSet"].ToString();
 
				if ( offices.Security_Manage_Valid( username,userpass) )
				{
					// This is a substring match on the stored permission set.
					// Response.Redirect(url) ends the response, so nothing after it runs.
					if ( userset.IndexOf("1102")<0 ) Response.Redirect("Error.aspx?Param=9001");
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

		#region Web 窗体设计器生成的代码
	
		override protected void OnInit(EventArgs e)
		{
			// The handler is attached before base.OnInit, so it is in place before the Load event
			// fires.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		/// 分站列表显示
		/// </summary>
		private void Page_Show()
		{
 
			// The column order matters: WebList_ItemDataBound reads Flag by position, as
			// ItemArray[3].
			string strSql       = "Select Webid,cnName,enName,Flag,SupperName,Orderid,DomainName From [bst_System_SubWeb] Order By Orderid Asc";
			
			DataView DV				    = database.ReaderDataView(strSql);
			PagedDataSource objPds1     = new PagedDataSource();
			objPds1.DataSource          = DV;
			objPds1.AllowPaging         = true;
			// Must stay equal to the 15 hard-coded in WebList_ItemDataBound's row numbering.
			objPds1.PageSize			= 15;

			//当前页数
			int intPageNo               = 1;

			//当前页数表单验证
			if( Request.Params["PageNo"] != null )
			{
				string CurrPageNo		= publics.ReplaceString(Request.Params["PageNo"].ToString());
				if( publics.IsNumeric(CurrPageNo) )
				{
					// A non-numeric or out-of-range PageNo falls back to page 1. For example, 40
					// rows give ceil(40/15) = 3 pages, so PageNo=5 shows page 1.
					if( Convert.ToInt32(CurrPageNo) >= 1 && Convert.ToInt32(CurrPageNo) <= objPds1.PageCount ) 
						intPageNo       = Convert.ToInt32(CurrPageNo);
				}
			}

			// PagedDataSource uses a zero-based page index.
			objPds1.CurrentPageIndex    = intPageNo-1;
			lbl_Page.Text               = "共<font color=#ff0000>" + DV.Count + "</font>条 分<font color=#ff0000>" + objPds1.PageCount + "</font>页 | 当前<font color=#ff0000>" + intPageNo + "</font>页";
			txt_PageNo.Text             = intPageNo.ToString();

			//首页,上一页
			if( !objPds1.IsFirstPage )
			{
				hyl_First.NavigateUrl   = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl    = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo-1);
			}
			else
			{
				hyl_First.ForeColor     = Color.Gray;
				hyl_Prev.ForeColor      = Color.Gray;
			}

			//下一页,尾页
			if( !objPds1.IsLastPage )
			{
				hyl_Next.NavigateUrl    = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl    = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds1.PageCount;
			}
			else
			{
				hyl_Next.ForeColor      = Color.Gray;
				hyl_Last.ForeColor      = Color.Gray;
			}

			grd_WebList.DataSource      = objPds1;
			grd_WebList.DataBind();

			// The view is disposed only after DataBind has enumerated its rows.
			DV.Dispose();
		}

		/// <summary>
		/// WebList 的 ItemDataBound事件处理
		/// </summary>
		protected void WebList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are handled.
			if ( e.Item.ItemIndex >= 0 )
			{
				string Flag         = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
 
				int	  intPageNo	    = 1;
				if( publics.IsNumeric(txt_PageNo.Text.ToString()) ) intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Gives a running number across pages. For example, page 3, item index 4 gives
				// (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((intPageNo-1)*15 + e.Item.ItemIndex + 1);

				// Only the value "1" shows 正常; any other value shows a grey 屏蔽.
				if ( Flag == "1" )
				{
					e.Item.Cells[6].Text = "正常";
				}
				else
				{
					e.Item.Cells[6].Text      = "屏蔽";
					e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray;
				}
			}
		}

		/// <summary>
		/// btn_GoPage 的 Click事件处理
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string id           = publics.ReplaceString(txt_PageNo.Text.ToString());

			// The page number is not checked here. Page_Show's range check on the next request
			// sends bad input to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + id.ToString());
		}

		/// <summary>
		/// btn_Delete 的 Click事件处理
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSql;

			// Only the rows rendered on the current page can be deleted.
			int cnt	            = grd_WebList.Items.Count;
			for ( int i=0;i<cnt;i++ )
			{
				int id			    = System.Convert.ToInt32(grd_WebList.DataKeys[i].ToString() );
				CheckBox chkid	    = (CheckBox)grd_WebList.Items[i].FindControl("chk_Webid");
 
				if ( chkid.Checked )
				{
					// Rows in these nine tables are moved to Subid 0 instead of being deleted.
					database.UpdateData("Update [bst_Campus_Account] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Company_Account] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Person_Account] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Train_Account] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Headhunt_Job] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Headhunt_Order] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Information_Base] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Other_Feedback] Set Subid=0 Where Subid=" + id.ToString());
					database.UpdateData("Update [bst_Other_FriendLink] Set Subid=0 Where Subid=" + id.ToString());
					// Ads, parameters and about text that belong to the sub-site are deleted
					// outright.
					database.UpdateData("Delete [bst_Other_Ads] Where Subid=" + id.ToString());
					database.UpdateData("Delete [bst_System_Parameter] Where Subid=" + id.ToString());
					database.UpdateData("Delete [bst_System_About] Where Subid=" + id.ToString());
  
					strSql             = "Select LogoUrl From [bst_System_Subweb] Where Webid=" + id.ToString();
					SqlDataReader sr   = database.ReaderRows(strSql);
					if ( sr.Read() ) 
					{
						string file    = sr["LogoUrl"].ToString();
						// An empty LogoUrl or a file that is not there is skipped. The path is
						// resolved relative to this page's folder.
						if( file.Length > 0 && System.IO.File.Exists(Server.MapPath("../UploadFiles/Other/CityLogo/"+file))) System.IO.File.Delete(Server.MapPath("../UploadFiles/Other/CityLogo/"+file));
					}
					sr.Close();

					database.UpdateData("Delete [bst_System_Subweb] Where Webid=" + id.ToString());
				}
			}
			// Returns to the same page. If that page is now empty, Page_Show falls back to page 1.
			// For example, 16 rows with the lone row on page 2 deleted leave 1 page, so PageNo=2
			// shows page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
