/*
 * Builds one subsite's training page from four lists: recommended lessons, friend links,
 * recommended training videos and newest training videos. A session subsite id is required, and
 * every query filters by it. All lists are bound only on the first request. The two video lists
 * get per-row text from ItemDataBound handlers, which turn the Property and location columns into
 * display text through Publics and the shared Systems field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Video
{
	/// <summary>
	/// Train 的摘要说明。
	/// </summary>
	public class Train : System.Web.UI.Page
	{
		public string pub_WebName;                 //网站名称
		public string pub_Subid;                   //网站编号
		public string pub_WebDomain;               //网站域名

		protected DataList lit_Lesson_Commend;
		protected DataList lit_Friend;
		protected DataList lit_Video_Train;
		protected DataList lit_Video_TrainNew;

		Publics ObjPub = new Publics();
		Database Bst = new Database();
		/// <summary>
		/// Shared by both ItemDataBound handlers for place lookups; subWeb_Style creates its own
		/// local instance instead.
		/// </summary>
		Systems Sys = new Systems();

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查是否前台页面提交
			if (Session["Subid"] == null)
			{
				// Redirect ends the response by default, so nothing below runs without a session
				// subsite id.
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
			}

			// The four lists are filled only on the first GET.
			if (!this.Page.IsPostBack)
			{
				subWeb_Style();        //读取分站设置参数

				select_Lesson_Commend();//读取推荐课程
				select_Friend();        //读取外部链接
				select_Video_Train();   //读取视频课程
				select_Video_TrainNew();//读取新视频课程
			}
		}

		///=================================================自定义函数==================================================

		#region 读取系统设置参数和标头信息
		/// <summary>
		/// 读取分站设置参数和标头信息
		/// </summary>
		private void subWeb_Style()
		{
			Systems Sys = new Systems();

			SqlDataReader Reader = Sys.System_Parameter_Title(pub_Subid);
			if (Reader != null)
			{
				// Only the exact text False closes the site; the reader is closed before
				// Response.End stops the request.
				if(Reader["WebState"].ToString()=="False")         //判断系统是否关闭(True为开启,False为关闭)
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					Response.End();
				}
				pub_WebName =  Reader["WebName"].ToString();	   //网站名称
				pub_WebDomain =  Reader["WebDomain"].ToString();   //网站域名

				Reader.Close();
			}
		}
		#endregion

		#region 推荐的课程(从数据库)
		private void select_Lesson_Commend()
		{
			string Subid = pub_Subid;

			// Lessons are matched to the subsite through their training account (Traid join). Only
			// enabled, recommended ones (Flag=1, Comment=1) are taken, newest UpdateDate first, at
			// most 20, with names cut to 15 characters.
			string strSql="Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid ";
			strSql = strSql + "Where a.Subid=" + Subid + " And l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";

			DataView DV = Bst.ReaderDataView(strSql);
			lit_Lesson_Commend.DataSource = DV;
			lit_Lesson_Commend.DataBind();
			DV.Dispose();
		}
		#endregion

		#region 读取外部链接(从数据库)
		private void select_Friend()
		{
			string Subid = pub_Subid;

			// Same link query as the room pages but limited to four rows.
			string strSql="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink]";
			strSql = strSql + " Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";

			DataView DV = Bst.ReaderDataView(strSql);
			lit_Friend.DataSource = DV;
			lit_Friend.DataBind();
			DV.Dispose();
		}
		#endregion

		#region 推荐课程培训
		private void select_Video_Train()
		{
			string Subid = pub_Subid;

			//读取搜索结果(从数据库)
			string strSql="Select Top 6 Traid,Left(TrainName,11) As TrainName,Property,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate From [bst_Train_Account] Where Subid=" + Subid;
			// The two DateDiff checks keep videos whose VideoDate is not in the future and is at
			// most VideoDays days old. With VideoDays 7, a video dated 3 days ago (diff 3) is
			// shown and one dated 10 days ago is not. Only VideoFlag 2 rows with a photo URL
			// qualify.
			strSql = strSql + " And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By VideoDate Desc";

			DataView DV = Bst.ReaderDataView(strSql);
			lit_Video_Train.DataSource = DV;
			lit_Video_Train.DataBind();
			DV.Dispose();
		}

		protected void Video_Train_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only data items are filled.
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				Label lbl_TrainLocus = (Label)e.Item.FindControl("lbl_TrainLocus");

				// Columns are read by position, so this depends on the SELECT order: index 2 is
				// Property, 3 LocusArea, 4 LocusCity. Reordering the query breaks these reads.
				string Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string LocusArea = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string LocusCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				lbl_Property.Text = ObjPub.Train_Property(Property);
				// Text is cut to eight characters, so a twelve-character description keeps only
				// its first eight.
				if(lbl_Property.Text.Length>8) 	lbl_Property.Text=lbl_Property.Text.Substring(0,8).ToString();

				// A null column becomes DBNull's string form, so this skips the place lookup when
				// either location column is null and leaves the label unset.
				if(LocusArea!=System.DBNull.Value.ToString() && LocusCity!=System.DBNull.Value.ToString())
				{
					lbl_TrainLocus.Text = Sys.System_Place_Read(LocusArea,LocusCity,"1");
					if(lbl_TrainLocus.Text.Length>8) lbl_TrainLocus.Text=lbl_TrainLocus.Text.Substring(0,8).ToString();
				}
			}
		}
		#endregion

		#region 视频课程培训(新)
		private void select_Video_TrainNew()
		{
			string Subid = pub_Subid;

			//读取搜索结果(从数据库)
			string strSql="Select Top 10 Traid,Left(TrainName,20) As TrainName,Property,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate From [bst_Train_Account] Where Subid=" + Subid;
			// Unlike the recommended list, any non-zero VideoFlag qualifies and no photo is
			// required. It uses the same date window, takes up to ten rows and cuts names to 20
			// characters.
			strSql = strSql + " And VideoFlag<>0 And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By VideoDate Desc";

			DataView DV = Bst.ReaderDataView(strSql);
			lit_Video_TrainNew.DataSource = DV;
			lit_Video_TrainNew.DataBind();
			DV.Dispose();
		}

		protected void Video_TrainNew_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Property = (Label)e.Item.FindControl("lbl_PropertyNew");
				Label lbl_LocusNew = (Label)e.Item.FindControl("lbl_LocusNew");

				// Same positional reads as the recommended list, since both queries select their
				// first five columns in the same order.
				string Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string LocusArea = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string LocusCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				// No eight-character limit is applied here, so the full property text is shown.
				lbl_Property.Text = ObjPub.Train_Property(Property);

				if(LocusArea!=System.DBNull.Value.ToString() && LocusCity!=System.DBNull.Value.ToString())
				{
					lbl_LocusNew.Text = Sys.System_Place_Read(LocusArea,LocusCity,"1");
				}
			}
		}

        #endregion
	}
}
