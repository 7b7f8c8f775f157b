	/*
	 * Builds a landing page for category 1001 from separate lists: child types in a drop-down,
	 * hot, recommended and top items for 1001, up to five friend links, and the newest items of
	 * categories 1011 to 1018 and 1044, each bound to its own DataList. Page_Load fills them only
	 * on a first, non-postback request, after Sys_Config, which can end the response when the site
	 * is switched off. Two item handlers reshape column 3 of each data row they receive, one into
	 * a short summary and one into a month.day stamp.
	 */
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DranoVio;
	using DranoVio.Components;
	
	namespace DranoVio.Info {
	/// <summary>
	/// Employment 校园就业
	/// </summary>
	public class Employment : System.Web.UI.Page {
		/// <summary>
		/// Site name set by Sys_Config from the WebName column; it stays null if the settings
		/// reader is null.
		/// </summary>
		public string pub_WebName;
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_HotTop;
		protected System.Web.UI.WebControls.DataList lit_Info_1011;
		protected System.Web.UI.WebControls.DataList lit_Info_1012;
		protected System.Web.UI.WebControls.DataList lit_Info_1013;
		protected System.Web.UI.WebControls.DataList lit_Info_1014;
		protected System.Web.UI.WebControls.DataList lit_Info_1015;
		protected System.Web.UI.WebControls.DataList lit_Info_1016;
		protected System.Web.UI.WebControls.DataList lit_Info_1017;
		protected System.Web.UI.WebControls.DataList lit_Info_1018;
		protected System.Web.UI.WebControls.DataList lit_Info_1044;
		//其它单元定义
		InfoDB inf = new InfoDB();
		Database db = new Database();
		
		private void Page_Load(object sender, System.EventArgs e) {
			// Sys_Config runs first, so if it ends the response none of the lists are queried.
			if (Page.IsPostBack == false) {
				Sys_Config();
				Sys_Info_TypeList();
				Lit_Info_Hot();
				Lit_Info_Best();
				Lit_Friend();
				Lit_Info_HotTop();
				Lit_Info_1011();
				Lit_Info_1012();
				Lit_Info_1013();
				Lit_Info_1014();
				Lit_Info_1015();
				Lit_Info_1016();
				Lit_Info_1017();
				Lit_Info_1018();
				Lit_Info_1044();
			}
		}
		private void Sys_Config() {
			int id = 0;
			Systems sys = new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(id.ToString());
			if (dr != null){
				// Only the exact text "False" closes the site; Response.End then stops the request
				// after the CloseInfo message is written.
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
		
		#region 分站_校园就业页主体
		//父编号=1001
		private void Sys_Info_TypeList() {
			//查询参数设置
			string inclassid = "1001";
			// Child types of parent 1001 in Orderid order become drop-down items, TypeName as text
			// and Mid as value.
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
		
		private void Lit_Friend() {
			//查询参数设置
			string id = "0";
			// Up to five friend links, names cut to 12 characters in SQL, filtered to Flag=1,
			// Classid=0, Style=0 and Subid=0.
			string sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + id + " Order By OrderNum Asc";
			DataView dt = db.ReaderDataView(sql);
			//规定数据记录源
			this.lit_Friend.DataSource = dt;
			this.lit_Friend.DataBind();
			dt.Dispose();
		}
		#endregion
		
		#region 分站_校园就业_推荐公司信息
		private void Lit_Info_HotTop() {
			//查询参数设置
			string id = "0";
			string inclassid = "1001";//栏目编号:校园就业:大类
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_HotTop(inclassid,id);
			//规定数据记录源
			lit_Info_HotTop.DataSource = dt;
			lit_Info_HotTop.DataBind();
			dt.Dispose();
		}
		protected void Info_HotTop_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) {
			// Only Item and AlternatingItem rows are handled, since header, footer and separator
			// items carry no data row to read.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				//根据需要截取相应的字符长度
				Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");
				// The summary is taken by position, the fourth column of the row, so the query
				// behind this list must keep it there; an empty value leaves the label as it is.
				string Content = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if (Content.Length > 0){
					// Text over 100 characters keeps 99 plus "...", so a 150-character summary
					// becomes 102 characters; a tag split at the cut is dropped.
					if (Content.Length > 100) {
						Content = Content.Substring(0,99);
						if (Content.LastIndexOf('<') > Content.LastIndexOf('>')) Content = Content.Substring(0,Content.LastIndexOf('<'));
						Content = Content+"...";
					}
					// Cleanup runs after the cut, so removed newlines, spaces and the exact
					// lowercase <br>, <p> and </p> tags can leave the text shorter than the cut
					// length; every ASCII space is removed, not only repeated ones.
					Content = Content.Replace("\n","");
					Content = Content.Replace(" ","");
					Content = Content.Replace("<br>","");
					Content = Content.Replace("<p>","");
					Content = Content.Replace("</p>","");  
					lbl_Content.Text = Content;
				}
			}
		}
		#endregion
		
		#region 分站_校园就业_就业情报速递
		/// <summary>
		/// Newest items of category 1044; Info_1044_ItemDataBound expects these rows to carry a
		/// date in column 3.
		/// </summary>
		private void Lit_Info_1044() {
			//查询参数设置
			string id = "0";
			string inclassid = "1044";//栏目编号:校园就业:招聘信息
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1044.DataSource = dt;
			lit_Info_1044.DataBind();
			dt.Dispose();
		}
		
		//发布时间
		protected void Info_1044_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) {
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem){
				//根据需要格式换相应的数据
				Label lbl_Update = (Label)e.Item.FindControl("lbl_Update");
				//根据需要格式换发布日期
				string UpDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// Column 3 is parsed by Convert.ToDateTime under the current culture and shown as
				// month.day without zero padding, so month 3, day 5 reads "3.5"; an empty or
				// non-date value makes the parse throw.
				lbl_Update.Text = Convert.ToDateTime(UpDate).Month.ToString() + "." + Convert.ToDateTime(UpDate).Day.ToString();
			}
		}
		#endregion
		
		#region 分站_校园就业_招聘公告
		/// <summary>
		/// Categories 1011 to 1018 follow the 1044 pattern: Information_ListNew with the category
		/// id and id "0", bound to the list named after that id, then the view disposed.
		/// </summary>
		private void Lit_Info_1011() {
			//查询参数设置
			string id = "0";
			string inclassid = "1011";//栏目编号:校园就业:招聘公告
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1011.DataSource = dt;
			lit_Info_1011.DataBind();
			dt.Dispose();
		}
		#endregion
		
		#region 分站_校园就业_听过宣讲
		private void Lit_Info_1012() {
			//查询参数设置
			string id = "0";
			string inclassid = "1012";//栏目编号:校园就业:听过宣讲
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1012.DataSource = dt;
			lit_Info_1012.DataBind();
			dt.Dispose();
		}
		#endregion
		
		#region 分站_校园就业_面试初体
		private void Lit_Info_1013() {
			//查询参数设置
			string id = "0";
			string inclassid = "1013";//栏目编号:校园就业:面试初体
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1013.DataSource = dt;
			lit_Info_1013.DataBind();
			dt.Dispose();
		}
		#endregion

		#region 分站_校园就业_资讯快递
		private void Lit_Info_1014() {
			//查询参数设置
			string id = "0";
			string inclassid = "1014";//栏目编号:校园就业:资讯快递
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1014.DataSource = dt;
			lit_Info_1014.DataBind();
			dt.Dispose();
		}
		#endregion

		#region 分站_校园就业_准备就业
		private void Lit_Info_1015() {
			//查询参数设置
			string id = "0";
			string inclassid = "1015";//栏目编号:校园就业:准备就业
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1015.DataSource = dt;
			lit_Info_1015.DataBind();
			dt.Dispose();
		}
		#endregion

		#region 分站_校园就业_技能塑造
		private void Lit_Info_1016() {
			//查询参数设置
			string id = "0";
			string inclassid = "1016";//栏目编号:校园就业:技能塑造
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1016.DataSource = dt;
			lit_Info_1016.DataBind();
			dt.Dispose();
		}
		#endregion

		#region 分站_校园就业_出国指南
		private void Lit_Info_1017() {
			//查询参数设置
			string id = "0";
			string inclassid = "1017";//栏目编号:校园就业:出国指南
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1017.DataSource = dt;
			lit_Info_1017.DataBind();
			dt.Dispose();
		}
		#endregion

		#region 分站_校园就业_学历就业
		/// <summary>
		/// Last per-category list; another category needs a DataList field, a method like this one
		/// and a call in Page_Load.
		/// </summary>
		private void Lit_Info_1018() {
			//查询参数设置
			string id = "0";
			string inclassid = "1018";//栏目编号:校园就业:学历就业
			//调用数据层返回数据集合dv
			DataView dt = inf.Information_ListNew(inclassid,id);
			//规定数据记录源
			lit_Info_1018.DataSource = dt;
			lit_Info_1018.DataBind();
			dt.Dispose();
		}
		#endregion
		
	}
}
