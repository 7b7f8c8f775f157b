/*
 * Lets a logged-in training-center member view and edit the account profile. On first load,
 * Page_Load checks the channel and member sessions, reads the site title parameters, fills the
 * year, month and province drop-downs, attaches client-side onchange scripts, and prefills the
 * form from the stored account record. A request with a provinceid value is answered with a plain
 * comma-separated list of "id|name" places, and the page ends there, so the same URL also serves
 * city lists for a province. Submitting checks that no other username already has the e-mail
 * address, then saves every field in one TrainDB update call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DranoVio.Components;

namespace DranoVio.c_Train
{
    public class Tra_Account_Basic : System.Web.UI.Page
    {
        protected TextBox txt_TrainName;
        protected RequiredFieldValidator rfv_TrainName;
        protected DropDownList ddl_Property;
        protected RequiredFieldValidator rfv_Property;
        protected DropDownList ddl_ExistYear;
        protected DropDownList ddl_ExistMonth;
        protected RequiredFieldValidator rfv_ExistYear;
        protected RequiredFieldValidator rfv_ExistMonth;
        protected DropDownList ddl_LocusArea;
        protected DropDownList ddl_LocusCity;
        protected RangeValidator rav_LocusArea;
        protected TextBox txt_TrainDesc;
        protected RequiredFieldValidator rfv_TrainDesc;
        protected TextBox txt_Linkman;
        protected RequiredFieldValidator rfv_Linkman;
        protected TextBox txt_Phone;
        protected RequiredFieldValidator rfv_Phone;
        protected RegularExpressionValidator rev_Phone;
        protected TextBox txt_Fax;
        protected TextBox txt_Email;
        protected RequiredFieldValidator rfv_Email;
        protected RegularExpressionValidator rev_Email;
        protected TextBox txt_Website;
        protected TextBox txt_Postcode;
        protected RequiredFieldValidator rfv_Postcode;
        protected RegularExpressionValidator rev_PostCode;
        protected TextBox txt_Address;
        protected RequiredFieldValidator rfv_Address;
        protected Button btn_Submit;
        protected Label lbl_Error;
        /// <summary>
        /// Carries the chosen city back to the server: the city list's onchange script copies the
        /// selected value here, and postTraAccount_Basic reads the city from this field rather than
        /// from ddl_LocusCity.
        /// </summary>
        protected HtmlInputHidden hid_LocusCity;

        Publics bpublic = new Publics();
        Database baccess = new Database();
        TrainDB btrain = new TrainDB();
        Systems bsystem = new Systems();

        //传递变量----------------------------------------------------------------
        public string pub_WebName; //网站名称
        public string pub_Subid; //网站频道
        public string pub_WebDomain; //域名



        /// <summary>
        /// ViewState wins over the request value, and the result is an empty string when neither
        /// holds a non-empty value, which Page_Load treats as "no province asked for".
        /// </summary>
        private string provinceid
        {
            get
            {
                if (this.ViewState["provinceid"] != null && this.ViewState["provinceid"].ToString() != "")
                {
                    return (this.ViewState["provinceid"].ToString());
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

        /// <summary>
        /// Order matters: the provinceid check runs on every request, postbacks included, and comes
        /// before traAccount_Basic, because ListPlace ends the response and the form must not be
        /// filled for such a request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测是否存在Session
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    traChkLogin();
                    system_parameter_title();
                    initDate();
                    //省市地区代码=Locus
                    load_LocusArea();
                    //按'省'取'市'地区代码
                    ddl_LocusArea.Attributes.Add("onchange", "XmlPost_LocusCity(this);");  
                    // The server reads the city from hid_LocusCity on submit, so this script must
                    // keep that field in step with the visible list.
                    ddl_LocusCity.Attributes.Add("onchange","javascript:document.Form1.hid_LocusCity.value=this.options[this.selectedIndex].value;");
                }
                // With no province, the city list gets a "请选择" placeholder whose value is "1000";
                // traAccount_Basic clears it again when a stored province exists.
                if (provinceid != "")
                    ListPlace(provinceid);
                else
                    ddl_LocusCity.Items.Add(new ListItem("请选择", "1000"));
                // Runs after the placeholder step, so a stored province and city can replace the
                // placeholder list.
                if (!Page.IsPostBack)
                    traAccount_Basic();
            }

        }

        /// <summary>
        /// Page_Load is attached through InitializeComponent before base.OnInit runs, so it is
        /// hooked up before the Load stage.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        #region "通用函数"
        //培训中心会员登陆检测---------------------------------------------------		
        void traChkLogin()
        {
            // Both session keys must be present. Response.Redirect with a single argument ends the
            // request, so no later step runs for a visitor who is not logged in.
            if (Session["Traid"] == null || Session["traUsername"] == null)
                Response.Redirect("../c_Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
        }
        //读取参数-----------------------------------------------------------------------------
        void system_parameter_title()
        {
            // A null reader leaves pub_WebName and pub_WebDomain null. When WebState reads
            // "False", the closed-site message is written and Response.End stops the page, so the
            // name and domain are never set.
            DranoVio.Components.Systems Bsystem = new Systems();
            SqlDataReader Breader_title  = Bsystem.System_Parameter_Title(pub_Subid);
            if (Breader_title != null)
            {
                if (Breader_title["WebState"].ToString() == "False")
                {
                    Response.Write(Breader_title["CloseInfo"].ToString());
                    Breader_title.Close();
                    Response.End();
                }
                pub_WebName=Breader_title["WebName"].ToString();
                pub_WebDomain=Breader_title["WebDomain"].ToString();
                Breader_title.Close();
            }
        }
        #endregion

        #region "初始化日期月份-------------------------------------------------------"
        /// <summary>
        /// Years run from next year down to 1900, newest first. For a current year Y the list is
        /// Y+1, Y, …, 1900, which is Y−1898 entries.
        /// </summary>
        void initDate()
        {

            //获取初始年
            int startYear = 1900;
            //获取结束年
            int endYear = Convert.ToInt32(DateTime.Now.Year.ToString()) + 1;
            int thisYear = Convert.ToInt32(DateTime.Now.Year.ToString());

            for (int year = endYear; year >= startYear; year--)
            {
                ddl_ExistYear.Items.Add(new ListItem(year.ToString(), year.ToString()));
            }

            // Month values are not zero-padded ("7", not "07"). The "year-month" string that
            // postTraAccount_Basic saves and traAccount_Basic splits uses the same form, so
            // SelectedValue can match it.
            for (int month = 1; month <= 12; month++)
            {
                ddl_ExistMonth.Items.Add(new ListItem(month.ToString(), month.ToString()));
            }
        }
        #endregion

        #region "装载地点"
        /// <summary>
        /// Binds only top-level places (Parentid=0) in Orderid order, with Pid as the value and
        /// cnPlaceName as the text.
        /// </summary>
        void load_LocusArea()
        { 
            string string_SQL;
            string_SQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView DV = new DataView();
            DV = baccess.ReaderDataView(string_SQL);
            this.ddl_LocusArea.DataSource = DV;
            ddl_LocusArea.DataValueField = "Pid";
            ddl_LocusArea.DataTextField  = "cnPlaceName";
            this.ddl_LocusArea.DataBind();
            DV.Dispose();
        }
        /// <summary>
        /// Writes the place p0 and its direct children as "Pid|name" pairs joined by commas, then
        /// ends the response. A non-numeric p0 ends the response with an empty body.
        /// </summary>
        void ListPlace(string p0)  //p0=地点代码
        {
            string result_str = "";
            string string_SQL;
            int placeId;
            if (!int.TryParse(p0, out placeId))
            {
                Response.End();
                return;
            }
            // For a top-level place, its own Parentid of 0 sorts ahead of its children, whose
            // Parentid is placeId, so row 0 is the place itself.
            string_SQL = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeId + " or Parentid=" + placeId + " Order By Parentid Asc,Orderid Asc";
            DataSet DS = new DataSet();
            DS = baccess.ReaderDataSet(string_SQL);
            if (DS.Tables[0].Rows.Count != 0)
            {
                // Each item is added with a leading comma, and only the first row's name has no "-
                // " prefix. For rows (10,A), (11,B), (12,C) the output is "10|A,11|- B,12|- C".
                result_str = result_str + "," + DS.Tables[0].Rows[0][0].ToString() + "|" + DS.Tables[0].Rows[0][1].ToString();//默认显示第一条数据

                for (int l0 = 1; l0 < DS.Tables[0].Rows.Count; l0++)
                {
                    result_str = result_str + "," + DS.Tables[0].Rows[l0][0].ToString() + "|- " + DS.Tables[0].Rows[l0][1].ToString();
                }

                // Drops the leading comma left by the first append. With no rows, result_str stays
                // empty and an empty body is written.
                result_str = result_str.Substring(1);

            }
            Response.Write(result_str);
            Response.End();
        }        
        #endregion

        #region "师资汇.师资公司----------------------更新账户信息"
        /// <summary>
        /// Fills the form from the record that TrainDB returns for the session's Traid and
        /// username. DBNull.Value.ToString() is an empty string, so the checks against it below
        /// skip empty columns.
        /// </summary>
        void traAccount_Basic()
        {
            if (Session["Traid"] == null || Session["traUsername"] == null)
                Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string strSQL;
            string string_Traid = Session["Traid"].ToString();
            string string_Username = Session["traUsername"].ToString();
            SqlDataReader BReader = btrain.Train_Account_Basic(string_Traid, string_Username);
                   
            if (BReader.Read())
            {
                txt_TrainName.Text = BReader["TrainName"].ToString();
                txt_Email.Text = BReader["Email"].ToString();
                txt_TrainDesc.Text = BReader["TrainDesc"].ToString();
                txt_Linkman.Text = BReader["Linkman"].ToString();
                txt_Phone.Text = BReader["Phone"].ToString();
                txt_Fax.Text = BReader["Fax"].ToString();
                txt_Postcode.Text = BReader["Postcode"].ToString();
                txt_Website.Text = BReader["Website"].ToString();
                txt_Address.Text = BReader["Address"].ToString();
                //属性
                string string_property = BReader["Property"].ToString();
                // A Property of "0" or an empty value leaves the drop-down on its default item.
                if (string_property != System.DBNull.Value.ToString() && string_property != "0")
                    ddl_Property.SelectedValue = string_property;
                string string_existdate = BReader["ExistDate"].ToString(); 
                if (string_existdate != System.DBNull.Value.ToString())
                {
                    // ExistDate is stored as "year-month", for example "1998-7", which splits into
                    // "1998" and "7" to match the year and month list values.
                    string[] existdate = string_existdate.Split('-');
                    ddl_ExistYear.SelectedValue = existdate[0].ToString();
                    ddl_ExistMonth.SelectedValue = existdate[1].ToString();
                }
                //省,城市地区代码
                string string_LocusArea = BReader["LocusArea"].ToString();
                string string_LocusCity = BReader["LocusCity"].ToString();
                int areaId;

                // The province is selected only if it parses as an integer; areaId is then placed
                // into the query text as a number.
                if (string_LocusArea != System.DBNull.Value.ToString() && int.TryParse(string_LocusArea, out areaId))
                {
                    ddl_LocusArea.SelectedValue = string_LocusArea;   //赋值都cbo 省地区
                    // Rebuilds the city list: the placeholder is removed and refilled with the
                    // province and its children, ordered by Pid. The province's own row has no
                    // prefix; each child is shown with a "- " prefix.
                    this.ddl_LocusCity.Items.Clear();
                    strSQL = "Select Pid,cnPlaceName From [bst_System_Place] Where ";
                    strSQL += "Pid=" + areaId + " or Parentid=" + areaId;
                    strSQL += " Order By Pid Asc,Orderid Asc";
                    SqlDataReader BReader_Place = baccess.ReaderRows(strSQL);
                    while (BReader_Place.Read())
                    {
                        if (string_LocusArea == BReader_Place["Pid"].ToString())
                            ddl_LocusCity.Items.Add(new ListItem(BReader_Place["cnPlaceName"].ToString(), BReader_Place["Pid"].ToString()));
                        else
                            ddl_LocusCity.Items.Add(new ListItem("- " + BReader_Place["cnPlaceName"].ToString(), BReader_Place["Pid"].ToString()));
                    }
                    BReader_Place.Close();
                    // The stored city is selected only if it is among the rebuilt options. It is
                    // also copied into hid_LocusCity, so an unchanged form still posts the city.
                    if (string_LocusCity != System.DBNull.Value.ToString())
                    {
                        for (int l0 = 0; l0 < ddl_LocusCity.Items.Count; l0++)
                        {
                            if (ddl_LocusCity.Items[l0].Value.ToString() == string_LocusCity)
                            {
                                ddl_LocusCity.SelectedValue = string_LocusCity;
                                hid_LocusCity.Value = string_LocusCity;
                            }
                        }
                    }
                }
            }
            BReader.Close();
        }
        /// <summary>
        /// Reads every field through the Publics helpers, then checks that the e-mail is unique
        /// across other usernames before calling Train_Account_BasicUpdate.
        /// </summary>
        void postTraAccount_Basic()
        {
            if (Session["Traid"] == null || Session["traUsername"] == null)
                Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            string string_SQL, strResult;
            string string_Traid = Session["Traid"].ToString();
            string string_Username = Session["traUsername"].ToString();


            string string_TrainName = bpublic.ReplaceString(txt_TrainName.Text.ToString());
            string string_Email = bpublic.ReplaceString(txt_Email.Text.ToString());
            string string_Property = bpublic.ReplaceString(ddl_Property.SelectedValue.ToString());
            string string_LocusArea = bpublic.ReplaceString(ddl_LocusArea.SelectedValue.ToString());
            string string_LocusCity = bpublic.ReplaceString(hid_LocusCity.Value.ToString());
            string string_ExistDate;
            string string_TrainDesc = bpublic.ReplaceRichString(txt_TrainDesc.Text.ToString());
            string string_Linkman = bpublic.ReplaceString(txt_Linkman.Text.ToString());
            string string_Phone = bpublic.ReplaceString(txt_Phone.Text.ToString());
            string string_Fax = bpublic.ReplaceString(txt_Fax.Text.ToString());
            string string_Postcode = bpublic.ReplaceString(txt_Postcode.Text.ToString());
            string string_Website = bpublic.ReplaceString(txt_Website.Text.ToString());
            string string_Address = bpublic.ReplaceString(txt_Address.Text.ToString());
            //1920-12
            string_ExistDate = bpublic.ReplaceString(ddl_ExistYear.SelectedValue.ToString() + "-" + ddl_ExistMonth.SelectedValue.ToString());
            //检测Email地址
            string_SQL = "Select Email From [bst_Train_Account] Where Username<>'" + string_Username.Replace("'", "''") + "' And Email='" + string_Email.Replace("'", "''") + "'";
            if (baccess.ReaderFlag(string_SQL))
                Response.Write("<script>alert('该邮件地址已被其他用户占用，请使用其他邮件地址！');history.back(-1);</script>");
            else
            {
                strResult = btrain.Train_Account_BasicUpdate(string_Traid, string_Username, string_TrainName, string_Email,
                    string_Property, string_LocusArea, string_LocusCity, string_ExistDate, string_TrainDesc, string_Linkman,
                    string_Phone, string_Fax, string_Postcode, string_Website, string_Address);
                // A result of "1" counts as success. The page then reloads by location.href, so
                // the form is refilled from the saved record on a fresh GET; any other result
                // shows lbl_Error.
                if (strResult == "1")
                    Response.Write("<script>alert('操作成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
                else
                    lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
            }
        }
        #endregion

        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            postTraAccount_Basic();
        }
    }
}
