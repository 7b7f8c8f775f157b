/*
 * Edits the English basic-profile section of a signed-in person's resume. On a first request,
 * Page_Load checks the session and reads site settings. It then fills every dropdown from year
 * ranges or lookup tables, and LoadResume copies the stored profile into the controls. Any request
 * carrying a provinceid or homeplaceid value gets a plain-text list of places instead, and the
 * response ends there. The submit handler reads the controls, checks the ID code when the ID type
 * is "1", saves through PersonDB, raises the resume's completion flags and level, and rebuilds the
 * HTML resume. City choices travel in two hidden inputs, which LoadResume and client-side onchange
 * scripts both fill.
 */
namespace DranoVio.c_Resume
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// All work starts from OnInit, which attaches Page_Load through InitializeComponent; the
    /// submit handler is wired by the page markup.
    /// </summary>
    public class Res_Resume_EnBasic : Page
    {
        /// <summary>
        /// Publics supplies ReplaceString and IdCode_Validator; Database runs the SQL text built
        /// inside this page.
        /// </summary>
        private Publics publics = new Publics();
        private Database database = new Database();
        /// <summary>
        /// Protected control fields are filled by ASP.NET from the server controls with the same
        /// IDs in the page markup.
        /// </summary>
        protected Button btn_Submit;
        protected DropDownList ddl_BirthDay;
        protected DropDownList ddl_BirthMonth;
        protected DropDownList ddl_BirthYear;
        protected DropDownList ddl_BMonth;
        protected DropDownList ddl_BYear;
        protected DropDownList ddl_Contact1;
        protected DropDownList ddl_Contact2;
        protected DropDownList ddl_Contact3;
        protected DropDownList ddl_Degree;
        protected DropDownList ddl_HomePlaceArea;
        protected DropDownList ddl_HomePlaceCity;
        protected DropDownList ddl_IdType;
        protected DropDownList ddl_Marriage;
        protected DropDownList ddl_Nation;
        protected DropDownList ddl_Polity;
        protected DropDownList ddl_WorkPlaceArea;
        protected DropDownList ddl_WorkPlaceCity;
        protected Label lbl_Email;
        protected Label lbl_Error;
        protected Label lbl_IdCode;
        protected Label lbl_WebPhone;
        /// <summary>
        /// The city dropdowns' onchange scripts copy the chosen value into these inputs, and
        /// LoadResume seeds them from the stored profile. The submit handler reads the cities from
        /// here, not from the dropdowns.
        /// </summary>
        protected HtmlInputHidden hid_HomePlaceCity;
        protected HtmlInputHidden hid_WorkPlaceCity;
        /// <summary>
        /// Site id copied from Session["Subid"] at the start of every request. It is passed to the
        /// site-parameter lookup and to Build_HtmlResume.
        /// </summary>
        public string pub_Subid;
        /// <summary>
        /// Set from the WebName column in LoadWebParameter; it stays null if that lookup returns no
        /// reader.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Used only after a successful save, to regenerate the HTML form of the resume.
        /// </summary>
        private ResumeDB resumeDB = new ResumeDB();
        protected RangeValidator rav_HomePlaceArea;
        protected RangeValidator rav_HomePlaceCity;
        protected RangeValidator rav_WorkPlaceArea;
        protected RangeValidator rav_WorkPlaceCity;
        protected RegularExpressionValidator rev_Contactway1;
        protected RegularExpressionValidator rev_PostCode;
        protected RegularExpressionValidator rev_Stature;
        protected RequiredFieldValidator rfv_Contactway1;
        protected RequiredFieldValidator rfv_Realname;
        protected RequiredFieldValidator rfv_Sex;
        protected RadioButtonList rbn_Sex;
        protected TextBox txt_Address;
        protected TextBox txt_Contactway1;
        protected TextBox txt_Contactway2;
        protected TextBox txt_Contactway3;
        protected TextBox txt_Country;
        protected TextBox txt_HomePage;
        protected TextBox txt_IdCode;
        protected TextBox txt_PostCode;
        protected TextBox txt_Realname;
        protected TextBox txt_Stature;

        /// <summary>
        /// Turns request text into an integer string before it is concatenated into SQL. For
        /// example, "42" gives "42", " 42 " gives "42", "007" gives "7", "-5" gives "-5", and
        /// "abc", an empty string or a value too large for int gives "0".
        /// </summary>
        private static string ToIdString(string value)
        {
            int id;
            return int.TryParse(value, out id) ? id.ToString() : "0";
        }

        /// <summary>
        /// Sends visitors without both session keys to the login page; it runs only on the first,
        /// non-postback request.
        /// </summary>
        private void CheckLogin()
        {
            string resid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                // Resid is passed through ReplaceString here but not through ToIdString, so the
                // redirect carries the cleaned text as given.
                resid = this.publics.ReplaceString(base.Request.Params["Resid"].ToString());
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                // Prevurl is built from the current path plus "?Resid=". Response.Redirect ends
                // the request, so none of the later binding runs for an anonymous visitor.
                base.Response.Redirect("../c_Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
        }

        /// <summary>
        /// Fills the nation list from its lookup table in Orderid order, showing enName and posting
        /// Mid.
        /// </summary>
        private void BindNation()
        {
            string selectCommandText = "Select Mid,enName From [bst_System_Nation] Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_Nation.DataSource = view;
            this.ddl_Nation.DataTextField = "enName";
            this.ddl_Nation.DataValueField = "Mid";
            this.ddl_Nation.DataBind();
            view.Dispose();
        }

        /// <summary>
        /// Offers graduation years from five years ahead down to seventy years back, newest first.
        /// With current year Y that is Y+5 down to Y-70, which is 76 entries, and Y is preselected.
        /// </summary>
        private void BindGraduateYear()
        {
            int oldestYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 70;
            int newestYear = Convert.ToInt32(DateTime.Now.Year.ToString()) + 5;
            int currentYear = Convert.ToInt32(DateTime.Now.Year.ToString());
            for (int i = newestYear; i >= oldestYear; i--)
            {
                this.ddl_BYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            this.ddl_BYear.SelectedValue = currentYear.ToString();
        }

        /// <summary>
        /// Months 1 to 12 without zero padding, so the values match DateTime.Month text and the
        /// parts split from the stored Graduate value; "7" is preselected.
        /// </summary>
        private void BindGraduateMonth()
        {
            for (int i = 1; i <= 12; i++)
            {
                this.ddl_BMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            this.ddl_BMonth.SelectedValue = "7";
        }

        /// <summary>
        /// The list must contain an item with value "60" once bound, since that value is
        /// preselected for new profiles.
        /// </summary>
        private void BindDegree()
        {
            string selectCommandText = "Select Mid,enName From [bst_System_Degree] Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_Degree.DataSource = view;
            this.ddl_Degree.DataTextField = "enName";
            this.ddl_Degree.DataValueField = "Mid";
            this.ddl_Degree.DataBind();
            this.ddl_Degree.SelectedValue = "60";
            view.Dispose();
        }

        /// <summary>
        /// The first contact type draws only from rows with Mid up to 4, while the second and third
        /// use the full table.
        /// </summary>
        private void BindContact1()
        {
            string selectCommandText = "Select Mid,enName From [bst_System_Contactway] Where Mid<=4 Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_Contact1.DataSource = view;
            this.ddl_Contact1.DataTextField = "enName";
            this.ddl_Contact1.DataValueField = "Mid";
            this.ddl_Contact1.DataBind();
            view.Dispose();
        }

        /// <summary>
        /// Same table as BindContact1 without the Mid filter; "2" is preselected.
        /// </summary>
        private void BindContact2()
        {
            string selectCommandText = "Select Mid,enName From [bst_System_Contactway] Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_Contact2.DataSource = view;
            this.ddl_Contact2.DataTextField = "enName";
            this.ddl_Contact2.DataValueField = "Mid";
            this.ddl_Contact2.DataBind();
            this.ddl_Contact2.SelectedValue = "2";
            view.Dispose();
        }

        /// <summary>
        /// Same as BindContact2 but for the third contact, with "3" preselected.
        /// </summary>
        private void BindContact3()
        {
            string selectCommandText = "Select Mid,enName From [bst_System_Contactway] Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_Contact3.DataSource = view;
            this.ddl_Contact3.DataTextField = "enName";
            this.ddl_Contact3.DataValueField = "Mid";
            this.ddl_Contact3.DataBind();
            this.ddl_Contact3.SelectedValue = "3";
            view.Dispose();
        }

        /// <summary>
        /// Answers a city request for the work place. It writes "Pid|Name" pairs separated by
        /// commas, then ends the response so the output holds nothing but this list.
        /// </summary>
        private void WriteWorkPlaceCity(string placeId)
        {
            string cityList = "";
            // Only an integer string reaches the SQL below; anything unparsable becomes "0".
            placeId = ToIdString(placeId);
            // The query returns the area row itself plus its direct children. Ordering by Parentid
            // first decides which row comes out first.
            string selectCommandText = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + placeId + " or Parentid=" + placeId + " Order By Parentid Asc,Orderid Asc";
            DataSet dataSet = new DataSet();
            dataSet = this.database.ReaderDataSet(selectCommandText);
            if (dataSet.Tables[0].Rows.Count != 0)
            {
                // The first row is written without a dash and each later row with "- ". For
                // example, rows (5,"A"), (51,"B"), (52,"C") give "5|A,51|- B,52|- C".
                cityList = cityList + "," + dataSet.Tables[0].Rows[0][0].ToString() + "|" + dataSet.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    cityList = cityList + "," + dataSet.Tables[0].Rows[i][0].ToString() + "|- " + dataSet.Tables[0].Rows[i][1].ToString();
                }
                // Drops the leading comma left by the loop. When no row matches, the written body
                // is an empty string.
                cityList = cityList.Substring(1);
            }
            base.Response.Write(cityList);
            // Response.End stops page processing at once, so the rest of Page_Load, including
            // LoadResume, never runs on these requests.
            base.Response.End();
        }

        /// <summary>
        /// Top-level areas are the rows whose Parentid is 0; values are Pid and text is
        /// enPlaceName.
        /// </summary>
        private void BindHomePlaceArea()
        {
            string selectCommandText = "Select Pid,enPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_HomePlaceArea.DataSource = view;
            this.ddl_HomePlaceArea.DataValueField = "Pid";
            this.ddl_HomePlaceArea.DataTextField = "enPlaceName";
            this.ddl_HomePlaceArea.DataBind();
            view.Dispose();
        }

        /// <summary>
        /// Same list format and early end as WriteWorkPlaceCity, serving the home-place city
        /// dropdown.
        /// </summary>
        private void WriteHomePlaceCity(string placeId)
        {
            string cityList = "";
            placeId = ToIdString(placeId);
            string selectCommandText = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + placeId + " or Parentid=" + placeId + " Order By Parentid Asc,Orderid Asc";
            DataSet dataSet = new DataSet();
            dataSet = this.database.ReaderDataSet(selectCommandText);
            if (dataSet.Tables[0].Rows.Count != 0)
            {
                cityList = cityList + "," + dataSet.Tables[0].Rows[0][0].ToString() + "|" + dataSet.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    cityList = cityList + "," + dataSet.Tables[0].Rows[i][0].ToString() + "|- " + dataSet.Tables[0].Rows[i][1].ToString();
                }
                cityList = cityList.Substring(1);
            }
            base.Response.Write(cityList);
            base.Response.End();
        }

        /// <summary>
        /// Reads the site's parameters for pub_Subid. When WebState reads "False", it writes the
        /// site's CloseInfo text and ends the response before any control is bound.
        /// </summary>
        private void LoadWebParameter()
        {
            DranoVio.Components.Systems systems = new DranoVio.Components.Systems();
            SqlDataReader dr = systems.System_Parameter_Title(this.pub_Subid);
            if (dr != null)
            {
                // The column is compared by its text, so a SQL bit false reads as "False" here.
                if (dr["WebState"].ToString() == "False")
                {
                    base.Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    base.Response.End();
                }
                // Reached only while the site is open, because Response.End above stops the
                // request otherwise.
                this.pub_WebName = dr["WebName"].ToString();
                dr.Close();
            }
        }

        /// <summary>
        /// Same top-level area query as BindHomePlaceArea, bound to the work-place dropdown.
        /// </summary>
        private void BindWorkPlaceArea()
        {
            string selectCommandText = "Select Pid,enPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            DataView view = new DataView();
            view = this.database.ReaderDataView(selectCommandText);
            this.ddl_WorkPlaceArea.DataSource = view;
            this.ddl_WorkPlaceArea.DataValueField = "Pid";
            this.ddl_WorkPlaceArea.DataTextField = "enPlaceName";
            this.ddl_WorkPlaceArea.DataBind();
            view.Dispose();
        }

        /// <summary>
        /// Birth years run from 16 to 100 years back, newest first. With current year Y that is
        /// Y-16 down to Y-100, which is 85 entries, and Y-24 is preselected.
        /// </summary>
        private void BindBirthYear()
        {
            int oldestYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 100;
            int newestYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 16;
            int defaultYear = Convert.ToInt32(DateTime.Now.Year.ToString()) - 24;
            for (int i = newestYear; i >= oldestYear; i--)
            {
                this.ddl_BirthYear.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
            this.ddl_BirthYear.SelectedValue = defaultYear.ToString();
        }

        private void BindBirthMonth()
        {
            for (int i = 1; i <= 12; i++)
            {
                this.ddl_BirthMonth.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }

        /// <summary>
        /// Always 31 day entries, whatever month is chosen.
        /// </summary>
        private void BindBirthDay()
        {
            for (int i = 1; i <= 31; i++)
            {
                this.ddl_BirthDay.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }

        /// <summary>
        /// Copies the stored English basic profile into the controls. It must run after all Bind
        /// methods so that each SelectedValue assignment finds its item. It also rebuilds both city
        /// lists for the stored areas.
        /// </summary>
        private void LoadResume()
        {
            string resid = "0";
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                // Resid is cleaned and then forced to an integer string, so "abc" becomes "0" and
                // fails the ownership check below.
                resid = ToIdString(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                base.Response.Redirect("../c_Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            string perid = base.Session["Perid"].ToString();
            // Confirms the resume belongs to the session's person. If no row matches, the request
            // goes to the error page with Param 1001.
            string selectCommandText = "Select Resid From [bst_Person_Resume] Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
            if (!this.database.ReaderFlag(selectCommandText))
            {
                base.Response.Redirect("../c_Public/Error.aspx?Param=1001&Prevurl=../c_Resume/Index.aspx");
                base.Response.End();
            }
            PersonDB rdb = new PersonDB();
            // Only the first row from Person_Basic_Read is used; when there is none, the controls
            // keep their bound defaults.
            SqlDataReader reader = rdb.Person_Basic_Read(perid);
            if (reader.Read())
            {
                this.txt_Realname.Text = reader["enRealname"].ToString();
                string sex = reader["Sex"].ToString();
                // A NULL column reads back as DBNull, whose text is empty. Each of these checks
                // therefore skips null or empty columns and keeps the dropdown's default.
                if (sex != DBNull.Value.ToString())
                {
                    this.rbn_Sex.SelectedValue = sex;
                }
                string marriage = reader["Marriage"].ToString();
                if (marriage != DBNull.Value.ToString())
                {
                    this.ddl_Marriage.SelectedValue = marriage;
                }
                string birthDate = reader["BirthDate"].ToString();
                if (birthDate != DBNull.Value.ToString())
                {
                    // DateTime parts give unpadded numbers such as "3" and "7", which match the
                    // unpadded values of the birth month and day lists.
                    this.ddl_BirthYear.SelectedValue = Convert.ToDateTime(birthDate).Year.ToString();
                    this.ddl_BirthMonth.SelectedValue = Convert.ToDateTime(birthDate).Month.ToString();
                    this.ddl_BirthDay.SelectedValue = Convert.ToDateTime(birthDate).Day.ToString();
                }
                this.txt_Stature.Text = reader["Stature"].ToString();
                this.txt_Country.Text = reader["enCountry"].ToString();
                string nation = reader["Nation"].ToString();
                if (nation != DBNull.Value.ToString())
                {
                    this.ddl_Nation.SelectedValue = nation;
                }
                string workPlaceArea = reader["WorkPlaceArea"].ToString();
                string workPlaceCity = reader["WorkPlaceCity"].ToString();
                string homePlaceArea = reader["HomePlaceArea"].ToString();
                string homePlaceCity = reader["HomePlaceCity"].ToString();
                if (workPlaceArea != DBNull.Value.ToString())
                {
                    this.ddl_WorkPlaceArea.SelectedValue = workPlaceArea;
                    // Replaces whatever Page_Load put into the city list, such as the placeholder
                    // item, with the stored area's children.
                    this.ddl_WorkPlaceCity.Items.Clear();
                    // This query orders by Pid, unlike WriteWorkPlaceCity. The dash is therefore
                    // decided by comparing each Pid with the area id rather than by row position.
                    selectCommandText = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + workPlaceArea + " or Parentid=" + workPlaceArea + " Order By Pid Asc,Orderid Asc";
                    SqlDataReader dr = this.database.ReaderRows(selectCommandText);
                    while (dr.Read())
                    {
                        if (workPlaceArea != dr["Pid"].ToString())
                        {
                            this.ddl_WorkPlaceCity.Items.Add(new ListItem("- " + dr["enPlaceName"].ToString(), dr["Pid"].ToString()));
                        }
                        else
                        {
                            this.ddl_WorkPlaceCity.Items.Add(new ListItem(dr["enPlaceName"].ToString(), dr["Pid"].ToString()));
                        }
                    }
                    dr.Close();
                    // The stored city is selected only when it is in the rebuilt list, because
                    // assigning a missing value to SelectedValue throws.
                    if (workPlaceCity != DBNull.Value.ToString())
                    {
                        for (int i = 0; i < this.ddl_WorkPlaceCity.Items.Count; i++)
                        {
                            if (this.ddl_WorkPlaceCity.Items[i].Value.ToString() == workPlaceCity)
                            {
                                this.ddl_WorkPlaceCity.SelectedValue = workPlaceCity;
                                // Seeding the hidden input means a save without touching the city
                                // dropdown keeps the stored city.
                                this.hid_WorkPlaceCity.Value = workPlaceCity;
                            }
                        }
                    }
                }
                // Mirrors the work-place block above for the home place and its hidden input.
                if (homePlaceArea != DBNull.Value.ToString())
                {
                    this.ddl_HomePlaceArea.SelectedValue = homePlaceArea;
                    this.ddl_HomePlaceCity.Items.Clear();
                    selectCommandText = "Select Pid,enPlaceName From [bst_System_Place] Where Pid=" + homePlaceArea + " or Parentid=" + homePlaceArea + " Order By Pid Asc,Orderid Asc";
                    SqlDataReader homePlaceReader = this.database.ReaderRows(selectCommandText);
                    while (homePlaceReader.Read())
                    {
                        if (homePlaceArea != homePlaceReader["Pid"].ToString())
                        {
                            this.ddl_HomePlaceCity.Items.Add(new ListItem("- " + homePlaceReader["enPlaceName"].ToString(), homePlaceReader["Pid"].ToString()));
                        }
                        else
                        {
                            this.ddl_HomePlaceCity.Items.Add(new ListItem(homePlaceReader["enPlaceName"].ToString(), homePlaceReader["Pid"].ToString()));
                        }
                    }
                    homePlaceReader.Close();
                    if (homePlaceCity != DBNull.Value.ToString())
                    {
                        for (int j = 0; j < this.ddl_HomePlaceCity.Items.Count; j++)
                        {
                            if (this.ddl_HomePlaceCity.Items[j].Value.ToString() == homePlaceCity)
                            {
                                this.ddl_HomePlaceCity.SelectedValue = homePlaceCity;
                                this.hid_HomePlaceCity.Value = homePlaceCity;
                            }
                        }
                    }
                }
                string idType = reader["IdType"].ToString();
                if (idType != DBNull.Value.ToString())
                {
                    this.ddl_IdType.SelectedValue = idType;
                }
                this.txt_IdCode.Text = reader["IdCode"].ToString();
                string polity = reader["Polity"].ToString();
                if (polity != DBNull.Value.ToString())
                {
                    this.ddl_Polity.SelectedValue = polity;
                }
                string degree = reader["Degree"].ToString();
                if (degree != DBNull.Value.ToString())
                {
                    this.ddl_Degree.SelectedValue = degree;
                }
                string graduate = reader["Graduate"].ToString();
                if (graduate != DBNull.Value.ToString())
                {
                    // Graduate is stored as year and month joined by "-", as built in the submit
                    // handler, so part 0 selects the year and part 1 the month.
                    string[] graduateParts = graduate.Split('-');
                    this.ddl_BYear.SelectedValue = graduateParts[0].ToString();
                    this.ddl_BMonth.SelectedValue = graduateParts[1].ToString();
                }
                this.lbl_Email.Text = reader["Email"].ToString();
                string contact1 = reader["Contact1"].ToString();
                string contact2 = reader["Contact2"].ToString();
                string contact3 = reader["Contact3"].ToString();
                if (contact1 != DBNull.Value.ToString())
                {
                    this.ddl_Contact1.SelectedValue = contact1;
                }
                if (contact2 != DBNull.Value.ToString())
                {
                    this.ddl_Contact2.SelectedValue = contact2;
                }
                if (contact3 != DBNull.Value.ToString())
                {
                    this.ddl_Contact3.SelectedValue = contact3;
                }
                this.txt_Contactway1.Text = reader["Contactway1"].ToString();
                this.txt_Contactway2.Text = reader["Contactway2"].ToString();
                this.txt_Contactway3.Text = reader["Contactway3"].ToString();
                // Trim removes spaces stored around the postcode before it is shown.
                this.txt_PostCode.Text = reader["PostCode"].ToString().Trim();
                this.txt_Address.Text = reader["enAddress"].ToString();
                this.txt_HomePage.Text = reader["HomePage"].ToString();
            }
            // The reader is closed once every field has been copied, whether or not a row was
            // found.
            reader.Close();
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load handler is attached before the
        /// Load event fires.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Saves the English basic profile. ASP.NET raises this postback event after Page_Load, so
        /// pub_Subid is already set from the session.
        /// </summary>
        protected void btn_Submit_Click(object sender, EventArgs e)
        {
            string pub_Subid = this.pub_Subid;
            string resid = "0";
            string resRealname = "";
            string resSex = "";
            string resMarriage = "";
            string resBirthDate = "";
            string resStature = "";
            string resNation = "";
            string resPolity = "";
            string resWorkPlaceArea = "";
            string resWorkPlaceCity = "";
            string resHomePlaceArea = "";
            string resHomePlaceCity = "";
            string resDegree = "";
            string resGraduate = "";
            string resIdType = "";
            string resIdCode = "";
            string resCountry = "";
            string resContact1 = "";
            string resContact2 = "";
            string resContact3 = "";
            string resContactway1 = "";
            string resContactway2 = "";
            string resContactway3 = "";
            string resPostCode = "";
            // Same Resid handling as LoadResume, so a missing or non-numeric value becomes "0".
            if ((base.Request.Params["Resid"] != null) && (base.Request.Params["Resid"].ToString() != ""))
            {
                resid = ToIdString(this.publics.ReplaceString(base.Request.Params["Resid"].ToString()));
            }
            if ((base.Session["Perid"] == null) || (base.Session["perUsername"] == null))
            {
                // Response.Redirect ends the request, so the Session["Perid"] read below runs only
                // for logged-in users.
                base.Response.Redirect("../c_Person/Login.aspx?Prevurl=" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString());
            }
            string perid = base.Session["Perid"].ToString();
            resRealname = this.publics.ReplaceString(this.txt_Realname.Text.ToString());
            resSex = this.publics.ReplaceString(this.rbn_Sex.SelectedValue.ToString());
            resMarriage = this.publics.ReplaceString(this.ddl_Marriage.SelectedValue.ToString());
            // The birth date is built unpadded as year-month-day. LoadResume later parses it back
            // with Convert.ToDateTime.
            resBirthDate = this.publics.ReplaceString(this.ddl_BirthYear.SelectedValue.ToString() + "-" + this.ddl_BirthMonth.SelectedValue.ToString() + "-" + this.ddl_BirthDay.SelectedValue.ToString());
            resStature = this.publics.ReplaceString(this.txt_Stature.Text.ToString());
            resNation = this.publics.ReplaceString(this.ddl_Nation.SelectedValue.ToString());
            resPolity = this.publics.ReplaceString(this.ddl_Polity.SelectedValue.ToString());
            resWorkPlaceArea = this.publics.ReplaceString(this.ddl_WorkPlaceArea.SelectedValue.ToString());
            // Cities come from the hidden inputs that the city dropdowns' onchange scripts and
            // LoadResume keep filled.
            resWorkPlaceCity = this.publics.ReplaceString(this.hid_WorkPlaceCity.Value.ToString());
            resHomePlaceArea = this.publics.ReplaceString(this.ddl_HomePlaceArea.SelectedValue.ToString());
            resHomePlaceCity = this.publics.ReplaceString(this.hid_HomePlaceCity.Value.ToString());
            resDegree = this.publics.ReplaceString(this.ddl_Degree.SelectedValue.ToString());
            // Stored as year, "-", month, which is the shape LoadResume splits on "-".
            resGraduate = this.publics.ReplaceString(this.ddl_BYear.SelectedValue.ToString() + "-" + this.ddl_BMonth.SelectedValue.ToString());
            resIdType = this.publics.ReplaceString(this.ddl_IdType.SelectedValue.ToString());
            resIdCode = this.publics.ReplaceString(this.txt_IdCode.Text.ToString());
            resCountry = this.publics.ReplaceString(this.txt_Country.Text.ToString());
            resContact1 = this.publics.ReplaceString(this.ddl_Contact1.SelectedValue.ToString());
            resContact2 = this.publics.ReplaceString(this.ddl_Contact2.SelectedValue.ToString());
            resContact3 = this.publics.ReplaceString(this.ddl_Contact3.SelectedValue.ToString());
            resContactway1 = this.publics.ReplaceString(this.txt_Contactway1.Text.ToString());
            resContactway2 = this.publics.ReplaceString(this.txt_Contactway2.Text.ToString());
            resContactway3 = this.publics.ReplaceString(this.txt_Contactway3.Text.ToString());
            resPostCode = this.publics.ReplaceString(this.txt_PostCode.Text.ToString());
            string resAddress = this.publics.ReplaceString(this.txt_Address.Text.ToString());
            string resHomePage = this.publics.ReplaceString(this.txt_HomePage.Text.ToString());
            // Only ID type "1" is checked against the birth date; every other type is saved
            // without a check.
            if (resIdType == "1")
            {
                string birthYear = this.ddl_BirthYear.SelectedValue.ToString();
                string birthMonth = this.ddl_BirthMonth.SelectedValue.ToString();
                string birthDay = this.ddl_BirthDay.SelectedValue.ToString();
                // Pads month and day to two digits. Month "3" and day "7" become "03" and "07", so
                // the date passed on is year followed by "0307".
                if (birthMonth.Length.ToString() == "1")
                {
                    birthMonth = "0" + birthMonth;
                }
                if (birthDay.Length.ToString() == "1")
                {
                    birthDay = "0" + birthDay;
                }
                // An empty ID code skips the check. A failing code shows the message next to the
                // field and returns before anything is saved.
                if ((resIdCode != "") && !this.publics.IdCode_Validator(resIdCode, birthYear + birthMonth + birthDay, 1))
                {
                    this.lbl_IdCode.Text = "<br><img src=../Images/Public/Icon1.gif align=absbottom> Id Card Incorrect！";
                    return;
                }
            }
            PersonDB rdb = new PersonDB();
            // Any result other than "1" is treated as a failed save, and no resume flags are
            // changed.
            string saveResult = rdb.Person_Basic_EnUpdate(perid, resRealname, resSex, resMarriage, resBirthDate, resStature, resNation, resPolity, resWorkPlaceArea, resWorkPlaceCity, resHomePlaceArea, resHomePlaceCity, resDegree, resGraduate, resIdType, resIdCode, resCountry, resContact1, resContact2, resContact3, resContactway1, resContactway2, resContactway3, resPostCode, resAddress, resHomePage);
            if (saveResult == "1")
            {
                // Marks this resume's English basic section and English resume as present and
                // stamps its update time, limited to the session person's own resume.
                string updateCommandText = "Update [bst_Person_Resume] Set EnStateBasic=1,EnResume=1,UpdateDate=Getdate() Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                this.database.UpdateData(updateCommandText);
                // Must follow the update above so the new EnStateBasic value is counted. For
                // example, basic 1 and education 1 with the other three at 0 gives a level of 2.
                updateCommandText = "Update [bst_Person_Resume] Set EnResumeLevel=EnStateBasic+EnStateEducate+EnStateAppraise+EnStateWishJob+EnStateWork Where Perid=" + perid.ToString() + " And Resid=" + resid.ToString();
                this.database.UpdateData(updateCommandText);
                // Stamps the account-level resume update time for the whole person, not for a
                // single resume.
                updateCommandText = "Update [bst_Person_Account] Set ResumeUpdateDate=Getdate() Where Perid=" + perid.ToString();
                this.database.UpdateData(updateCommandText);
                // Regenerated after the database updates so the HTML reflects the saved profile.
                this.resumeDB.Build_HtmlResume(perid, resid, pub_Subid);
                // Shows an alert and then reloads the page as a fresh GET with the same Resid, so
                // LoadResume reads the saved values back.
                base.Response.Write("<script>alert('Save Succeed！');location.href='" + base.Request.CurrentExecutionFilePath.ToString() + "?Resid=" + resid.ToString() + "';</script>");
            }
            else
            {
                this.lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> Save Unsucceed！";
            }
        }

        /// <summary>
        /// Attaches Page_Load to the Load event; OnInit calls this.
        /// </summary>
        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Bindings happen only on the first request, while the city-list checks and placeholders
        /// run on every request, postbacks included.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (base.Session["Subid"] == null)
            {
                // Without a site id in the session, nothing else on the page runs.
                base.Response.Redirect("../Index.aspx");
            }
            else
            {
                // Set before any other step because LoadWebParameter and the submit handler both
                // read it.
                this.pub_Subid = base.Session["Subid"].ToString();
                if (!this.Page.IsPostBack)
                {
                    this.CheckLogin();
                    this.LoadWebParameter();
                    this.BindBirthYear();
                    this.BindBirthMonth();
                    this.BindBirthDay();
                    this.BindNation();
                    this.BindWorkPlaceArea();
                    // Changing an area calls a client function defined in the page markup or its
                    // scripts.
                    this.ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                    // Keeps hid_WorkPlaceCity equal to the chosen city, since the submit handler
                    // reads the city only from that input.
                    this.ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                    this.BindHomePlaceArea();
                    this.ddl_HomePlaceArea.Attributes.Add("onchange", "XmlPost_HomePlaceCity(this);");
                    this.ddl_HomePlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_HomePlaceCity.value=this.options[this.selectedIndex].value;");
                    this.BindGraduateYear();
                    this.BindGraduateMonth();
                    this.BindDegree();
                    this.BindContact1();
                    this.BindContact2();
                    this.BindContact3();
                }
                // When provinceid is present in ViewState or the request, this request is a
                // city-list query. WriteWorkPlaceCity ends the response, so the home-place step
                // and LoadResume are skipped.
                string provinceId = this.pub_Provinceid;
                if (provinceId != "")
                {
                    this.WriteWorkPlaceCity(provinceId);
                }
                else
                {
                    // Adds a placeholder item with value "1000". On a first load, LoadResume
                    // clears it when a stored work area exists; on a postback, it is appended to
                    // the items restored from view state.
                    this.ddl_WorkPlaceCity.Items.Add(new ListItem("请选择", "1000"));
                }
                string homePlaceId = this.pub_Homeplaceid;
                if (homePlaceId != "")
                {
                    // Ends the response the same way, so LoadResume does not run for home-place
                    // city requests.
                    this.WriteHomePlaceCity(homePlaceId);
                }
                else
                {
                    this.ddl_HomePlaceCity.Items.Add(new ListItem("请选择", "1000"));
                }
                if (!this.Page.IsPostBack)
                {
                    // Runs last so every dropdown is bound, and the placeholder items are in
                    // place, before stored values are selected.
                    this.LoadResume();
                }
            }
        }

        /// <summary>
        /// Returns the ViewState value when it is non-empty, else the request value, else an empty
        /// string. Request's indexer searches the query string, form fields, cookies and server
        /// variables in turn.
        /// </summary>
        private string pub_Provinceid
        {
            get
            {
                if ((this.ViewState["provinceid"] != null) && (this.ViewState["provinceid"].ToString() != ""))
                {
                    return this.ViewState["provinceid"].ToString();
                }
                if ((base.Request["provinceid"] != null) && (base.Request["provinceid"].ToString() != ""))
                {
                    return base.Request["provinceid"];
                }
                return "";
            }
            set
            {
                this.ViewState["provinceid"] = value;
            }
        }

        /// <summary>
        /// Same lookup order as pub_Provinceid, under the "homeplaceid" key.
        /// </summary>
        private string pub_Homeplaceid
        {
            get
            {
                if ((this.ViewState["homeplaceid"] != null) && (this.ViewState["homeplaceid"].ToString() != ""))
                {
                    return this.ViewState["homeplaceid"].ToString();
                }
                if ((base.Request["homeplaceid"] != null) && (base.Request["homeplaceid"].ToString() != ""))
                {
                    return base.Request["homeplaceid"];
                }
                return "";
            }
            set
            {
                this.ViewState["homeplaceid"] = value;
            }
        }
    }
}
