/*
 * Lists training accounts that have a video URL and a VideoFlag of 0, fifteen rows per page, and
 * lets an administrator act on the rows ticked in the grid. Page_Load checks the session rights on
 * every request and binds the grid only on the first request. On postback each button handler
 * takes each row's Traid from the grid's DataKeys and reads its chk_Traid checkbox. It then
 * updates the matching accounts and redirects to the page number held in txt_PageNo. BindVideoGrid
 * sets that text box before binding, and the row handler uses it to number rows.
 */
namespace DranoVio.WebOffices
{
    using DranoVio.Components;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Video_Train_Auditing : Page
    {
        /// <summary>
        /// Helper objects created anew for each request: database runs the SQL text, publics
        /// supplies ReplaceString, IsNumeric and Public_VideoState, and offices checks the
        /// administrator login.
        /// </summary>
        private Database database = new Database();
        private Publics publics = new Publics();
        private Offices offices = new Offices();
        protected Button btn_Comment;
        protected Button btn_Delete;
        protected Button btn_GoPage;
        protected Button btn_NoComment;
        protected Button btn_SendMail;
        protected DataGrid grd_Video;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Last;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Prev;
        protected Label lbl_Page;
        protected TextBox txt_PageNo;

        /// <summary>
        /// Page_Load is attached before base.OnInit runs, so it is already in place when the Load
        /// event fires.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Sets VideoFlag to 2 on every ticked row, one UPDATE per row. Those rows then fail the
        /// grid's VideoFlag=0 filter, so they are gone from the list after the redirect.
        /// </summary>
        protected void btn_Comment_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.grd_Video.Items.Count; i++)
            {
                // DataKeys is read at the same index as Items, so id belongs to the checkbox found
                // below. Convert.ToInt32 makes the value joined into the SQL a whole number.
                int id = Convert.ToInt32(this.grd_Video.DataKeys[i].ToString());
                CheckBox box = (CheckBox) this.grd_Video.Items[i].FindControl("chk_Traid");
                if (box.Checked)
                {
                    string sql = "Update [bst_Train_Account] Set VideoFlag=2 Where Traid=" + id;
                    this.database.UpdateData(sql);
                }
            }
            // Redirecting rather than rebinding in place makes the next request run BindVideoGrid
            // on the same page. If that page no longer exists, for example because every row on
            // the last page was acted on, BindVideoGrid falls back to page 1.
            base.Response.Redirect(base.Request.CurrentExecutionFilePath + "?PageNo=" + this.txt_PageNo.Text);
        }

        /// <summary>
        /// For each ticked row, removes the stored video and cover image files. It then clears the
        /// video columns and resets VideoFlag and VideoDays to 0 and VideoState to 1. With VideoUrl
        /// set to Null the row no longer passes the grid's VideoUrl&lt;&gt;'' filter.
        /// </summary>
        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.grd_Video.Items.Count; i++)
            {
                int id = Convert.ToInt32(this.grd_Video.DataKeys[i].ToString());
                CheckBox box = (CheckBox) this.grd_Video.Items[i].FindControl("chk_Traid");
                if (box.Checked)
                {
                    string sql = "Select VideoUrl,VideoPhotoUrl From [bst_Train_Account] Where Traid=" + id;
                    // When no reader comes back, the file removal is skipped but the UPDATE below
                    // still runs for this id.
                    SqlDataReader reader = this.database.ReaderRow(sql);
                    if (reader != null)
                    {
                        string videoUrl = reader["VideoUrl"].ToString();
                        string videoPhotoUrl = reader["VideoPhotoUrl"].ToString();
                        // Empty names are skipped, so the upload folder is never passed on its
                        // own. The File.Exists check means File.Delete is only reached for a file
                        // that is present.
                        if ((videoUrl.Length > 0) && File.Exists(base.Server.MapPath(@"../UpLoadFiles/Train/VideoFile/" + videoUrl)))
                        {
                            File.Delete(base.Server.MapPath(@"../UpLoadFiles/Train/VideoFile/" + videoUrl));
                        }
                        if ((videoPhotoUrl.Length > 0) && File.Exists(base.Server.MapPath(@"../UpLoadFiles/Train/VideoPhotoFile/" + videoPhotoUrl)))
                        {
                            File.Delete(base.Server.MapPath(@"../UpLoadFiles/Train/VideoPhotoFile/" + videoPhotoUrl));
                        }
                    }
                    // The reader is closed before this row's UPDATE and before the next row's
                    // SELECT.
                    if (reader != null)
                    {
                        reader.Close();
                    }
                    sql = "Update [bst_Train_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Traid=" + id;
                    this.database.UpdateData(sql);
                }
            }
            base.Response.Redirect(base.Request.CurrentExecutionFilePath + "?PageNo=" + this.txt_PageNo.Text);
        }

        /// <summary>
        /// Only builds the URL; the range check happens in BindVideoGrid on the request that
        /// follows.
        /// </summary>
        protected void btn_GoPage_Click(object sender, EventArgs e)
        {
            string pageNo = this.publics.ReplaceString(this.txt_PageNo.Text.ToString());
            base.Response.Redirect(base.Request.CurrentExecutionFilePath + "?PageNo=" + pageNo);
        }

        /// <summary>
        /// Like btn_Comment_Click but sets VideoFlag to 1; the rows likewise drop out of the
        /// VideoFlag=0 list.
        /// </summary>
        protected void btn_NoComment_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.grd_Video.Items.Count; i++)
            {
                int id = Convert.ToInt32(this.grd_Video.DataKeys[i].ToString());
                CheckBox box = (CheckBox) this.grd_Video.Items[i].FindControl("chk_Traid");
                if (box.Checked)
                {
                    string sql = "Update [bst_Train_Account] Set VideoFlag=1 Where Traid=" + id;
                    this.database.UpdateData(sql);
                }
            }
            base.Response.Redirect(base.Request.CurrentExecutionFilePath + "?PageNo=" + this.txt_PageNo.Text);
        }

        /// <summary>
        /// Gathers the ticked ids into a comma list and hands them to Train_SendMail.aspx. For
        /// example, ticked ids 5 and 9 build ",5,9", and Substring(1) trims it to "5,9".
        /// </summary>
        protected void btn_SendMail_Click(object sender, EventArgs e)
        {
            string traids = "";
            for (int i = 0; i < this.grd_Video.Items.Count; i++)
            {
                int id = Convert.ToInt32(this.grd_Video.DataKeys[i].ToString());
                CheckBox box = (CheckBox) this.grd_Video.Items[i].FindControl("chk_Traid");
                if (box.Checked)
                {
                    traids = traids + "," + id;
                }
            }
            if (traids.Length > 0)
            {
                traids = traids.Substring(1);
            }
            else
            {
                // With nothing ticked, an alert script steps the browser back, and the return
                // skips the redirect.
                base.Response.Write("<script>alert('请选择会员！');history.back(-1);</script>");
                return;
            }
            // The query string is joined without encoding. A path /x.aspx, page 3 and ids 5,9 give
            // PrevUrl=/x.aspx?PageNo=3&Param=5,9, and the target sees PrevUrl as
            // "/x.aspx?PageNo=3" because a second '?' does not split a query string.
            base.Response.Redirect("Train_SendMail.aspx?PrevUrl=" + base.Request.CurrentExecutionFilePath + "?PageNo=" + this.txt_PageNo.Text + "&Param=" + traids);
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Rights are checked on postbacks too, so a button handler only runs for a session that
        /// passes CheckManageRight. The grid is bound only on the first request; on postback the
        /// handlers read the rows the grid restores, not a fresh query.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            this.CheckManageRight();
            if (!base.IsPostBack)
            {
                this.BindVideoGrid();
                this.btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        /// <summary>
        /// All three session values must be present, and Security_Manage_Valid must accept the name
        /// and code. Otherwise the session is abandoned and the user is sent to Login.aspx. A valid
        /// login whose SuperSet lacks the substring "0707" anywhere goes to Error.aspx.
        /// Response.Redirect(url) ends the response, so Page_Load does not go on.
        /// </summary>
        private void CheckManageRight()
        {
            if (((this.Session["SuperName"] != null) && (this.Session["SuperCode"] != null)) && (this.Session["SuperSet"] != null))
            {
                string superName = this.Session["SuperName"].ToString();
                string superCode = this.Session["SuperCode"].ToString();
                string superSet = this.Session["SuperSet"].ToString();
                if (this.offices.Security_Manage_Valid(superName, superCode))
                {
                    if (superSet.IndexOf("0707") < 0)
                    {
                        base.Response.Redirect("Error.aspx?Param=9001");
                    }
                }
                else
                {
                    this.Session.Abandon();
                    base.Response.Redirect("Login.aspx");
                }
            }
            else
            {
                this.Session.Abandon();
                base.Response.Redirect("Login.aspx");
            }
        }

        /// <summary>
        /// Loads every matching account at once and lets PagedDataSource slice it. For example, 40
        /// rows at 15 per page give a PageCount of 3. PageNo=3 selects index 2, which holds rows 31
        /// to 40, while PageNo=5 or PageNo=abc leaves page 1.
        /// </summary>
        private void BindVideoGrid()
        {
            string cmdText = "Select Traid,Username,TrainName,Linkman,Phone,RegDate,VideoFlag,VideoDate,VideoDays,VideoState,ServiceName From [bst_Train_Account] As a Inner Join [bst_Train_Service] As s On a.UserLevel=s.Levelid Where VideoFlag=0 And VideoUrl<>'' Order By VideoDate Desc";
            DataView sourceView = this.database.ReaderDataView(cmdText);
            PagedDataSource source = new PagedDataSource();
            source.DataSource = sourceView;
            source.AllowPaging = true;
            source.PageSize = 15;
            int pageNo = 1;
            if (base.Request.Params["PageNo"] != null)
            {
                string pageNoText = this.publics.ReplaceString(base.Request.Params["PageNo"].ToString());
                // IsNumeric is tested first, so the Convert.ToInt32 calls are only reached for
                // numeric text. PageCount is already known here because DataSource and PageSize
                // are set above.
                if ((this.publics.IsNumeric(pageNoText) && (Convert.ToInt32(pageNoText) >= 1)) && (Convert.ToInt32(pageNoText) <= source.PageCount))
                {
                    pageNo = Convert.ToInt32(pageNoText);
                }
            }
            source.CurrentPageIndex = pageNo - 1;
            // The label shows the total row count, the page count and the current page. txt_PageNo
            // is set before DataBind because Video_ItemDataBound reads it while rows are bound.
            this.lbl_Page.Text = "共<font color=#ff0000>" + sourceView.Count.ToString() + "</font>条 分<font color=#ff0000>" + source.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + pageNo.ToString() + "</font>页";
            this.txt_PageNo.Text = pageNo.ToString();
            // On the first page, First and Prev get no NavigateUrl and are greyed out. Next and
            // Last are handled the same way on the last page, so with a single page all four links
            // are grey.
            if (!source.IsFirstPage)
            {
                this.hyl_First.NavigateUrl = base.Request.CurrentExecutionFilePath + "?PageNo=1";
                this.hyl_Prev.NavigateUrl = base.Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(pageNo - 1);
            }
            else
            {
                this.hyl_First.ForeColor = Color.Gray;
                this.hyl_Prev.ForeColor = Color.Gray;
            }
            if (!source.IsLastPage)
            {
                this.hyl_Next.NavigateUrl = base.Request.CurrentExecutionFilePath + "?PageNo=" + Convert.ToString(pageNo + 1);
                this.hyl_Last.NavigateUrl = base.Request.CurrentExecutionFilePath + "?PageNo=" + source.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = Color.Gray;
                this.hyl_Last.ForeColor = Color.Gray;
            }
            this.grd_Video.DataSource = source;
            this.grd_Video.DataBind();
            // The view is disposed only after DataBind has built the grid rows from it.
            sourceView.Dispose();
        }

        /// <summary>
        /// ItemIndex is -1 for the header and footer, so only data rows are changed. The row number
        /// is (page-1)*15 plus ItemIndex plus 1; page 3 with ItemIndex 4 gives 35. The 15 must
        /// match PageSize in BindVideoGrid.
        /// </summary>
        protected void Video_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                // ItemArray positions 7 and 8 are VideoDate and VideoDays by their order in
                // BindVideoGrid's SELECT list.
                string videoDate = ((DataRowView) e.Item.DataItem).Row.ItemArray[7].ToString();
                string videoDays = ((DataRowView) e.Item.DataItem).Row.ItemArray[8].ToString();
                int pageNo = 1;
                if (this.publics.IsNumeric(this.txt_PageNo.Text.ToString()))
                {
                    pageNo = Convert.ToInt32(this.txt_PageNo.Text.ToString());
                }
                e.Item.Cells[0].Text = Convert.ToString(((pageNo - 1) * 15) + e.Item.ItemIndex + 1);
                // Shows the end date: VideoDate moved forward by VideoDays, so 365 days shows the
                // date a year after the start.
                e.Item.Cells[5].Text = Convert.ToDateTime(videoDate).AddDays(Convert.ToInt32(videoDays)).ToShortDateString();
                e.Item.Cells[6].Text = this.publics.Public_VideoState(e.Item.Cells[6].Text);
                // Only a value of "2" shows a tick; every other value leaves the cell empty.
                if (e.Item.Cells[7].Text == "2")
                {
                    e.Item.Cells[7].Text = "√";
                }
                else
                {
                    e.Item.Cells[7].Text = "";
                }
            }
        }
    }
}
