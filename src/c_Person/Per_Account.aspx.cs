/*
 * Shows the signed-in job seeker's account details. On the first request it needs Session["Subid"]
 * (or goes to the site index) and both Perid and perUsername (or goes to Login with a Prevurl
 * pointing back here). It then checks the site's open state and binds Person_Account_Read for the
 * session's Perid to lit_Account. Each bound row gets a membership-level label.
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

using DranoVio.Components;

namespace DranoVio.c_Person
{
    public class Per_Account : Page
    {
        public string pub_WebName, pub_Subid;
        protected DataList lit_Account;

        private Publics dbo = new Publics();
        private PersonDB per = new PersonDB();

        /* 初始化加载 */
        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
            if (!this.Page.IsPostBack)
            {
                Check_session();         //验证
                Web_Parameter_Title();   //网站参数及标题
                Person_Account();
            }

        }

        /* 验证sessionPerid是否为空 */
        private void Check_session()
        {
            // Prevurl=Per_Account.aspx has no colon, so Login's IsLocalUrl accepts it and returns
            // the user here after signing in.
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=Per_Account.aspx");
        }

        /* 网站参数及标题 */
        private void Web_Parameter_Title()
        {
            Systems bll = new Systems();
            SqlDataReader myReader = bll.System_Parameter_Title(pub_Subid);
            // As on the other pages, a closed site writes CloseInfo and ends the response before
            // the account is read.
            if (myReader != null)
            {
                if (myReader["WebState"].ToString() == "False")
                {
                    Response.Write(myReader["CloseInfo"].ToString());
                    myReader.Close();
                    Response.End();
                }
                pub_WebName = myReader["WebName"].ToString();
                myReader.Close();
            }
        }

        /* 账户信息 */
        private void Person_Account()
        {
            /* 判断Perid是否为空 */
            if (Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath);
            // Reaching here means both session keys are set, because the redirect above ends the
            // request. That earlier fallback passes CurrentExecutionFilePath, an app-rooted path
            // starting with one '/', which IsLocalUrl also accepts.
            string perid = Session["Perid"].ToString();

            DataView myDataSet = new DataView();
            myDataSet = per.Person_Account_Read(perid);

            lit_Account.DataSource = myDataSet;
            lit_Account.DataBind();
        }

        /* 会员等级判断 */
        protected void Account_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                Label UserLevel = (Label)e.Item.FindControl("lbl_UserLevel");
                // Column 7, the eighth field of Person_Account_Read's result, is read as the
                // review flag. "1" adds the full-member text; any other value, empty included,
                // adds the pending-review text. Both are appended to whatever text the label
                // already holds.
                string Check = ((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[7].ToString();
                if (Check == "1")
                    UserLevel.Text = UserLevel.Text + "<font color=#ff0000>正式会员</font>";
                else
                    UserLevel.Text = UserLevel.Text + "<font color=#ff0000>待审核会员</font>";
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
