/*
 * Lets a logged-in trainee view, change and remove the logo recorded on their row in
 * bst_Train_Account. On first load the page checks the session, reads the site parameters (ending
 * the response when the site is closed), then reads LogoUrl and LogoKeep to fill the form. The
 * delete button replaces the upload button only when the stored file exists inside the logo
 * folder. Submit writes the typed file name and checkbox state back to the row. Delete removes the
 * file from disk, clears LogoUrl, resets LogoKeep to 1 and reloads the page.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.IO;
using System.Data.SqlClient; 
using DranoVio.Components;

namespace DranoVio.Train
{
	public class Tra_Account_Logo : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by Check_State, which runs only on the first request, so these stay null on
		/// postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.TextBox txt_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Logo;
		protected System.Web.UI.WebControls.CheckBox chk_LogoKeep;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LogoUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		private DranoVio.Components.Publics Pub_Class = new DranoVio.Components.Publics();
		private DranoVio.Components.Database Da_Class = new DranoVio.Components.Database();
					

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Postbacks skip this block; each button handler repeats the session check itself.
			if (! Page.IsPostBack)
			{
				Check_Train();
				Check_State();
				Account_Logo();
			}
		}

		//检查是否登录学员中心
		private void Check_Train()
		{
			// Sends the visitor to the login page with the current page path as PrevUrl.
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}

		//检查系统参数
		private void Check_State()
		{
			int Flag = 0;

			DranoVio.Components.Systems sysClass = new DranoVio.Components.Systems();
			SqlDataReader sysSR = sysClass.System_Parameter_Title(Flag.ToString());
			
			if (sysSR != null)
			{
				// WebState is compared as text. The reader is closed before Response.End because
				// Response.End stops the page, so Account_Logo never runs for a closed site.
				if (sysSR["WebState"].ToString() == "False")
				{
					Response.Write(sysSR["CloseInfo"].ToString());
					sysSR.Close();
					Response.End();
				}

				pub_WebName = sysSR["WebName"].ToString();
				pub_WebDomain = sysSR["WebDomain"].ToString();
				
				sysSR.Close();
			}
		}

		#region Web Form Designer generated code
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


		
		private void Account_Logo()
		{
			#region 判断是否重新登录
			// Response.Redirect with one argument ends the response, so the Session reads below
			// are not reached without both keys.
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			#endregion

			#region 参数定义
			string TSql, LogoUrl, LogoKeep;

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();


			//默认上传按钮为可用
			btn_UpLoad.Visible = true;
			// These are the defaults; they flip only when a stored logo file is found below.
			btn_Delete.Visible = false;
			#endregion

			#region 读取资料
			TSql = "Select LogoUrl,LogoKeep From [bst_Train_Account] Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString() + "'";

			SqlDataReader ReadSR = Da_Class.ReaderRow(TSql);
			if (ReadSR != null)
			{
				LogoUrl = ReadSR["LogoUrl"].ToString();
				LogoKeep = ReadSR["LogoKeep"].ToString();

				// An empty LogoUrl, which is also what a null column gives here, means no logo is
				// stored.
				if (LogoUrl != DBNull.Value.ToString() && LogoUrl != "")
				{
					FileInfo FI = new FileInfo(Server.MapPath("../UpLoadFiles/Train/LogoFile/" + LogoUrl));
                    // The file must exist and resolve inside the logo folder. Otherwise the upload
                    // button stays and the text box stays empty; for example a stored name
                    // "../x.gif" maps outside the folder and is ignored.
                    if (FI.Exists && IsInLogoFolder(FI.FullName))
					{
						img_Logo.Src = "../UpLoadFiles/Train/LogoFile/" + LogoUrl.ToString();
						txt_LogoUrl.Text = LogoUrl.ToString();

						btn_UpLoad.Visible = false;

						btn_Delete.Visible = true;
                        btn_Delete.Attributes.Add("onclick", "return confirm('确认删除图片！');");
					}
				}

				chk_LogoKeep.Checked = true;
                // Any LogoKeep other than "0", including an empty value, leaves the box checked.
                if (LogoKeep == "0") chk_LogoKeep.Checked = false;

				ReadSR.Close();
			}
			#endregion
		}


		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			#region 判断是否重新登录
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			#endregion

			#region 参数定义
			string TSql;
			string LogoUrl, LogoKeep;

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			#endregion

			#region 获取数据
			LogoUrl = Pub_Class.ReplaceString(txt_LogoUrl.Text.ToString());
			// The cleaned name is rejected when UpFileTaken returns true for this table, column
			// and Traid; the row is then left unchanged.
			if (Pub_Class.UpFileTaken("bst_Train_Account", "LogoUrl", "Traid", LogoUrl, Traid))
			{
				lbl_Error.Text = "Logo文件名无效！";
				return;
			}
			
			// The checkbox becomes "1" or "0", which goes into the update without quotes.
			LogoKeep = "1";
			if (chk_LogoKeep.Checked == false)
			{
				LogoKeep = "0";
			}
			#endregion
			
			#region 修改资料
			TSql = "Update [bst_Train_Account] Set LogoUrl='" + LogoUrl.ToString() + "',LogoKeep=" + LogoKeep.ToString() + " Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString() + "'";

			Da_Class.UpdateData(TSql);

			// The script shows an alert, then reloads the page so that Page_Load refills the form
			// from the saved row.
			Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "'</script>");
			#endregion
		}

		//判断文件是否位于Logo目录内
		private bool IsInLogoFolder(string FilePath)
		{
			// A trailing separator is added so that a sibling folder such as "LogoFile2" fails the
			// prefix test; the comparison ignores case.
			string BasePath = Path.GetFullPath(Server.MapPath("../UpLoadFiles/Train/LogoFile/"));
			if (!BasePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				BasePath += Path.DirectorySeparatorChar;
			return Path.GetFullPath(FilePath).StartsWith(BasePath, StringComparison.OrdinalIgnoreCase);
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			#region 判断是否重新登录
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			#endregion

			#region 参数定义
			string TSql, LogoUrl;

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			#endregion

			#region 删除文件
			// The name comes from the database, not the text box, so the file removed is the one
			// on record.
			TSql = "Select LogoUrl From [bst_Train_Account] Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString() + "'";

			SqlDataReader ReadSR = Da_Class.ReaderRow(TSql);
			if (ReadSR != null)
			{
				LogoUrl = ReadSR["LogoUrl"].ToString();
					
				if (LogoUrl != DBNull.Value.ToString() && LogoUrl != "")
				{
					FileInfo FI = new FileInfo(Server.MapPath("../UpLoadFiles/Train/LogoFile/" + LogoUrl));
					if (FI.Exists == true && IsInLogoFolder(FI.FullName))
					{
                        // Runs only for an existing file inside the logo folder; the row below is
                        // cleared either way.
                        FI.Delete();
					}
				}

				ReadSR.Close();
			}
			#endregion

			#region 修改资料
			TSql = "Update [bst_Train_Account] Set LogoUrl=Null,LogoKeep=1 Where Traid='" + Traid.ToString() + "' And Username='" + Username.ToString() + "'";

			Da_Class.UpdateData(TSql);
			#endregion

			// The reload shows the upload button again, since LogoUrl is now null.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
	}
}
