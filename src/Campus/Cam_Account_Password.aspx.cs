/*
 * Lets a signed-in campus account change its password. On the first request Page_Load checks the
 * session and loads the site parameters. The submit postback re-checks the session itself, because
 * Page_Load skips both calls on postbacks. The click handler hashes the old and new passwords the
 * same way and confirms the old hash through Campus_Account_Login. Only then does it write the new
 * hash with a direct UPDATE keyed by the session's Camid and username.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Cam_Account_Password : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Systems_Parameter on the first request only; a postback runs on a new page
		/// instance and leaves it null.
		/// </summary>
		public string         pub_WebName;                                              //网站名称
		public string         pub_WebDomain;                                            //网站域名
		protected System.Web.UI.WebControls.TextBox txt_oldPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_oldPassword;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Password;
		protected System.Web.UI.WebControls.TextBox txt_Password2;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password2;
		protected System.Web.UI.WebControls.CompareValidator cvr_Password2;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		Publics dsoPub               = new Publics();                   //公共函数
		CampusDB dsoCampus           = new CampusDB();                  //招聘方数据库
		Database dsoDb               = new Database();                  //数据库连接类
		
		
		//=================================================
		//升序排列法载入页面，检测用户是否登陆，初始化参数
		//=================================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Check_User();                                                         //检测用户是否合法
				Systems_Parameter();                                                  //初始化系统参数
			}
		}

		//检测用户是否合法
		private void Check_User()
		{  
			// If either session key is missing, the user goes to the login page with the current
			// path as PrevUrl; Response.Redirect ends the request, so nothing after it runs.
			if(Session["Camid"]==null || Session["camUsername"]==null)                     //Session值为空跳转至用户登陆页面
			Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		
		//初始化系统参数
		private void Systems_Parameter()
		{
			int            Srl          = 0;
			Systems        dsoSystem    = new Systems();                   //系统参数类
			SqlDataReader  sdrSys;	      	
			
			//系统参数
			sdrSys = dsoSystem.System_Parameter_Title(Srl.ToString());
			if(sdrSys!=null)
			{
                // The returned reader is used as is, with no Read call here. When WebState is
                // "False" the close message is written and Response.End stops the page, so the
                // site-name fields are never set.
                if (sdrSys["WebState"].ToString() == "False")
                {                                                                 //当系统关闭时始终关闭
                    Response.Write(sdrSys["CloseInfo"].ToString()); sdrSys.Close(); Response.End();
                }
                pub_WebName             = sdrSys["WebName"].ToString();           //从系统参数表获得网站名
                pub_WebDomain           = sdrSys["WebDomain"].ToString();
				sdrSys.Close();                                                   //关闭对象
			}
		}

		#region Web Form 设计器生成的代码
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

		//===============
		//密码修改按钮
		//===============
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Checked again here because Page_Load does not run Check_User on postbacks; without
			// it the Session reads below would throw once the session has expired.
			if(Session["Camid"]==null || Session["camUsername"]==null)                            //Session值为空跳转至用户登陆页面
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string   sSql;
			
			//读取Session值
			string   Id           = Session["Camid"].ToString();                         //读取Session值
			string   varUser         = Session["camUsername"].ToString();                      
			
			// Both entries pass through the same ReplaceString and MD5 hashing, so the new hash is
			// stored in the same form that the old one is looked up in.
			string   varoldPassword  = dsoPub.ReplaceString(txt_oldPassword.Text.ToString());
			varoldPassword           = FormsAuthentication.HashPasswordForStoringInConfigFile(varoldPassword, "MD5");
			string   varPassword     = dsoPub.ReplaceString(txt_Password.Text.ToString());
			varPassword              = FormsAuthentication.HashPasswordForStoringInConfigFile(varPassword, "MD5");
			
			//检测用户名
			SqlDataReader sdr=dsoCampus.Campus_Account_Login(varUser,varoldPassword);
			// A returned row means the username and old-password hash matched; an empty result
			// leaves the password unchanged and only shows the error label.
			if(sdr.Read())
			{
				// Single quotes in each value are doubled so the value stays inside its SQL string
				// literal, e.g. a'b becomes 'a''b'.
				sSql = "Update [bst_Campus_Account] Set Password='"+varPassword.Replace("'","''")+"' Where Camid='"+Id.Replace("'","''")+"' And Username='"+varUser.Replace("'","''")+"'";
				dsoDb.UpdateData(sSql);                                            //执行SQL语句
                
				sdr.Close();
				// The alert script then reloads the same path as a fresh request, which drops the
				// posted form values.
				Response.Write("<script>alert('密码修改成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
			}
			else
			{
				sdr.Close();
				lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！";
			}
		}
	}
}
