/*
 * Lists the signed-in company user's saved searchers with their subscription flag and handles
 * per-row Delete and Quit commands. A first load runs WebState, then ComSigned_Valid, then
 * DataBinder, and the site-closed, session and permission checks each end the request early. Rows
 * are filled in Searcher_ItemDataBound. The buttons post back to Searcher_ItemCommand, which
 * writes to bst_Company_Searcher (and, for Delete, bst_Company_Account) and then rebinds through
 * DataBinder so the list shows the change.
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

namespace DranoVio.Company
{
	public class Com_ResumeAgent : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;

		protected DataList lit_Searcher;

        private Database Dba = new Database();
        private CompanyDB Company = new CompanyDB();

		void Page_Load(object sender, EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				WebState();
				ComSigned_Valid();
				DataBinder();
			}
		}

		/// <summary>
		/// Requires all four session keys, then requires that comSetting contains "11" and that
		/// comTerm is not "0". IndexOf is a substring test, so "5,11" and "111" both pass. Each
		/// failure redirects, which ends the request.
		/// </summary>
		protected void ComSigned_Valid()
		{
			if((Session["Comid"] == null) || (Session["comUsername"] == null) || (Session["comSetting"] == null) || (Session["comTerm"] == null)) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string sComSetting = Session["comSetting"].ToString();
			string sComTerm = Session["comTerm"].ToString();
			if((sComSetting.IndexOf("11") < 0) || (sComTerm == "0")) Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl="+ Request.CurrentExecutionFilePath.ToString() + "");
		}

		/// <summary>
		/// Reads system parameter row 0. When its WebState column is "False", it writes CloseInfo
		/// and ends the response, closing the reader first because nothing after Response.End runs.
		/// </summary>
		protected void WebState()
		{
			int Param = 0;
			Systems Sys = new Systems();
			SqlDataReader Dr = Sys.System_Parameter_Title(Param.ToString());
			if(Dr != null)
			{
				if(Dr["WebState"].ToString() == "False")
				{
					Response.Write(Dr["CloseInfo"].ToString());
					Dr.Close();
					Response.End();
				}
				pub_WebName = Dr["WebName"].ToString();
				pub_WebDomain = Dr["WebDomain"].ToString();
				Dr.Close();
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

		/// <summary>
		/// Checks the session again because this method also runs on postbacks from
		/// Searcher_ItemCommand, where ComSigned_Valid is not called.
		/// </summary>
		void DataBinder()
		{
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();

			DataView Dv;
			Dv = Company.Company_Searcher_List(Comid,comUsername);

			lit_Searcher.DataSource = Dv;
			lit_Searcher.DataBind();
			Dv.Dispose();
		}

		protected void Searcher_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if((e.Item.ItemType == ListItemType.AlternatingItem) || (e.Item.ItemType == ListItemType.Item))
			{
				Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
				Label lbl_Agent = (Label)e.Item.FindControl("lbl_Agent");
				Label lbl_Bespeak = (Label)e.Item.FindControl("lbl_Bespeak");
				LinkButton Ubtn_Delete = (LinkButton)e.Item.FindControl("btn_Delete");
				LinkButton Ubtn_Quit = (LinkButton)e.Item.FindControl("btn_Quit");
				Ubtn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？')");

				// Numbering follows the item's position in this bind, so the third row shows 3.
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex + 1);
				// Column positions come from the Company_Searcher_List result: index 0 is the key
				// passed to the subscribe page, and index 4 is the subscription flag.
				string Mid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();

				string AgentFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				// A flag of "1" means subscribed, so the subscribe text is grey and not a link.
				// Otherwise the label links to the subscribe page for this Mid, and the quit
				// button is disabled because there is nothing to quit.
				if(AgentFlag == "1")
				{
					lbl_Agent.Text = "已订阅";
					lbl_Bespeak.Text = "订阅";
					lbl_Bespeak.ForeColor = System.Drawing.Color.Gray;
				}
				else
				{
					lbl_Agent.Text = "未订阅";
					lbl_Agent.ForeColor = System.Drawing.Color.Gray;
					lbl_Bespeak.Text = "<a href=Com_ResumeAgent_Bespeak.aspx?Mid=" + Mid + " class=uline>订阅</a>";
					Ubtn_Quit.Enabled = false;
				}
			}
		}

		protected void Searcher_ItemCommand(object sender, DataListCommandEventArgs e)
		{
			if((Session["Comid"] == null) || (Session["comUsername"] == null)) Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			string Comid = Session["Comid"].ToString();
			string comUsername = Session["comUsername"].ToString();
			string Mid;

			// The row key comes from DataKeys at the clicked item's index, not from the row's
			// cells.
			Mid = Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);

			string Sql;
			switch(e.CommandName.ToString())
			{
				case "Delete":
					// Username quotes are doubled for the SQL literal. After the row is removed, a
					// separate statement lowers the account's SearcherNum counter by one.
					Sql = "Delete [bst_Company_Searcher] Where Comid=" + Comid + " And Username='" + comUsername.Replace("'", "''") + "' And Mid=" + Mid.ToString();
					Dba.UpdateData(Sql);
					Sql = "Update [bst_Company_Account] Set SearcherNum=SearcherNum-1 Where Comid=" + Comid + " And Username='" + comUsername.Replace("'", "''") + "'";
					Dba.UpdateData(Sql);
					break;
				case "Quit":
					Sql = "Update [bst_Company_Searcher] Set AgentFlag=0 Where Comid=" + Comid + " And Username='" + comUsername.Replace("'", "''") + "' And Mid=" + Mid.ToString();
					Dba.UpdateData(Sql);
					break;
			}

			DataBinder();
		}
	}
}
