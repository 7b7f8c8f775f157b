/*
 * On a first, non-postback load, reads the footer rows for class 0 through Systems and binds them
 * to the lit_Footer DataList.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
	public class Footer : System.Web.UI.Page
	{
    protected System.Web.UI.WebControls.DataList lit_Footer;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The footer is bound only once; postbacks keep what is already bound.
			if(!this.Page.IsPostBack)
			{
				FooterRead();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
 
    //读取页脚信息
    private void FooterRead()
    {
      int NClass=0;
      Systems cl_System= new Systems();
      // This empty view is replaced at once by the result of the next call.
      DataView dv_Footer= new DataView();
      dv_Footer= cl_System.System_Parameter_Footer(NClass.ToString());

      this.lit_Footer.DataSource=dv_Footer;
      this.lit_Footer.DataBind();
      // Disposed only after DataBind has finished reading it.
      dv_Footer.Dispose();
    }
	}
}
