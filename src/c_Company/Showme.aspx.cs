/*
 * Shows a showcase page for the sub-site held in session: site title settings, a trade dropdown,
 * friend links, one banner ad and up to 15 promoted resumes. Page_Load calls the loaders on the
 * first request only, and Get_WebSystem runs first so a closed site ends the response before any
 * list is queried. Each list loader builds SQL with pub_Subid, binds the result to a DataList and
 * disposes the view. Person_Showme_ItemDataBound turns coded sex, degree and job columns into
 * display text for each row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using FreeTextBoxControls;

namespace DranoVio.c_Company
{
	public class Showme : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Get_WebSystem from the site settings; stays null on postbacks or when no settings
		/// reader is returned.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		/// <summary>
		/// Sub-site number copied from session on every request; every list query filters by it.
		/// </summary>
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
		protected System.Web.UI.WebControls.DataList lit_Person_Showme;
		protected System.Web.UI.WebControls.DataList lit_Room_New;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;

		Components.Publics     DLL_P  = new DranoVio.Components.Publics();
		Components.Database    DLL_DB = new DranoVio.Components.Database();
		Components.Systems     DLL_S  = new DranoVio.Components.Systems();


		/// <summary>
		/// Response.Redirect ends the request, so the else branch runs only when a Subid exists;
		/// postbacks skip the loaders.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null) {
				Response.Redirect("../Index.aspx");
			} else {
				pub_Subid=Session["Subid"].ToString();

				if (!this.Page.IsPostBack) {
					Get_WebSystem();
					Get_Trade();
					Get_Friend();
					Get_AdsList_770();
					Get_PersonShowme();
				}
			}
		}

		
		private void Get_WebSystem()
		{
			Components.Systems DLL=new Components.Systems();
			// When WebState reads "False", the closing message is written and Response.End stops
			// the request, so name and domain stay unset and no later loader runs.
			SqlDataReader DR=DLL.System_Parameter_Title(pub_Subid);
			if (DR!=null) {
				if (DR["WebState"].ToString()=="False") {
					Response.Write(DR["CloseInfo"].ToString());
					DR.Close();
					Response.End();
				}
				
				pub_WebName=DR["WebName"].ToString();
				pub_WebDomain=DR["WebDomain"].ToString();
				DR.Close();  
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

		private void Get_Friend()
		{
			string SqlStr;
		
			// Takes the first four friend links by OrderNum, with names cut to 12 characters by
			// SQL Left.
			SqlStr="Select top 4 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid="+pub_Subid+" Order By OrderNum Asc";
			DataView DV=DLL_DB.ReaderDataView(SqlStr);
			lit_Friend.DataSource=DV;
			lit_Friend.DataBind();
			DV.Dispose();
		}


		private void Get_Trade()
		{
			string SqlStr;

			SqlStr="Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader DR=DLL_DB.ReaderRows(SqlStr);
			while(DR.Read())
			{
				// Items.Add appends, so trades follow any items declared in markup; the text is
				// cnName and the value is TID.
				ddl_Trade.Items.Add(new ListItem(DR["cnName"].ToString(),DR["TID"].ToString())); 
			}
			DR.Close();
		}


		private void Get_AdsList_770()
		{
			string SqlStr;
			string sSubid=pub_Subid;
		
			// The two Datediff tests keep ads whose BeginDate is today or earlier and whose
			// EndDate is today or later; an ad ending today gives 0 and still shows.
			SqlStr="Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=5 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+sSubid+" Order By Orderid Asc";
			DataView DV=DLL_DB.ReaderDataView(SqlStr);
			lit_AdsList_770.DataSource=DV;
			lit_AdsList_770.DataBind();
			DV.Dispose();
		}


        //客户直通车
		private void Get_PersonShowme()
		{
			string SqlStr;
			string sSubid=pub_Subid;					//分站编号

			// Joins resume, account and basic rows on Perid and keeps visible Chinese resumes with
			// the showcase flag on whose ShowmeEndDate has not passed, newest ShowmeDate first, at
			// most 15.
			SqlStr="Select Top 15 r.Resid,r.Perid,r.CurrentJobType,r.CurrentJob,"+
				"b.Realname,b.Sex,b.Degree,b.ShowmeAds,b.ShowmeDate "+
				"From [bst_Person_Resume] As r "+
				"Inner Join [bst_Person_Account] As a On r.Perid=a.Perid "+
				"Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid "+
				"Where a.Subid="+sSubid+" And r.Flag=1 And r.VisitState=1 "+
				"And r.cnResume=1 And b.ShowmeFlag=1 And DateDiff(d,ShowmeEndDate,Getdate())<=0 "+
				"Order By b.ShowmeDate Desc";
			DataView DV=DLL_DB.ReaderDataView(SqlStr);
			lit_Person_Showme.DataSource=DV;
			lit_Person_Showme.DataBind();
			DV.Dispose();
		}


		protected void Person_Showme_ItemDataBound(object sender, DataListItemEventArgs e) 
		{
			// Header, footer and separator items have no data row, so only item and alternating
			// rows are filled.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Sex             = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree  = (Label)e.Item.FindControl("lbl_Degree");		//学历
				Label lbl_CurrentJob  = (Label)e.Item.FindControl("lbl_CurrentJob");    //当前职位
                
				// Positions follow the select list in Get_PersonShowme: 2 CurrentJobType, 3
				// CurrentJob, 5 Sex, 6 Degree; reordering that query shifts them.
				string sSex     = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string sDegree  = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				string sJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				// A null column converts to the same string as DBNull.Value, so the job lookup
				// below is skipped when either job column is null, and the label keeps its
				// template text.
				string sJobid   = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();  
			
				lbl_Sex.Text              = DLL_P.Person_Sex(sSex);
				lbl_Degree.Text   = DLL_S.System_Degree_Read(sDegree,"1");
                
				//当前职位
				if (sJobType!=System.DBNull.Value.ToString() && sJobid!=System.DBNull.Value.ToString())
					lbl_CurrentJob.Text=DLL_S.System_JobType_Read(sJobType,sJobid,"1");
			}
		}
	}
}
