/*
 * Landing page shown after registration. It sends visitors without a Subid in session to the site
 * index and those without the member session to the login page. On first load it reads the site's
 * open state and stores WebName for the markup. A closed site shows only its CloseInfo text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Resume
{
	/// <summary>
	/// Create 把代码和HTML分离
	/// </summary>
	public class Register_Ok : System.Web.UI.Page
	{
		//定义变量
		public string pub_WebName,pub_Subid;

		/// <summary>
		/// Response.Redirect ends the response, so later steps run only when the session holds a
		/// Subid.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//获得参数
			if (Session["Subid"]==null){Response.Redirect("../Index.aspx");}
			else
			{
				pub_Subid=Session["Subid"].ToString();
			}

			// 在此处放置用户代码以初始化页面
			if (Page.IsPostBack==false)
			{
				//检测会员身份
				CheckEmployer_Person();
				//初始化站点信息
				Sys_Parameter_Title();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 站点参数
		//得到站点参数
		private void Sys_Parameter_Title()
		{
			DranoVio.Components.Systems cls_Systems=new DranoVio.Components.Systems();

			//定义变量
			System.Data.SqlClient.SqlDataReader		reader;

			//执行查询
			reader=cls_Systems.System_Parameter_Title(pub_Subid);
			//操作数据记录
			if (reader!=null)
			{
				//站点状态
				if (reader["WebState"].ToString()=="False")
				{
					// Writing CloseInfo and then calling Response.End stops the page before
					// WebName is set.
					Response.Write(reader["CloseInfo"].ToString());
					reader.Close();
					Response.End();
				}
				//站点域名
				pub_WebName=reader["WebName"].ToString();

				reader.Close();
			}
		}
		#endregion

		#region 检测会员身份
		///检测会员身份
		private void CheckEmployer_Person()
		{
			//读取COOKIES值
			if (Session["Perid"]==null || Session["perUsername"]==null)
			{Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());}
		}
		#endregion
	}
}
