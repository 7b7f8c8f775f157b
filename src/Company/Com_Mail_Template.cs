/*
 * Lets a logged-in company account view and edit the subject and body of its auto-reply mail,
 * stored in the bst_Company_Account row matched by the session's Comid and comUsername. On first
 * load the page checks the login, checks that the site is open, and then fills the two text boxes
 * from that row. On submit the edited text passes through the Publics helpers, is written back
 * with an UPDATE, and the page redirects to itself so the saved values are loaded again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Com_Mail_Template 的摘要说明。
	/// </summary>
	public class Com_Mail_Template : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain, filled by get_website_reg; nothing else in this class reads them.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Subject;
		protected System.Web.UI.WebControls.TextBox txt_Body;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Body;
		protected System.Web.UI.WebControls.Label lbl_Error;

		/// <summary>
		/// Helper instances created with each page object, so each request gets its own.
		/// </summary>
		Publics pub = new DranoVio.Components.Publics();
		Database dt = new DranoVio.Components.Database();
		#region 自动生成代码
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置页面生成代码。
			if (!Page.IsPostBack)
			{
				// Login is checked first because the later steps read Comid and comUsername from
				// the session.
				LoginForward();
				get_website_reg();
				GetComMailTemplate();
			}
		}
		private void LoginForward()
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				// Response.Redirect ends the response by default, so no later step runs for a
				// visitor without a session.
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		#region 载入企业登陆信箱信件首部
		private void GetComMailTemplate()
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			String StrCmdText;
			String comid= Session["Comid"].ToString();
			String comUser = Session["comUsername"].ToString();

			SqlDataReader dr;
			StrCmdText="Select AutoReplySubject,AutoReplyBody From [bst_Company_Account] Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";
			dr=dt.ReaderRow(StrCmdText);
			if (dr != null)
			{
				// A column value overwrites the text box only when its text is non-empty;
				// otherwise the box keeps its markup default.
				if (dr["AutoReplySubject"].ToString()!=System.DBNull.Value.ToString() && dr["AutoReplySubject"].ToString()!="")
        		{
					txt_Subject.Text=dr["AutoReplySubject"].ToString();
				}
				if (dr["AutoReplyBody"].ToString()!=System.DBNull.Value.ToString() && dr["AutoReplyBody"].ToString()!="")
				{ 
					txt_Body.Text=dr["AutoReplyBody"].ToString();
				}
				dr.Close();
			}
		}
		#endregion
		private void get_website_reg()
		{
			int pub_Webid;
			pub_Webid=0;
			Systems sys= new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr=sys.System_Parameter_Title(pub_Webid.ToString()); 
			if (dr!=null)
			{
				// When WebState reads "False" the site is closed: CloseInfo is written, and
				// Response.End stops the page before the name and domain are read.
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#region 信件首部保存
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			String StrCmdText;
			String comid= Session["Comid"].ToString();
			String comUser = Session["comUsername"].ToString();

			String subject,body;
			// The subject and the body go through different Publics helpers; the body uses the
			// rich-text variant.
			subject=pub.ReplaceString(txt_Subject.Text.ToString());
			body=pub.ReplaceRichString(txt_Body.Text.ToString());

			StrCmdText="Update [bst_Company_Account] ";

			StrCmdText=StrCmdText+ "Set AutoReplySubject='"+subject.ToString()+"',";
			StrCmdText=StrCmdText+ "AutoReplyBody='"+body.ToString()+"' ";
			StrCmdText=StrCmdText+ "Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";

			dt.UpdateData(StrCmdText);
			// Redirecting to the bare path reloads the page as a fresh request, so
			// GetComMailTemplate shows the stored text and a browser refresh does not post the
			// form again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
