/*
 * Lists manager accounts joined with their group names, 15 per page, with the same paging links,
 * page box and checked-row delete as the log page. Check_SuperUser must pass on every request, and
 * here it requires code 1201 in the session flag string. Bind_Data_List loads the rows with its
 * own join query, fixes the current page from PageNo, and stores it in txt_PageNo before DataBind.
 * ManageList_ItemDataBound reads that value to number the rows and also labels each account by its
 * Flag. Go and delete both end in a redirect that carries PageNo.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Security_Manage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid grd_ManageList;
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
            // Guards postbacks as well; a failed check redirects and ends the request.
            Check_SuperUser();
            if (!this.Page.IsPostBack)
            {
                Bind_Data_List();
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的管理员？');");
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
                    // Valid credentials alone are not enough: the flag string must also contain
                    // 1201 as a substring.
                    if (strFlag.IndexOf("1201") < 0)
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

        #region + 操作前台权限管理员管理详细 +

        private void Bind_Data_List()
        {
            // Because this is an inner join, an account whose Groupid matches no group row is not
            // listed. Rows come oldest UpdateDate first, and Security_Setting refreshes UpdateDate
            // on save, so an edited account moves toward the end.
            string strNews = "Select m.Secid,m.Groupid,m.Username,m.Flag,m.LastIp,m.LastDate,g.GroupName From [bst_Security_Manage] As m Inner Join [bst_Security_Group] As g On m.Groupid=g.Mid Order By m.UpdateDate Asc";
            System.Data.DataView dtvSource = data.ReaderDataView(strNews);
            System.Web.UI.WebControls.PagedDataSource pds = new System.Web.UI.WebControls.PagedDataSource();

            pds.DataSource = dtvSource;
            pds.AllowPaging = true;
            // Set before PageCount is read, since PageCount depends on it.
            pds.PageSize = 15;

            int I_CurrentPage = 1;
            if (Request.Params["PageNo"] != null)
            {
                string StrKeyWords = mybll.ReplaceString(Request.Params["PageNo"].ToString());

                // A non-numeric PageNo or one outside 1..PageCount leaves page 1. For example, 31
                // accounts give 3 pages, so PageNo=4 shows page 1.
                if (mybll.IsNumeric(StrKeyWords) && Convert.ToInt32(StrKeyWords) >= 1 && Convert.ToInt32(StrKeyWords) <= pds.PageCount)
                    I_CurrentPage = Convert.ToInt32(StrKeyWords);
            }
            pds.CurrentPageIndex = I_CurrentPage - 1;
            this.lbl_Page.Text = "共<font color=#ff0000>" + dtvSource.Count + "</font>条 分<font color=#ff0000>" + pds.PageCount + "</font>页 | 当前<font color=#ff0000>" + I_CurrentPage + "</font>页";

            // Set before DataBind, because ManageList_ItemDataBound reads it back.
            this.txt_PageNo.Text = I_CurrentPage.ToString();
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
            // On the last page, Next and Last keep no URL and are grayed.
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

            this.grd_ManageList.DataSource = pds;
            this.grd_ManageList.DataBind();

            dtvSource.Dispose();
        }

        protected void ManageList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            if (e.Item.ItemIndex >= 0)
            {
                // Index 3 is m.Flag in the select list above (Secid, Groupid, Username, Flag,
                // ...).
                string strEndName = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[3].ToString();

                int I_CurrentPage = 1;
                if (mybll.IsNumeric(this.txt_PageNo.Text.ToString()))
                    I_CurrentPage = Convert.ToInt32(this.txt_PageNo.Text.ToString());

                // Page 2, item 0 gives (2-1)*15+0+1 = 16. The 15 mirrors PageSize.
                e.Item.Cells[0].Text = Convert.ToString((I_CurrentPage - 1) * 15 + e.Item.ItemIndex + 1);
                // Only a Flag of "1" counts as active; any other value, including an empty one
                // from a null column, gets the blocked label in gray.
                if (strEndName == "1")
                    e.Item.Cells[5].Text = "正常";
                else
                {
                    e.Item.Cells[5].Text = "屏蔽";
                    e.Item.Cells[5].ForeColor = System.Drawing.Color.Gray;
                }
            }
        }

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strKeyWords = mybll.ReplaceString(this.txt_PageNo.Text.ToString());

            // The redirected request validates the page number and falls back to page 1 if it is
            // out of range.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + strKeyWords.ToString());
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            // Rows are rebuilt from view state on postback, so DataKeys[i] and Items[i] refer to
            // the same displayed row.
            for (int i = 0; i < this.grd_ManageList.Items.Count; i++)
            {
                int topicID = Convert.ToInt32(this.grd_ManageList.DataKeys[i].ToString());
                System.Web.UI.WebControls.CheckBox chk_Select = (System.Web.UI.WebControls.CheckBox)this.grd_ManageList.Items[i].FindControl("chk_Secid");
                // Deletes only the account row with that Secid.
                if (chk_Select.Checked == true)
                    data.UpdateData("Delete [bst_Security_Manage] Where Secid=" + topicID.ToString());
            }

            // Returns to the same page; an out-of-range number falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        #endregion
    }
}
