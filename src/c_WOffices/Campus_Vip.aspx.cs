/*
 * Lists the paid campus members for the session's Subid, 15 per page, with paging driven by the
 * PageNo query parameter. Each row gets a running number, a student count that links to the
 * student list when it is not zero, and a status worked out from its begin and end dates. The
 * buttons act on the checked rows: one sets them back to the level-1 service terms, one deletes
 * them, and two redirect with their Camids joined by commas. Grid items are bound only on first
 * load, so the postback handlers read the checkboxes and DataKeys restored from view state. Every
 * action returns to the page number held in txt_PageNo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	public class Campus_Vip : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_NoVip;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_CampusList;

		public string pub_Subid;
		Publics _pub = new Publics();
		Database _db = new Database ();
		Systems _sys = new Systems ();
		Offices _dbof = new Offices();
		CampusDB _cmpDB = new CampusDB();
		
		#region 网页加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"] == null ) Response.Redirect ("Login.aspx");
			pub_Subid =Session["Subid"].ToString();

			//检查管理员登录
			Check_Administrator ();
			if (!this.Page.IsPostBack) 
			{
				Contrl_CampusListDataGrid (); //绑定会员列表
				btn_NoVip.Attributes.Add("onclick","return confirm('确认取消选中会员的收费资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#endregion
		
		#region 检查管理员登录
		private void Check_Administrator ()
		{
			if (Session["SuperName"]!=null && Session["Subid"]!=null) 
			{
				String username = Session["SuperName"].ToString();
				String pp = Session["Subid"].ToString();
				if (!_dbof.System_Subweb_Valid(username, pp)) Response.Redirect ("Login.aspx");
				else 
				{
				}
			}
			else Response.Redirect ("Login.aspx");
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

		#region 会员列表
		/// <summary>
		/// PageNo is accepted only when it is numeric and between 1 and PageCount, otherwise page 1
		/// is shown. For example, 40 rows give 3 pages, so PageNo=5 falls back to 1.
		/// </summary>
		private void Contrl_CampusListDataGrid ()
		{			
			string strSubid = pub_Subid;
			DataView dv = _dbof.Offices_Campus_Vip (strSubid);

			PagedDataSource objPds = new PagedDataSource ();
			objPds.DataSource = dv;
			objPds.AllowPaging = true;
			objPds.PageSize =15;
			
			int tempPage = 1;
			string tempStr;

			if (Request.Params["PageNo"]!=null)
			{
				tempStr = _pub.ReplaceString(Request.Params["PageNo"].ToString());
				if (_pub.IsNumeric (tempStr) && Convert.ToInt32(tempStr) >=1 && Convert.ToInt32(tempStr) <=objPds.PageCount) tempPage=Convert.ToInt32(tempStr);
			}

			// PageNo is 1-based, while CurrentPageIndex is 0-based.
			objPds.CurrentPageIndex = tempPage-1;
			
			lbl_Page.Text = "共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+tempPage.ToString()+"</font>页";
			// Must be set before DataBind, because CampusList_ItemDataBound reads the page number
			// from this box to number the rows.
			txt_PageNo.Text = tempPage.ToString();
			
			// On the first page, First and Prev get no URL and are only greyed out. Next and Last
			// work the same way on the last page.
			if (!objPds.IsFirstPage) 
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+Convert.ToString((tempPage-1));
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage) 
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+Convert.ToString((tempPage+1));
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo="+objPds.PageCount.ToString();
			}
			else		
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}

			//绑定控件			
			grd_CampusList.DataSource=objPds;
			grd_CampusList.DataBind();

			dv.Dispose();
		}
		
		//绑定会员列表行
		protected void CampusList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are handled.
			if (e.Item.ItemIndex >= 0)
			{
				Label StudentCount=(Label)e.Item.FindControl("lbl_StudentCount");

				// Columns 0, 5 and 6 of the source row are read by position as the Camid, begin
				// date and end date.
				string p_Camid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();				
				string p_begindate = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string p_enddate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();

				int tempPage = 1; 
				if (_pub.IsNumeric(txt_PageNo.Text.ToString())) tempPage = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Numbers rows across pages, and the 15 must match PageSize. For example, page 2
				// with ItemIndex 3 gives (2-1)*15+3+1 = 19.
				e.Item.Cells[0].Text = Convert.ToString((tempPage-1)*15+e.Item.ItemIndex+1);
				
				#region 统计数目信息
				// Runs one count query per grid row.
				string strSQL="Select Count(*) From [bst_Campus_Student] Where Camid="+p_Camid.ToString();
				SqlDataReader cDR = _db.ReaderRow (strSQL);
				if (cDR!=null) 
				{
					string str = cDR.GetValue(0).ToString();
					if (str=="0") 
						StudentCount.Text = str;
					else
						StudentCount.Text = "<a href=Campus_Student_User.aspx?Camid=" + p_Camid + " class=uline>"
							+ str + "</a>";
				}
				cDR.Close();
				#endregion
				
				#region 统计服务状态
				// Status is normal when today falls between the begin and end dates, counting both
				// ends and ignoring time of day. Otherwise Cells[8] shows the expired text in red.
				if (Convert.ToDateTime(p_begindate).Date<=System.DateTime.Now.Date && Convert.ToDateTime(p_enddate).Date>=System.DateTime.Now.Date) 
					e.Item.Cells[8].Text="正常";
				else
				{
					e.Item.Cells[8].Text="过期";
					e.Item.Cells[8].ForeColor=Color.Red;
				}
				#endregion
			}
		}
		#endregion

		#region 事件服务
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string tempPage = _pub.ReplaceString (txt_PageNo.Text.ToString());
			// The raw text is passed on, and Contrl_CampusListDataGrid turns any invalid or
			// out-of-range number into page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo="+tempPage.ToString());
		}		
		#endregion

		#region 会员取消VIP权限
		/// <summary>
		/// Level 1, 3 units of "month" and 3 students are the defaults, used only when
		/// Campus_Service_Read returns no row. Otherwise the row's Setting, Terms, TermUnit and
		/// StudentNum replace them.
		/// </summary>
		protected void btn_NoVip_Click(object sender, System.EventArgs e)
		{
			string tmp = "";

			string UserSetting = "month";
			string CampusSetting = "";
			int p_UserLevel = 1;
			int p_Terms = 3; string p_TermUnit = UserSetting;
			int p_StudentNum = 3;
			SqlDataReader cDR = _cmpDB.Campus_Service_Read(p_UserLevel.ToString());
			if (cDR.Read())
			{
				CampusSetting = cDR["Setting"].ToString();
				p_Terms = Convert.ToInt32(cDR["Terms"].ToString());
				p_TermUnit = cDR["TermUnit"].ToString();
				p_StudentNum = Convert.ToInt32(cDR["StudentNum"].ToString());
			}
			cDR.Close();

			for (int i=0;i < grd_CampusList.Items.Count;i++) 
			{
				// DataKeys[i] holds row i's key, parsed as an integer Camid.
				int p_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if (chk_camid.Checked) 
				{
					#region 统计会员资格
					tmp="Select UserLevel From [bst_Campus_Account] Where Camid="+p_Camid.ToString();
					cDR = _db.ReaderRow (tmp);
					if (cDR!=null) 
					{
						// TermUnit is written unquoted into DateAdd, so it must be a SQL Server
						// datepart such as month. With Terms 3 the new EndDate is three months
						// after now. The update runs only when the account lookup returns a
						// reader.
						tmp="Update [bst_Campus_Account] Set UserLevel="+p_UserLevel.ToString()+",UserSetting='"+CampusSetting+"',BeginDate=Getdate(),EndDate=DateAdd("+p_TermUnit+","+p_Terms+",Getdate()),StudentNum="+p_StudentNum.ToString()+" Where Camid="+p_Camid.ToString();
						_db.UpdateData(tmp);
					}
					if (cDR!=null)
						cDR.Close();
					#endregion
				}				
			}
			
			// Reloads the same page so the grid shows the new state.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region 信件密码
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			//获取会员参数
			string param = "";
			// Collects the checked Camids, then the next step strips the leading comma, for
			// example ",12,15" becomes "12,15".
			for (int i=0;i < grd_CampusList.Items.Count;i++) 
			{
				int p_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if (chk_camid.Checked) param=param + ","+p_Camid.ToString();
			}
			// With nothing checked it alerts and goes back. Otherwise it redirects with PrevUrl
			// holding this path plus "?PageNo=n", and Param as a separate query value.
			if (param.Length>0) 
				param = param.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			//跳转
			Response.Redirect("Campus_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+param);
		}
		#endregion

		#region 群发信件
		/// <summary>
		/// Same selection and redirect pattern as btn_Password_Click, but the target is
		/// Campus_SendMail.aspx.
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			//获取会员参数
			string param = "";
			for (int i=0;i < grd_CampusList.Items.Count;i++) 
			{
				int p_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if (chk_camid.Checked) param=param + ","+p_Camid.ToString();
			}
			if (param.Length>0) 
				param = param.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			//跳转
			Response.Redirect("Campus_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+param);
		}
		#endregion

		#region 删除记录
		/// <summary>
		/// Calls Offices_Campus_Delete once for each checked row. If the current page no longer
		/// exists after the reload, the list falls back to page 1.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i < grd_CampusList.Items.Count;i++) 
			{
				int tmp_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				
				if (chk_camid.Checked) _dbof.Offices_Campus_Delete(tmp_Camid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo="+txt_PageNo.Text.ToString()); //重新载入			        
		}
		#endregion
	}
}
