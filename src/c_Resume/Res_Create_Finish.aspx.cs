/*
 * Final page of resume creation. On the first load it needs a sub-site in Session, sends users who
 * are not logged in to the login page, and shows the closed-site message if the site is off. It
 * then looks up the resume by the session's Perid and the request's Resid. From that row it builds
 * pub_UpdateUrl and pub_PreviewUrl, picking the update page and the preview's Lang from the
 * resume's LanguageSign; if no resume is found, it redirects to the error page.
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

namespace DranoVio.c_Resume 
{
	/// <summary>
	/// Res_Create_Finish 的摘要说明。
	/// </summary>
	public class Res_Create_Finish : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		/// <summary>
		/// Set only by web_ResumeDetect on the first load, so both URLs stay null on postbacks.
		/// </summary>
		public string pub_UpdateUrl;
		public string pub_PreviewUrl;
		Components.Publics dll = new Components.Publics();
		Components.Database data = new Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			//cSubSite检测
			if (Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					web_UserDetect();
					web_SystemDetect();
					web_ResumeDetect();
				}
			}
		}

		private void web_UserDetect()
		{
			string pub_Resid="0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
				pub_Resid = dll.ReplaceString(Request.Params["Resid"].ToString());

			// The login return path is written out in full here, unlike web_ResumeDetect, which
			// uses CurrentExecutionFilePath.
			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../c_Person/Login.aspx?Prevurl=../c_Resume/Res_Create_Finish.aspx?Resid=" + pub_Resid.ToString());
		}

		private void web_SystemDetect()
		{
			Components.Systems sys_dll = new Components.Systems();
			SqlDataReader dr = sys_dll.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				this.pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		private void web_ResumeDetect()
		{
			string pub_Sign,pub_Resid="0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "" && dll.IsNumeric(Request.Params["Resid"].ToString()))
				pub_Resid = dll.ReplaceString(Request.Params["Resid"].ToString());

			if (Session["Perid"]==null || Session["perUsername"]==null) 
				Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
			
			pub_Sign = Session["Perid"].ToString();

			//检测当前简历是否存在
			string pub_strSQL = "Select Resid,LanguageSign From [bst_Person_Resume] Where Perid=" + pub_Sign.ToString()  + " And Resid=" + pub_Resid.ToString();
			// A null reader is treated as no such resume for this person. A non-numeric Resid
			// falls back to 0.
			SqlDataReader dr = data.ReaderRow(pub_strSQL);
			if (dr != null)
			{
				// LanguageSign "1" selects Res_Resume_Update and Lang=1. Any other value,
				// including an empty one, selects Res_Resume_EnUpdate and Lang=2. For example,
				// Perid 7, Resid 12 and sign "2" give Browse/Index.aspx?Perid=7&Resid=12&Lang=2.
				if (dr["LanguageSign"].ToString()=="1")
				{
					pub_UpdateUrl="../c_Resume/Res_Resume_Update.aspx?Resid=" + pub_Resid;
					pub_PreviewUrl="../c_Resume/Browse/Index.aspx?Perid=" + pub_Sign + "&Resid=" + pub_Resid + "&Lang=1";
				}
				else
				{
					pub_UpdateUrl="../c_Resume/Res_Resume_EnUpdate.aspx?Resid=" + pub_Resid;
					pub_PreviewUrl="../c_Resume/Browse/Index.aspx?Perid=" + pub_Sign + "&Resid=" + pub_Resid + "&Lang=2";
				}
				dr.Close();
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=1001&PrevUrl=../c_Resume/");
				Response.End();
			}
		}
	}
}
