/*
 * Shows the service settings of the logged-in campus account. On the first request the page checks
 * Subid and the login session and loads the site settings. ReadData then binds the account rows
 * from CampusDB.Campus_Account_Read to the DataList. Service_ItemDataBound turns each row's
 * comma-separated setting codes into a numbered list of names.
 */
namespace DranoVio.c_Campus
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DranoVio.Components;

	/// <summary>
	///		Summary description for Cam_Account_Service.
	/// </summary>
	public class Cam_Account_Service : Page
	{
		protected DataList lit_Service;

		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		Publics bll_Public = new Publics();
		CampusDB bll_Campus = new CampusDB();

		#region 页面加载及初始化
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    this.Load += new System.EventHandler(this.Page_Load);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack) 
				{
					PresentPage_Verify();
					WebSite_Parameter();
					ReadData();
				}
			}
		}
		//验证页面
		private void PresentPage_Verify()
		{		
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		//参数
		private void WebSite_Parameter()
		{
			DranoVio.Components.Systems bllParameter = new DranoVio.Components.Systems();
			SqlDataReader dr = bllParameter.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// If the site is switched off, only the closing notice is written and Response.End
				// stops the page, so ReadData is never reached.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End() ;
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();				
				dr.Close();
			}
		}
		#endregion

		#region 显示资料
		//显示资料
		private void ReadData()
		{
			// ReadData is called only after PresentPage_Verify, but it still checks the session
			// before reading Camid and Username from it.
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());	
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			DataView dv = bll_Campus.Campus_Account_Read(Camid,Username);
			lit_Service.DataSource = dv;
			lit_Service.DataBind();
			dv.Dispose();
		}
		//显示
		protected void Service_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_UserSetting = (Label) e.Item.FindControl("lbl_UserSetting");
				//服务
				string strSetting = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				if (strSetting.Length > 0)					
				{
					//传入字符串数组
					string[] bllSplit = strSetting.Split(',');
					//访问数组中的每一个元素
					for(int i=0;i<bllSplit.Length;i++)					
					{	
						// Each code is trimmed, mapped with Publics.Campus_SettingName, and
						// appended to the label's existing text with a running number. For
						// example, "2, 5" gives "1.<name of 2> 2.<name of 5> ", ending in a space.
						// An empty setting adds nothing to the label.
						lbl_UserSetting.Text = lbl_UserSetting.Text + System.Convert.ToString(i+1) + "." + bll_Public.Campus_SettingName(bllSplit[i].Trim()) + " ";
					}
				}
			}
		}
		#endregion

	}
}
