/*
 * Generates the client-side JavaScript and HTML for touch forms on phones and tablets by
 * overriding steps of the base form deployer. Most overrides fill touch-specific template
 * placeholders and then hand the rest of the template to the base implementation. The form, theme
 * and target device are read through Form, Theme and TargetDeviceForm. MFP forms get extra code: a
 * key-up handler, the plugin loader and the form-data initialiser. Vertical navigation and the
 * navigation view change how the main container is built and attached.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;
using Agility.Common;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Code generation for Touch Forms
    /// </summary>
    public class TouchFormDeployer : FormDeployer
    {
        #region Private Fields

        // Javascript  to set up the layout config of the touchform
        private readonly string LayoutJSForMobileForm = 
			"\t\t\t\t\t { " + Environment.NewLine +
			"\t\t\t\t\t\t collapsible: false, " + Environment.NewLine +
			"\t\t\t\t\t\t border: 0, " + Environment.NewLine +
			"\t\t\t\t\t\t region:'center', " + Environment.NewLine +
			"\t\t\t\t\t\t margins: '0 2 0 2', " + Environment.NewLine +
			"\t\t\t\t\t\t width: '100%', " + Environment.NewLine +
			"\t\t\t\t\t\t flex: 1, " + Environment.NewLine +
            "\t\t\t\t\t\t layout: 'card', " + Environment.NewLine +
            "\t\t\t\t\t\t id: 'mainCardLayout', " + Environment.NewLine +
            "\t\t\t\t\t\t items: [" + Environment.NewLine +
			"\t\t\t\t\t\t\t @FormInstance@" + Environment.NewLine +
			"\t\t\t\t\t\t ] " + Environment.NewLine +
			"\t\t\t\t\t } " + Environment.NewLine +
			"\t\t\t\t ] " + Environment.NewLine;

            // Javascript to 'call-back' the parent form, using in a message box.
        private readonly string CallParentJS = 
            "\t\t function GetSecurityTokensSucceded(){" + Environment.NewLine +
            "\t\t @ApplySecurityTokenJS@}" + Environment.NewLine +
            "\t\t if (Forms.Common.Common.GetKeyValue('POPUPWINDOWID')) {" + Environment.NewLine +
            "\t\t\t\t @PopupTitle@" + Environment.NewLine +
            "\t\t\t\t thisForm.on('ActionsCompleted',function(userData){ SetReturnParameterEvent(thisForm.dataHelper, userData, thisForm)}); " + Environment.NewLine +
            "\t\t }" + Environment.NewLine;
        #endregion

        /// <summary>
        /// Client-side routine that hands session, job, node and EPC values to the printer plugin.
        /// The session values are read only when the form is a take-activity form, so for other MFP
        /// forms the plugin receives them undefined. The plugin call is skipped when
        /// window.galtarix.mfp.initMfpFormData is absent.
        /// </summary>
        private const string InitMfpFormData =  " \r\n        /* function to initialize MFP Form data, this should be called only after processQueryString(which sets the below sessionvars) gets called */ \r\n        var initializeMfpFormData = function () { \r\n            var isTakeActivityForm, sessionId, jobId, epc, nodeId, serverUrlBase;\r\n\r\n            isTakeActivityForm = @IsMFPTakeActivityForm@;\r\n\r\n            // below are needed only for TakeActivity forms\r\n            if (isTakeActivityForm) {\r\n                sessionId = Forms.Common.Common.GetSessionID();\r\n                jobId = Forms.SessionVariables.getSessionVariable('JOB_ID');\r\n                nodeId = Forms.SessionVariables.getSessionVariable('NODE_ID'); \r\n                epc = Forms.SessionVariables.getSessionVariable('EPC');  \r\n                serverUrlBase = GetURLUptoBaseDirectory();\r\n            }\r\n                \r\n            if (window.galtarix != undefined && window.galtarix.mfp != undefined && window.galtarix.mfp.initMfpFormData != undefined) {\r\n                window.galtarix.mfp.initMfpFormData(isTakeActivityForm, sessionId, jobId, epc, nodeId, serverUrlBase);  \r\n            }   \r\n        }";

        private const string CallInitMfpFormData = "initializeMfpFormData();";

        private const string IsMFPTakeActivityFormPlaceholder = "@IsMFPTakeActivityForm@";

        #region Constructors

        /// <summary>
        /// Builds a deployer without a form, theme or target device.
        /// </summary>
        public TouchFormDeployer()
        {
        }

        /// <summary>
        /// Hands the form, theme and target device to the base deployer; the overrides below read
        /// them back through Form, Theme and TargetDeviceForm.
        /// </summary>
        public TouchFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The CA1026 suppression covers the optional isCaptureActivity parameter, which the
        /// override signature must keep.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public override FormDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, bool runtimeAssemblyOnly, LocalisationStringsCollection localisationStringsCollection, bool isCaptureActivity = false)
        {
            // Always passes false for isCaptureActivity, so touch deployment ignores whatever
            // value the caller supplied.
            return  base.Deploy(folder, deployMode, sessionVariables, isDefaultSite, runtimeAssemblyOnly, localisationStringsCollection, false); 
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Adds no touch-specific behaviour; language strings deploy exactly as in the base class.
        /// </summary>
        protected override void DeployLanguageStrings(FormDeployerOutput formOutput, DeployMode deployMode, LocalisationStringsCollection localisationStringsCollection)
        {
            base.DeployLanguageStrings(formOutput, deployMode, localisationStringsCollection);
        }

        /// <summary>
        /// Fills the theme stylesheet and vertical navigation names before the base class handles
        /// the remaining HTML placeholders.
        /// </summary>
        protected override void ReplaceHtmlMarkup(string location, FormDeployerOutput formOutput, bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // With no theme, @ThemeStyleSheetName@ is not touched here, and its value is left to
            // the base implementation.
            if (Theme != null)
            {
                // Apply a mobile suffix to the theme selected.
                formOutput.Markup.ReplacePlaceholder("@ThemeStyleSheetName@", GetThemeFileName(Theme));
            }

            // This test uses the menu Name, while the client-code overrides test the menu Id, so a
            // menu with a Name but no Id still gets a named menu in the HTML.
            if (Form.VerticalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.VerticalNavigationMenu.Name))
            {
                //Will suffix vertical nav menu with the timestamp for mobile 
                if (TargetDeviceForm == FormTargetDevice.Phone)
                {
                    // For a menu named Main, this gives Main_, then the 15-character invariant
                    // yyyyMMddTHHmmss stamp of its last change, then _touchmobile. The stamp
                    // changes the name whenever the menu is modified.
                    formOutput.Markup.ReplacePlaceholder("@VNavigationName@",
                    Form.VerticalNavigationMenu.Name + "_" + Form.VerticalNavigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchmobile");
                }
                else
                {
                    // Every target other than Phone, not only tablets, gets the _touchtablet
                    // suffix.
                    formOutput.Markup.ReplacePlaceholder("@VNavigationName@",
                    Form.VerticalNavigationMenu.Name + "_" + Form.VerticalNavigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchtablet");
                }
            }

            // Runs last, so the touch values above are already in the markup when the base
            // replacements run.
            base.ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        /// <summary>
        /// Fills the main-code placeholders for quick tips, vertical navigation and the navigation
        /// view, then defers to the base class.
        /// </summary>
        protected override void ReplaceClientSideMainCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("localisationStringsCollection", localisationStringsCollection);

            // For the touch form, there should be no quick tips
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@QuickTipsInit@", string.Empty);

            //The side panel can only be used if the form have a VNavigation
            if (Form.VerticalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.VerticalNavigationMenu.Id))
            {
                // Declares vMenu here because AddFormItems later emits vMenu.items(mainContainer),
                // and that code refers to this variable.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VNavigationVariable@", "var vMenu = Ext.create('Forms.Custom.VNavigation', {});");
                // The trailing comma in vMenu.items(), lets the snippet sit inside a list of
                // items.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VerticalNavigation@", "vMenu.items(),");
            }
            else
            {
                // Only @VerticalNavigation@ is emptied here; @VNavigationVariable@ is not replaced
                // in this branch.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VerticalNavigation@", string.Empty);
            }

            // When the navigation view is disabled, both navigation-view placeholders are left for
            // later replacement.
            if (Form.NavigationView.Enabled)
            {
                // Uses the same constructor arguments as AddFormItems, so both places produce the
                // same control name.
                var navigationViewDeployer = new NavigationViewDeployer(Form.Actions, Form, Theme, TargetDeviceForm);
                var navigationViewMarkup = navigationViewDeployer.GetNavigationViewDeclaration();
                // Inserts the navigation view's creation code, taken from the main-code part of
                // its declaration.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationViewCreation@", navigationViewMarkup.ClientSideMainCode.Code);
                // The leading comma appends a navigationView property to an object literal already
                // in the template. For a control named nav1, this inserts ", navigationView:
                // nav1".
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationView@", string.Format(CultureInfo.InvariantCulture, ", navigationView: {0}", navigationViewDeployer.GetControlName()));
            }

            base.ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }

        

        /// <summary>
        /// Records the location and default-site flag on the shared properties first, then builds
        /// the touch HTML template and fills its placeholders; the base DeployHtmlMarkup is not
        /// called.
        /// </summary>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            FolderLocation = location;
            IsSiteDefault = isDefaultSite;

            // Deploy HTML
            var htmlMarkupDeployer = new TouchHtmlMarkupDeployer(formOutput);
            // The template has to exist before ReplaceHtmlMarkup runs, because the replacements
            // edit its placeholders.
            htmlMarkupDeployer.AddHtmlTemplate(TargetDeviceForm, Form);
            ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        /// <summary>
        /// The CA1308 suppression covers the lower-casing at the take-activity flag, which must
        /// match JavaScript's true and false.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        protected override void ReplaceClientSideCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Both arguments are checked before any replacement, so a null fails before the output
            // is partly edited.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("localisationStringsCollection", localisationStringsCollection);

            
            // There is no need for the form class to have any layout configuration
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassLayout@", String.Empty);

            // The mobile forms use a different method to initialise
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Initialize@", @"initialize");
            // Touch forms use the mobile control manager class in place of the base one.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlManagerClass@", "Forms.MobileControlManager");

            // Only MFP forms get the key-up handler and plugin loader; other forms have
            // @MfpPlugin@ emptied. @MFPKeyUpHandler@ is not replaced here for them.
            if (Form is MFPForm)
            {
                // To make the Mentor workflow trigger work for MFP forms we need to set the event listener on document instead of on window, since on document postDispatch is fired only once (MFP issue)
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MFPKeyUpHandler@", @" // Function to register keyup event
           var AddKeyUpEventListener = function () { 
               if (document.addEventListener) {
                   // remove the event handler that was set by the previously navigated form (we do not want to fire the MFP events on previous form)
                   if (window.HandleMFPKeyPressEvent !== undefined) {
		               document.removeEventListener('keyup', HandleMFPKeyPressEvent, false);
                   }
                   HandleMFPKeyPressEvent = function(e) {
                        if (typeof window.event != 'undefined') {
		                        e = window.event;
                        }

		               thisForm.fireEvent('HandleKeyPressEvents', e);
		           }
                   document.addEventListener('keyup', HandleMFPKeyPressEvent, false);
		       }
            }

            AddKeyUpEventListener();");
             // Loads the plugin only when window.galtarix is not yet defined, so navigating between
             // forms does not load it twice.
             formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MfpPlugin@", @" // Load MFP Plugin
                    if (window.galtarix == undefined) { 
                        Forms.Common.Common.LoadMfpPlugin();
                           }");
            }
            else
            {
                // For non-MFP forms no plugin-loading code is emitted.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MfpPlugin@", String.Empty);
            }

            // MFP specific JS code to MFP Specific code..
            if (Form is MFPForm)
            {
                // This is called explicitly so that this is guaranteed to be called only after Forms.Common.Common.GetSessionId() and SessionVariables.getSessionVariable(
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(InitMfpFormDataPlaceholder, InitMfpFormData);
                // The call is placed apart from the function definition, so the template decides
                // when initializeMfpFormData runs relative to the session setup.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(CallInitMfpFormDataPlaceholder, CallInitMfpFormData);

                // Is this MFPForm a MFPTakeActivityForm
                bool isTakeActivityForm = Form.FormType == FormType.MfpTakeActivity || Form.FormType == FormType.MfpCaptureActivity;
                // bool.ToString gives True or False, and lower-casing turns that into a JavaScript
                // literal. For example, an MfpCaptureActivity form gets isTakeActivityForm = true;
                // in the generated function.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(IsMFPTakeActivityFormPlaceholder, isTakeActivityForm.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
            }
            else
            {
                // Non-MFP forms have both the definition and the call removed, so neither appears
                // in the generated script.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(InitMfpFormDataPlaceholder, string.Empty);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(CallInitMfpFormDataPlaceholder, string.Empty);
            }

            // ClosingBraces
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormItemsClosingBraces@", "]);");

            // After this call, the popup-title block below is removed by exact-text match. It only
            // matches if its text and whitespace are identical to the generated code.
            base.ReplaceClientSideCode(location, formOutput, isDefaultSite, localisationStringsCollection);

            // The touch forms don't call window.close(), so the title of the popup must be set manually
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(@"var popup = window.parent.Ext.getCmp(Forms.Common.Common.GetKeyValue('POPUPWINDOWID'));
        // touch forms dont create windows for popups, they just create panels and show them as part of viewport, so only set title if the popupwindow is a window.
        if (popup.isXType('window'))
        popup.setTitle(document.title)", string.Empty);
        }


        protected override void ReplaceAddItemsPlaceholder(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            var formItems = new DeployerOutput();
            formItems.ClientSideCode.AddCodeStatement("\t\t\t\t this.add([ ", IndentLevel.Three);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormItems@", formItems.ClientSideCode.Code);
        }

        protected override void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            var loader = new DeployerOutput();
            // The relative root depends on whether the site is the default one. A root of /site/
            // would give Forms : '/site/Forms', and a matching path for Ext.ux.
            string relativeUrl = GeneralConstants.GetRelativeRootUrl(isDefaultSite);
            string formUrl = string.Format(CultureInfo.InvariantCulture, "Forms : '{0}Forms',", relativeUrl);
            string isCodeUrl = string.Format(CultureInfo.InvariantCulture, "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'", relativeUrl);

            loader.ClientSideCode.AddCodeStatement("Ext.Loader.setConfig({", IndentLevel.Zero);
            loader.ClientSideCode.AddCodeStatement( "enabled: true,", IndentLevel.One);
            loader.ClientSideCode.AddCodeStatement("paths: {", IndentLevel.One); 
            loader.ClientSideCode.AddCodeStatement(formUrl, IndentLevel.Two);
            loader.ClientSideCode.AddCodeStatement(isCodeUrl, IndentLevel.Two);
            loader.ClientSideCode.AddCodeStatement("},", IndentLevel.One);
            // disableCaching:false stops the loader from adding cache-busting parameters to script
            // URLs.
            loader.ClientSideCode.AddCodeStatement("disableCaching:false", IndentLevel.One);
            loader.ClientSideCode.AddCodeStatement("});", IndentLevel.Zero);

            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Loader@", loader.ClientSideCode.Code);
            AddLoaderToJS(formOutput, loader.ClientSideCode.Code);
        }

        protected override void AddFormItems(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            var formItems = new DeployerOutput();
            formItems.ClientSideMainCode.AddCodeStatement(@"var mainContainer = Ext.create('Ext.Panel', {", IndentLevel.Three);
            formItems.ClientSideMainCode.AddCodeStatement("id: '_mainContainer',", IndentLevel.Four);
            NavigationViewDeployer navigationViewDeployer = null;
            if (Form.NavigationView.Enabled)
            {
                // Created here only so its control name can be used when the container is added to
                // the navigation view at the end.
                navigationViewDeployer = new NavigationViewDeployer(Form.Actions, Form, Theme, TargetDeviceForm);
            }
            // The panel is full-screen only when there is no vertical menu (by Id) and no
            // navigation view; otherwise the wrapper or view supplies the full-screen area.
            if (Form.VerticalNavigationMenu == null || string.IsNullOrWhiteSpace(Form.VerticalNavigationMenu.Id))
            {
                if (navigationViewDeployer == null)
                {
                    formItems.ClientSideMainCode.AddCodeStatement("fullscreen: true,", IndentLevel.Four);
                }
            }
            // Only Left and Right alignment add a CSS class; any other alignment emits none.
            if (Form.FormAlign == FormAlign.Left)
            {
                formItems.ClientSideMainCode.AddCodeStatement("cls:'mainContainer',", IndentLevel.Four);
            }
            else if (Form.FormAlign == FormAlign.Right)
            {
                formItems.ClientSideMainCode.AddCodeStatement("cls:'mainContainerRightAlign',", IndentLevel.Four);
            }
            formItems.ClientSideMainCode.AddCodeStatement("layout:'vbox',", IndentLevel.Four);

            // Full-screen layout fixes the width at 100%; any other layout takes the form's
            // percentage width.
            if (Form.FormLayout == FormLayout.FullScreen)
            {
                formItems.ClientSideMainCode.AddCodeStatement("width:'100%',", IndentLevel.Four);
                formItems.ClientSideMainCode.AddCodeStatement("originalWidth:'100%',", IndentLevel.Four);
            }
            else
            {
                SetFormWidth(formItems);
            }

            // Opens the panel's items array. The array stays open until LayoutJSForMobileForm
            // below closes it.
            AddSharedFormItems(formItems.ClientSideMainCode);

            // Header layout code goes into the items array ahead of the card-layout region.
            if (Form.HeaderIdentity != null)
            {
                AddLayoutJSForHeader(formItems);
            }

            // This block adds the card-layout region around the @FormInstance@ placeholder, and
            // its final bracket closes the items array.
            formItems.ClientSideMainCode.AddCodeStatement(LayoutJSForMobileForm, IndentLevel.Four);
            // Closes the Ext.create call that opened the mainContainer panel.
            formItems.ClientSideMainCode.AddCodeStatement(@"});", IndentLevel.Four);

            //Need to add the main container to the Viewport
            if (Form.VerticalNavigationMenu != null && !string.IsNullOrWhiteSpace(Form.VerticalNavigationMenu.Id))
            {
                // On phones, the menu and container go into a full-screen mainMenu panel built by
                // vMenu.items(mainContainer); other devices place the menu and container side by
                // side in an hbox viewport.
                if (TargetDeviceForm == FormTargetDevice.Phone)
                {
                    formItems.ClientSideMainCode.AddCodeStatement("Ext.create('Ext.Panel', {", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("fullscreen: true,", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("id: 'mainMenu',", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("items: vMenu.items(mainContainer)", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Three);
                }
                else
                {
                    formItems.ClientSideMainCode.AddCodeStatement("Ext.Viewport.add({", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("layout: 'hbox',", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("items: [vMenu.items(mainContainer), mainContainer]", IndentLevel.Three);
                    formItems.ClientSideMainCode.AddCodeStatement("});", IndentLevel.Three);
                }
            }

            // The container is attached to the navigation view only after the panel definition is
            // complete.
            if (navigationViewDeployer != null)
            {
                formItems.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, @"{0}.addItemToView(mainContainer);", navigationViewDeployer.GetControlName()), IndentLevel.Three);
            }

            // The main-code @FormItems@ is a different placeholder target from the class-code one
            // that ReplaceAddItemsPlaceholder fills.
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormItems@", formItems.ClientSideMainCode.Code);
        }

        /// <summary>
        /// Writes the style, the defaults for child panels and the opening items: [ into the given
        /// generator. The array is left open, so the caller must close it.
        /// </summary>
        protected override void AddSharedFormItems(JavaScriptCodeGenerator addedItems)
        {
            ArgumentValidator.ValidateForNotNull("addedItems", addedItems);
            
            // A relative position with no background lets the theme styling show through the
            // container.
            addedItems.AddCodeStatement("style: { position:'relative', background: 'none' },", IndentLevel.Four);
            addedItems.AddCodeStatement("defaults: {", IndentLevel.Four);
            addedItems.AddCodeStatement("collapsible: true,", IndentLevel.Five);
            addedItems.AddCodeStatement("split: true,", IndentLevel.Five);
            addedItems.AddCodeStatement("bodyStyle: 'padding:0px'", IndentLevel.Five);
            addedItems.AddCodeStatement("},", IndentLevel.Four);
            addedItems.AddCodeStatement("items: [", IndentLevel.Four);
        }

        protected override void AddClosingBraces(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            var closingBraces = new DeployerOutput();
            closingBraces.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);
            // CallParentJS registers an ActionsCompleted handler only when the POPUPWINDOWID key
            // is present, so return parameters reach the opener only for popups.
            closingBraces.ClientSideCode.AddCodeStatement(CallParentJS, IndentLevel.One);
            closingBraces.ClientSideCode.AddCodeStatement("}", IndentLevel.One);
            closingBraces.ClientSideCode.AddCodeStatement("});", IndentLevel.Zero);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClosingBraces@", closingBraces.ClientSideCode.Code);
        }
       
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// For a theme named Blue, this gives Blue_Touch_ followed by the 15-character stamp of its
        /// last change. It uses the theme passed in, not the Theme property.
        /// </summary>
        private string GetThemeFileName(Theme theme1)
        {
            return string.Concat(theme1.ThemeIdentity.Name, "_", "Touch_", theme1.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes both width and originalWidth with the same percentage. A PercentageWidth of 80
        /// gives width: '80%', and originalWidth: '80%',.
        /// </summary>
        private void SetFormWidth(DeployerOutput deployerOutput)
        {
            // Invariant culture keeps the number format the same whatever the server's culture is.
            var formWidth = string.Format(CultureInfo.InvariantCulture, "width: '{0}%',", Form.PercentageWidth.ToString(CultureInfo.InvariantCulture));
            var originalFormWidth = string.Format(CultureInfo.InvariantCulture, "originalWidth: '{0}%',", Form.PercentageWidth.ToString(CultureInfo.InvariantCulture));
            deployerOutput.ClientSideMainCode.AddCodeStatement(formWidth, IndentLevel.Four);
            deployerOutput.ClientSideMainCode.AddCodeStatement(originalFormWidth, IndentLevel.Four);
        }

        #endregion Private Methods
    }
}
