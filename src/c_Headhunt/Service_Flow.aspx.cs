/*
 * Shows the headhunting service flow page for the site whose Subid is in the session. Once the
 * site settings load, it binds the newest headhunt jobs, the contact details and the flow text to
 * three lists. Everything loads only on a first request, and a closed site ends the page before
 * any binding.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DranoVio.c_Headhunt
{
	/// <summary>
	/// 猎头服务、服务流程类
	/// </summary>
	public class Service_Flow : System.Web.UI.Page
	{
		/// <summary>
		/// pub_Subid is refreshed from the session on every request, while Load_Parameter fills the
		/// name and domain only on a first request.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_Contact;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DataList lit_ServiceDesc;

		DranoVio.Components.Publics bll = new DranoVio.Components.Publics();
		DranoVio.Components.Offices off = new DranoVio.Components.Offices();
		DranoVio.Components.Database data = new DranoVio.Components.Database();
		DranoVio.Components.HeadhuntDB hltdb = new DranoVio.Components.HeadhuntDB();

		private void Page_Load(object sender, System.EventArgs e) 
		{
			if (Session["Subid"] == null) Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
				if (!Page.IsPostBack)
				{
					// The settings load comes first, so Response.End for a closed site happens
					// before the other queries.
					Load_Parameter();

					JobList_New();
					Contact_read();
					ServiceDesc();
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

		/// <summary>
		/// 装载系统参数
		/// </summary>
		private void Load_Parameter()
		{
			DranoVio.Components.Systems sys = new DranoVio.Components.Systems();
			SqlDataReader dr = sys.System_Parameter_Title(pub_Subid);
			if (dr != null)
			{
				// The reader is indexed without Read, so it must already be positioned on a row;
				// when WebState is "False", only CloseInfo is sent and the page stops.
				if (dr["WebState"].ToString() == "False")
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

		/// <summary>
		/// 最近8条热门职位
		/// </summary>
		private void JobList_New()
		{
			string str_Sql;
			string str_Subid = pub_Subid;
			// Up to eight jobs are returned, most recently updated first, with names trimmed to 15
			// characters by SQL Left.
			str_Sql = "Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Where Subid=" + str_Subid + " Order By UpdateDate Desc";
			DataView dv1 = data.ReaderDataView(str_Sql);
			lit_Job_New.DataSource = dv1;
			lit_Job_New.DataBind();
			dv1.Dispose();
		}

		/// <summary>
		/// 获取系统联络方式
		/// </summary>
		private void Contact_read()
		{
			string str_Sql;
			string str_Subid = pub_Subid;
			// Binds the phone, fax and email of this site's parameter row.
			str_Sql = "Select Phone,Fax,Email From [bst_System_Parameter] Where Subid=" + str_Subid.ToString();
			DataView dv2 = data.ReaderDataView(str_Sql);
			lit_Contact.DataSource = dv2;
			lit_Contact.DataBind();
			dv2.Dispose();

		}

		/// <summary>
		/// 猎头服务流程
		/// </summary>
		private void ServiceDesc()
		{
			string str_Sql;
			string str_Subid = pub_Subid;
			// Uses the same About row as the fee and intro pages but selects the flow column.
			str_Sql = "Select Headhunt_Flow From [bst_System_About] Where Subid=" + str_Subid.ToString();
			DataView dv2 = data.ReaderDataView(str_Sql);
			lit_ServiceDesc.DataSource = dv2;
			lit_ServiceDesc.DataBind();
			dv2.Dispose();
		}
	}
}
