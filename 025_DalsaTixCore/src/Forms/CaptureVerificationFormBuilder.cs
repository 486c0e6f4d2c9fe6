/*
 * Builds and regenerates verification-capture activity forms. GenerateForm walks each activity
 * node in the build data and resolves its input and output variables, directly for quick apps and
 * otherwise from the latest process version and its settings. It then builds a form around a
 * verification capture control, saves it and records the form file against the activity.
 * RegenerateForm does the same for one existing form, recovering the activity from the form's
 * generation settings. Both paths reset and then fill shared instance fields, so the completion
 * flag must be set before BuildVerificationForm reads it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Common.Constants;

namespace DalsaTix.Core.Forms
{ 
    public partial class CaptureVerificationFormBuilder : CaptureFormBuilder
    {
        /// <summary>
        /// Null when the constructor received anything other than BuildVerificationFormData, in
        /// which case GenerateForm builds nothing and returns an empty collection.
        /// </summary>
        private BuildVerificationFormData buildFormData;
        /// <summary>
        /// Set to the activity's process just before each form is built.
        /// </summary>
        private ProcessIdentity currentProcessIdentity;
        /// <summary>
        /// Collects form-file-to-activity links for every form saved in one call. It is recreated
        /// at the start of each call and sent in one batch at the end.
        /// </summary>
        private ProcessActivityAssociatedFileCollection processActivities;
        private CaptureActivityNodeHelper currentActivity;
        /// <summary>
        /// Copied from the activity's verification settings and read by BuildVerificationForm.
        /// Quick-app nodes do not set it, so they keep whatever value an earlier node or call left.
        /// </summary>
        private bool completeActivityWithInvalidFields;
        private bool isRegenerate;

        #region Constructors

        /// <summary>
        /// The `as` cast means a wrong subtype or null yields a null field rather than an
        /// exception.
        /// </summary>
        public CaptureVerificationFormBuilder(BuildFormData buildFormData)
        {
            this.buildFormData = buildFormData as BuildVerificationFormData;
        }

        #endregion

        #region GenerateForm Methods
        /// <summary>
        /// Only failures produce entries in the returned collection, one per failed node. A
        /// successful node adds nothing, and nodes with UseNode false are skipped without any
        /// entry. FaultException and UserException cases other than the two handled below propagate
        /// and stop the remaining nodes.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Recreated per call so links recorded by a previous call are not sent again.
            processActivities = new ProcessActivityAssociatedFileCollection();
            BuildFormResultCollection results = new BuildFormResultCollection();

            if (this.buildFormData != null)
            {
                foreach (CaptureActivityNodeHelper captureActivity in this.buildFormData.Nodes)
                {
                    CaptureVerificationActivityForm form = new CaptureVerificationActivityForm();
                    // A navigation menu switches to the multiview form type, which carries the
                    // menu text and position.
                    if (this.buildFormData.Navigation != null)
                    {
                        form = new VerificationActivityMultiviewForm(buildFormData.NavigationMenuText, buildFormData.NavigationPosition);
                    }
                    form.ExpandLastRowToFit = true;
                    form.UseRelativeHeight = true;

                    bool variablesAreValid = false;

                    // Nodes not marked for use produce neither a form nor a result entry.
                    if (captureActivity.UseNode)
                    {
                        this.Variables = new InputOutputVariables();

                        // Quick-app nodes already carry their variables, so no process lookup or
                        // activity settings read is done.
                        if (captureActivity.IsQuickApp)
                        {
                            this.Variables.InputVariables = captureActivity.InputVariables;
                            this.Variables.OutputVariables = captureActivity.OutputVariables;

                            variablesAreValid = CaptureFormVariableHelper.AreActivityVariablesValid(this.Variables.InputVariables);
                        }
                        else
                        {   // Check to ensure process exists
                            // The node's process identity is moved to the latest version, so the
                            // variable lookup and the identity copied into the form settings both
                            // use that version.
                            ProcessVersion versionInfo = base.GetLatestProcessVersion(sessionId, captureActivity.Process);
                            captureActivity.Process.Version = versionInfo.LatestVersion;
                            this.Variables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(captureActivity.Node, captureActivity.Process);
                            // Update activity variables with display metadata from process settings
                            UpdateActivityVariablesDisplayProperties(Variables, versionInfo.BusinessProcessSettingsXmlString);

                            // Only input variables are validated. An invalid set leads to the
                            // error entry in the else branch below.
                            variablesAreValid = CaptureFormVariableHelper.AreActivityVariablesValid(this.Variables.InputVariables);
                            if (variablesAreValid)
                            {
                                VerificationCaptureActivitySettings vSettings = null;
                                vSettings = this.GetCaptureActivitySettings(sessionId, captureActivity.Node, captureActivity.Process) as VerificationCaptureActivitySettings;
                                completeActivityWithInvalidFields = vSettings.AllowCompleteActivityWithInvalidFields;
                            }
                        }

                        if (variablesAreValid)
                        {
                            // Assigned only once the variables are valid, so a failing node does
                            // not change it.
                            currentProcessIdentity = captureActivity.Process;
                            form.FormGenerationSettings = new FormGenerationSettings();

                            // A separate identity object is built for the form settings from the
                            // process's id, name and version.
                            var processIdentity = new ProcessIdentity();
                            processIdentity.Id = captureActivity.Process.Id;
                            processIdentity.Name = captureActivity.Process.Name;
                            processIdentity.Version = captureActivity.Process.Version;

                            form.FormGenerationSettings.Identity = processIdentity;
                            form.FormGenerationSettings.NodeIdentity = captureActivity.Node.Identity;

                            form.RedirectConfirmation = true;

                            // Without an explicit form identity, the name is the process name and
                            // node name joined by an underscore after illegal characters are
                            // removed. For example, process "P" and node "N" give "P_N". A
                            // supplied identity also requires CategoryIdentity to be present,
                            // since its Id is read unconditionally.
                            if (captureActivity.FormIdentity == null)
                            {
                                form.FormIdentity.Name = String.Format(CultureInfo.CurrentCulture, "{0}_{1}",
                                                                FormConstants.RemoveIllegalCharacters(captureActivity.Process.Name, false),
                                                                FormConstants.RemoveIllegalCharacters(captureActivity.Node.Identity.Name, false));
                            }
                            else
                            {
                                form.FormIdentity.Name = captureActivity.FormIdentity.Name;
                                form.CategoryId = captureActivity.CategoryIdentity.Id;
                            }

                            // Defaults are applied before the navigation settings below, so those
                            // two values are the ones the form ends with.
                            this.SetFormDefaults(form, sessionId);
                            
                            if (this.buildFormData.Navigation != null) 
                            {
                                form.UseVerticalNavigation = true;
                                form.VerticalNavigationMenu = this.buildFormData.Navigation;
                            }

                            // Building and saving share one try block, so a failure in either
                            // skips the association step below. No link is recorded for a form
                            // that was not saved.
                            try
                            {
                                this.BuildVerificationForm(captureActivity, form, this.Variables);
                                this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, form);
                            }
                            catch (FaultException ex)
                            {
                                // Check to ensure overwrite is not needed
                                BuildFormResult result = new BuildFormResult();
                                // The fault code name is compared with the decimal value of the
                                // enum ("d" format). A fault named with the enum's text name would
                                // not match and would be rethrown.
                                if (ex.Code != null && ex.Code.Name == (ErrorCode.FormAlreadyExists).ToString("d"))
                                {
                                    // The existing form name is placed into the error text.
                                    // Continuing moves on to the next node instead of aborting the
                                    // whole build.
                                    result.ErrorMessage = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FormAlreadyExistsWithName), form.FormIdentity.Name);
                                    results.Add(result);
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }
                            catch (UserException ex)
                            {
                                BuildFormResult result = new BuildFormResult();
                                // Only the anonymous-accessor error is turned into a per-node
                                // message. Every other UserException is rethrown.
                                if (ex.ErrorCode == ErrorCode.AnonymousUsersAsFormAccessorsNotAllowed)
                                {
                                    result.ErrorMessage = ex.Message;
                                    results.Add(result);
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            ProcessActivityAssociatedFile processActivity = new ProcessActivityAssociatedFile();
                            // The associated file is the form name with ".form" appended, matching
                            // the name saved above.
                            processActivity.AssociatedFile = form.FormIdentity.Name + ".form";
                            processActivity.ProcessActivity = new ProcessActivityIdentity { ActivityName = captureActivity.Node.Identity.Name, NodeId = captureActivity.Node.Identity.Id, ProcessId = captureActivity.Process.Id };

                            this.processActivities.Add(processActivity);

                        }
                        else
                        {
                            BuildFormResult result = new BuildFormResult();
                            // The message is formatted with the current culture, while the
                            // already-exists message above uses the invariant culture.
                            string error = String.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.CaptureFormInvalidProperties), captureActivity.Process.Name);
                            result.ErrorMessage = error;
                            results.Add(result);
                        }
                    }
                }

                // Associations are sent once, after all nodes, and only for forms that were saved
                // successfully.
                if (this.buildFormData.UpdateAssociatedFilePath)
                {
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            return results;
        }
        /// <summary>
        /// Rebuilds one existing form in place against the latest version of its process and saves
        /// it with the caller's options. Errors go into RegenerateFormsResult.Errors, and that
        /// result object is returned. The build data passed to the constructor is replaced here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification="Ok")]
        public override RegenerateFormsResult RegenerateForm(String sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // The identity is captured before rebuilding and saving, and later becomes the saved
            // form's SourceFormIdentity.
            var formIdentity = new FormIdentity { Id = form.FormIdentity.Id, Name = form.FormIdentity.Name, Version = form.FormIdentity.Version };
            this.processActivities = new ProcessActivityAssociatedFileCollection();

            CaptureVerificationActivityForm captureForm = new CaptureVerificationActivityForm();
            // Fresh build data always has UpdateAssociatedFilePath set, so whether associations
            // are sent depends only on regenerateFormOptions.Release.
            this.buildFormData = new BuildVerificationFormData();
            this.buildFormData.BuildAndRelease = true;
            this.buildFormData.Navigation = form.VerticalNavigationMenu;
            this.buildFormData.UpdateAssociatedFilePath = true;
            this.isRegenerate = true;

            if (this.buildFormData != null)
            {
                // The multiview subtype is tried first, then the plain verification form type.
                captureForm = form as VerificationActivityMultiviewForm;
                if (captureForm == null)
                {
                    captureForm = form as CaptureVerificationActivityForm;
                }

                // Reconstructs the activity node from the form's stored process and node
                // identities. It throws a user exception when the node cannot be found.
                currentActivity = GetActivityDetails(captureForm);

                // GetActivityDetails always sets UseNode to true, so this branch runs whenever it
                // returns.
                if (currentActivity.UseNode)
                {   
                    // Check to ensure process exists
                    ProcessVersion versionInfo = base.GetLatestProcessVersion(sessionId, currentActivity.Process);
                    currentActivity.Process.Version = versionInfo.LatestVersion;
                    var captureActivityVariables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(currentActivity.Node, currentActivity.Process);

                    // Update activity variables with display metadata from process settings
                    UpdateActivityVariablesDisplayProperties(captureActivityVariables, versionInfo.BusinessProcessSettingsXmlString);

                    // The same validation as in GenerateForm. Invalid variables add an error
                    // string instead of throwing.
                    bool variablesAreValid = CaptureFormVariableHelper.AreActivityVariablesValid(captureActivityVariables.InputVariables);

                    // Get Old Activity Settings
                    VerificationCaptureActivitySettings settings = null;
                    if (variablesAreValid)
                    {
                        settings = this.GetCaptureActivitySettings(sessionId, currentActivity.Node, currentActivity.Process) as VerificationCaptureActivitySettings;
                        completeActivityWithInvalidFields = settings.AllowCompleteActivityWithInvalidFields;
                        currentProcessIdentity = currentActivity.Process;
                        // Regenerate options are applied to the form before the build, so the
                        // build works on the updated form.
                        this.UpdateFormUsingRegenerateOptions(captureForm, regenerateFormOptions);
                        this.BuildVerificationForm(currentActivity, captureForm, captureActivityVariables);

                        // Looks up the control by the fixed name "VerificationControl" and passes
                        // its variables view for pruning. The cast throws if a control with that
                        // name is not a VerificationCaptureControl.
                        this.RemoveUnusedVariableControls(((VerificationCaptureControl)captureForm.GetFormControl("VerificationControl")).VariablesView, captureForm);

                        captureForm.SourceFormIdentity = formIdentity;
                        captureForm.IsRegenerateForm = true;

                        this.SaveForm(sessionId, regenerateFormOptions.Release, captureForm, regenerateFormOptions);

                        ProcessActivityAssociatedFile processActivity = new ProcessActivityAssociatedFile();
                        processActivity.AssociatedFile = captureForm.FormIdentity.Name + ".form";
                        processActivity.ProcessActivity = new ProcessActivityIdentity { ActivityName = currentActivity.Node.Identity.Name, NodeId = currentActivity.Node.Identity.Id, ProcessId = currentActivity.Process.Id };

                        this.processActivities.Add(processActivity);
                    }
                    else
                    {
                        string error = String.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.CaptureFormInvalidProperties), currentActivity.Process.Name);
                        RegenerateFormsResult.Errors.Add(error);
                    }
                }

                // Associations are sent only when the regenerated form is also released.
                if (this.buildFormData.UpdateAssociatedFilePath && regenerateFormOptions.Release)
                {
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            return RegenerateFormsResult;
        }

        /// <summary>
        /// Uses the first verification capture control on the form. ShowCompleteActivity is set to
        /// the opposite of TakeNextActivity: true when the next activity is not taken, false when
        /// it is.
        /// </summary>
        public override void AddShowCompleteActivityProperty(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            VerificationCaptureControl vControl = (form.GetFormControlsBasedOnType(FormControlType.VerificationCapture))[0] as VerificationCaptureControl;
            if (!vControl.TakeNextActivity)
            {
                vControl.ShowCompleteActivity = true;
            }
            else
            {
                vControl.ShowCompleteActivity = false;
            }
        }

        /// <summary>
        /// Creates four .NET actions for rejecting and unrejecting documents and pages, adds them
        /// to the form, and binds each one by identity to the matching event of the first
        /// verification capture control.
        /// </summary>
        protected override void AddNewCaptureFormActions(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            CommonInfo info = GetCommonInfo(form);
            FormControl control = (form.GetFormControlsBasedOnType(FormControlType.VerificationCapture))[0];

            DotNetAction rejectDocumentsAction = CreateRejectDocumentsAction(control, info);
            form.Actions.Add(form, rejectDocumentsAction, FormActionType.DotNet);
            DotNetAction unrejectDocumentsAction = CreateUnrejectDocumentsAction(control, info);
            form.Actions.Add(form, unrejectDocumentsAction, FormActionType.DotNet);
            DotNetAction rejectPagesAction = CreateRejectPagesAction(control, info);
            form.Actions.Add(form, rejectPagesAction, FormActionType.DotNet);
            DotNetAction unrejectPagesAction = CreateUnrejectPagesAction(control, info);
            form.Actions.Add(form, unrejectPagesAction, FormActionType.DotNet);

            // Events reference actions through summaries that carry only the action identity.
            FormActionSummary rejectDocumentsActionSummary = new FormActionSummary { Identity = rejectDocumentsAction.Identity };
            FormActionSummary unrejectDocumentsActionSummary = new FormActionSummary { Identity = unrejectDocumentsAction.Identity };
            FormActionSummary rejectPagesActionSummary = new FormActionSummary { Identity = rejectPagesAction.Identity };
            FormActionSummary unrejectPagesActionSummary = new FormActionSummary { Identity = unrejectPagesAction.Identity };

            // Runs before the loop that reads FormControlEvents.
            control.ManageNewEvents();

            foreach (FormEvent eventItem in control.FormControlEvents)
            {
                switch (eventItem.EventType)
                {
                    case FormEventType.VerificationCapture_OnRejectDocuments:
                        eventItem.Actions.AddOrReplace(eventItem, rejectDocumentsActionSummary);
                        break;
                    case FormEventType.VerificationCapture_OnUnrejectDocuments:
                        eventItem.Actions.AddOrReplace(eventItem, unrejectDocumentsActionSummary);
                        break;
                    case FormEventType.VerificationCapture_OnRejectPages:
                        eventItem.Actions.AddOrReplace(eventItem, rejectPagesActionSummary);
                        break;
                    case FormEventType.VerificationCapture_OnUnrejectPages:
                        eventItem.Actions.AddOrReplace(eventItem, unrejectPagesActionSummary);
                        break;
                    // Events other than the four reject and unreject events keep their existing
                    // actions.
                    default:
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds the activity form around its capture control, with the activity variables view
        /// and the actions that take, complete and cancel the activity.
        /// </summary>
        /// <param name="captureActivity">The activity the form is for.</param>
        /// <param name="form">The form to build.</param>
        /// <param name="variables">The activity's input and output variables.</param>
        private void BuildVerificationForm(CaptureActivityNodeHelper captureActivity, Form form, InputOutputVariables variables)
        {
            // The returned cell is where the capture control is placed, and its width sizes a
            // newly created control.
            Cell cell = this.PrepareCaptureActivityForm(form, variables);
            VerificationCaptureControl control = this.CreateVerificationControl(form, cell);
            // The flag is read from the field here, so the caller must set
            // completeActivityWithInvalidFields before calling this method.
            control.CompleteActivityWithInvalidFields = this.completeActivityWithInvalidFields;
            // The variables view is replaced with a cell built for this form identity and
            // activity.
            control.VariablesView = this.CreateActivityVariableCell(control.VariablesView, form.FormIdentity, control, captureActivity);
            this.AddCaptureActivityControl(form, cell, control, captureActivity.Process, ThinClientActivityType.VerificationActivity);
        }

        /// <summary>
        /// Reconstructs a node helper from the process identity and node identity stored in the
        /// form's generation settings. A node summary whose identity id is 0 is treated as not
        /// found and raises ActivityTypeNotSupportedByFormBuilder.
        /// </summary>
        private CaptureActivityNodeHelper GetActivityDetails(Form form)
        {
            ProcessReader reader = new ProcessReader();
            reader.GetLatestMapVersion(form.FormGenerationSettings.Identity, ProcessStatusType.Released);

            CaptureActivityNodeHelper captureActivity = new CaptureActivityNodeHelper();
            captureActivity.UseNode = true;

            captureActivity.Node = new NodeSummary();
            captureActivity.Node.Identity = form.FormGenerationSettings.NodeIdentity;
            captureActivity.Process = form.FormGenerationSettings.Identity;

            NodeReader nodeReader = new NodeReader();

            var nodeResult = nodeReader.GetNodeSummary(captureActivity.Process, captureActivity.Node.Identity.Id);
            // An id of 0 means the process no longer contains the node stored on the form.
            if (nodeResult.Identity.Id == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityTypeNotSupportedByFormBuilder, null);
            }

            return captureActivity;
        }

        /// <summary>
        /// Reuses the control named "VerificationControl" when the form already has one, as
        /// regenerated forms do, and leaves its size and texts untouched. Otherwise it creates a
        /// new control with default size, labels and thumbnail mode.
        /// </summary>
        private VerificationCaptureControl CreateVerificationControl(Form form, Cell cell)
        {
            FormControl verficationControl = form.GetFormControl("VerificationControl");

            if (verficationControl == null)
            {
                // If the factory result is not a VerificationCaptureControl, the `as` cast gives
                // null and the property assignments below throw.
                VerificationCaptureControl vControl = FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.VerificationCapture, false) as VerificationCaptureControl;
                vControl.Height = 650;
                // Leaves a 10-unit margin inside the cell. For example, a cell 800 wide gives a
                // control 790 wide.
                vControl.Width = cell.Width - 10;
                vControl.Name = "VerificationControl";
                // The name and display index identify this control, and the same name is used for
                // the lookup above and in RegenerateForm.
                vControl.DisplayIndex = 1;
                vControl.DocumentDisplayText = "Document";
                vControl.FolderDisplayText = "Folder";
                vControl.ActivityDisplayText = "Activity";
                vControl.ThumbnailPanelDisplayMode = ThumbnailPanelDisplayMode.PanelView;

                return vControl;
            }
            else
            {
                return verficationControl as VerificationCaptureControl;
            }
        }
    }
}
