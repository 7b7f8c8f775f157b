/*
 * Shows the urgent-jobs page. On first load it reads site settings and binds one 770x90 advert,
 * then binds up to 15 current featured job postings. As each job row is bound, its place code and
 * pay code are turned into display text.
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
/// <summary>
/// 功能：个人－紧急招聘
/// </summary>
namespace DranoVio.Person
{
	public class Urgent : System.Web.UI.Page
	{
		/// <summary>
		/// Both values come from Web_Status and are public so the markup can print them.
		/// </summary>
		public string pub_WebName,pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;
		protected System.Web.UI.WebControls.DataList lit_Job_Urgent;
		Publics Pub = new Publics();
		Systems Sys = new Systems();
		Database Data = new Database();
		private void Page_Load(Object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				Web_Status();
				Page_Load_Validate();
				Job_Urgent_DataBind();
			}
		}
		private void Web_Status()
		{
			int Sign = 0;
			Systems Sys = new Systems();
			SqlDataReader dr = Sys.System_Parameter_Title(Sign.ToString());
			if (dr != null)
			{
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		///<summary>
		///	设计器支持所需的方法 - 不要使用代码编辑器修改
		///	此方法的内容。
		///</summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <Summary>
		/// 页面载入时所作的验证
		/// </Summary>
		private void Page_Load_Validate()
		{
			string Sql;
			//绑定广告
			string Sign = "0";
			// An advert is current when today falls between BeginDate and EndDate, counted in
			// whole days and inclusive at both ends; Top 1 by Orderid picks the first one.
			Sql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=3 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Sign + " Order By Orderid Asc";
			DataView dv = Data.ReaderDataView(Sql);
			lit_AdsList_770.DataSource = dv;
			lit_AdsList_770.DataBind();
			dv.Dispose();
		}
		private void Job_Urgent_DataBind()
		{
			// A job stays listed while the days since CreateDate are at most ValidityDays, so one
			// created 10 days ago with 30 valid days is included. The newest UpdateDate comes
			// first.
			string Sql = "Select Top 15 Jobid,Comid,Username,CompanyName,JobName,WorkPlace,MonthPay,AsTalk,CreateDate From [bsv_Company_Browse_JobDetail] Where JobFlag=1 And BestFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays Order By UpdateDate Desc";
			DataView dv = Data.ReaderDataView(Sql);
			lit_Job_Urgent.DataSource = dv;
			lit_Job_Urgent.DataBind();
			dv.Dispose();
		}
		protected void Job_Urgent_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows carry a DataItem; header, footer and separator items are skipped.
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
				//取值
				string WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string MonthPay = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string AsTalk = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				//工作地点
				if (WorkPlace != DBNull.Value.ToString() && WorkPlace.Length > 0)
				{
					string[] sXml, sXml1;
					sXml = WorkPlace.Split(new char[] { '|' });
					// Only the first '|' entry is shown, and it needs a '-' to give two place
					// codes.
					sXml1 = sXml[0].Split(new char[] { '-' });
					lbl_WorkPlace.Text = Sys.System_Place_Read(sXml1[0], sXml1[1], "1");
				}
				//月薪等级----从数据库读取
				if (AsTalk == "1")
				{
					lbl_MonthPay.Text = "面议";
				}
				else
				{
					// DBNull.Value.ToString() is the empty string, so an empty MonthPay leaves the
					// label unchanged.
					if (MonthPay != DBNull.Value.ToString())
					{
						lbl_MonthPay.Text = Pub.Company_MonthPay(MonthPay);
					}
				}
			}
		}
	}//Class_End
}//Namespace_End
