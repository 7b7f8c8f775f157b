using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Resume.Browse
{
    /// <summary>
    /// Page that records a visit to one resume and then redirects to a detail page, so it renders
    /// no content of its own.
    /// </summary>
    public class Index : System.Web.UI.Page
    {
        Publics publics = new Publics();
        ResumeDB resume = new ResumeDB();
        Database db = new Database();

        /// <summary>
        /// Hooks Page_Load to the Load event before the base initialisation runs, so the handler is
        /// in place when the page loads.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Only the first request does the counting and redirect; a postback does nothing.
            if (!Page.IsPostBack)
            {
                string sql;
                string Perid = "";
                string Comid = "";
                string Username = "";
                // Perid and Resid default to "0" when the parameter is absent or fails IsNumeric,
                // so the SQL below always receives a number in place of an empty value.
                string P_Perid = "0";
                string P_Resid = "0";
                string P_Lang = "";

                if (Request.Params["Perid"] != null)
                {
                    if (publics.IsNumeric(Request.Params["Perid"].ToString()))
                    {
                        P_Perid = publics.ReplaceString(Request.Params["Perid"].ToString());
                    }
                }

                if (Request.Params["Resid"] != null)
                {
                    if (publics.IsNumeric(Request.Params["Resid"].ToString()))
                    {
                        P_Resid = publics.ReplaceString(Request.Params["Resid"].ToString());
                    }
                }

                // Lang gets no numeric check; it only chooses the redirect target further down.
                if (Request.Params["Lang"] != null)
                {
                    P_Lang = publics.ReplaceString(Request.Params["Lang"].ToString());
                }

                // Perid stays empty when no person is in session, so any lookup result differs
                // from it and the view is counted.
                if (Session["Perid"] != null)
                {
                    Perid = Session["Perid"].ToString();
                }
                sql = "Select Perid,Username,VisitState From [bst_Person_Resume] Where Perid=" + P_Perid + " And Resid=" + P_Resid;
                SqlDataReader dr = db.ReaderRow(sql);
                // A null reader is treated as "no matching resume", which leads to the error page
                // in the else branch.
                if (dr != null)
                {
                    Username = dr["Username"].ToString();
                    // A person viewing their own resume does not raise its VisitNum.
                    if (Perid != dr["Perid"].ToString())
                    {
                        //***************
                        //更新简历统计字段
                        //***************
                        sql="Update [bst_Person_Resume] Set VisitNum=VisitNum+1 Where Perid="+P_Perid+" And Resid="+P_Resid;
                        db.UpdateData(sql);
                    }
                    // Only a session that carries Comid gets a per-company view record, keyed by
                    // Perid, Resid and Comid.
                    if (Session["Comid"] != null)
                    {
                        Comid = Session["Comid"].ToString();
                        sql = "Select Mid From [bst_Person_ViewList] Where Perid=" + P_Perid + " And Resid=" + P_Resid + " And Comid=" + Comid.ToString();
                        // An existing row gets its count and date updated; otherwise
                        // Person_ViewList_Add creates one, using the Username read above.
                        if (db.ReaderFlag(sql))
                        {
                            //***************
                            //更新浏览记录统计字段
                            //***************
                            sql = "Update [bst_Person_ViewList] Set VisitNum=VisitNum+1,VisitDate=GetDate() Where Perid=" + P_Perid + " And Resid=" + P_Resid + " And Comid=" + Comid.ToString();
                            db.UpdateData(sql);
                        }
                        else
                        {
                            resume.Person_ViewList_Add(P_Perid, Username, P_Resid, Comid);
                        }
                    }
                    // The reader is closed before the redirects, because Response.Redirect may end
                    // the request.
                    dr.Close();
                    // Example: Lang=1 goes to CResumeDetail.aspx, Lang=2 to EResumeDetail.aspx,
                    // and any other value, including none, to ResumeDetail.aspx, each with the
                    // same Perid and Resid.
                    if (P_Lang == "1")
                    {
                        Response.Redirect("CResumeDetail.aspx?Perid=" + P_Perid.ToString() + "&Resid=" + P_Resid.ToString());
                    }
                    else if (P_Lang == "2")
                    {
                        Response.Redirect("EResumeDetail.aspx?Perid=" + P_Perid.ToString() + "&Resid=" + P_Resid.ToString());
                    }
                    else 
                    { 
                        Response.Redirect("ResumeDetail.aspx?Perid=" + P_Perid.ToString() + "&Resid=" + P_Resid.ToString());
                    }
                }
                else
                {
                    // Param=1001 and PrevUrl are passed to the shared error page.
                    Response.Redirect("../../Public/Error.aspx?Param=1001&PrevUrl=../Company/");
                    Response.End();
                }
            }
        }
    }
}
