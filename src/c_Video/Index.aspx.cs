/*
 * Renders a video landing page for the site whose Subid is held in session. Without a Subid the
 * request is sent to the parent Index.aspx, and a value that is not a whole number becomes "0". On
 * the first request pub_WebSite loads the site name and domain, and it can end the response when
 * the site is marked closed. Six Bind methods then fill DataLists from SQL queries filtered by
 * pub_Subid. The ItemDataBound handlers turn code columns into display text by reading them by
 * position, so each query's column order and its handler must change together.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DranoVio.Components;

namespace DranoVio.c_Video
{
	/// <summary>
	/// Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is set in Page_Load before any Bind method runs, and each Bind method copies
		/// it into its query. pub_WebName and pub_WebDomain are filled only by pub_WebSite, so on
		/// postbacks they stay null.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Room_New;
		protected System.Web.UI.WebControls.DataList lit_Video_CompanyPlay;
		protected System.Web.UI.WebControls.DataList lit_Video_Company;
		protected System.Web.UI.WebControls.DataList lit_Video_Person;
		protected System.Web.UI.WebControls.DataList lit_Video_Train;

		private DranoVio.Components.Publics pub=new DranoVio.Components.Publics();
		private DranoVio.Components.Database db=new DranoVio.Components.Database();
		private DranoVio.Components.Systems bst_s=new DranoVio.Components.Systems();


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				long lngSubid;
				// Every Bind method joins pub_Subid straight into its SQL text. A session value
				// that does not parse as a long, such as "12a", is therefore replaced by "0" so
				// the Subid comparison stays numeric.
				if(!long.TryParse(pub_Subid,out lngSubid)) pub_Subid="0";
				// Binding happens only on the first request; postbacks rely on the DataLists
				// rebuilding their items from view state.
				if(!IsPostBack)
				{
					//站点信息
					pub_WebSite();
					
					// These binds run after pub_WebSite, which ends the response for a closed
					// site, so none of the queries below are issued in that case.
					Friend_Bind();

					Video_CompanyPlay_Bind();
					Video_Company_Bind();
					Video_Person_Bind();
					Video_Train_Bind();

					Room_New_Bind();
				}
			}
		}


		/// <summary>
		/// 站点信息
		/// </summary>
		private void pub_WebSite()
		{
			DranoVio.Components.Systems bst_s = new DranoVio.Components.Systems();
			SqlDataReader dr;
			// A null reader leaves pub_WebName and pub_WebDomain unset, and the page goes on
			// binding.
			dr = bst_s.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				//关闭网站
				if(dr["WebState"].ToString()=="False")
				{
					// When WebState reads "False", the closing text is written out and the reader
					// closed. Response.End then stops the page, so the lines after this block and
					// all binds are skipped.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}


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



		#region 绑定数据
		/// <summary>
		/// 友情链接
		/// </summary>
		private void Friend_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// Returns up to three links in ascending OrderNum, with names cut to 12 characters by
			// SQL Left.
			strSql="Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Friend.DataSource=myDataView;
			lit_Friend.DataBind();
			// The view is disposed once DataBind has built the items from it.
			myDataView.Dispose();
		}

		/// <summary>
		/// 视频面试间 - 最新
		/// </summary>
		private void Room_New_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// Returns the sixteen newest rooms by UpdateDate, with room and company names trimmed
			// to 16 and 18 characters.
			strSql="Select top 16 Mid,Comid,Jobid,Left(RoomName,16) As RoomName,Left(CompanyName,18) As CompanyName,BeginTime,UpdateDate From [bsv_Video_Room_List] Where Flag=1 And Subid="+pub_Subid+" Order By UpdateDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Room_New.DataSource=myDataView;
			lit_Room_New.DataBind();
			myDataView.Dispose();
		}


		/// <summary>
		/// 企业播播台
		/// </summary>
		private void Video_CompanyPlay_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// The two DateDiff tests keep rows whose VideoDate is not in the future and no more
			// than VideoDays days back. With VideoDays 30, a date 3 days ago gives 3 and passes,
			// while one tomorrow gives -1 and fails. Only the first row by UpdateDate is shown.
			strSql="Select Top 1 Comid,Left(CompanyName,14) As CompanyName,VideoUrl From [bst_Company_Account] Where UserLevel>0 And Subid="+pub_Subid+" And VideoFlag=2 And VideoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By UpdateDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Video_CompanyPlay.DataSource=myDataView;
			lit_Video_CompanyPlay.DataBind();
			myDataView.Dispose();
		}

		/// <summary>
		/// 视频热门企业 - 最新
		/// </summary>
		private void Video_Company_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// This query also requires a non-empty VideoPhotoUrl. Columns 2 to 4 (Trade,
			// LocusArea, LocusCity) are read by position in Video_Company_ItemDataBound.
			strSql="Select Top 4 Comid,Left(CompanyName,11) As CompanyName,Trade,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate From [bst_Company_Account] Where UserLevel>0 And Subid="+pub_Subid+" And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By UpdateDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Video_Company.DataSource=myDataView;
			lit_Video_Company.DataBind();
			myDataView.Dispose();
		}

		protected void Video_Company_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only item and
			// alternating-item rows are filled.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Trade,lbl_Locus;
				string pub_Trade,pub_LocusArea,pub_LocusCity;
				lbl_Trade=(Label)e.Item.FindControl("lbl_Trade");
				lbl_Locus=(Label)e.Item.FindControl("lbl_Locus");
				pub_Trade=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				pub_LocusArea=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				pub_LocusCity=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//行业
				lbl_Trade.Text=bst_s.System_Trade_Read(pub_Trade,"1");
				// Trade text over 8 characters keeps only its first 8, so an 11-character name
				// shows 8.
				if(lbl_Trade.Text.Length>8) lbl_Trade.Text=lbl_Trade.Text.Substring(0,8).ToString();
				//地点
				if(pub_LocusArea != DBNull.Value.ToString() && pub_LocusCity != DBNull.Value.ToString())
				{
					// Reached only when both area and city are non-empty. DBNull.Value.ToString()
					// is the empty string, so a null column skips the lookup and leaves lbl_Locus
					// unset here. Place text is also capped at 8 characters.
					lbl_Locus.Text=bst_s.System_Place_Read(pub_LocusArea,pub_LocusCity,"1");
					if(lbl_Locus.Text.Length>8) lbl_Locus.Text=lbl_Locus.Text.Substring(0,8).ToString();
				}
			}
		}


		/// <summary>
		/// 视频求职者 - 最新
		/// </summary>
		private void Video_Person_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// Returns six people from the joined account and basic tables, newest VideoDate first,
			// within the same VideoDays window. Sex and Degree sit at positions 2 and 3 for
			// Video_Person_ItemDataBound.
			strSql="Select Top 6 a.Perid,b.Realname,b.Sex,b.Degree,b.VideoUrl,b.VideoPhotoUrl,b.VideoDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Subid="+pub_Subid+" And b.VideoFlag=2 And b.VideoPhotoUrl<>'' And b.VideoState<>3 And DateDiff(d,b.VideoDate,Getdate())>=0 And DateDiff(d,b.VideoDate,Getdate())<=VideoDays Order By b.VideoDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Video_Person.DataSource=myDataView;
			lit_Video_Person.DataBind();
			myDataView.Dispose();
		}

		protected void Video_Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Sex,lbl_Degree;
				string pub_Sex,pub_Degree;
				lbl_Sex=(Label)e.Item.FindControl("lbl_Sex");
				lbl_Degree=(Label)e.Item.FindControl("lbl_Degree");
				pub_Sex=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				pub_Degree=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				//性别
				lbl_Sex.Text=pub.Person_Sex(pub_Sex);
				//学历
				lbl_Degree.Text=bst_s.System_Degree_Read(pub_Degree,"1");
			}
		}


		/// <summary>
		/// 视频训练 - 最新
		/// </summary>
		private void Video_Train_Bind()
		{
			string strSql;
			string pub_Subid=this.pub_Subid;
			// Property, LocusArea and LocusCity at positions 2 to 4 feed
			// Video_Train_ItemDataBound. The date window works as in Video_CompanyPlay_Bind.
			strSql="Select Top 6 Traid,Left(TrainName,11) As TrainName,Property,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate From [bst_Train_Account] Where Subid="+pub_Subid+" And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By VideoDate Desc";

			DataView myDataView;
			myDataView=db.ReaderDataView(strSql);
			lit_Video_Train.DataSource=myDataView;
			lit_Video_Train.DataBind();
			myDataView.Dispose();
		}

		protected void Video_Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Property,lbl_TrainLocus;
				string pub_Property,pub_LocusArea,pub_LocusCity;
				lbl_Property=(Label)e.Item.FindControl("lbl_Property");
				lbl_TrainLocus=(Label)e.Item.FindControl("lbl_TrainLocus");
				pub_Property=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				pub_LocusArea=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				pub_LocusCity=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//性质
				lbl_Property.Text=pub.Train_Property(pub_Property);
				// Property text is capped at 8 characters, and the place text below is capped the
				// same way.
				if(lbl_Property.Text.Length>8) lbl_Property.Text=lbl_Property.Text.Substring(0,8).ToString();
				//地点
				if(pub_LocusArea != DBNull.Value.ToString() && pub_LocusCity != DBNull.Value.ToString())
				{
					lbl_TrainLocus.Text=bst_s.System_Place_Read(pub_LocusArea,pub_LocusCity,"1");
					if(lbl_TrainLocus.Text.Length>8) lbl_TrainLocus.Text=lbl_TrainLocus.Text.Substring(0,8).ToString();
				}
			}
		}
		#endregion
	}
}
