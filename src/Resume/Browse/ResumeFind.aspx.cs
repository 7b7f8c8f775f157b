/*
 * Looks up one resume for the person given by the Perid request value and redirects the browser to
 * that resume's static HTML page. If no reader comes back, it redirects to the error page with
 * code 1001 instead.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using DranoVio.Components;

namespace DranoVio.Resume.Browse
{
	/// <summary>
	/// ResumeFind 的摘要说明。
	/// </summary>
	public class ResumeFind : System.Web.UI.Page
	{
		Publics     s_pb = new Publics();
		Database    s_db = new Database();

		public ResumeFind()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The lookup and redirect run only on the first request, not on postbacks.
			if(!Page.IsPostBack) CheckMyFind();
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

		private void CheckMyFind()//查看简历
		{
			string 
				Perid="0",
				SQLResume="";

			if(Request.Params["Perid"] != null && s_pb.IsNumeric(Request.Params["Perid"].ToString()))
			{
				Perid = s_pb.ReplaceString(Request.Params["Perid"].ToString());
			}

			long perIdValue;
			// Parsing again means only a canonical integer reaches the SQL text. For example,
			// "0042" becomes "42", and anything unparsable falls back to "0".
			if(!long.TryParse(Perid, out perIdValue))
			{
				Perid = "0";
			}
			else
			{
				Perid = perIdValue.ToString();
			}

			// Only VisitState 1 or 2 qualifies. State 1 is preferred, then the latest UpdateDate.
			SQLResume = "Select Top 1 Resid,Perid,Username From [bst_Person_Resume] "
				      + "Where (VisitState=1 or VisitState=2) And Perid=" + Perid.ToString()
					  + " Order By VisitState Asc,UpdateDate Desc";


			string Resid="";
			SqlDataReader dr = s_db.ReaderRow(SQLResume);
			if(dr!=null)
			{
				Resid = dr["Resid"].ToString();
				// Only Resid is needed, so the reader is closed before redirecting.
				dr.Close();
				Response.Redirect("../../Html/Resume/" + Resid.ToString() + ".html");
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=1001&PrevUrl=../");
				Response.End();
			}		
		}
	}
}
