/*
 * Lists training accounts whose UserLevel is 0, each joined with its service name, fifteen per
 * page, and lets an administrator act on the rows they check. ShowInfo binds a PagedDataSource to
 * grd_TrainList, and TrainList_ItemDataBound fills each row's running number and lesson count as
 * the grid binds. The button handlers walk grd_TrainList.Items and DataKeys by the same index, so
 * they depend on the grid rebuilt on postback. Audit and delete redirect back to the page number
 * held in txt_PageNo, while password and mail pass the checked ids on to other pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices {
	public class Train_Auditing : Page {
		protected Label lbl_Page;
		protected HyperLink hyl_First , hyl_Prev , hyl_Next , hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_Delete , btn_SendMail , btn_Auditing , btn_Password;
		protected DataGrid grd_TrainList;
		Publics PL = new Publics();
		Offices OF = new Offices();
		Systems SL = new Systems();
		Database DL = new Database();
		TrainDB TL = new TrainDB();
		
		/// <summary>
		/// The login check runs on every request. List binding and the delete confirm run only on
		/// first load; postbacks rely on the grid rebuilt from view state, so the DataKeys and
		/// checkboxes still line up with the rows shown.
		/// </summary>
		private void Page_Load(object sender , EventArgs e) {
			CheckLogin();
			if (!Page.IsPostBack) {
				ShowInfo();
				btn_Delete.Attributes.Add("onclick" , "return confirm('确认删除选中的记录？');");
			}
		}
		/// <summary>
		/// All three session values must be present, and the stored name and code must pass
		/// OF.Security_Manage_Valid; otherwise the session is abandoned and the user goes to
		/// Login.aspx. A valid login whose settings string lacks "0505" goes to the error page
		/// instead. Response.Redirect(url) ends the request, so Page_Load never reaches ShowInfo
		/// after a failed check.
		/// </summary>
		private void CheckLogin() {
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) {
				string StrUsername = Session["SuperName"].ToString();
				string StrPassword = Session["SuperCode"].ToString();
				string StrSettings = Session["SuperSet"].ToString();
				if (OF.Security_Manage_Valid(StrUsername,StrPassword)) {
					if (StrSettings.IndexOf("0505") < 0) Response.Redirect("Error.aspx?Param=9001");
				} else {
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			} else {
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		override protected void OnInit(EventArgs e) {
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
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void ShowInfo() {
			// Traid must stay the first column because TrainList_ItemDataBound reads it as
			// ItemArray[0]. The inner join drops any account without a bst_Train_Service row for
			// its level. Newest registrations come first.
			string QueryString = "Select Traid,Username,TrainName,Left(Linkman,6) As Linkman,Phone,RegDate,ServiceName From [bst_Train_Account] As a Inner Join [bst_Train_Service] As s On a.UserLevel=s.Levelid Where a.UserLevel=0 Order By RegDate Desc";
				DataView dv = DL.ReaderDataView(QueryString);
			PagedDataSource objPDS = new PagedDataSource();
				objPDS.DataSource = dv;
				objPDS.AllowPaging = true;
				objPDS.PageSize = 15;
			// PageNo from the query string is used only if it is numeric and between 1 and
			// PageCount; otherwise page 1 is shown. For example, with 40 rows PageCount is 3, so
			// PageNo=2 gives CurrentPageIndex 1 and PageNo=5 falls back to page 1.
			int CurrentPage = 1;
			string StrPageNo;
			if (Request.Params["PageNo"] != null) {
				StrPageNo = PL.ReplaceString(Request.Params["PageNo"].ToString());
				if (PL.IsNumeric(StrPageNo)) {
					if (Convert.ToInt32(StrPageNo) >= 1 && Convert.ToInt32(StrPageNo) <= objPDS.PageCount) {
						CurrentPage = Convert.ToInt32(StrPageNo);
					}
				}
			}
			objPDS.CurrentPageIndex = CurrentPage - 1;
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + objPDS.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurrentPage + "</font>页";
			// This must be set before DataBind, because TrainList_ItemDataBound reads txt_PageNo
			// to number rows. The handlers also read it later to redirect back to the same page.
			txt_PageNo.Text = CurrentPage.ToString();
			// On the first page, First and Prev get no URL and are greyed; the last-page branch
			// below does the same for Next and Last.
			if (!objPDS.IsFirstPage) {
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage-1);
			} else {
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!objPDS.IsLastPage) {
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPDS.PageCount;
			} else {
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			grd_TrainList.DataSource = objPDS;
			grd_TrainList.DataBind();
			// The view is disposed only after DataBind has already enumerated its rows into the
			// grid.
			dv.Dispose();//释放内存
		}

		/// <summary>
		/// ItemIndex is -1 for header and footer items, so only data rows are filled. The row
		/// number is (CurrentPage-1)*15+ItemIndex+1, and the 15 must match PageSize; for example,
		/// page 3, third row (index 2) shows 33. A lesson count of zero is shown as plain text; any
		/// other count links to Train_Lesson_User.aspx for that Traid.
		/// </summary>
		protected void TrainList_ItemDataBound(object sender, DataGridItemEventArgs e) {
			if (e.Item.ItemIndex >= 0) {
				Label lbl_LessonCount = (Label)e.Item.FindControl("lbl_LessonCount");
				string StrTraid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string StrCount;
				int CurrentPage = 1;
				if (PL.IsNumeric(txt_PageNo.Text.ToString())) CurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text = Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);
				string QueryString = "Select Count(*) From [bst_Train_Lesson] Where Traid="+StrTraid.ToString();
				SqlDataReader DataRead = DL.ReaderRow(QueryString);
				if (DataRead != null) {
					StrCount = DataRead.GetValue(0).ToString();
					if (StrCount == "0") lbl_LessonCount.Text = StrCount;
					else lbl_LessonCount.Text = "<a href=Train_Lesson_User.aspx?Traid="+StrTraid+" class=uline>"+StrCount+"</a>";
				}
				DataRead.Close();
			}
		}
		/// <summary>
		/// The typed value is passed on as it stands; ShowInfo falls back to page 1 if it is not a
		/// valid page.
		/// </summary>
		protected void btn_GoPage_Click(object sender, EventArgs e) {
			string StrPageNo = PL.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+StrPageNo.ToString());
		}
		/// <summary>
		/// The defaults (level 1, two months, no lessons) stay in use if the service row for level
		/// 1 cannot be read. TermUnit becomes the DateAdd datepart, so "month" with Terms 2 sets
		/// EndDate two months after now. UserLevel is read again per checked row, and only accounts
		/// still at level 0 are updated, so an account already audited is left unchanged.
		/// </summary>
		protected void btn_Auditing_Click(object sender, EventArgs e) {
			//获取免费培训类型服务信息
			string StrSetting;
			string TermUnit = "month";
			string Setting = "";
			int Levelid = 1;
			int Terms   = 2;
			int LessonNum = 0;
			SqlDataReader DataRead = TL.Train_Service_Read(Levelid.ToString());
			if (DataRead.Read()) {
				Setting = DataRead["Setting"].ToString();
				Terms = Convert.ToInt32(DataRead["Terms"].ToString());
				TermUnit = DataRead["TermUnit"].ToString();
				LessonNum = Convert.ToInt32(DataRead["LessonNum"].ToString());
			}DataRead.Close();
			for (int i=0 ; i<grd_TrainList.Items.Count ; i++) {
				int Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk_Traid.Checked) {
					StrSetting = "Select UserLevel From [bst_Train_Account] Where Traid="+Traid;
					DataRead = DL.ReaderRow(StrSetting);
					if (DataRead != null && DataRead["UserLevel"].ToString() == "0") {
						StrSetting = "Update [bst_Train_Account] Set UserLevel="+Levelid+",UserSetting='"+Setting+"',BeginDate=Getdate(),EndDate=DateAdd("+TermUnit+","+Terms+",Getdate()),LessonNum="+LessonNum+" Where Traid="+Traid;
						DL.UpdateData(StrSetting);
					}if (DataRead != null) DataRead.Close();
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// The checked ids are collected with a leading comma that is then cut off; checking 7 and
		/// 12 gives ",7,12" and then "7,12". With nothing checked, an alert script is written and
		/// no redirect happens. Because PrevUrl is not encoded, "&amp;Param=" becomes a separate
		/// parameter of Train_Password.aspx, and PrevUrl keeps its own "?PageNo=".
		/// </summary>
		protected void btn_Password_Click(object sender, EventArgs e) {
			string StrRequestStr = "";
			for (int i=0 ; i<grd_TrainList.Items.Count ; i++) {
				int aid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk_Traid.Checked) StrRequestStr = StrRequestStr+","+aid.ToString();
			}
			if (StrRequestStr.Length > 0) StrRequestStr = StrRequestStr.Substring(1);
			else {
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Train_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+StrRequestStr);
		}
		/// <summary>
		/// Works like the password button, but the ids go to Train_SendMail.aspx.
		/// </summary>
		protected void btn_SendMail_Click(object sender, EventArgs e) {
			string StrRequestStr = "";
			for (int i=0 ; i<grd_TrainList.Items.Count ; i++) {
				int aid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk_Traid.Checked) StrRequestStr = StrRequestStr+","+aid.ToString();
			}
			if (StrRequestStr.Length > 0) StrRequestStr = StrRequestStr.Substring(1);
			else {
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+StrRequestStr);
		}
		/// <summary>
		/// The client-side confirm added in Page_Load runs before this postback. Each checked id is
		/// then passed to OF.Offices_Train_Delete one at a time.
		/// </summary>
		protected void btn_Delete_Click(object sender, EventArgs e) {
			for (int i=0 ; i<grd_TrainList.Items.Count ; i++) {
				int aid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk.Checked) OF.Offices_Train_Delete(aid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
