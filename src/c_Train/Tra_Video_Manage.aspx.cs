/*
 * Manages the training video stored on a training account's row in bst_Train_Account. On the first
 * load it checks the permission, reads the site settings and the row's video columns, and sets the
 * panels, status text and picture controls from them. Three buttons then act on the same row,
 * matched by the session's Traid and Username: one removes the cover picture, one saves a picture
 * name and display state, and one clears the whole video record. Each button handler repeats the
 * login and permission checks, because Page_Load runs them only on the first request. Both delete
 * handlers remove the files on disk before they change the row.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Video_Manage 的摘要说明。
	/// </summary>
	public class Tra_Video_Manage : System.Web.UI.Page
	{
		/// <summary>
		/// Read by the .aspx markup; pub_VideoUrl is set only when the row has a video.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain,pub_VideoUrl;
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
		Publics bsp001=new Publics();
		Database bsd001=new Database();

		private void Page_Load(object sender, EventArgs e)
		{
			if (Session["Subid"]==null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					sub_Right();
					sub_Read_PubSet();
					sub_Data_Read();
					// A client-side confirm on the delete button; when the user cancels, onclick
					// returns false and no postback is sent.
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的培训视频？');");
				}
			}
		}

		private void sub_Right()
		{
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null || 
				Session["traSetting"]==null || 
				Session["traTerm"]==null) 
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()); 

			string staSetting=Session["traSetting"].ToString();
			string staTerm   =Session["traTerm"].ToString();
			// The same substring test as the other training pages, but for "14", with error code
			// 6914 on failure.
			if (staSetting.IndexOf("14")<0 || staTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param=6914"+"&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void sub_Read_PubSet()
		{
			Systems bss001=new Systems();
			SqlDataReader bsr001=bss001.System_Parameter_Title(pub_Subid);
			if (bsr001!=null)
			{
				if (bsr001["WebState"].ToString()=="False")
				{
					Response.Write(bsr001["CloseInfo"].ToString());
					bsr001.Close();
					Response.End();
				}
				pub_WebName     =bsr001["WebName"].ToString();
				pub_WebDomain   =bsr001["WebDomain"].ToString();
				bsr001.Close();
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
		private void sub_Data_Read()
		{
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());  

			// Single quotes are doubled so that a quote in Traid or the username cannot end the
			// SQL string literal built below.
			string strid=Session["Traid"].ToString().Replace("'","''");
			string strUsername=Session["traUsername"].ToString().Replace("'","''");

			string strSql;
			string strVideoFlag,strVideoUrl,strVideoPhtoUrl,strVideoDate,strVideoDays,strVideoState;

			strSql="Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where ";
			strSql=strSql+"Traid='"+strid.ToString()+"' And ";
			strSql=strSql+"Username='"+strUsername.ToString()+"'";
			SqlDataReader readrow=bsd001.ReaderRow(strSql);
			if (readrow!=null)
			{
				strVideoFlag     =readrow["VideoFlag"].ToString();
				strVideoUrl      =readrow["VideoUrl"].ToString();
				strVideoPhtoUrl  =readrow["VideoPhotoUrl"].ToString();
				strVideoDate     =readrow["VideoDate"].ToString();
				strVideoDays     =readrow["VideoDays"].ToString();
				strVideoState    =readrow["VideoState"].ToString();

				// An empty VideoUrl means there is no video: only pan_UnVideo is shown, and the
				// status text and picture controls are left unset.
				if (strVideoUrl.Length>0)
				{
					pan_Video.Visible=true;
					pan_UnVideo.Visible=false;
					// A VideoFlag of "0" gives the not-yet-approved message; any other value
					// checks the date window instead.
					if (strVideoFlag=="0")
						lbl_VideoString.Text="您的视频文件暂时还没有通过网站审核；";
					else
					{
						// Dates are compared without time, and both ends count: with VideoDate on
						// day D and VideoDays 30, the open text shows from D through D+30, and the
						// ended text shows from D+31. An empty VideoDate or a non-integer
						// VideoDays makes Convert throw here.
						if (Convert.ToDateTime(strVideoDate).Date<= System.DateTime.Now.Date && Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).Date>=System.DateTime.Now.Date)
							lbl_VideoString.Text="您的视频开通时间："+Convert.ToDateTime(strVideoDate).ToShortDateString()+" 截止时间："+Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).ToShortDateString();
						else
							lbl_VideoString.Text="您的视频已截止，截止时间："+Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).ToShortDateString();
					}
					//视频图片
					btn_UpLoad.Visible=true;
					// By default the upload button shows; the page switches to the preview, the
					// delete-picture button and the stored name only when the named file exists
					// under VideoPhotoFile.
					btn_DelPhoto.Visible=false;
					if (strVideoPhtoUrl.Length>0 && File.Exists(Server.MapPath("../UploadFiles/Train/VideoPhotoFile/"+strVideoPhtoUrl)))
					{
						btn_UpLoad.Visible=false;
						btn_DelPhoto.Visible=true;
						img_Photo.Src="../UploadFiles/Train/VideoPhotoFile/"+strVideoPhtoUrl;
						// Filling txt_PhotoUrl also satisfies rfv_PhotoUrl, so the state can be
						// saved without uploading the picture again.
						txt_PhotoUrl.Text=strVideoPhtoUrl;
						btn_DelPhoto.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}

					pub_VideoUrl=strVideoUrl;
					// The stored VideoState has to match one of the radio list's item values,
					// because ASP.NET throws when SelectedValue matches no item.
					rbl_VideoState.SelectedValue=strVideoState;
				}
				else
				{
					pan_Video.Visible=false;
					pan_UnVideo.Visible=true;
				}
			}
			readrow.Close();
		}

		protected void btn_DelPhoto_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			sub_Right();

			string strid      =Session["Traid"].ToString().Replace("'","''");
			string strUsername=Session["traUsername"].ToString().Replace("'","''");
			string strSql;

			//删除图片文件
			string strVideoPhtoUrl;
			strSql="Select VideoPhotoUrl From [bst_Train_Account] Where ";
			strSql=strSql+"Traid='"+strid.ToString()+"' And ";
			strSql=strSql+"Username='"+strUsername.ToString()+"'";
			SqlDataReader readrow=bsd001.ReaderRow(strSql);
			if (readrow!=null)
			{
				strVideoPhtoUrl     =readrow["VideoPhotoUrl"].ToString();

				// Path.GetFileName strips any folder part from the stored name, so only a file
				// directly inside VideoPhotoFile is deleted; if the file is missing, this step is
				// skipped.
				if (strVideoPhtoUrl!=DBNull.Value.ToString() && strVideoPhtoUrl!="" && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(strVideoPhtoUrl))))
					File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(strVideoPhtoUrl)));
				readrow.Close();
			}

			// The column is set to empty text rather than NULL, and the redirect reloads the page
			// as a new first request, so sub_Data_Read shows the upload button again.
			strSql="Update [bst_Train_Account] Set VideoPhotoUrl='' Where ";
			strSql=strSql+"Traid='"+strid.ToString()+"' And ";
			strSql=strSql+"Username='"+strUsername.ToString()+"'";
			bsd001.UpdateData(strSql);

			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			sub_Right();

			string strid      =Session["Traid"].ToString().Replace("'","''");
			string strUsername=Session["traUsername"].ToString().Replace("'","''");

			string strVideoPhtoUrl=bsp001.ReplaceString(txt_PhotoUrl.Text.ToString()).Replace("'","''");
			// The name is checked against VideoPhotoUrl for this Traid; a true result shows an
			// alert and reloads the page without updating the row.
			if (bsp001.UpFileTaken("bst_Train_Account","VideoPhotoUrl","Traid",strVideoPhtoUrl,strid))
			{
				Response.Write("<script>alert('视频图片文件名无效！');location.href='Tra_Video_Manage.aspx';</script>");
				return;
			}
			string strVideoState  =bsp001.ReplaceString(rbl_VideoState.SelectedValue.ToString()).Replace("'","''");

			string strSql;
			// The picture name and the chosen display state are written in a single update, and
			// the redirect then shows the saved values read back from the database.
			strSql="Update [bst_Train_Account] Set VideoPhotoUrl='"+strVideoPhtoUrl.ToString()+"',VideoState='"+strVideoState+"' Where ";
			strSql=strSql+"Traid='"+strid.ToString()+"' And ";
			strSql=strSql+"Username='"+strUsername.ToString()+"'";
			bsd001.UpdateData(strSql);

			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null   || 
				Session["traUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			sub_Right();

			string strid      =Session["Traid"].ToString().Replace("'","''");
			string strUsername=Session["traUsername"].ToString().Replace("'","''");
			string strSql;
			//删除视频文件
			string strVideoUrl,strVideoPhotoUrl;
			strSql="Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where ";
			strSql=strSql+"Traid='"+strid.ToString()+"' And ";
			strSql=strSql+"Username='"+strUsername.ToString()+"'";
			SqlDataReader readrow=bsd001.ReaderRow(strSql);
			if (readrow!=null)
			{
				strVideoUrl     =readrow["VideoUrl"].ToString();
				strVideoPhotoUrl=readrow["VideoPhotoUrl"].ToString();
				// Both files are deleted by bare file name inside their own folders; a missing
				// file is skipped, and the row is still reset afterwards.
				if (strVideoUrl.Length>0  && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoFile/"+Path.GetFileName(strVideoUrl))))
					File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoFile/"+Path.GetFileName(strVideoUrl)));
				if (strVideoPhotoUrl.Length>0  && File.Exists(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(strVideoPhotoUrl))))
					File.Delete(Server.MapPath("../UpLoadFiles/Train/VideoPhotoFile/"+Path.GetFileName(strVideoPhotoUrl)));
			}
			readrow.Close();

			// Resets every video column: the flag goes back to 0, the URLs and date become NULL,
			// days become 0 and VideoState becomes 1, so the reload shows pan_UnVideo.
			strSql="Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where ";
			strSql=strSql+"Traid='"+strid.ToString()+"' And ";
			strSql=strSql+"Username='"+strUsername.ToString()+"'";
			bsd001.UpdateData(strSql);

			// A script alert followed by navigation is used instead of a server redirect, so the
			// user sees the success message before the page reloads.
			Response.Write("<script>alert('您的培训视频删除成功！');location.href='Tra_Video_Manage.aspx';</script>");
		}
	}
}
