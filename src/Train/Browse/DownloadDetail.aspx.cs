/*
 * Shows the detail of one downloadable document in a training course, picked by the numeric Traid
 * and Mid query parameters. getWebinfo runs first and ends the response if the site is closed.
 * Get_PageLoad then looks the pair up in the detail view to fill the course and document names,
 * and sends the user to the error page when nothing is found. When found, Get_DownloadDetail binds
 * the same pair's data to the DataList, and the ItemDataBound handler writes each item's sixth
 * column into its lbl_Content label as encoded text that keeps line breaks and spaces.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using DranoVio.Components;
using Discuz.Forum;

namespace DranoVio.Train.Browse
{
    /// <summary>
    /// 文档简介信息
    /// </summary>
    public class DownloadDetail : System.Web.UI.Page
    {
        /// <summary>
        /// pub_WebName and pub_WebDomain come from getWebinfo; pub_TrainName and pub_DownloadName
        /// are set only when the detail row exists.
        /// </summary>
        public string pub_WebName,pub_WebDomain,pub_TrainName,pub_DownloadName;
        /// <summary>
        /// Each item template must contain a Label named lbl_Content, or the cast in
        /// DownloadDetail_ItemDataBound gets null and fails when its Text is set.
        /// </summary>
        protected System.Web.UI.WebControls.DataList lit_DownloadDetail;

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        Publics DEbO = new Components.Publics();
        Database DBO = new Components.Database();
        TrainDB TrDBO = new DranoVio.Components.TrainDB();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                getWebinfo();
                Get_PageLoad();

            }
        }
        #region 网站信息
        /// <summary>
        /// 网站信息
        /// </summary>
        private void getWebinfo()
        {
            int iSubid = 0;
            Systems hr = new Systems();
            SqlDataReader dr = hr.System_Parameter_Title(iSubid.ToString());
            if (dr != null)
            {
                if (dr["WebState"].ToString() == "False")//判断网站是否关闭
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                this.pub_WebName = dr["WebName"].ToString();
                this.pub_WebDomain = dr["WebDomain"].ToString();
                dr.Close();
            }
        }
        #endregion
        #region 加载中部迭代
        /// <summary>
        /// 加载中部迭代
        /// </summary>
        private void Get_PageLoad()
        {
            // A missing or non-numeric parameter keeps the "0" default, so only digits checked by
            // IsNumeric reach the SQL text.
            string myTraid = "0";
            string myMid = "0";
            //装载
            if (Request.Params["Traid"] != null && DEbO.IsNumeric(Request.Params["Traid"].ToString()))
                myTraid = DEbO.ReplaceString(Request.Params["Traid"].ToString());
            if (Request.Params["Mid"] != null && DEbO.IsNumeric(Request.Params["Mid"].ToString()))
                myMid = DEbO.ReplaceString(Request.Params["Mid"].ToString());
            //检测课程信息
            string mySqlString = "Select Traid,Username,TrainName,Title From [bsv_Train_Browse_DownloadDetail] Where Traid=" + myTraid.ToString() + "And Mid=" + myMid.ToString();
            // The lookup only confirms the row and reads the names; the list data comes from a
            // separate call.
            SqlDataReader dr = DBO.ReaderRow(mySqlString);
            if (dr != null)
            {
                this.pub_TrainName = dr["TrainName"].ToString();
                this.pub_DownloadName = dr["Title"].ToString();
                dr.Close();
                // The reader is closed before the second query runs through TrainDB.
                Get_DownloadDetail(myTraid, myMid);
            }
            else
                Response.Redirect("../../Public/Error.aspx?Param=6004&Prevurl=../../");
        }
        /// <summary>
        /// 获取文档简介信息
        /// </summary>
        /// <param name="myTraid"></param>
        /// <param name="myMid"></param>
        private void Get_DownloadDetail(string myTraid, string myMid)
        {
            //课程详细信息
            DataView dv = TrDBO.Train_Browse_DownloadDetail(myTraid, myMid);
            this.lit_DownloadDetail.DataSource = dv;
            this.lit_DownloadDetail.DataBind();
            // The view is disposed after DataBind, which has already created the items and run
            // ItemDataBound.
            dv.Dispose();
        }
        #endregion

        /// <summary>
        /// 文档文字简介
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DownloadDetail_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
        {
            // Header, footer and separator items have no DataItem, so only data rows are
            // formatted.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {

                Label lbl_Content = (Label)e.Item.FindControl("lbl_Content");
                // The column is read by position, so the detail query must keep the content as its
                // sixth column.
                string myContent = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                //判断是否为数据
                if (myContent != System.DBNull.Value.ToString() && myContent!="")
                {
                    // DBNull.Value.ToString() is the empty string, so the check above skips both
                    // null and empty content and the label keeps its template text; encoding
                    // before the replacements stops the added <br> and &nbsp; from being escaped,
                    // so "a  b\nc" becomes "a&nbsp;&nbsp;b<br>c".
                    myContent = HttpUtility.HtmlEncode(myContent);
                    myContent = myContent.Replace("\n", "<br>");
                    myContent = myContent.Replace(" ", "&nbsp;");
                    lbl_Content.Text = myContent;
                }
            }
        }
    }
}
