/*
 * Builds and rebuilds validation activity forms for capture processes. GenerateForm walks every
 * node in the build data, resolves the activity's input and output variables and its validation
 * capture settings, builds a form around one validation capture control, and saves it, turning
 * certain failures into per-node error results. RegenerateForm does the same for one existing
 * form, reading the process and node back from that form's generation settings. Both record the
 * saved form's file name against its activity in processActivities and push those associations to
 * the activities when asked. The fields carry state between steps, so each field must be set
 * before BuildValidationForm, which reads it, is called.
 */
namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.ServiceModel;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Activities.CaptureActivities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Nodes;
    using DalsaTix.Core.Processes;

    /// <summary>
    /// Class that generates Capture and Validation type forms
    /// </summary>
    public partial class CaptureValidationFormBuilder : CaptureFormBuilder
    {
        /// <summary>
        /// Build form data with the chosen capture control usage and the user information specific
        /// to capture and validation forms.
        /// </summary>
        private BuildValidationFormData buildFormData;

        /// <summary>
        /// Used to store the current process identity
        /// </summary>
        private ProcessIdentity currentProcessIdentity;

        /// <summary>
        /// Process activities that will get updated in the end with the newly generated form details.
        /// </summary>
        private ProcessActivityAssociatedFileCollection processActivities;

        /// <summary>
        /// Stores the current activity
        /// </summary>
        private CaptureActivityNodeHelper currentActivity;

        /// <summary>
        /// If true, the user may complete an activity that has form fields which do not pass validation.
        /// </summary>
        private bool completeActivityWithInvalidFields;

        /// <summary>
        /// Indicates whether the form is being regenerated or not.
        /// </summary>
        private bool isRegenerate;

        /// <summary>
        /// Initializes a new instance of the CaptureValidationFormBuilder class.
        /// </summary>
        /// <param name="buildFormData">Contains information about which forms need to be generated.</param>
        public CaptureValidationFormBuilder(BuildFormData buildFormData)
        {
            // The as cast yields null when the data is not BuildValidationFormData; GenerateForm
            // then skips all work and returns an empty result collection.
            this.buildFormData = buildFormData as BuildValidationFormData;
        }

        /// <summary>
        /// Generates a capture/validation form.
        /// </summary>
        /// <param name="sessionId">The existing session identifier</param>
        /// <returns>A collection of data specifying whether or not the generated form(s) was successfully released, considering if it should be released.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Reset on each call so that associations recorded by an earlier call are not sent
            // again by UpdateAssociatedFileForActivity below.
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            BuildFormResultCollection buildFormResults = new BuildFormResultCollection();

            // With no validation build data, nothing is built, no associations are updated, and
            // the returned collection is empty.
            if (this.buildFormData != null)
            {
                foreach (CaptureActivityNodeHelper captureActivityNode in this.buildFormData.Nodes)
                {
                    // A fresh form is made per node; when a navigation menu is present this
                    // default instance is replaced by a multiview form that carries the menu text
                    // and position.
                    CaptureValidationActivityForm form = new CaptureValidationActivityForm();
                    if (this.buildFormData.Navigation != null)
                    {
                        form = new ValidationActivityMultiviewForm(this.buildFormData.NavigationMenuText, this.buildFormData.NavigationPosition);
                    }

                    // These layout flags are set on both the default form and the multiview form,
                    // and before SetFormDefaults runs further down.
                    form.ExpandLastRowToFit = true;
                    form.UseRelativeHeight = true;
                    form.ShowMandatoryAsterisk = true;

                    // Nodes with UseNode false are skipped without adding any result, so they
                    // produce neither a form nor an error.
                    if (captureActivityNode.UseNode)
                    {
                        InputOutputVariables variablesToBeMapped = new InputOutputVariables();
                        bool canGenerateForm = false;
                        // Non quick-app nodes read their variables and settings from the latest
                        // process version. Quick-app nodes take the variables held on the node
                        // itself and skip the settings lookup, so
                        // completeActivityWithInvalidFields keeps whatever value it last had.
                        if (!captureActivityNode.IsQuickApp)
                        {
                            ProcessVersion processVersion = this.GetLatestProcessVersion(sessionId, captureActivityNode.Process);
                            // The node's process identity is moved to the latest version before
                            // the variable lookup, so the variables and the identity copied into
                            // the form settings further down both refer to that version.
                            captureActivityNode.Process.Version = processVersion.LatestVersion;
                            variablesToBeMapped = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(captureActivityNode.Node, captureActivityNode.Process);
                            // Display properties of the variables are adjusted from the business
                            // process settings XML before the validity check and before the form
                            // is built from them.
                            this.UpdateActivityVariablesDisplayProperties(variablesToBeMapped, processVersion.BusinessProcessSettingsXmlString);
                            // Only the input variables decide whether a form can be generated; the
                            // output variables are not checked here.
                            canGenerateForm = CaptureFormVariableHelper.AreActivityVariablesValid(variablesToBeMapped.InputVariables);

                            ValidationCaptureActivitySettings validationCaptureActivitySettings = null;
                            if (canGenerateForm)
                            {
                                validationCaptureActivitySettings = this.GetCaptureActivitySettings(sessionId, captureActivityNode.Node, captureActivityNode.Process) as ValidationCaptureActivitySettings;
                                // A nonzero classification group level requires a classification
                                // source. For example, a level of 1 with a null
                                // ClassificationGroup and an empty ClassificationGroupVarId sets
                                // canGenerateForm to false, and the node gets the error result
                                // further down.
                                if (validationCaptureActivitySettings.ClassificationGroupLevel != 0)
                                {
                                    canGenerateForm = validationCaptureActivitySettings.ClassificationGroup != null || !string.IsNullOrEmpty(validationCaptureActivitySettings.ClassificationGroupVarId);
                                }

                                // Stored on the instance because BuildValidationForm copies it
                                // onto the control; it must therefore be set before the build
                                // runs.
                                this.completeActivityWithInvalidFields = validationCaptureActivitySettings.AllowCompleteActivityWithInvalidFields;
                            }
                        }
                        else
                        {
                            variablesToBeMapped.InputVariables = captureActivityNode.InputVariables;
                            variablesToBeMapped.OutputVariables = captureActivityNode.OutputVariables;
                            canGenerateForm = CaptureFormVariableHelper.AreActivityVariablesValid(variablesToBeMapped.InputVariables);
                        }

                        if (canGenerateForm)
                        {
                            // Kept on the instance for the duration of this node's build; it is
                            // overwritten by each node that passes the checks.
                            this.currentProcessIdentity = captureActivityNode.Process;
                            form.FormGenerationSettings = new FormGenerationSettings();
                            // A new identity is filled with the node's id, name and version, now
                            // the latest version, rather than handing the node's own identity to
                            // the form settings.
                            ProcessIdentity processIdentity = new ProcessIdentity();
                            processIdentity.Id = captureActivityNode.Process.Id;
                            processIdentity.Name = captureActivityNode.Process.Name;
                            processIdentity.Version = captureActivityNode.Process.Version;
                            form.FormGenerationSettings.Identity = processIdentity;
                            form.FormGenerationSettings.NodeIdentity = captureActivityNode.Node.Identity;
                            form.RedirectConfirmation = true;
                            // Without a form identity on the node, the name joins the cleaned
                            // process and node names with an underscore. For example, process
                            // "Invoice" and node "Check" give "Invoice_Check", assuming
                            // RemoveIllegalCharacters removes nothing from either.
                            if (captureActivityNode.FormIdentity == null)
                            {
                                form.FormIdentity.Name = string.Format(CultureInfo.CurrentCulture, "{0}_{1}", FormConstants.RemoveIllegalCharacters(captureActivityNode.Process.Name, false), FormConstants.RemoveIllegalCharacters(captureActivityNode.Node.Identity.Name, false));
                            }
                            else
                            {
                                form.FormIdentity.Name = captureActivityNode.FormIdentity.Name;
                                // A node that carries a form identity also has its category
                                // identity read here.
                                form.CategoryId = captureActivityNode.CategoryIdentity.Id;
                            }

                            // Defaults are applied before the quick-app overrides below, so a
                            // quick-app id, version or name given on the node wins over anything
                            // the defaults set.
                            this.SetFormDefaults(form, sessionId);
                            if (captureActivityNode.IsQuickApp && captureActivityNode.FormIdentity != null)
                            {
                                // The flag is cleared on the node's own form identity, not on the
                                // new form's identity.
                                captureActivityNode.FormIdentity.AutomaticallyPopulate = false;
                                // Id and version are copied only when an id is present, so the
                                // saved form reuses that identity; otherwise the form keeps the
                                // identity produced so far.
                                if (!string.IsNullOrWhiteSpace(captureActivityNode.FormIdentity.Id))
                                {
                                    form.FormIdentity.Id = captureActivityNode.FormIdentity.Id;
                                    form.FormIdentity.Version = captureActivityNode.FormIdentity.Version;
                                }

                                if (!string.IsNullOrWhiteSpace(captureActivityNode.FormIdentity.Name))
                                {
                                    form.FormIdentity.Name = captureActivityNode.FormIdentity.Name;
                                }
                            }

                            // The navigation menu is attached here, after defaults, so the form
                            // shows vertical navigation whenever the build data has a menu.
                            if (this.buildFormData.Navigation != null)
                            {
                                form.UseVerticalNavigation = true;
                                form.VerticalNavigationMenu = this.buildFormData.Navigation;
                            }

                            // Build and save share one guard. Two known errors become a result for
                            // this node and the loop moves on; every other exception propagates
                            // and ends the whole call before any association update.
                            try
                            {
                                this.BuildValidationForm(captureActivityNode, form, variablesToBeMapped);
                                this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, form);
                            }
                            catch (FaultException faultex)
                            {
                                BuildFormResult result = new BuildFormResult();

                                // The fault code name is compared with the enum's decimal value,
                                // since the "d" format turns the code into its number as a string.
                                if (faultex.Code != null && faultex.Code.Name == ErrorCode.FormsCountMoreThanLimit.ToString("d"))
                                {
                                    result.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ValidationFormsCountMoreThanLimit), form.FormIdentity.Name);
                                    buildFormResults.Add(result);
                                    // Continuing skips the association record below, so a form
                                    // that hit the limit is never linked to its activity.
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }
                            catch (UserException userex)
                            {
                                BuildFormResult result = new BuildFormResult();

                                // Both codes are compared as integers, so the match depends only
                                // on the numeric value of the error code.
                                if ((int)userex.ErrorCode == (int)ErrorCode.CaptureFormMultivalueExportFieldNameExceedLimit)
                                {
                                    result.ErrorMessage = userex.Message;
                                    buildFormResults.Add(result);
                                    continue;
                                }
                                else
                                {
                                    throw;
                                }
                            }

                            // The associated file name is the form name plus ".form", for example
                            // "Invoice_Check.form".
                            ProcessActivityAssociatedFile processActivityAssociatedFile = new ProcessActivityAssociatedFile();
                            processActivityAssociatedFile.AssociatedFile = form.FormIdentity.Name + ".form";
                            processActivityAssociatedFile.ProcessActivity = new ProcessActivityIdentity { ActivityName = captureActivityNode.Node.Identity.Name, NodeId = captureActivityNode.Node.Identity.Id, ProcessId = captureActivityNode.Process.Id };
                            // Only forms that were built and saved without error reach this point
                            // and get an association.
                            this.processActivities.Add(processActivityAssociatedFile);
                        }
                        else
                        {
                            // The same message is used whether the variables were invalid or the
                            // classification check failed; it is filled with the node's name.
                            BuildFormResult result = new BuildFormResult();
                            string error = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.ValidationFormHasNonValidationControls), captureActivityNode.Node.Identity.Name);
                            result.ErrorMessage = error;
                            buildFormResults.Add(result);
                        }
                    }
                }

                // Associations are sent once, after every node has been processed, and only when
                // the build data asks for it.
                if (this.buildFormData.UpdateAssociatedFilePath)
                {
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            // Within this method, entries are added to the collection only for failures.
            return buildFormResults;
        }

        /// <summary>
        /// Re-generates a form with updated business rules and controls.
        /// </summary>
        /// <param name="sessionId">The existing session identifier</param>
        /// <param name="form">The form to regenerate</param>
        /// <param name="regenerateFormOptions">The form regeneration options</param>
        /// <returns>The result of the form regeneration process (see <see cref="RegenerateFormsResult"/>).</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Ok")]
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // Both arguments are checked before any field is touched, so a null argument leaves
            // the builder's state unchanged.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // The original id, name and version are copied before the build can change the form,
            // and are later stored as the source identity.
            FormIdentity sourceIdentity = new FormIdentity { Id = form.FormIdentity.Id, Name = form.FormIdentity.Name, Version = form.FormIdentity.Version };
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            // This default instance is replaced by one of the casts further down.
            CaptureValidationActivityForm captureValidationForm = new CaptureValidationActivityForm();
            // Regeneration replaces any build data given to the constructor. It always releases,
            // always updates associations, and reuses the form's own navigation menu.
            this.buildFormData = new BuildValidationFormData();

            this.buildFormData.BuildAndRelease = true;
            this.buildFormData.Navigation = form.VerticalNavigationMenu;
            this.buildFormData.UpdateAssociatedFilePath = true;
            this.isRegenerate = true;
            // buildFormData was assigned just above, so this block always runs.
            if (this.buildFormData != null)
            {
                // The multiview type is tried first and the base form type second, so a multiview
                // form keeps its own type through the rebuild.
                captureValidationForm = form as ValidationActivityMultiviewForm;
                if (captureValidationForm == null)
                {
                    captureValidationForm = form as CaptureValidationActivityForm;
                }

                // GetActivityDetails throws when the node no longer exists and always returns
                // UseNode true, so the branch below always runs when it returns.
                this.currentActivity = this.GetActivityDetails(captureValidationForm);
                if (this.currentActivity.UseNode)
                {
                    ProcessVersion processVersion = this.GetLatestProcessVersion(sessionId, this.currentActivity.Process);
                    this.currentActivity.Process.Version = processVersion.LatestVersion;
                    InputOutputVariables customVariables = CaptureFormVariableHelper.GetActivityInputAndOutputVariables(this.currentActivity.Node, this.currentActivity.Process);
                    // Only variables of the data object type are collected, for the refusal check
                    // below.
                    List<Variable> customInputVariables = customVariables.InputVariables.FindAll(vars => vars.VariableType == VariableType.DataObject);
                    List<Variable> customOutputVariables = customVariables.OutputVariables.FindAll(vars => vars.VariableType == VariableType.DataObject);
                    DataObjectFormBuilder dataObjectBuilder = new DataObjectFormBuilder();
                    FormActionCollection unusedCustomActions = dataObjectBuilder.FindUnusedDataObjectActions(form);
                    // If the activity has data object variables, or the form has unused data
                    // object actions, a user exception is thrown naming the form, and nothing is
                    // saved.
                    if (customInputVariables.Count > 0 || customOutputVariables.Count > 0 || unusedCustomActions.Count > 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RegenerateFormForActivityWithAddedDataObjectVariables, null, form.FormIdentity.Name);
                    }

                    // The order matches GenerateForm: display properties first, then validity of
                    // the input variables.
                    this.UpdateActivityVariablesDisplayProperties(customVariables, processVersion.BusinessProcessSettingsXmlString);
                    bool canGenerateForm = CaptureFormVariableHelper.AreActivityVariablesValid(customVariables.InputVariables);

                    ValidationCaptureActivitySettings validationCaptureActivitySettings = null;
                    if (canGenerateForm)
                    {
                        // The same classification group rule as in GenerateForm: a nonzero level
                        // needs either a group or a group variable id.
                        validationCaptureActivitySettings = this.GetCaptureActivitySettings(sessionId, this.currentActivity.Node, this.currentActivity.Process) as ValidationCaptureActivitySettings;
                        if (validationCaptureActivitySettings.ClassificationGroupLevel != 0)
                        {
                            canGenerateForm = validationCaptureActivitySettings.ClassificationGroup != null || !string.IsNullOrEmpty(validationCaptureActivitySettings.ClassificationGroupVarId);
                        }

                        // When the classification group check fails, nothing is saved and an error
                        // is added.
                        if (canGenerateForm)
                        {
                            this.currentProcessIdentity = this.currentActivity.Process;
                            // Set before BuildValidationForm so that the rebuilt control takes the
                            // current setting.
                            this.completeActivityWithInvalidFields = validationCaptureActivitySettings.AllowCompleteActivityWithInvalidFields;
                            // Options are applied to the existing form before it is rebuilt, so
                            // the build runs on the updated form.
                            this.UpdateFormUsingRegenerateOptions(captureValidationForm, regenerateFormOptions);
                            this.BuildValidationForm(this.currentActivity, captureValidationForm, customVariables);
                            // The cast relies on the control named "ValidationControl", which
                            // CreateValidationControl either finds or creates during the build.
                            // Variable controls that the rebuilt variables view no longer uses are
                            // then removed from the form.
                            RemoveUnusedVariableControls(((ValidationCaptureControl)captureValidationForm.GetFormControl("ValidationControl")).VariablesView, captureValidationForm);

                            // The source identity and the regenerate flag are set before saving so
                            // that the save gets the pre-regeneration identity.
                            captureValidationForm.SourceFormIdentity = sourceIdentity;
                            captureValidationForm.IsRegenerateForm = true;
                            // Unlike GenerateForm, release here follows the regeneration options
                            // and not the build data.
                            this.SaveForm(sessionId, regenerateFormOptions.Release, captureValidationForm, regenerateFormOptions);

                            ProcessActivityAssociatedFile processActivityAssociatedFile = new ProcessActivityAssociatedFile();
                            processActivityAssociatedFile.AssociatedFile = captureValidationForm.FormIdentity.Name + ".form";
                            processActivityAssociatedFile.ProcessActivity = new ProcessActivityIdentity { ActivityName = this.currentActivity.Node.Identity.Name, NodeId = this.currentActivity.Node.Identity.Id, ProcessId = this.currentActivity.Process.Id };
                            this.processActivities.Add(processActivityAssociatedFile);
                        }
                        else
                        {
                            string error = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.ValidationFormHasNonValidationControls), this.currentActivity.Node.Identity.Name);
                            // The error is appended to the shared RegenerateFormsResult rather
                            // than thrown, so the method still returns normally.
                            RegenerateFormsResult.Errors.Add(error);
                        }
                    }
                    else
                    {
                        // The message is filled with the activity name, as in GenerateForm.
                        string error = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.ValidationFormHasNonValidationControls), this.currentActivity.Node.Identity.Name);
                        RegenerateFormsResult.Errors.Add(error);
                    }
                }

                // UpdateAssociatedFilePath is always true here, so associations are pushed only
                // when the regenerated form was released.
                if (this.buildFormData.UpdateAssociatedFilePath && regenerateFormOptions.Release)
                {
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            // The returned result holds any errors added above; a successful regeneration adds
            // none here.
            return RegenerateFormsResult;
        }

        /// <summary>
        /// Adds property ShowCompleteActivity.
        /// </summary>
        /// <param name="form">The Capture or Validation form to update</param>
        public override void AddShowCompleteActivityProperty(Form form)
        {
            // The first validation capture control is taken by index, so a form without one throws
            // at the lookup below.
            ArgumentValidator.ValidateForNotNull("form", form);

            ValidationCaptureControl validationCaptureControl = (ValidationCaptureControl)form.GetFormControlsBasedOnType(FormControlType.ValidationCaptureControl)[0];
            // ShowCompleteActivity is always set to the inverse of TakeNextActivity: true when the
            // next activity is not taken, false when it is.
            if (!validationCaptureControl.TakeNextActivity)
            {
                validationCaptureControl.ShowCompleteActivity = true;
            }
            else
            {
                validationCaptureControl.ShowCompleteActivity = false;
            }
        }

        /// <summary>
        /// Override to add/replace new capture form actions, adds complete events too.
        /// </summary>
        /// <param name="form">The capture/validation form</param>
        protected override void AddNewCaptureFormActions(Form form)
        {
            // Seven document and page actions are created and added to the form as named form
            // actions, then wired to matching events of the control.
            ArgumentValidator.ValidateForNotNull("form", form);

            // The common information is read from the form once and shared by every action created
            // below.
            CommonInfo commonInfo = this.GetCommonInfo(form);
            // Only the first validation capture control of the form is wired.
            FormControl captureControl = form.GetFormControlsBasedOnType(FormControlType.ValidationCaptureControl)[0];

            DotNetAction deleteDocumentsAction = this.CreateDeleteDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, deleteDocumentsAction, FormActionType.NamedFormAction);
            DotNetAction rejectDocumentsAction = this.CreateRejectDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, rejectDocumentsAction, FormActionType.NamedFormAction);
            DotNetAction unrejectDocumentsAction = this.CreateUnrejectDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, unrejectDocumentsAction, FormActionType.NamedFormAction);
            DotNetAction mergeDocumentAction = this.CreateMergeDocumentAction(captureControl, commonInfo);
            form.Actions.Add(form, mergeDocumentAction, FormActionType.NamedFormAction);
            DotNetAction mergeDocumentsAction = this.CreateMergeDocumentsAction(captureControl, commonInfo);
            form.Actions.Add(form, mergeDocumentsAction, FormActionType.NamedFormAction);
            DotNetAction rejectPagesAction = this.CreateRejectPagesAction(captureControl, commonInfo);
            form.Actions.Add(form, rejectPagesAction, FormActionType.NamedFormAction);
            DotNetAction unrejectPagesAction = this.CreateUnrejectPagesAction(captureControl, commonInfo);
            form.Actions.Add(form, unrejectPagesAction, FormActionType.NamedFormAction);

            // Each event refers to its action through a summary that holds only the action's
            // identity.
            FormActionSummary deleteDocumentsActionSummary = new FormActionSummary { Identity = deleteDocumentsAction.Identity };
            FormActionSummary rejectDocumentsActionSummary = new FormActionSummary { Identity = rejectDocumentsAction.Identity };
            FormActionSummary unrejectDocumentsActionSummary = new FormActionSummary { Identity = unrejectDocumentsAction.Identity };
            FormActionSummary mergeDocumentActionSummary = new FormActionSummary { Identity = mergeDocumentAction.Identity };
            FormActionSummary mergeDocumentsActionSummary = new FormActionSummary { Identity = mergeDocumentsAction.Identity };
            FormActionSummary rejectPagesActionSummary = new FormActionSummary { Identity = rejectPagesAction.Identity };
            FormActionSummary unrejectPagesActionSummary = new FormActionSummary { Identity = unrejectPagesAction.Identity };

            (captureControl as ValidationCaptureControl).ManageNewEvents();
            // Events are matched by type. AddOrReplace lets a repeated run replace the existing
            // action rather than add a second one. Types not listed, and
            // ChangeThumbnailDisplayMode, get no action here.
            foreach (FormEvent formEvent in (captureControl as ValidationCaptureControl).FormControlEvents)
            {
                switch (formEvent.EventType)
                {
                    case FormEventType.DocumentSelectedDeleted:
                        formEvent.Actions.AddOrReplace(formEvent, deleteDocumentsActionSummary);
                        break;
                    case FormEventType.DocumentSelectedRejected:
                        formEvent.Actions.AddOrReplace(formEvent, rejectDocumentsActionSummary);
                        break;
                    case FormEventType.DocumentSelectedUnrejected:
                        formEvent.Actions.AddOrReplace(formEvent, unrejectDocumentsActionSummary);
                        break;
                    case FormEventType.SelectedMerge:
                        formEvent.Actions.AddOrReplace(formEvent, mergeDocumentActionSummary);
                        break;
                    case FormEventType.DocumentSelectedMerged:
                        formEvent.Actions.AddOrReplace(formEvent, mergeDocumentsActionSummary);
                        break;
                    case FormEventType.SelectedPagesRejected:
                        formEvent.Actions.AddOrReplace(formEvent, rejectPagesActionSummary);
                        break;
                    case FormEventType.SelectedPagesUnrejected:
                        formEvent.Actions.AddOrReplace(formEvent, unrejectPagesActionSummary);
                        break;
                    case FormEventType.ChangeThumbnailDisplayMode:
                        break;
                }
            }
        }

        /// <summary>
        /// Override to update custom actions of older forms.
        /// </summary>
        /// <param name="form">The form to check against.</param>
        protected override void UpdateOldCaptureFormActions(Form form)
        {
            // The base updates run first, then the validation-specific actions. Each action name
            // is the control name plus a suffix, for example "ValidationControlRotatePagesAction".
            base.UpdateOldCaptureFormActions(form);
            FormControl captureControl = this.GetCaptureControl(form);

            // A form without a capture control is left as the base update made it.
            if (captureControl != null)
            {
                // Update Change Document Type DotNet Action
                this.UpdateOldCaptureFormAction(captureControl.Name + "ChangeDocumentTypeAction", form, FormEventType.DataObjectsSelected, true);

                // Update Rotate Pages DotNet Action
                this.UpdateOldCaptureFormAction(captureControl.Name + "RotatePagesAction", form, FormEventType.RotatePages, false);

                // Update Table Layout Interpolate DotNet Action
                this.UpdateOldCaptureFormAction(captureControl.Name + "CaptureTableInterpolateAction", form, FormEventType.TableLayoutInterpolate, false);
            }
        }

        /// <summary>
        /// Override to update the custom actions for rotate pages.
        /// </summary>
        /// <param name="form">The form to check against.</param>
        protected override void UpdateRotatePagesAction(Form form)
        {
            // Only the rotate pages action is updated here; the base method is not called.
            FormControl captureControl = this.GetCaptureControl(form);
            if (captureControl != null)
            {
                // Update Rotate Pages DotNet Action
                this.UpdateOldCaptureFormAction(captureControl.Name + "RotatePagesAction", form, FormEventType.RotatePages, false);
            }
        }

        /// <summary>
        /// Builds the activity form around its capture control, with the activity variables view
        /// and the actions that take, complete and cancel the activity.
        /// </summary>
        /// <param name="captureActivity">The activity the form is for.</param>
        /// <param name="form">The form to build.</param>
        /// <param name="variables">The activity's input and output variables.</param>
        private void BuildValidationForm(CaptureActivityNodeHelper captureActivity, Form form, InputOutputVariables variables)
        {
            // The order matters: the cell comes from preparing the form with the variables, the
            // control is created or reused in that cell, its flag and variables view are set, and
            // only then is it added to the form as a validation activity control.
            Cell cell = this.PrepareCaptureActivityForm(form, variables);
            ValidationCaptureControl control = this.CreateValidationControl(form, cell);
            // Reads the value the caller stored from the capture settings; for quick-app nodes no
            // new value is stored.
            control.CompleteActivityWithInvalidFields = this.completeActivityWithInvalidFields;
            // The variables view is rebuilt from the existing view, so on regeneration the current
            // view is the starting point.
            control.VariablesView = this.CreateActivityVariableCell(control.VariablesView, form.FormIdentity, control, captureActivity);
            this.AddCaptureActivityControl(form, cell, control, captureActivity.Process, ThinClientActivityType.ValidationActivity);
        }

        /// <summary>
        /// Gets the node and process details using the form identity and initializes an instance of CaptureActivityNodeHelper.
        /// </summary>
        /// <param name="form">The form with identity details</param>
        /// <returns>An instance of <see cref="CaptureActivityNodeHelper"/> containing the node and process details.</returns>
        private CaptureActivityNodeHelper GetActivityDetails(Form form)
        {
            ProcessReader processReader = new ProcessReader();
            processReader.GetLatestMapVersion(form.FormGenerationSettings.Identity, ProcessStatusType.Active);
            // The helper is rebuilt from the form's generation settings: the node comes from the
            // stored node identity and the process from the stored process identity.
            CaptureActivityNodeHelper captureValidationActivityNode = new CaptureActivityNodeHelper();
            captureValidationActivityNode.UseNode = true;
            captureValidationActivityNode.Node = new NodeSummary();
            captureValidationActivityNode.Node.Identity = form.FormGenerationSettings.NodeIdentity;
            captureValidationActivityNode.Process = form.FormGenerationSettings.Identity;
            NodeReader nodeReader = new NodeReader();

            // Validate if the node still exists
            // Checking if the identity is zero
            if (nodeReader.GetNodeSummary(captureValidationActivityNode.Process, captureValidationActivityNode.Node.Identity.Id).Identity.Id == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NodeToRegenerateNotFound, null);
            }

            return captureValidationActivityNode;
        }

        /// <summary>
        /// Creates the single instance of a Validation Capture Control.
        /// </summary>
        /// <param name="form">The form to add the control to</param>
        /// <param name="cell">The cell where the control is to be added</param>
        /// <returns>A Capture Control</returns>
        private ValidationCaptureControl CreateValidationControl(Form form, Cell cell)
        {
            // The control is found by its fixed name, so a form holds at most one control created
            // here and a rebuild reuses it.
            FormControl formControl = form.GetFormControl("ValidationControl");
            if (formControl == null)
            {
                // A new control gets a fixed height of 650 and a width 10 less than the cell's,
                // for example 790 in a cell 800 wide. It also gets its display texts, the first
                // display index and a thumbnail panel showing all pages.
                ValidationCaptureControl validationCaptureControl = (ValidationCaptureControl)FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.ValidationCaptureControl, false);
                validationCaptureControl.Height = 650d;
                validationCaptureControl.Width = cell.Width - 10d;
                validationCaptureControl.Name = "ValidationControl";
                validationCaptureControl.DisplayIndex = 1;
                validationCaptureControl.DocumentDisplayText = "Document";
                validationCaptureControl.FolderDisplayText = "Folder";
                validationCaptureControl.ActivityDisplayText = "Activity";
                validationCaptureControl.ThumbnailPanelDisplayMode = ThumbnailPanelDisplayMode.AllPages;
                return validationCaptureControl;
            }
            else
            {
                // An existing control keeps its layout and settings; only its events are brought
                // up to date before it is returned.
                formControl.ManageNewEvents();
                return formControl as ValidationCaptureControl;
            }
        }
    }
}
