/*
 * Shows an admin the campus members that belong to the current session's Subid, 15 per page, and
 * runs bulk actions on the rows whose checkbox is ticked. Page_Load sends the user to Login.aspx
 * unless the session holds both Subid and SuperName and Offices.System_Subweb_Valid accepts them.
 * On the first request it binds the grid, and CampusList_ItemDataBound fills in each row's number,
 * its student count and its status. Each button handler walks the grid items and pairs each one
 * with its DataKeys entry to get the Camid. It then redirects back to the page number held in
 * txt_PageNo, or on to a form that receives the chosen ids.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
namespace DranoVio.c_WOffices
{
	/// <summary>
	/// Campus_Free 的摘要说明。
	/// </summary>
	public class Campus_Free : System.Web.UI.Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_Delete;
		protected Button btn_SendMail;
		protected Button btn_NoAuditing;
		protected Button btn_Password;
		protected DataGrid grd_CampusList;
		/// <summary>
		/// Reset from Session["Subid"] on every request and used to choose which member list is
		/// loaded.
		/// </summary>
		public string pub_Subid;
        Publics DranoVio = new Publics();
        Offices Offices = new Offices();
        Systems Systems = new Systems();
        Database DataBase = new Database();
        CampusDB CampusDB = new CampusDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查身份和权限
			if(Session["Subid"] == null) Response.Redirect("Login.aspx");
			// If Session["Subid"] was null, the Redirect above has already ended the request, so
			// this line does not run for a missing session.
			pub_Subid = Session["Subid"].ToString();
			System_Subweb_Valid();
			if(!Page.IsPostBack) 
			{
				Offices_Campus_Free();
				// The confirm dialogs are added to the control attributes only on the first
				// request. Those attributes are kept in view state, so they still apply after a
				// postback. When the user cancels the dialog, the onclick returns false and the
				// postback does not happen.
				btn_NoAuditing.Attributes.Add("onclick","return confirm('确认取消选中会员的试用资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}		
		}
		
		//检测管理员的身份和修改权限
		private void System_Subweb_Valid()
		{
			// Both session values must be present, and the Offices check must pass for that pair;
			// otherwise the page redirects to the login page.
			if(Session["SuperName"] != null && Session["Subid"] != null)
			{
				string pub_SuperName = Session["SuperName"].ToString();
				string pub_Subid = Session["Subid"].ToString();
				if(!Offices.System_Subweb_Valid(pub_SuperName,pub_Subid)) Response.Redirect("Login.aspx");
			}
            else { Response.Redirect("Login.aspx"); }
            
		}		

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load is attached before the
			// page goes on with its lifecycle.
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
		
/*自定义方法函数部分开始==============================================================================*/ 
		//显示院校会员列表
		private void Offices_Campus_Free()
		{
			string pub_Subid = this.pub_Subid;
            // The DataView goes through a PagedDataSource, so the grid shows only one 15-row slice
            // of the full result.
            DataView mydata = Offices.Offices_Campus_Free(pub_Subid); 
			PagedDataSource objPds = new PagedDataSource();
			objPds.DataSource =	mydata;
			objPds.AllowPaging = true;
			objPds.PageSize = 15;

			//页面初始化
			int page_num = 1;
			string pub_PageNo;
			//获取指定的页码
			if(Request.Params["PageNo"] != null)
			{
				pub_PageNo = DranoVio.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is not numeric, is below 1 or is above PageCount leaves the page
				// at 1. For example, PageNo=9 with 4 pages shows page 1.
				if(DranoVio.IsNumeric(pub_PageNo) && Convert.ToInt32(pub_PageNo)>=1 && Convert.ToInt32(pub_PageNo)<=objPds.PageCount) page_num = Convert.ToInt32(pub_PageNo);
			}
			//启动分页
			objPds.CurrentPageIndex = page_num-1;
			//设置控件
			lbl_Page.Text = "共<font color=#ff0000>" + mydata.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + page_num.ToString() + "</font>页";
			// This must be set before DataBind below, because CampusList_ItemDataBound reads
			// txt_PageNo to number the rows.
			txt_PageNo.Text = page_num.ToString();
			//判断是否开启分页导航链接
			if(!objPds.IsFirstPage)
			{
				// The First and Prev links get a target only when the current page is not the
				// first one. On page 1 they stay greyed out and have no NavigateUrl.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(page_num-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			// Next and Last are handled the same way at the other end: Last points to PageCount,
			// and both are greyed out on the final page.
			if(!objPds.IsLastPage) 
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(page_num+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds.PageCount.ToString();			
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;			
			}
			//绑定列表
        	grd_CampusList.DataSource = objPds;
        	grd_CampusList.DataBind();
			// The grid has already taken its rows in DataBind above, so the view is no longer
			// needed after this point.
			mydata.Dispose();
		}
	
		protected void CampusList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have an ItemIndex below zero, so only data rows are handled.
			if(e.Item.ItemIndex >= 0)
			{
				Label lbl = (Label)e.Item.FindControl("lbl_StudentCount");
				// Columns are read by position: column 0 is the Camid, and columns 5 and 6 are the
				// start and end dates of the validity period.
				string pub_Camid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string pub_StudentCount;
				string pub_AuditingData = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_EndDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				int page_num = 1;
				if(DranoVio.IsNumeric(txt_PageNo.Text.ToString()))	page_num = Convert.ToInt32(txt_PageNo.Text.ToString());
				// The row number keeps counting across pages. For example, on page 3 the row at
				// index 4 shows (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((page_num-1)*15 + e.Item.ItemIndex+1);
				//统计学生数量
				string sql ="Select Count(*) From [bst_Campus_Student] Where Camid="+pub_Camid;
				SqlDataReader Read = DataBase.ReaderRow(sql);	
				if(Read != null)
				{
					pub_StudentCount = Read.GetValue(0).ToString();
					// A count of zero is shown as plain text. Any other count becomes a link to
					// Campus_Student_User.aspx for that Camid.
					if(pub_StudentCount == "0")	lbl.Text = pub_StudentCount;
					else	lbl.Text = "<a href=Campus_Student_User.aspx?Camid="+pub_Camid+" class=uline>"+pub_StudentCount+"</a>";
				}
				Read.Close();
				//检测是否过期
				if(Convert.ToDateTime(pub_AuditingData).Date <= System.DateTime.Now.Date && Convert.ToDateTime(pub_EndDate).Date >= System.DateTime.Now.Date)
				{
					e.Item.Cells[7].Text = "正常";
				}
				else
				{
					e.Item.Cells[7].Text = "过期";
					e.Item.Cells[7].ForeColor = Color.Red;
				}
			}
		}
	
		//页面分页跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pub_PageNo = DranoVio.ReplaceString(txt_PageNo.Text.ToString());
			// The typed page number is passed on without a range check here. Offices_Campus_Free
			// checks it on the next load and falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pub_PageNo.ToString());
		}
		
		//取消选中会员的试用资格
		protected void btn_NoAuditing_Click(object sender, System.EventArgs e)
		{
			string sql;
			string pub_Class = "month";
			string pub_Setting = "";
			int pub_UserLevel = 0;
			// If no service row exists for level 0, these defaults stand: level 0, an empty
			// setting, and a term of 2 months with no student quota.
			int pub_Valid = 2;
			int pub_StudentNum = 0;
			//修复试用会员的权限参数
			SqlDataReader Read = CampusDB.Campus_Service_Read(pub_UserLevel.ToString());
			if(Read.Read())
			{
				pub_Setting = Read["Setting"].ToString();
				pub_Valid = Convert.ToInt32(Read["Terms"].ToString());
				pub_Class = Read["TermUnit"].ToString();
				pub_StudentNum = Convert.ToInt32(Read["StudentNum"].ToString());
			}
			Read.Close();
			//更新被选中的记录
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked==true)
				{
					//检测会员账户
					sql = "Select UserLevel From [bst_Campus_Account] Where Camid="+Camid.ToString();
					SqlDataReader reader = DataBase.ReaderRow(sql);
					// The update runs only for members that already have a row in
					// bst_Campus_Account.
					if(reader != null)
					{
						// The member is moved to level 0 with its period restarting now. EndDate
						// adds Terms units of TermUnit. For example, TermUnit month with Terms 2
						// ends two months from now. Quotes in the setting are doubled so it stays
						// one SQL string literal.
						sql = "Update [bst_Campus_Account] Set UserLevel="+pub_UserLevel.ToString()+",UserSetting='"+pub_Setting.Replace("'","''")+"',BeginDate=Getdate(),EndDate=DateAdd("+pub_Class+","+pub_Valid+",Getdate()),StudentNum="+pub_StudentNum+" Where Camid="+Camid.ToString();
						DataBase.UpdateData(sql);
					}
					if(reader != null)
						reader.Close();
				}
			}
			//页面定向跳转
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
		//修改密码
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string pub_Param = "";
			int i,Camid;
			CheckBox chk_Camid;
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				// Each ticked Camid is added after a comma. Ticking 5 and 9 gives ",5,9".
				if(chk_Camid.Checked==true)	pub_Param = pub_Param+","+Camid.ToString();
			}
			if(pub_Param.Length > 0)
			{
				// The leading comma is dropped, so ",5,9" becomes "5,9".
				pub_Param = pub_Param.Substring(1);
			}
			else
				{Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");return;}
			// PrevUrl holds this page's path and its own "?PageNo=" part. Param follows after "&"
			// and becomes a separate query parameter of the Campus_Password.aspx URL.
			Response.Redirect("Campus_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+pub_Param);
		}
		
		//通知会员
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string pub_Param = "";
			int i,Camid;
			CheckBox chk_Camid;
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked==true)	pub_Param = pub_Param+","+Camid.ToString();
			}
			if(pub_Param.Length > 0)
			{
				pub_Param = pub_Param.Substring(1);
			}
			else
			{Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");return;}
			// This builds the id list and return address the same way as btn_Password_Click, but
			// opens Campus_SendMail.aspx.
			Response.Redirect("Campus_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+pub_Param);
		}
		
		//删除选中的记录
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked==true)
				{
					// Each ticked member is deleted by its own call to Offices_Campus_Delete. The
					// page then redirects back to the same page number.
					Offices.Offices_Campus_Delete(Camid.ToString());	
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
/*自定义方法函数部分结束==============================================================================*/
	}
}
