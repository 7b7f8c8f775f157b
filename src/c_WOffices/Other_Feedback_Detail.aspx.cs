/*
 * Shows one feedback entry, chosen by the numeric Mid request value, in a DataList after the
 * session and sub-site check. Detail_ItemDataBound turns the type id into text through
 * publics.Feedback_Type. It also HTML-encodes the memo while keeping its line breaks and spaces
 * visible.
 */
namespace DranoVio.c_WOffices
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using DranoVio.Components;
    using System.Data.SqlClient;

    public class Other_Feedback_Detail: System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Detail;
		public string pub_Subid;
		Publics publics = new Publics();
		Offices offices = new Offices();
		Database database = new Database();

		#region  Web 窗体设计器生成的代码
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

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			if(!Page.IsPostBack)
			{
				// Here the sub-site check runs only on the first request, together with the data
				// load.
				Page_Valid();
				LoadDataToList();						
			}
		}
		
		// 页面会员权限验证
		private void Page_Valid()
		{
			if(Session["SuperName"] != null && Session["Subid"]!= null)
			{
				string rName = Session["SuperName"].ToString();
				string rSubid = Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(rName,rSubid))
					Response.Redirect("Login.aspx");	
				else
				{}
			}
			else
				Response.Redirect("Login.aspx");	
		}
		
		private void LoadDataToList()
		{
			// A missing or non-numeric Mid leaves rMid at "0".
			string Sql,rMid="0";			
			if(Request.Params["Mid"] != null)
			{
				if(publics.IsNumeric(Request.Params["Mid"].ToString()))
					rMid=publics.ReplaceString(Request.Params["Mid"].ToString());
			}
			Sql="Select Mid,Realname,Phone,Email,QQ,Typeid,Memo,Flag,UpdateDate From [bst_Other_Feedback] Where Mid="+rMid.ToString();
			DataView myDataView = database.ReaderDataView(Sql);			
			lit_Detail.DataSource= myDataView;
			lit_Detail.DataBind();	
			myDataView.Dispose();
		}
		
		// 自定义数据列表：ItemDataBound事件
		protected void Detail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) 
			{
				Label lbl_Type=(Label)e.Item.FindControl("lbl_Type");	
				Label lbl_Memo=(Label)e.Item.FindControl("lbl_Memo");
				// Indexes 5 and 6 are Typeid and Memo in the column order of the select built in
				// LoadDataToList.
				string rTypeid=((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string rMemo=((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				lbl_Type.Text=publics.Feedback_Type(rTypeid);
				// The memo is rendered only when it has text. Otherwise lbl_Memo keeps whatever
				// the markup gives it.
				if((rMemo!=System.DBNull.Value.ToString())&&(rMemo.Length>0))
				{
					// Encoding comes first so the <br> and &nbsp; added afterwards are not
					// escaped. For example, "a<b c\nd" becomes "a&lt;b&nbsp;c<br>d".
					rMemo=HttpUtility.HtmlEncode(rMemo).Replace("\n","<br>");
					rMemo=rMemo.Replace(" ","&nbsp;");
					lbl_Memo.Text=rMemo;
				}
			}
		}
	}
}
