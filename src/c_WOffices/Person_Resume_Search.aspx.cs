/*
 * Renders a resume search form for a logged-in sub-site user, filling its dropdowns from lookup
 * tables in the database. On first load the page checks the session, binds trade, degree, age, job
 * type and area lists, and wires client-side onchange scripts. On every request it also answers
 * child-list lookups. When a jobtypeid or wishworkplace value is present, it writes a
 * comma-separated "id|name" list and ends the response instead of rendering the page. Otherwise it
 * adds a single 不限 item with value 1000 to the empty child dropdown.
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

namespace DranoVio.c_WOffices
{
    public class Person_Resume_Search : System.Web.UI.Page
    {
        Publics mypub = new Publics();
        protected System.Web.UI.WebControls.DropDownList ddl_JobType;
        protected System.Web.UI.WebControls.DropDownList ddl_JobTypeSub;
        protected System.Web.UI.WebControls.DropDownList ddl_Trade;
        protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_JobTypeSub;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hid_WishWorkPlaceCity;
        protected System.Web.UI.WebControls.DropDownList ddl_JobProperty;
        protected System.Web.UI.WebControls.DropDownList ddl_Degree;
        protected System.Web.UI.WebControls.DropDownList ddl_WorkYears;
        protected System.Web.UI.WebControls.DropDownList ddl_Sex;
        protected System.Web.UI.WebControls.DropDownList ddl_MinAge;
        protected System.Web.UI.WebControls.DropDownList ddl_MaxAge;
        protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceArea;
        protected System.Web.UI.WebControls.DropDownList ddl_WishWorkPlaceCity;
        protected System.Web.UI.WebControls.CheckBox chk_EnResume;
        protected System.Web.UI.WebControls.DropDownList ddl_Language;
        protected System.Web.UI.WebControls.DropDownList ddl_VisitState;
        protected System.Web.UI.HtmlControls.HtmlInputText txt_Key;
        private Offices myoffices = new Offices();
        private Database mydb = new Database();
        /// <summary>
        /// Reads ViewState first, then the Request indexer, which searches query string, form,
        /// cookies and server variables. It returns "" when neither holds a non-empty value, and
        /// Page_Load uses that "" as the test for a child-list lookup.
        /// </summary>
        private string jobtypeid
        {
            get
            {
                if (ViewState["jobtypeid"] != null && ViewState["jobtypeid"].ToString() != "")
                {
                    return ViewState["jobtypeid"].ToString();
                }
                else if (Request["jobtypeid"] != null && Request["jobtypeid"].ToString() != "")
                {
                    return Request["jobtypeid"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ViewState["jobtypeid"] = value;
            }
        }
        /// <summary>
        /// Resolved the same way as jobtypeid, checking ViewState and then the request, with ""
        /// meaning no area was asked for.
        /// </summary>
        private string wishworkplace
        {
            get
            {
                if (ViewState["wishworkplace"] != null && ViewState["wishworkplace"].ToString() != "")
                {
                    return ViewState["wishworkplace"].ToString();
                }
                else if (Request["wishworkplace"] != null && Request["wishworkplace"].ToString() != "")
                {
                    return Request["wishworkplace"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ViewState["wishworkplace"] = value;
            }
        }
        /// <summary>
        /// Copied from Session["Subid"] on every request, after the null check in Page_Load.
        /// </summary>
        public string pub_Subid;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the ToString on the next line is not
            // reached when Subid is missing.
            if (Session["Subid"] == null)
            {
                Response.Redirect("Login.aspx");
            };
            pub_Subid = Session["Subid"].ToString();
            // Binding and script wiring happen only on the first load, because list items and
            // control attributes persist in ViewState across postbacks.
            if (!this.Page.IsPostBack)
            {
                CheckLogin();
                BindTrade();
                BindDegree();
                BindAge();
                BindJobType();
                ddl_JobType.Attributes.Add("onchange", "XmlPost_JobTypeSub(this);");
                // Copies the chosen option's value into the hidden input, so the selection is
                // posted under the name hid_JobTypeSub.
                ddl_JobTypeSub.Attributes.Add("onchange", "javascript:document.Form1.hid_JobTypeSub.value=this.options[this.selectedIndex].value;");
                BindPlaceArea();
                ddl_WishWorkPlaceArea.Attributes.Add("onchange", "XmlPost_WishWorkPlaceCity(this);");
                ddl_WishWorkPlaceCity.Attributes.Add("onchange", "javascript:document.Form1.hid_WishWorkPlaceCity.value=this.options[this.selectedIndex].value;");
            }
            // This check runs on postbacks too. When a job type id is present, WriteJobTypeSub
            // ends the response, so the area branch below is never reached in that request.
            if (jobtypeid != "")
            {
                WriteJobTypeSub(jobtypeid);
            }
            else
            {
                ddl_JobTypeSub.Items.Add(new ListItem("不限", "1000"));
            }
            if (wishworkplace != "")
            {
                WritePlaceCity(wishworkplace);
            }
            else
            {
                ddl_WishWorkPlaceCity.Items.Add(new ListItem("不限", "1000"));
            }
        }
        /// <summary>
        /// Both session keys must be present and must pass System_Subweb_Valid. Any other case
        /// sends the user to Login.aspx.
        /// </summary>
        private void CheckLogin()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string superName = Session["SuperName"].ToString();
                string subid = Session["Subid"].ToString();
                if (!myoffices.System_Subweb_Valid(superName, subid))
                {
                    Response.Redirect("Login.aspx");
                }
                else
                {
                }
            }
            else
            {
                Response.Redirect("Login.aspx");
            }
        }
        protected override void OnInit(EventArgs e)
        {
            // Attaches Page_Load to the Load event before the base initialization runs, so the
            // handler is in place when Load fires.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        private void BindJobType()
        {
            // Only top-level rows (Parentid=0) are listed. Their ids are what the onchange script
            // and the jobtypeid lookup work with.
            string strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader myDR = mydb.ReaderRows(strSql);
            while (myDR.Read())
            {
                // The row whose id is 1000 is shown with the fixed label 职位不限 instead of its
                // stored name.
                if (myDR["Jid"].ToString() == "1000")
                    ddl_JobType.Items.Add(new ListItem("职位不限", myDR["Jid"].ToString()));
                else
                    ddl_JobType.Items.Add(new ListItem(myDR["cnJobName"].ToString(), myDR["Jid"].ToString()));
            }
            myDR.Close();
        }
        /// <summary>
        /// The id is parsed as an int before it goes into the SQL text. A value that does not
        /// parse, or that matches no row, produces an empty body.
        /// </summary>
        private void WriteJobTypeSub(string Jid)
        {
            string strjid = "";
            string strSql;
            int jid;
            if (int.TryParse(Jid, out jid))
            {
                strSql = "Select Jid,cnJobName From [bst_System_JobType] Where Jid="
                    + jid + " or Parentid=" + jid + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = mydb.ReaderDataSet(strSql);
                if (ds.Tables[0].Rows.Count != 0)
                {
                    // The first row gets no prefix, and each later row gets "- ". For rows (5,A),
                    // (51,B), (52,C) the string builds to ",5|A,51|- B,52|- C".
                    strjid = strjid + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                    for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        strjid = strjid + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                    }
                    // Drops the leading comma, so the example above becomes "5|A,51|- B,52|- C".
                    strjid = strjid.Substring(1);
                }
            }
            Response.Write(strjid);
            // Ends the request here, so none of the page's HTML follows the list.
            Response.End();
        }
        private void BindPlaceArea()
        {
            string strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 Order By Orderid Asc";
            SqlDataReader myDR = mydb.ReaderRows(strSql);
            while (myDR.Read())
            {
                // Area id 1000 is labelled 地区不限, which mirrors the job type list.
                if (myDR["Pid"].ToString() == "1000")
                    ddl_WishWorkPlaceArea.Items.Add(new ListItem("地区不限", myDR["Pid"].ToString()));
                else
                    ddl_WishWorkPlaceArea.Items.Add(new ListItem(myDR["cnPlaceName"].ToString(), myDR["Pid"].ToString()));
            }
            myDR.Close();
        }
        /// <summary>
        /// Works the same way as WriteJobTypeSub but against bst_System_Place. It writes "pid|name"
        /// pairs with the chosen area first and its children prefixed by "- ", then ends the
        /// response.
        /// </summary>
        private void WritePlaceCity(string Pid)
        {
            string strjid = "";
            string strSql;
            int pid;
            if (int.TryParse(Pid, out pid))
            {
                strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid="
                    + pid + " or Parentid=" + pid + " Order By Parentid Asc,Orderid Asc";
                DataSet ds = new DataSet();
                ds = mydb.ReaderDataSet(strSql);
                if (ds.Tables[0].Rows.Count != 0)
                {
                    strjid = strjid + "," + ds.Tables[0].Rows[0][0].ToString() + "|" + ds.Tables[0].Rows[0][1].ToString();
                    for (int i = 1; i < ds.Tables[0].Rows.Count; i++)
                    {
                        strjid = strjid + "," + ds.Tables[0].Rows[i][0].ToString() + "|- " + ds.Tables[0].Rows[i][1].ToString();
                    }
                    strjid = strjid.Substring(1);
                }
            }
            Response.Write(strjid);
            Response.End();
        }
        private void BindTrade()
        {
            // Trade is a flat list with no parent filter and no special 1000 label.
            string strSql = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
            SqlDataReader myDR = mydb.ReaderRows(strSql);
            while (myDR.Read())
            {
                ddl_Trade.Items.Add(new ListItem(myDR["cnName"].ToString(), myDR["TID"].ToString()));
            }
            myDR.Close();
        }
        private void BindDegree()
        {
            string strSql = "Select Mid,cnName From [bst_System_Degree] Order By Orderid Asc";
            SqlDataReader myDR = mydb.ReaderRows(strSql);
            while (myDR.Read())
            {
                ddl_Degree.Items.Add(new ListItem(myDR["cnName"].ToString(), myDR["Mid"].ToString()));
            }
            myDR.Close();
        }
        private void BindAge()
        {
            // Both lists get the same 43 entries, ages 18 to 60 inclusive. Nothing here stops the
            // chosen minimum from being greater than the chosen maximum.
            for (int i = 18; i <= 60; i++)
            {
                ddl_MinAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddl_MaxAge.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }
    }
}
