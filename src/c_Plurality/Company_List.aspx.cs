/*
 * Lists, twenty to a page, the postings that Plurality_Person_All returns for the signed-in
 * session's Subid. Page_Load sends visitors without a Subid to the index page. On first load it
 * checks site state in web_Title and fills the job type and place drop-downs, then Plurality_Read
 * pages the data and builds the navigation links. Person_ItemDataBound turns each row's codes into
 * labels. The go-to-page button only redirects to this page with a PageNo query value, which
 * Plurality_Read checks on the next load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Plurality
{
    /// <summary>
    /// The pub_ fields are set on the first load only; on postbacks only pub_Subid is filled again.
    /// </summary>
    public class Company_List : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;

        protected System.Web.UI.WebControls.DataList lit_Person;
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.TextBox txt_Key;
        /// <summary>
        /// lbl_PageNo shows the counts, the four links move between pages, and txt_PageNo with
        /// btn_GoPage jumps to a typed page.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_PageNo;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;

        DranoVio.Components.Publics   myPub               = new DranoVio.Components.Publics();
        DranoVio.Components.Systems   mySystem            = new DranoVio.Components.Systems();
        DranoVio.Components.Database  myConn              = new DranoVio.Components.Database();
        DranoVio.Components.PluralityDB myPluralityDB     = new DranoVio.Components.PluralityDB();

        protected void Page_Load(object sender, EventArgs e)
        {
            //==================Begin验证是用户是否登录=====================
            if (Session["Subid"] == null)
            {
                //页面直接跳转
                Response.Redirect("../Index.aspx");

            }
            else
            {
                // Loaders run only on the first GET. A btn_GoPage postback loads nothing and
                // redirects instead.
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    // web_Title goes first so a closed site ends the response before any list is
                    // loaded.
                    web_Title();                 //页面名与风格切换名称显示部分
                    pub_DeclareJobType();        //申报职位类别
                    pub_DeclareWorkPlace();      //目标工作地区
                    Plurality_Read();            //获取个人职位信息
                }
            }
            //==================end验证是用户是否登录=====================
        }

        #region web_Title()
        /// <summary>
        /// 页面名与风格切换名称显示部分
        /// </summary>
        private void web_Title()
        {
            DranoVio.Components.Systems mySystem = new DranoVio.Components.Systems();
            // A null reader leaves WebName and WebDomain null, and the page continues.
            SqlDataReader myReader = mySystem.System_Parameter_Title(pub_Subid);
            if (myReader != null)
            {
                // Only the exact text "False" closes the site. CloseInfo is written and
                // Response.End stops the request before the name fields are read.
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                pub_WebDomain = myReader["WebDomain"].ToString();
                myReader.Close();
            }
        }
        #endregion

        #region OnInit
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        #region pub_DeclareJobType()
        /// <summary>
        /// 工作类别
        /// </summary>
        private void pub_DeclareJobType()
        {
            // Job types are appended in Orderid order, with cnName as text and Mid as value.
            string tempSQL = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader dr = myConn.ReaderRows(tempSQL);
            while (dr.Read())
            {
                ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }

            dr.Close();
        }
        #endregion

        #region pub_DeclareWorkPlace()
        /// <summary>
        /// 工作地区
        /// </summary>
        private void pub_DeclareWorkPlace()
        {
            // Only top-level places are listed: Parentid 0 and Pid over 1000.
            string tempSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader dr = myConn.ReaderRows(tempSQL);
            while (dr.Read())
            {
                ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }

            dr.Close();
        }
        #endregion

        #region Plurality_Read()
        /// <summary>
        /// 个人职位信息
        /// </summary>
        private void Plurality_Read()
        {
            string mySubid = pub_Subid;

            //--------------------读取人才信息----------------------------------------------------
            DataView myList = myPluralityDB.Plurality_Person_All(mySubid);

            // PagedDataSource slices the view into pages of 20. PageCount is read below only after
            // DataSource and PageSize are set, since it is computed from them.
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = myList;
            pds.AllowPaging = true;
            pds.PageSize = 20;
            int PageNo = 1;
            // PageNo is used only when it is numeric and within 1..PageCount; anything else keeps
            // page 1. With 45 rows there are 3 pages: PageNo=3 shows rows 41 to 45, while PageNo=4
            // falls back to page 1.
            if (Request.Params["PageNo"] != null)
            {
                string strPageNo = myPub.ReplaceString(Request.Params["PageNo"].ToString());
                if (myPub.IsNumeric(strPageNo))
                {
                    if (Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= pds.PageCount)
                    {
                        PageNo = Convert.ToInt32(strPageNo);
                    }
                }
            }
            // CurrentPageIndex is zero-based, so page 3 is index 2.
            pds.CurrentPageIndex = PageNo - 1;
            // The label text carries font markup and is rendered as HTML; only numbers are
            // inserted into it.
            lbl_PageNo.Text = "共<font color=#ff0000>" + myList.Count + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前第<font color=#ff0000>" + PageNo + "</font>页";
            txt_PageNo.Text = PageNo.ToString();
            // On the first page, First and Prev get no URL and are greyed out. Otherwise they
            // point to page 1 and PageNo-1 on this same path.
            if (!pds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(PageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            // Next and Last follow the same rule at the end. From page 2 of 3, both point to
            // PageNo=3.
            if (!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + pds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            lit_Person.DataSource = pds;
            lit_Person.DataBind();

            // The view is released after DataBind has copied the current page's rows.
            myList.Dispose();
        }
        #endregion

        #region Person_ItemDataBound()
        /// <summary>
        /// 个人简历信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Person_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only item and alternating-item rows carry a DataRowView; header, footer and
            // separator items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //..初始化
                Label lbl_Sex;
                Label lbl_Degree;
                Label lbl_WorkPlace;
                Label lbl_JobProperty;

                string gender;
                string degree;
                string workplace;
                string jobproperty;

                string[] Work;

                lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");

                // Columns are read by position from the result of Plurality_Person_All: 4 gender,
                // 5 degree, 7 work place, 8 job property. A change in that column order shifts
                // these values.
                gender = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                workplace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                jobproperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                lbl_Sex.Text = myPub.Person_Sex(gender);
                lbl_Degree.Text = mySystem.System_Degree_Read(degree, "1");
                // The place value must hold two parts joined by '-', each trimmed before lookup.
                // An empty value leaves the label unset.
                if (workplace.Length > 0)
                {
                    Work = workplace.Split('-');
                    lbl_WorkPlace.Text = mySystem.System_Place_Read(Work[0].Trim(), Work[1].Trim(), "1");
                }
                lbl_JobProperty.Text = myPub.Plurality_JobProperty(jobproperty);
            }
        }
        #endregion

        #region btn_GoPage_Click()
        /// <summary>
        /// 跳转页面事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {

            // The typed page is only cleaned by ReplaceString here. Plurality_Read range-checks it
            // on the redirected request, so text past the last page or non-numeric text shows page
            // 1.
            string gotoPageNo = myPub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + gotoPageNo.ToString());

        }
        #endregion

    }
}
