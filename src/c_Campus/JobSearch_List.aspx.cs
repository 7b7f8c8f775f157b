/*
 * Shows a paged list of campus job postings for the Subid held in session, and sends the visitor
 * to the index page when no such session value exists. On a first load, Page_Load reads the site
 * settings through SystemGet, which stops the response with a closing message when the site is
 * off. It then calls JobListGet, which picks the page named by the PageNo query value, fills the
 * summary labels and the first/previous/next/last links at head and foot, and binds the DataList.
 * JobList_ItemDataBound turns each row's coded columns into display text. Both Go buttons redirect
 * back to this page with the typed number, so paging always travels through the query string
 * rather than postback state.
 */
namespace DranoVio.c_Campus
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Drawing;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using System.Data.SqlClient;
    using Discuz.Config;

    using System.Data;
    using DranoVio.Components;
 



    public class JobSearch_List : Page
    {
        //系统的名称
        public string pub_WebName;
        /// <summary>
        /// Copied from session at the start of every request; SystemGet and JobListGet both read
        /// it, so it must be set before either runs.
        /// </summary>
        public string pub_Subid;

        protected Label lbl_HeadPage;
        protected HyperLink hyl_HeadFirst;
        protected HyperLink hyl_HeadPrev;
        protected HyperLink hyl_HeadNext;
        protected HyperLink hyl_HeadLast;
        protected TextBox txt_HeadPageNo;
        protected Button btn_HeadGo;
        protected Label lbl_FootPage;
        protected HyperLink hyl_FootFirst;
        protected HyperLink hyl_FootPrev;
        protected HyperLink hyl_FootNext;
        protected HyperLink hyl_FootLast;
        protected TextBox txt_FootPageNo;
        protected Button btn_FootGo;
        protected HtmlInputCheckBox chk_All;
        protected DataList lit_JobList;
        //系统管理
        DranoVio.Components.Publics TorvevoPublics = new DranoVio.Components.Publics();
        DranoVio.Components.Systems TorvevoSystems = new DranoVio.Components.Systems();
        //用户管理
        DranoVio.Components.CampusDB TorvevoCampus = new DranoVio.Components.CampusDB();


        /// <summary>
        /// The list is built only on a non-postback request; a Go button postback redirects in its
        /// click handler, and the following GET rebuilds the list.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //如果没有值,说明是直接进入页面的,予以跳转.
            if ((this.Session["Subid"] == null))
            {
                base.Response.Redirect("../Index.aspx");
            }
            else
            {
                this.pub_Subid = this.Session["Subid"].ToString();
                if (!(this.Page.IsPostBack))
                {
                    this.SystemGet();
                    this.JobListGet();

                }
            }
        }
        /// <summary>
        /// The columns are read here without any Read call, so the reader must come back already
        /// positioned on a row. When WebState is the string "False", the closing text is written
        /// and Response.End ends the request, so pub_WebName is never set and JobListGet is never
        /// reached.
        /// </summary>
        private void SystemGet()
        {
            DranoVio.Components.Systems bjsys = new DranoVio.Components.Systems();
            SqlDataReader sysContent = bjsys.System_Parameter_Title(this.pub_Subid);

            if ((sysContent != null))
            {
                if ((sysContent["WebState"].ToString() == "False"))
                {
                    HttpContext.Current.Response.Write(sysContent["CloseInfo"].ToString());
                    sysContent.Close();
                    HttpContext.Current.Response.End();

                }
                this.pub_WebName = sysContent["WebName"].ToString();
                sysContent.Close();

            }

        }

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

        /// <summary>
        /// Works out the current page from PageNo and the page size, then derives the shown row
        /// range. Example with 45 rows and 20 per page: PageCount is 3; PageNo=2 gives rows 21-40,
        /// PageNo=3 gives rows 41-45, and PageNo=7 or a non-numeric value falls back to page 1.
        /// </summary>
        private void JobListGet()
        {
            string Subid = this.pub_Subid;

            DataView dvResult = this.TorvevoCampus.Search_Job_CampusNew(Subid);
            PagedDataSource pageds = new PagedDataSource();
            pageds.DataSource = dvResult;
            pageds.AllowPaging = true;
            // PageSize must be set before the range check below, because PageCount depends on it.
            pageds.PageSize = 20;


            int iCurrentPageNo;
            if ((base.Request.Params["PageNo"] != null))
            {
                // The raw value passes through ReplaceString and IsNumeric before any conversion;
                // every failing case ends on page 1 rather than raising an error.
                string strCurrentPageNo = this.TorvevoPublics.ReplaceString(base.Request.Params["PageNo"].ToString());
                if (TorvevoPublics.IsNumeric(strCurrentPageNo))
                {
                    if ((((Convert.ToInt32(strCurrentPageNo) >= 1)
                                && (Convert.ToInt32(strCurrentPageNo) <= pageds.PageCount))))
                    {
                        iCurrentPageNo = Convert.ToInt32(strCurrentPageNo);
                    }
                    else
                    {
                        iCurrentPageNo = 1;
                    }
                }
                else
                {
                    iCurrentPageNo = 1;
                }
            }
            else
            {
                iCurrentPageNo = 1;
            }
            // PageNo in the URL counts from 1, while CurrentPageIndex counts from 0.
            pageds.CurrentPageIndex = (iCurrentPageNo - 1);


            int iPageFirst;
            // Rows are numbered from 1, so page 2 at 20 per page starts at row 21.
            iPageFirst = (((pageds.PageSize * (iCurrentPageNo - 1)) + 1));

            int iPageLast;
            // On the last page the upper bound is the total row count instead of first plus 19, so
            // a short final page shows its true end.
            if (!pageds.IsLastPage)
            {
                iPageLast = (iPageFirst - 1 + pageds.PageSize);
            }
            else
            {
                iPageLast = dvResult.Count;
            }
            // Both labels carry the same text: total rows, the shown range, and the page count.
            this.lbl_HeadPage.Text = "显示<font color=#FF3300>" + dvResult.Count + "</font>条，第<font color=#FF3300>" + iPageFirst + "-" + iPageLast + "</font>条，共<font color=#FF3300>" + pageds.PageCount + "</font>页";
            this.lbl_FootPage.Text = "显示<font color=#FF3300>" + dvResult.Count + "</font>条，第<font color=#FF3300>" + iPageFirst + "-" + iPageLast + "</font>条，共<font color=#FF3300>" + pageds.PageCount + "</font>页";

            //当前页码
            this.txt_HeadPageNo.Text = iCurrentPageNo.ToString();
            // The page boxes are pre-filled with the current page, so pressing Go without editing
            // reloads the same page.
            this.txt_FootPageNo.Text = iCurrentPageNo.ToString();


            //获取导航文件名
            string pageFile = base.Request.CurrentExecutionFilePath;
            //获取要导航到的参数
            string mapPath = "?PageNo=";

            // On the first page the First and Previous links get no NavigateUrl and are only
            // greyed; the Next and Last links below follow the same rule on the last page.
            if (!pageds.IsFirstPage)
            {
                this.hyl_HeadFirst.NavigateUrl = pageFile + "?PageNo=1";
                this.hyl_FootFirst.NavigateUrl = pageFile + "?PageNo=1";
                this.hyl_HeadPrev.NavigateUrl = pageFile + mapPath + Convert.ToString((iCurrentPageNo - 1));
                this.hyl_FootPrev.NavigateUrl = pageFile + mapPath + Convert.ToString((iCurrentPageNo - 1));
            }
            else
            {
                this.hyl_HeadFirst.ForeColor = Color.Gray;
                this.hyl_FootFirst.ForeColor = Color.Gray;
                this.hyl_HeadPrev.ForeColor = Color.Gray;
                this.hyl_FootPrev.ForeColor = Color.Gray;
            }

            if (!pageds.IsLastPage)
            {
                this.hyl_HeadNext.NavigateUrl = pageFile + mapPath + Convert.ToString((iCurrentPageNo + 1));
                this.hyl_FootNext.NavigateUrl = pageFile + mapPath + Convert.ToString((iCurrentPageNo + 1));
                this.hyl_HeadLast.NavigateUrl = pageFile + mapPath + pageds.PageCount;
                this.hyl_FootLast.NavigateUrl = pageFile + mapPath + pageds.PageCount;
            }
            else
            {
                this.hyl_HeadNext.ForeColor = Color.Gray;
                this.hyl_FootNext.ForeColor = Color.Gray;
                this.hyl_HeadLast.ForeColor = Color.Gray;
                this.hyl_FootLast.ForeColor = Color.Gray;
            }

            // Binding to the PagedDataSource limits the DataList to the current page's rows, and
            // each row then passes through JobList_ItemDataBound. The DataView is disposed only
            // after DataBind has enumerated it.
            this.lit_JobList.DataSource = pageds;
            this.lit_JobList.DataBind();
            dvResult.Dispose();

        }

        /// <summary>
        /// Handles only Item and AlternatingItem rows, so header, footer and separator items are
        /// skipped. Columns are read by position from ItemArray (0 Jobid, 1 Comid, 5, 6, and 8 to
        /// 13), so the query's column order must match these indexes.
        /// </summary>
        protected void JobList_ItemDataBound(object sender,DataListItemEventArgs e)
        {
            

            if (((e.Item.ItemType == ListItemType.Item)
                        || (e.Item.ItemType == ListItemType.AlternatingItem)))
            {
                //控件
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_MonthPay = (Label)e.Item.FindControl("lbl_MonthPay");
                Label lbl_CompanyProperty = (Label)e.Item.FindControl("lbl_CompanyProperty");
                Label lbl_CompanyEmployee = (Label)e.Item.FindControl("lbl_CompanyEmployee");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
                Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");


                
                //取数据
                String Jobid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string Comid = ((DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                String CompanyProperty =((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                String CompanyEmployee =((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                String WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string MonthPayFrom = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string MonthPayState = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                String Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                String MansNum = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                String JobDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                //工作地点
                if ((WorkPlace != System.DBNull.Value.ToString())
                            && WorkPlace.Length > 0)
                {
                    // Only the first '|' segment is used, and it is split at '-'. Example:
                    // "A-1|B-2" gives Place[0] "A-1", so "A" and "1" are passed to
                    // System_Place_Read.
                    string[] Place = WorkPlace.Split('|');//0为省份名加id,1为城市名加id.
                    string[] Place1 = Place[0].Split('-');
                    lbl_WorkPlace.Text = TorvevoSystems.System_Place_Read(Place1[0], Place1[1], "1");
                }
                // A MonthPayState of "1" takes precedence over any MonthPayFrom value and shows
                // fixed text; otherwise the pay code is turned into text by Company_MonthPay.
                if ((MonthPayState == "1"))
                {
                    lbl_MonthPay.Text = "面议";
                }
                else if ((MonthPayFrom != System.DBNull.Value.ToString()))
                {
                    lbl_MonthPay.Text = TorvevoPublics.Company_MonthPay(MonthPayFrom);
                }
                // "0" is treated as unset for both company property and employee count, and leaves
                // the label empty.
                if ((CompanyProperty != System.DBNull.Value.ToString())
                            && (CompanyProperty != "0"))
                {
                    lbl_CompanyProperty.Text = TorvevoPublics.Company_Property(CompanyProperty);
                }

                if ((CompanyEmployee != System.DBNull.Value.ToString())
                            && (CompanyEmployee != "0"))
                {
                    lbl_CompanyEmployee.Text = TorvevoPublics.Company_Employee(CompanyEmployee);
                }

                // Degree
                if ((Degree == "0"))
                {
                    lbl_Degree.Text = "不限";
                }
                else
                {
                    lbl_Degree.Text = TorvevoSystems.System_Degree_Read(Degree, "1");
                }

                //人数
                if ((MansNum != System.DBNull.Value.ToString()))
                {
                    // MansNum "0" shows fixed text; any other value is HTML-encoded before it is
                    // shown.
                    if ((MansNum == "0"))
                    {
                        lbl_Mans.Text = "若干";
                    }
                    else
                    {
                        lbl_Mans.Text = HttpUtility.HtmlEncode(MansNum.ToString());
                    }
                }
                //描述
                if ((JobDesc != System.DBNull.Value.ToString())
                            && JobDesc.Length > 0)
                {
                    // Newlines and spaces are stripped before the length check, so the 110 limit
                    // counts only the remaining characters. Longer text is cut to 110 characters,
                    // encoded, and followed by a link to the job detail page that carries Comid
                    // and Jobid and opens in a new window.
                    JobDesc = JobDesc.Replace("\n", "");
                    JobDesc = JobDesc.Replace(" ", "");
                    if ((JobDesc.Length > 110))
                    {
                        lbl_JobDesc.Text = (HttpUtility.HtmlEncode(JobDesc.Substring(0, 110))
                                    + (" <a href=../Company/Browse/JobDetail.aspx?Comid="
                                    + (Comid + ("&Jobid="
                                    + (Jobid + " target=_blank><u>更详细</u></a>...")))));
                    }
                    else
                    {
                        lbl_JobDesc.Text = HttpUtility.HtmlEncode(JobDesc);
                    }
                }

            }
        }

        /// <summary>
        /// The typed text only passes through ReplaceString before the redirect; range and number
        /// checks are left to JobListGet on the next request, where invalid input lands on page 1.
        /// </summary>
        protected void btn_HeadGo_Click(object sender, System.EventArgs e)
        {
            string strTurnToPage = this.TorvevoPublics.ReplaceString(this.txt_HeadPageNo.Text.ToString());
            base.Response.Redirect((base.Request.CurrentExecutionFilePath.ToString() + ("?PageNo=" + strTurnToPage.ToString())));

        }

        /// <summary>
        /// Does the same as btn_HeadGo_Click, but reads the foot page box.
        /// </summary>
        protected void btn_FootGo_Click(object sender, System.EventArgs e)
        {
            string strTurnToPage = this.TorvevoPublics.ReplaceString(this.txt_FootPageNo.Text.ToString());
            base.Response.Redirect((base.Request.CurrentExecutionFilePath.ToString() + ("?PageNo=" + strTurnToPage.ToString())));
        }
    }
}
