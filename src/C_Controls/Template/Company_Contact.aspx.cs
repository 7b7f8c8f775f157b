/*
 * Shows a company's contact details and decides who may see them. CompanyContactInit reads the
 * account row for the Comid query parameter and writes HTML-encoded values into labels. It then
 * works out three flags: a system switch, whether the company's own setting is active, and whether
 * the viewer is that company. Together with the session's Perid and SuperName, these flags choose
 * between the contact panel and the login panel.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Controls.Template
{
	public class Company_Contact : System.Web.UI.Page
	{
		protected Label lbl_Linkman;
		protected Label lbl_Phone;
		protected Label lbl_Fax;
		protected Label lbl_Email;
		protected Label lbl_WebSite;
		protected Label lbl_PostCode;
		protected Label lbl_Address;
		protected Panel pan_Contact;
		protected Panel pan_Login;

		#region 定义类
		Publics conObj=new Publics();
		Database dataObj=new Database();
		Systems sysObj=new Systems();
		CompanyDB compObj=new CompanyDB();
		#endregion

		#region 页面初始加载
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
				CompanyContactInit();
		}
		#endregion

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

		#region 读取联系方式
		private void CompanyContactInit()
		{
            string sqltext;
            // Subid is never reassigned, so the parameter query below always uses Subid 0. Comid
            // stays "0" unless a numeric parameter is supplied.
            string Subid = "0", Comid = "0", UserSetting, BeginDate, EndDate, Linkman, Gender, Phone, Fax, PhoneKeep, Email, EmailKeep, Address, Postcode, WebSite;
			// Comid is replaced only when the parameter passes conObj.IsNumeric; otherwise the
			// query uses Comid 0.
			if (Request.Params["Comid"]!=null && conObj.IsNumeric(Request.Params["Comid"].ToString()))
				Comid=conObj.ReplaceString(Request.Params["Comid"].ToString());

			sqltext="Select Comid,Username,UserSetting,BeginDate,EndDate,Linkman,Gender,LinkmanJob,Phone,Fax,PhoneKeep,Email,EmailKeep,Address,Postcode,WebSite "
						+"From [bst_Company_Account] Where Comid="+Comid.ToString();
			SqlDataReader dr=dataObj.ReaderRows(sqltext);
			// If no account row is found, the labels stay empty, the panels keep their markup
			// visibility, and the reader is still closed at the end.
			if (dr.Read())
			{
				UserSetting=dr["UserSetting"].ToString();
				BeginDate=dr["BeginDate"].ToString();
				EndDate=dr["EndDate"].ToString();
				Linkman=dr["Linkman"].ToString();
				Gender=dr["Gender"].ToString();
				Phone=dr["Phone"].ToString();
				Fax=dr["Fax"].ToString();
				PhoneKeep=dr["PhoneKeep"].ToString();
				Email=dr["Email"].ToString();
				EmailKeep=dr["EmailKeep"].ToString();
				Address=dr["Address"].ToString();
				Postcode=dr["Postcode"].ToString();
				WebSite=dr["WebSite"].ToString();

				lbl_Linkman.Text=HttpUtility.HtmlEncode(Linkman);
				// Gender "1" selects the first suffix; any other value, including empty, selects
				// the second.
				if (Gender=="1")
					lbl_Linkman.Text+=" 先生";
				else
					lbl_Linkman.Text+=" 女士";
				// Phone and fax are shown only when PhoneKeep is "1", and each must also be
				// non-empty.
				if (PhoneKeep=="1")
				{
					if (Phone!=DBNull.Value.ToString() && Phone!="")
						lbl_Phone.Text="联系电话："+HttpUtility.HtmlEncode(Phone)+"<br>";
					if (Fax!=DBNull.Value.ToString() && Fax!="")
						lbl_Fax.Text="传真号码："+HttpUtility.HtmlEncode(Fax)+"<br>";
				}
				// The address is encoded twice: attribute-encoded inside the mailto href and
				// HTML-encoded as the visible text.
				if (EmailKeep=="1" && Email!=DBNull.Value.ToString() && Email!="")
					lbl_Email.Text="电子邮箱：<a href=\"mailto:"+HttpUtility.HtmlAttributeEncode(Email)+"\" class=uline><font color=#FF6600>"+HttpUtility.HtmlEncode(Email)+"</font></a><br>";
				// WebSiteLink supplies a scheme, so a bare host name becomes an absolute link
				// rather than a path relative to this page.
				if (WebSite!=DBNull.Value.ToString() && WebSite!="")
					lbl_WebSite.Text="公司网站：<a href=\""+HttpUtility.HtmlAttributeEncode(WebSiteLink(WebSite))+"\" target=_blank class=uline><font color=#FF6600>"+HttpUtility.HtmlEncode(WebSite)+"</font></a><br>";
				if (Postcode!=DBNull.Value.ToString() && Postcode!="")
					lbl_PostCode.Text="邮政编码："+HttpUtility.HtmlEncode(Postcode.ToString())+"<br>";
				lbl_Address.Text=HttpUtility.HtmlEncode(Address);

				string licenseflag,usersetting,iscert;
				SqlDataReader dr_SysPara;
				//系统查看权限
				licenseflag="0";
				// The system switch defaults to "0" when no parameter row exists.
				dr_SysPara=dataObj.ReaderRows("Select CompanyContact From [bst_System_Parameter] Where Subid="+Subid);
				if (dr_SysPara.Read())
					licenseflag=dr_SysPara["CompanyContact"].ToString();
				dr_SysPara.Close();

				//公司权限
				usersetting="0";
				// The company setting counts only if UserSetting contains "22" and now falls
				// between BeginDate and EndDate. For example, "11,22" within its date range gives
				// "1". The dates are parsed only after the "22" check passes, because &&
				// short-circuits.
				if (UserSetting.IndexOf("22")>=0 && System.Convert.ToDateTime(BeginDate)<=System.DateTime.Now && System.Convert.ToDateTime(EndDate)>=System.DateTime.Now)
				{
					usersetting="1";
				}

				//认证情况
				iscert="0";
				// iscert is "1" only when the logged-in company is viewing its own contact page.
				if (Session["Comid"]!=null && Comid==Session["Comid"].ToString())
				{
					iscert="1";
				}

				// A restricted view applies when the switch is on and the viewer is not a person,
				// a super user or the owner. In that case the contact panel is hidden, and the
				// login panel appears only if the company setting is active. Otherwise the login
				// panel is hidden and the contact panel needs the setting, ownership or SuperName.
				if (licenseflag=="1" && Session["Perid"]==null && Session["SuperName"]==null && iscert=="0")
				{
					pan_Contact.Visible=false;
					if (usersetting=="1")
						pan_Login.Visible=true;
					else
						pan_Login.Visible=false;
				}
				else
				{
					pan_Login.Visible=false;
					// A logged-in person with neither the company setting nor ownership reaches
					// this branch and sees no contact panel.
					if ((usersetting=="1" || iscert=="1" || Session["SuperName"]!=null))
						pan_Contact.Visible=true;
					else
						pan_Contact.Visible=false;
				}

			}
			// The account reader is closed whether or not a row was read.
			dr.Close();

		}

		private static string WebSiteLink(string url)
		{
			url=url.Trim();
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				return url;
			return "http://"+url;
		}
		#endregion

	}
}
