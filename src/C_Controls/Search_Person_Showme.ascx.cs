/*
 * Shows up to 20 pinned resumes for the sub-site whose Subid is held in session. Person_ShowmeInit
 * builds a SQL query that joins resume, account and basic person tables, runs it through
 * Database.ReaderDataView and binds the result to the DataList. Person_Showme_ItemDataBound then
 * replaces each row's job codes with a job name of at most 10 characters, looked up through
 * Systems.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.C_Controls
{
	/// <summary>
	/// Right 的摘要说明。
	/// </summary>
	public class Search_Person_Showme : UserControl
	{
		protected DataList lit_Person_Showme;

		#region 定义类
		Database dataObj=new Database();
		Systems sysObj=new Systems();
		#endregion

		#region 页面初始加载
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
				Person_ShowmeInit();
		}
		#endregion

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

		#region 读取置顶简历
		private void Person_ShowmeInit()
		{
			// With no Subid in session the visitor is redirected, and Response.Redirect ends the
			// response, so no query runs.
			if (Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				string subid=Session["Subid"].ToString();
				long subidValue;
				// If the session value is not a valid long, TryParse leaves subidValue at 0, so
				// the query filters on Subid 0.
				long.TryParse(subid, out subidValue);

				string sqltext;
				// The column order here fixes the ItemArray indexes used in ItemDataBound: index 2
				// is CurrentJobType and index 3 is CurrentJob.
				sqltext="Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate ";
				sqltext+="From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid ";
				sqltext+="Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid ";
				sqltext+="Where a.Subid="+subidValue+" ";
				sqltext+="And r.Flag=1 And r.VisitState=1 ";
				sqltext+="And r.cnResume=1 ";
				sqltext+="And b.ShowmeFlag=1 ";
				// DateDiff in days from ShowmeEndDate to today must be zero or negative, so a
				// listing whose end date is today still shows.
				sqltext+="And DateDiff(d,ShowmeEndDate,Getdate())<=0 ";
				// Newest ShowmeDate comes first, which decides which 20 rows Top 20 keeps.
				sqltext+="Order By b.ShowmeDate Desc";

				DataView showmedv=dataObj.ReaderDataView(sqltext);
				lit_Person_Showme.DataSource=showmedv;
				lit_Person_Showme.DataBind();
				showmedv.Dispose();
			}
		}
		#endregion

		#region 列表绑定时动态显示数据
		protected void Person_Showme_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			// Only data rows are formatted, because header, footer and separator items have no
			// DataItem.
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_CurrentJobName=(Label)e.Item.FindControl("lbl_CurrentJobName");
				string currentjobtype=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string currentjob=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// The lookup runs only when both job fields hold a value, because DBNull and empty
				// values compare equal here.
				if (currentjobtype!=DBNull.Value.ToString() && currentjob!=DBNull.Value.ToString())
				{
					lbl_CurrentJobName.Text=sysObj.System_JobType_Read(currentjobtype,currentjob,"1");
					// Long names are cut to their first 10 characters, so a 14-character name
					// loses its last 4.
					if (lbl_CurrentJobName.Text.Length>10)
						lbl_CurrentJobName.Text=lbl_CurrentJobName.Text.Substring(0,10);
				}
			}
		}
		#endregion
	}
}
