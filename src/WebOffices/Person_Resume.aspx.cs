/*
 * Shows resumes in pages of 15 and lets an administrator approve, unapprove or delete the checked
 * ones. ResumeList gets the rows from Offices_Person_Resume with State "0" and binds them through
 * a PagedDataSource, and ResumeList_ItemDataBound formats each row. The current page number is
 * kept in txt_PageNo, which the row numbering and every bulk handler read. Each bulk action
 * updates the database row by row, then redirects to the same page number. The redirect makes the
 * list rebuild on a fresh GET rather than keep stale postback data.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using DranoVio.Components;

	/// <summary>
	///是列表
	/// </summary>
	public class Person_Resume: System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.DataGrid grd_ResumeList;

		private Publics pu = new Publics();
		private Offices bll = new Offices();
		private Systems pm = new Systems();
		private Database dr = new Database();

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
		///设计器支持所需的方法 – 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 页面初始加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// ManageCheck runs on postbacks as well, so the bulk handlers are guarded. The confirm
			// prompts go only on the unapprove and delete buttons; approving asks nothing.
			ManageCheck();
			if(!Page.IsPostBack)
			{
				ResumeList();
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消审核选中的简历？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#endregion

		#region 管理身份验证
		/// <summary>
		/// All three session values must be present and Security_Manage_Valid must accept the name
		/// and code, or the session is abandoned and the browser goes to Login.aspx. A valid
		/// administrator whose permission string lacks "0302" is sent to Error.aspx with Param=9001
		/// instead.
		/// </summary>
		private void ManageCheck()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string Name = Session["SuperName"].ToString();
				string Code = Session["SuperCode"].ToString();
				string Set  = Session["SuperSet"].ToString();
	
				if(bll.Security_Manage_Valid(Name,Code))
				{
					if(Set.IndexOf("0302") < 0)
						Response.Redirect("Error.aspx?Param=9001");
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
		#endregion
		
		#region 记录列表
		/// <summary>
		/// With 31 rows, PageCount is 3 and PageNo=3 shows only row 31. PageNo=4, 0 or a non-number
		/// falls back to page 1, because only a numeric value from 1 to PageCount is taken.
		/// </summary>
		private void ResumeList()
		{	
			//获取提交的参数
			string State = "0";

			//绑定记录列表
			DataView dv = bll.Offices_Person_Resume(State);
			PagedDataSource pg = new PagedDataSource();
			pg.DataSource = dv;
			pg.AllowPaging = true;
			pg.PageSize = 15;

			int CurrentPage = 1;	//当前页码
			if(Request.Params["PageNo"] != null)
			{
				string PageNo = pu.ReplaceString(Request.Params["PageNo"].ToString());
				if(pu.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=pg.PageCount)
					CurrentPage = Convert.ToInt32(PageNo);
			}
			pg.CurrentPageIndex = CurrentPage - 1;

			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pg.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + CurrentPage.ToString() + "</font>页";
			// txt_PageNo carries the current page into the postback. ResumeList_ItemDataBound uses
			// it for row numbers, and the bulk handlers use it to return to the same page.
			txt_PageNo.Text = CurrentPage.ToString();

			// On the first page the First and Prev links get no URL and are only grayed. Next and
			// Last are treated the same way on the last page.
			if(!pg.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
		 
			if(!pg.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pg.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			grd_ResumeList.DataSource = pg;
			grd_ResumeList.DataBind();
			// The view is disposed only after DataBind has read the rows.
			dv.Dispose();
		}
		#endregion

		#region 绑定记录列表
		/// <summary>
		/// ItemIndex is -1 for header and footer items, so only data rows are formatted. The values
		/// are taken by position (6 to 11) in the row's ItemArray, so any change to the column
		/// order of the source shifts what each label shows.
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex != -1)
			{
				//控件设置
				Label lbl_Language = (Label)e.Item.FindControl("lbl_Language");
				Label lbl_ResumeLevel = (Label)e.Item.FindControl("lbl_ResumeLevel");

				//变量初始化
				string cnResume   = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string enResume   = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string cnLevel    = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string enLevel    = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string VisitState = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Flag       = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

				int CurrentPage = 1;	//当前页码
				if(pu.IsNumeric(txt_PageNo.Text.ToString()))
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());

				//绑定列数值
				e.Item.Cells[0].Text = Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);	//序号

				//是否显示中文简历
				lbl_Language.Text = "";
				if(cnResume == "1")
					lbl_Language.Text += "中文 ";
				if(enResume == "1")
					lbl_Language.Text += "英文 ";

				//是否显示星型级别
				if(enResume == "1" && cnResume == "0")
					lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + enLevel + ".gif width=55 height=10 alt=简历完整度：" + pu.Resume_Level(enLevel) + ">";
				else
					lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + cnLevel + ".gif width=55 height=10 alt=简历完整度：" + pu.Resume_Level(cnLevel) + ">";

				// The lock icon file name ends in the raw VisitState value, and the approval
				// column shows a check mark for Flag "1". Any other value shows a red cross.
				e.Item.Cells[6].Text = "<img src=../Images/Resume/Icon3_Lock" + VisitState + ".gif width=16 height=15 alt=" + pu.Resume_VisitState(VisitState) + ">";
				if(Flag == "1")
					e.Item.Cells[8].Text = "√";
				else
				{
					e.Item.Cells[8].Text = "×";
					e.Item.Cells[8].ForeColor = Color.Red;
				}
			}
		}
		#endregion

		#region 绑定记录分页
		/// <summary>
		/// The typed text is passed through unchecked. ResumeList then applies the range check, so
		/// an invalid entry lands on page 1.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo = pu.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
		}
		#endregion

		#region 批量操作—审核
		/// <summary>
		/// DataKeys[i] and Items[i] refer to the same grid row, so each checked box maps to its
		/// Resid. Only rows on the current page are considered, and each gets its own UPDATE
		/// setting Flag=1.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			//设置选中记录关键字格式
			for (int i=0;i<grd_ResumeList.Items.Count;i++)
			{
				int Id = Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
                if (chk_Resid.Checked == true)
					dr.UpdateData("Update [bst_Person_Resume] Set Flag=1 Where Resid=" + Id.ToString());
			}

			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion

		#region 批量操作—取消
		/// <summary>
		/// Works like btn_Flag_Click but sets Flag=0 for each checked row of the current page.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			//设置选中记录关键字格式
			for (int i=0;i<grd_ResumeList.Items.Count;i++)
			{
				int Id = Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
                if (chk_Resid.Checked == true)
					dr.UpdateData("Update [bst_Person_Resume] Set Flag=0 Where Resid=" + Id.ToString());
			}

			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion

		#region 批量操作—删除
		/// <summary>
		/// Only a Resid that still has a row is deleted. The ResumeNum recount runs after the
		/// delete call, so it counts the owner's remaining resumes, and ResumeUpdateDate is reset
		/// to the current server time.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string SqlStr;	//数据库查询字符串
            //设置选中记录关键字格式
			for (int i=0;i<grd_ResumeList.Items.Count;i++)
			{
				int Id = Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if (chk_Resid.Checked == true)
				{
					SqlStr="Select Perid From [bst_Person_Resume] Where Resid=" + Id.ToString();
					SqlDataReader dr_Resume=dr.ReaderRow(SqlStr);
					if(dr_Resume != null)
					{
						bll.Offices_Person_ResumeDelete(Id.ToString());
						string PerId = dr_Resume["Perid"].ToString();
						dr.UpdateData("Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + PerId + "),ResumeUpdateDate=Getdate() Where Perid=" + PerId);
						dr_Resume.Close();
					}
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
