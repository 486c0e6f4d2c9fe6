/*
 * Builds pieces of a capture form: picks an activity queue type from the form type, copies display
 * settings from business-process XML onto activity variables, adds the standard form variables,
 * and creates capture controls and runtime actions with fixed default values. GetCommonInfo
 * returns a CommonInfo with only ActivityType set, and the action creators take a CommonInfo and
 * hand it to parameter-building helpers along with the control. Each action creator fills a new
 * DotNetAction the same way: a fresh GUID, a name from the control plus a suffix, and a method
 * given by assembly, class and method name as strings. The creators differ only in name suffix,
 * parameter helper and target method name.
 */
namespace DalsaTix.Core.Forms
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Capture form builder.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        /// <summary>
        /// Gets the common information.
        /// </summary>
        /// <param name="documentForm">
        /// The document form.
        /// </param>
        /// <returns>
        /// Common Info object
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        protected CommonInfo GetCommonInfo(Form documentForm)
        {
            // A null form is rejected before anything is built, so the switch below never reads
            // FormType from a null reference.
            ArgumentValidator.ValidateForNotNull(nameof(documentForm), documentForm);
            var common = new CommonInfo();

            // Maps each form type to one queue type. For example, FolderPDFBatchFieldCapture gives
            // Folder and WatchFolderTextBatch gives WatchFolder. DBBatchFieldCapture gives
            // Capture, while DBBatchFieldCaptureScan gives Employee_Activity, so the scan variant
            // is not grouped with its base type.
            switch (documentForm.FormType)
            {
                case FormType.DBBatchFieldCapture:
                    // The enum value is cast to short before it is stored, so ActivityType holds
                    // the numeric value of the QueueType member.
                    common.ActivityType = (short)CommonInfo.QueueType.Capture;
                    break;

                case FormType.DBBatch:
                case FormType.DBBatchDocument:
                case FormType.DBBatchFieldCaptureScan:
                    common.ActivityType = (short)CommonInfo.QueueType.Employee_Activity;
                    break;

                case FormType.FileBatch:
                case FormType.FilePDFBatch:
                case FormType.FileBatchFieldCapture:
                    common.ActivityType = (short)CommonInfo.QueueType.Email;
                    break;

                case FormType.FolderBatchFieldCapture:
                case FormType.FolderBatchFieldCaptureScan:
                case FormType.FolderPDFBatchFieldCapture:
                    common.ActivityType = (short)CommonInfo.QueueType.Folder;
                    break;

                case FormType.WatchFolderPDFBatch:
                case FormType.WatchFolderBatch:
                case FormType.WatchFolderTextBatch:
                    common.ActivityType = (short)CommonInfo.QueueType.WatchFolder;
                    break;

                // Any form type without a case, including one added to FormType later, silently
                // falls back to Capture, the same result as DBBatchFieldCapture, rather than
                // failing.
                default:
                    common.ActivityType = (short)CommonInfo.QueueType.Capture;
                    break;
            }

            // Only ActivityType has been assigned; every other CommonInfo member keeps whatever
            // the constructor gives it.
            return common;
        }

        /// <summary>
        /// Updates the display properties of activity variables according to the business process settings.
        /// </summary>
        /// <param name="inputOutputVariables">
        /// The input output variables.
        /// </param>
        /// <param name="businessProcessSettingsXmlString">
        /// The business process settings.
        /// </param>
        protected void UpdateActivityVariablesDisplayProperties(
            InputOutputVariables inputOutputVariables,
            string businessProcessSettingsXmlString)
        {
            // A null variable container or a null or empty settings string makes the method return
            // without changes and without an exception.
            if (inputOutputVariables != null
                && !string.IsNullOrEmpty(businessProcessSettingsXmlString))
            {
                var businessProcessSettings = new BusinessProcessSettings();
                // The settings XML is deserialized once here and reused by both loops below.
                businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(
                                                    businessProcessSettingsXmlString,
                                                    typeof(BusinessProcessSettings));

                if (inputOutputVariables.InputVariables.Count > 0)
                {
                    // Each input variable is matched to a settings entry by comparing
                    // VariableIdentity.Id with the variable's Identity.Id.
                    foreach (var variable in inputOutputVariables.InputVariables)
                    {
                        var variableDisplayProperties = businessProcessSettings.VariableDisplayPropertiesCollection.Find(
                            x => x.VariableIdentity.Id == variable.Identity.Id);
                        // A variable with no matching entry keeps its current
                        // VariableDisplayProperties; they are not cleared.
                        if (variableDisplayProperties != null)
                        {
                            variable.VariableDisplayProperties = variableDisplayProperties;
                        }
                    }
                }

                if (inputOutputVariables.OutputVariables.Count > 0)
                {
                    // Output variables get the same lookup as inputs, so a variable id that
                    // appears in both lists receives the same settings entry.
                    foreach (var variable in inputOutputVariables.OutputVariables)
                    {
                        var variableDisplayProperties = businessProcessSettings.VariableDisplayPropertiesCollection.Find(
                            x => x.VariableIdentity.Id == variable.Identity.Id);
                        if (variableDisplayProperties != null)
                        {
                            variable.VariableDisplayProperties = variableDisplayProperties;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the Capture activity required form variables.
        /// </summary>
        /// <param name="captureForm">
        /// The document form.
        /// </param>
        /// <param name="isScanCNJ">
        /// The isScanCNJ.
        /// </param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        protected void AddCaptureActivityFormVariables(Form captureForm, bool isScanCNJ)
        {
            // A null form is rejected, but a form with a null variable collection is accepted and
            // given a new, empty collection first.
            ArgumentValidator.ValidateForNotNull(nameof(captureForm), captureForm);
            if (captureForm.FormVariables == null)
            {
                // Creating the collection here lets every AddOrUpdateFormVariable call below run
                // without a null check.
                captureForm.FormVariables = new FormVariableCollection();
            }

            // BatchId, DocumentId and FolderId are added whatever the flag is. The flag then
            // selects one of two separate groups, so a form ends up with either 5 or 10 of these
            // variables.
            var formVariable = CreateEmptyFormVariable(BatchId);
            captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

            formVariable = CreateEmptyFormVariable(DocumentId);
            captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

            formVariable = CreateEmptyFormVariable(FolderId);
            captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

            // When the flag is true, only JsonData and AvailableVolume are added, and none of the
            // seven variables in the else branch.
            if (isScanCNJ)
            {
                formVariable = CreateEmptyFormVariable(JsonData);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                formVariable = CreateEmptyFormVariable(AvailableVolume);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);
            }
            else
            {
                // In this branch the second argument is paired with the default value's type: 4
                // with 0, 5 with string.Empty, and 1 with false. A new variable added here should
                // follow the same pairing.
                formVariable = CreateFormVariable(Epc, 4, 0);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                formVariable = CreateFormVariable(JobId, 5, string.Empty);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                formVariable = CreateFormVariable(NodeId, 4, 0);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                formVariable = CreateFormVariable(SessionId, 5, string.Empty);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                formVariable = CreateFormVariable(ActivityName, 5, string.Empty);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                // These two variables are named with string literals rather than shared name
                // members, so any other code that refers to them has to use the exact same
                // spelling.
                formVariable = CreateEmptyFormVariable("AssociatedFile");
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);

                formVariable = CreateFormVariable("FoundActivity", 1, false);
                captureForm.FormVariables.AddOrUpdateFormVariable(formVariable);
            }
        }

        /// <summary>
        /// Creates a Text field.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// Capture Control instance.
        /// </returns>
        protected TextFieldCaptureControl CreateTextField(FormIdentity formIdentity, string fieldName, string id)
        {
            // The factory result is cast directly to the requested control type. If the factory
            // returns a different type, the cast throws InvalidCastException; if it returns null,
            // the next line throws NullReferenceException.
            var control = (TextFieldCaptureControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TextFieldCaptureControl, id);
            control.Margin = new Margin(2);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.AutoComplete = false;
            // FieldName is left empty on purpose here; the fieldName argument only supplies the
            // label text through CreateLabel.
            control.FieldName = string.Empty;
            control.IgnoreCase = false;
            control.ReadOnly = false;
            control.ShowLabel = true;
            // Font is set through its members rather than replaced, so this relies on the
            // factory-created control already having a Font. CreateCheckBox, by contrast, assigns
            // a new FontInfo first.
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Label = CreateLabel(formIdentity, fieldName, false);
            control.ShowMiniViewer = false;
            // Mini viewer placement and size are set even though ShowMiniViewer is false, so
            // turning the viewer on later uses these values: top left, 150 by 40.
            control.MiniViewerPosition = MiniViewerPosition.TopLeft;
            control.MiniViewerWidth = 150;
            control.MiniViewerHeight = 40;
            control.GeneralFormType = GeneralFormType.CaptureForm;
            return control;
        }

        /// <summary>
        /// Creates a Combo box control.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// Capture Control instance.
        /// </returns>
        protected ComboBoxCaptureControl CreateComboBox(FormIdentity formIdentity, string fieldName, string id)
        {
            // Unlike the text field, no Margin is set here, so the combo box keeps whatever margin
            // the factory gives it.
            var control = (ComboBoxCaptureControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.ComboBoxCaptureControl, id);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.ReadOnly = false;
            control.FieldName = string.Empty;
            control.ShowLabel = true;
            // The combo box starts with a new, empty item list; items have to be added by the
            // caller.
            control.Items = new List<object>();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Label = CreateLabel(formIdentity, fieldName, false);
            control.ShowMiniViewer = false;
            control.MiniViewerPosition = MiniViewerPosition.TopLeft;
            control.MiniViewerWidth = 150;
            control.MiniViewerHeight = 40;
            control.GeneralFormType = GeneralFormType.CaptureForm;
            // Display shows text and value, and the two column widths below, 75 and 25, add up to
            // 100.
            control.Display = Display.TextAndValue;
            control.TextColumnWidth = 75;
            control.ValueColumnWidth = 25;
            return control;
        }

        /// <summary>
        /// Creates a Check box control.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// Capture Control instance.
        /// </returns>
        protected CheckBoxCaptureControl CreateCheckBox(FormIdentity formIdentity, string fieldName, string id)
        {
            CheckBoxCaptureControl control = (CheckBoxCaptureControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.CheckBoxCaptureControl, id);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.ReadOnly = false;
            control.FieldName = string.Empty;
            control.ShowLabel = true;
            control.Label = CreateLabel(formIdentity, fieldName, false);
            // The factory's font is replaced with a new FontInfo before styling, so this control
            // does not depend on the factory having created a Font.
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.ShowMiniViewer = false;
            control.MiniViewerPosition = MiniViewerPosition.TopLeft;
            control.MiniViewerWidth = 150;
            control.MiniViewerHeight = 40;
            control.GeneralFormType = GeneralFormType.CaptureForm;
            return control;
        }

        /// <summary>
        /// Creates a Table control.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// Capture Control instance.
        /// </returns>
        protected TableCaptureControl CreateTableControl(FormIdentity formIdentity, string fieldName, string id)
        {
            // Unlike the other Create methods, this one rejects a null fieldName, even though the
            // table gets no label.
            ArgumentValidator.ValidateForNotNull(nameof(fieldName), fieldName);
            TableCaptureControl control = (TableCaptureControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TableCaptureControl, id);
            control.CannotDelete = false;
            // ControlType is set again after the factory call; the table gets no size, font, label
            // or mini viewer settings, only these structural defaults.
            control.ControlType = FormControlType.TableCaptureControl;
            control.DisplayIndex = 1;
            control.Enabled = true;
            control.Margin = new Margin(2);
            control.FieldName = string.Empty;
            // Both Name and FieldName are emptied, so the caller has to assign them before the
            // table can be identified on the form.
            control.Name = string.Empty;
            return control;
        }

        /// <summary>
        /// Creates the field confirmed action.
        /// </summary>
        /// <param name="captureControl">
        /// The quality assurance control.
        /// </param>
        /// <param name="commonInfo">
        /// The common info.
        /// </param>
        /// <returns>
        /// DNA Action instance.
        /// </returns>
        protected DotNetAction CreateFieldConfirmedAction(FormControl captureControl, CommonInfo commonInfo)
        {
            // Only the control is checked for null; commonInfo is passed straight to the parameter
            // helper without a check here.
            ArgumentValidator.ValidateForNotNull(nameof(captureControl), captureControl);

            var action = new DotNetAction();
            // A new GUID is generated on every call, so building the action twice for the same
            // control gives two actions with the same name but different ids.
            action.Identity.Id = BinaryConverter.GenerateGuid();
            // The action name is the control's name plus a fixed suffix; two controls with the
            // same Name produce actions with the same name.
            action.Identity.Name = captureControl.Name + "ConfirmFieldAction";
            action.Identity.ActionType = FormActionType.Internal;
            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            // The call arguments come from a helper that is given both the control and the common
            // info. The method and class strings below are set separately and are not checked by
            // the compiler.
            action.Method.Parameters = this.CreateSetFieldConfirmedParameters(captureControl, commonInfo);
            // Each action gets exactly one language entry, with both its id and its language set
            // to "Default".
            action.Languages = new EventLanguageCollection();
            var language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add(language);
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "ConfirmField2";
            // These three flags are set the same way on every action in this file.
            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            return action;
        }

        /// <summary>
        /// Creates the field forced valid action.
        /// </summary>
        /// <param name="captureControl">
        /// The quality assurance control.
        /// </param>
        /// <param name="commonInfo">
        /// The common info.
        /// </param>
        /// <returns>
        /// DNA Action instance.
        /// </returns>
        protected DotNetAction CreateFieldForcedValidAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(captureControl), captureControl);
            var action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            // Same construction as the confirm action; only the name suffix, the parameter helper
            // and the target method name differ.
            action.Identity.Name = captureControl.Name + "FieldForcedValidAction";
            action.Identity.ActionType = FormActionType.Internal;
            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            // Parameters come from the forced-valid helper, which is given the same control and
            // common info.
            action.Method.Parameters = this.CreateFieldForcedValidParameters(captureControl, commonInfo);
            action.Languages = new EventLanguageCollection();
            var language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add(language);
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            // The target method name is a plain string; renaming the method on the runtime side
            // means changing this literal by hand.
            action.Method.Name = "ForceValidField2";
            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            return action;
        }

        /// <summary>
        /// Creates the verify field action.
        /// </summary>
        /// <param name="captureControl">
        /// The quality assurance control.
        /// </param>
        /// <param name="commonInfo">
        /// The common info.
        /// </param>
        /// <returns>
        /// DNA Action instance.
        /// </returns>
        protected DotNetAction CreateVerifyFieldAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(captureControl), captureControl);

            var action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            // Same construction again, with the suffix "VerifyField" and the verify parameter
            // helper.
            action.Identity.Name = captureControl.Name + "VerifyField";
            action.Identity.ActionType = FormActionType.Internal;
            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            action.Method.Parameters = this.CreateVerifyFieldParameters(captureControl, commonInfo);
            action.Languages = new EventLanguageCollection();
            var language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add(language);
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            // This name has to match a method on the class named above; the compiler does not
            // check the pair.
            action.Method.Name = "VerifyField2";
            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            return action;
        }

        /// <summary>
        /// Creates the save field changes action.
        /// </summary>
        /// <param name="captureControl">
        /// The Capture control.
        /// </param>
        /// <param name="commonInfo">
        /// The common info.
        /// </param>
        /// <returns>
        /// DNA Action instance.
        /// </returns>
        protected DotNetAction CreateSaveFieldChangesAction(FormControl captureControl, CommonInfo commonInfo)
        {
            ArgumentValidator.ValidateForNotNull(nameof(captureControl), captureControl);

            var action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            // The name suffix "SaveChanges" is added directly to the control name, with no
            // separator.
            action.Identity.Name = captureControl.Name + "SaveChanges";
            action.Identity.ActionType = FormActionType.Internal;
            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            // This call passes the control; the form-level save action below calls the overload
            // that takes only the common info.
            action.Method.Parameters = this.CreateSaveChangesParameters(captureControl, commonInfo);
            action.Languages = new EventLanguageCollection();
            var language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add(language);
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            action.Method.Name = "SaveChanges2";
            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            // Only the two save actions set ExcludeFromVariablesDeployedForm; the confirm,
            // forced-valid and verify actions leave it unset.
            action.ExcludeFromVariablesDeployedForm = true;
            return action;
        }

        /// <summary>
        /// Creates the save changes action.
        /// </summary>
        /// <param name="commonInfo">
        /// The common info.
        /// </param>
        /// <returns>
        /// DNA Action instance.
        /// </returns>
        protected DotNetAction CreateSaveChangesAction(CommonInfo commonInfo)
        {
            // This form-level variant checks nothing and takes no control, so every call produces
            // the fixed name "SaveChanges" with a new GUID.
            var action = new DotNetAction();
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "SaveChanges";
            action.Identity.ActionType = FormActionType.Internal;
            action.Method = new Method();
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;
            // Parameters come from the single-argument overload, so the call carries only
            // common-info values and nothing tied to a particular field.
            action.Method.Parameters = this.CreateSaveChangesParameters(commonInfo);
            action.Languages = new EventLanguageCollection();
            var language = new EventLanguage();
            language.Id = "Default";
            language.Language = "Default";
            action.Languages.Add(language);
            action.Method.ClassName = "TaldeRo.Sdk.CaptureRuntimeService";
            // It targets the same method name as the per-field save action; only the parameter set
            // tells the two apart.
            action.Method.Name = "SaveChanges2";
            action.IsReadOnly = true;
            action.IsCapture = true;
            action.ReturnOutputsWithoutProcessing = true;
            // Like the per-field save action, this one is excluded from the variables of the
            // deployed form.
            action.ExcludeFromVariablesDeployedForm = true;
            return action;
        }
    }
}
