/*
 * Lists the newest headhunt jobs for the session's site, and redirects to the root Index.aspx when
 * no Subid is in session. On the first load it reads the site's title settings, which end the
 * response when the site is closed. It then fills the trade and place drop-downs, one 770x90 ad
 * and up to 15 jobs, each query filtered by pub_Subid. Job_New_ItemDataBound turns each job's
 * WorkPlace code into a place name.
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
	/// Job 的摘要说明。
	/// </summary>
	public class Job : System.Web.UI.Page
	{
		public string pub_WebName,pub_WebDomain;
		public string pub_Subid;

		Publics bll_Pub = new Publics();
		Systems bll_System = new Systems();
		Database bll_DB = new Database();

		protected System.Web.UI.WebControls.DropDownList ddl_Trade;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DataList lit_AdsList_770;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null) 
				Response.Redirect ("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// 在此处放置用户代码以初始化页面
				if(!Page.IsPostBack)
				{
					// Called first so a closed site stops before any list query runs.
					get_System_Parameter_Title();

					ddl_Trade_Init();
					ddl_WorkPlace_Init();

					lit_AdsList_770_Init();

					lit_Job_New_Init();
				}
			}
		}

		#region Private Function section

		private void get_System_Parameter_Title()
		{
			Systems bll_System = new Systems();
			SqlDataReader dr = bll_System.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				// Only the text "False" closes the site; the reader is closed before Response.End
				// because End stops the page.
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
		
		private void lit_AdsList_770_Init()
		{
			string strSql;
			// Top 1 keeps only the first ad by Orderid among the live 770x90 ads on Pageid 7,
			// meaning BeginDate is not after the current day and EndDate is not before it.
			strSql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=7 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid="+ pub_Subid + " Order By Orderid Asc";
			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_AdsList_770.DataSource = dv;
			lit_AdsList_770.DataBind();
			dv.Dispose();
		}

		private void lit_Job_New_Init()
		{
			string strSql;
			// Same select as the Index page but with 15 rows; the handler reads WorkPlace at
			// position 3, so the column order must stay.
			strSql = "Select Top 15 Heaid,Left(JobName,16) As JobName,Left(CompanyName,16) As CompanyName,WorkPlace,YearPay,UpdateDate From [bst_Headhunt_Job] Where Subid=" + pub_Subid + " Order By UpdateDate Desc";

			DataView dv = bll_DB.ReaderDataView(strSql);
			lit_Job_New.DataSource = dv;
			lit_Job_New.DataBind();
			dv.Dispose();
		}

		protected void Job_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

				string strWorkPlace;
				strWorkPlace = ((System.Data.DataRowView )e.Item.DataItem).Row.ItemArray[3].ToString();
				// An empty or null WorkPlace stays blank; otherwise a code like "1001-1005" splits
				// into two trimmed parts for System_Place_Read.
				if(strWorkPlace.Length>0)
				{
					string[] arrWorkPlace;
					arrWorkPlace = strWorkPlace.Split('-');
					lbl_WorkPlace.Text = bll_System.System_Place_Read(arrWorkPlace[0].Trim(),arrWorkPlace[1].Trim(),"1");
				}
			}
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
