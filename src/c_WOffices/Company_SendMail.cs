/*
 * Lets a logged-in sub-site administrator send one HTML email to a chosen set of companies. On the
 * first request it reads comma-separated company ids from the "Param" request value, looks up
 * those companies, and lists each one as a pre-checked box. On send, it joins the checked ids and
 * reads the mail server settings stored for the session's Subid. It then queries each selected
 * company's email address and sends the subject and rich-text body to it, before showing an alert
 * and returning to a previous page. The session checks in Page_Load run before both steps on every
 * request.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;
using FreeTextBoxControls;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_SendMail 的摘要说明。
	/// </summary>
	public class Company_SendMail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.CheckBoxList chk_Company;

		public string pub_Subid;
		private Publics pub = new Publics();
		private Offices off = new Offices();
		private Database dbs = new Database();
		private Systems sys = new Systems();

		public Company_SendMail()
		{
		}

		// 在此处放置用户代码以初始化页面
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			// This also runs on postbacks, so every send is checked again against the session's
			// SuperName and Subid.
			Super_Validation();
			if(!this.IsPostBack)
			{
				// The list is filled only on the first request. On postback its items come back
				// from view state, so filling it again would duplicate them.
				txt_Body.AutoConfigure = AutoConfigure.EnableAll;
				Company_List();
			}
		}

		private void Super_Validation()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperNum = Session["Subid"].ToString();
				if (!off.System_Subweb_Valid(strSuperName,strSuperNum))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}

		#region Web窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		private void Company_List()
		{
			string sSql;
			string sParam = "";
			int intInvalid = 1;
			if (Request.Params["Param"] != null && Request.Params["Param"].ToString() != null)
				sParam = pub.ReplaceString(Request.Params["Param"].ToString());
			else
				intInvalid = 0;
			if (intInvalid == 0)
				Response.Write("<script>alert('请选择企业！');window.close();</script>");
			else
			{
				//截取字符串
				string [] strArr = sParam.Split(',');
				// A non-numeric first id becomes 0 so the opening clause still has a value, and
				// later non-numeric ids are skipped. For example, "5, x,7" gives "(Comid=5 or
				// Comid=7)".
				string strFirst = pub.IsNumeric(strArr[0].ToString().Trim()) ? strArr[0].ToString().Trim() : "0";
				sSql = "Select Comid,CompanyName From [bst_Company_Account] Where (Comid=" + strFirst;
				for (int i=1;i<strArr.Length;i++)
					if (pub.IsNumeric(strArr[i].ToString().Trim()))
						sSql = sSql + " or Comid=" + strArr[i].ToString().Trim();
				sSql = sSql + ") Order By RegDate Desc";
				SqlDataReader dr = dbs.ReaderRows(sSql);				
				while(dr.Read())
				{
					chk_Company.Items.Add(new ListItem(dr["CompanyName"].ToString(),dr["Comid"].ToString()));
					// Every company that is found starts out checked.
					chk_Company.Items[chk_Company.Items.Count-1].Selected = true;
				}
				dr.Close();
			}
		}

		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			//邮件设置
			string sSql;
			string strPrevUrl = Request.CurrentExecutionFilePath.ToString();
			string strToEmail ="";
			string strMailSubject,strMailContent;
			string strSuperNum = pub_Subid;			
			string strMailFrom ="";
			string strMailUsername = "";
			string strMailPassword = "";
			string strMailSmtp = "";			
			// PrevUrl is used only when it is a local path. Otherwise the page returns to its own
			// path.
			if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
				strPrevUrl = Request.Params["PrevUrl"].ToString();
			//查询选中的收件人
			int intInvalid = 0;
			for (int i=0;i<chk_Company.Items.Count;i++)
				if (chk_Company.Items[i].Selected)
				{
					strToEmail = strToEmail + "," + chk_Company.Items[i].Value.ToString();
					intInvalid = 1;
				}
			if (intInvalid == 0)
			{
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
				return;
			}
			if (strToEmail.Length > 0)
				strToEmail = strToEmail.Substring(1);
			strMailSubject = txt_Subject.Text.ToString();
			strMailContent = txt_Body.Text.ToString();
			//读取邮件参数设置
			SqlDataReader dr = sys.System_Parameter_Mail(strSuperNum);
			// If no settings reader comes back, the sender, login and SMTP values stay empty
			// strings.
			if (dr != null)
			{
				strMailFrom  = dr["MailFrom"].ToString();
				strMailUsername  = dr["MailUsername"].ToString();
				strMailPassword  = dr["MailPassword"].ToString();
				strMailSmtp  = dr["MailSmtp"].ToString();
			}
			dr.Close();
			//邮件发送
			string [] strArr = strToEmail.Split(',');
			// These ids are the checkbox values that Company_List loaded from Comid.
			sSql = "Select Comid,CompanyName,Email From [bst_Company_Account] Where (Comid=" + strArr[0].ToString().Trim();
			for (int i=1;i<strArr.Length;i++)
				if (pub.IsNumeric(strArr[i].ToString().Trim()))
					sSql = sSql + " or Comid=" + strArr[i].ToString().Trim();
			sSql = sSql + ") Order By RegDate Desc";
			dr = dbs.ReaderRows(sSql);				
			while(dr.Read())
			{
				strToEmail = dr["Email"].ToString();
				// Each company gets its own message, and the returned result string is not
				// checked.
				string strResult = pub.SendMail(
					strToEmail,
					strMailSubject,
					strMailContent,
					strMailFrom,
					strMailUsername,
					strMailPassword,
					strMailSmtp,
					"html");
			}
			dr.Close();
			// The URL is escaped so it stays inside the JavaScript string literal.
			Response.Write("<script>alert('邮件发送成功！');location.href='" + HttpUtility.JavaScriptStringEncode(strPrevUrl) + "';</script>");
		}

		private static bool IsLocalUrl(string url)
		{
			if (string.IsNullOrEmpty(url) || url[0] != '/')
				return false;
			return url.Length == 1 || (url[1] != '/' && url[1] != '\\');
		}
	}
}
