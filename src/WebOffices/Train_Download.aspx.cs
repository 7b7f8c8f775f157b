/*
 * Lists the download records that OF.Offices_Train_Download returns for key "0", fifteen per page,
 * and lets an administrator set or clear Flag and Commend on checked rows, or delete them.
 * ShowInfo pages the view into grd_DownloadList, and DownloadList_ItemDataBound numbers each row
 * and turns the Flag and Commend columns into marks. Each handler pairs DataKeys[i] with the
 * chk_Mid checkbox in Items[i], acts on each checked row, then redirects to the page number kept
 * in txt_PageNo. Access needs "0509" in the session settings string.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices {
	public class Train_Download : Page {
		protected Label lbl_Page;
		protected HyperLink hyl_First , hyl_Prev , hyl_Next , hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_Delete , btn_Flag , btn_NoFlag , btn_Commend , btn_NoCommend;
		protected DataGrid grd_DownloadList;
		Publics PL = new Publics();
		Offices OF = new Offices();
		Systems SL = new Systems();
		Database DL = new Database();
		TrainDB TL = new TrainDB();
		
		/// <summary>
		/// The confirm prompts are added on first load only. WebControl attributes are kept in view
		/// state, so they still apply after postbacks. Setting Flag or Commend asks for no
		/// confirmation.
		/// </summary>
		private void Page_Load(object sender , EventArgs e) {
			CheckLogin();
			if (!Page.IsPostBack) {
				ShowInfo();
				btn_NoFlag.Attributes.Add("onclick" , "return confirm('确认取消选中记录的审核资格？');");
				btn_NoCommend.Attributes.Add("onclick" , "return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick" , "return confirm('确认删除选中的记录？');");
			}
		}
		/// <summary>
		/// Same check as the other admin pages, except the settings string must contain "0509".
		/// </summary>
		private void CheckLogin() {
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) {
				string StrUsername = Session["SuperName"].ToString();
				string StrPassword = Session["SuperCode"].ToString();
				string StrSettings = Session["SuperSet"].ToString();
				if (OF.Security_Manage_Valid(StrUsername,StrPassword)) {
					if (StrSettings.IndexOf("0509") < 0) Response.Redirect("Error.aspx?Param=9001");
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
			string SearchKey = "0";
			// The column order of this view matters: ItemDataBound reads Flag at ItemArray[5] and
			// Commend at ItemArray[6].
			DataView dv = OF.Offices_Train_Download(SearchKey);
			PagedDataSource objPDS = new PagedDataSource();
				objPDS.DataSource = dv;
				objPDS.AllowPaging = true;
				objPDS.PageSize = 15;
			int CurrentPage = 1;
			string StrPageNo;
			if (Request.Params["PageNo"] != null) {
				StrPageNo = PL.ReplaceString(Request.Params["PageNo"].ToString());
				if (PL.IsNumeric(StrPageNo)) {
					// A page number outside 1..PageCount, or one that is not numeric, leaves
					// CurrentPage at 1.
					if (Convert.ToInt32(StrPageNo) >= 1 && Convert.ToInt32(StrPageNo) <= objPDS.PageCount) {
						CurrentPage = Convert.ToInt32(StrPageNo);
					}
				}
			}
			objPDS.CurrentPageIndex = CurrentPage - 1;
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + objPDS.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurrentPage + "</font>页";
			txt_PageNo.Text = CurrentPage.ToString();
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
			grd_DownloadList.DataSource = objPDS;
			grd_DownloadList.DataBind();
			dv.Dispose();//释放内存
		}

		/// <summary>
		/// Rows are numbered as (page-1)*15+index+1, matching PageSize 15. Cells 3 and 4 must be
		/// the Flag and Commend columns of the grid: a value of "1" shows a tick, otherwise Flag
		/// shows a red cross and Commend a grey dash.
		/// </summary>
		protected void DownloadList_ItemDataBound(object sender, DataGridItemEventArgs e) {
			if (e.Item.ItemIndex >= 0) {
				string StrFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string StrCommend = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				int CurrentPage = 1;
				if (PL.IsNumeric(txt_PageNo.Text.ToString())) CurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text = Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);
				if (StrFlag == "1") e.Item.Cells[3].Text = "√";
				else {
					e.Item.Cells[3].Text = "×";
					e.Item.Cells[3].ForeColor = Color.Red;
				}
				if (StrCommend == "1") e.Item.Cells[4].Text = "√";
				else {
					e.Item.Cells[4].Text = "-";
					e.Item.Cells[4].ForeColor = Color.Gray;
				}
			}
		}
		protected void btn_GoPage_Click(object sender, EventArgs e) {
			string StrPageNo = PL.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+StrPageNo.ToString());
		}

		/// <summary>
		/// Runs one UPDATE per checked row; the three handlers below differ only in the column and
		/// value they set.
		/// </summary>
		protected void btn_Flag_Click(object sender, EventArgs e) {
			for (int i=0 ; i<grd_DownloadList.Items.Count ; i++) {
				int Mid = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
				if (chk.Checked) DL.UpdateData("Update [bst_Train_Download] Set Flag=1 Where Mid="+Mid);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		protected void btn_NoFlag_Click(object sender, EventArgs e) {
			for (int i=0 ; i<grd_DownloadList.Items.Count ; i++) {
				int Mid = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
				if (chk.Checked) DL.UpdateData("Update [bst_Train_Download] Set Flag=0 Where Mid="+Mid);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		protected void btn_Commend_Click(object sender, EventArgs e) {
			for (int i=0 ; i<grd_DownloadList.Items.Count ; i++) {
				int Mid = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
				if (chk.Checked) DL.UpdateData("Update [bst_Train_Download] Set Commend=1 Where Mid="+Mid);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		protected void btn_NoCommend_Click(object sender, EventArgs e) {
			for (int i=0 ; i<grd_DownloadList.Items.Count ; i++) {
				int Mid = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
				if (chk.Checked) DL.UpdateData("Update [bst_Train_Download] Set Commend=0 Where Mid="+Mid);
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// For each checked Mid, the record's Traid is read and passed with Mid to
		/// TL.Train_Download_Delete. The reader is used directly, without Read, as ReaderRow
		/// results are throughout these pages. A null reader skips that row.
		/// </summary>
		protected void btn_Delete_Click(object sender, EventArgs e) {
			for (int i=0 ; i<grd_DownloadList.Items.Count ; i++) {
				int Mid = Convert.ToInt32(grd_DownloadList.DataKeys[i].ToString());
				CheckBox chk = (CheckBox)grd_DownloadList.Items[i].FindControl("chk_Mid");
				if (chk.Checked) {
					SqlDataReader DataRead = DL.ReaderRow("Select Traid,Username From [bst_Train_Download] Where Mid="+Mid);
					if (DataRead != null) {
						TL.Train_Download_Delete(DataRead["Traid"].ToString(),Mid.ToString());
						DataRead.Close();
					}
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
