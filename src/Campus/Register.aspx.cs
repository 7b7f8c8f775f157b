/*
 * Creates a new campus account from a sign-up form. On the first request the page reads site
 * parameters, and if the site is marked closed it writes the closing message and ends the
 * response. On submit it requires the agreement checkbox and rejects a username or email already
 * in the account table. It then takes the service period and feature setting from the level-0
 * service row and inserts the account through CampusDB. On success it may send a registration
 * email built from an HTML template, fills the session keys that Register_Ok needs, and redirects
 * there.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Data.SqlClient;
using System.IO;

using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Register : System.Web.UI.Page
	{
		/// <summary>
		/// pub_WebName and pub_WebDomain are public so the markup can read them. They are set only
		/// by Page_InitControl, which runs only when IsPostBack is false, so on a postback they
		/// stay null.
		/// </summary>
		public string pub_WebName;			//网站名称
		public string pub_WebDomain;		//网站路径
		
		private Publics dsoPublic=new Publics();
		private Database dsoDatabase=new Database();
		private CampusDB dsoCampus=new CampusDB();
		private Systems dsoSystem=new Systems();

		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
		protected System.Web.UI.WebControls.TextBox txt_Password2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
		protected System.Web.UI.WebControls.CompareValidator cov_Password2;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.CheckBox chk_Agree;
		protected System.Web.UI.WebControls.ImageButton img_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request loads the site parameters. This handler does not attach the
			// submit handler.
			if(!this.IsPostBack)
				Page_InitControl();
		}

		private void Page_InitControl()
		{
			int Parentid=0;
		
			//读取单位标题
			Systems dsoSystem= new Systems();
			// The site-parameter row is fetched with Parentid 0 passed as a string. A null reader
			// skips the block, so the page renders with null site names.
			SqlDataReader myReader=dsoSystem.System_Parameter_Title(Parentid.ToString());
			if (myReader!=null)
			{
				// Only the exact text "False" closes the site. Response.End stops the page after
				// CloseInfo is written, so the reader has to be closed before that call.
				if(myReader["WebState"].ToString()=="False" )
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName=myReader["WebName"].ToString();
				pub_WebDomain=myReader["WebDomain"].ToString();

				myReader.Close();
			}
		}		


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is attached to Load before the
		/// page lifecycle reaches that event.
		/// </summary>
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

		/// <summary>
		/// The steps run in this order: clean the inputs, hash the password, check agreement, check
		/// for duplicates, read the service defaults, insert, send mail, set the session, redirect.
		/// Any early exit writes an alert script and stores nothing.
		/// </summary>
		protected void img_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string strQuery;
			int intType=0;
			int Camid;
			string Campuson="";
			string strBdate,strEdate,StudentNum="0";
			// Every input passes through ReplaceString before it goes into SQL text or the stored
			// values. The password box is read again later for the email body.
			string campusUsername=dsoPublic.ReplaceString(txt_Username.Text.ToString());		//获取用户名
			string campusPassword=dsoPublic.ReplaceString(txt_Password.Text.ToString());	//获取用户密码
			string campusEmail=dsoPublic.ReplaceString(txt_Email.Text.ToString());			//获取用户邮箱
			string campusIP=Request.UserHostAddress.ToString();
			string strDefaultValue="0";
			// What is stored is the MD5 hex digest that HashPasswordForStoringInConfigFile makes
			// of the text after ReplaceString. A login check must apply the same two steps to get
			// a matching value.
			campusPassword=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(campusPassword.ToString(), "MD5");  //获取用户密码的Md5哈希值
			if(chk_Agree.Checked==false)
			{
				Response.Write("<script>alert('同意会员服务协议后才能注册！');history.back(-1);</script>");
			}
			else
			{
				// One query matches either the username or the email. Only the first row returned
				// is compared, and the username is checked first, so a clash on both shows the
				// username message. A null reader counts as no clash.
				strQuery="Select Username,Email From [bst_Campus_Account] Where Username='" + campusUsername + "' or Email='" + campusEmail + "'";
				SqlDataReader dr=dsoDatabase.ReaderRow(strQuery);
				if(dr!=null)
				{
					if(campusUsername==dr["Username"].ToString())
					{
						Response.Write("<script>alert('该用户名已经被注册，请使用其他用户名！');history.back(-1);</script>");
						dr.Close();
						return;
					}
					if(campusEmail==dr["Email"].ToString())
					{
						Response.Write("<script>alert('该邮件地址已被其他用户使用，请使用其他邮件地址！');history.back(-1);</script>");
						dr.Close();
						return;
					}
					dr.Close();
				}

				SqlDataReader myReader;
				// These defaults, today and three months from today, stay in force only if no
				// level-0 service row is returned.
				strBdate=DateTime.Now.Date.ToShortDateString();
				strEdate=System.DateTime.Now.AddMonths(3).ToShortDateString();	//设置默认会员有效时间
				strQuery="Select Setting,TermUnit,Terms,StudentNum From [bst_Campus_Service] Where Levelid=0";	//获取默认会员服务
				myReader=dsoDatabase.ReaderRow(strQuery);
				if (myReader!=null)
				{
					Campuson=myReader["Setting"].ToString();
					string TermUnit=myReader["TermUnit"].ToString();
					string Terms=myReader["Terms"].ToString();
					strBdate=DateTime.Now.Date.ToShortDateString();
					// When the service row exists, the end date comes from Public_ToDate using
					// that row's term unit and count. Convert.ToInt32 throws if Terms is not
					// numeric.
					strEdate=dsoPublic.Public_ToDate(TermUnit,Convert.ToInt32(Terms));
					StudentNum=myReader["StudentNum"].ToString();
					myReader.Close();
				}
				// Campus_Account_Add returns the new account id, and 0 is treated as failure.
				// intType is 0 on every call from here.
				Camid=dsoCampus.Campus_Account_Add(campusUsername,campusPassword,campusEmail,campusIP,Campuson,strBdate,strEdate,StudentNum,intType);		//添加用户资料
				if(Camid==0)
				{
					lbl_Error.Text="<br><br>注册失败，请检测您填写的数据是否符合标准！";
				}
				else
				{
					//读取邮件发送参数
					strDefaultValue="0";
					// Mail settings are read with key "0". A message is built only when
					// MailRegister is exactly "1". Registration goes on whatever SendMail returns.
					myReader=dsoSystem.System_Parameter_Mail(strDefaultValue);
					if (myReader!=null)
					{
						//判断是否需要邮件通告
						if(myReader["MailRegister"].ToString()=="1")
						{
							string strWebName=myReader["WebName"].ToString();
							string strWebDomain=myReader["WebDomain"].ToString();
							string strFrom=myReader["MailFrom"].ToString();
							string strUsername=myReader["MailUsername"].ToString();
							string strPassword=myReader["MailPassword"].ToString();
							string strSmtp=myReader["MailSmtp"].ToString();
							string strSubject="您的帐号注册成功";

							String strBody;
							// The template path is resolved relative to this page's folder and
							// read with the system default encoding. Each String.Replace below
							// replaces every occurrence of its placeholder.
							System.IO.StreamReader dsoStream=new System.IO.StreamReader(Server.MapPath("../Public/MailRegister.htm"),System.Text.Encoding.Default);
							strBody=dsoStream.ReadToEnd();
							dsoStream.Close();

							//模板变量
							strBody=strBody.Replace("Html_WebName",strWebName);
							strBody=strBody.Replace("Html_WebDomain",strWebDomain);
							strBody=strBody.Replace("Html_UserType","院校");
							strBody=strBody.Replace("Html_Username",campusUsername);
							strBody=strBody.Replace("Html_Date",System.DateTime.Now.ToShortDateString());
							// Html_Password receives the password as typed, after ReplaceString,
							// not the stored hash.
							strBody=strBody.Replace("Html_Password",dsoPublic.ReplaceString(txt_Password.Text.ToString()));
							string strResult=dsoPublic.SendMail(campusEmail,strSubject,strBody,strFrom,strUsername,strPassword,strSmtp, "html");
						}
						myReader.Close();
					}

					// Register_Ok reads Camid and camUsername and redirects to login without them.
					// camTerm becomes "1" when now lies between the begin and end dates,
					// inclusive, and "0" otherwise. Both dates are parsed back with
					// Convert.ToDateTime in the same culture as ToShortDateString. strBdate is
					// today at midnight, so the outcome depends only on strEdate.
					this.Session["Camid"]=Camid;				//获取用户ID
					this.Session["camUsername"]=campusUsername;			//获取用户名
					this.Session["camSetting"]=Campuson;		//获取用户专业版功能
					//开始判断用户有否服务期
					if(Convert.ToDateTime(strBdate)<=System.DateTime.Now && Convert.ToDateTime(strEdate)>=System.DateTime.Now)
						this.Session["camTerm"]="1";			//存在服务期内
					else
						this.Session["camTerm"]="0";			//不存在服务期内					
					
					// Response.Redirect ends the response by default, so nothing after it runs.
					Response.Redirect("Register_Ok.aspx");
				}
			}

		}
	}
}
