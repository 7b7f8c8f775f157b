/*
 * Lists service applications, newest ApplyDate first, 15 per page, joined with each account's
 * name, contact and phone and with the service name. Row binding numbers the rows and shows UpFlag
 * as a tick or a red cross. Delete removes the checked applications by Mid and returns to the same
 * page. The paging links carry only PageNo, since this list has no filters. Access needs "0506" in
 * the session's permission string.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Service_Apply 的摘要说明。
	/// </summary>
	public class Train_Service_Apply : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataGrid grd_TrainList;
	
		private Publics _cls_Publics = new Publics();
		private Offices _cls_Offices = new Offices();
		private Systems _cls_Systems = new Systems();
		private Database _cls_Database = new Database();
		private TrainDB _cls_TrainDB = new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			Security_Manage();
			if (!Page.IsPostBack)
			{
				// Binding happens only on the first request; postbacks rely on view state for the
				// checkboxes and DataKeys.
				TrainList_Bind();

				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		private void Security_Manage()
		{
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				String _SuperName = Session["SuperName"].ToString();
				String _SuperCode = Session["SuperCode"].ToString();
				String _SuperSet  = Session["SuperSet"].ToString();
				if (_cls_Offices.Security_Manage_Valid(_SuperName,_SuperCode))
				{
					if (_SuperSet.IndexOf("0506")<0)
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

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的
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

		private void TrainList_Bind()
		{
			// Both joins are inner joins, so an application without a matching account or service
			// row does not appear.
			String _Query = "Select l.Mid,l.Traid,l.Username,l.Levelid,l.UpFlag,l.ApplyDate" + 
				",a.TrainName,a.Linkman,a.Phone,s.ServiceName" +
				" From [bst_Train_ServiceApply] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Inner Join [bst_Train_Service] As s On l.Levelid=s.Levelid Order By ApplyDate Desc";
			
			DataView _DataView = _cls_Database.ReaderDataView(_Query);
			PagedDataSource _Paged = new PagedDataSource();
			_Paged.DataSource = _DataView;
			_Paged.AllowPaging = true;
			_Paged.PageSize    = 15;

			// 设置每页显示的记录数
			int _IntPageNo = 1;	
			// As on the search result page, an out-of-range or non-numeric PageNo falls back to
			// page 1.
			if (Request.Params["PageNo"]!=null)
			{
				String _StrPageNo = _cls_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (_cls_Publics.IsNumeric(_StrPageNo))
					if (Convert.ToInt32(_StrPageNo)>=1 && Convert.ToInt32(_StrPageNo)<=_Paged.PageCount)
						_IntPageNo = Convert.ToInt32(_StrPageNo);
			}
			_Paged.CurrentPageIndex = _IntPageNo-1;

			lbl_Page.Text = "共<font color=#ff0000>" + _DataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + _Paged.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + _IntPageNo + "</font>页";
			// Row numbering in TrainList_ItemDataBound reads this value, so it is set before
			// DataBind.
			txt_PageNo.Text = _IntPageNo.ToString();

			if (!_Paged.IsFirstPage)
			{
				// First and Prev get URLs only when this is not the first page; otherwise they are
				// greyed with no target.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(_IntPageNo-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor  = Color.Gray;
			}

			if (!_Paged.IsLastPage)
			{
				hyl_Next.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(_IntPageNo+1);
				hyl_Last.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + _Paged.PageCount;
			}
			else
			{
				hyl_Next.ForeColor  = Color.Gray;
				hyl_Last.ForeColor  = Color.Gray;
			}

			grd_TrainList.DataSource = _Paged;
			grd_TrainList.DataBind();
			_DataView.Dispose();
		}

		protected void TrainList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex >= 0)
			{
				// Index 4 is UpFlag because of the column order in the SELECT (Mid, Traid,
				// Username, Levelid, UpFlag). Reordering that list changes what is read here.
				String _UpFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				// 绘制行顺序记数
				int _IntPageNo = 1;
				if (_cls_Publics.IsNumeric(txt_PageNo.Text.ToString()))
					_IntPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Uses the same 15 as PageSize. For example, page 3 and item index 0 give 31.
				e.Item.Cells[0].Text = Convert.ToString((_IntPageNo-1)*15+e.Item.ItemIndex+1);
	
				// Only "1" shows a tick. Any other value, including empty, shows a red cross in
				// the seventh cell.
				if (_UpFlag=="1")
					e.Item.Cells[6].Text = "√";
				else
				{
					e.Item.Cells[6].Text = "×";
					e.Item.Cells[6].ForeColor = Color.Red;
				}
			}
		}

		
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			String _StrPageNo = _cls_Publics.ReplaceString(txt_PageNo.Text.ToString());
			
			// No range check is done here; the bind on the redirected request falls back to page
			// 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + _StrPageNo.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			String _Query;
			
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				// DataKeys gives each row's Mid, and the matching checkbox is chk_Mid.
				int _Mid        = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox _Check = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Mid");

				if (_Check.Checked)
				{
					// Each checked application is deleted with its own statement, and only rows on
					// the current page are seen.
					_Query = "Delete [bst_Train_ServiceApply] Where Mid=" + _Mid.ToString();
					_cls_Database.UpdateData(_Query);
				}
			}

			// Returns to the same page number. If that page no longer exists after deletion, the
			// bind shows page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
