/*
 * Lets a logged-in company account view and manage its video entry in bst_Company_Account. On
 * first load, Check_Power gates access by session values, ParametersShow reads site settings and
 * may stop the response, and Show fills the panels from the account row. Every query on
 * bst_Company_Account picks the row by the Session Comid and comUsername pair. Postback handlers
 * delete the preview photo, save the photo name and display state, or clear the whole video
 * record; the last two then re-run the CompanyDB builders for the company and each of its jobs.
 * Files are deleted only when their stored names pass IsPlainFileName.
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
	public class Com_Video_Manage : System.Web.UI.Page
	{
		Publics publics=new Publics();
		Database data=new Database();
		DranoVio.Components.CompanyDB company=new DranoVio.Components.CompanyDB();
		public string pub_WebName;		//网站名称
		public string pub_WebDomain;	//网站域名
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

protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Check_Power();//权限检测
				ParametersShow();//系统参数处理
				Show();
				// The confirm result is returned from onclick, so choosing Cancel stops the
				// postback and btn_Delete_Click never runs.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除您的企业视频？');");
			}
		}

	   #region 权限检测
		private void Check_Power()
		{
			// Response.Redirect ends the response by default, so the reads of Session values below
			// are reached only when all four keys are present.
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			string comSetting=Session["comSetting"].ToString();
			string comTerm=Session["comTerm"].ToString();
			// Access needs comSetting to contain the substring "20" and comTerm to be anything but
			// "0"; failing either sends the user to the error page.
			if(comSetting.IndexOf("20")<0 || comTerm=="0")
			   Response.Redirect("../Public/Error.aspx?Param=2920&PrevUrl="+Request.CurrentExecutionFilePath);
		}
       #endregion

	   #region 系统参数处理
		private void ParametersShow()
		{
			int subid=0;
			Systems sys=new Systems();
			SqlDataReader dr=sys.System_Parameter_Title(subid.ToString());
			if(dr!=null)
			{
				// When the site is marked closed, the stored CloseInfo text is written out and
				// Response.End stops the page, so Show never runs.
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
	   #endregion

		private void Show()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			string strExec;
			string ComId = Session["Comid"].ToString();
			string ComUsername = Session["comUsername"].ToString();
			string strVideoFlag="";		//企业视频标记
			string strVideoUrl="";		//企业视频
			string strVideoPhotoUrl="";		//企业视频显示图片
			string strVideoDate="";		//企业视频开通时间
			string strVideoDays="";		//企业视频开通天数
			string strVideoState="";		//企业视频显示状态

			strExec="Select VideoFlag,VideoUrl,VideoPhotoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] Where Comid='"+ComId.ToString()+"' And Username='"+ComUsername.ToString()+"'";
			SqlDataReader dr=data.ReaderRow(strExec);
			if(dr!=null)
			{
				strVideoFlag=dr["VideoFlag"].ToString();
				strVideoUrl=dr["VideoUrl"].ToString();
				strVideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
				strVideoDate=dr["VideoDate"].ToString();
				strVideoDays=dr["VideoDays"].ToString();
				strVideoState=dr["VideoState"].ToString();
				// An empty VideoUrl means no video exists, so only the no-video panel is shown and
				// the label, buttons and state list are left untouched.
				if(strVideoUrl.Length>0)
				{
					pan_Video.Visible=true;	   //视频录制面板
					pan_UnVideo.Visible=false; //无视频录制面板
					if(strVideoFlag=="0") lbl_VideoString.Text="您的企业视频暂时还没有通过网站审核；";
					else
					{
						// The video counts as open while today lies between VideoDate and
						// VideoDate plus VideoDays, inclusive on both ends. For example, with
						// VideoDate ten days ago and VideoDays 30, the end falls twenty days from
						// today and the open message is shown. Convert.ToDateTime and
						// Convert.ToInt32 throw if the stored values do not parse.
						if(Convert.ToDateTime(strVideoDate).Date<=DateTime.Now.Date && Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).Date>=DateTime.Now.Date)
							lbl_VideoString.Text="您的企业视频开通时间："+Convert.ToDateTime(strVideoDate).ToShortDateString()+" 截止时间："+Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).ToShortDateString();
						else
							lbl_VideoString.Text="您的企业视频已截止，截止时间："+Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDays)).ToShortDateString();
					}
					btn_UpLoad.Visible=true;
					btn_DelPhoto.Visible=false;
					// The photo counts as present only if the name is stored and the file also
					// exists on disk; otherwise the upload button stays visible instead of the
					// delete button.
					if(strVideoPhotoUrl.Length>0 && File.Exists(Server.MapPath("../UploadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl)))
					{
						btn_UpLoad.Visible=false;
						btn_DelPhoto.Visible=true;
						img_Photo.Src="../UploadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl;
						txt_PhotoUrl.Text=strVideoPhotoUrl;
						btn_DelPhoto.Attributes.Add("onclick","return confirm('确认删除图片！');");
					}
					pub_VideoUrl=strVideoUrl;
					// The stored VideoState must match a value of one of the radio list's items,
					// or setting SelectedValue throws.
					rbl_VideoState.SelectedValue=strVideoState;
				}
				else
				{
					pan_Video.Visible=false;  //视频录制面板
					pan_UnVideo.Visible=true;  //无视频录制面板
				}
			}
			dr.Close();
		}

		protected void btn_DelPhoto_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			string strExec;
			string ComId = Session["Comid"].ToString();
			string ComUsername = Session["comUsername"].ToString();
			string strVideoPhotoUrl="";

			strExec="Select VideoPhotoUrl From [bst_Company_Account] Where Comid='"+ComId.ToString()+"' And Username='"+ComUsername.ToString()+"'";
			SqlDataReader dr=data.ReaderRow(strExec);
			if(dr!=null)
			{
				strVideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
				// The file is removed only when the stored name passes IsPlainFileName and the
				// file exists, but the column is cleared below in either case.
				if(strVideoPhotoUrl!=DBNull.Value.ToString() && strVideoPhotoUrl!="" && IsPlainFileName(strVideoPhotoUrl) && File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl)))
					File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl));
				dr.Close();
			}

			strExec="Update [bst_Company_Account] Set VideoPhotoUrl='' Where Comid='"+ComId.ToString()+"' And Username='"+ComUsername.ToString()+"'";
			data.UpdateData(strExec);
			// Redirecting to the same path reloads the page as a fresh GET, so Page_Load runs Show
			// again with the cleared photo.
			Response.Redirect(Request.CurrentExecutionFilePath);
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			string strExec;
			string ComId = Session["Comid"].ToString();
			string ComUsername = Session["comUsername"].ToString();
			string strVideoPhotoUrl=publics.ReplaceString(txt_PhotoUrl.Text.ToString());
			// When this check on the submitted name returns true, the page alerts, sends the
			// browser back, and returns before anything is written.
			if(publics.UpFileTaken("bst_Company_Account","VideoPhotoUrl","Comid",strVideoPhotoUrl,ComId))
			{
				Response.Write("<script>alert('视频图片文件名无效！');location.href='Com_Video_Manage.aspx';</script>");
				return;
			}
			string strVideoState=publics.ReplaceString(rbl_VideoState.SelectedValue.ToString());

			strExec="Update [bst_Company_Account] Set VideoPhotoUrl='"+strVideoPhotoUrl.ToString()+"',VideoState="+strVideoState+" Where Comid='"+ComId.ToString()+"' And Username='"+ComUsername.ToString()+"'";
			data.UpdateData(strExec);
			
			// After the account row changes, Build_HtmlCompany is called once and
			// Build_HtmlJobDetail once per Jobid row of this company, so whatever those builders
			// derive from the account is redone.
			string strRet=company.Build_HtmlCompany(ComId,"0");
			SqlDataReader dr=data.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+ComId.ToString());
			while(dr.Read())
				strRet=company.Build_HtmlJobDetail(ComId,dr["Jobid"].ToString(),"0");
			dr.Close();

			Response.Redirect(Request.CurrentExecutionFilePath);
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			string strExec;
			string ComId = Session["Comid"].ToString();
			string ComUsername = Session["comUsername"].ToString();
			string strVideoUrl;		//原企业视频
			string strVideoPhotoUrl;		//原企业视频显示图片

			strExec="Select VideoUrl,VideoPhotoUrl From [bst_Company_Account] Where Comid='"+ComId.ToString()+"' And Username='"+ComUsername.ToString()+"'";
			SqlDataReader dr=data.ReaderRow(strExec);
			if(dr!=null)
			{
				strVideoUrl=dr["VideoUrl"].ToString();
				strVideoPhotoUrl=dr["VideoPhotoUrl"].ToString();
				// Both the video file and the photo file are deleted only when their names pass
				// IsPlainFileName and the files exist, each in its own folder.
				if(strVideoUrl.Length>0 && IsPlainFileName(strVideoUrl) && File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoFile/"+strVideoUrl)))
					File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoFile/"+strVideoUrl));
				if(strVideoPhotoUrl.Length>0 && IsPlainFileName(strVideoPhotoUrl) && File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl)))
					File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+strVideoPhotoUrl));
			}
			dr.Close();

			// Resets the row to the no-video state: flag and days become 0, VideoState becomes 1,
			// and the URL and date columns become Null. On the next Show, the empty VideoUrl
			// selects the no-video panel.
			strExec="Update [bst_Company_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Comid='"+ComId.ToString()+"' And Username='"+ComUsername.ToString()+"'";
			data.UpdateData(strExec);
			string strRet=company.Build_HtmlCompany(ComId,"0");
			dr=data.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+ComId.ToString());
			while(dr.Read())
				strRet=company.Build_HtmlJobDetail(ComId,dr["Jobid"].ToString(),"0");
			dr.Close();

			// An alert script does the client-side redirect here instead of Response.Redirect, so
			// the success message is shown before the reload.
			Response.Write("<script>alert('企业视频删除成功！');location.href='Com_Video_Manage.aspx';</script>");
		}
		/// <summary>
		/// Rejects empty names, "." and "..", and any name holding a character invalid in a file
		/// name, which includes path separators. For example, "../a.jpg" fails because of its '/',
		/// so the combined path cannot leave the upload folder.
		/// </summary>
		private static bool IsPlainFileName(string name)
		{
			return name.Length>0 && name!="." && name!=".." && name.IndexOfAny(Path.GetInvalidFileNameChars())<0;
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs first, so Page_Load is attached to Load before base.OnInit
			// continues the page lifecycle.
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
	}
}
