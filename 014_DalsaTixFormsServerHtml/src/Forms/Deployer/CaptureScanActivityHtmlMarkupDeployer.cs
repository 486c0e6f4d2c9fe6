/*
 * Produces the HTML page for a scan activity form by overriding hooks of HtmlMarkupDeployer, and
 * each hook appends lines to the shared HtmlMarkup.Markup buffer. AddFormSpecificHtml adds the web
 * capture script at most once. AddClosingHtml writes the script includes and then closes head,
 * body and html, so nothing should be appended after it.
 */
using System;
using System.Web;
using DalsaTix.Common.Html;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
	public class CaptureScanActivityHtmlMarkupDeployer : HtmlMarkupDeployer
	{
		public CaptureScanActivityHtmlMarkupDeployer(FormDeployerOutput markup)
			: base(markup)
		{
			// Set in the constructor, so every hook call on this instance sees the flag turned
			// off.
			IncludeNavModifiedParamInFormMainJSHtmlLine = false;
		}

		protected override void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
		{
			base.AddStyleSheets(form, formTargetDevice);
		}

		protected override void AddFormSpecificHtml()
		{
            // Case-insensitive search of all markup written so far; any earlier match, even inside
            // a comment or another path, skips the include.
            if (HtmlMarkup.Markup.Markup.IndexOf("atalaWebCapture.js", StringComparison.OrdinalIgnoreCase) == -1)
            {
                HtmlMarkup.Markup.AddHtmlLine(@"<!-- Script includes for Web Capture -->", IndentLevel.One);
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Controls/Capture/external/webcapture/atalaWebCapture.js?productVersion=@PRODUCTVERSION@' data-minify='true'></script> ", IndentLevel.One);
            }
		}

		protected override void AddClosingHtml(Form form, FormTargetDevice formTargetDevice)
		{
			// Script tags run in the order they are written, so later scripts can use what earlier
			// ones define; reordering these steps changes what is available to each script.
			AddHtmlLineForFormJSInLocalizationFolder();

			AddHtmlLineForHeaderFormJS(formTargetDevice);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.One);
			AddHtmlLineForFormJS(form, formTargetDevice);

			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Controls/Capture/ScanActivity.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"@CustomControlJs@", IndentLevel.One);

			HtmlMarkup.Markup.AddHtmlLine(@"</head> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"<body> ", IndentLevel.Zero);
			// The body holds only this empty wrapper, which fills the page and scrolls its own
			// overflow.
			HtmlMarkup.Markup.AddHtmlLine(@"<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"</body> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"</html> ", IndentLevel.Zero);
		}
	}
}
