/*
 * Lists the lessons of one training account, chosen by the Traid query value and limited to
 * accounts of the session's Subid, as a grid of 15 rows per page. An operator can set or clear the
 * Flag and Comment columns of ticked rows, or delete those rows. Page_Load checks the session and
 * Master_Right, then binds the grid through Master_Query on a first load only, and
 * LessonList_ItemDataBound formats each row as it binds. The action buttons write their changes
 * and, like btn_GoPage, redirect back with Traid and PageNo, so the next GET runs Master_Query
 * again and shows the updated page.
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

	/// <summary>
	/// Train_Lesson_User 的摘要说明。
	/// </summary>
	public class Train_Lesson_User : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Commend;
		protected System.Web.UI.WebControls.Button btn_NoCommend;
		protected System.Web.UI.WebControls.DataGrid grd_LessonList;
		/// <summary>
		/// Subid taken from the session in Page_Load; Master_Query puts it into the query so only
		/// accounts of that Subid are listed.
		/// </summary>
		public string pub_Subid;

		Publics cmd = new Publics();
		Offices cmdO = new Offices();
		Systems cmdSys = new Systems();
		Database data = new Database();
		TrainDB cmdTra = new TrainDB();


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
		/// Response.Redirect with only a URL ends the request, so without a Subid in the session
		/// nothing below it runs.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if( Session["Subid"] == null )
				Response.Redirect("Login.aspx");
			else
				pub_Subid = Session["Subid"].ToString();

			// This check also runs on postbacks, so the button handlers run only after the
			// SuperName/Subid pair passes System_Subweb_Valid.
			Master_Right();
			// The grid is bound only on the first GET; on postbacks the handlers read DataKeys and
			// check boxes from the grid as it is restored for that request.
			if(!this.Page.IsPostBack)
			{
				Master_Query();

				// 对某控件的单击事件调用客户端脚本函数弹出一个初始对话框	
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				// Returning false from confirm cancels the click, so choosing Cancel sends no
				// postback; btn_Flag and btn_Commend get no prompt.
				btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		
		private void Master_Right()
		{
			if( Session["SuperName"] != null && Session["Subid"] != null )
			{
				string strUsername = Session["SuperName"].ToString();
				string strSubid = Session["Subid"].ToString();
				if( !cmdO.System_Subweb_Valid(strUsername,strSubid) )
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}

		/// <summary>
		/// Builds one page of the grid and the pager links from the Traid and PageNo query values.
		/// </summary>
		private void Master_Query()
		{
			string strSql;
			string pub_Subid = this.pub_Subid;
			// A missing or non-numeric Traid leaves "0" in the query.
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());

			// The column order here fixes the ItemArray indexes read in LessonList_ItemDataBound
			// (5 Property, 7 Flag, 8 Comment), so adding or reordering columns shifts them.
			strSql = "Select l.Mid,l.Traid,l.Username,a.TrainName,l.LessonName,l.Property,l.Price,l.Flag,l.Comment,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Where l.Traid=" + strTraid + " And a.Subid="+ pub_Subid +" Order By l.UpdateDate Desc";
			
			System.Data.DataView dv = data.ReaderDataView(strSql);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = dv;
			pds.AllowPaging = true;
			// This must stay equal to the 15 used for row numbers in LessonList_ItemDataBound.
			pds.PageSize = 15;
			int intPageNo = 1;
			if( Request.Params["PageNo"] != null )
			{
				string msgPageNo=cmd.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is kept only if it is numeric and within 1..PageCount; otherwise page 1
				// is shown, e.g. PageNo=9 with 4 pages falls back to 1. PageCount is known here
				// because DataSource and PageSize are already set.
				if(cmd.IsNumeric(msgPageNo) && Convert.ToInt32(msgPageNo) >= 1 && Convert.ToInt32(msgPageNo) <= pds.PageCount)
					intPageNo=Convert.ToInt32(msgPageNo);
			}
			// CurrentPageIndex is zero-based, so page 1 becomes index 0.
			pds.CurrentPageIndex = intPageNo-1;

			this.lbl_Page.Text = "共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前<font color=#ff0000>"+intPageNo+"</font>页";
			// txt_PageNo carries the shown page number into the row numbering and into the
			// redirect target of each action button.
			txt_PageNo.Text = intPageNo.ToString();
			// On the first page, First and Prev get no URL and are greyed out; Next and Last are
			// treated the same way on the last page.
			if( !pds.IsFirstPage )
			{			
				this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo=1";
				this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{
				this.hyl_First.ForeColor = Color.Gray;
				this.hyl_Prev.ForeColor = Color.Gray;
			}
			if( !pds.IsLastPage )
			{
				this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+Convert.ToString(intPageNo+1);
				this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+pds.PageCount;
			}
			else
			{
				this.hyl_Next.ForeColor = Color.Gray;
				this.hyl_Last.ForeColor = Color.Gray;
			}	

			this.grd_LessonList.DataSource = pds;
			this.grd_LessonList.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Header and footer items have ItemIndex -1, so only data rows are formatted.
		/// </summary>
		protected void LessonList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0 )
			{
				//获取当前数据库的字段值
				string Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();	// 培训性质
				string strFlag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();	// 审核标志
				string strCommend = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();	// 推荐标志

				// Row numbers continue across pages: on page 3 the first row gets (3-1)*15+0+1 =
				// 31.
				int currentPage = 1;
				if( cmd.IsNumeric(this.txt_PageNo.Text.ToString()) )
					currentPage = Convert.ToInt32(this.txt_PageNo.Text.ToString());

				e.Item.Cells[0].Text = Convert.ToString((currentPage-1)*15+e.Item.ItemIndex+1);	// 行号
				e.Item.Cells[3].Text = cmd.Train_Property(Property);							// 培训性质
				// Only the exact text "1" counts as set; any other value, including the empty text
				// of a null, shows the red cross.
				if( strFlag == "1" )															// 审核标志
					e.Item.Cells[5].Text = "√";
				else
				{
					e.Item.Cells[5].Text = "×";
					e.Item.Cells[5].ForeColor = Color.Red;
				}

				if( strCommend == "1" )															// 推荐标志
					e.Item.Cells[6].Text = "√";
				else
				{
					e.Item.Cells[6].Text = "-";
					e.Item.Cells[6].ForeColor = Color.Gray;
				}
			}
		}

		/// <summary>
		/// Passes the typed page number on unchecked; Master_Query validates it on the redirected
		/// GET, and an invalid value falls back to page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());

			string strPageNo = cmd.ReplaceString(this.txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+strPageNo.ToString());
		}

		/// <summary>
		/// Sets Flag=1 on each ticked row of the current page, then returns to the same Traid and
		/// page.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());
			{
				// Items and DataKeys share the same index, so the check box of item i pairs with
				// key i, which is used as the row's Mid.
				for(int i=0;i<this.grd_LessonList.Items.Count;i++)
				{
					int badid = Convert.ToInt32(this.grd_LessonList.DataKeys[i].ToString());
					CheckBox chk_Mid = (CheckBox)this.grd_LessonList.Items[i].FindControl("chk_Mid");
					if( chk_Mid.Checked )
						data.UpdateData("Update [bst_Train_Lesson] Set Flag=1 Where Mid=" + badid.ToString() );
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+txt_PageNo.Text.ToString());
			}
		}

		/// <summary>
		/// Same loop as btn_Flag_Click, but it writes Flag=0.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());
			{
				for(int i=0;i<this.grd_LessonList.Items.Count;i++)
				{
					int badid = Convert.ToInt32(this.grd_LessonList.DataKeys[i].ToString());
					CheckBox chk_Mid = (CheckBox)this.grd_LessonList.Items[i].FindControl("chk_Mid");
					if( chk_Mid.Checked )
						data.UpdateData("Update [bst_Train_Lesson] Set Flag=0 Where Mid=" + badid.ToString() );
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+txt_PageNo.Text.ToString());
			}
		}

		/// <summary>
		/// Same loop, writing Comment=1.
		/// </summary>
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());
			{
				for(int i=0;i<this.grd_LessonList.Items.Count;i++)
				{
					int badid = Convert.ToInt32(this.grd_LessonList.DataKeys[i].ToString());
					CheckBox chk_Mid = (CheckBox)this.grd_LessonList.Items[i].FindControl("chk_Mid");
					if( chk_Mid.Checked )
						data.UpdateData("Update [bst_Train_Lesson] Set Comment=1 Where Mid=" + badid.ToString() );
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+txt_PageNo.Text.ToString());
			}
		}

		/// <summary>
		/// Same loop, writing Comment=0.
		/// </summary>
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());
			{
				for(int i=0;i<this.grd_LessonList.Items.Count;i++)
				{
					int badid = Convert.ToInt32(this.grd_LessonList.DataKeys[i].ToString());
					CheckBox chk_Mid = (CheckBox)this.grd_LessonList.Items[i].FindControl("chk_Mid");
					if( chk_Mid.Checked )
						data.UpdateData("Update [bst_Train_Lesson] Set Comment=0 Where Mid=" + badid.ToString() );
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+txt_PageNo.Text.ToString());
			}
		}

		/// <summary>
		/// Deletes ticked rows through TrainDB.Train_Lesson_Delete, passing the Traid and Username
		/// read for that Mid together with the Mid itself.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strTraid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				strTraid = cmd.ReplaceString(Request.Params["Traid"].ToString());
			{
				for(int i=0;i<this.grd_LessonList.Items.Count;i++)
				{
					int badid = Convert.ToInt32(this.grd_LessonList.DataKeys[i].ToString());
					CheckBox chk_Mid = (CheckBox)this.grd_LessonList.Items[i].FindControl("chk_Mid");
					if( chk_Mid.Checked )
					{
						SqlDataReader dr = data.ReaderRow("Select Traid,Username From [bst_Train_Lesson] Where Mid="+badid.ToString() );
						// When no reader comes back for this Mid, the row is skipped.
						if( dr != null )
						{
							cmdTra.Train_Lesson_Delete(dr["Traid"].ToString(),dr["Username"].ToString(),badid.ToString());
							dr.Close();
						}
					}
				}
				Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Traid="+strTraid+"&PageNo="+txt_PageNo.Text.ToString());
			}
		}
	}
}
