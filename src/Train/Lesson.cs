/*
 * Builds the lessons channel page. On the first request it applies the same site-closed check as
 * the other channel pages. It then fills nine DataLists from fixed SELECTs through
 * MyDatabase.ReaderDataView: the newest lessons, links, lessons with pictures flagged Comment=1,
 * and six lists of the eight newest lessons for Property values 1 to 6. The six Class methods are
 * identical apart from the Property literal and the list they bind.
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

	public class Lesson : System.Web.UI.Page
	{
		#region 变量声明
		//参数
		public string pub_WebName;
		/// <summary>
		/// Public for the markup and filled by page_Load_About on the first request; both stay null
		/// when no settings row is returned.
		/// </summary>
		public string pub_WebDomain;

		#endregion

		#region 控件声明
		//DataList
		protected System.Web.UI.WebControls.DataList lit_Lesson_New;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Commend;
		/// <summary>
		/// lit_Lesson_Class1 to lit_Lesson_Class6 each show lessons whose Property equals the
		/// number in the field name.
		/// </summary>
		protected System.Web.UI.WebControls.DataList lit_Lesson_Class1;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Class2;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Class3;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Class4;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Class5;
		protected System.Web.UI.WebControls.DataList lit_Lesson_Class6;
		#endregion

		#region 初始化变量
		//公共类
		private Components.Publics MyPublics=new Components.Publics();
		private Components.Database MyDatabase = new Components.Database();
		private Components.Systems MySystems = new Components.Systems();
		#endregion

		#region 初级化函数
		/// <summary>
		/// The settings check comes first so that a closed site ends the response before any query.
		/// On postback nothing is queried or rebound.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				page_Load_About();

				lit_Lesson_New_ReaderDataValue();
				lit_Friend_ReaderDataValue();
				
				lit_Lesson_Commend_ReaderDataValue();
				lit_Lesson_Class1_ReaderDataValue();
				lit_Lesson_Class2_ReaderDataValue();
				lit_Lesson_Class3_ReaderDataValue();
				lit_Lesson_Class4_ReaderDataValue();
				lit_Lesson_Class5_ReaderDataValue();
				lit_Lesson_Class6_ReaderDataValue();
			}
		}
		#endregion

		#region 访问本页的参数初始化
		/// <summary>
		/// A settings row with WebState "False" writes CloseInfo and calls Response.End, which
		/// stops the request, so the reader is closed on that path first.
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

		#region 资料置换函数 — Lesson_New

		private void lit_Lesson_New_ReaderDataValue()
		{
			string SqlText;

			// Selects the 20 newest lessons with Flag=1 and a matching account, with names cut to
			// 15 characters.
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

		#region 资料置换函数 — Friend

		private void lit_Friend_ReaderDataValue()
		{
			string SqlText;
			string IDNo="0";

			// IDNo is the literal "0", so this selects at most five links with Subid=0, ordered by
			// OrderNum.
			SqlText = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink]"
				+ " Where Flag=1 And Classid=0 And Style=0 And Subid=" + IDNo + " Order By OrderNum Asc";
		
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Friend.DataSource=MyDataView;
			lit_Friend.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
		#region 资料置换函数 —>Lesson_Commend

		private void lit_Lesson_Commend_ReaderDataValue()
		{
			string SqlText;

			// Requires Flag=1, Comment=1 and a PictureUrl that is neither empty nor NULL, since
			// NULL fails the <> '' test. Names are cut to 10 characters for the picture list.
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
		#region 资料置换函数 — Lesson_Class1

		private void lit_Lesson_Class1_ReaderDataValue()
		{
			string SqlText;
			// LessonProperty is a fixed literal concatenated into the SQL; each ClassN method sets
			// it to N.
			string LessonProperty="1";

			// Selects the eight newest lessons with Flag=1 of this Property value, with names cut
			// to 25 characters. The inner join drops lessons with no matching account.
			SqlText = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Property=" + LessonProperty + " Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Class1.DataSource=MyDataView;
			lit_Lesson_Class1.DataBind();	
			MyDataView.Dispose();
		}
		#endregion

		#region 资料置换函数 — Lesson_Class2

		/// <summary>
		/// Same query as Class1, with Property 2, bound to lit_Lesson_Class2.
		/// </summary>
		private void lit_Lesson_Class2_ReaderDataValue()
		{
			string SqlText;
			string LessonProperty="2";

			SqlText = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Property=" + LessonProperty + " Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Class2.DataSource=MyDataView;
			lit_Lesson_Class2.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
		#region 资料置换函数 — Lesson_Class3

		/// <summary>
		/// Same query with Property 3, bound to lit_Lesson_Class3.
		/// </summary>
		private void lit_Lesson_Class3_ReaderDataValue()
		{
			string SqlText;
			string LessonProperty="3";

			SqlText = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Property=" + LessonProperty + " Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Class3.DataSource=MyDataView;
			lit_Lesson_Class3.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
		#region 资料置换函数 — Lesson_Class4

		/// <summary>
		/// Same query with Property 4, bound to lit_Lesson_Class4.
		/// </summary>
		private void lit_Lesson_Class4_ReaderDataValue()
		{
			string SqlText;
			string LessonProperty="4";

			SqlText = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Property=" + LessonProperty + " Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Class4.DataSource=MyDataView;
			lit_Lesson_Class4.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
		#region 资料置换函数 — Lesson_Class5

		/// <summary>
		/// Same query with Property 5, bound to lit_Lesson_Class5.
		/// </summary>
		private void lit_Lesson_Class5_ReaderDataValue()
		{
			string SqlText;
			string LessonProperty="5";

			SqlText = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Property=" + LessonProperty + " Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Class5.DataSource=MyDataView;
			lit_Lesson_Class5.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
		#region 资料置换函数 — Lesson_Class6

		/// <summary>
		/// Same query with Property 6, bound to lit_Lesson_Class6; the view is disposed after the
		/// bind, as in the other five.
		/// </summary>
		private void lit_Lesson_Class6_ReaderDataValue()
		{
			string SqlText;
			string LessonProperty="6";

			SqlText = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,25) As LessonName,l.UpdateDate"
				+ " From [bst_Train_Lesson] As l"
				+ " Inner Join [bst_Train_Account] As a On l.Traid=a.Traid"
				+ " Where l.Flag=1 And l.Property=" + LessonProperty + " Order By l.UpdateDate Desc";
	
			DataView MyDataView=MyDatabase.ReaderDataView(SqlText);
			lit_Lesson_Class6.DataSource=MyDataView;
			lit_Lesson_Class6.DataBind();	
			MyDataView.Dispose();
		}
		#endregion
	}
}
