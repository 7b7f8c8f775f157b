/*
 * Prepares the job-post search form. Page_Load requires a Subid in session, and on the first GET
 * it checks the company login, reads site settings and fills the job-type and work-place lists.
 * This class does not run the search itself, and postbacks only repeat the Subid check.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.c_Company
{
    public class Com_Plurality_Search : System.Web.UI.Page
    {
        #region 声明部份

        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_Subid;

        protected DropDownList ddl_JobType;
        protected DropDownList ddl_PublishDate;
        protected TextBox txt_Key;
        protected DropDownList ddl_WorkPlace;

        private Database Data = new Database();

        #endregion

        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A missing Subid sends the user to the site index; the one-argument Response.Redirect
            // ends the request.
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                if (!Page.IsPostBack)
                {
                    //检查登录
                    Check_UserLogin();
                    //站点信息
                    Read_Webinfo();
                    //绑定职位类别
                    BindJobType();
                    //绑定职位地区
                    BindArea();
                }
            }
        }
        #endregion

        #region OnInit初始化

        override protected void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        #endregion

        #region 检测用户登陆

        private void Check_UserLogin()
        {
            if (Session["Comid"] == null || Session["comUsername"] == null)
            {
                // Redirects to login with the current path passed as Prevurl.
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        #endregion

        #region 读取站点基本信息

        private void Read_Webinfo()
        {
            DranoVio.Components.Systems GetInfo = new DranoVio.Components.Systems();
            SqlDataReader objResult = GetInfo.System_Parameter_Title(pub_Subid);
            if (objResult != null)
            {
                // A WebState of "False" shows the stored closing text and ends the request before
                // the site name and domain are read.
                if (objResult["WebState"].ToString() == "False")
                {
                    Response.Write(objResult["CloseInfo"].ToString());
                    objResult.Close();
                    Response.End();
                }
                pub_WebName = objResult["WebName"].ToString();
                pub_WebDomain = objResult["WebDomain"].ToString();
                objResult.Close();
            }
        }
        #endregion

        #region 绑定职位类型

        private void BindJobType()
        {
            // Job types are appended in Orderid order, with cnName as text and Mid as value.
            string SqlStr = "Select Mid,cnName From [bst_System_Plurality] Order By Orderid Asc";
            SqlDataReader Dr = Data.ReaderRows(SqlStr);
            while (Dr.Read())
            {
                ddl_JobType.Items.Add(new ListItem(Dr["cnName"].ToString(), Dr["Mid"].ToString()));
            }
            Dr.Close();
        }
        #endregion

        #region 绑定工作区域

        private void BindArea()
        {
            // Unlike the publish and update pages, this area list takes only top-level places
            // whose Pid is above 1000, and it is filled from a reader instead of a bound DataView.
            string SqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
            SqlDataReader Dr = Data.ReaderRows(SqlStr);
            while (Dr.Read())
            {
                ddl_WorkPlace.Items.Add(new ListItem(Dr["cnPlaceName"].ToString(), Dr["Pid"].ToString()));
            }
            Dr.Close();
        }
        #endregion
    }
}
