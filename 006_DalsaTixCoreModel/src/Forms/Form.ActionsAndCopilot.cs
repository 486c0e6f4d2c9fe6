/*
 * Holds the `Form` members that manage actions, string mappings, capture-control lookup and
 * Copilot settings. Many of them work on the desktop form and then repeat the work on the optional
 * `MobileForm` and `TabletForm`, which are `Form` instances themselves. Control searches walk the
 * nested layout (columns, then rows, then cells, then controls), and some recurse into tab
 * controls so that controls inside tabs are found too. Capture-related methods first classify the
 * form by `FormType` and then look for the matching capture control type. Identity, version,
 * status and last-modified values are copied from the parent form onto its device forms so that
 * all of them stay in step.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using Galtarix.TaldeRo.DocumentServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms
{
    public partial class Form : IRepositoryPersistable, IXmlConvertible
    {
        #region Public Methods

        /// <summary>
        /// Makes a fresh GUID and rewrites every string mapping whose `ControlID` contains
        /// `currentId`, replacing each occurrence of it inside that ID. For example, a mapping
        /// `ControlID` of "abc.Caption" with `currentId` "abc" becomes "&lt;newGuid&gt;.Caption".
        /// Mappings with a null `ControlID` are skipped. The caller gets the new ID back so it can
        /// assign it to the control itself. Because the match is by substring, any ID that merely
        /// contains `currentId` is rewritten as well. `currentId` must not be null when any mapping
        /// has a `ControlID`, because `String.Contains(null)` throws.
        /// </summary>
        public string GenerateNewIdAndUpdateStringMapping(string currentId)
        {
            string newId = BinaryConverter.GenerateGuid();

            foreach (var item in StringMappingsCollection)
            {
                if (item.ControlID != null && item.ControlID.Contains(currentId))
                {
                    item.ControlID = item.ControlID.Replace(currentId, newId);
                }
            }
            return newId;
        }

        /// <summary>
        /// Determines whether table column is a drop-down
        /// </summary>
        /// <param name="columnName">Name of the field.</param>
        /// <param name="tableName">Name of the table.</param>
        public bool IsTableColumnDropDown(string columnName, string tableName)
        {
            // Both names are checked for null before anything else, so a null argument raises an
            // error.
            ArgumentValidator.ValidateForNotNull("columnName", columnName);
            ArgumentValidator.ValidateForNotNull("tableName", tableName);

            bool returnVal = false;

            return returnVal;
        }

        /// <summary>
        /// Ensures field ids and string mappings.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        public void EnsureFieldIdsAndStringMappings(FormTargetDevice formTargetDevice)
        {
            // The mappings are built into a new local collection and assigned to
            // `StringMappingsCollection` only at the end, so the previous mappings are replaced
            // rather than added to. `LocalisedStringCollection` is reset before the populate steps
            // run.
            StringMappingEntityCollection mappingEntities = new StringMappingEntityCollection();
            LocalisedStringCollection = new LocalisedStringCollection();
            // The target device is passed only to the control-level populate step. The variable
            // and action-menu steps receive just the shared mapping collection.
            PopulateLocalisedStrings(mappingEntities, formTargetDevice);
            PopulateLocalisedStringsForFormVariables(mappingEntities);
            PopulateLocalisedStringsForFormActionMenuItems(mappingEntities);

            // Populate
            StringMappingsCollection = mappingEntities;

            // The device forms rebuild their own mappings with a fixed device (Phone or Tablet)
            // whatever device the parent was called with. Their localised strings are appended
            // after their own call, because that call resets the child's collection first. Each
            // child keeps its own `StringMappingsCollection`, and the parent's collection is not
            // merged with it.
            if (MobileForm != null)
            {
                MobileForm.EnsureFieldIdsAndStringMappings(FormTargetDevice.Phone);
                LocalisedStringCollection.AddRange(MobileForm.LocalisedStringCollection);
            }

            if (TabletForm != null)
            {
                TabletForm.EnsureFieldIdsAndStringMappings(FormTargetDevice.Tablet);
                LocalisedStringCollection.AddRange(TabletForm.LocalisedStringCollection);
            }
        }

        /// <summary>
        /// Checks if the ControlName entered always has formcontol present in the form.
        /// If not retrun false.
        /// </summary>
        /// <param name="controlName"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InActions", Justification = "Its intended here")]
        public bool IsControlUsedInActions(string controlName)
        {
            // Returns true at the first action that reports using the control. A null `Actions`
            // collection, or an empty one, yields false.
            if (Actions != null)
            {
                foreach (FormAction formAction in Actions)
                {
                    if (formAction.IsControlUsedInAction(controlName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the names of the mapped control names used inactions.
        /// </summary>
        /// <returns></returns>
        public StringCollection GetMappedControlNamesUsedInactions()
        {
            // Collects control names from every action, with duplicates removed through
            // `AddUniqueRange`. Each action is given empty control and session-variable
            // collections as inputs and fresh output collections. Only the control names are kept;
            // the session-variable names gathered alongside them are discarded. `Actions` is
            // enumerated directly, so it is expected to be non-null here.
            StringCollection stringCollection = new StringCollection();
            foreach (FormAction formAction in Actions)
            {
                StringCollection controlNameCollection = new StringCollection();
                StringCollection sessionVarCollection = new StringCollection();
                formAction.GetSessionAndControlNamesUsedInAction(new FormControlCollection(), ref controlNameCollection, new SessionVariableCollection(), ref sessionVarCollection);
                stringCollection.AddUniqueRange(controlNameCollection); // Add the returned InActionControls collection into stringCollection.
            }

            return stringCollection;
        }

        ///<summary>
        /// This method removes the given FormAction and updates all the form control events that uses the fomrAction to be deleted
        /// </summary>
        /// <param name="formActionToBeDeleted">FormAction to be deleted</param>
        public void RemoveFormActionAndUpdateFormControlEvents(FormAction formActionToBeDeleted)
        {
            // The action is removed from the form's list by reference. Event references are then
            // removed by matching `Identity.Id`, so copies of the action held by events are also
            // dropped.
            Actions.Remove(formActionToBeDeleted);

            // Every control returned by `GetAllControlsOfForm` is visited, and each of its events
            // has all entries with the deleted action's ID removed. This keeps events from
            // pointing at an action that no longer exists.
            var allFormControls = GetAllControlsOfForm();
            foreach (FormControl control in allFormControls)
            {
                foreach (FormEvent formEvent in control.FormControlEvents)
                {
                    formEvent.Actions.RemoveAll(x => x.Identity.Id == formActionToBeDeleted.Identity.Id);
                }
            }
        }

        /// <summary>
        /// Gets the LoadBatchAction of this form using the naming convention. Can be used for any capture form. Will return null
        /// for non-capture forms.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is not a property.")]
        public DotNetAction GetLoadBatchAction()
        {
            // Only capture form types are searched. Any other form type gets null.
            if (IsCaptureForm())
            {
                // The action name is built from the capture control's name plus the suffix
                // "LoadBatchAction". For example, a control "Capture1" matches an action named
                // "Capture1LoadBatchAction". The first action with that name is returned, cast
                // with `as`, so a matching action that is not a `DotNetAction` gives null. A form
                // with no capture control gives a name of null, and the lookup then compares
                // against "LoadBatchAction" alone.
                string captureControlName = GetCaptureControlName(Columns);
                foreach (FormAction item in Actions)
                {
                    if (item.Identity.Name == captureControlName + "LoadBatchAction")
                    {
                        return item as DotNetAction;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the Capture control on this form, If this form contains a Capture control.
        /// </summary>
        /// <param name="formColumnCollection">The form column collection.</param>
        public string GetCaptureControlName(FormColumnCollection formColumnCollection)
        {
            // Searches depth-first, in column, row, cell and control order, and returns the name
            // of the first capture control found. The accepted types are CreateNewJobScan,
            // CreateNewActivityScan, Validation, Verification and DocumentReview.
            ArgumentValidator.ValidateForNotNull("formColumnCollection", formColumnCollection);

            foreach (FormColumn column in formColumnCollection)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // iterate through all the controls in cell looking for Capture control
                        foreach (FormControl control in cell.CellControls)
                        {
                            if (control.ControlType == FormControlType.CaptureCreateNewJobScan || control.ControlType == FormControlType.CaptureCreateNewActivityScan || control.ControlType == FormControlType.CaptureValidation || control.ControlType == FormControlType.CaptureVerification || control.ControlType == FormControlType.CaptureDocumentReview)
                            {
                                return control.Name;
                            }

                            // Only `FormControlType.Tab` is descended into here, not `TouchTab`.
                            // Each tab's columns are searched recursively, and the first non-null
                            // name found wins. A tab control whose `Tabs` is null is skipped.
                            if (control.ControlType == FormControlType.Tab)
                            {
                                TabControl tabControl = control as TabControl;
                                if (tabControl.Tabs != null)
                                {
                                    foreach (TabControlItem tab in tabControl.Tabs)
                                    {
                                        string captureControlName = GetCaptureControlName(tab.Columns);
                                        if (captureControlName != null)
                                        {
                                            return captureControlName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Null means no capture control was found anywhere in these columns or in their nested
            // tabs.
            return null;
        }

        /// <summary>
        /// Update the formactionIdentity colleciton for the Snippet page property
        /// </summary>
        /// <param name="field">The Field name in the ItemBinding</param>
        /// <param name="source">The Source </param>
        /// <param name="formAction">The relavant Action </param>
        public void UpdatePageSnippetActionList(string field, FormAction formAction, ParameterSource source)
        {
            ArgumentValidator.ValidateForNotNull("field", field);

            // Non-capture forms do nothing, so their snippet action list never changes.
            if (!IsCaptureForm())
            {
                return;
            }


            // Only a binding such as "Scan1.PageSnippet", with a non-null action whose source is a
            // control, qualifies. The control name is the text before the first dot, so
            // "Scan1.PageSnippet" gives "Scan1".
            if (field.EndsWith(".PageSnippet") && formAction != null && source == ParameterSource.Control)
            {
                string controlName = field.Split('.')[0];
                FormControl formControl = GetFormControl(controlName);
                // The named control must exist on the form and have a type accepted by
                // `Enums.IsCaptureForm`. Otherwise the binding is ignored.
                if (formControl != null && Enums.IsCaptureForm(formControl.ControlType))
                {
                    // The action identity is added only if no entry with the same ID is already
                    // present, so repeated calls for one action record it once.
                    int index = FormActionsUsingPageSnippetProperty.FindIndex(item => item.Id == formAction.Identity.Id);
                    if (index == -1)
                    {
                        FormActionsUsingPageSnippetProperty.Add(formAction.Identity);
                    }
                }
            }
        }

        /// <summary>
        /// Depends only on the argument, not on this form's own `FormType`.
        /// `TakeActivityWorkspaceForm` and `MultiviewForm` count as multiview here, but
        /// `IsCaptureForm` does not treat them as capture forms.
        /// </summary>
        public bool IsMultiviewForm(FormType formType)
        {
            switch (formType)
            {
                case FormType.ScanActivityMultiviewForm:
                case FormType.TakeActivityWorkspaceForm:
                case FormType.MultiviewForm:
                case FormType.ValidationActivityMultiviewForm:
                case FormType.VerificationActivityMultiviewForm:
                case FormType.DocumentReviewActivityMultiviewForm:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Gets perceptive viewer controls.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method")]
        public FormControlCollection GetPerceptiveViewerControls()
        {
            FormControlCollection viewerControls = new FormControlCollection();
            // A touch-enabled form looks for `TouchPerceptiveViewer` controls, and any other form
            // looks for `PerceptiveViewer`. The two kinds are never gathered together. The search
            // covers the form's top-level `Columns`.
            if (TouchEnabled)
            {
                //Touch Perceptive Viewer
                viewerControls.AddRange(GetFormControlsInColumnsBasedOnType(Columns, FormControlType.TouchPerceptiveViewer, false));
            }
            else
            {
                //Perceptive Viewer
                viewerControls.AddRange(GetFormControlsInColumnsBasedOnType(Columns, FormControlType.PerceptiveViewer, false));
            }
            return viewerControls;
        }

        /// <summary>
        /// Gets the mobile capture control.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method")]
        public FormControlCollection GetMobileCaptureControl()
        {
            // Gathers only `MobileCaptureControl` controls from `Columns`. It returns a
            // collection, which may hold several controls or none, despite the singular name.
            FormControlCollection viewerControls = new FormControlCollection();
            viewerControls.AddRange(GetFormControlsInColumnsBasedOnType(Columns, FormControlType.MobileCaptureControl, false));

            return viewerControls;
        }

        /// <summary>
        /// Updates the form properties post Import from a file.
        /// </summary>
        /// <param name="formVersion">The form version.</param>
        /// <param name="revertFormOptions">The revert from options.</param>
        public void UpdateFormProperties(double formVersion, RevertFormOptions revertFormOptions)
        {
            // The status comes from the options, and the version becomes one more than the version
            // passed in. For example, `formVersion` 3 sets `FormIdentity.Version` to 4. The
            // last-modified time is the local clock.
            ArgumentValidator.ValidateForNotNull("revertFormOptions", revertFormOptions);
            // Apply the updates to the form.
            Status = revertFormOptions.FormStatus;
            LastModifiedDateTime = DateTime.Now;
            FormIdentity.Version = formVersion + 1;
            // These calls run after the version and status are set, so the tablet and mobile forms
            // receive the updated values. A null device form is skipped inside
            // `UpdateFormSharedProperties`.
            UpdateFormSharedProperties(TabletForm);
            UpdateFormSharedProperties(MobileForm);
        }

        /// <summary>
        /// Validates the specified session id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        public void Validate(string sessionId)
        {
            // `Actions.Validate` fills the list with error messages instead of throwing. This
            // method then throws once, with all of them together.
            ArrayList actionErrorMessages = new ArrayList();
            // Actions.
            Actions.Validate(sessionId, actionErrorMessages);

            if (actionErrorMessages.Count > 0)
            {
                // Bringing all errors together.
                System.Text.StringBuilder erromessages = new System.Text.StringBuilder();

                // Each message is prefixed with a newline and one more newline is added at the
                // end. For example, errors "A" and "B" produce "\nA\nB\n". When there are no
                // errors, nothing is thrown.
                for (int index = 0; index < actionErrorMessages.Count; index++)
                {
                    erromessages.Append("\n" + actionErrorMessages[index].ToString());
                }

                erromessages.Append("\n");

                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(erromessages.ToString());
            }
        }

        /// <summary>
        /// Gets the form capture data from capture control in form.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should be a method")]
        public FormCaptureData GetFormCaptureDataFromCaptureControlInForm()
        {
            FormCaptureData formCaptureData = new FormCaptureData();
            // For a create-new-job scan form, the first `CaptureCreateNewJobScan` control is read,
            // so such a form is expected to contain at least one of them. Indexing an empty
            // result, or a control that is not a `CreateNewJobScanCaptureControl`, would fail
            // here.
            if (FormType == FormType.CaptureScanCNJForm)
            {
                CreateNewJobScanCaptureControl createNewJobScanCaptureControl = GetFormControlsBasedOnType(FormControlType.CaptureCreateNewJobScan)[0] as CreateNewJobScanCaptureControl;
                formCaptureData.ControlType = FormControlType.CaptureCreateNewJobScan;
                formCaptureData.CaptureControlLayoutIdentity = createNewJobScanCaptureControl.CaptureControlLayout;
                formCaptureData.LockedLayout = createNewJobScanCaptureControl.LockedLayout;
            }
            else
            {
                // Other form types go through the take-activity lookup. When no capture control is
                // found, the returned `FormCaptureData` keeps its default values.
                CaptureFormControl captureControl = GetTakeActivityCaptureControlInForm();
                if (captureControl != null)
                {
                    formCaptureData.ControlType = captureControl.ControlType;
                    formCaptureData.CaptureControlLayoutIdentity = captureControl.CaptureControlLayout;
                    formCaptureData.LockedLayout = captureControl.LockedLayout;
                }
            }

            return formCaptureData;
        }

        /// <summary>
        /// Gets the Take Activity capture control in the form.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should be a method")]
        public CaptureFormControl GetTakeActivityCaptureControlInForm()
        {
            CaptureFormControl captureControl = null;

            FormControlCollection captureFormControlCollection = null;
            // The starting value is `CaptureValidation`, so form types not listed below, including
            // non-capture forms, are searched for a validation control.
            FormControlType captureControlType = FormControlType.CaptureValidation;
            // Each scan, validation, verification or document-review form type, whether the single
            // or the multiview variant, is mapped to its own capture control type.
            if (FormType == FormType.CaptureScanActivityForm || FormType == FormType.ScanActivityMultiviewForm)
            {
                captureControlType = FormControlType.CaptureCreateNewActivityScan;
            }
            else if (FormType == FormType.CaptureValidationActivityForm || FormType == FormType.ValidationActivityMultiviewForm)
            {
                captureControlType = FormControlType.CaptureValidation;
            }
            else if (FormType == FormType.CaptureVerificationActivityForm || FormType == FormType.VerificationActivityMultiviewForm)
            {
                captureControlType = FormControlType.CaptureVerification;
            }
            else if (FormType == FormType.CaptureDocumentReviewForm || FormType == FormType.DocumentReviewActivityMultiviewForm)
            {
                captureControlType = FormControlType.CaptureDocumentReview;
            }
            captureFormControlCollection = GetFormControlsBasedOnType(captureControlType);

            if (captureFormControlCollection != null && captureFormControlCollection.Count > 0)
            {
                // Only the first control of the chosen type is used. Casting with `as` gives null
                // if that control is not a `CaptureFormControl`.
                captureControl = captureFormControlCollection[0] as CaptureFormControl;
            }
            return captureControl;
        }

        public bool HasSubmitButton()
        {
            // True when any Button-type control is flagged as a submit button. Each one is
            // hard-cast to `ButtonControl`, so a Button-type control of another class would throw
            // `InvalidCastException`.
            return GetFormControlsBasedOnType(FormControlType.Button).Any(x => ((ButtonControl)x).IsSubmitButton);
        }

        /// <summary>
        /// Update Form Action Ai Properties.
        /// </summary>
        public void UpdateFormActions()
        {
            // GenerativeAI actions are gathered from this form and from whichever device forms
            // exist, so one pass updates all of them.
            var aiActions = Actions.FindAll(action => action.Identity.ActionType == FormActionType.GenerativeAI);

            if (MobileForm != null)
            {
                aiActions.AddRange(MobileForm.Actions.FindAll(action => action.Identity.ActionType == FormActionType.GenerativeAI));
            }
            if (TabletForm != null)
            {
                aiActions.AddRange(TabletForm.Actions.FindAll(action => action.Identity.ActionType == FormActionType.GenerativeAI));
            }
            foreach (GenerativeAIAction action in aiActions)
            {
                // Each action's method must have a parameter named "inputs". Its "FormIdentity"
                // member is replaced with one built from the parent form's `FormIdentity`, or
                // added if it is missing. Device-form actions therefore also carry the parent's
                // identity.
                Parameter inputs = ((GenerativeAIAction)action).Method.Parameters.Find(param => param.Name == "inputs");
                Member oldFormIdentityMember = inputs.Member.Find(formIdMem => formIdMem.Name == "FormIdentity");
                Member updatedFormIdentityMember = GenerateFormIdentityMember(FormIdentity);
                if (oldFormIdentityMember == null)
                {
                    inputs.Member.Add(updatedFormIdentityMember);
                }
                else
                {
                    inputs.Member.Replace(oldFormIdentityMember, updatedFormIdentityMember);
                }
            }
        }

        /// <summary>
        /// Extract Dashboard Insight ControlId form the DashboardChatControlVariableName Property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public string GetDashboardInsightControlId()
        {
            // Returns the second '_'-separated part of `DashboardChatControlVariableName`. For
            // example, "chat_ctrl42_x" gives "ctrl42". A name without an underscore makes the
            // index fail.
            return this.DashboardChatControlVariableName.Split('_')[1];
        }

        /// <summary>
        /// Check if copilot insights are enabled for the form
        /// </summary>
        public bool IsUsingCopilotInsights()
        {
            // Any insights type other than `None` counts as using Copilot insights, so this is
            // true for Dashboard and for every other non-None type.
            if (CopilotInsights.CopilotInsightsType != CopilotInsightsType.None)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if copilot dashboard insights are enabled for the form
        /// </summary>
        public bool IsUsingDashboardInsights()
        {
            // True only for the `Dashboard` type, which makes this a narrower check than
            // `IsUsingCopilotInsights`.
            if (CopilotInsights.CopilotInsightsType == CopilotInsightsType.Dashboard)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates form details to enable copilot in the form
        /// </summary>
        public void UpdateFormDetailsToEnableCopilot(ResourceIdentity resource, CopilotInsights copilotInsights)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("copilotInsights", copilotInsights);

            // The default chat layout is applied to the incoming object before it is stored, so
            // the form holds the prepared settings.
            copilotInsights.SetDefaultChatControlLayout();
            CopilotInsights = copilotInsights;
            // The parent version is incremented once and the form is marked Released. The
            // resource's ID and name are recorded as the last modifier.
            FormIdentity.Version++;
            Status = FormStatus.Released;
            LastModifiedByUser = resource.Id;
            LastModifiedByUserName = resource.Name;
            LastModifiedDateTime = DateTime.Now;
            // The device forms are given the parent's status, version, modifier and timestamp.
            // Their version is set equal to the parent's rather than incremented on its own, so
            // all three forms end at the same version.
            if (MobileForm != null)
            {
                MobileForm.Status = Status;
                MobileForm.FormIdentity.Version = FormIdentity.Version;
                MobileForm.LastModifiedByUser = LastModifiedByUser;
                MobileForm.LastModifiedByUserName = LastModifiedByUserName;
                MobileForm.LastModifiedDateTime = LastModifiedDateTime;
            }
            if (TabletForm != null)
            {
                TabletForm.Status = Status;
                TabletForm.FormIdentity.Version = FormIdentity.Version;
                TabletForm.LastModifiedByUser = LastModifiedByUser;
                TabletForm.LastModifiedByUserName = LastModifiedByUserName;
                TabletForm.LastModifiedDateTime = LastModifiedDateTime;
            }
        }

        /// <summary>
        /// Validates if we can use the copilot functionality in the form
        /// </summary>
        public void ValidateFormForCopilot()
        {
            // A form that already has a GenerativeAIChat control is rejected first, whatever the
            // insights type.
            if (GetFormControlsBasedOnType(FormControlType.GenerativeAIChat).Any())
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.FormWithChatElement, (System.Exception)null);
            }
            if (this.CopilotInsights.CopilotInsightsType == CopilotInsightsType.Dashboard)
            {
                // Dashboard insights require at least one chart, table, workload, work-queue, tile
                // or job-list control. Each type is looked up separately, and the `||` chain stops
                // at the first type found.
                bool doesDashboardControlExists = GetFormControlsBasedOnType(FormControlType.ChartControl).Any() ||
                                                GetFormControlsBasedOnType(FormControlType.Table).Any() ||
                                                GetFormControlsBasedOnType(FormControlType.WorkloadControl).Any() ||
                                                GetFormControlsBasedOnType(FormControlType.WorkQueue).Any() ||
                                                GetFormControlsBasedOnType(FormControlType.Tile).Any() ||
                                                GetFormControlsBasedOnType(FormControlType.JobList).Any();
                if (!doesDashboardControlExists)
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(ErrorCode.FormHaveNoDashboardElements, (System.Exception)null);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Determines whether query association exists.
        /// </summary>
        /// <param name="queryAssociationCollection">The query association collection.</param>
        /// <param name="queryAssociation">The query association.</param>
        /// <returns>
        ///   <c>true</c> if [does query association exists] [the specified query association collection]; otherwise, <c>false</c>.
        /// </returns>
        private bool DoesQueryAssociationExists(QueryAssociationCollection queryAssociationCollection, QueryAssociation queryAssociation)
        {
            // Matches on query ID and association info, and only against entries whose form factor
            // is Desktop. An existing entry for another device with the same query and info does
            // not count.
            return queryAssociationCollection.Exists(association => association.QueryIdentity.Id == queryAssociation.QueryIdentity.Id &&
                                                                        association.AssociationInfo == queryAssociation.AssociationInfo &&
                                                                        association.FormFactor == FormTargetDevice.Desktop);
        }

        /// <summary>
        /// Updates the form shared properties.
        /// </summary>
        /// <param name="copyTo">The form to update.</param>
        private void UpdateFormSharedProperties(Form copyTo)
        {
            // Copies identity, status, last-modified values and access settings from this form
            // onto `copyTo`. A null `copyTo` is ignored, so callers may pass a device form that
            // does not exist.
            ArgumentValidator.ValidateForNotNull("copyFrom", this);

            if (copyTo == null)
            {
                return;
            }
            // Update the form to match the imported form.
            copyTo.CategoryId = CategoryId;
            // The target is given this form's `FormIdentity` object, and its ID, name and version
            // are then set from this form's identity.
            copyTo.FormIdentity = FormIdentity ?? new FormIdentity();
            copyTo.FormIdentity.Id = FormIdentity.Id;
            copyTo.FormIdentity.Name = FormIdentity.Name;
            copyTo.FormIdentity.Version = FormIdentity.Version;
            copyTo.LastModifiedByUser = LastModifiedByUser;
            copyTo.LastModifiedDateTime = LastModifiedDateTime;
            copyTo.Status = Status;
            // Access tokens, permission type, the allow flags and resources are assigned directly
            // from this form, so the target's own values are replaced.
            copyTo.ResourceAccessTokens = ResourceAccessTokens;
            copyTo.ResourcePermissionType = ResourcePermissionType;
            copyTo.AllowAnyone = AllowAnyone;
            copyTo.AllowByDefault = AllowByDefault;
            copyTo.Resources = Resources;
        }

        /// <summary>
        /// Gets the touch toolbar buttons.
        /// </summary>
        /// <returns></returns>
        private FormControlCollection GetTouchToolBarButtons()
        {
            FormControlCollection formControlCollection = new FormControlCollection();
            // Buttons are collected only when the navigation view exists, is enabled and has at
            // least one toolbar. Otherwise the result is empty.
            if (NavigationView != null && NavigationView.Enabled && NavigationView.ToolBars != null && NavigationView.ToolBars.Count > 0)
            {
                foreach (TouchToolBar toolbar in NavigationView.ToolBars)
                {
                    // Toolbars with a null or empty button list are skipped. All buttons from the
                    // other toolbars go into one flat collection, in toolbar order.
                    if (toolbar.Buttons != null && toolbar.Buttons.Count > 0)
                    {
                        formControlCollection.AddRange(toolbar.Buttons);
                    }
                }
            }
            return formControlCollection;
        }

        /// <summary>
        /// Checks whether form is a capture form.
        /// </summary>
        /// <returns>True if form is capture form, False otherwise.</returns>
        private bool IsCaptureForm()
        {
            // Covers the five single capture form types and the four capture multiview types.
            // `TakeActivityWorkspaceForm` and plain `MultiviewForm` are not included.
            if (FormType == FormType.CaptureScanCNJForm ||
                FormType == FormType.CaptureScanActivityForm ||
                FormType == FormType.CaptureValidationActivityForm ||
                FormType == FormType.CaptureVerificationActivityForm ||
                FormType == FormType.CaptureDocumentReviewForm ||
                FormType == FormType.ScanActivityMultiviewForm ||
                FormType == FormType.ValidationActivityMultiviewForm ||
                FormType == FormType.VerificationActivityMultiviewForm ||
                FormType == FormType.DocumentReviewActivityMultiviewForm)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  Searches the form for the Mobile Capture
        /// </summary>
        /// <param name="formColumnCollection"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Should be contained in a single method.")]
        private bool AreMobileCaptureControlsOnForm(FormColumnCollection formColumnCollection)
        {
            // Returns true at the first mobile capture or barcode control found, in either its
            // touch or non-touch variant. The walk goes through columns, rows, cells and controls.
            foreach (FormColumn column in formColumnCollection)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // iterate through all the controls in cell looking for Capture control
                        foreach (FormControl control in cell.CellControls)
                        {
                            if (control.ControlType == FormControlType.MobileCaptureBarcodeControl ||
                                control.ControlType == FormControlType.MobileCaptureControl ||
                                control.ControlType == FormControlType.TouchMobileCaptureControl ||
                                control.ControlType == FormControlType.TouchMobileCaptureBarcodeControl)                                
                            {
                                return true;
                            }

                            // Unlike `GetCaptureControlName`, this search descends into both `Tab`
                            // and `TouchTab` controls. Each tab's columns are checked recursively.
                            // A `TouchTab` that is not a `TabControl` would give null from the
                            // `as` cast.
                            if (control.ControlType == FormControlType.Tab || control.ControlType == FormControlType.TouchTab)
                            {
                                TabControl tabControl = control as TabControl;
                                if (tabControl.Tabs != null)
                                {
                                    foreach (TabControlItem tab in tabControl.Tabs)
                                    {
                                        if (AreMobileCaptureControlsOnForm(tab.Columns))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        ///  Searches the form for the CCMComposer Control.
        /// </summary>
        /// <param name="formColumnCollection"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Should be contained in a single method.")]
        private bool AreCCMComposerControlsOnForm(FormColumnCollection formColumnCollection)
        {
            // Uses the same walk and the same tab recursion as the mobile capture check, but looks
            // only for `CCMControl`. It stops at the first one found.
            foreach (FormColumn column in formColumnCollection)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        // iterate through all the controls in cell looking for Capture control
                        foreach (FormControl control in cell.CellControls)
                        {
                            if (control.ControlType == FormControlType.CCMControl)
                            {
                                return true;
                            }

                            if (control.ControlType == FormControlType.Tab || control.ControlType == FormControlType.TouchTab)
                            {
                                TabControl tabControl = control as TabControl;
                                if (tabControl.Tabs != null)
                                {
                                    foreach (TabControlItem tab in tabControl.Tabs)
                                    {
                                        if (AreCCMComposerControlsOnForm(tab.Columns))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // False means no CCM control exists in these columns or in any tab nested within them.
            return false;
        }

        #endregion
    }
}
