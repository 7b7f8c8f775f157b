/*
 * Shows one information item on first load. It checks whether the site is open and reads its name,
 * takes the item id from the Newid parameter, counts a hit and binds the item's detail. It then
 * fills a type dropdown and the hot and best lists for the fixed type id 1002. Webinfo runs first
 * so that a closed site ends the response before any item query or hit update. An item id with no
 * matching row sends the browser to the shared error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Info
{
    public class Hr_Detail : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Title;

        protected System.Web.UI.WebControls.DropDownList ddl_Classid;
        protected System.Web.UI.WebControls.DataList lit_Info_Hot;
        protected System.Web.UI.WebControls.DataList lit_Info_Best;
        protected System.Web.UI.WebControls.DataList lit_Detail;

        Publics ETS1 = new Publics();
        InfoDB ETS2 = new InfoDB();
        Database ETS3 = new Database();
        private void Page_Load(object sender, System.EventArgs e)
        {
            // All loading happens only on the first request; a postback runs none of these
            // methods, so it neither queries again nor adds another hit.
            if (!Page.IsPostBack)
            {
                Webinfo();
                New_PageData();
                Classid_list();
                New_Hot();
                New_Best();
            }
        }
        void Webinfo()
        {
            int tt = 0;
            Systems WT = new Systems();
            SqlDataReader dr = WT.System_Parameter_Title(tt.ToString());
            if (dr != null)
            {
                // WebState is compared as text, so only the exact string "False" closes the site;
                // the reader is closed first because Response.End stops the request and nothing
                // after it runs.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                dr.Close();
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

        void New_PageData()
        {
            string PageNo = "0";

            // Without a Newid that passes IsNumeric, PageNo stays "0" and the lookup below uses
            // Nid=0.
            if (Request.Params["Newid"] != null && ETS1.IsNumeric(Request.Params["Newid"].ToString())) PageNo = ETS1.ReplaceString(Request.Params["Newid"].ToString());

            string MainSql = "Select Title From [bst_Information_Base] Where Nid=" + PageNo.ToString();

            SqlDataReader dr = ETS3.ReaderRow(MainSql);

            // A non-null reader is taken as a found row: its Title is read directly, the hit
            // counter goes up by one on each first load, and New_Data binds the full detail for
            // the same id.
            if (dr != null)
            {
                pub_Title = dr["Title"].ToString();

                string Hits = "Update [bst_Information_Base] Set Hits=Hits+1 Where Nid=" + PageNo.ToString();
                ETS3.UpdateData(Hits);

                New_Data(PageNo);
                dr.Close();

            }
            else
            {
                // The error page gets Param=9001 and a PrevUrl that leads back to the Hr list
                // page.
                Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Info/Hr.aspx");
                Response.End();
            }

        }

        void New_Data(string NID)
        {
            // Information_Detail returns a view for this id; the view is disposed only after
            // DataBind has read it.
            DataView MyInfo = ETS2.Information_Detail(NID);
            lit_Detail.DataSource = MyInfo;
            lit_Detail.DataBind();
            MyInfo.Dispose();
        }

        void Classid_list()
        {
            string ClassID = "1002";
            string MainSql;
            // Child types of the fixed parent id 1002, in Orderid order, become dropdown items
            // with TypeName as text and Mid as value.
            MainSql = "Select Mid,TypeName From [bst_Information_Type] Where Parentid=" + ClassID + " Order By Orderid Asc";
            SqlDataReader dr = ETS3.ReaderRows(MainSql);

            while (dr.Read())
            {
                ddl_Classid.Items.Add(new ListItem(dr["TypeName"].ToString(), dr["Mid"].ToString()));
            }
            dr.Close();
        }
        void New_Hot()
        {
            string sTopNumber = "0";
            string TypeNID = "1002";
            // The hot and best lists both take type id 1002 and a top-number argument of "0",
            // passed as strings.
            DataView MyInfo = ETS2.Information_Hot(TypeNID, sTopNumber);
            lit_Info_Hot.DataSource = MyInfo;
            lit_Info_Hot.DataBind();
            MyInfo.Dispose();
        }

        void New_Best()
        {
            string sTopNumber = "0";
            string TypeNID = "1002";
            DataView MyInfo = ETS2.Information_Best(TypeNID, sTopNumber);
            lit_Info_Best.DataSource = MyInfo;
            lit_Info_Best.DataBind();
            MyInfo.Dispose();
        }
    }
}
