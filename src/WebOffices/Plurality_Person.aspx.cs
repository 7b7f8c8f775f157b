/*
 * Lists everyone's part-time job postings for administrators, 15 per page, and applies bulk
 * actions to the rows ticked on the current page. Access needs session credentials and the
 * permission code "0902". The PageNo query value picks the page, limited to existing pages, and
 * drives the counter text, the page box and the navigation links. Delete, approve and unapprove
 * each loop over the grid rows, run one SQL statement per ticked row keyed by DataKeys, and then
 * redirect back to the same page number.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Plurality_Person : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;	
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;		
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;		
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_Plurality;		

		Publics ClassPublic=new Publics();
		Offices ClassOffice=new Offices();
        Database Data = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//管理权限验证
			Security_Admin();
			// The grid is bound only on the first GET. After a button postback it is rebuilt from
			// ViewState, so DataKeys and checkboxes match the rows that were shown.
			if (!Page.IsPostBack)
			{
				//招聘列表
				BindPluralityList();
				//确认删除
				btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
			}
		}

		//管理权限验证
		private void Security_Admin()
		{
			if (Session["SuperName"]!=null&&Session["SuperCode"]!=null&&Session["SuperSet"]!=null)
			{	
				string _AdminName=Session["SuperName"].ToString();
				string _AdminCode=Session["SuperCode"].ToString();
				string _AdminSet=Session["SuperSet"].ToString();
				if (ClassOffice.Security_Manage_Valid(_AdminName,_AdminCode))
				{	
					// Requires "0902" inside the permission string.
					if (_AdminSet.IndexOf("0902")<0) Response.Redirect("Error.aspx?Param=9001");
				}
				else { Session.Abandon(); Response.Redirect("Login.aspx"); }				
			}
			else { Session.Abandon(); Response.Redirect("Login.aspx"); }
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
            this.Load += new System.EventHandler(this.Page_Load);
		}

		//招聘列表
        private void BindPluralityList()
		{
            string _TimeLimit = "0";
            DataView objDv = ClassOffice.Offices_Plurality_PersonAll(_TimeLimit);
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = objDv;
			objPds.AllowPaging=true;
			// The page size of 15 must match the 15 used for row numbering in
			// Plurality_ItemDataBound.
			objPds.PageSize=15;
			int _CurrentPageNo=1;
			if (Request.Params["PageNo"]!=null)
			{
				string _PageNo=ClassPublic.ReplaceString(Request.Params["PageNo"].ToString());
				// A non-numeric or out-of-range PageNo keeps page 1; e.g. PageNo=9 with 3 pages
				// shows page 1.
				if (ClassPublic.IsNumeric(_PageNo)&&Convert.ToInt32(_PageNo)>=1&&Convert.ToInt32(_PageNo)<=objPds.PageCount) _CurrentPageNo=Convert.ToInt32(_PageNo);
			}		
			// CurrentPageIndex is zero-based, while the page numbers shown are one-based.
			objPds.CurrentPageIndex=_CurrentPageNo-1;	
			lbl_Page.Text="共<font color=#ff0000>"+objDv.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+_CurrentPageNo.ToString()+"</font>页";
			// Plurality_ItemDataBound reads this box during the DataBind below, so it must be set
			// first.
			txt_PageNo.Text=_CurrentPageNo.ToString();
			//页脚导航
			if (!objPds.IsFirstPage)
			{
				// First and Prev get URLs only when not on page 1; otherwise they stay link-less
				// and gray.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_CurrentPageNo-1);	
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{				
				// Next and Last get URLs only before the last page.
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_CurrentPageNo+1);	
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_Plurality.DataSource=objPds;
			grd_Plurality.DataBind();
            objDv.Dispose(); 
		}

		//招聘列表数据格式化
		protected void Plurality_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are formatted.
			if (e.Item.ItemIndex>=0)
			{
                // Columns are read by position, so the view's column order (6, 7, 8) must not
                // change.
                string JobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string PubTimeStr = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string ValidityTimeStr = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                int _CurrentPageNo=1;
                if (ClassPublic.IsNumeric(txt_PageNo.Text.ToString())) _CurrentPageNo=Convert.ToInt32(txt_PageNo.Text.ToString());			
				// The row number runs across pages: page 3, item 0 gives (3-1)*15+0+1 = 31.
				e.Item.Cells[0].Text=Convert.ToString((_CurrentPageNo-1)*15+e.Item.ItemIndex+1);
                e.Item.Cells[4].Text = ClassPublic.Plurality_JobProperty(JobProperty);
                // A validity of "0" shows the long-term text in gray. Otherwise the expiry is the
                // publish time plus that many days, e.g. plus 30.
                if (ValidityTimeStr == "0") { e.Item.Cells[6].Text = "(长期有效)"; e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray; } else e.Item.Cells[6].Text = Convert.ToDateTime(PubTimeStr).AddDays(Convert.ToInt32(ValidityTimeStr)).ToShortDateString();
				// "0" in column 7 shows a red ×; any other value shows √.
				if (e.Item.Cells[7].Text=="0") { e.Item.Cells[7].Text="×"; e.Item.Cells[7].ForeColor=Color.Red; } else e.Item.Cells[7].Text="√";
			}

		}

		//页面跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{		
			// The typed number is not checked here; BindPluralityList validates it on the
			// redirected request.
			string _PageNo=ClassPublic.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+_PageNo.ToString());
		}

		//批量删除招聘职位
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
            string _SqlStr;
			for (int i=0; i<grd_Plurality.Items.Count;i++)
			{
				// DataKeys[i] holds the Pluid of grid item i, so the key and the checkbox refer to
				// the same row.
				int _Pluid=Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox objChk=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (objChk.Checked) 
				{
					_SqlStr="Delete [bst_Person_Plurality] Where Pluid="+_Pluid.ToString();
					Data.UpdateData(_SqlStr);
				}
			}
			// Redirecting as a fresh GET rebinds the list so the deletions show, on the same page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//批量审核
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
            string _SqlStr;
			for (int i=0; i<grd_Plurality.Items.Count;i++)
			{
				int _Pluid=Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox objChk=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (objChk.Checked) 
				{
					// Marks each ticked posting as approved (Flag=1).
					_SqlStr="Update [bst_Person_Plurality] Set Flag=1 Where Pluid="+_Pluid.ToString();
					Data.UpdateData(_SqlStr);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//取消审核
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
            string _SqlStr;
			for (int i=0; i<grd_Plurality.Items.Count;i++)
			{
				int _Pluid=Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox objChk=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (objChk.Checked) 
				{
					// Clears approval (Flag=0) on each ticked posting.
					_SqlStr="Update [bst_Person_Plurality] Set Flag=0 Where Pluid="+_Pluid.ToString();
					Data.UpdateData(_SqlStr);
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}

}
