/*
 * Edits the service terms of one training account given by Traid: its level, a set of setting
 * items, a begin date and a lesson count. On a first load the level list is filled from
 * bst_Train_Service before the account's current values are selected in it. Changing the level
 * copies that service's default settings and lesson count into the form. Submit validates the
 * numbers, joins the ticked settings, reads the level's term length and updates the account,
 * computing an end date from the begin date.
 */
namespace DranoVio.c_WOffices
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;

	/// <summary>
	/// Train_Level 的摘要说明。
	/// </summary>
	public class Train_Level : System.Web.UI.Page
	{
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
		public string pub_Subid;

		Publics cmd = new Publics();
		Offices cmdO = new Offices();
		Database data = new Database();
		TrainDB cmdTra = new TrainDB();


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			if( Session["Subid"] == null )
				Response.Redirect("Login.aspx");
			else
				pub_Subid = Session["Subid"].ToString();

			Master_Right();
			if(!this.Page.IsPostBack)
			{
				// User_Service must run first, because User_Query can only select a level that is
				// already an item of ddl_UserLevel.
				User_Service();
				User_Query();
			}
		}

		private void Master_Right()
		{
			if( Session["SuperName"] != null && Session["Subid"] != null )
			{
				string strUsername = Session["SuperName"].ToString();
				string strSubid = Session["Subid"].ToString();
				if( !cmdO.System_Subweb_Valid(strUsername,strSubid) )
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}

		private void User_Service()
		{
			string strSql = "Select Levelid,ServiceName From [bst_Train_Service] Order By Levelid Asc";
			SqlDataReader dr = data.ReaderRows(strSql);
			while( dr.Read() )
				this.ddl_UserLevel.Items.Add(new ListItem(dr["ServiceName"].ToString(),dr["Levelid"].ToString()));
			dr.Close();
		}
		
		/// <summary>
		/// Replaces the form's settings and lesson count with the defaults of the newly chosen
		/// level; when no service row is read, the form is left as it was.
		/// </summary>
		protected void UserLevel_Changed(object sender, System.EventArgs e)
		{
			string strLevelid = this.ddl_UserLevel.SelectedValue.ToString();
			SqlDataReader dr = cmdTra.Train_Service_Read(strLevelid);
			if( dr.Read() )
			{
				string strSetting = dr["Setting"].ToString();
				for(int i=0;i<this.chk_Setting.Items.Count;i++)
				{
					this.chk_Setting.Items[i].Selected = false;
					// An item is ticked when its value occurs anywhere in the Setting text; this
					// is a substring test, not a split on commas.
					if( strSetting.IndexOf(this.chk_Setting.Items[i].Value.ToString())>=0 )
						this.chk_Setting.Items[i].Selected = true;
				}
				this.txt_LessonNum.Text = dr["LessonNum"].ToString();
			}
			dr.Close();
		}

		private void User_Query()
		{
			string Traid = "0";
			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				Traid = cmd.ReplaceString(Request.Params["Traid"].ToString());

			SqlDataReader dr = cmdTra.Train_Account_Level(Traid);
			if( dr.Read() )
			{
				this.lbl_Username.Text = dr["Username"].ToString();
				this.lbl_TrainName.Text = dr["TrainName"].ToString();
				string UserLevel = dr["UserLevel"].ToString();
				// DBNull.Value.ToString() is the empty string, so an empty or null UserLevel is
				// skipped, and only a level that exists in the list is assigned to SelectedValue.
				if( UserLevel != System.DBNull.Value.ToString() )
				{
					//将服务级别变成当前的服务级别
					for(int i=0;i<this.ddl_UserLevel.Items.Count;i++)
						if( UserLevel == this.ddl_UserLevel.Items[i].Value.ToString() )
							this.ddl_UserLevel.SelectedValue = UserLevel;
				}
				string UserSetting = dr["UserSetting"].ToString();
				for(int i=0;i<this.chk_Setting.Items.Count;i++)
					if( UserSetting.IndexOf(this.chk_Setting.Items[i].Value.ToString())>=0 )
						this.chk_Setting.Items[i].Selected = true;
				// A null BeginDate leaves the text box empty; otherwise only the date part is
				// shown, in the server culture's short date format.
				if( dr["BeginDate"] != System.DBNull.Value )
					this.txt_BeginDate.Text = Convert.ToDateTime(dr["BeginDate"].ToString()).ToShortDateString();
				this.txt_LessonNum.Text = dr["LessonNum"].ToString();
			}
			dr.Close();
		}

		/// <summary>
		/// Either stops with a message in lbl_Error or updates the account and sends the browser to
		/// PrevUrl after a script alert.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Traid = "0";
			string strSql;
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			string strUserSetting;
			string strLevelid;
			string strBeginDate;
			string strLessonNum;

			if( Request.Params["Traid"] != null && cmd.IsNumeric(Request.Params["Traid"].ToString()) )
				Traid = cmd.ReplaceString(Request.Params["Traid"].ToString());
			// PrevUrl is taken from the request only when IsPlainLocalUrl accepts it; otherwise
			// the browser comes back to this page.
			if( Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString()) )
				PrevUrl = cmd.ReplaceString(Request.Params["PrevUrl"].ToString());

			strLevelid = cmd.ReplaceString(this.ddl_UserLevel.SelectedValue.ToString());
			if( !cmd.IsNumeric(strLevelid) )
			{
				this.lbl_Error.Text = "服务级别不正确！";
				return;
			}
			strBeginDate = cmd.ReplaceString(this.txt_BeginDate.Text.ToString());
			strLessonNum = cmd.ReplaceString(this.txt_LessonNum.Text.ToString());
			if( !cmd.IsNumeric(strLessonNum) )
			{
				this.lbl_Error.Text = "课程数不正确！";
				return;
			}
			// Ticked values are joined with a leading comma that is then cut off: ticking "a" and
			// "c" gives ",a,c", then "a,c". With nothing ticked the text stays empty.
			strUserSetting = "";
			for(int i=0;i<this.chk_Setting.Items.Count;i++)
				if( this.chk_Setting.Items[i].Selected )
					strUserSetting = strUserSetting + "," + this.chk_Setting.Items[i].Value.ToString();
			if( strUserSetting.Length > 1 )
				strUserSetting = strUserSetting.Substring(1);

			// If no service row exists for the level, the term falls back to 3 months.
			string Terms = "3";
			string TermUnit = "month";
			SqlDataReader dr = cmdTra.Train_Service_Read(strLevelid);			
			if( dr.Read() )
			{
				Terms = dr["Terms"].ToString();	//服务期限
				TermUnit = dr["TermUnit"].ToString();	//期限单位
			}
			dr.Close();

			// SQL Server's DateAdd works out EndDate from TermUnit, Terms and the begin date; with
			// 3 and month it lands three months after BeginDate.
			strSql = "Update [bst_Train_Account] Set UserLevel="+strLevelid+",UserSetting='"+strUserSetting+"',BeginDate='"+strBeginDate+"',EndDate=DateAdd("+TermUnit+","+Terms.ToString()+",'"+strBeginDate+"'),LessonNum="+ strLessonNum +" Where Traid="+Traid.ToString();
			data.UpdateData(strSql);
			Response.Write("<script>alert('操作成功！');location.href='"+PrevUrl+"';</script>");
		}
	}
}
