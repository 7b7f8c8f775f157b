/*
 * Sends one HTML mail to each chosen training account. On first load it reads the comma-separated
 * Traid list in Param, builds an OR query and fills chk_Train with those accounts, all
 * pre-checked. On send it collects the still-checked ids, reads the sender and SMTP settings from
 * System_Parameter_Mail, re-queries the accounts for their Email values and calls SendMail once
 * per row. Afterwards the browser goes to PrevUrl if IsLocalUrl accepts it, and otherwise back to
 * this page. Access needs "0500" in the session's permission string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using FreeTextBoxControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_SendMail 的摘要说明。
	/// </summary>
	public class Train_SendMail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		/// <summary>
		/// Set to the minimal editor configuration on first load, and its Text is sent as the HTML
		/// body.
		/// </summary>
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// These require the subject and the body to be filled in.
		/// </summary>
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.CheckBoxList chk_Train;
	
		private Publics _cls_Publics = new Publics();
		private Offices _cls_Offices = new Offices();
		private Database _cls_Database = new Database();
		private Systems _cls_Systems = new Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			Security_Manage();
			if (!Page.IsPostBack)
			{
				// 载入编辑器配置
				txt_Body.AutoConfigure = FreeTextBoxControls.AutoConfigure.Minimal;

				// 绑定列表
				List_Bind();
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
					// This page checks for "0500", not the "0504" used by the search pages.
					if (_SuperSet.IndexOf("0500")<0)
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

		private void List_Bind()
		{
			String _Query;
			String _StrParam = "";
			int	   _IntCheck = 1;
			if (Request.Params["Param"]!=null)
				if (Request.Params["Param"].ToString()!=null)
					_StrParam = _cls_Publics.ReplaceString(Request.Params["Param"].ToString());
				else
					_IntCheck = 0;
			else 
				_IntCheck = 0;

			// Without a Param the script alerts and closes the window, and the list stays empty.
			if (_IntCheck==0)
			{
				Response.Write("<script>alert('请选择培训机构！');window.close();</script>");
				return;
			}

			String[] _ArrParam = _StrParam.Split(',');// 可接受的条件数组列表

			// A non-numeric first element becomes "0", so the query still opens with "(Traid=…".
			// Later non-numeric elements are skipped. For example, "12, 30,x" gives "(Traid=12 or
			// Traid=30)", because Trim removes the space before 30.
			String _FirstParam = _ArrParam[0].ToString().Trim();
			if (!_cls_Publics.IsNumeric(_FirstParam))
				_FirstParam = "0";
			_Query = "Select Traid,TrainName From [bst_Train_Account] Where (Traid=" + _FirstParam;
			for (int i=1;i<_ArrParam.Length;i++)
			{
				if (_cls_Publics.IsNumeric(_ArrParam[i].ToString().Trim()))
					_Query = _Query + " or Traid=" + _ArrParam[i].ToString().Trim();
			}
			_Query = _Query + ") Order By RegDate Desc";
			SqlDataReader _Reader = _cls_Database.ReaderRows(_Query);
			while(_Reader.Read())
			{
				chk_Train.Items.Add(new ListItem(_Reader["TrainName"].ToString(),_Reader["Traid"].ToString()));
				// Each account is checked as it is added, so the user unchecks the ones to leave
				// out.
				chk_Train.Items[chk_Train.Items.Count-1].Selected=true;
			}
			_Reader.Close();
		}

		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			String _Param = "";
			// The fallback return address is this page itself.
			String _PrevUrl = Request.CurrentExecutionFilePath.ToString();
			String _StrParam = "0";
			String _StrFrom = "";
			String _StrSmtpUser = "";
			String _StrSmtpPass = "";
			String _StrSmtpSite = "";
			
			// PrevUrl replaces the fallback only when it is present and IsLocalUrl accepts it.
			if (Request.Params["PrevUrl"]!=null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
				_PrevUrl = Request.Params["PrevUrl"].ToString();

			int _IntResult = 0;
			for (int i=0;i<chk_Train.Items.Count;i++)
			{
				if (chk_Train.Items[i].Selected)
				{
					_Param     = _Param + "," + chk_Train.Items[i].Value.ToString();
					_IntResult = 1;
				}
			}
			if (_IntResult==0)
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			if (_Param.Length>0)
				_Param = _Param.Substring(1);

			String _StrEmail, _StrSubject, _StrBody;
			String _Query;

			_StrSubject = txt_Subject.Text.ToString();
			_StrBody    = txt_Body.Text.ToString();
			// The settings are read with "0". If the reader is null, sender, user, password and
			// server all stay empty.
			SqlDataReader _Reader = _cls_Systems.System_Parameter_Mail(_StrParam);
			if (_Reader!=null)
			{
				_StrFrom     = _Reader["MailFrom"].ToString();
				_StrSmtpUser = _Reader["MailUsername"].ToString();
				_StrSmtpPass = _Reader["MailPassword"].ToString();
				_StrSmtpSite = _Reader["MailSmtp"].ToString();
			}
			_Reader.Close();

			// The ids come from the checkbox values of the posted list, and the query is built the
			// same way as in List_Bind, now with Email.
			String[] _ArrParam = _Param.Split(',');// 可接受的条件数组列表
			String _FirstParam = _ArrParam[0].ToString().Trim();
			if (!_cls_Publics.IsNumeric(_FirstParam))
				_FirstParam = "0";
			_Query = "Select Traid,TrainName,Email From [bst_Train_Account] Where (Traid=" + _FirstParam;
			for (int i=1;i<_ArrParam.Length;i++)
			{
				if (_cls_Publics.IsNumeric(_ArrParam[i].ToString().Trim()))
					_Query = _Query + " or Traid=" + _ArrParam[i].ToString().Trim();
			}
			_Query = _Query + ") Order By RegDate Desc";
			_Reader = _cls_Database.ReaderRows(_Query);
			while(_Reader.Read())
			{
				_StrEmail = _Reader["Email"].ToString();
				// Every recipient gets the same subject and body, and "html" is passed as the
				// format.
				_cls_Publics.SendMail(_StrEmail,_StrSubject,_StrBody,_StrFrom,_StrSmtpUser,_StrSmtpPass,_StrSmtpSite,"html");
			}
			_Reader.Close();
			// JavaScriptStringEncode keeps the characters of PrevUrl from ending the single-quoted
			// script literal.
			Response.Write("<script>alert('邮件发送成功！');location.href='" + HttpUtility.JavaScriptStringEncode(_PrevUrl) + "';</script>");
		}

		private static bool IsLocalUrl(String _Url)
		{
			// Null, empty, or a first character at or below space (including control characters)
			// are rejected.
			if (String.IsNullOrEmpty(_Url) || _Url[0] <= ' ')
				return false;
			// Backslashes become slashes, so a value starting with two backslashes is caught by
			// the "//" test.
			String _Path = _Url.Replace('\\','/');
			if (_Path.StartsWith("//"))
				return false;
			int _End   = _Path.IndexOfAny(new char[]{'/','?','#'});
			int _Colon = _Path.IndexOf(':');
			return _Colon<0 || (_End>=0 && _Colon>_End);
		}

	}
}
