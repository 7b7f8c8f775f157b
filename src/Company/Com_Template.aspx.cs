/*
 * Lets a company with the right permission pick a display template and then rebuilds its generated
 * HTML pages. On first load the page checks the session and permission and reads the site title
 * settings. It then lists every template as a radio choice and preselects the company's current
 * one. BuildTemplate must run before BuildBrowse, because BuildBrowse can only select an item that
 * already exists. Submitting saves the choice and regenerates the company page and each of its job
 * pages.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace DranoVio.Company 
{
	public class Com_Template : System.Web.UI.Page
	{
		public String pub_WebName;
		public String pub_WebDomain;
		protected System.Web.UI.WebControls.RadioButtonList rbn_Template;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Template;
		protected System.Web.UI.WebControls.Button btn_Submit;

		DranoVio.Components.Publics Cbpub = new DranoVio.Components.Publics();   //公共函数
		DranoVio.Components.CompanyDB Cbcom = new DranoVio.Components.CompanyDB();   //企业操作函数
		DranoVio.Components.Database Cbdata = new DranoVio.Components.Database();   //数据库操作函数

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BuildCheck();  //检查权限
				BuildTitle();  //获取站点属性
				BuildTemplate();  //获取模板
				BuildBrowse();  //获取选中栏目
			}
		}
		
		/// <summary>
		/// Requires a company session, a comSetting string containing "23" (a setting such as
		/// "5,23" passes) and a comTerm other than "0". Anything else is redirected before the page
		/// renders.
		/// </summary>
		private void BuildCheck()
		{
			string strSetting;
			string strTerm;
			
			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
			
			strSetting = Session["comSetting"].ToString();
			strTerm = Session["comTerm"].ToString();
			
			if (strSetting.IndexOf("23") < 0 || strTerm == "0")
			Response.Redirect("../Public/Error.aspx?Param=2924&PrevUrl=../Company/");
		}
		
		/// <summary>
		/// Reads site parameters for Subid 0. When WebState is "False" the closing notice is
		/// written and the response ends, so the site name and domain are never set.
		/// </summary>
		private void BuildTitle()
		{
			int strSubid = 0;
			string strWebState;
			
			DranoVio.Components.Systems Cblog = new DranoVio.Components.Systems();
			SqlDataReader dr = Cblog.System_Parameter_Title(strSubid.ToString());
      if (dr != null)
      {
        strWebState = dr["WebState"].ToString();
        if (strWebState == "False")
        {
          Response.Write(dr["CloseInfo"].ToString());
          dr.Close();
          Response.End();
        }
				pub_WebName = dr["WebName"].ToString(); 
				pub_WebDomain = dr["WebDomain"].ToString();
        dr.Close();
      }
		}
		
		private void BuildBrowse()
		{
			string strSql;  //SQL语句
			string strComid;
			
			if (Session["Comid"] == null || Session["comUsername"] == null)
			{
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());
				return ;
			}
			strComid = Session["Comid"].ToString();
			
			strSql = "Select Templateid From [bst_Company_Account] Where Comid=" + strComid.ToString();
			SqlDataReader dr = Cbdata.ReaderRows(strSql);
			if (dr.Read())
      {
        string strTemplateid = dr["Templateid"].ToString();
				// SelectedValue is set only when an item with that value exists, so a Templateid
				// missing from the list leaves nothing selected.
				for (int i=0;i<rbn_Template.Items.Count;i++)
				{
					if (strTemplateid == rbn_Template.Items[i].Value.ToString())
						rbn_Template.SelectedValue = strTemplateid;
				}
      }
			dr.Close();
		}
		
		private void BuildTemplate()
		{
			string strSql;  //SQL语句
			
			strSql = "Select Tid,TemplateName,StylePicture From [bst_Company_Template]";
			SqlDataReader dr = Cbdata.ReaderRows(strSql);
			while (dr.Read())
				rbn_Template.Items.Add(new ListItem(dr["TemplateName"].ToString() + "<br><img src=../Images/HtmlTemplate/Template/" + dr["StylePicture"].ToString() + " width=120 height=140>",dr["Tid"].ToString()));
			dr.Close();
		}
		
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strSql;  //SQL语句
			string strComid;
			string strTemplateid;

			if (Session["Comid"] == null || Session["comUsername"] == null)
				Response.Redirect("Login.aspx?Prevurl=" + Request.CurrentExecutionFilePath.ToString());			
			strComid = Session["Comid"].ToString();
			strTemplateid = Cbpub.ReplaceString(rbn_Template.SelectedValue.ToString());
			
			// Only the current company's account row changes; the chosen Tid passes through
			// ReplaceString first.
			strSql  = "Update [bst_Company_Account] Set TemplateID=" + strTemplateid + " Where Comid=" + strComid.ToString();
			Cbdata.UpdateData(strSql);

      string strRetVal;
      // After saving, the company page and then each of the company's job detail pages are
      // rebuilt, so they all follow the new template.
      strRetVal = Cbcom.Build_HtmlCompany(strComid, "0");
      SqlDataReader dr = Cbdata.ReaderRows("Select Jobid,Comid From [bst_Company_Job] Where Comid=" + strComid.ToString());
      while (dr.Read())
        strRetVal = Cbcom.Build_HtmlJobDetail(strComid, dr["Jobid"].ToString(), "0");
      dr.Close();
			// The alert reloads this page, and on that fresh load BuildBrowse preselects the
			// template just saved.
			Response.Write("<script>alert('保存成功！');location.href='" + Request.CurrentExecutionFilePath.ToString() + "';</script>");
		}
		
		#region Web Form 设计器生成的代码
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
	}
}
