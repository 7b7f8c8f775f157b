/*
 * Admin list page for headhunting orders. It reads every row of bst_Headhunt_Order newest first,
 * pages the rows 15 at a time through a PagedDataSource, and binds the current page to grd_Order.
 * The page number travels in the PageNo query value. The navigation links, the go-to box and the
 * delete and state buttons all redirect with PageNo, so the list reloads on that page.
 * Order_ItemDataBound numbers rows across pages and shows State as a mark. Security_Load runs on
 * every request and requires permission code 0803.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Headhunt_Order : System.Web.UI.Page
	{

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_Order;

		//这里定义变量
		private Publics    Pub        = new Publics();
		private Offices    Off        = new Offices();
		private Database   Dba        = new Database();
		private HeadhuntDB Headhunter = new HeadhuntDB();

		//装入事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断权限
			Security_Load();
			// The grid is bound only on the first request. Every button handler ends in a
			// redirect, which reloads the list.
			if(!Page.IsPostBack)
			{
				Order_Load();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		//装入系统安全认证
		private void Security_Load()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string _superName=Session["SuperName"].ToString();
				string _superCode=Session["SuperCode"].ToString();
				string _superSet =Session["SuperSet"].ToString();

				if(Off.Security_Manage_Valid(_superName, _superCode)==true)
				{
					if(_superSet.IndexOf("0803")<0)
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

		//更新列表
		private void Order_Load()
		{
			string _strSql="Select Heaid,CompanyName,JobName,WorkPlace,Mans,Linkman,Phone,State,UpdateDate From [bst_Headhunt_Order] Order By UpdateDate Desc";
			DataView _dv=Dba.ReaderDataView(_strSql);
			PagedDataSource _pds = new PagedDataSource();

			//指定绑定的数据源是 DataView
			_pds.DataSource=_dv;

			//让DataGrid控件的内容可以分页
			_pds.AllowPaging=true;

			//指定每页显示的记录数
			_pds.PageSize=15;

			//获取当前数据应该是第几页
			int _pageno=1;
			string _no;
			if(Request.Params["PageNo"]!=null)
			{
				_no=Pub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is used only if it is numeric and within 1..PageCount; otherwise page 1
				// is shown. For example, PageNo=9 with 4 pages shows page 1.
				if((Pub.IsNumeric(_no)==true) && (Convert.ToInt32(_no)>=1) && (Convert.ToInt32(_no)<= _pds.PageCount))
					_pageno=Convert.ToInt32(_no);
			}
			// CurrentPageIndex is zero-based, so page 1 is index 0.
			_pds.CurrentPageIndex=_pageno-1;

			//获取页面数值
			lbl_Page.Text="共<font color=#ff0000>"+_dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+_pds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+_pageno+"</font>页";
			// txt_PageNo keeps the shown page for Order_ItemDataBound and for the redirects after
			// delete and state changes.
			txt_PageNo.Text=_pageno.ToString();

			//设置数据表格的访问URL地址
			if(!_pds.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_pageno-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor =System.Drawing.Color.Gray;
			}
			if(!_pds.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_pageno+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+_pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}

			//绑定DataGrid控件
			grd_Order.DataSource=_pds;
			grd_Order.DataBind();
			_dv.Dispose();
		}

		/// <summary>
		/// ItemIndex is negative for header and footer rows, so only data rows are changed. Cell 0
		/// gets a running number: page 3 with item index 4 gives (3-1)*15+4+1 = 35. The 15 must
		/// match PageSize in Order_Load.
		/// </summary>
		protected void Order_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex>=0)
			{
				int _pageno=1;
				if(Pub.IsNumeric(txt_PageNo.Text.ToString())==true) _pageno=Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text=Convert.ToString((_pageno-1)*15+e.Item.ItemIndex+1);

				// Cell 5 shows a red × when its text is "0" and √ for any other value.
				if(e.Item.Cells[5].Text=="0")
				{
					e.Item.Cells[5].Text="×";
					e.Item.Cells[5].ForeColor=System.Drawing.Color.Red;
				}
				else
					e.Item.Cells[5].Text="√";
			}
		}

		//页码跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string _PageNo=Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+_PageNo.ToString());
		}	
	
		//删除选中的订单
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int _i=0; _i<grd_Order.Items.Count; _i++)
			{
				// DataKeys and Items share the same index order, so _i pairs each row's key with
				// that row's checkbox.
				int _Heaid=Convert.ToInt32(grd_Order.DataKeys[_i].ToString());
				CheckBox _chk_Heaid=(CheckBox)grd_Order.Items[_i].FindControl("chk_Heaid");
				if(_chk_Heaid.Checked)
					Dba.UpdateData("Delete [bst_Headhunt_Order] Where Heaid="+_Heaid.ToString());
			}
			// Returns to the same page number, which may now be past the last page if rows were
			// removed. In that case Order_Load falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//设置选中的职位状态为已收到
		protected void btn_State_Click(object sender, System.EventArgs e)
		{
			// Sets State=1 on each checked row, which Order_ItemDataBound then shows as √.
			for(int _i=0; _i<grd_Order.Items.Count; _i++)
			{
				int _Heaid=Convert.ToInt32(grd_Order.DataKeys[_i].ToString());
				CheckBox _chk_Heaid=(CheckBox)grd_Order.Items[_i].FindControl("chk_Heaid");
				if(_chk_Heaid.Checked)
					Dba.UpdateData("Update [bst_Headhunt_Order] Set State=1 Where Heaid="+_Heaid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
