/*
 * Lists the logged-in person's saved searchers and lets them delete one or cancel its job
 * subscription. A first GET checks the session, loads site settings and binds the list.
 * Searcher_ItemDataBound numbers each row and shows its subscription state. Searcher_ItemCommand
 * applies Delete or Quit to the row's key and rebinds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlTypes;
using System.Web.Mail;
using System.Xml.Xsl;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Entity;

namespace DranoVio.Person
{
	public class Per_JobAgent : System.Web.UI.Page
	{
		private Database data = new Database();
		private PersonDB pData = new PersonDB();
		
		public string pub_WebName;		

		protected DataList lit_Searcher;
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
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
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!Page.IsPostBack)
			{
				Check_Right();
				Init_ParameterTitle();
				Searcher_DataBind();				
			}
		}
		
		#region 初始化系统参数设置 传入变量
		private void Init_ParameterTitle() { 
			int iParaid=0; //系统参数			
			Systems syt=new Systems();
			
			SqlDataReader dr=syt.System_Parameter_Title(iParaid.ToString());
			if (dr!=null) {
				if (dr["WebState"].ToString()=="False") {
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName=dr["WebName"].ToString(); 			
				dr.Close();
			}
		}
		#endregion

		#region 验证用户权限
		private void Check_Right() { 
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}
		}
		#endregion

		#region 人才搜索器
		/// <summary>
		/// Also called after every command so that the list shows the change; the DataView is
		/// disposed once bound.
		/// </summary>
		private void Searcher_DataBind() { 
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}	
			
			//传递变量
			string strPerid = Session["Perid"].ToString();			
			string strUsername = Session["perUsername"].ToString();
			
			DataView dv = pData.Person_Searcher_List(strPerid,strUsername);
			lit_Searcher.DataSource = dv;
			lit_Searcher.DataBind();
			
			dv.Dispose();			
		}

		/// <summary>
		/// Only data rows are handled; Orderid shows ItemIndex plus one, so the first row reads 1.
		/// Column 0 is used as Mid and column 4 as AgentFlag. A flag of "1" shows the row as
		/// subscribed with a grey, unlinked label. Any other value links to
		/// Per_JobAgent_Bespeak.aspx with that Mid and disables Quit.
		/// </summary>
		protected void Searcher_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e) {
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item) {
				System.Web.UI.WebControls.Label lbl_Orderid = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Orderid");	    
    			System.Web.UI.WebControls.Label lbl_Agent = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Agent");			
				System.Web.UI.WebControls.Label lbl_Bespeak = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_Bespeak");				
								
				LinkButton btn_Delete = (LinkButton)e.Item.FindControl("btn_Delete");	
				LinkButton btn_Quit = (LinkButton)e.Item.FindControl("btn_Quit");
				// Returning false from the browser confirm cancels the delete postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？')");  	
    			
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);				
				
				string strMid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string strAgentFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

				if (strAgentFlag=="1") {
					lbl_Agent.Text="已订阅";
					lbl_Bespeak.Text="订阅";
					lbl_Bespeak.ForeColor=System.Drawing.Color.Gray;					
				} else {					
					lbl_Agent.Text="未订阅";
					lbl_Agent.ForeColor=System.Drawing.Color.Gray;
					lbl_Bespeak.Text="<a href=Per_JobAgent_Bespeak.aspx?Mid=" + strMid + " class=uline>订阅</a>";					
					
					btn_Quit.Enabled=false;					
				}
			}			
		}

		protected void Searcher_ItemCommand(object sender,System.Web.UI.WebControls.DataListCommandEventArgs e) {			
			//判断Session
			if ((Session["Perid"]==null) || (Session["perUsername"]==null)) {
				Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			}	
			
			//传递变量
			string strTSQL;
			string strPerid = Session["Perid"].ToString();			
			string strUsername = Session["perUsername"].ToString();
			// The searcher id comes from DataKeys at the clicked item's index, not from a command
			// argument.
			string strMid = Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);	
			
			//自定义命令变量常量
			string Delete = "Delete";
			string Quit = "Quit";
			
			switch (e.CommandName.ToString()) {		
				case var CommandName when CommandName == Delete:
					//删除人才搜索器
					strTSQL="Delete [bst_Person_Searcher] Where Perid=" + strPerid + " And Username='" + strUsername + "' And Mid=" + strMid;					
					data.UpdateData(strTSQL);
					
					// SearcherNum on the account row is lowered by one in a separate statement
					// after the delete.
					strTSQL="Update [bst_Person_Account] Set SearcherNum=SearcherNum-1 Where Perid=" + strPerid + " And Username='" + strUsername + "'";					
					data.UpdateData(strTSQL);
					
					break;

				case var CommandName when CommandName == Quit:
					//取消订阅
					strTSQL="Update [bst_Person_Searcher] Set AgentFlag=0 Where Perid=" + strPerid + " And Username='" + strUsername + "' And Mid=" + strMid;					
					data.UpdateData(strTSQL);
										
					break;				
							
			}
			
			// Any other command name matches neither case but still rebinds.
			Searcher_DataBind();			
		}
		#endregion

	}
}
