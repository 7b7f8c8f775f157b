/*
 * Lists the downloadable items of one training organisation, twenty per page, with first,
 * previous, next and last links. A Subid must be in the session, and on the first GET
 * parameter_Par loads site settings and stops the response if the site is closed. BuildContent
 * checks that the Traid names an existing organisation, and then it binds the page picked by the
 * PageNo query value to lit_DownloadList. DownloadList_ItemDataBound numbers each row across
 * pages.
 */
namespace DranoVio.c_Train.Browse
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		DownloadList 的摘要说明。
	/// </summary>
	public class DownloadList : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		/// <summary>
		/// Taken from the database row, not from the query string, so the markup gets the id that
		/// the query actually found.
		/// </summary>
		public string pub_Traid;
		protected System.Web.UI.WebControls.DataList lit_DownloadList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		DranoVio.Components.Publics bjpub=new DranoVio.Components.Publics();
		DranoVio.Components.Database bjdata=new DranoVio.Components.Database();
		DranoVio.Components.Systems bjsys=new DranoVio.Components.Systems();
		DranoVio.Components.TrainDB bjtra=new DranoVio.Components.TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//参数检测
			if(Session["Subid"]==null)
				Response.Redirect("../../Index.aspx");
			else 
			{
				pub_Subid=Session["Subid"].ToString();
				
				// 在此处放置用户代码以初始化页面
				if (! Page.IsPostBack)
				{
					// parameter_Par runs first so that a closed site ends the response before the
					// list is queried.
					parameter_Par();
					BuildContent();
				}
			}
		}

		///<summary>
		///查看人才系统参数
		///</summary>
		private void parameter_Par()
		{
			DranoVio.Components.Systems bjsys=new DranoVio.Components.Systems();
			SqlDataReader dr=bjsys.System_Parameter_Title(pub_Subid);

			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End, because End aborts the request and
					// the lines below never run.
					Response.Write(dr["CloseInfo"].ToString());dr.Close();Response.End();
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
		
		///<summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		///</summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		///<summary>
		///查看课件列表
		///</summary>
		private void BuildContent()
		{
			// Stays "0" when Traid is missing or fails bjpub.IsNumeric.
			string traid="0";

			// 在此处放置用户代码以初始化页面
			// 参数检测
			if(Request.Params["Traid"]!=null && bjpub.IsNumeric(Request.Params["Traid"].ToString()))
				traid=bjpub.ReplaceString(Request.Params["Traid"].ToString());

			string sqlTrain="Select Traid,Username,TrainName "
				+"From [bst_Train_Account] "
				+"Where Traid="+traid.ToString();
			// A null reader means the organisation does not exist, and the else branch redirects
			// to the error page.
			SqlDataReader dr=bjdata.ReaderRow(sqlTrain);
			// 如果找到符合条件的记录
			if(dr!=null)
			{
				pub_Traid=dr["Traid"].ToString();
				pub_TrainName=dr["TrainName"].ToString();
				dr.Close();

				///<summary>
				///查看课件列表
				///</summary>
				DataView dv = bjtra.Train_Browse_DownloadList(traid);

				//调用分页方法
				PagedDataSource pds = new PagedDataSource();
				pds.DataSource = dv;
				pds.AllowPaging = true;
				// The row numbering in DownloadList_ItemDataBound also assumes 20 rows per page,
				// so both values must change together.
				pds.PageSize = 20;

				//以上分页方法的属性CurrentPageIndex来设定当前的页码。
				int CurPage;
				// A missing, empty or non-numeric PageNo counts as page 1.
				if (Request.Params["PageNo"]!=null)
					CurPage = (Request.Params["PageNo"].ToString()!="" && bjpub.IsNumeric(Request.Params["PageNo"].ToString()))?System.Convert.ToInt32(Request.Params["PageNo"].ToString()):1;
				else
					CurPage=1;
				// The upper clamp runs first and the lower one second, so CurPage is at least 1
				// even when PageCount is below 1; for example, PageNo=7 with 45 rows gives
				// PageCount 3, so page 3 is shown.
				if (CurPage>pds.PageCount) CurPage=pds.PageCount;
				if (CurPage<1) CurPage=1;
				// PagedDataSource numbers pages from 0, while PageNo counts from 1.
				pds.CurrentPageIndex = CurPage-1;

				//页数信息
				lbl_Page.Text="课件："+dv.Count.ToString()+" 条，共 "+pds.PageCount.ToString()+" 页";
				lbl_CutPage.Text="<<b>"+CurPage.ToString()+"</b>>";
				//设置具体的连接地址
				if(!pds.IsFirstPage)
				{
					// The links carry Traid again so the next request finds the same organisation;
					// on the first page these two links get no URL, and on the last page the two
					// below get none.
					hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+traid.ToString()+"&PageNo=1";
					hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+traid.ToString()+"&PageNo="+System.Convert.ToString(CurPage-1);
				}
				if(!pds.IsLastPage)
				{
					hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+traid.ToString()+"&PageNo="+System.Convert.ToString(CurPage+1);
					hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+traid.ToString()+"&PageNo="+pds.PageCount.ToString();
				}

				//信息列表
				lit_DownloadList.DataSource=pds;
				lit_DownloadList.DataBind();
				dv.Dispose();
			}

			// 如果未找到符合条件的记录，则提示参数无效页面
			else
			{
				Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../");
			}
		}

		///<summary>
		///对课件列表数据进行格式化
		///</summary>
		protected void DownloadList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");

				int CurPage=1;
				if (Request.Params["PageNo"]!=null && bjpub.IsNumeric(Request.Params["PageNo"].ToString()))
					CurPage=System.Convert.ToInt32(Request.Params["PageNo"].ToString());
				// Gives a running number across pages: on page 3, the item with index 4 shows
				// (3-1)*20+4+1 = 45. PageNo is read again here, without the clamping that
				// BuildContent applies.
				lbl_Orderid.Text=System.Convert.ToString((CurPage-1)*20+e.Item.ItemIndex+1);
			}
		}

	}
}
