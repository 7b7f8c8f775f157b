/*
 * Lets a logged-in company account view, save or delete the picture of its business licence and
 * the licence text held in its bst_Company_Account row. On the first GET, Page_Load checks the
 * session, loads the site settings and fills the form from the row. The submit and delete handlers
 * each check the session again, update the row and then send the browser back to this page as a
 * fresh GET, so build_info redraws the form from the new data. CertSign decides which buttons show
 * and whether delete is allowed.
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
	public class Com_Picture_Cert : Page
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
		/// pub_Subid is set on every request that has a Subid in session. pub_WebName and
		/// pub_WebDomain are set only by Load_Config, which runs on the first load and not on
		/// postbacks.
		/// </summary>
		public string pub_WebName, pub_WebDomain, pub_Subid;
		protected System.Web.UI.WebControls.TextBox txt_Licence;
		protected System.Web.UI.WebControls.TextBox txt_CertUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Cert;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Licence;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CertUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		private Publics myPublics = new Publics();
		private Database myDatabase = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session, the site settings cannot be looked up, so the request
			// goes to the index page and the rest of the handler does not run.
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();

				// Filling the form runs only on the first GET. On a postback the posted control
				// values are kept, and the click handlers read them.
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
				// When the site is switched off, the visitor sees only CloseInfo. Response.End
				// stops the request, so the name fields stay unset.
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
			// Doubling each quote keeps a value inside its SQL string literal, for example O'Neil
			// becomes O''Neil.
			return value.Replace("'","''");
		}

		//取得上传目录中文件的物理路径，路径不在该目录内时返回null
		private string UploadFilePath(string folder, string fileName)
		{
			string baseDir=Path.GetFullPath(Server.MapPath(folder));
			// The trailing separator stops a sibling folder from passing the prefix test. Without
			// it, a name like "..\CertFile2\x.jpg" would give a path starting with "...\CertFile"
			// and would be accepted.
			if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseDir+=Path.DirectorySeparatorChar;
			// GetFullPath folds any ".." parts in fileName. For example, "..\x.jpg" resolves above
			// the folder, and the method returns null.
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
			string CertUrl,CertSign;
			SqlDataReader sdr;
		
			strSQL="Select Licence,CertUrl,CertSign From [bst_Company_Account] Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			sdr=myDatabase.ReaderRow(strSQL);
			if (sdr!=null)
			{
				CertUrl=sdr["CertUrl"].ToString();
				CertSign=sdr["CertSign"].ToString();
				// DBNull.Value.ToString() is an empty string, so both tests reject an empty or
				// NULL CertUrl.
				if (CertUrl!=System.DBNull.Value.ToString()&&CertUrl!="")
				{
					System.IO.FileInfo myfile=new System.IO.FileInfo(Server.MapPath("../UpLoadFiles/Company/CertFile/"+CertUrl));
					// The picture and delete button appear only if the file is really on disk. If
					// the file is missing, the upload button stays visible and the delete button
					// stays hidden.
					if (myfile.Exists)
					{
						img_Cert.Src="../UpLoadFiles/Company/CertFile/"+CertUrl;
						txt_CertUrl.Text=CertUrl;
						btn_UpLoad.Visible=false;
						// CertSign "10" keeps the delete button hidden even though a picture
						// exists.
						if (sdr["CertSign"].ToString()=="10")
							btn_Delete.Visible=false;
						else
						{
							btn_Delete.Visible=true;
							btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
						}
					}
				}
				txt_Licence.Text=sdr["Licence"].ToString();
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
			string _Licence=myPublics.ReplaceString(txt_Licence.Text.ToString());
			string _CertUrl=myPublics.ReplaceString(txt_CertUrl.Text.ToString());
			// If Publics.UpFileTaken returns true for this file name and Comid, the error is shown
			// and the row is left unchanged.
			if (myPublics.UpFileTaken("bst_Company_Account","CertUrl","Comid",_CertUrl,_Curid))
			{
				lbl_Error.Text="证照文件名无效！";
				return;
			}
			
			// Every save sets CertSign to 2, whatever its value was before.
			strSQL="Update [bst_Company_Account] Set CertUrl='"+_CertUrl.ToString()+"',CertSign=2,Licence='"+_Licence.ToString()+"' Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			myDatabase.UpdateData(strSQL);
			
			// The script shows an alert, then reloads this path as a GET, which fills the form
			// again.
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
			string CertUrl,CertSign;
			SqlDataReader sdr;
		
			strSQL="Select CertUrl,CertSign From [bst_Company_Account] Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			sdr=myDatabase.ReaderRow(strSQL);
			if (sdr!=null)
			{
				CertUrl=sdr["CertUrl"].ToString();
				CertSign=sdr["CertSign"].ToString();
				// CertSign "1" blocks deletion. The alert says the licence has passed the site's
				// review. The reader is closed before returning, because this path skips the later
				// Close.
				if (CertSign=="1")
				{
					sdr.Close();
					Response.Write("<script>alert('您的企业营业执照已通过网站审核，暂时不能删除！');history.back(-1);</script>");
					return;
				}
				if (CertUrl.Length>0)
				{
					string certPath=UploadFilePath("../UpLoadFiles/Company/CertFile/",CertUrl);
					// If the stored name resolves outside CertFile, no file is deleted. The row is
					// still cleared below.
					if (certPath!=null)
					{
						System.IO.FileInfo myfile=new System.IO.FileInfo(certPath);
						if (myfile.Exists) myfile.Delete();
					}
				}
				sdr.Close();
			}
			
			// The row is cleared and CertSign reset to 0 even when no row was read.
			strSQL="Update [bst_Company_Account] Set CertUrl='',CertSign=0 Where Comid='"+SqlSafe(_Curid)+"' And Username='"+SqlSafe(_Username)+"'";
			myDatabase.UpdateData(strSQL);

			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

	}
}
