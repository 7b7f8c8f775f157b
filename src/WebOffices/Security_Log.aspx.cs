/*
 * Shows the log table from offices.Security_Log_List in a grid, 15 rows per page, with first,
 * previous, next and last links, a page-number box, and a delete for checked rows. Every request
 * first passes Check_SuperUser, which ends the request by redirect unless the session holds a
 * valid manager whose flag string contains 1203. The page number travels only in the PageNo query
 * string. Navigation and deletion both redirect back with it, and Bind_Data_List checks it against
 * the page count. Bind_Data_List fills txt_PageNo before DataBind, and LogList_ItemDataBound reads
 * that box back to number the rows.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Security_Log : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid grd_LogList;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;

        Publics mybll = new Publics();
        Offices offices = new Offices();
        Database data = new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on postbacks too, so the go and delete buttons are guarded as well; a failed
            // check redirects, which ends the request before any binding.
            Check_SuperUser();
            if (!this.Page.IsPostBack)
            {
                Bind_Data_List();
                // The browser's confirm dialog cancels the delete postback when the user declines
                // it.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }

        private void Check_SuperUser()
        {
            // All three session keys must be present; otherwise the session is dropped and the
            // user is sent to the login page.
            if (Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string strName = Session["SuperName"].ToString();
                string strPass = Session["SuperCode"].ToString();
                string strFlag = Session["SuperSet"].ToString();

                if (offices.Security_Manage_Valid(strName, strPass))
                {
                    // The stored name and code must still validate, and the flag string must also
                    // contain 1203 anywhere in it (a substring test), or the user is sent to the
                    // error page.
                    if (strFlag.IndexOf("1203") < 0)
                        Response.Redirect("Error.aspx?Param=9001");
                }
                else
                {
                    Session.Abandon();
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();
                Response.Redirect("Login.aspx");
            }
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        #region + 操作前台权限管理日志记录列表 +

        private void Bind_Data_List()
        {
            System.Data.DataView dtvSource = offices.Security_Log_List();
            System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource();

            pds.DataSource = dtvSource;
            pds.AllowPaging = true;
            // PageSize is set before PageCount is read below, because PageCount is computed from
            // it and from the row count.
            pds.PageSize = 15;

            int I_CurrentPage = 1;
            if (Request.Params["PageNo"] != null)
            {
                string StrKeyWords = mybll.ReplaceString(Request.Params["PageNo"].ToString());

                // Only a numeric PageNo within 1..PageCount is taken. With 40 rows PageCount is 3,
                // so PageNo=5 or PageNo=abc falls back to page 1.
                if (mybll.IsNumeric(StrKeyWords) && Convert.ToInt32(StrKeyWords) >= 1 && Convert.ToInt32(StrKeyWords) <= pds.PageCount)
                    I_CurrentPage = Convert.ToInt32(StrKeyWords);
            }
            // CurrentPageIndex is zero-based, so page 3 becomes index 2.
            pds.CurrentPageIndex = I_CurrentPage - 1;
            this.lbl_Page.Text = "共<font color=#ff0000>" + dtvSource.Count + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前<font color=#ff0000>" + I_CurrentPage + "</font>页";

            // Must be set before DataBind, because LogList_ItemDataBound reads this box to number
            // the rows.
            this.txt_PageNo.Text = I_CurrentPage.ToString();
            // On the first page, First and Previous get no URL and are only grayed; Next and Last
            // are treated the same way on the last page.
            if (!pds.IsFirstPage)
            {
                this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(I_CurrentPage - 1);
            }
            else
            {
                this.hyl_First.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }
            if (!pds.IsLastPage)
            {
                this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(I_CurrentPage + 1);
                this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            this.grd_LogList.DataSource = pds;
            this.grd_LogList.DataBind();

            // The view is disposed only after DataBind has enumerated it.
            dtvSource.Dispose();
        }

        protected void LogList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header and footer items have ItemIndex -1 and are skipped.
            if (e.Item.ItemIndex >= 0)
            {
                // The status code is the third column of the bound row.
                string strEndName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[2].ToString();

                int I_CurrentPage = 1;
                if (mybll.IsNumeric(this.txt_PageNo.Text.ToString()))
                    I_CurrentPage = Convert.ToInt32(this.txt_PageNo.Text.ToString());

                // Gives a running row number across pages: page 3, item 4 gives (3-1)*15+4+1 = 35.
                // The 15 must match PageSize.
                e.Item.Cells[0].Text = Convert.ToString((I_CurrentPage - 1) * 15 + e.Item.ItemIndex + 1);

                // Codes 0 to 3 get a fixed label in column 4, and codes 1 to 3 also turn column 1
                // red; any other value leaves the cell as bound.
                switch (strEndName)
                {
                    case "0":
                        e.Item.Cells[4].Text = "正常";
                        break;

                    case "1":
                        e.Item.Cells[4].Text = "用户错误";
                        e.Item.Cells[1].ForeColor = System.Drawing.Color.Red;
                        break;

                    case "2":
                        e.Item.Cells[4].Text = "密码错误";
                        e.Item.Cells[1].ForeColor = System.Drawing.Color.Red;
                        break;

                    case "3":
                        e.Item.Cells[4].Text = "用户屏蔽";
                        e.Item.Cells[1].ForeColor = System.Drawing.Color.Red;
                        break;
                }
            }
        }

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strKeyWords = mybll.ReplaceString(this.txt_PageNo.Text.ToString());

            // The typed text is not checked here; the redirected request's Bind_Data_List
            // validates it and falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strKeyWords.ToString());
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            // Bind_Data_List runs only on the first load, so on postback the grid items come back
            // from view state and this loop walks the rows of the page that was shown.
            for (int i = 0; i < this.grd_LogList.Items.Count; i++)
            {
                int topicID = Convert.ToInt32(this.grd_LogList.DataKeys[i].ToString());
                System.Web.UI.WebControls.CheckBox chk_Select = (System.Web.UI.WebControls.CheckBox)this.grd_LogList.Items[i].FindControl("chk_Mid");
                // Each checked row is deleted with its own statement, keyed by its DataKeys entry.
                if (chk_Select.Checked == true)
                    data.UpdateData("Delete [bst_Security_Log] Where Mid=" + topicID.ToString());
            }

            // Returns to the same page number; if deletions shrink the page count below it,
            // Bind_Data_List falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        #endregion
    }
}
