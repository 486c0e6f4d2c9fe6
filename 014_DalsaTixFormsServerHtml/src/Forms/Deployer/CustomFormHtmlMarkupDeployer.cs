/*
 * Writes the end of a custom form's HTML page: a fixed sequence of script tags, then the closing
 * head tag, a body holding one empty wrapper div, and the closing html tag. Script URLs keep their
 * @Name@ tokens as literal text. The main form script is chosen by target device.
 */
using DalsaTix.Common;
using DalsaTix.Common.Html;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using System.IO;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    public class CustomFormHtmlMarkupDeployer : HtmlMarkupDeployer
    {
        #region Constructors

        public CustomFormHtmlMarkupDeployer(FormDeployerOutput markup)
            : base(markup)
        {
            // Every instance starts with this base-class flag turned off.
            IncludeNavModifiedParamInFormMainJSHtmlLine = false;
        }

        #endregion

        #region Private methods

        protected override void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
        {
           
                // Adds nothing beyond the base stylesheets.
                base.AddStyleSheets(form, formTargetDevice);
        }

        /// <summary>
        /// Every script line has to be written before the closing head tag. The custom script is
        /// emitted last so the browser loads it after the other scripts.
        /// </summary>
        protected override void AddClosingHtml(Form form, FormTargetDevice formTargetDevice)
        {
            AddHtmlLineForFormJSInLocalizationFolder();

            AddHtmlLineForHeaderFormJS(formTargetDevice);

            // The two navigation scripts share the main script's query string and differ only in
            // the navigation-name token.
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.ContentValue);
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.ContentValue);
            // Picks the device-specific main script, as described in the override below.
            AddHtmlLineForFormJS(form, formTargetDevice);
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@TACustomControls.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.ContentValue);
            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.ContentValue);

            HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Custom/@CustomScriptFileName@.min.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.ContentValue);

       
            HtmlMarkup.Markup.AddHtmlLine("</head> ", IndentLevel.None); //Head
            HtmlMarkup.Markup.AddHtmlLine("<body> ", IndentLevel.None); //Body
            // The body holds only this empty container, sized to fill the page with scrolling
            // enabled.
            HtmlMarkup.Markup.AddHtmlLine("<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.ContentValue);
            HtmlMarkup.Markup.AddHtmlLine("</body> ", IndentLevel.None); //Body
            HtmlMarkup.Markup.AddHtmlLine("</html> ", IndentLevel.None); //Html
        }

        protected override void AddHtmlLineForFormJS(Form form, FormTargetDevice formTargetDevice)
        {
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_mobile.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.ContentValue);
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_tablet.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.ContentValue);
            }
            else
            {
                HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.ContentValue);
            }
        }

        #endregion
    }
}
