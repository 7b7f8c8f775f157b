/*
 * Shows a paged list of VIP training accounts and applies actions to the rows ticked in the grid.
 * InitList loads the rows, picks the page from the PageNo query value, sets the navigation links
 * and binds the grid. It writes the page number to txt_PageNo before binding, because the per-row
 * handler reads it back to number rows. The action handlers read each ticked row's id from
 * DataKeys. They then redirect back to the same page number, or pass a comma-separated id list to
 * the password or mail page.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using DranoVio.Components;

	/// <summary>
	///		Train_Vip 的摘要说明。
	/// </summary>
	public class Train_Vip : System.Web.UI.Page {
		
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
		protected System.Web.UI.WebControls.DataGrid grd_TrainList;

		// 使用自定义组件
		private Publics			bsPub		= new Publics();
		private Offices			bsOff		= new Offices();
		private Systems			bsSys		= new Systems();
		private Database		bsDB		= new Database();
		private TrainDB			bsTra		= new TrainDB();

		/// <summary>
		/// 页面事件 Page_Load
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			// 验证登录
			UserValid();
			if(!Page.IsPostBack) {
				InitList();

				btn_NoVip.Attributes.Add("onclick","return confirm('确认取消选中会员的收费资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// 验证登录
		/// </summary>
		private void UserValid() {
			// Same login rules as the other office pages. Here SuperSet must contain "0502", or
			// the user goes to the error page.
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) {
				string SuperName = Session["SuperName"].ToString();
				string SuperCode = Session["SuperCode"].ToString();
				string SuperSet = Session["SuperSet"].ToString();
				if(bsOff.Security_Manage_Valid(SuperName,SuperCode)) {
					if(SuperSet.IndexOf("0502") < 0)
						Response.Redirect("Error.aspx?Param=9001");
				}
				else {
					Session.Abandon();
					Response.Redirect("Login.aspx");
				}
			}
			else {
				Session.Abandon();
				Response.Redirect("Login.aspx");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e) {
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 初始化列表
		/// </summary>
		private void InitList() {
			string M_KeyIndex = "0";

			// 取得数据表
			DataView dv = bsOff.Offices_Train_Vip(M_KeyIndex);

			// 数据源
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = dv;
			pds.AllowPaging = true;
			pds.PageSize = 15;
			int curpage = 1;

			// 赋值当前页码
			if(Request.Params["PageNo"] != null) {
				string M_CurPage = bsPub.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo must be numeric and between 1 and PageCount, or page 1 is used. With 31
				// rows there are 3 pages, so PageNo=5 shows page 1.
				if(bsPub.IsNumeric(M_CurPage) && System.Convert.ToInt32(M_CurPage) >= 1 && System.Convert.ToInt32(M_CurPage) <= pds.PageCount)
					curpage = System.Convert.ToInt32(M_CurPage);
			}

			pds.CurrentPageIndex = curpage-1;
			lbl_Page.Text = "共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+curpage.ToString()+"</font>页";
			txt_PageNo.Text = curpage.ToString();

			// On the first page the First and Prev links get no URL and are greyed. The last page
			// does the same for Next and Last.
			if(!pds.IsFirstPage) {
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(curpage-1);
			}
			else {
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}

			if(!pds.IsLastPage) {
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(curpage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount.ToString();
			}
			else {
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}

			// 绑定列表
			grd_TrainList.DataSource = pds;
			grd_TrainList.DataBind();
			dv.Dispose();
		}

		/// <summary>
		///	每行绑定
		/// </summary>
		protected void TrainList_ItemDataBound(Object sender, DataGridItemEventArgs e) {
			// Only data rows have ItemIndex of 0 or more. Header and footer items are skipped.
			if(e.Item.ItemIndex >= 0) {
				Label lbl_LessonCount;
				string sqlText;
				string LessonCount;

				lbl_LessonCount = (Label)e.Item.FindControl("lbl_LessonCount");
				
				// Columns are read by position: 0 is the account id, 5 the begin date, 6 the end
				// date. This depends on the column order of the view.
				string canswerid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string BeginDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				
				int curpage = 1;
				if(bsPub.IsNumeric(txt_PageNo.Text.ToString()))
					curpage = System.Convert.ToInt32(txt_PageNo.Text.ToString());
				
				// The row number continues across pages. On page 2 the first row shows
				// (2-1)*15+0+1 = 16, so the 15 must match PageSize.
				e.Item.Cells[0].Text = System.Convert.ToString(((curpage-1)*15+e.Item.ItemIndex+1));
				
				sqlText = "Select Count(*) From [bst_Train_Lesson] Where Traid="+canswerid.ToString();
				SqlDataReader sdr = bsDB.ReaderRow(sqlText);
				if(sdr != null) {
					LessonCount = sdr.GetValue(0).ToString();
					// A zero count is shown as plain text. Any other count links to the lesson
					// page for that account.
					if(LessonCount == "0")
						lbl_LessonCount.Text = LessonCount;
					else
						lbl_LessonCount.Text = "<a href=Train_Lesson_User.aspx?Traid="+canswerid+" class=uline>"+LessonCount+"</a>";
				}
				sdr.Close();

				// "正常" appears when today falls between the begin and end dates, both days
				// included and compared by date only. Otherwise the cell shows "过期" in red.
				if(System.Convert.ToDateTime(BeginDate).Date <= System.DateTime.Now.Date) {
					if(System.Convert.ToDateTime(EndDate).Date >= System.DateTime.Now.Date) {
						e.Item.Cells[7].Text = "正常";
						return;
					}
				}
				e.Item.Cells[7].Text = "过期";
				e.Item.Cells[7].ForeColor = Color.Red;
			}
		}

		/// <summary>
		/// 翻页
		/// </summary>
		protected void btn_GoPage_Click(object sender,System.EventArgs e) {
			// The typed page number is passed on unchecked, and InitList validates it on the next
			// load.
			string M_CurPage = bsPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+M_CurPage.ToString());
		}

		/// <summary>
		/// 取消收费
		/// </summary>
		protected void btn_NoVip_Click(object sender,System.EventArgs e) {
			string sqlText;
			// These defaults apply if no service row exists for level 1: a unit of "month", 2
			// terms and 0 lessons.
			string s_VipName = "month";
			string s_VipSetting = "";
			int s_UserLevel = 1;
			int s_Terms = 2;
			int s_LessonNum = 0;
			
			// 服务价格
			SqlDataReader Service_sdr = bsTra.Train_Service_Read(s_UserLevel.ToString());
			if(Service_sdr.Read()) {
				s_VipSetting = Service_sdr["Setting"].ToString();
				s_Terms = System.Convert.ToInt32(Service_sdr["Terms"].ToString());
				s_VipName = Service_sdr["TermUnit"].ToString();
				s_LessonNum = System.Convert.ToInt32(Service_sdr["LessonNum"].ToString());
			}
			Service_sdr.Close();

			for(int i=0;i<grd_TrainList.Items.Count;i++) {
				int id = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox ckb = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(ckb.Checked) {
					sqlText = "Select UserLevel From [bst_Train_Account] Where Traid="+id.ToString();
					SqlDataReader sdr = bsDB.ReaderRow(sqlText);
					if(sdr != null) {
						// Each ticked account is reset to level 1 with that service's settings.
						// The term unit becomes the DateAdd datepart, so "month" with 2 terms sets
						// EndDate two months from now.
						sqlText = "Update [bst_Train_Account] Set UserLevel="+s_UserLevel.ToString()+",UserSetting='"+s_VipSetting+"',BeginDate=Getdate(),EndDate=DateAdd("+s_VipName+","+s_Terms+",Getdate()),LessonNum="+s_LessonNum+" Where Traid="+id.ToString();
						bsDB.UpdateData(sqlText);
					}
					if(sdr != null) sdr.Close();
				}
			}
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// 重设密码
		/// </summary>
		protected void btn_Password_Click(object sender,System.EventArgs e) {
			string Param = "";
			for(int i=0;i<grd_TrainList.Items.Count;i++) {
				int id = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox ckb = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				// Ticked ids form a list such as ",3,7", and the leading comma is trimmed below.
				if(ckb.Checked)
					Param = Param + "," + id.ToString();
			}

			if(Param.Length > 0)
				Param = Param.Substring(1);
			else {
				// With nothing ticked, the user gets an alert and is sent back instead of being
				// redirected.
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			Response.Redirect("Train_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		/// <summary>
		/// 发送邮件
		/// </summary>
		protected void btn_SendMail_Click(object sender,System.EventArgs e) {
			string Param = "";
			for(int i=0;i<grd_TrainList.Items.Count;i++) {
				int id = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox ckb = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(ckb.Checked)
					Param = Param + "," + id.ToString();
			}
			
			if(Param.Length > 0)
				Param = Param.Substring(1);
			else {
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		/// <summary>
		/// 删除记录
		/// </summary>
		protected void btn_Delete_Click(object sender,System.EventArgs e) {
			for(int i=0;i<grd_TrainList.Items.Count;i++) {
				int id = System.Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox ckb = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				// Deletes each ticked account through Offices_Train_Delete, then returns to the
				// same page number.
				if(ckb.Checked)
					bsOff.Offices_Train_Delete(id.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
