/*
 * Shows the logged-in trainer's account and service details in a DataList bound on first load from
 * TrainDB.Train_Account_Read. The session Subid and the trainer login keys are required, and site
 * title settings come from Systems. For each data row, the item handler turns a comma-separated
 * settings column into a numbered HTML table four entries wide, using pub.Train_SettingName for
 * each name.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Train
{
	public class Tra_Service : System.Web.UI.Page
	{
		Publics pub = new Publics();
		TrainDB TDB = new TrainDB();
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.DataList lit_Service;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
				pub_Subid = Session["Subid"].ToString();
			//验证请求
			if (!Page.IsPostBack)
			{
				Check_Request();
				Sys_Parameter_Title();
				Tra_Service_Info();
			}
		}
		// 客户端资源请求验证
		void Check_Request()
		{
			// Both trainer session keys are required. Without them the user goes to the login
			// page, which is given this page as the return URL.
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		// Title
		void Sys_Parameter_Title()
		{
			Systems sy = new Systems();
			SqlDataReader dr = sy.System_Parameter_Title(pub_Subid);
			if(dr != null)
			{
				if(dr["WebState"].ToString()=="False")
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
		
		override protected void OnInit(EventArgs e)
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


		#region 显示欢迎

		void Tra_Service_Info()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Traid = Session["Traid"].ToString();
			string traUsername = Session["traUsername"].ToString();
			// The view is disposed right after DataBind, because the items are built from it
			// during binding.
			DataView dv = TDB.Train_Account_Read(Traid,traUsername);
			lit_Service.DataSource = dv;
			lit_Service.DataBind();
			dv.Dispose();
		}

		//用于帐户状态的显示

		protected void Service_ItemDataBound(object sender,DataListItemEventArgs e)
		{
			// Only data rows are handled, so header, footer and separator items are skipped.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				//帐户状态变更
				Label lbl_UserSetting = (Label)e.Item.FindControl("lbl_UserSetting");
				// The settings are read by column position 12, so this depends on the column order
				// returned by Train_Account_Read.
				string Setting = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				lbl_UserSetting.Text = "<table border=0 cellspacing=0 cellpadding=0>";
				if(Setting.Length>0)
				{
					string[] Option_Sp;
					Option_Sp = Setting.Split(',');
					for(int i=0;i<Option_Sp.Length;i++)
					{
						// A row opens before items 1, 5, 9 and so on, and closes after items 4, 8
						// and so on. For example, six settings give "1.a" to "4.d" in the first
						// row, then "5.e" and "6.f" in the second.
						if((i+1) % 4 == 1)
							lbl_UserSetting.Text=lbl_UserSetting.Text+"<tr>";
						lbl_UserSetting.Text=lbl_UserSetting.Text+"<td width=100>"+Convert.ToString(i+1)+"."+pub.Train_SettingName(Option_Sp[i].Trim())+"</td>";
						if((i+1) % 4 == 0)
							lbl_UserSetting.Text=lbl_UserSetting.Text+"</tr>";
					}
				}
				lbl_UserSetting.Text=lbl_UserSetting.Text+"</table>";
			}
		}

		#endregion

	}
}
