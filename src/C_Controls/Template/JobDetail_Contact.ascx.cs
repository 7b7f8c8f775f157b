/*
 * Shows the contact details of one job posting, chosen by the Jobid query value, and decides
 * whether the contact panel or the login panel is visible. On the first request alldata joins the
 * job row with its company account row and HTML-encodes each contact field into its label. It then
 * reads a CompanyContact flag from the system parameter table. That flag, the account's setting
 * text and date range, and the Comid, Perid and SuperName session values together set the two
 * panels. Nothing is reloaded on postback.
 */
namespace DranoVio.c_Controls.Template
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	using DranoVio.Components;

	/// <summary>
	///		职位详细信息－联系方式(视图)
	/// </summary>
	public class JobDetail_Contact : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Label lbl_Linkman;
        protected System.Web.UI.WebControls.Label lbl_Phone;
		protected System.Web.UI.WebControls.Label lbl_Fax;
        protected System.Web.UI.WebControls.Label lbl_Email;
        protected System.Web.UI.WebControls.Label lbl_WebSite;
        protected System.Web.UI.WebControls.Label lbl_PostCode;
        protected System.Web.UI.WebControls.Label lbl_TestAddress;
        protected System.Web.UI.WebControls.Label lbl_Address;
		protected System.Web.UI.WebControls.Panel pan_Contact;
		protected System.Web.UI.WebControls.Panel pan_Login;

		Publics dc = new Publics();
		Database dbo = new Database();
		Systems gc = new Systems();
		CompanyDB csc = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack) alldata();
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 数据列表加载
		private void alldata()
		{
			// Jobid stays "0" unless the query value passes dc.IsNumeric; Subid is never
			// reassigned below, so the parameter lookup always uses 0.
			string StrSql,Jobid="0",Subid="0";
            if (Request.Params["Jobid"] != null && dc.IsNumeric(Request.Params["Jobid"].ToString())) Jobid = dc.ReplaceString(Request.Params["Jobid"].ToString());
			StrSql = "Select j.Jobid,j.Comid,j.Linkman,j.Phone,j.Fax,j.PhoneKeep,j.Email,j.EmailKeep,j.TestAddress,j.Postcode,j.Address,a.UserSetting,a.BeginDate,a.EndDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where Jobid="+Jobid;
			string Comid,UserSetting,BeginDate,EndDate,Linkman,Phone,Fax,PhoneKeep,Email,EmailKeep,Address,Postcode,TestAddress;
			SqlDataReader dr = dbo.ReaderRows(StrSql);
			// When no job row matches, no label or panel is touched here and only the reader is
			// closed.
			if(dr.Read())
			{
                Comid = dr["Comid"].ToString();
                UserSetting = dr["UserSetting"].ToString();
                BeginDate = dr["BeginDate"].ToString();
                EndDate = dr["EndDate"].ToString();
                Linkman = dr["Linkman"].ToString(); 
				Phone = dr["Phone"].ToString();
                Fax = dr["Fax"].ToString();
                PhoneKeep = dr["PhoneKeep"].ToString();
                Email = dr["Email"].ToString();
                EmailKeep = dr["EmailKeep"].ToString();
				Address = dr["Address"].ToString();
				Postcode = dr["Postcode"].ToString();
                TestAddress = dr["TestAddress"].ToString();
				//---------------------------------
				lbl_Linkman.Text = HttpUtility.HtmlEncode(Linkman);
				// Phone and fax are shown only when PhoneKeep is "1", and each is skipped when its
				// text is empty.
				if(PhoneKeep == "1")
				{
					if(Phone != System.DBNull.Value.ToString() && Phone !="")
						lbl_Phone.Text = "联系电话："+HttpUtility.HtmlEncode(Phone)+"<br>";
					if(Fax != System.DBNull.Value.ToString() && Fax !="")
						lbl_Fax.Text = "传真号码："+HttpUtility.HtmlEncode(Fax)+"<br>";
				}
				if(EmailKeep == "1" && Email != System.DBNull.Value.ToString() && Email !="")
				{
					// The address is attribute-encoded inside the href and HTML-encoded in the
					// visible link text.
					lbl_Email.Text = "电子邮箱：<a href='mailto:"+HttpUtility.HtmlAttributeEncode(Email)+"' class=uline><font color=#FF6600>"+HttpUtility.HtmlEncode(Email)+"</font></a><br>";
				}
				if(Postcode != System.DBNull.Value.ToString() && Postcode !="")
				{
					lbl_PostCode.Text = "邮政编码："+HttpUtility.HtmlEncode(Postcode.ToString())+"<br>";
				}
                // Interview and mail addresses are tested only by length, so any non-empty value
                // is shown.
                if (TestAddress.Length > 0)
                    lbl_TestAddress.Text = "面试地址：" + HttpUtility.HtmlEncode(TestAddress.ToString()) + "<br>";
				if(Address.Length > 0)
				{
					lbl_Address.Text = "通讯地址："+HttpUtility.HtmlEncode(Address.ToString())+"<br>";
				}
				//---------------------------------
				string CompanyContact = "0";
				SqlDataReader dr1 = dbo.ReaderRows("Select CompanyContact From [bst_System_Parameter] Where Subid="+Subid);           
				if(dr1.Read())
				{
					// CompanyContact keeps its "0" default when no parameter row exists.
					CompanyContact = dr1["CompanyContact"].ToString();
				}
				dr1.Close();
				//---------------------------------
				string ComVIP = "0";
				// Example: UserSetting "11,22" with BeginDate yesterday and EndDate next week
				// gives ComVIP "1"; the dates are parsed only after the "22" test passes, and
				// Convert.ToDateTime throws if either is empty text.
				if(UserSetting.IndexOf("22") >= 0 && Convert.ToDateTime(BeginDate) <= DateTime.Now && Convert.ToDateTime(EndDate) >= DateTime.Now)
				{
					ComVIP = "1";
				}
				//---------------------------------
				string sameCompany="0";
				// sameCompany is "1" only when the session holds the same Comid as the job's
				// company.
				if(Session["Comid"] != null && Comid == Session["Comid"].ToString())
				{ 
					sameCompany="1";
				}
				//---------------------------------
				
				if(CompanyContact=="1" && Session["Perid"] == null && Session["SuperName"] == null && sameCompany=="0")
				{
					pan_Contact.Visible=false;
					if(ComVIP == "1") pan_Login.Visible=true;
					else pan_Login.Visible=false;
				}
				else
				{
					pan_Login.Visible=false;
					if(ComVIP == "1"||sameCompany=="1"||Session["SuperName"] != null) pan_Contact.Visible=true;
					else pan_Contact.Visible=false;
				}
			}
			dr.Close();
		}
		#endregion
	}
}
