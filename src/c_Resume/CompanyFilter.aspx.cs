/*
 * Lets a signed-in person keep and edit a list of companies to filter out. Page_Load needs a Subid
 * in session; on the first request it checks the login, loads the site settings and binds the
 * current filter list, and on postbacks only the event handlers act. btn_Search_Click fills a
 * second list with matching companies, and btn_Filter_Click adds the checked ones to the person's
 * filter rows. btn_NoFilter_Click and the Delete item command remove rows. Every change is keyed
 * on the Perid and perUsername session values, and the two button handlers end by redirecting back
 * to this page so it is rebuilt from the database.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using DranoVio.Components ;
namespace DranoVio.c_Resume
{
	public class Res_Resume_CompanyFilter : System.Web.UI.Page
	{
		Publics Pub     = new Publics(); 
		Database Data   = new Database();
		ResumeDB Pub_ResumeDB = new ResumeDB();
			
		#region "---------- 成员定义 ----------"
		/// <summary>
		/// Site name filled by BindWebParam; it is public, so the page's markup can read it.
		/// </summary>
		public string pub_WebName;
        /// <summary>
        /// Site id copied from Session["Subid"] on every request and passed to the settings lookup.
        /// </summary>
        public string pub_Subid;

		protected System.Web.UI.WebControls.Panel pan_CompanySearch;
		protected System.Web.UI.WebControls.TextBox txt_Key;
		protected System.Web.UI.WebControls.Button btn_Search;
		protected System.Web.UI.WebControls.Button btn_Filter;
		protected System.Web.UI.WebControls.Button btn_NoFilter;
		protected System.Web.UI.WebControls.RequiredFieldValidator rfv_Key;
		protected System.Web.UI.WebControls.ValidationSummary vas_Search;
		protected System.Web.UI.WebControls.DataList lit_CompanySearch;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox chk_All;
		protected System.Web.UI.WebControls.DataList lit_CompanyFilter;
        #endregion
		
		#region "---------- 窗体加载 ----------"	
		private void Page_Load(object sender, System.EventArgs e)
		{
	         // Without a site id in session nothing else runs, because Redirect ends the request.
	         if(Session["Subid"] == null ) 
		          Response.Redirect("../Index.aspx");
		     else
		     {
			   pub_Subid = Session["Subid"].ToString();
		       if (!Page.IsPostBack)
		       {
			      CheckLogin();  //检测用户登录		
			      BindWebParam();//读取系统信息
			      // The search panel stays hidden until btn_Search_Click shows it.
			      pan_CompanySearch.Visible=false;
			      BindList();					        
			   }
             }
		}
		#endregion
		
		#region "---------- 用户检测 ----------"
		private void CheckLogin()
		{
		    // Passes this page's path as Prevurl to the login page.
		    if(Session["Perid"] == null || Session["perUsername"] == null) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString());
		}
		#endregion
		
		#region "---------- 基本设置 ----------"
		private void BindWebParam()
		{
		    Systems Sys = new Systems();		    
		    System.Data.SqlClient.SqlDataReader rd = Sys.System_Parameter_Title(pub_Subid);
		    if (rd!=null)
		    {
		        // When the site is marked closed, only its closing message is written, and
		        // Response.End stops the page, so the WebName line below never runs.
		        if (rd["WebState"].ToString()=="False")   
		        {
					Response.Write(rd["CloseInfo"].ToString());
					rd.Close();
					Response.End();  				
				}
		        pub_WebName = rd["WebName"].ToString();
		        rd.Close();
		    }
		}
		#endregion  
		
		#region "---------- 页面OnInit ----------"
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();  	
			base.OnInit(e);
		}
			
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load); 
		}
		#endregion

		#region "---------- 数据绑定 ----------"
		/// <summary>
		/// Rebinds the filter list for the session person; runs on the first request and after each
		/// item command.
		/// </summary>
		private void BindList()
		{
		    if(Session["Perid"] == null || Session["perUsername"] == null ) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString());
 		    string Perid = Session["Perid"].ToString();
  		    string Perjobname = Session["perUsername"].ToString();   
  		    	
		    DataView DataList=Pub_ResumeDB.Person_Filter_List(Perid,Perjobname);
		    lit_CompanyFilter.DataSource=DataList;            	
		    lit_CompanyFilter.DataBind();   		    
		    DataList.Dispose();            		    		    
		}
		#endregion
		
		#region "---------- 列表动作 ----------"
		protected void CompanyFilter_ItemCommand(object sender,DataListCommandEventArgs e)
		{
		    if(Session["Perid"] == null || Session["perUsername"] == null ) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString());
		    string sqlStr;
		    string Perid = Session["Perid"].ToString();
		    string Perjobname = Session["perUsername"].ToString();
		    // DataKeys holds each bound row's key in item order, so the clicked item's index gives
		    // the filter row id (Mid).
		    string FilterId = lit_CompanyFilter.DataKeys[e.Item.ItemIndex].ToString();
		    
            // Only Delete has an action; any other command just falls through to the rebind below.
            switch(e.CommandName.ToString())
            {
				case "Delete": 
                    // The row must match Perid and Username as well as Mid, so only this person's
                    // own rows can be removed.
                    sqlStr="Delete [bst_Person_Filter] Where Perid=" + Perid + " And Username='" + Perjobname + "' And Mid=" + FilterId.ToString(); 
					Data.UpdateData (sqlStr); 
					break;
		    }
		    
		    BindList();
		}
#endregion

#region "---------- 搜寻公司 ----------"
		protected void btn_Search_Click(object sender, System.EventArgs e)
		{
		   string sqlStr;
		   string SearchKey=Pub.ReplaceString(txt_Key.Text.ToString());
		   
		   pan_CompanySearch.Visible=true;
		   // Returns at most 100 companies whose name contains the key anywhere, most recently
		   // updated first.
		   sqlStr="Select Top 100 Comid,CompanyName From [bst_Company_Account] Where CompanyName Like '%" + SearchKey + "%' Order By UpdateDate Desc";
		   DataView DataList=Data.ReaderDataView(sqlStr); 
		   lit_CompanySearch.DataSource=DataList;            	
		   lit_CompanySearch.DataBind();   		    
		   DataList.Dispose();     
		}

		protected void btn_Filter_Click(object sender, System.EventArgs e)
		{
		   if(Session["Perid"] == null || Session["perUsername"] == null ) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString());
		   System.Data.SqlClient.SqlDataReader rd;
		   string sqlStr;
		   string Perid = Session["Perid"].ToString();
		   string Perjobname = Session["perUsername"].ToString();
		   
           // Walks the search results by index; DataKeys[i] gives each row's Comid.
           for (int i=0;i<lit_CompanySearch.Items.Count;i=i+1)
           {
            int CompanyId = Convert.ToInt32(lit_CompanySearch.DataKeys[i]);
		    CheckBox chk_Comid=(CheckBox) lit_CompanySearch.Items[i].FindControl("chk_Comid");
            if(chk_Comid.Checked) //屏蔽公司
			{
			  int ItemCount;
			  string FlagStr;
			  // The count is fetched again for each checked company, so rows added earlier in this
			  // loop count toward the limit of 20. Example: with 19 saved rows and three companies
			  // checked, the first is added, the second sees 20 and sends the person to error
			  // 1004, and the third is never reached, while the first stays saved.
			  sqlStr="Select Count(Mid) From [bst_Person_Filter] Where Perid='" + Perid + "' And Username='" + Perjobname + "'";
			  rd=Data.ReaderRow(sqlStr);
			  ItemCount = Convert.ToInt32(rd.GetValue(0).ToString());
			  rd.Close();
			  
			  if (ItemCount < 20)
			  {
				  // The company is added only when it is not already in this person's list, so
				  // checking a listed company again adds no second row.
				  sqlStr="Select Mid From [bst_Person_Filter] Where  Perid='" + Perid + "' And Username='" + Perjobname + "' And Comid=" + CompanyId.ToString();
				  if (!Data.ReaderFlag(sqlStr))
				  {
				      FlagStr=Pub_ResumeDB.Person_Filter_Add(Perid,Perjobname,CompanyId.ToString());   
				  }				      
			  }
			  else
			  {
				  Response.Redirect("../c_Public/Error.aspx?Param=1004&PrevUrl=../c_Resume/Res_Resume_CompanyFilter.aspx");
				  return;
			  }			    			
            }
           }
           
		   // Redirecting to the page's own path reloads it as a plain request, which hides the
		   // search panel and rebinds the filter list.
		   Response.Redirect(Request.CurrentExecutionFilePath.ToString());		            
		}
#endregion

#region "---------- 删除关注 ----------"
		protected void btn_NoFilter_Click(object sender, System.EventArgs e)
		{
		   if(Session["Perid"] == null || Session["perUsername"] == null ) Response.Redirect("../c_Person/Login.aspx?Prevurl=" +Request.CurrentExecutionFilePath.ToString());
		   string sqlStr;
		   string Perid = Session["Perid"].ToString();
		   string Perjobname = Session["perUsername"].ToString();
		   
           for (int i=0;i<lit_CompanyFilter.Items.Count;i=i+1)
           {
	        // DataKeys[i] is the filter row id of the i-th item; only checked items are deleted.
	        int FilterId= Convert.ToInt32(lit_CompanyFilter.DataKeys[i]);
            CheckBox chk_Mid=(CheckBox) lit_CompanyFilter.Items[i].FindControl("chk_Mid");
            if(chk_Mid.Checked) 
			{
			   sqlStr="Delete [bst_Person_Filter] Where Perid=" + Perid + " And Username='" + Perjobname + "' And Mid=" + FilterId.ToString(); 
			   Data.UpdateData (sqlStr); 
			}
           }		   
		   Response.Redirect(Request.CurrentExecutionFilePath.ToString());
        }
#endregion
	}
}
