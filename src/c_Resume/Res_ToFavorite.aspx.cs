/*
 * Saves one or more jobs as favorites of the logged-in person and answers with a script alert.
 * Page_Load settles the subsystem id, and on the first request only, PageControl_Load reads the
 * site parameters and PageData_Load does the saving. For each numeric id in the comma-separated
 * Jobid parameter, PageData_Load looks up the job's company and either refreshes an existing
 * favorite or adds a new one. Prev decides whether the alert steps back in history or closes the
 * window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DranoVio.Components;

namespace DranoVio.c_Resume
{
    /// <summary>
    /// Res_ToFavorite 的摘要说明。
    /// </summary>
    public class Res_ToFavorite : System.Web.UI.Page
    {
        public string pub_WebName;
        public string pub_Subid;  //网站栏目Id
        Publics DllPublic = new Publics();
        Database DBcon = new Database();
        ResumeDB DBRes = new ResumeDB(); 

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

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断子系统ID
            pub_Subid = "0";
            // The session value wins. A Subid in the query string is used only when the session
            // has none, and only if IsNumeric accepts it; otherwise pub_Subid stays "0".
            if (Session["Subid"] != null)
            {
                pub_Subid = Session["Subid"].ToString();
            }
            else if (Request.Params["Subid"] != null)
            {
                if (DllPublic.IsNumeric(Request.Params["Subid"].ToString()) == true)
                    pub_Subid = DllPublic.ReplaceString(Request.Params["Subid"].ToString());
            }
            // Stored back so the value sticks for later requests in this session, which means a
            // different Subid in a later query string is ignored.
            Session["Subid"] = pub_Subid;

			if (!this.Page.IsPostBack)
			{
                PageControl_Load();
				PageData_Load();
			}
		}
		
		/// <summary>
		/// 控件初始化
		/// </summary>
		private void PageControl_Load()
		{
            //取出网站名称
            Systems DllSys = new Systems();
            SqlDataReader drSys = DllSys.System_Parameter_Title(pub_Subid);
            if (drSys != null)
            {
                //根据网站状态跳转
                if (drSys["WebState"].ToString() == "False")
                {
                    // A closed site gets its CloseInfo text and Response.End stops the request, so
                    // WebName is never read. The reader is closed first because nothing after End
                    // runs.
                    Response.Write(drSys["CloseInfo"].ToString());
                    drSys.Close();
                    Response.End();
                }
                //页面参数定义
                pub_WebName = drSys["WebName"].ToString();

                //关闭记录
                drSys.Close();
            }
		}
		
		/// <summary>
		/// 加载数据
		/// </summary>
		private void PageData_Load()
		{
			string Prev = "1";
			string Jobid = "";
			string Comid="0";
			
			//取出传递的参数
			if(Request.Params["Jobid"]!=null)
				Jobid=DllPublic.ReplaceString(Request.Params["Jobid"].ToString());
			if(Request.Params["Prev"]!=null)
				Prev=Request.Params["Prev"].ToString();

			// Response.Redirect ends the request, so the session reads below run only for a
			// logged-in person. The return URL keeps Jobid and Prev so the save can run again
			// after login.
			if(Session["Perid"]==null||Session["perUsername"]==null)
				Response.Redirect("../c_Person/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString() + "?Jobid=" + Jobid + "&Prev=" + Prev);
			string Perid = Session["Perid"].ToString();
			string perName = Session["perUsername"].ToString();

			//保存职位收藏
			if (Jobid!="")
			{
				// For example, Jobid "12,abc,15" processes 12 and 15 and silently skips "abc".
				string[] strJobid=Jobid.Split(',');
				for(int i=0;i<strJobid.Length;i++)
				{
					if (DllPublic.IsNumeric(strJobid[i]) == false)
						continue;

					string Sql = "Select Comid From [bst_Company_Job] Where Jobid = " + strJobid[i];
					// A job id with no row in bst_Company_Job gives a null reader and is skipped
					// without any message.
					SqlDataReader myReader = DBcon.ReaderRow(Sql);
					if (myReader != null)
					{
						Comid = myReader["Comid"].ToString();
						myReader.Close();

						Sql = "Select Mid From [bst_Person_Favorite] Where Perid = " + Perid + " And Comid = " + Comid + " And Jobid = " + strJobid[i];
						// A favorite for the same person, company and job only gets its UpdateDate
						// refreshed, so repeated saves add no duplicate rows.
						if (DBcon.ReaderFlag(Sql) == true)
						{
							Sql = "Update [bst_Person_Favorite] Set UpdateDate = GetDate() Where Perid = " + Perid + " And Comid = " + Comid + " And Jobid = " + strJobid[i];
							DBcon.UpdateData(Sql);
						}
						else
							DBRes.Person_Favorite_Add(Perid,perName,strJobid[i],Comid);
					}
				}
				// The success alert is written whenever Jobid was non-empty, however many ids were
				// actually saved.
				if(Prev=="1")
					Response.Write("<script>alert('收藏成功！');history.back(-1);</script>");
				else
					Response.Write("<script>alert('收藏成功！');window.close();</script>");
			}
			else
			{
				if(Prev=="1")
					Response.Write("<script>alert('请选择要收藏的职位！');history.back(-1);</script>");
				else
					Response.Write("<script>alert('请选择要收藏的职位！');window.close();</script>");
			}
		}
	}
}
