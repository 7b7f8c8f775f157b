/*
 * Lists administrator groups fifteen per page and deletes selected ones. On the first request,
 * Page_Load checks the session and the 1202 entry in SuperSet. GetresultInfo then loads every
 * group ordered by Mid into a PagedDataSource, picks the page from the PageNo request value and
 * binds the grid. Page links, the go-to button and the delete button all end in a redirect
 * carrying PageNo, so each view is rebuilt on a fresh first-load request. GroupList_ItemDataBound
 * numbers rows from the page number left in txt_PageNo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Security_Group 的摘要说明。
	/// </summary>
	public class Security_Group : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid grd_GroupList;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;


		private DranoVio.Components.Publics pub = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices off = new DranoVio.Components.Offices();
		private DranoVio.Components.Database dataBase = new DranoVio.Components.Database();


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
		/// 页面初始化函数
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				CheckLogin();
				GetresultInfo();
				
				//-确认删除
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的管理组？(不能删除已有管理员的组)');");
			}		
		}

		
		/// <summary>
		/// 验证操作权限
		/// </summary>
		private void CheckLogin()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet  = Session["SuperSet"].ToString();

				if (!off.Security_Manage_Valid(SuperName,SuperCode))
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");	
				}
				else
				{
					// The permission test is a plain substring search, so any SuperSet string
					// containing 1202 passes; otherwise the request goes to Error.aspx with
					// Param=9001.
					if (SuperSet.IndexOf("1202")<0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}


		private void GetresultInfo()
		{
			string sqlText="Select Mid,GroupName,UpdateDate From [bst_Security_Group] Order By Mid Asc";
			
			DataView dataview = dataBase.ReaderDataView(sqlText);

			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource = dataview;
			objPds.AllowPaging = true;
			// Must match the 15 used in GroupList_ItemDataBound, or the row numbers will not line
			// up with the pages.
			objPds.PageSize = 15;

			int PageNo=1;
			if (Request.Params["PageNo"] != null)
			{
				string pageNo=pub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageCount is available here because DataSource and PageSize are already set; a
				// non-numeric or out-of-range value leaves page 1, so with 31 groups (3 pages)
				// PageNo=5 shows page 1.
				if (pub.IsNumeric(pageNo) && Convert.ToInt32(pageNo)>=1 && Convert.ToInt32(pageNo)<=objPds.PageCount)
				{
					PageNo=Convert.ToInt32(pageNo);
				}
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			objPds.CurrentPageIndex=PageNo-1;

			lbl_Page.Text = "共<font color=#ff0000>"+dataview.Count.ToString()+"</font>条 "+ "分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+PageNo.ToString()+"</font>页";
			// Filled before DataBind so the ItemDataBound handler can read the current page from
			// it.
			txt_PageNo.Text = PageNo.ToString();

			// On the first page the First and Prev links get no URL and are only greyed; Next and
			// Last are treated the same way on the last page.
			if (!(objPds.IsFirstPage))
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(PageNo-1);						      
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;		
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;	        
			}

			if (!(objPds.IsLastPage))
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();					
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;	      				
			}

			grd_GroupList.DataSource=objPds;
			grd_GroupList.DataBind();
			dataview.Dispose();
		}

		
		/// <summary>
		/// 数据绑定
		/// </summary>
		protected void GroupList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are numbered.
			if(e.Item.ItemIndex >= 0)
			{
				int PageNo=1;
				if (pub.IsNumeric(txt_PageNo.Text.ToString())) { PageNo=Convert.ToInt32(txt_PageNo.Text.ToString()); }
				// Numbering continues across pages: on page 2 the first row gets (2-1)*15+0+1 =
				// 16.
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
			}
		}


		/// <summary>
		/// 页面跳转
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed value is passed on as is; GetresultInfo falls back to page 1 if it is not
			// a valid page.
			string PageNo=pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}

        
		/// <summary>
		/// 删除信息
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Page_Load checks the session only on the first request, so the delete postback
			// repeats the check itself.
			CheckLogin();
			for (int i = 0; i < grd_GroupList.Items.Count; i++)
			{
				// DataKeys is indexed like the grid items, so key i belongs to the row whose
				// checkbox is read next.
				int Mid=Convert.ToInt32(grd_GroupList.DataKeys[i].ToString());
				System.Web.UI.WebControls.CheckBox chk_Mid=(System.Web.UI.WebControls.CheckBox)grd_GroupList.Items[i].FindControl("chk_Mid");

				// A checked group is deleted only when ReaderFlag finds no bst_Security_Manage row
				// with that Groupid; a group that still has managers is skipped with no message.
				if (chk_Mid.Checked && !dataBase.ReaderFlag("Select Secid From [bst_Security_Manage] Where Groupid="+Mid))
				{
					dataBase.UpdateData("Delete [bst_Security_Group] Where Mid="+Mid.ToString());
				}
			}

			// Returns to the same page number, so the list is rebuilt without the deleted rows.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

	}
}
