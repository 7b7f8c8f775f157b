/*
 * Lets a signed-in training account apply for a service level. The first load lists every level
 * above 1 from bst_Train_Service in a DataGrid with a radio button on each row, formatting the
 * settings and term as each row binds. The Apply button finds the checked row and refuses when
 * nothing is checked or when an application with UpFlag=0 for that level already exists; otherwise
 * it adds one through TrainDB.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using DranoVio.Components;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace DranoVio.Train
{
	public class Tra_Service_Apply : System.Web.UI.Page
	{
		Publics cmPub = new Publics();
		Database dbExecute = new Database();
		TrainDB bsTrain = new TrainDB();

		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.DataGrid grd_ServiceList;

		#region Web 窗体设计器生成的代码

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				LoginCheck();
				GetConfig();
				Service_Bind();
			}
		}

		/// <summary>
		/// 判断是否已登录
		/// </summary>
		private void LoginCheck()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}

		/// <summary>
		/// 载入系统基本参数设置
		/// </summary>
		private void GetConfig()
		{
			int pub_i = 0;
			Systems blSystem = new Systems();

			SqlDataReader dr = blSystem.System_Parameter_Title(pub_i.ToString());

			if(dr!=null)
			{

				if(dr["WebState"].ToString() == "False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName		= dr["WebName"].ToString();
				pub_WebDomain	= dr["WebDomain"].ToString();

				dr.Close();
			}
		}

		private void Service_Bind()
		{
			// Column order matters: ServiceList_ItemDataBound reads Setting, Terms and TermUnit at
			// positions 2, 3 and 4.
			string pub_Sql="Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,LessonNum From [bst_Train_Service] Where Levelid>1 Order By Levelid Asc";
			DataView myDataView=dbExecute.ReaderDataView(pub_Sql);
			grd_ServiceList.DataSource=myDataView;
			grd_ServiceList.DataBind();
			myDataView.Dispose();
		}

		protected void ServiceList_ItemDataBound(object sender, DataGridItemEventArgs e )
		{
			// Only data rows hold the radio button and labels found below.
			if (e.Item.ItemIndex >= 0 )    //for header dgi.ItemIndex == -1
			{
				RadioButton rbn_Levelid = (RadioButton)e.Item.FindControl("rbn_Levelid");
				Label lbl_Setting	=(Label)e.Item.FindControl("lbl_Setting");
				Label lbl_Terms		=(Label)e.Item.FindControl("lbl_Terms");

				string temp_Setting;
				string Temp_Terms;
				string Temp_TermUnit;
				
				temp_Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				Temp_Terms=((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				Temp_TermUnit=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				rbn_Levelid.Attributes.Add("onclick","RadioClick();");

				lbl_Setting.Text="<table width=100% border=0 cellspacing=0 cellpadding=0>";
				if(temp_Setting.Length>0)
				{
					string[] temp=temp_Setting.Split(',');
					// Settings fill a table four cells wide: a <tr> opens before items 1, 5, 9…
					// and closes after items 4, 8…. Unlike the account page, these cells are not
					// numbered.
					for(int pub_j=0;pub_j<temp.Length;pub_j++)
					{
						if((pub_j+1)%4==1)
							lbl_Setting.Text+="<tr height=22>";
						lbl_Setting.Text+="<td width=25%>"+cmPub.Train_SettingName(temp[pub_j].Trim())+"</td>";
						if((pub_j+1)%4==0)
							lbl_Setting.Text+="</tr>";
					}
				}
				lbl_Setting.Text+="</table>";
				// The term label is the Terms value followed directly by the text
				// Public_ServiceTerm returns for TermUnit.
				lbl_Terms.Text=Temp_Terms+cmPub.Public_ServiceTerm(Temp_TermUnit);
			}
		}

		protected void btn_Apply_Click(object sender, EventArgs e)
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Temp_Traid;
			string Temp_traUsername;
			Temp_Traid=Session["Traid"].ToString();	
			Temp_traUsername=Session["traUsername"].ToString();	
	
			string temp_Levelid="0";
			int temp_Flag=0;
			// Scans every grid row; when more than one radio is checked, the last one wins. Its
			// level is taken from the grid's DataKeys at the same index.
			for (int i=0;i<grd_ServiceList.Items.Count;i++)
			{
				// Get a reference to the current radio button instance.
				RadioButton rbn_Levelid =(RadioButton)grd_ServiceList.Items[i].FindControl("rbn_Levelid");
              
				if (rbn_Levelid.Checked==true)
				{
					temp_Levelid=Convert.ToString(grd_ServiceList.DataKeys[i]);
					temp_Flag=1;
				}
			}
			// With nothing checked, an alert script sends the browser back one page and nothing is
			// saved.
			if(temp_Flag==0)
			{
				Response.Write("<script>alert('请选择您申请的服务项目！');history.back(-1);</script>");
			}
			else
			{
				// Looks for a row with UpFlag=0 for this Traid and level; when ReaderFlag returns
				// true, the duplicate alert is shown and nothing is added.
				string pub_Sql="Select Mid From [bst_Train_ServiceApply] Where Traid="+Temp_Traid+" And Levelid="+temp_Levelid+" And UpFlag=0";
				if(dbExecute.ReaderFlag(pub_Sql)==true)
				{
					Response.Write("<script>alert('您已申请该服务项目，客服人员会尽快联系您，请不要重复申请！');history.back(-1);</script>");
				}
				else
				{
					// After the application is added, the alert script reloads this page through
					// its own path.
					bsTrain.Train_ServiceApply_Add(Temp_Traid,Temp_traUsername,temp_Levelid);
					Response.Write("<script>alert('申请成功，客服人员会尽快联系您！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				}
			}
		}
	}
}
