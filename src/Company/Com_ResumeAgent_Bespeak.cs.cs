/*
 * Lets a signed-in company account edit one saved search record, chosen by the Mid query
 * parameter: its search name, agent flag, receiving mail address and maximum count. On the first
 * request, Page_Load runs WebInit, then KeepPage, then GetData. WebInit reads site settings and
 * can stop the response. KeepPage checks session and permission. GetData fills the form from the
 * record. On postback only the submit handler does work. It re-reads Mid and the session, checks
 * the inputs and writes them back with an UPDATE statement.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.Company
{
	public class Com_ResumeAgent_Bespeak : System.Web.UI.Page
	{
		/// <summary>
		/// Set only by WebInit, which runs only on the first request, so these stay null on
		/// postbacks.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.TextBox txt_SearchName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SearchName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_AgentFlag;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxNum;
		protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
		protected System.Web.UI.WebControls.Label lbl_AcceptMail;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
	
		Publics cls_Public = new Publics();
		Database cls_Data = new Database();
		CompanyDB cls_Company = new CompanyDB();


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loading only when not a postback keeps GetData from overwriting the values the user
			// just posted.
			if (!this.Page.IsPostBack)
			{
                WebInit();
				KeepPage();
				GetData();
			}
		}

		private void KeepPage()
		{
            // Redirect(string) ends the response, so the ToString calls below never run on a
            // missing session value.
            if(Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + HttpContext.Current.Request.CurrentExecutionFilePath.ToString());
            string wSetting = Session["comSetting"].ToString();
            string wTerm = Session["comTerm"].ToString();
            // Access needs comSetting to contain the substring "11" and comTerm to differ from
            // "0". Otherwise the error page gets Param=2911.
            if(wSetting.IndexOf("11") < 0 || wTerm == "0")
                Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl=" + HttpContext.Current.Request.CurrentExecutionFilePath.ToString());
		}

		//获取网站配置参数
		private void WebInit()
		{
			int wid = 0;
			Systems cls_Systems = new Systems();
			// Site parameters are looked up with id "0".
			SqlDataReader objRead = cls_Systems.System_Parameter_Title(wid.ToString());
			if(objRead != null)
			{
				// If the site is marked closed, the close text is written and Response.End stops
				// all further page processing.
				if(objRead["WebState"].ToString() == "False")
				{
					Response.Write(objRead["CloseInfo"].ToString());
					objRead.Close();
					Response.End();
				}
				pub_WebName = objRead["WebName"].ToString();
				pub_WebDomain = objRead["WebDomain"].ToString();
				objRead.Close();
			}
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


		private void GetData()
		{
			string wMid = "0";
			// Mid stays "0" unless the parameter is present and numeric.
			if(Request.Params["Mid"] != null && cls_Public.IsNumeric(Request.Params["Mid"].ToString()))
				wMid = cls_Public.ReplaceString(Request.Params["Mid"].ToString());
			// The login redirect carries Mid so the user can come back to the same record.
			if(Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + HttpContext.Current.Request.CurrentExecutionFilePath.ToString() + "?Mid=" + wMid);
			string wComid = Session["Comid"].ToString();
			string wUsername = Session["comUsername"].ToString();
			SqlDataReader objRead = cls_Company.Company_Searcher_Read(wMid,wComid,wUsername);
			// Only the first row is used. If none matches this account and Mid, the user goes to
			// error 2005, which returns to Com_Searcher.aspx.
			if(objRead.Read())
			{
				txt_SearchName.Text = objRead["SearchName"].ToString();
				txt_AcceptMail.Text = objRead["AcceptMail"].ToString();
				objRead.Close();
			}
			else
			{
				Response.Redirect("../Public/Error.aspx?Param=2005&PrevUrl=../Company/Com_Searcher.aspx");
				Response.End();
			}
		}


		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string wMid = "0";
			if(Request.Params["Mid"] != null && cls_Public.IsNumeric(Request.Params["Mid"].ToString()))
				wMid = cls_Public.ReplaceString(Request.Params["Mid"].ToString());
			if(Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?PrevUrl=" + HttpContext.Current.Request.CurrentExecutionFilePath.ToString() + "?Mid=" + wMid);
			string wComid = Session["Comid"].ToString();
			string wUsername = Session["comUsername"].ToString();
			string strSql;
			string wSearchName = cls_Public.ReplaceString(txt_SearchName.Text.ToString());
			string wAgentFlag = cls_Public.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
			string wAcceptMail = cls_Public.ReplaceString(txt_AcceptMail.Text.ToString());
			string wMaxNum = cls_Public.ReplaceString(ddl_MaxNum.SelectedValue.ToString());
			// Agent flag "1" needs a mail address. Without one, a script alert sends the browser
			// back and nothing is saved.
			if(wAgentFlag == "1" && wAcceptMail == "")
			{
				Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
			}
			else if(cls_Public.IsNumeric(wAgentFlag) && cls_Public.IsNumeric(wMaxNum))
			{
				// The WHERE clause limits the update to the record with this Mid owned by the
				// session's Comid and username.
				strSql = "Update [bst_Company_Searcher] Set SearchName='" + wSearchName + "',AgentFlag=" + wAgentFlag + ",AcceptMail='" + wAcceptMail + "',MaxNum=" + wMaxNum + " Where Comid=" + wComid + " And Username='" + wUsername + "' And Mid=" + wMid;
				cls_Data.UpdateData(strSql);
				// The success script runs without checking UpdateData's result, then moves to
				// Com_ResumeAgent.aspx.
				Response.Write("<script>alert('简历订阅成功！');location.href='Com_ResumeAgent.aspx';</script>");
			}
		}

	}
}
