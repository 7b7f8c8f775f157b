/*
 * Builds the landing page of the headhunt section for the site whose Subid is in session, and
 * sends visitors without one back to the root Index.aspx. On the first request, Page_Load first
 * reads the site's title settings, which can end the response when the site is closed. It then
 * fills two drop-downs, two information lists, a contact block, the newest jobs and resumes, and
 * two ad strips. Each list comes from its own SQL query filtered on pub_Subid, and the two
 * ItemDataBound handlers turn stored codes in each bound row into display text through Systems and
 * Publics.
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

namespace DranoVio.c_Headhunt
{
	/// <summary>
	/// Index 的摘要说明。
	/// </summary>
	public class Index : System.Web.UI.Page
	{
		/// <summary>
		/// Set by get_System_Parameter_Title on the first load only, so both stay null on
		/// postbacks.
		/// </summary>
		public string pub_WebName,pub_WebDomain;
		/// <summary>
		/// Copied from session on every request; every Init query concatenates it into its Where
		/// clause, so it must be set before any of them runs.
		/// </summary>
		public string pub_Subid;

		Publics bll_Pub = new Publics();
		Systems bll_System = new Systems();
		Database bll_DB = new Database();


		protected System.Web.UI.WebControls.DataList lit_Contact;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DataList lit_Person_New;
		protected System.Web.UI.WebControls.DataList lit_Info_1045;
		protected System.Web.UI.WebControls.DataList lit_Info_1047;
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_AdsList_185;
		protected System.Web.UI.WebControls.DataList lit_AdsList_192;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request here, so nothing below runs without a Subid.
			if(Session["Subid"]==null) 
				Response.Redirect ("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// 在此处放置用户代码以初始化页面
				if(!Page.IsPostBack)
				{
					// Runs first so that a closed site ends the response before any list is
					// queried.
					get_System_Parameter_Title();

					ddl_Trade_Init();
					ddl_WorkPlace_Init();

					lit_Info_1045_Init();
					lit_Info_1047_Init();

					lit_Contact_Init();

					lit_Job_New_Init();
					lit_Person_New_Init();

					lit_AdsList_185_Init();
					lit_AdsList_192_Init();
				}
			}
		}

		#region Private Function section

		/// <summary>
		/// Fills pub_WebName and pub_WebDomain from the reader that System_Parameter_Title returns;
		/// when no reader comes back, both stay null and the page goes on.
		/// </summary>
		private void get_System_Parameter_Title()
		{
			Systems bll_System = new Systems();
			SqlDataReader dr = bll_System.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// WebState is compared as text, so only the exact string "False" closes the site;
				// the reader is closed first because Response.End stops the page and the later
				// Close would never run.
				if (dr["WebState"].ToString()=="False") 
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End ();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		/// <summary>
		/// Appends one item per trade row, with cnName as text and TID as value, in Orderid order;
		/// it runs only on the first load, so postbacks rely on the list's view state.
		/// </summary>
		private void ddl_Trade_Init()
		{
			string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader dr = bll_DB.ReaderRows(strSql);
			while(dr.Read())
			{
				ddl_Trade.Items.Add (new ListItem(dr["cnName"].ToString(),dr["TID"].ToString()));
			}
			dr.Close();
		}
		private void ddl_WorkPlace_Init()
		{
			string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader dr = bll_DB.ReaderRows(strSql);
			while(dr.Read())
			{
				ddl_WorkPlace.Items.Add (new ListItem(dr["cnPlaceName"].ToString(),dr["Pid"].ToString()));
			}
			dr.Close();
		}

		/// <summary>
		/// Binds the eight newest Flag=1 entries of TypeSubid 1045 for this site, with titles cut
		/// to 15 characters by Left; lit_Info_1047_Init is the same query with 1047.
		/// </summary>
		private void lit_Info_1045_Init()
		{
			string TypeSubid;
			TypeSubid = "1045";
			string strSql="Select Top 8 Nid,Left(Title,15) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + TypeSubid + "  And Subid=" + pub_Subid + " Order By UpdateDate Desc";

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Info_1045.DataSource = dv;
			lit_Info_1045.DataBind();
			// DataBind has already built the list items, so the view can be disposed straight
			// away.
			dv.Dispose();
		}
		private void lit_Info_1047_Init()
		{
			string TypeSubid;
			TypeSubid = "1047";
			string strSql="Select Top 8 Nid,Left(Title,15) As Title,TitleColor,UpdateDate From [bst_Information_Base] Where Flag=1 And TypeSubid=" + TypeSubid + "  And Subid=" + pub_Subid + " Order By UpdateDate Desc";

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Info_1047.DataSource = dv;
			lit_Info_1047.DataBind();
			dv.Dispose();
		}

		private void lit_Contact_Init()
		{
			string strSql="Select Phone,Fax,Email From [bst_System_Parameter] Where Subid=" + pub_Subid;

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Contact.DataSource = dv;
			lit_Contact.DataBind();
			dv.Dispose();
		}

		private void lit_Job_New_Init()
		{
			string strSql;
			// Job_New_ItemDataBound reads WorkPlace by position 3 of this select, so the column
			// order must stay as written.
			strSql = "Select Top 8 Heaid,Left(JobName,16) As JobName,Left(CompanyName,16) As CompanyName,WorkPlace,YearPay,UpdateDate From [bst_Headhunt_Job] Where Subid=" + pub_Subid + " Order By UpdateDate Desc";

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Job_New.DataSource = dv;
			lit_Job_New.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Replaces each job row's stored WorkPlace code with a place name; header, footer and
		/// separator items carry no data and are skipped.
		/// </summary>
		protected void Job_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

				string strWorkPlace;
				// A null WorkPlace turns into an empty string through ToString and leaves the
				// label blank.
				strWorkPlace = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[3].ToString();
				if(strWorkPlace.Length>0)
				{
					string[] arrWorkPlace;
					// The code is expected as two parts joined by '-': "1001-1005" gives "1001"
					// and "1005", passed trimmed to System_Place_Read with "1".
					arrWorkPlace = strWorkPlace.Split('-');
					lbl_WorkPlace.Text = bll_System.System_Place_Read(arrWorkPlace[0].Trim(),arrWorkPlace[1].Trim(),"1");
				}
			}
		}

		private void lit_Person_New_Init()
		{
			string strSql;
			// Joins the resume, account and basic tables on Perid and filters on the account's
			// Subid; the handler below reads positions 3 to 7, so Sex, Degree, WorkYears, WishJob
			// and WishWorkPlace must keep this order.
			strSql = "Select Top 8 d.Advid,a.Perid,b.RealName,b.Sex,b.Degree,d.WorkYears,d.WishJob,d.WishWorkPlace,d.UpdateDate From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where a.Subid=" + pub_Subid + " And d.Flag=1 Order By d.UpdateDate Desc";

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Person_New.DataSource = dv;
			lit_Person_New.DataBind();
			dv.Dispose();
		}

		protected void Person_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
				Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
				Label lbl_WorkYears = (Label)e.Item.FindControl("lbl_WorkYears");
				Label lbl_WishJob = (Label)e.Item.FindControl("lbl_WishJob");
				Label lbl_WishWorkPlace = (Label)e.Item.FindControl("lbl_WishWorkPlace");

				string Sex,Degree,WorkYears,WishJob,WishWorkPlace;
				Sex = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[3].ToString();
				Degree = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[4].ToString();
				WorkYears = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[5].ToString();
				WishJob = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[6].ToString();
				WishWorkPlace = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[7].ToString();

				lbl_Sex.Text = bll_Pub.Person_Sex (Sex);
				lbl_Degree.Text = bll_System.System_Degree_Read (Degree,"1");
				lbl_WorkYears.Text =bll_Pub.Public_WorkYears (WorkYears);

				// DBNull.Value.ToString() is the empty string, so this test and the Length test
				// both just skip empty values; only the first '|' entry is shown, so "1-2|3-4"
				// yields "1" and "2".
				if(WishJob!=System.DBNull.Value.ToString() && WishJob.Length>0)
				{
					string[] arr_Sub,arr;
					arr_Sub = WishJob.Split('|');
					arr = arr_Sub[0].Split('-');
					lbl_WishJob.Text = bll_System.System_JobType_Read(arr[0],arr[1],"1");
				}

				if(WishWorkPlace!=System.DBNull.Value.ToString() && WishWorkPlace.Length>0)
				{
					string[] arr_Sub,arr;
					arr_Sub = WishWorkPlace.Split('|');
					arr = arr_Sub[0].Split('-');
					lbl_WishWorkPlace.Text = bll_System.System_Place_Read(arr[0],arr[1],"1");
				}
			}
		}

		private void lit_AdsList_185_Init()
		{
			string strSql;
			// Takes up to 30 ads of 185x47 on Pageid 6; the day-based DateDiff tests keep ads
			// whose BeginDate is today or earlier and whose EndDate is today or later, so an ad
			// ending today gives 0 and still shows.
			strSql = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=6 And AdWidth=185 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+ pub_Subid + " Order By Orderid Asc";
			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_AdsList_185.DataSource = dv;
			lit_AdsList_185.DataBind();
			dv.Dispose();
		}
		private void lit_AdsList_192_Init()
		{
			string strSql;
			// Same filter as the 185 strip, but for 192x47 ads and at most 10 rows.
			strSql = "Select Top 10 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=6 And AdWidth=192 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+ pub_Subid + " Order By Orderid Asc";
			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_AdsList_192.DataSource = dv;
			lit_AdsList_192.DataBind();
			dv.Dispose();
		}
		#endregion

		#region Web Form Designer generated code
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
	}
}
