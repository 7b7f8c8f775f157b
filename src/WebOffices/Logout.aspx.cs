/*
 * On a first, non-postback request, ends the session and sends the browser to the login page;
 * postbacks render the page unchanged.
 */
using System;
using System.Web;
using System.Web.UI;

namespace DranoVio.WebOffices
{
	public class Logout : Page
	{
		public Logout(){}
		void Page_Load(object sender, System.EventArgs e)
		{if (!Page.IsPostBack)
		   {Session.Abandon();Response.Redirect("Login.aspx");}
		}
		protected override void OnInit(EventArgs e){InitializeComponent();base.OnInit(e);}
		private void InitializeComponent()
		{this.Load += new System.EventHandler(Page_Load);}
	}
}
