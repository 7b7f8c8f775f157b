/*
 * Edits one download record identified by Mid, Traid and Username from the query string, with ids
 * that are missing or not numeric falling back to "0". On first load ShowInfo fills title, content
 * and filename from TL.Train_Download_Read. On submit btn_Submit_Click sends the edited fields
 * with the same keys to TL.Train_Download_Update. A result of "1" shows an alert and moves the
 * browser to PrevUrl, but only when IsLocalUrl accepts it; otherwise it goes to this page's own
 * path. Access needs "0509" in the session settings string.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices {
	public class Train_Download_Update : Page {
		protected TextBox txt_Title;
		protected RequiredFieldValidator rfv_Title;
		protected TextBox txt_Content;
		protected RequiredFieldValidator rfv_Content;
		protected TextBox txt_Filename;
		protected RequiredFieldValidator rfv_Filename;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected HtmlInputButton btn_UpLoad;
		Publics PL = new Publics();
		Offices OF = new Offices();
		Database DL = new Database();
		Systems SL = new Systems();
		TrainDB TL = new TrainDB();
				
		private void Page_Load(object sender , EventArgs e) {
			CheckLogin();
			if (!Page.IsPostBack) {
				ShowInfo();
			}
		}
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
			string StrMid = "0";
			string StrTraid = "0";
			string StrUsername = "";
			if (Request.Params["Traid"] != null && PL.IsNumeric(Request.Params["Traid"].ToString())) StrTraid = PL.ReplaceString(Request.Params["Traid"].ToString());
			if (Request.Params["Mid"] != null && PL.IsNumeric(Request.Params["Mid"].ToString())) StrMid = PL.ReplaceString(Request.Params["Mid"].ToString());
			if (Request.Params["Username"] != null) StrUsername = PL.ReplaceString(Request.Params["Username"].ToString());
			SqlDataReader DataRead = TL.Train_Download_Read(StrMid,StrTraid,StrUsername);
			// When no record matches, a message is written and the text boxes stay empty. The
			// reader is closed on both paths.
			if (DataRead.Read()) {
				txt_Title.Text = DataRead["Title"].ToString();
				txt_Content.Text = DataRead["Content"].ToString();
				txt_Filename.Text = DataRead["Filename"].ToString();
			} else {
				Response.Write("没有找到您指定的信息！");
				DataRead.Close();
				return;
			}DataRead.Close();
		}
		protected void btn_Submit_Click(object sender, EventArgs e) {
			string StrMid = "0";
			string StrResult;
			string StrTraid = "0";
			string StrUsername = "";
			string StrTitle,StrContent,StrFilename;
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			// The keys are read again from the query string, because the postback goes to the same
			// URL that carried them.
			if (Request.Params["Traid"] != null && PL.IsNumeric(Request.Params["Traid"].ToString())) StrTraid = PL.ReplaceString(Request.Params["Traid"].ToString());
			if (Request.Params["Mid"] != null && PL.IsNumeric(Request.Params["Mid"].ToString())) StrMid = PL.ReplaceString(Request.Params["Mid"].ToString());
			if (Request.Params["Username"] != null) StrUsername = PL.ReplaceString(Request.Params["Username"].ToString());
			if (Request.Params["PrevUrl"] != null) {
				string StrPrevUrl = PL.ReplaceString(Request.Params["PrevUrl"].ToString());
				if (IsLocalUrl(StrPrevUrl)) PrevUrl = StrPrevUrl;
			}
			StrTitle = PL.ReplaceString(txt_Title.Text.ToString());
			StrContent = PL.ReplaceString(txt_Content.Text.ToString());
			// The filename goes through ReplaceRichString, unlike title and content.
			StrFilename = PL.ReplaceRichString(txt_Filename.Text.ToString());
			StrResult = TL.Train_Download_Update(StrMid , StrTraid , StrUsername , StrTitle , StrContent , StrFilename);
			// PrevUrl is JavaScript-string-encoded because it sits inside a single-quoted script
			// literal.
			if (StrResult == "1") Response.Write("<script>alert('操作成功！');location.href='"+HttpUtility.JavaScriptStringEncode(PrevUrl)+"';</script>");
			else lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		private static bool IsLocalUrl(string url) {
			if (string.IsNullOrEmpty(url)) return false;
			if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
			int colon = url.IndexOf(':');
			if (colon < 0) return true;
			int sep = url.IndexOfAny(new char[] { '/', '?', '#' });
			return sep >= 0 && sep < colon;
		}
	}
}
