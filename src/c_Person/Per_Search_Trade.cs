/*
 * Lists job postings for one trade category, 20 per page, for a visitor whose session carries a
 * subsite id. On the first request Page_Load reads the site settings, which can end the response
 * with a closed-site message. It then runs Search_Trade, which fetches the jobs for the Trade
 * query value, picks the page from PageNo, fills the matching header and footer pager controls and
 * binds that one page to the list. JobList_ItemDataBound turns each bound row's raw columns into
 * display text. The two Go buttons rebuild the query string and redirect, so every page change
 * arrives as a fresh GET rather than a postback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Person
{
	public class Per_Search_Trade : System.Web.UI.Page 
	{
      	/// <summary>
      	/// Header and footer pagers are twins: Search_Trade writes the same text, page number and
      	/// links to both sets.
      	/// </summary>
      	protected System.Web.UI.WebControls.Label lbl_HeadPage;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadFirst;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadPrev;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadNext;
        protected System.Web.UI.WebControls.HyperLink hyl_HeadLast;
        protected System.Web.UI.WebControls.TextBox txt_HeadPageNo;
        protected System.Web.UI.WebControls.Button btn_HeadGo;
        protected System.Web.UI.WebControls.Label lbl_FootPage;
        protected System.Web.UI.WebControls.HyperLink hyl_FootFirst;
        protected System.Web.UI.WebControls.HyperLink hyl_FootPrev;
        protected System.Web.UI.WebControls.HyperLink hyl_FootNext;
        protected System.Web.UI.WebControls.HyperLink hyl_FootLast;
        protected System.Web.UI.WebControls.TextBox txt_FootPageNo;
        protected System.Web.UI.WebControls.Button btn_FootGo;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_JobList;
		
	    /// <summary>
	    /// Helpers used for input checks (IsNumeric, ReplaceString), code-to-text lookups and the
	    /// job query.
	    /// </summary>
	    Components.Publics pubFunction = new Components.Publics();
	    Components.Systems sysFunction = new Components.Systems();
	    Components.PersonDB perFunction = new Components.PersonDB();	
	    
	    /// <summary>
	    /// pub_WebName is filled by System_Parameter; pub_Subid comes from the session and keys
	    /// both the settings lookup and the job search.
	    /// </summary>
	    public string pub_WebName;
	    public string pub_Subid;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
	        // Without a subsite id the visitor goes back to the site index; loading happens only
	        // when the request is not a postback.
	        if (Session["Subid"] == null)
			{
                Response.Redirect("../Index.aspx");
	  		}
  			else
          	{
          	    // Must be set before System_Parameter and Search_Trade, which both read it.
          	    pub_Subid=Session["Subid"].ToString();
 			    //' 如果没有被回发的话 
			    if (!Page.IsPostBack)
				{
				    //'读取系统信息
					System_Parameter();			  
      		        Search_Trade();
    		    }
			}
		}
		#region System_Parameter -- 读取系统信息
		/// <summary>
		/// If the subsite is marked closed, its close message is written and the response ends, so
		/// nothing else on the page runs; otherwise the site name is kept. A null reader leaves
		/// pub_WebName unset.
		/// </summary>
		private void System_Parameter()
		{   
		    Components.Systems sys = new Components.Systems();
		    SqlDataReader myReader = sys.System_Parameter_Title(pub_Subid);
		    if (myReader!=null)
			{   
			    //'检查系统是否开放
				if (myReader["WebState"].ToString()=="False")
				{
					// The reader is closed before Response.End, because End stops the page and
					// would skip the later Close.
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
			    
			    pub_WebName=myReader["WebName"].ToString();
			    myReader.Close();
		    }
		}
		#endregion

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
        
        # region Search_Trade  --  搜索行业
		private void Search_Trade()
		{
		    string spub_Subid = pub_Subid;
						
			// A missing or non-numeric Trade falls back to "0"; the accepted value is put into
			// every pager link so the category carries across pages.
			string sTrade = "0";
			if ((Request.Params["Trade"]!=null)&&(pubFunction.IsNumeric(Request.Params["Trade"].ToString())))
			{
				sTrade = pubFunction.ReplaceString(Request.Params["Trade"].ToString());
			}

			// The view holds every matching row; the PagedDataSource below exposes only the slice
			// for the current page to the list.
			DataView dv_JobList = perFunction.Search_Job_Trade(sTrade,spub_Subid);
			
			//声明分页化数据集对象
            PagedDataSource myPage = new PagedDataSource();

            //将Dataset赋值给分页化数据集对象
            myPage.DataSource = dv_JobList;

            //允许分页
            myPage.AllowPaging = true;

            //设置分页化数据集每页显示20条记录
            myPage.PageSize= 20;            

            //建立变量获取当前显示页号
            int CurrentPage;



            //如果是第一次载入分页数据列表 
            if (Request.Params["PageNo"]!=null)
			{
				// A non-numeric PageNo, or one outside 1..PageCount, gives page 1. With 45 rows
				// PageCount is 3, so PageNo=2 shows page 2, while PageNo=5 and PageNo=abc both
				// show page 1.
				string tmpCurrentPage = pubFunction.ReplaceString(Request.Params["PageNo"].ToString());
								   
				if (pubFunction.IsNumeric(tmpCurrentPage))
				{
					//如果页号大于1,小于总页数
					if ((Convert.ToInt32(tmpCurrentPage)>=1)&&(Convert.ToInt32(tmpCurrentPage)<=myPage.PageCount))
					{
						//获取当前显示的页号
						CurrentPage = Convert.ToInt32(tmpCurrentPage);
					}
					else
					{
						CurrentPage = 1;
					}
				}
				else
				{
					//获取当前显示的页号
		            CurrentPage = 1;
				}
			}
			else
			{
				//获取当前显示的页号
	            CurrentPage = 1;
			}


			// CurrentPageIndex is zero-based, hence the minus one.
			myPage.CurrentPageIndex=CurrentPage-1;
			//记录当前页开始记录号
            int StartRecord=myPage.PageSize * (CurrentPage-1) +1;
            //记录当前页结束记录号
            int EndRecord;
            // The last page may be short, so its end is the total row count. With 45 rows: page 2
            // gives 20*1+1 = 21 to 21-1+20 = 40; page 3 gives 41 to 45.
            if(!myPage.IsLastPage)
			{
			   EndRecord=StartRecord-1+myPage.PageSize;
			}
			else
			{
			   EndRecord=dv_JobList.Count;
			}
         
			//显示当前页信息
			lbl_HeadPage.Text="显示<font color=#FF3300>"+dv_JobList.Count.ToString()+"</font>条，第<font color=#FF3300>"+StartRecord.ToString()+"-"+EndRecord.ToString()+"</font>条，共<font color=#FF3300>"+myPage.PageCount+"</font>页";
			lbl_FootPage.Text="显示<font color=#FF3300>"+dv_JobList.Count.ToString()+"</font>条，第<font color=#FF3300>"+StartRecord.ToString()+"-"+EndRecord.ToString()+"</font>条，共<font color=#FF3300>"+myPage.PageCount+"</font>页";
		
				
			// Both page boxes start at the current page, so Go reloads that page unless the
			// visitor edits the number.
			txt_HeadPageNo.Text=CurrentPage.ToString();
			txt_FootPageNo.Text=CurrentPage.ToString();
					
			//'判断是否是第一页，如果是第一页则无法按上一页
			if(!myPage.IsFirstPage)
			{
				// Off the first page, First points to PageNo=1 and Prev to CurrentPage-1; on page
				// 1 these links get no URL and are only greyed.
				hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo=1";
				hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo=1";
				hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo="+Convert.ToString(CurrentPage - 1);
				hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo="+Convert.ToString(CurrentPage - 1);
			}
			else
			{
				hyl_HeadFirst.ForeColor=System.Drawing.Color.Gray;
				hyl_FootFirst.ForeColor=System.Drawing.Color.Gray;
				hyl_HeadPrev.ForeColor=System.Drawing.Color.Gray;
				hyl_FootPrev.ForeColor=System.Drawing.Color.Gray;
			}

			//'判断是否是最后一页，如果是最后一页则无法按下一页及按最后一页
			if (!myPage.IsLastPage)
            {
				// Off the last page, Next points to CurrentPage+1 and Last to PageCount; on the
				// last page they get no URL and are greyed.
				hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo="+Convert.ToString(CurrentPage + 1);
				hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo="+Convert.ToString(CurrentPage + 1);
				hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo="+myPage.PageCount.ToString();
				hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath+"?Trade="+sTrade+"&PageNo="+myPage.PageCount.ToString();
			}
			else
			{
				hyl_HeadNext.ForeColor=System.Drawing.Color.Gray;
				hyl_FootNext.ForeColor=System.Drawing.Color.Gray;
				hyl_HeadLast.ForeColor=System.Drawing.Color.Gray;
				hyl_FootLast.ForeColor=System.Drawing.Color.Gray;
			}

	   	    // The list binds only the current page slice; the view is disposed after DataBind has
	   	    // read its rows.
	   	    lit_JobList.DataSource=myPage;
	   	    lit_JobList.DataBind();
	   	    dv_JobList.Dispose();
		}
		#endregion
		
		#region JobList_ItemDataBound  --  加载列表 
		/// <summary>
		/// Only data rows are handled; header, footer and separator items are skipped. Columns are
		/// read by position (0 job id, 5 and 6 company codes, 8 to 13 place, pay, pay state, age
		/// section, head count and description), so the column order of Search_Job_Trade must stay
		/// fixed. A label whose value is absent keeps its markup text.
		/// </summary>
		protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{   
		        Label lbl_WorkPlace =(Label) e.Item.FindControl("lbl_WorkPlace");
		        Label lbl_MonthPay =(Label) e.Item.FindControl("lbl_MonthPay");
		        Label lbl_CompanyProperty =(Label) e.Item.FindControl("lbl_CompanyProperty");
		        Label lbl_CompanyEmployee =(Label) e.Item.FindControl("lbl_CompanyEmployee");
		        Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
		        Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
		        Label lbl_JobDesc = (Label) e.Item.FindControl("lbl_JobDesc");

			    string str_Jobid= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();	
			    string str_HitNum= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();		
			    string str_Companyproperty= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
   			    string str_Companyemployee= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
			    string str_Workplace= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
			    string str_Monthpay= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
			    string str_PayState  = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
		        string str_Agesection= ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
			    string str_Mans=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
			    string str_Jobdesc=((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
			    				   				
  				if ((str_Workplace!=DBNull.Value.ToString())&&(str_Workplace.Length>0))
				{
					// The place is read from the part before the first '|'; a value not in the form
					// "big-small" leaves the label blank.
					string[] BigSmall =str_Workplace.Split('|');
					string[] TwoPlace = BigSmall[0].Split('-');
					if (TwoPlace.Length>1) lbl_WorkPlace.Text =sysFunction.System_Place_Read(TwoPlace[0],TwoPlace[1],"1");
			    }

			    // Pay state "1" shows a fixed text instead of an amount; otherwise a pay code is
			    // turned into text by Company_MonthPay.
			    if (str_PayState=="1")
			    {
				    lbl_MonthPay.Text="面议";
				}
				else if (str_Monthpay!=DBNull.Value.ToString())
				{
				    lbl_MonthPay.Text=pubFunction.Company_MonthPay(str_Monthpay);
				}
  				// For company property and employee size, "0" counts as not set and leaves the
  				// label unchanged.
  				if ((str_Companyproperty!=DBNull.Value.ToString())&&(str_Companyproperty!="0"))
				{
				    lbl_CompanyProperty.Text=pubFunction.Company_Property(str_Companyproperty);
  				}
  				if ((str_Companyemployee!=DBNull.Value.ToString())&&(str_Companyemployee!="0"))
				{
				    lbl_CompanyEmployee.Text=pubFunction.Company_Employee(str_Companyemployee);
  				}
				 
				// The age-section code fills the degree label; "0" shows a fixed text and any
				// other code is looked up.
				if (str_Agesection=="0")
			    {
  				    lbl_Degree.Text  = "不限";
			    }
			    else
			    {
				    lbl_Degree.Text = sysFunction.System_Degree_Read(str_Agesection,"1");
			    }

				if (str_Mans != DBNull.Value.ToString())
				{
				    // A head count of "0" shows a fixed text instead of a number.
				    if (str_Mans=="0")
					{
				        lbl_Mans.Text  = "若干";
				    }
				    else
				    {
				        lbl_Mans.Text  = str_Mans.ToString();
				    }					   
				}
				if ((str_Jobdesc!=DBNull.Value.ToString())&&(str_Jobdesc.Length>0))
				{
  				    // Newlines and spaces are removed before measuring, so the 110-character cut
  				    // counts only the remaining characters. Longer text is cut to 110,
  				    // HTML-encoded and followed by a link to the job's static detail page, named
  				    // by its id.
  				    str_Jobdesc = str_Jobdesc.Replace("\n","");
  				    str_Jobdesc = str_Jobdesc.Replace(" ","");				    				 			   
					if (str_Jobdesc.Length > 110)
					{
						lbl_JobDesc.Text=HttpUtility.HtmlEncode(str_Jobdesc.Substring(0,110))+" <a href=../Html/JobDetail/"+str_Jobid+".html target=_blank><u>更详细</u></a>...";
					}
					else
					{
						lbl_JobDesc.Text = HttpUtility.HtmlEncode(str_Jobdesc);
					}					 
			    }
			}
		}
		#endregion
		
		#region btn_HeadGo_Click / btn_FootGo_Click  --  跳转页数
		/// <summary>
		/// Applies the same Trade check as Search_Trade and redirects with whatever the header box
		/// holds; Search_Trade then validates it, so a bad number lands on page 1.
		/// </summary>
		protected void btn_HeadGo_Click(object sender, System.EventArgs e)
		{
			string sTrade = "0";
			if ((Request.Params["Trade"]!=null)&&(pubFunction.IsNumeric(Request.Params["Trade"].ToString())))
			{
				sTrade = pubFunction.ReplaceString(Request.Params["Trade"].ToString());
			}
			
		    string nPage;
		    nPage=pubFunction.ReplaceString(txt_HeadPageNo.Text.ToString());
		    
            //转向
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+sTrade+"&PageNo="+nPage.ToString());
   		}

		/// <summary>
		/// Footer twin of btn_HeadGo_Click, reading the footer page box.
		/// </summary>
		protected void btn_FootGo_Click(object sender, System.EventArgs e)
		{
			string sTrade = "0";
			if ((Request.Params["Trade"]!=null)&&(pubFunction.IsNumeric(Request.Params["Trade"].ToString())))
			{
				sTrade = pubFunction.ReplaceString(Request.Params["Trade"].ToString());
			}
			
		    string nPage;
		    nPage=pubFunction.ReplaceString(txt_FootPageNo.Text.ToString());
		    
            //转向
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?Trade="+sTrade+"&PageNo="+nPage.ToString());
   		}
		#endregion

	}
}
