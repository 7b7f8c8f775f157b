/*
 * Shows a logged-in job seeker's account dashboard. Page_Load needs a section id in the session,
 * then on the first request checks for a person id and user name in the session, reads site
 * settings and fills the page. Get_Data loads the account summary row, binds the user list through
 * PersonDB, and then runs a series of single-value count and sum queries keyed by the person id,
 * each filling one label. UserList_ItemDataBound builds each row's status text for membership
 * level, senior-talent application, self-recommendation period and video resume. It queries the
 * database once more per row for the senior-talent record.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	/// <summary>
	/// UserCenter 的摘要说明。
	/// </summary>
	public class UserCenter : System.Web.UI.Page
	{
        /// <summary>
        /// Set by SystemPar_Init from the WebName column for use in the markup.
        /// </summary>
        public string pub_WebName = "";    //网站名称
        /// <summary>
        /// Copied from Session["Subid"] on each request and used only for the settings lookup on
        /// this page.
        /// </summary>
        public string pub_Subid = "";      //栏目标识
        private Publics publics = new Publics();
        private Database database = new Database();
        private PersonDB personDB = new PersonDB();
        protected DataList lit_UserList;
        protected Label lbl_ResumeNum;
        protected Label lbl_ResumeAllowNum;
        protected Label lbl_ResumeVisitNum;
        protected Label lbl_ResumeCompanyVisitNum;
        protected Label lbl_ApplyNum;
        protected Label lbl_ApplyEndNum;
        protected Label lbl_FavoriteNum;
        protected Label lbl_FavoriteEndNum;
        protected Label lbl_InviteNum;
        protected Label lbl_InviteNewNum;
        protected Label lbl_SearcherNum;
        protected Label lbl_JobAgentNum;
        protected Label lbl_ResumeUpdateDate;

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
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, EventArgs e)
        {
            // The redirect ends the response, so the ToString below runs only when a section id
            // exists.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString(); //栏目标识           

            if (!Page.IsPostBack)
            {
                // Check_Login runs first, so an anonymous visitor is sent to the login page before
                // any settings or account query runs.
                this.Check_Login();  //登陆检查
                SystemPar_Init();    //系统参数                
                this.Get_Data();
            }
        }

        //登陆检查
        private void Check_Login()
        {
            // Both the person id and the user name must be in the session. The login page gets
            // UserCenter.aspx as the page to return to.
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=UserCenter.aspx");
            }
        }
        
        //系统参数
        private void SystemPar_Init()
        {
            Systems systems = new Systems();
            // The reader is indexed without Read, so it is expected back already on its row, or
            // null.
            SqlDataReader r = systems.System_Parameter_Title(this.pub_Subid);
            if (r != null)
            {
                // A closed site writes its closing message and stops with Response.End, so no
                // account data is loaded.
                if (r["WebState"].ToString()=="False")
                {
                    Response.Write(r["CloseInfo"].ToString());
                    r.Close();
                    Response.End();
                }
                this.pub_WebName = r["WebName"].ToString();
                r.Close();
            }
        }


        #region 读取数据
        /// <summary>
        /// Runs the summary query first and sends the user to the error page if no row matches. All
        /// later counts and the user list therefore run only for an account whose id and user name
        /// match together.
        /// </summary>
        private void Get_Data()
        {
            //如果未登陆
            if (Session["Perid"]==null||Session["perUsername"]==null)
            {
                Response.Redirect("../c_Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string Perid = Session["Perid"].ToString();
            string Username = Session["perUsername"].ToString();
            //基本信息
            string strSql = "Select a.Perid,a.ResumeNum,SearcherNum,ResumeUpdateDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Perid=" + Perid + " And a.Username='" + Username.Replace("'", "''") + "'";
            // A non-null reader is used directly as the matched row. Null means no account matched
            // both id and name.
            SqlDataReader r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_ResumeNum.Text = r["ResumeNum"].ToString();
                // Remaining resume slots are 5 minus those used. For example, ResumeNum 2 shows 3.
                // A ResumeNum above 5 would show a negative number.
                this.lbl_ResumeAllowNum.Text = Convert.ToString(5 - Convert.ToInt32(r["ResumeNum"].ToString()));
                this.lbl_SearcherNum.Text = r["SearcherNum"].ToString();
                this.lbl_ResumeUpdateDate.Text = r["ResumeUpdateDate"].ToString();
                r.Close();
            }
            else
            {
                // Sends Param=1006 to the shared error page, with PrevUrl pointing back to the
                // person section.
                Response.Redirect("../c_Public/Error.aspx?Param=1006&PrevUrl=../c_Person/");
                Response.End();
            }
            // The user list is bound here, after the account row has been confirmed, with the same
            // id and name.
            Per_UserList(Perid, Username);
            //简历被查看次数总数
            strSql = "Select Sum(VisitNum) From [bst_Person_Resume] Where Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_ResumeVisitNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //简历被企业查看次数总数
            strSql = "Select Sum(VisitNum) From [bst_Person_ViewList] Where Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_ResumeCompanyVisitNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //申请职位数
            strSql = "Select Count(*) From [bst_Person_JobApply] As l Inner Join [bst_Company_Job] As j On l.Jobid=j.Jobid Where Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_ApplyNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //有效期过期职位数
            strSql = "Select Count(*) From [bst_Person_JobApply] As l Inner Join [bst_Company_Job] As j On l.Jobid=j.Jobid Where DateDiff(d,CreateDate,GetDate())>ValidityDays And Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_ApplyEndNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //收藏职位数
            strSql = "Select Count(*) From [bst_Person_Favorite] As f Inner Join [bst_Company_Job] As j On f.Jobid=j.Jobid Where Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_FavoriteNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //过期收藏职位数
            strSql = "Select Count(*) From [bst_Person_Favorite] As f Inner Join [bst_Company_Job] As j On f.Jobid=j.Jobid Where DateDiff(d,CreateDate,GetDate())>ValidityDays And Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_FavoriteEndNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //邀请信息总数
            strSql = "Select Count(*) From [bst_Person_Interview] Where Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_InviteNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
            //新邀请信息数
            strSql = "Select Count(*) From [bst_Person_Interview] Where VisitSign=0 And Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_InviteNewNum.Text = r.GetValue(0).ToString();
                r.Close();
            }

            // Counts the person's saved searchers that have AgentFlag=1, for the job-agent label.
            strSql = "Select Count(*) From [bst_Person_Searcher] Where AgentFlag=1 And Perid=" + Perid;
            r = database.ReaderRow(strSql);
            if (r != null)
            {
                this.lbl_JobAgentNum.Text = r.GetValue(0).ToString();
                r.Close();
            }
        }

        /// <summary>
        /// Binds the account rows for this id and name. The view is disposed after DataBind has
        /// built the items.
        /// </summary>
        private void Per_UserList(string perid, string username)
        {
            DataView myView = personDB.Person_Account_UserCenter(perid, username);
            lit_UserList.DataSource = myView;
            lit_UserList.DataBind();
            myView.Dispose();
        }

        /// <summary>
        /// Columns are read by position: 0 person id, 3 photo file, 8 member flag, 12 to 15 video
        /// flag, state, open date and days, and 16 to 18 self-recommendation flag, begin and end
        /// dates. The query's column order must match these indexes.
        /// </summary>
        protected void UserList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_UserLevel = (Label)e.Item.FindControl("lbl_UserLevel"); //会员级别
                Label lbl_Advance = (Label)e.Item.FindControl("lbl_Advance"); //猎头申请
                Label lbl_Showme = (Label)e.Item.FindControl("lbl_Showme"); //自荐人才申请
                Label lbl_PhotoUrl = (Label)e.Item.FindControl("lbl_PhotoUrl");
                Label lbl_Video = (Label)e.Item.FindControl("lbl_Video");

                string Perid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string PhotoUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string ShowMe = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                string BeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string EndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();

                string VideoFileFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string VideoFileState = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string VideoOpenDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string VideoTime = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                //个人照片
                if (PhotoUrl.Length > 0)
                {
                    // A non-empty photo name is placed under the person photo upload folder. An
                    // empty name falls back to the default picture. Both are sized 100 by 120.
                    lbl_PhotoUrl.Text = "<img src=../Uploadfiles/Person/PhotoFile/" + PhotoUrl + " width=100 height=120>";
                }
                else lbl_PhotoUrl.Text = "<img src=../Uploadfiles/default/PersonPhoto.gif width=100 height=120>";
                //会员级别
                if (Flag == "1")
                {
                    lbl_UserLevel.Text += "<font color=#ff0000>正式会员</font> 现在开始 <a href=../c_Person/ class=uline>找工作</a> <a href=../c_Resume/ class=uline>投简历</a>";
                }
                else
                {
                    lbl_UserLevel.Text += "<font color=#ff0000>待审核会员</font> 请填写有效的<a href=Per_Account_Basic.aspx>基本信息</a> ,以便及时通过审核";
                }
                //高级人才
                string strSql = "Select Advid,Flag From [bst_Person_Advance] Where Perid=" + Perid.ToString();
                SqlDataReader r = database.ReaderRow(strSql);
                if (r != null)
                {
                    if (r["Flag"].ToString() == "1")
                    {
                        lbl_Advance.Text = "您目前是高级人才 ,可在线申请高级猎聘职位";
                    }
                    else
                    {
                        lbl_Advance.Text = "您的高级人才申请暂时没有通过审核 <a href=Per_Advance.aspx class=uline>编辑申请信息</a>";
                    }
                    r.Close();
                }
                else
                {
                    lbl_Advance.Text = "您暂时没有申请高级人才 ,<a href=Per_Advance.aspx class=uline>申请高级人才</a>";
                }
                //自荐人才
                if (ShowMe == "1" && BeginDate != DBNull.Value.ToString() && EndDate != DBNull.Value.ToString())
                {
                    lbl_Showme.Text = "您目前是自荐人才 [时间：" + Convert.ToDateTime(BeginDate).ToShortDateString() + " 至 " + Convert.ToDateTime(EndDate).ToShortDateString() + "]";
                }
                else
                {
                    lbl_Showme.Text = "您暂时没有申请自荐人才 ,<a href=Per_Showme.aspx class=uline>申请自荐人才</a>";
                }
                //视频简历
                if (VideoFileFlag != "0")
                {
                    // The video stays active from VideoOpenDate through VideoOpenDate plus
                    // VideoTime days, comparing dates only. For example, opened on the 1st with 30
                    // days, it runs through the 31st. A future open date also falls to the ended
                    // message.
                    if (Convert.ToDateTime(VideoOpenDate).Date <= DateTime.Now.Date && Convert.ToDateTime(VideoOpenDate).AddDays(Convert.ToInt32(VideoTime)).Date >= DateTime.Now.Date)
                    {
                        lbl_Video.Text = "您的视频简历开通时间：" + Convert.ToDateTime(VideoOpenDate).ToShortDateString() + " 截止时间：" + Convert.ToDateTime(VideoOpenDate).AddDays(Convert.ToInt32(VideoTime)).ToShortDateString();
                    }
                    else
                    {
                        lbl_Video.Text = "您的视频简历已截止 ,截止时间：" + Convert.ToDateTime(VideoOpenDate).AddDays(Convert.ToInt32(VideoTime)).ToShortDateString();
                    }
                }
                else
                {
                    // With the flag at "0", a non-empty VideoFileState is shown as a video that
                    // failed review. An empty state is shown as no video made yet.
                    if (VideoFileFlag == "0" && VideoFileState.Length > 0)
                    {
                        lbl_Video.Text = "您的视频简历没有通过网站审核 ,<a href=../c_Resume/Res_Video_Resume.aspx class=uline>视频管理</a>";
                    }
                    else
                    {
                        lbl_Video.Text = "您还没有制作视频简历 <a href=../c_Resume/Res_Video_Record.aspx class=uline>录制视频</a> <a href=../c_Resume/Res_Video_Upload.aspx class=uline>上传视频</a>";
                    }
                }
            }
        }
        #endregion
    }
}
