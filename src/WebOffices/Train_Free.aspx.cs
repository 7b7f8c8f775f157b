/*
 * Shows the training accounts that Offices_Train_Free returns for level "0" in a grid of 15 rows
 * per page, and lets an administrator act on the ticked rows. Page_Load checks the session on
 * every request but binds the list only on first load. The page number arrives as the PageNo query
 * string and is echoed into txt_PageNo, which row numbering and every button handler read back.
 * Each row gets a running number, a lesson count from its own query, and a status from its dates.
 * The buttons then update, delete or forward the ticked accounts.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// Train_Free 的摘要说明。
	/// </summary>
	public class Train_Free : System.Web.UI.Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected DataGrid grd_TrainList;
		protected Button btn_Delete;
		protected Button btn_SendMail;
		protected Button btn_NoAuditing;
		protected Button btn_Password;
		Publics DTPub      =new Publics();
		Offices DTOff      =new Offices();
		Systems DTSys      =new Systems();
		Database DTBase    =new Database();
		TrainDB DTTra      =new TrainDB();


		/// <summary>
		/// Security_User runs before the postback test, so button postbacks are checked too,
		/// because Load is raised before the click handlers.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//在此处放置用户代码以初始化页面
			//验证用户身份
			Security_User();
			// The button handlers read the grid's Items, DataKeys and chk_Traid states as restored
			// on postback, so the list is bound only on first load.
			if(Page.IsPostBack==false)
			{
				//显示列表
				Train_List_View();

				//审核提示
				btn_NoAuditing.Attributes.Add("onclick","return confirm('确认取消选中会员的试用资格？');");
				//删除提示
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

//验证用户身份============================================================================
		private void Security_User()
		{
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				string Su_Name1    =Session["SuperName"].ToString();
				string Su_Code2    =Session["SuperCode"].ToString();
				// The credentials must pass Security_Manage_Valid, or the session is abandoned.
				// The module string must also contain "0503", found by IndexOf, or the request
				// goes to Error.aspx with Param=9001.
				string Su_Module1  =Session["SuperSet"].ToString();
				//验证超级管理员
				if(DTOff.Security_Manage_Valid(Su_Name1,Su_Code2)==true)
				{
					//验证模块权限
					if(Su_Module1.IndexOf("0503")<0) Response.Redirect("Error.aspx?Param=9001");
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

		#region Web Form Designer generated code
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

//显示列表============================================================================
		public void Train_List_View()
		{
			string levelid="0";
			DataView dv_list    =DTOff.Offices_Train_Free(levelid);
			PagedDataSource PDS =new PagedDataSource();
			PDS.DataSource      =dv_list;
			PDS.AllowPaging     =true;
			PDS.PageSize        =15;
			// Page_NO stays 1 unless PageNo passes IsNumeric and lies within 1..PageCount. With 40
			// rows PageCount is 3, so PageNo=3 shows rows 31 to 40, while PageNo=5 or PageNo=0
			// falls back to page 1.
			int Page_NO=1;
			if(Request.Params["PageNo"]!=null)
			{
				string PageClass=DTPub.ReplaceString(Request.Params["PageNo"].ToString());
				if(DTPub.IsNumeric(PageClass)==true)
				{
					if(Convert.ToInt32(PageClass)>=1 &&  Convert.ToInt32(PageClass)<=PDS.PageCount) Page_NO=Convert.ToInt32(PageClass);
				}
			}
			PDS.CurrentPageIndex =Page_NO-1;
			lbl_Page.Text        ="共<font color=#ff0000>"+dv_list.Count.ToString()+"</font>条 分<font color=#ff0000>"+PDS.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+Page_NO.ToString()+"</font>页";
			// This is set before DataBind so that TrainList_ItemDataBound can read the page for
			// numbering. It also carries the page into postbacks for the return redirects.
			txt_PageNo.Text      =Page_NO.ToString();
			
			// On the first page, First and Prev get no NavigateUrl and turn gray. Otherwise they
			// point to page 1 and Page_NO-1 of this same path.
			if(PDS.IsFirstPage==false)
			{
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(Page_NO-1);
			}
			else
			{
				hyl_First.ForeColor =Color.Gray;
				hyl_Prev.ForeColor  =Color.Gray;
			}
			
			if(PDS.IsLastPage==false)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(Page_NO+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PDS.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor  =Color.Gray;
				hyl_Last.ForeColor  =Color.Gray;
			}

			grd_TrainList.DataSource =PDS;
			grd_TrainList.DataBind();
			dv_list.Dispose();
		}

//数据列表================================================================================
		protected void TrainList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// ItemIndex is -1 for header and footer items, so only data rows are filled.
			if(e.Item.ItemIndex >=0)
			{
				//定义子集对象
				Label lbl_LessonCount=(Label)e.Item.FindControl("lbl_LessonCount");

				// Values are taken by column position: 0 is Traid, and 5 and 6 are the begin and
				// end dates. The column order of the Offices_Train_Free result must therefore stay
				// as it is.
				string Traid          =((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string lc_Count;
				string BeginDate      =((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
				string EndDate        =((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				//定义分页参数
				int Page_NO=1;
				// The running number is (page-1)*15 + ItemIndex + 1. For example, the third row of
				// page 2 is 1*15+2+1 = 18. The 15 must match PageSize.
				if(DTPub.IsNumeric(txt_PageNo.Text.ToString())==true)  Page_NO=Convert.ToInt32(txt_PageNo.Text.ToString());
				e.Item.Cells[0].Text=Convert.ToString((Page_NO-1)*15+e.Item.ItemIndex+1);

				// Each bound row runs one count query against bst_Train_Lesson. A count of "0"
				// shows as plain text, and any other count shows as a link to
				// Train_Lesson_User.aspx for that Traid.
				string sql            ="Select Count(*) From [bst_Train_Lesson] Where Traid="+ Traid.ToString();
				SqlDataReader dr      =DTBase.ReaderRow(sql);
				if(dr!=null)
				{
					lc_Count          =dr.GetValue(0).ToString();
					if(lc_Count=="0") lbl_LessonCount.Text=lc_Count;
					else lbl_LessonCount.Text="<a href=Train_Lesson_User.aspx?Traid="+Traid+" class=uline>"+lc_Count+"</a>";
				}
				dr.Close();

				// Only date parts are compared, and both ends are inclusive. A row is 正常 from
				// BeginDate through EndDate, so an EndDate of today still counts. Otherwise it
				// shows 过期 in red.
				if(Convert.ToDateTime(BeginDate).Date<=System.DateTime.Now.Date && Convert.ToDateTime(EndDate).Date>=System.DateTime.Now.Date) e.Item.Cells[7].Text="正常";
				else
				{
					e.Item.Cells[7].Text="过期";
					e.Item.Cells[7].ForeColor=Color.Red;
				}
			}
		}

//事件:转向某一页===========================================================================
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageClass=DTPub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageClass.ToString());
		}

//事件:取消试用资格=========================================================================
		protected void btn_NoAuditing_Click(object sender, System.EventArgs e)
		{
			string sql;
			// These defaults apply only when Train_Service_Read finds no row for level 0.
			// Otherwise that row supplies the values copied onto every ticked account.
			string t_Term        ="month";
			string t_Setting     ="";
			int    t_Levelid     =0;
			int    t_Terms       =2;
			int    t_LessonNum   =0;

			SqlDataReader dr     =DTTra.Train_Service_Read(t_Levelid.ToString());
			if(dr.Read())
			{
				t_Setting        =dr["Setting"].ToString();
				t_Terms          =Convert.ToInt32(dr["Terms"].ToString());
				t_Term           =dr["TermUnit"].ToString();
				t_LessonNum      =Convert.ToInt32(dr["LessonNum"].ToString());
			}
			dr.Close();
			
			for(int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Traid               =Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid      =(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked==true)
				{
					sql     ="Select UserLevel From [bst_Train_Account] Where Traid="+Traid.ToString();
					// The reader serves only as a non-null test; its UserLevel value is never
					// read.
					dr      =DTBase.ReaderRow(sql);
					if(dr!=null)
					{
						// Moves the account to level 0, starting today and ending Terms units
						// later through DateAdd. For example, TermUnit month with Terms 2 gives
						// GetDate() plus two months. TermUnit is placed unquoted as the datepart.
						sql ="Update [bst_Train_Account] Set UserLevel="+t_Levelid.ToString()+",UserSetting='"+t_Setting+"',BeginDate=Getdate(),EndDate=DateAdd("+t_Term+","+t_Terms.ToString()+",Getdate()),LessonNum="+t_LessonNum.ToString()+" Where Traid="+Traid.ToString();
						DTBase.UpdateData(sql);
					}
					if(dr!=null) dr.Close();
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

//事件:重置密码==========================================
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string CID           ="";
			int i,Traid;
			CheckBox chk_Traid;
			for(i=0;i<grd_TrainList.Items.Count;i++)
			{
				Traid            =Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				chk_Traid        =(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				// Each ticked id is appended with a leading comma, and the first comma is stripped
				// after the loop. For example, ids 7 and 12 give "7,12".
				if(chk_Traid.Checked==true) CID+=","+Traid.ToString();
			}
			if(CID.Length>0) CID =CID.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}
			// The nested ?PageNo= is not encoded. The target therefore reads PrevUrl as this path
			// plus its page number, and Param as a separate key holding the ids.
			Response.Redirect("Train_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+CID);
		}

//事件:发送密码==========
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string CID           ="";
			int i,Traid;
			CheckBox chk_Traid;
			for(i=0;i<grd_TrainList.Items.Count;i++)
			{
				Traid            =Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				chk_Traid        =(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				// Uses the same selection rules as btn_Password_Click, but the ids go to
				// Train_SendMail.aspx.
				if(chk_Traid.Checked==true) CID+=","+Traid.ToString();
			}
			if(CID.Length>0) CID =CID.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+CID);
		}

//事件:删除记录=======================================
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Traid             =Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid    =(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				// Each ticked account is deleted separately through Offices_Train_Delete, after
				// the client confirm attached in Page_Load.
				if(chk_Traid.Checked==true) DTOff.Offices_Train_Delete(Traid.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
