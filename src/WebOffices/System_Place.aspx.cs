/*
 * Lists the top-level places, 15 per page, and deletes the selected ones. Place_Show takes the
 * page number from the PageNo query value, checks its range, sets the paging links and binds the
 * grid. The go button and the delete handler both come back to the page by a redirect with PageNo.
 * Before each delete the code checks for child places and for uses in twelve member tables. Any
 * hit stops the request with an alert.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
    /// <summary>
    /// System_Place 的摘要说明。
    /// </summary>
    public class System_Place : System.Web.UI.Page
    {
        #region 控件声明
            /// <summary>
            /// Each row holds a "chk_Pid" checkbox, and its data key is the place's Pid.
            /// btn_Delete_Click relies on both.
            /// </summary>
            protected DataGrid  grd_Place;
            protected Label     lbl_Page;
            protected HyperLink hyl_First;
            protected HyperLink hyl_Prev;
            protected HyperLink hyl_Next;
            protected HyperLink hyl_Last;
            protected TextBox   txt_PageNo;
            protected Button    btn_GoPage;
            /// <summary>
            /// On the first load this button gets a confirm() prompt, so a click posts back only
            /// after the user agrees.
            /// </summary>
            protected Button    btn_Delete;
        #endregion

        #region 内部变量声明
            Publics       publics     = new Publics();
            Offices       officesB    = new Offices();
            Database      data        = new Database();
        #endregion

        #region 加载页面
        /// <summary>
        /// The page checks permission on every request, then binds and sets up the button only on
        /// the first load.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //验证权限
            CheckUser();
            if(!Page.IsPostBack)
            {
                //载入信息
                Place_Show();

                btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？');");
            }
        }

        //验证权限
        private void CheckUser()
        {
            if(Session["SuperName"] != null && Session["SuperCode"] != null && Session["SuperSet"] != null)
            {
                string uName = Session["SuperName"].ToString();
                string uPwd  = Session["SuperCode"].ToString();
                string uSet  = Session["SuperSet"].ToString();
                if(officesB.Security_Manage_Valid(uName,uPwd))
                {
                    // Valid credentials without the "0106" permission go to the error page.
                    // Invalid or missing credentials clear the session and go to the login page.
                    if(uSet.IndexOf("0106") < 0) {Response.Redirect("Error.aspx?Param=9001");}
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
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #endregion

        #region 查询所有列表
        private void Place_Show()
        {                        
            string str;
            string str_N = "0";
            // Only top-level places (Parentid=0) with Pid above 1000 are listed, ordered by
            // Orderid.
            str = "Select Pid,cnPlaceName,enPlaceName,Orderid From [bst_System_Place] Where Parentid=" + str_N.ToString() + " And Pid>1000 Order By Orderid Asc";
            DataView dv = data.ReaderDataView(str);
            PagedDataSource pds = new PagedDataSource();
            pds.DataSource =dv;
            pds.AllowPaging = true;
            pds.PageSize = 15;            
            int PageNumber = 1;
            string PageNo;
            if(Request.Params["PageNo"] != null)
            {
                PageNo = publics.ReplaceString(Request.Params["PageNo"].ToString());
                // A page number is accepted only if it is numeric and lies between 1 and
                // PageCount. With 32 rows PageCount is 3, so PageNo=5 or PageNo=0 falls back to
                // page 1.
                if((publics.IsNumeric(PageNo)) && (Convert.ToInt32(PageNo) >= 1) && (Convert.ToInt32(PageNo) <= pds.PageCount)) {PageNumber = Convert.ToInt32(PageNo);}                
            }
            // CurrentPageIndex starts at 0, so page 1 is index 0.
            pds.CurrentPageIndex = PageNumber - 1;            
            lbl_Page.Text = "共<font color=#ff0000>" + dv.Count.ToString() + "</font>条 分<font color=#ff0000>" + pds.PageCount.ToString() + "</font>页 | 当前<font color=#ff0000>" + PageNumber.ToString() + "</font>页";
            txt_PageNo.Text = PageNumber.ToString();
            // On the first page the First and Prev links get no URL and are greyed. Next and Last
            // are treated the same way on the last page.
            if(!pds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNumber-1);
            }
            else
            {
                hyl_First.ForeColor = Color.Gray;
                hyl_Prev.ForeColor  = Color.Gray;
            }
            if(!pds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(PageNumber+1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + pds.PageCount;
            }
            else
            {
                hyl_Next.ForeColor  = Color.Gray;
                hyl_Last.ForeColor  = Color.Gray;
            }            
            grd_Place.DataSource = pds;
            grd_Place.DataBind();
            // The data view is disposed once the grid has been bound from the paged source.
            dv.Dispose();
        }

        //跳转页面
        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            // The typed value is passed on unchecked. Place_Show falls back to page 1 when the
            // value is not a valid page.
            string Str_PageNo = publics.ReplaceString(txt_PageNo.Text.ToString());            
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Str_PageNo.ToString());
        }
        #endregion

        #region 删除地区
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string str;
            // The rows are handled one at a time in grid order. When a later row hits a check,
            // Response.End stops the loop, and places deleted earlier in the same pass stay
            // deleted.
            for(int i=0;i< grd_Place.Items.Count;i++)
            {
                int int_N = Convert.ToInt32(grd_Place.DataKeys[i].ToString());
                CheckBox chk = (CheckBox)grd_Place.Items[i].FindControl("chk_Pid");
                if(chk.Checked)
                {
                    //判断子类别
                    str = "Select Pid From [bst_System_Place] Where Parentid=" + int_N.ToString();
                    
                    // A place that still has child places (Parentid equal to its Pid) is refused.
                    if(data.ReaderFlag(str))
                    {Response.Write("<script>alert('选中类别存在子类别，暂时不能删除！');history.back(-1);</script>");Response.End();}
                    
                    string str_A   = "Select Comid From [bst_Company_Account] Where LocusArea=" + int_N.ToString() + " or LocusCity=" + int_N.ToString() + "";                    
                    // The LIKE queries match the id text anywhere in the multi-value columns. The
                    // other queries test the area and city columns for equality.
                    string str_B01 = "Select Jobid From [bst_Company_Job] Where WorkPlace Like '%"+int_N+"%'";
                    string str_B02 = "Select Pluid From [bst_Company_Plurality] Where WorkPlace Like '%"+int_N+"%'";

                    string str_C01 = "Select Perid From [bst_Person_Basic] Where WorkPlaceArea="+int_N+" or WorkPlaceCity="+int_N+" or HomePlaceArea="+int_N+" or HomePlaceCity="+int_N+"";
                    string str_C02 = "Select Resid From [bst_Person_Resume] Where WishWorkPlace Like '%" + int_N + "%' or enWishWorkPlace Like '%" + int_N + "%'";
                    string str_C03 = "Select Advid From [bst_Person_Advance] Where WishWorkPlace Like '%"+int_N+"%'";
                    string str_C04 = "Select Pluid From [bst_Person_Plurality] Where WorkPlace Like '%"+int_N+"%'";
                    string str_C05 = "Select Heaid From [bst_Headhunt_Job] Where WorkPlace Like '%"+int_N+"%'";

                    string str_D01 = "Select Camid From [bst_Campus_Account] Where LocusArea=" + int_N.ToString() + " or LocusCity=" + int_N.ToString() + "";
                    string str_D02 = "Select Mid   From [bst_Campus_Student] Where  WishWorkPlace Like '%"+int_N+"%'";

                    string str_E01 = "Select Traid From [bst_Train_Account] Where LocusArea=" + int_N.ToString() + " or LocusCity=" + int_N.ToString() + "";
                    string str_E02 = "Select Mid   From [bst_Train_Lesson] Where  LocusPlace Like '%"+int_N+"%'";
                                        
                    // The checks use ||, so they stop at the first table that has a match. No
                    // place is deleted unless all twelve checks come back empty.
                    if(data.ReaderFlag(str_A) || data.ReaderFlag(str_B01) || data.ReaderFlag(str_B02) || data.ReaderFlag(str_C01) || data.ReaderFlag(str_C02) || data.ReaderFlag(str_C03) || data.ReaderFlag(str_C04) || data.ReaderFlag(str_C05) || data.ReaderFlag(str_D01) || data.ReaderFlag(str_D02) || data.ReaderFlag(str_E01)|| data.ReaderFlag(str_E02))
                    {Response.Write("<script>alert('该类别已被会员使用，暂时不能删除！');history.back(-1);</script>");Response.End();}
                    
                    data.UpdateData("Delete [bst_System_Place] Where Pid=" + int_N.ToString() + "");
                }
            }
            // After the deletes the list reopens on the page number shown in the text box. If that
            // page no longer exists, Place_Show shows page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + txt_PageNo.Text.ToString());
        }
        #endregion
    }
}
