/*
 * Turns a capture form into deployable HTML and client-side script by extending the general form
 * deployer. Derived deployers call the protected Add methods to append JavaScript methods to the
 * output's ClientSideCode buffer. Each method is opened with StartMethod and closed with
 * EndMethodWithComma, so the emitted functions sit side by side on one script object and call each
 * other through `me` or `this`. The generated initializeContent calls initializeScanProfiles when
 * capture profiles are requested, and generateWingScanKey calls ISODateString, so those companion
 * methods have to be emitted into the same output. ReplaceHtmlMarkup adds one capture-specific
 * placeholder on top of the base replacements. The private helpers walk the form's column, row,
 * cell and control tree to find a control's parent cell and the thumbnail panel mode.
 */
using System;
using System.Globalization;
using System.Linq;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Represents "Form To Html" conversion component for Capture forms.
    /// </summary>
    public class CaptureFormDeployer : FormDeployer
    {
        #region Constants (Private)

        /// <summary>
        /// Activity codes compared with the activityType argument of AddInitializeContentMethod;
        /// any other value still emits the null check on EndOfActivityBehavior, but with no setters
        /// inside it.
        /// </summary>
        private const Int16 ValidationActivityType = 30;
        private const Int16 VerificationActivityType = 31;
        private const Int16 DocumentReviewActivityType = 32;

        #endregion Constants (Private)

        #region Construction (Protected)

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureFormDeployer"/> class.
        /// </summary>
        /// <param name="form">The <see cref="Form"/> that is to be converted to HTML.</param>
        /// <param name="theme">The <see cref="Theme"/> associated with this application.</param>
        /// <param name="formTargetDevice">The target device for which code is to be deployed.</param>
        protected CaptureFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(form, theme, formTargetDevice)
        {
        }

        #endregion Construction (Protected)

        #region Protected Methods

        /// <summary>
        /// Replaces the context sensitive places holders in html markup.
        /// </summary>
        /// <param name="location">The location at which this form will be deployed.</param>
        /// <param name="formOutput">The formOutput.</param>
        /// <param name="isDefaultSite">Indicates whether deploying for a default site or not.</param>
        /// <param name="sessionVariables">The session variables</param>
        protected override void ReplaceHtmlMarkup(String location, FormDeployerOutput formOutput, Boolean isDefaultSite, SessionVariableCollection sessionVariables)
        {
            // The base placeholders are replaced first; the capture activity form name is then
            // substituted into the same markup.
            base.ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);

            ReplaceCaptureaActivityFormNameInHtmlMarkup(formOutput);
        }

        /// <summary>
        /// Generates the client-side function that will return the ISO8601 date string object
        /// from the supplied JavaScript date object.
        /// </summary>
        /// <param name="formOutput">The form output object to which the script methods will be added.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ISO", Justification = "Method name is correct.")]
        protected void AddISODateStringMethod(DeployerOutput formOutput)
        {
            // Checked up front because every later line dereferences formOutput.ClientSideCode.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The emitted function formats a JavaScript Date in UTC as
            // year-month-dayThour:minute:secondZ, in ISO 8601 form to whole seconds with no
            // milliseconds.
            formOutput.ClientSideCode.StartMethod("ISODateString: function(d)", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("function pad(n) {", IndentLevel.Two);
            // pad adds a leading zero only below 10, so 7 becomes '07' and 12 stays 12, which
            // keeps every field after the year at two digits.
            formOutput.ClientSideCode.AddCodeStatement("    return n < 10 ? '0' + n : n;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("return Ext.String.format(\"{0}-{1}-{2}T{3}:{4}:{5}Z\",", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("    d.getUTCFullYear(),", IndentLevel.Two);
            // getUTCMonth is zero-based, so 1 is added: a month value of 0 gives 1 and pads to
            // '01'.
            formOutput.ClientSideCode.AddCodeStatement("    pad(d.getUTCMonth() + 1),", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("    pad(d.getUTCDate()),", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("    pad(d.getUTCHours()),", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("    pad(d.getUTCMinutes()),", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("    pad(d.getUTCSeconds()));", IndentLevel.Two);

            // Closes the method opened by StartMethod above; every Start call in this class is
            // paired with an End call at IndentLevel.One.
            formOutput.ClientSideCode.EndMethodWithComma("ISODateString", IndentLevel.One);
        }

        /// <summary>
        /// Generates the client-side function that will generate a 'Wing Scan' key to determine
        /// if the application is entitled to use WingScan.
        /// </summary>
        /// <param name="formOutput">The form output object to which the script methods will be added.</param>
        protected void AddGenerateWingScanKey(DeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The emitted function joins the page host name, the current UTC timestamp from
            // me.ISODateString, and two true flags with '&'. It then transforms each character, so
            // the key changes every second along with the timestamp.
            formOutput.ClientSideCode.StartMethod("generateWingScanKey: function()", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            // The flag is a literal true in the generated script, so the key always carries true
            // for both flag positions.
            formOutput.ClientSideCode.AddCodeStatement("var isVRSlicensed = true;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var keyPlain = Ext.String.format(\"{0}&{1}&{2}&{3}\", window.location.hostname, me.ISODateString(new Date()), true, isVRSlicensed);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var key = '';", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("for (var i = 0; i < keyPlain.length; i++) {", IndentLevel.Two);
            // Each character code is XORed with one fixed constant; applying the same XOR again
            // restores the plain string, because XOR is its own inverse.
            formOutput.ClientSideCode.AddCodeStatement("    key += String.fromCharCode(keyPlain.charCodeAt(i) ^ 0x12);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("return key;", IndentLevel.Two);

            formOutput.ClientSideCode.EndMethodWithComma("generateWingScanKey", IndentLevel.One);
        }

        /// <summary>
        /// Generates the client-side method that will initialize the scan profiles.
        /// </summary>
        /// <param name="formOutput">The form output object to which the script method will be added.</param>
        /// <param name="controlName">The control name.</param>
        protected void AddInitializeScanProfilesMethod(DeployerOutput formOutput, String controlName)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The emitted method finds the control named controlName, reads the initializationData
            // attached to its taData, turns the profile data into the shapes the control expects
            // through the utility helpers, and pushes the results in through its setters.
            formOutput.ClientSideCode.StartMethod("initializeScanProfiles: function()", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            // controlName is placed inside a single-quoted JavaScript string; InvariantCulture
            // keeps the formatting independent of the server's locale.
            formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, "var ControlToInitialize = me.controlManager.getControlByName('{0}');", controlName), IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var initData = ControlToInitialize.taData.initializationData;", IndentLevel.Two);

            // Document and folder separation are both drawn from the same separationProfiles data.
            formOutput.ClientSideCode.AddCodeStatement("var documentSeparation = Forms.Common.CEBPMUtils.getDocumentSeparationProfile(initData.separationProfiles);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var folderSeparation = Forms.Common.CEBPMUtils.getFolderSeparationProfile(initData.separationProfiles);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var vrsProfiles = Forms.Common.CEBPMUtils.getVRSProfiles(initData.scanVrsProfiles);", IndentLevel.Two);
            // The default profile id is taken from the same scanVrsProfiles list that supplies the
            // profile set.
            formOutput.ClientSideCode.AddCodeStatement("var defaultProfileId = Forms.Common.CEBPMUtils.getDefaultVRSProfileId(initData.scanVrsProfiles);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDocumentSeparation(documentSeparation);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setFolderSeparation(folderSeparation);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDefaultVrsProfile(defaultProfileId);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setVrsProfiles(vrsProfiles);", IndentLevel.Two);
            // The upload chunk size and the request limit go to the control unchanged from
            // initData.
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setMaximumBinaryChunkSizeKb(initData.maximumBinaryChunkSizeKb);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setMaximumNumberOfUploadRequests(initData.maximumNumberOfUploadRequests);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setSetGaltarixVRSEliteProfile(initData.SetGaltarixVrsEliteProfile);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setSetGaltarixVRSEliteProfile(initData.UseGaltarixVrsEliteProfile);", IndentLevel.Two);

            formOutput.ClientSideCode.EndMethodWithComma("initializeScanProfiles", IndentLevel.One);
        }

        /// <summary>
        /// Generates the client-side method that will initialize the content.
        /// </summary>
        /// <param name="formOutput">The form output object to which the script method will be added.</param>
        /// <param name="controlName">The control name.</param>
        /// <param name="addCaptureProfiles">Indicates whether to add capture profiles or not</param>
        /// <param name="setDocumentType">Indicates whether to set document type or not.</param>
        /// <param name="activityType">The activity Type</param>
        protected void AddInitializeContentMethod(DeployerOutput formOutput, String controlName, Boolean addCaptureProfiles, Boolean setDocumentType, Int16 activityType)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The emitted method drives control start-up in a fixed order. Session and batch
            // identifiers come first, then optional scan profiles, end-of-activity behaviour,
            // permissions and hotkeys, folder or document, and types. Form-specific rendition and
            // flag settings follow, then onReady, then layout, timeout and import settings.
            formOutput.ClientSideCode.StartMethod("initializeContent: function()", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, "var ControlToInitialize = me.controlManager.getControlByName('{0}');", controlName), IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var initData = ControlToInitialize.taData.initializationData;", IndentLevel.Two);

            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setSessionID(initData.sessionInitResult.sessionId);", IndentLevel.Two);
            // The batch id is written both to the BatchId form variable and, further down, to
            // taData.BatchId. JobId is updated only when jobIdentity is present, so a missing job
            // is never dereferenced in the browser.
            formOutput.ClientSideCode.AddCodeStatement("me.formVariables.updateFormVariable('BatchId', initData.sessionInitResult.batchId);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("if (initData.jobIdentity != null) {", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("me.formVariables.updateFormVariable('JobId', initData.jobIdentity.Id);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.taData.BatchId = initData.sessionInitResult.batchId;", IndentLevel.Two);
            
            // When true, the generated code calls this.initializeScanProfiles, so
            // AddInitializeScanProfilesMethod must also run for the same output.
            if (addCaptureProfiles)
            {
                formOutput.ClientSideCode.AddCodeStatement("this.initializeScanProfiles();", IndentLevel.Two);
            }

            // This opening brace is always emitted and closed after the three activity checks. For
            // an activity type of 31, only the verification behaviour and settings lines land
            // inside it.
            formOutput.ClientSideCode.AddCodeStatement("if (initData.EndOfActivityBehavior != null) {", IndentLevel.Two);
            // The three checks are independent, but the codes are distinct, so at most one pair of
            // setters is emitted.
            if (activityType == DocumentReviewActivityType)
            {
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setActivityFinishedBehavior(initData.EndOfActivityBehavior.DocumentReviewActivityBehavior);", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowActivityFinishedBehaviorChanges(initData.EndOfActivityBehavior.ShowDocumentReviewActivitySettings);", IndentLevel.Two);
            }
            
            if (activityType == ValidationActivityType)
            {
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setActivityFinishedBehavior(initData.EndOfActivityBehavior.ValidationActivityBehavior);", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowActivityFinishedBehaviorChanges(initData.EndOfActivityBehavior.ShowValidationActivitySettings);", IndentLevel.Two);
            }

            if (activityType == VerificationActivityType)
            {
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setActivityFinishedBehavior(initData.EndOfActivityBehavior.VerificationActivityBehavior);", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowActivityFinishedBehaviorChanges(initData.EndOfActivityBehavior.ShowVerificationActivitySettings);", IndentLevel.Two);
            }

            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);

            formOutput.ClientSideCode.AddCodeStatement("var permissions = Forms.Common.CEBPMUtils.getPermissions(initData.capturePermissions);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setPermissions(permissions);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var hotkeyMappings = Forms.Common.CEBPMUtils.getHotkeyMappings(initData.HotKeyMappings);", IndentLevel.Two);
            
            

            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setHotkeyMappings(hotkeyMappings);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setActivitySourceFolderURL(Forms.Common.Common.GetFormsLocation() + '/forms/controls/capture');", IndentLevel.Two);
            // The emitted if/else leaves exactly one of folder and document non-null on the
            // control. A single-document session gets a null folder and the session document;
            // otherwise it gets the session folder and a null document.
            formOutput.ClientSideCode.StartIf("initData.sessionInitResult.isSingleDocument", IndentLevel.Two);
            formOutput.ClientSideCode.AddCommentStatement("// populate the document", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setFolder(null);", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDocument(initData.sessionInitResult.document);", IndentLevel.Three);
            formOutput.ClientSideCode.EndIf("isSingleDocument", IndentLevel.Two);
            formOutput.ClientSideCode.StartElse(IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setFolder(initData.sessionInitResult.folder);", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDocument(null);", IndentLevel.Three);
            formOutput.ClientSideCode.EndElse(IndentLevel.Two);
            // This is a runtime type check on the deployer itself, so only validation activity
            // deployers and their subclasses emit the sessionStorage write. That write is guarded
            // against a null document.
            if (this is CaptureValidationActivityFormDeployer)
            {
                formOutput.ClientSideCode.AddCodeStatement("if (initData.sessionInitResult.document != null) {", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("sessionStorage.setItem('DocumentInstanceId',initData.sessionInitResult.document.id);", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Two);
            }
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDocumentTypes(initData.documentTypes);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setFolderTypes(initData.folderTypes);", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setUsedDocumentTypes(initData.usedDocumentTypes);", IndentLevel.Two);

            // One flag controls both the document type and the single-document flag setters.
            if (setDocumentType)
            {
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDocumentType(initData.documentType);", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setSingleDocumentFlag(initData.singleDocumentFlag);", IndentLevel.Two);
            }

            // The `is` checks also match subclasses of these five form classes. Other forms get
            // none of the rendition, table height or thumbnail lines.
            if (this.Form is CaptureValidationActivityForm || this.Form is CaptureVerificationActivityForm || this.Form is CaptureDocumentReviewActivityForm
                || this.Form is CaptureScanActivityForm || this.Form is CaptureScanCNJForm)
            {
                // The rendition name is built in the browser by prefixing the client constant to
                // the configured default rendition.
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setDefaultRendition(Forms.Constants.PAGE_RENDITION_NAME + initData.DefaultPageRendition);", IndentLevel.Two);
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setPageRenditions(initData.PageRenditions);", IndentLevel.Two);
                if (this.Form is CaptureScanActivityForm || this.Form is CaptureScanCNJForm)
                {
                    formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setSaveScannedImageAsPageRendition(initData.SaveScannedImageAsPageRendition);", IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setPageRenditionName(Forms.Constants.PAGE_RENDITION_NAME + initData.ScannedImagePageRendition);", IndentLevel.Two);
                }
                // The enum description text is concatenated as a property name on the options
                // object the control returns, so it has to match one of that object's property
                // names.
                String overrideString = GetOverrideStringForCaptureActivityForm();
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setOverrideTableAutoHeight(ControlToInitialize.getOverrideTableAutoHeightOptions()." + overrideString + ");", IndentLevel.Two);
                // The single thumbnail panel setter is emitted only when the first capture control
                // found in the form has the Inherit display mode.
                Boolean setSingleThumbnailPanelFlag = GetThumbnailPanelDisplayMode();
                if (setSingleThumbnailPanelFlag)
                {
                    formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setUseSingleThumbnailPanel(initData.UseSingleThumbnailPanel);", IndentLevel.Two);
                }
            }
            // Only validation and verification forms emit the invalid-fields completion setting.
            if (this.Form is CaptureValidationActivityForm || this.Form is CaptureVerificationActivityForm)
            {
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setCompleteActivityWithInvalidFields(initData.AllowActivityWithInvalidFields);", IndentLevel.Three);
            }

            // The rejected-item settings are emitted only for the scan activity form class and its
            // subclasses, not for the create-new-job scan form.
            if (this.Form is CaptureScanActivityForm)
            {
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAutoNavigateToRejectedItems(initData.AutoNavigateToRejectedItems);", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowCompletionOnlyWhenNoRejectedItems(initData.AllowCompletionOnlyWhenNoRejectedItems);", IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowPreserveOcrDataOnRotate(initData.AllowPreserveOcrDataOnRotate);", IndentLevel.Three);
            // The setters above appear before this call in the generated script, so the control is
            // configured before onReady runs with the session result. The settings that follow are
            // applied after it.
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.onReady(initData.sessionInitResult);", IndentLevel.Two);

            // For the Import layout, the cell holding the control is looked up at deploy time. If
            // none holds it, GetParentCellName returns null and no layout refresh is emitted.
            if (Form.FormLayout == FormLayout.Import)
            {
                String parentCellName = GetParentCellName(controlName);
                if (!String.IsNullOrEmpty(parentCellName))
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        String.Format(CultureInfo.InvariantCulture, "var parentCell = me.controlManager.getControlByName('{0}');", parentCellName), IndentLevel.Two);
                    formOutput.ClientSideCode.AddCodeStatement(
                        String.Format(CultureInfo.InvariantCulture, "parentCell.updateLayout();"), IndentLevel.Two);
                }
            }

            // The timeouts are read at run time from client-side helpers rather than from
            // initData.
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setBatchTimeout(Forms.Common.Common.GetBatchTimeout());", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setSessionTimeoutWarningPeriod(Forms.Common.Common.GetWarningPeriod());", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowImportedDocumentModification(initData.AllowImportedDocumentModification)", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("ControlToInitialize.setAllowImportedDocumentPageReorder(initData.AllowImportedDocumentPageReorder)", IndentLevel.Two);
            // The emitted method finishes by flagging the form as a capture form.
            formOutput.ClientSideCode.AddCodeStatement("me.setIsCaptureForm(true);", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("initializeContent", IndentLevel.One);
        }

        /// <summary>
        /// Generates the client-side method that will set the focus to a control on the activity tab.
        /// </summary>
        /// <param name="formOutput">The form output object to which the script method will be added.</param>
        protected void AddSetFocusToActivityTabControlMethod(DeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The emitted method switches the fields tab panel to its activity tab before focusing
            // the control passed in, so the control is focused on the visible tab.
            formOutput.ClientSideCode.StartMethod("setFocusToActivityTabControl: function(focusControl)", IndentLevel.One);
            formOutput.ClientSideCode.AddCodeStatement("var me = this;", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("var tabPanel = CEBPM.controller.AppConfig.getFieldsTabPanel();", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("tabPanel.setActiveTab(tabPanel.activityTab());", IndentLevel.Two);
            formOutput.ClientSideCode.AddCodeStatement("focusControl.focus();", IndentLevel.Two);
            formOutput.ClientSideCode.EndMethodWithComma("initializeContent", IndentLevel.One);
        }

        #endregion Protected Methods

        #region Private Methods

        private void ReplaceCaptureaActivityFormNameInHtmlMarkup(DeployerOutput formOutput)
        {
            // The deployed file name part comes from the form's identity and type and is
            // URL-encoded before it is placed in the markup.
            String captureActivitytFormName = GeneralConstants.UrlEncode(DeployerHelper.GetDeployedFileNamePartForForm(this.Form.FormIdentity, this.Form.FormType, false, true));
            formOutput.Markup.ReplacePlaceholder("@CaptureActivityFormName@", captureActivitytFormName);
        }

        /// <summary>
        /// Maps the form type to its form class and returns the description of that form's
        /// OverrideTableRowsAutoHeight value. Each explicit cast requires FormType to agree with
        /// the runtime class of Form; otherwise the cast throws InvalidCastException.
        /// </summary>
        private string GetOverrideStringForCaptureActivityForm()
        {
             string overrideString = String.Empty;

             switch (this.Form.FormType)
             {
                 case FormType.CreateNewJobCnJ:
                     overrideString = Enums.GetEnumDescription(((CaptureScanCNJForm)this.Form).OverrideTableRowsAutoHeight);
                     break;
                 case FormType.CreateNewJobScanActivity:
                case FormType.CreateNewActivityScanActivity:
                    overrideString = Enums.GetEnumDescription(((CaptureScanActivityForm)this.Form).OverrideTableRowsAutoHeight);
                     break;
                 case FormType.CreateNewActivityDocReviewActivity:
                 case FormType.DocumentReviewActivity:
                    overrideString = Enums.GetEnumDescription(((CaptureDocumentReviewActivityForm)this.Form).OverrideTableRowsAutoHeight);
                     break;

                 case FormType.ValidationActivity:
                 case FormType.CreateNewActivityValidationActivity:
                    overrideString = Enums.GetEnumDescription(((CaptureValidationActivityForm)this.Form).OverrideTableRowsAutoHeight);
                     break;
                 case FormType.CreateNewActivityVerificationActivity:
                 case FormType.VerificationActivity:
                    overrideString = Enums.GetEnumDescription(((CaptureVerificationActivityForm)this.Form).OverrideTableRowsAutoHeight);
                     break;
                 // The job, batch-class and import types, and any type not listed, return the
                 // initial empty string.
                 case FormType.DocumentReviewJob:
                     break;
                 case FormType.ValidationJob:
                     break;
                 case FormType.BatchClassVerificationJob:
                     break;
                 case FormType.BatchClassManualIndexing:
                     break;
                 case FormType.BatchClassScanJob:
                     break;
                 case FormType.BatchClassDataEntryJob:
                     break;
                 case FormType.ImportDocument:
                     break;

                 default:
                     break;

             }
            return overrideString;
        }

        /// <summary>
        /// Searches depth-first through columns, rows, cells and their controls, and returns the
        /// name of the first cell whose control name equals controlName. The comparison is ordinal
        /// and case-sensitive. Returns null when no control matches, including on an empty form.
        /// </summary>
        private String GetParentCellName(String controlName)
        {
            foreach (FormColumn formColumn in this.Form.Columns)
            {
                foreach (Row row in formColumn.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl control in cell.CellControls)
                        {
                            if (control.Name == controlName)
                            {
                                return cell.Name;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the first control of one of the five capture control types, in traversal order,
        /// decides the result; all other controls are skipped. For example, if the first capture
        /// control is a validation control set to Inherit, the result is true even when a later
        /// capture control uses another mode. The result is false when the form has no capture
        /// control.
        /// </summary>
        private Boolean GetThumbnailPanelDisplayMode()
        {
            FormControlType controlType;
            DocumentReviewCaptureControl docReviewControl;
            ValidationCaptureControl validationControl;
            VerificationCaptureControl verificationControl;
            CreateNewActivityScanCaptureControl createNewActivityScanControl;
            CreateNewJobScanCaptureControl createNewJobScanControl;
             foreach (FormColumn formColumn in this.Form.Columns)
            {
                foreach (Row row in formColumn.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl control in cell.CellControls)
                        {
                            controlType = control.ControlType;
                            switch (controlType)
                            {
                                case FormControlType.DocumentReviewCaptureControl:
                                    // The `as` cast relies on ControlType agreeing with the
                                    // control's class; on a mismatch it yields null and the
                                    // property read throws NullReferenceException.
                                    docReviewControl = control as DocumentReviewCaptureControl;
                                    return GetIsInheritValue(docReviewControl.ThumbnailPanelDisplayMode);

                                case FormControlType.ValidationCaptureControl:
                                    validationControl = control as ValidationCaptureControl;
                                    return GetIsInheritValue(validationControl.ThumbnailPanelDisplayMode);

                                case FormControlType.VerificationCaptureControl:
                                    verificationControl = control as VerificationCaptureControl;
                                    return GetIsInheritValue(verificationControl.ThumbnailPanelDisplayMode);

                                case FormControlType.CreateNewActivityScanCaptureControl:
                                    createNewActivityScanControl = control as CreateNewActivityScanCaptureControl;
                                    return GetIsInheritValue(createNewActivityScanControl.ThumbnailPanelDisplayMode);

                                case FormControlType.CreateNewJobScanCaptureControl:
                                    createNewJobScanControl = control as CreateNewJobScanCaptureControl;
                                    return GetIsInheritValue(createNewJobScanControl.ThumbnailPanelDisplayMode);
                            }
                        }
                    }
                }
            }

        return false;
        }

        /// <summary>
        /// Returns true only for ThumbnailPanelDisplayMode.Inherit; every other mode gives false.
        /// </summary>
        private Boolean GetIsInheritValue(ThumbnailPanelDisplayMode thumbnailPanelMode)
        {
            Boolean isInherit = false;
            if (thumbnailPanelMode == ThumbnailPanelDisplayMode.Inherit)
            {
                isInherit = true;
            }
            return isInherit;
        }

        #endregion Private Methods
    }
}
