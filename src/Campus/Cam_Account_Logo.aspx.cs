/*
 * Lets a logged-in campus account view, change and remove its logo image. On first load the page
 * checks the session, reads the site parameters (ending the response with a closing notice when
 * the site is off) and fills the form from the account's row in bst_Campus_Account. The Camid and
 * camUsername session values pick that row in every query, and each button handler checks them
 * again before use. Saving writes the typed file name and keep flag back, while deleting removes
 * the file from the logo folder and then clears the column.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.Campus
{
	/// <summary>
	/// Cam_Account_Logo 的摘要说明。
	/// </summary>
	public class Cam_Account_Logo : System.Web.UI.Page
	{
		Publics	publicFun	= new Publics();
		Database	dataFun			= new Database();

		/// <summary>
		/// Filled by Par_Title and public so the page markup can read them.
		/// </summary>
		public string  pub_WebName;
		public string  pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		protected System.Web.UI.WebControls.CheckBox chk_LogoKeep;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request fills the form, so a postback reaches the button handlers
			// with the values the user typed, not the stored ones.
			if(!Page.IsPostBack)
			{
				//登陆检测
				UserLogin();

				// 系统参数标题
				Par_Title();

				//读取记录
				GetRecord();
			}
		}

		// 登陆检测
		private void UserLogin()
		{
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		// 系统参数标题
		private void Par_Title()
		{
			int		spid	= 0;
			Systems	sparaFun	= new Systems();

			SqlDataReader	sdr;

			sdr	= sparaFun.System_Parameter_Title(spid.ToString());

			if(sdr!=null)
			{
				// WebState is compared as text, and "False" closes the site: CloseInfo is written
				// and the reader is closed before Response.End stops the page, so the fields below
				// are never set.
				if(sdr["WebState"].ToString()=="False")
				{
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}

				pub_WebName		= sdr["WebName"].ToString();
				pub_WebDomain	= sdr["WebDomain"].ToString();

				sdr.Close();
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

		// 读取记录
		private void GetRecord()
		{
			// Redirect ends the response, so without both session values the ToString calls below
			// are not reached.
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string	strSql;

			string	camid	= this.Session["Camid"].ToString();
			string	username	= this.Session["camUsername"].ToString();

			// Defaults assume there is no logo, and they swap only when the stored name points at
			// a file that exists on disk.
			btn_UpLoad.Visible	= true;
			btn_Delete.Visible	= false;

			strSql	= "Select LogoUrl,LogoKeep From [bst_Campus_Account] Where Camid='"+camid.ToString()+"' And Username='"+username.ToString()+"'";

			SqlDataReader sdr;

			//执行查询
			sdr	= dataFun.ReaderRow(strSql);

			if(sdr!=null)
			{
				string	picurl	= sdr["LogoUrl"].ToString();
				string	picneed	= sdr["LogoKeep"].ToString();

				// A null column reads as text here, and a blank name skips the file check, leaving
				// upload visible.
				if((picurl!=System.DBNull.Value.ToString())&&(picurl!=""))
				{	
					FileInfo	fi			= new FileInfo(Server.MapPath("../UpLoadFiles/Campus/LogoFile/"+picurl));
					if(fi.Exists==true)
					{
						img_Logo.Src			= "../UpLoadFiles/Campus/LogoFile/" + picurl.ToString();
						txt_LogoUrl.Text		= picurl.ToString();

						btn_UpLoad.Visible		= false;
						btn_Delete.Visible		= true;
						btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}
				}

				// The box stays checked for any LogoKeep text except exactly "0".
				chk_LogoKeep.Checked	= true;

				if(picneed=="0")
					chk_LogoKeep.Checked	= false;

				sdr.Close();
			}
		}

		// 修改
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string	strSql;

			string	camid	= this.Session["Camid"].ToString();
			string	username	= this.Session["camUsername"].ToString();

			string	logourl		= publicFun.ReplaceString(txt_LogoUrl.Text.ToString());
			// A true result rejects the name with a message and nothing is written.
			if(publicFun.UpFileTaken("bst_Campus_Account","LogoUrl","Camid",logourl,camid))
			{
				lbl_Error.Text	= "Logo文件名无效！";
				return;
			}
			// Stored as a bare number in the update, 1 when kept and 0 when unchecked.
			string	logokeep	= "1";

			if(chk_LogoKeep.Checked==false)
			{
				logokeep	= "0";
			}

			strSql	= "Update [bst_Campus_Account] Set LogoUrl='"+logourl.ToString()+"',LogoKeep="+logokeep.ToString()+" Where Camid='"+camid.ToString()+"' And Username='"+username.ToString()+"'";
			dataFun.UpdateData(strSql);
			// The script alert reloads the page by its own path, so GetRecord reads the saved row
			// again.
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"'</script>");
		}

		// 删除图片
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(this.Session["Camid"]==null||this.Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string	strSql;

			string	camid	= this.Session["Camid"].ToString();
			string	username	= this.Session["camUsername"].ToString();

			strSql	= "Select LogoUrl From [bst_Campus_Account] Where Camid='"+camid.ToString()+"' And Username='"+username.ToString()+"'";

			SqlDataReader sdr;

			//执行查询
			sdr	= dataFun.ReaderRow(strSql);

			if(sdr!=null)
			{
				string	picurl	= sdr["LogoUrl"].ToString();

				if((picurl!=System.DBNull.Value.ToString())&&(picurl!=""))
				{	
					FileInfo	fi		= new FileInfo(Server.MapPath("../UpLoadFiles/Campus/LogoFile/"+picurl));
					// The folder path always ends in one separator, and a file is deleted only if
					// its full path starts with it, so a stored name such as "..\x.gif" that
					// resolves outside the folder is left in place.
					string	logodir	= Path.GetFullPath(Server.MapPath("../UpLoadFiles/Campus/LogoFile/")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
					if(fi.Exists==true && fi.FullName.StartsWith(logodir, StringComparison.OrdinalIgnoreCase))
					{
						fi.Delete();
					}
				}
				sdr.Close();
			}

			// The row is cleared even when no file was found, and LogoKeep goes back to 1 before
			// the page reloads itself.
			strSql	= "Update [bst_Campus_Account] Set LogoUrl=Null,LogoKeep=1 Where Camid='"+camid.ToString()+"' And Username='"+username.ToString()+"'";
			dataFun.UpdateData(strSql);
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());		
		}
	}
}
