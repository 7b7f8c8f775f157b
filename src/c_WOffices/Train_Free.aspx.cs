/*
 * Shows the trial ("free") training accounts of the current sub-site in a paged DataGrid and runs
 * bulk actions on the rows an administrator ticks. Each request checks the session first. A
 * first-time GET then binds the page chosen by the PageNo query value. Row binding adds a running
 * number, a lesson count and an active/expired status. The button handlers walk the grid rows,
 * match each checkbox to its DataKeys entry, and either update or delete records or pass the
 * chosen ids on to another page. Each handler finishes by redirecting back to the current page
 * number, which rebinds the grid with fresh data.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DranoVio.c_WOffices
{
    public class Train_Free : Page
    {
        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected TextBox txt_PageNo;
        protected Button btn_GoPage;
        protected Button btn_Delete;
        protected Button btn_SendMail;
        protected Button btn_NoAuditing;
        protected Button btn_Password;
        protected DataGrid grd_TrainList;
        /// <summary>
        /// Sub-site id copied from Session["Subid"] on every load; the listing query is filtered by
        /// it.
        /// </summary>
        public string pub_Subid;
        Components.Publics cls_Pub = new Components.Publics();
        Components.Offices Offices = new Components.Offices();
        Components.Systems cls_Sys = new Components.Systems();
        Components.Database cls_DB = new Components.Database();
        Components.TrainDB cls_TraDB = new Components.TrainDB();

        protected override void OnInit(EventArgs e)
        {
            // Page_Load runs only because it is attached here, so removing this line drops both
            // the session check and the first binding.
            this.Load += new EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
                Response.Redirect("Login.aspx");
            pub_Subid = Session["Subid"].ToString();
            // Runs on postbacks too, so every button handler below executes only after the session
            // check has passed.
            CheckAdminLogined();
            // The grid is bound only on the first GET. On postback the handlers read the grid rows
            // kept from the last render, so the checkbox indexes still match DataKeys.
            if (!Page.IsPostBack)
            {
                GetDataGrid_Sel();
                btn_NoAuditing.Attributes.Add("onclick", "return confirm('确认取消选中会员的试用资格？');");
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");

            }
        }

        //检查管理员权限
        private void CheckAdminLogined()
        {
            // Both session values must exist, and the SuperName/Subid pair must pass
            // Offices.System_Subweb_Valid; any other case sends the user to Login.aspx.
            if (Session["SuperName"] != null && Session["Subid"] != null)
            {
                string SessionsSuper = Session["SuperName"].ToString();
                string SessionsID = Session["Subid"].ToString();
                if (!Offices.System_Subweb_Valid(SessionsSuper, SessionsID))
                    Response.Redirect("Login.aspx");
            }
            else
                Response.Redirect("Login.aspx");
        }

        #region 输出Datagrid
        private void GetDataGrid_Sel()
        {
            string pub_Subid = this.pub_Subid;
            System.Data.DataView dv;
            // The view holds every trial account of the sub-site; paging is applied in memory by
            // the PagedDataSource below.
            dv = Offices.Offices_Train_Free(pub_Subid);			//绑定数据
            System.Web.UI.WebControls.PagedDataSource objPds = new System.Web.UI.WebControls.PagedDataSource();
            objPds.DataSource = dv;
            objPds.AllowPaging = true;
            objPds.PageSize = 15;
            int i = 1;
            if (Request.Params["PageNo"] != null)
            {
                string strPageNo = cls_Pub.ReplaceString(Request.Params["PageNo"].ToString());
                // Any PageNo that is not numeric or falls outside 1..PageCount is ignored and page
                // 1 is shown. For example, 40 rows make 3 pages, so PageNo=5 or PageNo=0 falls
                // back to 1.
                if (cls_Pub.IsNumeric(strPageNo) && Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= objPds.PageCount)
                    i = Convert.ToInt32(strPageNo);
            }
            // PagedDataSource counts pages from zero, while the query string and the label count
            // from one.
            objPds.CurrentPageIndex = i - 1;

            this.lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + objPds.PageCount.ToString()
                + "</font>页 | 当前<font color=#ff0000>" + i.ToString() + "</font>页";
            // This must be set before DataBind, because TrainList_ItemDataBound reads the
            // validated page number from this box to number the rows.
            this.txt_PageNo.Text = i.ToString();
            // On the first page the First and Prev links get no URL and are only greyed out; the
            // same happens to Next and Last on the last page.
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(i - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(i + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
            grd_TrainList.DataSource = objPds;
            grd_TrainList.DataBind();
            dv.Dispose();
        }

        protected void TrainList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // A negative ItemIndex means a header or footer row, which has no data item.
            if (e.Item.ItemIndex >= 0)
            {
                System.Web.UI.WebControls.Label lbl_LessonCount = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbl_LessonCount");
                // Values are taken by column position: 0 is the account id, and 5 and 6 are the
                // begin and end dates. Reordering the query's columns would break these lookups.
                string Traid = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                string LessonCount;
                string BeginDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string EndDate = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                int i = 1;
                if (cls_Pub.IsNumeric(this.txt_PageNo.Text.ToString()))
                    i = Convert.ToInt32(this.txt_PageNo.Text.ToString());
                // Running number across pages with 15 rows per page, which must match PageSize.
                // For example, page 3 with ItemIndex 4 gives (3-1)*15+4+1 = 35.
                e.Item.Cells[0].Text = Convert.ToString((i - 1) * 15 + e.Item.ItemIndex + 1);
                // Counts the lessons of this account. A non-zero count becomes a link to
                // Train_Lesson_User.aspx for that account.
                string showsql = "Select Count(*) From [bst_Train_Lesson] Where Traid=" + Traid;
                System.Data.SqlClient.SqlDataReader rd = cls_DB.ReaderRow(showsql);
                if (rd != null)
                {
                    LessonCount = rd.GetValue(0).ToString();
                    if (LessonCount == "0")
                        lbl_LessonCount.Text = LessonCount;
                    else
                        lbl_LessonCount.Text = "<a href=Train_Lesson_User.aspx?Traid=" + Traid + " class=uline>" + LessonCount + "</a>";
                }
                rd.Close();
                // Only the date parts are compared, so an account is active from its begin day
                // through the whole of its end day. Anything outside that range is marked expired
                // in red in cell 7.
                if (Convert.ToDateTime(BeginDate).Date <= System.DateTime.Now.Date)
                {
                    if (Convert.ToDateTime(EndDate).Date >= System.DateTime.Now.Date)
                    {//正常
                        e.Item.Cells[7].Text = "正常";
                        return;
                    }
                }
                e.Item.Cells[7].Text = "过期";
                e.Item.Cells[7].ForeColor = System.Drawing.Color.Red;
            }
        }

        #endregion

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // No range check here; the redirected GET validates PageNo in GetDataGrid_Sel and
            // falls back to page 1.
            string strPageNo = cls_Pub.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strPageNo.ToString());
        }

        protected void btn_NoAuditing_Click(object sender, System.EventArgs e)
        {
            int Traid;
            // SQL prefix; the account id is appended per row to check that the account exists
            // before updating it.
            string Configs = "Select UserLevel From [bst_Train_Account] Where Traid=";
            string strsql;
            string pub_Month = "month";
            string pub_Setting = "";
            int pub_UserLevel = 0;
            int pub_Terms = 2;
            int pub_LessonNum = 0;
            // Loads the service settings for user level 0. If no row is found, the defaults above
            // remain: empty setting, 2 terms of "month" and 0 lessons.
            System.Data.SqlClient.SqlDataReader rd = cls_TraDB.Train_Service_Read(pub_UserLevel.ToString());
            if (rd.Read())
            {
                pub_Setting = rd["Setting"].ToString();
                pub_Terms = Convert.ToInt32(rd["Terms"].ToString());
                pub_Month = rd["TermUnit"].ToString();
                pub_LessonNum = Convert.ToInt32(rd["LessonNum"].ToString());
            }
            rd.Close();
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
            {
                // DataKeys[i] and Items[i] refer to the same row, so the key gives the id of the
                // row whose checkbox is read.
                Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_Traid.Checked)
                {
                    strsql = Configs + Traid.ToString();
                    rd = cls_DB.ReaderRow(strsql);
                    // The update runs only when ReaderRow returned a reader for the account query.
                    if (rd != null)
                    {
                        // Resets the account to level 0 and restarts its term from now. For
                        // example, TermUnit "month" with Terms 2 gives EndDate =
                        // DateAdd(month,2,Getdate()), two months ahead. Single quotes in the
                        // setting are doubled to keep the SQL string literal intact.
                        strsql = "Update [bst_Train_Account] Set UserLevel=" + pub_UserLevel.ToString() + ",UserSetting='" + pub_Setting.Replace("'", "''") + "',BeginDate=Getdate()" +
                                 ",EndDate=DateAdd(" + pub_Month + "," + pub_Terms + ",Getdate()),LessonNum=" + pub_LessonNum + " Where Traid=" + Traid;
                        cls_DB.UpdateData(strsql);
                    }
                    if (rd != null) rd.Close();
                }
            }
            // Redirecting back rebinds the grid by GET on the same page, so the changed rows show
            // at once.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }

        protected void btn_Password_Click(object sender, System.EventArgs e)
        {
            string Param = "";
            int i;
            CheckBox chk_Traid;
            for (i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_Traid.Checked)
                    Param = Param + "," + Traid.ToString();
            }
            // Ids are gathered with a leading comma, which is stripped here; ticking 3 and 7 gives
            // ",3,7" and then "3,7". With nothing ticked, a script alerts the user and goes back,
            // and no redirect happens.
            if (Param.Length > 0) Param = Param.Substring(1);
            else { Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>"); return; }

            // The target gets PrevUrl, which carries the path and "?PageNo=n" so the user can
            // return to the same page, and Param with the comma-separated account ids.
            Response.Redirect("Train_Password.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
        }

        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            string Param = "";
            int i;
            CheckBox chk_Traid;
            for (i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                if (chk_Traid.Checked)
                    Param = Param + "," + Traid.ToString();
            }
            if (Param.Length > 0) Param = Param.Substring(1);
            else { Response.Write("<script>alert('请选择培训机构！');history.back(-1);</script>"); return; }

            // Same id list and return URL as the password action, sent to the mail page instead.
            Response.Redirect("Train_SendMail.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString() + "&Param=" + Param);
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < grd_TrainList.Items.Count; i++)
            {
                int Traid = Convert.ToInt32(grd_TrainList.DataKeys[i].ToString());
                CheckBox chk_Traid = (CheckBox)grd_TrainList.Items[i].FindControl("chk_Traid");
                // Each ticked account is deleted on its own through Offices.Offices_Train_Delete.
                if (chk_Traid.Checked)
                    Offices.Offices_Train_Delete(Traid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
    }
}
