/*
 * Shows the bst_Campus_Student rows of one Camid, limited to accounts under the session Subid, in
 * a grid of 15 rows per page. It lets the user set Flag or Commend to 1 or 0 on the checked rows,
 * or delete them. Page_Load sends the user to Login.aspx unless System_Valid passes, and binds the
 * grid only on the first request. Each button handler walks the checked rows by their DataKeys,
 * writes to the database, then redirects to this page with Camid and PageNo, so the list is
 * re-queried by a fresh GET. StudentList_Bind must set txt_PageNo before DataBind, because
 * StudentList_ItemDataBound reads it to number the rows.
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
	public class Campus_Student_User : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Commend;
		protected System.Web.UI.WebControls.Button btn_NoCommend;
		protected System.Web.UI.WebControls.DataGrid grd_StudentList;

		/// <summary>
		/// Copied from the session in Page_Load and concatenated into the query in
		/// StudentList_Bind, so the list only holds accounts of this Subid.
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
				// Response.Redirect(url) ends the response by default, so the ToString call below
				// is not reached when Subid is missing.
				Response.Redirect("Login.aspx");
			}
			this.pub_Subid=Session["Subid"].ToString();
			
			//验证用户合法性
			System_Valid();
			// Binding runs only on the first request. On postback, the handlers work on the grid
			// rows and checkboxes as posted back, not on a new query.
			if(!Page.IsPostBack)
			{
				StudentList_Bind();
				// A false return from confirm cancels the postback, so the handler does not run.
				// Only these three buttons prompt; btn_Flag and btn_Commend post back at once.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#endregion

		#region 函数_验证用户合法性
		/// <summary>
		/// Both session values must be present and accepted as a pair by System_Subweb_Valid.
		/// Otherwise the user is redirected to Login.aspx.
		/// </summary>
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
			// Page_Load runs only because it is wired to Load here, before base.OnInit.
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion
		
		#region 函数_学生信息_绑定/商业数据视图
		private void StudentList_Bind()
		{
			string strSQL, _subid=pub_Subid, _camid="0";
			// Camid stays "0" when the parameter is absent or IsNumeric rejects it. That value
			// then goes into the query and every paging link.
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}

			// StudentList_ItemDataBound reads these columns by position: 5 Sex, 6 Degree, 9 Flag,
			// 10 Commend. Reordering the select list breaks those reads. Specialty is cut to its
			// first 12 characters.
			strSQL="Select s.Mid,s.Camid,s.Username,a.SchoolName,s.RealName,s.Sex,s.Degree,s.Graduate,Left(s.Specialty,12) As Specialty,s.Flag,s.Commend,s.UpdateDate";
			strSQL=strSQL +" From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid";
			strSQL=strSQL +" Where s.Camid="+_camid+" And a.Subid="+_subid;
			strSQL=strSQL +" Order By s.UpdateDate Desc";
			
			DataView myDataView;
			myDataView=_comDB.ReaderDataView(strSQL);
			PagedDataSource objPage=new PagedDataSource();
			objPage.DataSource=myDataView;
			objPage.AllowPaging=true;
			// This 15 must equal the 15 used for row numbering in StudentList_ItemDataBound.
			objPage.PageSize=15;

			int _pageno=1;
			//如果请求页不为空且是整数类型(下一页、尾页)
			String PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				PageNo=_comPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// A page number outside 1..PageCount is ignored and page 1 is shown. For example,
				// 40 rows give PageCount 3, so PageNo=5 falls back to 1.
				if(_comPublic.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=objPage.PageCount)
					_pageno=Convert.ToInt32(PageNo);
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			objPage.CurrentPageIndex=_pageno-1;
			lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count+"</font>条 分<font color=#ff0000>"+objPage.PageCount+"</font>页 | 当前<font color=#ff0000>"+_pageno+"</font>页";
			// Set before DataBind so StudentList_ItemDataBound sees the current page. The action
			// handlers also reuse it in their redirect.
			txt_PageNo.Text=_pageno.ToString();

			//非第一页时显示首页和上一页的链接
			if(!objPage.IsFirstPage)
			{
				// Camid is carried in every link so that paging stays on the same list.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+Convert.ToString(_pageno-1);
			}
			else
			{
				// On the first page these links get no NavigateUrl; they are only greyed.
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			//非最一页时显示下一页和尾页的链接
			if(!objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+Convert.ToString(_pageno+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+objPage.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			grd_StudentList.DataSource=objPage;
			grd_StudentList.DataBind();
			myDataView.Dispose();
		}
		#endregion
		
		#region 函数_单据明细_绑定
		protected void StudentList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1 and are skipped.
			if(e.Item.ItemIndex >= 0)
			{
				string _sex=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string _degree=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string _flag=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string _commend=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();

				int _pageno=1;
				//如果请求页不为空且是整数类型(下一页、尾页)
				if(_comPublic.IsNumeric(txt_PageNo.Text.ToString()))
					_pageno=Convert.ToInt32(txt_PageNo.Text.ToString());

				// The row number continues across pages: (page-1)*15+index+1. For example, page 3,
				// index 2 gives 33.
				e.Item.Cells[0].Text=Convert.ToString((_pageno-1)*15+e.Item.ItemIndex+1);
				// Cell positions must match the grid's column layout; Person_Sex and
				// System_Degree_Read turn the stored codes into the displayed text.
				e.Item.Cells[3].Text=_comPublic.Person_Sex(_sex);
				e.Item.Cells[4].Text=_comSystem.System_Degree_Read(_degree,"1");
				// Only the string "1" shows a tick. Any other value, empty included, shows a red
				// cross.
				if(_flag=="1")
					e.Item.Cells[7].Text="√";
				else
				{
					e.Item.Cells[7].Text="×";
					e.Item.Cells[7].ForeColor=Color.Red;
				}
				if(_commend=="1")
					e.Item.Cells[8].Text="√";
				else
				{
					e.Item.Cells[8].Text="-";
					e.Item.Cells[8].ForeColor=Color.Gray;
				}
			}
		}
		#endregion

		#region 函数_页转
		/// <summary>
		/// Camid is checked the same way as in StudentList_Bind. A typed page number that is not
		/// numeric or out of range falls back to page 1 there.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string _camid="0";
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}

			string _pageno;
			_pageno=_comPublic.ReplaceString(txt_PageNo.Text.ToString());

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+_pageno.ToString());
		}
		#endregion

		#region 函数_设置审核资格
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string _camid="0";
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}

			int i, _mid;
			CheckBox cb_mid;
			for(i=0;i<grd_StudentList.Items.Count;i++)
			{
				// DataKeys[i] lines up with Items[i], so each checkbox is matched to its row's
				// Mid.
				_mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
				cb_mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
				if(cb_mid.Checked)
					_comDB.UpdateData("Update [bst_Campus_Student] Set Flag=1 Where Mid="+_mid.ToString());
			}
			// Redirecting back with the same Camid and PageNo reloads the updated list on the page
			// the user was on.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region 函数_取消审核资格
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			string _camid="0";
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}
			
			int i, _mid;
			CheckBox cb_mid;
			for(i=0;i<grd_StudentList.Items.Count;i++)
			{
				// The loop matches the one in btn_Flag_Click; only the written value differs.
				_mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
				cb_mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
				if(cb_mid.Checked)
					_comDB.UpdateData("Update [bst_Campus_Student] Set Flag=0 Where Mid="+_mid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region 函数_设置推荐资格
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			string _camid="0";
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}

			int i, _mid;
			CheckBox cb_mid;
			for(i=0;i<grd_StudentList.Items.Count;i++)
			{
				// Only checked rows are updated; unchecked rows keep their Commend value.
				_mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
				cb_mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
				if(cb_mid.Checked)
					_comDB.UpdateData("Update [bst_Campus_Student] Set Commend=1 Where Mid="+_mid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region 函数_取消推荐资格
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			string _camid="0";
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}

			int i, _mid;
			CheckBox cb_mid;
			for(i=0;i<grd_StudentList.Items.Count;i++)
			{
				// The loop matches btn_Commend_Click but writes Commend=0.
				_mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
				cb_mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
				if(cb_mid.Checked)
					_comDB.UpdateData("Update [bst_Campus_Student] Set Commend=0 Where Mid="+_mid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region 函数_删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string _camid="0";
			if(Request.Params["Camid"]!=null && _comPublic.IsNumeric(Request.Params["Camid"].ToString()))
			{
				_camid=_comPublic.ReplaceString(Request.Params["Camid"].ToString());
			}

			SqlDataReader _drow;
			int i, _mid;
			CheckBox cb_mid;
			for(i=0;i<grd_StudentList.Items.Count;i++)
			{
				_mid=Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
				cb_mid=(CheckBox)grd_StudentList.Items[i].FindControl("chk_Mid");
				if(cb_mid.Checked)
				{
					// Each row's Camid is read from the table by Mid, not taken from the query
					// string, and then passed to Campus_Student_Delete.
					_drow=_comDB.ReaderRow("Select Camid From [bst_Campus_Student] Where Mid="+_mid.ToString());
					if(_drow!=null)
					{
						_comCampusDB.Campus_Student_Delete(_drow["Camid"].ToString(),_mid.ToString());
						// The reader is closed only when ReaderRow returned one; rows with no
						// reader are skipped.
						_drow.Close();
					}
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Camid="+_camid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
