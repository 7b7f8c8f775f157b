/*
 * Shows one page of campus account search results for the session's Subid, plus up to five friend
 * links. Page_Load sends visitors with no Subid in session back to the index. On a first load it
 * runs WebInit, which can stop the response when the site is closed, and then binds the links and
 * the results. The search criteria and the page number travel only in the query string. Each pager
 * link and the go-to-page button rebuild the same URL, so every page change is a fresh GET that
 * runs through the same first-load path.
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
using FreeTextBoxControls;
using DranoVio.Components;

namespace DranoVio.c_Campus
{
	/// <summary>
	/// 搜索资源
	/// </summary>
	public class School_Search : System.Web.UI.Page
	{
		/// <summary>
		/// WebInit fills these from the site parameter row. They are public so the page markup can
		/// read them. pub_Subid is copied from session on every request before anything else uses
		/// it.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_School_New;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		private Publics           bll_Publics   = new Publics();
		private Database          bll_Database  = new Database();
		private Systems           bll_Systems   = new Systems();
		private CampusDB          bll_CampusDB  = new CampusDB();


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		/// <summary>
		/// A postback binds nothing new here, because btn_GoPage_Click answers it with a redirect
		/// to a GET URL.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request, so no later step runs with a null Subid.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();

				if(!Page.IsPostBack) 
				{
					WebInit();

					// This calls the parameterless overload, not the event handler; it binds both
					// lists.
					Page_Load();
				}
			}
		}

		private void WebInit()
		{
			Systems    bll_Systems = new Systems();
			SqlDataReader  dr;

			// Fields are read right away with no Read call, so System_Parameter_Title must return
			// a reader already positioned on its row.
			dr=bll_Systems.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				//网站是否正常运行
				if(dr["WebState"].ToString()=="False")
				{
					// A closed site gets only its closing message. The reader is closed before
					// Response.End because End stops the request and the Close further down would
					// never run.
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}

				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();

				dr.Close();
			}
		}

		private void Page_Load()
		{
			//获取友情链接
			Page_Load_FriendLink();

			//读取数据信息
			Page_Load_Read();
		}


		/// <summary>
		/// 读取友情链接
		/// </summary>
		private void Page_Load_FriendLink()
		{ 
			string   TmpSubid   = pub_Subid;
			string   TMpSqlStr  = "";

			// Returns at most five links ordered by OrderNum, with names cut to 12 characters by
			// SQL Left.
			TMpSqlStr="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+TmpSubid+" Order By OrderNum Asc";

			DataView dr=bll_Database.ReaderDataView(TMpSqlStr);
			
			this.lit_Friend.DataSource=dr;
			this.lit_Friend.DataBind();
			dr.Dispose();

		}

		
		/// <summary>
		/// 读取学校搜索结果
		/// </summary>
		private void Page_Load_Read()
		{ 
			//有关属性
			string   TmpSubid       =   pub_Subid;
			string   TmpProperty    =   "0";
			string   TmpKey         =   "";
			
			// Property falls back to "0" unless the query value passes IsNumeric, and Key defaults
			// to empty, so a bare URL searches with those defaults.
			if(Request.Params["Property"]!=null && bll_Publics.IsNumeric(Request.Params["Property"].ToString())==true)
			{
				TmpProperty=bll_Publics.ReplaceString(Request.Params["Property"].ToString());
			}
			
			if(Request.Params["Key"]!=null)
			{
				TmpKey=bll_Publics.ReplaceString(Request.Params["Key"].ToString());
			}
			

			//数据绑定
			DataView dr = bll_CampusDB.Campus_Account_Search(TmpProperty,TmpKey,TmpSubid);

			//进行分页控制
			PagedDataSource tmpPaged=new PagedDataSource();
			tmpPaged.DataSource=dr;
			tmpPaged.AllowPaging=true;
			// Twenty rows per page, and PageCount follows from the row count: for example, 45 rows
			// give 3 pages.
			tmpPaged.PageSize=20;
			
			int CurrentPage=1;
			
			string  TmpPageNo;
			
			if(Request.Params["PageNo"]!=null)
			{
				TmpPageNo=bll_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is non-numeric or outside 1..PageCount leaves page 1; for example,
				// PageNo=5 with 3 pages shows page 1. The && short-circuits, so Convert.ToInt32
				// runs only after IsNumeric passes.
				if(bll_Publics.IsNumeric(TmpPageNo)==true && Convert.ToInt32(TmpPageNo)>=1 && Convert.ToInt32(TmpPageNo)<=tmpPaged.PageCount)
				{
					CurrentPage=Convert.ToInt32(TmpPageNo);
				}
			}
			
			// PagedDataSource numbers pages from zero, so page 1 is index 0.
			tmpPaged.CurrentPageIndex=CurrentPage-1;
			
			lbl_PageNo.Text="共<font color=#ff0000>"+dr.Count+"</font>条 分<font color=#ff0000>"+tmpPaged.PageCount+"</font>页 | 当前第<font color=#ff0000>"+CurrentPage+"</font>页";
			txt_PageNo.Text=CurrentPage.ToString();
			
			// On the first page, First and Prev get no URL and are grayed out, and the same
			// happens to Next and Last on the last page. Each link repeats Property and the
			// URL-encoded Key so the search survives the page change.
			if(tmpPaged.IsFirstPage==false)
			{
				this.hyl_First.NavigateUrl=Request.CurrentExecutionFilePath+"?Property="+TmpProperty+"&Key="+Server.UrlEncode(TmpKey)+"&PageNo=1";
				this.hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath+"?Property="+TmpProperty+"&Key="+Server.UrlEncode(TmpKey)+"&PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			
			if(tmpPaged.IsLastPage==false)
			{
				this.hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath+"?Property="+TmpProperty+"&Key="+Server.UrlEncode(TmpKey)+"&PageNo="+Convert.ToString(CurrentPage+1);
				this.hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath+"?Property="+TmpProperty+"&Key="+Server.UrlEncode(TmpKey)+"&PageNo="+tmpPaged.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			
			this.lit_School_New.DataSource=tmpPaged;
			this.lit_School_New.DataBind();
			dr.Dispose();
		}


		protected void School_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label   lbl_Locus                 =   (Label)e.Item.FindControl("lbl_Locus");
				Label   lbl_Property              =   (Label)e.Item.FindControl("lbl_Property");

				// Columns are read by position (the fourth, fifth and sixth of each search row),
				// so the column order returned by Campus_Account_Search must stay fixed.
				string  TmpProperty               =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string  TmpProvince               =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string  TmpCity                   =   ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

				lbl_Property.Text                 =   bll_Publics.Campus_Property(TmpProperty);

				// The place text is looked up only when both province and city are non-null;
				// otherwise lbl_Locus keeps whatever the markup gave it.
				if(TmpProvince!=System.DBNull.Value.ToString() && TmpCity!=System.DBNull.Value.ToString())
				{
					lbl_Locus.Text                  =   bll_Systems.System_Place_Read(TmpProvince,TmpCity,"1");
				}
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			//有关信息参数
			string TmpProperty    =   "0";
			string TmpKey         =   "";
			string TmpPageNo;

			if(Request.Params["Property"]!=null && bll_Publics.IsNumeric(Request.Params["Property"].ToString())==true)
			{
				TmpProperty=bll_Publics.ReplaceString(Request.Params["Property"].ToString());
			}
			
			if(Request.Params["Key"]!=null)
			{
				TmpKey=bll_Publics.ReplaceString(Request.Params["Key"].ToString());
			}

			// The typed page number is passed on unchecked; the redirected request falls back to
			// page 1 when it is invalid.
			TmpPageNo=bll_Publics.ReplaceString(this.txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Property="+TmpProperty+"&Key="+Server.UrlEncode(TmpKey)+"&PageNo="+TmpPageNo.ToString());
		}
	}
}
