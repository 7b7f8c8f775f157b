/*
 * Lets an authorised back-office user approve a company's service application. On first load
 * BindLevelid fills the level drop-down, and then BindData loads the application joined to its
 * company account and service level and prefills the form; this order is needed so a saved level
 * can be selected. UserLevel_Changed reloads settings and quotas whenever another level is picked.
 * On submit the chosen level, settings, start date, computed end date, quotas and logo are written
 * to the company account, and the application is marked with UpFlag=1. The user is then sent with
 * a script alert to PrevUrl, but only when IsLocalUrl accepts it.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Company_Service_Up : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobNum;
		protected System.Web.UI.WebControls.TextBox txt_ResumeNum;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeNum;
		protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Username;
		protected System.Web.UI.WebControls.TextBox txt_JobTotal;
		protected System.Web.UI.WebControls.TextBox txt_JobNum;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobTotal;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobTotal;
		protected System.Web.UI.WebControls.TextBox txt_ResumeTotal;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeTotal;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeTotal;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_LogoIndexUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		protected System.Web.UI.WebControls.Label lbl_CompanyName;

		Publics	publics = new Publics();
		Offices	offices = new Offices();
		Database database = new Database();
		CompanyDB	companyDB = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The same session and "0209" check as on the list page runs before any binding or
			// handler.
			fun_Session();
			if(!Page.IsPostBack)
			{
				BindLevelid();
				BindData();
			}
		}
		private void fun_Session()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string suserid = Session["SuperName"].ToString();
				string scode = Session["SuperCode"].ToString();
				string sset = Session["SuperSet"].ToString();
				if (this.offices.Security_Manage_Valid(suserid,scode) == true)
				{
					if (sset.IndexOf("0209") < 0)
					{
						Response.Redirect("Error.aspx?Param=9001"); 
					}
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
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		
		#endregion

		private void BindLevelid()
		{
			String strSql = "Select Levelid,ServiceName From [bst_Company_Service] Order By Levelid Asc";
			SqlDataReader	sdr	= this.database.ReaderRows(strSql);
			while (sdr.Read())
			{
				// Each item's text is the service name and its value is the Levelid; BindData and
				// UserLevel_Changed match against these values.
				ddl_UserLevel.Items.Add(new ListItem(sdr["ServiceName"].ToString(),sdr["Levelid"].ToString()));
			}
			sdr.Close();
		}
		/// <summary>
		/// Every box is cleared first and then selected if its value occurs as a substring of the
		/// level's Setting text; for example, Setting "2,5" selects the items valued "2" and "5".
		/// Both the totals and the current counts are reset to the level's JobNum and ResumeNum.
		/// </summary>
		protected void UserLevel_Changed(Object Sender, EventArgs e)
		{
			string sLevelid	= ddl_UserLevel.SelectedValue.ToString();
			SqlDataReader	dsr	= companyDB.Company_Service_Read(sLevelid);
			if(dsr.Read())
			{
				string sSetting = dsr["Setting"].ToString();
				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					chk_Setting.Items[i].Selected=false;
					if(sSetting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0)
					{
						chk_Setting.Items[i].Selected=true;
					}
				}
				txt_JobTotal.Text=dsr["JobNum"].ToString();
				txt_ResumeTotal.Text=dsr["ResumeNum"].ToString();
				txt_JobNum.Text=dsr["JobNum"].ToString();
				txt_ResumeNum.Text=dsr["ResumeNum"].ToString();
			}
			dsr.Close();
		}

		private void BindData()
		{
			string	sMid		= "0";
			// Mid is used only when it is numeric; otherwise "0" is used.
			if(Request.Params["Mid"]!=null && this.publics.IsNumeric(Request.Params["Mid"].ToString()) == true) sMid = this.publics.ReplaceString(Request.Params["Mid"].ToString());
			string strSql = "Select l.Mid,l.Comid,l.Username,l.Levelid,a.CompanyName,a.LogoIndexUrl,s.Setting," +
				"s.JobNum,s.ResumeNum,s.ServiceName From [bst_Company_ServiceApply] As l Inner Join " +
				"[bst_Company_Account] As a On l.Comid=a.Comid Inner Join [bst_Company_Service] As s " +
				"On l.Levelid=s.Levelid Where Mid=" + sMid;
			SqlDataReader	dsr	= this.database.ReaderRow(strSql);
			if(dsr!=null)
			{
				lbl_Username.Text = dsr["Username"].ToString();
				lbl_CompanyName.Text = dsr["CompanyName"].ToString();
			
				string iLevelid = dsr["Levelid"].ToString();
				// A null Levelid converts to the same string as DBNull.Value, so the drop-down
				// keeps its default for it.
				if(iLevelid!=System.DBNull.Value.ToString())
				{
					for(int i=0;i<ddl_UserLevel.Items.Count;i++)
					{
						// SelectedValue is set only for a value that exists in the list, because
						// setting an unknown value throws ArgumentOutOfRangeException.
						if(iLevelid == ddl_UserLevel.Items[i].Value.ToString()) ddl_UserLevel.SelectedValue = iLevelid;
					}
				}
				string sSetting = dsr["Setting"].ToString();
				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					if(sSetting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0)
					{
						chk_Setting.Items[i].Selected=true;
					}
				}
				// The start date defaults to today in the server's short date format, which
				// TryParse reads back on submit.
				txt_BeginDate.Text = DateTime.Now.ToShortDateString();
				txt_JobTotal.Text=dsr["JobNum"].ToString();
				txt_JobNum.Text=dsr["JobNum"].ToString();
				txt_ResumeTotal.Text=dsr["ResumeNum"].ToString();
				txt_ResumeNum.Text=dsr["ResumeNum"].ToString();
				txt_LogoIndexUrl.Text = dsr["LogoIndexUrl"].ToString();
				dsr.Close();
			}
		}
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string	sComid		= "0";
			string	sMid		= "0";
			// Comid and Mid come from the query string and default to "0" when missing or not
			// numeric.
			if(Request.Params["Comid"] != null && this.publics.IsNumeric(Request.Params["Comid"].ToString()) == true) sComid = this.publics.ReplaceString(Request.Params["Comid"].ToString());
			if(Request.Params["Mid"] != null && this.publics.IsNumeric(Request.Params["Mid"].ToString()) == true) sMid = this.publics.ReplaceString(Request.Params["Mid"].ToString());
			string sPrevUrl = Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["PrevUrl"] != null) sPrevUrl = this.publics.ReplaceString(Request.Params["PrevUrl"].ToString());
			// A PrevUrl that is not local is replaced by this page, so the final redirect stays on
			// the site.
			if(!IsLocalUrl(sPrevUrl)) sPrevUrl = Request.CurrentExecutionFilePath.ToString();

			string sLevelid	= this.publics.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
			string sSetting	= "";
			string sBeginDate= this.publics.ReplaceString(txt_BeginDate.Text.ToString());
			string sJobTotal	= this.publics.ReplaceString(txt_JobTotal.Text.ToString());
			string sResumeTotal= this.publics.ReplaceString(txt_ResumeTotal.Text.ToString());
			string sJobNum	= this.publics.ReplaceString(txt_JobNum.Text.ToString());
			string sResumeNum	= this.publics.ReplaceString(txt_ResumeNum.Text.ToString());
			string sLogoIndexUrl	= this.publics.ReplaceString(txt_LogoIndexUrl.Text.ToString());
			// If any level or quota is not numeric, or the date does not parse, the handler
			// returns with nothing written and no message.
			if(!this.publics.IsNumeric(sLevelid) || !this.publics.IsNumeric(sJobTotal) || !this.publics.IsNumeric(sResumeTotal) || !this.publics.IsNumeric(sJobNum) || !this.publics.IsNumeric(sResumeNum)) return;
			DateTime dBeginDate;
			if(!DateTime.TryParse(sBeginDate, out dBeginDate)) return;
			for(int i=0;i<chk_Setting.Items.Count;i++)
			{
				if(chk_Setting.Items[i].Selected)	sSetting += "," + chk_Setting.Items[i].Value.ToString();
			}
			// Example: items "2" and "5" checked give ",2,5" and then "2,5"; with none checked the
			// text stays empty.
			if(sSetting.Length>1) sSetting = sSetting.Substring(1);
			// These defaults of 3 months are used only when the chosen level has no service row.
			string sTerms	= "3";
			string sTermUnit	= "month";
			SqlDataReader	dsr	= this.companyDB.Company_Service_Read(sLevelid);
			if(dsr.Read())
			{
				sTerms	= dsr["Terms"].ToString();
				sTermUnit	= dsr["TermUnit"].ToString();
			}
			dsr.Close();
			string strSql;
			// SQL DateAdd takes TermUnit as the date part and Terms as the count, so with the
			// defaults EndDate is three months after BeginDate.
			strSql = "Update [bst_Company_Account] Set UserLevel=" + sLevelid + ",UserSetting='" + sSetting + "'," + 
						"BeginDate='" + sBeginDate + "'," + 
						"EndDate=DateAdd(" + sTermUnit+ "," + sTerms.ToString() + ",'" + sBeginDate + "')," + 
						"JobTotal=" + sJobTotal +
						",ResumeTotal=" + sResumeTotal +
						",JobNum=" + sJobNum +
						",ResumeNum=" + sResumeNum +
						",LogoIndexUrl='" + sLogoIndexUrl +	"' Where Comid=" + sComid;
			this.database.UpdateData(strSql);
			// This runs only after the account update call and is a separate statement.
			strSql = "Update [bst_Company_ServiceApply] Set UpFlag=1 Where Mid=" + sMid;
			this.database.UpdateData(strSql);
			// The URL is placed inside a single-quoted script string, so it goes through JsEncode
			// first.
			Response.Write("<script>alert('操作成功！');location.href='" + JsEncode(sPrevUrl) + "';</script>");
		}
		private static bool IsLocalUrl(string url)
		{
			if(url.Length == 0 || url != url.Trim() || url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
			return Uri.IsWellFormedUriString(url, UriKind.Relative);
		}
		/// <summary>
		/// Backslashes are escaped first so the ones added later are not doubled; quotes are
		/// escaped, &lt; and &gt; become \x3c and \x3e so a "&lt;/script&gt;" cannot close the
		/// block, and CR, LF, U+2028 and U+2029, which would end a JavaScript string literal, are
		/// escaped too.
		/// </summary>
		private static string JsEncode(string s)
		{
			return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("<", "\\x3c").Replace(">", "\\x3e")
				.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
		}
	}
}
