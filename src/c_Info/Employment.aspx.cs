/*
 * Builds an employment information front page for the session's sub-site from many independent
 * lists. Page_Load redirects visitors without a sub-site id. On the first request it calls the
 * loaders in a fixed sequence: site parameters first, because a closed site ends the response
 * there. Next come the dropdown and the Hot, Best and HotTop lists of parent 1001, friend links,
 * and nine newest-item lists for categories 1011 to 1018 and 1044. Each loader fetches a DataView,
 * binds one DataList and disposes the view. Two ItemDataBound handlers shape one field per row: a
 * content excerpt and a month.day date.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Info
{
	/// <summary>
	/// 就业安置
	/// </summary>
	public class Employment : System.Web.UI.Page
	{
		public string pub_WebName; //系统参数
		public string pub_Subid; //系统编号

		protected DropDownList ddl_Classid;
		protected DataList lit_Info_Hot;
		protected DataList lit_Info_Best;
		protected DataList lit_Friend;
		protected DataList lit_Info_HotTop;
		protected DataList lit_Info_1011;
		protected DataList lit_Info_1012;
		protected DataList lit_Info_1013;
		protected DataList lit_Info_1014;
		protected DataList lit_Info_1015;
		protected DataList lit_Info_1016;
		protected DataList lit_Info_1017;
		protected DataList lit_Info_1018;
		protected DataList lit_Info_1044;
	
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 页面加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Every list is filtered by this sub-site id, so without it the visitor is sent to the
			// index.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid=Session["Subid"].ToString();

			// All binding happens on the first GET; Load_Webinfo must stay first so a closed site
			// stops before any list is queried.
			if(!this.Page.IsPostBack)
			{
				Load_Webinfo();
				Load_Class();
				Load_Info_Hot();
				Load_Info_Best();
				Load_FriendLink();
				Load_Info_HotTop(); //推荐信息加置顶

				//热门企业
				Load_Info_1011(); //才俊集
				Load_Info_1012(); //资讯园
				Load_Info_1013(); //科技行
				Load_Info_1014(); //教育界
				Load_Info_1015(); //金融窗
				Load_Info_1016(); //医药馆
				Load_Info_1017(); //政事站
				Load_Info_1018(); //办公楼
				Load_Info_1044(); //高校视窗
			}
		}

		/// <summary>
		/// Constructed with the page, so both exist before Page_Load calls the loaders.
		/// </summary>
		DranoVio.Components.InfoDB User = new InfoDB();
		Database Data = new Database();

		/// <summary>
		/// 系统参数
		/// </summary>
		protected void Load_Webinfo()
		{
			Systems Sys = new Systems();
			SqlDataReader BFD=Sys.System_Parameter_Title(pub_Subid);
			// A null reader skips the state check and leaves pub_WebName null.
			if(BFD!=null)
			{
				//首先的判断该子站的状态
				if(BFD["WebState"].ToString()=="False")
				{
					//休息一会或者是程序正在维护
					Response.Write(BFD["CloseInfo"].ToString());
					// Response.End halts the page after the closing message, so the reader is
					// closed beforehand and no further list loads.
					BFD.Close();
					Response.End();
				}

				//系统站点
				pub_WebName=BFD["WebName"].ToString(); //子站点名称
				BFD.Close();
			}
		}

		/// <summary>
		/// 校企招聘信息栏目下拉菜单
		/// </summary>
		protected void Load_Class()
		{
			//大类别
			string Parentid="1001";

			// Dropdown of the children of parent 1001 in Orderid order, showing TypeName with Mid
			// as value.
			string strSql="Select Mid,TypeName From [bst_Information_Type] Where Parentid="+Parentid+" Order By Orderid Asc";
			SqlDataReader BFD=Data.ReaderRows(strSql);
			while(BFD.Read())
			{
				ddl_Classid.Items.Add(new ListItem(BFD["TypeName"].ToString(),BFD["Mid"].ToString()));
			}
			BFD.Close();
		}

		/// <summary>
		/// 校企招聘大类推荐信息
		/// </summary>
		protected void Load_Info_Hot()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1001";

			// Hot, Best and HotTop each query parent 1001 for this sub-site through their own
			// InfoDB method and fill their own DataList.
			DataView BFD=User.Information_Hot(Parentid,Subid);
			lit_Info_Hot.DataSource=BFD;
			lit_Info_Hot.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 校企招聘大类精彩信息
		/// </summary>
		protected void Load_Info_Best()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1001";

			DataView BFD=User.Information_Best(Parentid,Subid);
			lit_Info_Best.DataSource=BFD;
			lit_Info_Best.DataBind();
			BFD.Dispose();
		}


		/// <summary>
		/// 友情链接
		/// </summary>
		protected void Load_FriendLink()
		{
			//子系统编号
			string Subid=pub_Subid;

			// At most five enabled friend links of this sub-site, names cut to 12 characters by
			// SQL Left.
			string strSql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+Subid+" Order By OrderNum Asc";
			DataView BFD=Data.ReaderDataView(strSql);
			lit_Friend.DataSource=BFD;
			lit_Friend.DataBind();
			BFD.Dispose();
		}

		////校企招聘栏目列表
		/// <summary>
		/// 推荐信息此顶
		/// </summary>
		protected void Load_Info_HotTop()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1001";

			DataView BFD=User.Information_HotTop(Parentid,Subid);
			lit_Info_HotTop.DataSource=BFD;
			lit_Info_HotTop.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 推荐企业截取信息字数
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Info_HotTop_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator rows carry no DataItem, so only data rows are
			// processed.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");
				// Column 3 of the bound row is read as the content, so the excerpt depends on the
				// query returning it in that position.
				string Contents = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// Empty content leaves the label's markup text unchanged.
				if(Contents.Length>0)
				{
					// Only text longer than 100 characters is cut; exactly 100 characters is kept
					// whole.
					if(Contents.Length>100)
					{
						// Keeps the first 99 characters. If a '<' comes after the last '>', a tag
						// was cut in half and the text is trimmed back to before it; e.g. a tag
						// opening at index 97 leaves 97 characters, then '...' is added.
						Contents=Contents.Substring(0,99);
						if(Contents.LastIndexOf('<')>Contents.LastIndexOf('>'))
							Contents=Contents.Substring(0,Contents.LastIndexOf('<'));
						Contents=Contents+"...";
					}
					// Stripping runs after truncation, so the shown excerpt can end up shorter
					// than 99 characters, and removing spaces joins adjacent words.
					Contents=Contents.Replace("\n","");
					Contents=Contents.Replace(" ","");
					Contents=Contents.Replace("<br>","");
					Contents=Contents.Replace("<p>","");
					Contents=Contents.Replace("</p>","");
					lbl_Content.Text=Contents;
				}
			}
		}

		/// <summary>
		/// 教师热门企业招聘信息
		/// </summary>
		protected void Load_Info_1044()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1044";

			// 1044 is passed as the parent to Information_ListNew, the same method used for
			// categories 1011 to 1018.
			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1044.DataSource=BFD;
			lit_Info_1044.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 教师热门企业信息日期格式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Info_1044_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows have a DataItem to read the date from.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Update = (Label)e.Item.FindControl("lbl_Update");
				// Column 3 is parsed as a date and shown as month.day without leading zeros; e.g.
				// the 5th of March becomes 3.5.
				string strDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				lbl_Update.Text=Convert.ToDateTime(strDate).Month.ToString()+"."+Convert.ToDateTime(strDate).Day.ToString();
			}
		}

		/// <summary>
		/// 才俊集
		/// </summary>
		protected void Load_Info_1011()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1011";

			// The category loaders differ only in the category id and target DataList. Adding a
			// category means a new DataList field, a loader and a call in Page_Load.
			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1011.DataSource=BFD;
			lit_Info_1011.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 资讯园
		/// </summary>
		protected void Load_Info_1012()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1012";

			// Category 1012 is bound to lit_Info_1012; the id and the DataList must match, or
			// items land in the wrong box.
			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1012.DataSource=BFD;
			lit_Info_1012.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 科技行
		/// </summary>
		protected void Load_Info_1013()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1013";

			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1013.DataSource=BFD;
			lit_Info_1013.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 教育界
		/// </summary>
		protected void Load_Info_1014()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1014";

			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1014.DataSource=BFD;
			lit_Info_1014.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 金融窗
		/// </summary>
		protected void Load_Info_1015()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1015";

			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1015.DataSource=BFD;
			lit_Info_1015.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 医药馆
		/// </summary>
		protected void Load_Info_1016()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1016";

			// Same pattern for category 1016, with the view disposed after binding.
			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1016.DataSource=BFD;
			lit_Info_1016.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 政事站
		/// </summary>
		protected void Load_Info_1017()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1017";

			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1017.DataSource=BFD;
			lit_Info_1017.DataBind();
			BFD.Dispose();
		}

		/// <summary>
		/// 办公楼
		/// </summary>
		protected void Load_Info_1018()
		{
			//子系统编号
			string Subid=pub_Subid;	

			//类别
			string Parentid="1018";

			// Last category list of the sequence, bound to lit_Info_1018.
			DataView BFD=User.Information_ListNew(Parentid,Subid);
			lit_Info_1018.DataSource=BFD;
			lit_Info_1018.DataBind();
			BFD.Dispose();
		}
	}
}
