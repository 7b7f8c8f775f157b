/*
 * Builds the section page for parent category 1002 of the session's site. It holds a category
 * drop-down, hot, best and pinned lists, up to five friend links and nine news lists, each tied to
 * one fixed class id. Page_Load redirects visitors without a Subid to the index page. On the first
 * request it loads the site settings first, which may end the response when the site is closed,
 * and then binds every list in turn. Two item-bound handlers reshape column 3 of each row: one
 * turns it into a short teaser, the other into a month.day date.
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
	/// Hr 的内容：人力聚焦
	/// </summary>
	public class Hr : System.Web.UI.Page
	{
		#region 变量声明
		/// <summary>
		/// Public for the page markup; set by Parameter_Title from the settings row.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Session Subid as text, assigned before any loader runs.
		/// </summary>
		public string pub_Subid;
		#endregion

		#region 控件声明
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_HotTop;
		protected System.Web.UI.WebControls.DataList lit_Info_1019;
		protected System.Web.UI.WebControls.DataList lit_Info_1020;
		protected System.Web.UI.WebControls.DataList lit_Info_1021;
		protected System.Web.UI.WebControls.DataList lit_Info_1022;
		protected System.Web.UI.WebControls.DataList lit_Info_1023;
		protected System.Web.UI.WebControls.DataList lit_Info_1024;
		protected System.Web.UI.WebControls.DataList lit_Info_1025;
		protected System.Web.UI.WebControls.DataList lit_Info_1026;
		protected System.Web.UI.WebControls.DataList lit_Info_1044;
		#endregion

		#region 公用类声明
		InfoDB CallInfoDB = new InfoDB();
		Database CallData = new Database();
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

		/// <summary>
		/// Missing Subid redirects before anything is queried. On the first request,
		/// Parameter_Title runs first so that a closed site ends the response before any list is
		/// fetched.
		/// </summary>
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
					Class_DropDownList();
					Lit_Info_Hot();
					Lit_Info_Best();
					Friend_Link();

					Info_HotTop();
					Info_1019();
					Info_1020();
					Info_1021();
					Info_1022();
					Info_1023();
					Info_1024();
					Info_1025();
					Info_1026();
					Info_1044();
				}
			}
		}

		#region 系统参数-获取配置信息
		/// <summary>
		/// When WebState is the string "False", writes CloseInfo and ends the response; otherwise
		/// keeps WebName. The reader is closed on both paths.
		/// </summary>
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

		#region 下拉列表
		/// <summary>
		/// Fills the drop-down with child types of parent 1002 in Orderid order, with TypeName as
		/// the text and Mid as the value.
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
		/// <summary>
		/// Hot list for parent 1002 and this site.
		/// </summary>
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
		/// Best list for parent 1002 and this site, bound and then disposed like the others.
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

		#region 首页-友情链接
		private void Friend_Link()
		{
			string pub_Subid = ""+Session["Subid"];
			// Same link query as other pages but takes the first five, with names cut to 12
			// characters by Left.
			string strSql    = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			
			DataView LitObj = CallData.ReaderDataView(strSql);
			lit_Friend.DataSource    = LitObj;
			lit_Friend.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 置顶推荐
		/// <summary>
		/// Pinned list for parent 1002; its rows are reshaped by Info_HotTop_ItemDataBound as they
		/// bind.
		/// </summary>
		private void Info_HotTop()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Parentid        = "1002";
			DataView LitObj = CallInfoDB.Information_HotTop(pub_Parentid,pub_Subid);
			lit_Info_HotTop.DataSource    = LitObj;
			lit_Info_HotTop.DataBind();
			LitObj.Dispose();
		}
		/// <summary>
		/// Runs once per bound row; header, footer and separator rows are skipped. Column 3 is read
		/// by position, so the query behind Information_HotTop must keep the content in that slot.
		/// </summary>
		protected void Info_HotTop_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				string UrlStr;
				UrlStr = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// Empty content leaves lbl_Content unchanged.
				if (UrlStr.Length>0)
				{
					// Text longer than 100 characters is cut to its first 99. If that leaves a '<'
					// after the last '>', the text is cut again at that '<', and "..." is added.
					// Example: 150 characters with an unclosed "<b" starting at index 95 give 95
					// characters plus "...". Text of exactly 100 characters is not cut.
					if (UrlStr.Length>100)
					{
						UrlStr = UrlStr.Substring(0, 99);
						if (UrlStr.LastIndexOf('<')>UrlStr.LastIndexOf('>'))
							UrlStr = UrlStr.Substring(0, UrlStr.LastIndexOf('<'));
						UrlStr = UrlStr+"...";
					}
					// The cut is made before tags are removed (a tag broken by the cut is dropped),
					// so the teaser can end up shorter than 99 characters.
					UrlStr = UrlStr.Replace("\n","");
					// All spaces are removed, along with newlines and the three exact lowercase
					// tags; other forms such as "<BR>" or "<p class=x>" stay in the text.
					UrlStr = UrlStr.Replace(" ","");
					UrlStr = UrlStr.Replace("<br>","");
					UrlStr = UrlStr.Replace("<p>","");
					UrlStr = UrlStr.Replace("</p>","");
					// The item template must contain a Label with the id lbl_Content.
					Label lbl_Content = (Label) e.Item.FindControl("lbl_Content");
					lbl_Content.Text=UrlStr;
				}
			}
		}
		#endregion

		#region 人力新闻-列表
		/// <summary>
		/// News list for class 1044, bound last in Page_Load; its dates are shortened by
		/// Info_1044_ItemDataBound.
		/// </summary>
		private void Info_1044()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1044";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1044.DataSource    = LitObj;
			lit_Info_1044.DataBind();
			LitObj.Dispose();
		}
		/// <summary>
		/// Column 3 must hold text that Convert.ToDateTime can parse. A value on 7 March shows as
		/// "3.7", with no zero padding and no year.
		/// </summary>
		protected void Info_1044_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				string UrlStr;
				UrlStr = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// The item template must contain a Label with the id lbl_Update.
				Label lbl_Update = (Label) e.Item.FindControl("lbl_Update");
				lbl_Update.Text = Convert.ToDateTime(UrlStr).Month.ToString()+"."+Convert.ToDateTime(UrlStr).Day.ToString();
			}
		}
		#endregion

		#region 站点要闻-列表
		/// <summary>
		/// This loader and the ones through Info_1026 differ only in the class id and the target
		/// list. Each one asks Information_ListNew for that class on this site, binds it, and
		/// disposes the view.
		/// </summary>
		private void Info_1019()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1019";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1019.DataSource    = LitObj;
			lit_Info_1019.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 地方新闻-列表
		/// <summary>
		/// Class 1020 bound to lit_Info_1020.
		/// </summary>
		private void Info_1020()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1020";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1020.DataSource    = LitObj;
			lit_Info_1020.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 业界BT-列表
		private void Info_1021()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1021";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1021.DataSource    = LitObj;
			lit_Info_1021.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 产业发展-列表
		private void Info_1022()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1022";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1022.DataSource    = LitObj;
			lit_Info_1022.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 中国专列-列表
		/// <summary>
		/// Class 1023 bound to lit_Info_1023.
		/// </summary>
		private void Info_1023()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1023";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1023.DataSource    = LitObj;
			lit_Info_1023.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 国际视野-列表
		private void Info_1024()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1024";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1024.DataSource    = LitObj;
			lit_Info_1024.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 行业对话-列表
		private void Info_1025()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1025";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1025.DataSource    = LitObj;
			lit_Info_1025.DataBind();
			LitObj.Dispose();
		}
		#endregion

		#region 财权天下-列表
		/// <summary>
		/// Class 1026 bound to lit_Info_1026.
		/// </summary>
		private void Info_1026()
		{
			string pub_Subid  = ""+Session["Subid"];
			string pub_Classid        = "1026";
			DataView LitObj = CallInfoDB.Information_ListNew(pub_Classid,pub_Subid);
			lit_Info_1026.DataSource    = LitObj;
			lit_Info_1026.DataBind();
			LitObj.Dispose();
		}
		#endregion
	}
}
