// Stand-in for the rich-text box control the back offices use (FreeTextBoxControls.FreeTextBox):
// a plain multi-line text box whose Text carries the HTML typed into it, with the members the code sets.
using System.Web.UI.WebControls;

namespace FreeTextBoxControls
{
	// The toolbar layouts the code picks; a plain text box shows no toolbar, so the choice is only kept.
	public enum AutoConfigure
	{
		Minimal,
		Alternate,
		Both,
		EnableAll,
		JavaScriptUI,
		CpNews
	}

	public class FreeTextBox : TextBox
	{
		public FreeTextBox()
		{
			TextMode = TextBoxMode.MultiLine;
		}

		public AutoConfigure AutoConfigure
		{
			get
			{
				object o = ViewState["AutoConfigure"];
				return o == null ? AutoConfigure.Minimal : (AutoConfigure)o;
			}
			set
			{
				ViewState["AutoConfigure"] = value;
			}
		}
	}
}
