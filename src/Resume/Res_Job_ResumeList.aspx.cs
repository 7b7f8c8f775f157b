/*
 * Shows the signed-in person's list of records from Person_ViewList_List, 20 per page, and lets
 * them delete the ones they tick. The page number comes from the PageNo query value and is built
 * into First, Prev, Next and Last links, so every page change is a fresh GET request. The person's
 * identity comes from the Perid and perUsername session values. Those values are checked again in
 * each handler before use. Deletion is a postback that walks the bound items and then redirects to
 * the bare path, which rebuilds the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;

using DranoVio.Components;

namespace DranoVio.Resume
{
	/// <summary>
	/// Res_Job_ResumeList 的摘要说明。
	/// </summary>
	public class Res_Job_ResumeList : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_ViewList;
		public String pub_WebName;
		Publics bll_pub = new Publics();
		ResumeDB res_db = new ResumeDB();
		
		/// <summary>
		/// Login check, site-state check and binding run only on the first GET. On the delete
		/// postback the list is not rebound, so btn_Delete_Click sees the items and DataKeys
		/// rendered on the previous request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if (!this.Page.IsPostBack)
			{
				mf_CheckPerlogin();
				mf_Systemtitle();
				mf_List();

				// Returning false from the confirm cancels the button's postback, so nothing is
				// deleted unless the user accepts.
				btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？');");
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region 根据参数返回数据表结果，重写为自定义的函数

		/// <summary>
		/// Response.Redirect with a single argument ends the current response, so the caller's
		/// later steps never run for a visitor missing either session value.
		/// </summary>
		private void mf_CheckPerlogin()
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+ Request.CurrentExecutionFilePath.ToString());
		}
		
		/// <summary>
		/// Reads the site parameter row for column id 0. When WebState reads "False", the
		/// closed-site message is written and Response.End stops the page. Otherwise the site name
		/// is kept in pub_WebName for the markup.
		/// </summary>
		private void mf_Systemtitle ()
		{
			//获取系统参数
			Int32 pub_ColumnID = 0;
			Systems bll_system = new Systems();
			System.Data.SqlClient.SqlDataReader dr_list=bll_system.System_Parameter_Title (pub_ColumnID.ToString());
			if (dr_list != null)
			{
				if (dr_list["WebState"].ToString() == "False")  //全局站点状态
				{
					Response.Write (dr_list["CloseInfo"].ToString());
					dr_list.Close();
					Response.End();
				}

				pub_WebName = dr_list["WebName"].ToString();//站点名称
				dr_list.Close();
			}
		}
		#endregion


		#region 重写DataList事件
		private void mf_List()
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
					Response.Redirect("../Person/Login.aspx?PrevUrl="+ Request.CurrentExecutionFilePath.ToString());
			
			String pub_Perid =Session["Perid"].ToString();
			String pub_Username =Session["perUsername"].ToString();
			
			DataView dv_list =res_db.Person_ViewList_List (pub_Perid,pub_Username);
			PagedDataSource pds_list = new PagedDataSource();
			pds_list.DataSource = dv_list; 
			
			pds_list.AllowPaging=true; 
			// With 20 rows per page, 45 records give a PageCount of 3.
			pds_list.PageSize=20; 

			int CurPage;
			// A missing, empty or non-numeric PageNo falls back to page 1. A numeric value is used
			// as given, so PageNo=3 gives CurrentPageIndex 2; a number past the last page gives the last.
			if(Request.Params["PageNo"]!=null)
				if(Request.Params["PageNo"].ToString() !="" && bll_pub.IsNumeric(Request.Params["PageNo"].ToString()))
					CurPage=Convert.ToInt32(Request.Params["PageNo"].ToString());
				else		
					CurPage=1;
			else		
				CurPage=1;
			// Clamps an oversized page number: PageNo=9 with 3 pages shows page 3. The PageCount >
			// 0 test keeps an empty list from clamping CurPage down to 0.
			if (CurPage > pds_list.PageCount && pds_list.PageCount > 0) CurPage = pds_list.PageCount;
			pds_list.CurrentPageIndex=CurPage-1; 

			lbl_Page.Text="记录 "+dv_list.Count.ToString()+" 条，共 "+pds_list.PageCount+" 页"; 
			lbl_CutPage.Text="<<b>"+CurPage.ToString()+"</b>>"; 

			// Links get a URL only when there is somewhere to go, so on page 1 First and Prev keep
			// none and on the last page Next and Last keep none. With PageNo=2 of 3, Prev points
			// to ?PageNo=1 and both Next and Last to ?PageNo=3.
			if(!pds_list.IsFirstPage) 
			{ 
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=1"; 
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage-1); 
			} 
			if(!pds_list.IsLastPage) 
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage+1); 
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" +pds_list.PageCount.ToString(); 
			} 
			lit_ViewList.DataSource=pds_list; 
			lit_ViewList.DataBind ();
			// The view is disposed only after DataBind has read its rows into the list.
			dv_list.Dispose();
		}

		/// <summary>
		/// Header and footer items are skipped because only data items hold lbl_DownSign. A row
		/// whose column at index 7 is "1" gets a check mark; any other value leaves the label as
		/// the template set it.
		/// </summary>
		protected void ViewList_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_IsDown=(Label)e.Item.FindControl ("lbl_DownSign");
				String pub_isDown=((DataRowView)e.Item.DataItem).Row.ItemArray [7].ToString ();
				if (pub_isDown=="1") lbl_IsDown.Text="√";
			}
		}

		#endregion
		#region 删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//如果未登录则转向到登陆页
			if (Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			String pub_Perid =Session["Perid"].ToString();
			String pub_Username =Session["perUsername"].ToString();
			// DataKeys and Items share an index, so key i belongs to the checkbox in item i.
			// Convert.ToInt32 throws if a key is not numeric.
			for (int i=0; i < lit_ViewList.Items.Count; i++)
			{
				int pub_id =Convert.ToInt32 (lit_ViewList.DataKeys[i]);
				CheckBox chk_mid=(CheckBox)lit_ViewList.Items[i].FindControl ("chk_Mid");
				if (chk_mid.Checked) 
					res_db.Person_ViewList_Delete(pub_Perid,pub_Username,pub_id.ToString());
			}
			// Redirecting to the bare path drops PageNo, so after a delete the user lands on page
			// 1 of a freshly bound list.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
	}
}
