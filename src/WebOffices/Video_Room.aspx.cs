/*
 * Lists video room records from DbV.Video_Room_All fifteen to a page and lets a signed-in
 * administrator flag, unflag or delete the rows they tick. CheckSuperValid runs on every request
 * before anything else. On the first GET, ShowPage binds the grid and pager, and
 * Video_ItemDataBound then rewrites each row's number, colour and flag mark. Each button handler
 * walks the posted-back grid, acts on the ticked rows by their DataKeys, and then redirects to the
 * same PageNo so the next GET rebuilds the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.IO;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Video_Room 的摘要说明。
	/// </summary>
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

		private Publics DbP = new Publics();
		private Offices DbOff = new Offices();
		private Database DbO = new Database();
        private VideoDB DbV = new VideoDB();

		/// <summary>
		/// CheckSuperValid must come first because its Response.Redirect ends the response, so a
		/// rejected user never reaches ShowPage or a button handler.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			CheckSuperValid();

			// The grid is bound only on the first GET, so on a postback the handlers see the rows
			// and DataKeys restored from view state rather than a fresh query.
			if(!Page.IsPostBack)
			{
				ShowPage();

				// If the user cancels the dialog, onclick returns false and the postback, and with
				// it the handler, never happens; btn_Flag has no such prompt.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// Access needs all three session values and a name/code pair that Security_Manage_Valid
		/// accepts; if either check fails, the session is abandoned and the user goes to
		/// Login.aspx.
		/// </summary>
		private void CheckSuperValid()
		{
			if((Session["SuperName"] != null) && (Session["SuperCode"] != null) && (Session["SuperSet"] != null))
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet = Session["SuperSet"].ToString();

				if(DbOff.Security_Manage_Valid(SuperName,SuperCode))
				{
					// This is a plain substring search, so "0701" may appear anywhere in SuperSet;
					// a valid user without it is sent to the error page.
					if(SuperSet.IndexOf("0701")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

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

		/// <summary>
		/// The three "0" strings are passed as they stand to Video_Room_All as its arguments.
		/// </summary>
		private void ShowPage()
		{
			string Minvite = "0";
			string Mgrade = "0";
			string Msex = "0";
			//读取视频总表的信息
			System.Data.DataView dv = DbV.Video_Room_All(Minvite,Mgrade,Msex);
			PagedDataSource objPDS = new PagedDataSource();
			objPDS.DataSource = dv;
			objPDS.AllowPaging = true;
			objPDS.PageSize = 15;

			int CurPage = 1;
			if(Request.Params["PageNo"] != null)
			{
				string PageNo = DbP.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is not numeric or falls outside 1..PageCount is ignored and page 1
				// is shown; for example, 40 rows give 3 pages, so PageNo=5 falls back to 1.
				if(DbP.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= objPDS.PageCount)
				{
					CurPage = Convert.ToInt32(PageNo);
				}
			}

			// PagedDataSource counts pages from zero, while the URL and the label count from one.
			objPDS.CurrentPageIndex = CurPage - 1;		
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + objPDS.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurPage + "</font>页";
			txt_PageNo.Text = CurPage.ToString();

			// On the first page the links get no NavigateUrl and are greyed, so they render as
			// inactive; the last-page branch below does the same.
			if(!objPDS.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}

			if(!objPDS.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPDS.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}

			grd_Video.DataSource = objPDS;			
			grd_Video.DataBind();

			dv.Dispose();
		}

		/// <summary>
		/// Header and footer items have ItemIndex -1 and are skipped. The row number is
		/// (CurPage-1)*15 + ItemIndex + 1, so on page 3 the fifth row (index 4) shows 35. The 15
		/// must match PageSize in ShowPage.
		/// </summary>
		protected void Video_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{			
				int CurPage = 1;
				if(DbP.IsNumeric(txt_PageNo.Text.ToString()))
				{
					CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				}

				e.Item.Cells[0].Text = Convert.ToString((CurPage-1) * 15 + e.Item.ItemIndex + 1);				

				// Cell 5 must hold text that Convert.ToDateTime can parse; when the date is
				// earlier than now, cells 1, 4 and 5 are greyed.
				if((Convert.ToDateTime(e.Item.Cells[5].Text) < DateTime.Now))
				{
					e.Item.Cells[1].ForeColor = System.Drawing.Color.Gray;
					e.Item.Cells[4].ForeColor = System.Drawing.Color.Gray;
					e.Item.Cells[5].ForeColor = System.Drawing.Color.Gray;
				}

				// A flag text of "1" becomes a tick; any other value becomes a red cross.
				if(e.Item.Cells[6].Text == "1")
				{
					e.Item.Cells[6].Text = "√";
				}
				else
				{
					e.Item.Cells[6].Text = "×";
					e.Item.Cells[6].ForeColor = System.Drawing.Color.Red;
				}

			}
		}

		/// <summary>
		/// The typed value is not range-checked here, because ShowPage does that on the next
		/// request and falls back to page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo = DbP.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
		}

		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				// DataKeys[i] lines up with Items[i], so each checkbox maps to the Mid of its own
				// row.
				int EliteRoomMid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkMid = (CheckBox)grd_Video.Items[i].FindControl("chk_Mid");
				if(chkMid.Checked)
				{
					DbO.UpdateData("Update [bst_Video_Room] Set Flag=1 Where Mid=" + EliteRoomMid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_Video.Items.Count;i++)
			{
				int EliteRoomMid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox chkMid = (CheckBox)grd_Video.Items[i].FindControl("chk_Mid");
				if(chkMid.Checked)
				{
					DbO.UpdateData("Update [bst_Video_Room] Set Flag=0 Where Mid=" + EliteRoomMid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

        /// <summary>
        /// For each ticked row, the handler builds the room folder path and deletes that folder and
        /// its contents along with the database row.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string subid = "0";
            for (int i = 0; i < grd_Video.Items.Count; i++)
            {
                int EliteRoomMid = Convert.ToInt32(grd_Video.DataKeys[i]);
                System.Web.UI.WebControls.CheckBox chkMid = (System.Web.UI.WebControls.CheckBox)grd_Video.Items[i].FindControl("chk_Mid");
                if (chkMid.Checked)
                {
                    string sqlgetpath = "";
                    string VideoRoomPath = "";
                    // The parameter row with Subid 0 is read again for every ticked row.
                    sqlgetpath = "Select VideoRoomPath From [bst_System_Parameter] Where Subid=" + subid;
                    System.Data.SqlClient.SqlDataReader Dr = DbO.ReaderRow(sqlgetpath);
                    if (Dr != null)
                    {
                        // The Mid is appended with no separator, so a base path P and Mid 12 give
                        // P12; any separator must already end the stored path.
                        VideoRoomPath = Dr["VideoRoomPath"].ToString() + EliteRoomMid.ToString();
                        Dr.Close();
                    }

                    //删除文件
                    if (File.Exists(VideoRoomPath + "\\main.asc"))
                    {
                        File.Delete(VideoRoomPath + "\\main.asc");
                    }
                    if (Directory.Exists(VideoRoomPath))
                    {
                        // The second argument makes the delete recursive, so the whole room folder
                        // goes, not just main.asc.
                        Directory.Delete(VideoRoomPath, true);
                    }

                    //删除视频附属信息
                    DbO.UpdateData("Delete [bst_Video_Room] Where Mid=" + EliteRoomMid.ToString());                    
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
	}
}
