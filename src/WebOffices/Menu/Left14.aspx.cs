/*
 * Code-behind for a menu frame page with an empty Page_Load, wired into the Load event during
 * OnInit.
 */
using System;
using System.Web;
using System.Web.UI;

namespace DranoVio.WebOffices.Menu
{
	public class Left14 : Page
	{
		public Left14(){}
		void Page_Load(object sender, System.EventArgs e){}
		protected override void OnInit(EventArgs e){InitializeComponent();base.OnInit(e);}
		private void InitializeComponent(){this.Load += new System.EventHandler(Page_Load);}
	}
}
