/*
 * Lists the rows of bst_Train_Apply stored under the logged-in training account, twenty per page,
 * and deletes the ones the user ticks. On a first request, Page_Load checks Subid and then runs
 * CheckLogin, GetWebInfo and Apply_List in that order. Apply_List fetches the rows by the
 * session's Traid, pages them with PagedDataSource and binds lit_Apply. Apply_ItemDataBound then
 * turns each row into a read icon, a mans label and a popup link to Tra_Apply_Read.aspx. A
 * postback from btn_Delete deletes the ticked rows for that Traid and redirects back to the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Apply 的摘要说明。
	/// </summary>
	public class Tra_Apply : System.Web.UI.Page
	{
		/// <summary>
		/// These are created with each page instance; pub supplies IsNumeric and Train_Mans, dbc
		/// the list query and db the raw delete statement.
		/// </summary>
		DranoVio.Components.Publics pub = new DranoVio.Components.Publics();
		DranoVio.Components.TrainDB dbc = new DranoVio.Components.TrainDB();
		DranoVio.Components.Database db = new DranoVio.Components.Database();
        /// <summary>
        /// 页面公共变量
        /// </summary>
        public String pub_WebName;
        /// <summary>
        /// 页面公共变量
        /// </summary>
        public String pub_Subid, pub_WebDomain;
	
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.DataList lit_Apply;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // This runs on every request, postbacks included; Response.Redirect ends the request,
            // so the following ToString never sees a null Subid.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
			// Login, site state and binding run only on the first GET; on a delete postback the
			// DataList items come back from view state, so their checkboxes and DataKeys are still
			// there for btn_Delete_Click.
			if(!this.Page.IsPostBack)
			{
				CheckLogin();
                GetWebInfo();
				Apply_List();
				// The confirm dialog returns false when cancelled, which stops the button's
				// postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
				
			}		
		}

		#region CheckLogin 验证是否登陆
		private void CheckLogin()
		{
			// All four session values must be present, otherwise the user goes to the login page
			// with the current path as PrevUrl.
			if(Session["Traid"] == null || Session["traUsername"] == null || Session["traSetting"] == null || Session["traTerm"] == null) Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string traSetting = Session["traSetting"].ToString();
			string traTerm = Session["traTerm"].ToString();
			// The account also needs the text "16" somewhere in traSetting and a traTerm other
			// than "0"; failing either sends the user to the shared error page.
			if(traSetting.IndexOf("16")<0 || traTerm=="0") Response.Redirect("../c_Public/Error.aspx?Param=6916&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

        #region GetWebInfo 取得页面公共数据
        private void GetWebInfo()
        {
            DranoVio.Components.Systems Dal = new DranoVio.Components.Systems();
            SqlDataReader Srd = Dal.System_Parameter_Title(pub_Subid);
            if (Srd != null)
            {
                // When the site is switched off, its CloseInfo text becomes the whole response;
                // the reader is closed first because Response.End stops the request before the
                // later Close.
                if (Srd["WebState"].ToString() == "False")
                {
                    Response.Write(Srd["CloseInfo"].ToString());
                    Srd.Close();
                    Response.End();
                }
                pub_WebName = Srd["WebName"].ToString();
                pub_WebDomain = Srd["WebDomain"].ToString();
                Srd.Close();
            }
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region Apply_List 显示报名列表
		private void Apply_List()
		{
			// The session is rechecked because Traid is read directly below; the login path is
			// relative to this folder.
			if(Session["Traid"] == null || Session["traUsername"] == null) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string traid = Session["Traid"].ToString();

			DataView Dsc = dbc.Train_Apply_List(traid);
			
			//创建分页控制
			PagedDataSource Pds = new PagedDataSource();
			Pds.DataSource = Dsc;
			Pds.AllowPaging = true ;
			Pds.PageSize = 20;

			int CurPage;
			// A missing, empty or non-numeric PageNo means page 1.
			if(Request.Params["PageNo"] != null)
                if (Request.Params["PageNo"].ToString() != "" && pub.IsNumeric(Request.Params["PageNo"].ToString()))
                    CurPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    CurPage = 1;
			else
				CurPage = 1;
			// The upper clamp runs before the lower one: with 45 rows PageCount is 3, so PageNo=7
			// becomes 3 and CurrentPageIndex 2 shows rows 41 to 45; with no rows PageCount is 0,
			// the first clamp gives 0 and the second restores 1.
			if (CurPage > Pds.PageCount)
				CurPage = Pds.PageCount;
			if (CurPage < 1)
				CurPage = 1;
			Pds.CurrentPageIndex = CurPage-1;
			
				
			//显示当前页面数 
			this.lbl_Page.Text="记录：" + Dsc.Count.ToString() + " 条，共 "+Pds.PageCount+" 页";

			//显示切换按钮及当前页面数 
			this.lbl_CutPage.Text = "<<b>" + CurPage.ToString() + "</b>>";
			//首页、上一页
			if(!Pds.IsFirstPage)
			{
				// First/previous get a URL only off the first page and next/last only before the
				// last, so on page 1 of 3 only Next (?PageNo=2) and Last (?PageNo=3) become links.
				this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage-1);
			}
			//下一页、尾页
			if(!Pds.IsLastPage)
			{
				this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage+1);
				this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Pds.PageCount.ToString();
			}

			lit_Apply.DataSource = Pds;
			lit_Apply.DataBind();
			Dsc.Dispose();
		}

		#endregion

		#region Apply_ItemDataBound 循环时需处理的函数
		protected void Apply_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
			{
				// Header, footer and separator items carry no data row, so only item and
				// alternating rows are filled.
				if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
				{
					Label lbl_Flag = (Label)e.Item.FindControl("lbl_Flag");
					Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
					Label lbl_Read = (Label)e.Item.FindControl("lbl_Read");

					// Values are read by column position, so Train_Apply_List must keep Mid at
					// index 0, mans at 6 and flag at 7.
					string Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();//Mid
					string flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();//flag
					string mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();//mans
					// A flag of "0" shows the unread icon; any other value, such as the 1 that
					// Tra_Apply_Read writes when the record is opened, shows the read icon.
					if(flag=="0") lbl_Flag.Text="<img src=../Images/Public/Icon4_UnRead.gif width=14 height=12 align=absMiddle>";
					else lbl_Flag.Text="<img src=../Images/Public/Icon4_Read.gif width=14 height=12 align=absMiddle>";
					lbl_Mans.Text=pub.Train_Mans(mans);
					// The popup gets only Mid; Tra_Apply_Read finds the record by that Mid
					// together with the session's Traid.
					lbl_Read.Text="<a href=javascript: onClick=javascript:window.open('Tra_Apply_Read.aspx?Mid=" + Mid.ToString() + "','rslt','width=580,height=600,resizable=no,scrollbars=yes'); class=uline>阅读</a>";
				}
			}
		#endregion

		#region btn_Delete_Click 删除信息
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// This handler runs only on postback, where Page_Load skipped CheckLogin, so the full
			// login rules are applied here before anything is deleted.
			if(Session["Traid"] == null || Session["traUsername"] == null) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			CheckLogin();
			string traid = Session["Traid"].ToString();

			for (int i = 0; i <lit_Apply.Items.Count; i++) 
			{
				// DataKeys and Items share one index, so key i belongs to the checkbox in row i;
				// only rows of the page last shown exist here.
				int id =Convert.ToInt32(lit_Apply.DataKeys[i]);
				CheckBox chk_Mid = (CheckBox)lit_Apply.Items[i].FindControl("chk_Mid");
				if (chk_Mid.Checked)
				{
					// Each delete is limited to the session's Traid as well as the Mid, one
					// statement per ticked row.
					db.UpdateData("Delete [bst_Train_Apply] Where Traid=" + traid + " And Mid=" + id.ToString());  //删除已选中的记录
				}
			}
			// Redirecting without PageNo reloads the list as a fresh GET on page 1, so a browser
			// refresh does not post the delete again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

	}
}
