/*
 * Renders the public landing page of part-time job postings. On the first request Page_Load checks
 * whether the site is switched on and loads the site name and domain. It then fills the job-type
 * and work-place drop-downs, binds one banner ad and binds the fifteen most recently updated live
 * postings. Job_ItemDataBound turns each posting's stored place and job-property codes into
 * display text. Nothing is rebound on postback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Plurality
{
    public class Person : System.Web.UI.Page
    {

        #region Implemented Interfaces

        #region IWebPart
        /// <summary>
        /// BindWeb sets these from the system parameter reader. They stay null when that reader is
        /// null.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        #endregion

        #endregion

        #region Declarations
        protected DataList lit_Job;
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_PublishDate;
        protected TextBox txt_Key;
        protected DropDownList ddl_WorkPlace;
        protected DataList lit_AdsList_770;
        /// <summary>
        /// Job_ItemDataBound uses pub and dbSystem to look up place and job-property text. db runs
        /// the page's own SQL.
        /// </summary>
        Components.Publics pub = new Components.Publics();
        Components.Systems dbSystem = new Components.Systems();
        Components.Database db = new Components.Database();
        #endregion

        #region Page_Load
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 表单设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so Page_Load is attached to Load before
            // the page lifecycle raises that event.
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Binding happens only on the initial request. BindWeb runs first, so a closed site
            // ends the response before any other query runs.
            if ( !Page.IsPostBack ) {
                BindWeb();
                BindJobType();
                BindWorkPlace();
                BindAds();
                BindPlurality();
            }
        }
        #endregion

        #region User Defined Function
        /// <summary>
        /// 绑定网站信息
        /// </summary>
        private void BindWeb()
        {
            int Sid = 0;
            Components.Systems dbSystem = new DranoVio.Components.Systems();
            SqlDataReader dr = dbSystem.System_Parameter_Title( Sid.ToString() );
            if (dr != null)
            {
                //是否开启web服务,如果返回false则读取关闭原因，并停止底层代码执行
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    // Response.End stops the request here, so a closed site never gets the name
                    // and domain fields or the other Bind methods. The reader is closed first
                    // because the Close call further down is skipped.
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                //[结束]关闭数据读取器
                dr.Close();
            }
        }

        /// <summary>
        /// 绑定职位类别
        /// </summary>
        private void BindJobType()
        {
            // Each job type becomes a list item with cnName as its text and Mid as its value, in
            // Orderid order. The items are appended after any items the list already holds.
            string sql = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                this.ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }

        /// <summary>
        /// 绑定工作地点
        /// </summary>
        private void BindWorkPlace()
        {
            // Only top-level places (Parentid=0) whose Pid is above 1000 are offered, with
            // cnPlaceName as the text and Pid as the value.
            string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                this.ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();
        }

        /// <summary>
        /// 绑定广告列表
        /// </summary>
        private void BindAds()
        {
            string sql;
            string Subid = "0";
            // Picks at most one 770x90 ad for this page whose date window covers today.
            // Datediff(d,BeginDate,Getdate())>=0 means the ad started today or earlier, and
            // Datediff(d,EndDate,Getdate())<=0 means it ends today or later.
            sql = "Select Top 1 Mid,AdUrl,AdWidth,AdHeight,AdFile From [bst_Other_Ads] Where Pageid=9 And AdWidth=770 And AdHeight=90 And Datediff(d,BeginDate,Getdate())>=0 And Datediff(d,EndDate,Getdate())<=0 And Subid=" + Subid + " Order By Orderid Asc";
            DataView dv = db.ReaderDataView(sql);
            this.lit_AdsList_770.DataSource = dv;
            this.lit_AdsList_770.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// 绑定招聘职位
        /// </summary>
        private void BindPlurality()
        {
            // Selects the 15 most recently updated live postings: JobFlag=1 and either
            // ValidityDays=0 or created no more than ValidityDays days ago. For example, with
            // ValidityDays 30 a posting still shows 30 days after creation and drops out on day
            // 31. Company and job names are cut to 16 characters. This column order fixes the
            // ItemArray indices used in Job_ItemDataBound.
            string sql = 
                "Select Top 15 p.Pluid,a.Comid,a.Username,Left(a.CompanyName,16) As CompanyName,Left(p.JobName,16) As JobName,p.WorkPlace,p.JobProperty,p.CreateDate,p.UpdateDate" +
                " From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid" + 
                " Where p.JobFlag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays)" +
                " Order By p.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            this.lit_Job.DataSource = dv;
            this.lit_Job.DataBind();
            dv.Dispose();            
        }

        protected void Job_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Runs once for each bound item. Header, footer and separator items carry no data row
            // and are skipped.
            if ( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");
                // In BindPlurality's select list, index 5 is WorkPlace and index 6 is JobProperty,
                // so reordering those columns changes what these lines read.
                string WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                //绑定工作地区
                if (WorkPlace.Length > 0)
                {
                    // WorkPlace holds two codes joined by '-', so "X - Y" gives "X" and "Y" after
                    // Trim. A non-empty value needs at least one '-' for PlaceArray[1] to exist.
                    // An empty value leaves the label unset.
                    string[] PlaceArray = WorkPlace.Split('-');
                    lbl_WorkPlace.Text = dbSystem.System_Place_Read(PlaceArray[0].Trim(), PlaceArray[1].Trim(), "1");
                }
                //绑定职位性质
                lbl_JobProperty.Text = pub.Plurality_JobProperty(JobProperty);
            }
        }

        #endregion
    }
}
