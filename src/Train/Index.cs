/*
 * Builds a channel front page from fixed queries. On the first request it checks the settings row
 * for site 0 and ends the response with the closing message when the site is off. It then fills
 * nine DataLists, each from its own SELECT run through MyDatabase.ReaderDataView. The lists differ
 * in table, filter, TOP count, and how many characters SQL Left keeps of text columns. Video rows
 * are also formatted in Video_ItemDataBound, which turns the raw Property and location codes into
 * display text through MyPublics and MySystems.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace DranoVio.Train
{
	/// <summary>
	/// 频道
	/// </summary>

	public class Index : System.Web.UI.Page
	{
		#region 变量声明
		//参数
		public string pub_WebName;
		/// <summary>
		/// Public for the markup; filled by page_Load_About on the first request and left null when
		/// no settings row comes back.
		/// </summary>
		public string pub_WebDomain;

		#endregion

		#region 控件声明
		//DataList
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Video;
		protected System.Web.UI.WebControls.DataList lit_Train_Commend;
		protected System.Web.UI.WebControls.DataList lit_Train_New;
		protected System.Web.UI.WebControls.DataList lit_Download_Commend;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
		protected System.Web.UI.WebControls.DataList lit_Teacher_Commend;
		protected System.Web.UI.WebControls.DataList lit_Lesson_New;
		protected System.Web.UI.WebControls.DataList lit_Download_New;
		#endregion

		#region 初始化变量
		//公共类
		private Components.Publics MyPublics=new Components.Publics();
		/// <summary>
		/// MySystems is used in Video_ItemDataBound to build location text.
		/// </summary>
		private Components.Database MyDatabase = new Components.Database();
		private Components.Systems MySystems = new Components.Systems();
		#endregion

		#region 初级化函数
		/// <summary>
		/// page_Load_About runs first so that a closed site stops before any query. The fill
		/// methods that follow each touch only their own list, so their order does not change the
		/// output.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				page_Load_About();

				Train_New_ReaderDataValue();
				lit_Friend_ReaderDataValue();
				lit_Video_ReaderDataValue();
				lit_Train_Commend_ReaderDataValue();
				lit_Download_Commend_ReaderDataValue();
				lit_Lesson_Commend_ReaderDataValue();
				lit_Teacher_Commend_ReaderDataValue();
				lit_Lesson_New_ReaderDataValue();
				lit_Download_New_ReaderDataValue();
			}
		}
		#endregion

		#region 访问本页的参数初始化
		/// <summary>
		/// WebState "False" writes CloseInfo and calls Response.End, which stops the request before
		/// the names are read. The reader is closed first because the later Close would not run.
		/// </summary>
		private void page_Load_About()
		{
			//Web设置 
			int WebID=0;
			SqlDataReader Reader;
			Components.Systems WebSystems = new Components.Systems();
			Reader=WebSystems.System_Parameter_Title(Convert.ToString(WebID));
			if (Reader!=null)
			{
				//是否关闭
				if (Reader["WebState"].ToString()=="False")
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					Response.End();
				}

				//网站名称
				pub_WebName=Reader["WebName"].ToString();
				pub_WebDomain=Reader["WebDomain"].ToString();
				
		
				Reader.Close();
			}
		}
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

		#region 资料置换函数 —>DataView
		//资料置换 —>Train_New
		private void Train_New_ReaderDataValue()
		{
			string SqlText;


			// Selects the eight most recently updated accounts with UserLevel above 0, with names
			// cut to 25 characters.
			SqlText = "Select Top 8 Traid,Left(TrainName,25) As TrainName,UpdateDate From [bst_Train_Account] Where UserLevel>0 Order By UpdateDate Desc";
		
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Train_New.DataSource=MyDataView;
			lit_Train_New.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 — Friend

		private void lit_Friend_ReaderDataValue()
		{
			string SqlText;
			string IDNo="0";

			// With IDNo fixed at "0", this selects at most five links with Subid=0, in OrderNum
			// order.
			SqlText = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink]"
				+ " Where Flag=1 And Classid=0 And Style=0 And Subid=" + IDNo + " Order By OrderNum Asc";
		
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Friend.DataSource=MyDataView;
			lit_Friend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 —>Train_Commend

		private void lit_Train_Commend_ReaderDataValue()
		{
			string SqlText;

			// The two DateDiff tests keep accounts whose BeginDate..EndDate day range contains
			// today, inclusive at both ends, so a range that starts and ends today passes.
			// UserSetting matches when the text 11 appears anywhere in it.
			SqlText = "Select Top 5 Traid,TrainName,UpdateDate"
				+ " From [bst_Train_Account] Where UserSetting Like '%11%'"
				+ " And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,Getdate())<=0"
				+ " Order By UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Train_Commend.DataSource=MyDataView;
			lit_Train_Commend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 —>Video

		private void lit_Video_ReaderDataValue()
		{
			string SqlText;

			// Picks at most one account with VideoFlag=2 whose VideoDate lies between 0 and
			// VideoDays days before today; with VideoDays 7, it shows from VideoDate through the
			// seventh day after. The column order matters to Video_ItemDataBound.
			SqlText = "Select Top 1 Traid,TrainName,Property,LocusArea,LocusCity,Left(TrainDesc,50) As TrainDesc,VideoUrl,UpdateDate"
				+ " From [bst_Train_Account] Where VideoFlag=2"
				+ " And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,GetDate())<=VideoDays"
				+ " Order By VideoDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Video.DataSource=MyDataView;
			lit_Video.DataBind();	
			MyDataView.Dispose();
		}

		//数据类型转换
		protected void Video_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Only data rows carry a DataItem, so header, footer and separator items are skipped.
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				// Both labels must exist in the item template; FindControl returns null otherwise,
				// and setting Text below would throw.
				Label lbl_Property=(Label)e.Item.FindControl("lbl_Property");
				Label lbl_Locus=(Label)e.Item.FindControl("lbl_Locus");
				
				// Indexes 2, 3 and 4 map to Property, LocusArea and LocusCity through the SELECT
				// column order in lit_Video_ReaderDataValue; reordering those columns shifts this
				// mapping.
				string Property=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string LocusArea=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string LocusCity=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();


				lbl_Property.Text=MyPublics.Train_Property(Property);
				lbl_Locus.Text=MySystems.System_Place_Read(LocusArea,LocusCity,"1");
			}
		}
		#endregion

		#region 资料置换函数 —>Download_Commend

		private void lit_Download_Commend_ReaderDataValue()
		{
			string SqlText;

			// Selects the five newest downloads with Flag=1 and Commend=1, with the title uncut.
			// The inner join drops downloads whose Traid has no account.
			SqlText = "Select Top 5 d.Mid,d.Traid,d.Title,d.UpdateDate"
				+ " From [bst_Train_Download] As d"
				+ " Inner Join [bst_Train_Account] As a On d.Traid=a.Traid"
				+ " Where d.Flag=1 And d.Commend=1 Order By d.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Download_Commend.DataSource=MyDataView;
			lit_Download_Commend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 —>Lesson_Commend

		private void lit_Lesson_Commend_ReaderDataValue()
		{
			string SqlText;

			// Keeps lessons with Flag=1, Comment=1 and a non-empty PictureUrl; a NULL PictureUrl
			// also fails the <> '' test. Names are cut to 10 characters.
			SqlText = "Select Top 10 l.Mid,l.Traid,Left(l.LessonName,10) As LessonName,l.PictureUrl,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Comment=1 And l.PictureUrl<>'' Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Commend.DataSource=MyDataView;
			lit_Lesson_Commend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 —>Teacher_Commend

		private void lit_Teacher_Commend_ReaderDataValue()
		{
			string SqlText;

			// Selects the two newest teachers with Flag=1, Comment=1 and a non-empty PhotoUrl,
			// with Lessons cut to 18 characters and ResumeDesc to 40.
			SqlText = "Select Top 2 t.Mid,t.Traid,t.RealName,Left(t.Lessons,18) As Lessons,Left(t.ResumeDesc,40) As ResumeDesc,t.PhotoUrl,t.UpdateDate"
				+ " From [bst_Train_Teacher] As t"
				+ " Inner Join [bst_Train_Account] As a On t.Traid=a.Traid"
				+ " Where t.Flag=1 And t.Comment=1 And t.PhotoUrl<>'' Order By t.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Teacher_Commend.DataSource=MyDataView;
			lit_Teacher_Commend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 — Lesson_New

		private void lit_Lesson_New_ReaderDataValue()
		{
			string SqlText;

			// Selects the 20 newest lessons with Flag=1 that have a matching account, with names
			// cut to 15 characters.
			SqlText = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_New.DataSource=MyDataView;
			lit_Lesson_New.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 — Download_New

		private void lit_Download_New_ReaderDataValue()
		{
			string SqlText;

			// Selects the eight newest downloads with Flag=1 whose Traid joins to an account.
			SqlText = "Select Top 8 d.Mid,d.Traid,d.Title,d.UpdateDate"
				+ " From [bst_Train_Download] As d"
				+ " Inner Join [bst_Train_Account] As a On d.Traid=a.Traid"
				+ " Where d.Flag=1 Order By d.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Download_New.DataSource=MyDataView;
			lit_Download_New.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
	}
}
