/*
 * Adapts stored forms for the touch-screen (MFP) layout: it creates touch labels, form variables,
 * parameters and members, builds unique control names, prunes unused variable labels, and moves
 * older layouts onto the current cell arrangement. The builder keeps no per-form state; every
 * method works only on the objects passed in, so the helpers can be called in any order. The label
 * factory tags variable labels with "_input" or "_output" suffixes, and
 * RemoveUnusedVariableControls later looks for exactly those suffixes when it drops labels that no
 * form action refers to. Upgrade731Forms and Upgrade732Forms rewrite a form in place and change
 * its layout only when its cells still match the older patterns they test for.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;

using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Forms
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="This is Required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="This is Required")]
    public class MFPFormBuilder : FormBuilder
    {
        /// <summary>
        /// Appended to variable label names by CreateLabel(Form, VariableSummary, bool);
        /// RemoveUnusedVariableControls matches on the same text, so changing it here changes which
        /// controls get pruned.
        /// </summary>
        private const string OutputPostfix = "_output";

        private const string InputPostfix = "_input"; 

        public const int VariablesRowNumber = 0;

        public const int ActionButtonsRowNumber = 1;

        public MFPFormBuilder()
            : base()
        {
        }

        /// <summary>
        /// Copies the category, form identity, last-modified user and time, status and generation
        /// settings from copyFrom onto copyTo; every other property of copyTo, including its
        /// columns and actions, is left as it was.
        /// </summary>
        public void UpdateSharedProps(Form copyTo, Form copyFrom)
        {
            ArgumentValidator.ValidateForNotNull("copyFrom", copyFrom);
            ArgumentValidator.ValidateForNotNull("copyTo", copyTo);

            if (copyFrom != null)
            {
                copyTo.CategoryId = copyFrom.CategoryId;
                copyTo.FormIdentity = copyFrom.FormIdentity;
                copyTo.LastModifiedByUser = copyFrom.LastModifiedByUser;
                copyTo.LastModifiedDateTime = copyFrom.LastModifiedDateTime;
                copyTo.Status = copyFrom.Status;
                copyTo.FormGenerationSettings = copyFrom.FormGenerationSettings;
            }
        }

        /// <summary>
        /// Check to see if form is configured for MFP
        /// </summary>
        /// <param name="captureForm">Original form</param>
        /// <returns>boolean</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="MFP", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId="Doesnt", Justification="ok")]
        public bool CheckIfMFPFormDoesntExists(Form captureForm)
        {
            // Returns true only when the form has no TabletForm attached; a form that already has
            // one yields false.
            ArgumentValidator.ValidateForNotNull("captureForm", captureForm);

            if (captureForm != null && captureForm.TabletForm == null)
            {           
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method will create a Label for TouchFramework.
        /// </summary>
        /// <param name="form">form object which will be used as parent.</param>
        /// <param name="content">Label content to be displayed.</param>
        /// <returns>TouchLabelControl.</returns>
        public TouchLabelControl CreateLabel(Form form, string content)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("content", content);

            // The control is created through the factory under the parent form's identity and cast
            // to TouchLabelControl, so the factory must return that type for the TouchLabel
            // control type.
            TouchLabelControl singleLblControl = (TouchLabelControl)FormControlFactory.CreateControl(
                form.FormIdentity,
                (Int16)FormControlType.TouchLabel, false);

            // The name is built from the trimmed content with illegal characters stripped, while
            // Text keeps the untrimmed content; for example, content " Total Due " gives a Text of
            // " Total Due " and a name starting with "label" followed by the cleaned "Total Due".
            string strControlName = content.Trim();
            strControlName = FormConstants.RemoveIllegalCharacters(strControlName, true);
            singleLblControl.Name = "label" + strControlName;
            singleLblControl.Text = content;

            return singleLblControl;
        }

        /// <summary>
        /// This method return a unique control name to be assigned to controls
        /// on running task in MFP mode in order to show single variable on touch screen.
        /// </summary>
        /// <param name="controlNamesList">List of control name in dictionary.</param>
        /// <param name="variableIdentity">Variable Identity.</param>
        /// <param name="suffix">Suffix to be used in control's name.</param>
        /// <returns>control name.</returns>
        public string GetUniqueControlName(Dictionary<string, string> controlNamesList, VariableIdentity variableIdentity, string suffix)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);
            ArgumentValidator.ValidateForNotNull("controlNamesList", controlNamesList);

            // Ids of up to 30 characters are used directly, with dots turned into underscores and
            // the suffix added, and no lookup in the dictionary; for example, id "inv.total" with
            // suffix "_output" gives "inv_total_output".
            if (variableIdentity.Id.Length <= 30)
            {
                string controlId = variableIdentity.Id;
                if (variableIdentity.Id.Contains("."))
                {
                    controlId = variableIdentity.Id.Replace(".", "_");
                }

                return controlId + suffix;
            }

            // Longer ids fall back to the display name with spaces and dots replaced by
            // underscores; only the dictionary keys are checked for clashes, ignoring case, and
            // the values are never read.
            string newControlName = variableIdentity.DisplayName.Replace(" ", "_").Replace(".", "_") + suffix;

            // Tries the plain candidate first and then numbered ones; for example, display name
            // "Invoice Date" with suffix "_input" and a key "Invoice_Date_input" already present
            // moves on to "Invoice_Date_1_input". The loop runs at most as many times as the
            // dictionary has entries, so an empty dictionary returns the first candidate, and the
            // candidate left after the last pass is returned without another lookup.
            for (int count = 1; count <= controlNamesList.Count; count++)
            {
                KeyValuePair<string, string> existingName = controlNamesList.FirstOrDefault(item => item.Key.Equals(newControlName, StringComparison.OrdinalIgnoreCase));
                // FirstOrDefault returns a default pair (null key and value) when nothing matches,
                // so equality with the default means the candidate name is free.
                if (existingName.Equals(default(KeyValuePair<string, string>)))
                {
                    return newControlName;
                }

                newControlName = variableIdentity.DisplayName.Replace(" ", "_").Replace(".", "_") + "_" + count.ToString() + suffix;
            }

            return newControlName;
        }

        /// <summary>
        /// This method will create a parameter.
        /// </summary>
        /// <param name="direction">Input or Output Direction.</param>
        /// <param name="source">source.</param>
        /// <param name="field">field.</param>
        /// <param name="fieldType">fieldType.</param>
        /// <param name="name">name.</param>
        /// <returns>Parameter object.</returns>
        public Parameter CreateParameter(string direction, string source, string field, string fieldType, string name)
        {
            // The optional text fields are set to empty strings rather than left unset and
            // Selection is cleared, so a new parameter carries only the direction, source, field,
            // data type and name the caller gives.
            Parameter parameter = new Parameter();
            parameter.Direction = direction;
            parameter.Source = source;
            parameter.Field = field;
            parameter.DataType = fieldType;
            parameter.Name = name;
            parameter.PrelimDataType = string.Empty;
            parameter.Value = string.Empty;
            parameter.PrelimDataType = string.Empty;
            parameter.SubfieldSource = string.Empty;
            parameter.Subfield = string.Empty;
            parameter.Selection = false;
            return parameter;
        }

        /// <summary>
        /// This method will create a member.
        /// </summary>
        /// <param name="name">name of member.</param>
        /// <param name="source">source.</param>
        /// <param name="type">type.</param>
        /// <param name="value">value of member.</param>
        /// <param name="field">field.</param>
        /// <returns>Member Object.</returns>
        public Member CreateMember(string name, string source, string type, string value, string field)
        {
            // The values are stored exactly as given; nothing is checked, so null arguments end up
            // in the member as null.
            Member member = new Member();
            member.Name = name;
            member.Source = source;
            member.MemberType = type;
            member.Value = value;
            member.Field = field;
            return member;
        }

        /// <summary>
        /// This methid will create a label control which we will be displayed in task in MPF capture.
        /// </summary>
        /// <param name="form">Parent form object.</param>
        /// <param name="variable">Display name of the label.</param>
        /// <param name="isOutputVariable">Whether the variable is output variable or not.</param>
        /// <returns>a TouchLabelControl.</returns>
        public TouchLabelControl CreateLabel(Form form, VariableSummary variable, bool isOutputVariable)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("variable", variable);

            TouchLabelControl singleLblControl = (TouchLabelControl)FormControlFactory.CreateControl(
                form.FormIdentity,
                (Int16)FormControlType.TouchLabel, false);

            // For example, id "amount" on an output variable gives the name "amount_label_output".
            // The width is always 150, and the shown text is the display name, not the id.
            singleLblControl.Name = variable.Identity.Id + "_label";
            singleLblControl.Width = 150;

            // The direction suffix is added last so the name ends with it, which is the form
            // RemoveUnusedVariableControls tests with EndsWith.
            if (isOutputVariable)
            {
                singleLblControl.Name = singleLblControl.Name + OutputPostfix;
            }
            else
            {
                singleLblControl.Name = singleLblControl.Name + InputPostfix;
            }

            singleLblControl.Text = variable.Identity.DisplayName;

            return singleLblControl;
        }

        /// <summary>
        /// This method will create a form variable.
        /// </summary>
        /// <param name="name">variable name</param>
        /// <param name="dataType">variable data type</param>
        /// <returns>Form variable.</returns>
        public FormVariable CreateFormVariable(string name, object dataType)
        {
            FormVariable formVar = new FormVariable();
            formVar.Identity = new FormVariableIdentity();
            formVar.Identity.Name = name;
            // The type is stored as the enum member's name; Enum.GetName returns null for a value
            // not defined in FormVariableType and throws when dataType is null or is neither that
            // enum nor its underlying integer type. Value is left unset.
            formVar.VariableType = Enum.GetName(typeof(FormVariableType), dataType);
            return formVar;
        }

        /// <summary>
        /// This function create an empty Form variable.
        /// </summary>
        /// <param name="variableName">variable name</param>
        /// <returns>Form variable.</returns>
        public FormVariable CreateEmptyFormVariable(string variableName)
        {
            FormVariable mfpFormVariable = new FormVariable();
            mfpFormVariable.Identity = new FormVariableIdentity();
            mfpFormVariable.Identity.Name = variableName;
            // Unlike CreateFormVariable, the type is always "String" and the value is set to an
            // empty string.
            mfpFormVariable.VariableType = "String";
            mfpFormVariable.Value = string.Empty;
            return mfpFormVariable;
        }

        /// <summary>
        /// Remove variable controls which are not used in the form actions.
        /// </summary>
        /// <param name="newForm">Form object.</param>
        public void RemoveUnusedVariableControls(Form newForm)
        {
            ArgumentValidator.ValidateForNotNull("newForm", newForm);

            foreach (FormColumn col in newForm.Columns)
            {
                foreach (Row row in col.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // The cell's controls are copied into a new collection, and removals go
                        // there while the original collection is enumerated, because removing from
                        // the collection being looped over would break the enumeration.
                        FormControlCollection fCollection = new FormControlCollection();
                        fCollection.AddRange(cell.CellControls);
                        foreach (FormControl formControl in cell.CellControls)
                        {
                            // Only suffixed variable labels can be removed; any other control
                            // stays even when no action uses it.
                            if (formControl.Name.EndsWith(OutputPostfix, StringComparison.Ordinal)
                            || formControl.Name.EndsWith(InputPostfix, StringComparison.Ordinal))
                            {
                                if (!newForm.IsControlUsedInActions(formControl.Name))
                                {
                                    fCollection.Remove(formControl);
                                }
                            }
                        }

                        // Every cell receives a new collection object, even when nothing was
                        // removed from it.
                        cell.CellControls = fCollection;
                    }
                }
            }
        }

        public void Upgrade731Forms(Form form, Boolean isSCNJForm)
        {
            // Acts only when the form, its columns, and the first column's first row and its cells
            // are present; the layout is treated as old only when the first cell is named "Cell1"
            // and its percentage width is not 5.
            if (form != null && form.Columns != null && form.Columns[0].Rows != null && form.Columns[0].Rows[0].Cells != null)
            {
                if((form.Columns[0].Rows[0].Cells[0].PercentageWidth != 5 && form.Columns[0].Rows[0].Cells[0].Name == "Cell1"))
                {
                    form.Columns[0].Rows[0].Cells.RemoveAll(item => item.Name == "Cell1");
                    // For forms that are not SCNJ forms, the second row's "Cell2" is also dropped;
                    // for SCNJ forms, the second row is left alone and actions whose names start
                    // with "Validate_" (ignoring case) are removed instead.
                    if(!isSCNJForm) form.Columns[0].Rows[1].Cells.RemoveAll(item => item.Name == "Cell2");
                    if (isSCNJForm) form.Actions.RemoveAll(x => x.Identity.Name.StartsWith("Validate_", StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        public void Upgrade732Forms(DalsaTix.Core.Model.Forms.Form takeActivityForm)
        {
            ArgumentValidator.ValidateForNotNull("takeActivityForm", takeActivityForm);

            string[] oldCellNames = new string[] { "Cell5", "Cell6", "Cell7" };

            // A form counts as an older layout when any item returned by GetAllCellControlsInForm
            // is named "Cell5", "Cell6" or "Cell7"; otherwise the form is left unchanged.
            bool isOldFormWithCell5 = takeActivityForm.GetAllCellControlsInForm().Any(x => oldCellNames.Contains(x.Name));
            if (isOldFormWithCell5)
            {
                RemoveOldCell(takeActivityForm, "Cell1");
                RemoveOldCell(takeActivityForm, "Cell3");

                Cell functionControlCell = new Cell();
                Cell actionButtonsCell = new Cell();

                // The two cells are passed by reference so AddOrUpdateCell can replace them with
                // the form's own "Cell2" and "Cell4"; the defaults below are then set on whatever
                // cells it returned.
                AddOrUpdateCell(takeActivityForm, ref functionControlCell, "Cell2", 0);
                AddOrUpdateCell(takeActivityForm, ref actionButtonsCell, "Cell4", 1);

                SetDefaultPropertiesForVariablesCell(functionControlCell);
                SetDefaultPropertiesForActionButtonsCell(actionButtonsCell);

                // Buttons are moved out of Cell5 to Cell7 before those cells are removed, since
                // removing the cells first would discard the buttons they hold. The return values
                // of the moves are not checked, so a button that is not found is simply skipped.
                MovieButtonToNewCell("buttonScanSettings", "Cell5", actionButtonsCell, takeActivityForm);
                MovieButtonToNewCell("buttonSave", "Cell6", actionButtonsCell, takeActivityForm);
                MovieButtonToNewCell("buttonCancel", "Cell7", actionButtonsCell, takeActivityForm);
                MovieButtonToNewCell("buttonCancel", "Cell6", actionButtonsCell, takeActivityForm);

                RemoveOldCell(takeActivityForm, "Cell5");
                RemoveOldCell(takeActivityForm, "Cell6");
                RemoveOldCell(takeActivityForm, "Cell7");

                string[] buttonNames = new string[] { "buttonScan", "buttonScanSettings", "buttonSave", "buttonCancel", "buttonComplete" };

                // Only the known button names in the action-buttons cell are resized; any other
                // control in that cell keeps its width and margin.
                List<FormControl> actionButtons = actionButtonsCell.CellControls.Where(x => buttonNames.Contains(x.Name)).ToList();
                actionButtons.ForEach((x) => {
                    // Each button gets an equal share of the width minus one percent; for example,
                    // 3 buttons give floor(100 / 3) - 1 = 32 and 5 buttons give 19. With no
                    // matching buttons the lambda never runs, so the count is never zero here.
                    x.PercentageWidth = (Math.Floor((Double)(100) / (Double)(actionButtons.Count)) - 1);
                    x.Margin = new DalsaTix.Core.Model.Forms.Margin(2);
                });
            }
        }

        public void SetDefaultPropertiesForActionButtonsCell(Cell cell)
        {
            ArgumentValidator.ValidateForNotNull("cell", cell);

            // The action-buttons cell differs from the variables cell only in orientation 0
            // instead of 1 and in a second padding value of 20 instead of 0.
            cell.PercentageWidth = 100;
            cell.Orientation = (short)0;
            cell.Padding = new DalsaTix.Core.Model.Forms.Margin(25, 20, 25, 0);
        }

        public void SetDefaultPropertiesForVariablesCell(Cell cell)
        {
            ArgumentValidator.ValidateForNotNull("cell", cell);

            cell.PercentageWidth = 100;
            cell.Orientation = (short)1;
            cell.Padding = new DalsaTix.Core.Model.Forms.Margin(25, 0, 25, 0);
        }

        private void RemoveOldCell(Form takeActivityForm, string cellName)
        {
            // Searches every column and row, and keeps the owning row alongside each matching cell
            // so the cell can be removed from that row's list.
            var res = from column in takeActivityForm.Columns
                      from row in column.Rows
                      from cell in row.Cells
                      where cell.Name == cellName
                      select new Tuple<Cell, Row>(cell, row);

            // Only the first cell with that name is removed, and a missing name does nothing;
            // duplicates beyond the first stay in the form.
            var cellRow = res.FirstOrDefault();
            if (cellRow != null)
            {
                cellRow.Item2.Cells.Remove(cellRow.Item1);
            }
        }

        private bool MovieButtonToNewCell(string controlName, string oldCellName, DalsaTix.Core.Model.Forms.Cell newCell, DalsaTix.Core.Model.Forms.Form takeActivityForm)
        {
            // Looks up the old cell by name among the items GetAllCellControlsInForm returns, then
            // looks for the named control inside it; the null-conditional operator makes a missing
            // cell behave like a missing control.
            var cell5Button = takeActivityForm.GetAllCellControlsInForm().FirstOrDefault((x) => x.Name == oldCellName);
            var buttonScan = cell5Button?.CellControls.FirstOrDefault((x) => x.Name == controlName);
            if (buttonScan != null)
            {
                // The control is taken out of the old cell before it is added to the new one, so
                // it ends up in only one place. The result is true only when a control was
                // actually moved.
                cell5Button.CellControls.Remove(buttonScan);
                newCell.CellControls.Add(buttonScan);
                return true;
            }

            return false;
        }
    }
}
