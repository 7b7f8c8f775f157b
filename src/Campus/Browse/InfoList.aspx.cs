/*
 * Shows one account's information list on the first request, 20 rows per page. Page_Load calls
 * Read_Systems_Title first, which fills the site name and domain or ends the response when
 * WebState reads "False". It then calls Campus_Browse_InfolistInfo through Campus_Browse_Infolist,
 * which looks up the account row for the Camid query value and redirects to the error page when no
 * reader comes back. The paging method binds a PagedDataSource over the CampusDB view, sets the
 * counter labels and the navigation links, and the DataList's ItemDataBound handler numbers each
 * row across pages.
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
using DranoVio.Components;


namespace DranoVio.Campus.Browse
{
	public class InfoList : System.Web.UI.Page
	{
		public string pub_WebName;//网站名称
		public string pub_WebDomain;//网站域名
		public string pub_SchoolName;//学校名称
		public string pub_Camid;//校园Id
		protected DataList lit_InfoList;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected Label lbl_CutPage;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		Publics DranoVio_pub = new Publics();
		Database DranoVio_db = new Database();
		Systems DranoVio_sys = new Systems();
		CampusDB DranoVio_cam = new CampusDB();

		protected void Page_Load(object sender, EventArgs e)
		{
			// Postbacks skip both reads, so nothing is queried or bound again then.
			if (Page.IsPostBack == false)
			{
				Read_Systems_Title();//读取系统设置
				Campus_Browse_Infolist();//校园资讯列表
			}
		}

	private void Read_Systems_Title() {
		int ParamId=0;
		Systems objSystems=new Systems();
		// Columns are read at once with no Read() call, so System_Parameter_Title must hand back a
		// reader already on its row; a null reader leaves pub_WebName and pub_WebDomain null.
		SqlDataReader objRead=objSystems.System_Parameter_Title(ParamId.ToString());
		if(objRead!=null) {
			// When WebState reads "False", the CloseInfo text is written and Response.End stops
			// the request. The reader is closed first because End does not return to the lines
			// below.
			if (objRead["WebState"].ToString()=="False")
			{ Response.Write(objRead["CloseInfo"].ToString()); objRead.Close(); Response.End();}
			pub_WebName=objRead["WebName"].ToString();
			pub_WebDomain=objRead["WebDomain"].ToString();
			objRead.Close();
		}
	}
	#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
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

		private void Campus_Browse_Infolist() {
			string Camid="0";
			// Camid stays "0" unless the query value is present and passes IsNumeric; the result
			// is concatenated into the SQL text below.
			if(Request.Params["Camid"]!=null && DranoVio_pub.IsNumeric(Request.Params["Camid"].ToString())){
				Camid=DranoVio_pub.ReplaceString(Request.Params["Camid"].ToString());
			}
			string strSql="Select Camid,Username,SchoolName From [bst_Campus_Account] Where Camid="+Camid.ToString()+"";
			SqlDataReader dr=DranoVio_db.ReaderRow(strSql);
			// When ReaderRow gives back null, the visitor goes to the shared error page instead of
			// seeing an empty list.
			if(dr!=null) {
				pub_Camid=dr["Camid"].ToString();
				pub_SchoolName=dr["SchoolName"].ToString();
				dr.Close();
				//输出列表
				Campus_Browse_InfolistInfo(Camid);
			}else{Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");}
			
		}

	private void Campus_Browse_InfolistInfo(string Camid) {
		DataView dv=DranoVio_cam.Campus_Browse_InfoList(Camid);
		PagedDataSource pds=new PagedDataSource();
		pds.DataSource=dv;//绑定数据源
		pds.AllowPaging=true;//数据分页
		// The numbering in InfoList_ItemDataBound repeats this 20, so both must change together.
		pds.PageSize=20;//记录/页
		int PageNo;
		if (Request.Params["PageNo"]!=null)
			if (Request.Params["PageNo"].ToString()!="" && DranoVio_pub.IsNumeric(Request.Params["PageNo"].ToString()))
				PageNo=Convert.ToInt32(Request.Params["PageNo"].ToString());
			else PageNo=1;
		else PageNo=1;
		// The order of the two clamps keeps the index valid even with no rows. For an empty view
		// PageCount is 0, the first test gives 0, the second lifts it to 1, and CurrentPageIndex
		// ends at 0. With 45 rows (3 pages), a request for page 7 becomes page 3.
		if (PageNo > pds.PageCount)
			PageNo = pds.PageCount;
		if (PageNo < 1)
			PageNo = 1;
		pds.CurrentPageIndex=(PageNo-1);
		lbl_Page.Text="记录："+dv.Count.ToString()+" 条，共 "+pds.PageCount.ToString()+" 页";
		lbl_CutPage.Text="<<b>"+PageNo.ToString()+"</b>>";
		// First and Prev get a target only off the first page, and Next and Last only off the
		// last. Each URL repeats Camid so the next request reloads the same account.
		if (!pds.IsFirstPage)
		{
			hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo=1";
			hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+Convert.ToString(PageNo-1);
		}
		if (!pds.IsLastPage)
		{
			hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+Convert.ToString(PageNo+1);
			hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+pds.PageCount.ToString();
		}
		lit_InfoList.DataSource=pds;
		lit_InfoList.DataBind();
		// The view is disposed only after DataBind, which has already built the items from it.
		dv.Dispose();
	}

	//DataList 绘制行时触发的事件
	protected void InfoList_ItemDataBound(object sender, DataListItemEventArgs e)
	{
		// Header, footer and separator items carry no data row, so only data items are numbered.
		if( (e.Item.ItemType==ListItemType.Item)||(e.Item.ItemType==ListItemType.AlternatingItem) )
			{
				//序号
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
				// The page index is read back from the PagedDataSource set in
				// Campus_Browse_InfolistInfo. For example, on page 3 the fifth item (ItemIndex 4)
				// is numbered 2*20+4+1 = 45.
				int ParamPage=((PagedDataSource)lit_InfoList.DataSource).CurrentPageIndex+1;
				lbl_Orderid.Text=Convert.ToString((ParamPage-1)*20+e.Item.ItemIndex+1);
			}
	}

	}
}
