/*
 * Lists the advertisement records of the sub-site held in session in a paged grid, marks each as
 * active or expired, and deletes the checked records together with their uploaded files. Page_Load
 * checks the session, and on the first request DataBindToGrid binds ten rows per page, taking the
 * page from the PageNo query value. While the grid binds, Ads_ItemDataBound reads the page number
 * that DataBindToGrid has just written into txt_PageNo. The page links, the Go button and deletion
 * all move between pages by redirecting with a new PageNo.
 */
namespace DranoVio.c_WOffices
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.IO;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using DranoVio.Components;

    public class Other_Ads: System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Ads;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		public string pub_Subid;
		Publics publics = new Publics();
		Offices offices = new Offices();

		Database database = new Database();

		#region  Web 窗体设计器生成的代码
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
				Response.Redirect("Login.aspx");
			// Response.Redirect ends the response by default, so this line is not reached when
			// Subid is missing.
			pub_Subid=Session["Subid"].ToString();
			Page_Valid();
			// The grid is bound only on the first request. On a postback its items and DataKeys
			// come back from view state, and btn_Delete_Click reads them.
			if(!Page.IsPostBack)
			{
				DataBindToGrid();
				// When the confirm dialog is cancelled, the handler returns false and the postback
				// does not happen.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");					
			}
		}
		
		// 会员权限验证
		private void Page_Valid()
		{
			if(Session["SuperName"] != null && Session["Subid"]!= null)
			{
				string rName = Session["SuperName"].ToString();
				string rSubid = Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(rName,rSubid))
					Response.Redirect("Login.aspx");	
				else
				{}
			}
			else
				Response.Redirect("Login.aspx");	
		}
		
		// 广告列表
		private void DataBindToGrid()
		{
			string rSubid=pub_Subid;
			DataView MyDataView=offices.Other_Ads_List(rSubid);

			PagedDataSource ps = new PagedDataSource();
			ps.DataSource=MyDataView;
			ps.AllowPaging=true;
			ps.PageSize=10;
			
			// Any PageNo that is missing, not numeric or out of range gives page 1. With 25 rows
			// there are 3 pages, so PageNo=5 gives page 1 and PageNo=2 gives index 1.
			int CurrentPage=1;
			string PageNo;
			if(Request.Params["PageNo"] != null)
			{
				PageNo=publics.ReplaceString(Request.Params["PageNo"].ToString());
				if(publics.IsNumeric(PageNo))
				{
					if((Convert.ToInt32(PageNo)>=1)&&(Convert.ToInt32(PageNo)<=ps.PageCount))
						CurrentPage=Convert.ToInt32(PageNo);		           
				}
			}
			ps.CurrentPageIndex=CurrentPage-1;
			
			lbl_Page.Text="共<font color=#ff0000>"+MyDataView.Count+"</font>条 分<font color=#ff0000>"+ps.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurrentPage+"</font>页";			
			// This is set before DataBind below, because Ads_ItemDataBound reads it to number the
			// rows.
			txt_PageNo.Text=CurrentPage.ToString();

			if(!ps.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			
			if(!ps.IsLastPage) 
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			
			grd_Ads.DataSource=ps;
			grd_Ads.DataBind();
			
			MyDataView.Dispose();		
		}
		
		//广告列表：ItemDataBound事件
		protected void Ads_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are filled in.
			if(e.Item.ItemIndex>=0) 
			{
				string rPageid=((DataRowView) e.Item.DataItem).Row.ItemArray[2].ToString();
				string rEnd=((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				int CurrentPage=1;
				if(publics.IsNumeric(txt_PageNo.Text.ToString()))
				{
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());		           
				}
				// The running number assumes 10 rows per page, matching PageSize. On page 3, item
				// index 4 gives (3-1)*10+4+1 = 25.
				e.Item.Cells[0].Text=Convert.ToString((CurrentPage-1)*10+e.Item.ItemIndex+1);
				e.Item.Cells[1].Text=publics.Ads_PageName(rPageid);
				// Only the date part of today is compared, so an ad whose end date is today still
				// shows as active.
				if(Convert.ToDateTime(rEnd)>= DateTime.Now.Date)
					e.Item.Cells[6].Text="正常";
				else
				{
					e.Item.Cells[6].Text="过期";
					e.Item.Cells[6].ForeColor=System.Drawing.Color.Red;
				}
			}
		}
		
		//转到指定页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string rPage=publics.ReplaceString(txt_PageNo.Text.ToString());							
			// No range check is made here. DataBindToGrid falls back to page 1 for an invalid
			// value.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+rPage.ToString());
		}

		// 删除广告
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			int i,rMid;
			// DataKeys and Items share the same index, so each key belongs to the row whose
			// checkbox is tested.
			for(i=0;i<grd_Ads.Items.Count;i++)
			{
				rMid=Convert.ToInt32(grd_Ads.DataKeys[i].ToString());
				CheckBox c_Del=(CheckBox)grd_Ads.Items[i].FindControl("chk_Mid");
				if(c_Del.Checked)
				{
					string Sql;
					Sql="Select AdFile From [bst_Other_Ads] Where Mid="+rMid.ToString();
					SqlDataReader myReader=database.ReaderRow(Sql);
					if(myReader!=null)
					{
						// GetFileName drops any directory part, so only the bare name is looked up
						// in the upload folder.
						string rFilename=Path.GetFileName(myReader["AdFile"].ToString());
						// The file is deleted only when the name is non-empty, UpFileTaken returns
						// false for it, and the file exists on disk.
						if((rFilename.Length>0)&&!publics.UpFileTaken("bst_Other_Ads","AdFile","Mid",rFilename,rMid.ToString())&&(File.Exists(Server.MapPath("../UploadFiles/Other/AdFile/"+rFilename))))
							File.Delete(Server.MapPath("../UploadFiles/Other/AdFile/"+rFilename));			
						// The reader is closed before the delete statement runs.
						myReader.Close();
					}
					// 删除广告记录
					database.UpdateData("Delete [bst_Other_Ads] Where Mid="+rMid.ToString());
				}
			}
			// The redirect returns to the same page number. If deletions leave fewer pages,
			// DataBindToGrid shows page 1 instead.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());			
		}
	}
}
