/*
 * Builds and regenerates scan-activity capture forms. GenerateForm walks each activity node in the
 * build request, works out the activity's input and output variables, builds a form around one
 * scan control, saves it and records which form file belongs to which process activity.
 * RegenerateForm rebuilds one stored form against the latest process version. Both paths share the
 * builder's fields: the entry method sets the output variable ids, the current process identity
 * and the collected associated-file records before the helpers, the save call and the association
 * call read them. Form and process lookups go through service channel factories that are disposed
 * right after the call. The desktop-form path merges a newly built form into an existing stored
 * form and gives it a tablet variant.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// CaptureScanActivityFormBuilder class used to create CaptureScanActivityForm object.
    /// </summary>
    public partial class CaptureScanActivityFormBuilder : CaptureFormBuilder
    {
        /// <summary>
        /// Folder variable id taken from the activity's output variables. It is assigned only when
        /// those outputs pass validation and is not cleared between activities, so a later activity
        /// with invalid outputs keeps the previous activity's value.
        /// </summary>
        private string outputFolderVariableId;
        /// <summary>
        /// Document variable id, assigned alongside outputFolderVariableId under the same rule.
        /// </summary>
        private string outputDocumentVariableId;
        /// <summary>
        /// The build request. It is null when the constructor receives BuildFormData that is not a
        /// BuildScanActivityFormData; RegenerateForm replaces it with a request of its own.
        /// </summary>
        private BuildScanActivityFormData buildFormData;
        /// <summary>
        /// Process of the activity currently being built, set just before its form is built so the
        /// later steps for that activity read the right process.
        /// </summary>
        private ProcessIdentity currentProcessIdentity;
        /// <summary>
        /// Form-file-to-activity records collected during one GenerateForm or RegenerateForm call.
        /// It is recreated at the start of each call so records from an earlier call are not sent
        /// again to UpdateAssociatedFileForActivity.
        /// </summary>
        private ProcessActivityAssociatedFileCollection processActivities;
        /// <summary>
        /// Activity being regenerated, filled by GetActivityDetails in RegenerateForm.
        /// CheckNodeIsMFPFriendly compares process nodes against it, so it must be set before
        /// CheckIsMfpFriendly runs.
        /// </summary>
        private CaptureActivityNodeHelper currentActivity;
        /// <summary>
        /// Set to true by RegenerateForm and not reset by this code, so an instance that has
        /// regenerated a form keeps the flag.
        /// </summary>
        private bool isRegenerate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="buildFormData">contains object of type BuildFormData.</param>
        public CaptureScanActivityFormBuilder(BuildFormData buildFormData)
        {
            // The as cast yields null for other BuildFormData types instead of throwing;
            // GenerateForm's null check then skips all work and returns an empty collection.
            this.buildFormData = buildFormData as BuildScanActivityFormData;
        }

        /// <summary>
        /// Generates the form.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>BuildFormResultCollection</returns>
        /// <exception cref="DalsaTix.Core.Forms.Exceptions.FormBuilderException"></exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            // Only problems are added to this collection. A form that builds and saves adds an
            // associated-file record instead, so a run where every form succeeds returns an empty
            // collection.
            BuildFormResultCollection buildFormResultCollectionArray = new BuildFormResultCollection();
            if (buildFormData != null)
            {
                foreach (CaptureActivityNodeHelper captureActivity in buildFormData.Nodes)
                {
                    // A plain scan form is the default. When the request carries a navigation
                    // menu, it is swapped for a multiview form built with that menu text and
                    // position.
                    CaptureScanActivityForm newForm = new CaptureScanActivityForm();
                    if (buildFormData.Navigation != null)
                    {
                        newForm = new ScanActivityMultiviewForm(buildFormData.NavigationMenuText, buildFormData.NavigationPosition);
                    }

                    newForm.UseRelativeHeight = true;
                    newForm.ExpandLastRowToFit = true;

                    // Nodes with UseNode false are skipped and add no result entry.
                    if (captureActivity.UseNode)
                    {
                        InputOutputVariables activityInputOutputVariables = new InputOutputVariables();

                        // Quick apps carry their variables on the helper, so no process lookup is
                        // done for them; other activities derive their variables from the latest
                        // process version.
                        if (captureActivity.IsQuickApp)
                        {
                            activityInputOutputVariables.InputVariables = captureActivity.InputVariables;
                            activityInputOutputVariables.OutputVariables = captureActivity.OutputVariables;
                        }
                        else
                        {
                            // The latest version is fetched first because the variable lookup
                            // below and the identity copied onto the form both read
                            // captureActivity.Process, whose Version is overwritten on the next
                            // line.
                            ProcessVersion processVersion = this.GetLatestProcessVersion(sessionId, captureActivity.Process);

                            //Update the process version
                            captureActivity.Process.Version = processVersion.LatestVersion;

                            activityInputOutputVariables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(captureActivity.Node, captureActivity.Process);

                            // Applies display properties from the version's settings XML to the
                            // derived variables; quick-app variables are used as given.
                            this.UpdateActivityVariablesDisplayProperties(activityInputOutputVariables, processVersion.BusinessProcessSettingsXmlString);
                        }

                        // Each set is checked on its own and the form is built if either passes.
                        // For example, valid inputs with invalid outputs still give a form, but
                        // the output folder and document ids are left as they were.
                        bool areInputVariablesValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityInputOutputVariables.InputVariables);
                        bool areOutputVariablesValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityInputOutputVariables.OutputVariables);

                        //Don't add a form unless the input or output variables are valid
                        if (areInputVariablesValid || areOutputVariablesValid)
                        {
                            if (areOutputVariablesValid)
                            {
                                this.outputFolderVariableId = this.GetFolderVariableIdFromVariables(activityInputOutputVariables.OutputVariables);
                                this.outputDocumentVariableId = this.GetDocumentVariableIdFromVariables(activityInputOutputVariables.OutputVariables);
                            }
                            this.currentProcessIdentity = captureActivity.Process;
                            newForm.FormGenerationSettings = new FormGenerationSettings();

                            // The form's generation settings get their own ProcessIdentity object
                            // carrying the id, name and refreshed version, rather than the
                            // helper's instance.
                            ProcessIdentity id = new ProcessIdentity();
                            id.Id = captureActivity.Process.Id;
                            id.Name = captureActivity.Process.Name;
                            id.Version = captureActivity.Process.Version;
                            newForm.FormGenerationSettings.Identity = id;

                            newForm.FormGenerationSettings.NodeIdentity = captureActivity.Node.Identity;
                            newForm.RedirectConfirmation = true;

                            // Generated name example: process "Invoices" and node "Scan", with no
                            // illegal characters, give "Invoices_Scan". A supplied form identity
                            // keeps its own name and also sets the category from CategoryIdentity.
                            if (captureActivity.FormIdentity == null)
                            {
                                newForm.FormIdentity.Name = string.Format(CultureInfo.CurrentCulture, "{0}_{1}",
                                FormConstants.RemoveIllegalCharacters(captureActivity.Process.Name, false),
                                FormConstants.RemoveIllegalCharacters(captureActivity.Node.Identity.Name, false));
                            }
                            else
                            {
                                newForm.FormIdentity.Name = captureActivity.FormIdentity.Name;
                                newForm.CategoryId = captureActivity.CategoryIdentity.Id;
                            }

                            // Defaults are applied after the name and category and before the
                            // navigation flags, so the navigation settings written below come
                            // last.
                            this.SetFormDefaults(newForm, sessionId);
                            if (buildFormData.Navigation != null)
                            {
                                newForm.UseVerticalNavigation = true;
                                newForm.VerticalNavigationMenu = buildFormData.Navigation;
                            }

                            try
                            {
                                // Builds the controls, optionally merges the result into a stored
                                // form with a tablet variant, then saves. A failure in any of the
                                // three steps is handled by the catch blocks below.
                                BuildScanActivityForm(captureActivity, newForm, activityInputOutputVariables);
                                if (buildFormData.IncludeDesktopForm == true)
                                {
                                    newForm = IncludeDesktopForm(sessionId, newForm, captureActivity);
                                }

                                this.SaveForm(sessionId, buildFormData.BuildAndRelease, newForm);
                            }
                            catch (FaultException ex)
                            {
                                //Eating up user exception errors and pushing it to build form result collection
                                if (ex.Code != null && ex.Code.Name == ErrorCode.FormAlreadyExists.ToString("d"))
                                {
                                    // A form-already-exists fault becomes a result entry, and the
                                    // loop moves on without adding an associated-file record for
                                    // this activity; any other fault is rethrown. The fault code
                                    // name is compared with the enum's decimal number text from
                                    // ToString("d").
                                    BuildFormResult buildFormResult = new BuildFormResult();

                                    // Without navigation, the stored form is looked up by the
                                    // supplied identity or, failing that, by the generated name.
                                    // Multiview builds skip the lookup and report the multiview
                                    // error.
                                    if (buildFormData.Navigation == null)
                                    {
                                        FormIdentity lookupIdentity = captureActivity.FormIdentity ?? new FormIdentity() { Name = newForm.FormIdentity.Name };
                                        Form existingForm = GetCaptureForm(sessionId, lookupIdentity);
                                        // This branch runs when the stored form has no scan
                                        // control. It uses the CaptureActivityFormAlreadyExists
                                        // message and sets DesktopFormExists from whether the
                                        // stored form's type is an MFP form type. A stored form
                                        // that already has a scan control gets the
                                        // CaptureActivityCommonFormAlreadyExists message instead.
                                        if (this.CheckIfScanActivityFormDoesntExists(existingForm))
                                        {
                                            buildFormResult.DesktopFormExists = existingForm.FormType.IsMFPFormType();
                                            buildFormResult.FormName = lookupIdentity.Name;
                                            buildFormResult.MFPFormExists = false;
                                            buildFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureActivityFormAlreadyExists), newForm.FormIdentity.Name);
                                        }
                                        else
                                        {
                                            buildFormResult.DesktopFormExists = false;
                                            buildFormResult.MFPFormExists = false;
                                            buildFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CaptureActivityCommonFormAlreadyExists), newForm.FormIdentity.Name);
                                        }
                                    }
                                    else
                                    {
                                        buildFormResult.DesktopFormExists = false;
                                        buildFormResult.MFPFormExists = false;
                                        buildFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MultiViewFormException), newForm.FormIdentity.Name);
                                    }
                                    buildFormResultCollectionArray.Add(buildFormResult);
                                    continue;
                                }
                                throw;
                            }
                            catch (UserException ex)
                            {
                                // Only DefaultFormExistWhileCreatingMFPForm becomes a result
                                // entry, carrying the exception message. Other user errors
                                // propagate and end the whole run, so later nodes are not built
                                // and no associated files are updated.
                                BuildFormResult buildFormResult = new BuildFormResult();

                                //Save the form when it is being upselled.
                                if ((ErrorCode)ex.ErrorCode == ErrorCode.DefaultFormExistWhileCreatingMFPForm)
                                {
                                    buildFormResult.ErrorMessage = ex.Message;
                                    buildFormResultCollectionArray.Add(buildFormResult);
                                    continue;
                                }
                                throw;
                            }

                            // Reached only after a successful save. It records that the saved form
                            // file, such as "Invoices_Scan.form", belongs to this node and
                            // process, using the form name as it stands after IncludeDesktopForm
                            // may have replaced the identity.
                            ProcessActivityAssociatedFile processActivity = new ProcessActivityAssociatedFile();
                            processActivity.AssociatedFile = newForm.FormIdentity.Name + ".form";
                            processActivity.ProcessActivity = new ProcessActivityIdentity()
                            {
                                ActivityName = captureActivity.Node.Identity.Name,
                                NodeId = captureActivity.Node.Identity.Id,
                                ProcessId = captureActivity.Process.Id
                            };
                            this.processActivities.Add(processActivity);
                        }
                        else
                        {
                            // Neither variable set is valid, so no form is built; the result
                            // carries the missing-resource message formatted with the process
                            // name.
                            BuildFormResult buildFormResult = new BuildFormResult();
                            string message = string.Format(CultureInfo.CurrentCulture, Agility.Common.Strings.GetString(StringName.ERROR_MISSING_RESOURCE_SCAN_CAPTURE_UI), captureActivity.Process.Name);
                            buildFormResult.ErrorMessage = message;
                            buildFormResultCollectionArray.Add(buildFormResult);
                        }
                    }
                }

                // Association runs once after the loop with every collected record, and only when
                // the request asks for it.
                if (buildFormData.UpdateAssociatedFilePath)
                {
                    //AssociatedFile is mandatory in this version
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }
            return buildFormResultCollectionArray;
        }

        /// <summary>
        /// Regenerate Form.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="form">An object of type Form.</param>
        /// <param name="regenerateFormOptions">An object of type RegenerateFormOptions.</param>
        /// <returns></returns>
        /// <exception cref="DalsaTix.Core.Forms.Exceptions.FormBuilderException">
        /// </exception>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // Snapshot of the incoming identity, taken before any rebuild and later stored as
            // SourceFormIdentity on the saved form.
            FormIdentity formIdentity = new FormIdentity()
            {
                                           Id = form.FormIdentity.Id,
                                           Name = form.FormIdentity.Name,
                                           Version = form.FormIdentity.Version,
                                       };
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            CaptureScanActivityForm newForm = new CaptureScanActivityForm();

            // Regeneration uses a request of its own: release on build, keep the form's existing
            // navigation menu and update associated files. It replaces any request given to the
            // constructor.
            this.buildFormData = new BuildScanActivityFormData();
            this.buildFormData.BuildAndRelease = true;
            this.buildFormData.Navigation = form.VerticalNavigationMenu;
            this.buildFormData.UpdateAssociatedFilePath = true;
            this.isRegenerate = true;

            if (buildFormData != null)
            {
                // A multiview form counts as the MFP form; any other form is treated as a plain
                // scan form with isMFPForm false. In both cases newForm is the caller's own form
                // object, so the rebuild changes it in place.
                bool isMFPForm = true;
                newForm = form as ScanActivityMultiviewForm;
                if (newForm == null)
                {
                    newForm = form as CaptureScanActivityForm;
                    isMFPForm = false;
                }
                // Rebuilds the activity details from the form's stored generation settings. It
                // throws MFPProcessNotAvailable when the node can no longer be found in the
                // process.
                this.currentActivity = this.GetActivityDetails(newForm);

                if (this.currentActivity.UseNode)
                {
                    // Same version refresh and variable derivation as GenerateForm's non-quick-app
                    // path; regeneration always reads variables from the process.
                    ProcessVersion processVersion = this.GetLatestProcessVersion(sessionId, this.currentActivity.Process);

                    //Update the process version
                    this.currentActivity.Process.Version = processVersion.LatestVersion;

                    InputOutputVariables activityInputOutputVariables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(this.currentActivity.Node, this.currentActivity.Process);

                    this.UpdateActivityVariablesDisplayProperties(activityInputOutputVariables, processVersion.BusinessProcessSettingsXmlString);

                    bool areInputVariablesValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityInputOutputVariables.InputVariables);
                    bool areOutputVariablesValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityInputOutputVariables.OutputVariables);

                    if (areInputVariablesValid || areOutputVariablesValid)
                    {
                        if (areOutputVariablesValid)
                        {
                            this.outputFolderVariableId = this.GetFolderVariableIdFromVariables(activityInputOutputVariables.OutputVariables);
                            this.outputDocumentVariableId = this.GetDocumentVariableIdFromVariables(activityInputOutputVariables.OutputVariables);
                        }

                        this.currentProcessIdentity = this.currentActivity.Process;
                        // Must come after currentActivity is assigned, because
                        // CheckNodeIsMFPFriendly reads it.
                        bool isMFPFriendly = CheckIsMfpFriendly(sessionId, this.currentActivity.Process);

                        // The regenerate options are applied to the form before its controls are
                        // rebuilt and before the tablet form is regenerated with the same options.
                        UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);

                        // Controls are rebuilt only when the form already holds a scan control.
                        // CreateScanActivityControl then reuses the control named
                        // "ScanActivityControl", and RemoveUnusedVariableControls is run against
                        // that control's variables view.
                        if (!this.CheckIfScanActivityFormDoesntExists(newForm))
                        {
                            this.BuildScanActivityForm(this.currentActivity, newForm, activityInputOutputVariables);
                            this.RemoveUnusedVariableControls(((CreateNewActivityScanCaptureControl)newForm.GetFormControl("ScanActivityControl")).VariablesView, newForm);
                        }

                        //Desktop
                        if (isMFPFriendly == true && isMFPForm == false && newForm.TabletForm != null)
                        {
                            // The tablet variant is regenerated only when a matching MFP-ready
                            // node exists, the form is not multiview and it already has a tablet
                            // form. In every other case the tablet form is set to null.
                            MFPScanTakeActivityFormBuilder builder = new MFPScanTakeActivityFormBuilder();
                            newForm.TabletForm = builder.RegenerateForm(newForm, regenerateFormOptions);
                            newForm.PrimaryForm = FormTargetDevice.Tablet;
                        }
                        else
                        {
                            newForm.TabletForm = null;
                        }

                        newForm.SourceFormIdentity = formIdentity;
                        newForm.IsRegenerateForm = true;

                        // Saves with the caller's release flag and options. Unlike GenerateForm,
                        // the associated-file update below also requires Release to be true.
                        this.SaveForm(sessionId, regenerateFormOptions.Release, newForm, regenerateFormOptions);

                        ProcessActivityAssociatedFile processActivity = new ProcessActivityAssociatedFile();
                        processActivity.AssociatedFile = newForm.FormIdentity.Name + ".form";
                        processActivity.ProcessActivity = new ProcessActivityIdentity()
                                                                                      {
                                                                                          ActivityName = this.currentActivity.Node.Identity.Name,
                                                                                          NodeId = this.currentActivity.Node.Identity.Id,
                                                                                          ProcessId = this.currentActivity.Process.Id
                                                                                      };
                        this.processActivities.Add(processActivity);
                    }
                    else
                    {
                        string errorString = string.Format(CultureInfo.CurrentCulture, Agility.Common.Strings.GetString(StringName.ERROR_MISSING_RESOURCE_SCAN_CAPTURE_UI), this.currentActivity.Process.Name);
                        // The failure is added to RegenerateFormsResult.Errors rather than thrown,
                        // and nothing is saved.
                        RegenerateFormsResult.Errors.Add(errorString);
                    }
                }

                if (buildFormData.UpdateAssociatedFilePath && regenerateFormOptions.Release)
                {
                    //AssociatedFile is mandatory in this version
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            // Returns the shared RegenerateFormsResult, including any error message added above.
            return RegenerateFormsResult;
        }

        /// <summary>
        /// Add Show Complete Activity property to Scan Control.
        /// </summary>
        /// <param name="form"></param>
        public override void AddShowCompleteActivityProperty(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // Uses the first ActivityScanControl on the form; a form without one cannot pass the
            // [0] index.
            CreateNewActivityScanCaptureControl newActivityScanControl = (CreateNewActivityScanCaptureControl)form.GetFormControlsBasedOnType(FormControlType.ActivityScanControl)[0];

            // ShowCompleteActivity ends up as the negation of CompleteAndTakeNext.
            if(!newActivityScanControl.CompleteAndTakeNext)
            {
                newActivityScanControl.ShowCompleteActivity = true;
            }
            else
            {
                newActivityScanControl.ShowCompleteActivity = false;
            }
        }

        #region Private Helpers

        /// <summary>
        /// AddNewCaptureFormActions
        /// </summary>
        /// <param name="form"></param>
        protected override void AddNewCaptureFormActions(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // Add capture form actions
            CommonInfo commonInfo = this.GetCommonInfo(form);

            // Apply actions to the first CaptureControl in the form
            FormControl captureControl = form.GetFormControlsBasedOnType(FormControlType.ActivityScanControl)[0];

            // Seven server actions are created from the same capture control and common info and
            // added to the form. Each is wired below to one event type through a summary that
            // carries only the action's identity.
            DotNetAction deleteDocumentsAction = this.CreateDeleteDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, deleteDocumentsAction, FormActionType.Server);

            DotNetAction rejectDocumentsAction = this.CreateRejectDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, rejectDocumentsAction, FormActionType.Server);

            DotNetAction unrejectDocumentsAction = this.CreateUnrejectDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, unrejectDocumentsAction, FormActionType.Server);

            DotNetAction mergeDocumentAction = this.CreateMergeDocumentAction(captureControl, commonInfo);
            form.Actions.Add(form, mergeDocumentAction, FormActionType.Server);

            DotNetAction mergeDocumentsAction = this.CreateMergeDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, mergeDocumentsAction, FormActionType.Server);

            DotNetAction rejectPagesAction = this.CreateRejectPagesAction(captureControl, commonInfo);
            form.Actions.Add(form, rejectPagesAction, FormActionType.Server);

            DotNetAction unrejectPagesAction = this.CreateUnrejectPagesAction(captureControl, commonInfo);
            form.Actions.Add(form, unrejectPagesAction, FormActionType.Server);

            //Hookup the formcontrol events with the actions
            FormActionSummary deleteDocumentsActionSummary = new FormActionSummary();
            // Each summary carries only the action identity; the event refers to the action
            // through it.
            deleteDocumentsActionSummary.Identity = deleteDocumentsAction.Identity;

            FormActionSummary rejectDocumentsActionSummary = new FormActionSummary();
            rejectDocumentsActionSummary.Identity = rejectDocumentsAction.Identity;

            FormActionSummary unrejectDocumentsActionSummary = new FormActionSummary();
            unrejectDocumentsActionSummary.Identity = unrejectDocumentsAction.Identity;

            FormActionSummary mergeDocumentActionSummary = new FormActionSummary();
            mergeDocumentActionSummary.Identity = mergeDocumentAction.Identity;

            FormActionSummary mergeDocumentsActionSummary = new FormActionSummary();
            mergeDocumentsActionSummary.Identity = mergeDocumentsAction.Identity;

            FormActionSummary rejectPagesActionSummary = new FormActionSummary();
            rejectPagesActionSummary.Identity = rejectPagesAction.Identity;

            FormActionSummary unrejectPagesActionSummary = new FormActionSummary();
            unrejectPagesActionSummary.Identity = unrejectPagesAction.Identity;

            captureControl.ManageNewEvents();

            foreach (FormEvent formControlEvent in captureControl.FormControlEvents)
            {
                // Event types other than these seven keep whatever actions they already had, since
                // the switch has no default case.
                switch (formControlEvent.EventType)
                {
                    case FormEventType.DeleteDocuments:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, deleteDocumentsActionSummary);
                        break;
                    case FormEventType.RejectDocuments:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, rejectDocumentsActionSummary);
                        break;
                    case FormEventType.UnrejectDocuments:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, unrejectDocumentsActionSummary);
                        break;
                    case FormEventType.MergeDocument:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, mergeDocumentActionSummary);
                        break;
                    case FormEventType.MergeDocuments:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, mergeDocumentsActionSummary);
                        break;
                    case FormEventType.RejectPages:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, rejectPagesActionSummary);
                        break;
                    case FormEventType.UnrejectPages:
                        formControlEvent.Actions.AddOrReplace(formControlEvent, unrejectPagesActionSummary);
                        break;
                }
            }
        }

        /// <summary>
        /// Update Form's actions
        /// </summary>
        /// <param name="form"></param>
        protected override void UpdateOldCaptureFormActions(Form form)
        {
            // Base updates run first, then two scan-specific actions keyed by the control's name.
            // For example, "ScanActivityControl" gives
            // "ScanActivityControlChangeDocumentTypeAction" and
            // "ScanActivityControlRotatePagesAction". A form with no capture control gets only the
            // base updates.
            base.UpdateOldCaptureFormActions(form);
            FormControl formControl = GetCaptureControl(form);
            if (formControl != null)
            {
                UpdateOldCaptureFormAction(formControl.Name + "ChangeDocumentTypeAction", form, FormEventType.ChangeDocumentType, true);
                UpdateOldCaptureFormAction(formControl.Name + "RotatePagesAction", form, FormEventType.RotatePages, false);
            }
        }

        /// <summary>
        /// Update rotate page action
        /// </summary>
        /// <param name="form"></param>
        protected override void UpdateRotatePagesAction(Form form)
        {
            // Updates only the rotate-pages action, with the same name rule and flag as
            // UpdateOldCaptureFormActions, and does not call the base method.
            FormControl formControl = GetCaptureControl(form);
            if (formControl != null)
            {
                UpdateOldCaptureFormAction(formControl.Name + "RotatePagesAction", form, FormEventType.RotatePages, false);
            }
        }

        /// <summary>
        /// Builds the activity form around its capture control, with the activity variables view
        /// and the actions that take, complete and cancel the activity.
        /// </summary>
        /// <param name="captureActivity">The activity the form is for.</param>
        /// <param name="form">The form to build.</param>
        /// <param name="variables">The activity's input and output variables.</param>
        private void BuildScanActivityForm(CaptureActivityNodeHelper captureActivity, Form form, InputOutputVariables variables)
        {
            // Order matters: the cell from PrepareCaptureActivityForm gives a new control its
            // width, the control must exist before its variables view is built, and the control is
            // placed in the cell last.
            Cell cell = this.PrepareCaptureActivityForm(form, variables);
            CreateNewActivityScanCaptureControl control = this.CreateScanActivityControl(form, cell);
            control.VariablesView = this.CreateActivityVariableCell(control.VariablesView, form.FormIdentity, control, captureActivity);
            this.AddCaptureActivityControl(form, cell, control, captureActivity.Process, ThinClientActivityType.ScanActivity);
        }

        /// <summary>
        /// Get the Atctivity Details
        /// </summary>
        /// <param name="form"></param>
        /// <returns>CaptureActivityNodeHelper</returns>
        private CaptureActivityNodeHelper GetActivityDetails(Form form)
        {
            ProcessReader reader = new ProcessReader();
            reader.GetLatestMapVersion(form.FormGenerationSettings.Identity, ProcessStatusType.Available);

            // Node and process come straight from the form's generation settings. UseNode is
            // forced to true so RegenerateForm always goes on to refresh the variables.
            CaptureActivityNodeHelper activityNodeHelper = new CaptureActivityNodeHelper();
            activityNodeHelper.UseNode = true;
            activityNodeHelper.Node = new NodeSummary();
            activityNodeHelper.Node.Identity = form.FormGenerationSettings.NodeIdentity;
            activityNodeHelper.Process = form.FormGenerationSettings.Identity;

            NodeReader nodeReader = new NodeReader();
            NodeSummary currentNode = nodeReader.GetNodeSummary(activityNodeHelper.Process, activityNodeHelper.Node.Identity.Id);

            // An Id of 0 on the returned summary is treated as the node not being found and
            // becomes a user exception.
            if (currentNode.Identity.Id == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.MFPProcessNotAvailable, null);
            }

            return activityNodeHelper;
        }

        /// <summary>
        /// Create Scan Activity Control
        /// </summary>
        /// <param name="form"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        private CreateNewActivityScanCaptureControl CreateScanActivityControl(Form form, Cell cell)
        {
            // Looking the control up by name keeps an existing control, with its settings, when a
            // form is regenerated; for that control only ManageNewEvents is called.
            FormControl formControl = form.GetFormControl("ScanActivityControl");
            if (formControl == null)
            {
                CreateNewActivityScanCaptureControl activityScanControl =
                    (CreateNewActivityScanCaptureControl) FormControlFactory.CreateControl(form.FormIdentity,
                        (short) FormControlType.ActivityScanControl, false);

                // Height is fixed at 650, and the width leaves 10 units inside the cell: a cell
                // 800 wide gives a 790-wide control.
                activityScanControl.Height = 650;
                activityScanControl.Width = cell.Width - 10;
                activityScanControl.Name = "ScanActivityControl";
                
                activityScanControl.DisplayIndex = 1;
                activityScanControl.EnableDocumentFields = true;
                activityScanControl.EnableFolderFields = true;

                //Using single view by default.
                activityScanControl.ThumbnailPanelDisplayMode = ThumbnailPanelDisplayMode.SingleView;

                activityScanControl.DocumentDisplayText = "Document";
                activityScanControl.FolderDisplayText = "Folder";
                activityScanControl.ActivityDisplayText = "Activity";
                return activityScanControl;
            }
            else
            {
                formControl.ManageNewEvents();
                return formControl as CreateNewActivityScanCaptureControl;
            }
        }

        /// <summary>
        /// IncludeDesktopForm on the same node as Mobile.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="newForm">A refernece of CreateNewActivityScanCaptureControl </param>
        /// <param name="captureActivity">An object of type CaptureActivityNodeHelper which is neccessary to fetch the form infomration and to form the formIdentity Name if not present.</param>
        /// <returns>CaptureScanActivityForm</returns>
        private CaptureScanActivityForm IncludeDesktopForm(string sessionId, CaptureScanActivityForm newForm, CaptureActivityNodeHelper captureActivity)
        {
            //Form Identity Name not present when flow is coming through activity subscription UI.
            if (captureActivity.FormIdentity == null)
            {
                // Example: process "Invoices" and node "Scan" give "Invoices_Scan_Scan", unlike
                // GenerateForm's "Invoices_Scan". The name is written onto the helper, so later
                // reads of captureActivity.FormIdentity, including the lookup in GenerateForm's
                // already-exists handler, see it.
                captureActivity.FormIdentity = new FormIdentity();
                captureActivity.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(captureActivity.Process.Name, false) + "_" + FormConstants.RemoveIllegalCharacters(captureActivity.Node.Identity.Name, false) + "_Scan";
            }

            Form activeForm = GetCaptureForm(sessionId, captureActivity.FormIdentity);
            // The merge happens only when the stored form is a scan activity form without a scan
            // control. The new form then takes the stored form's identity, category and
            // last-modified data, so it is saved under that identity, and it gains a tablet form.
            if (activeForm is CaptureScanActivityForm && this.CheckIfScanActivityFormDoesntExists(activeForm))
            {
                CaptureScanActivityForm mfpForm = activeForm as CaptureScanActivityForm;
                newForm.CategoryId = mfpForm.CategoryId;
                newForm.FormIdentity = mfpForm.FormIdentity;
                newForm.LastModifiedByUser = mfpForm.LastModifiedByUser;
                newForm.LastModifiedDateTime = mfpForm.LastModifiedDateTime;
                // A default tablet form is created first and is replaced by the stored form's own
                // tablet form when one exists.
                newForm.TabletForm = (CaptureScanActivityForm)CreateDefaultForm(activeForm.FormIdentity, FormType.CaptureActivityScan, FormTargetDevice.Tablet);
                if (mfpForm.TabletForm != null)
                {
                    newForm.TabletForm = mfpForm.TabletForm;
                }

                newForm.PrimaryForm = FormTargetDevice.Tablet;
            }

            return newForm;
        }

        /// <summary>
        /// Get the Form for corresponding identity.
        /// </summary>
        /// <param name="sessionId">A string containing valid sessionId.</param>
        /// <param name="formIdentity">An object of type FormIdentity.</param>
        /// <returns>An object of type Form.</returns>
        private Form GetCaptureForm(string sessionId, FormIdentity formIdentity)
        {
            // Clears Id on the caller's object rather than on a copy, so the helper's FormIdentity
            // loses its Id. Only the identity's other fields are sent to GetForm with an empty Id.
            formIdentity.Id = string.Empty;
            Form captureForm = null;
            // The factory sits in a using block, so it is disposed right after the single GetForm
            // call.
            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                captureForm = factory.CreateChannel().GetForm(sessionId, formIdentity, false);
            }

            return captureForm;
        }

        /// <summary>
        /// Check if the form exist for the current context or create a new one if required.
        /// </summary>
        /// <param name="captureForm">An object of type Form.</param>
        /// <returns>Returns boolean depending on whether the form is already present or create a new one if required.</returns>
        private bool CheckIfScanActivityFormDoesntExists(Form captureForm)
        {
            // Returns true for a null form or a form with no ActivityScanControl, and false only
            // when at least one exists. Callers negate it to test that a form has a scan control.
            if (captureForm != null && captureForm.GetFormControlsBasedOnType(FormControlType.ActivityScanControl).Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the current build is MFP friendly.
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <returns></returns>
        private bool CheckIsMfpFriendly(string sessionId, ProcessIdentity processIdentity)
        {
            // A null process yields false. Otherwise the method returns true at the first activity
            // node that matches the current activity and is MFP-ready.
            Process process = GetCaptureProcess(sessionId, processIdentity);
            if (process != null)
            {
                foreach (Node node in process.Nodes)
                {
                    // Nodes that are not ActivityNode are skipped.
                    ActivityNode activityNode = node as ActivityNode;
                    if (activityNode != null && CheckNodeIsMFPFriendly(activityNode))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the current node is MFP friendly. 
        /// </summary>
        /// <param name="activityNode">An object of type ActivityNode.</param>
        /// <returns>A boolean value based on whether the form type is new activity, use activity or existing activity.</returns>
        private bool CheckNodeIsMFPFriendly(ActivityNode activityNode)
        {
            // A match needs name, id and node type all to be equal; a node with the same id but a
            // different name does not match.
            if (activityNode.Identity.Name == this.currentActivity.Node.Identity.Name
                && activityNode.Identity.Id == this.currentActivity.Node.Identity.Id
                && activityNode.Identity.NodeType == this.currentActivity.Node.Identity.NodeType)
            {
                // Only Assigned, Completed and Definition count; any other MFPReady value gives
                // false.
                if (activityNode.MFPReady == MFPReady.Assigned || activityNode.MFPReady == MFPReady.Completed ||
                    activityNode.MFPReady == MFPReady.Definition)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fetch the Process from the Identity.
        /// </summary>
        /// <param name="sessionId">A string containing valid sessionId.</param>
        /// <param name="processIdentity">Object containing process identity.</param>
        /// <returns>Process found from the identity.</returns>
        private Process GetCaptureProcess(string sessionId, ProcessIdentity processIdentity)
        {
            Process captureProcess = null;
            // The factory is disposed after one GetProcess call, and the service result is
            // returned unchanged, which may be null.
            using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                captureProcess = factory.CreateChannel().GetProcess(sessionId, processIdentity, false);
            }
            return captureProcess;
        }

        #endregion
    }
}
