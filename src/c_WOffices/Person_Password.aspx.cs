/*
 * Lets a signed-in office session give one new password to a chosen set of member accounts and, if
 * asked, email it to each of them. Page_Load checks the session and calls Page_Valid on every
 * request; only on the first load does Bind read the comma-separated ids in the Param request
 * value and list the matching accounts as pre-checked boxes. On submit, btn_Submit_Click gathers
 * the ids still checked and writes the MD5 hash of the new password to each account. It then reads
 * the mail settings for pub_Subid, mails each account if chk_SendMail is checked, and sends the
 * browser to PrevUrl or back to this page.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	public class Person_Password : System.Web.UI.Page
	{
		protected CheckBoxList chk_Person;
		protected TextBox txt_Password;
		protected RequiredFieldValidator rfv_Password;
		protected CheckBox chk_SendMail;
		protected Button btn_Submit;
		protected Label lbl_Error;

		#region 声明全局变量
		/// <summary>
		/// Set from the session in Page_Load on every request, so btn_Submit_Click, which runs
		/// after Load, can read it.
		/// </summary>
		public string pub_Subid;
		Publics toolPub = new Publics();
		Offices dal = new Offices();
		Database daldatabase = new Database();
		Systems dalsys = new Systems();
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查用户是否已登录，如未登录则返回到登陆页面

			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			// Response.Redirect(url) ends the request, so this ToString is not reached when Subid
			// is missing.
			pub_Subid = Session["Subid"].ToString();

			// Runs on postbacks too, so a submit click goes through the same SuperName/Subid check
			// against dal before any update.
			Page_Valid();
			if (!Page.IsPostBack)
			{
				// Runs only on the first request; on postback the checkbox list comes back from
				// view state with the user's unchecked boxes, which btn_Submit_Click reads.
				Bind();
			}
		}

		#region 判断是否有此操作权限
		private void Page_Valid()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string paramSuperName = Session["SuperName"].ToString();
				string paramSubid = Session["Subid"].ToString();
				//验证登录信息
				if(dal.System_Subweb_Valid(paramSuperName, paramSubid))
				{
				}
				else
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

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
			Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		#region 绑定会员信息
		private void Bind()
		{
			string strSQL;
			string strPerid = "";
			int flag=1;

			//判断查询条件是否存在
			if(Request.Params["Param"]!=null)
			{
				if(Request.Params["Param"].ToString() !=null)
					strPerid = toolPub.ReplaceString(Request.Params["Param"].ToString());
				else
					flag = 0;
			}
			else
				flag = 0;
               
			if(flag == 0)
			{
				Response.Write("<script>alert('请选择会员！');window.close();</script>");
				return;
			        
			}

				string[] strTemp;
				// Only the first id decides whether the page goes on; later ids that fail
				// IsNumeric are silently dropped below.
				strTemp = strPerid.Split(',');

				if(!toolPub.IsNumeric(strTemp[0].ToString().Trim()))
				{
					Response.Write("<script>alert('请选择会员！');window.close();</script>");
					return;
				}

				strSQL = "Select Perid,Username From [bst_Person_Account] Where (Perid=" + strTemp[0].ToString().Trim();
				// Example: Param "12,abc,7" gives parts 12, abc and 7, and the WHERE clause
				// becomes (Perid=12 or Perid=7).
				for(int i=1; i<strTemp.Length; i++)
				{
					if(toolPub.IsNumeric(strTemp[i].ToString().Trim()))
						strSQL = strSQL + " or Perid=" + strTemp[i].ToString().Trim();
				}
				strSQL = strSQL + ") Order By RegDate Desc";

			//创建只读的DataReader类
			SqlDataReader dataReader;
			// Each row becomes one list item, with Username as its text and Perid as its value,
			// newest RegDate first.
			dataReader = daldatabase.ReaderRows(strSQL);

			while(dataReader.Read())
			{
				//绑定会员复选框列表
				chk_Person.Items.Add(new ListItem(dataReader["Username"].ToString(), dataReader["Perid"].ToString() ));
				//默认全部选中
				chk_Person.Items[chk_Person.Items.Count-1].Selected =true;
			}
			dataReader.Close();
		}

		#endregion

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Defaults to this page's own path; PrevUrl replaces it only when IsPlainLocalUrl
			// accepts it.
			string strSQL,strPrevUrl = Request.CurrentExecutionFilePath.ToString();
			string strPerid="";
			string strNewPassword, strSendMail;
			string strWebName="", strMailFrom="", strMailUsername="", strMailPassword="", strMailSmtp="";
			string strEmailMailTo;
			string strEmailSubject;
			string strEmailBody;
			string pub_strSubid = pub_Subid;

			if(Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()))
				strPrevUrl =  Request.Params["PrevUrl"].ToString();

			//判断：是否有选择会员
			int flag=0;
			// Builds a string with a leading comma, e.g. ",12,7", which the Substring(1) below
			// trims to "12,7"; only checked items whose value passes IsNumeric are added.
			for (int i=0; i<chk_Person.Items.Count; i++)
			{
				if (chk_Person.Items[i].Selected && toolPub.IsNumeric(chk_Person.Items[i].Value.ToString().Trim()))
				{
					strPerid += "," + chk_Person.Items[i].Value.ToString().Trim();
					flag=1;
				}
			}
			if (flag==0)
			{
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}

			//处理并获取会员的Perid
			if (strPerid.Length>0)
				strPerid = strPerid.Substring(1);


			//加密会员登陆密码
			strNewPassword = toolPub.ReplaceString(txt_Password.Text.ToString());
			// Stores the hash of the text after ReplaceString, while the email below quotes
			// txt_Password.Text as typed.
			strNewPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strNewPassword.ToString(), "MD5");

			//接收参数
			strSendMail="0";
			if(chk_SendMail.Checked)
			{
				strSendMail="1";
			}
			//读取网站邮件参数
			SqlDataReader dataReaderOption = dalsys.System_Parameter_Mail(pub_strSubid);
			// With no settings row the mail strings stay empty, and the password update below
			// still runs.
			if (dataReaderOption != null)
			{
				strWebName = dataReaderOption["WebName"].ToString();
				strMailFrom = dataReaderOption["MailFrom"].ToString();
				strMailUsername = dataReaderOption["MailUsername"].ToString();
				strMailPassword = dataReaderOption["MailPassword"].ToString();
				strMailSmtp = dataReaderOption["MailSmtp"].ToString();
				dataReaderOption.Close();
			}

			//执行修改密码
			string[] strTemp;
			strTemp = strPerid.Split(',');
			// One UPDATE per id; each id has already passed IsNumeric when it was collected.
			for (int i=0; i<strTemp.Length; i++)
			{
				strSQL = "Update [bst_Person_Account] Set Password='" + strNewPassword + "' Where Perid=" + strTemp[i].ToString().Trim();
				daldatabase.UpdateData(strSQL);
			}

			//发送Email通知
			if(strSendMail=="1")
			{
				//获取会员的Email地址
				strSQL = "Select Perid,Username,Email From [bst_Person_Account] Where (Perid=" + strTemp[0].ToString().Trim();
				// Rebuilds the same OR list from strTemp so that one query returns every changed
				// account together with its Email.
				for(int i=1; i<strTemp.Length; i++)
				{
					if(toolPub.IsNumeric(strTemp[i].ToString().Trim()))
						strSQL = strSQL + " or Perid=" + strTemp[i].ToString().Trim();
				}
				strSQL = strSQL + ") Order By RegDate Desc";

				//创建只读的DataReader类
				SqlDataReader dataReader;
				dataReader = daldatabase.ReaderRows(strSQL);

				// Sends one text mail per returned row, using the SMTP settings read above.
				while(dataReader.Read())
				{
					strEmailMailTo = dataReader["Email"].ToString();
					strEmailSubject = "您的新密码 - 来自"+ strWebName;
					strEmailBody = dataReader["Username"].ToString() + "，您好！\n\n" +
						"您在" + strWebName + "的新密码是：" + txt_Password.Text.ToString() +
						"，请及时用新密码登陆到网站并修改该密码。\n\n" + strWebName + "\n" + DateTime.Now.ToShortDateString();

					//参数分别是：接收者邮件地址，邮件标题，邮件内容，发送者邮件地址，SMTP验证用户名，验证密码，SMTP服务器地址，邮件格式（text|html）
					toolPub.SendMail(strEmailMailTo, strEmailSubject, strEmailBody, strMailFrom, strMailUsername, strMailPassword, strMailSmtp, "text");
				}
				dataReader.Close();
			}

			// The alert runs first, then the browser goes to strPrevUrl.
			Response.Write("<script>alert('密码修改成功！');location.href='" + strPrevUrl + "';</script>");
		}
	

	}
}
