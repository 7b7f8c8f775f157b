/*
 * Applies a paid service level to a company account. On the first load it fills the level dropdown
 * from bst_Company_Service and prefills the form from the payment record given by Pid, joined with
 * its account and service. Changing the level reloads the setting checkboxes and quotas through
 * Company_Service_Read. Submit writes the level, settings, dates, quotas and logo URL to the
 * account row. The end date is computed in SQL from the level's Terms and TermUnit, the payment is
 * marked UpState=1, and the response is a script alert that navigates to PrevUrl once IsPageUrl
 * accepts it and ScriptString has escaped it. The session is checked on every request.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using Discuz.Common;
using Discuz.Entity;
using Discuz.Forum;

namespace DranoVio.WebOffices
{
	public class Company_NetPay_Up : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList ddl_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobNum;
		protected System.Web.UI.WebControls.TextBox txt_ResumeNum;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeNum;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeNum;
		protected System.Web.UI.WebControls.CheckBoxList chk_Setting;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Username;
		protected System.Web.UI.WebControls.TextBox txt_JobTotal;
		protected System.Web.UI.WebControls.TextBox txt_JobNum;
		protected System.Web.UI.WebControls.TextBox txt_BeginDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_JobTotal;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_JobTotal;
		protected System.Web.UI.WebControls.TextBox txt_ResumeTotal;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_ResumeTotal;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_ResumeTotal;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_UserLevel;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_BeginDate;
		protected System.Web.UI.WebControls.TextBox txt_LogoIndexUrl;
		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
		protected System.Web.UI.WebControls.Label lbl_CompanyName;
		Publics myPub = new Publics();
		Offices myOff = new Offices();
		Database myData = new Database();
		CompanyDB myCompany = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			Manage_Session();
			if(!Page.IsPostBack)
			{
				// The dropdown must be filled first, because Detail_Bind selects the record's
				// level among these items.
				UserLevel_Bind();
				Detail_Bind();
			}
		}

		private void Manage_Session()
		{
			if(Session["SuperName"]!=null&&Session["SuperCode"]!=null&&Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();

				if(myOff.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					if(strSuperSet.IndexOf("0210")<0)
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

		#region Web Form Designer generated code
		
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 － 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void UserLevel_Bind()
		{
			string strSql;
			SqlDataReader myReader;

			strSql="Select Levelid,ServiceName From [bst_Company_Service] Order By Levelid Asc";
			
			myReader=myData.ReaderRows(strSql);
			while(myReader.Read())
				ddl_UserLevel.Items.Add(new ListItem(myReader["ServiceName"].ToString(),myReader["Levelid"].ToString()));
			myReader.Close();
		}

		/// <summary>
		/// Each checkbox is cleared first and then selected when its value occurs anywhere in the
		/// level's Setting text. The quota boxes are filled only when the level row exists; the
		/// reader is closed either way.
		/// </summary>
		protected void UserLevel_Changed(Object sender, EventArgs e)
		{
			string strUserLevel=ddl_UserLevel.SelectedValue.ToString();
			string strSetting;
			int i;

			SqlDataReader myReader=myCompany.Company_Service_Read(strUserLevel);
			if(myReader.Read())
			{
				strSetting=myReader["Setting"].ToString();
				for(i=0;i<chk_Setting.Items.Count;i++)
				{
					chk_Setting.Items[i].Selected=false;
					if(strSetting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
						chk_Setting.Items[i].Selected=true;
				}

				txt_JobTotal.Text=myReader["JobNum"].ToString();
				txt_ResumeTotal.Text=myReader["ResumeNum"].ToString();

				// Both the totals and the remaining counts are reset to the level's JobNum and
				// ResumeNum.
				txt_JobNum.Text=myReader["JobNum"].ToString();
				txt_ResumeNum.Text=myReader["ResumeNum"].ToString();
			}
			myReader.Close();
		}

		private void Detail_Bind()
		{
			string strSql,strParam="0";
			string strUserLevel,strSetting;
			int i;

			// strParam stays "0" unless Pid is present and numeric.
			if(Request.Params["Pid"]!=null && myPub.IsNumeric(Request.Params["Pid"].ToString()))
				strParam=myPub.ReplaceString(Request.Params["Pid"].ToString());

			strSql="Select l.Pid,l.Comid,l.Username,l.Levelid,a.CompanyName,a.LogoIndexUrl,s.Setting,s.JobNum,s.ResumeNum,s.ServiceName From [bst_Company_ServicePay] As l Inner Join [bst_Company_Account] As a On l.Comid=a.Comid Inner Join [bst_Company_Service] As s On l.Levelid=s.Levelid Where Pid="+strParam;
			SqlDataReader myReader=myData.ReaderRow(strSql);

			// The form is filled only when ReaderRow returns a reader.
			if(myReader!=null)
			{
				lbl_Username.Text=myReader["Username"].ToString();
				lbl_CompanyName.Text=myReader["CompanyName"].ToString();
				strUserLevel=myReader["Levelid"].ToString();
				// DBNull.Value.ToString() is an empty string, so an empty Levelid is skipped. The
				// loop assigns SelectedValue only when a matching item exists, because assigning a
				// value that is not in the list throws.
				if(strUserLevel!=System.DBNull.Value.ToString())
				{
					for(i=0;i<ddl_UserLevel.Items.Count;i++)
						if(strUserLevel==ddl_UserLevel.Items[i].Value.ToString())
							ddl_UserLevel.SelectedValue=strUserLevel;
				}

				strSetting=myReader["Setting"].ToString();
				// Here boxes are only ever set, never cleared, unlike UserLevel_Changed.
				for(i=0;i<chk_Setting.Items.Count;i++)
					if(strSetting.IndexOf(chk_Setting.Items[i].Value.ToString())>=0)
						chk_Setting.Items[i].Selected=true;

				// The begin date defaults to today, formatted with the server's short date
				// pattern.
				txt_BeginDate.Text=System.DateTime.Now.ToShortDateString();
				txt_JobTotal.Text=myReader["JobNum"].ToString();
				txt_JobNum.Text=myReader["JobNum"].ToString();
				txt_ResumeTotal.Text=myReader["ResumeNum"].ToString();
				txt_ResumeNum.Text=myReader["ResumeNum"].ToString();
				txt_LogoIndexUrl.Text=myReader["LogoIndexUrl"].ToString();
				myReader.Close();
			}
		}

		protected void btn_Submit_Click(Object sender, EventArgs e)
		{
			string strComid="0",strPid="0";
			string strSetting,strUserLevel,strBeginDate,strJobTotal;
			string strResumeTotal,strJobNum,strResumeNum,strLogoIndexUrl;
			string strSql,strPrevUrl;

			// These defaults are used when the selected level has no row in the service table.
			string strTerms="3",strTermUnit="month";

			// Comid and Pid come from the query string and stay "0" unless numeric.
			if(Request.Params["Comid"]!=null && myPub.IsNumeric(Request.Params["Comid"].ToString()))
				strComid=myPub.ReplaceString(Request.Params["Comid"].ToString());

			if(Request.Params["Pid"]!=null && myPub.IsNumeric(Request.Params["Pid"].ToString()))
				strPid=myPub.ReplaceString(Request.Params["Pid"].ToString());

			// Without PrevUrl, the alert returns to this page.
			strPrevUrl=Request.CurrentExecutionFilePath.ToString();
			if(Request.Params["PrevUrl"]!=null)
				strPrevUrl=myPub.ReplaceString(Request.Params["PrevUrl"].ToString());

			strUserLevel=myPub.ReplaceString(ddl_UserLevel.SelectedValue.ToString());
			strBeginDate=myPub.ReplaceString(txt_BeginDate.Text.ToString());
			strJobTotal=myPub.ReplaceString(txt_JobTotal.Text.ToString());
			strResumeTotal=myPub.ReplaceString(txt_ResumeTotal.Text.ToString());
			strJobNum=myPub.ReplaceString(txt_JobNum.Text.ToString());
			strResumeNum=myPub.ReplaceString(txt_ResumeNum.Text.ToString());
			strLogoIndexUrl=myPub.ReplaceString(txt_LogoIndexUrl.Text.ToString());

			// Quota fields that are not numeric are written as 0.
			if(!myPub.IsNumeric(strJobTotal)) strJobTotal="0";
			if(!myPub.IsNumeric(strResumeTotal)) strResumeTotal="0";
			if(!myPub.IsNumeric(strJobNum)) strJobNum="0";
			if(!myPub.IsNumeric(strResumeNum)) strResumeNum="0";

			// Selected values are joined with commas. For example, selected values 2 and 5 build
			// ",2,5", and Substring(1) turns it into "2,5". With nothing selected the string stays
			// empty.
			strSetting="";
			for(int i=0;i<chk_Setting.Items.Count;i++)
				if(chk_Setting.Items[i].Selected)
					strSetting=strSetting+","+chk_Setting.Items[i].Value.ToString();

			if(strSetting.Length>1)
				strSetting=strSetting.Substring(1);

			// Terms and TermUnit come from the level now selected in the dropdown, not from the
			// level stored on the payment.
			SqlDataReader myReader=myCompany.Company_Service_Read(strUserLevel);
            if (myReader.Read())
			{
				strTerms=myReader["Terms"].ToString();
				strTermUnit=myReader["TermUnit"].ToString();
			}
			myReader.Close();

			// EndDate is computed by the database's DateAdd, with TermUnit as the date part and
			// Terms as the count. For example, month and 3 put EndDate three months after
			// BeginDate.
			strSql="Update [bst_Company_Account] Set UserLevel="+strUserLevel+",UserSetting='"+strSetting+"',BeginDate='"+strBeginDate+"',EndDate=DateAdd("+strTermUnit+","+strTerms.ToString()+",'"+strBeginDate+"'),JobTotal="+strJobTotal+",ResumeTotal="+strResumeTotal+",JobNum="+strJobNum+",ResumeNum="+strResumeNum+",LogoIndexUrl='"+strLogoIndexUrl+"' Where Comid="+strComid;
			myData.UpdateData(strSql);
			// The account is updated before the payment is marked upgraded; the two statements run
			// separately.
			strSql="Update [bst_Company_ServicePay] Set UpState=1 Where Pid="+strPid;
			myData.UpdateData(strSql);
			// A return URL that IsPageUrl rejects is replaced by this page's path.
			if(!IsPageUrl(strPrevUrl))
				strPrevUrl=Request.CurrentExecutionFilePath.ToString();
			// The URL is placed inside a single-quoted script string, so it goes through
			// ScriptString first.
			Response.Write("<script>alert('操作成功！');location.href='"+ScriptString(strPrevUrl)+"';</script>");
		}

		/// <summary>
		/// Rejects any control character, then requires the trimmed text to parse as a URI. An
		/// absolute URI passes only with the http or https scheme. A relative one passes if it has
		/// no colon, or if a '/', '?' or '#' comes before the first colon, so the colon cannot be
		/// read as a scheme separator. For example, "list.aspx?t=a:b" passes and "x:y" fails.
		/// </summary>
		private static bool IsPageUrl(string strUrl)
		{
			foreach(char c in strUrl)
				if(c<' ')
					return false;
			Uri uri;
			if(!Uri.TryCreate(strUrl.Trim(),UriKind.RelativeOrAbsolute,out uri))
				return false;
			if(!uri.IsAbsoluteUri)
				return strUrl.IndexOf(':')<0 || strUrl.IndexOfAny(new char[]{'/','?','#'})>=0 && strUrl.IndexOfAny(new char[]{'/','?','#'})<strUrl.IndexOf(':');
			return uri.Scheme==Uri.UriSchemeHttp || uri.Scheme==Uri.UriSchemeHttps;
		}

		private static string ScriptString(string strValue)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			foreach(char c in strValue)
			{
				if(c<' '||c=='\''||c=='"'||c=='\\'||c=='<'||c=='>'||c=='&'||c=='\u2028'||c=='\u2029')
					sb.Append("\\u"+((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
