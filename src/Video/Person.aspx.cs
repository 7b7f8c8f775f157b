/*
 * Builds the video members landing page on the first GET only, since a postback skips all loading
 * and binding. Page_Initialize may stop the response when the site parameters mark the site
 * closed; after it, Friend_Read binds four friend links, Video_Person_Read the recommended video
 * members and Video_PersonNew_Read the newest video members. The two member lists' ItemDataBound
 * handlers turn the coded sex, degree and work place columns into display text through the Publics
 * and Systems helpers. They read these columns by position in the rows the queries select.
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
    public class Person : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by Page_Initialize; these stay null when the parameter reader is null or the
        /// response ends early.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;

        protected DataList lit_Friend;
        protected DataList lit_Video_Person;
        protected DataList lit_Video_PersonNew;

        Publics pub = new Publics();
        Database dtbase = new Database();
        Systems sys = new Systems();

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Page_Initialize();
                Friend_Read();               
                Video_Person_Read();                
                Video_PersonNew_Read(); 
            }
        }
        #region Page_Initialize()-页初始化处理
        void Page_Initialize()
        {
            string Style = "0";
            // This local Systems hides the sys field and is used only inside this method.
            DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
            SqlDataReader dr = sys.System_Parameter_Title(Style.ToString());
            if (dr != null)
            {
                // WebState reads as the text "False" when the site is switched off; Response.End
                // stops the page here, so the reader is closed before it.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }

        }
        #endregion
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
        #region Friend_Read()-友情链接
        void Friend_Read()
        {
            string strSQL;
            const string Param1 = "0";
            const int Param2 = 4;

            //Subid=0首页，Subid=1视频，Subid=2车友，Subid=3微型站
            strSQL = "Select top " + Param2.ToString() + " Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Param1 + " Order By OrderNum Asc";
            // Takes at most 4 links with Flag 1, names cut to 12 characters, sorted by OrderNum;
            // the DataView is disposed only after DataBind has built the items from it.
            DataView dv = dtbase.ReaderDataView(strSQL);
            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }

        #endregion
        #region Video_Person_Read()-视频推荐会员
        void Video_Person_Read()
        {
            const int Param1 = 6;

            //视频标志: VideoFlag=0不存在, VideoFlag=1图片+标题, VideoFlag=2图片+标题+视频+推荐

            string strSQL;
            // Recommended rows need VideoFlag 2, a non-empty photo URL and a VideoState other than
            // 3, and a VideoDate neither in the future nor more than VideoDays calendar days back,
            // newest first, at most 6. A video dated 3 days ago with VideoDays 7 gives DateDiff 3
            // and is listed, but at 8 days it drops out.
            strSQL = "Select Top " + Param1 + " a.Perid,b.Realname,b.Sex,b.Degree,b.VideoUrl,b.VideoPhotoUrl,b.VideoDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where b.VideoFlag=2 And b.VideoPhotoUrl<>'' And b.VideoState<>3 And DateDiff(d,b.VideoDate,Getdate())>=0 And DateDiff(d,b.VideoDate,Getdate())<=VideoDays Order By b.VideoDate Desc";
            DataView dv = dtbase.ReaderDataView(strSQL);
            lit_Video_Person.DataSource = dv;
            lit_Video_Person.DataBind();
            dv.Dispose();
        }
        protected void Video_Person_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only data items are filled.
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_Sex = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree = (Label)e.Item.FindControl("lbl_Degree");

                // Positions 2 and 3 are Sex and Degree in the SELECT of Video_Person_Read;
                // changing that column list shifts these indexes.
                string Var_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Var_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

                lbl_Sex.Text = pub.Person_Sex(Var_Sex);
                lbl_Degree.Text = sys.System_Degree_Read(Var_Degree, "1");
            }
        }
        #endregion
        #region Video_PersonNew_Read()-新加入用户
        void Video_PersonNew_Read()
        {
            const int Param1 = 10;

            //视频标志: VideoFlag=0不存在, VideoFlag=1图片+标题, VideoFlag=2图片+标题+视频+推荐
            
            string strSQL;
            // Uses the same date window as Video_Person_Read but accepts any non-zero VideoFlag
            // and needs no photo, returns up to 10 rows, and adds WorkPlaceArea and WorkPlaceCity
            // at positions 4 and 5.
            strSQL = "Select Top " + Param1 + " a.Perid,b.Realname,b.Sex,b.Degree,b.WorkPlaceArea,b.WorkPlaceCity,b.VideoUrl,b.VideoPhotoUrl,b.VideoDate From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where b.VideoFlag<>0 And b.VideoState<>3 And DateDiff(d,b.VideoDate,Getdate())>=0 And DateDiff(d,b.VideoDate,Getdate())<=VideoDays Order By b.VideoDate Desc";
            DataView dv = dtbase.ReaderDataView(strSQL);
            lit_Video_PersonNew.DataSource = dv;
            lit_Video_PersonNew.DataBind();
            dv.Dispose();
        }
        protected void Video_PersonNew_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label lbl_SexNew = (Label)e.Item.FindControl("lbl_SexNew");
                Label lbl_DegreeNew = (Label)e.Item.FindControl("lbl_DegreeNew");
                Label lbl_WorkPlace = (Label)e.Item.FindControl("lbl_WorkPlace");

                string Var_Sex = ((DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string Var_Degree = ((DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string Var_WorkPlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string Var_WorkPlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();

                lbl_SexNew.Text = pub.Person_Sex(Var_Sex);
                lbl_DegreeNew.Text = sys.System_Degree_Read(Var_Degree, "1");
                // A NULL column reads as the empty string after ToString, the same as
                // DBNull.Value.ToString(). The place lookup therefore runs only when both area and
                // city hold text, and otherwise the label is left as it is.
                if (Var_WorkPlaceArea != DBNull.Value.ToString() && Var_WorkPlaceCity != DBNull.Value.ToString())
                    lbl_WorkPlace.Text = sys.System_Place_Read(Var_WorkPlaceArea, Var_WorkPlaceCity, "1");
            }
        }
        #endregion
    }
}
