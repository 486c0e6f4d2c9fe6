/*
 * Builds take-activity forms for MFP devices from process activities. Each form pairs a responsive
 * desktop form with an MFP tablet form. The tablet form's first row gets a variables cell, holding
 * a heading and one touch control per input or output variable, and an action-buttons cell wired
 * to .NET service actions that take, complete, cancel and optionally save the activity;
 * non-ordinary activities also get scan actions. GenerateForm creates, saves and records one form
 * per activity, while RegenerateForm rebuilds an existing form from the process and node in its
 * generation settings. CreateTakeActivityForm copies its arguments into fields the helpers read
 * and builds the variables cell first, because the button events look up control names recorded
 * while the variable controls are made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Client;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Forms
{
    [SuppressMessageAttribute("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
    [SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Required")]
    public class MFPTakeActivityFormBuilder : MFPFormBuilder
    {
        private const int RowNum = 1;
        private const double FormFieldsWidth = 50.0D;
        /// <summary>
        /// Passed to GetUniqueControlName when naming controls for output variables.
        /// GetControlNameFromDictonary later finds a variable's output control by looking for this
        /// text in the recorded names, so changing it changes every output binding at once.
        /// </summary>
        private const string OutputPostfix = "_output";
        /// <summary>
        /// Counterpart of OutputPostfix for controls built from input variables, which are created
        /// disabled. The TakeActivity return parameter binds each input value to the recorded
        /// control name containing this text.
        /// </summary>
        private const string InputPostfix = "_input";
        /// <summary>
        /// Percentage width of newly created Complete and Save buttons and of the Cancel button on
        /// an ordinary activity. It equals what UpdateActionButtonWidths computes for two buttons:
        /// Math.Floor(100 / 2) - 1 = 49.
        /// </summary>
        private const double OrdinaryActivityButtonWidth = 49.0D;
        /// <summary>
        /// Percentage width of newly created Scan, Scan Settings and scan-activity Cancel buttons.
        /// It equals the share UpdateActionButtonWidths gives three buttons: Math.Floor(100 / 3) -
        /// 1 = 32.
        /// </summary>
        private const double ScanActivityButtonWidth = 32.0D;
        /// <summary>
        /// Used as the uniform margin of every new action button and on all four sides of each
        /// variable control, including reused text boxes that pass through
        /// UpdateTouchTextboxControlSettings.
        /// </summary>
        private const double ButtonMargin = 2.0D;
        /// <summary>
        /// Height of newly created action buttons. Each button's height, reused or new, is added to
        /// the running form height.
        /// </summary>
        private const double ButtonDefaultHeight = 50.0D;
        /// <summary>
        /// Final percentage width of each newly created variable control. It overrides the 50
        /// percent set earlier while the control is being configured.
        /// </summary>
        private const double ControlPercentageWidth = 99.0D;
        /// <summary>
        /// Height applied to each newly created variable control, after its label has been
        /// attached.
        /// </summary>
        private const double ControlHeight = 50.0D;
        /// <summary>
        /// Height applied to the label of each newly created variable control. The label must
        /// already exist, because the property is set through control.Label.
        /// </summary>
        private const double ControlLabelHeight = 35.0D;
        /// <summary>
        /// Set by the constructor and overwritten by CreateTakeActivityForm and
        /// AddTakeActivityActionButtonsCell. It decides whether the save action and button are
        /// added, whether the MFP version is merged into an existing form, and the status of new
        /// forms.
        /// </summary>
        private BuildTakeActivityFormData buildFormData;
        /// <summary>
        /// The activity whose form is being built. The event-parameter builders and the control
        /// creators read its input and output variables rather than taking them as arguments, so it
        /// must be set before they run.
        /// </summary>
        private TakeActivityProcessActivityHelper currentActivity;
        /// <summary>
        /// One entry per form saved successfully during a GenerateForm call. The collection is
        /// recreated at the start of each call and passed to UpdateAssociatedFileForActivity after
        /// the loop.
        /// </summary>
        private ProcessActivityAssociatedFileCollection processActivities;
        /// <summary>
        /// Holds the scan settings passed to the most recent CreateTakeActivityForm call.
        /// GenerateForm reads it before building each form to give the activity its first scan
        /// profile.
        /// </summary>
        private ScanCaptureActivitySettings activitySettings;
        /// <summary>
        /// Maps each generated control name to the id of the variable it shows. It is recreated in
        /// AddTakeActivityVariablesCell and filled by CreateControls, and the parameter builders
        /// search it by value to bind variables to controls.
        /// </summary>
        private Dictionary<string, string> controlsNamesList;
        /// <summary>
        /// Taken from the optional argument of CreateTakeActivityForm. The save action and the save
        /// button are created only when this flag and buildFormData.AddSaveButton are both true.
        /// </summary>
        private bool includeSaveButton;
        /// <summary>
        /// Read from the global server settings once, when the builder instance is constructed, and
        /// applied to every variable control. A later change to the server setting reaches only
        /// builders created afterwards.
        /// </summary>
        private LabelPosition ControlLabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;

        /// <summary>
        /// Initializes a new instance of the MFPTakeActivityFormBuilder class.
        /// </summary>
        public MFPTakeActivityFormBuilder()
        {
            //Do nothing
        }

        /// <summary>
        /// Initializes a new instance of the MFPTakeActivityFormBuilder class.
        /// </summary>
        /// <param name="formData">Form data</param>
        public MFPTakeActivityFormBuilder(BuildFormData formData)
        {
            // The as cast leaves the field null when the data is of another type; GenerateForm
            // then returns an empty result without building anything.
            this.buildFormData = formData as BuildTakeActivityFormData;
        }

        #region BuildFormMethods

        /// <summary>
        /// Generate on form for each activity associated with the process.
        /// </summary>
        /// <param name="sessionId">Current session identifier.</param>
        /// <returns>FormIdentityCollection</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Only failed saves are added here. Successful saves are recorded in processActivities
            // instead, so an empty result means every activity was saved or there was nothing to
            // build.
            BuildFormResultCollection builtForms = new BuildFormResultCollection();
            // Declared outside the loop, so once an existing MFP form sets this message it stays
            // set for the activities processed after it.
            string mfpVersionCannotBeIncludedError = string.Empty;
            // Recreated per call so that only forms saved in this call are passed on to
            // UpdateAssociatedFileForActivity.
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            // Without build data or activities nothing is created or saved, and the empty
            // collection is returned.
            if (this.buildFormData != null && this.buildFormData.Activities != null)
            {
                foreach (TakeActivityProcessActivityHelper activity in this.buildFormData.Activities)
                {
                    // Stored before CreateMFPForm runs, because CreateMFPForm builds the default
                    // form name from this field rather than from its activity argument.
                    this.currentActivity = activity;
                    SimpleForm form = null;
                    Form existingForm = null;

                    // The first configured scan profile is copied onto the activity. A
                    // scan-settings object with no profiles leaves the activity's profile as it
                    // was.
                    if (this.activitySettings != null && this.activitySettings.ScanVrsProfiles.Count > 0)
                    {
                        activity.ScanVrsProfileIdentity = this.activitySettings.ScanVrsProfiles.FirstOrDefault();
                    }

                    // Creates a desktop form with an attached MFP tablet form, a new GUID id,
                    // version 0 and generation settings pointing at this process and activity.
                    form = CreateMFPForm(sessionId, activity);

                    // Empties the first row of the tablet form's first column, so the cells built
                    // next are the only content of that row. This requires CreateMFPForm to have
                    // supplied at least one column with one row.
                    form.TabletForm.Columns[0].Rows[0].Cells.Clear();
                    form.UseRelativeHeight = true;
                    // This path always passes no scan settings and marks the activity as ordinary,
                    // so only the Complete, optional Save and Cancel buttons are generated, never
                    // the scan buttons or scan actions.
                    this.CreateTakeActivityForm(form, this.currentActivity, null, true, this.buildFormData);

                    if (this.buildFormData.IncludeMFPForm)
                    {
                        // GetForm blanks the Id on the identity it receives, and here that
                        // identity is the new form's own FormIdentity, so the service sees only
                        // the name and version of the form being built.
                        existingForm = this.GetForm(sessionId, form.FormIdentity);
                        // An existing form that is already an MFP form cannot take the MFP
                        // version. The message is prepared now but reported only if the save below
                        // fails with a form-already-exists fault.
                        if (existingForm.FormType == FormType.MFPForm)
                        {
                            mfpVersionCannotBeIncludedError = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MFPVersionCannotBeIncluded, form.FormIdentity.Name, "MFP version cannot be included"));
                        }

                        // Returns the existing form carrying the new tablet form when it is a
                        // SimpleForm with no tablet form and is not an MFP form; otherwise returns
                        // the new form unchanged.
                        form = this.IncludeMFPForm(form, existingForm);
                    }

                    // Set after any merge so that it applies to whichever tablet form is saved.
                    form.TabletForm.RedirectConfirmation = true;
                    try
                    {
                        // BuildAndRelease is passed to the save, matching the Active or
                        // UnderConstruction status CreateMFPForm gave the form.
                        this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, form);
                    }
                    catch (FaultException ex)
                    {
                        BuildFormResult buildFormResult = new BuildFormResult();
                        // The fault code name is compared with the numeric text of the enum value,
                        // since ToString("d") formats an enum as its underlying integer rather
                        // than its name.
                        if (ex.Code != null && ex.Code.Name == ErrorCode.FormAlreadyExists.ToString("d"))
                        {
                            // The existing form is read again to decide which of three messages to
                            // report for this activity.
                            existingForm = this.GetForm(sessionId, form.FormIdentity);
                            
                            // If First Save Fails, on FormExists exception then we throw cannot be included error message as priority. Because when creating form from ActivityType,we want to show cannot be included as the message
                            // Forms will be saved in two general ways e.g, save from activity type creation and the build wizard.
                            // Activity type flows are Desktop-Mobile.
                            // Build wizard flow are (Desktop - Approve - Mobile) OR (Desktop-Mobile)
                            // MFP-only version is only available for Activitytype-MFPTakeActivityForm
                            if (existingForm.FormType == FormType.MFPForm && !string.IsNullOrEmpty(mfpVersionCannotBeIncludedError))
                            {
                                // An existing MFP form combined with the earlier
                                // cannot-be-included message takes priority over the other two
                                // outcomes. Both existence flags stay false.
                                buildFormResult.ErrorMessage = mfpVersionCannotBeIncludedError;
                                buildFormResult.DesktopFormExists = false;
                                buildFormResult.MFPFormExists = false;
                            }
                            else if (CheckIfMFPFormDoesntExists(existingForm))
                            {
                                // Only the desktop form exists. The result carries the form name
                                // and DesktopFormExists so the caller can act on that form
                                // specifically.
                                buildFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DesktopFormExists), form.FormIdentity.Name);
                                buildFormResult.DesktopFormExists = true;
                                buildFormResult.FormName = form.FormIdentity.Name;
                                buildFormResult.MFPFormExists = false;
                            }
                            else
                            {
                                // Both the desktop and the MFP form exist. Only the message
                                // distinguishes this case, since both flags are false.
                                buildFormResult.ErrorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DesktopMFPFormsExist), form.FormIdentity.Name);
                                buildFormResult.DesktopFormExists = false;
                                buildFormResult.MFPFormExists = false;
                            }

                            builtForms.Add(buildFormResult);
                            // Skips recording the associated file, so a form that was not saved is
                            // never linked to its activity.
                            continue;
                        }
                        else
                        {
                            // Any other fault aborts the whole call: activities after this one are
                            // not built, and associated files are not updated even for forms
                            // already saved.
                            throw;
                        }
                    }

                    ProcessActivityAssociatedFile currentFormDetail = new ProcessActivityAssociatedFile();
                    // The activity's associated file is the form name plus ".form"; for example, a
                    // form named ClaimsReview becomes ClaimsReview.form.
                    currentFormDetail.AssociatedFile = form.FormIdentity.Name + ".form";
                    currentFormDetail.ProcessActivity = new ProcessActivityIdentity();
                    currentFormDetail.ProcessActivity.ActivityName = activity.Activity.Name;
                    currentFormDetail.ProcessActivity.NodeId = activity.Activity.Id;
                    currentFormDetail.ProcessActivity.ProcessId = activity.ProcessIdentity.Id;
                    this.processActivities.Add(currentFormDetail);
                }

                // All associated-file updates are sent in one call after the loop, and only when
                // the build data asks for it.
                if (this.buildFormData.UpdateAssociatedFilePath)
                {
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            return builtForms;
        }

        /// <summary>
        /// Regenerate the passed-in form using the parameters if any.
        /// </summary>
        /// <param name="form">single form to build from.</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>FormIdentity</returns>
        public virtual Form RegenerateForm(Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // A null form throws before anything is read.
            ArgumentValidator.ValidateForNotNull("form", form);

            // A copy of the identity is taken before regeneration changes anything. It is stored
            // as SourceFormIdentity, so the rebuilt form still records the id, name and version it
            // came from.
            FormIdentity sourceFormIdentity = new FormIdentity()
            {
                Id = form.FormIdentity.Id,
                Name = form.FormIdentity.Name,
                Version = form.FormIdentity.Version
            };
            // Only SimpleForm instances are rebuilt; for any other form type the block is skipped.
            SimpleForm takeActivityForm = form as SimpleForm;

            if (takeActivityForm != null)
            {
                ProcessReader processReader = new ProcessReader();
                processReader.GetLatestMapVersion(takeActivityForm.FormGenerationSettings.Identity, ProcessStatusType.Completed);
                // Rebuilds the activity from the process and node stored in the form's generation
                // settings. A node that no longer exists throws a user exception here, before the
                // form is touched.
                this.currentActivity = GetActivityDetails(takeActivityForm);
                // Options are applied to the existing form before the layout is rebuilt, so the
                // rebuild works on the updated form.
                this.UpdateFormUsingRegenerateOptions(takeActivityForm, regenerateFormOptions);
                this.Upgrade732Forms(takeActivityForm.TabletForm);
                // Runs on the existing form. Controls, actions, buttons and form variables that
                // already exist by name are reused instead of duplicated, while their event
                // wiring, widths and tab order are refreshed.
                this.CreateTakeActivityForm(takeActivityForm, this.currentActivity, null, true, this.buildFormData);
                // Runs after CreateTakeActivityForm, so the control-name dictionary reflects only
                // the variables the activity has now.
                this.RemoveUnusedVariableControls(takeActivityForm.TabletForm);
                // The tablet form takes the outer form's identity because the tablet form is what
                // this method returns.
                takeActivityForm.TabletForm.FormIdentity = takeActivityForm.FormIdentity;
                takeActivityForm.SourceFormIdentity = sourceFormIdentity;
                takeActivityForm.IsRegenerateForm = true;
            }

            return takeActivityForm.TabletForm;
        }

        /// <summary>
        /// Gets the activity details.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>TakeActivityProcessActivityHelper</returns>
        public TakeActivityProcessActivityHelper GetActivityDetails(Form form)
        {
            // A null form throws before any server call is made.
            ArgumentValidator.ValidateForNotNull("form", form);

            TakeActivityProcessActivityHelper activity = new TakeActivityProcessActivityHelper();
            // The node and process are taken from the generation settings written when the form
            // was first created.
            activity.Activity = form.FormGenerationSettings.NodeIdentity;
            activity.ProcessIdentity = form.FormGenerationSettings.Identity;
            NodeReader clientNodeReader = new NodeReader();
            // A node summary whose identity id is 0 is treated as a node missing from the process.
            // The method then throws the empty-node user exception instead of building a form with
            // no activity.
            if (clientNodeReader.GetNodeSummary(activity.ProcessIdentity, activity.Activity.Id).Identity.Id == 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.TakeActivityFromFormEmptyNode, null);
            }

            //GET Variables
            InputOutputVariables inputOutputVariables = new InputOutputVariables();
            ProcessReader processReader = new ProcessReader();
            // The reader is handed the two collections of the local InputOutputVariables object,
            // which are then assigned to the activity.
            processReader.GetInputAndOutputVariablesForActivity(activity.ProcessIdentity, activity.Activity.Id, inputOutputVariables.InputVariables, inputOutputVariables.OutputVariables);

            //Assing Input/ Output variable to actity taken from reader.
            activity.InputVariables = inputOutputVariables.InputVariables;
            activity.OutputVariables = inputOutputVariables.OutputVariables;

            //Get server variabled to check at runtime if the if the server variables are changed or not
            ServerReader serverReader = new ServerReader();
            ServerIdentity serverIdentity = new ServerIdentity();
            serverIdentity.Id = GlobalSettings.ServerId;
            ServerVariablesFilter filter = new ServerVariablesFilter();
            // An empty filter is passed, so the server decides which variables are returned.
            VariableCollection serverVars = serverReader.GetServerVariables(serverIdentity, filter);
            VariableSummaryCollection variableSummaryCollection = new VariableSummaryCollection();
            if (serverVars.Count > 0)
            {
                // Each server variable is reduced to a summary holding only its id.
                foreach (Variable v in serverVars)
                {
                    VariableSummary svSummary = new VariableSummary();
                    svSummary.Identity.Id = v.Identity.Id;
                    variableSummaryCollection.Add(svSummary);
                }
            }

            activity.ServerVariables = variableSummaryCollection;
            return activity;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the take activity form.
        /// </summary>
        /// <param name="newForm">New form.</param>
        /// <param name="activity">Form's source activity details e.g. ProcessId, ActivityId, Activity Type etc.</param>
        /// <param name="settings">The Scan settings object</param>
        /// <param name="isOrdinaryActivity">check if activity is ordinary activity</param>
        /// <param name="formData">Regenerate form data</param>
        /// <param name="includeSaveButton">Indicate whether to include save button</param>
        [SuppressMessageAttribute("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Required")]
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "includeSaveButton", Justification = "This is Okay")]
        public void CreateTakeActivityForm(Form newForm, TakeActivityProcessActivityHelper activity, ScanCaptureActivitySettings settings, bool isOrdinaryActivity, BuildTakeActivityFormData formData, bool includeSaveButton = true)
        {
            // A null form throws before any field is changed.
            ArgumentValidator.ValidateForNotNull("newForm", newForm);

            // The arguments are copied into fields first, because the helpers called below,
            // including the event-parameter builders, read these fields rather than taking
            // parameters.
            this.currentActivity = activity;
            this.activitySettings = settings;
            this.buildFormData = formData;
            this.includeSaveButton = includeSaveButton;

            // With no activity the form is left exactly as passed in: no title, cells, variables
            // or actions are added.
            if (this.currentActivity != null)
            {
                // A title that is already set is kept, so regenerating a form does not overwrite a
                // title chosen later.
                if (string.IsNullOrEmpty(newForm.Title))
                {
                    newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name);
                    newForm.TabletForm.Title = newForm.Title;
                }
                
                // Accumulated by reference through the variables cell and then the buttons cell,
                // and used at the end as the tablet form's height.
                double totalHeight = 0;

                ////Take activity view logic: LHS(Variable Fields) + RHS(Action Buttons)
                int controlCount = this.AddTakeActivityVariablesCell(newForm.TabletForm, ref totalHeight, isOrdinaryActivity);
                // Added or updated with an empty initial value on every build.
                newForm.TabletForm.FormVariables.AddOrUpdateFormVariable(this.CreateFormVariable("ScanStatus", 5, string.Empty));
                // Adds a second row to the first column only when the column has at most one row,
                // so repeated builds do not keep adding rows.
                this.AddRowToColumn2(newForm.TabletForm.Columns[0]);
                this.AddTakeActivityActionButtonsCell(newForm.TabletForm, ref controlCount, ref totalHeight, isOrdinaryActivity, this.buildFormData);

                // Ensures the job, node and embedded-process-count values come from the session
                // when the form starts.
                this.AddInitializationVariables(newForm.TabletForm);
                // At this point totalHeight holds the heading, the new variable controls and every
                // action button.
                newForm.TabletForm.Height = totalHeight;
            }
        }

        /// <summary>
        /// Ensures JOB_ID, NODE_ID and EPC each exist once as session-sourced initialization
        /// variables. Entries already present are left as they are, so regenerating a form adds no
        /// duplicates.
        /// </summary>
        private void AddInitializationVariables(Form form)
        {
            if (form.InitializationVars == null)
            {
                form.InitializationVars = new InitializationVarsCollection();
            }

            if (!this.InitialisationVariableExists(form, "JOB_ID"))
            {
                form.InitializationVars.Add(new InitializationVar() { VarId = "JOB_ID", VarSource = "session" });
            }
            if (!this.InitialisationVariableExists(form, "NODE_ID"))
            {
                form.InitializationVars.Add(new InitializationVar() { VarId = "NODE_ID", VarSource = "session" });
            }
            if (!this.InitialisationVariableExists(form, "EPC"))
            {
                form.InitializationVars.Add(new InitializationVar() { VarId = "EPC", VarSource = "session" });
            }
        }

        private bool InitialisationVariableExists(Form form, string variable)
        {
            // The match is on the exact, case-sensitive VarId.
            return form.InitializationVars.FirstOrDefault(x => x.VarId == variable) != null;
        }

        /// <summary>
        /// Builds a row one entry past the current last index, 4 units narrower than the column and
        /// 25 high. It is added only when the column has zero or one row: with one row the new row
        /// gets index 1, and with two rows nothing is added.
        /// </summary>
        private void AddRowToColumn2(FormColumn column)
        {
            Row newRow = new Row();
            newRow.DisplayIndex = column.Rows.Count;
            newRow.Width = column.Width - 4;
            newRow.Height = 25;
            if (column.Rows.Count <= 1)
            {
                column.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Describes the TakeActivity call. Its inputs are the session id and a job activity
        /// identity read from form variables. Its return parameter maps the returned job activity,
        /// including the value of each valid input and output variable, back onto form controls and
        /// form variables.
        /// </summary>
        private ParameterCollection CreateTakePendingActivityEventParameters()
        {
            ParameterCollection parameters = new ParameterCollection();
            // The session id is read from the form variable named by SessionId, which
            // AddTakeActivityVariablesCell creates when missing.
            Parameter p1 = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            parameters.Add(p1);

            Parameter p2 = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            p2.Member = new MemberCollection();
            // Node id, embedded process count, job id and activity name are each read from their
            // own form variable, and together they identify the job activity.
            Member jaIdNodeId = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            p2.Member.Add(jaIdNodeId);

            Member jaIdEpc = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            p2.Member.Add(jaIdEpc);

            Member jaIdJobId = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            p2.Member.Add(jaIdJobId);

            Member jaIdActivityName = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            p2.Member.Add(jaIdActivityName);
            parameters.Add(p2);

            // The return parameter mirrors the shape of the returned job activity. Only members
            // given a source and target name are mapped; the rest have empty sources.
            Parameter p3 = this.CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivity", "Return Parameter");

            p3.Member = new MemberCollection();
            Member retId = new Member();
            retId.Name = "Identity";
            retId.MemberType = "Agility.Sdk.Model.Activities.JobActivityIdentity";
            retId.Selection = false;
            retId.SubMember = new MemberCollection();

            Member retIdNodeId = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            retId.SubMember.Add(retIdNodeId);

            Member retIdEpc = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            retId.SubMember.Add(retIdEpc);

            Member retIdJobId = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            retId.SubMember.Add(retIdJobId);

            Member retIdActivityName = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            retId.SubMember.Add(retIdActivityName);
            p3.Member.Add(retId);

            Member inOut = this.CreateMember("InputOutputVariables", string.Empty, "Agility.Sdk.Model.Variables.InputOutputVariables", string.Empty, string.Empty);
            inOut.SubMember = new MemberCollection();

            Member inputs = this.CreateMember("InputVariables", string.Empty, "Agility.Sdk.Model.Variables.JobVariable[]", string.Empty, string.Empty);
            inputs.SubMember = new MemberCollection();
            // Input variables are considered only when the activity has some, and each must pass
            // IsValidVariableType.
            if (this.currentActivity != null && this.currentActivity.InputVariables != null && this.currentActivity.InputVariables.Count > 0)
            {
                foreach (Variable variable in this.currentActivity.InputVariables)
                {
                    if (this.IsValidVariableType(variable))
                    {
                        Member jV = new Member();
                        jV.Name = string.Empty;
                        jV.MemberType = "Agility.Sdk.Model.Variables.JobVariable";
                        jV.Selection = false;
                        jV.SubMember = new MemberCollection();

                        // The variable id and type are written inline, so every call sends the id
                        // the form was built for.
                        Member jVId = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                        jV.SubMember.Add(jVId);

                        Member jVVType = new Member();
                        jVVType.Name = "VariableType";
                        jVVType.MemberType = "Agility.Sdk.Model.Variables.VariableType";
                        jVVType.Selection = false;
                        jVVType.SubMember = new MemberCollection();
                        Member jVVTypeVal = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString(variable.VariableType, CultureInfo.InvariantCulture), string.Empty);
                        jVVType.SubMember.Add(jVVTypeVal);
                        Member jVVTypeFAT = this.CreateMember("FormattedAsText", "inline", "System.String", string.Empty, string.Empty);
                        jVVType.SubMember.Add(jVVTypeFAT);
                        jV.SubMember.Add(jVVType);

                        // A value member is added only when a control can receive the value or the
                        // variable is a target document or folder. Those target variables get no
                        // control, so their value goes to a form variable instead.
                        if (this.ControlAvailableForMapping(variable) || this.IsTargetOrNewDocumentFolderVariable(variable))
                        {
                            Member jVV = null;
                            if (this.IsTargetOrNewDocumentFolderVariable(variable))
                            {
                                // TargetNewDocumentId values go to the DocumentId form variable
                                // and TargetNewFolderId values to FolderId; the MFP scan action
                                // reads the same two variables.
                                jVV = this.CreateMember("Value", "formvariable", "System.Object", string.Empty, variable.VariableType == VariableType.TargetNewDocumentId ? "DocumentId" : "FolderId");
                            }
                            else
                            {
                                // Binds to the control recorded with the input postfix for this
                                // variable id. If no such control was recorded, the name is an
                                // empty string.
                                jVV = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, MFPTakeActivityFormBuilder.InputPostfix));
                            }

                            jV.SubMember.Add(jVV);
                        }

                        Member jVDispName = this.CreateMember("DisplayName", "inline", "System.String", variable.Identity.Name, string.Empty);
                        jV.SubMember.Add(jVDispName);
                        inputs.SubMember.Add(jV);
                    }
                }
            }

            inOut.SubMember.Add(inputs);

            Member outputs = this.CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.JobVariable[]", string.Empty, string.Empty);
            outputs.SubMember = new MemberCollection();

            if (this.currentActivity != null && this.currentActivity.OutputVariables != null && this.currentActivity.OutputVariables.Count > 0)
            {
                foreach (Variable variable in this.currentActivity.OutputVariables)
                {
                    if (this.IsValidVariableType(variable))
                    {
                        Member jV = new Member();
                        jV.Name = string.Empty;
                        jV.MemberType = "Agility.Sdk.Model.Variables.JobVariable";
                        jV.Selection = false;
                        jV.SubMember = new MemberCollection();

                        Member jVId = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                        jV.SubMember.Add(jVId);

                        Member jVVType = new Member();
                        jVVType.Name = "VariableType";
                        jVVType.MemberType = "Agility.Sdk.Model.Variables.VariableType";
                        jVVType.Selection = false;
                        jVVType.SubMember = new MemberCollection();
                        Member jVVTypeVal = this.CreateMember("Value", "inline", "System.Int16", Convert.ToString(variable.VariableType, CultureInfo.InvariantCulture), string.Empty);
                        jVVType.SubMember.Add(jVVTypeVal);
                        Member jVVTypeFAT = this.CreateMember("FormattedAsText", "inline", "System.String", string.Empty, string.Empty);
                        jVVType.SubMember.Add(jVVTypeFAT);
                        jV.SubMember.Add(jVVType);

                        // Output values go only to controls. Target document and folder variables
                        // never get a value member here, unlike on the input side.
                        if (this.ControlAvailableForMapping(variable) && !this.IsTargetOrNewDocumentFolderVariable(variable))
                        {
                            Member jVV = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, MFPTakeActivityFormBuilder.OutputPostfix));
                            jV.SubMember.Add(jVV);
                        }

                        Member jVDispName = this.CreateMember("DisplayName", "inline", "System.String", variable.Identity.Name, string.Empty);
                        jV.SubMember.Add(jVDispName);
                        outputs.SubMember.Add(jV);
                    }
                }
            }

            inOut.SubMember.Add(outputs);

            p3.Member.Add(inOut);

            // The remaining members describe the returned activity's other properties without
            // mapping them anywhere.
            Member tpID = this.CreateMember("ThreadpoolId", string.Empty, "System.Int16", string.Empty, string.Empty);
            p3.Member.Add(tpID);

            Member tHelp = this.CreateMember("HelpText", string.Empty, "System.String", string.Empty, string.Empty);
            p3.Member.Add(tHelp);

            Member tPri = this.CreateMember("Priority", string.Empty, "System.Int16", string.Empty, string.Empty);
            p3.Member.Add(tPri);

            Member tDDate = this.CreateMember("DueDate", string.Empty, "System.DateTime", string.Empty, string.Empty);
            p3.Member.Add(tDDate);

            Member tProsMem = new Member();
            tProsMem.Name = "Process";
            tProsMem.MemberType = "Agility.Sdk.Model.Processes.ProcessIdentity";
            tProsMem.Selection = false;
            tProsMem.SubMember = new MemberCollection();

            Member tProsMemId = this.CreateMember("Id", string.Empty, "System.String", string.Empty, string.Empty);
            tProsMem.SubMember.Add(tProsMemId);

            Member tProsMemVer = this.CreateMember("Version", string.Empty, "System.Double", string.Empty, string.Empty);
            tProsMem.SubMember.Add(tProsMemVer);

            Member tProsMemName = this.CreateMember("Name", string.Empty, "System.String", string.Empty, string.Empty);
            tProsMem.SubMember.Add(tProsMemName);

            p3.Member.Add(tProsMem);

            Member tActType = new Member();
            tActType.Name = "ActivityType";
            tActType.MemberType = "Agility.Sdk.Model.Activities.ActivityType";
            tActType.Selection = false;
            tActType.SubMember = new MemberCollection();
            Member tactTypeID = this.CreateMember("Value", string.Empty, "System.Int16", string.Empty, string.Empty);
            tActType.SubMember.Add(tactTypeID);

            p3.Member.Add(tActType);

            Member tActAss = this.CreateMember("AssociatedFile", string.Empty, "System.String", string.Empty, string.Empty);
            p3.Member.Add(tActAss);

            Member tCdata = this.CreateMember("CustomData", string.Empty, "System.String", string.Empty, string.Empty);
            p3.Member.Add(tCdata);

            parameters.Add(p3);
            return parameters;
        }

        /// <summary>
        /// Creates parameter collection for the cancel event which will be set in the parameters DotNetEventParameter of the parameter of the cancel event which 
        /// will be added to the list of the actions of the Take Activity Form.
        /// </summary>
        /// <returns>ParameterCollection.</returns>
        private ParameterCollection CreateCancelActivityEventParameters()
        {
            ParameterCollection parameters = new ParameterCollection();
            Parameter p1 = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            parameters.Add(p1);

            Parameter p2 = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            p2.Member = new MemberCollection();
            Member jaIdNodeId = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            p2.Member.Add(jaIdNodeId);

            Member jaIdEpc = this.CreateMember("EmbeddedProcessCount", "formvariable", "Int16", string.Empty, Epc);
            p2.Member.Add(jaIdEpc);

            Member jaIdJobId = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            p2.Member.Add(jaIdJobId);

            Member jaIdActivityName = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            p2.Member.Add(jaIdActivityName);
            parameters.Add(p2);

            return parameters;
        }

        /// <summary>
        /// Creates the paramerter collection for the Activity Complete event which will be set in the parameters of the DontNetAction.
        /// </summary>
        /// <returns>ParameterCollection.</returns>
        private ParameterCollection CreateActivityCompleteEventParameters()
        {
            ParameterCollection parameters = new ParameterCollection();
            Parameter p1 = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            parameters.Add(p1);

            Parameter p2 = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            p2.Member = new MemberCollection();
            Member jaIdNodeId = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            p2.Member.Add(jaIdNodeId);

            Member jaIdEpc = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            p2.Member.Add(jaIdEpc);

            Member jaIdJobId = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            p2.Member.Add(jaIdJobId);

            Member jaIdActivityName = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            p2.Member.Add(jaIdActivityName);
            parameters.Add(p2);

            Parameter p3 = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityOutput", "jobActivityOutput");
            p3.Member = new MemberCollection();

            Member outputVars = this.CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.OutputVariable[]", string.Empty, string.Empty);
            outputVars.SubMember = new MemberCollection();

            if (this.currentActivity != null && this.currentActivity.OutputVariables != null && this.currentActivity.OutputVariables.Count > 0)
            {
                foreach (Variable variable in this.currentActivity.OutputVariables)
                {
                    // Target document and folder variables are left out because no control exists
                    // to read their value from.
                    if (!this.IsTargetOrNewDocumentFolderVariable(variable) && this.IsValidOutputVariableType(variable, false, false))
                    {
                        Member jV = new Member();
                        jV.Name = string.Empty;
                        jV.MemberType = "Agility.Sdk.Model.Variables.OutputVariable";
                        jV.Selection = false;
                        jV.SubMember = new MemberCollection();

                        Member jVId = this.CreateMember("Id", "inline", "System.String", variable.Identity.Id, string.Empty);
                        jV.SubMember.Add(jVId);

                        // An output variable with no recorded output control is bound to an empty
                        // control name.
                        Member jVV = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, MFPTakeActivityFormBuilder.OutputPostfix));
                        jV.SubMember.Add(jVV);
                        outputVars.SubMember.Add(jV);
                    }
                }
            }

            p3.Member.Add(outputVars);
            parameters.Add(p3);
            return parameters;
        }

        /// <summary>
        /// Creates the paramerter collection for the Save Activity event which will be set in the parameters of the DontNetAction.
        /// </summary>
        /// <returns>ParameterCollection.</returns>
        private ParameterCollection CreateSaveActivityEventParameters()
        {
            ParameterCollection parameters = new ParameterCollection();
            Parameter p1 = this.CreateParameter("in", "formvariable", SessionId, "System.String", "sessionId");
            parameters.Add(p1);

            Parameter p2 = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityIdentity", "jobActivityIdentity");
            p2.Member = new MemberCollection();
            Member jaIdNodeId = this.CreateMember("NodeId", "formvariable", "System.Int16", string.Empty, NodeId);
            p2.Member.Add(jaIdNodeId);

            Member jaIdEpc = this.CreateMember("EmbeddedProcessCount", "formvariable", "System.Int16", string.Empty, Epc);
            p2.Member.Add(jaIdEpc);

            Member jaIdJobId = this.CreateMember("JobId", "formvariable", "System.String", string.Empty, JobId);
            p2.Member.Add(jaIdJobId);

            Member jaIdActivityName = this.CreateMember("ActivityName", "formvariable", "System.String", string.Empty, "sppACTIVITY_NAME");
            p2.Member.Add(jaIdActivityName);
            parameters.Add(p2);

            Parameter p3 = this.CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityOutput", "jobActivityOutput");
            p3.Member = new MemberCollection();

            Member outputVars = this.CreateMember("OutputVariables", string.Empty, "Agility.Sdk.Model.Variables.OutputVariable[]", string.Empty, string.Empty);
            outputVars.SubMember = new MemberCollection();

            if (this.currentActivity != null && this.currentActivity.OutputVariables != null && this.currentActivity.OutputVariables.Count > 0)
            {
                foreach (Variable variable in this.currentActivity.OutputVariables)
                {
                    // Same filter as for completion, checked in the opposite order; both
                    // conditions must hold.
                    if (this.IsValidOutputVariableType(variable, false, false) && !this.IsTargetOrNewDocumentFolderVariable(variable))
                    {
                        Member jV = new Member();
                        jV.Name = string.Empty;
                        jV.MemberType = "Agility.Sdk.Model.Variables.OutputVariable";
                        jV.Selection = false;
                        jV.SubMember = new MemberCollection();

                        Member jVId = this.CreateMember("Id", "inline", "String", variable.Identity.Id, string.Empty);
                        jV.SubMember.Add(jVId);

                        Member jVV = this.CreateMember("Value", "form", "System.Object", string.Empty, this.GetControlNameFromDictonary(variable.Identity, MFPTakeActivityFormBuilder.OutputPostfix));
                        jV.SubMember.Add(jVV);
                        outputVars.SubMember.Add(jV);
                    }
                }
            }

            p3.Member.Add(outputVars);
            parameters.Add(p3);
            return parameters;
        }

        /// <summary>
        /// Adds the take activity action buttons cell.
        /// </summary>
        /// <param name="takeActivityForm">The take activity form.</param>
        /// <param name="controlCount">The control count.</param>
        /// <param name="totalHeight">The total height.</param>
        /// <param name="isOrdinaryActivity">check if activity is ordinary activity</param>
        /// <param name="formData">Form Data used to regenerate the forms</param>
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is ok for now")]
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now")]
        private void AddTakeActivityActionButtonsCell(Form takeActivityForm, ref int controlCount, ref double totalHeight, bool isOrdinaryActivity, BuildTakeActivityFormData formData)
        {
            // A null form throws before the field is replaced.
            ArgumentValidator.ValidateForNotNull("takeActivityForm", takeActivityForm);
            this.buildFormData = formData;

            // Actions are injected first so that the named actions looked up below exist on the
            // form.
            takeActivityForm = this.InjectTakeActivityEventsToForm(takeActivityForm, isOrdinaryActivity);

            if (takeActivityForm.Actions != null && takeActivityForm.Actions.Count > 0)
            {
                ////LHS(Variable Fields) + RHS(Action Buttons)
                Cell cell4 = new Cell();
                // A separate base builder supplies the default cell properties; the resulting cell
                // is then placed at position 1 of the row.
                MFPFormBuilder formBuilder = new MFPFormBuilder();
                formBuilder.SetDefaultPropertiesForActionButtonsCell(cell4);

                // cell4 is passed by reference, so the buttons below go into whatever cell
                // AddOrUpdateCell leaves in it.
                this.AddOrUpdateCell(takeActivityForm, ref cell4, "Cell4", 1);

                // Set only when a new save button is added. It triggers the width recalculation
                // after the Cancel button is in place.
                bool isSaveActivityBTNAdded = false;

                ////Form actions.
                if (!isOrdinaryActivity)
                {
                    // Non-ordinary activities get Scan and Scan Settings buttons instead of
                    // Complete and Save. An existing button is found by name and reused; a new one
                    // gets the default text, width, margin and height.
                    TouchButtonControl buttonScan = (TouchButtonControl)takeActivityForm.GetFormControl("buttonScan");

                    if (buttonScan == null)
                    {
                        buttonScan = (TouchButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchButtonControl, false);
                        buttonScan.Name = "buttonScan";
                        buttonScan.Text = Strings.GetString(StringName.ScanButton);
                        buttonScan.PercentageWidth = MFPTakeActivityFormBuilder.ScanActivityButtonWidth;
                        buttonScan.Margin = new Margin(ButtonMargin);
                        buttonScan.Height = ButtonDefaultHeight;
                    }

                    // The button's height counts toward the form height and the tab index advances
                    // whether the button was reused or just created.
                    totalHeight += buttonScan.Height;
                    buttonScan.TabIndex = controlCount++;

                    // Only a button that was not already on the form is added to the cell; a
                    // reused button stays where it is.
                    if (takeActivityForm.GetFormControl("buttonScan") == null)
                    {
                        cell4.CellControls.Add(buttonScan);
                    }

                    // The Scan button's Tap event gets the Scan, activitycomplete and
                    // RedirectToOrigin actions through AddOrReplace, in that order. Rebuilding
                    // replaces them instead of adding copies.
                    FormAction scan = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "Scan");
                    if (scan != null)
                    {
                        FormActionIdentity scanIdentity = scan.Identity;
                        FormActionSummary scanSummary = new FormActionSummary();
                        scanSummary.Identity = scanIdentity;
                        foreach (FormEvent fEvent in buttonScan.FormControlEvents)
                        {
                            if (fEvent.EventType == FormEventType.Tap)
                            {
                                fEvent.Actions.AddOrReplace(fEvent, scanSummary);
                            }
                        }
                    }

                    FormAction activitycomplete = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "activitycomplete");
                    if (activitycomplete != null)
                    {
                        FormActionIdentity scanIdentity = activitycomplete.Identity;
                        FormActionSummary scanSummary = new FormActionSummary();
                        scanSummary.Identity = scanIdentity;
                        foreach (FormEvent fEvent in buttonScan.FormControlEvents)
                        {
                            if (fEvent.EventType == FormEventType.Tap)
                            {
                                fEvent.Actions.AddOrReplace(fEvent, scanSummary);
                            }
                        }
                    }

                    FormAction redirectToOrigin = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "RedirectToOrigin");
                    if (redirectToOrigin != null)
                    {
                        FormActionIdentity scanIdentity = redirectToOrigin.Identity;
                        FormActionSummary scanSummary = new FormActionSummary();
                        scanSummary.Identity = scanIdentity;
                        foreach (FormEvent fEvent in buttonScan.FormControlEvents)
                        {
                            if (fEvent.EventType == FormEventType.Tap)
                            {
                                fEvent.Actions.AddOrReplace(fEvent, scanSummary);
                            }
                        }
                    }

                    // Scan Settings is created with CausesValidation false, so tapping it does not
                    // require the variable fields to be valid.
                    TouchButtonControl buttonScanSettings = (TouchButtonControl)takeActivityForm.GetFormControl("buttonScanSettings");
                    if (buttonScanSettings == null)
                    {
                        buttonScanSettings = (TouchButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchButtonControl, false);
                        buttonScanSettings.Name = "buttonScanSettings";
                        buttonScanSettings.Text = Strings.GetString(StringName.ScanSettingsButton);
                        buttonScanSettings.PercentageWidth = MFPTakeActivityFormBuilder.ScanActivityButtonWidth;
                        buttonScanSettings.Margin = new Margin(ButtonMargin);
                        buttonScanSettings.Height = ButtonDefaultHeight;
                        buttonScanSettings.CausesValidation = false;
                    }

                    totalHeight += buttonScanSettings.Height;
                    buttonScanSettings.TabIndex = controlCount++;

                    if (takeActivityForm.GetFormControl("buttonScanSettings") == null)
                    {
                        cell4.CellControls.Add(buttonScanSettings);
                    }

                    // Only the ScanSettings action is attached to this button's Tap event.
                    FormAction openSettings = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "ScanSettings");
                    if (openSettings != null)
                    {
                        FormActionIdentity openSettingsIdentity = openSettings.Identity;
                        FormActionSummary openSettingsSummary = new FormActionSummary();
                        openSettingsSummary.Identity = openSettingsIdentity;
                        foreach (FormEvent fEvent in buttonScanSettings.FormControlEvents)
                        {
                            if (fEvent.EventType == FormEventType.Tap)
                            {
                                fEvent.Actions.AddOrReplace(fEvent, openSettingsSummary);
                            }
                        }
                    }
                }
                else
                {
                    // Ordinary activities get a Complete button, reused by name when it already
                    // exists.
                    TouchButtonControl buttonComplete = (TouchButtonControl)takeActivityForm.GetFormControl("buttonComplete");

                    if (buttonComplete == null)
                    {
                        buttonComplete = (TouchButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchButtonControl, false);
                        buttonComplete.Name = "buttonComplete";
                        buttonComplete.Text = Strings.GetString(StringName.Complete);
                        buttonComplete.PercentageWidth = MFPTakeActivityFormBuilder.OrdinaryActivityButtonWidth;
                        buttonComplete.Margin = new Margin(ButtonMargin);
                        buttonComplete.Height = ButtonDefaultHeight;
                    }

                    totalHeight += buttonComplete.Height;

                    // Complete is attached with AddOrReplace. RedirectToOrigin is appended only
                    // when the Tap event lacks an action with that name and type, so the redirect
                    // follows completion without being duplicated.
                    FormAction activitycomplete = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "activitycomplete");
                    if (activitycomplete != null)
                    {
                        FormActionIdentity scanIdentity = activitycomplete.Identity;
                        FormActionSummary scanSummary = new FormActionSummary();
                        scanSummary.Identity = scanIdentity;
                        foreach (FormEvent fEvent in buttonComplete.FormControlEvents)
                        {
                            if (fEvent.EventType == FormEventType.Tap)
                            {
                                fEvent.Actions.AddOrReplace(fEvent, scanSummary);
                            }
                        }
                    }

                    FormAction redirectToOrigin = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "RedirectToOrigin");
                    if (redirectToOrigin != null)
                    {
                        FormActionIdentity scanIdentity = redirectToOrigin.Identity;
                        FormActionSummary scanSummary = new FormActionSummary();
                        scanSummary.Identity = scanIdentity;
                        foreach (FormEvent fEvent in buttonComplete.FormControlEvents)
                        {
                            if (fEvent.EventType == FormEventType.Tap)
                            {
                                if (fEvent.GetFormAction(redirectToOrigin.Identity.Name, redirectToOrigin.Identity.ActionType) == null)
                                {
                                    fEvent.Actions.Add(scanSummary);
                                }
                            }
                        }
                    }

                    // The tab index is assigned after the actions, before the Save button takes
                    // the next index.
                    buttonComplete.TabIndex = controlCount++;

                    if (takeActivityForm.GetFormControl("buttonComplete") == null)
                    {
                        cell4.CellControls.Add(buttonComplete);
                    }

                    // The Save button needs both the build-data flag and the flag passed to
                    // CreateTakeActivityForm, the same condition under which the save action is
                    // injected.
                    if (this.buildFormData != null && this.buildFormData.AddSaveButton && this.includeSaveButton)
                    {
                        isSaveActivityBTNAdded = this.AddSaveButton(takeActivityForm, ref controlCount, ref totalHeight, cell4);
                    }
                }

                // Every activity gets a Cancel button. A new one is created with CausesValidation
                // false and with the two-button or three-button width, depending on the activity
                // kind.
                TouchButtonControl buttonCancel = (TouchButtonControl)takeActivityForm.GetFormControl("buttonCancel");

                if (buttonCancel == null)
                {
                    buttonCancel = (TouchButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchButtonControl, false);
                    buttonCancel.Name = "buttonCancel";
                    buttonCancel.Text = Strings.GetString(StringName.Cancel);
                    buttonCancel.CausesValidation = false;
                    buttonCancel.PercentageWidth = isOrdinaryActivity ? MFPTakeActivityFormBuilder.OrdinaryActivityButtonWidth : MFPTakeActivityFormBuilder.ScanActivityButtonWidth;
                    buttonCancel.Margin = new Margin(ButtonMargin);
                    buttonCancel.Height = ButtonDefaultHeight;
                }

                totalHeight += buttonCancel.Height;

                // cancelactivity and then RedirectToOrigin are appended only when absent from the
                // Tap event, so a rebuild keeps any existing wiring and adds nothing twice.
                FormAction cancelactivity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "cancelactivity");
                if (cancelactivity != null)
                {
                    FormActionIdentity scanIdentity = cancelactivity.Identity;
                    FormActionSummary scanSummary = new FormActionSummary();
                    scanSummary.Identity = scanIdentity;
                    foreach (FormEvent fEvent in buttonCancel.FormControlEvents)
                    {
                        if (fEvent.EventType == FormEventType.Tap)
                        {
                            if (fEvent.GetFormAction(cancelactivity.Identity.Name, cancelactivity.Identity.ActionType) == null)
                            {
                                fEvent.Actions.Add(scanSummary);
                            }
                        }
                    }
                }

                FormAction redirectToOriginCancelAct = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "RedirectToOrigin");
                if (redirectToOriginCancelAct != null)
                {
                    FormActionIdentity scanIdentity = redirectToOriginCancelAct.Identity;
                    FormActionSummary scanSummary = new FormActionSummary();
                    scanSummary.Identity = scanIdentity;
                    foreach (FormEvent fEvent in buttonCancel.FormControlEvents)
                    {
                        if (fEvent.EventType == FormEventType.Tap)
                        {
                            if (fEvent.GetFormAction(redirectToOriginCancelAct.Identity.Name, redirectToOriginCancelAct.Identity.ActionType) == null)
                            {
                                fEvent.Actions.Add(scanSummary);
                            }
                        }
                    }
                }

                buttonCancel.TabIndex = controlCount++;

                if (takeActivityForm.GetFormControl("buttonCancel") == null)
                {
                    cell4.CellControls.Add(buttonCancel);
                }

                // Widths are recalculated only when a new Save button was added; otherwise
                // existing and default widths are kept.
                if (isSaveActivityBTNAdded)
                {
                    this.UpdateActionButtonWidths(cell4);
                }

                // The summaries start without identities and receive them only when the matching
                // action is found. For ordinary activities only the take-pending summary is
                // filled, and the others are never used.
                FormActionSummary takependingactivitySummary = new FormActionSummary();
                FormActionSummary cancelactivitySummary = new FormActionSummary();
                FormActionSummary activitycompleteSummary = new FormActionSummary();
                FormActionSummary redirectToOriginSummary = new FormActionSummary();
                FormActionSummary scanSummarySummary = new FormActionSummary();
                FormActionSummary scanVrsProfileSummary = new FormActionSummary();

                FormAction takependingactivity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "takependingactivity");
                if (takependingactivity != null)
                {
                    FormActionIdentity scanIdentity = takependingactivity.Identity;
                    takependingactivitySummary.Identity = scanIdentity;
                }

                if (!isOrdinaryActivity)
                {
                    FormAction scan = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "Scan");
                    if (scan != null)
                    {
                        FormActionIdentity scanIdentity = scan.Identity;
                        scanSummarySummary.Identity = scanIdentity;
                    }

                    FormAction getScanVrsProfileAction = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "GetScanVrsProfile");
                    if (getScanVrsProfileAction != null)
                    {
                        FormActionIdentity scanVrsProfileSummaryActionIdentity = getScanVrsProfileAction.Identity;
                        scanVrsProfileSummary.Identity = scanVrsProfileSummaryActionIdentity;
                    }

                    FormAction activitycomp = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "activitycomplete");
                    if (activitycomp != null)
                    {
                        FormActionIdentity scanIdentity = activitycomp.Identity;
                        activitycompleteSummary.Identity = scanIdentity;
                    }

                    FormAction redirectToOrigin = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "RedirectToOrigin");
                    if (redirectToOrigin != null)
                    {
                        FormActionIdentity scanIdentity = redirectToOrigin.Identity;
                        redirectToOriginSummary.Identity = scanIdentity;
                    }

                    FormAction cancelactiv = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "cancelactivity");
                    if (cancelactiv != null)
                    {
                        FormActionIdentity scanIdentity = cancelactiv.Identity;
                        cancelactivitySummary.Identity = scanIdentity;
                    }
                }

                // Form events are wired last. Form load takes the activity, and for scan
                // activities the scan success, MFP completion and MFP cancellation events also get
                // their actions.
                foreach (FormEvent fEvent in takeActivityForm.FormEvents)
                {
                    if (fEvent.EventType == FormEventType.Form_OnLoad)
                    {
                        // Every form-load event gets the take-pending action, whatever the
                        // activity kind.
                        fEvent.Actions.AddOrReplace(fEvent, takependingactivitySummary);
                    }

                    if (!isOrdinaryActivity)
                    {
                        ////MFP Scan
                        if (fEvent.EventType == FormEventType.MFP_ScanSuccess)
                        {
                            // After a scan succeeds, only the scan action stays attached; any
                            // activitycomplete or RedirectToOrigin entries are removed, so a
                            // successful scan does not finish the activity.
                            fEvent.Actions.AddOrReplace(fEvent, scanSummarySummary);
                            FormActionSummary activitycompleteSummaryToRemove = fEvent.Actions.Find(x => x.Identity.Name == "activitycomplete");

                            if (activitycompleteSummaryToRemove != null)
                            {
                                fEvent.Actions.Remove(activitycompleteSummaryToRemove);
                            }

                            FormActionSummary redirectToOriginSummaryToRemove = fEvent.Actions.Find(x => x.Identity.Name == "RedirectToOrigin");
                            if (redirectToOriginSummaryToRemove != null)
                            {
                                fEvent.Actions.Remove(redirectToOriginSummaryToRemove);
                            }
                        }
                        else if (fEvent.EventType == FormEventType.Form_OnLoad)
                        {
                            // For scan activities the form-load event also fetches the scan
                            // profile, after the take-pending action added above.
                            fEvent.Actions.AddOrReplace(fEvent, scanVrsProfileSummary);
                        }
                        else if (fEvent.EventType == FormEventType.MFP_OnComplete)
                        {
                            // MFP completion completes the activity and then redirects; MFP
                            // cancellation cancels it and then redirects.
                            fEvent.Actions.AddOrReplace(fEvent, activitycompleteSummary);
                            fEvent.Actions.AddOrReplace(fEvent, redirectToOriginSummary);
                        }
                        else if (fEvent.EventType == FormEventType.MFP_OnCancel)
                        {
                            fEvent.Actions.AddOrReplace(fEvent, cancelactivitySummary);
                            fEvent.Actions.AddOrReplace(fEvent, redirectToOriginSummary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds or reuses the Save button, attaches saveactivity with AddOrReplace and appends
        /// RedirectToOrigin when missing. It returns true only when the button was newly added to
        /// the cell, which is the caller's cue to redistribute widths.
        /// </summary>
        private bool AddSaveButton(Form takeActivityForm, ref int controlCount, ref double totalHeight, Cell cell4)
        {
            TouchButtonControl buttonComplete = (TouchButtonControl)takeActivityForm.GetFormControl("buttonSave");

            if (buttonComplete == null)
            {
                buttonComplete = (TouchButtonControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchButtonControl, false);
                buttonComplete.Name = "buttonSave";
                buttonComplete.Text = Strings.GetString(StringName.Save);
                buttonComplete.PercentageWidth = MFPTakeActivityFormBuilder.OrdinaryActivityButtonWidth;
                buttonComplete.Margin = new Margin(ButtonMargin);
                buttonComplete.Height = ButtonDefaultHeight;
            }

            // The Save button's height is added to the form height even when the button is reused.
            totalHeight += buttonComplete.Height;

            FormAction saveactivity = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "saveactivity");
            if (saveactivity != null)
            {
                FormActionIdentity scanIdentity = saveactivity.Identity;
                FormActionSummary scanSummary = new FormActionSummary();
                scanSummary.Identity = scanIdentity;
                foreach (FormEvent fEvent in buttonComplete.FormControlEvents)
                {
                    if (fEvent.EventType == FormEventType.Tap)
                    {
                        fEvent.Actions.AddOrReplace(fEvent, scanSummary);
                    }
                }
            }

            FormAction redirectToOrigin = takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "RedirectToOrigin");
            if (redirectToOrigin != null)
            {
                FormActionIdentity scanIdentity = redirectToOrigin.Identity;
                FormActionSummary scanSummary = new FormActionSummary();
                scanSummary.Identity = scanIdentity;
                foreach (FormEvent fEvent in buttonComplete.FormControlEvents)
                {
                    if (fEvent.EventType == FormEventType.Tap)
                    {
                        if (fEvent.GetFormAction(redirectToOrigin.Identity.Name, redirectToOrigin.Identity.ActionType) == null)
                        {
                            fEvent.Actions.Add(scanSummary);
                        }
                    }
                }
            }

            // The tab index follows Complete's, so the tab order is Complete, Save, Cancel.
            buttonComplete.TabIndex = controlCount++;

            if (takeActivityForm.GetFormControl("buttonSave") == null)
            {
                cell4.CellControls.Add(buttonComplete);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives each known action button in the cell an equal share of the row, Math.Floor(100 /
        /// count) - 1 percent. Complete, Save and Cancel give floor(33.33) - 1 = 32 each. Other
        /// controls in the cell keep their widths, and a cell with none of these buttons is left
        /// unchanged.
        /// </summary>
        private void UpdateActionButtonWidths(Cell cell4)
        {
            string[] buttonNames = new string[] { "buttonScan", "buttonScanSettings", "buttonSave", "buttonCancel", "buttonComplete" };
            
            var actionButtons = cell4.CellControls.Where(x => buttonNames.Contains(x.Name)).ToList();

            actionButtons.ForEach(x => x.PercentageWidth = Math.Floor(100.0D / actionButtons.Count) - 1);
        }

        /// <summary>
        /// Adds the take activity variables cell to the form.
        /// </summary>
        /// <param name="takeActivityForm">The take activity form.</param>
        /// <param name="totalHeight">Total height.</param>
        /// <param name="isOrdinaryActivity">Whether the activity is of ordinary type.</param>
        /// <returns>int.</returns>
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "It is ok for now")]
        private int AddTakeActivityVariablesCell(Form takeActivityForm, ref double totalHeight, bool isOrdinaryActivity)
        {
            // A null form throws before the cell is built.
            ArgumentValidator.ValidateForNotNull("takeActivityForm", takeActivityForm);

            // Counts tab positions. The heading takes position 0, so the first variable control
            // gets tab index 1.
            int controlCount = 0;
            Cell cell2 = new Cell();
            MFPFormBuilder formBuilder = new MFPFormBuilder();
            formBuilder.SetDefaultPropertiesForVariablesCell(cell2);
                        
            // The variables cell is placed at position 0 of the row, ahead of the buttons cell at
            // position 1.
            this.AddOrUpdateCell(takeActivityForm, ref cell2, "Cell2", 0);

            // The heading shows the form title and is 10 units narrower than the cell.
            TouchLabelControl numbericLabel = this.CreateLabel(takeActivityForm, takeActivityForm.Title);
            numbericLabel.Width = cell2.Width - 10.0D;
            // The heading's height is counted even when an earlier build already placed the label
            // on the form.
            totalHeight += numbericLabel.Height;
            numbericLabel.LabelType = LabelType.Heading;
            numbericLabel.HeadingSize = 1;
            // The existing-label check uses "label" plus the title with illegal characters
            // removed, so a heading from an earlier build is not added twice.
            if (takeActivityForm.GetFormControl("label" + FormConstants.RemoveIllegalCharacters(takeActivityForm.Title, true)) == null)
            {
                cell2.CellControls.Add(numbericLabel);
            }

            controlCount++;

            // Target document and folder variables are filtered out here, so they never get a
            // control. Their values travel through the DocumentId and FolderId form variables
            // instead.
            InputOutputVariables inputOutputVariables = new InputOutputVariables();
            inputOutputVariables.InputVariables = new VariableCollection();
            inputOutputVariables.OutputVariables = new VariableCollection();

            if (this.currentActivity.InputVariables != null && this.currentActivity.InputVariables.Count > 0)
            {
                foreach (Variable variable in this.currentActivity.InputVariables)
                {
                    if (!this.IsTargetOrNewDocumentFolderVariable(variable))
                    {
                        inputOutputVariables.InputVariables.Add(variable);
                    }
                }
            }

            if (this.currentActivity.OutputVariables != null && this.currentActivity.OutputVariables.Count > 0)
            {
                foreach (Variable variable in this.currentActivity.OutputVariables)
                {
                    if (!this.IsTargetOrNewDocumentFolderVariable(variable))
                    {
                        inputOutputVariables.OutputVariables.Add(variable);
                    }
                }
            }

            ////We need to clear the controls dictionary to avoid wrong mapping
            //// if there is an old variable in the form, because controls dictionary is a global one.
            this.controlsNamesList = new Dictionary<string, string>();
            // CreateControls receives totalHeight by value, so its own additions are lost. The
            // height of the variable area is instead the sum over controls added after this index.
            // Reused controls are not added again and do not count; for example, three new 50-high
            // controls add 150.
            int controlsBeforeVariables = cell2.CellControls.Count;
            // Inputs are processed before outputs, so input controls come first in the cell and in
            // tab order. Dictionary.Add throws on a duplicate key, so each control name must be
            // unique across both calls.
            this.CreateControls(takeActivityForm, cell2, ref controlCount, totalHeight, inputOutputVariables.InputVariables, false);
            this.CreateControls(takeActivityForm, cell2, ref controlCount, totalHeight, inputOutputVariables.OutputVariables, true);
            totalHeight += cell2.CellControls.Skip(controlsBeforeVariables).Sum(x => x.Height);

            // A form without a variable collection gets an empty one before the system variables
            // are added.
            if (takeActivityForm.FormVariables == null)
            {
                takeActivityForm.FormVariables = new FormVariableCollection();
                takeActivityForm.FormVariables = new FormVariableCollection();
            }

            // Each system form variable is added only when no variable of that name exists, so
            // values and settings from an earlier build are kept. Epc and NodeId are created with
            // initial value 0, while JobId, SessionId and sppACTIVITY_NAME get no initial value.
            bool doesVariableExist = false;
            foreach (FormVariable fv in takeActivityForm.FormVariables)
            {
                if (fv.Identity.Name == Epc)
                {
                    doesVariableExist = true;
                    break;
                }
            }

            if (!doesVariableExist)
            {
                takeActivityForm.FormVariables.Add(this.CreateFormVariable(Epc, 4, 0));
            }

            doesVariableExist = false;
            foreach (FormVariable fv in takeActivityForm.FormVariables)
            {
                if (fv.Identity.Name == JobId)
                {
                    doesVariableExist = true;
                    break;
                }
            }

            if (!doesVariableExist)
            {
                takeActivityForm.FormVariables.Add(this.CreateFormVariable(JobId, 5));
            }

            doesVariableExist = false;
            foreach (FormVariable fv in takeActivityForm.FormVariables)
            {
                if (fv.Identity.Name == NodeId)
                {
                    doesVariableExist = true;
                    break;
                }
            }

            if (!doesVariableExist)
            {
                takeActivityForm.FormVariables.Add(this.CreateFormVariable(NodeId, 4, 0));
            }

            doesVariableExist = false;
            foreach (FormVariable fv in takeActivityForm.FormVariables)
            {
                if (fv.Identity.Name == SessionId)
                {
                    doesVariableExist = true;
                    break;
                }
            }

            if (!doesVariableExist)
            {
                takeActivityForm.FormVariables.Add(this.CreateFormVariable(SessionId, 5));
            }

            doesVariableExist = false;
            foreach (FormVariable fv in takeActivityForm.FormVariables)
            {
                if (fv.Identity.Name == "sppACTIVITY_NAME")
                {
                    doesVariableExist = true;
                    break;
                }
            }

            if (!doesVariableExist)
            {
                takeActivityForm.FormVariables.Add(this.CreateFormVariable("sppACTIVITY_NAME", 5));
            }

            // Unlike the variables above, AssociatedFile and FoundActivity are added or updated on
            // every build, which resets them to empty and false.
            takeActivityForm.FormVariables.AddOrUpdateFormVariable(this.CreateEmptyFormVariable("AssociatedFile"));
            takeActivityForm.FormVariables.AddOrUpdateFormVariable(this.CreateFormVariable("FoundActivity", 1, false));

            ////Set OnLoad Document/newdocument/Folder/Scan profile 
            if (!isOrdinaryActivity)
            {
                takeActivityForm.FormVariables.AddOrUpdateFormVariable(this.CreateEmptyFormVariable("DocumentId"));
                takeActivityForm.FormVariables.AddOrUpdateFormVariable(this.CreateEmptyFormVariable("FolderId"));

                if (this.currentActivity.ScanVrsProfileIdentity != null)
                {
                    takeActivityForm.FormVariables.AddOrUpdateFormVariable(this.CreateFormVariable("ScanProfile", 5, this.currentActivity.ScanVrsProfileIdentity.Id));
                }
            }

            // The first row's height covers the heading and the new variable controls plus 20. The
            // action buttons, added later, count only toward the form height.
            takeActivityForm.Columns[0].Rows[0].Height = totalHeight + 20.0D;
            return controlCount;
        }

        /// <summary>
        /// Creates the controls.
        /// </summary>
        /// <param name="takeActivityForm">The take activity form.</param>
        /// <param name="cell2">The cell2.</param>
        /// <param name="controlCount">The control count.</param>
        /// <param name="totalHeight">The total height.</param>
        /// <param name="variablesToGenerateControls">The variables to generate controls.</param>
        /// <param name="isOutputVariable">check if it is output variable.</param>
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok for now.")]
        [SuppressMessageAttribute("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "defId", Justification = "This is ok for now")]
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is ok for now")]
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now")]
        private void CreateControls(Form takeActivityForm, Cell cell2, ref int controlCount, double totalHeight, VariableCollection variablesToGenerateControls, bool isOutputVariable)
        {
            if (variablesToGenerateControls != null && variablesToGenerateControls.Count > 0)
            {
                ProcessReader processReader = new ProcessReader();
                // The process is read again for each call, so input and output controls are each
                // prepared from its current variables.
                Process process = processReader.GetProcess(this.currentActivity.ProcessIdentity, false);
                VariableSummaryCollection documentTypeFieldsAndAttributes = null;
                VariableSummaryCollection folderTypeFieldsAndAttributes = null;
                VariableIdentityCollection dataBackboneVariables = null;

                Process casedata = null;
                ////Add the variables from different own casedata to this.controlsNamesList hashtable
                if (process != null && process.Data != null && process.Data.AssociatedCase != null && !string.IsNullOrEmpty(process.Data.AssociatedCase.CaseId))
                {
                    ProcessIdentity processIdentity = new ProcessIdentity() { Id = process.Data.AssociatedCase.CaseId };
                    casedata = processReader.GetProcess(processIdentity, false);

                    if (casedata != null)
                    {
                        if (casedata.Variables != null && casedata.Variables.Count > 0)
                        {
                            foreach (Variable variable in casedata.Variables)
                            {
                                // Case variables are appended to the process variables so that
                                // lookups by id also find case-level variables. A variable to
                                // render takes its type and names from the first match, so the
                                // process's own variable wins, as at run time.
                                process.Variables.Add(variable);
                            }

                            // Updates the variables being rendered in place, so later steps in
                            // this method see the case variable's type and names.
                            foreach (Variable var in variablesToGenerateControls)
                            {
                                Variable findExistingCaseDataVar = process.Variables.FirstOrDefault(item => item.Identity.Id == var.Identity.Id);
                                if (findExistingCaseDataVar != null)
                                {
                                    var.VariableType = findExistingCaseDataVar.VariableType;
                                    var.Identity.Name = findExistingCaseDataVar.Identity.Name;
                                    var.Identity.DisplayName = findExistingCaseDataVar.Identity.DisplayName;
                                }
                            }
                        }
                    }
                }
                
                // Field and attribute summaries are derived from the process's target document,
                // target folder and raw-type-32750 variables, including any case variables
                // appended above.
                if (process.Variables != null && process.Variables.Count > 0)
                {
                    documentTypeFieldsAndAttributes = this.GetDocumentTypeFieldsAndAttributes(process.Variables);
                    folderTypeFieldsAndAttributes = this.GetFolderTypeFieldsAndAttributes(process.Variables);
                    dataBackboneVariables = this.GetDataBackboneVariables(process.Variables);
                }

                // Document-type fields are applied before folder-type fields, and both run before
                // the backbone step, which overwrites names and types of the variables it matches.
                if (documentTypeFieldsAndAttributes != null && documentTypeFieldsAndAttributes.Count > 0)
                {
                    this.UpdateVariableFieldsAndAttributeTypes(variablesToGenerateControls, documentTypeFieldsAndAttributes, false);
                }

                if (folderTypeFieldsAndAttributes != null && folderTypeFieldsAndAttributes.Count > 0)
                {
                    this.UpdateVariableFieldsAndAttributeTypes(variablesToGenerateControls, folderTypeFieldsAndAttributes, false);
                }

                if (dataBackboneVariables != null && dataBackboneVariables.Count > 0)
                {
                    this.UpdateBackboneFields(variablesToGenerateControls, dataBackboneVariables);
                }

                // Variables whose id contains this fixed marker get their display names from the
                // document process rules below, and their text boxes get a wider label.
                string underscoreDocTypeDocumentContainerId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E";
                Variable documentContainerVariable = variablesToGenerateControls.FirstOrDefault(item => item.Identity.Id.Contains(underscoreDocTypeDocumentContainerId));
                if (documentContainerVariable != null)
                {
                    // The process's own document rules are applied first and the case's rules
                    // second, with the last argument set to true only for the case.
                    if (process.Data.DocumentProcessRules != null && process.Data.DocumentProcessRules.Count > 0)
                    {
                        JobDocumentsProcessor.SetDocumentContainerPropertiesDisplayName(variablesToGenerateControls, process.Data.DocumentProcessRules, null, false);
                    }

                    if (casedata != null && casedata.Data.DocumentProcessRules != null && casedata.Data.DocumentProcessRules.Count > 0)
                    {
                        JobDocumentsProcessor.SetDocumentContainerPropertiesDisplayName(variablesToGenerateControls, casedata.Data.DocumentProcessRules, null, true);
                    }
                }

                // Input controls are created disabled and output controls enabled, each named with
                // the matching postfix so the two can be told apart later.
                foreach (Variable variable in variablesToGenerateControls)
                {
                    bool isEnabled = false;
                    string postSuffix = string.Empty;
                    if (isOutputVariable)
                    {
                        isEnabled = true;
                        postSuffix = MFPTakeActivityFormBuilder.OutputPostfix;
                    }
                    else
                    {
                        isEnabled = false;
                        postSuffix = MFPTakeActivityFormBuilder.InputPostfix;
                    }

                    string uniqueControlName = this.GetUniqueControlName(this.controlsNamesList, variable.Identity, postSuffix);

                    ////Create a control based on the variable type.
                    if (variable.VariableType == VariableType.DateTime || variable.VariableType == VariableType.Time)
                    {
                        // The name is recorded even when the control already exists, so event
                        // parameters still bind to controls kept from an earlier build.
                        this.controlsNamesList.Add(uniqueControlName, variable.Identity.Id);

                        // A control is created only when none with this name exists; an existing
                        // control keeps its settings.
                        if (takeActivityForm.GetFormControl(uniqueControlName) == null)
                        {
                            TouchCalendarControl calendar = (TouchCalendarControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchCalendarControl, false);
                            calendar.Name = uniqueControlName;
                            calendar.Enabled = isEnabled;
                            TouchCalendarControl calendarControl = calendar as TouchCalendarControl;
                            calendarControl.PercentageWidth = 50.0D;

                            calendarControl.Label = this.CreateLabel(takeActivityForm, new Model.Variables.VariableSummary() { Identity = variable.Identity, Category = variable.Category, Dynamic = variable.Dynamic, Entity = variable.Entity, Grouping = variable.Grouping, Value = variable.Value, VariableType = variable.VariableType }, isOutputVariable);
                            calendarControl.ShowLabel = true;
                            cell2.CellControls.Add(calendarControl); totalHeight += calendarControl.Height;
                            calendarControl.TabIndex = controlCount;
                            calendarControl.PercentageWidth = MFPTakeActivityFormBuilder.ControlPercentageWidth;
                            calendarControl.Margin = new Margin(MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin);
                            calendarControl.Height = MFPTakeActivityFormBuilder.ControlHeight;
                            calendarControl.Label.Height = MFPTakeActivityFormBuilder.ControlLabelHeight;
                            calendarControl.LabelPosition = this.ControlLabelPosition;
                            // The latest selectable date is 50 years after the day the form is
                            // built.
                            calendarControl.MaxDate = DateTime.Today.AddYears(50);
                        }

                        // The counter advances whether or not a control was created, so a reused
                        // control keeps its place in the tab sequence.
                        controlCount = (controlCount + 1);
                    }
                    else if (variable.VariableType == VariableType.Boolean)
                    {
                        this.controlsNamesList.Add(uniqueControlName, variable.Identity.Id);

                        if (takeActivityForm.GetFormControl(uniqueControlName) == null)
                        {
                            TouchCheckBoxControl checkBox = (TouchCheckBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchCheckBoxControl, false);
                            checkBox.Name = uniqueControlName;
                            checkBox.Enabled = isEnabled;
                            TouchCheckBoxControl checkBoxControl = checkBox as TouchCheckBoxControl;
                            checkBoxControl.PercentageWidth = 50.0D;
                            // New check boxes start unchecked.
                            checkBoxControl.IsChecked = false;
                            checkBoxControl.Label = this.CreateLabel(takeActivityForm, new Model.Variables.VariableSummary() { Identity = variable.Identity, Category = variable.Category, Dynamic = variable.Dynamic, Entity = variable.Entity, Grouping = variable.Grouping, Value = variable.Value, VariableType = variable.VariableType }, isOutputVariable);
                            cell2.CellControls.Add(checkBoxControl);
                            totalHeight += checkBoxControl.Height;
                            checkBoxControl.TabIndex = controlCount;
                            checkBoxControl.PercentageWidth = MFPTakeActivityFormBuilder.ControlPercentageWidth;
                            checkBoxControl.Margin = new Margin(MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin);
                            checkBoxControl.Height = MFPTakeActivityFormBuilder.ControlHeight;
                            checkBoxControl.Label.Height = MFPTakeActivityFormBuilder.ControlLabelHeight;
                            checkBoxControl.LabelPosition = this.ControlLabelPosition;
                            checkBox = checkBoxControl;
                        }

                        controlCount = controlCount + 1;
                    }
                    else if (variable.VariableType == VariableType.Byte || variable.VariableType == VariableType.Unstructured || (int)variable.VariableType == 32762 || variable.VariableType == VariableType.Document || (int)variable.VariableType == 32750 || (int)variable.VariableType == 32760 || (int)variable.VariableType == 32759)
                    {
                        this.controlsNamesList.Add(uniqueControlName, variable.Identity.Id);

                        if (takeActivityForm.GetFormControl(uniqueControlName) == null)
                        {
                            TouchTextBoxControl textBox = (TouchTextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchTextBoxControl, false);
                            textBox.Name = uniqueControlName;
                            textBox.Enabled = isEnabled;
                            TouchTextBoxControl txtBox = textBox as TouchTextBoxControl;
                            txtBox.PercentageWidth = 50.0D;
                            txtBox.FieldType = FieldTypesTextBox.Unstructured;
                            txtBox.Label = this.CreateLabel(takeActivityForm, new Model.Variables.VariableSummary() { Identity = variable.Identity, Category = variable.Category, Dynamic = variable.Dynamic, Entity = variable.Entity, Grouping = variable.Grouping, Value = variable.Value, VariableType = variable.VariableType }, isOutputVariable);

                            // Document-container variables get a 200-wide label, and four specific
                            // ids among them get a multiline text box.
                            if (variable.Identity.Id.Contains(underscoreDocTypeDocumentContainerId))
                            {
                                txtBox.Label.Width = 200.0D;

                                if (variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_P_D95AFEAD12084557963298168E2029A6" ||
                                    variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_C_D95AFEAD12084557963298168E2029A6" ||
                                    variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_P_83D02A7CF0A94EC6B8D0CB311CC46748" ||
                                    variable.Identity.Id == "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_C_83D02A7CF0A94EC6B8D0CB311CC46748")
                                {
                                    txtBox.Multiline = true;
                                }
                            }

                            cell2.CellControls.Add(txtBox);
                            totalHeight += txtBox.Height;
                            txtBox.TabIndex = controlCount;

                            // Applies the shared width, margin, height, label height and label
                            // position used by every variable control.
                            this.UpdateTouchTextboxControlSettings(txtBox);
                        }

                        controlCount = controlCount + 1;
                    }
                    else if (variable.VariableType == VariableType.Money)
                    {
                        this.controlsNamesList.Add(uniqueControlName, variable.Identity.Id);

                        if (takeActivityForm.GetFormControl(uniqueControlName) == null)
                        {
                            TouchTextBoxControl textBox = (TouchTextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchTextBoxControl, false);
                            textBox.Name = uniqueControlName;
                            textBox.Enabled = isEnabled;
                            TouchTextBoxControl txtBox = textBox as TouchTextBoxControl;
                            txtBox.PercentageWidth = 50.0D;
                            txtBox.FieldType = FieldTypesTextBox.Amount;
                            txtBox.Label = this.CreateLabel(takeActivityForm, new Model.Variables.VariableSummary() { Identity = variable.Identity, Category = variable.Category, Dynamic = variable.Dynamic, Entity = variable.Entity, Grouping = variable.Grouping, Value = variable.Value, VariableType = variable.VariableType }, isOutputVariable);
                            cell2.CellControls.Add(txtBox);
                            totalHeight += txtBox.Height;
                            txtBox.TabIndex = controlCount;
                            // Money, decimal and integer boxes are marked Required.
                            txtBox.State = DisplayRuleSetting.Required.ToString();
                            // The range is the full decimal range written in invariant culture, so
                            // server culture does not affect the stored limits.
                            txtBox.MinValue = System.Decimal.MinValue.ToString(CultureInfo.InvariantCulture);
                            txtBox.MaxValue = System.Decimal.MaxValue.ToString(CultureInfo.InvariantCulture);
                            txtBox.FieldType = FieldTypesTextBox.Amount;

                            this.UpdateTouchTextboxControlSettings(txtBox);
                        }

                        controlCount = controlCount + 1;
                    }
                    else if (variable.VariableType == VariableType.FixedDecimal || variable.VariableType == VariableType.Real || variable.VariableType == VariableType.Percentage)
                    {
                        this.controlsNamesList.Add(uniqueControlName, variable.Identity.Id);

                        if (takeActivityForm.GetFormControl(uniqueControlName) == null)
                        {
                            TouchTextBoxControl textBox = (TouchTextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchTextBoxControl, false);
                            textBox.Name = uniqueControlName;
                            textBox.Enabled = isEnabled;
                            TouchTextBoxControl txtBox = textBox as TouchTextBoxControl;
                            txtBox.PercentageWidth = 50.0D;
                            txtBox.FieldType = FieldTypesTextBox.Decimal;
                            txtBox.Label = this.CreateLabel(takeActivityForm, new Model.Variables.VariableSummary() { Identity = variable.Identity, Category = variable.Category, Dynamic = variable.Dynamic, Entity = variable.Entity, Grouping = variable.Grouping, Value = variable.Value, VariableType = variable.VariableType }, isOutputVariable);
                            cell2.CellControls.Add(txtBox);
                            totalHeight += txtBox.Height;
                            txtBox.TabIndex = controlCount;
                            txtBox.State = DisplayRuleSetting.Required.ToString();
                            txtBox.MinValue = System.Decimal.MinValue.ToString(CultureInfo.InvariantCulture);
                            txtBox.MaxValue = System.Decimal.MaxValue.ToString(CultureInfo.InvariantCulture);
                            txtBox.FieldType = FieldTypesTextBox.Decimal;
                            txtBox.AllowDecimals = true;
                            // Fixed decimal, real and percentage values allow two decimal places.
                            txtBox.DecimalPrecision = 2;

                            this.UpdateTouchTextboxControlSettings(txtBox);
                        }

                        controlCount = controlCount + 1;
                    }
                    else if (variable.VariableType == VariableType.LongInteger || variable.VariableType == VariableType.Integer)
                    {
                        this.controlsNamesList.Add(uniqueControlName, variable.Identity.Id);

                        if (takeActivityForm.GetFormControl(uniqueControlName) == null)
                        {
                            TouchTextBoxControl textBox = (TouchTextBoxControl)FormControlFactory.CreateControl(takeActivityForm.FormIdentity, (short)FormControlType.TouchTextBoxControl, false);
                            textBox.Name = uniqueControlName;
                            textBox.Enabled = isEnabled;
                            TouchTextBoxControl txtBox = textBox as TouchTextBoxControl;
                            txtBox.PercentageWidth = 50.0D;
                            txtBox.FieldType = FieldTypesTextBox.Integer;
                            txtBox.Label = this.CreateLabel(takeActivityForm, new Model.Variables.VariableSummary() { Identity = variable.Identity, Category = variable.Category, Dynamic = variable.Dynamic, Entity = variable.Entity, Grouping = variable.Grouping, Value = variable.Value, VariableType = variable.VariableType }, isOutputVariable);

                            if (variable.Identity.Id.Contains(underscoreDocTypeDocumentContainerId))
                            {
                                txtBox.Label.Width = 200.0D;
                            }

                            cell2.CellControls.Add(txtBox);
                            txtBox.TabIndex = controlCount;
                            totalHeight += txtBox.Height;
                            txtBox.State = DisplayRuleSetting.Required.ToString();
                            // Integer boxes accept the full 64-bit range even for variables of
                            // type Integer.
                            txtBox.MinValue = System.Int64.MinValue.ToString(CultureInfo.InvariantCulture);
                            txtBox.MaxValue = System.Int64.MaxValue.ToString(CultureInfo.InvariantCulture);
                            txtBox.FieldType = FieldTypesTextBox.Integer;

                            this.UpdateTouchTextboxControlSettings(txtBox);
                        }

                        controlCount = controlCount + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Turns each TargetNewDocumentId variable whose value names a document type into summaries
        /// for that type's fields and attributes. For variable id V1 named Invoice and field F9
        /// shown as Total, the field becomes V1_F9 / Invoice.Total, and attribute A2 named Conf
        /// becomes V1_F9_A2 / Invoice.Total.Conf. Returns null when the process has no such
        /// variables.
        /// </summary>
        private VariableSummaryCollection GetDocumentTypeFieldsAndAttributes(VariableCollection processVariables)
        {
            VariableSummaryCollection variableSummaryCollection = null;
            ClientReader clientReader = new ClientReader();
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
            IEnumerable<Variable> variables = processVariables.Where(document => document.VariableType == VariableType.TargetNewDocumentId);

            if (variables.Count() > 0)
            {
                variableSummaryCollection = new VariableSummaryCollection();
                VariableCollection documentVariableCollection = new VariableCollection();

                DocumentTypeIdentityCollection documentTypeSummary2Collection = new DocumentTypeIdentityCollection();
                foreach (Variable variable in variables)
                {
                    documentVariableCollection.Add(variable);

                    // Variables with a null or blank value are kept for the second pass but
                    // contribute no document type.
                    if (variable.Value != null && !string.IsNullOrWhiteSpace(variable.Value.ToString()))
                    {
                        DocumentVariableValue documentVariableValue = (DocumentVariableValue)this.DeSerialize(variable.Value.ToString(), typeof(DocumentVariableValue));
                        if (documentVariableValue != null && !string.IsNullOrEmpty(documentVariableValue.DocumentType))
                        {
                            DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                            documentTypeIdentity.Id = documentVariableValue.DocumentType;
                            documentTypeSummary2Collection.Add(documentTypeIdentity);
                        }
                    }
                }

                if (documentTypeSummary2Collection.Count > 0)
                {
                    // All referenced document types are fetched in one server call. When none are
                    // returned, the result is an empty collection rather than null.
                    DocumentTypeSummary2Collection serverDocummentTypesSummaryCollection = clientReader.GetDocumentTypes2(documentTypeSummary2Collection);
                    if (serverDocummentTypesSummaryCollection != null && serverDocummentTypesSummaryCollection.Count > 0)
                    {
                        foreach (Variable variable in documentVariableCollection)
                        {
                            if (variable.Value == null || string.IsNullOrWhiteSpace(variable.Value.ToString()))
                            {
                                continue;
                            }

                            DocumentVariableValue documentVariableValue = new DocumentVariableValue();
                            documentVariableValue = (DocumentVariableValue)this.DeSerialize(variable.Value.ToString(), documentVariableValue.GetType());
                            // The value is deserialized again, and the server type is matched on
                            // its exact, case-sensitive id.
                            DocumentTypeSummary2 documentTypeSummary2 = serverDocummentTypesSummaryCollection.FirstOrDefault(item => item.Id.Equals(documentVariableValue.DocumentType, StringComparison.Ordinal));
                            if (documentTypeSummary2 != null && documentTypeSummary2.FieldGroups != null)
                            {
                                foreach (FieldGroup fieldGroup in documentTypeSummary2.FieldGroups)
                                {
                                    foreach (CaptureField field in fieldGroup.Fields)
                                    {
                                        VariableSummary fieldVariable = new VariableSummary();
                                        VariableIdentity fieldIdentity = new VariableIdentity();
                                        fieldIdentity.Id = variable.Identity.Id + "_" + field.Identity.Id;
                                        fieldIdentity.Name = variable.Identity.Name + "." + field.DisplayName; 
                                        fieldVariable.VariableType = this.ConvertToVariableFromCaptureFieldType(field.FieldType);
                                        fieldVariable.Identity = fieldIdentity;

                                        variableSummaryCollection.Add(fieldVariable);

                                        // The attribute list is requested for every field and
                                        // takes no arguments, so each field receives the same set
                                        // of attribute entries.
                                        FieldAttributeCollection fieldAttributeCollection = captureConfigurationReader.GetDocumentTypeFieldAttributes();

                                        if (fieldAttributeCollection != null && fieldAttributeCollection.Count > 0)
                                        {
                                            foreach (FieldAttribute fieldAttribute in fieldAttributeCollection)
                                            {
                                                VariableSummary fieldAttributeVariable = new VariableSummary();
                                                VariableIdentity fieldAttributeIdentity = new VariableIdentity();
                                                fieldAttributeIdentity.Id = fieldIdentity.Id + "_" + fieldAttribute.Id;
                                                fieldAttributeIdentity.Name = fieldIdentity.Name + "." + fieldAttribute.Name;
                                                fieldAttributeVariable.VariableType = this.ConvertToVariableFromCaptureFieldType(fieldAttribute.AttributeType);
                                                fieldAttributeVariable.Identity = fieldAttributeIdentity;
                                                variableSummaryCollection.Add(fieldAttributeVariable);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return variableSummaryCollection;
        }

        /// <summary>
        /// Folder counterpart of GetDocumentTypeFieldsAndAttributes. It uses TargetNewFolderId
        /// variables, the folder type in their value and the folder-type attribute list, and builds
        /// ids and names the same way. It returns null when the process has no such variables.
        /// </summary>
        private VariableSummaryCollection GetFolderTypeFieldsAndAttributes(VariableCollection processVariables)
        {
            VariableSummaryCollection variableSummaryCollection = null;
            ClientReader clientReader = new ClientReader();
            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
            IEnumerable<Variable> variables = processVariables.Where(folder => folder.VariableType == VariableType.TargetNewFolderId);

            if (variables.Count() > 0)
            {
                variableSummaryCollection = new VariableSummaryCollection();
                VariableCollection documentVariableCollection = new VariableCollection();

                FolderTypeIdentityCollection folderTypeSummary2Collection = new FolderTypeIdentityCollection();
                foreach (Variable variable in variables)
                {
                    documentVariableCollection.Add(variable);

                    if (variable.Value != null && !string.IsNullOrWhiteSpace(variable.Value.ToString()))
                    {
                        FolderVariableValue documentVariableValue = (FolderVariableValue)this.DeSerialize(variable.Value.ToString(), typeof(FolderVariableValue));
                        if (documentVariableValue != null && !string.IsNullOrEmpty(documentVariableValue.FolderType))
                        {
                            FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                            folderTypeIdentity.Id = documentVariableValue.FolderType;
                            folderTypeSummary2Collection.Add(folderTypeIdentity);
                        }
                    }
                }

                if (folderTypeSummary2Collection.Count > 0)
                {
                    // All referenced folder types are fetched in one server call, and the result
                    // stays empty when none come back.
                    FolderTypeSummary2Collection serverFolderTypesSummaryCollection = clientReader.GetFolderTypes(folderTypeSummary2Collection);
                    if (serverFolderTypesSummaryCollection != null && serverFolderTypesSummaryCollection.Count > 0)
                    {
                        foreach (Variable variable in documentVariableCollection)
                        {
                            if (variable.Value == null || string.IsNullOrWhiteSpace(variable.Value.ToString()))
                            {
                                continue;
                            }

                            FolderVariableValue documentVariableValue = new FolderVariableValue();
                            documentVariableValue = (FolderVariableValue)this.DeSerialize(variable.Value.ToString(), documentVariableValue.GetType());
                            FolderTypeSummary2 folderTypeSummary2 = serverFolderTypesSummaryCollection.FirstOrDefault(item => item.Id.Equals(documentVariableValue.FolderType, StringComparison.Ordinal));
                            if (folderTypeSummary2 != null && folderTypeSummary2.FieldGroups != null)
                            {
                                foreach (FieldGroup fieldGroup in folderTypeSummary2.FieldGroups)
                                {
                                    foreach (CaptureField field in fieldGroup.Fields)
                                    {
                                        VariableSummary fieldVariable = new VariableSummary();
                                        VariableIdentity fieldIdentity = new VariableIdentity();
                                        fieldIdentity.Id = variable.Identity.Id + "_" + field.Identity.Id;
                                        fieldIdentity.Name = variable.Identity.Name + "." + field.DisplayName;
                                        fieldVariable.VariableType = this.ConvertToVariableFromCaptureFieldType(field.FieldType);
                                        fieldVariable.Identity = fieldIdentity;

                                        variableSummaryCollection.Add(fieldVariable);

                                        FieldAttributeCollection fieldAttributeCollection = captureConfigurationReader.GetFolderTypeFieldAttributes();

                                        if (fieldAttributeCollection != null && fieldAttributeCollection.Count > 0)
                                        {
                                            foreach (FieldAttribute fieldAttribute in fieldAttributeCollection)
                                            {
                                                VariableSummary fieldAttributeVariable = new VariableSummary();
                                                VariableIdentity fieldAttributeIdentity = new VariableIdentity();
                                                fieldAttributeIdentity.Id = fieldIdentity.Id + "_" + fieldAttribute.Id;
                                                fieldAttributeIdentity.Name = fieldIdentity.Name + "." + fieldAttribute.Name;
                                                fieldAttributeVariable.VariableType = this.ConvertToVariableFromCaptureFieldType(fieldAttribute.AttributeType);
                                                fieldAttributeVariable.Identity = fieldAttributeIdentity;
                                                variableSummaryCollection.Add(fieldAttributeVariable);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return variableSummaryCollection;
        }

        /// <summary>
        /// Returns the identities of the variables with raw type 32750. The collection is never
        /// null and is empty when there are none.
        /// </summary>
        private VariableIdentityCollection GetDataBackboneVariables(VariableCollection processVariables)
        {
            VariableIdentityCollection variableBackboneCollection = new VariableIdentityCollection();
            IEnumerable<Variable> backboneVariables = processVariables.Where(backbone => (int)backbone.VariableType == 32750);

            if (backboneVariables != null && backboneVariables.Count() > 0)
            {
                foreach (Variable variable in backboneVariables.ToList())
                {
                    variableBackboneCollection.Add(variable.Identity);
                }
            }

            return variableBackboneCollection;
        }

        /// <summary>
        /// For each backbone identity, the rendered variable with the same id takes its id as its
        /// name. Any rendered variable whose id contains the backbone name followed by a dot takes
        /// its id as name and display name and becomes Unstructured, so it is shown as a text box
        /// labelled by its id.
        /// </summary>
        private void UpdateBackboneFields(VariableCollection variablesToGenerateControls, VariableIdentityCollection backboneVariables)
        {
            foreach (VariableIdentity identity in backboneVariables)
            {
                Variable existVar = variablesToGenerateControls.FirstOrDefault(item => item.Identity.Id == identity.Id);

                if (existVar != null)
                {
                    existVar.Identity.Name = existVar.Identity.Id;
                }

                // Matching uses the backbone variable's name against the other variables' ids; for
                // example, a backbone named Customer matches an id containing Customer.Address.
                string matchString = identity.Name + ".";
                List<Variable> matchedFields = variablesToGenerateControls.FindAll(item => item.Identity.Id.Contains(matchString));

                if (matchedFields != null && matchedFields.Count() > 0)
                {
                    foreach (Variable field in matchedFields)
                    {
                        field.Identity.DisplayName = field.Identity.Id;
                        field.Identity.Name = field.Identity.Id;
                        field.VariableType = VariableType.Unstructured;
                    }
                }
            }
        }

        /// <summary>
        /// Injects the take activity events to the form.
        /// </summary>
        /// <param name="takeActivityForm">The take activity form.</param>
        /// <param name="isOrdinaryActivity">check if it is ordinary activity</param>
        /// <returns>Form</returns>
        [SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private Form InjectTakeActivityEventsToForm(Form takeActivityForm, bool isOrdinaryActivity)
        {
            // A null form throws before any action is built.
            ArgumentValidator.ValidateForNotNull("takeActivityForm", takeActivityForm);

            // One language object is shared by all the actions created in this call.
            EventLanguage defaultLanguage = new EventLanguage();
            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";

            // A new action with a fresh GUID is built on every call, but it is added only when the
            // form has no DotNet action of this name.
            DotNetAction takePendingAction = new DotNetAction();
            takePendingAction.Languages = new EventLanguageCollection();
            takePendingAction.Languages.Add(defaultLanguage);
            takePendingAction.Identity.Id = BinaryConverter.GenerateGuid();
            takePendingAction.Identity.Name = "takependingactivity";
            takePendingAction.Identity.ActionType = FormActionType.DotNet;
            takePendingAction.Method = new Method();
            takePendingAction.Method.Name = "TakeActivity";
            takePendingAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            takePendingAction.Method.AssemblyLoadType = "File";
            takePendingAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            takePendingAction.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            takePendingAction.Method.DupMethodNo = 1;
            takePendingAction.Method.DupMethodNoSpecified = true;
            takePendingAction.Method.Parameters = this.CreateTakePendingActivityEventParameters();

            DotNetAction actionTemp = takeActivityForm.GetFormAction("takependingactivity", FormActionType.DotNet) as DotNetAction;
            if (actionTemp == null)
            {
                takeActivityForm.Actions.Add(takePendingAction);
            }
            else
            {
                // An existing action keeps its identity, so event summaries that reference it stay
                // valid. Only its parameters are merged with the newly built ones, and only this
                // action passes true as the last argument.
                actionTemp.Method.Parameters = this.RetainEventParameters(takePendingAction.Method.Parameters, actionTemp.Method.Parameters, true);
            }

            DotNetAction cancelAction = new DotNetAction();
            cancelAction.Languages = new EventLanguageCollection();
            cancelAction.Languages.Add(defaultLanguage);
            cancelAction.Identity.Id = BinaryConverter.GenerateGuid();
            cancelAction.Identity.Name = "cancelactivity";
            cancelAction.Identity.ActionType = FormActionType.DotNet;
            cancelAction.Method = new Method();
            cancelAction.Method.Name = "CancelActivity";
            cancelAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            cancelAction.Method.AssemblyLoadType = "File";
            cancelAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            cancelAction.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            cancelAction.Method.DupMethodNo = 1;
            cancelAction.Method.DupMethodNoSpecified = true;
            cancelAction.Method.Parameters = this.CreateCancelActivityEventParameters();

            actionTemp = takeActivityForm.GetFormAction("cancelactivity", FormActionType.DotNet) as DotNetAction;
            if (actionTemp == null)
            {
                takeActivityForm.Actions.Add(cancelAction);
            }
            else
            {
                actionTemp.Method.Parameters = this.RetainEventParameters(cancelAction.Method.Parameters, actionTemp.Method.Parameters, false);
            }

            // The redirect action is looked up by name only and created once. A new one ignores
            // redirect confirmation, so the redirect after completing or cancelling does not
            // prompt.
            if (takeActivityForm.Actions.FirstOrDefault(item => item.Identity.Name == "RedirectToOrigin") == null)
            {
                RedirectAction redirectAction = this.GenerateRedirectToOriginAction() as RedirectAction;
                redirectAction.Redirect.IgnoreRedirectConfirmation = true;
                takeActivityForm.Actions.Add(redirectAction);
            }

            DotNetAction completeAction = new DotNetAction();
            completeAction.Languages = new EventLanguageCollection();
            completeAction.Languages.Add(defaultLanguage);
            completeAction.Identity.Id = BinaryConverter.GenerateGuid();
            completeAction.Identity.Name = "activitycomplete";
            completeAction.Identity.ActionType = FormActionType.DotNet;
            completeAction.Method = new Method();
            completeAction.Method.Name = "CompleteActivity";
            completeAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            completeAction.Method.AssemblyLoadType = "File";
            completeAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            completeAction.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            completeAction.Method.DupMethodNo = 1;
            completeAction.Method.DupMethodNoSpecified = true;
            completeAction.Method.Parameters = this.CreateActivityCompleteEventParameters();

            actionTemp = takeActivityForm.GetFormAction("activitycomplete", FormActionType.DotNet) as DotNetAction;
            if (actionTemp == null)
            {
                takeActivityForm.Actions.Add(completeAction);
            }
            else
            {
                actionTemp.Method.Parameters = this.RetainEventParameters(completeAction.Method.Parameters, actionTemp.Method.Parameters, false);
            }

            // Same condition as for the Save button, so the save action and the button are either
            // both created or both left out.
            if (this.buildFormData != null && this.buildFormData.AddSaveButton && this.includeSaveButton)
            {
                DotNetAction saveActivity = new DotNetAction();
                saveActivity.Languages = new EventLanguageCollection();
                saveActivity.Languages.Add(defaultLanguage);
                saveActivity.Identity.Id = BinaryConverter.GenerateGuid();
                saveActivity.Identity.Name = "saveactivity";
                saveActivity.Identity.ActionType = FormActionType.DotNet;
                saveActivity.Method = new Method();
                saveActivity.Method.Name = "SaveActivity";
                saveActivity.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
                saveActivity.Method.AssemblyLoadType = "File";
                saveActivity.Method.AssemblyName = "TaldeRo.Sdk.dll";
                saveActivity.Method.ClassName = "TaldeRo.Sdk.ActivityService";
                saveActivity.Method.DupMethodNo = 1;
                saveActivity.Method.DupMethodNoSpecified = true;
                saveActivity.Method.Parameters = this.CreateSaveActivityEventParameters();

                actionTemp = takeActivityForm.GetFormAction("saveactivity", FormActionType.DotNet) as DotNetAction;
                if (actionTemp == null)
                {
                    takeActivityForm.Actions.Add(saveActivity);
                }
                else
                {
                    actionTemp.Method.Parameters = this.RetainEventParameters(saveActivity.Method.Parameters, actionTemp.Method.Parameters, false);
                }
            }

            // Only non-ordinary activities get the Scan, Scan Settings and scan-profile actions.
            // Each is reused when present and created otherwise.
            if (!isOrdinaryActivity)
            {
                MFPScanAction mfpScan = takeActivityForm.GetFormAction("Scan", FormActionType.MFPScan) as MFPScanAction;
                if (mfpScan == null)
                {
                    mfpScan = this.CreateMFPScanAction(takeActivityForm.FormIdentity);
                    takeActivityForm.Actions.Add(mfpScan);
                }

                // The first target input variable decides where scanned output goes: a document
                // target maps the DocumentId form variable, a folder target maps FolderId, and no
                // target clears both. This is reapplied to an existing Scan action on every build.
                Variable targetDocumentOrFolderId = this.GetTargetDocumentFolderVariable();

                mfpScan.DocumentId = targetDocumentOrFolderId != null && targetDocumentOrFolderId.VariableType == VariableType.TargetNewDocumentId ? new MappedItem("DocumentId", ParameterSource.FormVariable) : null;
                mfpScan.FolderId = targetDocumentOrFolderId != null && targetDocumentOrFolderId.VariableType == VariableType.TargetNewFolderId ? new MappedItem("FolderId", ParameterSource.FormVariable) : null;

                MFPScanSettingsAction mfpScanSettings = takeActivityForm.GetFormAction("ScanSettings", FormActionType.OpenScanSettings) as MFPScanSettingsAction;
                if (mfpScanSettings == null)
                {
                    mfpScanSettings = this.CreateMFPScanSettingsAction();
                    takeActivityForm.Actions.Add(mfpScanSettings);
                }

                // The scan-profile action is found by name alone, without checking its action
                // type.
                FormAction getScanVrsProfileAction = takeActivityForm.Actions.FirstOrDefault(x => x.Identity.Name == "GetScanVrsProfile");
                if (getScanVrsProfileAction == null)
                {
                    getScanVrsProfileAction = this.CreateGetScanVrsProfileAction();
                    takeActivityForm.Actions.Add(getScanVrsProfileAction);
                }
            }

            // Returns the same form instance it was given.
            return takeActivityForm;
        }

        /// <summary>
        /// Maps capture field types to variable types for field and attribute summaries. String,
        /// AutoComplete and any unlisted type become Unstructured.
        /// </summary>
        private VariableType ConvertToVariableFromCaptureFieldType(CaptureFieldType captureFieldType)
        {
            switch (captureFieldType)
            {
                case CaptureFieldType.String:
                case CaptureFieldType.AutoComplete:
                    return VariableType.Unstructured;
                case CaptureFieldType.Boolean:
                    return VariableType.Boolean;
                case CaptureFieldType.Number:
                    return VariableType.Number;
                case CaptureFieldType.Date:
                    return VariableType.DateTime;
                case CaptureFieldType.Decimal:
                    return VariableType.Real;
                default:
                    return VariableType.Unstructured;
            }
        }

        /// <summary>
        /// Updates the touch textbox control settings.
        /// </summary>
        /// <param name="txtBox">The text box.</param>
        private void UpdateTouchTextboxControlSettings(TouchTextBoxControl txtBox)
        {
            txtBox.PercentageWidth = MFPTakeActivityFormBuilder.ControlPercentageWidth;
            txtBox.Margin = new Margin(MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin, MFPTakeActivityFormBuilder.ButtonMargin);
            txtBox.Height = MFPTakeActivityFormBuilder.ControlHeight;
            txtBox.Label.Height = MFPTakeActivityFormBuilder.ControlLabelHeight;
            txtBox.LabelPosition = this.ControlLabelPosition;
        }

        /// <summary>
        /// Returns the first recorded control name whose variable id matches, ignoring case, and
        /// whose name contains the postfix. For example, with entries A_input and A_output for id
        /// V1, asking with the output postfix gives A_output. With no match the default pair has a
        /// null key, and an empty string is returned.
        /// </summary>
        private string GetControlNameFromDictonary(VariableIdentity variableIdentity, string postSuffix)
        {
            string controlName = string.Empty;
            KeyValuePair<string, string> pair = this.controlsNamesList.FirstOrDefault(item => item.Value.Equals(variableIdentity.Id, StringComparison.OrdinalIgnoreCase) && item.Key.Contains(postSuffix));

            if (!string.IsNullOrEmpty(pair.Key))
            {
                controlName = pair.Key;
            }

            return controlName;
        }

        private bool IsTargetOrNewDocumentFolderVariable(Variable variable)
        {
            // These two variable types never get a control; they are routed through the DocumentId
            // and FolderId form variables.
            return variable.VariableType == VariableType.TargetNewFolderId || variable.VariableType == VariableType.TargetNewDocumentId;
        }

        private Variable GetTargetDocumentFolderVariable()
        {
            // Returns the first target document or folder input variable, or null. The current
            // activity must have a non-null input list.
            return this.currentActivity.InputVariables.FirstOrDefault(x => this.IsTargetOrNewDocumentFolderVariable(x));
        }

        private Form GetForm(string sessionId, FormIdentity formIdentity)
        {
            // Clears the Id on the caller's identity object itself, not on a copy, before sending
            // it to the form service.
            formIdentity.Id = string.Empty;
            Form existingForm = null;
            // A channel factory is created and disposed for each lookup.
            using (CoreServiceChannelFactory<Model.Interfaces.Services.IFormService> serviceChannelFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                existingForm = serviceChannelFactory.CreateChannel().GetForm(sessionId, formIdentity, false);
            }

            return existingForm;
        }

        /// <summary>
        /// Merges the new MFP tablet form into an existing form. This happens only when the
        /// existing form is a SimpleForm without a tablet form and is not an MFP form; the existing
        /// form then becomes MFP-primary and is returned to be saved. In every other case the newly
        /// built form is returned.
        /// </summary>
        private SimpleForm IncludeMFPForm(SimpleForm newForm, Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            if (form.TabletForm == null && form.FormType != FormType.MFPForm)
            {
                SimpleForm simpleForm = form as SimpleForm;

                if (simpleForm != null)
                {
                    simpleForm.TabletForm = this.CreateDefaultForm(form.FormIdentity, FormType.Responsive, FormTargetDevice.MFP) as Form;
                    simpleForm.TabletForm = newForm.TabletForm;
                    simpleForm.PrimaryForm = FormTargetDevice.MFP;
                    // Shared properties are copied from the existing form onto the attached tablet
                    // form.
                    this.UpdateSharedProps(simpleForm.TabletForm, simpleForm);
                    return simpleForm;
                }
            }

            return newForm;
        }

        private SimpleForm CreateMFPForm(string sessionId, TakeActivityProcessActivityHelper activity)
        {
            // Checks read permission for the session and returns the caller's identity, which
            // becomes the form's last-modified user.
            ResourceIdentity clientIdentity = SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Read);
            SimpleForm form = new SimpleForm();
            CategoryIdentity categoryIdentity = null;

            // A category given on the activity is used; otherwise the form goes into the session's
            // working category from the resource service.
            if (activity.CategoryIdentity != null && !string.IsNullOrEmpty(activity.CategoryIdentity.Id))
            {
                categoryIdentity = activity.CategoryIdentity;
            }
            else
            {
                using (CoreServiceChannelFactory<Model.Interfaces.Services.IResourceService> resourceServiceChannelFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
                {
                    categoryIdentity = resourceServiceChannelFactory.CreateChannel().GetWorkingCategory(sessionId, clientIdentity);
                }
            }

            FormIdentity formIdentity = new FormIdentity();
            formIdentity.Id = BinaryConverter.GenerateGuid();

            // A form name given on the activity wins. Otherwise the cleaned process and activity
            // names are joined: process Claims and activity Review give ClaimsReview. The fallback
            // reads currentActivity, so the field must hold this activity, as GenerateForm
            // ensures.
            if (activity.FormIdentity != null && !string.IsNullOrEmpty(activity.FormIdentity.Name))
            {
                formIdentity.Name = activity.FormIdentity.Name;
            }
            else
            {
                formIdentity.Name = FormConstants.RemoveIllegalCharacters(this.currentActivity.ProcessIdentity.Name, false) + FormConstants.RemoveIllegalCharacters(this.currentActivity.Activity.Name, false);
            }

            form.FormLayout = GlobalSettings.ServerSettings.ServerEntity.FormWidthMode;
            if (form.FormLayout == FormLayout.Variable)
            {
                form.PercentageWidth = 100.0;
            }

            form.Width = 1300.0D;
            form.DesignWidth = 1300.0D;
            form.Height = 420.0D;
            form.Language = "en";
            form.LocalisedStringCollection = new LocalisedStringCollection();
            // The form is replaced by a default responsive desktop form built around the new
            // identity; everything below is set on that form.
            form = this.CreateDefaultForm(formIdentity, FormType.Responsive, FormTargetDevice.Desktop) as SimpleForm;
            form.Title = null;
            // New forms start at version 0.
            form.FormIdentity.Version = 0;
            form.CategoryId = categoryIdentity.Id;
            form.LastModifiedByUser = clientIdentity.Id;
            // Requires buildFormData to be set. Building and releasing saves the form as Active;
            // otherwise it is saved as UnderConstruction.
            form.Status = this.buildFormData.BuildAndRelease ? FormStatus.Active : FormStatus.UnderConstruction;
            // The process and node stored here are what GetActivityDetails reads when the form is
            // later regenerated.
            form.FormGenerationSettings = new FormGenerationSettings();
            form.FormGenerationSettings.Identity = activity.ProcessIdentity;
            form.FormGenerationSettings.NodeIdentity = activity.Activity;
            // The outer form is a desktop form but marks the MFP form as primary.
            form.PrimaryForm = FormTargetDevice.MFP;
            this.AddColumn(form, FormTargetDevice.Desktop);

            // The tablet form is created as an MFP take-activity form with the same identity as
            // the outer form, then receives the outer form's shared properties and its own MFP
            // column.
            form.TabletForm = this.CreateDefaultForm(formIdentity, FormType.MFPTakeActivityForm, FormTargetDevice.MFP) as MFPTakeActivityForm;
            form.TabletForm.FormType = FormType.MFPTakeActivityForm;
            form.TabletForm.PrimaryForm = FormTargetDevice.MFP;
            this.UpdateSharedProps(form.TabletForm, form);
            // This column supplies the first column and row that GenerateForm clears and
            // CreateTakeActivityForm fills.
            this.AddColumn(form.TabletForm, FormTargetDevice.MFP);

            return form;
        }

        #endregion
    }
}
