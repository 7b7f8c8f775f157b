/*
 * Lists resumes that match filter values from the request, 15 to a page, in a DataGrid, and lets a
 * permitted manager approve, unapprove or delete the rows they tick. Every request first passes
 * Security_Valid. On the first load, ResumeList reads the filters, fetches a DataView from
 * Offices_Person_ResumeSearch, pages it and builds navigation links that carry every filter
 * forward. ResumeList_ItemDataBound then formats each row, and it relies on txt_PageNo having
 * already been set for the current page. The Go button and the three action buttons post back and
 * then redirect, so the list is always rebuilt by a fresh GET from the query string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	/// <summary>
    /// Person_Resume_SearchResult 的摘要说明。
	/// </summary>
    public class Person_Resume_SearchResult : System.Web.UI.Page
	{
        #region 页面控件
        /// <summary>
        /// Paging controls: a label for the totals, four links for first, previous, next and last,
        /// a page-number box with its Go button, the action buttons and the result grid.
        /// </summary>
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
        #endregion

		#region 组件实例化
        /// <summary>
        /// Helper objects created anew for each page instance: bsp cleans and checks request
        /// values, bso checks rights and runs searches and deletes, and bsd runs SQL text against
        /// the database.
        /// </summary>
        Publics bsp = new Publics();  
        Offices bso = new Offices();  
        Systems bst = new Systems();
        Database bsd = new Database();  
		#endregion	

		/// <summary>
		/// Runs on every request, postbacks included, so the permission check also guards the
		/// button handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
            //权限验证
            Security_Valid();
            // The list is bound only on the first GET, because each button handler redirects
            // instead of rebinding after a postback.
            if (!Page.IsPostBack)
            {
                //简历列表
                ResumeList();
                // Only these two buttons ask for a browser confirmation; approving with btn_Flag
                // posts back straight away. WebControl attributes are held in view state, so they
                // stay in place on later postbacks.
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消审核选中的简历？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");              
            }
		}

        #region 权限验证
        /// <summary>
        /// 权限验证
        /// </summary>
        private void Security_Valid()
        {
            // All three session values must exist before anything else is checked; if any one is
            // missing, the session is dropped and the user is sent to the login page.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string Name = Session["SuperName"].ToString();
                string SuperCode = Session["SuperCode"].ToString();
                string SuperSet = Session["SuperSet"].ToString();
            
                // Checks the name and code against the manager records. If that check fails, the
                // session is abandoned, just as when a session value is missing.
                if (bso.Security_Manage_Valid(Name, SuperCode))
                {
                    // A valid manager whose SuperSet string does not contain "0306" is sent to the
                    // error page instead of seeing the list. The one-argument Response.Redirect
                    // ends the response, so Page_Load does not go on.
                    if (SuperSet.IndexOf("0306") < 0)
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
        #endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit so that Page_Load is attached to Load
		/// before the page lifecycle raises that event.
		/// </summary>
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

        #region  简历搜索记录列表
        /// <summary>
        /// Builds the filter set, runs the search, chooses the page and binds the grid. PlanSort is
        /// fixed at "0" and is passed to the search as the sort choice.
        /// </summary>
        private void ResumeList()
        {            
            //排序
            string PlanSort="0";
            
            //搜索参数-初始化
            string JobType;  
            string WishWorkPlace;
            // Numeric filters default to "0" when they are absent or fail IsNumeric. JobType,
            // WishWorkPlace and Key default to an empty string instead, so every argument passed
            // to the search is non-null.
            string Trade="0";
            string JobProperty="0";
            string Degree="0";     
            string WorkYears="0";
            string Sex="0";
            string MinAge="0";
            string MaxAge="0";
            string Language="0";
            string VisitState="0";     
            string PublishDate="0";
            string Key;
            //职位类型
            if (Request.Params["JobType"] != null)
            {
                // JobType and WishWorkPlace are accepted without the IsNumeric test, so any text
                // passed through ReplaceString reaches the search.
                JobType = bsp.ReplaceString(Request.Params["JobType"].ToString());

            }
            else { JobType = ""; }
            //工作地点
            if (Request.Params["WishWorkPlace"] != null)
            {
                WishWorkPlace = bsp.ReplaceString(Request.Params["WishWorkPlace"].ToString());
            }
            else { WishWorkPlace = ""; }
            //从事行业
            if (Request.Params["Trade"] != null && bsp.IsNumeric(Request.Params["Trade"].ToString()))
            {
                Trade = bsp.ReplaceString(Request.Params["Trade"].ToString());
            }
            //工作性质
            if (Request.Params["JobProperty"] != null && bsp.IsNumeric(Request.Params["JobProperty"].ToString()))
            {
                JobProperty = bsp.ReplaceString(Request.Params["JobProperty"].ToString());
            }
            //最低学历
            if (Request.Params["Degree"] != null && bsp.IsNumeric(Request.Params["Degree"].ToString()))
            {
                Degree = bsp.ReplaceString(Request.Params["Degree"].ToString());
            }
            //工作年限
            if (Request.Params["WorkYears"] != null)
            {
                // WorkYears is the only filter that defaults to "0" yet takes any text, because it
                // skips the IsNumeric check used for the other numeric filters.
                WorkYears = bsp.ReplaceString(Request.Params["WorkYears"].ToString());
            }
            //性别要求
            if (Request.Params["Sex"] != null && bsp.IsNumeric(Request.Params["Sex"].ToString()))
            {
                Sex = bsp.ReplaceString(Request.Params["Sex"].ToString());
            }
            //年龄要求(起)
            if (Request.Params["MinAge"] != null && bsp.IsNumeric(Request.Params["MinAge"].ToString()))
            {
                MinAge = bsp.ReplaceString(Request.Params["MinAge"].ToString());
            }
            //年龄要求(止)
            if (Request.Params["MaxAge"] != null && bsp.IsNumeric(Request.Params["MaxAge"].ToString()))
            {
                MaxAge = bsp.ReplaceString(Request.Params["MaxAge"].ToString());
            }
            //发布时间
            if (Request.Params["PublishDate"] != null && bsp.IsNumeric(Request.Params["PublishDate"].ToString()))
            {
                PublishDate = bsp.ReplaceString(Request.Params["PublishDate"].ToString());
            }
            //外语要求
            if (Request.Params["Language"] != null && bsp.IsNumeric(Request.Params["Language"].ToString()))
            {
                Language = bsp.ReplaceString(Request.Params["Language"].ToString());
            }
            //访问权限
            if (Request.Params["VisitState"] != null && bsp.IsNumeric(Request.Params["VisitState"].ToString()))
            {
                VisitState = bsp.ReplaceString(Request.Params["VisitState"].ToString());
            }
            //关键字
            if (Request.Params["Key"] != null)
            {
                Key = bsp.ReplaceString(Request.Params["Key"].ToString());
            }
            else { Key = ""; }
            
            DataView dv;
            // The search returns a DataView. Its Count gives the total shown in lbl_Page, and it
            // is disposed once the grid has been bound.
            dv = bso.Offices_Person_ResumeSearch(JobType, WishWorkPlace, Trade, JobProperty, Degree, WorkYears, Sex, MinAge, MaxAge, Language, VisitState, PublishDate, Key, PlanSort);
            
            //绑定数据到列表
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = dv;
            objPds.AllowPaging = true;
            // The page size of 15 is repeated in ResumeList_ItemDataBound for row numbering, so
            // both values must be changed together.
            objPds.PageSize = 15;
            
            int CurrentPage = 1;
            string PageNo;
            
            // PageNo is accepted only if it is numeric and lies between 1 and PageCount. Anything
            // else, including 0 or a value past the last page, leaves CurrentPage at 1.
            if (Request.Params["PageNo"] != null)
            {
                PageNo = bsp.ReplaceString(Request.Params["PageNo"].ToString());
                if (bsp.IsNumeric(PageNo))
                {
                    if (System.Convert.ToInt32(PageNo) >= 1 && System.Convert.ToInt32(PageNo) <= objPds.PageCount)
                    {
                        CurrentPage = System.Convert.ToInt32(PageNo);
                    }
                }
            }
            // PagedDataSource counts pages from zero, so page 3 from the URL becomes index 2.
            objPds.CurrentPageIndex = CurrentPage - 1;


            // Label显示页数等等
            lbl_Page.Text = "共<font color=#ff0000>" + dv.Count + "</font>条 分<font color=#ff0000>" + objPds.PageCount + "</font>页 | 当前<font color=#ff0000>" + CurrentPage + "</font>页";
            // This must be set before DataBind below, because ResumeList_ItemDataBound reads this
            // box to number the rows.
            txt_PageNo.Text = CurrentPage.ToString();

            //首页
            if (!objPds.IsFirstPage)
            {
                // Each link rebuilds the full query string with the cleaned filter values and
                // URL-encodes only Key, so the next request runs the same search on another page.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WishWorkPlace=" + WishWorkPlace + "&Trade=" + Trade + "&JobProperty=" + JobProperty + "&Degree=" + Degree + "&WorkYears=" + WorkYears + "&Sex=" + Sex + "&MinAge=" + MinAge + "&MaxAge=" + MaxAge + "&Language=" + Language + "&PublishDate=" + PublishDate + "&VisitState=" + VisitState + "&Key=" + Server.UrlEncode(Key) + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WishWorkPlace=" + WishWorkPlace + "&Trade=" + Trade + "&JobProperty=" + JobProperty + "&Degree=" + Degree + "&WorkYears=" + WorkYears + "&Sex=" + Sex + "&MinAge=" + MinAge + "&MaxAge=" + MaxAge + "&Language=" + Language + "&PublishDate=" + PublishDate + "&VisitState=" + VisitState + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + System.Convert.ToString(CurrentPage - 1) + "";
            }
            else
            {
                // On the first page, First and Prev get no NavigateUrl and are only greyed out.
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            //尾页
            if (!objPds.IsLastPage)
            {
                // For example, 31 rows give PageCount 3. From page 2, Next points to PageNo=3 and
                // Last also points to PageNo=3; on page 3 both links are greyed instead.
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WishWorkPlace=" + WishWorkPlace + "&Trade=" + Trade + "&JobProperty=" + JobProperty + "&Degree=" + Degree + "&WorkYears=" + WorkYears + "&Sex=" + Sex + "&MinAge=" + MinAge + "&MaxAge=" + MaxAge + "&Language=" + Language + "&PublishDate=" + PublishDate + "&VisitState=" + VisitState + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + System.Convert.ToString(CurrentPage + 1) + "";
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WishWorkPlace=" + WishWorkPlace + "&Trade=" + Trade + "&JobProperty=" + JobProperty + "&Degree=" + Degree + "&WorkYears=" + WorkYears + "&Sex=" + Sex + "&MinAge=" + MinAge + "&MaxAge=" + MaxAge + "&Language=" + Language + "&PublishDate=" + PublishDate + "&VisitState=" + VisitState + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + objPds.PageCount.ToString() + "";
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            // The grid binds to the paged source, so it only creates items for the 15 or fewer
            // rows of the current page.
            grd_ResumeList.DataSource = objPds;
            grd_ResumeList.DataBind();
            dv.Dispose();
        }
        #endregion

        #region  简历绑定记录列表
        protected void ResumeList_ItemDataBound(Object sender, DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1, so only data rows are formatted.
            if (e.Item.ItemIndex >= 0)
            {
                //解释说明
                Label lbl_Language = (Label)e.Item.FindControl("lbl_Language");
                Label lbl_ResumeLevel = (Label)e.Item.FindControl("lbl_ResumeLevel");

                // Row fields are read by position in the search result (columns 6 to 11), so a
                // change to the column order of Offices_Person_ResumeSearch would silently change
                // what these cells show.
                string CNLanguage = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string ENLanguage = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string ResumeLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string ResumeImp = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string VisitState = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                int CurrentPage = 1;

                // The page number comes from txt_PageNo, which ResumeList sets before binding; a
                // non-numeric value falls back to page 1.
                if (bsp.IsNumeric(txt_PageNo.Text.ToString()))
                {
                    CurrentPage = System.Convert.ToInt32(txt_PageNo.Text.ToString());
                }
                // Gives the row number across all pages: on page 3, ItemIndex 4 shows (3-1)*15+4+1
                // = 35.
                e.Item.Cells[0].Text = System.Convert.ToString(((CurrentPage - 1) * 15) + e.Item.ItemIndex + 1);

                
                // Columns 8 and 9 are compared against "1". Both, one or neither language word may
                // appear, and the text is cleared first so that each row starts from empty.
                lbl_Language.Text = "";
                if (CNLanguage == "1")
                {
                    lbl_Language.Text = lbl_Language.Text + "中文 ";
                }
                if (ENLanguage == "1")
                {
                    lbl_Language.Text = lbl_Language.Text + "英文 ";
                }
                // Only when column 9 is "1" and column 8 is "0" does the star image use column 11.
                // Every other combination, including both set, uses column 10, and that value also
                // selects the image file.
                if (ENLanguage == "1" && CNLanguage == "0")
                {
                    lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + ResumeImp + ".gif width=55 height=10 alt=简历完整度：" + bsp.Resume_Level(ResumeImp) + ">";
                }
                else
                {
                    lbl_ResumeLevel.Text = "<img src=../Images/Resume/Star1_" + ResumeLevel + ".gif width=55 height=10 alt=简历完整度：" + bsp.Resume_Level(ResumeLevel) + ">";
                }

                // Cell 6 is replaced by a lock icon chosen by column 6, with alt text from
                // Resume_VisitState.
                e.Item.Cells[6].Text = "<img src=../Images/Resume/Icon3_Lock" + VisitState + ".gif width=16 height=15 alt=" + bsp.Resume_VisitState(VisitState) + ">";
                // Cell 8 shows a tick only when column 7 is exactly "1"; any other value,
                // including an empty one, shows a red cross.
                if (Flag == "1")
                {
                    e.Item.Cells[8].Text = "√";
                }
                else
                {
                    e.Item.Cells[8].Text = "×";
                    e.Item.Cells[8].ForeColor = System.Drawing.Color.Red;
                }
            }
        }
        #endregion

        #region  前往页面
        /// <summary>
        /// Re-reads the same filters from the current request, using the same rules as ResumeList,
        /// and redirects with the page number typed into txt_PageNo. The two parsing blocks must
        /// stay in step or paging will drop or change filters.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string PageNo;
            
            //搜索参数-初始化
            string JobType;            
            string WishWorkPlace;
            // Same defaults as in ResumeList: "0" for numeric filters that are missing or not
            // numeric.
            string Trade="0";
            string JobProperty="0";
            string Degree="0";
            string WorkYears="0";
            string Sex="0";
            string MinAge="0";
            string MaxAge="0";
            string Language="0";
            string VisitState="0";            
            string PublishDate="0";
            string Key; 

            //职位类型
            if (Request.Params["JobType"] != null)
            {
                JobType = bsp.ReplaceString(Request.Params["JobType"].ToString());

            }
            else { JobType = ""; }
            //工作地点
            if (Request.Params["WishWorkPlace"] != null)
            {
                WishWorkPlace = bsp.ReplaceString(Request.Params["WishWorkPlace"].ToString());
            }
            else { WishWorkPlace = ""; }
            //从事行业
            if (Request.Params["Trade"] != null && bsp.IsNumeric(Request.Params["Trade"].ToString()))
            {
                Trade = bsp.ReplaceString(Request.Params["Trade"].ToString());
            }
            //工作性质
            if (Request.Params["JobProperty"] != null && bsp.IsNumeric(Request.Params["JobProperty"].ToString()))
            {
                JobProperty = bsp.ReplaceString(Request.Params["JobProperty"].ToString());
            }
            //最低学历
            if (Request.Params["Degree"] != null && bsp.IsNumeric(Request.Params["Degree"].ToString()))
            {
                Degree = bsp.ReplaceString(Request.Params["Degree"].ToString());
            }
            //工作年限
            if (Request.Params["WorkYears"] != null)
            {
                WorkYears = bsp.ReplaceString(Request.Params["WorkYears"].ToString());
            }
            //性别要求
            if (Request.Params["Sex"] != null && bsp.IsNumeric(Request.Params["Sex"].ToString()))
            {
                Sex = bsp.ReplaceString(Request.Params["Sex"].ToString());
            }
            //年龄要求(起)
            if (Request.Params["MinAge"] != null && bsp.IsNumeric(Request.Params["MinAge"].ToString()))
            {
                MinAge = bsp.ReplaceString(Request.Params["MinAge"].ToString());
            }
            //年龄要求(止)
            if (Request.Params["MaxAge"] != null && bsp.IsNumeric(Request.Params["MaxAge"].ToString()))
            {
                MaxAge = bsp.ReplaceString(Request.Params["MaxAge"].ToString());
            }
            //发布时间
            if (Request.Params["PublishDate"] != null && bsp.IsNumeric(Request.Params["PublishDate"].ToString()))
            {
                PublishDate = bsp.ReplaceString(Request.Params["PublishDate"].ToString());
            }
            //外语要求
            if (Request.Params["Language"] != null && bsp.IsNumeric(Request.Params["Language"].ToString()))
            {
                Language = bsp.ReplaceString(Request.Params["Language"].ToString());
            }
            //访问权限
            if (Request.Params["VisitState"] != null && bsp.IsNumeric(Request.Params["VisitState"].ToString()))
            {
                VisitState = bsp.ReplaceString(Request.Params["VisitState"].ToString());
            }
            //关键字
            if (Request.Params["Key"] != null)
            {
                Key = bsp.ReplaceString(Request.Params["Key"].ToString());
            }
            else { Key = ""; }                
            // The typed page number is not range-checked here; ResumeList checks it after the
            // redirect and falls back to page 1 if it is out of range.
            PageNo = bsp.ReplaceString(txt_PageNo.Text.ToString());
            // The redirect turns the postback into a GET, so ResumeList runs in the !IsPostBack
            // branch with the new PageNo.
            Response.Redirect(Request.CurrentExecutionFilePath + "?JobType=" + JobType + "&WishWorkPlace=" + WishWorkPlace + "&Trade=" + Trade + "&JobProperty=" + JobProperty + "&Degree=" + Degree + "&WorkYears=" + WorkYears + "&Sex=" + Sex + "&MinAge=" + MinAge + "&MaxAge=" + MaxAge + "&Language=" + Language + "&PublishDate=" + PublishDate + "&VisitState=" + VisitState + "&Key=" + Server.UrlEncode(Key) + "&PageNo=" + PageNo + "");
        }
        #endregion       

        #region  审核
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            // Items and DataKeys share index order, so DataKeys[i] holds the Resid of the grid row
            // whose checkbox is read. Both are restored from view state on postback.
            for (int i = 0; i < grd_ResumeList.Items.Count; i++)
            {

                int Resid = System.Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
                CheckBox chk = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
                if (chk.Checked)
                {
                    // Each checked row is updated with its own statement; unchecked rows are left
                    // as they are.
                    bsd.UpdateData("Update [bst_Person_Resume] Set Flag=1 Where Resid=" + Resid + "");
                }
            }
            // Redirecting to the same URL reloads the same filters and page, so the grid shows the
            // changed Flag values.
            Response.Redirect(Request.RawUrl);
        }
        #endregion        

        #region  取消审核
        /// <summary>
        /// Mirror of btn_Flag_Click: it sets Flag to 0 for each checked row and then reloads the
        /// same URL.
        /// </summary>
        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_ResumeList.Items.Count; i++)
            {                
                int Resid = System.Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
                CheckBox chk = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
                if (chk.Checked)
                {
                    bsd.UpdateData("Update [bst_Person_Resume] Set Flag=0 Where Resid=" + Resid + "");
                }
            }
            Response.Redirect(Request.RawUrl);
        }
        #endregion        

        #region  删除简历
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string Perid;
            SqlDataReader dr;
            for (int i = 0; i < grd_ResumeList.Items.Count; i++)
            {
                // Same row walk as the approve handlers: the Resid comes from DataKeys at the
                // index of the checked item.
                int Resid = System.Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
                CheckBox chk = (CheckBox)grd_ResumeList.Items[i].FindControl("chk_Resid");
                if (chk.Checked)
                {
                    // The owning Perid is read before the delete so that the account can be
                    // updated afterwards. If ReaderRow returns null, that row is skipped.
                    dr = bsd.ReaderRow("Select Perid From [bst_Person_Resume] Where Resid=" + Resid + "");
                    if (dr!=null)
                    {
                        // The row is deleted through Offices_Person_ResumeDelete. Perid is then
                        // taken from the reader opened before the delete.
                        bso.Offices_Person_ResumeDelete(Resid.ToString());
                        Perid = dr["Perid"].ToString();
                        // Recounts the owner's remaining resumes rather than decrementing, so
                        // ResumeNum matches the table even when several of the owner's resumes are
                        // deleted in one pass; the update date is also reset.
                        bsd.UpdateData("Update [bst_Person_Account] Set ResumeNum=(Select Count(Resid) From [bst_Person_Resume] Where Perid=" + Perid + "),ResumeUpdateDate=Getdate() Where Perid=" + Perid + "");
                        dr.Close();
                    }
                    
                }
            }
            // Reloads the current URL, so the list is searched again without the deleted rows; the
            // requested page still falls back to 1 if it no longer exists.
            Response.Redirect(Request.RawUrl);
        }
        #endregion

    }
}
