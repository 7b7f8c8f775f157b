/*
 * Shows an administrator list of training records, fifteen per page, with bulk actions on the rows
 * whose checkboxes are ticked. Page_Load first checks the session login and a permission code. On
 * the first request it binds the grid through a PagedDataSource, using the PageNo query parameter.
 * While each row binds, it gets a running serial number and a lesson count queried for its record.
 * The buttons read the checked rows' keys: auditing and deletion change data and then return to
 * the current page, while the password and mail buttons pass a comma-separated id list to other
 * pages.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Train_All : System.Web.UI.Page
	{
		Publics       Pub = new Publics();
		Offices      Fice = new Offices();
		Systems       Sys = new Systems();
		Database        D = new Database();
		TrainDB       Trn = new TrainDB();
		
		protected System.Web.UI.WebControls.Label lbl_Page;
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected DataGrid grd_TrainList;
		protected System.Web.UI.WebControls.Button btn_SendMail;
		protected System.Web.UI.WebControls.Button btn_Auditing;
		protected System.Web.UI.WebControls.Button btn_Password;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs before the IsPostBack test, so button postbacks are checked as well as the
			// first load.
			Security_Manage_Check();
			if (!Page.IsPostBack)
			{
				Train_List_Read();
				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}

		/// <summary>
		/// The login needs all three session values to be present. Valid credentials whose
		/// permission set lacks "0501" go to the error page; bad or missing credentials abandon the
		/// session and go to the login page.
		/// </summary>
		private void Security_Manage_Check()
		{
			if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
			{
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet  = Session["SuperSet"].ToString();
				if (Fice.Security_Manage_Valid(strSuperName,strSuperCode))
				{
					if (strSuperSet.IndexOf("0501") < 0)
					{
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

		private void Train_List_Read()
		{
			string strKeyword="0";
			DataView Dv = Fice.Offices_Train_All(strKeyword);

			PagedDataSource objPds  = new PagedDataSource();
			objPds.DataSource       = Dv;
			objPds.AllowPaging      = true;
			objPds.PageSize         = 15;
			// PageNo is kept only if it is numeric and between 1 and PageCount; otherwise page 1
			// is shown. For example, 40 rows give three pages, so PageNo=5 falls back to 1.
			int intPageNo=1;
			string strPageNo;
			if (Request.Params["PageNo"] != null)
			{
				strPageNo = Pub.ReplaceString(Request.Params["PageNo"].ToString());
				if (Pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= objPds.PageCount )
				{
					intPageNo= Convert.ToInt32(strPageNo);
				}
			}
			// CurrentPageIndex is zero-based, while page numbers in URLs and labels start at 1.
			objPds.CurrentPageIndex  = intPageNo - 1;
			lbl_Page.Text ="共<font color=#ff0000>"+Dv.Count+"</font>条 分<font color=#ff0000>"+objPds.PageCount+"</font>页 | 当前<font color=#ff0000>"+intPageNo+"</font>页";
			// This is set before DataBind because TrainList_ItemDataBound reads it to number the
			// rows.
			txt_PageNo.Text = intPageNo.ToString();
 		
			// The end links only get a URL when they lead somewhere; on the first or last page
			// they stay grey with no target.
			if (!objPds.IsFirstPage)
			{
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo -1);
			}
			else
			{
				hyl_First.ForeColor = System.Drawing.Color.Gray;
				hyl_Prev.ForeColor  = System.Drawing.Color.Gray;
			}
			if (!objPds.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
			}
			else
			{
				hyl_Next.ForeColor = System.Drawing.Color.Gray;
				hyl_Last.ForeColor = System.Drawing.Color.Gray;
			}
			grd_TrainList.DataSource=objPds;
			grd_TrainList.DataBind();
			Dv.Dispose();
		}


		/// <summary>
		/// ItemIndex is negative for the header and footer, so only data rows are numbered and
		/// counted.
		/// </summary>
		protected void TrainList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
            if (e.Item.ItemIndex >= 0)
            {
				Label lbl_LessonCount = (Label)e.Item.FindControl("lbl_LessonCount");
				// The first column of the bound row is the record id used in the count query and
				// the link.
				string strTid         = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();

				string strSql;
				int nPage = 1;
				if (Pub.IsNumeric(txt_PageNo.Text.ToString()))
					nPage = Convert.ToInt32(txt_PageNo.Text.ToString());

				// The serial number continues across pages, and the 15 must match PageSize. On
				// page 3, item index 4 gives (3-1)*15+4+1 = 35.
				e.Item.Cells[0].Text = Convert.ToString((nPage-1) * 15 + e.Item.ItemIndex + 1);
				strSql = "Select Count(*) From [bst_Train_Lesson] Where Traid="+strTid.ToString();
				SqlDataReader objRead = D.ReaderRow(strSql);
				if (objRead!=null)
				{
					strSql = objRead.GetValue(0).ToString();
					// A zero count is shown as plain text; any other count links to
					// Train_Lesson_User.aspx for that record.
					if (strSql == "0")
						lbl_LessonCount.Text   = strSql;
					else
						lbl_LessonCount.Text   = "<a href=Train_Lesson_User.aspx?Traid="+strTid+" class=uline>"+strSql+"</a>";
				}
				objRead.Close();
            }
		
        }
         
		/// <summary>
		/// The typed value is sent as PageNo, so out-of-range or non-numeric input is later reset
		/// to page 1 by Train_List_Read.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{
			string strPageNo = Pub.ReplaceString(txt_PageNo.Text.ToString());
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
		}

		protected void btn_Auditing_Click(object sender, System.EventArgs e)
		{
			string strSql,strBeginDate,strEndDate;

			// These defaults apply when Train_Service_Read returns no row for level 1.
			string strTerms    = "month";
			string strSetting  = "";
			int nUserLevel     = 1;
			int nTerms         = 2;
			int nLessonNum     = 0;
			SqlDataReader objRead  = Trn.Train_Service_Read(nUserLevel.ToString());
			if (objRead.Read())
			{
				strSetting     = objRead["Setting"].ToString();
				nTerms         = Convert.ToInt32(objRead["Terms"].ToString());
				strTerms       = objRead["TermUnit"].ToString();
				nLessonNum     = Convert.ToInt32(objRead["LessonNum"].ToString());
			}
			objRead.Close();

			// DataKeys[i] holds the key of grid row i, so the id and the checkbox refer to the
			// same record.
			for (int i = 0;i < grd_TrainList.Items.Count;i++)
			{ 
                int Traid= Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				CheckBox chk_Traid= (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk_Traid.Checked)
				{
					strSql="Select UserLevel From [bst_Train_Account] Where Traid="+Traid;
					objRead=D.ReaderRow(strSql);
					if (objRead!=null)
					{
						strSql        = objRead["UserLevel"].ToString();
						// Only accounts still at UserLevel 0 are upgraded, and accounts that are
						// already upgraded are left as they are. EndDate is the term length added
						// to now; for example, unit month with 2 terms ends two months from today.
						if (strSql    == "0")
						{
							strSql    = "Update [bst_Train_Account] Set UserLevel="+nUserLevel;
							// Single quotes in the setting are doubled so that it stays inside the
							// SQL string literal.
							strSql   += ",UserSetting='"+strSetting.Replace("'","''");
							strSql   += "',BeginDate=Getdate(),EndDate=DateAdd("+strTerms+","+nTerms+",Getdate())";
							strSql   += ",LessonNum="+nLessonNum;
							strSql   += " Where Traid="+Traid;
							D.UpdateData(strSql);
						}				
					}
					if (objRead!=null) objRead.Close();
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ txt_PageNo.Text.ToString());
		}

		protected void btn_Password_Click(object sender, System.EventArgs e)
		{
			string strParam = "";
			int i,Traid;
			CheckBox chk_Traid;
			// Checked ids build up as ",3,7", and Substring(1) then drops the leading comma to
			// give "3,7".
			for (i = 0;i < grd_TrainList.Items.Count;i++)
			{ 
                Traid    = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				chk_Traid= (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk_Traid.Checked)
				{
					strParam+=","+Traid.ToString();
				}
			}
			if (strParam.Length > 0)
			{
				strParam = strParam.Substring(1);
			}
			else
			{
				// If nothing is checked, a script alert is shown and the browser goes back, so no
				// redirect happens.
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}			
			// PrevUrl carries this page's path and its own "?PageNo=", and Param becomes a
			// separate query parameter of the target page.
			Response.Redirect("Train_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ txt_PageNo.Text.ToString()+"&Param="+strParam);
		}
		
		/// <summary>
		/// Builds the id list and handles an empty selection the same way as btn_Password_Click,
		/// but goes to Train_SendMail.aspx instead.
		/// </summary>
		protected void btn_SendMail_Click(object sender, System.EventArgs e)
		{
			string strParam = "";
			int i,Traid;
			CheckBox chk_Traid;
			for (i = 0;i < grd_TrainList.Items.Count;i++)
			{ 
                Traid    = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				chk_Traid= (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");

				if (chk_Traid.Checked)
				{
					strParam+=","+Traid.ToString();
				}
			}
			if (strParam.Length > 0)
			{
				strParam = strParam.Substring(1);
			}
			else
			{
				Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>");
				return;
			}			
			Response.Redirect("Train_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ txt_PageNo.Text.ToString()+"&Param="+strParam);

		}

		/// <summary>
		/// Each checked record is deleted one at a time. If the current page no longer exists after
		/// the deletions, the redirect's PageNo falls back to page 1 in Train_List_Read.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{
			int i,Traid;
			CheckBox chk_Traid;
			for (i = 0;i < grd_TrainList.Items.Count;i++)
			{ 
                Traid    = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
				chk_Traid= (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
				if (chk_Traid.Checked)
				{
					Fice.Offices_Train_Delete(Traid.ToString());
				}
			}
			Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo="+ txt_PageNo.Text.ToString());
		}																						
	}
}
