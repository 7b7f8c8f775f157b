/*
 * Shows one training provider's detail page. On the first request it reads the site-wide settings,
 * looks up the provider row named by the Traid query value, decides whether the video panel may
 * show, then binds a detail list and a lesson list paged ten at a time. Two ItemDataBound handlers
 * turn raw row values into display text; they read columns by position, so they depend on the
 * column order the TrainDB queries return. Session keys Perid, Comid, Traid and SuperName gate the
 * video and the contact panel, and the lesson page number travels only in the PageNo query string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace DranoVio.Train.Browse
{
    /// <summary>
    /// 类名：TrainDetail
    /// 功能：培训 [查看培训机构详细信息]
    /// 详细设置及修改记录：
    /// </summary>
    public class TrainDetail : System.Web.UI.Page
	{
        //
		// 公共变量
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_TrainName;
        public string pub_Traid;
        /// <summary>
        /// Assigned only when every video check passes; otherwise it stays null.
        /// </summary>
        public string pub_VideoUrl;
        //
        // 页内变量
        private DranoVio.Components.Publics ConfigPub = new DranoVio.Components.Publics();
        private DranoVio.Components.Database DbHelp = new DranoVio.Components.Database();
        private DranoVio.Components.Systems Syst = new DranoVio.Components.Systems();
        private DranoVio.Components.TrainDB Train = new DranoVio.Components.TrainDB();
        //

        protected System.Web.UI.WebControls.DataList lit_TrainDetail;
        protected System.Web.UI.WebControls.DataList lit_LessonList;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.Label lbl_CutPage;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.Panel pan_Video;
        
        /// <summary>
        /// Page_Load is attached by hand here; without this line nothing on the page would be
        /// filled.
        /// </summary>
        protected override void OnInit(EventArgs e)
		{
            this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
        //        
        /// <summary>
        /// 菜单权限控制
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
		{
            // All lookups and binding run only on the first GET. Every pager link below is a plain
            // URL, so each page change is a new first request.
            if (!Page.IsPostBack)
            {
                System_Parameter_Title();
                Train_Account_Details();
            }
        }
        //

        /// <summary>
        /// 网站全局变量
        /// </summary>
        private void System_Parameter_Title()
        {
            string Subid = "0";
            DranoVio.Components.Systems Sys = new DranoVio.Components.Systems();
            SqlDataReader SysDr = Sys.System_Parameter_Title(Subid);
            if (SysDr != null)
            {
                // When the site is switched off, the closing message is written and Response.End
                // stops the request, so none of the following steps run.
                if (SysDr["WebState"].ToString() == "False")
                {
                    Response.Write(SysDr["CloseInfo"].ToString());
                    SysDr.Close();
                    Response.End();
                }

                pub_WebName = SysDr["WebName"].ToString();
                pub_WebDomain = SysDr["WebDomain"].ToString();
                SysDr.Close();
            }
        }

        /// <summary>
        /// 讲座详细介绍
        /// </summary>
        private void Train_Account_Details()
        {
            string Traid = "0";
            // Falls back to "0" when the parameter is missing or fails the numeric check. The same
            // value is later passed to both bind methods and into the pager links.
            if (Request.Params["Traid"] != null && ConfigPub.IsNumeric(Request.Params["Traid"].ToString()) == true)
                Traid = ConfigPub.ReplaceString(Request.Params["Traid"].ToString());
            string strSql = "Select Traid,Username,TrainName,VideoFlag,VideoUrl,VideoDate,VideoDays,VideoState From [bst_Train_Account] Where Traid=" + Traid.ToString();
            // A null reader means no provider row was found, which leads to the error redirect in
            // the else branch.
            SqlDataReader DataDr = DbHelp.ReaderRow(strSql);
            if (DataDr != null)
            {
                pub_Traid = DataDr["Traid"].ToString();
                pub_TrainName = DataDr["TrainName"].ToString();
                string VideoFlag = DataDr["VideoFlag"].ToString();
                string VideoUrl = DataDr["VideoUrl"].ToString();
                string VideoDate = DataDr["VideoDate"].ToString();
                string VideoDays = DataDr["VideoDays"].ToString();
                string VideoState = DataDr["VideoState"].ToString();
                // Hidden by default; only the nested checks below can make it visible.
                pan_Video.Visible = false;
                // A video needs a nonzero flag and a non-empty URL before its state and dates are
                // looked at.
                if (VideoFlag != "0" && VideoUrl.Length > 0)
                {
                    // Because && binds tighter than ||, state "1" shows the video to everyone,
                    // while state "2" needs any one of the Perid, Comid or Traid session keys.
                    if (VideoState == "1" || VideoState == "2" && (Session["Perid"] != null || Session["Comid"] != null || Session["Traid"] != null))
                    {
                        if (Convert.ToDateTime(VideoDate).Date <= DateTime.Now.Date)
                        {
                            // The video is visible from VideoDate through VideoDate plus
                            // VideoDays, both ends inclusive and by calendar date: with VideoDays
                            // 7 it shows on day 0 through day 7, eight days in all.
                            if (Convert.ToDateTime(VideoDate).AddDays(Convert.ToInt32(VideoDays)).Date >= DateTime.Now.Date)
                            {
                                pan_Video.Visible = true;
                                pub_VideoUrl = DataDr["VideoUrl"].ToString();
                            }
                        }
                    }
                }
                // The reader is closed before the two bind calls, which run their own queries.
                DataDr.Close();

                // The detail must be bound before the lesson list; the lesson list also builds the
                // pager from the same Traid.
                Train_Account_Detail(Traid);
                Train_Browse_LessonList(Traid);
            }
            else
            {
                // An unknown provider id sends the visitor to the shared error page.
                Response.Redirect("../../Public/Error.aspx?Param=6001&Prevurl=../../");
            }
        }
        //

        private void Train_Account_Detail(string Traid)
        {
            // 讲座内容
            DataView DataList = this.Train.Train_Account_Detail(Traid);
            lit_TrainDetail.DataSource = DataList;
            lit_TrainDetail.DataBind();
            // The view is disposed once DataBind has read it into the list.
            DataList.Dispose();
        }

        protected void TrainDetail_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items have no data row and are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
                Label lbl_ExistDate = (Label)e.Item.FindControl("lbl_ExistDate");
                Label lbl_LocusPlace = (Label)e.Item.FindControl("lbl_LocusPlace");
                Label lbl_PictureUrl = (Label)e.Item.FindControl("lbl_PictureUrl");
                Label lbl_TrainDesc = (Label)e.Item.FindControl("lbl_TrainDesc");
                Panel pan_Contact = (Panel)e.Item.FindControl("pan_Contact");
                // Values are read by column position, not by name, so reordering the columns of
                // the detail query would shift every field here.
                string Traid = ((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string Property = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string ExistDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                string LocusPlace1 = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string LocusPlace2 = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string PictureUrl = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();
                string PicFlag = ((DataRowView)e.Item.DataItem).Row.ItemArray[9].ToString();
                string TrainDesc = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[17].ToString();
                string BeginDateTime = ((DataRowView)e.Item.DataItem).Row.ItemArray[18].ToString();
                string EndDateTime = ((DataRowView)e.Item.DataItem).Row.ItemArray[19].ToString();
                lbl_Property.Text = ConfigPub.Train_Property(Property);

                // ExistDate is stored as "years-months". For example "3-5" shows 3年5月, "3-0" shows
                // only 3年, "0-5" shows nothing because the month is only added after a nonzero
                // year, and "0-0" or a null value also shows nothing.
                if (ExistDate != System.DBNull.Value.ToString() && ExistDate != "0-0")
                {
                    string[] strArray = ExistDate.Split('-');
                    if (strArray[0].ToString() != "0")
                    {
                        lbl_ExistDate.Text = strArray[0].ToString() + "年";
                        if (strArray[1].ToString() != "0")
                            lbl_ExistDate.Text = lbl_ExistDate.Text + strArray[1].ToString() + "月";
                    }
                }

                // The place is resolved only when both parts are present; otherwise the label
                // keeps its markup default.
                if (LocusPlace1 != System.DBNull.Value.ToString() && LocusPlace2 != System.DBNull.Value.ToString())
                    lbl_LocusPlace.Text = Syst.System_Place_Read(LocusPlace1, LocusPlace2, "1");

                // 讲座图片
                lbl_PictureUrl.Text = "&nbsp;";
                // The picture shows only when PicFlag is "1" and a file name exists. It is then
                // framed in a small bordered table at a fixed 240 by 80 size, with the file name
                // HTML-encoded inside the src attribute.
                if (PicFlag == "1" && PictureUrl != System.DBNull.Value.ToString() && PictureUrl != "")
                {
                    lbl_PictureUrl.Text = "<table border=0 cellpadding=2 cellspacing=1 bgcolor=#dddddd>";
                    lbl_PictureUrl.Text += "<tr>";
                    lbl_PictureUrl.Text = lbl_PictureUrl.Text + "<td bgcolor=#FFFFFF><img src=\"../../UploadFiles/Train/LogoFile/" + HttpUtility.HtmlEncode(PictureUrl) + "\" width=240 height=80></td>";
                    lbl_PictureUrl.Text += "</tr>";
                    lbl_PictureUrl.Text += "</table>";
                }

                // 说明
                if (TrainDesc != System.DBNull.Value.ToString() && TrainDesc != "")
                {
                    // Encoding has to come first. Doing it after the replacements would escape the
                    // inserted <br> and &nbsp; tags.
                    TrainDesc = HttpUtility.HtmlEncode(TrainDesc);
                    // Line breaks become <br> and every space becomes &nbsp; so the text keeps its
                    // spacing when shown as HTML.
                    TrainDesc = TrainDesc.Replace("\n", "<br>");
                    TrainDesc = TrainDesc.Replace(" ", "&nbsp;");
                    lbl_TrainDesc.Text = TrainDesc;
                }
                // 显示联系方式
                string Activate = "0";
                // Contact details are open to everyone when the Flag text contains "17" anywhere
                // (a substring search) and the current time lies between BeginDateTime and
                // EndDateTime inclusive.
                if (Flag.IndexOf("17") >= 0 && Convert.ToDateTime(BeginDateTime) <= System.DateTime.Now && Convert.ToDateTime(EndDateTime) >= System.DateTime.Now)
                {
                    Activate = "1";
                }
                string TOA = "0";
                // The provider viewing its own page always sees its contact details.
                if (Session["Traid"] != null && Traid == Session["Traid"].ToString())
                {
                    TOA = "1";
                }
                // Any one of three grants is enough: the active flag window, the provider viewing
                // its own page, or a SuperName session.
                if (Activate == "1" || TOA == "1" || Session["SuperName"] != null)
                    pan_Contact.Visible = true;
                else
                    pan_Contact.Visible = false;
            }
        }
        //

        private void Train_Browse_LessonList(string Traid)
        {
            // 讲座课程
            DataView DataList = this.Train.Train_Browse_LessonList(Traid);
            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = DataList;
            objPds.AllowPaging = true;
            // The lesson order numbers in LessonList_ItemDataBound assume this page size of 10.
            objPds.PageSize = 10;
            int PageNo;
            if (Request.Params["PageNo"] != null)
            {
                if (Request.Params["PageNo"].ToString() != "" && ConfigPub.IsNumeric(Request.Params["PageNo"].ToString()) == true)
                    PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
                else
                    PageNo = 1;
            }
            else
            {
                PageNo = 1;
            }
            // An out-of-range page is clamped rather than reset. With 23 lessons there are 3
            // pages, so PageNo=5 becomes 3. With no lessons PageCount is 0, PageNo drops to 0 and
            // the next check lifts it back to 1.
            if (PageNo > objPds.PageCount)
                PageNo = objPds.PageCount;
            if (PageNo < 1)
                PageNo = 1;
            objPds.CurrentPageIndex = PageNo - 1;

            // 页码、导航
            this.lbl_Page.Text = "课程：" + DataList.Count.ToString() + " 条，共 " + objPds.PageCount.ToString() + " 页";
            // Renders the current page number in bold between literal angle marks.
            lbl_CutPage.Text = "<<b>" + PageNo.ToString() + "</b>>";
            // The First and Prev links get a target only when a previous page exists. On the first
            // page they are left without a URL.
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid.ToString() + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid.ToString() + "&PageNo=" + Convert.ToString(PageNo - 1);
            }
            // The Next and Last links follow the same rule for the last page. Every link repeats
            // Traid so the same provider is reloaded.
            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid.ToString() + "&PageNo=" + Convert.ToString(PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?Traid=" + Traid.ToString() + "&PageNo=" + objPds.PageCount.ToString();
            }
            // Binding the PagedDataSource gives the list only the rows of the current page.
            lit_LessonList.DataSource = objPds;
            lit_LessonList.DataBind();
            DataList.Dispose();
        }

        protected void LessonList_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Orderid = (Label)e.Item.FindControl("lbl_Orderid");
                Label lbl_LessonProperty = (Label)e.Item.FindControl("lbl_LessonProperty");
                Label lbl_LessonLocusPlace = (Label)e.Item.FindControl("lbl_LessonLocusPlace");
                string LessonProperty = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string LessonLocusPlace = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                // The handler only receives the item, so the page number is read back from the
                // bound PagedDataSource.
                int PageNo = ((PagedDataSource)lit_LessonList.DataSource).CurrentPageIndex + 1;
                // Gives a running number across pages. On page 2 the fourth item (index 3) gets
                // (2-1)*10+3+1 = 14. The 10 must match PageSize.
                lbl_Orderid.Text = Convert.ToString((PageNo - 1) * 10 + e.Item.ItemIndex + 1);
                lbl_LessonProperty.Text = ConfigPub.Train_Property(LessonProperty);
                if (LessonLocusPlace != System.DBNull.Value.ToString() && LessonLocusPlace != "")
                {
                    string strPlace = LessonLocusPlace;
                    string[] strArray;
                    strArray = strPlace.Split('-');
                    // The stored place holds two parts separated by '-', and these are passed on
                    // as the two place codes.
                    lbl_LessonLocusPlace.Text = Syst.System_Place_Read(strArray[0], strArray[1], "1");
                }
            }
        }
    }
}
