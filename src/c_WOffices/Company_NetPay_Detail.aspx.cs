/*
 * Shows one company service payment, chosen by the Pid in the request, with its company and
 * service names, in a DataList, and turns the pay and upgrade flags into text. Page_Load requires
 * Subid in session and, on the first request, runs CkSubwebSession and then loads the detail. A
 * missing or non-numeric Pid becomes "0". Detail_ItemDataBound fills the two state labels of each
 * bound item.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Company_NetPay_Detail 的摘要说明。
	/// </summary>
	public class Company_NetPay_Detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Detail;
		public string pub_Subid;
		//use Public Function
		DranoVio.Components.Publics bsppub = new DranoVio.Components.Publics();
		DranoVio.Components.Offices bsofs = new DranoVio.Components.Offices();
		DranoVio.Components.Database  bspdb = new DranoVio.Components.Database();
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检测是否登陆
			if (Session["Subid"]==null) 
				Response.Redirect("Login.aspx");
			//取得登陆者SUBID
			pub_Subid=Session["Subid"].ToString();
			//##################权限认证##################
			if (!this.Page.IsPostBack)
			{
				// Here the login check runs only on the first request, together with loading the
				// detail.
				CkSubwebSession();
				Offices_CompanyPayDetail();
			}
		}
				
		#region 检测登陆账号
		private void CkSubwebSession()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				string pub_SuperName=Session["SuperName"].ToString();//登陆者姓名
				string pub_Subid=Session["Subid"].ToString();//登陆者CODE
				if(!bsofs.System_Subweb_Valid(pub_SuperName,pub_Subid))
					//检测当前登录超级管理员的有效性如果无效则跳转
					Response.Redirect("Login.aspx");	
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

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

		#region 支付明细
		private void Offices_CompanyPayDetail()
		{
			string pub_Pid="0";
			if (Request.Params["Pid"]!=null && bsppub.IsNumeric(Request.Params["Pid"].ToString()))
				pub_Pid=bsppub.ReplaceString(Request.Params["Pid"].ToString());
			// The inner joins drop a payment whose company or service-level row is missing, and
			// the list then renders no items.
			string strSql="Select p.Pid,p.Comid,p.Username,p.v_oid,p.v_amount,p.PayState,p.UpState,p.PayDate,p.Memo,"+
				"a.CompanyName,s.ServiceName From [bst_Company_ServicePay] As p "+
				"Inner Join [bst_Company_Account] As a On p.Comid=a.Comid "+
				"Inner Join [bst_Company_Service] As s On p.Levelid=s.Levelid "+
				"Where p.Pid="+pub_Pid;
			DataView myDV=bspdb.ReaderDataView(strSql);
			lit_Detail.DataSource=myDV;
			lit_Detail.DataBind();
			myDV.Dispose();
		}

		protected void Detail_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			// Only data items are processed; header, footer and separator items are skipped.
			if (e.Item.ItemType==ListItemType.Item||e.Item.ItemType==ListItemType.AlternatingItem)
			{ 
				Label lbl_PayState=(Label)e.Item.FindControl("lbl_PayState");
				Label lbl_UpState=(Label)e.Item.FindControl("lbl_UpState");
				// Indexes 5 and 6 are PayState and UpState in the column order of the select
				// above.
				string pub_PayState=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_UpState=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				// Any value other than "1", including NULL, shows as failed or not upgraded in
				// red.
				if (pub_PayState=="1")
					lbl_PayState.Text="成功";
				else
				{
					lbl_PayState.Text="失败";
					lbl_PayState.ForeColor=System.Drawing.Color.Red;
				}
				if (pub_UpState=="1")
					lbl_UpState.Text="已升级";
				else
				{
					lbl_UpState.Text="未升级";
					lbl_UpState.ForeColor=System.Drawing.Color.Red;
				}
			}
		}
		#endregion
	}
}
