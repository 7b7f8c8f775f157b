/*
 * Shows the account centre for a logged-in training institution: its account row plus counts drawn
 * from the Lesson, Action, Apply, Download and Teacher tables. Page_Load requires
 * Session["Subid"], then on the first request checks that Session["Traid"] and
 * Session["traUsername"] exist, loads the site settings and calls Bind_UserInfo. Bind_UserInfo
 * confirms that the pair matches a row in bst_Train_Account before showing anything. It then binds
 * that account to lit_UserList, whose ItemDataBound handler turns the level, expiry and video
 * fields into status text, and fills the seven count labels.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class UserCenter : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid comes from the session, and the other two fields from Get_Webinfo.
		/// </summary>
		public string pub_WebName,pub_Subid,pub_WebDomain;

		protected DataList    lit_UserList;
		protected Label       lbl_LessonNum;
		protected Label       lbl_ActionNum;
		protected Label       lbl_ActionNewNum;
		protected Label       lbl_ApplyNum;
		protected Label       lbl_ApplyNewNum;
		protected Label       lbl_DownloadNum;
		protected Label       lbl_TeacherNum;

		Publics       mypub  = new Publics();
		Database      mydb   = new Database();
		TrainDB       mytra  = new TrainDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//验证是否已被客户初始化
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid     = Session["Subid"].ToString();
			// Response.Redirect with one argument ends the request, so a missing Subid never
			// reaches the steps below.
			if(!Page.IsPostBack)
			{
				Validate_User();
				Get_Webinfo();
				Bind_UserInfo();
			}
		}

		//检验登陆
		private void Validate_User()
		{
			// Traid and traUsername are needed together because Bind_UserInfo matches both against
			// the account table. PrevUrl passes this page's path to the login page.
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}

		//刷新静态页面Web网站基本信息参数
		private void Get_Webinfo()
		{
			Systems mysys      = new Systems();
			SqlDataReader reader;
			reader             = mysys.System_Parameter_Title(pub_Subid);
			if(reader != null)
			{
				// A closed site receives only its CloseInfo text, and Response.End stops the
				// request so no account data is rendered.
				if(reader["WebState"].ToString()=="False")
				{
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				pub_WebName    = reader["WebName"].ToString();
				pub_WebDomain  = reader["WebDomain"].ToString();
				reader.Close();
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//绑定用户信息
		private void Bind_UserInfo()
		{
			// Repeats the login check so the ToString calls below never run on a missing session
			// value, even if this method is reached without Validate_User.
			if(Session["Traid"]==null || Session["traUsername"]==null)
			   Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string strsql,p0,p1;
			p0               = Session["Traid"].ToString();
			p1               = Session["traUsername"].ToString();
			// The session id and user name must match one account row. Single quotes in the name
			// are doubled before it goes into the SQL string literal.
			strsql           = "Select Traid From [bst_Train_Account] Where Traid="+p0.ToString()+" And Username='"+p1.Replace("'","''")+"'";
			// With no matching row, the user is sent to the error page with Param=6001 and none of
			// the counts below are computed.
			if(!mydb.ReaderFlag(strsql))
			{
				Response.Redirect("../c_Public/Error.aspx?Param=6001&PrevUrl=../c_Train/");
				Response.End();
			}

			//绑定账号基本信息
			  BindtUser(p0,p1);

			//检测课程数量
			  strsql="Select Count(*) From [bst_Train_Lesson] Where Flag=1 And Traid="+p0.ToString();
			  // Each count reads column 0 of the row ReaderRow returns. When the reader is null
			  // the label keeps its markup text, and reader1 is closed before it is reused for the
			  // next query.
			  SqlDataReader reader1;
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_LessonNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }

			//检测招生信息数量
			  strsql="Select Count(*) From [bst_Train_Action] Where Traid="+p0.ToString();
			  // Action and Apply are each counted twice: first all rows, then only rows with
			  // Flag=0 for the unread figure.
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_ActionNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }

			//检测未读招生信息数量
			  strsql="Select Count(*) From [bst_Train_Action] Where Flag=0 And Traid="+p0.ToString();
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_ActionNewNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }

			//检测留言申请人数量
			  strsql="Select Count(*) From [bst_Train_Apply] Where Traid="+p0.ToString();
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_ApplyNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }

			//检测未读留言申请人数量
			  strsql="Select Count(*) From [bst_Train_Apply] Where Flag=0 And Traid="+p0.ToString();
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_ApplyNewNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }

			//检测资料数量
			  strsql="Select Count(*) From [bst_Train_Download] Where Flag=1 And Traid="+p0.ToString();
			  // Downloads and teachers count only rows with Flag=1, while the Action and Apply
			  // totals count rows with any flag.
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_DownloadNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }

			//检测师资数量
			  strsql="Select Count(*) From [bst_Train_Teacher] Where Flag=1 And Traid="+p0.ToString();
			  reader1=mydb.ReaderRow(strsql);
			  if(reader1!=null)
			  {
				  lbl_TeacherNum.Text=reader1.GetValue(0).ToString();
				  reader1.Close();
			  }
		}

		//绑定用户账户信息
		private void BindtUser(string parm1,string parm2)
		{
			// Binds the rows Train_Account_UserCenter returns for this Traid and user name. Each
			// row is formatted in UserList_ItemDataBound.
			DataView dv = mytra.Train_Account_UserCenter(parm1,parm2);
			lit_UserList.DataSource=dv;
			lit_UserList.DataBind();
			dv.Dispose();
		}

		//数据库绑定
		protected void UserList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //实例化数据
                Label lblUserLevel = (Label)e.Item.FindControl("lbl_UserLevel");
                Label lblVideo = (Label)e.Item.FindControl("lbl_Video");
                Label lblLogoUrl = (Label)e.Item.FindControl("lbl_LogoUrl");

                //取出行数据
                string dr_UserLevel = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                // Cells are read by fixed position: 8 for level, 9 CreateDate, 10 ExpireDate, 3
                // logo path, and 13 to 16 for video flag, URL, start date and days. They depend on
                // the column order of Train_Account_UserCenter. An empty logo path shows the
                // default logo instead.
                string dr_CreateDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string dr_ExpireDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string dr_LogoPath = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string dr_VideoFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string dr_VideoUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string dr_VideoDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                string dr_VideoDays = ((DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();

                //绑定Logo文件
                if (dr_LogoPath.Length > 0) { lblLogoUrl.Text = "<img src=../Uploadfiles/Train/LogoFile/" + dr_LogoPath + " width=240 height=80>"; }
                else { lblLogoUrl.Text = "<img src=../Uploadfiles/default/TrainLogo.gif width=240 height=80>"; }

                //查询编译服务信息
                string ServiceName = "";
                SqlDataReader reader;
                reader = mytra.Train_Service_Read(dr_UserLevel);
                // If Train_Service_Read returns no row for this level, ServiceName stays empty and
                // only the red font wrapper is written.
                if (reader.Read())
                {
                    ServiceName = reader["ServiceName"].ToString();
                    reader.Close();
                }

                //锁定诚聘期
                lblUserLevel.Text = "<font color=#ff0000>" + ServiceName + "</font>";
                // Levels "0" and "1" get only upgrade prompts. Any other level shows its
                // CreateDate to ExpireDate range, or an expired notice once ExpireDate is before
                // today. Comparing by .Date ignores time of day, so an account expiring today
                // still shows as active.
                if (dr_UserLevel == "0")
                    lblUserLevel.Text = lblUserLevel.Text + " 请更新您的注册信息或<a href=Tra_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
                else if (dr_UserLevel == "1")
                    lblUserLevel.Text = lblUserLevel.Text + " <a href=Tra_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
                else
                {
                    if (Convert.ToDateTime(dr_ExpireDate).Date >= DateTime.Now.Date)
                        lblUserLevel.Text = lblUserLevel.Text + " [时间：" + Convert.ToDateTime(dr_CreateDate).ToShortDateString() + " 至 " + Convert.ToDateTime(dr_ExpireDate).ToShortDateString() + "]";
                    else
                        lblUserLevel.Text = lblUserLevel.Text + " [已截止，截止时间：" + Convert.ToDateTime(dr_ExpireDate).ToShortDateString() + "]";
                }

                //培训视频开通状态
                if (dr_VideoFlag != "0")
                {
                    // Any VideoFlag other than "0" shows a window from VideoDate through VideoDate
                    // plus VideoDays, with both ends included. A VideoDate on the 1st with
                    // VideoDays 30 is active through the 31st. The expired message appears from
                    // the 32nd, and also while VideoDate is still in the future.
                    if (Convert.ToDateTime(dr_VideoDate).Date <= DateTime.Now.Date
                        && Convert.ToDateTime(dr_VideoDate).AddDays(Convert.ToInt32(dr_VideoDays)).Date >= DateTime.Now.Date)
                            { lblVideo.Text = "您的培训视频开通时间：" + Convert.ToDateTime(dr_VideoDate).ToShortDateString() + " 截止时间：" + Convert.ToDateTime(dr_VideoDate).AddDays(Convert.ToInt32(dr_VideoDays)).ToShortDateString(); }
                    else
                            { lblVideo.Text = "您的培训视频已截止，截止时间：" + Convert.ToDateTime(dr_VideoDate).AddDays(Convert.ToInt32(dr_VideoDays)).ToShortDateString(); }
                }
                else if (dr_VideoFlag == "0" && dr_VideoUrl.Length > 0)
                    lblVideo.Text = "您的培训视频没有通过网站审核，<a href=Tra_Video_Manage.aspx class=uline>视频管理</a>";
                else
                    lblVideo.Text = "您还没有制作培训视频 <a href=Tra_Video_Record.aspx class=uline>录制视频</a> <a href=Tra_Video_Upload.aspx class=uline>上传视频</a>";
            }
		}
	}
}
