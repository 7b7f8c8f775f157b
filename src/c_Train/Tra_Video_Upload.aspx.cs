/*
 * Lets a signed-in trainer record a new video URL and photo URL for their account. The session and
 * permission gate is the same as on the photo page. On first load, Construction reads the stored
 * VideoUrl and, if one exists, tells the user to delete it first and sends the browser back.
 * Submit repeats the checks and validates both cleaned paths with UpFileTaken. It then writes the
 * URLs, resets the video flag and sets a 365-day period starting at the database server's current
 * time.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class Tra_Video_Upload : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_VideoUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_VideoUrl;
		protected System.Web.UI.WebControls.TextBox txt_PhotoUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_PhotoUrl;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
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

			if(!Page.IsPostBack)
			{
				Check_Setting();
				
				Read_Web_Title();              	
			    // This runs after the site title is read, so a closed site ends the page before
			    // the existing-video lookup.
			    Construction();
			}
		}

		private void Check_Setting()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null || Session["traSetting"]==null || Session["traTerm"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string traSetting=Session["traSetting"].ToString();
			string traTerm=Session["traTerm"].ToString();
			
			if(traSetting.IndexOf("14")<0 || traTerm=="0")
				Response.Redirect("../c_Public/Error.aspx?Param="+6914+"&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void Read_Web_Title()
		{
			Systems syt=new Systems();
			SqlDataReader dr=syt.System_Parameter_Title(pub_Subid);
			if(dr!=null)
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
			string traid,username;
			// It starts empty so that a null reader counts the same as having no stored video.
			string oldpath="";
			
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			
			traid=Session["Traid"].ToString();
			username=Session["traUsername"].ToString();
			
		    sql="Select VideoUrl From [bst_Train_Account] Where Traid="+traid+" And Username='"+username+"'";
			SqlDataReader dr=dsmdbc.ReaderRow(sql);
			if(dr!=null)
			{
				oldpath=dr["VideoUrl"].ToString();
				dr.Close();
			}
			
			// Response.Write does not end the page, so the script is sent ahead of the normal page
			// output and the browser goes back when it runs.
			if(oldpath!="")
				Response.Write("<script>alert('请先删除您的视频再重新上传！');history.back(-1);</script>");		
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			Check_Setting();
			
			string sql;
			string traid=Session["Traid"].ToString();
			string username=Session["traUsername"].ToString();
			string newpath=dsmpbc.ReplaceString(txt_VideoUrl.Text.ToString());
			string photopath=dsmpbc.ReplaceString(txt_PhotoUrl.Text.ToString());
			// The || short-circuits, so the photo path is checked only when the video path passes;
			// either failure gives the same message.
			if(dsmpbc.UpFileTaken("bst_Train_Account","VideoUrl","Traid",newpath,traid) || dsmpbc.UpFileTaken("bst_Train_Account","VideoPhotoUrl","Traid",photopath,traid))
			{
				lbl_Error.Text="视频文件名无效！";
				return;
			}
 
			// VideoFlag goes back to 0 on every upload. VideoDate uses the database server's
			// clock, and VideoDays is always set to 365.
			sql="Update [bst_Train_Account] Set VideoFlag=0,VideoUrl='"+newpath+"',VideoPhotoUrl='"+photopath+"',";
			sql+="VideoDate=Getdate(),VideoDays=365 Where Traid='"+traid.ToString()+"' And Username='"+username.ToString()+"'";
			dsmdbc.UpdateData(sql);
			
			// The alert runs first, then the browser goes to the manage page, where the new video
			// appears.
			Response.Write("<script>alert('您的视频上传成功！');location.href='Tra_Video_Manage.aspx';</script>");
		}
	}
}
