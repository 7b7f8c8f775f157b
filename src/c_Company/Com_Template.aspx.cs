/*
 * Lets a logged-in company pick a page template and saves it to its account. On first load
 * Page_Load checks the session, reads the site title, fills the radio list with every template as
 * a name plus a preview image, and pre-selects the account's current TemplateID. The submit
 * handler writes the chosen id, then calls the company and job page builders, and reloads the page
 * with a success alert. Subid must be in session, or the request goes to the site index.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DranoVio.Components;

namespace DranoVio.c_Company
{
	/// <summary>
	/// Com_Template 自定义页面风格
	/// </summary>
	public class Com_Template : System.Web.UI.Page
	{
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected System.Web.UI.WebControls.RadioButtonList rbn_Template;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Template;
		protected System.Web.UI.WebControls.Button btn_Submit;

		private Publics dsoPub = new Publics();
		private CompanyDB dsoDB = new CompanyDB();
		private Database dsoData = new Database();
			

		public Com_Template()
		{
		}

		//Page_Load 事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"] == null) 
				Response.Redirect("../Index.aspx");
			else 
			{
				pub_Subid = Session["Subid"].ToString();

				// Setup runs only on the first request; on a postback, only the session check
				// above runs before the click handler.
				if (!Page.IsPostBack) 
				{
					//检查权限
					Check_Validate();

					//设置标题
					Set_Page_Title();

					//初始化选项
					Get_Template_List();

					//加载数据
					Get_Layout_Resume();
				}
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

		//检查权限
		private void Check_Validate()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());

			string strSetting = Session["comSetting"].ToString();
			string strTerm = Session["comTerm"].ToString();
			// Access needs the substring "23" inside comSetting and a comTerm other than "0";
			// otherwise the user is sent to the error page.
			if (strSetting.IndexOf("23")<0 || strTerm=="0") 
				Response.Redirect("../Public/Error.aspx?Param=2924&PrevUrl=../Company/");
		}

		//设置标题
		private void Set_Page_Title()
		{
			DranoVio.Components.Systems dsoSys = new DranoVio.Components.Systems();
			SqlDataReader dr = dsoSys.System_Parameter_Title(pub_Subid);
			// A null reader leaves the name and domain null. When the site is flagged closed, its
			// closing text is written and the response ends.
			if (dr!=null) 
			{
				if (dr["WebState"].ToString()=="False") 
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

		//加载加载模板列表
		private void Get_Template_List()
		{
			string strTSQL = "Select Tid,TemplateName,StylePicture From [bst_Company_Template]";
			SqlDataReader dr = dsoData.ReaderRows(strTSQL);
			while (dr.Read()) 
			{
				// The item text carries HTML, so each choice shows its name above a 120x140
				// preview image; the value is the Tid that gets saved.
				rbn_Template.Items.Add(
					new ListItem(dr["TemplateName"].ToString()+"<br><img src=../Images/HtmlTemplate/Template/"+dr["StylePicture"].ToString()+" width=120 height=140>" 
						,dr["Tid"].ToString()));
			}
			dr.Close();
		}

		//加载默认模板选择状态
		private void Get_Layout_Resume()
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string strId = Session["Comid"].ToString();

			string strTSQL = "Select Templateid From [bst_Company_Account] Where Comid="+strId.ToString();
			string strValue;
			SqlDataReader dr = dsoData.ReaderRows(strTSQL);
			if (dr.Read()) 
			{
				strValue = dr["Templateid"].ToString();
				// The value is matched against the loaded items before assigning, so SelectedValue
				// is never set to a value missing from the list, which ListControl rejects with an
				// exception. An account whose template no longer exists is left with nothing
				// selected.
				for (int i=0;i<rbn_Template.Items.Count;i++) 
				{
					if (strValue==rbn_Template.Items[i].Value.ToString()) 
						rbn_Template.SelectedValue = strValue;
				}
			}
			dr.Close();
		}

		//保存
		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			if (Session["Comid"]==null || Session["comUsername"]==null) 
				Response.Redirect("Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
			string strId = Session["Comid"].ToString();

			//自定义页面风格
			string strTSQL;
			// The chosen Tid, passed through ReplaceString, goes straight into the update
			// statement.
			string strTemplateId = dsoPub.ReplaceString(rbn_Template.SelectedValue.ToString());
			strTSQL = "Update [bst_Company_Account] Set TemplateID="+strTemplateId+" Where Comid="+strId.ToString();
			dsoData.UpdateData(strTSQL);

			//生成企业公司详细信息
			string strHtml = dsoDB.Build_HtmlCompany(strId,pub_Subid);

			//生成企业职位详细信息
			strTSQL = "Select Jobid,Comid From [bst_Company_Job] Where Comid="+strId.ToString();
			SqlDataReader dr = dsoData.ReaderRows(strTSQL);
			while (dr.Read()) 
			{
				strHtml = dsoDB.Build_HtmlJobDetail(strId,dr["Jobid"].ToString(),pub_Subid);
			}
			dr.Close();

			// Reloading the same path reruns the first-load setup, which shows the saved choice as
			// selected.
			Response.Write("<script>alert('保存成功！');location.href='"+Request.CurrentExecutionFilePath.ToString()+"';</script>");
		}

	}
}
