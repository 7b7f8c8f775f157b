/*
 * Handles the campus account login page. On the first load, Get_System_Parameter reads the site
 * parameters. If the site is closed, it writes the closing message and ends the response;
 * otherwise it fills pub_WebName and pub_WebDomain. Clicking the submit image button runs the
 * login: the inputs go through ReplaceString, the password is MD5-hashed, the account is looked up
 * and its login stats updated, and the account data is stored in the session. The user is then
 * redirected to a local Prevurl or to UserCenter.aspx.
 */
using System;
using System.Data.SqlClient; 
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Entity; 

using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Login : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Submit;

		private DranoVio.Components.Publics cls_Pub = new DranoVio.Components.Publics();
		private DranoVio.Components.Database cls_DB = new DranoVio.Components.Database();
		private DranoVio.Components.CampusDB cls_Cam = new DranoVio.Components.CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
				Get_System_Parameter();
		}

		#region 站点基本信息
		///<summary>站点基本信息</summary> 
		private void Get_System_Parameter()
		{
			//站点基本信息
			int ID = 0;
			DranoVio.Components.Systems cls_Sys = new DranoVio.Components.Systems();
			// Reads the parameter record for ID 0, passed as the string "0".
			SqlDataReader drSys = cls_Sys.System_Parameter_Title(ID.ToString());
			if(drSys != null)
			{
				// WebState is stored as text and compared with "False". On a closed site the
				// reader is closed before Response.End stops the page.
				if(drSys["WebState"].ToString()==System.Boolean.FalseString)
				{
					Response.Write(drSys["CloseInfo"].ToString());
					drSys.Close();
					Response.End();
				}
				//站点名称
				pub_WebName = drSys["WebName"].ToString();
				//站点域名
				pub_WebDomain = drSys["WebDomain"].ToString();
				drSys.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调了用是 ASP.NET Web 窗体设计器所必需的。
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
		
		#region 登录
		///<summary>登录</summary> 
		protected void ibn_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			string strSQL;
			string PrevUrl;
			string strUsername = cls_Pub.ReplaceString(txt_Username.Text.ToString());
			string strPassword = cls_Pub.ReplaceString(txt_Password.Text.ToString());
			string strClientIP = cls_Pub.ReplaceString(Request.UserHostAddress.ToString());
			// Produces an uppercase hex MD5 string, so the stored Password must use the same
			// format for the case-sensitive comparison below to match.
			strPassword = FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");
			//获取高校用户信息，验证登录
			SqlDataReader dr = cls_Cam.Campus_Account_Login(strUsername,strPassword);
			if(dr.Read())
			{
				// Checks the stored hash again, even though the lookup was already made with the
				// hash.
				if(strPassword==dr["Password"].ToString())
				{
					//改写登录信息
					string strCamid = dr["Camid"].ToString();
					string strCamSetting = dr["UserSetting"].ToString();
					string strBeginDate = dr["BeginDate"].ToString();
					string strEndDate = dr["EndDate"].ToString();
					// Records the login time, increments LoginNum and stores the client IP on the
					// matching account row.
					strSQL = "Update [bst_Campus_Account]"+" Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='"+strClientIP+"'"+" Where Camid="+strCamid+" And Username='"+strUsername+"'";
					cls_DB.UpdateData(strSQL);
					//保存到Session里
					Session["Camid"] = strCamid;
					Session["camUsername"] = strUsername;
					Session["camSetting"] = strCamSetting;
					// camTerm is "1" only when now falls within BeginDate to EndDate, both ends
					// included. An empty date string makes Convert.ToDateTime throw.
					if(Convert.ToDateTime(strBeginDate)<=System.DateTime.Now && Convert.ToDateTime(strEndDate)>=System.DateTime.Now)
						Session["camTerm"] = "1";
					else 
						Session["camTerm"] = "0";
					//转向页地址
					if(Request.Params["Prevurl"]!=null && Publics.IsLocalUrl(Request.Params["Prevurl"].ToString()))
						PrevUrl = Request.Params["Prevurl"].ToString();
					else
						PrevUrl="UserCenter.aspx";
					// The reader is closed before redirecting, because Response.Redirect ends the
					// response and the close after the if block is not reached.
					dr.Close();
					Response.Redirect(PrevUrl);
				}
				else
				{
					// A stored hash that differs gets the same generic alert as an unknown user,
					// followed by a browser back step.
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					dr.Close();
					return;
				}
				dr.Close();
			}
			else
			{
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
				dr.Close();
			}
		}
		#endregion
	}
}
