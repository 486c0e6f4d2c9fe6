/*
 * Writes the closing HTML page for a verification capture activity form. The constructor turns off
 * the nav-modified parameter for the form main JS line, and AddStyleSheets defers to the base.
 * AddClosingHtml adds script tags for localization, header, horizontal and vertical navigation,
 * the form JS, standard controls, the verification activity script and custom controls. It then
 * closes head, writes a body holding one wrapper div and closes html. Tokens such as @Root@,
 * @FormName@ and @PRODUCTVERSION@ stay in the markup for later substitution.
 */
#region Using Directives
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Common.Html;
using DalsaTix.Common;
using DalsaTix.FormsServer.Html.Deployer;
#endregion

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// Deploys Capture form markup for html
    /// </summary>
    public class CaptureVerificationActivityHtmlMarkupDeployer : HtmlMarkupDeployer
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureVerificationActivityHtmlMarkupDeployer" /> class.
        /// </summary>
        /// <param name="markup">Form markup to modify.</param>
        public CaptureVerificationActivityHtmlMarkupDeployer(FormDeployerOutput markup)
            : base(markup)
        {
            // Set in the constructor so it is in effect before any markup is generated by the base
            // class.
            IncludeNavModifiedParamInFormMainJSHtmlLine = false;
        }
        #endregion

        protected override void AddStyleSheets(Core.Model.Forms.Form form, FormTargetDevice formTargetDevice)
        {
            base.AddStyleSheets(form, formTargetDevice);
        }
        
        /// <summary>
        /// Adds the form spcific html.
        /// </summary>
        protected override void AddFormSpecificHtml()
        { 
        }

        /// <summary>
        /// Adds the closing tags.
        /// </summary>
        protected override void AddClosingHtml(Core.Model.Forms.Form form, FormTargetDevice formTargetDevice)
        {
            // Synchronous script tags run in the order written, so localization, header and
            // navigation scripts load before the form JS, and the standard controls and
            // VerificationActivity.js after it.
            AddHtmlLineForFormJSInLocalizationFolder();
            AddHtmlLineForHeaderFormJS(formTargetDevice);
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Two);
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Two);
            
            AddHtmlLineForFormJS(form, formTargetDevice);

            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Two);
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Controls/Capture/VerificationActivity.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Two);
            // Custom control scripts go last, after every fixed script, and are supplied later by
            // replacing this token.
            HtmlMarkup.Markup.AddHtmlLine("@CustomControlJs@", IndentLevel.Two);
			
            HtmlMarkup.Markup.AddHtmlLine("</head> ", IndentLevel.Zero);

            // Deploy default html for body
            HtmlMarkup.Markup.AddHtmlLine("<body> ", IndentLevel.Zero);
            // The wrapper div is the only body content; it fills the page and scrolls its own
            // overflow, with touch momentum scrolling on WebKit.
            HtmlMarkup.Markup.AddHtmlLine("<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.Two);
            HtmlMarkup.Markup.AddHtmlLine("</body> ", IndentLevel.Zero);

            // Close html tag
            HtmlMarkup.Markup.AddHtmlLine("</html> ", IndentLevel.Zero);
        }
    }
}
