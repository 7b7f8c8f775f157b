/*
 * Lets an administrator edit one company's part-time job posting. Every request first checks the
 * session credentials and the permission code "0900". A first GET fills the job-type and area
 * lists, then loads the posting picked by the Pluid, Comid and Username request values into the
 * form. A request carrying a non-empty provinceid is answered with only a plain-text list of
 * places and ends there. On submit the form values are gathered, the work place is stored as
 * "area-city", and the update result chooses between an error label and a script that alerts and
 * returns to a same-site address.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Plurality_Company_Update : System.Web.UI.Page
    {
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
        /// Holds the chosen city in the browser. The submit handler reads the city from here, not
        /// from ddl_WorkPlaceCity.
        /// </summary>
        protected HtmlInputHidden hid_WorkPlaceCity;
        protected RequiredFieldValidator rfv_JobType;
        protected System.Web.UI.WebControls.Label lbl_Error;

        Publics ClassPublic = new Publics();
        Offices ClassOffice = new Offices();
        Database Data = new Database();
        PluralityDB DB = new PluralityDB();

        //解析载入属性_ProvinceID,解析XmlPost属性_ProvinceID确定选中状态
        private string ProvinceId
        {
            // A ViewState value wins over the request's provinceid. When neither is non-empty the
            // result is "", which Page_Load reads as no province requested.
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "") return ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "") return Request["provinceid"]; else return "";
            }
            set { ViewState["provinceid"] = value; }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            //管理权限验证
            Security_Admin();
            // Lists and client attributes are set only on the first GET. Rebinding on a postback
            // would replace the items and lose the user's posted selection.
            if (!Page.IsPostBack)
            {
                //兼职类别
                BindJobType();
                //地区代码
                BindWorkPlaceArea();
                //Xml控件绑定
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                // Copies the picked city value into hid_WorkPlaceCity on the client, because
                // btn_Submit_Click takes the city from that field.
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }

            //解析XmlPost
            if (ProvinceId != "") WriteWorkPlaceCity(ProvinceId); else ddl_WorkPlaceCity.Items.Add(new ListItem("-", "1000"));

            //获取参数
            if (!Page.IsPostBack) ReadPlurality();
        }

        //管理权限验证
        private void Security_Admin()
        {
            // All three session values are required. If any is missing, or the credentials fail
            // Security_Manage_Valid, the session is abandoned and the user goes to Login.aspx.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string _AdminName = Session["SuperName"].ToString();
                string _AdminCode = Session["SuperCode"].ToString();
                string _AdminSet = Session["SuperSet"].ToString();
                if (ClassOffice.Security_Manage_Valid(_AdminName, _AdminCode))
                {
                    // A valid administrator whose permission string does not contain "0900" is
                    // sent to the error page instead.
                    if (_AdminSet.IndexOf("0900") < 0) Response.Redirect("Error.aspx?Param=9001");
                }
                else { Session.Abandon(); Response.Redirect("Login.aspx"); }
            }
            else { Session.Abandon(); Response.Redirect("Login.aspx"); }
        }

        override protected void OnInit(EventArgs e)
        {
            // InitializeComponent must run before base.OnInit so Page_Load is attached to Load
            // before the page lifecycle reaches it.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        //兼职类别
        private void BindJobType()
        {
            // Each category is appended with cnName as text and Mid as value, in Orderid order.
            string _SqlStr = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader sdr = Data.ReaderRows(_SqlStr);
            while (sdr.Read()) ddl_JobType.Items.Add(new ListItem(sdr["cnName"].ToString(), sdr["Mid"].ToString()));
            sdr.Close();
        }

        //地区代码
        private void BindWorkPlaceArea()
        {
            // Only top-level places (Parentid=0) become areas; Pid is the value posted back.
            string _SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView objDv01 = new DataView();
            objDv01 = Data.ReaderDataView(_SqlStr);
            ddl_WorkPlaceArea.DataSource = objDv01;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();
            objDv01.Dispose();
        }

        //解析XmlPost
        private void WriteWorkPlaceCity(string _ProvincePid)
        {
            // The result stays empty when the id is not a number or no rows match, and an empty
            // body is still written.
            string _PluralityStr = "";
            long _ProvinceValue;
            if (long.TryParse(_ProvincePid, out _ProvinceValue))
            {
                // Parsing to long first means only the number's digits reach the query. The query
                // selects the province and its direct children; for a top-level province (Parentid
                // 0), Parentid ordering puts its own row first.
                string _SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + _ProvinceValue.ToString() + " or Parentid=" + _ProvinceValue.ToString() + " Order By Parentid Asc,Orderid Asc"; 
                DataSet ds = new DataSet();
                ds = Data.ReaderDataSet(_SqlStr);
                if(ds.Tables[0].Rows.Count!=0)
                {
                    // The first row has no prefix and later rows get "- ". Example: province 11
                    // "A" with children 1101 "B" and 1102 "C" gives "11|A,1101|- B,1102|- C".
                    _PluralityStr = _PluralityStr + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                    for(int i=1;i<ds.Tables[0].Rows.Count;i++)
                    {
                        _PluralityStr =_PluralityStr + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                    }
                    // Drops the comma that was added before the first entry.
                    _PluralityStr=_PluralityStr.Substring(1);
                }
            }
            Response.Write(_PluralityStr);
            // Response.End stops the page here, so only the list is sent and the rest of Page_Load
            // never runs.
            Response.End();
        }

        //获取参数
        private void ReadPlurality()
        {
            // These defaults apply when a parameter is missing or not numeric.
            string _Pluid = "0";
            string _Comid = "0";
            string _Username = "";
            if (Request.Params["Pluid"] != null && ClassPublic.IsNumeric(Request.Params["Pluid"].ToString())) _Pluid = ClassPublic.ReplaceString(Request.Params["Pluid"].ToString());
            if (Request.Params["Comid"] != null && ClassPublic.IsNumeric(Request.Params["Comid"].ToString())) _Comid = ClassPublic.ReplaceString(Request.Params["Comid"].ToString());
            if (Request.Params["Username"] != null) _Username = ClassPublic.ReplaceString(Request.Params["Username"].ToString());
            SqlDataReader sdr = DB.Company_Plurality_Read(_Comid, _Username, Convert.ToInt32(_Pluid));
            // If no posting matches the three keys, the user is redirected to the error page with
            // Param=9002.
            if (sdr.Read())
            {
                string tmpJobType = sdr["JobType"].ToString();
                // DBNull.Value.ToString() is "", so a null (or empty) column leaves the current
                // selection unchanged.
                if (tmpJobType != System.DBNull.Value.ToString()) ddl_JobType.SelectedValue = tmpJobType;
                string tmpJobProperty = sdr["JobProperty"].ToString();
                if (tmpJobProperty != System.DBNull.Value.ToString()) rbn_JobProperty.SelectedValue = tmpJobProperty;
                string tmpValidityDays = sdr["ValidityDays"].ToString();
                if (tmpValidityDays != System.DBNull.Value.ToString()) ddl_ValidityDays.SelectedValue = tmpValidityDays;
                string tmpWorkPlace = sdr["WorkPlace"].ToString();
                // WorkPlace is saved as "area-city", e.g. "11-1102". The code selects the area and
                // clears the "-"/1000 placeholder added in Page_Load. It then rebuilds the city
                // list on the server, with the area row unprefixed and children prefixed "- ".
                // Finally it selects the stored city and mirrors it into hid_WorkPlaceCity, so an
                // unchanged submit keeps it.
                if (tmpWorkPlace != System.DBNull.Value.ToString())
                { string[] tmpJobPlac; tmpJobPlac = tmpWorkPlace.Split('-'); ddl_WorkPlaceArea.SelectedValue = tmpJobPlac[0]; ddl_WorkPlaceCity.Items.Clear(); string _SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + tmpJobPlac[0] + " or Parentid=" + tmpJobPlac[0] + " Order By Pid Asc,Orderid Asc"; SqlDataReader sdr03 = Data.ReaderRows(_SqlStr); while (sdr03.Read()) { if (tmpJobPlac[0] == sdr03["Pid"].ToString()) ddl_WorkPlaceCity.Items.Add(new ListItem(sdr03["cnPlaceName"].ToString(), sdr03["Pid"].ToString())); else ddl_WorkPlaceCity.Items.Add(new ListItem("- " + sdr03["cnPlaceName"].ToString(), sdr03["Pid"].ToString())); } sdr03.Close(); if (tmpJobPlac[1] != "") { for (int i = 0; i < ddl_WorkPlaceCity.Items.Count; i++) { if (ddl_WorkPlaceCity.Items[i].Value.ToString() == tmpJobPlac[1]) { ddl_WorkPlaceCity.SelectedValue = tmpJobPlac[1]; hid_WorkPlaceCity.Value = tmpJobPlac[1]; } } } }
                // Text fields are copied as stored; null columns become empty strings.
                txt_JobName.Text = sdr["JobName"].ToString();
                txt_Treatment.Text = sdr["Treatment"].ToString();
                txt_JobDesc.Text = sdr["JobDesc"].ToString();
                txt_Linkman.Text = sdr["Linkman"].ToString();
                txt_Phone.Text = sdr["Phone"].ToString();
                txt_Email.Text = sdr["Email"].ToString();
                sdr.Close();
            }
            else Response.Redirect("Error.aspx?Param=9002");
        }

        //保存事件
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            string tmpReturnValue;
            string _Pluid = "0";
            string _Comid = "0";
            string _Username = "";
            // The default return address is this page's own path.
            string _PrevUrl=Request.CurrentExecutionFilePath.ToString();
            if (Request.Params["Pluid"] != null && ClassPublic.IsNumeric(Request.Params["Pluid"].ToString())) _Pluid = ClassPublic.ReplaceString(Request.Params["Pluid"].ToString());
            if (Request.Params["Comid"] != null && ClassPublic.IsNumeric(Request.Params["Comid"].ToString())) _Comid = ClassPublic.ReplaceString(Request.Params["Comid"].ToString());
            if (Request.Params["Username"] != null) _Username = ClassPublic.ReplaceString(Request.Params["Username"].ToString());
            // A PrevUrl is used only if LocalReturnUrl accepts it; otherwise the page path stays.
            if (Request.Params["PrevUrl"] != null) _PrevUrl = LocalReturnUrl(ClassPublic.ReplaceString(Request.Params["PrevUrl"].ToString()), _PrevUrl);
            string _JobName = ClassPublic.ReplaceString(txt_JobName.Text.ToString());
            // The city comes from the hidden field, so the result looks like "11-1102". If the
            // city was never chosen it is "11-".
            string _WorkPlace = ClassPublic.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString() + "-" + hid_WorkPlaceCity.Value.ToString());
            // The description goes through ReplaceRichString, unlike the other fields, which use
            // ReplaceString.
            string _JobDesc = ClassPublic.ReplaceRichString(txt_JobDesc.Text.ToString());
            string _Treatment = ClassPublic.ReplaceString(txt_Treatment.Text.ToString());
            string _JobType = ClassPublic.ReplaceString(ddl_JobType.SelectedValue.ToString());
            string _ValidityDays = ClassPublic.ReplaceString(ddl_ValidityDays.SelectedValue.ToString());
            string _JobProperty = ClassPublic.ReplaceString(rbn_JobProperty.SelectedValue.ToString());
            string _Linkman = ClassPublic.ReplaceString(txt_Linkman.Text.ToString());
            string _Phone = ClassPublic.ReplaceString(txt_Phone.Text.ToString());
            string _Email = ClassPublic.ReplaceString(txt_Email.Text.ToString());
            //薪资待遇为空时则面议
            if (_Treatment == "")
            {
                // An empty pay field is saved as the fixed text 面议.
                _Treatment = "面议";
            }
            tmpReturnValue = DB.Company_Plurality_Update(_Comid, _Username, _Pluid, _JobName, _WorkPlace, _JobDesc, _Treatment, _JobType, _ValidityDays, _JobProperty, _Linkman, _Phone, _Email);
            // A return value of "0" means the save failed. Anything else alerts and navigates to
            // _PrevUrl, which is encoded with JavaScriptStringEncode so quotes stay inside the
            // script's string literal.
            if (tmpReturnValue == "0") lbl_Error.Text = "<br>保存失败！请检测您提交的数据是否符合标准"; else Response.Write("<script>alert('操作成功！');location.href='" + HttpUtility.JavaScriptStringEncode(_PrevUrl) + "';</script>");
        }

        //返回地址仅限本站
        private string LocalReturnUrl(string _Url, string _Default)
        {
            // Null becomes "" and surrounding whitespace is trimmed before parsing.
            string _Value = (_Url ?? "").Trim();
            Uri _Uri;
            // Empty or unparsable input falls back to the default.
            if (_Value == "" || !Uri.TryCreate(_Value, UriKind.RelativeOrAbsolute, out _Uri)) return _Default;
            if (!_Uri.IsAbsoluteUri)
            {
                // Relative paths are kept, except those starting "//", "/\" or "\", which a
                // browser can read as pointing at another host. Example: "//host/path" returns the
                // default, "Plurality_Company.aspx?PageNo=2" is returned as given.
                if (_Value.StartsWith("//") || _Value.StartsWith("/\\") || _Value.StartsWith("\\")) return _Default;
                return _Value;
            }
            // Absolute addresses pass only with an http or https scheme and the same host as this
            // request, compared without case. An ftp address or another host gives the default.
            if ((_Uri.Scheme == Uri.UriSchemeHttp || _Uri.Scheme == Uri.UriSchemeHttps) && string.Equals(_Uri.Host, Request.Url.Host, StringComparison.OrdinalIgnoreCase)) return _Value;
            return _Default;
        }
    }
}
