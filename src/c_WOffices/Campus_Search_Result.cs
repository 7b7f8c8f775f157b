/*
 * Serves an admin page that lists campus member accounts matching search criteria in the query
 * string, fifteen per page, and lets the administrator act on checked rows. Page_Load sends the
 * user to the login page unless the session holds a sub-site id and an admin name that pass
 * validation, then binds the grid only on the first request. BindGrid reads Property, WorkPlace,
 * RegDate, Key and PageNo from the request, runs the search through Offices, and builds
 * first/prev/next/last links that carry the same criteria. The button handlers read checked rows
 * through the grid's DataKeys, then either update or delete accounts or redirect to the password
 * or mail pages with a comma-separated id list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
	public class Campus_Search_Result : Page
	{
		#region 系统创建的变量
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.DataGrid grd_CampusList;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		#endregion

		/// <summary>
		/// Sub-site id copied from the session on every request; BindGrid passes it to the search
		/// so that results are limited to this sub-site.
		/// </summary>
		public string pub_Subid;
		private Publics dbo = new Publics();
		private Offices ofc = new Offices();
		private Systems sys = new Systems();
		private Database data = new Database();
		private CampusDB campusdb = new CampusDB();

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
		#region 页面载入事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect with one argument ends the response, so the ToString on the next
			// line is not reached when the session has no id.
			if(Session["Subid"]==null)
				Response.Redirect("Login.aspx");
			pub_Subid=Session["Subid"].ToString();
			// Runs on postbacks too, so the button handlers below only execute after the admin
			// check has passed.
			CheckAdminLogined();
			if(!Page.IsPostBack)
			{
				// On postbacks the grid is restored from view state rather than re-queried, and
				// the handlers read DataKeys and checkboxes from that restored grid.
				BindGrid();
				// If the browser dialog returns false, the delete postback is cancelled.
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		#endregion

		#region 判断类别管理员是否已经成功登录的方法
		private void CheckAdminLogined()
		{
			if(Session["SuperName"]!=null && Session["Subid"] !=null)
			{
				string Alias=Session["SuperName"].ToString();
				string Sub=Session["Subid"].ToString();
				// Both session values must exist, and the alias/sub-site pair must pass
				// System_Subweb_Valid; any other case goes to the login page.
				if(!ofc.System_Subweb_Valid(Alias,Sub))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}
		#endregion

		#region 数据列表的方法
		private void BindGrid()
		{
			string Sub=pub_Subid;
			// Numeric filters default to "0" and Key defaults to empty; a non-numeric filter value
			// is ignored and its default is kept.
			string Property="0",WorkPlace="0",RegDate="0",Key="";
			if(Request.Params["Property"]!=null && dbo.IsNumeric(Request.Params["Property"].ToString()))
				Property=dbo.ReplaceString(Request.Params["Property"].ToString());
			if(Request.Params["WorkPlace"]!=null && dbo.IsNumeric(Request.Params["WorkPlace"].ToString()))
				WorkPlace=dbo.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["RegDate"]!=null && dbo.IsNumeric(Request.Params["RegDate"].ToString()))
				RegDate=dbo.ReplaceString(Request.Params["RegDate"].ToString());
			if(Request.Params["Key"]!=null)
				Key=dbo.ReplaceString(Request.Params["Key"].ToString());

			DataView dv=ofc.Offices_Campus_Search(Property,WorkPlace,RegDate,Key,Sub);
			PagedDataSource ps=new PagedDataSource();
			ps.DataSource=dv;
			ps.AllowPaging=true;
			ps.PageSize=15;

			int CurrentPage=1;
			string PageNo;
			if(Request.Params["PageNo"]!=null)
			{
				PageNo=dbo.ReplaceString(Request.Params["PageNo"].ToString());
				// A page number is accepted only if it is numeric and between 1 and PageCount;
				// otherwise page 1 is shown. For example, 40 rows at 15 per page give PageCount 3,
				// so PageNo=5 falls back to page 1.
				if(dbo.IsNumeric(PageNo) && Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=ps.PageCount)
					CurrentPage=Convert.ToInt32(PageNo);
			}
			ps.CurrentPageIndex=CurrentPage-1;

			lbl_Page.Text="共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+CurrentPage.ToString()+"</font>页";
			// CampusList_ItemDataBound reads this box to number the rows, so it must be set before
			// the DataBind below.
			txt_PageNo.Text=CurrentPage.ToString();
			// On the first page the First and Prev links get no URL and are drawn gray; the same
			// is done for Next and Last on the last page.
			if(!ps.IsFirstPage)
			{
				// Only Key is URL-encoded because it is free text; the other three parameters have
				// already passed the numeric check.
				hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo=1";
				hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPage-1);
			}
			else
			{
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			if(!ps.IsLastPage)
			{
				hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+Convert.ToString(CurrentPage+1);
				hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+ps.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}


			grd_CampusList.DataSource=ps;
			grd_CampusList.DataBind();
			dv.Dispose();
		}
		protected void CampusList_ItemDataBound(Object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are processed.
			if(e.Item.ItemIndex >= 0)
			{
				Label lbl_StudentCount=(Label)e.Item.FindControl("lbl_StudentCount");
				// The campus id is taken from the first column of the bound row.
				string Camid=((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
				string sql,StudentCount;
				int CurrentPage=1;
				if(dbo.IsNumeric(txt_PageNo.Text.ToString()))
					CurrentPage=Convert.ToInt32(txt_PageNo.Text.ToString());
				// Row number = (page-1)*15 + index + 1; on page 3, index 4 gives 35. The 15
				// matches PageSize in BindGrid.
				e.Item.Cells[0].Text=Convert.ToString((CurrentPage-1)*15+e.Item.ItemIndex+1);
				// One count query is run for each displayed row.
				sql="Select Count(*) From [bst_Campus_Student] Where Camid="+Camid.ToString();
				SqlDataReader dr=data.ReaderRow(sql);
				if(dr != null)
				{
					StudentCount=dr.GetValue(0).ToString();
					// A zero count is shown as plain text, and any other count as a link to that
					// campus's student list.
					if(StudentCount == "0")
						lbl_StudentCount.Text=StudentCount;
					else
						lbl_StudentCount.Text="<a href=Campus_Student_User.aspx?Camid="+Camid+" class=uline>"+StudentCount+"</a>";
				}
				dr.Close();
			}
		}
		#endregion

		#region 页面提交控件事件
		/// <summary>
		/// Rebuilds the URL from the current criteria and the typed page number; the redirected
		/// request's BindGrid then range-checks that number.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string PageNo;
			string Property="0",WorkPlace="0",RegDate="0",Key="";
			if(Request.Params["Property"]!=null && dbo.IsNumeric(Request.Params["Property"].ToString()))
				Property=dbo.ReplaceString(Request.Params["Property"].ToString());
			if(Request.Params["WorkPlace"]!=null && dbo.IsNumeric(Request.Params["WorkPlace"].ToString()))
				WorkPlace=dbo.ReplaceString(Request.Params["WorkPlace"].ToString());
			if(Request.Params["RegDate"]!=null && dbo.IsNumeric(Request.Params["RegDate"].ToString()))
				RegDate=dbo.ReplaceString(Request.Params["RegDate"].ToString());
			if(Request.Params["Key"]!=null)
				Key=dbo.ReplaceString(Request.Params["Key"].ToString());
			PageNo=dbo.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Property="+Property+"&WorkPlace="+WorkPlace+"&RegDate="+RegDate+"&Key="+Server.UrlEncode(Key)+"&PageNo="+PageNo.ToString());
		}

		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string sql;
			string TermUnit="month",Setting="";
			// Defaults used when no service row exists for level 1: two months, no setting text,
			// zero students.
			int Levelid=1,Terms=2,StudentNum=0;
			SqlDataReader dr=campusdb.Campus_Service_Read(Levelid.ToString());
			if(dr.Read())
			{
				Setting=dr["Setting"].ToString();
				Terms=Convert.ToInt32(dr["Terms"].ToString());
				TermUnit=dr["TermUnit"].ToString();
				StudentNum=Convert.ToInt32(dr["StudentNum"].ToString());
			}
			dr.Close();

			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
				{
					sql="Select UserLevel From [bst_Campus_Account] Where Camid="+Camid.ToString();
					dr=data.ReaderRow(sql);
					// Only accounts whose UserLevel is "0" are upgraded, and other checked rows
					// are left unchanged. EndDate becomes now plus Terms units of TermUnit, which
					// is passed to DateAdd as the datepart.
					if(dr != null && dr["UserLevel"].ToString() == "0")
					{
						sql="Update [bst_Campus_Account] Set UserLevel="+Levelid.ToString()+",UserSetting='"+Setting+"',BeginDate=Getdate(),EndDate=DateAdd("+TermUnit+","+Terms.ToString()+",Getdate()),StudentNum="+StudentNum+" Where Camid="+Camid.ToString();
						data.UpdateData(sql);
					}
					if(dr != null)
						dr.Close();
				}
			}
			// Reloading the same URL with its query string rebinds the grid with the updated data.
			Response.Redirect(Request.RawUrl);
		}

		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string Param="";
			int i,Camid;
			CheckBox chk_Camid;
			// Each checked id is appended with a leading comma; ids 7 and 9 give ",7,9", which
			// Substring(1) turns into "7,9".
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
					Param=Param+","+Camid.ToString();
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			else
			{
				// When nothing is checked, a script alert is written and the browser goes back;
				// return skips the redirect.
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			// PrevUrl holds this page's path and current page number. Because the URL is not
			// encoded, Param arrives at the target page as its own query parameter.
			Response.Redirect("Campus_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		/// <summary>
		/// Uses the same selection and id-list steps as btn_Password_Click but sends the ids to the
		/// mail page.
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string Param="";
			int i,Camid;
			CheckBox chk_Camid;
			for(i=0;i<grd_CampusList.Items.Count;i++)
			{
				Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
					Param=Param+","+Camid.ToString();
			}
			if(Param.Length>0)
				Param=Param.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Campus_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Param);
		}

		/// <summary>
		/// Each checked campus is removed through Offices_Campus_Delete, after the client-side
		/// confirm set in Page_Load, and then the page reloads with the same query.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int Camid=Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid=(CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
					ofc.Offices_Campus_Delete(Camid.ToString());
			}
			Response.Redirect(Request.RawUrl);
		}
		#endregion
	}
}
