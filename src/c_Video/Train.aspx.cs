/*
 * Builds a video showcase page for the site in Session["Subid"]: up to six featured company
 * videos, up to ten recent ones and up to four friend links. Page_Load sets pub_Subid first
 * because every query filters on it. On the first request Get_Webinfo can end the response for a
 * closed site before any list is bound. Both video lists query bst_Company_Account and keep only
 * rows whose video window is current, and each list has its own ItemDataBound handler that turns
 * trade and place codes into text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;


namespace DranoVio.c_Video
{
	public class Company : System.Web.UI.Page
	{
		public string pub_WebName,pub_Subid,pub_WebDomain;

		protected DataList    lit_Friend;
		protected DataList    lit_Video_Company;
		protected DataList    lit_Video_CompanyNew;

		Publics       mypub  = new Publics();
		Database      mydb   = new Database();
		Systems       mysys  = new Systems();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//验证是否已被客户初始化
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid     = Session["Subid"].ToString();
			if(!Page.IsPostBack)
			{
				Get_Webinfo();
				Bind_Friend();
				Bind_Video();
				Bind_VideoNew();
			}
		}

		//刷新静态页面Web网站基本信息参数
		private void Get_Webinfo()
		{
			Systems mysys      = new Systems();
			SqlDataReader reader;
			reader             = mysys.System_Parameter_Title(pub_Subid);
			if(reader != null)
			{
				// A closed site receives only its CloseInfo text, and Response.End stops the
				// request before any list is bound.
				if(reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName    = reader["WebName"].ToString();	
				pub_WebDomain  = reader["WebDomain"].ToString();
				reader.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//友情链接
		protected void Bind_Friend()
		{
			// Uses the same friend-link filter as the training search page but takes only 4 rows,
			// in ascending OrderNum.
			string strsql,a1;
			a1     = pub_Subid;
			//友情联盟
			strsql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] "+
				"Where Flag=1 And Classid=0 And Style=0 And Subid="+a1+" Order By OrderNum Asc";
			DataView dvf  = mydb.ReaderDataView(strsql);
			lit_Friend.DataSource = dvf;
			lit_Friend.DataBind();
			dvf.Dispose();
		} 

		//绑定培训视频
		protected void Bind_Video()
		{
			string strsql,a1;
			a1     = pub_Subid;
			// Featured videos need VideoFlag 2, a non-empty VideoPhotoUrl, a VideoState other than
			// 3 and a UserLevel above 0. The window check keeps rows where 0 to VideoDays whole
			// days have passed since VideoDate, so a VideoDate 5 days ago with VideoDays 3 is
			// dropped. At most 6 rows are returned, newest UpdateDate first.
			strsql = "Select Top 6 Comid,Left(CompanyName,11) As CompanyName,Trade,LocusArea,LocusCity,"+
					 "VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate "+
					 "From [bst_Company_Account] Where UserLevel>0 And Subid="+a1+" And VideoFlag=2 "+
					 "And VideoPhotoUrl<>'' And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 "+
					 "And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By UpdateDate Desc";
			DataView dv = mydb.ReaderDataView(strsql);
			lit_Video_Company.DataSource=dv;
			lit_Video_Company.DataBind();
			dv.Dispose();
		}

		//数据库绑定
		protected void Video_Company_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //绑定所属行业和工作位置
                Label lblTrade = (Label)e.Item.FindControl("lbl_Trade");
                Label lblLocus = (Label)e.Item.FindControl("lbl_Locus");

                //取出行数据
                string dr_Trade = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                // Positions 2, 3 and 4 match Trade, LocusArea and LocusCity in Bind_Video's column
                // list, after Comid at 0 and CompanyName at 1, so that SELECT order must stay in
                // step with these reads.
                string dr_LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string dr_LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();


                //编译数据
                lblTrade.Text = mysys.System_Trade_Read(dr_Trade, "1");
                // Trade text is cut to its first 8 characters for the featured block, and the
                // location gets the same limit below.
                if (lblTrade.Text.Length > 8) { lblTrade.Text = lblTrade.Text.Substring(0, 8).ToString(); }

                // DBNull.Value.ToString() is the text a null cell produces, so the place lookup
                // runs only when both area and city hold values. Otherwise lblLocus keeps its
                // markup text.
                if (dr_LocusArea != System.DBNull.Value.ToString() && dr_LocusCity != System.DBNull.Value.ToString())
                {
                    lblLocus.Text = mysys.System_Place_Read(dr_LocusArea, dr_LocusCity, "1");
                    if (lblLocus.Text.Length > 8) { lblLocus.Text = lblLocus.Text.Substring(0, 8).ToString(); }
                }
            }
		}

		//最新视频
		private void Bind_VideoNew()
		{
			string strsql,a1;
			a1     = pub_Subid;
			// The recent list accepts any non-zero VideoFlag with no photo requirement and keeps
			// 18 characters of each name. It returns up to 10 rows, newest VideoDate first.
			strsql = "Select Top 10 Comid,Left(CompanyName,18) As CompanyName,Trade,LocusArea,LocusCity,"+
					"VideoUrl,VideoPhotoUrl,VideoDate,UpdateDate "+
					"From [bst_Company_Account] Where UserLevel>0 And Subid="+a1+" And VideoFlag<>0 "+
					"And VideoState<>3 And DateDiff(d,VideoDate,Getdate())>=0 "+
					"And DateDiff(d,VideoDate,Getdate())<=VideoDays Order By VideoDate Desc";
			DataView dv = mydb.ReaderDataView(strsql);
			lit_Video_CompanyNew.DataSource=dv;
			lit_Video_CompanyNew.DataBind();
			dv.Dispose();
		}

		//数据库绑定
		protected void Video_CompanyNew_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //绑定所属行业和工作位置
                Label lblTrade = (Label)e.Item.FindControl("lbl_TradeNew");
                Label lblLocus = (Label)e.Item.FindControl("lbl_LocusNew");

                //取出行数据
                string dr_Trade = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string dr_LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string dr_LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                //编译数据
                lblTrade.Text = mysys.System_Trade_Read(dr_Trade, "1");
                // Uses the same null check as the featured list, but neither the trade nor the
                // place text is shortened here.
                if (dr_LocusArea != System.DBNull.Value.ToString() && dr_LocusCity != System.DBNull.Value.ToString())
                    { lblLocus.Text = mysys.System_Place_Read(dr_LocusArea, dr_LocusCity, "1"); }
            }
		}
	}
}
