using System;
using System.Web.UI.WebControls;
using System.Web.UI;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Right 的摘要说明。
	/// </summary>
	public class Right : System.Web.UI.Page
	{
		/// <summary>
		/// There is one label per statistics group. In Get_Count the first count of a group is
		/// written with = and the later counts are appended with +=, so each label shows one
		/// comma-separated line of figures.
		/// </summary>
		protected System.Web.UI.WebControls.Label lbl_Copyright;
		protected System.Web.UI.WebControls.Label lbl_Company;
		protected System.Web.UI.WebControls.Label lbl_Job;
		protected System.Web.UI.WebControls.Label lbl_Person;
		protected System.Web.UI.WebControls.Label lbl_Train;
		protected System.Web.UI.WebControls.Label lbl_Campus;
		protected System.Web.UI.WebControls.Label lbl_Video;
		protected System.Web.UI.WebControls.Label lbl_Headhunt;

		/// <summary>
		/// Get_Admin fills pub_WebName from the parameter reader. pub_Subid holds the session Subid
		/// as text and is the value that every query on this page filters on.
		/// </summary>
		public string pub_WebName = null;
		public string pub_Username = null;
		public string pub_Subid = null;

		#region 声明本页需用函数
		/// <summary>
		/// These helpers are created once per page instance. os does the sub-site login check, db
		/// runs the count queries and ss reads the site parameters.
		/// </summary>
		Offices os = new Offices();
		Database db = new Database();
		Systems ss = new Systems();
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 判断系统参数
			if (Session["Subid"] == null) { Response.Redirect("Login.aspx"); }
			// Response.Redirect with only a URL ends the current response, so this line runs only
			// when Session["Subid"] exists.
			pub_Subid = Session["Subid"].ToString();

			// The order matters. Valid_User may redirect before any data is read, and Get_Admin
			// and Get_Count both depend on pub_Subid being set above.
			if (!Page.IsPostBack)
			{
				// 权限校验
				Valid_User();
				// 取得管理员信息
				Get_Admin();
				// 取得统计信息
				Get_Count();
			}
	
		}

		#region 权限校验
		/// <summary>
		/// Passes the session administrator name and Subid to os.System_Subweb_Valid. A false
		/// result, or either session value missing, sends the user to Login.aspx. On success
		/// nothing is stored and the caller simply continues.
		/// </summary>
		private void Valid_User()
		{
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string UserName = Session["SuperName"].ToString();
				string Subid = Session["Subid"].ToString();
				if (!os.System_Subweb_Valid(UserName,Subid)) { Response.Redirect("Login.aspx"); } else {}
			}
			else
			{
				Response.Redirect("Login.aspx");
			}
		}
		#endregion

		#region 取得管理员信息
		private void Get_Admin()
		{
			string strsqlseek = pub_Subid;
			System.Data.SqlClient.SqlDataReader myread = ss.System_Parameter_Title(strsqlseek);
			if (myread!=null)
			{
				pub_WebName = myread["WebName"].ToString();
				// 显示文字
				lbl_Copyright.Text = pub_WebName + " 已获取 [www.vendor.example] 授权";
				myread.Close();
			}
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// InitializeComponent runs before base.OnInit so that Page_Load is already attached to
			// the Load event when the page lifecycle reaches it.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 统计企业会员信息
		/// <summary>
		/// Counts the records of the current sub-site across company, job, person, training,
		/// campus, video and headhunting tables and writes the counts into the labels. The Subid
		/// text is parsed and formatted again, so only an integer is concatenated into the SQL
		/// text; for example, a session value of "007" becomes "7". A Subid that is not numeric
		/// makes the method return with every label unchanged.
		/// </summary>
		private void Get_Count()
		{
			string strsql;
			string mySubid = pub_Subid;
			int subidNumber;
			if (!int.TryParse(mySubid, out subidNumber)) return;
			mySubid = subidNumber.ToString();

			// Every block follows the same steps: build the query, open a reader with
			// db.ReaderRows, take column 0 of the first row if Read succeeds, then close the
			// reader. When Read returns false, that part of the label is skipped but the reader is
			// still closed.
			strsql = "Select Count(*) From [bst_Company_Account] Where Subid=" + mySubid;
			System.Data.SqlClient.SqlDataReader dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Company.Text = "企业会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			// UserLevel splits company accounts into three counts: level 0, level above 1 and
			// level exactly 1. The label text names these pending review, paid and trial.
			strsql = "Select Count(*) From [bst_Company_Account] Where UserLevel=0 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Company.Text += " , 待审核企业 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
		
			strsql = "Select Count(*) From [bst_Company_Account] Where UserLevel>1 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Company.Text += " , 收费企业 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Company_Account] Where UserLevel=1 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Company.Text += " , 试用企业 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			// Job rows are joined to bst_Company_Account on Comid so they can be filtered by the
			// account's Subid. The next three queries add JobFlag=0, BestFlag=1 and HotFlag=1 to
			// the same join.
			strsql = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where a.Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Job.Text = "职位信息 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where a.Subid=" + mySubid + " And JobFlag=0";
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Job.Text += " , 待审核职位 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where a.Subid=" + mySubid + " And BestFlag=1";
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Job.Text += " , 急聘职位 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where a.Subid=" + mySubid + " And HotFlag=1";
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Job.Text += " , 热门职位 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			#endregion

			#region 统计个人会员信息
			// A person member is counted only when the account has a matching bst_Person_Basic
			// row, because the inner join drops accounts without one.
			strsql = "Select Count(*) From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Person.Text = "个人会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Flag=0 And a.Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Person.Text += " , 待审核会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			// Resumes are scoped to the sub-site through the owning account's Subid. The next
			// query narrows them to rows with r.Flag=0.
			strsql = "Select Count(*) From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where a.Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Person.Text += " , 求职简历 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Person_Resume] As r Inner Join [bst_Person_Account] As a On r.Perid=a.Perid Where r.Flag=0 And a.Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Person.Text += " , 待审核简历 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			#endregion
			
			#region 统计培训信息
			strsql = "Select Count(*) From [bst_Train_Account] Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Train.Text = "培训会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Train_Account] Where UserLevel=0 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Train.Text += " , 待审核会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Train.Text += " , 培训课程 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			
			strsql = "Select Count(*) From [bst_Train_Download] As d Inner Join [bst_Train_Account] As a On d.Traid=a.Traid Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Train.Text += " , 培训课件 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			#endregion

			#region 统计校园信息
			strsql = "Select Count(*) From [bst_Campus_Account] Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Campus.Text = "院校会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Campus_Account] Where UserLevel=0 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Campus.Text += " , 待审核会员 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Campus.Text += " , 学子简历 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			
			strsql = "Select Count(*) From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Campus.Text += " , 校园活动 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			#endregion

			#region 统计视频面试信息
			// Interview rooms are tied to the sub-site through the company account that owns them,
			// joined on Comid.
			strsql = "Select Count(*) From [bst_Video_Room] As r Inner Join [bst_Company_Account] As a On r.Comid=a.Comid Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Video.Text = "面试房间 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			// A room counts as expired when the day difference from EndTime to the current date is
			// above zero. For example, an EndTime of yesterday gives 1 and is counted, while a
			// room ending today gives 0 and is not.
			strsql = "Select Count(*) From [bst_Video_Room] As r Inner Join [bst_Company_Account] As a On r.Comid=a.Comid Where Subid=" + mySubid + " And Datediff(d,EndTime,Getdate())>0";
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Video.Text += " , 已过期房间 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			// Video resumes and company videos count rows whose VideoFlag is anything other than
			// 0, so every non-zero flag value is included.
			strsql = "Select Count(*) From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where VideoFlag<>0 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Video.Text += " , 视频简历 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			
			strsql = "Select Count(*) From [bst_Company_Account] Where VideoFlag<>0 And Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Video.Text += " , 企业视频 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			#endregion

			#region 统计猎头信息
			strsql = "Select Count(*) From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Headhunt.Text = "高级人才 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();

			strsql = "Select Count(*) From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Where Subid=" + mySubid + " And d.Flag=0";
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Headhunt.Text += " , 待审核人才 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			
			// Headhunt jobs and orders are filtered on their own Subid column, with no join.
			strsql = "Select Count(*) From [bst_Headhunt_Job] Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Headhunt.Text += " , 猎聘职位 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			
			strsql = "Select Count(*) From [bst_Headhunt_Order] Where Subid=" + mySubid;
			dr = db.ReaderRows(strsql);
			if (dr.Read())
				lbl_Headhunt.Text += " , 企业订单 <font color=#880000>" + dr.GetValue(0).ToString() + "</font> 条";
			dr.Close();
			#endregion
		}
	}
}
