/*
 * Shows the site's contact text. On the first request it reads the system parameter row with id 0.
 * If the site is switched off, it writes the close notice and ends the response. Otherwise it
 * stores the site name in pub_WebName and binds the Contact column of the about row with Subid 0
 * to lit_Desc.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.About
{
    public class Contact : Page
    {
        public string pub_WebName;
        public string pub_TypeName;

        protected DataList lit_Desc;
        private Database DataFactory = new Database();

        public Contact()
        {

        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip both the site check and the rebinding.
            if (!Page.IsPostBack)
            {
                System_Params();
                Contact_Desc();
            }
        }

        private void System_Params()
        {
            int id = 0;
            Systems BLLSystem = new Systems();
            SqlDataReader rdr = BLLSystem.System_Parameter_Title(id.ToString());
            if (rdr != null)
            {
                // WebState is compared as text, so only the exact string False closes the site;
                // Response.End stops the request before WebName is read.
                if (rdr["WebState"].ToString() == "False")
                {
                    Response.Write(rdr["CloseInfo"].ToString());
                    rdr.Close();
                    Response.End();
                }

                pub_WebName = rdr["WebName"].ToString();
                rdr.Close();
            }
        }

        #region Web Form 设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            // Load is wired to Page_Load here, before base.OnInit, so the handler is attached when
            // the page raises Load.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Contact_Desc()
        {
            string pub_SubID = "0";
            string strSql = "Select Contact From [bst_System_About] Where Subid=" + pub_SubID;
            DataView dv = DataFactory.ReaderDataView(strSql);
            lit_Desc.DataSource = dv;
            lit_Desc.DataBind();
            dv.Dispose();
        }
    }
}
