/*
 * Shows the logged-in company's account record. On the first request Page_Load checks the login
 * session keys, checks that the site is open, and binds the CompanyDB account rows to lit_Account.
 * lit_Account_ItemDataBound then formats each row's membership level and validity dates.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	public class Com_Account : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected DataList lit_Account;
		CompanyDB cdb			=new CompanyDB();
		
		protected override void OnInit(EventArgs e)
		{
			Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}

		private void Page_Load(object sender, EventArgs e) 
		{
			if(Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid=Session["Subid"].ToString();
				
				if(!Page.IsPostBack) 
				{
					//验证会员是否登录
					ComLogin();
					//验证站点，如果开通直接进入，未开通提示公告信息
					SiteState();
					//读取会员帐号资料
					Account();
				}
			}
		}
		//验证会员是否登录
		private void ComLogin()
		{
			if(Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
		}
		
		//验证站点，如果开通直接进入，未开通提示公告信息
		private void SiteState()
		{
			Systems sys	=new Systems();
			SqlDataReader rdr=sys.System_Parameter_Title(pub_Subid);
			if (rdr!=null) 
			{
				if(rdr["WebState"].ToString()=="False")
				{
					Response.Write(rdr["CloseInfo"].ToString());
					rdr.Close();
					Response.End();					
				}
				//体和网站标题
				pub_WebName=rdr["WebName"].ToString();
				pub_WebDomain=rdr["WebDomain"].ToString();
				rdr.Close();
			}
		}
		
		private void Account()
		{
			// The check is repeated so Account still redirects to login when called without
			// ComLogin first.
			if(Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string strComid		=Session["Comid"].ToString();
			string strUsername	=Session["comUsername"].ToString();
			DataView dv=cdb.Company_Account_Read(strComid,strUsername);
			lit_Account.DataSource=dv;
			lit_Account.DataBind();
			dv.Dispose();
		}

		protected void lit_Account_ItemDataBound(Object sender,DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_UserLevel=(Label)e.Item.FindControl("lbl_UserLevel");
				string strUserLevel,strState="";
				// Columns 9, 10 and 11 are read by position as level, start date and end date, so
				// they depend on the column order Company_Account_Read returns.
				strUserLevel=((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				string strDateAdded		=((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
				string strDateEnd		=((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
				// Only dates are compared: an end date of today still counts as current, while
				// yesterday adds the 已截止 mark; a value that does not parse as a date throws
				// FormatException.
				if(Convert.ToDateTime(strDateEnd).Date < System.DateTime.Now.Date)
				{
					strState=" 已截止 ";
				}
				// The label gets HTML: level and mark in red, then both dates as short dates in
				// the current culture.
				lbl_UserLevel.Text="<font color=#ff0000>"+strUserLevel+strState+"</font> ["+Convert.ToDateTime(strDateAdded).ToShortDateString()+" ～ "+Convert.ToDateTime(strDateEnd).ToShortDateString()+"]";
			}
		}


		
	}
}
