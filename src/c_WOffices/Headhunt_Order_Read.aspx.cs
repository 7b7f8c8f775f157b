/*
 * Shows one headhunting order in a DataList, selected by Heaid and limited to the session's Subid.
 * Headhunt_Order_Detail binds the single-row view. Order_ItemDataBound turns the raw columns into
 * display text: trade and work place names looked up through Systems, a head count with a unit,
 * and multi-line text converted to HTML. The login and account check run only on the first
 * request, inside the IsPostBack test.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Headhunt_Order_Read : System.Web.UI.Page
	{
		protected DataList lit_Order;

		public string pub_Subid;
		Publics bllPub = new Publics();
		Offices offices=new Offices();
		Database DataBase=new Database();
		Systems system=new Systems();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)			//如果Subid为空跳转
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			if (!Page.IsPostBack)
			{
				System_Subweb_Valid();
				Headhunt_Order_Detail();
			}
		}
		/// <summary>
		/// 判断当前管理员帐户是否被启用
		/// </summary>
		private void System_Subweb_Valid()
		{
			if(Session["SuperName"]==null || Session["Subid"]==null)
				Response.Redirect("Login.aspx");				//如果没有登录,转向登录页
			else
			{
				string _supername=Session["SuperName"].ToString();
				string _subid=Session["Subid"].ToString();
				if(!offices.System_Subweb_Valid(_supername,_subid))
					Response.Redirect("Login.aspx");			//如果当前管理员被锁定,转向登录页
				else
				{
					//当前管理员角色正常处理
				}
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

		#region Headhunt_Order_Read
		/// <summary>
		/// 读取委托信息
		/// </summary>
		private void Headhunt_Order_Detail()
		{
			// Heaid defaults to "0". An id that matches no order for this Subid binds an empty
			// list.
			string _heaid="0";
			string _subid=pub_Subid;
			if(Request.Params["Heaid"]!=null && bllPub.IsNumeric(Request.Params["Heaid"].ToString()))
				_heaid=bllPub.ReplaceString(Request.Params["Heaid"].ToString());
			// Column order matters: Order_ItemDataBound reads Trade, WorkPlace, Mans, JobDesc and
			// Require by positions 2, 4, 5, 7 and 8.
			string sql="Select Heaid,CompanyName,Trade,JobName,WorkPlace,Mans,YearPay,JobDesc,Require,Linkman,Phone,Email,Fax,UpdateDate,State From [bst_Headhunt_Order] Where Subid="+_subid+" And Heaid="+_heaid.ToString();
			DataView dvOrder=DataBase.ReaderDataView(sql);
			lit_Order.DataSource=dvOrder;
			lit_Order.DataBind();
			dvOrder.Dispose();
		}
		#endregion
		#region Order_ItemDataBound
		protected void Order_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Only data rows are processed, since header and footer items carry no data row.
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				Label lbl_Trade=(Label)e.Item.FindControl("lbl_Trade");
				Label lbl_Mans=(Label)e.Item.FindControl("lbl_Mans");
				Label lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label lbl_JobDesc=(Label)e.Item.FindControl("lbl_JobDesc");
				Label lbl_Require=(Label)e.Item.FindControl("lbl_Require");
				string strTrade=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string strMans=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string strWorkPlace=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string strJobDesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string strRequire=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				// A non-numeric trade leaves lbl_Trade at its markup default.
				if(bllPub.IsNumeric(strTrade))
					lbl_Trade.Text=system.System_Trade_Read(strTrade,"1");
				// Mans "0" is shown as "若干人"; any other value gets the unit appended, e.g. "3"
				// shows "3人".
				if(strMans=="0")
					lbl_Mans.Text="若干人";
				else
					lbl_Mans.Text=strMans+"人";
				if(strWorkPlace.Length>0)
				{
					// WorkPlace is "area-city", e.g. "12-34". Both parts are trimmed and passed
					// together to System_Place_Read.
					String[] strListPlace=strWorkPlace.Split('-');
					lbl_WorkPlace.Text=system.System_Place_Read(strListPlace[0].Trim(),strListPlace[1].Trim(),"1");
				}
				if(strJobDesc.Length>0)
				{
					// Text is HTML-encoded before <br> and &nbsp; are added, so those inserted
					// tags stay as markup while the stored text is shown literally.
					strJobDesc=Server.HtmlEncode(strJobDesc).Replace("\n","<br>");
					strJobDesc=strJobDesc.Replace(" ","&nbsp;");
					lbl_JobDesc.Text=strJobDesc;
				}
				if(strRequire.Length>0)
				{
					// Uses the same conversion as the job description.
					strRequire=Server.HtmlEncode(strRequire).Replace("\n","<br>");
					strRequire=strRequire.Replace(" ","&nbsp;");
					lbl_Require.Text=strRequire;
				}
			}
		}
		#endregion
	}
}
