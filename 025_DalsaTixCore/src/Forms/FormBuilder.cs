namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;

    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.BuildForms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.Controls.MobileControls;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.WorkQueueDefinitions;
    using DalsaTix.Integration.Common;
    using DalsaTix.Scripting;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Factories;
    using RedirectTarget = DalsaTix.Core.Model.Enumerations.WindowType;
    using RedirectType = DalsaTix.Core.Model.Enumerations.RedirectEventType;

    /// <summary>
    /// Class FormBuilder
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Ok")]
    public partial class FormBuilder
    {
        #region Constants

        /// <summary>
        /// EPC text
        /// </summary>
        protected const string Epc = "sppEPC";

        /// <summary>
        /// Job Id text
        /// </summary>
        protected const string JobId = "sppJOB_ID";

        /// <summary>
        /// Node Id text
        /// </summary>
        protected const string NodeId = "sppNODE_ID";
        
        /// <summary>
        /// Session Id text
        /// </summary>
        protected const string SessionId = "sppSESSION_ID";

        /// <summary>
        /// Init postFix
        /// </summary>
        protected const string InitVarPostfix = "_initialize";

        /// <summary>
        /// Default cell height
        /// </summary>
        private const double CellHeight = 50;

        /// <summary>
        /// Default cell min height
        /// </summary>
        private const double CellMinHeight = 35;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="FormBuilder" /> class.
        /// </summary>
        public FormBuilder()
        {
            this.RegenerateFormsResult = new RegenerateFormsResult();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the object used to track the progress of regenerating fields
        /// </summary>
        protected RegenerateFormsResult RegenerateFormsResult { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        /// <value>The form identity.</value>
        public FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the form's associated process, if this form is the starting form of a process.
        /// </summary>
        /// <value>The form process.</value>
        public Process FormProcess { get; set; }
        #endregion

        #region Methods
        #region API

        /// <summary>
        /// Generates the forms.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Form List</returns>
        public virtual BuildFormResultCollection GenerateForm(string sessionId)
        {
            return new BuildFormResultCollection();
        }

        /// <summary>
        /// Regenerate of a Form variables
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="form">Existing Form</param>
        /// <param name="regenerateFormOptions">Regenerate form options</param>
        /// <returns>Result object</returns>
        public virtual RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            return this.RegenerateFormsResult;
        }

        /// <summary>
        /// Sets all on complete actions to New actions.
        /// </summary>
        /// <param name="form">The form.</param>
        public void UpdateCaptureFormActionsForOldForms(Form form)
        {
            AddNewCaptureFormActions(form);
            UpdateOldCaptureFormActions(form);
        }

        /// <summary>
        /// Update form attributes using regenerate options that have been selected by user.
        /// </summary>
        /// <param name="newForm">Re-generated form</param>
        /// <param name="regenerateFormOptions">The selected regenerate form options</param>
        public void UpdateFormUsingRegenerateOptions(Form newForm, RegenerateFormOptions regenerateFormOptions)
        {
            if (regenerateFormOptions != null && newForm != null)
            {
                // When the user does not overwrite, a non-empty new name makes this a new form:
                // the id is cleared and the version reset to 0 so it saves as a separate form.
                if (!regenerateFormOptions.OverwriteExisting)
                {
                    if (regenerateFormOptions.NewFormIdentity != null && !string.IsNullOrEmpty(regenerateFormOptions.NewFormIdentity.Name))
                    {
                        newForm.FormIdentity.Name = regenerateFormOptions.NewFormIdentity.Name;
                        newForm.FormIdentity.Id = string.Empty;
                        newForm.FormIdentity.Version = 0;
                    }

                    // The category is applied on every non-overwrite, and applied again when
                    // UpdateCategory is set, so both may run for one call.
                    this.UpdateCategory(newForm, regenerateFormOptions);
                }
                if (regenerateFormOptions.UpdateCategory)
                {
                    this.UpdateCategory(newForm, regenerateFormOptions);
                }

                // The name is checked last so that a name just taken from the options is also
                // validated; null or empty options or form skip every step.
                ValidateFormName(newForm.FormIdentity.Name);
            }
        }

        /// <summary>
        /// Validate form name length
        /// </summary>
        /// <param name="formName">The form name</param>
        public void ValidateFormName(string formName)
        {
            // Null and empty names pass; only length is checked here.
            if (!string.IsNullOrEmpty(formName))
            {
                // Names of 80 characters or more are rejected with a user exception, so the
                // longest allowed name is 79 characters.
                if (formName.Length >= 80)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidFormName, null, formName);
                }
            }
        }

        /// <summary>
        /// Update the form on complete capture actions to be new actions outside of regenerate scope.
        /// </summary>
        /// <param name="form">The form</param>
        public void UpdateCaptureControlRotatePagesAction(Form form)
        {
            UpdateRotatePagesAction(form);
        }

        /// <summary>
        /// Update cell defaults.
        /// </summary>
        /// <param name="form">Form to update</param>
        public void UpdateFormCellDefaults(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // Each layout owns its own columns, so the desktop, tablet and phone layouts are
            // updated separately; absent tablet or phone layouts are skipped.
            UpdateFormCellStyleSource(form.Columns);

            if (form.TabletForm != null)
            {
                UpdateFormCellStyleSource(form.TabletForm.Columns);
            }

            if (form.MobileForm != null)
            {
                UpdateFormCellStyleSource(form.MobileForm.Columns);
            }
        }

        /// <summary>
        /// Update the chart control defaults.
        /// Set HtmlDataSource field when it is null, and set TopLeft and BottomRight fields when
        /// it is null or older-value were detected.
        /// </summary>
        /// <param name="form">Form to update</param>
        /// <param name="updateExpandToFit">Sets ExpandToFit </param>
        public void UpdateChartControlDefaults(Form form, bool updateExpandToFit)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // The chart defaults are applied the same way to each layout present.
            UpdateChartControl(form.Columns, updateExpandToFit);

            if (form.TabletForm != null)
            {
                UpdateChartControl(form.TabletForm.Columns, updateExpandToFit);
            }

            if (form.MobileForm != null)
            {
                UpdateChartControl(form.MobileForm.Columns, updateExpandToFit);
            }
        }

        /// <summary>
        /// Update QueryDisplayType default to Text_Image
        /// </summary>
        /// <param name="form">The Form</param>
        /// <returns>A boolean.</returns>
        public bool UpdateQueryDisplayType(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            bool updateTabletStatus = false;
            bool updateMobileStatus = false;

            //Update the Desktop 
            bool updateDeskTopStatus = this.InternalUpdateQueryDisplayType(form);

            // Query display type is upgraded for tablet and phone layouts only when they are not
            // touch enabled.
            if (form.TabletForm != null && !form.TabletForm.TouchEnabled)
            {
                //Update the Tablet 
                updateTabletStatus = this.InternalUpdateQueryDisplayType(form.TabletForm);
            }

            if (form.MobileForm != null && !form.MobileForm.TouchEnabled)
            {
                //Update the MobileForm 
                updateMobileStatus = this.InternalUpdateQueryDisplayType(form.MobileForm);
            }

            // True when any of the desktop, tablet or phone layouts changed, which lets the caller
            // decide whether the form needs saving.
            if (updateDeskTopStatus || updateTabletStatus || updateMobileStatus)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Update ShowQueryEditor default to false.
        /// </summary>
        /// <param name="form">The Form</param>
        /// <returns>A boolean.</returns>
        public bool UpdateShowQueryEditor(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            bool updateTabletStatus = false;
            bool updateMobileStatus = false;

            //Update the Desktop 
            bool updateDeskTopStatus = this.InternalUpdateShowQueryEditor(form);

            // As with the query display type, touch enabled tablet and phone layouts are skipped.
            if (form.TabletForm != null && !form.TabletForm.TouchEnabled)
            {
                //Update the Tablet 
                updateTabletStatus = this.InternalUpdateShowQueryEditor(form.TabletForm);
            }

            if (form.MobileForm != null && !form.MobileForm.TouchEnabled)
            {
                //Update the MobileForm 
                updateMobileStatus = this.InternalUpdateShowQueryEditor(form.MobileForm);
            }

            if (updateDeskTopStatus || updateTabletStatus || updateMobileStatus)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Update the tile control RefreshInterval to the current default.
        /// </summary>
        /// <param name="form">Form to update</param>
        /// <returns>A boolean.</returns>
        public bool UpdateTileControlRefreshInterval(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            bool updateTabletStatus = false;
            bool updateMobileStatus = false;

            bool updateDeskTopStatus = this.InternalUpdateTileControlRefreshInterval(form);

            // Unlike the query settings, tile refresh intervals are upgraded on tablet and phone
            // layouts whether or not they are touch enabled.
            if (form.TabletForm != null)
            {
                updateTabletStatus = this.InternalUpdateTileControlRefreshInterval(form.TabletForm);
            }

            if (form.MobileForm != null)
            {
                updateMobileStatus = this.InternalUpdateTileControlRefreshInterval(form.MobileForm);
            }

            if (updateDeskTopStatus || updateTabletStatus || updateMobileStatus)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Update dynamic work queue columns to have proper settings.
        /// </summary>
        /// <param name="form">Form to update</param>
        public void UpdateWorkQueueColumnDefaults(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // get the work queue control(s)
            var controls = from x in form.GetAllControlsOfForm() where x.ControlType == FormControlType.WorkQueueControl select x;

            WorkQueueControl workQueueControl;

            foreach (FormControl control in controls)
            {
                workQueueControl = new WorkQueueControl();
                workQueueControl = (WorkQueueControl)control;

                // update the hardcoded columns with proper defaults
                foreach (WorkQueueColumnIdentity workQueueColumn in workQueueControl.WorkQueueInfo.Columns)
                {
                    workQueueColumn.Width = this.GetWorkTypeColumnDefaultWidth(workQueueColumn.Name);
                    // PercentageWidth is the default width divided by ten, so a width of 150 gives
                    // 15.
                    workQueueColumn.PercentageWidth = this.GetWorkTypeColumnDefaultWidth(workQueueColumn.Name) / 10;

                    // The built-in Epc column is always typed as a document column, whatever its
                    // stored type was.
                    if (workQueueColumn.Name == DefaultWorkQueueColumn.Epc.ToString())
                    {
                        workQueueColumn.ColumnType = VariableType.DCMDocument.ToString();
                    }
                }

                // Dynamic columns can only be typed when the control names a work queue
                // definition; without an id only the hard-coded pass above applies.
                if (workQueueControl.WorkQueueInfo.Identity != null && !string.IsNullOrEmpty(workQueueControl.WorkQueueInfo.Identity.Id))
                {
                    // get variable details for work queue definition columns
                    WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
                    List<WorkQueueDefinitionField> fieldList = workQueueDefinitionReader.GetFieldDetailsForDefinition(workQueueControl.WorkQueueInfo.Identity);

                    foreach (WorkQueueDefinitionField variable in fieldList)
                    {
                        // update the dynamic columns with the appropriate defaults
                        foreach (WorkQueueColumnIdentity workQueueColumn in workQueueControl.WorkQueueInfo.Columns)
                        {
                            // A column is matched to a definition field by exact name; columns
                            // with no matching field keep the defaults set in the first pass.
                            if (variable.Name == workQueueColumn.Name)
                            {
                                workQueueColumn.Width = this.GetWorkTypeColumnDefaultWidth(workQueueColumn.Name);
                                workQueueColumn.PercentageWidth = this.GetWorkTypeColumnDefaultWidth(workQueueColumn.Name) / 10;

                                // Only document and Epc field types change the column type; other
                                // matched fields keep their existing ColumnType.
                                if (variable.FieldType == VariableType.DCMDocument)
                                {
                                    workQueueColumn.ColumnType = VariableType.DCMDocument.ToString();
                                }
                                else if (variable.FieldType == VariableType.Epc)
                                {
                                    workQueueColumn.ColumnType = VariableType.Epc.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the display properties for the corresponding Control Type
        /// </summary>
        /// <param name="variableDisplayProperties">String Variable Display Properties object </param>
        /// <param name="dropDownList">DropDownListControl object</param>
        public void SetDisplayPropertiesForDropDown(VariableDisplayProperties variableDisplayProperties, DropDownListControl dropDownList)
        {
            //Check LookUp is configured
            if (variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity != null && string.IsNullOrEmpty(variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity.Id) == false)
            {
                // A configured lookup takes precedence over static data; the default selection is
                // then left empty.
                dropDownList.Lookup = new ChoiceDataSourceEntity();
                dropDownList.Lookup.Id = variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity.Id;
                dropDownList.Lookup.DisplayMember = variableDisplayProperties.StringVariableDisplayProperties.LookupIdentity.Name;
                dropDownList.DefaultSelection = new StaticDataItem();
                dropDownList.DefaultSelection.Value = string.Empty;
            }
            else
            {
                //If no look up then corresponding static data needs to generated
                dropDownList.StaticData = new StaticDataItemCollection();
                dropDownList.DefaultSelection = new StaticDataItem();
                // If several static items are marked default, the last one in the list wins.
                foreach (StaticDataItem staticDataItem in variableDisplayProperties.StringVariableDisplayProperties.StaticData)
                {
                    if (staticDataItem.IsDefaultValue)
                    {
                        dropDownList.DefaultSelection.Value = staticDataItem.Value;
                    }

                    dropDownList.StaticData.Add(staticDataItem);
                }
            }

            // Configure readonly properties
            if (variableDisplayProperties.StringVariableDisplayProperties.Mandatory)
            {
                // Mandatory variables make the drop-down required; others are simply enabled.
                dropDownList.State = Enum.GetName(typeof(DisplayRuleSetting), DisplayRuleSetting.Required);
            }
            else
            {
                dropDownList.State = Enum.GetName(typeof(DisplayRuleSetting), DisplayRuleSetting.Enabled);
            }
        }

        /// <summary>
        /// Set the display properties for the corresponding Control Type
        /// </summary>
        /// <param name="variableDisplayProperties">String Variable Display Properties object </param>
        /// <param name="txtBox">TextBoxControl object</param>
        public void SetDisplayPropertiesForString(VariableDisplayProperties variableDisplayProperties, TextBoxControl txtBox)
        {
            if (variableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.TextBoxMultiLine)
            {
                txtBox.Multiline = true;
                // Multi-line text boxes get a fixed height of 66.
                txtBox.Height = 66;
            }

            if (variableDisplayProperties.StringVariableDisplayProperties.VariableControlType == VariableControlType.TextBoxMasked)
            {
                txtBox.FieldType = FieldTypesTextBox.Latin1;
            }

            // Configure readonly properties
            if (variableDisplayProperties.StringVariableDisplayProperties.Mandatory)
            {
                txtBox.State = Enum.GetName(typeof(DisplayRuleSetting), DisplayRuleSetting.Required);
            }
            else
            {
                txtBox.State = Enum.GetName(typeof(DisplayRuleSetting), DisplayRuleSetting.Enabled);
            }

            // MaxLength is copied straight from the variable's character limit.
            txtBox.MaxLength = variableDisplayProperties.StringVariableDisplayProperties.MaxNumberOfCharacters;
        }

        /// <summary>
        /// Update dynamic job list columns to have proper settings.
        /// </summary>
        /// <param name="form">Form to update</param>
        public void UpdateJobListColumnDefaults(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // get the /job list control(s)
            var controls = from x in form.GetAllControlsOfForm() where x.ControlType == FormControlType.JobListControl select x;

            foreach (FormControl control in controls)
            {
                JobListControl jobListControl = new JobListControl();
                jobListControl = (JobListControl)control;

                // update the hardcoded columns with proper defaults
                foreach (JobListColumnIdentity jobListColumn in jobListControl.JobListInfo.Columns)
                {
                    jobListColumn.Width = this.GetJobListColumnDefaultWidth(jobListColumn.Name);
                    // As for work queues, PercentageWidth is a tenth of the default width, so 200
                    // becomes 20.
                    jobListColumn.PercentageWidth = this.GetJobListColumnDefaultWidth(jobListColumn.Name) / 10;

                    if (jobListColumn.Name == DefaultWorkQueueColumn.Epc.ToString())
                    {
                        jobListColumn.ColumnType = VariableType.DCMDocument.ToString();
                    }
                }

                // Dynamic job list columns are typed from the work queue definition, so this pass
                // runs only when the job list names one.
                if (jobListControl.JobListInfo.Identity != null && !string.IsNullOrEmpty(jobListControl.JobListInfo.Identity.Id))
                {
                    //Read work queue definition
                    WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
                    List<WorkQueueDefinitionField> fieldList = workQueueDefinitionReader.GetFieldDetailsForDefinition(jobListControl.JobListInfo.Identity);

                    foreach (WorkQueueDefinitionField variable in fieldList)
                    {
                        // update the dynamic columns with the appropriate defaults
                        foreach (JobListColumnIdentity jobListColumn in jobListControl.JobListInfo.Columns)
                        {
                            if (variable.Name == jobListColumn.Name)
                            {
                                jobListColumn.Width = this.GetJobListColumnDefaultWidth(jobListColumn.Name);
                                jobListColumn.PercentageWidth = this.GetJobListColumnDefaultWidth(jobListColumn.Name) / 10;

                                if (variable.FieldType == VariableType.DCMDocument)
                                {
                                    jobListColumn.ColumnType = VariableType.DCMDocument.ToString();
                                }
                                else if (variable.FieldType == VariableType.Epc)
                                {
                                    jobListColumn.ColumnType = VariableType.Epc.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the hidden repost to start and repost to resume actions to job list controls that lack them.
        /// </summary>
        /// <param name="form">The Form</param>
        /// <returns>A boolean.</returns>
        public bool UpdateJobListActionDefaults(Form form)
        {
            bool jobListActionsUpdated = false;
            ArgumentValidator.ValidateForNotNull("form", form);
            var controls = from x in form.GetAllControlsOfForm() where x.ControlType == FormControlType.JobListControl select x;
            foreach (FormControl control in controls)
            {
                JobListControl jobListControl = control as JobListControl;
                // Each repost action is added only when absent, so running this again on an
                // upgraded form adds nothing and returns false.
                if (jobListControl.Actions.FindIndex(item => item.ActionType == JobActionType.RepostToStart) == -1)
                {
                    var repostToStartAction = new JobListActionItem { ActionType = JobActionType.RepostToStart };
                    // The added actions are hidden, so upgrading a form does not put new visible
                    // buttons on its job lists.
                    repostToStartAction.Display = false;
                    jobListControl.Actions.Add(repostToStartAction);
                    jobListActionsUpdated = true;
                }
                if (jobListControl.Actions.FindIndex(item => item.ActionType == JobActionType.RepostToResume) == -1)
                {
                    var repostToResumeAction = new JobListActionItem { ActionType = JobActionType.RepostToResume };
                    repostToResumeAction.Display = false;
                    jobListControl.Actions.Add(repostToResumeAction);
                    jobListActionsUpdated = true;
                }
            }
            return jobListActionsUpdated;
        }

        /// <summary>
        /// Update the document viewer controls with default settings.
        /// </summary>
        /// <param name="form">The Form</param>
        /// <param name="updateClearHighlightZone">if set to <c>true</c> [update clear highlight zone].</param>
        public void UpdateDocumentViewerControls(Form form, bool updateClearHighlightZone)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // get the document viewer columns
            var controls = from x in form.GetAllControlsOfForm() where x.ControlType == FormControlType.DocumentViewer select x;

            foreach (FormControl control in controls)
            {
                DocumentViewerControl docViewer = new DocumentViewerControl();
                docViewer = (DocumentViewerControl)control;

                if (docViewer != null)
                {
                    // The flag chooses between two separate upgrades: one turns the clear
                    // highlight zone on, the other turns redaction drawing off; a single call
                    // never does both.
                    if (updateClearHighlightZone)
                    {
                        docViewer.ShowClearHighlightZone = true;
                        docViewer.ClearHighlightZoneImage = new ImageSettings { WebCaptureButtonTheme = WebCaptureButtonTheme.Theme1 };
                    }
                    else
                    {
                        docViewer.ShowPermanentRedaction = false;
                        docViewer.DrawMask = false;
                    }
                }
            }
        }

        /// <summary>
        /// Generates the redirect to origin action.
        /// </summary>
        /// <returns>A FormAction</returns>
        public FormAction GenerateRedirectToOriginAction()
        {
            RedirectAction action = (RedirectAction)FormActionFactory.CreateFormAction(FormActionType.Redirect);
            // Each generated action gets a fresh guid, so calling this twice gives two distinct
            // actions with the same name.
            action.Identity = new FormActionIdentity { Id = BinaryConverter.GenerateGuid(), ActionType = FormActionType.Redirect, Name = "RedirectToOrigin" };

            action.Redirect = new Redirect
            {
                Target = RedirectTarget.SameWindow.ToString(),
                RedirectType = RedirectType.Origin.ToString()
            };

            action.Languages = new EventLanguageCollection();
            EventLanguage eventLanguage = new EventLanguage();
            // A single language entry with id and language both "Default" is added to the action.
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";
            action.Languages.Add(eventLanguage);
            return action;
        }

        /// <summary>
        /// Generates the Terminate Job action.
        /// </summary>
        /// <returns>A FormAction</returns>
        public DotNetAction GenerateTerminateJobAction()
        {
            DotNetAction action = new DotNetAction();
            action.Languages = new EventLanguageCollection();
            EventLanguage eventLanguage = new EventLanguage();
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";

            action.Languages.Add(eventLanguage);
            action.Identity.Id = BinaryConverter.GenerateGuid();
            action.Identity.Name = "TerminateJob";
            action.Identity.ActionType = FormActionType.DotNet;
            action.Method = new Method();
            action.Method.Name = "TerminateJob";
            // The terminate job action calls TerminateJob on the SDK JobService class, loaded from
            // the SDK assembly by file.
            action.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            action.Method.AssemblyLoadType = "File";
            action.Method.AssemblyName = "TaldeRo.Sdk.dll";
            action.Method.ClassName = "TaldeRo.Sdk.JobService";
            // DupMethodNo is only honoured when DupMethodNoSpecified is set, so both are assigned
            // together.
            action.Method.DupMethodNo = 1;
            action.Method.DupMethodNoSpecified = true;

            action.Method.Parameters = CreateTerminateJobEventParameters();
            return action;
        }

        /// <summary>
        /// Update the form parent ToolBar style source.
        /// </summary>
        /// <param name="form">The Form</param>
        public void UpdateTouchFormToolBars(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            // Only touch enabled phone and tablet layouts have their toolbars changed.
            if (form.MobileForm != null)
            {
                if (form.MobileForm.TouchEnabled)
                {
                    //This customization rule is to update the ToolBars of the MobileForm
                    foreach (TouchToolBar touchToolBars in form.MobileForm.NavigationView.ToolBars)
                    {
                        //For the Header ToolBar, we want to use the ToolBar's title style source.
                        if (touchToolBars.DockLocation == ToolBarLocation.Top && touchToolBars.TitleLabel.StyleSource == StyleSource.Form)
                        {
                            touchToolBars.TitleLabel.StyleSource = StyleSource.FormCell;
                        }
                        else
                        {
                            //Otherwise, we want to ask the ToolBar to use the parent form's color scheme
                            //StyleSource.FormCell means the parent Form's Background color is used for the ToolBar
                            touchToolBars.StyleSource = StyleSource.FormCell;
                        }
                    }
                }
            }

            if (form.TabletForm != null)
            {
                if (form.TabletForm.TouchEnabled)
                {
                    //This customization rule is to update the ToolBars of the TabletForm
                    foreach (TouchToolBar touchToolBars in form.TabletForm.NavigationView.ToolBars)
                    {
                        //For the Header ToolBar, we want to use the ToolBar's title style source.
                        if (touchToolBars.DockLocation == ToolBarLocation.Top && touchToolBars.TitleLabel.StyleSource == StyleSource.Form)
                        {
                            touchToolBars.TitleLabel.StyleSource = StyleSource.FormCell;
                        }
                        else
                        {
                            //Otherwise, we want to ask the ToolBar to use the parent form's color scheme
                            //StyleSource.FormCell means the parent Form's Background color is used for the ToolBar
                            touchToolBars.StyleSource = StyleSource.FormCell;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the show complete activity property.
        /// </summary>
        /// <param name="form">The form.</param>
        public virtual void AddShowCompleteActivityProperty(Form form)
        {
        }

        /// <summary>
        /// Gets the existing cell.
        /// </summary>
        /// <param name="form">The current form.</param>
        /// <param name="cellName">Name of the cell.</param>
        /// <returns>A Cell.</returns>
        public Cell GetExistingCell(Form form, string cellName)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            Cell existingCell = null;

            // Search Form's cells
            foreach (Cell cell in form.GetAllCellControlsInForm())
            {
                if (cell.Name == cellName)
                {
                    existingCell = cell;
                    break;
                }
            }

            return existingCell;
        }

        /// <summary>
        /// Copies a form
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="formIdentity">Form Identity</param>
        /// <returns>Form Identity</returns>
        public FormIdentity CopyForm(string sessionId, FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            Form form;

            // execute the service in seperate instance as we could have many formbuilderservice operations in progress that may conflict with new ids (eg route id)
            using (CoreServiceChannelFactory<IFormService> channelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                // The form is read through its own channel so ids generated by other form service
                // operations in progress cannot clash with the ids this copy creates.
                form = channelFactory.CreateChannel().GetForm(sessionId, formIdentity, false);
            }

            FormReader formReader = new FormReader();
            // The copy gets a unique name derived from the source identity so it does not collide
            // with the form it was copied from.
            var newFormName = formReader.GetUniqueFormName(formIdentity, 1);

            var newFormId = BinaryConverter.GenerateGuid();
            // The desktop, phone and tablet layouts all receive the same new id and name, keeping
            // the three layouts tied to one copied form.
            this.ResetFormIds(form, newFormId, newFormName);

            if (form.MobileForm != null)
            {
                this.ResetFormIds(form.MobileForm, newFormId, newFormName);
            }

            if (form.TabletForm != null)
            {
                this.ResetFormIds(form.TabletForm, newFormId, newFormName);
            }

            // The copy records the identity it was made from.
            form.SourceFormIdentity = formIdentity;

            // DataModels
            var dataModelMap = new Dictionary<string, string>();
            if (form.FormDataModels != null)
            {
                foreach (DataModel datamodel in form.FormDataModels)
                {
                    // Data models are re-owned by the copy's new form id, which ResetFormIds has
                    // already assigned, so this must run after the id reset.
                    datamodel.OwnerId = form.FormIdentity.Id;
                    var oldId = datamodel.Identity.Id;
                    datamodel.Identity.Id = BinaryConverter.GenerateGuid();
                    // The map lets data model form variables below be repointed from each old
                    // model id to its new one; a duplicate old id would make Add throw.
                    dataModelMap.Add(oldId, datamodel.Identity.Id);
                }
            }

            // Only data model variables are rewritten, since their serialized value embeds a model
            // id that changed above.
            List<FormVariable> dataModelFormVariables = form.FormVariables.FindAll(x => x.VariableType.ToString() == FormVariableType.DataModel.ToString());
            var dataObjectProcessor = new DataObjectProcessor();
            foreach (FormVariable dataModelFormVariable in dataModelFormVariables)
            {
                DataObject dataObject = dataObjectProcessor.DeserializeDataObject(dataModelFormVariable.Value.ToString());
                string updatedDataModelId = string.Empty;
                dataModelMap.TryGetValue(dataObject.ModelIdentity.Id, out updatedDataModelId);
                // A missing key leaves updatedDataModelId null, so variables pointing at models
                // outside this form keep their original model id and are not re-serialized.
                if (!string.IsNullOrEmpty(updatedDataModelId))
                {
                    dataObject.ModelIdentity.Id = updatedDataModelId;
                    dataModelFormVariable.Value = dataObjectProcessor.SerializeDataObject(dataObject);
                }
            }

            // Save form and return new identity
            this.SaveForm(sessionId, true, form);

            // The identity returned is the one left on the form after saving.
            return form.FormIdentity;
        }

        #endregion

        #endregion
    }
}
