/*
 * Renders a résumé landing page, and only on the first request. It first reads the site
 * parameters, which can stop the page with a closure message. It then binds the friend links, the
 * trade and work-place dropdowns, one 770x90 ad and the 15 latest résumés. Each binder builds a
 * fixed SQL string, runs it through the shared Database helper and fills one control.
 * Person_New_ItemDataBound then turns each résumé row's coded fields into display text through
 * Publics and Systems lookups.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Headhunt
{
	/// <summary>
	/// Person 的摘要说明。
	/// </summary>
	public class Person : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Friend;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_Person_New;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;

		Publics			bsPublics		= new Publics();
		Systems			bsSystems	= new Systems();
		Database		bsDatabase		= new Database();
		/// <summary>
		/// Filled by fun_GetPageBasicParam; both stay null when the parameter reader is null.
		/// </summary>
		public	string	pub_WebName;
		public	string	pub_WebDomain;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Binding runs only on the first request; running the dropdown binders again on a
			// postback would append every item a second time.
			if (!Page.IsPostBack)
			{
				// Runs first so that a closed site ends the response before any other query is
				// made.
				fun_GetPageBasicParam();
				ltr_BindFriend();
				ddl_BindTrade();
				ddl_BindWorkPlace();
				ltr_BindAdsList_770();
				ltr_BindPersonNew();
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

		/// <summary>
		/// 获取当前页面基本参数
		/// </summary>
		/// <returns></returns>
		private void fun_GetPageBasicParam()
		{
			int RootID = 0;
			Systems bsSystem		= new Systems();
			SqlDataReader bsReader	= bsSystem.System_Parameter_Title(RootID.ToString());
			
			if ( bsReader != null )
			{
				// The flag is compared as text, so only the exact string "False" closes the site.
				// The reader is closed before Response.End because End stops the page and the
				// later Close would never run.
				if ( bsReader["WebState"].ToString() == "False" )
				{
					Response.Write(bsReader["CloseInfo"].ToString());
					bsReader.Close();
					Response.End();
				}
				this.pub_WebName	= bsReader["WebName"].ToString();
				this.pub_WebDomain	= bsReader["WebDomain"].ToString();
				bsReader.Close();
			}
		}

		/// <summary>
		/// 绑定友情链接
		/// </summary>
		/// <returns></returns>
		private void ltr_BindFriend()
		{
			string strClassID	= "0";
			// Left(LinkName,12) cuts each link name to 12 characters in SQL, and only the first
			// three matching links by OrderNum are read.
			string strSQL		= "Select top 3 Mid,Left(LinkName,12) As LinkName,WebUrl" +
				" From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0" +
				" And Subid=" + strClassID + " Order By OrderNum Asc";
			DataView dsList		= bsDatabase.ReaderDataView(strSQL);
			this.lit_Friend.DataSource = dsList;
			this.lit_Friend.DataBind();
			dsList.Dispose();
		}

		/// <summary>
		/// 绑定行业
		/// </summary>
		/// <returns></returns>
		private void ddl_BindTrade()
		{
			string strSQL = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader bsReader = bsDatabase.ReaderRows(strSQL);
			while (bsReader.Read()) 
			{
				this.ddl_Trade.Items.Add(new ListItem(bsReader["cnName"].ToString(),bsReader["TID"].ToString()));
			}
			bsReader.Close();
		}

		/// <summary>
		/// 绑定工作地区
		/// </summary>
		/// <returns></returns>
		private void ddl_BindWorkPlace()
		{
			// Lists only places with Parentid 0 and Pid above 1000, in Orderid order; the option
			// text is the name and the option value is Pid.
			string strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader bsReader = bsDatabase.ReaderRows(strSQL);
			while (bsReader.Read()) 
			{
				this.ddl_WorkPlace.Items.Add(new ListItem(bsReader["cnPlaceName"].ToString(),bsReader["Pid"].ToString()));
			}
			bsReader.Close();
		}
		
		/// <summary>
		/// 绑定广告
		/// </summary>
		/// <returns></returns>
		private void ltr_BindAdsList_770()
		{
			string strClassID	= "0";
	
			// Datediff counts whole days, so both ends are inclusive: an ad whose BeginDate and
			// EndDate are both today matches, because both differences are 0. Top 1 keeps only the
			// lowest-Orderid match.
			string strSQL		= "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile" +
				" From [bst_Other_Ads] Where Pageid=8 And AdWidth=770 And AdHeight=90" +
				" And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0" +
				" And Subid=" + strClassID + " Order By Orderid Asc";
			DataView dsList		= bsDatabase.ReaderDataView(strSQL);
			this.lit_AdsList_770.DataSource = dsList;
			this.lit_AdsList_770.DataBind();
			dsList.Dispose();
		}
		
		/// <summary>
		/// 绑定个人简历
		/// </summary>
		/// <returns></returns>
		private void ltr_BindPersonNew()
		{
			// The select-list order fixes the ItemArray positions read in Person_New_ItemDataBound
			// (Sex 3, Degree 4, WorkYears 5, WishJob 6, WishWorkPlace 7), so reordering these
			// columns breaks that handler. The inner joins drop any résumé without account and
			// basic rows.
			string strSQL	= "Select Top 15 d.Advid,a.Perid,b.RealName,b.Sex,b.Degree,d.WorkYears,d.WishJob,d.WishWorkPlace,d.UpdateDate" +
				" From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid" +
				" Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid" +
				" Where d.Flag=1 Order By d.UpdateDate Desc";
			DataView dsList	= bsDatabase.ReaderDataView(strSQL);
			this.lit_Person_New.DataSource = dsList;
			this.lit_Person_New.DataBind();
			dsList.Dispose();
		}
		
		/// <summary>
		/// 简历列表
		/// </summary>
		protected void Person_New_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items carry no data row, so only item and
			// alternating-item rows are filled.
			if ( e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item )
			{
				Label lbl_Sex			= (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree		= (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears		= (Label)e.Item.FindControl("lbl_WorkYears");
				Label lbl_WishJob		= (Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WorkPlace		= (Label)e.Item.FindControl("lbl_WorkPlace");

				string strSex			= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strDegree		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strWorkYears		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strWishJob		= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strWishWorkPlace	= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				
				lbl_Sex.Text			= bsPublics.Person_Sex(strSex);
				lbl_Degree.Text			= bsSystems.System_Degree_Read(strDegree,"1");
				lbl_WorkYears.Text		= bsPublics.Public_WorkYears(strWorkYears);

				// A null column converts to the same string as DBNull.Value.ToString(), so this
				// test skips missing values as well as empty ones. Only the first pipe-separated
				// entry is shown: "12-345|67-8|" gives "12" and "345" as the two lookup keys. Each
				// entry is expected to contain a hyphen.
				if ( strWishJob != System.DBNull.Value.ToString() && strWishJob.Length>0 )
				{
					string[] arrWishJob	= strWishJob.Split('|');
					string[] arrJobType	= arrWishJob[0].Split('-');
					lbl_WishJob.Text	= bsSystems.System_JobType_Read(arrJobType[0],arrJobType[1],"1");
				}
		
				// Uses the same format as WishJob; only the first place pair is looked up.
				if ( strWishWorkPlace != System.DBNull.Value.ToString() && strWishWorkPlace.Length > 0 )
				{
					string[] arrPlace	= strWishWorkPlace.Split('|');
					string[] arrmPlace	= arrPlace[0].Split('-');
					lbl_WorkPlace.Text	= bsSystems.System_Place_Read(arrmPlace[0],arrmPlace[1],"1");
				}
			}
		}
	}
}
