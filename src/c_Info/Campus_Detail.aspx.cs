/*
 * Shows one campus information article chosen by the Newid request value, beside the category list
 * and the hot and recommended lists of class 1004. A request with no Subid is sent to the index
 * page. On the first request the site settings are checked, the article title is looked up, its
 * hit count is raised and the detail list is bound. An unknown article redirects to the error page
 * before the side lists are bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace DranoVio.c_Info
{
	/// <summary>
	/// Campus_Detail 的摘要说明。
	/// </summary>
	public class Campus_Detail : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		/// <summary>
		/// Set from the article's Title column on the first request; null on postbacks or when no
		/// row is found.
		/// </summary>
		public string pub_Title;
		
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;
		
		private DranoVio.Components.Publics publics = new DranoVio.Components.Publics();
		private DranoVio.Components.InfoDB infoDB = new DranoVio.Components.InfoDB();
		private DranoVio.Components.Database database = new DranoVio.Components.Database();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果域参数丢失，返回首页
			if( Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Read before the helpers run because the side lists filter by it.
				pub_Subid = Session["Subid"].ToString();
				
				// 在此处放置初始化页的用户代码
				if ( ! Page.IsPostBack)
				{
					// 系统默认设置
					InitSystemParameter();
					// 初始化信息
					InitInformation();
					// 初始化类目
					BindClassid();
					// 热点信息
					BindInfoHot();
					// 精彩推荐
					BindInfoBest();
				}
			}
		}
		
		// 系统参数
		private void InitSystemParameter()
		{
			// 系统参数
			DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
			SqlDataReader reader = systems.System_Parameter_Title(pub_Subid);
			// A null reader skips the settings and leaves pub_WebName null.
			if (reader!= null)
			{
				if (reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					// Closed before Response.End because End stops the request and would skip the
					// later Close.
					reader.Close();
					Response.End();
				}
				// 网站名称
				pub_WebName = reader["WebName"].ToString();
				reader.Close();
			}
		}
		
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		// InitializeComponent
		private void InitializeComponent()
		{    
			Load += new System.EventHandler(Page_Load);
		}
		
		#region + 初始化信息
		private void InitInformation()
		{
			string sql;
			string newid = "0";
			// Newid is used only when it is present and IsNumeric accepts it; anything else falls
			// back to "0", which then looks up Nid 0.
			if(Request.Params["Newid"] != null && publics.IsNumeric(Request.Params["Newid"].ToString()))
			{
				newid =publics.ReplaceString(Request.Params["Newid"].ToString());
			}
			sql = "Select Title From [bst_Information_Base] Where Nid=" + newid.ToString();
			SqlDataReader reader = database.ReaderRow(sql);
			// A null reader means no article row was found, which sends the visitor to the error
			// page.
			if (reader != null)
			{
				pub_Title = reader["Title"].ToString();
				//更新阅读计数
				sql = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + newid.ToString();
				database.UpdateData(sql);
				// 读取信息
				BindDetail(newid);
				reader.Close();
			}
			else
			{
				// Response.Redirect with one argument ends the response, so for a missing article
				// the side lists after InitInformation are never bound.
				Response.Redirect("../c_Public/Error.aspx?Param=9001&PrevUrl=../c_Info/Campus.aspx");
				Response.End();
			}
		}
		
		// 内容与样式
		private void BindDetail(string newid)
		{
			DataView dataView = new DataView();
			dataView = infoDB.Information_Detail(newid);
			lit_Detail.DataSource = dataView;
			lit_Detail.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 类目初始化
		private void BindClassid()
		{
			string sql;
			string classid = "1004";
			// Lists the direct children of type 1004 with TypeName as the text and Mid as the
			// value, with no subsite filter.
			sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + classid + " Order By Orderid Asc";
			SqlDataReader reader = database.ReaderRows(sql);
			while(reader.Read())
			{
				ddl_Classid.Items.Add(new ListItem(reader["TypeName"].ToString(), reader["Mid"].ToString()));
			}
			reader.Close();
		}
		#endregion
		
		#region + 热点信息
		private void BindInfoHot()
		{
			string subid = pub_Subid;		
			string classid = "1004";
			// InfoDB chooses the hot rows; this page fixes only the class id and the subsite.
			DataView dataView = infoDB.Information_Hot(classid, subid);
			
			lit_Info_Hot.DataSource = dataView;
			lit_Info_Hot.DataBind();
			dataView.Dispose();
		}
		#endregion
		
		#region + 精彩推荐
		private void BindInfoBest()
		{
			string subid = pub_Subid;	
			string classid = "1004";
			// InfoDB chooses the recommended rows for class 1004 and this subsite.
			DataView dataView = infoDB.Information_Best(classid, subid);
			
			lit_Info_Best.DataSource = dataView;
			lit_Info_Best.DataBind();
			dataView.Dispose();
		}
		#endregion
	}
}
