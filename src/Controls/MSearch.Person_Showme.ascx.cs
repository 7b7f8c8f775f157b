/*
 * Lists up to 20 people whose showcase is active. BindList runs one fixed SQL query through
 * Database.ReaderDataView, and Person_Showme_ItemDataBound turns each row's job type and job codes
 * into a name of at most 10 characters with Systems.System_JobType_Read.
 */
using System;
using System.Data;
using DranoVio.Components;

namespace DranoVio.Controls
{
	/// <summary>
	///	Search_Person_Showme 的摘要说明。
	/// </summary>
	public class Search_Person_Showme:System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		Database data = new Database();
		Systems sys = new Systems();
		public Search_Person_Showme()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				BindList();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 列表页面控制

		/// <summary>
		/// Rows qualify only when all four flags equal 1 and DateDiff(d, ShowmeEndDate, Getdate())
		/// &lt;= 0, which means the showcase end date is today or later. The newest ShowmeDate
		/// comes first.
		/// </summary>
		void BindList()
		{
			//初始化操作
			//实例化对象及操作
            string selectcmd="Select Top 20 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.ShowmeAds,b.ShowmeDate From " + 
                "[bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join " + 
                "[bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And " + 
                "DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
            System.Data.DataView eventDV=data.ReaderDataView(selectcmd);

            //执行操作
            lit_Person_Showme.DataSource = eventDV;
            lit_Person_Showme.DataBind();
            eventDV.Dispose();
		}
		protected void Person_Showme_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e)
		{
		

				if(e.Item.ItemType==System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType==System.Web.UI.WebControls.ListItemType.AlternatingItem)
				{
					System.Web.UI.WebControls.Label lbl_CurrentJobName = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_CurrentJobName");

					// Indexes 2 and 3 follow the SELECT list, CurrentJobType then CurrentJob, so
					// reordering the columns breaks this.
					string currentjobtype=((DataRowView) e.Item.DataItem).Row.ItemArray[2].ToString();
					string currentjob=((DataRowView) e.Item.DataItem).Row.ItemArray[3].ToString();
					
					// DBNull.Value.ToString() is "", so this requires both codes to be non-empty;
					// otherwise the label keeps its template text.
					if(currentjobtype!=System.DBNull.Value.ToString() && currentjob!=System.DBNull.Value.ToString())
					{
						// The name is cut to its first 10 characters. A 14-character name keeps
						// characters 0 to 9, and a name of 10 or fewer is left as is.
						lbl_CurrentJobName.Text=sys.System_JobType_Read(currentjobtype,currentjob,"1");

						//处理字符串的大小
						if(lbl_CurrentJobName.Text.Length>10)
							lbl_CurrentJobName.Text=lbl_CurrentJobName.Text.Substring(0,10);
					}
				
				}

		}
		#endregion
	}
}
