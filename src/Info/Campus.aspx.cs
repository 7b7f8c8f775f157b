/*
 * Builds a campus news portal page on its first, non-postback load and fills a category drop-down,
 * hot, recommended and two-column hot lists, a friend-link list and nine fixed-category lists.
 * Page_Load calls the loaders in a fixed order after OnInit wires it to Load. m_Site runs first so
 * that a closed site writes its notice and ends the request before any list query runs. Each list
 * loader asks the shared InfoDB or Database object for rows, binds them to one DataList, then
 * disposes the view. Two ItemDataBound handlers reshape each bound row's fourth column for
 * display.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Info
{
	/// <summary>
	/// Campus 的摘要说明。
	/// </summary>
	public class Campus : System.Web.UI.Page
	{
		/// <summary>
		/// Set by m_Site from the WebName column; stays null when the parameter reader comes back
		/// null.
		/// </summary>
		public string pub_WebName; //系统标题
		protected System.Web.UI.WebControls.DropDownList ddl_Classid;
		protected System.Web.UI.WebControls.DataList lit_Info_Hot;
		protected System.Web.UI.WebControls.DataList lit_Info_Best;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Info_HotTop;
		protected System.Web.UI.WebControls.DataList lit_Info_1035;
		protected System.Web.UI.WebControls.DataList lit_Info_1036;
		protected System.Web.UI.WebControls.DataList lit_Info_1037;
		protected System.Web.UI.WebControls.DataList lit_Info_1038;
		protected System.Web.UI.WebControls.DataList lit_Info_1039;
		protected System.Web.UI.WebControls.DataList lit_Info_1040;
		protected System.Web.UI.WebControls.DataList lit_Info_1041;
		protected System.Web.UI.WebControls.DataList lit_Info_1042;
		protected System.Web.UI.WebControls.DataList lit_Info_1044;

		/// <summary>
		/// Both data objects are created with the page and shared by every loader below; none of
		/// them is reused across requests.
		/// </summary>
		InfoDB infoDB = new InfoDB();
		DranoVio.Components.Database bstDB = new DranoVio.Components.Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Page.IsPostBack == false)
			{
				// m_Site must stay first: when the site is closed its Response.End stops the
				// request, so none of the later queries run.
				m_Site();//加载系统标题
				Type_DropDownList();//加载下拉选项
				Info_Hot();//加载热门资讯
				Info_Best();//加载推荐资讯
				Friend();//友情链接资讯
				Info_HotTop();//加载热门资讯——双列
				Info_1035();
				Info_1036();
				Info_1037();
				Info_1038();
				Info_1039();
				Info_1040();
				Info_1041();
				Info_1042();
				Info_1044();
			}
		}

		#region 加载系统标题
		private void m_Site()
		{
			// The id "0" is passed to System_Parameter_Title; if that yields a null reader the
			// page still renders, just without a site name.
			string Parameterid = "0";
			Systems bstSys = new Systems();
			SqlDataReader rdr = bstSys.System_Parameter_Title(Parameterid);
			if(rdr != null)
			{
				// The value is compared as text, so only the exact string "False" closes the site;
				// any other value, including an empty one, leaves it open.
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					// Response.End stops the request here, so pub_WebName is never set; the
					// reader is closed just before it.
					Response.End();
				}
				pub_WebName = rdr["WebName"].ToString() ;
				rdr.Close();
			}
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// Without this subscription Page_Load never runs and every list stays empty.
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}

		#endregion

		#region 【Info 下拉选项】
		private void Type_DropDownList()
		{
			string pub_SQLString;
			string pub_Parentid="1004"; //resources[BllNew.Info.Information.Types]

			// Lists the child types of parent 1004 in Orderid order; TypeName becomes the visible
			// text and Mid the item value.
			pub_SQLString = "Select Mid,TypeName From [bst_Information_Type] Where Parentid="+pub_Parentid+" Order By Orderid Asc";
			System.Data.SqlClient.SqlDataReader m_rds=bstDB.ReaderRows(pub_SQLString);
			// The reader is read to the end and then closed; if ReaderRows returned null this loop
			// would throw before Close.
			while(m_rds.Read())
			{
				ddl_Classid.Items.Add(new ListItem(m_rds["TypeName"].ToString(),m_rds["Mid"].ToString()));
			}
			m_rds.Close();
		}
		#endregion

		#region 资讯列表
		private void Info_Hot()
		{
			string pub_Style = "0"; //热门资讯
			string pub_Classid ="1004"; //resources[BllNew.Info.Information.Types]

			// DataBind reads the view right away, so disposing it afterwards leaves the bound
			// items intact; every loader below follows the same bind-then-dispose order.
			System.Data.DataView m_rds=infoDB.Information_Hot(pub_Classid,pub_Style);
			lit_Info_Hot.DataSource = m_rds;
			lit_Info_Hot.DataBind();
			m_rds.Dispose();
		}

		private void Info_Best()
		{
			string pub_Style = "0"; //热门资讯
			string pub_Classid ="1004"; //resources[BllNew.Info.Information.Types]

			System.Data.DataView m_rds=infoDB.Information_Best(pub_Classid,pub_Style);
			lit_Info_Best.DataSource = m_rds;
			lit_Info_Best.DataBind();
			m_rds.Dispose();
		}
		#endregion

		#region 【友情链接】
		private void Friend()
		{
			string pub_SQLString;
			string pub_Subid="0"; //0为相关资讯


			//Top5
			pub_SQLString = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			// The query keeps only Flag=1 links of class 0, style 0 and sub id 0, takes the first
			// five by OrderNum and cuts each name to 12 characters in SQL.
			System.Data.DataView m_rds=bstDB.ReaderDataView(pub_SQLString);
			lit_Friend.DataSource = m_rds ;
			lit_Friend.DataBind();
			m_rds.Dispose();
		}
		#endregion

		#region 资讯列表——热门资讯双列
		private void Info_HotTop()
		{
			string pub_Style = "0"; //热门资讯
			string pub_Classid = "1004"; //resources[BllNew.Info.Information.Types]


			System.Data.DataView m_rds=infoDB.Information_HotTop(pub_Classid,pub_Style);
			lit_Info_HotTop.DataSource = m_rds;
			lit_Info_HotTop.DataBind();
			m_rds.Dispose();
		}

		protected void Info_HotTop_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row, so only item and alternating
			// rows are touched.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Content = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Content");
				// Column index 3 is the fourth field in the order Information_HotTop returns them;
				// reordering its columns changes what appears here.
				string Groups = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				if (Groups.Length > 0)
				{
					// Text longer than 100 characters is cut to its first 99, e.g. a 150-character
					// body keeps characters 0 to 98 and then gets "..." appended.
					if(Groups.Length>100)
					{
						Groups = Groups.Substring(0,99);
						// If the cut left a tag open, the last '<' comes after the last '>', so
						// everything from that '<' on is dropped; e.g. "news <a hre" becomes "news
						// ".
						if(Groups.LastIndexOf('<')>Groups.LastIndexOf('>'))
							Groups = Groups.Substring(0,Groups.LastIndexOf('<'));
						Groups = Groups + "...";
					}
					//自动转换.
					Groups = Groups.Replace("\n","");
					Groups = Groups.Replace(" ","");
					Groups = Groups.Replace("<br>","");
					Groups = Groups.Replace("<p>","");
					Groups = Groups.Replace("</p>","");
					lbl_Content.Text = Groups;
				}
			}
		}
		#endregion

		#region 【学生用品】
		private void Info_1044()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1044"; //分类标识


			//学生用品列表
			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1044.DataSource = m_rds;
			lit_Info_1044.DataBind();
			m_rds.Dispose();

		}
		protected void Info_1044_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_Update = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Update");
				// Column index 3 of each bound row is expected to hold a value Convert.ToDateTime
				// accepts; otherwise binding throws.
				string United = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

				// Shows only month and day without padding, e.g. month 3, day 5 gives "3.5".
				lbl_Update.Text = Convert.ToDateTime(United).Month.ToString() + "." + Convert.ToDateTime(United).Day.ToString();
			}
		}
		#endregion

		#region 【学生之声】
		/// <summary>
		/// Binds category 1035 to lit_Info_1035; it has no ItemDataBound handler of its own here.
		/// </summary>
		private void Info_1035()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1035"; //分类标识


			//1组
			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1035.DataSource = m_rds;
			lit_Info_1035.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【广大校友】
		/// <summary>
		/// Binds category 1036 to lit_Info_1036 with the same style "0".
		/// </summary>
		private void Info_1036()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1036"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1036.DataSource = m_rds;
			lit_Info_1036.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【东北文学佳作】
		/// <summary>
		/// Binds category 1037 to lit_Info_1037.
		/// </summary>
		private void Info_1037()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1037"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1037.DataSource = m_rds;
			lit_Info_1037.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【吉语华章】
		/// <summary>
		/// Binds category 1038 to lit_Info_1038.
		/// </summary>
		private void Info_1038()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1038"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1038.DataSource = m_rds;
			lit_Info_1038.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【影视剧作】
		/// <summary>
		/// Binds category 1039 to lit_Info_1039.
		/// </summary>
		private void Info_1039()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1039"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1039.DataSource = m_rds;
			lit_Info_1039.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【梨花walk】
		/// <summary>
		/// Binds category 1040 to lit_Info_1040.
		/// </summary>
		private void Info_1040()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1040"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1040.DataSource = m_rds;
			lit_Info_1040.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【评论集萃】
		/// <summary>
		/// Binds category 1041 to lit_Info_1041.
		/// </summary>
		private void Info_1041()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1041"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1041.DataSource = m_rds;
			lit_Info_1041.DataBind();
			m_rds.Dispose();

		}
		#endregion

		#region 【医卫杏林】
		/// <summary>
		/// Binds category 1042 to lit_Info_1042.
		/// </summary>
		private void Info_1042()
		{
			string pub_Style = "0"; //普通新闻
			string pub_Classid = "1042"; //分类标识


			System.Data.DataView m_rds=infoDB.Information_ListNew(pub_Classid,pub_Style);
			lit_Info_1042.DataSource = m_rds;
			lit_Info_1042.DataBind();
			m_rds.Dispose();

		}
		#endregion
	}
}
