/*
 * Routes a request for an information entry to the detail page for its type. The Nid parameter is
 * normalised to a long and its Typeid is read from bst_Information_Base. The browser is then
 * redirected to the matching page with the id passed as Newid. An id with no row goes to the error
 * page instead.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Info
{
	/// <summary>
	/// Info_Detail 的摘要说明。
	/// </summary>
	public class Info_Detail : System.Web.UI.Page
	{
		private DranoVio.Components.Publics su = new DranoVio.Components.Publics();
		private DranoVio.Components.Database sc2 = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// All work happens on the first GET, and a postback does nothing.
			if (!this.IsPostBack)
			{
				string str_Tpae,str,str_open;
				
				str		= "0";
				str_Tpae= "0";
				str_open = "Public_Detail.aspx";
				//取得参数
				if(Request.Params["Nid"]!=null)
				{
					if(su.IsNumeric(Request.Params["Nid"].ToString()))	str = su.ReplaceString(Request.Params["Nid"].ToString());
				}
				
				long Nid;
				long.TryParse(str,out Nid);
				// A non-numeric or unparsable Nid becomes 0. For example, "abc" and "" both yield
				// "0".
				str = Nid.ToString();
				
				str_Tpae = "Select Typeid From [bst_Information_Base] Where Nid="+str.ToString();
				SqlDataReader Reader=sc2.ReaderRows(str_Tpae);
				if(Reader.Read())	str_Tpae = Reader["Typeid"].ToString();
				else
				{
					// The reader is closed before the redirect because Redirect ends the request,
					// so the Close after the if would not run.
					Reader.Close();
					Response.Redirect("../c_Public/Error.aspx?Param=9001&PrevUrl=../Index.aspx");return;
				}
				Reader.Close();
				
				// A Typeid without a case keeps the Public_Detail.aspx default.
				switch(str_Tpae)
				{
					case "1001": //招聘就业
						str_open = "Employment_Detail.aspx";break;
					case "1002": //人才中心
						str_open = "Hr_Detail.aspx";break;
					case "1003": //项目培训
						str_open = "Train_Detail.aspx";break;
					case "1004": //校园招聘
						str_open = "Campus_Detail.aspx";break;
					case "1005": //猎头
						str_open = "Headhunt_Detail.aspx";break;
				}
				
				Response.Redirect(str_open+"?Newid="+str.ToString());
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
