/*
 * Binds the footer list for the sub-site held in Session["Subid"], on the first load only, and
 * redirects to the index page when no sub-site is set.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.C_Controls.Browse{
	public class Footer : System.Web.UI.UserControl{
		protected System.Web.UI.WebControls.DataList lit_Footer;

		private void Page_Load(object sender, System.EventArgs e){
			if(!this.Page.IsPostBack){
				Page_Footer();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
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
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Footer(){
			if(Session["Subid"] == null){
				Response.Redirect("../../Index.aspx");
			}else{
				string strSubid = Session["Subid"].ToString();
                Systems clsSystem = new Systems();
				DataView dvList = new DataView();
                // The empty DataView created just above is replaced at once by the view that
                // System_Parameter_Footer returns.
                dvList = clsSystem.System_Parameter_Footer(strSubid.ToString());
				lit_Footer.DataSource = dvList;
				lit_Footer.DataBind();
                dvList.Dispose();
			}
		}
	}
}
