/*
 * Shows the contact details of the company named by the Comid request parameter, then chooses
 * between the contact panel and the login panel. BindInfo reads one bst_Company_Account row and
 * HTML-encodes each value into a label. It then reads the CompanyContact setting from
 * bst_System_Parameter and combines it with the account's UserSetting and date window and with the
 * session keys Comid, Perid and SuperName. Nothing happens on postback, and a Comid with no row
 * leaves the labels and panels as they are.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Controls.Template
{
	/// <summary>
	///	Company_Contact 的摘要说明。
	/// </summary>
	public class Company_Contact:System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Linkman;
		protected System.Web.UI.WebControls.Label lbl_Phone;
		protected System.Web.UI.WebControls.Label lbl_Fax;
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.Label lbl_WebSite;
		protected System.Web.UI.WebControls.Label lbl_PostCode;
		protected System.Web.UI.WebControls.Label lbl_Address;
		protected System.Web.UI.WebControls.Panel pan_Contact;
		protected System.Web.UI.WebControls.Panel pan_Login;

		DranoVio.Components.Publics every = new DranoVio.Components.Publics();
		DranoVio.Components.Database data = new DranoVio.Components.Database();
		DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
		DranoVio.Components.CompanyDB comd = new DranoVio.Components.CompanyDB();

		public Company_Contact()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				
				BindInfo();
			}
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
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
		#region 初始页面设置及变量赋值

		//默认初始信息
		void BindInfo()
		{
			//初始化操作
			//实例化对象
            //根据ID取值
			string tpl_Comid="0";
			string tpl_Subid="0";
			// A non-numeric or missing Comid leaves tpl_Comid at "0".
			if(Request.Params["Comid"]!=null && every.IsNumeric(Request.Params["Comid"].ToString()))
				tpl_Comid = every.ReplaceString(Request.Params["Comid"].ToString());

			string selectcmd="Select Comid,Username,UserSetting,BeginDate,EndDate,Linkman,Gender,LinkmanJob,Phone,Fax,PhoneKeep,Email,EmailKeep,Address,Postcode,WebSite From [bst_Company_Account] Where Comid="
				+tpl_Comid.ToString();
            SqlDataReader sdr = data.ReaderRows(selectcmd);
			// When no row matches, everything below is skipped and only the reader is closed.
			if(sdr.Read())
			{
				//取值
				string tpl_UserSetting=sdr["UserSetting"].ToString();
				string tpl_Begindate=sdr["BeginDate"].ToString();
				string tpl_Enddate=sdr["EndDate"].ToString();
				string tpl_Linkman=sdr["Linkman"].ToString();
				string tpl_Gender=sdr["Gender"].ToString();
				string tpl_Phone=sdr["Phone"].ToString();
				string tpl_Fax=sdr["Fax"].ToString();
				string tpl_PhoneKeep=sdr["PhoneKeep"].ToString();
				string tpl_Email=sdr["Email"].ToString();
				string tpl_EmailKeep=sdr["EmailKeep"].ToString();
				string tpl_Address=sdr["Address"].ToString();
				string tpl_Postcode=sdr["Postcode"].ToString();
				string tpl_WebSite=sdr["WebSite"].ToString();

				//数据绑定
				lbl_Linkman.Text=Server.HtmlEncode(tpl_Linkman);
				// Gender "1" gets one title suffix; any other value, including an empty one, gets
				// the other.
				if(tpl_Gender=="1")
					lbl_Linkman.Text+=" 先生";
				else
					lbl_Linkman.Text+=" 女士";

				// PhoneKeep controls both phone and fax; email has its own EmailKeep flag. Website
				// and postcode appear whenever they are non-empty, and the address always appears.
				if(tpl_PhoneKeep=="1")
				{
					if(tpl_Phone!=System.DBNull.Value.ToString() && tpl_Phone!="")
						lbl_Phone.Text="联系电话："+Server.HtmlEncode(tpl_Phone)+"<br>";
					if(tpl_Fax!=System.DBNull.Value.ToString() && tpl_Fax!="")
						lbl_Fax.Text="传真号码："+Server.HtmlEncode(tpl_Fax)+"<br>";
				}
				if(tpl_EmailKeep=="1" && tpl_Email!=System.DBNull.Value.ToString() && tpl_Email!="")
					lbl_Email.Text="电子邮箱：<a href='mailto:"+HttpUtility.HtmlAttributeEncode(tpl_Email)+"' class=uline><font color=#FF6600>"+Server.HtmlEncode(tpl_Email)+"</font></a><br>";
				if(tpl_WebSite!=System.DBNull.Value.ToString() && tpl_WebSite!="")
					lbl_WebSite.Text="公司网站：<a href='"+HttpUtility.HtmlAttributeEncode(tpl_WebSite)+"' target=_blank class=uline><font color=#FF6600>"+Server.HtmlEncode(tpl_WebSite)+"</font></a><br>";

				if(tpl_Postcode!=System.DBNull.Value.ToString() && tpl_Postcode!="")
					lbl_PostCode.Text="邮政编码："+Server.HtmlEncode(tpl_Postcode.ToString())+"<br>";
				lbl_Address.Text=Server.HtmlEncode(tpl_Address);

				//判断条件
				string tpl_ComContact="0";
				// tpl_Subid is fixed at "0". If no parameter row exists, tpl_ComContact stays "0",
				// and the else branch below then applies.
				string selectcmd1="Select CompanyContact From [bst_System_Parameter] Where Subid=" + tpl_Subid;
				SqlDataReader sdr1=data.ReaderRows(selectcmd1);
				if(sdr1.Read())
					tpl_ComContact=sdr1["CompanyContact"].ToString();
				sdr1.Close();

				string tpl_Flag="0";
				// && stops early, so the dates are parsed only when UserSetting contains "22".
				// When it does, both BeginDate and EndDate must be parsable, and now must fall
				// within them inclusively.
				if(tpl_UserSetting.IndexOf("22")>=0 && Convert.ToDateTime(tpl_Begindate)<=DateTime.Now && Convert.ToDateTime(tpl_Enddate)>=DateTime.Now)
				{
					tpl_Flag="1";
				}
				string tpl_User="0";

                // Marks the viewer as the company itself when the session Comid string equals the
                // requested one.
                if (Session["Comid"] != null && tpl_Comid == Session["Comid"].ToString())
				{
					tpl_User="1";
				}

				// Example: an anonymous visitor with CompanyContact "1" gets the contact panel
				// hidden and the login panel shown only if tpl_Flag is "1". A signed-in person
				// with tpl_Flag "0" falls to the else branch, where both panels are hidden.
				if(tpl_ComContact=="1" && Session["Perid"]==null && Session["SuperName"]==null && tpl_User=="0")
				{
					pan_Contact.Visible=false;
					if(tpl_Flag=="1")
						pan_Login.Visible=true;
					else
						pan_Login.Visible=false;
				}
				else
				{
					pan_Login.Visible=false;
					if(tpl_Flag=="1" || tpl_User=="1" || Session["SuperName"]!=null)
						pan_Contact.Visible=true;
					else
						pan_Contact.Visible=false;
				}

			}
			// The reader opened at the top is closed here whether or not a row was found.
			sdr.Close();
		}
		#endregion
	}
}
