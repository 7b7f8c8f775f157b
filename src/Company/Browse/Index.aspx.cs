/*
 * Handles an entry link for a company given by Comid, validated the same way as on the detail
 * page. It reads the account's UrlSign and WebUrl and counts a visit, then redirects to
 * CompanyDetail.aspx when UrlSign is "1" and to the stored WebUrl otherwise. An unknown company
 * goes to the error page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company.Browse
{
	public class Index : System.Web.UI.Page
	{
		private DranoVio.Components.Publics pb = new DranoVio.Components.Publics();
		private DranoVio.Components.Database bst_Database = new DranoVio.Components.Database();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Page_Data();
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


		//显示公司简历内容
		private void Page_Data()
		{
			//读取ID参数
			string strComid = "0";
			if(Request.Params["Comid"]!=null && Request.Params["Comid"].ToString()!=string.Empty)	//公司ID
			{
				if(pb.IsNumeric(Request.Params["Comid"].ToString()))
				{
					strComid = pb.ReplaceString(Request.Params["Comid"].ToString());
				}
			}

			//读取商家参数
			string strUrlSign;
			// Admin_Comid stays empty without a company session, so anonymous visits are always
			// counted.
			string Admin_Comid = "";
			if(Session["Comid"] != null)
			{
				Admin_Comid = Session["Comid"].ToString();
			}
			string strDomainExecute = "Select Comid,Username,UrlSign,WebUrl From [bst_Company_Account] Where Comid=" + strComid.ToString();
			SqlDataReader dr = bst_Database.ReaderRow(strDomainExecute);
			if(dr!=null)
			{
				strUrlSign = dr["UrlSign"].ToString();
				string strWebUrl = dr["WebUrl"].ToString();

				// A company viewing its own entry does not increase VisitNum.
				if(Admin_Comid != dr["Comid"].ToString())
				{
					strDomainExecute = "Update [bst_Company_Account] Set VisitNum=VisitNum+1 Where Comid=" + strComid.ToString();
					bst_Database.UpdateData(strDomainExecute);
				}
				dr.Close();

				// Any UrlSign other than "1", including empty, redirects to WebUrl as stored.
				if(strUrlSign=="1")
				{
					Response.Redirect("CompanyDetail.aspx?Comid=" + strComid.ToString());
				}
				else
				{
					Response.Redirect(strWebUrl);
				}
			}
			else
			{
				Response.Redirect("../../Public/Error.aspx?Param=2004&Prevurl=../../Person/Index.aspx");
				Response.End();
			}
		}
}
}
