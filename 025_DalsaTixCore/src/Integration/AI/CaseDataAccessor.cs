/*
 * Builds a JSON snapshot of one case for a requesting service. GetCaseDetailsAsJson loads the job
 * properties once, by case id or case reference, then fills a CaseData object one section at a
 * time according to the flags in CaseInputData, and serializes it with Newtonsoft.Json. A shared
 * ProcessIdentityCollection collects every process the sections meet: the job's own process, the
 * processes in its history and the processes of linked cases. PopulateDescriptionDetails then
 * fetches metadata for all of them in one call and writes in the process and node descriptions, so
 * it has to run after every other section. Each call to a core service opens its own channel
 * factory inside a using block, and dates are converted to universal time before being turned into
 * strings.
 */
using System;
using System.Linq;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.AI.JsonClasses;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using DalsaTix.Core.Model.Integration.AI;
using ResourceDetails = DalsaTix.Core.Model.Integration.AI.JsonClasses.ResourceDetails;

namespace DalsaTix.Core.Integration.AI
{
    /// <summary>
    /// This class provides case details to requesting services.
    /// </summary>
    public static class CaseDataAccessor
    {
        /// <summary>
        /// Returns the case details in JSON format. The requesting service can choose full or subsets of case details. Please refer to CaseInputData object for more details.
        /// </summary>
        public static string GetCaseDetailsAsJson(CaseInputData caseInputData)
        {
            // Rejects a null request up front; GetJobProperties separately rejects a null
            // CaseIdentity inside the request.
            ArgumentValidator.ValidateForNotNull("caseInputData", caseInputData);

            CaseData caseData = new CaseData();
            JobProperties jobProperties = null;
            ProcessIdentityCollection processIdentities = new ProcessIdentityCollection();

            //Load Job properties
            jobProperties = GetJobProperties(caseInputData);
            
            // The job's own process goes in first, so the metadata call at the end also covers the
            // process named in KeyCaseDetails.
            processIdentities.Add(jobProperties.ProcessIdentity);

            if (caseInputData.IncludeKeyCaseDetails)
            {
                PopulateKeyCaseDetails(caseData, jobProperties);
            }

            if (caseInputData.IncludeHistory)
            {
                PopulateHistoryDetails(caseData, jobProperties, caseInputData.HistoryLevel, processIdentities);
            }

            if (caseInputData.IncludeVariables)
            {
                PopulateVariableDetails(caseData, jobProperties);
            }

            if (caseInputData.IncludeNotes)
            {
                PopulateNotesDetails(caseData, jobProperties);
            }

            if (caseInputData.IncludeMilestones)
            {
                PopulateMilestones(caseData, jobProperties);
            }

            if (caseInputData.IncludeEvents)
            {
                PopulateEventsDetails(caseData, jobProperties);
            }

            if (caseInputData.IncludeStateHistory)
            {
                // A new JobIdentity carrying only the loaded job's Id is passed, not the identity
                // object held by jobProperties.
                var jobIdentity = new JobIdentity { Id = jobProperties.JobIdentity.Id };
                PopulateStateHistoryDetails(caseData, jobIdentity);
            }

            if (caseInputData.IncludeRoles)
            {
                PopulateRolesDetails(caseData, jobProperties);
            }

            if (caseInputData.IncludeLinkedCases)
            {
                PopulateLinkedCases(caseData, jobProperties, processIdentities);
            }

            if (caseInputData.IncludeAssociatedJobs)
            {
                // Uses the caller's CaseIdentity as given, whereas PopulateLinkedCases builds its
                // identity from the loaded job's Id.
                PopulateAssociatedJobs(caseData, caseInputData.CaseIdentity);
            }

            //Additional details added in different calls to CORE, hence done at the end.
            PopulateDescriptionDetails(caseData, processIdentities);

            // TypeNameHandling.None keeps "$type" entries out of the output, so the JSON carries
            // only the data properties of CaseData and its children.
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            };
            return JsonConvert.SerializeObject(caseData, jsonSettings);
        }

        #region Private methods

        /// <summary>
        /// Makes a single GetProcessMetadata call for every identity gathered so far, then matches
        /// metadata to sections by process name. It touches only sections that were populated, so a
        /// request without key details, history or linked cases leaves those parts unchanged. If
        /// the service returns null, no description is written anywhere.
        /// </summary>
        private static void PopulateDescriptionDetails(CaseData caseData, ProcessIdentityCollection processIdentities)
        {
            using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService service = processServiceChannelFactory.CreateChannel();
                ProcessMetadataCollection processes = service.GetProcessMetadata(GlobalSettings.SystemSessionId, processIdentities);
                if (processes != null)
                {
                    if (caseData.CaseDetails != null)
                    {
                        // The metadata name is trimmed before comparing because
                        // PopulateKeyCaseDetails and PopulateHistoryDetails store trimmed process
                        // names.
                        ProcessMetadata current = processes.FirstOrDefault(item => item.ProcessIdentity.Name.Trim() == caseData.CaseDetails.ProcessName);
                        caseData.CaseDetails.ProcessDescription = current.ProcessDescription;
                    }

                    if (caseData.History != null && caseData.History.Count > 0)
                    {
                        caseData.History.ForEach(history =>
                        {
                            ProcessMetadata processMetadata = processes.FirstOrDefault(item => item.ProcessIdentity.Name.Trim() == history.ProcessName);
                            if (processMetadata != null)
                            {
                                history.ProcessDescription = processMetadata.ProcessDescription;
                                if (history.NodesHistory.Count > 0)
                                {
                                    history.NodesHistory.ForEach(nodeHistory =>
                                    {
                                        // Node names are compared untrimmed on the metadata side,
                                        // while PopulateHistoryDetails stores trimmed node names,
                                        // so a match needs the metadata name to carry no
                                        // surrounding spaces.
                                        NodeMetadata nodeMeta = processMetadata.Nodes.FirstOrDefault(item => item.NodeIdentity.Name == nodeHistory.NodeName);
                                        if (nodeMeta != null)
                                        {
                                            nodeHistory.NodeDescription = nodeMeta.NodeDescription;
                                        }
                                    });
                                }
                            }
                        });
                    }

                    if (caseData.LinkedCases != null && caseData.LinkedCases.Count > 0)
                    {
                        caseData.LinkedCases.ForEach(linkedCase =>
                        {
                            // No trimming is done here: LinkedCaseDetails.ProcessName is stored
                            // exactly as returned by the service, so it is compared against the
                            // untrimmed metadata name.
                            ProcessMetadata current = processes.FirstOrDefault(item => item.ProcessIdentity.Name == linkedCase.ProcessName);
                            //this will not be null as the process is added to the collection before the call to GetJobProcessIdentity().
                            linkedCase.ProcessDescription = current.ProcessDescription;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Groups the job's history entries into one CaseHistory per trimmed process name, because
        /// a lateral split can spread one case across several processes. For example, entries A/n1,
        /// B/n2, A/n3 at Full level give two groups: A holding n1 and n3, B holding n2. Every
        /// process met is added to processIdentities even when the history level drops all of its
        /// nodes, so its description is still filled.
        /// </summary>
        private static void PopulateHistoryDetails(CaseData caseData, JobProperties jobProperties, HistoryLevel historyLevel, ProcessIdentityCollection processIdentities)
        {
            JobHistoryCollection jobHistory = null;
            using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService service = processServiceChannelFactory.CreateChannel();
                var jobIdentity = new JobIdentity {Id = jobProperties.JobIdentity.Id};
                jobHistory = service.GetProcessHistory(GlobalSettings.SystemSessionId, jobIdentity, true);
            }

            //there will be more than one history collection as lateral split could generate multiple history collection.
            BaseCollection<CaseHistory> history = new BaseCollection<CaseHistory>();

            foreach (JobHistory item in jobHistory)
            {
                // A group is created only when no group with that name exists yet, so at most one
                // group can match and SingleOrDefault cannot throw for duplicates.
                CaseHistory caseHistory = history.SingleOrDefault(item1 => item1.ProcessName == item.Process.Name.Trim());
                if (caseHistory == null)
                {
                    caseHistory = new CaseHistory();
                    caseHistory.ProcessName = item.Process.Name.Trim();
                    caseHistory.NodesHistory = new BaseCollection<NodeHistory>();
                    history.Add(caseHistory);
                }

                // AddUnique keeps each process once, so the final metadata request does not repeat
                // identities.
                processIdentities.AddUnique(item.Process);

                // Full keeps every node, and Manual keeps only nodes whose type maps to a
                // non-automatic activity. Any other level keeps no nodes but still leaves the
                // process group in place with an empty NodesHistory.
                if (HistoryLevel.Full == historyLevel || (HistoryLevel.Manual == historyLevel && IsManualNode(item.NodeType)))
                {
                    // The checked cast throws OverflowException if TimeSpentInSeconds exceeds
                    // int.MaxValue, rather than wrapping to a negative duration.
                    caseHistory.NodesHistory.Add(new NodeHistory
                    {
                        NodeName = item.NodeName.Trim(),
                        PerformedBy = item.Resource.Name,
                        PerformedOn = VariableConverter.ConvertToUniversalTime(item.SetTime, VariableDateFormat.DotNetFormat).ToString(),
                        TimeSpent = GetDurationAsString(new Duration(checked((int)item.TimeSpentInSeconds)))
                    });
                }
            }
            caseData.History = history;
        }

        /// <summary>
        /// Maps the stored node type to a LiveActivityType through Enums and treats any activity
        /// that Enums.IsActivityAutomatic rejects as manual.
        /// </summary>
        private static bool IsManualNode(short nodeType)
        {
            LiveActivityType liveActivityType = Enums.GetLiveActivityTypeFromNodeType(nodeType, true, false, false, false, false, false, false, false);
            return !Enums.IsActivityAutomatic(liveActivityType);
        }

        /// <summary>
        /// The collection is assigned before the service call, so the section appears in the output
        /// even when no jobs are associated with the case. Each job summary contributes its process
        /// name, its creator's name and a UTC creation time string.
        /// </summary>
        private static void PopulateAssociatedJobs(CaseData caseData, CaseIdentity caseIdentity)
        {
            caseData.AssociatedJobs = new BaseCollection<AssociatedJobDetails>();
            using (CoreServiceChannelFactory<IJobService> jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService service = jobServiceChannelFactory.CreateChannel();
                JobSummaryCollection jobsAssociatedWithCase = service.GetJobsAssociatedWithCaseIdentity(GlobalSettings.SystemSessionId, caseIdentity);
                foreach (JobSummary jobSummary in jobsAssociatedWithCase)
                {
                    AssociatedJobDetails associatedJob = new AssociatedJobDetails();
                    associatedJob.ProcessName = jobSummary.ProcessName;
                    associatedJob.Creator = jobSummary.Creator.Name;
                    associatedJob.CreatedOn = VariableConverter.ConvertToUniversalTime(jobSummary.CreationTime, VariableDateFormat.DotNetFormat).ToString();
                    caseData.AssociatedJobs.Add(associatedJob);
                }
            }
        }

        /// <summary>
        /// Lists the cases linked to this one, with the loaded job's Id used as the CaseId for the
        /// lookup. A link's own target process identity is used when present. Otherwise the target
        /// job's process identity is fetched, opening a new job-service channel for each such link.
        /// </summary>
        private static void PopulateLinkedCases(CaseData caseData, JobProperties jobProperties, ProcessIdentityCollection processIdentities)
        {
            LinkedCaseCollection linkedCasesForCase = null;
            using (CoreServiceChannelFactory<ICaseService> caseServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaseServiceChannelFactory())
            {
                ICaseService service = caseServiceChannelFactory.CreateChannel();
                var caseIdentity = new CaseIdentity { CaseId = jobProperties.JobIdentity.Id };
                linkedCasesForCase = service.GetLinkedCasesForCase(GlobalSettings.SystemSessionId, caseIdentity);
            }
            caseData.LinkedCases = new BaseCollection<LinkedCaseDetails>();
            ProcessIdentity processIdentity = null;
            foreach (LinkedCase linkedCase in linkedCasesForCase)
            {
                processIdentity = linkedCase.TargetProcessIdentity;
                // A target identity that is null, or whose Id is blank, counts as missing and
                // triggers the extra lookup.
                if (processIdentity == null || string.IsNullOrWhiteSpace(processIdentity.Id))
                {
                    using (CoreServiceChannelFactory<IJobService> jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                    {
                        IJobService service = jobServiceChannelFactory.CreateChannel();
                        var jobIdentity = new JobIdentity {Id = linkedCase.TargetCaseId};
                        processIdentity = service.GetJobProcessIdentity(GlobalSettings.SystemSessionId, jobIdentity);
                    }
                }
                caseData.LinkedCases.Add(new LinkedCaseDetails
                {
                    CaseRef = linkedCase.TargetCaseReference,
                    ProcessName = processIdentity.Name,
                    LinkDescription = linkedCase.LinkDescription
                });
                // Adding the target process here is what lets PopulateDescriptionDetails find
                // metadata for each linked case's process.
                processIdentities.AddUnique(processIdentity);
            }
        }

        /// <summary>
        /// Produces one RoleDetails per role on the job, each listing the names of the resources
        /// associated with that role.
        /// </summary>
        private static void PopulateRolesDetails(CaseData caseData, JobProperties jobProperties)
        {
            caseData.Roles = new BaseCollection<RoleDetails>();
            foreach (Role role in jobProperties.Roles)
            {
                caseData.Roles.Add(new RoleDetails
                {
                    RoleName = role.Identity.Name,
                    AssociatedResources = GetResourceDetails(role)
                });
            }
        }

        /// <summary>
        /// Only the resource name is copied; a role with no associated resources yields an empty
        /// collection rather than null.
        /// </summary>
        private static BaseCollection<ResourceDetails> GetResourceDetails(Role role)
        {
            BaseCollection<ResourceDetails> resourceDetails = new BaseCollection<ResourceDetails>();
            foreach (ResourceIdentity item in role.AssociatedResources)
            {
                ResourceDetails resourceDetail = new ResourceDetails();
                resourceDetail.Name = item.Name;
                resourceDetails.Add(resourceDetail);
            }
            return resourceDetails;
        }

        /// <summary>
        /// Copies each job event's name, source and raised time, with the time converted to a
        /// universal-time string.
        /// </summary>
        private static void PopulateEventsDetails(CaseData caseData, JobProperties jobProperties)
        {
            caseData.Events = new BaseCollection<EventDetails>();
            foreach (JobEvent item in jobProperties.Events)
            {
                EventDetails eventDetail = new EventDetails();
                eventDetail.Name = item.Event;
                eventDetail.Source = item.Source;
                eventDetail.EventFiredOn = VariableConverter.ConvertToUniversalTime(item.RaisedDateTime, VariableDateFormat.DotNetFormat).ToString();
                caseData.Events.Add(eventDetail);
            }
        }

        /// <summary>
        /// The States collection is assigned only after GetStateChangeHistory returns, so if that
        /// call throws, caseData.States is never set.
        /// </summary>
        private static void PopulateStateHistoryDetails(CaseData caseData, JobIdentity jobIdentity)
        {
            using (CoreServiceChannelFactory<IJobService> jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService service = jobServiceChannelFactory.CreateChannel();
                var historyCollection = service.GetStateChangeHistory(GlobalSettings.SystemSessionId, jobIdentity);
                caseData.States = new BaseCollection<StateDetails>();
                foreach (StateHistory item in historyCollection)
                {
                    StateDetails state = new StateDetails();
                    state.Name = item.StateIdentity.Name;
                    state.PerformedBy = item.ResourceIdentity.Name;
                    state.PerformedOn = VariableConverter.ConvertToUniversalTime(item.PerformedTime, VariableDateFormat.DotNetFormat).ToString();
                    caseData.States.Add(state);
                }
            }
        }

        /// <summary>
        /// Each milestone always gets a target date, and gets an actual date only when one is
        /// recorded.
        /// </summary>
        private static void PopulateMilestones(CaseData caseData, JobProperties jobProperties)
        {
            caseData.MileStones = new BaseCollection<MilestoneDetails>();
            foreach (Model.Jobs.JobMilestone item in jobProperties.Milestones)
            {
                MilestoneDetails milestone = new MilestoneDetails();
                milestone.Name = item.Name;
                milestone.TargetDate = VariableConverter.ConvertToUniversalTime(item.TargetFinishTime, VariableDateFormat.DotNetFormat).ToString();
                // When ActualDate has no value, milestone.ActualDate is left unset instead of
                // being given a converted empty date.
                if (item.ActualDate.HasValue) //Display only if milestone was marked as complete.
                {
                    milestone.ActualDate = VariableConverter.ConvertToUniversalTime(item.ActualDate, VariableDateFormat.DotNetFormat).ToString();
                }
                caseData.MileStones.Add(milestone);
            }
        }

        /// <summary>
        /// One NoteDetails per job note, holding the author's resource name, a universal-time
        /// creation string and the note text.
        /// </summary>
        private static void PopulateNotesDetails(CaseData caseData, JobProperties jobProperties)
        {
            caseData.Notes = new BaseCollection<NoteDetails>();
            foreach (JobNote item in jobProperties.Notes)
            {
                NoteDetails note = new NoteDetails();
                note.ResourceName = item.ResourceName;
                note.CreatedOn = VariableConverter.ConvertToUniversalTime(item.CreationDate, VariableDateFormat.DotNetFormat).ToString();
                note.Note = item.JobNoteText;
                caseData.Notes.Add(note);
            }
        }

        /// <summary>
        /// Variables are listed by display name, with values formatted in the invariant culture so
        /// numbers and dates do not change with the server's regional settings.
        /// </summary>
        private static void PopulateVariableDetails(CaseData caseData, JobProperties jobProperties)
        {
            BaseCollection<VariableDetails> variables = new BaseCollection<VariableDetails>();
            foreach (Variable item in jobProperties.Variables)
            {
                VariableDetails variable = new VariableDetails();
                variable.Name = item.Identity.DisplayName;
                variable.Value = Convert.ToString(item.Value, CultureInfo.InvariantCulture);
                variables.Add(variable);
            }
            caseData.Variables = variables;
        }

        /// <summary>
        /// Flattens the job's headline properties into KeyCaseDetails. Score, JobPercent and Cost
        /// use the invariant culture, and all four dates pass through the universal-time
        /// conversion. ExpectedDuration is formatted as it stands, while the current duration is
        /// first built from TimeSpentInSecs.
        /// </summary>
        private static void PopulateKeyCaseDetails(CaseData caseData, JobProperties jobProperties)
        {
            KeyCaseDetails caseDetails = new KeyCaseDetails();
            caseDetails.ProcessName = jobProperties.ProcessIdentity.Name.Trim();
            caseDetails.ProcessVersion = jobProperties.ProcessIdentity.Version;
            caseDetails.Createdby = jobProperties.Creator.Name;
            caseDetails.Owner = jobProperties.Owner.Name;
            caseDetails.SLA = jobProperties.SLAStatus.Name;
            // The status is stored as the enum's description text rather than its numeric value or
            // member name.
            caseDetails.JobStatus = Enums.GetEnumDescription(jobProperties.JobStatus);
            caseDetails.Score = jobProperties.Score.ToString(CultureInfo.InvariantCulture);
            caseDetails.JobState = jobProperties.JobState;
            caseDetails.StatePercentage = jobProperties.JobPercent.ToString(CultureInfo.InvariantCulture);
            caseDetails.CreatedOn = VariableConverter.ConvertToUniversalTime(jobProperties.CreateDate, VariableDateFormat.DotNetFormat).ToString();
            caseDetails.ExpectedDuration = GetDurationAsString(jobProperties.ExpectedDuration);
            caseDetails.ExpectedFinish = VariableConverter.ConvertToUniversalTime(jobProperties.ExpectedFinishDate, VariableDateFormat.DotNetFormat).ToString();
            caseDetails.ActualFinish = VariableConverter.ConvertToUniversalTime(jobProperties.FinishDate, VariableDateFormat.DotNetFormat).ToString();
            Duration currentDuration = new Duration(jobProperties.TimeSpentInSecs);
            caseDetails.CurrentDuration = GetDurationAsString(currentDuration);
            caseDetails.Cost = jobProperties.Cost.ToString(CultureInfo.InvariantCulture);

            caseData.CaseDetails = caseDetails;
        }

        /// <summary>
        /// A CaseId takes precedence over a CaseReference: when both are filled, only the id is
        /// used. When both are null or whitespace, a user exception with the invalid-case-reference
        /// error code is thrown and no service is called.
        /// </summary>
        private static JobProperties GetJobProperties(CaseInputData caseInputData)
        {
            ArgumentValidator.ValidateForNotNull("CaseIdentity", caseInputData.CaseIdentity);

            JobProperties jobProperties;

            if (!string.IsNullOrWhiteSpace(caseInputData.CaseIdentity.CaseId))
            {
                using (CoreServiceChannelFactory<IJobService> jobServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService service = jobServiceChannelFactory.CreateChannel();
                    var jobIdentity = new JobIdentity();
                    jobIdentity.Id = caseInputData.CaseIdentity.CaseId;
                    JobHistoryFilter jobHistoryFilter = null;
                    DataFormat format = DataFormat.Dotnet;
                    // The data format follows the current WCF endpoint: JSON for a JSON endpoint,
                    // otherwise the .NET format. The history filter is passed as null.
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        format = DataFormat.Json;
                    }
                    jobProperties = service.GetJobProperties(GlobalSettings.SystemSessionId, jobIdentity, jobHistoryFilter, format);
                }
            }
            else if (!string.IsNullOrWhiteSpace(caseInputData.CaseIdentity.CaseReference))
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService service = channelFactory.CreateChannel();
                    // The lookup by reference passes the whole CaseIdentity, with null as its last
                    // argument, and sets no data format.
                    jobProperties = service.GetJobPropsUsingRef(GlobalSettings.SystemSessionId, caseInputData.CaseIdentity, null);
                }
            }
            else
            {
                throw ExceptionHandler.CreateUserException(CaseServiceErrorCodes.InvalidCaseUsingCaseReference, null);
            }

            return jobProperties;
        }

        /// <summary>
        /// Returns the duration object as string with the following format "day hour minute second"
        /// </summary>
        private static string GetDurationAsString(Duration timePeriod)
        {
            // Placeholders 0 to 3 are the numeric parts and 4 to 7 are the localized unit words,
            // placed alternately. For example, Days=1, Hours=2, Minutes=3 and Seconds=4 give "1
            // <days> 2 <hours> 3 <minutes> 4 <seconds>", where each unit word comes from Strings.
            // The D format writes the plain integer with no padding.
            return string.Format(CultureInfo.InvariantCulture, "{0:D} {4} {1:D} {5} {2:D} {6} {3:D} {7}", timePeriod.Days, timePeriod.Hours, timePeriod.Minutes, timePeriod.Seconds, Strings.GetString(StringName.Days), Strings.GetString(StringName.Hours), Strings.GetString(StringName.Minutes), Strings.GetString(StringName.Seconds));
        }
        #endregion
    }
}
