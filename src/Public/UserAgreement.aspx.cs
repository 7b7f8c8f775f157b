/*
 * On first load, reads the site parameter record with id 0 and exposes WebName and WebDomain
 * through public fields for the page markup. If the site is marked closed, it writes the close
 * message and ends the response.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.Public
{
    public class UserAgreement : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_WebDomain;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                PageLoadEvent();
            }
        }

        /// <summary>
        /// 页面初始事件
        /// </summary>
		private void PageLoadEvent()
		{
			int PubID=0;

			//获取网站的参数
			Components.Systems ClsSystem = new Components.Systems();
			// The caller checks for null, so a missing parameter record leaves both fields null
			// and the page still renders.
			SqlDataReader SqlReader = ClsSystem.System_Parameter_Title(PubID.ToString());
			if (SqlReader != null)
			{
				//读取网站的参数
				if (SqlReader["WebState"].ToString() == "False")
				{
					Response.Write(SqlReader["CloseInfo"].ToString());
					// The reader is closed before Response.End, because End stops the rest of this
					// method.
					SqlReader.Close();
					Response.End();
				}
				//传递参数
				pub_WebName = SqlReader["WebName"].ToString();
				pub_WebDomain = SqlReader["WebDomain"].ToString();

				SqlReader.Close();
			}
		}
    }
}
