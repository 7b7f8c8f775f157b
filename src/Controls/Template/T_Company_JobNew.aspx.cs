/*
 * Binds up to ten of one company's newest active jobs to lit_JobNew on a first, non-postback load.
 * The Comid query value is checked, converted to a number and placed into the SQL text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data;
using DranoVio.Components;

namespace DranoVio.Controls.Template
{
	public class Company_JobNew : System.Web.UI.Page
	{
    Publics ClPublic= new Publics();
    Database DataBase= new Database();
    Systems cl_System= new Systems();
    CompanyDB cl_CompanyDB= new CompanyDB();
    protected System.Web.UI.WebControls.DataList lit_JobNew;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The list is built only on the first request and is not rebuilt on postbacks.
			if(!this.Page.IsPostBack)
			{
				NewJobList();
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
    //最新职位
    private void NewJobList()
    {
      string Comid="0";
      if(Request.Params["Comid"]!=null && ClPublic.IsNumeric(Request.Params["Comid"].ToString()))
      {
        Comid=ClPublic.ReplaceString(Request.Params["Comid"].ToString());
      }
      long ComidValue;
      // A failed parse leaves ComidValue at 0, and the SQL carries this number rather than the raw
      // query text.
      long.TryParse(Comid,out ComidValue);
      // Keeps rows whose JobFlag is 1 and whose age in days is at most ValidityDays, newest
      // UpdateDate first; a job 31 days old with 30 validity days is left out.
      string SqlNewJobList="Select Top 10 Jobid,Comid,JobName,CreateDate From [bst_Company_Job] Where JobFlag=1 And DateDiff(d,CreateDate,Getdate())<=ValidityDays "+
        " And Comid="+ComidValue.ToString()+" Order By UpdateDate Desc"; 
      DataView dv_NewJobList=DataBase.ReaderDataView(SqlNewJobList);
			
      this.lit_JobNew.DataSource=dv_NewJobList;
      this.lit_JobNew.DataBind();
      dv_NewJobList.Dispose();
    }

	}
}
