/*
 * Serves a form for a logged-in company to publish a new job post, and also answers requests for
 * the city list of a chosen province. Page_Load first requires a Subid in session. On the first
 * GET it checks the company login, loads site settings, fills the area and job-type lists,
 * attaches client onchange scripts and prefills the contact fields from the account. Any request
 * with a non-empty provinceid is answered by new_city with a plain comma-separated list and ends
 * there. On submit, btn_Submit_Click gathers the fields, joins area and city into one WorkPlace
 * value and hands everything to PluralityDB for saving.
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

namespace DranoVio.c_Company
{
    public class Com_Plurality_Publish : System.Web.UI.Page
    {
        #region 声明部份

        /// <summary>
        /// Set in Page_Load and Read_Webinfo; nothing in this class reads them back.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        protected DropDownList ddl_JobType;
        protected DropDownList ddl_WorkPlaceArea;
        protected DropDownList ddl_WorkPlaceCity;
        protected HtmlInputHidden hid_WorkPlaceArea;
        protected Button btn_Submit;
        protected TextBox txt_JobName;
        protected RequiredFieldValidator rfv_JobName;
        protected RadioButtonList rbn_JobProperty;
        protected RangeValidator rav_WorkPlaceArea;
        protected RangeValidator rav_WorkPlaceCity;
        protected DropDownList ddl_ValidityDays;
        protected TextBox txt_Treatment;
        protected TextBox txt_JobDesc;
        protected RequiredFieldValidator rfv_JobDesc;
        protected TextBox txt_Linkman;
        protected RequiredFieldValidator rfv_Linkman;
        protected TextBox txt_Phone;
        protected RequiredFieldValidator rfv_Phone;
        protected RegularExpressionValidator rev_Phone;
        protected TextBox txt_Email;
        protected RegularExpressionValidator rev_Email;
        /// <summary>
        /// Holds the chosen city's value. The onchange script on ddl_WorkPlaceCity copies the
        /// selection here, and btn_Submit_Click reads this field rather than the city dropdown.
        /// </summary>
        protected HtmlInputHidden hid_WorkPlaceCity;
        protected RequiredFieldValidator rfv_JobType;
        protected Label lbl_Error;

        private Publics Public = new Publics();
        private Database Data = new Database();
        private PluralityDB Comp = new PluralityDB();

        /*模块参数*/
        private string provinceid
        {
            // ViewState wins over the request value. When neither holds a non-empty string the
            // result is empty, which Page_Load treats as "no city lookup".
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
            set { ViewState["provinceid"] = value; }
        }

        #endregion

        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without a Subid the user goes back to the site index. The one-argument
            // Response.Redirect ends the response, so nothing below runs.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    //检查登录
                    Check_UserLogin();
                    //站点信息
                    Read_Webinfo();
                    //绑定工作区域
                    BindArea();
                    //工作城市选择
                    ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                    // Mirrors the city choice into hid_WorkPlaceCity on the client, which is how
                    // the city reaches btn_Submit_Click.
                    ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                    //绑定职位类别
                    BindJobType();
                }
                // Runs on every request, postbacks included. A non-empty provinceid turns the
                // request into a city-list reply that new_city ends, so the form is never rendered
                // for it.
                if (provinceid != "")
                {
                    new_city(provinceid);
                }
                else
                {
                    // Otherwise the city list gets a placeholder item whose value is 1000.
                    ddl_WorkPlaceCity.Items.Add(new ListItem("请选择", "1000"));
                }

                if (!Page.IsPostBack)
                {
                    // Runs only on the first GET, after the lists are bound, to prefill the
                    // contact fields.
                    Page_Init();
                }
            }
        }
        #endregion

        #region OnInit初始化

        /// <summary>
        /// Page_Load is private and runs only because it is attached to Load here.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        #endregion

        #region 检测用户登陆

        private void Check_UserLogin()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                // Redirects to the login page with the current path passed as Prevurl.
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        #endregion

        #region 读取站点基本信息

        private void Read_Webinfo()
        {
            DranoVio.Components.Systems GetInfo = new DranoVio.Components.Systems();
            // Columns are indexed below without calling Read on this reader.
            SqlDataReader objResult = GetInfo.System_Parameter_Title(pub_Subid);
            if (objResult != null)
            {
                // A WebState of "False" means the site is closed. The stored closing text is
                // shown, and Response.End stops the request before the name and domain are read.
                if (objResult["WebState"].ToString() == "False")
                {
                    Response.Write(objResult["CloseInfo"].ToString());
                    objResult.Close();
                    Response.End();
                }
                pub_WebName = objResult["WebName"].ToString();
                pub_WebDomain = objResult["WebDomain"].ToString();
                objResult.Close();
            }
        }
        #endregion

        #region 绑定职位类型

        private void BindJobType()
        {
            // Job types are appended in Orderid order, with cnName as text and Mid as value.
            string SqlStr = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader Dr = Data.ReaderRows(SqlStr);
            while (Dr.Read())
            {
                ddl_JobType.Items.Add(new ListItem(Dr["cnName"].ToString(), Dr["Mid"].ToString()));
            }
            Dr.Close();
        }
        #endregion

        #region 绑定工作区域

        private void BindArea()
        {
            // Only top-level places (Parentid 0) go into the area list, with Pid as value.
            string SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView DataList = new DataView();
            DataList = Data.ReaderDataView(SqlStr);
            ddl_WorkPlaceArea.DataSource = DataList;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();
            DataList.Dispose();
        }
        #endregion

        #region 获取省份id到城市列表

        private void new_city(string areaid)
        {
            string city = "";
            string SqlStr = "";
            int AreaPid;
            // A provinceid that is not an integer becomes -1 before it is placed into the SQL
            // text.
            if (!int.TryParse(areaid, out AreaPid))
            {
                AreaPid = -1;
            }
            // Fetches the province's own row plus its children. For a top-level province, Parentid
            // is 0, so ordering by Parentid puts its row ahead of the children, which share
            // Parentid = AreaPid.
            SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + AreaPid + " or Parentid=" + AreaPid + " Order By Parentid Asc,Orderid Asc";
            DataSet dsCityList = new DataSet();
            dsCityList = Data.ReaderDataSet(SqlStr);
            if (dsCityList.Tables[0].Rows.Count != 0)
            {
                // Example: province 5 named P with cities 51 A and 52 B builds ",5|P,51|- A,52|-
                // B". Only the first row lacks the "- " prefix, and Substring(1) drops the leading
                // comma.
                city = city + "," + dsCityList.Tables[0].Rows[0][0].ToString() + "|" + dsCityList.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dsCityList.Tables[0].Rows.Count; i++)
                {
                    city = city + "," + dsCityList.Tables[0].Rows[i][0].ToString() + "|- " + dsCityList.Tables[0].Rows[i][1].ToString();
                }
                city = city.Substring(1);
            }
            // With no rows the reply is an empty string. Either way, Response.End stops the page
            // here.
            Response.Write(city);
            Response.End();
        }
        #endregion

        #region 读取基本信息
        /// <summary>
        /// Repeats the session check, then reads the account by company id and user name. With no
        /// matching row the contact fields stay empty.
        /// </summary>
        private void Page_Init()
        {
            string UserID;
            string UserName;
            DranoVio.Components.CompanyDB Comp = new DranoVio.Components.CompanyDB();
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            UserID = Session["Comid"].ToString();
            UserName = Session["comUsername"].ToString();
            SqlDataReader Dr = Comp.Company_Account_ReadBasic(UserID, UserName);
            if (Dr.Read())
            {
                txt_Linkman.Text = Dr["Linkman"].ToString();
                txt_Phone.Text = Dr["Phone"].ToString();
                txt_Email.Text = Dr["Email"].ToString();
            }
            Dr.Close();
        }
        #endregion

        #region 发布职位

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            //检查用户登陆
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string UserID = Session["Comid"].ToString();
            string UserName = Session["comUsername"].ToString();

            string sResult;

            //获得参数
            string JobName = Public.ReplaceString(txt_JobName.Text.ToString());
            // The area comes from the dropdown but the city from the hidden field, joined as
            // area-city, e.g. "5-51". Com_Plurality_Update splits stored values on that dash.
            string WorkPlace = Public.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());
            // The description goes through ReplaceRichString, while every other field here goes
            // through ReplaceString.
            string JobDesc = Public.ReplaceRichString(txt_JobDesc.Text.ToString());
            string Treatment = Public.ReplaceString(txt_Treatment.Text.ToString());
            string JobType = Public.ReplaceString(ddl_JobType.SelectedValue.ToString());
            string ValidityDays = Public.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
            string JobProperty = Public.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string Linkman = Public.ReplaceString(txt_Linkman.Text.ToString());
            string Phone = Public.ReplaceString(txt_Phone.Text.ToString());
            string Email = Public.ReplaceString(txt_Email.Text.ToString());

            // An empty Treatment is stored as a fixed default text.
            if (Treatment == "")
            {
                Treatment = "面议";
            }

            //保存职位
            sResult = Comp.Company_Plurality_Add(UserID, UserName, JobName, WorkPlace, JobDesc, Treatment, JobType, ValidityDays, JobProperty, Linkman, Phone, Email, "0");
            //结束
            if (sResult == "0")
            {
                // A result of "0" from Company_Plurality_Add means failure and keeps the form on
                // screen with this message.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
            }
            else
            {
                // Any other result counts as success: a script alert is written and the browser is
                // sent to Com_Plurality_Manage.aspx.
                Response.Write("<script>alert('操作成功！');location.href='Com_Plurality_Manage.aspx';</script>");
            }
        }
        #endregion

    }
}
