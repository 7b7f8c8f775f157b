/*
 * Lists training lessons for the back office and applies bulk actions to them, after checking that
 * the session belongs to an administrator holding permission 0508. On the first load, BindData
 * fetches every lesson, pages the result 15 rows at a time using the PageNo query value, and sets
 * the pager links. LessonList_ItemDataBound then rewrites the display cells of each row. Each
 * action button walks the checked rows of the page that was posted back, changes or deletes those
 * records, and redirects to the same page number so the list is rebuilt from the database.
 */
using System; 
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

//系统后台 培训项目维护
namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Lesson 的摘要说明。
	/// </summary>
	public class Train_Lesson : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.DataGrid grd_LessonList;

		/// <summary>
		/// Helper objects are created with each page instance: DataBoom cleans strings, checks
		/// numbers and names property codes, DataBase runs the update statements, and DataTrain
		/// performs deletes.
		/// </summary>
		Publics DataBoom=new Publics();
		Offices OfficesDataBoom=new Offices();
		Systems SystemsDataBoom=new Systems();
		Database DataBase=new Database();
		TrainDB DataTrain=new TrainDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			SuperValid();
			// SuperValid runs on every request, postbacks included. The grid is bound only on the
			// first load, because the action handlers read grid items and DataKeys restored on
			// postback and then redirect, which reloads the list.
			if(!this.Page.IsPostBack)
			{
				BindData();
				//绑定事件
				btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
				btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 验证超级管理员
		/// <summary>
		/// The request is allowed only when all three session values are present, the name and code
		/// pass Security_Manage_Valid, and the permission string contains 0508. Any other case
		/// redirects, and the session is abandoned when the login itself fails.
		/// </summary>
		private void SuperValid()
		{
			if(Session["SuperName"]!=null 
				&& Session["SuperCode"]!=null 
				&& Session["SuperSet"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string SuperCode=Session["SuperCode"].ToString();
				string Permissions=Session["SuperSet"].ToString();
				//验证管理员的用户名和密码是否正确
				if(OfficesDataBoom.Security_Manage_Valid(SuperName,SuperCode))
				{
					//判断该管理员是否有执行该页面的权限
					if(Permissions.IndexOf("0508")<0)
					{
						// Response.Redirect with one argument ends the response, so no later page
						// code runs for a rejected request.
						Response.Redirect("Error.aspx?Param=9001");
					}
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

		#region 区块信息资料
		private void BindData()
		{
			///初始化分页
			string sqlstr="";
			// Offices_Train_Lesson is always called with 0 here, so no request value filters the
			// list.
			sqlstr="0";
			//取出提交过来的参数
			DataView LessonView=OfficesDataBoom.Offices_Train_Lesson(sqlstr);
			//分页函数
			PagedDataSource pds=new PagedDataSource();
			pds.DataSource=LessonView;	//数据传递
			pds.AllowPaging=true;		//允许分页
			// This page size must stay equal to the 15 used for row numbering in
			// LessonList_ItemDataBound.
			pds.PageSize=15;			//每页显示的记录数 
			// A requested page is used only when it cleans to a number within 1..PageCount;
			// otherwise page 1 is shown. For 40 records PageCount is 3, so PageNo=5 and PageNo=abc
			// both fall back to page 1.
			int i=1;
			//判断否存在某页的参数
			if(Request.Params["PageNo"]!=null)
			{
				string PageNo=DataBoom.ReplaceString(Request.Params["PageNo"].ToString());
				if(DataBoom.IsNumeric(PageNo))
				{
					if( Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=pds.PageCount  )
					{
						i=Convert.ToInt32(PageNo);
					}
				}
			}
			pds.CurrentPageIndex = i-1;		//显示当前页
			lbl_Page.Text	= "共<font color=#ff0000>"+LessonView.Count.ToString()+"</font>条 "+"分<font color=#ff0000>"+pds.PageCount.ToString()+"</font>页 "+"| 当前<font color=#ff0000>"+i.ToString()+"</font>页"; 
			// The page number shown here is read back by the row numbering and by the redirects
			// after each action.
			txt_PageNo.Text = i.ToString();
			// On the first page the First and Prev links get no URL and are only greyed. Next and
			// Last below behave the same way on the last page.
			if(!pds.IsFirstPage)
			{
				//转到第一页
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
				//转到上一页
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(i-1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor = System.Drawing.Color.Gray;
			}
			if(!pds.IsLastPage)
			{
				//转到下一页
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(i+1);
				//转到最后一页
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			grd_LessonList.DataSource=pds;
			grd_LessonList.DataBind();
			LessonView.Dispose();
		}
		#endregion

		#region 培训项目数据绑定
		protected void LessonList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// ItemIndex is negative for header and footer rows, so only data rows are rewritten.
			if(e.Item.ItemIndex>=0)
			{
				
				// Columns are read by position, with 5 as the property code, 7 as the audit flag
				// and 8 as the recommend flag, so the query's column order must not change.
				string TraProperty=((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string TraFlag=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string TraCommend=((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				int i=1;
				if(DataBoom.IsNumeric(txt_PageNo.Text.ToString())){i=Convert.ToInt32(txt_PageNo.Text.ToString());}
				// Numbering continues across pages. On page 3, the fifth row (ItemIndex 4) shows
				// (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text=Convert.ToString( (i-1)*15 + e.Item.ItemIndex + 1 );
				e.Item.Cells[3].Text=DataBoom.Train_Property(TraProperty);
				// Only the exact string 1 counts as set; any other value is shown as unset.
				if(TraFlag=="1"){e.Item.Cells[5].Text="√";}
				else{e.Item.Cells[5].Text="×";e.Item.Cells[5].ForeColor=System.Drawing.Color.Red;}
				if(TraCommend=="1"){e.Item.Cells[6].Text="√";}
				else{e.Item.Cells[6].Text="-";e.Item.Cells[6].ForeColor=System.Drawing.Color.Gray;}
			}
		}
		#endregion

		#region 跳转指定页面
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			// No range check is done here; BindData falls back to page 1 for anything outside
			// 1..PageCount.
			string PageNo=DataBoom.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath+"?PageNo="+PageNo.ToString());
		}
		#endregion

		#region 操作
		//设置成审核
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{
			// Row i is paired with DataKeys[i], the lesson's Mid, and one UPDATE is issued per
			// checked box. Unchecked rows are untouched, and a key that is not an integer makes
			// Convert.ToInt32 throw.
			for(int i=0;i<grd_LessonList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					//保存审核状态
					DataBase.UpdateData("Update [bst_Train_Lesson] Set Flag=1 Where Mid="+Mid.ToString());
				}
			}
			// Redirecting to the same page number reloads the grid with the changed flags.
			Response.Redirect(Request.CurrentExecutionFilePath+"?PageNo="+txt_PageNo.Text.ToString());
		}
		//取消审核状态
		protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_LessonList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					//保存审核状态
					DataBase.UpdateData("Update [bst_Train_Lesson] Set Flag=0 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//设置成推荐
		protected void btn_Commend_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_LessonList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					//保存推荐状态
					DataBase.UpdateData("Update [bst_Train_Lesson] Set Comment=1 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath+"?PageNo="+txt_PageNo.Text.ToString());
		}
		//取消推荐
		protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_LessonList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					//保存推荐状态
					DataBase.UpdateData("Update [bst_Train_Lesson] Set Comment=0 Where Mid="+Mid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath+"?PageNo="+txt_PageNo.Text.ToString());
		}

		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_LessonList.Items.Count;i++)
			{
				int Mid=Convert.ToInt32(grd_LessonList.DataKeys[i].ToString());
				CheckBox chk_Mid=(CheckBox)grd_LessonList.Items[i].FindControl("chk_Mid");
				if(chk_Mid.Checked==true)
				{
					// Traid and Username are looked up first because Train_Lesson_Delete takes
					// them together with the Mid. When ReaderRow returns null, the row is skipped.
					SqlDataReader Reader=DataBase.ReaderRow("Select Traid,Username From [bst_Train_Lesson] Where Mid="+Mid.ToString());
					if(Reader!=null)
					{
						//删除
						DataTrain.Train_Lesson_Delete(Reader["Traid"].ToString(),
							Reader["Username"].ToString(),Mid.ToString());
						Reader.Close();
					}
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath+"?PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion
	}
}
