/*
 * Edits the site parameter record for the sub-site held in session. On the first request Get_Admin
 * loads every stored field into the form. btn_Submit_Click reads the form back, passes each text
 * value through a Publics replace helper and saves everything with one ss.System_Parameter_Update
 * call. Page_Load sets pub_Subid and runs Valid_User on every request, postbacks included, so the
 * save handler runs only after that check. Three pairs of radio buttons map to the stored values
 * True/False or 1/0, and the BBS drop-down is restored from BbsFlag.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// System_Base 的摘要说明。
	/// </summary>
	public class System_Base : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_WebName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebName;
		/// <summary>
		/// In each radio pair the first button is the default. The second button stands for "False"
		/// (WebState) or "0" (MailRegister, CompanyContact), in both loading and saving.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButton rbn_WebState1;
		protected System.Web.UI.WebControls.RadioButton rbn_WebState2;
		protected System.Web.UI.WebControls.TextBox txt_CloseInfo;
		protected System.Web.UI.WebControls.TextBox txt_WebDomain;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebDomain;
		protected System.Web.UI.WebControls.TextBox txt_WebUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebUrl;
		protected System.Web.UI.WebControls.TextBox txt_CopyRight;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CopyRight;
		protected System.Web.UI.WebControls.TextBox txt_WebTitle;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WebTitle;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Phone;
		protected System.Web.UI.WebControls.TextBox txt_Fax;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.TextBox txt_Msn;
		protected System.Web.UI.WebControls.TextBox txt_PostCode;
		protected System.Web.UI.WebControls.TextBox txt_Address;
		protected System.Web.UI.WebControls.TextBox txt_IcpCode;
		protected System.Web.UI.WebControls.TextBox txt_MetaKeyword;
		protected System.Web.UI.WebControls.DropDownList ddl_BbsFlag;
		protected System.Web.UI.WebControls.TextBox txt_MetaDesc;
		protected System.Web.UI.WebControls.TextBox txt_Payid;
		protected System.Web.UI.WebControls.TextBox txt_Paykey;
		protected System.Web.UI.WebControls.TextBox txt_FmsServer;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_IcpCode;
		protected System.Web.UI.WebControls.TextBox txt_MailSmtp;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailStmp;
		protected System.Web.UI.WebControls.TextBox txt_MailUsername;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailUsername;
		protected System.Web.UI.WebControls.TextBox txt_MailPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailPassword;
		protected System.Web.UI.WebControls.TextBox txt_MailFrom;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_MailFrom;
		protected System.Web.UI.WebControls.RadioButton rbn_MailRegister1;
		protected System.Web.UI.WebControls.RadioButton rbn_MailRegister2;
		protected System.Web.UI.WebControls.RadioButton rbn_CompanyContact1;
		protected System.Web.UI.WebControls.RadioButton rbn_CompanyContact2;
		protected System.Web.UI.WebControls.TextBox txt_VideoRecordPath;
		protected System.Web.UI.WebControls.TextBox txt_VideoRoomPath;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Payid;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Paykey;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_FmsServer;

		/// <summary>
		/// Holds the session Subid as text. It is passed unchanged to both the parameter read and
		/// the update.
		/// </summary>
		public string pub_Subid = null;

		#region 声明本页需用函数
		Publics ps = new Publics();
		Offices os = new Offices();
		Systems ss = new Systems();
		#endregion

		/// <summary>
		/// Valid_User runs outside the IsPostBack check, so a button postback is also checked and
		/// redirected when the session is not valid.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 判断系统参数
			if (Session["Subid"] == null) { Response.Redirect("Login.aspx"); }
			pub_Subid = Session["Subid"].ToString();

			// 权限校验
			Valid_User();
			if (!Page.IsPostBack)
			{
				// 绑定变量
				Get_Admin();
			}
		}

		#region 权限校验
		/// <summary>
		/// Passes the session administrator name and Subid to os.System_Subweb_Valid. A false
		/// result, or either session value missing, redirects to Login.aspx.
		/// </summary>
		private void Valid_User()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string UserName = Session["SuperName"].ToString();
				string Subid = Session["Subid"].ToString();
				if (!os.System_Subweb_Valid(UserName,Subid)) { Response.Redirect("Login.aspx"); } else {}
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent attaches Page_Load to Load before the base class continues
			// initialisation.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 取得管理员信息
		/// <summary>
		/// Fills the form from the first row of ss.System_Parameter_Read. If no row is read, every
		/// control keeps its markup default, and the reader is still closed afterwards. PostCode is
		/// trimmed, and the other text columns are copied as they are.
		/// </summary>
		private void Get_Admin()
		{
			string strsqlseek = pub_Subid;
			SqlDataReader myread = ss.System_Parameter_Read(strsqlseek);
			if (myread.Read())
			{
				txt_WebName.Text = myread["WebName"].ToString();
				txt_CloseInfo.Text = myread["CloseInfo"].ToString();
				txt_WebDomain.Text = myread["WebDomain"].ToString();
				txt_WebTitle.Text = myread["WebTitle"].ToString();
				txt_CopyRight.Text = myread["CopyRight"].ToString();
				txt_WebUrl.Text = myread["WebUrl"].ToString();
				txt_MetaKeyword.Text = myread["MetaKeyword"].ToString();
				txt_MetaDesc.Text = myread["MetaDesc"].ToString();
				txt_Phone.Text = myread["Phone"].ToString();
				txt_Email.Text = myread["Email"].ToString();
				txt_Msn.Text = myread["Msn"].ToString();
				txt_Fax.Text  = myread["Fax"].ToString();
				txt_Address.Text = myread["Address"].ToString();
				txt_PostCode.Text = myread["PostCode"].ToString().Trim();
				txt_IcpCode.Text = myread["IcpCode"].ToString();
				txt_MailFrom.Text = myread["MailFrom"].ToString();
				txt_MailSmtp.Text = myread["MailSmtp"].ToString();
				txt_MailUsername.Text = myread["MailUsername"].ToString();
				txt_MailPassword.Text = myread["MailPassword"].ToString();
				txt_Payid.Text = myread["Payid"].ToString();
				txt_Paykey.Text = myread["Paykey"].ToString();
				txt_FmsServer.Text = myread["FmsServer"].ToString();
				txt_VideoRecordPath.Text = myread["VideoRecordPath"].ToString();
				txt_VideoRoomPath.Text = myread["VideoRoomPath"].ToString();
				
				// Option 1 is checked first as the default. Option 2 is checked only when the
				// WebState text is exactly "False".
				rbn_WebState1.Checked = true;
				if (myread["WebState"].ToString()=="False")
					 rbn_WebState2.Checked= true;
				// MailRegister and CompanyContact follow the same rule, with "0" selecting option
				// 2. Any other value leaves option 1 checked.
				rbn_MailRegister1.Checked = true;
				if (myread["MailRegister"].ToString()=="0")
					 rbn_MailRegister2.Checked= true;
				
				rbn_CompanyContact1.Checked = true;
				if (myread["CompanyContact"].ToString()=="0")
					 rbn_CompanyContact2.Checked= true;
				
				string rdflag = myread["BbsFlag"].ToString();
				// The drop-down selection is set only when the BbsFlag text differs from the
				// string form of DBNull.Value. Otherwise the list keeps its own default selection.
				if (rdflag!=System.DBNull.Value.ToString()) ddl_BbsFlag.SelectedValue = rdflag;
			}
			myread.Close();
		}
		#endregion

		#region 联盟网信息提交
		/// <summary>
		/// Reads every control and encodes the radio choices as "True"/"False" and "1"/"0",
		/// matching how Get_Admin reads them. It then passes the 29 values to
		/// ss.System_Parameter_Update by position, so the argument order must match that method's
		/// parameter order.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Subid = pub_Subid;
			string WebName = ps.ReplaceString(txt_WebName.Text.ToString());
			string WebState = "True";
			if (rbn_WebState2.Checked) { WebState = "False"; }
			// CloseInfo, MetaKeyword, MetaDesc and BbsFlag go through ReplaceRichString. Every
			// other text field goes through ReplaceString.
			string CloseInfo = ps.ReplaceRichString(txt_CloseInfo.Text.ToString());
			string WebDomain = ps.ReplaceString(txt_WebDomain.Text.ToString());
			string WebTitle = ps.ReplaceString(txt_WebTitle.Text.ToString());
			string CopyRight = ps.ReplaceString(txt_CopyRight.Text.ToString());
			string WebUrl = ps.ReplaceString(txt_WebUrl.Text.ToString());
			string Phone = ps.ReplaceString(txt_Phone.Text.ToString());
			string Email = ps.ReplaceString(txt_Email.Text.ToString());
			string Msn = ps.ReplaceString(txt_Msn.Text.ToString());
			string Fax = ps.ReplaceString(txt_Fax.Text.ToString());
			string Address = ps.ReplaceString(txt_Address.Text.ToString());
			string PostCode = ps.ReplaceString(txt_PostCode.Text.ToString());
			string IcpCode = ps.ReplaceString(txt_IcpCode.Text.ToString());
	
			string MailFrom = ps.ReplaceString(txt_MailFrom.Text.ToString());
			string MailSmtp = ps.ReplaceString(txt_MailSmtp.Text.ToString());
			string MailUsername = ps.ReplaceString(txt_MailUsername.Text.ToString());
			string MailPassword = ps.ReplaceString(txt_MailPassword.Text.ToString());
			// The default "1" applies unless the second radio button is checked, which mirrors the
			// way Get_Admin chose the button.
			string MailRegister = "1";
			if (rbn_MailRegister2.Checked) { MailRegister = "0"; }

			string CompanyContact = "1";
			if (rbn_CompanyContact2.Checked) { CompanyContact = "0"; }

			string VideoRecordPath = ps.ReplaceString(txt_VideoRecordPath.Text.ToString());
			string VideoRoomPath = ps.ReplaceString(txt_VideoRoomPath.Text.ToString());
			string Payid = ps.ReplaceString(txt_Payid.Text.ToString());
			string Paykey = ps.ReplaceString(txt_Paykey.Text.ToString());
			string FmsServer = ps.ReplaceString(txt_FmsServer.Text.ToString());
			string MetaKeyword = ps.ReplaceRichString(txt_MetaKeyword.Text.ToString());
			string MetaDesc = ps.ReplaceRichString(txt_MetaDesc.Text.ToString());
			string BbsFlag = ps.ReplaceRichString(ddl_BbsFlag.SelectedValue.ToString());
			
			// 执行操作
			string strErr = ss.System_Parameter_Update(Subid,WebName,WebState,CloseInfo,WebDomain,WebTitle,
				CopyRight,WebUrl,Phone,Email,Msn,Fax,Address,PostCode,IcpCode,MailFrom,MailSmtp,MailUsername,MailPassword,
				MailRegister,CompanyContact,Payid,Paykey,FmsServer,VideoRecordPath,VideoRoomPath,MetaKeyword,MetaDesc,BbsFlag);
			// Any result other than "0" counts as success. A script alert is written and the
			// browser reloads the current path as a fresh request, so Get_Admin loads the saved
			// values again. A result of "0" shows the error label and leaves the posted form as it
			// is.
			if (strErr!="0") 
				Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
			else
				lbl_Error.Text = "<br>保存失败！请检测数据是否符合标准";
		}
		#endregion
	}
}
