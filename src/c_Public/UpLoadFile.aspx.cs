/*
 * Popup upload page for logged-in users. On postback, the chosen file must match the extension
 * group named by the ExtName parameter. It is then size-limited and placed in a folder chosen by
 * UpPath, under a name from Publics.BuildFileName. The saved file is read back as text and deleted
 * if it contains any listed substring. On success, scripts fill fields of the opener window's form
 * named by FormName and close the popup; failures before the save show a message in lbl_Error
 * instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;  
using DranoVio.Components;
using Discuz.Config;
using Discuz.Common;
using Discuz.Forum;
using Discuz.Entity;

namespace DranoVio.c_Public
{
	/// <summary>
	/// 文件上传公用类
	/// </summary>
	public class UpLoadFile : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.HtmlControls.HtmlInputFile UploadFile;
		/// <summary>
		/// Helper instance: ReplaceString cleans each request parameter and BuildFileName supplies
		/// the stored file's base name.
		/// </summary>
		Publics obj_Public = new Publics();

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is attached before the
		/// page raises Load.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.UpLoadFile_Load);
		}
		#endregion

		/// <summary>
		/// Runs on every request, postbacks included, so btn_Submit_Click is reached only when at
		/// least one of the five session keys is set; otherwise the popup alerts, closes itself and
		/// the response ends.
		/// </summary>
		private void UpLoadFile_Load(object sender, System.EventArgs e)
		{
			//页面安全验证
			if(Session["Comid"]==null && Session["Perid"]==null && Session["Traid"]==null && Session["Camid"]==null && Session["SuperName"]==null)            
				{                
					Response.Write("<script>window.alert('上传失败！必须先登录到网站');window.close();</script>");                
					Response.End();			
				}


		}

		/// <summary>
		/// 上传文件的保存
		/// 保存到控件所指定的地方
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strFileName="";
			string strExt="";
			string strNewFile="";
			string strBack="";
			// Fallback folder, kept when UpPath matches none of the cases below; in that case no
			// size limit is checked either.
			string strFilePath = "../UpLoadFiles/Other/";
			// Each parameter stays empty when absent; an empty ExtName falls to the default case
			// of the extension switch and rejects the upload.
			string strFormName="";
			string strEditName="";
			string strImageName="";
			string strExtName="";
			string strUpPath="";
			//获取所有参数
			if(Request.Params["FormName"]!=null)
				strFormName = obj_Public.ReplaceString(Request.Params["FormName"].ToString());

			if(Request.Params["EditName"]!=null)
				strEditName = obj_Public.ReplaceString(Request.Params["EditName"].ToString());

			if(Request.Params["ImageName"]!=null)
				strImageName = obj_Public.ReplaceString(Request.Params["ImageName"].ToString());

			if(Request.Params["ExtName"]!=null)
				strExtName = obj_Public.ReplaceString(Request.Params["ExtName"].ToString());

			if(Request.Params["UpPath"]!=null)
				strUpPath = obj_Public.ReplaceString(Request.Params["UpPath"].ToString());

			// An empty FileName means no file was chosen. The extension is the text after the last
			// dot, e.g. "a.b.JPG" gives "JPG"; a name with no dot yields the whole name because
			// LastIndexOf returns -1. The stored name keeps the extension's original case, while
			// the checks below compare it lowercased.
			if(UploadFile.PostedFile.FileName!="")
			{
				//获取上传文件的路径
				strFileName=UploadFile.PostedFile.FileName;
				//扩展名
				strExt=strFileName.Substring(strFileName.LastIndexOf(".")+1);
				//重命名文件
				strNewFile=obj_Public.BuildFileName()+"."+strExt;
                
				//判断文件格式是否合法
				switch(strExtName)
				{
					// ExtName selects an allowed group: "jpg" also admits gif and "rar" also
					// admits zip; any other ExtName rejects the file before anything is written.
					case "jpg":
						if(strExt.ToLower()!="jpg" && strExt.ToLower()!="gif")
						{
							lbl_Error.Text="上传失败！只能上传JPG或者GIF文件";
							return;
						}
						break;
					case "flv": 
						if(strExt.ToLower()!="flv")
						{
							lbl_Error.Text="上传失败！只能上传FLV文件";    
							return;
						}
						break;
					case "rar":
						if(strExt.ToLower()!="rar" && strExt.ToLower()!="zip")
						{
							lbl_Error.Text="上传失败！只能上传RAR或ZIP文件";
							return;
						}
						break;
					default:
						lbl_Error.Text="上传失败！文件格式不正确";
						return;
				}

				//获取上传文件路径和重命名文件
				switch(strUpPath)
				{
					// Limits are bytes compared with ContentLength, e.g. 102400 = 100 × 1024
					// matches the 100K message, so a 102401-byte logo is rejected before saving.
					case "Company_Logo":
						strFilePath="../UpLoadFiles/Company/LogoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Company_Cert":
						strFilePath="../UpLoadFiles/Company/CertFile/";                        
						if(UploadFile.PostedFile.ContentLength>512000)
						{
							lbl_Error.Text="上传失败！文件不能超过500K";
							return;
						}
						break;
					case "Company_VideoPhoto":
						strFilePath="../UpLoadFiles/Company/VideoPhotoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Company_Video":
						strFilePath="../UpLoadFiles/Company/VideoFile/";
						// 10240000 is 10000 × 1024 bytes, slightly below 10 × 1024 × 1024,
						// reported to the user as 10M.
						if(UploadFile.PostedFile.ContentLength>10240000)
						{
							lbl_Error.Text="上传失败！文件不能超过10M";
							return;
						}                        
						break;
					case "Company_LogoIndex":
						strFilePath="../UpLoadFiles/Company/Index/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Person_Photo":
						strFilePath="../UpLoadFiles/Person/PhotoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Person_VideoPhoto":
						strFilePath="../UpLoadFiles/Person/VideoPhotoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Person_Video":
						strFilePath="../UpLoadFiles/Person/VideoFile/";
						if(UploadFile.PostedFile.ContentLength>10240000)
						{
							lbl_Error.Text="上传失败！文件不能超过10M";
							return;
						}                        
						break;
					case "Campus_Logo":
						strFilePath="../UpLoadFiles/Campus/LogoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Campus_Student":
						strFilePath="../UpLoadFiles/Campus/StudentFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Campus_Info":
						strFilePath="../UpLoadFiles/Campus/InfoFile/";
						if(UploadFile.PostedFile.ContentLength>204800)
						{
							lbl_Error.Text="上传失败！文件不能超过200K";
							return;
						}
						break;
					case "Train_Logo":
						strFilePath="../UpLoadFiles/Train/LogoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Train_VideoPhoto":
						strFilePath="../UpLoadFiles/Train/VideoPhotoFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "Train_Video":
						strFilePath="../UpLoadFiles/Train/VideoFile/";
						if(UploadFile.PostedFile.ContentLength>10240000)
						{
							lbl_Error.Text="上传失败！文件不能超过10M";
							return;
						}                        
						break;
					case "Train_Lesson":
						strFilePath="../UpLoadFiles/Train/LessonFile/";
						if(UploadFile.PostedFile.ContentLength>204800)
						{
							lbl_Error.Text="上传失败！文件不能超过200K";
							return;
						}
						break;
					case "Train_Download":
						strFilePath="../UpLoadFiles/Train/Download/";
						if(UploadFile.PostedFile.ContentLength>10240000)
						{
							lbl_Error.Text="上传失败！文件不能超过10M";
							return;
						}                        
						break;
					case "Train_Teacher":
						strFilePath="../UpLoadFiles/Train/TeacherFile/";
						if(UploadFile.PostedFile.ContentLength>102400)
						{
							lbl_Error.Text="上传失败！文件不能超过100K";
							return;
						}
						break;
					case "City_Logo":
						strFilePath="../UpLoadFiles/Other/CityLogo/";
						if(UploadFile.PostedFile.ContentLength>204800)
						{
							lbl_Error.Text="上传失败！文件不能超过200K";
							return;
						}                        
						break;                        
				}

				try{
					// MapPath resolves the relative folder against this page's location; any
					// exception from the save is shown as a generic failure and nothing further
					// runs.
					UploadFile.PostedFile.SaveAs(Server.MapPath(strFilePath)+strNewFile);
				}            
				catch
				{
					lbl_Error.Text="上传失败！请检测您的文件是否符合标准";                  
					return;
				}

				//验证木马文件
				if(strExtName=="jpg")
					strBack="filesystemobject|script|<%|.getfolder|.createfolder|.deletefolder|.createdirectory|.deletedirectory|.saveas|.wscript.shell|script.encode|object|Adodb.Stream|"
						+"重命名|修改|属性|文件浏览器|新建|复制|成功|参数错误|服务器|空间|下载"
						;

				// Each list is a '|'-separated set of substrings; the jpg list alone adds "<%",
				// the jpg and flv lists add Chinese words, and rar uses only the base terms.
				// Because the extension switch returned for any other ExtName, one of these three
				// assignments always runs.
				if(strExtName=="flv")
					strBack="filesystemobject|script|.getfolder|.createfolder|.deletefolder|.createdirectory|.deletedirectory|.saveas|.wscript.shell|script.encode|object|Adodb.Stream|"
						+"重命名|修改|属性|文件浏览器|新建|复制|成功|参数错误|服务器|空间|下载"
						;

				if(strExtName=="rar")
					strBack="filesystemobject|script|.getfolder|.createfolder|.deletefolder|.createdirectory|.deletedirectory|.saveas|.wscript.shell|script.encode|object|Adodb.Stream";


				System.IO.FileInfo file=new System.IO.FileInfo(Server.MapPath(strFilePath) + strNewFile);

				//开始循环判断
				if(file.Exists)
				{
					// The saved file is read back whole as text in the system default encoding, so
					// binary content is matched as decoded characters.
					System.IO.StreamReader sr = new StreamReader(Server.MapPath(strFilePath) + strNewFile,System.Text.Encoding.Default);
					string content = sr.ReadToEnd();
					string[] arrFiles=strBack.Split('|');
					sr.Close();
					for(int i=0; i < arrFiles.Length; i++)
					{
						// Case-sensitive substring search; the first hit deletes the saved file
						// and closes the popup with an alert, skipping the opener updates below.
						if(content.IndexOf(arrFiles[i])>=0)
						{
							file.Delete();
							Response.Write("<script>window.alert('上传失败！文件内含可疑的字符');window.close();</script>");
							return;
						}
					}
				}

				if(strImageName.Length>0)
				{
					// When ImageName is given, the opener's image element previews the upload
					// through the relative folder path plus the new name.
					Response.Write("<script>window.opener.document."+Publics.JsEncode(strFormName)+"."+Publics.JsEncode(strImageName)+".src='"+strFilePath.ToString()+strNewFile.ToString()+"'</script>");
				}

				// The opener's EditName field receives only the generated file name, without the
				// folder.
				Response.Write("<script>window.opener.document."+Publics.JsEncode(strFormName)+"."+Publics.JsEncode(strEditName)+".value='"+strNewFile.ToString()+"'</script>");
				Response.Write("<script>window.alert('文件上传成功！');window.close();</script>");                
			}
			else
				lbl_Error.Text="上传失败！请选择文件";
		}
	}
}
