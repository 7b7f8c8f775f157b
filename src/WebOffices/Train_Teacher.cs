/*
 * Lists training teachers in pages of 15 for an administrator and applies bulk actions to the rows
 * ticked in the grid. The list comes from Offices.Offices_Train_Teacher and is bound only on a
 * first GET. Each action button walks the grid rows by their DataKeys and runs one statement per
 * ticked row. It then redirects to the same page number so the list is rebuilt from fresh data.
 * TeacherList_ItemDataBound turns each row's flag and recommend values into marks and numbers the
 * rows across pages. Every request first passes CheckAdminLogin.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	///<summary>
	/// Train_Teacher 的摘要说明。
	///</summary>
	public class Train_Teacher : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_NoFlag;
		protected System.Web.UI.WebControls.Button btn_Commend;
		protected System.Web.UI.WebControls.Button btn_NoCommend;
		protected System.Web.UI.WebControls.DataGrid grd_TeacherList;

		DranoVio.Components.Publics		Functions	= new DranoVio.Components.Publics();
		DranoVio.Components.Offices		Offices		= new DranoVio.Components.Offices();
		DranoVio.Components.Systems		Systems		= new DranoVio.Components.Systems();
		DranoVio.Components.Database		SqlHelper	= new DranoVio.Components.Database();
		DranoVio.Components.TrainDB		TrainBLL	= new DranoVio.Components.TrainDB();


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

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This check runs on every request, including button postbacks, before any action is
			// taken.
			CheckAdminLogin();
			if (!this.Page.IsPostBack ) 
			{
				Train_TeacherList();

				// Confirm prompts are added only to the revoke and delete buttons; if the user
				// declines, returning false cancels the postback.
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		//检查管理员的登陆情况
		private void CheckAdminLogin()
		{
			// All three session values must be present; otherwise the session is abandoned and the
			// user is sent to Login.aspx.
			if((Session["SuperName"]!=null)&&(Session["SuperCode"]!=null)&&(Session["SuperSet"]!=null))
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string SuperSet=Session["SuperSet"].ToString();
				if(Offices.Security_Manage_Valid(SuperName,SuperCode)==true)
				{
					// This page requires 0510 in the permission string, otherwise the user goes to
					// the error page.
					if(SuperSet.IndexOf("0510")<0)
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

		//列表数据处理
		private void Train_TeacherList()
		{
			// Flag "0" is passed to Offices_Train_Teacher, and which rows that selects is decided
			// there.
			string Flag="0";
			DataView myView=Offices.Offices_Train_Teacher(Flag);
			// PagedDataSource cuts the view into pages of 15; PageCount is known once DataSource
			// and PageSize are set, and the range check below relies on it.
			PagedDataSource objPage=new PagedDataSource();
			objPage.DataSource=myView;
			objPage.AllowPaging=true;
			objPage.PageSize=15;
			
			//PageNo值检测
			int PageNo=1;
			// A PageNo that is missing, not numeric or outside 1..PageCount falls back to 1. For
			// example, 40 rows give 3 pages, so PageNo=5 shows page 1.
			if(Request.Params["PageNo"]!=null)
			{
				string MyNo=Functions.ReplaceString(Request.Params["PageNo"].ToString());
				if(Functions.IsNumeric(MyNo))
					if (Convert.ToInt32(MyNo) >= 1 && Convert.ToInt32(MyNo) <= objPage.PageCount)
						PageNo = Convert.ToInt32(MyNo);
			}
			objPage.CurrentPageIndex = PageNo-1;
			lbl_Page.Text="共<font color=#ff0000>" + myView.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + PageNo.ToString() + "</font>页";
			txt_PageNo.Text=PageNo.ToString();
			// The first and previous links get URLs only when this is not the first page;
			// otherwise they are greyed and left without a URL. The next and last links follow the
			// same rule for the last page.
			if(!objPage.IsFirstPage)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo-1);
			}
			else
			{
				hyl_First.ForeColor=System.Drawing.Color.Gray;
				hyl_Prev.ForeColor=System.Drawing.Color.Gray;
			}
			if(!objPage.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNo+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPage.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=System.Drawing.Color.Gray;
				hyl_Last.ForeColor=System.Drawing.Color.Gray;
			}

			// Binding to the PagedDataSource rather than the whole view makes the grid build rows
			// for the current page only.
			grd_TeacherList.DataSource=objPage;
			grd_TeacherList.DataBind();
			myView.Dispose();
		}



		//对列表进行处理
		protected void TeacherList_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{
			// ItemIndex is -1 for header and footer items, so only data rows are changed.
			if (e.Item.ItemIndex >= 0)
			{
				// The row's seventh and eighth columns hold the flag and recommend values. A "1"
				// shows a check mark; any other value shows a red cross in the flag column or a
				// grey dash in the recommend column.
				string Flag=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string Comment=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				int PageNo=1;
				if(Functions.IsNumeric(txt_PageNo.Text.ToString()))
					PageNo=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row numbers continue across pages, so on page 3 the first row is (3-1)*15+0+1 =
				// 31. PageNo comes from txt_PageNo, which Train_TeacherList sets before DataBind.
				e.Item.Cells[0].Text=Convert.ToString((PageNo-1)*15 + e.Item.ItemIndex + 1);
				if(Flag=="1")
				{
					e.Item.Cells[4].Text="√";
				}
				else
				{
					e.Item.Cells[4].Text="×";
					e.Item.Cells[4].ForeColor=System.Drawing.Color.Red;
				}
				if(Comment=="1")
				{
					e.Item.Cells[5].Text="√";
				}
				else
				{
					e.Item.Cells[5].Text="-";
					e.Item.Cells[5].ForeColor=System.Drawing.Color.Gray;
				}
			}
		}


		//页面转向
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo=Functions.ReplaceString(txt_PageNo.Text.ToString());
			// Redirects with the typed text as PageNo, and Train_TeacherList turns an invalid
			// number into page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
		}



		//审核选中的记录
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// DataKeys[i] holds the Mid of grid row i, and on postback both the rows and the keys
			// come back from view state. Each ticked row gets its own update.
			for(int i=0;i < grd_TeacherList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
				CheckBox chk=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
				if(chk.Checked)
					SqlHelper.UpdateData("Update [bst_Train_Teacher] Set Flag=1 Where Mid=" + Mid.ToString());
			}

			// A redirect gives a fresh GET, the only time Train_TeacherList runs, so the changed
			// Flag values show at once on the same page.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}


		//取消选中的记录的审核资格
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			// This is the same loop as btn_Flag_Click, except it sets Flag to 0.
			for(int i=0;i < grd_TeacherList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
				CheckBox chk=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
				if(chk.Checked)
					SqlHelper.UpdateData("Update [bst_Train_Teacher] Set Flag=0 Where Mid=" + Mid.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}


		//推荐选中的记录
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			// This is the same loop, setting Comment to 1 on each ticked row.
			for(int i=0;i < grd_TeacherList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
				CheckBox chk=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
				if(chk.Checked)
					SqlHelper.UpdateData("Update [bst_Train_Teacher] Set Comment=1 Where Mid=" + Mid.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}


		//取消选中的记录的推荐资格
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			// This is the same loop, setting Comment back to 0.
			for(int i=0;i < grd_TeacherList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
				CheckBox chk=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
				if(chk.Checked)
					SqlHelper.UpdateData("Update [bst_Train_Teacher] Set Comment=0 Where Mid=" + Mid.ToString());
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}



		//删除选中的教师信息
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			SqlDataReader myReader;
			for(int i=0;i < grd_TeacherList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
				CheckBox chk=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
				if(chk.Checked)
				{
					// Each ticked row's Traid is read first because Train_Teacher_Delete takes
					// both Traid and Mid; a row that no longer exists gives a null reader and is
					// skipped.
					myReader=SqlHelper.ReaderRow("Select Traid,Username From [bst_Train_Teacher] Where Mid=" + Mid.ToString());
					if(myReader != null)
					{
						TrainBLL.Train_Teacher_Delete(myReader["Traid"].ToString(),Mid.ToString());
						myReader.Close();
					}
				}
			}

			// The redirect reloads the same page number, and if deletions leave fewer pages,
			// Train_TeacherList falls back to page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
