/*
 * Builds the signed-in company member's dashboard page. On the first request it sends anyone
 * without Comid and comUsername in session to the login page. If the system parameters mark the
 * site as off, it writes the closure notice and ends the response. Otherwise it fills labels with
 * the account quotas and a series of per-company counts, each from its own SQL query through the
 * shared Database object, with one reader opened and closed at a time. The account-detail list is
 * bound from CompanyDB, and its item handler turns row columns, taken by position, into logo, map,
 * service-level and video HTML.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Web.Security;

namespace DranoVio.Company
{

#region 企业会员中心..
	/// <summary>
	/// 企业会员中心.
	/// </summary>
	public class UserCenter : System.Web.UI.Page
	{
		/// <summary>
		/// Site name and domain, set by GetSystemTitle; both stay null when that method's reader
		/// comes back null.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;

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
		Publics cm = new Publics();
		/// <summary>
		/// Shared by every query in GetCompanyUserInfo; each reader it returns is closed before the
		/// next query is issued.
		/// </summary>
		Database data = new Database();
		/// <summary>
		/// Supplies the account-detail view for the list and the service-name lookup used while
		/// each list item is bound.
		/// </summary>
		CompanyDB userdb = new CompanyDB();


		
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
#endregion
		
		//查询企业用户中心信息
		private void Page_Load(object sender, System.EventArgs e)
		{
			// All loading runs on the first request only; postbacks run none of these queries.
			if (!this.Page.IsPostBack)
			{
				// Must come first: Response.Redirect ends the request, so a missing session stops
				// the page before any later step reads the session values.
				CheckUser();
				// Runs before the data queries so a closed site writes only its notice and ends
				// the response.
				GetSystemTitle();
				GetCompanyUserInfo();
			}
		}//Page_Load End


		//检查用户是否合法
		private void CheckUser()
		{
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				// The current path is passed as Prevurl when the user is sent to the login page.
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}


		//取得系统默认设置
		private void GetSystemTitle()
		{
			int flag = 0;
			Systems sd = new Systems();
			// The reader is indexed without a Read call, so it must come back already positioned
			// on its row; a null reader leaves both fields unset.
			System.Data.SqlClient.SqlDataReader dr = sd.System_Parameter_Title(flag.ToString());
			if (dr!=null)
			{
				// WebState is compared as text, and a boolean value prints as False. When it
				// matches, CloseInfo replaces the page, and Response.End stops the request before
				// the name and domain are read.
				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End() ;
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
			}
		}


		//取得企业会员信息
		private void GetCompanyUserInfo()
		{
			// The session values are dereferenced just below, so a missing entry must redirect
			// first; calling ToString on it would throw.
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("../Company/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			}

			string sql;
			string comid = Session["Comid"].ToString();
			string comuser = Session["comUsername"].ToString();

			System.Data.SqlClient.SqlDataReader dr;
			// Single quotes in the user name are doubled so the value stays inside its literal:
			// ab'c is sent as ab''c. The row must match both the id and the name.
			sql = "Select Comid,JobTotal,ResumeTotal,JobNum,ResumeTotal,ResumeNum From [bst_Company_Account] "
				 +"Where Comid=" + comid.ToString() +" And Username='"+ comuser.Replace("'", "''") +"'";
			// A null reader means no matching account, and the user is sent to the error page with
			// Param 2004.
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				//公司简历与职位初始设置总数
				lbl_JobTotal.Text = dr["JobTotal"].ToString();
				lbl_JobNum.Text = dr["JobNum"].ToString();
				
				lbl_ResumeTotal.Text = dr["ResumeTotal"].ToString();
				lbl_ResumeNum.Text = dr["ResumeNum"].ToString();
				dr.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=2004&PrevUrl=../Company/");
				Response.End();
			}

			//企业用户统计信息//企业用户等级列表
			GetCompanyUserList(comid,comuser);


			//已发布职位数和预约刷新总数和即时刷新总数
			sql="Select Count(*),Sum(VisitNum) From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And Comid=" + comid.ToString() + "";
			// Counts jobs with JobFlag 1 that are still inside their validity window. For example,
			// a job created 10 days ago with ValidityDays 30 gives a DateDiff of 10, which is at
			// most 30, so it is counted here and its VisitNum joins the sum.
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_Job1.Text = dr.GetValue(0).ToString();
				// With no matching jobs, Sum yields NULL, which prints as an empty string rather
				// than 0.
				lbl_JobVisitNum.Text = dr.GetValue(1).ToString();
				dr.Close();
			}
			// The complement of the query above: a job created 40 days ago with ValidityDays 30
			// exceeds its window and is counted in lbl_Job2.
			sql="Select Count(*) From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())>ValidityDays And Comid=" + comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_Job2.Text = dr.GetValue(0).ToString();
				dr.Close();
			}


			//已接收简历统计总数和已查看简历统计总数
			sql="Select Count(*) From [bst_Company_ResumeAccept] Where Comid="+ comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_AcceptNum.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			// VisitSign 0 narrows the same rows to those not yet viewed, so this count never
			// exceeds lbl_AcceptNum.
			sql="Select Count(*) From [bst_Company_ResumeAccept] Where VisitSign=0 And Comid="+ comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_AcceptNew.Text = dr.GetValue(0).ToString();
				dr.Close();
			}


			//简历库、收藏夹、面试、聊天统计
			sql="Select Count(*) From [bst_Company_ResumeDatabase] Where Comid=" + comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_PersonDB.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			sql="Select Count(*) From [bst_Company_ResumeFavorite] Where Comid=" + comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_Favorite.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			sql="Select Count(*) From [bst_Company_ResumeInterview] Where Comid=" + comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_Interview.Text = dr.GetValue(0).ToString();
				dr.Close();
			}
			// Same table as the interview count, narrowed to rows with ChatSign 1.
			sql="Select Count(*) From [bst_Company_ResumeInterview] Where ChatSign=1 And Comid=" + comid.ToString() + "";
			dr=data.ReaderRow(sql);
			if (dr!=null)
			{
				lbl_ChatSign.Text =dr.GetValue(0).ToString();
				dr.Close();
			}
		}//GetCompanyUserInfo End


		private void GetCompanyUserList(string p0,string p1)
		{
			// DataBind builds the items and fires the item handler for each row, so the view can
			// be disposed right afterwards.
			System.Data.DataView adr = userdb.Company_Account_UserCenter(p0,p1);
			lit_UserList.DataSource = adr;
			lit_UserList.DataBind();
			adr.Dispose();
		}//GetCompanyUserList Fion End


		/// <summary>
		/// Handles each bound list item. Header, footer and separator items carry no DataItem, so
		/// only Item and AlternatingItem are processed.
		/// </summary>
		protected void UserList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
			{
				System.Web.UI.WebControls.Label lbl_UserLevel = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_UserLevel"); //添加客户服务类型
				System.Web.UI.WebControls.Label lbl_Video = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Video"); //添加视频配置信息
				System.Web.UI.WebControls.Label lbl_LogoUrl = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LogoUrl"); //添加企业LOGO地址信息
				System.Web.UI.WebControls.Label lbl_Map = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Map"); //添加企业地图信息

				//企业Logo和Map路径
				string getLogo;
				// Columns are read by position from the account-detail view, so any change to that
				// view's column order shifts every value read here.
				string serviceid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string begdate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string enddate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				getLogo = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

				string videostate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				string videoname = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
				string videotime = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
				string videouse = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
				string getMapx = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[21].ToString();


				//输出企业LOGO路径
				if (getLogo.Length>0)
					lbl_LogoUrl.Text = "<img src=../Uploadfiles/Company/LogoFile/"+ getLogo +" width=240 height=80>" ;
				else
					lbl_LogoUrl.Text = "<img src=../Uploadfiles/default/CompanyLogo.gif width=240 height=80>";

				//输出企业MAP标注链接地址
				if (getMapx.Length<=0)
					lbl_Map.Text = "<a href=../Emap/Com_Account_Map.aspx><font color=#ff0000>标注电子地图</font></a>";
				else
					lbl_Map.Text = "";


				//服务类型配置信息
				string VTitle="";
				// If the service id has no row, Read returns false and VTitle stays empty, leaving
				// only the coloured wrapper.
				System.Data.SqlClient.SqlDataReader dr = userdb.Company_Service_Read(serviceid);
				if (dr.Read())
				{
					VTitle = dr["ServiceName"].ToString();
					dr.Close();
				}

				lbl_UserLevel.Text = "<font color=#ff0000>"+ VTitle +"</font>";
				// Service id 0 asks for a licence upload or an upgrade, 1 offers online payment,
				// and any other id shows its period. A period stays current through its last day
				// because only the dates are compared.
				if (serviceid=="0")
				{
					lbl_UserLevel.Text += " 请更新您的注册信息并<a href=Com_Picture_Cert.aspx class=uline>上传营业执照</a>或<a href=Com_Service_Apply.aspx class=uline>申请升级帐号</a>";
				}
				else if (serviceid=="1")
				{
					lbl_UserLevel.Text += " <a href=Com_Service_NetPay.aspx class=uline>点击这里在线支付升级帐号</a>";
				}
				else
				{
					if (Convert.ToDateTime(enddate).Date>=DateTime.Now.Date)
						lbl_UserLevel.Text += " [时间："+ Convert.ToDateTime(begdate).ToShortDateString() +" 至 "+Convert.ToDateTime(enddate).ToShortDateString()+"]";
					else
						lbl_UserLevel.Text = lbl_UserLevel.Text + " [已截止，截止时间："+ Convert.ToDateTime(enddate).ToShortDateString() +"]";
				}


				//企业视频配置信息输出
				if (videostate!="0")
				{
					// The video counts as current from videotime through videotime plus videouse
					// days. With videouse 30, a day 10 days after videotime is in range; a day 31
					// days after it, or any day before videotime, takes the expired branch.
					if(Convert.ToDateTime(videotime).Date<=DateTime.Now.Date && Convert.ToDateTime(videotime).AddDays(Convert.ToInt32(videouse)).Date>=DateTime.Now.Date)
						lbl_Video.Text = "您的企业视频开通时间："+ Convert.ToDateTime(videotime).ToShortDateString() +" 截止时间："+ Convert.ToDateTime(videotime).AddDays(Convert.ToInt32(videouse)).ToShortDateString();
					else
						lbl_Video.Text = "您的企业视频已截止，截止时间："+ Convert.ToDateTime(videotime).AddDays(Convert.ToInt32(videouse)).ToShortDateString();
				}
				else if (videostate=="0" && videoname.Length>0)
				{
					// A state of 0 with a stored name reaches this message; a state of 0 with no
					// name falls through to the recording prompt.
					lbl_Video.Text = "您的企业视频没有通过网站审核，<a href=Com_Video_Manage.aspx class=uline>视频管理</a>";
				}
				else
				{
					lbl_Video.Text = "您还没有制作企业视频 <a href=Com_Video_Record.aspx class=uline>录制视频</a> <a href=Com_Video_Upload.aspx class=uline>上传视频</a>";
				}
			}
		}

	}
#endregion


}
