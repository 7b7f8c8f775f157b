/*
 * Edits an existing download entry chosen by the numeric Mid request parameter. On the first
 * request, Page_Load checks that Traid and traUsername are in session and runs SetWebSet for the
 * close notice and site fields. SetWebInfoRead then loads the entry for Mid and the session user
 * into the text boxes, or redirects to the error page when no row is read. On submit,
 * btn_Submit_Click cleans the edited values and checks the file name with UpFileTaken. It saves
 * them with Train_Download_Update, taking Mid from the request again.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Train
{
	/// <summary>
	/// 课件修改
	/// </summary>
	public class Tra_Download_Update : System.Web.UI.Page
	{
		//版权、域名设置
		public string pub_WebName;
		/// <summary>
		/// Filled only on the first request by SetWebSet; null on postbacks.
		/// </summary>
		public string pub_WebDomain;

		protected System.Web.UI.WebControls.TextBox txt_Title;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Title;
		
		protected System.Web.UI.WebControls.TextBox txt_Content;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Content;
		protected System.Web.UI.WebControls.TextBox txt_Filename;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Filename;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;

		protected System.Web.UI.HtmlControls.HtmlInputButton btn_UpLoad;

		Publics bll = new Publics();
		TrainDB ondb = new TrainDB();
		Database dal = new Database();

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

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Loading only on the first request matters: if SetWebInfoRead ran on postbacks it
			// would overwrite the user's edits before btn_Submit_Click reads the text boxes.
			if (!Page.IsPostBack)
			{
				IsLogin();
				//版权、域名设置开始
				SetWebSet();
				//版权、域名设置结束
				SetWebInfoRead();
			}
		}
		#endregion

		#region 是否登录
		/// <summary>
		/// Only the two identity keys are checked here; there is no setting or term test as on the
		/// publish page.
		/// </summary>
		private void IsLogin()
		{
			//========================================================
			//是否登录，检查Session，没有登录转向到登录页面
			//========================================================
			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
		}
		#endregion

		#region 版权、域名设置
		private void SetWebSet()
		{
			//========================================================
			//读取参数设置,取得版权、域名、关闭设置
			//========================================================
			int Mid = 0;
			// This local Systems instance hides the Publics field named bll inside this method.
			Systems bll = new Systems();
	
			SqlDataReader dr = bll.System_Parameter_Title(Mid.ToString());
			if (dr != null)
			{
				//判断是否关闭
				if (dr["WebState"].ToString() == "False")
				{
					// Response.End does not return, so the reader is closed before it and the name
					// fields stay unset when the site is closed.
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

		#region 读取课件信息
		private void SetWebInfoRead()
		{
			string Mid = "0";
			// Mid stays "0" unless the parameter exists and IsNumeric accepts it; for example
			// Mid=abc leaves "0", while Mid=15 passes "15" through ReplaceString.
			if(Request.Params["Mid"] != null && bll.IsNumeric(Request.Params["Mid"].ToString()))
				Mid = bll.ReplaceString(Request.Params["Mid"].ToString());

			// The login redirect appends the Mid so the user comes back to the same entry.
			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString()+"?Mid="+Mid);

			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();

			// Mid alone does not pick the row: the session Traid and Username are passed too, and
			// a failed read leads to the error page below.
			SqlDataReader dr = ondb.Train_Download_Read(Mid,Traid,Username);
			if (dr.Read()==true)
			{
				txt_Title.Text = dr["Title"].ToString();
				txt_Content.Text = dr["Content"].ToString();
				txt_Filename.Text = dr["Filename"].ToString();
			}
			else
			{
				// No row for this Mid and user sends the browser to the error page, whose PrevUrl
				// points back to the list.
				Response.Redirect("../Public/Error.aspx?Param=6004&PrevUrl=../Train/Tra_Download.aspx");
				return;
			}
			dr.Close();
		}
		#endregion
		
		#region 修改课件
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			// Mid is taken from the request again because the first-load value is not kept between
			// requests; the postback goes to the same URL, so the query string is still there.
			string Mid = "0";
			if(Request.Params["Mid"] != null && bll.IsNumeric(Request.Params["Mid"].ToString()))
				Mid = bll.ReplaceString(Request.Params["Mid"].ToString());

			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			string tResult;
			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			string Title = bll.ReplaceString(txt_Title.Text.ToString());
			string Content = bll.ReplaceString(txt_Content.Text.ToString());
			string Filename = bll.ReplaceRichString(txt_Filename.Text.ToString());
			// When UpFileTaken returns true for this Filename and Traid, the update is skipped and
			// the label shows the invalid-name message.
			if (bll.UpFileTaken("bst_Train_Download", "Filename", "Traid", Filename, Traid))
			{
				lbl_Error.Text = "<br><br>资料文件名无效！";
				return;
			}

			tResult = ondb.Train_Download_Update(Mid,Traid,Username,Title,Content,Filename);

			// Only an exact "1" counts as success here, whereas the publish page accepts anything
			// but "0".
			if (tResult == "1")		
				Response.Write("<script>alert('操作成功！');location.href='Tra_Download.aspx';</script>");
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";
		}
		#endregion

	}
}
