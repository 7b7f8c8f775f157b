/*
 * Shows a single service level, chosen by the Levelid request parameter, for the user to confirm
 * before the Submit button forwards it to Com_Service_Send.aspx. Levelid is read separately in
 * Check_Users, Service_Grid and btn_Submit_Click. Each time it falls back to "0" when it is absent
 * or fails IsNumeric, and it passes through ReplaceString before use. The first load checks login
 * and site state, then binds the matching bst_Company_Service row to a DataList.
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
	
	public class Com_Service_Confirm : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		
		Publics pub = new Publics();
		CompanyDB ydb = new CompanyDB();
		Database data = new Database();

		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.DataList lit_Service;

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
			string v_levelid="0";
			if(Request.Params["Levelid"]!=null && pub.IsNumeric(Request.Params["Levelid"].ToString()))
			{
				v_levelid = pub.ReplaceString(Request.Params["Levelid"].ToString());
			}
			// The login redirect carries the chosen level inside Prevurl. For level 3 the value
			// becomes this page's path followed by ?Levelid=3.
			if(Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString()+"?Levelid="+v_levelid);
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
		
		private void Service_Grid()
		{
			string sql,v_levelid="0";
			if(Request.Params["Levelid"]!=null && pub.IsNumeric(Request.Params["Levelid"].ToString()))
			{
				v_levelid = pub.ReplaceString(Request.Params["Levelid"].ToString());
			}
			// With the default "0", the query matches only a level stored as 0. If no such row
			// exists, the DataList binds no items.
			sql = "Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,JobNum,ResumeNum From [bst_Company_Service] Where Levelid="+v_levelid;

			DataView dataService = data.ReaderDataView(sql);
			lit_Service.DataSource=dataService; 
			lit_Service.DataBind(); 
			dataService.Dispose();
		}
		protected void Service_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_UserTerm = (Label)e.Item.FindControl("lbl_UserTerm");
				Label lbl_UserSetting = (Label)e.Item.FindControl("lbl_UserSetting");
				// Columns 2–4 follow the select list: Setting, Terms, TermUnit.
				string val_Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string val_Terms=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string val_TermUnit=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// The term text is the Terms count followed by the unit name from
				// Public_ServiceTerm.
				lbl_UserTerm.Text=val_Terms+pub.Public_ServiceTerm(val_TermUnit);
				lbl_UserSetting.Text="<table border=0 cellspacing=0 cellpadding=0>";
				if(val_Setting.Length>0)
				{
					string[] arr_Setting = val_Setting.Split(Convert.ToChar(","));
					for(int i=0;i<arr_Setting.Length;i++)
					{
						// Three numbered settings go in each table row. For example, five settings
						// give a first row "1. 2. 3." and a second row "4. 5.".
						if((i+1)%3==1) lbl_UserSetting.Text+="<tr>";
						lbl_UserSetting.Text+="<td width=100>"+Convert.ToString(i+1)+"."+pub.Company_SettingName(arr_Setting[i].Trim())+"</td>";
						if((i+1)%3==0) lbl_UserSetting.Text+="</tr>";
					}
				}
				lbl_UserSetting.Text+="</table>";
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string v_levelid="0";
			if(Request.Params["Levelid"]!=null && pub.IsNumeric(Request.Params["Levelid"].ToString()))
			{
				v_levelid = pub.ReplaceString(Request.Params["Levelid"].ToString());
			}
			// The level is taken from the current postback request rather than from stored state.
			// If Levelid is not present in that request, "0" is passed on.
			Response.Redirect("Com_Service_Send.aspx?Levelid="+v_levelid.ToString());
		}
	}
}
