/*
 * Admin page that shows one headhunting order in the lit_Order DataList. Order_Load selects the
 * row whose Heaid comes from the request, limited to Subid 0. Order_ItemDataBound turns raw column
 * values into display text: trade and place names come from Systems lookups, the headcount becomes
 * a phrase, and the long texts are HTML-encoded with their line breaks kept. Security and loading
 * run only on the first request, and the security check requires permission code 0803.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Headhunt_Order_Read : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataList lit_Order;

		//这里定义变量
		private Publics    Pub        = new Publics();
		private Offices    Off        = new Offices();
		private Database   Dba        = new Database();
		private Systems    Sys        = new Systems();

		//装入事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断权限
			if(!Page.IsPostBack)
			{
				// Placed inside the first-request branch, so the permission check runs together
				// with the load.
				Security_Load();
				Order_Load();
			}
		}

		//装入系统安全认证
		private void Security_Load()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string _superName=Session["SuperName"].ToString();
				string _superCode=Session["SuperCode"].ToString();
				string _superSet =Session["SuperSet"].ToString();

				if(Off.Security_Manage_Valid(_superName, _superCode)==true)
				{
					if(_superSet.IndexOf("0803")<0)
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//装载订单
		private void Order_Load()
		{
			string _strSql;
			string _Heaid="0";
			string _Subid="0";
			// Heaid stays "0" unless the request value is numeric.
			if((Request.Params["Heaid"]!=null) && (Pub.IsNumeric(Request.Params["Heaid"].ToString())==true))
				_Heaid=Pub.ReplaceString(Request.Params["Heaid"].ToString());
			_strSql="Select Heaid,CompanyName,Trade,JobName,WorkPlace,Mans,YearPay,JobDesc,Require,Linkman,Phone,Email,Fax,UpdateDate,State From [bst_Headhunt_Order] Where Subid="+_Subid+" And Heaid="+_Heaid.ToString();

			DataView _dv=Dba.ReaderDataView(_strSql);
			lit_Order.DataSource=_dv;
			lit_Order.DataBind();
			_dv.Dispose();
		}

		protected void Order_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if(e.Item.ItemType==ListItemType.Item || e.Item.ItemType==ListItemType.AlternatingItem)
			{
				//获取参数
				Label _lbl_Trade    =(Label)e.Item.FindControl("lbl_Trade");
				Label _lbl_Mans     =(Label)e.Item.FindControl("lbl_Mans");
				Label _lbl_WorkPlace=(Label)e.Item.FindControl("lbl_WorkPlace");
				Label _lbl_JobDesc  =(Label)e.Item.FindControl("lbl_JobDesc");
				Label _lbl_Require  =(Label)e.Item.FindControl("lbl_Require");

				// ItemArray indexes follow the SELECT column order: 2 is Trade, 4 WorkPlace, 5
				// Mans, 7 JobDesc and 8 Require. Changing the query's column list shifts these
				// indexes.
				string _Trade    =((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
				string _Mans     =((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string _WorkPlace=((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string _JobDesc  =((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string _Require  =((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				// The trade name is looked up only for a numeric Trade; otherwise the label keeps
				// its template text.
				if(Pub.IsNumeric(_Trade)==true)
					_lbl_Trade.Text=Sys.System_Trade_Read(_Trade, "1");
				// A headcount of "0" shows as "若干人". Any other value gets "人" appended, so "3"
				// becomes "3人".
				if(_Mans=="0") 
					_lbl_Mans.Text="若干人";
				else
					_lbl_Mans.Text=_Mans+"人";
				if(_WorkPlace.Length>0)
				{
					// WorkPlace is split as "area-city" and both parts are expected. Each part is
					// trimmed before the place lookup.
					string[] _area_city=_WorkPlace.Split('-');
					_lbl_WorkPlace.Text=Sys.System_Place_Read(_area_city[0].Trim(), _area_city[1].Trim(), "1");
				}
				if(_JobDesc.Length>0)
				{
					// Encoding first stops stored text from being read as markup. Line breaks and
					// spaces then become <br> and &nbsp; so the layout shows.
					_JobDesc=Server.HtmlEncode(_JobDesc).Replace("\n", "<br>");
					_JobDesc=_JobDesc.Replace(" ", "&nbsp;");
					_lbl_JobDesc.Text=_JobDesc;
				}
				if(_Require.Length>0)
				{
					_Require=Server.HtmlEncode(_Require).Replace("\n", "<br>");
					_Require=_Require.Replace(" ", "&nbsp;");
					_lbl_Require.Text=_Require;
				}
			}
		}
	}
}
