/*
 * Builds the landing page of the info section on first load. It reads the site-wide parameters,
 * fills the category drop-down with the children of type 1003, and binds the hot, best,
 * friend-link, hot-top and per-key latest-entry DataLists. Parameter runs first, so a closed site
 * writes its notice and ends the request before any list is queried. Each list method fetches a
 * DataView from InfoDB or Database, binds it, then disposes it. The two ItemDataBound handlers
 * reshape column index 3 of each bound row into a short text preview or a month.day date.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.Info {
	/// <summary>
	/// Train 的摘要说明
	/// </summary>
	public class Train:System.Web.UI.Page {
		#region 定义变量
		//--公共类
		Database oData=new Database();
		InfoDB oInfo=new InfoDB();
		//--公共属性
		public string pub_WebName;
		//--页面
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_HotTop;
		protected System.Web.UI.WebControls.DataList lit_Info_1027;
		protected System.Web.UI.WebControls.DataList lit_Info_1028;
		protected System.Web.UI.WebControls.DataList lit_Info_1029;
		protected System.Web.UI.WebControls.DataList lit_Info_1030;
		protected System.Web.UI.WebControls.DataList lit_Info_1031;
		protected System.Web.UI.WebControls.DataList lit_Info_1032;
		protected System.Web.UI.WebControls.DataList lit_Info_1033;
		protected System.Web.UI.WebControls.DataList lit_Info_1034;
		protected System.Web.UI.WebControls.DataList lit_Info_1044;
		#endregion
		
		#region Page_Load事件
		/// <summary>
		/// Everything is queried and bound only on the first request; on a postback none of these
		/// methods run.
		/// </summary>
		private void Page_Load(object Sender,System.EventArgs E) {
			//--验证页面
			if(!Page.IsPostBack) {
				//--系统参数
				Parameter();
				//--栏目类别
				Flash_Banner_Type("1003");
				Information_Hot("1003");
				Information_Best("1003");
				Info_Friend();
				Information_HotTop("1003");
				// Each key gets its own call, and the switch in Information_ListNew routes it to
				// the matching DataList.
				Information_ListNew("1027");
				Information_ListNew("1028");
				Information_ListNew("1029");
				Information_ListNew("1030");
				Information_ListNew("1031");
				Information_ListNew("1032");
				Information_ListNew("1033");
				Information_ListNew("1034");
				Information_ListNew("1044");
			}
		}
		#endregion
		
		#region 页面初始化
		/// <summary>
		/// Page_Load runs only because InitializeComponent subscribes it to the Load event here,
		/// before the base class handles Init.
		/// </summary>
		override protected void OnInit(EventArgs e) {
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent() {
			this.Load+=new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 系统参数
		private void Parameter() {
			int Param_Mid=0;
			Systems bst_Systems=new Systems();
			SqlDataReader sdr=bst_Systems.System_Parameter_Title(Param_Mid.ToString());
			if(sdr!=null) {
				// When WebState is the string False, CloseInfo is written in place of the page and
				// Response.End stops the request, so nothing later in Page_Load runs; any other
				// value lets the page continue.
				if(sdr["WebState"].ToString()=="False") {
					Response.Write(sdr["CloseInfo"].ToString());
					sdr.Close();
					Response.End();
				}
				// When the reader is null this block is skipped and pub_WebName stays null for the
				// markup.
				pub_WebName=sdr["WebName"].ToString();
				sdr.Close();
			}
		}
		#endregion

		#region 栏目类别
		private void Flash_Banner_Type(string Param_ClassID) {
			string sSql;
			string PubFun_ClassTypeID=Param_ClassID;
			// Selects the direct children of the given parent type in Orderid order; each one is
			// appended to the drop-down's existing items, with TypeName as text and Mid as value.
			sSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+PubFun_ClassTypeID+" Order By Orderid Asc";
			SqlDataReader sdr=oData.ReaderRows(sSql);
			while(sdr.Read()) {
				ddl_Classid.Items.Add(new ListItem(sdr["TypeName"].ToString(),sdr["Mid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region 人气排行榜
		private void Information_Hot(string Param_ClassType) {
			string PubFun_MenuType="0";
			string PubFun_ClassType=Param_ClassType;
			// InfoDB receives the class type and a menu type fixed at 0; the view is disposed only
			// after DataBind has read it.
			DataView sdr=oInfo.Information_Hot(PubFun_ClassType,PubFun_MenuType);
			lit_Info_Hot.DataSource=sdr;
			lit_Info_Hot.DataBind();
			sdr.Dispose();
		}
		#endregion

		#region 推荐排行榜
		private void Information_Best(string Param_ClassType) {
			string PubFun_MenuType="0";
			string PubFun_ClassType=Param_ClassType;
			DataView sdr=oInfo.Information_Best(PubFun_ClassType,PubFun_MenuType);
			lit_Info_Best.DataSource=sdr;
			lit_Info_Best.DataBind();
			sdr.Dispose();
		}
		#endregion
		
		#region 友情连接
		private void Info_Friend() {
			string sSql;			
			string PubFun_SubClassID="0";
			// Takes at most five links with Flag 1, Classid 0, Style 0 and Subid 0, ordered by
			// OrderNum, with each name cut to 12 characters by the SQL Left function.
			sSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+PubFun_SubClassID+" Order By OrderNum Asc";
			DataView sdr=oData.ReaderDataView(sSql);
			lit_Friend.DataSource=sdr;
			lit_Friend.DataBind();
			sdr.Dispose();			
		}
		#endregion
		
		#region 今日热点
		private void Information_HotTop(string Param_ClassType) {
			string PubFun_MenuType="0";
			string PubFun_ClassType=Param_ClassType;
			DataView sdr=oInfo.Information_HotTop(PubFun_ClassType,PubFun_MenuType);
			lit_Info_HotTop.DataSource=sdr;
			lit_Info_HotTop.DataBind();
			sdr.Dispose();
		}
		/// <summary>
		/// Header, footer and separator items carry no data row and are skipped; for data items the
		/// row's fourth column (index 3) becomes a short preview in lbl_Content, and empty content
		/// leaves the label untouched.
		/// </summary>
		protected void Info_HotTop_ItemDataBound(object sender,DataListItemEventArgs e) {
			if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem) {
				Label oContent=(Label)e.Item.FindControl("lbl_Content");
				string sContent=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if(sContent.Length>0) {
					if(sContent.Length>100) {
						// Content over 100 characters keeps its first 99. If the last '<' in that
						// slice comes after the last '>', a tag was cut open, so everything from
						// that '<' on is dropped before '...' is added; for example, a slice
						// ending in 'text<spa' becomes 'text...'.
						sContent=sContent.Substring(0,99);
						if(sContent.LastIndexOf('<')>sContent.LastIndexOf('>'))
							sContent=sContent.Substring(0,sContent.LastIndexOf('<'));
						sContent=sContent+"...";
					}
					// The trimming runs before tags are removed, so the final text can be shorter
					// than 99 characters; a tag cut in half is dropped above.
					sContent=sContent.Replace("\n","");
					// Every space is removed, not only repeated ones, and only the exact lowercase
					// <br>, <p> and </p> tags are stripped, so any other markup stays in the
					// label.
					sContent=sContent.Replace(" ","");
					sContent=sContent.Replace("<br>","");
					sContent=sContent.Replace("<p>","");
					sContent=sContent.Replace("</p>","");
					oContent.Text=sContent;
				}
			}
		}
		#endregion
		
		#region 最新文章
		/// <summary>
		/// sKey is both the menu key sent to InfoDB and the switch selector. A key outside the nine
		/// cases still queries data but binds nothing, and the view is disposed either way.
		/// </summary>
		private void Information_ListNew(string sKey) {
			string sAction="0";
			string PubFun_MenuKey=sKey;
			string PubFun_MenuType=sAction;
			DataView sdr=oInfo.Information_ListNew(PubFun_MenuKey,PubFun_MenuType);
			switch(sKey) {
				case "1027":
					lit_Info_1027.DataSource=sdr;
					lit_Info_1027.DataBind();
					break;
				case "1028":
					lit_Info_1028.DataSource=sdr;
					lit_Info_1028.DataBind();
					break;
				case "1029":
					lit_Info_1029.DataSource=sdr;
					lit_Info_1029.DataBind();
					break;
				case "1030":
					lit_Info_1030.DataSource=sdr;
					lit_Info_1030.DataBind();
					break;
				case "1031":
					lit_Info_1031.DataSource=sdr;
					lit_Info_1031.DataBind();
					break;
				case "1032":
					lit_Info_1032.DataSource=sdr;
					lit_Info_1032.DataBind();
					break;
				case "1033":
					lit_Info_1033.DataSource=sdr;
					lit_Info_1033.DataBind();
					break;
				case "1034":
					lit_Info_1034.DataSource=sdr;
					lit_Info_1034.DataBind();
					break;
				case "1044":
					lit_Info_1044.DataSource=sdr;
					lit_Info_1044.DataBind();
					break;
			}
			sdr.Dispose();
		}
		/// <summary>
		/// Shows the row's fourth column as month.day without leading zeros, so a value in month 3
		/// on day 7 becomes 3.7. Convert.ToDateTime throws if the column text is not a date.
		/// </summary>
		protected void Info_1044_ItemDataBound(object sender,DataListItemEventArgs e) {
			if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem) {
				Label oUpdate=(Label)e.Item.FindControl("lbl_Update");
				string sUpdate=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				oUpdate.Text=Convert.ToDateTime(sUpdate).Month.ToString()+"."+Convert.ToDateTime(sUpdate).Day.ToString();
			}
		}
		#endregion
	}
}
