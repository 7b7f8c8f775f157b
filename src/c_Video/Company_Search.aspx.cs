/*
 * Shows the same paged video company list as the plain list page, filtered by the PublishDate and
 * Key query values and passed to Video_Company_Search. Page_Load requires a session Subid, then on
 * the first load reads site parameters, binds the friend links and binds one page of results.
 * Every paging link and the go-to-page redirect repeat PublishDate and Key next to PageNo, so the
 * filter stays in place as the user moves between pages. Video_Company_ItemDataBound fills the
 * trade and place labels on each row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;


namespace DranoVio.c_Video
{
	/// <summary>
	/// 视频单位搜索
	/// </summary>
	public class Company_Search : System.Web.UI.Page
	{

		/// <summary>
		/// Filled by Page_Load and System_Parameter; public, so the page markup can read them.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;
        protected System.Web.UI.WebControls.DataList lit_Friend;
        protected System.Web.UI.WebControls.DataList lit_Video_Company;
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
    
		Publics xPublic=new Publics();
		Database xDatabase=new Database();
		Systems xSystem=new Systems();
		VideoDB xVideo=new VideoDB();
    
		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing Subid means no site is chosen; Redirect ends the request here.
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					System_Parameter();
					FriendLink_List();
					Video_Company_List();
				}
			}
		}
		//取得参数
		void System_Parameter()
		{
			Systems xSystem=new Systems();
			System.Data.SqlClient.SqlDataReader dr;
			// If WebState reads "False", the close notice is written and Response.End stops the
			// request before any list is bound.
			dr=xSystem.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				if (dr["WebState"].ToString()=="False")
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
        //友情链接
        void FriendLink_List()
        {
            string strSql;
            string tempSubid = pub_Subid;
            // At most four links with Flag=1, Classid=0 and Style=0 for this site, ordered by
            // OrderNum.
            strSql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] "
                + " Where Flag=1 And Classid=0 And Style=0 And Subid=" + tempSubid + " Order By OrderNum Asc";
            System.Data.DataView dv = xDatabase.ReaderDataView(strSql);
            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }
		void Video_Company_List()
		{
			string tempSubid=pub_Subid;
			// Filter defaults: PublishDate "0" and an empty Key. PublishDate is taken only when
			// numeric, and Key only after passing through ReplaceString.
			string pub_PublishDate="0";
			string pub_Key="";
			if (Request.Params["PublishDate"]!=null)
			{
				if (xPublic.IsNumeric(Request.Params["PublishDate"].ToString()))
                    pub_PublishDate = xPublic.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null) pub_Key=xPublic.ReplaceString(Request.Params["Key"].ToString());
			System.Data.DataView dv=xVideo.Video_Company_Search(pub_PublishDate,pub_Key,tempSubid);
			System.Web.UI.WebControls.PagedDataSource pds=new System.Web.UI.WebControls.PagedDataSource ();
			pds.DataSource=dv;
			pds.AllowPaging=true;
			pds.PageSize=20;
			int currentPage=1;
			// A missing, non-numeric or out-of-range PageNo falls back to page 1; with 45 matches
			// and 20 per page, PageNo=4 shows page 1.
			if (Request.Params["PageNo"]!=null)
			{
				string tempPage=xPublic.ReplaceString(Request.Params["PageNo"].ToString());
				if (xPublic.IsNumeric(tempPage)) //数值型
				{
					if (Convert.ToInt32(tempPage)>=1 && Convert.ToInt32(tempPage)<=pds.PageCount)
						currentPage=Convert.ToInt32(tempPage);
				}
			}
			// The index is zero-based, so page 2 becomes index 1.
			pds.CurrentPageIndex = currentPage-1;
			lbl_PageNo.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页"+" | 当前第<font color=#ff0000>"+currentPage.ToString()+"</font>页";
			this.txt_PageNo.Text=currentPage.ToString();
			if (!pds.IsFirstPage)
			{
				// Key is URL-encoded so spaces or ampersands in it do not break the query string.
				// PublishDate is written as-is, since it was only accepted when numeric or left as
				// "0".
				this.hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+pub_PublishDate+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo=1";
				this.hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+pub_PublishDate+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+Convert.ToString(currentPage-1);
			}
			else
			{
				// On the first page, First and Prev keep no URL and are only greyed.
				this.hyl_First.ForeColor=System.Drawing.Color.Gray;
				this.hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if (!pds.IsLastPage)
			{
				this.hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+pub_PublishDate+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+Convert.ToString(currentPage+1);
				this.hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?PublishDate="+pub_PublishDate+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+pds.PageCount.ToString();

			}
			else
			{
				// Likewise on the last page; with a single page of results, all four links end up
				// grey.
				this.hyl_Next.ForeColor=System.Drawing.Color.Gray;
				this.hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			this.lit_Video_Company.DataSource=pds;
            this.lit_Video_Company.DataBind();
			// The view is disposed only after DataBind has read the rows.
			dv.Dispose();
		}
		/// <summary>
		/// Only item rows carry a DataItem. Columns are read by position (2 trade id, 3 T_ProID, 4
		/// T_CityID), so Video_Company_Search must return them in that order.
		/// </summary>
		protected void Video_Company_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label TradeNew_Label = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_TradeNew");
				System.Web.UI.WebControls.Label YearNew_Label = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LocusNew");
				string TradeID=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string T_ProID=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string T_CityID=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				TradeNew_Label.Text =xSystem.System_Trade_Read(TradeID,"1");
				// The place label is set only when neither id converts to the same text as
				// DBNull.Value.
				if (T_ProID!=System.DBNull.Value.ToString() && T_CityID!=System.DBNull.Value.ToString())
				{
					YearNew_Label.Text = xSystem.System_Place_Read(T_ProID,T_CityID,"1");
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The filter is rebuilt from Request.Params with the same checks as
			// Video_Company_List. Without it, the redirect would fall back to the defaults and
			// lose the search.
			string pub_PublishDate="0",pub_Key="";
			string intPageNo=xPublic.ReplaceString(this.txt_PageNo.Text.ToString());
			if (Request.Params["PublishDate"]!=null)
			{
				if (xPublic.IsNumeric(Request.Params["PublishDate"].ToString()))
					pub_PublishDate=xPublic.ReplaceString(Request.Params["PublishDate"].ToString());
			}
			if (Request.Params["Key"]!=null) pub_Key=xPublic.ReplaceString(Request.Params["Key"].ToString());
			// The typed page number is checked on the next GET, where an invalid value shows page
			// 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PublishDate="+pub_PublishDate+"&Key="+Server.UrlEncode(pub_Key)+"&PageNo="+intPageNo.ToString());	
		}

	}
}
