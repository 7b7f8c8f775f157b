/*
 * Plays one company's recruitment video and lists its current job openings, with the company
 * chosen by the Comid query value. After the shared site-settings check, Video_Info_Show loads the
 * company row. It ends the response with a script alert that closes the window if the video has
 * expired, is fully blocked, or is for members only and no member is logged in. Otherwise it
 * exposes the company fields to the markup and fills the job list. An unknown company redirects to
 * the shared error page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Video
{
	public class Company_Play : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_WebUrl;
		/// <summary>
		/// pub_Comid, pub_CompanyName and pub_VideoUrl are read by the markup; they stay null
		/// whenever a check ends the response first.
		/// </summary>
		public string pub_Comid;
		public string pub_CompanyName;
		public string pub_VideoUrl;
		protected System.Web.UI.WebControls.DataList lit_Video_Play;
		protected System.Web.UI.WebControls.DataList lit_JobList;

		private Publics cls_Pub = new Publics();
		private Database cls_Data = new Database();
		private Systems cls_Sys = new Systems();

		private void Page_Load(Object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Page_Initialize();
				Video_Info_Show();
			}
		}

		/// <summary>初始化页面</summary>
		private void Page_Initialize()
		{
			int Parent = 0;
			// Local instance shadowing the cls_Sys field.
			Systems cls_Sys = new Systems();
			SqlDataReader srd_Read = cls_Sys.System_Parameter_Title(Parent.ToString());
			if(srd_Read!=null) 
			{
				if(srd_Read["WebState"].ToString() == "False") 
				{
					Response.Write(srd_Read["CloseInfo"].ToString());
					srd_Read.Close();
					Response.End();
				}
				pub_WebName = srd_Read["WebName"].ToString();
				pub_WebDomain = srd_Read["WebDomain"].ToString();
				pub_WebUrl = srd_Read["WebUrl"].ToString();
				srd_Read.Close();
			}
		}
		
		
		/// <summary>当前播放视频信息</summary>
		private void Video_Info_Show()
		{
			String strSQL;
			String Comid = "0";
			// A missing or non-numeric Comid keeps "0", and that value is still sent to the query.
			if(Request.Params["Comid"] != null && cls_Pub.IsNumeric(Request.Params["Comid"].ToString()))
				Comid = cls_Pub.ReplaceString(Request.Params["Comid"].ToString());
			
			strSQL = "Select Comid,Left(CompanyName,25) As CompanyName,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] ";
			// Rows with VideoFlag 0 are excluded, so such a company gets no reader and falls
			// through to the error redirect.
			strSQL = strSQL + "Where VideoFlag<>0 And Comid="+Comid.ToString();
			SqlDataReader srd_Read = cls_Data.ReaderRow(strSQL);
			if(srd_Read != null)
			{
				String VideoDate = srd_Read["VideoDate"].ToString();
				String VideoDays = srd_Read["VideoDays"].ToString();
				String VideoState = srd_Read["VideoState"].ToString();
				
				//视频过期验证 
				if(Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays))<DateTime.Now)
				{
					Response.Write("<script>alert('您指定播放的视频已过期，暂时不能播放！');window.close();</script>");
					srd_Read.Close();
					Response.End();
				}

				//视频屏蔽验证 
				if(VideoState == "3")
				{
					Response.Write("<script>alert('该用户已将视频设置为完全屏蔽，暂时不能播放！');window.close();</script>");
					srd_Read.Close();
					Response.End();
				}
				//对外屏蔽验证
				else if(VideoState == "2" && Session["Perid"]==null && Session["Comid"]==null && Session["Traid"]==null)
				{
					Response.Write("<script>alert('您指定播放的视频只对会员开放，请登录后再播放！');window.close();</script>");
					srd_Read.Close();
					Response.End();
				}
				
				//操作数据
				pub_Comid = Comid;
				pub_CompanyName = srd_Read["CompanyName"].ToString();
				pub_VideoUrl = srd_Read["VideoUrl"].ToString();
				// The job list is filled while the reader is still open; the reader is closed only
				// afterwards.
				Video_JobList_Fill(Comid);
				srd_Read.Close();
			}
			else
				Response.Redirect("../Public/Error.aspx?Param=2006&PrevUrl=../Video/Company.aspx");
		}
		
		
		/// <summary>职位列表</summary>
		private void Video_JobList_Fill(String Comid)
		{
			String strSQL;
			// Only active jobs still within ValidityDays, counted in whole days from CreateDate,
			// are listed. At most 12 appear, most recently updated first.
			strSQL = "Select Top 12 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays ";
			strSQL = strSQL + " And Comid="+Comid+" Order By UpdateDate Desc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_JobList.DataSource = Dataset_Row;
			lit_JobList.DataBind();
			Dataset_Row.Dispose();
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
