/*
 * Public page that lists newly joined schools, 20 per page, next to a short friend-link list. The
 * first GET loads the site parameters, ending the response if the site is closed, then binds the
 * links and the school list. Paging uses a PageNo query value. The First, Prev, Next and Last
 * links and the go-to-page button all reload the page with a new PageNo instead of using postback
 * state. For each school row, School_New_ItemDataBound fills the property and location labels.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

using DranoVio.Components;

namespace DranoVio.Campus
{
	public class School_List : System.Web.UI.Page
	{
		/// <summary>
		/// These are set only on the first GET and are null on postbacks.
		/// </summary>
		public string pub_WebName;				//网站名称
		public string pub_WebDomain;		//网站路径

		private Publics dsoPublic=new Publics();
		private Database dsoDatabase=new Database();
		private Systems dsoSystem=new Systems();
		private CampusDB dsoCampus=new CampusDB();

		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DataList lit_School_New;
		protected System.Web.UI.WebControls.Label lbl_PageNo;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				Page_InitControl();
				Page_InitFriend();
				Page_Initrecord();
			}
		}

		private void Page_InitControl()
		{
			int Parentid=0;
		
			//读取单位标题
			Systems dsoSystem= new Systems();
			SqlDataReader myReader=dsoSystem.System_Parameter_Title(Parentid.ToString());
			if (myReader!=null)
			{
				// As on the other campus pages, only the exact text "False" closes the site, and
				// Response.End stops the page after CloseInfo is written.
				if(myReader["WebState"].ToString()=="False" )
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
				pub_WebName=myReader["WebName"].ToString();
				pub_WebDomain=myReader["WebDomain"].ToString();

				myReader.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//初始化友情链接
		private void Page_InitFriend()
		{
			string strQuery;
			string strClassid="0";
			// Takes at most five links and cuts each name to 12 characters with SQL Left.
			// strClassid is "0" on every call.
			strQuery="Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + strClassid + " Order By OrderNum Asc";
			System.Data.DataView dsoQuery=dsoDatabase.ReaderDataView(strQuery);
			lit_Friend.DataSource=dsoQuery;
			lit_Friend.DataBind();
			dsoQuery.Dispose();
		}	

		//初始化最新加入院校列表
		private void Page_Initrecord()
		{
			// Campus_Account_New is called with level "0", and its rows are wrapped in a
			// PagedDataSource so that only one page is bound.
			string strLevelid="0";
			System.Data.DataView dsoQuery=dsoCampus.Campus_Account_New(strLevelid);
			System.Web.UI.WebControls.PagedDataSource dsoDataSet=new System.Web.UI.WebControls.PagedDataSource();
			dsoDataSet.DataSource=dsoQuery;
			dsoDataSet.AllowPaging=true;
			dsoDataSet.PageSize=20;
			int intPageNo=1;		//当前页码
			if(Request.Params["PageNo"]!=null)
			{
				string strPageNo=dsoPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// PageCount depends only on the row count and PageSize, so it can be read before
				// CurrentPageIndex is set. A PageNo that is not numeric or lies outside 1 to
				// PageCount falls back to page 1. For example, 45 rows give 3 pages, so PageNo=4
				// or "abc" shows page 1.
				if(dsoPublic.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo)>=1 && Convert.ToInt32(strPageNo)<=dsoDataSet.PageCount)
					intPageNo=Convert.ToInt32(strPageNo);
			}
			// CurrentPageIndex is zero-based while PageNo starts at 1.
			dsoDataSet.CurrentPageIndex=intPageNo-1;
			//显示当前页码
			this.lbl_PageNo.Text="共<font color=#ff0000>" + dsoQuery.Count.ToString() + "</font>条 分<font color=#ff0000>" + dsoDataSet.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + intPageNo.ToString() + "</font>页";
			// The box shows the current page so the go-to button starts from it.
			txt_PageNo.Text=intPageNo.ToString();
			//上下页跳转设置
			if(!dsoDataSet.IsFirstPage)
			{
				// Each link is a plain URL on this page carrying the target PageNo. On the first
				// page, First and Prev get no URL and are greyed out instead.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(intPageNo-1);
			}
			else
			{
				this.hyl_First.ForeColor=System.Drawing.Color.Gray;
				this.hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			// On the last page, Next and Last get no URL and are greyed out.
			if(!dsoDataSet.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath + "?PageNo=" + dsoDataSet.PageCount.ToString();
			}
			else
			{
				this.hyl_Next.ForeColor=System.Drawing.Color.Gray;
				this.hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			
			lit_School_New.DataSource=dsoDataSet;
			lit_School_New.DataBind();
			dsoQuery.Dispose();
		}

		/// <summary>
		/// Fills each school row's labels from its DataRowView. Header and footer items are
		/// skipped.
		/// </summary>
		protected void School_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label cmlbl_Locus=(Label)(e.Item.FindControl("lbl_Locus"));
				Label cmlbl_Property=(Label)(e.Item.FindControl("lbl_Property"));

				// Columns are read by position, so the column order from Campus_Account_New
				// matters. Column 3 feeds Campus_Property, and columns 4 and 5 are the area and
				// city.
				string cmlLocus=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string pLocusArea=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string pLocusCity=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

				cmlbl_Property.Text=dsoPublic.Campus_Property(cmlLocus);
				// A null area or city skips the location lookup and leaves the label as the
				// template set it.
				if(pLocusArea!=System.DBNull.Value.ToString() && pLocusCity!=System.DBNull.Value.ToString())
					cmlbl_Locus.Text=dsoSystem.System_Place_Read(pLocusArea,pLocusCity,"1");
			}
		}

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string Pageid=dsoPublic.ReplaceString(txt_PageNo.Text.ToString());
			// The typed text is put into the URL unchecked. The reloaded request applies
			// Page_Initrecord's range check, so an invalid entry shows page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Pageid.ToString());
		}
	}
}
