/*
 * Shows the detail of one payment record in a DataList. The record is chosen by the Pid query
 * parameter and joined with its company account and service level. The session check and the
 * binding run only on the first request. Item binding turns the PayState and UpState flags into
 * coloured status labels.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using Discuz.Common;
using Discuz.Entity;
using Discuz.Forum;

namespace DranoVio.WebOffices
{
	public class Company_NetPay_Detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Detail;
		Publics myPub = new Publics();
		Offices myOff = new Offices();
		Database myData = new Database();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				// The check runs before Detail_Bind, so a redirect happens before any query.
				Manage_Session();
				Detail_Bind();
			}
		}

		private void Manage_Session()
		{
			if(Session["SuperName"]!=null&&Session["SuperCode"]!=null&&Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();

				if(myOff.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					if(strSuperSet.IndexOf("0210")<0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else
			{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		#region Web Form Designer generated code
		
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 － 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Detail_Bind()
		{
			// strParam stays "0" when Pid is missing or not numeric, so the SQL text still ends in
			// a number.
			string strSql,strParam="0";
			if(Request.Params["Pid"]!=null && myPub.IsNumeric(Request.Params["Pid"].ToString()))
				strParam=myPub.ReplaceString(Request.Params["Pid"].ToString());

			// The column order matters: PayState is index 5 and UpState index 6, which
			// Detail_ItemDataBound reads by position.
			strSql="Select p.Pid,p.Comid,p.Username,p.v_oid,p.v_amount,p.PayState,p.UpState,p.PayDate,p.Memo,a.CompanyName,s.ServiceName From [bst_Company_ServicePay] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Inner Join [bst_Company_Service] As s On p.Levelid=s.Levelid Where p.Pid="+strParam;
			
			DataView myDataView=myData.ReaderDataView(strSql);

			lit_Detail.DataSource=myDataView;
			lit_Detail.DataBind();
			myDataView.Dispose();
		}

		protected void Detail_ItemDataBound(Object sender, DataListItemEventArgs e)
		{
			// Only Item and AlternatingItem carry a DataItem; header, footer and separator items
			// are skipped.
			if(e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{
				Label lblPayState=(Label)e.Item.FindControl("lbl_PayState");
				Label lblUpState=(Label)e.Item.FindControl("lbl_UpState");

				string strPayState=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strUpState=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				// Any value other than "1" shows the failure text in red, including a null field,
				// which ToString turns into an empty string.
				if(strPayState=="1")
					lblPayState.Text="成功";
				else
				{
					lblPayState.Text="失败";
					lblPayState.ForeColor=Color.Red;
				}

				if(strUpState=="1")
					lblUpState.Text="已升级";
				else
				{
					lblUpState.Text="未升级";
					lblUpState.ForeColor=Color.Red;
				}
			}
		}
	}
}
