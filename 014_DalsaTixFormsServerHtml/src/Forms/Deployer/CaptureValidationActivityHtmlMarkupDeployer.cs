/*
 * Produces the HTML page for a validation activity form through HtmlMarkupDeployer hooks that
 * append to the shared HtmlMarkup.Markup buffer. Unlike the scan deployers, it adds no web capture
 * script. AddClosingHtml loads ValidationActivity.js after the standard controls and then closes
 * the document.
 */
using System.Web;
using DalsaTix.Common.Html;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
	public class CaptureValidationActivityHtmlMarkupDeployer : HtmlMarkupDeployer
	{
		public CaptureValidationActivityHtmlMarkupDeployer(FormDeployerOutput markup)
			: base(markup)
		{
			IncludeNavModifiedParamInFormMainJSHtmlLine = false;
		}

		protected override void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
		{
			base.AddStyleSheets(form, formTargetDevice);
		}

		/// <summary>
		/// Writes nothing, so the page gets no form-specific lines, including no web capture
		/// script.
		/// </summary>
		protected override void AddFormSpecificHtml()
		{
		}

		protected override void AddClosingHtml(Form form, FormTargetDevice formTargetDevice)
		{
			// Scripts load and run in this order, so the activity script comes after the form,
			// navigation and standard control scripts; @CustomControlJs@ is written verbatim last.
			AddHtmlLineForFormJSInLocalizationFolder();

			AddHtmlLineForHeaderFormJS(formTargetDevice);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.One);
			AddHtmlLineForFormJS(form, formTargetDevice);

			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Controls/Capture/ValidationActivity.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"@CustomControlJs@", IndentLevel.One);

			HtmlMarkup.Markup.AddHtmlLine(@"</head> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"<body> ", IndentLevel.Zero);
			// The only markup in the body is an empty wrapper that fills the page and scrolls its
			// own overflow.
			HtmlMarkup.Markup.AddHtmlLine(@"<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.One);
			HtmlMarkup.Markup.AddHtmlLine(@"</body> ", IndentLevel.Zero);
			HtmlMarkup.Markup.AddHtmlLine(@"</html> ", IndentLevel.Zero);
		}
	}

}
