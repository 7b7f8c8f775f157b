/*
 * Renders a page of the newest showcased résumés on first load. Get_Parameter reads the site
 * settings and can end the response early. After that, one fixed SQL query per control fills the
 * trade drop-down, up to four friend links, one 770-by-90 ad and up to fifteen résumés. The bind
 * methods share only the Database, Publics and Systems helper fields. Sex, degree and job text for
 * each résumé row are filled in by Person_Showme_ItemDataBound while lit_Person_Showme binds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	public class Showme : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Get_Parameter from the settings reader; it stays null when that reader is null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Room_New;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;

		#region  公共函数     
		Publics ConfigPublic = new Publics();
		Database ConfigData = new Database();
		Systems ConfigSystem = new Systems();
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 如果是第一次打开该页面
			if (!Page.IsPostBack)
			{
				// Get_Parameter runs first because it can end the response for a closed site
				// before any other query runs. Binding only on first load keeps ddl_Trade items
				// restored from view state from being appended a second time on a postback.
				Get_Parameter();
				Ddl_Trade_Bind();
				Friend_Bind();
				Ads_Bind_770();
				Person_Showme_Bind();
			}
		}

		#region 获取配置
		public void Get_Parameter()
		{
			int intRadom=0;
			Systems Syssystem=new Systems();
			SqlDataReader dr=Syssystem.System_Parameter_Title(intRadom.ToString());

			if(dr!=null)
			{
				// A WebState text of "False" means the site is closed. The closing message is
				// written and the reader closed before Response.End, which stops the page, so the
				// assignments below never run in that case.
				if(dr["WebState"].ToString()=="False")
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
		#endregion
		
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
		#region 好友链接
		/// <summary>
		/// Loads at most four links in OrderNum order, with each name cut to its first 12
		/// characters by Left; the fixed Classid "0" is appended as the Subid filter.
		/// </summary>
		private void Friend_Bind()
		{
			string Classid = "0";
			string strSql = "Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Classid + " Order By OrderNum Asc";
			DataView myDataSet = ConfigData.ReaderDataView(strSql); 
			lit_Friend.DataSource = myDataSet;
			lit_Friend.DataBind();
			myDataSet.Dispose();
		}
		#endregion

		#region 行业下拉框
		/// <summary>
		/// Appends one item per trade row, with cnName as text and TID as value in Orderid order,
		/// after any items the list already holds; the reader is closed once all rows are read.
		/// </summary>
		private void Ddl_Trade_Bind()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader sqlRead = ConfigData.ReaderRows(strSql);
			while(sqlRead.Read()) ddl_Trade.Items.Add(new ListItem(sqlRead["cnName"].ToString(),sqlRead["TID"].ToString())); 
			sqlRead.Close();
		}
		#endregion

		#region 770*90
		private void Ads_Bind_770()
		{
			string Subid = "0";
			// Picks the first 770-by-90 ad whose date span covers today. For an ad that began two
			// days ago and ends in three days, Datediff gives 2 (>=0) and -3 (<=0), so it
			// qualifies.
			string strSql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=5 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " Order By Orderid Asc";
			DataView myDataSet = ConfigData.ReaderDataView(strSql);
			lit_AdsList_770.DataSource = myDataSet;
			lit_AdsList_770.DataBind();
			myDataSet.Dispose();
		}
		#endregion

		#region 最新展示简历
		private void Person_Showme_Bind()
		{
			// Returns the 15 most recent showcased résumés whose ShowmeEndDate is today or later.
			// The inner join to bst_Person_Account drops résumés with no account row, and the
			// select order fixes the ItemArray indexes used in Person_Showme_ItemDataBound.
			string strSql = "Select Top 15 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,b.Realname,b.Sex,b.Degree,b.ShowmeAds,b.ShowmeDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=1 And r.VisitState=1 And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 Order By b.ShowmeDate Desc";
			DataView myDataSet = ConfigData.ReaderDataView(strSql); 
			lit_Person_Showme.DataSource = myDataSet;
			lit_Person_Showme.DataBind();
			myDataSet.Dispose();
		}

		protected void Person_Showme_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only normal and alternating
			// items are filled.
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_CurrentJob = (Label)e.Item.FindControl("lbl_CurrentJob");

				// Indexes 5, 6, 2 and 3 are Sex, Degree, CurrentJobType and CurrentJob in the
				// select list above; reordering that query shifts which value lands in each
				// variable.
				String Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				String Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				String CurrentJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				String CurrentJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

				lbl_Sex.Text = ConfigPublic.Person_Sex(Sex);
				lbl_Degree.Text = ConfigSystem.System_Degree_Read(Degree,"1");
				// DBNull.Value.ToString() yields the same text as an empty field, so a missing job
				// type or job skips the lookup and lbl_CurrentJob is left unset.
				if(CurrentJobType!=System.DBNull.Value.ToString() && CurrentJob!=System.DBNull.Value.ToString())
					lbl_CurrentJob.Text = ConfigSystem.System_JobType_Read(CurrentJobType,CurrentJob,"1");
			}
		}
		#endregion
	}
}
