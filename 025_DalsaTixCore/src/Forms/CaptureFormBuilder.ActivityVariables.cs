/*
 * Builds the parts of a capture form: .NET actions that call methods of a capture runtime class in
 * an SDK assembly, redirect and same-page events for finishing or cancelling an activity, a nested
 * parameter tree that maps form fields to job activity output variables, and a variables view
 * whose first cell gets input and output controls. CreateActivityVariableCell adds field and
 * attribute type details to the shared this.Variables input and output collections before building
 * controls from them, so the control builders see the enriched data. Control names link the
 * pieces: output members point at form fields named from a variable id plus OutputVarPostfix, and
 * RemoveUnusedVariableControls keeps a postfixed variable control only while some action on the
 * build form uses it. Renaming a field drops the old capture actions and clears the old field's
 * mappings in the other actions.
 */
namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using Enumerations = DalsaTix.Core.Model.Enumerations;

    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Builds a read-only capture action that calls MoveDocument2 on the SDK's capture runtime
        /// class, with the assembly loaded from a file path. The action name is the control name
        /// plus a suffix, so a control named "scan1" gives "scan1MoveDocumentAction". A new GUID is
        /// made on each call, so two calls for the same control give two actions with the same name
        /// but different ids.
        /// </summary>
        protected DotNetAction CreateMoveDocumentAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction moveDocumentAction = new DotNetAction();
            moveDocumentAction.Identity.Id = BinaryConverter.GenerateGuid();
            moveDocumentAction.Identity.Name = captureControl.Name + "MoveDocumentAction";
            moveDocumentAction.Identity.ActionType = Enumerations.FormActionType.DotNet;

            // The Method object must be assigned before the assembly settings and parameters are
            // set on it, because every later Method.* assignment goes through this new instance.
            moveDocumentAction.Method = new Method();
            moveDocumentAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            moveDocumentAction.Method.AssemblyLoadType = "File";
            moveDocumentAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            // DupMethodNoSpecified is set to true next to DupMethodNo so that the value of 1
            // counts as given rather than left at its default.
            moveDocumentAction.Method.DupMethodNo = 1;
            moveDocumentAction.Method.DupMethodNoSpecified = true;
            moveDocumentAction.Method.Parameters = this.CreateMoveDocumentParameters(captureControl, commonInfo);

            // One language entry with id and language both "Default" is the only language
            // attached, the same pattern the event builders below use.
            moveDocumentAction.Languages = new EventLanguageCollection();
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            moveDocumentAction.Languages.Add(defaultLanguage);

            moveDocumentAction.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            moveDocumentAction.Method.Name = "MoveDocument2";

            // IsCapture marks this as a capture action, so the non-capture filter in
            // UpdateFormActionsForFieldRenaming leaves it out when clearing control mappings.
            // ExcludeFromVariablesDeployedForm keeps it off the variables deployed form.
            moveDocumentAction.IsReadOnly = true;
            moveDocumentAction.IsCapture = true;
            moveDocumentAction.ReturnOutputsWithoutProcessing = false;
            moveDocumentAction.ExcludeFromVariablesDeployedForm = true;

            return moveDocumentAction;
        }

        /// <summary>
        /// Same shape as CreateMoveDocumentAction, but it calls SplitDocument3 and takes its
        /// parameters from CreateSplitDocumentParameters. The name is the control name plus
        /// "SplitDocumentAction", and a new GUID is made on each call.
        /// </summary>
        protected DotNetAction CreateSplitDocumentAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction splitDocumentAction = new DotNetAction();
            splitDocumentAction.Identity.Id = BinaryConverter.GenerateGuid();
            splitDocumentAction.Identity.Name = captureControl.Name + "SplitDocumentAction";
            splitDocumentAction.Identity.ActionType = Enumerations.FormActionType.DotNet;

            splitDocumentAction.Method = new Method();
            splitDocumentAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            splitDocumentAction.Method.AssemblyLoadType = "File";
            splitDocumentAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            splitDocumentAction.Method.DupMethodNo = 1;
            splitDocumentAction.Method.DupMethodNoSpecified = true;
            splitDocumentAction.Method.Parameters = this.CreateSplitDocumentParameters(captureControl, commonInfo);

            splitDocumentAction.Languages = new EventLanguageCollection();
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            splitDocumentAction.Languages.Add(defaultLanguage);

            splitDocumentAction.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            splitDocumentAction.Method.Name = "SplitDocument3";

            splitDocumentAction.IsReadOnly = true;
            splitDocumentAction.IsCapture = true;
            splitDocumentAction.ReturnOutputsWithoutProcessing = false;
            splitDocumentAction.ExcludeFromVariablesDeployedForm = true;

            return splitDocumentAction;
        }

        /// <summary>
        /// Creates a new view when form is null, or reuses the given one, and then adds the capture
        /// column before the first cell is read. Controls are built only when variableCollection
        /// and its InputVariables are both non-null. Otherwise the form keeps an empty first cell
        /// and the row height is still set.
        /// </summary>
        protected CaptureVariablesView CreateInitializationForm(CaptureVariablesView form, FormIdentity formIdentity, ProcessInitialization variableCollection, ProcessIdentity processIdentity)
        {
            if (form == null)
            {
                form = new CaptureVariablesView();
            }
            this.AddCaptureFormColumn(form);
            double totalTop = 0;
            // Indexing Columns[0].Rows[0].Cells[0] throws if the form has no column, row or cell
            // at that point, so this must come after AddCaptureFormColumn.
            var cell = form.Columns[0].Rows[0].Cells[0];
            if (variableCollection != null && variableCollection.InputVariables != null)
            {
                this.CreateControls(formIdentity, variableCollection, cell, totalTop, processIdentity, form);
            }

            form.Columns[0].Rows[0].Height = totalTop + 20;

            return form;
        }

        /// <summary>
        /// Fills the first cell of the view with one set of controls for the activity's input
        /// variables and one for its output variables. For a non-quick-app activity it first reads
        /// the activity's process and, if present, its parent case process. It uses their variables
        /// to add document type, folder type and data object field and attribute details to
        /// this.Variables. captureControl and activity must not be null, and this.Variables is read
        /// directly, so it must be set before the call.
        /// </summary>
        protected CaptureVariablesView CreateActivityVariableCell(CaptureVariablesView form, FormIdentity formIdentity, FormControl captureControl, CaptureActivityNodeHelper activity)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            ArgumentValidator.ValidateForNotNull("activity", activity);
            if (form == null)
            {
                form = new CaptureVariablesView();
            }

            this.AddCaptureFormColumn(form);

            double totalTop = 0;
            double totalWidthOfFormCell = 0;
            foreach (Cell column in form.Columns[0].Rows[0].Cells)
            {
                totalWidthOfFormCell += column.Width;
            }

            var cell = form.Columns[0].Rows[0].Cells[0];

            // Nothing is built when both variable collections are null. If only one is null, that
            // null collection is still passed to the update helpers and CreateControls.
            if (this.Variables.InputVariables != null || this.Variables.OutputVariables != null)
            {
                //Creating full list of FDA fields and attributes types for process and parent and document container properties Display name
                if (activity.IsQuickApp == false)
                {
                    ProcessReader reader = new ProcessReader();
                    // The returned process is read without a null check, so the activity's process
                    // is expected to be found.
                    Process activityProcess = reader.GetProcess(activity.Process, false);
                    Process parentActivityProcess = null;

                    // A parent process is read only when the process has an associated case with a
                    // non-empty CaseId. parentActivityProcess stays null otherwise, and it is
                    // passed as null to SetDocumentContainerPropertiesDisplayName.
                    if (activityProcess.Data.AssociatedCase != null && string.IsNullOrEmpty(activityProcess.Data.AssociatedCase.CaseId) == false)
                    {
                        parentActivityProcess = reader.GetProcess(new ProcessIdentity { Id = activityProcess.Data.AssociatedCase.CaseId }, false);
                        if (parentActivityProcess != null && parentActivityProcess.Variables != null)
                        {
                            // Each parent variable is applied to both the input and output
                            // collections and then added to the activity process's variables. This
                            // must happen before the lookups below so that document, folder and
                            // data object types declared on the parent case are found too.
                            foreach (Variable variable in parentActivityProcess.Variables)
                            {
                                UpdateVariable(this.Variables.InputVariables, variable);
                                UpdateVariable(this.Variables.OutputVariables, variable);
                                activityProcess.Variables.Add(variable);
                            }
                        }
                    }

                    // The document type list and folder type collection are built from the
                    // combined variable list. Each is then applied to the input and output
                    // collections in turn, with the false flag passed every time.
                    var docTypeList = GetDocumentTypeFieldsAndAttributes(activityProcess.Variables);
                    var folderTypeCollection = GetFolderTypeFieldsAndAttributes(activityProcess.Variables);
                    var docContainerFDAList = this.GetDataObjectVariableFields(activityProcess, false);

                    UpdateVariableFieldsAndAttributeTypes(this.Variables.InputVariables, docTypeList, false);
                    UpdateVariableFieldsAndAttributeTypes(this.Variables.InputVariables, folderTypeCollection, false);
                    UpdateVariableFieldsAndAttributeTypes(this.Variables.OutputVariables, docTypeList, false);
                    UpdateVariableFieldsAndAttributeTypes(this.Variables.OutputVariables, folderTypeCollection, false);
                    // The data object field list is applied only when it is non-null and has at
                    // least one entry. The document and folder lists are applied without that
                    // check.
                    if (docContainerFDAList != null && (docContainerFDAList.Count > 0))
                    {
                        UpdateVariableFieldsAndAttributeTypes(this.Variables.InputVariables, docContainerFDAList, false);
                        UpdateVariableFieldsAndAttributeTypes(this.Variables.OutputVariables, docContainerFDAList, false);
                    }
                    CaptureFormVariableHelper.SetDocumentContainerPropertiesDisplayName(this.Variables.InputVariables, activityProcess, parentActivityProcess);
                }

                // The boolean argument tells the two calls apart: false for the input variables
                // and true for the output variables. Both calls add to the same cell and form.
                this.CreateControls(formIdentity, cell, totalTop, this.Variables.InputVariables, activity, false, form);
                this.CreateControls(formIdentity, cell, totalTop, this.Variables.OutputVariables, activity, true, form);
            }

            form.Columns[0].Rows[0].Height = totalTop + 20;

            return form;
        }

        /// <summary>
        /// Builds the "in" parameter of type JobActivityOutput named "jobActivityOutput". With no
        /// output vars, Value and Member are both null. Otherwise Value is an empty string and
        /// Member holds the tree from CreateJobActivityOutputMembers, which can itself be null when
        /// no variable qualifies.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.Parameter CreateJobActivityOutputParameter(FormControl formControl, CaptureActivityOutputVars captureActivityOutputVars)
        {
            ArgumentValidator.ValidateForNotNull("formControl", formControl);
            DalsaTix.Core.Model.DotNet.Parameter jobActivityOutputParameter = new DalsaTix.Core.Model.DotNet.Parameter();
            jobActivityOutputParameter.Direction = "in";
            jobActivityOutputParameter.Source = String.Empty;
            jobActivityOutputParameter.Field = String.Empty;
            jobActivityOutputParameter.DataType = "Agility.Sdk.Model.Activities.JobActivityOutput";
            jobActivityOutputParameter.Name = "jobActivityOutput";
            jobActivityOutputParameter.Selection = false;
   
            if (captureActivityOutputVars == null)
            {
                jobActivityOutputParameter.Value = null;
                jobActivityOutputParameter.Member = null;
            }
            else
            {
                jobActivityOutputParameter.Value = String.Empty;
                jobActivityOutputParameter.Member = this.CreateJobActivityOutputMembers(formControl.Name, captureActivityOutputVars);
            }

            return jobActivityOutputParameter;
        }

        /// <summary>
        /// Walks every cell of every row in every column and drops each control whose name ends
        /// with InputVarPostfix or OutputVarPostfix, using ordinal matching, that the build form
        /// reports as unused in its actions. Controls without either postfix are always kept.
        /// </summary>
        protected virtual void RemoveUnusedVariableControls(CaptureVariablesView newForm, Form captureBuildForm)
        {
            ArgumentValidator.ValidateForNotNull("newForm", newForm);
            ArgumentValidator.ValidateForNotNull("scanBuildForm", captureBuildForm);
            foreach (FormColumn column in newForm.Columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // The cell's controls are copied into a new collection and removals are
                        // made on the copy, so the collection being enumerated is never changed
                        // during the loop. The copy then replaces the cell's collection.
                        FormControlCollection newControls = new FormControlCollection();
                        newControls.AddRange(cell.CellControls);

                        foreach (FormControl control in cell.CellControls)
                        {
                            if (control.Name.EndsWith(CaptureFormBuilder.InputVarPostfix, StringComparison.Ordinal) ||
                                control.Name.EndsWith(CaptureFormBuilder.OutputVarPostfix, StringComparison.Ordinal))
                            {
                                if (!captureBuildForm.IsControlUsedInActions(control.Name))
                                {
                                    newControls.Remove(control);
                                }
                            }
                        }
                        cell.CellControls = newControls;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a capture field type to the form control type used to render it. Values not listed
        /// fall through to the text field control.
        /// </summary>
        protected virtual Enumerations.FormControlType GetFormControlTypeForCaptureFieldType(Enumerations.CaptureFieldType captureFieldType)
        {
            // Character, Freeform and Password fields all map to a text field (as do date and number
            // fields), a list (CBB) field to the combo box, a check box field to the check box and a
            // table field to the table capture control. Any field type not listed also falls back to
            // a text field.
            switch (captureFieldType)
            {
                // Date and Numeric get their own control types, CaptureDateField and
                // CaptureNumericField, rather than the text field.
                case Enumerations.CaptureFieldType.Date:
                    return Enumerations.FormControlType.CaptureDateField;
                case Enumerations.CaptureFieldType.Numeric:
                    return Enumerations.FormControlType.CaptureNumericField;
                case Enumerations.CaptureFieldType.Character:
                case Enumerations.CaptureFieldType.Freeform:
                case Enumerations.CaptureFieldType.Password:
                    return Enumerations.FormControlType.CaptureTextField;
                case Enumerations.CaptureFieldType.CBB:
                    return Enumerations.FormControlType.CaptureCBBField;
                case Enumerations.CaptureFieldType.CheckBox:
                    return Enumerations.FormControlType.CaptureCheckBox;
                case Enumerations.CaptureFieldType.Table:
                    return Enumerations.FormControlType.CaptureTable;
                default:
                    return Enumerations.FormControlType.CaptureTextField;
            }
        }

        /// <summary>
        /// Callers must pass a non-null form, existing control and new control, because none is
        /// checked before use. isVerification chooses whether scan validation or verification
        /// capture actions for the old control are removed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "you can count on caller")]
        protected virtual void UpdateFormActionsForFieldRenaming(Form form, FormControl existingControl, FormControl newControl, bool isVerification)
        {
            // remove scan or verification actions associated with this control
            if (isVerification == false)
            {
                this.RemoveScanValidationCaptureFormActions(form, existingControl);
            }
            else
            {
                this.RemoveVerificationCaptureFormActions(form, existingControl);
            }

            // remove control mappings in non-capture actions since field was renamed and/or type changed
            this.ClearControlMappingsInNormalFormActions(
                form.Actions.Where<FormAction>(x => !x.IsCapture), RegenerationFieldStatus.RenamedAndTypeChanged,
                existingControl.Name, existingControl.Id, newControl.Name);
        }

        /// <summary>
        /// Builds one "OutputVariables" array member whose sub-members are OutputVariable entries.
        /// Each entry has an inline "Id" and a "Value" read from a form field. Returns null when no
        /// entry was made, so callers must handle a null tree. captureActivityOutputVars must not
        /// be null, and its OutputVariables list is enumerated directly.
        /// </summary>
        protected DalsaTix.Core.Model.DotNet.MemberCollection CreateJobActivityOutputMembers(string controlName, CaptureActivityOutputVars captureActivityOutputVars)
        {
            ArgumentValidator.ValidateForNotNull("captureActivityOutputVars", captureActivityOutputVars);

            DalsaTix.Core.Model.DotNet.Member outputVariables = new DalsaTix.Core.Model.DotNet.Member();
            outputVariables.Name = "OutputVariables";
            outputVariables.Source = string.Empty;
            outputVariables.MemberType = "Agility.Sdk.Model.Variables.OutputVariable[]"; 
            outputVariables.Field = string.Empty;
            outputVariables.Selection = false;
            outputVariables.Index = 0;

            // A single stub entry is added first when a folder or document output id is set. If
            // both are set the folder wins. With folder "F1", document "D1" and control "cap1",
            // the stub gets Id "F1" and Value field "cap1.outputFolderId", and D1 gets no entry of
            // its own.
            if (captureActivityOutputVars.OutputDocumentVariableId != null || captureActivityOutputVars.OutputFolderVariableId != null)
            {
                DalsaTix.Core.Model.DotNet.Member stubVariable = new DalsaTix.Core.Model.DotNet.Member();
                stubVariable.Name = String.Empty;
                stubVariable.Source = String.Empty;
                stubVariable.MemberType = "Agility.Sdk.Model.Variables.OutputVariable";
                stubVariable.Field = String.Empty;
                stubVariable.Selection = false;
                stubVariable.Index = 0;

                DalsaTix.Core.Model.DotNet.Member stubVariableId = new DalsaTix.Core.Model.DotNet.Member();
                stubVariableId.Name = "Id";
                stubVariableId.Source =  "inline";
                stubVariableId.MemberType = "System.String";
                stubVariableId.Field = String.Empty;
                stubVariableId.Selection = false;
                stubVariableId.Index = 0;
                if (captureActivityOutputVars.OutputFolderVariableId != null)
                {
                    stubVariableId.Value = captureActivityOutputVars.OutputFolderVariableId;
                }
                else if (captureActivityOutputVars.OutputDocumentVariableId != null)
                {
                    stubVariableId.Value = captureActivityOutputVars.OutputDocumentVariableId;
                }

                DalsaTix.Core.Model.DotNet.Member stubVariableValue = new DalsaTix.Core.Model.DotNet.Member();
                stubVariableValue.Name = "Value";
                stubVariableValue.Source = "form";
                stubVariableValue.MemberType = "System.Object";
                stubVariableValue.Selection = false;
                stubVariableValue.Index = 0;
                if(captureActivityOutputVars.OutputFolderVariableId != null)
                {
                    // The field name is the control name followed by a fixed property name.
                    // Invariant culture keeps the formatting the same whatever the thread culture.
                    stubVariableValue.Field = string.Format(CultureInfo.InvariantCulture, "{0}.outputFolderId", controlName);
                }
                else if (captureActivityOutputVars.OutputDocumentVariableId != null)
                {
                    stubVariableValue.Field = string.Format(CultureInfo.InvariantCulture, "{0}.outputDocumentId", controlName);
                }

                stubVariable.SubMember = new MemberCollection();
                stubVariable.SubMember.Add(stubVariableId);
                stubVariable.SubMember.Add(stubVariableValue);

                outputVariables.SubMember = new MemberCollection();
                outputVariables.SubMember.Add(stubVariable);
            }

            // Variables whose id matches the document or folder output id are skipped, because
            // those go through the stub or are dropped, as are variables that
            // IsValidOutputVariableType rejects. A remaining variable "V7" gives Id "V7" and Value
            // field "V7" plus OutputVarPostfix. That is the control name pattern
            // RemoveUnusedVariableControls checks.
            foreach (var variable in captureActivityOutputVars.OutputVariables)
            {
                if((captureActivityOutputVars.OutputDocumentVariableId!= null && captureActivityOutputVars.OutputDocumentVariableId == variable.Identity.Id))
                {
                    continue;
                }
                if ((captureActivityOutputVars.OutputFolderVariableId != null && captureActivityOutputVars.OutputFolderVariableId == variable.Identity.Id))
                {
                    continue;
                }
                if (this.IsValidOutputVariableType(variable, false, false) == false)
                {
                    continue;
                }

                DalsaTix.Core.Model.DotNet.Member variableMember = new DalsaTix.Core.Model.DotNet.Member();
                variableMember.Name = String.Empty;
                variableMember.Source = String.Empty;
                variableMember.MemberType = "Agility.Sdk.Model.Variables.OutputVariable";
                variableMember.Field = String.Empty;
                variableMember.Selection = false;
                variableMember.Index = 0;

                DalsaTix.Core.Model.DotNet.Member variableId = new DalsaTix.Core.Model.DotNet.Member();
                variableId.Name = "Id";
                variableId.Source = "inline";
                variableId.MemberType = "System.String";
                variableId.Field = string.Empty;
                variableId.Selection = false;
                variableId.Index = 0;
                variableId.Value = variable.Identity.Id;

                DalsaTix.Core.Model.DotNet.Member variableValue = new DalsaTix.Core.Model.DotNet.Member();
                variableValue.Name = "Value";
                variableValue.Source = "form";
                variableValue.MemberType = "System.Object";
                variableValue.Selection = false;
                variableValue.Index = 0;
                variableValue.Field = variable.Identity.Id + CaptureFormBuilder.OutputVarPostfix;

                variableMember.SubMember = new MemberCollection();
                variableMember.SubMember.Add(variableId);
                variableMember.SubMember.Add(variableValue);

                // SubMember is created here only if no stub was made, so stub and variable entries
                // share one collection with the stub first.
                if (outputVariables.SubMember == null)
                {
                    outputVariables.SubMember = new MemberCollection();
                }

                outputVariables.SubMember.Add(variableMember);
            }

            MemberCollection members = null;
            // A member with an empty or missing SubMember is not returned. The method gives null
            // instead of an empty collection.
            if (outputVariables.SubMember != null && outputVariables.SubMember.Count > 0)
            {
                members = new DalsaTix.Core.Model.DotNet.MemberCollection();
                members.Add(outputVariables);
            }

            return members;
        }

        /// <summary>
        /// Builds a dynamic redirect named "redirCancel" to the WORKQUEUE_FORM page in the same,
        /// non-modal window, with the redirect confirmation skipped. Each call gets a new GUID.
        /// </summary>
        protected DalsaTix.Core.Model.Forms.Events.RedirectAction CancelActivityRedirectEvent()
        {
            DalsaTix.Core.Model.Forms.Events.RedirectAction redirectAction = new DalsaTix.Core.Model.Forms.Events.RedirectAction();
            redirectAction.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
            DalsaTix.Core.Model.Forms.Events.EventLanguage defaultLanguage = new DalsaTix.Core.Model.Forms.Events.EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            redirectAction.Languages.Add(defaultLanguage);
            redirectAction.Redirect = new DalsaTix.Core.Model.Forms.Events.Redirect();
            redirectAction.Redirect.Target = "SameWindow";
            redirectAction.Redirect.IsModalWindow = false;
            redirectAction.Redirect.Page = "WORKQUEUE_FORM";
            redirectAction.Identity.Id = BinaryConverter.GenerateGuid();
            redirectAction.Identity.Name = "redirCancel";
            redirectAction.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.Redirect;
            redirectAction.Redirect.RedirectType = "Dynamic";
            redirectAction.ExcludeFromVariablesDeployedForm = true;
            redirectAction.Redirect.IgnoreRedirectConfirmation = true;
            return redirectAction;
        }

        /// <summary>
        /// Builds a same-page action named "SamePageEvent1" with one "in" parameter taken from the
        /// Session source under the WORKQUEUE_FORM field, with an inline empty subfield. Like the
        /// other events it gets a new GUID per call and is left off the variables deployed form.
        /// </summary>
        protected DalsaTix.Core.Model.Forms.Events.SamePageAction CompleteActivitySamePageEvent()
        {
            DalsaTix.Core.Model.Forms.Events.SamePageAction samePageAction = new DalsaTix.Core.Model.Forms.Events.SamePageAction();
            samePageAction.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
            DalsaTix.Core.Model.Forms.Events.EventLanguage defaultLanguage = new DalsaTix.Core.Model.Forms.Events.EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            samePageAction.Languages.Add(defaultLanguage);
            samePageAction.Method = new DalsaTix.Core.Model.DotNet.Method();
            samePageAction.Method.Parameters = new DalsaTix.Core.Model.DotNet.ParameterCollection();
            DalsaTix.Core.Model.DotNet.Parameter parameter = new DalsaTix.Core.Model.DotNet.Parameter();
            parameter.Direction = "in";
            parameter.Source = "Session";
            parameter.Field = "WORKQUEUE_FORM";
            parameter.Value = "value";
            parameter.SubfieldSource = "Inline";
            parameter.Subfield = String.Empty;
            parameter.Selection = false;
            samePageAction.Method.Parameters.Add(parameter);
            samePageAction.Identity.Id = BinaryConverter.GenerateGuid();
            samePageAction.Identity.Name = "SamePageEvent1";
            samePageAction.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.SamePage;
            samePageAction.ExcludeFromVariablesDeployedForm = true;
            return samePageAction;
        }

        /// <summary>
        /// Same settings as CancelActivityRedirectEvent apart from the name "redirComplete", so the
        /// two differ only in name and id.
        /// </summary>
        protected DalsaTix.Core.Model.Forms.Events.RedirectAction CompleteActivityRedirectEvent()
        {
            DalsaTix.Core.Model.Forms.Events.RedirectAction redirectAction = new DalsaTix.Core.Model.Forms.Events.RedirectAction();
            redirectAction.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
            DalsaTix.Core.Model.Forms.Events.EventLanguage defaultLanguage = new DalsaTix.Core.Model.Forms.Events.EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            redirectAction.Languages.Add(defaultLanguage);
            redirectAction.Redirect = new DalsaTix.Core.Model.Forms.Events.Redirect();
            redirectAction.Redirect.Target = "SameWindow";
            redirectAction.Redirect.Page = "WORKQUEUE_FORM";
            redirectAction.Redirect.IsModalWindow = false;
            redirectAction.Identity.Id = BinaryConverter.GenerateGuid();
            redirectAction.Identity.Name = "redirComplete";
            redirectAction.Identity.ActionType = DalsaTix.Core.Model.Enumerations.FormActionType.Redirect;
            redirectAction.Redirect.RedirectType = "Dynamic";
            redirectAction.ExcludeFromVariablesDeployedForm = true;
            redirectAction.Redirect.IgnoreRedirectConfirmation = true;
            return redirectAction;
        }

        /// <summary>
        /// Calls GetPostBatchEditUpdates on the same runtime class. Unlike the move and split
        /// actions its name is fixed and not prefixed with the control name, so every call gives
        /// the same name with a new GUID.
        /// </summary>
        protected DotNetAction CreateGetPostBatchEditUpdatesAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            DotNetAction moveDocumentAction = new DotNetAction();
            moveDocumentAction.Identity.Id = BinaryConverter.GenerateGuid();
            moveDocumentAction.Identity.Name = "GetPostBatchEditUpdatesAction";
            moveDocumentAction.Identity.ActionType = Enumerations.FormActionType.DotNet;

            moveDocumentAction.Method = new Method();
            moveDocumentAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            moveDocumentAction.Method.AssemblyLoadType = "File";
            moveDocumentAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            moveDocumentAction.Method.DupMethodNo = 1;
            moveDocumentAction.Method.DupMethodNoSpecified = true;
            moveDocumentAction.Method.Parameters = this.CreateGetPostBatchEditUpdatesParameters(captureControl, commonInfo);

            moveDocumentAction.Languages = new EventLanguageCollection();
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            moveDocumentAction.Languages.Add(defaultLanguage);

            moveDocumentAction.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            moveDocumentAction.Method.Name = "GetPostBatchEditUpdates";

            moveDocumentAction.IsReadOnly = true;
            moveDocumentAction.IsCapture = true;
            // ReturnOutputsWithoutProcessing is true only for this action, while the move and
            // split actions set it to false.
            moveDocumentAction.ReturnOutputsWithoutProcessing = true;
            moveDocumentAction.ExcludeFromVariablesDeployedForm = true;

            return moveDocumentAction;
        }
    }
}
