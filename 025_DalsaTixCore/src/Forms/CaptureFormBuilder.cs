#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Annotations;
using AgilityModel = DalsaTix.Core.Model;
using AgilityFormsCommon = DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Interfaces;
using Agility.Common.Validation;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Common.Constants;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

#endregion

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Contains members for Capture forms.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
    public partial class CaptureFormBuilder : FormBuilder
    {
        #region VARIABLES

        /// <summary>
        /// Folder type variable name
        /// </summary>
        protected const string FolderVariableName = "FolderTypeId";

        /// <summary>
        /// Document type variable name
        /// </summary>
        protected const string DocumentVariableName = "DocumentTypeId";

        /// <summary>
        /// BatchId variable name
        /// </summary>
        protected const string BatchId = "BatchId";

        /// <summary>
        /// DocumentId variable name
        /// </summary>
        protected const string DocumentId = "DocumentId";

        /// <summary>
        /// FolderId variable name
        /// </summary>
        protected const string FolderId = "FolderId";

        /// <summary>
        /// JsonData variable name
        /// </summary>
        protected const string JsonData = "JsonData";

        /// <summary>
        /// Volume variable name
        /// </summary>
        protected const string AvailableVolume = "AvailableVolume";

        /// <summary>
        /// ActivityName public header variable
        /// </summary>
        protected const string ActivityName = "sppACTIVITY_NAME";

        /// <summary>
        /// OutputVarPostfix variable name
        /// </summary>
        protected const string OutputVarPostfix = "_output";

        /// <summary>
        /// InputVarPostfix variable name
        /// </summary>
        protected const string InputVarPostfix = "_input";

        /// <summary>
        /// Current form being opearetd.
        /// </summary>
        private Form currentForm;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Contains form validation actions, update actions and server actions
        /// </summary>
        public InputOutputVariables Variables { get; set; }
        #endregion

        #region PROTECTED MEMBERS

        /// <summary>
        /// Gets the name of the form unless there is a form with the same name, in which case a name with "_{counter}" inserted after the ctrlName value is returned.
        /// E.g sessionId = 123456890SdfdfdescdsCD formName = "My_Form" via formType value the finalized formName can "My_Form_DocumentReview_#".
        /// formName will be appended with a suffix if the formName contains an associated suffix value.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="formName">The name of the form to find.</param>
        /// <param name="formType">Form type value.</param>
        /// <returns>The name of the form to be saved.</returns>
        public string GetFormName(string sessionId, string formName, FormType formType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);

            // Form types not listed in the switch keep an empty suffix.
            string formPostfix = string.Empty;
            switch (formType)
            {
                case FormType.BatchClassDocReview:
                case FormType.BatchClassIndividualDocReviewViaActivity:
                    formPostfix = "_DocumentReview";
                    break;

                case FormType.FtpImportScan:
                case FormType.HotfolderScan:
                    formPostfix = "_Scan";
                    break;

                case FormType.BatchValidation:
                case FormType.IndividualDocValidationViaActivity:
                    formPostfix = "_Validation";
                    break;

                case FormType.BatchVerification:
                case FormType.IndividualDocVerificationViaActivity:
                    formPostfix = "_Verification";
                    break;
            }

            // The first test makes names of 80 characters or fewer pass untouched even when the
            // suffix would push them past 80; longer names are cut so name plus suffix is 80, e.g.
            // a 90-character name with "_Scan" keeps 75 characters.
            if (formName.Length > 80 && formName.Length > 80 - formPostfix.Length)
                formName = formName.Substring(0, 80 - formPostfix.Length);

            // The "{0}" placeholder sits between the name and the suffix, so a numbered duplicate
            // becomes e.g. "My_Form_1_Scan" rather than "My_Form_Scan_1".
            string template = FormConstants.RemoveIllegalCharacters(formName, false) + "{0}" + formPostfix;

            formName = GetFormName(sessionId, template);

            // The suffix is only used to test for clashes and is removed again, so the returned
            // name is the base name plus any counter, e.g. "My_Form_1". For types outside the
            // switch the suffix is empty and nothing is removed.
            if (formName.EndsWith(formPostfix, StringComparison.Ordinal))
                formName = formName.Remove(formName.Length - formPostfix.Length);

            return formName;
        }

        /// <summary>
        /// Gets the name of the form unless there is a form with the same name, in which case a name with "_{counter}" inserted after the ctrlName value is returned.
        /// E.g. formNameTemplate = "cboWiName{0}"
        /// It returns either form name (cboWiName) or cboWiName_1 etc.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="formNameTemplate">The template of the name of the form to find.</param>
        /// <returns>The name of the form.</returns>
        public string GetFormName(string sessionId, string formNameTemplate)
        {
            int counter = 0;
            bool found = true;
            string suggestedFormName = null;

            // Each pass asks the form service whether the candidate name exists. The loop ends
            // only when the service faults with FormNotExists; any other fault is rethrown, so a
            // service that never returns that code keeps this looping.
            while (found)
            {
                FormIdentity identity = new FormIdentity();
                if (counter > 0)
                {
                    // The first candidate has no counter, e.g. "cboWiName"; later ones get "_1",
                    // "_2" and so on, formatted with the invariant culture so digits never vary by
                    // locale.
                    string counterStr = "_" + counter.ToString(CultureInfo.InvariantCulture);
                    suggestedFormName = String.Format(CultureInfo.InvariantCulture, formNameTemplate, counterStr);
                }
                else
                    suggestedFormName = String.Format(CultureInfo.InvariantCulture, formNameTemplate, string.Empty);
                identity.Name = suggestedFormName;

                // A new channel factory is created and disposed on every pass, so each probe costs
                // one remote call.
                using (var factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    var formService = factory.CreateChannel();

                    try
                    {
                        // Uses the Name in the first identity to search if it exists already.
                        identity = formService.GetFormIdentity(sessionId, identity);
                        // A successful lookup means the name is taken, so the counter moves on and
                        // the next pass tries the next suffix.
                        counter++;
                    }
                    catch (FaultException ex)
                    {
                        // This error represents that the name is not existed
                        // Which means it is safe to save a form with this name.
                        if (ExceptionHandler.GetFaultExceptionCode(ex) == ErrorCode.FormNotFound)
                        {
                            // This is the normal exit: the candidate name is not in use and is
                            // returned as is.
                            found = false;
                        }
                        else
                            throw;
                    }
                    catch
                    {
                        throw;
                    }
                }
            }

            return suggestedFormName;
        }

        #region Internal Methods
        /// <summary>
        /// Upgrade prior version of LoadBatch action.
        /// </summary>
        public void UpgradeLoadBatchAction(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            DotNetAction loadBatchAction = form.GetLoadBatchAction();

            if (loadBatchAction != null)
            {
                // Only the two older method names are upgraded; once renamed to LoadBatch3 a
                // second call leaves the action alone, so the upgrade runs once.
                if (loadBatchAction.Method.Name == "LoadBatch" || loadBatchAction.Method.Name == "LoadBatch2")
                {
                    // Multi-select batch loading applies only to IndexMultiSelect forms and also
                    // needs an AvailableVolume form variable, which is added when missing.
                    bool useBatchMultiSelect = form.FormType == FormType.IndexMultiSelect;
                    Parameter settings;
                    string gridCtrlName = form.GetCaptureControlName(form.Columns);
                    if (useBatchMultiSelect && form.FormVariables.FindFormVariable(AvailableVolume) == null)
                    {
                        FormVariable formVariable = CreateEmptyFormVariable(AvailableVolume);
                        form.FormVariables.Add(formVariable);
                    }

                    settings = CreateBatchSettingsParameter(gridCtrlName, useBatchMultiSelect);

                    // For LoadBatch2 on a multi-select form the old parameter at index 4 is
                    // dropped first, so the settings parameter replaces it rather than shifting
                    // it. The non-short-circuit & evaluates both sides, with no side effects here.
                    // The method needs at least five parameters for RemoveAt(4), and at least four
                    // for the Insert.
                    if (!loadBatchAction.Method.Name.Equals("LoadBatch", StringComparison.OrdinalIgnoreCase) & useBatchMultiSelect)
                        loadBatchAction.Method.Parameters.RemoveAt(4);

                    loadBatchAction.Method.Parameters.Insert(4, settings);

                    // Renaming comes last, after the parameter list matches the LoadBatch3 layout.
                    loadBatchAction.Method.Name = "LoadBatch3";
                }
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Updates old capture form actions for backwards compatibility.
        /// </summary>
        /// <param name="form">The form who's actions should be updated.</param>
        protected override void UpdateOldCaptureFormActions(Form form)
        {
            // Base upgrades run before the LoadBatch upgrade.
            base.UpdateOldCaptureFormActions(form);

            this.UpgradeLoadBatchAction(form);
        }

        #endregion Overrides

        /// <summary>
        /// Gets the document type.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="docType">Document type.</param>
        /// <param name="useCache">Whether to use cache or not.</param>
        /// <returns>The Document type.</returns>
        protected DocumentType GetDocumentType(string sessionId, DocumentTypeIdentity docType, bool useCache = true)
        {
            DocumentType result = null;
            // A null identity gives null without calling the service.
            if (docType != null)
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> factory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    result = factory.CreateChannel().GetDocumentType2(sessionId, docType, useCache);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the folder type.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="folderType">Folder typete.</param>
        /// <returns>The Folder type.</returns>
        protected FolderType GetFolderType(string sessionId, FolderTypeIdentity folderType)
        {
            FolderType result = null;
            if (folderType != null)
            {
                using (CoreServiceChannelFactory<ICaptureConfigurationService> factory = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
                {
                    result = factory.CreateChannel().GetFolderType(sessionId, folderType);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks to see if a form exists.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="formType">Form Type.</param>
        /// <returns>True if form exists otherwise false.</returns>
        protected bool DoesFormExist(string sessionId, string referenceId, FormType formType)
        {
            FormIdentity formIdentity = null;

            try
            {
                // The session id is passed by ref, so validation may replace it.
                SessionValidator.Validate(ref sessionId);

                FormReader formReader = new FormReader();

                formIdentity = formReader.GetCaptureFormIdentity(formType, referenceId);
            }
            catch (DalsaTix.Common.ErrorHandling.SystemException)
            {
                // Silently catch it
                return false;
            }

            return formIdentity != null;   // True if Form Identity is not null
        }

        /// <summary>
        /// Adds a custom CaptureVariablesView column to the passed CaptureVariablesView object.
        /// </summary>
        /// <param name="form">The CaptureVariablesView to which the column is to be added.</param>
        protected void AddCaptureFormColumn(CaptureVariablesView form)
        {
            // The column is added only when the view has no columns yet. A row is still added to
            // this new column even when it is not attached, so in that case the row goes nowhere
            // visible on the form.
            ArgumentValidator.ValidateForNotNull("form", form);

            // Create a new custom column
            FormColumn column = new FormColumn();

            // Assign column properties.
            column.DisplayIndex = form.Columns.Count;
            // Fixed default size, independent of the view's own size.
            column.Width = 1300;
            column.Height = 420;
            column.BackgroundColor = "Transparent";

            // Add the column to the form.
            // Note: In case WI form has a column then do not add the new column created above.
            if (form.Columns.Count == 0)
                form.Columns.Add(column);

            // Add a new row to the column
            AddFormRow(column, 0);
        }

        /// <summary>
        /// Adds a column with default settings to the given form.
        /// </summary>
        /// <param name="form"></param>
        /// <remarks>Please note that this code makes an assumption that the first added control will always
        /// be placed within column at colIndex = 0 and rowIndex  = 0.
        /// </remarks>
        protected void AddFormColumn(Form form)
        {
            // Validate the parameters.
            ArgumentValidator.ValidateForNotNull("form", form);

            // The form is stored in a field that outlives this call, so this builder instance
            // keeps state from its last AddFormColumn call.
            currentForm = form;

            // Create a new column
            FormColumn column = new FormColumn();

            // Assign column properties.
            column.DisplayIndex = form.Columns.Count;
            column.Width = form.Width;
            column.Height = form.Height;
            column.BackgroundColor = form.BackgroundColor;

            // If the layout is responsive then set the percentage width of the column. 
            if (this.currentForm.FormLayout == FormLayout.Responsive)
            {
                // Responsive layouts size columns by percentage; a single column takes the full
                // width.
                column.PercentageWidth = 100;
            }

            // Add the column to the form.
            // Note: In case a form has a column then do not add the new column created above.
            if (form.Columns.Count == 0)
                form.Columns.Add(column);

            // Add a new row to the column
            AddFormRow(column, 0);
        }

        /// <summary>
        /// Adds a row with default settings to the given FormColumn.
        /// </summary>
        /// <param name="column">Form column.</param>
        /// <param name="rowCount">The row count.</param>
        protected void AddFormRow(FormColumn column, int rowCount)
        {
            // An index of -1 means append rather than insert.
            this.AddFormRow(column, rowCount, -1);
        }

        /// <summary>
        /// Adds a row with default settings to the given FormColumn.
        /// </summary>
        /// <param name="column">Form column.</param>
        /// <param name="rowCount">The row count.</param>
        /// <param name="index">The index to add the row at.</param>
        protected void AddFormRow(FormColumn column, int rowCount, int index)
        {
            // Validate the parameters.
            ArgumentValidator.ValidateForNotNull("column", column);

            // Create a new row
            Row row = new Row();

            // Assign row properties.
            row.DisplayIndex = column.Rows.Count;
            row.Width = column.Width;
            // Default row height is 20.
            row.Height = 20;

            // Add the row to the column
            if (column.Rows.Count == rowCount)
            {
                if (index == -1)
                {
                    column.Rows.Add(row);
                }
                else
                {
                    column.Rows.Insert(index, row);
                }
            }

            // Add cell to the row
            CreateCell(row, FormCellOrientation.Width);
        }

        /// <summary>
        /// Gets the form's maximum tab index. This is used to set the control's tab index.
        /// </summary>
        /// <param name="form">The form within which the control exists.</param>
        /// <returns>Form's maximum tab index.</returns>
        protected int GetMaxTabIndex(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            int result = 0;

            // Get all controls in the form.
            FormControlCollection allControlsInForm = form.GetAllControlsOfForm();

            if (allControlsInForm != null && allControlsInForm.Count > 0)
            {
                // The new tab index is one past the highest one in use. When the highest is -1,
                // meaning no control has a set order, numbering starts at 1, e.g. max 5 gives 6
                // and max -1 gives 1. An empty form gives 1.
                result = allControlsInForm.Select(formControl => formControl.TabIndex).Max();
            }

            if (result == -1)
                result = 1;
            else
                result++;

            return result;
        }

        /// <summary>
        /// Adds the TableCaptureControl to the given form if it does not already exist.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="field">The table field.</param>
        /// <param name="cell">The cell within which the control is to be places.</param>
        /// <param name="tabIndex">The current tab index.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "by design")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        protected void AddTableControl(Form form, TableField field, Cell cell, ref int tabIndex)
        {
            // Validate the parameters.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("field", field);
            ArgumentValidator.ValidateForNotNull("cell", cell);

            // Search the form for a control bound to the key field. if found, we dont need to add the control.
            FormControl existingControl = form.GetFormControlUsingId(field.Identity.Id);
            // An existing control of a different type under the same id leaves tableControl null,
            // so a new table is built and later swapped into the cell in its place.
            TableCaptureControl tableControl = existingControl as TableCaptureControl;
            if (tableControl == null)
            {
                // Create the TableCaptureControl
                tableControl = CreateTableControl(form.FormIdentity, field.DisplayName, field.Identity.Id);

                // Override the default tab index.
                if (form.UseBrowserTabOrder)
                {
                    // With browser tab order every table gets tab index 0 and the caller's counter
                    // is not advanced.
                    tableControl.TabIndex = 0;
                }
                else
                {
                    tableControl.TabIndex = tabIndex;
                    tabIndex++;
                }

                // Update the table control name and actions.
                UpdateControlNameAndActions(field, form, tableControl, existingControl, false);

                if (form.FormLayout == FormLayout.Responsive)
                {
                    tableControl.PercentageWidth = 100;
                }
            }
            else
            {
                // Even though this piece of code is not actually needed but we don't want to lose all the syncs of the table control. just remove then add.
                tableControl.FormControlEvents.Remove(FormEventType.TableModified);
                tableControl.FormControlEvents.Remove(FormEventType.ResetDefaultValue);
            }

            // Set control properties.
            tableControl.FieldName = field.Name;
            tableControl.DisplayName = field.DisplayName;
            tableControl.ShowToolBar = true;
            tableControl.AutoFitColumns = true;

            // Set the control layout to be same as form's.
            tableControl.ControlLayout = Convert.ToInt16(form.FormLayout, CultureInfo.InvariantCulture);

            // Add the columns
            tableControl.Columns = ConvertFieldColumnsToCaptureColumns(field.FieldColumns, form, tableControl);

            #region This code makes sure that the columns fit into the table as per the form width.
            if (form.FormLayout == FormLayout.Responsive)
            {
                // Responsive: every column gets an equal share of the cell, e.g. a cell 600 wide
                // with 4 columns gives 150 each, and 100 percent over 3 columns rounds to 33. A
                // table with no columns would divide by zero here.
                int colWidth = Convert.ToInt32(cell.Width / tableControl.Columns.Count);
                short percentColWidth = Convert.ToInt16(Math.Round(cell.PercentageWidth / tableControl.Columns.Count));

                foreach (TableCaptureControlColumn column in tableControl.Columns)
                {
                    column.Width = colWidth;
                    column.PercentageWidth = percentColWidth;
                }
            }
            else
            {
                // Set the control and columns width to zero so that all the visible columns take the same width as the parent/cell width.
                tableControl.Width = 0;

                // Check if all the columns are small enough to fit in the cell, else set them as such.
                foreach (TableCaptureControlColumn column in tableControl.Columns)
                {
                    // Fixed layout: column widths are summed, and on the first one that goes past
                    // the form width, 100 is taken off the running sum and the loop stops, so the
                    // table may still be wider than the form.
                    tableControl.Width += column.Width;
                    if (tableControl.Width > form.Width)
                    {
                        tableControl.Width = tableControl.Width - 100;
                        break;
                    }
                }
            }
            #endregion

            // Get common data field action required input information.
            CommonInfo info = GetCommonInfo(form);

            // Add the new actions.
            FormAction action = CreateCaptureTableInsertRowAction(tableControl, info);
            // Eight actions are added to the form for every call, including for an existing table,
            // so calling this again on the same form can add further copies.
            form.Actions.Add(form, action);
            FormAction action1 = CreateCaptureTableDeleteRowAction(tableControl, info);
            form.Actions.Add(form, action1);

            FormAction action2 = CreateCaptureTableInterpolateAction(tableControl, info);
            form.Actions.Add(form, action2);

            FormAction action3 = CreateGetPostValidationUpdatesAction(tableControl, true, info);
            form.Actions.Add(form, action3);

            FormAction action4 = CreateFieldForcedValidAction(tableControl, info);
            form.Actions.Add(form, action4);

            FormAction action5 = CreateFieldConfirmedAction(tableControl, info);
            form.Actions.Add(form, action5);

            FormAction action6 = CreateCaptureTableInsertPopulatedRowAction(tableControl, info);
            form.Actions.Add(form, action6);

            FormAction action7 = CreateCaptureTableAddPopulatedRowsAction(tableControl, info);
            form.Actions.Add(form, action7);

            // Add the custom data field actions to the events.

            FormActionSummary act = new FormActionSummary();
            act.Identity = action.Identity;

            FormActionSummary act2 = new FormActionSummary();
            act2.Identity = action1.Identity;

            FormActionSummary act3 = new FormActionSummary();
            act3.Identity = action2.Identity;

            FormActionSummary postValidationAct = new FormActionSummary();
            postValidationAct.Identity = action3.Identity;

            FormActionSummary act4 = new FormActionSummary();
            act4.Identity = action4.Identity;

            FormActionSummary act5 = new FormActionSummary();
            act5.Identity = action5.Identity;

            FormActionSummary act6 = new FormActionSummary();
            act6.Identity = action6.Identity;

            FormActionSummary act7 = new FormActionSummary();
            act7.Identity = action7.Identity;

            // Each row event gets its custom action and loses the post-validation action.
            // CellLostFocus uses plain Add, so it may end up with repeated field-forced-valid
            // entries. The listed pass-through events are kept unchanged.
            foreach (FormEvent evt in tableControl.FormControlEvents)
            {
                // Replace the default Server actions with the custom actions.
                switch (evt.EventType)
                {
                    case FormEventType.CellKeyDown:
                        evt.Actions.AddOrReplace(evt, act5);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.CellChange:
                        evt.Actions.AddOrReplace(evt, act4);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.CellLostFocus:
                        evt.Actions.Add(evt, act4);
                        break;
                    case FormEventType.InsertRow:
                        evt.Actions.AddOrReplace(evt, act);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.PasteRow:
                        evt.Actions.AddOrReplace(evt, act);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.DeleteRow:
                        evt.Actions.AddOrReplace(evt, act2);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.RowFocus:
                        evt.Actions.AddOrReplace(evt, act3);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.ClearRow:
                        evt.Actions.AddOrReplace(evt, act6);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    case FormEventType.AddRows:
                        evt.Actions.AddOrReplace(evt, act7);
                        evt.Actions.Remove(evt, postValidationAct);
                        break;
                    // Do not change actions for these events
                    case FormEventType.ResetDefaultValue:
                    case FormEventType.ValueChanged:
                    case FormEventType.ValueConfirmed:
                    case FormEventType.GridFilter:
                    case FormEventType.ActionsComplete:
                        break;
                }
            }

            // A new table goes into the given cell. An existing table is updated where it stands,
            // and a control of another type is swapped out of its own place in the cell.
            if (existingControl == null)
                cell.CellControls.Add(tableControl);
            else if (existingControl.ControlType != tableControl.ControlType)
                form.ReplaceCellControl(cell, existingControl, tableControl);
        }

        #endregion
        /// <summary>
        /// Retrieve Document Type from initialization variables.
        /// </summary>
        /// <param name="initVars"></param>
        /// <returns></returns>
        protected string GetDocumentVariableNameFromProcessInputVariables(ProcessInitialization initVars)
        {
            string result = string.Empty;

            // This returns the Id of the first DocumentType input variable, or an empty string
            // when there is none. The variable-collection lookups further down return null
            // instead.
            if (initVars != null && initVars.InputVariables != null)
                foreach (var job in initVars.InputVariables)
                {
                    if (job.VariableType == VariableType.DocumentType)
                    {
                        result = job.Id;
                        break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Retrieve the folder type from initialization variables.
        /// </summary>
        /// <param name="initVars"></param>
        /// <returns></returns>
        protected string GetFolderVariableNameFromProcessInputVariables(ProcessInitialization initVars)
        {
            string result = string.Empty;

            if (initVars != null && initVars.InputVariables != null)
                foreach (var job in initVars.InputVariables)
                {
                    if (job.VariableType == VariableType.FolderType)
                    {
                        result = job.Id;
                        break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Gets document type variable identifier.
        /// </summary>
        protected string GetDocumentVariableIdFromVariables(VariableCollection variables)
        {
            string result = null;

            if (variables != null)
                foreach (var job in variables)
                {
                    if (job.VariableType == VariableType.DocumentType)
                    {
                        result = job.Identity.Id;
                        break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Gets folder type variable identifier.
        /// </summary>
        protected string GetFolderVariableIdFromVariables(VariableCollection variables)
        {
            string result = null;

            if (variables != null)
                foreach (var job in variables)
                {
                    if (job.VariableType == VariableType.FolderType)
                    {
                        result = job.Identity.Id;
                        break;
                    }
                }

            return result;
        }

        /// <summary>
        /// Gets the latest process version for a process identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="process">The process to query the latest version for.</param>
        /// <returns>The latest published definition</returns>
        protected ProcessVersion GetLatestProcessVersion(string sessionId, ProcessIdentity process)
        {
            // A null process gives an empty ProcessVersion, never null.
            ProcessVersion latestProcessVersion = new ProcessVersion();

            if (process != null)
            {
                using (var factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    // Status Unknown and false are passed on to the service unchanged.
                    latestProcessVersion = factory.CreateChannel().GetLatestProcessVersion(sessionId, process, ProcessStatusType.Unknown, false);
                }
            }

            return latestProcessVersion;
        }

        /// <summary>
        /// Gets the capture activity settings..
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="activityNode">The activity node.</param>
        /// <param name="process">The process.</param>
        /// <returns>Capture activity settings.</returns>
        protected ActivitySettings GetCaptureActivitySettings(string sessionId, NodeSummary activityNode, ProcessIdentity process)
        {
            ArgumentValidator.ValidateForNotNull("process", process);

            ActivitySettings activitySettings = null;

            // A null activity node gives null with no service call. The process itself must be
            // non-null, as it is validated first.
            if (activityNode != null)
            {
                ProcessActivityIdentity processActivityIdentity = new ProcessActivityIdentity()
                {
                    ActivityName = activityNode.Identity.Name,
                    NodeId = activityNode.Identity.Id,
                    ProcessId = process.Id,
                    ProcessName = process.Name,
                    Version = process.Version
                };

                using (CoreServiceChannelFactory<IActivityService> factory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory())
                {
                    activitySettings = factory.CreateChannel().GetCaptureActivitySettings(sessionId, processActivityIdentity);
                }
            }

            return activitySettings;
        }

        /// <summary>
        /// Gets process starup data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process to query the latest version for.</param>
        /// <returns>The latest process definition.</returns>
        protected ProcessCaptureSettings GetProcessCaptureSettings(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessCaptureSettings processCaptureSettings = null;

            using (var factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                processCaptureSettings = factory.CreateChannel().GetProcessCaptureSettings(sessionId, processIdentity);
            }

            return processCaptureSettings;
        }

        /// <summary>
        /// Gets document type from activity variables.
        /// </summary>
        /// <param name="variables">The activity variables.</param>
        /// <returns>The document type from the activity variables.</returns>
        protected DocumentTypeIdentity GetDocumentTypeFromActivityInputVariables(VariableCollection variables)
        {
            return CaptureFormVariableHelper.GetDocumentTypeFromActivityVariables(variables);
        }

        /// <summary>
        /// Gets document type from activity variables.
        /// </summary>
        /// <param name="variables">The activity variables.</param>
        /// <returns>The document type from the activity variables.</returns>
        protected DocumentTypeIdentity GetDocumentTypeFromActivityOutputVariables(VariableCollection variables)
        {
            // The output overload calls the same helper as the input one, so both give the same
            // result for the same collection.
            return CaptureFormVariableHelper.GetDocumentTypeFromActivityVariables(variables);
        }

        /// <summary>
        /// Gets folder type from activity variables.
        /// </summary>
        /// <param name="variables">The activity variables.</param>
        /// <returns>The folder type from the activity variables.</returns>
        protected FolderTypeIdentity GetFolderTypeFromActivityInputVariables(VariableCollection variables)
        {
            return CaptureFormVariableHelper.GetFolderTypeFromActivityVariables(variables);
        }

        /// <summary>
        /// Gets folder type from activity variables.
        /// </summary>
        /// <param name="variables">The activity variables.</param>
        /// <returns>The folder type from the activity variables.</returns>
        protected FolderTypeIdentity GetFolderTypeFromActivityOutputVariables(VariableCollection variables)
        {
            return CaptureFormVariableHelper.GetFolderTypeFromActivityVariables(variables);
        }

        /// <summary>
        /// Determines if process input intialization variables are valid for capture form generation.
        /// </summary>
        /// <param name="initVars"></param>
        /// <returns></returns>
        protected bool AreProcessInputVariablesValid(ProcessInitialization initVars)
        {
            bool result = false;

            // True as soon as any folder-type or document-type input variable is found; false for
            // null or empty input.
            if (initVars != null && initVars.InputVariables != null && initVars.InputVariables.Count > 0)
                foreach (JobVariable iv in initVars.InputVariables)
                    if (iv.VariableType == VariableType.FolderType || iv.VariableType == VariableType.DocumentType)
                    {
                        result = true;
                        break;
                    }

            return result;
        }

        /// <summary>
        /// Determines whether the initialization variable collection contains document type/folder type variables.
        /// </summary>
        /// <param name="initVars">The process initialization variables.</param>
        /// <returns>True if the variables contains document/folder type variable, otherwise false.</returns>
        protected bool DoInitializationVariablesContainDocumentOrFolder(ProcessInitialization initVars)
        {
            bool hasFolderTypeVar = false;
            bool hasDocTypeVar = false;
            if (initVars != null && initVars.InputVariables != null && initVars.InputVariables.Count > 0)
                foreach (JobVariable iv in initVars.InputVariables)
                {
                    if (iv.VariableType == VariableType.DocumentType)
                        hasDocTypeVar = true;
                    else if (iv.VariableType == VariableType.FolderType)
                        hasFolderTypeVar = true;
                }

            // This returns the same result as AreProcessInputVariablesValid, but it scans the
            // whole list without stopping early.
            return hasDocTypeVar || hasFolderTypeVar;
        }

        /// <summary>
        /// Readies the form of a capture activity: its column, its capture form variables and
        /// the activity variables the builders read. Returns the cell that holds the capture
        /// control.
        /// </summary>
        /// <param name="form">The capture activity form.</param>
        /// <param name="variables">The activity's input and output variables.</param>
        /// <returns>The cell of the capture control.</returns>
        protected Cell PrepareCaptureActivityForm(Form form, InputOutputVariables variables)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            this.Variables = variables ?? new InputOutputVariables();
            if (form.Columns.Count == 0)
            {
                this.AddFormColumn(form);
            }

            this.AddCaptureActivityFormVariables(form, false);
            return form.Columns[0].Rows[0].Cells[0];
        }

        /// <summary>
        /// Puts the capture control in its cell and wires the activity to it: opening takes the
        /// activity and loads its batch, completing unloads the batch, completes the activity
        /// and redirects, and cancelling cancels the batch and the activity and redirects. The
        /// control's own actions come from AddNewCaptureFormActions.
        /// </summary>
        /// <param name="form">The capture activity form.</param>
        /// <param name="cell">The cell of the capture control.</param>
        /// <param name="captureControl">The capture control.</param>
        /// <param name="process">The activity's process.</param>
        /// <param name="activityType">The kind of capture activity.</param>
        protected void AddCaptureActivityControl(Form form, Cell cell, FormControl captureControl, ProcessIdentity process, ThinClientActivityType activityType)
        {
            ArgumentValidator.ValidateForNotNull("captureControl", captureControl);
            CaptureActivityOutputVars outputVars = new CaptureActivityOutputVars { OutputVariables = this.Variables.OutputVariables };
            if (this.Variables.OutputVariables != null)
            {
                outputVars.OutputDocumentVariableId = this.GetDocumentVariableIdFromVariables(this.Variables.OutputVariables);
                outputVars.OutputFolderVariableId = this.GetFolderVariableIdFromVariables(this.Variables.OutputVariables);
            }

            if (form.GetFormControl(captureControl.Name) == null)
            {
                cell.CellControls.Add(captureControl);
            }

            this.AddNewCaptureFormActions(form);

            FormAction unloadBatchAction = this.CreateUnloadBatchAction(captureControl, activityType, ThinClientSessionState.Completed);
            FormAction[] openActions = { this.CreateTakePendingActivityAction(captureControl, this.Variables), this.CreateLoadBatchAction(captureControl, process, activityType, true, false) };
            FormAction[] completeActions = { unloadBatchAction, this.CreateActivityCompleteAction(captureControl, outputVars), this.CompleteActivityRedirectEvent() };
            FormAction[] completeAndNextActions = { unloadBatchAction, this.CreateActivityCompleteAndProgressAction(captureControl, outputVars) };
            FormAction[] cancelActions = { this.CreateCancelBatchAction(captureControl, ThinClientSessionState.Canceled), this.CreateCancelActivityAction(captureControl), this.CancelActivityRedirectEvent() };

            captureControl.ManageNewEvents();
            foreach (FormEvent formEvent in captureControl.FormControlEvents)
            {
                switch (formEvent.EventType)
                {
                    case FormEventType.OnCaptureOpenActivity:
                        this.AddEventActions(form, formEvent, openActions);
                        break;
                    case FormEventType.OnCaptureCompleteActivity:
                        this.AddEventActions(form, formEvent, completeActions);
                        break;
                    case FormEventType.OnCaptureCompleteAndTakeNextActivity:
                        this.AddEventActions(form, formEvent, completeAndNextActions);
                        break;
                    case FormEventType.OnCaptureCancelActivity:
                        this.AddEventActions(form, formEvent, cancelActions);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the actions to the form, replacing those of the same name, and runs them, in
        /// order, on the event.
        /// </summary>
        protected void AddEventActions(Form form, FormEvent formEvent, FormAction[] actions)
        {
            foreach (FormAction action in actions)
            {
                FormAction existing = form.GetFormAction(action.Identity.Name, action.Identity.ActionType);
                if (existing != null)
                {
                    form.Actions.Remove(existing);
                }

                form.Actions.Add(action);
                formEvent.Actions.AddOrReplace(formEvent, new FormActionSummary { Identity = action.Identity });
            }
        }
    }
}
