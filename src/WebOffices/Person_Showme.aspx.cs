/*
 * Shows members holding a self-recommendation service, 15 per page, and lets an administrator mail
 * or revoke the members that are checked. Page_Load runs the session permission check, then on a
 * first request PersonList_Reload builds the grid. The grid's ItemDataBound handler fills the
 * serial, service name and status of each row. The page number travels in the PageNo query value
 * and in txt_PageNo, and the button handlers redirect with it.
 */
using System;
using System.Data;
using System.Web.Security;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Person_Showme 的摘要说明
	/// </summary>
	public class Person_Showme : System.Web.UI.Page
	{
		protected Label    lbl_Page;
		protected HyperLink    hyl_First,    hyl_Prev,    hyl_Next,    hyl_Last;
		protected TextBox    txt_PageNo;
		protected Button   btn_GoPage;
		protected DataGrid grd_PersonList;
		protected Button   btn_NoShowme;
		protected Button   btn_SendMail,   btn_Auditing,   btn_Password;
		Publics    publics    =    new    Publics();		//创建Publics类的实例
		Offices    offices    =    new    Offices();		//创建Offices类的实例
		PersonDB   personDB=new PersonDB();		//创建Person类的实例
		Database database    = new Database();	//数据库实例
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查用户是否登录
			Securitys_Manage_Login_Master();
			//如果第一次加载页面
			if(Page.IsPostBack == false)
			{
				//刷新页面时提取后台数据
				PersonList_Reload();

				//绑定删除事件
				btn_NoShowme.Attributes.Add("onclick","return confirm('确认取消选中会员的自荐资格？');");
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
			// All three session values must exist and pass the Offices name and code check, or the
			// session is cleared and the user is sent to login. The rights string must also
			// contain the code 0304 somewhere in it, by a plain substring test. A one-argument
			// Redirect ends the response, so Page_Load goes no further for a rejected user.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string superName = Session["SuperName"].ToString();
				string superCode = Session["SuperCode"].ToString();
				string superSet  = Session["SuperSet"].ToString();

				//验证管理员身份
				if(offices.Security_Manage_Valid(superName, superCode) == true)
				{
					//没有该项管理权限
					if(superSet.IndexOf("0304") < 0) Response.Redirect("Error.aspx?Param=9001");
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
		
		/// <summary>
		/// PageNo is accepted only when it is numeric and between 1 and PageCount; otherwise page 1
		/// is used. For example, 40 rows give 3 pages: PageNo=3 shows rows 31 to 40, while PageNo=9
		/// shows page 1.
		/// </summary>
		private void PersonList_Reload()
		{
			//查询参数
			string showmeParam="0";

			//建立自荐个人资料列表
			DataView	dv = offices.Offices_Person_Showme(showmeParam);
			
			//定义并实例化一个PagedDataSource
			PagedDataSource pds = new PagedDataSource();
			
			//将数据视图dv的值赋给PagedDataSource的DataSource进行分页
			pds.DataSource = dv;
			
			//启用PagedDataSource的分页功能
			pds.AllowPaging = true;
			
			//设置每页数量为15 条记录
			pds.PageSize = 15;
			
			//默认显示第1 页
			int pageNo = 1;
			
			//如果请求中包含了变参PageNo则进行以下处理
			if(Request.Params["PageNo"] != null)
			{
				//取得请求的页码
				string pageParam = publics.ReplaceString(Request.Params["PageNo"].ToString());
				
				//判断最大页数，防止溢出
				if(publics.IsNumeric(pageParam) == true && Convert.ToInt32(pageParam) >= 1 && Convert.ToInt32(pageParam) <= pds.PageCount)  pageNo=Convert.ToInt32(pageParam);
			}
			
			//设置当前页索引
			pds.CurrentPageIndex = pageNo-1;
			
			//向页面上指定的控件赋页码相关的值
			lbl_Page.Text  = "共<font color=#ff0000>" +dv.Count  + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前<font color=#ff0000>" + pageNo + "</font>页";
			// This is set before DataBind because PersonList_ItemDataBound reads this box to
			// number the rows.
			txt_PageNo.Text= pageNo.ToString();


			//定义页面跳转的URL，如果不是首页则容许首页和前一页可用
			if(pds.IsFirstPage == false)
			{
				hyl_First.NavigateUrl= Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageNo-1);
			}
			else
			{
				//否则，当前页是首页，禁止“首页”和“前一页”功能的使用
				hyl_First.ForeColor  = Color.Gray;
				// On the first page these links get no URL and are only greyed; next and last are
				// treated the same way on the final page.
				hyl_Prev.ForeColor   = Color.Gray;
			}
			
			//如果不是尾页，则容许尾页和下一页可用
			if(pds.IsLastPage == false)
			{
				hyl_Next.NavigateUrl= Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageNo+1);
				hyl_Last.NavigateUrl= Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
			}
			else
			{
				//否则，当前页是尾页，禁止“尾页”和“下一页”功能
				hyl_Next.ForeColor  = Color.Gray;
				hyl_Last.ForeColor  = Color.Gray;
			}

			//在表格中显示
			grd_PersonList.DataSource =  pds;
			grd_PersonList.DataBind();
			dv.Dispose();
		}

		/// <summary>
		/// Header and footer items have a negative ItemIndex, so only data rows are filled.
		/// </summary>
		protected void PersonList_ItemDataBound(object sender ,DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				//保存变参值
				string showmeid;
				string showmeStartDate;
				string showmeEndDate;

				//获取DataGrid绑定值
				showmeid   = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				// Columns are taken by position, 6, 7 and 8, as the service id, start date and end
				// date, so any change to the column order of the source shifts these values.
				showmeStartDate= ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				showmeEndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

				//保存DataGrid行变参值
				int pageNo = 1;
				
				// The serial is (page − 1) × 15 + ItemIndex + 1, so the first row of page 3 shows
				// 31; the 15 must match PageSize in PersonList_Reload.
				if(publics.IsNumeric(txt_PageNo.Text.ToString())) pageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
								
				//绑定序列号
				e.Item.Cells[0].Text = Convert.ToString((pageNo-1)*15+e.Item.ItemIndex+1);
			
				//得到自荐服务名称
				e.Item.Cells[3].Text= personDB.Person_Showme_Name(showmeid);				

				//自荐服务是否过期
				if(Convert.ToDateTime(showmeStartDate).Date <= System.DateTime.Now.Date && Convert.ToDateTime(showmeEndDate).Date >= System.DateTime.Now.Date)
				{
					// A row counts as current when today lies between its start and end dates
					// inclusive, comparing dates only; other rows get the red text.
					e.Item.Cells[7].Text="正常";
				}
				else
				{
					e.Item.Cells[7].Text="过期";
					e.Item.Cells[7].ForeColor =Color.Red;
				}
			}
		}

		/// <summary>
		/// Range checking is left to PersonList_Reload on the next request.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			//过滤输入的页码
			string pageNo = publics.ReplaceString(txt_PageNo.Text.ToString());

			//使用Response处理跳转
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pageNo.ToString());
		}

		#region 发送邮件
		/// <summary>
		/// 向选中的会员发送邮件
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			// Checked keys form a comma list: members 12 and 35 give ',12,35', which Substring(1)
			// trims to '12,35'.
			string checkidid="";
			int i;
			int perid;
			CheckBox chk_Perid;

			for(i=0;i<grd_PersonList.Items.Count;i++)
			{
				perid= Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				chk_Perid=(CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				if(chk_Perid.Checked==true)checkidid=checkidid+","+perid.ToString();
			}
			if(checkidid.Length > 0) checkidid=checkidid.Substring(1);
			else
			{
				// With nothing checked, a script shows an alert and steps the browser back, and no
				// redirect happens.
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			// The '?PageNo=n' inside PrevUrl is not encoded, so '&Param=' arrives as its own query
			// value carrying the id list.
			Response.Redirect("Person_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+checkidid);
		}
		#endregion

		#region 取消个人自荐
		/// <summary>
		/// 取消会员的自荐资格
		/// </summary>
		protected void btn_NoShowme_Click(object sender, System.EventArgs e)
		{
			//定义并初始临时变量
			string sql;
			// Each checked member gets its own update, which sets ShowmeFlag to 0 and nulls the
			// other showme columns; a null ShowmeDate also keeps the member out of the
			// Person_Showme_Auditing list. The redirect keeps the page number, which falls back to
			// 1 if that page no longer exists.
			int i;
			int perid;
			
			//定义变参控件
			CheckBox    chk_Perid;
		
			for(i=0;i<grd_PersonList.Items.Count;i++)
			{
				//取得KeyFiled字段(Perid)和CheckBox控件
				perid  = Convert.ToInt32(grd_PersonList.DataKeys[i].ToString());
				chk_Perid= (CheckBox)grd_PersonList.Items[i].FindControl("chk_Perid");
				
				//如果用户选择了该会员则赋其会员ID值
				if(chk_Perid.Checked==true)
				{
					//切换成需执行的SQL语句
					sql="Update [bst_Person_Basic] Set ShowmeFlag=0,Showmeid=Null,ShowmeAds=Null,ShowmeDate=Null,ShowmeEndDate=Null Where Perid="+perid.ToString();

					//执行SQL语句
					database.UpdateData(sql);
				}
			}
			
			//完成操作后刷新列表
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion		
	}
}
