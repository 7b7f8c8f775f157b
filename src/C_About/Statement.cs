/*
 * Shows the Statement text for the site whose id is in Session["Subid"]. Page_Load runs
 * Models_Parameter and then Bind_Desc, and only on the first request. The first call fills
 * pub_Subid from the session, redirects to ../Index.aspx when the id is missing, and ends the
 * response with CloseInfo for a site whose WebState reads "False". The second call binds that
 * site's Statement column.
 */
using System;
using System.Data;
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
	/// Statement 的摘要说明。
	/// </summary>
	public class Statement : System.Web.UI.Page
	{
		Database DB = new Database();

		public string pub_WebName;
		public string pub_TypeName;
		public string pub_Subid;

		protected System.Web.UI.WebControls.DataList lit_Desc;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!Page.IsPostBack)
			{
				Models_Parameter();	
				Bind_Desc();

			}
		}


		private void Models_Parameter()
		{
			DranoVio.Components.Systems obj = new DranoVio.Components.Systems();

			// Response.Redirect ends the response, so Bind_Desc never builds its query from a null
			// pub_Subid.
			if(Session["Subid"]==null)
				Response.Redirect("../Index.aspx");
			else
			{
				pub_Subid = Session["Subid"].ToString();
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
		}

		/// <summary>
		/// 绑定关于说明
		/// </summary>
		private void Bind_Desc()
		{
			string Subid = pub_Subid;
			// The id is concatenated as text; for example, "6" gives Where Subid=6.
			string SQL = "Select Statement From [bst_System_About] Where Subid="+ Subid.ToString();

			DataView DV = DB.ReaderDataView(SQL);
			
			lit_Desc.DataSource = DV;
			lit_Desc.DataBind();
			
			DV.Dispose();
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
