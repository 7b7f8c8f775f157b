/*
 * Lets a logged-in company edit one of its job posts, chosen by the numeric Pluid request
 * parameter; like the publish page, it answers provinceid requests with a plain city list. On the
 * first GET, Page_Load checks the login, loads site settings and binds areas and job types.
 * Page_Init then reads the post through PluralityDB and writes its stored values back into the
 * form, rebuilding the city list on the server for the saved area. A missing or non-numeric Pluid
 * falls back to "0", and a post that cannot be read redirects to the error page. btn_Submit_Click
 * re-reads Pluid and sends the edited fields to Company_Plurality_Update.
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
    public class Com_Plurality_Update : System.Web.UI.Page
    {
        #region 声明部份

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
        /// Receives the city choice from the client onchange script. Page_Init also sets it, so an
        /// untouched city list still submits the saved city.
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
            // ViewState first, then the request; empty when neither has a non-empty value.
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
            // No Subid means a redirect to the site index, which ends the request.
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
                    ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                    //绑定职位类别
                    BindJobType();
                }
                // Runs on every request. A non-empty provinceid makes new_city write the city list
                // and end the response, so that request never reaches the form.
                if (provinceid != "")
                {
                    new_city(provinceid);
                }
                else
                {
                    // Page_Init clears this placeholder again when the post has a stored work
                    // place.
                    ddl_WorkPlaceCity.Items.Add(new ListItem("请选择", "1000"));
                }

                if (!Page.IsPostBack)
                {
                    // Must come after BindArea and BindJobType, because setting SelectedValue
                    // needs the items to exist.
                    Page_Init();
                }
            }
        }
        #endregion

        #region OnInit初始化

        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        #endregion

        #region 检测用户登陆

        private void Check_UserLogin()
        {
            // Pluid is kept only when IsNumeric accepts it; otherwise "0" goes into the return
            // path.
            string Pluid = "0";
            if (Request.Params["Pluid"] != null
            && Request.Params["Pluid"].ToString() != ""
            && Public.IsNumeric(Request.Params["Pluid"].ToString()))
            {
                Pluid = Public.ReplaceString(Request.Params["Pluid"].ToString());
            }
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                // The return path keeps the post id, appended as "?Pluid=" plus the value.
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Pluid=" + Pluid.ToString());
            }
        }
        #endregion

        #region 读取站点基本信息

        private void Read_Webinfo()
        {
            DranoVio.Components.Systems GetInfo = new DranoVio.Components.Systems();
            SqlDataReader objResult = GetInfo.System_Parameter_Title(pub_Subid);
            if (objResult != null)
            {
                // A closed site shows its closing text and Response.End stops the request here.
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
            // Only top-level places (Parentid 0) are bound, with Pid as value and cnPlaceName as
            // text.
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
            // A non-integer provinceid becomes -1 before it is placed into the SQL text.
            if (!int.TryParse(areaid, out AreaPid))
            {
                AreaPid = -1;
            }
            SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + AreaPid + " or Parentid=" + AreaPid + " Order By Parentid Asc,Orderid Asc";
            DataSet dsCityList = new DataSet();
            dsCityList = Data.ReaderDataSet(SqlStr);
            if (dsCityList.Tables[0].Rows.Count != 0)
            {
                // Example: area 5 named P with cities 51 A and 52 B yields "5|P,51|- A,52|- B"
                // once Substring(1) removes the leading comma.
                city = city + "," + dsCityList.Tables[0].Rows[0][0].ToString() + "|" + dsCityList.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dsCityList.Tables[0].Rows.Count; i++)
                {
                    city = city + "," + dsCityList.Tables[0].Rows[i][0].ToString() + "|- " + dsCityList.Tables[0].Rows[i][1].ToString();
                }
                city = city.Substring(1);
            }
            // No rows means an empty reply. Either way, the response ends here.
            Response.Write(city);
            Response.End();
        }
        #endregion

        #region 读取基本信息
        private void Page_Init()
        {
            // Pluid is parsed as in Check_UserLogin and later converted with Convert.ToInt32 for
            // the read.
            string Pluid = "0";
            if (Request.Params["Pluid"] != null
            && Request.Params["Pluid"].ToString() != ""
            && Public.IsNumeric(Request.Params["Pluid"].ToString()))
            {
                Pluid = Public.ReplaceString(Request.Params["Pluid"].ToString());
            }
            string UserID;
            string UserName;
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Pluid=" + Pluid.ToString());
            }
            UserID = Session["Comid"].ToString();
            UserName = Session["comUsername"].ToString();
            string SqlStr;
            // The read uses the session's company id and user name together with Pluid. With no
            // row, the else branch sends the user to the error page.
            SqlDataReader Dr = Comp.Company_Plurality_Read(UserID, UserName, Convert.ToInt32(Pluid));
            if (Dr.Read())
            {
                string JobType = Dr["JobType"].ToString();
                // DBNull.Value.ToString() is the empty string, so these checks skip empty or null
                // columns and keep the list's default selection.
                if (JobType != DBNull.Value.ToString())
                {
                    ddl_JobType.SelectedValue = JobType;
                }
                string JobProperty = Dr["JobProperty"].ToString();
                if (JobProperty != DBNull.Value.ToString())
                {
                    rbn_JobProperty.SelectedValue = JobProperty;
                }
                string ValidityDays = Dr["ValidityDays"].ToString();
                if (ValidityDays != DBNull.Value.ToString())
                {
                    ddl_ValidityDays.SelectedValue = ValidityDays;
                }
                string WorkPlace = Dr["WorkPlace"].ToString();
                if (WorkPlace != DBNull.Value.ToString())
                {
                    // The stored value has the form area-city; e.g. "5-51" splits into "5" and
                    // "51".
                    string[] WorkPlaceStr = WorkPlace.Split('-');
                    ddl_WorkPlaceArea.SelectedValue = WorkPlaceStr[0];
                    // Removes the placeholder added in Page_Load before the list is rebuilt from
                    // the saved area.
                    ddl_WorkPlaceCity.Items.Clear();
                    int AreaPid;
                    if (!int.TryParse(WorkPlaceStr[0], out AreaPid))
                    {
                        AreaPid = -1;
                    }
                    // Same lookup as new_city, but ordered by Pid, so the area row comes first
                    // only when its Pid is lower than each of its cities' Pids.
                    SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + AreaPid + " or Parentid=" + AreaPid + " Order By Pid Asc,Orderid Asc";
                    SqlDataReader CityDr = Data.ReaderRows(SqlStr);
                    while (CityDr.Read())
                    {
                        // The area's own row keeps its plain name and the cities get a "- "
                        // prefix, matching the text new_city sends to the client.
                        if (WorkPlaceStr[0] == CityDr["Pid"].ToString())
                        {
                            ddl_WorkPlaceCity.Items.Add(new ListItem(CityDr["cnPlaceName"].ToString(), CityDr["Pid"].ToString()));
                        }
                        else
                        {
                            ddl_WorkPlaceCity.Items.Add(new ListItem("- " + CityDr["cnPlaceName"].ToString(), CityDr["Pid"].ToString()));
                        }
                    }
                    CityDr.Close();
                    // An empty city part, as in "5-", leaves the city list on its first item.
                    if (WorkPlaceStr[1] != "")
                    {
                        // The city is selected only if it is among the rebuilt items, and the
                        // hidden field is updated with it.
                        for (int i = 0; i < ddl_WorkPlaceCity.Items.Count; i++)
                        {
                            if (ddl_WorkPlaceCity.Items[i].Value.ToString() == WorkPlaceStr[1])
                            {
                                ddl_WorkPlaceCity.SelectedValue = WorkPlaceStr[1];
                                hid_WorkPlaceCity.Value = WorkPlaceStr[1];
                            }
                        }
                    }
                }
                txt_JobName.Text = Dr["JobName"].ToString();
                txt_Treatment.Text = Dr["Treatment"].ToString();
                txt_JobDesc.Text = Dr["JobDesc"].ToString();
                txt_Linkman.Text = Dr["Linkman"].ToString();
                txt_Phone.Text = Dr["Phone"].ToString();
                txt_Email.Text = Dr["Email"].ToString();
                Dr.Close();
            }
            else
            {
                // No matching post for this company leads to the shared error page with Param=2003
                // and the manage page as the return path.
                Response.Redirect("../c_Public/Error.aspx?Param=2003&Prevurl=../c_Company/Com_Plurality_Manage.aspx");
                Response.End();
            }
        }
        #endregion

        #region 修改职位

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string Pluid = "0";
            // Pluid is read again from the request on submit; a missing or non-numeric value
            // becomes "0".
            if (Request.Params["Pluid"] != null && Request.Params["Pluid"].ToString() != "" && Public.IsNumeric(Request.Params["Pluid"].ToString()))
            {
                Pluid = Public.ReplaceString(Request.Params["Pluid"].ToString());
            }
            //检查用户登陆
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString() + "?Pluid=" + Pluid.ToString());
            }
            string UserID = Session["Comid"].ToString();
            string UserName = Session["comUsername"].ToString();

            string sResult;

            //获得参数
            string JobName = Public.ReplaceString(txt_JobName.Text.ToString());
            // Joined as area-city from the dropdown and the hidden field; this is the form
            // Page_Init splits on '-'.
            string WorkPlace = Public.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());
            string JobDesc = Public.ReplaceRichString(txt_JobDesc.Text.ToString());
            string Treatment = Public.ReplaceString(txt_Treatment.Text.ToString());
            string JobType = Public.ReplaceString(ddl_JobType.SelectedValue.ToString());
            string ValidityDays = Public.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
            string JobProperty = Public.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string Linkman = Public.ReplaceString(txt_Linkman.Text.ToString());
            string Phone = Public.ReplaceString(txt_Phone.Text.ToString());
            string Email = Public.ReplaceString(txt_Email.Text.ToString());

            // An empty Treatment is saved as a fixed default text.
            if (Treatment == "")
            {
                Treatment = "面议";
            }

            //保存职位
            sResult = Comp.Company_Plurality_Update(UserID, UserName, Pluid, JobName, WorkPlace, JobDesc, Treatment, JobType, ValidityDays, JobProperty, Linkman, Phone, Email);
            //结束
            if (sResult == "0")
            {
                // "0" from Company_Plurality_Update means failure, and the form stays on screen
                // with this message.
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败！请检测您提交的数据是否符合标准";
            }
            else
            {
                // Any other result counts as success: an alert script is written and the browser
                // goes to Com_Plurality_Manage.aspx.
                Response.Write("<script>alert('操作成功！');location.href='Com_Plurality_Manage.aspx';</script>");
            }
        }
        #endregion

    }
}
