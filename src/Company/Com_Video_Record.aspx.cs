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
	/// Code-behind for the company video recording page, which lets a logged-in company save a
	/// recorded FLV into its account or blocks re-recording while a video is on file.
	/// </summary>
	public class Com_Video_Record : System.Web.UI.Page
	{
		Publics publics=new Publics();
		Database data=new Database();
		DranoVio.Components.CompanyDB company=new DranoVio.Components.CompanyDB();
		public string pub_WebName;		//网站名称
		public string pub_WebDomain;	//网站域名

/// <summary>
/// Runs only on the first GET, not on postbacks; the power check must come first because its
/// redirects end the request before parameters or the video logic run.
/// </summary>
protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Check_Power();//权限检测
				ParametersShow();//系统参数处理
				Show();
			}
		}

	   #region 权限检测
		private void Check_Power()
		{
			// Response.Redirect(url) ends the response, so the ToString calls below never see a
			// missing session value.
			if(Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			string comSetting=Session["comSetting"].ToString();
			string comTerm=Session["comTerm"].ToString();
			// Substring test: a setting of "10,20" or "120" passes, "2" fails; a term of "0" is
			// rejected whatever the setting.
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
				// When the site is switched off, the close message is written and Response.End
				// stops the page, so the name and domain fields stay unset.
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


		private void Show()  //视频录制
		{
			string strExec;
			string Action="";
			string flvname="";
			string OldVideo="";		//原企业视频
			string ComId;
			string ComUsername;
			if(Session["Comid"]==null || Session["comUsername"]==null)
				Response.Redirect("../Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			ComId = Session["Comid"].ToString();
			ComUsername = Session["comUsername"].ToString();
			if(Request.Params["Action"]!=null)
				Action = Request.Params["Action"].ToString();
			if(Request.Params["Flvname"]!=null)
				flvname = Request.Params["Flvname"].ToString();
			// With Action=save the recorded file named by Flvname is stored; any other request
			// only checks whether a video already exists.
			if(Action=="save")  //保存企业视频
			{
				ComSaveVideoFile(ComId,ComUsername,flvname);
			}
			else
			{
				strExec="Select VideoUrl From [bst_Company_Account] Where Comid="+ComId+" And Username='"+ComUsername+"'";
				SqlDataReader dr=data.ReaderRow(strExec);
				if(dr!=null)
					OldVideo=dr["VideoUrl"].ToString();
				dr.Close();
				// A non-empty VideoUrl means a video is on file, so the user is alerted and sent
				// back.
				if(OldVideo!="")
				   Response.Write("<script>alert('请先删除您的视频再重新录制！');history.back(-1);</script>");
			}
		}
		private void ComSaveVideoFile(string ComId,string ComUsername,string flvname)  //保存企业视频
		{
			string strExec;
			string VideoPath="";
			string videoPath;
			// Rejecting empty names, "." or "..", and any path separator or other invalid
			// character keeps the name from pointing outside the two video folders.
			if(!IsPlainFileName(flvname))
			{
				Response.Write("<script>alert('您的企业视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
				return;
			}
			flvname=flvname+".flv";		//上传视频名称
			strExec="Select VideoRecordPath From [bst_System_Parameter] Where Subid=0";
			SqlDataReader dr=data.ReaderRow(strExec);
			if(dr!=null)
			   VideoPath=dr["VideoRecordPath"].ToString()+@"streams\_definst_\"+flvname;
			dr.Close();

			videoPath=Server.MapPath("../UploadFiles/Company/VideoFile/"+flvname);
			if(!File.Exists(VideoPath))
				Response.Write("<script>alert('您的企业视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
			else
			{
				// With overwrite false, File.Copy throws if a file of the same name is already in
				// the upload folder.
				File.Copy(VideoPath,videoPath,false);
				// Resets the approval flag to 0, stamps the date, sets a 365-day term and stores
				// the file name with single quotes doubled.
				strExec="Update [bst_Company_Account] Set VideoFlag=0,VideoDate=Getdate(),VideoDays=365,VideoUrl='"+flvname.Replace("'","''")+"' Where Comid="+ComId+" And Username='"+ComUsername+"'";
				data.UpdateData(strExec);
				// Rebuilds the company's static page, then every job detail page of that company;
				// each call's result overwrites strRet.
				string strRet=company.Build_HtmlCompany(ComId,"0");
				dr=data.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid="+ComId.ToString());
				while(dr.Read())
					strRet=company.Build_HtmlJobDetail(ComId,dr["Jobid"].ToString(),"0");
				dr.Close();
				Response.Write("<script>alert('您的企业视频已经录制成功，进入下一步...');location.href='Com_Video_UpPhoto.aspx';</script>");

			}
		}
		private static bool IsPlainFileName(string name)
		{
			return name.Length>0 && name!="." && name!=".." && name.IndexOfAny(Path.GetInvalidFileNameChars())<0;
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit raises Init.
		/// </summary>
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
	}
}
