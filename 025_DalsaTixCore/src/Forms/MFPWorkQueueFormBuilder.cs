/*
 * Builds and regenerates a phone-targeted work queue form whose tablet sub-form holds a header
 * row, a refresh row and a table bound to an external work-queue call. GenerateForm creates a
 * fresh form from BuildWorkQueueFormData, while RegenerateForm rebuilds an existing
 * MFPWorkQueueForm from the work type stored on it. Both paths add a first column, call
 * BuildWorkQueueForm, and then call SaveForm. BuildWorkQueueForm first injects the getWorkQueue,
 * takeActivity and clearWorkQueueTable actions into private fields and then lays out three rows of
 * cells. Those fields and buildFormData are shared state, so the layout methods must run after
 * InjectWorkQueueEventsToForm and after buildFormData is set. Existing cells and controls are
 * looked up by name and reused rather than added a second time.
 */
#region Using Directives...
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Users;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Factories;
using CellOrientation = DalsaTix.Core.Model.Enumerations.FormCellOrientation;
using CellLayout = DalsaTix.Core.Model.Enumerations.FormLayout;
using FormConstants = DalsaTix.Common.Constants.FormConstants;
#endregion

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// 
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public class MFPWorkQueueFormBuilder : FormBuilder
    {
        /// <summary>
        /// Work-queue settings that drive every build step; set from the constructor argument or
        /// rebuilt by RegenerateForm. It is null when the constructor receives a BuildFormData that
        /// is not a BuildWorkQueueFormData.
        /// </summary>
        private BuildWorkQueueFormData buildFormData = null;
        /// <summary>
        /// Action that loads the work items; created by InjectWorkQueueEventsToForm and read
        /// afterwards when the refresh button's Tap event is wired, so it stays null until that
        /// method has run.
        /// </summary>
        private DotNetAction getWorkQueueEvent = null;
        /// <summary>
        /// Redirect action opened from the table's Check column; AddWorkQueueControlcell reads its
        /// Identity, so InjectWorkQueueEventsToForm must run first.
        /// </summary>
        private RedirectAction takeActivityEvent = null;
        /// <summary>
        /// Clear action that names tableWorkQueue as its only control; the refresh button's Tap
        /// event refers to it by Identity.
        /// </summary>
        private ClearAction clearWorkQueueTable = null;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="buildFormData"></param>
        public MFPWorkQueueFormBuilder(BuildFormData buildFormData)
        {
            // The as cast yields null for any other BuildFormData subtype, and GenerateForm then
            // skips all work; RegenerateForm replaces this field regardless.
            this.buildFormData = buildFormData as BuildWorkQueueFormData;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public override BuildFormResultCollection GenerateForm(string sessionId)
        {
            // Nothing is built or saved when there is no work-queue data or no column list, and
            // the same empty result collection is returned either way.
            if (buildFormData != null && buildFormData.WorkQueueColumns != null)
            {
                MFPWorkQueueForm newForm = null;

                // Create the requisite MFP form and set the layout.
                newForm = CreateMFPForm(sessionId, buildFormData);

                // Relative heights and the mandatory asterisk are set on the outer form; the
                // tablet sub-form's rows and cells are filled in by the steps below.
                newForm.UseRelativeHeight = true;
                newForm.ShowMandatoryAsterisk = true;

                // Add a column to the form.
                AddColumnToForm(newForm.TabletForm);

                // This step depends on the column just added, because the layout code indexes
                // Columns[0] of the tablet form.
                BuildWorkQueueForm(newForm);

                // BuildAndRelease is the same flag that chose Released or Draft status in
                // CreateMFPForm.
                SaveForm(sessionId, buildFormData.BuildAndRelease, newForm);
            }

            // A new, empty BuildFormResultCollection is returned on both paths, so callers get no
            // per-form results from this builder.
            return new BuildFormResultCollection();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="form"></param>
        /// <param name="regenerateFormOptions"></param>
        /// <returns></returns>
        public override RegenerateFormsResult RegenerateForm(string sessionId,
                                                             Form form,
                                                             RegenerateFormOptions regenerateFormOptions) 
        
        {
            // form must be non-null and, because of the cast below, an MFPWorkQueueForm; any other
            // Form type leaves newForm null, and the next access throws NullReferenceException.
            ArgumentValidator.ValidateForNotNull("form", form);
            // Id, Name and Version are copied into a separate FormIdentity before the rebuild, and
            // the copy becomes SourceFormIdentity just before saving. Later changes made through
            // form.FormIdentity do not reach it.
            FormIdentity existingSourceIdentity = new FormIdentity
                                                      {
                                                          Id = form.FormIdentity.Id,
                                                          Name = form.FormIdentity.Name,
                                                          Version = form.FormIdentity.Version
                                                      };
            var newForm = form as MFPWorkQueueForm;

            // The shared field is replaced, so every later step works from the form's stored work
            // type and a freshly fetched column list; any data given to the constructor is
            // discarded.
            buildFormData = new BuildWorkQueueFormData();
            buildFormData.WorkType = newForm.WorkType;
            buildFormData.WorkQueueColumns = GetWorkQueueColumns(newForm.WorkType);
            // BuildAndRelease is forced to true for every regeneration and is passed on to
            // SaveForm.
            buildFormData.BuildAndRelease = true;

            // Add a column to the form.
            AddColumnToForm(newForm.TabletForm);

            // Unlike GenerateForm, there is no CreateMFPForm call; the existing form, its tablet
            // sub-form and their named cells and controls are reused and updated in place.
            BuildWorkQueueForm(newForm);

            // check if this call has any regeneratoptions to be added onto the work queue form.
            UpdateFormUsingRegenerateOptions(newForm, regenerateFormOptions);

            // This is set after the rebuild, so the saved form points back at the identity the
            // form had on entry.
            newForm.SourceFormIdentity = existingSourceIdentity;
            SaveForm(sessionId, buildFormData.BuildAndRelease, newForm, regenerateFormOptions);

            // Returns the RegenerateFormsResult property, which this method does not assign.
            return RegenerateFormsResult;
        }


        /// <summary>
        /// Method to CreateMFPForm
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="updatedBuildWorkQueueFormData"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
        private MFPWorkQueueForm CreateMFPForm(string sessionId, BuildWorkQueueFormData updatedBuildWorkQueueFormData)
        {
            MFPWorkQueueForm mfpWorkQueueForm = new MFPWorkQueueForm();
            mfpWorkQueueForm.ExpandLastRowToFit = true;

            // Validate Session.
            ResourceIdentity currentUserId = ResourceIdentity.Empty;
            // SessionValidator.Validate takes sessionId by ref and returns the user's identity,
            // which later becomes LastModifiedByUser.
            currentUserId = SessionValidator.Validate(ref sessionId);

            CategoryIdentity workingSessionIdentity = null;

            // The channel factory lives only for the category lookup and is disposed at the end of
            // the using block.
            using (CoreServiceChannelFactory<IResourceService> statefulClientFactory = CoreServicesCommunicator.CreateCoreResourceServiceChannelFactory())
            {
                IResourceService resourceService = statefulClientFactory.CreateChannel();
                currentUserId = SessionValidator.Validate(ref sessionId);

                // A null or empty category name means the user's working category is fetched from
                // the resource service; otherwise the supplied category is used as is.
                // CategoryIdentity itself must be non-null, or the Name access throws.
                if (String.IsNullOrEmpty(updatedBuildWorkQueueFormData.CategoryIdentity.Name))
                    workingSessionIdentity = resourceService.GetWorkingCategory(sessionId, currentUserId);
                else
                    workingSessionIdentity = updatedBuildWorkQueueFormData.CategoryIdentity;
            }

            // set the form name
            FormIdentity newFormIdentity = new FormIdentity();

            // Every generated form gets a fresh GUID, so two builds with the same name still have
            // distinct Ids.
            newFormIdentity.Id = BinaryConverter.GenerateGuid();
            // An explicit form name wins. Otherwise the name is the work type name followed by
            // MFPWorkQueue, so work type Invoices gives InvoicesMFPWorkQueue, or just MFPWorkQueue
            // when there is no named work type.
            if (!String.IsNullOrEmpty(updatedBuildWorkQueueFormData.FormIdentity.Name))
            {
                newFormIdentity.Name = updatedBuildWorkQueueFormData.FormIdentity.Name;
            }
            else
            {
                newFormIdentity.Name = "MFPWorkQueue";
                if (updatedBuildWorkQueueFormData.WorkType != null && !String.IsNullOrEmpty(updatedBuildWorkQueueFormData.WorkType.Name))
                    newFormIdentity.Name = updatedBuildWorkQueueFormData.WorkType.Name + newFormIdentity.Name;
            }

            // Create a default mfp workqueue form.
            mfpWorkQueueForm = (MFPWorkQueueForm)CreateDefaultForm(newFormIdentity, FormType.MFPWorkQueueForm);
            // Title is cleared here and later set by BuildWorkQueueForm from the form name and
            // work type.
            mfpWorkQueueForm.Title = null;
            mfpWorkQueueForm.FormIdentity.Version = 0;
            // This throws NullReferenceException if the category lookup produced null.
            mfpWorkQueueForm.CategoryId = workingSessionIdentity.Id;
            mfpWorkQueueForm.LastModifiedByUser = currentUserId.Id;
            // Status reads the field buildFormData, not the parameter; GenerateForm passes the
            // field itself, so both give the same flag.
            mfpWorkQueueForm.Status = buildFormData.BuildAndRelease ? FormStatus.Released : FormStatus.Draft;
            mfpWorkQueueForm.FormGenerationSettings = new FormGenerationSettings();

            // The outer form and the tablet sub-form both declare the phone as their primary
            // target.
            mfpWorkQueueForm.PrimaryForm = FormTargetDevice.Phone;


            // Create a default tablet form.
            mfpWorkQueueForm.TabletForm = (MFPWorkQueueForm)CreateDefaultForm(newFormIdentity, FormType.MFPWorkQueueForm, FormTargetDevice.Phone);
            mfpWorkQueueForm.TabletForm.PrimaryForm = FormTargetDevice.Phone;

            // Add a structure to store the 'status' of the current scan.
            mfpWorkQueueForm.TabletForm.FormVariables.AddOrUpdateFormVariable(CreateFormVariable("ScanStatus", 5, string.Empty));

            // Make a copy of the landscape form so that all the shared properties are set.
            UpdateSharedProps(mfpWorkQueueForm.TabletForm, mfpWorkQueueForm);

            // The outer form is returned; its tablet sub-form receives the layout that
            // BuildWorkQueueForm adds later.
            return mfpWorkQueueForm;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="copyTo"></param>
        /// <param name="copyFrom"></param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
        private void UpdateSharedProps(Form copyTo, Form copyFrom)
        {
            // Copies category, identity, last-modified user and time, status and generation
            // settings from copyFrom to copyTo. CreateMFPForm calls it after Status and
            // FormGenerationSettings are set on the outer form, so the tablet sub-form receives
            // the final values.
            copyTo.CategoryId = copyFrom.CategoryId;
            copyTo.FormIdentity = copyFrom.FormIdentity;
            copyTo.LastModifiedByUser = copyFrom.LastModifiedByUser;
            copyTo.LastModifiedDateTime = copyFrom.LastModifiedDateTime;
            copyTo.Status = copyFrom.Status;
            copyTo.FormGenerationSettings = copyFrom.FormGenerationSettings;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        private string GetDisplayName(string enumValue)
        {
            // Compares the incoming text to enum member names, since ToString("g") yields the
            // name, such as TitleDueDate, and returns a localized string for a match. Most names
            // map to their own string. TitleExportToClipboard returns the TitleSelect string, and
            // TitleSource returns an empty string. Any unmatched value, including null, also
            // returns an empty string.
            if (enumValue == StringName.TitleExportToClipboard.ToString("g"))
            {
                return Strings.GetString(StringName.TitleSelect);
            }
            if (enumValue == StringName.TitleResetQueue.ToString("g"))
            {
                return Strings.GetString(StringName.TitleResetQueue);
            }
            if (enumValue == StringName.CaptionSelect.ToString("g"))
            {
                return Strings.GetString(StringName.CaptionSelect);
            }
            if (enumValue == StringName.TitlePriority.ToString("g"))
            {
                return Strings.GetString(StringName.TitlePriority);
            }
            if (enumValue == StringName.TitleApplication.ToString("g"))
            {
                return Strings.GetString(StringName.TitleApplication);
            }
            if (enumValue == StringName.LabelState.ToString("g"))
            {
                return Strings.GetString(StringName.LabelState);
            }
            if (enumValue == StringName.TitleActivity.ToString("g"))
            {
                return Strings.GetString(StringName.TitleActivity);
            }
            if (enumValue == StringName.TitleDueDate.ToString("g"))
            {
                return Strings.GetString(StringName.TitleDueDate);
            }
            if (enumValue == StringName.TitleSource.ToString("g"))
            {
                return string.Empty;
            }
            if (enumValue == StringName.TitleDestination.ToString("g"))
            {
                return Agility.Common.Strings.GetString(StringName.TitleDestination);
            }
            if (enumValue == StringName.CaptionLockedBy.ToString("g"))
            {
                return Strings.GetString(StringName.CaptionLockedBy);
            }
            if (enumValue == StringName.CaptionLastModifiedBy.ToString("g"))
            {
                return Agility.Common.Strings.GetString(StringName.CaptionLastModifiedBy);
            }
            if (enumValue == StringName.TitleAssociatedCaseReference.ToString("g"))
            {
                return Strings.GetString(StringName.TitleAssociatedCaseReference);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the work queue form.
        /// </summary>
        /// <param name="newForm"></param>
        private void BuildWorkQueueForm(MFPWorkQueueForm newForm)
        {
            int tabIndex = 0;

            WorkQueueDefinitionIdentity workType = buildFormData.WorkType;
            // Storing the work type on the form is what lets RegenerateForm later rebuild the
            // column list from newForm.WorkType.
            newForm.WorkType = workType;

            // The title becomes the cleaned form name, an underscore and the work type name. For
            // example, form name InvoicesMFPWorkQueue with work type Invoices gives
            // InvoicesMFPWorkQueue_Invoices when no characters are removed. Without a named work
            // type, the cleaned name alone is used. In both branches the tablet sub-form takes the
            // outer form's name and title.
            if (workType != null && !string.IsNullOrEmpty(workType.Name))
            {
                newForm.TabletForm.FormIdentity.Name = newForm.FormIdentity.Name;
                newForm.Title = String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                              "{0}_{1}",
                                              FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name), workType.Name);
                newForm.TabletForm.Title = newForm.Title;
            }
            else
            {
                newForm.TabletForm.FormIdentity.Name = newForm.FormIdentity.Name;
                newForm.Title = FormConstants.RemoveIllegalCharactersFromTitle(newForm.FormIdentity.Name);
                newForm.TabletForm.Title = newForm.Title;
            }

            // This call must come before the layout call, because it fills getWorkQueueEvent,
            // takeActivityEvent and clearWorkQueueTable, which the cell and table code read.
            InjectWorkQueueEventsToForm(newForm.TabletForm);

            // All actions and controls are placed on the tablet sub-form; the outer form only
            // receives the work type and titles here.
            tabIndex = AddWorkQueueControlConfigureControlsCell(newForm.TabletForm, tabIndex);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="workType"></param>
        /// <returns></returns>
        private WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(WorkQueueDefinitionIdentity workType)
        {
            // Reads the work-queue definition's fields. It is called only when selected
            // non-default columns exist, and its field order sets the order of the MetaDataField
            // members.
            WorkQueueDefinitionReader wqDefDB = new WorkQueueDefinitionReader();
            return wqDefDB.GetFieldDetailsForDefinition(workType);
        }

        /// <summary>
        /// Method to AddColumnToForm
        /// </summary>
        /// <param name="newForm"></param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
        private void AddColumnToForm(Form newForm)
        {
            // Only a form with no columns receives the new column, at full width and display index
            // 0. When columns exist, the computed column is discarded and the form is left
            // unchanged, so regeneration keeps the existing first column.
            FormColumn newFormColumn = new FormColumn();
            if (newForm.Columns.Count == 0)
            {
                newFormColumn.PercentageWidth = 100;
            }
            else
            {
                newFormColumn.PercentageWidth = newForm.Width / newForm.Columns.Count;
            }
            newFormColumn.Height = newForm.Height;
            newFormColumn.DisplayIndex = newForm.Columns.Count;
            newFormColumn.BackgroundColor = newForm.BackgroundColor;
            if (newForm.Columns.Count == 0)
                newForm.Columns.Add(newFormColumn);
        }

        /// <summary>
        /// Method to AddRowItemToCell
        /// </summary>
        /// <param name="column"></param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is ok here")]
        private void AddRowToColumn(FormColumn column)
        {
            // Builds a row 90 high and 3.5 narrower than the column, and adds it only when the
            // column has no rows; a column that already has rows is left as is.
            Row VariableAndMessageOutputTableRow = new Row();
            VariableAndMessageOutputTableRow.DisplayIndex = column.Rows.Count;
            VariableAndMessageOutputTableRow.Width = column.Width - 3.5;
            VariableAndMessageOutputTableRow.Height = 90;
            if (column.Rows.Count == 0)
                column.Rows.Add(VariableAndMessageOutputTableRow);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="workQueueForm"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to refactor")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok here")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is ok here")]
        private void InjectWorkQueueEventsToForm(Form workQueueForm)
        {
            // Both the form and the shared buildFormData must be non-null; the second check
            // reports the name dataContext.
            ArgumentValidator.ValidateForNotNull("workQueueForm", workQueueForm);
            ArgumentValidator.ValidateForNotNull("dataContext", buildFormData);

            // One Default language object is shared by all three actions created below.
            EventLanguage defaultLanguage = new EventLanguage();

            defaultLanguage.Id = "Default";
            defaultLanguage.Language = "Default";
            bool eventFound = false;

            // Add an event to get the list of work items.
            getWorkQueueEvent = new DotNetAction();
            getWorkQueueEvent.Languages = new EventLanguageCollection();
            getWorkQueueEvent.Languages.Add(defaultLanguage);
            // A new GUID is generated each time, so every build or regeneration gives getWorkQueue
            // a new Id; the removal below matches old entries by name and type, not by Id.
            getWorkQueueEvent.Identity.Id = BinaryConverter.GenerateGuid();
            getWorkQueueEvent.Identity.Name = "getWorkQueue";
            getWorkQueueEvent.Identity.ActionType = FormActionType.External;
            getWorkQueueEvent.Method = new Method();
            // The external method target is given as literal strings;
            // CreateGetWorkQueueEventParameters supplies its argument and result mappings.
            getWorkQueueEvent.Method.Name = "GetWorkQueue2";
            getWorkQueueEvent.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            getWorkQueueEvent.Method.AssemblyLoadType = "File";
            getWorkQueueEvent.Method.AssemblyName ="TaldeRo.Sdk.dll";
            getWorkQueueEvent.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            getWorkQueueEvent.Method.DupMethodNo = 1;
            getWorkQueueEvent.Method.DupMethodNoSpecified = true;
            getWorkQueueEvent.Method.Parameters = CreateGetWorkQueueEventParameters();

            // eventFound is not changed after this line, so the new action is always added below,
            // after any old one has been removed.
            eventFound = false;

            // Remove an old 'getWorkQueue' action, if it existed.
            foreach (FormAction action in workQueueForm.Actions)
            {
                // Only the first External action named getWorkQueue is removed. The break leaves
                // the loop right after Remove, so the collection is not enumerated again after it
                // changes.
                if (action.Identity.Name == "getWorkQueue" && action.Identity.ActionType == FormActionType.External)
                {
                    workQueueForm.Actions.Remove(action);
                    break;
                }
            }

            if (!eventFound)
            {
                // Add the action to the form.
                workQueueForm.Actions.Add(getWorkQueueEvent);
            }


            // Add the action to the form load events.
            foreach (FormEvent formEvent in workQueueForm.FormEvents)
            {
                // Each Load event loses its old getWorkQueue summary and gains one that references
                // the new action's Identity; events of other types are untouched.
                if (formEvent.EventType == FormEventType.Load)
                {
                    // Remove an old 'getWorkQueue' action, if it existed.
                    foreach (FormActionSummary action in formEvent.Actions)
                    {
                        if (action.Identity.Name == getWorkQueueEvent.Identity.Name && action.Identity.ActionType == getWorkQueueEvent.Identity.ActionType)
                        {
                            formEvent.Actions.Remove(action);
                            break;
                        }
                    }
                    // After the removal, this lookup finds nothing unless a second matching
                    // summary existed, in which case no new summary is added.
                    if (formEvent.GetFormAction(getWorkQueueEvent.Identity.Name, getWorkQueueEvent.Identity.ActionType) == null)
                    {
                        formEvent.Actions.Add(new FormActionSummary()
                        {
                            Identity = getWorkQueueEvent.Identity
                        });
                    }
                }
            }

            // takeActivity opens a dynamic custom-URL redirect in a non-modal 800 by 500 popup.
            takeActivityEvent = new RedirectAction();
            takeActivityEvent.Languages = new EventLanguageCollection();
            takeActivityEvent.Languages.Add(defaultLanguage);
            takeActivityEvent.Identity.Id = BinaryConverter.GenerateGuid();
            takeActivityEvent.Identity.Name = "takeActivity";
            takeActivityEvent.Identity.ActionType = FormActionType.Redirect;
            takeActivityEvent.Method = new Method();
            takeActivityEvent.Method.DupMethodNoSpecified = false;
            takeActivityEvent.Redirect = new Redirect();
            takeActivityEvent.Redirect.IsModalWindow = false;
            // The page string refers to tableWorkQueue.AssociatedFile, JobId, Epc and NodeId. The
            // result mapping fills these fields, and AddWorkQueueControlcell adds hidden
            // AssociatedFile, Epc and NodeId columns.
            takeActivityEvent.Redirect.Page = "tableWorkQueue.AssociatedFile?SESSION_ID=SESSION_ID&JOB_ID=tableWorkQueue.JobId&EPC=tableWorkQueue.Epc&NODE_ID=tableWorkQueue.NodeId";
            takeActivityEvent.Redirect.Target = WindowType.PopupWindow.ToString();
            takeActivityEvent.Redirect.RedirectType = "Dynamic";
            takeActivityEvent.Redirect.PopupWidth = 800;
            takeActivityEvent.Redirect.PopupHeight = 500;
            takeActivityEvent.Redirect.RedirectFormType = RedirectEventType.CustomUrl;
            // Unlike getWorkQueue, an existing takeActivity action is kept as it is, and the new
            // one is added only when none exists. The field still holds the new instance with its
            // new Id.
            if (workQueueForm.GetFormAction("takeActivity", FormActionType.Redirect) == null)
            {
                workQueueForm.Actions.Add(takeActivityEvent);
            }

            // Add an event to clear work table.
            clearWorkQueueTable = new ClearAction();
            clearWorkQueueTable.Languages = new EventLanguageCollection();
            clearWorkQueueTable.Languages.Add(defaultLanguage);
            clearWorkQueueTable.Identity.Id = BinaryConverter.GenerateGuid();
            clearWorkQueueTable.Identity.Name = "clearWorkQueueTable";
            clearWorkQueueTable.Identity.ActionType = FormActionType.Clear;
            clearWorkQueueTable.Method = new Method();
            clearWorkQueueTable.Method.DupMethodNoSpecified = false;
            //added control in clear action
            clearWorkQueueTable.Controls = new ControlIdentityCollection();
            ControlIdentity controlClear = new ControlIdentity();
            // The clear action targets the table by its control name, tableWorkQueue.
            controlClear.ControlName = "tableWorkQueue";
            controlClear.ControlType = ParameterSource.Control;
            clearWorkQueueTable.Controls.Add(controlClear);

            // Follows the same add-if-missing rule as takeActivity, so an existing
            // clearWorkQueueTable action stays in place.
            if (workQueueForm.GetFormAction("clearWorkQueueTable", FormActionType.Clear) == null)
            {
                workQueueForm.Actions.Add(clearWorkQueueTable);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is Ok")]
        private ParameterCollection CreateGetWorkQueueEventParameters()
        {
            // Builds three parameters in order: the session Id as input, a job activity filter as
            // input, and the mapping of the return value. Filter members are inline literals,
            // while return members with source form bind result properties to tableWorkQueue
            // fields.
            ParameterCollection parameters = new ParameterCollection();

            //create in parameter session
            Parameter inParamSession = CreateParameter("in", "session", "SESSION_ID", "System.String", "sessionId");
            parameters.Add(inParamSession);

            //create in parameter jobActivityFilter
            Parameter inParamjobActivityFilter = CreateParameter("in", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.JobActivityFilter3", "jobActivityFilter");
            inParamjobActivityFilter.Member = new MemberCollection();

            //create member Max Activities Count
            Member memberMaxActivitiesCount = CreateMember("MaxActivitiesCount", "inline", "System.Int32", "20", string.Empty);
            // The filter values are fixed literals (20, true, true and 1); only the
            // WorkQueueDefinition member below depends on the build data.
            inParamjobActivityFilter.Member.Add(memberMaxActivitiesCount);

            //create member ReturnJobIds
            Member memberReturnJobIds = CreateMember("ReturnJobIds", "inline", "System.String", "true", string.Empty);
            inParamjobActivityFilter.Member.Add(memberReturnJobIds);

            //create member UseCombinedWorkQueue
            Member memberUseCombinedWorkQueue = CreateMember("UseCombinedWorkQueue", "inline", "System.String", "true", string.Empty);
            inParamjobActivityFilter.Member.Add(memberUseCombinedWorkQueue);
            
            //create member MFPFilterCriteria
            Member memberMFPFilterCriteria = CreateMember("MFPFilterCriteria", "inline", "System.Int16", "1", string.Empty);
            inParamjobActivityFilter.Member.Add(memberMFPFilterCriteria);

            //create member workQueueDefinition
            Member memberworkQueueDefinition = new Member();
            memberworkQueueDefinition = CreateMember("WorkQueueDefinition", string.Empty, "Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity", string.Empty, string.Empty);
            memberworkQueueDefinition.SubMember = new MemberCollection();
            //Submember ID
            if (buildFormData != null && buildFormData.WorkType != null)
            {
                // The work type's Id and Name are added only when a work type exists; without one,
                // the filter has no WorkQueueDefinition member.
                Member subMemberId = CreateMember("Id", "inline", "System.String", buildFormData.WorkType.Id, string.Empty);
                memberworkQueueDefinition.SubMember.Add(subMemberId);
                inParamjobActivityFilter.Member.Add(memberworkQueueDefinition);
                 
                //Submember Name
                Member subMemberName = CreateMember("Name", "inline", "System.String", buildFormData.WorkType.Name, string.Empty);
                memberworkQueueDefinition.SubMember.Add(subMemberName);
                inParamjobActivityFilter.Member.Add(memberworkQueueDefinition);
            }

            //create member MetadataFilter
            Member memberMetadataFilter = new Member();
            memberMetadataFilter = CreateMember("MetaDataFilter", string.Empty, "Agility.Sdk.Model.Activities.MetaDataFilter", string.Empty, string.Empty);
            memberMetadataFilter.SubMember = new MemberCollection();

            //adding inparamjobactivityFilter to parameters
            parameters.Add(inParamjobActivityFilter);

            //create return parameter
            Parameter retParam3 = CreateParameter("ret", string.Empty, string.Empty, "Agility.Sdk.Model.Activities.WorkQueue2", "Return Parameter");
            // The return value maps JobActivitySummaryCollection to the table and
            // NumberOfActivitiesObtained to the session.
            retParam3.Member = new MemberCollection();

            //create Job activity summary member
            Member memberJAS = CreateMember("JobActivitySummaryCollection", "form", "Agility.Sdk.Model.Activities.JobActivitySummary2[]", string.Empty, "tableWorkQueue");
            memberJAS.SubMember = new MemberCollection();

            // With no work-queue columns, the collection member gets no sub-members, so the result
            // is not bound to any table field.
            if (buildFormData != null && buildFormData.WorkQueueColumns != null && buildFormData.WorkQueueColumns.Count > 0)
            {
                Member memberjobActivitySummary = CreateMember("JobActivitySummary", "form", "Agility.Sdk.Model.Activities.JobActivitySummary2", string.Empty, "tableWorkQueue");
                memberjobActivitySummary.SubMember = new MemberCollection();

                //creating Fields member
                Member memberFields = CreateMember("Fields", "form", "Agility.Sdk.Model.Activities.MetaDataField[]", string.Empty, string.Empty);
                memberFields.SubMember = new MemberCollection();

                foreach (WorkQueueColumnIdentity columnIdentity in buildFormData.WorkQueueColumns)
                {
                    // Each selected default column binds a result property path to a
                    // tableWorkQueue field named after the column.
                    if (columnIdentity.UseColumn && columnIdentity.IsDefaultColumn && columnIdentity.UseColumn)
                    {
                        Member memberWorkQueueColumn;

                        // Most columns use their own name as the property path, but these cases
                        // use a different one; for example, DueDate reads DueDateTime and
                        // ProcessName reads Process.Name. NodeName and HelpText are written to
                        // fixed fields that equal their own names anyway.
                        switch (columnIdentity.Name)
                        {
                            case "ActivitySlaStatus":
                                memberWorkQueueColumn = CreateMember("ActivitySlaStatus.ImagePath", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "JobSlaStatus":
                                memberWorkQueueColumn = CreateMember("JobSlaStatus.ImagePath", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "NodeName":
                                memberWorkQueueColumn = CreateMember("ActivityIdentity.ActivityName", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue.NodeName");
                                break;
                            case "ProcessName":
                                memberWorkQueueColumn = CreateMember("Process.Name", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "Version":
                                memberWorkQueueColumn = CreateMember("Process.Version", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "DueDate":
                                memberWorkQueueColumn = CreateMember("DueDateTime", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "ResourceName":
                                memberWorkQueueColumn = CreateMember("Resource.Name", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "CaseReference":
                                memberWorkQueueColumn = CreateMember("AssociatedCase.CaseReference", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                            case "HelpText":
                                memberWorkQueueColumn = CreateMember("Description", "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue.HelpText");
                                break;
                            default:
                                memberWorkQueueColumn = CreateMember(columnIdentity.Name, "form", columnIdentity.ColumnType, string.Empty, "tableWorkQueue." + columnIdentity.Name);
                                break;
                        }
                        memberjobActivitySummary.SubMember.Add(memberWorkQueueColumn);
                        
                    }
                }

                List<WorkQueueColumnIdentity> missingWqColumns = null;
                // Selected non-default columns are matched against the definition's fields instead
                // of being bound by property path.
                missingWqColumns = buildFormData.WorkQueueColumns.FindAll(x => !x.IsDefaultColumn && x.UseColumn);
                if (missingWqColumns != null && missingWqColumns.Count > 0)
                {
                    // One MetaDataField member is added for every field in the definition, in
                    // definition order. Its Value binds to tableWorkQueue plus the column name
                    // when a selected non-default column has the field's name (ignoring case), and
                    // to an empty field otherwise. For example, fields A, B and C with only b
                    // selected give three members bound to empty, tableWorkQueue.b and empty.
                    foreach (WorkQueueDefinitionField workQueueField in GetFieldDetailsForDefinition(buildFormData.WorkType))
                    {
                        //create a member of type form that associates a WorkQueueField to a control.
                        string fieldName = string.Empty;
                        WorkQueueColumnIdentity workQueueCol = missingWqColumns.FirstOrDefault(item => string.Compare(item.Name, workQueueField.Name, StringComparison.OrdinalIgnoreCase) == 0);
                        if (workQueueCol != null)
                        {
                            fieldName = "tableWorkQueue." + workQueueCol.Name;
                        }

                        Member form = CreateMember(string.Empty, "form", "Agility.Sdk.Model.Activities.MetaDataField", string.Empty, string.Empty);
                        form.SubMember = new MemberCollection();
                        Member m1 = CreateMember("Value", "form", "System.Object", string.Empty, fieldName );
                        form.SubMember.Add(m1);
                        memberFields.SubMember.Add(form);
                    }
                }

                // Add the various columns needed.
                // Need the embedded process count for every WQ.
                Member memberAssociatedFile = CreateMember("AssociatedFile", "form", "System.String", string.Empty, "tableWorkQueue.AssociatedFile");
                // These four hidden-value bindings are added on every build that has columns; they
                // supply the values that the takeActivity URL reads.
                memberjobActivitySummary.SubMember.Add(memberAssociatedFile);

                Member memberJobId = CreateMember("ActivityIdentity.JobId", "form", "System.String", string.Empty, "tableWorkQueue.JobId");
                memberjobActivitySummary.SubMember.Add(memberJobId);

                Member memberEpc = CreateMember("ActivityIdentity.EmbeddedProcessCount", "form", "System.String", string.Empty, "tableWorkQueue.Epc");
                memberjobActivitySummary.SubMember.Add(memberEpc);

                Member memberNodeId = CreateMember("ActivityIdentity.NodeId", "form", "System.String", string.Empty, "tableWorkQueue.NodeId");
                memberjobActivitySummary.SubMember.Add(memberNodeId);

                // The Fields member is attached only when the definition contributed at least one
                // field.
                if (memberFields.SubMember.Count > 0)
                {
                    memberjobActivitySummary.SubMember.Add(memberFields);
                }

                memberJAS.SubMember.Add(memberjobActivitySummary);
            }
            
            retParam3.Member.Add(memberJAS);

            // NumberOfActivitiesObtained is written to the session, not to a form control.
            Member numberOfActivitiesObtained = CreateMember("NumberOfActivitiesObtained", "session", "System.Int32", string.Empty, string.Empty);
            retParam3.Member.Add(numberOfActivitiesObtained);
            parameters.Add(retParam3);

            return parameters;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="source"></param>
        /// <param name="field"></param>
        /// <param name="fieldType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private Parameter CreateParameter(string direction, string source, string field, string fieldType, string name)
        {
            // Fills the five given values, sets every other text property to an empty string, and
            // sets Selection to false.
            Parameter parameter = new Parameter();
            parameter.Direction = direction;
            parameter.Source = source;
            parameter.Field = field;
            parameter.DataType = fieldType;
            parameter.Name = name;
            parameter.PrelimDataType = string.Empty;
            parameter.Value = string.Empty;
            parameter.PrelimDataType = string.Empty;
            parameter.SubfieldSource = string.Empty;
            parameter.Subfield = string.Empty;
            parameter.Selection = false;
            return parameter;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="source"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private Member CreateMember(string name, string source, string type, string value, string field)
        {
            // Copies the five arguments onto a new Member; value carries the inline literal and
            // field the form target.
            Member member1 = new Member();
            member1.Name = name;
            member1.Source = source;
            member1.MemberType = type;
            member1.Value = value;
            member1.Field = field;
            return member1;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="workQueueForm"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "This is needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok here")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok for now")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Ok for now")]
        private int AddWorkQueueControlConfigureControlsCell(Form workQueueForm,
                                                             int count)
        {
            // Lays out row 0 with the header cell, which holds the label and the hidden JOB_ID,
            // EPC and NODE_ID controls. It then lays out row 1 with a spacer cell and the refresh
            // cell, and calls AddWorkQueueControlcell for row 2. tabIndex rises by one per control
            // from count, so count 0 leaves 4 for a new refresh button. The method returns
            // AddWorkQueueControlcell's value instead of this running count.
            int tabIndex = count;

            Row VariableAndMessageOutputTableRow1;

            VariableAndMessageOutputTableRow1 = new Row();
            VariableAndMessageOutputTableRow1.DisplayIndex = 0;
            VariableAndMessageOutputTableRow1.Width = 956.5;
            VariableAndMessageOutputTableRow1.Height = 26;

            // Column 0 must already exist (see AddColumnToForm). Row 0 is added only to an empty
            // column, so an existing first row is reused.
            if (workQueueForm.Columns[0].Rows.Count == 0)
            {
                workQueueForm.Columns[0].Rows.Add(VariableAndMessageOutputTableRow1);
            }

            Cell configureActionsCell = new Cell();
            configureActionsCell.Name = "configureActionsCell";

            bool cellFound = false;
            // A cell already named configureActionsCell anywhere in the form is reused, and the
            // size and layout properties below are reapplied to it either way.
            foreach (Cell cell in workQueueForm.GetAllCellControlsInForm())
            {
                if (cell.Name == "configureActionsCell")
                {
                    cellFound = true;
                    configureActionsCell = cell;
                    break;
                }
            }

            configureActionsCell.DisplayIndex = 0;
            configureActionsCell.Height = 26;
            configureActionsCell.Width = 956.5;
            configureActionsCell.MinHeight = 25;
            configureActionsCell.Orientation = (short)CellOrientation.Horizontal;
            configureActionsCell.BackgroundColor = "Transparent";
            configureActionsCell.CellLayout = (short)CellLayout.Flex;

            // An existing label keeps its text and settings. Only a new label gets the localized
            // group title, a colon string and the work type name.
            TouchLabelControl workQueueLabel = (TouchLabelControl)workQueueForm.GetFormControl("labelworkqueue");
            if (workQueueLabel == null)
            {
                workQueueLabel = (TouchLabelControl)CreateTouchLabel(workQueueForm.FormIdentity, Strings.GetString(StringName.TitleWorkQueueGroup));
                workQueueLabel.Name = "labelworkqueue";
                if (buildFormData != null && buildFormData.WorkType != null)
                {
                    workQueueLabel.Text = workQueueLabel.Text + Strings.GetString(StringName.ColonString) + buildFormData.WorkType.Name;
                }
                workQueueLabel.Width = 800;
                workQueueLabel.Height = 25;
                workQueueLabel.Enabled = true;
                workQueueLabel.LabelType = LabelType.noBorderWithColor;
                workQueueLabel.HeadingSize = 1;
            }
            // This check is false for a label found above by name, so an existing label is not
            // added twice.
            if (workQueueForm.GetFormControl("labelworkqueue") == null)
            {
                configureActionsCell.CellControls.Add(workQueueLabel);
            }

            tabIndex = tabIndex + 1;

            // JOB_ID, EPC and NODE_ID are hidden zero-height controls. Fresh instances are created
            // on every run but added only when no control of that name exists, so existing ones
            // keep their properties.
            TouchLabelControl JOB_ID = (TouchLabelControl)CreateTouchLabel(workQueueForm.FormIdentity, string.Empty);
            JOB_ID.Name = "JOB_ID";
            JOB_ID.Width = 10;
            JOB_ID.Height = 0;
            JOB_ID.State = "Hidden";
            JOB_ID.PercentageWidth = 5;
            if (workQueueForm.GetFormControl("JOB_ID") == null)
            {
                configureActionsCell.CellControls.Add(JOB_ID);
            }

            tabIndex = tabIndex + 1;

            TouchTextBoxControl EPC = CreateTouchTextBox(workQueueForm.FormIdentity);
            EPC.Name = "EPC";
            EPC.Label = (TouchLabelControl)CreateTouchLabel(workQueueForm.FormIdentity, string.Empty);
            EPC.Width = 10;
            EPC.Height = 0;
            EPC.State = "Hidden";
            EPC.FieldType = FieldTypesTextBox.Number;
            EPC.PercentageWidth = 5;
            if (workQueueForm.GetFormControl("EPC") == null)
            {
                configureActionsCell.CellControls.Add(EPC);
            }

            tabIndex = tabIndex + 1;

            TouchTextBoxControl NODE_ID = CreateTouchTextBox(workQueueForm.FormIdentity);
            NODE_ID.Name = "NODE_ID";
            NODE_ID.Label = (TouchLabelControl)CreateTouchLabel(workQueueForm.FormIdentity, string.Empty);
            NODE_ID.Width = 10;
            NODE_ID.Height = 0;
            NODE_ID.State = "Hidden";
            NODE_ID.FieldType = FieldTypesTextBox.Number;
            NODE_ID.PercentageWidth = 5;
            if (workQueueForm.GetFormControl("NODE_ID") == null)
            {
                configureActionsCell.CellControls.Add(NODE_ID);
            }

            tabIndex = tabIndex + 1;

            // Add the newly added Cell to the Row in the 1st (and only) Column of the form.
            if (!cellFound)
            {
                // Row 0 is guaranteed by the row check at the top of the method; a reused cell
                // already sits in the form and is not appended again.
                workQueueForm.Columns[0].Rows[0].Cells.Add(configureActionsCell);
            }


            // Row 1 holds a 96 percent spacer cell followed by the 3 percent refresh cell.
            Cell dummyCell = new Cell();
            dummyCell.Name = "refreshCellDummy";

            cellFound = false;
            foreach (Cell cell in workQueueForm.GetAllCellControlsInForm())
            {
                if (cell.Name == "refreshCellDummy")
                {
                    cellFound = true;
                    dummyCell = cell;
                    break;
                }
            }

            dummyCell.PercentageWidth = 96;
            dummyCell.CellLayout = (short)CellLayout.Flex;
            dummyCell.MinHeight = 0;
            dummyCell.Orientation = (short)CellOrientation.Horizontal;
            dummyCell.BackgroundColor = "Transparent";
            dummyCell.Visible = true;

            
            if (!cellFound)
            {
                // Create a new row in the matrix to show our Cell i.e. the actual message output display.
                Row row1 = new Row();
                // The spacer goes into Rows[1], which is the new row only when the column had
                // exactly one row before; the new row's width ends as 956.5.
                row1.DisplayIndex = workQueueForm.Columns[0].Rows.Count;
                row1.Width = workQueueForm.Columns[0].Width - 3.5;
                row1.Height = 168;
                row1.Width = 956.5;
                workQueueForm.Columns[0].Rows.Add(row1);
                workQueueForm.Columns[0].Rows[1].Cells.Add(dummyCell);
            }

            // The display index is taken after any insertion, so a new dummy cell gets 0 and the
            // refresh cell that follows gets 1.
            dummyCell.DisplayIndex = workQueueForm.Columns[0].Rows[1].Cells.Count - 1;

            // Create the Cell that we will use to hold our controls.
            Cell refreshCell = new Cell();
            refreshCell.Name = "refreshIconCell";

            cellFound = false;
            foreach (Cell cell in workQueueForm.GetAllCellControlsInForm())
            {
                if (cell.Name == "refreshIconCell")
                {
                    cellFound = true;
                    refreshCell = cell;
                    break;
                }
            }
            // This index is taken before the refresh cell is added, so a new refresh cell next to
            // a new spacer gets index 1, after the spacer's 0.
            refreshCell.DisplayIndex = workQueueForm.Columns[0].Rows[1].Cells.Count;
            refreshCell.PercentageWidth = 3;
            refreshCell.CellLayout = (short)CellLayout.Flex;
            refreshCell.MinHeight = 0;
            refreshCell.Orientation = (short)CellOrientation.Horizontal;
            refreshCell.BackgroundColor = "Transparent";
            refreshCell.Visible = true;

            // Only a newly created button gets the name, tab index, refresh image and tooltip; an
            // existing button keeps its own settings.
            TouchButtonControl butConfigure = (TouchButtonControl)workQueueForm.GetFormControl("butConfigure");
            if (butConfigure == null)
            {
                butConfigure = CreateTouchButton(workQueueForm.FormIdentity);
                butConfigure.Name = "butConfigure";
                butConfigure.TabIndex = tabIndex;
                butConfigure.Enabled = true;
                butConfigure.PercentageWidth = 100;
                butConfigure.ResizeToFit = true;
                butConfigure.LoadFromStore = true;
                butConfigure.ImagePath = "Refresh.png";
                butConfigure.ToolTip = "Refresh";

            }
            if (butConfigure.FormControlEvents != null)
            {
                foreach (FormEvent formEvent in butConfigure.FormControlEvents)
                {
                    if (formEvent.EventType == FormEventType.Tap)
                    {
                        // Existing clear and getWorkQueue entries on the Tap event are removed
                        // and re-added, so they point at the current identities and clear runs
                        // before reload. This only happens when the button already has events; a
                        // new button gets no click actions here.
                        FormActionSummary findClearAction = formEvent.GetFormAction(clearWorkQueueTable.Identity.Name, clearWorkQueueTable.Identity.ActionType);
                        if (findClearAction != null)
                        {
                            formEvent.Actions.Remove(findClearAction);
                        }
                        if (formEvent.GetFormAction(clearWorkQueueTable.Identity.Name, clearWorkQueueTable.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary()
                            {
                                Identity = clearWorkQueueTable.Identity
                            });
                        }

                        FormActionSummary getWorkQueueClickAction = formEvent.GetFormAction(getWorkQueueEvent.Identity.Name, getWorkQueueEvent.Identity.ActionType);
                        if (getWorkQueueClickAction != null)
                        {
                            formEvent.Actions.Remove(getWorkQueueClickAction);
                        }
                        if (formEvent.GetFormAction(getWorkQueueEvent.Identity.Name, getWorkQueueEvent.Identity.ActionType) == null)
                        {
                            formEvent.Actions.Add(new FormActionSummary()
                            {
                                Identity = getWorkQueueEvent.Identity
                            });
                        }
                    }
                }
            }
            // The button is added only when no butConfigure exists anywhere in the form, so a
            // reused button stays where it is.
            if (workQueueForm.GetFormControl("butConfigure") == null)
            {
                refreshCell.CellControls.Add(butConfigure);
            }

            // Add the newly added Cell to the Row in the 1st (and only) Column of the form.
            if (!cellFound)
            {
                workQueueForm.Columns[0].Rows[1].Cells.Add(refreshCell);
            }

            // Row 2 with the table is built last, and its result replaces the running tab index.
            tabIndex = AddWorkQueueControlcell(workQueueForm);

            return tabIndex;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="workQueueForm"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        private int AddWorkQueueControlcell(Form workQueueForm)
        {
            // Builds row 2 with Cell1, fills a new tableWorkQueue from the column list, merges it
            // with any existing table's columns, and places the new table into Cell1.
            int tabIndex = 0;
            Row VariableAndMessageOutputTableRow;
            VariableAndMessageOutputTableRow = new Row();
            VariableAndMessageOutputTableRow.DisplayIndex = workQueueForm.Columns[0].Rows.Count;
            VariableAndMessageOutputTableRow.Width = 956.5;
            VariableAndMessageOutputTableRow.Height = 325;

            // A third row is added only while the column has at most two rows. After the previous
            // method there are normally two, so the new row becomes index 2, the row Cell1 is
            // placed in below.
            if (workQueueForm.Columns[0].Rows.Count <= 2)
            {
                workQueueForm.Columns[0].Rows.Add(VariableAndMessageOutputTableRow);
            }

            Cell cell = new Cell();
            cell.Name = "Cell1";

            // Cell1 is found by name anywhere in the form and its layout is reapplied; its final
            // height is 382.
            bool cellFound = false;
            foreach (Cell currCell in workQueueForm.GetAllCellControlsInForm())
            {
                if (currCell.Name == "Cell1")
                {
                    cellFound = true;
                    cell = currCell;
                    break;
                }
            }
            cell.DisplayIndex = workQueueForm.Columns[0].Rows[0].Cells.Count;
            cell.Height = workQueueForm.Columns[0].Rows[0].Height;
            cell.MinHeight = 25;
            cell.Width = 956.5;
            cell.Height = 382;
            cell.PercentageWidth = 100;
            cell.Orientation = (short)CellOrientation.Vertical;
            cell.BackgroundColor = "Transparent";
            cell.CellLayout = (short)CellLayout.Flex;

            // Add the newly added Cell to the Row in the 1st (and only) Column of the form.
            if (!cellFound)
            {
                // Rows[2] must exist here; on a fresh form it is the row added by the check above.
                workQueueForm.Columns[0].Rows[2].Cells.Add(cell);
            }

            // A new table is always built. An existing tableWorkQueue only supplies column
            // settings to the merge below.
            TouchTableControl table = CreateTouchTable(workQueueForm.FormIdentity);
            table.Name = "tableWorkQueue";
            table.Columns = new TableControlColumnCollection();
            table.Width = 925;
            table.Height = 700;
            table.AutoFit = true;
            table.Enabled = true;
            table.Style = string.Empty;
            // The tab index goes from 0 to 1 for the table, and that is the value this method
            // returns.
            tabIndex = tabIndex + 1;

            if (buildFormData != null && buildFormData.WorkQueueColumns != null && buildFormData.WorkQueueColumns.Count > 0)
            {
                // Only columns with UseColumn set are counted, so unused columns do not shrink
                // each column's share.
                long columnCount = buildFormData.WorkQueueColumns.LongCount(item => item.UseColumn);
                double percentage;
                //If there are more than 9 columns, we are reducing percentage dynamically to show all columns.
                if (columnCount > 9)
                {
                    // Above nine columns, each column gets a fixed 150, so 12 columns take 1800 in
                    // total rather than sharing 878.
                    percentage = 150;
                }
                else
                {
                    // Integer division: columnCount is long, so 878 / columnCount truncates before
                    // widening to double, e.g. 7 columns give 125, not 125.43. When UseColumn is
                    // false for every entry, columnCount is 0 and the full width is used.
                    percentage = 878 / Math.Max(columnCount, 1);
                }


                // Every used column becomes a visible column with the computed width, and its name
                // decides the kind. Check becomes a radio-button column that redirects to
                // takeActivity, and LockedBy becomes an image column. ProcessName and HelpText
                // become link columns, AlternateSelect takes its own localized caption, and all
                // others use the column's display name.
                foreach (WorkQueueColumnIdentity workQueueCol in buildFormData.WorkQueueColumns)
                {
                    if (workQueueCol.UseColumn)
                    {
                        // Check's caption is the localized Select title, not the column's display
                        // name, and its Redirect points at the takeActivity action by Id, name and
                        // type.
                        if (workQueueCol.Name == DefaultMFPWorkQueueColumn.Check.ToString())
                        {
                            table.Columns.Add(new TableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = Strings.GetString(StringName.TitleSelect),
                                Title = workQueueCol.Name,
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.RadioButton.ToString(),
                                DataSource = "Dynamic",
                                Redirect =
                                {
                                    Id = takeActivityEvent.Identity.Id,
                                    Name = takeActivityEvent.Identity.Name,
                                    ActionType = takeActivityEvent.Identity.ActionType
                                },
                                Visible = true
                            });
                        }
                        else if (workQueueCol.Name == DefaultMFPWorkQueueColumn.LockedBy.ToString())
                        {
                            // LockedBy's data type is Image, while its control type is String.
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = workQueueCol.DisplayName,
                                Title = workQueueCol.Name,
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = TableColumnDataType.Image.ToString(),
                                ControlType = TableColumnControlType.String.ToString(),
                                DataSource = "Dynamic",
                                Visible = true

                            });
                        }
                        else if (workQueueCol.Name == DefaultMFPWorkQueueColumn.ProcessName.ToString())
                        {
                            // ProcessName has no DisplayName and a fixed PercentageWidth of 50,
                            // while Width still takes the computed share.
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Title = workQueueCol.Name,
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                Width = percentage,
                                PercentageWidth = 50,//chang the width to 50 is to formt the link persently in size.
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.Link.ToString(),
                                DataSource = "Dynamic",
                                Visible = true

                            });
                        }
                        else if (workQueueCol.Name == DefaultMFPWorkQueueColumn.HelpText.ToString())
                        {
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Title = workQueueCol.Name,
                                DisplayName = workQueueCol.DisplayName,
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.Link.ToString(),
                                DataSource = "Dynamic",
                                Visible = true

                            });

                        }
                        else if (workQueueCol.Name == DefaultMFPWorkQueueColumn.LastModifiedBy.ToString())
                        {
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = workQueueCol.DisplayName,
                                Title = workQueueCol.Name,
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.String.ToString(),
                                DataSource = "Dynamic",
                                Visible = true

                            });
                        }
                        else if (workQueueCol.Name == DefaultMFPWorkQueueColumn.AlternateSelect.ToString())
                        {
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = Strings.GetString(StringName.TitleAlternateSelect),
                                Title = workQueueCol.Name,
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.String.ToString(),
                                DataSource = "Dynamic",
                                Visible = true
                            });
                        }
                        else if (workQueueCol.Name == DefaultMFPWorkQueueColumn.Status.ToString())
                        {
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = workQueueCol.DisplayName,
                                Title = workQueueCol.Name,
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.String.ToString(),
                                DataSource = "Dynamic",
                                Visible = true
                            });
                        }
                        else
                        {
                            // All other columns derive their data type from the column's
                            // ColumnType through DataTypeConverter.
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = workQueueCol.DisplayName,
                                Title = workQueueCol.Name,
                                Width = percentage,
                                PercentageWidth = percentage,
                                DataType = DataTypeConverter.GetColumnDataType(workQueueCol.ColumnType),
                                ControlType = TableColumnControlType.String.ToString(),
                                DataSource = "Dynamic",
                                Visible = true

                            });
                        }
                    }
                    else
                    {
                        // Of the unused columns, only Currentuser is kept, as a hidden column with
                        // no PercentageWidth; every other unused column is left out.
                        if (workQueueCol.Name == DefaultMFPWorkQueueColumn.Currentuser.ToString())
                        {
                            table.Columns.Add(new TouchTableControlColumn
                            {
                                Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                                DisplayName = workQueueCol.DisplayName,
                                Title = workQueueCol.Name,
                                Width = percentage,
                                DataType = TableColumnDataType.String.ToString(),
                                ControlType = TableColumnControlType.String.ToString(),
                                DataSource = "Dynamic",
                                Visible = false
                            });
                        }
                    }
                }

                // On regeneration, the earlier table's columns are merged into the new list.
                TouchTableControl oldTable = (TouchTableControl)workQueueForm.GetFormControl("tableWorkQueue");
                if (oldTable != null)
                {
                    // The three trailing system columns are dropped first, so they take no part in
                    // the merge and are appended afresh below.
                    oldTable.Columns.RemoveAll(col => col.Title == "AssociatedFile" || col.Title == "Epc" || col.Title == "NodeId");
                    var oldColumns = oldTable.Columns;
                    var newColumns = table.Columns;
                    // The join on Title keeps the old column objects, in old order, for titles
                    // present in both lists, so their existing settings survive. Old titles
                    // missing from the new list are dropped, and an old title that matches two new
                    // columns yields the old column twice. For example, old A, B, C and new B, D,
                    // A give old A, old B, then new D.
                    var both = oldColumns.Join<TableControlColumn, TableControlColumn, string, TableControlColumn>
                                  (
                                    newColumns,
                                    old => old.Title,
                                    new1 => new1.Title,
                                    (old, new1) => old
                                  );


                    var merged = new TableControlColumnCollection();
                    var bothList = both.ToList();

                    foreach (var item in bothList) 
                    { 
                        // JobId, JobState and Version are forced hidden whenever they carry over
                        // from the old table.
                        if (item.Title == "JobId" || item.Title == "JobState" || item.Title == "Version")
                        {
                            item.Visible = false;
                        }
                        merged.Add(item); 
                    }

                    // New titles that are absent from the old table are appended after the kept
                    // ones, in new order. SingleOrDefault throws InvalidOperationException if the
                    // old table holds two columns with the same title as item.
                    foreach (var item in newColumns)
                    {
                        if (oldColumns.SingleOrDefault(col => col.Title == item.Title) == null)
                        {
                            merged.Add(item);
                        }
                    }

                    // The new list is emptied and then replaced by the merged collection.
                    table.Columns.RemoveAll(col => col.Title != null);
                    table.Columns = merged;
                }

                //Add the Associated File first, that helps to find the column index both in the xml regenerated from oob xml and web services xml.
                table.Columns.Add(new TouchTableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = Strings.GetString(StringName.TitleAssociatedFile),
                    Title = "AssociatedFile",
                    Width = 40,
                    DataType = TableColumnDataType.String.ToString(),
                    ControlType = TableColumnControlType.String.ToString(),
                    DataSource = "Dynamic",
                    Visible = false
                });
                // Epc and NodeId follow AssociatedFile as hidden number columns of width 40. All
                // three are added only when columns exist, so a table built from an empty list has
                // no columns at all.
                table.Columns.Add(new TouchTableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = "EmbeddedProcessCount",
                    Title = "Epc",
                    Width = 40,
                    DataType = TableColumnDataType.Number.ToString(),
                    ControlType = TableColumnControlType.String.ToString(),
                    DataSource = "Dynamic",
                    Visible = false
                });

                table.Columns.Add(new TouchTableControlColumn
                {
                    Identity = new TableControlColumnIdentity { Id = BinaryConverter.GenerateGuid() },
                    DisplayName = "Node Id",
                    Title = "NodeId",
                    Width = 40,
                    DataType = TableColumnDataType.Number.ToString(),
                    ControlType = TableColumnControlType.String.ToString(),
                    DataSource = "Dynamic",
                    Visible = false
                });
            }

            // GetFormControl searches the whole form, but removal is attempted only from Cell1.
            FormControl oldMFPTable = workQueueForm.GetFormControl("tableWorkQueue");
            if (oldMFPTable != null)
            {
                cell.CellControls.Remove(oldMFPTable);
            }


            cell.CellControls.Add(table);

            return tabIndex;
        }

    }
}
