/*
 * Shows bst_Campus_ServiceApply rows joined to their account and service, limited to accounts
 * under the session Subid, in pages of 15 rows, and deletes the checked rows. The session check
 * and the bind-once-then-redirect-after-action flow match the student list page. Rows are not
 * filtered by Camid, so paging URLs carry only PageNo. CampusList_Bind writes txt_PageNo before
 * DataBind, because CampusList_ItemDataBound and the delete redirect read it.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.UI;
	using DranoVio.Components;

	/// <summary>
	/// 基于服务的代码隐藏类。
	/// </summary>
	public class Campus_Up : System.Web.UI.Page
	{
		#region 成员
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
		protected System.Web.UI.WebControls.DataGrid grd_CampusList;

		/// <summary>
		/// Copied from the session in Page_Load and concatenated into the query to limit rows to
		/// this Subid's accounts.
		/// </summary>
		public string pub_Subid;

		private DranoVio.Components.Publics _comPublic   = new Publics();
		private DranoVio.Components.Offices _comOffices  = new Offices();
		private DranoVio.Components.Systems _comSystem   = new Systems();
		private DranoVio.Components.Database _comDB      = new Database();
		private DranoVio.Components.CampusDB _comCampusDB= new CampusDB();
		#endregion

		#region 窗口_加载
		private void Page_Load(object sender, System.EventArgs E)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("Login.aspx");
			}
			this.pub_Subid=Session["Subid"].ToString();
			
			//验证用户合法性
			System_Valid();
			if(!Page.IsPostBack)
			{
				CampusList_Bind();
				// Only delete asks for confirmation; a false return cancels the postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#endregion

		#region 函数_验证用户合法性
		private void System_Valid()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string _subname=Session["SuperName"].ToString();
				string _subid=Session["Subid"].ToString();
				
				if(!_comOffices.System_Subweb_Valid(_subname,_subid))
					Response.Redirect("Login.aspx");
			}
			else
			{
				Response.Redirect("Login.aspx");
			}

		}
		#endregion

		#region 代码
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion
		
		#region 函数_升级申请_绑定/商业数据视图
		private void CampusList_Bind()
		{
			string strSQL, _subid=pub_Subid;

			// CampusList_ItemDataBound reads UpFlag by position 4, so this select order must be
			// kept.
			strSQL="Select l.Mid,l.Camid,l.Username,l.Levelid,l.UpFlag,l.ApplyDate,a.SchoolName,a.Linkman,a.Phone,s.ServiceName"; 
			strSQL=strSQL +" From [bst_Campus_ServiceApply] As l Inner Join [bst_Campus_Account] As a On l.Camid=a.Camid";
			strSQL=strSQL +" Inner Join [bst_Campus_Service] As s On l.Levelid=s.Levelid";
			// The Subid filter applies through the account join, so an application whose Camid has
			// no bst_Campus_Account row never appears.
			strSQL=strSQL +" Where a.Subid="+_subid;
			strSQL=strSQL +" Order By ApplyDate Desc";
			
			DataView myDataView;
			myDataView=_comDB.ReaderDataView(strSQL);
			PagedDataSource objPage=new PagedDataSource();
			objPage.DataSource=myDataView;
			objPage.AllowPaging=true;
			// Must equal the 15 in the row numbering of CampusList_ItemDataBound.
			objPage.PageSize=15;

			int _pageno=1;
			//如果请求页不为空且是整数类型(下一页、尾页)
			String PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				PageNo=_comPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// Values outside 1..PageCount leave page 1. For example, 16 rows give PageCount 2,
				// so PageNo=3 shows page 1.
				if(_comPublic.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=objPage.PageCount)
					_pageno=Convert.ToInt32(PageNo);
			}
			objPage.CurrentPageIndex=_pageno-1;
			lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count+"</font>条 分<font color=#ff0000>"+objPage.PageCount+"</font>页 | 当前<font color=#ff0000>"+_pageno+"</font>页";
			// Written before DataBind so the item handler numbers rows for the current page.
			txt_PageNo.Text=_pageno.ToString();

			//非第一页时显示首页和上一页的链接
			if(!objPage.IsFirstPage)
			{
				// Only PageNo goes into these links because this list has no Camid filter.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_pageno-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			//非最一页时显示下一页和尾页的链接
			if(!objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_pageno+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPage.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			grd_CampusList.DataSource=objPage;
			grd_CampusList.DataBind();
			myDataView.Dispose();
		}
		#endregion
		
		#region 函数_单据明细_绑定
		protected void CampusList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			//如果不是表头或表尾时
			if(e.Item.ItemIndex >= 0)
			{
				// Column 4 of the select list is UpFlag.
				string _upflag=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				int _pageno=1;
				//如果请求页不为空且是整数类型(下一页、尾页)
				if(_comPublic.IsNumeric(txt_PageNo.Text.ToString()))
					_pageno=Convert.ToInt32(txt_PageNo.Text.ToString());

				// For example, page 2, index 0 gives 16.
				e.Item.Cells[0].Text=Convert.ToString((_pageno-1)*15+e.Item.ItemIndex+1);
				// Only "1" shows a tick. Anything else shows a red cross in cell 6.
				if(_upflag=="1")
					e.Item.Cells[6].Text="√";
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
			}
		}
		#endregion

		#region 函数_页转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string _pageno;
			_pageno=_comPublic.ReplaceString(txt_PageNo.Text.ToString());

			// A non-numeric or out-of-range value is reset to page 1 by CampusList_Bind.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+_pageno.ToString());
		}
		#endregion

		#region 函数_删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			int i, _mid;
			CheckBox cb_mid;
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				// DataKeys[i] lines up with Items[i], giving each checked row's Mid.
				_mid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				cb_mid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Mid");
				if(cb_mid.Checked)
				{
					// Each checked application is deleted directly by Mid, unlike the student
					// page, which goes through CampusDB.
					_comDB.UpdateData("Delete [bst_Campus_ServiceApply] Where Mid="+_mid.ToString());
				}
			}
			// Redirects back to the same page number so the reduced list is re-queried.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
