/*
 * Lets a logged-in company account view, save or remove the image of its licence certificate and
 * its licence number, all kept in its row of bst_Company_Account. On the first GET the page checks
 * the session and reads the site parameters, ending the response when the site is closed. It then
 * fills the form from that row. Saving writes the file name and licence text and sets CertSign to
 * 2. Deleting removes the file from the certificate folder, clears CertUrl and sets CertSign to 0.
 * Each handler reads Comid and comUsername from session and redirects to Login.aspx when either is
 * missing.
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
	/// Com_Picture_Cert 的摘要说明。
	/// </summary>
	public class Com_Picture_Cert : System.Web.UI.Page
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

		protected System.Web.UI.WebControls.TextBox txt_Licence;
		protected System.Web.UI.WebControls.TextBox txt_CertUrl;
		protected System.Web.UI.HtmlControls.HtmlImage img_Cert;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Licence;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CertUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		Publics pub = new DranoVio.Components.Publics();
		Database dt = new DranoVio.Components.Database();

		/// <summary>
		/// Setup runs only on the first GET. The order matters: LoginForward's redirect and
		/// get_website_reg's possible Response.End both stop the page before Get_CertInfo reads the
		/// form data.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置页面生成代码。
			if (!Page.IsPostBack)
			{
				LoginForward();
				get_website_reg();
				Get_CertInfo();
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
		/// <summary>
		/// Reads the parameters for site id 0. When WebState is the string False, the closing
		/// message is written and Response.End stops the page, so the name and domain are stored
		/// only for an open site.
		/// </summary>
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
		#region 单位证照信息读取
		/// <summary>
		/// The buttons start in the no-file state, with upload shown and delete hidden. They switch
		/// only when the stored name is non-empty and the file still exists on disk. A row that
		/// points at a missing file therefore shows the upload button again.
		/// </summary>
		private void Get_CertInfo()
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

			String CertUrl,CertSign;
			SqlDataReader dr;
			StrCmdText="Select Licence,CertUrl,CertSign From [bst_Company_Account] Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";
			dr=dt.ReaderRow(StrCmdText);
			if (dr != null)
			{
				CertUrl=dr["CertUrl"].ToString();
				CertSign=dr["CertSign"].ToString();
				if (CertUrl.ToString()!=System.DBNull.Value.ToString() && CertUrl.ToString()!="")
				{
					FileInfo upFile = new FileInfo(Server.MapPath("../UpLoadFiles/Company/CertFile/"+CertUrl.ToString()));
					if (upFile.Exists)
					{
						img_Cert.Src="../UpLoadFiles/Company/CertFile/"+CertUrl.ToString();
						txt_CertUrl.Text=CertUrl.ToString();
						btn_UpLoad.Visible=false;
						// A CertSign of 10 keeps the image shown but hides delete. Any other value
						// shows delete with a browser confirm prompt.
						if (dr["CertSign"].ToString()=="10")
						{
							btn_Delete.Visible=false;
						}
						else
						{
							btn_Delete.Visible=true;
							btn_Delete.Attributes.Add("onclick","return confirm('确认删除图片！');");
						}
					}
				}
				txt_Licence.Text=dr["Licence"].ToString();
				dr.Close();
			}
		}
		#endregion
		/// <summary>
		/// Saving stores whatever name is in txt_CertUrl without checking the disk and sets
		/// CertSign to 2. A script then navigates back to this page, so the next GET reloads the
		/// form.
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

			String licence,certUrl;
			licence=pub.ReplaceString(txt_Licence.Text.ToString());
			certUrl=pub.ReplaceString(txt_CertUrl.Text.ToString());
			// When UpFileTaken returns true for this name and company, the save stops with an
			// error on lbl_Error and the row is left unchanged.
			if (pub.UpFileTaken("bst_Company_Account","CertUrl","Comid",certUrl,comid))
			{
				lbl_Error.Text="证照文件名无效！";
				return;
			}

			StrCmdText="Update [bst_Company_Account] ";

			StrCmdText=StrCmdText+ "Set CertUrl='"+certUrl.ToString()+"',CertSign=2,";
			StrCmdText=StrCmdText+ "Licence='"+licence.ToString()+"' ";
			StrCmdText=StrCmdText+ "Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";

			dt.UpdateData(StrCmdText);
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"'</script>");
		}
	
		/// <summary>
		/// The file is removed before the row is updated. If no row is read, the file step is
		/// skipped but the update below still runs.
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

			String certUrl,certSign;
			SqlDataReader dr;
			StrCmdText="Select CertUrl,CertSign From [bst_Company_Account] Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";
			dr =dt.ReaderRow(StrCmdText);
			if (dr != null)
			{
				certUrl=dr["CertUrl"].ToString();
				// A CertSign of 1 refuses the delete: the reader is closed, an alert is written
				// and the browser goes back, leaving the file and the row untouched.
				certSign=dr["CertSign"].ToString();
				//删除原来上传证照
				if (certSign==("1"))
				{
					dr.Close();
					Response.Write("<script>alert('您的企业营业执照已通过网站审核，暂时不能删除！');history.back(-1);</script>");
					return;
				}
				if (certUrl.Length >0)
				{
					//证照文件路径
					String certPath=CertFilePath(certUrl.ToString());
					// CertFilePath returns null for a name that resolves outside the certificate
					// folder. No file is touched then, yet the row is still cleared below.
					if (certPath!=null)
					{
						FileInfo upFile = new FileInfo(certPath);
						if (upFile.Exists) 
						{
							upFile.Delete();
						}
					}
				}
				dr.Close();
			}
			//数据库端证照信息
			StrCmdText="Update [bst_Company_Account] ";
			StrCmdText=StrCmdText+ "Set CertUrl='',CertSign=0 ";
			StrCmdText=StrCmdText+ "Where Comid='"+comid.ToString()+"' And Username='"+comUser.ToString()+"'";
			dt.UpdateData(StrCmdText);
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		private string CertFilePath(string fileName)
		{
			// The base path is made to end in exactly one separator, so the prefix test cannot
			// match a sibling folder whose name merely starts the same way.
			string baseDir=Path.GetFullPath(Server.MapPath("../UpLoadFiles/Company/CertFile/")).TrimEnd(Path.DirectorySeparatorChar)+Path.DirectorySeparatorChar;
			string fullPath=Path.GetFullPath(Path.Combine(baseDir,fileName.TrimStart('/','\\')));
			// Leading slashes are trimmed so Combine does not treat the name as rooted. For
			// example, a.jpg resolves to base plus a.jpg and passes, while ..\x.jpg resolves to
			// the parent folder, fails the case-insensitive prefix test and gives null.
			if (!fullPath.StartsWith(baseDir,StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			return fullPath;
		}
	}
}
