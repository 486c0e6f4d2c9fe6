/*
 * Produces the HTML page for a scan client form through the same HtmlMarkupDeployer hooks as the
 * scan activity deployer; its markup differs only in loading ScanClient.js. Each hook appends to
 * the shared HtmlMarkup.Markup buffer. AddFormSpecificHtml adds the web capture script unless its
 * name already appears. AddClosingHtml ends the document, so it has to be the last hook that
 * writes markup.
 */
using System;
using System.Web;
using DalsaTix.Common.Html;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// Suppresses the analyzer casing rule for the upper-case abbreviation in the class name; it
    /// has no effect on the generated markup.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "This is the correct name for this class.")]
    public class CaptureScanCNJHtmlMarkupDeployer : HtmlMarkupDeployer
	{
		public CaptureScanCNJHtmlMarkupDeployer(FormDeployerOutput markup)
			: base(markup)
		{
			// Cleared at construction, before any hook is called on this instance.
			IncludeNavModifiedParamInFormMainJSHtmlLine = false;
		}

		protected override void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
		{
			base.AddStyleSheets(form, formTargetDevice);
		}

		protected override void AddFormSpecificHtml()
		{
            // IndexOf returns -1 only when no earlier text contains the name, ignoring case; for
            // example, a header that already included the script skips both lines below.
            if (HtmlMarkup.Markup.Markup.IndexOf("atalaWebCapture.js", StringComparison.OrdinalIgnoreCase) == -1)
            {
                HtmlMarkup.Markup.AddHtmlLine(@"<!-- Script includes for Web Capture -->", IndentLevel.One);
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Controls/Capture/external/webcapture/atalaWebCapture.js?productVersion=@PRODUCTVERSION@' data-minify='true'></script> ", IndentLevel.One);
            }
		}

		protected override void AddClosingHtml(Form form, FormTargetDevice formTargetDevice)
		{
			AddHtmlLineForFormJSInLocalizationFolder();

			AddHtmlLineForHeaderFormJS(formTargetDevice);
			// The horizontal and then the vertical navigation scripts go after the header script
			// and before the form script, and tags run in this order.
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.One);
			AddHtmlLineForFormJS(form, formTargetDevice);

			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Controls/Capture/ScanClient.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"@CustomControlJs@", IndentLevel.One);

			HtmlMarkup.Markup.AddHtmlLine(@"</head> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"<body> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"</body> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"</html> ", IndentLevel.Zero);
		}
	}

}
