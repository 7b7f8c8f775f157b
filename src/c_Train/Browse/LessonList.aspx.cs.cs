/*
 * Lists the rows for one account picked by the Traid query value, twenty to a page. Page_Load
 * requires a Subid in session and, on the first request, runs Initialize_Web and then
 * Initialize_Basic. Initialize_Basic looks the account up in bst_Train_Account and redirects to
 * the error page with code 6001 when there is no row. Initialize_Data pages the view by the PageNo
 * query value and fills the pager label and links. LessonList_ItemDataBound numbers each row and
 * formats its property and place.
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
	public class LessonList : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		public string pub_TrainName;
		/// <summary>
		/// This comes from the account row, while the pager links use the query value pubTraid
		/// instead.
		/// </summary>
		public string pub_Traid;
		protected System.Web.UI.WebControls.DataList lit_TrainDetail;
		protected System.Web.UI.WebControls.DataList lit_LessonList;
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
				// Only "False" closes the site, and Response.End stops the page before the reads
				// below.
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
			DataView dv_Pro=alesson_cls.Train_Browse_LessonList(pubTraid);
			PagedDataSource dv_Opt=new PagedDataSource();
			dv_Opt.DataSource=dv_Pro;
			dv_Opt.AllowPaging=true;
			dv_Opt.PageSize=20;
			int pubPageNo;
			// PageNo falls back to 1 when it is absent, empty or rejected by IsNumeric. A numeric
			// string outside the int range makes Convert.ToInt32 throw.
			if (Request.Params["PageNo"]!=null)
			{
				if (Request.Params["PageNo"].ToString()!="" && apub_cls.IsNumeric(Request.Params["PageNo"].ToString()))
					pubPageNo=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else pubPageNo=1;
			}
			else pubPageNo=1;
			// The clamp to PageCount runs before the clamp to 1, so a PageCount of 0 still ends at
			// page 1. For example, 45 rows give 3 pages: PageNo=9 shows page 3 and PageNo=0 shows
			// page 1.
			if (pubPageNo>dv_Opt.PageCount) pubPageNo=dv_Opt.PageCount;
			if (pubPageNo<1) pubPageNo=1;
			dv_Opt.CurrentPageIndex=pubPageNo-1;
			lbl_Page.Text="课程："+dv_Pro.Count.ToString()+" 条，共 "+dv_Opt.PageCount.ToString() + " 页";
			// Page 3 renders as "<<b>3</b>>", which shows as a bold 3 between literal angle
			// brackets.
			lbl_CutPage.Text="<<b>"+pubPageNo.ToString()+"</b>>";
			// First/Prev get a URL only off the first page and Next/Last only off the last, so a
			// one-page list sets none of the four here.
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
	
			lit_LessonList.DataSource=dv_Opt;
			lit_LessonList.DataBind();
			// DataBind has already read the view through the PagedDataSource, so disposing it
			// afterwards does not change the output.
			dv_Pro.Dispose();
		}
		#endregion

		#region 页面函数
		protected void LessonList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item||e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				Label lbl_Orderid=(Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_LessonProperty=(Label)e.Item.FindControl("lbl_LessonProperty");
				Label lbl_LessonLocusPlace=(Label)e.Item.FindControl("lbl_LessonLocusPlace");

				// Index 4 is the property and 5 the place, by position in the
				// Train_Browse_LessonList view.
				string tproperty=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string tplace=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string[] temp;
				int pubPageNo=1;
				//分页数据
				if (Request.Params["PageNo"]!=null && apub_cls.IsNumeric(Request.Params["PageNo"].ToString()))
					pubPageNo=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else pubPageNo=1;
				// The 20 must equal PageSize. For example, on page 3 the third item (ItemIndex 2)
				// is numbered 40+2+1=43.
				lbl_Orderid.Text=Convert.ToString((pubPageNo-1)*20+e.Item.ItemIndex+1);
				lbl_LessonProperty.Text =apub_cls.Train_Property(tproperty);
				// An empty place is skipped. Any other value needs a '-' so that temp[1] exists.
				if ((tplace!=DBNull.Value.ToString())&&(tplace!=""))
				{	temp=tplace.Split('-');
					lbl_LessonLocusPlace.Text =asys_cls.System_Place_Read(temp[0],temp[1],"1");
				}
			}

		}
		#endregion
	}
}
