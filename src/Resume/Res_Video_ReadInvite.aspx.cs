/*
 * Shows one video interview invitation, chosen by the Mid parameter, to the logged-in person in a
 * popup window. Without a session it alerts and closes the window instead of redirecting.
 * Master_Init then loads the site name and domain and stops if the site is closed.
 * ResumeInterview_Read joins the invitation with its company, job and video room, limited to the
 * session's Perid and username. It marks an unread invitation as read and fills the labels,
 * HTML-encoding the text fields.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Video_ReadInvite 的摘要说明。
	/// </summary>
	public class Res_Video_ReadInvite : System.Web.UI.Page
	{
		//
		public string pub_WebName = "";
		public string pub_WebDomain = "";
		//
		protected Label lbl_CompanyName;
		protected Label lbl_InterviewDate;
		protected Label lbl_JobName;
		protected Label lbl_RoomName;
		protected Label lbl_Password;
		protected Label lbl_BeginTime;
		protected Label lbl_EndTime;
		protected Label lbl_ChatDesc;
		protected Label lbl_UpdateDate;
		//
		Publics			Common	= new Publics();
		Database		DB		= new Database();

		private void Page_Load(object sender, System.EventArgs e){
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack){
				LoginCheck();
				Master_Init();
				ResumeInterview_Read();
			}
		}

		//检查该用户是否登录
		private void LoginCheck(){
			// This page opens as a popup, so it alerts and closes, and Response.End stops the rest
			// of the load.
			if (Session["Perid"] == null || Session["perUsername"] == null){
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End();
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
					Response.Write(rSP["CloseInfo"].ToString());rSP.Close();Response.End();
				}
				this.pub_WebName = rSP["WebName"].ToString();
				this.pub_WebDomain = rSP["WebDomain"].ToString();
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

		//视频面试邀请读取
		private void ResumeInterview_Read(){
			string	Mid = "0";
			//接收
			if (Request.Params["Mid"] != null && Common.IsNumeric(Request.Params["Mid"].ToString()))	Mid=Common.ReplaceString(Request.Params["Mid"].ToString());

			//检查用户是否已经登录
			if (Session["Perid"] == null || Session["perUsername"] == null)	Response.Redirect("../Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString());
			string	Perid = Session["Perid"].ToString();
			string	Username = Session["perUsername"].ToString();
			// Doubling single quotes keeps the username inside its SQL string literal, so a'b
			// becomes a''b.
			string	SqlUsername = Username.Replace("'","''");

			//
			string					Sql;
			System.Data.SqlClient.SqlDataReader	rSql;
			string					ChatDesc;

			//声明变量
			Sql="Select v.Mid,v.Perid,v.Username,v.Resid,v.Comid,v.Roomid,v.Jobid,v.ChatDesc,v.VisitSign,v.UpdateDate,c.CompanyName,j.JobName,r.RoomName,r.Password,r.BeginTime,r.EndTime From [bst_Person_VideoInterview] As v Inner Join [bst_Company_Account] As c On v.Comid=c.Comid Inner Join [bst_Company_Job] As j On v.Jobid=j.Jobid Inner Join [bst_Video_Room] As r On v.Roomid=r.Mid Where v.Perid="+Perid+" And v.Username='"+SqlUsername+"' And v.Mid="+Mid.ToString();
			rSql = DB.ReaderRow(Sql);
			if (rSql != null){
				// The update runs only while VisitSign is "0", so rereading writes nothing. The
				// flag drives the read icon on the invitation list page.
				if (rSql["VisitSign"].ToString() == "0"){
					Sql="Update [bst_Person_VideoInterview] Set VisitSign=1 Where Perid="+Perid+" And Username='"+SqlUsername+"' And Mid="+Mid.ToString();
					DB.UpdateData(Sql);
				}
				lbl_CompanyName.Text	= "<a href=../Html/Company/"+rSql["Comid"].ToString()+".html target=_blank class=uline>"+HttpUtility.HtmlEncode(rSql["CompanyName"].ToString())+"</a>";
				lbl_JobName.Text		= "<a href=../Html/JobDetail/"+rSql["Jobid"].ToString()+".html target=_blank class=uline>"+HttpUtility.HtmlEncode(rSql["JobName"].ToString())+"</a>";
				lbl_RoomName.Text		= HttpUtility.HtmlEncode(rSql["RoomName"].ToString());
				lbl_Password.Text		= HttpUtility.HtmlEncode(rSql["Password"].ToString());
				lbl_BeginTime.Text		= rSql["BeginTime"].ToString();
				lbl_EndTime.Text		= rSql["EndTime"].ToString();
				// Shows only the date part of UpdateDate, in the current culture's short date
				// format.
				lbl_UpdateDate.Text		= Convert.ToDateTime(rSql["UpdateDate"].ToString()).ToShortDateString();

				ChatDesc = rSql["ChatDesc"].ToString();
				if (ChatDesc.Length > 0){
					// Encoding happens before newlines become <br>, so the inserted tags are the
					// only markup in the text.
					ChatDesc = HttpUtility.HtmlEncode(ChatDesc).Replace("\n","<br>");
					lbl_ChatDesc.Text = ChatDesc;
				}else lbl_ChatDesc.Text = "--";
				rSql.Close();
			}else{
				// No row matches this person and Mid, so the page prints the message and ends.
				Response.Write("没有找到该信息！");Response.End();
			}
		}
	}
}
