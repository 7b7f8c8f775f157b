using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Right 的摘要说明。
	/// </summary>
	public class Right : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Copyright;
		protected System.Web.UI.WebControls.Label lbl_Company;
		protected System.Web.UI.WebControls.Label lbl_Job;
		protected System.Web.UI.WebControls.Label lbl_Person;
		protected System.Web.UI.WebControls.Label lbl_Train;
		protected System.Web.UI.WebControls.Label lbl_Campus;
		protected System.Web.UI.WebControls.Label lbl_Video;

		/// <summary>
		/// Used only for the credential check in CheckLogin.
		/// </summary>
		private DranoVio.Components.Offices off = new DranoVio.Components.Offices();
		/// <summary>
		/// Shared by every query in GetResult; each reader it returns is closed before the next
		/// query is issued.
		/// </summary>
		private DranoVio.Components.Database dataBase = new DranoVio.Components.Database();

		protected System.Web.UI.WebControls.Label lbl_Headhunt;
		/// <summary>
		/// Set from the WebName column in GetWebInfo; stays null when the parameter lookup returns
		/// no reader.
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// Set only after Security_Manage_Valid accepts the session's name and code.
		/// </summary>
		public string pub_Username;
	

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
		/// 页面初始化函数
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The login check and the counts run only on the first request; a postback skips both.
			if (!Page.IsPostBack)
			{
				// Must stay first: Response.Redirect with a single argument ends the response, so
				// a failed check stops the page before GetWebInfo and GetResult touch the
				// database.
				CheckLogin();
				GetWebInfo();
				GetResult();
			}		
		}


		/// <summary>
		/// 验证操作权限
		/// </summary>
		private void CheckLogin()
		{
			// All three session keys must be present, even though only the name and code are
			// validated here; a missing key is treated the same as not logged in.
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();

				// On failure the session is abandoned and the redirect ends the request, so the
				// assignment below is reached only with accepted credentials.
				if (!off.Security_Manage_Valid(SuperName,SuperCode))
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");	
				}
				this.pub_Username = SuperName;
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}


        /// <summary>
		/// 基本设置
		/// </summary>
		private void GetWebInfo()
		{
			DranoVio.Components.Systems sys = new DranoVio.Components.Systems();

			// Parameter row 0 is requested, passed to the lookup as the string "0".
			int Webid = 0;
			SqlDataReader reader = sys.System_Parameter_Title(Webid.ToString());
			if (reader != null)
			{
				pub_WebName = reader["WebName"].ToString();
				lbl_Copyright.Text = pub_WebName+" 已获取 [www.vendor.example] 授权";
				reader.Close();
			}
		}

        
		/// <summary>
		/// 数据统计
		/// </summary>
		private void GetResult()
		{
			/* 企业统计 */
			string SqlText = "Select Count(*) From [bst_Company_Account]";

			// Count(*) with no Group By yields exactly one row, so each while body runs once; the
			// first query of each group assigns the label and the later ones append to it after "
			// , ".
			SqlDataReader reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				// The figure is wrapped in a font tag, so the label renders HTML; for 42 accounts
				// the text is "企业会员 <font color=#880000>42</font> 条".
				lbl_Company.Text = "企业会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();

			// The next three filters are UserLevel=0, UserLevel>1 and UserLevel=1, shown in that
			// order as pending, paying and trial companies; a row with a negative or null
			// UserLevel falls into none of them, so the three need not add up to the total.
			SqlText = "Select Count(*) From [bst_Company_Account] Where UserLevel=0";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Company.Text = lbl_Company.Text+" , 待审核企业 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();

			SqlText = "Select Count(*) From [bst_Company_Account] Where UserLevel>1";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Company.Text = lbl_Company.Text+" , 收费企业 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();
			
			SqlText = "Select Count(*) From [bst_Company_Account] Where UserLevel=1";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Company.Text = lbl_Company.Text+" , 试用企业 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();

			/* 职位统计 */
			SqlText = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid";

            // The inner join counts only jobs whose Comid matches an existing company account, and
            // every job query below repeats it, so job rows without an account are left out of all
            // four figures.
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Job.Text = "职位信息 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }
            reader.Close();

			// JobFlag=0, BestFlag=1 and HotFlag=1 are separate filters, so one job can be counted
			// in more than one of these figures.
			SqlText = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where JobFlag=0";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Job.Text = lbl_Job.Text+" , 待审核职位 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


            SqlText = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where BestFlag=1";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Job.Text = lbl_Job.Text+" , 急聘职位 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where HotFlag=1";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Job.Text = lbl_Job.Text+" , 热门职位 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();
			

			/* 简历统计 */
			SqlText = "Select Count(*) From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid";
			// A member is counted only when both an account row and a basic-profile row share the
			// same Perid.
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Person.Text = "个人会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();

			SqlText = "Select Count(*) From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Flag=0 ";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Person.Text = lbl_Person.Text+" , 待审核会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();

			// Counts resume rows, so a member with three resumes adds three to this figure.
			SqlText = "Select Count(*) From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid ";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Person.Text = lbl_Person.Text+" , 求职简历 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			// Filters on r.Flag, the resume's own flag, not the account flag a.Flag used for
			// pending members above.
			SqlText = "Select Count(*) From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Flag=0";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Person.Text = lbl_Person.Text+" , 待审核简历 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();            


			/* 培训统计 */
			SqlText = "Select Count(*) From [bst_Train_Account]";
			// Training figures follow the company pattern: all accounts, UserLevel=0 accounts,
			// then lessons and downloads limited to Traid values that have an account.
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Train.Text = "培训会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Train_Account] Where UserLevel=0";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Train.Text = lbl_Train.Text+" , 待审核会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid ";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Train.Text = lbl_Train.Text+" , 培训课程 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Train_Download] As d Inner Join [bst_Train_Account] As a On d.Traid=a.Traid ";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Train.Text = lbl_Train.Text+" , 培训课件 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			/* 校园统计 */
			SqlText = "Select Count(*) From [bst_Campus_Account] ";
			// Campus figures mirror the training ones, with students and activities joined to
			// accounts on Camid.
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Campus.Text = "院校会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Campus_Account] Where UserLevel=0";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Campus.Text = lbl_Campus.Text+" , 待审核会员 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Campus.Text = lbl_Campus.Text+" , 学子简历 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			SqlText = "Select Count(*) From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Campus.Text = lbl_Campus.Text+" , 校园活动 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();
			


			/* 面试统计 */
			SqlText = "Select Count(*) From [bst_Video_Room] As r Inner Join [bst_Company_Account] As a On r.Comid=a.Comid";
			// Rooms are joined to company accounts, so a room whose Comid has no account is not
			// counted here or in the expired figure.
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Video.Text = "面试房间 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
			reader.Close();


			// Datediff(d,EndTime,Getdate()) counts day boundaries crossed, so a room counts as
			// expired from the day after its end date: an EndTime of yesterday gives 1 and is
			// counted, while one earlier today gives 0 and is not.
			SqlText = "Select Count(*) From [bst_Video_Room] As r Inner Join [bst_Company_Account] As a On r.Comid=a.Comid Where Datediff(d,EndTime,Getdate())>0";
			reader = dataBase.ReaderRows(SqlText);
			while (reader.Read())
			{
				lbl_Video.Text = lbl_Video.Text+" , 已过期房间 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
			}
		    reader.Close();


            // The video label mixes sources: video resumes come from person profiles and company
            // videos from company accounts, each counted where VideoFlag is anything other than 0.
            SqlText = "Select Count(*) From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where VideoFlag<>0";
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Video.Text = lbl_Video.Text+" , 视频简历 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }
            reader.Close();


            SqlText = "Select Count(*) From [bst_Company_Account] Where VideoFlag<>0 ";
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Video.Text = lbl_Video.Text+" , 企业视频 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }

			reader.Close();


			/* 高级猎头模块统计 */
			SqlText = "Select Count(*) From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid";
            // Senior-talent entries are counted only for existing person accounts, while the
            // headhunt job and order counts below take every row with no join.
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Headhunt.Text = "高级人才 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }
            reader.Close();


			// Pending entries are those whose own d.Flag is 0.
			SqlText = "Select Count(*) From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where d.Flag=0";
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Headhunt.Text = lbl_Headhunt.Text+" , 待审核人才 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }
            reader.Close();



			SqlText = "Select Count(*) From [bst_Headhunt_Job]";
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Headhunt.Text = lbl_Headhunt.Text+" , 猎聘职位 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }
            reader.Close();

			SqlText = "Select Count(*) From [bst_Headhunt_Order]";
            reader = dataBase.ReaderRows(SqlText);
            while (reader.Read())
            {
                lbl_Headhunt.Text = lbl_Headhunt.Text+" , 企业订单 <font color=#880000>"+reader.GetValue(0).ToString()+"</font> 条";
            }
            reader.Close();
		}
	}
}
