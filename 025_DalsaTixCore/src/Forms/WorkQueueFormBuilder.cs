/*
 * Builds a work queue form from build data, or rebuilds an existing one, and then saves it.
 * GenerateForm takes its data from the constructor and runs only when that data is a
 * BuildWorkQueueFormData with columns. RegenerateForm instead rebuilds the data from the given
 * form's work type and always releases the result. Both paths run in the same order: ensure the
 * form has its one column, set up naming, form variables, events and controls in
 * BuildWorkQueueForm, then call SaveForm. The buildFormData field is the state they share;
 * BuildWorkQueueForm reads its WorkType, so that field must be set before the build runs.
 */
#region Related Namespace
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.WorkQueueDefinitions;
using StringName = Agility.Common.StringName;
#endregion

namespace DalsaTix.Core.Forms
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public partial class WorkQueueFormBuilder : FormBuilder
    {
        #region Variables 
        /// <summary>
        /// Holds the data for the current build. The constructor sets it, and it is null when the
        /// data passed in is of another type. RegenerateForm replaces it with a fresh instance, so
        /// the next build on the same builder sees the regenerated data.
        /// </summary>
        private BuildWorkQueueFormData buildFormData;

        //Methods
        private DotNetAction getFiedsForWQDefinition;
        private DotNetAction getFiedTypesForWQDefinition;

        //Events
        private DotNetAction getWorkQueueEvent;
        private RedirectAction takeActivityEvent;
        private AddTableRowAction addMetaFilterEvent;
        private DisplayRuleAction showHideSearchEvent;
        private SamePageAction backSamePageEvent;
        private SamePageAction nextSamePageEvent;
        private SamePageAction setDefinitionDisplayNameForTypeEvent;
        private SamePageAction setWorkQueueFieldTypeEvent;
        private DisplayRuleAction showHideBackButtonEvent;
        private DisplayRuleAction showHideTimeFormatLabel;
        private DisplayRuleAction showHideNextButtonEvent;
        private SamePageAction setPrioritySettingForNotAllSamePageEvent;
        private SamePageAction setPrioritySettingForAllSamePageEvent;
        private DisplayRuleAction showHidePriorityDropdownRuleAction;
        private SamePageAction setActivityPrioritySamePageAction;
        private BeginConditionAction ifPriorityTypeIsActivityBeginCondition;
        private EndConditionAction ifPriorityTypeIsActivityEndCondition;
        private BeginConditionAction ifPriorityTypeIsJobBeginCondition;
        private EndConditionAction ifPriorityTypeIsJobEndCondition;
        private BeginConditionAction ifShowSearchBeginCondition;
        private EndConditionAction ifShowSearchEndCondition;
        private BeginConditionAction ifHideSearchBeginCondition;
        private EndConditionAction ifHideSearchEndCondition;
        private SamePageAction setJobPrioritySamePageAction;
        private SamePageAction setActivityPriorityFormVariableSamePageAction;
        private SamePageAction setJobPriorityFormVariableSamePageAction;
        private BeginConditionAction ifActivityPriorityForAllBeginCondition;
        private EndConditionAction ifActivityPriorityForAllEndCondition;
        private BeginConditionAction ifActivityPriorityForNotAllBeginCondition;
        private EndConditionAction ifActivityPriorityForNotAllEndCondition;
        private BeginConditionAction ifJobPriorityForAllBeginCondition;
        private EndConditionAction ifJobPriorityForAllEndCondition;
        private BeginConditionAction ifJobPriorityForNotAllBeginCondition;
        private EndConditionAction ifJobPriorityForNotAllEndCondition;
        #endregion

        #region Constructor 
        
        /// <summary>
        /// WorkQueueFormBuilder
        /// </summary>
        /// <param name="buildFormData"></param>
        public WorkQueueFormBuilder(BuildFormData buildFormData)
        {
            // The "as" cast gives null for any other BuildFormData subtype, and GenerateForm then
            // skips the build entirely.
            this.buildFormData = buildFormData as BuildWorkQueueFormData;
        }
        #endregion

        #region Public Methods 

        /// <summary>
        /// Generate form
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Nothing is added to this collection here, so the caller gets it back as it was
            // created, whether or not a form was built.
            BuildFormResultCollection results = new BuildFormResultCollection();

            // Without work queue columns no form is built or saved, and the empty result is still
            // returned.
            if (buildFormData != null && buildFormData.WorkQueueColumns != null)
            {
                WorkQueueForm workqueueForm = new WorkQueueForm
                {
                    UseRelativeHeight = true,
                    ShowMandatoryAsterisk = true,
                };

                // build the form
                SetFormDefaults(workqueueForm, sessionId);
                // The column is added after the form defaults are applied, so its size and
                // background come from the form's current Width, Height and BackgroundColor.
                AddColumnToForm(workqueueForm);

                // set up the nodes
                BuildWorkQueueForm(workqueueForm);

                // save the build form in memory and database too, if BuildAndRelease is true
                SaveForm(sessionId, buildFormData.BuildAndRelease, workqueueForm);
            }

            return results;
        }

        /// <summary>
        /// Regenerate form
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="form"></param>
        /// <param name="regenerateFormOptions"></param>
        /// <returns></returns>
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // Both arguments are checked before any of their members are read.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            var formIdentity = new FormIdentity
            {
                Id = form.FormIdentity.Id,
                Name = form.FormIdentity.Name,
                Version = form.FormIdentity.Version
            };

            // A form of any other type leaves this null, and reading WorkType on the next lines
            // then throws a NullReferenceException.
            WorkQueueForm workqueueForm = form as WorkQueueForm;

            // Discards any earlier build data. It rebuilds the data from the form's own work type
            // and re-reads the columns for it.
            buildFormData = new BuildWorkQueueFormData();
            buildFormData.WorkType = workqueueForm.WorkType;
            buildFormData.WorkQueueColumns = GetWorkQueueColumns(workqueueForm.WorkType);
            // Forced to true, so a regenerated form always takes the release path in SaveForm,
            // whatever the original build used.
            buildFormData.BuildAndRelease = true;

            // Update Width, Height, and BackgroundColor of Form and Column using metadata regenerate form options
            UpdateFormUsingRegenerateOptions(workqueueForm,regenerateFormOptions);
            // If the existing form already has a column, this call adds nothing and the existing
            // layout stays as it is.
            AddColumnToForm(workqueueForm);

            // set up the nodes
            BuildWorkQueueForm(workqueueForm, true);

            workqueueForm.SourceFormIdentity = formIdentity;
            SaveForm(sessionId, buildFormData.BuildAndRelease, workqueueForm, regenerateFormOptions);

            // Returns the inherited RegenerateFormsResult property, not a local result built here.
            return RegenerateFormsResult;
        }
        #endregion

        #region Private Methods 

        #region Control Specific Methods begin here 

        /// <summary>
        /// Get column data type
        /// </summary>
        /// <param name="columnType"></param>
        /// <returns></returns>
        private string GetColumnDataType(object columnType)
        {
            // Converts the boxed column type to a 16-bit integer. A value that cannot be
            // converted, or is out of Int16 range, throws. The result is the enum member's name as
            // text, for example BigInt gives "Double". Any type not listed here falls through to
            // "Boolean".
            switch (Convert.ToInt16(columnType, CultureInfo.InvariantCulture))
            {
                case (int)TableColumnType.BigInt:
                case (int)TableColumnType.Real:
                    return TableColumnDataType.Double.ToString();

                case (int)TableColumnType.DateTime:
                    return TableColumnDataType.DateTime.ToString();

                case (int)TableColumnType.VarChar:
                    return TableColumnDataType.String.ToString();

                case (int)TableColumnType.Char:
                case (int)TableColumnType.Int:
                case (int)TableColumnType.SmallInt:
                    return TableColumnDataType.Integer.ToString();
                case (int)TableColumnType.Decimal:
                case (int)TableColumnType.Float:
                    return TableColumnDataType.Decimal.ToString();
                default:
                    return TableColumnDataType.Boolean.ToString();
            }
        }

        /// <summary>
        /// Get Display Name
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        private string GetDisplayName(string enumValue)
        {
            // ToString("g") gives the enum member's name, so the input must match that name
            // exactly, with ordinal and case-sensitive comparison. For example,
            // "Job_IdDisplayName" returns the localized text for that entry. Any other string, and
            // also null, gives string.Empty.
            if (enumValue == StringName.DefinitionDisplayName.ToString("g"))
            { return Strings.GetString(StringName.DefinitionDisplayName); }
            else if (enumValue == StringName.StepDisplayName.ToString("g"))
            { return Strings.GetString(StringName.StepDisplayName); }
            else if (enumValue == StringName.PresentationFormDisplayName.ToString("g"))
            { return Strings.GetString(StringName.PresentationFormDisplayName); }
            else if (enumValue == StringName.DataFormDisplayName.ToString("g"))
            { return Strings.GetString(StringName.DataFormDisplayName); }
            else if (enumValue == StringName.BusinessProcessDisplayName.ToString("g"))
            { return Strings.GetString(StringName.BusinessProcessDisplayName); }
            else if (enumValue == StringName.Activity_StartDateDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Activity_StartDateDisplayName); }
            else if (enumValue == StringName.Activity_PriorityDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Activity_PriorityDisplayName); }
            else if (enumValue == StringName.Activity_DueDateDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Activity_DueDateDisplayName); }
            else if (enumValue == StringName.Activity_LockedByDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Activity_LockedByDisplayName); }
            else if (enumValue == StringName.Job_IdDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Job_IdDisplayName); }
            else if (enumValue == StringName.Job_CreatedDateDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Job_CreatedDateDisplayName); }
            else if (enumValue == StringName.Job_StateDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Job_StateDisplayName); }
            else if (enumValue == StringName.Job_DueDateDisplayName.ToString("g"))
            { return Strings.GetString(StringName.Job_DueDateDisplayName); }
            else return string.Empty;
        }

        /// <summary>
        /// Combination of all controls
        /// </summary>
        /// <param name="newForm"></param>
        /// <param name="isRegenerate"></param>
        private void BuildWorkQueueForm(WorkQueueForm newForm, bool isRegenerate = false)
        {
            // The running count starts at zero and is handed to the control-building step at the
            // end of this method.
            int defCount = 0;

            WorkQueueDefinitionIdentity workType = buildFormData.WorkType;
            // The work type is copied onto the form on both build paths, including when it is
            // null.
            newForm.WorkType = workType;


            //refresh naming and title
            if (isRegenerate == false)
            {
                // Naming is refreshed only for new builds, so a regenerated form keeps its saved
                // name and title. For a work type named "Orders" the form name becomes
                // "OrdersworkQueueForm", with no separator between the two parts.
                if (workType != null && !string.IsNullOrEmpty(workType.Name))
                {
                    //combined workqueueform name and title to display name of workqueueform in meta with Workflow(Task list/work queue-<<name of workqueue>>)
                    newForm.FormIdentity.Name = workType.Name + "workQueueForm";
                    if (string.IsNullOrEmpty(newForm.Title))
                    {
                        // Applied only when no title is set. For "Orders" this gives
                        // "WorkQueue_Orders" and keeps any title set earlier.
                        newForm.Title = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", "WorkQueue", workType.Name);
                    }
                }
                else
                {
                    // With no work type name, an existing non-blank name is kept. The name check
                    // treats whitespace as blank, but the title check below does not, so a
                    // whitespace-only title is kept.
                    if (string.IsNullOrWhiteSpace(newForm.FormIdentity.Name))
                    {
                        newForm.FormIdentity.Name = "WorkQueue";
                    }

                    if (string.IsNullOrEmpty(newForm.Title))
                    {
                        newForm.Title = "WorkQueue";
                    }
                }
            }

            // Created only when no variable with this exact name exists, so rebuilding a form
            // never adds a duplicate.
            if (newForm.FormVariables.Exists(x => x.Identity.Name == "WQFieldType") == false)
            {
                FormVariable typeOfWorkQueueVariable = new FormVariable();
                typeOfWorkQueueVariable.Identity.Name = "WQFieldType";
                typeOfWorkQueueVariable.VariableType = Enum.GetName(typeof(FormVariableType), FormVariableType.Context);
                newForm.FormVariables.Add(typeOfWorkQueueVariable);
            }

            // The default value "1" is set only when the variable is created. An existing
            // PriorityFormVariable keeps whatever value it already holds.
            if (newForm.FormVariables.Exists(x => x.Identity.Name == "PriorityFormVariable") == false)
            {
                FormVariable typeOfWorkQueueVariable = new FormVariable();
                typeOfWorkQueueVariable.Identity.Name = "PriorityFormVariable";
                typeOfWorkQueueVariable.VariableType = Enum.GetName(typeof(FormVariableType), FormVariableType.Context);
                typeOfWorkQueueVariable.Value = "1";
                newForm.FormVariables.Add(typeOfWorkQueueVariable);
            }

            // The events are injected after both form variables exist and before the controls are
            // added.
            InjectWorkQueueEventsToForm(newForm);
            defCount = AddWorkQueueControlConfigureControlsCell(newForm, defCount);
        }

        /// <summary>
        /// get GetFieldDetailsForDefinition
        /// </summary>
        /// <param name="workType"></param>
        /// <returns></returns>
        private WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(WorkQueueDefinitionIdentity workType)
        {
            // A new reader is created for each call, and no result is cached between calls.
            WorkQueueDefinitionReader workQueueDefReader = new WorkQueueDefinitionReader();
            return workQueueDefReader.GetFieldDetailsForDefinition(workType);
        }

        /// <summary>
        /// Add Column To Form
        /// </summary>
        /// <param name="newForm"></param>
        private void AddColumnToForm(WorkQueueForm newForm)
        {
            FormColumn newColumn = new FormColumn();

            // don't want the columns bleeding into each other when they're in row-wise alignment
            if (newForm.Columns.Count == 0)
            {
                // The first column is 5 narrower than the form, for example 800 gives 795, so that
                // it does not run into the form's edge.
                newColumn.Width = newForm.Width - 5;
            }
            else
            {
                // Divides the form width by the existing column count, for example 800 with 2
                // columns gives 400.
                newColumn.Width = newForm.Width / newForm.Columns.Count;
            }

            newColumn.Height = newForm.Height;
            // The display index is zero-based, so the first column gets 0.
            newColumn.DisplayIndex = newForm.Columns.Count;
            newColumn.BackgroundColor = newForm.BackgroundColor;

            // adds only one column to the form!
            if (newForm.Columns.Count == 0)
            {
                // Adding only to an empty form keeps the form at one column, so calling this again
                // on the same form changes nothing.
                newForm.Columns.Add(newColumn);
            }
        }

        /// <summary>
        /// Add Row to Column
        /// </summary>
        /// <param name="column"></param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is ok here")]
        private void AddRowToColumn(FormColumn column)
        {
            // Row sizes are fixed relative to the column. The width is 3.5 less than the column's,
            // for example 795 gives 791.5, and the height is always 90.
            Row newRow = new Row();
            newRow.DisplayIndex = column.Rows.Count;
            newRow.Width = column.Width - 3.5;
            newRow.Height = 90;

            // adds only one row to a column!
            if (column.Rows.Count == 0)
            {
                // As with columns, a row is added only when the column has none, so the column
                // never holds more than one row from this method.
                column.Rows.Add(newRow);
            }
        }
        #endregion
        #endregion
    }
}
