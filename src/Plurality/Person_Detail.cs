/*
 * Shows one part-time job posting chosen by the Pluid query value, along with the search
 * drop-downs and a sidebar of the eight newest postings. On the first request Page_Load checks
 * whether the site is switched on. BindPluralityContent then confirms the posting is live, adds
 * one to its visit count and binds its details. Plurality_ItemDataBound turns each detail row's
 * stored codes into labels, expiry text and an HTML-encoded description. A posting that is not
 * found redirects to the shared error page, and postbacks rebind nothing.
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
    public class Person_Detail : System.Web.UI.Page
    {

        #region Implemented Interfaces

        #region IWebPart
        public string pub_WebName;
        public string pub_WebDomain;
        /// <summary>
        /// BindPluralityContent sets this only when the posting is found.
        /// </summary>
        public string pub_JobName;  //职位名称
        #endregion

        #endregion

        #region Declarations
        protected DataList lit_Plurality;
        protected DataList lit_Plurality_New;
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_PublishDate;
        protected DropDownList ddl_WorkPlace;
        protected TextBox txt_Key;
        Components.Publics pub = new Components.Publics();
        Components.Systems dbSystem = new Components.Systems();
        Components.Database db = new Components.Database();
        /// <summary>
        /// Supplies the detail rows that are bound to lit_Plurality.
        /// </summary>
        Components.PluralityDB dbPlurality = new Components.PluralityDB();
        #endregion
        

        #region Page_Load
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 表单设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent attaches Page_Load before the base lifecycle raises Load.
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
            if ( !Page.IsPostBack ) {
                // BindWeb comes first, so a closed site ends the response before the posting's
                // visit count is incremented.
                BindWeb();
                BindPluralityContent();
                BindJobType();
                BindWorkPlace();
                BindNewPlurality();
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
                    // Response.End stops the request here, so a closed site skips the remaining
                    // fields and all later Bind methods.
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                //[结束]关闭数据读取器
                dr.Close();
            }
        }

        /// <summary>
        /// 绑定招聘内容详情
        /// </summary>
        private void BindPluralityContent()
        {
            // A missing or non-numeric Pluid leaves "0", which still goes through the same query,
            // and the query result decides whether the page redirects.
            string Pluid = "0";
            if (Request.Params["Pluid"] != null && pub.IsNumeric(Request.Params["Pluid"].ToString()))
                Pluid = pub.ReplaceString(Request.Params["Pluid"].ToString());
            // Uses the same live-posting test as the listing pages: JobFlag=1 and either no expiry
            // (ValidityDays=0) or created within the last ValidityDays days.
            string sql = "Select p.JobName From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid Where p.JobFlag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays) And Pluid=" + Pluid.ToString();
            SqlDataReader dr = db.ReaderRow(sql);
            // A returned reader counts as the posting being found. Otherwise the visitor is
            // redirected to the error page with Param=1002 and a link back to the listing.
            if (dr != null)
            {
                pub_JobName = dr["JobName"].ToString();
                //更新访问次数
                sql = "Update [bst_Company_Plurality] Set VisitNum=VisitNum+1 Where Pluid=" + Pluid.ToString();
                // The count rises once for each non-postback view that finds a live posting,
                // before the details are bound.
                db.UpdateData(sql);
                // Binding lit_Plurality raises Plurality_ItemDataBound for each detail row.
                DataView dv = dbPlurality.Plurality_Company_Detail(Pluid.ToString());
                this.lit_Plurality.DataSource = dv;
                this.lit_Plurality.DataBind();
                dv.Dispose();
                dr.Close();
            }
            else
                Response.Redirect("../Public/Error.aspx?Param=1002&PrevUrl=../Person/");
        }

        protected void Plurality_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if ( e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_JobType = (Label)e.Item.FindControl("lbl_JobType");
                Label lbl_JobProperty = (Label)e.Item.FindControl("lbl_JobProperty");
                Label lbl_EndDate = (Label)e.Item.FindControl("lbl_EndDate");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_JobDesc = (Label)e.Item.FindControl("lbl_JobDesc");
                // Fields are read by position from the detail view: 8 is the job type id, 9
                // ValidityDays, 10 the job property, 14 CreateDate, 5 WorkPlace and 6 the
                // description. These indices depend on the column order of
                // Plurality_Company_Detail.
                string Mid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string JobProperty = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string CreateDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string ValidityDays = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string WorkPlace = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                // When ValidityDays is "0", the label shows the long-term text. Otherwise it shows
                // CreateDate plus ValidityDays days as a short date; with 30 days that is the last
                // day the listing queries still include the posting.
                string JobDesc = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                //绑定职位类别
                lbl_JobType.Text = dbSystem.System_Plurality_Read(Mid, "1");
                //绑定职位性质
                lbl_JobProperty.Text = pub.Plurality_JobProperty(JobProperty);
                //绑定信息有效期
                if (ValidityDays == "0")
                    lbl_EndDate.Text = "长期有效";
                else
                    lbl_EndDate.Text = Convert.ToDateTime(CreateDate).AddDays(Convert.ToInt32(ValidityDays)).ToShortDateString();
                //绑定工作地区
                if (WorkPlace.Length > 0)
                {
                    // Splits "X - Y" into the two trimmed codes. A non-empty value needs at least
                    // one '-', and an empty value leaves the label unset.
                    string[] PlaceArray = WorkPlace.Split('-');
                    lbl_WorkPlace.Text = dbSystem.System_Place_Read(PlaceArray[0].Trim(), PlaceArray[1].Trim(), "1");
                }
                //绑定职位描述
                if (JobDesc.Length > 0)
                {
                    // Encoding comes first so the stored text is escaped, while the <br> and
                    // &nbsp; added after it stay as markup. For example, "a<b\nc d" becomes
                    // "a&lt;b<br>c&nbsp;d". Only \n is replaced, so any \r stays in the text. An
                    // empty description leaves the label unset.
                    JobDesc = HttpUtility.HtmlEncode(JobDesc);
                    JobDesc = JobDesc.Replace("\n", "<br>");
                    JobDesc = JobDesc.Replace(" ", "&nbsp;");                    
                    lbl_JobDesc.Text = JobDesc;
                }
            }
        }

        /// <summary>
        /// 绑定职位类别
        /// </summary>
        private void BindJobType()
        {
            // Builds the same job-type list as the other pages, with cnName as the text, Mid as
            // the value and Orderid as the order.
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
            // Only top-level places whose Pid is above 1000 are listed.
            string sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader dr = db.ReaderRows(sql);
            while (dr.Read())
            {
                this.ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }
            dr.Close();
        }

        /// <summary>
        /// 右侧绑定最新招聘
        /// </summary>
        private void BindNewPlurality()
        {
            // Fills the sidebar with the eight most recently updated live postings, with job names
            // cut to 15 characters.
            string sql = 
                "Select Top 8 p.Pluid,Left(p.JobName,15) As JobName,p.UpdateDate" +
                " From [bst_Company_Plurality] As p Inner Join [bst_Company_Account] As a On p.Comid=a.Comid"+
                " Where p.JobFlag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays)" +
                " Order By p.UpdateDate Desc";
            DataView dv = db.ReaderDataView(sql);
            this.lit_Plurality_New.DataSource = dv;
            this.lit_Plurality_New.DataBind();
            dv.Dispose();            
        }
        #endregion
    }
}
