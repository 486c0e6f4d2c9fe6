/*
 * Generates the client-side JavaScript and server-side event code for a scan capture control that
 * creates new activities, and deploys the nested activity form the control hosts. Deploy runs the
 * base deployment, then DeployClientSideCode, which emits the control's declaration, its rendered
 * callback, its form-load helpers and, if a lookup is configured, code that fills its rejection
 * reasons from that lookup. A CaptureActivityFormDeployer, built in the constructor and
 * replaceable through the property, then deploys the nested form. The nested form's JavaScript is
 * written to the site's deploy folder without the objects the containing form already creates. Its
 * server events are appended to this control's server-side code.
 */
namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// Deploys a Create New Activity Scan Control
    /// </summary>
    public class CreateNewActivityScanCaptureControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// Template for the statement that creates the control at runtime, with braces left single
        /// because placeholders fill it. The name in slot {1} also prefixes the three callbacks it
        /// references, so activityScanControl{1}Rendered must match the function emitted by
        /// AddActivityScanControlRenderedCallbackMethod.
        /// </summary>
        private const string CreateControlJS = "\t\t\t\t{0} = thisForm.controlManager.createCaptureActivityScanControl('{1}', activityScanControl{1}Rendered, {1}OnSelectFolder, {1}OnSelectDocument, {2});";

        /// <summary>
        /// Set in the constructor and replaceable through CaptureActivityFormDeployer; when it is
        /// null, Deploy emits only this control's own code and deploys no nested form.
        /// </summary>
        private CaptureActivityFormDeployer captureActivityFormDeployer;

        /// <summary>
        /// Script, formatted with the control variable name as {0}, that declares that control's
        /// prompt, reason list and default-value globals plus a loader that asks the server for a
        /// lookup by id. Literal JavaScript braces are doubled so string.Format keeps them. The
        /// loader's name carries no prefix, so every control of this kind emits the same function
        /// definition.
        /// </summary>
        private readonly string RejectionReasonsLookupJS = "\t\t\t var {0}inputPromptValue; " + Environment.NewLine +
                                                           "\t\t\t var {0}rejectionReasons = []; " + Environment.NewLine +
                                                           "\t\t\t var {0}defaultValue; " + Environment.NewLine +
                                                           "\t\t\t function PopulateLookupInRejectionReasonsDropDownList (lookupId, succeededFunction) {{ " + Environment.NewLine +
                                                           "\t\t\t\t var serverService = Ext.create('Forms.Custom.ServiceCalls.ServerService', {{}}); " + Environment.NewLine +
                                                           "\t\t\t\t var lookupIdentity = Ext.create('Forms.Custom.Classes.LookupIdentity', {{}});" + Environment.NewLine +
                                                           "\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); " + Environment.NewLine +
                                                           "\t\t\t\t\t lookupIdentity.setId(lookupId); " + Environment.NewLine +
                                                           "\t\t\t\t\t serverService.GetLookup(succeededFunction, lookupIdentity);" + Environment.NewLine +
                                                           "\t\t\t\t\t }}" + Environment.NewLine;

        /// <summary>
        /// Success callback script, prefixed with the control variable name, that prefers the
        /// lookup's language items matching the current locale case-insensitively and otherwise
        /// uses the default items. The first item flagged IsInputPrompt becomes the prompt and is
        /// not added as a reason. Every other item is pushed as a reason, and the last one flagged
        /// IsDefaultValue wins the default. Example: items A (prompt), B (default), C give prompt
        /// A, reasons [B, C] and default B. The prompt and default are then pushed to the control.
        /// </summary>
        private readonly string RejectionReasonsLookupSucceedJS = "\t\t\t function {0}LookupSucceeded (serviceResult, UserData) {{ " + Environment.NewLine +
                                                                  "\t\t\t\t var response = serviceResult.d; " + Environment.NewLine +
                                                                  "\t\t\t\t if (response !== undefined) {{ " + Environment.NewLine +
                                                                  "\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); " + Environment.NewLine +
                                                                  "\t\t\t\t\t lookupObj.fromObject(response); " + Environment.NewLine +
                                                                  "\t\t\t\t\t response = lookupObj.toObject(); " + Environment.NewLine + Environment.NewLine +
                                                                  "\t\t\t\t\t   var lookupItems = response.Items;" + Environment.NewLine +
                                                                  "\t\t\t\t\t //localization" + Environment.NewLine +
                                                                  "\t\t\t\t\t  if (response.LanguageItems && response.LanguageItems.length > 0) {{" + Environment.NewLine +
                                                                  "\t\t\t\t\t    for (var n = 0; n < response.LanguageItems.length; n++) {{" + Environment.NewLine +
                                                                  "\t\t\t\t\t       if (response.LanguageItems[n].Language.toLowerCase() == Forms.Common.Lang.getLocale().toLowerCase()) {{" + Environment.NewLine +
                                                                  "\t\t\t\t\t           lookupItems=response.LanguageItems[n].Items;" + Environment.NewLine +
                                                                  "\t\t\t\t\t           break;" + Environment.NewLine +
                                                                  "\t\t\t\t\t        }}" + Environment.NewLine +
                                                                  "\t\t\t\t\t     }}" + Environment.NewLine +
                                                                  "\t\t\t\t\t     }}" + Environment.NewLine +
                                                                  "\t\t\t\t\t for (var p = 0; p < lookupItems.length; p++) {{ " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t //add inputprompt from the items which has isInputPrompt true " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t if (lookupItems[p].IsInputPrompt == true && {0}inputPromptValue == undefined) " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t {{ " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t\t {0}inputPromptValue = lookupItems[p].DisplayMember; " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t }} " + Environment.NewLine + Environment.NewLine +
                                                                  "\t\t\t\t\t\t else {{ " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t         //add inputprompt from the items which has isDefaultValue true " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t         if (lookupItems[p].IsDefaultValue == true) " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t         {{ " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t\t            {0}defaultValue = lookupItems[p].DisplayMember; " + Environment.NewLine +
                                                                  "\t\t\t\t\t\t         }} " + Environment.NewLine + Environment.NewLine +
                                                                  "\t\t\t\t\t\t         {0}rejectionReasons.push(lookupItems[p].DisplayMember) " + Environment.NewLine +
                                                                  "\t\t\t\t\t    }} " + Environment.NewLine +
                                                                  "\t\t\t\t\t }} " + Environment.NewLine +
                                                                  "\t\t\t\t }} " + Environment.NewLine +
                                                                  "\t\t\t\t {0}.setRejectionReasonInputPrompt({0}inputPromptValue)" + Environment.NewLine +
                                                                  "\t\t\t\t {0}.setRejectionReasonDefaultValue({0}defaultValue)" + Environment.NewLine +
                                                                  "\t\t\t }}; " + Environment.NewLine;

        /// <summary>
        /// Builds the base capture deployer and a nested activity form deployer from the same
        /// control, events, form, theme and device.
        /// </summary>
        public CreateNewActivityScanCaptureControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Passing this control's own type lets the nested deployer produce the activity form
            // that belongs to a create-new-activity scan control.
            captureActivityFormDeployer = new CaptureActivityFormDeployer(formControl, FormControlType.CreateNewActivityScanCaptureControl, events, form, theme, formTargetDevice);
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "Ok")]
        public CaptureActivityFormDeployer CaptureActivityFormDeployer
        {
            get
            {
                return captureActivityFormDeployer;
            }

            set
            {
                // The setter stores the value parameter in the field used by Deploy.
                // The suppression above covers the unused parameter warning.
                this.captureActivityFormDeployer = value;
            }
        }

        /// <summary>
        /// Deploys this control into a form output, then deploys the nested activity form. When
        /// runtimeAssemblyOnly is false, it also writes that form's JavaScript into the site
        /// folder. It returns only the containing output; the nested client script is saved to
        /// disk, not merged.
        /// </summary>
        public override FormControlDeployerOutput Deploy(string folder, DeployMode  deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, bool runtimeAssemblyOnly, FormTargetDevice targetDevice)
        {
            var control = FormControl as CreateNewActivityScanCaptureControl;
            // The base output must exist first because every later step appends into its
            // client-side and server-side code.
            var formOutput = base.Deploy(TargetDeviceForm, isDefaultSite);
            this.DeployClientSideCode(formOutput, control, TargetDeviceForm, folder, sessionVariables);
            this.DeployServerSideEvents(formOutput, control);
            if (this.captureActivityFormDeployer != null)
            {

                // The final true is passed to the nested deployer along with the same folder,
                // mode, session variables and localisation strings used for this form.
                var captureActivityFormOutput = this.captureActivityFormDeployer.Deploy(folder, deployMode, sessionVariables, isDefaultSite, runtimeAssemblyOnly, localisationStringsCollection, true);

                // null out control manager and form variables
                // because these are loaded on the containing form
                if (!runtimeAssemblyOnly)
                {
                    // These literals are matched as whole statements, so they must stay identical
                    // to the text the nested deployer emits or the duplicate creation lines
                    // remain.
                    captureActivityFormOutput.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.controlManager = Ext.create('Forms.ControlManager', {});", string.Empty);
                    captureActivityFormOutput.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.formVariables = Ext.create('Forms.FormVariables', {});", string.Empty);
                    captureActivityFormOutput.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {controlManager: thisForm.controlManager, variables: thisForm.formVariables});", string.Empty);

                    // A fresh identity copies the containing form's id, name and version, so the
                    // nested script is saved under the containing form rather than its own
                    // identity.
                    var formIdentityForFolderNameCreation = new FormIdentity();
                    formIdentityForFolderNameCreation.Id = Form.FormIdentity.Id;
                    formIdentityForFolderNameCreation.Name = Form.FormIdentity.Name;
                    formIdentityForFolderNameCreation.Version = Form.FormIdentity.Version;
                    captureActivityFormOutput.FormIdentity = formIdentityForFolderNameCreation;
                    captureActivityFormOutput.FormTargetDevice = TargetDeviceForm;
                    captureActivityFormOutput.IsCustomForm = false;
                    captureActivityFormOutput.FormType = Form.FormType;
                    // Root of all deployed output; the site folder name is appended to it further
                    // down.
                    var deployFolder = FileAccessor.GetOutputFolder + @"Deployed\";
                    var runtimeFormIdentity = new RuntimeFormIdentity { FormIdentity = new FormIdentity(), SiteIdentity = new SiteIdentity() };
                    runtimeFormIdentity.FormIdentity = Form.FormIdentity;
                    runtimeFormIdentity.SiteIdentity = Form.SiteIdentity;
                    var sumform = new RuntimeFormSummary();
                    HtmlFormsServer frmserver = new HtmlFormsServer();
                    // The runtime summary is always requested for the Web device, whatever
                    // targetDevice is, and its version replaces the one copied from the form.
                    sumform = frmserver.GetRuntimeFormSummary(runtimeFormIdentity, FormTargetDevice.Web);
                    runtimeFormIdentity.FormIdentity.Version = sumform.FormSummary.FormIdentity.Version;
                    // The folder identity takes the runtime version, so the saved script lands
                    // beside the version that is currently deployed.
                    formIdentityForFolderNameCreation.Version = runtimeFormIdentity.FormIdentity.Version;
                    // The site is resolved for the requested target device and deployed only to
                    // learn its folder name, which it returns.
                    SiteSummary sitesummary = new DeployerHelper().GetSite(runtimeFormIdentity.SiteIdentity, targetDevice);
                    SiteDeployer siteDeployer = new SiteDeployer(sitesummary, deployFolder);
                    bool isInstructionSet = false;
                    var siteFolderName = siteDeployer.Deploy(false, isDefaultSite, false, ref isInstructionSet);
                    // Example: an output root of X\Deployed\ and a site folder S give X\Deployed\S
                    // as the place the nested JavaScript is written.
                    deployFolder = Path.Combine(deployFolder, siteFolderName);
                    captureActivityFormOutput.SaveJavaScriptOnlyForCaptureActivityForm(deployFolder, isDefaultSite,false);
                   
                }

            // ServerSideCode must contain the events.
                formOutput.ServerSideCode.Code.Append(captureActivityFormOutput.ServerSideCode.Code.ToString().Substring(captureActivityFormOutput.ServerSideCode.Code.ToString().LastIndexOf("//END OF FORM CODE//", StringComparison.OrdinalIgnoreCase)));
            }

            return formOutput;
        }

        /// <summary>
        /// Emits every client-side piece of the control in a fixed order. Event subscriptions and
        /// rejection reasons come first, then the rendered callback and form-load helpers, then the
        /// control script include. The declaration, initialise and cleanup handlers and client
        /// events follow at the end.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "createCaptureActivityScanControl", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnChangeDocumentType", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "controlManager", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnSelectFolder", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnSelectDocument", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "activityScanControl", Justification = "Spelling is correct")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToTemplate(System.String)", Justification = "Spelling is correct")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, CreateNewActivityScanCaptureControl control, FormTargetDevice formTargetDevice, string folder, SessionVariableCollection sessionVariables)
        {
            this.SubscribeInternalEvents(formOutput);
            // Rejection reason code is emitted only when a lookup with an id is set; otherwise the
            // reason globals and loader are never declared.
            if (control.RejectionReasons != null && control.RejectionReasons.Id != null)
            {
                this.AddRejectionReasons(formOutput, control.RejectionReasons);
            }

            this.AddActivityScanControlRenderedCallbackMethod(formOutput, control, folder, sessionVariables);
            this.AddVariablesFormLoadMethod(formOutput);
            this.AddDocumentFormLoadMethod(formOutput);
            this.AddFolderFormLoadMethod(formOutput);
            this.AddFolderSelectedMethod(formOutput, DalsaTix.Core.Model.Enumerations.FormType.CapturingFolder);
            this.AddDocumentSelectedMethod(formOutput, DalsaTix.Core.Model.Enumerations.FormType.CapturingDocument);
            this.AddRetrieveFormVariableValuesMethod(formOutput);
            // Adds the control's runtime script file, taken from the deploy folder, to the form
            // output.
            IncludeCaptureControl(formOutput, "ScanActivity.js", folder);
            
            // Declares the control variable as null at template level so the initialise handler
            // can assign it and other emitted functions can refer to it.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\t\tvar {0} = null;", ControlVariableName));
            // The controller class name is passed already quoted, so it lands in the generated
            // creation call as a JavaScript string.
            this.AddInitializeAndCleanupHandlers(formOutput, control, CreateNewActivityScanCaptureControlDeployer.CreateControlJS, "'CEBPM.controller.ScanActivityController'");
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
        }

        /// <summary>
        /// Emits, into the initialise section, a call that loads the lookup by id with the
        /// control's success callback. It then emits the globals, the loader and the callback
        /// defined by the two templates. Last comes a call that hands the reason array to the
        /// control.
        /// </summary>
        private void AddRejectionReasons(FormControlDeployerOutput formOutput, LookupIdentity rejectionReasons)
        {
            string rejectionReasonsCode = string.Format(System.Globalization.CultureInfo.InvariantCulture, "PopulateLookupInRejectionReasonsDropDownList('{0}', {1}LookupSucceeded, {1});", rejectionReasons.Id, ControlVariableName);
            formOutput.ClientSideCode.AddInitializeStatement(rejectionReasonsCode, IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Populate from Lookups", IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.RejectionReasonsLookupJS, ControlVariableName), IndentLevel.IndentLevel3);
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.RejectionReasonsLookupSucceedJS, ControlVariableName), IndentLevel.IndentLevel3);
            // The array object itself is handed over, and the success callback fills it with push,
            // so reasons added later appear in the array the control already holds.
            string setRejectionReasonsCode = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setRejectionReasons({0}rejectionReasons);", ControlVariableName);
            formOutput.ClientSideCode.AddInitializeStatement(setRejectionReasonsCode, IndentLevel.IndentLevel3);
        }

        /// <summary>
        /// Emits a standalone SetVariablesForm function that forwards the form it receives to the
        /// control's setVariablesForm, and appends it to the template.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "Ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ScanActivityControl", Justification = "Ok")]
        private void AddVariablesFormLoadMethod(FormControlDeployerOutput formOutput)
        {
            var deployerOutput = new DeployerOutput();
            deployerOutput.ClientSideCode.StartMethod("var SetVariablesForm = function (form)", IndentLevel.IndentLevel2);
            string setVariablesCodaStatement = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setVariablesForm(form);", ControlVariableName);
            deployerOutput.ClientSideCode.AddCodeStatement(setVariablesCodaStatement, IndentLevel.IndentLevel3);
            deployerOutput.ClientSideCode.EndMethod("SetVariablesForm", IndentLevel.IndentLevel2);
            formOutput.ClientSideCode.AppendToTemplate(deployerOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// Writes the control's configured options as setter calls inside the rendered callback. C#
        /// booleans print as True or False, so each one is lower-cased into a JavaScript literal;
        /// for example, true becomes "True" and then "true".
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I need lower case!")]
        private void SetControlProperties(DeployerOutput formOutput, CreateNewActivityScanCaptureControl control)
        {
            // Set DisableAutomaticFieldNavigation
            var disableAutomaticFieldNavigation = control.DisableAutomaticFieldNavigation.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setDisableAutomaticFieldNavigation({1});", ControlVariableName.Trim(), disableAutomaticFieldNavigation), IndentLevel.IndentLevel3);

            // Set Enable Document Variables
            var enableDocumentVariables = control.EnableDocumentFields.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setEnableDocumentFields({1});", ControlVariableName.Trim(), enableDocumentVariables), IndentLevel.IndentLevel3);

            // Set Enable Folder Variables
            var enableFolderVariables = control.EnableFolderFields.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setEnableFolderFields({1});", ControlVariableName.Trim(), enableFolderVariables), IndentLevel.IndentLevel3);

            // Set Complete and Take Next
            var completeAndTakeNext = control.CompleteAndTakeNext.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setCompleteAndTakeNext({1});", ControlVariableName.Trim(), completeAndTakeNext), IndentLevel.IndentLevel3);

            // Set Complete Activity
            var completeActivity = control.ShowCompleteActivity.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setCompleteActivity({1});", ControlVariableName.Trim(), completeActivity), IndentLevel.IndentLevel3);

            // Localise the tab titles
            var displayText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "DocumentDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}.getDocumentTab().setTitle({1});", ControlVariableName.Trim(), displayText), IndentLevel.IndentLevel3);

            displayText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "FolderDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}.getFolderTab().setTitle({1});", ControlVariableName.Trim(), displayText), IndentLevel.IndentLevel3);

            displayText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "ProcessDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}.getActivityTab().setTitle({1});", ControlVariableName.Trim(), displayText), IndentLevel.IndentLevel3);

            var preserveClassification = control.PreserveDocumentTypeForSplitDocuments.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.setInheritDocumentData({1});", ControlVariableName.Trim(), preserveClassification), IndentLevel.IndentLevel3);

            string useSinglePanelDisplayModeString = string.Empty;
            // DualPanel emits no call and keeps the control's own setting. DocumentPanelOnly emits
            // false, and any other mode emits true.
            if (control.ThumbnailPanelDisplayMode != ThumbnailPanelDisplayMode.DualPanel)
            {
                useSinglePanelDisplayModeString = control.ThumbnailPanelDisplayMode == ThumbnailPanelDisplayMode.DocumentPanelOnly ? "false" : "true";
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setUseSingleThumbnailPanel({1});", ControlVariableName.Trim(), useSinglePanelDisplayModeString), IndentLevel.IndentLevel3);
            }

            // Variant settings are written after the flags and titles and before the closing blank
            // line, still inside the rendered callback.
            this.AddVariantSettings(formOutput, control.DocumentVariant, control.ActivityVariant);
            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Builds the activityScanControl{name}Rendered function, using the trimmed control name.
        /// Inside it, the control's properties are set, the environment is initialised and the
        /// activity form is included. Outside preview, it then shows the activity tab and runs
        /// on-load, and re-runs that on every form_updated event. The helper that the callback
        /// calls is emitted after it.
        /// </summary>
        private void AddActivityScanControlRenderedCallbackMethod(FormControlDeployerOutput formOutput, CreateNewActivityScanCaptureControl control, string folder, SessionVariableCollection sessionVariables)
        {
            var deployerOutput = new DeployerOutput();
            deployerOutput.ClientSideCode.StartMethod(string.Format(System.Globalization.CultureInfo.InvariantCulture, "var activityScanControl{0}Rendered = function ()", this.FormControl.Name.Trim()), IndentLevel.IndentLevel2);

            // Properties must be set before initializeEnvironment and the activity form include,
            // which follow in the emitted function.
            this.SetControlProperties(deployerOutput, control);
            deployerOutput.ClientSideCode.AddCodeStatement("thisForm.initializeEnvironment();", IndentLevel.IndentLevel3);

            this.IncludeActivityForm(folder, sessionVariables, deployerOutput);
            // The brace opened here is closed at the end of the form_updated statement, so these
            // three emitted statements must stay together.
            deployerOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.IndentLevel3);
            deployerOutput.ClientSideCode.AddCodeStatement("setActivityTabAndTriggerOnLoad();", IndentLevel.IndentLevel3);
            deployerOutput.ClientSideCode.AddCodeStatement("thisForm.on('form_updated', setActivityTabAndTriggerOnLoad, thisForm);}", IndentLevel.IndentLevel3);
            deployerOutput.ClientSideCode.EndMethod("activityScanControl Rendered", IndentLevel.IndentLevel2);

            // The activity tab helper is emitted into the same output after the rendered callback,
            // which calls it by name.
            this.SetActivityTabAndCallOnLoad(deployerOutput);
            // The whole generated block is loaded into the containing output's template in one
            // step, after the callback and helper are complete.
            formOutput.ClientSideCode.LoadFromTemplate(deployerOutput.ClientSideCode.Code);
        }
    }
}
