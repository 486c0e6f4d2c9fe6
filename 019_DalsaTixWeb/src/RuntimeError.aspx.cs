/*
 * Web page class whose empty load handler adds no server-side behavior.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace DalsaTix.Web
{
	public class RuntimeError : Page
	{
		protected HtmlForm ShowRequestTerminated;

		protected void Page_Load(object sender, EventArgs e)
		{			
		}

	}
}
