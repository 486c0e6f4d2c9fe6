using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Base class for capture form builders.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        #region Protected Methods

        /// <summary>
        /// Method creates the cancel action (called on document deletion) associated with a CaptureControl.
        /// </summary>
        /// <param name="formControl">The form control created from the FieldGroup.</param>
        /// <returns>DotNetAction with a predefined cancel activity operation.</returns>
        protected DotNetAction CreateCancelActivityAction(FormControl formControl)
        {
            // Validate the parameter list.
            ArgumentValidator.ValidateForNotNull("captureControl", formControl);

            // Create the list of languages.
            EventLanguage eventLanguage = new EventLanguage();
            // A single language with id "Default" is attached to the action.
            eventLanguage.Id = "Default";
            eventLanguage.Language = "Default";

            DotNetAction formAction = new DotNetAction { Languages = new EventLanguageCollection() };
            formAction.Languages.Add(eventLanguage);

            // Set the identity of the form action.
            formAction.Identity.Id = BinaryConverter.GenerateGuid();
            formAction.Identity.Name = "cancelactivity";
            formAction.Identity.ActionType = FormActionType.DotNet;

            // Configure the .Net method.
            formAction.Method = new Method();
            formAction.Method.Name = "CancelActivity";
            formAction.Method.AssemblyFilePath = "TaldeRo.Sdk.dll";
            formAction.Method.AssemblyLoadType = "File";
            formAction.Method.AssemblyName = "TaldeRo.Sdk.dll";
            formAction.Method.ClassName = "TaldeRo.Sdk.ActivityService";
            // DupMethodNoSpecified must be set as well, or DupMethodNo is treated as not given.
            formAction.Method.DupMethodNo = 1;
            formAction.Method.DupMethodNoSpecified = true;
            formAction.Method.Parameters = this.CreateCancelActivityActionParameters();

            // Set the exclude from variables flag.
            formAction.ExcludeFromVariablesDeployedForm = true;

            // return the new FormAction
            return formAction;
        }

        /// <summary>
        /// Creates the parameters needed to perform the form action to cancel an activity
        /// </summary>
        /// <returns>Collection of parameters to cancel an activity when deleting a document</returns>
        protected ParameterCollection CreateCancelActivityActionParameters()
        {
            ParameterCollection parameters = new ParameterCollection();
            Parameter sessionIdParameter = this.CreateSessionIdParameter();
            Parameter jobActivityIdentityParameter = this.CreateJobActivityIdentityParameter();

            // Parameters are added in this order: session id first, then job activity identity.
            parameters.Add(sessionIdParameter);
            parameters.Add(jobActivityIdentityParameter);
            return parameters;
        }

        /// <summary>
        ///  Create the process identity parameter
        /// </summary>
        /// <param name="currentProcessIdentity">
        /// Current process identity.
        /// </param>
        /// <param name="useProcessInfo">
        /// A flag that indicates whether to use the given process info. If set to false the process info will be left empty.
        /// </param>
        /// <param name="useVersion">
        /// A flag that indicates whether to use the given version. If set to false the version will always be latest
        /// </param>
        /// <returns>
        /// The parameter that represents the serialized version of the process identity
        /// </returns>
        protected Parameter CreateProcessIdentityParameter(
            ProcessIdentity currentProcessIdentity,
            bool useProcessInfo,
            bool useVersion)
        {
            // The identity is validated even when useProcessInfo is false and its values are not
            // read.
            ArgumentValidator.ValidateForNotNull("currentProcessIdentity", currentProcessIdentity);

            // When process info is not used, the identity is sent with an empty id and name and
            // version 0.0.
            string processId = string.Empty;
            string processVersion = "0.0";
            string processName = string.Empty;
            if (useProcessInfo)
            {
                processId = currentProcessIdentity.Id;
                // The invariant culture keeps the decimal point as '.' whatever the server locale
                // is. For example, 2.5 is written as "2.5" and not as "2,5". Version 0.0 is also
                // used when useVersion is false.
                processVersion = useVersion ? 
                    currentProcessIdentity.Version.ToString(CultureInfo.InvariantCulture) : "0.0";
                processName = currentProcessIdentity.Name;
            }

            Parameter processParameters = new Parameter
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "Agility.Sdk.Model.Processes.ProcessIdentity",
                Name = "processIdentity",
                Value = string.Empty,
                Selection = false,
                Member = new MemberCollection()
            };

            // Create the parameters associated with the ProcessIdentity structure
            Member processId1 = this.CreateBasicMember();
            processId1.Name = "Id";
            processId1.Source = "inline";
            processId1.Field = string.Empty;
            processId1.Value = processId;
            processParameters.Member.Add(processId1);

            // Create the parameters associated with the ProcessIdentity structure
            Member version = this.CreateBasicMember();
            version.Name = "Version";
            version.Source = "inline";
            // The version is given an explicit Double member type. The id and name keep the type
            // set by CreateBasicMember.
            version.MemberType = "System.Double";
            version.Field = string.Empty;
            version.Value = processVersion;
            processParameters.Member.Add(version);

            // Create the parameters associated with the ProcessIdentity structure
            Member processName1 = this.CreateBasicMember();
            processName1.Name = "Name";
            processName1.Source = "inline";
            processName1.Field = string.Empty;
            processName1.Value = processName;
            processParameters.Member.Add(processName1);

            return processParameters;
        }

        /// <summary>
        /// Create the available volume parameter
        /// </summary>
        /// <returns>The parameter</returns>
        protected Parameter CreateAvailableVolumeParameter()
        {
            Parameter param = new Parameter
            {
                Direction = "in",
                Source = "formvariable",
                Field = AvailableVolume,
                DataType = "System.String",
                Name = "availableVolume",
                Value = null,
                Selection = false
            };
            return param;
        }

        /// <summary>
        /// Method creates the JobActivityIdentity parameter.
        /// </summary>
        /// <returns>The parameter.</returns>
        protected Parameter CreateJobActivityIdentityParameter()
        {
            Parameter param = new Parameter
            {
                Direction = "in",
                Source = string.Empty,
                Field = string.Empty,
                DataType = "Agility.Sdk.Model.Activities.JobActivityIdentity",
                Name = "jobActivityIdentity",
                Value = string.Empty,
                Selection = false,
                Member = this.CreateJobActivityIdentityMembers()
            };

            return param;
        }

        /// <summary>
        /// Creates the members associated with the JobActivityIdentity parameter
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        protected MemberCollection CreateJobActivityIdentityMembers()
        {
            MemberCollection members = new MemberCollection();

            Member nodeIdMember = this.CreateBasicMember();
            nodeIdMember.Name = "NodeId";
            nodeIdMember.Field = NodeId;
            // NodeId and EmbeddedProcessCount are declared as Int16. JobId and ActivityName keep
            // the default type from CreateBasicMember.
            nodeIdMember.MemberType = "System.Int16";
            members.Add(nodeIdMember);

            Member embeddedProcessCountMember = this.CreateBasicMember();
            embeddedProcessCountMember.Name = "EmbeddedProcessCount";
            embeddedProcessCountMember.Field = Epc;
            embeddedProcessCountMember.MemberType = "System.Int16";
            members.Add(embeddedProcessCountMember);

            Member jobIdMember = this.CreateBasicMember();
            jobIdMember.Name = "JobId";
            jobIdMember.Field = JobId;
            members.Add(jobIdMember);

            Member activityNameMember = this.CreateBasicMember();
            activityNameMember.Name = "ActivityName";
            activityNameMember.Field = ActivityName;
            members.Add(activityNameMember);

            return members;
        }

        /// <summary>
        /// Gets the first capture control in a form.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>The captureControl, null if not found</returns>
        protected FormControl GetCaptureControl(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            // TextInput is the fallback for form types not listed below. In that case the first
            // plain text input control is returned, not a capture control.
            FormControlType captureControlType = FormControlType.TextInput;
            switch (form.FormType)
            {
                case FormType.CaptureTextVerification:
                case FormType.ExceptionCaptureTextVerification:
                    captureControlType = FormControlType.TextCaptureControl;
                    break;
                case FormType.CaptureComboBoxVerification:
                case FormType.ExceptionCaptureComboBoxVerification:
                    captureControlType = FormControlType.ComboBoxCaptureControl;
                    break;
                case FormType.CaptureCheckBoxVerification:
                case FormType.ExceptionCaptureCheckBoxVeritification:
                    captureControlType = FormControlType.CheckBoxCaptureControl;
                    break;
                case FormType.Capture:
                    captureControlType = FormControlType.CaptureControl;
                    break;
                case FormType.CustomCapture:
                case FormType.ExceptionCustomCapture:
                    captureControlType = FormControlType.TableCaptureControl;
                    break;
            }

            // When a form holds several controls of the same type, only the first one found by
            // GetAllControlsOfForm is returned. The result is null when there is none.
            FormControl captureControl =
                form.GetAllControlsOfForm().FirstOrDefault(x => x.ControlType == captureControlType);
            return captureControl;
        }

        /// <summary>
        /// Updates the old capture form action.
        /// </summary>
        /// <param name="formActionName">Name of the form action.</param>
        /// <param name="form">The form.</param>
        /// <param name="formEventType">Type of the form event.</param>
        /// <param name="removeGetPostBatchEditUpdates">if set to
        /// <c>true</c> then remove the GetPostBatchEditUpdates action.</param>
        protected void UpdateOldCaptureFormAction(string formActionName, Form form, FormEventType formEventType, bool removeGetPostBatchEditUpdates)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            FormAction oldFormAction = form.GetFormAction(formActionName, FormActionType.DotNet);
            FormAction newFormAction = new FormAction();
            // When the form has no action with this name, nothing is rebuilt and the form is left
            // untouched.
            if (oldFormAction != null)
            {
                FormControl captureControl = this.GetCaptureControl(form);
                if (formEventType == FormEventType.ChangeDocumentType)
                {
                    newFormAction = this.CreateChangeDocumentTypeAction(captureControl, this.GetCommonInfo(form));
                }
                else if (formEventType == FormEventType.RotatePages)
                {
                    newFormAction = this.CreateRotatePagesAction(captureControl, this.GetCommonInfo(form));
                }
                else if (formEventType == FormEventType.GetPrecisionUpdates)
                {
                    newFormAction = this.CreateCaptureTableInterpolateAction(captureControl, this.GetCommonInfo(form));
                }

                // The rebuilt action keeps the old identity, so event summaries that point at the
                // old action id now resolve to the new one. Without this, the replaced action
                // would become orphaned from its events.
                newFormAction.Identity = oldFormAction.Identity;
                // The action is replaced in place rather than removed and re-added, so its
                // position in the form's action list is kept.
                form.Actions.Replace(oldFormAction, newFormAction);

                // Only the event summary is removed. The GetPostBatchEditUpdatesAction form action
                // itself stays on the form, so other events can still reference it.
                if (removeGetPostBatchEditUpdates)
                {
                    // Remove the GetPostBatchEditUpdates action summary from the capture control event, but keep the form action
                    FormEvent completeEvent = captureControl.FormControlEvents.FirstOrDefault(x => x.EventType == formEventType);
                    FormAction getPostBatchEditUpdatesFormAction = form.GetFormAction("GetPostBatchEditUpdatesAction", FormActionType.DotNet);
                    if (getPostBatchEditUpdatesFormAction != null && completeEvent != null)
                    {
                        // Summaries are matched by action id, not by name.
                        FormActionSummary summary = completeEvent.Actions.FirstOrDefault(x => x.Identity.Id == getPostBatchEditUpdatesFormAction.Identity.Id);
                        completeEvent.Actions.Remove(summary);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the field name for changed and regenerated fields.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="fieldGroups">The field groups.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        protected bool CheckIfFieldNameAlreadyExistsInForm(Form form, FieldGroupCollection fieldGroups)
        {
            FormControlCollection formControlsInForm = form.GetAllControlsOfForm();
            // Flattens the fields of all groups into one sequence. The query is lazy, so the
            // lookup at the same-name check runs it again over the same groups.
            IEnumerable<CaptureField> fieldsInCapture = fieldGroups.SelectMany(
                fieldGroup => fieldGroup.Fields, (fieldGroup, field) => field);

            foreach (CaptureField field in fieldsInCapture)
            {
                RegenerationFieldStatus regenerationFieldStatus = GetRegenerationFieldStatus(field, form);

                // If the field is added, or the only change is renaming of field both name and datatype
                if (regenerationFieldStatus == RegenerationFieldStatus.Added ||
                    regenerationFieldStatus == RegenerationFieldStatus.RenamedAndTypeChanged)
                {
                    // If any control has the same name as the new capture field name, return error
                    if (formControlsInForm
                        .Where(x => !CaptureFormBuilder.IsCaptureControl(x.ControlType))
                        .FirstOrDefault(x => x.Name == field.Name) != null)
                    {
                        // The method stops at the first clash, so at most one error is added per
                        // call.
                        this.RegenerateFormsResult.Errors.Add(Strings.GetString(StringName.RFErrorFieldAlreadyExists, field.Name));
                        return true;
                    }

                    // Even if new control has same name as existing control, allow if, the existing control is marked for removal
                    // This can happen when a field is deleted and added back again with same name.
                    IEnumerable<FormControl> captureControls = formControlsInForm.Where(control => CaptureFormBuilder.IsCaptureControl(control.ControlType));
                    // A clash only counts when another capture control already carries this name
                    // under a different id. A control whose id matches the field is that field's
                    // own control, so keeping its name is not a clash. Both the name and the id
                    // comparisons are ordinal and case-sensitive.
                    FormControl captureControlWithSameNameAndDifferentId = captureControls.FirstOrDefault(
                        captureControl => string.CompareOrdinal(captureControl.Name, field.Name) == 0 &&
                            string.CompareOrdinal(captureControl.Id, field.Identity.Id) != 0);
                    if (captureControlWithSameNameAndDifferentId != null)
                    {
                        // Finds the capture field that owns the clashing control, so its own
                        // regeneration status decides whether the name is about to be freed.
                        CaptureField sameNameField = fieldsInCapture.FirstOrDefault(x => x.Identity.Id == captureControlWithSameNameAndDifferentId.Id);
                        RegenerationFieldStatus fieldRegenerationStatus = GetRegenerationFieldStatus(sameNameField, form);
                        // The name may be reused only when the field holding it is being removed,
                        // or is itself being renamed away. Any other status means two controls
                        // would end up with the same name, so the check stops and returns true at
                        // the first clash.
                        switch (fieldRegenerationStatus)
                        {
                            case RegenerationFieldStatus.Removed:
                            case RegenerationFieldStatus.RenamedAndTypeChanged:
                                break;
                            default:
                                this.RegenerateFormsResult.Errors.Add(Strings.GetString(StringName.RFErrorFieldAlreadyExists, field.Name));
                                return true;
                        }
                    }
                }

                // If the field is a tableField, search for the column in respective TableCaptureControl
                if (field.FieldType == CaptureFieldType.Table)
                {
                    if (this.CheckIfColumnNameAlreadyExistsInTableControl(
                        field as TableField,
                        regenerationFieldStatus,
                        (TableCaptureControl)formControlsInForm.FirstOrDefault(x => x.Id == field.Identity.Id)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the rendering properties of the existing control in the form to the new control
        /// </summary>
        /// <param name="newControl">The new form control, generated from CaptureFieldGroups and CaptureFieldGroupBuilders</param>
        /// <param name="existingControl">The existing form control</param>
        protected void CopySharedPropertiesForCaptureControl(FormControl newControl, FormControl existingControl)
        {
            ArgumentValidator.ValidateForNotNull("newControl", newControl);

            // With no existing control there is nothing to copy, and the new control keeps its
            // generated properties.
            if (existingControl == null)
            {
                return;
            }

            //if capturecontrol (commonstyle!)
            //or new control is capturecontrol
            if (existingControl.ControlType == FormControlType.CaptureControl ||
                newControl.ControlType == FormControlType.CaptureControl)
            {
                return;
            }

            // These base properties are copied for every other control type before the
            // type-specific properties are copied.
            newControl.ToolTip = existingControl.ToolTip;
            newControl.SecurityToken = existingControl.SecurityToken;
            newControl.TabIndex = existingControl.TabIndex;
            newControl.StyleSource = existingControl.StyleSource;
            newControl.ControlLayout = existingControl.ControlLayout;
            newControl.Width = existingControl.Width;
            newControl.Margin = existingControl.Margin;                
            newControl.MinWidth = existingControl.MinWidth;
            
            // CommonProperties reads the shared rendering values from the existing control,
            // whatever its concrete type is.
            var commonProperties = new CommonProperties(existingControl);

            if (newControl is TextFieldCaptureControl)
            {
                var control = (newControl as TextFieldCaptureControl);
                control.ReadOnly = commonProperties.ReadOnly;
                // A null font on the existing control keeps the new control's own font instead of
                // clearing it.
                control.Font = commonProperties.Font != null ? commonProperties.Font : control.Font;
                control.ShowLabel = commonProperties.ShowLabel;
                // Label settings are copied only when the label is shown. A hidden label keeps its
                // generated font, width, style and position.
                if (control.ShowLabel)
                {
                    control.Label.Font = commonProperties.LabelFont;
                    control.Label.Width = commonProperties.LabelWidth;
                    control.Label.StyleSource = commonProperties.LabelStyleSource;
                    control.LabelPosition = commonProperties.LabelPosition;
                }
                control.ShowMiniViewer = commonProperties.ShowMiniViewer;
                // Mini-viewer size and position are copied only when the viewer is shown.
                if (control.ShowMiniViewer)
                {
                    control.MiniViewerHeight = commonProperties.MiniViewerHeight;
                    control.MiniViewerWidth = commonProperties.MiniViewerWidth;
                    control.MiniViewerPosition = commonProperties.MiniViewerPosition;
                }                
            }
            else if (newControl is ComboBoxCaptureControl)
            {
                var control = (newControl as ComboBoxCaptureControl);
                control.ReadOnly = commonProperties.ReadOnly;
                control.Font = commonProperties.Font != null ? commonProperties.Font : control.Font;
                control.ShowLabel = commonProperties.ShowLabel;
                if (control.ShowLabel)
                {
                    control.Label.Font = commonProperties.LabelFont;
                    control.Label.Width = commonProperties.LabelWidth;
                    control.Label.StyleSource = commonProperties.LabelStyleSource;
                    control.LabelPosition = commonProperties.LabelPosition;
                }
                control.ShowMiniViewer = commonProperties.ShowMiniViewer;
                if (control.ShowMiniViewer)
                {
                    control.MiniViewerHeight = commonProperties.MiniViewerHeight;
                    control.MiniViewerWidth = commonProperties.MiniViewerWidth;
                    control.MiniViewerPosition = commonProperties.MiniViewerPosition;
                }                
            }
            else if (newControl is CheckBoxCaptureControl)
            {
                var control = (newControl as CheckBoxCaptureControl);
                control.ReadOnly = commonProperties.ReadOnly;
                control.Font = commonProperties.Font != null ? commonProperties.Font : control.Font;
                control.ShowLabel = commonProperties.ShowLabel;
                if (control.ShowLabel)
                {
                    control.Label.Font = commonProperties.LabelFont;
                    control.Label.Width = commonProperties.LabelWidth;
                    control.Label.StyleSource = commonProperties.LabelStyleSource;
                    control.LabelPosition = commonProperties.LabelPosition;
                }
                control.ShowMiniViewer = commonProperties.ShowMiniViewer;
                if (control.ShowMiniViewer)
                {
                    control.MiniViewerHeight = commonProperties.MiniViewerHeight;
                    control.MiniViewerWidth = commonProperties.MiniViewerWidth;
                    control.MiniViewerPosition = commonProperties.MiniViewerPosition;
                }                
            }
        }

        /// <summary>
        /// Update the control name to new name if the field is added or regenerated with a new name
        /// </summary>
        /// <param name="field">Field generated from CaptureFieldGroupBuilder</param>
        /// <param name="form">Existing form</param>
        /// <param name="newControl">The new form control, geneated from the field</param>
        /// <param name="existingControl">Existing form control in the form mapped to the field</param>
        /// <param name="isVerification">Is verification form</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "needed")]
        protected void UpdateControlNameAndActions(CaptureField field, Form form, FormControl newControl, FormControl existingControl, bool isVerification = false)
        {
            // Any other status leaves the generated name in place.
            switch (this.GetRegenerationFieldStatus(field, form))
            {
                case RegenerationFieldStatus.Added:
                    {
                        newControl.Name = field.Name;
                        break;
                    }

                case RegenerationFieldStatus.RenamedAndTypeChanged:
                    {
                        // A rename also repoints form actions from the old control to the renamed
                        // one, which needs the existing control.
                        newControl.Name = field.Name;
                        this.UpdateFormActionsForFieldRenaming(form, existingControl, newControl, isVerification);
                        break;
                    }

                case RegenerationFieldStatus.TypeChanged:
                    {
                        // When only the type changes, the control keeps the existing name, so
                        // references by name keep working.
                        newControl.Name = existingControl.Name;
                        break;
                    }
            }
        }

        /// <summary>
        /// Removes the event mappings in the normal form actions (not the verification form actions).
        /// If field is renamed, update event mappings in normal form action to the new control id.
        /// </summary>
        /// <param name="formActions">Normal form actions</param>
        /// <param name="fieldStatus">Field regeneration status</param>
        /// <param name="existingControlName">Existing control name</param>
        /// <param name="existingControlId">Existing control id</param>
        /// <param name="newControlName">New control name (only used in case of renaming)</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "needed")]
        protected void ClearControlMappingsInNormalFormActions(
            IEnumerable<FormAction> formActions,
            RegenerationFieldStatus fieldStatus,
            string existingControlName,
            string existingControlId,
            string newControlName = null)
        {
            // This overload passes false and null for the two extra arguments of the full
            // overload.
            this.ClearControlMappingsInNormalFormActions(formActions, fieldStatus, existingControlName, existingControlId, false, null, newControlName);
        }

        /// <summary>
        /// Removes the verification capture form actions for a given capture control
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="control">Control for which the verification actions to be removed</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "needed")]
        protected void RemoveVerificationCaptureFormActions(Form form, FormControl control)
        {
            // Removing the verification event mappings to the corresponding capture control is
            // handled at the time of removal of edit mode event
            if (control is TextFieldCaptureControl ||
                control is ComboBoxCaptureControl ||
                control is CheckBoxCaptureControl)
            {
                // Remove VerifyField action
                FormAction verifyFieldAction = form.GetFormAction(control.Name + "VerifyField", FormActionType.DotNet);
                if (verifyFieldAction != null)
                {
                    // Removes the action and updates the control events that refer to it.
                    form.RemoveFormActionAndUpdateFormControlEvents(verifyFieldAction);
                }

                // Remove getpostvalidationupdate action
                FormAction getPostValidationUpdateAction = form.GetFormAction(control.Name + "GetPostValidationUpdatesAction", FormActionType.DotNet);
                if (getPostValidationUpdateAction != null)
                {
                    form.RemoveFormActionAndUpdateFormControlEvents(getPostValidationUpdateAction);
                }
            }
        }
        #endregion
    }
}
