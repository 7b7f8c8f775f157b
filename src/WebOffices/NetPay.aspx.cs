/*
 * Shows service payment records in a grid, 15 rows per page, taken from
 * myOff.Offices_Company_ServicePay("0"), with the page chosen by the PageNo query parameter. Every
 * request first runs Manage_Session, which sends callers without valid session credentials to the
 * login or error page. Row binding numbers rows across pages from txt_PageNo and turns columns 5
 * and 6 into check or cross marks. The buttons act on the checked rows by their Pid from DataKeys,
 * then redirect to the same page number so the list is rebound on a fresh GET.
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
	public class Company_NetPay : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Succeed;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_PayList;
		Publics myPub = new Publics();
		Offices myOff = new Offices();

		Systems mySys = new Systems();
		Database myData = new Database();
		CompanyDB myCompany = new CompanyDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs on postbacks too and before any binding, so a failed check redirects before
			// button handlers run.
			Manage_Session();
			if(!Page.IsPostBack)
			{
				// Binding happens only on the first load; on postback the grid is rebuilt from
				// view state, which keeps DataKeys and the row checkboxes available to the button
				// handlers.
				PayList_Bind();
				// The client-side confirm returns false on cancel, which stops the postback for
				// the delete button.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		private void Manage_Session()
		{
			// All three session values must be present; if any one is missing, the session is
			// abandoned.
			if(Session["SuperName"]!=null&&Session["SuperCode"]!=null&&Session["SuperSet"]!=null)
			{
				string strSuperName=Session["SuperName"].ToString();
				string strSuperCode=Session["SuperCode"].ToString();
				string strSuperSet=Session["SuperSet"].ToString();

				if(myOff.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					// The permission string must contain the substring "0210" somewhere, otherwise
					// the error page is shown.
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

		private void PayList_Bind()
		{
			string strField="0";

			DataView myDataView=myOff.Offices_Company_ServicePay(strField);
			PagedDataSource myPage=new PagedDataSource();

			myPage.DataSource=myDataView;
			myPage.AllowPaging=true;
			myPage.PageSize=15;

			// i is the 1-based page number and falls back to 1 when PageNo is missing, non-numeric
			// or outside 1..PageCount. For example, 40 rows give PageCount 3, so PageNo=5 shows
			// page 1.
			int i=1;
			string strParam;
			if(Request.Params["PageNo"]!=null)
			{
				strParam=myPub.ReplaceString(Request.Params["PageNo"].ToString());
				if(myPub.IsNumeric(strParam) && Convert.ToInt32(strParam)>=1 && Convert.ToInt32(strParam)<=myPage.PageCount)
					i=Convert.ToInt32(strParam);
			}
			// PagedDataSource uses a 0-based index, so page 2 becomes index 1.
			myPage.CurrentPageIndex=i-1;
			lbl_Page.Text="共<font color=#ff0000>"+myDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+myPage.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+i.ToString()+"</font>页";
			// The current page is stored here before DataBind, because PayList_ItemDataBound and
			// the button handlers read it back from this box.
			txt_PageNo.Text=i.ToString();

			// On the first page the links get no NavigateUrl and are only greyed out.
			if(!myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(i-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}

			if(!myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(i+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+myPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			grd_PayList.DataSource=myPage;
			grd_PayList.DataBind();

			// The view is disposed only after DataBind has read the rows.
			myDataView.Dispose();
		}

		protected void PayList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are changed.
			if(e.Item.ItemIndex>=0)
			{
				// Fields are read by position, so the query behind Offices_Company_ServicePay must
				// keep PayState and UpState at indexes 5 and 6.
				string strPayState=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strUpState=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				int i=1;
				if(myPub.IsNumeric(txt_PageNo.Text.ToString()))
					i=Convert.ToInt32(txt_PageNo.Text.ToString());

				// Row number across pages: page 2, item index 3 gives (2-1)*15+3+1 = 19.
				e.Item.Cells[0].Text=Convert.ToString((i-1)*15+e.Item.ItemIndex+1);
				if(strPayState=="1")
					e.Item.Cells[5].Text="√";
				else
				{
					e.Item.Cells[5].Text="×";
					e.Item.Cells[5].ForeColor=Color.Red;
				}

				if(strUpState=="1")
					e.Item.Cells[6].Text="√";
				else
				{
					e.Item.Cells[6].Text="×";
					e.Item.Cells[6].ForeColor=Color.Red;
				}
			}
		}

		/// <summary>
		/// The typed text is passed on as is; PayList_Bind then checks it and falls back to page 1.
		/// </summary>
		protected void btn_GoPage_Click(Object sender, EventArgs e)
		{
			string strParam;

			strParam=myPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strParam.ToString());
		}

		protected void btn_Succeed_Click(Object sender, EventArgs e)
		{
			int intPid;
			CheckBox chkOrder;

			for(int i=0;i<grd_PayList.Items.Count;i++)
			{
				// DataKeys[i] belongs to Items[i], so each checkbox maps to the Pid of its own
				// row.
				intPid=Convert.ToInt32(grd_PayList.DataKeys[i].ToString());
				chkOrder=(CheckBox)grd_PayList.Items[i].FindControl("chk_Pid");

				if(chkOrder.Checked)
					myData.UpdateData("Update [bst_Company_ServicePay] Set PayState=1 Where Pid="+intPid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		protected void btn_Delete_Click(Object sender, EventArgs e)
		{
			int intPid;
			CheckBox chkOrder;

			for(int i=0;i<grd_PayList.Items.Count;i++)
			{
				intPid=Convert.ToInt32(grd_PayList.DataKeys[i].ToString());
				chkOrder=(CheckBox)grd_PayList.Items[i].FindControl("chk_Pid");

				if(chkOrder.Checked)
					myData.UpdateData("Delete [bst_Company_ServicePay] Where Pid="+intPid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
