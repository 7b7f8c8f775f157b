/*
 * Shows one school's job-fair records as a numbered list of twenty per page. On a first,
 * non-postback load with a Subid in session, Sub_InitPage may end the response when the front end
 * is switched off. Auth_CompanyAccount then looks up the school from the Camid query value and, if
 * it is found, calls Bind_DataList. Bind_DataList pages by the PageNo query value, and
 * InfoList_ItemDataBound numbers rows from the same page index and page size of 20.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Campus.Browse
{
	/// <summary>
	///	   招聘会页面
	/// </summary>
	public class InfoList : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_SchoolName;
		public string pub_Camid;
		public string pub_Subid;
		protected System.Web.UI.WebControls.DataList lit_InfoList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected Components.Publics BLL = new DranoVio.Components.Publics();
		protected Components.Database DBO = new DranoVio.Components.Database();
        protected Components.Systems BLL_Sys = new DranoVio.Components.Systems();
		protected Components.CampusDB DAL = new DranoVio.Components.CampusDB();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Without a Subid in session the visitor is sent to the home page, and
			// Response.Redirect ends the request, so nothing below runs.
			if(Session["Subid"]==null)
				Response.Redirect("../../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					Sub_InitPage();
					Auth_CompanyAccount();
				}
			}
		}
		private void Sub_InitPage()
		{
			// This local BLL is a Systems instance and hides the Publics field of the same name
			// inside this method.
			Components.Systems BLL=new Components.Systems();
			SqlDataReader Reader=BLL.System_Parameter_Title(pub_Subid);
			if(Reader!=null)
			{
				//判断系统参数-前台访问开关
				if(Reader["WebState"].ToString()=="False")
				{
					Response.Write(Reader["CloseInfo"].ToString());
					Reader.Close();
					// Response.End stops the request, so a closed site shows only CloseInfo and
					// never reaches the field assignments below.
					Response.End();
				}
				pub_WebName=Reader["WebName"].ToString();
				pub_WebDomain=Reader["WebDomain"].ToString();
				Reader.Close();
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

		private void Auth_CompanyAccount()
		{
			//取得学校Id
			string Camid="0";
			// Camid stays "0" unless the query value is present and passes IsNumeric, so a missing
			// or non-numeric value looks up school 0.
			if(Request.Params["Camid"]!=null && BLL.IsNumeric(Request.Params["Camid"].ToString()))
				Camid = BLL.ReplaceString(Request.Params["Camid"].ToString());
			string Sqlchar = "Select Camid,Username,SchoolName From [bst_Campus_Account] Where Camid="+Camid.ToString();
			SqlDataReader Reader=DBO.ReaderRow(Sqlchar);
			// When ReaderRow gives null, the visitor goes to the error page with code 6001
			// instead.
			if(Reader!=null)
			{
                pub_Camid = Reader["Camid"].ToString();
				pub_SchoolName=Reader["SchoolName"].ToString();
				Reader.Close();
				//载入列表
				Bind_DataList(Camid);
			}
			else
				Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../");
		}

		private void Bind_DataList(string Camid)
		{
			//取得数据源
			DataView DV=DAL.Campus_Browse_InfoList(Camid);
			//参数设置
			PagedDataSource PDS=new PagedDataSource();
			PDS.DataSource=DV;
			PDS.AllowPaging=true;
			PDS.PageSize=20;
			int Curpage;
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString()!="" && BLL.IsNumeric(Request.Params["PageNo"].ToString()))
					Curpage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					Curpage=1;
			else
				Curpage=1;
			// The clamp to PageCount comes first, then the clamp to 1. With 45 rows there are 3
			// pages, so PageNo=7 becomes 3 and PageNo=0 becomes 1. If PageCount is 0, the first
			// check gives 0 and the second raises it to 1.
			if (Curpage > PDS.PageCount)
				Curpage = PDS.PageCount;
			if (Curpage < 1)
				Curpage = 1;
			PDS.CurrentPageIndex=Curpage-1;
			//页码控制
			lbl_Page.Text="记录："+DV.Count.ToString()+" 条，共 "+PDS.PageCount.ToString()+" 页";
			lbl_CutPage.Text="<<b>"+Curpage.ToString()+"</b>>";
			// Links are set only where a move is possible, and each carries Camid so the next
			// request finds the same school. On the first page, First and Prev keep their existing
			// NavigateUrl, and so do Next and Last on the last page.
			if(!PDS.IsFirstPage) 
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+Convert.ToString(Curpage-1);
			}
			if(!PDS.IsLastPage) 
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+Convert.ToString(Curpage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Camid="+Camid.ToString()+"&PageNo="+PDS.PageCount.ToString();
			}
			//绑定控件
			lit_InfoList.DataSource=PDS;
			lit_InfoList.DataBind();
			DV.Dispose();
		}

		protected void InfoList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label Lbl_OrderId=(Label)e.Item.FindControl("lbl_Orderid");
				int Curpage=((PagedDataSource)lit_InfoList.DataSource).CurrentPageIndex+1;

				// Numbering continues across pages using the page size of 20 set in Bind_DataList,
				// so on page 3 the item with ItemIndex 4 shows 45.
				Lbl_OrderId.Text=Convert.ToString((Curpage-1)*20+e.Item.ItemIndex+1);
			}
		}
	}
}
