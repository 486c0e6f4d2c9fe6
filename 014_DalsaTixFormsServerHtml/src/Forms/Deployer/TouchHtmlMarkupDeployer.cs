/*
 * Builds the HTML page for a form deployed to touch devices by overriding the base markup
 * deployer's hooks, each of which appends lines to HtmlMarkup.Markup. The URLs keep @...@
 * placeholders such as @Root@, @Path@ and @PRODUCTVERSION@ in the text rather than filling them in
 * here. Which scripts are included depends on three things: whether the form is an MFPForm,
 * whether it has mobile capture controls, and whether the target device is Phone or Tablet.
 * AddClosingHtml fixes the order of the form scripts and then writes the end of the head and an
 * empty body.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Html;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Common;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Controls;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using DalsaTix.Integration.Common;
using DalsaTix.Scripting;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// Class with logic for deploying the whole HTML file for a form.
    /// </summary>
    public class TouchHtmlMarkupDeployer : HtmlMarkupDeployer
    {
        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="markup">The HTML to deploy.</param>
        public TouchHtmlMarkupDeployer(FormDeployerOutput markup)
            : base(markup)
        {
            // This is set after the base constructor has run, so it applies to every hook this
            // instance later calls.
            IncludeNavModifiedParamInFormMainJSHtmlLine = false;
        }

        /// <summary>
        /// Method to add Style Sheets references
        /// </summary>
        /// <param name="form">Form Model being deployed.</param>
        /// <param name="formTargetDevice">Device that the form is being deployed for.</param>
        protected override void AddStyleSheets(DalsaTix.Core.Model.Forms.Form form, FormTargetDevice formTargetDevice)
        {
            // Validation runs before any line is appended, so a null form throws without leaving
            // partial link tags in the markup.
            ArgumentValidator.ValidateForNotNull("form", form);
			// All four links use Level2 indentation, so they line up inside the head with the
			// script tags added by the other hooks.
			HtmlMarkup.Markup.AddHtmlLine(@"<link rel='shortcut icon' href='@Root@Forms/Images/icon-galtarix.ico?productVersion=@PRODUCTVERSION@'>", IndentLevel.Level2);
            HtmlMarkup.Markup.AddHtmlLine(@"<link rel='stylesheet' type='text/css' href='@Root@Forms/Plugins/Extjs/modern/theme-triton/resources/theme-triton-all.css?productVersion=@PRODUCTVERSION@'> ", IndentLevel.Level2);
            HtmlMarkup.Markup.AddHtmlLine(@"<link rel='stylesheet' type='text/css' href='@Root@Forms/Common/common.mobile.css?productVersion=@PRODUCTVERSION@'> ", IndentLevel.Level2);
            // The theme stylesheet is linked after the library and common stylesheets, so its
            // rules win over theirs when selectors are equally specific.
            HtmlMarkup.Markup.AddHtmlLine(@"<link rel='stylesheet' type='text/css' href='@Root@@Path@/@ThemeStyleSheetName@.formcss?productVersion=@PRODUCTVERSION@'/>", IndentLevel.Level2);
        }

        /// <summary>
        /// Method to add Plugins and Charset to the Form.
        /// </summary>
        /// <param name="form">Form Model being deployed.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Plugins", Justification = "The name used is correct.")]
        protected override void AddPlugins(DalsaTix.Core.Model.Forms.Form form)
        {
            // An 'is' test on a null reference yields false rather than throwing, so this line is
            // safe before validation; the validator on the next line still rejects null.
            bool isMFPForm = form is MFPForm;
            ArgumentValidator.ValidateForNotNull("form", form);
            // This call needs a non-null form, so it has to stay after the validation line.
            bool areMobileCaptureControlsOnForm = form.AreMobileCaptureControlsOnForm();

            // Non-MFP forms load the full modern Ext JS bundle, while MFP forms load the minimal
            // MFP bundle instead; exactly one of the two is always written.
            if (!isMFPForm)
            {
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/Extjs/ext-modern-all.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            }
            else
            { 
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/Extjs_Minimal/MFP/ext-modern-all-minimal.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            }
            HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/jquery-2.1.4.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/jquery-migrate-1.2.1.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            // This inline block must follow the jQuery include, because it calls $ as soon as the
            // browser parses it.
            HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript'> ", IndentLevel.Level2);
            // With cache set to true, jQuery stops adding its timestamp query parameter to ajax
            // and script requests, so the browser may reuse cached responses.
            HtmlMarkup.Markup.AddHtmlLine(@"$.ajaxSetup({ cache:true });", IndentLevel.Level3);
            HtmlMarkup.Markup.AddHtmlLine(@"</script> ", IndentLevel.Level2);
            HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/JSON/json2.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/Extjs/galtarix-ext-modern-fixes.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            // MFP forms skip Raphael and the jQuery UI script and stylesheet, so any client code
            // that relies on them only works on non-MFP forms.
            if (!isMFPForm)
            { 
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/raphael-2.1.4.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
                HtmlMarkup.Markup.AddHtmlLine(@"<link type='text/css' href='@Root@Forms/Plugins/JQuery/jquery-ui.1.11.4.min.css?productVersion=@PRODUCTVERSION@' rel='stylesheet'/>", IndentLevel.Level2);
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/jquery-ui-1.11.4.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            }
            // The Cordova URL carries no productVersion query; the version and platform
            // placeholders in its path select which copy is loaded.
            if (areMobileCaptureControlsOnForm)
            {
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/MobileCapture/Cordova/@CORDOVAVERSION@/@CORDOVAPLATFORM@/cordova.js'></script> ", IndentLevel.Level2);
            }
            // This is a separate test of the same flag, which keeps cordova.js ahead of the
            // capture script in the output.
            if (areMobileCaptureControlsOnForm)
            {
                HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@Forms/Plugins/MobileCapture/touchMobileCaptureApp.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            }
        }

        /// <summary>
        /// Method to add the closing tag for this HtmlMarkup.
        /// </summary>
        protected override void AddClosingHtml(DalsaTix.Core.Model.Forms.Form form, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // The localization script is written first, so it loads before the header, navigation
            // and form scripts that follow.
            AddHtmlLineForFormJSInLocalizationFolder();
            AddHtmlLineForHeaderFormJS(formTargetDevice);
			// The horizontal and vertical navigation scripts are placed after the header script
			// and before the form's own scripts.
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
			HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
            AddHtmlLineForFormJS(form, formTargetDevice);
            // The standard touch controls script is the last script in the head and is marked as
            // UTF-8.
            HtmlMarkup.Markup.AddHtmlLine(@"<script type='text/javascript' src='@Root@TATouchStandardControls.js?productVersion=@PRODUCTVERSION@' charset=""utf-8""></script> ", IndentLevel.Level2);
            // Closing the head here means the style sheet and plugin hooks must have run before
            // this method, or their lines would land after the head.
            HtmlMarkup.Markup.AddHtmlLine("</head> ", IndentLevel.Level0);
            HtmlMarkup.Markup.AddHtmlLine("<body> ", IndentLevel.Level0);
            // The body is written empty, so all visible content on the page depends on the scripts
            // included above.
            HtmlMarkup.Markup.AddHtmlLine("</body> ", IndentLevel.Level0);
            HtmlMarkup.Markup.AddHtmlLine("</html> ", IndentLevel.Level0);
        }

        /// <summary>
        /// Method to add the HTML for the header Form Javascript file to the HtmlMarkup. Based on the target device.
        /// </summary>
        /// <param name="formTargetDevice">The target device for deployment.</param>
        protected override void AddHtmlLineForHeaderFormJS(FormTargetDevice formTargetDevice)
        {
            // Only Phone and Tablet add a header script, using the _mobile or _tablet suffix; any
            // other device value adds nothing.
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                //Include the mobile header formjs file
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedHeaderFormName@_mobile.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Level2);
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                //Include the tablet header formjs file
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedHeaderFormName@_tablet.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Level2);
            }
        }

        /// <summary>
        /// Method to add the HTML for the Javascript file to the HtmlMarkup. Based on the target device.
        /// </summary>
        /// <param name="form">Form Model being deployed.</param>
        /// <param name="formTargetDevice">The target device for deployment.</param>
        protected override void AddHtmlLineForFormJS(DalsaTix.Core.Model.Forms.Form form, FormTargetDevice formTargetDevice)
        {
            // Starting at zero means a null form never gets the navigation menu placeholder.
            int numberOfNavigationMenuEvents = 0;
            if (form != null)
            {
                // This counts the form's actions whose type is NavigationMenuClick; for example,
                // two such actions give 2, and the placeholder is still written only once.
                numberOfNavigationMenuEvents = form.Actions.Where(x => x.Identity.ActionType == FormActionType.NavigationMenuClick).Count();
            }

             
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                // Each device writes two form scripts, and only the first of them carries the
                // GlobalModified query parameter.
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_mobile.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Level2);
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_mobile.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
                if (numberOfNavigationMenuEvents > 0)
                {
                    // This writes a bare placeholder line rather than a script tag, so the menu
                    // markup has to be substituted into it by text replacement.
                    HtmlMarkup.Markup.AddHtmlLine("@TouchNavigationMenu@ ", IndentLevel.Level2);
                }
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                // The tablet branch mirrors the phone branch, differing only in the _tablet file
                // suffix.
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_tablet.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Level2);
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_tablet.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Level2);
                if (numberOfNavigationMenuEvents > 0)
                {
                    HtmlMarkup.Markup.AddHtmlLine("@TouchNavigationMenu@ ", IndentLevel.Level2);
                }
            }
        }
    }
}
