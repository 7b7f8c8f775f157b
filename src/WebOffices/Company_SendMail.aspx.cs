/*
 * Lists the companies whose IDs come in the Param query value and sends an HTML email to the ones
 * still checked. The first load builds a checkbox list with every company checked. The send button
 * collects the checked IDs, reads the mail server settings, looks up each company's address and
 * sends one message per address. It ends with an alert and a jump back to PrevUrl, but only if
 * that address is local.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Company_SendMail : System.Web.UI.Page
    {		
		#region 定义变量及控件
		Publics DTPub = new Publics();
		Offices DTOff = new Offices();
		Database DataConn = new Database();
		Systems DTSys = new Systems();
		
		protected System.Web.UI.WebControls.TextBox txt_Subject;
		protected FreeTextBoxControls.FreeTextBox txt_Body;
		protected System.Web.UI.WebControls.Button btn_Send;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.CheckBoxList chk_Company;
		#endregion

	    private void Page_Load(object sender, System.EventArgs e)
		{
			CheckAdminLogin();
			if (!Page.IsPostBack)
			{
				txt_Body.AutoConfigure=FreeTextBoxControls.AutoConfigure.EnableAll;
				
				Company_Bind();
			}
		}

		#region 检查管理员权限
		private void CheckAdminLogin()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();
				if (DTOff.Security_Manage_Valid(strSuperName,strSuperCode) == true)
				{
					// This page needs "0200" in SuperSet, while the search pages need "0204".
					if(strSuperSet.IndexOf("0200")<0) Response.Redirect("Error.aspx?Param=9001");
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
		#endregion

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

		#region 绑定列表
		private void Company_Bind()
		{
			string strSql;
			string strParam="";

			if (Request.Params["Param"] !=null)
			{
				if(Request.Params["Param"].ToString() != null) strParam=DTPub.ReplaceString(Request.Params["Param"].ToString());
			}
			else
			{
				// With no Param at all, the window closes after the alert.
				Response.Write("<script>alert('请选择企业！');window.close();</script>");
				return;
			}

			
			string[] param=strParam.Split(',');
			
			// Builds an OR list from the IDs. A non-numeric first ID becomes 0 and later
			// non-numeric ones are dropped, so "12,x,15" gives (Comid=12 or Comid=15). An empty
			// Param gives Comid=0.
			strSql="Select Comid,CompanyName From [bst_Company_Account] Where (Comid=" + (DTPub.IsNumeric(param[0].ToString().Trim()) ? param[0].ToString().Trim() : "0");
			for(int i=1;i<param.Length;i++)
			{
				if (DTPub.IsNumeric(param[i].ToString().Trim())==true)
				{
					strSql = strSql + " or Comid=" + param[i].ToString().Trim();
				}
			}
			strSql = strSql + ") Order By RegDate Desc";
			
            SqlDataReader sdr = DataConn.ReaderRows(strSql);
            while(sdr.Read())
			{
				chk_Company.Items.Add(new ListItem(sdr["CompanyName"].ToString(),sdr["Comid"].ToString()));
				// Every listed company starts checked, so the user unchecks the ones to leave out.
				chk_Company.Items[chk_Company.Items.Count-1].Selected=true;
			}
			sdr.Close();
		}
		#endregion

		#region 群发邮件
		protected void btn_Send_Click(object sender, System.EventArgs e)
		{
			string strSql;
			string strPrevUrl=Request.CurrentExecutionFilePath.ToString();
			string strParam="";
			string strEMailTo;

			string strMailFrom="";
			string strMailUsername="";
			string strMailPassword="";
			string strMailSmtp="";

			string strSubject;
			string strBody;
			
			string strMailType="0";

			// PrevUrl is used only if IsLocalUrl accepts it; otherwise the alert returns to this
			// page.
			if (Request.Params["PrevUrl"] !=null && IsLocalUrl(Request.Params["PrevUrl"].ToString())) strPrevUrl=Request.Params["PrevUrl"].ToString();
			int isSelect=0;
			for (int j=0; j<chk_Company.Items.Count; j++)
			{
				if (chk_Company.Items[j].Selected)
				{
					strParam = strParam + "," + chk_Company.Items[j].Value.ToString();
					isSelect=1;
				}
			}
			if (isSelect==0)
				Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
            else
			{
				if(strParam.Length>0)strParam=strParam.Substring(1);
				
				strSubject=txt_Subject.Text.ToString();
				strBody=txt_Body.Text.ToString();
			
				//取得系统设置
				SqlDataReader sdr = DTSys.System_Parameter_Mail(strMailType);
				// If no settings row is found, the sender, login and server stay empty strings.
				if (sdr != null)
				{
					strMailFrom=sdr["MailFrom"].ToString();
					strMailUsername=sdr["MailUsername"].ToString();
					strMailPassword=sdr["MailPassword"].ToString();
					strMailSmtp=sdr["MailSmtp"].ToString();
				}
				sdr.Close();

				string[] param=strParam.Split(',');
			
				strSql="Select Comid,CompanyName,Email From [bst_Company_Account] Where (Comid=" + (DTPub.IsNumeric(param[0].ToString().Trim()) ? param[0].ToString().Trim() : "0");
				for(int i=1;i<param.Length;i++)
				{
					if (DTPub.IsNumeric(param[i].ToString().Trim())==true)
					{
						strSql = strSql + " or Comid=" + param[i].ToString().Trim();
					}
				}
				strSql = strSql + ") Order By RegDate Desc";
			
				sdr = DataConn.ReaderRows(strSql);
				// One message goes to each address, in RegDate order, newest first.
				while(sdr.Read())
				{
					strEMailTo=sdr["Email"].ToString();
					string strRet = DTPub.SendMail(strEMailTo,strSubject,strBody,strMailFrom,strMailUsername,strMailPassword,strMailSmtp,"html");
				}
				sdr.Close();
				
				// JavaScriptStringEncode escapes quotes in the URL so they cannot end the script
				// string early.
				Response.Write("<script>alert('邮件发送成功！');location.href='" + HttpUtility.JavaScriptStringEncode(strPrevUrl) + "';</script>");
			}
		}

		private static bool IsLocalUrl(string url)
		{
			if (string.IsNullOrEmpty(url) || url.StartsWith("\\")) return false;
			if (url.StartsWith("/")) return !(url.StartsWith("//") || url.StartsWith("/\\"));
			int end = url.IndexOfAny(new char[] { '/', '?', '#' });
			string head = end < 0 ? url : url.Substring(0, end);
			return head.IndexOf(':') < 0;
		}
		#endregion
	}
}
