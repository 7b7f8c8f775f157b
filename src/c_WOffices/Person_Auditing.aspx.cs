/*
 * Lists the member accounts for the session's Subid that still have Flag=0, fifteen per page, and
 * lets an administrator approve, delete, mail or reset passwords for the rows they tick. Page_Load
 * and Debug_User send the visitor to Login.aspx unless the session's SuperName and Subid pass
 * System_Subweb_Valid. On the first request, PersonList runs its own join query through
 * Database.ReaderDataView, pages the rows by the PageNo query value and binds the grid;
 * PersonList_ItemDataBound then fills the display cells. The button handlers act on the ticked
 * rows and redirect back with txt_PageNo's value. Approved rows no longer match Flag=0, so they
 * disappear from the list on that reload.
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
	/// Person_Auditing 的摘要说明。
	/// </summary>
	public class Person_Auditing : System.Web.UI.Page
	{
        /// <summary>
        /// Paging controls filled by PersonList; links with no NavigateUrl are shown grey.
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
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.DataGrid grd_PersonList;

        public string pub_Subid;//系统ID
        Publics pub = new Publics();
        Offices syt = new Offices();
        Systems sys = new Systems();
        Database dba = new Database();
        /// <summary>
        /// Redirect ends the response, so the Subid read that follows only runs when the session
        /// value exists.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
            { Response.Redirect("Login.aspx"); }
            pub_Subid = Session["Subid"].ToString(); 

            // The login check runs on every request; the delete prompt on the first request only.
            Debug_User();
            // Postbacks do not rebind, so the handlers work on the rows and checkboxes that came
            // back with the form.
            if (!this.Page.IsPostBack)
            {
                //会员列表
                PersonList();

                //自动加载
               btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }
        /// <summary>
        /// InitializeComponent attaches Page_Load to the Load event.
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
        /// Requires both SuperName and Subid in the session and a true result from
        /// System_Subweb_Valid; otherwise the visitor goes to Login.aspx.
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

        //会员列表
        private void PersonList()
        {
            string _SQLString;
            //查询用户
            string subid = pub_Subid;
            int _Subid;
            // TryParse leaves _Subid at 0 when the session text is not an integer, so only an
            // integer is ever placed into the query text.
            int.TryParse(subid, out _Subid);
            //查找待审核会员
            _SQLString = "Select a.Perid,a.Username,a.RegDate,a.ResumeNum,b.Realname,b.Sex,b.Degree,b.Contactway1,b.WorkPlaceArea,b.WorkPlaceCity,a.LoginNum,a.Flag From [bst_Person_Account] As a "
                       + "Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid "
                       + "Where a.Subid=" + _Subid.ToString() + " And a.Flag=0 Order By RegDate Desc";
            // The column order of the SELECT fixes the ItemArray indexes used in
            // PersonList_ItemDataBound: 0 Perid, 3 ResumeNum, 5 Sex, 6 Degree, 8 and 9 the place
            // codes, 11 Flag.
            DataView RsDataSource = dba.ReaderDataView(_SQLString);

            //绑定查询结果
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = RsDataSource;
            objPds.AllowPaging = true;
            // Must stay equal to the 15 in the row-number formula of PersonList_ItemDataBound.
            objPds.PageSize = 15;

            int CurrentPage = 1;//当前页码
            string ipage;
            if (Request.Params["PageNo"] != null)
            {
                ipage = pub.ReplaceString(Request.Params["PageNo"].ToString());
                // Out-of-range or non-numeric pages fall back to 1; for example, after approving
                // every row on the last page, PageCount shrinks and the old PageNo is replaced by
                // 1.
                if (pub.IsNumeric(ipage) && Convert.ToInt32(ipage) >= 1 && Convert.ToInt32(ipage) <= objPds.PageCount)
                { CurrentPage = Convert.ToInt32(ipage); }
            }
            // The zero-based index is one less than the page shown to the user.
            objPds.CurrentPageIndex = CurrentPage - 1;

            lbl_Page.Text = "共<font color=#ff0000>" + RsDataSource.Count + "</font>条"
             + " 分<font color=#ff0000>" + objPds.PageCount + "</font>页"
             + " | 当前<font color=#ff0000>" + CurrentPage + "</font>页";
            // Set before DataBind, because row numbering in PersonList_ItemDataBound reads this
            // box.
            txt_PageNo.Text = CurrentPage.ToString();

            // First and Prev get URLs only when this is not the first page; Next and Last only
            // when it is not the last.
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

            // Disposed only after DataBind has taken the rows.
            RsDataSource.Dispose();

        }
        //会员列表行绑定
        protected void PersonList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {//DataGrid事件捕获
            // Skips header and footer items, whose ItemIndex is negative.
            if (e.Item.ItemIndex >= 0)
            {
                Label lbl_ResumeNum = (Label)e.Item.FindControl("lbl_ResumeNum");
                string _Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();//Perid
                string _ResumeNum = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();//简历数
                string _Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();//性别
                string _Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();//学历
                string _CodeProvince = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();//省份编码
                string _CodeCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();//城市编码
                // The query keeps only Flag=0 rows, so rows bound here take the red "×" branch
                // below.
                string _Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();//审核标记
                //序号
                int CurrentPage = 1;
                if (pub.IsNumeric(txt_PageNo.Text.ToString()))
                { CurrentPage = Convert.ToInt32(txt_PageNo.Text.ToString()); }
                // For example, index 0 on page 2 shows (2 - 1) * 15 + 0 + 1 = 16.
                e.Item.Cells[0].Text = Convert.ToString(((CurrentPage - 1) * 15) + e.Item.ItemIndex + 1);
                //编码转换
                e.Item.Cells[3].Text = pub.Person_Sex(_Sex);
                // Codes become display text through the Systems lookups, with "1" as the second
                // argument.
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
                    e.Item.Cells[9].Text = "×";
                    e.Item.Cells[9].ForeColor = System.Drawing.Color.Red;
                }
            }
        }

        //GoPage
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The typed value is not validated here; PersonList falls back to page 1 on the next
            // request if it is out of range.
            string ipage = pub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()
                                + "?PageNo=" + ipage.ToString());
        }

        //审核会员
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            // DataKeys[i] pairs with Items[i], so each ticked box yields its Perid; each ticked
            // row gets its own UPDATE to Flag=1.
            for (int i = 0; i < grd_PersonList.Items.Count;i++)
            {
                //获得Perid
                int _Perid = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
                //判断checkbox
                CheckBox chk_Perid = (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
                if (chk_Perid.Checked)
                { dba.UpdateData("Update [bst_Person_Account] Set Flag=1 Where Perid=" + _Perid.ToString()); }
            }
            // The reload drops the newly approved rows, since they no longer match Flag=0.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }


        //初始化密码
        protected void btn_Password_Click(object sender, EventArgs e)
        {
            // Ids are joined with a leading comma that is cut off below; for example, ",3,9"
            // becomes "3,9".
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
                // With no row ticked, the browser shows an alert and goes back, and no redirect
                // happens.
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }

            // Person_Password.aspx receives the way back to this page in PrevUrl and the chosen
            // ids in Param.
            Response.Redirect("Person_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString()+ "&Param=" + _Param);
        }
        //发送邮件
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            // Same id list as btn_Password_Click, passed to Person_SendMail.aspx.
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

            Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + _Param);
        }
        //删除会员
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            // Calls Offices_Person_Delete once for each ticked Perid, then reloads the same page.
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
