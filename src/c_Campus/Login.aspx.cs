/*
 * Handles sign-in for campus accounts. Page_Load requires a Subid in session and otherwise sends
 * the visitor to the site index. On first load it reads site parameters, which can end the
 * response with a closed-site notice. The image button handler hashes the entered password, looks
 * up the account and, on a match, records the login. It then stores the account details in session
 * and redirects; a failed login writes a script alert that sends the browser back.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;
 
namespace DranoVio.c_Campus
{
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_Username;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Username;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.ImageButton ibn_Submit;

		public string  pub_WebName;
		public string  pub_WebDomain;
		public string  pub_Subid;

		Publics publics = new Publics();
		Database database = new Database();
		CampusDB campusad = new CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Subid must already be in session; without it this page does nothing but redirect to
			// the index.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Site parameters are read only on the first request, so pub_WebName and
				// pub_WebDomain stay empty on postbacks.
				if (!Page.IsPostBack)
				{
					PageLoad_System_Parameter();
				}
			}

		}

		void PageLoad_System_Parameter()
		{
			Systems SystemSet = new Systems(); 
			System.Data.SqlClient.SqlDataReader dr = SystemSet.System_Parameter_Title (pub_Subid);
			if (dr!=null)
			{
				// When WebState reads "False", the close message is written and Response.End stops
				// the request, so name and domain are never read.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write (dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();				
				}
				pub_WebName  = dr["WebName"].ToString();
				pub_WebDomain  = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		protected void ibn_Submit_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{

			string SQL_STRING, GetId, GetSetting, GetBeginDate, GetEndDate;
			
			string GetUsername = publics.ReplaceString(txt_Username.Text.ToString());
			string GetPassword = publics.ReplaceString(txt_Password.Text.ToString());
			string GetIP = publics.ReplaceString(Request.UserHostAddress.ToString());

			// The MD5 hash, not the typed text, is what the lookup and the comparison below use,
			// so stored Password values must hold the same hash form.
			GetPassword = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile (GetPassword.ToString(), "MD5");
		
			System.Data.SqlClient.SqlDataReader dr  =  campusad.Campus_Account_Login (GetUsername,GetPassword);

			if (dr.Read()) 
			{
				// This is an ordinal, case-sensitive string comparison, so the stored hash must
				// match the exact text form the hashing call produces.
				if (GetPassword == dr["Password"].ToString())
				{
					GetId = dr["Camid"].ToString();
					GetSetting = dr["UserSetting"].ToString();
					GetBeginDate = dr["BeginDate"].ToString();
					GetEndDate = dr["EndDate"].ToString();

					// Quotes in the IP and username are doubled before being placed in the SQL
					// text, while Camid is inserted as read from the row.
					SQL_STRING = "Update [bst_Campus_Account] Set LoginDate=Getdate(),LoginNum=LoginNum+1,ClientIp='" + GetIP.Replace("'", "''") +  "' Where Camid=" + GetId +  " And Username='" + GetUsername.Replace("'", "''") +  "'";
					database.UpdateData (SQL_STRING);
					 
					Session["Camid"] = GetId;
					Session["camUsername"] = GetUsername;
					Session["camSetting"] = GetSetting;
					// camTerm is "1" only when the current time lies within BeginDate and EndDate,
					// bounds included. Convert.ToDateTime throws if either column is empty or
					// cannot be parsed.
					if (Convert.ToDateTime(GetBeginDate) <= System.DateTime.Now &&	Convert.ToDateTime(GetEndDate) >= System.DateTime.Now)
						Session["camTerm"] = "1";
					else
						Session["camTerm"] = "0";

					string PrevUrl;
					// Prevurl is followed only when IsLocalUrl accepts it; otherwise the user
					// lands on UserCenter.aspx.
					if (Request.Params["Prevurl"]!=null && Publics.IsLocalUrl(Request.Params["Prevurl"].ToString()))
						PrevUrl = Request.Params["Prevurl"].ToString();
					else
						PrevUrl = "UserCenter.aspx";

					dr.Close();
					// The reader is closed first because Response.Redirect ends the request, so no
					// later line in this method runs.
					Response.Redirect(PrevUrl);
				}
				else
				{
					dr.Close();
					Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
					return;
				}
				dr.Close();
			}
			else
			{
				dr.Close();
				Response.Write("<script>alert('登录失败！请检测您的用户名和密码');history.back(-1);</script>");
			}
		}
	}
}
