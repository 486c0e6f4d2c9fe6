/*
 * Turns process variables into capture-form controls, and rebuilds table-control columns from
 * capture field definitions. CreateControls walks a variable collection and picks a control kind
 * for each variable type. Each control is named by the variable id plus an input or output suffix,
 * and creation is skipped when the form already holds a control with that name. New controls are
 * added to the given cell, their height is added to a running total, and they get a tab index that
 * rises per variable. Text-like variables go through CreateTextBoxControl, which yields either a
 * text box or a drop-down list. ConvertFieldColumnsToCaptureColumns keeps layout settings from
 * matching existing columns and clears action mappings for columns that have gone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.Transactions;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using ControlTypes = DalsaTix.Core.Model.Enumerations.ControlTypes;
using Variable = DalsaTix.Core.Model.Variables.Variable;

namespace DalsaTix.Core.Forms
{
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Builds one control per handled variable in the collection and appends it to the cell.
        /// Output variables get enabled controls and input variables disabled ones. totalHeight is
        /// a value parameter, so the height it gathers stays within this call; helpers receive it
        /// by ref so they add to the same running sum. Tab indices start at 50 and advance once per
        /// variable of a handled type, whether or not a control is created.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "It is ok for now")]
        private void CreateControls(FormIdentity formIdentity, Cell cell, double totalHeight, VariableCollection variablesToGenerate, CaptureActivityNodeHelper activity, bool isOutputVariable, CaptureVariablesView form)
        {
            var variablePostFix = OutputVarPostfix;
            // Tab index seed. With three handled variables A, B, C, they receive 50, 51 and 52 in
            // collection order.
            int tabIndex = 50;
            // The suffix separates input and output controls for the same variable id, so both can
            // exist on one form without a name clash.
            if (isOutputVariable)
            {
                variablePostFix = OutputVarPostfix;
            }
            else
            {
                variablePostFix = InputVarPostfix;
            }
            // A null collection adds no controls and raises no error.
            if (variablesToGenerate != null)
            {
                foreach (Variable variable in variablesToGenerate)
                {
                    // control is the newly created control, if any. subControl is the control
                    // already on the form under the same name, and the final display-name check
                    // reads it.
                    FormControl control = null;
                    FormControl subControl = null;
                    var enabled = false;
                    // Output variables are editable; input variables are shown but disabled.
                    if (isOutputVariable)
                    {
                        enabled = true;
                        variablePostFix = OutputVarPostfix;
                    }
                    else
                    {
                        enabled = false;
                        variablePostFix = InputVarPostfix;
                    }
                    // Variable types not listed here create no control and leave tabIndex
                    // unchanged.
                    switch (variable.VariableType)
                    {
                        // Classification and byte variables take the text-box path.
                        // CreateTextBoxControl receives tabIndex by ref but does not change it, so
                        // the increment after the call is what advances it.
                        case (VariableType)CustomVariableType.ClassificationVariable:
                        case (VariableType)CustomVariableType.ByteType:
                            CreateTextBoxControl(formIdentity, cell, ref totalHeight, variablePostFix, ref tabIndex, variable, ref control, ref subControl, enabled, false, form);
                            tabIndex += 1;
                            break;
                        // Setting-value and XML variables produce no control and do not advance
                        // tabIndex. subControl stays null, so an empty display name on such a
                        // variable triggers the exception after the switch.
                        case (VariableType)CustomVariableType.SettingValue:
                            break;
                        case (VariableType)CustomVariableType.XML:
                            break;
                        case VariableType.Entity:
                            // The lookup by id plus suffix decides whether the variable is already
                            // on the form. If ids A and B are processed and A already exists,
                            // nothing is added for A, yet it still consumes tab index 50, and B
                            // gets 51.
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                // Entity controls are configured to read their session id from the
                                // form context under the SessionId name. Their entity definition
                                // is resolved from the variable id and the activity's process.
                                control = (EntityInstanceControl) FormControlFactory.CreateControl(formIdentity, ControlTypes.EntityInstanceControl);
                                control.Name = variable.Identity.Id + variablePostFix;
                                control.Enabled = enabled;
                                EntityInstanceControl entityInstanceControl = control as EntityInstanceControl;
                                // Takes the first variable in the collection with this id; when
                                // ids are unique, that is the current variable.
                                Variable varEntity = variablesToGenerate.FirstOrDefault(x => x.Identity.Id == variable.Identity.Id);
                                entityInstanceControl.SessionId.Source = ParameterSource.FormContext;
                                entityInstanceControl.SessionId.Name = SessionId;
                                entityInstanceControl.EntityDefinitionID.ID = GetEntityDefinitionId(varEntity.Identity.Id, activity.Process);
                                subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                                cell.CellControls.Add(entityInstanceControl);
                                // The running height grows by the control's height as it stands
                                // after factory creation.
                                totalHeight += entityInstanceControl.Height;
                                entityInstanceControl.TabIndex = tabIndex;
                            }
                            tabIndex += 1;
                            break;
                        case (VariableType)CustomVariableType.CaptureDate:
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                // Calendar controls get a label named id + "_label_" + suffix that
                                // shows the display name. Their date range and time-field display
                                // come from the variable's display properties.
                                control = (CalendarControl) FormControlFactory.CreateControl(formIdentity, ControlTypes.Calendar);
								control.Name = variable.Identity.Id + variablePostFix;
                                CalendarControl calendarControl = control as CalendarControl;
                                control.Enabled = enabled;
                                calendarControl.Label = this.CreateLabel(formIdentity, variable.Identity.Id + "_label_" + variablePostFix, false);
                                calendarControl.Label.Text = variable.Identity.DisplayName;
                                calendarControl.ShowLabel = true;
                                calendarControl.MinDate = variable.VariableDisplayProperties.MinDate;
                                calendarControl.MaxDate = variable.VariableDisplayProperties.MaxDate;
                                calendarControl.DisplayTimeField = variable.VariableDisplayProperties.ShowTime;
                                subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                                calendarControl.TabIndex = tabIndex;
                                cell.CellControls.Add(calendarControl);
                                totalHeight += calendarControl.Height;
                            }
                            tabIndex += 1;
                            break;
                        // Boolean variables become a labelled check box with no further display
                        // settings.
                        case VariableType.Boolean:
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                control = (CheckBoxControl)FormControlFactory.CreateControl(formIdentity, ControlTypes.CheckBox);
                                control.Name = variable.Identity.Id + variablePostFix;
                                control.Enabled = enabled;
                                CheckBoxControl chkControl = control as CheckBoxControl;

                                chkControl.Label = this.CreateLabel(formIdentity, variable.Identity.Id + "_label_" + variablePostFix, false);
                                chkControl.Label.Text = variable.Identity.DisplayName;
                                subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                                cell.CellControls.Add(chkControl);
                                totalHeight += chkControl.Height;
                                chkControl.TabIndex = tabIndex;
                            }
                            tabIndex += 1;
                            break;
                        // String, rich-text and code-block variables share the text-box helper,
                        // which may produce a drop-down list instead of a text box for string and
                        // rich-text variables.
                        case VariableType.String:
                        case (VariableType)CustomVariableType.RichText:
                        case (VariableType)CustomVariableType.CodeBlock:
                            this.CreateTextBoxControl(formIdentity, cell, ref totalHeight, variablePostFix, ref tabIndex, variable, ref control, ref subControl, enabled, false, form);
                            tabIndex += 1;
                            break;
                        // Date variables become a text box with the date field type rather than a
                        // calendar control. They still receive the numeric bound and precision
                        // defaults below, which the display properties then override.
                        case VariableType.Date:
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                control = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, ControlTypes.TextBox);
                                control.Name = variable.Identity.Id + variablePostFix;
                                control.Enabled = enabled;
                                TextBoxControl txtControl = control as TextBoxControl;
                                txtControl.FieldType = FieldTypesTextBox.ynDate;
                                txtControl.Label = CreateLabel(formIdentity, variable.Identity.Id + "_label_" + variablePostFix, false);
                                txtControl.Label.Text = variable.Identity.DisplayName;
                                cell.CellControls.Add(txtControl);
                                totalHeight += txtControl.Height;
                                txtControl.TabIndex = tabIndex;
                                txtControl.State = DisplayRuleSetting.Visible.ToString();
                                // Formatting with the invariant culture keeps the bound text free
                                // of the current culture's separators, so the default range is the
                                // full decimal range as plain digits.
                                txtControl.MinValue = Decimal.MinValue.ToString(NumberFormatInfo.InvariantInfo);
                                txtControl.MaxValue = Decimal.MaxValue.ToString(NumberFormatInfo.InvariantInfo);
                                txtControl.FieldType = FieldTypesTextBox.ynDate;
                                txtControl.AllowDecimals = true;
                                txtControl.DecimalPrecision = 2;

                                // An empty or null MinValue or MaxValue in the display properties
                                // leaves the default bound in place.
                                if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                                {
                                    txtControl.MinValue = variable.VariableDisplayProperties.MinValue;
                                }
                                if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                                {
                                    txtControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                                }

                                // Precision always comes from the variable, overwriting the
                                // default of 2. Precision 0 yields DecimalPrecision 0 with
                                // AllowDecimals false; precision 3 yields 3 with AllowDecimals
                                // left true.
                                txtControl.DecimalPrecision =
                                    variable.VariableDisplayProperties.DecimalPrecision;
                                if (variable.VariableDisplayProperties.DecimalPrecision == 0)
                                {
                                    txtControl.AllowDecimals = false;
                                }
                            }
                            tabIndex += 1;
                            break;
                        // Number, decimal and currency variables share one decimal text box setup:
                        // full decimal range by default, decimal field type, and precision taken
                        // from the variable.
                        case VariableType.Number:
                        case VariableType.Decimal:
                        case (VariableType)CustomVariableType.Currency:
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                control = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, ControlTypes.TextBox);
                                control.Name = variable.Identity.Id + variablePostFix;
                                control.Enabled = enabled;
                                TextBoxControl txtTxt = (control as TextBoxControl);
                                txtTxt.Label = this.CreateLabel(formIdentity, variable.Identity.Id + "_label_" + variablePostFix, false);
                                txtTxt.Label.Text = variable.Identity.DisplayName;
                                subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                                cell.CellControls.Add(txtTxt);
                                totalHeight += txtTxt.Height;
                                txtTxt.TabIndex = tabIndex;
                                txtTxt.State = DisplayRuleSetting.Visible.ToString();
                                txtTxt.MinValue = Decimal.MinValue.ToString(NumberFormatInfo.InvariantInfo);
                                txtTxt.MaxValue = Decimal.MaxValue.ToString(NumberFormatInfo.InvariantInfo);
                                txtTxt.FieldType = FieldTypesTextBox.ynDecimal;
                                txtTxt.AllowDecimals = true;
                                txtTxt.DecimalPrecision = 2;
                                if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                                {
                                    txtTxt.MinValue = variable.VariableDisplayProperties.MinValue;
                                }
                                if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                                {
                                    txtTxt.MaxValue = variable.VariableDisplayProperties.MaxValue;
                                }
                                // As with dates, a precision of 0 switches decimals off, so the
                                // field accepts whole numbers only.
                                txtTxt.DecimalPrecision = variable.VariableDisplayProperties.DecimalPrecision;
                                if (variable.VariableDisplayProperties.DecimalPrecision == 0)
                                {
                                    txtTxt.AllowDecimals = false;
                                }
                            }
                            tabIndex += 1;
                            break;
                        // Integer and long variables default to the full Int64 range,
                        // -9223372036854775808 to 9223372036854775807. They use the numeric field
                        // type and set no decimal options.
                        case VariableType.Integer:
                        case VariableType.Long:
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                control = (TextBoxControl) FormControlFactory.CreateControl(formIdentity, ControlTypes.TextBox);
                                control.Name = variable.Identity.Id + variablePostFix;
                                control.Enabled = enabled;
                                TextBoxControl numControl = control as TextBoxControl;
                                numControl.Label = this.CreateLabel(formIdentity, variable.Identity.Id + "_label_" + variablePostFix, false);
                                numControl.Label.Text = variable.Identity.DisplayName;
                                subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                                cell.CellControls.Add(numControl);
                                totalHeight += numControl.Height;
                                numControl.TabIndex = tabIndex;
                                numControl.State = DisplayRuleSetting.Visible.ToString();
                                numControl.MinValue = Int64.MinValue.ToString(NumberFormatInfo.InvariantInfo);
                                numControl.MaxValue = Int64.MaxValue.ToString(NumberFormatInfo.InvariantInfo);
                                // Bounds from the display properties replace the Int64 defaults
                                // only when they are non-empty.
                                numControl.FieldType = FieldTypesTextBox.ynNumeric;
                                if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                                {
                                    numControl.MinValue = variable.VariableDisplayProperties.MinValue;
                                }
                                if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                                {
                                    numControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                                }
                            }
                            tabIndex += 1;
                            break;
                        // Choice variables become a check list with no label or item setup applied
                        // here.
                        case VariableType.Choice:
                            subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                            if (subControl == null)
                            {
                                control = (ChecklistControl)FormControlFactory.CreateControl(formIdentity, ControlTypes.CheckList);
        						control.Name = variable.Identity.Id + variablePostFix;
                                control.Enabled = enabled;
                                ChecklistControl checklistControl = control as ChecklistControl;
                                subControl = form.GetFormControl(variable.Identity.Id + variablePostFix);
                                cell.CellControls.Add(checklistControl);
                                totalHeight += checklistControl.Height;
                                checklistControl.TabIndex = tabIndex;
                            }
                            tabIndex += 1;
                            break;
                    }
                    // A variable with no control on the form and no display name cannot be shown.
                    // The form is rejected with a user exception that names the activity's node.
                    if (subControl == null && string.IsNullOrEmpty(variable.Identity.DisplayName))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ServerExecuteAction_FormInvalid, null,
                                                      activity.Node.Identity.Name);
                    }
                }
            }
        }
        
        /// <summary>
        /// Creates a labelled text box, or for string and rich-text variables configured as
        /// drop-downs, a drop-down list, and adds it to the cell when no control with the name id +
        /// suffix exists on the form. tabIndex is only read here; callers advance it. hidden sets
        /// the text box state to Hide. control and subControl are written back to the caller
        /// through ref.
        /// </summary>
        private void CreateTextBoxControl(FormIdentity formIdentity, Cell cell, ref double totalHeight, string suffix, 
		ref int tabIndex, Variable variable, ref FormControl control, ref FormControl subControl, bool enabled, bool hidden, CaptureVariablesView form)
        {
            subControl = form.GetFormControl(variable.Identity.Id + suffix);
            if (subControl == null)
            {
                var txtControl = new TextBoxControl();
                // The text-box branch runs for every variable except a string or rich-text
                // variable whose string display properties select a drop-down.
                if ((variable.VariableType != VariableType.String && variable.VariableType != (VariableType)CustomVariableType.RichText) || variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
                {
                    control = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, ControlTypes.TextBox);
                    control.Name = variable.Identity.Id + suffix;
                    control.Enabled = enabled;
                    txtControl = control as TextBoxControl;
                    txtControl.FieldType = FieldTypesTextBox.ynText;
                    txtControl.Label = CreateLabel(formIdentity, variable.Identity.Id + "_label_" + suffix, false);
                    txtControl.Label.Text = variable.Identity.DisplayName;
                    cell.CellControls.Add(txtControl);
                    totalHeight += txtControl.Height;
                    txtControl.TabIndex = tabIndex;
                    if (hidden)
                    {
                        txtControl.State = DisplayRuleSetting.Hide.ToString();
                    }

                    // Variables whose ids contain this prefix are checked against four exact ids,
                    // which switch the text box to multiline.
                    var tableName = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E";
                    if (variable.Identity.Id.Contains(tableName))
                    {
                        if (variable.Identity.Id == tableName + "_P_D95AFEAD12084557963298168E2029A6" || 
                            variable.Identity.Id == tableName + "_C_D95AFEAD12084557963298168E2029A6" ||
                            variable.Identity.Id == tableName + "_P_83D02A7CF0A94EC6B8D0CB311CC46748" ||
                            variable.Identity.Id == tableName + "_C_83D02A7CF0A94EC6B8D0CB311CC46748" ||
                            variable.VariableType == (VariableType)CustomVariableType.CodeBlock)
                        {
                            txtControl.Multiline = true;
                        }
                    }
                    // Code-block variables are always multiline with a height of 150 and a margin
                    // of 0, 2, 2, 12, whatever their id.
                    if (variable.VariableType == (VariableType)CustomVariableType.CodeBlock)
                    {
                        txtControl.Multiline = true;
                        txtControl.Height = 150;
                        txtControl.Margin = new Margin(0, 2, 2, 12);
                    }
                    
                }
                // Byte variables are never string or rich-text, so txtControl here is the
                // factory-created text box from the branch above. It is switched to the numeric
                // field type, with optional bounds from the display properties.
                if (variable.VariableType == (VariableType)CustomVariableType.ByteType)
                {
                    txtControl.FieldType = FieldTypesTextBox.ynNumeric;

                    if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MinValue))
                    {
                        txtControl.MinValue = variable.VariableDisplayProperties.MinValue;
                    }
                    if (!string.IsNullOrEmpty(variable.VariableDisplayProperties.MaxValue))
                    {
                        txtControl.MaxValue = variable.VariableDisplayProperties.MaxValue;
                    }
                }
                // For string and rich-text variables the display-control type decides the outcome:
                // the text box created above receives the string display settings, or a drop-down
                // list is built in its place.
                if (variable.VariableType == VariableType.String ||
                    variable.VariableType == (VariableType)CustomVariableType.RichText)
                {
                    if (variable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
                    {
                        SetDisplayPropertiesForString(variable.VariableDisplayProperties, txtControl);   
                    }
                    else
                    {
                        // The drop-down is the only control in this method created with the extra
                        // true argument to the factory. It gets a shown label with the variable's
                        // display name and options from SetDisplayPropertiesForDropDown.
                        control = (DropDownListControl) FormControlFactory.CreateControl(formIdentity, ControlTypes.DropDownList, true);
                        control.Name = variable.Identity.Id + suffix;
                        control.Enabled = enabled;
                        DropDownListControl ddControl = control as DropDownListControl;
                        ddControl.Label = CreateLabel(formIdentity, variable.Identity.Id + "_label_" + suffix, false);
                        ddControl.ShowLabel = true;
                        ddControl.Label.Text = variable.Identity.DisplayName;
                        
                        subControl = form.GetFormControl(variable.Identity.Id + suffix);

                        SetDisplayPropertiesForDropDown(variable.VariableDisplayProperties, ddControl);
                        cell.CellControls.Add(ddControl);
                        totalHeight += ddControl.Height;
                        ddControl.TabIndex = tabIndex;
                    }

                }
            }
        }

        /// <summary>
        /// Builds a fresh column collection from the capture fields and matches each field to an
        /// existing column of the table by identity id. Layout settings from a matching column are
        /// kept, and defaults apply otherwise. Existing columns with no matching field have their
        /// mappings cleared from non-capture form actions. Example: existing columns X and Y,
        /// fields Y and Z. The result is Y, keeping its old width and visibility, and Z, with width
        /// 100 and visible; X's mappings are cleared.
        /// </summary>
        private TableCaptureControlColumnCollection ConvertFieldColumnsToCaptureColumns(CaptureFieldCollection fieldColumns, Form form, TableCaptureControl tableControl)
        {
            TableCaptureControlColumnCollection columns = new TableCaptureControlColumnCollection();

            foreach (CaptureField column in fieldColumns)
            {
                // Null when the field is new to the table, which makes every layout setting below
                // fall back to its default.
                TableCaptureControlColumn existingColumn = tableControl.Columns.FirstOrDefault(x => x.Identity.Id == column.Identity.Id);

                TableCaptureControlColumn generatedColumn = new TableCaptureControlColumn();
                var style = TableCaptureControlColumnStyle.TextColumn;
                // Field types without a dedicated column style, and the String type, map to a text
                // column.
                switch (column.FieldType)
                {
                    case CaptureFieldType.String:
                        style = TableCaptureControlColumnStyle.TextColumn;
                        break;
                    case CaptureFieldType.DateTime:
                        style = TableCaptureControlColumnStyle.DateColumn;
                        break;
                    case CaptureFieldType.CheckBox:
                        style = TableCaptureControlColumnStyle.CheckBoxColumn;
                        break;
                    case CaptureFieldType.Choice:
                        style = TableCaptureControlColumnStyle.ChoiceColumn;
                        break;
                    case CaptureFieldType.Number:
                        style = TableCaptureControlColumnStyle.NumberColumn;
                        break;
                    default:
                        style = TableCaptureControlColumnStyle.TextColumn;
                        break;
                }
                generatedColumn.Style = style;
                generatedColumn.Header = column.DisplayName;
                // A column is read-only exactly when the field's verification settings forbid
                // changing its value.
                generatedColumn.ReadOnly = !column.Verification.CanChangeFieldValue;
                generatedColumn.Editable = column.Editable;
                generatedColumn.Identity = new TableControlColumnIdentity();
                generatedColumn.Identity.Id = column.Identity.Id;
                // Every field is treated as a SimpleField; the cast throws InvalidCastException
                // for any other field type.
                SimpleField sField = (SimpleField)column;
                // A lookup is copied only by its id into a new choice data source entity.
                if (sField.Lookup != null)
                {
                    generatedColumn.Lookup = new ChoiceDataSourceEntity();
                    generatedColumn.Lookup.Id = sField.Lookup.Id;
                }
                // Width and visibility are user layout choices, so they carry over from the
                // existing column; new columns start 100 wide and visible.
                generatedColumn.Width = existingColumn != null ? existingColumn.Width : 100;
                generatedColumn.Visible = existingColumn != null ? existingColumn.Visible : true;
                // Choice columns take their items from the field. Their display mode, selection
                // behaviour, text and value widths and dynamic-data action carry over from an
                // existing column. New columns default to description display, single select, a
                // 75/25 width split and an empty action identity.
                if (column.FieldType == CaptureFieldType.Choice)
                {
                    generatedColumn.Items = sField.ChoiceItemsSource;
                    generatedColumn.Display = existingColumn != null ? existingColumn.Display : Display.Description;
                    generatedColumn.Behaviour = existingColumn != null ? existingColumn.Behaviour : Behaviour.SingleSelect;
                    generatedColumn.TextColumnWidth = existingColumn != null ? existingColumn.TextColumnWidth : (short) 75;
                    generatedColumn.ValueColumnWidth = existingColumn != null ? existingColumn.ValueColumnWidth : (short) 25;
                    generatedColumn.DynamicData = existingColumn != null ? existingColumn.DynamicData : new FormActionIdentity();
                }
                columns.Add(generatedColumn);
                // Runs after the column is added, with the finished column and the table, so name
                // and action updates see the generated column.
                this.UpdateColumnNameAndActions(column, form, generatedColumn, tableControl);
            }

            // Iterates the table's current columns, not the new collection, to find columns whose
            // field no longer exists.
            foreach (TableCaptureControlColumn existingColumn in tableControl.Columns)
            {
                if (fieldColumns.FirstOrDefault(x => x.Identity.Id == existingColumn.Identity.Id) == null)
                {
                    // Only actions that are not capture actions are updated. Each is told the
                    // column was removed, by its title, id and the table control's name.
                    this.ClearControlMappingsInNormalFormActions(form.Actions.Where(x => !x.IsCapture), RegenerationFieldStatus.Removed, existingColumn.Title, existingColumn.Identity.Id, true, tableControl.Name);
                }
            }

            // The table's own Columns collection is left unchanged here; only the new collection
            // is returned.
            return columns;
        }
    }
}
