/*
 * Lets a logged-in person save a job search with filters. On first load it checks the session and
 * whether the site is open, then fills the dropdowns from category tables and an age range. It
 * also adds client onchange scripts that call XmlPost functions and copy chosen sub-values into
 * hidden inputs. On any request carrying a jobtypeid or provinceid, the page instead writes a
 * comma-separated list of that category and its children and ends the response. Submit gathers the
 * filters, refuses a sixth saved search, inserts through PersonDB, recounts the stored total and
 * redirects to the list.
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

namespace DranoVio.c_Person
{
    public class Per_Searcher_Add : System.Web.UI.Page
    {
        protected DropDownList ddl_JobType;
        protected DropDownList ddl_JobTypeSub;
        protected DropDownList ddl_WorkPlaceArea;
        protected DropDownList ddl_WorkPlaceCity;
        protected DropDownList ddl_Trade;
        protected DropDownList ddl_JobProperty;
        protected DropDownList ddl_Degree;
        protected DropDownList ddl_WorkYears;
        protected DropDownList ddl_Sex;
        protected DropDownList ddl_MinAge;
        protected DropDownList ddl_MaxAge;
        protected DropDownList ddl_MonthPay;
        protected DropDownList ddl_PublishDate;
        protected Button btn_Submit;
        protected Label lbl_Error;
        /// <summary>
        /// Filled by the onchange script on ddl_JobTypeSub; submit reads this hidden value rather
        /// than the dropdown's own selection, whose server-side items are only the placeholder or
        /// the posted list.
        /// </summary>
        protected HtmlInputHidden hid_JobTypeSub;
        protected HtmlInputHidden hid_WorkPlaceCity;
        protected TextBox txt_SearchName;
        protected RequiredFieldValidator rfv_SearchName;
        protected RadioButtonList rbn_AgentFlag;
        protected DropDownList ddl_MaxNum;
        protected TextBox txt_AcceptMail;
        protected Label lbl_AcceptMail;
        protected RangeValidator rav_JobType;
        protected RangeValidator rav_JobTypeSub;
        protected RegularExpressionValidator rev_Email;
        protected TextBox txt_Key;

        Publics publics = new Publics();
        Database database = new Database();
        PersonDB personDB = new PersonDB();  

        /// <summary>
        /// Set by WebConfig from the site parameter row; stays null when that lookup returns no
        /// reader.
        /// </summary>
        public string pub_WebName;
        /// <summary>
        /// Copied from the session on every load and passed to the site parameter lookup.
        /// </summary>
        public string pub_Subid;

        /// <summary>
        /// View state wins over the request value; the request indexer searches query string, form,
        /// cookies and server variables, and the result is empty when neither source has a
        /// non-empty value.
        /// </summary>
        string JobTypeId
        {
            get
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                    return ViewState["jobtypeid"].ToString();
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                    return Request["jobtypeid"];
                else
                    return "";
            }
            set
            {
                ViewState["jobtypeid"] = value;
            }
        }

        /// <summary>
        /// Same lookup order as JobTypeId, for the province used to list cities.
        /// </summary>
        string ProvinceId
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
            set
            {
                ViewState["provinceid"] = value;
            }
        }

        void Page_Load(object sender, System.EventArgs e)
        {
            // Without Subid the page redirects; Response.Redirect(string) ends the response, so
            // nothing below runs.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!this.Page.IsPostBack)
                {
                    // The login check runs before any database work, so a missing person session
                    // redirects before the dropdowns are filled.
                    Publics_Checkform();
                    WebConfig();
                    Category_Trade_Select();
                    Category_Degree_Select();
                    Category_Age_Select();
                    Category_JobType_Select();

                    ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                    ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");

                    Category_Place_Select();

                    ddl_WorkPlaceArea.Attributes.Add("onchange", "XmlPost_WorkPlaceCity(this);");
                    ddl_WorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WorkPlaceCity.value=this.options[this.selectedIndex].value;");
                }

                // A non-empty id makes the called method write its list and end the response, so
                // the province branch and the rest of the page never run on that request.
                if (JobTypeId != "")
                    Category_JobTypeSub_PostSelect(JobTypeId);
                else
                    ddl_JobTypeSub.Items.Add(new ListItem("", "1000"));	//暂无小类 

                if (ProvinceId != "")
                    Category_WorkPlaceCity_PostSelect(ProvinceId);
                else
                    ddl_WorkPlaceCity.Items.Add(new ListItem("不限", "1000"));	//暂无小类 
            }
        }

        void Publics_Checkform()
        {
            // Prevurl carries the current page path so the login page can send the user back.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }

        void WebConfig()
        {
            Systems RsObj = new Systems();
            SqlDataReader RsObjss;

            // A null reader skips both checks, so the site is treated as open.
            RsObjss = RsObj.System_Parameter_Title(pub_Subid);
            if (RsObjss != null)
            {
                // The column's string form is compared to "False"; when closed, the stored message
                // is written and the response ends, so pub_WebName is not set.
                if (RsObjss["WebState"].ToString() == "False")
                {
                    Response.Write(RsObjss["CloseInfo"].ToString());
                    RsObjss.Close();
                    Response.End();
                }

                pub_WebName = RsObjss["WebName"].ToString();

                RsObjss.Close();
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent must run here so Page_Load is attached before the Load event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        void Category_JobType_Select()
        {
            // Only top-level job types (Parentid=0) are listed, in Orderid order.
            string Mysql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader RsObj = database.ReaderRows(Mysql);
            while (RsObj.Read())
            {
                // Jid 1000 is added with empty text, the same value Page_Load uses for the
                // sub-type placeholder.
                if (RsObj["Jid"].ToString() == "1000")
                    ddl_JobType.Items.Add(new ListItem("", RsObj["Jid"].ToString()));
                else
                    ddl_JobType.Items.Add(new ListItem(RsObj["cnJobName"].ToString(), RsObj["Jid"].ToString()));
            }
            RsObj.Close();
        }

        //职位类别小类数据请求 
        void Category_JobTypeSub_PostSelect(string Vid)
        {
            string builder_value = "";
            int jobTypeId;
            // A non-numeric id writes an empty body and ends the response.
            if (!int.TryParse(Vid, out jobTypeId))
            {
                Response.Write(builder_value);
                Response.End();
                return;
            }
            // Sorting by Parentid first puts the requested row ahead of its children when the
            // requested row's Parentid is lower than the id itself, as it is for a top-level row
            // whose Parentid is 0.
            string Mysql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid=" + jobTypeId + " or Parentid=" + jobTypeId + " Order By Parentid Asc,Orderid Asc";
            DataSet DS = new DataSet();
            DS = database.ReaderDataSet(Mysql);

            if (DS.Tables[0].Rows.Count != 0)
            {
                // Each row is prefixed with a comma and the first is later stripped. For rows
                // (12,IT), (45,Dev), (46,Test) the output is "12|IT,45|- Dev,46|- Test", with
                // children marked by "- ".
                builder_value = builder_value + "," + DS.Tables[0].Rows[0][0].ToString() + "|" + DS.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < DS.Tables[0].Rows.Count; i++)
                {
                    builder_value = builder_value + "," + DS.Tables[0].Rows[i][0].ToString() + "|- " + DS.Tables[0].Rows[i][1].ToString();
                }
                builder_value = builder_value.Substring(1);
            }
            // With no matching rows the body is an empty string.
            Response.Write(builder_value);
            Response.End();
        }

        void Category_Trade_Select()
        {
            string Mysql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader RsObj = database.ReaderRows(Mysql);
            while (RsObj.Read())
            {
                ddl_Trade.Items.Add(new ListItem(RsObj["cnName"].ToString(), RsObj["TID"].ToString()));
            }
            RsObj.Close();
        }

        void Category_Place_Select()
        {
            // Only top-level places are listed; Pid 1000 gets its own fixed label instead of the
            // stored name.
            string Mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader RsObj = database.ReaderRows(Mysql);
            while (RsObj.Read())
            {
                if (RsObj["Pid"].ToString() == "1000")
                    ddl_WorkPlaceArea.Items.Add(new ListItem("地区不限", RsObj["Pid"].ToString()));
                else
                    ddl_WorkPlaceArea.Items.Add(new ListItem(RsObj["cnPlaceName"].ToString(), RsObj["Pid"].ToString()));
            }
            RsObj.Close();
        }

        //工作地点城市数据请求 
        void Category_WorkPlaceCity_PostSelect(String Vid)
        {
            string builder_value = "";
            int placeId;
            // Non-numeric province ids get an empty body, as in the job type request.
            if (!int.TryParse(Vid, out placeId))
            {
                Response.Write(builder_value);
                Response.End();
                return;
            }
            // Same ordering and output format as Category_JobTypeSub_PostSelect: the requested
            // place first, then its children marked "- ".
            string Mysql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + placeId + " or Parentid=" + placeId + " Order By Parentid Asc,Orderid Asc";
            DataSet DS = new DataSet();
            DS = database.ReaderDataSet(Mysql);
            if (DS.Tables[0].Rows.Count != 0)
            {
                builder_value = builder_value + "," + DS.Tables[0].Rows[0][0].ToString() + "|" + DS.Tables[0].Rows[0][1].ToString();
                for (int i = 1; i < DS.Tables[0].Rows.Count; i++)
                {
                    builder_value = builder_value + "," + DS.Tables[0].Rows[i][0].ToString() + "|- " + DS.Tables[0].Rows[i][1].ToString();
                }
                builder_value = builder_value.Substring(1);
            }
            Response.Write(builder_value);
            Response.End();
        }

        void Category_Degree_Select()
        {
            string Mysql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            SqlDataReader RsObj = database.ReaderRows(Mysql);
            while (RsObj.Read())
            {
                ddl_Degree.Items.Add(new ListItem(RsObj["cnName"].ToString(), RsObj["Mid"].ToString()));
            }
            RsObj.Close();
        }

        void Category_Age_Select()
        {
            // Fills both age lists with the same 43 values, 18 through 60 inclusive.
            for (int i = 18; i <= 60; i++)
            {
                ddl_MinAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_MaxAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            // Repeated here because a postback skips the first-load login check; the redirect ends
            // the response before the session values are read.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());

			string Mysql, Mystring;
			int MyInt;

			string Perid = Session["Perid"].ToString();
			string perUsername = Session["perUsername"].ToString();
			string SearchName= publics.ReplaceString(txt_SearchName.Text.ToString());
			// The job sub-type and city come from the hidden inputs filled by the client scripts,
			// not from the dropdowns.
			string JobTypeSub = publics.ReplaceString(hid_JobTypeSub.Value.ToString());
			string WorkPlaceCity=publics.ReplaceString(hid_WorkPlaceCity.Value.ToString());
			string Trade=publics.ReplaceString(ddl_Trade.SelectedValue.ToString());
			string JobProperty=publics.ReplaceString(ddl_JobProperty.SelectedValue.ToString());
			string Degree=publics.ReplaceString(ddl_Degree.SelectedValue.ToString());
			string WorkYears=publics.ReplaceString(ddl_WorkYears.SelectedValue.ToString());
			string Sex=publics.ReplaceString(ddl_Sex.SelectedValue.ToString());
			string MinAge=publics.ReplaceString(ddl_MinAge.SelectedValue.ToString());
			string MaxAge=publics.ReplaceString(ddl_MaxAge.SelectedValue.ToString());
			string MonthPay=publics.ReplaceString(ddl_MonthPay.SelectedValue.ToString());
			string PublishDate=publics.ReplaceString(ddl_PublishDate.SelectedValue.ToString());
			string Key=publics.ReplaceString(txt_Key.Text.ToString());
			string AgentFlag=publics.ReplaceString(rbn_AgentFlag.SelectedValue.ToString());
			string AcceptMail=publics.ReplaceString(txt_AcceptMail.Text.ToString());
			string MaxNum=publics.ReplaceString(ddl_MaxNum.SelectedValue.ToString());

			// AgentFlag "1" requires a mail address; otherwise the user is sent back with an alert
			// and nothing is saved.
			if(AgentFlag=="1" && AcceptMail=="")
            {
                Response.Write("<script>alert('请输入接收邮件地址！');history.back(-1);</script>");
            }
            else
            {
				#region 搜索器保存个数

				// Reads the stored searcher count for this account; quotes in the user name are
				// doubled for the SQL literal.
				Mysql = "Select SearcherNum From [bst_Person_Account] Where Perid=" + Perid + " And Username='" + perUsername.ToString().Replace("'", "''") + "'";
                SqlDataReader RsObjC = database.ReaderRow(Mysql);
                // With no account row the limit check is skipped and the insert still runs.
                if (RsObjC != null)
                {
                    MyInt = Convert.ToInt32(RsObjC["SearcherNum"].ToString());
                    // A stored count of 5 or more blocks the insert; at 4 the fifth is saved and
                    // the recount below makes it 5.
                    if (MyInt >= 5)
                    {
                        RsObjC.Close();
                        Response.Write("<script>alert('您的搜索器已经达到5份，不能创建新的搜索器！');history.back(-1);</script>");
                        return;
                    }
                    RsObjC.Close();
                }
				#endregion

                // A return value of "0" means the insert failed; any other value counts as
                // success.
                Mystring = personDB.Person_Searcher_Add(Perid, perUsername, SearchName, JobTypeSub, WorkPlaceCity, Trade, JobProperty, Degree, WorkYears, Sex, MinAge, MaxAge, MonthPay, PublishDate, Key, AgentFlag, AcceptMail, MaxNum);
                if (Mystring != "0")
                {
                    #region 更新搜索器数量统计

                    // The count is recomputed from the searcher rows, not incremented, so it
                    // matches the rows actually stored.
                    Mysql = "Update [bst_Person_Account] Set SearcherNum=(Select Count(Mid) From [bst_Person_Searcher] Where Perid=" + Perid + " And Username='" + perUsername.ToString().Replace("'", "''") + "') Where Perid=" + Perid + " And Username='" + perUsername.ToString().Replace("'", "''") + "'";
                    database.UpdateData(Mysql);

                    #endregion

                    // Redirect ends the response, so the error text below is only set on failure.
                    Response.Redirect("Per_Searcher.aspx");
                }
                else
                    lbl_Error.Text = "<br><br><img src=../Images/Public/Icon1.gif align=absbottom> 保存失败，请检测您填写的数据是否符合标准！";
            }
        }
    }
}
