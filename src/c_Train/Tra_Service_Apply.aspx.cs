/*
 * Lists the service levels a trainer can apply for, with one radio button per DataGrid row, and
 * records an application for the checked level. On first load the page checks the session, loads
 * title settings and binds the bst_Train_Service rows with Levelid above 1. The row handler
 * renders each level's settings four per table row and its term with a unit text. On submit the
 * Levelid comes from the grid's DataKeys. An application is added through TrainDB only when the
 * query for a pending one (UpFlag 0) for this trainer and level finds nothing.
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
	public class Tra_Service_Apply : System.Web.UI.Page
	{
		Publics pub = new Publics();
		Database DB = new Database();
		TrainDB TDB = new TrainDB();
		public string pub_WebName;
		public string pub_Subid;
		public string pub_WebDomain;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.DataGrid grd_ServiceList;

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
				Tra_Service_ReadList();
			}
		}
		// 客户端资源请求验证
		void Check_Request()
		{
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


		//读取用户服务列表
		void Tra_Service_ReadList()
		{
			// Levelid>1 leaves levels 0 and 1 out of the list. The column order here matters,
			// because the item handler reads Setting, Terms and TermUnit by positions 2, 3 and 4.
			string Sqlstr="Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,LessonNum From [bst_Train_Service] Where Levelid>1 Order By Levelid Asc";
			DataView dv = DB.ReaderDataView(Sqlstr);
			grd_ServiceList.DataSource = dv;
			grd_ServiceList.DataBind();
			dv.Dispose();
		}

		//用于显示列表
		protected void ServiceList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are handled.
			if(e.Item.ItemIndex>=0)
			{
				RadioButton rbn_Levelid = (RadioButton)e.Item.FindControl("rbn_Levelid");
				Label lbl_Setting = (Label)e.Item.FindControl("lbl_Setting");
				Label lbl_Terms = (Label)e.Item.FindControl("lbl_Terms");
				string Setting, Terms, TermUnit;
				Setting = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				Terms = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				TermUnit = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// Each radio calls the client function RadioClick when clicked.
				rbn_Levelid.Attributes.Add("onclick","RadioClick();");
				lbl_Setting.Text="<table width=100% border=0 cellspacing=0 cellpadding=0>";
				if(Setting.Length>0)
				{
					string[] Option_Sp;
					Option_Sp = Setting.Split(',');
					for(int i=0;i<Option_Sp.Length;i++)
					{
						if((i+1) % 4 == 1)
							lbl_Setting.Text=lbl_Setting.Text+"<tr height=22>";
						lbl_Setting.Text=lbl_Setting.Text+"<td width=25%>"+pub.Train_SettingName(Option_Sp[i].Trim())+"</td>";
						if((i+1) % 4 == 0)
							lbl_Setting.Text=lbl_Setting.Text+"</tr>";
					}
				}
				lbl_Setting.Text=lbl_Setting.Text+"</table>";
				// For example, Terms "12" followed by the text that pub.Public_ServiceTerm returns
				// for TermUnit.
				lbl_Terms.Text=Terms+pub.Public_ServiceTerm(TermUnit);
			}
		}

		// 申请服务项目
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string settingSql;
			string Levelid="0";
			//是否登陆验证
			if(Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../c_Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Traid = Session["Traid"].ToString();
			string traUsername = Session["traUsername"].ToString();
			//检测单选
			int RadioTest = 0;
			// All rows are scanned, and if more than one radio is checked, the last checked row's
			// key becomes the Levelid.
			for(int i=0; i<grd_ServiceList.Items.Count; i++)
			{
				RadioButton rbn_Levelid = (RadioButton)grd_ServiceList.Items[i].FindControl("rbn_Levelid");
				if(rbn_Levelid.Checked)
				{
					Levelid=Convert.ToString(grd_ServiceList.DataKeys[i]);
					RadioTest = 1;
				}
			}
			// With no radio checked, an alert is shown and the browser goes back.
			if(RadioTest==0)
				Response.Write("<script>alert('请选择您申请的服务项目！');history.back(-1);</script>");
			else
			{
				//检测用户申请记录
				settingSql="Select Mid From [bst_Train_ServiceApply] Where Traid="+Traid+" And Levelid="+Levelid+" And UpFlag=0";
				// When DB.ReaderFlag reports a row for this trainer and level with UpFlag 0, a
				// repeat application is refused.
				if(DB.ReaderFlag(settingSql)==true)
					Response.Write("<script>alert('您已申请该服务项目，客服人员会尽快联系您，请不要重复申请！');history.back(-1);</script>");
				else
				{
					// After the application is added, an alert is shown and the same page is
					// reloaded.
					TDB.Train_ServiceApply_Add(Traid,traUsername,Levelid);
					Response.Write("<script>alert('申请成功，客服人员会尽快联系您！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				}
			}
		}

	}
}
