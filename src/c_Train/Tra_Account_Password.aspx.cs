/*
 * Lets a signed-in training account change its login password. Page_Load needs Subid in session;
 * on the first request Check_User sends visitors without Traid or traUsername to the login page,
 * and Check_WebState either stops with the site's closure text or loads pub_WebName and
 * pub_WebDomain. btn_Submit_Click cleans and MD5-hashes the old and new passwords and confirms the
 * old hash through Train_Account_Login. Only after that check does it write the new hash to
 * bst_Train_Account for the session's Traid and Username.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DranoVio.c_Train
{
	/// <summary>
	/// 会员中心代表修改登录密码。 的摘要说明。
	/// </summary>
	public class Tra_Account_Password : System.Web.UI.Page
	{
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
		/// <summary>
		/// Public fields the markup can read; pub_WebName and pub_WebDomain are set only by
		/// Check_WebState, so they stay null on postbacks, where it is skipped.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;

		DranoVio.Components.Publics M_pub =new DranoVio.Components.Publics();
		DranoVio.Components.TrainDB Train = new DranoVio.Components.TrainDB();
		DranoVio.Components.Database	Db	= new DranoVio.Components.Database();

		#region 检查状态
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) 
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid		= Session["Subid"].ToString();
				if(!this.Page.IsPostBack)
				{
					Check_User();
					Check_WebState();
				}
			}
		}
	
		#region 检查用户是否登录，否则导向登录页面
		private void Check_User()
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 检查是否关闭网站
		private void Check_WebState()
		{
			DranoVio.Components.Systems Sys	= new DranoVio.Components.Systems();
			SqlDataReader rdr;
			// Columns are read without calling Read, so the returned reader must already sit on
			// its row; null means no parameter row and leaves the site names unset.
			rdr=Sys.System_Parameter_Title(pub_Subid);
			if(rdr!=null)
			{
				// Only the exact text "False" closes the site; Response.End stops the request
				// there, so the reads below never touch the closed reader.
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();
				}
				pub_WebName					= rdr["WebName"].ToString();
				pub_WebDomain				= rdr["WebDomain"].ToString();
				rdr.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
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
		#endregion

		#region 确定修改
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request, so the session reads below only run when both
			// keys exist.
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strSql;
			string Traid		= Session["Traid"].ToString();
			string Username	= Session["traUsername"].ToString();
			// Old and new text pass through the same ReplaceString step before hashing, so a match
			// needs the stored hash to come from text cleaned the same way; the hash comes back as
			// a hex string.
			string oldPassword	= M_pub.ReplaceString(txt_oldPassword.Text.ToString());
			oldPassword			= System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(oldPassword,"MD5");
			string Password		= M_pub.ReplaceString(txt_Password.Text.ToString());
			Password			= System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Password,"MD5");

			// A row back means Username and the old hash match an account; no row keeps the stored
			// password and shows the error instead.
			SqlDataReader rdr	= Train.Train_Account_Login(Username,oldPassword);
			if (rdr.Read())
			{
				// The hash is hex text and Traid comes from session, so only Username gets its
				// single quotes doubled.
				strSql	= "Update [bst_Train_Account] Set Password='" + Password.ToString() + "' Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString().Replace("'","''") +"'";
				Db.UpdateData(strSql);
				rdr.Close();
				// The alert script reloads the current path, which clears the form and runs the
				// first-load checks again.
				Response.Write("<script>alert('密码修改成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() +"';</script>");
			}
			else { rdr.Close(); lbl_Error.Text ="<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 旧密码不正确！"; }
		}
		#endregion
	}
}
