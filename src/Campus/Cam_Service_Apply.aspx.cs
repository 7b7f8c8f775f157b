/*
 * Lets a signed-in campus account apply for one service level. On the first request the page lists
 * every service with Levelid above 1 in a DataGrid, one radio button per row, and the
 * ItemDataBound handler formats each row's settings and term. The apply postback finds the checked
 * row's key. It refuses the request when an application with UpFlag 0 already exists for that
 * account and level, and otherwise records it through Campus_ServiceApply_Add.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
	public class Cam_Service_Apply : System.Web.UI.Page
	{
		/// <summary>
		/// Set by Systems_Parameter on the first request only; on the apply postback it stays null.
		/// </summary>
		public string         pub_WebName;                                              //网站名称
		public string         pub_WebDomain;                                            //网站域名
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.DataGrid grd_ServiceList;
		Publics dsoPub         = new Publics();
		Database dsoDb         = new Database();
		CampusDB dsoCampus     = new CampusDB();
		
		//=================================================
		//升序排列法载入页面，检测用户是否登陆，初始化参数
		//=================================================
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				Check_User();                    //检测用户是否合法
				Systems_Parameter();             //初始化系统参数
				ServiceList();	                 //显示服务列表
			}
		}
		
		//检测用户是否合法
		private void Check_User()
		{  
			if(Session["Camid"]==null || Session["camUsername"]==null)                     //Session值为空跳转至用户登陆页面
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
                if (sdrSys["WebState"].ToString() == "False")
                {                                                                 //当系统关闭时始终关闭
                    // CloseInfo is copied before the reader is closed, then written, and
                    // Response.End stops the page.
                    string closeInfo = sdrSys["CloseInfo"].ToString(); sdrSys.Close();
                    Response.Write(closeInfo); Response.End();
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

		//==================
		//显示服务列表
		//==================
		private void ServiceList()
		{
			//获取数据集
			string sSql2   = "Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,StudentNum From [bst_Campus_Service] Where Levelid>1 Order By Levelid Asc";
			// The column order of this SELECT matters: the ItemDataBound handler reads Setting,
			// Terms and TermUnit by position as indexes 2, 3 and 4.
			DataView dsv   = dsoDb.ReaderDataView(sSql2);
			grd_ServiceList.DataSource  = dsv;          //绑定数据表
			grd_ServiceList.DataBind();                 //绑定模板
            dsv.Dispose();
		}
		
		//===================
		//格式化Item列表
		//===================
		protected void ServiceList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{ 
			// Header and footer items have ItemIndex -1 and no data, so only data rows are
			// formatted.
			if(e.Item.ItemIndex>=0)
			{
				RadioButton    rbn_Levelid      = (RadioButton)e.Item.FindControl("rbn_Levelid");
				Label          lbl_Setting      = (Label)e.Item.FindControl("lbl_Setting");
				Label          lbl_Terms        = (Label)e.Item.FindControl("lbl_Terms");
				
				string     varSetting   = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string     varTerms     = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string     varTermUnit  = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				
				////当前页面控制参数
				rbn_Levelid.Attributes.Add("onclick","RadioClick();");
				
				// Empty settings leave the label blank. Otherwise each comma-separated code is
				// trimmed and mapped through Campus_SettingName, so "2, 5" gives the names for "2"
				// and "5", each followed by a space.
				if(varSetting.Length>0)
				{
					string[]  strArr;
					char[] charSplit={','};
					strArr=varSetting.Split(charSplit);
					for(int intCounter=0;intCounter<strArr.Length;intCounter++)
					{	
						lbl_Setting.Text = lbl_Setting.Text + dsoPub.Campus_SettingName(strArr[intCounter].Trim())+" ";
					}
				}
				// The term text is the Terms number followed by whatever Public_ServiceTerm
				// returns for the row's TermUnit code.
				lbl_Terms.Text   = varTerms + dsoPub.Public_ServiceTerm(varTermUnit);
			}
		}
		
		//===============
		//申请按钮
		//===============
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			string     sSql;
			// Levelid is used only once Tag becomes 1, so this starting value never reaches the
			// SQL.
			string     Levelid	= "0";
			
			if(Session["Camid"]==null || Session["camUsername"]==null)            //Session值为空跳转至用户登陆页面
			Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			
			//读取Session值
			string     Id	     = Session["Camid"].ToString();                          //读取Session值
			string     varUser   = Session["camUsername"].ToString();		
			
			////判断哪个条目被选中
			int        i;
			int        Tag=0;
			// Every row is scanned. If more than one radio is checked, the last checked row's key
			// wins, and the key comes from DataKeys, not from the radio control.
			for(i=0;i<grd_ServiceList.Items.Count;i++)
			{
				RadioButton  rbn_Levelid = (RadioButton)grd_ServiceList.Items[i].FindControl("rbn_Levelid");
				if(rbn_Levelid.Checked)
				{
					Levelid  = System.Convert.ToString(grd_ServiceList.DataKeys[i]);   
					Tag      = 1;
				}
			}
			
			// With nothing selected, the alert sends the browser back one page and nothing is
			// saved.
			if(Tag==0)
				Response.Write("<script>alert('请选择您申请的服务项目！');history.back(-1);</script>");
			else
			{
				//判断是否已申请
				sSql = "Select Mid From [bst_Campus_ServiceApply] Where Camid="+Id+" And Levelid="+Levelid+" And UpFlag=0";
				// Id and Levelid go into the SQL unquoted, as numbers. A match on an application
				// with UpFlag 0 for this account and level blocks a second request.
				if(dsoDb.ReaderFlag(sSql)==true)
					Response.Write("<script>alert('您已申请该服务项目，客服人员会尽快联系您，请不要重复申请！');history.back(-1);</script>");
				else
				{
					dsoCampus.Campus_ServiceApply_Add(Id,varUser,Levelid);
					// After the alert the page reloads its own path, which clears the selection.
					Response.Write("<script>alert('申请成功，客服人员会尽快联系您！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
				}
			}
		}
	}
}
