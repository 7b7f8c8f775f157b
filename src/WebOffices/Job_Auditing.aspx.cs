/*
 * Lists job postings whose JobFlag is 0 for an administrator to review, fifteen rows per page,
 * with bulk actions on the rows ticked in the grid. Every request first passes Check_Session. The
 * first request binds the grid through Load_Data, and JobList_ItemDataBound formats each row using
 * the page number held in txt_PageNo. Each button handler walks the rows restored from view state,
 * changes the ticked jobs by data key, and redirects back to the same page so the pending list is
 * queried again.
 */
using System; 
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.WebOffices
{
	public class Job_Auditing : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label lbl_Page; 
		protected System.Web.UI.WebControls.HyperLink hyl_First;
		protected System.Web.UI.WebControls.HyperLink hyl_Prev;
		protected System.Web.UI.WebControls.HyperLink hyl_Next;
		protected System.Web.UI.WebControls.HyperLink hyl_Last;
		protected System.Web.UI.WebControls.TextBox txt_PageNo;
		protected System.Web.UI.WebControls.Button btn_GoPage;
		protected System.Web.UI.WebControls.Button btn_Delete;
		protected System.Web.UI.WebControls.Button btn_Flag;
		protected System.Web.UI.WebControls.Button btn_Best;
		protected System.Web.UI.WebControls.Button btn_Hot;
		protected System.Web.UI.WebControls.DataGrid grd_JobList;

		private DranoVio.Components.Publics bll=new DranoVio.Components.Publics();
		private DranoVio.Components.Offices bllOffices=new DranoVio.Components.Offices();
		private DranoVio.Components.Systems bllSys=new DranoVio.Components.Systems();
		private DranoVio.Components.Database dal=new DranoVio.Components.Database();
		private DranoVio.Components.CompanyDB bllCompany=new DranoVio.Components.CompanyDB();

		#region WebForm Code
		protected override void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{ 
			// A failed check redirects and ends the response before any binding or click handler
			// runs.
			Check_Session();
			// The grid is bound only on the first request, so on postback the ticked checkboxes
			// survive for the handlers to read.
			if (!Page.IsPostBack)
			{ 
				Load_Data();


				btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
   
			}
		}

		/// <summary>
		/// Requires all three session values and valid name and code credentials. The permission
		/// string must contain "0605", otherwise the user is sent to the error page. A missing
		/// value or invalid credentials abandons the session and returns the user to login.
		/// </summary>
		private void Check_Session()
		{ 
			if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null )
			{ 
				string strSuperName = Session["SuperName"].ToString();
				string strSuperCode = Session["SuperCode"].ToString();
				string strSuperSet = Session["SuperSet"].ToString();

				if(bllOffices.Security_Manage_Valid(strSuperName,strSuperCode) == true)
				{ 
					if(strSuperSet.IndexOf("0605")<0) 
						Response.Redirect("Error.aspx?Param=9001");
				}
				else
				{ 
					Session.Abandon();	Response.Redirect("Login.aspx");
				}
			} 
			else
			{ 
				Session.Abandon();	Response.Redirect("Login.aspx");  
			} 
		}

		private void Load_Data()
		{ 
			// Only rows with JobFlag 0 are listed, newest first. Columns 5 to 9 of this select
			// (JobProperty, JobFlag, BestFlag, TopFlag, HotFlag) are the positions
			// JobList_ItemDataBound reads, so the column order must be kept.
			string strSql = "Select j.Jobid,j.Comid,j.Username,a.CompanyName,j.JobName,j.JobProperty,j.JobFlag,j.BestFlag,j.TopFlag,j.HotFlag,j.CreateDate,j.ValidityDays From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid  Where j.JobFlag=0 Order By CreateDate Desc";

			DataView dv = dal.ReaderDataView(strSql);

            PagedDataSource ps = new PagedDataSource();
			ps.DataSource=dv;
			ps.AllowPaging=true;
            // PageCount is only meaningful once DataSource and PageSize are set, which the range
            // check below relies on.
            ps.PageSize = 15;  

			int intPageNo = 1;
			if(Request.Params["PageNo"] != null)
			{ 
				string strPageNo = bll.ReplaceString(Request.Params["PageNo"].ToString());
				// A non-numeric or out-of-range PageNo falls back to page 1. For example, with 16
				// pending rows (2 pages), PageNo=3 shows page 1.
				if(bll.IsNumeric(strPageNo) == true && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= ps.PageCount ) 
					intPageNo = Convert.ToInt32(strPageNo);
			}
			ps.CurrentPageIndex = intPageNo-1;

			lbl_Page.Text = "共<font color=#ff0000>"+dv.Count.ToString()+"</font>条 分<font color=#ff0000>"+ps.PageCount.ToString()+"</font>页 | 当前<font color=#ff0000>"+intPageNo.ToString()+"</font>页";
			
			// Row numbering in JobList_ItemDataBound depends on this being set before DataBind.
			txt_PageNo.Text = intPageNo.ToString();

			if(!ps.IsFirstPage)	
			{ 
				hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
				hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo-1);
			}
			else
			{ 
				hyl_First.ForeColor=Color.Gray;
				hyl_Prev.ForeColor=Color.Gray;
			}
			
			if(!ps.IsLastPage)	
			{ 
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(intPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps.PageCount.ToString();
			}
			else
			{ 
				hyl_Next.ForeColor=Color.Gray;
				hyl_Last.ForeColor=Color.Gray;
			}
			
			grd_JobList.DataSource = ps;
			grd_JobList.DataBind();

			dv.Dispose();
		}

		/// <summary>
		/// Fills data rows only, since header and footer have ItemIndex -1. Because the query keeps
		/// JobFlag at 0, cell 4 gets the same text on every row.
		/// </summary>
		protected void JobList_ItemDataBound(Object sender,DataGridItemEventArgs e)  
		{  
			
			if(e.Item.ItemIndex>=0)
			{
			
				string strJobProperty=((DataRowView) e.Item.DataItem).Row.ItemArray[5].ToString();
				string strJobFlag=((DataRowView) e.Item.DataItem).Row.ItemArray[6].ToString();
				string strBestFlag=((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
				string strTopFlag=((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
				string strHotFlag=((DataRowView) e.Item.DataItem).Row.ItemArray[9].ToString();
				
				int intPageNo = 1;
				if(bll.IsNumeric(txt_PageNo.Text.ToString()) == true)
					intPageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
				
				// Page 2, ItemIndex 4 gives (2-1)*15+4+1 = 20. The 15 has to match PageSize.
				e.Item.Cells[0].Text=Convert.ToString((intPageNo-1)*15+e.Item.ItemIndex+1);
				e.Item.Cells[3].Text=bll.Public_JobProperty(strJobProperty);
				e.Item.Cells[4].Text=bll.Company_JobFlag(strJobFlag);

				if(strBestFlag=="1")	
					e.Item.Cells[5].Text="√";
				else
				{ 
					e.Item.Cells[5].Text="-";
					e.Item.Cells[5].ForeColor=Color.Gray;
				}

				if(strTopFlag=="1")	
					e.Item.Cells[6].Text="√";
				else
				{ 
					e.Item.Cells[6].Text="-";
					e.Item.Cells[6].ForeColor=Color.Gray;
				}

				if(strHotFlag=="1")	
					e.Item.Cells[7].Text="√";
				else
				{ 
					e.Item.Cells[7].Text="-";
					e.Item.Cells[7].ForeColor=Color.Gray;
				}
			}
		}

		/// <summary>
		/// Validation is left to Load_Data after the redirect.
		/// </summary>
		protected void btn_GoPage_Click(object sender, System.EventArgs e)
		{ 
			string strPageNo = bll.ReplaceString(txt_PageNo.Text.ToString()); 
			
			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+strPageNo.ToString());
		}

		/// <summary>
		/// Approved rows leave this list, because the query only selects JobFlag 0. For example,
		/// with 16 pending rows, approving 2 on page 2 leaves 14 rows on one page, so the redirect
		/// to PageNo=2 falls back to page 1.
		/// </summary>
		protected void btn_Flag_Click(object sender, System.EventArgs e)
		{ 
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{ 
				int intJobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());

				CheckBox chk_Jobid=(CheckBox) grd_JobList.Items[i].FindControl("chk_Jobid");

				if(chk_Jobid.Checked)
				{ 
					dal.UpdateData("Update [bst_Company_Job] Set JobFlag=1 Where Jobid="+intJobid.ToString());
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Changes only BestFlag, so the rows stay in the pending list until they are approved.
		/// </summary>
		protected void btn_Best_Click(object sender, System.EventArgs e)
		{ 
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{ 
				int intJobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());

				CheckBox chk_Jobid=(CheckBox) grd_JobList.Items[i].FindControl("chk_Jobid");

				if(chk_Jobid.Checked)
				{ 
					dal.UpdateData("Update [bst_Company_Job] Set BestFlag=1 Where Jobid="+intJobid.ToString());
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Like btn_Best_Click, but sets HotFlag. JobFlag is untouched, so the rows stay listed.
		/// </summary>
		protected void btn_Hot_Click(object sender, System.EventArgs e)
		{ 
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{ 
				int intJobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());

				CheckBox chk_Jobid=(CheckBox) grd_JobList.Items[i].FindControl("chk_Jobid");

				if(chk_Jobid.Checked)
				{ 
					dal.UpdateData("Update [bst_Company_Job] Set HotFlag=1 Where Jobid="+intJobid.ToString());
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

		/// <summary>
		/// Each ticked job is removed through Offices_Job_Delete, and the redirect relies on
		/// Load_Data's range check if the current page no longer exists.
		/// </summary>
		protected void btn_Delete_Click(object sender, System.EventArgs e)
		{ 
			for(int i=0;i<grd_JobList.Items.Count;i++)
			{ 
				int intJobid=Convert.ToInt32(grd_JobList.DataKeys[i].ToString());

				CheckBox chk_Jobid=(CheckBox) grd_JobList.Items[i].FindControl("chk_Jobid");

				if(chk_Jobid.Checked)
				{ 
					bllOffices.Offices_Job_Delete(intJobid.ToString());
				}
			}

			Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
		}

	}
}
