/*
 * Lists the video rooms of the logged-in sub-site in a paged grid and lets an operator switch the
 * flag on checked rooms on or off, or delete them along with their folder on disk. Page_Load
 * checks the session and the sub-site rights first, then binds the grid only on the first GET.
 * Each button handler works on the checked rows and then redirects back to the same page number,
 * so the list is always rebuilt by a fresh GET rather than by the postback.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	public class Video_Room : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Video;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Delete;

		/// <summary>
		/// Sub-site id taken from the session on each request; it scopes the listing and the
		/// parameter lookup used when deleting.
		/// </summary>
		public string pub_Subid;
		private Publics pub=new Publics();
		private Offices ofc=new Offices();
		private Database dbase=new Database();
		private VideoDB vdo=new VideoDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both this check and Privilege_Check send users without a Subid in the session to the
			// login page.
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			Privilege_Check();
			// Binding happens only on the first request, so the grid rebuilds its rows from view
			// state on postback and the button handlers can read the checkboxes.
			if(!Page.IsPostBack)
			{
				DataBind();
				// The browser confirm dialog cancels the postback when it returns false.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		/// <summary>
		/// Requires SuperName and Subid in the session and asks Offices whether that pair is valid,
		/// redirecting to login otherwise.
		/// </summary>
		private void Privilege_Check()
		{
			if(Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			else 
			{
				string spname=Session["SuperName"].ToString();
				string subid=Session["Subid"].ToString();
				if(!ofc.System_Subweb_Valid(spname,subid))
					Response.Redirect("Login.aspx");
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
		/// Wraps the room list in a 15-row PagedDataSource and takes the page from the PageNo query
		/// value; a missing, non-numeric or out-of-range value falls back to page 1. For example,
		/// 40 rows give 3 pages, and PageNo=5 shows page 1.
		/// </summary>
		private void DataBind()
		{
			string subid=pub_Subid;
			string strtmp1="0";
			string strtmp2="0";
			DataView dverdy=vdo.Video_Room_All(subid,strtmp1,strtmp2);
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=dverdy;
			pds.AllowPaging=true;
			pds.PageSize=15;
			int CurPage=1;
			if(Request.Params["PageNo"]!=null)
			{
				string PageNo=pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(pub.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=pds.PageCount)
					CurPage=Convert.ToInt32(PageNo);
			}
			pds.CurrentPageIndex=CurPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+dverdy.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			// Must be set before grd_Video.DataBind, because Video_ItemDataBound reads this box to
			// number the rows.
			txt_PageNo.Text=CurPage.ToString();
			// On the first page the First and Prev links keep no URL and are only greyed; the same
			// holds for Next and Last on the last page.
			if(!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_Video.DataSource=pds;
			grd_Video.DataBind();
			dverdy.Dispose();
		}
		/// <summary>
		/// Item index -1 is the header or footer, which is left alone. The first cell gets the
		/// running row number across pages: page 3, item 4 gives (3-1)*15+4+1 = 35.
		/// </summary>
		protected void Video_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex>=0)
			{
				int CurPage=1;
				if(pub.IsNumeric(txt_PageNo.Text.ToString()))
					CurPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text=Convert.ToString((CurPage-1)*15+e.Item.ItemIndex+1);
				// Cell 5 must hold text that Convert.ToDateTime can parse; if that time has
				// passed, the row's cells 1, 4 and 5 are greyed.
				if(Convert.ToDateTime(e.Item.Cells[5].Text)<System.DateTime.Now)
				{
					e.Item.Cells[1].ForeColor=Color.Gray;
					e.Item.Cells[4].ForeColor=Color.Gray;
					e.Item.Cells[5].ForeColor=Color.Gray;
				}
				// Cell 6 shows a check mark for "1" and a red cross for anything else.
				if(e.Item.Cells[6].Text=="1")
					e.Item.Cells[6].Text="√";
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
			}

		}
		/// <summary>
		/// The typed page number is only passed on; DataBind validates it on the following GET.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo=pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] lines up with Items[i], so each checked row is matched to its Mid.
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int mid=Convert.ToInt32(grd_Video.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)grd_Video.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					dbase.UpdateData("Update [bst_Video_Room] Set Flag=1 Where Mid="+mid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int mid=Convert.ToInt32(grd_Video.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)grd_Video.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
					dbase.UpdateData("Update [bst_Video_Room] Set Flag=0 Where Mid="+mid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// For each checked room, the folder path is the sub-site's VideoRoomPath followed directly
		/// by the Mid. No separator is added, so the stored path must end with one. The main.asc
		/// file and then the whole folder are removed before the table row is deleted.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string subid=pub_Subid;
			for(int i = 0; i < grd_Video.Items.Count; i++)
			{
				int mid=Convert.ToInt32(grd_Video.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)grd_Video.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked)
				{
					string path="";
					string SqlString="Select VideoRoomPath From [bst_System_Parameter] Where Subid="+subid;
					SqlDataReader dr=dbase.ReaderRow(SqlString);
					if(dr !=null)
					{
						path=dr["VideoRoomPath"].ToString()+mid.ToString();
						dr.Close();
					}
					if(System.IO.File.Exists(path+"\\main.asc"))
						System.IO.File.Delete(path+"\\main.asc");
					if(System.IO.Directory.Exists(path))
						System.IO.Directory.Delete(path, true);
					dbase.UpdateData("Delete [bst_Video_Room] Where Mid="+mid.ToString());
				}
			}
			// The redirect keeps the current page number; if deletions leave fewer pages, DataBind
			// falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
