/*
 * Builds the video section's home page from six fixed, newest-first lists: friend links, one
 * featured company video, company videos, job-seeker videos, training videos and online job fair
 * rooms. Page_Load runs the site-settings check first, which can end the response, and then each
 * fill method on the first request only. Every fill runs its own top-N query and binds a DataList.
 * The video queries share one visibility rule: VideoFlag 2, state not 3, and today within
 * VideoDays of VideoDate. Three item-bound handlers turn stored codes into labels through Publics
 * and Systems, cutting most labels to 8 characters to fit the layout.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Video
{
	public class Index : System.Web.UI.Page
	{
		
		/// <summary>
		/// Public so the markup can print them; null when the settings reader is null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Room_New;
		protected System.Web.UI.WebControls.DataList lit_Video_CompanyPlay;
		protected System.Web.UI.WebControls.DataList lit_Video_Company;
		protected System.Web.UI.WebControls.DataList lit_Video_Person;
		protected System.Web.UI.WebControls.DataList lit_Video_Train;

		/// <summary>
		/// Shared helpers; cls_Sys and cls_Pub are used by the item-bound handlers below.
		/// </summary>
		private Publics cls_Pub = new Publics();
		private Database cls_Data = new Database();
		private Systems cls_Sys = new Systems();
		
		
		private void Page_Load(Object sender, System.EventArgs e)
		{
			// Postbacks rebind nothing; the lists rely on view state.
			if(!this.Page.IsPostBack)
			{
				Page_Initialize();
				WebFriend_Fill();
				Video_CompanyPlay_Fill();
				Video_Company_Fill();
				Video_Person_Fill();
				Video_Train_Fill();
				Video_Room_Fill();
			}
		}
		

		/// <summary>初始化页面</summary>
		private void Page_Initialize()
		{
			int Parent = 0;
			// Local instance shadowing the cls_Sys field.
			Systems cls_Sys = new Systems();
			SqlDataReader srd_Read = cls_Sys.System_Parameter_Title(Parent.ToString());
			if(srd_Read!=null) 
			{
				// Only the exact text "False" closes the site. Response.End throws
				// ThreadAbortException, so none of the fill methods run.
				if(srd_Read["WebState"].ToString() == "False") 
				{
					Response.Write(srd_Read["CloseInfo"].ToString());
					srd_Read.Close();
					Response.End();
				}
				pub_WebName = srd_Read["WebName"].ToString();
				pub_WebDomain = srd_Read["WebDomain"].ToString();	
				srd_Read.Close();
			}
		}
		

		/// <summary>友情链接</summary>
		private void WebFriend_Fill()
		{
			String strSQL;
			String Subid = "0";
			// At most three links here, in OrderNum order, with names cut to 12 characters.
			strSQL = "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+Subid+" Order By OrderNum Asc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Friend.DataSource = Dataset_Row;
			lit_Friend.DataBind();
			Dataset_Row.Dispose();
		}
		
		
		/// <summary>视频招聘</summary>
		private void Video_CompanyPlay_Fill()
		{
			String strSQL;
			strSQL = "Select Top 1 Comid,Left(CompanyName,14) As CompanyName,VideoUrl From [bst_Company_Account] ";
			// DateDiff(d, VideoDate, Getdate()) counts day boundaries crossed. The first test
			// drops videos dated in the future, and the second drops those older than VideoDays.
			// Example: with VideoDays 30, a video shows from its VideoDate through 30 days later.
			// UserLevel>0 and a non-empty VideoUrl are also required, and only the most recently
			// updated company is taken.
			strSQL = strSQL + "Where UserLevel>0 And VideoFlag=2 And VideoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays ";
			strSQL = strSQL + "Order By UpdateDate Desc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Video_CompanyPlay.DataSource = Dataset_Row;
			lit_Video_CompanyPlay.DataBind();
			Dataset_Row.Dispose();
		}
		
		private void Video_Company_Fill()
		{
			String strSQL;
			strSQL = "Select Top 4 Comid,Left(CompanyName,11) As CompanyName,Trade,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate From [bst_Company_Account] ";
			// Same window as the featured video, but requires a VideoPhotoUrl instead of a
			// VideoUrl and returns up to four companies.
			strSQL = strSQL + "Where UserLevel>0 And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays ";
			strSQL = strSQL + "Order By UpdateDate Desc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Video_Company.DataSource = Dataset_Row;
			lit_Video_Company.DataBind();
			Dataset_Row.Dispose();
		}

		
		protected void Video_Company_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				// 绑定行业
				Label lbl_Trade = (Label)e.Item.FindControl("lbl_Trade");
				Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");
				// Positions 2, 3 and 4 are Trade, LocusArea and LocusCity in the select of
				// Video_Company_Fill; reordering that column list breaks these labels.
				String Trade = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				String LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				String LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				lbl_Trade.Text = cls_Sys.System_Trade_Read(Trade,"1");
				// Lookups longer than 8 characters are cut. Example: an 11-character trade name
				// keeps its first 8.
				if(lbl_Trade.Text.Length>8) lbl_Trade.Text = lbl_Trade.Text.Substring(0,8).ToString();
				// NULL or empty area or city both match the empty DBNull text, so the location
				// label stays blank.
				if(LocusArea != System.DBNull.Value.ToString() && LocusCity != System.DBNull.Value.ToString())
				{
					lbl_Locus.Text = cls_Sys.System_Place_Read(LocusArea,LocusCity,"1");
					if(lbl_Locus.Text.Length>8) lbl_Locus.Text = lbl_Locus.Text.Substring(0,8).ToString();
				}
			}
		}
		
		
		/// <summary>视频求职</summary>
		private void Video_Person_Fill()
		{
			String strSQL;
			strSQL = "Select Top 6 a.Perid,b.Realname,b.Sex,b.Degree,b.VideoUrl,b.VideoPhotoUrl,b.VideoDate From [bst_Person_Account] As a ";
			// Joins account and basic rows on Perid and applies the same date window to the basic
			// table's video fields. Up to six are returned, newest VideoDate first.
			strSQL = strSQL + "Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where b.VideoFlag=2 And b.VideoPhotoUrl<>'' And b.VideoState<>3 And DateDiff(d,b.VideoDate,Getdate())>=0 And DateDiff(d,b.VideoDate,Getdate())<=VideoDays Order By b.VideoDate Desc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Video_Person.DataSource = Dataset_Row;
			lit_Video_Person.DataBind();
			Dataset_Row.Dispose();
		}

		protected void Video_Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				// Positions 2 and 3 are Sex and Degree in the person select; these labels are not
				// truncated.
				String Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				String Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				lbl_Sex.Text = cls_Pub.Person_Sex(Sex);
				lbl_Degree.Text = cls_Sys.System_Degree_Read(Degree,"1");
			}
		}


		/// <summary>视频培训</summary>
		private void Video_Train_Fill()
		{
			String strSQL;
			// Up to six training accounts in the same date window, newest VideoDate first, with
			// names cut to 11 characters.
			strSQL = "Select Top 6 Traid,Left(TrainName,11) As TrainName,Property,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate From [bst_Train_Account] ";
			strSQL = strSQL + "Where VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By VideoDate Desc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Video_Train.DataSource = Dataset_Row;
			lit_Video_Train.DataBind();
			Dataset_Row.Dispose();
		}
		
		protected void Video_Train_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
			{
				Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
				Label lbl_TrainLocus = (Label)e.Item.FindControl("lbl_TrainLocus");
				// Positions 2, 3 and 4 are Property, LocusArea and LocusCity in the training
				// select.
				String Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				String LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				String LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				lbl_Property.Text = cls_Pub.Train_Property(Property);
				if(lbl_Property.Text.Length>8) lbl_Property.Text = lbl_Property.Text.Substring(0,8).ToString();
				// Location is looked up only when both parts are present, then cut to 8 characters
				// like the property label.
				if(LocusArea != System.DBNull.Value.ToString() && LocusCity != System.DBNull.Value.ToString())
				{
					lbl_TrainLocus.Text = cls_Sys.System_Place_Read(LocusArea,LocusCity,"1");
					if(lbl_TrainLocus.Text.Length>8) lbl_TrainLocus.Text = lbl_TrainLocus.Text.Substring(0,8).ToString();
				}
			}
		}
		

		/// <summary>线上招聘会</summary>
		private void Video_Room_Fill()
		{
			String strSQL;
			// Reads the room list view: up to 16 rows with Flag 1, most recently updated first,
			// with room and company names cut to 16 and 18 characters.
			strSQL = "Select top 16 Mid,Comid,Jobid,Left(RoomName,16) As RoomName,Left(CompanyName,18) As CompanyName,BeginTime,UpdateDate From [bsv_Video_Room_List] ";
			strSQL = strSQL + "Where Flag=1 ";
			strSQL = strSQL + "Order By UpdateDate Desc";
			DataView Dataset_Row = cls_Data.ReaderDataView(strSQL);
			lit_Room_New.DataSource = Dataset_Row;
			lit_Room_New.DataBind();
			Dataset_Row.Dispose();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
