namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Html;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Deploys a form to HTML and writes it out to a file.
    /// </summary>
    public class HtmlMarkupDeployer
    {
        /// <summary>
        /// Initializes a new instance of the HtmlMarkupDeployer class
        /// </summary>
        /// <param name="markup">HTML markup for form deployment</param>
        public HtmlMarkupDeployer(FormDeployerOutput markup)
        {
            // Every later step appends to this output in call order, so the order of calls in
            // AddHtmlTemplate is the order of the page.
            this.HtmlMarkup = markup;
            // True by default, so the desktop main formjs URL carries mvNavModified; subclasses
            // can clear it in their constructor.
            this.IncludeNavModifiedParamInFormMainJSHtmlLine = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the mvNavModified parameter should be added
        /// to the HTML Line for the form main javascript file.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param", Justification = "needed")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nav", Justification = "needed")]
        protected bool IncludeNavModifiedParamInFormMainJSHtmlLine { get; set; }

        /// <summary>
        /// Gets or sets the HTML markup for this deployer.
        /// </summary>
        protected FormDeployerOutput HtmlMarkup { get; set; }

        /// <summary>
        /// Adds the sections that make up the HTML template to be used for form deployment to
        /// HTML. This is useful in the case of deploying an HTML document without a Form
        /// such as would be the case for AutoHTML deployment.
        /// </summary>
        /// <param name="formTargetDevice">Targeted device</param>
        /// <param name="form">Form referenced during form deployment (not deployment output)</param>
        public virtual void AddHtmlTemplate(FormTargetDevice formTargetDevice, Form form)
        {
            // Order matters: the head opens first, style sheets come before scripts, shared
            // variables come before the libraries that read them, and AddClosingHtml closes head
            // and body, so it must stay last.
            this.BuildSharedHeaders(formTargetDevice, form);
            this.AddStyleSheets(form, formTargetDevice);
            this.AddResourceArray();
            this.AddPlugins(form);
            this.AddTACommonFiles(form);
            this.AddFormSpecificHtml();
            this.AddClosingHtml(form, formTargetDevice);
        }

        /// <summary>
        /// Builds Shared Headers into the passed in stringbuilder
        /// </summary>
        /// <param name="formTargetDevice">Device markup is being targeted for.</param>
        /// <param name="form">Form that is being deployed to HTML.</param>
        /// <exception cref="ArgumentValidationException">When form is null.</exception>
        protected virtual void BuildSharedHeaders(FormTargetDevice formTargetDevice, Form form)
        {
            // The form is dereferenced below for its viewport settings, so null is rejected before
            // any markup is written and the output stays empty.
            ArgumentValidator.ValidateForNotNull("form", form);

            // The three opening tags are written without closing tags; the head and html elements
            // are closed only in AddClosingHtml.
            this.HtmlMarkup.Markup.AddHtmlLine("<!doctype html> ", IndentLevel.Indent0);
            this.HtmlMarkup.Markup.AddHtmlLine("<html> ", IndentLevel.Indent0);
            this.HtmlMarkup.Markup.AddHtmlLine("<head> ", IndentLevel.Indent0);

            this.HtmlMarkup.Markup.AddHtmlLine("<meta http-equiv='X-UA-Compatible' content='IE=EDGE' />", IndentLevel.Indent2);

            // Phone and tablet both get a viewport tag and the app-capable tag; desktop gets
            // neither.
            if (formTargetDevice != FormTargetDevice.Desktop)
            {
                // Mobile specific headers
                if (form.UseViewport)
                {
                    // Each optional part below carries its own trailing ", ", and user-scalable
                    // always comes last, so the content never ends with a stray comma.
                    string viewportHtml = "<meta name='viewport' content='{0}{1}{2}{3}{4}{5}'/>";
                    // Empty settings are left out entirely rather than written as "width=". For
                    // example, width "device-width" with no other sizes gives "width=device-width,
                    // user-scalable=no".
                    string viewportWidth = string.IsNullOrEmpty(form.ViewportSettings.Width) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "width={0}, ", form.ViewportSettings.Width);
                    string viewportHeight = string.IsNullOrEmpty(form.ViewportSettings.Height) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "height={0}, ", form.ViewportSettings.Height);
                    string viewportInitialScale = string.IsNullOrEmpty(form.ViewportSettings.InitialScale) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "initial-scale={0}, ", form.ViewportSettings.InitialScale);
                    string viewportMaxScale = string.IsNullOrEmpty(form.ViewportSettings.MaximumScale) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "maximum-scale={0}, ", form.ViewportSettings.MaximumScale);
                    string viewportMinScale = string.IsNullOrEmpty(form.ViewportSettings.MinimumScale) ? string.Empty : string.Format(CultureInfo.InvariantCulture, "minimum-scale={0}, ", form.ViewportSettings.MinimumScale);
                    // Unlike the sizes, user-scalable is always written, as either yes or no.
                    string viewportUserScalable = form.ViewportSettings.UserScalable ? "user-scalable=yes" : "user-scalable=no";

                    // The setting values are inserted as they stand, with no escaping, so a value
                    // containing a single quote would end the content attribute early.
                    string formattedViewportTags = string.Format(CultureInfo.InvariantCulture, viewportHtml, viewportWidth, viewportHeight, viewportInitialScale, viewportMaxScale, viewportMinScale, viewportUserScalable);
                    this.HtmlMarkup.Markup.AddHtmlLine(formattedViewportTags, IndentLevel.Indent2);
                }
                else
                {
                    // Fallback when the form sets no viewport: device width, scale 1.0, and no
                    // user zoom.
                    this.HtmlMarkup.Markup.AddHtmlLine("<meta name='viewport' content='width=device-width, initial-scale=1.0, user-scalable=no' />", IndentLevel.Indent2);
                }

                this.HtmlMarkup.Markup.AddHtmlLine("<meta name='apple-mobile-web-app-capable' content='yes' />", IndentLevel.Indent2);
            }

            // @Title@ and the other @...@ tokens are placeholders left in the template to be
            // replaced when it is filled in.
            this.HtmlMarkup.Markup.AddHtmlLine("<title>@Title@</title> ", IndentLevel.Indent2);
        }

        /// <summary>
        /// Adds Style Sheets to the StringBuilder passed in.
        /// </summary>
        /// <param name="formTargetDevice">Device markup is being targeted for.</param>
        /// <param name="form">Form that is being deployed to HTML.</param>
        /// <exception cref="ArgumentValidationException">When form is null.</exception>
        protected virtual void AddStyleSheets(Form form, FormTargetDevice formTargetDevice)
        {
            // Validated here because derived classes can call this method on its own.
            ArgumentValidator.ValidateForNotNull("form", form);

            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='shortcut icon' href='@Root@Forms/Images/icon-galtarix.ico?productVersion=@PRODUCTVERSION@'>", IndentLevel.Indent2);

            // Load extjs style before the header and html files, so they can be overridden.
            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@Forms/Plugins/Extjs/classic/theme-classic/resources/theme-classic-all.css?productVersion=@PRODUCTVERSION@'> ", IndentLevel.Indent2);

            // The common sheet follows the ExtJS theme so its rules win where both apply.
            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@Forms/Common/common.css?productVersion=@PRODUCTVERSION@'> ", IndentLevel.Indent2);

            // Add common css, after ExtJs Style.
            if (formTargetDevice == FormTargetDevice.Phone || formTargetDevice == FormTargetDevice.Tablet)
            {
                // The mobile sheet is added after common.css so it can override it on phone and
                // tablet.
                this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@Forms/Common/common.mobile.css?productVersion=@PRODUCTVERSION@'> ", IndentLevel.Indent2);
            }

            // The form theme comes after the shared sheets so the form's own styling takes
            // precedence.
            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@@Path@/@ThemeStyleSheetName@.formcss?productVersion=@PRODUCTVERSION@'/>", IndentLevel.Indent2);

            // Add status bar.
            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@Forms/Plugins/Extjs/ux/statusbar/css/statusbar.css?productVersion=@PRODUCTVERSION@' /> ", IndentLevel.Indent2);

            // Add thin client stylesheet
            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@Forms/Controls/Capture/resources/ThinClient.css?productVersion=@PRODUCTVERSION@' /> ", IndentLevel.Indent2);
        }

       /// <summary>
        /// Adds Resource Array to the passed in HTML markup
        /// </summary>
        protected virtual void AddResourceArray()
        {
            // These globals are declared before any library or form script is linked, so later
            // scripts can read them.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript'> ", IndentLevel.Indent2);

            this.HtmlMarkup.Markup.AddHtmlLine("var refreshInterval; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var documentResources = new Array(); ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var folderResources = new Array(); ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var GLOBAL = new Array(); ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var RESOURCES = new Array(); ", IndentLevel.Indent3);

            // Render out a page setting javascript variable for the UICulture
            this.HtmlMarkup.Markup.AddHtmlLine("var UICulture = '@UICulture@'; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var FORMSROOTFOLDER = '@FORMSROOTFOLDER@'; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var WEBSITEBASENAME = '@WEBSITEBASENAME@'; ", IndentLevel.Indent3);
            // DEBUGMODE and USEFEDERATEDSECURITY are written without quotes, so their replacements
            // must be valid JavaScript literals.
            this.HtmlMarkup.Markup.AddHtmlLine("var _IS_IN_DEBUG_Mode = @DEBUGMODE@; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var useFederatedAuthentication = @USEFEDERATEDSECURITY@; ", IndentLevel.Indent3);

            // These three placeholders sit inside array brackets, so each must be replaced with a
            // comma-separated list of JavaScript values, or with nothing for an empty array.
            this.HtmlMarkup.Markup.AddHtmlLine("var GLOBAL_LOCALIZATION_FILES = [@GLOBALLOCALIZATIONFILES@]; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var FORMCACHESETTINGS = [@FORMCACHESETTINGS@]; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("var TIMEOUTSETTINGS = [@TIMEOUTSETTINGS@]; ", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("</script> ", IndentLevel.Indent2);
        }

        /// <summary>
        /// Adds Plugin Jsfiles to the passed in StringBuilder.
        /// </summary>
        /// <param name="form">Form that is being deployed to HTML.</param>
        /// <exception cref="ArgumentValidationException">When form is null.</exception>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Plugins", Justification = "The name used is correct.")]
        protected virtual void AddPlugins(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // Read once so that the Cordova script and the capture app script are both added, or
            // both left out.
            var containsMobileCaptureControls = form.AreMobileCaptureControlsOnForm();

            // ExtJS and jQuery load first because the fixes, plugins and form scripts after them
            // use them.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/Extjs/ext-all.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/jquery-2.1.4.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            // jQuery Migrate must follow jQuery itself, since it patches the jQuery already
            // loaded.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/jquery-migrate-1.2.1.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript'> ", IndentLevel.Indent2);
            // This runs before the scripts below load, so jQuery script and AJAX requests may use
            // the browser cache; it relies on the product version in each URL to change when files
            // change.
            this.HtmlMarkup.Markup.AddHtmlLine("$.ajaxSetup({ cache:true });", IndentLevel.Indent3);
            this.HtmlMarkup.Markup.AddHtmlLine("</script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/JSON/json2.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            // The ExtJS fixes follow ext-all.js so they patch the loaded library.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/Extjs/galtarix-ext-fixes.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/raphael-2.1.4.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<link type='text/css' href='@Root@Forms/Plugins/JQuery/jquery-ui.1.11.4.min.css?productVersion=@PRODUCTVERSION@' rel='stylesheet'/>", IndentLevel.Indent2);
            // jQuery UI needs jQuery already loaded.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/JQuery/jquery-ui-1.11.4.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/Moment/moment.min.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);

            // For Mobile Capture forms, include the Cordova plugin
            if (containsMobileCaptureControls)
            {
                // The Cordova path has no productVersion parameter; it is chosen by the Cordova
                // version and platform placeholders.
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/MobileCapture/Cordova/@CORDOVAVERSION@/@CORDOVAPLATFORM@/cordova.js'></script> ", IndentLevel.Indent2);
            }

            // Document viewer js
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Controls/Capture/external/WebDocViewer/atalaWebDocumentViewer.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);

            // Web capture js
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Controls/Capture/external/webcapture/atalaWebCapture.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);

            // Document viewer css
            this.HtmlMarkup.Markup.AddHtmlLine("<link type='text/css' href='@Root@Forms/Controls/Capture/external/WebDocViewer/atalaWebDocumentViewer.css?productVersion=@PRODUCTVERSION@' rel='stylesheet'/> ", IndentLevel.Indent2);

            // New Document viewer css
            this.HtmlMarkup.Markup.AddHtmlLine("<link rel='stylesheet' type='text/css' href='@Root@Forms/Plugins/DocumentViewer/css/DocumentViewer.css?productVersion=@PRODUCTVERSION@' /> ", IndentLevel.Indent2);

            // Load the mobile capture app javascript
            if (containsMobileCaptureControls)
            {
                // The capture app script comes after cordova.js and the viewer and capture
                // scripts, all added earlier in this method.
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Plugins/MobileCapture/mobileCaptureApp.js?productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            }
        }

        /// <summary>
        /// Adds Form Specific HTML (if any) to the passed in HTML Markup.
        /// </summary>
        protected virtual void AddFormSpecificHtml()
        {
            // not supported 
        }

        /// <summary>
        /// Adds Platform JS files to the passed in HTML Markup.
        /// </summary>
        /// <param name="form">Form that is being deployed to HTML.</param>
        protected virtual void AddTACommonFiles(Form form)
        {
            // The common platform script is always added; a second script is then chosen by form
            // type.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Custom/TaldeRoCommon.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Indent2);

            // An MFPForm gets the minimal platform script instead of the full one, never both. A
            // null form falls to the full script.
            if (form is MFPForm)
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Custom/TaldeRoMinimalForMFP.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Indent2);
            }
            else
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@Forms/Custom/TaldeRo.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Indent2);
            }
        }

        /// <summary>
        /// Adds closing HTML to the StringBuilder passed in.
        /// </summary>
        /// <param name="form">Form that is being deployed to HTML.</param>
        /// <param name="formTargetDevice">Device markup is being targeted for.</param>
        protected virtual void AddClosingHtml(Form form, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // The localized form script loads before the header, navigation and main form scripts.
            this.AddHtmlLineForFormJSInLocalizationFolder();

            // This must be done in parent before the portal forms for JS scope reasons.
            this.AddHtmlLineForHeaderFormJS(formTargetDevice);

            // The horizontal and vertical navigation scripts load after the header script and
            // before the form's own scripts.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@HNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@VNavigationName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@'></script> ", IndentLevel.Indent2);

            // Some forms (document review) have a form specific main js file that needs to be included.
            this.AddHtmlLineForFormJS(form, formTargetDevice);

            // The standard controls script is linked after all form scripts.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@TAStandardControls.js?productVersion=@PRODUCTVERSION@' charset=\"utf-8\"></script> ", IndentLevel.Indent2);
            // Placeholder for custom control scripts, the last scripts in the head.
            this.HtmlMarkup.Markup.AddHtmlLine("@CustomControlJs@", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("</head> ", IndentLevel.Indent0);

            this.HtmlMarkup.Markup.AddHtmlLine("<body> ", IndentLevel.Indent0);
            // The page body is a single empty wrapper that the form scripts fill at run time; it
            // fills the viewport and scrolls with touch momentum.
            this.HtmlMarkup.Markup.AddHtmlLine("<div id='wrapper' style='width:100%;height:100%;-webkit-overflow-scrolling: touch;overflow: auto;'></div>", IndentLevel.Indent2);
            this.HtmlMarkup.Markup.AddHtmlLine("</body> ", IndentLevel.Indent0);
            this.HtmlMarkup.Markup.AddHtmlLine("</html> ", IndentLevel.Indent0);
        }

        /// <summary>
        /// Adds any form specific javascript to the HTML markup.
        /// </summary>
        /// <param name="form">Form that is being deployed to HTML.</param>
        protected virtual void AddFormJavaScript(Form form)
        {
            // Null forms and empty script are skipped, so no empty script block is written.
            if (form != null && !string.IsNullOrEmpty(form.JavaScript))
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript'> ", IndentLevel.Indent2);
                // The form's script is written inline without escaping, so a "</script>" inside it
                // would end the block early.
                this.HtmlMarkup.Markup.AddHtmlLine(form.JavaScript, IndentLevel.Indent2);
                this.HtmlMarkup.Markup.AddHtmlLine("</script> ", IndentLevel.Indent2);
            }
        }

        /// <summary>
        /// Adds the FormJs file in the localization folder into the HtmlMarkup object
        /// </summary>
        protected void AddHtmlLineForFormJSInLocalizationFolder()
        {
            // GlobalModified is in the URL so the browser fetches a fresh copy when global
            // settings change.
            this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@LocalizationFolder@/@DeployedFormName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Indent2);
        }

        /// <summary>
        /// Adds the script tag for the header formjs file into the HtmlMarkup object
        /// </summary>
        /// <param name="formTargetDevice">Targeted device used to identify the header form file name.</param>
        protected virtual void AddHtmlLineForHeaderFormJS(FormTargetDevice formTargetDevice)
        {
            // Every device value other than Mobile or Tablet, desktop included, uses the header
            // script with no suffix.
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedHeaderFormName@_mobile.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Indent2);
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedHeaderFormName@_tablet.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Indent2);
            }
            else
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedHeaderFormName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@'></script> ", IndentLevel.Indent2);
            }
        }

        /// <summary>
        /// Adds the script tag for the formjs file into the HtmlMarkup object
        /// </summary>
        /// <param name="form">Form used to determine the form javascript files being added.</param>
        /// <param name="formTargetDevice">Targeted device used to identify the form file names.</param>
        protected virtual void AddHtmlLineForFormJS(Form form, FormTargetDevice formTargetDevice)
        {
            // Each device gets its form script and its main script. Only the form script carries
            // GlobalModified, and both carry FormLastModifiedDate so edits to the form get past
            // the browser cache.
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_mobile.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@&FormLastModifiedDate=@FormLastModifiedDate@'></script> ", IndentLevel.Indent2);
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_mobile.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&FormLastModifiedDate=@FormLastModifiedDate@'></script> ", IndentLevel.Indent2);
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_tablet.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@&FormLastModifiedDate=@FormLastModifiedDate@'></script> ", IndentLevel.Indent2);
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@_tablet.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&FormLastModifiedDate=@FormLastModifiedDate@'></script> ", IndentLevel.Indent2);
            }
            else
            {
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@&FormLastModifiedDate=@FormLastModifiedDate@'></script> ", IndentLevel.Indent2);

                // Only the desktop main script can carry mvNavModified; the phone and tablet URLs
                // never include it.
                string navModifiedParam = this.IncludeNavModifiedParamInFormMainJSHtmlLine ? "&mvNavModified=@MVNavModified@" : string.Empty;

                // With the flag set the query reads
                // "...productVersion=...&mvNavModified=...&FormLastModifiedDate=..."; with it
                // cleared the middle parameter is left out.
                this.HtmlMarkup.Markup.AddHtmlLine("<script type='text/javascript' src='@Root@@Path@/@DeployedFormName@.main.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@" + navModifiedParam + "&FormLastModifiedDate=@FormLastModifiedDate@'></script> ", IndentLevel.Indent2);
            }
        }
    }
}
