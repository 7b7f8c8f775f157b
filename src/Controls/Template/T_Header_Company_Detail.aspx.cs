/*
 * On a first, non-postback load, fills three public header fields and a drop-down list of
 * sub-sites. HeaderRead reads the site name, domain and URL, and webList adds one entry per
 * sub-site. Choosing an entry posts back to WebList_Changed, which writes a script that opens that
 * sub-site's address in a new window.
 */
using System;
using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.Controls.Template
{
	public class Header_Company_Detail : System.Web.UI.Page
	{
    /// <summary>
    /// The three fields are set by HeaderRead and stay null if it gets no reader back.
    /// </summary>
    public string pub_WebName;
    public string pub_WebDomain;
    public string pub_WebUrl;

    Systems cl_Systems=new Systems();
    protected System.Web.UI.WebControls.DropDownList ddl_WebList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
        HeaderRead();
        webList();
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
    //读取页头
    private void HeaderRead()
    {
      int NClass=0;
      // The columns are read without calling Read(), so the reader returned for class "0" must
      // already be on a row.
      SqlDataReader cl_ReaderHeader= cl_Systems.System_Paramter_Header(NClass.ToString());
      if(cl_ReaderHeader!=null)
      {
        this.pub_WebName=cl_ReaderHeader["WebName"].ToString();
        this.pub_WebDomain=cl_ReaderHeader["WebDomain"].ToString();
        this.pub_WebUrl=cl_ReaderHeader["WebUrl"].ToString();
        // The reader is closed only inside the null check, because there is nothing to close
        // otherwise.
        cl_ReaderHeader.Close();
      }
    }
    //分站列表
    private void webList()
    {
      SqlDataReader cl_ReaderWeb= cl_Systems.System_Subweb_List();

      while(cl_ReaderWeb.Read())
      {
        this.ddl_WebList.Items.Add(new System.Web.UI.WebControls.ListItem(cl_ReaderWeb["cnName"].ToString(),"http://"+cl_ReaderWeb["DomainName"].ToString()));
      }
      cl_ReaderWeb.Close();
    }

    //选择分站
    protected void WebList_Changed(object sender,System.EventArgs e)
    {
      // The script is written straight into the response, ahead of the rendered page.
      Response.Write("<script>window.open('"+this.ddl_WebList.SelectedValue.ToString()+"');</script>");
    }
	}
}
