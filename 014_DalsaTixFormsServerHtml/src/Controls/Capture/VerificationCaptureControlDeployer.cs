/*
 * Generates the browser script and server code for a capture verification control and, through a
 * nested capture activity form deployer, publishes the activity form that the control opens.
 * Deploy runs the base deployment, then appends client-side callbacks, an optional
 * rejection-reasons lookup, control property setters and server events to one output object.
 * Unless only the runtime assembly is wanted, it also rewrites the activity form's script, sets
 * that form's identity from the stored runtime summary, deploys the site and saves the script into
 * the site folder. It always appends the tail of the activity form's server code to the control's
 * own server code.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Globalization;
using System.IO;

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
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    /// <summary>
    /// This class deploys the verification capture control
    /// </summary>
    public class VerificationCaptureControlDeployer : CaptureControlDeployer
    {
        /// <summary>
        /// Builds the nested capture activity deployer from the same control, events, form, theme
        /// and device, tagged as a verification capture control, so Deploy can publish the activity
        /// form in the same pass.
        /// </summary>
        public VerificationCaptureControlDeployer(
            short cellOrientation, FormControl formControl, FormActionCollection events,
            global::DalsaTix.Core.Model.Forms.Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Create the underlying capture activity form deployer.
            captureActivityFormDeployer = new CaptureActivityFormDeployer(formControl, FormControlType.VerificationCaptureControl, events, form, theme, formTargetDevice);
        }

        /// <summary>
        /// JavaScript template whose braces are string.Format slots; the three callback names made
        /// from {1} must match the functions this class emits (for example verificationControl plus
        /// the control name plus Rendered), or the created control receives undefined handlers.
        /// </summary>
        private const string CreateControlJS = "\t\t\t\t"
            + "{0} = thisForm.controlManager.createCaptureVerificationControl('{1}', verificationControl{1}Rendered, {1}OnSelectFolder, {1}OnSelectDocument, {1}OnPromptAllFieldsValid, {2});";
        /// <summary>
        /// When null, Deploy skips the whole capture activity form step and returns only the
        /// control's own output.
        /// </summary>
        private CaptureActivityFormDeployer captureActivityFormDeployer;
        /// <summary>
        /// Script template formatted with the control variable name as {0}, so the input prompt,
        /// reasons array and default value globals are prefixed per control; doubled braces are
        /// string.Format escapes that come out as single JavaScript braces. The helper function it
        /// defines builds a lookup identity with the given id and asks the server service for it,
        /// passing the success callback through.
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
        /// Callback template for the lookup reply: it reads serviceResult.d, normalises it through
        /// a Lookup object, and swaps in the language item list whose language matches the current
        /// locale (case-insensitive), otherwise keeping the default items. The first IsInputPrompt
        /// item becomes the prompt and every other item is pushed as a reason, with the last
        /// IsDefaultValue item becoming the default. Example: items A (prompt), B, C (default) give
        /// prompt A, reasons [B, C] and default C. If no item is a prompt or default, undefined is
        /// passed to the setters.
        /// </summary>
        private readonly string RejectionReasonsLookupSucceedJS = "\t\t\t function {0}LookupSucceeded (serviceResult, UserData) {{ " + Environment.NewLine +
                                                               "\t\t\t\t var response = serviceResult.d; " + Environment.NewLine +
                                                               "\t\t\t\t if (response !== undefined) {{ " + Environment.NewLine +
                                                               "\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); " + Environment.NewLine +
                                                               "\t\t\t\t\t lookupObj.fromObject(response); " + Environment.NewLine +
                                                               "\t\t\t\t\t response = lookupObj.toObject(); " + Environment.NewLine +
                                                                Environment.NewLine +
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
                                                               "\t\t\t\t\t\t }} " + Environment.NewLine +
                                                                Environment.NewLine +
                                                               "\t\t\t\t\t\t else {{ " + Environment.NewLine +
                                                               "\t\t\t\t\t\t         //add inputprompt from the items which has isDefaultValue true " + Environment.NewLine +
                                                               "\t\t\t\t\t\t         if (lookupItems[p].IsDefaultValue == true) " + Environment.NewLine +
                                                               "\t\t\t\t\t\t         {{ " + Environment.NewLine +
                                                               "\t\t\t\t\t\t\t            {0}defaultValue = lookupItems[p].DisplayMember; " + Environment.NewLine +
                                                               "\t\t\t\t\t\t         }} " + Environment.NewLine +
                                                                Environment.NewLine +
                                                               "\t\t\t\t\t\t         {0}rejectionReasons.push(lookupItems[p].DisplayMember) " + Environment.NewLine +
                                                               "\t\t\t\t\t    }} " + Environment.NewLine +
                                                               "\t\t\t\t\t }} " + Environment.NewLine +
                                                               "\t\t\t\t }} " + Environment.NewLine +
                                                               "\t\t\t\t {0}.setRejectionReasonInputPrompt({0}inputPromptValue)" + Environment.NewLine +
                                                               "\t\t\t\t {0}.setRejectionReasonDefaultValue({0}defaultValue)" + Environment.NewLine +
                                                               "\t\t\t }}; " + Environment.NewLine;
        /// <summary>
        /// Exposes the nested deployer so it can be swapped or cleared; setting it to null turns
        /// off the activity form deployment in Deploy.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value", Justification = "Ok")]
        public CaptureActivityFormDeployer CaptureActivityFormDeployer
        {
            get { return captureActivityFormDeployer; }
            set { captureActivityFormDeployer = value; }
        }
        /// <summary>
        /// Deploys the form control
        /// </summary>
        public override FormControlDeployerOutput Deploy(string folder, 
            DeployMode deployMode, 
            SessionVariableCollection sessionVariables,
            bool isDefaultSite,
            LocalisationStringsCollection localisationStringsCollection,
            bool runtimeAssemblyOnly, 
            FormTargetDevice targetDevice)
        {
            // The as cast yields null for any other control type, and DeployClientSideCode reads
            // control.RejectionReasons at once, so FormControl must be a
            // VerificationCaptureControl here.
            VerificationCaptureControl verficationControl = FormControl as VerificationCaptureControl;

            // The base output is the shared accumulator; every later step appends client or server
            // code to it, and it is what Deploy returns.
            FormControlDeployerOutput formOutput = base.Deploy(TargetDeviceForm, isDefaultSite);

            //
            // Deploy the client side code.
            //
            DeployClientSideCode(formOutput, verficationControl, TargetDeviceForm, folder, sessionVariables);

            
            //
            // Deploy the server side code.
            //
            DeployServerSideEvents(formOutput, verficationControl);

            // Capture activity form for all the task creation and updation.
            if (captureActivityFormDeployer != null)
            {
                // The activity form is always deployed; after the optional script rewrite below,
                // only the text from the last "//END OF FORM CODE//" marker onward (marker
                // included, case-insensitive match) is appended to this control's server code.
                // That marker must be present, because LastIndexOf returns -1 without it and
                // Substring then throws.
                FormDeployerOutput output = captureActivityFormDeployer.Deploy(folder, deployMode, sessionVariables,
                    isDefaultSite,runtimeAssemblyOnly,localisationStringsCollection,true);

                // With runtimeAssemblyOnly set, the script rewrite, identity lookup and site
                // deployment are all skipped and only the server code tail is merged.
                if (!runtimeAssemblyOnly)
                {
                    //
                    // Update the client side code.
                    //
                    output.ClientSideCode.ReplaceTemplatePlaceholder(
                        "thisForm.controlManager = Ext.create('Forms.ControlManager', {});",
                        string.Empty);

                    // Removed together with the control manager line above, so the saved script
                    // neither creates these objects nor relies on them being created here.
                    output.ClientSideCode.ReplaceTemplatePlaceholder(
                        "thisForm.formVariables = Ext.create('Forms.FormVariables', {});",
                        string.Empty);


                    // The data helper statement references both objects removed above, so it has
                    // to go as well or the saved script would build a helper around objects it no
                    // longer creates.
                    output.ClientSideCode.ReplaceTemplatePlaceholder(
                        "thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', " +
                        "{controlManager: thisForm.controlManager, variables: thisForm.formVariables});",
                        string.Empty);

                    //Fetch Form Summary and update FormIdentity as it's version should not be 0 for Capture Activity form
                    var runtimeFormIdentity = new RuntimeFormIdentity();
                    // A fresh identity is filled from the host form's id, name and version and
                    // attached to the output; its version is replaced further down by the one read
                    // from the runtime summary.
                    var formIdentity = new FormIdentity();
                    formIdentity.Id = Form.FormIdentity.Id;
                    formIdentity.Name = Form.FormIdentity.Name;
                    formIdentity.Version = Form.FormIdentity.Version;
                    output.FormIdentity = formIdentity;
                    // The activity form output takes the base class device form and the host
                    // form's type, and is flagged as not custom before it is saved.
                    output.FormTargetDevice = TargetDeviceForm;
                    output.IsCustomForm = false;
                    output.FormType = Form.FormType;
                    // Deploy the site as well; the output then holds the full JS code, which is saved.
                    var serverFormFolderPath = FileAccessor.GetOutputFolder + "Deployed\\";
                    
                    runtimeFormIdentity.FormIdentity = new FormIdentity();
                    runtimeFormIdentity.SiteIdentity = new SiteIdentity();
                    // After these assignments runtimeFormIdentity holds the host form's own form
                    // and site identities, which both the summary lookup and the site lookup below
                    // use.
                    runtimeFormIdentity.FormIdentity = Form.FormIdentity;
                    runtimeFormIdentity.SiteIdentity = Form.SiteIdentity;
                    var runtimeFormSummaryForVersionTask = new RuntimeFormSummary();
                    var htmlFormsServer = new HtmlFormsServer();
                    // The runtime summary is the source of the version number; if it or its
                    // FormSummary comes back null, the version read on the next line throws.
                    runtimeFormSummaryForVersionTask = htmlFormsServer.GetRuntimeFormSummary(
                        runtimeFormIdentity, 0);
                    runtimeFormIdentity.FormIdentity.Version = runtimeFormSummaryForVersionTask.FormSummary.FormIdentity.Version;
                    // Copies the fetched version into the identity built above, so the saved
                    // activity form carries the stored version instead of the value taken from the
                    // form model.
                    formIdentity.Version = runtimeFormIdentity.FormIdentity.Version;
                    
                    // Uses the targetDevice argument of Deploy, not TargetDeviceForm, to choose
                    // which site summary to fetch.
                    var siteSummary = new DeployerHelper().GetSite(runtimeFormIdentity.SiteIdentity, targetDevice);
                    
                    var siteDeployer = new SiteDeployer(siteSummary, serverFormFolderPath);
                    
                    var retry = false;
                    // The returned name is the folder the site was written to; retry is passed by
                    // reference because the call signature requires it.
                    var dirName = siteDeployer.Deploy(false, isDefaultSite, false, ref retry);
                    serverFormFolderPath = Path.Combine(serverFormFolderPath, dirName);

                    // Writes only the JavaScript of the activity form into the deployed site
                    // folder computed above; the server code is merged separately below.
                    output.SaveJavaScriptOnlyForCaptureActivityForm(serverFormFolderPath, isDefaultSite, false);
                }
                // Append the code for the capture activity form but just the server side code, not the render html or the client side code.
                
                formOutput.ServerSideCode.Code.Append(output.ServerSideCode.Code.ToString()
                    .Substring(output.ServerSideCode.Code.ToString().LastIndexOf("//END OF FORM CODE//",
                        System.StringComparison.OrdinalIgnoreCase)));
            }

            // Returns the base output with client code, server events and, when the nested
            // deployer is set, the activity form's server code tail.
            return formOutput;
        }

        /// <summary>
        /// Emits all browser-side code for the control in a fixed order: internal event
        /// subscriptions, the optional rejection lookup, the rendered callback and the form load,
        /// folder, document, validation and variable helpers, then the script include, the control
        /// variable, the create/cleanup handlers and finally the user's client event code. The
        /// create call in CreateControlJS refers to callbacks emitted earlier in this method.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnPromptAllFieldsValid", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToTemplate(System.String)", Justification = "Using a const here is fine.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnSelectFolder", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "OnSelectDocument", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "verificationControl", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "createCaptureVerificationControl", Justification = "Spelling is correct.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "controlManager", Justification = "Spelling is correct.")]

        private void DeployClientSideCode(FormControlDeployerOutput formOutput, 
            VerificationCaptureControl control, FormTargetDevice formTargetDevice, string folder, SessionVariableCollection sessionVariables)
        {
            //
            // Subscribe internal events.
            //
            SubscribeInternalEvents(formOutput);

            // Add rejection reasons lookup
            if (control.RejectionReasons != null && control.RejectionReasons.Id != null)
            {
                // Runs only when the control has a rejection-reasons lookup with a non-null id;
                // otherwise no lookup script or setRejectionReasons call is emitted.
                AddRejectionReasons(formOutput, control.RejectionReasons);
            }

            //
            // Verification control rendered event callback method.
            //
            AddVerificationControlRenderedCallbackMethod(formOutput, control,folder,sessionVariables);
            // Adds the SetVariablesForm helper described inside AddVariablesFormLoadMethod.
            AddVariablesFormLoadMethod(formOutput);

            //
            // Add the form load method for the document form.
            //
            AddDocumentFormLoadMethod(formOutput);

            //
            // Folder form load method.
            //
            AddFolderFormLoadMethod(formOutput);

            //
            // Folder selected method.
            //
            AddFolderSelectedMethod(formOutput, FormType.CaptureVerificationFolderForm);

            //
            // Document selected method.
            //
            AddDocumentSelectedMethod(formOutput, FormType.CaptureVerificationDocumentForm);

            //
            // Prompt All Fields Valid
            //
            AddPromptAllFieldsValidMethod(formOutput);
            // Folder and document selection use the verification-specific form types, so the
            // activity controller opens verification folder and document forms rather than other
            // capture form types.
            AddRetrieveFormVariableValuesMethod(formOutput);

            //
            // Includes the code file.
            //
            IncludeCaptureControl(formOutput, "VerificationActivity.js", folder);
            
            //
            // Variable name for the capture control.
            //
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.InvariantCulture, "\t\tvar {0} = null;", ControlVariableName));

            //
            // Initialize and cleanup event handlers.
            //
            string functionParameters = "'CEBPM.controller.VerificationActivityController'";
            // The controller class name is passed already wrapped in single quotes because it is
            // inserted as a JavaScript string literal.
            AddInitializeAndCleanupHandlers(formOutput, control, CreateControlJS, functionParameters);

            //
            // Control
            //
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);

            //
            // Client side event code.
            //
            DeployClientSideEventCode(control, formOutput, formTargetDevice);
        }

        /// <summary>
        /// Builds the SetVariablesForm function in a scratch DeployerOutput so its method start,
        /// body and end are indented consistently, then appends that code to the template of the
        /// main output.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "Ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "VerificationControl", Justification = "Ok")]
        private void AddVariablesFormLoadMethod(FormControlDeployerOutput formOutput)
        {
            // In the capture activity form, a window containing an iframe is created and the content loaded from the contextual form. The id of 
            // the capture control passed in the variables collections is for the contextual parent form rather than the capture activity form so
            // calling this.getVariables().form doesn't return the correct form and when we pass it to the capture control, it has no underlying
            // form to render. This method overrides that and passes through the form from the appropriate variable collection in the capture 
            // activity form. The preview of the form in the content frame shows the capture control just fine though as the underlying form with
            // whatever id is being used is loaded into the content frame.
            DeployerOutput innerFormOutput = new DeployerOutput();
            innerFormOutput.ClientSideCode.StartMethod("var SetVariablesForm = function (form)", IndentLevel.Large);
            // The function forwards its form argument straight to the capture control object named
            // by ControlVariableName.
            var code = string.Format(CultureInfo.InvariantCulture, "{0}.setVariablesForm(form);", ControlVariableName);
            innerFormOutput.ClientSideCode.AddCodeStatement(code, IndentLevel.Largest);
            innerFormOutput.ClientSideCode.EndMethod("SetVariablesForm", IndentLevel.Large);
            formOutput.ClientSideCode.AppendToTemplate(innerFormOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// Emits setter calls on the control object; each boolean is lowered because .NET
        /// bool.ToString gives "True" or "False", which JavaScript would read as undefined
        /// identifiers, so true becomes "true".
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I need lower case!")]
        private void SetControlProperties(DeployerOutput formOutput, VerificationCaptureControl control)
        {
            string value;

            value = control.DisableAutomaticFieldNavigation.ToString().ToLowerInvariant();
            //NOTE: trim variable since you can have space in theme style tag which will result
            //in code error.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDisableAutomaticFieldNavigation({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);

            value = control.TakeNextActivity.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setCompleteAndTakeNext({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);


            value = control.ShowCompleteActivity.ToString().ToLowerInvariant();
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setCompleteActivity({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);
            // The auto-complete behaviour is only written when both complete-and-take-next and the
            // complete button are on; the enum is emitted as its numeric short value.
            if (control.TakeNextActivity && control.ShowCompleteActivity)
            {
                short auto_value = (short)control.AutoCompleteBehaviour;
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setAutoCompleteBehavior({1});", ControlVariableName.Trim(), auto_value), IndentLevel.Largest);
            }
            // Tab titles are looked up at runtime through the locale strings, using the string
            // mapping found for this control's id and the given display text key.
            value = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "DocumentDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getDocumentTab().setTitle({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);

            value = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "FolderDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getFolderTab().setTitle({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);

            value = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "ProcessDisplayText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getActivityTab().setTitle({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);

            value = string.Empty;
            // A display mode of zero emits no call, leaving the control's own default;
            // BothSeparate maps to false (separate panels) and any other non-zero mode maps to
            // true (single panel).
            if (control.ThumbnailPanelDisplayMode != 0)
            {
                value = (control.ThumbnailPanelDisplayMode == ThumbnailPanelDisplayMode.BothSeparate) ? "false" : "true";
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setUseSingleThumbnailPanel({1});", ControlVariableName.Trim(), value), IndentLevel.Largest);
            }

            // Variant settings are added from the control's activity variant with no second
            // argument.
            AddVariantSettings(formOutput, null, control.ActivityVariant);

            // Separates the property setters from the statements that follow in the rendered
            // callback.
            formOutput.ClientSideCode.AddNewLine();
        }

        /// <summary>
        /// Emits, as initialise statements, the call that requests the lookup by its id, the helper
        /// and success callback script (both formatted with the control variable name), and the
        /// call handing the reasons array to the control.
        /// </summary>
        private void AddRejectionReasons(FormControlDeployerOutput formOutput, LookupIdentity rejectionReasons)
        {
            // Add the lookup info that the Capture control widget requires
            var code = string.Format(CultureInfo.InvariantCulture, "PopulateLookupInRejectionReasonsDropDownList('{0}', {1}LookupSucceeded, {1});", rejectionReasons.Id, ControlVariableName);
            // The callback is named after ControlVariableName so it matches the function defined
            // by the success template formatted with that same name.
            formOutput.ClientSideCode.AddInitializeStatement(code, IndentLevel.Largest);
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Populate from Lookups", IndentLevel.Largest);
            // Add this function to retrieve the RejectionReason's lookup value and display value
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, RejectionReasonsLookupJS, ControlVariableName), IndentLevel.Largest);
            // Add the Lookup succeeded function that gets the  RejectionReason's lookup values
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, RejectionReasonsLookupSucceedJS, ControlVariableName), IndentLevel.Largest);
            // Add JS
            var rejectionReasonsInit = string.Format(CultureInfo.InvariantCulture, "{0}.setRejectionReasons({0}rejectionReasons);", ControlVariableName);
            // Passes the prefixed reasons array by reference; the success callback fills that same
            // array object with push when the lookup reply arrives.
            formOutput.ClientSideCode.AddInitializeStatement(rejectionReasonsInit, IndentLevel.Largest);
        }

        /// <summary>
        /// Generates the verificationControl plus control name plus Rendered function referenced by
        /// the create template; it sets the control properties, initialises the environment,
        /// includes the activity form and, outside preview, triggers the activity tab load now and
        /// again on every form_updated event.
        /// </summary>
        private void AddVerificationControlRenderedCallbackMethod(FormControlDeployerOutput formOutput, VerificationCaptureControl control, string folder, SessionVariableCollection sessionVariables)
        {
            DeployerOutput innerFormOutput = new DeployerOutput();
            // The control name used here must equal the name the create template receives as {1},
            // or the control is created with an undefined rendered callback.
            innerFormOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var verificationControl{0}Rendered = function ()", control.Name), IndentLevel.Large);

            //
            // Set control properties.
            //
            SetControlProperties(innerFormOutput, control);

            // The environment is initialised after the property setters and before the activity
            // form is included.
            innerFormOutput.ClientSideCode.AddCodeStatement("thisForm.initializeEnvironment();", IndentLevel.Largest);

            IncludeActivityForm(folder, sessionVariables, innerFormOutput);
            
            // The if block opened here spans the next two statements and is closed by the brace at
            // the end of the form_updated line, so those three lines must be kept together.
            innerFormOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.Largest);
            innerFormOutput.ClientSideCode.AddCodeStatement("setActivityTabAndTriggerOnLoad();", IndentLevel.Largest);
            innerFormOutput.ClientSideCode.AddCodeStatement("thisForm.on('form_updated', setActivityTabAndTriggerOnLoad, thisForm);}", IndentLevel.Largest);
            
            innerFormOutput.ClientSideCode.EndMethod("var verificationControl{0}Rendered = function ()", IndentLevel.Large);
            // Emitted after the rendered callback inside the same scratch output, so both land in
            // the template together.
            SetActivityTabAndCallOnLoad(innerFormOutput);
            // The whole scratch code, callback included, is loaded into the main output's template
            // in one step.
            formOutput.ClientSideCode.LoadFromTemplate(innerFormOutput.ClientSideCode.Code);
        }
    }
}
