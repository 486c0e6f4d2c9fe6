/*
 * Builds and saves scan create-new-job capture forms for processes, and rebuilds saved ones
 * against the latest process. GenerateForm works through the requested processes and
 * RegenerateForm takes one saved form. Both read the process's initialization variables, keep the
 * folder and document types and their variable names in instance fields, set the current process
 * summary and then call BuildScanCNJForm. That method lays out the scan control, adds form
 * variables and capture actions, and wires a job-creating .NET action and a clear action to the
 * control's create-new-job event. After saving, the process's associated-form record can be sent
 * to the process service, so the fields must be filled before BuildScanCNJForm runs.
 */
namespace DalsaTix.Core.Forms
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Integration.Model;

    #endregion Using Directives

    /// <summary>
    /// ScanCreateNewJobFormBuilder class.
    /// </summary>
    public partial class ScanCreateNewJobFormBuilder : CaptureFormBuilder
    {
        /// <summary>
        /// Builder input, or null when the object passed to the constructor is not the scan
        /// create-new-job kind, since the cast uses "as". RegenerateForm replaces it with a fresh
        /// instance.
        /// </summary>
        private BuildScanCNJFormData buildFormData;
        /// <summary>
        /// Process the form is being built for. It must be set before BuildScanCNJForm, because the
        /// process type, case reference and process identity parameters are read from it, and
        /// afterwards it fills the associated-form record.
        /// </summary>
        private ProcessSummary currentProcessSummary;
        /// <summary>
        /// Folder type found in the process input variables. When it has a non-empty Id, it wins
        /// over the document type for the job's input variable, and it is stamped on the form when
        /// not null.
        /// </summary>
        private FolderTypeIdentity folderIdentity;
        /// <summary>
        /// Document type found in the process input variables. It is used for the job's input
        /// variable only when no folder type with a non-empty Id is present.
        /// </summary>
        private DocumentTypeIdentity documentIdentity;
        /// <summary>
        /// Name of the process variable that receives the scanned folder Id when the job is
        /// created.
        /// </summary>
        private string folderVariableName;
        /// <summary>
        /// Name of the process variable that receives the scanned document Id when no folder type
        /// applies.
        /// </summary>
        private string documentVariableName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanCreateNewJobFormBuilder"/> class.
        /// </summary>
        /// <param name="buildFormData">Model object containing variables required for form builder.</param>
        public ScanCreateNewJobFormBuilder(BuildFormData buildFormData)
        {
            // The "as" cast gives null for any other builder data type, and GenerateForm then
            // skips all work and returns an empty collection.
            this.buildFormData = buildFormData as BuildScanCNJFormData;
        }

        /// <summary>
        /// Method which generates form and returns information about form generation.
        /// </summary>
        /// <param name="sessionId">Dalsatix session id.</param>
        /// <returns>Model Object BuildFormResultCollection.</returns>
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Only failures are added to this collection. A process whose form is built and saved
            // adds nothing, so an empty result after a non-empty process list means every form was
            // saved.
            var result = new BuildFormResultCollection();
            // One associated-form object is reused for every process in the loop, and its
            // identities are overwritten on each successful save.
            var associatedForm = new ProcessAssociatedForm();
            associatedForm.ProcessIdentity = new ProcessIdentity();
            associatedForm.FormIdentity = new FormIdentity();

            if (buildFormData != null)
            {
                // Each process is handled on its own. An exception from saving, such as a
                // duplicate name, leaves the loop, so later processes are not built.
                foreach (var processIdentity in buildFormData.Processes)
                {
                    var formResult = new BuildFormResult();
                    this.CheckWhetherProcessIsProtected(processIdentity.Identity);
                    var captureScanCNJForm = new CaptureScanCNJForm();
                    // Layout flags for the new form: the last row stretches to fill the space,
                    // heights are relative, and mandatory fields show an asterisk.
                    captureScanCNJForm.ExpandLastRowToFit = true;
                    captureScanCNJForm.UseRelativeHeight = true;
                    captureScanCNJForm.ShowMandatoryAsterisk = true;

                    // A process that already has a scan create-new-job form gets an error entry
                    // instead of a second form.
                    if (this.DoesFormExist(sessionId, processIdentity.Identity.Id, FormType.CaptureScanCNJForm))
                    {
                        formResult.ErrorMessage = string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.GetString(StringName.ProcessNameCreatedDuplicateCNJForm),
                            processIdentity.Identity.Name);
                        result.Add(formResult);
                    }
                    else if (!processIdentity.CaptureEnabled)
                    {
                        // The localized message is formatted with the process name and ends with a
                        // newline, so several messages can be joined into one text.
                        formResult.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.CaptureNodesAreDisabled) + "\n", processIdentity.Identity.Name);
                        result.Add(formResult);
                    }
                    else
                    {
                        // Name and category come from the builder data first. The process-based
                        // fallback name below is used only if this leaves the name empty.
                        SetFormNameAndCategory(captureScanCNJForm, this.buildFormData);

                        // Input variables given by the caller take precedence. Otherwise they are
                        // fetched from the process itself.
                        ProcessInitialization processInitVariables = null;

                        // use InputVariables if provided.
                        if (this.buildFormData.InputVariables != null && this.buildFormData.InputVariables.Count > 0)
                        {
                            // get process init variables from input variables
                            processInitVariables = new ProcessInitialization();
                            // The caller's variables are wrapped in a new job variable collection
                            // inside a fresh initialization object, so the rest of the build sees
                            // the same shape as a process lookup.
                            processInitVariables.InputVariables = new JobVariableCollection(this.buildFormData.InputVariables);
                        }
                        else
                        {
                            // get process init variables from process info
                            processInitVariables = CaptureFormVariableHelper.GetProcessInitVariables(sessionId, processIdentity.Identity);
                        }

                        // The folder and document fields are refreshed only when the variables
                        // pass validation. Otherwise the process gets an error entry and the
                        // fields keep the values from an earlier process in the loop.
                        if (AreProcessInputVariablesValid(processInitVariables))
                        {
                            // These four fields must be set before BuildScanCNJForm, which reads
                            // them to stamp the form's types and to build the job's input variable
                            // member.
                            documentIdentity = CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitVariables);
                            documentVariableName = this.GetDocumentVariableNameFromProcessInputVariables(processInitVariables);
                            folderIdentity = CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitVariables);
                            folderVariableName = this.GetFolderVariableNameFromProcessInputVariables(processInitVariables);

                            if (string.IsNullOrEmpty(captureScanCNJForm.FormIdentity.Name))
                            {
                                // Fallback name built from the process name, an underscore and the
                                // localized create-new-job text, with illegal characters stripped.
                                // For a process named "Claims" it becomes "Claims_" followed by
                                // that text.
                                captureScanCNJForm.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(processIdentity.Identity.Name + "_" + Strings.GetString(StringName.CreateNewJob), false);
                            }

                            SetFormDefaults(captureScanCNJForm, sessionId);
                            // Set just before the build, because the parameter builders reached
                            // from BuildScanCNJForm read the current process summary.
                            currentProcessSummary = processIdentity;
                            BuildScanCNJForm(sessionId, processIdentity, captureScanCNJForm, processInitVariables);

                            // For quick apps, the process's access tokens are fetched onto the
                            // builder data before that data is handed to
                            // SetDefaultResourceAccessToForm below.
                            if (this.buildFormData.IsQuickApp)
                            {
                                ProcessReader processReader = new ProcessReader();
                                processReader.GetLatestMapTypeAndVersion(processIdentity.Identity, Model.Enumerations.ProcessStatusType.Working);
                                this.buildFormData.NewResourceAccessTokens = processReader.GetProcessAccessTokens(processIdentity.Identity);
                            }

                            SetDefaultResourceAccessToForm(captureScanCNJForm, this.buildFormData);
                            try
                            {
                                SaveForm(sessionId, this.buildFormData.BuildAndRelease, captureScanCNJForm);
                            }
                            catch (FaultException e)
                            {
                                // A duplicate-name fault is recognized by comparing its message
                                // with the localized duplicate-form-name error text, and it is
                                // reported as a user error that names the form.
                                if (ErrorStrings.GetErrorString(ErrorCode.DuplicateFormName) == e.Message)
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.FormNameAlreadyExists, e, captureScanCNJForm.FormIdentity.Name);
                                }
                                
                                // Any other fault is rethrown unchanged, and the bare throw keeps
                                // its original stack trace.
                                throw;
                            }

                            // The saved form's name and Id are paired with the process's Id, name
                            // and version to record which form belongs to which process version.
                            associatedForm.FormIdentity.Name = captureScanCNJForm.FormIdentity.Name;
                            associatedForm.FormIdentity.Id = captureScanCNJForm.FormIdentity.Id;
                            associatedForm.ProcessIdentity.Id = currentProcessSummary.Identity.Id;
                            associatedForm.ProcessIdentity.Name = currentProcessSummary.Identity.Name;
                            associatedForm.ProcessIdentity.Version = currentProcessSummary.Identity.Version;
                            // In generation the process record is updated only when the caller
                            // asks for it. RegenerateForm always updates it.
                            if (this.buildFormData.UpdateAssociatedFilePathForProcess)
                            {
                                this.UpdateAssociatedFileForProcess(sessionId, associatedForm);
                            }
                        }
                        else
                        {
                            formResult.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Strings.GetString(StringName.ProcessHasNoCaptureVariables) + "\n", processIdentity.Identity.Name);
                            result.Add(formResult);
                        }
                    }
                }
            }

            // Holds one entry for each process that failed a check, and none for each form that
            // was saved.
            return result;
        }

        /// <summary>
        /// Method which regenerates scan cnj form based on latest process and form generation options provided.
        /// </summary>
        /// <param name="sessionId">Dalsatix session id.</param>
        /// <param name="form">Model object form.</param>
        /// <param name="regenerateFormOptions">Model object regenerate form options.</param>
        /// <returns>Model Object BuildFormResultCollection.</returns>
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // Both arguments must be non-null before any field is touched.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // A separate copy of the source form's identity is taken before the form object is
            // rebuilt and saved, and is attached at the end so the saved form points back to its
            // source.
            var sourceFormIdentity = new FormIdentity { Id = form.FormIdentity.Id, Name = form.FormIdentity.Name, Version = form.FormIdentity.Version };
            // The same form object is rebuilt in place and saved, so the regenerated form keeps
            // the controls and settings it already had.
            var captureForm = form as CaptureScanCNJForm;
            var associatedForm = new ProcessAssociatedForm();
            associatedForm.ProcessIdentity = new ProcessIdentity();
            associatedForm.FormIdentity = new FormIdentity();
            // Fresh builder data replaces anything from the constructor. Regeneration always
            // builds and releases, but SaveForm below takes its release flag from the options.
            this.buildFormData = new BuildScanCNJFormData();
            // The process is taken from the identity stored in the form's generation settings,
            // which BuildScanCNJForm writes on every build. CaptureEnabled is set to true there.
            this.currentProcessSummary = GetProcessSummary(captureForm);
            this.buildFormData.BuildAndRelease = true;

            if (buildFormData != null)
            {
                if (!currentProcessSummary.CaptureEnabled)
                {
                    var errorMessage = string.Format(
                          CultureInfo.CurrentCulture,
                          Strings.GetString(StringName.CaptureNodesAreDisabled) + "\n",
                          this.currentProcessSummary.Identity.Name);
                    // The message is recorded and regeneration still goes on.
                    RegenerateFormsResult.Errors.Add(errorMessage);
                }

                // The version is set to zero before the lookup, so the variables are fetched with
                // a zero version, and the associated-form record below also stores version zero.
                this.currentProcessSummary.Identity.Version = 0.00;
                var processInitVariables = CaptureFormVariableHelper.GetProcessInitVariables(sessionId, this.currentProcessSummary.Identity);
                if (AreProcessInputVariablesValid(processInitVariables))
                {
                    documentIdentity = CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitVariables);
                    documentVariableName = this.GetDocumentVariableNameFromProcessInputVariables(processInitVariables);
                    folderIdentity = CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitVariables);
                    folderVariableName = this.GetFolderVariableNameFromProcessInputVariables(processInitVariables);
                    // Regeneration options are applied to the form before it is rebuilt.
                    UpdateFormUsingRegenerateOptions(captureForm, regenerateFormOptions);
                    BuildScanCNJForm(sessionId, this.currentProcessSummary, captureForm, processInitVariables);
                    // Runs after the build, which replaces the scan control's variables view.
                    // Initialization-variable controls that no action uses are dropped from that
                    // view.
                    RemoveUnusedVariableControls(((CreateNewJobScanCaptureControl)captureForm.GetFormControl("ScanControl")).VariablesView, captureForm);
                    captureForm.SourceFormIdentity = sourceFormIdentity;
                    captureForm.IsRegenerateForm = true;

                    // Saved with the release flag and options from the caller rather than from the
                    // builder data.
                    this.SaveForm(sessionId, regenerateFormOptions.Release, captureForm, regenerateFormOptions);
                    associatedForm.FormIdentity.Name = captureForm.FormIdentity.Name;
                    associatedForm.FormIdentity.Id = captureForm.FormIdentity.Id;
                    associatedForm.ProcessIdentity.Id = this.currentProcessSummary.Identity.Id;
                    associatedForm.ProcessIdentity.Name = this.currentProcessSummary.Identity.Name;
                    associatedForm.ProcessIdentity.Version = this.currentProcessSummary.Identity.Version;
                    this.UpdateAssociatedFileForProcess(sessionId, associatedForm);
                }
                else
                {
                    var errorMessage = string.Format(
                          CultureInfo.CurrentCulture,
                          Strings.GetString(StringName.ProcessHasNoCaptureVariables) + "\n",
                          this.currentProcessSummary.Identity.Name);
                    // When the process has no valid capture variables, the form is left unsaved
                    // and only this message is recorded.
                    RegenerateFormsResult.Errors.Add(errorMessage);
                }
            }

            // Returns the shared result object, which holds any error messages gathered above.
            return RegenerateFormsResult;
        }

        /// <summary>
        /// Method which add new Clear and Update reference actions on form.
        /// This only applies to scan create new job form builder.
        /// </summary>
        /// <param name="form">Dalsatix path.</param>
        protected override void AddNewCaptureFormActions(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            CommonInfo formInfo = this.GetCommonInfo(form);
            // Takes the first create-new-job capture control on the form, so the form must already
            // hold one. BuildScanCNJForm adds it to the cell before calling this method.
            FormControl captureControl = form.GetFormControlsBasedOnType(FormControlType.CreateNewJobCaptureControl)[0];
            // Seven .NET actions are made for the control and added to the form. Their identities
            // are then wrapped in summaries so the control's events can refer to them.
            DotNetAction deleteDocumentsAction = CreateDeleteDocumentsAction(captureControl, formInfo);
            form.Actions.Add(form, deleteDocumentsAction, FormActionType.DotNet);
            DotNetAction rejectDocumentsAction = CreateRejectDocumentsAction(captureControl, formInfo);
            form.Actions.Add(form, rejectDocumentsAction, FormActionType.DotNet);
            DotNetAction undoRejectDocumentsAction = CreateUnrejectDocumentsAction(captureControl, formInfo);
            form.Actions.Add(form, undoRejectDocumentsAction, FormActionType.DotNet);
            DotNetAction mergeDocumentAction = CreateMergeDocumentAction(captureControl, formInfo);
            form.Actions.Add(form, mergeDocumentAction, FormActionType.DotNet);
            DotNetAction mergeDocumentsAction = this.CreateMergeDocumentsAction(captureControl, formInfo);
            form.Actions.Add(form, mergeDocumentsAction, FormActionType.DotNet);
            DotNetAction rejectPagesAction = CreateRejectPagesAction(captureControl, formInfo);
            form.Actions.Add(form, rejectPagesAction, FormActionType.DotNet);
            DotNetAction undoRejectPagesAction = CreateUnrejectPagesAction(captureControl, formInfo);
            form.Actions.Add(form, undoRejectPagesAction, FormActionType.DotNet);

            FormActionSummary deleteDocumentsActionSum = new FormActionSummary()
            {
                Identity = deleteDocumentsAction.Identity
            };

            FormActionSummary rejectDocumentsActionSum = new FormActionSummary()
            {
                Identity = rejectDocumentsAction.Identity
            };

            FormActionSummary undoRejectDocumentsActionSum = new FormActionSummary()
            {
                Identity = undoRejectDocumentsAction.Identity
            };

            FormActionSummary mergeDocumentActionSum = new FormActionSummary()
            {
                Identity = mergeDocumentAction.Identity
            };

            FormActionSummary mergeDocumentsActionSum = new FormActionSummary()
            {
                Identity = mergeDocumentsAction.Identity
            };

            FormActionSummary rejectPagesActionSum = new FormActionSummary()
            {
                Identity = rejectPagesAction.Identity
            };

            FormActionSummary undoRejectPagesActionSum = new FormActionSummary()
            {
                Identity = undoRejectPagesAction.Identity
            };

            // The control's event list is refreshed before the loop below, so the actions are
            // attached to the current set of events.
            captureControl.ManageNewEvents();

            // [SCAN-2859] this is a case of a form being regenerated from another form
            // need to pick off all child controls of batch nodes and update the names of
            // those controls before the associated events are created below.
            (captureControl as CreateNewJobScanCaptureControl).UpdateEvents();

            // Each "before" event gets the summary of its matching action. BeforeImport is listed
            // on purpose with no action, and any other event type is left unchanged.
            foreach (FormEvent formEvent in captureControl.FormControlEvents)
            {
                switch (formEvent.EventType)
                {
                    case FormEventType.BeforeDeleteDocuments:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, deleteDocumentsActionSum);
                            break;
                        }

                    case FormEventType.BeforeRejectDocuments:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, rejectDocumentsActionSum);
                            break;
                        }

                    case FormEventType.BeforeUnrejectDocuments:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, undoRejectDocumentsActionSum);
                            break;
                        }

                    case FormEventType.BeforeMergeDocument:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, mergeDocumentActionSum);
                            break;
                        }

                    case FormEventType.BeforeMergeDocuments:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, mergeDocumentsActionSum);
                            break;
                        }

                    case FormEventType.BeforeRejectPages:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, rejectPagesActionSum);
                            break;
                        }

                    case FormEventType.BeforeUnrejectPages:
                        {
                            formEvent.Actions.AddOrReplace(formEvent, undoRejectPagesActionSum);
                            break;
                        }

                    case FormEventType.BeforeImport:
                        break;
                }
            }
        }

        /// <summary>
        /// Method which updates old actions on scan cnj form.
        /// </summary>
        /// <param name="form">Dalsatix form.</param>
        protected override void UpdateOldCaptureFormActions(Form form)
        {
            // The base updates run first, then the two actions named after the capture control.
            base.UpdateOldCaptureFormActions(form);

            // A form without a capture control is left with only the base updates.
            FormControl captureControl = GetCaptureControl(form);
            if (captureControl != null)
            {
                // Action names are the control name plus a fixed suffix. For a control named
                // "ScanControl" they are "ScanControlChangeDocumentTypeAction" and
                // "ScanControlRotatePagesAction".
                this.UpdateOldCaptureFormAction(captureControl.Name + "ChangeDocumentTypeAction", form, FormEventType.BeforeChangeDocumentType, true);
                this.UpdateOldCaptureFormAction(captureControl.Name + "RotatePagesAction", form, FormEventType.BeforeRotatePages, false);
            }
        }

        /// <summary>
        /// Method which updates old rotate page action on scan cnj form.
        /// </summary>
        /// <param name="form">Dalsatix form.</param>
        protected override void UpdateRotatePagesAction(Form form)
        {
            // supporting sdk 4.2 regeneration.
            FormControl captureControl = GetCaptureControl(form);
            // Without a capture control nothing is updated.
            if (captureControl != null)
            {
                this.UpdateOldCaptureFormAction(captureControl.Name + "RotatePagesAction", form, FormEventType.BeforeRotatePages, false);
            }
        }

        /// <summary>
        /// Method which removes unused variable controls from scan capture form.
        /// </summary>
        /// <param name="newForm">Model Object newForm.</param>
        /// <param name="captureBuildForm">Model Object captureBuildForm.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1126:PrefixCallsCorrectly",
            Justification = "Reviewed.")]
        protected override void RemoveUnusedVariableControls(CaptureVariablesView newForm, Form captureBuildForm)
        {
            // [DCS-6593] If variable is not used in events and actions remove it from form.
            ArgumentValidator.ValidateForNotNull("newForm", newForm);
            ArgumentValidator.ValidateForNotNull("scanBuildForm", captureBuildForm);

            // Walks every column, row and cell of the variables view and rebuilds each cell's
            // control list.
            foreach (FormColumn column in newForm.Columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // Removals go to a copy of the cell's controls, so the collection being
                        // enumerated is not changed during the loop.
                        var filterCellControls = new FormControlCollection();
                        filterCellControls.AddRange(cell.CellControls);
                        foreach (FormControl control in cell.CellControls)
                        {
                            // Only controls whose names end with the initialization-variable
                            // postfix, compared with ordinal and case-sensitive rules, are
                            // candidates. Any other control stays even if no action uses it.
                            if (control.Name.EndsWith(InitVarPostfix, StringComparison.Ordinal) && captureBuildForm.IsControlUsedInActions(control.Name) == false)
                            {
                                filterCellControls.Remove(control);
                            }
                        }

                        // The filtered copy replaces the cell's list. A cell with no matching
                        // controls gets back the same set of controls.
                        cell.CellControls = filterCellControls;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the scan create-new-job form of the process: its scan control with the
        /// process's initialization variables, and the actions that create the job when the
        /// control asks for it and then clear the case reference.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="process">The process the form creates jobs of.</param>
        /// <param name="form">The form to build.</param>
        /// <param name="initVars">The process's initialization variables.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Kept for the builder's calls")]
        private void BuildScanCNJForm(string sessionId, ProcessSummary process, CaptureScanCNJForm form, ProcessInitialization initVars)
        {
            ArgumentValidator.ValidateForNotNull("process", process);
            // A new form gets its first column here, because the scan control is placed in the
            // first cell of the first row of that column below.
            if (form.Columns.Count == 0)
            {
                this.AddFormColumn(form);
            }

            // Existing generation settings are kept on regeneration. The identity is overwritten
            // with the process's, and GetProcessSummary reads it back on later regenerations.
            form.FormGenerationSettings = form.FormGenerationSettings ?? new FormGenerationSettings();
            form.FormGenerationSettings.Identity = process.Identity;
            // Must come after the folder and document identity fields are filled, since those are
            // what get stamped on the form.
            this.AddDocumentAndFolderTypes(form);
            // Adds the empty variables that the scan control and the create-job action use.
            this.AddScanFormVariables(form);

            Cell cell = form.Columns[0].Rows[0].Cells[0];
            CreateNewJobScanCaptureControl scanControl = this.CreateScanControl(form, cell);
            // The variables view is rebuilt from the initialization variables each time, so the
            // controls follow the process's current variables.
            scanControl.VariablesView = this.CreateInitializationForm(scanControl.VariablesView, form.FormIdentity, initVars, process.Identity);
            // A reused control is already on the form, and only a newly created one is added to
            // the cell, which avoids placing it twice.
            if (form.GetFormControl(scanControl.Name) == null)
            {
                cell.CellControls.Add(scanControl);
            }

            // Runs after the control is on the form, because AddNewCaptureFormActions looks the
            // control up on the form by its type.
            this.AddNewCaptureFormActions(form);

            // The create-job action uses the process information but not its version, and it comes
            // before the clear action in the array passed for each create-new-job event.
            FormAction[] createJobActions = { this.CreateJobUsingProcessTypeAction(scanControl, initVars, true, false), this.CreateClearCaseReferenceAction() };
            foreach (FormEvent formEvent in scanControl.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.OnCreateNewJob)
                {
                    this.AddEventActions(form, formEvent, createJobActions);
                }
            }
        }

        /// <summary>
        /// Builds a process summary from the identity stored in the form's generation settings,
        /// with the process type read from the process map and converted through an integer to the
        /// enum.
        /// </summary>
        private ProcessSummary GetProcessSummary(CaptureScanCNJForm form)
        {
            ProcessReader processReader = new ProcessReader();
            processReader.GetLatestMapVersion(form.FormGenerationSettings.Identity, Model.Enumerations.ProcessStatusType.Working);
            return new ProcessSummary(form.FormGenerationSettings.Identity) { ProcessType = (ProcessType)(int)processReader.GetMapProcessType(form.FormGenerationSettings.Identity.Id), CaptureEnabled = true };
        }

        private void AddDocumentAndFolderTypes(CaptureScanCNJForm captureForm)
        {
            // Each type is set only when found, so a regenerated form keeps its earlier folder or
            // document type when the process no longer provides one.
            if (folderIdentity != null)
            {
                captureForm.FolderTypeIdentity = folderIdentity;
            }

            if (documentIdentity != null)
            {
                captureForm.DocTypeIdentity = documentIdentity;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1126:PrefixCallsCorrectly",
            Justification = "Reviewed.")]
        private void AddScanFormVariables(CaptureScanCNJForm captureForm)
        {
            // Older forms may have no variable collection, so one is created before any variable
            // is added.
            if (captureForm.FormVariables == null)
            {
                captureForm.FormVariables = new FormVariableCollection();
            }

            // Six empty variables are added or updated by name, so a rebuild does not add a second
            // copy of any of them.
            var batchId = CreateEmptyFormVariable(BatchId);
            captureForm.FormVariables.AddOrUpdateFormVariable(batchId);

            var documentId = CreateEmptyFormVariable(DocumentId);
            captureForm.FormVariables.AddOrUpdateFormVariable(documentId);

            var folderId = CreateEmptyFormVariable(FolderId);
            captureForm.FormVariables.AddOrUpdateFormVariable(folderId);

            var jsonData = CreateEmptyFormVariable(JsonData);
            captureForm.FormVariables.AddOrUpdateFormVariable(jsonData);

            // The "JobId" variable is the form field that the job identity's Id member reads from
            // in CreateJobInitializationParameter.
            var caseReference = CreateEmptyFormVariable("JobId");
            captureForm.FormVariables.AddOrUpdateFormVariable(caseReference);

            var availableVolume = CreateEmptyFormVariable(AvailableVolume);
            captureForm.FormVariables.AddOrUpdateFormVariable(availableVolume);
        }

        private CreateNewJobScanCaptureControl CreateScanControl(Form form, Cell cell)
        {
            // The control is found by the fixed name "ScanControl", the same name RegenerateForm
            // uses to reach the variables view.
            FormControl existingScanControl = form.GetFormControl("ScanControl");
            if (existingScanControl == null)
            {
                var scanControl =
                    (CreateNewJobScanCaptureControl)FormControlFactory.CreateControl(form.FormIdentity, (short)FormControlType.CreateNewJobCaptureControl, false);
                // A new control is 650 high and 10 narrower than its cell. A cell 800 wide gives a
                // control 790 wide.
                scanControl.Height = 650;
                scanControl.Width = cell.Width - 10;
                scanControl.Name = "ScanControl";
                scanControl.DisplayIndex = 1;
                scanControl.EnableDocumentFields = true;
                scanControl.EnableFolderFields = true;
                scanControl.DocumentDisplayText = "Document";
                scanControl.FolderDisplayText = "Folder";
                scanControl.ProcessDisplayText = "Process";

                return scanControl;
            }
            else
            {
                // A reused control first has its events refreshed and updated, the same steps
                // AddNewCaptureFormActions takes, so later event wiring sees the current events.
                existingScanControl.ManageNewEvents();

                CreateNewJobScanCaptureControl scanControl =
                    existingScanControl as CreateNewJobScanCaptureControl;
                scanControl.UpdateEvents();

                return scanControl;
            }
        }

        /// <summary>
        /// Builds a .NET action that calls the SDK job service's CreateJobUsingProcessType method
        /// from an assembly loaded as a file. It gets a new GUID on each build and a name formed
        /// from the control name, such as "ScanControlCreateJobUsingProcessType".
        /// </summary>
        private DotNetAction CreateJobUsingProcessTypeAction(
            FormControl captureControl,
            ProcessInitialization initializationVariables,
            bool useProcessInfo,
            bool useVersion)
        {
            var job = new DotNetAction();
            job.Identity.Id = BinaryConverter.GenerateGuid();
            job.Identity.Name = captureControl.Name + "CreateJobUsingProcessType";
            job.Identity.ActionType = FormActionType.DotNet;
            job.Method = new Method();
            job.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            job.Method.AssemblyLoadType = "File";
            job.Method.AssemblyName = "TaldeRo.Sdk.dll";
            job.Method.DupMethodNo = 1;
            job.Method.DupMethodNoSpecified = true;
            job.Method.Parameters = CreateJobUsingProcessTypeParameters(captureControl.Name, initializationVariables, useProcessInfo, useVersion);

            // Set Language Info
            job.Languages = new EventLanguageCollection();
            var iLang = new EventLanguage();
            iLang.Id = "Default";
            iLang.Language = "Default";
            job.Languages.Add(iLang);

            job.Method.ClassName = "TaldeRo.Sdk.JobService";
            job.Method.Name = "CreateJobUsingProcessType";
            // Excluded from the variables deployed form.
            job.ExcludeFromVariablesDeployedForm = true;
            return job;
        }

        private ParameterCollection CreateJobUsingProcessTypeParameters(
            string controlName,
            ProcessInitialization initializationVariables,
            bool useProcessInfo,
            bool useVersion)
        {
            // The six parameters are built in turn and added at the end in a fixed order: session,
            // process type, case reference, process identity, job initialization and return value.
            ParameterCollection parameters = new ParameterCollection();

            // CTOR 23 - Session ID Parameter
            Parameter session = CreateSessionIdParameter();

            // CTOR 24 - Process Type Parameter
            Parameter processType = this.CreateProcessTypeParameter();

            // CTOR 24 - Case Reference Parameter
            Parameter caseReference = this.CreateCaseReferenceParameter();

            // CTOR 24 - Process Identity Parameter
            Parameter processIdentity = this.CreateProcessIdentityParameter(currentProcessSummary.Identity, useProcessInfo, useVersion);

            // CTOR 24 - Job Initialization Parameter
            Parameter jobInitialization = this.CreateJobInitializationParameter(controlName);

            // A null or empty variable list adds no members, and the job then carries only the
            // folder or document input variable.
            if (initializationVariables.InputVariables != null && initializationVariables.InputVariables.Count > 0)
            {
                foreach (JobVariable jobVar in initializationVariables.InputVariables)
                {
                    // A variable of any type other than the six excluded here is bound to its form
                    // variable. For a string variable "Amount", a member maps Id "Amount" to form
                    // variable "Amount" plus the postfix. The SCANNED_EVENT_USED variable, matched
                    // case-insensitively, is never bound this way, whatever its type.
                    if (jobVar.VariableType != VariableType.File && jobVar.VariableType != VariableType.CompositeJson
                        && jobVar.VariableType != VariableType.XmlType && jobVar.VariableType != VariableType.Time
                        && jobVar.VariableType != VariableType.DateTimeOffset && jobVar.VariableType != VariableType.Decimal
                        && string.Equals(jobVar.Id, "SCANNED_EVENT_USED", StringComparison.OrdinalIgnoreCase) == false)
                    {
                        string formVariableName = jobVar.Id + InitVarPostfix;
                        Member processInitVaribale = CreateEventMember(jobVar.Id, formVariableName);
                        // Member[1] is the InputVariables member that
                        // CreateJobInitializationParameter adds second, so these entries follow
                        // its folder or document entry.
                        jobInitialization.Member[1].SubMember.Add(processInitVaribale);
                    }
                    else if (string.Equals(jobVar.Id, "SCANNED_EVENT_USED", StringComparison.OrdinalIgnoreCase))
                    {
                        // SCANNED_EVENT_USED gets its own member in place of a form-field binding.
                        Member processInitVaribale = this.CreateScannedEventUsedMember(jobVar.Id);
                        jobInitialization.Member[1].SubMember.Add(processInitVaribale);
                    }
                }
            }

            // CTOR 24 - Return Parameter
            Parameter returnParam = CreateReturnParameter();

            parameters.Add(session);
            parameters.Add(processType);
            parameters.Add(caseReference);
            parameters.Add(processIdentity);
            parameters.Add(jobInitialization);
            parameters.Add(returnParam);

            return parameters;
        }

        private Parameter CreateProcessTypeParameter()
        {
            Parameter processType = new Parameter();
            // Passed as an inline Int16. A main process gives "1", a subprocess "2" and any other
            // type "0".
            processType.Direction = "in";
            processType.Source = "inline";
            processType.Field = string.Empty;
            processType.DataType = "System.Int16";
            processType.Value = string.Empty;
            processType.Name = "processType";
            processType.Selection = false;

            if (this.currentProcessSummary.ProcessType == ProcessType.MainProcess || this.currentProcessSummary.ProcessType == ProcessType.Subprocess)
            {
                short value = 0;
                if (this.currentProcessSummary.ProcessType == ProcessType.MainProcess)
                {
                    value = 1;
                    processType.Value = value.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    value = 2;
                    processType.Value = value.ToString(CultureInfo.CurrentCulture);
                }
            }
            else
            {
                short value = 0;
                processType.Value = value.ToString(CultureInfo.CurrentCulture);
            }

            return processType;
        }

        private Parameter CreateCaseReferenceParameter()
        {
            Parameter caseReference;
            // Main processes and subprocesses read the case reference from the form field
            // "Case_Reference". Any other type gets a null parameter named "CaseReference".
            if (this.currentProcessSummary.ProcessType == ProcessType.MainProcess || this.currentProcessSummary.ProcessType == ProcessType.Subprocess)
            {
                caseReference = new Parameter();
                caseReference.Direction = "in";
                caseReference.Source = "form";
                caseReference.Field = "Case_Reference";
                caseReference.DataType = "System.String";
                caseReference.Value = string.Empty;
                caseReference.Name = "caseReference";
                caseReference.Selection = false;
            }
            else
            {
                caseReference = this.CreateNullParameter("CaseReference", "System.String", "in");
            }

            return caseReference;
        }

        private Parameter CreateReturnParameter()
        {
            Parameter returnParam = new Parameter();
            // The return value is a job identity, with one inline string member for its Id.
            returnParam.Direction = "ret";
            returnParam.Source = string.Empty;
            returnParam.Field = string.Empty;
            returnParam.DataType = "Agility.Sdk.Model.Jobs.JobIdentity";
            returnParam.Name = "Return Parameter";
            returnParam.Value = string.Empty;
            returnParam.Selection = false;
            returnParam.Member = new MemberCollection();

            Member member = new Member();
            member.Name = "Id";
            member.Source = "inline";
            member.Value = string.Empty;
            member.MemberType = "System.String";
            member.Selection = false;
            returnParam.Member.Add(member);
            return returnParam;
        }

        /// <summary>
        /// Builds a read-only capture clear action aimed at the "Case_Reference" variable, with a
        /// new GUID and the name "ClearCaseReference" each time.
        /// </summary>
        private ClearAction CreateClearCaseReferenceAction()
        {
            ClearAction clearCaseReferenceAction = new ClearAction();
            clearCaseReferenceAction.Identity.Id = BinaryConverter.GenerateGuid();
            clearCaseReferenceAction.Identity.Name = "ClearCaseReference";
            clearCaseReferenceAction.Identity.ActionType = FormActionType.Clear;
            clearCaseReferenceAction.Method = new Method();
            clearCaseReferenceAction.Method.DupMethodNoSpecified = false;

            // Set Language Info
            clearCaseReferenceAction.Languages = new EventLanguageCollection();
            EventLanguage eLang = new EventLanguage();
            eLang.Id = "Default";
            eLang.Language = "Default";
            clearCaseReferenceAction.Languages.Add(eLang);

            ControlIdentityCollection controlIdentities = new ControlIdentityCollection();
            ControlIdentity controlIdentity = new ControlIdentity();
            controlIdentity.ControlType = ParameterSource.Variable;
            controlIdentity.ControlName = "Case_Reference";
            controlIdentities.Add(controlIdentity);
            clearCaseReferenceAction.Controls = controlIdentities;
            clearCaseReferenceAction.IsReadOnly = true;
            clearCaseReferenceAction.IsCapture = true;
            clearCaseReferenceAction.ExcludeFromVariablesDeployedForm = true;
            return clearCaseReferenceAction;
        }

        private Parameter CreateJobInitializationParameter(string controlName)
        {
            // The parameter tree has two members: Member[0] is the job identity, and Member[1] is
            // the input variable array that CreateJobUsingProcessTypeParameters appends to.
            Parameter jobInitialization = new Parameter()
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "Agility.Sdk.Model.Jobs.JobInitialization2",
                Name = "jobInitialization",
                Value = string.Empty,
                Selection = false
            };

            Member member = new Member();
            member.Name = "JobIdentity";
            member.MemberType = "Agility.Sdk.Model.Jobs.JobIdentity";
            member.Source = member.Value = member.Field = string.Empty;
            member.SubMember = new MemberCollection();

            // ID Sub Member
            Member idMember = this.CreateBasicMember();
            idMember.MemberType = "System.String";
            idMember.Name = "Id";

            string value;
            // The Id member takes both its value and its field from "JobId", the form variable
            // that AddScanFormVariables creates.
            idMember.Value = value = "JobId";
            idMember.Field = value;

            member.SubMember.Add(idMember);

            // Job Variables Sub Member
            Member jobVariablesMember = new Member();
            jobVariablesMember.Name = "InputVariables";
            jobVariablesMember.Source = string.Empty;
            jobVariablesMember.MemberType = "Agility.Sdk.Model.Variables.InputVariable[]";
            jobVariablesMember.Value = string.Empty;
            jobVariablesMember.Field = string.Empty;
            jobVariablesMember.Selection = false;
            jobVariablesMember.Index = 0;

            // Job Variables Sub Member Array
            Member jobVariablesArrayMember = new Member();
            jobVariablesArrayMember.Source = string.Empty;
            jobVariablesArrayMember.MemberType = "Agility.Sdk.Model.Variables.InputVariable";
            jobVariablesArrayMember.Value = string.Empty;
            jobVariablesArrayMember.Field = string.Empty;
            jobVariablesArrayMember.Selection = false;
            jobVariablesArrayMember.Index = 0;

            // Job Variables Sub Member Array SubMembers
            Member jobVariableNameMember = new Member();
            jobVariableNameMember.Name = "Id";
            jobVariableNameMember.Source = "inline";
            jobVariableNameMember.MemberType = "System.String";
            jobVariableNameMember.Field = string.Empty;
            jobVariableNameMember.Selection = false;
            jobVariableNameMember.Index = 0;
            // A folder type with a non-empty Id wins over a document type. When neither has one,
            // the Id member's value is not set here.
            if (folderIdentity != null && !string.IsNullOrEmpty(folderIdentity.Id))
            {
                jobVariableNameMember.Value = this.folderVariableName;
            }
            else if (documentIdentity != null && !string.IsNullOrEmpty(documentIdentity.Id))
            {
                jobVariableNameMember.Value = this.documentVariableName;
            }

            Member jobVariableValueMember = new Member();
            jobVariableValueMember.Name = "Value";
            jobVariableValueMember.Source = "form";
            jobVariableValueMember.MemberType = "System.Object";
            jobVariableValueMember.Value = "Custom";
            jobVariableValueMember.Selection = false;
            jobVariableValueMember.Index = 0;
            // The value comes from the scan control's output. For a control named "ScanControl"
            // with a folder type, the field is "ScanControl.outputFolderId", and with only a
            // document type it is "ScanControl.outputDocumentId".
            if (folderIdentity != null && !string.IsNullOrEmpty(folderIdentity.Id))
            {
                jobVariableValueMember.Field = string.Format(CultureInfo.InvariantCulture, "{0}.outputFolderId", controlName);
            }
            else if (documentIdentity != null && !string.IsNullOrEmpty(documentIdentity.Id))
            {
                jobVariableValueMember.Field = string.Format(CultureInfo.InvariantCulture, "{0}.outputDocumentId", controlName);
            }

            jobVariablesArrayMember.SubMember = new MemberCollection();
            jobVariablesArrayMember.SubMember.Add(jobVariableNameMember);
            jobVariablesArrayMember.SubMember.Add(jobVariableValueMember);

            jobVariablesMember.SubMember = new MemberCollection();
            jobVariablesMember.SubMember.Add(jobVariablesArrayMember);

            // The order matters, because the caller adds process variables through Member[1].
            jobInitialization.Member = new MemberCollection();
            jobInitialization.Member.Add(member);
            jobInitialization.Member.Add(jobVariablesMember);

            return jobInitialization;
        }

        private void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedFile)
        {
            // The channel factory is disposed when the using block ends. The record is sent
            // through one channel made from it, and a failed call propagates to the caller.
            using (CoreServiceChannelFactory<IProcessService> coreProcessServiceChannel = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                var channel = coreProcessServiceChannel.CreateChannel();
                channel.UpdateAssociatedFileForProcess(sessionId, processAssociatedFile);
            }
        }
    }
}
