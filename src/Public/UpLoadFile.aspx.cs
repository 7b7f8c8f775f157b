/*
 * A popup upload page that saves one posted file and reports the result back to the window that
 * opened it. Page_Load ends the response with an alert unless one of five login session keys is
 * set. On submit, the checks run in a fixed order: the extension must fit the ExtName family, and
 * UpPath picks the folder and size limit. The file is then saved under a generated name, read back
 * as text and deleted if it contains any listed term. Finally, script sets fields in the opener's
 * form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace DranoVio.Public
{
    public class UpLoadFile : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_Error;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.HtmlControls.HtmlInputFile UploadFile;

        Components.Publics ClsPublic = new Components.Publics();

        protected override void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Any one of these session keys is enough; which kind of account is logged in is not
            // checked.
            if (Session["Comid"] == null && Session["Perid"] == null && Session["Traid"] == null && Session["Camid"] == null && Session["SuperName"] == null)
            {
                Response.Write("<script>window.alert('上传失败！必须先登录到网站');window.close();</script>");
                // Response.End stops the request here, so an anonymous user never reaches the
                // click handler.
                Response.End();
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
			//声明各种变量
			string UpFilesMimeType = "";
			string UpFileName;
			string UpFileNewName;
			string UpFileExtName;
			string UpFileTrueExtName;
			// This default folder, with no size limit, is kept when UpPath matches none of the
			// cases below.
			string UpFilePath = "../UpLoadFiles/Other/";

			string PubFormName="";
			string PubEditName="";
			string PubImageName="";
			string PubExtName="";
			string PubType="";

			//读取穿过来的参数
			if (Request.Params["FormName"] != null)
			{
				PubFormName = ClsPublic.ReplaceString(Request.Params["FormName"].ToString());
			}
			if (Request.Params["EditName"] != null)
			{
				PubEditName = ClsPublic.ReplaceString(Request.Params["EditName"].ToString());
			}
			if (Request.Params["ImageName"] != null)
			{
				PubImageName = ClsPublic.ReplaceString(Request.Params["ImageName"].ToString());
			}
			if (Request.Params["ExtName"] != null)
			{
				PubExtName = ClsPublic.ReplaceString(Request.Params["ExtName"].ToString());
			}
			if (Request.Params["UpPath"] != null)
			{
				PubType = ClsPublic.ReplaceString(Request.Params["UpPath"].ToString());
			}

            //上传文件操作
			if (UploadFile.PostedFile.FileName != "")
			{
				//判断上传文件是否有指定的后缀
				UpFileName = UploadFile.PostedFile.FileName;
				// The extension is the text after the last dot. "photo.JPG" gives "JPG". A name
				// with no dot makes LastIndexOf return -1, so the whole name becomes the
				// extension.
				UpFileTrueExtName = UpFileName.Substring(UpFileName.LastIndexOf(".") + 1);
				// The stored name uses a generated base plus the original extension in its
				// original case, so "JPG" stays upper case even though the checks below compare in
				// lower case.
				UpFileNewName = ClsPublic.BuildFileName() + "." + UpFileTrueExtName;

				const string JpgName = "jpg";
				const string FlvName = "flv";
				const string RarName = "rar";

				// ExtName names a family of allowed extensions, not the file's own extension. An
				// empty or unknown family is rejected by default, so only jpg, flv or rar can
				// pass.
				switch (PubExtName)
				{
					case JpgName:
						if (UpFileTrueExtName.ToLower() != "jpg" && UpFileTrueExtName.ToLower() != "gif")
						{
							lbl_Error.Text = "上传失败！只能上传JPG或者GIF文件";
							return;
						}
						break;

					case FlvName:
						if (UpFileTrueExtName.ToLower() != "flv")
						{
							lbl_Error.Text = "上传失败！只能上传FLV文件";
							return;
						}
						break;

					case RarName:
						if (UpFileTrueExtName.ToLower() != "rar" && UpFileTrueExtName.ToLower() != "zip")
						{
							lbl_Error.Text = "上传失败！只能上传RAR或ZIP文件";
							return;
						}
						break;

					default:
						lbl_Error.Text = "上传失败！请检测您的文件是否符合标准";
						return;
				}

				//判断上传文件是否在后台界定的范围内
				switch (PubType)
				{
					case "Company_Logo":
						UpFilePath = "../UpLoadFiles/Company/LogoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Company_Cert":
						UpFilePath = "../UpLoadFiles/Company/CertFile/";
                        if (UploadFile.PostedFile.ContentLength > 500 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过500K";
                            return;
                        }
						break;

					case "Company_VideoPhoto":
						UpFilePath = "../UpLoadFiles/Company/VideoPhotoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Company_Video":
						UpFilePath = "../UpLoadFiles/Company/VideoFile/";
                        if (UploadFile.PostedFile.ContentLength > 10000 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过10M";
                            return;
                        }
						break;

					case "Company_LogoIndex":
						UpFilePath = "../UpLoadFiles/Company/Index/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Person_Photo":
						UpFilePath = "../UpLoadFiles/Person/PhotoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Person_VideoPhoto":
						UpFilePath = "../UpLoadFiles/Person/VideoPhotoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Person_Video":
						UpFilePath = "../UpLoadFiles/Person/VideoFile/";
                        if (UploadFile.PostedFile.ContentLength > 10000 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过10M";
                            return;
                        }
						break;

					case "Campus_Logo":
						UpFilePath = "../UpLoadFiles/Campus/LogoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Campus_Student":
						UpFilePath = "../UpLoadFiles/Campus/StudentFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Campus_Info":
						UpFilePath = "../UpLoadFiles/Campus/InfoFile/";
                        if (UploadFile.PostedFile.ContentLength > 200 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过200K";
                            return;
                        }
						break;

					case "Train_Logo":
						UpFilePath = "../UpLoadFiles/Train/LogoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Train_VideoPhoto":
						UpFilePath = "../UpLoadFiles/Train/VideoPhotoFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "Train_Video":
						UpFilePath = "../UpLoadFiles/Train/VideoFile/";
                        if (UploadFile.PostedFile.ContentLength > 10000 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过10M";
                            return;
                        }
						break;

					case "Train_Lesson":
						UpFilePath = "../UpLoadFiles/Train/LessonFile/";
                        if (UploadFile.PostedFile.ContentLength > 200 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过200K";
                            return;
                        }
						break;

					case "Train_Download":
						UpFilePath = "../UpLoadFiles/Train/Download/";
                        if (UploadFile.PostedFile.ContentLength > 10000 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过10M";
                            return;
                        }
						break;

					case "Train_Teacher":
						UpFilePath = "../UpLoadFiles/Train/TeacherFile/";
                        if (UploadFile.PostedFile.ContentLength > 100 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过100K";
                            return;
                        }
						break;

					case "City_Logo":
						UpFilePath = "../UpLoadFiles/Other/CityLogo/";
                        if (UploadFile.PostedFile.ContentLength > 200 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过200K";
                            return;
                        }
						break;

					case "AdFile_Picture":
						UpFilePath = "../UpLoadFiles/Other/AdFile/";
                        if (UploadFile.PostedFile.ContentLength > 200 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过200K";
                            return;
                        }
						break;
						
					case "Link_Logo":
						UpFilePath = "../UpLoadFiles/Other/Link/";
                        if (UploadFile.PostedFile.ContentLength > 200 * 1024)
                        {
                            lbl_Error.Text = "上传失败！文件不能超过200K";
                            return;
                        }
						break;
				}

				try 
				{
					// SaveAs needs a physical path, so the relative folder is mapped first. Any
					// failure, such as a missing folder, becomes the generic error message.
					UploadFile.PostedFile.SaveAs(Server.MapPath(UpFilePath) + UpFileNewName);
				}
				catch 
				{
					lbl_Error.Text = "上传失败！请检测您的文件是否符合标准";
					return;
				}
				//判断文件里是否含有可疑的代码，有则删除上传文件
				//判断是不是可执行文件，有则删除文件
				if (PubExtName == "jpg")
				{
                    UpFilesMimeType = "filesystemobject|script|<%|.getfolder|.createfolder|.deletefolder|.createdirectory|.deletedirectory|.saveas|.wscript.shell|script.encode|object|Adodb.Stream|重命名|修改|属性|文件浏览器|新建|复制|成功|参数错误|服务器|空间|下载";
				}
				if (PubExtName == "flv")
				{
                    UpFilesMimeType = "filesystemobject|script|.getfolder|.createfolder|.deletefolder|.createdirectory|.deletedirectory|.saveas|.wscript.shell|script.encode|object|Adodb.Stream|重命名|修改|属性|文件浏览器|新建|复制|成功|参数错误|服务器|空间|下载";
				}
				if (PubExtName == "rar")
				{
                    UpFilesMimeType = "filesystemobject|script|.getfolder|.createfolder|.deletefolder|.createdirectory|.deletedirectory|.saveas|.wscript.shell|script.encode|object|Adodb.Stream";
				}

				FileInfo FileData = new FileInfo(Server.MapPath(UpFilePath) + UpFileNewName);
				if (FileData.Exists)
				{
					// The whole file is read into one string with the system's default encoding,
					// so binary bytes are compared as decoded text.
					StreamReader StreamData = new StreamReader(Server.MapPath(UpFilePath) + UpFileNewName, System.Text.Encoding.Default);
					string StreamDataStr = StreamData.ReadToEnd();
					StreamData.Close();
					// The list is split on '|' again on every pass. IndexOf is case-sensitive, so
					// "Adodb.Stream" does not match other casings. The first term found deletes
					// the file and ends the handler before the opener is updated.
					for (int StreamInt = 0; StreamInt < UpFilesMimeType.Split('|').Length; StreamInt++)
					{
						if (StreamDataStr.IndexOf(UpFilesMimeType.Split('|')[StreamInt]) >= 0)
						{
							FileData.Delete();
							Response.Write("<script>window.alert('上传失败！文件内含可疑的字符');window.close();</script>");
							return;
						}
					}
				}

                //执行Javascript
                if (PubImageName.Length > 0)
                {
                    Response.Write("<script>window.opener.document." + DranoVio.Components.Publics.JsEncode(PubFormName) + "." + DranoVio.Components.Publics.JsEncode(PubImageName) + ".src='" + UpFilePath + UpFileNewName + "'</script>");
                }
                // The edit field receives only the generated file name without its folder, so the
                // form that opened the popup must know which folder was used.
                Response.Write("<script>window.opener.document." + DranoVio.Components.Publics.JsEncode(PubFormName) + "." + DranoVio.Components.Publics.JsEncode(PubEditName) + ".value='" + UpFileNewName + "'</script>");
                Response.Write("<script>window.alert('文件上传成功！');window.close();</script>");
            }
            else
            {
                // An empty FileName means no file was chosen in the input.
                lbl_Error.Text = "上传失败！请选择文件";
            }
        }
    }
}
