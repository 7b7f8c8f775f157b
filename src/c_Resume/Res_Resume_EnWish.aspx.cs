/*
 * Serves a logged-in person's form for the job-status and job-intention section of one resume (the
 * en-prefixed columns), and the same URL also answers small list requests. On a first GET it
 * checks the session and the site state, fills the year, trade, job-type and place lists, and then
 * loads the stored values into the controls. When a request carries wishjobid, provinceid or
 * currentjobid, the page writes a comma-separated list of id|name pairs for that entry and its
 * children and ends the response. Choices with several values travel through hidden inputs as
 * '|'-joined strings. The submit handler saves all fields, marks the section done, recomputes the
 * resume level and requests an HTML rebuild.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;

using DranoVio.Components;
using System.Data.SqlClient;
 
namespace DranoVio.c_Resume
{
	/// <summary>
	/// Controls are protected fields so the page markup binds to them by name. The four helper
	/// objects are created fresh for each page instance.
	/// </summary>
	public class Res_Resume_EnWish : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from the site parameter row by P_ConnString on a first GET only, so it stays null
        /// on postbacks.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Copied from Session["Subid"] on every request before anything else runs.
        /// btn_Submit_Click passes it on to the HTML rebuild.
        /// </summary>
        public string pub_Subid;

        protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
        protected System.Web.UI.WebControls.RadioButtonList rbn_Abroad;

        protected System.Web.UI.WebControls.DropDownList ddl_CurrentPayType;
        protected System.Web.UI.WebControls.DropDownList ddl_CurrentPayCurrency;
        protected System.Web.UI.WebControls.DropDownList ddl_CurrentTrade;
        protected System.Web.UI.WebControls.DropDownList ddl_OnJobYear;
        protected System.Web.UI.WebControls.DropDownList ddl_OnJobMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_OnJobDay;
        protected System.Web.UI.WebControls.TextBox txt_CurrentPay;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_CurrentPay;
        protected System.Web.UI.WebControls.TextBox txt_Require;
        protected System.Web.UI.WebControls.Button btn_Submit;
        /// <summary>
        /// Holds the chosen current job id. The ddl_CurrentJob onchange script and P_Title write
        /// it, and btn_Submit_Click saves this value rather than the dropdown's.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CurrentJob;
        /// <summary>
        /// These hidden inputs hold '|'-separated selections such as "3|7|". P_Title seeds them
        /// from the stored columns and btn_Submit_Click saves them unchanged.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishTrade;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishJob;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlace;
        protected System.Web.UI.WebControls.DropDownList ddl_CurrentJobLevel;
        protected System.Web.UI.WebControls.DropDownList ddl_CurrentJobType;
        protected System.Web.UI.WebControls.DropDownList ddl_CurrentJob;
        protected System.Web.UI.WebControls.RangeValidator rav_CurrentJobLevel;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WorkYears;

        protected System.Web.UI.WebControls.DropDownList ddl_WishPayType;
        protected System.Web.UI.WebControls.DropDownList ddl_WishPayCurrency;
        protected System.Web.UI.WebControls.TextBox txt_WishPay;
        protected System.Web.UI.WebControls.CheckBox chk_WishConsult;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_WishPay;
        protected System.Web.UI.WebControls.DropDownList ddl_OnJobType;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_CurrentTrade;

        protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
        protected System.Web.UI.WebControls.ListBox lib_WishWorkPlaceCity;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishWorkPlace;
        protected System.Web.UI.WebControls.ListBox lib_WishWorkPlace;
        protected System.Web.UI.WebControls.ListBox lib_WishTradeBox;
        protected System.Web.UI.WebControls.ListBox lib_WishTrade;
        protected System.Web.UI.WebControls.DropDownList ddl_WishJob;
        protected System.Web.UI.WebControls.ListBox lib_WishJobBox;

        protected System.Web.UI.WebControls.RangeValidator rav_CurrentJobType;
        protected System.Web.UI.WebControls.RangeValidator rav_CurrentJob;
        protected System.Web.UI.WebControls.RadioButtonList rbn_WishJobProperty;

        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishTrade;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_WishJob;

        protected System.Web.UI.WebControls.ListBox lib_WishJob;
        protected System.Web.UI.WebControls.Label lbl_Error;

        /// <summary>
        /// Helper objects shared by the methods below. P_ConnString and btn_Submit_Click create
        /// their own local Systems and ResumeDB instead of using s and rd.
        /// </summary>
        private DranoVio.Components.Publics mypage = new DranoVio.Components.Publics();
        private DranoVio.Components.Database data = new DranoVio.Components.Database();
        private DranoVio.Components.ResumeDB rd = new DranoVio.Components.ResumeDB();
        private DranoVio.Components.Systems s = new DranoVio.Components.Systems();

        /// <summary>
        /// Looks in this order: a non-empty ViewState entry, then a non-empty request value
        /// (Request's indexer searches query string, form, cookies and server variables), and
        /// otherwise an empty string, which means no list request.
        /// </summary>
        private string p_currentjobid
        {
            set
            {
                ViewState["currentjobid"] = value;
            }
            get
            {
                if (ViewState["currentjobid"] != null && ViewState["currentjobid"].ToString() != "")
                    return ViewState["currentjobid"].ToString();
                else if (Request["currentjobid"] != null && Request["currentjobid"].ToString() != "")
                    return Request["currentjobid"];
                else
                    return "";
            }
        }
        /// <summary>
        /// Same lookup as p_currentjobid under the key wishjobid. A non-empty result makes
        /// Page_Load answer with P_Child and stop there.
        /// </summary>
        private string p_wishjobid
        {
            set
            {
                ViewState["wishjobid"] = value;
            }
            get
            {
                if (ViewState["wishjobid"] != null && ViewState["wishjobid"].ToString() != "")
                    return ViewState["wishjobid"].ToString();
                else if (Request["wishjobid"] != null && Request["wishjobid"].ToString() != "")
                    return Request["wishjobid"];
                else
                    return "";
            }
        }
        /// <summary>
        /// Uses the key provinceid in both ViewState and the request. A non-empty value makes
        /// Page_Load answer with P_PlaceChild.
        /// </summary>
        private string p_wishworkplaceareaid
        {
            set
            {
                ViewState["provinceid"] = value;
            }
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                    return ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
                else
                    return "";
            }
        }

        //编号转为数字，防止拼入SQL
        private static string ToSqlId(string value)
        {
            int id;
            // The value is trimmed and then parsed. Null, empty, non-numeric or out-of-range input
            // all give "0", so " 42 " becomes "42" and "4a" becomes "0".
            if (value == null || !int.TryParse(value.Trim(), out id))
                return "0";
            // Rebuilding the text from the parsed int drops a leading '+' and leading zeros, so
            // "+007" becomes "7".
            return id.ToString();
        }

        /// <summary>
        /// Each request, postbacks included, passes through the list-request checks below. They
        /// come before P_Title and end the response when they fire, so a list request never loads
        /// the resume.
        /// </summary>
        private void Page_Load(System.Object sender, System.EventArgs e)
        {
            // Without a site id in the session nothing else runs, because Response.Redirect ends
            // the request.
            if (Session["Subid"] == null)

                //取当前登录的网站编号
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Lists and defaults are built only on the first GET. On a postback the controls
                // get their items back from view state, and adding them again would duplicate
                // them.
                if (!Page.IsPostBack)
                {
                    //读取页面参数
                    P_Load();

                    //数据库连接
                    P_ConnString();
                    //日期
                    P_Date();

                    //下拉框定义
                    P_Trade();
                    P_Job();

                    //下拉框 事件
                    ddl_CurrentJobType.Attributes.Add("onchange", "XmlPost_CurrentJob(this);");
                    // The inline script copies the chosen value into hid_CurrentJob, and that
                    // hidden value is what the submit handler stores.
                    ddl_CurrentJob.Attributes.Add("onchange",
                        "javascript:document.Form1.hid_CurrentJob.value=this.options[this.selectedIndex].value;");

                    // Must follow P_Trade and P_Job only for page layout, not data. It fills
                    // ddl_WishJob and primes lib_WishJobBox with the first wished job type.
                    P_SelJob();
                    ddl_WishJob.Attributes.Add("onchange", "XmlPost_WishJobBox(this);");

                    //读取省市
                    P_Place();

                    //工作地点 事件
                    ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
                }

                //目标职类
                if (p_wishjobid != "")
                    P_Child(p_wishjobid);

                //目标城市
                if (p_wishworkplaceareaid != "")
                    P_PlaceChild(p_wishworkplaceareaid);

                //当前职类
                if (p_currentjobid != "")
                    CurrentJob(p_currentjobid);
                else
                    ddl_CurrentJob.Items.Add(new ListItem("请选择", "1000"));


                // P_Title comes last so the lists it selects from already exist, and it is reached
                // only when no list request above ended the response. When currentjobid was
                // absent, a placeholder item was just added to ddl_CurrentJob, and P_Title clears
                // it if the resume has a current job type.
                if (!Page.IsPostBack)
                {
                    //读取简历
                    P_Title();
                }
            }
        }
        #region 页面载入
        /// <summary>
        /// Checks only the login. The Resid from the request is kept just to build the login page's
        /// return URL, and Redirect ends the request when Perid or perUsername is missing from the
        /// session.
        /// </summary>
        private void P_Load()
        {
            string pub_Resid = "0";
            //验证用户是否登录，并获取参数
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = mypage.ReplaceString(Request.Params["Resid"].ToString());

            //验证用户是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
        }
        #endregion

        /// <summary>
        /// Attaches Page_Load to the Load event through InitializeComponent, then lets the base
        /// class raise Init.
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
        ///	设计器支持所需的方法 - 不要使用代码编辑器修改
        ///	此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #region 数据库连接
        /// <summary>
        /// Reads the site parameter row for pub_Subid rather than opening a connection. A closed
        /// site gets only its closing text, and an open one sets pub_WebName.
        /// </summary>
        private void P_ConnString()
        {
            DranoVio.Components.Systems s = new DranoVio.Components.Systems();
            //读取数据库参数
            SqlDataReader objRead = s.System_Parameter_Title(pub_Subid);
            // The reader is indexed without a call to Read, so System_Parameter_Title must return
            // it already on its row. A null reader skips the check and leaves pub_WebName null.
            if (objRead != null)
            {
                //网站通过状态
                if (objRead["WebState"].ToString() == "False")
                {
                    // The reader is closed before Response.End because End stops the page, and the
                    // Close after the if/else would never run.
                    Response.Write(objRead["CloseInfo"].ToString());
                    objRead.Close();
                    Response.End();
                }
                else
                {
                    pub_WebName = objRead["WebName"].ToString();
                }
                objRead.Close();
            }
        }
        #endregion

        #region 参数定义
        #region 读取简历
        /// <summary>
        /// Loads one resume's stored values into the controls, after first confirming that the
        /// Resid belongs to the logged-in Perid.
        /// </summary>
        private void P_Title()
        {
            string pub_Resid = "0";
            string strTmp, perid, strUserName;
            // Resid goes through ReplaceString and then ToSqlId, so anything non-numeric is
            // queried as "0".
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = ToSqlId(mypage.ReplaceString(Request.Params["Resid"].ToString()));

            //验证用户是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());
            //如果已经登录
            else
            {
                perid = Session["Perid"].ToString();
                strUserName = Session["perUsername"].ToString();

                //　存在否
                strTmp = "Select Resid From [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + pub_Resid.ToString();
                // False means no row matches this person and this resume, and the redirect to the
                // error page ends the request.
                if (data.ReaderFlag(strTmp) == false)
                {
                    Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                    Response.End();
                }
                //读取简历内容
                string pub_CurrentTrade, pub_CurrentJobType, pub_CurrentJob, pub_CurrentJobLevel;
                string pub_WorkYears, pub_Abroad;
                string pub_CurrentPayType, pub_CurrentPayCurrency;
                string pub_WishJobProperty, pub_WishTrade, pub_WishJob, pub_WishWorkPlace;
                string pub_WishPayType, pub_WishPayCurrency;
                string pub_OnJobType, pub_OnJobDate;
                string str, v_WishJob, v_WishWorkPlace;
                string[] strWishTradeArray;
                string[] strWishJobArray, strWishJobArray1;
                string[] strWishWorkPlaceArray, strWishWorkPlaceArray1;

                int i, y;

                // If Read finds no row, every control keeps the defaults set up on first load.
                SqlDataReader objRead = rd.Person_Resume_ReadEnWish(perid, strUserName, pub_Resid);
                if (objRead.Read())
                {
                    #region 求职状态
                    //服务行业
                    pub_CurrentTrade = objRead["enCurrentTrade"].ToString();
                    // DBNull.Value.ToString() is an empty string, so each of these checks skips
                    // both NULL and empty columns. A stored value that is not among a list's items
                    // makes the SelectedValue setter throw.
                    if (pub_CurrentTrade != System.DBNull.Value.ToString())
                        ddl_CurrentTrade.SelectedValue = pub_CurrentTrade;
                    //职类
                    pub_CurrentJobType = objRead["enCurrentJobType"].ToString();
                    pub_CurrentJob = objRead["enCurrentJob"].ToString();
                    // A stored job type replaces the placeholder in ddl_CurrentJob. The list then
                    // holds that type and its child types, and children get a "- " prefix.
                    if (pub_CurrentJobType != System.DBNull.Value.ToString())
                    {
                        ddl_CurrentJobType.SelectedValue = pub_CurrentJobType;

                        //读取职位
                        ddl_CurrentJob.Items.Clear();
                        // Rows are ordered by Jid, so the parent shows first only when its Jid is
                        // lower than its children's. The prefix depends on matching the Jid, not
                        // on row position.
                        str = "Select JID,enJobName From [bst_System_JobType] Where Jid=" + pub_CurrentJobType + " or Parentid=" + pub_CurrentJobType + " Order by Jid Asc,Orderid Asc";
                        SqlDataReader objRead1 = data.ReaderRows(str);
                        while (objRead1.Read())
                        {
                            //插入下拉菜单
                            if (pub_CurrentJobType == objRead1["Jid"].ToString())
                                ddl_CurrentJob.Items.Add(new ListItem(objRead1["enJobName"].ToString(), objRead1["Jid"].ToString()));
                            else
                                ddl_CurrentJob.Items.Add(new ListItem("- " + objRead1["enJobName"].ToString(), objRead1["Jid"].ToString()));
                        }
                        objRead1.Close();

                        //定位此前选择的选项
                        if (pub_CurrentJob != System.DBNull.Value.ToString())
                        {
                            // Scanning first avoids the setter throwing when the stored job is no
                            // longer under this type. With no match nothing is selected and
                            // hid_CurrentJob keeps its previous value.
                            for (i = 0; i < ddl_CurrentJob.Items.Count; i++)
                            {
                                if (ddl_CurrentJob.Items[i].Value.ToString() == pub_CurrentJob)
                                {
                                    ddl_CurrentJob.SelectedValue = pub_CurrentJob;
                                    //记录此时选择的值
                                    hid_CurrentJob.Value = pub_CurrentJob;
                                }
                            }
                        }
                    }
                    //目前级别
                    pub_CurrentJobLevel = objRead["enCurrentJobLevel"].ToString();
                    if (pub_CurrentJobLevel != System.DBNull.Value.ToString())
                        ddl_CurrentJobLevel.SelectedValue = pub_CurrentJobLevel;
                    //工作年限
                    pub_WorkYears = objRead["enWorkYears"].ToString();
                    if (pub_WorkYears != System.DBNull.Value.ToString())
                        ddl_WorkYears.SelectedValue = pub_WorkYears;
                    //出国意向
                    pub_Abroad = objRead["enAbroad"].ToString();
                    if (pub_Abroad != System.DBNull.Value.ToString())
                        rbn_Abroad.SelectedValue = pub_Abroad;
                    //目前薪酬
                    pub_CurrentPayType = objRead["enCurrentPayType"].ToString();
                    if (pub_CurrentPayType != System.DBNull.Value.ToString())
                        ddl_CurrentPayType.SelectedValue = pub_CurrentPayType;
                    pub_CurrentPayCurrency = objRead["enCurrentPayCurrency"].ToString();
                    if (pub_CurrentPayCurrency != System.DBNull.Value.ToString())
                        ddl_CurrentPayCurrency.SelectedValue = pub_CurrentPayCurrency;
                    // The pay text is copied exactly as stored, empty included, and is not checked
                    // against the validator here.
                    txt_CurrentPay.Text = objRead["enCurrentPay"].ToString();
                    #endregion

                    #region 求职意向
                    //我想做的工作性质
                    pub_WishJobProperty = objRead["enWishJobProperty"].ToString();
                    if (pub_WishJobProperty != System.DBNull.Value.ToString())
                        rbn_WishJobProperty.SelectedValue = pub_WishJobProperty;
                    //意向行业
                    pub_WishTrade = objRead["enWishTrade"].ToString();
                    // hid_WishTrade receives the full stored string, even ids that produced no
                    // list item, so that string is what gets submitted unless it is changed in the
                    // browser.
                    if (pub_WishTrade != System.DBNull.Value.ToString())
                    {
                        //分行业
                        strWishTradeArray = pub_WishTrade.Split('|');
                        // The last split segment is never read, so a stored "3|7|" gives entries 3
                        // and 7. An id appears only if System_Trade_Read returns a non-empty name,
                        // and every item shown is preselected.
                        for (y = 0; y < strWishTradeArray.Length - 1; y++)
                        {
                            v_WishJob = "";
                            v_WishJob = s.System_Trade_Read(strWishTradeArray[y].ToString(), "2");
                            if (v_WishJob != "")
                            {
                                lib_WishTrade.Items.Add(new ListItem(v_WishJob, strWishTradeArray[y].ToString()));

                                //选定
                                lib_WishTrade.Items[lib_WishTrade.Items.Count - 1].Selected = true;
                            }
                        }
                        //记录变量
                        hid_WishTrade.Value = pub_WishTrade;
                    }

                    //目标职业
                    pub_WishJob = objRead["enWishJob"].ToString();
                    if (pub_WishJob != System.DBNull.Value.ToString())
                    {
                        //分职位
                        strWishJobArray = pub_WishJob.Split('|');
                        for (y = 0; y < (strWishJobArray.Length - 1); y++)
                        {
                            //分类别和级别
                            strWishJobArray1 = strWishJobArray[y].ToString().Split('-');
                            v_WishJob = "";
                            v_WishJob = s.System_JobType_Read(strWishJobArray1[0].ToString(), strWishJobArray1[1].ToString(), "2");
                            if (v_WishJob != "")
                            {
                                // The item value keeps the whole "12-3" entry rather than just the
                                // type id, so each selection stays a type-level pair.
                                lib_WishJob.Items.Add(new ListItem(v_WishJob, strWishJobArray[y].ToString()));
                                lib_WishJob.Items[lib_WishJob.Items.Count - 1].Selected = true;
                            }
                        }

                        //记录变量
                        hid_WishJob.Value = pub_WishJob;
                    }

                    //意向地点
                    pub_WishWorkPlace = objRead["enWishWorkPlace"].ToString();
                    if (pub_WishWorkPlace != System.DBNull.Value.ToString())
                    {
                        //分地点
                        strWishWorkPlaceArray = pub_WishWorkPlace.Split('|');
                        for (y = 0; y < (strWishWorkPlaceArray.Length - 1); y++)
                        {
                            //分省份省会
                            strWishWorkPlaceArray1 = strWishWorkPlaceArray[y].ToString().Split('-');
                            v_WishWorkPlace = "";
                            v_WishWorkPlace = s.System_Place_Read(strWishWorkPlaceArray1[0].ToString(), strWishWorkPlaceArray1[1].ToString(), "2");
                            if (v_WishWorkPlace != "")
                            {
                                lib_WishWorkPlace.Items.Add(new ListItem(v_WishWorkPlace, strWishWorkPlaceArray[y].ToString()));

                                //选定
                                lib_WishWorkPlace.Items[lib_WishWorkPlace.Items.Count - 1].Selected = true;
                            }
                        }

                        //记录变量
                        hid_WishWorkPlace.Value = pub_WishWorkPlace;
                    }

                    //平均月薪
                    pub_WishPayType = objRead["enWishPayType"].ToString();
                    if (pub_WishPayType != System.DBNull.Value.ToString())
                        ddl_WishPayType.SelectedValue = pub_WishPayType;
                    pub_WishPayCurrency = objRead["enWishPayCurrency"].ToString();
                    if (pub_WishPayCurrency != System.DBNull.Value.ToString())
                        ddl_WishPayCurrency.SelectedValue = pub_WishPayCurrency;
                    txt_WishPay.Text = objRead["enWishPay"].ToString();
                    //请顾问来制定
                    chk_WishConsult.Checked = false;
                    // Only the exact text "1" checks the box. Any other stored value, NULL
                    // included, leaves it cleared.
                    if (objRead["enWishConsult"].ToString() == "1")
                        chk_WishConsult.Checked = true;
                    #endregion

                    #region 其他
                    //到岗类型
                    pub_OnJobType = objRead["enOnJobType"].ToString();
                    if (pub_OnJobType != System.DBNull.Value.ToString())
                        ddl_OnJobType.SelectedValue = pub_OnJobType;
                    //到岗日期
                    pub_OnJobDate = objRead["enOnJobDate"].ToString();
                    if (pub_OnJobDate != System.DBNull.Value.ToString())
                    {
                        str = pub_OnJobDate;
                        // The date parts must match the unpadded list values from P_Date. A stored
                        // month of "03" is not an item and makes the setter throw, and so does a
                        // year outside the range P_Date built.
                        strWishTradeArray = str.Split('-');
                        ddl_OnJobYear.SelectedValue = strWishTradeArray[0].ToString();
                        ddl_OnJobMonth.SelectedValue = strWishTradeArray[1].ToString();
                        ddl_OnJobDay.SelectedValue = strWishTradeArray[2].ToString();
                    }
                    //其他要求
                    txt_Require.Text = objRead["enRequire"].ToString();
                    #endregion

                }
                objRead.Close();
            }
        }
        #endregion

        #region 日期
        /// <summary>
        /// Fills the year list newest first, from next year down to a fixed start year. It fills
        /// months 1 to 12 and days 1 to 31 for every month, then preselects the date one month from
        /// now.
        /// </summary>
        private void P_Date()
        {
            //年
            int startYear = 2007;
            int endYear = Convert.ToInt32(DateTime.Now.Year.ToString()) + 1;
            //月末
            int year = Convert.ToInt32(DateTime.Now.AddMonths(1).Year.ToString());
            int month = Convert.ToInt32(DateTime.Now.AddMonths(1).Month.ToString());
            int day = Convert.ToInt32(DateTime.Now.AddMonths(1).Day.ToString());

            //年
            for (int i = endYear; i >= startYear; i--)
                ddl_OnJobYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            //月
            for (int i = 1; i <= 12; i++)
                ddl_OnJobMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            //日
            for (int i = 1; i <= 31; i++)
                ddl_OnJobDay.Items.Add(new ListItem(i.ToString(), i.ToString()));

            // The shifted year is never above endYear, so it is among the year items as long as
            // the current year is not below the start year.
            ddl_OnJobYear.SelectedValue = year.ToString();
            ddl_OnJobMonth.SelectedValue = month.ToString();
            ddl_OnJobDay.SelectedValue = day.ToString();
        }
        #endregion

        #region 查询服务行业
        /// <summary>
        /// One query fills both the current-trade dropdown and the source box for wished trades, so
        /// both list every trade in Orderid order with TID as the value.
        /// </summary>
        private void P_Trade()
        {
            string strTmp;
            strTmp = "Select TID,enName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader objRead = data.ReaderRows(strTmp);
            while (objRead.Read())
            {
                ddl_CurrentTrade.Items.Add(new ListItem(objRead["enName"].ToString(), objRead["TID"].ToString()));
                //意向行业
                lib_WishTradeBox.Items.Add(new ListItem(objRead["enName"].ToString(), objRead["TID"].ToString()));
            }
            objRead.Close();
        }
        #endregion

        #region 选择职类
        /// <summary>
        /// Binds only the top-level job types (Parentid 0) to ddl_CurrentJobType. The child jobs of
        /// a type are fetched later, by P_Title or by a currentjobid request.
        /// </summary>
        private void P_Job()
        {
            string strTmp = "Select Jid,enJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            DataView myTmp = new DataView();
            myTmp = data.ReaderDataView(strTmp);

            ddl_CurrentJobType.DataSource = myTmp;
            ddl_CurrentJobType.DataValueField = "Jid";
            ddl_CurrentJobType.DataTextField = "enJobName";
            ddl_CurrentJobType.DataBind();
            myTmp.Dispose();
        }
        #endregion


        #region 自动添加期望职能
        /// <summary>
        /// Binds the top-level job types that pass the Jid filter to ddl_WishJob. It then fills
        /// lib_WishJobBox with the first bound type and its children, so the box matches the
        /// dropdown's starting selection.
        /// </summary>
        private void P_SelJob()
        {
            string strTmp;

            //读取最前面子集
            strTmp = "Select Jid,enJobName From [bst_System_JobType] Where Parentid=0 And Jid>1000 Order By Orderid Asc";
            DataView myTmp = new DataView();

            myTmp = data.ReaderDataView(strTmp);

            ddl_WishJob.DataSource = myTmp;
            ddl_WishJob.DataValueField = "Jid";
            ddl_WishJob.DataTextField = "enJobName";
            ddl_WishJob.DataBind();
            myTmp.Dispose();

            // After DataBind with no earlier selection, SelectedValue is the first item's value.
            string myID = ddl_WishJob.SelectedValue.ToString();

            // Parentid Asc puts the top-level row itself (Parentid 0) ahead of its children. The
            // parent row is told apart by its Jid and gets no "- " prefix.
            strTmp = "Select Jid,enJobName From [bst_System_JobType] Where Jid=" + myID + "  or Parentid=" + myID + " Order By Parentid Asc,Orderid Asc";

            //否则没有下级 读取自身
            SqlDataReader dr;
            dr = data.ReaderRows(strTmp);
            while (dr.Read())
            {
                //插入下拉菜单
                if (myID == dr["Jid"].ToString())
                    lib_WishJobBox.Items.Add(new ListItem(dr["enJobName"].ToString(), dr["Jid"].ToString()));
                else
                    lib_WishJobBox.Items.Add(new ListItem("- " + dr["enJobName"].ToString(), dr["Jid"].ToString()));

            }
            dr.Close();
        }
        #endregion


        #region 自动转换目标职位类别（用ajax传递）
        /// <summary>
        /// Answers a wishjobid request. It writes the type and its children as id|name pairs joined
        /// by commas and then ends the response, so no page markup is sent.
        /// </summary>
        private void P_Child(string inValue)
        {
            string jsValue = "";
            string strSQL;

            // A non-numeric id becomes "0", and Parentid=0 then matches every top-level type, so
            // the response lists those types instead of nothing.
            inValue = ToSqlId(inValue);
            strSQL = "Select Jid,enJobName From [bst_System_JobType] Where Jid=" + inValue + "  or Parentid=" + inValue + " Order By Parentid Asc,Orderid Asc";

            DataSet myDataSet = new DataSet();
            myDataSet = data.ReaderDataSet(strSQL);
            if (myDataSet.Tables[0].Rows.Count != 0)
            {
                // Rows are (Jid, enJobName). The first row has no prefix and later rows get "- ",
                // so rows (12, Sales) and (40, Retail) give ",12|Sales,40|- Retail", and
                // Substring(1) strips the leading comma.
                jsValue = jsValue + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                int i;
                for (i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    jsValue = jsValue + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                }
                jsValue = jsValue.Substring(1);
            }
            else
                jsValue = "";

            // An id with no matching rows writes an empty body.
            Response.Write(jsValue);
            // Response.End stops the request here, which is why Page_Load never reaches P_Title on
            // such requests.
            Response.End();
        }
        #endregion


        #region 目标地点
        /// <summary>
        /// Binds the top-level places that pass the Pid filter to ddl_WishWorkPlaceArea. It then
        /// fills lib_WishWorkPlaceCity with the first bound place and its child places, with
        /// children prefixed "- ".
        /// </summary>
        private void P_Place()
        {
            string strTmp;
            strTmp = "Select Pid,enPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            DataView myTmp = new DataView();

            myTmp = data.ReaderDataView(strTmp);

            ddl_WishWorkPlaceArea.DataSource = myTmp;
            ddl_WishWorkPlaceArea.DataValueField = "Pid";
            ddl_WishWorkPlaceArea.DataTextField = "enPlaceName";
            ddl_WishWorkPlaceArea.DataBind();
            myTmp.Dispose();

            //读取省或会
            string mypid = ddl_WishWorkPlaceArea.SelectedValue.ToString();
            strTmp = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + mypid + "  or Parentid=" + mypid + " Order By Parentid Asc,Orderid Asc";

            //否则没有下级
            SqlDataReader dr;
            dr = data.ReaderRows(strTmp);
            while (dr.Read())
            {
                //插入下拉菜单
                if (mypid == dr["Pid"].ToString())
                    lib_WishWorkPlaceCity.Items.Add(new ListItem(dr["enPlaceName"].ToString(), dr["Pid"].ToString()));
                else
                    lib_WishWorkPlaceCity.Items.Add(new ListItem("- " + dr["enPlaceName"].ToString(), dr["Pid"].ToString()));

            }
            dr.Close();
        }
        #endregion

        #region 自动转换目标省份
        /// <summary>
        /// Same output format and same "0" fallback as P_Child, built from bst_System_Place rows
        /// (Pid, enPlaceName) for the provinceid request value.
        /// </summary>
        private void P_PlaceChild(string inValue)
        {
            string jsValue = "";
            string strSQL;

            inValue = ToSqlId(inValue);
            strSQL = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + inValue + "  or Parentid=" + inValue + " Order By Parentid Asc,Orderid Asc";

            DataSet myDataSet = new DataSet();
            myDataSet = data.ReaderDataSet(strSQL);
            if (myDataSet.Tables[0].Rows.Count != 0)
            {
                jsValue = jsValue + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                int i;
                for (i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    jsValue = jsValue + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                }
                jsValue = jsValue.Substring(1);
            }
            else
                jsValue = "";

            Response.Write(jsValue);
            Response.End();
        }
        #endregion

        #region 自动转换职位类别（用ajax传递）
        /// <summary>
        /// Same as P_Child but driven by currentjobid. It also ends the response, so the
        /// placeholder branch in Page_Load runs only when no id was sent.
        /// </summary>
        private void CurrentJob(string inValue)
        {
            string jsValue = "";
            string strSQL;

            inValue = ToSqlId(inValue);
            strSQL = "Select Jid,enJobName From [bst_System_JobType] Where Jid=" + inValue + "  or Parentid=" + inValue + " Order By Parentid Asc,Orderid Asc";

            DataSet myDataSet = new DataSet();
            myDataSet = data.ReaderDataSet(strSQL);
            if (myDataSet.Tables[0].Rows.Count != 0)
            {
                jsValue = jsValue + "," + myDataSet.Tables[0].Rows[0][0].ToString() + "|" + myDataSet.Tables[0].Rows[0][1].ToString();
                int i;
                for (i = 1; i < myDataSet.Tables[0].Rows.Count; i++)
                {
                    jsValue = jsValue + "," + myDataSet.Tables[0].Rows[i][0].ToString() + "|- " + myDataSet.Tables[0].Rows[i][1].ToString();
                }
                jsValue = jsValue.Substring(1);
            }
            else
                jsValue = "";

            Response.Write(jsValue);
            Response.End();
        }
        #endregion
        #endregion


        #region 保存分类
        /// <summary>
        /// Saves every field of the section through Person_Resume_EnUpdate. When that returns "1",
        /// it updates the status columns, the account's update time, and asks for an HTML rebuild.
        /// </summary>
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string pub_Subid = this.pub_Subid;
            string pub_Resid = "0";
            string strTmp, perid;
            string pub_CurrentTrade, pub_CurrentJobType, pub_CurrentJob, pub_CurrentJobLevel;
            string pub_WorkYears, pub_Abroad;
            string pub_CurrentPayType, pub_CurrentPayCurrency, pub_CurrentPay;
            string pub_WishJobProperty, pub_WishTrade, pub_WishJob, pub_WishWorkPlace;
            string pub_WishPayType, pub_WishPayCurrency, pub_WishPay, pub_WishConsult;
            string pub_OnJobType, pub_OnJobDate, pub_Require;
            string pub_State;
            string myReturn;

            // A local ResumeDB hides the rd field for the rest of this handler.
            DranoVio.Components.ResumeDB rd = new DranoVio.Components.ResumeDB();

            //验证用户是否登录，并获取参数
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
                pub_Resid = ToSqlId(mypage.ReplaceString(Request.Params["Resid"].ToString()));

            //验证用户是否登录
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString());

            //如果已经登录
            perid = Session["Perid"].ToString();

            pub_CurrentTrade = mypage.ReplaceString(ddl_CurrentTrade.SelectedValue.ToString());
            pub_CurrentJobType = mypage.ReplaceString(ddl_CurrentJobType.SelectedValue.ToString());
            // The current job comes from hid_CurrentJob, which the onchange script set in
            // Page_Load keeps in step with ddl_CurrentJob.
            pub_CurrentJob = mypage.ReplaceString(hid_CurrentJob.Value.ToString());
            pub_CurrentJobLevel = mypage.ReplaceString(ddl_CurrentJobLevel.SelectedValue.ToString());
            pub_WorkYears = mypage.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
            pub_Abroad = mypage.ReplaceString(rbn_Abroad.SelectedValue.ToString());
            pub_CurrentPayType = mypage.ReplaceString(ddl_CurrentPayType.SelectedValue.ToString());
            pub_CurrentPayCurrency = mypage.ReplaceString(ddl_CurrentPayCurrency.SelectedValue.ToString());
            pub_CurrentPay = mypage.ReplaceString(txt_CurrentPay.Text.ToString());
            pub_WishJobProperty = mypage.ReplaceString(rbn_WishJobProperty.SelectedValue.ToString());
            pub_WishPayType = mypage.ReplaceString(ddl_WishPayType.SelectedValue.ToString());
            pub_WishPayCurrency = mypage.ReplaceString(ddl_WishPayCurrency.SelectedValue.ToString());
            pub_WishPay = mypage.ReplaceString(txt_WishPay.Text.ToString());

            pub_OnJobType = mypage.ReplaceString(ddl_OnJobType.SelectedValue.ToString());
            //日期
            pub_OnJobDate = mypage.ReplaceString(ddl_OnJobYear.SelectedValue.ToString() + "-" + ddl_OnJobMonth.SelectedValue.ToString() + "-" + ddl_OnJobDay.SelectedValue.ToString());

            // The free-text requirements go through ReplaceRichString, while every other field
            // uses ReplaceString.
            pub_Require = mypage.ReplaceRichString(txt_Require.Text.ToString());

            // The wished trades, jobs and places are saved as the raw '|'-joined strings in the
            // hidden inputs. The list boxes themselves are not read.
            pub_WishTrade = mypage.ReplaceString(hid_WishTrade.Value.ToString());
            pub_WishJob = mypage.ReplaceString(hid_WishJob.Value.ToString());
            pub_WishWorkPlace = mypage.ReplaceString(hid_WishWorkPlace.Value.ToString());
            pub_WishConsult = "0";
            if (chk_WishConsult.Checked)
                pub_WishConsult = "1";
            //0草稿，1发布
            pub_State = "1";


            // pub_State is always "1" here, so every successful save of this section stores the
            // published state.
            myReturn = rd.Person_Resume_EnUpdate(perid, pub_Resid, pub_CurrentTrade, pub_CurrentJobType, pub_CurrentJob, pub_CurrentJobLevel, pub_WorkYears, pub_Abroad, pub_CurrentPayType, pub_CurrentPayCurrency, pub_CurrentPay, pub_WishJobProperty, pub_WishTrade, pub_WishJob, pub_WishWorkPlace, pub_WishPayType, pub_WishPayCurrency, pub_WishPay, pub_WishConsult, pub_OnJobType, pub_OnJobDate, pub_Require, pub_State);

            // Any return other than "1" leaves the status columns untouched and shows the error
            // label on the re-rendered form.
            if (myReturn == "1")
            {
                //求职意向状态
                strTmp = "Update [bst_Person_Resume] Set EnStateWishJob=1,EnResume=1,UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + pub_Resid.ToString();
                data.UpdateData(strTmp);

                // This runs after EnStateWishJob is set to 1, so the recomputed EnResumeLevel sum
                // already counts this section. Swapping the two updates would leave the level one
                // lower whenever the flag was 0 before.
                strTmp = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + perid.ToString() + " And Resid=" + pub_Resid.ToString();
                data.UpdateData(strTmp);
                //修改帐户最后更新简历时间
                strTmp = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
                data.UpdateData(strTmp);

                //通知生成html简历
                myReturn = rd.Build_HtmlResume(perid, pub_Resid, pub_Subid);

                // The script shows the alert and reloads this page for the same Resid. That reload
                // is a fresh first GET, so it lists the saved values again through P_Title.
                Response.Write("<script>alert('Save Succeed！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + pub_Resid.ToString() + "';</script>");
            }
            else
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
        }
        #endregion
    }
}
