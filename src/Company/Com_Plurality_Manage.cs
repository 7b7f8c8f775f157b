/*
 * Lists a logged-in company's plurality job records, returned by
 * PluralityDB.Company_Plurality_List, in a DataList with 20 rows per page. The page number comes
 * from the PageNo request parameter and is clamped to the valid range. Row formatting happens in
 * JobList_ItemDataBound. Deletes and refreshes, per row or by checkbox selection, all go through
 * PluralityDB, keyed by the session's Comid and comUsername plus each row's DataKeys value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Company
{
	/// <summary>
	/// Com_Plurality_Manage 的摘要说明。
	/// </summary>
	public class Com_Plurality_Manage : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Refresh;
		protected System.Web.UI.WebControls.Button btn_Publish;
		protected System.Web.UI.WebControls.Button btn_Open;
		protected System.Web.UI.WebControls.Button btn_Close;
		protected System.Web.UI.WebControls.DataList lit_JobList;

		Publics pub = new DranoVio.Components.Publics();
		Database dt = new DranoVio.Components.Database();
		/// <summary>
		/// Data access for the job list and for the per-row delete and refresh calls.
		/// </summary>
		PluralityDB Pdb=new DranoVio.Components.PluralityDB();

		#region 自动生成代码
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置页面生成代码。
			if (!Page.IsPostBack)
			{
				LoginForward();
				get_website_reg();
				PluralityLoad();	
				// The browser shows a confirm dialog first, and cancelling it returns false, so no
				// postback is sent.
				btn_Delete.Attributes.Add("onclick","return confirm('职位删除后将无法恢复，确认删除？')");
			}
		}
		private void LoginForward()
		{
			//检查是否有登录
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		private void get_website_reg()
		{
			int pub_Webid;
			pub_Webid=0;
			Systems sys= new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr=sys.System_Parameter_Title(pub_Webid.ToString()); 
			if (dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}
		#region 企业多点列表模块
			/// <summary>
			/// Builds the paged view of the company's records and sets the count label, the
			/// current-page marker and the navigation links.
			/// </summary>
			private void PluralityLoad()
			{
				//检查是否有登录
				if (Session["Comid"]==null || Session["comUsername"]==null )
				{
					Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
				}
				String comid= Session["Comid"].ToString();
				String comUser = Session["comUsername"].ToString();

				DataView source=Pdb.Company_Plurality_List(comid,comUser);
				PagedDataSource pg = new PagedDataSource();
				pg.DataSource = source;
				pg.AllowPaging=true;

				pg.PageSize = 20;
				int curpage;
				if (Request.Params["PageNo"]!=null)
				{
					// An empty or non-numeric PageNo falls back to page 1.
					if (Request.Params["PageNo"].ToString()!="" && pub.IsNumeric(Request.Params["PageNo"].ToString())==true)
					{
						curpage=Convert.ToInt32(Request.Params["PageNo"].ToString());
					}
					else
					{
						curpage=1;
					}
				}
				else
				{
					curpage=1;
				}
				// Clamps to the valid range: with 45 rows PageCount is 3, so PageNo=5 becomes 3.
				// With no rows PageCount is 0, so the value drops to 0 and then rises back to 1.
				if (curpage>pg.PageCount)
					curpage=pg.PageCount;
				if (curpage<1)
					curpage=1;
				// PagedDataSource counts pages from zero, so page 3 is index 2.
				pg.CurrentPageIndex=curpage - 1;
				lbl_Page.Text="职位："+source.Count+" 条，共 "+pg.PageCount+ " 页";
				// Renders the page number in bold between literal angle brackets, as <3>.
				lbl_CutPage.Text="<<b>"+curpage.ToString()+"</b>>";
				// Links are set only away from the first or last page, so on page 1 First and Prev
				// keep no target.
				if (!pg.IsFirstPage) 
				{
					hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
					hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(curpage-1);
				}
				if (!pg.IsLastPage) 
				{
					hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(curpage+1);
					hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pg.PageCount.ToString();
				}
				lit_JobList.DataSource=pg;
				lit_JobList.DataBind();
				// The view is disposed once it is bound, since the DataList has already copied the
				// rows it needs.
				source.Dispose();
			}
			/// <summary>
			/// Formats each data row; header, footer and separator items are skipped by the type
			/// check.
			/// </summary>
			protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
			{
				if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem) 
				{
					Label tmpLabel=(Label)e.Item.FindControl("lbl_JobFlag");
					Label tmpLabel1=(Label)e.Item.FindControl("lbl_EndDate");

					LinkButton del=(LinkButton) e.Item.FindControl("lbn_Delete");
					del.Attributes.Add("onclick","return confirm('确认删除选择的记录！')");
					string exigenceFlag;
					string Closing,releasedate;
					// Columns are read by position from the underlying row: 4 is the validity in
					// days, 6 is the flag passed to Company_JobFlag and 7 is the release date.
					String tmpStr = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
					exigenceFlag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
					releasedate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
					tmpLabel.Text=pub.Company_JobFlag(exigenceFlag);
					// A validity of "0" shows the long-term label; otherwise the end date is the
					// release date plus that many days, so 30 gives the date a month on.
					if (tmpStr=="0")
					{
						tmpLabel1.Text="<font color=#777777>(长期有效)</font>";
					}
					else
					{
						tmpLabel1.Text=Convert.ToDateTime(releasedate).AddDays(System.Convert.ToInt32(tmpStr)).ToShortDateString();
					}
				}
			}
			/// <summary>
			/// Handles row buttons; the row's key comes from DataKeys at the clicked item's index,
			/// and only the "Delete" command changes data.
			/// </summary>
			protected void JobList_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
			{
				//检查是否有登录
				if (Session["Comid"]==null || Session["comUsername"]==null )
				{
					Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
				}
				String comid= Session["Comid"].ToString();
				String comUser = Session["comUsername"].ToString();

				int pluid=Convert.ToInt32(lit_JobList.DataKeys[e.Item.ItemIndex].ToString());
				switch (e.CommandName.ToString())
				{
					case "Delete":
						Pdb.Company_Plurality_Delete(comid,comUser,pluid);
						break;
				}
				// Rebinding reads PageNo from the request again, so the list stays on the same
				// page after a row delete.
				PluralityLoad();	
			}

			/// <summary>
			/// DataKeys[i] and Items[i] refer to the same row, so each checked box deletes its own
			/// record.
			/// </summary>
			protected void btn_Delete_Click(object sender, System.EventArgs e)
			{
				//检查是否有登录
				if (Session["Comid"]==null || Session["comUsername"]==null )
				{
					Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
				}
				String comid= Session["Comid"].ToString();
				String comUser = Session["comUsername"].ToString();

				int pluid;
				CheckBox chk_List;	
				for( int i=0;i<lit_JobList.Items.Count;i++)
				{
					pluid= Convert.ToInt32(lit_JobList.DataKeys[i]); 
					chk_List=(CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");
					if (chk_List.Checked)
					{
						Pdb.Company_Plurality_Delete(comid,comUser,pluid);
					}
				}
				// Redirecting to the bare path drops PageNo, so the list reopens at page 1.
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}

			/// <summary>
			/// Same checkbox loop as the delete button, but each checked record goes to
			/// Company_Plurality_Refresh instead.
			/// </summary>
			protected void btn_Refresh_Click(object sender, System.EventArgs e)
			{
				//检查是否有登录
				if (Session["Comid"]==null || Session["comUsername"]==null )
				{
					Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
				}
				String comid= Session["Comid"].ToString();
				String comUser = Session["comUsername"].ToString();

				int pluid;
				CheckBox chk_List;
				for( int i=0;i<lit_JobList.Items.Count;i++)
				{
					pluid= Convert.ToInt32(lit_JobList.DataKeys[i]); 
					chk_List=(CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");
					if (chk_List.Checked)
					{
						Pdb.Company_Plurality_Refresh(comid,comUser,pluid);
					}
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			}
			#endregion
	}
}
