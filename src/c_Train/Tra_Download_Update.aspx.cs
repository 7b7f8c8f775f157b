/*
 * Handles a form that loads an existing download record selected by the Mid request value and
 * saves edits to it. Page_Load requires a Subid session value on every request. On the first load
 * only, it checks login, loads the site fields through GetWebInfo, and fills the three text boxes
 * through Download_Show. On postback, btn_Submit_Click reads Mid again, passes the edited fields
 * through the pub helpers, refuses a file name that UpFileTaken flags, and calls
 * dbc.Train_Download_Update, treating only "1" as success.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FreeTextBoxControls;

namespace DranoVio.c_Train
{
	/// <summary>
	/// Tra_Download_Update 的摘要说明。
	/// </summary>
	public class Tra_Download_Update : System.Web.UI.Page
	{
		/// <summary>
		/// pub supplies the numeric check, the string replacement helpers and the file name check,
		/// and dbc supplies the Train_Download read and update calls.
		/// </summary>
		DranoVio.Components.Publics pub = new DranoVio.Components.Publics();
		DranoVio.Components.TrainDB dbc = new DranoVio.Components.TrainDB();
		DranoVio.Components.Database db = new DranoVio.Components.Database();
        /// <summary>
        /// 页面公共变量
        /// </summary>
        public String pub_WebName;
        /// <summary>
        /// 页面公共变量
        /// </summary>
        public String pub_Subid, pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
		protected System.Web.UI.WebControls.TextBox txt_Content;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.TextBox txt_Filename;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Filename;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // This runs on postbacks too, and the one-argument Response.Redirect ends the
            // response, so Subid is known to be set below.
            if (Session["Subid"] == null) Response.Redirect("../Index.aspx"); 
            pub_Subid = Session["Subid"].ToString();
			// The form is filled only on the first load; on postback the text boxes keep the
			// user's edits instead of being reloaded from the record.
			if(!this.Page.IsPostBack)
			{
				CheckLogin();
                GetWebInfo();
				Download_Show();
			}
		}

		#region CheckLogin 验证是否登陆
		private void CheckLogin()
		{
			// Only Traid and traUsername are required here, and the current path is passed as
			// PrevUrl so the login page can return the user.
			if(Session["Traid"] == null || Session["traUsername"] == null) Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

        #region GetWebInfo 取得页面公共数据
        private void GetWebInfo()
        {
            DranoVio.Components.Systems Dal = new DranoVio.Components.Systems();
            SqlDataReader Srd = Dal.System_Parameter_Title(pub_Subid);
            if (Srd != null)
            {
                // Only the exact text "False" closes the page; CloseInfo is written and the reader
                // is closed before Response.End stops the request.
                if (Srd["WebState"].ToString() == "False")
                {
                    Response.Write(Srd["CloseInfo"].ToString());
                    Srd.Close();
                    Response.End();
                }
                pub_WebName = Srd["WebName"].ToString();
                pub_WebDomain = Srd["WebDomain"].ToString();
                Srd.Close();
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
			// InitializeComponent runs first so that Page_Load is attached before base.OnInit.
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

		#region Download_Show 显示课件信息
		private void Download_Show()
		{
			string Mid="0";
			// Mid stays "0" when it is missing or fails pub.IsNumeric; for example, "?Mid=abc"
			// looks up record "0", while "?Mid=42" passes "42" through ReplaceString.
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString())) Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			
			// The login redirect carries Mid in PrevUrl so the user comes back to the same record.
			if(Session["Traid"] == null || Session["traUsername"] == null) Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString() + "?Mid=" + Mid.ToString());
			string traid = Session["Traid"].ToString();
			string username = Session["traUsername"].ToString();

			// The lookup receives Mid together with the session traid and username, and a row is
			// used only when Read returns true.
			SqlDataReader Srd = dbc.Train_Download_Read(Mid,traid,username);
			if(Srd.Read())
			{
				txt_Title.Text=Srd["Title"].ToString();
				txt_Content.Text=Srd["Content"].ToString();
				txt_Filename.Text=Srd["Filename"].ToString();
			}
			else
			{
				// When no row comes back, the user goes to error page 6004 with the download list
				// as the return path.
				Response.Redirect("../c_Public/Error.aspx?Param=6004&PrevUrl=../c_Train/Tra_Download.aspx");
				return;
			}
			Srd.Close();
		}
		#endregion

		#region btn_Submit_Click 修改课件
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Mid is read from the request again because Download_Show ran on an earlier request
			// and its value is not kept.
			string Mid="0";
			if(Request.Params["Mid"] != null && pub.IsNumeric(Request.Params["Mid"].ToString())) Mid = pub.ReplaceString(Request.Params["Mid"].ToString());
			
			if(Session["Traid"] == null || Session["traUsername"] == null) Response.Redirect("../c_Train/Login.aspx?PrevUrl=" + Request.CurrentExecutionFilePath.ToString());
			string Result;
 			
			string traid = Session["Traid"].ToString();
			string username = Session["traUsername"].ToString();

			string title=pub.ReplaceString(this.txt_Title.Text.ToString());
			string contents=pub.ReplaceString(this.txt_Content.Text.ToString());
			string filename=pub.ReplaceRichString(this.txt_Filename.Text.ToString());
			// The same UpFileTaken check as on publish runs against the edited file name, and a
			// true result stops the save.
			if(pub.UpFileTaken("bst_Train_Download","Filename","Traid",filename,traid))
			{
				this.lbl_Error.Text="<br><br>资料文件名无效！";
				return;
			}

			Result = dbc.Train_Download_Update(Mid,traid,username,title,contents,filename);
			// Only a result of exactly "1" counts as success; any other value, including "0",
			// shows the failure message.
			if(Result == "1") 
				Response.Write("<script>alert('操作成功！');location.href='Tra_Download.aspx';</script>");
			else
				this.lbl_Error.Text="<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		#endregion

	}
}
