/*
 * Shows a paged list of download items for one training account, chosen by the Traid query value.
 * On the first request the page reads the site settings and stops with the closed-site text if the
 * site is switched off. It then checks that the account row exists and only then binds up to 20
 * items per page into the DataList, with first, previous, next and last links.
 * DownloadList_ItemDataBound numbers each row by reading PageNo from the request again.
 */
namespace DranoVio.Train.Browse
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Web.UI.WebControls;

    public class DownloadList : System.Web.UI.Page
    {
        /// <summary>
        /// Public fields read by the page markup; they are set during the first load and stay null
        /// when the matching lookup finds no row.
        /// </summary>
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_TrainName;
        public string pub_Traid;

        protected Label lbl_CutPage;
        protected Label lbl_Page;
        protected DataList lit_DownloadList;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;

        private Publics TorvevoCommon = new Publics();
        private Database TorvevoSQL = new Database();
        private Systems TorvevoParam = new Systems();
        private TrainDB TorvevoTrain = new TrainDB();

        public DownloadList()
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Everything is built only on the first request; a postback renders from view state
            // without querying again.
            if (!(this.Page.IsPostBack))
            {
                Browse_Parameter_Title();

                Browse_InfoList();
            }
        }

        /// <summary>
        /// Reads the settings row with id "0"; when WebState reads "False" it writes CloseInfo and
        /// ends the response, so Browse_InfoList never runs.
        /// </summary>
        private void Browse_Parameter_Title()
        {
            string strSelfid = "0";

            Systems TorvevoConfig = new Systems();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoConfig.System_Parameter_Title(strSelfid);
            if (TorvevoDataRead != null)
            {
                if (TorvevoDataRead["WebState"].ToString() == "False")
                {
                    Response.Write(TorvevoDataRead["CloseInfo"].ToString());
                    TorvevoDataRead.Close();
                    // Response.End stops the request here, which is why the reader is closed just
                    // before it.
                    Response.End();
                }
                this.pub_WebName = TorvevoDataRead["WebName"].ToString();
                this.pub_WebDomain = TorvevoDataRead["WebDomain"].ToString();
                TorvevoDataRead.Close();
            }
        }

        private void Browse_InfoList()
        {
            // Traid stays "0" when it is absent or IsNumeric rejects it, so the lookup below then
            // asks for the account with Traid 0.
            string strTraid = "0";
            if (Request.Params["Traid"] != null)
                if (TorvevoCommon.IsNumeric(Request.Params["Traid"].ToString()))
                    strTraid = TorvevoCommon.ReplaceString(Request.Params["Traid"].ToString());

            //检测并获取培训标识
            string strSQL;
            strSQL = "Select Traid,Username,TrainName From [bst_Train_Account] Where Traid=" + strTraid.ToString();
            System.Data.SqlClient.SqlDataReader TorvevoDataRead = TorvevoSQL.ReaderRow(strSQL);
            // A null reader means no matching account: the visitor goes to the shared error page
            // with code 6001 and no list is bound.
            if (TorvevoDataRead != null)
            {
                this.pub_Traid = TorvevoDataRead["Traid"].ToString();
                this.pub_TrainName = TorvevoDataRead["TrainName"].ToString();
                TorvevoDataRead.Close();

                // The list is bound with the id from the request, after the reader has been
                // closed.
                Train_Download(strTraid);
            }
            else
            {
                Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
            }
        }

        private void Train_Download(string pub_Traid)
        {
            System.Data.DataView TorvevoDataView = TorvevoTrain.Train_Browse_DownloadList(pub_Traid);
            System.Web.UI.WebControls.PagedDataSource TorvevoDataPage = new System.Web.UI.WebControls.PagedDataSource();
            TorvevoDataPage.DataSource = TorvevoDataView;
            TorvevoDataPage.AllowPaging = true;
            // The page size of 20 must match the 20 used in DownloadList_ItemDataBound, or the row
            // numbers drift from the rows shown.
            TorvevoDataPage.PageSize = 20;

            int intPageNo;
            // PageNo falls back to 1 when it is missing, empty or not numeric.
            if (Request.Params["PageNo"] != null)
                if (Request.Params["PageNo"].ToString() != "" && TorvevoCommon.IsNumeric(Request.Params["PageNo"].ToString()))
                    intPageNo = System.Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    intPageNo = 1;
            else
                intPageNo = 1;
            // Keeps PageNo inside the page range: with 45 items PageCount is 3, so PageNo=9
            // becomes 3, and PageNo=0 or -2 becomes 1. If PageCount were 0, the first check would
            // set 0 and the second would lift it back to 1.
            if (intPageNo > TorvevoDataPage.PageCount)
                intPageNo = TorvevoDataPage.PageCount;
            if (intPageNo < 1)
                intPageNo = 1;
            // CurrentPageIndex is zero-based, so PageNo 3 selects index 2.
            TorvevoDataPage.CurrentPageIndex = intPageNo - 1;

            lbl_Page.Text = "课件：" + TorvevoDataView.Count.ToString() + " 条，共 " + TorvevoDataPage.PageCount.ToString() + " 页";
            // The page number is shown from PageNo kept within the page range, not taken from PagedDataSource.
            lbl_CutPage.Text = "<<b>" + intPageNo.ToString() + "</b>>";

            // First and Prev get a URL only away from the first page, and Next and Last only away
            // from the last page; otherwise their NavigateUrl is left as the markup set it.
            if (!(TorvevoDataPage.IsFirstPage))
            {
                // Each link rebuilds the current path with the same Traid, so the next request
                // shows the same account at another page.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=" + Convert.ToString(intPageNo - 1);
            }
            if (!(TorvevoDataPage.IsLastPage))
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=" + Convert.ToString(intPageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + pub_Traid.ToString() + "&PageNo=" + TorvevoDataPage.PageCount.ToString();
            }

            lit_DownloadList.DataSource = TorvevoDataPage;
            lit_DownloadList.DataBind();
            // The view is disposed only after DataBind has run over it.
            TorvevoDataView.Dispose();
        }

        /// <summary>
        /// Writes a running row number into lbl_Orderid for data and alternating items only,
        /// skipping header, footer and separator items.
        /// </summary>
        protected void DownloadList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");

                int intPageNo = 1;
                if (Request.Params["PageNo"] != null)
                    if (TorvevoCommon.IsNumeric(Request.Params["PageNo"].ToString()))
                        intPageNo = System.Convert.ToInt32(Request.Params["PageNo"].ToString());

                // With PageNo=3, the first item on the page (ItemIndex 0) gets (3-1)*20+0+1 = 41.
                int intLoopNo = (intPageNo - 1) * 20 + e.Item.ItemIndex + 1;
                lbl_Orderid.Text = System.Convert.ToString(intLoopNo);
            }
        }
    }
}
