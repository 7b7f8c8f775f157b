/*
 * Lists the teachers of one account picked by the Traid query value, twenty to a page. Page_Load
 * requires a Subid in session and, on the first request only, runs the closed-site check and then
 * Initialize_Basic. Initialize_Basic confirms the account in bst_Train_Account or redirects with
 * code 6001. Initialize_Data pages the teacher view, clamps PageNo and builds the pager, and
 * TeacherList_ItemDataBound numbers each row from the page index held by the bound
 * PagedDataSource.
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
using DranoVio.Components;

namespace DranoVio.c_Train.Browse
{
	public class TeacherList : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		public string pub_Traid;
		protected System.Web.UI.WebControls.DataList lit_TeacherList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;

		Publics apub_cls=new Publics();
		Database adata_cls=new Database();
		Systems asys_cls=new Systems();
		TrainDB alesson_cls=new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) Response.Redirect("../../Index.aspx");
			else
			{
				pub_Subid=Session["Subid"].ToString();
				// Nothing is loaded or rebound on a postback.
				if (!Page.IsPostBack)
				{
					Initialize_Web();
					Initialize_Basic();
				}
			}
		}
		private void Initialize_Web()
		{
			Systems asys_cls=new Systems();
			SqlDataReader adr=asys_cls.System_Parameter_Title(pub_Subid);
			if (adr!=null)
			{
				// Only "False" closes the site, and Response.End prevents the reads below from
				// running.
				if (adr["WebState"].ToString()=="False")
				{
					Response.Write(adr["CloseInfo"].ToString());
					adr.Close();
					Response.End();
				}
				pub_WebName=adr["WebName"].ToString();
				pub_WebDomain=adr["WebDomain"].ToString();
				adr.Close();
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

		#region 页面设计函数
		void Initialize_Basic()
		{
			string pubTraid="0";
			// Traid stays "0" when it is missing or IsNumeric rejects it. Both the account query
			// and the pager links use this value.
			if ((Request.Params["Traid"]!=null)&&(apub_cls.IsNumeric(Request.Params["Traid"].ToString()))) pubTraid=apub_cls.ReplaceString(Request.Params["Traid"].ToString());

			string fsql="Select Traid,Username,TrainName From [bst_Train_Account] Where Traid="+pubTraid.ToString();
			SqlDataReader fdr=adata_cls.ReaderRow(fsql);
			if (fdr!=null)
			{
				pub_Traid=fdr["Traid"].ToString();
				pub_TrainName=fdr["TrainName"].ToString();
				fdr.Close();
				Initialize_Data(pubTraid);
			}
			else Response.Redirect("../../c_Public/Error.aspx?Param=6001&Prevurl=../../");
		}
		#endregion
		
		#region 数据处理函数
		void Initialize_Data(string pubTraid)
		{
			//显示内容
			DataView dv_Pro=alesson_cls.Train_Browse_TeacherList(pubTraid);
			PagedDataSource dv_Opt=new PagedDataSource();
			dv_Opt.DataSource=dv_Pro;
			dv_Opt.AllowPaging=true;
			dv_Opt.PageSize=20;
			int pubPageNo;
			// Absent, empty or non-numeric PageNo means page 1. A numeric string beyond int range
			// makes Convert.ToInt32 throw.
			if (Request.Params["PageNo"]!=null)
			{
				if (Request.Params["PageNo"].ToString()!="" && apub_cls.IsNumeric(Request.Params["PageNo"].ToString()))
					pubPageNo=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else pubPageNo=1;
			}
			else pubPageNo=1;
			// Clamping to PageCount first and to 1 second keeps a PageCount of 0 at page 1. For
			// example, 45 teachers give 3 pages, so PageNo=7 shows page 3.
			if (pubPageNo > dv_Opt.PageCount)
				pubPageNo = dv_Opt.PageCount;
			if (pubPageNo < 1)
				pubPageNo = 1;
			dv_Opt.CurrentPageIndex=pubPageNo-1;
			lbl_Page.Text="讲师："+dv_Pro.Count.ToString()+" 位，共 "+dv_Opt.PageCount.ToString() + " 页";
			lbl_CutPage.Text="<<b>"+pubPageNo.ToString()+"</b>>";
			// Links are set only where a previous or next page exists. On a single page none of
			// the four gets a URL.
			if (!dv_Opt.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+pubTraid.ToString()+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+pubTraid.ToString()+"&PageNo="+Convert.ToString(pubPageNo-1);
			}
			if (!dv_Opt.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+pubTraid.ToString()+"&PageNo="+Convert.ToString(pubPageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Traid="+pubTraid.ToString()+"&PageNo="+dv_Opt.PageCount.ToString();
			}
	
			lit_TeacherList.DataSource=dv_Opt;
			lit_TeacherList.DataBind();
			// The view is disposed only after DataBind has read it.
			dv_Pro.Dispose();
		}
		#endregion

		#region 页面函数
		protected void TeacherList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item||e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");

				//分页数据
				int pubPageNo=((PagedDataSource)lit_TeacherList.DataSource).CurrentPageIndex+1;
				// The 20 must stay equal to PageSize.
				lbl_Orderid.Text=Convert.ToString((pubPageNo-1)*20+e.Item.ItemIndex+1);
			}
		}
		#endregion
	}
}
