/*
 * Lets a session-checked administrator give one new password to a chosen set of company accounts
 * and optionally email it to them. Every request first runs Manage_Session, which checks three
 * session values and a permission code before any other work. On first load, Company_Bind reads
 * comma-separated Comid values from the Param request value and fills a checkbox list with the
 * matching companies, all preselected. On submit, the ticked ids are collected and the password is
 * MD5-hashed and written to each account. If mail is requested, each account is emailed the typed
 * password, and a script alert then sends the browser to PrevUrl or back to this page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using Discuz.Config;
using Discuz.Entity;
using Discuz.Forum;

namespace DranoVio.WebOffices
{
	public class Company_Password : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBoxList chk_Company;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.CheckBox chk_SendMail;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		/// <summary>
		/// Helper objects: myOff validates the session credentials, myData runs the SQL, mySys
		/// supplies mail settings and myPub provides string checks and mail sending.
		/// </summary>
		Publics myPub = new Publics();
		Offices myOff = new Offices();
		Database myData = new Database();
		Systems mySys = new Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before binding, so a failed check redirects before any company data is read.
			Manage_Session();
			if(!Page.IsPostBack)
			{
				Company_Bind();
			}
		}

		private void Manage_Session()
		{
			// All three session values must be present; if any is missing, the session is
			// abandoned and the user goes to Login.aspx.
			if(Session["SuperName"]!=null&&Session["SuperCode"]!=null&&Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();

				if(myOff.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					// The permission set is searched for the substring "0200", so a value such as
					// "0100,0200" passes and "0100" is sent to the error page.
					if(strSuperSet.IndexOf("0200")<0)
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

		private void Company_Bind()
		{
			string strSql;
			string strParam="";
			int intError=1;

			// With no Param value, an alert is written and the popup window closes instead of
			// listing companies.
			if(Request.Params["Param"]!=null)
				if(Request.Params["Param"].ToString()!=null)
					strParam=myPub.ReplaceString(Request.Params["Param"].ToString());
				else
					intError=0;
			else
				intError=0;

			if(intError==0)
				Response.Write("<script>alert('请选择企业！');window.close();</script>");
			else
			{
				string[] strArray=strParam.Split(',');

				// The first id defaults to "0" so the opening Comid clause is always well formed;
				// for Param "12,abc,15" the list becomes Comid=12 or Comid=15, because "abc" fails
				// IsNumeric and is skipped.
				string strFirst="0";
				if(myPub.IsNumeric(strArray[0].ToString().Trim()))
					strFirst=strArray[0].ToString().Trim();

				strSql="Select Comid,CompanyName From [bst_Company_Account] Where (Comid="+strFirst;
				for(int i=1;i<strArray.Length;i++)
					if(myPub.IsNumeric(strArray[i].ToString().Trim()))
						strSql=strSql+" or Comid="+strArray[i].ToString().Trim();
				strSql=strSql+") Order By RegDate Desc";
			
				SqlDataReader myReader=myData.ReaderRows(strSql);
				while(myReader.Read())
				{
					chk_Company.Items.Add(new ListItem(myReader["CompanyName"].ToString(),myReader["Comid"].ToString()));
					// Each company read is ticked, so submitting without changes updates them all.
					chk_Company.Items[chk_Company.Items.Count-1].Selected=true;
				}
				myReader.Close();
			}
		}

		protected void btn_Submit_Click(Object sender, EventArgs e)
		{
			string strSql;
			// By default the page returns to its own path.
			string strPrevUrl=Request.CurrentExecutionFilePath.ToString();
			string strComids="";
			string strPassword,strSendMail,strSendTo,strTitle,strBody;
			string strWebName="";
			string strMakerName="0";
			string strMailDomain="";
			string strMailUsername="";
			string strMailPassword="";
			string strMailSmtp="";

			if(Request.Params["PrevUrl"]!=null)
				strPrevUrl=Request.Params["PrevUrl"].ToString();

			int intError=0;
			for(int i=0;i<chk_Company.Items.Count;i++)
				if(chk_Company.Items[i].Selected)
				{
					// Each id is prefixed with a comma, so ticking 3 and 7 gives ",3,7", which the
					// later Substring(1) trims to "3,7".
					strComids=strComids+","+chk_Company.Items[i].Value.ToString();
					intError=1;
				}

			if(intError==0)
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
			else
			{
				if(strComids.Length>0)
					strComids=strComids.Substring(1);

				// The stored value is the MD5 hash of the text after ReplaceString, not the raw
				// textbox text.
				strPassword=myPub.ReplaceString(txt_Password.Text.ToString());
				strPassword=FormsAuthentication.HashPasswordForStoringInConfigFile(strPassword.ToString(),"MD5");
				
				strSendMail="0";
				if(chk_SendMail.Checked)
				{
					strSendMail="1";
				}

				// Mail settings are looked up with maker name "0"; if no reader comes back, the
				// name and mail fields stay empty strings.
				SqlDataReader myReader=mySys.System_Parameter_Mail(strMakerName);
				if(myReader!=null)
				{
					strWebName=myReader["WebName"].ToString();
					strMailDomain=myReader["MailFrom"].ToString();
					strMailUsername=myReader["MailUsername"].ToString();
					strMailPassword=myReader["MailPassword"].ToString();
					strMailSmtp=myReader["MailSmtp"].ToString();
				}
				myReader.Close();

				string[] strArray=strComids.Split(',');
				for(int i=0;i<strArray.Length;i++)
				{
					// Non-numeric entries are skipped, and each remaining id gets its own UPDATE
					// statement.
					if(!myPub.IsNumeric(strArray[i].ToString().Trim()))
						continue;
	   			    strSql="Update [bst_Company_Account] Set Password='"+strPassword+"' Where Comid="+strArray[i].ToString().Trim();
					myData.UpdateData(strSql);
				}

				if(strSendMail=="1")
				{
					string strFirst="0";
					if(myPub.IsNumeric(strArray[0].ToString().Trim()))
						strFirst=strArray[0].ToString().Trim();
					// Uses the same id-list query shape as Company_Bind, with the Email column
					// added.
					strSql="Select Comid,CompanyName,Email From [bst_Company_Account] Where (Comid="+strFirst;
					for(int i=1;i<strArray.Length;i++)
						if(myPub.IsNumeric(strArray[i].ToString().Trim()))
							strSql=strSql+" or Comid="+strArray[i].ToString().Trim();
					strSql=strSql+") Order By RegDate Desc";

					myReader=myData.ReaderRows(strSql);
					while(myReader.Read())
					{
						strSendTo=myReader["Email"].ToString();
						strTitle="您的企业新密码 - 来自"+strWebName;
						// The body carries the password as typed in the textbox, not the stored
						// hash.
						strBody=myReader["CompanyName"].ToString()+"，您好！\n\n您的企业在"+strWebName+"的新密码是："+txt_Password.Text.ToString()+"，请及时用新密码登陆到网站并修改该密码。\n\n"+strWebName+"\n"+System.DateTime.Now.ToShortDateString();

						string strStatus=myPub.SendMail(strSendTo,strTitle,strBody,strMailDomain,strMailUsername,strMailPassword,strMailSmtp,"text");
					}
					myReader.Close();
				}
				// PrevUrl is kept only if IsPlainLocalUrl accepts it; otherwise this page's own
				// path is used.
				if(!DranoVio.Components.Publics.IsPlainLocalUrl(strPrevUrl))
					strPrevUrl=Request.CurrentExecutionFilePath.ToString();
				// The URL passes through ScriptString because it is placed inside a single-quoted
				// JavaScript literal.
				Response.Write("<script>alert('密码修改成功！');location.href='"+ScriptString(strPrevUrl)+"';</script>");
			}
		}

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
