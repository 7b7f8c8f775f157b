/*
 * Guards entry to the video interview rooms. On the first request it requires a logged-in person
 * or company and loads site settings. It then reads the active room row, shows its room and job
 * names, and rejects the visit outside the room's begin and end times. The owning company user and
 * rooms without a password go straight to Room/Index.aspx, while other visitors get the password
 * form, checked by the submit handler. Every path into the room first writes the room id to
 * Session v_Roomid, which Room/Index.aspx requires.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Video
{
	public class Room_Login : System.Web.UI.Page
	{
		public string pub_WebName;                   //网站名称
		public string pub_WebDomain;                 //网站域名

		protected System.Web.UI.WebControls.TextBox txt_RoomName;
		protected System.Web.UI.WebControls.TextBox txt_JobName;
		protected System.Web.UI.WebControls.TextBox txt_Password;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Password;
		protected System.Web.UI.WebControls.Button btn_Submit;

		Publics pub = new Publics();
		Database bdo = new Database();
		Systems sys = new Systems();

		#region Web 窗体设计器生成的代码

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{            
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
                check_login();
                System_Parameter();                         //调用系统设置参数
				Video_Room();								//调用视频面试登录房间
			}
		}

        private void check_login()
        {
            // Either a Perid or a Comid in session is enough here; the user-name keys are checked
            // again by Room/Index.aspx.
            if (Session["Perid"] == null && Session["Comid"] == null)
            {
                Response.Write("<script>alert('请先登录到网站再参加视频招聘/面试！');window.close();</script>");
                Response.End();
            }
        }

		private void System_Parameter()
		{
			int Subid = 0;
			Systems sys = new Systems();
			SqlDataReader RS = sys.System_Parameter_Title(Subid.ToString());
			if (RS != null)
			{
				if (RS["WebState"].ToString() == "False" )
				{
					Response.Write(RS["CloseInfo"].ToString());
					RS.Close();
					Response.End();
				}
				pub_WebName = RS["WebName"].ToString();
				pub_WebDomain = RS["WebDomain"].ToString();
				RS.Close();
			}
		}

		private void Video_Room() 
		{
			string strSql;
			string Subid="0";
            string comid = "";
            string username = "";
			//面试房间进入密码
			string paswd;
			//面试开始时间和结束时间
			string beginTime;
			string endTime;

			if (Request.Params["Roomid"] != null)
			{
				if (pub.IsNumeric(Request.Params["Roomid"].ToString()))
				{
					Subid = pub.ReplaceString(Request.Params["Roomid"].ToString());
				}
			}

            //公司ID和用户名
            if (Session["Comid"] != null && Session["comUsername"]!=null)
            {
                comid = Session["Comid"].ToString();
                username = Session["comUsername"].ToString();
            }

			strSql = "Select Mid,Comid,Username,Jobid,RoomName,Password,JobName,BeginTime,EndTime From [bsv_Video_Room_List] Where Flag=1 And Mid=" + Subid.ToString() + "";
			SqlDataReader RS = bdo.ReaderRow(strSql);
			if (RS != null)
			{
				paswd = RS["Password"].ToString();
				beginTime = RS["BeginTime"].ToString();
				endTime = RS["EndTime"].ToString();
				txt_RoomName.Text = RS["RoomName"].ToString();
				txt_JobName.Text = RS["JobName"].ToString();
				// The owner test and all column values are taken before RS.Close because a closed
				// reader can no longer be read; an owner must match both the Comid and the
				// Username of the room.
				bool isOwner = comid == RS["Comid"].ToString() && username == RS["Username"].ToString();
				RS.Close();
				// The stored times are parsed from text, so a room starting in one hour, or one
				// that ended an hour ago, gets its alert before any owner or password check.
				if (Convert.ToDateTime(beginTime) > DateTime.Now)
				{
					Response.Write("<script>alert('本次视频面试没有开始，按指定的面试时间再登录！');window.close();</script>");
					Response.End();
				}

				if (Convert.ToDateTime(endTime) < DateTime.Now)
				{
					Response.Write("<script>alert('本次视频面试已经结束，不能再登录！');window.close();</script>");
					Response.End();
				}

				//如果访问者是面试房间的公司和指定的委托人，则直接进入视频面试房间
                if (isOwner)
				{
					Session["v_Roomid"] = Subid;   //通过登录的房间，Room/Index.aspx只放行该房间
					Response.Redirect("Room/Index.aspx?Roomid=" + Subid.ToString() + "");
				}

				//是否设置房间进入密码
				if (paswd == System.DBNull.Value.ToString() || paswd == "")
				{
					Session["v_Roomid"] = Subid;
					Response.Redirect("Room/Index.aspx?Roomid=" + Subid.ToString() + "");
				}
			}
			else
			{
				Response.Write("<script>alert('没有找到您指定的面试房间！');window.close();</script>");
				Response.End();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e) //登录面试房间
		{
			string strSql;
			string Subid = "0";
			if (Request.Params["Roomid"]!=null)
			{
				if(pub.IsNumeric(Request.Params["Roomid"].ToString()))
				{
					Subid = pub.ReplaceString(Request.Params["Roomid"].ToString());
				}
			}
			// Single quotes are doubled so the typed password stays inside the SQL literal; for
			// example a'b is sent as a''b.
			string Paswd = pub.ReplaceString(txt_Password.Text.ToString());
			Paswd = Paswd.Replace("'", "''");

			// The password is matched against bst_Video_Room for this Mid; when ReaderFlag finds
			// no row, the alert sends the visitor back to the form.
			strSql = "Select Mid From [bst_Video_Room] Where Password='" + Paswd + "' And Mid=" + Subid.ToString() + "";
			if (!bdo.ReaderFlag(strSql))
			{
				Response.Write("<script>alert('不能登录面试房间，密码错误！');history.back(-1);</script>");
				Response.End();
			}
			// Setting v_Roomid before the redirect is what lets Room/Index.aspx admit this room.
			Session["v_Roomid"] = Subid;
			Response.Redirect("Room/Index.aspx?Roomid=" + Subid.ToString() + "");
		}
	}
}
