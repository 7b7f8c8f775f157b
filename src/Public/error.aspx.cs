/*
 * Shows an error message chosen by the numeric code in the Param request value, with a link back
 * to the page given in Prevurl. Page_Load first checks the site state, which can end the request
 * with the closing message, and then fills both labels. The back link falls back to ../Index.aspx
 * unless Prevurl passes IsLocalUrl. The URL is HTML-encoded before it is placed in the anchor.
 */
using System;
using System.Web.UI;

namespace DranoVio.Public
{
	/// <summary>
	/// 该类用于处理系统操作的错误信息 创建于2007年04月15日
	/// </summary>
	public class Error: Page
	{
		/// <summary>
		/// 该文件的状态信息
		/// </summary>
		public string pub_WebName;
						
		protected System.Web.UI.WebControls.Label lbl_Error;
		protected System.Web.UI.WebControls.Label lbl_Back;
				
		private void Page_Load(object sender, System.EventArgs e) 
		{
			if(Page.IsPostBack==false)
			{
				//验证站点状态			
				DranoVioInit();
				
				//信息读取
				GetErrorInfo();
			}
		}

		#region 验证站点状态以及绑定站点设置数据
		
		/// <summary>
		/// 读取站点状态信息以及提供其它页面调用的状态信息 创建于2007年08月28日
		/// </summary>
		private void DranoVioInit()
		{
			// Board 0 settings. A WebState of False writes CloseInfo and ends the request before
			// GetErrorInfo runs.
			int boardid=0;
			DranoVio.Components.Systems bllSystem=new DranoVio.Components.Systems();
			
			//绑定站点设置数据
			System.Data.SqlClient.SqlDataReader myReader=bllSystem.System_Parameter_Title(boardid.ToString());
			if(myReader!=null)
			{
				//验证站点状态	
				if(myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}

				this.pub_WebName=myReader["WebName"].ToString();

				myReader.Close();
			}
		}
		#endregion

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

		/// <summary>
		/// 获取操作错误提示 创建于2007年04月15日
		/// </summary>
		private void GetErrorInfo()
		{
			// Both values have defaults when missing: an empty Param, and the site index as the
			// back target.
			string Param="";
			string strURL="../Index.aspx";

			//获取参数
			if(Request.Params["Param"] != null)
				 Param=Request.Params["Param"].ToString();

			//获取参数
			if(Request.Params["Prevurl"] != null && IsLocalUrl(Request.Params["Prevurl"].ToString()))
				strURL=Request.Params["Prevurl"].ToString();
			
			// A code that is not listed, or no code at all, leaves lbl_Error with whatever text
			// the markup gives it.
			switch(Param)
			{
				case "1001": lbl_Error.Text="没有找到您指定的简历！";break;
				case "1002": lbl_Error.Text="没有找到指定的兼职信息！";break;
				case "1003": lbl_Error.Text="没有找到指定的搜索器！";break;
				case "1004": lbl_Error.Text="您已经阻止20个公司，暂时不能再阻止公司！";break;
				case "1005": lbl_Error.Text="没有找到您指定的视频简历！";break;
				case "1006": lbl_Error.Text="没有找到您指定的个人会员！";break;
				case "2001": lbl_Error.Text="没有找到指定的职位信息！";break;
				case "2002": lbl_Error.Text="没有找到指定的职位模板！";break;
				case "2003": lbl_Error.Text="没有找到指定的兼职职位！";break;
				case "2004": lbl_Error.Text="没有找到指定的公司信息！";break;
				case "2005": lbl_Error.Text="没有找到指定的搜索器！";break;
				case "2006": lbl_Error.Text="没有找到指定的企业视频！";break;
				case "2911": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查询简历库！";break;
				case "2912": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查询(浏览)高级人才简历！";break;
				case "2913": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查询(浏览)毕业生简历！";break;
				case "2915": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看应聘简历库！";break;
				case "2916": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看企业人才库！";break;
				case "2919": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布/管理视频招聘！";break;
				case "2920": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能录制/上传企业视频！";break;
				case "2923": lbl_Error.Text="您的帐号发布职位数已达限，暂时不能发布招聘职位！";break;
				case "2924": lbl_Error.Text="您的帐号不具有选择公司模板的功能！";break;
				case "2925": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能标注电子地图！";break;
				case "4001": lbl_Error.Text="没有找到指定的猎聘职位！";break;
				case "4002": lbl_Error.Text="没有找到指定的高级人才！";break;
				case "5001": lbl_Error.Text="没有找到指定的院校会员！";break;
				case "5002": lbl_Error.Text="没有找到指定的毕业生简历！";break;
				case "5003": lbl_Error.Text="没有找到指定的校园信息！";break;
				case "5912": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布校园活动！";break;
				case "5914": lbl_Error.Text="您的帐号发布毕业生简历数已达限，暂时不能发布毕业生简历！";break;
				case "6001": lbl_Error.Text="没有找到指定的培训机构！";break;
				case "6002": lbl_Error.Text="没有找到指定的培训课程！";break;
				case "6003": lbl_Error.Text="没有找到指定的培训讲师！";break;
				case "6004": lbl_Error.Text="没有找到指定的培训课件！";break;
				case "6005": lbl_Error.Text="没有找到指定的培训视频！";break;
				case "6912": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布课件！";break;
				case "6913": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布培训讲师！";break;
				case "6914": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能录制/上传视频！";break;
				case "6915": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看报名信息！";break;
				case "6916": lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看培训需求！";break;
				case "6918": lbl_Error.Text="您的帐号发布课程数已达限，暂时不能发布培训课程！";break;
				case "9001": lbl_Error.Text="没有找到指定的资讯信息！";break;
				case "9002": lbl_Error.Text="没有找到您指定的分站或分站暂时被屏蔽，请联系网站工作人员！";break;
			}
			
			//返回设置
			lbl_Back.Text="<a href=\""+Server.HtmlEncode(strURL)+"\">[返回上一页]</a>";
		}

		private static bool IsLocalUrl(string url)
		{
			string u=url.Trim().Replace('\\','/');
			if(u.StartsWith("//"))
				return false;
			int end=u.IndexOfAny(new char[]{'/','?','#'});
			int colon=u.IndexOf(':');
			return colon<0 || (end>=0 && colon>end);
		}
	}
}
