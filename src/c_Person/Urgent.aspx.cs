/*
 * Shows the urgent-jobs page for the current site. It requires Subid in the session. On first load
 * it reads the site parameters and binds one banner ad and up to 15 urgent jobs, newest update
 * first. An item handler then replaces each job's work-place and pay codes with readable labels.
 * Both queries filter on the site id, so each site lists only its own entries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Person {
	public class Urgent : System.Web.UI.Page
	{
		public string pub_WebName,pub_WebDomain,pub_Subid;
		protected DataList lit_AdsList_770;
		protected DataList lit_Job_Urgent;
		private Publics bll = new Publics();
		private Systems bll_sys = new Systems();
		private Database dal = new Database();
		void Page_Load(Object sender, EventArgs e)
		{
			// Without Subid there is no site to show, so the visitor is sent to the home page.
			if (Session["Subid"]==null) {
				Response.Redirect("../Index.aspx");
			}
			else {
				pub_Subid = Session["Subid"].ToString();
				if (!(this.Page.IsPostBack)) {
					Read_Parameter();
					Read_AdsList();
					Read_Urgent_Job();
				}
			}
		}
		//读取系统参数
		void Read_Parameter()
		{
			SqlDataReader dr=bll_sys.System_Parameter_Title(pub_Subid);
			if ((dr!=null))
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				//网站名称
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
			}
		}
		private void Read_AdsList() {
			string sql;
			string pub_Subid = this.pub_Subid;
			//--顶部通栏广告 770*90
			sql="Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=3 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+pub_Subid+" Order By Orderid Asc";
			DataView dv = new DataView();
			dv = dal.ReaderDataView(sql);
			lit_AdsList_770.DataSource = dv;
			lit_AdsList_770.DataBind();
			dv.Dispose();
		}
		//--读取急招职位
		private void Read_Urgent_Job()
		{
			string sql;
			string pub_Subid = this.pub_Subid;
			//--急招职位
			sql="Select Top 15 Jobid,Comid,Username,CompanyName,JobName,WorkPlace,MonthPay,AsTalk,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And BestFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And Subid="+pub_Subid+" Order By UpdateDate Desc";
			DataView dv = new DataView();
			dv = dal.ReaderDataView(sql);
			lit_Job_Urgent.DataSource = dv;
			lit_Job_Urgent.DataBind();
			dv.Dispose();
		}
		//--当绑定数据后，进行进一步处理
		//--对职位信息前台数据进行处理
		protected void Job_Urgent_ItemDataBound(Object sender,DataListItemEventArgs e) {
			// Header, footer and separator items have no data row, so only item and
			// alternating-item rows are processed.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) {
				Label lbl_WorkPlace = (Label) e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay = (Label) e.Item.FindControl("lbl_MonthPay");
				// ItemArray positions 5, 6 and 7 are WorkPlace, MonthPay and AsTalk, by their
				// place in the Select list of Read_Urgent_Job; changing that column order breaks
				// these reads.
				string pub_WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_MonthPay = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_AsTalk = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				//--工作地点
				if (pub_WorkPlace!=System.DBNull.Value.ToString() && pub_WorkPlace.Length>0) {
					string[] AWorkPlaceC = pub_WorkPlace.Split('|');
					// Only the first place in the '|' list is shown, split on '-' into the two
					// codes that System_Place_Read takes.
					string[] sa = AWorkPlaceC[0].Split('-');
					lbl_WorkPlace.Text = bll_sys.System_Place_Read(sa[0],sa[1],"1");
				}
				//月工资
				if (pub_AsTalk=="1") lbl_MonthPay.Text = "面议";
				else if (pub_MonthPay!=System.DBNull.Value.ToString()) lbl_MonthPay.Text = bll.Company_MonthPay(pub_MonthPay);
			}
		}	
		override protected void OnInit(EventArgs e)
		{
			//
			//CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
	}
}
