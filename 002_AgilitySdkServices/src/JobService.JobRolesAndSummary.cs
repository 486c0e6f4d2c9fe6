/*
 * Exposes job operations to SDK callers by converting SDK model objects into core model objects,
 * calling the matching operation on a core job service channel, and converting the reply back into
 * SDK types. Every method opens its own channel factory in a using block, so the factory is
 * disposed when the call ends, and creates one channel from it. Where a core call takes a response
 * format, XML is used unless the current WCF endpoint is a JSON endpoint. Any exception inside a
 * method's try block, whether from argument validation, conversion or the remote call, is caught
 * and rethrown as the fault built by ExceptionHandler. GetSubJobViewerData2 and
 * GetSubJobViewerData3 can make an extra lookup through this class's GetJobProcessIdentity when no
 * usable process identity is supplied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Synchronous;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The Job Service.
    /// </summary>
    public partial class JobService : DefaultSdkServiceBehavior, IJobService
    {
        /// <summary>
        /// Creates a job for a process type.
        /// </summary>
        /// <param name="sessionId">User's session Id.</param>
        /// <param name="processType">Type of the process.</param>
        /// <param name="caseReference">Case Reference.</param>
        /// <param name="processIdentity">The Process Identity.</param>
        /// <param name="jobInitialization">The job initialization.</param>
        /// <returns>Job Identity.</returns>
        public JobIdentity CreateJobUsingProcessType(string sessionId, short processType, string caseReference, ProcessIdentity processIdentity, JobInitialization2 jobInitialization)
        {
            // On success this instance is filled from the core reply just before it is returned;
            // on any failure the method throws, so it is never returned unfilled.
            JobIdentity jobIdentity = new JobIdentity();
            // These core-side values are declared before the try block but are only assigned and
            // read inside it.
            DalsaTix.Core.Model.Enumerations.ProcessType internalProcessType = default(DalsaTix.Core.Model.Enumerations.ProcessType);
            DalsaTix.Core.Model.Processes.ProcessIdentity internalProcessIdentity = null;
            DalsaTix.Core.Model.Processes.ProcessInitialization processInitialization = null;
            try
            {
                // A new factory is created for each call and disposed when the using block exits,
                // so no channel outlives this method.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();

                    // The SDK process identity is converted with the generic CoreModelConverter
                    // rather than an extension method, and it is not passed through
                    // ArgumentValidator first.
                    internalProcessIdentity = new CoreModelConverter<DalsaTix.Core.Model.Processes.ProcessIdentity>().ConvertToCoreModel(processIdentity);

                    // The short is cast straight to the core ProcessType enum with no range check,
                    // so a number that matches no defined member is still sent as that raw enum
                    // value.
                    internalProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)processType;

                    // When jobInitialization is null, processInitialization stays null and the
                    // core call receives null for it.
                    if (jobInitialization != null)
                    {
                        processInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization();
                        // Only the start date, an optional preset job identity and the input
                        // variables' ids and values are copied onto the core initialization.
                        processInitialization.StartDate = jobInitialization.StartDate;
                        if (jobInitialization.JobIdentity != null)
                        {
                            // A preset job identity is converted only when one is supplied;
                            // otherwise the core initialization keeps whatever JobIdentity its
                            // constructor gives it.
                            processInitialization.JobIdentity = jobInitialization.JobIdentity.ConvertToCoreModel();
                        }
                        if (jobInitialization.InputVariables != null)
                        {
                            // Each SDK input becomes a new core JobVariable holding just its Id
                            // and Value, appended in input order; this loop does no merging, so
                            // two inputs with the same id are both added.
                            foreach (var input in jobInitialization.InputVariables)
                            {
                                var jobVariable = new DalsaTix.Core.Model.Variables.JobVariable();
                                jobVariable.Id = input.Id;
                                jobVariable.Value = input.Value;
                                // Relies on InputVariables already being a usable collection on a
                                // freshly constructed ProcessInitialization, since nothing here
                                // creates it.
                                processInitialization.InputVariables.Add(jobVariable);
                            }
                        }
                    }

                    // XML is the default response format and is switched to JSON only when the
                    // current WCF endpoint is a JSON endpoint; every method here that passes a
                    // format makes the same choice.
                    DalsaTix.Core.Model.Enumerations.DataFormat rdataFormat = (DalsaTix.Core.Model.Enumerations.DataFormat)DataFormat.Xml;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        rdataFormat = DataFormat.Json;
                    }

                    var internalJobIdentity = new DalsaTix.Core.Model.Jobs.JobIdentity();

                    // The core call receives the converted process type, the case reference as
                    // given, the converted process identity, the optional initialization and the
                    // chosen format, and its result replaces the identity created on the line
                    // above.
                    internalJobIdentity = jobChannel.CreateJobUsingProcessType(sessionId, internalProcessType, caseReference, internalProcessIdentity, processInitialization, rdataFormat);
                    // Copies the core identity's data into the SDK identity created at the top of
                    // the method.
                    jobIdentity.ConvertFromCoreModel(internalJobIdentity);
                }
            }
            catch (Exception error)
            {
                // The handler's returned exception is thrown here, so every failure, whether from
                // conversion or the remote call, reaches the caller as a fault rather than as the
                // raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return jobIdentity;
        }

        /// <summary>
        /// Gets the subjob viewer data.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="subJobIdentity">The sub job identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>
        /// Job Processes.
        /// </returns>
        public string GetSubJobViewerData(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity)
        {
            // Replaced by the MapData string from the core reply and returned as-is, so if the
            // core reply carries a null MapData, null is returned.
            string mapData = string.Empty;
            try
            {
                // Both identities and their ids must be present: a null object or a null or empty
                // id fails validation, and the catch below turns that failure into a fault. This
                // variant has no fallback lookup for a missing process identity.
                ArgumentValidator.ValidateForNotNull("jobIdentity", subJobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", subJobIdentity.JobId);

                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

                // The channel is opened only after all four validations have passed, so invalid
                // input never reaches the core service.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    // The converted sub-job identity is the object sent to the core call, so the
                    // count reset on the next line applies only to this copy.
                    DalsaTix.Core.Model.Jobs.JobIdentity internalJobIdentity = subJobIdentity.ConvertToCoreModel();
                    internalJobIdentity.EmbeddedProcessCount = 0; // Initialize top level parent identity to 0

                    // Same XML-or-JSON choice as the other methods; the format applies to the map
                    // data the core service returns.
                    DalsaTix.Core.Model.Enumerations.DataFormat rdataFormat = (DalsaTix.Core.Model.Enumerations.DataFormat)DataFormat.Xml;
                    if (DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint())
                    {
                        rdataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    var internalProcessIdentity = processIdentity.ConvertToCoreModel();
                    // Always asks for map data without sub-job properties (the final false) and
                    // keeps only the MapData string from the reply, discarding the rest of the
                    // result.
                    mapData = jobChannel.GetSubJobXmlMapControlData(sessionId, internalJobIdentity, internalProcessIdentity, rdataFormat, false).MapData;
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return mapData;
        }

        /// <summary>
        /// Gets the subjob viewer data 2.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="subJobIdentity">The sub job identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="getSubJobProperties">if set to <c>true</c> [get sub job properties].</param>
        /// <returns>
        /// Get the Subjob View data.
        /// </returns>
        public ProcessViewerData GetSubJobViewerData2(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity, bool getSubJobProperties)
        {
            // On success this is filled from the whole core reply, not just its map data, which is
            // what sets it apart from GetSubJobViewerData.
            ProcessViewerData processViewerData = new ProcessViewerData();

            try
            {
                // Only the sub-job identity and its JobId are required here; processIdentity may
                // be null or have an empty Id because it is looked up below in that case.
                ArgumentValidator.ValidateForNotNull("subJobIdentity", subJobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", subJobIdentity.JobId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    // The EmbeddedProcessCount is not reset here, so the count carried by the
                    // converted identity is sent to the core unchanged.
                    DalsaTix.Core.Model.Jobs.JobIdentity internalJobIdentity = subJobIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Enumerations.DataFormat rdataFormat = (DalsaTix.Core.Model.Enumerations.DataFormat)DataFormat.Xml;
                    if (DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint())
                    {
                        rdataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The fallback looks up the process by SubJobId, not JobId, wrapped in a new
                    // job identity; for example a sub-job with JobId "A" and SubJobId "B" uses the
                    // process of "B". The lookup runs while this method's channel factory is still
                    // open.
                    if (processIdentity == null || string.IsNullOrEmpty(processIdentity.Id))
                    {
                        ///This is in resilient code we put in place as a stop gap measure because this method does keep erroring out 
                        ///when we pass processIdentity as null. The WCF contract requires this processIdentity, 
                        ///so we cannot make this parameter optional.
                        processIdentity = this.GetJobProcessIdentity(sessionId, new Agility.Sdk.Model.Jobs.JobIdentity { Id = subJobIdentity.SubJobId });
                    }
                    // Whichever identity is used, supplied or looked up, is converted here;
                    // reassigning the parameter above does not change the caller's reference.
                    var internalProcessIdentity = processIdentity.ConvertToCoreModel();
                    // getSubJobProperties is passed straight through, so the caller decides
                    // whether the core includes sub-job properties in the reply.
                    var data = jobChannel.GetSubJobXmlMapControlData(sessionId, internalJobIdentity, internalProcessIdentity, rdataFormat, getSubJobProperties);
                    // The full core reply is converted without a null check, so what happens on a
                    // null reply is decided by ConvertFromCoreModel.
                    processViewerData.ConvertFromCoreModel(data);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return processViewerData;
        }

        /// <summary>
        /// Gets the subjob viewer data 3.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="subJobIdentity">The sub job identity.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="getSubJobProperties">if set to <c>true</c> [get sub job properties].</param>
        /// <returns>
        /// Get the Subjob View data.
        /// </returns>
        public ProcessViewerData2 GetSubJobViewerData3(string sessionId, SubJobIdentity subJobIdentity, ProcessIdentity processIdentity, bool getSubJobProperties)
        {
            // Same flow as GetSubJobViewerData2, including the fallback lookup; only the result
            // type ProcessViewerData2 that the core reply is converted into differs.
            ProcessViewerData2 processViewerData = new ProcessViewerData2();

            try
            {
                // As in GetSubJobViewerData2, only the sub-job identity and its JobId are
                // validated; the process identity is optional.
                ArgumentValidator.ValidateForNotNull("subJobIdentity", subJobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", subJobIdentity.JobId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity internalJobIdentity = subJobIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Enumerations.DataFormat rdataFormat = (DalsaTix.Core.Model.Enumerations.DataFormat)DataFormat.Xml;
                    if (DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint())
                    {
                        rdataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // A null process identity or one with a null or empty Id triggers the lookup
                    // by SubJobId, exactly as in GetSubJobViewerData2.
                    if (processIdentity == null || string.IsNullOrEmpty(processIdentity.Id))
                    {
                        ///This is in resilient code we put in place as a stop gap measure because this method does keep erroring out 
                        ///when we pass processIdentity as null. The WCF contract requires this processIdentity, 
                        ///so we cannot make this parameter optional.
                        processIdentity = this.GetJobProcessIdentity(sessionId, new Agility.Sdk.Model.Jobs.JobIdentity { Id = subJobIdentity.SubJobId });
                    }
                    var internalProcessIdentity = processIdentity.ConvertToCoreModel();
                    // The same core operation as the other viewer methods, with the caller's
                    // getSubJobProperties flag passed through.
                    var data = jobChannel.GetSubJobXmlMapControlData(sessionId, internalJobIdentity, internalProcessIdentity, rdataFormat, getSubJobProperties);
                    processViewerData.ConvertFromCoreModel(data);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return processViewerData;
        }

        /// <summary>
        /// Evaluate Score.
        /// </summary>
        /// <param name="sessionId">SessionId.</param>
        /// <param name="job">Agility.Sdk.Model.Jobs.JobIdentity.</param>
        /// <returns>Returns score.</returns>
        public int EvaluateScore(string sessionId, Agility.Sdk.Model.Jobs.JobIdentity job)
        {
            // Returns the core service's score unchanged; the initial 0 is never returned by
            // itself, because a failure throws instead of returning.
            int score = 0;
            DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity = null;

            try
            {
                // Only the object is checked for null; its id is not validated here, so the core
                // service receives whatever id the identity carries.
                ArgumentValidator.ValidateForNotNull("jobIdentity", job);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    // Converted with the generic CoreModelConverter, as in
                    // CreateJobUsingProcessType.
                    jobIdentity = new CoreModelConverter<DalsaTix.Core.Model.Jobs.JobIdentity>().ConvertToCoreModel(job);
                    score = jobChannel.EvaluateScore(sessionId, jobIdentity);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return score;
        }

        /// <summary>
        /// Creates the job withcase and progress.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The Process Identity.</param>
        /// <param name="jobInitialization">The Job Initialization</param>
        /// <param name="variablesToReturn">The Output variables</param>
        /// <returns>
        /// SyncJob.
        /// </returns>
        public SyncJob CreateJobSync(string sessionId, ProcessIdentity processIdentity, JobInitialization jobInitialization, VariableIdentityCollection variablesToReturn)
        {
            // On success this is filled from the core reply inside the inner using block below.
            SyncJob syncJob = new SyncJob();
            DalsaTix.Core.Model.Processes.ProcessIdentity internalProcessIdentity = null;
            DalsaTix.Core.Model.Processes.ProcessInitialization processInitialization = null;
            try
            {
                // Only processIdentity is required; jobInitialization and variablesToReturn may be
                // null.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    internalProcessIdentity = new CoreModelConverter<DalsaTix.Core.Model.Processes.ProcessIdentity>().ConvertToCoreModel(processIdentity);

                    // Same input copying as CreateJobUsingProcessType, except that no preset job
                    // identity is copied, because only the start date and input variables are read
                    // here.
                    if (jobInitialization != null)
                    {
                        processInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization();
                        processInitialization.StartDate = jobInitialization.StartDate;
                        if (jobInitialization.InputVariables != null)
                        {
                            foreach (var input in jobInitialization.InputVariables)
                            {
                                var jobVariable = new DalsaTix.Core.Model.Variables.JobVariable();
                                jobVariable.Id = input.Id;
                                jobVariable.Value = input.Value;
                                processInitialization.InputVariables.Add(jobVariable);
                            }
                        }
                    }

                    // An empty core collection is always created, so the core input receives an
                    // empty list rather than null when variablesToReturn is null.
                    var outputVars = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                    if (variablesToReturn != null)
                    {
                        // Conversion fills the supplied outputVars collection in place rather than
                        // returning a new one, so outputVars must exist before this call.
                        variablesToReturn.ConvertCollectionToCoreModel(outputVars);
                    }

                    // Same XML-or-JSON choice as the other methods, passed alongside the input
                    // object to the core call.
                    DalsaTix.Core.Model.Enumerations.DataFormat rdataFormat = (DalsaTix.Core.Model.Enumerations.DataFormat)DataFormat.Xml;
                    if (DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint())
                    {
                        rdataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The inputs are wrapped in a disposable CreateJobSyncInput that is disposed
                    // right after the call. The case reference is an empty string and the
                    // remaining arguments are fixed false and null values, so none of them can be
                    // set through this method.
                    using (CreateJobSyncInput data = new CreateJobSyncInput(internalProcessIdentity, string.Empty, processInitialization, outputVars, false, null, false, null))
                    {
                        var sJob = jobChannel.CreateJobSync(sessionId, data, rdataFormat);
                        // The reply is converted while the input object and the factory are both
                        // still open.
                        syncJob.ConvertFromCoreModel(sJob);
                    }
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return syncJob;
        }

        /// <summary>
        /// Gets the job role.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns>
        /// Job Role.
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public JobRole GetJobRole(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
        {
            // When the core returns null for the role, this empty JobRole is returned instead of
            // null, so a missing role is not signalled by a null result.
            JobRole result = new JobRole();

            try
            {
                // Both identities must be non-null; their ids are not validated here.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();

                    var ijobIdentity = jobIdentity.ConvertToCoreModel();
                    var iRoleIdentity = roleIdentity.ConvertToCoreModel();
                    // The converted job and role identities go to the core GetJobRole operation in
                    // one call.
                    var internalJobRole = jobChannel.GetJobRole(sessionId, ijobIdentity, iRoleIdentity);

                    if (internalJobRole != null)
                    {
                        result.ConvertFromCoreModel(internalJobRole);
                    }
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return result;
        }

        /// <summary>
        /// Gets the job role2.
        /// </summary>
        /// <param name="sessionId">The Session Id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns>
        /// Job Role.
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public JobRole2 GetJobRole2(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
        {
            // All three role methods make the same core GetJobRole call and differ only in the SDK
            // role type the reply is converted into, here JobRole2.
            JobRole2 result = new JobRole2();

            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();

                    var ijobIdentity = jobIdentity.ConvertToCoreModel();
                    var iRoleIdentity = roleIdentity.ConvertToCoreModel();
                    var internalJobRole = jobChannel.GetJobRole(sessionId, ijobIdentity, iRoleIdentity);

                    // As in GetJobRole, a null core reply leaves the empty JobRole2 to be returned
                    // rather than null.
                    if (internalJobRole != null)
                    {
                        result.ConvertFromCoreModel(internalJobRole);
                    }
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return result;
        }

        /// <summary>
        /// Gets the job role3.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="roleIdentity">The role identity.</param>
        /// <returns>
        /// Job Role.
        /// </returns>
        public JobRole3 GetJobRole3(string sessionId, JobIdentity jobIdentity, RoleIdentity roleIdentity)
        {
            // Same core call as GetJobRole and GetJobRole2; the reply is converted into JobRole3,
            // with the same empty-result behaviour when the core returns null.
            JobRole3 result = new JobRole3();

            try
            {
                // Both identities are checked only for null before the channel is opened.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();

                    var ijobIdentity = jobIdentity.ConvertToCoreModel();
                    var iRoleIdentity = roleIdentity.ConvertToCoreModel();
                    var internalJobRole = jobChannel.GetJobRole(sessionId, ijobIdentity, iRoleIdentity);

                    if (internalJobRole != null)
                    {
                        result.ConvertFromCoreModel(internalJobRole);
                    }
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return result;
        }

        /// <summary>
        /// Upgrades the jobs with the provided new Process Id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="upgradeJobFilter">The upgrade job filter.</param>
        /// <returns>
        /// Success or failure message.
        /// </returns>
        public string UpgradeJobs2(string sessionId, UpgradeJobFilter upgradeJobFilter)
        {
            // Holds the core return code: 0 selects the success message and any other value is
            // formatted into the failure message.
            int internalReturnValue = 0;
            string returnValue = string.Empty;
            try
            {
                // The filter must be non-null; its contents are converted and sent to the core
                // without further checks here.
                ArgumentValidator.ValidateForNotNull("UpgradeJobFilter", upgradeJobFilter);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    var internalJobFilter = upgradeJobFilter.ConvertToCoreModel();
                    // The core operation reports its outcome as an integer rather than throwing,
                    // so the code is examined after the call.
                    internalReturnValue = jobChannel.UpgradeJobs2(sessionId, internalJobFilter);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            // The message is built outside the try block, so an error while loading or formatting
            // the string is not turned into a fault. For example, a core result of 3 passes 3 as
            // the argument to the failure text, formatted with the invariant culture.
            if (internalReturnValue != 0)
            {
                returnValue = string.Format(CultureInfo.InvariantCulture, Agility.Common.Strings.GetString(Agility.Common.StringName.MsgFailedUpgradeProcessOne), internalReturnValue);
            }
            else
            {
                // A return code of exactly 0 gives the fixed success message with no argument.
                returnValue = Agility.Common.Strings.GetString(Agility.Common.StringName.MsgSuccessfulJobUpgraded);
            }

            return returnValue;
        }

        /// <summary>
        /// Creates the Job, Case and starts the Job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The Process Identity.</param>
        /// <param name="caseIdentity">The Case Identity.</param>
        /// <param name="jobInitialization">The Job Initialization.</param>
        /// <returns>
        /// JobProgressOutput.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InCase", Justification = "Approved signature")]
        public JobProgressOutput CreateJobInCaseAndProgress(string sessionId, Agility.Sdk.Model.Processes.ProcessIdentity processIdentity, Agility.Sdk.Model.CaseProcesses.CaseIdentity caseIdentity, JobInitialization jobInitialization)
        {
            // Returned empty, not null, if the core call returns no output.
            JobProgressOutput jobProgressOutput = new JobProgressOutput();
            DalsaTix.Core.Model.Processes.ProcessInitialization processInitialization = null;
            try
            {
                // Both the process and the case identity are required; jobInitialization may be
                // null, in which case the core receives no initialization.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("caseIdentity", caseIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    var internalProcessIdentity = processIdentity.ConvertToCoreModel();
                    var internalCaseIdentity = caseIdentity.ConvertToCoreModel();
                    // Same input copying as CreateJobSync: only the start date and the input
                    // variables' ids and values are carried over.
                    if (jobInitialization != null)
                    {
                        processInitialization = new DalsaTix.Core.Model.Processes.ProcessInitialization();
                        processInitialization.StartDate = jobInitialization.StartDate;
                        if (jobInitialization.InputVariables != null)
                        {
                            foreach (var input in jobInitialization.InputVariables)
                            {
                                var jobVariable = new DalsaTix.Core.Model.Variables.JobVariable();
                                jobVariable.Id = input.Id;
                                jobVariable.Value = input.Value;
                                processInitialization.InputVariables.Add(jobVariable);
                            }
                        }
                    }

                    DalsaTix.Core.Model.Enumerations.DataFormat rdataFormat = (DalsaTix.Core.Model.Enumerations.DataFormat)DataFormat.Xml;
                    if (DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint())
                    {
                        rdataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    DalsaTix.Core.Model.Jobs.JobProgressOutput jobOutput = null;

                    // The core input is built property by property, and CreateJobIncase is always
                    // true on this path, so the new job is tied to the supplied case.
                    var createJob = new DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput();
                    createJob.ProcessIdentity = internalProcessIdentity;
                    createJob.ProcessInitialization = processInitialization;
                    createJob.CaseIdentity = internalCaseIdentity;
                    createJob.CreateJobIncase = true;
                    // One core call creates the job and progresses it, using the chosen response
                    // format.
                    jobOutput = jobChannel.CreateJobAndProgress(sessionId, createJob, rdataFormat);
                    // A null core reply leaves the empty JobProgressOutput created at the top to
                    // be returned.
                    if (jobOutput != null)
                    {
                        jobProgressOutput.ConvertFromCoreModel(jobOutput);
                    }
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }
            return jobProgressOutput;
        }

        /// <summary>
        /// Gets the jobs summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobSummaryFilter">The job summary filter.</param>
        /// <returns>Jobs summary collection.</returns>
        public JobsSummaryCollection GetJobsSummary(string sessionId, Agility.Sdk.Model.Jobs.JobSummaryFilter jobSummaryFilter)
        {
            // Filled from the core result; on failure the method throws instead.
            JobsSummaryCollection jobsSummaryCollection = new JobsSummaryCollection();
            try
            {
                // No argument validation is done here, because the filter is optional.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobSummaryFilter internalJobsSummaryFilter = null;
                    // A null filter is passed on as null rather than replaced by an empty filter,
                    // so how "no filter" is handled is up to the core service.
                    if (jobSummaryFilter != null)
                    {
                        internalJobsSummaryFilter = jobSummaryFilter.ConvertToCoreModel();
                    }

                    var internalJobsSummaryCollection = jobChannel.GetJobsSummary(sessionId, internalJobsSummaryFilter);
                    // The core collection is converted directly, without a null check.
                    jobsSummaryCollection.ConvertFromCoreModel(internalJobsSummaryCollection);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return jobsSummaryCollection;
        }

        /// <summary>
        /// Gets the jobs summary with query.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="queryIdentity">The query identity associated with the jobs being requested.</param>
        /// <param name="groupByField">Identity of the field to use to group the summary results.</param>
        /// <returns>
        /// Jobs summary collection.
        /// </returns>
        public JobsSummaryResults GetJobsSummaryWithQuery(string sessionId, QueryIdentity queryIdentity, Agility.Sdk.Model.Jobs.JobField groupByField)
        {
            // Filled from the core result; both arguments are optional and may be null.
            JobsSummaryResults jobsSummaryResults = new JobsSummaryResults();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    // The query identity and the group-by field are each converted only when
                    // present, otherwise null is sent for that argument.
                    DalsaTix.Core.Model.Queries.QueryIdentity internalQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        internalQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobField field = null;
                    if (groupByField != null)
                    {
                        field = groupByField.ConvertToCoreModel();
                    }

                    // Both optional values, converted or null, go to the core in a single call.
                    var internalJobsSummaryResults = jobChannel.GetJobsSummaryWithQuery(sessionId, internalQueryIdentity, field);
                    jobsSummaryResults.ConvertFromCoreModel(internalJobsSummaryResults);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return jobsSummaryResults;
        }

        /// <summary>
        /// Gets the job process identity.
        /// </summary>
        /// <param name="sessionId">The Session Id</param>
        /// <param name="jobIdentity">Job identity</param>
        /// <param name="embeddedProcessCount">EmbeddedProcessCount</param>
        /// <returns>Job process identity</returns>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public ProcessIdentity GetJobProcessIdentity2(string sessionId, JobIdentity jobIdentity, short embeddedProcessCount)
        {
            // Filled from the core reply on success; failures throw instead.
            ProcessIdentity processIdentity = new ProcessIdentity();

            try
            {
                // jobIdentity must be non-null; its id is not validated here.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> factory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService jobChannel = factory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity primeJob = null;

                    if (jobIdentity != null)
                    {
                        primeJob = jobIdentity.ConvertToCoreModel();
                        // The caller's embeddedProcessCount overrides whatever count the converted
                        // identity carried; for example, passing 2 sends 2 whatever count
                        // jobIdentity had, and passing 0 matches the reset done in
                        // GetSubJobViewerData.
                        primeJob.EmbeddedProcessCount = embeddedProcessCount;
                    }

                    var procesIdentityPrime = jobChannel.GetJobProcessIdentity2(sessionId, primeJob);
                    // The core process identity is converted into the SDK identity created at the
                    // top, without a null check on the reply.
                    processIdentity.ConvertFromCoreModel(procesIdentityPrime);
                }
            }
            catch (Exception error)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(error);
            }

            return processIdentity;
        }
    }
}
