/*
 * Lets a logged-in company account view, replace or remove its logo image and set the LogoKeep
 * flag in its row of bst_Company_Account. The first GET checks the session, reads the site
 * parameters (ending the response for a closed site) and fills the form from that row. Saving and
 * deleting both update the row. Each then rebuilds, through CompanyDB, the company's HTML page and
 * one job detail page for each row of bst_Company_Job with that Comid. Deleting also removes the
 * image from the logo folder, but only when its resolved path stays inside that folder.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Com_Picture_Logo 的摘要说明。
	/// </summary>
	public class Com_Picture_Logo : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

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

		protected System.Web.UI.WebControls.TextBox txt_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		protected System.Web.UI.WebControls.CheckBox chk_LogoKeep;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		Publics pub = new DranoVio.Components.Publics();
		Database dt = new DranoVio.Components.Database();
		CompanyDB Cdb=new CompanyDB();

		/// <summary>
		/// Setup runs only on the first GET. LoginForward's redirect and get_website_reg's possible
		/// Response.End both stop the page before Get_LogoInfo runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置页面生成代码。
			if (!Page.IsPostBack)
			{
				LoginForward();
				get_website_reg();
				Get_LogoInfo();
			}
		}
		private void LoginForward()
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		private void get_website_reg()
		{
			int pub_Webid;
			pub_Webid=0;
			Systems sys= new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr=sys.System_Parameter_Title(pub_Webid.ToString()); 
			if (dr!=null)
			{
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
		#region 企业标志载入
		/// <summary>
		/// Upload stays shown and delete hidden until a non-empty stored name is found as an
		/// existing file. Only then are the image, the name box and the delete confirm prompt set.
		/// </summary>
		private void Get_LogoInfo()
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			String StrCmdText;
			String comid= Session["Comid"].ToString();
			String comUser = Session["comUsername"].ToString();

			btn_UpLoad.Visible=true;
			btn_Delete.Visible=false;

			String logoUrl,logoKeep;
			SqlDataReader dr;
			StrCmdText="Select LogoUrl,LogoKeep From [bst_Company_Account] Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";
			dr =dt.ReaderRow(StrCmdText);
			if (dr != null)
			{
				logoUrl=dr["LogoUrl"].ToString();
				logoKeep=dr["LogoKeep"].ToString();
				if (logoUrl.ToString()!=System.DBNull.Value.ToString() && logoUrl.ToString()!="")
				{
					FileInfo upFile = new FileInfo(Server.MapPath("../UpLoadFiles/Company/LogoFile/"+logoUrl.ToString()));
					if (upFile.Exists) 
					{
						img_Logo.Src="../UpLoadFiles/Company/LogoFile/"+logoUrl.ToString();
						txt_LogoUrl.Text=logoUrl.ToString();
						btn_UpLoad.Visible=false;
						btn_Delete.Visible=true;
						btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}
				}
				// The checkbox is ticked for any stored LogoKeep other than the string 0.
				chk_LogoKeep.Checked=true;
				if (logoKeep=="0")
				{
					chk_LogoKeep.Checked=false;
				}
				dr.Close();
			}
		}
		#endregion
		#region 企业标志保存
		/// <summary>
		/// Saving stores the typed name without checking the disk, unlike the delete handler.
		/// </summary>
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

			String logoUrl,logoKeep;
			logoUrl=pub.ReplaceString(txt_LogoUrl.Text.ToString());
			// When UpFileTaken returns true, the save stops with an error and makes no database or
			// HTML changes.
			if (pub.UpFileTaken("bst_Company_Account","LogoUrl","Comid",logoUrl,comid))
			{
				lbl_Error.Text="Logo文件名无效！";
				return;
			}
			// LogoKeep is written unquoted into the update as 1 or 0, taken from the checkbox.
			logoKeep="1";
			if(!chk_LogoKeep.Checked)
			{
				logoKeep="0";
			}
			StrCmdText="Update [bst_Company_Account] ";
			StrCmdText=StrCmdText+ "Set LogoUrl='"+logoUrl.ToString()+"', ";
			StrCmdText=StrCmdText+ "LogoKeep="+logoKeep.ToString()+" ";
			StrCmdText=StrCmdText+ "Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";
			dt.UpdateData(StrCmdText);

			string HtmlDir;
			SqlDataReader dr;
			// Once the row is saved, the company page and each of its job detail pages are rebuilt
			// with a second argument of 0. Each call overwrites HtmlDir, so it holds only the last
			// return.
			HtmlDir=Cdb.Build_HtmlCompany(comid,"0");
			dr=dt.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+comid.ToString());
			while(dr.Read())
			{
				HtmlDir=Cdb.Build_HtmlJobDetail(comid,dr["Jobid"].ToString(),"0");
			}
			dr.Close();

			// The script alert and navigation make the next request a GET, so Page_Load reloads
			// the saved state.
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"'</script>");
		}
		#endregion

		#region 企业标志删除
		/// <summary>
		/// The file is deleted before the row is reset. If no row is read, the file step is
		/// skipped, but the update and the HTML rebuild still run.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
			String StrCmdText;
			String comid= Session["Comid"].ToString();
			String comUser = Session["comUsername"].ToString();

			String logoUrl;
			SqlDataReader dr;
			StrCmdText="Select LogoUrl From [bst_Company_Account] Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";;
			dr =dt.ReaderRow(StrCmdText);
			if (dr != null)
			{
				logoUrl=dr["LogoUrl"].ToString();
				if (logoUrl.ToString()!=System.DBNull.Value.ToString() && logoUrl.ToString()!="")
				{
					// LogoFilePath gives null for a name that resolves outside the logo folder,
					// and then nothing on disk is removed.
					String logoPath=LogoFilePath(logoUrl.ToString());
					if (logoPath!=null)
					{
						FileInfo upFile = new FileInfo(logoPath);
						if (upFile.Exists) 
						{
							upFile.Delete();
						}
					}
				}
				dr.Close();
			}
			// The reset clears the name and sets LogoKeep back to 1, so the checkbox shows ticked
			// after the redirect.
			StrCmdText="Update [bst_Company_Account] Set LogoUrl='',LogoKeep=1 Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";;
			dt.UpdateData(StrCmdText);

			string HtmlDir;
			// This is the same rebuild as after a save, run once the row has been reset.
			HtmlDir=Cdb.Build_HtmlCompany(comid,"0");
			dr=dt.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+comid.ToString());
			while(dr.Read())
			{
				HtmlDir=Cdb.Build_HtmlJobDetail(comid,dr["Jobid"].ToString(),"0");
			}
			dr.Close();

			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		private string LogoFilePath(string fileName)
		{
			// This applies the same containment check as the certificate page. The base ends in
			// one separator and leading slashes are trimmed from the name. A name such as ..\a.png
			// resolves above the folder, fails the case-insensitive prefix test and gives null.
			string baseDir=Path.GetFullPath(Server.MapPath("../UpLoadFiles/Company/LogoFile/")).TrimEnd(Path.DirectorySeparatorChar)+Path.DirectorySeparatorChar;
			string fullPath=Path.GetFullPath(Path.Combine(baseDir,fileName.TrimStart('/','\\')));
			if (!fullPath.StartsWith(baseDir,StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			return fullPath;
		}
		#endregion
	}
}
