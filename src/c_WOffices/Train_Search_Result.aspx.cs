/*
 * Shows the search results for training organisations, fifteen rows per page, and lets an
 * administrator audit, reset passwords for, mail or delete the rows they tick. Each request first
 * needs Session["Subid"] and then passes a sub-site check. The list is rebuilt from query-string
 * filters. The paging links and the post-action redirects carry those filters forward so the same
 * result page comes back. Row numbering and lesson counts are filled in per row while binding,
 * using the page number written into txt_PageNo just before the grid is bound.
 */
using System;
using System.Drawing;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Train_Search_Result:System.Web.UI.Page
	{

		#region 定义控件和变量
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

		/// <summary>
		/// Sub-site id copied from the session on every load and passed to the search as its last
		/// filter.
		/// </summary>
		public String pub_Subid;

		Publics cls_Pub=new Publics();
		Offices cls_Offices=new Offices();
		Systems cls_Systems=new Systems();
		Database cls_Database=new Database();
		TrainDB cls_TrainDB=new TrainDB();
		#endregion

		#region 初始事件定义

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			
			Private_SSLogin();
			if(!Page.IsPostBack)
			{

				Private_BindTrainList();

				// Returning false from the browser confirm cancels the delete postback, so
				// btn_Delete_Click runs only after the user agrees.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region SSLogin

		/// <summary>
		/// Redirects to Login.aspx unless both session values are present and
		/// cls_Offices.System_Subweb_Valid accepts the pair.
		/// </summary>
		private void Private_SSLogin()
		{
			if(Session["SuperName"]!=null&&Session["Subid"]!=null)
			{
				string SuperName=Session["SuperName"].ToString();
				string Subid=Session["Subid"].ToString();
				if(!cls_Offices.System_Subweb_Valid(SuperName,Subid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");					
		}
		#endregion

		#endregion



		#region Private_BindTrainList

		/// <summary>
		/// Reads the filters from the request and runs the search. It then picks a valid page,
		/// fills the pager label, links and box, and binds the grid.
		/// </summary>
		private void Private_BindTrainList()
		{
			string Subid=pub_Subid;
			// Property, WorkPlace and RegDate stay "0" when absent or when cls_Pub.IsNumeric
			// rejects them. Key stays empty when absent.
			string Property="0";
			string WorkPlace="0";
			string RegDate="0";
			string Key="";

			if(Request.Params["Property"]!=null)
				if(cls_Pub.IsNumeric(Request.Params["Property"].ToString()))
					Property=cls_Pub.ReplaceString(Request.Params["Property"].ToString());

			if(Request.Params["WorkPlace"]!=null)
				if(cls_Pub.IsNumeric(Request.Params["WorkPlace"].ToString()))
					WorkPlace=cls_Pub.ReplaceString(Request.Params["WorkPlace"].ToString());

			if(Request.Params["RegDate"]!=null)
				if(cls_Pub.IsNumeric(Request.Params["RegDate"].ToString()))
					RegDate=cls_Pub.ReplaceString(Request.Params["RegDate"].ToString());

			if(Request.Params["Key"]!=null)
				Key=cls_Pub.ReplaceString(Request.Params["Key"].ToString());

			DataView dv=cls_Offices.Offices_Train_Search(Property,WorkPlace,RegDate,Key,Subid);		

			PagedDataSource objPds=new PagedDataSource();
			objPds.DataSource=dv;
			objPds.AllowPaging=true;
			objPds.PageSize=15;
			
			int CurrentPage=1;
			String str_CurrentPage;
			// A PageNo outside 1..PageCount is ignored. For example, 40 rows give PageCount 3, so
			// PageNo=5 falls back to page 1.
			if(Request.Params["PageNo"]!=null)
			{
				str_CurrentPage=cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
				if(cls_Pub.IsNumeric(str_CurrentPage))
					if(Convert.ToInt32(str_CurrentPage)>=1 && Convert.ToInt32(str_CurrentPage)<=objPds.PageCount)
					{
						CurrentPage=Convert.ToInt32(str_CurrentPage);
					}
			}
			objPds.CurrentPageIndex=CurrentPage-1;
			// Shows the total rows, the page count and the current page, each in red.
			lbl_Page.Text="共<font color=#ff0000>"+dv.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurrentPage+"</font>页";
			// Must be set before DataBind, because TrainList_ItemDataBound reads this box to
			// number the rows.
			txt_PageNo.Text =CurrentPage.ToString();

			// Links left without a URL on the first or last page are only grayed, not hidden.
			if(!objPds.IsFirstPage)
			{
				// Only Key is URL-encoded here. The other three filters have already passed the
				// numeric check.
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo=1";        
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;				
				hyl_Prev.ForeColor=Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+objPds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			grd_TrainList.DataSource=objPds ;
			grd_TrainList.DataBind();

			// The view is disposed only after DataBind has turned its rows into grid items.
			dv.Dispose();
		}

		/// <summary>
		/// For each data row, writes its running number into the first cell and its lesson count
		/// into lbl_LessonCount. The first column of the row is taken as the organisation id.
		/// </summary>
		protected void TrainList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1 and are skipped.
			if(e.Item.ItemIndex>=0)
			{
				Label lbl_LessonCount=(Label)e.Item.FindControl("lbl_LessonCount");
				string Traid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				String SQLString;
				String LessonCount;

				int CurrentPage=1;
				if(cls_Pub.IsNumeric(txt_PageNo.Text.ToString()))
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Numbering continues across pages. On page 3, the item at index 4 shows
				// (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text=Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);

				//-以下为客户所拥有的培训课程数-
				SQLString="Select Count(*) From [bst_Train_Lesson] Where Traid="+Traid.ToString()+"";
				SqlDataReader dr=cls_Database.ReaderRow(SQLString);
				if(dr!=null)
				{
					LessonCount=dr.GetValue(0).ToString();
					// A zero count is shown as plain text. Any other count links to
					// Train_Lesson_User.aspx for that organisation.
					if(LessonCount=="0")
						lbl_LessonCount.Text=LessonCount;
					else
						lbl_LessonCount.Text="<a href=Train_Lesson_User.aspx?Traid="+Traid+" class=uline>"+LessonCount+"</a>";
				}
				dr.Close();
				//-以上为客户所拥有的培训课程数-
			}
		}
		#endregion

		#region 翻页事件定义

		/// <summary>
		/// Redirects with the typed page number and the current filters, so Private_BindTrainList
		/// validates that number on the next load.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{			
			string str_CurrentPage=cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Property="+Server.UrlEncode(Request.Params["Property"])+"&WorkPlace="+Server.UrlEncode(Request.Params["WorkPlace"])+"&RegDate="+Server.UrlEncode(Request.Params["RegDate"])+"&Key="+Server.UrlEncode(Request.Params["Key"])+"&PageNo="+str_CurrentPage.ToString());
		}

		#endregion



		#region -批量审核试用客户-

		/// <summary>
		/// Upgrades every ticked organisation whose UserLevel is "0" to level 1. It uses the
		/// settings stored for service level 1 and falls back to month, 2 terms and 0 lessons when
		/// no settings row is read.
		/// </summary>
		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			String SQLString;
			String TermUnit="month";
			String UserSetting="";
			int UserLevel=1;
			int Terms=2;
			int LessonNum=0;
			SqlDataReader dr=cls_TrainDB.Train_Service_Read(UserLevel.ToString());
			if(dr.Read())
			{
				UserSetting=dr["Setting"].ToString();
				Terms=Convert.ToInt32(dr["Terms"].ToString());
				TermUnit=dr["TermUnit"].ToString();
				LessonNum=Convert.ToInt32(dr["LessonNum"].ToString());
			}
			dr.Close();

			// Relies on DataKeys[i] holding the id of the row in Items[i].
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Traid=Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());	
				CheckBox chk_Traid=(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					SQLString="Select UserLevel From [bst_Train_Account] Where Traid="+Traid.ToString()+"";
					dr=cls_Database.ReaderRow(SQLString);
					if(dr!=null)
					{
						// Rows already above level 0 are left unchanged. For upgraded rows,
						// EndDate is the start plus Terms units of TermUnit, for example two
						// months ahead with the defaults.
						if(dr["UserLevel"].ToString()=="0")
						{
							//-改变客户高级账户状态
							SQLString="Update [bst_Train_Account] Set UserLevel="+UserLevel.ToString()+",UserSetting='"+UserSetting+"',BeginDate=Getdate(),EndDate=DateAdd("+TermUnit+","+Terms.ToString()+",Getdate()),LessonNum="+LessonNum.ToString()+" Where Traid="+Traid.ToString()+"";
							cls_Database.UpdateData(SQLString);					
						}
						dr.Close();
					}
				}
			}
			// Returns to the same filters and page so the list shows the updated rows.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Property="+Server.UrlEncode(Request.Params["Property"])+"&WorkPlace="+Server.UrlEncode(Request.Params["WorkPlace"])+"&RegDate="+Server.UrlEncode(Request.Params["RegDate"])+"&Key="+Server.UrlEncode(Request.Params["Key"])+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region -批量重置机构密码-

		/// <summary>
		/// Collects the ticked ids and hands them to Train_Password.aspx along with a return
		/// address that holds the current page.
		/// </summary>
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			String Param="";
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Traid=Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());	
				CheckBox chk_Traid=(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					// The leading comma is removed afterwards. Ticking ids 7 and 12 builds
					// ",7,12", which becomes "7,12".
					Param=Param+","+Traid.ToString();	
				}
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			else
			{
				// With nothing ticked, an alert is written and the browser goes back instead of
				// redirecting.
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			Response.Redirect("Train_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);	
		}
		#endregion

		#region -批量发送邮件-

		/// <summary>
		/// Same id collection as btn_Password_Click, but the ids go to Train_SendMail.aspx.
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			String Param="";
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Traid=Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());	
				CheckBox chk_Traid=(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					Param=Param+","+Traid.ToString();	
				}
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}

			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);	
		}
		#endregion



		#region -批量删除培训机构-

		/// <summary>
		/// Calls Offices_Train_Delete once for each ticked row. It then reloads the same filters
		/// and page, which Private_BindTrainList resets to page 1 if that page no longer exists.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for (int i=0;i<grd_TrainList.Items.Count;i++)
			{
				int Traid=Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());	
				CheckBox chk_Traid=(CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if(chk_Traid.Checked)
				{
					cls_Offices.Offices_Train_Delete(Traid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Property="+Server.UrlEncode(Request.Params["Property"])+"&WorkPlace="+Server.UrlEncode(Request.Params["WorkPlace"])+"&RegDate="+Server.UrlEncode(Request.Params["RegDate"])+"&Key="+Server.UrlEncode(Request.Params["Key"])+"&PageNo="+txt_PageNo.Text.ToString());
		}
		#endregion

		#region Web Form Designer generated code
		/// <summary>
		/// Attaches Page_Load to the Load event before the base class raises its own init handling.
		/// </summary>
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

	}
}
