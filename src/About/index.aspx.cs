/*
 * Shows the about page: on the first request it reads the site parameter row for id "0". If the
 * site is marked closed, it writes the closure text and ends the response. Otherwise it keeps the
 * site name in pub_WebName and binds the about text to lit_Desc. Read_Title runs before Display,
 * so a closed site never reaches the about query.
 */
namespace DranoVio.About
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    ///		About 的摘要说明。
    /// </summary>
    public class About : System.Web.UI.Page
    {
		public String  pub_WebName;
		public String  pub_TypeName;

        protected System.Web.UI.WebControls.DataList lit_Desc;
		DranoVio.Components.Database data = new DranoVio.Components.Database ();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A postback skips both the closure check and the rebinding.
			if (!Page.IsPostBack)
			{
                Read_Title(); 
				Display();
			}
		}

		protected void Read_Title()
		{
			//定义变量
			int Id = 0;
			DranoVio.Components.Systems getData=new DranoVio.Components.Systems();

            System.Data.SqlClient.SqlDataReader dr = getData.System_Parameter_Title(Id.ToString());
			if( dr != null ) 
			{
				// The test is on the text form, so only a value printing exactly as "False" closes
				// the site; any other value falls through to reading WebName.
				if(dr["WebState"].ToString()== "False") 
				{
					Response.Write(dr["CloseInfo"].ToString());
					// Response.End stops the page after the closure notice, so the reader is
					// closed here first.
					dr.Close();
					Response.End();
				}
				pub_WebName  = dr["WebName"].ToString() ;
				dr.Close() ;                            // 关闭连接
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
		void Display()
		{
			//文章显示:
			String Subid="0";
			// Subid is fixed at "0", so every row with Subid 0 becomes one DataList item.
			string strSQL="Select AboutUs From [bst_System_About] Where Subid=" + Subid; 
			DataView dv = data.ReaderDataView(strSQL);		
			//绑定dataList
			lit_Desc.DataSource = dv;
			lit_Desc.DataBind();
			dv.Dispose();
		}
	}
}
