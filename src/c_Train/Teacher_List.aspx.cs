/*
 * Lists a channel's training teachers twenty per page, beside lists of recently recommended
 * lessons and friend links. Page_Load needs the Subid session value and binds all three lists only
 * on the first load. Paging is driven by the PageNo query value. The First, Prev, Next and Last
 * links and the go-to-page button all lead to the same path with a new PageNo, so each page change
 * is a fresh GET that rebinds from scratch.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DranoVio.Components;

namespace DranoVio.c_Train
{
    public class Teacher_List : System.Web.UI.Page
    {
        protected DataList lit_Lesson_Commend;
        protected DataList lit_Friend;
        protected DataList lit_TeacherList;
        protected Label lbl_PageNo;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;

        Publics bpublic = new Publics();
        Database baccess = new Database();
        Systems bsystem = new Systems();
        TrainDB btrain = new TrainDB();

        //传递变量----------------------------------------------------------------
        public string pub_WebName; //网站名称
        public string pub_Subid; //网站频道
        public string pub_WebDomain; //域名

        /// <summary>
        /// A missing Subid sends the visitor to the site index; pub_Subid then scopes every query
        /// on the page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测是否存在Session
            if (Session["Subid"] == null)
                Response.Redirect("../Index.aspx");
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    system_parameter_title();
                    lesson_commend();
                    friend();
                    teacher_list();
                }
            }

        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        #region "通用函数"
        //读取参数-----------------------------------------------------------------------------
        void system_parameter_title()
        {
            // A WebState of "False" writes the closed-site message and ends the response.
            // Otherwise it keeps WebName and WebDomain for the markup.
            DranoVio.Components.Systems Bsystem = new Systems();
            SqlDataReader Breader_title  = Bsystem.System_Parameter_Title(pub_Subid);
            if (Breader_title != null)
            {
                if (Breader_title["WebState"].ToString() == "False")
                {
                    Response.Write(Breader_title["CloseInfo"].ToString());
                    Breader_title.Close();
                    Response.End();
                }
                pub_WebName=Breader_title["WebName"].ToString();
                pub_WebDomain=Breader_title["WebDomain"].ToString();
                Breader_title.Close();
            }
        }
        #endregion

        #region "装载列表-------------------------------------------------------------"
        /// <summary>
        /// Takes up to 20 lessons with Flag=1 and Comment=1 whose account belongs to this channel,
        /// newest UpdateDate first, with names cut to 15 characters by SQL Left.
        /// </summary>
        void lesson_commend()
        {
            string strSQL;
            string string_Subid;// 当前频道
            string_Subid = pub_Subid;
            strSQL = "Select Top 20 l.Mid,l.Traid,Left(l.LessonName,15) As LessonName,l.UpdateDate ";
            strSQL += "From [bst_Train_Lesson] As l Inner Join [bst_Train_Account] As a ";
            strSQL += "On l.Traid=a.Traid Where a.Subid=" + string_Subid + " And l.Flag=1 And l.Comment=1 Order By l.UpdateDate Desc";
            DataView DV;
            DV = baccess.ReaderDataView(strSQL);
            lit_Lesson_Commend.DataSource = DV;
            lit_Lesson_Commend.DataBind();
            DV.Dispose();
        }
        #endregion

        #region "装载友情链接列表-------------------------"
        /// <summary>
        /// Takes up to five friend links with Flag=1, Classid=0 and Style=0 for this channel, in
        /// OrderNum order, with names cut to 12 characters.
        /// </summary>
        void friend()
        {
            string string_SQL;
            string string_Subid;// 当前频道
            string_Subid = pub_Subid;
            string_SQL = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] ";
            string_SQL += "Where Flag=1 And Classid=0 And Style=0 And Subid=" + string_Subid + " Order By OrderNum Asc";
            DataView dv;
            dv = baccess.ReaderDataView(string_SQL);
            lit_Friend.DataSource = dv;
            lit_Friend.DataBind();
            dv.Dispose();
        }
        #endregion
        //装载讲师列表
        void teacher_list()
        {
            string string_Subid = pub_Subid;

            // PagedDataSource slices the whole view into pages of 20, and the DataList binds only
            // the current page.
            DataView DV = btrain.Train_Teacher_New(string_Subid);
            PagedDataSource PDS = new PagedDataSource();
            PDS.DataSource = DV;
            PDS.AllowPaging = true;
            PDS.PageSize = 20;
            int PageNo = 1;
            // PageNo is accepted only if it is numeric and within 1..PageCount; otherwise page 1
            // is shown. With 45 rows PageCount is 3, so PageNo=5 falls back to 1.
            if (Request.Params["PageNo"] != null)
            {
                string strPageNo = bpublic.ReplaceString(Request.Params["PageNo"].ToString());
                if (bpublic.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= PDS.PageCount)
                    PageNo = Convert.ToInt32(strPageNo);
            }
            // PagedDataSource counts pages from zero, so page n is index n−1.
            PDS.CurrentPageIndex = PageNo - 1;
            lbl_PageNo.Text = "共<font color=#ff0000>" + DV.Count + "</font>条 分<font color=#ff0000>" + PDS.PageCount + "</font>页 | 当前第<font color=#ff0000>" + PageNo + "</font>页";
            txt_PageNo.Text = PageNo.ToString();
            // On the first page, First and Prev get no URL and are greyed out; the last-page check
            // below does the same for Next and Last.
            if (!PDS.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(PageNo - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!PDS.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + PDS.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            lit_TeacherList.DataSource = PDS;
            lit_TeacherList.DataBind();
            DV.Dispose();

        }
        /// <summary>
        /// Redirects with whatever was typed in the box; teacher_list checks it on the next GET and
        /// shows page 1 when it is out of range.
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            string strPageNo = bpublic.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }
    }
}
