/*
 * Plays one person's video for the current subsite. Page_Load requires a Subid in session and, on
 * the first request, loads the subsite's title settings and then the video record chosen by the
 * Perid query value. m_Load_Video gates playback on expiry, on VideoState and on member login.
 * Each refusal writes an alert script and ends the response. When every check passes, it fills the
 * public fields read by the page markup and binds the person's profile, whose coded values
 * Person_Basic_ItemDataBound turns into display text.
 */
namespace DranoVio.c_Video {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

    public class Person_Play : System.Web.UI.Page {
        
        /// <summary>
        /// pub_WebName, pub_WebDomain and pub_WebUrl are set by m_Parameter_Public from the
        /// subsite's parameter row and stay empty if that reader is null.
        /// </summary>
        public string pub_WebName;
        public string pub_Subid;
        public string pub_WebDomain;
        public string pub_WebUrl;
        /// <summary>
        /// pub_Perid, pub_Realname and pub_VideoUrl are set only after every playback check in
        /// m_Load_Video has passed.
        /// </summary>
        public string pub_Perid;
        public string pub_Realname;
        public string pub_VideoUrl;
        protected System.Web.UI.WebControls.DataList lit_Video_Play;
        protected System.Web.UI.WebControls.DataList lit_Person_Basic;

        DranoVio.Components.Publics PublicFunc = new DranoVio.Components.Publics();
        DranoVio.Components.Database DatabaseFunc = new DranoVio.Components.Database();
        DranoVio.Components.Systems SystemsFunc = new DranoVio.Components.Systems();

        #region 页面初始化
        void Page_Load(object sender,EventArgs e) {
            // Without a subsite id in session nothing can be scoped, so the visitor is sent to the
            // index page.
            if (Session["Subid"] == null) {
                Response.Redirect("../Index.aspx");
            } else {
                pub_Subid = Session["Subid"].ToString();
                // All loading happens on the first request only; postbacks skip it.
                if (!this.Page.IsPostBack) {
                    m_Parameter_Public();
                    m_Load_Video();
                }
            }
        }
        private void m_Parameter_Public() {
            DranoVio.Components.Systems SystemsFunc = new DranoVio.Components.Systems();
            SqlDataReader dr = SystemsFunc.System_Parameter_Title(pub_Subid);
            if (dr != null) {
                // A bool column reads as "False" when the subsite is switched off. Its CloseInfo
                // text is then written and Response.End stops the page, so the reader is closed
                // first.
                if (dr["WebState"].ToString() == "False") {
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

        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region 播放视频
        /// <summary>
        /// 载入个人视频
        /// </summary>
        private void m_Load_Video() {

            string strSql="";
            // Stays "0" when Perid is missing or not numeric.
            string prm_Perid = "0";
            if (Request.Params["Perid"] != null && PublicFunc.IsNumeric(Request.Params["Perid"].ToString())) {
                prm_Perid = PublicFunc.ReplaceString(Request.Params["Perid"].ToString());
            }
            // Rows with VideoFlag 0 are not selected.
            strSql = "Select Perid,Left(Realname,25) As Realname,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Person_Basic]"
                + " Where VideoFlag<>0 And Perid="+ prm_Perid.ToString();
            SqlDataReader dr;
            string pub_VideoDate,pub_VideoDays,pub_VideoState;
            dr = DatabaseFunc.ReaderRow(strSql);
            if (dr != null) {
                pub_VideoDate = dr["VideoDate"].ToString();
                pub_VideoDays = dr["VideoDays"].ToString();
                pub_VideoState = dr["VideoState"].ToString();
                // Expiry is VideoDate plus VideoDays. A video dated day D with VideoDays 30 plays
                // until D+30 and is refused after that moment. A VideoDate that is not a date, or
                // a VideoDays that is not an integer, throws here.
                if (Convert.ToDateTime(pub_VideoDate).AddDays(Convert.ToInt32(pub_VideoDays))<DateTime.Now) {
                    Response.Write("<script>alert('您指定播放的视频已过期，暂时不能播放！');window.close();</script>");
                    dr.Close();
                    Response.End();
                }
                // VideoState "3" blocks everyone and "2" requires a logged-in member; any other
                // value plays freely.
                if(pub_VideoState=="3"){
                    Response.Write("<script>alert('该用户已将视频设置为完全屏蔽，暂时不能播放！');window.close();</script>");
                    dr.Close();
                    Response.End();
                }else if(pub_VideoState=="2"){    //只对会员开放
                    //检查是否已登录为会员
                    if (Session["Perid"] == null && Session["Perid"] == null && Session["Traid"] == null) {
                        Response.Write("<script>alert('您指定播放的视频只对会员开放，请登录后再播放！');window.close();</script>");
                        dr.Close();
                        Response.End();
                    }
                }
                // Reached only when none of the checks above ended the response.
                pub_Perid = prm_Perid;
                pub_Realname = dr["Realname"].ToString();
                pub_VideoUrl = dr["VideoUrl"].ToString();
                // The profile is loaded while dr is still open; dr is closed only afterwards.
                m_Load_Person(prm_Perid);
                dr.Close();
            } else {
                // Taken when the reader is null, which this page treats as no flagged row for that
                // Perid.
                Response.Redirect("../c_Public/Error.aspx?Param=1005&PrevUrl=../c_Video/Person.aspx");
            }
        }

        /// <summary>
        /// 载入个人信息
        /// </summary>
        /// <param name="p_Perid"></param>
        private void m_Load_Person(string p_Perid) {
            // The column order of this SELECT fixes the ItemArray positions read in
            // Person_Basic_ItemDataBound: Sex 3, Marriage 4, Nation 7, Polity 8, WorkPlaceArea 9,
            // WorkPlaceCity 10, HomePlaceArea 11, HomePlaceCity 12, Degree 13 and Graduate 14.
            // Inserting or reordering a column shifts them all.
            string strSql = "Select a.Perid,a.Username,Realname,Sex,Marriage,BirthDate,Stature,Nation,Polity,"
                + "WorkPlaceArea,WorkPlaceCity,HomePlaceArea,HomePlaceCity,Degree,Graduate,Country From [bst_Person_Account] As a "
                + "Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Perid=" + p_Perid.ToString();
            DataView myDataSet = DatabaseFunc.ReaderDataView(strSql);
            this.lit_Person_Basic.DataSource = myDataSet;
            this.lit_Person_Basic.DataBind();
            myDataSet.Dispose();
        }

        /// <summary>
        /// 绑定个人基本信息
        /// </summary>
        protected void Person_Basic_ItemDataBound(object sender, DataListItemEventArgs e) {
            // Header, footer and separator rows carry no data item, so only item and alternating
            // rows are decoded.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem)) {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Marriage = (Label)e.Item.FindControl("lbl_Marriage");
                Label lbl_Nation = (Label)e.Item.FindControl("lbl_Nation");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");
                Label lbl_HomePlace = (Label)e.Item.FindControl("lbl_HomePlace");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_Polity = (Label)e.Item.FindControl("lbl_Polity");
                Label lbl_Graduate = (Label)e.Item.FindControl("lbl_Graduate");

                string pub_Sex = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string pub_Marriage = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string pub_Nation = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string pub_WorkPlaceArea = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string pub_WorkPlaceCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string pub_HomePlaceArea = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();
                string pub_HomePlaceCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[12].ToString();
                string pub_Degree = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[13].ToString();
                string pub_Graduate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[14].ToString();
                string pub_Polity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                // Sex, marriage and polity codes are translated by Publics. Nation, places and
                // degree go through Systems lookups with the "1" argument.
                lbl_Sex.Text = PublicFunc.Person_Sex(pub_Sex);
                lbl_Marriage.Text = PublicFunc.Person_Marriage(pub_Marriage);
                lbl_Nation.Text = SystemsFunc.System_Nation_Read(pub_Nation, "1");
                lbl_WorkPlace.Text = SystemsFunc.System_Place_Read(pub_WorkPlaceArea, pub_WorkPlaceCity, "1");
                lbl_HomePlace.Text = SystemsFunc.System_Place_Read(pub_HomePlaceArea, pub_HomePlaceCity, "1");
                lbl_Degree.Text = SystemsFunc.System_Degree_Read(pub_Degree, "1");
                // A Graduate value of the form A-B becomes A年B月. An empty value leaves the label
                // as declared in the markup.
                if (pub_Graduate.Length > 0) lbl_Graduate.Text = pub_Graduate.Replace("-", "年") + "月";
                lbl_Polity.Text = PublicFunc.Person_Polity(pub_Polity);

            }
        }
        #endregion
    }
}
