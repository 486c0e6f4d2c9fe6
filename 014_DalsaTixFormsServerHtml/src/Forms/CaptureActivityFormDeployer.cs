/*
 * Builds the client-side JavaScript for a capture form from a capture control and its form. The
 * constructor picks the control's variables view by the given control type and wraps each column
 * in a FormColumnDeployer. For job-scan controls it also keeps the load event. It falls back to
 * session variables from DeployerHelper when none are set, then wraps the form's actions as event
 * deployers. DeployClientSideCode loads the application template, appends the class, layout and
 * item templates, and fills their placeholders in order, finishing with the resource ACL snippet.
 * ReplaceCaptureSpecificPlaceholders adds the thisForm declaration, the validation listeners and
 * the matching listener removal, all chosen by the stored control type.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using DalsaTix.FormsServer.Html.Events;
using DalsaTix.Common;

#endregion

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// A Form Deployer for Capture Forms - specifically scan stuff.
    /// </summary>
    public class CaptureActivityFormDeployer : FormDeployer
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureActivityFormDeployer" /> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="controlType">The control type.</param>
        /// <param name="controlEvents">The control events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">the form target device</param>
        public CaptureActivityFormDeployer(FormControl control, FormControlType controlType, FormActionCollection controlEvents, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            // Only control and form are checked because both are dereferenced below (control.Name,
            // form.Actions, and Form in later methods); theme and formTargetDevice are passed on
            // to column and event deployers as given, null included.
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("form", form);

            this.Form = form;
            this.Theme = theme;
            this.TargetDeviceForm = formTargetDevice;

            // Columns starts empty and stays empty when controlType is not one of the five handled
            // cases or the chosen view has no columns.
            this.Columns = new FormColumnDeployerCollection();

            this.ControlName = control.Name;
            // Kept so that ReplaceThisFormPlaceHolder and AddOnDestroy emit matching listener
            // registration and removal for the same control type.
            this.captureControlType = controlType;

            switch (controlType)
            {
                case FormControlType.CreateNewJobScanCaptureControl:
                    // Each case uses an as-cast, so controlType must match the control's runtime
                    // type; otherwise the cast yields null and reading VariablesView throws a
                    // NullReferenceException.
                    CreateNewJobScanCaptureControl createNewJobScanCaptureControl = control as CreateNewJobScanCaptureControl;
                    this.SetColumnsFromVariablesView(createNewJobScanCaptureControl.VariablesView, controlEvents, form, theme, formTargetDevice);

                    // look for scan events               
                    foreach (FormEvent captureEvent in control.FormControlEvents)
                    {
                        // Only the job-scan case records a load event; if the control has several
                        // load events, the last one in the collection is the one kept.
                        if (captureEvent.EventType == FormEventType.LoadEvent)
                        {
                            this.OnLoadEvent = captureEvent;
                        }
                    }
                    break;
                case FormControlType.CreateNewActivityScanCaptureControl:
                    CreateNewActivityScanCaptureControl createNewJobForCaseScanCaptureControl = control as CreateNewActivityScanCaptureControl;
                    this.SetColumnsFromVariablesView(createNewJobForCaseScanCaptureControl.VariablesView, controlEvents, form, theme, formTargetDevice);
                    break;

                case FormControlType.DocumentReviewCaptureControl:
                    DocumentReviewCaptureControl documentReviewCaptureControl = (control as DocumentReviewCaptureControl);
                    this.SetColumnsFromVariablesView(documentReviewCaptureControl.VariablesView, controlEvents, form, theme, formTargetDevice);
                    break;
                case FormControlType.ValidationCaptureControl:
                    ValidationCaptureControl validationCaptureControl = (control as ValidationCaptureControl);
                    this.SetColumnsFromVariablesView(validationCaptureControl.VariablesView, controlEvents, form, theme, formTargetDevice);
                    break;
                case FormControlType.VerificationCaptureControl:
                    VerificationCaptureControl verificationCaptureControl = (control as VerificationCaptureControl);
                    this.SetColumnsFromVariablesView(verificationCaptureControl.VariablesView, controlEvents, form, theme, formTargetDevice);
                    break;
            }

            // When nothing earlier in construction has set SessionVariables, they are fetched
            // here, before the event loop below, because every event deployer is created with
            // this.SessionVariables.
            if (this.SessionVariables == null)
            {
                // Could not find session variables in controls so check main form
                DeployerHelper deployerHelper = new DeployerHelper();
                this.SessionVariables = deployerHelper.GetSessionVariablesFromCore();
            }

            // get events for form
            this.Events = new FormEventDeployerCollection();

            if (form.Actions != null)
            {
                foreach (FormAction action in form.Actions)
                {
                    // Actions flagged ExcludeFromVariablesDeployedForm and actions of type
                    // ExtendedProperty are skipped; each remaining action becomes one event
                    // deployer, built with a null control and a null second context argument.
                    if (action.ExcludeFromVariablesDeployedForm == false && action.Identity.ActionType != FormActionType.ExtendedProperty)
                    {
                        this.Events.Add(FormEventDeployerFactory.CreateFormEventDeployer(action.Identity.ActionType, action, null, this.Form, formTargetDevice, null, this.SessionVariables));
                    }
                }
            }

            // Set after columns and events are built, so the flag is only true once construction
            // has passed the argument checks and completed.
            IsCaptureActivityFormDeployment = true;
        }

        #endregion

        /// <summary>
        /// This is set in CaptureActivityFormDeployer
        /// </summary>
        public FormEvent OnLoadEvent { get; set; }


        private const string DeclareThisForm = "var thisForm = this;";
        private const string DeclareAnchorSetting = "anchor: '100%, 100%',";
        private const string CaptureFormLayout = "auto";

        private FormControlType captureControlType;

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        /// <value>The name of the control.</value>
        public string ControlName { get; set; }
        /// <summary>
        /// Filled with Form.Width using the invariant culture; for a width of 800 it yields a tab,
        /// " width: 800," and a newline, so the generated class gets a numeric width regardless of
        /// server locale.
        /// </summary>
        private readonly string ClassWidth = "\t width: {0}," + Environment.NewLine;

        /// <summary>
        /// The layout JS for items
        /// </summary>
        private readonly string LayoutJSForItems = "@Columns@ " + Environment.NewLine +
                    "\t\t\t\t\t ] " + Environment.NewLine +
                    "\t\t}); " + Environment.NewLine +
                    "\t\t// Apply Resource ACLs for Field Groups " + Environment.NewLine +
                    "\t\t@ResourceACLsForFieldGroups@ " + Environment.NewLine +
                    "\t\t// disable onload events if preview " + Environment.NewLine +
                    "\t\tif (Forms.Common.Common.GetKeyValue('version') == '') { " + Environment.NewLine + "@OnLoad@" + Environment.NewLine + "@ClosingBraces@";

        /// <summary>
        /// Deploys html markup
        /// </summary>
        /// <param name="location">The location to deploy to.</param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="deployMode">The deploymode.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        protected override void DeployHtmlMarkup(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
        }

        /// <summary>
        /// Deploys client side code.
        /// </summary>
        /// <param name="location">The location to deploy to.</param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="deployMode">The deploymode.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        protected override void DeployClientSideCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            // Only formOutput needs checking here; Form was validated in the constructor and is
            // used without a further check.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Loading the application template first gives the appended templates a base; every
            // placeholder replaced below must already be present in the appended text when its
            // replacement runs.
            formOutput.ClientSideCode.LoadFromTemplate(ApplicationJSTemplate);

            formOutput.ClientSideCode.AppendToTemplate(ClassDefinitionTemplate);
            formOutput.ClientSideCode.AppendToTemplate(LayoutJSForDesignerFormTemplate);

            // @ClassWidth@ and @ClassLayout@ are filled right after the class and layout templates
            // are appended, before LayoutJSForItems adds further placeholders.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassWidth@", string.Format(CultureInfo.InvariantCulture, this.ClassWidth, this.Form.Width));

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassLayout@", "\t layout:'auto'," );

            // LayoutJSForItems brings @Columns@, @ResourceACLsForFieldGroups@, @OnLoad@ and
            // @ClosingBraces@, so AddClosingBraces must run after this append, and
            // AddResourceACLMethod at the end fills the ACL placeholder.
            formOutput.ClientSideCode.AppendToTemplate(LayoutJSForItems);
            this.AddClosingBraces(formOutput);
            // AddLoader clears @Loader@ instead of inserting loading markup, so capture forms get
            // no loading icon from this step.
            this.AddLoader(formOutput, location, isDefaultSite);

            // Every occurrence of each listed word is removed, case-sensitively, from the form
            // name: "InvoiceScan" becomes "Invoice" and "DocumentReviewInvoice" becomes "Invoice".
            // A name made only of those words becomes an empty string.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ApplicationName@", this.Form.FormIdentity.Name.Replace("DocumentReview", string.Empty).Replace("Verification", string.Empty).Replace("Validation", string.Empty).Replace("Scan", string.Empty));
            ReplaceClientSideCode(location, formOutput, isDefaultSite, localisationStringsCollection);
            // Runs last so that @ResourceACLsForFieldGroups@, appended with LayoutJSForItems, is
            // replaced with the ACL snippet or with an empty string.
            AddResourceACLMethod(formOutput);
        }

        /// <summary>
        /// Deploys client code side main.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="deployMode">The deploy mode.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {           
        }

        /// <summary>
        /// Adds the loader.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="location">The location where the loading icon is displayed</param>
        /// <param name="isDefaultSite">Is this the default site?</param>
        protected override void AddLoader(FormDeployerOutput formOutput, string location, bool isDefaultSite)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The placeholder is replaced with an empty string so no literal @Loader@ remains in
            // the generated script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Loader@", string.Empty);
        }

        /// <summary>
        /// Adds the form items.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToTemplate(System.String)", Justification = "Follows our standard approach.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "itemContainer", Justification = "Spelling is correct!")]
        protected override void AddFormItems(FormDeployerOutput formOutput)
        {
        }

        /// <summary>
        /// Adds the closing braces.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        protected override void AddClosingBraces(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The closing lines are built in a separate output so each can carry its own indent
            // level and be inserted as one string in place of @ClosingBraces@.
            DeployerOutput closingBraces = new DeployerOutput();
           
            // This brace closes the preview check ("if version == ''") opened at the end of
            // LayoutJSForItems; the following lines emit CallParentJSTemplate and close the blocks
            // still open from the templates.
            closingBraces.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);

            closingBraces.ClientSideCode.AddCodeStatement(this.CallParentJSTemplate, IndentLevel.One);
            closingBraces.ClientSideCode.AddCodeStatement("}", IndentLevel.One);
            closingBraces.ClientSideCode.AddCodeStatement("});", IndentLevel.Zero);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClosingBraces@", closingBraces.ClientSideCode.Code);
        }

        /// <summary>
        /// Replaces the other client side code (css and components)
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want lower case!")]
        protected override void ReplaceCaptureSpecificPlaceholders(FormDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Fills @ClassLayout@ with the bare value "auto" in output that still holds that
            // placeholder.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ClassLayout@", CaptureFormLayout);
            // Only the exact prefix "DocumentReview_" is removed and the rest is lower-cased, so
            // "DocumentReview_Invoice" gives "invoice". The other capture words and the original
            // case kept by DeployClientSideCode are not handled here.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ApplicationName@", this.Form.FormIdentity.Name.Replace("DocumentReview_", string.Empty).ToLowerInvariant());
            
            // Both capture placeholders are filled before the base implementation handles the
            // remaining capture-specific placeholders.
            ReplaceThisFormPlaceHolder(formOutput);
            AddCaptureMethods(formOutput);
            base.ReplaceCaptureSpecificPlaceholders(formOutput);
        }

        /// <summary>
        /// Sets the columns from variables view.
        /// </summary>
        /// <param name="captureVariablesView">The capture variables view.</param>
        /// <param name="controlEvents">The control events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">the form target device</param>
        private void SetColumnsFromVariablesView(CaptureVariablesView captureVariablesView, FormActionCollection controlEvents, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            if (captureVariablesView != null && captureVariablesView.Columns != null)
            {
                foreach (FormColumn column in captureVariablesView.Columns)
                {
                    this.Columns.Add(new FormColumnDeployer(column, controlEvents, form, theme, formTargetDevice));
                }
            }
        }

        /// <summary>
        /// Replaces the capture this form place holder.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        private void ReplaceThisFormPlaceHolder(FormDeployerOutput formOutput)
        {
            // A separate output collects the declaration so it can replace @ThisFormDeclaration@
            // as a single block.
            FormDeployerOutput thisFormDeclaration = new FormDeployerOutput();
            thisFormDeclaration.ClientSideCode.AddCodeStatement(DeclareThisForm, IndentLevel.Zero);
            thisFormDeclaration.ClientSideCode.AddCodeStatement(" var mainView = CEBPM.controller.AppConfig.getMainView();", IndentLevel.Two);

            // Job-scan forms validate before the create-new-job action. All other control types
            // validate before both complete-activity and complete-and-take-next, and AddOnDestroy
            // removes exactly these listeners.
            if (this.captureControlType == FormControlType.CreateNewJobScanCaptureControl)
            {
                // The handler is bound with thisForm as scope, so inside
                // handleValidateRequiredFields "this" is the form and setting
                // evtObj.preventDefault can stop the action.
                thisFormDeclaration.ClientSideCode.AddCodeStatement(" mainView.on('create_new_job_before', thisForm.handleValidateRequiredFields, thisForm);", IndentLevel.Two);
            }
            else
            {
                thisFormDeclaration.ClientSideCode.AddCodeStatement(" mainView.on('complete_activity_before', thisForm.handleValidateRequiredFields, thisForm);", IndentLevel.Two);
                thisFormDeclaration.ClientSideCode.AddCodeStatement(" mainView.on('complete_and_take_next_before', thisForm.handleValidateRequiredFields, thisForm);", IndentLevel.Two);
            }

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ThisFormDeclaration@", thisFormDeclaration.ClientSideCode.Code);
        }

        /// <summary>
        /// Adds the custom methods for capture.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        private void AddCaptureMethods(FormDeployerOutput formOutput)
        {
            // The three methods are written in this order into one output, each closed with
            // EndMethodWithComma, and the combined text replaces @CaptureMethods@.
            FormDeployerOutput captureMethods = new FormDeployerOutput();
            this.AddComboBoxExpandedHandler(captureMethods);
            this.AddValidateRequiredFields(captureMethods);
            this.AddOnDestroy(captureMethods);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@CaptureMethods@", captureMethods.ClientSideCode.Code);
        }

        /// <summary>
        /// Combo box expanded
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        private void AddComboBoxExpandedHandler(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("handleComboBoxExpanded: function(fieldCmp, evtObj)", IndentLevel.One);
            // The generated handler always calls evtObj.onSuccess() at once, so combo box
            // expansion continues with no extra check.
            formOutput.ClientSideCode.AddCodeStatement("evtObj.onSuccess();", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("initializeContent", IndentLevel.One);
        }

        /// <summary>
        /// Validate focus
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        private void AddValidateRequiredFields(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("handleValidateRequiredFields: function(mainView, evtObj)", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            // An invalid form sets evtObj.preventDefault to true; the handler still returns true
            // either way, so preventDefault is the only signal it gives.
            formOutput.ClientSideCode.StartIf("me.getForm().isValid() == false", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("evtObj.preventDefault = true;", IndentLevel.Three);
            formOutput.ClientSideCode.EndIf("Is Form Valid", IndentLevel.Two);

            formOutput.ClientSideCode.AddCodeStatement("return true;", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("handleValidateRequiredFields", IndentLevel.One);
        }

        /// <summary>
        /// Removes the listeners registered in ReplaceThisFormPlaceHolder using the same event
        /// names, handler and scope (me, the form), and branches on captureControlType the same
        /// way, so each added listener is removed when the form is destroyed.
        /// </summary>
        private void AddOnDestroy(FormDeployerOutput formOutput)
        {
            formOutput.ClientSideCode.StartMethod("onDestroy: function()", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var mainView = CEBPM.controller.AppConfig.getMainView();", IndentLevel.Two);

            if (this.captureControlType == FormControlType.CreateNewJobScanCaptureControl)
            {
                formOutput.ClientSideCode.AddCodeStatement("mainView.removeListener('create_new_job_before', me.handleValidateRequiredFields, me);", IndentLevel.Two);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement("mainView.removeListener('complete_activity_before', me.handleValidateRequiredFields, me);", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("mainView.removeListener('complete_and_take_next_before', me.handleValidateRequiredFields, me);", IndentLevel.Two);
            }
            formOutput.ClientSideCode.EndMethodWithComma("onDestroy", IndentLevel.One);
        }

        /// <summary>
        /// Both branches emit the same snippet: it runs ProcessResourceACLForDocumentOrFolder once
        /// associated groups are populated, once at startup and again on every OnInitialiseForm.
        /// Any form type not listed gets an empty string.
        /// </summary>
        private void AddResourceACLMethod(FormDeployerOutput formOutput)
        {
            string methodOutput = string.Empty;

            if (this.Form.FormType == FormType.DocumentCreationCapture ||
                this.Form.FormType == FormType.DocumentReviewCapture ||
                this.Form.FormType == FormType.DocumentValidationCapture ||
                this.Form.FormType == FormType.DocumentVerificationCapture)
            {
                methodOutput = "var applyResourceACLForDocumentOrFolder = function () {Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){ProcessResourceACLForDocumentOrFolder(thisForm);});}; applyResourceACLForDocumentOrFolder(); thisForm.on('OnInitialiseForm', function () { applyResourceACLForDocumentOrFolder(); }, this);";
            }
            else if (this.Form.FormType == FormType.ReviewCaptureActivity ||
                     this.Form.FormType == FormType.CreateJobForCaseCaptureActivity ||
                     this.Form.FormType == FormType.ValidationCaptureActivity ||
                     this.Form.FormType == FormType.VerificationCaptureActivity)
            {
                methodOutput = "var applyResourceACLForDocumentOrFolder = function () {Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){ProcessResourceACLForDocumentOrFolder(thisForm);});}; applyResourceACLForDocumentOrFolder(); thisForm.on('OnInitialiseForm', function () { applyResourceACLForDocumentOrFolder(); }, this);";
            }

            // Replacing with methodOutput, even when it is empty, keeps the literal
            // @ResourceACLsForFieldGroups@ out of the generated script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ResourceACLsForFieldGroups@", methodOutput);
        }
    }
}
