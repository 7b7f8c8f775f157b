/*
 * Lets a logged-in company apply for a service level. On first load it lists the rows of
 * bst_Company_Service with Levelid above 1 in a DataGrid, with a radio button on each row. On
 * Apply it records the chosen level through Company_ServiceApply_Add, unless the company already
 * has an open application for that level. btn_Apply_Click relies on the grid's items and DataKeys
 * still being present on postback, because the grid is bound only when the page is not a postback.
 * Every outcome reaches the user as a script alert.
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
	
	public class Com_Service_Apply : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		Publics pub = new Publics();
		Database data = new Database();
		CompanyDB ydb = new CompanyDB();

		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.DataGrid grd_ServiceList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				Check_Users();
				Get_Parameter();
				Grd_Service();
			}
		}

		private void Check_Users()
		{
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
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

		private void Grd_Service()
		{
			// The columns are read by position in the ItemDataBound handler (2 Setting, 3 Terms, 4
			// TermUnit), so changing their order breaks that handler.
			string sql = "Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,JobNum,ResumeNum From [bst_Company_Service] Where Levelid>1 Order By Levelid Asc";

			DataView ServiceList = data.ReaderDataView(sql);
			grd_ServiceList.DataSource=ServiceList; 
			grd_ServiceList.DataBind(); 
			ServiceList.Dispose();
		}

		protected void ServiceList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows get their settings
			// table and term text.
			if(e.Item.ItemIndex>=0)
			{
				RadioButton rbn_Levelid = (RadioButton)e.Item.FindControl("rbn_Levelid");
				Label lbl_Setting = (Label)e.Item.FindControl("lbl_Setting");
				Label lbl_Terms = (Label)e.Item.FindControl("lbl_Terms");
				string val_Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string val_Terms=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string val_TermUnit=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// Each radio button calls a client-side RadioClick function that is not part of
				// this class.
				rbn_Levelid.Attributes.Add("onclick","RadioClick();");
				lbl_Setting.Text="<table width=100% border=0 cellspacing=0 cellpadding=0>";
				if(val_Setting.Length>0)
				{
					string[] arr_Setting = val_Setting.Split(Convert.ToChar(","));
					for(int i=0;i<arr_Setting.Length;i++)
					{
						// Three settings go in each row of a full-width table. For example, seven
						// settings give rows of 3, 3 and 1.
						if((i+1)%3==1) lbl_Setting.Text+="<tr>";
						lbl_Setting.Text+="<td width=33%>"+pub.Company_SettingName(arr_Setting[i].Trim())+"</td>";
						if((i+1)%3==0) lbl_Setting.Text+="</tr>";
					}
				}
				lbl_Setting.Text+="</table>";
				// The term shows the Terms count followed by the unit name that Public_ServiceTerm
				// returns for TermUnit.
				lbl_Terms.Text=val_Terms+pub.Public_ServiceTerm(val_TermUnit);
			}
		}
		
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string v_comid,v_username;
			string v_levelid="0";
			if(Session["Comid"]==null || Session["comUsername"]==null) Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			v_comid = Session["Comid"].ToString();
			v_username = Session["comUsername"].ToString();
			int v_AddFlag=0;
			// Every row is scanned. If several radio buttons are checked, the last one's data key
			// wins, and v_AddFlag only records that at least one was found.
			for(int i=0;i<grd_ServiceList.Items.Count;i++)
			{
				RadioButton rbn_Levelid = (RadioButton)grd_ServiceList.Items[i].FindControl("rbn_Levelid");
				if(rbn_Levelid.Checked)
				{
					v_levelid = Convert.ToString(grd_ServiceList.DataKeys[i]);
					v_AddFlag = 1;
				}
			}
			if(v_AddFlag==0)
			{
				Response.Write("<script>alert('请选择您申请的服务项目！');history.back(-1);</script>");
			}
			else
			{
				// Looks for an application by this company for the same level with UpFlag 0. When
				// ReaderFlag reports one, the new request is refused.
				string sql="Select Mid From [bst_Company_ServiceApply] Where Comid="+v_comid+" And Levelid="+v_levelid+" And UpFlag=0";
				if(data.ReaderFlag(sql))
				{
					Response.Write("<script>alert('您已申请该服务项目，客服人员会尽快联系您，请不要重复申请！');history.back(-1);</script>");
					
				}
				else
				{
					ydb.Company_ServiceApply_Add(v_comid,v_username,v_levelid);
					// After the alert, the page reloads by its own path so the form starts from a
					// fresh first load.
					Response.Write("<script>alert('申请成功，客服人员会尽快联系您！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");	
				}
			}
		}
	}
}
