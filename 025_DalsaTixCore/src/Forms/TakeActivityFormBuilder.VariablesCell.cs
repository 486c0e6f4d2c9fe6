/*
 * Builds or refreshes the variables section of a take-activity form: it picks a row in the form's
 * first column, adds that row's cell widths to totalWidth, gets or adds a cell there, and fills it
 * with heading labels and controls for the current activity's input and output variables. Form
 * variables for those activity variables are registered, then a fixed set of named form variables
 * is added if missing. The regenerate flag changes where headings are placed among the cell's
 * existing controls, and removes headings whose variable group is now empty. totalWidth and
 * totalHeight are accumulated into the caller's values, and the row height is set from totalHeight
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Variables;
using FormRow = DalsaTix.Core.Model.Forms.Row;
using FormTableCell = DalsaTix.Core.Model.Forms.Cell;
using FormVariable = DalsaTix.Core.Model.Forms.FormVariable;
using BaseType = DalsaTix.Core.Model.Enumerations.FormVariableType;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Builds a Form for taking an activity
    /// </summary>
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        #region Private methods

        /// <summary>
        /// Adds a Cell to a form which will contain the controls needed to prompt
        /// the user for entering values for an activities variables.
        /// </summary>
        /// <param name="takeActivityForm">The take activity form.</param>
        /// <param name="totalWidth">Width of the total.</param>
        /// <param name="totalHeight">Height of the total.</param>
        /// <param name="regenerate">if set to <c>true</c> [regenerate].</param>
        /// <returns>
        /// Height Of Cell.
        /// </returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "It is ok for now")]
        private int AddTakeActivityVariablesCell(Form takeActivityForm, ref double totalWidth, ref double totalHeight, bool regenerate)
        {
            ArgumentValidator.ValidateForNotNull("takeActivityForm", takeActivityForm);

            int formRowPosition = 0;

            // Looks up a row by a fixed id; it is used only to decide whether the variables go in
            // the second row.
            FormRow firstRow = takeActivityForm.Columns[0].Rows.FirstOrDefault(x => x.Id == "Row1_E2712BF0EF624F7EB15B304602214CD0");

            // Row choice: index 2 in action-bar mode, otherwise index 1 when that fixed row exists
            // and the column has at least two rows, else index 0. The column must already hold a
            // row at the chosen index, or the indexing below throws.
            if (GlobalSettings.ActivityFormDisplayInActionBar == false)
            {
                if (firstRow != null && takeActivityForm.Columns[0].Rows.Count >= 2)
                {
                    formRowPosition = 1;
                }
            }
            else
            {
                formRowPosition = 2;
            }

            bool found = false;

            int count = 0;
            // Adds to the caller's totalWidth rather than resetting it; for example, an incoming 0
            // with existing cells of widths 200 and 300 leaves 500.
            foreach (FormTableCell cell in takeActivityForm.Columns[0].Rows[formRowPosition].Cells)
            {
                totalWidth += cell.Width;
            }


            FormTableCell variableSection;
            if (GlobalSettings.ActivityFormDisplayInActionBar == false)
            {
                // The cell name depends on display mode: "Cell1" for the normal layout and "Cell5"
                // in the action bar.
                variableSection = AddCell(takeActivityForm, "Cell1", FormCellOrientation.Vertical, totalWidth, formRowPosition, ref found);
            }
            else
            {
                variableSection = AddCell(takeActivityForm, "Cell5", FormCellOrientation.Vertical, totalWidth, formRowPosition, ref found);
            }
            // count is a running tally that CreateControls advances by reference and that this
            // method returns.
            count++;

            // Gathers the activity's variables into fresh collections; a null or empty list on the
            // activity leaves the matching collection empty, so later Count checks never see null.
            InputOutputVariables activityVariables = new InputOutputVariables();
            activityVariables.InputVariables = new VariableCollection();
            activityVariables.OutputVariables = new VariableCollection();

            if (currentActivity.InputVariables != null && currentActivity.InputVariables.Count > 0)
            {
                foreach (Variable inputVariable in currentActivity.InputVariables)
                {
                    activityVariables.InputVariables.Add(inputVariable);
                }
            }

            if (currentActivity.OutputVariables != null && currentActivity.OutputVariables.Count > 0)
            {
                foreach (Variable outputVariable in currentActivity.OutputVariables)
                {
                    activityVariables.OutputVariables.Add(outputVariable);
                }
            }

            // The help label exists only outside the action bar. Its width is 10 less than the
            // cell's, so a 400-wide cell gives 390; a cell width of zero or less leaves the
            // label's width unchanged.
            if (GlobalSettings.ActivityFormDisplayInActionBar == false)
            {
                LabelControl helpLabel = CreateLabel(takeActivityForm, "help text");
                helpLabel.Text = Strings.GetString(StringName.AFBTakeActivityHelpText);
                if (variableSection.Width > 0)
                {
                    helpLabel.Width = variableSection.Width - 10;
                }
            
                SetFormControlLayoutAndWidth(helpLabel, takeActivityForm.FormLayout, helpLabel.Width);

                totalHeight += helpLabel.Height;
                
                // Inserting only when no control of that name is already on the form keeps a
                // regenerated form from getting a second help label.
                if (takeActivityForm.GetFormControl(helpLabel.Name) == null)
                {
                    variableSection.CellControls.Insert(0, helpLabel);
                }
            }

            // Advanced whether or not a help label was created.
            count++;

            // The helper calls and the name searches below iterate FormVariables, so it must not
            // be null.
            if (takeActivityForm.FormVariables == null)
            {
                takeActivityForm.FormVariables = new FormVariableCollection();
            }

            // Folder variables are registered for both groups, document variables for outputs, and
            // input document variables for inputs.
            AddFolderVariablesAsFormVariables(takeActivityForm, activityVariables.InputVariables);
            AddFolderVariablesAsFormVariables(takeActivityForm, activityVariables.OutputVariables);

            AddDocumentVariablesAsFormVariables(takeActivityForm, activityVariables.OutputVariables);
            AddInputDocumentVariablesAsFormVariables(takeActivityForm, activityVariables.InputVariables);

            // The information heading appears only when there is at least one input variable.
            if (activityVariables.InputVariables.Count > 0)
            {
                LabelControl informationLabel = CreateLabel(takeActivityForm, "Information");
                informationLabel.StyleSource = StyleSource.FromFormControl;
                informationLabel.Font.Size = 11;
                informationLabel.Font.Bold = true;

                if (GlobalSettings.ActivityFormDisplayInActionBar == false)
                {
                    informationLabel.Width = variableSection.Width - 10;
                }
                else
                {
                    // In the action bar the heading gets a fixed width of 100 instead of following
                    // the cell width.
                    informationLabel.Width = 100;
                }

                informationLabel.Text = Strings.GetString(StringName.AFBTakeActivityOutputVariableInformationLabel);

                SetFormControlLayoutAndWidth(informationLabel, takeActivityForm.FormLayout, informationLabel.Width);

                totalHeight += informationLabel.Height;
                informationLabel.LabelType = LabelType.Heading;
                informationLabel.HeadingSize = 3;

                // Placement: index 0 in the action bar; index 1, just after the help label, on a
                // first build; on regenerate, before the trailing block of input controls. For
                // example, 5 existing controls and 2 inputs give index 3; if inputs are at least
                // as many as the controls, it is appended.
                if (takeActivityForm.GetFormControl(informationLabel.Name) == null)
                {
                    if (GlobalSettings.ActivityFormDisplayInActionBar == true)
                    {
                        variableSection.CellControls.Insert(0, informationLabel);
                    }
                    else if (regenerate == false)
                    {
                        variableSection.CellControls.Insert(1, informationLabel);
                    }
                    else
                    {
                        if (activityVariables.InputVariables.Count < variableSection.CellControls.Count)
                        {
                            variableSection.CellControls.Insert(variableSection.CellControls.Count - activityVariables.InputVariables.Count, informationLabel);
                        }
                        else
                        {
                            variableSection.CellControls.Add(informationLabel);
                        }                        
                    }
                }

                count++;
            }
            else
            {
                // On regenerate with no inputs, a heading found under the name "labelInformation"
                // is removed and count is stepped back. count is stepped back even when no such
                // control is found.
                if (regenerate)
                {
                    if (takeActivityForm.GetFormControl("labelInformation") != null)
                    {
                        variableSection.CellControls.Remove(takeActivityForm.GetFormControl("labelInformation"));
                    }
                    count--;
                }
            }

            // controlsNamesList is replaced with an empty dictionary before either CreateControls
            // call.
            controlsNamesList = new Dictionary<string, string>();

            // Input controls are created with the flag false and output controls with true.
            // totalHeight is passed by value, so heights of the created controls are not added to
            // it here.
            CreateControls(takeActivityForm, variableSection, ref count, totalHeight, activityVariables.InputVariables, false);

            if (activityVariables.OutputVariables.Count > 0)
            {
                LabelControl requestedLabel = CreateLabel(takeActivityForm, "Requested");
                requestedLabel.StyleSource = StyleSource.FromFormControl;
                requestedLabel.Font.Size = 11;
                requestedLabel.Font.Bold = true;
                requestedLabel.Enabled = true;
                // The requested heading takes the cell width minus 10 in both display modes.
                requestedLabel.Width = variableSection.Width - 10;

                if (GlobalSettings.ActivityFormDisplayInActionBar == false)
                {
                    requestedLabel.Width = variableSection.Width - 10;
                }
                else
                {
                    requestedLabel.Width = variableSection.Width - 10;
                }

                SetFormControlLayoutAndWidth(requestedLabel, takeActivityForm.FormLayout, requestedLabel.Width);

                totalHeight += requestedLabel.Height;
                requestedLabel.LabelType = LabelType.Heading;
                requestedLabel.HeadingSize = 3;

                // With inputs present, a first build appends this heading after the input
                // controls, and a regenerate inserts it before the trailing output controls. For
                // example, 7 controls and 3 outputs give index 4; with no inputs it goes to the
                // top.
                if (takeActivityForm.GetFormControl(requestedLabel.Name) == null)
                {
                    if (activityVariables.InputVariables.Count > 0)
                    {
                        if (!regenerate)
                        {
                            variableSection.CellControls.Add(requestedLabel);
                        }
                        else
                        {
                            if (activityVariables.OutputVariables.Count < variableSection.CellControls.Count)
                            {
                                variableSection.CellControls.Insert(variableSection.CellControls.Count - activityVariables.OutputVariables.Count, requestedLabel);                       
                            }
                            else
                            {
                                variableSection.CellControls.Add(requestedLabel);
                            }                            
                        }
                    }
                    else
                    {
                        variableSection.CellControls.Insert(0, requestedLabel);
                    }
                }

                count++;
            }
            else
            {
                // Mirrors the information-heading case: on regenerate with no outputs,
                // "labelRequested" is removed if present and count is stepped back.
                if (regenerate)
                {
                    if (takeActivityForm.GetFormControl("labelRequested") != null)
                    {
                        variableSection.CellControls.Remove(takeActivityForm.GetFormControl("labelRequested"));
                    }
                    count--;
                }
            }

            CreateControls(takeActivityForm, variableSection, ref count, totalHeight, activityVariables.OutputVariables, true);

            // Each of the next five blocks adds a named form variable only if none with that name
            // exists, so one already on the form keeps its current definition. Epc and NodeId are
            // numbers defaulting to 0; JobId, SessionId and sppACTIVITY_NAME are strings.
            found = false;

            foreach (FormVariable formVariable in takeActivityForm.FormVariables)
            {
                if (formVariable.Identity.Name == Epc)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                takeActivityForm.FormVariables.Add(CreateFormVariable(Epc, BaseType.Number, 0));
            }

            found = false;

            foreach (FormVariable formVariable in takeActivityForm.FormVariables)
            {
                if (formVariable.Identity.Name == JobId)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                takeActivityForm.FormVariables.Add(CreateFormVariable(JobId, BaseType.String));
            }

            found = false;
            foreach (FormVariable formVariable in takeActivityForm.FormVariables)
            {
                if (formVariable.Identity.Name == NodeId)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                takeActivityForm.FormVariables.Add(CreateFormVariable(NodeId, BaseType.Number, 0));
            }

            found = false;
            foreach (FormVariable formVariable in takeActivityForm.FormVariables)
            {
                if (formVariable.Identity.Name == SessionId)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                takeActivityForm.FormVariables.Add(CreateFormVariable(SessionId, BaseType.String));
            }

            found = false;
            foreach (FormVariable formVariable in takeActivityForm.FormVariables)
            {
                if (formVariable.Identity.Name == "sppACTIVITY_NAME")
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                takeActivityForm.FormVariables.Add(CreateFormVariable("sppACTIVITY_NAME", BaseType.String));
            }

            // These two go through AddOrUpdateFormVariable rather than the search-then-add
            // pattern; FoundActivity is a boolean created with false.
            takeActivityForm.FormVariables.AddOrUpdateFormVariable(CreateEmptyFormVariable("AssociatedFile"));
            takeActivityForm.FormVariables.AddOrUpdateFormVariable(CreateFormVariable("FoundActivity", BaseType.Boolean, false));
            
            // Row height is the accumulated totalHeight plus 20. For example, an incoming 0 plus
            // label heights of 20, 25 and 25 gives 70, so the row becomes 90.
            takeActivityForm.Columns[0].Rows[formRowPosition].Height = totalHeight + 20;

            // The value returned is the control tally, not a height.
            return count;
        }

        #endregion
    }
}
