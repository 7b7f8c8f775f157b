/*
 * Lists all school accounts twenty per page, alongside the recommended-schools and friend-link
 * lists. Page_Load fills everything on the first request. The page shown depends only on the
 * PageNo query value, and the Go button posts back just to redirect with a new PageNo. Result_List
 * wraps the view from Train_Account_New in a PagedDataSource, validates PageNo against its
 * PageCount, and sets the first, previous, next and last links and the summary label from the page
 * it settles on; TrainList_ItemDataBound then formats each row's property and location.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Train
{
    public partial class Train_List : System.Web.UI.Page
    {
        #region"定义对象变量"

        DranoVio.Components.Publics bll_pub = new DranoVio.Components.Publics();
        DranoVio.Components.Database dal_pub = new DranoVio.Components.Database();
        DranoVio.Components.Systems bll_syspara = new DranoVio.Components.Systems();
        DranoVio.Components.TrainDB dal_train = new DranoVio.Components.TrainDB();

        public String pub_WebName;
        public String pub_WebDomain;

        #endregion

        #region"页面初始化"

        protected override void OnInit(EventArgs e)
        {
            //="初始化页面";
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //==读取网站参数设置
                System_Parameter_Title();
                //==推荐的学校
                Train_Commend();
                //==链接类别
                FriendLink();
                //==最新学校列表
                Result_List();
            }
        }

        #endregion

        #region"读取网站参数"

        private void System_Parameter_Title()
        {
            int V_Id = 0;

            DranoVio.Components.Systems bll_syspara = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr_syspara = bll_syspara.System_Parameter_Title(V_Id.ToString());

            if (dr_syspara != null)
            {
                // A closed site writes its closing message and ends the response before any list
                // is filled.
                if (dr_syspara["WebState"].ToString() == "False") { Response.Write(dr_syspara["CloseInfo"].ToString()); dr_syspara.Close(); Response.End(); }
                pub_WebName = dr_syspara["WebName"].ToString();
                pub_WebDomain = dr_syspara["WebDomain"].ToString();
                dr_syspara.Close();
            }
        }

        #endregion

        #region"推荐技工学校"

        private void Train_Commend()
        {
            // Here recommendation goes by UserLevel above 1 instead of a UserSetting flag, with
            // the same rule that the date window must cover today.
            string V_Sql = "Select Top 20 Traid,Left(TrainName,15) As TrainName,UpdateDate From [bst_Train_Account] Where UserLevel>1 And DateDiff(d,BeginDate,Getdate())>=0 And DateDiff(d,EndDate,Getdate())<=0 Order By UpdateDate Desc";
            DataView dv_Train_Commend = dal_pub.ReaderDataView(V_Sql);
            lit_Train_Commend.DataSource = dv_Train_Commend;
            lit_Train_Commend.DataBind();
            dv_Train_Commend.Dispose();
        }

        #endregion

        #region"友情链接"

        private void FriendLink()
        {
            //==声明
            string V_Sql;
            string Subid = "0";

            //==链接类别
            V_Sql = "Select top 5 Mid,Left(LinkName,12) As LinkName,WebUrl From [bst_Other_FriendLink] Where Flag=1 And Classid=0 And Style=0 And Subid=" + Subid + " Order By OrderNum Asc";
            // Up to 5 links with Flag 1, Classid 0 and Style 0 are shown in OrderNum order, with
            // names cut to 12 characters.
            DataView dv_FriendLinkClass = dal_pub.ReaderDataView(V_Sql);
            lit_Friend.DataSource = dv_FriendLinkClass;
            lit_Friend.DataBind();
            dv_FriendLinkClass.Dispose();
        }

        #endregion

        #region"最新学校列表"

        private void Result_List()
        {
            //==参数
            String Subid = "0";

            //==读取列表数据
            DataView dv_TrainList = dal_train.Train_Account_New(Subid);
            //==分页
            PagedDataSource ps = new PagedDataSource();
            ps.DataSource = dv_TrainList; ;
            ps.AllowPaging = true; ps.PageSize = 20; //每页显示
            int currentPage = 1; //设置初始页为第1页;
            if (Request.Params["PageNo"] != null)
            {
                string PageNo = bll_pub.ReplaceString(Request.Params["PageNo"].ToString());
                // PageNo is used only if it is numeric and between 1 and PageCount; otherwise page
                // 1 is shown. With 45 rows PageCount is 3, so PageNo=2 shows rows 21 to 40, while
                // PageNo=5 or "abc" falls back to page 1.
                if (bll_pub.IsNumeric(PageNo)) { if ((Convert.ToInt32(PageNo) >= 1) && (Convert.ToInt32(PageNo) <= ps.PageCount)) { currentPage = Convert.ToInt32(PageNo); } }
            }
            // PagedDataSource counts pages from zero, so page 2 becomes index 1.
            ps.CurrentPageIndex = currentPage - 1;
            //==显示控制
            lbl_PageNo.Text = "共<font color=#ff0000>" + dv_TrainList.Count.ToString() + "</font>条 分<font color=#ff0000>" + ps.PageCount.ToString() + "</font>页 | 当前第<font color=#ff0000>" + currentPage.ToString() + "</font>页";
            // The box echoes the page actually shown, so an out-of-range request displays the
            // fallback number.
            txt_PageNo.Text = currentPage.ToString();
            // On the first page, First and Prev get no URL and are only greyed; on any other page
            // Prev points one page back.
            if (!ps.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(currentPage - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            // On page 2 of 3, Next and Last both point to PageNo=3; on the last page both are
            // greyed with no URL.
            if (!ps.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(currentPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath + "?PageNo=" + ps.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            // Binding the PagedDataSource rather than the view makes the list render only the
            // current page's rows.
            lit_TrainList.DataSource = ps;
            lit_TrainList.DataBind();
            dv_TrainList.Dispose();
        }

        protected void TrainList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
                Label lbl_Locus = (Label)e.Item.FindControl("lbl_Locus");

                // These are the same positions 2 to 4 as on the home page, so the view from
                // Train_Account_New must keep property, area and city in that order.
                string p_Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();
                string p_LocusArea = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();
                string p_LocusCity = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();

                lbl_Property.Text = bll_pub.Train_Property(p_Property);
                lbl_Locus.Text = bll_syspara.System_Place_Read(p_LocusArea, p_LocusCity, "1");
            }
        }

        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            // The typed value is passed on without a range check; Result_List validates it on the
            // redirected request, so "0" or a number past the last page lands on page 1.
            string p_PageNo = bll_pub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + p_PageNo.ToString());
        }
        #endregion

    }
}
