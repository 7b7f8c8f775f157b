/*
 * Serves an ASP.NET page where a logged-in person edits their basic profile, and it also answers
 * requests for city lists. Page_Load needs a Subid in session. On the first request it checks the
 * login, loads the site settings, fills every selection list and attaches client onchange scripts,
 * then Person_Basic_Read copies the stored profile into the controls. When ProvinceID or
 * HomeProvinceID resolves to a non-empty value, the matching city fill method writes a
 * comma-separated list and ends the response, so no page is rendered. btn_Submit_Click gathers the
 * controls, checks the ID number for IdType "1", saves through PersonDB, rebuilds each stored HTML
 * resume and redirects by script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Person
{
	/// <summary>
	/// Per_Account_Basic 的摘要说明。
	/// </summary>
	 
	public class Per_Account_Basic : System.Web.UI.Page
	{

        public string pub_WebName;
        /// <summary>
        /// Copied from Session["Subid"] in Page_Load on every request, then passed to
        /// System_Parameter_Title and to Build_HtmlResume.
        /// </summary>
        public string pub_Subid;

        protected TextBox txt_Realname;
        protected Button btn_Submit;
        protected DropDownList ddl_Marriage;
        protected DropDownList ddl_BirthYear;
        protected DropDownList ddl_BirthMonth;
        protected DropDownList ddl_BirthDay;
        protected DropDownList ddl_Nation;
        protected TextBox txt_Stature;
        protected TextBox txt_Country;
        protected DropDownList ddl_BYear;
        protected DropDownList ddl_BMonth;
        protected DropDownList ddl_Degree;
        protected DropDownList ddl_Contact1;
        protected DropDownList ddl_Contact2;
        protected DropDownList ddl_Contact3;
        protected DropDownList ddl_IdType;
        protected DropDownList ddl_WorkPlaceArea;
        protected DropDownList ddl_HomePlaceArea;
        protected DropDownList ddl_WorkPlaceCity;
        protected DropDownList ddl_HomePlaceCity;
        protected TextBox txt_IdCode;
        protected DropDownList ddl_Polity;
        protected TextBox txt_Contactway1;
        protected TextBox txt_Contactway2;
        protected TextBox txt_Contactway3;
        protected TextBox txt_PostCode;
        protected TextBox txt_Address;
        protected TextBox txt_HomePage;
        protected Label lbl_WebPhone;
        protected Label lbl_Email;
        protected Label lbl_IdCode;
        protected Label lbl_Error;
        /// <summary>
        /// These hidden inputs are written by the client onchange scripts attached in Page_Load,
        /// and btn_Submit_Click reads the chosen cities from them rather than from the city
        /// dropdowns.
        /// </summary>
        protected HtmlInputHidden hid_WorkPlaceCity;
        protected HtmlInputHidden hid_HomePlaceCity;
        protected RequiredFieldValidator rfv_Realname;
        protected RadioButtonList rbn_Sex;
        protected RequiredFieldValidator rfv_Sex;
        protected RangeValidator rav_WorkPlaceArea;
        protected RangeValidator rav_HomePlaceArea;
        protected RequiredFieldValidator rfv_Contactway1;
        protected RegularExpressionValidator rev_Stature;
        protected RegularExpressionValidator rev_PostCode;
        protected RangeValidator rav_WorkPlaceCity;
        protected RangeValidator rav_HomePlaceCity;
        protected RegularExpressionValidator rev_Contactway1;

        /// <summary>
        /// Looks first in view state, then in the request. It returns an empty string when neither
        /// holds a non-empty value, and Page_Load treats that as "no city list requested".
        /// </summary>
        private string ProvinceID
        {
            get
            {
                if (ViewState["provinceid"] != null && ViewState["provinceid"].ToString() != "")
                    return ViewState["provinceid"].ToString();
                else if (Request["provinceid"] != null && Request["provinceid"].ToString() != "")
                    return Request["provinceid"];
                else
                    return "";
            }
            set { ViewState["provinceid"] = value; }
        }

        /// <summary>
        /// Same lookup order as ProvinceID, but under the "homeplaceid" key, for the home-place
        /// city list.
        /// </summary>
        private string HomeProvinceID
        {
            get
            {
                if (ViewState["homeplaceid"] != null && ViewState["homeplaceid"].ToString() != "")
                    return ViewState["homeplaceid"].ToString();
                else if (Request["homeplaceid"] != null && Request["homeplaceid"].ToString() != "")
                    return Request["homeplaceid"];
                else
                    return "";
            }
            set { ViewState["homeplaceid"] = value; }
        }
        Publics pub = new Publics();
        Database data = new Database();
        DranoVio.Components.ResumeDB ResumeDB = new DranoVio.Components.ResumeDB();


        /// <summary>
        /// Runs on every request. A missing Subid sends the user to the index page, and
        /// Response.Redirect ends the request there.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
                pub_Subid = Session["Subid"].ToString();


            // The lists are filled only on the first request, because on postbacks their items and
            // selections come back from view state.
            if (Page.IsPostBack == false)
            {
                Checked_User();
                System_Parameter_Title();
                YearDropDownList_Fill();
                MonthDropDownList_Fill();
                DayDropDownList_Fill();
                Nation_List_Fill();

                BYearDropDownList_Fill();
                BMonthDropDownList_Fill();
                Degree_List_Fill();
                Contact1_List_Fill();
                Contact2_List_Fill();
                Contact3_List_Fill();

                WorkPlace_Area_List_Fill();
                // Each area list calls a client function named XmlPost_WorkPlaceCity or
                // XmlPost_HomePlaceCity when it changes. The city list's handler copies the chosen
                // value into the hidden field that the submit handler reads.
                ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                HomePlace_Area_List_Fill();
                ddl_HomePlaceArea.Attributes.Add("onchange", "XmlPost_HomePlaceCity(this);");
                ddl_HomePlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
            }
            
            // This check runs on postbacks too. A non-empty ProvinceID turns the request into a
            // city-list reply that ends inside WorkPlace_City_DropDownList_Fill. Otherwise a
            // placeholder item with value "1000" is added to the city list.
            if (ProvinceID != "")
                WorkPlace_City_DropDownList_Fill(ProvinceID);
            else
                ddl_WorkPlaceCity.Items.Add(new ListItem("请选择", "1000"));

            if (HomeProvinceID != "")
                HomePlace_City_DropDownList_Fill(HomeProvinceID);
            else
                ddl_HomePlaceCity.Items.Add(new ListItem("请选择", "1000"));

            // Person_Basic_Read runs after the placeholders are added, so it can clear them and
            // rebuild the city lists for the stored areas.
            if (Page.IsPostBack == false)
            {
                Person_Basic_Read();
            }

            
        }

        /// <summary>
        /// Both Perid and perUsername must be in session. Otherwise the user goes to the login page
        /// with Prevurl pointing back here.
        /// </summary>
        protected void Checked_User()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=Per_Account_Basic.aspx");
        }

        /// <summary>
        /// If the site's WebState reads "False", the close notice is written and Response.End stops
        /// the page. Otherwise the site name and phone are kept for display.
        /// </summary>
        protected void System_Parameter_Title()
        {
            DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
            SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                lbl_WebPhone.Text = dr["Phone"].ToString();
                dr.Close();
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        /// <summary>
        /// Lists birth years from the current year minus 16 down to the current year minus 100,
        /// newest first, which is 85 entries. The default selection is the current year minus 24,
        /// which always falls inside that range.
        /// </summary>
        protected void YearDropDownList_Fill()           //生日年份
        {
            int StartYear;
            int EndYear;
            int i;
            StartYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 100;
            EndYear = Convert.ToInt32(DateTime.Now.Year.ToString())-16;
            for (i = EndYear; i >= StartYear; i--)
                ddl_BirthYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
           ddl_BirthYear.SelectedValue= (Convert.ToInt32(DateTime.Now.Year.ToString()) - 24).ToString();
            
        }

        protected void MonthDropDownList_Fill()        //生日月份
        {
            int i;
            for (i = 1; i <=12; i++)
                ddl_BirthMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
        }

        /// <summary>
        /// Always offers days 1 to 31, whatever month is chosen.
        /// </summary>
        protected void DayDropDownList_Fill()         //生日日期
        {
            int i;
            for (i = 1; i <= 31; i++)
                ddl_BirthDay.Items.Add(new ListItem(i.ToString(), i.ToString()));
        }

        /// <summary>
        /// Binds the nation names as text and their Mid values as item values, in Orderid order.
        /// </summary>
        protected void Nation_List_Fill()          //民族
        {
            string sql;
            DataView dv = new DataView();
            sql = "Select Mid,cnName From [bst_System_Nation] Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_Nation.DataSource = dv;
            ddl_Nation.DataTextField = "cnName";
            ddl_Nation.DataValueField = "Mid";
            ddl_Nation.DataBind();
            dv.Dispose();
        }


        /// <summary>
        /// Year list for the Graduate value. It runs from the current year plus 5 down to the
        /// current year minus 70 (76 entries) and defaults to the current year.
        /// </summary>
        protected void BYearDropDownList_Fill()
        {
            int StartYear;
            int EndYear;
            int i;
            StartYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
            EndYear = Convert.ToInt32(DateTime.Now.Year.ToString())+5;
            for (i = EndYear; i >= StartYear; i--)
                ddl_BYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            ddl_BYear.SelectedValue = DateTime.Now.Year.ToString();
        }

        protected void BMonthDropDownList_Fill()
        {
            int i;
            for (i = 1; i <=12; i++)
                ddl_BMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            // Defaults to month 7. Person_Basic_Read overrides this when a Graduate value is
            // stored.
            ddl_BMonth.SelectedValue ="7";

        }

        protected void Degree_List_Fill()
        {
            string sql;
            DataView dv = new DataView();
            sql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_Degree.DataSource = dv;
            ddl_Degree.DataTextField = "cnName";
            ddl_Degree.DataValueField = "Mid";
            ddl_Degree.DataBind();
            // Setting SelectedValue to a value that is not among the bound items throws. So a Mid
            // of 60 must exist in bst_System_Degree, and likewise 2 and 3 in the contact-way table
            // for the other two lists.
            ddl_Degree.SelectedValue = "60";
            dv.Dispose();
        }

        protected void Contact1_List_Fill()
        {
            string sql;
            DataView dv = new DataView();
            // The first contact-way list only offers rows whose Mid is 4 or less, while the other
            // two offer every row.
            sql = "Select Mid,cnName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_Contact1.DataSource = dv;
            ddl_Contact1.DataTextField = "cnName";
            ddl_Contact1.DataValueField = "Mid";
            ddl_Contact1.DataBind();
            dv.Dispose();
        }

        protected void Contact2_List_Fill()
        {
            string sql;
            DataView dv = new DataView();
            sql = "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_Contact2.DataSource = dv;
            ddl_Contact2.DataTextField = "cnName";
            ddl_Contact2.DataValueField = "Mid";
            ddl_Contact2.DataBind();
            ddl_Contact2.SelectedValue = "2";
            dv.Dispose();
        }

        protected void Contact3_List_Fill()
        {
            string sql;
            DataView dv = new DataView();
            sql = "Select Mid,cnName From [bst_System_Contactway] Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_Contact3.DataSource = dv;
            ddl_Contact3.DataTextField = "cnName";
            ddl_Contact3.DataValueField = "Mid";
            ddl_Contact3.DataBind();
            ddl_Contact3.SelectedValue = "3";
            dv.Dispose();
        }

        protected void WorkPlace_Area_List_Fill()
        {
            string sql;
            DataView dv = new DataView();
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_WorkPlaceArea.DataSource = dv;
            ddl_WorkPlaceArea.DataValueField = "Pid";
            ddl_WorkPlaceArea.DataTextField = "cnPlaceName";
            ddl_WorkPlaceArea.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Builds the reply for a city-list request and always ends the response, so the rest of
        /// the page lifecycle never runs. Input that is not an integer gets an empty reply.
        /// </summary>
        protected void WorkPlace_City_DropDownList_Fill(string ProvincesId)
        {
            string retValue = "";
            int ProvinceNumber;
            if (!int.TryParse(ProvincesId, out ProvinceNumber))
            {
                Response.Write(retValue);
                Response.End();
                return;
            }
            // Selects the area row itself plus its children. Top-level areas have Parentid 0, so
            // ordering by Parentid puts the area row first.
            string SqlQueryString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ProvinceNumber + " or Parentid=" + ProvinceNumber + " Order By Parentid Asc,Orderid Asc";
            DataSet ds = new DataSet();
            ds = data.ReaderDataSet(SqlQueryString);

            if (ds.Tables[0].Rows.Count != 0)
            {
                // The first row is written as "Pid|Name" and each child as "Pid|- Name". For
                // example, rows (5,A), (51,B), (52,C) give ",5|A,51|- B,52|- C" before the leading
                // comma is dropped.
                retValue = retValue + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                {
                    retValue = retValue + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                }
                // Removes the leading comma, giving "5|A,51|- B,52|- C" in the example above. When
                // there are no rows, the reply stays empty.
                retValue = retValue.Substring(1);
            }

            Response.Write(retValue);
            Response.End();
        }


        protected void HomePlace_Area_List_Fill()
        {
            string sql;
            DataView dv = new DataView();
            sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            dv = data.ReaderDataView(sql);
            ddl_HomePlaceArea.DataSource = dv;
            ddl_HomePlaceArea.DataValueField = "Pid";
            ddl_HomePlaceArea.DataTextField = "cnPlaceName";
            ddl_HomePlaceArea.DataBind();
            dv.Dispose();
        }

        /// <summary>
        /// Same reply format and early end as WorkPlace_City_DropDownList_Fill, used for the
        /// home-place list.
        /// </summary>
        protected void HomePlace_City_DropDownList_Fill(string ProvincesId)
        {
            string retValue = "";
            int ProvinceNumber;
            if (!int.TryParse(ProvincesId, out ProvinceNumber))
            {
                Response.Write(retValue);
                Response.End();
                return;
            }
            string SqlQueryString = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + ProvinceNumber + " or Parentid=" + ProvinceNumber + " Order By Parentid Asc,Orderid Asc";
            DataSet ds = new DataSet();
            ds = data.ReaderDataSet(SqlQueryString);

            if (ds.Tables[0].Rows.Count != 0)
            {
                retValue = retValue + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                {
                    retValue = retValue + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                }
                retValue = retValue.Substring(1);
            }

            Response.Write(retValue);
            Response.End();
        }

        /// <summary>
        /// Loads the logged-in person's profile row and sets each control. Columns that read back
        /// as DBNull leave the defaults set by the fill methods.
        /// </summary>
        protected void Person_Basic_Read()
        {
            string SqlQuery;
            string Perid;
            string Sex;
            string Marriage;
            string BirthDate;
            string Nation;
            string Polity;
            string WorkPlaceArea;
            string WorkPlaceCity;
            string HomePlaceArea;
            string HomePlaceCity;
            string Degree;
            string Graduate;
          
            string IdType;
            string Contact1;
            string Contact2;
            string Contact3;
            string[] arr;
            SqlDataReader dr;
            SqlDataReader dr2;
            int i;
            int j;


            DranoVio.Components.PersonDB PersonDB = new DranoVio.Components.PersonDB();

            // Repeats the login check, this time returning the user to the current path after
            // login.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            Perid = Session["Perid"].ToString();
           

            dr = PersonDB.Person_Basic_Read(Perid);
            try
            {
            if (dr.Read())
            {
                txt_Realname.Text = dr["Realname"].ToString();

                Sex = dr["Sex"].ToString();
                // A DBNull column gives the same string as DBNull.Value.ToString(), so this
                // comparison skips null columns. The same pattern guards every optional field
                // below.
                if (Sex != DBNull.Value.ToString())
                    rbn_Sex.SelectedValue = Sex;

                Marriage = dr["Marriage"].ToString();
                if (Marriage != DBNull.Value.ToString())
                    ddl_Marriage.SelectedValue = Marriage;

                BirthDate = dr["BirthDate"].ToString();
                // The year, month and day selections must match items in the birth lists. A birth
                // year outside the 85-year window throws when it is assigned.
                if (BirthDate != DBNull.Value.ToString())
                {
                    ddl_BirthYear.SelectedValue = Convert.ToDateTime(BirthDate).Year.ToString();
                    ddl_BirthMonth.SelectedValue = Convert.ToDateTime(BirthDate).Month.ToString();
                    ddl_BirthDay.SelectedValue = Convert.ToDateTime(BirthDate).Day.ToString();
                }

                txt_Stature.Text = dr["Stature"].ToString();
                txt_Country.Text = dr["Country"].ToString();

                Nation = dr["Nation"].ToString();
                if (Nation != DBNull.Value.ToString())
                    ddl_Nation.SelectedValue = Nation;

                

                WorkPlaceArea = dr["WorkPlaceArea"].ToString();
                WorkPlaceCity = dr["WorkPlaceCity"].ToString();

                HomePlaceArea = dr["HomePlaceArea"].ToString();
                HomePlaceCity = dr["HomePlaceCity"].ToString();
                if (WorkPlaceArea != DBNull.Value.ToString())
                {
                    ddl_WorkPlaceArea.SelectedValue = WorkPlaceArea;
                    // Clears the placeholder added in Page_Load and rebuilds the city list for the
                    // stored area. The area row comes without a prefix and its children are shown
                    // with "- ".
                    ddl_WorkPlaceCity.Items.Clear();
                    SqlQuery = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + WorkPlaceArea + " or Parentid=" + WorkPlaceArea + " Order By Pid Asc,Orderid Asc";
                    dr2 = data.ReaderRows(SqlQuery);

                    while (dr2.Read())
                    {
                        if (WorkPlaceArea == dr2["Pid"].ToString())
                            ddl_WorkPlaceCity.Items.Add(new ListItem(dr2["cnPlaceName"].ToString(), dr2["Pid"].ToString()));
                        else
                            ddl_WorkPlaceCity.Items.Add(new ListItem("- " + dr2["cnPlaceName"].ToString(), dr2["Pid"].ToString()));
                    }
                    dr2.Close();
                    // The stored city is selected only if it appears in the rebuilt list. It is
                    // also copied to the hidden field so that an unchanged form posts it back.
                    if (WorkPlaceCity != DBNull.Value.ToString())
                    {
                        for (i = 0; i < ddl_WorkPlaceCity.Items.Count; i++)
                        {
                            if (ddl_WorkPlaceCity.Items[i].Value.ToString() == WorkPlaceCity)
                            {
                                ddl_WorkPlaceCity.SelectedValue = WorkPlaceCity;
                                hid_WorkPlaceCity.Value = WorkPlaceCity;
                            }

                        }

                    }
                }
                if (HomePlaceArea != DBNull.Value.ToString())
                {
                    ddl_HomePlaceArea.SelectedValue = HomePlaceArea;
                    ddl_HomePlaceCity.Items.Clear();
                    SqlQuery = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + HomePlaceArea + " or Parentid=" + HomePlaceArea + " Order By Pid Asc,Orderid Asc";
                    dr2 = data.ReaderRows(SqlQuery);

                    while (dr2.Read())
                    {
                        if (HomePlaceArea == dr2["Pid"].ToString())
                            ddl_HomePlaceCity.Items.Add(new ListItem(dr2["cnPlaceName"].ToString(), dr2["Pid"].ToString()));
                        else
                            ddl_HomePlaceCity.Items.Add(new ListItem("- " + dr2["cnPlaceName"].ToString(), dr2["Pid"].ToString()));
                    }
                    dr2.Close();
                    if (HomePlaceCity != DBNull.Value.ToString())
                    {
                        for (j = 0; j < ddl_HomePlaceCity.Items.Count; j++)
                        {
                            if (ddl_HomePlaceCity.Items[j].Value.ToString() == HomePlaceCity)
                            {
                                ddl_HomePlaceCity.SelectedValue = HomePlaceCity;
                                hid_HomePlaceCity.Value = HomePlaceCity;
                            }

                        }

                    }
                }

                IdType = dr["IdType"].ToString();
                if (IdType != DBNull.Value.ToString())
                    ddl_IdType.SelectedValue = IdType;
                txt_IdCode.Text = dr["IdCode"].ToString();

                Polity = dr["Polity"].ToString();
                if (Polity != DBNull.Value.ToString())
                    ddl_Polity.SelectedValue = Polity;

                Degree = dr["Degree"].ToString();
                if (Degree != DBNull.Value.ToString())
                    ddl_Degree.SelectedValue = Degree;

                Graduate = dr["Graduate"].ToString();
                if (Graduate != DBNull.Value.ToString())
                {
                     // Expects the "year-month" form that btn_Submit_Click stores. arr[0] and
                     // arr[1] must be values in the BYear and BMonth lists.
                     arr= Graduate.Split('-');
                    ddl_BYear.SelectedValue = arr[0].ToString();                   
                    ddl_BMonth.SelectedValue = arr[1].ToString();
                }
                lbl_Email.Text = dr["Email"].ToString();
                Contact1 = dr["Contact1"].ToString();
                Contact2 = dr["Contact2"].ToString();
                Contact3 = dr["Contact3"].ToString();

                if (Contact1 != DBNull.Value.ToString())
                    ddl_Contact1.SelectedValue = Contact1;
                if (Contact2 != DBNull.Value.ToString())
                    ddl_Contact2.SelectedValue = Contact2;
                if (Contact3 != DBNull.Value.ToString())
                    ddl_Contact3.SelectedValue = Contact3;

                txt_Contactway1.Text = dr["Contactway1"].ToString();
                txt_Contactway2.Text = dr["Contactway2"].ToString();
                txt_Contactway3.Text = dr["Contactway3"].ToString();
               
                txt_PostCode.Text = dr["PostCode"].ToString().Trim();
                txt_Address.Text = dr["Address"].ToString();
                txt_HomePage.Text = dr["HomePage"].ToString();
                dr.Close();
            }
            }
            finally
            {
                // Closes the reader even if setting a control throws. On success it was already
                // closed inside the try block.
                dr.Close();
            }

        }

        /// <summary>
        /// Saves the form for the person in session. The return address defaults to the current
        /// path and can be replaced by a PrevUrl parameter only when IsLocalUrl accepts it.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
	{
          
            string Result;
            string Subid=pub_Subid;
            string Prevurl = Request.CurrentExecutionFilePath.ToString();
            string Perid;
            string tempBirthYear;
            string tempBirthMonth;
            string tempBirthDay;

            DranoVio.Components.PersonDB PersonDB = new DranoVio.Components.PersonDB();
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            Perid = Session["Perid"].ToString();
            if (Request.Params["PrevUrl"] != null && IsLocalUrl(Request.Params["PrevUrl"].ToString()))
                Prevurl = Request.Params["PrevUrl"].ToString();
         
            //获取输入
            string Realname = pub.ReplaceString(txt_Realname.Text.ToString());
            string Sex = pub.ReplaceString(rbn_Sex.SelectedValue.ToString());
            string Marriage = pub.ReplaceString(ddl_Marriage.SelectedValue.ToString());
            // The birthday is stored as "year-month-day" without zero padding, for example month 3
            // and day 9 give "-3-9".
            string Birthday = pub.ReplaceString(ddl_BirthYear.SelectedValue.ToString() + "-" + ddl_BirthMonth.SelectedValue.ToString() + "-" + ddl_BirthDay.SelectedValue.ToString());
            string Stature = pub.ReplaceString(txt_Stature.Text.ToString());
            string Nation = pub.ReplaceString(ddl_Nation.SelectedValue.ToString());
            string Polity = pub.ReplaceString(ddl_Polity.SelectedValue.ToString());
            string WorkPlaceArea = pub.ReplaceString(ddl_WorkPlaceArea.SelectedValue.ToString());
            // The cities come from the hidden fields, not from the city dropdowns, whose
            // client-side changes are not part of the posted selection state.
            string WorkPlaceCity = pub.ReplaceString(hid_WorkPlaceCity.Value.ToString());
            string HomePlaceArea = pub.ReplaceString(ddl_HomePlaceArea.SelectedValue.ToString());
            string HomePlaceCity = pub.ReplaceString(hid_HomePlaceCity.Value.ToString());
            string Degree = pub.ReplaceString(ddl_Degree.SelectedValue.ToString());
            string Graduate = pub.ReplaceString(ddl_BYear.SelectedValue.ToString() + "-" + ddl_BMonth.SelectedValue.ToString());
             string IdType = pub.ReplaceString(ddl_IdType.SelectedValue.ToString());
            string IdCode = pub.ReplaceString(txt_IdCode.Text.ToString());
            
            string Country = pub.ReplaceString(txt_Country.Text.ToString());
            string Contact1 = pub.ReplaceString(ddl_Contact1.SelectedValue.ToString());
            string Contact2 = pub.ReplaceString(ddl_Contact2.SelectedValue.ToString());
            string Contact3 = pub.ReplaceString(ddl_Contact3.SelectedValue.ToString());
            string Contactway1 = pub.ReplaceString(txt_Contactway1.Text.ToString());
            string Contactway2 = pub.ReplaceString(txt_Contactway2.Text.ToString());
            string Contactway3 = pub.ReplaceString(txt_Contactway3.Text.ToString());
            
            string PostCode = pub.ReplaceString(txt_PostCode.Text.ToString());
            string Address = pub.ReplaceString(txt_Address.Text.ToString());
            string HomePage = pub.ReplaceString(txt_HomePage.Text.ToString());

            // For IdType "1", the month and day are zero-padded to build a year+MM+DD string for
            // pub.IdCode_Validator. For example, month "3" and day "9" become "03" and "09". An
            // empty IdCode skips the check, and a failed check shows a message and stops before
            // any save.
            if (IdType == "1")
            {
                tempBirthYear = ddl_BirthYear.SelectedValue.ToString();
                tempBirthMonth = ddl_BirthMonth.SelectedValue.ToString();
                tempBirthDay = ddl_BirthDay.SelectedValue.ToString();

                if (tempBirthMonth.Length.ToString() == "1")
                {
                    tempBirthMonth = "0" + tempBirthMonth;
                }
                if (tempBirthDay.Length.ToString() == "1")
                {
                    tempBirthDay = "0" + tempBirthDay;
                }

                if (IdCode != "" && pub.IdCode_Validator(IdCode, tempBirthYear + tempBirthMonth + tempBirthDay, 1) == false)
                {
                    lbl_IdCode.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> 您填写的身份证号码不正确！";
                    return;
                }
            }
            
            // Person_Basic_Update returns "1" on success. Any other result shows the failure
            // message and redirects nowhere.
            Result = PersonDB.Person_Basic_Update(Perid, Realname, Sex, Marriage, Birthday, Stature, Nation, Polity, WorkPlaceArea, WorkPlaceCity, HomePlaceArea, HomePlaceCity,  Degree, Graduate, IdType, IdCode, Country, Contact1,Contact2,Contact3, Contactway1,Contactway2,Contactway3,PostCode, Address,HomePage);

            if (Result == "1")
            {
                // After a successful save, each resume belonging to this person is rebuilt as HTML
                // so that it picks up the new basic data.
                SqlDataReader dr = data.ReaderRows("Select Resid From [bst_Person_Resume] Where Perid=" + Perid + "");
                while (dr.Read())
                {
                    string flag = ResumeDB.Build_HtmlResume(Perid, dr["Resid"].ToString(),Subid);
                }
                dr.Close();
                // Prevurl is passed through JsStringEncode so that it cannot break out of the
                // quoted JavaScript string in the alert-and-redirect script.
                Response.Write("<script>alert('操作成功！');location.href='" + JsStringEncode(Prevurl) + "';</script>");
      
            }
            else
                lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 操作失败，请检测您填写的数据是否符合标准！";

        }

        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            foreach (char c in url)
            {
                if (c <= ' ' || c == '\u007f')
                    return false;
            }
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\"))
                return false;
            // A colon before any path, query or fragment character marks a scheme such as
            // "javascript:". A colon after one of them, as in a query string, is allowed.
            int colon = url.IndexOf(':');
            int stop = url.IndexOfAny(new char[] { '/', '?', '#' });
            if (colon >= 0 && (stop < 0 || colon < stop))
                return false;
            Uri parsed;
            return Uri.TryCreate(url, UriKind.Relative, out parsed);
        }

        private static string JsStringEncode(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                if ((c < 128 && char.IsLetterOrDigit(c)) || "/.?=&_-%#".IndexOf(c) >= 0)
                    sb.Append(c);
                else
                    sb.AppendFormat("\\u{0:x4}", (int)c);
            }
            return sb.ToString();
        }
		
	}
}
