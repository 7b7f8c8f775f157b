/*
 * Edits the basic personal section of one member's resume in an ASP.NET Web Forms page. On the
 * first request, Page_Load checks the session login and the site's open state, fills the drop-down
 * lists from lookup tables and year ranges, and attaches client onchange scripts for the two
 * area-to-city cascades. It then copies the member's stored values into the controls. Whenever a
 * provinceid or homeplaceid value reaches the page, the load instead answers with a plain
 * comma-separated 'id|name' list of that area and its cities and ends the response without
 * rendering the form. btn_Submit_Click reads the controls back, checks an ID number of type "1",
 * saves through PersonDB, then updates the resume's state flags, completion level and account date
 * and rebuilds the HTML resume.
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

namespace DranoVio.Resume
{
	/// <summary>
	/// 简历基本信息填写；
	/// </summary>
	public class Res_Resume_Basic : System.Web.UI.Page
	{
        /// <summary>
        /// Site name taken from the system parameter row; Basic_WebStates fills it on the first
        /// request while the site is open, and it is public so other code of the page can read it.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Helper whose ReplaceString is applied to request and control values before use, and
        /// whose IdCode_Validator checks the ID number in btn_Submit_Click.
        /// </summary>
        private Publics bll = new Publics();
        /// <summary>
        /// Runs every direct SQL string on this page: the list queries, the resume ownership check
        /// and the update statements after a save.
        /// </summary>
        private Database dal = new Database();
        private ResumeDB bll_Resume = new ResumeDB();

        //一级省份地区id，传到页面hidden
        private string provinceid
        {
            // Looks in ViewState first and then in the request through Request's indexer (query
            // string, form, cookies, server variables). An empty result means no area was sent,
            // and Page_Load then skips the city-list reply.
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
                return "";
            }
            // A value stored here is returned by the getter on later postbacks ahead of any
            // request value.
            set
            {
                ViewState["provinceid"] = value;
            }
        }

        //二级城市地区id，传到页面hidden
        private string homeplaceid
        {
            // Same lookup order as provinceid, for the home-area cascade: ViewState, then the
            // request, else an empty string.
            get
            {
                if (ViewState["homeplaceid"] != null && ViewState["homeplaceid"].ToString() != "")
                {
                    return ViewState["homeplaceid"].ToString();
                }
                else if (Request["homeplaceid"] != null && Request["homeplaceid"].ToString() != "")
                {
                    return Request["homeplaceid"];
                }
                return "";
            }
            set
            {
                ViewState["homeplaceid"] = value;
            }
        }


        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so Page_Load is attached before the Load
        /// stage is reached.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 Web 窗体设计器所必需的。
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

        #region 生成Web窗体控件
        protected System.Web.UI.WebControls.TextBox txt_Realname;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.DropDownList ddl_Marriage;
        protected System.Web.UI.WebControls.DropDownList ddl_BirthYear;
        protected System.Web.UI.WebControls.DropDownList ddl_BirthMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_BirthDay;
        protected System.Web.UI.WebControls.DropDownList ddl_Nation;
        protected System.Web.UI.WebControls.TextBox txt_Stature;
        protected System.Web.UI.WebControls.TextBox txt_Country;
        protected System.Web.UI.WebControls.DropDownList ddl_BYear;
        protected System.Web.UI.WebControls.DropDownList ddl_BMonth;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        protected System.Web.UI.WebControls.DropDownList ddl_Contact1;
        protected System.Web.UI.WebControls.DropDownList ddl_Contact2;
        protected System.Web.UI.WebControls.DropDownList ddl_Contact3;
        protected System.Web.UI.WebControls.DropDownList ddl_IdType;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_HomePlaceCity;
        protected System.Web.UI.WebControls.TextBox txt_IdCode;
        protected System.Web.UI.WebControls.DropDownList ddl_Polity;
        protected System.Web.UI.WebControls.TextBox txt_Contactway1;
        protected System.Web.UI.WebControls.TextBox txt_Contactway2;
        protected System.Web.UI.WebControls.TextBox txt_Contactway3;
        protected System.Web.UI.WebControls.TextBox txt_PostCode;
        protected System.Web.UI.WebControls.TextBox txt_Address;
        protected System.Web.UI.WebControls.TextBox txt_HomePage;
        protected System.Web.UI.WebControls.Label lbl_WebPhone;
        protected System.Web.UI.WebControls.Label lbl_Email;
        protected System.Web.UI.WebControls.Label lbl_IdCode;
        protected System.Web.UI.WebControls.Label lbl_Error;
        /// <summary>
        /// Holds the chosen work city. The city drop-down is filled by client script, so its
        /// onchange copies the selected value here, and btn_Submit_Click reads the city from this
        /// field.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WorkPlaceCity;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_HomePlaceCity;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
        protected System.Web.UI.WebControls.RadioButtonList rbn_Sex;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Sex;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceArea;
        protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceArea;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Contactway1;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Stature;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_PostCode;
        protected System.Web.UI.WebControls.RangeValidator rav_WorkPlaceCity;
        protected System.Web.UI.WebControls.RangeValidator rav_HomePlaceCity;
        protected System.Web.UI.WebControls.RegularExpressionValidator rev_Contactway1;
        #endregion

        /// <summary>
        /// Order matters here: the first-request bindings run before the city branch, and
        /// Basic_Show runs last so it can clear and rebuild the city lists that the branch has just
        /// given a default item. Because Load runs before control events, a request carrying
        /// provinceid or homeplaceid ends inside this method and never reaches btn_Submit_Click.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.Basic_Login();
                this.Basic_WebStates();

                //出生年份下拉框起止年份
                this.Basic_BirthYear_Bind();
                this.Basic_BirthMonth_Bind();
                this.Basic_BirthDay_Bind();

                //显示当前 国籍 列表
                this.Basic_Nation_Show();

                //显示 求职者现所在区域 列表;
                this.Basic_WorkPlaceArea_Show();
                //加载 求职者现所在城市 列表;
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                // Keeps hid_WorkPlaceCity in step with the visible city list, because the
                // submitted city is read from the hidden field and not from this drop-down.
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");

                //显示 求职者家庭所在区域 列表;
                this.Basic_HomePlaceArea_Show();
                //加载 求职者家庭所在城市 列表;
                ddl_HomePlaceArea.Attributes.Add("onchange", "XmlPost_HomePlaceCity(this);");
                ddl_HomePlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");

                //毕业年月年份下拉框起止年份
                this.Basic_BYear_Bind();
                this.Basic_BMonth_Bind();

                //显示 当前学历 列表
                this.Basic_Degree_Show();

                //显示 联系方式一 列表;
                this.Basic_Contact1_Show();

                //显示 联系方式二 列表;
                this.Basic_Contact2_Show();

                //显示 联系方式三 列表;
                this.Basic_Contact3_Show();
            }

            // Runs on every load, postbacks included. Basic_WorkPlaceArea_City writes its list and
            // calls Response.End, so when provinceid is present nothing after this line runs: not
            // the homeplaceid check and not Basic_Show.
            if (provinceid != "")
            {
                //每次加载获取所选省份
                Basic_WorkPlaceArea_City(provinceid);
            }
            else
            {
                // With no area sent, the work-city list gets a '请选择' item with value "1000";
                // Basic_Show clears it again when a stored work area exists.
                ddl_WorkPlaceCity.Items.Add(new ListItem("请选择", "1000"));
            }
            // Same as the work-place branch, for the home-area cascade; it is reached only when no
            // provinceid was sent.
            if (homeplaceid != "")
            {
                //每次加载获取所选省份
                Basic_HomePlaceArea_City(homeplaceid);
            }
            else
            {
                ddl_HomePlaceCity.Items.Add(new ListItem("请选择", "1000"));
            }

            // Fills the form from the database only on the first request; on postbacks the
            // controls keep the user's entries from view state and the posted form.
            if (!Page.IsPostBack)
            {
                //将会员基本信息显示出来！
                this.Basic_Show();
            }

        }



        #region 登陆验证模块
        //用户登陆验证；
        private void Basic_Login()
        {
            // Resid defaults to "0", so the login return URL always carries a Resid parameter; a
            // request without one returns to this page with '?Resid=0'.
            string strResid = "0";
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                // The Resid text passes through bll.ReplaceString before it goes into the return
                // URL; unlike Basic_Show, this method does not check that it is numeric.
                strResid = bll.ReplaceString(Request.Params["Resid"].ToString());
            }
            // Both session keys must be set. Response.Redirect with one argument also ends the
            // response, so no other first-load step runs for a visitor who is not signed in.
            if (Session["Perid"] == null || Session["perUsername"] == null )
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + strResid.ToString());
            }
        }
        #endregion

        #region 网站状态模块
        //网站状态
        private void Basic_WebStates()
        {
            // Reads the parameter row with id 0. The reader is used without a Read call here, in
            // the state System_Parameter_Title returns it. A WebState of "False" writes CloseInfo
            // and stops the response; otherwise only the site name is kept.
            int pub_Paraid = 0;
            Systems bll_Systems = new Systems();
            SqlDataReader dr = bll_Systems.System_Parameter_Title(pub_Paraid.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                else
                {
                    pub_WebName = dr["WebName"].ToString();
                }
                dr.Close();
            }
        }
        #endregion

        #region 出生年月模块
        //出生年份下拉框起止年份
        private void Basic_BirthYear_Bind()
        {
            // Lists birth years newest first, from 16 years before the current year back to 100
            // years before it, 85 entries in all, and preselects the year 24 years back; for a
            // current year Y the list runs Y-16, Y-17 and so on down to Y-100.
            int intStart = Convert.ToInt32(DateTime.Now.Year.ToString()) - 100;
            int intEnd = Convert.ToInt32(DateTime.Now.Year.ToString()) - 16;
            int intDefault = Convert.ToInt32(DateTime.Now.Year.ToString()) - 24;
            for (int i = intEnd; i >= intStart; i--)
            {
                ddl_BirthYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            ddl_BirthYear.SelectedValue = intDefault.ToString();
        }

        //出生月份下拉框起止月份
        private void Basic_BirthMonth_Bind()
        {
            for (int i = 1; i <= 12; i++)
            {
                ddl_BirthMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }

        //出生日份下拉框起止日份
        private void Basic_BirthDay_Bind()
        {
            // Always adds 31 days, whatever month is chosen; this list does not depend on
            // ddl_BirthMonth.
            for (int i = 1; i <= 31; i++)
            {
                ddl_BirthDay.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
        #endregion

        #region 国籍列表模块
        //国籍列表
        private void Basic_Nation_Show()
        {
            // Binds cnName as the text and Mid as the value, in Orderid order; Basic_Show later
            // selects the stored Nation by that Mid.
            string strSql = "Select Mid,cnName From [bst_System_Nation] Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_Nation.DataSource = myDataView;
            ddl_Nation.DataTextField = "cnName";
            ddl_Nation.DataValueField = "Mid";
            ddl_Nation.DataBind();

            myDataView.Dispose();
        }
        #endregion

        #region 毕业年月模块
        //毕业年月年份下拉框起止年份
        private void Basic_BYear_Bind()
        {
            // Graduation years run from 5 years after the current year back to 70 years before it,
            // 76 entries, with the current year preselected.
            int intStart = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
            int intEnd = Convert.ToInt32(DateTime.Now.Year.ToString()) + 5;
            int intDefault = Convert.ToInt32(DateTime.Now.Year.ToString());
            for (int i = intEnd; i >= intStart; i--)
            {
                ddl_BYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            ddl_BYear.SelectedValue = intDefault.ToString();
        }

        //毕业年月月份下拉框起止月份
        private void Basic_BMonth_Bind()
        {
            for (int i = 1; i <= 12; i++)
            {
                ddl_BMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            // Preselects month "7" for a new entry; Basic_Show replaces it when a Graduate value
            // is stored.
            ddl_BMonth.SelectedValue = "7";
        }
        #endregion

        #region 当前学历模块
        //当前学历
        private void Basic_Degree_Show()
        {
            string strSql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_Degree.DataSource = myDataView;
            ddl_Degree.DataTextField = "cnName";
            ddl_Degree.DataValueField = "Mid";
            ddl_Degree.DataBind();
            // Preselects the degree whose Mid is "60" after binding, so this value has to be among
            // the bound Mid values.
            ddl_Degree.SelectedValue="60";

            myDataView.Dispose(); 
        }
        #endregion

        #region 联系方式一模块
        //联系方式一
        private void Basic_Contact1_Show()
        {
            // The first contact list offers only rows with Mid up to 4, while lists two and three
            // offer every contact type.
            string strSql = "Select Mid,cnName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_Contact1.DataSource = myDataView;
            ddl_Contact1.DataTextField = "cnName";
            ddl_Contact1.DataValueField = "Mid";
            ddl_Contact1.DataBind();

            myDataView.Dispose();
        }
        #endregion

        #region 联系方式二模块
        //联系方式二
        private void Basic_Contact2_Show()
        {
            string strSql = "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_Contact2.DataSource = myDataView;
            ddl_Contact2.DataTextField = "cnName";
            ddl_Contact2.DataValueField = "Mid";
            ddl_Contact2.DataBind();
            // Each list has its own default: list two preselects Mid "2" and list three Mid "3",
            // while list one starts on its first row.
            ddl_Contact2.SelectedValue = "2";

            myDataView.Dispose();
        }
        #endregion

        #region 联系方式三模块
        //联系方式三
        private void Basic_Contact3_Show()
        {
            string strSql = "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_Contact3.DataSource = myDataView;
            ddl_Contact3.DataTextField = "cnName";
            ddl_Contact3.DataValueField = "Mid";
            ddl_Contact3.DataBind();
            ddl_Contact3.SelectedValue = "3";

            myDataView.Dispose();
        }
        #endregion

        #region 求职者现所在地区-区域模块
        //求职者现所在地区-区域
        private void Basic_WorkPlaceArea_Show()
        {
            // Top-level places are the rows with Parentid 0, bound by Pid; the same query fills
            // ddl_HomePlaceArea.
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_WorkPlaceArea.DataSource = myDataView;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();

            myDataView.Dispose();
        }

        //求职者现所在地区-城市
        private void Basic_WorkPlaceArea_City(string Parentid)
        {
            // Answers a city-list request instead of rendering the page; a non-numeric id ends the
            // response before any list is written. The query takes the area row and its direct
            // children, sorted by Parentid, so a top-level area (Parentid 0) comes first. Each row
            // becomes 'Pid|name', with children prefixed '- ', joined by commas; Substring(1) cuts
            // the leading comma. For example, area 5 'A' with child 51 'B' gives '5|A,51|- B'. No
            // rows writes an empty body.
            string info = "";
            int intParentid;
            if (!int.TryParse(Parentid, out intParentid))
            {
                Response.End();
            }
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intParentid.ToString() + " or Parentid=" + intParentid.ToString() + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet dataSet = new DataSet();
            dataSet = dal.ReaderDataSet(strSql);
            if (dataSet.Tables[0].Rows.Count != 0)
            {

                info = info + "," + dataSet.Tables[0].Rows[0][0].ToString() + "|" + dataSet.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    info = info + "," + dataSet.Tables[0].Rows[i][0].ToString() + "|- " + dataSet.Tables[0].Rows[i][1].ToString();
                }
                info = info.Substring(1);
            }
            Response.Write(info);
            Response.End();
        }
        #endregion

        #region 求职者现所在地区-家庭区域模块
        //求职者现所在地区-家庭区域
        private void Basic_HomePlaceArea_Show()
        {
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            System.Data.DataView myDataView = new DataView();
            myDataView = dal.ReaderDataView(strSql);

            ddl_HomePlaceArea.DataSource = myDataView;
            ddl_HomePlaceArea.DataValueField = "Pid";
            ddl_HomePlaceArea.DataTextField = "cnPlaceName";
            ddl_HomePlaceArea.DataBind();

            myDataView.Dispose(); 
        }
        //求职者现所在地区-城市
        private void Basic_HomePlaceArea_City(string Parentid)
        {
            // Same reply as Basic_WorkPlaceArea_City, for the home-area list: 'Pid|name' pairs
            // joined by commas, the area first, children marked '- ', then Response.End so the
            // page itself is never rendered.
            string info = "";
            int intParentid;
            if (!int.TryParse(Parentid, out intParentid))
            {
                Response.End();
            }
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intParentid.ToString() + " or Parentid=" + intParentid.ToString() + " Order By Parentid Asc,Orderid Asc";
            System.Data.DataSet dataSet = new DataSet();
            dataSet = dal.ReaderDataSet(strSql);
            if (dataSet.Tables[0].Rows.Count != 0)
            {

                info = info + "," + dataSet.Tables[0].Rows[0][0].ToString() + "|" + dataSet.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    info = info + "," + dataSet.Tables[0].Rows[i][0].ToString() + "|- " + dataSet.Tables[0].Rows[i][1].ToString();
                }
                info = info.Substring(1);
            }
            Response.Write(info);
            Response.End();
        }
        #endregion

        #region 会员基本信息显示
        //会员基本信息显示;
        private void Basic_Show()
        {
            // Loads the signed-in member's stored basic data into the form. Resid falls back to 0
            // when it is missing or not numeric. Each optional column is applied only when its
            // text differs from DBNull.Value.ToString(), an empty string, so both NULL and empty
            // columns leave the control's default from Page_Load in place.
            string strSql;
            string strPerid;
            string strSelect;

            int Resid = 0;

            SqlDataReader dr;
            PersonDB Da_Person = new PersonDB();

            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                int.TryParse(bll.ReplaceString(Request.Params["Resid"].ToString()), out Resid);
            }

            if (Session["Perid"] == null || Session["perUsername"] == null )
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            }
            strPerid = Session["Perid"].ToString();

            //检测当前简历是否存在；
            strSql = "Select Resid From [bst_Person_Resume] Where Perid=" + strPerid.ToString() + " And Resid=" + Resid.ToString();
            // When ReaderFlag reports no row for this Perid and Resid pair, the visitor is
            // redirected to the error page with Param 1001, and the person read below never runs.
            if (!dal.ReaderFlag(strSql))
            {
                Response.Redirect("../Public/Error.aspx?Param=1001&Prevurl=../Resume/Index.aspx");
                Response.End();
            }

            //取出会员基本信息并显示
            dr = Da_Person.Person_Basic_Read(strPerid);
            // Only the first row is used; with no row, every control keeps the defaults bound in
            // Page_Load.
            if (dr.Read())
            {
                //真实姓名；
                txt_Realname.Text = dr["Realname"].ToString();
                //性别；
                strSelect = dr["Sex"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    rbn_Sex.SelectedValue = strSelect;
                }
                //婚姻状况；
                strSelect = dr["Marriage"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    ddl_Marriage.SelectedValue = strSelect;
                }
                //出生日期；
                strSelect = dr["BirthDate"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    // The stored date text is parsed once per part. Month and day come out without
                    // leading zeros, which matches the list values "1" to "12" and "1" to "31".
                    ddl_BirthYear.SelectedValue = Convert.ToDateTime(strSelect).Year.ToString();
                    ddl_BirthMonth.SelectedValue = Convert.ToDateTime(strSelect).Month.ToString();
                    ddl_BirthDay.SelectedValue = Convert.ToDateTime(strSelect).Day.ToString();

                }
                //身高；
                txt_Stature.Text = dr["Stature"].ToString();
                //国籍
                txt_Country.Text = dr["Country"].ToString();
                //民族
                strSelect = dr["Nation"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    ddl_Nation.SelectedValue = strSelect;
                }
                //求职者所在地 区域；
                strSelect = dr["WorkPlaceArea"].ToString();
                // Both city values are read before the area branches, because each branch selects
                // its own city after rebuilding its list.
                string strWPCity = dr["WorkPlaceCity"].ToString();
                //求职者家庭所在地 区域；
                string strHPArea = dr["HomePlaceArea"].ToString();
                string strHPCity = dr["HomePlaceCity"].ToString();
                //绑定求职者所在地 区域
                if (strSelect != System.DBNull.Value.ToString())
                {
                    // Rebuilds the work-city list for the stored area, replacing the default item
                    // added in Page_Load. Rows come in Pid order; the area row keeps its plain
                    // name and each child gets the same '- ' prefix the client reply uses.
                    ddl_WorkPlaceArea.SelectedValue = strSelect;
                    ddl_WorkPlaceCity.Items.Clear();
                    int intWPArea;
                    if (int.TryParse(strSelect, out intWPArea))
                    {
                        strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intWPArea.ToString() + " or Parentid=" + intWPArea.ToString() + " Order By Pid Asc,Orderid Asc";
                        SqlDataReader WDR = dal.ReaderRows(strSql);
                        while (WDR.Read())
                        {
                            if (strSelect == WDR["Pid"].ToString())
                            {
                                ddl_WorkPlaceCity.Items.Add(new ListItem(WDR["cnPlaceName"].ToString(), WDR["Pid"].ToString()));
                            }
                            else
                            {
                                ddl_WorkPlaceCity.Items.Add(new ListItem("- " + WDR["cnPlaceName"].ToString(), WDR["Pid"].ToString()));
                            }
                        }
                        WDR.Close();
                    }

                    // The stored city is selected only when it is among the rebuilt items. It is
                    // also copied into hid_WorkPlaceCity, so a submit that never touches the list
                    // keeps the same city.
                    if (strWPCity != System.DBNull.Value.ToString())
                    {
                        for (int i = 0; i < ddl_WorkPlaceCity.Items.Count; i++)
                        {
                            if (ddl_WorkPlaceCity.Items[i].Value.ToString() == strWPCity)
                            {
                                ddl_WorkPlaceCity.SelectedValue = strWPCity;
                                hid_WorkPlaceCity.Value = strWPCity;
                            }
                        }
                    }
                }
                //绑定求职者家庭所在地 区域
                if (strHPArea != System.DBNull.Value.ToString())
                {
                    // Same rebuild for the home area: clear the list, add the area and its
                    // children by Pid, then select the stored city and copy it into
                    // hid_HomePlaceCity when it is present.
                    ddl_HomePlaceArea.SelectedValue = strHPArea;
                    ddl_HomePlaceCity.Items.Clear();
                    int intHPArea;
                    if (int.TryParse(strHPArea, out intHPArea))
                    {
                        strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + intHPArea.ToString() + " or Parentid=" + intHPArea.ToString() + " Order By Pid Asc,Orderid Asc";
                        SqlDataReader HDR = dal.ReaderRows(strSql);
                        while (HDR.Read())
                        {
                            if (strHPArea == HDR["Pid"].ToString())
                            {
                                ddl_HomePlaceCity.Items.Add(new ListItem(HDR["cnPlaceName"].ToString(), HDR["Pid"].ToString()));
                            }
                            else
                            {
                                ddl_HomePlaceCity.Items.Add(new ListItem("- " + HDR["cnPlaceName"].ToString(), HDR["Pid"].ToString()));
                            }
                        }
                        HDR.Close();
                    }

                    if (strHPCity != System.DBNull.Value.ToString())
                    {
                        for (int i = 0; i < ddl_HomePlaceCity.Items.Count; i++)
                        {
                            if (ddl_HomePlaceCity.Items[i].Value.ToString() == strHPCity)
                            {
                                ddl_HomePlaceCity.SelectedValue = strHPCity;
                                hid_HomePlaceCity.Value = strHPCity;
                            }
                        }
                    }
                }
                //证件类型；
                strSelect = dr["IdType"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    ddl_IdType.SelectedValue = strSelect;
                }
                //证件号码；
                txt_IdCode.Text = dr["IdCode"].ToString();
                //政治面貌；
                strSelect = dr["Polity"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    ddl_Polity.SelectedValue = strSelect;
                }

                //学历；
                strSelect = dr["Degree"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    ddl_Degree.SelectedValue = strSelect;
                }

                //毕业年月；
                strSelect = dr["Graduate"].ToString();
                if (strSelect != System.DBNull.Value.ToString())
                {
                    // Graduate is stored as year and month joined by '-', the form
                    // btn_Submit_Click writes, so part 0 selects ddl_BYear and part 1 selects
                    // ddl_BMonth.
                    string[] Parm = strSelect.Split('-');
                    ddl_BYear.SelectedValue = Parm[0].ToString();
                    ddl_BMonth.SelectedValue = Parm[1].ToString();
                }

                //电子邮件;
                lbl_Email.Text = dr["Email"].ToString();

                //联系方式一;
                string strContact1 = dr["Contact1"].ToString();
                string strContact2 = dr["Contact2"].ToString();
                string strContact3 = dr["Contact3"].ToString();
                // All three contact types are read first; each list is set only when a type is
                // stored, otherwise it keeps its Page_Load default.
                if (strContact1 != System.DBNull.Value.ToString())
                {
                    ddl_Contact1.SelectedValue = strContact1;
                }
                //联系方式二;
                if (strContact2 != System.DBNull.Value.ToString())
                {
                    ddl_Contact2.SelectedValue = strContact2;
                }
                //联系方式三;
                if (strContact3 != System.DBNull.Value.ToString())
                {
                    ddl_Contact3.SelectedValue = strContact3;
                }
                txt_Contactway1.Text = dr["Contactway1"].ToString();
                txt_Contactway2.Text = dr["Contactway2"].ToString();
                txt_Contactway3.Text = dr["Contactway3"].ToString();

                //邮政编码；
                txt_PostCode.Text = dr["PostCode"].ToString().Trim();
                //地址；
                txt_Address.Text = dr["Address"].ToString();
                //主页；
                txt_HomePage.Text = dr["HomePage"].ToString();
            }
            dr.Close();

        }
        #endregion

        //取本页各输入框的内容保存到数据库
        //将获得的值保存到数据库;
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // Saves the form. Resid is 0 unless the request carries a numeric one, and the session
            // must still hold the member. Every value passes through bll.ReplaceString before it
            // reaches Person_Basic_Update.
            int Resid = 0;
            string strPerid;
            string UpdateFlag = "0";
            string strSql;
            string Flag;

            string strRealname;
            string strSex;
            string strMarriage;
            string strBirthDate;

            string strStature;
            string strCountry;
            string strNation, strPolity;

            string strWorkPlaceArea, strWorkPlaceCity;
            string strHomePlaceArea, strHomePlaceCity;

            string strDegree;
            string strGraduate;

            string strIdType;
            string strIdCode;

            string strContact1, strContact2, strContact3;
            string strContactway1, strContactway2, strContactway3;
            string strPostCode;
            string strAddress;
            string strHomePage;

            PersonDB Da_Person = new PersonDB();
            if (Request.Params["Resid"] != null && Request.Params["Resid"].ToString() != "")
            {
                int.TryParse(bll.ReplaceString(Request.Params["Resid"].ToString()), out Resid);
            }
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString());
            }
            strPerid = Session["Perid"].ToString();

            //获取会员基本信息
            strRealname = bll.ReplaceString(txt_Realname.Text.ToString()); //真实姓名
            strSex = bll.ReplaceString(rbn_Sex.SelectedValue.ToString()); //性别
            strMarriage = bll.ReplaceString(ddl_Marriage.SelectedValue.ToString());//婚姻状况 
            // The birth date text is year-month-day from the three lists without zero padding, so
            // month 3 and day 9 give the year followed by '-3-9'.
            strBirthDate = bll.ReplaceString(ddl_BirthYear.SelectedValue.ToString() + "-" + ddl_BirthMonth.SelectedValue.ToString() + "-" + ddl_BirthDay.SelectedValue.ToString());//出生日期
            strStature = bll.ReplaceString(txt_Stature.Text.ToString()); //身高
            strNation = bll.ReplaceString(ddl_Nation.SelectedValue.ToString());//民族
            strPolity = bll.ReplaceString(ddl_Polity.SelectedValue.ToString());//政治面貌
            strWorkPlaceArea = bll.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString());//求职者现所在地 区域
            // Both city values come from the hidden fields kept by the client onchange scripts,
            // because the city drop-downs' items are built in the browser.
            strWorkPlaceCity = bll.ReplaceString(hid_WorkPlaceCity.Value.ToString());//求职者现所在地 城市
            strHomePlaceArea = bll.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());//求职者现所在地 区域
            strHomePlaceCity = bll.ReplaceString(hid_HomePlaceCity.Value.ToString());//求职者现所在地 城市
            strDegree = bll.ReplaceString(ddl_Degree.SelectedValue.ToString());//学历
            strGraduate = bll.ReplaceString(ddl_BYear.SelectedValue.ToString() + "-" + ddl_BMonth.SelectedValue.ToString());//毕业年月
            strIdType = bll.ReplaceString(ddl_IdType.SelectedValue.ToString());//证件类型
            strIdCode = bll.ReplaceString(txt_IdCode.Text.ToString());//证件号码	
            strCountry = bll.ReplaceString(txt_Country.Text.ToString());//国籍
            strContact1 = bll.ReplaceString(ddl_Contact1.SelectedValue.ToString());//联系方式一;
            strContact2 = bll.ReplaceString(ddl_Contact2.SelectedValue.ToString());//联系方式二;
            strContact3 = bll.ReplaceString(ddl_Contact3.SelectedValue.ToString());//联系方式三;
            strContactway1 = bll.ReplaceString(txt_Contactway1.Text.ToString());//联系方式一;
            strContactway2 = bll.ReplaceString(txt_Contactway2.Text.ToString());//联系方式二;
            strContactway3 = bll.ReplaceString(txt_Contactway3.Text.ToString());//联系方式三;
            strPostCode = bll.ReplaceString(txt_PostCode.Text.ToString());//邮政编码	
            strAddress = bll.ReplaceString(txt_Address.Text.ToString());//地址		
            strHomePage = bll.ReplaceString(txt_HomePage.Text.ToString());//主页

            //信息检测
            if (strIdType == "1")
            {
                //身份证号码				
                string birthday = ddl_BirthYear.SelectedValue.ToString();
                string bmonth = ddl_BirthMonth.SelectedValue.ToString();
                string bday = ddl_BirthDay.SelectedValue.ToString();
                //月份小于10月增加前导0
                if (bmonth.Length.ToString() == "1")
                {
                    bmonth = "0" + bmonth;
                }
                //日小于10增加前导0 
                if (bday.Length.ToString() == "1")
                {
                    bday = "0" + bday;
                }
                // A failed check shows the message beside the ID field and returns before anything
                // is saved.
                if (strIdCode != "" && !bll.IdCode_Validator(strIdCode, birthday + bmonth + bday, 1))
                {
                    lbl_IdCode.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 您填写的身份证号码不正确！";
                    return;
                }
            }
            //更新会员基本信息
            Flag = Da_Person.Person_Basic_Update(strPerid, strRealname, strSex, strMarriage, strBirthDate, strStature, strNation, strPolity, strWorkPlaceArea, strWorkPlaceCity, strHomePlaceArea, strHomePlaceCity, strDegree, strGraduate, strIdType, strIdCode, strCountry, strContact1, strContact2, strContact3, strContactway1, strContactway2, strContactway3, strPostCode, strAddress, strHomePage);
            // Person_Basic_Update returns "1" on success; any other value skips all resume updates
            // and shows the error label.
            if (Flag == "1")
            {
                // Marks the basic section as done, sets CnResume and stamps UpdateDate for this
                // member's resume.
                strSql = "Update [bst_Person_Resume] Set StateBasic=1,CnResume=1,UpdateDate=Getdate() Where Perid=" + strPerid.ToString() + " And Resid=" + Resid.ToString();
                dal.UpdateData(strSql);
                //更新简历完成状态标识
                strSql = "Update [bst_Person_Resume] Set ResumeLevel=StateBasic+StateEducate+StateAppraise+StateWishJob+StateWork Where Perid=" + strPerid.ToString() + " And Resid=" + Resid.ToString();
                // ResumeLevel is the sum of the five section flags, so it must run after
                // StateBasic is set to 1 above. For example, basic and education at 1 and the
                // other three at 0 give 2.
                dal.UpdateData(strSql);

                // Also stamps the member's account with the resume update time; this update is
                // scoped by Perid only.
                strSql = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + strPerid.ToString();
                dal.UpdateData(strSql);

                //生成Html
                Flag = bll_Resume.Build_HtmlResume(strPerid, Resid.ToString(), UpdateFlag);
                // The reply is a script that shows an alert and reloads this page with the same
                // Resid, so Basic_Show reads the saved values back on a fresh first request.
                Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "?Resid=" + Resid.ToString() + "';</script>");
            }
            else
            {
                // On failure the form stays as posted, so the user can correct the entries and
                // submit again.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 操作失败，请检测您填写的数据是否符合标准！";
                return;
            }
        }
    }
}
