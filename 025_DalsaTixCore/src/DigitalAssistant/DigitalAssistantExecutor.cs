/*
 * Runs a digital-assistant rule against a live activity. It collects the rule's mapped input
 * values from the job, then the case, then server variables, and evaluates the business rule on
 * the core server with those values and the activity's runtime users. It then acts on the
 * decision-table row the rule returns. A matching row either reassigns the live activity to
 * another user, or completes the pending activity on behalf of a resource, with output variables
 * filled from rule outputs and job, case or server variables. ExecuteDigitalAssistantRule must run
 * first because it sets LiveActivity, which every helper reads, and each service call opens its
 * own channel factory inside a using block.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Activities;
using DataObjectProcessor = DalsaTix.Core.Model.Variables.DataObjectProcessor;
using Strings = Agility.Common.Strings;

namespace DalsaTix.Core.DigitalAssistant
{
    /// <summary>
    /// Per-call state lives in LiveActivity, which each ExecuteDigitalAssistantRule call overwrites
    /// and the private helpers read, so overlapping calls on one instance would share it.
    /// </summary>
    public class DigitalAssistantExecutor
    {
        /// <summary>
        /// Set at the start of ExecuteDigitalAssistantRule; helpers take job, sub-job, node,
        /// process id and version from it.
        /// </summary>
        private LiveActivity LiveActivity { get; set; }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        public bool ExecuteDigitalAssistantRule(DigitalAssistantRuleData ruleData, LiveActivity liveActivity)
        {
            // Only ruleData is checked here; liveActivity is used unchecked from the next lines
            // on.
            ArgumentValidator.ValidateForNotNull("ruleData", ruleData);

            bool successfully = true;
            LiveActivity = liveActivity;
            var completeData = new JobActivityOutput();
            // Recorded before the rule is fetched and evaluated, so the start time covers the
            // whole run, including any retries in EvaluateBusinessRule.
            completeData.DigitalAssistantActivitySettings.StartTime = DateTime.Now;
            // this is the actual # of users for the activity
            var users = new ActivityProcessor().GetActivityRuntimeUsers(liveActivity);
            // first get business rule
            BusinessRule businessRule;
            // The same identity is used to fetch the rule here and to evaluate it in each pass of
            // EvaluateBusinessRule.
            var businessRuleid = new BusinessRuleIdentity
                                     {
                                         Id = ruleData.DigitalAssistantRuleId,
                                         ProcessId = ruleData.ProcessId,
                                         Version = 0,
                                     };
            using (var clientForuBusinessRule = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                var channeluBusinessRule = clientForuBusinessRule.CreateChannel();
                businessRule = channeluBusinessRule.GetBusinessRule(GlobalSettings.SystemSessionId, businessRuleid, false);
            }

            var processSummary = new ProcessSummary();
            var processId = new ProcessIdentity {Id = LiveActivity.Identity.ProcessId, Version = LiveActivity.Identity.ProcessVersion};
            processSummary.Identity = processId;
            VariableCollection jobVariables = null;
            VariableCollection caseVariables = null;
            VariableCollection servervariables = null;
            // All three collections start null and are filled by reference. caseVariables stays
            // null when every mapped input is found among the job variables, and servervariables
            // stays null unless some input is found in neither the job nor the case.
            RetrieveMappedVariableValues(ref jobVariables, ref caseVariables, ref servervariables, ruleData);
            BusinessRuleOutputCollection businessRuleOutputs = null;
            // Returns the matched decision-table row, or null. businessRuleOutputs receives the
            // outputs of the last evaluation pass, and those outputs feed the output-variable
            // values further down.
            DigitalAssistantRuleDataConfiguration targetResource = EvaluateBusinessRule(users, businessRuleid,
                                                                                              jobVariables, caseVariables,
                                                                                              servervariables, businessRule, ruleData, ref businessRuleOutputs);

            // Null here means the rule gave row 0, evaluation produced no outputs, or the retries
            // ended without an accepted row.
            if (targetResource != null)
            {
                try
                {
                    // A row with a reassignment user was already acted on inside
                    // EvaluateBusinessRule by replacing the activity's resources, so completion
                    // happens only when ReassignToUser is empty.
                    if (string.IsNullOrEmpty(targetResource.ReassignToUser.Id))
                    {
                        // Fixed default resource, replaced by the row's on-behalf-of user when one
                        // is set; EvaluateBusinessRule has already validated that user.
                        string resourceId = "7DF43CCDF24611D2804B00104B71BD10";
                        if (!string.IsNullOrEmpty(targetResource.OnBehalfOfUser.Id))
                        {
                            resourceId = targetResource.OnBehalfOfUser.Id;
                        }

                        using (
                            var activityChannelFactory = CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory
                                ())
                        {
                            var activityChannel = activityChannelFactory.CreateChannel();

                            JobActivityIdentity jobActivityId = LiveActivity.Identity;
                            completeData.DigitalAssistantActivitySettings.CompletedByDigitalAssistant = true;
                            completeData.DigitalAssistantActivitySettings.OnBehalfOfResource =
                                new ResourceIdentity { Id = resourceId };
                            // Get output variables of the activity
                            VariableCollection activityOutputVariables = new VariableCollection();
                            // If the mapping was saved against the live activity's own process
                            // version, the output variables come from the mapping's list, with
                            // only id and type set and no values. Otherwise the current output
                            // definition for this node is read from the process service.
                            if (ruleData.VariableMapping.ProcessIdentity.Version == LiveActivity.Version)
                            {
                                if (ruleData.VariableMapping.ActivityOutputVariables.Count > 0)
                                {
                                    foreach (var outVar in ruleData.VariableMapping.ActivityOutputVariables)
                                    {
                                        var v = new Variable();
                                        v.Identity = new VariableIdentity { Id = outVar.VarId };
                                        v.VariableType = outVar.VariableType;
                                        activityOutputVariables.AddUniqueVariable(v);
                                    }
                                }
                            }
                            else
                            {
                                activityOutputVariables = GetActivityOutputVariables();
                            }
                            // Fills values in place: mapped variables take rule outputs, and the
                            // rest fall back to job, case, then server values.
                            PopulateValuesForOutputVariables(businessRuleOutputs, ruleData.VariableMapping.OutputVariableMappings,
                                                             ref activityOutputVariables, jobVariables, caseVariables,
                                                             servervariables);
                            completeData.OutputVariables = activityOutputVariables;

                            // completeData carries the start time, the completed-by-assistant
                            // flag, the on-behalf-of resource and the populated output variables.
                            activityChannel.PendingActivityComplete(GlobalSettings.SystemSessionId, jobActivityId,
                                                                    completeData, DataFormat.Default);
                            successfully = false;
                        }
                    }
                }
                catch (UserException nauEx)
                {
                    if (!ExceptionHandler.IsNormalSystemError(nauEx.ErrorCode, true))
                        ExceptionHandler.ProcessException(nauEx);
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.ProcessException(ex);
                }
            }

            return successfully;
        }

        /// <summary>
        /// Works in up to three stages. For example, with input sources A in the job, B in the case
        /// and C in neither: the first pass collects B and C, so case variables are loaded; the
        /// second pass collects only C, so just C is fetched from the server service.
        /// </summary>
        private void RetrieveMappedVariableValues(ref VariableCollection jobVariables, ref VariableCollection caseVariables, ref VariableCollection servervariables, DigitalAssistantRuleData ruleData)
        {
            // Holds the ids of sources not yet resolved; it is rebuilt for the second pass.
            VariableIdentityCollection caseVariableIds = new VariableIdentityCollection();
            using (var jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                var jobChannel = jobChannelFactory.CreateChannel();
                // The sub-job's variables are preferred when there is a sub-job, while
                // GetCaseVariables always looks up the case by the main job id.
                var jobId = string.IsNullOrEmpty(LiveActivity.Identity.SubJobId) ? LiveActivity.Identity.JobId : LiveActivity.Identity.SubJobId;
                jobVariables = jobChannel.GetJobVariables(GlobalSettings.SystemSessionId, new JobIdentity { Id = jobId }, DataFormat.Default, false);
                foreach (VariableMapping variableMapping in ruleData.VariableMapping.InputVariableMappings)
                {
                    // Mappings without a source id are skipped in both passes and in the input
                    // building in EvaluateBusinessRule.
                    if (variableMapping.SourceVariable.Identity != null && !string.IsNullOrEmpty(variableMapping.SourceVariable.Identity.Id))
                    {
                        Variable jobObjectVariable = jobVariables.Find(var => var.Identity.Id == variableMapping.SourceVariable.Identity.Id);
                        if (jobObjectVariable == null)
                        {
                            // A source that is not a direct job variable may still resolve through
                            // a data-object mapping; only if both lookups fail does the case need
                            // loading.
                            jobObjectVariable = DataObjectProcessor.GetMappedDataObjectVariable(jobVariables, variableMapping);
                            if (jobObjectVariable == null)
                            {
                                caseVariableIds.Add(new VariableIdentity { Id = variableMapping.SourceVariable.Identity.Id });
                            }
                        }
                    }
                }
            }

            if (caseVariableIds.Count > 0)
            {
                caseVariables = GetCaseVariables();
                // Reset so that it keeps only ids missing from both the job and the case.
                caseVariableIds = new VariableIdentityCollection();
                foreach (VariableMapping variableMapping in ruleData.VariableMapping.InputVariableMappings)
                {
                    if (variableMapping.SourceVariable.Identity != null && !string.IsNullOrEmpty(variableMapping.SourceVariable.Identity.Id))
                    {
                        Variable jobObjectVariable = jobVariables.Find(var => var.Identity.Id == variableMapping.SourceVariable.Identity.Id);
                        if (jobObjectVariable == null)
                        {
                            Variable caseObjectVariable = caseVariables.Find(var => var.Identity.Id == variableMapping.SourceVariable.Identity.Id);
                            if (caseObjectVariable == null)
                            {
                                caseObjectVariable = DataObjectProcessor.GetMappedDataObjectVariable(caseVariables, variableMapping);
                                if (caseObjectVariable == null)
                                {
                                    caseVariableIds.Add(new VariableIdentity { Id = variableMapping.SourceVariable.Identity.Id });
                                }
                            }
                        }
                    }
                }
                if (caseVariableIds.Count > 0)
                {
                    servervariables = new VariableCollection();
                    foreach (VariableIdentity varId in caseVariableIds)
                    {
                        // Each stub carries only an id; the return of GetServerVariablesValues is
                        // not used, and the values are read from this same collection later.
                        servervariables.Add(new Variable { Identity = { Id = varId.Id } });
                    }
                    using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var serverChannel = serverChannelFactory.CreateChannel();
                        serverChannel.GetServerVariablesValues(GlobalSettings.SystemSessionId, servervariables);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty collection, never null, when the job has no case or its case id is the
        /// job's own id; otherwise it returns that case job's variables.
        /// </summary>
        private VariableCollection GetCaseVariables()
        {
            var casevariables = new VariableCollection();
            using (var jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                var jobChannel = jobChannelFactory.CreateChannel();
                CaseIdentity CaseId = jobChannel.GetCaseIdForJob(GlobalSettings.SystemSessionId,
                                          new JobIdentity {Id = LiveActivity.Identity.JobId});

                // A case id that matches the job id, ignoring case, is skipped, so a job that is
                // its own case yields an empty collection rather than its own variables again.
                if (CaseId != null && !string.IsNullOrEmpty(CaseId.CaseId) &&
                    string.Compare(CaseId.CaseId, LiveActivity.Identity.JobId, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    casevariables = jobChannel.GetJobVariables(GlobalSettings.SystemSessionId, new JobIdentity { Id = CaseId.CaseId }, DataFormat.Default, false);
                    // Guards against a null service result, so callers can call Find without a
                    // null check.
                    casevariables = (casevariables == null ? new VariableCollection() : casevariables);
                }
            }
            return casevariables;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private DigitalAssistantRuleDataConfiguration EvaluateBusinessRule(ResourceIdentityCollection usableResources, BusinessRuleIdentity businessRuleIdentity, VariableCollection jobVariables, VariableCollection caseVariables, VariableCollection servervariables, BusinessRule businessRule, DigitalAssistantRuleData ruleData, ref BusinessRuleOutputCollection outputs)
        {
            var inputs = new BusinessRuleInputCollection();
            DigitalAssistantRuleDataConfiguration resource = null;
            bool successful = true;

            foreach (var param in businessRule.ReleaseRuleData.Inputs)
            {
                // These two parameters are not filled from variable mappings: the usable-resources
                // one is set from usableResources just below, and ONBEHALFOF is given no input
                // here.
                if (param.Name != "ONBEHALFOF" && param.Name != "Usbres1247F70C509943ED86087FDF8406D06C")
                {
                    VariableMapping variableMapping = ruleData.VariableMapping.InputVariableMappings.Find(mapping => mapping.TargetVariable.Identity.Id == param.Name);
                    // A parameter gets an input only when some input mapping targets its name and
                    // has a source id. GetBusinessRuleInput may return an input with no name or
                    // value when the source is found nowhere, and that input is still added.
                    if (variableMapping != null && variableMapping.SourceVariable.Identity.Id != null)
                    {
                        var ruleInput = GetBusinessRuleInput(variableMapping, jobVariables, caseVariables, servervariables);
                        inputs.Add(ruleInput);
                    }
                }
                if (param.Name == "Usbres1247F70C509943ED86087FDF8406D06C")
                {
                    var ruleInput = new BusinessRuleInput();
                    ruleInput.Name = "Usbres1247F70C509943ED86087FDF8406D06C";
                    ruleInput.Type = SimpleVariableType.VariableTypeString;
                    ruleInput.Value = GetUsableResourcesAsString(usableResources);
                    inputs.Add(ruleInput);
                }
            }

            int rowNumber = 0;
            while (successful)
            {
                // Passes the previous outputs in, so if evaluation throws, the outputs argument
                // comes back unchanged; on the first pass that is null, which ends the loop.
                outputs = EvaluateBusinessRule(businessRuleIdentity, inputs, outputs);
                if (outputs != null)
                {
                    // The row number is read with the invariant culture from a named output; a
                    // null value converts to 0, which ends the loop with no row.
                    rowNumber = Convert.ToInt32(outputs.Find(output => output.Name == "Exeres8B85205EDE8D4F799C27B483224B3D63").Value, CultureInfo.InvariantCulture);
                    if (rowNumber > 0)
                    {
                        // Positive row numbers are matched against the RowNumber of the decision
                        // table's configurations.
                        resource = businessRule.ReleaseRuleData.DecisionTableData.DigitalAssistantRuleDataConfigurationCollection.Find(data => data.RowNumber == rowNumber);
                        if (!string.IsNullOrEmpty(resource.ReassignToUser.Id))
                        {
                            var reassignResource = new ResourceIdentity { Id = resource.ReassignToUser.Id };
                            try
                            {
                                using (var jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                                {
                                    var jobChannel = jobChannelFactory.CreateChannel();
                                    JobActivityIdentity jobActivityId = LiveActivity.Identity;
                                    var res = new ResourceIdentityCollection();
                                    res.Add(reassignResource);
                                    // A fresh settings object marks the identity as reassigned by
                                    // the assistant and carries the row's on-behalf-of user to the
                                    // job service.
                                    jobActivityId.DigitalAssistantActivitySettings = new DigitalAssistantActivitySettings();
                                    jobActivityId.DigitalAssistantActivitySettings.IsReassignedByDigitalAssistant = true;
                                    jobActivityId.DigitalAssistantActivitySettings.OnBehalfOfResource = resource.OnBehalfOfUser;
                                    jobChannel.ReplaceLiveActivityResources(GlobalSettings.SystemSessionId, jobActivityId, res);
                                }
                                // The reassignment went through, so the loop stops and this row is
                                // returned.
                                successful = false;
                            }
                            catch
                            {
                                resource = null;
                                var usableResourcesInput = inputs.Find(input => input.Name == "Usbres1247F70C509943ED86087FDF8406D06C");
                                var indexToRemove = usableResources.FindIndex(res => res.Id == reassignResource.Id);
                                usableResources.RemoveAt(indexToRemove);
                                usableResourcesInput.Value = GetUsableResourcesAsString(usableResources);
                            }
                        }
                        else
                        {
                            // Same default resource as in ExecuteDigitalAssistantRule; the default
                            // itself is not validated.
                            string resourceId = "7DF43CCDF24611D2804B00104B71BD10";
                            if (!string.IsNullOrEmpty(resource.OnBehalfOfUser.Id))
                            {
                                resourceId = resource.OnBehalfOfUser.Id;
                                var validator = new ActivityProcessor();
                                try
                                {
                                    // The on-behalf-of user is validated before the row is
                                    // accepted; success ends the loop.
                                    validator.ValidateUsableUserResource(new ResourceIdentity { Id = resourceId }, null, true);
                                    successful = false;
                                }
                                catch (UserException ex)
                                {
                                    // Only these three error codes lead to dropping the user and
                                    // re-evaluating; any other UserException propagates to
                                    // ExecuteDigitalAssistantRule.
                                    if ((int)ex.ErrorCode == -2147199785 || (int)ex.ErrorCode == -2147198861 || (int)ex.ErrorCode == -2147198862)
                                    {
                                        resource = null;
                                        var usableResourcesInput = inputs.Find(input => input.Name == "Usbres1247F70C509943ED86087FDF8406D06C");
                                        var indexToRemove = usableResources.FindIndex(res => res.Id == resourceId);
                                        usableResources.RemoveAt(indexToRemove);
                                        usableResourcesInput.Value = GetUsableResourcesAsString(usableResources);
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }
                            else
                            {
                                // No on-behalf-of user: the row is accepted and completion uses
                                // the default resource.
                                successful = false;
                            }
                        }
                    }
                    else
                    {
                        // Row 0 means no decision-table row matched, so the loop ends and the
                        // current resource is returned.
                        successful = false;
                    }
                }
                else
                {
                    successful = false;
                }
            }

            return resource;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
        private BusinessRuleOutputCollection EvaluateBusinessRule(BusinessRuleIdentity businessRuleIdentity, BusinessRuleInputCollection inputs, BusinessRuleOutputCollection outputs)
        {
            try
            {
                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverChannel = serverChannelFactory.CreateChannel();
                    outputs = serverChannel.EvaluateBusinessRule(GlobalSettings.SystemSessionId, businessRuleIdentity, inputs, true, DataFormat.Default, true);
                }
            }
            catch (System.Exception ex)
            {
                var noteText = Strings.GetString(StringName.sErrorFormattingMessage, ex.Message);
                // The note goes to the main job id, not the sub-job, and to the live activity's
                // process version.
                AddJobNote(new JobIdentity { Id = LiveActivity.Identity.JobId }, noteText);
                var identity = new ProcessIdentity();
                identity.Id = LiveActivity.ProcessId;
                identity.Version = LiveActivity.Version;
                AddProcessNote(identity, noteText);
            }
            return outputs;
        }

        /// <summary>
        /// Adds a job note with a fixed note type id through the job service.
        /// </summary>
        private void AddJobNote(JobIdentity jobIdentity, string noteText)
        {
            using (var jobChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                var jobChannel = jobChannelFactory.CreateChannel();
                var noteInfo = new NoteInfo();
                noteInfo.NoteText = noteText;
                noteInfo.TypeId = "BFA2271830084C368E1DFB83418D464E";
                jobChannel.AddJobNote(GlobalSettings.SystemSessionId, jobIdentity, noteInfo, false);
            }
        }

        /// <summary>
        /// Adds a note to the process with a fixed creator resource id; only processNote is passed
        /// to the service.
        /// </summary>
        private void AddProcessNote(ProcessIdentity processIdentity, string noteText)
        {
            using (var processserviceclient = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                var processserviceclientchannel = processserviceclient.CreateChannel();
                var processNote = new ProcessNote { Creator = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" }, Notes = noteText };
                var noteInfo = new NoteInfo();
                noteInfo.NoteText = noteText;
                noteInfo.TypeId = "BFA2271830084C368E1DFB83418D464E";
                processserviceclientchannel.AddProcessNote(GlobalSettings.SystemSessionId, processIdentity, processNote);
            }
        }

        /// <summary>
        /// Looks for the source in the job variables, directly then through a data-object mapping,
        /// then in the case variables the same way, then among the server variables. It relies on
        /// RetrieveMappedVariableValues having loaded case variables whenever a source is missing
        /// from the job, and server variables whenever it is missing from both. Object-typed
        /// variables are turned into a string value by DataObjectProcessor.
        /// </summary>
        private BusinessRuleInput GetBusinessRuleInput(VariableMapping variableMapping, VariableCollection jobVariables, VariableCollection caseVariables, VariableCollection serverVariables)
        {
            var ruleInput = new BusinessRuleInput();
            var variable = jobVariables.Find(var => var.Identity.Id == variableMapping.SourceVariable.Identity.Id);
            if (variable == null)
            {
                variable = DataObjectProcessor.GetMappedDataObjectVariable(jobVariables, variableMapping);
            }
            if (variable != null)
            {
                if ((SimpleVariableType)variable.VariableType == SimpleVariableType.VariableTypeObject)
                {
                    var dataObject = new DataObjectProcessor();
                    ruleInput.Value = dataObject.ProcessDataObjectVariableForSyncJob(variableMapping.SourceVariable.Identity, variable).Value;
                    // The data-object result is passed to the rule as a string, whatever the
                    // object holds.
                    ruleInput.Type = SimpleVariableType.VariableTypeString;
                }
                else
                {
                    ruleInput.Value = variable.Value;
                    ruleInput.Type = (SimpleVariableType)variable.VariableType;
                }
                ruleInput.Name = variableMapping.TargetVariable.Identity.Id;
            }
            else
            {
                var caseVariable = caseVariables.Find(var => var.Identity.Id == variableMapping.SourceVariable.Identity.Id);
                if (caseVariable == null)
                {
                    caseVariable = DataObjectProcessor.GetMappedDataObjectVariable(caseVariables, variableMapping);
                }
                if (caseVariable != null)
                {
                    if ((SimpleVariableType)caseVariable.VariableType == SimpleVariableType.VariableTypeObject)
                    {
                        var dataObject = new DataObjectProcessor();
                        ruleInput.Value = dataObject.ProcessDataObjectVariableForSyncJob(variableMapping.SourceVariable.Identity, caseVariable).Value;
                        ruleInput.Type = SimpleVariableType.VariableTypeString;
                    }
                    else
                    {
                        ruleInput.Value = caseVariable.Value;
                        ruleInput.Type = (SimpleVariableType)caseVariable.VariableType;
                    }
                    // This overrides the type set just above, so every case-sourced input reaches
                    // the rule typed as string.
                    ruleInput.Type = SimpleVariableType.VariableTypeString;
                    ruleInput.Name = variableMapping.TargetVariable.Identity.Id;
                }
                else
                {
                    var serverVariable = serverVariables.Find(var => var.Identity.Id == variableMapping.SourceVariable.Identity.Id);
                    // Server variables are matched by id only, with no data-object mapping; if
                    // none matches, the input is returned with no name or value.
                    if (serverVariable != null)
                    {
                        ruleInput.Value = serverVariable.Value;
                        ruleInput.Type = (SimpleVariableType)serverVariable.VariableType;
                        ruleInput.Name = variableMapping.TargetVariable.Identity.Id;
                    }
                }
            }
            return ruleInput;
        }

        /// <summary>
        /// Joins resource ids with commas and trims the trailing one; for example, ids A and B give
        /// "A,B". An empty collection gives an empty string.
        /// </summary>
        private string GetUsableResourcesAsString(ResourceIdentityCollection resourceIdentities)
        {
            string usableResource = string.Empty;

            if (resourceIdentities.Count > 0)
            {
                foreach (ResourceIdentity resource in resourceIdentities)
                {
                    usableResource = usableResource + resource.Id + ",";
                }
                usableResource = usableResource.Substring(0, usableResource.Length - 1);
            }
            return usableResource;
        }

        /// <summary>
        /// Reads the output-variable definition of this node in the live activity's process
        /// version; used when the mapping's saved version differs.
        /// </summary>
        private VariableCollection GetActivityOutputVariables()
        {
            using (var processChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                var activityIdentity = new ProcessActivityIdentity();
                activityIdentity.NodeId = LiveActivity.Identity.NodeId;
                activityIdentity.ProcessId = LiveActivity.ProcessId;
                activityIdentity.Version = LiveActivity.Version;

                var processChannel = processChannelFactory.CreateChannel();
                return processChannel.GetOutputVariablesForActivity(GlobalSettings.SystemSessionId, activityIdentity);
            }
        }

        /// <summary>
        /// First, each output mapping with a source id copies the named rule output into the
        /// matching output variable. Then every output variable left over takes its value from the
        /// job, then the case, then the server variables already fetched. Any still unresolved are
        /// fetched from the server in one call and copied back by id.
        /// </summary>
        private void PopulateValuesForOutputVariables(BusinessRuleOutputCollection businessRuleOutputs, VariableMappingCollection outputVariableMappings, ref VariableCollection outputVariables, VariableCollection jobVariables, VariableCollection caseVariables, VariableCollection serverVariables)
        {
            VariableCollection populatedVariables = new VariableCollection();
            VariableCollection serverVariableIds = new VariableCollection();
            foreach (var mapping in outputVariableMappings)
            {
                if (mapping.SourceVariable.Identity.Id != null)
                {
                    Variable var = outputVariables.Find(outputVariable => outputVariable.Identity.Id == mapping.SourceVariable.Identity.Id);
                    // For output mappings the source is the activity output variable and the
                    // target is the rule output name, the reverse of input mappings, where the
                    // target is the rule input name.
                    var.Value = businessRuleOutputs.Find(ruleOutput => ruleOutput.Name == mapping.TargetVariable.Identity.Id).Value;
                    populatedVariables.Add(var);
                }
            }

            foreach (var outputVar in outputVariables)
            {
                // Variables filled from rule outputs keep those values and are not overwritten by
                // job, case or server values.
                if (populatedVariables.Find(var => var.Identity.Id == outputVar.Identity.Id) == null)
                {
                    var jobVar = jobVariables.Find(jobVariable => jobVariable.Identity.Id == outputVar.Identity.Id);
                    if (jobVar != null)
                    {
                        outputVar.Value = jobVar.Value;
                        continue;
                    }
                    // Case variables are loaded here only if input resolution never needed them.
                    // The reload replaces only this method's parameter, not the caller's
                    // collection.
                    if (caseVariables == null)
                    {
                        caseVariables = GetCaseVariables();
                    }
                    var caseVar = caseVariables.Find(caseVariable => caseVariable.Identity.Id == outputVar.Identity.Id);
                    if (caseVar != null)
                    {
                        outputVar.Value = caseVar.Value;
                        continue;
                    }
                    Variable serverVar = null;
                    if (serverVariables != null)
                    {
                        serverVar = serverVariables.Find(var => var.Identity.Id == outputVar.Identity.Id);
                    }
                    if (serverVar != null)
                    {
                        outputVar.Value = serverVar.Value;
                        continue;
                    }
                    // The output variable itself is queued, so the server call below fills a
                    // collection whose values are then copied across by id.
                    serverVariableIds.AddUniqueVariable(outputVar);
                }
            }

            if (serverVariableIds.Count > 0)
            {
                using (var serverChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverChannel = serverChannelFactory.CreateChannel();
                    serverChannel.GetServerVariablesValues(GlobalSettings.SystemSessionId, serverVariableIds);
                }

                foreach (var var in serverVariableIds)
                {
                    // Each fetched value is copied back to the output variable with the same id.
                    outputVariables.Find(outVar => outVar.Identity.Id == var.Identity.Id).Value = var.Value;
                }
            }
        }
    }
}
