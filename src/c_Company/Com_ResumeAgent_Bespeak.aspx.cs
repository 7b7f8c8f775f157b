/*
 * Lets a signed-in company user edit one saved resume search subscription: its name, agent flag,
 * receiving mail address and maximum count. On first load the page requires a Subid session value,
 * reads site settings (stopping if the site is closed), checks the company session and permission,
 * then fills the text boxes from the record picked by Mid, Comid and Username. On submit it
 * rebuilds the same key, writes the control values back with an UPDATE statement and sends the
 * browser to Com_ResumeAgent.aspx.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DranoVio.c_Company
{
	public class Com_ResumeAgent_Bespeak : Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
		protected System.Web.UI.WebControls.TextBox txt_SearchName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_SearchName;
		protected System.Web.UI.WebControls.RadioButtonList rbn_AgentFlag;
		protected System.Web.UI.WebControls.DropDownList ddl_MaxNum;
		protected System.Web.UI.WebControls.TextBox txt_AcceptMail;
		protected System.Web.UI.WebControls.Label lbl_AcceptMail;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		private DranoVio.Components.Publics cls_Public = new DranoVio.Components.Publics();
		private DranoVio.Components.Database cls_DB = new DranoVio.Components.Database();
		private DranoVio.Components.CompanyDB cls_CompanyDB = new DranoVio.Components.CompanyDB();
		
		private void Page_Load(Object sender, EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so the next line only runs
			// when Subid exists.
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			pub_Subid = Session["Subid"].ToString();
			if (!Page.IsPostBack)
			{
				// These three run only on the first request; postbacks skip the site state and
				// permission checks.
				subGetWebConfig();
				subCheckPower();
				subInitialPage();
			}
		}
		private void subCheckPower()
		{
			// All four company session values must be present or the user is sent to log in, with
			// this page as the return path.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string comSetting = Session["comSetting"].ToString();
			string comTerm = Session["comTerm"].ToString();
			// The check is a substring test, so a setting such as "0112" passes because it
			// contains "11"; a term of exactly "0" fails.
			if (comSetting.IndexOf("11")<0 || comTerm=="0") Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}
		private void subGetWebConfig()
		{
			DranoVio.Components.Systems systemdb = new DranoVio.Components.Systems();
			System.Data.SqlClient.SqlDataReader dr = systemdb.System_Parameter_Title(pub_Subid);
			// With no reader, the page carries on and the site name and domain stay null.
			if (dr!=null)
			{
				// A bit column read as text gives "False", so this branch writes the close notice
				// and ends the response.
				if (dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();
				dr.Close();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void subInitialPage()
		{
			string mid = "0";
			// Mid stays "0" when it is missing or not numeric.
			if (Request.Params["Mid"] != null && cls_Public.IsNumeric(Request.Params["Mid"].ToString())) mid = cls_Public.ReplaceString(Request.Params["Mid"].ToString());
			if (Session["Comid"] == null || Session["comUsername"] == null) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + mid);
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			System.Data.SqlClient.SqlDataReader dr = cls_CompanyDB.Company_Searcher_Read(mid,Comid,Username);
			// No matching subscription sends the user to the error page, which links back to
			// Com_Searcher.aspx.
			if (dr.Read())
			{
				txt_SearchName.Text = dr["SearchName"].ToString();
				txt_AcceptMail.Text = dr["AcceptMail"].ToString();
				dr.Close();
			}
			else
			{
				Response.Redirect("../c_Public/Error.aspx?Param=2005&PrevUrl=../c_Company/Com_Searcher.aspx");
				Response.End();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string mid = "0";
			// Mid comes from the query string again on postback, using the same rule as
			// subInitialPage.
			if (Request.Params["Mid"] != null && cls_Public.IsNumeric(Request.Params["Mid"].ToString())) mid = cls_Public.ReplaceString(Request.Params["Mid"].ToString());
			if (Session["Comid"] == null || Session["comUsername"] == null) Response.Redirect("Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + mid);
			string Comid = Session["Comid"].ToString();
			string Username = Session["comUsername"].ToString();
			string SearchName = cls_Public.ReplaceString(txt_SearchName.Text.ToString());
			// Convert.ToInt32 throws if the selected value is not an integer, for example when
			// nothing is selected; a value like "01" becomes "1".
			string AgentFlag = Convert.ToInt32(cls_Public.ReplaceString(rbn_AgentFlag.SelectedValue.ToString())).ToString();
			string AcceptMail = cls_Public.ReplaceString(txt_AcceptMail.Text.ToString());
			string MaxNum = Convert.ToInt32(cls_Public.ReplaceString(ddl_MaxNum.SelectedValue.ToString())).ToString();
			// A flag of "1" needs a mail address; without one the browser shows an alert and goes
			// back, and nothing is updated.
			if (AgentFlag=="1" && AcceptMail=="")
				Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
			else
			{       
				string updatestr;
				// The WHERE clause limits the update to the row owned by this company, user and
				// Mid.
				updatestr = "Update [bst_Company_Searcher] Set SearchName='" + SearchName +"',AgentFlag=" + AgentFlag +",AcceptMail='" + AcceptMail + "',MaxNum=" + MaxNum +" Where Comid=" + Comid +" And Username='" + Username +"' And Mid=" + mid;
				cls_DB.UpdateData(updatestr);
				Response.Write("<script>alert('简历订阅成功！');location.href='Com_ResumeAgent.aspx';</script>");
			}
		}
	}
}
