/*
 * Shows the signed-in campus account's record in a DataList. On the first request Page_Load checks
 * the session, loads the site parameters, then binds the rows that Campus_Account_Read returns for
 * the session's Camid and username. As each row binds, Service_ItemDataBound turns a
 * comma-separated value from that row into a numbered list of setting names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Cam_Account_Service : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Systems_Parameter on the first request only; on a postback it stays null.
		/// </summary>
		public string         pub_WebName;                                                    //网站名称
		public string         pub_WebDomain;                                                  //网站域名
		protected System.Web.UI.WebControls.DataList lit_Service;
		Publics dsoPub               = new Publics();                   //公共函数
		CampusDB dsoCampus           = new CampusDB();                  //招聘方数据库
		
		//=================================================
		//升序排列法载入页面，检测用户是否登陆，初始化参数
		//=================================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Check_User();                                                         //检测用户是否合法
				Systems_Parameter();                                                  //初始化系统参数
				Read_Account();                                                       //显示资料
			}
		}

		private void Check_User()
		{  
			if (Session["Camid"]==null || Session["camUsername"]==null)                    //Session值为空跳转至用户登陆页面
				Response.Redirect("../Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		
		//初始化系统参数
		private void Systems_Parameter()
		{
			int            Srl          = 0;
			Systems        dsoSystem    = new Systems();                   //系统参数类
			SqlDataReader  sdrSys;

			//系统参数
			sdrSys = dsoSystem.System_Parameter_Title(Srl.ToString()); 
			if(sdrSys!=null)
			{
                // When WebState is "False" the close message is written and Response.End stops the
                // page before the site fields are filled.
                if (sdrSys["WebState"].ToString() == "False")
                {                                                                 //当系统关闭时始终关闭
                    Response.Write(sdrSys["CloseInfo"].ToString()); sdrSys.Close(); Response.End();
                }
                pub_WebName             = sdrSys["WebName"].ToString();           //从系统参数表获得网站名
                pub_WebDomain           = sdrSys["WebDomain"].ToString();
				sdrSys.Close();                                                   //关闭对象
			}
		}

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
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

		//=============
		//显示资料
		//=============
		private void Read_Account()
		{ 
			// Repeats the session check so this method does not depend on call order; Redirect
			// ends the request before the Session reads below.
			if(Session["Camid"]==null || Session["camUsername"]==null)                              //Session值为空跳转至用户登陆页面
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());		
			
   			string   Id;
			string   varUser    = Session["camUsername"].ToString();                                 //读取Session值
			
			//显示资料
			Id                  = Session["Camid"].ToString();
			DataView dsvCampus  = dsoCampus.Campus_Account_Read(Id,varUser);
			lit_Service.DataSource  = dsvCampus;            //绑定到数据表
			lit_Service.DataBind();                                               //绑定模板
            // DataBind has already built the list items by this point, so the view is no longer
            // needed.
            dsvCampus.Dispose();
		}

		//===================
		//格式化Item列表
		//===================
		protected void Service_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{ 
			// Only data rows are formatted; header, footer and separator items carry no DataItem.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType ==ListItemType.AlternatingItem)
			{
				
				Label    lbl_UserSetting = (Label)e.Item.FindControl("lbl_UserSetting");
				
				// Reads the thirteenth column (index 12) by position, so a change in the column
				// order of Campus_Account_Read's result changes what is shown here.
				string   varUserSetting  = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
				// An empty value leaves the label as it was.
				if(varUserSetting.Length>0)
				{
					string[]  strArr;
					char[] charSplit={','};
					strArr=varUserSetting.Split(charSplit);
					for(int intCounter=0;intCounter<strArr.Length;intCounter++)
					{	
						// Each trimmed code is numbered from 1 and mapped through
						// Campus_SettingName. For "3, 7" the label gets "1." plus the name for
						// "3", then " 2." plus the name for "7", and ends with a trailing space.
						lbl_UserSetting.Text = lbl_UserSetting.Text + System.Convert.ToString(intCounter + 1) + "."+dsoPub.Campus_SettingName(strArr[intCounter].Trim())+" ";
					}
				}
			}
		}
	}
}
