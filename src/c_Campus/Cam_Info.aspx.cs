/*
 * Lists the logged-in campus account's information records twenty per page and deletes the ones
 * ticked. On the first request the page checks the session, loads the site settings, binds the
 * current page, and attaches a confirm prompt to the delete button. ReadList reads the page number
 * from the request, clamps it to the pages available, and builds first, previous, next and last
 * links from it. Info_ItemDataBound marks each record valid or not. btn_Delete_Click walks the
 * bound items, deletes each checked one by its data key, and reloads the list.
 */
namespace DranoVio.c_Campus
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using DranoVio.Components;
	
	/// <summary>
	///		Summary description for Cam_Info.
	/// </summary>
	public class Cam_Info : Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected Label lbl_CutPage;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected Button btn_Delete;
		protected DataList lit_Info;
		
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;
		
		Publics bll_Public = new Publics();
		CampusDB bll_Info = new CampusDB();
		Database data_conn = new Database();
		Systems bllParameter = new Systems();

		#region 页面加载及初始化
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    this.Load += new System.EventHandler(this.Page_Load);
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack) 
				{
					PresentPage_Verify();
					WebSite_Parameter();
					ReadList();
					this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？')");	
				}
			}
		}
		//验证页面
		private void PresentPage_Verify()
		{		
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		//参数
		private void WebSite_Parameter()
		{		
			DranoVio.Components.Systems bllParameter = new DranoVio.Components.Systems();
			SqlDataReader dr = bllParameter.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End() ;
				}
				pub_WebName = dr["WebName"].ToString();
				pub_WebDomain = dr["WebDomain"].ToString();				
				dr.Close();
			}
		}
		#endregion

		#region 显示资料列表
		//显示资料列表
		private void ReadList()
		{
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());	
			string Camid = Session["Camid"].ToString();
			string Username = Session["camUsername"].ToString();
			DataView dv = bll_Info.Campus_Information_List(Camid,Username);
			PagedDataSource objPds =  new PagedDataSource();
			objPds.DataSource = dv;
			objPds.AllowPaging = true;
            objPds.PageSize = 20;			
			//参数
			int CurrPageIndex;
			// Request.Params searches the query string, form, cookies and server variables. A
			// missing, empty or non-numeric PageNo means page 1.
			if (Request.Params["PageNo"] != null) 
			{	
				if (Request.Params["PageNo"].ToString()!="" && bll_Public.IsNumeric(Request.Params["PageNo"].ToString()))
					CurrPageIndex = System.Convert.ToInt32(Request.Params["PageNo"].ToString());													
				else
					CurrPageIndex = 1;
			}
			else 
			{
				CurrPageIndex = 1;
			}
			// The upper bound is applied first, then the lower. With 45 rows PageCount is 3, so
			// PageNo=7 becomes 3 and CurrentPageIndex becomes 2. If PageCount is 0, the first step
			// gives 0 and the second raises it back to 1.
			if (CurrPageIndex > objPds.PageCount)
				CurrPageIndex = objPds.PageCount;
			if (CurrPageIndex < 1)
				CurrPageIndex = 1;
			// PageNo in the links is one-based, while PagedDataSource counts pages from zero.
			objPds.CurrentPageIndex = CurrPageIndex-1;
			lbl_Page.Text = "信息：" + dv.Count  + " 条，共 " + objPds.PageCount + " 页";
			lbl_CutPage.Text = "<<b>" + CurrPageIndex + "</b>>";
			//设置翻页
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(CurrPageIndex-1);
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(CurrPageIndex+1);
				hyl_Last.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount;
			}		
			lit_Info.DataSource = objPds;
			lit_Info.DataBind();
			dv.Dispose();
		}
		//显示
		protected void Info_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Flag = (Label) e.Item.FindControl("lbl_Flag");
				//是否有效
				string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				if (Flag=="1") lbl_Flag.Text = "√"; else {lbl_Flag.Text = "×";lbl_Flag.ForeColor = System.Drawing.Color.Red;}
			}
		}
		#endregion

		#region 按钮操作
		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
            if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string Camid = Session["Camid"].ToString();
			for (int i=0;i<lit_Info.Items.Count;i++)
			{
				// DataKeys holds one key per bound item in item order, so index i pairs each
				// checkbox with its record id. The key must convert to an int.
				int Mid = System.Convert.ToInt32(lit_Info.DataKeys[i]);
				//获取控件
				CheckBox c_chk_Mid = (CheckBox) lit_Info.Items[i].FindControl("chk_Mid");
				// Each delete call passes the session Camid along with the record id.
				if (c_chk_Mid.Checked)
					bll_Info.Campus_Information_Delete(Camid,Mid.ToString());
			}
			// Redirecting to the bare path drops any PageNo, so the list reloads at page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

	}
}
