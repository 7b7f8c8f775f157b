/*
 * Registers a new personal member. Page_Load needs a Subid in session and loads the site's open
 * state and name. On submit, the agreement box must be checked and the username and email must not
 * already exist. The account is then created, and a nonzero id from Person_Account_Add counts as
 * success. After that come a basic resume record, optional forum registration and login, and an
 * optional welcome mail built from an HTML template. Finally, Perid and perUsername are put in
 * session, which the other member pages treat as signed in, and the user is redirected to
 * Register_Ok.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// 个人会员注册
	/// </summary>
	public class Register : System.Web.UI.Page
	{
		//定义变量
		public string pub_WebName,pub_WebDomain,pub_Subid;

		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.TextBox txt_Password2;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.CheckBox chk_AcceptMail;
		protected System.Web.UI.WebControls.CheckBox chk_Agree;
		protected System.Web.UI.WebControls.ImageButton img_Submit;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
		protected System.Web.UI.WebControls.CompareValidator cov_Password2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Label lbl_Error;

		//公共类
		private DranoVio.Components.Publics cls_Publics=new DranoVio.Components.Publics();
		//数据访问类
		private DranoVio.Components.Database		data_Provider=new DranoVio.Components.Database();		//数据提供者
		//简历类
		private DranoVio.Components.ResumeDB		data_Resume=new DranoVio.Components.ResumeDB();		//简历
		//站点基本类
		private DranoVio.Components.Systems		data_Systems=new DranoVio.Components.Systems();			//站点基本设置

		private void Page_Load(object sender, System.EventArgs e)
		{
			//获得参数
			if (Session["Subid"]==null){Response.Redirect("../Index.aspx");}
			else
			{
				// Set on every request, including the submit postback, where img_Submit_Click
				// converts it to an int.
				pub_Subid=Session["Subid"].ToString();
			}

			// 在此处放置用户代码以初始化页面
			if (Page.IsPostBack==false)
			{
				//初始化站点信息
				Sys_Parameter_Title();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 站点参数
		//站点参数：标题
		private void Sys_Parameter_Title()
		{
			//定义变量
			System.Data.SqlClient.SqlDataReader		reader;

			//执行查询
			reader=data_Systems.System_Parameter_Title(pub_Subid);
			//操作数据记录
			if (reader!=null)
			{
				//站点状态
				if (reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				//站点域名
				pub_WebName=reader["WebName"].ToString();

				reader.Close();
			}
		}
		#endregion

		#region 注册后进行事务操作
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//定义变量
			string strSql,content,MailWebName,MailWebDomain,MailFrom,MailUserName,MailPassword,SmtpServer,sTitle;
			
			// Convert.ToInt32 needs pub_Subid to hold a number.
			int intSubid=Convert.ToInt32(pub_Subid);
			
			//表单变量
			int UserPerid;
			string strUsername			=cls_Publics.ReplaceString(this.txt_Username.Text.ToString());
			string strPassword			=cls_Publics.ReplaceString(this.txt_Password.Text.ToString());
			string strEmail				=cls_Publics.ReplaceString(this.txt_Email.Text.ToString());
			string strRegidteIp			=Request.UserHostAddress.ToString();
			// The hash is taken of the text after ReplaceString. The forum and mail steps below
			// use the plain text, not this hash.
			strPassword=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(), "MD5");

			//检测状态
			if (this.chk_Agree.Checked==false)
			{Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");return;}
			
			//判断是否已经注册
			strSql="Select Username,Email From [bst_Person_Account] Where Username='"+strUsername.Replace("'","''")+"' or Email='"+strEmail.Replace("'","''")+"'";
			// The OR query can match an existing user by either field, and only the reader's
			// current row is compared. A username match is reported before an email match. If that
			// row matches neither string exactly, registration continues.
			SqlDataReader reader=data_Provider.ReaderRow(strSql);
			if (reader!=null)
			{
				if (strUsername==reader["Username"].ToString())
				{
					Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
					reader.Close();
					return;
				}
				else if (strEmail==reader["Email"].ToString())
				{
					Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
					reader.Close();
					return;
				}
				reader.Close();
			}

			//返回会员ID
			UserPerid=data_Resume.Person_Account_Add(strUsername,strPassword,strEmail,strRegidteIp,intSubid);
			// A zero id is the failure signal. The error label is shown, and no session is set.
			if (UserPerid==0)
			{
				lbl_Error.Text="<br><br>注册失败，请检测您填写的数据是否符合标准！";
			}
			else
			{
				//简历基本资料
				data_Resume.Person_Basic_Add(UserPerid,strUsername);

				//BBS
				string bbsType=data_Systems.System_Parameter_BbsFlag(intSubid.ToString());
				// Forum registration and login happen only when the site's BBS flag is "1". Both
				// calls receive the typed password after ReplaceString.
				if (bbsType=="1")
				{
					DranoVio.Components.Discuz_User Discuz_User	=new DranoVio.Components.Discuz_User();
					bool bbsRegister=Discuz_User.Regedit(strUsername,cls_Publics.ReplaceString(this.txt_Password.Text.ToString()),strEmail);
					Discuz_User.Login(strUsername,cls_Publics.ReplaceString(this.txt_Password.Text.ToString()),false);//同步登陆
				}

				//检测状态
				reader=data_Systems.System_Parameter_Mail(intSubid.ToString());
				// Mail is sent only when MailRegister is "1". The reader is closed whether or not
				// mail goes out.
				if (reader!=null)
				{
					if (reader["MailRegister"].ToString()=="1")
					{//检测状态

						//获取站点配置信息
						MailWebName		=reader["WebName"].ToString();
						MailWebDomain	=reader["WebDomain"].ToString();
						MailFrom		=reader["MailFrom"].ToString();
						MailUserName	=reader["MailUsername"].ToString();
						MailPassword	=reader["MailPassword"].ToString();
						SmtpServer		=reader["MailSmtp"].ToString();
						sTitle			="您的帐号注册成功";

						// 处理模版
						StreamReader objStreamReader=new StreamReader(Server.MapPath("../Public/MailRegister.htm"),System.Text.Encoding.Default);
						content = objStreamReader.ReadToEnd();
						objStreamReader.Close();
						//替换变量
						content=content.Replace("Html_WebName",MailWebName.ToString());
						content=content.Replace("Html_WebDomain",MailWebDomain.ToString());
						content=content.Replace("Html_UserType","个人");
						content=content.Replace("Html_Username",strUsername.ToString());
						content=content.Replace("Html_Date",System.DateTime.Now.ToShortDateString());
						content=content.Replace("Html_Password",cls_Publics.ReplaceString(this.txt_Password.Text.ToString()));
			
						//发送Email给接收者
						string MailSend=cls_Publics.SendMail(strEmail,sTitle,content,MailFrom,MailUserName,MailPassword,SmtpServer,"html");
					}
					reader.Close();
				}

				//注册成功跳转页面
				Session["Perid"]		=UserPerid;
				Session["perUsername"]	=strUsername;
				Response.Redirect("Register_Ok.aspx");
			}
		}
		#endregion
	}
}
