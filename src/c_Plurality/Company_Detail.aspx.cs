/*
 * Shows one person's job posting to the account signed in through the session. Page_Load sends
 * visitors with no Subid to the index page. On the first, non-postback request it runs the loaders
 * in order: web_Title reads the site name or ends the response with a closing notice.
 * Plurality_Read then checks the Pluid query value against active, unexpired postings, adds one to
 * that posting's visit count and binds its detail to lit_Plurality, where Plurality_ItemDataBound
 * turns stored codes into label text. The last steps fill two lookup drop-downs and bind the eight
 * newest active postings under the session's Subid to lit_Plurality_New.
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

namespace DranoVio.c_Plurality
{
    /// <summary>
    /// The pub_ fields are plain fields, not view state, so on a postback only pub_Subid is set
    /// again and the others stay null.
    /// </summary>
    public class Company_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by web_Title only when a parameter row comes back; otherwise it stays null.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;
        /// <summary>
        /// Set by Plurality_Read from the posting that passed the active and expiry check.
        /// </summary>
        public string pub_JobName;

        /// <summary>
        /// lit_Plurality shows the requested posting and lit_Plurality_New shows the
        /// latest-postings list.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_Plurality;
        protected System.Web.UI.WebControls.DataList lit_Plurality_New;
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
        protected System.Web.UI.WebControls.TextBox txt_Key;

        /// <summary>
        /// These helpers live for one request with the page instance. mySystem serves the
        /// item-binding lookups, while web_Title makes its own local instance.
        /// </summary>
        DranoVio.Components.Publics   myPub              = new DranoVio.Components.Publics();
        DranoVio.Components.Systems   mySystem           = new DranoVio.Components.Systems();
        DranoVio.Components.Database  myConn             = new DranoVio.Components.Database();
        DranoVio.Components.PluralityDB myPluralityDB    = new DranoVio.Components.PluralityDB();

        protected void Page_Load(object sender, EventArgs e)
        {
            //==================Begin验证是用户是否登录=====================
            if (Session["Subid"] == null)
            {
                //页面直接跳转
                Response.Redirect("../Index.aspx");

            }
            else
            {
                // Subid is copied on every request, postbacks included, but the loaders below run
                // only on the first GET.
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    // Order matters. web_Title can end the response for a closed site before any
                    // query runs. Plurality_Read redirects for an unknown or expired posting, so
                    // the drop-downs and the latest list are filled only for a valid posting.
                    web_Title();                 //页面名与风格切换名称显示部分
                    Plurality_Read();            //获取个人职位信息
                    pub_DeclareJobType();        //申报职位类别
                    pub_DeclareWorkPlace();      //目标工作地区
                    pub_Plurality_ReadNew();     //获取最新职位信息
                }
            }
            //==================end验证是用户是否登录=====================
        }

        #region web_Title()
        /// <summary>
        /// 页面名与风格切换名称显示部分
        /// </summary>
        private void web_Title()
        {
            DranoVio.Components.Systems mySystem = new DranoVio.Components.Systems();
            SqlDataReader myReader = mySystem.System_Parameter_Title(pub_Subid);
            // A null reader means there is no parameter row, and the page carries on with WebName
            // and WebDomain left null.
            if (myReader != null)
            {
                // WebState is compared as text, so only the exact string "False" closes the site.
                // CloseInfo is written and Response.End stops the request, so the lines after this
                // block run only for an open site.
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                pub_WebDomain = myReader["WebDomain"].ToString();
                myReader.Close();
            }
        }
        #endregion

        #region OnInit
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

        #region Plurality_Read()
        /// <summary>
        /// 获取个人职位信息
        /// </summary>
        private void Plurality_Read()
        {
            string   tempSQL;
            //-------------------------获取参数--------------------
            string pluid = "0";
            int pluidValue;
            // Pluid is kept only when it is present, accepted by IsNumeric and parseable as an int
            // after ReplaceString. The parsed int is then written back, so "0042" becomes "42".
            // Any other input leaves "0".
            if (Request.Params["Pluid"] != null && myPub.IsNumeric(Request.Params["Pluid"].ToString())
                && int.TryParse(myPub.ReplaceString(Request.Params["Pluid"].ToString()), out pluidValue))
            {
                pluid = pluidValue.ToString();
            }

            //--------------------读取职位信息----------------------------------------------------
            //..判断是否具有查看职位信息的权限
            tempSQL = "Select p.JobName From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid Where p.Flag=1 And (ValidityDays=0 or DateDiff(d,CreateDate,Getdate())<=ValidityDays) And Pluid=" + pluid.ToString();
            // A posting counts as active when Flag is 1 and either ValidityDays is 0, meaning no
            // expiry, or the days since CreateDate are at most ValidityDays. A posting created 10
            // days ago with ValidityDays 7 fails this check.
            SqlDataReader dr = myConn.ReaderRow(tempSQL);
            // A null reader stands for no matching posting, including the default Pluid 0, and
            // sends the user to the error page with code 1002.
            if (dr != null)
            {
                pub_JobName = dr["JobName"].ToString();

                //..更新访问次数
                tempSQL = "Update [bst_Person_Plurality] Set VisitNum=VisitNum+1 Where Pluid=" + pluid.ToString();
                // The visit count rises once per first load; postbacks skip Plurality_Read and are
                // not counted.
                myConn.UpdateData(tempSQL);

                //..读取职位信息
                DataView myData = myPluralityDB.Plurality_Person_Detail(pluid.ToString());
                lit_Plurality.DataSource = myData;
                lit_Plurality.DataBind();
                // DataBind has already copied the rows into the list items, so the view can be
                // released here.
                myData.Dispose();

                // The reader is closed only on this branch; the other branch leaves by redirect.
                dr.Close();

            }
            else
            {
                Response.Redirect("../c_Public/Error.aspx?Param=1002&PrevUrl=../Person/");
            }
        }
        #endregion

        #region Plurality_ItemDataBound()
        /// <summary>
        /// 获取个人申报职位内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Plurality_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only item and
            // alternating-item rows are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                //..初始化
                Label lbl_Sex;
                Label lbl_Degree;
                Label lbl_JobProperty;
                Label lbl_EndDate;
                Label lbl_WorkPlace;
                Label lbl_MyDesc;

                string gender;
                string degree;
                string jobproperty;
                string createDate;
                string validitydays;
                string workplace;
                string mydesc;

                string[] Work;

                lbl_Sex            = (Label)e.Item.FindControl("lbl_Sex");
                lbl_Degree         = (Label)e.Item.FindControl("lbl_Degree");
                lbl_JobProperty    = (Label)e.Item.FindControl("lbl_JobProperty");
                lbl_EndDate        = (Label)e.Item.FindControl("lbl_EndDate");
                lbl_WorkPlace      = (Label)e.Item.FindControl("lbl_WorkPlace");
                lbl_MyDesc          = (Label)e.Item.FindControl("lbl_MyDesc");

                // Columns are read by position and follow the column order returned by
                // Plurality_Person_Detail: 4 gender, 5 degree, 8 validity days, 13 description, 15
                // work place, 16 job property, 17 creation date. Reordering that query's columns
                // shifts every value here.
                gender             = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                degree             = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                jobproperty        = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[16].ToString();
                createDate         = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                validitydays       = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                workplace          = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[15].ToString();
                mydesc             = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();

                // Stored codes are turned into display text by the Publics and Systems lookups.
                lbl_Sex.Text = myPub.Person_Sex(gender);
                lbl_Degree.Text = mySystem.System_Degree_Read(degree, "1");
                lbl_JobProperty.Text = myPub.Plurality_JobProperty(jobproperty);
                // A ValidityDays of "0" shows the fixed 长期有效 text. Otherwise the end date is
                // CreateDate plus that many days, so 30 days after creation day D shows D+30 as a
                // short date. Both values must parse, or Convert throws.
                if (validitydays == "0")
                    lbl_EndDate.Text = "长期有效";
                else
                    lbl_EndDate.Text = Convert.ToDateTime(createDate).AddDays(Convert.ToInt32(validitydays)).ToShortDateString();

                // The place is stored as two parts joined by '-', so "12-34" gives "12" and "34",
                // each trimmed and passed to System_Place_Read. The value must contain '-' for
                // Work[1] to exist. An empty value leaves the label as declared.
                if (workplace.Length > 0)
                {
                    Work = workplace.Split('-');
                    lbl_WorkPlace.Text = mySystem.System_Place_Read(Work[0].Trim(), Work[1].Trim(), "1");
                }

                // The text is HTML-encoded before newlines and spaces are swapped for <br> and
                // &nbsp;. Doing it the other way round would encode the inserted tags and show
                // them as text.
                if (mydesc.Length > 0)
                {
                    mydesc = HttpUtility.HtmlEncode(mydesc);
                    mydesc = mydesc.Replace("\n", "<br>");
                    mydesc = mydesc.Replace(" ", "&nbsp;");
                    lbl_MyDesc.Text = mydesc;
                }
            }
        }
        #endregion

        #region pub_DeclareJobType()
        /// <summary>
        /// 工作类别
        /// </summary>
        private void pub_DeclareJobType()
        {
            // Options are appended after any items already in the list, in Orderid order, with
            // cnName as text and Mid as value.
            string tempSQL = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader dr = myConn.ReaderRows(tempSQL);
            while (dr.Read())
            {
                ddl_JobType.Items.Add(new ListItem(dr["cnName"].ToString(), dr["Mid"].ToString()));
            }

            dr.Close();
        }
        #endregion

        #region pub_DeclareWorkPlace()
        /// <summary>
        /// 工作地区
        /// </summary>
        private void pub_DeclareWorkPlace()
        {
            // Only top-level places are listed, those with Parentid 0 and Pid above 1000;
            // cnPlaceName is the text and Pid the value.
            string tempSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader dr = myConn.ReaderRows(tempSQL);
            while (dr.Read())
            {
                ddl_WorkPlace.Items.Add(new ListItem(dr["cnPlaceName"].ToString(), dr["Pid"].ToString()));
            }

            dr.Close();
        }
        #endregion

        #region pub_Plurality_ReadNew()
        /// <summary>
        /// 职位信息最新信息
        /// </summary>
        private void pub_Plurality_ReadNew()
        {
            string tempSQL;
            string mySubid = pub_Subid;


            // Selects the eight newest postings under this Subid by UpdateDate, with the same
            // active and expiry filter as Plurality_Read. JobName is cut to 15 characters. The
            // inner join to bst_Person_Basic drops postings without a basic record.
            tempSQL = "Select Top 8 p.Pluid,Left(p.JobName,15) As JobName,p.UpdateDate From [bst_Person_Plurality] As p Inner Join [bst_Person_Account] As a On p.Perid=a.Perid Inner Join [bst_Person_Basic] As b On p.Perid=b.Perid Where a.Subid=" + mySubid + " And p.Flag=1 And (p.ValidityDays=0 or DateDiff(d,p.CreateDate,Getdate())<=p.ValidityDays) Order By p.UpdateDate Desc";
            DataView myData = myConn.ReaderDataView(tempSQL);
            lit_Plurality_New.DataSource = myData;
            lit_Plurality_New.DataBind();

            // Released once bound, as in Plurality_Read.
            myData.Dispose();

        }
        #endregion

    }
}
