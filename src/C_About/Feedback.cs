/*
 * Takes a feedback form and passes it, with the site id from Session["Subid"], to
 * OB.Other_Feedback_Add. Page_Load reads the session on every request, postbacks included, so
 * pub_Subid is set before btn_Submit_Click runs. A missing id redirects to ../Index.aspx and ends
 * the response. Models_Parameter runs only on the first request, to apply the closed-site check
 * and read WebName.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using DranoVio.Components;


namespace DranoVio.C_About
{
	/// <summary>
	/// Feedback 的摘要说明。
	/// </summary>
	public class Feedback : System.Web.UI.Page
	{
		Publics PS = new Publics();
		Offices OB = new Offices();

		public string pub_WebName;
		public string pub_TypeName;
		public string pub_Subid;

		protected System.Web.UI.WebControls.DropDownList ddl_Typeid;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Typeid;
		protected System.Web.UI.WebControls.TextBox txt_Memo;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Memo;
		protected System.Web.UI.WebControls.TextBox txt_Realname;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Realname;
		protected System.Web.UI.WebControls.TextBox txt_Email;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Email;
		protected System.Web.UI.WebControls.RegularExpressionValidator rev_Email;
		protected System.Web.UI.WebControls.TextBox txt_Phone;
		protected System.Web.UI.WebControls.TextBox txt_QQ;
		protected System.Web.UI.WebControls.Button btn_Submit;
		protected System.Web.UI.WebControls.Label lbl_Error;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				// The field is set on every request because page fields do not keep their values
				// between requests. The click handler runs after Load on a postback and reads
				// pub_Subid.
				pub_Subid = Session["Subid"].ToString();

				if(!Page.IsPostBack)
				{
					Models_Parameter();

				}
			}
		}


		private void Models_Parameter()
		{
			DranoVio.Components.Systems obj = new DranoVio.Components.Systems();
			SqlDataReader DR = obj.System_Parameter_Title(pub_Subid);

			if(DR!= null)
			{
				if(DR["WebState"].ToString()=="False")
				{
					Response.Write(DR["CloseInfo"].ToString());
					DR.Close();
					Response.End();
				}
				
				pub_WebName = DR["WebName"].ToString();

				DR.Close();
			}
		}

		protected void btn_Submit_Click(object sender, System.EventArgs e)
		{
			string strRet;
			string Subid = pub_Subid;
			string Realname = PS.ReplaceString(txt_Realname.Text.ToString());
			string Phone = PS.ReplaceString(txt_Phone.Text.ToString());
			string Email = PS.ReplaceString(txt_Email.Text.ToString());
			string QQ = PS.ReplaceString(txt_QQ.Text.ToString());
			string Typeid = PS.ReplaceString(ddl_Typeid.SelectedValue.ToString());
			// Memo goes through ReplaceRichString; every other field goes through ReplaceString.
			string Memo = PS.ReplaceRichString(txt_Memo.Text.ToString());

			strRet = OB.Other_Feedback_Add(Realname,Phone,Email,QQ,Typeid,Memo,Subid);

			// Any return other than "0" counts as success. The script then shows an alert and
			// loads Feedback.aspx afresh, which empties the form. A return of "0" keeps the
			// entered values on the page and shows the error label.
			if(strRet != "0")
				Response.Write("<script>alert('您的反馈信息已成功提交的网站！');location.href='Feedback.aspx';</script>");
			else
				lbl_Error.Text = "操作失败！请检测您的数据是否合法";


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
	}
}
