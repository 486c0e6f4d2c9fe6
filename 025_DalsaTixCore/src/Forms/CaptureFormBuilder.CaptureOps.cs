/*
 * Builds and updates the controls of verification forms from capture fields, and works out how
 * fields and table columns have changed against an existing form during regeneration. The
 * AddVerificationControl dispatch picks a text, combo box or check box builder by field type. Each
 * builder finds any existing control by the field's identity id, reuses it when it is already the
 * right class, or creates a replacement and places it in the cell. The status helpers compare ids,
 * names and control types or column styles to classify each field or column, and the column-name
 * check writes into RegenerateFormsResult.Errors. A shared tab counter is passed by reference and
 * advances only when a control is created on a form that does not use browser tab order.
 */
using Agility.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Represents the Capture form builder class.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Looks up per-control actions by a name built from the control's Name plus a fixed
        /// suffix, always with action type DisplayFieldValidator, and removes each one that exists;
        /// a missing action is simply skipped. For a control named "Amount" the first lookup is
        /// "AmountConfirmFieldAction". Text, check box and combo box controls have three such
        /// actions, table controls have eight, and any other control type is left untouched.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",	Justification = "needed")]
        protected void RemoveScanValidationCaptureFormActions(Form form, FormControl control)
        {
            if (control is TextFieldCaptureControl || control is CheckBoxCaptureControl || control is ComboBoxCaptureControl)
            {
                FormAction confirmFormAction = form.GetFormAction(control.Name + "ConfirmFieldAction", FormActionType.DisplayFieldValidator);
                if (confirmFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(confirmFormAction);
                }
                FormAction forceValidFormAction = form.GetFormAction(control.Name + "FieldForcedValidAction", FormActionType.DisplayFieldValidator);
                if (forceValidFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(forceValidFormAction);
                }
                FormAction postValidationaction = form.GetFormAction(control.Name + "GetPostValidationUpdatesAction", FormActionType.DisplayFieldValidator);
                if (postValidationaction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(postValidationaction);
                }
            }
            else if (control is TableCaptureControl)
            {
                // Table controls share three suffixes with simple controls (confirm, forced valid,
                // post-validation updates) and add five row-related ones, so a table's full set of
                // validator actions goes away together.
                FormAction insertFormAction = form.GetFormAction(control.Name + "CaptureTableInsertRowAction", FormActionType.DisplayFieldValidator);
                if (insertFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(insertFormAction);
                }
                FormAction deleteFormAction = form.GetFormAction(control.Name + "CaptureTableDeleteRowAction", FormActionType.DisplayFieldValidator);
                if (deleteFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(deleteFormAction);
                }
                FormAction interpolateFormAction = form.GetFormAction(control.Name + "CaptureTableInterpolateAction", FormActionType.DisplayFieldValidator);
                if (interpolateFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(interpolateFormAction);
                }
                FormAction postValidationaction = form.GetFormAction(control.Name + "GetPostValidationUpdatesAction", FormActionType.DisplayFieldValidator);
                if (postValidationaction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(postValidationaction);
                }
                FormAction forceValidFormAction = form.GetFormAction(control.Name + "FieldForcedValidAction", FormActionType.DisplayFieldValidator);
                if (forceValidFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(forceValidFormAction);
                }
                FormAction confirmFormAction = form.GetFormAction(control.Name + "ConfirmFieldAction", FormActionType.DisplayFieldValidator);
                if (confirmFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(confirmFormAction);
                }
                FormAction insertRowPopulatedFormAction = form.GetFormAction(control.Name + "CaptureTableInsertPopulatedRowAction", FormActionType.DisplayFieldValidator);
                if (insertRowPopulatedFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(insertRowPopulatedFormAction);
                }
                FormAction populatedRowsFormAction = form.GetFormAction(control.Name + "CaptureTableAddPopulatedRows", FormActionType.DisplayFieldValidator);
                if (populatedRowsFormAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(populatedRowsFormAction);
                }
            }
        }

        /// <summary>
        /// Every folder or document form control goes through this wrapper, so all of them get the
        /// same fixed last argument of 70 in SetControlLayoutAndWidth, and the width is passed
        /// through unchanged.
        /// </summary>
        protected void SetFormControlLayoutAndWidthForFolderOrDocumentForm(FormControl formControl, FormLayout formLayout, double width)
        {
            SetControlLayoutAndWidth(formControl, formLayout, width, 70d);
        }

        /// <summary>
        /// Adds the verification control to form.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="documentForm">The document form.</param>
        /// <param name="tabIndex">Index of the tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Consider a design that does not require that 'tabIndex' be a reference parameter.", 
            Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OK")]
        protected void AddVerificationControl(CaptureField field, Cell cell, Form documentForm, ref int tabIndex)
        {
            // Only CheckBox and ComboBox have their own builders; every other field type,
            // including ones that are not plain text, falls through to the text field builder. The
            // tab counter is passed on by reference so the caller's value advances with each
            // control created.
            switch (field.FieldType)
            {
                case CaptureFieldType.CheckBox:
                    AddCheckBoxFieldForVerification(documentForm, field, cell, ref tabIndex);
                    break;
                case CaptureFieldType.ComboBox:
                    AddComboBoxFieldForVerification(documentForm, field, cell, ref tabIndex);
                    break;
                default:
                    AddTextFieldForVerification(documentForm, field, cell, ref tabIndex); break;
            }
        }

        /// <summary>
        /// Adds the verification control to form.
        /// </summary>
        /// <param name="form">The Form.</param>
        /// <param name="field">The field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="tabIndex">Index of the tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", 
            Justification = "It is reference type variable. Updating the value here will reflects")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Consider a design that does not require that 'tabIndex' be a reference parameter.", 
            Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OK")]
        protected void AddTextFieldForVerification(Form form, CaptureField field, Cell cell, ref int tabIndex)
        {
            if (field == null)
            {
                throw new ArgumentNullException(nameof(field));
            }
            // This writes into the field object itself, so the display name stays filled in after
            // the call; it keeps the caption passed to the create call non-empty whenever Name is
            // non-empty.
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }
            // The lookup goes by identity id, not name, so a renamed field still finds its old
            // control. When that control is already a TextFieldCaptureControl it is reused as is
            // and the whole creation block (tab index, layout, shared properties) is skipped.
            FormControl control = form.GetFormControlUsingId(field.Identity.Id);
            TextFieldCaptureControl textFieldControl = control as TextFieldCaptureControl;
            if (textFieldControl == null)
            {
                textFieldControl = CreateTextField(form.FormIdentity, field.DisplayName, field.Identity.Id);
                // With browser tab order every new control gets 0 and the counter is left alone.
                // Otherwise the current value is taken and then incremented: a counter at 5 gives
                // the control 5 and leaves the caller holding 6.
                if (form.UseBrowserTabOrder)
                {
                    textFieldControl.TabIndex = 0;
                }
                else
                {
                    textFieldControl.TabIndex = tabIndex++;
                }
                UpdateControlNameAndActions(field, form, textFieldControl, control, true);
                SetFormControlLayoutAndWidthForFolderOrDocumentForm(textFieldControl, form.FormLayout, textFieldControl.Width);
                if (control != null)
                {
                    // Runs only when an old control of another class held this field id, so the
                    // properties both control kinds share carry over to the replacement.
                    CopySharedPropertiesForCaptureControl(textFieldControl, control);
                }
            }

            textFieldControl.FieldName = field.Name;
            // The text comes from DefaultValue only for a SimpleField; for any other field, or a
            // null default, Convert.ToString of null yields an empty string. Current culture is
            // used for the formatting.
            textFieldControl.Text = Convert.ToString(((field as SimpleField)?.DefaultValue), System.Globalization.CultureInfo.CurrentCulture);
            CreateVerificationEvents(form, textFieldControl, field);
            // A brand-new field's control is appended to the cell, or left unplaced when no cell
            // is given. An old control of a different control type is swapped out in place, and
            // the new control takes its label width. A reused control stays where it is.
            if (control == null)
            {
                if (cell != null)
                {
                    cell.CellControls.Add(textFieldControl);
                }
            }
            else if (control.ControlType != textFieldControl.ControlType)
            {
                textFieldControl.Label.Width = getControlLabelwidth(control);
                form.ReplaceCellControl(cell, control, textFieldControl);
            }
        }

        /// <summary>
        /// Adds the verification control to form.
        /// </summary>
        /// <param name="form">The Form.</param>
        /// <param name="field">The field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="tabIndex">Index of the tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", 
            Justification = "It is reference type variable. Updating the value here will reflects")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Consider a design that does not require that 'tabIndex' be a reference parameter.", 
            Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OK")]
        protected void AddComboBoxFieldForVerification(Form form, CaptureField field, Cell cell, ref int tabIndex)
        {
            if (field == null)
            {
                throw new ArgumentNullException(nameof(field));
            }
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }

            // Starts at -1, meaning no insert position; only a non-negative value returned by
            // RemoveOldControl later causes the new control to be inserted into the cell at that
            // index.
            int controlOrder = -1;
            FormControl control = form.GetFormControlUsingId(field.Identity.Id);
            ComboBoxCaptureControl comboBoxControl = control as ComboBoxCaptureControl;
            // Unlike the text field builder, which swaps controls through ReplaceCellControl, this
            // path takes the old control out through RemoveOldControl during creation and inserts
            // the new one further down.
            if (comboBoxControl == null)
            {
                comboBoxControl = CreateComboBox(form.FormIdentity, field.DisplayName, field.Identity.Id);
                if (form.UseBrowserTabOrder)
                {
                    comboBoxControl.TabIndex = 0;
                }
                else
                {
                    comboBoxControl.TabIndex = tabIndex++;
                }
                UpdateControlNameAndActions(field, form, comboBoxControl, control, true);
                SetFormControlLayoutAndWidthForFolderOrDocumentForm(comboBoxControl, form.FormLayout, comboBoxControl.Width);
                if (control != null)
                {
                    CopySharedPropertiesForCaptureControl(comboBoxControl, control);
                }
                controlOrder = RemoveOldControl(cell, control, controlOrder);
            }

            comboBoxControl.FieldName = field.Name;
            CreateVerificationEvents(form, comboBoxControl, field);
            // These assignments run on every call, reused or new. StaticData and DefaultSelection
            // are replaced with fresh objects, so any items from an earlier run are discarded and
            // rebuilt below.
            comboBoxControl.GeneralFormType = GeneralFormType.Verification;
            comboBoxControl.StaticData = new StaticDataItemCollection();
            comboBoxControl.DefaultSelection = new StaticDataItem();
            SimpleField simpleField = field as SimpleField;

            if (simpleField != null)
            {
                // A field bound to a lookup gets only a lookup reference copied from the field's
                // lookup id and name, and its static item list stays empty. Otherwise each choice
                // item is copied into a static item.
                if (simpleField.Lookup.Id != null)
                {
                    comboBoxControl.Lookup = new Model.Entities.ChoiceDataSourceEntity();
                    comboBoxControl.Lookup.Id = simpleField.Lookup.Id;
                    comboBoxControl.Lookup.DisplayMember = simpleField.Lookup.Name;
                }
                else
                {
                    foreach (Model.Entities.ChoiceDataSourceEntity item in simpleField.ChoiceItemsSource)
                    {
                        StaticDataItem staticData = new StaticDataItem();
                        staticData.Id = item.Id;
                        staticData.DisplayText = (string)item.DisplayMember;
                        staticData.Value = (string)item.ValueMember;
                        // Each default item overwrites the selection, so with several flagged
                        // items the last one in the source wins; with none, DefaultSelection stays
                        // an empty item. The string casts require DisplayMember and ValueMember to
                        // hold strings or null.
                        if (item.IsDefaultValue)
                        {
                            comboBoxControl.DefaultSelection.DisplayText = (string)item.DisplayMember;
                            comboBoxControl.DefaultSelection.Value = (string)item.ValueMember;
                        }
                        comboBoxControl.StaticData.Add(staticData);
                    }

                }
            }
            // A new field's control is appended to the cell. When an old control was removed, the
            // new one is inserted at the index it had, with the old label width; if the index is
            // negative, or no cell is given, nothing is inserted.
            if (control == null)
            {
                if (cell != null)
                {
                    cell.CellControls.Add(comboBoxControl);
                }
            }
            else if (controlOrder >= 0)
            {
                comboBoxControl.Label.Width = getControlLabelwidth(control);
                cell?.CellControls.Insert(controlOrder, comboBoxControl);
            }
        }

        /// <summary>
        /// Adds the verification control to form.
        /// </summary>
        /// <param name="form">The Form.</param>
        /// <param name="field">The field.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="tabIndex">Index of the tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", 
            Justification = "It is reference type variable. Updating the value here will reflects")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Consider a design that does not require that 'tabIndex' be a reference parameter.", 
            Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OK")]
        protected void AddCheckBoxFieldForVerification(Form form, CaptureField field, Cell cell, ref int tabIndex)
        {
            if (field == null)
            {
                throw new ArgumentNullException(nameof(field));
            }
            if (string.IsNullOrEmpty(field.DisplayName))
            {
                field.DisplayName = field.Name;
            }
            int controlOrder = -1;

            FormControl control = form.GetFormControlUsingId(field.Identity.Id);
            CheckBoxCaptureControl checkBoxControl = control as CheckBoxCaptureControl;
            // Same reuse rule as the other builders: an existing CheckBoxCaptureControl keeps its
            // tab index, layout and cell position, and only its field name, events, form type and
            // checked state are refreshed.
            if (checkBoxControl == null)
            {
                checkBoxControl = CreateCheckBox(form.FormIdentity, field.DisplayName, field.Identity.Id);
                if (form.UseBrowserTabOrder)
                {
                    checkBoxControl.TabIndex = 0;
                }
                else
                {
                    checkBoxControl.TabIndex = tabIndex++;
                }
                UpdateControlNameAndActions(field, form, checkBoxControl, control, true);
                SetFormControlLayoutAndWidthForFolderOrDocumentForm(checkBoxControl, form.FormLayout, checkBoxControl.Width);
                if (control != null)
                {
                    CopySharedPropertiesForCaptureControl(checkBoxControl, control);
                }

                controlOrder = RemoveOldControl(cell, control, controlOrder);
            }

            checkBoxControl.FieldName = field.Name;
            CreateVerificationEvents(form, checkBoxControl, field);
            checkBoxControl.GeneralFormType = GeneralFormType.Verification;
            SimpleField simpleField = field as SimpleField;

            if (simpleField != null)
            {
                // Convert.ToBoolean turns a null default into false and parses "True" or "false"
                // strings without regard to case; any other string throws FormatException. Text
                // holds the same value formatted with the current culture.
                checkBoxControl.IsChecked = Convert.ToBoolean(simpleField?.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
                checkBoxControl.Text = Convert.ToString(simpleField?.DefaultValue, System.Globalization.CultureInfo.CurrentCulture);
            }

            if (control == null)
            {
                if (cell != null)
                {
                    cell.CellControls.Add(checkBoxControl);
                }
            }
            else if (controlOrder >= 0)
            {
                checkBoxControl.Label.Width = getControlLabelwidth(control);
                cell?.CellControls.Insert(controlOrder, checkBoxControl);
            }
        }

        /// <summary>
        /// Returns true and records an error when a column being added, or renamed with a type
        /// change, takes a title still held by another column id in the existing table control. It
        /// returns at the first clash, so a call adds at most one error. Example: the control has
        /// column "A" with id 1, and the field now has "B" with id 1 and a new "A" with id 2. Id 2
        /// is Added and clashes with id 1, but id 1 now reports Renamed, so there is no error. If
        /// id 1 were still named "A" its status would be None and the error would be raised.
        /// </summary>
        private bool CheckIfColumnNameAlreadyExistsInTableControl(TableField tableField, RegenerationFieldStatus tableFieldStatus, TableCaptureControl tableControl)
        {
            // Tables that are being added or removed are not checked; the check runs only when the
            // table exists both before and after.
            if (tableFieldStatus != RegenerationFieldStatus.Removed &&
                                tableFieldStatus != RegenerationFieldStatus.Added)
            {
                foreach (CaptureField columnField in tableField.FieldColumns)
                {
                    RegenerationFieldStatus columnFieldRegenerationFieldStatus = GetRegenerationFieldStatusForTableColumn(columnField, tableControl.Columns);
                    if (columnFieldRegenerationFieldStatus == RegenerationFieldStatus.Added ||
                        columnFieldRegenerationFieldStatus == RegenerationFieldStatus.RenamedAndTypeChanged)
                    {
                        // Check that its not renamed case where column in table has been renamed from A to B and some other new column has been created in table with A
                        TableCaptureControlColumn columnWithSameNameAndDifferentId = tableControl.Columns.FirstOrDefault(x => x.Title == columnField.Name && x.Identity.Id != columnField.Identity.Id);
                        if (columnWithSameNameAndDifferentId != null)
                        {
                            // If other column is removed, indicating the name was changed, do not show this error
                            CaptureField otherColumnField = tableField.FieldColumns.FirstOrDefault(x => x.Identity.Id == columnWithSameNameAndDifferentId.Identity.Id);
                            // When the clashing column's id no longer exists in the field, the
                            // lookup returns null, and the status helper reports Removed for null,
                            // so a deleted column never blocks its old title.
                            RegenerationFieldStatus otherColumnFieldRegenerationFieldStatus = GetRegenerationFieldStatusForTableColumn(otherColumnField, tableControl.Columns);
                            if (otherColumnFieldRegenerationFieldStatus == RegenerationFieldStatus.Removed ||
                                otherColumnFieldRegenerationFieldStatus == RegenerationFieldStatus.Renamed ||
                                otherColumnFieldRegenerationFieldStatus == RegenerationFieldStatus.RenamedAndTypeChanged)
                            {
                                // The old holder of the name is going away or being renamed, so
                                // this column is allowed and the loop moves on to the next one.
                                continue;
                            }

                            this.RegenerateFormsResult.Errors.Add(Strings.GetString(StringName.TableFieldCannotBeAdded, tableField.Name, columnField.Name));
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lists the six capture control types, with field placeholders counted among them; any
        /// other control type returns false.
        /// </summary>
        private static bool IsCaptureControl(FormControlType controlType)
        {
            if (controlType == FormControlType.TextFieldCaptureControl || controlType == FormControlType.ComboBoxCaptureControl ||
                controlType == FormControlType.CheckBoxCaptureControl || controlType == FormControlType.ImageCaptureControl ||
                controlType == FormControlType.TableCaptureControl ||  controlType == FormControlType.FieldPlaceholderControl)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks every non-null action to clear its mappings to the control and collects the names
        /// of the actions whose call returned true. A table column is addressed as table name, a
        /// dot, then column name, so "Items" and "Qty" give "Items.Qty". A null action list gives
        /// an empty list, never null.
        /// </summary>
        private IList<string> ClearControlMappingsInNormalFormActions(IEnumerable<FormAction> formActions, string controlName, string controlId, bool isDelete, bool isTableColumn, string tableControlName)
        {
            List<string> actionNames = new List<string>();
            if (formActions == null)
            {
                return actionNames;
            }

            foreach (FormAction formAction in formActions)
            {
                if (formAction != null)
                {
                    if (formAction.ClearControlMappingsInNormalFormAction(isTableColumn ? tableControlName + "." + controlName : controlName, controlId, isDelete))
                    {
                        actionNames.Add(formAction.Identity.Name);
                    }
                }
            }

            return actionNames;
        }

        /// <summary>
        /// A Helper method to check for Regeneration Settings for Verification/Classification for a Table Field's column
        /// </summary>
        /// <param name="column">Column of Table CaptureField</param>
        /// <param name="tableControlColumns">Table Control Columns to verify against</param>
        /// <returns>Status of Column</returns>
        private RegenerationFieldStatus GetRegenerationFieldStatusForTableColumn(CaptureField column, TableCaptureControlColumnCollection tableControlColumns)
        {
            // A null column counts as Removed, so callers can pass the result of a failed lookup
            // straight in. Columns are matched by id, and an id missing from the control columns
            // counts as Added.
            if (column == null)
            {
                return RegenerationFieldStatus.Removed;
            }

            TableCaptureControlColumn existingTableCaptureControlColumn = tableControlColumns.FirstOrDefault(x => x.Identity.Id == column.Identity.Id);

            if (existingTableCaptureControlColumn == null)
            {
                return RegenerationFieldStatus.Added;
            }

            // The expected style is derived from the field's current type. A title change is
            // checked first, and a style mismatch then turns Renamed into RenamedAndTypeChanged;
            // with the same title, only a style mismatch gives TypeChanged, and otherwise the
            // result is None.
            TableCaptureControlColumnStyle columnStyle = GetColumnControlStyleForColumnFieldType(column.FieldType);

            if (existingTableCaptureControlColumn.Title != column.Name)
            {
                if (existingTableCaptureControlColumn.Style == columnStyle)
                {
                    return RegenerationFieldStatus.Renamed;
                }
                else
                {
                    return RegenerationFieldStatus.RenamedAndTypeChanged;
                }
            }
            else
            {
                if (existingTableCaptureControlColumn.Style != columnStyle)
                {
                    return RegenerationFieldStatus.TypeChanged;
                }
            }

            return RegenerationFieldStatus.None;
        }

        /// <summary>
        /// Classifies a field against an existing form: a null field is Removed, and an id without
        /// a control is Added. Otherwise name and control type are compared the same way as for
        /// table columns.
        /// </summary>
        private RegenerationFieldStatus GetRegenerationFieldStatus(CaptureField field, Form existingForm)
        {
            if (field == null)
            {
                return RegenerationFieldStatus.Removed;
            }
            FormControl formControl = existingForm.GetFormControlUsingId(field.Identity.Id);
            // On scan forms every field is expected to appear as a placeholder control, whatever
            // its field type; other form types map the field type to its capture control type.
            FormControlType captureControlType = existingForm.FormType == FormType.Scan ? FormControlType.FieldPlaceholderControl : GetFormControlTypeForCaptureFieldType(field.FieldType);
            if (formControl == null)
            {
                return RegenerationFieldStatus.Added;
            }
            else
            {
                // A rename on a scan form is always reported as plain Renamed, even if the control
                // type differs. A scan-form control that keeps its name but is not a placeholder
                // still reports TypeChanged below.
                if (formControl.Name != field.Name)
                {
                    RegenerationFieldStatus retVal = RegenerationFieldStatus.Renamed;

                    if (formControl.ControlType != captureControlType && existingForm.FormType != FormType.Scan)
                    {
                        retVal = RegenerationFieldStatus.RenamedAndTypeChanged;
                    }

                    return retVal;
                }
                else if (formControl.ControlType != captureControlType)
                {
                    return RegenerationFieldStatus.TypeChanged;
                }
            }

            return RegenerationFieldStatus.None;
        }
    }
}
