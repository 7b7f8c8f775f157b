/*
 * Lets a logged-in company account show, replace or remove its logo and set the LogoKeep flag in
 * bst_Company_Account. On the first GET, the page checks the session, loads the site settings and
 * fills the form. Saving writes LogoUrl and LogoKeep, then rebuilds the company's HTML page and
 * the detail page of each of its jobs through CompanyDB. Deleting removes the file inside
 * LogoFile, clears LogoUrl and resets LogoKeep to 1. Both handlers end by sending the browser back
 * to this page so the form is redrawn from the row.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;
using System.IO;

namespace DranoVio.c_Company
{
	public class Com_Picture_Logo : Page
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
		/// pub_WebName and pub_WebDomain are filled only by Load_Config on the first load.
		/// pub_Subid is set on every request and is passed to the HTML builders on save.
		/// </summary>
		public string pub_WebName, pub_WebDomain, pub_Subid;
		protected System.Web.UI.WebControls.TextBox txt_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		protected System.Web.UI.WebControls.CheckBox chk_LogoKeep;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		private Publics myPublics = new Publics();
		private Database myDatabase = new Database();
		/// <summary>
		/// CompanyDB is used only on save, to rebuild the static HTML pages after the logo changes.
		/// </summary>
		private CompanyDB myCompanyDB = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();

				// Form filling is skipped on postbacks, so the checkbox and text box keep the
				// values the user posted.
				if(!this.Page.IsPostBack)
				{
					Check_Login();
					Load_Config();
					build_info();
				}
			}
		}

		//检测用户帐号是否已经登录
		private void Check_Login()
		{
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
				// A closed site prints CloseInfo and Response.End stops the request. The remaining
				// fields are not set.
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
			return value.Replace("'","''");
		}

		//取得上传目录中文件的物理路径，路径不在该目录内时返回null
		private string UploadFilePath(string folder, string fileName)
		{
			// The separator is appended so a sibling folder whose name starts with "LogoFile"
			// fails the prefix test below.
			string baseDir=Path.GetFullPath(Server.MapPath(folder));
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir+=Path.DirectorySeparatorChar;
			// Names that resolve outside the folder return null. For example, "..\x.gif" climbs to
			// the parent folder and fails the test.
			string fullPath=Path.GetFullPath(Path.Combine(baseDir,fileName));
			if (!fullPath.StartsWith(baseDir,StringComparison.OrdinalIgnoreCase))
				return null;
			return fullPath;
		}

		//读取用户信息
		private void build_info()
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string strSQL;
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			btn_UpLoad.Visible=true;
			btn_Delete.Visible=false;
			string LogoUrl,LogoKeep;
			SqlDataReader sdr;
		
			strSQL="Select LogoUrl,LogoKeep From [bst_Company_Account] Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			sdr=myDatabase.ReaderRow(strSQL);
			if (sdr!=null)
			{
				LogoUrl=sdr["LogoUrl"].ToString();
				LogoKeep=sdr["LogoKeep"].ToString();
				if (LogoUrl!=System.DBNull.Value.ToString()&&LogoUrl!="")
				{
					System.IO.FileInfo myfile=new System.IO.FileInfo(Server.MapPath("../UpLoadFiles/Company/LogoFile/"+LogoUrl));
					// The logo and delete button show only when the file exists. A row naming a
					// missing file behaves like a row with no logo.
					if (myfile.Exists)
					{
						img_Logo.Src="../UpLoadFiles/Company/LogoFile/"+LogoUrl;
						txt_LogoUrl.Text=LogoUrl;
						btn_UpLoad.Visible=false;
						btn_Delete.Visible=true;
						btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}
				}
				// Any LogoKeep other than "0" checks the box. A NULL value reads as "" and so also
				// leaves the box checked.
				chk_LogoKeep.Checked=true;
				if (LogoKeep=="0") 
					chk_LogoKeep.Checked=false;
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
			string _LogoUrl=myPublics.ReplaceString(txt_LogoUrl.Text.ToString());
			// When UpFileTaken returns true, the error is shown and nothing is written or rebuilt.
			if (myPublics.UpFileTaken("bst_Company_Account","LogoUrl","Comid",_LogoUrl,_Curid))
			{
				lbl_Error.Text="Logo文件名无效！";
				return;
			}
			// The checked state becomes LogoKeep: 1 when checked, 0 when not.
			string _LogoSign="1";
			if (!chk_LogoKeep.Checked)
			{
				_LogoSign="0";
			}
			string strResult;
			System.Data.SqlClient.SqlDataReader sdrJobs;
			
			strSQL="Update [bst_Company_Account] Set LogoUrl='"+_LogoUrl.ToString()+"',LogoKeep="+_LogoSign.ToString()+" Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			myDatabase.UpdateData(strSQL);
			// The HTML pages are rebuilt after the UPDATE, so they pick up the new LogoUrl and
			// LogoKeep.
			strResult=myCompanyDB.Build_HtmlCompany(_Curid,pub_Subid);
			sdrJobs=myDatabase.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid='"+SqlSafe(_Curid)+"'");
			while (sdrJobs.Read()) strResult=myCompanyDB.Build_HtmlJobDetail(_Curid,sdrJobs["Jobid"].ToString(),pub_Subid);
			sdrJobs.Close();
			
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"'</script>");
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//检测用户帐号是否已经登录
			if (Session["Comid"] == null||Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			string strSQL;
			string _Curid=Session["Comid"].ToString();
			string _Username=Session["comUsername"].ToString();
			string LogoUrl;
			SqlDataReader sdr;
		
			strSQL="Select LogoUrl From [bst_Company_Account] Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			sdr=myDatabase.ReaderRow(strSQL);
			if (sdr!=null)
			{
				LogoUrl=sdr["LogoUrl"].ToString();
				if (LogoUrl!=System.DBNull.Value.ToString()&&LogoUrl!="")
				{
					// A stored name that resolves outside LogoFile deletes no file, but the row is
					// still cleared.
					string logoPath=UploadFilePath("../UpLoadFiles/Company/LogoFile/",LogoUrl);
					if (logoPath!=null)
					{
						System.IO.FileInfo myfile=new System.IO.FileInfo(logoPath);
						if (myfile.Exists) myfile.Delete();
					}
				}
				sdr.Close();
			}
			
			// Deleting resets LogoKeep to 1, so the checkbox shows as checked on the next load.
			strSQL="Update [bst_Company_Account] Set LogoUrl='',LogoKeep=1 Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			myDatabase.UpdateData(strSQL);

			// The redirect reloads the page as a GET, so build_info shows the upload button again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
