/*
 * Serves the last page of resume creation. After the session and site-open checks, Create_Session
 * looks up the resume by Perid and Resid and fills pub_UpdateUrl and pub_PreviewUrl. The resume's
 * LanguageSign picks the update page and the Lang value in those links.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Create_Finish 的摘要说明。
	/// </summary>
	public class Res_Create_Finish : System.Web.UI.Page
	{
		public string pub_WebName;
		/// <summary>
		/// Set only by Create_Session when the resume row is found; otherwise it stays null.
		/// </summary>
		public string pub_UpdateUrl;
		public string pub_PreviewUrl;

		DranoVio.Components.Publics DranoVio = new DranoVio.Components.Publics();
		DranoVio.Components.Database DatabaseCon = new DranoVio.Components.Database();
	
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
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				GetPersonIDCookie();
				Parameter_Title();
				Create_Session();
			}
		}

		#region GetPersonIDCookie
		public void GetPersonIDCookie()
		{
			string Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Resid = DranoVio.ReplaceString(Request.Params["Resid"].ToString());
			}
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				// Unlike the other session checks, Prevurl here is a fixed relative path to this
				// page rather than the current execution path.
				Response.Redirect("../Person/Login.aspx?Prevurl=../Resume/Res_Create_Finish.aspx?Resid="+Resid.ToString());
				return;
			}
		}
		#endregion

		#region Parameter_Title
		public void Parameter_Title()
		{
			int PItemID = 0;
			DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
			SqlDataReader dr_Parameter = Systems.System_Parameter_Title(PItemID.ToString());
			if (dr_Parameter != null)
			{
				if(dr_Parameter["WebState"].ToString() == "False")
				{
					Response.Write(dr_Parameter["CloseInfo"].ToString());
					dr_Parameter.Close();
					Response.End();
				}
				else
				{
					pub_WebName = dr_Parameter["WebName"].ToString();
				}	
				dr_Parameter.Close();
			}
		}
		#endregion

		#region Create_Session
		public void Create_Session()
		{
			string Resid = "0";
			if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
			{
				Resid = DranoVio.ReplaceString(Request.Params["Resid"].ToString());
			}
			int ResidNumber;
			if(!int.TryParse(Resid, out ResidNumber))
			{
				Resid = "0";
			}
			if(Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Resid="+Resid.ToString());
				return;
			}
			string perid = Session["Perid"].ToString();

			//检测英文简历表
			string strReader="Select Resid,LanguageSign From [bst_Person_Resume] Where Perid="+perid.ToString()+" And Resid="+Resid.ToString();
			SqlDataReader dr_Reader = DatabaseCon.ReaderRow(strReader);
			if(dr_Reader != null)
			{
				// A LanguageSign of "1" picks the Chinese update page and Lang=1; any other value
				// picks the English update page and Lang=2.
				if(dr_Reader["LanguageSign"].ToString() == "1")
				{
					//中文
					pub_UpdateUrl = "../Resume/Res_Resume_Update.aspx?Resid="+Resid;
					pub_PreviewUrl = "../Resume/Browse/Index.aspx?Perid="+perid+"&Resid="+Resid+"&Lang=1";
				}
				else
				{
					//非中文
					pub_UpdateUrl = "../Resume/Res_Resume_EnUpdate.aspx?Resid="+Resid;
					pub_PreviewUrl = "../Resume/Browse/Index.aspx?Perid="+perid+"&Resid="+Resid+"&Lang=2";
				}
				dr_Reader.Close();
			}
			else
			{
				// A null reader, meaning no row for this Perid and Resid, sends the user to the
				// shared error page with Param 1001; the redirect already ends the response before
				// Response.End.
				Response.Redirect("../Public/Error.aspx?Param=1001&PrevUrl=../Resume/");
				Response.End();
			}
		}
		#endregion
	}
}
