/*
 * Records a visit to a campus account and forwards the browser to its detail page. On the first
 * request BindGrid looks up the account named by Camid. It adds one to the account's VisitNum
 * unless the session holds the same Camid, then redirects to SchoolDetail.aspx. When no row comes
 * back it redirects to error page 5001 instead.
 */
using System;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Campus.Browse
{
	public class Index : System.Web.UI.Page
	{
		Publics dsPub = new Publics();
		Database dsDB = new Database();

		//加载页面
		private void Page_Load(object sender, EventArgs e)
		{
			if (!this.Page.IsPostBack) {BindGrid();}	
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
	
		//绑定数据
		private void BindGrid()
		{
			string P_Camid = "0";
			string p_Camid;
			string strSql;
			// An absent or non-numeric Camid leaves "0" in the query.
			if (Request.Params["Camid"] != null && dsPub.IsNumeric(Request.Params["Camid"].ToString())) {P_Camid = dsPub.ReplaceString(Request.Params["Camid"].ToString());}
			if (Session["Camid"] != null) {p_Camid = Session["Camid"].ToString();}else{p_Camid="";}
			strSql="Select Camid,Username From [bst_Campus_Account] Where Camid=" + P_Camid.ToString();
			SqlDataReader dr = dsDB.ReaderRow(strSql);
			if (dr != null)
			{
				// A session Camid equal to the row's means the account is viewing itself, which
				// adds no visit.
				if (p_Camid !=dr["Camid"].ToString())
				{
					strSql="Update [bst_Campus_Account] Set VisitNum=VisitNum+1 Where Camid=" + P_Camid.ToString();
					dsDB.UpdateData(strSql);
				}
				Response.Redirect("SchoolDetail.aspx?Camid=" + P_Camid.ToString());
				dr.Close();
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=5001&Prevurl=../../");
				Response.End();
			}
		}
	}
}
