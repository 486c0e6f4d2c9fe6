/*
 * Builds and rebuilds the touch-screen "create new job" scan form for capture-enabled processes,
 * each as a desktop form that holds an MFP-targeted tablet form. GenerateForm makes one new form
 * per process with CreateMFPForm, and RegenerateForm reworks an existing form in place; both then
 * call BuildScanCNJForm and save. BuildScanCNJForm lays out a properties cell, defers to the base
 * builder, adds the field-validation actions and then the Scan, Scan Settings and Cancel buttons,
 * whose Tap events are wired to actions found by name. That order matters: a button skips wiring
 * for any action that does not exist yet. The type-mapping overrides turn capture fields and job
 * variables into touch controls with one shared size scheme.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.BuildForms;

using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;

using DalsaTix.Common.Constants;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Forms
{
  /// <summary>
  /// Turns capture-enabled process definitions into MFP scan forms. It keeps the current build
  /// options in buildFormData between calls, and RegenerateForm replaces that field.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "the classes coupled are simple modal classes of form objects")]
  internal class MFPScanCreateNewJobFormBuilder : DeviceFormBuilder
  {
    #region Constants

    /// <summary>
    /// Names of form actions, looked up by name so that an action already on the form is reused
    /// rather than added again.
    /// </summary>
    private const string FireScannedEventActionName = "FireScannedEvent";
    private const string RedirectToOriginActionName = "RedirectToOrigin";
    private const string CreateNewJobActionName = "CreateNewJob";

    /// <summary>
    /// Assigned as the Id of the properties cell on every build, so new and regenerated forms give
    /// that cell the same Id.
    /// </summary>
    private const string ControlCellId = "816EEE43B15F4499925FE7B2336AE729";

    //Cell width properties
    private const double Cell2FixedWidth = 1050.00;

    // Control layout
    private const double ControlPercentageWidth = 99.0;
    /// <summary>
    /// Sizes for input controls: capture-field controls and init-variable controls found by
    /// UpdateInitVarsSettings get height 50 and width 150; init-variable labels get height 35.
    /// </summary>
    private const double ControlHeight = 50.0;
    private const double ControlWidth = 150.0;
    private const double ControlLabelHeight = 35.0;

    // Save and Back button properties
    private const double ButtonWidth = 32.0;
    /// <summary>
    /// Sizes for buttons newly created in AddCreateNewJobActionButtonsCell; a button already on the
    /// form keeps its own sizes. ButtonMargin also sets the capture-field control margins and is
    /// subtracted on both sides of a new row's width.
    /// </summary>
    private const double ButtonFixedWidth = 78.0;
    private const double ButtonMargin = 2.0;
    private const double ButtonDefaultHeight = 50.0;

    // Actions related
    private const string ValidateFieldsCompositeAction = "Validate_Fields";
    /// <summary>
    /// Names of the validation actions that the Scan button's Tap event runs around the Scan
    /// action. The same names are used to strip them from that event before it is rewired.
    /// </summary>
    private const string IfFieldsValidBeginCondition = "AreFieldsValid";
    private const string IfFieldsValidEndCondition = "AreFieldsValidEnd";
    private const string ApplyFieldsValidationAction = "ApplyFieldsValidation";

    #endregion

    #region Private Fields

    /// <summary>
    /// Build options for the current call; GenerateForm reads its Processes, CategoryIdentity,
    /// FormIdentity and BuildAndRelease. It is null when the constructor receives a BuildFormData
    /// that is not a BuildCNJFormData.
    /// </summary>
    private BuildCNJFormData buildFormData;
    /// <summary>
    /// Read once from the server form-control settings when the builder is constructed, then
    /// applied to every label this instance creates or updates.
    /// </summary>
    private LabelPosition ControlLabelPosition = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;

    #endregion

    #region Constructor

    /// <summary>
    /// Keeps the build options through an "as" cast, so an argument of any other BuildFormData type
    /// leaves the field null.
    /// </summary>
    public MFPScanCreateNewJobFormBuilder(BuildFormData buildFormData)
    {
      this.buildFormData = buildFormData as BuildCNJFormData;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Creates and saves one form per process in buildFormData.Processes. A process without
    /// capture, or a save that fails because the form name is taken, adds a result with an error
    /// message and the loop goes on. Any other fault from SaveForm is rethrown and ends the whole
    /// call.
    /// </summary>
    public override BuildFormResultCollection GenerateForm(string sessionId)
    {
      BuildFormResultCollection buildResult = new BuildFormResultCollection();

      // Each pass builds an independent form; nothing built for one process is reused for the
      // next.
      foreach (ProcessSummary processDef in this.buildFormData.Processes)
      {
        BuildFormResult processFormFormResult = new BuildFormResult();
        MFPScanCNJForm scanModuleForm = null;
        ProcessSummary currentProcess = processDef;

        // A process without capture gets an error message and no form. Only results with an error
        // message are added to buildResult, so an empty collection means every process succeeded.
        if (!currentProcess.CaptureEnabled)
        {
          string errorMessage = string.Format(CultureInfo.CurrentCulture,
                                              Strings.GetString(StringName.SelectedProcess0HasNullValueForCaptureSattingsError),
                                              currentProcess.Identity.Name);
          processFormFormResult.ErrorMessage = errorMessage;
          buildResult.Add(processFormFormResult);
          continue;
        }

        // CreateMFPForm returns the outer desktop form with its tablet form already attached. The
        // first cell collection of the tablet form's first column is then emptied, so the cells
        // added by BuildScanCNJForm start from an empty row.
        scanModuleForm = CreateMFPForm(sessionId, this.buildFormData, processDef.Identity);
        scanModuleForm.TabletForm.Columns[0].Rows[0].Cells.Clear();

        scanModuleForm.UseRelativeHeight = true;
        scanModuleForm.ShowMandatoryAsterisk = true;
        string formName = scanModuleForm.FormIdentity.Name;

        // The process's init variables supply both the input controls and the folder and document
        // types passed to the builder.
        ProcessInitialization processInitVars = CaptureFormVariableHelper.GetProcessInitVariables(sessionId, currentProcess.Identity);
        ProcessCaptureSettings captureSettings = this.GetProcessCaptureSettings(sessionId, currentProcess.Identity);
        // The classification group version is set to 0.0 before the settings are passed on;
        // RegenerateForm does the same.
        captureSettings.ClassificationGroup.Version = 0.0;

        DocumentTypeIdentity documentType = CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitVars);
        FolderTypeIdentity folderType = CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitVars);

        // Passing false marks this as a new build. On this path AddSpecificFormActions also wires
        // the timer-reset and activity-initialized events, and the validation actions are added
        // without first removing old ones.
        this.BuildScanCNJForm(currentProcess, scanModuleForm.TabletForm, processInitVars, false, formName, folderType, documentType, captureSettings);

        try
        {
          // Only the outer form is passed to SaveForm; the tablet form travels inside it as
          // TabletForm.
          this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, scanModuleForm);
        }
        catch (System.ServiceModel.FaultException fe)
        {
          // A name clash becomes a per-process error that names the form. Every other fault is
          // rethrown unchanged.
          if (ExceptionHandler.GetErrorCode(fe) == ErrorCode.FormExists)
          {
            processFormFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture,
                                                        ErrorStrings.GetErrorString(ErrorCode.FormWithName0Exists),
                                                        scanModuleForm.FormIdentity.Name);
            buildResult.Add(processFormFormResult);
          }
          else
          {
            throw;
          }
        }
      }

      return buildResult;
    }

    /// <summary>
    /// Rebuilds an existing MFP scan form from the current definition of its process and saves it
    /// as a regeneration of the same form. Errors (capture disabled, or the form name already
    /// taken) are collected in RegenerateFormsResult.Errors. Other save faults propagate.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
    public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
    {
      ArgumentValidator.ValidateForNotNull("form", form);
      ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

      // Copied field by field before any change, so that SourceFormIdentity, set at the end, holds
      // the id, name and version the form had on entry.
      FormIdentity oldFormIdentity = new FormIdentity()
      {
        Id = form.FormIdentity.Id,
        Name = form.FormIdentity.Name,
        Version = form.FormIdentity.Version
      };

      // A fresh result per call; errors from earlier calls on this instance do not carry over.
      this.RegenerateFormsResult = new RegenerateFormsResult();

      MFPScanCNJForm currMFPScanCNJForm = form as MFPScanCNJForm;
      string formName = form.FormIdentity.Name;

      // Replaces the options given to the constructor. Only BuildAndRelease is filled in below,
      // and this path never calls CreateMFPForm, which is the method that reads CategoryIdentity
      // and FormIdentity.
      this.buildFormData = new BuildCNJFormData();

      //get process
      ProcessSummary processDef = new ProcessReader().GetProcessSummary(
          new ProcessIdentity() { Id = currMFPScanCNJForm.FormGenerationSettings.Identity.Id }, true, false);

      // The process is read again through its id, so a process whose capture has been turned off
      // since the form was built ends the call with an error before the form is touched.
      if (!processDef.CaptureEnabled)
      {
        string errorMessage = string.Format(CultureInfo.CurrentCulture,
                                              Strings.GetString(StringName.SelectedProcess0HasNullValueForCaptureSattingsError),
                                              processDef.Identity.Name);
        this.RegenerateFormsResult.Errors.Add(errorMessage);
        return this.RegenerateFormsResult;
      }

      // The release flag comes from the regenerate options and later sets the form status, for
      // example Released when the option is true and UnReleased otherwise.
      this.buildFormData.BuildAndRelease = regenerateFormOptions.Release;
      this.UpdateFormUsingRegenerateOptions(currMFPScanCNJForm, regenerateFormOptions);

      // get current process init variables and capture settings
      ProcessInitialization processInitVars = CaptureFormVariableHelper.GetProcessInitVariables(sessionId, processDef.Identity);
      ProcessCaptureSettings captureSettings = this.GetProcessCaptureSettings(sessionId, processDef.Identity);
      captureSettings.ClassificationGroup.Version = 0.0;

      DocumentTypeIdentity documentType = CaptureFormVariableHelper.GetDocumentTypeFromProcessInputVariables(processInitVars);
      FolderTypeIdentity folderType = CaptureFormVariableHelper.GetFolderTypeFromProcessInputVariables(processInitVars);

      // Enforce the tablet form upgrade
      new MFPFormBuilder().Upgrade731Forms(form.TabletForm, true);
      // Both upgrade steps run on the tablet form before the rebuild, so BuildScanCNJForm works on
      // the upgraded layout.
      new MFPFormBuilder().Upgrade732Forms(form.TabletForm);

      // regenerate form true.
      this.BuildScanCNJForm(processDef, currMFPScanCNJForm.TabletForm, processInitVars, true, formName, folderType, documentType, captureSettings);

      try
      {
        // Status, modification time and user are set on the outer form first, because
        // UpdateSharedProps below copies them to the tablet form.
        form.Status = this.buildFormData.BuildAndRelease ? FormStatus.Released : FormStatus.UnReleased;
        form.LastModifiedDateTime = DateTime.Now;
        form.LastModifiedByUser = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None).Id;
        // ScanStatus is reset to Started on the tablet form, the same value CreateMFPForm gives a
        // new form.
        currMFPScanCNJForm.TabletForm.FormVariables.AddOrUpdateFormVariable(CreateFormVariable("ScanStatus", (int)ModuleStatus.Started, string.Empty));
        this.UpdateSharedProps(currMFPScanCNJForm.TabletForm, currMFPScanCNJForm);

        // Marks the save as a regeneration of the form whose identity was captured on entry.
        currMFPScanCNJForm.SourceFormIdentity = oldFormIdentity;
        currMFPScanCNJForm.IsRegenerateForm = true;
        this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, currMFPScanCNJForm, regenerateFormOptions);
      }
      catch (System.ServiceModel.FaultException fe)
      {
        // Same handling as in GenerateForm: a name clash is reported in Errors and returned, and
        // any other fault is rethrown.
        if (ExceptionHandler.GetErrorCode(fe) == ErrorCode.FormExists)
        {
          this.RegenerateFormsResult.Errors.Add(string.Format(CultureInfo.InvariantCulture,
                                                      ErrorStrings.GetErrorString(ErrorCode.FormWithName0Exists),
                                                      form.FormIdentity.Name));
          return this.RegenerateFormsResult;
        }
        else
        {
          throw;
        }
      }

      return this.RegenerateFormsResult;
    }

    /// <summary>
    /// Lays out the tablet form in a fixed order: the properties cell ("Cell2"), the base build,
    /// one extra row, the validation actions, the button cell, and finally the init-variable sizes.
    /// The validation actions must exist before the button cell is built, because each button wires
    /// only actions it can find by name.
    /// </summary>
    protected override void BuildScanCNJForm(ProcessSummary process, Form form, ProcessInitialization initVars,
                                            bool isRegenerate, string existingFormName, FolderTypeIdentity folderType,
                                            DocumentTypeIdentity docType, ProcessCaptureSettings processCaptureSettings)
    {
      int cleanupTabIndex = 0;

      // A new cell gets default variable-cell properties plus the fixed width and Id, then
      // AddOrUpdateCell puts it into the form under the name "Cell2".
      Cell propertiesCell = new Cell();

      new MFPFormBuilder().SetDefaultPropertiesForVariablesCell(propertiesCell);
      propertiesCell.Width = MFPScanCreateNewJobFormBuilder.Cell2FixedWidth;
      propertiesCell.Id = ControlCellId;

      // Create/Update Properties cell
      this.AddOrUpdateCell(form, ref propertiesCell, "Cell2", cleanupTabIndex);

      // The base build runs between the properties cell and the extra row.
      base.BuildScanCNJForm(process, form, initVars, isRegenerate, existingFormName, folderType, docType, processCaptureSettings);

      // Adds a row to the first column only if that column has at most one row (see
      // AddRowToColumn).
      this.AddRowToColumn(form.Columns[0]);

      // Add required actions
      this.AddFieldsValidationActions(form, isRegenerate);

      //Create/Update ActionButtons cell
      this.AddCreateNewJobActionButtonsCell(form);

      // Make sure now correct layout values are applied to init var controls
      this.UpdateInitVarsSettings(form, initVars);
    }

    /// <summary>
    /// Picks the touch control used on the form for a capture field. Only BusUnitLink, CheckBox and
    /// DateTimeWithCalendar get a special control; every other field type, Text and TextArea
    /// included, becomes a TouchTextBox.
    /// </summary>
    protected override FormControlType GetFormControlTypeForCaptureFieldType(CaptureFieldType captureFieldType)
    {
      switch (captureFieldType)
      {
        case CaptureFieldType.BusUnitLink:
          return FormControlType.TouchDropDownList;
        case CaptureFieldType.CheckBox:
          return FormControlType.TouchCheckBox;
        case CaptureFieldType.DateTimeWithCalendar:
          return FormControlType.TouchCalendar;
        default:
          return FormControlType.TouchTextBox;
      }
    }

    /// <summary>
    /// Maps a capture field type to the base control kind that CreateControlForCaptureField
    /// switches on. Any type not listed maps to UnSet, and that field gets no control.
    /// </summary>
    protected override FormControlType GetBaseControlTypeForCaptureFieldType(CaptureFieldType fieldType)
    {
      switch (fieldType)
      {
        case CaptureFieldType.BusUnitLink:
          return FormControlType.DropDownList;
        case CaptureFieldType.CheckBox:
          return FormControlType.CheckBox;
        case CaptureFieldType.DateTimeWithCalendar:
          return FormControlType.Calendar;
        case CaptureFieldType.Text:
        case CaptureFieldType.TextArea:
          return FormControlType.TextBox;
        default:
          return FormControlType.UnSet;
      }
    }

    /// <summary>
    /// Maps an init variable's type to a base control kind. Numeric types, String and
    /// GlobalVariable all map to TextBox; any type not listed maps to UnSet and is skipped by both
    /// CreateControlForInitVar and UpdateInitVarsSettings.
    /// </summary>
    protected override FormControlType GetBaseControlTypeForVariableType(VariableType variableType)
    {
      switch (variableType)
      {
        case VariableType.Date:
          return FormControlType.Calendar;
        case VariableType.Boolean:
          return FormControlType.CheckBox;
        case VariableType.Int16:
        case VariableType.String:
        case VariableType.Double:
        case VariableType.Long:
        case VariableType.Decimal:
        case VariableType.Currency:
        case VariableType.GlobalVariable:
          return FormControlType.TextBox;
        default:
          return FormControlType.UnSet;
      }
    }

    /// <summary>
    /// Returns null when the field's type maps to UnSet. Otherwise every control it returns is
    /// marked Mandatory, so on this form each capture field it creates is required.
    /// </summary>
    protected override FormControl CreateControlForCaptureField(FormIdentity formIdentity, CaptureField field)
    {
      FormControl formControl = null;

      ArgumentValidator.ValidateForNotNull("field", field);

      // The switch runs on the base control kind, but each Create… helper builds the matching
      // touch control. For example, DateTimeWithCalendar maps to Calendar and gets a
      // TouchCalendarControl.
      switch (this.GetBaseControlTypeForCaptureFieldType(field.FieldType))
      {
        case FormControlType.TextBox:
          formControl = this.CreateTextCaptureField(formIdentity, field);
          break;
        case FormControlType.DropDownList:
          formControl = this.CreateComboBoxCaptureField(formIdentity, field);
          break;
        case FormControlType.CheckBox:
          formControl = this.CreateCheckBoxCaptureField(formIdentity, field);
          break;
        case FormControlType.Calendar:
          formControl = this.CreateCalendarCaptureField(formIdentity, field);
          break;
      }

      if (formControl != null)
        formControl.State = DisplayRuleSetting.Mandatory.ToString();

      return formControl;
    }

    /// <summary>
    /// Left empty, so this builder makes no change to an existing capture-field control through
    /// this hook.
    /// </summary>
    protected override void UpdateCaptureFieldControl(FormControl formControl, CaptureField field)
    {
    }

    /// <summary>
    /// Returns null for variable types that map to UnSet. The controls it returns start at height
    /// 22 and 50% width until UpdateInitVarsSettings resizes any it finds by variable Id.
    /// </summary>
    protected override FormControl CreateControlForInitVar(FormIdentity formIdentity, JobVariable variable)
    {
      ArgumentValidator.ValidateForNotNull("variable", variable);

      FormControl formControl = null;

      switch (this.GetBaseControlTypeForVariableType(variable.VariableType))
      {
        case FormControlType.TextBox:
          formControl = this.CreateTextInitVarControl(formIdentity, variable);
          break;
        case FormControlType.CheckBox:
          formControl = this.CreateCheckBoxInitVarControl(formIdentity, variable);
          break;
        case FormControlType.Calendar:
          formControl = this.CreateCalendarInitVarControl(formIdentity, variable);
          break;
      }

      return formControl;
    }

    /// <summary>
    /// Builds the case reference as a touch text box at 50% width with a fixed "Case Ref" label
    /// that is 150 wide, 35 high and has no margin.
    /// </summary>
    protected override TextBoxControl CreateControlForCaseReference(FormIdentity formIdentity)
    {
      TextBoxControl txtCaseRef = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchTextBox, false);
      txtCaseRef.PercentageWidth = 50.0;

      // create touch label control for this textbox control
      txtCaseRef.Label = this.CreateTouchLabel(formIdentity, "Case Ref");
      txtCaseRef.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      txtCaseRef.Label.Margin = new Margin(0.0);
      txtCaseRef.Label.ControlLayout = 0.0;

      // assign right height and width for the Name control and its label
      txtCaseRef.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      txtCaseRef.Label.Height = MFPScanCreateNewJobFormBuilder.ControlLabelHeight;
      txtCaseRef.LabelPosition = ControlLabelPosition;

      return txtCaseRef;
    }

    /// <summary>
    /// Every row this builder adds through this overload targets the tablet device.
    /// </summary>
    protected override void AddRow(FormColumn column, Form form, int index)
    {
      this.AddRow(column, form, FormTargetDevice.Tablet, index);
    }

    /// <summary>
    /// Makes sure the fire-scanned, redirect, Scan, Scan Settings, GetScanVrsProfile and
    /// TerminateJob actions exist, and wires form-level events to some of them. Each action is
    /// created only when a lookup does not find it, so running this again on a regenerated form
    /// adds no second copy.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is nothing but a series of form action creations and assignings to events")]
    protected override void AddSpecificFormActions(Form form, bool isRegenerate)
    {
      ArgumentValidator.ValidateForNotNull("form", form);

      // Ensure that the correct actions exists
      FormAction fireScannedEventAction = form.Actions.FirstOrDefault(x => x.Identity.Name == FireScannedEventActionName);
      // A name-only lookup, unlike the Scan, ScanSettings and TerminateJob lookups below, which
      // also match the action type.
      if (fireScannedEventAction == null)
      {
        fireScannedEventAction = this.GenerateFireScannedEventAction();
        form.Actions.Add(fireScannedEventAction);
      }

      FormAction redirectToOriginActionAction = form.Actions.FirstOrDefault(x => x.Identity.Name == RedirectToOriginActionName);
      if (redirectToOriginActionAction == null)
      {
        redirectToOriginActionAction = this.GenerateRedirectToOriginAction();
        form.Actions.Add(redirectToOriginActionAction);
      }

      // A new Scan action is created when no MFPScan action is named "Scan", or when the one found
      // is not an MFPScanAction.
      MFPScanAction scanAction = form.GetFormAction("Scan", FormActionType.MFPScan) as MFPScanAction;
      if (scanAction == null)
      {
        scanAction = CreateMFPScanAction(form.FormIdentity);
        form.Actions.Add(scanAction);
      }

      // Update formVariables for start and destination settings
      this.AddMFPScanFormVariables(form);

      // Same pattern for ScanSettings: a missing action, or one of the wrong class, is replaced by
      // a newly created one added to the form.
      MFPScanSettingsAction scanSettingsAction = form.GetFormAction("ScanSettings", FormActionType.MFPScanSettings) as MFPScanSettingsAction;
      if (scanSettingsAction == null)
      {
        scanSettingsAction = CreateMFPScanSettingsAction();
        form.Actions.Add(scanSettingsAction);
      }

      EventLanguage defaultEventLanguage = new EventLanguage()
      {
        Id = "Default",
        Language = "Default"
      };

      // Found by name only and created with CreateGetScanVrsProfileAction when missing.
      FormAction scanVrsProfileAction = form.Actions.FirstOrDefault(x => x.Identity.Name == "GetScanVrsProfile");

      if (scanVrsProfileAction == null)
      {
        scanVrsProfileAction = this.CreateGetScanVrsProfileAction();
        form.Actions.Add(scanVrsProfileAction);
      }

      // TerminateJob must be a DotNet action to count as present.
      DotNetAction terminateJobAction = form.GetFormAction("TerminateJob", FormActionType.DotNet) as DotNetAction;
      if (terminateJobAction == null)
      {
        terminateJobAction = this.GenerateTerminateJobAction();
        form.Actions.Add(terminateJobAction);
      }

      // These summaries are looked up again by name. Because the actions were just ensured above,
      // they normally carry real identities; a lookup that finds nothing leaves a summary with no
      // identity.
      FormActionSummary formActionSummaryGetScanVrsProfile = new FormActionSummary();
      FormAction getScanVrsProfile = form.Actions.FirstOrDefault(item => item.Identity.Name == "GetScanVrsProfile");
      if (getScanVrsProfile != null)
      {
        formActionSummaryGetScanVrsProfile.Identity = getScanVrsProfile.Identity;
      }

      FormActionSummary formActionSummaryTerminateJobAction = new FormActionSummary();
      FormAction terminateJobAct = form.Actions.FirstOrDefault(item => item.Identity.Name == "TerminateJob");
      if (terminateJobAct != null)
      {
        formActionSummaryTerminateJobAction.Identity = terminateJobAct.Identity;
      }

      FormActionSummary formActionSummaryCreateNewJob = new FormActionSummary();
      // Despite the variable names, this summary refers to the RedirectToOrigin action, not
      // CreateNewJob.
      FormAction createNewJob = form.Actions.FirstOrDefault(item => item.Identity.Name == RedirectToOriginActionName);
      if (createNewJob != null)
      {
        formActionSummaryCreateNewJob.Identity = createNewJob.Identity;
      }

      // Each DOMLoaded event gets the GetScanVrsProfile action. Each TimerTicked event gets
      // TerminateJob and then RedirectToOrigin. AddOrReplace is used here, and this runs on both
      // new and regenerated forms.
      foreach (FormEvent evt in form.FormEvents)
      {
        if (evt.EventType == FormEventType.DOMLoaded)
        {
          evt.Actions.AddOrReplace(evt, formActionSummaryGetScanVrsProfile);
        }
        else if (evt.EventType == FormEventType.TimerTicked)
        {
          evt.Actions.AddOrReplace(evt, formActionSummaryTerminateJobAction);
          evt.Actions.AddOrReplace(evt, formActionSummaryCreateNewJob);
        }
      }

      // Runs only for a new form; on regenerate these events keep the wiring they already have.
      // First throws InvalidOperationException if the form lacks a TimerReset or
      // ActivityInitialized event, or an action named by GetCreateNewJobActionName.
      if (!isRegenerate)
      {
        form.FormEvents.First(x => x.EventType == FormEventType.TimerReset).Actions.Add(new FormActionSummary { Identity = redirectToOriginActionAction.Identity });

        // On activity start the CreateNewJob action is added before Scan, so the job exists before
        // scanning begins.
        FormEvent activity = form.FormEvents.First(x => x.EventType == FormEventType.ActivityInitialized);

        activity.Actions.Add(new FormActionSummary { Identity = form.Actions.First(x => x.Identity.Name == this.GetCreateNewJobActionName(form.FormIdentity.Name)).Identity });
        activity.Actions.Add(new FormActionSummary { Identity = scanAction.Identity });
      }
    }

    /// <summary>
    /// Ignores the form name and always returns the fixed name "CreateNewJob", so every form built
    /// here uses the same action name.
    /// </summary>
    protected override string GetCreateNewJobActionName(string formName)
    {
      return MFPScanCreateNewJobFormBuilder.CreateNewJobActionName;
    }

    /// <summary>
    /// The control name is returned unchanged as the return member field.
    /// </summary>
    protected override string GetReturnMemberFieldForControl(string control)
    {
      return control;
    }

    #endregion

    #region Private helper methods
    /// <summary>
    /// Adds or updates "Cell4" with the Scan, Scan Settings and Cancel buttons and wires their Tap
    /// events to actions found by name. It does nothing when the form has no actions. Existing
    /// buttons are looked up by name and reused; new ones get the default button sizes. Tab order
    /// is 0, 1 and 2 in that sequence.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is Okay")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
    private void AddCreateNewJobActionButtonsCell(Form createNewJobForm)
    {
      ArgumentValidator.ValidateForNotNull("createNewJobForm", createNewJobForm);
      double cellHeight = 0;
      int cleanupTabIndex = 0;

      if (createNewJobForm.Actions != null && createNewJobForm.Actions.Count > 0)
      {
        Cell actionButtonsCell = new Cell();

        new MFPFormBuilder().SetDefaultPropertiesForActionButtonsCell(actionButtonsCell);

        // The last argument passed here is 1, while the properties cell passes 0.
        this.AddOrUpdateCell(createNewJobForm, ref actionButtonsCell, "Cell4", 1);

        // The cast assumes that any control named "buttonScan" is a TouchButtonControl.
        TouchButtonControl buttonScan = (TouchButtonControl)createNewJobForm.GetFormControl("buttonScan");

        if (buttonScan == null)
        {
          buttonScan = (TouchButtonControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.TouchButton, false);
          buttonScan.Name = "buttonScan";
          buttonScan.Text = Strings.GetString(StringName.Scan);
          buttonScan.PercentageWidth = ButtonWidth;
          buttonScan.Width = ButtonFixedWidth;
          buttonScan.Margin = new Margin(ButtonMargin);
          buttonScan.Height = ButtonDefaultHeight;
        }

        cellHeight += buttonScan.Height;
        // Tab indexes are reassigned on every build, so reused buttons also get 0, 1 and 2.
        buttonScan.TabIndex = cleanupTabIndex++;

        // A button is added to the cell only when the form does not already contain it, so a
        // regenerated form keeps its existing buttons where they are.
        if (createNewJobForm.GetFormControl("buttonScan") == null)
        {
          actionButtonsCell.CellControls.Add(buttonScan);
        }

        // Ensure that no 'scan button' forms actions are associated from the default SP.
        this.RemoveScanButtonActionsAssociations(buttonScan);

        // Each Tap wiring below uses AddOrReplace and stops at the first Tap event; the call
        // order defines the execution order, with Scan placed between the begin and end conditions
        // so it only runs when all fields are valid.
        FormAction validateFieldsCompositeAction = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == ValidateFieldsCompositeAction);

        // The composite holds every Validate_ action for the form's controls. It is missing when
        // CreateValidateFieldsCompositeAction found no controls or no actions, and then this step
        // is skipped. Because a regenerated form gets a composite with a new Id, the old Tap
        // entries were first removed by name.
        if (validateFieldsCompositeAction != null && validateFieldsCompositeAction.Identity != null)
        {
          FormActionSummary validateFieldsSummary = new FormActionSummary { Identity = validateFieldsCompositeAction.Identity };

          foreach (FormEvent evt in buttonScan.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, validateFieldsSummary);
              break;
            }
          }
        }

        // The begin condition exists only if at least one control has a DotNet Validate_ action.
        // Without it the scan sequence has no condition around Scan.
        FormAction ifFieldsValidBeginCondition = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == IfFieldsValidBeginCondition);

        if (ifFieldsValidBeginCondition != null && ifFieldsValidBeginCondition.Identity != null)
        {
          FormActionSummary ifFieldsValidCondition = new FormActionSummary { Identity = ifFieldsValidBeginCondition.Identity };

          foreach (FormEvent evt in buttonScan.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, ifFieldsValidCondition);
              break;
            }
          }
        }

        // CreateNewJob must already exist on the form; no identity check is made here, unlike for
        // the validation actions.
        FormAction createNewJobAction = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == CreateNewJobActionName);

        if (createNewJobAction != null)
        {
          FormActionIdentity newJobActionIdentitity = createNewJobAction.Identity;
          FormActionSummary createNewJobSummary = new FormActionSummary();
          createNewJobSummary.Identity = newJobActionIdentitity;

          foreach (FormEvent evt in buttonScan.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, createNewJobSummary);
              break;
            }
          }
        }

        // Found by the name "Scan", the action AddSpecificFormActions ensures.
        FormAction mFPScanActoin = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == "Scan");

        if (mFPScanActoin != null)
        {
          FormActionIdentity scanActionIdentity = mFPScanActoin.Identity;
          FormActionSummary scanActionSummary = new FormActionSummary();
          scanActionSummary.Identity = scanActionIdentity;

          foreach (FormEvent evt in buttonScan.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, scanActionSummary);
              break;
            }
          }
        }

        // Closes the condition opened by IfFieldsValidBegin, after Scan.
        FormAction ifFieldsValidEndCondition = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == IfFieldsValidEndCondition);

        if (ifFieldsValidEndCondition != null && ifFieldsValidEndCondition.Identity != null)
        {
          FormActionSummary ifFieldsValidSummary = new FormActionSummary { Identity = ifFieldsValidEndCondition.Identity };

          foreach (FormEvent evt in buttonScan.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, ifFieldsValidSummary);
              break;
            }
          }
        }

        // ApplyFieldsValidation comes last in the Tap sequence, after the condition block.
        FormAction applyFieldsValidAction = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == ApplyFieldsValidationAction);

        if (applyFieldsValidAction != null && applyFieldsValidAction.Identity != null)
        {
          FormActionSummary applyFieldsValidSummary = new FormActionSummary { Identity = applyFieldsValidAction.Identity };

          foreach (FormEvent evt in buttonScan.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, applyFieldsValidSummary);
              break;
            }
          }
        }

        // Scan Settings is built with CausesValidation false; the Scan button does not set that
        // property.
        TouchButtonControl buttonScanSettings = (TouchButtonControl)createNewJobForm.GetFormControl("buttonScanSettings");

        if (buttonScanSettings == null)
        {
          buttonScanSettings = (TouchButtonControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.TouchButton, false);
          buttonScanSettings.Name = "buttonScanSettings";
          buttonScanSettings.Text = Strings.GetString(StringName.ScanSettings);
          buttonScanSettings.PercentageWidth = ButtonWidth;
          buttonScanSettings.Width = ButtonFixedWidth;
          buttonScanSettings.Margin = new Margin(ButtonMargin);
          buttonScanSettings.Height = ButtonDefaultHeight;
          buttonScanSettings.CausesValidation = false;
        }

        cellHeight += buttonScanSettings.Height;
        buttonScanSettings.TabIndex = cleanupTabIndex++;

        if (createNewJobForm.GetFormControl("buttonScanSettings") == null)
        {
          actionButtonsCell.CellControls.Add(buttonScanSettings);
        }

        // Wired to the ScanSettings action that AddSpecificFormActions ensures.
        FormAction scanSettingsActoin = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == "ScanSettings");

        if (scanSettingsActoin != null)
        {
          FormActionIdentity scanSettingsActionIdentity = scanSettingsActoin.Identity;
          FormActionSummary scanSettingsActSummary = new FormActionSummary();
          scanSettingsActSummary.Identity = scanSettingsActionIdentity;

          // Without a break every Tap event gets the summary; AddOrReplace keeps this from
          // duplicating on regenerate.
          foreach (FormEvent evt in buttonScanSettings.FormControlEvents)
          {
            if (evt.EventType == FormEventType.Tap)
            {
              evt.Actions.AddOrReplace(evt, scanSettingsActSummary);
            }
          }
        }

        // Cancel is also built with CausesValidation false. Its Tap only redirects back through
        // RedirectToOrigin.
        TouchButtonControl buttonCancel = (TouchButtonControl)createNewJobForm.GetFormControl("buttonCancel");

        if (buttonCancel == null)
        {
          buttonCancel = (TouchButtonControl)FormControlFactory.CreateControl(createNewJobForm.FormIdentity, (short)FormControlType.TouchButton, false);
          buttonCancel.Name = "buttonCancel";
          buttonCancel.Text = Strings.GetString(StringName.Cancel);
          buttonCancel.CausesValidation = false;
          buttonCancel.PercentageWidth = ButtonWidth;
          buttonCancel.Width = ButtonFixedWidth;
          buttonCancel.Margin = new Margin(ButtonMargin);
          buttonCancel.Height = ButtonDefaultHeight;
        }

        cellHeight += buttonCancel.Height;

        // Here Add is guarded by a lookup rather than using AddOrReplace (see the comment in the
        // loop).
        FormAction redirectToOriginAct = createNewJobForm.Actions.FirstOrDefault(item => item.Identity.Name == RedirectToOriginActionName);

        if (redirectToOriginAct != null)
        {
          FormActionIdentity redirectToOriginActId = redirectToOriginAct.Identity;
          FormActionSummary redirectToOriginActSummary = new FormActionSummary();
          redirectToOriginActSummary.Identity = redirectToOriginActId;

          foreach (FormEvent evt in buttonCancel.FormControlEvents)
          {
            // The lookup prevents adding RedirectToOrigin to Cancel's Tap again when the form is
            // regenerated.
            if (evt.EventType == FormEventType.Tap
                && evt.GetFormAction(redirectToOriginAct.Identity.Name, redirectToOriginAct.Identity.ActionType) == null)
            {
              evt.Actions.Add(redirectToOriginActSummary);
            }
          }
        }

        // Cancel's tab index is set after its events are wired, and it takes the last index, 2.
        buttonCancel.TabIndex = cleanupTabIndex++;

        if (createNewJobForm.GetFormControl("buttonCancel") == null)
        {
          actionButtonsCell.CellControls.Add(buttonCancel);
        }
      }
    }

    /// <summary>
    /// Clears from the first Tap event of the Scan button the six entries that the button-cell
    /// builder re-adds, matching them by name. Other actions on that event stay, and only the first
    /// Tap event is changed.
    /// </summary>
    private void RemoveScanButtonActionsAssociations(TouchButtonControl scanButton)
    {
      // Remove all possible actions associations (events) 
      // from the scanButton's Tap event before correcting them.
      foreach (FormEvent evt in scanButton.FormControlEvents)
      {
        if (evt.EventType == FormEventType.Tap)
        {
          evt.Actions.Remove(ValidateFieldsCompositeAction);
          evt.Actions.Remove(IfFieldsValidBeginCondition);
          evt.Actions.Remove(CreateNewJobActionName);
          evt.Actions.Remove("Scan");
          evt.Actions.Remove(IfFieldsValidEndCondition);
          evt.Actions.Remove(ApplyFieldsValidationAction);
          break;
        }
      }
    }

    /// <summary>
    /// Goes through the process's input variables and resizes the matching control, found by the
    /// variable's Id, to the shared control sizes. Variables whose type maps to UnSet are skipped.
    /// </summary>
    private void UpdateInitVarsSettings(Form form, ProcessInitialization initVars)
    {
      foreach (JobVariable jobVariable in initVars.InputVariables)
      {
        switch (this.GetBaseControlTypeForVariableType(jobVariable.VariableType))
        {
          case FormControlType.TextBox:
            this.UpdateTextInitVarControl(form, jobVariable);
            break;
          case FormControlType.CheckBox:
            this.UpdateCheckBoxInitVarControl(form, jobVariable);
            break;
          case FormControlType.Calendar:
            this.UpdateCalendarInitVarControl(form, jobVariable);
            break;
        }
      }
    }

    /// <summary>
    /// A missing control, or one that is not a TextBoxControl, is skipped. A control that is found
    /// is expected to have a Label, since its height is set without a check.
    /// </summary>
    private void UpdateTextInitVarControl(Form form, JobVariable variable)
    {
      TextBoxControl txtControl = form.GetFormControl(variable.Id) as TextBoxControl;

      if (txtControl != null)
      {
        // All three Update… helpers apply the same values: margin 2, 99% width, height 50, width
        // 150, label height 35 and the configured label position.
        txtControl.Margin = new Margin(2, 2, 2, 2);
        txtControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
        txtControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
        txtControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
        txtControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlLabelHeight;
        txtControl.LabelPosition = ControlLabelPosition;
      }
    }

    /// <summary>
    /// Same resize as the text version, for a CheckBoxControl with the variable's Id.
    /// </summary>
    private void UpdateCheckBoxInitVarControl(Form form, JobVariable variable)
    {
      CheckBoxControl chkControl = form.GetFormControl(variable.Id) as CheckBoxControl;

      if (chkControl != null)
      {
        chkControl.Margin = new Margin(2, 2, 2, 2);
        chkControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
        chkControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
        chkControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
        chkControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlLabelHeight;
        chkControl.LabelPosition = ControlLabelPosition;
      }
    }

    /// <summary>
    /// Same resize again, for a CalendarControl with the variable's Id.
    /// </summary>
    private void UpdateCalendarInitVarControl(Form form, JobVariable variable)
    {
      CalendarControl calControl = form.GetFormControl(variable.Id) as CalendarControl;

      if (calControl != null)
      {
        calControl.Margin = new Margin(2, 2, 2, 2);
        calControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
        calControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
        calControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
        calControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlLabelHeight;
        calControl.LabelPosition = ControlLabelPosition;
      }
    }

    /// <summary>
    /// Builds a DotNet action that calls RaiseEvent with a "SCANNED" event for the current job. The
    /// job id is read from the "JobId" form variable; the event name and source are inline values,
    /// and the updated-variables argument is left empty.
    /// </summary>
    private FormAction GenerateFireScannedEventAction()
    {
      FormAction result = this.CreateDotNetAction();

      result.Identity.Name = FireScannedEventActionName;

      result.Method.Parameters = new ParameterCollection();

      Parameter sessionId = this.CreateSessionIdParameter();

      // The job identity parameter has no value of its own; its single Id member takes its value
      // from the JobId form variable.
      Parameter jobIdentity = new Parameter()
      {
        Direction = "in",
        DataType = "Agility.Sdk.Model.Jobs.JobIdentity",
        Name = "jobIdentity",
        Value = string.Empty,
        Field = string.Empty,
        Source = string.Empty,
        Member = new MemberCollection()
      };

      Member jobIdMember = new Member()
      {
        MemberType = "System.String",
        Name = "Id",
        Field = "JobId",
        Source = "formvariable",
        Value = string.Empty
      };
      jobIdentity.Member.Add(jobIdMember);

      // Inline parameters carry their value directly in Value instead of reading it from a form
      // field.
      Parameter eventName = new Parameter()
      {
        Direction = "in",
        DataType = "System.String",
        Name = "eventName",
        Source = "inline",
        Value = "SCANNED",
        Field = string.Empty
      };

      Parameter eventSource = new Parameter()
      {
        Direction = "in",
        DataType = "System.String",
        Name = "eventSource",
        Source = "inline",
        Value = "TaldeRo",
        Field = string.Empty
      };

      Parameter updateVariablesParameter = new Parameter()
      {
        Direction = "in",
        DataType = "Agility.Sdk.Model.Variables.InputVariable[]",
        Name = "updatedVariables",
        Value = string.Empty,
        Field = string.Empty,
        Source = string.Empty
      };

      // Parameters are added in this order: session id, job identity, event name, event source,
      // updated variables.
      result.Method.Parameters.Add(sessionId);
      result.Method.Parameters.Add(jobIdentity);
      result.Method.Parameters.Add(eventName);
      result.Method.Parameters.Add(eventSource);
      result.Method.Parameters.Add(updateVariablesParameter);

      result.Method.ClassName = "TaldeRo.Sdk.JobService";
      result.Method.Name = "RaiseEvent";

      return result;
    }

    /// <summary>
    /// Builds a capture-field text box. Its Id is the field's identity id and its Name is the field
    /// name; that Name is what CreateValidateFieldsCompositeAction and the condition builder use to
    /// find a "Validate_{Name}" action.
    /// </summary>
    private TouchTextBoxControl CreateTextCaptureField(FormIdentity formIdentity, CaptureField field)
    {
      TouchTextBoxControl txtControl = (TouchTextBoxControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchTextBox, false);
      txtControl.ControlType = FormControlType.TouchTextBox;
      txtControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
      txtControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      txtControl.Margin = new Margin(MFPScanCreateNewJobFormBuilder.ButtonMargin);
      txtControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      txtControl.DisplayIndex = 1;
      txtControl.ShowLabel = true;
      txtControl.Font.Name = "Arial";
      txtControl.Font.Size = 11;
      txtControl.Font.Color = "#FF000000";
      txtControl.IsAutoGenerated = true;

      // create touch label control for this textbox control
      txtControl.Label = this.CreateTouchLabel(formIdentity, field.DisplayName);
      txtControl.Label.ControlLayout = 0.0;
      txtControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      // Capture-field labels are 50 high, while the case reference and resized init-variable
      // labels are 35 high.
      txtControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      txtControl.Label.Margin = new Margin(0);

      // assign right height and width for the Name control and its label
      txtControl.Id = field.Identity.Id;
      txtControl.LabelPosition = this.ControlLabelPosition;
      txtControl.Name = field.Name;

      return txtControl;
    }

    /// <summary>
    /// Builds a capture-field drop-down with an empty item list and an empty default selection, so
    /// it has no items from this builder.
    /// </summary>
    private TouchDropDownListControl CreateComboBoxCaptureField(FormIdentity formIdentity, CaptureField field)
    {
      TouchDropDownListControl comboBoxControl = (TouchDropDownListControl)FormControlFactory.CreateControl(
                                                                              formIdentity, (short)FormControlType.TouchDropDownList, false);
      comboBoxControl.ControlType = FormControlType.TouchDropDownList;
      comboBoxControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
      comboBoxControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      comboBoxControl.Margin = new Margin(MFPScanCreateNewJobFormBuilder.ButtonMargin);
      comboBoxControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      comboBoxControl.DisplayIndex = 1;
      comboBoxControl.ShowLabel = true;
      comboBoxControl.Items = new List<object>();
      comboBoxControl.Font.Name = "Arial";
      comboBoxControl.Font.Size = 11;
      comboBoxControl.Font.Color = "#FF000000";

      // create touch label control for control
      comboBoxControl.Label = this.CreateTouchLabel(formIdentity, field.DisplayName);
      comboBoxControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      comboBoxControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      comboBoxControl.Label.Margin = new Margin(0);
      comboBoxControl.Label.ControlLayout = 0.0;

      comboBoxControl.LabelPosition = ControlLabelPosition;
      // A new, empty StaticDataItem serves as the default selection.
      comboBoxControl.DefaultSelection = new StaticDataItem();
      comboBoxControl.Id = field.Identity.Id;
      comboBoxControl.Name = field.Name;
      comboBoxControl.IsAutoGenerated = true;

      return comboBoxControl;
    }

    /// <summary>
    /// Builds a capture-field check box with the same sizes, font, label and Id and Name rules as
    /// the text box.
    /// </summary>
    private TouchCheckBoxControl CreateCheckBoxCaptureField(FormIdentity formIdentity, CaptureField field)
    {
      TouchCheckBoxControl chkControl = (TouchCheckBoxControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchCheckBox, false);
      chkControl.ControlType = FormControlType.TouchCheckBox;
      chkControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
      chkControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      chkControl.Margin = new Margin(MFPScanCreateNewJobFormBuilder.ButtonMargin);
      chkControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      chkControl.DisplayIndex = 1;
      chkControl.ShowLabel = true;
      chkControl.Font.Name = "Arial";
      chkControl.Font.Size = 11;
      chkControl.Font.Color = "#FF000000";

      // create touch label control for control
      chkControl.Label = this.CreateTouchLabel(formIdentity, field.DisplayName);
      chkControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      chkControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      chkControl.Label.Margin = new Margin(0);
      chkControl.Label.ControlLayout = 0.0;

      chkControl.LabelPosition = ControlLabelPosition;
      chkControl.Id = field.Identity.Id;
      chkControl.Name = field.Name;
      chkControl.IsAutoGenerated = true;

      return chkControl;
    }

    /// <summary>
    /// Builds a capture-field calendar with the shared sizes and a maximum date.
    /// </summary>
    private TouchCalendarControl CreateCalendarCaptureField(FormIdentity formIdentity, CaptureField field)
    {
      TouchCalendarControl calControl = (TouchCalendarControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchCalendar, false);
      calControl.ControlType = FormControlType.TouchCalendar;
      calControl.PercentageWidth = MFPScanCreateNewJobFormBuilder.ControlPercentageWidth;
      calControl.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      calControl.Margin = new Margin(MFPScanCreateNewJobFormBuilder.ButtonMargin);
      calControl.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      calControl.DisplayIndex = 1;
      calControl.ShowLabel = true;
      calControl.Font.Name = "Arial";
      calControl.Font.Size = 11;
      calControl.Font.Color = "#FF000000";

      // create touch label control for this calendar control
      calControl.Label = this.CreateTouchLabel(formIdentity, field.DisplayName);
      calControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      calControl.Label.Height = MFPScanCreateNewJobFormBuilder.ControlHeight;
      calControl.Label.Margin = new Margin(0);
      calControl.Label.ControlLayout = 0.0;

      calControl.LabelPosition = ControlLabelPosition;
      calControl.Id = field.Identity.Id;
      calControl.Name = field.Name;
      calControl.IsAutoGenerated = true;
      // The limit is computed when the control is built: 50 years after the build date, not after
      // the date the form is used.
      calControl.MaxDate = DateTime.Today.AddYears(50);

      return calControl;
    }

    /// <summary>
    /// Builds an init-variable text box at height 22 and 50% width. UpdateInitVarsSettings replaces
    /// those sizes for any control it later finds with the variable's Id.
    /// </summary>
    private TouchTextBoxControl CreateTextInitVarControl(FormIdentity formIdentity, JobVariable variable)
    {
      TouchTextBoxControl txtControl = (TouchTextBoxControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchTextBox, false);
      txtControl.ControlType = FormControlType.TouchTextBox;
      txtControl.Height = 22;
      txtControl.PercentageWidth = 50;

      // create touch label control for this textbox control
      txtControl.Label = this.CreateTouchLabel(formIdentity, variable.DisplayName);
      txtControl.ShowLabel = true;
      txtControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      txtControl.Label.Margin = new Margin(0);
      txtControl.Label.ControlLayout = 0.0;

      // Only the numeric types are set to ViewOnly; String and GlobalVariable text boxes keep
      // their default state.
      switch (variable.VariableType)
      {
        case VariableType.Int16:
        case VariableType.Double:
        case VariableType.Long:
        case VariableType.Decimal:
        case VariableType.Currency:
          {
            // Display Init variables that are readonly as disabled.
            txtControl.State = DisplayRuleSetting.ViewOnly.ToString();
            break;
          }

        default:
          break;
      }

      return txtControl;
    }

    /// <summary>
    /// Builds an init-variable check box at height 22 and 50% width; it gets no state change.
    /// </summary>
    private TouchCheckBoxControl CreateCheckBoxInitVarControl(FormIdentity formIdentity, JobVariable variable)
    {
      TouchCheckBoxControl chkControl = (TouchCheckBoxControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchCheckBox, false);
      chkControl.ControlType = FormControlType.TouchCheckBox;
      chkControl.Height = 22;
      chkControl.PercentageWidth = 50;

      // create touch label control for this checkbox control
      chkControl.Label = this.CreateTouchLabel(formIdentity, variable.DisplayName);
      chkControl.ShowLabel = true;
      chkControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      chkControl.Label.Margin = new Margin(0);
      chkControl.Label.ControlLayout = 0.0;

      return chkControl;
    }

    /// <summary>
    /// Builds an init-variable calendar at height 22 and 50% width.
    /// </summary>
    private TouchCalendarControl CreateCalendarInitVarControl(FormIdentity formIdentity, JobVariable variable)
    {
      TouchCalendarControl calControl = (TouchCalendarControl)FormControlFactory.CreateControl(formIdentity, (short)FormControlType.TouchCalendar, false);
      calControl.ControlType = FormControlType.TouchCalendar;
      calControl.Height = 22;
      calControl.PercentageWidth = 50;

      // create touch label control for this calendar control
      calControl.Label = this.CreateTouchLabel(formIdentity, variable.DisplayName);
      calControl.ShowLabel = true;
      calControl.Label.Width = MFPScanCreateNewJobFormBuilder.ControlWidth;
      calControl.Label.Margin = new Margin(0);
      calControl.Label.ControlLayout = 0.0;
      // As for capture-field calendars, the limit is fixed 50 years after the build date.
      calControl.MaxDate = DateTime.Today.AddYears(50);

      return calControl;
    }

    /// <summary>
    /// Creates a new, unsaved outer desktop form and its MFP tablet form for one process. The
    /// session is validated and the category found first, then a new GUID id and a name are
    /// assigned. The outer form's fields are set before UpdateSharedProps copies them to the tablet
    /// form.
    /// </summary>
    private MFPScanCNJForm CreateMFPForm(string sessionId, BuildCNJFormData currentBuildFormData, ProcessIdentity processIdentity)
    {
      ResourceIdentity resourceIdentity = null;
      MFPScanCNJForm scanModuleForm = new MFPScanCNJForm();
      CategoryIdentity categoryIdentity = null;

      using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IResourceService> resourceServiceChannelFactory =
          DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
      {
        // The channel is opened from a factory that is disposed at the end of the using block, so
        // the resource service is used only inside it.
        DalsaTix.Core.Model.Interfaces.Services.IResourceService resourceService = resourceServiceChannelFactory.CreateChannel();

        // Check whether the session id is active
        resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

        // Get the category where the new form will be stored. 
        // If a form wxists then only the continue is enabled so no need to check if form exists categoryidentity won't be null.
        if (currentBuildFormData.CategoryIdentity == null)
        {
          // Without a category in the build options, the form goes into the session user's working
          // category.
          categoryIdentity = resourceService.GetWorkingCategory(sessionId, resourceIdentity);
        }
        else
        {
          categoryIdentity = currentBuildFormData.CategoryIdentity;
        }
      }

      // Create the form
      FormIdentity formIdentity = new FormIdentity();
      // Each call generates a new id, so every generated form gets a fresh identity even when a
      // name is supplied.
      formIdentity.Id = BinaryConverter.GenerateGuid();

      // if form name is null then save the generated formname
      if (currentBuildFormData.FormIdentity.Name == null)
      {
        // The default name is the process name with illegal characters removed plus "_MFPScan";
        // for example, a process named "Invoices", with nothing to remove, gives
        // "Invoices_MFPScan".
        formIdentity.Name = FormConstants.RemoveIllegalCharacters(processIdentity.Name, false) + "_MFPScan";
      }
      else
      {
        formIdentity.Name = currentBuildFormData.FormIdentity.Name;
      }

      // The outer form targets the desktop and the tablet form targets the MFP, yet both mark the
      // tablet as their primary form.
      scanModuleForm = (MFPScanCNJForm)this.CreateDefaultForm(formIdentity, FormType.MFPScanCNJ, FormTargetDevice.Desktop);

      scanModuleForm.FormIdentity.Version = 0.0;
      scanModuleForm.CategoryId = categoryIdentity.Id;
      scanModuleForm.LastModifiedByUser = resourceIdentity.Id;
      // Reads the BuildAndRelease flag from the field, not from the currentBuildFormData
      // parameter.
      scanModuleForm.Status = this.buildFormData.BuildAndRelease ? FormStatus.Released : FormStatus.UnReleased;
      scanModuleForm.FormGenerationSettings = new FormGenerationSettings() { Identity = processIdentity };
      scanModuleForm.PrimaryForm = FormTargetDevice.Tablet;

      this.AddColumn(scanModuleForm, FormTargetDevice.Desktop);

      scanModuleForm.TabletForm = (MFPScanCNJForm)this.CreateDefaultForm(formIdentity, FormType.MFPScanCNJ, FormTargetDevice.MFP);

      scanModuleForm.TabletForm.PrimaryForm = FormTargetDevice.Tablet;
      // The tablet form starts with ScanStatus set to Started, the value RegenerateForm also
      // writes.
      scanModuleForm.TabletForm.FormVariables.AddOrUpdateFormVariable(this.CreateFormVariable("ScanStatus", (int)ModuleStatus.Started, string.Empty));

      // Called after every shared field of the outer form has been set, so the tablet form gets
      // the final category, identity, user, status and generation settings.
      this.UpdateSharedProps(scanModuleForm.TabletForm, scanModuleForm);

      this.AddColumn(scanModuleForm.TabletForm, FormTargetDevice.Tablet);

      return scanModuleForm;
    }

    /// <summary>
    /// Copies category, identity, last-modified user and time, status and generation settings from
    /// copyFrom to copyTo. Callers must set these on copyFrom first.
    /// </summary>
    private void UpdateSharedProps(Form copyTo, Form copyFrom)
    {
      copyTo.CategoryId = copyFrom.CategoryId;
      copyTo.FormIdentity = copyFrom.FormIdentity;
      copyTo.LastModifiedByUser = copyFrom.LastModifiedByUser;
      copyTo.LastModifiedDateTime = copyFrom.LastModifiedDateTime;
      copyTo.Status = copyFrom.Status;
      copyTo.FormGenerationSettings = copyFrom.FormGenerationSettings;
    }

    /// <summary>
    /// Adds one 25-high row to the column only while the column has zero or one row, so repeated
    /// builds stop at two rows. For example, with one row present, the new row gets DisplayIndex 1
    /// and, for a column 1000 wide, width 996 (1000 minus a margin of 2 on each side).
    /// </summary>
    private void AddRowToColumn(FormColumn column)
    {
      Row newRow = new Row();
      newRow.DisplayIndex = column.Rows.Count;
      newRow.Width = column.Width - (MFPScanCreateNewJobFormBuilder.ButtonMargin * 2);
      newRow.Height = 25;

      if (column.Rows.Count <= 1)
      {
        column.Rows.Add(newRow);
      }
    }

    /// <summary>
    /// The composite and conditions must exist before the button cell is built, which looks them up
    /// by name.
    /// </summary>
    private void AddFieldsValidationActions(Form form, bool isRegenerate)
    {
      this.CreateValidateFieldsCompositeAction(form, isRegenerate);
      this.CreateIfFieldsValidBeginEndConditions(form, isRegenerate);
      this.CreateApplyFieldsValidationAction(form);
    }

    /// <summary>
    /// Builds a composite action listing each control's "Validate_{Name}" DotNet action, in the
    /// form's control order. It does nothing when the form has no controls or no actions. The
    /// composite gets a new GUID every time.
    /// </summary>
    private void CreateValidateFieldsCompositeAction(Form form, bool isRegenerate)
    {
      FormControlCollection formControls = form.GetAllControlsOfForm();
      string actionName = ValidateFieldsCompositeAction;
      EventLanguage defaultEventLanguage;

      if (formControls != null && formControls.Count > 0 && form.Actions.Count > 0)
      {
        CompositeAction actValidateFields = new CompositeAction();

        actValidateFields.Identity.ActionType = FormActionType.CompositeAction;
        actValidateFields.Actions = new FormActionSummaryCollection();
        actValidateFields.Identity.Id = BinaryConverter.GenerateGuid();
        actValidateFields.Identity.Name = actionName;
        actValidateFields.Languages = new EventLanguageCollection();

        defaultEventLanguage = new EventLanguage()
        {
          Id = "Default",
          Language = "Default"
        };

        actValidateFields.Languages.Add(defaultEventLanguage);

        // Controls without a matching DotNet Validate_ action are left out, so the composite can
        // end up empty.
        foreach (FormControl formControl in formControls)
        {
          string validateFieldActionName = string.Format(CultureInfo.InvariantCulture, "Validate_{0}", formControl.Name);
          FormAction validateFieldAction = form.Actions.FirstOrDefault(x => x.Identity.Name == validateFieldActionName);

          if (validateFieldAction != null && validateFieldAction.Identity.ActionType == FormActionType.DotNet)
          {
            FormActionSummary dotNetSummary = new FormActionSummary();
            dotNetSummary.Identity = validateFieldAction.Identity;
            dotNetSummary.Identity.ActionType = validateFieldAction.Identity.ActionType;

            actValidateFields.Actions.Add(dotNetSummary);
          }
        }

        // On regenerate the old composite is removed first, so the check below adds the new one
        // and it reflects the current controls.
        if (isRegenerate)
        {
          FormAction formAction = form.GetFormAction(actionName, FormActionType.CompositeAction);
          form.Actions.Remove(formAction);
        }

        // On a new build an existing composite is kept and the new one is discarded.
        if (form.GetFormAction(actionName, FormActionType.CompositeAction) == null)
        {
          form.Actions.Add(actValidateFields);
        }
      }
    }

    /// <summary>
    /// Builds an "if" begin condition that fires only when every control with a DotNet Validate_
    /// action is valid, and the matching end condition. Neither is created when no such control
    /// exists.
    /// </summary>
    private void CreateIfFieldsValidBeginEndConditions(Form form, bool isRegenerate)
    {
      FormControlCollection formControls = form.GetAllControlsOfForm();
      Condition condition;
      string actionNameBegin = IfFieldsValidBeginCondition;
      string actionNameEnd = IfFieldsValidEndCondition;
      EventLanguage defaultEventLanguage;

      if (formControls.Count > 0 && form.Actions.Count > 0)
      {
        //Create 'If' start condition
        BeginConditionAction actIfFieldsValidBegin = new BeginConditionAction();

        actIfFieldsValidBegin.Identity.ActionType = FormActionType.BeginCondition;
        actIfFieldsValidBegin.Identity.Id = BinaryConverter.GenerateGuid();
        actIfFieldsValidBegin.Identity.Name = actionNameBegin;
        actIfFieldsValidBegin.FiringCondition = new ConditionCollection();
        actIfFieldsValidBegin.Method = new Method() { DupMethodNoSpecified = false };
        actIfFieldsValidBegin.Languages = new EventLanguageCollection();

        defaultEventLanguage = new EventLanguage()
        {
          Id = "Default",
          Language = "Default"
        };

        actIfFieldsValidBegin.Languages.Add(defaultEventLanguage);

        // Control names are gathered with AddUniqueString, so each name yields at most one
        // condition.
        StringCollection formControlNames = new StringCollection();
        foreach (FormControl formControl in formControls)
        {
          string validateFieldActionName = string.Format(CultureInfo.InvariantCulture, "Validate_{0}", formControl.Name);
          FormAction validateFieldAction = form.Actions.FirstOrDefault(x => x.Identity.Name == validateFieldActionName);

          if (validateFieldAction != null && validateFieldAction.Identity.ActionType == FormActionType.DotNet)
          {
            formControlNames.AddUniqueString(formControl.Name);
          }
        }

        if (formControlNames != null && formControlNames.Count > 0)
        {
          // The last name gets no logical operator. For names A, B and C the chain is A.IsValid
          // AND B.IsValid AND C.IsValid.
          string lastElementInList = formControlNames.Last();

          for (int counter = 0; counter < formControlNames.Count; counter++)
          {
            condition = new Condition();
            condition.ControlType = SourceControlType.Text;
            condition.Source = ValueSource.Inline;
            condition.Operator = "EQUALS";
            condition.Value = "True";
            condition.FieldType = SourceDataType.BooleanVariable;
            // Each condition checks that the control's IsValid, which the return of its Validate_
            // action sets (a form field, Number.IsValid), equals "True".
            condition.Id = formControlNames[counter] + ".IsValid";

            if (formControlNames[counter] != lastElementInList)
            {
              condition.LogicalOperator = "AND";
            }

            actIfFieldsValidBegin.FiringCondition.Add(condition);
          }

          //Create 'If' end condition
          EndConditionAction actIfFieldsValidEnd = new EndConditionAction();

          actIfFieldsValidEnd.Identity.ActionType = FormActionType.EndCondition;
          actIfFieldsValidEnd.Identity.Id = BinaryConverter.GenerateGuid();
          actIfFieldsValidEnd.Identity.Name = actionNameEnd;
          actIfFieldsValidEnd.Languages = new EventLanguageCollection();
          actIfFieldsValidEnd.Method = new Method() { DupMethodNoSpecified = false };

          defaultEventLanguage = new EventLanguage()
          {
            Id = "Default",
            Language = "Default"
          };

          actIfFieldsValidEnd.Languages.Add(defaultEventLanguage);

          // On regenerate both old conditions are removed, so the new ones, with fresh ids and the
          // current control list, replace them.
          if (isRegenerate)
          {
            FormAction beginCondition = form.GetFormAction(actionNameBegin, FormActionType.BeginCondition);
            FormAction endCondition = form.GetFormAction(actionNameEnd, FormActionType.EndCondition);
            form.Actions.Remove(beginCondition);
            form.Actions.Remove(endCondition);
          }

          // On a new build an existing begin or end condition is kept and the new one is dropped.
          if (form.GetFormAction(actionNameBegin, FormActionType.BeginCondition) == null)
          {
            form.Actions.Add(actIfFieldsValidBegin);
          }

          if (form.GetFormAction(actionNameEnd, FormActionType.EndCondition) == null)
          {
            form.Actions.Add(actIfFieldsValidEnd);
          }
        }
      }
    }

    /// <summary>
    /// Builds the apply-validation action but adds it only when the form has none. Unlike the
    /// composite and the conditions, it is never replaced on regenerate, so an existing one keeps
    /// its identity.
    /// </summary>
    private void CreateApplyFieldsValidationAction(Form form)
    {
      EventLanguage defaultEventLanguage;
      ApplyValidationAction applyValidationAction = new ApplyValidationAction();

      applyValidationAction.Identity.ActionType = FormActionType.ApplyValidation;
      applyValidationAction.Identity.Id = BinaryConverter.GenerateGuid();
      applyValidationAction.Identity.Name = ApplyFieldsValidationAction;
      applyValidationAction.Languages = new EventLanguageCollection();

      defaultEventLanguage = new EventLanguage()
      {
        Id = "Default",
        Language = "Default"
      };

      applyValidationAction.Languages.Add(defaultEventLanguage);

      if (form.GetFormAction(ApplyFieldsValidationAction, FormActionType.ApplyValidation) == null)
      {
        form.Actions.Add(applyValidationAction);
      }
    }
    #endregion
  }
}
