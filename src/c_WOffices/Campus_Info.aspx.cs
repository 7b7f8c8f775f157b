/*
 * Lists campus information records for the session's Subid in pages of 15, and lets an admin
 * approve, recommend or delete the ticked records in bulk. The login check and the paging work as
 * on the other campus list pages. Both are driven by the PageNo query value and by txt_PageNo,
 * which the row numbering reads during binding. InfoList_ItemDataBound turns each record's Flag
 * and Commend values into marks. Every action handler pairs each grid item with its DataKeys entry
 * to get the record's Mid, changes the ticked records and redirects back to the same page.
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
	/// Campus_Info 的摘要说明。
	/// </summary>
	public class Campus_Info : System.Web.UI.Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_Delete;
		protected Button btn_Flag;
		protected Button btn_NoFlag;
		protected Button btn_Commend;
		protected Button btn_NoCommend;
		protected DataGrid grd_InfoList;
		/// <summary>
		/// Filled from the session on every request, before the permission check and the list
		/// binding use it.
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
			pub_Subid = Session["Subid"].ToString();
			System_Subweb_Valid();
			if(!Page.IsPostBack)
			{
				Offices_Campus_Info();
				// These confirm prompts are added only on the first request and carried in view
				// state after that. Only the cancel-approval, cancel-recommend and delete buttons
				// ask for confirmation.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		
		//检测管理员的身份和修改权限
		private void System_Subweb_Valid()
		{
			if(Session["SuperName"] != null && Session["Subid"] != null)
			{
				string pub_SuperName = Session["SuperName"].ToString();
				string pub_Subid = Session["Subid"].ToString();
				// Both SuperName and Subid must be in the session, and Offices.System_Subweb_Valid
				// must accept them, or the page goes to Login.aspx.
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
		//显示院校信息列表
		private void Offices_Campus_Info()
		{
			string pub_Subid = this.pub_Subid;
            // Records come back as a DataView and are shown through a PagedDataSource with 15 rows
            // per page.
            DataView mydata = Offices.Offices_Campus_Info(pub_Subid);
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
				pub_PageNo =DranoVio.ReplaceString(Request.Params["PageNo"].ToString());
				// A PageNo that is not numeric or lies outside 1..PageCount falls back to page 1.
				// For example, PageNo=0 shows page 1.
				if(DranoVio.IsNumeric(pub_PageNo) && Convert.ToInt32(pub_PageNo)>=1 && Convert.ToInt32(pub_PageNo)<=objPds.PageCount) page_num = Convert.ToInt32(pub_PageNo);
			}
			//启动分页
			objPds.CurrentPageIndex = page_num-1;
			//设置控件
			lbl_Page.Text = "共<font color=#ff0000>" + mydata.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + page_num.ToString() + "</font>页";
			// Row numbering in InfoList_ItemDataBound reads this value, so it has to be set before
			// DataBind runs.
			txt_PageNo.Text = page_num.ToString();
			//判断是否开启分页导航链接
			if(!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(page_num-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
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
        	grd_InfoList.DataSource = objPds;
        	grd_InfoList.DataBind();
			// Binding has already copied the current page's rows into the grid, so the view is
			// disposed once binding is done.
			mydata.Dispose();
		}
	
		protected void InfoList_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			if(e.Item.ItemIndex >= 0)
			{
				// Column 5 holds the approval flag and column 6 the recommendation flag. Only the
				// exact text "1" counts as set.
				string pub_Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string pub_Commend = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				int page_num = 1;
				if(DranoVio.IsNumeric(txt_PageNo.Text.ToString())) page_num = Convert.ToInt32(txt_PageNo.Text.ToString());
				// Numbers continue across pages. For example, page 2, index 0 shows (2-1)*15+0+1 =
				// 16.
				e.Item.Cells[0].Text = Convert.ToString((page_num-1)*15 + e.Item.ItemIndex+1);
				if(pub_Flag == "1") 
				{
					e.Item.Cells[3].Text = "√";
				}
				else
				{
					// Records that are not approved get a red cross in column 3. Records that are
					// not recommended get a grey dash in column 4.
					e.Item.Cells[3].ForeColor = Color.Red;
					e.Item.Cells[3].Text = "×";
				}
				if(pub_Commend == "1") 
				{
					e.Item.Cells[4].Text = "√";
				}
				else
				{
					e.Item.Cells[4].Text= "-";
					e.Item.Cells[4].ForeColor = Color.Gray;
				}
			}
		}
	
		//页面分页跳转

		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{

			string pub_PageNo =DranoVio.ReplaceString(txt_PageNo.Text.ToString());

			// The entered page number is checked only when the list reloads, so an invalid value
			// simply shows page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pub_PageNo.ToString());
		}



       //审核选中记录
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					// Each ticked record is updated with its own statement. Records that are not
					// ticked are left as they are.
					DataBase.UpdateData("Update [bst_Campus_Information] Set Flag=1 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
		//取消审核选中记录
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					// This clears the approval flag for every ticked record. It mirrors
					// btn_Flag_Click.
					DataBase.UpdateData("Update [bst_Campus_Information] Set Flag=0 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
		//推荐选中记录
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					// This sets the recommendation flag for every ticked record;
					// btn_NoCommend_Click clears it the same way.
					DataBase.UpdateData("Update [bst_Campus_Information] Set Commend=1 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
		//取消推荐选中记录
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					DataBase.UpdateData("Update [bst_Campus_Information] Set Commend=0 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
		//删除选中的记录
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			SqlDataReader reader;
			for(int i=0;i<grd_InfoList.Items.Count;i++)
			{
				int Mid = Convert.ToInt32(grd_InfoList.DataKeys[i].ToString());
				CheckBox chk_Mid = (CheckBox)grd_InfoList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					// The owning Camid is looked up first, because the delete call needs both the
					// Camid and the Mid.
					reader = DataBase.ReaderRow("Select Camid From [bst_Campus_Information] Where Mid="+Mid.ToString());
					if(reader != null)
					{
						// The reader is used as ReaderRow returns it, with no Read call here. If
						// no reader comes back, that record is skipped.
						CampusDB.Campus_Information_Delete(reader["Camid"].ToString(),Mid.ToString());
						reader.Close();
					}
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
		
/*自定义方法函数部分结束==============================================================================*/
	}
}
