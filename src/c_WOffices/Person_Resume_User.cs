/*
 * Lists the resumes of one person, chosen by the Perid query parameter and limited to the
 * session's Subid, in a paged grid of 15 rows, and lets the user approve, unapprove or delete the
 * checked resumes. Page_Load checks the session and permission, then on the first request
 * Get_ResumeList runs the joined query, wraps it in a PagedDataSource, writes the page summary and
 * navigation links, and binds the grid. ResumeList_ItemDataBound formats each row by column
 * position and reads the current page back from txt_PageNo, which Get_ResumeList sets before
 * binding. Every button handler ends by redirecting to the same Perid and a page number, so the
 * list is rebuilt on a fresh request.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class Person_Resume_User : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page ; 
		protected System.Web.UI.WebControls.HyperLink hyl_First ; 
		protected System.Web.UI.WebControls.HyperLink hyl_Prev ; 
		protected System.Web.UI.WebControls.HyperLink hyl_Next ; 
		protected System.Web.UI.WebControls.HyperLink hyl_Last ; 
		protected System.Web.UI.WebControls.TextBox txt_PageNo ; 
		protected System.Web.UI.WebControls.Button btn_GoPage ; 
		protected System.Web.UI.WebControls.Button btn_Delete ; 
		protected System.Web.UI.WebControls.Button btn_SendMail ; 
		protected System.Web.UI.WebControls.Button btn_Flag ; 
		protected System.Web.UI.WebControls.Button btn_NoFlag ; 
		protected System.Web.UI.WebControls.DataGrid grd_ResumeList ; 

		/// <summary>
		/// Subid from the session, set in Page_Load before anything else runs; Get_ResumeList uses
		/// it to restrict the query to that subweb.
		/// </summary>
		public string pub_Subid ; 
		DranoVio.Components.Publics publics = new DranoVio.Components.Publics();
		DranoVio.Components.Offices offices = new DranoVio.Components.Offices();	
		DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
		DranoVio.Components.Database database = new DranoVio.Components.Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect ends the request here, so the ToString below is not reached when
			// Subid is missing.
			if (Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			// The permission check runs on every request; list binding only on the first request,
			// postbacks rely on view state and the button handlers redirect.
			this.Check_Power();
			if (!this.Page.IsPostBack)
			{	
				this.Get_ResumeList();
	
				// Returning false from the confirm dialog cancels the postback, so the matching
				// click handler does not run.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消审核选中的简历？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region Check_Power 权限判断
		/// <summary>
		/// Requires both SuperName and Subid in the session and asks offices.System_Subweb_Valid
		/// whether that pair is valid; any failure sends the user to the login page.
		/// </summary>
		private void Check_Power()
		{
			if (Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			else
			{
				string superName,subid;
				superName=Session["SuperName"].ToString();
				subid=Session["Subid"].ToString();
                if (!offices.System_Subweb_Valid(superName,subid))
                    Response.Redirect("Login.aspx");
			}
		}
		#endregion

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
        
		#region Get_ResumeList 显示简历列表
		private void Get_ResumeList()
		{
			string sql;
			string perid,subid;
			perid="0";
			// Perid stays 0 when it is missing or not numeric; the value goes into the SQL and
			// into every paging link, so the links stay on the same person.
			if (Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString()))
				perid=publics.ReplaceString(Request.Params["Perid"].ToString());	
			subid=pub_Subid;
			// Column order matters: ResumeList_ItemDataBound reads VisitState, Flag, cnResume,
			// enResume, ResumeLevel and enResumeLevel by index 6 to 11, so adding or moving a
			// column here shifts those indexes.
			sql="Select r.Resid,a.Perid,a.Username,b.RealName,r.ResumeName,r.VisitNum,r.VisitState,r.Flag,r.cnResume,r.enResume,r.ResumeLevel,r.enResumeLevel,r.UpdateDate From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Inner Join [bst_Person_Basic] As b On r.Perid=b.Perid Where a.Perid="+perid+" And a.Subid="+subid+" Order By r.UpdateDate Desc";
			DataView rawData;
			rawData=database.ReaderDataView(sql);
			
			//分页设置开始
			PagedDataSource pagedData=new PagedDataSource();
			pagedData.DataSource=rawData;
			pagedData.AllowPaging=true;
			// The page size of 15 is also written into the row numbering in
			// ResumeList_ItemDataBound; both must change together.
			pagedData.PageSize=15;
			int pageNo;
			pageNo=1;
			if (Request.Params["PageNo"]!=null)
			{
				string pageParam;
				pageParam=publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (publics.IsNumeric(pageParam))
				{
					// A PageNo that is not numeric or is outside 1..PageCount leaves page 1; for
					// example 31 rows give 3 pages, so PageNo=4 shows page 1.
					if (Convert.ToInt32(pageParam)>=1 && Convert.ToInt32(pageParam)<=pagedData.PageCount)
						pageNo=Convert.ToInt32(pageParam);
				}
			}
			// CurrentPageIndex is zero-based, while pageNo, the label and the links are one-based.
			pagedData.CurrentPageIndex=pageNo-1;
			// Summary of total rows, page count and current page; txt_PageNo is set right after to
			// the same page, which ResumeList_ItemDataBound reads during the DataBind below and
			// the action handlers reuse in their redirect.
			lbl_Page.Text="共<font color=#ff0000>"+rawData.Count.ToString()+"</font>条 分<font color=#ff0000>"+pagedData.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+pageNo.ToString()+"</font>页";
			
			//首页和上页的处理	
			txt_PageNo.Text=pageNo.ToString();
			// On the first page the First and Prev links get no NavigateUrl and are only greyed;
			// otherwise they point to page 1 and pageNo-1 with the same Perid.
			if (!pagedData.IsFirstPage)
			{					
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+Convert.ToString(pageNo-1);
			}
			else
			{			
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			//尾页和下页的处理	
			if (!pagedData.IsLastPage)
			{
				// Next and Last point to pageNo+1 and PageCount; on the last page they are greyed
				// instead.
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+Convert.ToString(pageNo+1);	
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+pagedData.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			//分页设置结束

			grd_ResumeList.DataSource=pagedData;
			grd_ResumeList.DataBind();
			// The view is disposed only after DataBind, which is when the grid reads it.
			rawData.Dispose();
		}
		#endregion

        /// <summary>
        /// Formats each grid item during binding; ItemIndex is -1 for header and footer items, so
        /// only data rows are handled, and the ItemArray indexes follow the column order of the
        /// query in Get_ResumeList.
        /// </summary>
        protected void ResumeList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_Language = (Label)e.Item.FindControl("lbl_Language");
                Label lbl_ResumeLevel = (Label)e.Item.FindControl("lbl_ResumeLevel");
                string cnResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string enResume = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string cnResumeLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string enResumeLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string visitState = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();

                // Row numbers continue across pages: on page 3 the first row gets (3-1)*15+0+1 =
                // 31.
                int pageNo;
                pageNo = 1;
                if (publics.IsNumeric(txt_PageNo.Text.ToString()))
                    pageNo = Convert.ToInt32(txt_PageNo.Text.ToString());

                //设置顺序代码
                e.Item.Cells[0].Text = Convert.ToString((pageNo - 1) * 15 + e.Item.ItemIndex + 1);

                //处理简历语言
                lbl_Language.Text = "";
                // A resume flagged for both languages shows both words, Chinese first.
                if (cnResume == "1")
                    lbl_Language.Text += "中文 ";
                // Below, the star image uses enResumeLevel only when the resume is English only
                // (enResume 1, cnResume 0); every other case, including both or neither language,
                // uses the Chinese level.
                if (enResume == "1")
                    lbl_Language.Text += "英文 ";

                //处理简历完整度
                if (enResume == "1" && cnResume == "0")
                    lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + enResumeLevel + ".gif width=55 height=10 alt=简历完整度：" + publics.Resume_Level(enResumeLevel) + ">";
                else
                    lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + cnResumeLevel + ".gif width=55 height=10 alt=简历完整度：" + publics.Resume_Level(cnResumeLevel) + ">";

                //处理简历权限
                e.Item.Cells[6].Text = "<img src=../Images/Resume/Icon3_Lock" + visitState + ".gif width=16 height=15 alt=" + publics.Resume_VisitState(visitState) + ">";

                //处理审核
                if (flag == "1")
                    e.Item.Cells[8].Text = "√";
                else
                {
                    // Unapproved resumes get a red cross in column 8, approved ones a check mark.
                    e.Item.Cells[8].Text = "×";
                    e.Item.Cells[8].ForeColor = Color.Red;
                }
            }
        }
 
		#region btn_GoPage_Click 转到指定的页
		/// <summary>
		/// Redirects with whatever text is in txt_PageNo; Get_ResumeList then accepts it only if it
		/// is numeric and in range, otherwise page 1 is shown.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pageText,perid;
			perid="0";
			if (Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString()))
				perid=publics.ReplaceString(Request.Params["Perid"].ToString());
			
			pageText=publics.ReplaceString(txt_PageNo.Text.ToString());
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+pageText.ToString());			
		}
		#endregion
		
		#region btn_Flag_Click 设置为审核通过
		/// <summary>
		/// Sets Flag=1 for each checked row on the current page, taking DataKeys[i] as the Resid of
		/// item i, then redirects to the same page so the grid reloads with the new state.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			string perid;
			perid="0";
			if (Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString()))
				perid=publics.ReplaceString(Request.Params["Perid"].ToString());
			int i;
			int resid;
			
			CheckBox chkResid;
			for(i=0;i<grd_ResumeList.Items.Count;i++)
			{
				resid=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				chkResid=(CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if (chkResid.Checked)
					database.UpdateData("Update [bst_Person_Resume] Set Flag=1 Where Resid="+resid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
		
		#region btn_NoFlag_Click 设置为未通过审核
		/// <summary>
		/// Same loop as btn_Flag_Click, but sets Flag=0 for the checked rows.
		/// </summary>
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{

			string perid;
			perid="0";
			if (Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString()))
				perid=publics.ReplaceString(Request.Params["Perid"].ToString());
			int i;
			int resid;
			
			CheckBox chkResid;
			for(i=0;i<grd_ResumeList.Items.Count;i++)
			{
				resid=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				chkResid=(CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if (chkResid.Checked)
					database.UpdateData("Update [bst_Person_Resume] Set Flag=0 Where Resid="+resid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region btn_Delete_Click 删除选中的简历
		/// <summary>
		/// Deletes each checked resume through offices.Offices_Person_ResumeDelete, then recounts
		/// the person's resumes into bst_Person_Account.ResumeNum and stamps ResumeUpdateDate; the
		/// recount runs after every deletion, so the stored count reflects the rows left.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string perid;
			perid="0";
			if (Request.Params["Perid"]!=null && publics.IsNumeric(Request.Params["Perid"].ToString()))
				perid=publics.ReplaceString(Request.Params["Perid"].ToString());
			int i;
			int resid;
			
			CheckBox chkResid;
			for(i=0;i<grd_ResumeList.Items.Count;i++)
			{
				resid=Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				chkResid=(CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
				if (chkResid.Checked)
				{
					offices.Offices_Person_ResumeDelete(resid.ToString());
					//更新明细表
					database.UpdateData("Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid="+perid+"),ResumeUpdateDate=Getdate() Where Perid="+perid);
				}
			}
			// Returns to the same page number; if the deletions leave fewer pages, Get_ResumeList
			// falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Perid="+perid+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

	}
}
