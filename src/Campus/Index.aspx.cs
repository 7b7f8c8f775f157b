/*
 * Renders the campus home page. On a first request it checks the site switch, fills the trade,
 * job-category and region drop-downs, and binds lists of links, news, ads, jobs, students and
 * schools from SQL queries. The same page also answers lookup requests. Whenever a request, first
 * or postback, carries a jobtypeid or provinceid value, it writes that category's or province's
 * rows as comma-separated id|name text and ends the response before any rendering. The
 * ItemDataBound handlers turn coded columns of each bound row into display text through Systems
 * and Publics lookups, reading columns by their position in the matching SELECT.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Campus
{
    public class Index : System.Web.UI.Page
    {
        /// <summary>
        /// Shared helpers for the methods below. Sys serves the ItemDataBound handlers, while
        /// web_parameter creates its own local Systems instead of using this field.
        /// </summary>
        Publics Pub = new Publics();
        Database db = new Database();
        Systems Sys = new Systems();
        /// <summary>
        /// Filled only on the first request by web_parameter; on a postback both stay null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        protected DataList lit_Friend;
        protected DropDownList ddl_Trade;
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_JobTypeSub;
        protected DropDownList ddl_WorkPlaceArea;
        protected DropDownList ddl_WorkPlaceCity;
        protected HtmlInputHidden hid_JobTypeSub;
        protected DropDownList ddl_PublishDate;
        protected HtmlInputText txt_Key;
        protected HtmlInputHidden hid_WorkPlaceCity;
        protected DataList lit_Info_New;
        protected DataList lit_Info_Commend;
        protected DataList lit_JobList;
        protected DataList lit_Student_New;
        protected DataList lit_Student_Commend;
        protected DataList lit_School_New;
        protected DataList lit_AdsList_185;
        protected DataList lit_AdsList_192;
        protected DataList lit_AdsList_80;


        /// <summary>
        /// Resolves the requested job category: a non-empty view state value wins, then the ASP.NET
        /// request collection (query string, form, cookies or server variables), otherwise empty
        /// text. An empty stored view state value falls through to the request.
        /// </summary>
        private string jobtypeid
        {
            get
            {
                if ((this.ViewState["jobtypeid"] != null) && (this.ViewState["jobtypeid"].ToString() != ""))
                    return this.ViewState["jobtypeid"].ToString();
                else
                {
                    if ((Request["jobtypeid"] != null) && (Request["jobtypeid"].ToString() != ""))
                        return Request["jobtypeid"];
                    else
                        return "";
                }
            }
            set
            {
                this.ViewState["jobtypeid"] = value;
            }
        }

        /// <summary>
        /// Same lookup order as jobtypeid, applied to the province id.
        /// </summary>
        private string provinceid
        {
            get
            {
                if ((this.ViewState["provinceid"] != null) && (this.ViewState["provinceid"].ToString() != ""))
                    return this.ViewState["provinceid"].ToString();
                else
                {
                    if ((Request["provinceid"] != null) && (Request["provinceid"].ToString() != ""))
                        return Request["provinceid"];
                    else
                        return "";
                }
            }
            set
            { 
                this.ViewState["provinceid"] = value;
            }
        }

        /// <summary>
        /// Order matters here. The site-closed check and drop-down fills run first, then the lookup
        /// branches, which end the response when an id is present. So the list bindings at the
        /// bottom run only for first requests without either id.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                web_parameter();
                Trade_DrpDataList();
                JobType_DrpDataList();

                // Client handlers: changing the main category or the province calls a script
                // function, and changing a sub list copies the chosen value into the matching
                // hidden input.
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                WorkPlace_DrpDataList();
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }

            #region JobType
            // Runs on postbacks too. With an id this writes the child list and ends the response,
            // so nothing later in this method executes.
            if (jobtypeid != "")
                xmlConvert_MainJobType(jobtypeid);
            else
            {
                // Without an id the sub list gets only a placeholder item with value 1000, the
                // same value the main list's placeholder row carries.
                ddl_JobTypeSub.Items.Add(new ListItem("职位不限", "1000"));
            }
            #endregion
            #region Place
            if (provinceid != "")
                xmlConvert_MainPlace(provinceid);
            else
            {
                ddl_WorkPlaceCity.Items.Add(new ListItem("地区不限", "1000"));
            }
            #endregion

            if (!this.Page.IsPostBack)
            {
                Friend_DataList();
                Info_NewList();
                Info_Commend();
                xmlList_AdsList_185();
                xmlList_AdsList_192();
                xmlList_AdsList_80();
                JobList();
                Student_NewList();
                School_NewList();
                Student_Commend();
            }
        }

        /// <summary>
        /// Reads the site settings for key 0. When WebState is the text False it writes CloseInfo
        /// and ends the response, so nothing else on the page runs. Otherwise it copies name and
        /// domain into the public fields; a null reader leaves both null.
        /// </summary>
        private void web_parameter()
        {
            int n = 0; Systems Sys = new Systems();
            SqlDataReader dr = Sys.System_Parameter_Title(n.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString()); dr.Close(); Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Attaches Page_Load to the Load event before base initialisation; without this
        /// subscription Page_Load would never run.
        /// </summary>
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


        //职能类别
        private void JobType_DrpDataList()
        {
            // Only top-level categories (Parentid 0), in Orderid order. The row with Jid 1000
            // keeps its id but is shown with a fixed placeholder label instead of its stored name.
            string sql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                if (dr["Jid"].ToString() == "1000")
                    ddl_JobType.Items.Add(new ListItem("职能不限", dr["Jid"].ToString()));
                else
                    ddl_JobType.Items.Add(new ListItem(dr["cnJobName"].ToString(), dr["Jid"].ToString())); 
            }
            dr.Close();
        }
        //工作地点
        private void WorkPlace_DrpDataList()
        {
            // Only top-level regions; the row with Pid 1000 is relabelled as a placeholder, as in
            // the job category list.
            string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                if (dr["Pid"].ToString() == "1000")
                    ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限", dr["Pid"].ToString()));
                else
                    ddl_WorkPlaceArea.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();
        }

        //输出职位类别
        private void xmlConvert_MainJobType(string Jid)
        {
            // Builds the reply text. TryParse turns non-numeric input into 0, which selects the
            // top-level rows. Rows are those with this Jid or this Parentid, ordered by Parentid;
            // for a top-level category (Parentid 0) its own row sorts first. The first row is
            // written as id|name, each later one as id|- name, then the leading comma is dropped.
            // Example: id 12 with children 31 and 32 gives 12|A,31|- B,32|- C. With no rows the
            // reply is empty text, and the response always ends here.
            string xml = "";
            string sql;
            int id;
            int.TryParse(Jid, out id);
            sql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
            DataSet ds = new DataSet();
            ds = db.ReaderDataSet(sql);
            if (ds.Tables[0].Rows.Count != 0)
            {
                xml += "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    xml += "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                xml = xml.Substring(1);
            }

            Response.Write(xml);
            Response.End();
        }
        //输出区域地址
        private void xmlConvert_MainPlace(string Pid)
        {
            // Same reply format and rules as xmlConvert_MainJobType, over the place table keyed by
            // Pid.
            string xml = "";
            string sql;
            int id;
            int.TryParse(Pid, out id);
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
            DataSet ds = new DataSet();
            ds = db.ReaderDataSet(sql);
            if (ds.Tables[0].Rows.Count != 0)
            {
                xml += "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    xml += "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                xml = xml.Substring(1);
            }

            Response.Write(xml);
            Response.End();
        }

        //行业搜索
        private void Trade_DrpDataList()
        {
            // All trades in Orderid order; unlike the category lists, no placeholder row is
            // substituted.
            string sql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                ddl_Trade.Items.Add(new ListItem(dr["cnName"].ToString(), dr["TID"].ToString()));
            }
            dr.Close();
        }


        //友情链接
        private void Friend_DataList()
        {
            string p0, sql;
            p0 = "0";
            // At most five links with Flag 1, Classid 0, Style 0 and Subid 0, names cut to 12
            // characters by SQL Left.
            sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + p0 + " Order By OrderNum Asc";
            DataView dv = db.ReaderDataView(sql);  //执行查询返回DataView
            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            // The view is disposed only after DataBind has read it; every list method below keeps
            // the same bind-then-dispose order.
            dv.Dispose();
        }

        //最新校园资讯
        private void Info_NewList()
        {
            // Newest 20 items with Flag 1. The inner join drops items whose account row is
            // missing, and SQL cuts titles to 13 characters.
            string sql = "Select Top 20 i.Mid,i.Camid,Left(i.Title,13) As Title,TitleColor,i.UpdateDate " +
                         "From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid " +
                         "Where i.Flag=1 " +
                         "Order By i.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_Info_New.DataSource = dv;
            lit_Info_New.DataBind();
            dv.Dispose();
        }
        //推荐校园资讯
        private void Info_Commend()
        {
            // Like Info_NewList but only items with Commend 1, at most 8, titles cut to 15
            // characters.
            string sql = "Select Top 8 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate " +
                         "From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid " +
                         "Where i.Flag=1 And i.Commend=1 " +
                         "Order By i.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_Info_Commend.DataSource = dv;
            lit_Info_Commend.DataBind();
            dv.Dispose();
        }

        //赞助商名单
        private void xmlList_AdsList_185()
        {
            string p0, sql;
            p0 = "0";
            // Ads for Pageid 11 sized exactly 185x47 and active today. The first DateDiff is 0 or
            // more when BeginDate is today or earlier, the second 0 or less when EndDate is today
            // or later, so both end days count. Up to 30 rows.
            sql = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=11 And AdWidth=185 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + p0 + " Order By Orderid Asc";
            DataView dv = db.ReaderDataView(sql);
            lit_AdsList_185.DataSource = dv;
            lit_AdsList_185.DataBind();
            dv.Dispose();
        }
        private void xmlList_AdsList_192()
        {
            string p0, sql;
            p0 = "0";
            // Same active-date rule for 192x47 ads, up to 10 rows.
            sql = "Select Top 10 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=11 And AdWidth=192 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + p0 + " Order By Orderid Asc";
            DataView dv = db.ReaderDataView(sql);
            lit_AdsList_192.DataSource = dv;
            lit_AdsList_192.DataBind();
            dv.Dispose();
        }
        private void xmlList_AdsList_80()
        {
            string p0, sql;
            p0 = "0";
            // Same active-date rule for 80x40 ads, up to 45 rows.
            sql = "Select Top 45 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=11 And AdWidth=80 And AdHeight=40 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + p0 + " Order By Orderid Asc";
            DataView dv = db.ReaderDataView(sql);
            lit_AdsList_80.DataSource = dv;
            lit_AdsList_80.DataBind();
            dv.Dispose();
        }

        //最新校招职位
        private void JobList()
        {
            // Newest 10 jobs by UpdateDate with JobFlag 1, WorkYears below zero, and created no
            // more than ValidityDays days ago; a job created 30 days ago with ValidityDays 30
            // still shows. JobList_ItemDataBound reads WorkPlace and Mans by positions 4 and 5, so
            // the column order must stay.
            string sql = "Select Top 10 j.Jobid,j.Comid,Left(j.JobName,16) As JobName,Left(a.CompanyName,20) As CompanyName,j.WorkPlace,j.Mans,j.CreateDate " +
                         "From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid " +
                         "Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 " +
                         "Order by j.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_JobList.DataSource = dv;
            lit_JobList.DataBind();
            dv.Dispose();
        }
        /// <summary>
        /// Only data rows are formatted; header, footer and separator items are skipped.
        /// </summary>
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

                // Positions follow JobList's SELECT: 4 is WorkPlace, 5 is Mans. A null column
                // arrives as empty text, which both tests below treat as absent.
                string WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                // WorkPlace holds entries separated by '|', each written as area-city, and only
                // the first entry is shown. For 3-45|7-80 the lookup receives 3 and 45. The first
                // entry needs a '-' so there is a second part to pass.
                if (WorkPlace != System.DBNull.Value.ToString() && WorkPlace.Length > 0)
                {
                    string[] arr1, arr2;
                    arr1 = WorkPlace.Split('|');
                    arr2 = arr1[0].Split('-');
                    lbl_WorkPlace.Text = Sys.System_Place_Read(arr2[0], arr2[1],"1");
                }
                // Mans 0 shows the 若干人 text; any other value is shown with 人 appended, so 5
                // becomes 5人.
                if (Mans != System.DBNull.Value.ToString())
                {
                    if (Mans == "0")
                        lbl_Mans.Text = "若干人";
                    else
                        lbl_Mans.Text = Mans.ToString() + "人";
                }
            }
        }

        //最新人才
        private void Student_NewList()
        {
            // Newest 8 students with Flag 1. Student_New_ItemDataBound relies on this column
            // order: 3 is Sex, 4 Degree, 5 WishJob.
            string sql = "Select Top 8 s.Mid,s.Camid,s.Realname,s.Sex,s.Degree,s.WishJob,s.Graduate,s.UpdateDate " +
                         "From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid " +
                         "Where s.Flag=1 " +
                         "Order by s.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_Student_New.DataSource = dv;
            lit_Student_New.DataBind();
            dv.Dispose();
        }
        protected void Student_New_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_WishJob = (Label)e.Item.FindControl("lbl_WishJob");

                string Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string WishJob = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                // Sex and degree codes become text through lookups. WishJob is stored as two
                // dash-separated codes, looked up the same way and cut to its first 12 characters
                // when longer.
                lbl_Sex.Text = Pub.Person_Sex(Sex);
                lbl_Degree.Text = Sys.System_Degree_Read(Degree, "1");

                if (WishJob != System.DBNull.Value.ToString() && WishJob != "")
                {
                    string[] arr1;
                    arr1=WishJob.Split('-');
                    lbl_WishJob.Text = Sys.System_JobType_Read(arr1[0],arr1[1],"1");
                    if (lbl_WishJob.Text.Length > 12)
                        lbl_WishJob.Text = lbl_WishJob.Text.Substring(0, 12);
                }
            }
        }

        //推荐人才
        private void Student_Commend()
        {
            // Same columns as Student_NewList restricted to Commend 1, so
            // Student_Commend_ItemDataBound can read WishJob at position 5.
            string sql = "Select Top 8 s.Mid,s.Camid,s.Realname,s.Sex,s.Degree,s.WishJob,s.Graduate,s.UpdateDate " +
                         "From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid " +
                         "Where s.Flag=1 And s.Commend=1 " +
                         "Order by s.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_Student_Commend.DataSource = dv;
            lit_Student_Commend.DataBind();
            dv.Dispose();
        }
        protected void Student_Commend_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Job = (Label)e.Item.FindControl("lbl_Job");

                // Position 5 is WishJob. It is split and looked up as in Student_New_ItemDataBound
                // but cut to 10 characters instead of 12.
                string Job = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                if (Job != System.DBNull.Value.ToString() && Job != "")
                {
                    string[] arr1;
                    arr1 = Job.Split('-');
                    lbl_Job.Text = Sys.System_JobType_Read(arr1[0], arr1[1], "1");
                    if (lbl_Job.Text.Length > 10)
                        lbl_Job.Text = lbl_Job.Text.Substring(0, 10);
                }
            }
        }

        //最新高校
        private void School_NewList()
        {
            // Newest 8 accounts whose UserSetting contains 11 anywhere in its text.
            // School_New_ItemDataBound reads positions 3 and 4 as LocusArea and LocusCity.
            string sql = "Select Top 8 Camid,Username,Left(SchoolName,15) As SchoolName,LocusArea,LocusCity,UpdateDate " +
                         "From [bst_Campus_Account] " +
                         "Where UserSetting Like '%11%' " +
                         "Order by UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            lit_School_New.DataSource = dv;
            lit_School_New.DataBind();
            dv.Dispose();
        }
        protected void School_New_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");

                string LocusArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string LocusCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                // Both parts must be non-empty before the place lookup; otherwise the label keeps
                // whatever text the markup gave it.
                if (LocusArea != System.DBNull.Value.ToString() && LocusCity != System.DBNull.Value.ToString())
                {
                    lbl_Locus.Text = Sys.System_Place_Read(LocusArea, LocusCity,"1");
                }
            }
        }



    }
}
