/*
 * Builds the training home page from several separate queries, each filtered by the site id held
 * in session. On a first GET, Page_Load loads the site title and then fills four DataLists:
 * recommended accounts, friend links, one banner ad and the latest accounts. Postbacks bind
 * nothing. TrainList_ItemDataBound then turns each latest-account row's raw property and location
 * codes into display text through Publics and Systems.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class Train : System.Web.UI.Page
	{
		/// <summary>
		/// Read_Web_Title sets the name and domain only on a first request, so they stay null on
		/// postbacks; pub_Subid is set on every request.
		/// </summary>
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
	
		protected System.Web.UI.WebControls.DataList lit_Train_Commend;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_TrainList;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;
		private Publics dsmpbc = new Publics();
		private Database dsmdbc = new Database();
		private Systems dsmsys = new Systems();
		private TrainDB dsmTra = new TrainDB();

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
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
				return;
			}
			pub_Subid = Session["Subid"].ToString();

			if(!Page.IsPostBack)
			{
				Read_Web_Title();              
				   
				Select_Train_Commend();
				Select_Friend();
				Select_Ads();	        
			    Construction();
			 }

		}

		private void Read_Web_Title()
		{
			Systems syt=new Systems();
			SqlDataReader dr=syt.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// On a closed site, CloseInfo is written and Response.End stops the page before
				// any list is bound.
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

		private void Select_Train_Commend()
		{
			string sql;
			string subid=pub_Subid;

			// Subid is joined into the query unquoted, so it has to be numeric text for the query
			// to run.
			sql="Select Top 20 Traid,Left(TrainName,15) As TrainName,UpdateDate From [bst_Train_Account] Where Subid="+subid+" ";
			// The DateDiff pair keeps rows whose BeginDate is today or earlier and whose EndDate
			// is today or later. For example, an account that ended yesterday gives DateDiff 1 and
			// is dropped.
			sql+=" And UserSetting Like '%11%' And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,Getdate())<=0";
			sql+=" Order By UpdateDate Desc";
			
			DataView dv=dsmdbc.ReaderDataView(sql);			
			
			lit_Train_Commend.DataSource=dv;
			lit_Train_Commend.DataBind();
			
			// DataBind has already built the list items from the view, so the view can be disposed
			// here.
			dv.Dispose();
		}

		

		private void Select_Friend()
		{	
			string sql;
			string subid=pub_Subid;

			// Takes at most five enabled links in OrderNum order, with each name cut to 12
			// characters.
			sql="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+subid+" Order By OrderNum Asc";
			DataView dv=dsmdbc.ReaderDataView(sql);
				
			lit_Friend.DataSource=dv;
			lit_Friend.DataBind();

			dv.Dispose();
		}

		private void Select_Ads()
		{	
			string sql;
			string subid=pub_Subid;

			// Takes a single ad of exactly 770 by 90 whose date range includes today, lowest
			// Orderid first.
			sql="Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=12 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+subid+" Order By Orderid Asc";
			DataView dv=dsmdbc.ReaderDataView(sql);
				
			lit_AdsList_770.DataSource=dv;
			lit_AdsList_770.DataBind();

			dv.Dispose();
		}

		private void Construction()
		{
			string sql;
			string subid=pub_Subid;
			
            // Column order matters here: TrainList_ItemDataBound reads Property, LocusArea and
            // LocusCity by positions 2, 3 and 4.
            sql="Select Top 14 Traid,Left(TrainName,25) As TrainName,Property,LocusArea,LocusCity,UpdateDate From [bst_Train_Account] ";
			sql+="Where Subid="+subid+" And UserLevel>0 Order By UpdateDate Desc";			
			DataView dv=dsmdbc.ReaderDataView(sql);
				
			lit_TrainList.DataSource=dv;
			lit_TrainList.DataBind();

			dv.Dispose();
		}


		protected void TrainList_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
		
			// Header, footer and separator items carry no data row, so only data items are
			// handled.
			if(e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)   
			{
				Label lbl_Property=(Label)e.Item.FindControl("lbl_Property");
				Label lbl_Locus=(Label)e.Item.FindControl("lbl_Locus");

				string property=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string locusarea=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string locuscity=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				// A NULL column reaches these lookups as an empty string, because DBNull.ToString
				// returns "".
				lbl_Property.Text=dsmpbc.Train_Property(property);
				lbl_Locus.Text=dsmsys.System_Place_Read(locusarea,locuscity,"1");
			}
		}

	}
}
