/*
 * Shows and changes the training video held on the signed-in account's row in bst_Train_Account.
 * The first GET checks the session and the "14" permission, then loads the site parameters. It
 * then uses BindShow to choose between a video panel and a no-video panel, and to fill in the
 * review or date-window message, the cover photo and the video state. Three postback handlers each
 * repeat the session and permission checks, then run SQL built from session values escaped by
 * SqlEscape. One removes the cover photo, one saves the photo name and video state, and one
 * deletes both files and resets the video columns. The first two redirect back to this page so it
 * rebinds as a fresh GET.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
	/// <summary>
	/// Tra_Video_Manage 的摘要说明。
	/// </summary>
	public class Tra_Video_Manage : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Video address from the account row, set by BindShow only when a video exists.
		/// </summary>
		public string pub_VideoUrl;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Button btn_DelPhoto;
		protected System.Web.UI.WebControls.Label lbl_VideoString;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
		protected System.Web.UI.WebControls.CheckBox chk_PhotoKeep;
		protected System.Web.UI.HtmlControls.HtmlImage img_Photo;
		protected System.Web.UI.WebControls.RadioButtonList rbl_VideoState;
		protected System.Web.UI.WebControls.Panel pan_Video;
		protected System.Web.UI.WebControls.Panel pan_UnVideo;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		//数据库操作层类
		private DranoVio.Components.Publics bsp0002=new DranoVio.Components.Publics();
		private DranoVio.Components.Database bsp0001=new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				//权限检查
				CheckPower();
				BindParameter();
				BindShow();

				// The browser asks for confirmation first; declining returns false and no postback
				// is sent.
				btn_Delete.Attributes.Add("onclick", "return confirm('确认删除您的培训视频？');");

			}
		}
		//权限检查
		private void CheckPower()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null || Session["traSetting"]==null || Session["traTerm"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			string traSetting=Session["traSetting"].ToString();
			string traTerm=Session["traTerm"].ToString();
			// Same substring test as the other pages: the setting must contain "14" and the term
			// must not be "0", or the user is sent to the error page with code 6914.
			if (traSetting.IndexOf("14")<0 || traTerm=="0")
				Response.Redirect("../Public/Error.aspx?Param=6914&PrevUrl="+Request.CurrentExecutionFilePath.ToString());

		}
		//获取参数	
		private void BindParameter()
		{
			int intWebid=0;
			DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
			SqlDataReader reader=bllSystem.System_Parameter_Title(intWebid.ToString());
			if(reader!=null)
			{
				if(reader["WebState"].ToString() == "False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName=reader["WebName"].ToString();
				pub_WebDomain=reader["WebDomain"].ToString();	
				reader.Close();
			}
		}
		//转义SQL字符串中的单引号
		private string SqlEscape(string value)
		{
			// Doubling each single quote keeps a value inside its quoted SQL literal, so O'Neil
			// becomes O''Neil. A null becomes an empty string.
			return value==null ? "" : value.Replace("'","''");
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

		#region 培训视频管理
		/*显示当前状态*/
		private void BindShow()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string traId=Session["Traid"].ToString();
			string traUsername=Session["traUsername"].ToString();
			string strSql;

			// Both the account id and the user name from the session must match for a row to be
			// read.
			strSql="Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where Traid='"+SqlEscape(traId)+"' And Username='"+SqlEscape(traUsername)+"'";
			SqlDataReader reader=bsp0001.ReaderRow(strSql);
			if(reader!=null)
			{
				string flag=reader["VideoFlag"].ToString();
				string url=reader["VideoUrl"].ToString();
				string photo=reader["VideoPhotoUrl"].ToString();
				string date=reader["VideoDate"].ToString();
				string days=reader["VideoDays"].ToString();
				string state=reader["VideoState"].ToString();
				// An empty VideoUrl means no video: only the no-video panel is shown, and the rest
				// of the row is ignored.
				if(url.Length>0)
				{
					pan_Video.Visible=true;
					pan_UnVideo.Visible=false;
					// A VideoFlag of "0" shows the not-yet-approved message. Any other flag shows
					// the date window instead.
					if(flag=="0")
						lbl_VideoString.Text="您的视频文件暂时还没有通过网站审核；";
					else
					{
						// The video is open from VideoDate through VideoDate plus VideoDays, both
						// days included and times ignored. With VideoDays 30, a video dated day D
						// shows as open on D through D+30 and as ended from D+31.
						if(Convert.ToDateTime(date).Date<=DateTime.Now.Date && Convert.ToDateTime(date).AddDays(Convert.ToInt32(days)).Date>=DateTime.Now.Date)
							lbl_VideoString.Text="您的视频开通时间："+Convert.ToDateTime(date).ToShortDateString()+" 截止时间："+Convert.ToDateTime(date).AddDays(Convert.ToInt32(days)).ToShortDateString();
						else
							lbl_VideoString.Text="您的视频已截止，截止时间："+Convert.ToDateTime(date).AddDays(Convert.ToInt32(days)).ToShortDateString();
					}
					// The upload button shows by default and is swapped for the delete button only
					// when the stored photo file is actually on disk.
					btn_UpLoad.Visible=true;
					btn_DelPhoto.Visible=false;
					if(photo.Length>0 && File.Exists(Server.MapPath("../UploadFiles/Train/VideoPhotoFile/"+photo)))
					{
						btn_UpLoad.Visible=false;
						btn_DelPhoto.Visible=true;
						img_Photo.Src="../UploadFiles/Train/VideoPhotoFile/"+photo;
						txt_PhotoUrl.Text=photo;
						btn_DelPhoto.Attributes.Add("onclick", "return confirm('确认删除图片！');");
					}
					pub_VideoUrl=url;
					rbl_VideoState.SelectedValue=state;
				}
				else
				{
					pan_Video.Visible=false;
					pan_UnVideo.Visible=true;
				}
			}
			if(reader!=null)
				reader.Close();
		}
		//删除视频图片
		protected void btn_DelPhoto_Click(object sender, System.EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			// On postback Page_Load runs no checks, so each handler repeats CheckPower itself.
			CheckPower();
			string traId=Session["Traid"].ToString();
			string traUsername=Session["traUsername"].ToString();
			string strSql,url;
			strSql="Select VideoPhotoUrl From [bst_Train_Account] Where Traid='"+SqlEscape(traId)+"' And Username='"+SqlEscape(traUsername)+"'";
			SqlDataReader reader=bsp0001.ReaderRow(strSql);
			if(reader!=null)
			{
				url=reader["VideoPhotoUrl"].ToString();
				// DBNull.Value.ToString() is the empty string, so both tests reject an empty name.
				// Path.GetFileName drops any directory part, so the file looked up is always
				// directly inside VideoPhotoFile.
				if(url!=System.DBNull.Value.ToString() && url!="" && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(url))))
					File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(url)));
				reader.Close();
			}
			// The column is cleared even when no file was found or no row came back.
			strSql="Update [bst_Train_Account] Set VideoPhotoUrl='' Where Traid='"+SqlEscape(traId)+"' And Username='"+SqlEscape(traUsername)+"'";
			bsp0001.UpdateData(strSql);
			
			// Redirecting to the page itself reloads it as a GET, so BindShow shows the updated
			// state.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		//修改
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			CheckPower();
			string traId=Session["Traid"].ToString();
			string traUsername=Session["traUsername"].ToString();
			string strSql;
			// The photo name comes from the text box, which BindShow fills with the stored name.
			string strPhotoUrl=bsp0002.ReplaceString(txt_PhotoUrl.Text.ToString());
			if(bsp0002.UpFileTaken("bst_Train_Account","VideoPhotoUrl","Traid",strPhotoUrl,traId))
			{
				Response.Write("<script>alert('视频图片文件名无效！');location.href='Tra_Video_Manage.aspx';</script>");
				return;
			}
			// A video state that does not parse as an integer falls back to 1, so only integer
			// text reaches the unquoted VideoState value. For example, an empty selection saves 1.
			string strVideoState=bsp0002.ReplaceString(rbl_VideoState.SelectedValue.ToString());
			int intVideoState;
			if(!int.TryParse(strVideoState,out intVideoState))
				strVideoState="1";
			strSql="Update [bst_Train_Account] Set VideoPhotoUrl='"+SqlEscape(strPhotoUrl)+"',VideoState="+strVideoState+" Where Traid='"+SqlEscape(traId)+"' And Username='"+SqlEscape(traUsername)+"'";
			bsp0001.UpdateData(strSql);
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		//删除培训视频
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			CheckPower();
			string traId=Session["Traid"].ToString();
			string traUsername=Session["traUsername"].ToString();
			string strSql,strUrl,strPhotoUrl;
			strSql="Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid='"+SqlEscape(traId)+"' And Username='"+SqlEscape(traUsername)+"'";
			SqlDataReader reader=bsp0001.ReaderRow(strSql);
			if(reader!=null)
			{
				strUrl=reader["VideoUrl"].ToString();
				strPhotoUrl=reader["VideoPhotoUrl"].ToString();
				// Each file is removed only when its name is non-empty and the file exists. The
				// video is looked up under VideoFile and its photo under VideoPhotoFile.
				if(strUrl.Length>0 && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoFile/"+Path.GetFileName(strUrl))))
					File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoFile/"+Path.GetFileName(strUrl)));
				if(strPhotoUrl.Length>0 && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(strPhotoUrl))))
					File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(strPhotoUrl)));
			}
			if(reader!=null)
				reader.Close();
			// The reset runs whether or not files were found: VideoFlag 0, addresses and date
			// null, days 0 and state 1.
			strSql="Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid='"+SqlEscape(traId)+"' And Username='"+SqlEscape(traUsername)+"'";
			bsp0001.UpdateData(strSql);
			// This handler ends with a script alert that sends the browser back to this page,
			// where the other two handlers use a server redirect.
			Response.Write("<script>alert('您的培训视频删除成功！');location.href='Tra_Video_Manage.aspx';</script>");
		}
		#endregion
	}
}
