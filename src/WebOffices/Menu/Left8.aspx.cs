/*
 * Code-behind for a menu frame page that does nothing at load; OnInit only wires Page_Load into
 * the Load event.
 */
using System;
using System.Web;
using System.Web.UI;

namespace DranoVio.WebOffices.Menu
{
	public class Left8 : Page
	{
		public Left8(){}
		void Page_Load(object sender, System.EventArgs e){}
		protected override void OnInit(EventArgs e){InitializeComponent();base.OnInit(e);}
		private void InitializeComponent(){this.Load += new System.EventHandler(Page_Load);}
	}
}
