/*
 * Shows the signed-in training account's own record in a DataList, after the same session and
 * site-open checks used on the other training pages. While each row binds, its comma-separated
 * setting codes are laid out as a table four cells wide.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Train
{
	public class Tra_Service : System.Web.UI.Page
	{
		Publics cmPub = new Publics();
		TrainDB bsTrain = new TrainDB();

		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.DataList lit_Service;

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
				Service_Read();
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
				// The finally block closes the reader whether or not the site-closed branch ends
				// the response.
				try
				{
					if(dr["WebState"].ToString() == "False")
					{
						Response.Write(dr["CloseInfo"].ToString());
						dr.Close();
						Response.End();
					}
					pub_WebName		= dr["WebName"].ToString();
					pub_WebDomain	= dr["WebDomain"].ToString();
				}
				finally
				{
					dr.Close();
				}
			}
		}


		#region Service_Read 培训机构基本信息信息
		private void Service_Read()
		{
			if(Session["Traid"]==null || Session["traUsername"]==null)
			{
				Response.Redirect("../Train/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			string Temp_Traid=Session["Traid"].ToString();
			string Temp_traUsername=Session["traUsername"].ToString();
			DataView myDataView=new DataView();
			myDataView=bsTrain.Train_Account_Read(Temp_Traid,Temp_traUsername);
			lit_Service.DataSource=myDataView;
			lit_Service.DataBind();
			myDataView.Dispose();
		}
		#endregion

		protected void Service_ItemDataBound(object sender, DataListItemEventArgs e )
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem )
			{
				Label lbl_UserSetting = (Label)e.Item.FindControl("lbl_UserSetting");
				// Column 12 is read by position, so it depends on the column order that
				// Train_Account_Read returns.
				string tmp_Setting=((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();	
				lbl_UserSetting.Text="<table border=0 cellspacing=0 cellpadding=0>";
				if(tmp_Setting.Length>0)
				{
					string[] temp=tmp_Setting.Split(',');
					for(int pub_j=0;pub_j<temp.Length;pub_j++)
					{
						// A <tr> opens before items 1, 5, 9… and closes after items 4, 8…. Each
						// cell is numbered from 1 and shows the name Train_SettingName gives for
						// the trimmed code; with 6 codes, the second row holds items 5 and 6.
						if((pub_j+1)%4==1)
							lbl_UserSetting.Text+="<tr>";
						lbl_UserSetting.Text+="<td width=100>"+Convert.ToString(pub_j+1)+"."+cmPub.Train_SettingName(temp[pub_j].Trim())+"</td>";
						if((pub_j+1)%4==0)
							lbl_UserSetting.Text+="</tr>";
					}
				}
				lbl_UserSetting.Text+="</table>";
			}
		}
	}
}
