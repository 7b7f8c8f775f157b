/*
 * Lists the child places of one parent place in a paged grid and deletes the checked ones. Every
 * request first passes Security_Valid. A first request then resolves the parent from the Parentid
 * parameter in Data_Load and binds one page of its children through Grd_Place, which reads PageNo.
 * The paging links, the go-to-page button and the delete button all lead back to this page by
 * redirect, carrying Parentid and PageNo in the query string, so each change is shown by a fresh
 * first-request load. Deletion refuses a place that still has children or that is referenced by
 * any of twelve member, job, campus or training queries.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.WebOffices
{
	/// <summary>
	/// _System_Place_Two 的摘要说明。
	/// </summary>
	public class System_Place_Two : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.DataGrid grd_Place;
        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.TextBox txt_PageNo;
        protected System.Web.UI.WebControls.Button btn_GoPage;
        protected System.Web.UI.WebControls.Button btn_Delete;
        /// <summary>
        /// Set only by Data_Load on a first request, and only when the parent row is found; on
        /// postbacks, or when the row is missing, both fields stay null.
        /// </summary>
        public string pub_Parentid;
        public string pub_ParentName;

        Publics bstPublic = new Publics();
        Offices bstOffice = new Offices();
        Database bstData = new Database();

		/// <summary>
		/// The access check runs on every request; the first data load only on the first request.
		/// Postbacks keep the grid from view state, so the delete loop can read its rows and keys.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            Security_Valid();
            if (!Page.IsPostBack)
            {
                Data_Load();
                // The confirm prompt is added only on the first request; a WebControl keeps its
                // Attributes in view state, so the prompt is still there after postbacks.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？');");
            }
		}

        private void Security_Valid()
        {
            // All three session values must be present. If one is missing, or if the name and code
            // check below fails, the session is abandoned and the user is sent to Login.aspx.
            // Response.Redirect ends the request there, so Page_Load goes no further.
            if (Session["SuperName"]!=null && Session["SuperCode"]!=null && Session["SuperSet"]!=null)      
            {
                string strName = Session["SuperName"].ToString();
                string strCode = Session["SuperCode"].ToString();
                string strSuperSet = Session["SuperSet"].ToString();

                if (bstOffice.Security_Manage_Valid(strName, strCode))
                {
                    // A logged-in user whose SuperSet value does not contain the substring 0106 is
                    // redirected to Error.aspx with Param=9001 and never sees the list.
                    if (strSuperSet.IndexOf("0106") < 0)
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

        //=================================================================
        //加载查询
        //=================================================================
        private void Data_Load()
        {
            string strSql;
            // Parentid defaults to 0 when it is absent or not numeric; ReplaceString runs only on
            // a value that has already passed IsNumeric.
            string strParentid = "0";

            if (Request.Params["Parentid"] != null)
                if (bstPublic.IsNumeric(Request.Params["Parentid"].ToString()))
                    strParentid = bstPublic.ReplaceString(Request.Params["Parentid"].ToString());

            strSql = "Select Pid,cnPlaceName From [bst_System_Place] Where Pid=" + strParentid;
            // When no row comes back for the parent, the grid is never bound and pub_Parentid and
            // pub_ParentName stay null.
            SqlDataReader drParent = bstData.ReaderRow(strSql);
            if (drParent != null)
            {
                pub_Parentid = strParentid;
                pub_ParentName = drParent["cnPlaceName"].ToString();
                drParent.Close();
                Grd_Place(strParentid);
            }
        }

        private void Grd_Place(string strParentid)
        {
            string strSql;
            // Only children with Pid above 1000 are listed, in ascending Orderid.
            strSql = "Select Pid,cnPlaceName,enPlaceName,Parentid,Orderid From [bst_System_Place] Where Parentid=" + strParentid.ToString() + " And Pid>1000 Order By Orderid Asc";
            DataView dvSource = bstData.ReaderDataView(strSql);

            PagedDataSource pdsOrder = new PagedDataSource();
            pdsOrder.DataSource = dvSource;
            pdsOrder.AllowPaging = true;
            // The page holds fifteen rows, so with 40 children PageCount is 3 and the last page
            // shows 10 rows.
            pdsOrder.PageSize = 15;

            int ipageno = 1;
            string strPageNo;

            if (Request.Params["PageNo"] != null)
            {
                strPageNo = bstPublic.ReplaceString(Request.Params["PageNo"].ToString());
                // A PageNo that is not numeric, or that lies outside 1..PageCount, leaves ipageno
                // at 1. With 3 pages, PageNo=5 shows page 1.
                if (bstPublic.IsNumeric(strPageNo))
                    if (Convert.ToInt32(strPageNo) >= 1 && Convert.ToInt32(strPageNo) <= pdsOrder.PageCount)
                        ipageno = Convert.ToInt32(strPageNo);
            }

            // CurrentPageIndex is zero-based, so page 1 maps to index 0.
            pdsOrder.CurrentPageIndex = ipageno - 1;
            lbl_Page.Text = "共<font color=#ff0000>" + dvSource.Count.ToString()
                + "</font>条 分<font color=#ff0000>" + pdsOrder.PageCount.ToString()
                + "</font>页 | 当前<font color=#ff0000>" + ipageno.ToString()
                + "</font>页";
            // The text box carries the current page into postbacks; btn_Delete_Click reads it back
            // to return to the same page.
            txt_PageNo.Text = ipageno.ToString();

            // On the first page, First and Prev get no NavigateUrl and are only grayed, so they
            // render without a target; Next and Last follow the same rule on the last page.
            if (!pdsOrder.IsFirstPage)
            {
                // Every link keeps Parentid, so the same parent's children are listed after
                // navigation.
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                    + "?Parentid=" + strParentid + "&PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                    + "?Parentid=" + strParentid + "&PageNo=" + Convert.ToString(ipageno - 1);
            }
            else
            {
                hyl_First.ForeColor = System.Drawing.Color.Gray;
                hyl_Prev.ForeColor = System.Drawing.Color.Gray;
            }

            if (!pdsOrder.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                    + "?Parentid=" + strParentid + "&PageNo=" + Convert.ToString(ipageno + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString()
                    + "?Parentid=" + strParentid + "&PageNo=" + pdsOrder.PageCount.ToString();
            }
            else
            {
                hyl_Next.ForeColor = System.Drawing.Color.Gray;
                hyl_Last.ForeColor = System.Drawing.Color.Gray;
            }

            grd_Place.DataSource = pdsOrder;
            grd_Place.DataBind();

            dvSource.Dispose();
        }

        protected void btn_GoPage_Click(object sender, System.EventArgs e)
        {
            string strParentid = "0";
            string strPageNo;

            if (Request.Params["Parentid"] != null)
                if (bstPublic.IsNumeric(Request.Params["Parentid"].ToString()))
                    strParentid = bstPublic.ReplaceString(Request.Params["Parentid"].ToString());

            strPageNo = bstPublic.ReplaceString(txt_PageNo.Text.ToString());

            // The typed page number is passed on unchecked. Grd_Place validates it on the next
            // load and shows page 1 if it is out of range.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Parentid=" + strParentid + "&PageNo=" + strPageNo.ToString());
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            string strSql;
            string strParentid = "0";
            
            if (Request.Params["Parentid"] != null)
                if (bstPublic.IsNumeric(Request.Params["Parentid"].ToString()))
                    strParentid = bstPublic.ReplaceString(Request.Params["Parentid"].ToString());            

            int i;
            int iPid;
            CheckBox chk_Pid;
            string strSql1,strSql2,strSql3,strSql4,strSql5,strSql6,strSql7,strSql8,strSql9;
            string strSql10, strSql11, strSql12;
            // No data is bound on a postback, so the loop works on the grid rows and DataKeys
            // restored from view state. DataKeys[i] is parsed as the Pid of row i.
            for (i = 0; i < grd_Place.Items.Count; i++)
            {
                iPid = Convert.ToInt32(grd_Place.DataKeys[i].ToString());
                chk_Pid = (CheckBox)grd_Place.Items[i].FindControl("chk_Pid");

                if (chk_Pid.Checked)
                {
                    // A checked place that is itself a parent blocks deletion. Response.End stops
                    // the request at that point, so no later row is checked or deleted and the
                    // final redirect does not run.
                    strSql = "Select Pid From [bst_System_Place] Where Parentid=" + iPid.ToString();
                    if (bstData.ReaderFlag(strSql))
                    {
                        Response.Write("<script>alert('选中类别存在子类别，暂时不能删除！');history.back(-1);</script>");
                        Response.End();
                    }

                    // Area and city columns are tested for equality, and place-list columns with
                    // LIKE '%id%'. That is a substring match, so a stored 10015 also counts as use
                    // of place 1001.
                    strSql1 = "Select Comid From [bst_Company_Account] Where LocusArea=" + iPid.ToString() + " or LocusCity=" + iPid.ToString();
                    strSql2 = "Select Jobid From [bst_Company_Job] Where WorkPlace Like '%" + iPid.ToString() + "%'";
                    strSql3 = "Select Pluid From [bst_Company_Plurality] Where WorkPlace Like '%" + iPid.ToString() + "%'";
                    strSql4 = "Select Perid From [bst_Person_Basic] Where WorkPlaceArea=" + iPid.ToString() + " or WorkPlaceCity=" + iPid.ToString() + " or HomePlaceArea=" + iPid.ToString() + " or HomePlaceCity=" + iPid.ToString();
                    strSql5 = "Select Resid From [bst_Person_Resume] Where WishWorkPlace Like '%" + iPid.ToString() + "%' or enWishWorkPlace Like '%" + iPid.ToString() + "%'";
                    strSql6 = "Select Advid From [bst_Person_Advance] Where WishWorkPlace Like '%" + iPid.ToString() + "%'";
                    strSql7 = "Select Pluid From [bst_Person_Plurality] Where WorkPlace Like '%" + iPid.ToString() + "%'";
                    strSql8 = "Select Heaid From [bst_Headhunt_Job] Where WorkPlace Like '%" + iPid.ToString() + "%'";

                    strSql9 = "Select Camid From [bst_Campus_Account] Where LocusArea=" + iPid.ToString() + " or LocusCity=" + iPid.ToString();
                    strSql10 = "Select Mid   From [bst_Campus_Student] Where  WishWorkPlace Like '%" + iPid.ToString() + "%'";

                    strSql11 = "Select Traid From [bst_Train_Account] Where LocusArea=" + iPid.ToString() + " or LocusCity=" + iPid.ToString();
                    strSql12 = "Select Mid   From [bst_Train_Lesson] Where  LocusPlace Like '%" + iPid.ToString() + "%'";


                    // The || operator short-circuits, so the queries run in order only until the
                    // first one returns a row; any hit ends the request as described above.
                    if (bstData.ReaderFlag(strSql1) || bstData.ReaderFlag(strSql2) || bstData.ReaderFlag(strSql3) || bstData.ReaderFlag(strSql4) || bstData.ReaderFlag(strSql5) || bstData.ReaderFlag(strSql6) || bstData.ReaderFlag(strSql7) || bstData.ReaderFlag(strSql8) || bstData.ReaderFlag(strSql9) || bstData.ReaderFlag(strSql10) || bstData.ReaderFlag(strSql11) || bstData.ReaderFlag(strSql12))
                    {
                        Response.Write("<script>alert('该类别已被会员使用，暂时不能删除！');history.back(-1);</script>");
                        Response.End();
                    }

                    bstData.UpdateData("Delete [bst_System_Place] Where Pid=" + iPid.ToString());
                }
            }

            // Returns to the same parent and page. If the deletions shrank the page count,
            // Grd_Place falls back to page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString() + "?Parentid=" + strParentid + "&PageNo=" + txt_PageNo.Text.ToString());
        }
    }
}
