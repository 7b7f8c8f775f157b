/*
 * Lists campus accounts at user level "0" in a paged grid and lets an administrator act on the
 * rows they check. The session and permission check runs on every request, and the list is built
 * only on the first GET. The current page lives both in the PageNo query string and in txt_PageNo.
 * Row binding reads txt_PageNo back to number rows, and the button handlers use it to redirect to
 * the same page. Each handler matches grid Items to DataKeys by index, so it depends on the grid
 * having been rebuilt on postback.
 */
namespace DranoVio.WebOffices
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Drawing;
	using DranoVio.Components;
	
	public class Campus_Free : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.Button btn_NoAuditing;
		protected System.Web.UI.WebControls.Button btn_Password;
		protected System.Web.UI.WebControls.DataGrid grd_CampusList;

		Publics DT = new Publics();
		Offices Office = new Offices();
		Systems Sys = new Systems();
		Database SqlRow = new Database();
		CampusDB Campus = new CampusDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Called before the IsPostBack test, so button postbacks are authorised again too.
			// Response.Redirect(string) ends the response, so a failed check stops the page here.
			Security_ManageName();
			if (Page.IsPostBack==false)
			{
				Campus_List();
				// When the browser confirm returns false the postback is cancelled, so the handler
				// runs only after the administrator agrees.
				btn_NoAuditing.Attributes.Add("onclick","return confirm('确认取消选中会员的试用资格？');");
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		
		//根据后台管理员的编号和密码验证后台管理员权限
		private void Security_ManageName()
		{
			//职位管理员信息验证
			if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
			{
				// All three session values must be present; if any is missing, the session is
				// dropped and the user is sent to login.
				string superName = Session["SuperName"].ToString();
				string superCode = Session["SuperCode"].ToString();
				string superSet = Session["SuperSet"].ToString();
				// Valid credentials also need "0403" to appear in the SuperSet string, found by a
				// plain substring search; invalid credentials end the session.
				if(Office.Security_Manage_Valid(superName,superCode))
				{if(superSet.IndexOf("0403")<0) Response.Redirect("Error.aspx?Param=9001");}
			else
			{Session.Abandon();Response.Redirect("Login.aspx");}
			}
			else
			{Session.Abandon();Response.Redirect("Login.aspx");}
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		//院校会员列表
		private void Campus_List()
		{
			string userLevel="0";
			// The level "0" passed here chooses which accounts the list holds.
			DataView myDataView = Office.Offices_Campus_Free(userLevel);
			PagedDataSource pds = new PagedDataSource();
			pds.DataSource = myDataView;
			pds.AllowPaging = true;
			pds.PageSize = 15;
			int currentPage = 1;
			if (Request.Params["PageNo"]!=null)
			{
				string pageNo = DT.ReplaceString(Request.Params["PageNo"].ToString());
				// This runs after DataSource is set, so PageCount reflects the row count. For
				// example, 40 rows at 15 per page gives 3 pages, and PageNo=5 or a non-numeric
				// value falls back to page 1.
				if(DT.IsNumeric(pageNo) && Convert.ToInt32(pageNo)>=1 && Convert.ToInt32(pageNo)<=pds.PageCount)
					currentPage = Convert.ToInt32(pageNo);
			}
			pds.CurrentPageIndex = currentPage-1;
			lbl_Page.Text = "共<font color=#ff0000>"+myDataView.Count.ToString()+"</font>条 分<font color=#ff0000>"+pds.PageCount+"</font>页 | 当前<font color=#ff0000>"+currentPage+"</font>页";
			// Set before DataBind because CampusList_ItemDataBound reads this box to number rows,
			// and the handlers redirect with it.
			txt_PageNo.Text = currentPage.ToString();
			// First and Prev get a URL only off the first page; on page 1 they stay grey with no
			// link.
			if (!pds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(currentPage-1);
			}
			else
			{
				hyl_First.ForeColor = Color.Gray;
				hyl_Prev.ForeColor = Color.Gray;
			}
			if (!pds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(currentPage+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pds.PageCount;
			}
			else
			{
				hyl_Next.ForeColor = Color.Gray;
				hyl_Last.ForeColor = Color.Gray;
			}
			// DataBind raises CampusList_ItemDataBound once for each row on the current page.
			grd_CampusList.DataSource = pds;
			grd_CampusList.DataBind();
			myDataView.Dispose();
		}
		
		//DataGrid Bound事件
		protected void CampusList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer items have ItemIndex -1, so only data rows are processed.
			if(e.Item.ItemIndex>=0)
			{
				Label lbl_StudentCount = (Label)e.Item.FindControl("lbl_StudentCount");
				// The first column is the account id; it is used as Camid in the count query and
				// the student link.
				string idKey =((DataRowView)(e.Item.DataItem)).Row.ItemArray[0].ToString();
				string sql,lbl_Text;
				string edate = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[5].ToString();
				string sdate = ((DataRowView)(e.Item.DataItem)).Row.ItemArray[6].ToString();
				int currentPage = 1;
				if(DT.IsNumeric(txt_PageNo.Text.ToString()))
					currentPage =  Convert.ToInt32(txt_PageNo.Text.ToString());
				// The running number spans pages, and the 15 must match PageSize. For example,
				// page 2, index 2 gives (2-1)*15+2+1 = 18.
				e.Item.Cells[0].Text =  Convert.ToString((currentPage-1)*15+e.Item.ItemIndex+1);
				sql = "Select Count(*) From [bst_Campus_Student] Where Camid="+idKey.ToString();
				// One count query runs for each displayed row.
				SqlDataReader sdr1 = SqlRow.ReaderRow(sql);
				if(sdr1!=null)
				{
					lbl_Text = sdr1.GetValue(0).ToString();
					// A count of zero is shown as plain text; any other count becomes a link to
					// that campus's student list.
					if(lbl_Text=="0")
						lbl_StudentCount.Text = lbl_Text;
					else
						lbl_StudentCount.Text = "<a href=Campus_Student_User.aspx?Camid="+idKey+" class=uline>"+lbl_Text+"</a>";
				}
				sdr1.Close();
				// The status cell shows "正常" only when the column 5 date is on or before today and
				// the column 6 date is on or after today; every other case shows "过期" in red.
				if(Convert.ToDateTime(edate).Date<=DateTime.Now.Date)
				{
					if(Convert.ToDateTime(sdate).Date>=DateTime.Now.Date)
					{
						e.Item.Cells[7].Text="正常";
					}
					else
					{
						e.Item.Cells[7].Text="过期";
						e.Item.Cells[7].ForeColor = Color.Red;
					}
				}
				else
				{
					e.Item.Cells[7].Text="过期";
					e.Item.Cells[7].ForeColor = Color.Red;
				}
			}
		}
		
		//转到页
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string pageNo = DT.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+pageNo.ToString());
		}
		
		//取消试用资格
		protected void btn_NoAuditing_Click(object sender, System.EventArgs e)
		{
			string sql;
			// These defaults (empty setting, 2 month, 0 students) are used if no service row
			// exists for level 0.
			string termUnit="month",setting="";
			int levelid = 0,terms=2,studentNum=0;
			SqlDataReader sdr1 = Campus.Campus_Service_Read(levelid.ToString());
			if(sdr1.Read())
			{
				setting = sdr1["Setting"].ToString();
				terms = Convert.ToInt32(sdr1["Terms"].ToString());
				string unit = sdr1["TermUnit"].ToString();
				// The unit goes into DATEADD unquoted, so only an all-letter value replaces the
				// "month" default.
				if(IsDatePart(unit))
					termUnit = unit;
				studentNum = Convert.ToInt32(sdr1["StudentNum"].ToString());
			}
			sdr1.Close();
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				// DataKeys is indexed in step with Items, so row i and key i refer to the same
				// account.
				int idKey = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
				{
					sql="Select UserLevel From [bst_Campus_Account] Where Camid="+idKey.ToString();
					// The update below runs only when ReaderRow returns a reader for this account.
					sdr1 = SqlRow.ReaderRow(sql);
					if(sdr1!=null)
					{
						// Resets the account to level 0 with that level's setting, a begin date of
						// now, and an end date terms units from now; for example, 2 and month give
						// two months ahead. Quotes in setting are doubled.
						sql="Update [bst_Campus_Account] Set UserLevel="+levelid+",UserSetting='"+setting.Replace("'","''")+"',BeginDate=Getdate(),EndDate=DateAdd("+termUnit+","+terms+",Getdate()),StudentNum="+studentNum+" Where Camid="+idKey.ToString();
						SqlRow.UpdateData(sql);
					}
					if(sdr1!=null)
						sdr1.Close();
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Returns true only for a non-empty string of ASCII letters. For example, "month" passes,
		/// while "" or "mm " fails.
		/// </summary>
		private static bool IsDatePart(string value)
		{
			if(value==null || value.Length==0) return false;
			foreach(char c in value)
			{
				if(!((c>='a' && c<='z') || (c>='A' && c<='Z'))) return false;
			}
			return true;
		}
	
		//批量发送密码
		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			// Collects checked ids with a leading comma that is then stripped; for example, ids 3
			// and 8 give ",3,8" and then "3,8".
			string strparam = "";
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int idKey = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
					strparam = strparam+","+idKey.ToString();
			}
			if(strparam.Length>0)
				strparam = strparam.Substring(1);
			else
			{	
				// With nothing checked, the browser shows an alert and goes back, and no redirect
				// happens.
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			// PrevUrl is not encoded, so Param arrives as its own query parameter next to PrevUrl.
			Response.Redirect("Campus_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+strparam );
		
		}
		
		//批量发送邮件
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			// Builds the same comma-joined id list as btn_Password_Click and hands it to the mail
			// page.
			string strparam = "";
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int idKey = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
					strparam = strparam+","+idKey.ToString();
			}
			if(strparam.Length>0)
				strparam = strparam.Substring(1);
			else
			{	
				Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
				return;
			}
			Response.Redirect("Campus_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+strparam );
			
		}

		//删除
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			// Each checked account is deleted through Offices_Campus_Delete, with no per-row
			// result shown before the redirect.
			for(int i=0;i<grd_CampusList.Items.Count;i++)
			{
				int idKey = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
				CheckBox chk_Camid = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
				if(chk_Camid.Checked)
					Office.Offices_Campus_Delete(idKey.ToString());
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

	}
}
