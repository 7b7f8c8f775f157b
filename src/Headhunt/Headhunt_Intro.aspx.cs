/*
 * Renders a headhunting service introduction page. On the first request it reads the site
 * configuration for subid 0, and if the site is switched off it writes the closure message and
 * stops. Otherwise it fills three DataLists with the latest jobs, the contact details and the
 * introduction text. Page_Load runs these steps in a fixed order, and ReadSystem goes first so
 * that a closed site never reaches the data queries. Postbacks repeat none of the binding.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;
using Discuz.Common;
using Discuz.Common.Generic;
using Discuz.Forum;
using Discuz.Entity;

namespace DranoVio.Headhunt
{
	public class Service_Intro : System.Web.UI.Page
	{
        public string pub_WebName = "";
        public string pub_WebDomain = "";

        protected System.Web.UI.WebControls.DataList lit_Contact;
        protected System.Web.UI.WebControls.DataList lit_Job_New;
        protected System.Web.UI.WebControls.DataList lit_ServiceDesc;

        Publics bll = new Publics();
        Offices of = new Offices();
        Database dt = new Database();
        HeadhuntDB hb = new HeadhuntDB();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                ReadSystem();//读取网站标题等配置
                bindJob_New();//最新职位
                BindContact();//联系我们
                BindIntro();
            }
    
        }


        /// <summary>
        /// 读取网站标题等配置
        /// </summary>
        private void ReadSystem()
        {
            int subid = 0;

            Systems ss = new Systems();
            System.Data.SqlClient.SqlDataReader dr = ss.System_Parameter_Title(subid.ToString());
            if (dr != null)
            {
                // The column is compared as text, so only a value whose string form is exactly
                // "False" closes the site. Response.End stops the request here, so nothing after
                // this call runs, including the binding that follows in Page_Load.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());

                    dr.Close();
                    Response.End();
                }

                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();


                dr.Close();//关闭数据流
            }

        }

        /// <summary>
        /// 绑定联系方式
        /// </summary>
        private void BindContact()
        {
            string s;
            s = "0";
            string strSql;
            // Subid is fixed at "0", the same value ReadSystem passes as its subid.
            strSql = "Select Phone,Fax,Email From [bst_System_Parameter] Where Subid=" + s.ToString();

            DataView myDataView = dt.ReaderDataView(strSql);
            lit_Contact.DataSource = myDataView;
            lit_Contact.DataBind();
            myDataView.Dispose();	//释放资源
        }

        /// <summary>
        /// 绑定网站介绍
        /// </summary>
        private void BindIntro()
        {
            string s;
            s = "0";
            string strSql;
            strSql = "Select Headhunt_Intro From [bst_System_About] Where Subid=" + s.ToString();

            DataView myDataView = dt.ReaderDataView(strSql);
            lit_ServiceDesc.DataSource = myDataView;
            lit_ServiceDesc.DataBind();
            myDataView.Dispose();	//释放资源
        }


        /// <summary>
        /// 绑定最新职位
        /// </summary>
        private void bindJob_New()
        {

            // At most 8 rows are returned, newest UpdateDate first. Left(JobName,15) trims names
            // in SQL, so a 40-character title is shown as its first 15 characters.
            string strSql="Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";

            DataView myDataView = dt.ReaderDataView(strSql);
            lit_Job_New.DataSource = myDataView;
            lit_Job_New.DataBind();
            myDataView.Dispose();	//释放资源
        }

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is subscribed to Load before
		/// the page raises that event.
		/// </summary>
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
	}
}
