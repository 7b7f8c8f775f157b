/*
 * Shows an error message for a numeric code in the Param request value, plus a back link built
 * from the Prevurl request value. Page_Load checks the session and site state first, then fills
 * the message and link on the first GET. Fun_BackUrl keeps the given back address only if it is an
 * http/https absolute address or a relative path; anything else is replaced with ../Index.aspx,
 * which is also the default when Prevurl is missing.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
namespace DranoVio.c_Public
{
	public class Error : System.Web.UI.Page
	{
		protected Label lbl_Error;
		protected Label lbl_Back;
		public string pub_WebName;
		public string pub_Subid;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Response.Redirect(string) ends the response, so pub_Subid is set only when the
			// session holds a site id.
			if(Session["Subid"]==null)
			{
				Response.Redirect("../Index.aspx");
			}
			pub_Subid=Session["Subid"].ToString();
			if (!Page.IsPostBack)
			{
				// The site check runs first, so for a closed site Response.End stops the page
				// before any message is shown.
				Fun_SystemParameterTitle();
				Fun_Error();
			}
		}
		void Fun_SystemParameterTitle()
		{
			DranoVio.Components.Systems Bst_Systems=new DranoVio.Components.Systems();
			SqlDataReader Bst_Data=Bst_Systems.System_Parameter_Title(pub_Subid);
			if(Bst_Data!=null)
			{
				if(Bst_Data["WebState"].ToString()=="False")
				{
					Response.Write(Bst_Data["CloseInfo"].ToString());
					Bst_Data.Close();
					Response.End();
				}
				pub_WebName=Bst_Data["WebName"].ToString();
				Bst_Data.Close();
			}
		}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		private void Fun_Error()
		{
			// Without a Param value, Type is empty and matches no case.
			string Type="";
			string Prevurl="../Index.aspx";
			if(Request.Params["Param"]!=null)
			{
				Type=Request.Params["Param"].ToString();
			}
			if(Request.Params["Prevurl"]!=null)
			{
				Prevurl=Request.Params["Prevurl"].ToString();
			}
			// An unmatched code leaves lbl_Error with whatever text the markup gives it; the back
			// link is built in every case.
			switch(Type)
			{
				case "1001":
					lbl_Error.Text="没有找到您指定的简历！";
					break;
				case "1002":
					lbl_Error.Text="没有找到指定的兼职信息！";
					break;
				case "1003":
					lbl_Error.Text="没有找到指定的搜索器！";
					break;
				case "1004":
					lbl_Error.Text="您已经阻止20个公司，暂时不能再阻止公司！";
					break;
				case "1005":
					lbl_Error.Text="没有找到您指定的视频简历！";
					break;
				case "1006":
					lbl_Error.Text="没有找到您指定的个人会员！";
					break;
				case "2001":
					lbl_Error.Text="没有找到指定的职位信息！";
					break;
				case "2002":
					lbl_Error.Text="没有找到指定的职位模板！";
					break;
				case "2003":
					lbl_Error.Text="没有找到指定的兼职职位！";
					break;
				case "2004":
					lbl_Error.Text="没有找到指定的公司信息！";
					break;
				case "2005":
					lbl_Error.Text="没有找到指定的搜索器！";
					break;
				case "2006":
					lbl_Error.Text="没有找到指定的企业视频！";
					break;
				case "2911":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查询简历库！";
					break;
				case "2912":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查询(浏览)高级人才简历！";
					break;
				case "2913":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查询(浏览)毕业生简历！";
					break;
				case "2915":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看应聘简历库！";
					break;
				case "2916":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看企业人才库！";
					break;
				case "2919":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布/管理视频招聘！";
					break;
				case "2920":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能录制/上传企业视频！";
					break;
				case "2923":
					lbl_Error.Text="您的帐号发布职位数已达限，暂时不能发布招聘职位！";
					break;
				case "2924":
					lbl_Error.Text="您的帐号不具有选择公司模板的功能！";
					break;
				case "2925":
					lbl_Error.Text="您的帐号不具有电子地图的功能！";
					break;
				case "4001":
					lbl_Error.Text="没有找到指定的猎聘职位！";
					break;
				case "4002":
					lbl_Error.Text="没有找到指定的高级人才！";
					break;
				case "5001":
					lbl_Error.Text="没有找到指定的院校会员！";
					break;
				case "5002":
					lbl_Error.Text="没有找到指定的毕业生简历！";
					break;
				case "5003":
					lbl_Error.Text="没有找到指定的校园信息！";
					break;
				case "5912":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布校园活动！";
					break;
				case "5914":
					lbl_Error.Text="您的帐号发布毕业生简历数已达限，暂时不能发布毕业生简历！";
					break;
				case "6001":
					lbl_Error.Text="没有找到指定的培训机构！";
					break;
				case "6002":
					lbl_Error.Text="没有找到指定的培训课程！";
					break;
				case "6003":
					lbl_Error.Text="没有找到指定的培训讲师！";
					break;
				case "6004":
					lbl_Error.Text="没有找到指定的培训课件！";
					break;
				case "6005":
					lbl_Error.Text="没有找到指定的培训视频！";
					break;
				case "6912":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布课件！";
					break;
				case "6913":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能发布培训讲师！";
					break;
				case "6914":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能录制/上传视频！";
					break;
				case "6915":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看报名信息！";
					break;
				case "6916":
					lbl_Error.Text="您的帐号不具有该权限或帐号已到期，暂时不能查看培训需求！";
					break;
				case "6918":
					lbl_Error.Text="您的帐号发布课程数已达限，暂时不能发布培训课程！";
					break;
				case "9001":
					lbl_Error.Text="没有找到指定的资讯信息！";
					break;
				case "9002":
					lbl_Error.Text="没有找到您指定的分站或分站暂时被屏蔽，请联系网站工作人员！";
					break;
				default:
					break;
			}
			// HtmlAttributeEncode keeps characters such as a double quote inside the href value.
			lbl_Back.Text="<a href=\""+HttpUtility.HtmlAttributeEncode(Fun_BackUrl(Prevurl.ToString()))+"\">[返回上一页]</a>";
		}
		/// <summary>
		/// Returns the address unchanged when it is an absolute http or https URI, or a relative
		/// path with no scheme; otherwise it returns ../Index.aspx.
		/// </summary>
		private string Fun_BackUrl(string Url)
		{
			string Value=Url.Trim();
			Uri Target;
			// Absolute URIs with any other scheme, such as mailto:x, are replaced.
			if(Uri.TryCreate(Value,UriKind.Absolute,out Target))
			{
				return (Target.Scheme==Uri.UriSchemeHttp || Target.Scheme==Uri.UriSchemeHttps)?Value:"../Index.aspx";
			}
			// For text that does not parse as absolute, a ':' before the first '/', '?' or '#'
			// would mark a scheme, so that case is rejected too; list.aspx?t=1:2 has the head
			// list.aspx and is kept.
			int End=Value.IndexOfAny(new char[]{'/','?','#'});
			string Head=End<0?Value:Value.Substring(0,End);
			return Head.IndexOf(':')<0?Value:"../Index.aspx";
		}
	}
}
