/*
 * Lists the training lessons of the signed-in training account, 20 per page, and deletes the rows
 * whose checkboxes are ticked. Every request needs a Subid in session. On the first GET, Page_Load
 * checks the login, reads the site settings and binds the list. The page number comes from the
 * PageNo query value. Lesson_ItemDataBound turns two raw columns of each row into display text. On
 * postback, btn_Delete_Click relies on the DataList having been rebuilt from view state, so item
 * checkboxes and DataKeys line up by index.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Discuz.Forum;
using Discuz.Config;

namespace DranoVio.c_Train
{
    public class Tra_Lesson : System.Web.UI.Page
    {
        #region 变量
        /// <summary>
        /// Filled by Get_Web_Parameter from the site settings row for pub_Subid.
        /// </summary>
        public String pub_WebName;
        public String pub_Subid;
        public String pub_WebDomain;

        protected Label lbl_Page;
        protected HyperLink hyl_First;
        protected HyperLink hyl_Prev;
        protected Label lbl_CutPage;
        protected HyperLink hyl_Next;
        protected HyperLink hyl_Last;
        protected Button btn_Delete;
        protected DataList lit_Lesson;

        DranoVio.Components.Publics Pub = new DranoVio.Components.Publics();
        DranoVio.Components.TrainDB Train = new DranoVio.Components.TrainDB();
        DranoVio.Components.Database myDB = new DranoVio.Components.Database();
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
			// Without a Subid no other step runs: the visitor goes back to the site index.
			if(Session["Subid"]==null) { Response.Redirect("../Index.aspx"); return; }
			else pub_Subid=Session["Subid"].ToString();

            // Binding happens only on the first request, so a delete postback keeps the posted
            // checkbox states instead of rebinding over them.
            if (!Page.IsPostBack)
            {
                Check_Privage();
                Get_Web_Parameter();
                Load_Lesson();
                
                // The browser confirm returning false cancels the delete postback.
                btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选中的记录？')");
            }
        }

        #region 取得权限
        void Check_Privage()
        {
            if (Session["Traid"] == null || Session["traUsername"] == null)
            {
                // The current path goes in PrevUrl so the login page can send the user back here.
                Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        #endregion

        #region 取得网站首页标题
        void Get_Web_Parameter()
        {
            DranoVio.Components.Systems Systems = new DranoVio.Components.Systems();
            System.Data.SqlClient.SqlDataReader dr_SysInfo = Systems.System_Parameter_Title(pub_Subid);
            if (dr_SysInfo != null)
            {
                // A WebState of "False" means the site is closed: the close message is the whole
                // response, and Response.End stops the page.
                if (dr_SysInfo["WebState"].ToString() == "False") { Response.Write(dr_SysInfo["CloseInfo"].ToString()); dr_SysInfo.Close(); Response.End(); return; }
                pub_WebName = dr_SysInfo["WebName"].ToString();
                pub_WebDomain = dr_SysInfo["WebDomain"].ToString();
                dr_SysInfo.Close();
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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

        #region 加载课件列表函数
        void Load_Lesson()
        {
            if (Session["Traid"] == null || Session["traUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            String Traid = Session["Traid"].ToString();
            String Username = Session["traUsername"].ToString();

            System.Data.DataView T_Lesson = Train.Train_Lesson_List(Traid, Username);

            PagedDataSource objPds = new PagedDataSource();

            objPds.DataSource = T_Lesson;
            objPds.AllowPaging = true;
            objPds.PageSize = 20;

            int CurPage;
            // A missing, empty or non-numeric PageNo falls back to page 1.
            if (Request.Params["PageNo"] != null)
            {
                if (Request.Params["PageNo"].ToString() != "" && Pub.IsNumeric(Request.Params["PageNo"].ToString()))
                {
                    CurPage = Convert.ToInt32(Request.Params["PageNo"].ToString());
                }
                else
                {
                    CurPage = 1;
                }
            }
            else
            {
                CurPage = 1;
            }
            // The upper clamp runs before the lower one so an empty list ends on page 1. For
            // example, 45 lessons give PageCount 3, so PageNo=7 becomes 3; with 0 lessons
            // PageCount is 0, CurPage becomes 0, then 1.
            if (CurPage > objPds.PageCount)
                CurPage = objPds.PageCount;
            if (CurPage < 1)
                CurPage = 1;
            // PagedDataSource counts pages from zero.
            objPds.CurrentPageIndex = CurPage - 1;

            lbl_Page.Text = "课程：" + T_Lesson.Count + " 条，共 " + objPds.PageCount + " 页";
            lbl_CutPage.Text = "<<b>" + CurPage + "</b>>";

            // On the first or last page these links get no NavigateUrl, so they render without a
            // target.
            if (!objPds.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage - 1);
            }
            if (!objPds.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(CurPage + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + objPds.PageCount;
            }

            lit_Lesson.DataSource = objPds;
            lit_Lesson.DataBind();

            T_Lesson.Dispose();
        }

        /// <summary>
        /// Header, footer and separator items carry no data row, so only Item and AlternatingItem
        /// are formatted.
        /// </summary>
        protected void Lesson_ItemDataBound(Object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Label lbl_Property = (Label)e.Item.FindControl("lbl_Property");
                Label lbl_Flag = (Label)e.Item.FindControl("lbl_Flag");
                // Columns are read by position (5th and 9th), so this depends on the column order
                // returned by Train_Lesson_List.
                String Property = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                String Flag = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[8].ToString();

                lbl_Property.Text = Pub.Train_Property(Property);
                // Only the exact string "1" shows a check mark. Any other value shows a red cross.
                if (Flag == "1")
                {
                    lbl_Flag.Text = "√";
                }
                else
                {
                    lbl_Flag.Text = "×";
                    lbl_Flag.ForeColor = System.Drawing.Color.Red;
                }

            }
        }
        #endregion

        #region 删除选中课件
        protected void btn_Delete_Click(object sender, System.EventArgs e)
        {
            if (Session["Traid"] == null || Session["traUsername"] == null)
            {
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            String Traid = Session["Traid"].ToString();
            String Username = Session["traUsername"].ToString();

            // DataKeys[i] and Items[i] refer to the same row, and each checked row is deleted by
            // its own call.
            for (int i = 0; i < lit_Lesson.Items.Count; i++)
            {
                int Mid = Convert.ToInt32(lit_Lesson.DataKeys[i]);
                CheckBox chk_Mid;
                chk_Mid = (CheckBox)lit_Lesson.Items[i].FindControl("chk_Mid");
                if (chk_Mid.Checked == true)
                {
                    Train.Train_Lesson_Delete(Traid, Username, Mid.ToString());
                }
            }

            // The redirect drops PageNo, so after deleting, the list reopens on page 1.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        #endregion
    }
}
