/*
 * Adds a download entry (title, content, file name) for the logged-in user. On the first,
 * non-postback request, Page_Load runs IsLogin and then SetWebSet. IsLogin needs four session
 * values, a setting containing "12" and a term other than "0". SetWebSet either stops the page
 * with a close notice or fills the site name and domain fields. On submit, btn_Submit_Click
 * repeats the login check and cleans the three inputs. It then rejects a file name that
 * UpFileTaken flags for this Traid and stores the rest through TrainDB.Train_Download_Add.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Train
{
	/// <summary>
	/// 课件发布添加
	/// </summary>
	public class Tra_Download_Publish : System.Web.UI.Page
	{

		//版权、域名设置
		public string pub_WebName;
		/// <summary>
		/// Set only by SetWebSet on a first request; a postback builds a new page instance, so both
		/// stay null then.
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
			// Checks run only on the first request, so postbacks depend on btn_Submit_Click
			// calling IsLogin itself.
			if (!Page.IsPostBack)
			{
				IsLogin();
				//版权、域名设置开始
				SetWebSet();
				//版权、域名设置结束
			}
		}
		#endregion

		#region 是否登录
		private void IsLogin()
		{
			//========================================================
			//是否登录，检查Session，没有登录转向到登录页面
			//========================================================
			if (Session["Traid"]==null || Session["traUsername"]==null || Session["traSetting"]==null || Session["traTerm"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());

			// Reached only when all four keys exist, because Response.Redirect ends the response.
			string traSetting;
			string traTerm;
			traSetting = Session["traSetting"].ToString();
			traTerm = Session["traTerm"].ToString();

			// IndexOf is a substring test, so any setting string containing "12" passes; a term of
			// exactly "0" goes to the error page even when the setting matches.
			if (traSetting.IndexOf("12")<0 || traTerm=="0")
				Response.Redirect("../Public/Error.aspx?Param=6912&PrevUrl="+Request.CurrentExecutionFilePath.ToString());

		}
		#endregion

		#region 版权、域名设置
		private void SetWebSet()
		{
			//========================================================
			//读取参数设置,取得版权、域名、关闭设置
			//========================================================
			int Mid = 0;
			// This local Systems instance hides the Publics field named bll for the rest of the
			// method.
			Systems bll = new Systems();
	
			SqlDataReader dr = bll.System_Parameter_Title(Mid.ToString());
			if (dr != null)
			{
				//判断是否关闭
				if (dr["WebState"].ToString() == "False")
				{
					// Response.End does not return, so the reader is closed first and the name
					// fields below stay unset when the site is closed.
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
		
		#region 发布课件
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Traid"]==null || Session["traUsername"]==null)
				Response.Redirect("../Train/Login.aspx?PrevUrl="+Request.CurrentExecutionFilePath.ToString());
			// The two-key check above only covers a lost session; IsLogin adds the setting and
			// term checks that Page_Load skips on postbacks.
			IsLogin();

			string tResult;
			string Traid = Session["Traid"].ToString();
			string Username = Session["traUsername"].ToString();
			string Title = bll.ReplaceString(txt_Title.Text.ToString());
			string Content = bll.ReplaceString(txt_Content.Text.ToString());
			string Filename = bll.ReplaceRichString(txt_Filename.Text.ToString());
			// When UpFileTaken returns true for this Filename and Traid, nothing is saved and the
			// label shows the invalid-name message.
			if (bll.UpFileTaken("bst_Train_Download", "Filename", "Traid", Filename, Traid))
			{
				lbl_Error.Text = "<br><br>资料文件名无效！";
				return;
			}

			tResult = ondb.Train_Download_Add(Traid,Username,Title,Content,Filename);

			// Any result other than "0" counts as success; the alert script then sends the browser
			// back to Tra_Download.aspx.
			if (tResult != "0")	
			{
				Response.Write("<script>alert('操作成功！');location.href='Tra_Download.aspx';</script>");
			}
			else
				lbl_Error.Text = "<br><br>保存失败！请检测您填写的数据是否符合标准";

		}
		#endregion
	}
}
