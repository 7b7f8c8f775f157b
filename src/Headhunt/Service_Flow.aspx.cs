/*
 * Shows a public headhunting service-flow page with no login check. On a first request Page_Load
 * reads the site title, which ends the response when the site is closed. It then binds three
 * DataLists in turn from fixed queries: the eight most recently updated headhunt jobs, the contact
 * row, and the Headhunt_Flow text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DranoVio.Components;

namespace DranoVio.Headhunt
{
	/// <summary>
	/// service_flow 的摘要说明。
	/// </summary>
	public class Service_Flow : System.Web.UI.Page 
	{
		/// <summary>
		/// Set by Parameter_Title_Get; stays null when no parameter reader is returned.
		/// </summary>
		public string pub_WebName;
		public string pub_WebDomain;
		Publics                    TorvevoCls = new Publics();
		Offices                    TorvevoOff = new Offices();
		Database                   TorvevoDB  = new Database();
		HeadhuntDB                 TorvevoHDB = new HeadhuntDB();

		protected System.Web.UI.WebControls.DataList lit_Contact;
		protected System.Web.UI.WebControls.DataList lit_Job_New;
		protected System.Web.UI.WebControls.DataList lit_ServiceDesc;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!Page.IsPostBack)
			{
				//pub_WebName
				Parameter_Title_Get();
				//lit_Job_New
				Job_New_Get();
				//lit_Contact
				Contact_Get();
				//lit_ServiceDesc
				ServiceDesc_Get();
			}	
		}

		private void Parameter_Title_Get()
		{
			int iSubid=0;
			Systems TorvevoSys =new Systems();
			SqlDataReader dr=TorvevoSys.System_Parameter_Title(iSubid.ToString());
			if(dr!=null)
			{
				if(dr["WebState"].ToString()=="False")
				{
					// The close message is copied out first because the reader is closed before
					// the write, and its columns cannot be read after Close.
					string sCloseInfo=dr["CloseInfo"].ToString();
					dr.Close();
					Response.Write(sCloseInfo);
					Response.End();
				}
				// Reached when WebState is anything other than the exact text "False".
				pub_WebName     =dr["WebName"].ToString();
				pub_WebDomain   =dr["WebDomain"].ToString();
				dr.Close();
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

		private void Job_New_Get()
		{
			string sSql;
			// The newest eight jobs by UpdateDate, with names cut to 15 characters by SQL Left.
			sSql="Select Top 8 Heaid,Left(JobName,15) As JobName,UpdateDate From [bst_Headhunt_Job] Order By UpdateDate Desc";
			DataView dv=TorvevoDB.ReaderDataView(sSql);
			lit_Job_New.DataSource=dv;
			lit_Job_New.DataBind();
			dv.Dispose();
		}

		private void Contact_Get()
		{
			string sSql;
			string sSubid="0";
			// Subid 0 selects the parameter row, and every matching row becomes one lit_Contact
			// item.
			sSql="Select Phone,Fax,Email From [bst_System_Parameter] Where Subid="+sSubid.ToString();
			DataView dv=TorvevoDB.ReaderDataView(sSql);
			lit_Contact.DataSource=dv;
			lit_Contact.DataBind();
			dv.Dispose();
		}

		private void ServiceDesc_Get()
		{
			string sSql;
			string sSubid="0";
			// Only the Headhunt_Flow column is read; Service_Fee runs the same query for
			// Headhunt_Fee.
			sSql="Select Headhunt_Flow From [bst_System_About] Where Subid="+sSubid.ToString();
			DataView dv=TorvevoDB.ReaderDataView(sSql);
			lit_ServiceDesc.DataSource=dv;
			lit_ServiceDesc.DataBind();
			// DataBind has already copied the values into the items, so the view can be released.
			dv.Dispose();
		}

	}
}
