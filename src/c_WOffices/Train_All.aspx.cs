/*
 * Lists the current site's training institutions in a DataGrid, 15 per page, and acts on the
 * checked rows. LoadData reads the page from the PageNo query value, falls back to page 1 when it
 * is invalid, and writes the page into txt_PageNo. TrainList_ItemDataBound reads that box back to
 * number rows and counts each row's lessons. The buttons find checked rows through the grid's
 * DataKeys. Audit and delete change records here and reload the same page, while password reset
 * and mail send the comma-joined ids to other pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_All : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_TrainList;
		public string pub_Subid;
		Publics mycmd = new Publics();
		Offices mycmd1 = new Offices();
		Systems mycmd2 = new Systems();
		Database mydata = new Database();
		TrainDB mycmd3 = new TrainDB();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检测(超级管理员超始SuperName!=null,分站管理员为SuperName=null,Aspname必需三者有一);

			if (Session["Subid"] == null)
				Response.Redirect("Login.aspx");
			pub_Subid = Session["Subid"].ToString();
			
			// Runs on postbacks as well, so every button handler sits behind the session check.
			Check_Admin();
			if (!this.Page.IsPostBack)
			{
				LoadData();
				// The confirm runs in the browser; answering no returns false and cancels the
				// postback.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}			
		}

		//检测是否登陆
		private void Check_Admin()
		{
			// Both SuperName and Subid must be present and accepted by System_Subweb_Valid;
			// otherwise the page redirects to login.
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string SuperName = Session["SuperName"].ToString(); //AspName为分站管理员,SuperName为超级管理员
				string Subid = Session["Subid"].ToString();

				if (!mycmd1.System_Subweb_Valid(SuperName,Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx"); 
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		//绑定数据到DataGrid
		private void LoadData()
		{
			string Subid = pub_Subid;			
			DataView dv = mycmd1.Offices_Train_All(Subid);
			PagedDataSource pds = new PagedDataSource();  
			pds.DataSource = dv;
			pds.AllowPaging = true;
			// This 15 must match the 15 used for row numbers in TrainList_ItemDataBound.
			pds.PageSize = 15;			
			
			int curpage = 1;
			string PageNo;
			if (Request.Params["PageNo"]!= null)
			{
				PageNo = mycmd.ReplaceString(Request.Params["PageNo"].ToString());
				// Out-of-range or non-numeric values keep page 1. For example PageNo=9 with 4
				// pages shows page 1.
				if (mycmd.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>= 1 && Convert.ToInt32(PageNo)<=pds.PageCount)
					curpage = Convert.ToInt32(PageNo);				
			}
			// PagedDataSource counts pages from zero.
			pds.CurrentPageIndex = curpage-1;
			
			lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + curpage.ToString() + "</font>页" ;
			// txt_PageNo carries the current page to ItemDataBound and into the redirects of the
			// button handlers.
			txt_PageNo.Text = curpage.ToString();
			
			// On the first page, First and Prev get no URL and turn gray; on the last page the
			// same happens to Next and Last.
			if (!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(curpage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(curpage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			grd_TrainList.DataSource = pds;
			// DataBind raises TrainList_ItemDataBound once per row, after txt_PageNo has been set.
			grd_TrainList.DataBind(); //绑定数据流
			dv.Dispose();			
		}

		//Item数据绑定及序号值
		protected void TrainList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer rows have ItemIndex -1, so only data rows are handled.
			if (e.Item.ItemIndex >= 0) 
			{
				Label lbl_LessonCount = (Label) e.Item.FindControl ("lbl_LessonCount");
				// The id is taken from the bound row's first column, so that column must hold the
				// Traid.
				string Traid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string LessonCount;
				int curpage = 1;
				if (mycmd.IsNumeric(txt_PageNo.Text.ToString()))
					curpage = Convert.ToInt32(txt_PageNo.Text.ToString());

				// Numbers rows across pages. On page 2, the third row (ItemIndex 2) gets
				// (2-1)*15+2+1 = 18.
				e.Item.Cells[0].Text = Convert.ToString((curpage-1)*15+e.Item.ItemIndex+1);

				string SqlStr = "Select Count(*) From [bst_Train_Lesson] Where Traid="+Traid.ToString();				
				SqlDataReader dr = mydata.ReaderRow(SqlStr);
				if (dr!=null)
				{
					LessonCount = dr.GetValue(0).ToString();
					// A count of zero shows as plain text; any other count links to the lesson
					// page for this Traid.
					if (LessonCount=="0")
						lbl_LessonCount.Text = LessonCount;
					else
						lbl_LessonCount.Text = "<a href=Train_Lesson_User.aspx?Traid="+Traid+" class=uline>"+LessonCount+"</a>";
				}
				dr.Close();				
			}
		}

		//分页文本框跳页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo = mycmd.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PageNo.ToString());
		}

		//审核机构
		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string SqlStr;
			string Unit="month";
			string Setting="";
			int Level = 1;
			int Terms = 2; 
			int LessonNum = 0;
			// Reads the settings for level 1. If no row is found, the defaults stay: 2 months, an
			// empty setting and 0 lessons.
			SqlDataReader dr1 = mycmd3.Train_Service_Read(Level.ToString());
			if (dr1.Read())
			{
				Setting = dr1["Setting"].ToString();
				Terms = Convert.ToInt32(dr1["Terms"].ToString());
				Unit = dr1["TermUnit"].ToString();
				LessonNum = Convert.ToInt32(dr1["LessonNum"].ToString());
			}
			dr1.Close();

			for(int i=0; i<grd_TrainList.Items.Count; i++)
			{									
				// DataKeys[i] lines up with Items[i], giving the key of the same grid row.
				int Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox) grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{	
					SqlStr = "Select UserLevel From [bst_Train_Account] Where Traid="+Traid.ToString();
					dr1 = mydata.ReaderRow(SqlStr);
					// Only accounts at UserLevel 0 are upgraded, so checking an already audited
					// row again changes nothing.
					if (dr1!=null && dr1["UserLevel"].ToString()=="0")
					{						
						// EndDate is Terms units from now; Terms 2 with Unit month gives two
						// months ahead. Unit goes unquoted into DateAdd as the datepart.
						SqlStr = "Update [bst_Train_Account] Set UserLevel="+Level.ToString()+",UserSetting='"+Setting.Replace("'","''")+"',BeginDate=Getdate(),EndDate=DateAdd("+Unit+","+Terms.ToString()+",Getdate()),LessonNum="+LessonNum.ToString()+" Where Traid="+Traid.ToString();
						mydata.UpdateData(SqlStr);
					}
					if (dr1!=null)
						dr1.Close();									
				}				
			}			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());			
		}

		//初始化密码
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{	
			string SqlIDs="";
			int userid;	

			for(int i=0; i<grd_TrainList.Items.Count; i++)
			{									
				userid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox) grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)				
					SqlIDs = SqlIDs + "," + userid.ToString();			
			}
			// Drops the leading comma, so ids 3 and 7 become ",3,7" and then "3,7". With nothing
			// checked, an alert sends the browser back and no redirect happens.
			if (SqlIDs.Length>0)	
				SqlIDs = SqlIDs.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			// The inner ?PageNo= stays part of the PrevUrl value, and Param carries the
			// comma-joined ids.
			Response.Redirect("Train_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+SqlIDs);
		}

		//邮件通知
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{	
			string SqlIDs="";
			int Traid;	

			for(int i=0; i<grd_TrainList.Items.Count; i++)
			{									
				Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox) grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)				
					SqlIDs = SqlIDs + "," + Traid.ToString();			
			}
			if (SqlIDs.Length>0)	
				SqlIDs = SqlIDs.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}
			
			// Builds the same PrevUrl and Param pair as the password reset, but for the mail page.
			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+SqlIDs);
		}

		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{			
			for(int i=0; i<grd_TrainList.Items.Count; i++)
			{									
				int Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid = (CheckBox) grd_TrainList.Items[i].FindControl("chk_Traid");
				// Each checked row is deleted on its own through Offices_Train_Delete before the
				// page reloads at the same page number.
				if(chk_Traid.Checked)				
					mycmd1.Offices_Train_Delete(Traid.ToString());				
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());			
		}
	}
}
