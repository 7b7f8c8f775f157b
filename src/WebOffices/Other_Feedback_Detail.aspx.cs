/*
 * Shows a single feedback record, chosen by the numeric Mid query value, in a DataList, with the
 * type translated and the memo text HTML-encoded while keeping its line breaks and spaces. Unlike
 * the list pages, the access check with code 1404 runs only on the first request, inside the
 * not-postback branch.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Other_Feedback_Detail : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Detail;

		private Publics pub = new Publics();
		private Offices off = new Offices();
		private Database dtb = new Database();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Page.IsPostBack == false )
			{
				ValidateUserCookie();
				GetDataList();
			}
		}

		#region ValidateUserCookie
		private void ValidateUserCookie()
		{
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string userName=Session["SuperName"].ToString();
				string userPwd=Session["SuperCode"].ToString();
				string userSet=Session["SuperSet"].ToString();
				if(off.Security_Manage_Valid(userName,userPwd)== true )
				{
					if(userSet.IndexOf("1404") < 0 )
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
		#endregion
		
		#region 初始化
		override protected void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion

		private void GetDataList()
		{
			string strSQL;
			string strMid = "0"; 
			// A missing or non-numeric Mid leaves "0", and the list binds whatever rows match
			// Mid=0.
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString()))
				strMid = pub.ReplaceString(Request.Params["Mid"].ToString());
			strSQL = "Select Mid,Realname,Phone,Email,QQ,Typeid,Memo,Flag,UpdateDate From [bst_Other_Feedback] Where Mid=" + strMid.ToString(); 
			DataView myDV = dtb.ReaderDataView(strSQL);
			lit_Detail.DataSource = myDV;
			lit_Detail.DataBind();
			myDV.Dispose();
		}

		protected void Detail_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row and are skipped.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				Label lbl_Type = (Label)e.Item.FindControl("lbl_Type");
				Label lbl_Memo = (Label)e.Item.FindControl("lbl_Memo");
				// Indexes 5 and 6 are Typeid and Memo in the select list of GetDataList; changing
				// that list means changing these indexes.
				string strType = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strMemo = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				lbl_Type.Text = pub.Feedback_Type(strType);
				// An empty memo leaves lbl_Memo with whatever text its markup gives it.
				if(strMemo != System.DBNull.Value.ToString()  && strMemo.Length > 0)
				{
					// Encoding comes first so the <br> and &nbsp; added next stay markup; encoding
					// afterwards would turn them into visible text.
					strMemo = Server.HtmlEncode(strMemo);
					strMemo = strMemo.Replace("\n","<br>");
					strMemo = strMemo.Replace(" ","&nbsp;");
					lbl_Memo.Text = strMemo;
				}
			}		
		}
	}
}
