/*
 * Shows the details of one interview invitation in a popup window, identified by the Mid query
 * value and limited to the signed-in person. On the first view it sets the invitation's visit flag
 * to 1, which the invitation list then shows as read. Site settings are loaded before the record.
 * A missing record produces a short message and ends the response.
 */
namespace DranoVio.Resume
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using DranoVio.Components;

	public class Res_Job_ReadInvite : System.Web.UI.Page
	{
		public string pub_WebName;
        /// <summary>
        /// Loaded alongside the site name in GetSystem. Being public, the page markup can read it.
        /// </summary>
        public string pub_WebDomain;

        #region 系统调用对象
        Publics pub = new Publics();
        Database base_data = new Database();
        #endregion
        #region 控件代码

        protected System.Web.UI.WebControls.Label lbl_CompanyName;
		protected System.Web.UI.WebControls.Label lbl_InterviewDate;
		protected System.Web.UI.WebControls.Label lbl_JobName;
		protected System.Web.UI.WebControls.Label lbl_ChatPhone;
        protected System.Web.UI.WebControls.Label lbl_ChatAddr;
		protected System.Web.UI.WebControls.Label lbl_ChatDesc;
		protected System.Web.UI.WebControls.Label lbl_UpdateDate;

        #endregion
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                CheckUser();                            //检查个人是否登录
                GetSystem();                            //获取系统信息
                List_DataBind();                        //绑定邀请数据
            }
        }
        #region 检查是否登录 - void CheckUser ()
		// 检查是否登录
		private void CheckUser()
		{
            // Because this page runs in a popup, a missing session shows an alert and closes the
            // window instead of redirecting.
            if (Session["Perid"] == null || Session["perUsername"] == null)
			{
				Response.Write("<script>alert('请先登录到网站再进行该操作！');window.close();</script>");
				Response.End ();
			}
        }
        #endregion
        #region 获得网站信息
        private void GetSystem()
        {
            int id = 0;
            DranoVio.Components.Systems s = new DranoVio.Components.Systems();
            SqlDataReader dr = s.System_Parameter_Title(id.ToString());
            if (dr != null)
            {
                // A closed site writes CloseInfo and ends the response, after closing the reader.
                if (dr["WebState"].ToString() == "False")
                {
                    Response.Write(dr["CloseInfo"].ToString());
                    dr.Close();
                    Response.End();
                }
                pub_WebName = dr["WebName"].ToString();
                pub_WebDomain = dr["WebDomain"].ToString();

                dr.Close();
            }

        }
        #endregion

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

        #region 数据绑定 - void List_DataBind()
        /// <summary>
        /// Reads one invitation row, marks it visited if needed, and fills the labels with
        /// HTML-encoded values.
        /// </summary>
        void List_DataBind()
		{
			string sqlstr;
			string Mid="0";
            // Mid stays "0" unless the request carries a numeric value.
            if (Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString()))
                Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			if (Session["Perid"] == null || Session["perUsername"] == null)
				Response.Redirect("../Person/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString ());
			string Perid = Session["Perid"].ToString();
			string Username = Session["perUsername"].ToString();

			// Quotes in the username are doubled so they stay inside the SQL string literal. Perid
			// comes from the session as it stands.
			sqlstr = "Select * From [bsv_Person_Interview_List] Where Perid="+Perid+" And Username='"+Username.Replace("'", "''")+"' And Mid="+Mid;
            SqlDataReader dr = base_data.ReaderRow(sqlstr);
			if (dr != null)
			{
				// 如果为第一次浏览则更新消息
				if (dr["VisitSign"].ToString () == "0")
				{
					sqlstr = "Update [bst_Person_Interview] Set VisitSign=1 Where Perid="+Perid+" And Username='"+Username.Replace("'", "''")+"' And Mid="+Mid;
					base_data.UpdateData (sqlstr);
				}
                
				lbl_CompanyName.Text = "<a href=../Html/Company/" + HttpUtility.HtmlEncode(dr["Comid"].ToString()) + ".html target=_blank class=uline>" + HttpUtility.HtmlEncode(dr["CompanyName"].ToString()) + "</a>";
                lbl_JobName.Text = "<a href=../Html/JobDetail/" + HttpUtility.HtmlEncode(dr["Jobid"].ToString()) + ".html target=_blank class=uline>" + HttpUtility.HtmlEncode(dr["JobName"].ToString()) + "</a>";
                lbl_InterviewDate.Text = HttpUtility.HtmlEncode(dr["InterviewDate"].ToString());
				lbl_ChatAddr.Text = HttpUtility.HtmlEncode(dr["ChatAddr"].ToString ());
				lbl_ChatPhone.Text = HttpUtility.HtmlEncode(dr["ChatPhone"].ToString ());
				// Only the date part of UpdateDate is shown, formatted for the server's culture.
				lbl_UpdateDate.Text = Convert.ToDateTime (dr["UpdateDate"].ToString ()).ToShortDateString ();

				string str;
				str = dr["ChatDesc"].ToString ();
                if (str.Length > 0)
                {
					// The text is encoded before newlines become <br>, so only those tags reach
					// the page as markup.
					str = HttpUtility.HtmlEncode(str).Replace ("\n","<br>");
					lbl_ChatDesc.Text = str;
				}
				else
					lbl_ChatDesc.Text = "--";
				// 关闭数据读取器
				dr.Close (); 
            }
			else
			{
				// A null reader means no invitation matched this person and Mid.
				Response.Write ("没有找到该信息！");
				Response.End ();
			}
        }
        #endregion
    }
}
