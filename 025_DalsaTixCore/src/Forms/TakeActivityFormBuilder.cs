/*
 * Builds and regenerates "take activity" task forms for process activities. GenerateForm loops
 * over the requested activities and, for each one, creates a simple or multiview form, lays it out
 * through CreateTakeActivityForm, saves it and records which form file the activity points to.
 * RegenerateForm rebuilds one existing form for the activity it was generated from. Both paths
 * share state through instance fields: buildFormData, currentActivity, processActivities and
 * dataObjectFormBuilder. Those fields must be assigned before the layout helpers run, because the
 * helpers read them instead of taking parameters. Both paths end by writing the collected
 * activity-to-file links in one UpdateAssociatedFileForActivity call.
 */
using System;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Activities;
using System.ServiceModel;

namespace DalsaTix.Core.Forms
{
	/// <summary>
	/// Form Builder For Take Activity
	/// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok for now")]
    public partial class TakeActivityFormBuilder : FormBuilder
    {
        /// <summary>
        /// Indicates the string to be attached to all the folder variable as the post fix while creating all the folder variables.
        /// </summary>
        private const string OutputPostfix = "_output";

        /// <summary>
        /// Indicates the string to be attached to all the file variable as the post fix while creating all the variables of type file.
        /// </summary>
        private const string InputPostfix = "_input";

        /// <summary>
        /// Variable to hold data required for the build process.
        /// </summary>
        private BuildTakeActivityFormData buildFormData = null;

        /// <summary>
        /// Represents the current process activity for which form needs to be built
        /// </summary>
        private TakeActivityProcessActivityHelper currentActivity;

        /// <summary>
        /// Variable to hold the process activities to update set Assoociated File.
        /// </summary>
        private ProcessActivityAssociatedFileCollection processActivities;

        /// <summary>
        /// Control names list to update forms variable online.
        /// </summary>
        private Dictionary<string, string> controlsNamesList = null;

        /// <summary>
        /// Variable to hold on to the data object form builder object.
        /// </summary>
        private DataObjectFormBuilder dataObjectFormBuilder = null;

        /// <summary>
        /// Form Builder for T.A. Forms
        /// </summary>
        /// <param name="formData">Form Data.</param>
        public TakeActivityFormBuilder(BuildFormData formData)
        {
            // The 'as' cast leaves buildFormData null when formData is of another type;
            // GenerateForm then skips its loop and returns an empty result collection.
            this.buildFormData = formData as BuildTakeActivityFormData;
        }

        /// <summary>
        /// Way to generate multiple Forms for multiple Process Activities.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <returns>Build form result collection.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // The collected activity-to-file links are started fresh on every call, so links from
            // an earlier call are not sent again.
            var result = new BuildFormResultCollection();
            this.processActivities = new ProcessActivityAssociatedFileCollection();
            if (this.buildFormData != null && this.buildFormData.Activities != null)
            {
                foreach (var processActivity in this.buildFormData.Activities)
                {
                    // Reset for each activity so a data object builder created for the previous
                    // activity is not reused for this one.
                    this.dataObjectFormBuilder = null;

                    // The layout helpers, IncludeDesktopForm and the catch blocks read this field,
                    // so it has to point at the activity being built before any of them runs.
                    this.currentActivity = processActivity;

                    Form form;
                    // A navigation menu in the build data selects a multiview form that carries
                    // the menu text and position; without one a simple form is built.
                    if (this.buildFormData.Navigation != null)
                    {
                        form = new MultiviewForm
                                   {
                                       NavigationMenuText = this.buildFormData.NavigationMenuText,
                                       NavigationPosition = this.buildFormData.NavigationPosition
                                   };
                    }
                    else
                    {
                        form = new SimpleForm();
                    }

                    if (processActivity.FormIdentity != null)
                    {
                        form.FormIdentity.Name = processActivity.FormIdentity.Name;
                    }
                    else
                    {
                        // Without a given form identity the name joins the process and activity
                        // names, e.g. process "Claims" and activity "Review" give "ClaimsReview"
                        // before RemoveIllegalCharacters is applied.
                        form.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(currentActivity.ProcessIdentity.Name + currentActivity.Activity.Name, false);
                    }

                    if (processActivity.CategoryIdentity != null)
                    {
                        form.CategoryId = processActivity.CategoryIdentity.Id;
                    }

                    // The generation settings keep the process and activity node the form was
                    // built for; GetActivityDetails reads them back from these fields when the
                    // form is regenerated.
                    form.FormGenerationSettings = new FormGenerationSettings();
                    form.FormGenerationSettings.Identity = processActivity.ProcessIdentity;
                    form.FormGenerationSettings.NodeIdentity = processActivity.Activity;
                    form.UseRelativeHeight = true;
                    form.ShowMandatoryAsterisk = true;
                    this.SetFormDefaults(form, sessionId);

                    if (this.buildFormData.Navigation != null)
                    {
                        // Vertical navigation is turned on only for the multiview case, using the
                        // same menu that chose MultiviewForm above.
                        form.UseVerticalNavigation = true;
                        form.VerticalNavigationMenu = this.buildFormData.Navigation;
                    }

                    try
                    {
                        // The form is passed by ref, and IncludeDesktopForm may return a different
                        // instance, so whatever form comes out of these steps is what gets saved
                        // and named in the association record.
                        CreateTakeActivityForm(ref form);
                        if (buildFormData.IncludeDesktopForm)
                        {
                            form = this.IncludeDesktopForm(sessionId, form, this.currentActivity);
                        }

                        this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, form);
                    }
                    catch (FaultException faultException)
                    {
                        // Compares the fault's code name with the decimal ("d") text of that error
                        // code; only this one fault is turned into a per-activity result, and the
                        // loop then continues.
                        if (faultException.Code != null && faultException.Code.Name == unchecked((ErrorCode)0x8004558C).ToString("d"))
                        {
                            var formDetails = new BuildFormResult();

                            if (this.buildFormData.Navigation == null)
                            {
                                // The stored form is looked up by the activity's own form identity
                                // when there is one, otherwise by the name just generated for the
                                // new form.
                                Form captureForm = this.GetCaptureForm(sessionId, currentActivity.FormIdentity ?? form.FormIdentity);

                                if (this.CheckIfTakeActivityFormDoesntExists(captureForm))
                                {
                                    // A tablet form on the stored form sets MFPFormExists and the
                                    // form name on the result in addition to the error message.
                                    if (captureForm.TabletForm != null)
                                    {
                                        formDetails.MFPFormExists = true;
                                        formDetails.FormName = form.FormIdentity.Name;
                                    }
                                    // The messages are formatted with the invariant culture and
                                    // take the form name as their only argument.
                                    formDetails.ErrorMessage =
                                    string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(unchecked((ErrorCode)0x800458E5)), form.FormIdentity.Name);
                                }
                                else
                                {
                                    formDetails.ErrorMessage =
                                        string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(unchecked((ErrorCode)0x800457F5)), form.FormIdentity.Name);
                                }
                            }
                            else
                            {
                                formDetails.ErrorMessage =
                                    string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(unchecked((ErrorCode)0x800457F5)), form.FormIdentity.Name);
                            }

                            // One result entry is added per failed activity, so callers can report
                            // each failure while the others still build.
                            result.Add(formDetails);

                            // Skips the association record below, so an activity whose form was
                            // not saved is never linked to a form file.
                            continue;
                        }

                        // Any other fault is rethrown, which stops the remaining activities and
                        // also skips the UpdateAssociatedFileForActivity call after the loop.
                        throw;
                    }
                    catch (UserException userException)
                    {
                        if (userException.ErrorCode == unchecked((ErrorCode)0x8004592F))
                        {
                            // assigns variable too long message if T.A. form variables have name longer than 128 characters
                            var res = new BuildFormResult();
                            // The exception message is passed to the caller unchanged instead of
                            // being formatted from an error string.
                            res.ErrorMessage = userException.Message;
                            result.Add(res);
                            continue;
                        }

                        // Other user errors propagate in the same way as unhandled faults.
                        throw;
                    }

                    ProcessActivityAssociatedFile activity = new ProcessActivityAssociatedFile();
                    // Links the activity to the saved form file, e.g. a form named "ClaimsReview"
                    // gives "ClaimsReview.form"; this link carries no process version, unlike the
                    // one RegenerateForm writes.
                    activity.AssociatedFile = form.FormIdentity.Name + ".form";
                    activity.ProcessActivity = new ProcessActivityIdentity { ActivityName = processActivity.Activity.Name, NodeId = processActivity.Activity.Id, ProcessId = processActivity.ProcessIdentity.Id };

                    this.processActivities.Add(activity);
                }

                // This case is handled booth within the build form call from designer and when called using form resource element from admin studio
                if (buildFormData.UpdateAssociatedFilePath)
                {
                    // All links gathered in the loop are written in one call after every activity
                    // has been attempted, and only when the build data requests it.
                    this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);
                }
            }

            // Within this method, entries are added to the result only in the two catch blocks, so
            // an empty collection means no handled error occurred.
            return result;
        }

        /// <summary>
        /// Way to generate Forms for ProcessActivity and current/any version Of Map.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="regenerateFormOptions">Regenerate form options.</param>
        /// <param name="form">Form.</param>
        /// <returns>Build form result collection.</returns>
        public override RegenerateFormsResult RegenerateForm(string sessionId, Form form, RegenerateFormOptions regenerateFormOptions)
        {
            // Both arguments are dereferenced right away, so null is rejected here before any
            // state is changed.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("regenerateFormOptions", regenerateFormOptions);

            // A copy of the identity is taken before the form is changed, so SourceFormIdentity
            // still names the form as it was when regeneration started.
            var originalForm = new FormIdentity
            {
                Id = form.FormIdentity.Id,
                Name = form.FormIdentity.Name,
                Version = form.FormIdentity.Version
            };

            this.processActivities = new ProcessActivityAssociatedFileCollection();
            // buildFormData is replaced so the shared layout helpers see BuildAndRelease set and
            // the navigation menu of the form being regenerated.
            this.buildFormData = new BuildTakeActivityFormData
            {
                BuildAndRelease = true,
                Navigation = form.VerticalNavigationMenu
            };

            bool isSimpleForm = false;
            Form oldForm;
            if (this.buildFormData.Navigation != null)
            {
                // A form with a vertical navigation menu is treated as a multiview form, and its
                // menu text and position are copied into the build data.
                var formMultiView = form as MultiviewForm;
                this.buildFormData.NavigationMenuText = formMultiView.NavigationMenuText;
                this.buildFormData.NavigationPosition = formMultiView.NavigationPosition;
                oldForm = formMultiView;
            }
            else
            {
                oldForm = form as SimpleForm;
                // Only the simple-form branch can lead to regenerating the MFP tablet form further
                // down.
                isSimpleForm = true;
            }

            // The old and new resource access tokens from the options are stored on the build data
            // before SetDefaultResourceAccessToForm runs with that data.
            this.buildFormData.OldResourceAccessTokens = regenerateFormOptions.OldResourceAccessTokens;
            this.buildFormData.NewResourceAccessTokens = regenerateFormOptions.NewResourceAccessTokens;
            SetDefaultResourceAccessToForm(oldForm, this.buildFormData);

            // Get T.A. activity details 
            this.currentActivity = GetActivityDetails(oldForm);

            // Input and output variables of type DataSource are collected; if there are any, or
            // any data object actions FindUnusedDataObjectActions reports, regeneration is refused
            // with a user exception naming the form.
            var inputDocumentVariables = currentActivity.InputVariables.FindAll(vars => vars.VariableType == VariableType.DataSource);

            var outputDocumentVariable = currentActivity.OutputVariables.FindAll(vars => vars.VariableType == VariableType.DataSource);

            // The builder is created here so FindUnusedDataObjectActions can inspect the form
            // before anything is changed.
            this.dataObjectFormBuilder = new DataObjectFormBuilder();

            var dataObjectActionsToBeRemoved = this.dataObjectFormBuilder.FindUnusedDataObjectActions(form);

            if (inputDocumentVariables.Count > 0 || outputDocumentVariable.Count > 0 || dataObjectActionsToBeRemoved.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(
                        unchecked((ErrorCode)0x80045BED),
                        null,
                        form.FormIdentity.Name);
            }

            // Update form properties specified in the form using regenerate options.
            UpdateFormUsingRegenerateOptions(oldForm, regenerateFormOptions);

            // Computed before the layout changes, but used only to decide whether the tablet form
            // is regenerated.
            bool isMFPFriendly = CheckIsMfpFriendly(sessionId, currentActivity.ProcessIdentity);   

            ////Create new TA form if old form does not have TA form
            if (!CheckIfTakeActivityFormDoesntExists(oldForm))
            {
                // Take activity label variable and button which are in desktop form will get removed on regenerate of the form 
                // because form will get recreated after removal of the controls and variables .
                // code is added to remove variable control event if they are not mapped to any value 
                StringCollection mappedVariableControlNames = oldForm.GetMappedControlNamesUsedInactions();

                // The unused-control cleanup runs only when some controls are mapped in actions;
                // otherwise the form goes straight to CreateTakeActivityForm.
                if (mappedVariableControlNames.Count > 0)
                {
                    // Runs before CreateTakeActivityForm, so controls whose activity variable no
                    // longer exists are removed before the layout is built again.
                    RemoveUnusedVariableControls(ref oldForm, mappedVariableControlNames);
                }

                // create take activity form with existing captrue/MFP form
                CreateTakeActivityForm(ref oldForm, true);
            }

            // Regenerate the MFP form of a simple form
            if (isMFPFriendly && isSimpleForm && oldForm.TabletForm != null)
            {
                // The tablet form is regenerated only when the process is MFP friendly, the form
                // is simple and a tablet form already exists; afterwards the primary target is set
                // back to the desktop form.
                var mFPTakeActivityFormBuilder = new MFPTakeActivityFormBuilder();
                oldForm.TabletForm = mFPTakeActivityFormBuilder.RegenerateForm(oldForm, regenerateFormOptions);

                // Update Form Target 
                oldForm.PrimaryForm = FormTargetDevice.DotNet;
            }

            // These two flags mark the saved form as a regenerated copy of the original identity
            // captured at the start.
            oldForm.SourceFormIdentity = originalForm;
            oldForm.IsRegenerateForm = true;
            // The regenerate options are passed to SaveForm, unlike the save in GenerateForm.
            this.SaveForm(sessionId, this.buildFormData.BuildAndRelease, oldForm, regenerateFormOptions);

            ProcessActivityAssociatedFile activity = new ProcessActivityAssociatedFile();
            activity.AssociatedFile = oldForm.FormIdentity.Name + ".form";
            // Unlike GenerateForm, this link also records the process version of the activity.
            activity.ProcessActivity = new ProcessActivityIdentity
            {
                ActivityName = currentActivity.Activity.Name,
                NodeId = currentActivity.Activity.Id,
                ProcessId = currentActivity.ProcessIdentity.Id,
                Version = currentActivity.ProcessIdentity.Version
            };

            this.processActivities.Add(activity);

            // Runs on every regeneration; GenerateForm makes this call only when
            // UpdateAssociatedFilePath is set.
            this.UpdateAssociatedFileForActivity(sessionId, this.processActivities);

            // Returns the builder's RegenerateFormsResult member; this method does not set it
            // itself.
            return RegenerateFormsResult;
        }

        /// <summary>
        /// Remove control events if variable controls if they are not mapped to correct ActivityVariable.
        /// </summary>
        /// <param name="newForm">The form.</param>
        /// <param name="mappedControls">List of mapped controls in a take activity form.</param>
        private void RemoveUnusedVariableControls(ref Form newForm, StringCollection mappedControls)
        {
            // Visits every cell in every row of every column; each cell's control list is rebuilt
            // and assigned back, even when nothing is removed from it.
            foreach (var column in newForm.Columns)
            {
                    foreach (var row in column.Rows)
                    {
                        foreach (var cell in row.Cells)
                        {
                            // Removals go to a copy while the loop walks the original
                            // CellControls, so the collection being enumerated is never changed.
                            var controls = new FormControlCollection();
                            //send all controls and events to remove extra events
                            controls.AddRange(cell.CellControls);

                            foreach (var ctrl in cell.CellControls)
                            {
                                // Only controls whose names end in the input or output suffix are
                                // candidates; this check is ordinal and case-sensitive, while
                                // GetVariableName matches the suffixes ignoring case.
                                if (ctrl.Name.EndsWith(OutputPostfix, StringComparison.Ordinal) || ctrl.Name.EndsWith(InputPostfix, StringComparison.Ordinal))
                                {
                                    //check if ctrl is present in actions
                                    if (mappedControls.FindIndex(name => name == ctrl.Name) > -1)
                                    {
                                        // check if control is used in events
                                        var variableName = GetVariableName(ctrl);
                                        var ctrlUsedInEvents = false;
                                        // A mapped control is kept when the name derived from it
                                        // matches the Identity.Id of an input variable (for an
                                        // _input control) or of an output variable (for an _output
                                        // control) of the current activity; otherwise it is
                                        // removed along with its actions and folder variable.
                                        if (ctrl.Name.EndsWith(InputPostfix, StringComparison.Ordinal) && currentActivity.InputVariables.FindIndex(item => item.Identity.Id == variableName) > -1)
                                        {
                                            ctrlUsedInEvents = true;
                                        }

                                        if (ctrl.Name.EndsWith(OutputPostfix, StringComparison.Ordinal) && currentActivity.OutputVariables.FindIndex(item => item.Identity.Id == variableName) > -1)
                                        {
                                            ctrlUsedInEvents = true;
                                        }

                                        if (!ctrlUsedInEvents)
                                        {
                                            controls.Remove(ctrl);
                                            RemoveFolderVariableAssociations(ref newForm, ctrl);
                                        }
                                    }
                                }
                            }

                            // Assigning the copy back is what removes the dropped controls from
                            // the cell.
                            cell.CellControls = controls;
                        }
                    }
            }
        }

        /// <summary>
        /// Gets the variable name.
        /// </summary>
        /// <param name="ctrl">The form control.</param>
        /// <returns> The variable name.</returns>
        private string GetVariableName(FormControl ctrl)
        {
            // A name without either suffix comes back unchanged.
            var variableName = ctrl.Name;
            if (ctrl.Name.IndexOf(TakeActivityFormBuilder.InputPostfix, StringComparison.OrdinalIgnoreCase) > -1)
            {
                // Text is cut at the first "_input", then at "_table" or "_webCapture", e.g.
                // "invoice_table_input" gives "invoice" and "scan_webCapture_input" gives "scan";
                // for an output control, "amount_output" gives "amount".
                variableName = ctrl.Name.Substring(0, ctrl.Name.IndexOf(TakeActivityFormBuilder.InputPostfix, StringComparison.OrdinalIgnoreCase));
                if (variableName.IndexOf("_table", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    variableName = variableName.Substring(0, variableName.IndexOf("_table", StringComparison.OrdinalIgnoreCase));
                }
                else if (variableName.IndexOf("_webCapture", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    variableName = variableName.Substring(0, variableName.IndexOf("_webCapture", StringComparison.OrdinalIgnoreCase));
                }
            }
            else if (ctrl.Name.IndexOf(TakeActivityFormBuilder.OutputPostfix, StringComparison.OrdinalIgnoreCase) > -1)
            {
                variableName = ctrl.Name.Substring(0, ctrl.Name.IndexOf(TakeActivityFormBuilder.OutputPostfix, StringComparison.OrdinalIgnoreCase));
            }

            return variableName;
        }

        /// <summary>
        /// Removed folder Variable Association from the form.
        /// </summary>
        /// <param name="newForm">The form.</param>
        /// <param name="ctrl">Control name of the webcapture, fileuplaod control.</param>
        private void RemoveFolderVariableAssociations(ref Form newForm, FormControl ctrl)
        {
            // File upload controls lose their "fileUpload_for_<control name>" action, both from
            // the form's action list and from the click events of the known buttons.
            if (ctrl.ControlType == FormControlType.FileUpload)
            {
                var actionName = $"fileUpload_for_{ctrl.Name}";
                var captureAction = newForm.Actions.Find(item => item.Identity.Name == actionName);
                newForm.Actions.Remove(captureAction);

                this.RemoveActionFromButton(ref newForm, actionName);
            }
            else if (ctrl.ControlType == FormControlType.WebCapture)
            {
                // The control name must contain "_webCapture"; if it does not, IndexOf returns -1
                // and Substring throws. For example, "scan_webCapture_input" gives folder variable
                // "scan".
                var folderVariableName = ctrl.Name.Substring(0, ctrl.Name.IndexOf("_webCapture", StringComparison.OrdinalIgnoreCase));

                // For folder "scan" this removes action "getFolder_for_scan_input" from the form's
                // actions and from every OnLoad form event.
                var actionName = $"getFolder_for_{folderVariableName + InputPostfix}";
                var getFolderAction = newForm.Actions.Find(item => item.Identity.Name == actionName);
                newForm.Actions.Remove(getFolderAction);

                foreach (var formEvent in newForm.FormEvents)
                {
                    if (formEvent.EventType == FormEventType.OnLoad)
                    {
                        formEvent.Actions.Remove(actionName);
                    }
                }

                // The folder variable is removed by name, and only when it is present.
                var index = newForm.FormVariables.FindIndex(item => item.Identity.Name == folderVariableName);
                if (index > -1)
                {
                    newForm.FormVariables.RemoveAt(index);
                }

                // The document-id action for the same folder, e.g.
                // "SetDocumentIdToWebCapture_for_scan_input", is removed last.
                actionName = $"SetDocumentIdToWebCapture_for_{folderVariableName + InputPostfix}";

                var dataObjectAction = newForm.Actions.Find(item => item.Identity.Name == actionName);
                newForm.Actions.Remove(dataObjectAction);
            }
        }

        /// <summary>
        /// Removes the action from all the button controls.
        /// </summary>
        /// <param name="newForm">The form.</param>
        /// <param name="actionName">The action name.</param>
        private void RemoveActionFromButton(ref Form newForm, string actionName)
        {
            // Only the three buttons named here are cleaned; a missing button comes back as null,
            // which passes the cast and is skipped.
            var buttonComplete = (ButtonControl)newForm.GetFormControl("buttonComplete");

            if (buttonComplete != null)
            {
                // Only OnClick events are changed, and the action is removed from each of them.
                foreach (var formEvent in buttonComplete.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnClick)
                    {
                        formEvent.Actions.Remove(actionName);
                    }
                }
            }

            var buttonSave = (ButtonControl)newForm.GetFormControl("buttonSave");

            if (buttonSave != null)
            {
                foreach (var formEvent in buttonSave.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnClick)
                    {
                        formEvent.Actions.Remove(actionName);
                    }
                }
            }

            var buttonCompleteNext = (ButtonControl)newForm.GetFormControl("buttonCompleteNext");

            if (buttonCompleteNext != null)
            {
                foreach (var formEvent in buttonCompleteNext.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.OnClick)
                    {
                        formEvent.Actions.Remove(actionName);
                    }
                }
            }
        }

        /// <summary>
        /// Gets activity details for given form.
        /// </summary>
        /// <param name="form">Form for which details are to be loaded.</param>
        /// <returns>Activity details.</returns>
        private TakeActivityProcessActivityHelper GetActivityDetails(Form form)
        {
            var processReader = new Processes.ProcessReader();
            string version = string.Empty;
            // The returned string is parsed further down as BusinessProcessSettings XML; when it
            // is empty, the default display properties of the variables are kept.
            version = processReader.GetLatestMapVersionForActivityForms(form.FormGenerationSettings.Identity, ProcessStatusType.CheckedOut);

            var activityDetail = new TakeActivityProcessActivityHelper();
            activityDetail.Activity = form.FormGenerationSettings.NodeIdentity;
            activityDetail.ProcessIdentity = form.FormGenerationSettings.Identity;
            var nodeReader = new Nodes.NodeReader();
            // A node summary with Id 0 means the activity stored in the form's generation settings
            // is no longer in the process, and a user exception is thrown.
            var activityToValidate = nodeReader.GetNodeSummary(activityDetail.ProcessIdentity, activityDetail.Activity.Id);
            if (activityToValidate.Identity.Id == 0)
            {
                throw ExceptionHandler.CreateUserException(
                        unchecked((ErrorCode)0x8004541C),
                        null);
            }
            
            var variablesForActivity = new InputOutputVariables();
            
            // The two collections are filled in place by the reader, not returned.
            processReader.GetInputAndOutputVariablesForActivity(activityDetail.ProcessIdentity, activityDetail.Activity.Id, variablesForActivity.InputVariables, variablesForActivity.OutputVariables);

            if (!string.IsNullOrEmpty(version))
            {
                var bpSettings = new BusinessProcessSettings();
                //read display properties from xml
                bpSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(version, typeof(BusinessProcessSettings));
                foreach (var variable in variablesForActivity.InputVariables)
                {
                    // Display properties are matched by variable Identity.Id and replace the
                    // variable's own properties only when a match exists; the output loop below
                    // applies the same rule.
                    var vProps = bpSettings.VariableDisplayPropertiesCollection.Find(x => x.VariableIdentity.Id == variable.Identity.Id);
                    if (vProps != null)
                    {
                        variable.VariableDisplayProperties = vProps;
                    }
                }

                foreach (var variable in variablesForActivity.OutputVariables)
                {
                    var vProps = bpSettings.VariableDisplayPropertiesCollection.Find(x => x.VariableIdentity.Id == variable.Identity.Id);
                    if (vProps != null)
                    {
                        variable.VariableDisplayProperties = vProps;
                    }
                }
            }

            //retrieve variables and variables display properties
            activityDetail.InputVariables = variablesForActivity.InputVariables;
            activityDetail.OutputVariables = variablesForActivity.OutputVariables;

            // check if any ServerVariables do exist in the design
            var svReader = new Server.ServerReader();
            // Server variables are read for the server in GlobalSettings with an empty filter, and
            // only their ids are copied into new summaries.
            var svi = new ServerIdentity();
            svi.Id = GlobalSettings.ServerId;
            var svFilter = new ServerVariablesFilter();
            var sVariables = svReader.GetServerVariables(svi, svFilter);
            var serverVariables = new VariableSummaryCollection();

            if (sVariables.Count > 0)
            {
                foreach (var v in sVariables)
                {
                    var vi = new VariableSummary();
                    vi.Identity.Id = v.Identity.Id;
                    serverVariables.Add(vi);
                }
            }

            activityDetail.ServerVariables = serverVariables;

            return activityDetail;
        }

        /// <summary>
        /// Creates all T.A. form specific properties
        /// </summary>
        /// <param name="newForm">Form.</param>
        /// <param name="regenerate">Regenerate form or create new form.</param>
        private void CreateTakeActivityForm(ref Form newForm, bool regenerate = false)
        {
            // Without build data or a current activity, the form is left untouched and no error is
            // raised.
            if (this.buildFormData != null && this.currentActivity != null)
            {
                if (this.buildFormData.Navigation != null)
                {
                    // A navigation menu makes the form a multiple-view summary; otherwise it is a
                    // task form.
                    newForm.FormType = FormType.MultipleViewSummary;
                }
                else
                {
                    newForm.FormType = FormType.Task;
                }

                // An existing title is kept, so regenerated forms keep theirs; a new one joins the
                // cleaned process and activity names, e.g. "Claims" and "Review" give
                // "ClaimsReview".
                if (string.IsNullOrEmpty(newForm.Title))
                {
                    newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(this.currentActivity.ProcessIdentity.Name)
                                    + FormConstants.RemoveIllegalCharactersFromTitle(this.currentActivity.Activity.Name);
                }

                this.AddColumnToForm(newForm);

                // Rows are added only to the first column, which AddColumnToForm is expected to
                // supply.
                this.AddRowsToColumn(newForm.Columns[0]);

                // Both heights start at zero and are passed by ref through the helpers, which add
                // to them; the final formHeight becomes the form's height.
                double cellHeight = 0;
                double formHeight = 0;

                if (GlobalSettings.ActivityFormDisplayInActionBar)
                {
                    // In action-bar mode the variables cell is laid out first and the header label
                    // and buttons use its height; horizontal navigation is turned off.
                    this.AddTakeActivityVariablesCell(newForm, ref cellHeight, ref formHeight, regenerate);

                    this.AddActivityLabelAndButtonsInHeader(newForm, cellHeight, ref formHeight, regenerate);

                    this.AddDueDate(newForm, cellHeight, ref formHeight);

                    newForm.UseHorizontalNavigation = false;
                }
                else
                {
                    // Otherwise the label and due date come first, and the variables cell returns
                    // the row index where the action buttons are then placed.
                    this.AddActivityLabelAndDueDate(newForm, cellHeight, ref formHeight);

                    int actionButtonRow = this.AddTakeActivityVariablesCell(newForm, ref cellHeight, ref formHeight, regenerate);

                    this.AddTakeActivityActionButtonsCell(ref newForm, ref actionButtonRow, ref cellHeight, ref formHeight, regenerate);
                }

                // Added after the layout, so both layouts get the same session variables.
                this.AddInitializationVariables(newForm);

                newForm.Height = formHeight;
                newForm.RedirectConfirmation = true;
            }
        }

        /// <summary>
        /// Adds the session variables in the form to send process varibles in service call
        /// </summary>
        /// <param name="form">Form to add session variables.</param>
        private void AddInitializationVariables(Form form)
        {
            if (form.InitializationVars == null)
            {
                // A missing collection is created so that the existence checks below do not
                // dereference null.
                form.InitializationVars = new InitializationVarsCollection();
            }

            // add job id as initialization var 
            if (!this.InitialisationVariableExists(form, "JOB_ID"))
            {
                form.InitializationVars.Add(new InitializationVar { VarId = "JOB_ID", VarSource = "session" });
            }

            // add node id as initialization var 
            if (!this.InitialisationVariableExists(form, "NODE_ID"))
            {
                form.InitializationVars.Add(new InitializationVar { VarId = "NODE_ID", VarSource = "session" });
            }

            // add EPC as initialization var 
            if (!this.InitialisationVariableExists(form, "EPC"))
            {
                form.InitializationVars.Add(new InitializationVar { VarId = "EPC", VarSource = "session" });
            }
        }

        /// <summary>
        /// Checks if an initialisation variable has already been added to the form
        /// </summary>
        /// <param name="form">Form to check for initialisation variables.</param>
        /// <param name="variable">Variable to check it's existence in form.</param>
        /// <returns>Returns True if exists else returns False</returns>
        private bool InitialisationVariableExists(Form form, string variable)
        {
            // SingleOrDefault throws InvalidOperationException if more than one entry has the same
            // VarId; one match gives true and none gives false.
            return form.InitializationVars.SingleOrDefault(x => x.VarId == variable) != null;
        }
    }
}
