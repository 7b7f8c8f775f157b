/*
 * Builds the campus home page for the sub-site whose id is held in Session["Subid"], and also
 * answers script requests for job-type and city sub-lists. Page_Load sends visitors without that
 * session value to the root page. On first load it checks the site state, fills the trade,
 * job-category and province drop-downs and wires their onchange scripts. A request carrying
 * jobtypeid or provinceid gets a plain id|name text list and is ended before rendering. The
 * remaining Load_ methods bind news, ads, jobs, résumés and schools to DataLists, each filtered by
 * pub_Subid, and the ItemDataBound handlers turn stored codes into display text.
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

namespace DranoVio.c_Campus
{
    public class Index : System.Web.UI.Page
    {
        /// <summary>
        /// Public so the markup can print them; they are filled only by Read_System_Parameter on
        /// first load, so they stay empty on postbacks.
        /// </summary>
        public string pub_WebName = "";
        public string pub_WebDomain = "";
        /// <summary>
        /// Sub-site id taken from the session; every listing query concatenates it into its Subid
        /// filter, so it must be set before any Load_ method runs.
        /// </summary>
        public string pub_Subid = "";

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
        /// Helper instances shared by the page; info is what the ItemDataBound handlers use to turn
        /// place, degree and job-type codes into names.
        /// </summary>
        Publics pub = new Publics();
        Database data = new Database();
        Systems info = new Systems();

        /// <summary>
        /// Page_Load is private and is attached here; without this line none of the page's loading
        /// runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect ends the request, so the code below never reads a null Subid.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
            }
            if (!Page.IsPostBack)
            {
                // Runs first so that a closed site is answered with its closing message and ended
                // before any list is loaded.
                Read_System_Parameter();
                Load_Trade();//加载行业列表
                Load_JobType_BigClass();//加载大职位类别列表
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                // The sub-category list is rebuilt on the client, so its chosen value is copied
                // into hid_JobTypeSub for the server to read on submit.
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                Load_Place_Province();//加载省份列表
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }


            // A request with a jobtypeid is treated as a script call: Load_JobType_SmallClass
            // writes the list and ends the response, so nothing after this runs. When both ids are
            // present, only the job types are answered.
            if (jobtypeid != "")//加载子类
            {
                Load_JobType_SmallClass(jobtypeid);
            }
            else
            {
                // Without an id the sub-list gets one placeholder whose value 1000 matches the
                // no-limit entry of the top-level lists.
                ddl_JobTypeSub.Items.Add(new ListItem("职位不限", "1000"));
            }

            // Same early-ending script call for a province, answered with its cities.
            if (provinceid != "")//加载城市
            {
                Load_Place_City(provinceid);
            }
            else
            {
                ddl_WorkPlaceCity.Items.Add(new ListItem("地区不限", "1000"));
            }

            // Comes after the id checks, so script calls have already ended before these queries
            // run.
            if (!Page.IsPostBack)
            {
                Load_FriendLink();//加载友情链接
                Load_NewInformation();//加载最新企业新闻
                Load_CommendInformation();//加载企业推荐新闻
                Load_Ads();//加载广告
                Load_Ads_192();
                Load_Ads_80();
                Load_NewCompanyJob();//加载最新招聘职位
                Load_NewStudent();//加载最新登录天下大学生人才简历
                Load_NewUnion();//最新登录校园
                Load_CommendStudent();//加载推荐大学生人才简历
            }
        }

        #region 属性
        /// <summary>
        /// Selected top-level job type. A non-empty ViewState value wins, then a non-empty value
        /// from Request's combined collections, else an empty string, which Page_Load reads as no
        /// script call.
        /// </summary>
        private string jobtypeid
        {
            get
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                {
                    return ViewState["jobtypeid"].ToString();
                }
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                {
                    return Request["jobtypeid"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ViewState["jobtypeid"] = value;
            }
        }

        /// <summary>
        /// Same lookup order as jobtypeid, for the selected province.
        /// </summary>
        private string provinceid
        {
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                {
                    return ViewState["provinceid"].ToString();
                }
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                {
                    return Request["provinceid"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ViewState["provinceid"] = value;
            }
        }

        #endregion

        #region 从XmlHttpRequest得到ID
        /// <summary>
        /// Writes the chosen job type and its children as text and ends the response; a pid that is
        /// not an int gives an empty body. Sorting by Parentid puts a top-level id's own row
        /// (Parentid 0) first without a marker, and the children follow with "- ": ids 5, 51 and 52
        /// give "5|IT,51|- Web,52|- Data".
        /// </summary>
        private void Load_JobType_SmallClass(string pid)
        {
            string sqlstr = "";
            string result = "";
            int i;
            int id;

            if (int.TryParse(pid, out id))
            {
                sqlstr = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = data.ReaderDataSet(sqlstr);
                if (ds.Tables[0].Rows.Count > 0)//加载分项
                {
                    result = result + "," + ds.Tables[0].Rows[0][0] + "|" + ds.Tables[0].Rows[0][1];
                    for (i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        result = result + "," + ds.Tables[0].Rows[i][0] + "|- " + ds.Tables[0].Rows[i][1];
                    }
                    // Drops the comma that was added before the first entry.
                    result = result.Substring(1);
                }
            }
            Response.Write(result);
            // Response.End stops the page here, so the reply holds only the list text and not the
            // page's HTML.
            Response.End();
        }

        /// <summary>
        /// Fills ddl_JobType with the top-level categories (Parentid 0) in Orderid order; the row
        /// with Jid 1000 gets a fixed no-limit label instead of its stored name.
        /// </summary>
        private void Load_JobType_BigClass()
        {
            string sqlstr = "";

            sqlstr = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader read = data.ReaderRows(sqlstr);
            while (read.Read())
            {
                if (read["Jid"].ToString() == "1000")
                {
                    ddl_JobType.Items.Add(new ListItem("职能不限", read["Jid"].ToString()));
                }
                else
                {
                    ddl_JobType.Items.Add(new ListItem(read["cnJobName"].ToString(), read["Jid"].ToString()));
                }
            }
            read.Close();
        }

        /// <summary>
        /// Same text format, ordering and early end as Load_JobType_SmallClass, for a province and
        /// its cities.
        /// </summary>
        private void Load_Place_City(string pid)
        {
            string sqlstr = "";
            string result = "";
            int i;
            int id;

            if (int.TryParse(pid, out id))
            {
                sqlstr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + id + " or Parentid=" + id + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = data.ReaderDataSet(sqlstr);
                if (ds.Tables[0].Rows.Count > 0)//加载分项
                {
                    result = result + "," + ds.Tables[0].Rows[0][0] + "|" + ds.Tables[0].Rows[0][1];
                    for (i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        result = result + "," + ds.Tables[0].Rows[i][0] + "|- " + ds.Tables[0].Rows[i][1];
                    }
                    result = result.Substring(1);
                }
            }
            Response.Write(result);
            Response.End();
        }

        /// <summary>
        /// Fills ddl_WorkPlaceArea the same way as the job-type list; the row with Pid 1000 gets
        /// the fixed no-limit label.
        /// </summary>
        private void Load_Place_Province()
        {
            string sqlstr = "";

            sqlstr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader read = data.ReaderRows(sqlstr);
            while (read.Read())
            {
                if (read["Pid"].ToString() == "1000")
                {
                    ddl_WorkPlaceArea.Items.Add(new ListItem("省份不限", read["Pid"].ToString()));
                }
                else
                {
                    ddl_WorkPlaceArea.Items.Add(new ListItem(read["cnPlaceName"].ToString(), read["Pid"].ToString()));
                }
            }
            read.Close();
        }
        #endregion

        #region 加载系统信息
        /// <summary>
        /// Reads the sub-site's settings; a null reader leaves the name and domain empty and lets
        /// the page go on.
        /// </summary>
        private void Read_System_Parameter()
        {
            Systems info = new Systems();
            SqlDataReader read;

            read = info.System_Parameter_Title(pub_Subid);
            if (read != null)
            {
                // Compared as text, so only the exact string "False" closes the site; the request
                // then ends and the name fields are never set.
                if (read["WebState"].ToString() == "False")
                {
                    Response.Write(read["CloseInfo"].ToString());
                    read.Close();
                    Response.End();
                }

                pub_WebName = read["WebName"].ToString();
                pub_WebDomain = read["WebDomain"].ToString();

                read.Close();
            }
        }
        #endregion

        #region 加载行业类别
        /// <summary>
        /// Fills ddl_Trade with every trade in Orderid order, with no placeholder entry.
        /// </summary>
        private void Load_Trade()
        {
            string sqlstr = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader read = data.ReaderRows(sqlstr);

            while (read.Read())
            {
                ddl_Trade.Items.Add(new ListItem(read["cnName"].ToString(), read["TID"].ToString()));
            }
            read.Close();
        }
        #endregion

        #region 加载友情链接
        /// <summary>
        /// Binds at most five links with Flag 1, Classid 0 and Style 0 for this sub-site; SQL Left
        /// cuts names to 12 characters.
        /// </summary>
        private void Load_FriendLink()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + p0 + " Order By OrderNum Asc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }
        #endregion

        #region 加载大学生天下资讯
        /// <summary>
        /// The latest 20 enabled news items; the join to bst_Campus_Account is what ties each item
        /// to a sub-site. Titles are cut to 13 characters.
        /// </summary>
        private void Load_NewInformation()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 20 i.Mid,i.Camid,Left(i.Title,13) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where a.Subid=" + p0 + " And i.Flag=1 Order By i.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Info_New.DataSource = dv;
            lit_Info_New.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Same join, limited to recommended items: the newest 8, with titles cut to 15 characters.
        /// </summary>
        private void Load_CommendInformation()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 8 i.Mid,i.Camid,Left(i.Title,15) As Title,TitleColor,i.UpdateDate From [bst_Campus_Information] As i Inner Join [bst_Campus_Account] As a On i.Camid=a.Camid Where a.Subid=" + p0 + " And i.Flag=1 And i.Commend=1 Order By i.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Info_Commend.DataSource = dv;
            lit_Info_Commend.DataBind();
            dv.Dispose();
        }
        #endregion

        #region 加载广告
        /// <summary>
        /// Up to 30 page-11 ads of 185x47. The two Datediff tests keep ads whose BeginDate is on or
        /// before today and whose EndDate is on or after today. An ad ending today gives Datediff
        /// 0, so it still shows.
        /// </summary>
        private void Load_Ads()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 30 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=11 And AdWidth=185 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + p0 + " Order By Orderid Asc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_AdsList_185.DataSource = dv;
            lit_AdsList_185.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Same page and date filter for 192x47 ads, up to 10.
        /// </summary>
        private void Load_Ads_192()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 10 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=11 And AdWidth=192 And AdHeight=47 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + p0 + " Order By Orderid Asc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_AdsList_192.DataSource = dv;
            lit_AdsList_192.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Same page and date filter for 80x40 ads, up to 45.
        /// </summary>
        private void Load_Ads_80()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 45 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=11 And AdWidth=80 And AdHeight=40 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + p0 + " Order By Orderid Asc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_AdsList_80.DataSource = dv;
            lit_AdsList_80.DataBind();
            dv.Dispose();
        }
        #endregion

        #region 加载最新招聘职位
        /// <summary>
        /// Latest 10 active jobs still within their validity. A job created 20 days ago with
        /// ValidityDays 30 passes because 20 &lt;= 30, and it drops out on day 31. Only jobs with
        /// WorkYears below zero are listed, newest update first.
        /// </summary>
        private void Load_NewCompanyJob()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 10 j.Jobid,j.Comid,Left(j.JobName,16) As JobName,Left(a.CompanyName,20) As CompanyName,j.WorkPlace,j.Mans,j.CreateDate From [bst_Company_Job] As j Inner Join [bst_Company_Account] As a On j.Comid=a.Comid Where j.JobFlag=1 And DateDiff(d,j.CreateDate,GetDate())<=j.ValidityDays And j.WorkYears<0 And a.Subid=" + p0 + " Order by j.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_JobList.DataSource = dv;
            lit_JobList.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Runs for each row of lit_JobList and skips header, footer and separator items. Columns
        /// are read by position, so 4 and 5 must stay WorkPlace and Mans in Load_NewCompanyJob's
        /// select list.
        /// </summary>
        protected void JobList_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Mans = (Label)e.Item.FindControl("lbl_Mans");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

                string _WorkPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string _Mans = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                // DBNull.Value.ToString() is the empty string, so both tests reject an empty
                // value. Only the first place is shown: "3-45|7-12" splits to "3-45", then to area
                // "3" and city "45".
                if ((_WorkPlace != DBNull.Value.ToString()) && _WorkPlace.Length > 0)
                {
                    string[] Array1 = _WorkPlace.Split('|');
                    string[] Array0 = Array1[0].Split('-');

                    lbl_WorkPlace.Text = info.System_Place_Read(Array0[0], Array0[1], "1");
                }

                if (_Mans != DBNull.Value.ToString())
                {
                    // A count of 0 shows the fixed "several people" text. Any other count gets the
                    // people suffix, so "5" becomes "5人".
                    if (_Mans == "0")
                    {
                        lbl_Mans.Text = "若干人";
                    }
                    else
                    {
                        lbl_Mans.Text = _Mans.ToString() + "人";
                    }
                }
            }
        }
        #endregion

        #region 加载大学生人才简历
        /// <summary>
        /// Latest 8 enabled résumés from this sub-site's campus accounts; Sex, Degree and WishJob
        /// are stored codes that Student_New_ItemDataBound decodes.
        /// </summary>
        private void Load_NewStudent()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 8 s.Mid,s.Camid,s.Realname,s.Sex,s.Degree,s.WishJob,s.Graduate,s.UpdateDate From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid Where s.Flag=1 And a.Subid=" + p0 + " Order by s.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Student_New.DataSource = dv;
            lit_Student_New.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Reads columns 3 to 5 by position (Sex, Degree, WishJob). WishJob holds "big-small"
        /// job-type ids, and the name found for them is cut to 12 characters.
        /// </summary>
        protected void Student_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_WishJob = (Label)e.Item.FindControl("lbl_WishJob");

                string tmp1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string tmp2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string tmp3 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                lbl_Sex.Text = pub.Person_Sex(tmp1);
                lbl_Degree.Text = info.System_Degree_Read(tmp2, "1");

                if (tmp3 != DBNull.Value.ToString() && tmp3 != "")
                {
                    string[] Jobtype = tmp3.Split('-');
                    lbl_WishJob.Text = info.System_JobType_Read(Jobtype[0], Jobtype[1], "1");
                    if (lbl_WishJob.Text.Length > 12) lbl_WishJob.Text = lbl_WishJob.Text.Substring(0, 12);
                }
            }
        }
        #endregion

        #region 加载推荐大学生人才简历
        /// <summary>
        /// Same query as Load_NewStudent, limited to recommended résumés.
        /// </summary>
        private void Load_CommendStudent()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 8 s.Mid,s.Camid,s.Realname,s.Sex,s.Degree,s.WishJob,s.Graduate,s.UpdateDate From [bst_Campus_Student] As s Inner Join [bst_Campus_Account] As a On s.Camid=a.Camid Where s.Flag=1 And s.Commend=1 And a.Subid=" + p0 + " Order by s.UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_Student_Commend.DataSource = dv;
            lit_Student_Commend.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Decodes only WishJob (column 5) and cuts the name to 10 characters, shorter than the
        /// new-student list.
        /// </summary>
        protected void Student_Commend_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Job = (Label)e.Item.FindControl("lbl_Job");
                string tmp = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                if (tmp != DBNull.Value.ToString() && tmp != "")
                {
                    string[] Jobtype = tmp.Split('-');
                    lbl_Job.Text = info.System_JobType_Read(Jobtype[0], Jobtype[1], "1");
                    if (lbl_Job.Text.Length > 10) lbl_Job.Text = lbl_Job.Text.Substring(0, 10);
                }
            }
        }
        #endregion

        #region 校园大学城新登录院校
        /// <summary>
        /// Latest 8 campus accounts whose UserSetting contains "11" anywhere, since LIKE '%11%'
        /// matches a substring; school names are cut to 15 characters.
        /// </summary>
        private void Load_NewUnion()
        {
            string sqlstr = "";
            string p0 = pub_Subid;

            sqlstr = "Select Top 8 Camid,Username,Left(SchoolName,15) As SchoolName,LocusArea,LocusCity,UpdateDate From [bst_Campus_Account] Where Subid=" + p0 + " And UserSetting Like '%11%' Order by UpdateDate Desc";
            DataView dv = data.ReaderDataView(sqlstr);

            lit_School_New.DataSource = dv;
            lit_School_New.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Columns 3 and 4 are LocusArea and LocusCity; a place name is shown only when neither is
        /// empty, since a database null becomes "" through ToString.
        /// </summary>
        protected void School_New_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");

                string c1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string c2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                if (c1 != DBNull.Value.ToString() && c2 != DBNull.Value.ToString())
                {
                    lbl_Locus.Text = info.System_Place_Read(c1, c2, "1");
                }
            }
        }
        #endregion
    }
}
