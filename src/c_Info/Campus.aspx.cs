/*
 * Builds a campus information page for the subsite held in session. A request with no Subid is
 * redirected to the index page. The first request checks the site settings, then fills a category
 * list, the hot, recommended and top-hot lists of class 1004, the friend links, and nine lists
 * that each pass their own class id to InfoDB.Information_ListNew. Two item-bound handlers reshape
 * rows as they are bound: one trims a content column to a short plain snippet, the other shortens
 * a date to month and day. Postbacks bind nothing again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace DranoVio.c_Info
{
	/// <summary>
	/// Campus 的摘要说明。
	/// </summary>
	public class Campus : System.Web.UI.Page
	{
		/// <summary>
		/// Set only on the first request by InitSystemParameter, so it is null on postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		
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

		private DranoVio.Components.InfoDB infoDB = new DranoVio.Components.InfoDB();
		private DranoVio.Components.Database database = new DranoVio.Components.Database();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果域参数丢失，返回首页
			if( Session["Subid"]==null)
			{
				// Response.Redirect with one argument ends the response, so nothing below runs
				// without a Subid.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Read before any bind method because each one passes it on as the subsite filter.
				pub_Subid = Session["Subid"].ToString();
				
				// 在此处放置初始化页的用户代码
				if ( ! Page.IsPostBack)
				{
					// 系统默认设置
					InitSystemParameter();
					// 初始化类目
					BindClassid();
					// 初始化默认显示
					BindInfoHot();
					BindInfoBest();
					BindFriendLink();
					BindInfoHotTop();
					BindInfo1035();
					BindInfo1036();
					BindInfo1037();
					BindInfo1038();
					BindInfo1039();
					BindInfo1040();
					BindInfo1041();
					BindInfo1042();
					BindInfo1044();
				}
			}
		}
		
		// 系统参数
		private void InitSystemParameter()
		{
			DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
			SqlDataReader reader = systems.System_Parameter_Title(pub_Subid);
			// A null reader skips everything and leaves pub_WebName null.
			if (reader!= null)
			{
				if (reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					// Closed before Response.End because End stops the request and the later Close
					// would be skipped.
					reader.Close();
					Response.End();
				}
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
		
		#region + 类目初始化
		private void BindClassid()
		{
			string sql;
			string classid = "1004";
			// Lists the direct children of type 1004 with TypeName as the text and Mid as the
			// value; no subsite filter is applied.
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
			// InfoDB chooses the rows; this page fixes only the class id and the subsite.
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
			DataView dataView = infoDB.Information_Best(classid, subid);
			
			lit_Info_Best.DataSource = dataView;
			lit_Info_Best.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 友情链接
		private void BindFriendLink()
		{
			string sql;
			string subid = pub_Subid;
			// Takes up to five links of this subsite that match Flag=1, Classid=0 and Style=0,
			// ordered by OrderNum, with names cut to 12 characters.
			sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+ subid + " Order By OrderNum Asc";
			DataView dataView = new DataView();
			dataView = database.ReaderDataView(sql);
			
			lit_Friend.DataSource = dataView;
			lit_Friend.DataBind();
			
			dataView.Dispose();
		}
		#endregion
		
		#region + 校园热文
		private void BindInfoHotTop()
		{
			string subid = pub_Subid;	
			string classid = "1004";
			// Unlike the numbered lists, this one uses Information_HotTop, and its rows are
			// reshaped by Info_HotTop_ItemDataBound.
			DataView dataView = infoDB.Information_HotTop(classid, subid);
			
			lit_Info_HotTop.DataSource = dataView;
			lit_Info_HotTop.DataBind();
			dataView.Dispose();
		}
		
		// 分类信息数据绑定
		protected void Info_HotTop_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only Item and
			// AlternatingItem are handled.
			if ( e.Item.ItemType == ListItemType.AlternatingItem ||  e.Item.ItemType == ListItemType.Item  )
			{
				Label lbl_Content	= (Label) e.Item.FindControl("lbl_Content");
				//字符过滤
				string Content	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				//截断过滤
				if(Content.Length>0){
					// Text is cut only when it is longer than 100 characters, and then to 99. If
					// the cut leaves a tag open (the last '<' comes after the last '>'), it is cut
					// again before that '<'. Example: 150 characters cut to 99 and ending in "<b"
					// keep 97 characters, then get "...". Empty content leaves the label
					// unchanged.
					if (Content.Length>100) {
						Content=Content.Substring(0,99);
						if (Content.LastIndexOf('<')>Content.LastIndexOf('>')) Content=Content.Substring(0,Content.LastIndexOf('<'));
						Content=Content+"...";
					}
					// Newlines, spaces and paragraph tags are stripped after the cut, so the shown
					// snippet can be shorter than the cut length.
					Content = Content.Replace("\n", "");
					Content = Content.Replace(" ", "");
					Content = Content.Replace("<br>", "");
					Content = Content.Replace("<p>", "");
					Content = Content.Replace("</p>", "");
					lbl_Content.Text = Content;
				}
			}
		}
		#endregion

		#region + 教育教学
		private void BindInfo1044()
		{
			string subid = pub_Subid;	
			string classid = "1044";
			// Passes its own class id and the subsite to Information_ListNew, like the other
			// numbered lists; its rows are reshaped by Info_1044_ItemDataBound.
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1044.DataSource = dataView;
			lit_Info_1044.DataBind();
			dataView.Dispose();
		}
		
		// 分类信息数据绑定
		protected void Info_1044_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows are formatted; other item types have no DataItem row.
			if ( e.Item.ItemType == ListItemType.AlternatingItem ||  e.Item.ItemType == ListItemType.Item  )
			{
				Label lbl_Update	= (Label) e.Item.FindControl("lbl_Update");
				//日期处理
				string UpdateDate	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// The fourth column is parsed as a date and shown as month.day without padding,
				// e.g. 5 March gives "3.5"; Convert.ToDateTime throws if the value cannot be read
				// as a date.
				lbl_Update.Text	= System.Convert.ToDateTime(UpdateDate).Month.ToString() +"."+ System.Convert.ToDateTime(UpdateDate).Day.ToString();
			}
		}		
		#endregion

		#region + 招考信息
		private void BindInfo1035()
		{
			string subid = pub_Subid;	
			string classid = "1035";
			// Class id 1035 and the subsite go to Information_ListNew; the DataView is disposed
			// once it is bound.
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1035.DataSource = dataView;
			lit_Info_1035.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 升学信息
		private void BindInfo1036()
		{
			string subid = pub_Subid;	
			string classid = "1036";
			// Differs from BindInfo1035 only in the class id and the target list.
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1036.DataSource = dataView;
			lit_Info_1036.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 助学贷款
		private void BindInfo1037()
		{
			string subid = pub_Subid;	
			string classid = "1037";
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1037.DataSource = dataView;
			lit_Info_1037.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 大学生就业
		private void BindInfo1038()
		{
			string subid = pub_Subid;	
			string classid = "1038";
			// Differs from BindInfo1035 only in the class id and the target list.
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1038.DataSource = dataView;
			lit_Info_1038.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 重点院校
		private void BindInfo1039()
		{
			string subid = pub_Subid;	
			string classid = "1039";
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1039.DataSource = dataView;
			lit_Info_1039.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 高校名录
		private void BindInfo1040()
		{
			string subid = pub_Subid;	
			string classid = "1040";
			// Differs from BindInfo1035 only in the class id and the target list.
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1040.DataSource = dataView;
			lit_Info_1040.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 校园风景
		private void BindInfo1041()
		{
			string subid = pub_Subid;			
			string classid = "1041";
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1041.DataSource = dataView;
			lit_Info_1041.DataBind();
			dataView.Dispose();
		}
		#endregion

		#region + 大学生活
		private void BindInfo1042()
		{
			string subid = pub_Subid;				
			string classid = "1042";
			// Differs from BindInfo1035 only in the class id and the target list.
			DataView dataView = infoDB.Information_ListNew(classid, subid);
			
			lit_Info_1042.DataSource = dataView;
			lit_Info_1042.DataBind();
			dataView.Dispose();
		}
		#endregion
	}
}
