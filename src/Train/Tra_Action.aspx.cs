/*
 * Lists the signed-in trainee's action records 20 per page and deletes the rows whose checkboxes
 * are ticked. Check_Train needs four session values, a traSetting that contains "15" and a traTerm
 * other than "0". Failing either test redirects to the login page or the error page. Action_Bind
 * picks the page from the PageNo query value, and Action_ItemDataBound fills each row's flag icon,
 * Mans text and read link. The delete postback walks the DataList items left from the earlier bind
 * and redirects back to page 1.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient; 
using DranoVio.Components;

namespace DranoVio.Train
{
	public class Tra_Action : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;

		protected System.Web.UI.WebControls.DataList lit_Action;

		private DranoVio.Components.Publics Pub_Class = new DranoVio.Components.Publics();
		private DranoVio.Components.TrainDB traClass = new DranoVio.Components.TrainDB();
		private DranoVio.Components.Database Da_Class = new DranoVio.Components.Database();


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (! Page.IsPostBack)
			{
				Check_Train();
				Check_State();
				Action_Bind();

                // Adds a browser confirm dialog; returning false cancels the delete postback.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？')");
			}
		}

		//检查是否登录学员中心
		private void Check_Train()
		{
			#region 判断是否是合法登录
			if (Session["Traid"] == null || Session["traUsername"] == null || Session["traSetting"] == null || Session["traTerm"] == null)
				Response.Redirect("../Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			
			string traSetting = Session["traSetting"].ToString();
			string traTerm = Session["traTerm"].ToString();

			// IndexOf is a substring test, so a setting string such as "3,15,20" passes. A traTerm
			// of exactly "0" is refused.
			if (traSetting.IndexOf("15") < 0 || traTerm == "0")
				Response.Redirect("../Public/Error.aspx?Param=6915&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			#endregion


		}

		//检查系统参数
		private void Check_State()
		{
			int Flag = 0;

			DranoVio.Components.Systems sysClass = new DranoVio.Components.Systems();
			SqlDataReader sysSR = sysClass.System_Parameter_Title(Flag.ToString());
			
			if (sysSR != null)
			{
				if (sysSR["WebState"].ToString() == "False")
				{
					Response.Write(sysSR["CloseInfo"].ToString());
					sysSR.Close();
					Response.End();
				}

				pub_WebName = sysSR["WebName"].ToString();
				pub_WebDomain = sysSR["WebDomain"].ToString();
				
				sysSR.Close();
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


		//资料显示
		private void Action_Bind()
		{
			#region 判断是否重新登录
			// Also guards this method when it is reached without Check_Train having redirected.
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			#endregion

			#region 参数定义
			string Traid = Session["Traid"].ToString();
			#endregion

			#region 数据显示设置
			// Only this trainee's records are fetched; PagedDataSource then cuts one page out of
			// the whole view.
			DataView myDV = traClass.Train_Action_List(Traid);

			//为PagedDataSource引用新实例
			PagedDataSource myPage = new PagedDataSource();
			myPage.DataSource = myDV; 

			myPage.AllowPaging = true;
			myPage.PageSize = 20;
			
			//参数传值取当前页
			int Page;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if (Request.Params["PageNo"] != null)
				if (Request.Params["PageNo"].ToString() != "" && Pub_Class.IsNumeric(Request.Params["PageNo"].ToString()))
					Page = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					Page = 1;
			else
				Page = 1;
			// Clamped in this order: with 45 records PageCount is 3, so PageNo=9 becomes 3. With
			// no records PageCount is 0, so the page first drops to 0 and then the next test lifts
			// it to 1.
			if (Page > myPage.PageCount)
				Page = myPage.PageCount;
			if (Page < 1)
				Page = 1;
			// CurrentPageIndex is zero-based, while PageNo is one-based.
			myPage.CurrentPageIndex = Page - 1;

			//绑定数据
			lbl_Page.Text = "记录：" + myDV.Count.ToString() + " 条，共 " + myPage.PageCount.ToString() + " 页";
			lbl_CutPage.Text = "<<b>" + Page.ToString() + "</b>>";
			// First and Prev links get a target only when there is an earlier page. Otherwise
			// their NavigateUrl stays unset.
			if (! myPage.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";;
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(Page - 1);
			}

			if (! myPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(Page + 1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + myPage.PageCount.ToString();
			}

			//初始化DataList控件
			lit_Action.DataSource = myPage;
			lit_Action.DataBind();

			// The DataList has already copied the rows into its items, so the view can be
			// disposed.
			myDV.Dispose();
			#endregion
		}

		protected void Action_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.AlternatingItem || 
				e.Item.ItemType == ListItemType.Item)
			{
				#region 变量定义
				Label lbl_Flag = (Label)e.Item.FindControl("lbl_Flag");
				Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
				Label lbl_Read = (Label)e.Item.FindControl("lbl_Read");

				// Columns are read by position, so the column order returned by Train_Action_List
				// must keep Aid at 0, Mans at 6 and Flag at 7.
				string Aid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				#endregion
				
				// Flag "0" gets the Icon4_UnRead.gif image; any other value gets Icon4_Read.gif.
				// Tra_Action_Read sets Flag to 1 when a record is opened.
				lbl_Flag.Text = (Flag == "0" ? "<img src=../Images/Public/Icon4_UnRead.gif width=14 height=12 align=absMiddle>" : "<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>");
				lbl_Mans.Text = Pub_Class.Train_Mans(Mans.ToString());
				// Opens the detail page in a fixed-size popup, passing this row's Aid.
				lbl_Read.Text = "<a href=javascript: onClick=javascript:window.open('Tra_Action_Read.aspx?Aid=" + Aid.ToString() + "','rslt','width=580,height=600,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
			}
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			#region 判断是否重新登录
			if (Session["Traid"] == null || Session["traUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			// Runs the full check, including the setting and term tests, because a postback skips
			// Page_Load's checks.
			Check_Train();
			#endregion

			#region 参数定义
			string TSql;

			string Traid = Session["Traid"].ToString();
			#endregion

			#region 删除资料
			// On postback the items and checkbox states come from the restored DataList, since
			// Page_Load does not rebind. DataKeys[i] is taken to belong to Items[i].
			for (int i = 0; i < lit_Action.Items.Count; i++)
			{
				int Aid = Convert.ToInt32(lit_Action.DataKeys[i]);
				CheckBox chk_Aid = (CheckBox)lit_Action.Items[i].FindControl("chk_Aid");
				if (chk_Aid.Checked == true)
				{
					// Each delete also matches Traid, so a key can only remove this trainee's own
					// rows.
					TSql = "Delete [bst_Train_Action] Where Traid=" + Traid.ToString() + " And Aid=" + Aid.ToString();
					Da_Class.UpdateData(TSql);
				}
			}
			
			// Redirects to the path without a query string, so the list reloads on page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
			#endregion
		}
	}
}
