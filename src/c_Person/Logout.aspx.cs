/*
 * Signs a job seeker out on a first request and sends the browser elsewhere, leaving nothing to
 * render. It clears Perid and perUsername but keeps Subid, so the chosen site survives. When the
 * site's BbsFlag is "1" and a Username parameter is present, that name, after ReplaceString, is
 * also logged out of the forum. The redirect target is Prevurl when IsLocalUrl accepts it,
 * otherwise the person section's root.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Person
{
    public class Logout : Page
    {
        public string pub_Subid;

        private Publics dbo = new Publics();
        Systems bll = new Systems();

        /* 初始化加载 */
        private void Page_Load(object sender, EventArgs e)
        {
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
            pub_Subid = Session["Subid"].ToString();
            if (!this.Page.IsPostBack)
            {
                string urlreferrer;
                string tmpsubid = pub_Subid;
                Session["Perid"] = null;
                Session["perUsername"] = null;
                string bbsflag = bll.System_Parameter_BbsFlag(tmpsubid.ToString());
                // The forum logout uses the Username request parameter, not the cleared session
                // name.
                if (bbsflag == "1" && Request.Params["Username"] != null)
                {
                    string tmpUsername = dbo.ReplaceString(Request.Params["Username"].ToString());
                    Discuz_User bbsuser = new Discuz_User();
                    bbsuser.Logout(tmpUsername);
                }
                if (Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
                    urlreferrer = Request.Params["Prevurl"].ToString();
                else
                {
                    urlreferrer = "../c_Person/";
                }
                Response.Redirect(urlreferrer); //转向上页面
            }
        }

        /// <summary>
        /// Same rules as Login.IsLocalUrl; a change to what counts as local should be made in both
        /// copies.
        /// </summary>
        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || char.IsWhiteSpace(url[0]) || char.IsControl(url[0])) return false;
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
            int colon = url.IndexOf(':');
            int end = url.IndexOfAny(new char[] { '/', '?', '#' });
            return colon < 0 || (end >= 0 && end < colon);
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
