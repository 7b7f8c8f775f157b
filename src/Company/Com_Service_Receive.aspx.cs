/*
 * Handles the return from an online payment. It checks the request's signed result against an MD5
 * hash built with the stored Paykey. For a verified success, it upgrades the company account to
 * the paid service level and marks the pay record. Read_Result runs only on first load, after
 * Get_Parameter, and decides which of pan_Succeed and pan_Lost is visible. The record in
 * bst_Company_ServicePay, matched by the session's company and v_oid, links the payment to the
 * level and to the expected amount.
 */
namespace DranoVio.Company
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	
	public class Com_Service_Receive : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.Panel pan_Succeed;
		protected System.Web.UI.WebControls.Panel pan_Lost;
		
		Publics pub = new Publics();
		CompanyDB ydb = new CompanyDB();
		Database data = new Database();
		
		/// <summary>
		/// These fields hold the raw request values and are protected, so the page's markup can
		/// read them after Read_Result.
		/// </summary>
		protected string v_oid;
		protected string v_pstatus;
		protected string v_pstring;
		protected string v_pmode;
		protected string v_amount;
		protected string v_moneytype;
		protected string remark1;
		protected string remark2;
		protected string v_md5str;
		protected string status_msg;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				Get_Parameter();
				Read_Result();
			}
		}

		private void Get_Parameter()
		{
			int v_subid=0;
			Systems sys = new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(v_subid.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString();
				pub_WebDomain=dr["WebDomain"].ToString();
				dr.Close();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

		private void Read_Result()
		{
			string sql,v_comid;
			string v_paykey="";
			string v_paytype="0";
			string v_payid="0";
			string v_levelid;
			string v_serviceName;
			string v_setting,v_terms,v_termunit,v_jobnum,v_resumenum;
			// Redirect ends the request without a session, so v_comid is always set for the
			// queries below.
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl=UserCenter.aspx");
			v_comid = Session["Comid"].ToString();
			// The parameter row with Subid "0" supplies Payid and Paykey. If no row is found,
			// v_paykey stays empty and goes into the hash as such.
			sql = "Select Payid,Paykey From [bst_System_Parameter] Where Subid="+v_paytype;
			
			SqlDataReader dr = data.ReaderRows(sql);
			if(dr.Read())
			{
				v_payid=dr["Payid"].ToString();
				v_paykey=dr["Paykey"].ToString();
			}
			dr.Close();
			
			v_oid		= Request["v_oid"];
			v_pstatus	= Request["v_pstatus"];//20 支付成功
			v_pstring	= Request["v_pstring"];
			v_pmode	= Request["v_pmode"];
			v_md5str	= Request["v_md5str"];//md5(v_oid,v_pstatus,v_amount,v_moneytype,key)32位大写md5校验值 
			v_amount	= Request["v_amount"];
			v_moneytype	= Request["v_moneytype"]; 
			remark1	= Request["remark1"];
			remark2	= Request["remark2"];
			string md5string,md5value;
			md5string = v_oid+v_pstatus+v_amount+v_moneytype+v_paykey;
			// The hash is uppercased because the comparison with v_md5str is an exact,
			// case-sensitive string match.
			md5value=System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(md5string,"md5").ToUpper();
			// Single quotes are doubled so the order id fits inside the quoted SQL literals below.
			// A missing v_oid becomes an empty string.
			string v_oidsql = (v_oid==null) ? "" : v_oid.Replace("'","''");
			if(md5value==v_md5str)
			{
				if(v_pstatus=="20")
				{
					pan_Succeed.Visible=true;
					pan_Lost.Visible=false;
					// UpState<>1 skips orders already upgraded, so a repeated notice for the same
					// order changes nothing, though the success panel still shows.
					sql="Select Pid,Levelid,v_amount From [bst_Company_ServicePay] Where Comid="+v_comid+" And v_oid='"+v_oidsql+"' And UpState<>1";
					dr = data.ReaderRows(sql);
					if(dr.Read())
					{
						v_levelid=dr["Levelid"].ToString();
						// The paid amount is compared with the amount stored on the order. For
						// example, paying 100 against a stored 200 marks the record paid with a
						// memo, alerts the user, and ends the response without any upgrade.
						if(Convert.ToDecimal(v_amount)<Convert.ToDecimal(dr["v_amount"].ToString()))
						{
							data.UpdateData("Update [bst_Company_ServicePay] Set PayState=1,Memo='支付费用不足，支付金额："+v_amount+"元' Where Comid="+v_comid+" And v_oid='"+v_oidsql+"'");
							Response.Write("<script>alert('您支付的费用小于该服务项目所需费用，暂时不能开通，请及时联系客服人员...！');location.href='UserCenter.aspx';</script>");
							Response.End();
						}
						SqlDataReader drService = ydb.Company_Service_Read(v_levelid);
						if(drService.Read())
						{
							v_serviceName = drService["ServiceName"].ToString();
							v_setting = drService["Setting"].ToString();
							v_terms = drService["Terms"].ToString();
							v_termunit = drService["TermUnit"].ToString();
							v_jobnum = drService["JobNum"].ToString();
							v_resumenum = drService["ResumeNum"].ToString();

							// This sets the level, settings and both totals and remaining counts
							// from the level's JobNum and ResumeNum. BeginDate becomes now, and
							// EndDate uses SQL Server DATEADD with TermUnit as the date part and
							// Terms as the count, so month and 12 give one year.
							sql = "Update [bst_Company_Account] Set UserLevel="+v_levelid+",UserSetting='"+v_setting+"',BeginDate=Getdate(),EndDate=DateAdd("+v_termunit+","+v_terms+",Getdate()),JobTotal="+v_jobnum+",ResumeTotal="+v_resumenum+",JobNum="+v_jobnum+",ResumeNum="+v_resumenum+" Where Comid="+v_comid.ToString();
							data.UpdateData(sql);
							// Setting UpState=1 after the account update makes the lookup above
							// skip this order on later notices.
							data.UpdateData("Update [bst_Company_ServicePay] Set PayState=1,UpState=1,PayDate=Getdate(),Memo='支付成功，升级成功，服务项目："+v_serviceName+"，支付金额："+v_amount+"元' Where Comid="+v_comid+" And v_oid='"+v_oidsql+"'");
						}
						else
						{
							// When the level no longer exists, the payment is recorded but the
							// account is left unchanged.
							data.UpdateData("Update [bst_Company_ServicePay] Set PayState=1,Memo='支付成功，未找到申请的服务项目，支付金额："+v_amount+"元' Where Comid="+v_comid+" And v_oid='"+v_oidsql+"'");
							Response.Write("<script>alert('支付成功，没有找到您购买的服务项目，请及时联系客服人员...！');location.href='UserCenter.aspx';</script>");
							Response.End();
						}
						drService.Close();
					}
					dr.Close();
				}
				else
				{
					// A verified result with a status other than 20 shows the failure panel and
					// writes nothing.
					pan_Succeed.Visible=false;
					pan_Lost.Visible=true;
				}
			}
			else
			{
				// A hash mismatch also shows the failure panel, and no record is touched.
				pan_Succeed.Visible=false;
				pan_Lost.Visible=true;
			}
		}

	}
}
