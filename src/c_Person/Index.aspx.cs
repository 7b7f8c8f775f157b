/*
 * Serves the job-seeker home page and also acts as the data source for two cascading drop-downs.
 * On the first request it checks the site's open state, then binds the trade drop-down, three
 * category lists, three ad lists chosen by image size, urgent, hot and new job lists, and new
 * lessons. It also fills the top-level function and province drop-downs, whose change scripts call
 * client functions. On every request, jobtypeid or provinceid from view state or the request makes
 * Select_JobType or Select_City write a comma-separated "id|name" list and end the response, so no
 * page is rendered. If both are given, only the function list is written. If neither is given, a
 * default "1000" item goes into each sub drop-down.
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

using DranoVio.Components;

namespace DranoVio.c_Person
{
    public class Index : Page
    {
        /// <summary>
        /// pub_Subid holds the session's site id and is spliced into the ad, job and lesson
        /// queries, so those lists show only the current site.
        /// </summary>
        public string pub_WebName, pub_Subid;
        protected DropDownList ddl_Trade;
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_JobTypeSub;
        protected DropDownList ddl_WorkPlaceArea;
        protected DropDownList ddl_WorkPlaceCity;
        /// <summary>
        /// Receives the sub-function the user picks in the script-filled drop-down; the change
        /// script on ddl_JobTypeSub copies the selected value here so it is posted as a plain
        /// field.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
        protected DropDownList ddl_PublishDate;
        protected RadioButton rbn_Class1;
        protected RadioButton rbn_Class2;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
        /// <summary>
        /// Holds the chosen city in the same way, written by the change script on
        /// ddl_WorkPlaceCity.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
        protected DataList lit_Search_JobType;
        protected DataList lit_Search_Trade;
        protected DataList lit_Search_Place;
        protected DataList lit_Job_Urgent;
        protected DataList lit_Job_Hot;
        protected DataList lit_Job_New;
        protected DataList lit_Lesson_New;
        protected DataList lit_AdsList_185;
        protected DataList lit_AdsList_192;
        protected DataList lit_AdsList_198;

        /* 续页参数 */
        private string p_jobtypeid
        {
            // Takes a non-empty view-state value first. Otherwise it takes a non-empty Request
            // value, which ASP.NET looks up across query string, form, cookies and server
            // variables. Failing both it returns "", which Page_Load reads as "no sub-list
            // wanted".
            get
            {
                if (this.ViewState["jobtypeid"] != null && this.ViewState["jobtypeid"].ToString() != "")
                    return this.ViewState["jobtypeid"].ToString();
                else
                    if ((Request["jobtypeid"] != null) && (Request["jobtypeid"].ToString() != "") && (Request["jobtypeid"].ToString() != null))
                        return (Request["jobtypeid"]);
                    else
                        return "";
            }
            set
            {
                // A value stored here outranks any request value on later reads within the same
                // view state.
                this.ViewState["jobtypeid"] = value;
            }
        }

        private string p_provinceid
        {
            // Same lookup as p_jobtypeid, for the province whose cities Select_City writes out.
            get
            {
                if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
                    return this.ViewState["provinceid"].ToString();
                else
                    if ((Request["provinceid"] != null) && (Request["provinceid"].ToString() != "") && (Request["provinceid"].ToString() != null))
                        return (Request["provinceid"]);
                    else
                        return "";
            }
            set
            {
                this.ViewState["provinceid"] = value;
            }
        }

        private Publics api = new Publics();
        private Database dbo = new Database();
        private PersonDB per = new PersonDB();

        /// <summary>
        /// Unlike the rest of the setup, the sub-list check after the first-load block runs on
        /// postbacks too. A request such as Index.aspx?jobtypeid=1005 never renders the page,
        /// because Select_JobType ends the response.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
            if (!this.Page.IsPostBack)
            {
                Web_Parameter_Title();   //网站参数及标题
                Select_Trade();          //行业
                Search_JobType();        //职能
                Search_Trade();          //行业
                Search_Place();          //地区
                AdsList_185();           //185x47
                AdsList_192();           //192x47
                AdsList_198();           //198x30
                Job_Urgent();            //急聘
                Job_Hot();               //最热
                Job_New();               //最新
                Lesson_New();            //课程

                //混合下拉框数据项绑定
                Select_Job();
                // The client function XmlPost_JobTypeSub receives the changed drop-down and fills
                // ddl_JobTypeSub in the browser.
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                // Options added by script are not part of the server control's items, so the
                // choice reaches the server through hid_JobTypeSub instead.
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                Select_Place();
                // The province drop-down hands its change to XmlPost_WorkPlaceCity, the client
                // function that fills the city list.
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                // The city choice travels back in hid_WorkPlaceCity for the same reason as the
                // sub-function choice.
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }

            /* 职能-下拉列表续页 */
            if (p_jobtypeid != "")
                Select_JobType(p_jobtypeid);
            else
                ddl_JobTypeSub.Items.Add(new ListItem("职位不限", "1000"));

            /* 地区-下拉列表续页 */
            if (p_provinceid != "")
                Select_City(p_provinceid);
            else
                ddl_WorkPlaceCity.Items.Add(new ListItem("地区不限", "1000"));
        }

        /* 网站参数及标题 */
        private void Web_Parameter_Title()
        {
            Systems bll = new Systems();
            // Same contract as on the other person pages: the reader arrives positioned on the
            // site row, and a closed site gets only CloseInfo before the response ends.
            SqlDataReader myReader = bll.System_Parameter_Title(pub_Subid);
            if (myReader != null)
            {
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                myReader.Close();
            }
        }

        /* 职能 */
        private void Select_Job()
        {
            // Unlike Search_JobType, this keeps row 1000 so the drop-down has an "any function"
            // first choice, assuming Orderid sorts it first.
            string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader myReader = dbo.ReaderRows(strSql);
            while (myReader.Read())
            {
                // Row 1000 is shown with the fixed "any function" label instead of its stored
                // name, but keeps 1000 as its value.
                if (myReader["Jid"].ToString() == "1000")
                    ddl_JobType.Items.Add(new ListItem("职能不限", myReader["Jid"].ToString()));
                else
                    ddl_JobType.Items.Add(new ListItem(myReader["cnJobName"].ToString(), myReader["Jid"].ToString()));
            }
            myReader.Close();
        }

        /// <summary>
        /// The ajax endpoint for sub-functions. The output format is "id|name" for the requested
        /// row, then ",id|- name" for each child. For id 1005 with children 1012 and 1013 it writes
        /// "1005|Sales,1012|- Sales rep,1013|- Key accounts".
        /// </summary>
        private void Select_JobType(string maxid)
        {
            string strSql = "";
            int id;
            if (!int.TryParse(maxid, out id))
            {
                // Text that is not an integer gets an empty body, because strSql is still "" at
                // this point.
                Response.Write(strSql);
                Response.End();
                return;
            }
            // The row itself and its direct children come back in one query. Sorting by Parentid
            // first puts the row before its children when its own Parentid is lower, as with a
            // top-level row whose Parentid is 0.
            string strquery = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
            DataSet myDataSet = new DataSet();
            myDataSet = dbo.ReaderDataSet(strquery);
            int i;
            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                // Every entry, the first included, starts with a comma; the first row has no "- "
                // marker because it is the parent.
                strSql = strSql + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                for (i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    strSql = strSql + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                }
                // Removes the comma in front of the first entry. When no rows match this is
                // skipped and an empty body is written.
                strSql = strSql.Substring(1);
            }
            Response.Write(strSql);
            // Ending here keeps the page's HTML out of the response, so the caller receives only
            // the list text.
            Response.End();
        }

        /* 地区 */
        private void Select_Place()
        {
            // Keeps Pid 1000 so the province drop-down starts with an "any province" entry.
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader myReader = dbo.ReaderRows(strSql);
            while (myReader.Read())
            {
                if (myReader["Pid"].ToString() == "1000")
                    ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限", myReader["Pid"].ToString()));
                else
                    ddl_WorkPlaceArea.Items.Add(new ListItem(myReader["cnPlaceName"].ToString(), myReader["Pid"].ToString()));
            }
            myReader.Close();
        }

        /// <summary>
        /// Same output format and empty-body rules as Select_JobType, built from bst_System_Place
        /// with "- " before each city.
        /// </summary>
        private void Select_City(string maxid)
        {
            string strSql = "";
            int id;
            if (!int.TryParse(maxid, out id))
            {
                Response.Write(strSql);
                Response.End();
                return;
            }
            // For province id 1020 this returns the province row, then its cities sorted by
            // Orderid.
            string strquery = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
            DataSet myDataSet = new DataSet();
            myDataSet = dbo.ReaderDataSet(strquery);
            int i;
            if (myDataSet.Tables[0].Rows.Count > 0)
            {
                strSql = strSql + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                for (i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    strSql = strSql + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                }
                strSql = strSql.Substring(1);
            }
            Response.Write(strSql);
            Response.End();
        }

        /* 行业 */
        private void Select_Trade()
        {
            // The trade drop-down has no "any" entry of its own; it lists whatever rows
            // bst_System_Trade holds, in Orderid order.
            string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader myReader = dbo.ReaderRows(strSql);
            while (myReader.Read())
            {
                ddl_Trade.Items.Add(new ListItem(myReader["cnName"].ToString(), myReader["TID"].ToString()));
            }
            myReader.Close();
        }

        /* 185x47图片 */
        private void AdsList_185()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;
            // Picks page-2 ads with an exact 185x47 size that are active today. The first Datediff
            // is 0 or more once BeginDate is today or earlier. The second is 0 or less while
            // EndDate is today or later, so both ends count whole days inclusively. With BeginDate
            // yesterday (1) and EndDate tomorrow (-1), the ad shows.
            strSql = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=2 And AdWidth=185 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + pub_Subid2 + " Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_AdsList_185.DataSource = myDataSet;
            lit_AdsList_185.DataBind();
            myDataSet.Dispose();
        }

        /* 192x47图片 */
        private void AdsList_192()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;
            // The same active-date window as AdsList_185, but for 192x47 images and capped at 10
            // rows.
            strSql = "Select Top 10 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=2 And AdWidth=192 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + pub_Subid2 + " Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_AdsList_192.DataSource = myDataSet;
            lit_AdsList_192.DataBind();
            myDataSet.Dispose();
        }

        /* 198x30图片 */
        private void AdsList_198()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;
            // The same window for 198x30 images, up to 30 rows.
            strSql = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=2 And AdWidth=198 And AdHeight=30 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + pub_Subid2 + " Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_AdsList_198.DataSource = myDataSet;
            lit_AdsList_198.DataBind();
            myDataSet.Dispose();
        }

        /* 急聘职位 */
        private void Job_Urgent()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;

            // A job qualifies while it is flagged on and at most ValidityDays whole days old. For
            // example, a job created 10 days ago with ValidityDays 7 gives 10 > 7 and is left out.
            // Urgent means BestFlag=1. Names are cut in SQL to 15 and 13 characters.
            strSql = ("Select Top 20 Jobid,Comid,Left(CompanyName,15) As CompanyName,Left(JobName,13) As JobName,Mans,CreateDate From [bsv_Company_Browse_JobDetail]") + (" Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And BestFlag=1 And Subid=" + pub_Subid2 + " Order by UpdateDate Desc");
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Job_Urgent.DataSource = myDataSet;
            lit_Job_Urgent.DataBind();
            myDataSet.Dispose();
        }

        /* 最热职位 */
        private void Job_Hot()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;

            // Same validity rule as Job_Urgent, with HotFlag=1 choosing the hot jobs; both lists
            // show the most recently updated first.
            strSql = ("Select Top 20 Jobid,Comid,Left(CompanyName,15) As CompanyName,Left(JobName,13) As JobName,Mans,CreateDate From [bsv_Company_Browse_JobDetail]") + (" Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And HotFlag=1 And Subid=" + pub_Subid2 + " Order by UpdateDate Desc");
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Job_Hot.DataSource = myDataSet;
            lit_Job_Hot.DataBind();
            myDataSet.Dispose();
        }

        /* 最新职位 */
        private void Job_New()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;
            // All valid jobs for the site, newest update first, up to 40. CreateDate must stay the
            // fourth column because Job_New_ItemDataBound reads it by position.
            strSql = ("Select Top 40 Jobid,Comid,Left(JobName,12) As JobName,CreateDate From [bsv_Company_Browse_JobDetail]") + (" Where JobFlag=1 And DateDiff(d,CreateDate,GetDate())<=ValidityDays And Subid=" + pub_Subid2 + " Order by UpdateDate Desc");
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Job_New.DataSource = myDataSet;
            lit_Job_New.DataBind();
            myDataSet.Dispose();
        }

        protected void Job_New_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows are formatted; header, footer and separator items carry no DataItem.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label CreateDate = (Label)e.Item.FindControl("lbl_JobNew_Date");
                // Index 3 is CreateDate in Job_New's column list (Jobid, Comid, JobName,
                // CreateDate); reordering that select breaks this.
                string CreateDate2 = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                // Shows month and day without zero padding, so 2 March becomes "[3-2]".
                CreateDate.Text = "[" + Convert.ToDateTime(CreateDate2).Month.ToString() + "-" + Convert.ToDateTime(CreateDate2).Day.ToString() + "]";
            }
        }

        /* 最新课程 */
        private void Lesson_New()
        {
            string strSql;
            string pub_Subid2;
            pub_Subid2 = pub_Subid;
            // Lessons have no site column of their own, so the join to bst_Train_Account filters
            // by the owning training account's Subid. Only Flag=1 lessons count, newest 8 first.
            strSql = "Select Top 8 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a On l.Traid=a.Traid Where a.Subid=" + pub_Subid2 + " And l.Flag=1 Order By l.UpdateDate Desc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Lesson_New.DataSource = myDataSet;
            lit_Lesson_New.DataBind();
            myDataSet.Dispose();
        }

        /* 初始化职能 */
        private void Search_JobType()
        {
            // Unlike the browse page, this version caps the lists at 48 functions and 36 trades.
            string strSql = "Select Top 48 Jid,cnJobName,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Search_JobType.DataSource = myDataSet;
            lit_Search_JobType.DataBind();
            myDataSet.Dispose();
        }

        /* 初始化行业 */
        private void Search_Trade()
        {
            string strSql = "Select Top 36 Tid,cnName,enName From [bst_System_Trade] Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Search_Trade.DataSource = myDataSet;
            lit_Search_Trade.DataBind();
            myDataSet.Dispose();
        }

        /* 行业名称替换及截取 */
        protected void Search_Trade_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label TradeName = (Label)e.Item.FindControl("lbl_TradeName");
                // Column 1 is cnName from Search_Trade's select of Tid, cnName, enName.
                string StrName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[1].ToString();
                if ((StrName.Length) > 0)
                {
                    StrName = StrName.Replace("·", "/"); //行业名称替换
                }
                // Replacement happens before truncation, so the 14-character limit counts the
                // replaced text; a 20-character name keeps its first 14 characters.
                if ((StrName.Length) > 14)
                {
                    StrName = StrName.Substring(0, 14);
                }
                TradeName.Text = StrName;
            }
        }

        /* 初始化地区 */
        private void Search_Place()
        {
            // No Top limit here, so every top-level region except the 1000 row is listed.
            string strSql = "Select Pid,cnPlaceName,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView myDataSet = dbo.ReaderDataView(strSql);
            lit_Search_Place.DataSource = myDataSet;
            lit_Search_Place.DataBind();
            myDataSet.Dispose();
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

    }
}
