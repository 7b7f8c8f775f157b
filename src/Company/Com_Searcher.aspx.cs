/*
 * Shows the company account's saved-search list and lets entries be deleted. Page_Load reads site
 * parameters and checks login and permission, then SearcherList binds the rows from
 * Company_Searcher_List for the session's Comid and username. Searcher_ItemDataBound numbers each
 * row and marks agent rows. A Delete command removes the row keyed by the DataList's DataKeys and
 * recomputes SearcherNum on the account. The list is then rebound.
 */
namespace DranoVio.Company
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 类名：Com_Searcher
	/// 描述：检索收藏夹
	/// </summary>
	public class Com_Searcher : System.Web.UI.Page
	{
				#region 属性申明
		//公共属性(用于母版)
		public string pub_WebName;
		/// <summary>
		/// Filled by System_Parameter_Title for the page markup.
		/// </summary>
		public string pub_WebDomain;

		//控件声明
		protected System.Web.UI.WebControls.DataList lit_Searcher;
		#endregion
		//定义组件层类
		DranoVio.Components.Database dbc = new DranoVio.Components.Database();
		DranoVio.Components.CompanyDB bll = new DranoVio.Components.CompanyDB();

		#region 页面加载
		/// <summary>
		/// On the first request this runs parameters, then the login and permission check, then
		/// binding.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!this.Page.IsPostBack)
			{
				//读取公共设置
				System_Parameter_Title();
				//判断有没有登陆
				Login_Check_Company();
				//绑定数据
				SearcherList();
			}
		}
		#endregion

		#region 表格绑定
		#region 绑定数据
		//绑定
		private void SearcherList()
		{
			// The redirect ends the response, so the session values are read only when both are
			// present.
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			}
			string comid = Session["Comid"].ToString();
			string username = Session["comUsername"].ToString();

			//绑定数据
			DataView dv = bll.Company_Searcher_List(comid,username);
			lit_Searcher.DataSource = dv;
			lit_Searcher.DataBind();

			dv.Dispose();
		}
		#endregion

		#region 表格变量绑定
		protected void Searcher_ItemDataBound(object sender, DataListItemEventArgs e)
		{
			if(e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
			{
				Label lbl_Orderid;					//行号
				Label lbl_Agent;					//代理

				lbl_Orderid = (Label) e.Item.FindControl("lbl_Orderid");
				lbl_Agent = (Label) e.Item.FindControl("lbl_Agent");
				LinkButton btn_Delete;				//删除
				// The confirm makes the browser's onclick return false when cancelled, so no
				// Delete postback is sent.
				btn_Delete = (LinkButton) e.Item.FindControl("btn_Delete");

				//删除
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？')");

				// ItemIndex is zero-based, so rows are numbered 1, 2, 3 and so on.
				lbl_Orderid.Text = Convert.ToString(e.Item.ItemIndex+1);
				//是否代理客户
				string agentstate;
				// Column 4 holds the agent flag; only "1" shows a green tick, and any other value
				// shows a grey dash.
				agentstate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				if (agentstate=="1")
				{
					lbl_Agent.Text="√";
					lbl_Agent.ForeColor=System.Drawing.Color.Green;
				}
				else
				{
					lbl_Agent.Text="-";
					lbl_Agent.ForeColor=System.Drawing.Color.Gray;
				}
			}
		}
		#endregion
		#endregion

		#region 选择执行
		protected void Searcher_ItemCommand(object sender, DataListCommandEventArgs e)
		{
			string sqlexec,Mid;

			//验证权限
			if (Session["Comid"]==null || Session["comUsername"]==null)
			{
				Response.Redirect("../Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath);
			}
			string comid = Session["Comid"].ToString();
			string username = Session["comUsername"].ToString();
			// Single quotes are doubled because the username is embedded directly in the SQL text.
			string sqlusername = username.Replace("'","''");
			//分配用户关键字
			Mid = Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);
			//选择操作
			switch(e.CommandName.ToString())
			{
				case "Delete":		//删除
					long midvalue;
					// A key that is not a whole number deletes nothing, but the list is still
					// rebound.
					if (!long.TryParse(Mid, out midvalue))
					{
						break;
					}
					Mid = midvalue.ToString();
					// The delete is limited to rows of this company and username.
					sqlexec = "Delete [bst_Company_Searcher] Where Comid="+comid+" And Username='"+sqlusername+"' And Mid="+Mid;
					dbc.UpdateData(sqlexec);
					// SearcherNum is recounted from the remaining rows, so the stored total
					// matches the table after each delete.
					sqlexec = "Update [bst_Company_Account] Set SearcherNum=(Select Count(Mid) From [bst_Company_Searcher] Where Comid="+comid+" And Username='"+sqlusername.ToString()+"') Where Comid="+comid+" And Username='"+sqlusername+"'";
					dbc.UpdateData(sqlexec);
					break;
				default:
					break;
			}
			// Rebinding after every command makes the DataList show the current rows.
			SearcherList();
		}
		#endregion

		#region 系统设置
		//参数设置(读取设置的标题)
		private void System_Parameter_Title()
		{
			int parameterid = 0;
			DranoVio.Components.Systems systeminfo = new DranoVio.Components.Systems();
			SqlDataReader dr = systeminfo.System_Parameter_Title(parameterid.ToString());
			if (dr!=null)
			{
				//读取企业设置参数
				if (dr["WebState"].ToString()=="False")//暂停企业服务
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();	//当前名称
				pub_WebDomain = dr["WebDomain"].ToString();	//当前域名
				dr.Close();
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

		#region 验证登陆用户
		//判断登陆
		private void Login_Check_Company()
		{
			//验证权限
			if (Session["Comid"]==null || Session["comUsername"]==null || Session["comSetting"]==null || Session["comTerm"]==null)
			{
				// All four session keys are required here, while SearcherList rechecks only two.
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}

			//读取设置
			string SettingInfo;
			SettingInfo = Session["comSetting"].ToString();
			string Term = Session["comTerm"].ToString();
			//会员是否具备检索简历的能力
			if (SettingInfo.IndexOf("11")<0 || Term=="0")
			{
				// The same permission rule applies: comSetting must contain "11" and comTerm must
				// not be "0".
				Response.Redirect("../Public/Error.aspx?Param=2911&PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			}
		}
		#endregion
	}
}
