/*
 * Edits the subscription settings of one saved searcher, chosen by the Mid request value. Each
 * method rereads Mid, keeping it only when numeric and otherwise using "0". Each also sends
 * anonymous visitors to login with Mid kept in the return URL. A first GET loads the searcher's
 * name and mail address. btn_Submit_Click saves the flag, mail address and maximum count, then
 * returns to Per_JobAgent.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlTypes;
using System.Web.Mail;
using System.Xml.Xsl;
using Discuz.Common;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Entity;

namespace DranoVio.Person
{
	public class Per_JobAgent_Bespeak : System.Web.UI.Page
	{
		private Publics et = new Publics();
		private Database data = new Database();
		private PersonDB pData = new PersonDB();
		
		public string pub_WebName;

		protected Button btn_Submit;
		protected Label lbl_Error;
		protected TextBox txt_SearchName;
		protected RadioButtonList rbn_AgentFlag;
		protected DropDownList ddl_MaxNum;
		protected TextBox txt_AcceptMail;
		protected Label lbl_AcceptMail;
		protected RegularExpressionValidator rev_Email;
		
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
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{		
				Check_Right();								
				Init_ParameterTitle();
				FillContentFormJobAgent();
			}
		}
		#region 验证用户权限 传入变量
		private void Check_Right() {
			
			string strMid = "0";
			// A missing or non-numeric Mid stays "0", so the return URL carries "?Mid=0" in that
			// case.
			if ((Request.Params["Mid"] != null) && (et.IsNumeric(Request.Params["Mid"].ToString()))) {
				strMid=et.ReplaceString(Request.Params["Mid"].ToString());
			}
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + strMid.ToString());
			}
		}
		#endregion
		#region 初始化系统参数设置 传入变量
		private void Init_ParameterTitle() { 
			int iParaid=0; //系统参数			
			Systems syt=new Systems();
			
			SqlDataReader dr=syt.System_Parameter_Title(iParaid.ToString());
			if (dr!=null) {
				if (dr["WebState"].ToString()=="False") {
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString(); 			
				dr.Close();
			}
		}
		#endregion

		#region 填充职位订阅参数信息 传入变量
		private void FillContentFormJobAgent() {	
			string strMid = "0";
			if ((Request.Params["Mid"] != null) && (et.IsNumeric(Request.Params["Mid"].ToString()))) {
				strMid=et.ReplaceString(Request.Params["Mid"].ToString());
			}
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + strMid.ToString());
			}
			
			string strPerid = Session["Perid"].ToString();			
			string strUsername = Session["perUsername"].ToString();	
			
			SqlDataReader dr = pData.Person_Searcher_Read(strMid,strPerid,strUsername);			
			// When no row is read for this Mid and the session's person, the browser goes to the
			// error page with code 1003 and a link back to the searcher list.
			if (dr.Read()) {
				// Only the name and mail address come from the row; rbn_AgentFlag and ddl_MaxNum
				// are not set here.
				txt_SearchName.Text=dr["SearchName"].ToString();				
				txt_AcceptMail.Text=dr["AcceptMail"].ToString();		
			
				dr.Close();
			} else {
				Response.Redirect("../Public/Error.aspx?Param=1003&Prevurl=../Person/Per_JobAgent.aspx");
				Response.End();
			}		
			
			
		}
		#endregion

		#region 保存职位订阅参数信息
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{			
			//传递变量
			string strMid = "0";
			if ((Request.Params["Mid"] != null) && (et.IsNumeric(Request.Params["Mid"].ToString()))) {
				strMid=et.ReplaceString(Request.Params["Mid"].ToString());
			}
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + strMid.ToString());
			}
			
			string strPerid = Session["Perid"].ToString();			
			string strUsername = Session["perUsername"].ToString();	
			
			string strAgentFlag=et.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
			string strAcceptMail=et.ReplaceString(txt_AcceptMail.Text.ToString());
			string strMaxNum=et.ReplaceString(ddl_MaxNum.SelectedValue.ToString());		
							
			// A subscription (flag "1") needs a mail address. Without one, an alert sends the
			// browser back and nothing is saved.
			if ((strAgentFlag=="1") && (strAcceptMail=="")) {
				Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");	
			} else {
				// The update is restricted by Perid and Username as well as Mid, so it changes
				// only a searcher owned by the session's person.
				string strTSQL="Update [bst_Person_Searcher] Set AgentFlag=" + strAgentFlag + ",AcceptMail='" + strAcceptMail + "',MaxNum=" + strMaxNum + " Where Perid=" + strPerid + " And Username='" + strUsername + "' And Mid=" + strMid;
				//执行操作
				data.UpdateData(strTSQL);
				
				Response.Write("<script>alert('职位订阅成功！');location.href='" + "Per_JobAgent.aspx" + "';</script>");			
			}
		}
		#endregion
	}
}
