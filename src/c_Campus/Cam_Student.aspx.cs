/*
 * Shows the graduates of the signed-in campus account twenty per page, and deletes the ones
 * ticked. Page_Load checks Subid. On first load it then runs the login check, loads site settings,
 * binds the list and adds a confirm prompt to the delete button. StudentList_Bind wraps the view
 * from Campus_Student_List in a PagedDataSource, taking the page number from the PageNo query
 * parameter. Student_ItemDataBound turns coded columns into display text for each row.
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

namespace DranoVio.c_Campus
{
    public class Cam_Student : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        private DranoVio.Components.Publics      xPublic    = new DranoVio.Components.Publics();
        private DranoVio.Components.CampusDB     xCampus    = new DranoVio.Components.CampusDB();
        private DranoVio.Components.Database     xDatabase  = new DranoVio.Components.Database();
        private DranoVio.Components.Systems      xSystem    = new DranoVio.Components.Systems ();

        protected System.Web.UI.WebControls.Label lbl_Page;
        protected System.Web.UI.WebControls.HyperLink hyl_First;
        protected System.Web.UI.WebControls.HyperLink hyl_Prev;
        protected System.Web.UI.WebControls.Label lbl_CutPage;
        protected System.Web.UI.WebControls.HyperLink hyl_Next;
        protected System.Web.UI.WebControls.HyperLink hyl_Last;
        protected System.Web.UI.WebControls.Button btn_Delete;
        protected System.Web.UI.WebControls.DataList lit_Student;

        private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["Subid"]==null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();

                if (! Page.IsPostBack)
                {
                    Power_Check ();
                    SystemInfo_Get ();
                    StudentList_Bind ();
                    // The confirm runs in the browser before the postback; returning false from
                    // onclick cancels the submit.
                    btn_Delete.Attributes.Add("onclick","return confirm('确认删除选中的记录？')");
                }
            }
		}

        #region 权限验证

        private void Power_Check ()
        {
            if (Session["Camid"]==null || Session["camUsername"]==null)
                Response.Redirect ("../c_Campus/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
        }
        #endregion

        //系统配置信息<取标题>
        private void SystemInfo_Get()
        {
            Components.Systems xSystem = new Components.Systems ();
            SqlDataReader reader = xSystem.System_Parameter_Title (pub_Subid);

            if(reader != null) 
            {
                if (reader["WebState"].ToString()=="False")
                {
                    Response.Write (reader["CloseInfo"].ToString());
                    reader.Close ();
                    Response.End ();
                }

                pub_WebName   = reader["WebName"].ToString();
                pub_WebDomain = reader["WebDomain"].ToString();

                reader.Close ();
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
        #endregion

        private void StudentList_Bind ()
        {
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect ("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

            string xCamid       = Session["Camid"].ToString ();
            string xCamUserName = Session["camUsername"].ToString ();
            DataView xView      = xCampus.Campus_Student_List (xCamid,xCamUserName);
			PagedDataSource xPage= new PagedDataSource();
			int    xPageNo;

			xPage.DataSource  = xView;
			xPage.AllowPaging = true;
			xPage.PageSize    = 20;
			
			// A missing, empty or non-numeric PageNo means page 1.
			if (Request.Params["PageNo"] != null)
			{
				if (Request.Params["PageNo"].ToString()!="" && xPublic.IsNumeric(Request.Params["PageNo"].ToString()))
					xPageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());
				else 
					xPageNo = 1;
			}
			else 
			{
				xPageNo = 1;
			}

			// The upper clamp runs before the lower one, so if PageCount is 0 the page first drops
			// to 0 and is then raised back to 1. For example, 45 rows give 3 pages, so PageNo=5
			// becomes 3 and CurrentPageIndex becomes 2.
			if (xPageNo > xPage.PageCount)
				xPageNo = xPage.PageCount;
			if (xPageNo < 1)
				xPageNo = 1;
			xPage.CurrentPageIndex = xPageNo -1;

            lbl_Page.Text = "毕业生："+xView.Count.ToString()+" 位，共 "+xPage.PageCount.ToString()+" 页";
			
			lbl_CutPage.Text = "<<b>" +  xPageNo.ToString() + "</b>>";

			// The first and previous links get a URL only when not on the first page, and the next
			// and last links only when not on the last. At either end those links have no target.
			if (!xPage.IsFirstPage)
			{
				hyl_First.NavigateUrl  = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
				hyl_Prev.NavigateUrl   = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(xPageNo-1);
			}


			if (!xPage.IsLastPage)
			{
				hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(xPageNo+1);
				hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + xPage.PageCount.ToString ();
			}

            // The DataList binds to the paged source, so only the current page's rows become items
            // and DataKeys.
            lit_Student.DataSource = xPage;
            lit_Student.DataBind ();
            xView.Dispose ();
        }

        protected void Student_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            // Header, footer and separator items have no data row, so only item and alternating
            // item rows are filled.
            if (e.Item.ItemType == ListItemType.Item ||e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Sex     = (Label)e.Item.FindControl("lbl_Sex");
                Label lbl_Degree  = (Label)e.Item.FindControl("lbl_Degree");
                Label lbl_Flag    = (Label)e.Item.FindControl("lbl_Flag");
                
                // Sex, degree and flag are read by position as the fifth, sixth and ninth columns
                // of the list view. A change to the column order of Campus_Student_List must be
                // matched here.
                string xSex    = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                string xDegree = ((DataRowView)e.Item.DataItem).Row.ItemArray[5].ToString();
                string xFlag   = ((DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                lbl_Sex.Text    = xPublic.Person_Sex (xSex);
                lbl_Degree.Text = xSystem.System_Degree_Read (xDegree,"1");

                // A flag of "1" shows a tick; any other value shows a red cross.
                if (xFlag=="1")
                {
                    lbl_Flag.Text   = "√";
                }
                else
                {
                    lbl_Flag.Text   = "×";
                    lbl_Flag.ForeColor = System.Drawing.Color.Red;
                }

            }
        }

        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
			// The session may expire before the delete postback, so the login check is repeated.
			if (Session["Camid"]==null || Session["camUsername"]==null)
				Response.Redirect ("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string xCamid  = Session["Camid"].ToString ();

            // Items and DataKeys hold only the current page's rows and line up by index. Each
            // ticked row is deleted through Campus_Student_Delete with the session Camid.
            for(int i=0;i<lit_Student.Items.Count;i++)
            {
                int      xStuid  = Convert.ToInt32(lit_Student.DataKeys[i]);
                CheckBox chk_Stu = (CheckBox)lit_Student.Items[i].FindControl("chk_Mid");
                    
                if (chk_Stu.Checked)
                    xCampus.Campus_Student_Delete (xCamid,xStuid.ToString());
            }

            // Redirecting to the bare path drops PageNo, so the list reloads at page 1 without the
            // deleted rows.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
    }
}
