/*
 * Shows a person's contact details to a viewer allowed to see them, or a login or validity prompt
 * otherwise. On a first, non-postback load, Load_Data reads the Advid request value and session
 * keys and makes exactly one of three panels visible. Only on the contact path does it call
 * Advid_Load, which runs one joined query and fills the labels from the first row. The class
 * derives from Page and attaches its own Load handler in OnInit.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using DranoVio.Components;

namespace DranoVio.c_Controls.Template
{
	public class Headhunt_PersonContact : System.Web.UI.Page
	{	
		protected System.Web.UI.WebControls.Label lbl_Contact1;		
		protected System.Web.UI.WebControls.Label lbl_Contact2;
		protected System.Web.UI.WebControls.Label lbl_Contact3;
		protected System.Web.UI.WebControls.Label lbl_Email;
		protected System.Web.UI.WebControls.Label lbl_Postcode;
		protected System.Web.UI.WebControls.Label lbl_Address;
		
		protected System.Web.UI.WebControls.Panel pan_Contact;
		protected System.Web.UI.WebControls.Panel pan_Login;	
		protected System.Web.UI.WebControls.Panel pan_Valid;		
		
		Publics MyPublic = new Publics();		
		Systems MySystem = new Systems();
		Database MyData = new Database();
		PersonDB MyHunt = new PersonDB();
	
		private void Page_Load(object sender, System.EventArgs e)
		{			
			// Labels keep their text in view state by default, so the query runs only on the first
			// request and postbacks reuse what it set.
			if (!Page.IsPostBack)
			{
				Load_Data();
			}
		}
		override protected void OnInit(EventArgs e)
		{	
			// Page_Load runs only because it is attached here; base.OnInit is still called
			// afterwards so the base initialisation happens.
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		private void Load_Data()
		{		
			// Advid stays "0" unless the request value exists and passes IsNumeric, in which case
			// it is passed through ReplaceString before use.
			string Advid="0";
			if(Request.Params["Advid"] !=null && MyPublic.IsNumeric(Request.Params["Advid"].ToString()))	      
				Advid = MyPublic.ReplaceString(Request.Params["Advid"].ToString());	

			// An admin session (SuperName) always sees the contact details.
			if(Session["SuperName"] != null)
			{
				this.pan_Contact.Visible = true;
				this.pan_Login.Visible = false;
				this.pan_Valid.Visible = false;		        
				Advid_Load(Advid);			
			}
			else
			{				
				this.pan_Contact.Visible = false;
				this.pan_Login.Visible = true;
				this.pan_Valid.Visible = false;
				// Without all four company session keys the login panel set just above stays the
				// only visible one.
				if(Session["Comid"] != null && Session["comUsername"] != null
					&& Session["comSetting"] != null && Session["comTerm"] != null)
				{	
					string comSetting = Session["comSetting"].ToString();
					string comTerm = Session["comTerm"].ToString();
					// Contact panel shows only when comSetting holds right "12" and comTerm is
					// not "0", as on c_Headhunt/Person_Detail. Otherwise the validity panel shows.
					if(comSetting.IndexOf("12") >= 0 && comTerm != "0")
					{
						this.pan_Contact.Visible = true;
						this.pan_Login.Visible = false;
						this.pan_Valid.Visible = false;
						Advid_Load(Advid);
					}
					else
					{
						this.pan_Contact.Visible = false;
						this.pan_Login.Visible = false;
						this.pan_Valid.Visible = true;
					}
				}							
			}			
		}	
		
		/// <summary>
		/// Fills the contact labels from the first row matching Advid; with no row the labels keep
		/// whatever text they already had.
		/// </summary>
		private void Advid_Load(string Advid)
		{
			int AdvidNumber;
			// TryParse leaves 0 on failure, so only an integer is ever placed into the SQL text;
			// e.g. "12a" becomes Where Advid=0.
			int.TryParse(Advid, out AdvidNumber);
			string sqlStr = "Select Advid,Contact1,Contact2,Contact3,ContactWay1,ContactWay2,ContactWay3,Email,PostCode,Address "
				+ "From [bst_Person_Advance] As d Inner Join [bst_Person_Account] As a On d.Perid=a.Perid Inner Join [bst_Person_Basic] As b On d.Perid=b.Perid Where Advid=" + AdvidNumber.ToString();
			string Contact1;
			string Contact2;
			string Contact3;
			string ContactWay1;
			string ContactWay2;
			string ContactWay3;
			string Email;
			string PostCode;
			string Address;

			// Only the first row is read, and the reader is closed at the end of the method.
			SqlDataReader RsData = MyData.ReaderRows(sqlStr);
			if(RsData.Read())
			{
				Contact1 = RsData["Contact1"].ToString();
				Contact2 = RsData["Contact2"].ToString();
				Contact3 = RsData["Contact3"].ToString();
				ContactWay1 = RsData["ContactWay1"].ToString();
				ContactWay2 = RsData["ContactWay2"].ToString();
				ContactWay3 = RsData["ContactWay3"].ToString();
				Email = RsData["Email"].ToString();
				PostCode = RsData["PostCode"].ToString();
				Address = RsData["Address"].ToString();				
				
				// Each of the three slots is written only when its type column's text differs from
				// DBNull's string form and its value text is non-empty; the type code is turned
				// into a name by System_Contactway_Read with "1".
				if(Contact1 != DBNull.Value.ToString())
				{
					if(ContactWay1.Length > 0)
					{
			            string Contact = MySystem.System_Contactway_Read(Contact1,"1");
						// Only the value is HTML-encoded; the name, the full-width colon and
						// "<br>" form markup so each slot renders on its own line.
						this.lbl_Contact1.Text = Contact + "：" + HttpUtility.HtmlEncode(ContactWay1) + "<br>";
					}
				}
				if(Contact2 != DBNull.Value.ToString())
				{
					if(ContactWay2.Length > 0)
					{
	                    string Contact = MySystem.System_Contactway_Read(Contact2,"1");
						this.lbl_Contact2.Text = Contact + "：" + HttpUtility.HtmlEncode(ContactWay2) + "<br>";	
					}
				}
				if(Contact3 != DBNull.Value.ToString())
				{
					if(ContactWay3.Length > 0)
					{
	                    string Contact = MySystem.System_Contactway_Read(Contact3,"1");
						this.lbl_Contact3.Text = Contact + "：" + HttpUtility.HtmlEncode(ContactWay3) + "<br>";	
					}
				}

				// Email, post code and address are set without the emptiness checks used for the
				// contact slots, and each is HTML-encoded.
				this.lbl_Email.Text = HttpUtility.HtmlEncode(Email);
				this.lbl_Postcode.Text = HttpUtility.HtmlEncode(PostCode);
				this.lbl_Address.Text = HttpUtility.HtmlEncode(Address);					
			}
			RsData.Close();
		}
	}
}
