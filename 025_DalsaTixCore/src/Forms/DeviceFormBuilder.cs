/*
 * Builds or regenerates a device scan form for a process. It tags a control cell, writes the
 * folder, document, classification and job form variables, adds one control per capture field and
 * per process input variable, and wires up .NET actions that validate each field and create a new
 * job when OK is clicked. BuildScanCNJForm is the entry point and calls Initialize first, because
 * every later step reads the instance fields it sets, so builds on one instance must not overlap.
 * AddCaptureFieldsToCell loads the document or folder type into fields that RemoveDeletedFields,
 * GetFieldNameForControl and CreateDordalixFieldsMember read later. On regeneration, controls and
 * actions are matched by control id and by the names in a snapshot taken before any change, so
 * their ids and event links carry over.
 */
namespace DalsaTix.Core.Forms
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using Agility.Common.Validation;
  using DalsaTix.Core.Model;
  using DalsaTix.Core.Model.Capture;
  using DalsaTix.Core.Model.DotNet;
  using DalsaTix.Core.Model.Entities;
  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Forms;
  using DalsaTix.Core.Model.Forms.Controls;
  using DalsaTix.Core.Model.Forms.Events;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Variables;
  using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

  /// <inheritdoc />
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "needed")]
  [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DORDALIX", Justification = "This is ok")]
  public abstract class DeviceFormBuilder : CaptureFormBuilder
  {
    #region Private Fields
    /// <summary>
    /// Id given to the first cell of the first column on a first-time build, so that GetControlCell
    /// finds the same cell again when the form is regenerated.
    /// </summary>
    private const string ControlCellId = "816EEE43B15F4499925FE7B2336AE729";
    /// <summary>
    /// Percentage width given to the case reference text box.
    /// </summary>
    private const double ControlPercentageWidth = 99.0;
    private const double ControlHeight = 50.0;
    private const double ControlLabelHeight = 35.0;
    /// <summary>
    /// Compared with the integer value of a variable type to let one more type into the job
    /// initialization inputs, alongside the named VariableType values.
    /// </summary>
    private const int ObjectVariableType = 32765;

    /// <summary>
    /// Id and name of each control as the form held them when Initialize ran;
    /// AddFieldValidateActions uses these old names to find the validate actions of renamed
    /// controls.
    /// </summary>
    private IEnumerable<ControlIdentity> existingControls = new List<ControlIdentity>();
    /// <summary>
    /// Name the form had before this build; used to find the create-new-job action that was named
    /// after it.
    /// </summary>
    private string existingFormName = string.Empty;
    /// <summary>
    /// Folder type identity passed in; it decides the folder form variable, whether a folder type
    /// is loaded, and, together with documentIdentity, the isDocument flag.
    /// </summary>
    private FolderTypeIdentity folderIdentity;
    /// <summary>
    /// Document type identity passed in; when set it wins over the folder identity for loading
    /// fields and makes validate actions call ValidateDocumentField.
    /// </summary>
    private DocumentTypeIdentity documentIdentity;
    private ProcessSummary currentProcessSummary;
    /// <summary>
    /// Loaded by AddCaptureFieldsToCell only when documentIdentity is set; Initialize clears it so
    /// a type from an earlier build is not reused.
    /// </summary>
    private DocumentType documentType;
    /// <summary>
    /// Loaded only when no document identity but a folder identity was given; Initialize clears it
    /// as well.
    /// </summary>
    private FolderType folderType;
    /// <summary>
    /// Whether this build regenerates an existing form; it controls tagging of the control cell,
    /// deletion of stale controls and pruning of validate links on touchless verification forms.
    /// </summary>
    private bool isRegenerate;
    private ProcessCaptureSettings captureSettings;
    #endregion

    /// <summary>
    /// Returns the capture settings passed to the latest BuildScanCNJForm call; it is null until
    /// Initialize has run.
    /// </summary>
    public ProcessCaptureSettings CaptureSettings
    {
      get { return this.captureSettings; }
    }

    /// <summary>
    /// Names the assembly that both the field validate and the create-new-job actions call; the
    /// same value is written as the assembly name and as its file path.
    /// </summary>
    protected virtual string DotNetAssemblyName
    {
      get
      {
        return "TaldeRo.Sdk.dll";
      }
    }

    /// <summary>
    /// Tells those actions where to load the assembly from; the enum value is stored as its name
    /// through ToString.
    /// </summary>
    protected virtual AssemblyLocation DotNetAssemblyLoadType
    {
      get
      {
        return AssemblyLocation.GacPath;
      }
    }

    /// <summary>
    /// Get the control's base control type for the capture field type.
    /// </summary>
    /// <param name="fieldType">The capture field type.</param>
    /// <returns>Returns the base control's FormControlType</returns>
    protected abstract DalsaTix.Core.Model.Enumerations.FormControlType GetBaseControlTypeForCaptureFieldType(CaptureFieldType fieldType);

    /// <summary>
    /// Get the control's base control type for the variable type.
    /// </summary>
    /// <param name="variableType">The variable type.</param>
    /// <returns>Returns the base control's FormControlType</returns>
    protected abstract DalsaTix.Core.Model.Enumerations.FormControlType GetBaseControlTypeForVariableType(VariableType variableType);

    /// <summary>
    /// Create a form control for the capture field.
    /// </summary>
    /// <param name="formIdentity">The form identity.</param>
    /// <param name="field">The capture field for which to create a control.</param>
    protected abstract FormControl CreateControlForCaptureField(FormIdentity formIdentity, CaptureField field);

    /// <summary>
    /// Update the form control for capture field.
    /// </summary>
    /// <param name="formControl">The form control.</param>
    /// <param name="field">The capture field.</param>
    protected abstract void UpdateCaptureFieldControl(FormControl formControl, CaptureField field);

    /// <summary>
    /// Create a form control for the initialization variable.
    /// </summary>
    /// <param name="formIdentity">The form identity.</param>
    /// <param name="variable">The process initialization variable for which to create a control.</param>
    protected abstract FormControl CreateControlForInitVar(FormIdentity formIdentity, JobVariable variable);

    /// <summary>
    /// CreateCaseReferenceControl overwrites the returned box's name, mandatory state, error
    /// message, width and margin afterwards.
    /// </summary>
    protected abstract TextBoxControl CreateControlForCaseReference(FormIdentity formIdentity);

    protected abstract void AddRow(FormColumn column, Form form, int index);

    /// <summary>
    /// Called as the last step of BuildScanCNJForm, after the create-new-job and field validate
    /// actions are in place, so an implementation sees them on the form.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "they are always the same as instance fields")]
    protected abstract void AddSpecificFormActions(Form form, bool isRegenerate);

    /// <summary>
    /// Called with the current form name to name the new action and with the previous form name to
    /// find the action left from before; the lookup works only if the result depends on the name
    /// alone.
    /// </summary>
    protected abstract string GetCreateNewJobActionName(string formName);

    /// <summary>
    /// Gives the form field that receives the FormattedValue member of a field's validation result,
    /// keyed by the control name.
    /// </summary>
    protected abstract string GetReturnMemberFieldForControl(string control);

    /// <inheritdoc />
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "DORDALIX", Justification = "needed")]
    [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "needed")]
    protected virtual void BuildScanCNJForm(ProcessSummary process, Form form, ProcessInitialization initVars, bool isRegenerate, string existingFormName, FolderTypeIdentity folderType, DocumentTypeIdentity docType, ProcessCaptureSettings processCaptureSettings)
    {
      // Only form is checked here; process and initVars are dereferenced later, so both must be
      // non-null as well.
      ArgumentValidator.ValidateForNotNull("form", form);

      // Initialize must come first: every later step reads the fields it sets, and it captures the
      // control names before any control is added or replaced.
      Initialize(process, form, isRegenerate, existingFormName, folderType, docType, processCaptureSettings);

      // A missing or empty title falls back to the form name.
      if(string.IsNullOrEmpty(form.Title))
      {
        form.Title = form.FormIdentity.Name;
      }

      // The generation settings are replaced on each build and record only which process the form
      // was generated for.
      form.FormGenerationSettings = new FormGenerationSettings
      {
        Identity = this.currentProcessSummary.Identity
      };
      // The device profile wins; otherwise the first listed profile is used, which is null for an
      // empty list. When the settings or their profile list are null, the form keeps the profile
      // it already had.
      if (processCaptureSettings != null && processCaptureSettings.ScanVrsProfiles != null)
      {
        form.ScanVrsProfileIdentity = (null != processCaptureSettings.DeviceScanVrsProfile) ? processCaptureSettings.DeviceScanVrsProfile : processCaptureSettings.ScanVrsProfiles.FirstOrDefault();
      }

      // The variables added here are the names the create-new-job action reads from (folder,
      // document, classification group) and writes back into (FolderId, DocumentId, JobId).
      AddScanFormVariables(form, process);

      // Only a first-time build tags the cell, so a regenerated form keeps the cell tagged before;
      // touchless verification forms are not tagged here and fall back to the last cell. The form
      // needs at least one column, row and cell or the indexing throws.
      if(!this.isRegenerate && form.FormType != FormType.TouchlessVerification)
      {
        form.Columns[0].Rows[0].Cells[0].Id = ControlCellId;
      }

      // Invoice and case assessment processes get a mandatory Case_Reference box, which
      // RemoveDeletedFields spares and the create-new-job action reads.
      if(this.currentProcessSummary.ProcessType == ProcessType.Invoice || this.currentProcessSummary.ProcessType == ProcessType.CaseAssessment)
      {
        CreateCaseReferenceControl(form);
      }

      // New field and input variable controls go into this cell; controls that already exist stay
      // where they are.
      Cell controlCell = this.GetControlCell(this.currentProcessSummary.ProcessType, form);

      // Only the capture field controls are returned and used for actions; input variable controls
      // get no validate action and are read by their names instead.
      IEnumerable<FormControl> fieldControls = AddCaptureFieldsToCell(form, controlCell);
      AddInitVarsToCell(form, controlCell, initVars);

      // Deletion runs after the new controls are in place, so a control that still matches a field
      // by id or an input variable by name is kept.
      if(this.isRegenerate)
      {
        RemoveDeletedFields(form, initVars);
      }

      // Document mode unless only a folder was given: document set gives true, neither set gives
      // true, folder alone gives false. It picks ValidateDocumentField or ValidateFolderField and
      // the matching type id parameter.
      bool isDocument = this.documentIdentity != null || this.folderIdentity == null;

      AddBasicActionsToForm(form, this.currentProcessSummary.Identity, initVars, fieldControls, isDocument);

      this.AddSpecificFormActions(form, this.isRegenerate);
    }

    /// <summary>
    /// When a field's control is renamed, clears the old control's mappings in every action except
    /// this form's create-new-job action and the old control's own Validate_ action, both of which
    /// the builder rebuilds itself.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "you can count on caller")]
    protected override void UpdateFormActionsForFieldRenaming(Form form, FormControl existingControl, FormControl newControl, bool isVerification)
    {
      var actionName = this.GetCreateNewJobActionName(form.FormIdentity.Name);

      var filteredFormActions = form.Actions.Where(
          x => x.Identity.Name != actionName 
            && x.Identity.Name != string.Format(CultureInfo.InvariantCulture, "Validate_{0}", existingControl.Name));

      ClearControlMappingsInNormalFormActions(
          filteredFormActions,
          RegenerationFieldStatus.RenamedAndTypeChanged,
          existingControl.Name,
          existingControl.Id,
          newControl.Name);
    }

    /// <summary>
    /// Returns the cell tagged with ControlCellId, or else the last cell of the last row of the
    /// last column; that fallback throws if the form has no column, row or cell.
    /// </summary>
    protected virtual Cell GetControlCell(ProcessType processType, Form form)
    {
      ArgumentValidator.ValidateForNotNull("form", form);

      var controlCell = form.GetAllCellControlsInForm().FirstOrDefault(x => x.Id == DeviceFormBuilder.ControlCellId);
      if(controlCell == null)
      {
        return form.Columns.Last().Rows.Last().Cells.Last();
      }

      return controlCell;
    }

    /// <summary>
    /// Resets all per-build state from the arguments. The loaded folder and document types are
    /// cleared here and filled again only by AddCaptureFieldsToCell.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "this is just initialization code, there is no other code that creates ambiguity")]
    private void Initialize(ProcessSummary process, Form form, bool isRegenerate, string existingFormName, FolderTypeIdentity folderType, DocumentTypeIdentity docType, ProcessCaptureSettings processCaptureSettings)
    {
      this.currentProcessSummary = process;
      this.isRegenerate = isRegenerate;
      // This is a list taken from the form at Initialize, before controls are added or replaced,
      // so it keeps the names the controls had at that point.
      this.existingControls = form.GetAllControlsOfForm().Select(x => new ControlIdentity { ControlId = x.Id, ControlName = x.Name }).ToList();
      this.existingFormName = existingFormName;
      this.folderType = null;
      this.documentType = null;
      this.folderIdentity = folderType;
      this.documentIdentity = docType;
      this.captureSettings = processCaptureSettings;
    }

    /// <summary>
    /// Reads folderType or documentType, which AddCaptureFieldsToCell fills in. It must run after
    /// that call. If neither a folder nor a document identity was given, both are null and no
    /// capture fields are kept.
    /// </summary>
    private void RemoveDeletedFields(Form newForm, ProcessInitialization initVars)
    {
      // Only the type AddCaptureFieldsToCell loaded supplies fields, with the folder checked
      // first. The query is deferred, so it runs again for each control the predicate tests.
      var fieldsOfDocument = folderType == null && documentType == null ? Enumerable.Empty<CaptureField>() : (folderType != null ? folderType.FieldGroups : documentType.FieldGroups).SelectMany(
        fieldGroup => fieldGroup.Fields, 
        (fieldGroup, captureField) => captureField);

      Func<FormControl, bool> predicate = (control) =>
      {
        if(this.currentProcessSummary.ProcessType == ProcessType.Invoice || this.currentProcessSummary.ProcessType == ProcessType.CaseAssessment)
        {
          if(control.Name == "Case_Reference")
          {
            return false;
          }
        }

        if (fieldsOfDocument.FirstOrDefault(captureField => captureField.Identity.Id == control.Id) != null
          || initVars.InputVariables.FirstOrDefault(initVar => initVar.Id == control.Name) != null)
        {
          return false;
        }

        return control.IsAutoGenerated;
      };
      // The matching controls are collected once, before any are removed, so
      // DeleteFieldValidateActionsForDeletedFields and the foreach see the same set.
      var controlsToBeDeleted = newForm.GetAllControlsOfForm().Where(predicate).ToList();

      // Built from the current form name; that action is left out below because
      // AddCreateNewJobAction rebuilds it after this method returns.
      var cnjActionName = this.GetCreateNewJobActionName(newForm.FormIdentity.Name);
      // The Validate_ actions of all deleted controls go, from the action list and from the
      // DataChanged event, before the loop clears mappings in the remaining actions.
      this.DeleteFieldValidateActionsForDeletedFields(newForm, controlsToBeDeleted);

      // For each deleted control, every remaining action other than the create-new-job action and
      // the control's own validate action has its mappings to the control cleared, with Removed
      // status and no new name.
      foreach(var control in controlsToBeDeleted)
      {
        newForm.RemoveControlUsingId(control.Id);
        var fieldValidateActionName = string.Format(CultureInfo.InvariantCulture, "Validate_{0}", control.Name);

        IEnumerable<FormAction> cnjActions = newForm.Actions.Where(
          x => cnjActionName != x.Identity.Name
            && fieldValidateActionName != x.Identity.Name);

        ClearControlMappingsInNormalFormActions(
          cnjActions,
          RegenerationFieldStatus.Removed,
          control.Name,
          control.Id,
          null);
      }
    }

    /// <summary>
    /// Loads the document type, or failing that the folder type, through the system session and
    /// builds controls from its field groups; with neither identity it adds nothing. At most one of
    /// documentType and folderType is set per build, and the later readers of those fields depend
    /// on which one it is.
    /// </summary>
    private IEnumerable<FormControl> AddCaptureFieldsToCell(Form form, Cell controlCell)
    {
      IEnumerable<FormControl> temp;
      if (this.documentIdentity != null)
      {
        this.documentType = this.GetDocumentType(GlobalSettings.SystemSessionId, this.documentIdentity, true);
        temp = this.AddCaptureFieldsToCell(form, controlCell, this.documentType.FieldGroups);
      }
      else if (this.folderIdentity != null)
      {
        this.folderType = this.GetFolderType(GlobalSettings.SystemSessionId, this.folderIdentity);
        temp = this.AddCaptureFieldsToCell(form, controlCell, this.folderType.FieldGroups);
      }
      else
      {
        temp = Enumerable.Empty<FormControl>();
      }

      return temp;
    }

    /// <summary>
    /// Adds the Case_Reference box only when the form has no control by that name, so a rebuild
    /// keeps the existing box and its settings. On forms other than touchless verification
    /// AddFormRow is first called on the first column.
    /// </summary>
    private void CreateCaseReferenceControl(Form form)
    {
      if(form.GetFormControl("Case_Reference") == null)
      {
        if(form.FormType != FormType.TouchlessVerification )
        {
          this.AddFormRow(form.Columns[0], 1);
        }

        var textBoxControl = this.CreateControlForCaseReference(form.FormIdentity);
        textBoxControl.Name = "Case_Reference";
        textBoxControl.State = "Mandatory";
        textBoxControl.ErrorMessage = "Case Reference is Mandatory";
        textBoxControl.PercentageWidth = DeviceFormBuilder.ControlPercentageWidth;
        textBoxControl.Margin = new Margin(2, 2, 2, 2);
        // Sized against the form layout even on forms IsMfpForm matches, unlike the generated
        // field controls.
        SetFormControlLayoutAndWidth(textBoxControl, form.FormLayout, textBoxControl.Width);

        // The box goes into the first cell of the first row, not into the control cell chosen
        // later.
        if(form.GetFormControl(textBoxControl.Name) == null)
        {
          form.Columns[0].Rows[0].Cells[0].CellControls.Add(textBoxControl);
        }
      }
    }

    /// <summary>
    /// Writes the string form variables the generated actions refer to by name: the folder,
    /// document and classification group variables carry an id or are created empty, ProcessId
    /// carries the process id, and DocumentId, FolderId and JobId start empty for the
    /// create-new-job result to fill.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
    private void AddScanFormVariables(Form scanForm, ProcessSummary process)
    {
      // A form without a variables collection gets a new one first.
      if (scanForm.FormVariables == null)
      {
        scanForm.FormVariables = new FormVariableCollection();
      }

      if(this.folderIdentity != null)
      {
        var variable = new Core.Model.Forms.FormVariable { Identity = new FormVariableIdentity(), VariableType = "String" };
        variable.Identity.Name = FolderVariableName;
        variable.Value = this.folderIdentity.Id;
        scanForm.FormVariables.AddOrUpdateFormVariable(variable);
      }
      else
      {
        var variable = CreateEmptyFormVariable(FolderVariableName);
        scanForm.FormVariables.AddOrUpdateFormVariable(variable);
      }

      if(this.documentIdentity != null)
      {
        var variable = new Core.Model.Forms.FormVariable { Identity = new FormVariableIdentity(), VariableType = "String" };
        variable.Identity.Name = DocumentVariableName;
        variable.Value = this.documentIdentity.Id;
        scanForm.FormVariables.AddOrUpdateFormVariable(variable);
      }
      else
      {
        var variable = CreateEmptyFormVariable(DocumentVariableName);
        scanForm.FormVariables.AddOrUpdateFormVariable(variable);
      }

      // Both capture settings and a classification group are needed for the id; otherwise the
      // variable is still created, but empty.
      if (this.captureSettings != null && this.captureSettings.ClassificationGroup != null)
      {
        var variable = new Core.Model.Forms.FormVariable { Identity = new FormVariableIdentity(), VariableType = "String" };
        variable.Identity.Name = "ClassificationGroupId";
        variable.Value = this.captureSettings.ClassificationGroup.Id;
        scanForm.FormVariables.AddOrUpdateFormVariable(variable);
      }
      else
      {
        var variable = CreateEmptyFormVariable("ClassificationGroupId");
        scanForm.FormVariables.AddOrUpdateFormVariable(variable);
      }

      // add record for the form variable of process identity to form's form variables section
      // this is required to set form variable in form event actions through .Net assembly
      var variableProcessId = new Core.Model.Forms.FormVariable { Identity = new FormVariableIdentity(), VariableType = "String" };
      variableProcessId.Identity.Name = "ProcessId";
      variableProcessId.Value = process.Identity.Id;
      scanForm.FormVariables.AddOrUpdateFormVariable(variableProcessId);

      // add record for the form variable of document id to form's form variables section
      // this is required to set form variable in form event actions through .Net assembly
      var documentIdFormVariable = CreateEmptyFormVariable(DocumentId);
      scanForm.FormVariables.AddOrUpdateFormVariable(documentIdFormVariable);

      // add record for the form variable of folder id to form's form variables section
      // this is required to set form variable in form event actions through .Net assembly
      var folderIdFormVariable = CreateEmptyFormVariable(FolderId);
      scanForm.FormVariables.AddOrUpdateFormVariable(folderIdFormVariable);

      // add record for the form variable of job id to form's form variables section
      // this is required to set form variable in form event actions through .Net assembly
      var jobId = CreateEmptyFormVariable("JobId");
      scanForm.FormVariables.AddOrUpdateFormVariable(jobId);
    }

    /// <summary>
    /// Builds one control per process input variable, chosen by the base control type the subclass
    /// maps its type to; types mapped to anything other than text box, check box or calendar get no
    /// control. These controls are found by name, which is the variable id.
    /// </summary>
    private void AddInitVarsToCell(Form form, Cell cell, ProcessInitialization initVars)
    {
      foreach(var variable in initVars.InputVariables)
      {
        var type = this.GetBaseControlTypeForVariableType(variable.VariableType);
        switch(type)
        {
          case FormControlType.TextBox:
            AddTextInitVarControl(form, cell, variable);
            break;

          case FormControlType.CheckBox:
            this.AddCheckBoxInitVarControl(form, cell, variable);
            break;

          case FormControlType.Calendar:
            this.AddCalendarInitVarControl(form, cell, variable);
            break;
        }

      }

    }
    /// <summary>
    /// Walks every field of every group in order and returns the controls in that order; a null
    /// group collection yields an empty list, and fields mapped to any other control type are
    /// skipped. The returned list is what the validate and create-new-job actions are built from.
    /// </summary>
    private IEnumerable<FormControl> AddCaptureFieldsToCell(Form form, Cell cell, FieldGroupCollection fieldGroups)
    {
      var fields = new List<FormControl>();
      if(fieldGroups != null)
      {
        foreach(var fieldGroup in fieldGroups)
        {
          foreach(var field in fieldGroup.Fields)
          {
            FormControl control = null;

            var type = this.GetBaseControlTypeForCaptureFieldType(field.FieldType);
            switch(type)
            {
              case FormControlType.TextBox:
                control = this.AddTextCaptureField(form, field, cell);
                fields.Add(control);
                break;

              case FormControlType.DropDownList:
                control = this.AddComboBoxCaptureField(form, field, cell);
                fields.Add(control);
                break;

              case FormControlType.CheckBox:
                control = this.AddCheckBoxCaptureField(form, field, cell);
                fields.Add(control);
                break;

              case FormControlType.Calendar:
                control = this.AddCalendarCaptureField(form, field, cell);
                fields.Add(control);
                break;
            }
          }
        }
      }

      return fields;
    }

    /// <summary>
    /// Reuses the control whose id is the field id when it is already a text box, updating it in
    /// place; otherwise a new one is made and named through UpdateControlNameAndActions. A blank
    /// DisplayName is first filled from the field's Name, which changes the field object itself.
    /// </summary>
    private TextBoxControl AddTextCaptureField(Form form, CaptureField field, Cell cell)
    {
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateForNotNull("field", field);
      ArgumentValidator.ValidateForNotNull("cell", cell);

      if(string.IsNullOrEmpty(field.DisplayName))
      {
        field.DisplayName = field.Name;
      }

      var existingControl = form.GetFormControlUsingId(field.Identity.Id); 

      var fieldControl = existingControl as TextBoxControl;

      if(fieldControl == null)
      {
        fieldControl = (TextBoxControl)this.CreateControlForCaptureField(form.FormIdentity, field);
        UpdateControlNameAndActions(field, form, fieldControl, existingControl, false);
        // Only new controls get an empty ValueWhenEmpty; a reused control keeps its own.
        fieldControl.ValueWhenEmpty = string.Empty;
      }

      this.UpdateCaptureFieldControl(fieldControl, field);

      // Memo and any other type fall back to Alphanumeric, as String does.
      switch(field.FieldType)
      {
        case CaptureFieldType.String:
          fieldControl.FieldType = FieldTypesTextBox.Alphanumeric;
          break;

        case CaptureFieldType.Boolean:
          fieldControl.FieldType = FieldTypesTextBox.Boolean;
          break;

        case CaptureFieldType.Date:
          fieldControl.FieldType = FieldTypesTextBox.Date;
          break;

        case CaptureFieldType.Number:
          fieldControl.FieldType = FieldTypesTextBox.Numeric;
          break;

        default:
          fieldControl.FieldType = FieldTypesTextBox.Alphanumeric;
          break;
      }

      var simpleField = field as SimpleField;
      // The text is reset from the field default on every build; a field that is not a SimpleField
      // gives empty text.
      fieldControl.Text = Convert.ToString(simpleField != null ? simpleField.DefaultValue : string.Empty, CultureInfo.CurrentCulture);

      // Forms matched by IsMfpForm keep the width the control was created with; the others are
      // sized to the form layout.
      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      // A control for a field not yet on the form is appended to the control cell; one built
      // because the old control had another type is handed to ReplaceCellControl with the cell and
      // the old control. A reused text box stays where it already is.
      if (existingControl == null)
      {
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        if (existingControl.ControlType != fieldControl.ControlType)
        {
          form.ReplaceCellControl(cell, existingControl, fieldControl);
        }
      }

      return fieldControl;
    }

    /// <summary>
    /// True for touchless verification and the three print imprint form types; such forms skip
    /// layout-based sizing of the generated controls.
    /// </summary>
    private bool IsMfpForm(Form form)
    {
      bool isMfpForm = false;

      if(form.FormType == FormType.TouchlessVerification
        || form.FormType == FormType.PrintDocumentExceptionImprint
        || form.FormType == FormType.PrintMultipleDocumentImprint
        || form.FormType == FormType.PrintMultipleDocumentExceptionImprint)
      {
        isMfpForm = true; 
      }

      return isMfpForm;
    }

    /// <summary>
    /// Follows the same reuse-or-create steps as AddTextCaptureField for drop-down lists. The cast
    /// requires a SimpleField and throws InvalidCastException for any other field.
    /// </summary>
    private DropDownListControl AddComboBoxCaptureField(Form form, CaptureField field, Cell cell)
    {
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateForNotNull("field", field);
      ArgumentValidator.ValidateForNotNull("cell", cell);

      var simpleField = (SimpleField)field;

      if (string.IsNullOrEmpty(field.DisplayName))
      {
        field.DisplayName = field.Name;
      }

      var existingControl = form.GetFormControlUsingId(field.Identity.Id);
      var fieldControl = existingControl as DropDownListControl;

      if (fieldControl == null)
      {
        fieldControl = (DropDownListControl)CreateControlForCaptureField(form.FormIdentity, field);
        UpdateControlNameAndActions(field, form, fieldControl, existingControl, false);
      }

      this.UpdateCaptureFieldControl(fieldControl, field);

      // Without a lookup id the choices are copied in as static data, rebuilt from scratch on each
      // build. An item marked as default sets DefaultSelection to a new item holding only its
      // value; with several defaults the last wins, and with none a reused control keeps its
      // earlier selection.
      if (simpleField.Lookup.Id == null)
      {
        fieldControl.StaticData = new StaticDataItemCollection();

        foreach(var availableChoice in simpleField.ChoiceItemsSource)
        {
          var staticDataItem = new StaticDataItem();
          staticDataItem.Id = availableChoice.Id;
          staticDataItem.DisplayText = (string)availableChoice.DisplayMember;
          staticDataItem.Value = (string)availableChoice.ValueMember;
          if(availableChoice.IsDefaultValue)
          {
              fieldControl.DefaultSelection = new StaticDataItem();
              fieldControl.DefaultSelection.Value = (string)availableChoice.ValueMember;
          }
          fieldControl.StaticData.Add(staticDataItem);
        }
      }
      else
      {
        // With a lookup id the control points at that lookup, using the lookup name as display
        // member; StaticData is not touched on this path.
        fieldControl.Lookup = new ChoiceDataSourceEntity();
        fieldControl.Lookup.Id = simpleField.Lookup.Id;
        fieldControl.Lookup.DisplayMember = simpleField.Lookup.Name;
      }

      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      if (existingControl == null)
      {
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        if (existingControl.ControlType != fieldControl.ControlType)
        {
          form.ReplaceCellControl(cell, existingControl, fieldControl);
        }
      }

      return fieldControl;
    }

    /// <summary>
    /// Same reuse-or-create steps for check boxes; the checked state is set from the field default
    /// on every build.
    /// </summary>
    private CheckBoxControl AddCheckBoxCaptureField(Form form, CaptureField field, Cell cell)
    {
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateForNotNull("field", field);
      ArgumentValidator.ValidateForNotNull("cell", cell);

      if (string.IsNullOrEmpty(field.DisplayName))
      {
        field.DisplayName = field.Name;
      }

      var existingControl = form.GetFormControlUsingId(field.Identity.Id);
      var fieldControl = existingControl as CheckBoxControl;

      if (fieldControl == null)
      {
        fieldControl = (CheckBoxControl)this.CreateControlForCaptureField(form.FormIdentity, field);
        UpdateControlNameAndActions(field, form, fieldControl, existingControl, false);
      }

      this.UpdateCaptureFieldControl(fieldControl, field);

      var checkBoxField = field as SimpleField;

      // Convert.ToBoolean gives false for a null default and parses true or false strings; text it
      // cannot parse throws FormatException.
      fieldControl.IsChecked = Convert.ToBoolean(checkBoxField.DefaultValue, CultureInfo.InvariantCulture);

      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      if (existingControl == null)
      {
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        if (existingControl.ControlType != fieldControl.ControlType)
        {
          form.ReplaceCellControl(cell, existingControl, fieldControl);
        }
      }

      return fieldControl;
    }

    /// <summary>
    /// Same reuse-or-create steps for calendar controls; the field default becomes a new
    /// CalendarDefaultValue on each build, written with the invariant culture. The cast requires a
    /// SimpleField.
    /// </summary>
    private CalendarControl AddCalendarCaptureField(Form form, CaptureField field, Cell cell)
    {
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateForNotNull("field", field);
      ArgumentValidator.ValidateForNotNull("cell", cell);

      if (string.IsNullOrEmpty(field.DisplayName))
      {
        field.DisplayName = field.Name;
      }

      var existingControl = form.GetFormControlUsingId(field.Identity.Id);
      var fieldControl = existingControl as CalendarControl;

      if (fieldControl == null)
      {
        fieldControl = (CalendarControl)this.CreateControlForCaptureField(form.FormIdentity, field);
        UpdateControlNameAndActions(field, form, fieldControl, existingControl, false);
      }

      this.UpdateCaptureFieldControl(fieldControl, field);

      var calendarField = (SimpleField)field;
      fieldControl.DefaultValue = new CalendarDefaultValue
      {
        DefaultValue = Convert.ToString(calendarField.DefaultValue, CultureInfo.InvariantCulture)
      };

      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      if (existingControl == null)
      {
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        if (existingControl.ControlType != fieldControl.ControlType)
        {
          form.ReplaceCellControl(cell, existingControl, fieldControl);
        }
      }

      return fieldControl;
    }

    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "readable & doesnt require any temp variables")]
    private void AddTextInitVarControl(Form form, Cell cell, JobVariable variable)
    {
      var existingControl = form.GetFormControl(variable.Id);
      var fieldControl = existingControl as TextBoxControl;
      if (fieldControl == null)
      {
        fieldControl = (TextBoxControl)this.CreateControlForInitVar(form.FormIdentity, variable);
        fieldControl.Name = variable.Id;
        fieldControl.IsAutoGenerated = true;
        // A null variable.Value gives empty text.
        fieldControl.Text = Convert.ToString(variable.Value, CultureInfo.CurrentCulture);
        // Tab order follows insertion: with three controls already in the cell, the new box gets
        // TabIndex 3.
        fieldControl.TabIndex = cell.CellControls.Count;
      }

      // initvar values have now to be singed 32 bit and greater.
      switch (variable.VariableType)
      {
        case VariableType.Long:
        case VariableType.Decimal:
        case VariableType.Money:
          // Long, Decimal and Money are all bounded by the decimal range and entered as Decimal.
          fieldControl.MinValue = Decimal.MinValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.MaxValue = Decimal.MaxValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.FieldType = FieldTypesTextBox.Decimal;
          break;

        // Double keeps the decimal bounds but is entered as Float.
        case VariableType.Double:
          fieldControl.MinValue = Decimal.MinValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.MaxValue = Decimal.MaxValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.FieldType = FieldTypesTextBox.Float;
          break;

        // Short is limited to -32768 through 32767.
        case VariableType.Short:
          fieldControl.MinValue = Int16.MinValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.MaxValue = Int16.MaxValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.FieldType = FieldTypesTextBox.Numeric;
          break;

        // Null only clears ValueWhenEmpty and leaves the field type as created.
        case VariableType.Null:
          fieldControl.ValueWhenEmpty = null;
          break;

        case VariableType.Boolean:
          fieldControl.FieldType = FieldTypesTextBox.Boolean;
          break;

        case VariableType.String:
          fieldControl.FieldType = FieldTypesTextBox.Alphanumeric;
          break;

        case VariableType.Date:
          fieldControl.FieldType = FieldTypesTextBox.Date;
          break;

        // Char is entered as a number from 0 to 255. Integer and any type not listed keep the
        // bounds and field type CreateControlForInitVar gave.
        case VariableType.Char:
          fieldControl.MinValue = "0";
          fieldControl.MaxValue = Byte.MaxValue.ToString(CultureInfo.InvariantCulture);
          fieldControl.FieldType = FieldTypesTextBox.Numeric;
          break;
      }


      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      // scanned event variable
      if (existingControl == null && !string.Equals(variable.Id, "SCANNED_EVENT_USED", StringComparison.OrdinalIgnoreCase))
      {
        // A new box is added unless the variable is SCANNED_EVENT_USED, which gets no control; the
        // create-new-job action sends a fixed inline value for it instead.
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        // An existing control of another type under the same name is removed and the new box is
        // appended to the control cell.
        var textboxControl = existingControl as TextBoxControl;
        if (textboxControl == null && !string.Equals(variable.Id, "SCANNED_EVENT_USED", StringComparison.OrdinalIgnoreCase))
        {
          form.RemoveControlUsingId(existingControl.Id);
          cell.CellControls.Add(fieldControl);
        }
      }
    }

    private void AddCheckBoxInitVarControl(Form form, Cell cell, JobVariable variable)
    {
      var existingControl = form.GetFormControl(variable.Id);
      var fieldControl = (CheckBoxControl)this.CreateControlForInitVar(form.FormIdentity, variable);
      fieldControl.Name = variable.Id;
      fieldControl.IsAutoGenerated = true;
      fieldControl.IsChecked = Convert.ToBoolean(variable.Value, CultureInfo.InvariantCulture);
      fieldControl.TabIndex = cell.CellControls.Count;

      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      if (existingControl == null)
      {
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        var checkboxControl = existingControl as CheckBoxControl;
        if (checkboxControl == null)
        {
          form.RemoveControlUsingId(existingControl.Id);
          cell.CellControls.Add(fieldControl);
        }
      }

    }

    private void AddCalendarInitVarControl(Form form, Cell cell, JobVariable variable)
    {
      var existingControl = form.GetFormControl(variable.Id);
      var fieldControl = (CalendarControl)this.CreateControlForInitVar(form.FormIdentity, variable);
      fieldControl.Name = variable.Id;
      fieldControl.IsAutoGenerated = true;
      fieldControl.DefaultValue = new CalendarDefaultValue { DefaultValue = Convert.ToString(variable.Value, CultureInfo.InvariantCulture) };
      fieldControl.TabIndex = cell.CellControls.Count;

      if (!this.IsMfpForm(form))
      {
        SetFormControlLayoutAndWidth(fieldControl, form.FormLayout, fieldControl.Width);
      }

      if (existingControl == null)
      {
        cell.CellControls.Add(fieldControl);
      }
      else
      {
        var dateTimeControl = existingControl as CalendarControl;
        if (dateTimeControl == null)
        {
          form.RemoveControlUsingId(existingControl.Id);
          cell.CellControls.Add(fieldControl);
        }
      }
    }

    /// <summary>
    /// Adds the create-new-job action before the field validate actions; both are built from the
    /// capture field controls returned earlier.
    /// </summary>
    private void AddBasicActionsToForm(Form form, ProcessIdentity processIdentity, ProcessInitialization initVars, IEnumerable<FormControl> fieldControls, bool isDocument)
    {
      this.AddCreateNewJobAction(form, fieldControls, processIdentity, initVars);
      this.AddFieldValidateActions(form, fieldControls, isDocument);
    }

    /// <summary>
    /// Finds the action left from the previous form name, first by the subclass's naming and then
    /// by that name plus DeviceScanCreateNewJobAction, and replaces it with a freshly built action
    /// that keeps the old id. For example, a previous name of Scan1 falls back to
    /// Scan1DeviceScanCreateNewJobAction.
    /// </summary>
    private void AddCreateNewJobAction(Form form, IEnumerable<FormControl> fieldControls, ProcessIdentity processIdentity, ProcessInitialization initVars)
    {
      // check if there is any create job action with existing form name , then update that action instead of creating new one
      var existingCreateNewJobActionName = GetCreateNewJobActionName(this.existingFormName);
      var existingCreateNewJobAction = form.GetFormAction(existingCreateNewJobActionName, FormActionType.DotNet) as DotNetAction;

      // fall back to the action name as per scan good form
      if(existingCreateNewJobAction == null)
      {
        existingCreateNewJobActionName = this.existingFormName + "DeviceScanCreateNewJobAction";
        existingCreateNewJobAction = form.GetFormAction(existingCreateNewJobActionName, FormActionType.DotNet) as DotNetAction;
      }

      var createNewJobAction = this.CreateScanCreateNewJobAction(form.FormIdentity, fieldControls, processIdentity, initVars);
      if(existingCreateNewJobAction == null)
      {
        // With no earlier action, the new one is added only if no action name contains
        // DeviceScanCreateNewJobAction.
        if (form.Actions.Find(x => x.Identity.Name.Contains("DeviceScanCreateNewJobAction")) == null)
        {
          form.Actions.Add(createNewJobAction);
        }
      }
      else
      {
        // update the action, with id and name of existing action, so that it can be mapped with events later
        createNewJobAction.Identity.Id = existingCreateNewJobAction.Identity.Id;
        form.Actions.Replace(existingCreateNewJobAction, createNewJobAction);
      }

      // The first FormOkClick event gets a summary pointing at the action, matched by id; a link
      // from before only has its name updated, so a renamed form keeps a single link.
      var createNewJobFormEvent = form.FormEvents.FirstOrDefault(formEvent => formEvent.EventType == FormEventType.FormOkClick);
      if(createNewJobFormEvent != null)
      {
        var existingAction = createNewJobFormEvent.Actions.FirstOrDefault(x => x.Identity.Id == createNewJobAction.Identity.Id);
        if(existingAction == null)
        {
          createNewJobFormEvent.Actions.Add(new FormActionSummary { Identity = createNewJobAction.Identity });
        }
        else
        {
          existingAction.Identity.Name = createNewJobAction.Identity.Name;
        }
      }
    }

    /// <summary>
    /// Removes actions named Validate_ plus a deleted control's name, both from the form's actions
    /// and from the first DataChanged event; a control named Amount takes Validate_Amount with it.
    /// </summary>
    private void DeleteFieldValidateActionsForDeletedFields(Form form, IEnumerable<FormControl> controlsToBeDeleted)
    {
      form.Actions.RemoveAll(item => controlsToBeDeleted.FirstOrDefault(control => string.Format(CultureInfo.InvariantCulture, "Validate_{0}", control.Name) == item.Identity.Name) != null);
      var dynamicFormEvent = form.FormEvents.FirstOrDefault(formEvent => formEvent.EventType == FormEventType.DataChanged);
      if(dynamicFormEvent != null)
      {
        dynamicFormEvent.Actions.RemoveAll(x => controlsToBeDeleted.FirstOrDefault(control => string.Format(CultureInfo.InvariantCulture, "Validate_{0}", control.Name) == x.Identity.Name) != null);
      }
    }

    /// <summary>
    /// Builds one validate action per capture field control. The old action is looked up by the
    /// name the control had in the existingControls snapshot, so a renamed control's action is
    /// replaced in place: if control X was Amount and is now Total, Validate_Amount hands its id to
    /// the new Validate_Total.
    /// </summary>
    private void AddFieldValidateActions(Form form, IEnumerable<FormControl> fieldControls, bool isDocument)
    {
      foreach(var fieldControl in fieldControls)
      {
        FormAction existingAction = null;
        var existingControl = this.existingControls.FirstOrDefault(x => x.ControlId == fieldControl.Id);
        if(existingControl != null)
        {
          existingAction = form.Actions.FirstOrDefault(x => x.Identity.Name == string.Format(CultureInfo.InvariantCulture, "Validate_{0}", existingControl.ControlName));
        }

        var actualAction = this.CreateValidateDocumentFieldAction(fieldControl, isDocument);
        if(existingAction == null)
        {
          form.Actions.Add(actualAction);
        }
        else
        {
          actualAction.Identity.Id = existingAction.Identity.Id;
          form.Actions.Replace(existingAction, actualAction);

          // On a regenerated touchless verification form the old action is then dropped by name
          // from the control's change events, matching AssignFieldValidateAction, which links only
          // the form-level DataChanged event for that form type.
          if(this.isRegenerate && form.FormType == FormType.TouchlessVerification)
          {
            this.RemoveFieldValidateAction(fieldControl, existingAction);
          }
        }

        this.AssignFieldValidateAction(form, fieldControl, actualAction);
      }
    }

    /// <summary>
    /// Links the action by id into each of the control's data-changed, text, drop-down, radio and
    /// check box events, except on touchless verification forms, and into the first form-level
    /// DataChanged event. A link with the same id only gets the current name, so repeated builds
    /// add no duplicates.
    /// </summary>
    private void AssignFieldValidateAction(Form form, FormControl fieldControl, FormAction action)
    {
      if(form.FormType != FormType.TouchlessVerification )
      {
        foreach(var controlEvent in fieldControl.FormControlEvents.Where(controlEvent => controlEvent.EventType == FormEventType.ControlDataChanged || controlEvent.EventType == FormEventType.TextBoxChanged || controlEvent.EventType == FormEventType.DropDownSelectionChanged || controlEvent.EventType == FormEventType.RadioButtonChanged || controlEvent.EventType == FormEventType.CheckBoxChecked))
        {
          var actionInEvent = controlEvent.Actions.FirstOrDefault(x => x.Identity.Id == action.Identity.Id);
          if(actionInEvent == null)
          {
            controlEvent.Actions.Add(new FormActionSummary { Identity = action.Identity });
          }
          else
          {
            actionInEvent.Identity.Name = action.Identity.Name;
          }
        }
      }

      var dynamicFormEvent = form.FormEvents.FirstOrDefault(formEvent => formEvent.EventType == FormEventType.DataChanged);
      if(dynamicFormEvent != null)
      {
        var actionInEvent = dynamicFormEvent.Actions.FirstOrDefault(x => x.Identity.Id == action.Identity.Id);
        if(actionInEvent == null)
        {
          dynamicFormEvent.Actions.Add(new FormActionSummary { Identity = action.Identity });
        }
        else
        {
          actionInEvent.Identity.Name = action.Identity.Name;
        }
      }
    }

    /// <summary>
    /// Removes by action name, here the name of the action being replaced, from the text,
    /// drop-down, radio and check box events; ControlDataChanged events are not touched.
    /// </summary>
    private void RemoveFieldValidateAction(FormControl fieldControl, FormAction action)
    {
      foreach(var controlEvent in fieldControl.FormControlEvents.Where(controlEvent => controlEvent.EventType == FormEventType.TextBoxChanged || controlEvent.EventType == FormEventType.DropDownSelectionChanged || controlEvent.EventType == FormEventType.RadioButtonChanged || controlEvent.EventType == FormEventType.CheckBoxChecked))
      {
        controlEvent.Actions.Remove(action.Identity.Name);
      }
    }

    /// <summary>
    /// Builds the Validate_ plus control name .NET action on CaptureDocumentService; the method is
    /// ValidateDocumentField in document mode and ValidateFolderField otherwise.
    /// </summary>
    private DotNetAction CreateValidateDocumentFieldAction(FormControl control, bool isDocument)
    {
      var action = this.CreateDotNetAction();
      action.Method.AssemblyName = this.DotNetAssemblyName;
      action.Method.AssemblyLoadType = this.DotNetAssemblyLoadType.ToString();
      action.Method.AssemblyFilePath = this.DotNetAssemblyName;
      action.Identity.Name = string.Format(CultureInfo.InvariantCulture, "Validate_{0}", control.Name);
      action.Method.Parameters = this.CreateValidateFieldParameters(isDocument, control);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureDocumentService";
      action.Method.Name = isDocument ? "ValidateDocumentField" : "ValidateFolderField";

      return action;
    }

    /// <summary>
    /// Parameters go in a fixed order: session id, the document or folder type id, the field being
    /// validated, then the return value.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
    private ParameterCollection CreateValidateFieldParameters(bool isDocument, FormControl control)
    {
      var parameters = new ParameterCollection();
      var sessionId = this.CreateSessionIdParameter();

      Parameter refTypeId;
      if(isDocument)
      {
        refTypeId = this.CreateDocTypeIdParameter();
      }
      else
      {
        refTypeId = this.CreateFolderTypeIdParameter();
      }

      var controlMember = this.CreateValidateFieldParameter(control);
      var returnParameter = this.CreateValidateFieldReturnParameter(control);

      parameters.Add(sessionId);
      parameters.Add(refTypeId);
      parameters.Add(controlMember);
      parameters.Add(returnParameter);
      return parameters;
    }

    /// <summary>
    /// The field parameter is a RuntimeFieldValue whose members come from
    /// CreateValidateFieldParameterMembers.
    /// </summary>
    private Parameter CreateValidateFieldParameter(FormControl control)
    {
      var parameter = this.CreateInputParameterCommon();
      parameter.DataType = "Agility.Sdk.Model.Capture.RuntimeFieldValue";
      parameter.Name = "field";
      parameter.Member = this.CreateValidateFieldParameterMembers(control);
      return parameter;
    }

    /// <summary>
    /// Name is an inline constant, the capture field name found through the control id, which works
    /// because controls are looked up by their field's id throughout; Value reads the control
    /// itself by name from the form.
    /// </summary>
    private MemberCollection CreateValidateFieldParameterMembers(FormControl control)
    {
      var members = new MemberCollection();

      var nameMember = CreateBasicMember();
      nameMember.Name = "Name";

      nameMember.Source = "inline";
      nameMember.Field = string.Empty;
      nameMember.Value = this.GetFieldNameForControl(control.Id);

      var controlMember = CreateBasicMember();
      controlMember.Name = "Value";
      controlMember.Source = "form";
      controlMember.Field = control.Name;

      members.Add(nameMember);
      members.Add(controlMember);

      return members;
    }

    /// <summary>
    /// Direction ret marks this as the method's return value, mapped onto the form by
    /// CreateValidateFieldReturnParameterMembers.
    /// </summary>
    private Parameter CreateValidateFieldReturnParameter(FormControl control)
    {
      var parameter = this.CreateInputParameterCommon();
      parameter.DataType = "Agility.Sdk.Model.Capture.Validation.ValidationResult";
      parameter.Name = "Return Parameter";
      parameter.Direction = "ret";
      parameter.Member = this.CreateValidateFieldReturnParameterMembers(control);
      return parameter;
    }

    /// <summary>
    /// Maps the validation result onto the control: for a control named Amount, ErrorMessage goes
    /// to Amount.ErrorMessage and IsValid, typed System.Boolean, to Amount.IsValid. FormattedValue
    /// goes to the field the subclass names and is flagged as a selection for drop-down lists.
    /// </summary>
    private MemberCollection CreateValidateFieldReturnParameterMembers(FormControl control)
    {
      var members = new MemberCollection();

      var errorMessageMember = CreateBasicMember();
      errorMessageMember.Name = "ErrorMessage";
      errorMessageMember.Source = "form";
      errorMessageMember.Field = control.Name + ".ErrorMessage";

      var validMember = CreateBasicMember();
      validMember.Name = "IsValid";
      validMember.Source = "form";
      validMember.Field = control.Name + ".IsValid";
      validMember.MemberType = typeof(bool).FullName;

      var formattedValueMember = CreateBasicMember();
      formattedValueMember.Name = "FormattedValue";
      formattedValueMember.Source = "form";
      formattedValueMember.Field = this.GetReturnMemberFieldForControl(control.Name);
      formattedValueMember.Selection = control is DropDownListControl;

      members.Add(errorMessageMember);
      members.Add(validMember);
      members.Add(formattedValueMember);

      return members;
    }

    /// <summary>
    /// Base for input parameters: direction in, all text values empty and no selection; callers
    /// fill in type, name and members.
    /// </summary>
    private Parameter CreateInputParameterCommon()
    {
      return new Parameter
      {
        Direction = "in",
        Source = string.Empty,
        Field = string.Empty,
        Value = string.Empty,
        Selection = false,
      };
    }

    /// <summary>
    /// Builds the ScanCreateNewJob .NET action on CaptureDordalixService, named for the current
    /// form, with session id, job inputs and return parameters.
    /// </summary>
    private DotNetAction CreateScanCreateNewJobAction(FormIdentity formIdentity, IEnumerable<FormControl> updatedFormControls, ProcessIdentity processIdentity, ProcessInitialization initVars)
    {
      var action = this.CreateDotNetAction();
      action.Method.AssemblyName = this.DotNetAssemblyName;
      action.Method.AssemblyLoadType = this.DotNetAssemblyLoadType.ToString();
      action.Method.AssemblyFilePath = this.DotNetAssemblyName;
      action.Identity.Name = this.GetCreateNewJobActionName(formIdentity.Name);
      action.Method.Parameters = this.CreateDordalixScanCreateNewJobParameters(updatedFormControls, processIdentity, initVars);
      action.Method.ClassName = "TaldeRo.Sdk.CaptureDordalixService";
      action.Method.Name = "ScanCreateNewJob";
      return action;
    }

    /// <summary>
    /// Both the id and the name of the process are sent as inline string constants fixed when the
    /// form is built.
    /// </summary>
    private MemberCollection CreateProcessIdentityMembers(ProcessIdentity processIdentity)
    {
      var members = new MemberCollection();

      var identity = new Member();
      identity.Source = "inline";
      identity.Name = "Id";
      identity.MemberType = "System.String";
      identity.Value = processIdentity.Id;
      members.Add(identity);

      var name = new Member();
      name.Source = "inline";
      name.Name = "Name";
      name.MemberType = "System.String";
      name.Value = processIdentity.Name;
      members.Add(name);

      return members;
    }

    private ParameterCollection CreateDordalixScanCreateNewJobParameters(IEnumerable<FormControl> updatedFormControls, ProcessIdentity processIdentity, ProcessInitialization initVars)
    {
      var parameters = new ParameterCollection();

      var sessionId = this.CreateSessionIdParameter();
      var jobInitializationParameter = this.CreateDordalixScanCreateNewJobInputsParameter(updatedFormControls, processIdentity, initVars);
      var returnParameter = this.CreateDordalixScanCreateNewJobReturnParameter();

      parameters.Add(sessionId);
      parameters.Add(jobInitializationParameter);
      parameters.Add(returnParameter);

      return parameters;
    }

    private Parameter CreateDordalixScanCreateNewJobInputsParameter(IEnumerable<FormControl> updatedFormControls, ProcessIdentity processIdentity, ProcessInitialization initVars)
    {
      var parameter = this.CreateInputParameterCommon();
      parameter.DataType = "Agility.Sdk.Model.Capture.DordalixScanCreateNewJobInputs";
      parameter.Name = "dordalixCreateNewJobInputs";
      parameter.Member = this.CreateDordalixScanCreateNewJobInputsParameterMembers(updatedFormControls, processIdentity, initVars);
      return parameter;
    }

    /// <summary>
    /// Builds the JobInitialization member with an InputVariables array holding one InputVariable
    /// per input variable of a listed type or of ObjectVariableType, each with an inline Id and a
    /// Value; other types, such as Null, are left out of the array.
    /// </summary>
    private Member CreateDordalixJobInitializationMember(ProcessInitialization initVars)
    {
      var initMember = new Member();
      initMember.Source = string.Empty;
      initMember.Field = string.Empty;
      initMember.MemberType = "Agility.Sdk.Model.Jobs.JobInitialization";
      initMember.Name = "JobInitialization";
      initMember.Value = string.Empty;
      initMember.Selection = false;

      var variables = new Member();
      variables.Name = "InputVariables";
      variables.Source = string.Empty;
      variables.MemberType = "Agility.Sdk.Model.Variables.InputVariable[]";
      variables.Field = string.Empty;
      variables.Selection = false;
      variables.Index = 0;
      variables.SubMember = new MemberCollection();

      foreach(var var in initVars.InputVariables)
      {
        if(var.VariableType == VariableType.Boolean || 
          var.VariableType == VariableType.Char || 
          var.VariableType == VariableType.Double || 
          var.VariableType == VariableType.Date || 
          var.VariableType == VariableType.Money || 
          var.VariableType == VariableType.Decimal || 
          var.VariableType == VariableType.Long || 
          var.VariableType == VariableType.Integer || 
          var.VariableType == VariableType.Short || 
          var.VariableType == VariableType.String || 
          (int)var.VariableType == ObjectVariableType)
        {
          var variable = new Member();
          variable.Name = string.Empty;
          variable.Source = string.Empty;
          variable.MemberType = "Agility.Sdk.Model.Variables.InputVariable";
          variable.Field = string.Empty;
          variable.Selection = false;
          variable.Index = 0;

          var identity = new Member();
          identity.Name = "Id";
          identity.Source = "inline";
          identity.MemberType = "System.String";
          identity.Field = string.Empty;
          identity.Selection = false;
          identity.Index = 0;
          identity.Value = var.Id;

          var value = new Member();
          value.Name = "Value";
          value.MemberType = "System.Object";
          value.Index = 0;
          value.Selection = false;

          // special handling for scanned event
          if (string.Equals(var.Id, "SCANNED_EVENT_USED", StringComparison.OrdinalIgnoreCase))
          {
            // SCANNED_EVENT_USED always sends the inline value 1, since no control exists for it;
            // every other variable reads the form control named after its id, as AddInitVarsToCell
            // names them.
            value.Source = "inline";
            value.Field = string.Empty;
            value.Value = "1";
          }
          else
          {
            value.Source = "form";
            value.Field = var.Id;
            value.Value = string.Empty;
          }

          variable.SubMember = new MemberCollection();
          variable.SubMember.Add(identity);
          variable.SubMember.Add(value);

          variables.SubMember.Add(variable);
        }
      }

      initMember.SubMember = new MemberCollection();
      initMember.SubMember.Add(variables);

      return initMember;
    }

    /// <summary>
    /// Assembles the ScanCreateNewJob inputs: folder, document and classification ids taken from
    /// the form variables of the same names, the process type, the process identity, the job
    /// initialization and the capture field values.
    /// </summary>
    private MemberCollection CreateDordalixScanCreateNewJobInputsParameterMembers(IEnumerable<FormControl> updatedFormControls, ProcessIdentity processIdentity, ProcessInitialization initVars)
    {
      var members = new MemberCollection();

      var folderIdMember = CreateBasicMember();
      folderIdMember.Name = FolderVariableName;
      folderIdMember.Field = FolderVariableName;

      var docIdMember = CreateBasicMember();
      docIdMember.Name = DocumentVariableName;
      docIdMember.Field = DocumentVariableName;

      var classificationDocTypeIdMember = CreateBasicMember();
      classificationDocTypeIdMember.Name = "ClassificationGroupId";
      classificationDocTypeIdMember.Field = "ClassificationGroupId";

      var processType = CreateBasicMember();
      processType.Name = "ProcessType";
      processType.Source = "inline";
      // Invoice and case assessment send their enum value as a short string, together with
      // CaseReference read from the Case_Reference control; every other process type sends the
      // value of ProcessType.Unknown.
      if(this.currentProcessSummary.ProcessType == ProcessType.Invoice || this.currentProcessSummary.ProcessType == ProcessType.CaseAssessment)
      {
        if(this.currentProcessSummary.ProcessType == ProcessType.Invoice)
        {
          processType.Value = ((short)ProcessType.Invoice).ToString(CultureInfo.CurrentCulture);
        }
        else
        {
          processType.Value = ((short)ProcessType.CaseAssessment).ToString(CultureInfo.CurrentCulture);
        }

        members.Add(processType);

        var caseReference = CreateBasicMember();
        caseReference.Name = "CaseReference";
        caseReference.Field = "Case_Reference";
        caseReference.Source = "form";
        members.Add(caseReference);
      }
      else
      {
        processType.Value = ((short)ProcessType.Unknown).ToString(CultureInfo.CurrentCulture);
      }

      var processIdentityMember = CreateBasicMember();
      processIdentityMember.Name = "ProcessIdentity";
      processIdentityMember.Field = string.Empty;
      processIdentityMember.Source = string.Empty;
      processIdentityMember.MemberType = "Agility.Sdk.Model.Processes.ProcessIdentity";
      processIdentityMember.SubMember = this.CreateProcessIdentityMembers(processIdentity);

      var initialization = this.CreateDordalixJobInitializationMember(initVars);
      var fields = this.CreateDordalixFieldsMember(updatedFormControls);

      members.Add(folderIdMember);
      members.Add(docIdMember);
      members.Add(classificationDocTypeIdMember);
      members.Add(processType);
      members.Add(processIdentityMember);
      members.Add(initialization);
      members.Add(fields);

      return members;
    }

    /// <summary>
    /// Lists one RuntimeField per String, Number, Date, Boolean or Memo field of the loaded type;
    /// the member is DocumentFields when a document type was loaded and FolderFields otherwise, and
    /// with no type loaded it is an empty FolderFields array.
    /// </summary>
    private Member CreateDordalixFieldsMember(IEnumerable<FormControl> updatedFormControls)
    {
      var fieldsMember = new Member();
      fieldsMember.Name = this.documentType != null ? "DocumentFields" : "FolderFields";
      fieldsMember.Source = string.Empty;
      fieldsMember.MemberType = "Agility.Sdk.Model.Capture.RuntimeField[]";
      fieldsMember.Field = string.Empty;
      fieldsMember.Selection = false;
      fieldsMember.Index = 0;
      fieldsMember.SubMember = new MemberCollection();

      if(this.documentType != null && this.documentType.FieldGroups != null)
      {
        foreach(var fieldGroup in this.documentType.FieldGroups)
        {
          foreach(var field in fieldGroup.Fields)
          {
            if(field.FieldType == CaptureFieldType.String || field.FieldType == CaptureFieldType.Number || field.FieldType == CaptureFieldType.Date || field.FieldType == CaptureFieldType.Boolean || field.FieldType == CaptureFieldType.Memo)
            {
              fieldsMember.SubMember.Add(this.CreateRuntimeFieldMember(field, updatedFormControls));
            }
          }
        }
      }
      else if(this.folderType != null && this.folderType.FieldGroups != null)
      {
        foreach(var fieldGroup in this.folderType.FieldGroups)
        {
          foreach(var field in fieldGroup.Fields)
          {
            if(field.FieldType == CaptureFieldType.String || field.FieldType == CaptureFieldType.Number || field.FieldType == CaptureFieldType.Date || field.FieldType == CaptureFieldType.Boolean || field.FieldType == CaptureFieldType.Memo)
            {
              fieldsMember.SubMember.Add(this.CreateRuntimeFieldMember(field, updatedFormControls));
            }
          }
        }
      }

      return fieldsMember;
    }

    /// <summary>
    /// Each runtime field sends its id inline, reads its value from the control built for it, and
    /// fixes TableRow and TableColumn at -1.
    /// </summary>
    private Member CreateRuntimeFieldMember(CaptureField field, IEnumerable<FormControl> updatedFormControls)
    {
      var member = new Member { Name = string.Empty, Source = string.Empty, MemberType = "Agility.Sdk.Model.Capture.RuntimeField", Field = string.Empty, Selection = false, Index = 0 };

      var idSubMember = new Member();
      idSubMember.Name = "Id";
      idSubMember.Source = "inline";
      idSubMember.MemberType = "System.String";
      idSubMember.Field = string.Empty;
      idSubMember.Selection = false;
      idSubMember.Index = 0;
      idSubMember.Value = field.Identity.Id;

      var valueSubMember = new Member();
      valueSubMember.Name = "Value";
      valueSubMember.Source = "form";
      valueSubMember.MemberType = "System.Object";
      valueSubMember.Selection = false;
      valueSubMember.Index = 0;
      // The field name is empty when no control for the field is in the list, for example for a
      // field type the subclass maps to no control.
      valueSubMember.Field = this.GetControlNameUsingFieldId(field.Identity.Id, updatedFormControls);
      valueSubMember.Value = string.Empty;

      var tableRowSubMember = new Member();
      tableRowSubMember.Name = "TableRow";
      tableRowSubMember.Source = "inline";
      tableRowSubMember.MemberType = "System.String";
      tableRowSubMember.Field = string.Empty;
      tableRowSubMember.Selection = false;
      tableRowSubMember.Index = 0;
      tableRowSubMember.Value = "-1";

      var tableColSubMember = new Member();
      tableColSubMember.Name = "TableColumn";
      tableColSubMember.Source = "inline";
      tableColSubMember.MemberType = "System.String";
      tableColSubMember.Field = string.Empty;
      tableColSubMember.Selection = false;
      tableColSubMember.Index = 0;
      tableColSubMember.Value = "-1";

      member.SubMember = new MemberCollection();
      member.SubMember.Add(idSubMember);
      member.SubMember.Add(valueSubMember);
      member.SubMember.Add(tableRowSubMember);
      member.SubMember.Add(tableColSubMember);

      return member;
    }

    /// <summary>
    /// Finds the control by the field's id and returns its name, or an empty string when none
    /// matches.
    /// </summary>
    private string GetControlNameUsingFieldId(string fieldId, IEnumerable<FormControl> formControls)
    {
      var foundControl = formControls.FirstOrDefault(x => x.Id == fieldId);

      if(foundControl == null)
      {
        return string.Empty;
      }

      return foundControl.Name;
    }

    /// <summary>
    /// Return parameter of ScanCreateNewJob, typed as DordalixScanCreateNewJobOutputs.
    /// </summary>
    private Parameter CreateDordalixScanCreateNewJobReturnParameter()
    {
      return new Parameter
      {
        Direction = "ret",
        Source = string.Empty,
        Field = string.Empty,
        DataType = "Agility.Sdk.Model.Capture.DordalixScanCreateNewJobOutputs",
        Name = "Return Parameter",
        Value = string.Empty,
        Selection = false,
        Member = this.CreateDordalixScanCreateNewJobReturnParameterMembers()
      };
    }

    /// <summary>
    /// Maps FolderId, DocumentId and JobId of the outputs back onto the form variables of those
    /// names, which AddScanFormVariables created empty.
    /// </summary>
    private MemberCollection CreateDordalixScanCreateNewJobReturnParameterMembers()
    {
      var members = new MemberCollection();

      var folderMember = CreateBasicMember();
      folderMember.Name = FolderId;
      folderMember.Field = FolderId;

      var docMember = CreateBasicMember();
      docMember.Name = DocumentId;
      docMember.Field = DocumentId;

      var jobMember = CreateBasicMember();
      jobMember.Name = "JobId";
      jobMember.Field = "JobId";

      members.Add(folderMember);
      members.Add(docMember);
      members.Add(jobMember);

      return members;
    }

    #region String Members
    /// <summary>
    /// Folder fields take precedence here, while CreateDordalixFieldsMember gives documents precedence.
    /// Both types are set only when both identities are given.
    /// </summary>
    private string GetFieldNameForControl(string controlId)
    {
      // Reached only for controls built from the loaded type, so one of the two types is set;
      // First still throws InvalidOperationException if the id matches no field.
      return (folderType != null ? folderType.FieldGroups : documentType.FieldGroups).SelectMany(
              fieldGroup => fieldGroup.Fields,
              (fieldGroup, captureField) => captureField).First(x => x.Identity.Id == controlId).Name;
    }
    #endregion
  }
}
