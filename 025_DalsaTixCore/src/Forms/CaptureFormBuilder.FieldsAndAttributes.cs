/*
 * Regenerates parts of a capture form from capture field definitions. Table column titles are
 * chosen from each field's regeneration status; when a column is both renamed and changes type,
 * its mappings in non-capture form actions are cleared and a warning is added to the regeneration
 * result. Document and folder process variables are expanded into flat variable summaries, one for
 * each field of their looked-up type plus one for each field attribute, with capture field types
 * mapped to variable types. Helpers build parameters and members, make capture controls read-only,
 * wire verification actions onto OnChange and OnFocusLoss events, remove controls from cells and
 * read label widths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Client;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Forms
{
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Handling changes to the column name and actions that reference this control.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="form"></param>
        /// <param name="newColumn"></param>
        private void UpdateColumnNameAndActions(CaptureField column, Form form, TableCaptureControlColumn newColumn, TableCaptureControl table)
        {
            // The current column with the same identity id as the capture field; the Renamed,
            // None, TypeChanged and RenamedAndTypeChanged cases read its Title, so they expect a
            // match to exist.
            var existingColumn = table.Columns.FirstOrDefault(x => x.Identity.Id == column.Identity.Id);
            // The status comes from comparing the field with the table's current columns. The
            // switch only decides the new column's Title: an existing title is kept when only the
            // name or only the type changed, and the field name is used for added columns and for
            // columns that were both renamed and retyped.
            switch (this.GetRegenerationFieldStatusForTableColumn(column, table.Columns))
            {
                case RegenerationFieldStatus.Renamed:
                    newColumn.Title = existingColumn.Title;
                    break;
                // A column new to the table has no earlier title, so the capture field's name
                // becomes its title.
                case RegenerationFieldStatus.Added:
                    newColumn.Title = column.Name;
                    break;
                case RegenerationFieldStatus.None:
                    // no change
                    newColumn.Title = existingColumn.Title;
                    break;
                // Both name and type changed, so the old title is not reused; mappings that point
                // at the old column are cleared as well.
                case RegenerationFieldStatus.RenamedAndTypeChanged:
                    newColumn.Title = column.Name;
                    // Only non-capture actions are passed, with isTableColumn true so the warning
                    // names the column as table.column. The title set on the previous line is
                    // passed as the new name, so that assignment has to come first.
                    ClearControlMappingsInNormalFormActions(form.Actions.Where(x => !x.IsCapture), RegenerationFieldStatus.RenamedAndTypeChanged, existingColumn.Title, existingColumn.Identity.Id, true, table.Name, newColumn.Title);
                    break;
                // Removed leaves newColumn.Title as it is.
                case RegenerationFieldStatus.Removed:
                    break;
                case RegenerationFieldStatus.TypeChanged:
                    newColumn.Title = existingColumn.Title;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For the Normal form actions clear off the mappings to the control, if the control is removed or renamed/control type is changed.
        /// </summary>
        /// <param name="formActions"></param>
        /// <param name="fieldStatus"></param>
        /// <param name="existingControlName"></param>
        /// <param name="existingControlId"></param>
        /// <param name="isTableColumn"></param>
        /// <param name="tableControlName"></param>
        /// <param name="newControlName"></param>
        private void ClearControlMappingsInNormalFormActions(IEnumerable<FormAction> formActions, RegenerationFieldStatus fieldStatus, string existingControlName, string existingControlId, bool isTableColumn, string tableControlName, string newControlName = null)
        {
            // The overload with the removed flag clears mappings to the control and returns the
            // names of the actions it touched; the flag is true only for the Removed status.
            IList<String> actionNames = new List<String>();
            actionNames = this.ClearControlMappingsInNormalFormActions(formActions, existingControlName, existingControlId, fieldStatus == RegenerationFieldStatus.Removed, isTableColumn, tableControlName);
            // When no action referred to the control, no warning is recorded.
            if (actionNames.Count > 0)
            {
                // Only the Removed and RenamedAndTypeChanged statuses fill this in; for any other
                // status the string stays empty and that value is what gets added to the warnings.
                string strWarning = string.Empty;
                // The action names are sorted with the default string comparer and joined with ",
                // ", for example "Save" and "Load" become "Load, Save". Aggregate has no seed, so
                // it depends on the Count check above to have at least one name. For a table
                // column the control is written as table.column, such as "Orders.Amount".
                if (fieldStatus == RegenerationFieldStatus.Removed)
                {
                    // removed case
                    strWarning = Strings.GetString(isTableColumn ? StringName.ControlMappingsRemovedOnTableColumn_Message : StringName.ControlMappingsRemoved_Message,
                    isTableColumn ? tableControlName + "." + existingControlName : existingControlName , actionNames.OrderBy(x => x).Aggregate((aggregate, current) => aggregate = aggregate + ", " + current));
                }
                else
                {
                    // This message takes three values: the old name, the new name (both prefixed
                    // with the table name for columns) and the joined action list.
                    if (fieldStatus == RegenerationFieldStatus.RenamedAndTypeChanged)
                    {
                        // control renamed and control type changed case
                        strWarning = Strings.GetString(isTableColumn ? StringName.ControlMappingsClearedOnTableColumn_Message : StringName.ControlMappingsCleared_Message,
                        isTableColumn ? tableControlName + "." + existingControlName : existingControlName, isTableColumn ? tableControlName + "." + newControlName : newControlName, actionNames.OrderBy(x => x).Aggregate((aggregate, current) => aggregate = aggregate + ", " + current));
                    }
                }
                // Warnings go into the regeneration result held by the base builder.
                base.RegenerateFormsResult.Warnings.Add(strWarning);
            }
        }
        /// <summary>
        /// Get the Column Style based on the Capture FieldType.
        /// As the Column control style is supported for text, memo, date, boolean & combobox control.
        /// if style is not set for any columns, huge amount of conidtional statements are to be processed, due to the this. 
        /// </summary>
        /// <param name="captureFieldType"></param>
        private TableCaptureControlColumnStyle GetColumnControlStyleForColumnFieldType(CaptureFieldType captureFieldType)
        {
            // YesNoText is shown as a combo box. Numeric and every other type not listed fall back
            // to the Text style, so a column always receives some style.
            switch (captureFieldType)
            {
                case CaptureFieldType.Boolean:
                    {
                        return TableCaptureControlColumnStyle.Boolean;
                    }
                case CaptureFieldType.Text:
                    {
                        return TableCaptureControlColumnStyle.Text;
                    }
                case CaptureFieldType.YesNoText:
                    {
                        return TableCaptureControlColumnStyle.ComboBox;
                    }
                case CaptureFieldType.Date:
                    {
                        return TableCaptureControlColumnStyle.Date;
                    }
                case CaptureFieldType.Memo:
                    {
                        return TableCaptureControlColumnStyle.Memo;
                    }
                default:
                    {
                        // For simplicity lets assume style as text for the other unsupported controls
                        return TableCaptureControlColumnStyle.Text;
                    }
            }
        }

        /// <summary>
        /// Works in two passes. The first collects a document type identity from each document
        /// variable whose value deserializes and names a type, so that one batched lookup can be
        /// made. The second expands each variable against the lookup result. The method returns
        /// null when there are no document variables, and an empty collection when such variables
        /// exist but no type could be resolved.
        /// </summary>
        private VariableSummaryCollection GetDocumentTypeFieldsAndAttributes(VariableCollection processVariables)
        {
            // Stays null when the process has no document variables, so callers get null rather
            // than an empty collection in that case.
            VariableSummaryCollection variableSummary = null;
            ClientReader clientReader = new ClientReader();
            CaptureConfigurationReader captureReader = new CaptureConfigurationReader();

            var documentVariables = processVariables.Where(document => document.VariableType == VariableType.Document);
            if (documentVariables.Count() > 0)
            {
                variableSummary = new VariableSummaryCollection();
                VariableCollection variables = new VariableCollection();
                DocumentTypeIdentityCollection documentTypeCol = new DocumentTypeIdentityCollection();
                // Every document variable is copied for the second pass, including those with
                // empty values; the second pass skips those again.
                foreach (Variable documentVariable in documentVariables)
                {
                    variables.Add(documentVariable);
                    // The variable's value holds a serialized DocumentVariableValue; null or
                    // whitespace values contribute no type identity.
                    if (documentVariable.Value != null && !string.IsNullOrWhiteSpace(documentVariable.Value.ToString()))
                    {
                        DocumentVariableValue documentDetois = (DocumentVariableValue)DeSerialize(documentVariable.Value.ToString(), typeof(DocumentVariableValue));
                        if (documentDetois != null && !string.IsNullOrEmpty(documentDetois.DocumentType))
                        {
                            // Repeated type ids are not merged here; each variable adds its own
                            // identity to the request.
                            DocumentTypeIdentity docType = new DocumentTypeIdentity();
                            docType.Id = documentDetois.DocumentType;
                            documentTypeCol.Add(docType);
                        }
                    }
                }

                if (documentTypeCol.Count > 0)
                {
                    // One lookup for all collected identities; a null or empty result means no
                    // summaries are added.
                    DocumentTypeSummary2Collection documentTypes = clientReader.GetDocumentTypes2(documentTypeCol);
                    if (documentTypes != null && documentTypes.Count > 0)
                    {
                        foreach (Variable documentVariable in variables)
                        {
                            if (documentVariable.Value == null || string.IsNullOrWhiteSpace(documentVariable.Value.ToString()))
                            {
                                continue;
                            }

                            DocumentVariableValue documentDetails = new DocumentVariableValue();

                            // The value is deserialized a second time here because the first pass
                            // kept only the type identity.
                            documentDetails = (DocumentVariableValue)DeSerialize(documentVariable.Value.ToString(), documentDetails.GetType());
                            if (documentDetails == null)
                            {
                                continue;
                            }

                            // Matches the type summary by ordinal comparison of its Id with the
                            // variable's DocumentType; a variable whose type is missing from the
                            // result adds nothing.
                            var documentTypeSummaryResult = documentTypes.FirstOrDefault(item => item.Id.Equals(documentDetails.DocumentType, StringComparison.Ordinal));

                            // Types without field groups add nothing for this variable.
                            if (documentTypeSummaryResult != null && documentTypeSummaryResult.FieldGroups != null)
                            {
                                foreach (var fieldGroup in documentTypeSummaryResult.FieldGroups)
                                {
                                    foreach (var field in fieldGroup.Fields)
                                    {
                                        VariableSummary variableField = new VariableSummary();
                                        VariableIdentity variableFieldIdentity = new VariableIdentity();

                                        // Ids are joined with "_" and names with ".". For example,
                                        // variable id "V1" and field id "F7" give "V1_F7", and
                                        // variable name "Invoice" with field display name "Total"
                                        // gives "Invoice.Total".
                                        variableFieldIdentity.Id = documentVariable.Identity.Id + "_" + field.Identity.Id;
                                        variableFieldIdentity.Name = documentVariable.Identity.Name + "." + field.DisplayName;

                                        variableField.VariableType = ConvertToVariableFromCaptureFieldType(field.FieldType);

                                        variableField.Identity = variableFieldIdentity;

                                        variableSummary.Add(variableField);

                                        //Add Document type fieldAttributes
                                        FieldAttributeCollection attrCollection = captureReader.GetDocumentTypeFieldAttributes();

                                        if (attrCollection != null && attrCollection.Count > 0)
                                        {
                                            foreach (FieldAttribute fieldAttribute in attrCollection)
                                            {
                                                VariableSummary varAttribute = new VariableSummary();
                                                VariableIdentity varAttributeIdentity = new VariableIdentity();

                                                // Attribute entries extend the field's id and name.
                                                // Continuing the example, attribute id "A2" named
                                                // "Status" gives "V1_F7_A2" and
                                                // "Invoice.Total.Status". Each field entry is
                                                // followed directly by its attribute entries.
                                                varAttributeIdentity.Id = variableFieldIdentity.Id + "_" + fieldAttribute.Id;
                                                varAttributeIdentity.Name = variableFieldIdentity.Name + "." + fieldAttribute.Name;

                                                varAttribute.VariableType = ConvertToVariableFromCaptureFieldType(fieldAttribute.AttributeType);

                                                varAttribute.Identity = varAttributeIdentity;

                                                variableSummary.Add(varAttribute);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return variableSummary;
        }

        /// <summary>
        /// Mirrors the document variant for folder variables: a first pass collects folder type
        /// identities, GetFolderTypes looks them up in one call, and a second pass adds one summary
        /// for each field and for each folder field attribute. It returns null when there are no
        /// folder variables.
        /// </summary>
        private VariableSummaryCollection GetFolderTypeFieldsAndAttributes(VariableCollection processVariables)
        {
            VariableSummaryCollection variableSummary = null;
            ClientReader clientReader = new ClientReader();
            CaptureConfigurationReader captureReader = new CaptureConfigurationReader();

            var folderVariables = processVariables.Where(folder => folder.VariableType == VariableType.Folder);
            if (folderVariables.Count() > 0)
            {
                variableSummary = new VariableSummaryCollection();
                VariableCollection variables = new VariableCollection();
                FolderTypeIdentityCollection folderTypeCol = new FolderTypeIdentityCollection();
                foreach (Variable folderVariable in folderVariables)
                {
                    variables.Add(folderVariable);
                    if (folderVariable.Value != null && !string.IsNullOrWhiteSpace(folderVariable.Value.ToString()))
                    {
                        // Null or whitespace values and values without a FolderType add no
                        // identity.
                        FolderVariableValue folderDetois = (FolderVariableValue)DeSerialize(folderVariable.Value.ToString(), typeof(FolderVariableValue));
                        if (folderDetois != null && !string.IsNullOrEmpty(folderDetois.FolderType))
                        {
                            FolderTypeIdentity folderType = new FolderTypeIdentity();
                            folderType.Id = folderDetois.FolderType;
                            folderTypeCol.Add(folderType);
                        }
                    }
                }

                if (folderTypeCol.Count > 0)
                {
                    FolderTypeSummary2Collection folderTypes = clientReader.GetFolderTypes(folderTypeCol);
                    if (folderTypes != null && folderTypes.Count > 0)
                    {
                        foreach (Variable folderVariable in variables)
                        {
                            if (folderVariable.Value == null || string.IsNullOrWhiteSpace(folderVariable.Value.ToString()))
                            {
                                continue;
                            }

                            FolderVariableValue folderDetails = new FolderVariableValue();

                            folderDetails = (FolderVariableValue)DeSerialize(folderVariable.Value.ToString(), folderDetails.GetType());
                            if (folderDetails == null)
                            {
                                continue;
                            }

                            // Ordinal match on the folder type id; variables whose type was not
                            // returned add nothing.
                            var folderTypeSummaryResult = folderTypes.FirstOrDefault(item => item.Id.Equals(folderDetails.FolderType, StringComparison.Ordinal));

                            if (folderTypeSummaryResult != null && folderTypeSummaryResult.FieldGroups != null)
                            {
                                foreach (var fieldGroup in folderTypeSummaryResult.FieldGroups)
                                {
                                    foreach (var field in fieldGroup.Fields)
                                    {
                                        VariableSummary variableField = new VariableSummary();
                                        VariableIdentity variableFieldIdentity = new VariableIdentity();

                                        // Same scheme as for documents: "_" joins ids and "."
                                        // joins names, for example "F1_X3" and "Case.Owner".
                                        variableFieldIdentity.Id = folderVariable.Identity.Id + "_" + field.Identity.Id;
                                        variableFieldIdentity.Name = folderVariable.Identity.Name + "." + field.DisplayName;

                                        variableField.VariableType = ConvertToVariableFromCaptureFieldType(field.FieldType);

                                        variableField.Identity = variableFieldIdentity;

                                        variableSummary.Add(variableField);

                                        //Add Folder type fieldAttributes
                                        FieldAttributeCollection attrCollection = captureReader.GetFolderTypeFieldAttributes();

                                        if (attrCollection != null && attrCollection.Count > 0)
                                        {
                                            foreach (FieldAttribute fieldAttribute in attrCollection)
                                            {
                                                VariableSummary varAttribute = new VariableSummary();
                                                VariableIdentity varAttributeIdentity = new VariableIdentity();

                                                // Attribute id and name extend the field's id and
                                                // name, giving three-part values such as "F1_X3_A2".
                                                varAttributeIdentity.Id = variableFieldIdentity.Id + "_" + fieldAttribute.Id;
                                                varAttributeIdentity.Name = variableFieldIdentity.Name + "." + fieldAttribute.Name;

                                                varAttribute.VariableType = ConvertToVariableFromCaptureFieldType(fieldAttribute.AttributeType);

                                                varAttribute.Identity = varAttributeIdentity;

                                                variableSummary.Add(varAttribute);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return variableSummary;
        }

        /// <summary>
        /// Convert to variable type from capture type
        /// </summary>
        /// <param name="captureFieldType"></param>
        /// <returns></returns>
        private VariableType ConvertToVariableFromCaptureFieldType(CaptureFieldType captureFieldType)
        {
            // Memo and Text both become Text, Numeric becomes Decimal and YesNoText becomes
            // TriState. Any type not listed also becomes Text, so the method always returns a
            // usable type.
            VariableType retVariableType = VariableType.Text;

            switch (captureFieldType)
            {
                case CaptureFieldType.Memo:
                case CaptureFieldType.Text: retVariableType = VariableType.Text; break;
                case CaptureFieldType.Boolean: retVariableType = VariableType.Boolean; break;
                case CaptureFieldType.YesNoText: retVariableType = VariableType.TriState; break;
                case CaptureFieldType.Date: retVariableType = VariableType.Date; break;
                case CaptureFieldType.Numeric: retVariableType = VariableType.Decimal; break;
                default: retVariableType = VariableType.Text; break;
            }

            return retVariableType;
        }

        /// <summary>
        /// Update the variables based on the existing variables
        /// </summary>
        /// <param name="variables"></param>
        /// <param name="variable"></param>
        private void UpdateVariable(VariableCollection variables, Variable variable)
        {
            // Nothing happens when the collection is null or has no variable with the same
            // identity id.
            if (variables != null)
            {
                Variable existingVariable = variables.FirstOrDefault(x => x.Identity.Id == variable.Identity.Id);

                if (existingVariable != null)
                {
                    // The matching instance in the collection is changed in place; only its type,
                    // display name and name are copied, and its other properties keep their
                    // values.
                    existingVariable.VariableType = variable.VariableType;
                    existingVariable.Identity.DisplayName = variable.Identity.DisplayName;
                    existingVariable.Identity.Name = variable.Identity.Name;
                }
            }
        }

        private Parameter CreateParameter(string direction, string source, string field, string fieldType, string name)
        {
            // Sets the five given values and gives the remaining string members empty values, with
            // Selection false.
            Parameter parameter = new Parameter();
            parameter.Direction = direction;
            parameter.Source = source;
            parameter.Field = field;
            parameter.DataType = fieldType;
            parameter.Name = name;
            

            //members with default values
            parameter.PrelimDataType = string.Empty;
            parameter.Value = string.Empty;
            parameter.PrelimDataType = string.Empty;
            parameter.SubfieldSource = string.Empty;
            parameter.Subfield = string.Empty;
            parameter.Selection = false;
            return parameter;
        }

        private Member CreateMember(string name, string source, string type, string value, string field)
        {
            // Copies the arguments onto a new Member; the type argument goes to MemberType.
            Member member = new Member();
            member.Name = name;
            member.Source = source;
            member.MemberType = type;
            member.Value = value;
            member.Field = field;
            return member;
        }

        private void SetReadOnly<T>(T model, bool value)
        {
            // Only these three capture control types have their ReadOnly set; any other model is
            // left unchanged without error.
            if (model is CheckBoxCaptureControl)
            {
                (model as CheckBoxCaptureControl).ReadOnly = value;
            }
            else if (model is ComboBoxCaptureControl)
            {
                (model as ComboBoxCaptureControl).ReadOnly = value;
            }
            else if (model is TextFieldCaptureControl)
            {
                (model as TextFieldCaptureControl).ReadOnly = value;
            }
        }

        /// <summary>
        /// Suppresses the code-analysis rule about unused locals for this method.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "existingControl", Justification = "It is reference type variable. Updating the value here will reflects")]
        private void CreateVerificationEvents<T>(Form form, T model, CaptureField field)
        {
            // Models that are not form controls get no events and no actions.
            FormControl formControl = model as FormControl;
            if (formControl == null)
            {
                return;
            }

            //Add properties and events events to fire for verification panel
            CreateVerificationEvents(formControl.FormControlEvents);

            // Only verification display fields are locked. VerifyNoValueChange makes the control
            // read-only. VerifyWithLockToValue makes it read-only only when CanChangeFieldValue is
            // true, and leaves ReadOnly as it is otherwise. Other modes do not change ReadOnly.
            if (field.Verification.IsVerificationDisplayField)
            {
                switch (field.Verification.VerificationMode)
                {
                    case CaptureFieldVerificationMode.VerifyWithLockToValue:
                        if (!field.Verification.CanChangeFieldValue)
                        {
                            break;
                        }

                        // Intentional fallthrough if can change field value, then handled at command center
                        goto case CaptureFieldVerificationMode.VerifyNoValueChange;
                    case CaptureFieldVerificationMode.VerifyNoValueChange:
                        this.SetReadOnly(model, true);
                        break;
                }

                // can't delete field... should stay in column
                formControl.CannotDelete = true;
            }

            // The verify-field action is added to the form as a Normal action. The post-validation
            // updates action is not added to the form; only its identity is used below.
            CommonInfo info = GetCommonInfo(form);
            //Adding dotNetAction for verifyField            
            DotNetAction verifyFieldAction = CreateVerifyFieldAction(formControl, info);
            form.Actions.Add(form, verifyFieldAction, FormActionType.Normal);

            DotNetAction verifyControlAction = CreateGetPostValidationUpdatesAction(formControl, true, info);

            //Add the new action to the onchange and onfocusloss events
            FormActionSummary verifyFieldActionSummary = new FormActionSummary();
            verifyFieldActionSummary.Identity = verifyFieldAction.Identity;

            FormActionSummary getPostValidationUpdatesActionSummary = new FormActionSummary();
            getPostValidationUpdatesActionSummary.Identity = verifyControlAction.Identity;

            // Add actions
            foreach (FormEvent formEvent in formControl.FormControlEvents)
            {
                // The earlier call made sure both OnChange and OnFocusLoss exist. On each of them
                // the verify-field summary is added or replaced and any summary with the
                // post-validation action's identity is removed. Other event types are not touched.
                switch (formEvent.EventType)
                {
                    case FormEventType.OnChange:
                    case FormEventType.OnFocusLoss:
                        formEvent.Actions.AddOrReplace(formEvent, verifyFieldActionSummary);
                        formEvent.Actions.Remove(formEvent, getPostValidationUpdatesActionSummary);
                        break;
                }
            }
        }

        /// <summary>
        /// Create verification events
        /// </summary>
        /// <param name="formControlEvents"></param>
        private void CreateVerificationEvents(FormEventCollection formControlEvents)
        {
            // Both events start with empty action collections. Each is added only when the control
            // has no event of that type, so events that already exist keep their actions and
            // repeated calls add nothing.
            FormEvent OnChanged = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnChange
            };

            FormEvent OnFocusLoss = new FormEvent()
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.OnFocusLoss
            };

            if (formControlEvents.All(x => x.EventType != FormEventType.OnChange))
            {
                formControlEvents.Add(OnChanged);
            }

            if (formControlEvents.All(x => x.EventType != FormEventType.OnFocusLoss))
            {
                formControlEvents.Add(OnFocusLoss);
            }
        }

        /// <summary>
        /// Returns the position the control had so the caller can insert a replacement in the same
        /// slot; for example, removing B from [A, B, C] returns 1 and leaves [A, C]. A null control
        /// returns the index passed in unchanged, and a control not in the cell returns -1 with
        /// nothing removed.
        /// </summary>
        private int RemoveOldControl(Cell cell, FormControl control, int index)
        {
            if (control != null)
            {
                index = cell.CellControls.FindIndex(x => x.Id == control.Id);

                if (index >= 0)
                {
                    cell.CellControls.RemoveAt(index);
                }
            }

            return index;
        }

        /// <summary>
        /// Get control label width for the controls which has controls like combobox,checkbox.This is implemented because combo and check box control has different controls like binding.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private double getControlLabelwidth(FormControl control)
        {
            // Combo box and check box controls are checked first. Any other control is cast to
            // TextFieldCaptureControl, so the control must be one of these three types or the cast
            // raises InvalidCastException.
            if (control is ComboBoxCaptureControl)
            {
                return ((ComboBoxCaptureControl)control).Label.Width;
            }
            else if (control is CheckBoxCaptureControl)
            {
                return ((CheckBoxCaptureControl)control).Label.Width;
            }
            else
            {
                return ((TextFieldCaptureControl)control).Label.Width;
            }
        }
    }
}
