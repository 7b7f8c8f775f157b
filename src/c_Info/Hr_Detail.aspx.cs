/*
 * Shows one article from section 1002, chosen by the Newid request parameter, with the same
 * category drop-down and hot and best lists as the section page. Page_Load redirects visitors
 * without a Subid, then on the first request loads the site settings, which may end the response,
 * then the article, then the side lists. Info_Detail looks up the title first. If a row comes back
 * it adds one to the hit count and binds the full record. Otherwise it sends the visitor to the
 * error page with Param 9001 and a link back to Hr.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Publics = DranoVio.Components.Publics;
using Systems = DranoVio.Components.Systems;
using InfoDB = DranoVio.Components.InfoDB;
using Database = DranoVio.Components.Database;

namespace DranoVio.c_Info
{
	/// <summary>
	/// Hr_Detail 的内容：专栏文章
	/// </summary>
	public class Hr_Detail : System.Web.UI.Page
	{
		#region 变量声明
		public string pub_WebName;
		public string pub_Subid;
		/// <summary>
		/// Public so the markup can use it; set from the Title column of the requested record.
		/// </summary>
		public string pub_Title;
		#endregion

		#region 控件声明
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;
		#endregion

		#region 公用类声明
		Publics UserfulClass = new Publics();
		InfoDB CallInfoDB    = new InfoDB();
		Database CallData    = new Database();
		#endregion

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					Parameter_Title();
					// Runs before the side lists, so an unknown article redirects before those
					// queries are made.
					Info_Detail();
					Class_DropDownList();
					Lit_Info_Hot();
					Lit_Info_Best();
				}
			}
		}

		#region 系统参数-获取配置信息
		private void Parameter_Title()
		{
			Systems CallSys = new Systems();
			SqlDataReader dr = CallSys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#endregion

		#region 内容详细
		private void Info_Detail()
		{
			string pub_Newid;
			string strSql;
			int intNewid;

			pub_Newid  = "0";
			// Newid is used only when it is present, passes IsNumeric, and its cleaned text parses
			// as an int; otherwise "0" is queried. The value is rewritten from the parsed int, so
			// "007" becomes "7".
			if ((Request.Params["Newid"]!=null) && (UserfulClass.IsNumeric(Request.Params["Newid"].ToString())) && (int.TryParse(UserfulClass.ReplaceString(Request.Params["Newid"].ToString()), out intNewid)))
			{
				pub_Newid = intNewid.ToString();
			}

			strSql    = "Select Title From [bst_Information_Base] Where Nid="+pub_Newid.ToString();
			SqlDataReader dr = CallData.ReaderRow(strSql);
			// A null reader is taken to mean that no article has this id.
			if (dr!=null)
			{
				pub_Title = dr["Title"].ToString();
				// The hit count rises on every first-time load of the page, refreshes included.
				strSql = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid="+pub_Newid.ToString();
				CallData.UpdateData(strSql);
				Lit_Info_Detail(pub_Newid);
				dr.Close();
			}
			else 
			{
				Response.Redirect("../c_Public/Error.aspx?Param="+9001+"&PrevUrl=../c_Info/Hr.aspx");
				Response.End();
			}
		}
		/// <summary>
		/// Binds the full record for the id to lit_Detail; the view is disposed once DataBind has
		/// built the items.
		/// </summary>
		private void Lit_Info_Detail(string pub_NewsId)
		{
			DataView LitObj = CallInfoDB.Information_Detail(pub_NewsId);
			lit_Detail.DataSource      = LitObj;
			lit_Detail.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 下拉列表
		/// <summary>
		/// Same drop-down as the section page: child types of parent 1002 in Orderid order.
		/// </summary>
		private void Class_DropDownList() 
		{
			string pub_Parentid;
			string strSql;

			pub_Parentid  = "1002";
			strSql        = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+pub_Parentid+" Order By Orderid Asc";
			SqlDataReader dr  = CallData.ReaderRows(strSql);
			
			while (dr.Read()) 
			{
				ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			}
			dr.Close();
		}
		#endregion

		#region 专业推荐
		private void Lit_Info_Hot()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Parentid        = "1002";
			DataView LitObj = CallInfoDB.Information_Hot(pub_Parentid,pub_Subid);
			lit_Info_Hot.DataSource    = LitObj;
			lit_Info_Hot.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 精华推荐
		/// <summary>
		/// Best list for parent 1002 and the session's site.
		/// </summary>
		private void Lit_Info_Best()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Parentid        = "1002";
			DataView LitObj = CallInfoDB.Information_Best(pub_Parentid,pub_Subid);
			lit_Info_Best.DataSource    = LitObj;
			lit_Info_Best.DataBind();
			LitObj.Dispose();
		}
		#endregion

	}
}
