/*
 * Adds the runtime actions (events) to a take-activity form, based on the current activity's input
 * and output variables. InjectTakeActivityEventsToForm adds the common actions first. It then adds
 * data-object actions, file-upload actions for document outputs, and folder and web-capture
 * actions for the first document input. The helpers give every new action a freshly generated id,
 * so duplicates are detected by action name and type instead. Depending on the helper, an existing
 * action is either left alone or has its parameters merged through RetainEventParameters. The
 * shared fields currentActivity, buildFormData and dataObjectFormBuilder supply the inputs, and
 * the form passed in is changed in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using validator = Agility.Common.Validation.ArgumentValidator;
using Agility.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Security;
using agility = DalsaTix.Common;
using DalsaTix.Core.Model.DotNet;
using AssemblyLoadType = DalsaTix.Core.Model.Enumerations.AssemblyLocation;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Represents an object responsible for building a form for a take activity.
    /// </summary>
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        #region Methods
        /// <summary>
        /// Builds all the variable-driven actions in a fixed order: common actions, output data
        /// objects, document uploads, then input-only and input-plus-output data objects, and
        /// finally folder actions.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private Form InjectTakeActivityEventsToForm(Form takeActivityForm)
        {
            // Fails before any action is added if the form is null.
            validator.ValidateForNotNull("takeActivityForm", takeActivityForm);
            // One language instance is attached to every action created in this method and its
            // helpers.
            var defaultEventLanguage = new EventLanguage { Id = "Default", Language = "Default" };
            AddCommonActions(takeActivityForm, defaultEventLanguage);
            // Collected once because it serves two purposes: it drives the output save actions,
            // and it splits the input data-object variables further down.
            var dataObjectOutputVariables = currentActivity.OutputVariables.FindAll(
                        vars => vars.VariableType == VariableType.DataObject || vars.VariableType == VariableType.DataObjectEntity);
            // The same dictionary is passed both to CreateDataObjectVariableActions and to
            // CreateDataObjectVariableOnLoadCompositeActions, so both calls work on one shared
            // collection.
            var saveDataObjectActionsDictionary = new Dictionary<string, FormAction>();

            var jobVariables = GetJobVariables(dataObjectOutputVariables);
            // When no job variables are found, no output data-object actions are created.
            if (jobVariables.Count > 0)
                dataObjectFormBuilder.CreateDataObjectVariableActions(takeActivityForm, jobVariables, defaultEventLanguage, buildFormData.AddSaveButton, saveDataObjectActionsDictionary);
            // Each Document output variable gets an upload action bound to its output control,
            // whose name comes from the control-name dictionary with OutputPostfix.
            foreach (var outputVariable in currentActivity.OutputVariables.FindAll(x => x.VariableType == VariableType.Document))
            {
                string fileUploadControlId = GetControlNameFromDictonary(outputVariable.Identity, OutputPostfix);
                AddFileUploadAction(takeActivityForm, defaultEventLanguage, fileUploadControlId);
            }
            // DocumentClassification outputs are handled exactly like Document outputs.
            foreach (var outputVariable in currentActivity.OutputVariables.FindAll(x => x.VariableType == VariableType.DocumentClassification))
            {
                string fileUploadControlId = GetControlNameFromDictonary(outputVariable.Identity, OutputPostfix);
                AddFileUploadAction(takeActivityForm, defaultEventLanguage, fileUploadControlId);
            }
            
            // With no input variables, neither the input data-object actions nor the folder
            // actions are created.
            if (currentActivity.InputVariables.Count > 0)
            {
                // Despite its name, this list holds only the input variables of type DataObject or
                // DataObjectEntity.
                List<Variable> outputAndInputVariables = (currentActivity.InputVariables.FindAll(vars => vars.VariableType == VariableType.DataObject ||
                            vars.VariableType == VariableType.DataObjectEntity));

                // Matching is by Identity.Id. For example, with inputs A and B and output B, only
                // A lands here and gets on-load composite actions, while B falls into the next
                // group.
                var variablesOnly = outputAndInputVariables.Where(vars => !dataObjectOutputVariables.Any(x => x.Identity.Id == vars.Identity.Id));
                jobVariables = GetJobVariables(variablesOnly.ToList());
                if (jobVariables.Count > 0)
                    dataObjectFormBuilder.CreateDataObjectVariableOnLoadCompositeActions(takeActivityForm, jobVariables, defaultEventLanguage, saveDataObjectActionsDictionary);

                // Input data objects that are also outputs get a get-fields action instead of
                // on-load actions, which keeps the two groups separate.
                var variablesPlusOutput = outputAndInputVariables.Where(vars => dataObjectOutputVariables.Any(x => x.Identity.Id == vars.Identity.Id));
                jobVariables = GetJobVariables(variablesPlusOutput.ToList());
                if (jobVariables.Count > 0)
                    dataObjectFormBuilder.CreateDataObjectGetFieldsActionForInputOutputVariables(takeActivityForm, jobVariables);

                //documentList validation
                List<Variable> inputAndOutputfolders = currentActivity.InputVariables.FindAll(x => x.VariableType == VariableType.Document);

                // Only the first Document input variable gets folder actions; any further Document
                // inputs are ignored here.
                if (inputAndOutputfolders != null && inputAndOutputfolders.Count > 0)
                {
                    var folder = inputAndOutputfolders[0];
                    // Adds, or refreshes the parameters of, the action that fetches the folder for
                    // this variable.
                    CreateGetFolderDotnetAction(takeActivityForm, folder, defaultEventLanguage);
                    // The name combines the folder variable id with InputPostfix, which keeps it
                    // unique per variable and lets it be rebuilt exactly for the table link below.
                    var sampePageActionName = "SetDocumentIdToWebCapture_for_" + folder.Identity.Id + InputPostfix;
                    CreateSampePageAction(takeActivityForm, folder, defaultEventLanguage, sampePageActionName);
                    // Precondition: a control named with the folder id plus "_table_input" must be
                    // a TableControl, otherwise the cast throws.
                    var folderTableControl = (TableControl)takeActivityForm.GetFormControl(folder.Identity.Id + "_table_input");
                    // Ties the same-page action to the folder table, using the name built above.
                    AddSamePageActionToTable(takeActivityForm, folderTableControl, sampePageActionName);
                }
            }

            // Returns the same instance that was passed in, now carrying the added actions.
            return takeActivityForm;
        }

        /// <summary>
        /// Generates a redirect action that opens the automation request form in a modal dialog.
        /// </summary>
        private void InjectRedirectAutomationRequest(Form takeActivityForm, EventLanguage defaultEventLanguage)
        {
            #region <RedirectAction> <redirAutomationRequest>
            // Builds a complete redirect action and adds it only if none with its name exists yet.
            RedirectAction redirectRequestAction = new RedirectAction();
            redirectRequestAction.Languages = new EventLanguageCollection();
            redirectRequestAction.Languages.Add(defaultEventLanguage);
            redirectRequestAction.Redirect = new Redirect();
            redirectRequestAction.Redirect.Target = WindowType.ModalDialog100Percent.ToString();
            var processId = this.currentActivity.ProcessIdentity.Id;

            // Only the process id is a real value. The other query values are fixed placeholder
            // strings written into the page address as they stand.
            redirectRequestAction.Redirect.Page = "AutomationRequest"
                + "?varEPC=" + "sppEPC"
                + "&varNODE_ID=" + "sppNODE_ID"
                + "&varACTIVITY_NAME=" + "sppACTIVITY_NAME"
                + "&varPROCESS_ID=" + processId
                ;
            redirectRequestAction.Redirect.IsModalWindow = true;
            // The id is new on every call, so repeated calls are told apart only by the name
            // "redirAutomationRequest".
            redirectRequestAction.Identity.Id = agility.Utilities.BinaryConverter.GenerateGuid();
            redirectRequestAction.Identity.Name = "redirAutomationRequest";
            redirectRequestAction.Identity.ActionType = FormActionType.Redirect;
            redirectRequestAction.Redirect.RedirectType = RedirectEventType.Requestor.ToString();
            redirectRequestAction.Redirect.PopupWidth = 800;
            redirectRequestAction.Redirect.PopupHeight = 280;
            // Points the redirect at a fixed internal form identity, version 0.
            redirectRequestAction.Redirect.InternalRedirectFormIdentity
                = new FormIdentity { Id = "9DB3D0CCAA4A418FA3DB77272EAB74F6", Name = "AutomationRequest", Version = 0 };
            redirectRequestAction.Redirect.IgnoreRedirectConfirmation = true;
            redirectRequestAction.Redirect.UseBreadcrumbTrail = false;

            // If a redirect with this name already exists, the new object is discarded and the
            // existing one is left unchanged.
            if (takeActivityForm.GetFormAction(redirectRequestAction.Identity.Name, FormActionType.Redirect) == null)
            {
                takeActivityForm.Actions.Add(redirectRequestAction);
            }
            #endregion
        }

        /// <summary>
        /// Creates an upload action named "fileUpload_for_" plus the control id, bound to that form
        /// control.
        /// </summary>
        private FileUploadAction AddFileUploadAction(Form createNewJobForm, EventLanguage defaultLanguage, string fileUploadControlId)
        {
            FileUploadAction fileUploadAction = new FileUploadAction();
            fileUploadAction.Identity.Id = agility.Utilities.BinaryConverter.GenerateGuid();
            string actionName = "fileUpload_for_" + fileUploadControlId;
            fileUploadAction.Identity.Name = actionName;
            fileUploadAction.Identity.ActionType = FormActionType.FileUpload;
            var controlIdentity = new ControlIdentity();
            controlIdentity.ControlName = fileUploadControlId;
            controlIdentity.ControlType = ParameterSource.Form;
            fileUploadAction.Controls = new ControlIdentityCollection();
            fileUploadAction.Controls.Add(controlIdentity);
            fileUploadAction.Languages = new EventLanguageCollection();
            fileUploadAction.Languages.Add(defaultLanguage);
            
            // The method is left empty; the action is identified only through its control binding.
            fileUploadAction.Method = new Method();
            // If an action with this name already exists, nothing is added, but the newly built
            // object is still returned. Callers may therefore hold an action that is not the one
            // stored in the form.
            if (createNewJobForm.GetFormAction(actionName, FormActionType.FileUpload) == null)
            {
                createNewJobForm.Actions.Add(fileUploadAction);
            }
            return fileUploadAction;
        }

        /// <summary>
        /// Configures a .NET action that calls GetFolder on the named class in the given assembly
        /// file, with parameters derived from the folder variable.
        /// </summary>
        private void CreateGetFolderDotnetAction(Form takeActivityForm, Variable folderVariable, EventLanguage defaultEventLanguage)
        {
            var getFolderActionName = "getFolder_for_" + folderVariable.Identity.Id + InputPostfix;
            var getFolderAction = new DotNetAction();
            getFolderAction.Languages = new EventLanguageCollection();  
            getFolderAction.Languages.Add(defaultEventLanguage);
            getFolderAction.Identity.Id = agility.Utilities.BinaryConverter.GenerateGuid();
            getFolderAction.Identity.Name = getFolderActionName;
            getFolderAction.Identity.ActionType = FormActionType.DotNet;
            getFolderAction.Method = new Method();
            getFolderAction.Method.Name = "GetFolder";
            getFolderAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            getFolderAction.Method.AssemblyLoadType = AssemblyLoadType.File.ToString();
            getFolderAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            getFolderAction.Method.ClassName = "TaldeRo.Sdk.CaptureDocumentService";
            // Selects method number 1 among same-named methods; the Specified flag must be set for
            // that number to take effect.
            getFolderAction.Method.DupMethodNo = 1;
            getFolderAction.Method.DupMethodNoSpecified = true;
            getFolderAction.Method.Parameters = GetFolderEventParameters(folderVariable);
            // The name is built the same way on every run, so rebuilding a form finds its earlier
            // action.
            var existingAction = takeActivityForm.GetFormAction(getFolderActionName, FormActionType.DotNet) as DotNetAction;
            if (existingAction == null)
            { 
                takeActivityForm.Actions.Add(getFolderAction);
                return;
            }
                // An existing action keeps its id and settings; only its parameters are merged
                // with the freshly generated ones.
                existingAction.Method.Parameters = RetainEventParameters(getFolderAction.Method.Parameters, existingAction.Method.Parameters, false);
        }

        /// <summary>
        /// Builds a same-page action with one parameter that links the web-capture control's
        /// DocumentId field to Column1 of the folder's table.
        /// </summary>
        private void CreateSampePageAction(Form takeActivityForm, Variable folderVariable, EventLanguage defaultEventLanguage, string actionName)
        {
            var action = new SamePageAction();
            action.Languages = new EventLanguageCollection();
            action.Languages.Add(defaultEventLanguage);
            action.Method = new Method();
            action.Method.Parameters = new ParameterCollection();
            // Both control names use the folder id prefix that the caller uses to find the table,
            // so the two must stay in step.
            var returnDocumentIdParameter = new Parameter()
            {
                Direction = "in",
                Source = nameof(ParameterSource.Form),
                Field = folderVariable.Identity.Id + "_webCapture_input" + ".DocumentId",
                Value = "value",
                SubfieldSource = nameof(ParameterSource.Form),
                Subfield = folderVariable.Identity.Id + "_table_input" + ".Column1",
                Selection = false
            };
            action.Method.Parameters.Add(returnDocumentIdParameter);
            action.Identity.Id = agility.Utilities.BinaryConverter.GenerateGuid();
            action.Identity.Name = actionName;
            action.Identity.ActionType = FormActionType.SamePage;
            // Marks the action to be left out of the variables-deployed form.
            action.ExcludeFromVariablesDeployedForm = true;
            var existingAction = takeActivityForm.GetFormAction(actionName, FormActionType.SamePage) as SamePageAction;
            if (existingAction == null)
            {
                takeActivityForm.Actions.Add(action);
                return;
            }
            // As with the folder action, an existing action only has its parameters merged.
            existingAction.Method.Parameters = RetainEventParameters(action.Method.Parameters, existingAction.Method.Parameters, false);
        }

        /// <summary>
        /// Adds the take-next-activity chain, but only when the form has the complete-and-next
        /// button.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "All actions are needed")]
        private void AddCompleteAndNextActions(Form takeActivityForm)
        {
            // Searches every cell of every row and column. FirstOrDefault takes the first match,
            // and the as cast yields null if that control is not a ButtonControl.
            ButtonControl nextButton = takeActivityForm.Columns.SelectMany(col => col.Rows).SelectMany(row => row.Cells).SelectMany(cell => cell.CellControls)
                                    .Where(control => control.ControlType == FormControlType.Button && control.Name == "buttonCompleteNext").Select(control => control).FirstOrDefault() as
                                    ButtonControl;
            // Without the button, no actions at all are added.
            if (nextButton != null)
            {
                //actions associated to button
                var takeNextActivityAction = CreateTakeNextActivityAction(nextButton);
                // This is the only action in the chain whose parameters are merged when it already
                // exists. The remaining actions are only added when missing.
                var takeNextActivityActionFromForm = takeActivityForm.GetFormAction("TakeNextActivity", FormActionType.DotNet) as DotNetAction;

                if (takeNextActivityActionFromForm == null)
                    takeActivityForm.Actions.Add(takeNextActivityAction);
                else
                    takeNextActivityActionFromForm.Method.Parameters = RetainEventParameters(takeNextActivityAction.Method.Parameters, takeNextActivityActionFromForm.Method.Parameters, false);
                // Each factory runs even when its action already exists, in which case the new
                // object is simply dropped.
                var beginNextActivityAction = this.BeginFoundNextActivityAction();
                // The begin and end condition actions are checked separately by name and type, so
                // a missing half of a pair is added on its own.
                if (takeActivityForm.GetFormAction("beginFoundNextAction", FormActionType.BeginCondition) == null)
                    takeActivityForm.Actions.Add(beginNextActivityAction);
                var redirectNextActivityAction = this.RedirectToNextActivityAction();
                if (takeActivityForm.GetFormAction("redirNextActivity", FormActionType.Redirect) == null)
                    takeActivityForm.Actions.Add(redirectNextActivityAction);
                var endNextActivityAction = this.EndFoundNextActivityAction();
                if (takeActivityForm.GetFormAction("endFoundNextAction", FormActionType.EndCondition) == null)
                    takeActivityForm.Actions.Add(endNextActivityAction);
                var beginNextActivityNotFoundAction = this.BeginNextActivityNotFoundAction();
                // This action is found by a resource string instead of a literal name, so the
                // check depends on that string's current value.
                if (takeActivityForm.GetFormAction(Strings.GetString(StringName.NextActivityNotFound), FormActionType.BeginCondition) == null)
                    takeActivityForm.Actions.Add(beginNextActivityNotFoundAction);
                var endNextActivityNotFoundAction = this.EndNextActivityNotFoundAction();
                if (takeActivityForm.GetFormAction("endNextActivityNotFound", FormActionType.EndCondition) == null)
                    takeActivityForm.Actions.Add(endNextActivityNotFoundAction);
                var beginFoundNextAssociatedFileAction = this.BeginFoundNextAssociatedFileAction();
                if (takeActivityForm.GetFormAction("beginNextAssociatedFileFound", FormActionType.BeginCondition) == null)
                    takeActivityForm.Actions.Add(beginFoundNextAssociatedFileAction);
                var endFoundNextAssociatedFileAction = this.EndFoundNextAssociatedFileAction();
                if (takeActivityForm.GetFormAction("endNextAssociatedFileFound", FormActionType.EndCondition) == null)
                    takeActivityForm.Actions.Add(endFoundNextAssociatedFileAction);
                var beginNotFoundNextAssociatedFileAction = this.BeginNotFoundNextAssociatedFileAction();
                if (takeActivityForm.GetFormAction("beginNextAssociatedFileNotFound", FormActionType.BeginCondition) == null)
                    takeActivityForm.Actions.Add(beginNotFoundNextAssociatedFileAction);
                var endNotFoundNextAssociatedFileAction = this.EndNotFoundNextAssociatedFileAction();
                if (takeActivityForm.GetFormAction("endNextAssociatedFileNotFound", FormActionType.EndCondition) == null)
                    takeActivityForm.Actions.Add(endNotFoundNextAssociatedFileAction);
                // The generic redirect is added last, after all the condition pairs.
                var redirectToGenericNextActivityAction = this.RedirectToGenericNextActivityAction();
                if (takeActivityForm.GetFormAction("redirectToGenericTakeActivity", FormActionType.Redirect) == null)
                    takeActivityForm.Actions.Add(redirectToGenericNextActivityAction);
            }
        }
        #endregion
    }
}
