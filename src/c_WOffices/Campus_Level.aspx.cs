/*
 * Lets an office user edit one campus account's membership: its service level, enabled settings,
 * start date and student count. Every request first checks the session login. On first load the
 * page fills the level list from the service table and then reads the account named by the Camid
 * query value, so the saved level can be matched against items that already exist. Choosing
 * another level copies that level's default settings and student count onto the form. Submitting
 * writes these values back and lets the database derive the end date from the level's term.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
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

		public string pub_Subid;

		private Publics mypub = new Publics();
		private Offices myoff = new Offices();
		private Database data = new Database();
		private CampusDB mycampus = new CampusDB();

		private void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect with one argument ends the response, so the lines below run only
			// when Subid is set.
			if (Session["Subid"] == null) {Response.Redirect("Login.aspx");}
			pub_Subid = Session["Subid"].ToString();
			// Runs on postbacks too, so a session that is no longer valid is turned away before
			// any event handler runs.
			Valid_User();
			if (!Page.IsPostBack)
			{
				// Must run before Campus_Read, which selects the stored level only if a matching
				// item is already in the list.
				User_Level();
				Campus_Read();
			}
		}


		private void Valid_User()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string Username = Session["SuperName"].ToString();
				string Subid = Session["Subid"].ToString();
				if (myoff.System_Subweb_Valid(Username,Subid) == false) {Response.Redirect("Login.aspx");}
			}
			else 
			{Response.Redirect("Login.aspx");}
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

		private void User_Level()
		{
			string sql = "Select Levelid,ServiceName From [bst_Campus_Service] Order By Levelid Asc";
			SqlDataReader dr = data.ReaderRows(sql);
			while (dr.Read())
			{
				ddl_UserLevel.Items.Add(new ListItem(dr["ServiceName"].ToString(),dr["Levelid"].ToString()));
			}
			dr.Close();
		}

		protected void UserLevel_Changed(object sender, EventArgs e)
		{
			string Levelid = ddl_UserLevel.SelectedValue.ToString();
			SqlDataReader dr = mycampus.Campus_Service_Read(Levelid);
			// When no service row matches, the checkboxes and student count keep their current
			// values.
			if (dr.Read())
			{
				string Setting = dr["Setting"].ToString();
				for (int i=0; i<chk_Setting.Items.Count; i++)
				{
					chk_Setting.Items[i].Selected = false;
					// This is a plain substring test on the stored setting string, not a split on
					// commas, so value "2" would also be found in "1,12".
					if (Setting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0) {chk_Setting.Items[i].Selected = true;}
				}
				txt_StudentNum.Text = dr["StudentNum"].ToString();
			}
			dr.Close();
		}

		private void Campus_Read()
		{
			// A missing or non-numeric Camid falls back to "0"; btn_Submit_Click uses the same
			// rule.
			string Camid = "0";
			if ((Request.Params["Camid"] != null) && mypub.IsNumeric(Request.Params["Camid"].ToString())) {Camid = mypub.ReplaceString(Request.Params["Camid"].ToString());}
			SqlDataReader dr = mycampus.Campus_Account_Level(Camid);
			if (dr.Read())
			{
				lbl_Username.Text = dr["Username"].ToString();
				lbl_SchoolName.Text = dr["SchoolName"].ToString();
				string UserLevel = dr["UserLevel"].ToString();
				// DBNull.Value.ToString() is the empty string, so a null level leaves the list on
				// its first item.
				if (UserLevel != System.DBNull.Value.ToString())
				{
					for (int i=0; i<ddl_UserLevel.Items.Count; i++)
					{
						// The match check guards SelectedValue, which throws when given a value
						// that is not in the list.
						if (UserLevel==ddl_UserLevel.Items[i].Value.ToString()) {ddl_UserLevel.SelectedValue=UserLevel;}
					}
				}
				string UserSetting = dr["UserSetting"].ToString();
				for (int i=0; i<chk_Setting.Items.Count; i++)
				{
					// This only sets marks and never clears them; it runs once, on first load.
					if (UserSetting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0) {chk_Setting.Items[i].Selected=true;}
				}
				if (dr["BeginDate"] != System.DBNull.Value)
					txt_BeginDate.Text = Convert.ToDateTime(dr["BeginDate"].ToString()).ToShortDateString();
				txt_StudentNum.Text = dr["StudentNum"].ToString();
			}
			dr.Close();
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Camid = "0";
			if ((Request.Params["Camid"] != null) && mypub.IsNumeric(Request.Params["Camid"].ToString())) {Camid = mypub.ReplaceString(Request.Params["Camid"].ToString());}

			string sql;
			string UserLevel,UserSetting,BeginDate,StudentNum;
			// PrevUrl stays the current page path unless the supplied value passes
			// IsPlainLocalUrl.
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if (Request.Params["PrevUrl"] != null && DranoVio.Components.Publics.IsPlainLocalUrl(Request.Params["PrevUrl"].ToString())) {PrevUrl = mypub.ReplaceString(Request.Params["PrevUrl"].ToString());}
			try
			{
				UserLevel = Convert.ToInt64(ddl_UserLevel.SelectedValue.ToString()).ToString();
				// The date is stored as yyyyMMdd with the invariant culture, so the text does not
				// depend on the server's culture.
				BeginDate = Convert.ToDateTime(txt_BeginDate.Text.ToString()).ToString("yyyyMMdd",System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				// If either parse fails, the method stops here and no update runs.
				lbl_Error.Text = "请选择会员级别并输入正确的开始日期！";
				return;
			}
			StudentNum = mypub.ReplaceString(txt_StudentNum.Text.ToString());
			if (!mypub.IsNumeric(StudentNum)) {StudentNum = "0";}
			
			UserSetting="";
			for (int i=0; i<chk_Setting.Items.Count; i++)
			{if (chk_Setting.Items[i].Selected) {UserSetting = UserSetting+","+chk_Setting.Items[i].Value.ToString();}}
			// Checking items 1 and 3 builds ",1,3", and dropping the leading comma gives "1,3";
			// with nothing checked the string stays empty.
			if (UserSetting.Length > 1) {UserSetting = UserSetting.Substring(1);}

			//计算会员到期时间
			string Terms = "3";
			string TermUnit = "month";
			// Terms and TermUnit stay at 3 and month when the chosen level has no service row.
			SqlDataReader dr = mycampus.Campus_Service_Read(UserLevel);
			if (dr.Read())
			{
				Terms = dr["Terms"].ToString();
				TermUnit = dr["TermUnit"].ToString();
			}
			dr.Close();

			// DateAdd computes EndDate in SQL from the same BeginDate; for example, Terms 3 with
			// TermUnit month gives a date three months after the start.
			sql = "Update [bst_Campus_Account] Set UserLevel="+UserLevel+",UserSetting='"+UserSetting+"',BeginDate='"+BeginDate+"',EndDate=DateAdd("+TermUnit+","+Terms.ToString()+",'"+BeginDate+"'),StudentNum="+StudentNum+" Where Camid="+Camid;
			data.UpdateData(sql);

			// The script shows a confirmation and then navigates to PrevUrl.
			Response.Write("<script>alert('操作成功！');location.href='"+PrevUrl+"';</script>");

		}
	}
}
