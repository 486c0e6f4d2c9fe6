using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This class handles the deployment of MFPScan Action Deployment.
    /// </summary>
    internal class MFPScanActionDeployer : FormEventDeployer
    {
        /// <summary>
        /// Constant for call back function name format.
        /// 
        /// This holds the format of the callback function.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string CallBackFunctionNameFormat = "mfpScan_@EVENT_NAME@_Callback";

        /// <summary>
        /// A constant representing the MFP Galtarix Web Connector JS API that kicks off the scan operation.
        /// </summary>
        private const string StartMFPScanFunction = "window.galtarix.mfp.startMfpScan";

        /// <summary>
        /// Constant for JobId form variable value.
        /// JobId variable is available in Inbox.
        /// 
        /// This holds the value of the jobId variable.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string JobIdFormVariableValue = "thisForm.dataHelper.retrieveData('JobId', Forms.Constants.TYPE.FORM_VARIABLE)";

        /// <summary>
        /// Constant for JobId form variable value for MFPScanActivity.
        /// Activity.Job.Id is passed as form variable with name sppJOB_ID.
        /// 
        /// This holds the value of the jobId variable.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string MFPScanActivityJobIdFormVariableValue =
            "thisForm.dataHelper.retrieveData('sppJOB_ID', Forms.Constants.TYPE.FORM_VARIABLE)";

        /// <summary>
        /// Constant for doc id default value.
        /// This holds the value of the doc id from the data model.
        /// 
        /// This holds the value of the doc id mapping.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string DocIdMappingValue =
            "thisForm.dataHelper.retrieveData('@DocIdName@', Forms.Constants.TYPE.@DocIdType@)";

        /// <summary>
        /// Constant for folder id default value.
        /// This holds the value of the folder id from the data model.
        /// 
        /// This holds the value of the folder id mapping.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string FolIdMappingValue =
            "thisForm.dataHelper.retrieveData('@FolIdName@', Forms.Constants.TYPE.@FolIdType@)";

        /// <summary>
        /// Constant for profile id form variable.
        /// 
        /// This holds the value of the profile id.
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string ProfileIdFormVariableValue =
            "thisForm.dataHelper.retrieveData('ScanProfile', Forms.Constants.TYPE.FORM_VARIABLE)";

        /// <summary>
        /// Constant for VRS profile id to be retrieved from form variable.
        /// 
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string RetrieveVRSProfileFromVariable = "vrsProfileId = @RetrieveVRSProfileFromVariable@;";

        /// <summary>
        /// Constant for VRS profile id as inline string.
        /// 
        /// In the template, this pattern gets replaces appropriately.
        /// </summary>
        private const string VRSProfileInlineValue = "vrsProfileId = '@VRSProfileInlineValue@';";

        /// <summary>
        /// Only spliced into the template when all four scan setting variables exist on the form.
        /// Each setting that is found overrides the matching field of the profile returned by the
        /// server. A null or empty lookup leaves the server value unchanged. The settings are read
        /// through formVariables, not dataHelper.
        /// </summary>
        private const string ScanSettingsVariablesRetrieve = @"
                    var resolutionValue = thisForm.formVariables.getFormVariableByName('Resolution');
                    if (resolutionValue != null && resolutionValue.value != null && resolutionValue.value !== '')
                    {
                        scanVrsProfile.Resolution = parseInt(resolutionValue.value);
                    }

                    var colorValue = thisForm.formVariables.getFormVariableByName('ColorMode');
                    if (colorValue != null && colorValue.value != null && colorValue.value !== '')
                    {
                        scanVrsProfile.ResultPixelType = parseInt(colorValue.value);
                    }

                    var sideValue = thisForm.formVariables.getFormVariableByName('SideMode');
                    if (sideValue != null && sideValue.value != null && sideValue.value !== '')
                    {
                        scanVrsProfile.Duplex = parseInt(sideValue.value);
                    }

                    var sizeValue = thisForm.formVariables.getFormVariableByName('PaperSize');
                    if (sizeValue != null && sizeValue.value != null && sizeValue.value !== '')
                    {
                        scanVrsProfile.PaperSize = parseInt(sizeValue.value);
                    }";

        /// <summary>
        /// Template of the client side JS that fetches the scan VRS profile and starts the MFP scan.
        /// In the template, the @...@ patterns get replaced appropriately.
        /// </summary>
        private const string Template = @"
            var mfpScan_@EVENT_NAME@ = function (userData) {    
                var getVrsProfile_@EVENT_NAME@_Callback = function(serviceResult) {
                    var docId = @DOC_ID@;
                    var folId = @FOL_ID@;                   
                    var scanVrsProfile = serviceResult.d[0];
                    @SCAN_SETTINGS_VARIABLES@

                    var scanPreview = @SCAN_PREVIEW@;
                    var completeOnServer = @COMPLETE_ON_SERVR@;
                    
                    var mfpScanCompletedCallBack = function() {
                        Forms.Common.Common.SetFormBusyState(false);

                        if (thisForm.formVariables !== undefined)
                        {
                            thisForm.formVariables.updateFormVariable('ScanStatus', 'Scan succeeded');
                        }
                        thisForm.fireEvent('@JS_Event_Name@', userData); // to fire form's ScanCompleted event
                        @CallBack@(userData); // to resume the current eventbatch execution
                    }

                    var mfpScanFailedCallback = function(userData) {
                        Forms.Common.Common.SetFormBusyState(false);

                        if(thisForm.formVariables !== undefined && userData !== undefined)
                        { 
                            thisForm.formVariables.updateFormVariable('ScanStatus', userData.ErrorMessage); // updates the ScanStatus Variable value with the reason for Scan failure
                        }
                        thisForm.fireEvent('@ScanFailed_JS_Event_Name@', userData); // to fire form's ScanFailed event
                        @CallBack@(userData); // to resume the current eventbatch execution
                    }
                   
                    //// Below call is to show the spinner when the mfpstartscan is executed
                    Forms.Common.Common.SetFormBusyState(true);

                    @StartMFPScanFunction@(
                                Forms.Common.Common.GetSessionID(), 
                                docId, 
                                folId, 
                                scanVrsProfile, 
                                scanPreview,
                                completeOnServer,
                                GetURLUptoBaseDirectory(), 
                                mfpScanCompletedCallBack,
                                @JOB_ID@,
                                mfpScanFailedCallback);
                };       

                var vrsProfileIdentitiesArray = [];
                var vrsProfileId = '';
                @VRSProfileId@
                vrsProfileIdentitiesArray.push(Ext.create('Forms.Custom.Classes.ScanVrsProfileIdentity', { Id: vrsProfileId, Name: '' }));
                var vrsProfileIdentities = Ext.create('Forms.Custom.Classes.ScanVrsProfileIdentityCollection', {});
                vrsProfileIdentities.fromObject(vrsProfileIdentitiesArray);
                Ext.create('Forms.Custom.ServiceCalls.ServerService', {}).GetScanVrsProfilesConfiguration(getVrsProfile_@EVENT_NAME@_Callback, Forms.Common.Common.GetSessionID(), vrsProfileIdentities, userData);
            };
            @MFPScanEvents@";

        /// <summary>
        /// The JS call of the MFP scan function.
        /// In the template, @EVENT_NAME@ gets replaced appropriately.
        /// </summary>
        private static readonly string CallFunctionValue = "mfpScan_@EVENT_NAME@(userData);" + Environment.NewLine;

        /// <summary>
        /// TemplateName: MFPScanAction.Template
        /// To keep track of the form type to know which jobId variable to use.
        /// </summary>
        private FormType formType;

        /// <summary>
        /// TemplateName: MFPScanAction.Template
        /// To keep track of the presence of the form variables so we know what is the VrsProfileId based on inline or form variable. 
        /// </summary>
        private FormVariableCollection formVariables;

        /// <summary>
        /// Constructor of the MFPScanActionDeployer.
        /// </summary>
        /// <param name="formEvent">Form action to deploy.</param>
        /// <param name="formControl">FormControl that the event belongs to.</param>
        /// <param name="form">Form that the event belongs to.</param>
        public MFPScanActionDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            // The form is only read here. Its type and variable collection are captured now, so
            // later changes to the form are not seen by Deploy.
            ArgumentValidator.ValidateForNotNull("form", form);
            formType = form.FormType;
            formVariables = form.FormVariables;
        }

        /// <summary>
        /// Gets the call back function name containing the required name, format it appropriately and returns to be used in JS.
        /// </summary>
        /// <param name="actionName">Action name of the MFPScan Event that the callback should be generated for.</param>
        /// <returns>
        /// Call back function name formatted as expected.
        /// </returns>
        public static string GetCallBackFunctionName(string actionName)
        {
            // Only the @EVENT_NAME@ token is substituted, with the name after ReplaceCharacters
            // like the template body, so the batch that defines the callback and the scan that
            // calls it get the same usable name.
            return CallBackFunctionNameFormat.Replace("@EVENT_NAME@", GeneralConstants.ReplaceCharacters(actionName));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is Required")]
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            // The base output is returned unchanged. The scan script itself goes to
            // output.AddMFPScanEvents as a side effect, not into the returned object.
            var outputObject = base.Deploy(output);
            if (FormEvent != null)
            {
                // The cast result is used without a null check, so FormEvent must be an
                // MFPScanAction here.
                var mfpscanAction = FormEvent as MFPScanAction;
                var mfpScan = new StringBuilder();

                // Check if all the required variables exist or not. This is the trigger to pick up the VrsProfileID from variable or inline.
                var bothRequiredVariablesExist = CheckAllRequiredVariablesExists();

                mfpScan.Append(Template);
                // @CallBack@ has to be substituted before @EVENT_NAME@ further down. The callback
                // format carries its own @EVENT_NAME@ token, which is filled here through
                // GetCallBackFunctionName, the name the event batch defines the callback with.
                mfpScan.Replace("@CallBack@", GetCallBackFunctionName(FormEvent.Identity.Name));

                // Check if docId and folderId are set.
                if (mfpscanAction.DocumentId != null && !string.IsNullOrEmpty(mfpscanAction.DocumentId.Name))
                {
                    // DocIdMappingValue adds two new tokens, @DocIdName@ and @DocIdType@. They
                    // only exist after this line runs, so the two Replace calls below depend on
                    // coming after it.
                    mfpScan.Replace("@DOC_ID@", DocIdMappingValue);
                    mfpScan.Replace(
                        "@DocIdName@", GeneralConstants.FormatText(mfpscanAction.DocumentId.Name));
                    mfpScan.Replace(
                        "@DocIdType@",
                        GeneralConstants.GetParameterSourceIndicator(mfpscanAction.DocumentId.Source));
                }
                else
                {
                    // With no document mapping, the script passes an empty JS string as docId.
                    mfpScan.Replace("@DOC_ID@", "''");
                }

                if (mfpscanAction.FolderId != null && !string.IsNullOrEmpty(mfpscanAction.FolderId.Name))
                {
                    // The same two-step expansion as for the document id: this line adds the
                    // @FolIdName@ and @FolIdType@ tokens that the next calls fill.
                    mfpScan.Replace("@FOL_ID@", FolIdMappingValue);
                    mfpScan.Replace(
                        "@FolIdName@", GeneralConstants.FormatText(mfpscanAction.FolderId.Name));
                    mfpScan.Replace(
                        "@FolIdType@",
                        GeneralConstants.GetParameterSourceIndicator(mfpscanAction.FolderId.Source));
                }
                else
                {
                    // With no folder mapping, the script passes an empty JS string as folId.
                    mfpScan.Replace("@FOL_ID@", "''");
                }

                // If not all the required variables exist we will use inline or the default profile.
                if (!bothRequiredVariablesExist)
                {
                    // We dont need the below, since we will get the values only when the ResolutionVariable and ColorMode variable exists.
                    mfpScan.Replace("@SCAN_SETTINGS_VARIABLES@", string.Empty);

                    // This inserts the inline assignment, which brings in the
                    // @VRSProfileInlineValue@ token filled just below. The id ends up inside
                    // single quotes in the JS output.
                    mfpScan.Replace("@VRSProfileId@", VRSProfileInlineValue);

                    // In case if we do not have the inline value for VRSProfileID then we use default profile id.
                    mfpScan.Replace(
                        "@VRSProfileInlineValue@",
                        (mfpscanAction.ScanVrsProfileIdentity != null &&
                         !string.IsNullOrEmpty(mfpscanAction.ScanVrsProfileIdentity.Id))
                            ? mfpscanAction.ScanVrsProfileIdentity.Id
                            : "C525FA863EB74348961543C740ED00A0");
                }
                else
                {
                    // Only emitted when all four setting variables are present. In that case the
                    // profile id is also read from the ScanProfile form variable rather than the
                    // inline setting.
                    mfpScan.Replace(
                        "@SCAN_SETTINGS_VARIABLES@",
                        ScanSettingsVariablesRetrieve);
                    // RetrieveVRSProfileFromVariable contains a further token that is filled on
                    // the next statement, so the order of these two Replace calls matters.
                    mfpScan.Replace("@VRSProfileId@", RetrieveVRSProfileFromVariable);

                    // In case the profile form variable is not existing then we use default profile id.
                    mfpScan.Replace(
                        "@RetrieveVRSProfileFromVariable@",
                        ProfileIdFormVariableValue + " || 'C525FA863EB74348961543C740ED00A0'");
                }

                // C# booleans are written as JS literals. bool.ToString would give "True", which
                // is not valid JS.
                if (mfpscanAction.ScanPreview)
                {
                    mfpScan.Replace("@SCAN_PREVIEW@", "true");
                }
                else
                {
                    mfpScan.Replace("@SCAN_PREVIEW@", "false");
                }

                if (mfpscanAction.CompleteOnServer)
                {
                    mfpScan.Replace("@COMPLETE_ON_SERVR@", "true");
                }
                else
                {
                    mfpScan.Replace("@COMPLETE_ON_SERVR@", "false");
                }

                mfpScan.Replace(
                    "@JS_Event_Name@",
                    EventDeployer.GetJSEventName(FormEventType.MFPScanScanCompleted));
                mfpScan.Replace(
                    "@ScanFailed_JS_Event_Name@",
                    EventDeployer.GetJSEventName(FormEventType.MFPScanScanFailed));

                // This has to run after @CallBack@ and the two event name replacements. Every
                // @EVENT_NAME@ still left in the template, including the nested callback names,
                // takes the sanitized action name.
                mfpScan.Replace(
                    "@EVENT_NAME@", GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                mfpScan.Replace("@StartMFPScanFunction@", StartMFPScanFunction);

                // The JobId should be obtained from the form variable only when the form if of inbox or forminbox activity type.
                // Because, JobId is a predefined variable for inbox and formsinbox activities and is available as JS Argument.
                // Since we need to use the current workunit as the job id when calling the mfp scan API which is xIdentity.CurrentWorkunit.Job.Id
                // but this will be -1 when the WU is created not by Capture but manually insert without any job details to Bam database.
                // This will cause the MFP Job posted to the BAM always -1; so We use JobId passed as JS Argument to set Job Id for MFP Job.
                if (formType == FormType.Inbox || formType == FormType.ActivityFormInbox)
                {
                    // Inbox forms read the 'JobId' variable. ActivityFormInbox forms read
                    // 'sppJOB_ID'. Every other form type passes the JS undefined, so no job id is
                    // sent.
                    mfpScan.Replace(
                        "@JOB_ID@",
                        formType == FormType.Inbox ? JobIdFormVariableValue : MFPScanActivityJobIdFormVariableValue);
                }
                else
                {
                    mfpScan.Replace("@JOB_ID@", "undefined");
                }

                // The script goes into its own FormDeployerOutput that is handed to the form
                // output. The base output returned to the caller is left untouched.
                var mfpScanSystemScripts = new FormDeployerOutput();
                mfpScanSystemScripts.ClientSideCode.Append(mfpScan.ToString());
                output.AddMFPScanEvents(mfpScanSystemScripts);
            }

            return outputObject;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // This calls base.Deploy, not base.DeployClientSideScript.
            var outputObject = base.Deploy(output);
            outputObject.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.NoIndent);

            // Create a JS method call for each of the languages that supports
            foreach (var lang in FormEvent.Languages)
            {
                // The "Default" entry is skipped. The unconditional default call after the loops
                // covers it.
                if (lang.Language != "Default")
                {
                    outputObject.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel1,
                            lang.Language.ToLowerInvariant(),
                            CallFunctionValue),
                        IndentLevel.NoIndent);
                    // AddCodeStatement leaves @EVENT_NAME@ in CallFunctionValue unexpanded. The
                    // placeholder is filled straight away with a per-language name. For example,
                    // action "Scan1" with language "fr" gives mfpScan_Scan1_fr_(userData).
                    outputObject.ClientSideCode.ReplaceCodePlaceholder(
                        "@EVENT_NAME@",
                        GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(lang.Language) + "_");
                }
            }

            // This repeats the same per-language calls using the level 2 condition format.
            foreach (var lang in FormEvent.Languages)
            {
                if (lang.Language != "Default")
                {
                    outputObject.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel2,
                            lang.Language.ToLowerInvariant(),
                            CallFunctionValue),
                        IndentLevel.NoIndent);
                    outputObject.ClientSideCode.ReplaceCodePlaceholder(
                        "@EVENT_NAME@",
                        GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(lang.Language) + "_");
                }
            }

            // Adding the default JS method call.
            // For Eg. if the form doesn't have any language.
            outputObject.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    FunctionCallDefault,
                    string.Format(
                        CultureInfo.InvariantCulture,
                        CallFunctionValue,
                        FormEvent.Identity.Name)),
                IndentLevel.NoIndent);
            // This runs after the default statement was added. Any @EVENT_NAME@ still in the code
            // gets the sanitized action name, giving the plain mfpScan_<name>(userData) call.
            outputObject.ClientSideCode.ReplaceCodePlaceholder("@EVENT_NAME@", GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

            return outputObject;
        }

        /// <summary>
        /// To check whether all the Variables required folr MFPScan custom resolution, colormode, side and paper size are present or not.
        /// </summary>
        /// <returns>Boolean value</returns>
        private bool CheckAllRequiredVariablesExists()
        {
            // The result is false when the form has no variables at all.
            var areAllVariablesPresent = false;

            if (formVariables != null && formVariables.Count > 0)
            {
                var myList = new StringCollection
                    {
                        "Resolution",
                        "ColorMode",
                        "SideMode",
                        "PaperSize"
                    };

                var formVariablesNames = new StringCollection();

                foreach (var item in formVariables)
                {
                    // Names are collected without duplicates. The match against the four names is
                    // case sensitive through StringCollection.Contains.
                    formVariablesNames.AddUniqueString(item.Identity.Name);
                }

                // All four of Resolution, ColorMode, SideMode and PaperSize must exist. If one is
                // missing, the script falls back to the inline or default profile and ignores all
                // four settings.
                areAllVariablesPresent = myList.All(x => formVariablesNames.Contains(x));
            }

            return areAllVariablesPresent;
        }
    }
}
