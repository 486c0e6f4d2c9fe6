/*
 * Builds, saves and links one Create New Job form per selected process, and can also regenerate an
 * existing one from its stored process identity. GenerateForm and RegenerateForm set the shared
 * currentProcessSummary field first, because BuildCNJForm and every action and label helper read
 * the process type and identity from it. BuildCNJForm gets the process input variables, lays out
 * one column with two rows, and fills a variables cell and a button cell. It then wires the button
 * events to SDK actions, and the key strings of the formActions dictionary tie those actions to
 * the events. For folder variables, a create-folder action writes its result into a form variable
 * named after the variable, and the upload control reads its folder location from that same form
 * variable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Entities;
using System.Linq;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// This FormBuilder builds the Create New Job form.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "It is required.")]
    public class CreateNewJobFormBuilder : FormBuilder
    {
        /// <summary>
        /// Hold the BuildFormData for the Create New Job Form.
        /// </summary>
        private BuildCNJFormData buildFormData;
        
        /// <summary>
        /// Current destination process.
        /// </summary>
        private ProcessSummary currentProcessSummary;

        /// <summary>
        /// Data object form builder used to generate form.
        /// </summary>
        private DataObjectFormBuilder dataObjectFormBuilder;

        /// <summary>
        /// Names of document variables whose form already holds a control of a type other than
        /// FileUpload under the variable's Id. AddFormLabelAndVariablesCell fills it, and both
        /// AddDocumentVariablesAsFormVariables and CreateCaptureVariableActions then skip such
        /// variables. This works only because BuildCNJForm builds the variable cell before it adds
        /// form variables and capture actions.
        /// </summary>
        private StringCollection existingDocumentControlCollection = new StringCollection();
        /// <summary>
        /// Create New Job FormBuilder constructor.
        /// </summary>
        public CreateNewJobFormBuilder(BuildFormData buildFormData)
        {
            // The "as" cast gives null when the argument is some other BuildFormData type or null.
            // GenerateForm then throws a NullReferenceException when it reads Processes.
            // RegenerateForm does not depend on this value, because it replaces the field with a
            // new BuildCNJFormData.
            this.buildFormData = buildFormData as BuildCNJFormData;
        }
        
        /// <summary>
        /// This method generates a Create New Job Form.
        /// </summary>
        /// <returns>Name of the Created Form.</returns>
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Each process in the list gets its own form, built and saved in full before the next
            // one starts. The fields currentProcessSummary and buildFormData are shared across
            // iterations, so each pass overwrites them for that process.
            foreach (ProcessSummary processSummary in buildFormData.Processes)
            {
                // The protection check runs before any form object is created, so a failure here
                // leaves nothing half-built for this process.
                CheckWhetherProcessIsProtected(processSummary.Identity);

                SimpleForm newForm = new SimpleForm();

                newForm.UseRelativeHeight = true;
                newForm.ShowMandatoryAsterisk = true;
                // Must be set before SetFormNameAndCategory and BuildCNJForm run. The default
                // name, the heading label, the case reference control and the SDK method choice
                // all read the process from this field.
                currentProcessSummary = processSummary;
                ProcessAssociatedForm processAssociatedForm = new ProcessAssociatedForm();
                processAssociatedForm.ProcessIdentity = new ProcessIdentity();
                processAssociatedForm.FormIdentity = new FormIdentity();

                SetFormNameAndCategory(newForm, buildFormData);

                // If Form name not set then default it as processname + suffix "BuildCNJForm".
                if (string.IsNullOrEmpty(newForm.FormIdentity.Name))
                {
                    // Example: a process named "Order Entry" gives a name built from
                    // RemoveIllegalCharacters applied to that name, with "BuildCNJForm" appended.
                    // Any name already set by SetFormNameAndCategory is kept.
                    newForm.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(currentProcessSummary.Identity.Name, false) + "BuildCNJForm";
                }

                // Before setting defaults, set the automatically populate flag to false
                // since Create new job forms don't need to pull values from the DB.
                buildFormData.FormIdentity.AutomaticallyPopulate = false;

                // Set various defaults for the form including form style, etc.
                SetFormDefaults(newForm, sessionId);  

                // A supplied form Id and version are carried over onto the new form. When no Id is
                // given, the form keeps whatever identity the earlier steps left on it.
                if (!string.IsNullOrWhiteSpace(buildFormData.FormIdentity.Id))
                {
                    newForm.FormIdentity.Id = buildFormData.FormIdentity.Id;
                    newForm.FormIdentity.Version = buildFormData.FormIdentity.Version;
                }

                // Add the controls and events that are specific to the Create New Job form
                BuildCNJForm(sessionId, newForm, buildFormData.InputVariables, false);

                // In the case of a quick app we might have a set of resource access tokens that should use instead of the ones on the form
                if (buildFormData.IsQuickApp)
                {
                    ProcessReader pr = new ProcessReader();
                    pr.GetLatestMapVersion(currentProcessSummary.Identity, ProcessStatusType.Draft);

                    // The tokens read from the process replace NewResourceAccessTokens on the
                    // shared build data. This must happen before SetDefaultResourceAccessToForm,
                    // which takes its input from that same build data.
                    buildFormData.NewResourceAccessTokens = pr.GetProcessAccessTokens(currentProcessSummary.Identity);
                }

                SetDefaultResourceAccessToForm(newForm, buildFormData);

                // The association below is filled only after SaveForm, so it uses the form name
                // and Id the form carries once it has been saved.
                SaveForm(sessionId, buildFormData.BuildAndRelease, newForm);

                processAssociatedForm.FormIdentity.Name = newForm.FormIdentity.Name;
                processAssociatedForm.FormIdentity.Id = newForm.FormIdentity.Id;
                processAssociatedForm.ProcessIdentity.Id = processSummary.Identity.Id;
                processAssociatedForm.ProcessIdentity.Name = processSummary.Identity.Name;
                processAssociatedForm.ProcessIdentity.Version = processSummary.Identity.Version;

                // The association is sent to the process service only when the build data asks for
                // it. RegenerateForm always sends it.
                if (buildFormData.UpdateAssociatedFilePathForProcess)
                {
                    UpdateAssociatedFileForProcess(sessionId, processAssociatedForm);
                }
            }

            // The collection is newly created and nothing is added to it, so callers get no
            // per-form results from this method.
            return new BuildFormResultCollection();
        }

        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // We need to save form.Id, name and version in a local FormIdentity object as the input SourceFormIdentity will be "lost" with the base class's BuildFormData()
            // We also need to do this now because once we call save, the input Form variable is updated to point to the newFormResult object
            FormIdentity inputSourceFormIdentity = new FormIdentity() { Id = form.FormIdentity.Id, Name = form.FormIdentity.Name, Version = form.FormIdentity.Version };
            SimpleForm newForm = form as SimpleForm;

            ProcessAssociatedForm processAssociatedForm = new ProcessAssociatedForm();
            processAssociatedForm.ProcessIdentity = new ProcessIdentity();
            processAssociatedForm.FormIdentity = new FormIdentity();
            // A fresh build data object replaces whatever GenerateForm left behind, so only
            // BuildAndRelease, set below, affects this save.
            buildFormData = new BuildCNJFormData();

            // Draft map type and identity come from the form's own FormGenerationSettings, so a
            // form without those settings cannot be regenerated.
            currentProcessSummary = GetProcessSummary(newForm);

            // Set BuildAndRelease to true to specify this is a new form.
            buildFormData.BuildAndRelease = true;

            // Update the form settings according to the regenerate options
            UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);

            // Since we are regenerating the form, this will refresh the form
            currentProcessSummary.Identity.Version = 0;

            // Add the controls and events that are specific to the Create New Job form
            JobVariableCollection regenFormInputVars = BuildCNJForm(sessionId, newForm, regenerateFormOptions.InputVariables, true);

            // Runs after BuildCNJForm so that it can check against the actions just wired up and
            // the input variables that are current now.
            RemoveUnusedVariableControls(ref newForm, regenFormInputVars);

            ((Form)newForm).SourceFormIdentity = inputSourceFormIdentity;
            ((Form)newForm).IsRegenerateForm = true;

            // This overload also passes the regenerate options to the save. The source identity
            // and IsRegenerateForm flag set just above travel with the form.
            SaveForm(sessionId, buildFormData.BuildAndRelease, newForm, regenerateFormOptions);

            processAssociatedForm.FormIdentity.Name = newForm.FormIdentity.Name;
            processAssociatedForm.FormIdentity.Id = newForm.FormIdentity.Id;
            processAssociatedForm.ProcessIdentity.Id = currentProcessSummary.Identity.Id;
            processAssociatedForm.ProcessIdentity.Name = currentProcessSummary.Identity.Name;
            // Because the version was set to 0 above, the association also records version 0 for
            // the process.
            processAssociatedForm.ProcessIdentity.Version = currentProcessSummary.Identity.Version;

            UpdateAssociatedFileForProcess(sessionId, processAssociatedForm);

            return RegenerateFormsResult;
        }

        /// <summary>
        /// Opens a process service channel factory for this one call and disposes it when the using
        /// block ends, whether the update succeeds or throws.
        /// </summary>
        private void UpdateAssociatedFileForProcess(string sessionId, ProcessAssociatedForm processAssociatedForm)
        {
            using (CoreServiceChannelFactory<IProcessService> processService = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                processService.CreateChannel().UpdateAssociatedFileForProcess(sessionId, processAssociatedForm);
            }
        }
        private void RemoveUnusedVariableControls(ref SimpleForm newForm, JobVariableCollection inputVariables)
        {
            //need to delete any controls that are not mapped to the form actions
            foreach (FormColumn formColumn in newForm.Columns)
            {
                foreach (Row row in formColumn.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // The loop below reads the cell's own list while removals go to this copy,
                        // so the collection being enumerated is never changed. The copy then
                        // replaces the cell's list.
                        FormControlCollection controlCollection = new FormControlCollection();
                        controlCollection.AddRange(cell.CellControls);

                        foreach (FormControl ctrl in cell.CellControls)
                        {
                            if (ctrl.IsAutoGenerated)
                            {
                                if (!newForm.IsControlUsedInActions(ctrl.Name))
                                {
                                    controlCollection.Remove(ctrl);
                                }
                                else
                                {
                                    // A file upload control can still be referenced by its own
                                    // upload action even after its variable has left the process.
                                    // The name lookup catches that case. Example: a control named
                                    // "docs", where no input variable has Id "docs", is removed
                                    // along with its associations.
                                    if (ctrl is FileUploadControl && inputVariables.Find(item => item.Id == ctrl.Name) == null)
                                    {
                                        RemoveFolderVariableAssociations(ctrl, ref newForm);
                                        controlCollection.Remove(ctrl);
                                    }
                                }
                            }
                        }

                        cell.CellControls = controlCollection;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the wiring that CreateCaptureVariableActions and
        /// AddFolderVariablesAsFormVariables set up for one upload control. It finds the actions by
        /// the names "createFolder_for_" and "fileUpload_for_" plus the control name. It expects
        /// the form to have a "createNewJobButton" with at least one event, and only that button's
        /// first event is edited.
        /// </summary>
        private void RemoveFolderVariableAssociations(FormControl ctrl, ref SimpleForm newForm)
        {
            // Remove the Toggle Visible button event mapping to this control
            ButtonControl createNewJobButton = (ButtonControl)newForm.GetFormControl("createNewJobButton");
            string createFolderActionName = "createFolder_for_" + ctrl.Name;

            int index = createNewJobButton.FormControlEvents[0].Actions.FindIndex(delegate(FormActionSummary action) 
            {
                return action.Identity.Name == createFolderActionName;
            });

            if (index > -1)
            {
                // Removes only the first summary with a matching name. The form-level action is
                // removed separately below, because the button event holds a summary that refers
                // to it by identity.
                createNewJobButton.FormControlEvents[0].Actions.RemoveAt(index);
            }

            index = newForm.Actions.FindIndex(delegate(FormAction action)
            {
                return action.Identity.Name == createFolderActionName;
            });

            if (index > -1)
            {
                newForm.Actions.RemoveAt(index);
            }

            string fileUploadActionName = "fileUpload_for_" + ctrl.Name;
            index = createNewJobButton.FormControlEvents[0].Actions.FindIndex(delegate(FormActionSummary action)
            {
                return action.Identity.Name == fileUploadActionName;
            });

            if (index > -1)
            {
                createNewJobButton.FormControlEvents[0].Actions.RemoveAt(index);
            }

            index = newForm.Actions.FindIndex(delegate(FormAction action)
            {
                return action.Identity.Name == fileUploadActionName;
            });

            if (index > -1)
            {
                newForm.Actions.RemoveAt(index);
            }

            // The form variable shares the control's name, because folder and document form
            // variables are created under the variable Id and the control is named after that same
            // Id.
            index = newForm.FormVariables.FindIndex(delegate(FormVariable item) 
            {
                return item.Identity.Name == ctrl.Name;
            });

            if (index > -1)
            {
                newForm.FormVariables.RemoveAt(index);
            }
        }
        #region Helper Methods
        
        /// <summary>
        /// Gets summary of the latest version of the process on which this form is to be built.
        /// </summary>
        /// <param name="form">Process meta data.</param>
        /// <returns>Process summary.</returns>
        private ProcessSummary GetProcessSummary(SimpleForm form)
        {
            // Returns a summary built from the form's stored process identity, with the process
            // type of the latest draft map. The type decides which SDK method and parameters are
            // generated later.
            ProcessReader processReader = new ProcessReader();

            // Get the type of the current latest map
            ProcessType currentProcessType = processReader.GetLatestMapTypeAndVersion(form.FormGenerationSettings.Identity, ProcessStatusType.Draft);

            // Only the identity and process type are filled here. RegenerateForm sets the version
            // to 0 right after this call.
            return new ProcessSummary(form.FormGenerationSettings.Identity) { ProcessType = currentProcessType };
        }

        /// <summary>
        /// This method builds the form.
        /// </summary>
        /// <param name="newForm">Form to be built.</param>
        private JobVariableCollection BuildCNJForm(string sessionId, SimpleForm newForm, VariableCollection inputVariables, bool regenerateForm)
        {
            newForm.FormType = FormType.CreateNewJob;

            // If the title is null or empty then set the title to form name
            if (string.IsNullOrEmpty(newForm.Title))
            {
                newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name);
            }

            //Add Form Generation Settings
            newForm.FormGenerationSettings = new FormGenerationSettings();
            // The generation settings hold a reference to the same identity object as the shared
            // summary. In RegenerateForm this is how the version of 0 ends up in the saved
            // settings.
            newForm.FormGenerationSettings.Identity = currentProcessSummary.Identity;

            // Get Process Initialization
            ProcessInitialization processInitialization = null;
            ProcessInitializationOptions initOptions = new ProcessInitializationOptions();
            initOptions.EvaluateXmlExpressions = true;
            initOptions.EvaluateXmlVariables = true;

            if (inputVariables != null)
            {
                processInitialization = new ProcessInitialization();
                // Caller-supplied variables are wrapped in a new JobVariableCollection, so no
                // service call is made. The initialization options above are used only on the
                // service path.
                processInitialization.InputVariables = new JobVariableCollection(inputVariables);
            }
            else
            {              
                using (CoreServiceChannelFactory<IProcessService> processService = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    processInitialization = processService.CreateChannel().GetProcessInitialization2(sessionId, currentProcessSummary.Identity, initOptions, DataFormat.Normal, false);
                }
            }
            
            // In regenerate mode a process with any data object input variable is refused with a
            // user exception that names the form. GenerateForm passes false, so it never hits this
            // check.
            if (processInitialization.InputVariables.FindAll(delegate(JobVariable vars) { return vars.VariableType == VariableType.DataObjectVariableType; }).Count > 0 & regenerateForm)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CannotRegenerateForm_SimpleDataObjectExists, null, new object[] { newForm.FormIdentity.Name });                
            }

            //Build Cell for a Label and create new job button.
            int controlCount = 0;
            // Width of the cells already in the first row, summed in AddFormLabelAndVariablesCell
            // and passed on to both AddCell calls.
            double totalWidth = 0;

            AddColumn(newForm);
            Row row = AddRow1(newForm);
            AddRow2(newForm);

            // Running total of control heights across both cells. The variables cell adds to it
            // first, then the button cell adds its buttons.
            double rowHeight = 0;
            //Add FormLabel and Variables Cell into Row.
            controlCount = AddFormLabelAndVariablesCell(newForm, processInitialization.InputVariables, ref totalWidth, ref rowHeight);

            // This first height covers only the label and variable controls. It is overwritten
            // below once the button heights have been added. Example: with a label of 20 and two
            // controls of 30 each, rowHeight is 80 and the row becomes 100.
            row.Height = rowHeight + 20;

            if (newForm.FormVariables == null)
            {
                newForm.FormVariables = new FormVariableCollection();
            }

            // Form variables are added after the controls so that
            // AddDocumentVariablesAsFormVariables can see which document variables were marked as
            // already having another control.
            AddFolderVariablesAsFormVariables(newForm, processInitialization.InputVariables);
            AddDocumentVariablesAsFormVariables(newForm, processInitialization.InputVariables);

            //Set NewCaseJobButton Default Event Handler in the buttoncontrol, FormEvents and in actions collection.
            AddCNJFormButtonsCell(newForm, ref rowHeight, controlCount, totalWidth, processInitialization.InputVariables);

            // The form and the first row both end up 20 above the total control height. Continuing
            // the example, two buttons of 30 raise rowHeight from 80 to 140, so both heights
            // become 160.
            newForm.Height = rowHeight + 20;

            row.Height = rowHeight + 20;

            return processInitialization.InputVariables;
        }

        /// <summary>
        /// Makes sure each document collection variable has a form variable of the same name. The
        /// create-folder return parameter writes the folder id into that form variable, and the
        /// upload control reads its FolderLocation from it. A variable that already has a form
        /// variable with that name is left alone.
        /// </summary>
        private void AddFolderVariablesAsFormVariables(Form createNewJobForm, JobVariableCollection inputInitVariables)
        {
            var variablesOfTypeDocumentCollection = inputInitVariables.FindAll(x => x.VariableType == VariableType.DocumentCollectionVariableType);

            foreach (JobVariable documentCollectionVariable in variablesOfTypeDocumentCollection)
            {
                // Check if Form Variables already contains a variable with same Id.
                bool docCollectionVarsExists = false;
                foreach (FormVariable formVariable in createNewJobForm.FormVariables)
                {
                    if (formVariable.Identity.Name == documentCollectionVariable.Id)
                    {
                        docCollectionVarsExists = true;
                        break;
                    }
                }

                if (!docCollectionVarsExists)
                {
                    // No existing form variable was found, add new formvariable.
                    createNewJobForm.FormVariables.Add(CreateFormVariable(documentCollectionVariable.Id, 5, string.Empty));
                }
            }
        }

        /// <summary>
        /// Same as the folder version, but it also skips document variables that already have a
        /// control of another type. Such variables get no upload action, so no form variable is
        /// needed for them.
        /// </summary>
        private void AddDocumentVariablesAsFormVariables(Form createNewJobForm, JobVariableCollection inputInitVariables)
        {
            var variablesOfTypeDocument = inputInitVariables.FindAll(x => x.VariableType == VariableType.DocumentVariableType);

            foreach (JobVariable documentVariable in variablesOfTypeDocument)
            {
                // Check if Form Variables already contains a variable with same Id.
                bool documentVarsExists = false;
                foreach (FormVariable formVariable in createNewJobForm.FormVariables)
                {
                    if (formVariable.Identity.Name == documentVariable.Id)
                    {
                        documentVarsExists = true;
                        break;
                    }
                }

                if (!documentVarsExists && !CheckDocumentControlAlreadyExists(documentVariable.Id))
                {
                    // No existing form variable was found, add new formvariable.
                    createNewJobForm.FormVariables.Add(CreateFormVariable(documentVariable.Id, 5, string.Empty));
                }
            }
        }

        private bool CheckDocumentControlAlreadyExists(string variableId)
        {
            // The match is exact and case-sensitive, so an Id that differs only in letter case
            // counts as not present.
            return existingDocumentControlCollection.FindIndex(x => x == variableId) > -1;
        }

        /// <summary>
        /// This method add a column to the form if it's not already added,
        /// </summary>
        /// <param name="createNewJobForm">Form which to rest.</param>
        internal void AddColumn(Form createNewJobForm)
        {
            FormColumn formColumn = new FormColumn();
            formColumn.DisplayIndex = createNewJobForm.Columns.Count;
            formColumn.Width = createNewJobForm.Width;
            formColumn.Height = createNewJobForm.Height;
            formColumn.BackgroundColor = createNewJobForm.BackgroundColor;

            if (createNewJobForm.Columns.Count == 0)
            {
                createNewJobForm.Columns.Add(formColumn);
            }            
        }

        /// <summary>
        /// Adds a row to cell and names the row as Row1 if not already added
        /// </summary>
        /// <param name="createNewJobForm">Form which to rest.</param>
        internal Row AddRow1(Form createNewJobForm)
        {
            Row formRow = new Row();
            formRow.DisplayIndex = createNewJobForm.Columns[0].Rows.Count;
            formRow.Width = createNewJobForm.Columns[0].Width - 3.5;
            formRow.Height = 90;

            if (createNewJobForm.Columns[0].Rows.Count == 0)
            {                
                createNewJobForm.Columns[0].Rows.Add(formRow);
            }
            // The first row of the form is returned, whether it was just added or already existed.
            return createNewJobForm.Columns[0].Rows[0];
        }

        /// <summary>
        /// Adds a row to cell and names the row as Row2 if not already added
        /// </summary>
        /// <param name="createNewJobForm">Form which to rest.</param>        
        internal void AddRow2(Form createNewJobForm)
        {
            Row formRow = new Row();
            formRow.DisplayIndex = createNewJobForm.Columns[0].Rows.Count;
            formRow.Width = createNewJobForm.Columns[0].Width - 3.5;
            formRow.Height = 90;

            if (createNewJobForm.Columns[0].Rows.Count <= 1)
            {
                createNewJobForm.Columns[0].Rows.Add(formRow);
            }
        }


        /// <summary>
        /// Creates the label and control for variables.
        /// </summary>
        /// <param name="createNewJobForm">Form which to act.</param>
        /// <param name="initVariables">Collection of variables got from initialization request.</param>
        /// <param name="totalWidth">Total width of the row.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "variables", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
        private int AddFormLabelAndVariablesCell(Form createNewJobForm, JobVariableCollection initVariables, ref double totalWidth, ref double rowHeight)
        {
            int controlCount = 0;

            foreach (Cell currentCell in createNewJobForm.Columns[0].Rows[0].Cells)
            {
                // Starts from the total width of the cells already in the first row. This value is
                // passed on to AddCell here and to the button cell, and on a new form it stays 0.
                totalWidth = totalWidth + currentCell.Width;
            }

            //Creates the Label cell to holds the form label
            Cell labelCell = AddCell(createNewJobForm, "Cell1", FormCellOrientation.Horizontal, totalWidth, 0);
            LabelControl processNameLabel = CreateLabel(createNewJobForm, FormConstants.RemoveIllegalCharacters(currentProcessSummary.Identity.Name, true));
            processNameLabel.Width = labelCell.Width - 10;
            rowHeight = rowHeight + processNameLabel.Height;
            processNameLabel.Font.Size = 16;
            processNameLabel.Font.Bold = true;
            processNameLabel.LabelType = LabelType.HTML;

            // The heading is HTML with heading size 2, bold and 16 point, and 10 narrower than its
            // cell.
            processNameLabel.HeadingSize = (short)2;
            
            SetFormControlLayoutAndWidth(processNameLabel, createNewJobForm.FormLayout, processNameLabel.Width);

            // Make sure the Processname label is not added again.
            if (labelCell.GetFormControl("label" + FormConstants.RemoveIllegalCharacters(currentProcessSummary.Identity.Name, true)) == null)
            {
                labelCell.CellControls.Add(processNameLabel);
            }
        

            // The heading takes the first count, so the first variable control gets tab index 1,
            // the next gets 2, and so on in variable order.
            controlCount += 1;
            if (initVariables != null && initVariables.Count > 0)
            {
                foreach (JobVariable inputVariable in initVariables)
                {
                    FormControl InputVariableControl = null;
                    // Controls are matched to variables by name, and the variable Id is used as
                    // the control name. A match means the control from an earlier build is kept,
                    // with its settings untouched.
                    FormControl existingControl = createNewJobForm.GetFormControl(inputVariable.Id);

                    if (inputVariable.VariableType == VariableType.Date || inputVariable.VariableType == VariableType.DateTime)
                    {
                        if (existingControl == null)
                        {
                            InputVariableControl = (CalendarControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.CalendarControl, true);
                            InputVariableControl.Name = inputVariable.Id;
                            InputVariableControl.IsAutoGenerated = true;
                            InputVariableControl.Width = 300;

                            CalendarControl calendarControl = InputVariableControl as CalendarControl;
                            calendarControl.Label = CreateLabel(createNewJobForm, inputVariable);
                            calendarControl.ShowLabel = true;
                            SetFormControlLayoutAndWidth(calendarControl, createNewJobForm.FormLayout, calendarControl.Width);

                            // Only DateTime variables allow an empty value. Date variables keep
                            // the factory's default setting.
                            if (inputVariable.VariableType == VariableType.DateTime)
                            {
                                calendarControl.DefaultValue.AllowNulls = true;
                            }

                            // Date limits, label text and whether a time field is shown all come
                            // from the variable's display properties, replacing the label text set
                            // by CreateLabel.
                            calendarControl.MinDate = inputVariable.VariableDisplayProperties.MinDate;
                            calendarControl.MaxDate = inputVariable.VariableDisplayProperties.MaxDate;                        
                            calendarControl.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                            calendarControl.DisplayTimeField = inputVariable.VariableDisplayProperties.ShowTime;

                            // Add this input variable height to row height.
                            rowHeight = rowHeight + calendarControl.Height;

                            labelCell.CellControls.Add(calendarControl);
                            calendarControl.TabIndex = controlCount;                            
                        }

                        controlCount += 1;
                    }
                    else if (inputVariable.VariableType == VariableType.Checkbox)
                    {
                        if (existingControl == null)
                        {
                            InputVariableControl = (CheckBoxControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.CheckBoxControl, true);
                            InputVariableControl.Name = inputVariable.Id;
                            InputVariableControl.IsAutoGenerated = true;

                            CheckBoxControl checkBox = InputVariableControl as CheckBoxControl;
                            checkBox.Label = CreateLabel(createNewJobForm, inputVariable);

                            // Add this input variable height to row height.
                            rowHeight = rowHeight + checkBox.Height;

                            checkBox.IsChecked = false;
                            SetFormControlLayoutAndWidth(checkBox, createNewJobForm.FormLayout, checkBox.Width);

                            checkBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                            labelCell.CellControls.Add(checkBox);
                            checkBox.TabIndex = controlCount;
                            InputVariableControl.Width = 300;
                        }


                        controlCount += 1;
                    }
                    //Add Special File Control
                    else if (inputVariable.VariableType == VariableType.DocumentCollectionVariableType)
                    {
                        if (existingControl == null)
                        {
                            // Folder variables get a multi-select upload control stored in the
                            // repository. Its FolderLocation maps to the form variable of the same
                            // Id, which the create-folder action fills at submit time.
                            InputVariableControl = (FileUploadControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.FileUpload, true);
                            InputVariableControl.Name = inputVariable.Id;
                            InputVariableControl.IsAutoGenerated = true;

                            FileUploadControl fileControl = InputVariableControl as FileUploadControl;
                            fileControl.Label = CreateLabel(createNewJobForm, inputVariable);

                            // Add this input variable height to row height.
                            rowHeight = rowHeight + fileControl.Height;

                            fileControl.MultiSelect = true;
                            fileControl.ShowLabel = true;
                            fileControl.ShowButton = true;

                            // Create browse button
                            fileControl.Button = CreateBrowseButton(createNewJobForm.FormIdentity, fileControl.Name);
                            fileControl.StoreInRepository = true;
                            // Only when the server setting asks for it, the upload control also
                            // carries the session id, mapped from the SESSION_ID system value.
                            if (Model.GlobalSettings.ServerSettings.ServerEntity.RequireSessionIdForUploadControl)
                            {
                                fileControl.SessionId = new MappedItem();
                                fileControl.SessionId.Name = "SESSION_ID";
                                fileControl.SessionId.Source = ParameterSource.SystemValue;
                            }
                            fileControl.FolderLocation = new MappedItem();
                            fileControl.FolderLocation.Name = inputVariable.Id;
                            fileControl.FolderLocation.Source = ParameterSource.FormVariable;
                            SetFormControlLayoutAndWidth(fileControl, createNewJobForm.FormLayout, fileControl.Width);
                            labelCell.CellControls.Add(fileControl);

                            fileControl.TabIndex = controlCount;                            
                            InputVariableControl.Width = 300;
                        }

                        controlCount += 1;
                    }
                    //Add Special Document Control
                    else if (inputVariable.VariableType == VariableType.DocumentVariableType)
                    {
                        if (existingControl == null)
                        {
                            // Document variables get a single-select upload control. Its
                            // DocumentId maps to the form variable of the same Id, rather than a
                            // folder location.
                            InputVariableControl = (FileUploadControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.FileUpload, true);
                            InputVariableControl.Name = inputVariable.Id;
                            InputVariableControl.IsAutoGenerated = true;

                            FileUploadControl fileControl = InputVariableControl as FileUploadControl;
                            fileControl.Label = CreateLabel(createNewJobForm, inputVariable);

                            // Add this input variable height to row height.
                            rowHeight = rowHeight + fileControl.Height;
                            
                            fileControl.MultiSelect = false;
                            fileControl.ShowLabel = true;
                            fileControl.ShowButton = true;

                            // Create browse button
                            fileControl.Button = CreateBrowseButton(createNewJobForm.FormIdentity, fileControl.Name);
                            fileControl.StoreInRepository = true;
                            if (Model.GlobalSettings.ServerSettings.ServerEntity.RequireSessionIdForUploadControl)
                            {
                                fileControl.SessionId = new MappedItem();
                                fileControl.SessionId.Name = "SESSION_ID";
                                fileControl.SessionId.Source = ParameterSource.SystemValue;
                            }
                            fileControl.DocumentId = new MappedItem();
                            fileControl.DocumentId.Name = inputVariable.Id;
                            fileControl.DocumentId.Source = ParameterSource.FormVariable;
                            SetFormControlLayoutAndWidth(fileControl, createNewJobForm.FormLayout, fileControl.Width);
                            labelCell.CellControls.Add(fileControl);

                            fileControl.TabIndex = controlCount;                            
                            InputVariableControl.Width = 300;
                        }
                        else if (existingControl.ControlType != FormControlType.FileUpload)
                        {
                            existingDocumentControlCollection.Add(existingControl.Name);
                        }

                        controlCount += 1;
                    }
                    //Add Special Entity Instance  Control
                    else if (inputVariable.VariableType == VariableType.EntityVariableType)
                    {
                        if (existingControl == null)
                        {
                            InputVariableControl = (EntityInstanceControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.EntityInstanceControl, true);
                            InputVariableControl.Name = inputVariable.Id;
                            InputVariableControl.IsAutoGenerated = true;

                            EntityInstanceControl entityInstanceControl = InputVariableControl as EntityInstanceControl;
                            EntityVariableValue varValue = new EntityVariableValue();
                            // The variable's Value is read as its string form and deserialized
                            // into an EntityVariableValue. Only its DefinitionID is used, to say
                            // which entity definition the control shows. Value must therefore be
                            // non-null and serialized in that type's format.
                            varValue = (EntityVariableValue)DeSerialize(inputVariable.Value.ToString(), varValue.GetType());
                            entityInstanceControl.EntityDefinitionID = new EntityRef();
                            entityInstanceControl.EntityDefinitionID.ID = varValue.DefinitionID;
                            entityInstanceControl.SessionId.Source = ParameterSource.SystemValue;
                            entityInstanceControl.SessionId.Name = "SESSION_ID";

                            // Add this input variable height to row height.
                            rowHeight = rowHeight + entityInstanceControl.Height;

                            labelCell.CellControls.Add(entityInstanceControl);
                            SetFormControlLayoutAndWidth(entityInstanceControl, createNewJobForm.FormLayout, entityInstanceControl.Width);

                            entityInstanceControl.TabIndex = controlCount;                            
                            InputVariableControl.Width = 300;
                        }

                        controlCount += 1;
                    }
                    else if (inputVariable.VariableType == VariableType.ChecklistVariableType)
                    {
                        if (existingControl == null)
                        {
                            InputVariableControl = (ChecklistControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.ChecklistControl, true);
                            InputVariableControl.Name = inputVariable.Id;
                            InputVariableControl.IsAutoGenerated = true;
                            ChecklistControl checklistControl = InputVariableControl as ChecklistControl;

                            // Add this input variable height to row height.
                            rowHeight = rowHeight + checklistControl.Height;

                            labelCell.CellControls.Add(checklistControl);
                            SetFormControlLayoutAndWidth(checklistControl, createNewJobForm.FormLayout, checklistControl.Width);

                            checklistControl.TabIndex = controlCount;                            
                            InputVariableControl.Width = 300;
                        }

                        controlCount += 1;
                    }
                    else if (inputVariable.VariableType == VariableType.DataObjectVariableType)
                    {
                        // One data object builder is kept for the whole form and pointed at each
                        // data object variable in turn. AddCNJFormButtonsCell later uses this same
                        // instance to create the data object actions.
                        if (this.dataObjectFormBuilder == null)
                        {
                            this.dataObjectFormBuilder = new DataObjectFormBuilder(inputVariable);
                        }
                        else
                        {
                            this.dataObjectFormBuilder.JobVariable = inputVariable;
                        }
                        
                        // The data object builder adds its own controls and moves controlCount and
                        // rowHeight forward itself, so this branch does not increment the count.
                        this.dataObjectFormBuilder.CreateControls(createNewJobForm, labelCell, existingControl, null, false, ref controlCount, ref rowHeight);
                    }
                    else if (inputVariable.VariableType != VariableType.ArrayVariableType
                        && inputVariable.VariableType != VariableType.XmlVariableType
                        && inputVariable.VariableType != VariableType.ComplexVariableType
                        && inputVariable.VariableType != VariableType.RecordVariableType)
                    {
                        if (existingControl == null)
                        {
                            // Starts as a detached instance so the switch below never writes to
                            // null. In the dropdown case this instance stays detached, and nothing
                            // written to it reaches the form.
                            TextBoxControl inputTextBox = new TextBoxControl();
                            // A textbox is created for every type except Text or MultiLineText set
                            // to show as a dropdown. Example: a Number variable always gets a
                            // textbox, while a Text variable with the DropDown control type goes
                            // to the dropdown branch below.
                            if ((inputVariable.VariableType != VariableType.Text && VariableType.MultiLineText != inputVariable.VariableType) || inputVariable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
                            {
                                // Always create the input control as a textbox.
                                InputVariableControl = (TextBoxControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)Model.Enumerations.FormControlType.TextBoxControl, true);
                                InputVariableControl.Name = inputVariable.Id; // Set it to the variable name.
                                InputVariableControl.IsAutoGenerated = true;

                                inputTextBox = InputVariableControl as TextBoxControl;
                                inputTextBox.Label = CreateLabel(createNewJobForm, inputVariable);

                                // Add this input variable height to row height.
                                rowHeight = rowHeight + inputTextBox.Height;

                                labelCell.CellControls.Add(inputTextBox);
                                inputTextBox.TabIndex = controlCount;                                
                                InputVariableControl.Width = 300;

                                SetFormControlLayoutAndWidth(InputVariableControl, createNewJobForm.FormLayout, InputVariableControl.Width);
                            }

                            // If the input variable type is Text or SelectList (MultiLineText) then the control appears as a Textbox or Dropdown.
                            // For all other variables this cell appears as a textbox.
                            if (inputVariable.VariableType == VariableType.Text || VariableType.MultiLineText == inputVariable.VariableType)
                            {
                                if (inputVariable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
                                {
                                    // Check if VariableUISettings is shown as an multi-line textbox.
                                    if (inputVariable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.MultiLineTextbox)
                                    {
                                        // A multi-line textbox gets a fixed height of 66.
                                        // rowHeight has already been increased by the height the
                                        // textbox had before, so the row total does not include
                                        // this change.
                                        inputTextBox.Multiline = true;
                                        inputTextBox.Height = 66;
                                    }
                                    
                                    if (VariableType.MultiLineText == inputVariable.VariableType)
                                    {
                                        // An empty MultiLineText value is submitted as null, while
                                        // an empty Text value is submitted as an empty string.
                                        inputTextBox.ValueWhenEmpty = null;
                                    }
                                    else
                                    {
                                        inputTextBox.ValueWhenEmpty = string.Empty;
                                    }

                                    if (inputVariable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.EmailAddress)
                                    {
                                        inputTextBox.FieldType = FieldTypesTextBox.Email;
                                    }

                                    //If Mandatory field is checked then set the state as Mandatory,
                                    //otherwise state as Enabled.
                                    if (inputVariable.VariableDisplayProperties.StringVariableDisplayProperties.Mandatory)
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Mandatory.ToString();
                                    }
                                    else
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Enabled.ToString();
                                    }

                                    if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.LabelText))
                                    {
                                        inputTextBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                                    }
                                    else
                                    {
                                        inputTextBox.Label.Text = string.Empty;
                                    }
                                    // The maximum length comes straight from the variable's string
                                    // display properties.
                                    inputTextBox.MaxLength = inputVariable.VariableDisplayProperties.StringVariableDisplayProperties.MaxNumberOfCharacters;
                                }
                                else
                                {
                                    InputVariableControl = (DropDownListControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)Model.Enumerations.FormControlType.DropDownList, true);
                                    InputVariableControl.Name = inputVariable.Id;
                                    DropDownListControl inputDropDown = InputVariableControl as DropDownListControl;
                                    inputDropDown.Label = CreateLabel(createNewJobForm, inputVariable);
                                    inputDropDown.Label.Width = 150;
                                    inputDropDown.ShowLabel = true;
                                    InputVariableControl.Width = 300;

                                    // Add this input variable height to row height.
                                    rowHeight = rowHeight + InputVariableControl.Height;

                                    // Dropdown items and related display settings are copied from
                                    // the variable's display properties by the base class helper.
                                    SetDisplayPropertiesForDropDown(inputVariable.VariableDisplayProperties, inputDropDown);

                                    InputVariableControl.TabIndex = controlCount;                                    
                                    labelCell.CellControls.Add(inputDropDown);

                                    SetFormControlLayoutAndWidth(inputDropDown, createNewJobForm.FormLayout, inputDropDown.Width);
                                }
                            }

                            switch (inputVariable.VariableType)
                            {
                                // Number, Currency and Float share one set-up: mandatory, decimal
                                // field type, and the variable's own decimal precision. A
                                // precision of 0 turns decimals off. Example: precision 3 allows
                                // three decimal places, precision 0 accepts whole numbers only.
                                case VariableType.Number:
                                case VariableType.Currency:
                                case VariableType.Float:
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Mandatory.ToString();
                                        inputTextBox.FieldType = FieldTypesTextBox.Decimal;
                                        inputTextBox.AllowDecimals = true;
                                        inputTextBox.DecimalPrecision = 2;
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MinValue))
                                        {
                                            inputTextBox.MinValue = inputVariable.VariableDisplayProperties.MinValue;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MaxValue))
                                        {
                                            inputTextBox.MaxValue = inputVariable.VariableDisplayProperties.MaxValue;
                                        }
                                        // The precision of 2 set above is always replaced here by
                                        // the variable's value. Min and max are copied only when
                                        // they are non-empty strings.
                                        inputTextBox.DecimalPrecision = inputVariable.VariableDisplayProperties.DecimalPrecision;
                                        if (inputVariable.VariableDisplayProperties.DecimalPrecision == 0)
                                        {
                                            inputTextBox.AllowDecimals = false;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.LabelText))
                                        {
                                            inputTextBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                                        }
                                        else
                                        {
                                            inputTextBox.Label.Text = string.Empty;
                                        }                                        
                                        break;
                                    }

                                // Integer variables use the same rules as the decimal types, but
                                // with the Integer field type.
                                case VariableType.Integer:
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Mandatory.ToString();
                                        inputTextBox.FieldType = FieldTypesTextBox.Integer;
                                        inputTextBox.AllowDecimals = true;
                                        inputTextBox.DecimalPrecision = 2;
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MinValue))
                                        {
                                            inputTextBox.MinValue = inputVariable.VariableDisplayProperties.MinValue;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MaxValue))
                                        {
                                            inputTextBox.MaxValue = inputVariable.VariableDisplayProperties.MaxValue;
                                        }
                                        inputTextBox.DecimalPrecision = inputVariable.VariableDisplayProperties.DecimalPrecision;
                                        if (inputVariable.VariableDisplayProperties.DecimalPrecision == 0)
                                        {
                                            inputTextBox.AllowDecimals = false;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.LabelText))
                                        {
                                            inputTextBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                                        }
                                        else
                                        {
                                            inputTextBox.Label.Text = string.Empty;
                                        }                                        
                                        break;
                                    }

                                // Variables of type None, Long and Byte get a mandatory plain-text
                                // field, with min, max and label taken from the display
                                // properties. Only the Long case checks that the display
                                // properties exist before reading them.
                                case VariableType.None:
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Mandatory.ToString();
                                        inputTextBox.FieldType = FieldTypesTextBox.Text;
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MinValue))
                                        {
                                            inputTextBox.MinValue = inputVariable.VariableDisplayProperties.MinValue;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MaxValue))
                                        {
                                            inputTextBox.MaxValue = inputVariable.VariableDisplayProperties.MaxValue;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.LabelText))
                                        {
                                            inputTextBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                                        }
                                        else
                                        {
                                            inputTextBox.Label.Text = string.Empty;
                                        }                                        
                                        break;
                                    }
                                case VariableType.Long:
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Mandatory.ToString();
                                        inputTextBox.FieldType = FieldTypesTextBox.Text;
                                        if (inputVariable.VariableDisplayProperties != null)
                                        {
                                            if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MinValue))
                                            {
                                                inputTextBox.MinValue = inputVariable.VariableDisplayProperties.MinValue;
                                            }
                                            if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MaxValue))
                                            {
                                                inputTextBox.MaxValue = inputVariable.VariableDisplayProperties.MaxValue;
                                            }
                                            if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.LabelText))
                                            {
                                                inputTextBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                                            }
                                            else
                                            {
                                                inputTextBox.Label.Text = string.Empty;
                                            }
                                        }
                                        break;
                                    }
                                // MultiLineText is also handled in the text branch above. Here it
                                // only sets the empty value to null once more.
                                case VariableType.MultiLineText:
                                    {
                                        inputTextBox.ValueWhenEmpty = null;                                       
                                        break;
                                    }
                                case VariableType.Byte:
                                    {
                                        inputTextBox.State = DisplayRuleSetting.Mandatory.ToString();
                                        inputTextBox.FieldType = FieldTypesTextBox.Text;
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MinValue))
                                        {
                                            inputTextBox.MinValue = inputVariable.VariableDisplayProperties.MinValue;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.MaxValue))
                                        {
                                            inputTextBox.MaxValue = inputVariable.VariableDisplayProperties.MaxValue;
                                        }
                                        if (!string.IsNullOrEmpty(inputVariable.VariableDisplayProperties.LabelText))
                                        {
                                            inputTextBox.Label.Text = inputVariable.VariableDisplayProperties.LabelText;
                                        }
                                        else
                                        {
                                            inputTextBox.Label.Text = string.Empty;
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        break;
                                    }
                            }
                        }
                        // The count is incremented even when a matching control already existed,
                        // so tab indexes stay tied to the variable's position in the list.
                        controlCount += 1;
                    }
                }
            }

            //Open Case from manager does not have case reference control.
            //Instead Case information will be populated from somewhere else.
            if (currentProcessSummary.ProcessType == ProcessType.Case || currentProcessSummary.ProcessType == ProcessType.CaseJob)
            {
                TextBoxControl caseReference = (TextBoxControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)Model.Enumerations.FormControlType.TextBoxControl, true);
                caseReference.Name = "Case_Reference";
                caseReference.IsAutoGenerated = true;
                caseReference.Width = 300;
                caseReference.PercentageWidth = 70;
                caseReference.ControlLayout = 1;
                TextBoxControl caseText = caseReference as TextBoxControl;
                caseText.Label = CreateLabel(createNewJobForm, "Case Reference");
                caseText.Label.Width = 150;

                caseText.State = "Mandatory";
                caseText.ErrorMessage = "Case Reference is Mandatory";
                caseText.MaxLength = 40;

                // Add this input variable height to row height.
                rowHeight = rowHeight + caseText.Height;

                // On regeneration the existing case reference control stays. Its height has
                // already been added to rowHeight, and the new control's tab index is set even
                // though that control is not added.
                if (createNewJobForm.GetFormControl("Case_Reference") == null)
                {
                    labelCell.CellControls.Add(caseText);
                }

                caseText.TabIndex = controlCount;                
                controlCount += 1;
            }
            // Returns one past the last tab index used, counting the heading.
            // AddCNJFormButtonsCell starts its buttons from this value.
            return controlCount;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It is required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.ButtonControl.set_Text(System.String)", Justification = "This is ok for now.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
        private void AddCNJFormButtonsCell(Form createNewJobForm, ref double rowHeight, int controlCount, double totalWidth, JobVariableCollection initVariables)
        {
            // Add buttons to the button cell.
            Cell buttonCell = AddCell(createNewJobForm, "Cell2", FormCellOrientation.Vertical, totalWidth, 1);

            // One "Default" language object is shared by every action created in this call.
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
                        
            FormActionCollection captureActions = new FormActionCollection();
            
            // Document and document collection variables both count as capture variables. Capture
            // actions are built only when at least one of them exists. Otherwise the collection
            // stays empty and the button gets only the job actions.
            List<JobVariable> captureVariables = initVariables.FindAll(delegate(JobVariable vars) { return vars.VariableType == VariableType.DocumentVariableType || vars.VariableType == VariableType.DocumentCollectionVariableType; });
            
            List<JobVariable> dataObjectVariables = initVariables.FindAll(delegate(JobVariable vars) { return vars.VariableType == VariableType.DataObjectVariableType; });
            if (captureVariables.Count > 0)
            {
                captureActions = CreateCaptureVariableActions(createNewJobForm, initVariables, defaultLanguage);
            }
                       
            // Passed on to the process identity members, so these actions are built with
            // useVersion set to false.
            bool useVersion = false;
            Dictionary<string, FormAction> formActions = new Dictionary<string, FormAction>();

            // create the common actions
            CreateCommonFormActions(createNewJobForm, initVariables, defaultLanguage, formActions, useVersion);
            
            if (dataObjectVariables.Count > 0)
            {
                JobVariableCollection jobVariableCollection = new JobVariableCollection();
                jobVariableCollection.AddRange(dataObjectVariables);
                // The data object builder is non-null here, because AddFormLabelAndVariablesCell
                // ran over the same variables first and created it when it reached the first data
                // object variable. These actions are expected to add the "onloadactions" and
                // "onsubmitactions" keys used below.
                this.dataObjectFormBuilder.CreateDataObjectVariableActions(createNewJobForm, jobVariableCollection, defaultLanguage, false, formActions);
            }

            // For normal CNJ forms we add the "getinitvarlist" action.  But if we have data object variables, we add the
            // DO Load+Validate actions to the "onload" event.  We need to change the onload to call the CNJ actions and then the
            // DO Load+Validate actions.  So we add the CNJ action to the forms onload event.
            FormActionSummary formActionSummary = new FormActionSummary();
            if (dataObjectVariables.Count > 0)
            {
                formActionSummary.Identity = formActions["onloadactions"].Identity;
            }
            else
            {
                formActionSummary.Identity = formActions["getinitvarlist"].Identity;
            }

            foreach (FormEvent formEvent in createNewJobForm.FormEvents)
            {
                // Onload event
                if (formEvent.EventType == FormEventType.Load)
                {
                    // A summary is added to a Load event only if that event does not already hold
                    // an action with this name and type, so regeneration does not duplicate it.
                    if (formEvent.GetFormAction(formActionSummary.Identity.Name, formActionSummary.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(formActionSummary);
                    }
                }
            }

            ButtonControl newJobButtonControl = (ButtonControl)createNewJobForm.GetFormControl("createNewJobButton");

            // Only add the button if it doesnt already exist
            if (newJobButtonControl == null)
            {
                newJobButtonControl = (ButtonControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)Model.Enumerations.FormControlType.ButtonControl, true);
                newJobButtonControl.Name = "createNewJobButton";            
                // A new button gets its click wiring from AddCNJButton. An existing button keeps
                // its actions and only receives any missing capture actions, placed in front of
                // job creation.
                AddCNJButton(newJobButtonControl, formActions, captureActions, captureVariables, dataObjectVariables);
                newJobButtonControl.TabIndex = controlCount;
                newJobButtonControl.IsPrimaryButton = false;
                newJobButtonControl.IsSubmitButton = true;
                newJobButtonControl.ButtonType = Model.Enumerations.ButtonType.ButtonAction;
                newJobButtonControl.ControlLayout = 2;
            }
            else
            {
                UpdateCreateNewJobButton(newJobButtonControl, formActions, captureActions);
            }

            controlCount += 1;            

            // The lookup is still null only for a button created just above, so only a new button
            // adds its height and joins the button cell.
            if (createNewJobForm.GetFormControl("createNewJobButton") == null)
            {
                rowHeight = rowHeight + newJobButtonControl.Height;
                buttonCell.CellControls.Add(newJobButtonControl);
            }

            ButtonControl cancelButton = (ButtonControl)createNewJobForm.GetFormControl("btnCancel");

            // Only add the button if it doesnt already exist
            if (cancelButton == null)
            {
                cancelButton = (ButtonControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)Model.Enumerations.FormControlType.ButtonControl, true);
                cancelButton.Name = "btnCancel";
                cancelButton.Text = "Cancel";
                cancelButton.CausesValidation = false;
                cancelButton.TabIndex = controlCount;                
                cancelButton.ControlLayout = 2;
            }

            controlCount += 1; 

            // Attach the cancel redirect action to the cancel button click event
            FormActionSummary cancelActionSummary = new FormActionSummary();
            cancelActionSummary.Identity = formActions["redirCancel"].Identity;
            // The cancel redirect is added to every Clicked event of the cancel button that lacks
            // it, whether the button is new or already on the form.
            foreach (FormEvent formEvent in cancelButton.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Clicked && formEvent.GetFormAction(cancelActionSummary.Identity.Name, cancelActionSummary.Identity.ActionType) == null)
                {
                    formEvent.Actions.Add(cancelActionSummary);
                }
            }

            if (createNewJobForm.GetFormControl("btnCancel") == null)
            {
                rowHeight = rowHeight + cancelButton.Height;
                buttonCell.CellControls.Add(cancelButton);
            }
        }

        /// <summary>
        /// Adds the default button to the button control. This is a part of initial build for the
        /// create new job form.
        /// </summary>
        /// <param name="createNewJobButton">Button control to added to.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Core.Model.Forms.Controls.ButtonControl.set_Text(System.String)",
            Justification = "This is ok here")]
        private void AddCNJButton(ButtonControl createNewJobButton, Dictionary<string, FormAction> formActions, FormActionCollection captureActions, List<JobVariable> captureVariables, List<JobVariable> dataObjectVariables)
        {
            foreach (FormEvent formEvent in createNewJobButton.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Clicked)
                {
                    if (captureVariables.Count > 0)
                    {
                        // if the capture variables exist, we need to upload any attached documents
                        foreach (FormAction action in captureActions)
                        {
                            FormActionSummary actionSummary = new FormActionSummary();
                            actionSummary.Identity = action.Identity;
                            // Each capture action is added once per event, matched by name and
                            // action type.
                            if (formEvent.GetFormAction(action.Identity.Name, action.Identity.ActionType) == null)
                            {
                                formEvent.Actions.Add(actionSummary);
                            }
                        }
                    }

                    FormActionSummary jobActionSummary = new FormActionSummary();
                    // With data object variables present, one "onsubmitactions" action replaces
                    // job creation and redirect on the click, as produced by the data object
                    // builder.
                    if (dataObjectVariables.Count > 0)
                    {
                        jobActionSummary.Identity = formActions["onsubmitactions"].Identity;
                        if (formEvent.GetFormAction(jobActionSummary.Identity.Name, jobActionSummary.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(jobActionSummary);
                        }
                    }
                    else
                    {
                        jobActionSummary.Identity = formActions["createnewjob"].Identity;
                        if (formEvent.GetFormAction(jobActionSummary.Identity.Name, jobActionSummary.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(jobActionSummary);
                        }

                        FormActionSummary redirectActionSummary = new FormActionSummary();
                        redirectActionSummary.Identity = formActions["redir"].Identity;
                        if (formEvent.GetFormAction(redirectActionSummary.Identity.Name, redirectActionSummary.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(redirectActionSummary);
                        }
                    }
                }
            }

            switch (currentProcessSummary.ProcessType)
            {
                case ProcessType.New:
                    createNewJobButton.Text = "Submit";
                    createNewJobButton.Width = 110;
                    break;
                case ProcessType.Case:
                    createNewJobButton.Text = "Create Case";
                    createNewJobButton.Width = 110;
                    break;
                case ProcessType.CaseJob:
                    createNewJobButton.Text = "Create Job In Case";
                    createNewJobButton.Width = 130;
                    break;
            }
        }

        /// <summary>
        /// Adds missing capture actions to an existing submit button without disturbing its other
        /// actions. Each one is inserted just before "createnewjob", so the insertion index moves
        /// up as items go in and the capture order is kept. Example: [createnewjob, redir] plus A
        /// then B becomes [A, createnewjob, redir], then [A, B, createnewjob, redir].
        /// </summary>
        private void UpdateCreateNewJobButton(ButtonControl createNewJobButton, Dictionary<string, FormAction> formActions, FormActionCollection captureActions)
        {
            // The indexer throws KeyNotFoundException if CreateCommonFormActions did not add
            // "createnewjob", but it always adds it through AddCNJEvent.
            FormAction submitActions = formActions["createnewjob"];

            foreach (FormEvent formEvent in createNewJobButton.FormControlEvents)
            {
                if (formEvent.EventType == FormEventType.Clicked)
                {
                    // If createnewjob is not attached to this click event, submitActionSummary is
                    // null. IndexOf then returns -1, and the capture actions are appended instead.
                    FormActionSummary submitActionSummary = formEvent.GetFormAction(submitActions.Identity.Name, submitActions.Identity.ActionType);
                    
                    // if the capture variables exist, we need to upload any attached documents
                    foreach (FormAction action in captureActions)
                    {
                        FormActionSummary actionSummary = new FormActionSummary();
                        actionSummary.Identity = action.Identity;
                        if (formEvent.GetFormAction(action.Identity.Name, action.Identity.ActionType) == null)
                        {
                            int index = formEvent.Actions.IndexOf(submitActionSummary);
                            if (index > -1)
                            {
                                formEvent.Actions.Insert(index, actionSummary);
                            }
                            else
                            {
                                formEvent.Actions.Add(actionSummary);
                            }
                        }
                    }
                }
            }
        }

        //Called by AddCNJFormButtonsCell
        //Create the file upload action for a capture variable.
        private FileUploadAction AddFileUploadAction(Form createNewJobForm, EventLanguage defaultLanguage, string fileUploadControlId)
        {           
            // Each call gets a new GUID. The action is named "fileUpload_for_" plus the control
            // id, and that name is how RemoveFolderVariableAssociations finds it again.
            FileUploadAction fileUploadAction = new FileUploadAction();
            fileUploadAction.Identity.Id = BinaryConverter.GenerateGuid();

            string fileUploadActionName = "fileUpload_for_" + fileUploadControlId;
            fileUploadAction.Identity.Name = fileUploadActionName;
            fileUploadAction.Identity.ActionType = FormActionType.FileUpload;

            ControlIdentity controlIdentity = new ControlIdentity();
            // The upload action points at the upload control by name, and that control was given
            // the variable Id as its name.
            controlIdentity.ControlName = fileUploadControlId;
            controlIdentity.ControlType = ParameterSource.Control;
            fileUploadAction.Controls = new ControlIdentityCollection();
            fileUploadAction.Controls.Add(controlIdentity);
            
            fileUploadAction.Languages = new EventLanguageCollection();
            fileUploadAction.Languages.Add(defaultLanguage);
            
            fileUploadAction.Method = new Method();

            // If an upload action with this name already exists, the form keeps it and the new
            // object is not stored. It is still returned, and its name and type match the stored
            // one.
            if (createNewJobForm.GetFormAction(fileUploadActionName, FormActionType.FileUpload) == null)
            {
                createNewJobForm.Actions.Add(fileUploadAction);
            }

            return fileUploadAction;
        }

        //Called by AddCNJFormButtonsCell
        //Create the create folder action for a capture folder variable.
        private DotNetAction AddCreateFolderEvent(Form createNewJobForm, EventLanguage defaultLanguage, string folderVariableId, string folderType)
        {            
            // Builds a .NET action that calls the SDK's CreateFolder method and is named
            // "createFolder_for_" plus the variable id. An existing action with the same method
            // name keeps its object and Id, and its parameters are merged through
            // RetainEventParameters. An existing action calling a different method is replaced by
            // the new one, which takes over the old Id.
            DotNetAction eventAction = new DotNetAction();
            eventAction.Identity.Id = BinaryConverter.GenerateGuid();
            
            string createFolderActionName = "createFolder_for_" + folderVariableId;
            eventAction.Identity.Name = createFolderActionName;
            eventAction.Identity.ActionType = FormActionType.DotNet;
            eventAction.Method = new Method();
            eventAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            eventAction.Method.AssemblyLoadType = "File";
            eventAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            eventAction.Method.DupMethodNo = 1;
            eventAction.Method.DupMethodNoSpecified = true;
            eventAction.Method.Parameters = AddCreateFolderEventParameters(folderVariableId, folderType);
            eventAction.Languages = new EventLanguageCollection();
            eventAction.Languages.Add(defaultLanguage);
            eventAction.Method.ClassName = "TaldeRo.Sdk.CaptureDocumentService";
            eventAction.Method.Name = "CreateFolder";

            DotNetAction existingAction = createNewJobForm.GetFormAction(createFolderActionName, FormActionType.DotNet) as DotNetAction;
            if (existingAction == null)
            {
                createNewJobForm.Actions.Add(eventAction);
            }
            else if (string.Compare(eventAction.Method.Name, existingAction.Method.Name, StringComparison.OrdinalIgnoreCase) == 0)
            {
                existingAction.Method.Parameters = RetainEventParameters(eventAction.Method.Parameters, existingAction.Method.Parameters, false);
            }
            else
            {
                eventAction.Identity.Id = existingAction.Identity.Id;
                createNewJobForm.Actions.Remove(existingAction);
                createNewJobForm.Actions.Add(eventAction);
            }

            return eventAction;
        }

        //Called by AddCreateFolderEvent
        //Add parameters to the CreateFolder event.
        private ParameterCollection AddCreateFolderEventParameters(string folderVariableId, string folderType)
        {
            // The eight parameters are stored in this order: session id, reporting data, parent
            // id, runtime fields, insert index, folder type category, folder type identity and the
            // return value. Only the folder type and the return target depend on the arguments.
            ParameterCollection parameters = new ParameterCollection();
            
            Parameter sessionIdParameter = CreateSessionIdParameter();
            parameters.Add(sessionIdParameter);

            Parameter reportingDataParameter = CreateReportingDataParameter();
            parameters.Add(reportingDataParameter);
            
            Parameter parentIdParameter = CreateParentIdParameter();
            parameters.Add(parentIdParameter);

            Parameter runtimeFieldsParameter = CreateRuntimeFieldsParameter();
            parameters.Add(runtimeFieldsParameter);

            Parameter insertIndexParameter = CreateInsertIndexParameter();
            parameters.Add(insertIndexParameter);

            Parameter folderTypeCategoryParameter = CreateFolderTypeCategoryParameter();
            parameters.Add(folderTypeCategoryParameter);

            Parameter folderTypeIdentityParameter = CreateFolderTypeIdentityParameter(folderType);
            parameters.Add(folderTypeIdentityParameter);

            Parameter folderInstanceIdParameter = CreateFolderInstanceIdReturnParameter(folderVariableId);
            parameters.Add(folderInstanceIdParameter);
            
            return parameters;
        }

        private Parameter CreateReportingDataParameter()
        {
            // An input with no source or field mapping and a null value, so no form data flows
            // into it.
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "System.Object";
            parameter.Name = "reportingData";
            parameter.Value = null;
            parameter.Selection = false;
            return parameter;
        }

        protected Parameter CreateParentIdParameter()
        {
            // A string input with no mapping, whose value is fixed to an empty string.
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "System.String";
            parameter.Name = "parentId";
            parameter.Value = string.Empty;
            parameter.Selection = false;
            return parameter;
        }

        private Parameter CreateRuntimeFieldsParameter()
        {
            // Runtime fields are passed as a null array with no mapping.
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "Agility.Sdk.Model.Capture.RuntimeField[]";
            parameter.Name = "runtimeFields";
            parameter.Value = null;
            parameter.Selection = false;
            return parameter;
        }

        protected Parameter CreateInsertIndexParameter()
        {
            // An integer input whose stored value is an empty string and which has no mapping.
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "System.Int32";
            parameter.Name = "insertIndex";
            parameter.Value = string.Empty;
            parameter.Selection = false;
            return parameter;
        }

        private Parameter CreateFolderTypeCategoryParameter()
        {
            // The folder type category is passed as null with no mapping. The folder type itself
            // is given only through the identity parameter below.
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "Agility.Sdk.Model.Categories.CategoryIdentity";
            parameter.Name = "folderTypeCategory";
            parameter.Value = null;
            parameter.Selection = false;
            return parameter;
        }

        private Parameter CreateFolderTypeIdentityParameter(string folderType)
        {
            Parameter parameter = new Parameter();
            parameter.Direction = "in";
            parameter.Source = string.Empty;
            parameter.Field = string.Empty;
            parameter.DataType = "Agility.Sdk.Model.Capture.FolderTypeIdentity";
            parameter.Name = "folderTypeIdentity";
            parameter.Value = null;
            parameter.Selection = false;
            // The folder type is passed through a member list rather than the parameter's own
            // value.
            parameter.Member = CreateFolderTypeIdentityMember(folderType);
            return parameter;
        }

        private MemberCollection CreateFolderTypeIdentityMember(string folderType)
        {
            // Holds a single inline "Id" member set to the folder type read from the variable's
            // XML value.
            MemberCollection members = new MemberCollection();

            #region Member 1: Member Name = "id"
            Member member = new Member();
            member.Source = "inline";
            member.Name = "Id";
            member.MemberType = "System.String";
            member.Field = string.Empty;
            member.Value = folderType;
            member.Selection = false;
            member.Index = 0;
            members.Add(member);
            #endregion            

            return members;
        }

        private Parameter CreateFolderInstanceIdReturnParameter(string folderVariableId)
        {
            Parameter parameter = new Parameter();
            // The "ret" direction with a "formvariable" source stores the method's return value in
            // the form variable named by the folder variable id. The upload control's
            // FolderLocation then reads from that form variable.
            parameter.Direction = "ret";
            parameter.Source = "formvariable";
            parameter.Field = folderVariableId;
            parameter.DataType = "System.String";
            parameter.Value = string.Empty;
            parameter.Name = "Return Parameter";
            parameter.Selection = false;
            return parameter;
        }

        //Called by CreateCommonFormActions
        //Create the event for the Create New Job button.
        private DotNetAction AddCNJEvent(Form createNewJobForm, EventLanguage defaultLanguage, JobVariableCollection initVariables, bool useVersion)
        {
            DotNetAction eventAction = null;

            eventAction = new DotNetAction();
            eventAction.Identity.Id = BinaryConverter.GenerateGuid();
            eventAction.Identity.Name = "createnewjob";
            eventAction.Identity.ActionType = FormActionType.DotNet;
            eventAction.Method = new Method();
            eventAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            eventAction.Method.AssemblyLoadType = "File";
            eventAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            eventAction.Method.DupMethodNo = 1;
            eventAction.Method.DupMethodNoSpecified = true;
            eventAction.Method.Parameters = CreateCNJEventParameters(initVariables, useVersion);
            eventAction.Languages = new EventLanguageCollection();
            eventAction.Languages.Add(defaultLanguage);
            switch (currentProcessSummary.ProcessType)
            {
                case ProcessType.New:
                    eventAction.Method.ClassName = "TaldeRo.Sdk.JobService";
                    eventAction.Method.Name = "CreateJob";
                    break;
                case ProcessType.Case:
                    eventAction.Method.ClassName = "TaldeRo.Sdk.CaseService";
                    eventAction.Method.Name = "CreateCase";
                    break;
                case ProcessType.CaseJob:
                    eventAction.Method.ClassName = "TaldeRo.Sdk.JobService";
                    eventAction.Method.Name = "CreateJobInCase";
                    break;
            }

            DotNetAction existingAction = createNewJobForm.GetFormAction("createnewjob", FormActionType.DotNet) as DotNetAction;
            if (existingAction == null)
            {
                createNewJobForm.Actions.Add(eventAction);
            }
            else if (string.Compare(eventAction.Method.Name, existingAction.Method.Name, StringComparison.OrdinalIgnoreCase) == 0)
            {
                existingAction.Method.Parameters = RetainEventParameters(eventAction.Method.Parameters, existingAction.Method.Parameters, false);
                eventAction = existingAction;
            }
            else
            {
                eventAction.Identity.Id = existingAction.Identity.Id;
                createNewJobForm.Actions.Remove(existingAction);
                createNewJobForm.Actions.Add(eventAction);
            }

            return eventAction;
        }

        //Called by AddCNJEvent
        //Add parameters to the CreateCaseEvent.
        private ParameterCollection CreateCNJEventParameters(JobVariableCollection initVariables, bool useVersion)
        {
            ParameterCollection parameters = new ParameterCollection();
            #region common for init and submit

            #region Parameter 1: sessionId Name="sessionId" SessionId

            // The session id is mapped from the SESSION_ID session value.
            Parameter sessionParameter = CreateEventParameter("in", "session", "SESSION_ID", "System.String", string.Empty, string.Empty, string.Empty, string.Empty, "sessionId", false);                        
            parameters.Add(sessionParameter);
            #endregion

            #region Parameter 4: ProcessIdentity

            Parameter processParameter = null;

            // CaseJob processes send the identity under the name caseProcessIdentity, and all
            // others use processIdentity. The identity members themselves come from
            // CreateProcessIdentityMember with useVersion.
            if (currentProcessSummary.ProcessType == ProcessType.CaseJob)
            {
                // If the current process is job within a case, then we should pass in the current process identity to the ProcessInitialization call (can be different from the CaseProcesses passed in above).
                processParameter = CreateEventParameter("in", "inline", string.Empty, "Agility.Sdk.Model.Processes.ProcessIdentity", string.Empty, string.Empty, string.Empty, string.Empty, "caseProcessIdentity", false);
            }
            else
            {
                processParameter = CreateEventParameter("in", "inline", string.Empty, "Agility.Sdk.Model.Processes.ProcessIdentity", string.Empty, string.Empty, string.Empty, string.Empty, "processIdentity", false);
            }

            processParameter.Member = CreateProcessIdentityMember(currentProcessSummary.Identity, useVersion);
            parameters.Add(processParameter);

            #endregion
            #endregion

            #region Case ProcessType Parameters

            if (currentProcessSummary.ProcessType == ProcessType.Case)
            {
                // The case reference value is read from the form's "Case_Reference" control, which
                // AddFormLabelAndVariablesCell adds for case processes.
                Parameter caseReferenceParameter = CreateEventParameter("in", "form", "Case_Reference", "System.String", string.Empty, "System.String", string.Empty, string.Empty, "caseReference", false);                
                parameters.Add(caseReferenceParameter);
            }

            #endregion

            #region CaseJob ProcessType Parameters
           
            if (currentProcessSummary.ProcessType == ProcessType.CaseJob)
            {
                // This parameter has no source. Its members, from CreateCaseIdentityMember, give
                // the case reference from the form.
                Parameter cpParameter2 = CreateEventParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.CaseProcesses.CaseIdentity", string.Empty, string.Empty, string.Empty, string.Empty, "caseJobIdentity", false);                
                cpParameter2.Member = CreateCaseIdentityMember();
                parameters.Add(cpParameter2);
            }

            #endregion

            #region Parameter: Initialization parameters
            #region Parameter : jobInitialization

            Parameter jobParameter = null;
            if (currentProcessSummary.ProcessType == ProcessType.Case)
            {
                jobParameter = CreateEventParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.CaseProcesses.CaseInitialization", string.Empty, string.Empty, string.Empty, string.Empty, "caseInitialization", false);                
                parameters.Add(jobParameter);
            }
            else
            {
                jobParameter = CreateEventParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Jobs.JobInitialization", string.Empty, string.Empty, string.Empty, string.Empty, "jobInitialization", false);                
                parameters.Add(jobParameter);
            }

            #region Part 1 of theMmethod:inputparameters
            //<Member Source="input" Name="InputParameters" MemberType="Agility.Sdk.Model.Processes.InputParameterCollection" Field="" Index="0" Selection="false">
            // <Member Source="inline" Name="InputParameter" MemberType="Agility.Sdk.Model.Processes.InputParameter" Field="" Index="0" Selection="false">
            // <SubMember Source="input" Name="Name" MemberType="System.String" Index="0" Field="" />
            // <SubMember Source="form" Name="Value" MemberType="Agility.Sdk.Model.Processes.VariableValueBase[]" Index="0" Field="myBusinessName" /><Member Source="inline" Name="InputParameter" MemberType="Agility.Sdk.Model.Processes.InputParameter" Field="" Index="1" Selection="false">
            // <SubMember Source="input" Name="Name" MemberType="System.String" Index="0" Field="" />
            // <SubMember Source="form" Name="Value" MemberType="Agility.Sdk.Model.Processes.VariableValueBase[]" Index="0" Field="myState" />
            //</Member>
            var memberCollection = new MemberCollection();
            var member = CreateInputParametersMember();

            // The initialization members are attached only when there is at least one variable.
            // With none, the jobInitialization or caseInitialization parameter goes out with no
            // members.
            if (initVariables != null && initVariables.Count > 0)
            {
                #region Create Input Parameters
                foreach (JobVariable inputInitVariable in initVariables)
                {
                    // The same four types that get no control are also left out here, so each
                    // sub-member maps a variable that has a control of the same name. Example:
                    // variables [name (Text), tags (Array)] give one sub-member, for name.
                    if (inputInitVariable.VariableType != VariableType.ArrayVariableType
                    && inputInitVariable.VariableType != VariableType.ComplexVariableType
                    && inputInitVariable.VariableType != VariableType.XmlVariableType
                    && inputInitVariable.VariableType != VariableType.RecordVariableType)
                    {
                        // Add the inputVariable as a parameter
                        Member subMember = CreateEventMember(inputInitVariable.Id, inputInitVariable.VariableType, inputInitVariable.Id, false);
                        member.SubMember.Add(subMember);
                    }
                }

                memberCollection.Add(member);

                // A start date member is added after the input parameters, and only when variables
                // exist.
                Member startDateMember = CreateStartDateMember();

                memberCollection.Add(startDateMember);

                jobParameter.Member = memberCollection;
            }
            #endregion
            #endregion
            #endregion
            #endregion

            #region Parameter: Return Type

            Parameter returnParameter = null;

            if (currentProcessSummary.ProcessType == ProcessType.Case)
            {
                returnParameter = CreateEventParameter("ret", string.Empty, string.Empty, "System.String", string.Empty, string.Empty, string.Empty, string.Empty, "Return Parameter", false);                
            }
            else
            {
                returnParameter = CreateEventParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Jobs.JobIdentity", string.Empty, string.Empty, string.Empty, string.Empty, "Return Parameter", false);
                // The job identity return gets a single "Id" string member with an empty value.
                returnParameter.Member = new MemberCollection();

                Member retParameterMember = new Member();
                retParameterMember.Source = string.Empty;
                retParameterMember.Name = "Id";
                retParameterMember.MemberType = "String";
                retParameterMember.Value = string.Empty;
                returnParameter.Member.Add(retParameterMember);
            }

            parameters.Add(returnParameter);
            #endregion

            return parameters;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification="This is needed for us")]
        private MemberCollection CreateCaseIdentityMember()
        {
            // Three form-sourced members. CaseReference reads the "Case_Reference" field, while
            // CaseId and Name have empty values and no field.
            MemberCollection members = new MemberCollection();

            #region Member 1: member Name=Case.CurrentCaseDetail.CaseReference
            Member member = new Member();
            member.Source = "form";
            member.Name = "CaseReference";
            member.MemberType = "String";
            member.Field = "Case_Reference";
            members.Add(member);
            #endregion

            #region Member 2: member Name=Case.CurrentCaseDetail.CaseId
            Member member2 = new Member();
            member2.Source = "form";
            member2.Name = "CaseId";
            member2.MemberType = "String";
            member2.Value = string.Empty;
            members.Add(member2);
            #endregion

            #region Member 3: member Name=Case.CurrentCaseDetail.Name
            Member member3 = new Member();
            member3.Source = "form";
            member3.Name = "Name";
            member3.MemberType = "String";
            member3.Value = string.Empty;
            members.Add(member3);
            #endregion

            return members;
        }

        /// <summary>
        /// Creates a form label, its purpose is to display the selected preset name. The control name is
        /// made unique by concatenating label with the preset name.
        /// </summary>
        /// <param name="form">Form tpo whihch words control is to be added to.</param>
        /// <param name="content">Text which is used to form name of the control.</param>
        /// <returns>Created label control.</returns>
        private LabelControl CreateLabel(Form form, string content)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("content", content);

            // returns an intialized form control of label type
            LabelControl labelControl = (LabelControl)FormControlFactory.CreateControl(form.FormIdentity, (short)Model.Enumerations.FormControlType.LabelControl, true);

            // Set unique name for label control by using the preset name.
            string processName = content.Trim();
            // Builds the name by trimming the content and replacing each space with an underscore,
            // while the text keeps the content as given. Example: "Case Reference" gives the name
            // "labelCase_Reference" and the text "Case Reference". Null or empty content is
            // rejected by the validator.
            processName = processName.Replace(' ', '_');
            labelControl.Name = "label" + processName;
            labelControl.Text = content;
            return labelControl;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.ButtonControl.set_Text(System.String)", Justification = "It is ok")]
        private ButtonControl CreateBrowseButton(FormIdentity formIdentity, string controlName)
        {
            ButtonControl buttonControl = (ButtonControl)FormControlFactory.CreateControl(formIdentity, (short)Model.Enumerations.FormControlType.ButtonControl, true);       
            // The button is named "btn" plus the upload control's name, so each upload control's
            // button has its own name. It is 32 high.
            buttonControl.Name = "btn" + controlName;
            buttonControl.Text = "Browse";
            buttonControl.Height = 32;
            return buttonControl;
        }
       
        /// <summary>
        /// Creates a form label, its purpose is to display the selected preset name. The control name is
        /// made unique by concatenating label with the preset name.
        /// </summary>
        /// <param name="form">Form tpo whihch words control is to be added to.</param>
        /// <param name="inputVariable">InputVariable which is used to form name of the control.</param>
        /// <returns>Created label control.</returns>
        private LabelControl CreateLabel(Form form, JobVariable inputVariable)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("inputVariable", inputVariable);

            // returns an intialized form control of label type
            LabelControl labelControl = (LabelControl)FormControlFactory.CreateControl(form.FormIdentity, (short)Model.Enumerations.FormControlType.LabelControl, true);
            
            // Making it visible to user.
            labelControl.Width = 150;

            // Set unique name for label control by using the preset name.
            string processName = inputVariable.Id;
    
            // The label is named "label" plus the variable Id and shows the variable's DisplayName
            // at a width of 150. Many callers then replace the text with the display-property
            // label text.
            labelControl.Name = "label" + processName;

            labelControl.Text = inputVariable.DisplayName;
            return labelControl;
        }

        /// <summary>
        /// Loops thru the cell and updates the width based on the number of the controls cell holds.
        /// </summary>
        /// <param name="currentForm">Form which to act.</param>
        private void UpdateAllCellWidths(Form currentForm)
        {
            foreach (FormColumn formColumn in currentForm.Columns)
            {
                foreach (Row formRow in formColumn.Rows)
                {
                    foreach (Cell currentCell in formRow.Cells)
                    {
                        // Divides each cell's width by the number of cells in its row, so each
                        // call shrinks the widths again. Example: two cells of 400 become 200 each
                        // after one call and 100 after a second.
                        currentCell.Width = currentCell.Width / formRow.Cells.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the four actions every form needs and registers each under its identity name.
        /// Dictionary.Add throws ArgumentException if two of them share a name, or if the
        /// dictionary already holds one of those names.
        /// </summary>
        private void CreateCommonFormActions(Form createNewJobForm, JobVariableCollection initVariables, EventLanguage defaultLanguage, Dictionary<string, FormAction> formActions, bool useVersion)
        {
            // Create the Create New Job event
            DotNetAction createJobEventAction = AddCNJEvent(createNewJobForm, defaultLanguage, initVariables, useVersion);
            formActions.Add(createJobEventAction.Identity.Name, createJobEventAction);

            // Create the Process Initialization Include the Method Tag 
            DotNetAction getInitVarEventAction = GetProcessInitializationAction(createNewJobForm, initVariables, currentProcessSummary.Identity, useVersion);
            formActions.Add(getInitVarEventAction.Identity.Name, getInitVarEventAction);

            //Create a redirect Action
            RedirectAction redirAction = AddRedirectEvent(createNewJobForm, defaultLanguage);
            formActions.Add(redirAction.Identity.Name, redirAction);

            //Create another redirect action for the cancel button
            RedirectAction redirCancelAction = AddRedirectCancelEvent(createNewJobForm, defaultLanguage);
            formActions.Add(redirCancelAction.Identity.Name, redirCancelAction);
        }

        /// <summary>
        /// Builds the capture actions in click order. Each folder variable gets a create-folder
        /// action, unless it is the "Default Folder", followed by its upload action. Each document
        /// variable then gets an upload action, unless its name already belongs to a control of
        /// another type. The returned list sets the order the submit click runs them in.
        /// </summary>
        private FormActionCollection CreateCaptureVariableActions(Form createNewJobForm, List<JobVariable> initVariables, EventLanguage defaultLanguage)
        {
            FormActionCollection captureActions = new FormActionCollection();
            // Create an upload action and a create folder action for each capture folder variables
            foreach (JobVariable captureVariable in initVariables.FindAll(delegate(JobVariable vars) { return vars.VariableType == VariableType.DocumentCollectionVariableType; }))
            {
                // The folder variable's value must be XML with a FolderVariableValue root holding
                // FolderName and FolderType elements. Invalid XML makes XDocument.Parse throw, and
                // a missing element makes the following .Value read throw a
                // NullReferenceException.
                XElement documentFolderVariableElement = XDocument.Parse(Convert.ToString(captureVariable.Value, CultureInfo.InvariantCulture)).Element("FolderVariableValue");
                string folderName = documentFolderVariableElement.Element("FolderName").Value;
                string folderType = documentFolderVariableElement.Element("FolderType").Value;

                // Check if folderName is the Default Folder, if not create Folder Event.
                if (folderName != "Default Folder")
                {
                    // The folder type from the XML becomes the inline Id member of the
                    // create-folder call, and the variable Id names the form variable that
                    // receives the new folder's id.
                    DotNetAction createFolder = AddCreateFolderEvent(createNewJobForm, defaultLanguage, captureVariable.Id, folderType);
                    captureActions.Add(createFolder);
                }

                FileUploadAction fileUpload = AddFileUploadAction(createNewJobForm, defaultLanguage, captureVariable.Id);
                captureActions.Add(fileUpload);
            }

            // Create an upload action for each capture document variables
            foreach (JobVariable captureVariable in initVariables.FindAll(delegate(JobVariable vars) { return vars.VariableType == VariableType.DocumentVariableType; }))
            {
                if (!CheckDocumentControlAlreadyExists(captureVariable.Id))
                {
                    FileUploadAction fileUpload = AddFileUploadAction(createNewJobForm, defaultLanguage, captureVariable.Id);
                    captureActions.Add(fileUpload);
                }
            }

            return captureActions;
        }
        #endregion
    }
}
