/*
 * Shows the signed-in training account's home panel: its details, service level, video status and
 * seven counts. On the first GET, Page_Load requires Traid and traUsername in Session and
 * otherwise redirects to the login page with this page as PrevUrl. It then checks that the site is
 * open and stores the site name and domain. User_List_Read confirms that an account row matches
 * both session values, binds the details through User_Read and fills each count label from its own
 * Count(*) query. UserList_ItemDataBound turns the bound row's level, dates and video fields into
 * the HTML of three labels.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.UI;

namespace DranoVio.Train
{
	/// <summary>
	/// UserCenter 的摘要说明
	/// </summary>
	public class UserCenter : System.Web.UI.Page
	{
		/// <summary>
		/// WebName 网站名称
		/// </summary>
		public string pub_WebName;
		/// <summary>
		/// WebDomain 网站域名
		/// </summary>
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_UserList;
		protected System.Web.UI.WebControls.Label lbl_LessonNum;
		protected System.Web.UI.WebControls.Label lbl_ActionNum;
		protected System.Web.UI.WebControls.Label lbl_ActionNewNum;
		protected System.Web.UI.WebControls.Label lbl_ApplyNum;
		protected System.Web.UI.WebControls.Label lbl_ApplyNewNum;
		protected System.Web.UI.WebControls.Label lbl_DownloadNum;
		protected System.Web.UI.WebControls.Label lbl_TeacherNum;

		//自定义函数及变量
		private DranoVio.Components.Publics publics1 = new DranoVio.Components.Publics();
		private DranoVio.Components.Database db1 = new DranoVio.Components.Database();
		private DranoVio.Components.TrainDB trainDB = new DranoVio.Components.TrainDB();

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack) 
			{
				this.Check_Weblog();
				this.System_Parameter_Title();
				this.User_List_Read();
			}
		}
		//检测Weblog中userID与Session的值是否相符
		void Check_Weblog()
		{
			if (Session["Traid"]==null||Session["traUsername"]==null) 
			{
				// Redirect with one argument ends the response, so nothing later in the request
				// runs for a visitor without both session values.
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}
			
		//取得基本配制信息
		void System_Parameter_Title() 
		{
			int param=0;
		    DranoVio.Components.Systems sys1 = new DranoVio.Components.Systems();
			SqlDataReader dr=sys1.System_Parameter_Title(param.ToString());
			if(dr!=null)
			{
				// A WebState of "False" writes CloseInfo, and Response.End stops the request
				// before the account panel is built.
				if(dr["WebState"].ToString()=="False")
			       {
					 Response.Write(dr["CloseInfo"].ToString());
					 dr.Close();
					 Response.End();
			       }
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		//基本资料
		private void User_List_Read() 
		{
			// The session test is repeated here because both session values are dereferenced just
			// below and would throw if missing.
			if (Session["Traid"]==null||Session["traUsername"]==null) 
			{
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Traid=Session["Traid"].ToString();     //用户Mid
			string username=Session["traUsername"].ToString();    //用户名称
			string strSelect;     //存储字符串变量
			// The account must match both Traid and username. Quotes in the name are doubled for
			// the SQL literal, while Traid is inserted as stored in Session.
			strSelect="Select Traid From [brivonor_Train_Account] Where Traid="+Traid.ToString()+" And Username='"+username.Replace("'","''")+"'";
			// When no matching account is found, the user is sent to the error page with Param
			// 6001 and the counts below are not filled.
			if(!db1.ReaderFlag(strSelect))
			{
				Response.Redirect("../Public/Error.aspx?Param=6001&PrevUrl=../Train/");
				Response.End();
			}
			User_Read(Traid,username);      //基本信息
			//课件总数
			strSelect="Select Count(*) From [brivonor_Train_Lesson] Where Flag=1 And Traid="+Traid.ToString();
			// Each count comes from column 0 of the returned reader; when ReaderRow returns null
			// the label keeps its markup text.
			SqlDataReader dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_LessonNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
			//活动总数
			strSelect="Select Count(*) From [brivonor_Train_Action] Where Traid="+Traid.ToString();
			dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_ActionNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
			//新增活动
			strSelect="Select Count(*) From [brivonor_Train_Action] Where Flag=0 And Traid="+Traid.ToString();
			// Flag=0 marks the new actions here and the new applications below, so each new count
			// is a subset of the total read just before it.
			dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_ActionNewNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
			//报名总数
			strSelect="Select Count(*) From [brivonor_Train_Apply] Where Traid="+Traid.ToString();
			dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_ApplyNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
			//新增报名
			strSelect="Select Count(*) From [brivonor_Train_Apply] Where Flag=0 And Traid="+Traid.ToString();
			dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_ApplyNewNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
			//下载次数
			strSelect="Select Count(*) From [brivonor_Train_Download] Where Flag=1 And Traid="+Traid.ToString();
			// Downloads, lessons and teachers count only rows with Flag=1.
			dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_DownloadNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
			//讲师讲授
			strSelect="Select Count(*) From [brivonor_Train_Teacher] Where Flag=1 And Traid="+Traid.ToString();
			dr=db1.ReaderRow(strSelect);
			if(dr!=null)
			{
				this.lbl_TeacherNum.Text=dr.GetValue(0).ToString();
				dr.Close();
			}
		}

		//会员计费级别
		void User_Read(string MID,string username) 
		{
			// Details come from Train_Account_UserCenter with the same id and name;
			// UserList_ItemDataBound formats each bound row.
			DataView dv = trainDB.Train_Account_UserCenter(MID,username);
			lit_UserList.DataSource=dv;
			lit_UserList.DataBind();
			dv.Dispose();
		}
		//转为会员认证
		protected void UserList_ItemDataBound(object sender,System.Web.UI.WebControls.DataListItemEventArgs e) 
		{
			if(e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lb_UserLevel=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_UserLevel");
				Label lb_Video=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Video");
				Label lb_LogoUrl=(System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LogoUrl");
				string userLevel,BeginDate,EndDate,LogoUrl,VideoSate,MonitorUrl,VideoDate,VideoDays;
				// Fields are read by column position, so these indexes are tied to the column
				// order of Train_Account_UserCenter's result. Index 8 is the level, 9 and 10 the
				// service period, 3 the logo file, and 13 to 16 the video state, monitor address,
				// start date and days.
				userLevel=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				BeginDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				EndDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				LogoUrl=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				VideoSate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
				MonitorUrl=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
				VideoDate=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
				VideoDays=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
				// An empty LogoUrl switches to the default logo; both images are drawn at 240 by
				// 80.
				if(LogoUrl.Length>0) lb_LogoUrl.Text="<img src=../Uploadfiles/Train/LogoFile/"+LogoUrl+" width=240 height=80>";else lb_LogoUrl.Text="<img src=../Uploadfiles/default/TrainLogo.gif width=240 height=80>";
				string userLevelName="";
				SqlDataReader dr1=trainDB.Train_Service_Read(userLevel);
				// When no service row matches the level, userLevelName stays empty and only the
				// hint text follows it.
				if(dr1.Read()) 
				{
					userLevelName=dr1["ServiceName"].ToString();
					dr1.Close();
				}
				lb_UserLevel.Text="<font color=#ff0000>"+userLevelName+"</font>";
				// Levels 0 and 1 get only upgrade hints; any other level shows its service period.
				// Only date parts are compared, so an EndDate equal to today still counts as
				// current.
				if(userLevel=="0") lb_UserLevel.Text+=" 请更新您的注册信息或<a href=Tra_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
				else if(userLevel=="1") lb_UserLevel.Text+=" <a href=Tra_Service_Apply.aspx class=uline>点击这里申请升级帐号</a>";
				else 
				{
					if(System.Convert.ToDateTime(EndDate).Date>=System.DateTime.Now.Date) lb_UserLevel.Text+=" [时间："+System.Convert.ToDateTime(BeginDate).ToShortDateString()+" 至 "+System.Convert.ToDateTime(EndDate).ToShortDateString()+"]";
					else lb_UserLevel.Text+=" [已截止，截止时间："+System.Convert.ToDateTime(EndDate).ToShortDateString()+"]";
				}
				//视频管理
				if(VideoSate!="0")
				{
					// The video is current while today lies from VideoDate through VideoDate plus
					// VideoDays, both ends included. With 30 days starting on day 1, it runs
					// through day 31. Otherwise the computed end date is shown as passed.
					if(System.Convert.ToDateTime(VideoDate).Date<=System.DateTime.Now.Date&&System.Convert.ToDateTime(VideoDate).AddDays(System.Convert.ToInt32(VideoDays)).Date>=System.DateTime.Now.Date) lb_Video.Text="您的培训视频开通时间："+System.Convert.ToDateTime(VideoDate).ToShortDateString()+" 截止时间："+System.Convert.ToDateTime(VideoDate).AddDays(System.Convert.ToInt32(VideoDays)).ToShortDateString();
					else lb_Video.Text="您的培训视频已截止，截止时间："+System.Convert.ToDateTime(VideoDate).AddDays(System.Convert.ToInt32(VideoDays)).ToShortDateString();
				}
				else 
				{
					// With state 0, a stored MonitorUrl means a video exists but was not approved;
					// without one, the user is offered recording or upload.
					if(VideoSate=="0"&&MonitorUrl.Length>0) lb_Video.Text="您的培训视频没有通过网站审核，<a href=Tra_Video_Manage.aspx class=uline>视频管理</a>";
					else lb_Video.Text="您还没有制作培训视频 <a href=Tra_Video_Record.aspx class=uline>录制视频</a> <a href=Tra_Video_Upload.aspx class=uline>上传视频</a>";
				}
			}
		}
	}
}
