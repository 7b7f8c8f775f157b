/*
 * Lists the current sub-site's information records 15 to a page, with row numbering and check-mark
 * flag columns, and lets the user clear the "hot" flag on checked rows or delete them. Every
 * request first requires a logged-in sub-site in session and re-validates it. The grid is bound
 * only on the first GET. The button handlers act on the grid items restored on postback and then
 * redirect back to the same page number, so the rebinding happens on a fresh GET. The page number
 * travels in the PageNo query value and is mirrored in txt_PageNo, which row numbering reads.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.SessionState;
    using DranoVio.Components;
	
	
	public class Info_Hot : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_Information;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.Button btn_Delete;

		Publics pb = new Publics();
		Offices os =  new Offices();
		Database DB = new Database();
        InfoDB ib = new InfoDB();

		/// <summary>
		/// Filled from session on every load before anything else runs, and read by the grid
		/// binding to select the sub-site's records.
		/// </summary>
		public string pub_Subid;


		private void Page_Load(object sender, System.EventArgs e)
		{
			//***判断是否登陆***
			if(Session["Subid"] == null)  Response.Redirect("Login.aspx");
			// Response.Redirect ends the request by default, so this line is reached only when a
			// session value exists.
			pub_Subid = Session["Subid"].ToString();


			//***下面是安全设置***
			Validate_System_Subweb();
			// On postback the grid keeps the items it rebuilt from view state, which the delete
			// and hot handlers index into.
			if(!this.IsPostBack)
			{
				//***下面时初始绑定***
				Binary_Information_Grid();

				//***删除提示信息***
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
			// / 在此处放置用户代码以初始化网页

		}

        //***当前分站有效验证***
        private void Validate_System_Subweb() 
        {
			// Both session values are required; if either is missing, or the pair fails the
			// sub-site check, the user is sent to the login page.
			if(Session["SuperName"] != null && Session["Subid"] != null) 
			{	
				string fnt_SuperName = Session["SuperName"].ToString();
				string fnt_Subid = Session["Subid"].ToString();
				
				//***当前分站有效性验证***
				if(!os.System_Subweb_Valid(fnt_SuperName,fnt_Subid)) Response.Redirect("Login.aspx");
			}
			else 
			{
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

        //***绑定数据网格***
        private void Binary_Information_Grid() 
        {                
			string pub_Subid = this.pub_Subid;
			System.Data.DataView dv = ib.Information_Base_Hot(pub_Subid);//获得信息
			
			//***下面是分页、绑定***
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dv;
			ps.AllowPaging = true;
			//***每页信息数***
			ps.PageSize = 15;			
			//***判断页码***
			int pub_CurPage = 1;
			// Any PageNo that is non-numeric, below 1 or beyond PageCount leaves page 1. For
			// example, 40 rows give 3 pages, so PageNo=5 falls back to page 1.
			if(Request.Params["PageNo"] != null)
			{
				string req_CurPage = pb.ReplaceString(Request.Params["PageNo"].ToString());
				if(pb.IsNumeric(req_CurPage) && Convert.ToInt32(req_CurPage)>=1 && Convert.ToInt32(req_CurPage)<=ps.PageCount)  pub_CurPage = Convert.ToInt32(req_CurPage);
			}
			// PagedDataSource indexes pages from zero, while the query and the label count from
			// one.
			ps.CurrentPageIndex = pub_CurPage-1;			
			//***当前页码***
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + pub_CurPage.ToString() + "</font>页";			
			//***显示当前页码***
			txt_PageNo.Text = pub_CurPage.ToString();			
			//***设置首页、尾页导航***
			if(!ps.IsFirstPage)
			{
				// First and previous links get a URL only off the first page; on the first page
				// they are grayed and left without a target. Next and last work the same way at
				// the end.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(pub_CurPage-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			//***设置下一页、尾页导航***
			if(!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(pub_CurPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + ps.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}			
			//***绑定数据源***
			grd_Information.DataSource = ps;
			grd_Information.DataBind();
			//***释放资源***
			dv.Dispose();
        }


        //***绑定行数据***
		protected void Information_ItemDataBound(object sender, DataGridItemEventArgs e) 
        {			
			//***绑定序号、操作***
			if(e.Item.ItemIndex >= 0) 
			{
				//***当前页码***
				int pub_CurPage = 1;				
				// Rows are numbered across pages, so the 15 here must match PageSize. Page 2, item
				// index 3 gives (2-1)*15+3+1 = 19. A non-numeric box value counts as page 1.
				if(pb.IsNumeric(txt_PageNo.Text.ToString())) pub_CurPage = Convert.ToInt32(txt_PageNo.Text.ToString());				
				//***绑定序号***
				e.Item.Cells[0].Text = System.Convert.ToString((pub_CurPage-1)*15 + e.Item.ItemIndex + 1);
				
				//***绑定推荐状态***
				if(e.Item.Cells[4].Text == "1") 
				{
					// Columns 4 to 6 hold flag values: the text "1" becomes a check mark, and
					// anything else becomes blank for columns 4 and 5.
					e.Item.Cells[4].Text = "√";
				}
				else 
				{
					e.Item.Cells[4].Text = "";
				}
				
				//***绑定焦点状态***
				if(e.Item.Cells[5].Text == "1") 
				{
					e.Item.Cells[5].Text = "√";
				}
				else 
				{
					e.Item.Cells[5].Text = "";
				}
				
				//***绑定刷新状态***
				if(e.Item.Cells[6].Text == "1") 
				{
					e.Item.Cells[6].Text = "√";
				}
				else 
				{
					// Column 6 differs from the other two flag columns: an unset flag shows a red
					// cross instead of a blank.
					e.Item.Cells[6].Text = "×";
					e.Item.Cells[6].ForeColor = System.Drawing.Color.Red;
				}
            }
        }


		//***转至指定页***
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			//***获得页码***
			string req_CurPage = pb.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page number is not range-checked here; the grid binding on the resulting
			// GET falls back to page 1 if it is invalid.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + req_CurPage.ToString());
		}

        //***删除指定信息***
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] and Items[i] refer to the same row, so the key read here belongs to the
			// checkbox found on that item.
			for(int i=0; i<grd_Information.Items.Count; i++) 
			{
				int pub_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);
				CheckBox chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
				if(chk_Nid.Checked)  ib.Information_Base_Delete(pub_Nid.ToString());
			}
			//***页面跳转***
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());		
		}
		
		//***消除推荐信息***
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<grd_Information.Items.Count; i++) 
			{
				int pub_Nid = Convert.ToInt32(grd_Information.DataKeys[i]);
				CheckBox chk_Nid = (CheckBox)grd_Information.Items[i].FindControl("chk_Nid");
				// Passing "0" clears the hot flag on each checked record rather than deleting it.
				if(chk_Nid.Checked)	ib.Information_Base_HotUpdate(pub_Nid.ToString(),"0");
			}			
			//***页面跳转***
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

	}
}
