/*
 * Lets a signed-in campus account view, set or remove its logo image. Page_Load reads the site id
 * from session and, on the first request only, checks the account session, loads site settings and
 * fills the form from the account row. Submit stores the typed file name and keep flag, and Delete
 * removes the stored file and clears the row. Every query is keyed on the session's Camid and
 * camUsername, and stored names pass through LogoFilePath before any disk access.
 */
namespace DranoVio.c_Campus
{
	using System;
	using System.IO;	
	using System.Data.SqlClient;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	
	/// <summary>
	///		Summary description for Cam_Account_Logo.
	/// </summary>
	public class Cam_Account_Logo : Page
	{
		protected TextBox txt_LogoUrl;
		protected HtmlImage img_Logo;
		protected CheckBox chk_LogoKeep;
		protected Button btn_Submit;
		protected Button btn_Delete;
		protected Label lbl_Error;
		protected RequiredFieldValidator rfv_LogoUrl;
		protected HtmlInputButton btn_UpLoad;

		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		Publics bll_Public = new Publics();
		Database data_conn = new Database();

		#region 页面加载及初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a site id nothing else can run, so the request goes to the site index; the
			// one-argument Response.Redirect ends the request there.
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();			
				if (!Page.IsPostBack) 
				{
					PresentPage_Verify();
					WebSite_Parameter();
					ReadData();
				}
			}
		}
		//验证页面
		private void PresentPage_Verify()
		{		
			// This check runs only on the first load, so each button handler repeats the session
			// test itself.
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		//参数
		private void WebSite_Parameter()
		{
			DranoVio.Components.Systems bllParameter = new DranoVio.Components.Systems();
			SqlDataReader dr = bllParameter.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// A closed site shows its close message instead of the page; the reader is closed
				// first because Response.End stops the rest of this method.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End() ;
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();				
				dr.Close();
			}
		}
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 显示资料
		//显示资料
		private void ReadData()
		{
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());	
            string strSql;
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			// The upload state is the default, and the buttons swap only when the stored logo file
			// exists on disk.
			btn_UpLoad.Visible = true;
			btn_Delete.Visible = false;
			strSql = "Select LogoUrl,LogoKeep"
				+ " From [bst_Campus_Account]"
				+ " Where Camid='" + Camid.ToString() + "' And Username='" + Username.ToString() + "'";
            SqlDataReader dr = data_conn.ReaderRow(strSql);
			if (dr != null)
			{
				string LogoUrl  = dr["LogoUrl"].ToString();
				string LogoKeep = dr["LogoKeep"].ToString();
				string LogoPath = null;
				if (LogoUrl!=System.DBNull.Value.ToString() && LogoUrl!="")
					LogoPath = LogoFilePath(LogoUrl);
				if (LogoPath != null)
				{
					FileInfo UpFile = new FileInfo(LogoPath);
					if (UpFile.Exists)
					{
						img_Logo.Src  = "../UpLoadFiles/Campus/LogoFile/"+LogoUrl;
						txt_LogoUrl.Text = LogoUrl;
						btn_UpLoad.Visible = false;
						btn_Delete.Visible = true;
						btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}
				}	
				// Any LogoKeep other than "0", including an empty value, leaves the box checked.
				chk_LogoKeep.Checked = true;
				if (LogoKeep=="0")
					chk_LogoKeep.Checked = false;
				dr.Close();
			}
		}
		//图片文件路径（限定在图片目录内）
		private string LogoFilePath(string LogoUrl)
		{
			// The trailing separator keeps the prefix test below from matching a sibling folder
			// whose name starts with the logo folder's name.
			string baseDir = Path.GetFullPath(Server.MapPath("../UpLoadFiles/Campus/LogoFile/"));
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir += Path.DirectorySeparatorChar;
			// GetFullPath collapses ".." segments, so a name such as "../x.png" resolves outside
			// the folder, fails the prefix test and yields null, and callers then skip the file.
			string fullPath = Path.GetFullPath(Path.Combine(baseDir, LogoUrl));
			if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
				return null;
			return fullPath;
		}
		#endregion

		#region 按钮事件
		//操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string strSql;
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			//数据操作
			string LogoUrl  = bll_Public.ReplaceString(txt_LogoUrl.Text.ToString());
			// When UpFileTaken returns true, the error label is set and nothing is written.
			if (bll_Public.UpFileTaken("bst_Campus_Account", "LogoUrl", "Camid", LogoUrl, Camid))
			{
				lbl_Error.Text = "Logo文件名无效！";
				return;
			}
			string LogoKeep  = "1";
			// An unchecked box stores 0 and a checked one stores 1, matching how ReadData reads
			// LogoKeep back.
			if (chk_LogoKeep.Checked != true)	{LogoKeep="0";}			
			strSql = "Update [bst_Campus_Account] Set LogoUrl='" + LogoUrl.ToString() + "',LogoKeep=" + LogoKeep.ToString()
				+ " Where Camid='" + Camid.ToString() + "' And Username='" + Username.ToString() + "'";
			data_conn.UpdateData(strSql);
			Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
		}	
		//删除图片
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string strSql;
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			//删除图片
			strSql = "Select LogoUrl From [bst_Campus_Account] Where Camid='" + Camid.ToString() + "' And Username='"+Username.ToString()+"'";
			SqlDataReader dr = data_conn.ReaderRow(strSql);
			if (dr != null)
			{
				string UpFile = dr["LogoUrl"].ToString();
				if (UpFile!=System.DBNull.Value.ToString() && UpFile!="")
				{
					// The file is deleted only when its resolved path lies inside the logo folder
					// and exists, but the row is cleared either way.
					string LogoPath = LogoFilePath(UpFile);
					if (LogoPath != null)
					{
						FileInfo FileExist = new FileInfo(LogoPath);
						if (FileExist.Exists)
							FileExist.Delete();
					}
				}
				dr.Close();
			}
			strSql = "Update [bst_Campus_Account] Set LogoUrl=Null,LogoKeep=1 Where Camid='" + Camid.ToString() + "' And Username='"+Username.ToString()+"'";
			data_conn.UpdateData(strSql);
			// Reloading the page runs a fresh first load, so the form returns to the upload state.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
