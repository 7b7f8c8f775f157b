/*
 * Lists training accounts that match the Property, WorkPlace, RegDate and Key query-string
 * filters, 15 per page, with paging links that keep those filters. Each grid row gets a running
 * number and a lesson count that links to that account's lessons. Buttons act on the checked rows
 * of the current page: auditing raises level-0 accounts to service level 1, delete removes
 * accounts, and the password and mail buttons pass the checked ids as a comma list to
 * Train_Password.aspx or Train_SendMail.aspx. Security_Manage runs on every request, so no button
 * handler runs unless the permission check passes.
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
	/// Train_Search_Result 的摘要说明。
	/// </summary>
	public class Train_Search_Result : System.Web.UI.Page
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
		/// <summary>
		/// Each row holds a chk_Traid checkbox and a lbl_LessonCount label, found by FindControl,
		/// and DataKeys gives each row's id, which is parsed as an int.
		/// </summary>
		protected System.Web.UI.WebControls.DataGrid grd_TrainList;
	
		private Publics _cls_Publics = new Publics();
		private Offices _cls_Offices = new Offices();
		private Systems _cls_Systems = new Systems();
		private Database _cls_Database = new Database();
		/// <summary>
		/// Used only by the audit handler, to read the settings of service level 1.
		/// </summary>
		private TrainDB _cls_TrainDB = new TrainDB();

		/// <summary>
		/// The check runs before the IsPostBack test, so postbacks are checked too. The grid is
		/// bound only on the first request, so postbacks take their rows and DataKeys from view
		/// state.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			Security_Manage();
			if (!Page.IsPostBack)
			{
				TrainList_Bind();

				// If the browser confirm dialog returns false, the delete postback is cancelled.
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
					if (_SuperSet.IndexOf("0504")<0)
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

		/// <summary>
		/// Each numeric filter keeps its default "0" unless the request value passes IsNumeric, and
		/// Key takes any text. _Sort stays "0", because nothing assigns it.
		/// </summary>
		private void TrainList_Bind()
		{
			String _Property = "0";
			String _WorkPlace= "0";
			String _RegDate  = "0";
			String _Key      = "";
			String _Sort      = "0";

			
			if (Request.Params["Property"]!=null)
				if (_cls_Publics.IsNumeric(Request.Params["Property"].ToString()))
					_Property=_cls_Publics.ReplaceString(Request.Params["Property"].ToString());

			if (Request.Params["WorkPlace"]!=null)
				if (_cls_Publics.IsNumeric(Request.Params["WorkPlace"].ToString()))
					_WorkPlace=_cls_Publics.ReplaceString(Request.Params["WorkPlace"].ToString());

			if (Request.Params["RegDate"]!=null)
				if (_cls_Publics.IsNumeric(Request.Params["RegDate"].ToString()))
					_RegDate=_cls_Publics.ReplaceString(Request.Params["RegDate"].ToString());

			if (Request.Params["Key"]!=null)
				_Key=_cls_Publics.ReplaceString(Request.Params["Key"].ToString());
			

			DataView _DataView = _cls_Offices.Offices_Train_Search(_Property,_WorkPlace,_RegDate,_Key,_Sort);
			PagedDataSource _Paged = new PagedDataSource();
			_Paged.DataSource = _DataView;
			_Paged.AllowPaging = true;
			// The row numbering in TrainList_ItemDataBound also multiplies by 15, so both values
			// must change together.
			_Paged.PageSize    = 15;

			// 设置每页显示的记录数
			int _IntPageNo = 1;	
			// An out-of-range or non-numeric PageNo falls back to page 1. For example, 40 rows
			// give PageCount 3: PageNo=3 selects index 2, while PageNo=0 or PageNo=7 shows page 1.
			if (Request.Params["PageNo"]!=null)
			{
				String _StrPageNo = _cls_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (_cls_Publics.IsNumeric(_StrPageNo))
					if (Convert.ToInt32(_StrPageNo)>=1 && Convert.ToInt32(_StrPageNo)<=_Paged.PageCount)
						_IntPageNo = Convert.ToInt32(_StrPageNo);
			}
			_Paged.CurrentPageIndex = _IntPageNo-1;

			// The label shows the total rows, the page count and the current page, with each
			// number in red.
			lbl_Page.Text = "共<font color=#ff0000>" + _DataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + _Paged.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + _IntPageNo + "</font>页";
			// This is set before DataBind because TrainList_ItemDataBound reads it to number rows,
			// and the button handlers reuse it as the page to return to.
			txt_PageNo.Text = _IntPageNo.ToString();

			// On the first page the First and Prev links get no URL and are only greyed. Key is
			// URL-encoded, while the numeric filters are inserted as they are.
			if (!_Paged.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + Convert.ToString(_IntPageNo-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor  = Color.Gray;
			}

			if (!_Paged.IsLastPage)
			{
				hyl_Next.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + Convert.ToString(_IntPageNo+1);
				hyl_Last.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?Property=" + _Property + "&WorkPlace=" + _WorkPlace + "&RegDate=" + _RegDate + "&Key=" + Server.UrlEncode(_Key) + "&PageNo=" + _Paged.PageCount;
			}
			else
			{
				hyl_Next.ForeColor  = Color.Gray;
				hyl_Last.ForeColor  = Color.Gray;
			}

			// Binding the paged source makes only the current page's rows into grid items, so the
			// button loops see only those rows.
			grd_TrainList.DataSource = _Paged;
			grd_TrainList.DataBind();
			_DataView.Dispose();
		}

		protected void TrainList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are handled.
			if (e.Item.ItemIndex >= 0)
			{
				Label _Lessons = (Label)e.Item.FindControl("lbl_LessonCount");
				// The first column of the bound row is used as the account id.
				String _StrTraid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				
				// 绘制行顺序记数
				int _IntPageNo = 1;
				if (_cls_Publics.IsNumeric(txt_PageNo.Text.ToString()))
					_IntPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				// For example, page 2 and item index 4 give (2-1)*15+4+1 = 20.
				e.Item.Cells[0].Text = Convert.ToString((_IntPageNo-1)*15+e.Item.ItemIndex+1);
	
				// 绘制培训班链接
				String _Query    = "Select Count(*) From [bst_Train_Lesson] Where Traid=" + _StrTraid.ToString();
				SqlDataReader _Reader = _cls_Database.ReaderRow(_Query);
				if (_Reader!=null)
				{
					String _Count    = _Reader.GetValue(0).ToString();
					// A count of zero is shown as plain text. Any other count becomes a link to
					// Train_Lesson_User.aspx for this Traid.
					if (_Count=="0")
						_Lessons.Text = _Count;
					else
						_Lessons.Text = "<a href=Train_Lesson_User.aspx?Traid=" + _StrTraid + " class=uline>" + _Count + "</a>";
				}
				_Reader.Close();
			}
		}

		
		/// <summary>
		/// The Property, WorkPlace, RegDate and Key filters of the current request go into the
		/// redirect with PageNo, so the search is kept on this jump.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			String _StrPageNo = _cls_Publics.ReplaceString(txt_PageNo.Text.ToString());
			
			// The page number is not range-checked here; TrainList_Bind on the next request falls
			// back to page 1 when it is out of range.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + Server.UrlEncode(Request.Params["Property"]) + "&WorkPlace=" + Server.UrlEncode(Request.Params["WorkPlace"]) + "&RegDate=" + Server.UrlEncode(Request.Params["RegDate"]) + "&Key=" + Server.UrlEncode(Request.Params["Key"]) + "&PageNo=" + _StrPageNo.ToString());
		}


		/// <summary>
		/// Service level 1 is read first. If it has no row, the defaults apply: unit month, 2
		/// terms, empty setting and 0 lessons.
		/// </summary>
		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			String _Query;
			String _Unit       = "month";
			String _Setting    = "";
			int    _Service    = 1;
			int    _Terms      = 2;
			int    _IntLessons = 0;
			SqlDataReader _Reader = _cls_TrainDB.Train_Service_Read(_Service.ToString());
			if (_Reader.Read())
			{
				_Setting    = _Reader["Setting"].ToString();
				_Terms      = Convert.ToInt32(_Reader["Terms"].ToString());
				_Unit       = _Reader["TermUnit"].ToString();
				_IntLessons = Convert.ToInt32(_Reader["LessonNum"].ToString());
			}
			_Reader.Close();
			
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int _Traid   = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox _Check = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (_Check.Checked)
				{
					_Query = "Select UserLevel From [bst_Train_Account] Where Traid=" + _Traid.ToString();
					_Reader = _cls_Database.ReaderRow(_Query);
					if (_Reader!=null)
					{
						// Only accounts still at UserLevel "0" are updated, so auditing an already
						// raised account leaves its dates alone.
						if (_Reader["UserLevel"].ToString()=="0")
						{
							// EndDate is DateAdd(unit, terms, now). For example, month and 2 give
							// an end date two months after BeginDate.
							_Query = "Update [bst_Train_Account] Set UserLevel=" + _Service.ToString() + 
								",UserSetting='" + _Setting + 
								"',BeginDate=Getdate(),EndDate=DateAdd(" + _Unit + "," +
								_Terms.ToString() + ",Getdate()),LessonNum=" + 
								_IntLessons.ToString() + " Where Traid=" + _Traid.ToString();
							_cls_Database.UpdateData(_Query);
						}
						_Reader.Close();
					}
				}
			}

			// Returns to the same filters and page, so the grid is rebuilt with the new levels.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + Server.UrlEncode(Request.Params["Property"]) + "&WorkPlace=" + Server.UrlEncode(Request.Params["WorkPlace"]) + "&RegDate=" + Server.UrlEncode(Request.Params["RegDate"]) + "&Key=" + Server.UrlEncode(Request.Params["Key"]) + "&PageNo=" + txt_PageNo.Text.ToString());
		}

		
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			String _Param = "";
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int _Traid      = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox _Check = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				
				if (_Check.Checked)
					_Param = _Param + "," + _Traid.ToString();
			}
			if (_Param.Length>0)
				_Param = _Param.Substring(1);
			else
			{
				// With nothing checked, the script alerts and goes back, and return skips the
				// redirect.
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			// PrevUrl is not encoded, so its "?PageNo=n" stays inside the PrevUrl value, while
			// "&Param" becomes a separate parameter of the target page. The return URL keeps only
			// the page number, not the filters.
			Response.Redirect("Train_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + _Param);
		}

		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			String _Param = "";
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int _Traid      = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox _Check = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");

				if (_Check.Checked)
					_Param = _Param + "," + _Traid.ToString();
			}
			if (_Param.Length>0)
				_Param = _Param.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			// Train_SendMail.aspx reads Param to list these accounts and goes back to PrevUrl
			// after sending.
			Response.Redirect("Train_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + _Param);
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int _Traid      = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox _Check = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");

				if (_Check.Checked)
					_cls_Offices.Offices_Train_Delete(_Traid.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Property=" + Server.UrlEncode(Request.Params["Property"]) + "&WorkPlace=" + Server.UrlEncode(Request.Params["WorkPlace"]) + "&RegDate=" + Server.UrlEncode(Request.Params["RegDate"]) + "&Key=" + Server.UrlEncode(Request.Params["Key"]) + "&PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
