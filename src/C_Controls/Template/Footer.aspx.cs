/*
 * Renders the footer for a sub-site. On the first request, FooterInit takes Subid from the request
 * parameters, falling back to "0", then binds the DataView from Systems.System_Parameter_Footer to
 * the DataList.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Controls.Template
{
	public class Footer : System.Web.UI.Page
	{
		protected DataList lit_Footer;

		#region 定义类
		Publics conObj=new Publics();
		#endregion

		#region 页面初始加载
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
				FooterInit();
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

		#region 读取
		private void FooterInit()
		{
			string Subid="0";
			// Subid is replaced only when the parameter passes conObj.IsNumeric; otherwise the
			// footer for Subid "0" is read.
			if (Request.Params["Subid"]!=null && conObj.IsNumeric(Request.Params["Subid"].ToString()))
				Subid=conObj.ReplaceString(Request.Params["Subid"].ToString());

			Systems sysObj=new Systems();
			DataView footerdv=new DataView();
			footerdv=sysObj.System_Parameter_Footer(Subid.ToString());

			lit_Footer.DataSource=footerdv;
			lit_Footer.DataBind();
			// Disposing the view after DataBind is fine because the items have already been built
			// from it.
			footerdv.Dispose();
		}
		#endregion
	}
}
