/*
 * Plays one company's video and lists that company's current jobs. Page_Load requires a session
 * Subid, then on the first load reads site parameters and calls Video_Play. Video_Play looks the
 * company up by the Comid query value and checks expiry and VideoState. Only when every check
 * passes does it fill the public fields and bind the job list. Each refusal writes an alert script
 * that closes the window, then ends the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Video
{
	/// <summary>
	/// 视频单位播放
	/// </summary>
	public class Company_Play : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Comid, pub_CompanyName and pub_VideoUrl stay null whenever playback is refused or
		/// the row is missing.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain,pub_WebUrl,pub_Comid,pub_CompanyName,pub_VideoUrl;
        protected System.Web.UI.WebControls.DataList lit_Video_Play;
        protected System.Web.UI.WebControls.DataList lit_JobList;
		
        Publics xPublic=new Publics();
		Database xDatabase=new Database();
		Systems xSystem=new Systems();
    
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					System_Parameter();
					Video_Play();
				}
			}
		}
		void System_Parameter()
		{
			
			Systems xSystem=new Systems();
			System.Data.SqlClient.SqlDataReader dr;
			dr=xSystem.System_Parameter_Title(pub_Subid);
			// Besides name and domain, this page also keeps WebUrl.
			if (dr!=null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				pub_WebUrl=dr["WebUrl"].ToString();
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
		//<!===========单位视频信息读取==========>
		void Video_Play()
		{
			// Comid stays "0" when it is absent or not numeric, and the query then asks for
			// Comid=0.
			string strSql,tempComid="0";
			if (Request.Params["Comid"]!=null)
			{
				if (xPublic.IsNumeric(Request.Params["Comid"].ToString()))
					tempComid=xPublic.ReplaceString(Request.Params["Comid"].ToString());
			}
			strSql="Select Comid,Left(CompanyName,25) As CompanyName,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Company_Account] Where VideoFlag<>0 And Comid="+tempComid.ToString();
			System.Data.SqlClient.SqlDataReader dr;
            dr = xDatabase.ReaderRow(strSql);
			
			// A null reader means no row with a non-zero VideoFlag for this Comid, which leads to
			// the error page.
			if (dr !=null)
			{	
                string tempDate = dr["VideoDate"].ToString();
				string tempDays = dr["VideoDays"].ToString();
				string tempState = dr["VideoState"].ToString();
				
				//判断是否过期 
				if (Convert.ToDateTime(tempDate).AddDays(Convert.ToInt32(tempDays)) < System.DateTime.Now)
				{
					Response.Write("<script>alert('您指定播放的视频已过期，暂时不能播放！');window.close();</script>");
					dr.Close();
					Response.End();
				}
				//判断视频经验状态是否屏蔽 
				if (tempState=="3")
				{
					Response.Write("<script>alert('该用户已将视频设置为完全屏蔽，暂时不能播放！');window.close();</script>");
					dr.Close();
					Response.End();
				}
				//判断视频经验是否会员屏蔽
                else if (tempState=="2" && Session["Perid"]==null && Session["Comid"]==null && Session["Traid"]==null)
				{
					Response.Write("<script>alert('您指定播放的视频只对会员开放，请登录后再播放！');window.close();</script>");
					dr.Close();
					Response.End();
				}
				else
				{
					pub_Comid=tempComid;
					pub_CompanyName=dr["CompanyName"].ToString();
					pub_VideoUrl=dr["VideoUrl"].ToString();
					// The job list is bound while the reader is still open and is closed right
					// after.
					Job_List(tempComid);
					dr.Close();
				}
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2006&PrevUrl=../c_Video/Company.aspx");
			}

		}
 		//<!=========单位职位============>
		void Job_List(string tempComid)
		{
			string strSql;
			// Up to twelve jobs with JobFlag=1 whose age in days is within ValidityDays, newest
			// UpdateDate first; a job created 30 days ago with ValidityDays 30 still shows, and at
			// 31 days it does not.
			strSql="Select Top 12 Jobid,Comid,JobName,CreateDate From [bst_Company_Job]"
                    + " Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays "
				    +" And Comid="+tempComid+" Order By UpdateDate Desc";
			System.Data.DataView dv=xDatabase.ReaderDataView(strSql);
			this.lit_JobList.DataSource=dv;
			this.lit_JobList.DataBind();
			dv.Dispose();
		}
	}
}
