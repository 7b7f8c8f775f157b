/*
 * Lists the member accounts for the session's Subid fifteen per page and lets an administrator act
 * on the rows they tick. On every request, Page_Load sends the visitor to Login.aspx unless the
 * session holds a Subid that Debug_User confirms against the stored SuperName. On the first
 * request, PersonList loads the rows from Offices_Person_All, picks the page from the PageNo query
 * value and binds the grid, while PersonList_ItemDataBound fills each row's display cells. The
 * button handlers walk the posted grid rows with their data keys, then update, delete or pass on
 * the ticked ids. Each handler then redirects with txt_PageNo's value, so the list is rebuilt on a
 * fresh request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DranoVio.Components;


namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Person_All 的摘要说明。
	/// </summary>
	public class Person_All : System.Web.UI.Page
	{
        /// <summary>
        /// Paging links and the page box are filled by PersonList; a link with no NavigateUrl is
        /// left grey rather than hidden.
        /// </summary>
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
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.DataGrid grd_PersonList;

        /// <summary>
        /// Set from Session["Subid"] at the start of each request and handed to Offices_Person_All
        /// by PersonList.
        /// </summary>
        public string pub_Subid;
        Publics pub = new Publics();
        Offices syt = new Offices();
        Systems sys = new Systems();
        Database dba = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect(url) ends the response, so the ToString on the next line is not
            // reached when the session value is null.
            if (Session["Subid"] == null)
            { Response.Redirect("Login.aspx"); }
            pub_Subid = Session["Subid"].ToString(); 

            // The login check runs on every request; the confirm prompts on the first request only.
            Debug_User();
            // Postbacks skip rebinding, so the button handlers read the grid rows and checkboxes
            // that came back with the form rather than a fresh query.
            if (!this.Page.IsPostBack)
            {
                PersonList();


                //自动加载
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中记录的审核资格？');");
                // When the user cancels, confirm returns false and the button does not post back,
                // so btn_Delete_Click and btn_NoFlag_Click only run after the user agrees.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }
        /// <summary>
        /// InitializeComponent attaches Page_Load to Load here, which is how Page_Load gets called
        /// at all.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        #region Web 窗体设计器生成的代码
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
        /// Both SuperName and Subid must be in the session, and System_Subweb_Valid must return
        /// true for the pair; any other case goes to Login.aspx.
        /// </summary>
        private void Debug_User()
        {
            //session为空，转到首页，重新登录
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string username = Session["SuperName"].ToString();
                string subid = Session["Subid"].ToString();
                if (syt.System_Subweb_Valid(username, subid) == false)
                { Response.Redirect("Login.aspx"); }
            }
            else//未登录
            { Response.Redirect("Login.aspx"); }

        }
        //系统所有会员列表
        private void PersonList()
        {
            //查询用户
            string subid = pub_Subid;
            // The whole result set is fetched; PagedDataSource below only picks the fifteen rows
            // of one page out of it.
            DataView RsDataSource = syt.Offices_Person_All(subid);

            //绑定查询结果
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = RsDataSource;
            objPds.AllowPaging = true;
            // The 15 here must match the 15 used for row numbering in PersonList_ItemDataBound, or
            // the numbers shown will not follow on from page to page.
            objPds.PageSize = 15;

            int CurrentPage = 1;//当前页码
            string ipage;
            if (Request.Params["PageNo"] != null)
            {
                ipage = pub.ReplaceString(Request.Params["PageNo"].ToString());
                // The page is only used if it lies inside 1..PageCount; for example, with 40 rows
                // PageCount is 3, so PageNo=5 or PageNo=abc both fall back to page 1.
                if (pub.IsNumeric(ipage) && Convert.ToInt32(ipage) >= 1 && Convert.ToInt32(ipage) <= objPds.PageCount)
                { CurrentPage = Convert.ToInt32(ipage); }
            }
            // PagedDataSource counts pages from zero, while PageNo and the label count from one.
            objPds.CurrentPageIndex = CurrentPage - 1;

            lbl_Page.Text = "共<font color=#ff0000>" + RsDataSource.Count + "</font>条"
             + " 分<font color=#ff0000>" + objPds.PageCount + "</font>页"
             + " | 当前<font color=#ff0000>" + CurrentPage + "</font>页";
            // Must be set before DataBind below, because PersonList_ItemDataBound reads this box
            // to number the rows; the button handlers also send it back in their redirect URLs.
            txt_PageNo.Text = CurrentPage.ToString();

            // On the first page, First and Prev keep no URL and turn grey; Next and Last are
            // treated the same way on the last page.
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                                     + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                                    + "?PageNo=" + Convert.ToString(CurrentPage - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                                    + "?PageNo=" + Convert.ToString(CurrentPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                                    + "?PageNo=" + objPds.PageCount;
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            grd_PersonList.DataSource = objPds;
            grd_PersonList.DataBind();

            // Runs only after DataBind has copied the rows into the grid.
            RsDataSource.Dispose();

        }
        //会员列表行绑定
        protected void PersonList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {//DataGrid事件捕获
            // Header and footer items have a negative ItemIndex, so only data rows are filled.
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_ResumeNum = (Label)e.Item.FindControl("lbl_ResumeNum");
                // Columns are read by position in the row, so the order of columns returned by
                // Offices_Person_All must stay as these indexes expect.
                string _Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();//Perid
                string _ResumeNum = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();//简历数
                string _Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();//性别
                string _Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();//学历
                string _CodeProvince = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();//省份编码
                string _CodeCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();//城市编码
                string _Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();//审核标记
                //序号
                int CurrentPage = 1;
                if (pub.IsNumeric(txt_PageNo.Text.ToString()))
                { CurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString()); }
                // Row number = (page - 1) * 15 + index + 1; for example, the fifth row (index 4)
                // on page 3 shows 35.
                e.Item.Cells[0].Text = Convert.ToString(((CurrentPage - 1) * 15) + e.Item.ItemIndex + 1);
                //编码转换
                e.Item.Cells[3].Text = pub.Person_Sex(_Sex);
                // Degree and place codes are turned into display text by the Systems calls, with
                // "1" passed as the second argument.
                e.Item.Cells[4].Text = sys.System_Degree_Read(_Degree, "1");//取得标准中文
                e.Item.Cells[5].Text = sys.System_Place_Read(_CodeProvince, _CodeCity, "1");//取得标准中文
                //简历数超链接
                if (_ResumeNum == "0")
                { lbl_ResumeNum.Text = _ResumeNum; }
                else
                { lbl_ResumeNum.Text = "<a href=Person_Resume_User.aspx?Perid=" + _Perid + " class=uline>" + _ResumeNum + "</a>"; }
                //审核情况
                if (_Flag == "1")
                { e.Item.Cells[9].Text = "√"; }
                else
                {
                    // Any flag value other than "1", including an empty one, shows a red cross.
                    e.Item.Cells[9].Text = "×";
                    e.Item.Cells[9].ForeColor = System.Drawing.Color.Red;
                }
            }
        }
        //GoPage
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The typed page is not checked here; PersonList on the next request validates it and
            // uses page 1 when it is out of range.
            string ipage = pub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()
                                + "?PageNo=" + ipage.ToString());
        }
       
        //审核会员
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            // DataKeys[i] and Items[i] refer to the same row, so each ticked box maps to its
            // Perid; one UPDATE runs for each ticked row.
            for (int i = 0; i < grd_PersonList.Items.Count;i++)
            {
                //获得Perid
                int _Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                //判断checkbox
                CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                { dba.UpdateData("Update [bst_Person_Account] Set Flag=1 Where Perid=" + _Perid.ToString()); }
            }
            // Redirecting rather than rebinding reloads the list with the new flags and stays on
            // the same page.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        //取消审核会员
        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            // Same walk as btn_Flag_Click, but each ticked row gets Flag=0.
            for (int i = 0; i < grd_PersonList.Items.Count; i++)
            {
                //获得Perid
                int _Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                //判断checkbox
                CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                { dba.UpdateData("Update [bst_Person_Account] Set Flag=0 Where Perid=" + _Perid.ToString()); }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        //初始化密码
        protected void btn_Password_Click(object sender, EventArgs e)
        {
            // Ticked ids are joined with commas; for example, ids 7 and 12 give ",7,12", and
            // Substring(1) trims this to "7,12".
            string _Param = "";
            //抽取选中的会员
            for (int i = 0; i < grd_PersonList.Items.Count; i++)
            {
                //获得 会员Perid
                int _Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                //看该条记录是否选中
                CheckBox mycheck = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (mycheck.Checked)
                {
                    _Param = _Param + "," + _Perid.ToString();
                }
            }

            if (_Param.Length > 0)
            { _Param = _Param.Substring(1); }
            else
            {
                // With nothing ticked, the script shows an alert and steps the browser back, and
                // the method returns without redirecting.
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }

            // PrevUrl carries this page and its page number, so Person_Password.aspx gets the
            // selected ids in Param along with the way back.
            Response.Redirect("Person_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString()+ "&Param=" + _Param);
        }
        //发送邮件
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            // Builds the same comma list as btn_Password_Click, for Person_SendMail.aspx.
            string _Param = "";
            //抽取选中的会员
            for (int i = 0; i < grd_PersonList.Items.Count; i++)
            {
                //获得 会员Perid
                int _Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                //看该条记录是否选中
                CheckBox mycheck = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (mycheck.Checked)
                {
                    _Param = _Param + "," + _Perid.ToString();
                }
            }

            if (_Param.Length > 0)
            { _Param = _Param.Substring(1); }
            else
            {
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }

            Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString()+ "&Param=" + _Param);
        }
        //删除会员
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            // Each ticked row is removed through Offices_Person_Delete, one call per Perid, before
            // the list is reloaded.
            for (int i = 0; i < grd_PersonList.Items.Count; i++)
            {
                //获得Perid
                int _Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                //判断checkbox
                CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                { syt.Offices_Person_Delete(_Perid.ToString()); }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }        
    }
}
