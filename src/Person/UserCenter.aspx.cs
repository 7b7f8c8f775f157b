/*
 * Shows a logged-in job seeker's account dashboard: profile status, resume limits and counts of
 * visits, applications, favourites, invitations and agent requests. Page_Load on the first request
 * checks that Perid and perUsername are in session, loads the site settings, then runs
 * UserCenter_Account. UserCenter_Account reads the account row, binds the profile DataList through
 * UserCenter_Info, and then fills each counter label from its own single-value query. The session
 * Perid goes into the WHERE clause of every query, so the session check has to come first.
 * UserList_ItemDataBound builds the status texts for each bound profile row and runs one extra
 * query per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Person
{
	public class UserCenter : System.Web.UI.Page
	{
		/// <summary>
		/// Set by System_Parameter_Title; stays null when the settings reader is null.
		/// </summary>
		public string pub_WebName;
		
		protected System.Web.UI.WebControls.DataList lit_UserList;
		protected System.Web.UI.WebControls.Label lbl_ResumeNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeAllowNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeVisitNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeCompanyVisitNum;
		protected System.Web.UI.WebControls.Label lbl_ApplyNum;
		protected System.Web.UI.WebControls.Label lbl_ApplyEndNum;
		protected System.Web.UI.WebControls.Label lbl_FavoriteNum;
		protected System.Web.UI.WebControls.Label lbl_FavoriteEndNum;
		protected System.Web.UI.WebControls.Label lbl_InviteNum;
		protected System.Web.UI.WebControls.Label lbl_InviteNewNum;
		protected System.Web.UI.WebControls.Label lbl_SearcherNum;
		protected System.Web.UI.WebControls.Label lbl_JobAgentNum;		
		protected System.Web.UI.WebControls.Label lbl_ResumeUpdateDate;

		Publics bll000002 = new Publics();
		Database bll000001 = new Database();
		PersonDB bll000009 = new PersonDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.Page.IsPostBack)
			{
				///判断用户的会话状态
				Person_Session();
        
			    System_Parameter_Title();
    			
				UserCenter_Account();
			}
		}

        #region 判断用户的会话状态
        public void Person_Session()
        {
            // Response.Redirect ends the response, so without both session keys none of the later
            // steps in Page_Load run.
            if (Session["Perid"]==null || Session["perUsername"]==null)
                Response.Redirect("../Person/Login.aspx?Prevurl=UserCenter.aspx");
        }
        #endregion
        
        #region 载入系统设置
        public void System_Parameter_Title()
        {
            int Mid = 0;
            Systems bll00064 = new Systems();
            SqlDataReader dr = bll00064.System_Parameter_Title(Mid.ToString());
            if (dr!=null)
            {
                // A WebState of "False" writes CloseInfo and ends the page, so the dashboard is
                // never built while the site is closed.
                if (dr["WebState"].ToString()=="False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName=dr["WebName"].ToString();
                dr.Close();
            }           
        }
        #endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 应聘者会员登陆后操作显示
		public void UserCenter_Account()
		{
			// This repeats the session check so the method can be called on its own; this redirect
			// returns the user to the current path after login.
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?PrevUrl="+ Request.CurrentExecutionFilePath.ToString());

			string sql;
			string Perid=Session["Perid"].ToString();
			string Username=Session["perUsername"].ToString();

            #region 账户资源统计
			// The account row must match both Perid and Username, and the join also requires a
			// bst_Person_Basic row; single quotes in the name are doubled.
			sql = "Select a.Perid,a.ResumeNum,SearcherNum,ResumeUpdateDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Perid="+ Perid +" And a.Username='"+ Username.Replace("'", "''") +"'";
			SqlDataReader dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_ResumeNum.Text = dr["ResumeNum"].ToString();
				// At most five resumes are allowed, so the remaining count is 5 minus ResumeNum;
				// e.g. ResumeNum 2 shows 3.
				lbl_ResumeAllowNum.Text = Convert.ToString(5 - Convert.ToInt32(dr["ResumeNum"].ToString()));
				lbl_SearcherNum.Text = dr["SearcherNum"].ToString();
				lbl_ResumeUpdateDate.Text = dr["ResumeUpdateDate"].ToString();
				dr.Close();
			}
			else
			{
				// With no matching account row the user goes to the error page with code 1006 and
				// the dashboard is not built.
				Response.Redirect("../Public/Error.aspx?Param="+ 1006 +"&PrevUrl=../Person/");
				Response.End();
			}
			#endregion

            // The profile list is bound here, before the counters, so UserList_ItemDataBound runs
            // for its rows at this point.
            UserCenter_Info(Perid, Username);

			#region 简历统计
			// SUM over no rows returns NULL, so a seeker with no resumes sees an empty label
			// rather than 0.
			sql = "Select Sum(VisitNum) From [bst_Person_Resume] Where Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_ResumeVisitNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}

			sql = "Select Sum(VisitNum) From [bst_Person_ViewList] Where Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_ResumeCompanyVisitNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			#endregion

			#region 求职登记统计
			// The inner join with bst_Company_Job leaves out applications whose job row no longer
			// exists.
			sql = "Select Count(*) From [bst_Person_JobApply] As l Inner Join [bst_Company_Job] As j On l.Jobid=j.Jobid Where Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_ApplyNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}

			// An application counts as ended once the days since CreateDate exceed ValidityDays;
			// e.g. 31 days with ValidityDays 30 is counted, 30 days is not.
			sql = "Select Count(*) From [bst_Person_JobApply] As l Inner Join [bst_Company_Job] As j On l.Jobid=j.Jobid Where DateDiff(d,CreateDate,GetDate())>ValidityDays And Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_ApplyEndNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			#endregion

			#region 职位收藏统计
			sql = "Select Count(*) From [bst_Person_Favorite] As f Inner Join [bst_Company_Job] As j On f.Jobid=j.Jobid Where Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_FavoriteNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}

			// Same expiry rule as for applications, applied to saved jobs.
			sql = "Select Count(*) From [bst_Person_Favorite] As f Inner Join [bst_Company_Job] As j On f.Jobid=j.Jobid Where DateDiff(d,CreateDate,GetDate())>ValidityDays And Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_FavoriteEndNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			#endregion

			#region 面试邀请统计
			sql = "Select Count(*) From [bst_Person_Interview] Where Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_InviteNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}

			// Only invitations with VisitSign 0 go into the second invitation counter.
			sql = "Select Count(*) From [bst_Person_Interview] Where VisitSign=0 And Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_InviteNewNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			#endregion

			#region 猎头服务统计
			// Only searcher rows with AgentFlag 1 are counted.
			sql = "Select Count(*) From [bst_Person_Searcher] Where AgentFlag=1 And Perid=" + Perid;
			dr = bll000001.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_JobAgentNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			#endregion
		}
		#endregion

        #region 应聘者账户中心
        public void UserCenter_Info(string Perid, string UserName)
        {
            // The view comes from bll000009 for this Perid and user name and is disposed once
            // DataBind has read it.
            DataView dv = bll000009.Person_Account_UserCenter(Perid, UserName);

            lit_UserList.DataSource = dv;
            lit_UserList.DataBind();
            dv.Dispose();
        }
        #endregion
        
        #region 应聘者账户中心
        protected void UserList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_UserLevel = (Label)e.Item.FindControl("lbl_UserLevel");
                Label lbl_Advance = (Label)e.Item.FindControl("lbl_Advance");
                Label lbl_Showme = (Label)e.Item.FindControl("lbl_Showme");

                Label lbl_PhotoUrl = (Label)e.Item.FindControl("lbl_PhotoUrl");
                Label lbl_Video = (Label)e.Item.FindControl("lbl_Video");

                // Values are read by column position, so the select list behind
                // Person_Account_UserCenter must keep Perid at 0, photo at 3, flag at 8, video
                // fields at 12 to 15 and self-recommendation fields at 16 to 18.
                string Perid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string sFlag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string strPhotoUrl = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string DateBeginTime = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                string BeginDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string EndDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();

                string sFlags = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string sOpenFiles = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string sOpenDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string sValicdays = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();

                // An empty photo name falls back to the default photo, shown at the same 100x120
                // size.
                if (strPhotoUrl.Length>0)
                    lbl_PhotoUrl.Text="<img src=../Uploadfiles/Person/PhotoFile/"+ strPhotoUrl +" width=100 height=120>";
                else
                    lbl_PhotoUrl.Text="<img src=../Uploadfiles/default/PersonPhoto.gif width=100 height=120>";

                // Text is appended, so any text set in the markup stays in front of the status.
                if (sFlag=="1")
                    lbl_UserLevel.Text+="<font color=#ff0000>正式会员</font> 现在开始 <a href=../Person/ class=uline>找工作</a> <a href=../Resume/ class=uline>投简历</a>";
                else
                    lbl_UserLevel.Text+="<font color=#ff0000>待审核会员</font> 请填写有效的<a href=Per_Account_Basic.aspx>基本信息</a> ,以便及时通过审核";

                #region 申请高级人才
                ///申请高级人才
                string sPerid="Select Advid,Flag From [bst_Person_Advance] Where Perid="+ Perid.ToString();
                // No reader means no bst_Person_Advance row, which shows the invitation to apply;
                // a Flag of "1" means approved, any other value means not yet approved.
                SqlDataReader dr = bll000001.ReaderRow(sPerid);
                if (dr!=null)
                {
                    if (dr["Flag"].ToString()=="1")
                        lbl_Advance.Text="您目前是高级人才 ,可在线申请高级猎聘职位";
                    else
                        lbl_Advance.Text="您的高级人才申请暂时没有通过审核 <a href=Per_Advance.aspx class=uline>编辑申请信息</a>";
                    dr.Close();
                }
                else
                    lbl_Advance.Text="您暂时没有申请高级人才 ,<a href=Per_Advance.aspx class=uline>申请高级人才</a>";
                #endregion

                #region 申请自荐人才
                // Self-recommendation status needs DateBeginTime "1" and both dates present;
                // otherwise the apply link is shown.
                if (DateBeginTime=="1" && BeginDate!=DBNull.Value.ToString() && EndDate!=DBNull.Value.ToString())
                    lbl_Showme.Text="您目前是自荐人才 [时间："+ Convert.ToDateTime(BeginDate).ToShortDateString() +" 至 "+ Convert.ToDateTime(EndDate).ToShortDateString() +"]";
                else
                    lbl_Showme.Text="您暂时没有申请自荐人才 ,<a href=Per_Showme.aspx class=uline>申请自荐人才</a>";
                #endregion

                #region 视频简历统计
                ///视频简历
                if (sFlags!="0")
                {
                    // The video resume is current from OpenDate to OpenDate plus Valicdays days,
                    // both ends included; e.g. opened 10 days ago with 30 valid days it is
                    // current, opened 40 days ago it is shown as ended. Both fields must parse
                    // here.
                    if (Convert.ToDateTime(sOpenDate).Date <= DateTime.Now.Date && Convert.ToDateTime(sOpenDate).AddDays(Convert.ToInt32(sValicdays)).Date >= DateTime.Now.Date)
                        lbl_Video.Text="您的视频简历开通时间："+ Convert.ToDateTime(sOpenDate).ToShortDateString() +" 截止时间："+ Convert.ToDateTime(sOpenDate).AddDays(Convert.ToInt32(sValicdays)).ToShortDateString();
                    else
                        lbl_Video.Text="您的视频简历已截止 ,截止时间："+ Convert.ToDateTime(sOpenDate).AddDays(Convert.ToInt32(sValicdays)).ToShortDateString();
                }
                else if (sFlags=="0" && sOpenFiles.Length >0)
                    lbl_Video.Text="您的视频简历没有通过网站审核 ,<a href=../Resume/Res_Video_Resume.aspx class=uline>视频管理</a>";
                else
                    lbl_Video.Text="您还没有制作视频简历 <a href=../Resume/Res_Video_Record.aspx class=uline>录制视频</a> <a href=../Resume/Res_Video_Upload.aspx class=uline>上传视频</a>";
                #endregion
            }
        }
		#endregion

	}
}
