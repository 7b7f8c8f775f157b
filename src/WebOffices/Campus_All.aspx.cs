/*
 * Shows an admin list of campus member accounts, fifteen per page, and runs bulk actions on the
 * rows an administrator ticks. Page_Load checks the session login and permission on every request,
 * but binds the grid through Campus_Show only on the first request. On postbacks the grid is
 * rebuilt from view state, so the button handlers read the DataKeys and check boxes of the page
 * that was shown. Each action ends in a redirect that carries the page number from txt_PageNo, so
 * the list reloads on the same page with fresh data.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
using System.Data.SqlClient;
using DranoVio.WebOffices;

namespace DranoVio.WebOffices
{
    /// <summary>
    /// Campus_All 的摘要说明：
    /// </summary>
    public class Campus_All : System.Web.UI.Page
    {
        /// <summary>
        /// Paging controls: the label shows the totals, the four links move between pages, and
        /// txt_PageNo holds the current page number that the other handlers read back.
        /// </summary>
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.Button btn_SendMail;
        protected System.Web.UI.WebControls.Button btn_Auditing;
        protected System.Web.UI.WebControls.Button btn_Password;
        protected System.Web.UI.WebControls.DataGrid grd_CampusList;

        /// <summary>
        /// Helper and data objects are created anew with each page instance; the handlers use them
        /// for string checks, login checks, queries and updates.
        /// </summary>
        Publics         dll            = new Publics();
        Offices         Office_Dll     = new Offices();
        Systems         Systems_Dll    = new Systems();
        DranoVio.Components.Database dll_sql = new DranoVio.Components.Database();
        CampusDB        Campus_Dll     = new CampusDB();

        //加载页面时初始化数据
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on postbacks too; a failed check redirects, which ends the request before the
            // grid is bound or any button handler runs.
            Manage_Login();
            if (!this.Page.IsPostBack) 
            {
                Campus_Show();
                // Attributes are kept in the control's view state, so adding the confirmation on
                // the first request keeps it on later postbacks as well.
                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
            }
        }
        //初始化页面
        private void Manage_Login()
        {
            // All three session values must be present; if any is missing, the whole session is
            // dropped and the user is sent to the login page.
            if(Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)
            {
                string Manage_Name=Session["SuperName"].ToString();
                string Manage_Code=Session["SuperCode"].ToString();
                string Manage_Set =Session["SuperSet"].ToString();
                if(Office_Dll.Security_Manage_Valid(Manage_Name,Manage_Code))
                {
                    // The stored permission string must contain "0401" somewhere in it; otherwise
                    // the user goes to the error page while the session is kept.
                    if(Manage_Set.IndexOf("0401")<0)
                        Response.Redirect("Error.aspx?Param=9001");//管理权限验证
                }
                else
                {
                    Session.Abandon();              //管理用户验证
                    Response.Redirect("Login.aspx");
                }
            }
            else
            {
                Session.Abandon();                  //管理用户验证
                Response.Redirect("Login.aspx");
            }
        }
        //初始化数据
        private void Campus_Show()
        {
            string Param="0";
            System.Data.DataView myDV=Office_Dll.Offices_Campus_All(Param);

            System.Web.UI.WebControls.PagedDataSource ps=new System.Web.UI.WebControls.PagedDataSource();
            ps.DataSource=myDV;
            ps.AllowPaging=true;
            ps.PageSize=15;
            // The page defaults to 1, and PageNo is used only if it is numeric and within
            // 1..PageCount, so PageNo=abc or PageNo=99 on a 3-page list both fall back to page 1.
            int CurPage=1;
            if(Request.Params["PageNo"]!=null)
            {
                string intStr=dll.ReplaceString(Request.Params["PageNo"].ToString());
                if(dll.IsNumeric(intStr) && Convert.ToInt32(intStr)>=1 && Convert.ToInt32(intStr)<=ps.PageCount)
                    CurPage=Convert.ToInt32(intStr);
            }
            // PagedDataSource counts pages from zero, so page 3 becomes index 2.
            ps.CurrentPageIndex=CurPage-1;
            lbl_Page.Text="共<font color=#ff0000>"+myDV.Count.ToString()+"</font>条"+" 分<font color=#ff0000>"+ps.PageCount.ToString()+"</font>页"+" | 当前<font color=#ff0000>"+CurPage.ToString()+"</font>页";
            // This must be set before DataBind below, because CampusList_ItemDataBound reads this
            // box to number the rows.
            txt_PageNo.Text=CurPage.ToString();
            
            // On the first page, the First and Prev links get no URL and are greyed instead; Next
            // and Last are handled the same way on the last page.
            if(!ps.IsFirstPage)
            {
                hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
                hyl_Prev.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage-1);
            }
            else
            {
                hyl_First.ForeColor  =System.Drawing.Color.Gray;
                hyl_Prev.ForeColor   =System.Drawing.Color.Gray;
            }
            if(!ps.IsLastPage)
            {
                hyl_Next.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurPage+1);
                hyl_Last.NavigateUrl =Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor   =System.Drawing.Color.Gray;
                hyl_Last.ForeColor   =System.Drawing.Color.Gray;
            }        

            grd_CampusList.DataSource =ps;
            grd_CampusList.DataBind();
            
            // The grid has already copied its rows during DataBind, so the view is not needed
            // after this point.
            myDV.Dispose();
        }    
        //返回列表数据
        protected void CampusList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer rows have a negative ItemIndex and are skipped.
            if(e.Item.ItemIndex>=0)
            {
                Label lbl_StudentCount     =(Label)e.Item.FindControl("lbl_StudentCount");
                // The first column of the bound row is taken as the account id for the count query
                // and the link.
                string Camid               =((DataRowView)e.Item.DataItem).Row.ItemArray[0].ToString();
                int    Int_Page=1;
                if(dll.IsNumeric(txt_PageNo.Text.ToString())==true)
                    Int_Page               =Convert.ToInt32(txt_PageNo.Text.ToString());
                // Numbers continue across pages: on page 3, row index 0 shows (3-1)*15+0+1 = 31.
                // The 15 must match PageSize in Campus_Show.
                e.Item.Cells[0].Text = Convert.ToString((Int_Page-1)*15+e.Item.ItemIndex+1);

                // One count query runs per displayed row; a zero count is shown as plain text, and
                // any other count links to the student list for this account.
                string SQL="Select Count(*) From [bst_Campus_Student] Where Camid="+Camid.ToString();
                SqlDataReader myrd=dll_sql.ReaderRow(SQL);
                if(myrd!=null)
                {
                    string  Int_Count=myrd.GetValue(0).ToString();
                    if(Int_Count=="0")
                        lbl_StudentCount.Text=Int_Count;
                    else
                        lbl_StudentCount.Text="<a href=Campus_Student_User.aspx?Camid="+Camid+" class=uline>"+Int_Count+"</a>";
                }
                myrd.Close();
            }
        }
        //跳转页面
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // Sends the typed page back as PageNo, and Campus_Show decides whether it is usable.
            string intStr   =dll.ReplaceString(txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+intStr.ToString());
        }

        //生效
        protected void btn_Auditing_Click(object sender, System.EventArgs e)
        {
            string SQL_Setting="";
            string TermUnit      = "month";
            string Params        = "";
            // Term is both the level the accounts are raised to and the service level whose
            // settings are read; Num, TermUnit and StNum keep these defaults if no service row
            // comes back.
            int  Term=1,Num=2,StNum=0;
            SqlDataReader myrd=Campus_Dll.Campus_Service_Read(Term.ToString());
            if(myrd.Read())
            {
                Params    = myrd["Setting"].ToString();
                Num       = Convert.ToInt32(myrd["Terms"].ToString());
                TermUnit  = myrd["TermUnit"].ToString();
                StNum     = Convert.ToInt32(myrd["StudentNum"].ToString());
            }
            myrd.Close();
            // Items and DataKeys share the same index, and both are restored from view state for
            // the page that was shown.
            for(int i=0;i<grd_CampusList.Items.Count;i++)
            {
                int  Camid    = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk  = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if(chk.Checked)
                {
                    SQL_Setting="Select UserLevel From [bst_Campus_Account] Where Camid="+Camid.ToString();
                    myrd=dll_sql.ReaderRow(SQL_Setting);
                    // Only accounts still at UserLevel 0 are changed, so ticking an account that
                    // is already active leaves it as it is.
                    if(myrd!=null && myrd["UserLevel"].ToString()=="0")
                    {

                        // Single quotes in the setting text are doubled for the SQL literal;
                        // EndDate is now plus Num units of TermUnit, so month and 2 give a date
                        // two months ahead.
                        SQL_Setting="Update [bst_Campus_Account] Set UserLevel="+Term.ToString()
                            +",UserSetting='"+Params.Replace("'","''")+"',BeginDate=Getdate(),EndDate=DateAdd("+TermUnit+","+Num.ToString()+",Getdate()),StudentNum="+StNum.ToString()
                            +" Where Camid="+Camid.ToString();
                        dll_sql.UpdateData(SQL_Setting);
                    }
                    if(myrd!=null)
                        myrd.Close();
                }
            }
            // The redirect reloads the same page, so the changed levels show.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
        }

        //密码
        protected void btn_Password_Click(object sender, System.EventArgs e)
        {
            // Ids are joined with a leading comma that is then cut off: ticking 5 and 9 builds
            // ",5,9", which becomes "5,9".
            string Camids="";
            for(int i=0;i<grd_CampusList.Items.Count;i++)
            {
                int  Camid    = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk  = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if(chk.Checked) Camids=Camids+","+Camid.ToString();
            }
            if(Camids.Length>0)
                Camids=Camids.Substring(1);
            else
            {
                // With nothing ticked, an alert script is written and the browser goes back
                // instead of redirecting.
                Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
                return;
            }
            // The current page URL and the id list go on the query string to the password page.
            Response.Redirect("Campus_Password.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Camids);
        }

        //发送邮件
        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            // This uses the same selection and empty check as the password button, but passes the
            // ids to the mail page instead.
            string Camids="";
            for(int i=0;i<grd_CampusList.Items.Count;i++)
            {
                int  Camid    = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk  = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                if(chk.Checked) Camids=Camids+","+Camid.ToString();
            }
            if(Camids.Length>0)
                Camids=Camids.Substring(1);
            else
            {
                Response.Write("<script>alert('请选择院校会员！');history.back(-1);</script>");
                return;
            }
            Response.Redirect("Campus_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString()+"&Param="+Camids);
        }

        //删除
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            for(int i=0;i<grd_CampusList.Items.Count;i++)
            {
                int  Camid    = Convert.ToInt32(grd_CampusList.DataKeys[i].ToString());
                CheckBox chk  = (CheckBox)grd_CampusList.Items[i].FindControl("chk_Camid");
                // Each ticked account is deleted by its id, one call per row.
                if(chk.Checked) Office_Dll.Offices_Campus_Delete(Camid.ToString());
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+txt_PageNo.Text.ToString());
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load before the base init runs, so the handler is in
        /// place for this request's Load event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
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
    }
}
