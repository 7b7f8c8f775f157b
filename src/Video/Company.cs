/*
 * Builds the company video page on the first GET. After the same site-state check as the other
 * pages, it binds four friend links, six featured company videos and the ten newest ones. Both
 * company queries keep only accounts with UserLevel above 0, VideoState other than 3 and a video
 * window covering today. The featured list also needs VideoFlag 2 and a photo and is ordered by
 * UpdateDate; the newest list takes any non-zero VideoFlag and is ordered by VideoDate. Each
 * list's ItemDataBound handler turns trade and place codes into names through the Systems helper
 * in sys1.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

namespace DranoVio.Video
{
	/// <summary>
	/// Company 的摘要说明
	/// </summary>
	public class Company : System.Web.UI.Page
	{
		/// <summary>
		/// WebName 网站名称
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// WebDomain 网站域名
		/// </summary>
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_Video_Company;
		protected System.Web.UI.WebControls.DataList lit_Video_CompanyNew;
              
		//自定义函数及变量
		private DranoVio.Components.Publics publics1 = new DranoVio.Components.Publics();
		private DranoVio.Components.Database db1 = new DranoVio.Components.Database();
		private DranoVio.Components.Systems sys1 = new DranoVio.Components.Systems();
		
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack) 
			{
				this.System_Parameter_Title();
				this.Friend_Read();					//友情链接
				this.Video_Company_Read();			//企业栏目
				this.Video_CompanyNew_Read();       //最新展示
			}
		}

		//取得基本配制信息
		void System_Parameter_Title() 
		{
			int param=0;
		    DranoVio.Components.Systems sys1 = new DranoVio.Components.Systems();
			SqlDataReader dr=sys1.System_Parameter_Title(param.ToString());
			if(dr!=null)
				{
				// When WebState reads "False", the CloseInfo text is written and Response.End
				// stops the request, so no list is bound.
				if(dr["WebState"].ToString()=="False")
			       {
					 Response.Write(dr["CloseInfo"].ToString());
					 dr.Close();
					 Response.End();
			       }
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		//友情链接
		void Friend_Read()
		{
			string strSelect;
			string classID="0";
			// Same friend-link query as the course search page, but limited to four rows.
			strSelect="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [brivonor_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+classID+" Order By OrderNum Asc";
			DataView dv=db1.ReaderDataView(strSelect);
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();
			dv.Dispose();
		}

		//企业栏目
		private void Video_Company_Read()
		{
			string strSelect;
			// The window test keeps rows whose VideoDate lies between 0 and VideoDays days before
			// today. With VideoDays 30, a video stays listed from its start day through the
			// thirtieth day after it.
			strSelect="Select Top 6 Comid,Left(CompanyName,11) As CompanyName,Trade,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate From [brivonor_Company_Account] Where UserLevel>0 And VideoFlag=2 And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By UpdateDate Desc";
			DataView dv=db1.ReaderDataView(strSelect);
			this.lit_Video_Company.DataSource=dv;
			this.lit_Video_Company.DataBind();
			dv.Dispose();
		}
		//转为枚举属性
		protected void Video_Company_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lb_Trade=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Trade");
				Label lb_Locus=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Locus");
				// Indexes 2, 3 and 4 are Trade, LocusArea and LocusCity in the select lists of
				// both company queries, so adding columns before them shifts these reads.
				string Trade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strArea=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				lb_Trade.Text=sys1.System_Trade_Read(Trade,"1");
				// Trade and place names longer than eight characters are cut to their first eight
				// in the featured list only; the newest list shows them whole.
				if(lb_Trade.Text.Length>8) lb_Trade.Text=lb_Trade.Text.Substring(0,8).ToString();
				// Both sides go through ToString, so a database null in either area or city skips
				// the place lookup and leaves the label at its markup text.
				if(strArea!=System.DBNull.Value.ToString()&&strCity!=System.DBNull.Value.ToString()) 
				{
					lb_Locus.Text=sys1.System_Place_Read(strArea,strCity,"1");
					if(lb_Locus.Text.Length>8) lb_Locus.Text=lb_Locus.Text.Substring(0,8).ToString();
				}
			}
		}

		//最新展示
		private void Video_CompanyNew_Read()
		{
			string strSelect;
			// Names are cut to 18 characters here against 11 in the featured list; ordering by
			// VideoDate puts the most recently started videos first.
			strSelect="Select Top 10 Comid,Left(CompanyName,18) As CompanyName,Trade,LocusArea,LocusCity,VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate From [brivonor_Company_Account] Where UserLevel>0 And VideoFlag<>0 And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By VideoDate Desc";
			DataView dv=db1.ReaderDataView(strSelect);
			this.lit_Video_CompanyNew.DataSource=dv;
			this.lit_Video_CompanyNew.DataBind();
			dv.Dispose();
		}
		//转为枚举属性
		protected void Video_CompanyNew_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lb_TradeNew=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TradeNew");
				Label lb_LocusNew=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LocusNew");
				string Trade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strArea=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strCity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				lb_TradeNew.Text=sys1.System_Trade_Read(Trade,"1");
				if(strArea!=System.DBNull.Value.ToString()&&strCity!=System.DBNull.Value.ToString()) lb_LocusNew.Text=sys1.System_Place_Read(strArea,strCity,"1");
			}
		}
	}
}
