/*
 * Lets a signed-in member save a thumbnail file name for their video resume. Page_Load needs Subid
 * on every request and, on the first load only, checks the login and reads site parameters. The
 * submit handler checks the login again, writes the name into the member's bst_Person_Basic row,
 * and sends the browser back to the video resume page.
 */
#region
using System;
using System.Web;
using System.Web.Security;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;
#endregion

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Res_Video_UpPhoto 的摘要说明。
	/// </summary>
	public class Res_Video_UpPhoto : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_Subid;
		protected Button btn_Submit;
		protected Label lbl_Error;
		protected TextBox txt_PhotoUrl;
		protected Button btn_Delete;
		protected RequiredFieldValidator rfv_PhotoUrl;
		protected CheckBox chk_PhotoKeep;
		protected HtmlImage img_Photo;
		protected HtmlInputButton btn_UpLoad;
		private Publics dll=new Publics();
		private Database data=new Database();
		/// <summary>
		/// The login check and parameter read run only on the first GET. The Subid check runs on
		/// every request.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					CheckLogin();
					GetBaseInfo();
				}
			}
		}
        //检查会员是否合法
        private void CheckLogin()
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
            {
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            }
        }
		//读取网站参数
		private void GetBaseInfo()
		{
			Systems sys=new Systems();
			SqlDataReader dr=sys.System_Parameter_Title(pub_Subid);
			if (dr!=null)
			{
				// WebState is compared as the text "False". When it matches, CloseInfo is written
				// and Response.End stops the request, so the reader is closed first.
				if (dr["WebState"].ToString()=="False")
				{
					Response.Write(dr["CloseInfo"].ToString());
					dr.Close();
					Response.End();
					return;
				}
				pub_WebName=dr["WebName"].ToString();
				dr.Close();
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
        //保存照片
        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            if (Session["Perid"] == null || Session["perUsername"] == null)
                Response.Redirect("../c_Person/Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
            string sqlStr;
            string Perid = Session["Perid"].ToString();
            string perUsername = Session["perUsername"].ToString();
            string PhotoUrl = dll.ReplaceString(txt_PhotoUrl.Text.ToString());
            // If UpFileTaken returns true, the name is not saved and the message is shown in
            // lbl_Error on this same page, with no redirect.
            if (dll.UpFileTaken("bst_Person_Basic", "VideoPhotoUrl", "Perid", PhotoUrl, Perid))
            {
                lbl_Error.Text = "视频图片文件名无效！";
                return;
            }
            // Only VideoPhotoUrl changes. VideoFlag, the dates and VideoState keep their stored
            // values.
            sqlStr = "Update [bst_Person_Basic] Set VideoPhotoUrl='" + PhotoUrl.ToString() + "' Where Perid='" + Perid.ToString() + "' And Username='" + perUsername.ToString() + "'";
            data.UpdateData(sqlStr);
            // A script alert, followed by a client-side jump, returns the member to
            // Res_Video_Resume.aspx, which then shows the thumbnail.
            Response.Write("<script>alert('您的视频简历录制成功！');location.href='Res_Video_Resume.aspx';</script>");
        }
	}
}
