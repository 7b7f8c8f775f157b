/*
 * Shows one video interview invitation to the logged-in person. Without a Subid in session the
 * page goes back to the index. On a first request it runs three steps in order. CheckLogin ends
 * the response if the person is not logged in. GetBaseInfo stops with the closing message when the
 * site is off. GetBasicInfo loads the invitation, together with its company, job and room, for the
 * Mid in the request, marks it as read and fills the labels.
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
using DranoVio.Components;
#endregion

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Res_Video_ReadInvite 的摘要说明。
	/// </summary>
	public class Res_Video_ReadInvite : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by GetBaseInfo; stays null when the parameter reader comes back null.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		protected Label lbl_CompanyName;
		protected Label lbl_InterviewDate;
		protected Label lbl_JobName;
		protected Label lbl_RoomName;
		protected Label lbl_Password;
		protected Label lbl_BeginTime;
		protected Label lbl_EndTime;
		protected Label lbl_ChatDesc;
		protected Label lbl_UpdateDate;
		private Publics dll=new Publics();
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
				// Loading runs only on the first request, not on postbacks.
				if (!Page.IsPostBack)
				{
					// CheckLogin must come first, so a visitor who is not logged in is stopped
					// before any query runs.
					CheckLogin();
					GetBaseInfo();
					GetBasicInfo();
				}
			}
		}
        //检查会员是否合法
        private void CheckLogin()
        {
            if (Session["Perid"]==null || Session["perUsername"]==null)
            {
                // The script alerts and closes the window, and Response.End stops the rest of the
                // page from running.
                Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
                Response.End();
            }
        }
		//读取网站参数
		private void GetBaseInfo()
		{
			Systems sys=new Systems();
			SqlDataReader dr=sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				// WebState is compared as the text "False". In that case the closing message is
				// written as it is and the response ends.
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
		private void GetBasicInfo()
		{
			string sqlStr;
			string Mid="0";
			// Mid stays "0" unless the parameter is present and passes IsNumeric; for example,
			// Mid=abc leaves "0" in the query.
			if (Request.Params["Mid"]!=null && dll.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=dll.ReplaceString(Request.Params["Mid"].ToString());
			// The login return URL carries the same Mid, so the person comes back to this
			// invitation after logging in.
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid.ToString());
			string Perid=Session["Perid"].ToString();
			string perUsername=Session["perUsername"].ToString();
			// The filter on Perid, Username and Mid limits the result to a row owned by the
			// session's person.
			sqlStr="Select v.Mid,v.Perid,v.Username,v.Resid,v.Comid,v.Roomid,v.Jobid,v.ChatDesc,v.VisitSign,v.UpdateDate,c.CompanyName,j.JobName,r.RoomName,r.Password,r.BeginTime,r.EndTime From [bst_Person_VideoInterview] As v Inner Join [bst_Company_Account] As c On v.Comid=c.Comid Inner Join [bst_Company_Job] As j On v.Jobid=j.Jobid Inner Join [bst_Video_Room] As r On v.Roomid=r.Mid Where v.Perid="+Perid+" And v.Username='"+perUsername+"' And v.Mid="+Mid.ToString()+"";
			SqlDataReader dr=data.ReaderRow(sqlStr);
			if (dr!=null)
			{
				// The first time a row is shown with VisitSign 0, it is set to 1; the labels are
				// still filled from the reader already open.
				if (dr["VisitSign"].ToString()=="0")
				{
					sqlStr="Update [bst_Person_VideoInterview] Set VisitSign=1 Where Perid="+Perid+" And Username='"+perUsername+"' And Mid="+Mid.ToString()+"";
					data.UpdateData(sqlStr);
				}
				// Company and job names are HTML-encoded, while the ids go as they are into links
				// to static HTML pages.
				lbl_CompanyName.Text="<a href=../Html/Company/"+dr["Comid"].ToString()+".html target=_blank class=uline>"+HttpUtility.HtmlEncode(dr["CompanyName"].ToString())+"</a>";
				lbl_JobName.Text="<a href=../Html/JobDetail/"+dr["Jobid"].ToString()+".html target=_blank class=uline>"+HttpUtility.HtmlEncode(dr["JobName"].ToString())+"</a>";
				lbl_RoomName.Text=HttpUtility.HtmlEncode(dr["RoomName"].ToString());
				lbl_Password.Text=HttpUtility.HtmlEncode(dr["Password"].ToString());
				lbl_BeginTime.Text=dr["BeginTime"].ToString();
				lbl_EndTime.Text=dr["EndTime"].ToString();
				// UpdateDate is parsed from its text and shown as a short date in the server's
				// culture.
				lbl_UpdateDate.Text=Convert.ToDateTime(dr["UpdateDate"].ToString()).ToShortDateString();
				string ChatDesc=HttpUtility.HtmlEncode(dr["ChatDesc"].ToString());
				// Encoding happens before the newline replacement, so the inserted tags stay
				// markup; for example, "a\nb" becomes "a<br>b", and an empty text shows "--".
				if (ChatDesc.Length>0)
				{
					ChatDesc = ChatDesc.Replace("\n", "<br>");
					lbl_ChatDesc.Text = ChatDesc;
				}
				else
					lbl_ChatDesc.Text = "--";
				dr.Close();
			}
			else
			{
				// When no row matches, only this message is written and the page stops.
				Response.Write("没有找到该信息！");
				Response.End();
			}
		}
	}
}
