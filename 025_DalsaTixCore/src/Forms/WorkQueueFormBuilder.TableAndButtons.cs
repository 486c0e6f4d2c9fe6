/*
 * Builds, or rebuilds in place, the work queue table and the row of buttons beneath it on a work
 * queue form. The table goes into a cell named "Cell1" in row 1 of the first column, and the
 * buttons and a summary label go into "Cell2" in row 2. Cells and controls already on the form are
 * looked up by name and reused, so running the build again on the same form updates it without
 * adding duplicates. Both methods rely on the builder's buildFormData and event fields being set
 * first. AddWorkQueueControlcell must run before AddWorkQueueFormButtonsCell, because each one
 * indexes rows by fixed position and its returned count seeds the buttons' tab order.
 */
namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Agility.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;

    public partial class WorkQueueFormBuilder : FormBuilder
    {
        /// <summary>
        /// Adds the work queue controlcell.
        /// </summary>
        /// <param name="workQueueForm">The work queue form.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private int AddWorkQueueControlcell(DalsaTix.Core.Model.Forms.Form workQueueForm)
        {            int controlCount = 0;

            // The new row is added only when the first column has at most one row, so it becomes
            // row 1. On a form that already has two or more rows it is dropped, and the existing
            // row 1 is used instead. This code needs at least one row to exist beforehand, or
            // Rows[1] below would not be there.
            Row row = new Row();
            row.DisplayIndex = workQueueForm.Columns[0].Rows.Count;
            row.Width = 956.50;
            row.Height = 325;

            if (workQueueForm.Columns[0].Rows.Count <= 1)
            {
                workQueueForm.Columns[0].Rows.Add(row);

            }

            // A cell named "Cell1" anywhere on the form is reused and reconfigured. The new cell
            // is added to row 1 only when no such cell was found.
            Cell workQueueCell = new Cell();
            workQueueCell.Name = "Cell1";

            bool foundCell = false;

            foreach (var c in workQueueForm.GetAllCellControlsInForm())
            {
                if (c.Name == "Cell1")
                {
                    foundCell = true;
                    workQueueCell = c;
                    break;
                }
            }

            // The count is read before the new cell is appended, so a new cell gets the next free
            // index. For example, if row 1 already holds 2 cells, the new cell gets index 2.
            workQueueCell.DisplayIndex =                workQueueForm.Columns[0].Rows[1].Cells.Count;
            workQueueCell.Height =                workQueueForm.Columns[0].Rows[1].Height;
            workQueueCell.MinHeight = 25;
            workQueueCell.Width = 956.50;
            workQueueCell.Height = 382;
            workQueueCell.Orientation = 1; //Provide a vertical placement of the controls within the cell
            workQueueCell.BackgroundColor = "Transparent";
            if (!foundCell)
            {
                workQueueForm.Columns[0].Rows[1].Cells.Add(workQueueCell);
            }

            // This is the only place controlCount is incremented, so the method returns 1 whenever
            // it finishes.
            TableControl tableControl = (TableControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, ControlType.Table, true);
            tableControl.Name = "tableWorkQueue";
            tableControl.Width = 925;
            tableControl.Height = 300;
            tableControl.AutoFit = false;
            controlCount++;
            tableControl.Columns = new TableControlColumnCollection();
                        // Without column data, the table keeps an empty column collection, skips
                        // the merge below, and still replaces any previous table in the cell.
                        if (this.buildFormData != null && this.buildFormData.WorkQueueColumns != null && this.buildFormData.WorkQueueColumns.Count > 0)
            {
                // Only used columns share the width. Hidden columns added in the loop below do not
                // reduce it.
                long cols = this.buildFormData.WorkQueueColumns.LongCount(item => item.UseColumn);
                double width;

                //There is a max width of 9 columns; if more exist set to 150 to create a horizontal sidebar.
                if (cols > 9)
                {
                    // With 12 used columns, this gives 1800 in total against a 925-wide table.
                    width = 150;
                }
                else
                {
                    // cols is a long, so 878 / cols is integer division and the fraction is
                    // dropped before the result becomes a double. With 7 used columns, 878 / 7
                    // gives 125, not 125.43. With no used column the full width is used.
                    width = 878 / Math.Max(cols, 1);
                }

                // Column names are compared case-sensitively, and columns are added in the order
                // they appear in the build data.
                foreach (var col in this.buildFormData.WorkQueueColumns)
                {
                    if (col.UseColumn)
                    {
                        if (col.Name == "NodeName")
                        {
                            // The name column is rendered as a label that redirects to the
                            // take-activity event, so takeActivityEvent must be set before this
                            // runs.
                            tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = col.DisplayName, Title = col.Name, Width = width, DataType = "String", ControlType = TableColumnControlType.Label.ToString(), DataSource = "Dynamic", Redirect = { Id = this.takeActivityEvent.Identity.Id, Name = this.takeActivityEvent.Identity.Name, ActionType = this.takeActivityEvent.Identity.ActionType }, Visible = true });
                        }
                        else if (col.Name == "DueDate")
                        {
                            tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = col.DisplayName, Title = col.Name, Width = width, DataType = "Date", ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = true });
                        }
                        else if (col.Name == "JobSlaStatus" || col.Name == "ActivitySlaStatus")
                        {
                            // The two SLA status columns are shown as images that are 64 narrower
                            // than the others. With 4 used columns, 878 / 4 gives 219, so these
                            // columns get 155.
                            tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = col.DisplayName, Title = col.Name, Width = width - 64, DataType = "String", ControlType = TableColumnControlType.Image.ToString(), DataSource = "Dynamic", Visible = true });
                        }
                        else if (col.Name == "CustomData" || col.Name == "JobState" || col.Name == "Version" || col.Name == "JobID")
                        {
                            // These four columns carry data but are not shown, although they still
                            // take the shared width.
                            tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = col.DisplayName, Title = col.Name, Width = width, DataType = "String", ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = false });
                        }
                        else
                        {
                            // Any other used column takes its data type from its configured column
                            // type.
                            tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = col.DisplayName, Title = col.Name, Width = width, DataType = this.GetColumnDataType(col.ColumnType), ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = true });
                        }
                    }
                    else if (col.Name == "JobId")
                    {
                        // An unused column is added only when its name is exactly "JobId", and it
                        // is added hidden. "JobID" in the used branch is a separate,
                        // case-sensitive match.
                        tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = col.DisplayName, Title = col.Name, Width = width, DataType = "String", ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = false });
                    }
                }

                // When the form already has a work queue table, the old column definitions are
                // kept wherever a new definition has the same title. This preserves their
                // identities and other settings across a rebuild.
                var previousTable = (TableControl)workQueueForm.GetFormControl("tableWorkQueue");
                if (previousTable != null)
                {
                    // These three titles are removed from the old table because they are appended
                    // again after the merge. Without this they would be matched as kept columns
                    // and then added a second time.
                    previousTable.Columns.RemoveAll(col => col.Title == "AssociatedFile" || col.Title == "Epc" || col.Title == "NodeId");
                    var first = previousTable.Columns;
                    var second = tableControl.Columns;
                    // Join yields the old column object for each title found in both lists, in the
                    // old table's order. For example, old [A, B] and new [B, C] yield the old B, C
                    // is appended next, and A is dropped.
                    var result = first.Join(second, old => old.Title, new1 => new1.Title, (old, new1) => old);

                    TableControlColumnCollection retainCols = new TableControlColumnCollection();
                    foreach (var res in result.ToList())
                    {
                        // Kept columns have their visibility reset here rather than taken from the
                        // new definitions. Only these four titles are hidden; every other kept
                        // column becomes visible.
                        if (res.Title == "CustomData" || res.Title == "JobState" || res.Title == "Version" || res.Title == "JobID")
                        {
                            res.Visible = false;
                        }
                        else
                        {
                            res.Visible = true;
                        }

                        retainCols.Add(res);
                    }

                    // New titles that are absent from the old table are appended after the kept
                    // ones. SingleOrDefault throws if the old table has two columns with the same
                    // title.
                    foreach (var item in second)
                    {
                        if (first.SingleOrDefault(col => col.Title == item.Title) == null)
                        {
                            retainCols.Add(item);
                        }
                    }

                    // "second" refers to this same collection, so it can only be cleared after the
                    // loop above has read it. retainCols already holds every column that is
                    // needed.
                    tableControl.Columns.RemoveAll(col => col.Title != null);
                    tableControl.Columns = retainCols;
                }

                // These three hidden columns are appended after every merge, so they always sit
                // last in the table whenever column data exists.
                tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = Strings.GetString(StringName.AssociatedFile), Title = "AssociatedFile", Width = 40, DataType = "String", ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = false });
                tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = "EmbeddedProcessCount", Title = "Epc", Width = 40, DataType = "Int16", ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = false });
                tableControl.Columns.Add(new TableControlColumn() { Identity = new TableControlColumnIdentity() { Id = Common.Utilities.BinaryConverter.GenerateGuid() }, DisplayName = "Node Id", Title = "NodeId", Width = 40, DataType = "Int16", ControlType = TableColumnControlType.Text.ToString(), DataSource = "Dynamic", Visible = false });
            }

            // The previous table is removed from the cell before the new one is added, so the cell
            // ends up holding only the rebuilt table.
            FormControl prevTableWorkQueue = workQueueForm.GetFormControl("tableWorkQueue");
            if (prevTableWorkQueue != null)
            {
                workQueueCell.CellControls.Remove(prevTableWorkQueue);
            }
            
            workQueueCell.CellControls.Add(tableControl);

            return controlCount;
        }

        /// <summary>
        /// Adds the work queue buttons cell.
        /// </summary>
        /// <param name="workQueueForm">The work queue form.</param>
        /// <param name="controlCount">The control count.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok here")]
        private int AddWorkQueueFormButtonsCell(DalsaTix.Core.Model.Forms.Form workQueueForm, int controlCount)
        {
            // The form and the build data are both checked before any rows or controls are
            // touched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("workQueueForm", workQueueForm);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("dataContext", this.buildFormData);

            // As with the table row, this row is added only when the column has at most two rows,
            // so that it becomes row 2.
            Row row = new Row();
            row.DisplayIndex = workQueueForm.Columns[0].Rows.Count;
            row.Width = 956.50;
            row.Height = 26;

            if (workQueueForm.Columns[0].Rows.Count <= 2)
            {
                workQueueForm.Columns[0].Rows.Add(row);
            }

            // A form without actions gets no button cell, and controlCount comes back unchanged.
            if (workQueueForm.Actions != null && workQueueForm.Actions.Count > 0)
            {
                Cell workQueueActions = new Cell();
                workQueueActions.Name = "Cell2";

                bool foundButtonCell = false;

                foreach (var c in workQueueForm.GetAllCellControlsInForm())
                {
                    if (c.Name == "Cell2")
                    {
                        foundButtonCell = true;
                        workQueueActions = c;
                        break;
                    }
                }

                // Row 2 must exist at this point, which is why the table cell method has to run
                // first.
                workQueueActions.DisplayIndex = workQueueForm.Columns[0].Rows[2].Cells.Count;
                workQueueActions.Height = workQueueForm.Columns[0].Rows[2].Height;
                workQueueActions.MinHeight = 25;
                workQueueActions.Width = 956.50;
                workQueueActions.Height = 26;
                workQueueActions.Orientation = 0; //Provide a horziontal placement of the controls within the cell
                workQueueActions.BackgroundColor = "Transparent";
                if (!foundButtonCell)
                {
                    workQueueForm.Columns[0].Rows[2].Cells.Add(workQueueActions);
                }

                // An existing refresh button is reused as it is, keeping its text, width and
                // TabIndex. Those values are set only on a newly created button.
                ButtonControl refreshButton = (ButtonControl)workQueueForm.GetFormControl("butRefresh");

                if (refreshButton == null)
                {
                    refreshButton = (ButtonControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, ControlType.Button, true);
                    refreshButton.Name = "butRefresh";
                    refreshButton.Text = Strings.GetString(StringName.Refresh);
                    refreshButton.Width = 85;
                    refreshButton.TabIndex = controlCount;
                }

                // The count advances whether or not the button was new, so the next button's tab
                // index stays the same across rebuilds.
                controlCount++;

                foreach (FormEvent formEvent in refreshButton.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnClick)
                    {
                        // The fetch action is removed and then added again as a new summary built
                        // from the current getWorkQueueEvent identity. This replaces the summary
                        // stored on the form rather than keeping it.
                        var getWorkQueueAction = formEvent.GetFormAction(this.getWorkQueueEvent.Identity.Name, this.getWorkQueueEvent.Identity.ActionType);

                        if (getWorkQueueAction != null)
                        {
                            formEvent.Actions.Remove(getWorkQueueAction);
                        }

                        if (formEvent.GetFormAction(this.getWorkQueueEvent.Identity.Name, this.getWorkQueueEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.getWorkQueueEvent.Identity });
                        }

                        // The show/hide actions for the back and next buttons are added only when
                        // missing, so a rebuild does not stack copies of them.
                        if (formEvent.GetFormAction(this.showHideBackButtonEvent.Identity.Name, this.showHideBackButtonEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.showHideBackButtonEvent.Identity });
                        }

                        if (formEvent.GetFormAction(this.showHideNextButtonEvent.Identity.Name, this.showHideNextButtonEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.showHideNextButtonEvent.Identity });
                        }
                    }
                }

                // The button is placed in the cell only when the form has no control with this
                // name, which avoids adding a second copy.
                if (workQueueForm.GetFormControl("butRefresh") == null)
                {
                    workQueueActions.CellControls.Add(refreshButton);
                }

                // The back button starts disabled. Its click handler runs the back-on-same-page
                // action first and the fetch action after it.
                ButtonControl backButton = (ButtonControl)workQueueForm.GetFormControl("butWorkQueueBack");

                if (backButton == null)
                {
                    backButton = (ButtonControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, ControlType.Button, true);
                    backButton.Name = "butWorkQueueBack";
                    backButton.Text = Strings.GetString(StringName.Back);
                    backButton.Width = 85;
                    backButton.State = "Disabled";
                    backButton.TabIndex = controlCount;
                }

                controlCount++;

                foreach (FormEvent formEvent in backButton.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnClick)
                    {
                        if (formEvent.GetFormAction(this.backSamePageEvent.Identity.Name, this.backSamePageEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.backSamePageEvent.Identity });
                        }

                        var getWorkQueueAction = formEvent.GetFormAction(this.getWorkQueueEvent.Identity.Name, this.getWorkQueueEvent.Identity.ActionType);

                        if (getWorkQueueAction != null)
                        {
                            formEvent.Actions.Remove(getWorkQueueAction);
                        }

                        if (formEvent.GetFormAction(this.getWorkQueueEvent.Identity.Name, this.getWorkQueueEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.getWorkQueueEvent.Identity });
                        }
                    }
                }

                if (workQueueForm.GetFormControl("butWorkQueueBack") == null)
                {
                    workQueueActions.CellControls.Add(backButton);
                }

                // The next button follows the same pattern as the back button, using the
                // next-on-same-page action.
                ButtonControl nextButton = (ButtonControl)workQueueForm.GetFormControl("butWorkQueueNext");

                if (nextButton == null)
                {
                    nextButton = (ButtonControl)FormControlFactory.CreateControl(workQueueForm.FormIdentity, ControlType.Button, true);
                    nextButton.Name = "butWorkQueueNext";

                    // If the button cell already holds a control with this name, that control
                    // replaces the newly created one and is reconfigured instead.
                    foreach (var c in workQueueActions.CellControls)
                    {
                        if (c.Name == "butWorkQueueNext")
                        {
                            nextButton = c as ButtonControl;
                            break;
                        }
                    }

                    nextButton.Text = Strings.GetString(StringName.Next);
                    nextButton.Width = 85;
                    nextButton.State = "Disabled";
                    nextButton.TabIndex = controlCount;
                }

                controlCount++;

                foreach (FormEvent formEvent in nextButton.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnClick)
                    {
                        if (formEvent.GetFormAction(this.nextSamePageEvent.Identity.Name, this.nextSamePageEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.nextSamePageEvent.Identity });
                        }

                        var getWorkQueueAction = formEvent.GetFormAction(this.getWorkQueueEvent.Identity.Name, this.getWorkQueueEvent.Identity.ActionType);

                        if (getWorkQueueAction != null)
                        {
                            formEvent.Actions.Remove(getWorkQueueAction);
                        }

                        if (formEvent.GetFormAction(this.getWorkQueueEvent.Identity.Name, this.getWorkQueueEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary() { Identity = this.getWorkQueueEvent.Identity });
                        }
                    }
                }
                if (workQueueForm.GetFormControl("butWorkQueueNext") == null)
                {
                    workQueueActions.CellControls.Add(nextButton);
                }
                
                //Add label to control to show count
                DalsaTix.Core.Model.Forms.Controls.LabelControl label = CreateLabel(workQueueForm.FormIdentity, string.Empty, true);
                label.Name = "labelWorkQueueSummary";
                label.Width = 925;
                label.Height = 25;

                if (workQueueForm.GetFormControl("labelWorkQueueSummary") == null)
                {
                    workQueueActions.CellControls.Add(label);
                }

                // With actions present, the count rises by 4 for the three buttons and the label.
                // Called with 1, the method returns 5, and new buttons get tab indexes 1, 2 and 3.
                controlCount++;
            }

            return controlCount;
        }
    }
}
