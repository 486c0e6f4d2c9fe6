/*
 * Exposes job operations to SDK callers by turning SDK model objects into core model objects,
 * sending them to a core job service over a channel, and turning any result back into SDK types.
 * Each method validates its arguments, opens a channel factory in a using block so it is disposed
 * once the call ends, and creates a channel from it. Conversion then runs in one direction or
 * both. The bulk methods first build a core identity collection in the input's enumeration order,
 * then either make one PerformActions call with an access type or call the core service once per
 * job. Every exception, including a failed argument check, is caught and rethrown as the result of
 * ExceptionHandler.ProcessExceptionAsFault. Methods that send variable data pick Json when
 * WcfUtilities reports a JSON endpoint and Xml otherwise.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;
using DalsaTix.Common;
using IJobService = DalsaTix.Core.Model.Interfaces.Services.IJobService;
using JobIdentity = DalsaTix.Core.Model.Jobs.JobIdentity;
using JobProperties = DalsaTix.Core.Model.Jobs.JobProperties;
using JobFilter = DalsaTix.Core.Model.Jobs.JobFilter;
using ProcessActivityIdentity = DalsaTix.Core.Model.Activities.ProcessActivityIdentity;
using JobMilestoneCollection = Agility.Sdk.Model.Jobs.JobMilestoneCollection;
using JobActivityIdentity = Agility.Sdk.Model.Activities.JobActivityIdentity;
using VariableIdentityCollection = Agility.Sdk.Model.Variables.VariableIdentityCollection;
using JobIdentityCollection = Agility.Sdk.Model.Jobs.JobIdentityCollection;
using OnHoldOptions = Agility.Sdk.Model.Jobs.OnHoldOptions;
using JobProgressOutput = Agility.Sdk.Model.Jobs.JobProgressOutput;
using SubJobProperties = Agility.Sdk.Model.Jobs.SubJobProperties;
using VariableValueCollection = Agility.Sdk.Model.Variables.VariableValueCollection;
using VariableCollection = DalsaTix.Core.Model.Variables.VariableCollection;
using JobVariable = DalsaTix.Core.Model.Variables.JobVariable;

namespace Agility.Sdk.Services
{
    public partial class JobService : DefaultSdkServiceBehavior, Sdk.Model.Interfaces.Services.IJobService
    {
        /// <summary>
        /// Reads one sub job's details from the chosen job database and returns them as
        /// SubJobProperties. The two identity members echo the ids from the request. Variables,
        /// process, process type, history and expected finish time come from the converted core
        /// properties.
        /// </summary>
        public SubJobProperties GetSubJobProperties(string sessionId, SubJobIdentity subJobIdentity, short jobDatabase)
        {
            // Created before the try so it can be returned after the using block; a failure throws
            // instead, so callers never receive a partly filled object.
            var subJobProperties = new SubJobProperties();
            try
            {
                // The checks run inside the try, so a rejected argument reaches the caller as a
                // processed fault, the same way a core service error does.
                ArgumentValidator.ValidateForNotNull("subJobIdentity", subJobIdentity);
                ArgumentValidator.ValidateNumberForNegative("jobDatabase", jobDatabase);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    JobIdentity jobIdentity = subJobIdentity.ConvertToCoreModel();
                    // Overrides whatever count the conversion produced, so the core lookup always
                    // receives zero here.
                    jobIdentity.EmbeddedProcessCount = (short)0;

                    // A C# enum cast does not check range, so any short that passed validation is
                    // forwarded, even one with no matching DatabaseConnectionType member.
                    var databaseConnectionType = (DatabaseConnectionType)jobDatabase;
                    JobProperties jobProperty = coreJobService.GetSubJobDetails(sessionId, jobIdentity, databaseConnectionType);

                    // Serves only as a staging object: the full core properties are converted, but
                    // only five of their members are copied into the result below.
                    var jobProperties = new Sdk.Model.Jobs.JobProperties();
                    jobProperties.ConvertFromCoreModel(jobProperty);

                    // Both identities are rebuilt from the request rather than from the returned
                    // properties, and only their Id is set; for example, JobId "J1" and SubJobId
                    // "S2" come back as JobIdentity.Id "J1" and SubJobIdentity.Id "S2".
                    subJobProperties.JobIdentity = new Sdk.Model.Jobs.JobIdentity();
                    subJobProperties.JobIdentity.Id = subJobIdentity.JobId;

                    subJobProperties.SubJobIdentity = new Sdk.Model.Jobs.JobIdentity();
                    subJobProperties.SubJobIdentity.Id = subJobIdentity.SubJobId;

                    // Any other members of the converted JobProperties are dropped from the
                    // response.
                    subJobProperties.Variables = jobProperties.Variables;
                    subJobProperties.Process = jobProperties.ProcessIdentity;
                    subJobProperties.ProcessType = jobProperties.ProcessType;
                    subJobProperties.History = jobProperties.HistoryCollection;
                    subJobProperties.ExpectedFinishDateTime = jobProperties.ExpectedFinishDateTime;
                }
            }
            catch (Exception ex)
            {
                // Whatever ProcessExceptionAsFault returns is what the caller sees in place of the
                // original exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return subJobProperties;
        }

        /// <summary>
        /// Asks the core service for the job milestones that match the given last-updated time in
        /// the given database, and converts the core collection into the SDK collection it returns.
        /// </summary>
        public JobMilestoneCollection GetUpdatedMilestones(string sessionId, DateTime lastUpdatedDateTime, short databaseConnectionType)
        {
            var jobMilestoneCollection = new JobMilestoneCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("lastUpdatedDateTime", lastUpdatedDateTime);
                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    // Unlike GetSubJobProperties, this method does not check the short for a
                    // negative value before the unchecked enum cast.
                    var dbConnectionType = (DatabaseConnectionType)databaseConnectionType;
                    DalsaTix.Core.Model.Jobs.JobMilestoneCollection jobMilestoneCollectionCore = coreJobService.GetUpdatedMilestones(sessionId, lastUpdatedDateTime, dbConnectionType);

                    jobMilestoneCollection.ConvertFromCoreModel(jobMilestoneCollectionCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return jobMilestoneCollection;
        }

        /// <summary>
        /// Resets a job's variables at one activity of a sub job. The SDK activity is converted,
        /// then copied into a fresh core JobActivity before the call. The time is sent twice: once
        /// as the DateTime and once as its millisecond component.
        /// </summary>
        public void ResetJobVariables(string sessionId, JobActivityIdentity jobActivity, Sdk.Model.Jobs.JobIdentity subJob, bool useLatestHistory, DateTime setTime)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);
                ArgumentValidator.ValidateForNotNull("subJob", subJob);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    // This converted object is used only as a source for the four members copied
                    // into coreJobActivity2; it is never sent itself.
                    var coreJobActivity = jobActivity.ConvertToCoreModel();
                    var coreJobIdentity = subJob.ConvertToCoreModel();
                    // Only these four values reach the core service, and the converted NodeName
                    // becomes ActivityName. Any other member of the converted activity is not
                    // forwarded.
                    var coreJobActivity2 = new DalsaTix.Core.Model.Activities.JobActivity
                    {
                        ActivityName = coreJobActivity.NodeName,
                        JobId = coreJobActivity.JobId,
                        NodeId = coreJobActivity.NodeId,
                        EmbeddedProcessCount = coreJobActivity.EmbeddedProcessCount
                    };
                    // DateTime.Millisecond is always 0 to 999, so the cast to short cannot
                    // overflow; for example, a setTime of 10:15:30.250 sends 250 as the last
                    // argument.
                    coreJobService.ResetJobVariables(sessionId, coreJobActivity2, coreJobIdentity, useLatestHistory, setTime, (short)setTime.Millisecond);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Changes the owner of the jobs matched by a search filter. The owner is required. The
        /// filter may be null, and a null filter is passed to the core service as null.
        /// </summary>
        public void UpdateJobOwnerUsingSearchCriteria(string sessionId, Sdk.Model.Jobs.JobFilter jobFilter, ResourceIdentity jobOwner)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobOwner", jobOwner);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    // A null SDK filter stays null instead of being converted, so the core call
                    // decides what a missing filter means.
                    JobFilter jobFilterCore = null;
                    if (jobFilter != null)
                    {
                        jobFilterCore = jobFilter.ConvertToCoreModel();
                    }
                    var jobOwnerCore = jobOwner.ConvertToCoreModel();
                    // Convert Resource Identity object to string, based on Id
                    coreJobService.UpdateJobOwnerUsingSearchCriteria(sessionId, jobFilterCore, jobOwnerCore.Id);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns the values of the listed variables for one job. The identities are converted
        /// into a new core collection, and the core result is converted back into a
        /// VariableValueCollection.
        /// </summary>
        public VariableValueCollection GetJobVariablesValues(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity,
            VariableIdentityCollection variableIdentityCollection)
        {
            // Returned as constructed if the core result converts to nothing; failures throw
            // rather than return it.
            var variableCollection = new VariableValueCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("variableIdentityCollection", variableIdentityCollection);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    var coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // The conversion fills the collection it is given instead of returning one, so
                    // the empty core collection must exist before the call.
                    var coreVariableIdentityCollection = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                    variableIdentityCollection.ConvertCollectionToCoreModel(coreVariableIdentityCollection);

                    // The third and fourth arguments are fixed at null and false. The format is
                    // always Xml here, even on a JSON endpoint, unlike the methods that detect the
                    // endpoint type.
                    VariableCollection coreVariableCollection =
                        coreJobService.GetJobVariablesValues(sessionId, coreJobIdentity, coreVariableIdentityCollection,
                            null, false, DataFormat.Xml);

                    variableCollection.ConvertFromVariableCoreModel(coreVariableCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return variableCollection;
        }

        /// <summary>
        /// Releases a single job from hold by sending it to PerformAction with AccessType.Start.
        /// UnHoldJobs uses the same access type for many jobs.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "No changes required as per design.")]
        public void UnHoldJob(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try
            {
                // The null check must come first, because the next line reads jobIdentity.Id; an
                // empty Id is rejected before any channel is opened.
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    var jobIdentityCore = jobIdentity.ConvertToCoreModel();

                    var accessType = AccessType.Start;

                    coreJobService.PerformAction(sessionId, jobIdentityCore, accessType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Activates many jobs with one PerformActions call using AccessType.Activate. An empty
        /// collection passes validation and is sent as an empty core collection.
        /// </summary>
        public void ActivateJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    var jobIdentityCoreCollection = new DalsaTix.Core.Model.Jobs.JobIdentityCollection();
                    // Identities are converted one by one in enumeration order; if a conversion
                    // throws, no core call is made for any job.
                    foreach (Sdk.Model.Jobs.JobIdentity jobIdentity in jobIdentityCollection)
                    {
                        DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                        jobIdentityCoreCollection.Add(jobIdentityCore);
                    }

                    var accessType = AccessType.Activate;
                    coreJobService.PerformActions(sessionId, jobIdentityCoreCollection, accessType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Suspends many jobs with one PerformActions call, then adds the same note to each of them
        /// in a separate call per job. If the suspend call throws, no notes are added.
        /// </summary>
        public void SuspendJobs(string sessionId, JobIdentityCollection jobIdentityCollection, Sdk.Model.Jobs.JobNote jobNote)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    var jobIdentityCoreCollection = new DalsaTix.Core.Model.Jobs.JobIdentityCollection();
                    foreach (Sdk.Model.Jobs.JobIdentity jobIdentity in jobIdentityCollection)
                    {
                        DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                        jobIdentityCoreCollection.Add(jobIdentityCore);
                    }

                    var accessType = AccessType.SuspendAccess;
                    coreJobService.PerformActions(sessionId, jobIdentityCoreCollection, accessType);

                    // Notes are added one job at a time. If one AddJobNote call fails, earlier
                    // jobs keep their note, later jobs get none, and all of them stay suspended.
                    foreach (DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore in jobIdentityCoreCollection)
                    {
                        // The condition does not depend on the job, so either every suspended job
                        // gets the note or none does; a null note or empty text skips them all.
                        if (jobNote != null && !string.IsNullOrEmpty(jobNote.NoteText))
                        {
                            // A new NoteInfo is built for each job, carrying only the text and
                            // type id from jobNote.
                            var noteInfo = new NoteInfo
                                           {
                                               NoteText = jobNote.NoteText,
                                               TypeId = jobNote.NoteTypeId
                                           };
                            coreJobService.AddJobNote(sessionId, jobIdentityCore, noteInfo, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Terminates many jobs with one PerformActions call using AccessType.Stop; the conversion
        /// loop matches ActivateJobs and SuspendJobs.
        /// </summary>
        public void TerminateJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    var jobIdentityCoreCollection = new DalsaTix.Core.Model.Jobs.JobIdentityCollection();
                    foreach (Sdk.Model.Jobs.JobIdentity jobIdentity in jobIdentityCollection)
                    {
                        DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                        jobIdentityCoreCollection.Add(jobIdentityCore);
                    }

                    var accessType = AccessType.Stop;
                    coreJobService.PerformActions(sessionId, jobIdentityCoreCollection, accessType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Places many jobs on hold with one PlaceJobOnHold call per job, in collection order, all
        /// sharing the same options. A failure part way leaves earlier jobs on hold and skips later
        /// ones.
        /// </summary>
        public void HoldJobs(string sessionId, JobIdentityCollection jobIdentityCollection, OnHoldOptions onHoldOptions)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);
                // Options are required here, unlike the note in SuspendJobs, because they are
                // converted and passed on every call.
                ArgumentValidator.ValidateForNotNull("onHoldOptions", onHoldOptions);
                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    var jobIdentityCoreCollection = new DalsaTix.Core.Model.Jobs.JobIdentityCollection();
                    foreach (Sdk.Model.Jobs.JobIdentity jobIdentity in jobIdentityCollection)
                    {
                        DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                        jobIdentityCoreCollection.Add(jobIdentityCore);
                    }

                    // Converted once, outside the loop, so every PlaceJobOnHold call receives the
                    // same core options object.
                    DalsaTix.Core.Model.Jobs.OnHoldOptions onHoldOptionsCore = onHoldOptions.ConvertToCoreModel();
                    foreach (DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore in jobIdentityCoreCollection)
                    {
                        coreJobService.PlaceJobOnHold(sessionId, jobIdentityCore, onHoldOptionsCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Releases many jobs from hold with one PerformActions call using AccessType.Start. Unlike
        /// UnHoldJob, no per-job Id check is made before conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "No changes required as per design.")]
        public void UnHoldJobs(string sessionId, JobIdentityCollection jobIdentityCollection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", jobIdentityCollection);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();

                    var jobIdentityCoreCollection = new DalsaTix.Core.Model.Jobs.JobIdentityCollection();
                    foreach (Sdk.Model.Jobs.JobIdentity jobIdentity in jobIdentityCollection)
                    {
                        DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                        jobIdentityCoreCollection.Add(jobIdentityCore);
                    }

                    var accessType = AccessType.Start;
                    coreJobService.PerformActions(sessionId, jobIdentityCoreCollection, accessType);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a job from a process and advances it, returning the core progress output
        /// converted to SDK form. Initialization data is built only when jobInitialization is
        /// supplied. The process may be addressed by name when it has no Id.
        /// </summary>
        public JobProgressOutput CreateJobAndProgress(string sessionId, Sdk.Model.Processes.ProcessIdentity processIdentity, JobInitialization jobInitialization)
        {
            var jobProgressOutput = new JobProgressOutput();
            // Declared outside the try and left null when no jobInitialization is given, in which
            // case the core input carries a null ProcessInitialization.
            DalsaTix.Core.Model.Processes.ProcessInitialization processInitialization = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    
                    var processIdentityCore = processIdentity.ConvertToCoreModel();
                    if (jobInitialization != null)
                    {
                        processInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization
                                            {
                                                StartDate = jobInitialization.StartDate
                                            };
                        // Each input variable becomes a JobVariable with only its Id and Value, in
                        // enumeration order; a null InputVariables list adds nothing.
                        if (jobInitialization.InputVariables != null)
                        {
                            foreach (InputVariable  inputVariable in jobInitialization.InputVariables)
                            {
                                var jobVariable = new JobVariable
                                                  {
                                                      Id = inputVariable.Id,
                                                      Value = inputVariable.Value
                                                  };
                                processInitialization.InputVariables.Add(jobVariable);    
                            }   
                        }
                    }
                    
                    // Chosen per request: for example, a call arriving on a JSON endpoint sends
                    // DataFormat.Json, and any other endpoint sends Xml.
                    var dataFormat = DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    DalsaTix.Core.Model.Jobs.JobProgressOutput jobProgressOutputCore = null;
                    var createJobAndProgressData = new DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput
                                                   {
                                                       ProcessIdentity = processIdentityCore,
                                                       ProcessInitialization = processInitialization

                                                   };
                    // UsingName is set only when Id is null or empty and Name is not; for example,
                    // Id "" with Name "Invoice" sets it, Id "P1" does not, and empty Id with empty
                    // Name does not.
                    if (string.IsNullOrEmpty(processIdentity.Id) && !string.IsNullOrEmpty(processIdentity.Name))
                    {
                       createJobAndProgressData.UsingName = true;
                    }
                    jobProgressOutputCore = coreJobService.CreateJobAndProgress(sessionId, createJobAndProgressData, dataFormat);
                    // A null core result leaves the freshly constructed output unchanged, so the
                    // caller gets an empty JobProgressOutput rather than null.
                    if (jobProgressOutputCore != null)
                    {
                        jobProgressOutput.ConvertFromCoreModel(jobProgressOutputCore);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return jobProgressOutput;
        }

        /// <summary>
        /// Writes new values for a job's variables. The values are converted using the endpoint's
        /// data format, and a VariableFilter aimed at that job is built. Both are passed to the
        /// core UpdateVariables call.
        /// </summary>
        public void UpdateJobVariables(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity, UpdatedVariableCollection updatedVariables)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("variables", updatedVariables);
                // Runs after the null check on jobIdentity, because it dereferences
                // jobIdentity.Id.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    var dataFormat = DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                    VariableCollection variableCollection = new VariableCollection();
                    // The chosen format is passed to the conversion as its numeric value.
                    variableCollection = updatedVariables.ConvertToVariableCoreModel((short)dataFormat);
                    // Every id slot in the filter is filled from the job's id: the variable's
                    // OwnerId and the process identity's Id both take jobIdentityCore.Id, and
                    // UseJobVariableCollection is turned off.
                    var variableFilter = new VariableFilter();
                    variableFilter.JobIdentity = jobIdentityCore;
                    variableFilter.VariableIdentity = new DalsaTix.Core.Model.Variables.VariableIdentity();
                    variableFilter.VariableIdentity.OwnerId = jobIdentityCore.Id;
                    variableFilter.UseJobVariableCollection = false;
                    variableFilter.ProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                    variableFilter.ProcessIdentity.Id = jobIdentityCore.Id;
                    coreJobService.UpdateVariables(sessionId, variableFilter, variableCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Asks the core service to re-evaluate the precondition of one job, after checking that
        /// the identity and its Id are present. The core method name is RevaluatePrecondition,
        /// spelled as shown.
        /// </summary>
        public void ReevaluatePrecondition(string sessionId, Sdk.Model.Jobs.JobIdentity jobIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    JobIdentity jobIdentityCore = jobIdentity.ConvertToCoreModel();
                    coreJobService.RevaluatePrecondition(sessionId, jobIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Creates a job from a process and starts it at a chosen activity, returning the new job's
        /// identity in SDK form. The process version decides which core creation method is called.
        /// Optional initialization data is built the same way as in CreateJobAndProgress.
        /// </summary>
        public Sdk.Model.Jobs.JobIdentity CreateJobAndStartAt(string sessionId, Sdk.Model.Processes.ProcessIdentity processIdentity,
      JobInitialization jobInitialization, Sdk.Model.Activities.ProcessActivityIdentity processActivityIdentity)
        {
            var jobIdentity = new Sdk.Model.Jobs.JobIdentity();
            ProcessIdentity processIdentityCore = null;
            ProcessInitialization processInitializationCore = null;
            DalsaTix.Core.Model.Activities.ProcessActivityIdentity coreProcessActivityIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);

                using (CoreServiceChannelFactory<IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService coreJobService = channelFactory.CreateChannel();
                    // The generic CoreModelConverter is used here instead of the conversion
                    // extension methods used elsewhere in this class.
                    processIdentityCore = new CoreModelConverter<ProcessIdentity>().ConvertToCoreModel(processIdentity);
                    if (jobInitialization != null)
                    {

                        processInitializationCore = new ProcessInitialization
                        {
                            StartDate = jobInitialization.StartDate
                        };
                        if (jobInitialization.InputVariables != null)
                        {
                            foreach (InputVariable inputVariable in jobInitialization.InputVariables)
                            {
                                var jobVariable = new JobVariable
                                {
                                    Id = inputVariable.Id,
                                    Value = inputVariable.Value
                                };
                                processInitializationCore.InputVariables.Add(jobVariable);
                            }
                        }
                    }
                    coreProcessActivityIdentity = new CoreModelConverter<ProcessActivityIdentity>().ConvertToCoreModel(processActivityIdentity);
                    // The starting point is passed as a NodeIdentity built from the converted
                    // activity's NodeId and ActivityName.
                    var nodeIdentity = new NodeIdentity()
                    {
                        Id = coreProcessActivityIdentity.NodeId,
                        Name = coreProcessActivityIdentity.ActivityName
                    };
                    var dataFormat = DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }
                    var jobIdentityCore = new DalsaTix.Core.Model.Jobs.JobIdentity();
                    // The version picks the core method: for example, Version 0 or -1 calls
                    // CreateNewJobAndStartAt, while Version 3 calls
                    // CreateNewJobAndStartAtUsingVersion.
                    if (processIdentityCore.Version <= 0)
                    {
                        jobIdentityCore = coreJobService.CreateNewJobAndStartAt(sessionId, processIdentityCore, nodeIdentity, processInitializationCore, dataFormat);
                    }
                    else if (processIdentityCore.Version > 0)
                    {
                        jobIdentityCore = coreJobService.CreateNewJobAndStartAtUsingVersion(sessionId, processIdentityCore, nodeIdentity, processInitializationCore, dataFormat);
                    }
                    // The returned core identity is converted into the SDK object created at the
                    // top, which is what the method returns.
                    jobIdentity.ConvertFromCoreModel(jobIdentityCore);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return jobIdentity;
        }
    }
}
