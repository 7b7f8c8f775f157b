/*
 * Serves one page of a company's quick résumé search. On a first request Page_Load takes the
 * region code from session, then Com_Title checks that the site is open and reads its name,
 * Com_Load checks the company's login and permissions, and Get_List runs the search and binds one
 * 30-row page. Filters and the page number travel only in the query string, so the pager links and
 * both Go buttons move between pages by sending a fresh GET rather than rebinding on postback.
 * ResumeList_ItemDataBound formats each result row by the column positions the search returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_Search_Quick 的摘要说明。
	/// </summary>
	public class Com_Search_Quick : System.Web.UI.Page
	{
		#region 定义变量

		/// <summary>
		/// Set by Com_Title on a first request; left unset on postbacks.
		/// </summary>
		public string      pub_WebName;            //网站名称
        public string      pub_WebDomain;          //网站域名
        /// <summary>
        /// Region code copied from Session["Subid"]; Com_Title and the search use it to pick site
        /// settings and results.
        /// </summary>
        public string      pub_Subid;              //区域编码

        protected Label               lbl_HeadPage;    //分页信息(顶部)
        protected HyperLink           hyl_HeadFirst;   //第一页(顶部)
        protected HyperLink           hyl_HeadPrev;    //上一页(顶部)
        protected HyperLink           hyl_HeadNext;    //下一页(顶部)
        protected HyperLink           hyl_HeadLast;    //最末页(顶部)
        protected TextBox             txt_HeadPageNo;  //页次(顶部)
        protected Button              btn_HeadGo;      //转入(顶部)
        protected DataList            lit_ResumeList;  //简历列表信息

        protected Label               lbl_FootPage;    //分页信息(底部)
        protected HyperLink           hyl_FootFirst;   //第一页(底部)
        protected HyperLink           hyl_FootPrev;    //上一页(底部)
        protected HyperLink           hyl_FootNext;    //下一页(底部)
        protected HyperLink           hyl_FootLast;    //最末页(底部)
        protected TextBox             txt_FootPageNo;  //页次(底部)
        protected Button              btn_FootGo;      //转入(底部)

        protected HtmlInputCheckBox   chk_All;         //全选按钮

        /// <summary>
        /// Shared helpers: fbase_Conn cleans and checks request values and formats sex and work
        /// years, fbase_stat turns codes into display text for rows, and fbase_cust runs the
        /// search.
        /// </summary>
        private Publics   fbase_Conn = new DranoVio.Components.Publics();
        private Database  fbase_Data = new DranoVio.Components.Database();
        private Systems   fbase_stat = new DranoVio.Components.Systems();
        private CompanyDB fbase_cust = new DranoVio.Components.CompanyDB();

        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            #region 系统登录参数
            
            // Without a region code nothing can be loaded. Response.Redirect(url) ends the
            // response, so the else branch and the rest of Page_Load do not run.
            if (Session["Subid"] == null) 
            {
                 Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
            }

            #endregion

            // Work happens only on the first GET. Postbacks come only from the Go buttons, which
            // redirect, so the list is never rebound from view state.
            if (!Page.IsPostBack)  
            {
                // Order matters: a closed site stops the request before the login check, and
                // Com_Load's redirects stop it before any search runs.
                Com_Title();      

                Com_Load();           
                
                Get_List();
            }

		}

        private void Com_Title()
        {
            #region 读取站点标题

            Systems Fstat = new Systems();

            // Each call reads the current row of the reader it gets back; a null reader skips the
            // title and the open check together.
            SqlDataReader DR = Fstat.System_Parameter_Title(pub_Subid);
            if (DR != null)
            {
                // A closed site writes its closing message in place of the page. The reader is
                // closed first because Response.End stops the request there.
                if (DR["WebState"].ToString() == "False")
                {
                    Response.Write(DR["CloseInfo"].ToString());
                    DR.Close();
                    Response.End();
                }

                pub_WebName = DR["WebName"].ToString();
                pub_WebDomain = DR["WebDomain"].ToString();
                DR.Close();
            }
            #endregion
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent must attach Page_Load before base.OnInit goes on with the page
        /// lifecycle.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 查询操作动作
        /// <summary>
        /// Reads the filters from the request, runs the search for the logged-in company, clamps
        /// the requested page, fills both pagers, and binds the chosen page to lit_ResumeList.
        /// </summary>
        private void Get_List()
        {
            string strID = pub_Subid;         //区域编码
            string strComid;                  //招聘单位
            string strJobType = "";           //求职类别
            string strPlace = "";             //求职地区
            // Trade and PublishDate default to "0" and keep a request value only when it is
            // numeric; the text filters default to empty.
            string strTrade = "0";            //职位类型
            string strPublist = "0";          //排序
            string strKey = "";               //关键词

            #region 检查参数
                    
            if (Request.Params["JobType"] != null) 
            {
                strJobType = fbase_Conn.ReplaceString(Request.Params["JobType"].ToString());
            }
            if (Request.Params["WorkPlace"] != null) 
            {
                
                strPlace = fbase_Conn.ReplaceString(Request.Params["WorkPlace"].ToString());
            }
            if (Request.Params["Trade"] != null)   
            {
                if(fbase_Conn.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    strTrade = fbase_Conn.ReplaceString(Request.Params["Trade"].ToString());
                }
            }
            if (Request.Params["PublishDate"] != null)   
            {
                if(fbase_Conn.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    strPublist = fbase_Conn.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }
            if (Request.Params["Key"] != null) 
            {
                strKey = fbase_Conn.ReplaceString(Request.Params["Key"].ToString());
            }

            // Com_Load has already checked these keys on a first request, so on that path this
            // redirect is not reached.
            if (Session["Comid"] == null || Session["comUsername"] == null) 
            {
                Response.Redirect("Login.aspx?PrevUrl=Search.aspx");
            }
            strComid = Session["Comid"].ToString();
            #endregion

            #region 查询处理
            
            // Search_Resume_Quick's DataView is the whole result set; PagedDataSource only chooses
            // which rows of it the list shows.
            DataView DataList = fbase_cust.Search_Resume_Quick
                (strComid,strJobType,strPlace,strTrade,strPublist,strKey,strID);
            PagedDataSource PageData = new PagedDataSource();
            PageData.DataSource = DataList;
            PageData.AllowPaging = true;
            PageData.PageSize = 30;  //每页是30条

            int							intPageNo;          //当前页数
            string Request_PageNo;
            // Any missing, non-numeric or out-of-range PageNo falls back to page 1. With 75 rows
            // there are 3 pages, so PageNo=5 or PageNo=0 shows page 1. This is also where the
            // unchecked number typed into a Go box is finally validated.
            if (Request.Params["PageNo"] != null) 
            {
                Request_PageNo = fbase_Conn.ReplaceString(Request.Params["PageNo"].ToString());
                if (fbase_Conn.IsNumeric(Request_PageNo)) 
                {
                    if (Convert.ToInt32(Request_PageNo) > 0 && Convert.ToInt32(Request_PageNo) <= PageData.PageCount) 
                    {
                        intPageNo = Convert.ToInt32(Request_PageNo);
                    }
                    else
                    {
                        intPageNo = 1;
                    }
                }
                else
                {
                    intPageNo = 1;
                }
            }
            else
            {
                intPageNo = 1;
            } 

            // CurrentPageIndex counts from zero, while intPageNo and the links count from one.
            PageData.CurrentPageIndex = intPageNo - 1;
            // First row number shown, counting from one: page 2 gives 30*1+1 = 31.
            int startPiont = PageData.PageSize * (intPageNo-1)+1;
            int endPiont;
            // Full pages end PageSize-1 rows after the start (page 2: 31-60). The last page ends
            // at the total count, so 75 rows give 61-75 on page 3.
            if (!PageData.IsLastPage) 
            {
                endPiont = startPiont - 1 + PageData.PageSize;
            }
            else
            {
                endPiont = DataList.Count;
            }

            #region 页码
            // 替换当前页数据
            lbl_HeadPage.Text = "显示<font color=#FF3300>" +
                DataList.Count.ToString() + "</font>条，第<font color=#FF3300>" + startPiont+ "-"  + endPiont+  "</font>" + "条，共<font color=#FF3300>" + 
                PageData.PageCount.ToString() + "</font>页";

            lbl_FootPage.Text = "显示<font color=#FF3300>" +
                DataList.Count.ToString() + "</font>条，第<font color=#FF3300>" + startPiont+ "-"  + endPiont+  "</font>" + "条，共<font color=#FF3300>" + 
                PageData.PageCount.ToString() + "</font>页";

            // Both Go boxes start with the page actually shown, not the raw request value.
            txt_HeadPageNo.Text = intPageNo.ToString();
            txt_FootPageNo.Text = intPageNo.ToString();
            // From here the text filters are only written into links, so they are encoded once.
            strJobType = Server.UrlEncode(strJobType);
            strPlace = Server.UrlEncode(strPlace);
            strKey = Server.UrlEncode(strKey);

            // Every link repeats all five filters so that paging keeps the same search. Trade and
            // PublishDate are already numeric and go in as they are.
            if (!PageData.IsFirstPage) 
            {   
                hyl_HeadFirst.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=1";
                hyl_FootFirst.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=1";
                hyl_HeadPrev.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=" + Convert.ToString(intPageNo-1);
                hyl_FootPrev.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=" + Convert.ToString(intPageNo-1);
            }
            else
            {
                // On the first page, First and Prev get no NavigateUrl and are only grayed out.
                hyl_HeadFirst.ForeColor = Color.Gray;
                hyl_FootFirst.ForeColor = Color.Gray;
                hyl_HeadPrev.ForeColor  = Color.Gray;
                hyl_FootPrev.ForeColor  = Color.Gray;
            }
            // Next and Last follow the same pattern at the other end; Last points at PageCount.
            if (!PageData.IsLastPage) 
            {
                hyl_HeadNext.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=" + Convert.ToString(intPageNo+1);
                hyl_FootNext.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=" + Convert.ToString(intPageNo+1); 
                hyl_HeadLast.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=" + PageData.PageCount.ToString();
                hyl_FootLast.NavigateUrl = Request.CurrentExecutionFilePath 
                    + "?JobType=" + strJobType + "&WorkPlace=" + strPlace + "&Trade=" + strTrade 
                    + "&PublishDate=" + strPublist + "&Key=" + strKey + "&PageNo=" + PageData.PageCount.ToString();
            }
            else
            {
                hyl_HeadNext.ForeColor = Color.Gray;
                hyl_FootNext.ForeColor = Color.Gray;
                hyl_HeadLast.ForeColor = Color.Gray;
                hyl_FootLast.ForeColor = Color.Gray;
            }            
            #endregion           

            // Only the current page's rows are bound. ResumeList_ItemDataBound reads these rows by
            // column position.
            lit_ResumeList.DataSource = PageData;
            lit_ResumeList.DataBind();

            // The view is disposed once binding has copied what the list needs.
            DataList.Dispose();
            #endregion
        }
        #endregion

        /// <summary>
        /// Fills the labels in each data row's template from fixed column positions of the search
        /// result; header, footer and separator items are skipped.
        /// </summary>
        protected void ResumeList_ItemDataBound(object sender, DataListItemEventArgs e) 
        {
            #region 处理相关信息
            
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Photo        = (Label)e.Item.FindControl("lbl_Photo");          //照片
                Label lbl_Video        = (Label)e.Item.FindControl("lbl_Video");          //视频
                Label lbl_Sex          = (Label)e.Item.FindControl("lbl_Sex");            //性别
                Label lbl_Degree       = (Label)e.Item.FindControl("lbl_Degree");         //学位
                
                Label lbl_CurrentJob   = (Label)e.Item.FindControl("lbl_CurrentJob");     //当前职位类型
                Label lbl_WorkPlace    = (Label)e.Item.FindControl("lbl_WorkPlace");      //当前求职地区
                Label lbl_WorkYears    = (Label)e.Item.FindControl("lbl_WorkYears");      //工作年限

                // Columns are read by index, so they depend on the column order of
                // Search_Resume_Quick. Place class and subtype are 7 and 8, while job class and
                // subtype are 5 and 6, which is why the indexes are not in order.
                string strSex          = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string strDegree       = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string strClass1       = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string strClass2       = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string strJobSub1      = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string strJobSub2      = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string strWorkYears    = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                
                #region 照片视频显示处理

                string strPhoto      = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string strPhotoCheck = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string strVideo      = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string strVideoDate  = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string strVideoDay   = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();

                // The photo icon needs both a checked flag of "1" and a non-empty photo value;
                // otherwise the label keeps its template text.
                if (strPhotoCheck == "1" && strPhoto.Length > 0) 
                {
                    lbl_Photo.Text = "<img src=../Images/Company/Search/Icon_Photo.gif width=17 height=13 alt=照片 align=absmiddle>";
                }

                // A video counts as current from its start date through start plus the day count,
                // both ends included and compared by date. A start three days ago with a count of
                // 5 still shows the icon for two more days.
                if (strVideo != "0") 
                {
                    if (Convert.ToDateTime(strVideoDate) <= System.DateTime.Now.Date) 
                    {
                        if(Convert.ToDateTime(strVideoDate).AddDays(Convert.ToInt32(strVideoDay)).Date >= System.DateTime.Now.Date) 
                        {
                            lbl_Video.Text = "<img src=../Images/Company/Search/Icon_Video.gif width=17 height=13 alt=视频简历 align=absmiddle>";
                        }
                    }
                }
                
                // The "1" argument is passed unchanged to each Systems lookup for all three codes.
                lbl_Sex.Text	    = fbase_Conn.Person_Sex(strSex);				                              //性别
                lbl_Degree.Text     = fbase_stat.System_Degree_Read(strDegree, "1");			             //学位

                lbl_CurrentJob.Text = fbase_stat.System_JobType_Read(strClass1, strJobSub1, "1");      //当前职位类型
                lbl_WorkPlace.Text  = fbase_stat.System_Place_Read(strClass2, strJobSub2, "1");        //当前求职地区
                lbl_WorkYears.Text  = fbase_Conn.Public_WorkYears(strWorkYears);        //工作年限
                
                #endregion
            }
            #endregion
        }
        
        #region 分页处理
        /// <summary>
        /// Rebuilds the current filter query and redirects to this page with the number typed into
        /// the top box. Request.Params still holds the query string the page was opened with, so
        /// the filters carry over through the postback.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, System.EventArgs e) 
        {
            string strPageNo;
            string strJobType   = "", strPlace = "";
            string strTrade  = "0";               //职位类型
            string strPublist= "0";               //排序
            string strKey    = "";                //关键词
            
            #region 检查参数

            if (Request.Params["JobType"] != null) 
            {
                strJobType = fbase_Conn.ReplaceString(Request.Params["JobType"].ToString());
            }
            if (Request.Params["WorkPlace"] != null) 
            {
                strPlace = fbase_Conn.ReplaceString(Request.Params["WorkPlace"].ToString());
            }
            if (Request.Params["Trade"] != null)   
            {
                if(fbase_Conn.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    strTrade = fbase_Conn.ReplaceString(Request.Params["Trade"].ToString());
                }
            }
            if (Request.Params["PublishDate"] != null)   
            {
                if(fbase_Conn.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    strPublist = fbase_Conn.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }
            if (Request.Params["Key"] != null) 
            {
                strKey = fbase_Conn.ReplaceString(Request.Params["Key"].ToString());
            }
            
            // The page number is only cleaned and URL-encoded here, not range-checked; Get_List
            // clamps it on the next request.
            strPageNo = fbase_Conn.ReplaceString(txt_HeadPageNo.Text.ToString());

            // The text filters and the page number are URL-encoded because they come from free
            // text. Trade and PublishDate pass the IsNumeric check first.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() 
                + "?JobType=" + Server.UrlEncode(strJobType) + "&WorkPlace=" + Server.UrlEncode(strPlace) + "&Trade=" + strTrade 
                + "&PublishDate=" + strPublist + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + Server.UrlEncode(strPageNo));
            #endregion
        }
    
        /// <summary>
        /// Does the same as btn_HeadGo_Click but reads the bottom box, so either pager can drive
        /// the jump.
        /// </summary>
        protected void btn_FootGo_Click(object sender, System.EventArgs e) 
        {
            string strPageNo;
            string strJobType   = "", strPlace = "";
            string strTrade  = "0";               //职位类型
            string strPublist= "0";               //排序
            string strKey    = "";                //关键词
            
            #region 检查参数

            if (Request.Params["JobType"] != null) 
            {
                strJobType = fbase_Conn.ReplaceString(Request.Params["JobType"].ToString());
            }
            if (Request.Params["WorkPlace"] != null) 
            {
                strPlace = fbase_Conn.ReplaceString(Request.Params["WorkPlace"].ToString());
            }
            if (Request.Params["Trade"] != null)   
            {
                if(fbase_Conn.IsNumeric(Request.Params["Trade"].ToString()))
                {
                    strTrade = fbase_Conn.ReplaceString(Request.Params["Trade"].ToString());
                }
            }
            if (Request.Params["PublishDate"] != null)   
            {
                if(fbase_Conn.IsNumeric(Request.Params["PublishDate"].ToString()))
                {
                    strPublist = fbase_Conn.ReplaceString(Request.Params["PublishDate"].ToString());
                }
            }
            if (Request.Params["Key"] != null) 
            {
                strKey = fbase_Conn.ReplaceString(Request.Params["Key"].ToString());
            }
            
            strPageNo = fbase_Conn.ReplaceString(txt_FootPageNo.Text.ToString());

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() 
                + "?JobType=" + Server.UrlEncode(strJobType) + "&WorkPlace=" + Server.UrlEncode(strPlace) + "&Trade=" + strTrade 
                + "&PublishDate=" + strPublist + "&Key=" + Server.UrlEncode(strKey) + "&PageNo=" + Server.UrlEncode(strPageNo));
            #endregion
        }
     #endregion

        #region 采集状态判断

        //页面载入
        private void Com_Load() 
        {
            // All four company session keys are needed. Missing any of them sends the user to
            // login with this page as PrevUrl, and Redirect ends the request.
            if (Session["Comid"]== null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null) 
            {
                 Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }

            string strSetting;
            string strTerm;
            
            strSetting = Session["comSetting"].ToString();
            strTerm    = Session["comTerm"].ToString();
            
            // IndexOf makes this a substring test, so any setting text that contains "11" passes.
            // A term of "0" is refused even when the setting matches, and 2911 is the code passed
            // to the shared error page.
            if (strSetting.IndexOf("11") < 0 || strTerm == "0") 
            {
                Response.Redirect("../c_Public/Error.aspx?Param=2911&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }

        #endregion
    }
}
