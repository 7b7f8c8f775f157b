/*
 * Plays one member's video, chosen by the Perid query value, and shows that member's profile.
 * After Page_Initialize checks the site-open flag and loads name, domain and URL,
 * Video_Person_Read reads the member's video row. It refuses playback with a script alert that
 * closes the window when the video has expired or is fully blocked, or when it is members-only and
 * the session holds neither Perid nor Traid. A missing row redirects to the shared error page.
 * Otherwise it fills the public member fields and binds the profile list through
 * Person_Basic_Read, whose ItemDataBound handler turns coded columns into text.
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

namespace DranoVio.Video
{
    public class Person_Play : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_WebUrl;
        /// <summary>
        /// These three are set only when Video_Person_Read finds a playable row; each refusal path
        /// ends the response before they are assigned.
        /// </summary>
        public string pub_Perid;
        public string pub_Realname;
        public string pub_VideoUrl;

        protected DataList lit_Video_Play;
        protected DataList lit_Person_Basic;

        Publics pub = new Publics();
        Database dtbase = new Database();
        Systems sys = new Systems();

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Page_Initialize();
                Video_Person_Read();
            }
        }
        #region Page_Initialize()-页初始化处理
        void Page_Initialize()
        {
            int Style = 0;
            DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
            SqlDataReader dr = sys.System_Parameter_Title(Style.ToString());

            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                pub_WebUrl = dr["WebUrl"].ToString();
                dr.Close();
            }

        }
        #endregion.
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #region 视频会员播放
        void Video_Person_Read()
        {
            string strSQL;
            const string Param1 = "0";
            // Defaults to "0", so a missing or unparsable Perid queries member 0; only a value
            // that parses as a long replaces it, so the text put into the SQL comes from a parsed
            // long or this default.
            string V_Param1 = Param1;

            long Var_Perid;
            if (Request.Params["Perid"] != null)
                if (pub.IsNumeric(Request.Params["Perid"].ToString()) == true && long.TryParse(Request.Params["Perid"].ToString(), out Var_Perid))
                    V_Param1 = Var_Perid.ToString();

            strSQL = "Select Perid,Left(Realname,25) As Realname,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Person_Basic] Where VideoFlag<>0 And Perid=" + V_Param1.ToString();
            // A null reader means no row with this Perid and a non-zero VideoFlag; that case goes
            // to the error page in the else branch.
            SqlDataReader dr = dtbase.ReaderRow(strSQL);
            if (dr != null)
            {
                string Var_VideoDate = dr["VideoDate"].ToString();
                string Var_VideoDays = dr["VideoDays"].ToString();
                string Var_VideoState = dr["VideoState"].ToString();

                // Expiry counts exact time from VideoDate, unlike the calendar-day DateDiff in the
                // list queries: a video stamped at noon with VideoDays 7 stops playing at noon
                // seven days later. The reader is closed and Response.End stops the page before
                // any field below is set.
                if (Convert.ToDateTime(Var_VideoDate).AddDays(Convert.ToInt32(Var_VideoDays)) < DateTime.Now)
                {
                    Response.Write("<script>alert('您指定播放的视频已过期，暂时不能播放！');window.close();</script>");
                    dr.Close();
                    Response.End();
                }
                // Per the alert texts, state 3 blocks everyone and state 2 plays only with a Perid
                // or Traid in the session; any other state plays for anyone.
                if (Var_VideoState == "3")
                {
                    Response.Write("<script>alert('该用户已将视频设置为完全屏蔽，暂时不能播放！');window.close();</script>");
                    dr.Close();
                    Response.End();
                }
                else
                {
                    if (Var_VideoState == "2")
                    {
                        if (Session["Perid"] == null && Session["Perid"] == null && Session["Traid"] == null)
                        {
                            Response.Write("<script>alert('您指定播放的视频只对会员开放，请登录后再播放！');window.close();</script>");
                            dr.Close();
                            Response.End();
                        }
                    }
                }

                pub_Perid = V_Param1;
                pub_Realname = dr["Realname"].ToString();
                pub_VideoUrl = dr["VideoUrl"].ToString();

                // The profile query runs while this reader is still open; the reader is closed
                // only afterwards.
                Person_Basic_Read(V_Param1);
                dr.Close();
            }
            else
            {
                // Passes code 1005 and a return path to the video members page to the shared error
                // page.
                Response.Redirect("../Public/Error.aspx?Param=1005&PrevUrl=../Video/Person.aspx");
            }
        }
        #endregion
        #region 会员基本信息
        void Person_Basic_Read(string p0)
        {
            string strSQL;
            // Joins the account and basic tables for one Perid; the handler below depends on this
            // exact column order.
            strSQL = "Select a.Perid,a.Username,Realname,Sex,Marriage,BirthDate,Stature,Nation,Polity,WorkPlaceArea,WorkPlaceCity,HomePlaceArea,HomePlaceCity,Degree,Graduate,Country From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Perid=" + p0.ToString();
            DataView dv = dtbase.ReaderDataView(strSQL);
            lit_Person_Basic.DataSource = dv;
            lit_Person_Basic.DataBind();
            dv.Dispose();
        }
        protected void Person_Basic_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Marriage = (Label)e.Item.FindControl("lbl_Marriage");
                Label lbl_Nation = (Label)e.Item.FindControl("lbl_Nation");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_HomePlace = (Label)e.Item.FindControl("lbl_HomePlace");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_Polity = (Label)e.Item.FindControl("lbl_Polity");
                Label lbl_Graduate = (Label)e.Item.FindControl("lbl_Graduate");

                // Indexes count from 0 in the SELECT of Person_Basic_Read: Perid 0, Username 1,
                // Realname 2, then Sex 3 through Country 15, with Polity at 8 and Graduate at 14.
                string Var_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Var_Marriage = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Var_Nation = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string Var_WorkPlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string Var_WorkPlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string Var_HomePlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string Var_HomePlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string Var_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string Var_Graduate = ((DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string Var_Polity = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                lbl_Sex.Text = pub.Person_Sex(Var_Sex);
                lbl_Marriage.Text = pub.Person_Marriage(Var_Marriage);
                lbl_Nation.Text = sys.System_Nation_Read(Var_Nation, "1");
                // Unlike on the list pages, both place lookups run even when an area or city is
                // empty.
                lbl_WorkPlace.Text = sys.System_Place_Read(Var_WorkPlaceArea, Var_WorkPlaceCity, "1");
                lbl_HomePlace.Text = sys.System_Place_Read(Var_HomePlaceArea, Var_HomePlaceCity, "1");
                lbl_Degree.Text = sys.System_Degree_Read(Var_Degree,"1");
                // Each hyphen becomes 年 and 月 is appended, so text of the form Y-M shows as Y年M月;
                // an empty value leaves the label untouched.
                if (Var_Graduate.Length > 0)
                    lbl_Graduate.Text = Var_Graduate.Replace("-", "年") + "月";
                lbl_Polity.Text = pub.Person_Polity(Var_Polity);
            }
        }
        #endregion
    }
}
