/*
 * Fills the trade and work-place drop-down lists of a search form from two lookup tables on the
 * first, non-postback request. Each loader runs a fixed query, adds one ListItem per row with the
 * name as text and the id as value, then closes its reader. ddl_PublishDate gets no items here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;
using System.Data.SqlClient;

namespace DranoVio.c_Controls.Template
{
	public class Headhunt_PersonSearch : System.Web.UI.Page
	{	
		protected System.Web.UI.WebControls.DropDownList ddl_Trade;						
		protected System.Web.UI.WebControls.DropDownList ddl_PublishDate;
		protected System.Web.UI.WebControls.DropDownList ddl_WorkPlace;
		
		Publics MyPublic = new Publics();		
		Systems MySystem = new Systems();
		Database MyData = new Database();
		PersonDB MyHunt = new PersonDB();
		
		private void Page_Load(object sender, System.EventArgs e)
		{						
			// List items persist through view state, so reloading on postback would append every
			// row a second time.
			if (!Page.IsPostBack)
			{	
				Load_Trade();	
				Load_WorkPlace();
			}
		}		
		override protected void OnInit(EventArgs e)
		{	
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}	
		
		private void Load_Trade()
		{
			// Rows are added in Orderid order, after any items already declared in the markup.
			string sqlStr = "Select TID,cnName From [bst_System_Trade] Order by Orderid Asc";
			SqlDataReader RsData = MyData.ReaderRows(sqlStr);
			
			while(RsData.Read())			
				this.ddl_Trade.Items.Add(new ListItem(RsData["cnName"].ToString(),RsData["TID"].ToString()));
		
			RsData.Close();
		}
		private void Load_WorkPlace()
		{			
			// Only places with Parentid=0 and Pid above 1000 are listed.
			string sqlStr = "Select Pid,cnPlaceName From [bst_System_Place] Where Parentid=0 And Pid>1000 Order By Orderid Asc";
			SqlDataReader RsData = MyData.ReaderRows(sqlStr);
			
			while(RsData.Read())			
				this.ddl_WorkPlace.Items.Add(new ListItem(RsData["cnPlaceName"].ToString(),RsData["Pid"].ToString()));			
		
			RsData.Close();
		}		

	}
}
