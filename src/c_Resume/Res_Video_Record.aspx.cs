/*
 * Lets the logged-in person record a video résumé. With no Subid the page goes back to the index.
 * Otherwise it checks the login, reads the site parameters and then branches on the Action
 * parameter. Without "save", it only warns the person when a video is already stored. With "save",
 * it copies the named .flv from the recording folder into the upload folder. It then stores the
 * file name on the person's record and moves on to the photo upload page.
 */
#region
using System;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using DranoVio.Components;
#endregion

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Res_Video_Record 的摘要说明。
	/// </summary>
	public class Res_Video_Record : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		private Database data=new Database();
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					CheckLogin();
					GetBaseInfo();
					GetPageInfo();
				}
			}
		}
        //检查会员是否合法
        private void CheckLogin()
        {
            if (Session["Perid"]==null || Session["perUsername"]==null)
            {
                // The return URL is the current page path, with no query string.
                Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
            }
        }
		//读取网站参数
		private void GetBaseInfo()
		{
			Systems sys=new Systems();
			SqlDataReader dr=sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
					return;
				}
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		//取得链接信息
		private void GetPageInfo()
		{
			string sqlStr;
			string perid="";
			string Flvname="";
			string VideoUrl="";
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();
			// The lowercase perid holds the Action value, not the person id in Perid; only "save"
			// starts saving.
			if (Request.Params["Action"]!=null)
				perid=Request.Params["Action"].ToString();
			if (Request.Params["Flvname"]!=null)
				Flvname=Request.Params["Flvname"].ToString();
			if (perid=="save")
			{
				SaveRecordFile(Perid,perUsername,Flvname);
			}
			else
			{
				SqlDataReader dr;
				// Apostrophes in the username are doubled before it is placed in the query.
				sqlStr="Select VideoUrl From [bst_Person_Basic] Where Perid="+Perid+" And Username='"+perUsername.Replace("'","''")+"'";
				dr=data.ReaderRow(sqlStr);
				if (dr!=null)
				{
					VideoUrl=dr["VideoUrl"].ToString();
					dr.Close();
				}
				// An existing VideoUrl makes the page alert and go back; when it is empty, nothing
				// is written and the page renders normally.
				if (VideoUrl!="")
					Response.Write("<script>alert('请先删除您的视频简历再重新录制！');history.back(-1);</script>");
			}
		}
		//保存视频文件
		private void SaveRecordFile(string Perid,string perUsername,string Flvname)
		{
			string sqlStr;
			string SourceFile="";
			// Path.GetFileName drops any directory part before ".flv" is appended; for example,
			// "x/abc" becomes "abc.flv".
			Flvname=Path.GetFileName(Flvname)+".flv";
			// The recording path is always read from the Subid 0 row, not from the session's
			// Subid.
			sqlStr="Select VideoRecordPath From [bst_System_Parameter] Where Subid=0";
			SqlDataReader dr;
			dr=data.ReaderRow(sqlStr);
			if (dr!=null)
				SourceFile=dr["VideoRecordPath"].ToString()+"streams\\_definst_\\"+Flvname;
			if (dr!=null) dr.Close();
			string DestFile=Server.MapPath("../UploadFiles/Person/VideoFile/"+Flvname);
			if (!File.Exists(SourceFile))
				Response.Write("<script>alert('您的视频简历没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
			else
			{
				// Overwrite is false, so File.Copy throws an IOException if the destination file
				// already exists.
				File.Copy(SourceFile,DestFile,false);
				// Sets VideoFlag to 0, VideoDate to the database's current time and VideoDays to
				// 365, and stores the file name; the script then moves on to the photo upload
				// step.
				sqlStr="Update [bst_Person_Basic] Set VideoFlag=0,VideoDate=getdate(),VideoDays=365,VideoUrl='"+Flvname.Replace("'","''")+"' Where Perid="+Perid+" And Username='"+perUsername+"'";
				data.UpdateData(sqlStr);
				Response.Write("<script>alert('您的视频简历已经录制成功，进入下一步...');location.href='Res_Video_UpPhoto.aspx';</script>");
			}
		}
	}
}
