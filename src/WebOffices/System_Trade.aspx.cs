/*
 * Two admin pages for the trade category table: one lists the categories in pages and deletes the
 * checked ones, the other adds a category or edits one. Each page first checks the admin session
 * on every load, including postbacks, so a page with no valid login or without the "0103"
 * permission never reaches its data code. The list page draws the grid only on the first GET;
 * later postbacks reuse the grid rows kept by the page, and every action ends with a redirect back
 * to a PageNo URL. The edit page picks its add or edit panel from the Action query value and hands
 * the typed values to Systems for the write.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class System_Trade : System.Web.UI.Page
	{
		/// <summary>
		/// Helper objects are created per page instance, so no state is shared between requests.
		/// </summary>
		Publics       Pub = new Publics();
		Offices      Fice = new Offices();
		Database        D = new Database();
		
		protected System.Web.UI.WebControls.DataGrid grd_Trade;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the IsPostBack test, so postbacks such as Delete are also re-checked.
			Security_Manage_Check();
			if (!Page.IsPostBack)
			{
				Trade_Read();
				// The browser confirmation runs on the client; returning false cancels the
				// postback, so btn_Delete_Click never runs.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");				
			}
		}

		private void Security_Manage_Check()
		{
			// All three session values must be present; a missing one abandons the session and
			// sends the user to the login page.
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet  = Session["SuperSet"].ToString();
				if (Fice.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					// The permission set is tested as a substring, so "0103" anywhere in SuperSet
					// grants access.
					if (strSuperSet.IndexOf("0103") < 0)
					{
						// Response.Redirect with one argument ends the response here, so Page_Load
						// stops before any data is loaded.
						Response.Redirect("Error.aspx?Param=9001");
					}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Loads every category in Orderid order, then a PagedDataSource shows one 15-row page of
		/// that view.
		/// </summary>
		private void Trade_Read()
		{
			string strSql;
			
			strSql = "Select Tid,cnName,enName,Orderid From [bst_System_Trade] Order By Orderid Asc";
			DataView Dv = D.ReaderDataView(strSql);

			PagedDataSource objPds  = new PagedDataSource();
			objPds.DataSource       = Dv;
			objPds.AllowPaging      = true;
			objPds.PageSize         = 15;
			int intPageNo=1;
			string strPageNo;
			if (Request.Params["PageNo"] != null)
			{
				strPageNo = Pub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is used only if it is numeric and between 1 and PageCount; anything else
				// falls back to page 1. Example: 40 rows give PageCount 3, so PageNo=5 shows page
				// 1.
				if (Pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= objPds.PageCount )
				{
					intPageNo= Convert.ToInt32(strPageNo);
				}
			}
			// CurrentPageIndex counts from zero, so page 3 becomes index 2.
			objPds.CurrentPageIndex  = intPageNo - 1;
			lbl_Page.Text ="共<font color=#ff0000>"+Dv.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount+"</font>页 | 当前<font color=#ff0000>"+intPageNo+"</font>页";
			txt_PageNo.Text = intPageNo.ToString();
 		
			// On the first page the First and Prev links get no URL and are only greyed; Next and
			// Last are handled the same way on the last page.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo -1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor  = System.Drawing.Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			grd_Trade.DataSource=objPds;
			grd_Trade.DataBind();
			Dv.Dispose();
		}

		/// <summary>
		/// The typed page number is not range-checked here; the redirected GET runs it through the
		/// PageNo check in Trade_Read.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo = Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
		}

		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			string strSql,strTitle,strTitle2,strTitle3,strTitle4;
			int Tid;
			CheckBox chk_Tid;
		
			// DataKeys[i] and Items[i] refer to the same row, and both come from the rows rendered
			// on the first load.
			for (int i = 0;i < grd_Trade.Items.Count;i++)
			{ 
                Tid= Convert.ToInt32(grd_Trade.DataKeys[i].ToString());
				chk_Tid= (CheckBox)grd_Trade.Items[i].FindControl("chk_Tid");
				if (chk_Tid.Checked)
				{
					// Five lookups over company and person tables decide whether the category is
					// still referenced.
					strSql   ="Select Comid From [bst_Company_Account]  Where Trade="+Tid;

					strTitle ="Select Mid   From [bst_Company_Searcher] Where Trade="+ Tid;

					strTitle2 ="Select Resid From [bst_Person_Resume]    Where CurrentTrade="+Tid;
					strTitle2+=" or enCurrentTrade="+Tid;
					// The Like tests match the id as text anywhere in the field. For example, Tid
					// 3 is also found in a value containing 13.
					strTitle2+=" or WishTrade Like '%"+Tid+"%'";
					strTitle2+=" or enWishTrade Like '%"+Tid+"%'";

					strTitle3 ="Select Mid   From [bst_Person_Searcher]  Where Trade="+Tid;

					strTitle4 ="Select Advid From [bst_Person_Advance]   Where WishTrade Like '%"+Tid+"%'";

					// The || operator stops at the first lookup that reports a match. A match
					// writes an alert script and Response.End stops the request, so no redirect
					// follows.
					if( D.ReaderFlag(strSql) || D.ReaderFlag(strTitle) || D.ReaderFlag(strTitle2) || D.ReaderFlag(strTitle3) || D.ReaderFlag(strTitle4))
					{
						Response.Write("<script>alert('该类别已被会员使用，暂时不能删除！');history.back(-1);</script>");
						Response.End();
					}
					D.UpdateData("Delete [bst_System_Trade] Where Tid="+Tid);
				}
			}
			// Returns to the page number shown in the text box, which Trade_Read validates again.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ txt_PageNo.Text.ToString());
		}
	}

	/// <summary>
	/// Add and edit form for one category. The page keeps no Tid field; the edit target is read
	/// from the query string both when the form is filled and when it is saved.
	/// </summary>
	public class System_Trade_Update : System.Web.UI.Page
	{
		Publics        Pub = new Publics();
		Offices       Fice = new Offices();
		Database        D = new Database();
		Systems        Sys = new Systems();

		protected System.Web.UI.WebControls.Label lbl_Operate;
		protected System.Web.UI.WebControls.TextBox txt_cnName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_cnName;
		protected System.Web.UI.WebControls.TextBox txt_enName;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_enName;
		protected System.Web.UI.WebControls.TextBox txt_Orderid;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Orderid;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Orderid;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Panel pan_Add;
		protected System.Web.UI.WebControls.Button btn_Save;
		protected System.Web.UI.WebControls.Panel pan_Update;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Parentid;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// As on the list page, the permission check runs on every request and needs "0103".
			Security_Manage_Check();
			if (!Page.IsPostBack)
			{
				Add_Page_Show();

			}
		}

		private void Security_Manage_Check()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet  = Session["SuperSet"].ToString();
				if (Fice.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					if (strSuperSet.IndexOf("0103") < 0)
					{
						Response.Redirect("Error.aspx?Param=9001");
					}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Chooses the mode: only Action=update shows the edit panel; any other value, or none,
		/// shows the add panel.
		/// </summary>
		void Add_Page_Show()
		{
			string strOperate ="";
			// A missing or non-numeric Tid stays "0", so the edit query then looks for Tid=0.
			string strTid     ="0";
			if (Request.Params["Action"] != null)
			{
				strOperate = Request.Params["Action"].ToString();
			}
			if (Request.Params["Tid"] != null && Pub.IsNumeric(Request.Params["Tid"].ToString()))
			{
				strTid = Pub.ReplaceString(Request.Params["Tid"].ToString());
			}
			if(strOperate == "update")
			{
				pan_Add.Visible=false;
				pan_Update.Visible=true;
				lbl_Operate.Text = "编辑行业类别";
				// strOperate is reused to hold the select statement once the mode has been chosen.
				strOperate ="Select * From [bst_System_Trade] Where Tid="+ strTid;
				SqlDataReader objRead = D.ReaderRow(strOperate);
				// The text boxes are filled only when a row reader comes back; otherwise the edit
				// form stays empty.
				if (objRead!=null)
				{
					txt_cnName.Text       = objRead["cnName"].ToString();
					txt_enName.Text       = objRead["enName"].ToString();
					txt_Orderid.Text      = objRead["Orderid"].ToString();
					objRead.Close();
				}
			}
			else
			{
				pan_Add.Visible=true;
				pan_Update.Visible=false;
				lbl_Operate.Text = "新增行业类别";
			}
		}
		/// <summary>
		/// Add path. The values pass through ReplaceString before they go to Systems; the alert
		/// script then moves the browser back to the list.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string cnName    = Pub.ReplaceString(txt_cnName.Text.ToString());
			string enName    = Pub.ReplaceString(txt_enName.Text.ToString());
			string Orderid   = Pub.ReplaceString(txt_Orderid.Text.ToString());

			Sys.System_Trade_Add(cnName,enName,Orderid);
			Response.Write("<script>alert('操作成功！');location.href='System_Trade.aspx';</script>");
		}

		protected void btn_Save_Click(object sender, System.EventArgs e)
		{
			string Tid       = "0";
			// Reads Tid again from the query string, which is still on the URL when the form posts
			// back, and uses the same numeric test and default "0" as Add_Page_Show.
			if (Request.Params["Tid"] != null && Pub.IsNumeric(Request.Params["Tid"].ToString()))
			{
				Tid = Pub.ReplaceString(Request.Params["Tid"].ToString());
			}

			string cnName    = Pub.ReplaceString(txt_cnName.Text.ToString());
			string enName    = Pub.ReplaceString(txt_enName.Text.ToString());
			string Orderid   = Pub.ReplaceString(txt_Orderid.Text.ToString());
			Sys.System_Trade_Update(Tid,cnName,enName,Orderid);
			Response.Write("<script>alert('操作成功！');location.href='System_Trade.aspx';</script>");
		}
	}
}
