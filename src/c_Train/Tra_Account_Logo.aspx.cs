/*
 * Lets a signed-in training-account user view, set and remove the logo image tied to their account
 * row. Page_Load needs a Subid session value, then on the first request checks the login, loads
 * the site settings (ending the response if the site is closed) and fills the form from the
 * account row. The submit handler writes the typed file name and keep flag back to that row. The
 * delete handler removes the file from disk and clears the row. Both display and delete resolve
 * the stored name through LogoFilePath, which returns null for names that land outside the upload
 * folder.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.IO;
using DranoVio.Components;

namespace DranoVio.c_Train
{
	/// <summary>
	/// 会员中心代表LOGO。 的摘要说明。
	/// </summary>
	public class Tra_Account_Logo : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		protected System.Web.UI.WebControls.CheckBox chk_LogoKeep;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		/// <summary>
		/// Filled by Check_WebState from the site parameter row, except pub_Subid, which Page_Load
		/// copies from the session.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;

		DranoVio.Components.Publics M_pub =new DranoVio.Components.Publics();
		DranoVio.Components.Database	Db	= new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) 
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid		= Session["Subid"].ToString();
				// The checks and binding run only on the first request; postbacks go straight to
				// the button handlers, which repeat the login check themselves.
				if(!this.Page.IsPostBack)
				{
					Check_User();
					Check_WebState();
					BindData();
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
			rdr=Sys.System_Parameter_Title(pub_Subid);
			if(rdr!=null)
			{
				// When the site is switched off, only the close message is sent and Response.End
				// stops the page, so the name and domain below are never set.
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

		#region 数据绑定
		private void BindData()
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strSql;
			string Traid	= Session["Traid"].ToString();
			string Username	= Session["traUsername"].ToString();

			// Defaults are upload shown and delete hidden; they flip only when the stored logo
			// file really exists on disk.
			btn_UpLoad.Visible		= true;
			btn_Delete.Visible		= false;

			strSql	="Select LogoUrl,LogoKeep From [bst_Train_Account] Where Traid='" + Traid.ToString() +"' And Username='" + Username.ToString().Replace("'","''")  + "'";
			SqlDataReader rdr	= Db.ReaderRow(strSql);
			if (rdr!=null)
			{
				string LogoUrl;
				string LogoKeep;
				LogoUrl	= rdr["LogoUrl"].ToString();
				LogoKeep= rdr["LogoKeep"].ToString();
				string LogoPath = null;
				// Only a non-empty stored name is resolved; if it resolves outside the upload
				// folder, LogoPath stays null and no image is shown.
				if(LogoUrl != System.DBNull.Value.ToString() && LogoUrl != "")
					LogoPath = LogoFilePath(LogoUrl);
				if(LogoPath != null)
				{
					FileInfo Finfo = new FileInfo(LogoPath);
					if(Finfo.Exists)
					{
						img_Logo.Src		= "../UpLoadFiles/Train/LogoFile/" +LogoUrl;
						txt_LogoUrl.Text	= LogoUrl;
						btn_UpLoad.Visible	= false;
						btn_Delete.Visible	= true;
						btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}


				}
				

				// Any LogoKeep value other than "0", including an empty one, leaves the box
				// checked.
				chk_LogoKeep.Checked=true;
				if(LogoKeep=="0") chk_LogoKeep.Checked=false;

				rdr.Close();
			}
		}
		#endregion

		#region 确定操作
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strSql;
			string Traid	= Session["Traid"].ToString();
			string Username	= Session["traUsername"].ToString();
			string LogoUrl	= M_pub.ReplaceString(txt_LogoUrl.Text.ToString());
			// When UpFileTaken returns true for this name and Traid, the save stops with a message
			// and the row is left as it was.
			if(M_pub.UpFileTaken("bst_Train_Account","LogoUrl","Traid",LogoUrl,Traid))
			{
				lbl_Error.Text	= "Logo文件名无效！";
				return;
			}
			String LogoKeep	= "1";
			if(!chk_LogoKeep.Checked)
			{
				LogoKeep	= "0";
			}

			strSql="Update [bst_Train_Account] Set LogoUrl='" + LogoUrl.ToString() + "',LogoKeep=" + LogoKeep.ToString() +" Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString().Replace("'","''") + "'";
			Db.UpdateData(strSql);

			// The alert script then reloads the page by its own path, so the form is bound again
			// from the updated row.
			Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
		}
		#endregion

		#region 删除个人头像
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if ((Session["Traid"]==null) || (Session["traUsername"]==null))
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strSql;
			string Traid	= Session["Traid"].ToString();
			string Username	= Session["traUsername"].ToString();
			
			strSql	="Select LogoUrl From [bst_Train_Account] Where Traid='" + Traid.ToString() +"' And Username='" + Username.ToString().Replace("'","''")  + "'";
			SqlDataReader rdr	= Db.ReaderRow(strSql);
			if (rdr!=null)
			{
				string LogoUrl;
				LogoUrl	= rdr["LogoUrl"].ToString();
				string LogoPath = null;
				if(LogoUrl != System.DBNull.Value.ToString() && LogoUrl != "")
					LogoPath = LogoFilePath(LogoUrl);
				if(LogoPath != null)
				{
					FileInfo Finfo = new FileInfo(LogoPath);
					if(Finfo.Exists)
					{
						// The file is removed before the row is cleared; the update below runs
						// even when no row was read.
						Finfo.Delete();
					}
				}
				rdr.Close();
			}

			// LogoKeep goes back to 1, which BindData shows as checked.
			strSql="Update [bst_Train_Account] Set LogoUrl=Null,LogoKeep=1 Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString().Replace("'","''") + "'";
			Db.UpdateData(strSql);

			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		/// <summary>
		/// Maps the upload folder to a full path ending in a separator, combines the stored name
		/// with it and normalises the result. The full path is returned only if it still starts
		/// with that folder, compared case-insensitively, and null is returned otherwise. For
		/// example, "a.gif" gives the folder path plus a.gif, while "..\x.gif" normalises to the
		/// parent folder and gives null. The trailing separator stops a sibling such as LogoFileX
		/// from passing the prefix test.
		/// </summary>
		private string LogoFilePath(string LogoUrl)
		{
			string BaseDir = Path.GetFullPath(Server.MapPath("../UpLoadFiles/Train/LogoFile/"));
			if(!BaseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				BaseDir += Path.DirectorySeparatorChar;
			string FullPath = Path.GetFullPath(Path.Combine(BaseDir, LogoUrl));
			if(!FullPath.StartsWith(BaseDir, StringComparison.OrdinalIgnoreCase))
				return null;
			return FullPath;
		}
		
	}
}
