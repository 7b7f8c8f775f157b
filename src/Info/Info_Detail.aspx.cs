/*
 * Sends a generic item link on to the detail page for that item's type. It reads Nid, looks up the
 * item's Typeid and redirects with the same id passed as Newid. An id with no row goes to the
 * error page, and a type with no case goes to Public_Detail.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Info
{
    public class Info_Detail : System.Web.UI.Page
    {
        Publics ETS1 = new Publics();
        Database ETS3 = new Database();
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string MainSql;
                string PageNo = "0";
                string TypeNID = "0";
                string mypage = "Public_Detail.aspx";

                // Without a numeric Nid the id stays "0" and the lookup uses Nid=0.
                if (Request.Params["Nid"] != null && ETS1.IsNumeric(Request.Params["Nid"].ToString())) PageNo = ETS1.ReplaceString(Request.Params["Nid"].ToString());

                MainSql = "Select Typeid From [bst_Information_Base] Where Nid=" + PageNo.ToString();

                SqlDataReader dr = ETS3.ReaderRows(MainSql);

                // The reader is advanced with Read(), so an empty result is the not-found case.
                // Return stops Page_Load after the error redirect so that no second redirect
                // follows.
                if (dr.Read()) TypeNID = dr["Typeid"].ToString();
                else
                {
                    dr.Close();
                    Response.Redirect("../Public/Error.aspx?Param=9001&PrevUrl=../Index.aspx");
                    return;
                }
                dr.Close();

                // Typeid is compared as text. For example, Typeid 1002 sends Nid=57 to
                // Hr_Detail.aspx?Newid=57, and that page reads the id back from Newid.
                switch (TypeNID)
                {
                    case "1001":
                        mypage = "Employment_Detail.aspx";
                        break;
                    case "1002":
                        mypage = "Hr_Detail.aspx";
                        break;
                    case "1003":
                        mypage = "Train_Detail.aspx";

                        break;
                    case "1004":
                        mypage = "Campus_Detail.aspx";
                        break;
                    case "1005":
                        mypage = "Headhunt_Detail.aspx";
                        break;
                    default:
                        break;
                }

                Response.Redirect(mypage + "?Newid=" + PageNo.ToString());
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
    }
}
