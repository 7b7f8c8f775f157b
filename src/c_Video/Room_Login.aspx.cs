/*
 * Acts as the entry gate to a video interview room. Page_Load needs a site id in session and, on
 * first load, a personal or company login, then loads site settings and the room row. A room's
 * owner, or anyone when the room has no password, goes straight to Room/Index.aspx. Otherwise the
 * form is shown and btn_Submit_Click checks the typed password. Every path into the room first
 * stores the room id in Session["v_Roomid"].
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Video
{
	/// <summary>
	/// Room_Login 的摘要说明。
	/// </summary>
	public class Room_Login : System.Web.UI.Page
	{
		/// <summary>
		/// Set by subWeb_Style on first load only, so they stay null on postbacks.
		/// </summary>
		public string pub_WebName;                 //网站名称
		public string pub_Subid;                   //网站编号
		public string pub_WebDomain;               //网站域名
		public string pub_LogoUrl;                 //网站LOGO文件地址

		protected TextBox txt_RoomName;
		protected TextBox txt_JobName;
		protected TextBox txt_Password;
		protected RequiredFieldValidator rfv_Password;
		protected Button btn_Submit;

		Publics ObjPub = new Publics();
		Database Bst = new Database();
		Systems Sys = new Systems();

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			//检查是否前台页面提交
			if (Session["Subid"] == null)
			{
				Response.Redirect("../Index.aspx");
			}
			else
			{
				// Must be set before subWeb_Style runs, because that method puts it into its SQL.
				pub_Subid = Session["Subid"].ToString();
			}

			if (!this.Page.IsPostBack)
			{
				// Either a personal (Perid) or a company (Comid) session is enough to pass.
				if (Session["Perid"] == null && Session["Comid"] == null)
				{
					Response.Write("<script>alert('请先登录到网站再参加视频招聘/面试！');window.close();</script>");
					Response.End();
				}

				// Order matters: a closed site ends the response here, before any room lookup.
				subWeb_Style();        //读取分站设置参数

				select_Room_Detail();  //面试资料详细内容
			}
		}

		///=================================================自定义函数==================================================

		#region 读取分站设置参数和标头信息
		/// <summary>
		/// 读取分站设置参数和标头信息
		/// </summary>
		private void subWeb_Style()
		{
			Systems Sys = new Systems();

			string strSql="Select WebName,WebDomain,WebTitle,WebUrl,LogoUrl,WebState,CloseInfo From [bst_System_Subweb] As w Inner Join [bst_System_Parameter] As p On w.Webid=p.Subid "
				+ "Where w.Flag=1 And p.Subid=" + pub_Subid;

			// A null reader means no row; the pub_ fields then stay null and the page goes on.
			SqlDataReader Reader = Bst.ReaderRow(strSql);
			if (Reader != null)
			{
				// Compared as text, so only the exact string "False" closes the site.
				if(Reader["WebState"].ToString()=="False")         //判断系统是否关闭(True为开启,False为关闭)
				{
					Response.Write(Reader["CloseInfo"].ToString());
					// Closed before Response.End because End stops the code that follows.
					Reader.Close();
					Response.End();
				}
				pub_WebName =  Reader["WebName"].ToString();	   //网站名称
				pub_WebDomain =  Reader["WebDomain"].ToString();   //网站域名
				pub_LogoUrl =  Reader["LogoUrl"].ToString();	   //网站logo

				Reader.Close();
			}
		}
		#endregion

		#region 读取面试详细内容(从数据库)
		private void select_Room_Detail()
		{
			//获取链接参数
			string Roomid="0";
			string Comid="";
			string comUsername="";
			if(Request.Params["Roomid"]!=null && ObjPub.IsNumeric(Request.Params["Roomid"].ToString())) Roomid= ObjPub.ReplaceString(Request.Params["Roomid"].ToString());
			if(Session["Comid"]!=null && Session["comUsername"]!=null)
			{
				Comid=Session["Comid"].ToString();
				comUsername=Session["comUsername"].ToString();
			}

			string strSql="Select Mid,Comid,Username,Jobid,RoomName,Password,JobName,BeginTime,EndTime From [bsv_Video_Room_List] Where Flag=1 And Mid=" + Roomid.ToString();

			string Password,BeginTime,EndTime;

			SqlDataReader Reader = Bst.ReaderRow(strSql);
			if (Reader != null)
			{
				Password = Reader["Password"].ToString();
				BeginTime = Reader["BeginTime"].ToString();
				EndTime = Reader["EndTime"].ToString();

				txt_RoomName.Text = Reader["RoomName"].ToString();
				txt_JobName.Text = Reader["JobName"].ToString();
				// Worked out before Close, since the row's values can't be read after it. Example:
				// session Comid "12" and comUsername "abc" must both equal the row's Comid and
				// Username.
				bool isOwner = Comid==Reader["Comid"].ToString() && comUsername==Reader["Username"].ToString();
				Reader.Close();
				// An empty time column would make Convert.ToDateTime throw here.
				if (Convert.ToDateTime(BeginTime) > DateTime.Now)
				{
					Response.Write("<script>alert('本次视频面试没有开始，按指定的面试时间再登录！');window.close();</script>");
					Response.End();
				}
				if (Convert.ToDateTime(EndTime) < DateTime.Now)
				{
					Response.Write("<script>alert('本次视频面试已经结束，不能再登录！');window.close();</script>");
					Response.End();
				}

				// The owner enters without a password, but only after the time checks above.
				if(isOwner)
				{
					Session["v_Roomid"] = Roomid;   //通过登录的房间，Room/Index.aspx只放行该房间
					Response.Redirect("Room/Index.aspx?Roomid=" + Roomid.ToString());
				}

				// DBNull.Value.ToString() is an empty string, so both tests match the same case: a
				// NULL or empty password lets any logged-in visitor in.
				if(Password==System.DBNull.Value.ToString() || Password=="")
				{
					Session["v_Roomid"] = Roomid;
					Response.Redirect("Room/Index.aspx?Roomid=" + Roomid.ToString());
				}
			}
			else
			{
				Response.Write("<script>alert('没有找到您指定的面试房间！');window.close();</script>");
				Response.End();
			}
		}
		#endregion

		/// <summary>
		/// Runs on postback. Page_Load checks room times only on first load, so this handler does
		/// not check them again.
		/// </summary>
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			//获取链接参数
			string Roomid="0";
			if(Request.Params["Roomid"]!=null && ObjPub.IsNumeric(Request.Params["Roomid"].ToString())) Roomid= ObjPub.ReplaceString(Request.Params["Roomid"].ToString());

			//检查面试密码正确性
			string Password = ObjPub.ReplaceString(txt_Password.Text.ToString());

			string strSql="Select Password From [bst_Video_Room] Where Mid=" + Roomid.ToString();

			bool Passed = false;
			SqlDataReader Reader = Bst.ReaderRow(strSql);
			if (Reader != null)
			{
				// Only the typed text goes through ReplaceString; the stored text is compared as
				// it is. A missing row leaves Passed false.
				Passed = (Reader["Password"].ToString() == Password);
				Reader.Close();
			}

			if(!Passed)
			{
				// history.back returns the visitor to the form to try again.
				Response.Write("<script>alert('不能登录面试房间，密码错误！');history.back(-1);</script>");
				Response.End();
			}
			Session["v_Roomid"] = Roomid;
			Response.Redirect("Room/Index.aspx?Roomid=" + Roomid.ToString());
		}
	}
}
