/*
 * Admin page that lists one company's job postings fifteen to a page and applies bulk actions to
 * checked rows. Every request first passes adminValidate, which checks the session values set at
 * login. A first load then runs BindJobList: it pages the query for the Comid query value, fills
 * the navigation links and binds the grid, and JobList_ItemDataBound rewrites each row's cells.
 * The button handlers update or delete the checked jobs and redirect back to the same Comid and
 * page, so a fresh GET rebuilds the list. txt_PageNo carries the current page into row numbering
 * and those redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	public class Job_User : Page
	{
		protected Label lbl_Page;
		protected HyperLink hyl_First,hyl_Prev,hyl_Next,hyl_Last;
		protected TextBox txt_PageNo;
		protected Button btn_GoPage;
		protected Button btn_Delete,btn_Flag,btn_NoFlag,btn_Best,btn_Hot;
		protected DataGrid grd_JobList;

		Publics publics = new Publics();            
		Offices offices = new Offices();   
		Systems systems = new Systems();            
		Database database = new Database();          
		CompanyDB companyDB  = new CompanyDB();       
		public Job_User(){}
		/// <summary>
		/// Runs on every request, postbacks included, so the session check happens before any
		/// button handler. Binding and the confirm prompts on the delete and unflag buttons are set
		/// up only on the first GET.
		/// </summary>
		void Page_Load(object sender, System.EventArgs e)
		{adminValidate();
		 if (!Page.IsPostBack)   
		   {
			 BindJobList();
			 btn_NoFlag.Attributes.Add("onclick","return confirm('确认取消选中职位的审核资格？');");
			 btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
			}
		}
		/// <summary>
		/// Passes only when all three session values exist, offices validates the name and code,
		/// and the setting string contains "0600". A missing value or failed validation abandons
		/// the session and goes to Login.aspx. A valid user whose setting lacks that substring goes
		/// to Error.aspx. Response.Redirect ends the response, so nothing after a failed check
		/// runs.
		/// </summary>
		void adminValidate()                        
		{if ((Session["SuperName"] != null)&&(Session["SuperCode"] != null)&&(Session["SuperSet"] != null))
		   {string superName = Session["SuperName"].ToString();
			string superCode = Session["SuperCode"].ToString();
			string superSet = Session["SuperSet"].ToString();
			if (offices.Security_Manage_Valid(superName, superCode))
			  {if (superSet.IndexOf("0600") < 0){Response.Redirect("Error.aspx?Param=9001");}}
			else{Session.Abandon();Response.Redirect("Login.aspx");}
		   }
		 else{Session.Abandon();Response.Redirect("Login.aspx");}
		}

		protected override void OnInit(EventArgs e)
		{InitializeComponent();base.OnInit(e);}
		private void InitializeComponent()
		{this.Load += new System.EventHandler(Page_Load);}
		/// <summary>
		/// A missing or non-numeric Comid falls back to "0". Rows come back newest first, joined to
		/// the account table for the company name.
		/// </summary>
		void BindJobList()                              
		{string sql,comid ="0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 sql = "Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate "+
				  "From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid "+
				  "Where j.Comid="+comid+" Order By CreateDate Desc";
		 DataView view = database.ReaderDataView(sql);
		 // Fifteen rows per page; the row numbering in JobList_ItemDataBound assumes the same
		 // size.
		 PagedDataSource pagedSource = new PagedDataSource();pagedSource.DataSource = view;pagedSource.AllowPaging = true;pagedSource.PageSize = 15;
		 // PageNo is kept only when it is numeric and between 1 and PageCount; otherwise page 1
		 // shows. For example, 40 rows give 3 pages, so PageNo=5 or PageNo=0 both show page 1.
		 int pageNo = 1;if (Request.Params["PageNo"] != null)
			{string pageParam = publics.ReplaceString(Request.Params["PageNo"].ToString());
			 if ((publics.IsNumeric(pageParam))&&(Convert.ToInt32(pageParam) >= 1)&&(Convert.ToInt32(pageParam) <= pagedSource.PageCount))
			   {pageNo = Convert.ToInt32(pageParam);}
			}
		 // txt_PageNo is set before DataBind so that row numbering reads the current page, and the
		 // button handlers echo it back in their redirects.
		 pagedSource.CurrentPageIndex = pageNo - 1;lbl_Page.Text = "共<font color=#ff0000>" + view.Count + "</font>条 分<font color=#ff0000>" + pagedSource.PageCount + "</font>页 | 当前<font color=#ff0000>" + pageNo +"</font>页";txt_PageNo.Text = pageNo.ToString();
		 // On the first page the First and Previous links get no URL and are only grayed. Every
		 // link carries Comid so the filter survives paging.
		 if (!pagedSource.IsFirstPage)
		   {hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=1";
			hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + Convert.ToString(pageNo - 1);
		   }
		 else{hyl_First.ForeColor = System.Drawing.Color.Gray;hyl_Prev.ForeColor = System.Drawing.Color.Gray;}
		 // On the last page, Next and Last get the same treatment.
		 if (!pagedSource.IsLastPage)
		   {hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo="  + Convert.ToString(pageNo + 1);
			hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo="  + pagedSource.PageCount;
		   }
		 else{hyl_Next.ForeColor = System.Drawing.Color.Gray;hyl_Last.ForeColor = System.Drawing.Color.Gray;}
		 grd_JobList.DataSource = pagedSource;grd_JobList.DataBind();
		 // The view is disposed only after DataBind has read it.
		 view.Dispose();
		}
		/// <summary>
		/// Header and footer items have ItemIndex -1 and are skipped. Columns are read by position
		/// in the select list: 5 JobProperty, 6 JobFlag, 7 BestFlag, 8 TopFlag, 9 HotFlag.
		/// Reordering the query changes what each cell shows.
		/// </summary>
		protected void JobList_ItemDataBound(object sender,DataGridItemEventArgs e)
		{if (e.Item.ItemIndex >= 0)
		   {string jobProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
			string jobFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
			string bestFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
			string topFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
			string hotFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
			int pageNo = 1;if (publics.IsNumeric(txt_PageNo.Text.ToString())) {pageNo = Convert.ToInt32(txt_PageNo.Text.ToString());}
			// Running row number across pages: on page 3 the first row (ItemIndex 0) gives
			// (3-1)*15+0+1 = 31.
			e.Item.Cells[0].Text = Convert.ToString((pageNo - 1) * 15 + e.Item.ItemIndex + 1);
			e.Item.Cells[3].Text = publics.Public_JobProperty(jobProperty);
			e.Item.Cells[4].Text = publics.Company_JobFlag(jobFlag);
			// A flag value of "1" shows a check mark. Any other value, including a database null
			// that prints as empty text, shows a gray dash.
			if (bestFlag == "1"){e.Item.Cells[5].Text = "√";}
			else{e.Item.Cells[5].Text = "-";e.Item.Cells[5].ForeColor = System.Drawing.Color.Gray;}
			if (topFlag == "1"){e.Item.Cells[6].Text = "√";}
			else{e.Item.Cells[6].Text = "-";e.Item.Cells[6].ForeColor = System.Drawing.Color.Gray;}
			if (hotFlag == "1"){e.Item.Cells[7].Text = "√";}
			else{e.Item.Cells[7].Text = "-";e.Item.Cells[7].ForeColor = System.Drawing.Color.Gray;}
		   }
		}
		/// <summary>
		/// Redirects with whatever was typed; on the next request BindJobList falls back to page 1
		/// if that is not a valid page.
		/// </summary>
		protected void btn_GoPage_Click(object sender,EventArgs e)
		{string comid = "0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 string pageNo = publics.ReplaceString(txt_PageNo.Text.ToString());
		 Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + pageNo.ToString());
		}
		/// <summary>
		/// Walks every grid row, pairing Items[i] with DataKeys[i] to get the job id, and issues
		/// one UPDATE setting JobFlag to 1 for each checked row. The redirect back to the same
		/// Comid and page rebinds the list with the new values.
		/// </summary>
		protected void btn_Flag_Click(object sender,EventArgs e)                          
		{string comid = "0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 int i,jobid;CheckBox chkJobid;
		 for (i = 0;i < grd_JobList.Items.Count;i++)
		   {jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
			chkJobid = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
			if (chkJobid.Checked == true) {database.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid=" + jobid.ToString());}
		   }
		 Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// Same loop as btn_Flag_Click, setting JobFlag to 0 for the checked rows.
		/// </summary>
		protected void btn_NoFlag_Click(object sender,EventArgs e)                        
		{string comid = "0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 int i,jobid;CheckBox chkJobid;
		 for (i = 0;i < grd_JobList.Items.Count;i++)
		   {jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
			chkJobid = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
			if (chkJobid.Checked == true) {database.UpdateData("Update [bst_Company_Job] Set JobFlag=0 Where Jobid=" + jobid.ToString());}
		   }
		 Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// Same loop, setting BestFlag to 1 for the checked rows.
		/// </summary>
		protected void btn_Best_Click(object sender,EventArgs e)                          
		{string comid = "0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 int i,jobid;CheckBox chkJobid;
		 for (i = 0;i < grd_JobList.Items.Count;i++)
		   {jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
			chkJobid = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
			if (chkJobid.Checked == true) {database.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid=" + jobid.ToString());}
		   }
		 Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// Same loop, setting HotFlag to 1 for the checked rows.
		/// </summary>
		protected void btn_Hot_Click(object sender,EventArgs e)                           
		{string comid = "0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 int i,jobid;CheckBox chkJobid;
		 for (i = 0;i < grd_JobList.Items.Count;i++)
		   {jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
			chkJobid = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
			if (chkJobid.Checked == true) {database.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid=" + jobid.ToString());}
		   }
		 Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + txt_PageNo.Text.ToString());
		}
		/// <summary>
		/// Same loop, but each checked job is removed through offices.Offices_Job_Delete instead of
		/// a direct UPDATE.
		/// </summary>
		protected void btn_Delete_Click(object sender,EventArgs e)
		{string comid = "0";
		 if ((Request.Params["Comid"] != null)&&(publics.IsNumeric(Request.Params["Comid"].ToString())))
		   {comid = publics.ReplaceString(Request.Params["Comid"].ToString());}
		 int i,jobid;CheckBox chkJobid;
		 for (i = 0;i < grd_JobList.Items.Count;i++)
		   {jobid = Convert.ToInt32(grd_JobList.DataKeys[i].ToString());
			chkJobid = (CheckBox)grd_JobList.Items[i].FindControl("chk_Jobid");
			if (chkJobid.Checked == true) {offices.Offices_Job_Delete(jobid.ToString());}
		   }
		 Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Comid=" + comid + "&PageNo=" + txt_PageNo.Text.ToString());
		}
	}
}
