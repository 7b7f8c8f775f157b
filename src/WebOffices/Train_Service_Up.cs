/*
 * Lets an administrator approve a training account's service application. On first load it fills
 * the level list from bst_Train_Service, then prefills the form from the apply row named by the
 * Mid query value. On submit it writes the chosen level, settings, begin date, computed end date
 * and lesson count to bst_Train_Account, then marks the apply row with UpFlag=1. Every request,
 * postbacks included, first passes CheckAdminLogin. Changing the level reloads that level's
 * default settings and lesson count. After saving, a script alert sends the browser to a return
 * path that IsLocalUrl has accepted.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	///<summary>
	/// Train_Service_Up 的摘要说明。
	///</summary>
	public class Train_Service_Up : System.Web.UI.Page
	{
		/// <summary>
		/// ASP.NET fills these fields from the markup controls with the same IDs, and the handlers
		/// below read and write them directly.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_LessonNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_LessonNum;
		protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		protected System.Web.UI.WebControls.Label lbl_Username;
		protected System.Web.UI.WebControls.TextBox txt_LessonNum;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.Label lbl_TrainName;

		/// <summary>
		/// Helper components are created anew for each request: SqlHelper supplies readers and
		/// updates, and TrainBLL supplies the service reads.
		/// </summary>
		DranoVio.Components.Publics		Functions	= new DranoVio.Components.Publics();
		DranoVio.Components.Offices		Offices		= new DranoVio.Components.Offices();
		DranoVio.Components.Database		SqlHelper	= new DranoVio.Components.Database();
		DranoVio.Components.TrainDB		TrainBLL	= new DranoVio.Components.TrainDB();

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs before the IsPostBack check, so level changes and submits are checked as
			// well as the first load.
			CheckAdminLogin();
			if( !this.Page.IsPostBack ) 
			{
				// The level list must be filled before Get_ServiceData, which selects the
				// applicant's level among these items; on postbacks the list comes back from view
				// state instead.
				Get_UserLevel();
				Get_ServiceData();

			}
		}


		//检查管理员的登陆情况
		private void CheckAdminLogin()
		{
			// All three session values must be present; if any one is missing, the session is
			// abandoned and the user is sent to Login.aspx.
			if((Session["SuperName"]!=null)&&(Session["SuperCode"]!=null)&&(Session["SuperSet"]!=null))
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				if(Offices.Security_Manage_Valid(SuperName,SuperCode)==true)
				{
					// Valid credentials are not enough on their own: the permission string must
					// also contain 0506, otherwise the user goes to the error page.
					if(SuperSet.IndexOf("0506")<0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		//读取级别列表
		private void Get_UserLevel()
		{
			// Each item's text is the service name and its value is the Levelid, in ascending
			// Levelid order.
			string strSQL="Select Levelid,ServiceName From [bst_Train_Service] Order By Levelid Asc";
			SqlDataReader myReader=SqlHelper.ReaderRows(strSQL);
			while(myReader.Read())
				ddl_UserLevel.Items.Add(new ListItem(myReader["ServiceName"].ToString(),myReader["Levelid"].ToString()));
			myReader.Close();
		}


		//教师级别变动后，自动更新设置项及课程数
		protected void UserLevel_Changed(Object sender, EventArgs e)
		{
			String UserLevel=ddl_UserLevel.SelectedValue.ToString();
			// Reads the chosen level's defaults; when no row is found, the checkboxes and lesson
			// count keep their current state.
			SqlDataReader myReader=TrainBLL.Train_Service_Read(UserLevel);
			if(myReader.Read())
			{
				String strSetting=myReader["Setting"].ToString();
				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					// Each box is cleared first so choices from the previous level do not linger;
					// it is then selected when its value occurs anywhere in the level's Setting
					// string.
					chk_Setting.Items[i].Selected=false;
					if(strSetting.IndexOf(chk_Setting.Items[i].Value.ToString())  >= 0)
						chk_Setting.Items[i].Selected=true;
				}
				txt_LessonNum.Text=myReader["LessonNum"].ToString();
			}
			myReader.Close();
		}


		//获取用户的数据
		private void Get_ServiceData()
		{
			String Mid="0";
			// Mid stays "0" when the query value is missing or not numeric.
			if(Request.Params["Mid"]!=null && Functions.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=Functions.ReplaceString(Request.Params["Mid"].ToString());

			// The apply row is joined to its account for the training name, and to its level's
			// service row for the default Setting and LessonNum shown on the form.
			string strSQL="Select l.Mid,l.Traid,l.Username,l.Levelid,a.TrainName,s.Setting,s.LessonNum From ";
			strSQL=strSQL + "[bst_Train_ServiceApply] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid ";
			strSQL=strSQL + "Inner Join [bst_Train_Service] As s On l.Levelid=s.Levelid ";
			strSQL=strSQL + "Where Mid=" + Mid;

			String UserLevel="";
			String strSetting="";
			SqlDataReader myReader=SqlHelper.ReaderRow(strSQL);
			// ReaderRow gives null when no row matches, and its fields are read without calling
			// Read; with no row the form stays empty apart from the level list.
			if(myReader != null)
			{
				lbl_Username.Text=myReader["Username"].ToString();
				lbl_TrainName.Text=myReader["TrainName"].ToString();

				UserLevel=myReader["Levelid"].ToString();
				// DBNull.Value.ToString() is the empty string, so an empty Levelid leaves the
				// dropdown on its first item.
				if(UserLevel!=System.DBNull.Value.ToString())
				{
					// SelectedValue is set only when a matching item exists, because ASP.NET
					// rejects a value that is not in the list.
					for(int i=0;i<ddl_UserLevel.Items.Count;i++)
					{
						if(UserLevel==ddl_UserLevel.Items[i].Value.ToString())
							ddl_UserLevel.SelectedValue=UserLevel;
					}		
				}
				
			    strSetting=myReader["Setting"].ToString();
				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					if(strSetting.IndexOf(chk_Setting.Items[i].Value.ToString())  >= 0)
						chk_Setting.Items[i].Selected=true;
				}

				// The begin date is prefilled with the server's current date in its short date
				// format, which btn_Submit_Click later parses back.
				txt_BeginDate.Text=DateTime.Now.ToShortDateString();
				txt_LessonNum.Text=myReader["LessonNum"].ToString();

				myReader.Close();
			}
		}


		//初审处理程序
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Traid picks the account row to update, and the Mid query value, held as UserSetting,
			// picks the apply row to mark; each falls back to "0" when missing or not numeric.
			String Traid="0";
			String UserSetting="0";
			String ResultString,PrevUrl=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["Traid"]!=null && Functions.IsNumeric(Request.Params["Traid"].ToString()))
				Traid=Functions.ReplaceString(Request.Params["Traid"].ToString());
			if(Request.Params["Mid"]!=null && Functions.IsNumeric(Request.Params["Mid"].ToString()))
				UserSetting=Functions.ReplaceString(Request.Params["Mid"].ToString());
			// The return path replaces the current page only when IsLocalUrl accepts it.
			if(Request.Params["PrevUrl"]!=null)
			{
				String ReturnUrl=Functions.ReplaceString(Request.Params["PrevUrl"].ToString());
				if(IsLocalUrl(ReturnUrl))
					PrevUrl=ReturnUrl;
			}
			String UserLevel=Functions.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
			String BeginDate=Functions.ReplaceString(txt_BeginDate.Text.ToString());
			String LessonNum=Functions.ReplaceString(txt_LessonNum.Text.ToString());
			String Setting="";

			//数值及日期检测
			DateTime BeginTime;
			// If any check fails, the error label is shown and the method returns before either
			// update runs.
			if(!Functions.IsNumeric(UserLevel) || !Functions.IsNumeric(LessonNum) || !DateTime.TryParse(BeginDate,out BeginTime))
			{
				lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
				return;
			}
			// The parsed date is rewritten so the SQL text always gets the yyyy-MM-dd form,
			// whatever format was typed.
			BeginDate=BeginTime.ToString("yyyy-MM-dd");

			//设置权限代码串
			for(int i=0;i<chk_Setting.Items.Count;i++)
			{
				if(chk_Setting.Items[i].Selected)
					Setting=Setting + "," + chk_Setting.Items[i].Value.ToString();
			}
			// The list is built with a leading comma, which is stripped here: selected values A
			// and C give ",A,C" and then "A,C". With nothing selected, Setting stays empty.
			if(Setting.Length>1)
				Setting=Setting.Substring(1);

			//服务级别属性
			String Terms="3";
			String TermUnit="month";
			// Terms and TermUnit keep their defaults of 3 and month when the chosen level has no
			// service row.
			SqlDataReader myReader=TrainBLL.Train_Service_Read(UserLevel);
			if(myReader.Read())
			{
				Terms=myReader["Terms"].ToString();
				TermUnit=myReader["TermUnit"].ToString();
			}
			myReader.Close();


			//调整用户服务状况
			ResultString="Update [bst_Train_Account] Set UserLevel=";
			ResultString=ResultString + UserLevel;
			ResultString=ResultString + ",UserSetting='" + Setting;
			ResultString=ResultString + "',BeginDate='" + BeginDate;
			// SQL Server's DateAdd computes the end date from the begin date, so Terms 3 with
			// TermUnit month ends three months after BeginDate; TermUnit goes in unquoted, as a
			// datepart keyword.
			ResultString=ResultString + "',EndDate=DateAdd(" + TermUnit + ",";
			ResultString=ResultString + Terms.ToString() + ",'" + BeginDate + "'),LessonNum=";
			ResultString=ResultString + LessonNum + " Where Traid=" + Traid.ToString();
			SqlHelper.UpdateData(ResultString);

			//标志申请表中该条申请已被处理
			ResultString="Update [bst_Train_ServiceApply] Set UpFlag=1 Where Mid=" + UserSetting.ToString();
			// The account is updated first, and only then is the apply row marked with UpFlag=1.
			SqlHelper.UpdateData(ResultString);


			// The return path is JavaScript-string encoded because it sits inside a quoted script
			// literal.
			Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(PrevUrl) +"';</script>");
		}

		//只接受站内的相对地址
		private static bool IsLocalUrl(string url)
		{
			// Accepts only paths that stay on this site; empty input, a leading space or control
			// character, and starts of //, /\ or \ are refused.
			if(String.IsNullOrEmpty(url))
				return false;
			if(url[0]<=' ' || Char.IsWhiteSpace(url[0]))
				return false;
			if(url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
				return false;
			int colon=url.IndexOf(':');
			if(colon<0)
				return true;
			int end=url.IndexOfAny(new char[]{'/','?','#'});
			return end>=0 && end<colon;
		}
	}
}
