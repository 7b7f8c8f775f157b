/*
 * Lists companies whose uploaded video is still awaiting review (VideoFlag 0, non-empty VideoUrl),
 * newest registration first, in a 15-row paged DataGrid. Access needs a valid manager session
 * whose permission string contains "0706". As on the other video list, the PageNo query string is
 * clamped into txt_PageNo during binding and carried back through every redirect. The ticked rows
 * can be deleted, which removes their uploaded files and clears their video columns.
 */
using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

using DranoVio.Components;

namespace DranoVio.WebOffices
{
    /// <summary>
    /// Video_Company_Auditing 的摘要说明。
    /// </summary>
    public class Video_Company_Auditing : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid grd_Video;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        /// <summary>
        /// This is the only action button declared here. Rows leave this list when their VideoFlag
        /// is no longer 0 or their VideoUrl is cleared.
        /// </summary>
        protected System.Web.UI.WebControls.Button btn_Delete;

        /// <summary>
        /// 网站公共函数模块
        /// </summary>
        private Publics pu_Brivonor=new Publics();

        /// <summary>
        /// 招聘系统公共函数模块
        /// </summary>
        private Offices of_Brivonor=new Offices();

        /// <summary>
        /// 数据库操作模块
        /// </summary>
        private Database db_Brivonor=new Database();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Security_Valid runs on every request, postbacks included, so an invalid session is
            // redirected before any button handler runs.
            Security_Valid();
            // 若是第一次打开页面    
            if (!this.Page.IsPostBack)
            {
                    // Binding only on first load lets postbacks rebuild the grid from view state,
                    // which keeps the checkboxes and DataKeys that the handlers read.
                    Databind();
                    // If the user cancels the confirm dialog, the browser sends no postback and
                    // nothing is deleted.
                    btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
        }
        
        /// <summary>
        /// 验证操作员合法性
        /// </summary>
        private void Security_Valid()
        {
            // If any of the three session values is missing, the session is abandoned and the user
            // is sent to log in.
            if((Session["SuperName"]!=null) && (Session["SuperCode"]!=null) && (Session["SuperSet"]!=null))
            {
                    string SName=Session["SuperName"].ToString();
                    string SCode=Session["SuperCode"].ToString();
                    string SSet=Session["SuperSet"].ToString();
                    // The manager credentials are re-validated on each request.
                    if(of_Brivonor.Security_Manage_Valid(SName,SCode))
                    {
                        // This is a substring test, so "0706" appearing anywhere in SuperSet is
                        // enough.
                        if(SSet.IndexOf("0706")<0)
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        
        /// <summary>
        /// 绑定DataGrid控件
        /// </summary>
        private void Databind()
        {
            string SqlStr;
            // VideoFlag=0 together with VideoUrl<>'' keeps only companies with an uploaded file
            // that is still unreviewed. The inner join drops companies without a matching service
            // level.
            SqlStr="Select Comid,Username,CompanyName,Linkman,Phone,RegDate,VideoFlag,VideoDate,ServiceName "
                +"From [brivonor_Company_Account] As a Inner Join [brivonor_Company_Service] As s On a.UserLevel=s.Levelid "
                +"Where VideoFlag=0 And VideoUrl<>'' "
                +"Order By RegDate Desc";

            DataView ResultDataView=db_Brivonor.ReaderDataView(SqlStr);
            PagedDataSource ps= new PagedDataSource();
            ps.DataSource=ResultDataView;

            ps.AllowPaging= true;
            ps.PageSize=15;
            string PageNo;
            int CurrPage=1;
            // PageCount depends on the DataSource and PageSize set above. Example: 31 rows give 3
            // pages, so PageNo=3 is accepted, while PageNo=4 or a non-number shows page 1.
            if(Request.Params["PageNo"]!=null)
            {
                PageNo= pu_Brivonor.ReplaceString(Request.Params["PageNo"].ToString());
                if(pu_Brivonor.IsNumeric(PageNo))
                    if(Convert.ToInt32(PageNo)>=1 && Convert.ToInt32(PageNo)<=ps.PageCount) CurrPage=Convert.ToInt32(PageNo);
            }
            // The page index is zero-based, one less than the page number shown.
            ps.CurrentPageIndex=CurrPage-1;
            lbl_Page.Text="共<font color=#ff0000>"+ResultDataView.Count+"</font>条 分<font color=#ff0000>"+ps.PageCount+"</font>页 | 当前<font color=#ff0000>"+CurrPage+"</font>页";

            // This runs before DataBind because row numbering in Video_ItemDataBound reads this
            // box.
            this.txt_PageNo.Text=CurrPage.ToString();
            // Edge links get no URL and are greyed: First and Prev on the first page, Next and
            // Last on the last page.
            if(!ps.IsFirstPage)
            {
                hyl_First.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo=1";
                hyl_Prev.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrPage-1);
            }
            else
            {
                hyl_First.ForeColor=Color.Gray;
                hyl_Prev.ForeColor=Color.Gray;
            }
            if(!ps.IsLastPage)
            {
                hyl_Next.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+Convert.ToString(CurrPage+1);
                hyl_Last.NavigateUrl=Request.CurrentExecutionFilePath.ToString()+"?PageNo="+ps.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor=Color.Gray;
                hyl_Last.ForeColor=Color.Gray;
            }

            this.grd_Video.DataSource=ps;
            this.grd_Video.DataBind();
            ResultDataView.Dispose();
        }

        /// <summary>
        /// DataGrid控件委托事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Video_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // 执行过程
            if (e.Item.ItemIndex >= 0)
            {
                int CurPage=1;
                if(pu_Brivonor.IsNumeric(this.txt_PageNo.Text.ToString())) CurPage=Convert.ToInt32(this.txt_PageNo.Text.ToString());
                // Example: the item at index 0 on page 2 is numbered (2-1)*15+0+1 = 16. The 15
                // mirrors PageSize.
                e.Item.Cells[0].Text = Convert.ToString((CurPage-1)*15+e.Item.ItemIndex+1);
            }
        }

        /// <summary>
        /// 按钮‘确定’事件过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The entered value is not range-checked here, because Databind already falls back to
            // page 1.
            string PageNo=pu_Brivonor.ReplaceString(this.txt_PageNo.Text.ToString());
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+PageNo.ToString());
        }

        /// <summary>
        /// 按钮‘发送邮件’事件过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_SendMail_Click(object sender, System.EventArgs e)
        {
            // The ticked Comids are collected as a comma list with the leading comma removed, for
            // example "7,9".
            string Param="";
            int i,Comid;
            CheckBox chk;
            for(i=0;i<grd_Video.Items.Count;i++)
            {
                Comid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
                chk=(CheckBox)grd_Video.Items[i].FindControl("chk_Comid");
                if(chk.Checked) Param=Param+","+Comid.ToString();
            }
            if(Param.Length>0) Param=Param.Substring(1);
            else
            {
                // When nothing is ticked, an alert is shown and the browser goes back, and no
                // redirect follows.
                Response.Write("<script>alert('请选择企业！');history.back(-1);</script>");
                return;
            }
            Response.Redirect("Company_SendMail.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?PageNo="+this.txt_PageNo.Text.ToString()+"&Param="+Param);
        }

        /// <summary>
        /// 删除企业上传的视频简介
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string SqlStr;
            string VideoUrl,VideoPhotoUrl;
            int i,Comid;
            CheckBox chk;
            for(i=0;i<grd_Video.Items.Count;i++)
            {
                Comid=Convert.ToInt32(grd_Video.DataKeys[i].ToString());
                chk=(CheckBox)grd_Video.Items[i].FindControl("chk_Comid");
                if(chk.Checked)
                {
                    // The file names are fetched first, because the update below nulls them.
                    SqlStr="Select VideoUrl,VideoPhotoUrl From [brivonor_Company_Account] Where Comid="+Comid.ToString();   
                    SqlDataReader sdr=db_Brivonor.ReaderRow(SqlStr);
                    // A null reader only skips the file removal, and the row is still cleared.
                    if(sdr!=null)
                    {
                        VideoUrl=sdr["VideoUrl"].ToString();
                        VideoPhotoUrl=sdr["VideoPhotoUrl"].ToString();
                        // Each file is removed only if its name is non-empty and it exists in the
                        // upload folder.
                        if(VideoUrl.Length>0 && File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoFile/"+VideoUrl)))
                        {
                            File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoFile/"+VideoUrl));
                        }
                        if(VideoPhotoUrl.Length>0 && File.Exists(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+VideoPhotoUrl)))
                        {
                            File.Delete(Server.MapPath("../UpLoadFiles/Company/VideoPhotoFile/"+VideoPhotoUrl));
                        }
                        sdr.Close();
                    }
                    // Setting VideoUrl to Null drops the row from this list, because NULL<>'' is
                    // not true in the query above.
                    SqlStr="Update [brivonor_Company_Account] Set VideoFlag=0,VideoUrl=Null,VideoPhotoUrl=Null,VideoDate=Null,VideoDays=0,VideoState=1 Where Comid="+Comid.ToString();
                    db_Brivonor.UpdateData(SqlStr);   
                }
            }
            // After the deletions the list reloads at the kept page number, or at page 1 if that
            // page no longer exists.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString()+"?PageNo="+this.txt_PageNo.Text.ToString());
        }

    }
}
