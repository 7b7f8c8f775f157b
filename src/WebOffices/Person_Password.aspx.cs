/*
 * Lets an administrator set a new password for several member accounts at once. On first load,
 * Init_Info turns the comma-separated ids in the "Param" request value into a query and lists the
 * matching accounts as pre-checked boxes. On submit, btn_Submit_Click hashes the typed password
 * and writes it to every checked account. It can also mail the new password to each account, then
 * alerts and sends the browser to a return address. ManageCheck runs first on every request.
 * IsWebUrl screens the return address and ScriptString escapes it for the inline script.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	/// <summary>
	///是修改
	/// </summary>
	public class Person_Password: System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBoxList chk_Person;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.CheckBox chk_SendMail;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		private Publics pu = new Publics();
		private Offices bll = new Offices();
		private Database dr = new Database();
		private Systems pm = new Systems();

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
		///设计器支持所需的方法 – 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 页面初始加载
		/// <summary>
		/// ManageCheck also runs on postbacks, so the submit handler is guarded too. The account
		/// list is only built on the first GET; a postback works with the items the check box list
		/// already holds.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			ManageCheck();
			if(!Page.IsPostBack)
			{
				Init_Info();
			}
		}
		#endregion

		#region 管理身份验证
		/// <summary>
		/// All three session values must be present and Security_Manage_Valid must accept the name
		/// and code, otherwise the session is abandoned and the browser goes to Login.aspx. A valid
		/// administrator whose permission string does not contain "0300" anywhere keeps the session
		/// but is sent to Error.aspx with Param=9001.
		/// </summary>
		private void ManageCheck()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string Name = Session["SuperName"].ToString();
				string Code = Session["SuperCode"].ToString();
				string Set  = Session["SuperSet"].ToString();
	
				if(bll.Security_Manage_Valid(Name,Code))
				{
					if(Set.IndexOf("0300") < 0)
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
		#endregion

		#region 初始化页面信息
		/// <summary>
		/// With Param "12, 7,abc" the first entry gives "Perid=12", " 7" is trimmed and appended as
		/// "or Perid=7", and "abc" is skipped, producing "Select Perid,Username From
		/// [bst_Person_Account] Where (Perid=12 or Perid=7) Order By RegDate Desc". A non-numeric
		/// first entry becomes 0, so the clause stays well formed.
		/// </summary>
		private void Init_Info()
		{
			string Perid = "";     //加盟会员编号
			string SqlStr;    //数据库查询字符串
			int    Flag = 1;  //有效的请求标志

			//获取提交的参数

			//加盟会员编号
			if(Request.Params["Param"] != null)
				if(Request.Params["Param"].ToString() != null)
					Perid=pu.ReplaceString(Request.Params["Param"].ToString());
				else
					Flag = 0;
			else
				Flag = 0;

			// Without a Param value nothing is listed; the alert closes the window instead.
			if(Flag == 0)
				Response.Write("<script>alert('请选择会员！');window.close();</script>");
			else
			{
				string idp = Perid;
				string[] str_listid = idp.Split(',');
				string FirstId = str_listid[0].ToString().Trim();
				if(!pu.IsNumeric(FirstId))
					FirstId = "0";
				SqlStr = "Select Perid,Username From [bst_Person_Account] Where (Perid=" + FirstId;
				for(int i=1;i<str_listid.Length;i++)
				{
					if(pu.IsNumeric(str_listid[i].ToString().Trim()))
						SqlStr = SqlStr + " or Perid=" + str_listid[i].ToString().Trim();
				}

				SqlStr += ") Order By RegDate Desc";

				SqlDataReader dr_Person=dr.ReaderRows(SqlStr);
				while(dr_Person.Read())
				{
					// Each account becomes a box with Username as text and Perid as value. The box
					// is selected at once, so by default the reset applies to every listed
					// account.
					chk_Person.Items.Add(new ListItem(dr_Person["Username"].ToString(),dr_Person["Perid"].ToString()));
					chk_Person.Items[chk_Person.Items.Count - 1].Selected = true;
				}
				dr_Person.Close();
			}
		}
		#endregion

		#region 重设密码事件
		/// <summary>
		/// The checked values are joined as ",3,5", and the leading comma is then cut to give
		/// "3,5". Flag stays 0 only when no box is checked.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string SqlStr;      //数据库操作指令
			
			// The default return address is this page itself. PrevUrl replaces it only when
			// IsWebUrl accepts it.
			string Url = Request.CurrentExecutionFilePath.ToString();	//操作返回地址
			string Perid = "";		//加盟会员编号
			string Password;    //加盟帐户密码
			string SendMail;    //是否发送邮件
			string WebName = "";		//系统参数－网站名称
			string MailFrom = "";		//系统参数－EMAIL地址
			string MailUsername = "";	//系统参数－EMAIL帐户
			string MailPassword = "";	//系统参数－EMAIL密码
			string MailSMTP = "";  	//系统参数－SMTP服务器
			string To;          //收件人
			string Subject;     //邮件主题
			string Body;        //邮件内容
			string RealName;    //客户名称

			string Para = "0";					//参数类别：0邮件参数；1内容参数；2界面参数

			int Flag=0;

			//获取提交的参数
			if(Request.Params["PrevUrl"] != null && IsWebUrl(Request.Params["PrevUrl"].ToString()))	//操作返回地址
				Url = Request.Params["PrevUrl"].ToString(); 

			//加盟会员编号
			for(int i=0; i<chk_Person.Items.Count;i++)
			{
				if(chk_Person.Items[i].Selected == true)
				{
					Perid = Perid + "," + chk_Person.Items[i].Value.ToString(); 
					Flag = 1;
				}
			}

			if(Flag == 0)
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
			else
			{
				if (Perid.Length > 0)
					Perid = Perid.Substring(1);

				//加盟帐户密码
				Password = pu.ReplaceString(txt_Password.Text.ToString()); 
				// Only the MD5 hex digest reaches the database.
				Password = FormsAuthentication.HashPasswordForStoringInConfigFile(Password.ToString(),"MD5");
	
				//是否发送邮件
				SendMail = "0";
				if(chk_SendMail.Checked==true)
				{
					SendMail = "1"; 
				}

				//系统参数－邮件
				SqlDataReader dr_Parameter_Mail=pm.System_Parameter_Mail(Para);
				// When no mail parameters come back, the mail settings stay empty strings and the
				// password update still runs.
				if(dr_Parameter_Mail != null)
				{
					WebName     = dr_Parameter_Mail["WebName"].ToString();
					MailFrom    = dr_Parameter_Mail["MailFrom"].ToString();
					MailUsername= dr_Parameter_Mail["MailUsername"].ToString();
					MailPassword= dr_Parameter_Mail["MailPassword"].ToString();
					MailSMTP    = dr_Parameter_Mail["MailSmtp"].ToString();
					dr_Parameter_Mail.Close();
				} 
	
				//修改加盟帐户密码操作
				string id = Perid;
				string[] str_li = id.Split(',');
                // Each id gets its own UPDATE, so an id with no matching row changes nothing and
                // the others still go through.
                for (int i = 0; i < str_li.Length; i++)        //循环操作记录
				{
					SqlStr = "Update [bst_Person_Account] Set Password='" + Password + "' Where Perid=" + str_li[i].ToString().Trim();
					dr.UpdateData(SqlStr);
				}
			
				//发送邮件通知
				if(SendMail == "1")
				{
					// The same OR list as in Init_Info is rebuilt, here to fetch each account's
					// Email.
					SqlStr = "Select Perid,Username,Email From [bst_Person_Account] Where (Perid=" + str_li[0].ToString().Trim();
					for(int i=1;i<str_li.Length;i++)
					{
						if(pu.IsNumeric(str_li[i].ToString().Trim()))
							SqlStr = SqlStr + " or Perid=" + str_li[i].ToString().Trim();
					}
					SqlStr += ") Order By RegDate Desc";

					SqlDataReader dr_Boodroom=dr.ReaderRows(SqlStr);
					while(dr_Boodroom.Read())
					{
						RealName = dr_Boodroom["Username"].ToString(); //客户名称
						To = dr_Boodroom["Email"].ToString();           //收件人
						Subject = "您的新密码 - 来自" + WebName;        //主题
						// The body uses txt_Password as typed, before ReplaceString and hashing,
						// so the member receives the usable password rather than the stored
						// digest.
						Body = RealName+"，您好！\n\n您在"+WebName+"的新密码是："+txt_Password.Text.ToString()+"，请及时用新密码登陆到网站并修改该密码。\n\n"+WebName+"\n"+System.DateTime.Now.ToShortDateString(); //内容
						string flg = pu.SendMail(To,Subject,Body,MailFrom,MailUsername,MailPassword,MailSMTP,"text");
					}
					dr_Boodroom.Close();
				}

				// The alert runs even when no mail setting was found.
				Response.Write("<script>alert('密码修改成功！');location.href='" + ScriptString(Url) + "';</script>");
			}
		}
		#endregion

		private static bool IsWebUrl(string url)
		{
			string u = url.TrimStart().Replace("\t", "").Replace("\r", "").Replace("\n", "");
			if(u.Length > 1 && (u[0] == '/' || u[0] == '\\') && (u[1] == '/' || u[1] == '\\'))
				return false;
			int colon = url.IndexOf(':');
			int delim = url.IndexOfAny(new char[] { '/', '?', '#' });
			if(colon < 0 || (delim >= 0 && delim < colon))
				return true;
			string scheme = url.Substring(0, colon);
			return String.Compare(scheme, "http", true) == 0 || String.Compare(scheme, "https", true) == 0;
		}

		private static string ScriptString(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(char c in s)
			{
				if(c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
					sb.AppendFormat("\\u{0:x4}", (int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
