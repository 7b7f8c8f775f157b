/*
 * Shows one company's name, its uploaded certificate image and its CertSign value in a drop-down,
 * and saves a newly chosen CertSign. The company comes from the Comid query value and defaults to
 * "0" when that value is missing or not numeric. After saving, a script alert sends the browser to
 * PrevUrl if IsLocalUrl accepts it, or else back to this page. ScriptString escapes that URL
 * before it is written into a quoted script string.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// 企业管理－查看营业执照
	/// </summary>
	public class Company_Cert : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_CompanyName;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		
		protected System.Web.UI.HtmlControls.HtmlImage img_Cert;
        protected System.Web.UI.WebControls.DropDownList ddl_CertSign;
		//实例化对象
		private Publics publics = new Publics();
		private Offices offices = new Offices();
        private Database database = new Database();
		/// <summary>
		/// Security_Valid runs first on every request; the record is loaded into the controls only
		/// on the first, non-postback request, so a postback keeps the user's drop-down choice.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Security_Valid();
			if (!this.Page.IsPostBack)
			{
				Read_One();
			}
		}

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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
        //超级管理员认证
		private void Security_Valid()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet = Session["SuperSet"].ToString();
	
				if(offices.Security_Manage_Valid(SuperName,SuperCode))
				{
					// A valid login still needs "0200" somewhere in SuperSet, otherwise Error.aspx
					// is shown with Param=9001.
					if(SuperSet.IndexOf("0200") < 0)
					    Response.Redirect("Error.aspx?Param=9001");			//操作未授权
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
		
		private void Read_One()
		{
			string Sqlstr_Select;
			string TmpComid = "0";
			if(Request.Params["Comid"] != null && publics.IsNumeric(Request.Params["Comid"].ToString()))
				TmpComid = publics.ReplaceString(Request.Params["Comid"].ToString());
			
			Sqlstr_Select = "Select CompanyName,CertUrl,CertSign From [bst_Company_Account] Where Comid=" + TmpComid.ToString();
			SqlDataReader TRd_Select = database.ReaderRow(Sqlstr_Select);
			// A null reader means no row for this Comid: a message is written and Response.End
			// stops the page.
			if(TRd_Select != null)
			{
				lbl_CompanyName.Text = TRd_Select["CompanyName"].ToString();
				ddl_CertSign.SelectedValue = TRd_Select["CertSign"].ToString();
				if(TRd_Select["CertUrl"].ToString().Length > 0)
					img_Cert.Src = "../UploadFiles/Company/CertFile/" + TRd_Select["CertUrl"].ToString();
				TRd_Select.Close();
			}
			else
			{
				Response.Write("没有找到该企业！");
				Response.End();
			}			
		}
		
		protected void bnt_Submit_Click(object sender, System.EventArgs e)
		{
			string Sqlstr_UpdateData;
			string TmpPrevUrl = Request.CurrentExecutionFilePath.ToString();
			string TmpComid = "0";
			
			// PrevUrl is used only if IsLocalUrl accepts it; otherwise the alert returns to this
			// page's own path.
			if(Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
				TmpPrevUrl = Request.Params["PrevUrl"].ToString();
			
			if(Request.Params["Comid"] != null && publics.IsNumeric(Request.Params["Comid"].ToString()))
				TmpComid = publics.ReplaceString(Request.Params["Comid"].ToString());
			
			string TmpCertSign = ddl_CertSign.SelectedValue.ToString();
			int CertSignValue;
			
			// The update runs only when the selected value parses as an integer, and the parsed
			// number, not the raw text, goes into the SQL.
			if(int.TryParse(TmpCertSign, out CertSignValue))
			{
				Sqlstr_UpdateData = "Update [bst_Company_Account] Set CertSign=" + CertSignValue.ToString() + " Where Comid=" + TmpComid.ToString();
				database.UpdateData(Sqlstr_UpdateData);
			}
			
			Response.Write("<script>alert('操作成功！');location.href='" + ScriptString(TmpPrevUrl) + "';</script>");
			
		}

		private static bool IsLocalUrl(string url)
		{
			if(url == null || url.Length == 0)
				return false;
			if(url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			int colon = url.IndexOf(':');
			int delim = url.IndexOfAny(new char[] { '/', '?', '#' });
			return colon < 0 || (delim >= 0 && delim < colon);
		}

		private static string ScriptString(string value)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(char c in value)
			{
				if(c < 0x20 || c == '\'' || c == '"' || c == '\\' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
