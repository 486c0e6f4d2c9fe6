/*
 * Generates the client-side JavaScript and server-side code for a document review capture control,
 * and deploys the capture activity form built alongside it. Deploy runs the base deployment, then
 * DeployClientSideCode, which emits the rendered callback, form-load and selection handlers, the
 * optional rejection-reasons lookup script and the control's creation code, and then adds
 * server-side events. If a CaptureActivityFormDeployer is present, its output is merged in. Unless
 * only the runtime assembly is wanted, its duplicate initialization lines are stripped, it takes
 * the parent form's identity and runtime version, and its JavaScript is saved into the deployed
 * site folder. The helpers all write through ControlVariableName, FormControl and Form from the
 * base class, so the emitted names must stay consistent with one another.
 */
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Server;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms;
using Form = DalsaTix.Core.Model.Forms.Form;
using Theme = DalsaTix.Core.Model.Forms.Theme;
using System.IO;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    /// <summary>
    /// Document Review Control deployer
    /// </summary>
    public class DocumentReviewCaptureControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// Format template for the control's creation statement: the callback names are built from
        /// {1}, so whatever fills {1} must produce the same names the other methods emit, for
        /// example documentReviewControl{name}Rendered from
        /// AddDocumentReviewControlRenderedCallbackMethod.
        /// </summary>
        private const string CreateControlJS = "\t\t\t\t{0} = thisForm.controlManager.createCaptureDocumentReviewControl('{1}', documentReviewControl{1}Rendered, {1}OnSelectFolder, {1}OnSelectDocument, {1}OnPromptAllFieldsValid, {2});";

        /// <summary>
        /// Built in the constructor and read by Deploy. Its output is merged only while it is
        /// non-null.
        /// </summary>
        private CaptureActivityFormDeployer captureActivityFormDeployer;

        /// <summary>
        /// JavaScript template formatted with ControlVariableName as {0}, where doubled braces
        /// become literal braces. It declares per-control variables holding the input prompt, the
        /// reasons array and the default value. It also declares a function that builds a lookup
        /// identity from the given id and asks the server service for that lookup, handing the
        /// result to the supplied success callback.
        /// </summary>
        private readonly string RejectionReasonsLookupJS = string.Concat(
            "\t\t\t var {0}inputPromptValue; ", Environment.NewLine,
            "\t\t\t var {0}rejectionReasons = []; ", Environment.NewLine,
            "\t\t\t var {0}defaultValue; ", Environment.NewLine,
            "\t\t\t function PopulateLookupInRejectionReasonsDropDownList (lookupId, succeededFunction) {{ ", Environment.NewLine,
            "\t\t\t\t var serverService = Ext.create('Forms.Custom.ServiceCalls.ServerService', {{}}); ", Environment.NewLine,
            "\t\t\t\t var lookupIdentity = Ext.create('Forms.Custom.Classes.LookupIdentity', {{}});", Environment.NewLine,
            "\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); ", Environment.NewLine,
            "\t\t\t\t\t lookupIdentity.setId(lookupId); ", Environment.NewLine,
            "\t\t\t\t\t serverService.GetLookup(succeededFunction, lookupIdentity);", Environment.NewLine,
            "\t\t\t\t\t }}", Environment.NewLine);

        /// <summary>
        /// Success-callback template, also keyed by the control variable name. It uses the
        /// LanguageItems entry whose language matches the current locale case-insensitively, or
        /// falls back to Items. The first IsInputPrompt item becomes the prompt and every other
        /// item is pushed as a reason, with the last IsDefaultValue item becoming the default.
        /// Example: [A prompt, B, C default] gives prompt A, reasons [B, C], default C. A second
        /// prompt item is treated as an ordinary reason.
        /// </summary>
        private readonly string RejectionReasonsLookupSucceedJS = string.Concat(
            "\t\t\t function {0}LookupSucceeded (serviceResult, UserData) {{ ", Environment.NewLine,
            "\t\t\t\t var response = serviceResult.d; ", Environment.NewLine,
            "\t\t\t\t if (response !== undefined) {{ ", Environment.NewLine,
            "\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); ", Environment.NewLine,
            "\t\t\t\t\t lookupObj.fromObject(response); ", Environment.NewLine,
            "\t\t\t\t\t response = lookupObj.toObject(); ", Environment.NewLine,
            Environment.NewLine,
            "\t\t\t\t\t   var lookupItems = response.Items;", Environment.NewLine,
            "\t\t\t\t\t //localization", Environment.NewLine,
            "\t\t\t\t\t  if (response.LanguageItems && response.LanguageItems.length > 0) {{", Environment.NewLine,
            "\t\t\t\t\t    for (var n = 0; n < response.LanguageItems.length; n++) {{", Environment.NewLine,
            "\t\t\t\t\t       if (response.LanguageItems[n].Language.toLowerCase() == Forms.Common.Lang.getLocale().toLowerCase()) {{", Environment.NewLine,
            "\t\t\t\t\t           lookupItems=response.LanguageItems[n].Items;", Environment.NewLine,
            "\t\t\t\t\t           break;", Environment.NewLine,
            "\t\t\t\t\t        }}", Environment.NewLine,
            "\t\t\t\t\t     }}", Environment.NewLine,
            "\t\t\t\t\t     }}", Environment.NewLine,
            "\t\t\t\t\t for (var p = 0; p < lookupItems.length; p++) {{ ", Environment.NewLine,
            "\t\t\t\t\t\t //add inputprompt from the items which has isInputPrompt true ", Environment.NewLine,
            "\t\t\t\t\t\t if (lookupItems[p].IsInputPrompt == true && {0}inputPromptValue == undefined) ", Environment.NewLine,
            "\t\t\t\t\t\t {{ ", Environment.NewLine,
            "\t\t\t\t\t\t\t {0}inputPromptValue = lookupItems[p].DisplayMember; ", Environment.NewLine,
            "\t\t\t\t\t\t }} ", Environment.NewLine,
            Environment.NewLine,
            "\t\t\t\t\t\t else {{ ", Environment.NewLine,
            "\t\t\t\t\t\t         //add inputprompt from the items which has isDefaultValue true ", Environment.NewLine,
            "\t\t\t\t\t\t         if (lookupItems[p].IsDefaultValue == true) ", Environment.NewLine,
            "\t\t\t\t\t\t         {{ ", Environment.NewLine,
            "\t\t\t\t\t\t\t            {0}defaultValue = lookupItems[p].DisplayMember; ", Environment.NewLine,
            "\t\t\t\t\t\t         }} ", Environment.NewLine,
            Environment.NewLine,
            "\t\t\t\t\t\t         {0}rejectionReasons.push(lookupItems[p].DisplayMember) ", Environment.NewLine,
            "\t\t\t\t\t    }} ", Environment.NewLine,
            "\t\t\t\t\t }} ", Environment.NewLine,
            "\t\t\t\t }} ", Environment.NewLine,
            "\t\t\t\t {0}.setRejectionReasonInputPrompt({0}inputPromptValue)", Environment.NewLine,
            "\t\t\t\t {0}.setRejectionReasonDefaultValue({0}defaultValue)", Environment.NewLine,
            "\t\t\t }}; ", Environment.NewLine);

        /// <summary>
        /// Constructor to initialize the document review control and property like cell alignment, localization, events,
        /// form, theme and target device form.
        /// </summary>
        /// <param name="cellOrientation">Alignment </param>
        /// <param name="formControl">Contain form control identity, name and control type.</param>
        /// <param name="events">Collections of events present in the form or page.</param>
        /// <param name="form">Contains control, actions, current page, settings and session variables.</param>
        /// <param name="theme">Contain theme css scheme with name and id</param>
        /// <param name="formTargetDevice">Type of Form target device</param>
        public DocumentReviewCaptureControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, DalsaTix.Common.FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Receives the same control, events, form, theme and target device as this deployer,
            // plus the DocumentReviewCaptureControl type, so the activity form is produced in the
            // parent form's context.
            captureActivityFormDeployer =
                new CaptureActivityFormDeployer(formControl, FormControlType.DocumentReviewCaptureControl, events, form, theme,
                    formTargetDevice);
        }

        /// <summary>
        /// Gets the CaptureActivityFormDeployer created for this control.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "Ok")]
        public CaptureActivityFormDeployer CaptureActivityFormDeployer
        {
            // The setter replaces the deployer that Deploy merges.
            get => captureActivityFormDeployer;
            // Setting null makes Deploy skip the activity form entirely, both its JavaScript save
            // and its server-side merge.
            set => captureActivityFormDeployer = value;
        }

        /// <summary>
        /// Method to deploy the Document Review Control.
        /// </summary>
        /// <param name="folder">Path where the deployment is done.</param>
        /// <param name="deployMode">Type of Deployment(dyanmic/static)</param>
        /// <param name="sessionVariables">Collection of session variables present in a form.</param>
        /// <param name="isDefaultSite">Flag to check if the site is default or not</param>
        /// <param name="localisationStringsCollection">Collection containing localisation strings</param>
        /// <param name="runtimeAssemblyOnly">Flag to indicate if only runtime assembly should be deployed. </param> 
        /// <param name="targetDevice">Indicates the type of device the form is targeted for</param>
        /// <returns>returns the collections of javascript,css and server sie code which will be added in final FormDeployerOutput.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Allow cyclomatic complexity of up to 15")]
        public override FormControlDeployerOutput Deploy(string folder, DeployMode deployMode,
            SessionVariableCollection sessionVariables,
            bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, bool runtimeAssemblyOnly, FormTargetDevice targetDevice)
        {
            // FormControl is expected to be a DocumentReviewCaptureControl. The as cast gives null
            // otherwise, and DeployClientSideCode reads the control's properties directly.
            DocumentReviewCaptureControl captureControl = FormControl as DocumentReviewCaptureControl;
            // The base deployment uses TargetDeviceForm, not the targetDevice parameter. That
            // parameter is only used for the site lookup further down.
            FormControlDeployerOutput formOutput = base.Deploy(TargetDeviceForm, isDefaultSite);

            // Client-side code is emitted before server-side events and before the activity form
            // merge, so the control's script precedes anything appended later.
            DeployClientSideCode(formOutput, captureControl, TargetDeviceForm, folder, sessionVariables);
            DeployServerSideEvents(formOutput, captureControl);
            // Without an activity form deployer, only the control's own output is returned.
            if (captureActivityFormDeployer != null)
            {
                // Deploys the activity form into the same folder with the same mode, session
                // variables and flags, producing a separate FormDeployerOutput that is merged
                // selectively below.
                FormDeployerOutput tempFrmOutput = captureActivityFormDeployer.Deploy(folder, deployMode, sessionVariables, isDefaultSite, runtimeAssemblyOnly, localisationStringsCollection, true);

                // When only the runtime assembly is wanted, the JavaScript rewrite and save are
                // skipped, and only the server-side tail is merged.
                if (!runtimeAssemblyOnly)
                {
                    //Removed these statement from capture activity form as these are already added once while deploying.
                    tempFrmOutput.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.controlManager = Ext.create('Forms.ControlManager', {});",string.Empty);
                    tempFrmOutput.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.formVariables = Ext.create('Forms.FormVariables', {});",string.Empty);
                    // The removed dataHelper line references thisForm.controlManager and
                    // thisForm.formVariables. Removing all three lines together leaves the parent
                    // form's single instances in use.
                    tempFrmOutput.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {controlManager: thisForm.controlManager, variables: thisForm.formVariables});", string.Empty);
                   
                    // For Capture Control fw Document Review, Form Attribute values for CaptureActivityForm are not set. So setting them here
                    FormIdentity formIdentityOfCaptureActivityForm = new FormIdentity();
                    // A fresh identity is filled field by field from the parent form. Its Version
                    // is overwritten further down with the version resolved from the runtime form
                    // summary.
                    formIdentityOfCaptureActivityForm.Id = Form.FormIdentity.Id;
                    formIdentityOfCaptureActivityForm.Name = Form.FormIdentity.Name;
                    formIdentityOfCaptureActivityForm.Version = Form.FormIdentity.Version;
                    tempFrmOutput.FormIdentity = formIdentityOfCaptureActivityForm;
                    // The activity output takes the same target device as the base deployment, not
                    // the targetDevice parameter.
                    tempFrmOutput.FormTargetDevice = TargetDeviceForm;
                    // Marked as a non-custom form carrying the parent's form type, so it is saved
                    // like a standard form of that type.
                    tempFrmOutput.IsCustomForm = false;
                    tempFrmOutput.FormType = Form.FormType;
                    
                    // Capture Activity Form needs to deploy its runtime JS as well since it's been custom-deployed in the parent folder.
                    string siteFolder = FileAccessor.GetOutputFolder + "Deployed\\";

                    // This runtime identity pairs the parent form's identity with its site
                    // identity. It is used both to look up the runtime summary and to locate the
                    // site.
                    var formIdentity = new RuntimeFormIdentity();
                    formIdentity.FormIdentity = new FormIdentity();
                    formIdentity.SiteIdentity = new SiteIdentity();
                    formIdentity.FormIdentity = Form.FormIdentity;
                    formIdentity.SiteIdentity = Form.SiteIdentity;

                    var runtimeFormSummary = new RuntimeFormSummary();
                    var fContainer = new HtmlFormsServer();
                    // The runtime summary is always requested for the Web target, whatever
                    // targetDevice is.
                    runtimeFormSummary = fContainer.GetRuntimeFormSummary(formIdentity, FormTargetDevice.Web);
                    // The version from the runtime summary is written onto the lookup identity and
                    // then onto the activity form's identity, so the saved JavaScript carries the
                    // deployed version.
                    formIdentity.FormIdentity.Version = runtimeFormSummary.FormSummary.FormIdentity.Version;
                    formIdentityOfCaptureActivityForm.Version = formIdentity.FormIdentity.Version;

                    // The site is looked up with the targetDevice parameter, unlike the runtime
                    // summary above.
                    var siteSummary = new DeployerHelper().GetSite(formIdentity.SiteIdentity, targetDevice);
                    var siteDeployer = new SiteDeployer(siteSummary, siteFolder);
                    var isCustomForm = false;
                    // The site deployer returns the site name, which is joined to the Deployed
                    // folder. For example, the output folder plus Deployed\ plus a site name forms
                    // the target path.
                    var siteName = siteDeployer.Deploy(false, isDefaultSite, false, ref isCustomForm);
                    siteFolder = Path.Combine(siteFolder, siteName);

                    // Writes only the activity form's JavaScript into the site folder, since the
                    // rest of its output is merged into this control's output.
                    tempFrmOutput.SaveJavaScriptOnlyForCaptureActivityForm(siteFolder, isDefaultSite, false);
                }

                // Appends the activity form's server-side code from the last "//END OF FORM
                // CODE//" marker, matched case-insensitively, through the end, marker included.
                // For example, "A//END OF FORM CODE//B" appends "//END OF FORM CODE//B". If the
                // marker is absent, LastIndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException.
                formOutput.ServerSideCode.Code.Append(tempFrmOutput.ServerSideCode.Code.ToString().Substring(tempFrmOutput.ServerSideCode.Code.ToString().LastIndexOf("//END OF FORM CODE//", StringComparison.OrdinalIgnoreCase)));
            }
            // The returned output holds the base output, the client-side code, the server-side
            // events and any merged activity form server code.
            return formOutput;
        }
        /// <summary>
        /// Method to deploy the Document Review Control client side code of java script needed by Control.
        /// </summary>
        /// <param name="formOutput">Output builder containing collections of java script,css and server side code.</param>
        /// <param name="control">Provides information about Document Review control.</param>
        /// <param name="formTargetDevice">Type of Form target device</param>
        /// <param name="folder">Path where the deployment is done.</param>
        /// <param name="sessionVariables">Collection of Session Variables.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnSelectFolder", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToTemplate(System.String)", Justification = "Using a const here is fine.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnPromptAllFieldsValid", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnChangeDocumentType", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnSelectDocument", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "documentReviewControl", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "createCaptureDocumentReviewControl", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "controlManager", Justification = "Spelling is correct.")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, DocumentReviewCaptureControl control, FormTargetDevice formTargetDevice, string folder, SessionVariableCollection sessionVariables)
        {
            // Internal events are subscribed before any generated functions are appended.
            SubscribeInternalEvents(formOutput);
            // The rejection-reasons lookup script is emitted only when a lookup with an id is
            // configured. Otherwise none of the lookup JavaScript exists on the page.
            if (control.RejectionReasons != null && control.RejectionReasons.Id != null)
            {
                AddRejectionReasons(formOutput, control.RejectionReasons);
            }

            // Emits the function whose name the creation template passes as the rendered callback.
            // It sets the control's properties when the control renders.
            AddDocumentReviewControlRenderedCallbackMethod(formOutput, control, folder, sessionVariables);
            // The three form-load methods hand the variables, document and folder forms to the
            // control at runtime.
            AddVariablesFormLoadMethod(formOutput);
            AddDocumentFormLoadMethod(formOutput);
            AddFolderFormLoadMethod(formOutput);
            // The folder and document selection handlers are tied to their template activity form
            // types.
            AddFolderSelectedMethod(formOutput, FormType.TemplateDocumentReviewActivityFormFolder);
            AddDocumentSelectedMethod(formOutput, FormType.TemplateDocumentReviewActivityFormDocument);
            // The prompt-all-fields-valid handler is emitted here and is named in the creation
            // template.
            AddPromptAllFieldsValidMethod(formOutput);
            AddRetrieveFormVariableValuesMethod(formOutput);
            // References the DocumentReviewActivity.js script relative to the deployment folder.
            IncludeCaptureControl(formOutput, "DocumentReviewActivity.js", folder);
            // Declares the control variable as null at template level. The initialize handler
            // emitted next assigns it.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.InvariantCulture, "\t\tvar {0} = null;", ControlVariableName));
            // The controller class name is passed already wrapped in single quotes, so it lands in
            // the JavaScript as a string literal.
            AddInitializeAndCleanupHandlers(formOutput, control, CreateControlJS, "'CEBPM.controller.DocumentReviewActivityController'");
            // Registers the variable name as an item of the client-side code.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
            // Client-side event code is emitted last, after the control variable and its handlers
            // exist.
            DeployClientSideEventCode(control, formOutput, formTargetDevice);
        }

        /// <summary>
        /// Method to deploy document review control's SetVariablesForm.
        /// </summary>
        /// <param name="formOutput">Output builder containing collections of java script,css and server side code.</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DocumentReviewControl", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "Ok")]
        private void AddVariablesFormLoadMethod(FormControlDeployerOutput formOutput)
        {
            // Builds the function in a temporary DeployerOutput so StartMethod and EndMethod wrap
            // only this function. The finished code is then appended to the form template,
            // producing roughly var SetVariablesForm = function (form) {
            // ctl.setVariablesForm(form); }.
            DeployerOutput tempFormOutput = new DeployerOutput();
            tempFormOutput.ClientSideCode.StartMethod("var SetVariablesForm = function (form)", IndentLevel.Level2);
            string code = string.Format(CultureInfo.InvariantCulture, "{0}.setVariablesForm(form);", ControlVariableName);
            tempFormOutput.ClientSideCode.AddCodeStatement(code, IndentLevel.Level3);
            tempFormOutput.ClientSideCode.EndMethod("SetVariablesForm", IndentLevel.Level2);
            formOutput.ClientSideCode.AppendToTemplate(tempFormOutput.ClientSideCode.Code);
        }

        /// <summary>
        ///  Method to deploy Document Review control's properties.
        /// </summary>
        /// <param name="formOutput">Output builder containing collections of java script,css and server side code.</param>
        /// <param name="control">Provides information about Document Review control.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I need lower case!")]
        private void SetControlProperties(DeployerOutput formOutput, DocumentReviewCaptureControl control)
        {
            // bool.ToString yields "True" or "False", and ToLowerInvariant turns it into the
            // JavaScript literal true or false regardless of culture. The same conversion is used
            // for each flag below.
            var disableAutomaticFieldNavigation = control
                .DisableAutomaticFieldNavigation
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDisableAutomaticFieldNavigation({1});", ControlVariableName, disableAutomaticFieldNavigation), IndentLevel.Level3);
            // Like the navigation flag, this lower-cased boolean is written straight into the
            // setter call as a JavaScript literal.
            var enableDocFields = control
                .EnableDocumentFields
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setEnableDocumentFields({1});", ControlVariableName, enableDocFields), IndentLevel.Level3);
            // Folder field editing is emitted separately from document field editing, so each tab
            // can be enabled on its own.
            var enableFolderFields = control
                .EnableFolderFields
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setEnableFolderFields({1});", ControlVariableName, enableFolderFields), IndentLevel.Level3);
            // TakeNextActivity is emitted as the complete-and-take-next flag and also gates the
            // auto-complete behaviour below.
            var completeAndTakeNext = control
                .TakeNextActivity
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setCompleteAndTakeNext({1});", ControlVariableName, completeAndTakeNext), IndentLevel.Level3);
            // ShowCompleteActivity is emitted as the complete-activity flag and is the second
            // condition for the auto-complete behaviour.
            var completeActivity = control
                .ShowCompleteActivity
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setCompleteActivity({1});", ControlVariableName, completeActivity), IndentLevel.Level3);
            // Auto-complete behaviour is emitted only when both take-next and complete-activity
            // are on. Otherwise the client keeps its own setting.
            if (control.TakeNextActivity && control.ShowCompleteActivity)
            {
                // The cast writes the enum's numeric value into the JavaScript call, not its name.
                var behavourSetting = (short)control.AutoCompleteBehaviour;
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setAutoCompleteBehavior({1});", ControlVariableName.Trim(), behavourSetting), IndentLevel.Level3);
            }
            // Each tab title is resolved at runtime by GetLocaleString, using the string mapping
            // found for this control id and display-text property. The mapping is inserted inside
            // single quotes as returned.
            var documentLocale = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "DocumentDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getDocumentTab().setTitle({1});", ControlVariableName, documentLocale), IndentLevel.Level3);
            // Same lookup as the document tab, keyed by FolderDisplayText for this control id.
            var folderLocale = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "FolderDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getFolderTab().setTitle({1});", ControlVariableName, folderLocale), IndentLevel.Level3);
            // Same lookup again, keyed by ProcessDisplayText for the activity tab title.
            var activityLocale = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "ProcessDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getActivityTab().setTitle({1});", ControlVariableName, activityLocale), IndentLevel.Level3);
            // PreserveDocumentTypeForSplitDocuments is emitted through the client's
            // setInheritDocumentData setter.
            var inheritData = control
                .PreserveDocumentTypeForSplitDocuments
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setInheritDocumentData({1});", ControlVariableName.Trim(), inheritData), IndentLevel.Level3);
            // Same boolean-to-literal conversion, emitted through setNavigateToNextError.
            var navigateToNextError = control
                .NavigateToNextError
                .ToString()
                .ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setNavigateToNextError({1});", ControlVariableName.Trim(), navigateToNextError), IndentLevel.Level3);

            // Stays empty when the display mode is Default, in which case no thumbnail panel call
            // is emitted at all.
            var singlePanel = string.Empty;

            if (control.ThumbnailPanelDisplayMode != ThumbnailPanelDisplayMode.Default)
            {
                // AdjustableDualPanel maps to false, and any other non-default mode maps to true.
                singlePanel = control.ThumbnailPanelDisplayMode ==
                              ThumbnailPanelDisplayMode.AdjustableDualPanel
                    ? "false"
                    : "true";
            
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture,
                        "{0}.setUseSingleThumbnailPanel({1});", ControlVariableName.Trim(),
                        singlePanel), IndentLevel.Level3);
            }
            // Variant settings for the control's activity variant go into the same temporary
            // output, with null as the second argument.
            AddVariantSettings(formOutput, null, control.ActivityVariant);

            // A blank line separates the property setters from the statements the rendered
            // callback adds next.
            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Method to deploy rejection reasons in Capture Review Control.
        /// </summary>
        /// <param name="formOutput">Output builder containing collections of java script,css and server side code.</param>
        /// <param name="rejectionReasons">A collection of rejection reasons</param>
        private void AddRejectionReasons(FormControlDeployerOutput formOutput, LookupIdentity rejectionReasons)
        {
            // Calls the lookup function with the lookup id in quotes and the per-control success
            // callback named from the control variable.
            string code = string.Format(CultureInfo.InvariantCulture, "PopulateLookupInRejectionReasonsDropDownList('{0}', {1}LookupSucceeded, {1});", rejectionReasons.Id, ControlVariableName);
            // These five initialize statements are added in a fixed order: the call, a comment,
            // the lookup function and variables, the success callback, and setRejectionReasons.
            formOutput.ClientSideCode.AddInitializeStatement(code, IndentLevel.Level3);
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Populate from Lookups", IndentLevel.Level3);
            // The lookup template's {0} is the untrimmed control variable name, while the success
            // callback template uses the trimmed name.
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, RejectionReasonsLookupJS, ControlVariableName), IndentLevel.Level3);
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, RejectionReasonsLookupSucceedJS, ControlVariableName.Trim()), IndentLevel.Level3);
            // Passes the array object itself, so reasons pushed by the success callback end up in
            // the array the control already holds.
            string script = string.Format(CultureInfo.InvariantCulture, "{0}.setRejectionReasons({0}rejectionReasons);", ControlVariableName);
            formOutput.ClientSideCode.AddInitializeStatement(script, IndentLevel.Level3);
        }

        /// <summary>
        ///Method to add document review control rendered callback function to get called when it is rendered in form.
        /// </summary>
        /// <param name="formOutput">Output builder containing collections of java script,css and server side code.</param>
        /// <param name="control">Provides information about Document Review control.</param>
        /// <param name="folder">Path where the deployment is done.</param>
        /// <param name="sessionVariables">Collection of Session Variables.</param>
        private void AddDocumentReviewControlRenderedCallbackMethod(FormControlDeployerOutput formOutput, DocumentReviewCaptureControl control, string folder, SessionVariableCollection sessionVariables)
        {
            // Built in a temporary output and then loaded into the template. The function name
            // uses the trimmed control name and must match the rendered-callback name in the
            // creation template.
            DeployerOutput tempFormOutput = new DeployerOutput();
            tempFormOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var documentReviewControl{0}Rendered = function ()", FormControl.Name.Trim()), IndentLevel.Level2);
            // Property setters run first inside the callback, before initializeEnvironment and the
            // activity form include.
            SetControlProperties(tempFormOutput, control);
            tempFormOutput.ClientSideCode.AddCodeStatement("thisForm.initializeEnvironment();", IndentLevel.Level3);
            // The activity form's include code is placed inside the rendered callback, after
            // environment initialization.
            IncludeActivityForm(folder, sessionVariables, tempFormOutput);
            // The emitted "if (!isPreviewForm){" is closed by the brace at the end of the
            // form_updated line, so these three statements must stay together. Outside preview,
            // the activity tab is set at once and again on every form_updated event.
            tempFormOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.Level3);
            tempFormOutput.ClientSideCode.AddCodeStatement("setActivityTabAndTriggerOnLoad();", IndentLevel.Level3);
            tempFormOutput.ClientSideCode.AddCodeStatement("thisForm.on('form_updated', setActivityTabAndTriggerOnLoad, thisForm);}", IndentLevel.Level3);
            // Closes the callback function opened above at the same indent level.
            tempFormOutput.ClientSideCode.EndMethod("var documentReviewControl{0}Rendered = function ()", IndentLevel.Level2);
            // This code is added to the same temporary output after the callback closes, so it is
            // loaded into the template together with it.
            SetActivityTabAndCallOnLoad(tempFormOutput);
            // The callback and the code that follows it are loaded into the form template in one
            // step.
            formOutput.ClientSideCode.LoadFromTemplate(tempFormOutput.ClientSideCode.Code);
        }
    }
}
