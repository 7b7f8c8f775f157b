/*
 * Lists specialty categories 15 per page and deletes the checked ones unless an education record
 * uses them. Page_Load runs the permission check on every request; on the first load,
 * bst_PageIndex binds the requested page and builds the navigation links. Page jumps and completed
 * deletes redirect back here with a PageNo query value, so the list is rebuilt by a fresh request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class System_Specialty : System.Web.UI.Page
	{
		protected DataGrid          grd_Specialty;
		protected Label             lbl_Page;
		protected HyperLink         hyl_First;
		protected HyperLink         hyl_Prev;
		protected HyperLink         hyl_Next;
		protected HyperLink         hyl_Last;
		protected TextBox           txt_PageNo;
		protected Button            btn_GoPage;
		protected Button            btn_Delete;
		protected Publics           Public  = new Publics();
		protected Offices           Offices = new Offices();
		protected Database          data    = new Database();


		private void Page_Load(object sender, System.EventArgs e)
		{
			cfg_Manage_Juris();
			if (!Page.IsPostBack)
			{
				bst_PageIndex();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}


		#region 初始定义------------------------

		/// <summary>
		/// Same check as the other admin pages, except the permission string must contain "0105".
		/// </summary>
		private void cfg_Manage_Juris()
		{
			//检查登录
			if ((Session["SuperName"]!=null) && (Session["SuperCode"]!=null) && (Session["SuperSet"]!=null)){
				string SuperName    = Session["SuperName"].ToString();
				string SuperCode    = Session["SuperCode"].ToString();
				string SuperSet     = Session["SuperSet"].ToString();
				if (Offices.Security_Manage_Valid(SuperName,SuperCode)){
					if (SuperSet.IndexOf("0105")<0){
						Response.Redirect("Error.aspx?Param=9001");
					}
				}else{
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}else{
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		#endregion




		#region 数据处理

		//索引选择
		private void bst_PageIndex()
		{
			// Ordered by Orderid, so paging follows the order the administrators set.
			string Sql1 = "Select Mid,cnName,enName,Orderid From [bst_System_Specialty] Order By Orderid Asc";
			DataView MyData = data.ReaderDataView(Sql1);
			PagedDataSource pds1 = new PagedDataSource();
			pds1.DataSource                     = MyData;//数据源
			pds1.AllowPaging                    = true;  //是否分页
			pds1.PageSize                       = 15;    //每页显示数
			int pageIndex=1;
			string PageNo;
			if (Request.Params["PageNo"]!=null){
				PageNo=Public.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo must be numeric and within 1 to PageCount, otherwise page 1 is shown;
				// with 40 rows PageCount is 3, so PageNo=5 falls back to 1.
				if ((Public.IsNumeric(PageNo)) && (Convert.ToInt32(PageNo)>=1) && (Convert.ToInt32(PageNo)<=pds1.PageCount)){pageIndex=Convert.ToInt32(PageNo);}
			}
			// PagedDataSource counts pages from zero while PageNo counts from one.
			pds1.CurrentPageIndex=pageIndex-1;
			//数字页索引
			lbl_Page.Text="共<font color=#ff0000>"+MyData.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds1.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+pageIndex.ToString()+"</font>页";
			txt_PageNo.Text=pageIndex.ToString();
			// On the first page First and Prev get no URL and turn gray; the next line applies the
			// same rule to Next and Last on the last page.
			if (!pds1.IsFirstPage){hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageIndex-1);}else{hyl_First.ForeColor=System.Drawing.Color.Gray;hyl_Prev.ForeColor=System.Drawing.Color.Gray;}
			if (!pds1.IsLastPage){hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageIndex+1);hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds1.PageCount.ToString();}else{hyl_Next.ForeColor=System.Drawing.Color.Gray;hyl_Last.ForeColor=System.Drawing.Color.Gray;}
			grd_Specialty.DataSource=pds1;
			grd_Specialty.DataBind();
			MyData.Dispose();
		}


		/// <summary>
		/// Range checking is left to bst_PageIndex on the redirected request.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo=Public.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
		}

		#endregion




		#region 主操作

		/// <summary>
		/// Walks the grid rows in display order and reads each row's key from DataKeys at the same
		/// index.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			int MID,i;
			string Sql2;
			for (i=0;i<grd_Specialty.Items.Count;i++){
				MID       = Convert.ToInt32(grd_Specialty.DataKeys[i].ToString());
				CheckBox myCheck = (CheckBox)grd_Specialty.Items[i].FindControl("chk_Mid");
				if (myCheck.Checked){
					//删除选中的
					Sql2 = "Select Mid From [bst_Person_Educate]  Where SpecialtyType="+MID.ToString();
					// A category referenced in bst_Person_Educate ends the whole request with an
					// alert and a step back in history; categories deleted earlier in the loop
					// stay deleted.
					if (data.ReaderFlag(Sql2)){Response.Write("<script>alert('该类别已被会员使用，暂时不能删除！');history.back(-1);</script>");Response.End();}
					data.UpdateData("Delete [bst_System_Specialty] Where Mid="+MID.ToString());
				}//选中
			}//循环
			// Returns to the same page number; if deletes removed that page, bst_PageIndex shows
			// page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		#endregion


        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
	}
}
