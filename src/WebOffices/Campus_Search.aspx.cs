/*
 * Prepares a campus search form for administrators: on the first request only, it checks the
 * session login and then fills ddl_WorkPlace with top-level places. Security_Valid runs before
 * Province_Valid, so a failed check redirects before the list is loaded. Postbacks skip both
 * steps.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Campus_Search : System.Web.UI.Page
    {
        protected DropDownList ddl_WorkPlace;
        protected DropDownList ddl_Property;

        Publics Torvevo_Publics = new Publics();
        Offices Torvevo_Offices = new Offices();
        Database Torvevo_Database = new Database();

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Security_Valid();
                Province_Valid();
            }
        }

        private void Security_Valid()
        {
            // Missing session values, or a login that Security_Manage_Valid rejects, abandon the
            // session and redirect to Login.aspx. A valid login without code 0404 in SuperSet goes
            // to Error.aspx with Param=9001.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string _SuperName = Session["SuperName"].ToString();
                string _SuperCode = Session["SuperCode"].ToString();
                string _SuperSet = Session["SuperSet"].ToString();
                if (Torvevo_Offices.Security_Manage_Valid(_SuperName, _SuperCode))
                {
                    if (_SuperSet.IndexOf("0404") < 0)
                        Response.Redirect("Error.aspx?Param=9001");
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Province_Valid()
        {
            // Only places with Parentid 0 and Pid above 1000 are listed, in ascending Orderid.
            // Each item shows cnPlaceName and carries Pid as its value.
            string _Sql = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader _DataReader = Torvevo_Database.ReaderRows(_Sql);
            while (_DataReader.Read())
            {
                ddl_WorkPlace.Items.Add(new ListItem(_DataReader["cnPlaceName"].ToString(), _DataReader["Pid"].ToString()));
            }
            _DataReader.Close();
        }
    }
}
