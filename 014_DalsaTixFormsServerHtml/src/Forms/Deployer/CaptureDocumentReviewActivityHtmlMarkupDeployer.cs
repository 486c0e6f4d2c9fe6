namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    using DalsaTix.Common;
    using DalsaTix.Common.Html;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Extended HtmlMarkupDeployer that adds specific logic in for capture module document review activities.
    /// </summary>
    public class CaptureDocumentReviewActivityHtmlMarkupDeployer : HtmlMarkupDeployer
    {
        /// <summary>
        /// Initializes a new instance of the CaptureDocumentReviewActivityHtmlMarkupDeployer class.
        /// </summary>
        /// <param name="markup">Html markup for form deployment</param>
        public CaptureDocumentReviewActivityHtmlMarkupDeployer(FormDeployerOutput markup)
            : base(markup)
        {
            // Document review main scripts are requested without the mvNavModified parameter.
            this.IncludeNavModifiedParamInFormMainJSHtmlLine = false;
        }

        /// <summary>
        /// Add style sheets
        /// </summary>
        /// <param name="form">form information</param>
        /// <param name="formTargetDevice">form target</param>
        protected override void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
        {
            // Adds nothing over the base sheets.
            base.AddStyleSheets(form, formTargetDevice);
        }

        /// <summary>
        /// Adds HTML that's specific to document review activities.
        /// </summary>
        protected override void AddFormSpecificHtml()
        {
        }

        /// <summary>
        /// Add closing html
        /// </summary>
        /// <param name="form">form information</param>
        /// <param name="formTargetDevice">form target</param>
        protected override void AddClosingHtml(Form form, FormTargetDevice formTargetDevice)
        {
            // Same order as the base class but written out here so DocumentReviewActivity.js can
            // go between the standard controls and the custom control scripts. Unlike the base,
            // this override does not check the form for null.
            this.AddHtmlLineForFormJSInLocalizationFolder();

            // This must be done in parent before the portal forms for JS scope reasons.
            this.AddHtmlLineForHeaderFormJS(formTargetDevice);

            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            // The base rules for each device apply here, with mvNavModified off because the
            // constructor cleared the flag.
            this.AddHtmlLineForFormJS(form, formTargetDevice);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Indent2);

            // Add last so any FormJS file functions can be overridden
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Controls/Capture/DocumentReviewActivity.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Indent2);

            // Custom control scripts still come after the review script, so they can override it
            // as well.
            this.HtmlMarkup.Markup.AddHtmlLine("@CustomControlJs@", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("</head> ", IndentLevel.Indent0);

            this.HtmlMarkup.Markup.AddHtmlLine("<body> ", IndentLevel.Indent0);
            this.HtmlMarkup.Markup.AddHtmlLine("<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("</body> ", IndentLevel.Indent0);
            this.HtmlMarkup.Markup.AddHtmlLine("</html> ", IndentLevel.Indent0);
        }
    }
}
