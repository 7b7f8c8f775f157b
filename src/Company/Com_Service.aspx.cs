/*
 * Shows a logged-in company account's current service settings. On first load it sends visitors
 * without both session values to the login page, and stops with the stored closure notice when the
 * site is switched off. It then binds the row that Company_Account_Read returns for the session's
 * company and user to a DataList. Service_ItemDataBound turns each bound row's comma-separated
 * settings into a numbered HTML table.
 */
namespace DranoVio.Company
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using DranoVio.Components;
	
	public class Com_Service : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Service;

		Publics pub = new Publics();
		CompanyDB ydb = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				Check_Users();
				Get_Parameter();
				Service_Grid();
			}
		}

		private void Check_Users()
		{
			// Response.Redirect ends the request, so Get_Parameter and Service_Grid never run
			// unless both session values are present.
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		private void Get_Parameter()
		{
			int v_subid=0;
			Systems sys = new Systems();
			SqlDataReader dr = sys.System_Parameter_Title(v_subid.ToString());
			if(dr!=null)
			{
				// When WebState is "False", the stored closure text is written and the response
				// ends, so pub_WebName and pub_WebDomain are never set on that path.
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

		private void Service_Grid()
		{
			// The session is checked again because the next two lines call ToString on both values
			// and would fail on null.
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string v_comid,v_username;
			v_comid = Session["Comid"].ToString();
			v_username = Session["comUsername"].ToString();
			
			DataView dataService = ydb.Company_Account_Read(v_comid,v_username);
			lit_Service.DataSource=dataService; 
			lit_Service.DataBind(); 
			dataService.Dispose();
		}
		protected void Service_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_UserSetting = (Label)e.Item.FindControl("lbl_UserSetting");
				// Column 12 of the account row holds the settings as a comma-separated list. An
				// empty value leaves an empty table.
				string val_UserSetting=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				lbl_UserSetting.Text="<table border=0 cellspacing=0 cellpadding=0>";
				if(val_UserSetting.Length>0)
				{
					string[] arr_Setting = val_UserSetting.Split(Convert.ToChar(","));
					for(int i=0;i<arr_Setting.Length;i++)
					{
						// Four cells go in each table row: a row opens before items 1, 5, 9 and
						// closes after items 4, 8, 12. With six settings, items 1–4 fill the first
						// row and items 5–6 start a second.
						if((i+1)%4==1) lbl_UserSetting.Text+="<tr>";
						lbl_UserSetting.Text+="<td width=100>"+Convert.ToString(i+1)+"."+pub.Company_SettingName(arr_Setting[i].Trim())+"</td>";
						if((i+1)%4==0) lbl_UserSetting.Text+="</tr>";
					}
				}
				lbl_UserSetting.Text+="</table>";
			}
		}

	}
}
