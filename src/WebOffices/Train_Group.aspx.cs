/*
 * Lists every row of bst_Train_Service, ordered by Levelid, in a grid of 15 rows per page, and
 * deletes the ticked groups. Paging follows the PageNo query string, which is echoed into
 * txt_PageNo for row numbering and the return redirect. Levels 0 and 1 are protected twice: their
 * checkboxes are disabled when bound, and the delete loop skips them. The delete loop also skips
 * any level still used as UserLevel in bst_Train_Account.
 */
using System;
using System.Drawing;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Group 的摘要说明。
	/// </summary>
	public class Train_Group : System.Web.UI.Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected DataGrid grd_ServiceList;
		protected Button btn_Delete;
		protected Button btn_SendMail;
		protected Button btn_Auditing;
		protected Button btn_Password;

		Publics DTPub      =new Publics();
		Offices DTOff      =new Offices();
		Systems DTSys      =new Systems();
		Database DTBase    =new Database();
		CompanyDB DTCom    =new CompanyDB();


		/// <summary>
		/// On postbacks no check runs here. btn_Delete_Click calls Security_User itself, and
		/// btn_GoPage_Click only redirects to a GET request, which is checked on arrival.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			if(Page.IsPostBack==false)
			{
				//验证用户身份
				Security_User();
				//显示级别列表
				Service_List_View();

				//取消组提示
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的机构组？(不能删除待审核会员、试用会员组以及已有机构会员的组)');");
			}
		}

//验证用户身份============================================================================
		private void Security_User()
		{
			// Requires all three session values, valid credentials and "0507" in the module
			// string.
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string Su_Name1    =Session["SuperName"].ToString();
				string Su_Code2    =Session["SuperCode"].ToString();
				string Su_Module1  =Session["SuperSet"].ToString();
				//验证超级管理员
				if(DTOff.Security_Manage_Valid(Su_Name1,Su_Code2)==true)
				{
					//验证模块权限
					if(Su_Module1.IndexOf("0507")<0) Response.Redirect("Error.aspx?Param=9001");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

//显示级别列表============================================================================
		public void Service_List_View()
		{
			// The select list fixes the column order. ServiceList_ItemDataBound reads Levelid,
			// Terms and TermUnit by positions 0, 3 and 4.
			string sql        ="Select Levelid,ServiceName,Setting,Terms,TermUnit,Currencys,LessonNum From [bst_Train_Service] Order By Levelid Asc";
			DataView dv_list  =DTBase.ReaderDataView(sql);
			PagedDataSource PDS =new PagedDataSource();
			PDS.DataSource      =dv_list;
			PDS.AllowPaging     =true;
			PDS.PageSize        =15;
			int Page_NO=1;
			if(Request.Params["PageNo"]!=null)
			{
				string PageClass=DTPub.ReplaceString(Request.Params["PageNo"].ToString());
				if(DTPub.IsNumeric(PageClass)==true)
				{
					// Out-of-range or non-numeric PageNo values fall back to page 1. For example,
					// with 20 groups PageCount is 2, so PageNo=4 shows page 1.
					if(Convert.ToInt32(PageClass)>=1 &&  Convert.ToInt32(PageClass)<=PDS.PageCount) Page_NO=Convert.ToInt32(PageClass);
				}
			}
			PDS.CurrentPageIndex =Page_NO-1;
			lbl_Page.Text        ="共<font color=#ff0000>"+dv_list.Count.ToString()+"</font>条 分<font color=#ff0000>"+PDS.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+Page_NO.ToString()+"</font>页";
			// This is written before DataBind so that the row handler below numbers rows for this
			// page.
			txt_PageNo.Text      =Page_NO.ToString();
			
			if(PDS.IsFirstPage==false)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(Page_NO-1);
			}
			else
			{
				hyl_First.ForeColor =Color.Gray;
				hyl_Prev.ForeColor  =Color.Gray;
			}
			
			if(PDS.IsLastPage==false)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(Page_NO+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor  =Color.Gray;
				hyl_Last.ForeColor  =Color.Gray;
			}

			grd_ServiceList.DataSource =PDS;
			grd_ServiceList.DataBind();
			dv_list.Dispose();
		}

//数据列表================================================================================
		protected void ServiceList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >=0)
			{
				//定义子集对象
				Label lbl_Terms       =(Label)e.Item.FindControl("lbl_Terms");
				// This box is disabled for Levelid 0 and 1 below, so those rows cannot be ticked.
				CheckBox chk_Levelid  =(CheckBox)e.Item.FindControl("chk_Levelid");

				string Levelid        =((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Terms          =((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				// lbl_Terms shows the Terms count followed by the text that Public_ServiceTerm
				// returns for TermUnit.
				string TermUnit       =((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				//定义分页参数
				int Page_NO=1;
				// The row number is (page-1)*15 + ItemIndex + 1. For example, the first row of
				// page 3 is 31.
				if(DTPub.IsNumeric(txt_PageNo.Text.ToString())==true) Page_NO=Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text=Convert.ToString((Page_NO-1)*15+e.Item.ItemIndex+1);
				//获取期限
				lbl_Terms.Text=Terms+DTPub.Public_ServiceTerm(TermUnit);
				//默认组不可删除
				if(Levelid=="0" || Levelid=="1") chk_Levelid.Enabled=false;
			}
		}

//事件:转向某一页===========================================================================
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The value is only passed on. Service_List_View validates it when the redirected
			// request loads.
			string PageClass=DTPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageClass.ToString());
		}

//事件:删除组(不能删除默认组及已有会员的组)======================================
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//验证用户身份
			Security_User();
			// A group is deleted only if its box is ticked, its level is neither 0 nor 1, and
			// ReaderFlag returns false for accounts with that UserLevel. For example, a ticked
			// level 3 that still has one account is kept.
			for(int i=0;i<grd_ServiceList.Items.Count;i++)
			{
				int Levelid       =Convert.ToInt32(grd_ServiceList.DataKeys[i].ToString());
				CheckBox chk_Levelid =(CheckBox)grd_ServiceList.Items[i].FindControl("chk_Levelid");
				if(chk_Levelid.Checked==true && Levelid!=0 && Levelid!=1 && DTBase.ReaderFlag("Select Traid From [bst_Train_Account] Where UserLevel="+Levelid.ToString())==false)
					DTBase.UpdateData("Delete [bst_Train_Service] Where Levelid="+Levelid.ToString());
			}
			// Reloads the same page, so the list is rebound without the deleted groups.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
