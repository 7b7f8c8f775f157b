/*
 * Lists members whose video resume waits for review (VideoFlag 0 and a non-empty VideoUrl), newest
 * registration first, 15 rows per page through a PagedDataSource whose page comes from the PageNo
 * query value. Page_Load runs Check_Admin on every request and binds the grid only on the first
 * load. The page number written into txt_PageNo during binding is read back by row numbering and
 * by the button handlers. Send-mail passes the checked Perids as a comma list to
 * Person_SendMail.aspx. Delete removes each checked member's files, clears the video columns and
 * reloads the same page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;
using System.Data.SqlClient;
using System.IO;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// 会员视频简历审核
	/// </summary>
	public class Video_Resume_Auditing : Page
	{
		protected DataGrid grd_Video;
		protected Label lbl_Page;
		protected HyperLink hyl_First;
		protected HyperLink hyl_Prev;
		protected HyperLink hyl_Next;
		protected HyperLink hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_SendMail;
		protected Button btn_Delete;
		private Publics dll_Publics = new Publics();
		private Offices dll_Offices = new Offices();
		private Database dll_DataBase = new Database();
		private Systems dll_Systems = new Systems();

		private void Page_Load(object sender, EventArgs e) 
		{
			//检查管理权限
			Check_Admin();
			// On postback the buttons read grd_Video.Items and DataKeys from the grid's restored
			// state, so the grid is not rebound here.
			if (!IsPostBack) 
			{
				//数据绑定
				DataGrid_Bind();
				//添加删除时的Javascript函数
				this.btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		#region 检查管理权限

		/// <summary>
		/// A valid name/code pair still goes to the error page unless SuperSet contains "0705". A
		/// missing session value or a failed check ends the session. Response.Redirect(url) ends
		/// the request, so Page_Load does not go on to bind.
		/// </summary>
		private void Check_Admin() 
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null) 
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet = Session["SuperSet"].ToString();
				if (dll_Offices.Security_Manage_Valid(strSuperName,strSuperCode)) 
				{
					if (strSuperSet.IndexOf("0705") < 0) Response.Redirect("Error.aspx?Param=9001");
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
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		#region 数据绑定

		/// <summary>
		/// 数据绑定
		/// </summary>
		private void DataGrid_Bind() 
		{
			string sql = "Select a.Perid,a.Username,a.RegDate,b.RealName,b.Sex,b.Degree,b.WorkPlaceArea,b.WorkPlaceCity,";
			sql += "b.ContactWay1,b.VideoDate";
			sql += " From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid";
			sql += " Where b.VideoFlag=0 And b.VideoUrl<>''";
			sql += " Order By a.RegDate Desc";
			DataView dtv_Data = dll_DataBase.ReaderDataView(sql);
			PagedDataSource ps = new PagedDataSource();
			ps.DataSource = dtv_Data;
			ps.AllowPaging = true;
			ps.PageSize = 15;
			int pageindex = 1;
			// Only a number from 1 to PageCount is accepted, so PageSize must be set before this
			// line. With 40 rows PageCount is 3, so PageNo=5 or PageNo=x both fall back to page 1.
			if (Request.Params["PageNo"]!=null) 
			{
				string not = dll_Publics.ReplaceString(Request.Params["PageNo"].ToString());
				if (dll_Publics.IsNumeric(not) && Convert.ToInt32(not)>=1 && Convert.ToInt32(not)<=ps.PageCount) pageindex = Convert.ToInt32(not);
			}
			// PagedDataSource pages are zero-based, while PageNo and the labels are one-based.
			ps.CurrentPageIndex = pageindex-1; 
			lbl_Page.Text = "共<font color=#ff0000>"+dtv_Data.Count+"</font>条 分<font color=#ff0000>"+ps.PageCount+"</font>页 | 当前<font color=#ff0000>"+pageindex+"</font>页";
			txt_PageNo.Text = pageindex.ToString();
			// At the first or last page the matching links get no URL and are only greyed out.
			if (!ps.IsFirstPage) 
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageindex-1);
			} 
			else 
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!ps.IsLastPage) 
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(pageindex+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps.PageCount.ToString();
			} 
			else 
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			grd_Video.DataSource = ps;
			grd_Video.DataBind();
			dtv_Data.Dispose();
		}

		#endregion

		protected void Video_ItemDataBound(object sender,DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1 and are skipped.
			if(e.Item.ItemIndex >= 0)
			{
				// Positions 6 and 7 of the select list are WorkPlaceArea and WorkPlaceCity.
				string strChinaName = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
				string strForeignName = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
				int pageindex = 1;
				if (dll_Publics.IsNumeric(txt_PageNo.Text.ToString())) pageindex = Convert.ToInt32(txt_PageNo.Text.ToString());
				// The running number assumes 15 rows per page, matching PageSize; on page 3 the
				// item at index 4 shows (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((pageindex-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text = dll_Publics.Person_Sex(e.Item.Cells[3].Text);
				e.Item.Cells[4].Text = dll_Systems.System_Degree_Read(e.Item.Cells[4].Text,"1");
				e.Item.Cells[5].Text = dll_Systems.System_Place_Read(strChinaName,strForeignName,"1");
			}
		}

		protected void btn_GoPage_Click(object sender, EventArgs e)
		{
			// The typed value is not range-checked here; DataGrid_Bind falls back to page 1 if it
			// is out of range.
			string strPage = dll_Publics.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPage.ToString());
		}

		protected void btn_SendMail_Click(object sender, EventArgs e)
		{
			string strParam = "";
			
			//循环选中的简历编号
			for (int i=0;i<grd_Video.Items.Count;i++) 
			{
				// DataKeys is indexed in step with Items, so row i's key and checkbox belong to
				// the same member.
				int intPerid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox cbox = (CheckBox)grd_Video.Items[i].FindControl("chk_Perid");
				if(cbox.Checked) strParam =  strParam + "," + intPerid.ToString();
			}

			// The string builds as ",12,34" and the leading comma is dropped to give "12,34". If
			// nothing is checked, an alert is shown and the browser goes back.
			if (strParam.Length>0) strParam = strParam.Substring(1);
			else
			{
				Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Person_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+strParam);			
		}

		protected void btn_Delete_Click(object sender, EventArgs e)
		{
			string sql,Url,PhotoUrl;
			
			//循环选中的简历编号
			for (int i=0;i<grd_Video.Items.Count;i++) 
			{
				int intPerid = Convert.ToInt32(grd_Video.DataKeys[i].ToString());
				CheckBox cbox = (CheckBox)grd_Video.Items[i].FindControl("chk_Perid");
				if(cbox.Checked)
				{
					// The stored file names are read before the update below sets them to Null;
					// the reader is closed before that update runs.
					sql = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid="+intPerid.ToString();
					SqlDataReader dr = dll_DataBase.ReaderRow(sql);
					if (dr!=null) 
					{
						Url = dr["VideoUrl"].ToString();
						PhotoUrl = dr["VideoPhotoUrl"].ToString();
						if (Url.Length>0) 
						{
							if (File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoFile/"+Url)))
								File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoFile/"+Url));
						}
						if (PhotoUrl.Length>0) 
						{
							if (File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/"+PhotoUrl)))
								File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/"+PhotoUrl));
						}
					}
					if (dr!=null) dr.Close();
					// With VideoUrl Null the row no longer meets VideoUrl<>'', because a
					// comparison with NULL is not true, so it leaves this list.
					sql = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid=" + intPerid.ToString();
					dll_DataBase.UpdateData(sql);									
				}
			}
			// If the deletions remove the last page, the old PageNo is out of range and the list
			// shows page 1.
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}
	}
}
