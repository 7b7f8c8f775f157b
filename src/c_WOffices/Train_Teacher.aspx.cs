/*
 * Lists the teachers of the signed-in office zone (Session Subid) in a paged grid of 15 rows. It
 * lets the user review, unreview, recommend, unrecommend or delete the rows whose checkboxes are
 * ticked. The page number moves through the PageNo query value: Load_List bounds it and copies it
 * into txt_PageNo, and TeacherList_ItemDataBound reads it there to number rows. Each action
 * handler also puts it into its redirect back. Each handler pairs grid item i with DataKeys[i],
 * acts on checked rows, then redirects, so the list is rebuilt by a fresh request.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_WOffices
{
	public class Train_Teacher : Page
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
		protected DataGrid grd_TeacherList;
		public String pub_Subid;
		private DranoVio.Components.Publics ObjPublic=new DranoVio.Components.Publics();
		private DranoVio.Components.Offices ObjOffice=new DranoVio.Components.Offices();
		private DranoVio.Components.Systems ObjSys=new DranoVio.Components.Systems();
		private DranoVio.Components.Database ObjDB=new DranoVio.Components.Database();
		private DranoVio.Components.TrainDB ObjTrain = new DranoVio.Components.TrainDB();

		//类构造函数
		public  Train_Teacher()//类构造函数
		{
		}
	private void Page_Load(object sender, System.EventArgs e)
	{
		//检测登陆状态
		if(Session["Subid"]==null)
			Response.Redirect("Login.aspx");
		pub_Subid=Session["Subid"].ToString();
		Load_Valid();//置权限
		// Confirm prompts are attached on the first request only; btn_Flag and btn_Commend get
		// none.
		if(!Page.IsPostBack)
		{
			Load_List();//读取列表
			btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中记录的审核资格？');");
			btn_NoCommend.Attributes.Add("onclick","return confirm('确认取消选中记录的推荐资格？');");
			btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
		}
	}




		private void Load_Valid()
		{
			if(Session["SuperName"]!=null && Session["Subid"]!=null)
			{
				String super_Name=Session["SuperName"].ToString();
				String sub_Id=Session["Subid"].ToString();	
				if(!ObjOffice.System_Subweb_Valid(super_Name,sub_Id))//检测用户ID与密码是否有效
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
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
			this.Load+=new System.EventHandler(this.Page_Load);
		}
	#endregion
	
	/// <summary>
	/// PageNo is accepted only when numeric and between 1 and PageCount, otherwise page 1 is shown;
	/// with 40 rows there are 3 pages, so PageNo=5 shows page 1.
	/// </summary>
	private void Load_List()
	{
		String Uzone=pub_Subid;	
		DataView dv=ObjOffice.Offices_Train_Teacher(Uzone);

		//生成分页信息
		PagedDataSource objPage=new PagedDataSource();
		objPage.DataSource=dv;
		objPage.AllowPaging=true;
		// The value 15 must match the 15 used for row numbering in TeacherList_ItemDataBound.
		objPage.PageSize=15;

		int page_no=1;
		if(Request.Params["PageNo"]!=null)
		{
			String p_num=ObjPublic.ReplaceString(Request.Params["PageNo"].ToString());
			if(ObjPublic.IsNumeric(p_num) && Convert.ToInt32(p_num)>=1 && Convert.ToInt32(p_num)<=objPage.PageCount)
				page_no=Convert.ToInt32(p_num);
		}
		objPage.CurrentPageIndex=page_no-1;
		lbl_Page.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+objPage.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+page_no.ToString()+"</font>页";

		txt_PageNo.Text=page_no.ToString();
		// On page 2 of 3, First and Prev point to PageNo=1, Next to PageNo=3 and Last to PageNo=3;
		// links at an edge get no URL and are greyed.
		if(objPage.IsFirstPage==false)
		{
			hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
			hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(page_no-1);
		}
		else
		{
			hyl_First.ForeColor=Color.Gray;
			hyl_Prev.ForeColor=Color.Gray;
		}
		if(objPage.IsLastPage==false)
		{
			hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(page_no+1);
			hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPage.PageCount.ToString();
		}
		else
		{
			hyl_Next.ForeColor=Color.Gray;
			hyl_Last.ForeColor=Color.Gray;
		}
		
		
		grd_TeacherList.DataSource=objPage;   
		grd_TeacherList.DataBind();
		dv.Dispose();
	}


	 /// <summary>
	 /// ItemIndex is -1 for header and footer rows, so only data rows are changed. Columns 6 and 7
	 /// of the row are read by position, so they depend on the column order returned by
	 /// Offices_Train_Teacher.
	 /// </summary>
	 protected void TeacherList_ItemDataBound(Object sender,DataGridItemEventArgs e)
	{
		//遍历每一行数据
		if(e.Item.ItemIndex>=0)
		{

			String d1=((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
			String d2=((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
			//设置序号
			int page_no=1;
			// txt_PageNo is set in Load_List before DataBind, so it holds the current page during
			// binding.
			if(ObjPublic.IsNumeric(txt_PageNo.Text.ToString()))
				page_no=Convert.ToInt32(txt_PageNo.Text.ToString());
			// The running number continues across pages: page 3, item index 4 gives (3-1)*15+4+1 =
			// 35.
			e.Item.Cells[0].Text=Convert.ToString((page_no-1)*15+e.Item.ItemIndex+1);
			//设置审核项目
			if(d1=="1")
				e.Item.Cells[4].Text="√";
			else
			{
				e.Item.Cells[4].Text="×";
				e.Item.Cells[4].ForeColor=Color.Red;
			}
			//设置推荐项目
			if(d2=="1")
				e.Item.Cells[5].Text="√";
			else
			{
				e.Item.Cells[5].Text="-";
				e.Item.Cells[5].ForeColor=Color.Gray;
			}

		}
	}

	/// <summary>
	/// The typed text is passed on as is; Load_List then falls back to page 1 if it is not a valid
	/// page.
	/// </summary>
	protected void btn_GoPage_Click(Object sender,EventArgs e)
	{
		String p_no=ObjPublic.ReplaceString(txt_PageNo.Text.ToString());
		Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+p_no.ToString());
	}

	/// <summary>
	/// DataKeys[i] belongs to Items[i] of the same bound page and must convert to an integer; one
	/// UPDATE runs per checked row, setting Flag to 1.
	/// </summary>
	protected void btn_Flag_Click(Object sender,EventArgs e)
	{
		for(int i=0;i<grd_TeacherList.Items.Count;i++)
		{
			int s_id=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
			CheckBox chkObj=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
			if(chkObj.Checked)
			{
				ObjDB.UpdateData("Update [bst_Train_Teacher] Set Flag=1 Where Mid="+s_id.ToString());
			}
		}
		Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
	}

	/// <summary>
	/// Same pattern as btn_Flag_Click, but it sets Flag to 0.
	/// </summary>
	protected void btn_NoFlag_Click(Object sender,EventArgs e)
	{
		for(int i=0;i<grd_TeacherList.Items.Count;i++)
		{
			int s_id=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
			CheckBox chkObj=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
			if(chkObj.Checked)
			{
				ObjDB.UpdateData("Update [bst_Train_Teacher] Set Flag=0 Where Mid="+s_id.ToString());
			}
		}
		Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
	}

	/// <summary>
	/// Same pattern, but it sets Comment to 1 for each checked row.
	/// </summary>
	protected void btn_Commend_Click(Object sender,EventArgs e)
	{
		for(int i=0;i<grd_TeacherList.Items.Count;i++)
		{
			int s_id=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
			CheckBox chkObj=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
			if(chkObj.Checked)
			{
				ObjDB.UpdateData("Update [bst_Train_Teacher] Set Comment=1 Where Mid="+s_id.ToString());
			}
		}
		Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
	}

	/// <summary>
	/// Same pattern, but it sets Comment to 0 for each checked row.
	/// </summary>
	protected void btn_NoCommend_Click(Object sender,EventArgs e)
	{
		for(int i=0;i<grd_TeacherList.Items.Count;i++)
		{
			int s_id=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
			CheckBox chkObj=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
			if(chkObj.Checked)
			{
				ObjDB.UpdateData("Update [bst_Train_Teacher] Set Comment=0 Where Mid="+s_id.ToString());
			}
		}
		Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
	}


	/// <summary>
	/// For each checked row it looks up the teacher's Traid by Mid and hands both to
	/// Train_Teacher_Delete; rows with no matching record are skipped.
	/// </summary>
	protected void btn_Delete_Click(Object sender,EventArgs e)
	{
		for(int i=0;i<grd_TeacherList.Items.Count;i++)
		{
			int s_id=Convert.ToInt32(grd_TeacherList.DataKeys[i].ToString());
			CheckBox chkObj=(CheckBox)grd_TeacherList.Items[i].FindControl("chk_Mid");
			if(chkObj.Checked)
			{
				SqlDataReader dr=ObjDB.ReaderRow("Select Traid,Username From [bst_Train_Teacher] Where Mid="+s_id.ToString());//读取指定关键字内容
				if(dr!=null) //检测指定记录是否存在
				{
					string r_teaid=dr["Traid"].ToString();
					ObjTrain.Train_Teacher_Delete(r_teaid,s_id.ToString());
					dr.Close();
				}//检测指定记录是否存在
			}//是否选中数据
		}//循环
		// If deletions reduce the page count below the kept page number, Load_List shows page 1.
		Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
	}

	}
}
