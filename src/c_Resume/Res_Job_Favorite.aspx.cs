/*
 * Shows a signed-in person's saved jobs in a paged list and lets them delete, browse or apply to
 * the ones they tick. Page_Load sends visitors without a Subid session value to the index. On the
 * first request it checks login, loads site parameters and binds the list; if the site is closed,
 * the closing notice is written and the response ends. Favorite_DataBind shows twenty rows per
 * page, chosen by the PageNo query value, and Favorite_ItemDataBound decides per row whether the
 * job is still open. The button handlers walk the current page's items and use each ticked row's
 * DataKeys value either to delete that favorite or to gather job ids into a comma list for a
 * redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
	public class Res_Job_Favorite : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is copied from the Subid session value on every request, while pub_WebName is
		/// filled only on the first load by Get_System_Parameter.
		/// </summary>
		public string pub_WebName,pub_Subid;
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.DataList lit_Favorite;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.Label lbl_CutPage;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.Button btn_Browse;
		protected System.Web.UI.WebControls.Button btn_Apply;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;

		/// <summary>
		/// mycommon is used here only for IsNumeric on PageNo; resData supplies the favorite list,
		/// read and delete calls.
		/// </summary>
		Publics mycommon = new Publics();
		ResumeDB resData = new ResumeDB();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the request, so the code below runs only when a Subid
			// is present.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				// Binding happens only on the first request; on postbacks the DataList items,
				// checkboxes and DataKeys come back from view state, which the button handlers
				// depend on.
				if(!Page.IsPostBack)
				{
					//检查用户登录
					Security_Verify();
					//最新网站参数
					Get_System_Parameter();
					//数据绑定
					Favorite_DataBind();
					//附加参数
					btn_Browse.Attributes.Add("onclick","this.form.target='_blank'");
					// Browse and Apply post the form into a new window, because their handlers
					// answer with a redirect to a job page.
					btn_Apply.Attributes.Add("onclick","this.form.target='_blank'");
					// Returning the confirm result cancels the postback when the user declines.
					btn_Delete.Attributes.Add("onclick","return confirm('确认删除选择的记录？');");
				}
			}
		}

		//检查用户登录
		private void Security_Verify()
		{
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		}

		//最新网站参数
		private void Get_System_Parameter()
		{
			Systems sysData = new Systems();
			// A WebState value of "False" means the site is closed: the closing text is written
			// and the response ends before WebName is read.
			System.Data.SqlClient.SqlDataReader dr = sysData.System_Parameter_Title(pub_Subid);
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
				}
				pub_WebName = dr["WebName"].ToString();
				dr.Close();
			}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Loads every favorite for the session's Perid and username, wraps them in a
		/// PagedDataSource and sets the count label and navigation links; also called after a row
		/// command so the list reflects deletions.
		/// </summary>
		private void Favorite_DataBind()	
		{
			//检查用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			//用户登录信息
			string perid = Session["Perid"].ToString();
			string username = Session["perUsername"].ToString();
			//数据记录
			DataView dv = resData.Person_Favorite_List(perid,username);

			PagedDataSource objPds1 = new PagedDataSource();
			objPds1.DataSource = dv;
			objPds1.AllowPaging = true;
			objPds1.PageSize = 20;
			//计算当前页
			int CurrPage;
			// A missing, empty or non-numeric PageNo falls back to page 1.
			if(Request.Params["PageNo"]!=null)
			{
				if(Request.Params["PageNo"].ToString()!="" && mycommon.IsNumeric(Request.Params["PageNo"].ToString()))
					CurrPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else
					CurrPage = 1;
			}
			else
				CurrPage = 1;
			// Clamps to the last page, e.g. 45 rows give PageCount 3, so PageNo=7 shows page 3;
			// with no rows PageCount is 0 and the value is left as it is.
			if (CurrPage > objPds1.PageCount && objPds1.PageCount > 0) CurrPage = objPds1.PageCount;
			// PageNo is one-based, while CurrentPageIndex is zero-based.
			objPds1.CurrentPageIndex = CurrPage-1;
			//输出数据记录
			lbl_Page.Text = "现收藏职位 "+dv.Count+" 个，共 "+objPds1.PageCount+" 页";
			//导航
			lbl_CutPage.Text = "<<b>"+CurrPage+"</b>>";
			// The First and Prev links get a URL only when there is an earlier page; otherwise
			// they keep whatever the markup gives them.
			if(!objPds1.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrPage-1);
			}
			if(!objPds1.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+objPds1.PageCount.ToString();
			}

			// Only the current page's rows, at most 20, become DataList items, so the button
			// handlers can act only on ticked rows of this page.
			lit_Favorite.DataSource = objPds1;
			lit_Favorite.DataBind();	
			dv.Dispose();
		}

		/// <summary>
		/// Fills each data row's job name, end date and apply cell depending on whether the posting
		/// is still open.
		/// </summary>
		protected void Favorite_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			// Header, footer and separator items have no data row and are skipped.
			if(e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item || e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)  
			{
				Label lbl1 = (Label)e.Item.FindControl("lbl_JobName");
				Label lbl2 = (Label)e.Item.FindControl("lbl_EndDate");
				Label lbl3 = (Label)e.Item.FindControl("lbl_Apply");
				LinkButton lbtn_delete = (LinkButton)e.Item.FindControl("lbn_Delete");
				lbtn_delete.Attributes.Add("onclick","return confirm('确认删除该收藏职位？');");

				// Columns are read by position (3 job id, 7 job name, 8 update date, 9 day count),
				// so any change to the column order of the list result shifts these values.
				string jobid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
				string comid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
				string jobname = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				string updatedate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
				string endday = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
				// The end date is the update date plus the day count with the time dropped; e.g.
				// an update on day D with 30 days stays open through day D+30, because the
				// comparison below is inclusive.
				DateTime enddate = (Convert.ToDateTime(updatedate).AddDays(Convert.ToInt32(endday))).Date;
				DateTime currdate = DateTime.Now.Date;

				// An open job gets a linked name, its end date and an apply link; a closed one
				// gets plain text, "--" and greyed apply text.
				if(enddate>=currdate)  //招聘中
				{
					lbl1.Text = "<a href=../Html/JobDetail/"+Server.HtmlEncode(jobid)+".html target=_blank>"+Server.HtmlEncode(jobname)+"</a>";
					lbl2.Text = enddate.ToShortDateString();
					lbl3.Text = "<a href=Res_ToApply.aspx?Jobid="+jobid+" target=_blank class=uline>申请</a>";
				}
				else
				{
					lbl1.Text = Server.HtmlEncode(jobname);
					lbl2.Text = "--";
					lbl3.Text = "<u>申请</u>";
					lbl3.ForeColor = Color.Gray;
				}
			}
		}

		/// <summary>
		/// Handles row commands: for "Delete" it removes the favorite whose key belongs to the
		/// clicked row, then rebinds for any command.
		/// </summary>
		protected void Favorite_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			//检查用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			int mid;
			//用户登录信息
			string perid = Session["Perid"].ToString();
			string username = Session["perUsername"].ToString();
			// The row's DataKeys entry holds the favorite's id, which is the value sent to the
			// delete call.
			mid = Convert.ToInt32(lit_Favorite.DataKeys[e.Item.ItemIndex].ToString());

			string cmdname = e.CommandName.ToString();
			switch(cmdname)
			{
				case "Delete":
					resData.Person_Favorite_Delete(perid,username,mid.ToString());
					break;
			}
			// Rebinding reads PageNo from the query string again, so the user stays on the same
			// page after a deletion.
			Favorite_DataBind();
		}

		/// <summary>
		/// Deletes every ticked favorite on the current page, then reloads the page.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			//检查用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			//用户登录信息
			string perid = Session["Perid"].ToString();
			string username = Session["perUsername"].ToString();
			int mid;
			
			for(int li=0;li<lit_Favorite.Items.Count;li++)
			{
				mid = Convert.ToInt32(lit_Favorite.DataKeys[li]);
				CheckBox cb1 = (CheckBox)lit_Favorite.Items[li].FindControl("chk_Mid");
				if(cb1.Checked)
				{
					resData.Person_Favorite_Delete(perid,username,mid.ToString());
				}
			}
			// Redirecting to the bare path drops PageNo, so the reload shows page 1 and is a fresh
			// first request that rebinds.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString());
		}

		/// <summary>
		/// Reads each ticked favorite back to get its Jobid and opens the multi-job view with those
		/// ids.
		/// </summary>
		protected void btn_Browse_Click(object sender, System.EventArgs e)
		{	
			int mid;
			string param = "";
			//检查用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			//用户登录信息
			string perid = Session["Perid"].ToString();
			string username = Session["perUsername"].ToString();

			for(int li=0;li<lit_Favorite.Items.Count;li++)
			{
				mid = Convert.ToInt32(lit_Favorite.DataKeys[li]);
				CheckBox cb1 = (CheckBox)lit_Favorite.Items[li].FindControl("chk_Mid");
				if(cb1.Checked)
				{
					SqlDataReader dr = resData.Person_Favorite_Read(perid,username,mid.ToString());
					// A favorite whose record is not found adds nothing to the list.
					if(dr.Read())
						param = param+","+dr["Jobid"].ToString();
					dr.Close();
				}
			}
			// Drops the leading comma, e.g. ",12,15" becomes "12,15"; with nothing ticked, Param
			// is sent empty.
			if(param.Length>0)
				param = param.Substring(1);
			Response.Redirect("../Company/Browse/JobMultiList.aspx?Param="+param);
		}

		/// <summary>
		/// Same gathering of job ids as Browse, but the list is passed as Jobid to the apply page.
		/// </summary>
		protected void btn_Apply_Click(object sender, System.EventArgs e)
		{
			int mid;
			string param ="";
			//检查用户登录
			if(Session["Perid"]==null || Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			//用户登录信息
			string perid = Session["Perid"].ToString();
			string username = Session["perUsername"].ToString();

			for(int li=0;li<lit_Favorite.Items.Count;li++)
			{
				mid = Convert.ToInt32(lit_Favorite.DataKeys[li]);
				CheckBox cb1 = (CheckBox)lit_Favorite.Items[li].FindControl("chk_Mid");
				if(cb1.Checked)
				{
					SqlDataReader dr = resData.Person_Favorite_Read(perid,username,mid.ToString());
					if(dr.Read())
						param = param+","+dr["Jobid"].ToString();
					dr.Close();
				}
			}
			if(param.Length>0)
				param = param.Substring(1);
			Response.Redirect("Res_ToApply.aspx?Jobid="+param);
		}
	}
}
