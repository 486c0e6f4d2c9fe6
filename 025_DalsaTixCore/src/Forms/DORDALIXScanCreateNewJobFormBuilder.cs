using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using FormControlOrientation = DalsaTix.Core.Model.Enumerations.FormCellOrientation;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Represents a form builder for handling DORDALIX ScanCreateNewJob forms
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability", 
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "needed")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "DORDALIX",
        Justification = "This is ok")]
    public class DORDALIXScanCreateNewJobFormBuilder : DeviceFormBuilder
    {
        #region Fields

        private BuildScanCNJFormData buildFormData;

        #endregion

        #region ctors

        /// <summary>
        /// Initializes a new instance of the DORDALIXScanCreateNewJobFormBuilder class.
        /// </summary>
        /// <param name="buildFormData">Capture build form data</param>
        public DORDALIXScanCreateNewJobFormBuilder(BuildFormData buildFormData)
        {
            // The as-cast leaves buildFormData null when the argument is any other BuildFormData
            // type. GenerateForm then returns an empty collection instead of throwing.
            this.buildFormData = buildFormData as BuildScanCNJFormData;
        }

        #endregion

        #region Override properties

        /// <summary>
        /// Gets the policy assembly name
        /// </summary>
        protected override string DotNetAssemblyName
        {
            get
            {
                return "TaldeRo.Sdk, Version=1.0.0.0, Culture=neutral, PublicKeyToken=d86c87abe4a71948";
            }
        }

        /// <summary>
        /// Gets the assembly load location
        /// </summary>
        protected override AssemblyLocation DotNetAssemblyLoadType
        {
            get
            {
                // The assembly named above is resolved only from the global assembly cache.
                return AssemblyLocation.GacOnly;
            }
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Generates Galtarix Forwarder Services Forms for capture processes
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <returns>Resulting Galtarix Forwarder Services Form</returns>
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            BuildFormResultCollection buildFormResultCollection = new BuildFormResultCollection();

            // With no usable build data, no forms are built and an empty collection is returned.
            if (buildFormData != null)
            {
                foreach (ProcessSummary process in buildFormData.Processes)
                {
                    BuildFormResult buildFormResult = new BuildFormResult();

                    CaptureDORDALIXScanCNJForm form = new CaptureDORDALIXScanCNJForm();
                    // The form uses relative heights, and mandatory fields are marked with an
                    // asterisk.
                    form.UseRelativeHeight = true;
                    form.ShowMandatoryAsterisk = true;

                    if (!process.CaptureEnabled)
                    {
                        string error =
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.GetString(StringName.DocumentTypeGenerationErrorCaptureNotEnabledFormat),
                                process.Identity.Name);
                        buildFormResult.ErrorMessage = error;

                        // Every failing process adds its own result with ErrorMessage set, then
                        // moves to the next process without building or saving a form.
                        buildFormResultCollection.Add(buildFormResult);
                        continue;
                    }

                    ProcessCaptureSettings processCaptureSettings = GetProcessCaptureSettings(sessionId, process.Identity);
                    // The classification group version is forced to 0 before UpdateDORDALIXFormProps
                    // copies this identity onto the form. The saved form therefore always carries
                    // version 0 for its classification group.
                    processCaptureSettings.ClassificationGroup.Version = 0;

                    SetFormNameAndCategory(form, buildFormData);

                    ProcessInitialization processInitialization =
                        CaptureFormVariableHelper.GetProcessInitVariables(sessionId, process.Identity);

                    if (DoInitializationVariablesContainDocumentOrFolder(processInitialization))
                    {
                        DocumentTypeIdentity documentType =
                            CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitialization);
                        FolderTypeIdentity folderType =
                            CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitialization);

                        // A name already present on the form is kept. Otherwise the name is the
                        // process name, an underscore and the localized default form name, with
                        // illegal characters removed. For process "Invoices" the name would be
                        // "Invoices_" followed by that default.
                        if (string.IsNullOrEmpty(form.FormIdentity.Name))
                        {
                            form.FormIdentity.Name =
                                FormConstants.RemoveIllegalCharacters(
                                    process.Identity.Name + "_" + Strings.GetString(StringName.ScanDefaultCreateNewJobFormName),
                                    false);
                        }

                        // cache form name, used for renaming the form action
                        string formName = form.FormIdentity.Name;

                        this.SetFormDefaults(form, sessionId);

                        // This runs after SetFormDefaults. Any property that both calls set ends
                        // up with the value from UpdateDORDALIXFormProps.
                        this.UpdateDORDALIXFormProps(form, process.Identity.Id, folderType, documentType, processCaptureSettings.ClassificationGroup);
                        this.AddFormColumn(form);
                        this.BuildScanCNJForm(process, form, processInitialization, false, formName, folderType, documentType, processCaptureSettings);
                        // Only processes that reach this point are saved. They add no entry to the
                        // result collection, so the returned collection holds only failures.
                        this.SaveForm(sessionId, buildFormData.BuildAndRelease, form);
                    }
                    else
                    {
                        string error =
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.GetString(StringName.DocumentTypeGenerationErrorVariablesNotMappedFormat) + "\n\n",
                                process.Identity.Name);
                        buildFormResult.ErrorMessage = error;

                        buildFormResultCollection.Add(buildFormResult);
                    }
                }
            }

            return buildFormResultCollection;
        }

        /// <summary>
        /// Generates form for already created Scan forms
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="form">Form to be regenrated</param>
        /// <param name="regenerateFormOptions">Options for regenerating the form</param>
        /// <returns>Result of Form Regeneration</returns>
        public override RegenerateFormsResult RegenerateForm(
            string sessionId,
            Model.Forms.Form form,
            RegenerateFormOptions regenerateFormOptions)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // The identity is copied before the form is rebuilt. Line 234 uses this copy to record
            // where the regenerated form came from.
            var copyForm = new FormIdentity() { Id = form.FormIdentity.Id, Name = form.FormIdentity.Name, Version = form.FormIdentity.Version };
            string formName = form.FormIdentity.Name;

            var errors = new StringCollection();

            CaptureDORDALIXScanCNJForm scanForm = form as CaptureDORDALIXScanCNJForm;
            // This replaces any build data held from the constructor. Later calls on this instance
            // see the new object.
            buildFormData = new BuildScanCNJFormData();
            // The process is looked up through the id saved in the form's generation settings. The
            // form passed in must therefore be a CaptureDORDALIXScanCNJForm. For any other type
            // scanForm is null and this line throws.
            ProcessSummary process = new Processes.ProcessReader().GetProcessSummary(new ProcessIdentity() { Id = scanForm.FormGenerationSettings.Identity.Id }, true, false);
            buildFormData.BuildAndRelease = true;

            if (buildFormData != null)
            {
                if (!process.CaptureEnabled)
                {
                    string error =
                           string.Format(
                               CultureInfo.CurrentCulture,
                               Strings.GetString(StringName.DocumentTypeGenerationErrorCaptureNotEnabledFormat),
                               process.Identity.Name);
                    errors.Add(error);
                }

                ProcessCaptureSettings processCaptureSettings = GetProcessCaptureSettings(sessionId, process.Identity);
                processCaptureSettings.ClassificationGroup.Version = 0;

                ProcessInitialization processInitialization =
                    CaptureFormVariableHelper.GetProcessInitVariables(sessionId, process.Identity);

                if (DoInitializationVariablesContainDocumentOrFolder(processInitialization))
                {
                    DocumentTypeIdentity documentType =
                        CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitialization);
                    FolderTypeIdentity folderType =
                        CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitialization);

                    UpdateFormUsingRegenerateOptions(scanForm, regenerateFormOptions);

                    // When the start variables name a folder type, its field groups are used and
                    // the document type is ignored. The document type is used only when there is
                    // no folder type.
                    FieldGroupCollection fieldGroups =
                        (folderType != null
                        ? GetFolderType(sessionId, folderType).FieldGroups
                        : GetDocumentType(sessionId, documentType, true).FieldGroups);

                    // When a field name clashes with one already on the form, this returns before
                    // anything is saved. Options already applied at line 217 remain only on the
                    // in-memory form.
                    if (CheckIfFieldNameAlreadyExistsInForm(form, fieldGroups))
                    {
                        return RegenerateFormsResult;
                    }

                    this.UpdateDORDALIXFormProps(scanForm, process.Identity.Id, folderType, documentType, processCaptureSettings.ClassificationGroup);
                    this.AddFormColumn(form);
                    this.BuildScanCNJForm(process, scanForm, processInitialization, true, formName, folderType, documentType, processCaptureSettings);

                    // update source form identity
                    scanForm.SourceFormIdentity = copyForm;
                    scanForm.IsRegenerateForm = true;

                    // Whether the regenerated form is released follows the caller's options.
                    // GenerateForm instead uses BuildAndRelease from the build data.
                    SaveForm(sessionId, regenerateFormOptions.Release, scanForm);
                }
                else
                {
                    string error =
                           string.Format(
                               CultureInfo.CurrentCulture,
                               Strings.GetString(StringName.DocumentTypeGenerationErrorVariablesNotMappedFormat) + "\n\n",
                               process.Identity.Name);
                    errors.Add(error);
                }
            }

            return RegenerateFormsResult;
        }

        /// <summary>
        /// Gets the corresponding policy form control type for the capture field type.
        /// </summary>
        /// <param name="captureFieldType">Capture field type.</param>
        /// <returns>The form control type.</returns>
        protected override FormControlType GetFormControlTypeForCaptureFieldType(CaptureFieldType captureFieldType)
        {
            // Any capture field type not listed falls back to a DORDALIX text control. Decimal is the
            // only type that gets a combo box, which matches the base mapping below.
            FormControlType controlType = FormControlType.DordalixText;
            switch (captureFieldType)
            {
                case CaptureFieldType.Decimal:
                    controlType = FormControlType.DordalixComboBox;
                    break;

                case CaptureFieldType.DateTime:
                case CaptureFieldType.Integer:
                case CaptureFieldType.Text:
                    controlType = FormControlType.DordalixText;
                    break;
            }

            return controlType;
        }

        /// <summary>
        /// Gets the base form control type for a capture field
        /// </summary>
        /// <param name="fieldType">Capture field type</param>
        /// <returns>Form control type</returns>
        protected override FormControlType GetBaseControlTypeForCaptureFieldType(CaptureFieldType fieldType)
        {
            switch (fieldType)
            {
                case CaptureFieldType.DateTime:
                case CaptureFieldType.Integer:
                case CaptureFieldType.Text:
                    return FormControlType.TextBox;
                case CaptureFieldType.Decimal:
                    return FormControlType.DropDownList;
                // Undefined makes CreateControlForCaptureField return null and
                // UpdateCaptureFieldControl do nothing for that field.
                default:
                    return FormControlType.Undefined;
            }
        }

        /// <summary>
        /// Gets the base control type for an initialization variable.
        /// </summary>
        /// <param name="variableType">Variable type</param>
        /// <returns>Form control type</returns>
        protected override FormControlType GetBaseControlTypeForVariableType(VariableType variableType)
        {
            // All listed variable types, numeric and boolean included, are entered as plain text.
            // Any other type gets no control.
            switch (variableType)
            {
                case VariableType.String:
                case VariableType.DateTime:
                case VariableType.Integer:
                case VariableType.Boolean:
                case VariableType.Float:
                case VariableType.Double:
                case VariableType.Decimal:
                case VariableType.Currency:
                case VariableType.StringList:
                case VariableType.Byte:
                case VariableType.Long:
                    return FormControlType.TextBox;
                default:
                    return FormControlType.Undefined;
            }
        }

        /// <summary>
        /// Creates a form control for a capture field.
        /// </summary>
        /// <param name="formIdentity">Form identity</param>
        /// <param name="field">Capture field</param>
        /// <returns>FormControl instance</returns>
        protected override FormControl CreateControlForCaptureField(FormIdentity formIdentity, CaptureField field)
        {
            ArgumentValidator.ValidateForNotNull("field", field);

            // Creation goes through the base mapping, so a field type is shown as text only if it
            // maps to TextBox there.
            switch (GetBaseControlTypeForCaptureFieldType(field.FieldType))
            {
                case FormControlType.TextBox:
                    {
                        return CreateTextCaptureField(formIdentity, field);
                    }

                case FormControlType.DropDownList:
                    {
                        return CreateComboBoxCaptureField(formIdentity, field);
                    }
            }

            return null;
        }

        /// <summary>
        /// Updates a capture form control.
        /// </summary>
        /// <param name="formControl">Form control to be updated</param>
        /// <param name="field">Capture field</param>
        protected override void UpdateCaptureFieldControl(FormControl formControl, CaptureField field)
        {
            ArgumentValidator.ValidateForNotNull("field", field);

            switch (GetBaseControlTypeForCaptureFieldType(field.FieldType))
            {
                // The cast assumes the control was created for the same field type by
                // CreateTextCaptureField. A control of another class throws InvalidCastException.
                case FormControlType.TextBox:
                    {
                        ((DordalixTextFieldControl)formControl).FieldName = field.Name;
                        break;
                    }

                case FormControlType.DropDownList:
                    {
                        ((DordalixComboBoxControl)formControl).FieldName = field.Name;
                        break;
                    }
            }
        }

        /// <summary>
        /// Creates a form control for an init variable.
        /// </summary>
        /// <param name="formIdentity">Form identity</param>
        /// <param name="variable">Variable</param>
        /// <returns>FormControl instance</returns>
        protected override FormControl CreateControlForInitVar(FormIdentity formIdentity, JobVariable variable)
        {
            ArgumentValidator.ValidateForNotNull("variable", variable);

            // Only TextBox is handled. For any other base type no control is created and null is
            // returned.
            switch (GetBaseControlTypeForVariableType(variable.VariableType))
            {
                case FormControlType.TextBox:
                    {
                        return CreateTextInitVarControl(formIdentity, variable);
                    }
            }

            return null;
        }

        /// <summary>
        /// Creates an input text field control for case reference.
        /// </summary>
        /// <param name="formIdentity">Form identity</param>
        /// <returns>TextBoxControl instance to represent the control</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        protected override TextBoxControl CreateControlForCaseReference(FormIdentity formIdentity)
        {
            TextBoxControl textControl =
                (TextBoxControl)Model.Factories.FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TextBox, false);

            textControl.Label = CreateLabel(formIdentity, "Case Reference", false);
            // The label width of 150 matches the width used for the capture field controls.
            textControl.Label.Width = 150;
            // Case references longer than 40 characters cannot be typed into this box.
            textControl.MaxLength = 40;

            return textControl;
        }
        
        /// <summary>
        /// Adds a row to the form column
        /// </summary>
        /// <param name="column">Form column</param>
        /// <param name="form">Form</param>
        /// <param name="index">Index</param>
        protected override void AddRow(FormColumn column, Model.Forms.Form form, int index)
        {
            ArgumentValidator.ValidateForNotNull("column", column);
            // The row is added to the given column and placed by the current row count. The form
            // argument is not used.
            this.AddFormRow(column, column.Rows.Count, index);
        }

        /// <summary>
        /// Adds any form actions specific to this form type. 
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="isRegenerate">determines if form needs to be regenerate</param>
        protected override void AddSpecificFormActions(Model.Forms.Form form, bool isRegenerate)
        {
            // nothing special for this form type
        }

        /// <summary>
        /// This will get the Create New Job Form Action Name. 
        /// </summary>
        /// <param name="formName">form name</param>
        /// <returns>Create New Job Form Action Name</returns>
        protected override string GetCreateNewJobActionName(string formName)
        {
            // The action name is the same for every form and does not depend on formName.
            return "DeviceScanCreateNewJobAction";
        }

        /// <summary>
        /// This will build the control cell.
        /// </summary>
        /// <param name="processType">Type of the process</param>
        /// <param name="form">current form</param>
        /// <returns>Cell whic contains the control</returns>
        protected override DalsaTix.Core.Model.Forms.Cell GetControlCell(ProcessType processType, Model.Forms.Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            Cell resultCell;
            // Generic scan and upload processes place their controls in the second row, so the
            // form needs at least two rows there. Other process types use the first row.
            if (processType == ProcessType.GenericScan || processType == ProcessType.GenericUpload)
            {
                resultCell = form.Columns[0].Rows[1].Cells[0];
            }
            else
            {
                resultCell = form.Columns[0].Rows[0].Cells[0];
            }

            resultCell.Orientation = (short)FormControlOrientation.Vertical;
            // The height of 680 matches the form height set in UpdateDORDALIXFormProps, so the control
            // cell fills the form.
            resultCell.Height = 680;
            return resultCell;
        }

        /// <summary>
        /// Gets the return control field value string
        /// </summary>
        /// <param name="control">Control</param>
        /// <returns>Return control field value string</returns>
        protected override string GetReturnMemberFieldForControl(string control)
        {
            // For a control named "Amount" this gives "Amount.Value".
            return control + ".Value";
        }
        #endregion

        #region private methods

        /// <summary>
        /// Creates a text input field for a capture field
        /// </summary>
        /// <param name="formIdentity">Form identity</param>
        /// <param name="field">Capture field</param>
        /// <returns> Instance of the DORDALIX TextField control</returns>
        private DordalixTextFieldControl CreateTextCaptureField(FormIdentity formIdentity, CaptureField field)
        {
            DordalixTextFieldControl textboxControl =
                (DordalixTextFieldControl)
                Model.Factories.FormControlFactory.CreateControl(
                    formIdentity, (short)FormControlType.DordalixText, false);
            // Combo boxes get no margin; only text fields set one.
            textboxControl.Margin = new Margin(2);
            textboxControl.Height = 22;
            textboxControl.Width = 150;
            textboxControl.DisplayIndex = 1;
            textboxControl.ShowLabel = true;
            textboxControl.Font.Name = "Arial";
            textboxControl.Font.Size = 11;
            // The colour is in #AARRGGBB form, here fully opaque black.
            textboxControl.Font.Color = "#FF000000";
            // The control is flagged as generated, not added by hand.
            textboxControl.IsAutoGenerated = true;
            textboxControl.Label = CreateLabel(formIdentity, field.DisplayName, false);
            // The control takes the capture field's id and name. FieldName ties the control to the
            // field when UpdateCaptureFieldControl runs later.
            textboxControl.Id = field.Identity.Id;
            textboxControl.Name = field.Name;
            textboxControl.FieldName = field.Name;

            return textboxControl;
        }

        /// <summary>
        /// Creates a combo box input field for a capture field
        /// </summary>
        /// <param name="formIdentity">Form identity</param>
        /// <param name="field">Capture field</param>
        /// <returns> Instance of the DORDALIX ComboBox control</returns>
        private DordalixComboBoxControl CreateComboBoxCaptureField(FormIdentity formIdentity, CaptureField field)
        {
            DordalixComboBoxControl comboBoxControl =
                (DordalixComboBoxControl)
                Model.Factories.FormControlFactory.CreateControl(formIdentity, (short)FormControlType.DordalixComboBox, false);
            comboBoxControl.Height = 22;
            comboBoxControl.Width = 150;
            comboBoxControl.DisplayIndex = 1;
            comboBoxControl.ShowLabel = true;
            // The combo box starts with an empty item list. No choices are filled in here.
            comboBoxControl.Items = new List<object>();
            comboBoxControl.Font.Name = "Arial";
            comboBoxControl.Font.Size = 11;
            comboBoxControl.Font.Color = "#FF000000";
            comboBoxControl.Label = CreateLabel(formIdentity, field.DisplayName, false);
            comboBoxControl.Id = field.Identity.Id;
            comboBoxControl.Name = field.Name;
            comboBoxControl.FieldName = field.Name;
            comboBoxControl.IsAutoGenerated = true;

            return comboBoxControl;
        }

        /// <summary>
        /// This method will create text box control for InitVar.
        /// </summary>
        /// <param name="formIdentity">form identity</param>
        /// <param name="variable">passed variable</param>
        /// <returns>Created Text box control</returns>
        private TextBoxControl CreateTextInitVarControl(FormIdentity formIdentity, JobVariable variable)
        {
            TextBoxControl textboxControl =
                (TextBoxControl)Model.Factories.FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TextBox, false);
            textboxControl.Label = CreateLabel(formIdentity, variable.DisplayName, false);

            switch (variable.VariableType)
            {
                case VariableType.Boolean:
                case VariableType.Byte:
                case VariableType.Currency:
                case VariableType.Decimal:
                case VariableType.Double:
                case VariableType.Float:
                case VariableType.Integer:
                case VariableType.Long:
                case VariableType.StringList:
                    // Every listed type is set to Visible explicitly. String and DateTime
                    // variables keep whatever state the factory gave them.
                    textboxControl.State = DisplayRuleSetting.Visible.ToString();
                    break;
            }

            return textboxControl;
        }

        /// <summary>
        /// This will update DORDALIX Form Properties. 
        /// </summary>
        /// <param name="form">current form</param>
        /// <param name="processId">Id of the process</param>
        /// <param name="folderType">Folder Type</param>
        /// <param name="docType">Document type</param>
        /// <param name="classificationGroup">Classification group</param>
        private void UpdateDORDALIXFormProps(CaptureDORDALIXScanCNJForm form, string processId, FolderTypeIdentity folderType, DocumentTypeIdentity docType, ClassificationGroupIdentity classificationGroup)
        {
            form.Height = 680;
            // The form refers back to its process through the process id.
            form.CaptureReferenceId = processId;
            // Forms built here are never marked as usable offline.
            form.SupportsOffline = false;
            // The form type decides that this is stored as a DORDALIX scan create-new-job form.
            form.FormType = FormType.DORDALIXScanCreateNewJobForm;
            form.FolderTypeIdentity = folderType;
            form.DocTypeIdentity = docType;
            form.ClassificationGroupIdentity = classificationGroup;
        }
        #endregion
    }
}
