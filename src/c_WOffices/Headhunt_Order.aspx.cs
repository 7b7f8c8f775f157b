/*
 * Lists the current subsite's headhunting orders newest first, fifteen to a page, and lets the
 * admin delete orders or set their State to 1 in bulk. The page number travels in the PageNo query
 * value. Headhunt_Order_Grid validates it, binds that page and writes it into txt_PageNo.
 * Order_ItemDataBound then reads it to number rows, and the button handlers put it back into the
 * redirect URL. Each handler ends in a redirect to a PageNo address, so the grid is rebuilt from
 * the database on the next GET.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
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
        protected Button btn_SendMail;
        protected Button btn_Auditing;
        protected Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_Order;

		public string pub_Subid;
		Publics bllPub = new Publics();
		Offices offices=new Offices();
		Database DataBase=new Database();
		HeadhuntDB bllHeadhunt=new HeadhuntDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)			//如果Subid为空跳转
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			System_Subweb_Valid();
			if (!Page.IsPostBack)
			{
				Headhunt_Order_Grid();
				// The confirm box cancels the postback when the user declines.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");			//为控件增加客户端脚本
			}
		}
		/// <summary>
		/// 判断当前管理员帐户是否被启用
		/// </summary>
		private void System_Subweb_Valid()
		{
			if(Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");				//如果没有登录,转向登录页
			else
			{
				string _supername=Session["SuperName"].ToString();
				string _subid=Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(_supername,_subid))
					Response.Redirect("Login.aspx");			//如果当前管理员被锁定,转向登录页
				else
				{
					//当前管理员角色正常处理
				}
			}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region Headhunt_Order_Grid
		/// <summary>
		/// 读取猎头委托列表
		/// </summary>
		private void Headhunt_Order_Grid()
		{
			string strCDate,sql;
			string _subid=pub_Subid;
			// Lists only orders whose Subid equals the session's Subid.
			sql="Select Heaid,CompanyName,JobName,WorkPlace,Mans,Linkman,Phone,State,UpdateDate From [bst_Headhunt_Order] Where Subid="+_subid+" Order By UpdateDate Desc";
			DataView dvOrder=DataBase.ReaderDataView(sql);
			PagedDataSource pgdOrder=new PagedDataSource();
			pgdOrder.DataSource=dvOrder;
			pgdOrder.AllowPaging=true;
			// Page size 15 is repeated in Order_ItemDataBound's row numbering, so the two must
			// stay equal.
			pgdOrder.PageSize=15;

			//处理模块，当当前为第一页时禁用“首页”，“上一页”
			int _pageno=1;
			// A PageNo that is non-numeric or outside 1..PageCount falls back to page 1. For
			// example, with 40 orders PageCount is 3, so PageNo=5 shows page 1.
			if(Request.Params["PageNo"]!=null)
			{
				strCDate=bllPub.ReplaceString(Request.Params["PageNo"].ToString());
				if(bllPub.IsNumeric(strCDate) && Convert.ToInt32(strCDate)>=1 && Convert.ToInt32(strCDate)<=pgdOrder.PageCount)
					_pageno=Convert.ToInt32(strCDate);
			}

			pgdOrder.CurrentPageIndex=_pageno-1;
			lbl_Page.Text="共<font color=#ff0000>"+dvOrder.Count.ToString()+"</font>条 分<font color=#ff0000>"+pgdOrder.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+_pageno.ToString()+"</font>页";
			// Must be set before DataBind below, because Order_ItemDataBound reads this text to
			// compute row numbers.
			txt_PageNo.Text=_pageno.ToString();			//用于输入要显示的的页码
			// On the first page First and Prev get no link and are greyed out; Next and Last are
			// treated the same way on the last page.
			if(!pgdOrder.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_pageno-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if(!pgdOrder.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(_pageno+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pgdOrder.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			grd_Order.DataSource=pgdOrder;						//指定待绑定的数据容器
			grd_Order.DataBind();
			dvOrder.Dispose();
		}
		#endregion
		#region Order_ItemDataBound
		protected void Order_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// A negative ItemIndex marks header, footer or separator rows, which get no numbering.
			if(e.Item.ItemIndex < 0)
				return;
			else
			{
				int _pageno=1;
				if(bllPub.IsNumeric(txt_PageNo.Text.ToString()))
					_pageno=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row numbers continue across pages: on page 2 the first row gets (2-1)*15+0+1 =
				// 16.
				e.Item.Cells[0].Text=Convert.ToString((_pageno-1)*15+e.Item.ItemIndex+1);		//处理序号
				// Cell 5 holding "0" is shown as a red ×, and any other value as √.
				if(e.Item.Cells[5].Text=="0")
				{
					e.Item.Cells[5].Text="×";
					e.Item.Cells[5].ForeColor=System.Drawing.Color.Red;
				}
				else
					e.Item.Cells[5].Text="√";
			}
		}
		#endregion
		#region btn_GoPage_Click
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// The typed page is passed on unchecked here; Headhunt_Order_Grid does the range check
			// on the next request.
			string _pageno=bllPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+_pageno.ToString());
		}
		#endregion

		#region btn_Delete_Click
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// DataKeys and Items share indexes, so DataKeys[i] is the Heaid of the row whose
			// chk_Heaid checkbox is tested.
			for(int i=0;i<grd_Order.Items.Count;i++)
			{
				int _heaid=Convert.ToInt32(grd_Order.DataKeys[i].ToString());
				CheckBox chkbox=(CheckBox)grd_Order.Items[i].FindControl("chk_Heaid");
				if(chkbox.Checked)
					DataBase.UpdateData("Delete [bst_Headhunt_Order] Where Heaid="+_heaid.ToString());
			}
			// Returns to the same page number. If deleting empties that page, the range check in
			// Headhunt_Order_Grid shows page 1 instead.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
		#region btn_State_Click
		/// <summary>
		/// Sets State to 1 for each checked row, matching rows to Heaid the same way as
		/// btn_Delete_Click.
		/// </summary>
		protected void btn_State_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_Order.Items.Count;i++)
			{
				int _heaid=Convert.ToInt32(grd_Order.DataKeys[i].ToString());
				CheckBox chkbox=(CheckBox)grd_Order.Items[i].FindControl("chk_Heaid");
				if(chkbox.Checked)
					DataBase.UpdateData("Update [bst_Headhunt_Order] Set State=1 Where Heaid="+_heaid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
