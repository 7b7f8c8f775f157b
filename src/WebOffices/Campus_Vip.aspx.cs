/*
 * Shows a paged list of paying campus members and runs actions on the checked rows. verify_User
 * guards every request. On the first load, get_CampusUserData binds fifteen rows per page for the
 * PageNo parameter, and CampusList_ItemDataBound fills each row's number, student count and expiry
 * status. The action buttons read the checkboxes from the grid rebuilt on postback. They reset
 * membership, forward the ids to the password or mail page, or delete. After that they redirect
 * back to the page number in txt_PageNo.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
//--扩展引用
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;
using System.Drawing;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Campus_Vip 的摘要说明。
	/// </summary>
	public class Campus_Vip : System.Web.UI.Page
	{
		///--Webcontrol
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

		///--类实例化
		Publics publics = new Publics();
		Offices offices = new Offices();
		Systems systems = new Systems();
		Database database = new Database();
		CampusDB campusDB = new CampusDB();

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The same check as other management pages, but it requires the "0402" code in
			// SuperSet.
			verify_User();
			if (!this.Page.IsPostBack) 
			{get_CampusUserData();
				// A confirm that returns false cancels the click, so no postback or change
				// happens.
				btn_NoVip.Attributes.Add("onclick","return confirm('确认取消选中会员的收费资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region "用户安全验证"
		//--用户安全验证
		private void verify_User()
		{
			if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string Session_Super_Name=Session["SuperName"].ToString();
				string Session_Super_Code=Session["SuperCode"].ToString();
				string Session_Super_Set=Session["SuperSet"].ToString();
				if (offices.Security_Manage_Valid(Session_Super_Name,Session_Super_Code))
				{
					// The credentials are valid but the "0402" code is missing, so the user goes
					// to the error page.
					if (Session_Super_Set.IndexOf("0402")<0) Response.Redirect("Error.aspx?Param=9001");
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

		#region "Web 窗体设计器生成的代码"
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region "数据绑定"
		//--用户列表
		private void get_CampusUserData()
		{
			string var_Scope="0";
			// "0" is the scope passed to Offices_Campus_Vip for this list.
			System.Data.DataView PageDataView = offices.Offices_Campus_Vip(var_Scope);
	   
			PagedDataSource objPds1 = new PagedDataSource();
			objPds1.DataSource = PageDataView;
			objPds1.AllowPaging = true;
			// The 15 here must match the 15 in CampusList_ItemDataBound's row numbering.
			objPds1.PageSize = 15;
      
			int CurPage=1;  
			if (Request.Params["PageNo"] != null)
			{
				string PageNo = publics.ReplaceString(Request.Params["PageNo"].ToString());
				// PageNo is used only if it is numeric and between 1 and PageCount. With 40 rows,
				// PageCount is 3, so PageNo=4 or PageNo=abc shows page 1.
				if(publics.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=objPds1.PageCount) CurPage = Convert.ToInt32(PageNo);
			}
			// PagedDataSource counts pages from zero, so page 3 is index 2.
			objPds1.CurrentPageIndex = CurPage-1; 
        
			lbl_Page.Text = "共<font color=#ff0000>"+PageDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPds1.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
			// This is set before DataBind so that CampusList_ItemDataBound can read the current
			// page while rows are bound.
			txt_PageNo.Text=CurPage.ToString();
			//首页上一页
			if(!objPds1.IsFirstPage)
			{
				// On the first page these links get no URL and are only greyed. Next and Last
				// below work the same way on the last page.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			//下一页尾页
			if(!objPds1.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds1.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}
			grd_CampusList.DataSource = objPds1;
			grd_CampusList.DataBind();
			PageDataView.Dispose();
		}

		protected void CampusList_ItemDataBound(Object sender, DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are filled.
			if (e.Item.ItemIndex >=0) {
				Label Label_Camid = (Label)e.Item.FindControl("lbl_StudentCount");

				// Columns 0, 5 and 6 of the row are taken as the account id, the start date and
				// the end date, by position.
				string str_Camid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string var_SQL,str_StudentCount;
				string str_BeginDate=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();//获取购买开始时间
				string str_EndDate=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();//获取到期时间

				int Current_Page = 1;  
				if (publics.IsNumeric(txt_PageNo.Text.ToString())) Current_Page=Convert.ToInt32(txt_PageNo.Text.ToString());
				// This is a running number across pages. Page 3, ItemIndex 4 shows (3-1)*15+4+1 =
				// 35.
				e.Item.Cells[0].Text = Convert.ToString((Current_Page-1)*15+e.Item.ItemIndex+1);

				var_SQL="Select Count(*) From [bst_Campus_Student] Where Camid=" + str_Camid.ToString();
				// A count of zero is shown as plain text. Any other count becomes a link to
				// Campus_Student_User.aspx for this Camid.
				SqlDataReader Student_Count = database.ReaderRow(var_SQL);
				if (Student_Count!=null)
				{
					str_StudentCount = Student_Count.GetValue(0).ToString(); //读取学生总数
					if (str_StudentCount=="0")
					{
						Label_Camid.Text=str_StudentCount;
					}
					else
					{
						Label_Camid.Text="<a href=Campus_Student_User.aspx?Camid=" + str_Camid + " class=uline>" + str_StudentCount + "</a>";
					}
				}
				Student_Count.Close();

				////--验证是否到期
				if (Convert.ToDateTime(str_BeginDate).Date<=System.DateTime.Now.Date && Convert.ToDateTime(str_EndDate).Date>=System.DateTime.Now.Date)
				{
					e.Item.Cells[8].Text="正常";
				}
				else
				{
					e.Item.Cells[8].Text="过期";
					e.Item.Cells[8].ForeColor = System.Drawing.Color.Red; 
				}
			}
		}

		//--页次跳转
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string var_GoPage = publics.ReplaceString(txt_PageNo.Text.ToString());
			// Any value is sent on. get_CampusUserData falls back to page 1 if the value is
			// invalid or out of range.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + var_GoPage.ToString());
		}
		#endregion

		#region "数据操作"

		///--取消会员用户
		protected void btn_NoVip_Click(object sender, System.EventArgs e)
		{
			string var_SQL;
			string var_TermUnit="month";
			string var_Setting="";
			int var_Level=1;
			int var_Terms=3,var_StudentNum=3;
			// The level 1 service row supplies the new settings. Without a row, the defaults are
			// an empty setting, 3 months and 3 students.
			SqlDataReader var_Agent = campusDB.Campus_Service_Read(var_Level.ToString());
			if (var_Agent.Read()) 
			{
				var_Setting=var_Agent["Setting"].ToString();
				var_Terms=Convert.ToInt32(var_Agent["Terms"].ToString());
				var_TermUnit=var_Agent["TermUnit"].ToString();
				var_StudentNum=Convert.ToInt32(var_Agent["StudentNum"].ToString());
			}
			var_Agent.Close();
			//--取消会员并设置等级
			for (int i=0;i<grd_CampusList.Items.Count;i++)
			{
				// DataKeys[i] belongs to Items[i] because both come from the same bound rows,
				// rebuilt from ViewState on postback.
				int var_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox CheckboxObj_Camid=(CheckBox) grd_CampusList.Items[i].FindControl("chk_Camid");
				if(CheckboxObj_Camid.Checked) 
				{
					var_SQL="Select UserLevel From [bst_Campus_Account] Where Camid=" + var_Camid.ToString();
					var_Agent = database.ReaderRow(var_SQL);
					// The update runs only for an account that ReaderRow found.
					if (var_Agent!=null)
					{
						// TermUnit is placed as the DATEADD datepart. With Terms 3 and TermUnit
						// month, the new period starts now and ends three months from now.
						var_SQL="Update [bst_Campus_Account] Set UserLevel=" + var_Level.ToString() + ",UserSetting='" + var_Setting + "',BeginDate=Getdate(),EndDate=DateAdd(" + var_TermUnit + "," + var_Terms.ToString() + ",Getdate()),StudentNum=" + var_StudentNum.ToString() + " Where Camid=" + var_Camid.ToString();
						database.UpdateData(var_SQL);
					}
					if (var_Agent!=null)
						var_Agent.Close();
				}
			}
			// The page number comes from txt_PageNo, so the user returns to the page they were
			// viewing.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}

		///--设置用户密码
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string SelectedStr="";
			for (int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int var_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox CheckboxObj_Camid=(CheckBox) grd_CampusList.Items[i].FindControl("chk_Camid");
				// Each checked id is appended with a leading comma, for example ",12,15". The
				// first comma is removed below.
				if(CheckboxObj_Camid.Checked) SelectedStr=SelectedStr + "," + var_Camid.ToString();
			}
			if (SelectedStr.Length>0)
			{
				// The target URL becomes "...?PrevUrl=/path/Campus_Vip.aspx?PageNo=2&Param=12,15".
				// The receiving page then reads PrevUrl as "/path/Campus_Vip.aspx?PageNo=2" and
				// Param as "12,15".
				SelectedStr=SelectedStr.Substring(1);
			}
			else
			{
				Response.Write ("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			//----跳转
			Response.Redirect("Campus_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + SelectedStr);
		}

		///--发送邮件
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string SelectedStr="";
			for (int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int var_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox CheckboxObj_Camid=(CheckBox) grd_CampusList.Items[i].FindControl("chk_Camid");
				// This collects the ids the same way as the password handler. The list is passed
				// to Campus_SendMail.aspx with the same PrevUrl and Param layout.
				if(CheckboxObj_Camid.Checked) SelectedStr=SelectedStr + "," + var_Camid.ToString();
			}
			if (SelectedStr.Length>0)
			{
				SelectedStr=SelectedStr.Substring(1);
			}
			else
			{
				Response.Write ("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			//----跳转
			Response.Redirect("Campus_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + SelectedStr);
		}

		///--删除用户
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int var_Camid = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox CheckboxObj_Camid=(CheckBox) grd_CampusList.Items[i].FindControl("chk_Camid");
				if(CheckboxObj_Camid.Checked) 
				{
					// Offices_Campus_Delete is called once per checked account, in grid order.
					offices.Offices_Campus_Delete(var_Camid.ToString()); //删除校园记录
				}
			}
			// The redirect reloads the current page. If deleting emptied it, get_CampusUserData
			// falls back to page 1 because the number is beyond PageCount.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
