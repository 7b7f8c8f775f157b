/*
 * Approves a campus account's application for a service level. On first load the level dropdown is
 * filled, then the application named by "Mid" fills the username, school name, requested level,
 * ticked settings, student count and today's date as the begin date. Changing the level reloads
 * settings and student count from that level's row. Submit writes level, settings, begin date, an
 * end date computed by SQL DateAdd from the level's TermUnit and Terms, and student count to the
 * account named by "Camid", then sets UpFlag=1 on the application and returns to PrevUrl.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Campus_Service_Up : Page
	{
		#region 系统创建的变量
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
		#endregion
		
		public string pub_Subid;
		private Publics dbo = new Publics();
		private Offices ofc = new Offices();
		private Database data = new Database();
		private CampusDB campus = new CampusDB();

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
		#region 页面载入事件
		/// <summary>
		/// Without a session Subid the request goes to Login.aspx before Subid is read.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			CheckAdminLogined();
			if(!Page.IsPostBack)
			{
				// The levels must be bound first, because GetUserApply selects the application's
				// level by matching dropdown item values.
				UserLevel_DataBind();
				GetUserApply();
			}
		}
		#endregion

		#region 判断类别管理员是否已经成功登录的方法
		/// <summary>
		/// Redirects unless both session values exist and ofc.System_Subweb_Valid accepts them.
		/// </summary>
		private void CheckAdminLogined() 
		{
			if(Session["SuperName"]!=null && Session["Subid"] !=null)
			{
				string Alias=Session["SuperName"].ToString();
				string Sub=Session["Subid"].ToString();
				if(!ofc.System_Subweb_Valid(Alias,Sub))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");		
		}
		#endregion

		#region 会员类型的绑定方式
		/// <summary>
		/// Items are ordered by Levelid, with ServiceName as text and Levelid as value.
		/// </summary>
		private void UserLevel_DataBind()
		{
			string sql="Select Levelid,ServiceName From [bst_Campus_Service] Order By Levelid Asc";
			SqlDataReader dr=data.ReaderRows(sql);
			while(dr.Read())
				ddl_UserLevel.Items.Add(new ListItem(dr["ServiceName"].ToString(),dr["Levelid"].ToString()));
			dr.Close();
		}

		/// <summary>
		/// Every setting box is first cleared and then re-ticked when its value occurs in the
		/// chosen level's Setting text; a level without a service row leaves the form unchanged.
		/// </summary>
		protected void UserLevel_Changed(object sender, System.EventArgs e)
		{
			string Levelid=ddl_UserLevel.SelectedValue.ToString();
			SqlDataReader dr=campus.Campus_Service_Read(Levelid);
			if(dr.Read())
			{
				string Setting=dr["Setting"].ToString();
				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					chk_Setting.Items[i].Selected=false;
					if( Setting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0)
						chk_Setting.Items[i].Selected=true;
				}
				txt_StudentNum.Text=dr["StudentNum"].ToString();
			}
			dr.Close();
		}
		#endregion

		#region 页面提交控件事件
		private void GetUserApply()
		{
			// Mid stays "0" when absent or non-numeric; ReaderRow returning null leaves the form
			// unfilled, and the inner joins mean an application only loads when its account and
			// service rows both exist.
			string Mid="0";
			if(Request.Params["Mid"]!=null && dbo.IsNumeric(Request.Params["Mid"].ToString()))
				Mid=dbo.ReplaceString(Request.Params["Mid"].ToString());
			string sql="Select l.Mid,l.Camid,l.Username,l.Levelid,a.SchoolName,s.Setting,s.StudentNum From [bst_Campus_ServiceApply] As l Inner Join [bst_Campus_Account] As a On l.Camid=a.Camid Inner Join [bst_Campus_Service] As s On l.Levelid=s.Levelid Where Mid="+Mid;
			SqlDataReader dr=data.ReaderRow(sql);
			if(dr != null)
			{
				lbl_Username.Text=dr["Username"].ToString();
				lbl_SchoolName.Text=dr["SchoolName"].ToString();

				string Levelid=dr["Levelid"].ToString();
				// DBNull.Value.ToString() is the empty string, so an empty Levelid leaves the
				// dropdown alone; otherwise a level is selected only if some item has exactly that
				// value.
				if(Levelid != System.DBNull.Value.ToString())
				{
					for(int i=0;i<ddl_UserLevel.Items.Count;i++)
						if(Levelid == ddl_UserLevel.Items[i].Value.ToString())
							ddl_UserLevel.SelectedValue=Levelid;
				}

				string Setting=dr["Setting"].ToString();
				// Boxes are not cleared first here; on first load they start unticked.
				for(int i=0;i<chk_Setting.Items.Count;i++)
				{
					if( Setting.IndexOf(chk_Setting.Items[i].Value.ToString()) >= 0)
						chk_Setting.Items[i].Selected=true;
				}

				// The begin date defaults to today's short date in the server's culture.
				txt_BeginDate.Text=System.DateTime.Now.ToShortDateString();
				txt_StudentNum.Text=dr["StudentNum"].ToString();

				dr.Close();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string Camid="0";
			string Mid="0";
			// Both ids fall back to "0" when absent or non-numeric.
			if(Request.Params["Camid"]!=null && dbo.IsNumeric(Request.Params["Camid"].ToString()))
					Camid=dbo.ReplaceString(Request.Params["Camid"].ToString());
			if(Request.Params["Mid"]!=null && dbo.IsNumeric(Request.Params["Mid"].ToString()))
					Mid=dbo.ReplaceString(Request.Params["Mid"].ToString());
			string PrevUrl = Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["PrevUrl"]!=null)
				PrevUrl=dbo.ReplaceString(Request.Params["PrevUrl"].ToString());

			string Levelid=dbo.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
			string Setting="";
			int i;
			// Ticked values build ",1,3", and the leading comma is stripped to "1,3"; one tick
			// ",5" becomes "5", and no ticks leave "".
			for(i=0;i<chk_Setting.Items.Count;i++)
				if(chk_Setting.Items[i].Selected)
					Setting=Setting+","+chk_Setting.Items[i].Value.ToString();
			if(Setting.Length>1)
				Setting=Setting.Substring(1);
			string BeginDate=dbo.ReplaceString(txt_BeginDate.Text.ToString());
			string StudentNum=dbo.ReplaceString(txt_StudentNum.Text.ToString());
			DateTime BeginDay;
			// An unparsable begin date falls back to today; either way it is rewritten as
			// yyyy-MM-dd for the SQL literal.
			if(DateTime.TryParse(BeginDate,out BeginDay))
				BeginDate=BeginDay.ToString("yyyy-MM-dd");
			else
				BeginDate=DateTime.Now.ToString("yyyy-MM-dd");
			if(!dbo.IsNumeric(StudentNum))
				StudentNum="0";

			
			// These defaults, 3 and month, apply only when the level has no service row.
			string Terms="3";
			string TermUnit="month";
			string sql;
			SqlDataReader dr=campus.Campus_Service_Read(Levelid);
			if(dr.Read())
			{
				Terms=dr["Terms"].ToString();
				TermUnit=dr["TermUnit"].ToString();
			}
			dr.Close();

			// TermUnit is placed unquoted as the DateAdd datepart, so TermUnit month with Terms 3
			// gives an end date three months after BeginDate.
			sql="Update [bst_Campus_Account] Set UserLevel="+Levelid+",UserSetting='"+Setting+"',BeginDate='"+BeginDate+"',EndDate=DateAdd("+TermUnit+","+Terms.ToString()+",'"+BeginDate+"'),StudentNum="+StudentNum+" Where Camid="+Camid.ToString();
			data.UpdateData(sql);

			// The application is marked as handled after the account update call.
			sql="Update [bst_Campus_ServiceApply] Set UpFlag=1 Where Mid="+Mid.ToString();
			data.UpdateData(sql);

			// PrevUrl is escaped by ScriptUrl, and one with a colon before its first '/', '?' or
			// '#' is replaced by this page's path.
			Response.Write("<script>alert('操作成功！');location.href='"+ScriptUrl(PrevUrl,Request.CurrentExecutionFilePath.ToString())+"';</script>");
		}

		private static string ScriptUrl(string url,string fallback)
		{
			if(url==null)
				url=fallback;
			int end=url.IndexOfAny(new char[]{'/','?','#'});
			string head=end<0?url:url.Substring(0,end);
			if(head.IndexOf(':')>=0)
				url=fallback;
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in url)
			{
				if(c=='\\' || c=='\'' || c=='"' || c=='<' || c=='>' || c=='&' || c<' ')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		#endregion
		
	}
}
