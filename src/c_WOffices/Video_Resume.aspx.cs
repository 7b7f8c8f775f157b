/*
 * Lists the person video resumes of the current sub-site and lets the administrator page through
 * them and act on checked rows. Page_Load checks the session, then on the first request
 * Bind_Resume binds 15 rows per page and Video_ItemDataBound rewrites each row's cells. The rows
 * are persons joined with their basic record where VideoFlag is non-zero and VideoUrl non-empty,
 * newest registration first. Each action button walks the grid rows by index and, for checked
 * ones, uses the Perid from DataKeys. Send mail forwards the IDs to Person_SendMail.aspx, approve
 * sets VideoFlag 2, unapprove sets 1, and delete removes the files and clears the video columns;
 * the others return to the current page number.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.IO;
using System.IO.Compression;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Drawing;
using System.Net.Mail;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Entity;
using DranoVio.Components;

namespace DranoVio.c_WOffices
{
    public class Video_Resume : System.Web.UI.Page
    {
        #region 声明控件
        protected System.Web.UI.WebControls.DataGrid grd_Video;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Comment;
        protected System.Web.UI.WebControls.Button btn_NoComment;
        protected System.Web.UI.WebControls.Button btn_Delete;
        #endregion

        /// <summary>
        /// Sub-site ID from Session; Bind_Resume filters bst_Person_Account by it.
        /// </summary>
        public string pub_Subid = "";

        Publics YPPublic = new Publics();
        Offices YPOffice = new Offices();
        Database DataClass = new Database();
        Systems YPSystem = new Systems();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Response.Redirect ends the request, so the ToString below runs only when a Subid is
            // present.
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();

            //**********输出前台导航栏目**********
            Build_Navigation();
            // The grid is bound only on the first request; on postback its items and DataKeys come
            // from view state, and the button handlers rely on them to find checked rows.
            if (!this.Page.IsPostBack)
            {
                //************显示简历列表************
                Bind_Resume();

                //************添加确认删除提示************
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        #region 页面初始化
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

        #region 用户定义函数

        private void Build_Navigation()
        {
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string tmp_SuperName = Session["SuperName"].ToString();
                string tmp_Subid = Session["Subid"].ToString();

                if (!YPOffice.System_Subweb_Valid(tmp_SuperName, tmp_Subid))
                    Response.Redirect("Login.aspx");
            }
            else
                Response.Redirect("Login.aspx");
        }

        /// <summary>
        /// Builds the paged list. The page number comes only from the PageNo query parameter, and
        /// every navigation link is a plain URL to this page, so each page change is a fresh
        /// request that rebinds.
        /// </summary>
        private void Bind_Resume()
        {
            //****************** 检测参数 ******************
            string tmp_Subid = pub_Subid;

            // Column order matters because Video_ItemDataBound reads fields by position (6
            // WorkPlaceArea, 7 WorkPlaceCity, 10 VideoDate, 11 VideoDays). VideoUrl<>'' also
            // excludes NULL, so rows cleared by btn_Delete_Click drop out.
            string tmp_SQLStr = "Select a.Perid,a.Username,a.RegDate,b.RealName,b.Sex,b.Degree,b.WorkPlaceArea,b.WorkPlaceCity,"
                + "b.ContactWay1,b.VideoFlag,b.VideoDate,b.VideoDays,b.VideoState "
                + "From [bst_Person_Account] As a "
                + "Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid "
                + "Where a.Subid=" + tmp_Subid + " And b.VideoFlag<>0 And b.VideoUrl<>'' "
                + "Order By a.RegDate Desc";

            DataView myDataView = DataClass.ReaderDataView(tmp_SQLStr);

            PagedDataSource objPds = new PagedDataSource();
            objPds.DataSource = myDataView;
            objPds.AllowPaging = true;
            // Page size 15 must match the 15 in the row-number formula of Video_ItemDataBound.
            objPds.PageSize = 15;

            //设置起始页
            int intPgNo = 1;

            // A PageNo that is non-numeric, below 1 or above PageCount is ignored and page 1 is
            // shown; for example, PageNo=9 with 3 pages shows page 1.
            if (Request.Params["PageNo"] != null)
            {
                string tmp_Page = YPPublic.ReplaceString(Request.Params["PageNo"].ToString());
                if (YPPublic.IsNumeric(tmp_Page) && Convert.ToInt32(tmp_Page) >= 1 && Convert.ToInt32(tmp_Page) <= objPds.PageCount)
                    intPgNo = Convert.ToInt32(tmp_Page);
            }

            // PagedDataSource counts pages from zero, so page 1 is index 0.
            objPds.CurrentPageIndex = intPgNo - 1;

            //设置显示
            lbl_Page.Text = "共<font color=#ff0000>" + myDataView.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + intPgNo + "</font>页";
            // txt_PageNo carries the shown page to Video_ItemDataBound and to the redirects of the
            // action buttons.
            txt_PageNo.Text = intPgNo.ToString();

            // On the first page, First and Prev get no NavigateUrl and are greyed out; Next and
            // Last are treated the same way on the last page below.
            if (!objPds.IsFirstPage)
            {
                this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPgNo - 1);
            }
            else
            {
                this.hyl_First.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!objPds.IsLastPage)
            {
                this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + System.Convert.ToString(intPgNo + 1);
                this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            //数据绑定
            grd_Video.DataSource = objPds;
            grd_Video.DataBind();

            myDataView.Dispose();
        }

        /// <summary>
        /// Rewrites the cells of each data row; header and footer items have ItemIndex -1 and are
        /// skipped.
        /// </summary>
        protected void Video_ItemDataBound(Object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                string tmp_WorkPlaceArea = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                string tmp_WorkPlaceCity = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                // The end date comes from the raw VideoDate and VideoDays fields of the row, not
                // from grid cells.
                string tmp_VideoDate = ((DataRowView)e.Item.DataItem).Row.ItemArray[10].ToString();
                string tmp_VideoDays = ((DataRowView)e.Item.DataItem).Row.ItemArray[11].ToString();

                // If txt_PageNo is not numeric, the numbering counts as page 1.
                int intPageNo = 1;
                if (YPPublic.IsNumeric(txt_PageNo.Text.ToString()))
                    intPageNo = System.Convert.ToInt32(txt_PageNo.Text.ToString());

                // Running row number across pages; for example, page 3 with item index 4 gives
                // (3-1)*15+4+1 = 35.
                e.Item.Cells[0].Text = System.Convert.ToString((intPageNo - 1) * 15 + e.Item.ItemIndex + 1);

                //替换性别
                e.Item.Cells[3].Text = YPPublic.Person_Sex(e.Item.Cells[3].Text);
                //替换学历
                e.Item.Cells[4].Text = YPSystem.System_Degree_Read(e.Item.Cells[4].Text, "1");
                //替换地区
                e.Item.Cells[5].Text = YPSystem.System_Place_Read(tmp_WorkPlaceArea, tmp_WorkPlaceCity, "1");
                //截至时间
                e.Item.Cells[7].Text = Convert.ToDateTime(tmp_VideoDate).AddDays(Convert.ToInt32(tmp_VideoDays)).ToShortDateString();
                //视频状态
                e.Item.Cells[8].Text = YPPublic.Public_VideoState(e.Item.Cells[8].Text);

                //终审视频
                if (e.Item.Cells[9].Text == "2")
                    e.Item.Cells[9].Text = "√";
                else
                    e.Item.Cells[9].Text = "";
            }
        }
        #endregion

        #region 显示控制按纽

        /// <summary>
        /// Redirects to the typed page; Bind_Resume falls back to page 1 for out-of-range values.
        /// </summary>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string tmp_Page = YPPublic.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + tmp_Page.ToString());
        }

        /// <summary>
        /// Collects the Perids of checked rows into a comma list: checked IDs 5 and 9 build ",5,9",
        /// and the leading comma is cut to give "5,9". With none checked it alerts and goes back.
        /// </summary>
        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            string tmp_Param = "";
            for (int i = 0; i < grd_Video.Items.Count; i++)
            {
                // DataKeys[i] and Items[i] come from the same bind, so the key belongs to row i.
                int tmp_Id = Convert.ToInt32(grd_Video.DataKeys[i].ToString());

                CheckBox myCheckBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Perid");

                if (myCheckBox.Checked)
                    tmp_Param = tmp_Param + "," + tmp_Id.ToString();
            }

            if (tmp_Param.Length > 0)
                tmp_Param = tmp_Param.Substring(1, tmp_Param.Length-1);
            else
            {
                Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }

            // The return URL with the current page number and the ID list reach
            // Person_SendMail.aspx as query parameters.
            Response.Redirect("Person_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + tmp_Param);
        }

        /// <summary>
        /// For each checked person, deletes the video and photo files named in bst_Person_Basic. It
        /// then resets that row to VideoFlag 0, null URLs and date, VideoDays 0 and VideoState 1,
        /// so the row no longer passes the list filter.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string tmp_SQLStr = "";
            for (int i = 0; i < grd_Video.Items.Count; i++)
            {
                int tmp_Id = Convert.ToInt32(grd_Video.DataKeys[i].ToString());

                CheckBox myCheckBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Perid");

                if (myCheckBox.Checked)
                {
                    //********************删除所有视频文件和视频截图****************
                    tmp_SQLStr = "Select VideoUrl,VideoPhotoUrl From [bst_Person_Basic] Where Perid=" + tmp_Id.ToString();
                    SqlDataReader myReader = DataClass.ReaderRow(tmp_SQLStr);
                    if (myReader != null)
                    {
                        string tmp_VideoUrl = myReader["VideoUrl"].ToString();
                        string tmp_VideoPhotoUrl = myReader["VideoPhotoUrl"].ToString();

                        // A file is deleted only when its stored name is non-empty and the file
                        // exists under UpLoadFiles/Person/VideoFile; the photo follows the same
                        // rule in VideoPhotoFile.
                        if (tmp_VideoUrl.Length > 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoFile/" + tmp_VideoUrl)))
                            System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoFile/" + tmp_VideoUrl));

                        if (tmp_VideoPhotoUrl.Length > 0 && System.IO.File.Exists(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/" + tmp_VideoPhotoUrl)))
                            System.IO.File.Delete(Server.MapPath("../UpLoadFiles/Person/VideoPhotoFile/" + tmp_VideoPhotoUrl));
                    }
                    if (myReader != null)
                        myReader.Close();

                    tmp_SQLStr = "Update [bst_Person_Basic] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Perid=" + tmp_Id.ToString();
                    DataClass.UpdateData(tmp_SQLStr);
                }
            }

            // Returns with the same PageNo; if the deletions shrank the list below that page,
            // Bind_Resume falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        /// <summary>
        /// Marks checked videos with VideoFlag 2, which Video_ItemDataBound shows as a check mark
        /// in cell 9.
        /// </summary>
        protected void btn_Comment_Click(object sender, System.EventArgs e)
        {
            string tmp_SQLStr = "";
            for (int i = 0; i < grd_Video.Items.Count; i++)
            {
                int tmp_Id = Convert.ToInt32(grd_Video.DataKeys[i].ToString());

                CheckBox myCheckBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Perid");

                if (myCheckBox.Checked)
                {
                    tmp_SQLStr = "Update [bst_Person_Basic] Set VideoFlag=2 Where Perid=" + tmp_Id.ToString();
                    DataClass.UpdateData(tmp_SQLStr);
                }
            }

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        /// <summary>
        /// Sets VideoFlag back to 1: the row stays listed, since the filter drops only 0, but loses
        /// the check mark.
        /// </summary>
        protected void btn_NoComment_Click(object sender, System.EventArgs e)
        {
            string tmp_SQLStr = "";
            for (int i = 0; i < grd_Video.Items.Count; i++)
            {
                int tmp_Id = Convert.ToInt32(grd_Video.DataKeys[i].ToString());

                CheckBox myCheckBox = (CheckBox)grd_Video.Items[i].FindControl("chk_Perid");

                if (myCheckBox.Checked)
                {
                    tmp_SQLStr = "Update [bst_Person_Basic] Set VideoFlag=1 Where Perid=" + tmp_Id.ToString();
                    DataClass.UpdateData(tmp_SQLStr);
                }
            }

            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion
    }
}
