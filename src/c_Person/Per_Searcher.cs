/*
 * Shows a logged-in member the searcher records stored under their id and username and lets them
 * delete one. On the first request Page_Load needs a subsite id, sends members who are not logged
 * in to the login page, reads the site settings and binds the list through Search_Searcher.
 * Searcher_ItemDataBound numbers each row and shows a flag column as a mark. Searcher_ItemCommand
 * handles Delete: it removes the record, recounts the member's remaining records into their
 * account's SearcherNum, and then rebinds the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DranoVio.c_Person
{
	public class Per_Searcher : System.Web.UI.Page 
	{
	    protected System.Web.UI.WebControls.DataList lit_Searcher;     
        Components.Database dbFunction = new Components.Database();
	    Components.PersonDB perFunction = new Components.PersonDB();

	    public string pub_WebName;
	    public string pub_Subid;
	    
		private void Page_Load(object sender, System.EventArgs e)
		{
	        if (Session["Subid"] == null)
			{
                Response.Redirect("../Index.aspx");
	  		}
  			else
          	{
          	    pub_Subid=Session["Subid"].ToString();
 			    // Binding happens only on first load; after a postback Searcher_ItemCommand does
 			    // the rebinding itself.
 			    if (!Page.IsPostBack)
      		    {
      		        //'检查是否已经登录
            	    Check_Login();
      		    
				    //'读取系统信息
					System_Parameter();
			        
			        Search_Searcher();
    		    }
			}
		}

		#region Check_Login  --  检查会员是否登录
		private void Check_Login()
		{
		    if ((Session["Perid"]==null) || (Session["perUsername"]==null)) 
		    {		
			    // Prevurl carries this page's path to the login page.
			    Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		    }
		}
		#endregion
		
		#region System_Parameter -- 读取系统信息
		private void System_Parameter()
		{   
		    Components.Systems sys = new Components.Systems();
		    // If the subsite is closed, its message is written and the response ends; otherwise
		    // the site name is kept.
		    SqlDataReader myReader = sys.System_Parameter_Title(pub_Subid);
		    if (myReader!=null)
			{   
			    //'检查系统是否开放
				if (myReader["WebState"].ToString()=="False")
				{
					Response.Write(myReader["CloseInfo"].ToString());
					myReader.Close();
					Response.End();
				}
			    
			    pub_WebName=myReader["WebName"].ToString();
			    myReader.Close();
		    }
		}
		#endregion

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
        
        # region Search_Searcher  --  读取人才搜索下载情况
		private void Search_Searcher()
		{
            if ((Session["Perid"]==null) || (Session["perUsername"]==null)) 
		    {		
			    Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		    }

            string str_Perid = Session["Perid"].ToString();
            string str_Username = Session["perUsername"].ToString();
	        
	        // Every record for this member's id and username is bound at once, with no paging.
	        DataView dv_Searcher= perFunction.Person_Searcher_List(str_Perid,str_Username);
	   	    lit_Searcher.DataSource=dv_Searcher;
	   	    lit_Searcher.DataBind();
	   	    dv_Searcher.Dispose();
		}
		#endregion
		
		#region Searcher_ItemDataBound  --  加载列表 
		protected void Searcher_ItemDataBound(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			if (e.Item.ItemType==ListItemType.AlternatingItem || e.Item.ItemType==ListItemType.Item)
			{   

		        Label lbl_Orderid =(Label) e.Item.FindControl("lbl_Orderid");
		        Label lbl_Agent =(Label) e.Item.FindControl("lbl_Agent");
		               
		        LinkButton btn_Delete =(LinkButton)e.Item.FindControl("btn_Delete");
			    // Cancelling the browser confirm returns false, so no delete postback is sent.
			    btn_Delete.Attributes.Add("onclick", "return confirm('确认删除选择的记录？')");
				// Shows the row's 1-based position in the list, not a database id.
				lbl_Orderid.Text=Convert.ToString(e.Item.ItemIndex+1);
			    				   				
	            string str_Agent =((System.Data.DataRowView)e.Item.DataItem).Row.ItemArray[4].ToString();
        	    
	            // Column 4 equal to "1" shows a green check mark; any other value shows a grey
	            // dash.
	            if (str_Agent=="1")
	            {
	                lbl_Agent.Text = "√";
	                lbl_Agent.ForeColor = System.Drawing.Color.Green;
                }
	            else
	            {
	                lbl_Agent.Text = "-";
	                lbl_Agent.ForeColor = System.Drawing.Color.Gray;
                }
			}	    
		}
		#endregion

		#region Searcher_ItemCommand  -- 执行更新列表信息
		protected void Searcher_ItemCommand(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
            if ((Session["Perid"]==null) || (Session["perUsername"]==null)) 
		    {		
			    Response.Redirect("../c_Person/Login.aspx?Prevurl="+Request.CurrentExecutionFilePath.ToString());
		    }
            string str_Perid = Session["Perid"].ToString();
            string str_Username = Session["perUsername"].ToString();
            // Single quotes are doubled because the username is placed inside quoted SQL literals
            // below.
            string sUsername = str_Username.Replace("'", "''");
            
            string SqlDelete;			    
            // The record's Mid comes from DataKeys at this item's index, so the list must have
            // been bound with its key field.
            string sMid = Convert.ToString(lit_Searcher.DataKeys[e.Item.ItemIndex]);
            long nPerid;
            long nMid;
            
            switch (e.CommandName.ToString())
			{
				case "Delete" :
					// If either id fails to parse as a long, nothing is deleted, but the list is
					// still rebound.
					if (long.TryParse(str_Perid, out nPerid) && long.TryParse(sMid, out nMid))
					{
						SqlDelete="Delete [bst_Person_Searcher] Where Perid="+nPerid.ToString()+" And Username='"+sUsername+"' And Mid="+nMid.ToString();
						dbFunction.UpdateData(SqlDelete);
					
						// The count runs after the delete, so SearcherNum ends up equal to the
						// records this member still has.
						SqlDelete="Update [bst_Person_Account] Set SearcherNum=(Select Count(Mid) From [bst_Person_Searcher] Where Perid="+nPerid.ToString()+" And Username='"+sUsername+"') Where Perid="+nPerid.ToString()+" And Username='"+sUsername+"'";
						dbFunction.UpdateData(SqlDelete);
					}
					break;
			}

	   		// Rebinding after every command makes the list show the delete, since Page_Load does
	   		// not bind on postback.
	   		Search_Searcher();
		}
		#endregion
	}
}
