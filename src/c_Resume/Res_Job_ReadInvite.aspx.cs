/*
 * Shows one interview invitation in a popup window and marks it as read the first time it is
 * opened. Page_Load checks the Subid session value and login, loads site parameters, then
 * ReadInvite_DataBind looks up the invitation by the Mid query value. The lookup is limited to the
 * session's Perid and username. If the row's VisitSign is 0 it is updated to 1, and the fields are
 * filled with HTML-encoded values; with no match a not-found message ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Job_ReadInvite : System.Web.UI.Page
	{
		/// <summary>
		/// pub_WebDomain is declared alongside the other page values but not assigned in this
		/// class.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;
		protected System.Web.UI.WebControls.Label lbl_CompanyName;
		protected System.Web.UI.WebControls.Label lbl_InterviewDate;
		protected System.Web.UI.WebControls.Label lbl_JobName;
		protected System.Web.UI.WebControls.Label lbl_ChatPhone;
		protected System.Web.UI.WebControls.Label lbl_ChatAddr;
		protected System.Web.UI.WebControls.Label lbl_ChatDesc;
		protected System.Web.UI.WebControls.Label lbl_UpdateDate;

		Publics mycommon = new Publics();
		Database DB = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if(!Page.IsPostBack)
				{
					//检查用户登录
					Security_Verify();
					//最新网站参数
					Get_System_Parameter();
					ReadInvite_DataBind();
				}
			}
		}

		//检查用户登录
		private void Security_Verify()
		{
			// Because this page runs in a popup, a missing login shows an alert and closes the
			// window instead of redirecting.
			if(Session["Perid"]==null || Session["perUsername"]==null)
			{
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End();
			}
		}

		//最新网站参数
		private void Get_System_Parameter()
		{
			Systems sysData = new Systems();
			System.Data.SqlClient.SqlDataReader dr = sysData.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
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

		private void ReadInvite_DataBind()
		{
			// Mid defaults to "0" when the query value is missing or not numeric.
			string mid = "0";
			string sql;
			if(Request.Params["Mid"]!=null && mycommon.IsNumeric(Request.Params["Mid"].ToString()))
				mid = mycommon.ReplaceString(Request.Params["Mid"].ToString());
			//用户登录信息
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+mid.ToString());
			string perid = Session["Perid"].ToString();
			string username = Session["perUsername"].ToString();

			// The filter on Perid and username limits the result to the signed-in person's own
			// invitations; quotes in the username are doubled.
			sql = "Select * From [bsv_Person_Interview_List] Where Perid="+perid+" And Username='"+username.Replace("'","''")+"' And Mid="+mid.ToString();
			SqlDataReader dr = DB.ReaderRow(sql);
			// A null reader is treated as no matching invitation and handled by the not-found
			// branch below.
			if(dr!=null)
			{
				//更新查看标志为已读
				if(dr["VisitSign"].ToString()=="0")
				{
					// The read flag changes only while it is still 0, so re-opening an invitation
					// does not write again.
					sql = "Update [bst_Person_Interview] Set VisitSign=1 Where Perid="+perid+" And Username='"+username.Replace("'","''")+"' And Mid="+mid.ToString();
					DB.UpdateData(sql);
				}
				lbl_CompanyName.Text = "<a href=../Html/Company/"+Server.HtmlEncode(dr["Comid"].ToString())+".html target=_blank class=uline>"+Server.HtmlEncode(dr["CompanyName"].ToString())+"</a>";
				lbl_JobName.Text = "<a href=../Html/JobDetail/"+Server.HtmlEncode(dr["Jobid"].ToString())+".html target=_blank class=uline>"+Server.HtmlEncode(dr["JobName"].ToString())+"</a>";
				lbl_InterviewDate.Text = Server.HtmlEncode(dr["InterviewDate"].ToString());
				lbl_ChatAddr.Text = Server.HtmlEncode(dr["ChatAddr"].ToString());
				lbl_ChatPhone.Text = Server.HtmlEncode(dr["ChatPhone"].ToString());
				lbl_UpdateDate.Text = Convert.ToDateTime(dr["UpdateDate"].ToString()).ToShortDateString();

				string intro = dr["ChatDesc"].ToString();
				if(intro.Length>0)
				{
					// The text is encoded before newlines become <br>, so the inserted tags are
					// not escaped while the user's text is.
					intro = Server.HtmlEncode(intro).Replace("\n","<br>");
					lbl_ChatDesc.Text = intro;
				}
				else
					lbl_ChatDesc.Text = "--";
				dr.Close();
			}
			else
			{
				Response.Write("没有找到该信息！");
				Response.End();
			}
		}
	}
}
