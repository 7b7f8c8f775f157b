/*
 * Shows an office administrator the resumes that an automatic search matched against a saved job
 * search, and lets them email a chosen set to the company that posted the job. Every request first
 * passes the session and permission check. On the first request, the parameterless Page_Load reads
 * the saved criteria for Search_No, runs the match and binds one 50-row page to grd_ResumeList.
 * ResumeList_ItemDataBound then turns stored codes into display text for each row. The pager links
 * and the two button handlers carry Search_No, Key_Word and Resume_Privacy forward in the query
 * string, and txt_PageNo holds the current page number for row numbering and for the return URL.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Job_Search_Auto 搜索结果浏览、简历推荐。
	/// </summary>
	public class Job_Search_Auto : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Button btn_Accept;
		protected System.Web.UI.WebControls.DataGrid grd_ResumeList;

		/// <summary>
		/// Helper objects created fresh with each page instance; the methods below share them for
		/// lookups, database reads and mail.
		/// </summary>
		Publics Pub = new Publics();
		Offices Office = new Offices();
		Systems Sys = new Systems();
		Database DB = new Database();
		CompanyDB Dal = new CompanyDB();

		/// <summary>
		/// The security check runs on every request, postbacks included, before any data work. The
		/// grid is bound only on the first GET, so on a postback the button handlers read
		/// grd_ResumeList.Items without rebinding it.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Security_Check();
			if (!Page.IsPostBack)
			{
                Page_Load();
			}
		}

        /// <summary>
        /// Requires the Office_Admin, Office_Name and Office_Qx session values and revalidates the
        /// admin name and password through Office.Security_Manage_Valid. Any failure abandons the
        /// session and sends the user to Logout.aspx. A valid admin whose permission string does
        /// not contain "A431" is sent to Maintenance.aspx instead.
        /// </summary>
        private void Security_Check()
        {
            if (Session["Office_Admin"] != null && Session["Office_Name"] != null && Session["Office_Qx"] != null)
            {
                string Admin = Session["Office_Admin"].ToString();
                string Pass = Session["Office_Pass"].ToString();
                string Qx = Session["Office_Qx"].ToString();
                if (Office.Security_Manage_Valid(Admin, Pass))
                {
                    // The permission is a substring test on Qx, so "A431" may appear anywhere in
                    // the string.
                    if (Qx.IndexOf("A431") < 0) Response.Redirect("Maintenance.aspx");
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Logout.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Logout.aspx");
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks Page_Load to Load before base.OnInit runs.
		/// </summary>
		override protected void OnInit(System.EventArgs e)
		{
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
		/// Reads the saved search row, runs Office.Offices_Job_Auto with its criteria, and binds
		/// the requested page. It also sets the pager label, links and txt_PageNo, which
		/// ResumeList_ItemDataBound reads during DataBind.
		/// </summary>
		private void Page_Load()
		{
			//初始化变量。
			string Admin = "demoadmin";
			// These defaults apply when the query string omits or rejects a value; the criteria
			// fields below are overwritten from the saved search row when one exists.
			string Search_No = "1";
			string Resume_Privacy = "1";
			string Key_Word = "";
			string Sex = "";
			string Hj_Type = "";
			string Hj_Place = "";
			string Hj_Small_Place = "";
			string Degree = "";
			string JobType = "'s,s,0,0,w||垂直行业";
			string Job_Place = "s,s,0,0,w||垂直行业";
			string Job_Years = "";
			string Update_Date = "";

			//获取传过来的参数
			if (Request.Params["Search_No"] != null && Pub.IsNumeric(Request.Params["Search_No"].ToString())) Search_No = Pub.ReplaceString(Request.Params["Search_No"].ToString());
			// Key_Word is taken as given, while Search_No and Resume_Privacy are accepted only
			// when Pub.IsNumeric passes. All three go through Pub.ReplaceString before use.
			if (Request.Params["Key_Word"] != null) Key_Word = Pub.ReplaceString(Request.Params["Key_Word"].ToString());
			if (Request.Params["Resume_Privacy"] != null && Pub.IsNumeric(Request.Params["Resume_Privacy"].ToString())) Resume_Privacy = Pub.ReplaceString(Request.Params["Resume_Privacy"].ToString());

			#region 读取搜索条件
			// Only the first row is read; it supplies every criterion passed to the match below.
			using (SqlDataReader Dr = Dal.Company_Job_Read(Search_No, Key_Word, Convert.ToInt32(Resume_Privacy)))
			{
                if (Dr.Read())
                {
                    Sex = Dr["Sex"].ToString();
                    Hj_Type = Dr["HJType"].ToString();
                    Hj_Place = Dr["HJSmallPlace"].ToString();
                    Hj_Small_Place = Dr["HJPlace"].ToString();
                    Degree = Dr["Degree"].ToString();
                    JobType = Dr["JobType"].ToString();
                    Job_Place = Dr["JobPlace"].ToString();
                    Job_Years = Dr["JobYears"].ToString();
                    Update_Date = Dr["UpdateDate"].ToString();
                }
                else
                {
                    // When no saved search exists, an alert script points the parent frame's
                    // "right" element at Resume_Search_log.aspx, and Response.End stops the
                    // request before any grid binding.
                    Response.Write("<script language='javascript'>alert('该搜索已经被删除，请返回！');parent.document.all('right').src='Resume_Search_log.aspx';</script>");
                    Response.End();
                }
			}
			#endregion

			//搜索指定求职信
			using (DataView Dv = Office.Offices_Job_Auto(Search_No,Sex,Hj_Type,Hj_Place,Hj_Small_Place,Degree,JobType,Job_Place,Job_Years,Update_Date,Admin))
			{
                //装载数据集
                PagedDataSource objPDS1 = new PagedDataSource();
                objPDS1.DataSource = Dv;
                objPDS1.AllowPaging = true;
                // The page size of 50 must match the 50 used in ResumeList_ItemDataBound to number
                // the rows.
                objPDS1.PageSize = 50;

                int intCurrentPage = 1;
                if (Request.Params["PageNo"] != null)//判断当前是否首次访问或返回首页
                {
                    string PageNo = Pub.ReplaceString(Request.Params["PageNo"].ToString());
                    // A page number is used only if it is numeric and between 1 and PageCount;
                    // anything else shows page 1. For example, with 120 matches there are 3 pages,
                    // so PageNo=5 falls back to page 1.
                    if (Pub.IsNumeric(PageNo) && Convert.ToInt32(PageNo) >= 1 && Convert.ToInt32(PageNo) <= objPDS1.PageCount) intCurrentPage = Convert.ToInt32(PageNo);
                }
                // CurrentPageIndex is zero-based, so page 1 maps to index 0.
                objPDS1.CurrentPageIndex = intCurrentPage - 1;

                lbl_Page.Text = "共有 " + Dv.Count.ToString() + " 个记录 分 " + objPDS1.PageCount.ToString() + " 页显示 当前是第 " + intCurrentPage + " 页";
                // This must be set before DataBind at the end, because the row numbering reads
                // this box while the grid binds.
                txt_PageNo.Text = intCurrentPage.ToString();

                // On the first page the First and Prev links get no URL and are only greyed.
                if (!objPDS1.IsFirstPage)
                {
                    // The First link omits PageNo, which the range check above resolves to page 1.
                    hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Search_No=" + Search_No + "&Key_Word=" + Key_Word + "&Resume_Privacy=" + Resume_Privacy;
                    hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Search_No=" + Search_No + "&Key_Word=" + Key_Word + "&Resume_Privacy=" + Resume_Privacy + "&PageNo=" + Convert.ToString(intCurrentPage - 1);
                }
                else
                {
                    hyl_First.ForeColor = Color.Gray;
                    hyl_Prev.ForeColor = Color.Gray;
                }
                if (!objPDS1.IsLastPage)
                {
                    hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Search_No=" + Search_No + "&Key_Word=" + Key_Word + "&Resume_Privacy=" + Resume_Privacy + "&PageNo=" + Convert.ToString(intCurrentPage + 1);
                    // Last points at PageCount, the highest page number the range check accepts.
                    hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Search_No=" + Search_No + "&Key_Word=" + Key_Word + "&Resume_Privacy=" + Resume_Privacy + "&PageNo=" + objPDS1.PageCount.ToString();
                }
                else
                {
                    hyl_Next.ForeColor = Color.Gray;
                    hyl_Last.ForeColor = Color.Gray;
                }
                grd_ResumeList.DataSource = objPDS1;
                grd_ResumeList.DataBind();
                Dv.Dispose();
			}
		}
		/// <summary>
		/// 绑定数据。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void ResumeList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are formatted.
			if(e.Item.ItemIndex >= 0)
			{
				Label Job = (Label) e.Item.FindControl("Job");
				Label Place = (Label) e.Item.FindControl("Place");
				// Columns are read by position (3 through 7), so this depends on the column order
				// of the view returned by Offices_Job_Auto.
				string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string JobType =  ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string Job_Place = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Job_Years = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				//读取当前页数
				int Current_Table = 1; //表的当前页
				if(Pub.IsNumeric(txt_PageNo.Text.ToString())) Current_Table = Convert.ToInt32(txt_PageNo.Text.ToString());
				// The row number counts across pages. For example, on page 2 the item at index 0
				// shows (2-1)*50+0+1 = 51.
				e.Item.Cells[0].Text = Convert.ToString(((Current_Table - 1) * 50) + e.Item.ItemIndex + 1);
				e.Item.Cells[2].Text = Pub.Person_Sex(Sex);
				e.Item.Cells[3].Text = Sys.System_Degree_Read(Degree,"degreename");
				string[] strJobType;
				string[] strJob;
				// This is skipped for DBNull values. Otherwise only the first '|' segment is used
				// and split on '-' into two codes: "12-34|56-78" looks up codes "12" and "34".
				if(JobType!=System.DBNull.Value.ToString()) 
				{
					strJobType = JobType.Split('|');
					strJob = strJobType[0].Split('-');
					Job.Text = Sys.System_JobType_Read(strJob[0].ToString(),strJob[1].ToString(),"name");
				}
				string[] strJobplace;
				string[] strPlace;
				// Job_Place is parsed the same way as JobType, and the two codes are resolved
				// through System_Place_Read.
				if(Job_Place!=System.DBNull.Value.ToString()) 
				{
					strJobplace = Job_Place.Split('|');
					strPlace = strJobplace[0].Split('-');
					Place.Text = Sys.System_Place_Read(strPlace[0].ToString(),strPlace[1].ToString(),"name");
				}
				e.Item.Cells[6].Text = Pub.Public_WorkYears(Job_Years);
			}
		}
		/// <summary>
		/// 选择特定页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the current query string and redirects with the typed page number. The GET
			// that follows validates the number through the range check in the parameterless
			// Page_Load.
			string Search_No = "1";
			string Resume_Privacy = "1";
			string Key_Word = "";
			string Page_No;
			if (Request.Params["Search_No"] != null && Pub.IsNumeric(Request.Params["Search_No"].ToString())) Search_No = Pub.ReplaceString(Request.Params["Search_No"].ToString());
			if (Request.Params["Key_Word"] != null) Key_Word = Pub.ReplaceString(Request.Params["Key_Word"].ToString());
			if (Request.Params["Resume_Privacy"] != null && Pub.IsNumeric(Request.Params["Resume_Privacy"].ToString())) Resume_Privacy = Pub.ReplaceString(Request.Params["Resume_Privacy"].ToString());
			Page_No = Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Search_No=" + Search_No + "&Key_Word=" + Key_Word + "&Resume_Privacy="+ Resume_Privacy + "&PageNo=" + Page_No.ToString());
		}
		/// <summary>
		/// 发送求职信
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string Title,Body; //邮件主题、内容
			string Resume_Privacy = "1";
			string Search_No = "1";
			string Key_Word = "";
			string Company_Email=""; //企业邮箱
			string Job_Title=""; //职位名称
			string Admin="demoadmin"; //系统管理员
			string Reply_To="",Mail_Format="",Web_Url="",Admin_Email="",Mail_Smtp="",Email_User="",Email_Pass="";//邮箱服务器相关
			//获取传过来的参数
			if (Request.Params["Search_No"] != null && Pub.IsNumeric(Request.Params["Search_No"].ToString())) Search_No = Pub.ReplaceString(Request.Params["Search_No"].ToString());
			if (Request.Params["Key_Word"] != null) Key_Word = Pub.ReplaceString(Request.Params["Key_Word"].ToString());
			if (Request.Params["Resume_Privacy"] != null && Pub.IsNumeric(Request.Params["Resume_Privacy"].ToString())) Resume_Privacy = Pub.ReplaceString(Request.Params["Resume_Privacy"].ToString());
			//读取系统参数表
			using (SqlDataReader Dr = Sys.System_Parameter_Mail(Admin))
			{
                if (Dr != null)
                {
                    Admin_Email = Dr["Admin_Email"].ToString();
                    Mail_Smtp = Dr["Mail_Smtp"].ToString();
                    Email_User = Dr["Email_User"].ToString();
                    Email_Pass = Dr["Email_Pass"].ToString();
                    Reply_To = Dr["Reply_To"].ToString();
                    Mail_Format = Dr["Mail_Format"].ToString();
                    Web_Url = Dr["Web_Url"].ToString();
                }
			}
			//读取收件人以及邮件主发件人
			using (SqlDataReader Dr = Dal.Company_Browse_JobDetailRead(Search_No, Resume_Privacy))
			{
                if (Dr.Read())
                {
                    Job_Title = Dr["Title"].ToString();
                    Company_Email = Dr["Email"].ToString();
                }
			}
			//邮件内容
			Body = "<center class='word'><B>" + Reply_To + " 职\u3000\u3000位：[" + Job_Title + "]简历浏览：</B>";
			Body += "<table border=1 cellSpacing=0 cellPadding=0 width='95%'>";
			Body += "<tr class='tdbg'><td width='30' height='22'><div align='center'><strong>序号</strong></div></td>";
			Body += "<td width='60'><div align='center'><strong>姓名</strong></div> </td><td width='30'><div align='center'><strong>性别</strong></div></td>";
			Body += "<td width='80'><div align='center'><strong>学历</strong></div></td><td width='130'><div align='center'><strong>求求</strong></div></td>";
			Body += "<td width='130'><div align='center'><strong>工作地区</strong></div></td><td width='50'><div align='center'><strong>年限</strong></div></td>";
			Body += "<td><div align='center'><strong>更新时间</strong></div></td></tr>";
			int Cnt=1; //计数
			// Only rows on the grid page currently shown are visited. DataKeys[i] lines up with
			// Items[i] and gives the Resume_ID.
			for(int i=0;i<grd_ResumeList.Items.Count;i++)
			{
				int Resume_ID = Convert.ToInt32(grd_ResumeList.DataKeys[i].ToString());
				CheckBox Chk_Check=(CheckBox) grd_ResumeList.Items[i].FindControl("Chk_Check");
				if(Chk_Check.Checked)
				{
					// The inner join keeps only detail rows with Reside_Privacy=1. A checked
					// resume with no such row is left out of the mail, and Cnt is not advanced, so
					// the numbering stays consecutive.
					string SqlOne = "select a.Resume_Addr,a.Resume_ID,a.Name,a.Sex,a.Degree,c.Job_Type,c.Job_Small_Type,c.Job_Place,c.Job_Small_Place,c.Work_Years,a.Update_Date from Company_Resume a inner join Company_Resume_Detail c on c.Resume_ID = a.Resume_ID and c.Reside_Privacy=1 where a.Resume_ID = " + Resume_ID;
					//判断此简历信箱是否存在
					using (SqlDataReader Dr = DB.ReaderRows(SqlOne))
					{
                        if (Dr.Read())
                        {
                            string UName = Dr["Name"].ToString();
                            string USex = Dr["Sex"].ToString();
                            string Degree = Dr["Degree"].ToString();
                            string Job_Type = Dr["Job_Type"].ToString();
                            string Job_Small_Type = Dr["Job_Small_Type"].ToString();
                            string u_Job = Dr["Job_Place"].ToString();
                            string u_Job_Small = Dr["Job_Small_Place"].ToString();
                            string u_Job_Years = Dr["Work_Years"].ToString();
                            // The stored update time is reduced to a short date string for the
                            // table cell.
                            string Update_Date = Convert.ToDateTime(Dr["Update_Date"].ToString()).ToShortDateString();
                            string Sex = Pub.Person_Sex(USex);
                            Degree = Sys.System_Degree_Read(Degree, "degreename");
                            // Job type uses the "fullname" lookup here, while the grid uses
                            // "name".
                            Job_Type = Sys.System_JobType_Read(Job_Type, Job_Small_Type, "fullname");
                            string Job = Sys.System_Place_Read(u_Job, u_Job_Small, "name");
                            u_Job_Years = Pub.Public_WorkYears(u_Job_Years);
                            Body += "<tr class='tdbg'><td  height='20'><div align='center'>" + Convert.ToString(Cnt) + "</div></td>";
                            // Each name links to Job_Resume_Detail.aspx under Web_Url and opens in
                            // a new window.
                            Body += "<td ><div align='center'><a href=" + Web_Url + "/Job_Resume_Detail.aspx?PageNo=1&Resume_ID=" + Resume_ID + "&Admin=demoadmin target='_blank'>" + UName + "</a></div></td>";
                            Body += "<td class='unnamed0' align='center'>" + Sex + "</td><td class='unnamed1' align='center'>" + Degree + "</td>";
                            Body += "<td class='unnamed1' align='center'>" + Job_Type + "</td><td class='unnamed1' align='center'>" + Job + "</td>";
                            Body += "<td class='unnamed0' align='center'>" + u_Job_Years + "</td><td class='unnamed0' align='center'>" + Update_Date + "</td></tr>";

                            Cnt = Cnt + 1;
                        }
                    }
				}
			}
			Body += "<tr><td colspan=8>";
			Body += "<div align='center'>00000-<A href='http://www.jobsite.example' target='_blank'>示例招聘站</A>-00000</div></td></tr></center></table>";
			// The reply name and the configured Mail_Format text are appended after the table.
			Body = Body + Reply_To + "<br>" + Mail_Format;
			//邮件主题
			Title = "简历推荐-" + Reply_To;
			// Sends the mail from Admin_Email to Company_Email using the SMTP server and account
			// read above.
			string ss = Pub.SendMail(Company_Email, Title, Body, Admin_Email, Mail_Smtp, Email_User, Email_Pass, "0");
			string Return_Url = Request.CurrentExecutionFilePath.ToString() + "?Search_No=" + Search_No + "&Key_Word=" + Key_Word + "&Resume_Privacy="+ Resume_Privacy + "&PageNo=" + txt_PageNo.Text.ToString();
			// The return URL keeps the search parameters and the current page, and it is
			// JavaScript-encoded before being placed inside the script string.
			Response.Write("<script language='javascript'>alert('员工简历推荐成功！如果想您对所做的搜索自动发送，请设置自动邮件时间间隔！');window.location.replace('" + HttpUtility.JavaScriptStringEncode(Return_Url) + "');</script>");
		}
	}
}
