/*
 * Turns a trainee's recorded video into the video stored on their training account. On a first
 * GET, Page_Load requires Subid in session, Check_Setting checks the training session values,
 * Read_Web_Title loads the site name and domain, and Construction picks what to do. With
 * Action=save, SaveFlvFile copies the recorded .flv from the recording folder into the upload
 * folder and updates the account row. Otherwise the page only warns when a video is already
 * stored. Results are reported with script alerts that go back a page or move on to the photo
 * upload page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class Tra_Video_Record : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;

		private Publics dsmpbc = new Publics();
		private Database dsmdbc = new Database();
		private TrainDB dsmTra = new TrainDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid = Session["Subid"].ToString();

			// Only a first request runs the checks and the save; a postback skips all of them.
			if(!Page.IsPostBack)
			{
				Check_Setting();
				
				Read_Web_Title();              	
			    Construction();
			}
		}

		private void Check_Setting()
		{
			// Response.Redirect with one argument ends the response, so the session reads below
			// run only when all four values exist.
			if(Session["Traid"]==null || Session["traUsername"]==null || Session["traSetting"]==null || Session["traTerm"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string traSetting=Session["traSetting"].ToString();
			string traTerm=Session["traTerm"].ToString();
			
			// To stay on the page, traSetting must contain the substring "14" and traTerm must not
			// be exactly "0"; otherwise the user goes to the error page with the fixed Param
			// value.
			if(traSetting.IndexOf("14")<0 || traTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param="+6914+"&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void Read_Web_Title()
		{
			Systems syt=new Systems();
			SqlDataReader dr=syt.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// Response.End stops the page, so a closed site shows only CloseInfo and nothing
				// after this runs.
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
		private void Construction()
		{
			string sql;
			string action="";
			string traid;
			string username;
			string flvname="";			
			
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());


			traid=Session["Traid"].ToString();
			username=Session["traUsername"].ToString();
			
			if(Request.Params["Action"]!=null)
				action=Request.Params["Action"].ToString();
			
			if(Request.Params["Flvname"]!=null)
				flvname=Request.Params["Flvname"].ToString();

			// Any other Action value, or none at all, takes the check branch instead of saving.
			if(action=="save")
				SaveFlvFile(traid,username,flvname);
			else
			{
				string oldPath="";
			    sql="Select VideoUrl From [bst_Train_Account] Where Traid="+traid+" And Username='"+username.Replace("'","''")+"'";
				SqlDataReader dr=dsmdbc.ReaderRow(sql);
				if(dr!=null)
				{
					oldPath=dr["VideoUrl"].ToString();
					dr.Close();
				}

				// A non-empty VideoUrl means a video is already stored, so the user is sent back
				// rather than recording again.
				if(oldPath!="")
					Response.Write("<script>alert('请先删除您的视频再重新录制！');history.back(-1);</script>");		
			}
                   
		}

		private void SaveFlvFile(string Traid,string Username,string flvname)
		{
			string sql;
			string oldpath="";
			
			// The extension is added here, so the Flvname parameter arrives without it.
			flvname=flvname+".flv";
			
			// Rejects a name holding any character not allowed in a file name, such as a path
			// separator; for example "a/b" becomes "a/b.flv" and stops here.
			if(flvname.IndexOfAny(Path.GetInvalidFileNameChars())>=0)
			{
				Response.Write("<script>alert('您的视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");
				return;
			}
			
			sql="Select VideoRecordPath From [bst_System_Parameter] Where Subid=0";
			SqlDataReader dr=dsmdbc.ReaderRow(sql);
			if(dr!=null)
			{
			    // Example: VideoRecordPath "D:\Rec\" and flvname "abc.flv" give
			    // "D:\Rec\streams\_definst_\abc.flv".
			    oldpath=dr["VideoRecordPath"].ToString()+"streams\\_definst_\\"+flvname;
				dr.Close();
			}
			
			string newpath=Server.MapPath("../UploadFiles/Train/VideoFile/"+flvname);
			if(!File.Exists(oldpath))
				Response.Write("<script>alert('您的视频没有录制成功，请联系网站客服人员！');history.back(-1);</script>");		
			else
			{
				// With overwrite set to false, File.Copy throws if the target file already exists,
				// so an existing upload is not replaced and the account row is not updated.
				File.Copy(oldpath, newpath, false);
				// Resets VideoFlag to 0, stamps the current date, sets VideoDays to 365 and stores
				// only the file name, not the full path.
				sql="Update [bst_Train_Account] Set VideoFlag=0,VideoDate=Getdate(),VideoDays=365,VideoUrl='"+flvname.Replace("'","''")+"'";
				sql+=" Where Traid="+Traid+" And Username='"+Username.Replace("'","''")+"'";
				dsmdbc.UpdateData(sql);
				
				Response.Write("<script>alert('您的视频已经录制成功，进入下一步...');location.href='Tra_Video_UpPhoto.aspx';</script>");	
			}
		}
	}
}
