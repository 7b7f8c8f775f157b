/*
 * Shows a paged list of records that an automatic search matched to one job, and can mail a
 * summary of the rows a member ticks. Each request first needs a member id in session and a valid
 * subsite, or it is redirected. On first load, Search_Result uses the Provinceid, Cityid and
 * WorkYear query values to read a job record. That record's criteria go to Offices_Job_Auto, and
 * the results are shown 50 per page with first, previous, next and last links that carry the same
 * three values. ResumeList_ItemDataBound formats each row using the page number kept in
 * txt_PageNo. btn_GoPage redirects to a typed page, and btn_Send mails the ticked rows to the
 * job's contact address.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Job_Search_Auto : System.Web.UI.Page
	{
		// 定义页面变量
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		/// <summary>
		/// Holds the 1-based current page; row numbering during binding and both buttons read it
		/// back, so it must be set before DataBind.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Button btn_Accept;
		protected System.Web.UI.WebControls.DataGrid grd_ResumeList;
		// 引用公用函数
		private Publics dsPublics = new Publics();
		private Offices dsOffices = new Offices();
		private Systems dsSystems = new Systems();
		private Database dsDatabase = new Database();
		private CompanyDB dsCompanyDB = new CompanyDB();
		/// <summary>
		/// Member id copied from session on every load; it is the sub id for the search and for
		/// looking up the mail account.
		/// </summary>
		public string pub_Subid;
 
		private void Page_Load(object sender, System.EventArgs e)
		{		
			// Response.Redirect(string) ends the response, so the ToString below never runs on a
			// null session value.
			if (Session["Member_Subid"]==null)
				 Response.Redirect( "Member_Login.aspx" );
			pub_Subid = Session["Member_Subid"].ToString();
  
			// 在此处放置用户代码以初始化页面
			Subweb_Valid();	// 判断分站有效性
			// The grid is bound only on first load; on a postback the buttons work with the grid
			// items and DataKeys kept from the previous render, not with a fresh query.
			if (!Page.IsPostBack)
			{
				Search_Result();	// 读取查询结果
			}		
		}
		/// <summary>
		/// Both session values must be present and accepted by System_Subweb_Valid; any other case
		/// sends the user to the warning page, and the empty else means a valid subsite needs no
		/// action.
		/// </summary>
		private void Subweb_Valid()
		{
			if ( Session["System_Subweb_Path"]==null || Session["System_Subweb_Subid"]==null )
				Response.Redirect( "Warning_Subweb.aspx" );	// 跳转无效地址警告页面
			else
			{
				string strSubwebPath = Session["System_Subweb_Path"].ToString();
				string strSubwebSubid = Session["System_Subweb_Subid"].ToString();
				if (!dsOffices.System_Subweb_Valid(strSubwebPath,strSubwebSubid))
					Response.Redirect( "Warning_Subweb.aspx" );	// 跳转无效地址警告页面
				else
				{
					// 分站有效不用处理
				}
			} 
		}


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
		/// <summary>
		/// 读取查询结果
		/// </summary>
		private void Search_Result()
		{
			// 查询输入部分
			string strSubid = pub_Subid;
			// Defaults used when a query value is absent or fails its check; the job-criteria
			// values from 93 onward are replaced by the job record below.
			string strProvinceid = "100000";
			string strCityid = "";
			string strTitle = "";
			string strTradeid = "";
			string strPlaceid = "";
			string strJobType = "0";
			string strJobPayType = "0";
			string strDegreeid = "";
			string strSex = "0";
			string strWorkYear = "0";
			string strAddDate = "0";
			string strKeyword = "";	

			// 获取查询条件参数
			if (Request.Params["Provinceid"] != null && dsPublics.IsNumeric(Request.Params["Provinceid"].ToString()))
				strProvinceid = dsPublics.ReplaceString(Request.Params["Provinceid"].ToString());
			// Unlike Provinceid and WorkYear, Cityid has no numeric check and only passes through
			// ReplaceString.
			if (Request.Params["Cityid"] != null)
				strCityid = dsPublics.ReplaceString(Request.Params["Cityid"].ToString());
			if (Request.Params["WorkYear"] != null && dsPublics.IsNumeric(Request.Params["WorkYear"].ToString()))
				strWorkYear = dsPublics.ReplaceString(Request.Params["WorkYear"].ToString());
			// Reads the job record identified by the three query values; only its first row
			// supplies the search criteria.
			System.Data.SqlClient.SqlDataReader objReader = dsCompanyDB.Company_Job_Read(strProvinceid,strCityid,Convert.ToInt32(strWorkYear));
			// With no matching job the request ends at Response.End, so the search never runs with
			// the blank defaults.
			if (objReader.Read())
			{
				strTitle = objReader["JobTitle"].ToString();
				strTradeid = objReader["Tradeids"].ToString();
				strPlaceid = objReader["Placeids"].ToString();
				strJobType = objReader["JobTypes"].ToString();
				strJobPayType = objReader["JobPayTypes"].ToString();
				strDegreeid = objReader["Degreeids"].ToString();
				strSex = objReader["Sexs"].ToString();
				strAddDate = objReader["AddDate"].ToString();
				strKeyword = objReader["Keyword"].ToString();
			}
			else
			{
				Response.Write("查询失败！");
				Response.End();
			}
			objReader.Close();
			// 读取搜索结果数据集
			DataView ilDataView = dsOffices.Offices_Job_Auto(strProvinceid,strTitle,strTradeid,strPlaceid,strJobType,strJobPayType,strDegreeid,strSex,strAddDate,strKeyword,strSubid);

			// 定义页面变量
			PagedDataSource objPds = new PagedDataSource(); 
					
			objPds.DataSource = ilDataView;
        	objPds.AllowPaging = true;
			// The row numbering in ResumeList_ItemDataBound also assumes 50 per page, so both must
			// change together.
			objPds.PageSize = 50; // 每页显示50个人才职位
			int intCurrentPage = 1;	// 定义页码
			if (Request.Params["Page"] != null)
			{ 
				// 读取当前页码
				string strPage = dsPublics.ReplaceString(Request.Params["Page"].ToString());
				// A Page value is used only if it is numeric and between 1 and PageCount; for
				// example, with 120 rows PageCount is 3, so Page=5 or Page=abc falls back to page
				// 1.
				if (dsPublics.IsNumeric(strPage) && Convert.ToInt32(strPage)>=1 && Convert.ToInt32(strPage)<=objPds.PageCount)
					intCurrentPage = Convert.ToInt32(strPage);
			}
			// CurrentPageIndex is zero-based, hence the minus one.
			objPds.CurrentPageIndex = intCurrentPage-1;
			lbl_Page.Text = "共 "+ilDataView.Count.ToString()+" 条，每页 "+objPds.PageCount.ToString()+" 条，现在是第 "+intCurrentPage.ToString()+" 页。";
			txt_PageNo.Text = intCurrentPage.ToString();
						
			// 首页，上一页，下一页，尾页的控制
			if(!objPds.IsFirstPage)
			{			
				//首页
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+ "?Provinceid="+ strProvinceid+ "&Cityid="+ strCityid+ "&WorkYear="+ strWorkYear + "&Page=1";						
				// Each link repeats the same Provinceid, Cityid and WorkYear so the next request
				// finds the same job and only the page changes.
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+ "?Provinceid="+ strProvinceid+ "&Cityid="+ strCityid+ "&WorkYear="+ strWorkYear + "&Page="+ Convert.ToString(intCurrentPage-1);						
			}
			else
			{
				// On the first page these links get no URL and are only shown grey.
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;					
			}
			if(!objPds.IsLastPage)
			{					
				//下一页
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+ "?Provinceid="+ strProvinceid+ "&Cityid="+ strCityid+ "&WorkYear="+ strWorkYear + "&Page="+ Convert.ToString(intCurrentPage+1);
				//尾页
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+ "?Provinceid="+ strProvinceid+ "&Cityid="+ strCityid+ "&WorkYear="+ strWorkYear + "&Page="+ objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}	
			// Binding the paged source raises ResumeList_ItemDataBound once for each row of the
			// current page only.
			grd_ResumeList.DataSource = objPds;
			grd_ResumeList.DataBind();       
			ilDataView.Dispose();
		}
        
		/// <summary>
		/// 表格中数据的绑定事件
		/// </summary>
		protected void ResumeList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// 绑定表格里的数据，主要使用在需要循环数据库的表格中。
			if (e.Item.ItemIndex>=0)
			{
				Label lbl_JobType = (Label)e.Item.FindControl("lbl_JobType");
				Label lbl_HopePlace = (Label)e.Item.FindControl("lbl_HopePlace");
				// Columns are read by position 3 to 7 of the underlying row, so reordering the
				// columns returned by Offices_Job_Auto breaks this mapping.
				string strPersonid = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string strHopeDegrees = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strJobType = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strPlaceids = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strWorkYears = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				int intPageNo = 1;
				if (dsPublics.IsNumeric(txt_PageNo.Text.ToString()))
					intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());

				// Overall row number: on page 2 the first item (ItemIndex 0) shows (2-1)*50+0+1 =
				// 51.
				e.Item.Cells[0].Text = Convert.ToString((intPageNo-1)*50+e.Item.ItemIndex+1);
				e.Item.Cells[2].Text = dsPublics.Person_Sex(strPersonid);
				e.Item.Cells[3].Text = dsSystems.System_Degree_Read(strHopeDegrees,"Name");
				// DBNull converts to an empty string, so this skips the lookup when the column is
				// null or empty.
				if (strJobType!=System.DBNull.Value.ToString())
				{
					// Only the first '|'-separated entry is used, split on '-' into two codes; for
					// example "3-12|5-7" looks up codes "3" and "12".
					string[] strJobTypes = strJobType.Split(new char[] {'|'});
					string[] strTrades = strJobTypes[0].Split(new char[] {'-'});
					lbl_JobType.Text = dsSystems.System_JobType_Read(strTrades[0].ToString(),strTrades[1].ToString(),"Name");			
				}
				// Place ids follow the same "a-b|c-d" layout and rule as the job type above.
				if (strPlaceids!=System.DBNull.Value.ToString())
				{
					string[] strPlaces = strPlaceids.Split(new char[] {'|'});
					string[] strTrades = strPlaces[0].Split(new char[] {'-'});
					lbl_HopePlace.Text = dsSystems.System_Place_Read(strTrades[0].ToString(),strTrades[1].ToString(),"Name");			
				}
				e.Item.Cells[6].Text = dsPublics.Public_WorkYears(strWorkYears);
			}		
		
		}

		/// <summary>
		/// 点击转到特定页面的按钮触发的功能
		/// </summary>
		protected void btn_GoPage_Click(Object sender, EventArgs e)
		{
			// strType carries the Cityid value; the three filters are parsed exactly as in
			// Search_Result so the redirect finds the same job.
			string strPageNo;
			string strProvinceid = "100000";
			string strType = "";
			string strWorkYear = "0";
			if (Request.Params["Provinceid"] != null && dsPublics.IsNumeric(Request.Params["Provinceid"].ToString()))
				strProvinceid = dsPublics.ReplaceString(Request.Params["Provinceid"].ToString());
			if (Request.Params["Cityid"] != null)
				strType = dsPublics.ReplaceString(Request.Params["Cityid"].ToString());
			if (Request.Params["WorkYear"] != null && dsPublics.IsNumeric(Request.Params["WorkYear"].ToString()))
				strWorkYear = dsPublics.ReplaceString(Request.Params["WorkYear"].ToString());
			// The typed page is not range-checked here; Search_Result falls back to page 1 on the
			// next load if it is out of range.
			strPageNo = dsPublics.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Provinceid="+strProvinceid+"&Cityid="+strType+"&WorkYear="+strWorkYear+"&Page="+strPageNo.ToString());
		}

		/// <summary>
		/// 把选中的应聘者简历摘要发送到职位的联系邮箱
		/// </summary>
		protected void btn_Send_Click(Object sender, EventArgs e)
		{
			string strMessage;
			string strSubject;
			string strWorkYear = "0";
			string strProvinceid = "100000";
			string strCityid = "";
			string strEmail = "";
			string strJobTitle = "";
			string strSubid = pub_Subid;
			string strSubsiteName = "";
			string strForumMail = "";
			string strServer = "";
			// 读取邮件发送账号
			string strCompanyMail = "";
			string strServerMail = "";
			string strUserMail = "";
			string strPassMail = "";
			// Same filter parsing as Search_Result, so these values refer to the job whose results
			// are listed.
			if (Request.Params["Provinceid"] != null && dsPublics.IsNumeric(Request.Params["Provinceid"].ToString()))
				strProvinceid = dsPublics.ReplaceString(Request.Params["Provinceid"].ToString());
			if (Request.Params["Cityid"] != null)
				strCityid = dsPublics.ReplaceString(Request.Params["Cityid"].ToString());
			if (Request.Params["WorkYear"] != null && dsPublics.IsNumeric(Request.Params["WorkYear"].ToString()))
				strWorkYear = dsPublics.ReplaceString(Request.Params["WorkYear"].ToString());
			System.Data.SqlClient.SqlDataReader objParaRead;
			// Loads the mail account and subsite details for this member's sub id; if no reader
			// comes back, these fields stay empty.
			objParaRead = dsSystems.System_Parameter_Mail(strSubid);
			if (objParaRead!=null)
			{
				strCompanyMail = objParaRead["CompanyMail"].ToString();
				strServerMail = objParaRead["ServerMail"].ToString();
				strUserMail = objParaRead["UserMail"].ToString();
				strPassMail = objParaRead["PassMail"].ToString();
				strSubsiteName = objParaRead["SubsiteName"].ToString();
				strForumMail = objParaRead["ForumMail"].ToString();
				strServer = objParaRead["ServerName"].ToString();
			}
			if (objParaRead!=null)
				objParaRead.Close();

			// 读取本公司职位信息
			objParaRead = dsCompanyDB.Company_Browse_JobDetailRead(strProvinceid, strWorkYear);
			if (objParaRead.Read())
			{
				strJobTitle = objParaRead["JobTitle"].ToString();	
				strEmail = objParaRead["Email"].ToString();				
			}
			objParaRead.Close();
	
			// 编辑邮件基本内容
			strMessage = "<p align=left><strong>尊敬的会员，您好！</strong></p>";
			strMessage = strMessage + "<p align=left>我们在 " + strSubsiteName + " 为您发布的职位“" + strJobTitle + "”搜索到以下符合条件的简历：</p>";
			strMessage += "<p align=left>----------------------------------------------------------------<br>";
			strMessage += "<strong>以下结果依次列出：</strong><br>";
			strMessage += "用户编号、简历编号、性别、学历、<br>";
			strMessage += "工作性质、住地、工作年限、更新日期。<br>";
			strMessage += "----------------------------------------------------------------</p>";
			strMessage += "<p align=left>更多会员信息，请登录企业自动搜索系统查看。</p>";
			strMessage += "<p align=left>如果您不愿意再收到此类邮件，";
			strMessage += "请登录企业自动搜索系统取消“自动搜索”功能。</p>";
			strMessage += "------------------------------------<br>";
			strMessage += "感谢使用“自动搜索”功能<br>";
			strMessage += "------------------------------------<br><br>";
	
			// 开始群发邮件
	        System.Data.SqlClient.SqlDataReader objDataRead;
			// Numbers only the records actually appended, so skipped or missing rows leave no
			// gaps.
			int i=1;
			// 绑定表格里的数据，主要使用在需要循环数据库的表格中。
			for (int intRows = 0;intRows<grd_ResumeList.Items.Count;intRows++)
			{		
				// DataKeys holds one key per grid item in the same order as Items, so intRows
				// indexes both.
				int intListid = Convert.ToInt32(grd_ResumeList.DataKeys[intRows].ToString());
				CheckBox objCheckBox = (CheckBox)grd_ResumeList.Items[intRows].FindControl("ckb_Send");
				if (objCheckBox.Checked)
				{
					// The command is the procedure name followed by the integer list id.
					string strCommand = "Office_BrowseSend_Resume_Auto " + intListid;
					objDataRead = dsDatabase.ReaderRows(strCommand);
					// A list id with no record is skipped without a number, and the reader is
					// closed either way.
					if (objDataRead.Read())
					{
						// 读取参数返回服务器
						string strLogin = objDataRead["Login"].ToString();
						string strSex = objDataRead["Sex"].ToString();
						string strHopeDegree = objDataRead["HopeDegree"].ToString();
						string strJobType = objDataRead["JobType"].ToString();
						string strJobTypeSub = objDataRead["JobTypeSub"].ToString();
						string strHopePlace = objDataRead["HopePlace"].ToString();
						string strHopePlaceSub = objDataRead["HopePlaceSub"].ToString();
						string strWorkYears = objDataRead["WorkYear"].ToString();
						// Parses the stored date and keeps only the short date form of the server
						// culture.
						string strAddDate = Convert.ToDateTime(objDataRead["AddDate"].ToString()).ToShortDateString();

						string strNamesex = dsPublics.Person_Sex(strSex);
						string strDegree = dsSystems.System_Degree_Read(strHopeDegree,"Name");
						string strJobTypes = dsSystems.System_JobType_Read(strJobType, strJobTypeSub,"Name");
						string strHopePlaces = dsSystems.System_Place_Read(strHopePlace, strHopePlaceSub,"Name");
						string strWorkYearName = dsPublics.Public_WorkYears(strWorkYears);
						strMessage += "<br>";
						strMessage += "第"+i+"个结果";
                        strMessage += "：" + strServer + " 用户编号（" + intListid + "） 简历编号（"+ strLogin +"）";
						strMessage = strMessage + "  性别：" + strNamesex + " ";
						strMessage = strMessage + "  学历：" + strDegree + " ";
						strMessage = strMessage + "  工作性质：" + strJobTypes + " ";
						strMessage = strMessage + "  住地：" + strHopePlaces + " ";
						strMessage = strMessage + "  工作年限：" + strWorkYearName + " ";
						strMessage = strMessage + "  更新日期：" + strAddDate + " ";
						strMessage += "   <br>";
						i++;
					}
					objDataRead.Close();
				}
			}	
			// Footer with the subsite name and contact address, added after all records.
			strMessage += "<br>";
			strMessage += "<p align=left>------------------------------------<br>欢迎登陆 ";
			strMessage = strMessage + strSubsiteName + "<br>联系邮箱：" + strForumMail;
			strSubject = "您好，“自动搜索”功能为您找到了符合条件的简历 - " + strSubsiteName;

			// One mail goes out with all ticked records; if none are ticked it still goes out with
			// only the header and footer.
			string strMailBad = dsPublics.SendMail(strEmail,strSubject,strMessage,strCompanyMail,strServerMail,strUserMail,strPassMail,"加发自动搜索邮件");
			// The return link keeps the filters and current page, each URL-encoded; the whole link
			// is HTML-encoded with quotes turned into %27 before it is written.
			string strBackUrl = Request.CurrentExecutionFilePath.ToString() + "?Provinceid=" + Server.UrlEncode(strProvinceid) 
                + "&Cityid=" + Server.UrlEncode(strCityid) + "&WorkYear=" + Server.UrlEncode(strWorkYear) + "&Page=" + Server.UrlEncode(txt_PageNo.Text.ToString());
			Response.Write("<li><a href=\"" + Server.HtmlEncode(strBackUrl.Replace("'", "%27")) + "\">继续浏览</a></li>");
		}
	}
}
