/*
 * Lets a logged-in company account view and change the subject and body of its auto-reply mail.
 * Page_Load requires a Subid in session; on the first request it checks the login, loads the site
 * settings (which can end the response when the site is closed), then fills both text boxes from
 * the account row matching the session's Comid and comUsername. Submit writes both fields back to
 * that same row and redirects to this page, which repeats the first-request path and shows the
 * saved values.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Mail_Template : Page
	{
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Filled by Load_Config from the site parameter row; they stay null if that row is not
		/// found.
		/// </summary>
		public string pub_WebName, pub_WebDomain, pub_Subid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.TextBox txt_Body;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.Label lbl_Error;
		private Publics myPublics = new Publics();
		private Database myDatabase = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the response, so a missing Subid stops all further
			// processing here.
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();

				// Only the first request loads data; on a postback the text boxes keep the user's
				// edits from view state, so btn_Submit_Click reads what was typed rather than the
				// stored values.
				if(!this.Page.IsPostBack)
				{
					Check_Login();
					Load_Config();
					Build_Info();
				}
			}
		}

		//检测用户帐号是否已经登录
		private void Check_Login()
		{
			// The current path is passed as Prevurl so the login page has somewhere to return to.
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}
		
		//读取网站配置信息
		void Load_Config()
		{
			Systems inSys = new Systems();
			SqlDataReader indr = inSys.System_Parameter_Title(pub_Subid);
			if (indr!=null)
			{
				// WebState is compared as text; when it is "False" the CloseInfo message is the
				// whole reply, and Response.End stops execution, which is why the reader is closed
				// first.
				if (indr["WebState"].ToString()=="False")
				{
						Response.Write(indr["CloseInfo"].ToString());
						indr.Close();
						Response.End();
				}

				pub_WebName = indr["WebName"].ToString();
				pub_WebDomain = indr["WebDomain"].ToString();
				indr.Close();
			}
		}

		//转义SQL字符串中的单引号
		private static string SqlSafe(string value)
		{
			// Doubles each single quote, so a'b becomes a''b and stays inside the quoted SQL
			// literal.
			return value.Replace("'","''");
		}

		//生成网页
		private void Build_Info()
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string strSQL;
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			SqlDataReader sdr;
			
			strSQL="Select AutoReplySubject,AutoReplyBody From [bst_Company_Account] Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			sdr=myDatabase.ReaderRow(strSQL);
			if (sdr!=null)
			{
				// DBNull.Value.ToString() is an empty string, so both tests check for an empty
				// value; an empty column leaves the text box as it is.
				if (sdr["AutoReplySubject"].ToString()!=System.DBNull.Value.ToString()&&sdr["AutoReplySubject"].ToString()!="")
					txt_Subject.Text=sdr["AutoReplySubject"].ToString();
				if (sdr["AutoReplyBody"].ToString()!=System.DBNull.Value.ToString()&&sdr["AutoReplyBody"].ToString()!="")
					txt_Body.Text=sdr["AutoReplyBody"].ToString();
				sdr.Close();
			}
		}
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string strSQL;
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			string _Subject = myPublics.ReplaceString(txt_Subject.Text.ToString());
			string _Body = myPublics.ReplaceRichString(txt_Body.Text.ToString());

			strSQL="Update [bst_Company_Account] Set AutoReplySubject='"+_Subject.ToString()+"',AutoReplyBody='"+_Body.ToString()+"' Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			myDatabase.UpdateData(strSQL);
			// Redirecting gives a fresh GET, so the page reloads the stored values and a browser
			// refresh does not post the form again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

	}
}
