/*
 * Looks up one resume for the person number in the request and sends the browser to that resume's
 * static HTML page, or to the error page when the database returns no reader. Page_Load runs
 * FindResume only on the first request, not on postbacks.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.c_Resume.Browse
{
	public class ResumeFind : System.Web.UI.Page
	{
		
		Publics Pub = new DranoVio.Components.Publics();
		Database DB = new DranoVio.Components.Database();
		public ResumeFind()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				FindResume();
			}
		}

		private void FindResume()
		{	
			string StrReal,StrPerid="0",StrResid;
			if ((Request.Params["Perid"] != null)&&(Pub.IsNumeric(Request.Params["Perid"].ToString())))
			{
				StrPerid=Pub.ReplaceString(Request.Params["Perid"].ToString());
			}
			long PeridValue;
			// Re-parsing as a long leaves only plain digits in the SQL: "007" becomes "7", and
			// anything that does not parse falls back to "0".
			StrPerid = long.TryParse(StrPerid, out PeridValue) ? PeridValue.ToString() : "0";
			// Ascending VisitState puts state 1 ahead of state 2, and among rows with the same
			// state the most recently updated one is chosen.
			StrReal="Select Top 1 Resid,Perid,Username From [bst_Person_Resume] Where (VisitState=1 or VisitState=2) And Perid="+StrPerid+" Order By VisitState Asc,UpdateDate Desc";
			SqlDataReader myroder= DB.ReaderRow(StrReal);
			if (myroder!=null)
			{
				StrResid=myroder["Resid"].ToString();
                myroder.Close();
				Response.Redirect("../../Html/Resume/"+StrResid+".html");
			}else{
				Response.Redirect("../../c_Public/Error.aspx?Param=1001&PrevUrl=../");
				Response.End();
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
	}
}
