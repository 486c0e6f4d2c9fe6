/*
 * Saves a form through the core form service and builds the parameter collections for several form
 * events. SaveFormInternal sets the form's status, default access and identity, bumps the version,
 * syncs the primary mobile or tablet copy, calls the service, and stores the returned identity on
 * the builder. The Retain methods walk an old and a new member tree side by side and copy field
 * mappings from old members onto new ones with the same name, recursing into sub members. The
 * Create methods assemble session, input and return parameters for the init-variable-list, scan
 * VRS profile and terminate-job events. The remaining helpers give default column widths and
 * normalise query and tile settings on a form's controls, each reporting whether it changed
 * anything.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using ParameterTypeEvaluator = DalsaTix.FormsServer.Html.Deployer.Events.ParameterTypeEvaluator;

namespace DalsaTix.Core.Forms
{
    public partial class FormBuilder
    {
        #region " Private Methods "

        private void SaveFormInternal(string sessionId, bool release, Form form)
        {
            SavedForm savedForm = new SavedForm();

            // The check runs before the form's status or identity is touched, so a rejected call
            // leaves the form as it was.
            ArgumentValidator.ValidateForNotNull("form", form);

            // A release save marks the form Assigned; any other save leaves it in Editing.
            if (release)
            {
                form.Status = FormStatus.Assigned;
            }
            else
            {
                form.Status = FormStatus.Editing;
            }

            // This is needed due to an issue with the LCM loading override definition for forms, creation templates don't load it so we have to set them manually here.
            if (form.ResourceAccessTokens == null || form.ResourceAccessTokens.Count == 0)
            {
                // Existing tokens are kept; the default is only applied when the collection is
                // null or empty, and it holds a single entry granting the Everyone group access.
                form.ResourceAccessTokens = SetDefaultResourceAccessToForm();
            }

            // SetFormIdentityIfEmpty always returns a new identity, not only when the id is empty,
            // so the form's identity is replaced on every save. The version then goes up by one
            // per save, for example from 3 to 4.
            form.FormIdentity = SetFormIdentityIfEmpty(form.FormIdentity);
            form.FormIdentity.Version = form.FormIdentity.Version = form.FormIdentity.Version + 1;
            // For these form kinds the tablet copy gets the form's identity, including the version
            // just incremented, so both are saved under one id and version.
            if (form is MFPForm || form is CaptureScanActivityForm || (form is SimpleForm && form.FormType == FormType.MobileTabletForm))
            {
                if (form.TabletForm != null)
                {
                    form.TabletForm.FormIdentity = form.FormIdentity;
                }
            }

            // Only the device chosen as primary is synced; a mobile form on a tablet-primary form,
            // or the reverse, is left untouched.
            if (form.PrimaryForm == FormTargetDevice.Phone && form.MobileForm != null)
            {
                UpdateFormSharedProperties(form, form.MobileForm);
            }

            if (form.PrimaryForm == FormTargetDevice.Tablet && form.TabletForm != null)
            {
                // To sync capture validations, references etc. between Desktop, Mobile/Tablet forms
                UpdateFormSharedProperties(form, form.TabletForm);
            }

            // The using block disposes the channel factory as soon as the single SaveForm call
            // returns or throws.
            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {                
                SaveArtefactOptions saveArtefactOptions = new SaveArtefactOptions();
                saveArtefactOptions.RemoveCaptureSolutionAssociation = false;
                saveArtefactOptions.IsCapturePublish = true;
                savedForm = factory.CreateChannel().SaveForm(sessionId, form, saveArtefactOptions);
            }

            // The identity returned by the service is kept on the builder, not written back to the
            // form, so later callers read the saved identity from FormIdentity.
            FormIdentity = savedForm.FormIdentity;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        private static void RetainMembers(MemberCollection newMembers, MemberCollection oldMembers)
        {
            // Does nothing when either collection is null or empty, which also makes the recursive
            // calls below safe when a sub member list is missing.
            if (newMembers != null && newMembers.Count > 0 && oldMembers != null && oldMembers.Count > 0)
            {
                // if members exist, check if they are the same...
                foreach (Member newMember in newMembers)
                {
                    // Every old member is compared with every new member, so if the old list has
                    // duplicate names, the last matching old member wins.
                    foreach (Member oldMember in oldMembers)
                    {
                        // simple member
                        if (newMember.Name == oldMember.Name && newMember.Name != Constants.InputVariables && newMember.Name != Constants.OutputVariables)
                        {
                            if (oldMember.MemberType != null)
                            {
                                if (ParameterTypeEvaluator.IsSimpleDataType(oldMember.MemberType))
                                {
                                    // An empty old Field does not clear a Field already set on the
                                    // new member.
                                    if (!string.IsNullOrEmpty(oldMember.Field))
                                    {
                                        newMember.Field = oldMember.Field;
                                    }

                                    // The names are equal here, so this test passes whenever the
                                    // shared name is non-empty, and Source is copied even when
                                    // Field was not.
                                    if (!string.IsNullOrEmpty(oldMember.Name))
                                    {
                                        newMember.Source = oldMember.Source;
                                    }
                                }
                                else if (ParameterTypeEvaluator.IsSimpleArrayType(oldMember.MemberType) || ParameterTypeEvaluator.IsComplexArrayType(oldMember.MemberType) || ParameterTypeEvaluator.IsComplexType(oldMember.MemberType))
                                {
                                    // array or complex type, go into submembers
                                    RetainMembers(newMember.SubMember, oldMember.SubMember);
                                }
                            }
                            else if (!string.IsNullOrEmpty(oldMember.Field))
                            {
                                newMember.Field = oldMember.Field;
                                if (!string.IsNullOrEmpty(oldMember.Name))
                                {
                                    newMember.Source = oldMember.Source;
                                }
                            }
                            else if (oldMember.SubMember != null && newMember.SubMember != null)
                            {
                                RetainMembers(newMember.SubMember, oldMember.SubMember);
                            }
                        }
                        else if (newMember.Name == oldMember.Name && (newMember.SubMember != null && oldMember.SubMember != null))
                        {
                            // named submember
                            if (newMember.Name == Constants.InputVariables || newMember.Name == Constants.OutputVariables)
                            {
                                RetainInputOutputVariableMappings(newMember.SubMember, oldMember.SubMember);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Treats each entry as a variable identified by its first sub member, the Id member in the
        /// layout CreateEmptyEventMember builds, and copies the mapping of its sub member named
        /// Value.
        /// </summary>
        private static void RetainInputOutputVariableMappings(MemberCollection newMember, MemberCollection oldMember)
        {
            foreach (Member newInOutVariable in newMember)
            {
                foreach (Member oldInOutVariable in oldMember)
                {
                    // find the member
                    if (newInOutVariable.SubMember != null && newInOutVariable.SubMember.Count > 0 && oldInOutVariable.SubMember != null && oldInOutVariable.SubMember.Count > 0 && newInOutVariable.SubMember[0].Name == oldInOutVariable.SubMember[0].Name && newInOutVariable.SubMember[0].Value == oldInOutVariable.SubMember[0].Value)
                    {
                        // we found the variable, now match the value of it, copy existing for missing...
                        Member newValue = newInOutVariable.SubMember.Where(x => x.Name == Constants.Value).FirstOrDefault();
                        Member oldValue = oldInOutVariable.SubMember.Where(x => x.Name == Constants.Value).FirstOrDefault();

                        // actually found variable match
                        if (oldValue != null && newValue != null)
                        {
                            // When both sides have a Value member, the old one wins on all six
                            // mapping properties, replacing whatever the new member held.
                            newValue.Field = oldValue.Field;
                            newValue.Source = oldValue.Source;
                            newValue.MemberSource = oldValue.MemberSource;
                            newValue.MemberType = oldValue.MemberType;
                            newValue.Value = oldValue.Value;
                            newValue.Selection = oldValue.Selection;
                        }
                        else if (oldValue != null && newValue == null)
                        {
                            // copy over value as it was missing...
                            newInOutVariable.SubMember.Add(oldValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects each member to have at least three submembers: index 0 holds the name and index
        /// 2 holds the parameter whose Field and Selection are copied. Old members with fewer
        /// than three submembers are skipped.
        /// </summary>
        private static void RetainSubMembers(MemberCollection newMembers, MemberCollection oldMembers)
        {
            // news
            foreach (Member newMember in newMembers)
            {
                // A new member with three or fewer sub members, or with an empty name, is skipped.
                // A null newMembers collection is not allowed, but a null oldMembers collection
                // just skips the copy.
                string newName = string.Empty;
                if (newMember.SubMember != null && newMember.SubMember.Count > 2)
                {
                    Member newSubMemberName = newMember.SubMember[0];
                    if (!string.IsNullOrEmpty(newSubMemberName.Value) && !string.IsNullOrEmpty(newSubMemberName.Value))
                    {
                        newName = newSubMemberName.Value;
                        if (oldMembers != null)
                        {
                            // olds
                            foreach (Member oldMember in oldMembers)
                            {
                                string oldName = string.Empty;
                                // Old members with fewer than three sub members are skipped before
                                // index 2 is read.
                                if (oldMember.SubMember == null || oldMember.SubMember.Count < 3)
                                {
                                    continue;
                                }

                                Member oldSubMemberName = oldMember.SubMember[0];
                                if (!string.IsNullOrEmpty(oldSubMemberName.Value) && !string.IsNullOrEmpty(oldSubMemberName.Value))
                                {
                                    // An empty old name leaves oldName empty. Because newName is
                                    // never empty at this point, such an old member cannot match.
                                    oldName = oldSubMemberName.Value;
                                }

                                // Every old member with the same name is applied in turn, so with
                                // duplicate names the last one's Field and Selection remain.
                                if (newName == oldName)
                                {
                                    Member newParameter = newMember.SubMember[2];
                                    Member oldParameter = oldMember.SubMember[2];
                                    newParameter.Field = oldParameter.Field;
                                    newParameter.Selection = oldParameter.Selection;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first member whose name equals paramName, or null. A null collection or a
        /// null paramName always gives null, because members with a null name are skipped.
        /// </summary>
        private static Member GetNamedMember(MemberCollection mem, string paramName)
        {
            if (mem != null)
            {
                foreach (Member m in mem)
                {
                    if (m.Name != null && m.Name == paramName)
                    {
                        return m;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new collection on each call, holding one Allowed/Grant entry for the Everyone
        /// group, so callers can change it without affecting other forms.
        /// </summary>
        protected ResourceAccessCollection SetDefaultResourceAccessToForm()
        {
            ResourceAccessCollection result = new ResourceAccessCollection();
            ResourceIdentity ri = new ResourceIdentity();
            ri.Id = Constants.EveryoneResourceId;
            ri.Name = Constants.EveryoneResourceName;
            ri.ResourceType = ResourceType.Group;

            result.Add(new ResourceAccess() { AccessType = AccessType.Allowed, PermissionType = PermissionType.Grant, ResourceIdentity = ri });
            return result;
        }

        /// <summary>
        /// formIdentity must not be null. Name, Version and Id are copied into a new identity. An
        /// empty or null Id is replaced by a generated GUID.
        /// </summary>
        private FormIdentity SetFormIdentityIfEmpty(FormIdentity formIdentity)
        {
            FormIdentity result = new FormIdentity();
            result.Name = formIdentity.Name;
            result.Version = formIdentity.Version;
            bool automaticallyPopulate = formIdentity.AutomaticallyPopulate;
            // The incoming identity has AutomaticallyPopulate switched off, while the returned
            // copy keeps the original value read just above.
            formIdentity.AutomaticallyPopulate = false;

            if (string.IsNullOrEmpty(formIdentity.Id))
            {
                result.Id = BinaryConverter.GenerateGuid();
            }
            else
            {
                result.Id = formIdentity.Id;
            }

            result.AutomaticallyPopulate = automaticallyPopulate;
            return result;
        }

        /// <summary>
        /// Produces three parameters in this order: the session id input, the process identity
        /// input, and the ProcessInitialization return value, whose members list the init
        /// variables.
        /// </summary>
        private ParameterCollection CreateGetInitVarListEventParameters(JobVariableCollection initVariables, ProcessIdentity processIdentity, bool useVersion, bool scanCNJForm)
        {
            ParameterCollection result = new ParameterCollection();
            Parameter sessionIdParameter =
                CreateEventParameter(Constants.ParameterDirectionIn, "session", Constants.SystemVariablesIdSessionId, Constants.StringType, string.Empty, string.Empty, string.Empty, string.Empty, "sessionId", false);

            result.Add(sessionIdParameter);
            Parameter processIdentityParameter = CreateEventParameter(Constants.ParameterDirectionIn, string.Empty, string.Empty, "Agility.Sdk.Model.Processes.ProcessIdentity", string.Empty, string.Empty, string.Empty, string.Empty, Constants.ProcessIdentity, false);

            processIdentityParameter.Member = CreateProcessIdentityMember(processIdentity, useVersion);
            result.Add(processIdentityParameter);

            Parameter returnParameter = CreateEventParameter(Constants.ParameterDirectionReturn, string.Empty, string.Empty, "Agility.Sdk.Model.Processes.ProcessInitialization", string.Empty, string.Empty, string.Empty, string.Empty, Constants.DefaultMemberDisplayName, false);

            result.Add(returnParameter);

            MemberCollection memberCollection = new MemberCollection();
            Member inputVariables = CreateInputParametersMember();

            // The return parameter's members are replaced only when there is at least one init
            // variable; with none, it keeps whatever CreateEventParameter gave it.
            if (initVariables != null && initVariables.Count > 0)
            {
                foreach (JobVariable jv in initVariables)
                {
                    // Excluded variables still get an empty placeholder, so the sub member count
                    // always equals the variable count. For example, three variables with the
                    // middle one excluded give three entries, the middle one empty.
                    if (IncludeVariable(jv, scanCNJForm))
                    {
                        // Scan forms append InitVarPostfix to the id used for the process side;
                        // other forms use the variable id as it is.
                        string proesId = scanCNJForm ? jv.Id + InitVarPostfix : jv.Id;
                        Member member = null;

                        if (scanCNJForm)
                        {
                            member = CreateEventMember(jv.Id, proesId);
                        }
                        else
                        {
                            // The compound flag matters only on this path, because IncludeVariable
                            // already drops both compound work-queue types for scan forms.
                            bool isCompoundVariable = jv.VariableType == (VariableType)KnownVariableTypes.CompoundWorkQueues || jv.VariableType == (VariableType)KnownVariableTypes.CompoundWorkQueueVariables;
                            member = CreateEventMember(jv.Id, jv.VariableType, proesId, isCompoundVariable);
                        }

                        inputVariables.SubMember.Add(member);
                    }
                    else
                    {
                        Member memberEvent = CreateEmptyEventMember();
                        inputVariables.SubMember.Add(memberEvent);
                    }
                }

                memberCollection.Add(inputVariables);
                returnParameter.Member = memberCollection;
            }

            return result;
        }

        /// <summary>
        /// The parameters are added in the order session id, profile identity input, profile return
        /// value.
        /// </summary>
        private ParameterCollection CreateGetScanVrsProfileParameters()
        {
            ParameterCollection result = new ParameterCollection();
            Parameter sessionIdParameter = CreateSessionIdParameter();
            Parameter inputParameter = CreateGetScanVrsProfileInputsParameter();

            Parameter returnParameter = CreateGetScanVrsProfileReturnParameter();
            result.Add(sessionIdParameter);
            result.Add(inputParameter);
            result.Add(returnParameter);

            return result;
        }

        private Parameter CreateGetScanVrsProfileInputsParameter()
        {
            // Only DataType, Name and Member are specific to this event; the direction set here is
            // the same one the common factory already set.
            Parameter parameter = CreateInputParameterCommon();
            parameter.DataType = "Agility.Sdk.Model.Capture.Scanning.ScanVrsProfileIdentity";
            parameter.Direction = Constants.ParameterDirectionIn;
            parameter.Name = "profileIdentity";
            parameter.Member = CreateProfileIdentityMember();

            return parameter;
        }

        /// <summary>
        /// Returns a new input parameter on each call with empty source, field and value and
        /// nothing selected. DataType, Name and Member are left for the caller to set.
        /// </summary>
        private Parameter CreateInputParameterCommon()
        {
            return new Parameter
            {
                Direction = Constants.ParameterDirectionIn,
                Source = string.Empty,
                Field = string.Empty,
                Value = string.Empty,
                Selection = false
            };
        }

        /// <summary>
        /// This event has only the session id and the job identity input; unlike the other
        /// builders, it adds no return parameter.
        /// </summary>
        private ParameterCollection CreateTerminateJobEventParameters()
        {
            ParameterCollection result = new ParameterCollection();
            Parameter sessionParameter = CreateSessionIdParameter();
            result.Add(sessionParameter);
            Parameter inputParameter = CreateInputParameterCommon();
            inputParameter.DataType = "Agility.Sdk.Model.Jobs.JobIdentity";
            inputParameter.Direction = Constants.ParameterDirectionIn;
            inputParameter.Name = "jobIdentity";
            inputParameter.Member = CreateJobIdentityMember();
            result.Add(inputParameter);
            return result;
        }

        /// <summary>
        /// Returns the ScanVrsProfile result under the default member display name, with its
        /// members mapped to the profile fields below.
        /// </summary>
        private Parameter CreateGetScanVrsProfileReturnParameter()
        {
            return new Parameter
            {
                Direction = Constants.ParameterDirectionReturn,
                Source = string.Empty,
                Field = string.Empty,
                DataType = "Agility.Sdk.Model.Capture.Scanning.ScanVrsProfile",
                Name = Constants.DefaultMemberDisplayName,
                Value = string.Empty,
                Selection = false,
                Member = CreateGetScanVrsProfileReturnParameterMembers()
            };
        }

        /// <summary>
        /// Member names and the profile fields they read do not always match: Duplex reads SideMode
        /// and ResultPixelType reads ColorMode. The four members are always added in this fixed
        /// order.
        /// </summary>
        private MemberCollection CreateGetScanVrsProfileReturnParameterMembers()
        {
            MemberCollection results = new MemberCollection();

            Member pageSize = CreateBasicMember();
            pageSize.Name = "PaperSize";
            pageSize.MemberType = "System.Int16";
            pageSize.Field = "PaperSize";

            Member duplex = CreateBasicMember();
            duplex.Name = "Duplex";
            duplex.MemberType = "System.Int16";
            duplex.Field = "SideMode";

            Member resolution = CreateBasicMember();
            resolution.Name = "Resolution";
            resolution.MemberType = "System.Int32";
            resolution.Field = "Resolution";

            Member resultPixelType = CreateBasicMember();
            resultPixelType.Name = "ResultPixelType";
            resultPixelType.MemberType = "System.Int16";
            resultPixelType.Field = "ColorMode";

            results.Add(pageSize);
            results.Add(duplex);
            results.Add(resolution);
            results.Add(resultPixelType);

            return results;
        }

        /// <summary>
        /// Inline attachment, MIME inline attachment and inline XML types are always excluded. Scan
        /// forms also exclude both compound work-queue types and the ScannedEventUsed variable,
        /// whose id is compared case-insensitively; other forms also array, XML, complex and record
        /// types.
        /// </summary>
        private bool IncludeVariable(JobVariable variable, bool scanCNJForm)
        {
            // A scan-form variable of array or record type is still included, because only the
            // non-scan path excludes those types. A non-scan variable named ScannedEventUsed is
            // included too, unless its type is excluded.
            bool shouldInclude = false;

            if (scanCNJForm)
            {
                if (variable.VariableType != (VariableType)KnownVariableTypes.MimeInlineAttachment && variable.VariableType != (VariableType)KnownVariableTypes.InlineAttachment &&
                    variable.VariableType != (VariableType)KnownVariableTypes.InlineXml && variable.VariableType != (VariableType)KnownVariableTypes.CompoundWorkQueues &&
                    variable.VariableType != (VariableType)KnownVariableTypes.CompoundWorkQueueVariables && !string.Equals(variable.Id, CoreScanActivityConstants.ScannedEventUsed, StringComparison.OrdinalIgnoreCase))
                {
                    shouldInclude = true;
                }
            }
            else
            {
                if (variable.VariableType != (VariableType)KnownVariableTypes.MimeInlineAttachment && variable.VariableType != (VariableType)KnownVariableTypes.InlineAttachment && variable.VariableType != (VariableType)KnownVariableTypes.InlineXml
                    && variable.VariableType != VariableType.ArrayVariableType && variable.VariableType != VariableType.XmlVariableType
                    && variable.VariableType != VariableType.ComplexVariableType && variable.VariableType != VariableType.RecordVariableType)
                {
                    shouldInclude = true;
                }
            }

            return shouldInclude;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        private Member CreateEmptyEventMember()
        {
            // Builds a placeholder with an Id sub member at index 0 with an empty value, and a
            // Value sub member with an empty field. RetainInputOutputVariableMappings relies on
            // this layout when it matches variables.
            Member retval = new Member { MemberType = CoreExceptionStrings.INPUT_VARIABLE_TYPE };
            Member id = new Member();
            id.Name = Constants.Id;
            id.Source = Constants.InlineSource;
            id.Value = string.Empty;
            id.MemberType = Constants.StringType;
            id.Selection = false;
            retval.SubMember.Add(id);
            Member value = new Member();
            value.Name = Constants.Value;
            value.Source = Constants.InlineSource;
            value.MemberType = Constants.ObjectType;
            value.Field = string.Empty;
            value.Selection = false;
            retval.SubMember.Add(value);
            return retval;
        }

        /// <summary>
        /// Unknown names, including null, fall to the default of 100, the same width as Actions.
        /// Priority, Version and both SLA status columns take the builder's CellHeight value
        /// instead of a fixed width.
        /// </summary>
        private double GetWorkTypeColumnDefaultWidth(string workTypeName)
        {
            switch (workTypeName)
            {
                case Constants.NodeName:
                case Constants.JobState:
                case Constants.JobId:
                case Constants.DueDate:
                case Constants.ResourceName:
                case Constants.CaseReference:
                case Constants.ProcessName:
                    return 200;
                case Constants.HelpText:
                case Constants.CustomData:
                    return 300;
                case Constants.Priority:
                case Constants.Version:
                case Constants.JobSLAStatus:
                case Constants.ActivitySLAStatus:
                    return CellHeight;
                case Constants.Actions:
                    return 100d;
                default:
                    return 100;
            }
        }

        /// <summary>
        /// Works like the work-type widths: 200 for the listed text columns, 300 for supporting
        /// info, CellHeight for the compact numeric and status columns, and 100 for everything
        /// else.
        /// </summary>
        private double GetJobListColumnDefaultWidth(string jobTypeName)
        {
            switch (jobTypeName)
            {
                case Constants.ProcessName:
                case Constants.Status:
                case Constants.CreationTime:
                case Constants.JobID:
                case Constants.Owner:
                case Constants.Creator:
                case Constants.CompletionTime:
                case Constants.ExpectedDuration:
                case Constants.CaseReference:
                    return 200;
                case Constants.SuportingInfo:
                    return 300;
                case Constants.JobSLA:
                case Constants.Score:
                case Constants.Version:
                case Constants.Priority:
                case Constants.StatePercentage:
                    return CellHeight;
                case Constants.State:
                case Constants.Actions:
                case Constants.Type:
                    return 100;
                default:
                    return 100;
            }
        }

        /// <summary>
        /// Returns true whenever any control shows search, even if its display type already had the
        /// value assigned. Work queue and workload controls read ShowSearchOption, while job list
        /// controls read ShowSearch.
        /// </summary>
        private bool InternalUpdateQueryDisplayType(Form form)
        {
            bool retval = false;

            foreach (WorkQueueControl workQueueControl in form.GetFormControlsBasedOnType(FormControlType.WorkQueueControl))
            {
                if (workQueueControl.ShowSearchOption)
                {
                    // The query editor flag picks the layout: shown means Expanded, hidden means
                    // Classic.
                    workQueueControl.QueryDisplayType = workQueueControl.ShowQueryEditor ? QueryDisplayType.Expanded : QueryDisplayType.Classic;
                    retval = true;
                }
            }

            foreach (WorkloadControl workLoadControl in form.GetFormControlsBasedOnType(FormControlType.WorkloadControl))
            {
                if (workLoadControl.ShowSearchOption)
                {
                    workLoadControl.QueryDisplayType = workLoadControl.ShowQueryEditor ? QueryDisplayType.Expanded : QueryDisplayType.Classic;
                    retval = true;
                }
            }

            foreach (JobListControl jobListControl in form.GetFormControlsBasedOnType(FormControlType.JobSearchControl))
            {
                if (jobListControl.ShowSearch)
                {
                    jobListControl.QueryDisplayType = jobListControl.ShowQueryEditor ? QueryDisplayType.Expanded : QueryDisplayType.Classic;
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// Turns the query editor off on controls whose search is hidden, and returns true only
        /// when a flag actually changed. It touches only controls with search hidden, while
        /// InternalUpdateQueryDisplayType touches only those with search shown, so the two can run
        /// in either order.
        /// </summary>
        private bool InternalUpdateShowQueryEditor(Form form)
        {
            bool retval = false;

            foreach (WorkQueueControl workQueueControl in form.GetFormControlsBasedOnType(FormControlType.WorkQueueControl))
            {
                if (workQueueControl.ShowSearchOption == false && workQueueControl.ShowQueryEditor)
                {
                    workQueueControl.ShowQueryEditor = false;
                    retval = true;
                }
            }

            foreach (WorkloadControl workLoadControl in form.GetFormControlsBasedOnType(FormControlType.WorkloadControl))
            {
                if (workLoadControl.ShowSearchOption == false && workLoadControl.ShowQueryEditor)
                {
                    workLoadControl.ShowQueryEditor = false;
                    retval = true;
                }
            }

            foreach (JobListControl jobListControl in form.GetFormControlsBasedOnType(FormControlType.JobSearchControl))
            {
                if (jobListControl.ShowSearch == false && jobListControl.ShowQueryEditor)
                {
                    jobListControl.ShowQueryEditor = false;
                    retval = true;
                }
            }

            return retval;
        }

        private bool InternalUpdateTileControlRefreshInterval(Form form)
        {
            bool hasChanged = false;

            // Non-touch forms adjust their TileEvent controls; touch forms adjust their
            // TouchTileEvent controls through the TileControl base type.
            if (form.TouchEnabled == false)
            {
                FormControlCollection formControlCollection = form.GetFormControlsBasedOnType(FormControlType.TileEvent);
                if (formControlCollection != null && formControlCollection.Count > 0)
                {
                    foreach (TileControl tileControl in formControlCollection)
                    {
                        // Only positive intervals are scaled. Each call multiplies them again, so
                        // running this twice on one form scales them twice.
                        if (tileControl.RefreshInterval > 0)
                        {
                            // Convert.ToInt16 throws OverflowException when the scaled interval is
                            // above 32767.
                            tileControl.RefreshInterval = Convert.ToInt16(tileControl.RefreshInterval * Constants.SecondsInMiniute);
                            hasChanged = true;
                        }
                    }
                }
            }
            else
            {
                foreach (TouchTileControl tileControl in form.GetFormControlsBasedOnType(FormControlType.TouchTileEvent))
                {
                    if (((TileControl)tileControl).RefreshInterval > 0)
                    {
                        ((TileControl)tileControl).RefreshInterval = Convert.ToInt16(((TileControl)tileControl).RefreshInterval * Constants.SecondsInMiniute);
                        hasChanged = true;
                    }
                }
            }

            return hasChanged;
        }

        #endregion
    }
}
