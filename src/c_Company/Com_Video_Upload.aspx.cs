/*
 * Lets a company member set both the video file and its still image on the company account row.
 * The first request checks the session rights and loads the subsite title. It then reads the
 * account's current VideoUrl and, if one is set, shows an alert and steps the browser back. On
 * submit, both typed paths go through chk.ReplaceString and chk.UpFileTaken, and one UPDATE writes
 * the paths along with the flag, date and day fields. Build_HtmlCompany is then called and the
 * browser moves to Com_Video_Manage.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_Video_Upload 的摘要说明。
	/// </summary>
	public class Com_Video_Upload : Page
	{
        public string pub_WebName;
        public string pub_WebDomain;
        public string pub_VideoUrl;
        public string pub_Subid;
        protected TextBox txt_VideoUrl;
        protected RequiredFieldValidator rfv_VideoUrl;
        protected TextBox txt_PhotoUrl;
        protected RequiredFieldValidator rfv_PhotoUrl;
        protected Button btn_Submit;
        protected Label lbl_Error;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;
        protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpPhoto;
        private Publics chk = new Publics();
        private Database dbc = new Database();
        private CompanyDB com = new CompanyDB();
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Subid"] == null)
            {
                Response.Redirect("../Index.aspx");
            }
            else
            {
                pub_Subid = Session["Subid"].ToString();
                // Order matters: CheckUser may redirect before GetParameter_Title or CheckPowers
                // touch the session or the database.
                if (!Page.IsPostBack)
                {
                    // 检查会员是否已经登陆并有上传视频权限
                    CheckUser();
                    // 取出网站标题设置 - Subsite
                    GetParameter_Title();
                    // 检查会员权限 - 视频上传
                    CheckPowers();
                }
            }

        }
        /// <SUMMARY>
        /// 检查会员是否已登陆，权限是否足够
        /// </SUMMARY>
        private void CheckUser()
        {
            // A missing session key sends the member to login with this page as Prevurl; the
            // redirect ends the request before the keys are read.
            if (Session["Comid"] == null || Session["comUsername"] == null || Session["comSetting"] == null || Session["comTerm"] == null)
            {
                //对不起，您无权进行此项操作
                Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
            string comSetting = Session["comSetting"].ToString();
            string comTerm = Session["comTerm"].ToString();
            // Requires "20" anywhere in comSetting and a comTerm other than "0"; for example
            // "10,20" with "1" passes.
            if (comSetting.IndexOf("20") < 0 || comTerm == "0")
            {
                //您不是高级会员或高级会员已到期！
                Response.Redirect("../c_Public/Error.aspx?Param=2920&PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
        // 取出网站标题设置 - Subsite
        private void GetParameter_Title()
        {
            Systems sys = new Systems();
            SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
            if (dr != null)
            {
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

        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <SUMMARY>
		/// 检查会员视频是否已经存在
		/// </SUMMARY>
		private void CheckPowers()
		{
			string sqlCheck,myComid,myUsername;
			string Videourl="";
			// Repeats the login check because the values are read directly below.
			if (Session["Comid"]==null || Session["comUsername"]==null )
			{
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			myComid=Session["Comid"].ToString() ;
			myUsername=Session["comUsername"].ToString() ;

			sqlCheck="Select VideoUrl From [bst_Company_Account] Where Comid=@Comid And Username=@Username";
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlCommand myCommand=new SqlCommand(sqlCheck,myConnection);
			// Comid is typed Int here, so a non-numeric session value makes ExecuteReader throw.
			myCommand.Parameters.Add(new SqlParameter("@Comid",SqlDbType.Int,4));
			myCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			myCommand.Parameters["@Comid"].Value=myComid;
			myCommand.Parameters["@Username"].Value=myUsername;
			myConnection.Open();
			// CloseConnection makes myReader.Close release the connection as well.
			SqlDataReader myReader=myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			// Only the first row is read. When no row matches, Videourl stays empty and the upload
			// form is shown.
			if (myReader.Read())
			{
				Videourl=myReader["VideoUrl"].ToString() ;
			}
			myReader.Close();
			// A NULL VideoUrl gives an empty string and lets the page load, while any other text
			// triggers the alert. The alert script runs only in the browser, so the server still
			// renders the rest of the page.
			if (Videourl!="")
			{
				Response.Write("<script>alert('请先删除您的企业视频再重新上传！');history.back(-1);</script>");
			}
		}
		/// <SUMMARY>
		/// 视频上传
		/// </SUMMARY>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// 确认
			if (Session["Comid"]==null ||  Session["comUsername"]==null)
			{
				Response.Redirect("../c_Company/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			}
			CheckUser();
			string sql,htmlcompany;
			string myComid=Session["Comid"].ToString();
			string myUsername=Session["comUsername"].ToString();
			string myVideourl=chk.ReplaceString(txt_VideoUrl.Text.ToString());
			string myPhotourl=chk.ReplaceString(txt_PhotoUrl.Text.ToString());
			// Either path failing UpFileTaken blocks the update. The || stops at the first true,
			// so the photo check is skipped when the video check already fails.
			if(chk.UpFileTaken("bst_Company_Account","VideoUrl","Comid",myVideourl,myComid) || chk.UpFileTaken("bst_Company_Account","VideoPhotoUrl","Comid",myPhotourl,myComid))
			{
				lbl_Error.Text="视频文件名无效！";
				return;
			}

			// Each upload sets VideoFlag to 0, VideoDate to the server's current time through
			// Getdate() and VideoDays to 365. Only the two paths and the two keys are parameters.
			sql="Update [bst_Company_Account] Set VideoFlag=0"+",VideoUrl=@VideoUrl,VideoPhotoUrl=@VideoPhotoUrl,VideoDate=Getdate(),VideoDays=365"+" Where Comid=@Comid And Username=@Username";
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlCommand myCommand=new SqlCommand(sql,myConnection);
			myCommand.Parameters.AddWithValue("@VideoUrl",myVideourl);
			myCommand.Parameters.AddWithValue("@VideoPhotoUrl",myPhotourl);
			myCommand.Parameters.AddWithValue("@Comid",myComid.ToString());
			myCommand.Parameters.AddWithValue("@Username",myUsername.ToString());
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
			}
			finally
			{
				// Runs even when the update throws; the exception then propagates, so neither the
				// rebuild nor the alert happens.
				myConnection.Close();
			}
			// Called only after the UPDATE has completed without an exception.
			htmlcompany=com.Build_HtmlCompany(myComid,pub_Subid);
			Response.Write("<script>alert('您的企业视频上传成功！');location.href='Com_Video_Manage.aspx';</script>");
		}

	}
}
