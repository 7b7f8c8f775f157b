/*
 * Admin form that sets a campus account's service level, feature settings, start date and student
 * count, behind the "0400" permission. On the first load it fills the level drop-down from
 * bst_Campus_Service and then loads the account named by Camid, preselecting its values.
 * UserLevel_Changed copies the chosen level's default Setting and StudentNum into the form. The
 * submit handler validates the input, looks up the level's term length, and writes a single UPDATE
 * whose EndDate is computed by the database.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.WebOffices
{
	/// <summary>
	/// Campus_Level 的摘要说明。
	/// </summary>
	public class Campus_Level : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_StudentNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_StudentNum;
		protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Username;
		protected System.Web.UI.WebControls.TextBox txt_StudentNum;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;

		protected System.Web.UI.WebControls.Label lbl_SchoolName;

		private Publics B_Function = new Publics();
		private Offices B_Offices = new Offices();
		private Database B_DB = new Database();
		private CampusDB B_CampusDB = new CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			User_Validation();
			// Service_Level_Read must run first, because Campus_Read selects the account's level
			// by matching it against the drop-down items.
			if (!this.Page.IsPostBack)
			{
				Service_Level_Read();
				Campus_Read();
			}
		}

		private void User_Validation()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				String S_SuperName = Session["SuperName"].ToString();
				String S_SuperCode = Session["SuperCode"].ToString();
				String S_SuperSet = Session["SuperSet"].ToString();

				if (B_Offices.Security_Manage_Valid (S_SuperName, S_SuperCode))
				{
					if (S_SuperSet.IndexOf("0400") < 0) 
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

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		
		void Service_Level_Read()
		{
			String MySQL = "Select Levelid,ServiceName From [bst_Campus_Service] Order By Levelid Asc";

			SqlDataReader MyDataReader;
			MyDataReader = B_DB.ReaderRows(MySQL);
			while(MyDataReader.Read())
			{
				ddl_UserLevel.Items.Add(new ListItem(MyDataReader["ServiceName"].ToString(), MyDataReader["Levelid"].ToString()));
			}
			MyDataReader.Close();
		}

		/// <summary>
		/// It clears every box and then ticks each one whose value appears in the level's Setting
		/// text. Matching is by substring, so a value also matches inside a longer one, for example
		/// "1" within "10". If there is no service row, the form is left as it was.
		/// </summary>
		protected void UserLevel_Changed(object sender, System.EventArgs e)
		{
			String MyLevelid = ddl_UserLevel.SelectedValue.ToString();
			SqlDataReader MyDataReader = B_CampusDB.Campus_Service_Read(MyLevelid);
			if(MyDataReader.Read())
			{
				String ColSetting = MyDataReader["Setting"].ToString();

				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					chk_Setting.Items[i].Selected = false;
					if(ColSetting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
						chk_Setting.Items[i].Selected = true;
				}
	
				txt_StudentNum.Text = MyDataReader["StudentNum"].ToString();
			}
			MyDataReader.Close();
		}

		/// <summary>
		/// Camid defaults to "0" when it is missing or not numeric. Unlike UserLevel_Changed, this
		/// method only ticks boxes and never clears them.
		/// </summary>
		void Campus_Read()
		{
			String Param = "0";

			if(Request.Params["Camid"] != null && B_Function.IsNumeric(Request.Params["Camid"].ToString()))
			{
				Param = B_Function.ReplaceString(Request.Params["Camid"].ToString());
			}

			SqlDataReader MyDataReader = B_CampusDB.Campus_Account_Level(Param);

			if(MyDataReader.Read())
			{
				lbl_Username.Text = MyDataReader["Username"].ToString();
				lbl_SchoolName.Text = MyDataReader["SchoolName"].ToString();

				String ColLevelid = MyDataReader["UserLevel"].ToString();
				if(ColLevelid != System.DBNull.Value.ToString())
				{
					// SelectedValue is set only after a matching item is found, so an account
					// level missing from the list leaves the default selection.
					for(int i=0;i<ddl_UserLevel.Items.Count;i++)
						if(ColLevelid == ddl_UserLevel.Items[i].Value.ToString())ddl_UserLevel.SelectedValue=ColLevelid;
				}

				String ColSetting = MyDataReader["UserSetting"].ToString();
				for(int i=0;i<chk_Setting.Items.Count;i++)
					if(ColSetting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
						chk_Setting.Items[i].Selected = true;

				if (MyDataReader["BeginDate"] != System.DBNull.Value)
					txt_BeginDate.Text = Convert.ToDateTime(MyDataReader["BeginDate"].ToString()).ToShortDateString();
				txt_StudentNum.Text = MyDataReader["StudentNum"].ToString();
			
			}
			MyDataReader.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			String Param = "0";

			String MyResult;
			String PrevUrl = Request.CurrentExecutionFilePath;

			if(Request.Params["Camid"] != null && B_Function.IsNumeric(Request.Params["Camid"].ToString()))
			{
				Param = B_Function.ReplaceString(Request.Params["Camid"].ToString());
			}

			if(Request.Params["PrevUrl"] != null) PrevUrl = B_Function.ReplaceString(Request.Params["PrevUrl"].ToString());
			String S_Levelid = B_Function.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
			String S_BeginDate = B_Function.ReplaceString(txt_BeginDate.Text.ToString());
			String S_StudentNum = B_Function.ReplaceString(txt_StudentNum.Text.ToString());

			int N_Levelid;
			int N_StudentNum;
			DateTime D_BeginDate;
			// If any of the three values fails to parse, the method stops before any database
			// call.
			if(!int.TryParse(S_Levelid, out N_Levelid) || !int.TryParse(S_StudentNum, out N_StudentNum) || !DateTime.TryParse(S_BeginDate, out D_BeginDate))
			{
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
				return;
			}
			// Rewrites the values in their parsed form, so "007" becomes "7".
			S_Levelid = N_Levelid.ToString();
			S_StudentNum = N_StudentNum.ToString();

			// Builds a comma list with a leading comma that is then removed. For example, ticked
			// "a" and "c" give ",a,c" and then "a,c". A single tick "5" gives ",5" and then "5".
			// No ticks leave "".
			String S_Setting = "";
			for(int i=0;i<chk_Setting.Items.Count;i++)
				if(chk_Setting.Items[i].Selected)
					S_Setting = S_Setting + "," + chk_Setting.Items[i].Value.ToString();
			if(S_Setting.Length>1) S_Setting = S_Setting.Substring(1);
			S_Setting = S_Setting.Replace("'", "''");
			//获取套餐权限信息//
			String S_Terms = "3";
			String S_TermUnit = "month";

			SqlDataReader MyDataReader = B_CampusDB.Campus_Service_Read(S_Levelid);
			if(MyDataReader.Read())
			{
				S_Terms = MyDataReader["Terms"].ToString();
				S_TermUnit = MyDataReader["TermUnit"].ToString();
			}
			MyDataReader.Close();


			// EndDate is computed by SQL DateAdd from the typed BeginDate text. With TermUnit
			// month and Terms 3, it falls three months after BeginDate.
			MyResult = "Update [bst_Campus_Account] Set UserLevel="+S_Levelid+",UserSetting='"+S_Setting+"',BeginDate='"+S_BeginDate+"',EndDate=DateAdd("+S_TermUnit+","+S_Terms.ToString()+",'"+S_BeginDate+"'),StudentNum="+S_StudentNum+"" +
			" Where Camid=" + Param.ToString();
			// UpdateData's result is not read, so the success alert is written after any call that
			// returns.
			B_DB.UpdateData(MyResult);
			PrevUrl = Return_Url(PrevUrl, Request.CurrentExecutionFilePath);
			Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(PrevUrl) + "';</script>");
		}

		private String Return_Url(String Url, String DefaultUrl)
		{
			Uri MyUri;
			if (Uri.TryCreate(Url, UriKind.Relative, out MyUri)) return Url;
			if (Uri.TryCreate(Url, UriKind.Absolute, out MyUri) && (MyUri.Scheme == Uri.UriSchemeHttp || MyUri.Scheme == Uri.UriSchemeHttps)) return Url;
			return DefaultUrl;
		}
  
	}
}
