/*
 * Resolves a user name from the request to that user's profile page, checking personal accounts
 * first and company accounts second. A personal match redirects to the resume view by Perid, and a
 * company match redirects to a static HTML page named by Comid. If neither matches, the page shows
 * an alert and closes the window.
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

namespace DranoVio.Video.Room 
{
	public class UserInfo : System.Web.UI.Page
	{
        Publics pub = new Publics();
        Database bdo = new Database();

        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        private void Page_Load(object sender, System.EventArgs e)
		{            
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
                To_Info();
			}
		}

        private void To_Info()
        {
            string strSql;
            string username = "";
            if (Request.Params["Username"] != null)
            {
                username = pub.ReplaceString(Request.Params["Username"].ToString());
            }
            // Single quotes are doubled because the name is placed inside a quoted SQL string
            // literal, so O'Neil becomes O''Neil.
            username = username.Replace("'", "''");

            strSql ="Select Perid From [bst_Person_Account] Where Username='" + username + "'";
            SqlDataReader RS = bdo.ReaderRow(strSql);
            // A null reader from ReaderRow is treated as no account. Response.Redirect ends the
            // response, so a personal match never reaches the company query.
            if (RS != null)
            {
                string perid = RS["Perid"].ToString();
                RS.Close();
                Response.Redirect("../../Resume/Browse/ResumeFind.aspx?Perid=" + perid + "");
            }

            strSql ="Select Comid From [bst_Company_Account] Where Username='" + username + "'";
            RS = bdo.ReaderRow(strSql);
            if (RS != null)
            {
                string comid = RS["Comid"].ToString();
                RS.Close();
                Response.Redirect("../../Html/Company/" + comid + ".html");
            }
            else
            {
                // Reached only when neither table holds the name, including when no Username
                // parameter was sent and the name is empty.
                Response.Write("<script>alert('没有找到您指定的信息！');window.close();</script>");
                Response.End();
            }
        }
	}
}
