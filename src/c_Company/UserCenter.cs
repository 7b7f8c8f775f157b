/*
 * Serves a company account dashboard. It needs a sub-site in the session and a company login
 * (Session["Comid"] and Session["comUsername"]), and otherwise redirects to the index or login
 * page. On the first load it reads the site title settings, then User_Statistics loads the account
 * quotas, binds the account list and fills one label from each count query. UserList_ItemDataBound
 * turns the account row into HTML for the logo, the map prompt, the service level with its date
 * range and the video status.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Company{
	public class UserCenter: System.Web.UI.Page{
		protected System.Web.UI.WebControls.Label lbl_JobTotal;
		protected System.Web.UI.WebControls.Label lbl_JobNum;
		protected System.Web.UI.WebControls.Label lbl_Job1;
		protected System.Web.UI.WebControls.Label lbl_Job2;
		protected System.Web.UI.WebControls.Label lbl_JobVisitNum;
		protected System.Web.UI.WebControls.Label lbl_ResumeTotal;
		protected System.Web.UI.WebControls.Label lbl_ResumeNum;
		protected System.Web.UI.WebControls.Label lbl_AcceptNum;
		protected System.Web.UI.WebControls.Label lbl_AcceptNew;
		protected System.Web.UI.WebControls.Label lbl_PersonDB;
		protected System.Web.UI.WebControls.Label lbl_Favorite;
		protected System.Web.UI.WebControls.Label lbl_Interview;
		protected System.Web.UI.WebControls.Label lbl_ChatSign;
		protected System.Web.UI.WebControls.DataList lit_UserList;

		private Publics cls_Publics = new Publics();
		private Database cls_Database = new Database();
		private CompanyDB cls_CompanyDB = new CompanyDB();

        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!this.Page.IsPostBack)
                {
                    // The login check comes before any data is read, and its redirect ends the
                    // request.
                    Check_LoginTrue();
                    Page_Set();
                    User_Statistics();
                }
            }
        }

        /// <summary>
        /// 检查登录
        /// </summary>
        private void Check_LoginTrue()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                // Prevurl carries the current path so the login page can return here.
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }

        /// <summary>
        /// WEB参数
        /// </summary>
        private void Page_Set()
        {
            Systems clsSystem = new Systems();
            SqlDataReader drdInfo = clsSystem.System_Parameter_Title(pub_Subid);
            if (drdInfo != null)
            {
                // WebState is compared with "False". A closed site writes CloseInfo and
                // Response.End stops the page, so no statistics are loaded.
                if (drdInfo["WebState"].ToString() == "False")
                {
                    Response.Write(drdInfo["CloseInfo"].ToString());
                    drdInfo.Close();
                    Response.End();
                }
                pub_WebName = drdInfo["WebName"].ToString();
                pub_WebDomain = drdInfo["WebDomain"].ToString();
                drdInfo.Close();
            }
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 企业统计
		/// </summary>
		private void User_Statistics(){
			// Response.Redirect ends the request, so the session reads below only happen when both
			// login values are set.
			if(Session["Comid"] == null || Session["comUsername"] == null){
			Response.Redirect("../c_Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}
			string strSql;
			string strComid = Session["Comid"].ToString();
			string strUsername = Session["comUsername"].ToString();

			// The account row must match both Comid and Username. Single quotes in the username
			// are doubled before it is put into the SQL text.
			strSql = "Select Comid,JobTotal,ResumeTotal,JobNum,ResumeTotal,ResumeNum From [bst_Company_Account] Where Comid=" + strComid.ToString() + " And Username='" + strUsername.Replace("'", "''") + "'";
			SqlDataReader drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_JobTotal.Text = drdInfo["JobTotal"].ToString();
			lbl_JobNum.Text = drdInfo["JobNum"].ToString();
			lbl_ResumeTotal.Text = drdInfo["ResumeTotal"].ToString();
			lbl_ResumeNum.Text = drdInfo["ResumeNum"].ToString();
			drdInfo.Close();
			}else{
			// Without a matching account row, the user is sent to the error page with Param=2004.
			Response.Redirect("../c_Public/Error.aspx?Param=2004&PrevUrl=../c_Company/");
			Response.End();
			}
            // The account list is bound after the quotas are shown and before the job counts.
            UserInfo_List_Bind(strComid, strUsername);
			// A job counts as current when JobFlag=1 and the number of day boundaries since
			// CreateDate is at most ValidityDays. For example, a job created 30 days ago with
			// ValidityDays=30 counts here, and at 31 days it moves to the count below.
			// Sum(VisitNum) is NULL when no rows match, which shows as an empty label.
			strSql = "Select Count(*),Sum(VisitNum) From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_Job1.Text = drdInfo.GetValue(0).ToString();
			lbl_JobVisitNum.Text = drdInfo.GetValue(1).ToString();
			drdInfo.Close();
			}
			// This is the complement of the query above: jobs with JobFlag=1 whose age in days is
			// past ValidityDays.
			strSql = "Select Count(*) From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())>ValidityDays And Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_Job2.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
			strSql = "Select Count(*) From [bst_Company_ResumeAccept] Where Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_AcceptNum.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
			// This count is limited to rows with VisitSign=0. The query after it counts all
			// accepted rows for the company.
			strSql = "Select Count(*) From [bst_Company_ResumeAccept] Where VisitSign=0 And Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_AcceptNew.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
			strSql = "Select Count(*) From [bst_Company_ResumeDatabase] Where Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_PersonDB.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
			strSql = "Select Count(*) From [bst_Company_ResumeFavorite] Where Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_Favorite.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
			strSql = "Select Count(*) From [bst_Company_ResumeInterview] Where Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_Interview.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
			// This counts interview rows flagged ChatSign=1, while the query before it counts
			// every interview row.
			strSql = "Select Count(*) From [bst_Company_ResumeInterview] Where ChatSign=1 And Comid=" + strComid.ToString();
			drdInfo = cls_Database.ReaderRow(strSql);
			if(drdInfo != null){
			lbl_ChatSign.Text = drdInfo.GetValue(0).ToString();
			drdInfo.Close();
			}
		}

        /// <summary>
        /// 账户信息列表
        /// </summary>
        private void UserInfo_List_Bind(string strComid, string strUsername)
        {
            DataView dvInfo = cls_CompanyDB.Company_Account_UserCenter(strComid, strUsername);
            lit_UserList.DataSource = dvInfo;
            lit_UserList.DataBind();
            dvInfo.Dispose();
        }

        /// <summary>
        /// Builds the HTML for each data row of the account list. Header, footer and separator
        /// items are skipped.
        /// </summary>
        protected void UserList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_UserLevel = (Label)e.Item.FindControl("lbl_UserLevel");
				Label lbl_Video = (Label)e.Item.FindControl("lbl_Video");
				Label lbl_LogoUrl = (Label)e.Item.FindControl("lbl_LogoUrl");
				Label lbl_Map = (Label)e.Item.FindControl("lbl_Map");

				// The columns are read by position: 8, 9 and 10 are service id, start time and end
				// time, 3 is the logo file, 16 to 19 hold the video fields and 21 is Pointx. These
				// positions depend on the column order of Company_Account_UserCenter.
				string strServiceid = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[8].ToString();
				string strStartTime = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[9].ToString();
				string strEndTime = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[10].ToString();
				string strLogoFile = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[3].ToString();

				string strVideoSign = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[16].ToString();
				string strVideoFile = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[17].ToString();
				string strVideoTime = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[18].ToString();
				string strVideoValidity = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[19].ToString();

                string strPointx = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[21].ToString();

                // An empty logo file name falls back to the default image. Both images are drawn
                // at 240 by 80.
                if (strLogoFile.Length > 0)
                {
                    lbl_LogoUrl.Text = "<img src=../Uploadfiles/Company/LogoFile/" + strLogoFile + " width=240 height=80>";
                }
                else
                {
                    lbl_LogoUrl.Text = "<img src=../Uploadfiles/default/CompanyLogo.gif width=240 height=80>";
                }

				// The map link appears only when Pointx is empty. Otherwise the label is cleared.
				if(strPointx.Length <= 0){
                    lbl_Map.Text = "<a href=../Emap/Com_Account_CMap.aspx><font color=#ff0000>标注电子地图</font></a>";
				}
                else
                {
                    lbl_Map.Text = "";
				}

				string strServiceName = "";
				// strServiceName stays empty when Company_Service_Read returns no row.
				SqlDataReader dr = cls_CompanyDB.Company_Service_Read(strServiceid);
                if (dr.Read()) 
                {
                    strServiceName = dr["ServiceName"].ToString();
                    dr.Close();
                }

                lbl_UserLevel.Text = "<font color=#ff0000>" + strServiceName + "</font>";

                // Service ids "0" and "1" get upgrade links. Any other id shows its date range,
                // and the range is still current while EndTime's date is today or later, so it
                // still counts on its last day.
                if (strServiceid == "0")
                {
                    lbl_UserLevel.Text = lbl_UserLevel.Text + " 请更新您的注册信息并<a href=Com_Picture_Cert.aspx class=uline>上传营业执照</a>或<a href=Com_Service_Apply.aspx class=uline>申请升级帐号</a>";
                }
                else if (strServiceid == "1")
                {
                    lbl_UserLevel.Text = lbl_UserLevel.Text + " <a href=Com_Service_NetPay.aspx class=uline>点击这里在线支付升级帐号</a>";
                }
                else
                {
                    if (Convert.ToDateTime(strEndTime).Date >= DateTime.Now.Date)
                    {
                        lbl_UserLevel.Text = lbl_UserLevel.Text + " [时间：" + Convert.ToDateTime(strStartTime).ToShortDateString() + " 至 " + Convert.ToDateTime(strEndTime).ToShortDateString() + "]";
                    }
                    else
                    {
                        lbl_UserLevel.Text = lbl_UserLevel.Text + " [已截止，截止时间：" + Convert.ToDateTime(strEndTime).ToShortDateString() + "]";
                    }
                }

				if(strVideoSign != "0"){
                // The video is current when VideoTime's date is today or earlier and VideoTime
                // plus VideoValidity days is today or later. For example, a start on the 1st with
                // 30 days runs through the 31st.
                if(Convert.ToDateTime(strVideoTime).Date <= System.DateTime.Now.Date && Convert.ToDateTime(strVideoTime).AddDays(Convert.ToInt32(strVideoValidity)).Date >= System.DateTime.Now.Date){
                lbl_Video.Text = "您的企业视频开通时间：" + Convert.ToDateTime(strVideoTime).ToShortDateString() + " 截止时间：" + Convert.ToDateTime(strVideoTime).AddDays(Convert.ToInt32(strVideoValidity)).ToShortDateString();
				}else{
				lbl_Video.Text = "您的企业视频已截止，截止时间：" + Convert.ToDateTime(strVideoTime).AddDays(Convert.ToInt32(strVideoValidity)).ToShortDateString();
				}
				}else{
                // When VideoSign is "0", a stored video file gets the not-approved message and a
                // management link. With no file, the label offers links to record or upload a
                // video instead.
                if(strVideoSign == "0" && strVideoFile.Length > 0){
				lbl_Video.Text = "您的企业视频没有通过网站审核，<a href=Com_Video_Manage.aspx class=uline>视频管理</a>";
				}else{
				lbl_Video.Text = "您还没有制作企业视频 <a href=Com_Video_Record.aspx class=uline>录制视频</a> <a href=Com_Video_Upload.aspx class=uline>上传视频</a>";
				}
                }
            }
        }
	}
}
