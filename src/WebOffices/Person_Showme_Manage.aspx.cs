/*
 * Edits one member's self-recommendation record, chosen by the Perid query value. On a first
 * request the service list is loaded into the drop-down before the member row, so the stored
 * service id can be selected among existing items. Submit reads the form, looks up the chosen
 * service's term to work out an end date, and writes all showme columns in one update. It then
 * shows an alert and sends the browser to PrevUrl or back to this page.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Person_Showme_Manage 的摘要说明
	/// </summary>
	public class Person_Showme_Manage : System.Web.UI.Page
	{
		protected Button btn_Submit;
		protected Label    lbl_Username;
		protected TextBox    txt_ShowmeAds;
		protected RequiredFieldValidator rfv_ShowmeAds;
		protected DropDownList    ddl_Showmeid;
		protected RequiredFieldValidator rfv_Showmeid;
		protected RadioButtonList    rbn_ShowmeFlag;
		protected RequiredFieldValidator rfv_ShowmeFlag;
		protected TextBox    txt_ShowmeDate;
		protected RequiredFieldValidator rfv_ShowmeDate;
		protected Label lbl_Error;
		Publics    publics    =    new    Publics();		//创建Publics类的实例
		Offices    offices    =    new    Offices();	//创建Offices类的实例
		Database database = new Database();		//数据库实例
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查用户是否登录
			Securitys_Manage_Login_Master();
			//如果第一次加载页面
			if(Page.IsPostBack == false)
			{
				//下拉菜单
				PersonShowmeid_Reload();//个人服务项目

				//刷新页面时提取后台数据
				Person_Showme_Reload();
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

		#region 检查管理员登录
		/// <summary>
		/// 检查管理员是否登录并具有相应的管理权限
		/// </summary>
		private void Securitys_Manage_Login_Master()
		{
			// After the name and code check, the rights string must contain the code 0300. Missing
			// values or a failed check clear the session and send the user to login; a missing
			// code goes to the error page.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string superName = Session["SuperName"].ToString();
				string superCode = Session["SuperCode"].ToString();
				string superSet  = Session["SuperSet"].ToString();

				//验证管理员身份
				if(offices.Security_Manage_Valid(superName, superCode) == true)
				{
					//没有该项管理权限
					if(superSet.IndexOf("0300") < 0) Response.Redirect("Error.aspx?Param=9001");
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

		private void Person_Showme_Reload()
		{
			//检索个人所选审核的自荐会员
			string showmeFlag,perid,showmeid,showmeDate,sql;
			// A missing or non-numeric Perid leaves this at 0, so the query looks up Perid 0.
			perid="0";
			if(Request.Params["Perid"]!=null)
				if(publics.IsNumeric(Request.Params["Perid"].ToString())==true)
					perid=publics.ReplaceString(Request.Params["Perid"].ToString());
			sql="Select Username,ShowmeFlag,Showmeid,ShowmeAds,ShowmeDate From [bst_Person_Basic] Where Perid="+perid.ToString();
			SqlDataReader sdr= database.ReaderRow(sql);
			if(sdr!=null)
			{
				// A null column converts to the same text as DBNull.Value and is skipped, which
				// leaves the control at its default.
				showmeFlag=sdr["ShowmeFlag"].ToString();
				if(showmeFlag!=System.DBNull.Value.ToString())rbn_ShowmeFlag.SelectedValue=showmeFlag;
				
				showmeid=sdr["Showmeid"].ToString();
				if(showmeid!=System.DBNull.Value.ToString())ddl_Showmeid.SelectedValue=showmeid;
				
				lbl_Username.Text=sdr["Username"].ToString();
				txt_ShowmeAds.Text=sdr["ShowmeAds"].ToString();
				showmeDate=sdr["ShowmeDate"].ToString();
				// The date is shown without its time, in the server culture's short date format.
				if(showmeDate!=System.DBNull.Value.ToString())txt_ShowmeDate.Text=Convert.ToDateTime(showmeDate).ToShortDateString();
				sdr.Close();
			}
		}

		#region 绑定―自荐服务项目
		/// <summary>
		/// 绑定―自荐服务项目
		/// </summary>
		private void PersonShowmeid_Reload()
		{
			//创建查询数据库
			string sql="Select Sid,ServiceName From [bst_Person_Showme] Order by Sid Asc";
	
			//数据库查询
			SqlDataReader sdr=database.ReaderRows(sql);
			// Each service becomes an item with ServiceName as its text and Sid as its value, in
			// ascending Sid order.
			while(sdr.Read())
			{
				ddl_Showmeid.Items.Add(new ListItem(sdr["ServiceName"].ToString(),sdr["Sid"].ToString()));
			}
			sdr.Close();
		}
		#endregion

		#region 更新会员自荐
		/// <summary>
		/// 处理自荐订单，更新会员个人资料
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{	

			string sql,perid="0";
			string showmeFlag,showmeAds,showmeid,termUnit,terms,showmeDate,showmeEndDate;
			string url=Request.CurrentExecutionFilePath.ToString();

			if(Request.Params["Perid"]!=null)
				if(publics.IsNumeric(Request.Params["Perid"].ToString())==true)
					perid=publics.ReplaceString(Request.Params["Perid"].ToString());
			// PrevUrl replaces the return address only when IsLocalUrl accepts it; otherwise the
			// browser returns to this page.
			if(Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString())) url = Request.Params["PrevUrl"].ToString();

			// The flag and the service id pass through Convert.ToInt32, so a non-integer selection
			// throws before any query runs.
			showmeFlag=Convert.ToInt32(rbn_ShowmeFlag.SelectedValue.ToString()).ToString();
			showmeAds=publics.ReplaceString(txt_ShowmeAds.Text.ToString());
			showmeid=Convert.ToInt32(ddl_Showmeid.SelectedValue.ToString()).ToString();
			
			DateTime date;
			// A date that cannot be parsed sets the error label and leaves the record unchanged.
			if(!DateTime.TryParse(publics.ReplaceString(txt_ShowmeDate.Text.ToString()), out date))
			{
				lbl_Error.Text="日期格式不正确！";
				return;
			}
			showmeDate=date.ToShortDateString();
			// The default end date is one month from today, not from the start date. A service
			// whose TermUnit is day, month or year replaces it with the start date plus Terms
			// units; for example, month with 3 gives start + 3 months. Any other unit, or no
			// service row, keeps the default.
			showmeEndDate=System.DateTime.Now.AddMonths(1).ToShortDateString();

			//查询自荐时间
			sql="Select TermUnit,Terms From [bst_Person_Showme] Where Sid="+showmeid.ToString();			
			SqlDataReader sdr= database.ReaderRow(sql);
			if(sdr!=null)
			{
				termUnit = sdr["TermUnit"].ToString();
				terms = sdr["Terms"].ToString();
				//得到终止时间
				switch(termUnit)
				{
					case "day":
						showmeEndDate=Convert.ToDateTime(showmeDate).AddDays(Convert.ToInt32(terms)).ToShortDateString();
						break;
					case "month":
						showmeEndDate=Convert.ToDateTime(showmeDate).AddMonths(Convert.ToInt32(terms)).ToShortDateString();
						break;
					case "year":
						showmeEndDate=Convert.ToDateTime(showmeDate).AddYears(Convert.ToInt32(terms)).ToShortDateString();
						break;
				}

				sdr.Close();
			}

			//创建执行数据库
			sql="Update [bst_Person_Basic] Set ShowmeFlag="+showmeFlag+",Showmeid="+showmeid+",ShowmeAds='"+showmeAds+"',ShowmeDate='"+showmeDate+"',ShowmeEndDate='"+showmeEndDate+"' Where Perid="+perid.ToString();	

			//执行SQL语句
			database.UpdateData(sql);
			
			// The return URL is escaped by ScriptString before it is placed inside the script's
			// string literal.
			Response.Write("<script>alert('操作成功！');location.href='"+ScriptString(url)+"';</script>");
		}	
		#endregion		

		private bool IsLocalUrl(string value)
		{
			return value.Length > 0 && value.IndexOf(':') < 0 && value.IndexOf('\\') < 0 && !value.StartsWith("//");
		}

		private string ScriptString(string value)
		{
			StringBuilder sb = new StringBuilder();
			foreach(char c in value)
			{
				if((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "/?=&.-_%,#".IndexOf(c) >= 0) sb.Append(c);
				else sb.Append("\\u" + ((int)c).ToString("x4"));
			}
			return sb.ToString();
		}
	}
}
