/*
 * On first load, checks whether the site is open and then adds each numeric job id from the
 * comma-separated Jobid parameter to the logged-in person's favorites, looking up the job's
 * company first. Master_Init reads the system parameter row and ends the response with the closing
 * text if the site is off. ToFavorite needs Perid and perUsername in session and otherwise
 * redirects to login, carrying the current path, Jobid and Prev. A favorite that already exists
 * for the same person, company and job only has its UpdateDate refreshed, and new ones are added
 * through ResumeDB. The reply is a script alert that goes back in history when Prev is "1" and
 * closes the window for any other value.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume{
	/// <summary>
	/// Favorite 的摘要说明。
	/// </summary>
	public class Res_ToFavorite : System.Web.UI.Page{
		//
		public string pub_WebName = "";		//网站名称
		//
		Publics			Common = new Publics();
		Database		DB = new Database();
		ResumeDB		Res = new ResumeDB();

		private void Page_Load(object sender, System.EventArgs e){
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack){
				Master_Init();
				ToFavorite();
			}
		}

		//初始化
		private void Master_Init(){
			int		ID=0;

			Systems	SP = new Systems();
			System.Data.SqlClient.SqlDataReader	rSP = SP.System_Parameter_Title(ID.ToString());
			if (rSP != null){
				//判断网站是否关闭
				if (rSP["WebState"].ToString() == "False"){
					// Response.End stops the page here, so a closed site never reaches the WebName
					// assignment or the favorite logic.
					Response.Write(rSP["CloseInfo"].ToString());rSP.Close();Response.End();
				}
				this.pub_WebName = rSP["WebName"].ToString();
				rSP.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 网站功能
		private void ToFavorite(){
			//
			string		Prev = "1";					//页面返回
			string		Jobid = "";					//
			string		Sql = "";
			string		Comid = "0";
			//接收
			if (Request.Params["Jobid"] != null)	Jobid=Common.ReplaceString(Request.Params["Jobid"].ToString());

			if (Request.Params["Prev"] != null)		Prev=Request.Params["Prev"].ToString();

			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Jobid="+Jobid.ToString()+"&Prev="+Prev.ToString());
			string		Perid	= Session["Perid"].ToString();
			string		Username= Session["perUsername"].ToString();
			if (Jobid != ""){
				string[]	JobidSplit = Jobid.Split(',');
				for(int i=0;i<JobidSplit.Length;i++){
					// Pieces that are not numeric are skipped, including the empty piece in
					// "12,,13". The success alert still appears when every piece was skipped.
					if (!Common.IsNumeric(JobidSplit[i])) continue;
					//首先检索该证职位所属公司
					Sql="Select Comid From [bst_Company_Job] Where Jobid="+JobidSplit[i];
					System.Data.SqlClient.SqlDataReader	rSql = DB.ReaderRow(Sql);
					// A job id with no row in bst_Company_Job returns null and is passed over
					// without a message.
					if (rSql != null){
						Comid=rSql["Comid"].ToString();		rSql.Close();
						//检查该职位是否已经被收藏
						Sql="Select Mid From [bst_Person_Favorite] Where Perid="+Perid+" And Comid="+Comid+" And Jobid="+JobidSplit[i];
						if (DB.ReaderFlag(Sql)){
							Sql="Update [bst_Person_Favorite] Set UpdateDate=GetDate() Where Perid="+Perid+" And Comid="+Comid+" And Jobid="+JobidSplit[i];
							DB.UpdateData(Sql);
						}else{
							Res.Person_Favorite_Add(Perid,Username,JobidSplit[i],Comid);
						}
					}
				}
				//页面返回
				if (Prev == "1") Response.Write("<script>alert('收藏成功！');history.back(-1);</script>");
				else Response.Write("<script>alert('收藏成功！');window.close();</script>");
			}else{
				//页面返回
				if (Prev == "1") Response.Write("<script>alert('请选择要收藏的职位！');history.back(-1);</script>");
				else Response.Write("<script>alert('请选择要收藏的职位！');window.close();</script>");
			}
		}
		#endregion
	}
}
