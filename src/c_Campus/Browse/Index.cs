/*
 * Counts a visit to a campus account and forwards to its detail page. Load_Relnews runs only on
 * the first request. It takes Camid from the request when IsNumeric accepts it and otherwise keeps
 * "0". It then looks up that account, raises VisitNum unless the session's Camid matches the row,
 * and redirects to SchoolDetail.aspx with the id. An unknown id goes to the error page with
 * Param=5001.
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
using Discuz.Common;

namespace DranoVio.c_Campus.Browse
{
	/// <summary>
	/// Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		Publics PS = new Publics();
		Database DB = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack) Load_Relnews();
		}


		private void Load_Relnews()
		{
			string Camid = "0";
			string SQL;
			string Oldid="";

			if(Request.Params["Camid"]!=null)
			if(PS.IsNumeric(Request.Params["Camid"].ToString()))
				Camid = PS.ReplaceString(Request.Params["Camid"].ToString());

			if(Session["Camid"]!=null)
				Oldid = Session["Camid"].ToString();

			SQL = "Select Camid,Username From [bst_Campus_Account] Where Camid="+ Camid.ToString();
			SqlDataReader DR = DB.ReaderRow(SQL);
			
			if(DR!=null)
			{
				// For example, session Camid "12" with request Camid=12 skips the update. With no
				// session value, Oldid stays "", so the count rises on every visit.
				if(Oldid != DR["Camid"].ToString())
				{
					SQL = "Update [bst_Campus_Account] Set VisitNum=VisitNum+1 Where Camid="+ Camid.ToString();
					DB.UpdateData(SQL);
				}
				
				DR.Close();

				Response.Redirect("SchoolDetail.aspx?Camid="+Camid.ToString());
			}
			else
			{
				Response.Redirect("../../c_Public/Error.aspx?Param=5001&Prevurl=../../");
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
