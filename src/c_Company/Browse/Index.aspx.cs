/*
 * Handles the company browse entry page: it resolves a Comid from the request, counts the visit
 * and redirects to the company's page. A visit is counted only when the viewer's session Comid
 * differs from the requested company. A missing row redirects to the shared error page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.c_Company.Browse
{
	/// <summary>
	/// Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
    {
		Publics dsmeet=new Publics();
		Database ds =new Database();

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{
				// Runs only on the first request, since every path ends in a redirect.
				Comid_Read();
			}						
		}
		#region" 读取企业概要信息 "
		/// <summary>
		/// 读取企业概要信息
		/// </summary>				
		private void Comid_Read()
		{			
			string Comid="0";
			string UrlSign;
			string strRow;

			// Comid stays "0" unless the request parameter is present, non-empty and numeric.
			if (Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!="" && dsmeet.IsNumeric(Request.Params["Comid"].ToString()))
				Comid=dsmeet.ReplaceString(Request.Params["Comid"].ToString());
			string sComid="";
			if (Session["Comid"]!=null) sComid=Session["Comid"].ToString();
			//企业管理者自己看自己的，不计点击数
			strRow="Select Comid,Username,UrlSign,WebUrl From [bst_Company_Account] Where Comid="+Comid.ToString();			
			SqlDataReader dr=ds.ReaderRow(strRow);
			if (dr!=null)
			{
				UrlSign=dr["UrlSign"].ToString();
				string WebUrl=dr["WebUrl"].ToString();
				// A company viewing its own page is not counted.
				if (sComid!=dr["Comid"].ToString())
				{
					strRow="Update [bst_Company_Account] Set VisitNum=VisitNum+1 Where Comid=" + Comid.ToString();
					ds.UpdateData(strRow);
				}			
				// The reader is closed before redirecting, because Response.Redirect ends the
				// response and the close would not be reached afterwards.
				dr.Close();
				// UrlSign "1" sends the visitor to the generated detail page; any other value uses
				// the stored external WebUrl.
				if (UrlSign=="1")
					//自动生成页面地址
					Response.Redirect("CompanyDetail.aspx?Comid=" + Comid.ToString());
				else
				{
					//用户导入
					Response.Redirect(WebUrl);
				}
			}
			else
			{
				// A null reader means no company row was returned, so the visitor goes to the
				// error page with code 2004.
				Response.Redirect("../../c_Public/Error.aspx?Param=2004&Prevurl=../../Person/Index.aspx");
				Response.End();		
			}
		}
		#endregion
	}
}
