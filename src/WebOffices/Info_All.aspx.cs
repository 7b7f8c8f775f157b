/*
 * Lists every information record fifteen per page and applies bulk actions to the rows whose
 * chk_Nid box is checked. Each request first runs the session check, which also requires code 1002
 * in SuperSet. The grid is bound only on a GET, and the page number comes from the PageNo
 * parameter. Every action handler ends by redirecting to this page with PageNo taken from
 * txt_PageNo, so the grid is rebuilt from fresh data. txt_PageNo is set before DataBind, which
 * lets Information_ItemDataBound number rows across pages.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    public class Info_All : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid grd_Information;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Flag;
        protected System.Web.UI.WebControls.Button btn_NoFlag;
        protected System.Web.UI.WebControls.Button btn_Commend;
        protected System.Web.UI.WebControls.Button btn_Hot;
        protected System.Web.UI.WebControls.Button btn_Delete;
        #region Web 窗体设计器生成的代码
        
        private Publics publics = new Publics();
        private Offices offices = new Offices();
        private Database data = new Database();
        private InfoDB infodb = new InfoDB();

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 验证当前用户
            Valid_Manage_User();
            // Postbacks do not rebind, so the action handlers see the rows and DataKeys restored
            // from view state, which are the rows the user checked.
            if (!this.Page.IsPostBack)
            {
                // 绑定资讯

                Open_Information();

                // Only the delete button asks for confirmation in the browser; cancelling the
                // confirm stops the postback.
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
            }
        }

        #region 验证用户
        /// <summary>
        /// Same check as the other pages, with 1002 as the required substring of SuperSet.
        /// </summary>
        private void Valid_Manage_User()
        {
            // 取出用户Session
            if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                String c_SuperName = Session["SuperName"].ToString();
                String c_SuperCode = Session["SuperCode"].ToString();
                String c_SuperSet = Session["SuperSet"].ToString();
                
                if(offices.Security_Manage_Valid(c_SuperName,c_SuperCode))
                {
                    if(c_SuperSet.IndexOf("1002") < 0)
                    {
                        Response.Redirect("Error.aspx?Param=9001");
                    }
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
        #endregion

        #region 资讯相关事件处理代码
        private void Open_Information()
        {
            String c_Typeid = "0";
            DataView dsView = infodb.Information_Base_All(c_Typeid);
            PagedDataSource dsPage = new PagedDataSource();

            dsPage.DataSource = dsView;
            dsPage.AllowPaging = true;
            dsPage.PageSize = 15;
                
            Int32 c_PageNo = 1;
                
            // Request.Params also searches the form, cookies and server variables. The number is
            // used only if it is numeric and between 1 and PageCount, otherwise page 1 stays. With
            // 40 rows PageCount is 3, so PageNo=5 falls back to 1.
            if(Request.Params["PageNo"] != null)
            {
                String c_PageStr = publics.ReplaceString(Request.Params["PageNo"].ToString());
                
                if(publics.IsNumeric(c_PageStr))
                {
                    // PageCount is already known here because DataSource and PageSize were set
                    // above.
                    if(Convert.ToInt32(c_PageStr)>=1 && Convert.ToInt32(c_PageStr)<=dsPage.PageCount)
                    {
                        c_PageNo = Convert.ToInt32(c_PageStr);
                    }
                }
            }
                
            // CurrentPageIndex is zero-based: page 3 is index 2, showing rows 31 to 45.
            dsPage.CurrentPageIndex = c_PageNo - 1;
                
            lbl_Page.Text = "共<font color=#ff0000>" + dsView.Count.ToString() + "</font>条 分<font color=#ff0000>" + dsPage.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + c_PageNo.ToString() + "</font>页";
            // The text box carries the page into Information_ItemDataBound and into the action
            // redirects.
            txt_PageNo.Text = c_PageNo.ToString();
                
            // On page 1, First and Prev get no URL and turn gray; on page 3, Prev points to
            // PageNo=2.
            if(!dsPage.IsFirstPage)
            {
                this.hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                this.hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(c_PageNo-1);
            }
            else
            {
                this.hyl_First.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            // Next and Last work the same way at the other end, with Last pointing to PageCount.
            if(!dsPage.IsLastPage)
            {
                this.hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(c_PageNo+1);
                this.hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + dsPage.PageCount.ToString();
            }
            else
            {
                this.hyl_Next.ForeColor = System.Drawing.Color.Gray;
                this.hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }
                
            grd_Information.DataSource = dsPage;
            grd_Information.DataBind();
            // The view is disposed only after DataBind has built the grid rows.
            dsView.Dispose();
        }

        /// <summary>
        /// ItemIndex is -1 for header and footer rows, so they are skipped. The number shown is
        /// (page-1)*15+index+1, for example 16 for the first row on page 2; the 15 must stay equal
        /// to PageSize. Cells 4 and 5 show a check mark for "1" and a blank otherwise, while cell 6
        /// shows a check mark or a red cross.
        /// </summary>
        protected void Information_ItemDataBound(Object sender,System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            if(e.Item.ItemIndex >= 0) 
            {    
                Int32 c_PageNo = 1;
                
                if(publics.IsNumeric(txt_PageNo.Text.ToString()))		c_PageNo = Convert.ToInt32(txt_PageNo.Text.ToString());
                
                e.Item.Cells[0].Text = Convert.ToString((c_PageNo-1)*15 + e.Item.ItemIndex + 1); 

                if(e.Item.Cells[4].Text == "1")
                    e.Item.Cells[4].Text = "√";
                else    
                    e.Item.Cells[4].Text = "";

                if(e.Item.Cells[5].Text == "1")
                    e.Item.Cells[5].Text = "√";
                else    
                    e.Item.Cells[5].Text = "";

                if(e.Item.Cells[6].Text == "1")
                    e.Item.Cells[6].Text = "√";
                else
                {
                    e.Item.Cells[6].Text = "×";
                    e.Item.Cells[6].ForeColor = System.Drawing.Color.Red;
                }
            }
        }

        /// <summary>
        /// The typed text is passed on as it is; Open_Information validates it and falls back to
        /// page 1.
        /// </summary>
        protected void btn_GoPage_Click(Object sender,System.EventArgs e)
        {
            String c_PageNo = publics.ReplaceString(txt_PageNo.Text.ToString());
            
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + c_PageNo.ToString());
        }
        #endregion

        #region 删除
        /// <summary>
        /// DataKeys[i] and Items[i] describe the same row, and each row must contain a chk_Nid
        /// checkbox. Checked rows are deleted one by one, then the redirect rebinds the grid. If
        /// the last page empties, the old page number no longer fits: with 31 rows on 3 pages,
        /// deleting the single row on page 3 leaves PageNo=3 above the new PageCount of 2, so page
        /// 1 is shown.
        /// </summary>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for(int i=0;i<this.grd_Information.Items.Count;i++)
            {
                int c_Nid = Convert.ToInt32(this.grd_Information.DataKeys[i]);
                CheckBox chk_Nid = (CheckBox)this.grd_Information.Items[i].FindControl("chk_Nid");

                if(chk_Nid.Checked == true)
                {
                    infodb.Information_Base_Delete(c_Nid.ToString());
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }
        #endregion

        #region Flag
        /// <summary>
        /// Passes "1" to Information_Base_Flag for each checked row; btn_NoFlag_Click passes "0"
        /// the same way.
        /// </summary>
        protected void btn_Flag_Click(object sender, System.EventArgs e)
        {
            for(int i=0;i<this.grd_Information.Items.Count;i++)
            {
                int c_Nid = Convert.ToInt32(this.grd_Information.DataKeys[i]);
                CheckBox chk_Nid = (CheckBox)this.grd_Information.Items[i].FindControl("chk_Nid");

                if(chk_Nid.Checked == true)
                {
                    infodb.Information_Base_Flag(c_Nid.ToString(),"1");
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        protected void btn_NoFlag_Click(object sender, System.EventArgs e)
        {
            for(int i=0;i<this.grd_Information.Items.Count;i++)
            {
                int c_Nid = Convert.ToInt32(this.grd_Information.DataKeys[i]);
                CheckBox chk_Nid = (CheckBox)this.grd_Information.Items[i].FindControl("chk_Nid");

                if(chk_Nid.Checked == true)
                {
                    infodb.Information_Base_Flag(c_Nid.ToString(),"0");
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        /// <summary>
        /// Passes "1" to Information_Base_CommendUpdate for each checked row before returning to
        /// the same page.
        /// </summary>
        protected void btn_Commend_Click(object sender, System.EventArgs e)
        {
            for(int i=0;i<this.grd_Information.Items.Count;i++)
            {
                int c_Nid = Convert.ToInt32(this.grd_Information.DataKeys[i]);
                CheckBox chk_Nid = (CheckBox)this.grd_Information.Items[i].FindControl("chk_Nid");

                if(chk_Nid.Checked == true)
                {
                    infodb.Information_Base_CommendUpdate(c_Nid.ToString(),"1");
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }

        /// <summary>
        /// Same loop, calling Information_Base_HotUpdate with "1".
        /// </summary>
        protected void btn_Hot_Click(object sender, System.EventArgs e)
        {
            for(int i=0;i<this.grd_Information.Items.Count;i++)
            {
                int c_Nid = Convert.ToInt32(this.grd_Information.DataKeys[i]);
                CheckBox chk_Nid = (CheckBox)this.grd_Information.Items[i].FindControl("chk_Nid");

                if(chk_Nid.Checked == true)
                {
                    infodb.Information_Base_HotUpdate(c_Nid.ToString(),"1");
                }
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + this.txt_PageNo.Text.ToString());
        }
        #endregion
    }
}
