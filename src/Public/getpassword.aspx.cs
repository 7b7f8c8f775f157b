/*
 * Resets a forgotten password for one of four account kinds and mails the new one to the user. On
 * the first request only the site state is checked. On submit, the chosen kind picks the account
 * table, and the username and email must match a row. Mail settings and the HTML template
 * ../Public/MailPassword.htm then build the message. The stored password is replaced with the MD5
 * hash of the new one only after the mail is sent, and each outcome is reported by a script alert
 * that goes back one page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;

namespace DranoVio.Public
{
	/// <summary>
	/// 密码找回平台 创建于2007年09月06日
	/// </summary>
	public class GetPassword: Page
	{
		/// <summary>
		/// 该文件的状态信息
		/// </summary>
		public string pub_WebName;
		
		protected System.Web.UI.WebControls.DropDownList ddl_UserType;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserType;
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;

		DranoVio.Components.Publics bll=new DranoVio.Components.Publics();
		DranoVio.Components.Database bllDB=new DranoVio.Components.Database();
		DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();

		private void Page_Load(object sender, System.EventArgs e) 
		{
			//在此处放置代码，以初始化页面
			if(Page.IsPostBack==false)
			{
				//验证站点状态			
				DranoVioInit();
			}			
		}

		#region 验证站点状态以及绑定站点设置数据
		
		/// <summary>
		/// 读取站点状态信息以及提供其它页面调用的状态信息 创建于2007年08月28日
		/// </summary>
		private void DranoVioInit()
		{
			// Board 0 settings. A WebState of False writes CloseInfo and ends the request.
			int boardid=0;
			DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
			
			//绑定站点设置数据
			SqlDataReader myReader=bllSystem.System_Parameter_Title(boardid.ToString());
			if(myReader!=null)
			{
				//验证站点状态	
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}

				this.pub_WebName=myReader["WebName"].ToString();

				myReader.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		/// <summary>
		/// 提交操作 创建于2007年09月06日
		/// </summary>
		protected void btn_Submit_Click(Object sender, EventArgs e)
		{
			// boardid 0 selects the mail settings read below. strSql stays empty if the chosen
			// user type matches none of the four cases.
			string boardid="0";
			string strSql="";
			string strFlag="";		
									
			string strType=bll.ReplaceString(ddl_UserType.SelectedValue.ToString());
			string strUser=bll.ReplaceString(txt_Username.Text.ToString());
			string strEmail=bll.ReplaceString(txt_Email.Text.ToString());			
				
			string strPassword;
			string strMD5;
											
			//随机密码
			byte[] rdBytes=new byte[4];
			using(RNGCryptoServiceProvider rd=new RNGCryptoServiceProvider())
			{
				rd.GetBytes(rdBytes);
			}
			// The four random bytes become a uint. Taking it modulo 899999 gives 0 to 899998, so
			// the password always has six digits, from 100000 to 999998.
			strPassword=(100000+(int)(BitConverter.ToUInt32(rdBytes,0)%899999)).ToString();
			
			//MD5密码
			strMD5=FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword,"MD5");
			
			// The user type picks both the table and the strFlag label used in the mail. The
			// update switch below repeats the same choice, so the two switches must stay in step.
			switch(strType)
			{
				case "person":
					strFlag="个人";
					strSql="Select Email From [bst_Person_Account] Where Username='"+strUser+"' And Email='"+strEmail+"'";
					break;
				case "company":
					strFlag="企业";
					strSql="Select Email From [bst_Company_Account] Where Username='"+strUser+"' And Email='"+strEmail+"'";
					break;
				case "train":
					strFlag="培训";
					strSql="Select Email From [bst_Train_Account] Where Username='"+strUser+"' And Email='"+strEmail+"'";
					break;
				case "campus":
					strFlag="院校";
					strSql="Select Email From [bst_Campus_Account] Where Username='"+strUser+"' And Email='"+strEmail+"'";
					break;				
			}	
					
			// ReaderFlag decides whether a matching account exists; mail settings are read only
			// when it returns true.
			if(bllDB.ReaderFlag(strSql)==true)
			{
				//邮件设置
				SqlDataReader myReader=bllSystem.System_Parameter_Mail(boardid);
				if(myReader!=null)
				{
					//从数据库中获取设置的邮件信息	
					string strWebName = myReader["WebName"].ToString();
					string strWebDomain = myReader["WebDomain"].ToString();
					string strMailFrom = myReader["MailFrom"].ToString();
					string strMailUsername = myReader["MailUsername"].ToString();
					string strMailPassword = myReader["MailPassword"].ToString();
					string strMailSmtp = myReader["MailSmtp"].ToString();	
					string strMailTitle="您已成功取回密码 - 来自"+strWebName; 
														

					//读取电子邮件内容并生成HTML代码
					StreamReader fin=new StreamReader(Server.MapPath("../Public/MailPassword.htm"),Encoding.Default);
					string strMailBody=fin.ReadToEnd();
					fin.Close();
					
					//赋值替换 将邮件中的相关信息进行替换
					strMailBody=strMailBody.Replace("Html_WebName", strWebName); 
					strMailBody=strMailBody.Replace("Html_WebDomain", strWebDomain); 
					strMailBody=strMailBody.Replace("Html_UserType", strFlag); 
					strMailBody=strMailBody.Replace("Html_Username", strUser); 
					strMailBody=strMailBody.Replace("Html_Date", DateTime.Now.ToShortDateString()); 
					strMailBody=strMailBody.Replace("Html_Password", strPassword); 

					//发送HTML格式的邮件
					string strMsg=bll.SendMail(strEmail, strMailTitle, strMailBody, strMailFrom, strMailUsername, strMailPassword, strMailSmtp, "html");        
	
					myReader.Close();	

					// Any SendMail result other than 1 returns here. The stored password therefore
					// changes only after the mail carrying the new one has been sent.
					if(strMsg!="1")
					{
						Response.Write("<script>alert('邮件发送失败，请稍后再试！');history.back(-1);</script>");
						return;
					}
					// Rows are matched on the same username and email that were checked above.
					switch(strType)
					{
						case "person":
							bllDB.UpdateData("Update [bst_Person_Account] Set Password='"+strMD5+"' Where Username='"+strUser+"' And Email='"+strEmail+"'");
							break;
						case "company":
							bllDB.UpdateData("Update [bst_Company_Account] Set Password='"+strMD5+"' Where Username='"+strUser+"' And Email='"+strEmail+"'");
							break;
						case "train":
							bllDB.UpdateData("Update [bst_Train_Account] Set Password='"+strMD5+"' Where Username='"+strUser+"' And Email='"+strEmail+"'");
							break;
						case "campus":
							bllDB.UpdateData("Update [bst_Campus_Account] Set Password='"+strMD5+"' Where Username='"+strUser+"' And Email='"+strEmail+"'");
							break;				
					}	
					Response.Write("<script>alert('您已成功取回密码，请登录到您的邮箱获取新密码！');history.back(-1);</script>");	
				}	
				else
				{
					Response.Write("<script>alert('邮件设置读取失败，请稍后再试！');history.back(-1);</script>");
				}
			}
			else
			{
				Response.Write("<script>alert('没有找到该会员，请提交正确的用户名和邮件地址！');history.back(-1);</script>");
			}
		}
	}
}
