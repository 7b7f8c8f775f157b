/*
 * Lists the resumes still waiting for approval (Flag=0) whose account belongs to the session's
 * Subid, 15 to a page, and lets the user approve or delete the checked rows. Bind runs its own
 * join of resume, account and basic data, pages it by the PageNo request value, and binds
 * grd_ResumeList. ResumeList_ItemDataBound formats each bound row, and each action handler changes
 * the checked rows by their DataKeys before redirecting to the same page. Because of the filter,
 * approved resumes drop out of the list after that redirect.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	public class Person_Resume_Auditing : System.Web.UI.Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_Delete;
		protected Button btn_SendMail;
		protected Button btn_Flag;
		protected DataGrid grd_ResumeList;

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

        #region 声明全局变量
        /// <summary>
        /// Filled from the session in Page_Load and spliced into Bind's WHERE clause as a.Subid.
        /// </summary>
        public string pub_Subid;

		Publics toolBll = new Publics();
		Offices dal = new Offices();
		Systems dalsys = new Systems();
		Database dalDto = new Database();
		
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查用户是否已登录，如未登录则返回到登陆页面
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();

			Page_Valid();
			if(!Page.IsPostBack)
			{
				Bind();
				// Only the delete button gets a confirmation; approving asks nothing.
				btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
			}
		}
		
		#region 判断是否有此操作权限
		private void Page_Valid()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string paramSuperName = Session["SuperName"].ToString();
				string paramSubid = Session["Subid"].ToString();
				//验证登录信息
				if(dal.System_Subweb_Valid(paramSuperName, paramSubid))
				{
				}
				else
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

	
		#region 绑定会员简历列表
		private void Bind()
		{
			string strSQL;
			string pub_strSubid = pub_Subid;

			// The column order is what ResumeList_ItemDataBound reads by position: 6 VisitState, 7
			// Flag, 8 cnResume, 9 enResume, 10 ResumeLevel, 11 enResumeLevel. Inner joins drop
			// resumes that have no matching account or basic row.
			strSQL = "Select r.Resid,a.Perid,a.Username,b.RealName,r.ResumeName,r.VisitNum,r.VisitState,r.Flag,r.cnResume,r.enResume,r.ResumeLevel,r.enResumeLevel,r.UpdateDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where r.Flag=0 And a.Subid=" + pub_strSubid + " Order By r.UpdateDate Desc";
			//得到待审核的简历列表
			DataView dataView = dalDto.ReaderDataView(strSQL);

			//创建数据记录集
			PagedDataSource pageData = new PagedDataSource();
			//绑定
			pageData.DataSource = dataView;
			//设置是否允许打开自定义分页
			pageData.AllowPaging = true;
			//设置每页数量
			pageData.PageSize = 15;
			//设置页码索引值
			int currentPageIndex = 1;

			//1.对页面传入的参数进行判断（合法性判断）
			if(Request.Params["PageNo"] != null)
			{
				string pageIndex = toolBll.ReplaceString(Request.Params["PageNo"].ToString());

				// Accepted only if it is numeric and between 1 and PageCount; otherwise the first
				// page is shown. Example: 16 waiting resumes make 2 pages, so PageNo=3 shows page
				// 1.
				if(toolBll.IsNumeric(pageIndex) && Convert.ToInt32(pageIndex)>=1 && Convert.ToInt32(pageIndex)<=pageData.PageCount)
					currentPageIndex = Convert.ToInt32(pageIndex);
			}
			// CurrentPageIndex is zero-based.
			pageData.CurrentPageIndex = currentPageIndex-1;

			//2.进行页面样式赋值
			lbl_Page.Text = "共<font color=#ff0000>" + dataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + pageData.PageCount.ToString() + "</font>页" +
				" | 当前<font color=#ff0000>" + currentPageIndex.ToString() + "</font>页";
			// Set before DataBind, because the row numbering in ResumeList_ItemDataBound and the
			// handlers' redirects read it.
			txt_PageNo.Text = currentPageIndex.ToString();

			//3.实现数据集上一页、下一页等的跳转功能
			if(!pageData.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(currentPageIndex-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray; 
				hyl_Prev.ForeColor=Color.Gray; 
			}
			// The Next and Last links get URLs only when a later page exists; otherwise they are
			// only grayed.
			if(!pageData.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(currentPageIndex+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pageData.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray; 
				hyl_Last.ForeColor=Color.Gray; 
			}

			//4.实现数据列表的绑定
			grd_ResumeList.DataSource = pageData;
			grd_ResumeList.DataBind();

			//关闭被打开的资源
			dataView.Dispose();
		}

		//处理绑定记录项的相关事宜
		protected void ResumeList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Skips the header and footer, whose ItemIndex is -1.
			if (e.Item.ItemIndex >=0)
			{
				#region 定义实例变量
				Label pub_lbl_Language = (Label)e.Item.FindControl("lbl_Language");
				Label pub_lbl_ResumeLevel = (Label)e.Item.FindControl("lbl_ResumeLevel");

				string pub_strCnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string pub_strEnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string pub_strCnLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string pub_strEnLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				string pub_strVisitState = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string pub_strFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				#endregion

				//获得当前页数
				int pageIndex = 1;
				// Example: page 2, first row (ItemIndex 0) gives (2-1)*15+0+1 = 16; the 15 must
				// match PageSize in Bind.
				if(toolBll.IsNumeric(txt_PageNo.Text.ToString()))
					pageIndex = Convert.ToInt32(txt_PageNo.Text.ToString());
				//生成顺序序号
				e.Item.Cells[0].Text = Convert.ToString((pageIndex-1)*15 + e.Item.ItemIndex + 1);

				#region 显示简历语言
				pub_lbl_Language.Text = "";
				if(pub_strCnResume=="1")
					pub_lbl_Language.Text += "中文 ";
				if(pub_strEnResume=="1")
					pub_lbl_Language.Text += "英文 ";
				#endregion

				#region 显示简历类型及完整度
				// The English level is used only when the resume has English but not Chinese;
				// otherwise the Chinese level picks the image.
				if(pub_strEnResume=="1" && pub_strCnResume=="0")
					pub_lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + pub_strEnLevel + ".gif width=55 height=10 alt=简历完整度：" + toolBll.Resume_Level(pub_strEnLevel) + ">";
				else
					pub_lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + pub_strCnLevel + ".gif width=55 height=10 alt=简历完整度：" + toolBll.Resume_Level(pub_strCnLevel) + ">";
				#endregion

				#region 显示简历公开程度
				e.Item.Cells[6].Text = "<img src=../Images/Resume/Icon3_Lock" + pub_strVisitState + ".gif width=16 height=15 alt=" + toolBll.Resume_VisitState(pub_strVisitState) + ">";
				#endregion

				#region 显示简历审核状态
				// Bind selects only Flag=0 rows, so each bound row takes the red-cross branch.
				if(pub_strFlag=="1")
					e.Item.Cells[8].Text = "√";
				else
				{
					e.Item.Cells[8].Text = "×";
					e.Item.Cells[8].ForeColor=Color.Red;
				}
				#endregion
			}
		}
		

		#endregion

		#region 执行页面跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo =  toolBll.ReplaceString(txt_PageNo.Text.ToString());
			// Bind checks the page number again after the redirect.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());

		}
		#endregion

		#region 简历审核
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_ResumeList.Items.Count;i++)
			{
				// Row i's key comes from DataKeys[i]; the int conversion keeps the UPDATE's WHERE
				// value numeric.
				int perid = Convert.ToInt32((grd_ResumeList.DataKeys[i]).ToString());
				CheckBox chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if(chk_Resid.Checked)
					dalDto.UpdateData("Update [bst_Person_Resume] Set Flag=1 Where Resid=" + perid.ToString());
			}
			// After the redirect, the newly approved rows no longer match Flag=0 and leave the
			// list, so a page may then hold fewer rows or fall back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion

		#region 删除选择的简历
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSQL;
			for (int i=0;i<grd_ResumeList.Items.Count;i++)
			{
				int resid = Convert.ToInt32((grd_ResumeList.DataKeys[i]).ToString());
				CheckBox chk_Resid = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if(chk_Resid.Checked)
				{
					// Reads the owning Perid first, since it cannot be found once the resume is
					// deleted.
					strSQL = "Select Perid From [bst_Person_Resume] Where Resid=" + resid.ToString();
					SqlDataReader dataReaderResume;
					dataReaderResume = dalDto.ReaderRow(strSQL);
					if(dataReaderResume!=null)
					{
						dal.Offices_Person_ResumeDelete(resid.ToString());

						string strPerid = dataReaderResume["Perid"].ToString();

						// Recounts the account's remaining resumes after the delete and stamps
						// ResumeUpdateDate, keeping ResumeNum equal to the real number of rows.
						strSQL = "Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + strPerid + "),ResumeUpdateDate=Getdate() Where Perid=" + strPerid;
						dalDto.UpdateData(strSQL);
						dataReaderResume.Close();
					}
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion

	}

}
