/*
 * Shows the searcher (delegated recruiting) entries for the logged-in company account and lets the
 * user delete them. Page_Load needs a Subid in session. On the first request it loads the site
 * settings, checks the login and access, and then binds the list. A Delete command removes one
 * entry, recounts the account's SearcherNum from the remaining rows, and then binds the list
 * again.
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


namespace DranoVio.c_Company
{
	/// <summary>
	/// /Com_Searcher 委托代聘管理
	/// </summary>
	public class Com_Searcher : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		Database database = new Database();
		CompanyDB companyDB = new CompanyDB();

		protected System.Web.UI.WebControls.DataList lit_Searcher;

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
                return;
            }
            else
                pub_Subid = Session["Subid"].ToString();

			if (!Page.IsPostBack)
			{
				fn_WebControl();
				fn_Confirm();
				fn_Page();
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


		private void fn_Confirm()
		{
			// Missing login values redirect to the company login page with a Prevurl return
			// address; the redirect ends the response.
			if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string comSetting;
			string strTerm;
			comSetting		= Session["comSetting"].ToString();
			strTerm			= Session["comTerm"].ToString();

			// Same access rule as the trade search page: comSetting must contain "11" and comTerm
			// must not be "0".
			if (comSetting.IndexOf("11")<0 || strTerm == "0")
				Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString());

		}

		private void fn_PageControl()
		{
            Systems Systems = new Systems();

			SqlDataReader rs;
			rs = Systems.System_Parameter_Title(pub_Subid);

			if (rs!=null)
			{
			if (rs["WebState"].ToString()=="False")
			{
				Response.Write(rs["CloseInfo"].ToString());
				rs.Close();
				Response.End();
			}

			pub_WebName = rs["WebName"].ToString();
			pub_WebDomain = rs["WebDomain"].ToString();

			rs.Close();
			}

		}

		private void fn_WebControl()
		{
			fn_PageControl();

		}
		private void fn_Page()
		{

			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string comid		= Session["Comid"].ToString();
			string comUsername	= Session["comUsername"].ToString();

			// The entries are filtered by both company id and user name, so each user sees only
			// their own entries.
			DataView myDataView = companyDB.Company_Searcher_List(comid, comUsername);

			lit_Searcher.DataSource = myDataView;
			lit_Searcher.DataBind();
			myDataView.Dispose();

		}

		protected void Searcher_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Orderid	= (Label) e.Item.FindControl("lbl_Orderid");
				Label lbl_Agent		= (Label) e.Item.FindControl("lbl_Agent");

				// Each Delete button asks the browser for confirmation before it posts back.
				LinkButton btn_Item = (LinkButton) e.Item.FindControl("btn_Delete");
				btn_Item.Attributes.Add("onclick","return confirm('确认删除选择的记录？')");

				// The number shown is the 1-based position on the page, not a stored id.
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);


				// Column 4 is read by position; "1" shows a green tick and any other value shows a
				// grey dash.
				string		Agent			=	((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				if(Agent == "1")
				{
					lbl_Agent.Text = "√";
					lbl_Agent.ForeColor = System.Drawing.Color.Green;
				}
				else
				{
					lbl_Agent.Text = "-";
					lbl_Agent.ForeColor = System.Drawing.Color.Gray;
				}


			}

		}

		/// <summary>
		/// The session is checked again because this runs on a postback, where fn_Confirm does not
		/// run; note that this redirect goes to the Person login page.
		/// </summary>
		protected void Searcher_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{

			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strSQL, strMid;
			string comid		= Session["Comid"].ToString();
			string comUsername	= Session["comUsername"].ToString();
			// Single quotes in the user name are doubled so the value fits inside the quoted SQL
			// string.
			string sqlUsername	= comUsername.Replace("'", "''");

			// The entry's Mid is taken from the DataList's DataKeys at the clicked item's index.
			strMid = Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);

			switch(e.CommandName.ToString())
			{
				case "Delete"	:	//删除
				{
					strSQL="Delete [bst_Company_Searcher] Where Comid="+comid+" And Username='"+sqlUsername+"' And Mid="+strMid;
					database.UpdateData(strSQL);

					// SearcherNum is recounted from the rows that remain rather than decremented,
					// so it matches the table after the delete.
					strSQL="Update [bst_Company_Account] Set SearcherNum=(Select Count(Mid) From [bst_Company_Searcher] Where Comid="+comid+" And Username='"+sqlUsername+"') Where Comid="+comid+" And Username='"+sqlUsername+"'";
                    database.UpdateData(strSQL);
					break;
				}
			}

			// The list is bound again here because Page_Load binds only on the first request.
			this.fn_Page();
		}
	}
}
