/*
 * Builds and regenerates document review activity forms for capture activities in business
 * processes, and binds the review control's events to code actions. GenerateForm walks every
 * activity in the build data, checks its variables and classification settings, builds the form
 * through BuildDocReviewForm, saves it and records the saved form file against the activity.
 * RegenerateForm does the same for one existing form, rebuilding its activity from the generation
 * settings that GenerateForm stored on it. Both entry points reset or overwrite the shared fields
 * processActivities, buildFormData and currentProcessIdentity, so calls on one instance replace
 * each other's state. Associated file paths are pushed to the activities only after the loop, and
 * only for forms that saved.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;

namespace DalsaTix.Core.Forms
{
    public partial class CaptureDocReviewFormBuilder : CaptureFormBuilder
    {
        /// <summary>
        /// Build input, taken from the constructor argument through an as cast, so it is null when
        /// that argument is not doc review data; GenerateForm then returns an empty result.
        /// RegenerateForm replaces it with fresh data of its own.
        /// </summary>
        private BuildDocReviewFormData buildFormData;
        /// <summary>
        /// Process of the activity whose form is about to be built; both entry points set it just
        /// before the build step.
        /// </summary>
        private ProcessIdentity currentProcessIdentity;
        /// <summary>
        /// Pairs of saved form file and activity, gathered as forms save and handed to
        /// UpdateAssociatedFileForActivity at the end. Each entry point starts a new collection, so
        /// pairs from an earlier call are not applied again.
        /// </summary>
        private Model.Processes.ProcessActivityAssociatedFileCollection processActivities;
        /// <summary>
        /// Activity rebuilt from a form's stored generation settings during regeneration.
        /// </summary>
        private CaptureActivityNodeHelper currentActivity;
        /// <summary>
        /// Set to true once RegenerateForm runs; GenerateForm leaves it unchanged.
        /// </summary>
        private bool isRegenerate = false;

        /// <summary>
        /// The as cast does not throw for other BuildFormData types; it leaves the field null and
        /// GenerateForm skips all work.
        /// </summary>
        public CaptureDocReviewFormBuilder(BuildFormData buildFormData)
        {
            this.buildFormData = buildFormData as BuildDocReviewFormData;
        }

        /// <summary>
        /// Makes at most one form per activity whose UseNode is set, and skips the others without a
        /// result entry. The returned collection holds only error entries: activities that fail
        /// validation, forward-rule failures and invalid associated files. A successful build adds
        /// nothing to it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // A new collection for each call, so only forms saved by this call update associated
            // file paths.
            processActivities = new ProcessActivityAssociatedFileCollection();
            BuildFormResultCollection buildFormResults = new BuildFormResultCollection();

            if (buildFormData != null)
            {

                foreach (CaptureActivityNodeHelper captureActivity in buildFormData.CaptureActivities)
                {

                    // When navigation is supplied, the multiview subtype replaces the plain form
                    // and takes the menu text and position. Either way the variable is typed as
                    // the base review form.
                    CaptureDocumentReviewActivityForm form = new CaptureDocumentReviewActivityForm();
                    if (buildFormData.Navigation != null)
                    {
                        form = new DocumentReviewActivityMultiviewForm(buildFormData.NavigationMenuText, buildFormData.NavigationPosition);
                    }
                    // The last row stretches to fill the height, and heights are relative, so the
                    // review control can use the space left over.
                    form.ExpandLastRowToFit = true;
                    form.UseRelativeHeight = true;

                    if (captureActivity.UseNode)
                    {
                        InputOutputVariables activityVariables = new InputOutputVariables();
                        bool isActivityValid = false;

                        // Activities that are not quick apps read their variables and settings
                        // from the latest process version. Quick apps bring their own variables
                        // and skip the classification check.
                        if (!captureActivity.IsQuickApp)
                        {
                            ProcessVersion latestVersion = GetLatestProcessVersion(sessionId, captureActivity.Process);
                            // This writes the latest version onto the caller's activity Process
                            // object, so later steps and the stored generation settings use that
                            // version.
                            captureActivity.Process.Version = latestVersion.LatestVersion;

                            activityVariables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(captureActivity.Node, captureActivity.Process);
                            // Display properties come from the business process settings XML of
                            // the same latest version.
                            UpdateActivityVariablesDisplayProperties(activityVariables, latestVersion.BusinessProcessSettingsXmlString);

                            isActivityValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityVariables.InputVariables);

                            // When a classification group level other than None is set, the
                            // activity is valid only if it has a group object or a non-empty group
                            // variable id. Example: level set, group null, variable id "" gives
                            // isActivityValid false and an error result.
                            if (isActivityValid)
                            {
                                DocumentReviewCaptureActivitySettings captureSettings = GetCaptureActivitySettings(sessionId, captureActivity.Node, captureActivity.Process) as DocumentReviewCaptureActivitySettings;
                                if (captureSettings.ClassificationGroupLevel != ClassificationGroupLevel.None)
                                {
                                    isActivityValid = captureSettings.ClassificationGroup != null || !string.IsNullOrEmpty(captureSettings.ClassificationGroupVarId);
                                }
                            }
                        }
                        else
                        {
                            // Quick-app variables are used as supplied, with no server lookup.
                            activityVariables.InputVariables = captureActivity.InputVariables;
                            activityVariables.OutputVariables = captureActivity.OutputVariables;

                            isActivityValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityVariables.InputVariables);
                        }

                        if (isActivityValid)
                        {
                            // Set before BuildDocReviewForm, so the process is current while this
                            // form is built.
                            currentProcessIdentity = captureActivity.Process;
                            form.FormGenerationSettings = new FormGenerationSettings();
                            // A new identity with Id, Name and Version copied in, so the stored
                            // settings do not share the activity's Process object.
                            // GetActivityDetails reads these settings and NodeIdentity back when
                            // the form is regenerated.
                            ProcessIdentity processInfo = new ProcessIdentity();
                            processInfo.Id = captureActivity.Process.Id;
                            processInfo.Name = captureActivity.Process.Name;
                            processInfo.Version = captureActivity.Process.Version;
                            form.FormGenerationSettings.Identity = processInfo;
                            form.FormGenerationSettings.NodeIdentity = captureActivity.Node.Identity;
                            form.RedirectConfirmation = true;
                            // With no form identity supplied, the name joins the process name and
                            // node name with an underscore after illegal characters are removed.
                            // Process "Claims" and node "Review" give "Claims_Review". Otherwise
                            // the given name and category id are used, so CategoryIdentity must
                            // then be non-null.
                            if (captureActivity.FormIdentity == null)
                            {
                                form.FormIdentity.Name = string.Format(CultureInfo.CurrentCulture, "{0}_{1}", FormConstants.RemoveIllegalCharacters(captureActivity.Process.Name, false), FormConstants.RemoveIllegalCharacters(captureActivity.Node.Identity.Name, false));
                            }
                            else
                            {
                                form.FormIdentity.Name = captureActivity.FormIdentity.Name;
                                form.CategoryId = captureActivity.CategoryIdentity.Id;
                            }

                            // Defaults are applied before the quick-app block, so a quick app's
                            // Id, Version and Name replace whatever SetFormDefaults set.
                            SetFormDefaults(form, sessionId);
                            if (captureActivity.IsQuickApp && captureActivity.FormIdentity != null)
                            {
                                // This is written on the caller's form identity, not on the new
                                // form.
                                captureActivity.FormIdentity.AutomaticallyPopulate = false;
                                // Id and Version are copied only together and only when an Id is
                                // present. A blank name keeps the name chosen above.
                                if (!string.IsNullOrWhiteSpace(captureActivity.FormIdentity.Id))
                                {
                                    form.FormIdentity.Id = captureActivity.FormIdentity.Id;
                                    form.FormIdentity.Version = captureActivity.FormIdentity.Version;
                                }
                                if (!string.IsNullOrWhiteSpace(captureActivity.FormIdentity.Name))
                                {
                                    form.FormIdentity.Name = captureActivity.FormIdentity.Name;
                                }
                            }
                            // Navigation is set after defaults, so the supplied menu is the one
                            // the form keeps.
                            if (buildFormData.Navigation != null)
                            {
                                form.UseVerticalNavigation = true;
                                form.VerticalNavigationMenu = buildFormData.Navigation;
                            }

                            // Build and save share one try block. The two handled failures become
                            // an error entry for this form, and continue skips recording its file
                            // so the loop moves on to the next activity. Any other exception
                            // leaves the method, so the associated file update at the end does not
                            // run.
                            try
                            {
                                BuildDocReviewForm(captureActivity, form, activityVariables);
                                SaveForm(sessionId, buildFormData.BuildAndRelease, form);
                            }
                            catch (FaultException faultException)
                            {
                                BuildFormResult buildFormResult = new BuildFormResult();
                                // The fault code name is compared with the error code's number
                                // written as a decimal string. A null Code falls through to
                                // rethrow.
                                if (faultException.Code != null && faultException.Code.Name == ((int)ErrorCode.RelatedUsersNotFound).ToString("d"))
                                {
                                    // The message names the form, using the name chosen above.
                                    buildFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NoFormsDueToForwardRule), form.FormIdentity.Name);
                                    buildFormResults.Add(buildFormResult);
                                    continue;
                                }
                                throw;
                            }
                            catch (UserException userException)
                            {
                                BuildFormResult buildFormResult = new BuildFormResult();
                                // Only InvalidAssociatedFile is turned into a result, and it keeps
                                // the exception's own message.
                                if (userException.ErrorCode == ErrorCode.InvalidAssociatedFile)
                                {
                                    buildFormResult.ErrorMessage = userException.Message;
                                    buildFormResults.Add(buildFormResult);
                                    continue;
                                }
                                throw;
                            }

                            // Reached only after a successful save. It records "<form name>.form"
                            // against the activity's node name, node id and process id.
                            Model.Processes.ProcessActivityAssociatedFile processActivity = new Model.Processes.ProcessActivityAssociatedFile();
                            processActivity.AssociatedFile = form.FormIdentity.Name + ".form";
                            processActivity.ProcessActivity = new Model.Activities.ProcessActivityIdentity() { ActivityName = captureActivity.Node.Identity.Name, NodeId = captureActivity.Node.Identity.Id, ProcessId = captureActivity.Process.Id };
                            processActivities.Add(processActivity);

                        }
                        else
                        {
                            // Failed variable or classification checks both end here, with a
                            // message that names the process.
                            BuildFormResult buildFormResult = new BuildFormResult();
                            string errorMessage = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.AreNotValidInputVariablesErrorMessage), captureActivity.Process.Name);
                            buildFormResult.ErrorMessage = errorMessage;
                            buildFormResults.Add(buildFormResult);
                        }
                    }
                }
                // Runs once, after all activities, with only the pairs from forms that saved.
                if (buildFormData.UpdateAssociatedFilePath)
                {
                    UpdateAssociatedFileForActivity(sessionId, processActivities);
                }
            }
            return buildFormResults;
        }

        /// <summary>
        /// Rebuilds one existing review form from its stored generation settings and saves it under
        /// regenerateFormOptions. Validation failures are added to RegenerateFormsResult.Errors,
        /// which is also what is returned. The data object check and GetActivityDetails throw
        /// instead.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // The form's Id, Name and Version are copied before rebuilding and attached as
            // SourceFormIdentity just before saving.
            FormIdentity sourceForm = new()
            {
                Id = form.FormIdentity.Id,
                Name = form.FormIdentity.Name,
                Version = form.FormIdentity.Version
            };

            // Started fresh so the release step at the end applies only this form's pair.
            processActivities = new ProcessActivityAssociatedFileCollection();
            CaptureDocumentReviewActivityForm captureDocumentReviewActivityForm = new CaptureDocumentReviewActivityForm();

            // New build data replaces whatever the constructor set. UpdateAssociatedFilePath is
            // true here, but the update below also needs regenerateFormOptions.Release.
            buildFormData = new BuildDocReviewFormData();
            buildFormData.BuildAndRelease = true;
            buildFormData.Navigation = form.VerticalNavigationMenu;
            buildFormData.UpdateAssociatedFilePath = true;
            isRegenerate = true;

            if (buildFormData != null)
            {
                // The multiview type is tried first and the plain review type second, so either
                // kind of saved form is accepted in the same variable.
                captureDocumentReviewActivityForm = form as DocumentReviewActivityMultiviewForm;
                captureDocumentReviewActivityForm ??= form as CaptureDocumentReviewActivityForm;

                // Throws FormActivityDoesNotExist when the stored node can no longer be found in
                // the process.
                currentActivity = GetActivityDetails(captureDocumentReviewActivityForm);

                // GetActivityDetails sets UseNode to true, so this branch runs whenever that call
                // returns.
                if (currentActivity.UseNode)
                {
                    ProcessVersion latestVersion = GetLatestProcessVersion(sessionId, currentActivity.Process);

                    // As in GenerateForm, the activity's process is pinned to the latest version
                    // before its variables and settings are read.
                    currentActivity.Process.Version = latestVersion.LatestVersion;

                    InputOutputVariables activityVariables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(currentActivity.Node, currentActivity.Process);

                    // Collects the input and output variables whose type is capture document.
                    List<Variable> var_in = activityVariables.InputVariables.FindAll(vars => vars.VariableType == DalsaTix.Core.Model.Enumerations.VariableType.CaptureDocumentVariableDataTypeId);
                    List<Variable> var_out = activityVariables.OutputVariables.FindAll(vars => vars.VariableType == DalsaTix.Core.Model.Enumerations.VariableType.CaptureDocumentVariableDataTypeId);

                    DataObjectFormBuilder dataObjectFormBuilder = new DataObjectFormBuilder();

                    FormActionCollection unusedDataObjectFormActions = dataObjectFormBuilder.FindUnusedDataObjectActions(form);

                    // Regeneration is refused when the activity has any capture-document variable
                    // in or out, or the form has unused data object actions. Example: one
                    // capture-document input variable throws DOMustBeSetAsVariableType and nothing
                    // is saved.
                    if (((var_in != null) && (var_in.Count > 0)) || ((var_out != null) && (var_out.Count > 0)) || ((unusedDataObjectFormActions != null) && (unusedDataObjectFormActions.Count > 0)))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.DOMustBeSetAsVariableType, null, (object)form.FormIdentity.Name);
                    }

                    // Display properties and validation run only after the data object check
                    // passes. From here the steps follow the order used by GenerateForm.
                    UpdateActivityVariablesDisplayProperties(activityVariables, latestVersion.BusinessProcessSettingsXmlString);

                    bool isActivityValid = CaptureFormVariableHelper.AreActivityVariablesValid(activityVariables.InputVariables);

                    if (isActivityValid)
                    {
                        DocumentReviewCaptureActivitySettings captureSettings = GetCaptureActivitySettings(sessionId, currentActivity.Node, currentActivity.Process) as DocumentReviewCaptureActivitySettings;
                        if (captureSettings.ClassificationGroupLevel != ClassificationGroupLevel.None)
                        {
                            isActivityValid = captureSettings.ClassificationGroup != null || !string.IsNullOrEmpty(captureSettings.ClassificationGroupVarId);
                        }
                        if (isActivityValid)
                        {
                            currentProcessIdentity = currentActivity.Process;
                            // The regenerate options are applied to the form before the build, so
                            // BuildDocReviewForm works on the updated form.
                            UpdateFormUsingRegenerateOptions(captureDocumentReviewActivityForm, regenerateFormOptions);
                            BuildDocReviewForm(currentActivity, captureDocumentReviewActivityForm, activityVariables);
                            // After the build, controls for variables that are no longer in the
                            // review control's VariablesView are removed. The control is found by
                            // the name that CreateDocumentReviewControl gives it.
                            RemoveUnusedVariableControls((captureDocumentReviewActivityForm.GetFormControl("DocumentReviewControl") as DocumentReviewCaptureControl).VariablesView, captureDocumentReviewActivityForm);

                            // The source identity and regenerate flag are set before SaveForm, so
                            // the save receives them.
                            captureDocumentReviewActivityForm.SourceFormIdentity = sourceForm;
                            captureDocumentReviewActivityForm.IsRegenerateForm = true;

                            // Release comes from the options, not from
                            // buildFormData.BuildAndRelease.
                            SaveForm(sessionId, regenerateFormOptions.Release, captureDocumentReviewActivityForm, regenerateFormOptions);

                            // Same file record as in GenerateForm, built from the reconstructed
                            // activity.
                            Model.Processes.ProcessActivityAssociatedFile processActivity = new Model.Processes.ProcessActivityAssociatedFile();
                            processActivity.AssociatedFile = captureDocumentReviewActivityForm.FormIdentity.Name + ".form";
                            processActivity.ProcessActivity = new Model.Activities.ProcessActivityIdentity() { ActivityName = currentActivity.Node.Identity.Name, NodeId = currentActivity.Node.Identity.Id, ProcessId = currentActivity.Process.Id };
                            processActivities.Add(processActivity);

                        }
                        else
                        {
                            // Classification check failed: same message as for invalid input
                            // variables.
                            string errorMessage = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.AreNotValidInputVariablesErrorMessage), currentActivity.Process.Name);
                            RegenerateFormsResult.Errors.Add(errorMessage);
                        }
                    }
                    else
                    {
                        // Input variables failed validation.
                        string errorMessage = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.AreNotValidInputVariablesErrorMessage), currentActivity.Process.Name);
                        RegenerateFormsResult.Errors.Add(errorMessage);
                    }
                }

                // Associated files are updated only when the form is released.
                if (buildFormData.UpdateAssociatedFilePath && regenerateFormOptions.Release)
                {
                    UpdateAssociatedFileForActivity(sessionId, processActivities);
                }
            }

            return RegenerateFormsResult;
        }

        /// <summary>
        /// Sets the first document review control's ShowCompleteActivity to the inverse of
        /// TakeNextActivity. TakeNextActivity true gives false, and false gives true. The form must
        /// hold at least one such control, or the index fails.
        /// </summary>
        public override void AddShowCompleteActivityProperty(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            DocumentReviewCaptureControl documentReviewFormControl = ((List<FormControl>)form.GetFormControlsBasedOnType(FormControlType.DocumentReviewCaptureControl))[0] as DocumentReviewCaptureControl;
            if (!documentReviewFormControl.TakeNextActivity)
            {
                documentReviewFormControl.ShowCompleteActivity = true;
            }
            else
            {
                documentReviewFormControl.ShowCompleteActivity = false;
            }
        }

        /// <summary>
        /// Creates seven code actions for the review control: delete, reject and unreject
        /// documents, merge one document, merge documents, and reject and unreject pages. Each is
        /// added to the form, and then bound by identity to the control event of the matching type.
        /// </summary>
        protected override void AddNewCaptureFormActions(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);


            CommonInfo commonInfo = GetCommonInfo(form);
            // Uses the first control of the review type, so at least one must exist.
            FormControl formControl = ((List<FormControl>)form.GetFormControlsBasedOnType(FormControlType.DocumentReviewCaptureControl))[0];




            // Delete Document
            DotNetAction deleteReleasedDocumentsFormAction = CreateDeleteDocumentsAction(formControl, commonInfo);
            // Each action is added to the form before its summary is built from its Identity
            // below.
            form.Actions.Add(form, deleteReleasedDocumentsFormAction, FormActionType.Code);

            // Reject Document
            DotNetAction rejectFormDocumentsFormAction = CreateRejectDocumentsAction(formControl, commonInfo);
            form.Actions.Add(form, rejectFormDocumentsFormAction, FormActionType.Code);

            // Unreject document
            DotNetAction unrejectFormDocumentsFormAction = CreateUnrejectDocumentsAction(formControl, commonInfo);
            form.Actions.Add(form, unrejectFormDocumentsFormAction, FormActionType.Code);




            DotNetAction mergeDocumentFormAction = CreateMergeDocumentAction(formControl, commonInfo);
            form.Actions.Add(form, mergeDocumentFormAction, FormActionType.Code);

            DotNetAction mergeDocumentsFormAction = CreateMergeDocumentsAction(formControl, commonInfo);
            form.Actions.Add(form, mergeDocumentsFormAction, FormActionType.Code);

            DotNetAction rejectPagesFormAction = CreateRejectPagesAction(formControl, commonInfo);
            form.Actions.Add(form, rejectPagesFormAction, FormActionType.Code);

            DotNetAction unrejectPagesFormAction = CreateUnrejectPagesAction(formControl, commonInfo);
            form.Actions.Add(form, unrejectPagesFormAction, FormActionType.Code);


            // make actions easier to call
            FormActionSummary deleteActionSummary = new FormActionSummary();
            deleteActionSummary.Identity = deleteReleasedDocumentsFormAction.Identity;

            FormActionSummary rejectActionSummary = new FormActionSummary();
            rejectActionSummary.Identity = rejectFormDocumentsFormAction.Identity;

            FormActionSummary unrejectActionSummary = new FormActionSummary();
            unrejectActionSummary.Identity = unrejectFormDocumentsFormAction.Identity;

            FormActionSummary mergeDocumentActionSummary = new FormActionSummary();
            mergeDocumentActionSummary.Identity = mergeDocumentFormAction.Identity;

            FormActionSummary mergeDocumentsActionSummary = new FormActionSummary();
            mergeDocumentsActionSummary.Identity = mergeDocumentsFormAction.Identity;

            FormActionSummary rejectPagesActionSummary = new FormActionSummary();
            rejectPagesActionSummary.Identity = rejectPagesFormAction.Identity;

            FormActionSummary unrejectPagesActionSummary = new FormActionSummary();
            unrejectPagesActionSummary.Identity = unrejectPagesFormAction.Identity;




            // ManageNewEvents runs before the loop, so the loop sees the control's event list as
            // that call leaves it.
            DocumentReviewCaptureControl captureControl = (DocumentReviewCaptureControl)formControl;
            captureControl.ManageNewEvents();
            foreach (FormEvent formEvent in captureControl.FormControlEvents)
            {
                // Each event of a handled type gets its summary through AddOrReplace. Events of
                // other types are left unchanged.
                switch (formEvent.EventType)
                {
                    case FormEventType.DocumentReviewDeleteDocumentsAction:
                        formEvent.Actions.AddOrReplace(formEvent, deleteActionSummary);
                        break;
                    case FormEventType.DocumentReviewRejectDocumentsAction:
                        formEvent.Actions.AddOrReplace(formEvent, rejectActionSummary);
                        break;
                    case FormEventType.DocumentReviewUnrejectDocumentsAction:
                        formEvent.Actions.AddOrReplace(formEvent, unrejectActionSummary);
                        break;


                    case FormEventType.DocReviewMergeDocumentAction:
                        formEvent.Actions.AddOrReplace(formEvent, mergeDocumentActionSummary);
                        break;
                    case FormEventType.DocReviewMergeDocumentsAction:
                        formEvent.Actions.AddOrReplace(formEvent, mergeDocumentsActionSummary);
                        break;
                    case FormEventType.DocReviewRejectPagesAction:
                        formEvent.Actions.AddOrReplace(formEvent, rejectPagesActionSummary);
                        break;
                    case FormEventType.DocReviewUnrejectPageAction:
                        formEvent.Actions.AddOrReplace(formEvent, unrejectPagesActionSummary);
                        break;
                    // Rotate pages events get no action here. Their action is updated through
                    // UpdateRotatePagesAction and UpdateOldCaptureFormActions.
                    case FormEventType.DocReviewRotatePagesAction:

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Runs the base update first, then refreshes two actions whose names are the control name
        /// plus a suffix. A control named "DocumentReviewControl" gives
        /// "DocumentReviewControlChangeDocumentTypeAction". Nothing more happens when the form has
        /// no capture control.
        /// </summary>
        protected override void UpdateOldCaptureFormActions(Form form)
        {
            base.UpdateOldCaptureFormActions(form);
            FormControl formControl = GetCaptureControl(form);

            if (formControl != null)
            {
                UpdateOldCaptureFormAction(formControl.Name + "ChangeDocumentTypeAction", form, FormEventType.ChangeDocumentTypeAction, true);
                //Dont remove rotate pages output variable
                UpdateOldCaptureFormAction(formControl.Name + "RotatePagesAction", form, FormEventType.RotatePagesAction, false);
            }
        }
        /// <summary>
        /// Updates only the rotate pages action. Unlike UpdateOldCaptureFormActions it does not
        /// call the base method.
        /// </summary>
        protected override void UpdateRotatePagesAction(Form form)
        {
            FormControl formControl = GetCaptureControl(form);

            if (formControl != null)
            {
                UpdateOldCaptureFormAction(formControl.Name + "RotatePagesAction", form, FormEventType.RotatePagesAction, false);
            }
        }

        /// <summary>
        /// Builds the activity form around its capture control, with the activity variables view
        /// and the actions that take, complete and cancel the activity.
        /// </summary>
        /// <param name="captureActivity">The activity the form is for.</param>
        /// <param name="form">The form to build.</param>
        /// <param name="variables">The activity's input and output variables.</param>
        private void BuildDocReviewForm(CaptureActivityNodeHelper captureActivity, Form form, InputOutputVariables variables)
        {
            // The cell comes first because the new control's width is taken from it. The variables
            // view is filled before the control is added to the form.
            Cell cell = this.PrepareCaptureActivityForm(form, variables);
            DocumentReviewCaptureControl control = this.CreateDocumentReviewControl(form, cell);
            control.VariablesView = this.CreateActivityVariableCell(control.VariablesView, form.FormIdentity, control, captureActivity);
            this.AddCaptureActivityControl(form, cell, control, captureActivity.Process, ThinClientActivityType.DocumentReviewActivity);
        }

        /// <summary>
        /// Gets the activity the form is being built for.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>The activity.</returns>
        private CaptureActivityNodeHelper GetActivityDetails(Form form)
        {
            ProcessReader processReader = new ProcessReader();
            processReader.GetLatestMapVersion(form.FormGenerationSettings.Identity, Model.Enumerations.ProcessStatusType.Staged);

            // The activity is rebuilt from the process and node identities stored in the form's
            // generation settings. It keeps the stored node identity, not the one fetched below.
            CaptureActivityNodeHelper captureServiceActivityNode = new CaptureActivityNodeHelper();
            captureServiceActivityNode.UseNode = true;
            captureServiceActivityNode.Node = new Model.Nodes.NodeSummary();
            captureServiceActivityNode.Node.Identity = form.FormGenerationSettings.NodeIdentity;
            captureServiceActivityNode.Process = form.FormGenerationSettings.Identity;
            NodeReader nodeReader = new NodeReader();
            // The fetched node is used only to check that the node still exists. An identity id of
            // 0 means it was not found.
            Model.Nodes.NodeSummary node = nodeReader.GetNodeSummary(captureServiceActivityNode.Process, captureServiceActivityNode.Node.Identity.Id);
            if (node.Identity.Id == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.FormActivityDoesNotExist, null);
            }

            return captureServiceActivityNode;
        }

        /// <summary>
        /// Creates the document review control.
        /// </summary>
        /// <param name="form">The document review form.</param>
        /// <param name="cell">The cell that will hold the control.</param>
        /// <returns>The document review control.</returns>

        private DocumentReviewCaptureControl CreateDocumentReviewControl(Form form, Cell cell)
        {
            // An existing control named "DocumentReviewControl" is reused, which keeps its
            // settings on regeneration, and only its events are refreshed. Otherwise a new control
            // is made with height 650 and a width 10 less than the cell's, so an 800 wide cell
            // gives 790.
            FormControl formControl = form.GetFormControl("DocumentReviewControl");

            if (formControl == null)
            {
                DocumentReviewCaptureControl documentReviewControl = FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.DocumentReviewCaptureControl, false) as DocumentReviewCaptureControl;
                documentReviewControl.Height = 650d;
                documentReviewControl.Width = cell.Width - 10d;
                documentReviewControl.Name = "DocumentReviewControl";
                documentReviewControl.DisplayIndex = 1;
                //set disable UI fields
                documentReviewControl.EnableDocumentFields = false;
                documentReviewControl.EnableFolderFields = false;
                documentReviewControl.DocumentDisplayText = "Document";
                documentReviewControl.FolderDisplayText = "Folder";
                documentReviewControl.ActivityDisplayText = "Activity";
                documentReviewControl.ThumbnailPanelDisplayMode = ThumbnailPanelDisplayMode.AboveDefaultWhenVerticalDocPanel;
                return documentReviewControl;
            }
            else
            {
                formControl.ManageNewEvents();
                return formControl as DocumentReviewCaptureControl;
            }
        }
    }
}
