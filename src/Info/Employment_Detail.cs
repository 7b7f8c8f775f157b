/*
 * Shows one item chosen by the Newid request parameter, plus right-side panels for parent category
 * 1001. On a first request, Sys_Config may end the response. Sys_Info_Title then either confirms
 * the item exists, adds a hit and binds its details, or redirects to the error page. The
 * drop-down, hot and recommended lists follow.
 */
namespace DranoVio.Info {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DranoVio.Components;
	
	/// <summary>
	/// Employment_Detail 校园就业详细页
	/// </summary>
	public class Employment_Detail : System.Web.UI.Page {
		public string pub_WebName;
		/// <summary>
		/// Title of the item, set by Sys_Info_Title before the detail list is bound; it stays null
		/// when the item is missing and the request redirects.
		/// </summary>
		public string pub_Title;
		
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Detail;
		
		Publics dz = new Publics();
		InfoDB inf = new InfoDB();
		Database db = new Database();
		
		private void Page_Load(object sender, System.EventArgs e) {
			if (Page.IsPostBack == false) {
				Sys_Config();
				Sys_Info_Title();//判断分类频道编号是否存在
				//内容页右侧
				Sys_Info_TypeList();
				Lit_Info_Hot();
				Lit_Info_Best();
			}
		}
		private void Sys_Config() {
			int id = 0;
			Systems sys = new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(id.ToString());
			if (dr != null){
				if (dr["WebState"].ToString() == "False") {
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent() {
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 分站_校园就业_详细页主体
		//判断分类频道编号是否存在
		private void Sys_Info_Title() {
			string Sql;
			//取得文章ID
			string id = "0";
			// A missing or non-numeric Newid leaves id as "0", which is then looked up like any
			// other id.
			if (Request.Params["Newid"] != null) if (dz.IsNumeric(Request.Params["Newid"].ToString())) id = dz.ReplaceString(Request.Params["Newid"].ToString()); 
			Sql = "Select Title From [bst_Information_Base] Where Nid=" + id.ToString();
			SqlDataReader dr = db.ReaderRow(Sql);
			// A null reader counts as no such item; Error.aspx then gets Param=9001 and a PrevUrl
			// back to Employment.aspx.
			if (dr != null){
				pub_Title = dr["Title"].ToString();
				//更新浏览量，系统常量记数
				Sql = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + id.ToString();
				// Each non-postback request for the item, refreshes included, adds one hit.
				db.UpdateData(Sql);
				// Lit_Detail runs while the title reader is still open; the reader is closed only
				// after the details are bound.
				Lit_Detail(id);
				dr.Close();
			}else{
				Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Info/Employment.aspx");
				Response.End();
			}
		}
		//详细内容
		private void Lit_Detail(string NewsID) {
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_Detail(NewsID);
			//规定数据记录源
			lit_Detail.DataSource = dt;
			lit_Detail.DataBind();
			dt.Dispose();
		}
		#endregion
		
		#region 分站_校园就业详细页右侧
		//父编号=1001
		private void Sys_Info_TypeList() {
			//查询参数设置
			string inclassid = "1001";
			// Same parent 1001 type list as the landing page, appended as TypeName and Mid pairs
			// in Orderid order.
			string sql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + inclassid + " Order By Orderid Asc";
			SqlDataReader dr = db.ReaderRows(sql);
			while (dr.Read()) ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(),dr["Mid"].ToString()));
			dr.Close();
		}
		
		//热点噪点
		private void Lit_Info_Hot() {
			//查询参数设置
			string id = "0";
			string inclassid = "1001";
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_Hot(inclassid,id);
			//规定数据记录源
			lit_Info_Hot.DataSource = dt;
			lit_Info_Hot.DataBind();
			dt.Dispose();
		}
		
		//最新推荐
		private void Lit_Info_Best() {
			//查询参数设置
			string id = "0";
			string inclassid = "1001";
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_Best(inclassid,id);
			//规定数据记录源
			lit_Info_Best.DataSource = dt;
			lit_Info_Best.DataBind();
			dt.Dispose();
		}
		#endregion
		
	}
}
