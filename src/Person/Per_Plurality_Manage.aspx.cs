/*
 * Lists the logged-in person's plurality records in a DataList that shows 20 rows per page. The
 * person can delete one row, or delete or refresh every checked row on the current page. On the
 * first request, Page_Load checks the session, loads site information (ending the response if the
 * site is closed) and binds the list. Later postbacks arrive through the list's ItemCommand or the
 * two buttons. Each handler reads Perid and perUsername from the session and passes both, with a
 * record id taken from the list's DataKeys by item position, to the PluralityDB component.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;

namespace DranoVio.Person
{
    public partial class Per_Plurality_Manage : System.Web.UI.Page
    {
        /// <summary>
        /// Site name set by WebLogo; it stays null when no site parameter reader is returned.
        /// </summary>
        public string pub_WebName;
        Components.Publics Publics = new Components.Publics();
        Components.Database DBConn = new Components.Database();
        Components.PluralityDB Plurality = new Components.PluralityDB();
        private void Page_Load(object sender, EventArgs e)
        {
            // Binding happens only on the first request; on postbacks the DataList keeps its items
            // from view state, and the handlers read those items by index.
            if (!IsPostBack)
            {
                // The session check runs first because Response.Redirect ends the request, so no
                // data is read for a visitor who lacks either session key.
                Per_Load();
                WebLogo();          //站点LOGO信息
                BindJobInfo();      //职位列表
                btn_Delete.Attributes.Add("onclick", "return confirm('职位删除后将无法恢复，确认删除？')");
            }
        }
        private void Per_Load()   //加载判断
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
        }
        private void WebLogo()    //网站信息
        {
            // Site parameters are always looked up with id 0, passed as the string "0".
            int pub_WebId = 0;
            Components.Systems System = new Components.Systems();
            SqlDataReader oSDR = System.System_Parameter_Title(pub_WebId.ToString());
            if (oSDR != null)
            {
                // When WebState reads "False", the closing text replaces the page and Response.End
                // stops all later work, including binding the list.
                if (oSDR["WebState"].ToString() == "False")
                {
                    Response.Write(oSDR["CloseInfo"].ToString());
                    oSDR.Close();
                    Response.End();
                }
                pub_WebName = oSDR["WebName"].ToString();
                // The reader is closed only when it was returned; a closed site closes it above,
                // before Response.End stops the page.
                oSDR.Close();
            }
        } 
        protected override void OnInit(EventArgs e)
        {
            // Page_Load is attached to the Load event here, before base.OnInit runs.
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        void BindJobInfo()
        {
            // The session check is repeated because ItemCommand also calls this method on
            // postbacks.
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string pub_Perid = Session["Perid"].ToString();
            string pub_Username = Session["perUsername"].ToString();
            DataView DV = Plurality.Person_Plurality_List(pub_Perid, pub_Username);
            PagedDataSource PDS = new PagedDataSource();    //指定要分页显示的列表
            PDS.DataSource = DV;
            PDS.AllowPaging = true;                         //启用分页
            PDS.PageSize = 20;                              //每页显示条数
            int pub_PageNo;
            // A missing, empty or non-numeric PageNo falls back to page 1.
            if (Request.Params["PageNo"] != null)
                if (Request.Params["PageNo"].ToString() != "" && Publics.IsNumeric(Request.Params["PageNo"].ToString()) == true)
                    pub_PageNo = Convert.ToInt32(Request.Params["PageNo"].ToString());  //当前页
                else
                    pub_PageNo = 1;
            else
                pub_PageNo = 1;
            // Clamps a page past the end: with 45 rows at 20 per page PageCount is 3, so PageNo=9
            // becomes 3 and CurrentPageIndex becomes 2. The PageCount > 0 test keeps a zero count
            // from setting the page to 0.
            if (pub_PageNo > PDS.PageCount && PDS.PageCount > 0) pub_PageNo = PDS.PageCount;
            PDS.CurrentPageIndex = pub_PageNo - 1;
            lbl_Page.Text = "职位：" + DV.Count + " 条，共 " + PDS.PageCount + " 页";
            lbl_CutPage.Text = "<<b>" + pub_PageNo + "</b>>";

            // Navigation URLs are set only when a neighbouring page exists, and they carry only
            // the current path and PageNo.
            if (!PDS.IsFirstPage)
            {
                hyl_First.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=1";
                hyl_Prev.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pub_PageNo - 1);
            }
            if (!PDS.IsLastPage)
            {
                hyl_Next.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + Convert.ToString(pub_PageNo + 1);
                hyl_Last.NavigateUrl = Request.CurrentExecutionFilePath.ToString() + "?PageNo=" + PDS.PageCount;
            }
            lit_JobList.DataSource = PDS;
            lit_JobList.DataBind();
            DV.Dispose();
        }
        protected void JobList_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) //绑定数据
            {
                Label lbl_flag = (Label)e.Item.FindControl("lbl_JobFlag");          //审核标记
                Label lbl_com = (Label)e.Item.FindControl("lbl_EndDate");           //到期时间
                LinkButton lbn_Delete = (LinkButton)e.Item.FindControl("lbn_Delete");//删除按钮
                lbn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录！')");
                string AutoDay, Flag;
                // Columns are read by position in the row: 4 is a day count, 6 decides the status
                // mark, and 7 is the start date for the end-date calculation.
                string pub_AutoDay = ((DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
                AutoDay = ((DataRowView)e.Item.DataItem).Row.ItemArray[6].ToString();
                Flag = ((DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                //职位状态
                if (AutoDay == "1")
                    lbl_flag.Text = "√";
                else
                {
                    lbl_flag.Text = "×";
                    lbl_flag.ForeColor = Color.Red;
                }
                //执位到期时间
                if (pub_AutoDay == "0")
                    lbl_com.Text = "<font color=#777777>(长期有效)</font>";
                else
                    lbl_com.Text = Convert.ToDateTime(Flag).AddDays(Convert.ToInt32(pub_AutoDay)).ToShortDateString();
            }
        }

        //操作按钮命令
        protected void JobList_ItemCommand(object sender, DataListCommandEventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string pub_Perid = Session["Perid"].ToString();
            string pub_Username = Session["perUsername"].ToString();
            // The clicked row's ItemIndex picks its entry in DataKeys, which gives the record id.
            int pub_Pluid = Convert.ToInt32(lit_JobList.DataKeys[e.Item.ItemIndex].ToString()); //获取职位ID

            string pub_Type = e.CommandName.ToString();
            switch (pub_Type)
            {
                // Only "Delete" changes data; any other command just rebinds.
                case "Delete":	//删除信息
                    Plurality.Person_Plurality_Delete(pub_Perid, pub_Username, pub_Pluid);
                    break;
            }
            // Rebinding reloads the rows from the component so a deleted row disappears; the page
            // number is read again from the request's PageNo.
            BindJobInfo();
        }
        //批量删除
        protected void btn_Delete_Click(object sender, EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string pub_Perid = Session["Perid"].ToString();
            string pub_Username = Session["perUsername"].ToString();
            // Walks only the items on the current page, and DataKeys[i] and Items[i] refer to the
            // same row.
            for (int i = 0; i < lit_JobList.Items.Count; i++)
            {
                int pub_Pluid = Convert.ToInt32(lit_JobList.DataKeys[i]);                       //获取职位ID
                CheckBox chk_Pluid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");   //获取选中状态
                if (chk_Pluid.Checked == true)
                    Plurality.Person_Plurality_Delete(pub_Perid, pub_Username, pub_Pluid);      //批量删除记录
            }
            // Redirecting to the bare path reloads the list at page 1 and replaces the postback,
            // so reloading the browser does not resend the delete.
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
        //职位刷新
        protected void btn_Refresh_Click(object sender, EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string pub_Perid = Session["Perid"].ToString();
            string pub_Username = Session["perUsername"].ToString();
            for (int i = 0; i < lit_JobList.Items.Count; i++)
            {
                int pub_Pluid = Convert.ToInt32(lit_JobList.DataKeys[i]);                       //获取职位ID
                CheckBox chk_Pluid = (CheckBox)lit_JobList.Items[i].FindControl("chk_Pluid");   //获取选中状态
                // Same loop as the batch delete, but each checked record goes to the refresh call
                // instead.
                if (chk_Pluid.Checked == true)
                    Plurality.Person_Plurality_Refresh(pub_Perid, pub_Username, pub_Pluid);     //批量刷新记录
            }
            Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
     }
}
