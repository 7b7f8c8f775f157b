/*
 * Shows a job seeker's resume by recording the visit and forwarding the browser to a detail page.
 * On the first, non-postback load it reads Perid, Resid and Lang from the request and looks up the
 * matching resume row. It then updates visit counts before redirecting. The session identifies the
 * viewer: a Perid there marks the owner, whose own views are not counted, and a Comid marks a
 * company, whose views are tallied per resume. If no row is found, the visitor is sent to the
 * shared error page instead.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Resume.Browse
{
	/// <summary>
	/// index 的摘要说明
	/// </summary>
	public partial class Index : Page
	{
		Publics up = new Publics();
		ResumeDB rdb = new ResumeDB();
		Database db = new Database();
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				GetResumeInfo();
			}
		}
		
		
		
		#region 获取简历详细资料
		/// <summary>
		/// 获取简历详细资料
		/// </summary>
		private void GetResumeInfo()
		{
			string strSql = "";
			string LoginPerid = "";
			string Comid = "";
			string Username = "";
			string Perid = "0";
			string Resid ="0";
			string Lang = "";//简历模版，值为1时显示中文简历，值为2时英文简历，其他值显示默认简历
			long numericId;

			// Each id stays "0" unless both checks pass, and TryParse also normalises the text:
			// "007" becomes "7", while "12a" or a value beyond long's range leaves "0".
			if(Request.Params["Perid"]!=null && up.IsNumeric(Request.Params["Perid"].ToString()) == true && long.TryParse(Request.Params["Perid"].ToString(), out numericId))
			{
				Perid = numericId.ToString();
			}
			if(Request.Params["Resid"]!=null && up.IsNumeric(Request.Params["Resid"].ToString()) == true && long.TryParse(Request.Params["Resid"].ToString(), out numericId))
			{
				Resid = numericId.ToString();
			}
			if(Request.Params["Lang"]!=null)
			{
				Lang = up.ReplaceString(Request.Params["Lang"].ToString());
			}
			
			// With no Perid in session, LoginPerid stays empty, so the owner comparison below
			// treats the viewer as someone else and the view is counted.
			if(Session["Perid"]!=null)
			{
				LoginPerid = Session["Perid"].ToString();
			}
			
			//查询求职者用户名
			strSql = "Select Perid,Username,VisitState From [bst_Person_Resume] Where Perid=" + Perid + " And Resid=" + Resid;
			
			SqlDataReader dr = db.ReaderRow(strSql);
			if(dr!=null)
			{
				// Username is read while the reader is open because the first company view below
				// stores it with the new list entry.
				Username = dr["Username"].ToString();
				
				//更新简历浏览次数
				if(LoginPerid != dr["Perid"].ToString())
				{
					// The comparison is between strings, so the session value must match the
					// stored Perid's text exactly for the owner to be skipped.
					strSql = "Update [bst_Person_Resume] Set VisitNum=VisitNum+1 Where Perid=" + Perid + " And Resid=" + Resid;
					db.UpdateData(strSql);
				}
				//增加企业浏览求职者简历信息
				if(Session["Comid"]!=null)
				{
					Comid = Session["Comid"].ToString();
					strSql = "Select Mid From [bst_Person_ViewList] Where Perid=" + Perid + " And Resid=" + Resid + " And Comid=" + Comid.ToString();
					// A company has one entry per resume: an existing entry gets its count and
					// date updated, and otherwise a new entry is added.
					if(db.ReaderFlag(strSql))
					{
						strSql = "Update [bst_Person_ViewList] Set VisitNum=VisitNum+1,VisitDate=GetDate() Where Perid=" + Perid + " And Resid=" + Resid + " And Comid=" + Comid.ToString();
						db.UpdateData(strSql);
					}
					else
					{
						rdb.Person_ViewList_Add(Perid,Username,Resid,Comid);
					}
				}

				dr.Close();

				if(Lang == "1")//查看中文简历
				{
					Response.Redirect("CResumeDetail.aspx?Perid=" + Perid.ToString() + "&Resid=" + Resid.ToString());
				}
				else if(Lang == "2")//查看英文简历
				{
					Response.Redirect("EResumeDetail.aspx?Perid=" + Perid.ToString() + "&Resid=" + Resid.ToString());
				}
				else//查看默认简历
				{
					Response.Redirect("ResumeDetail.aspx?Perid=" + Perid.ToString() + "&Resid=" + Resid.ToString());
				}
				
				// Response.Redirect(string) ends the response with a ThreadAbortException, so this
				// Close is never reached; the reader is closed before the redirect.
				dr.Close();
			}
			else
			{
				// Reached when ReaderRow returns null for the given Perid and Resid.
				Response.Redirect("../../c_Public/Error.aspx?Param=1001&PrevUrl=../Company/");
				Response.End();
			}
		}
		#endregion
		

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// Load is wired to Page_Load here, before base.OnInit runs.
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
