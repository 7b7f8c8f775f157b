/*
 * Lists a site's part-time job posts in a paged grid and lets an operator delete the ticked posts,
 * or set or clear their flag. Every request first needs a session site id, and a session name that
 * ClassOffice accepts for that site; otherwise it is sent to Login.aspx. The list is built only on
 * non-postback requests. The PageNo query value picks a page of a 15-row PagedDataSource and is
 * copied into txt_PageNo, which the row formatter and the action handlers read later. Each action
 * handler runs SQL for the ticked rows and then redirects to the same page number, so the list is
 * rebuilt on a fresh request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Plurality_Company : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_Plurality;

		/// <summary>
		/// Site id copied from the session on each load; Plurality_List queries the posts with it.
		/// </summary>
		public string pub_Subid;
		/// <summary>
		/// Helper instances created with the page: ClassPub gives the string checks and the job
		/// type text, ClassOffice the session check and the job query, and ClassDB runs the update
		/// and delete statements.
		/// </summary>
		Publics ClassPub = new Publics();
		Offices ClassOffice = new Offices();
		Database ClassDB = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with only a URL ends the request, so the ToString below is never
			// reached when the session has no site id.
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			Master_Valid();
			// The list and the delete prompt are set up only on the initial request. On postbacks
			// the grid is restored from view state, which the handlers rely on so that row i still
			// matches the row the user ticked.
			if (!Page.IsPostBack)
			{
				Plurality_List();
				// A false result from the browser confirm stops the postback, so the delete
				// handler runs only when the user agrees.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 招聘会职位管理程序集------------------------------------------------------
		/// <summary>
		/// Redirects unless both session values exist and ClassOffice accepts the pair; a passing
		/// check does nothing more.
		/// </summary>
		private void Master_Valid()
		{
			if ((Session["SuperName"] != null) & (Session["Subid"] != null))
			{
				String pubSuperName = Session["SuperName"].ToString();
				String pubSubid = Session["Subid"].ToString();
				if (!ClassOffice.System_Subweb_Valid(pubSuperName,pubSubid))
					Response.Redirect("Login.aspx");
				else
				{
					//合法用户
				}
			}
			else
				Response.Redirect("Login.aspx");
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
		#endregion

		#region 列表程序集----------------------------------------------------------------
		/// <summary>
		/// Builds the current page of posts and the pager. Example: 40 posts at 15 per page give
		/// PageCount 3, and PageNo=2 shows rows 16 to 30. PageNo=7, or a value IsNumeric rejects,
		/// falls back to page 1.
		/// </summary>
		private void Plurality_List()
		{
			string pubSubid = pub_Subid;
			DataView ReaderClass;
			//此站点下所有兼职职位
			ReaderClass = ClassOffice.Offices_Plurality_JobAll(pubSubid);
			//指定对象属性
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource=ReaderClass;
			objPds.AllowPaging = true;
			// The serial number formula in Plurality_ItemDataBound also uses 15, so the two must
			// change together.
			objPds.PageSize=15;
			//分页
			int intCurrentPage;//定义PageNo
			// The range check reads PageCount, so it has to come after the data source and page
			// size are set.
			if (Request.Params["PageNo"] != null)
			{
				string strPageNo;//定义名为strPageNo的变量存放转换类型后的值
				strPageNo=ClassPub.ReplaceString(Request.Params["PageNo"].ToString());//验证参数来自外部网页
				if (ClassPub.IsNumeric(strPageNo))//判断所获参数
					if (Convert.ToInt32(strPageNo)>=1 & Convert.ToInt32(strPageNo)<=objPds.PageCount)
						intCurrentPage=Convert.ToInt32(strPageNo);
					else
						intCurrentPage=1;
				else
					intCurrentPage=1;
			}
			else
				intCurrentPage=1;
			//开始显示
			objPds.CurrentPageIndex=intCurrentPage-1;
			lbl_Page.Text="共<font color=#ff0000>"+ReaderClass.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+intCurrentPage.ToString()+"</font>页";
			// Set before DataBind so that Plurality_ItemDataBound reads the right page number; the
			// handlers also redirect back to this value.
			txt_PageNo.Text=intCurrentPage.ToString();
			// On the first page the First and Prev links get no URL and are only greyed; Next and
			// Last behave the same way on the last page.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(intCurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+System.Convert.ToString(intCurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_Plurality.DataSource=objPds;
			grd_Plurality.DataBind();
			ReaderClass.Dispose();
		}

		/// <summary>
		/// Formats each data row as it binds. Header and footer items have ItemIndex -1 and are
		/// skipped. Columns 6, 7 and 8 of the source row are read by position as job type, creation
		/// date and validity days.
		/// </summary>
		protected void Plurality_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if (e.Item.ItemIndex>= 0)
			{
				string JobProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string CreateDate=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string ValidityDays=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				int PageNo=1;
				// The serial number runs on across pages: on page 3 the third row (ItemIndex 2)
				// shows (3-1)*15+2+1 = 33.
				if (ClassPub.IsNumeric(txt_PageNo.Text.ToString()))
					PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				//显示序号
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15+e.Item.ItemIndex+1);
				//显示性质
				e.Item.Cells[3].Text=ClassPub.Plurality_JobProperty(JobProperty);
				//有效日期
				if (ValidityDays=="0")
				{
					// A validity of "0" means no end date. Any other value is added as days to the
					// creation date, so a post created on day D with 30 shows D plus 30 days as a
					// short date.
					e.Item.Cells[5].Text="(长期有效)";
					e.Item.Cells[5].ForeColor=Color.Gray;
				}
				else
					e.Item.Cells[5].Text=System.Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
				//审核显示
				if (e.Item.Cells[6].Text=="0")
				{
					// Cell 6 already holds the bound text for that column; "0" becomes a red cross
					// and anything else a tick.
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
				else
					e.Item.Cells[6].Text="√";
			}
		}
		
		/// <summary>
		/// Only redirects. Plurality_List checks the range on the next request, so an out-of-range
		/// entry shows page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo;
			strPageNo=ClassPub.ReplaceString(txt_PageNo.Text.ToString());//转换表单输入的PageNo
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPageNo.ToString());
		}
		#endregion

		#region 站点拥护删除------------------------------------------------------------
		/// <summary>
		/// Walks the rows restored from view state; DataKeys[i] is the key for row i, converted to
		/// int before it goes into the statement. No ticked row means no database call, and
		/// afterwards the redirect reuses txt_PageNo so the same page reloads.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string SqlStr;
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Pluid=System.Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Chk_Pluid=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Chk_Pluid.Checked)
				{
					SqlStr="Delete [bst_Company_Plurality] Where Pluid="+Pluid.ToString();
					ClassDB.UpdateData(SqlStr);				
				}
			}
			//返回数据
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//设置选中职位的标志
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string SqlStr;
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Pluid=System.Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Chk_Pluid=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Chk_Pluid.Checked)
				{
					// Sets JobFlag to 1 for each ticked post by its key, one statement per post,
					// with the same loop and redirect as the delete handler.
					SqlStr="Update [bst_Company_Plurality] Set JobFlag=1 Where Pluid="+Pluid.ToString();
					ClassDB.UpdateData(SqlStr);				
				}
			}
			//返回数据
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		//取消选中职位的标志
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			string SqlStr;
			for(int i=0;i<grd_Plurality.Items.Count;i++)
			{
				int Pluid=System.Convert.ToInt32(grd_Plurality.DataKeys[i].ToString());
				CheckBox Chk_Pluid=(CheckBox) grd_Plurality.Items[i].FindControl("chk_Pluid");
				if (Chk_Pluid.Checked)
				{
					// Sets JobFlag back to 0 for each ticked post, otherwise working like the flag
					// handler above.
					SqlStr="Update [bst_Company_Plurality] Set JobFlag=0 Where Pluid="+Pluid.ToString();
					ClassDB.UpdateData(SqlStr);				
				}
			}
			//返回数据
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

	}
}
