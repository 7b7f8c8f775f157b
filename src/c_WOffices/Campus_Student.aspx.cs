/*
 * Code-behind for a paged grid that lists one branch's campus students, where the branch is the
 * logged-in Subid, and lets the user switch the Flag and Commend columns on or off or delete the
 * checked rows. Page_Load sends the user to Login.aspx unless the session holds both values and
 * the Offices check accepts them. On the first load, DataInit fetches the rows, picks the page
 * from the PageNo query string, sets the pager and binds the grid. StudentList_ItemDataBound then
 * formats each row. Each button handler acts on the checked rows of the current page and redirects
 * back to the same PageNo, so the next GET rebinds fresh data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace DranoVio.c_WOffices
{
	public class Campus_Student : System.Web.UI.Page
	{
		protected Label lbl_Page;    
	    	protected HyperLink hyl_First;
	    	protected HyperLink hyl_Prev;
	    	protected HyperLink hyl_Next;
	    	protected HyperLink hyl_Last;
	    	protected TextBox txt_PageNo;
	    	protected Button btn_GoPage;
	    	protected Button btn_Delete;
	    	protected Button btn_Flag;
	    	protected Button btn_NoFlag;
	    	protected Button btn_Commend;
	    	protected Button btn_NoCommend;
	    	protected DataGrid grd_StudentList;
		public string pub_Subid;
		private DranoVio.Components.Publics fun = new DranoVio.Components.Publics();
		private DranoVio.Components.Offices fun_Offices = new DranoVio.Components.Offices();
		private DranoVio.Components.Systems fun_System = new DranoVio.Components.Systems();
		private DranoVio.Components.Database db = new DranoVio.Components.Database();
		private DranoVio.Components.CampusDB fun_Campus = new DranoVio.Components.CampusDB();

		private void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect(string) ends the response, so the ToString call that follows never
			// runs on a missing Subid.
			if (Session["Subid"] == null) Response.Redirect("Login.aspx");pub_Subid = Session["Subid"].ToString();
            // The branch check runs on every request, before any data is bound. Postbacks skip
            // DataInit, so the grid's viewstate supplies the rows that the button handlers loop over.
            System_Subweb_Valid();
            if(!Page.IsPostBack)
            {
                DataInit();
                //更改记录状态
                btn_NoFlag.Attributes.Add("onclick", "return confirm('确认取消选中记录的审核资格？');");
                btn_NoCommend.Attributes.Add("onclick", "return confirm('确认取消选中记录的推荐资格？');");
                //删除记录
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }	    
		}
		//分站身份验证
		private void System_Subweb_Valid()
		{
			// Both session values are required; a missing one redirects just like a failed check.
			if (Session["SuperName"] != null && Session["Subid"] != null)
			{
				string	tempsuperName = Session["SuperName"].ToString();
				string	tempsubid = Session["Subid"].ToString();
				// The Offices component decides whether this super name may act for this branch.
				if(!fun_Offices.System_Subweb_Valid(tempsuperName,tempsubid))
					Response.Redirect("Login.aspx");
			}
			else
				Response.Redirect("Login.aspx");
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs first so that Page_Load is attached before base.OnInit and the
		/// Load event.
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
		//初始化数据
		private void DataInit()
		    {
		        string campusid = pub_Subid;
		        // The branch id from the session is the campus id, so the grid only lists that
		        // branch's students.
		        DataView dv = fun_Offices.Offices_Campus_Student(campusid);
				
		        //利用分页类初始化数据
		        PagedDataSource pds = new PagedDataSource();
    		    pds.DataSource = dv;
		        pds.AllowPaging = true;
		        // The per-page size of 15 is repeated in StudentList_ItemDataBound's row-number
		        // formula; change both together.
		        pds.PageSize = 15;
    		    
		        //设置当前页码
		        int pageno = 1;
		        if (Request.Params["PageNo"]!=null)
		        {
		            string getpageno = fun.ReplaceString(Request.Params["PageNo"].ToString());
		            // PageNo must be numeric and between 1 and PageCount, or the page falls back
		            // to 1. With 40 rows PageCount is 3, so PageNo=5 or PageNo=abc both show page
		            // 1.
		            if (fun.IsNumeric(getpageno) && Convert.ToInt32(getpageno)>=1 && Convert.ToInt32(getpageno)<=pds.PageCount)
		                pageno = Convert.ToInt32(getpageno);
		        }
		        // PagedDataSource counts pages from zero, while the query string and labels count
		        // from one.
		        pds.CurrentPageIndex = pageno - 1;
		        lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + pageno.ToString() + "</font>页";
		        // StudentList_ItemDataBound reads this box during DataBind, so it must be set
		        // before binding. The button handlers also reuse it in their redirects.
		        txt_PageNo.Text = pageno.ToString();
		        
		        //设置如何链接
    		    if (!pds.IsFirstPage)
    		    {
		            // Links are only given a target when a previous page exists; on the first page
		            // they stay without a URL and are shown grey.
		            hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
		            hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageno-1);
    		    }
		        else
		        {
		            hyl_First.ForeColor = System.Drawing.Color.Gray;
		            hyl_Prev.ForeColor = System.Drawing.Color.Gray;
		        }
    		    // The same rule holds at the end: on the last page, Next and Last get no URL.
    		    if (!pds.IsLastPage)
    		    {
		            hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pageno+1);
		            hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
		        }
		        else
		        {
		            hyl_Next.ForeColor = System.Drawing.Color.Gray;
		            hyl_Last.ForeColor = System.Drawing.Color.Gray;
		        }

		        //绑定数据
	    		  grd_StudentList.DataSource = pds;
		        // DataBind raises StudentList_ItemDataBound once for each row on the current page.
		        grd_StudentList.DataBind();
		        dv.Dispose();
		    }
		    //格式化数据
		    protected void StudentList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		    {
		        // Header and footer items have ItemIndex -1 and no data row, so they are skipped.
		        if (e.Item.ItemIndex >= 0)
		        {
		            // Fields are read by position in the row, so columns 5, 6, 9 and 10 depend on
		            // the column order that Offices_Campus_Student returns.
		            string gender = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
		            string degreeid = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
		            string flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
		            string commend = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
		            int pageno = 1;
		            if (fun.IsNumeric(txt_PageNo.Text.ToString()))
		                pageno = Convert.ToInt32(txt_PageNo.Text.ToString());
		                
	    	           	// This gives a running number across pages. For page 3 and the fifth row
	    	           	// (ItemIndex 4), it is (3-1)*15+4+1 = 35.
	    	           	e.Item.Cells[0].Text = Convert.ToString((pageno-1)*15 + e.Item.ItemIndex + 1);
	    	          	e.Item.Cells[3].Text = fun.Person_Sex(gender);
		            e.Item.Cells[4].Text = fun_System.System_Degree_Read(degreeid,"1");
		            // Only the exact string "1" counts as set; any other value, including an empty
		            // one, shows a red cross.
		            if (flag == "1") 
		                e.Item.Cells[7].Text = "√";
		            else 
		            {
		                e.Item.Cells[7].Text = "×";
		                e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
		            }
		            // Commend works the same way, but an unset value shows a grey dash instead.
		            if (commend == "1") 
		                e.Item.Cells[8].Text = "√";
		            else 
		            {
		                e.Item.Cells[8].Text = "-";
		                e.Item.Cells[8].ForeColor = System.Drawing.Color.Gray;
		            }
		        }
		    }
		    //直接跳转到
		    protected void btn_GoPage_Click(object sender, System.EventArgs e)
		    {
		        // The entered text is only cleaned here; DataInit checks its range on the next
		        // load.
		        string pageno = fun.ReplaceString(txt_PageNo.Text.ToString());
		        Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pageno.ToString());
		    }

		    protected void btn_Flag_Click(object sender, System.EventArgs e)
		    {
		        // DataKeys and Items share indexes, so DataKeys[i] gives the Mid of row i. Only
		        // rows on the current page are visited, and each checked row gets its own update.
		        for (int i=0; i<grd_StudentList.Items.Count; i++)
		        {
		            int mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
		            CheckBox chk = (CheckBox) grd_StudentList.Items[i].FindControl("chk_Mid");
		            if (chk.Checked) 
		                db.UpdateData("Update [bst_Campus_Student] Set Flag=1 Where Mid=" + mid.ToString());
		        }
		        // Redirecting back to the same PageNo turns the postback into a fresh GET, so
		        // DataInit rebinds the changed rows.
		        Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		    }

		    /// <summary>
		    /// Same loop as btn_Flag_Click, but clears Flag to 0.
		    /// </summary>
		    protected void btn_NoFlag_Click(object sender, System.EventArgs e)
		    {
		        for (int i=0; i<grd_StudentList.Items.Count; i++)
		        {
		            int mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
		            CheckBox chk = (CheckBox) grd_StudentList.Items[i].FindControl("chk_Mid");
		            if (chk.Checked) 
		                db.UpdateData("Update [bst_Campus_Student] Set Flag=0 Where Mid=" + mid.ToString());
		        }
		        Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		    }

		    /// <summary>
		    /// Same loop, but sets Commend to 1.
		    /// </summary>
		    protected void btn_Commend_Click(object sender, System.EventArgs e)
		    {
		        for (int i=0; i<grd_StudentList.Items.Count; i++)
		        {
		            int mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
		            CheckBox chk = (CheckBox) grd_StudentList.Items[i].FindControl("chk_Mid");
		            if (chk.Checked) 
		                db.UpdateData("Update [bst_Campus_Student] Set Commend=1 Where Mid=" + mid.ToString());
		        }
		        Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		    }

		    /// <summary>
		    /// Same loop, but clears Commend to 0.
		    /// </summary>
		    protected void btn_NoCommend_Click(object sender, System.EventArgs e)
		    {
		        for (int i=0; i<grd_StudentList.Items.Count; i++)
		        {
		            int mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
		            CheckBox chk = (CheckBox) grd_StudentList.Items[i].FindControl("chk_Mid");
		            if (chk.Checked) 
		                db.UpdateData("Update [bst_Campus_Student] Set Commend=0 Where Mid=" + mid.ToString());
		        }
		        Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		    }
		    //删除选中记录
		    protected void btn_Delete_Click(object sender, System.EventArgs e)
		    {
                // For each checked row, the student's Camid is looked up by Mid and passed with
                // the Mid to the campus component, which does the delete.
                System.Data.SqlClient.SqlDataReader sdr; 
		        for (int i=0; i<grd_StudentList.Items.Count; i++)
		        {
		            int mid = Convert.ToInt32(grd_StudentList.DataKeys[i].ToString());
		            CheckBox chk = (CheckBox) grd_StudentList.Items[i].FindControl("chk_Mid");
		            if (chk.Checked)
		            {
		                sdr = db.ReaderRow("Select Camid From [bst_Campus_Student] Where Mid=" + mid.ToString());
		                // If ReaderRow returns null, that row is skipped and nothing is deleted
		                // for it.
		                if (sdr != null)
		                {
		                    fun_Campus.Campus_Student_Delete(sdr["Camid"].ToString(),mid.ToString());
                          sdr.Close(); 
                        }
		            }
		        }
		        // The redirect keeps the old PageNo. If the deletes leave fewer pages, DataInit's
		        // range check falls back to page 1.
		        Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
		    }
	}
}
