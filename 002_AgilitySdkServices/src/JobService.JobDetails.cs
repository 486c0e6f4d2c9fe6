/*
 * Exposes read-only job queries as a service by forwarding each request to a core job or process
 * service and translating data in both directions. Every method follows the same sequence:
 * allocate an empty SDK result, validate required arguments, open a channel factory for one call,
 * convert SDK inputs with ConvertToCoreModel, call the core operation, and fill the SDK result
 * with ConvertFromCoreModel. No state is shared between calls, because each request builds and
 * disposes its own factory. All exceptions, including argument validation failures, go to
 * ExceptionHandler.ProcessExceptionAsFault, and the exception it returns is thrown instead. Where
 * a method checks the core result for null, the caller gets the empty object allocated at the
 * start rather than null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;

using Agility.Common.Validation;

using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Variables;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// A Webservice providing access to Galtarix TaldeRo job information.
    /// </summary>
    public partial class JobService : DefaultSdkServiceBehavior, Model.Interfaces.Services.IJobService
    {
        /// <summary>
        /// Gets the counts of the jobs that match against the filter provided.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobCountFilter">Represent object holding filters to get different counts of jobs.</param>
        /// <returns>Counts of jobs that match against the filter provided</returns>
        public Model.Jobs.JobCountCollection GetJobCount(string sessionId, Model.Jobs.JobCountFilter jobCountFilter)
        {
            // The result is allocated before the try so it is in scope for the final return; it is
            // filled only after the core call succeeds.
            Model.Jobs.JobCountCollection jobCountCollection = new Model.Jobs.JobCountCollection();
            try
            {
                // Validation runs inside the try, so a null filter reaches the caller as a
                // processed fault like any other error, not as a raw argument exception.
                ArgumentValidator.ValidateForNotNull("jobCountFilter", jobCountFilter);
                // A new channel factory is built for this single call and disposed when the using
                // block ends, so the channel created from it must not be kept or used after the
                // block.
                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    // The SDK filter has to be converted first because the core operation takes
                    // its own JobCountFilter type, not the SDK one.
                    DalsaTix.Core.Model.Jobs.JobCountFilter jobCountFilterToBeSent = jobCountFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobCountCollection coreJobCountCollection = jobService.GetJobCountsUsingFilterCriteria(sessionId, jobCountFilterToBeSent);
                    // The core counts are copied into the instance allocated at the top, and that
                    // same instance is what the method returns.
                    jobCountCollection.ConvertFromCoreModel(coreJobCountCollection);
                }
            }
            catch (Exception exception)
            {
                // The original exception is handed to ProcessExceptionAsFault rather than
                // rethrown, and the exception that method returns is what the caller receives.
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobCountCollection;
        }

        /// <summary>
        /// Gets the counts of the jobs that match against the filter provided.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobCountFilter">Represent object holding filters to get different counts of jobs.</param>
        /// <returns>Counts of jobs that match against the filter provided</returns>
        public Model.Jobs.JobCount2Collection GetJobCount2(string sessionId, Model.Jobs.JobCountFilter jobCountFilter)
        {
            // Uses the same core GetJobCountsUsingFilterCriteria operation as GetJobCount; only
            // the flag set below and the SDK result type differ.
            Model.Jobs.JobCount2Collection jobCountCollection = new Model.Jobs.JobCount2Collection();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobCountFilter", jobCountFilter);
                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    DalsaTix.Core.Model.Jobs.JobCountFilter jobCountFilterToBeSent = jobCountFilter.ConvertToCoreModel();
                    // Set after ConvertToCoreModel because the flag lives on the converted core
                    // filter that is actually sent; this flag is the only difference in the
                    // request compared with GetJobCount.
                    jobCountFilterToBeSent.IsGetJobCount2 = true;
                    DalsaTix.Core.Model.Jobs.JobCountCollection coreJobCountCollection = jobService.GetJobCountsUsingFilterCriteria(sessionId, jobCountFilterToBeSent);
                    // The core returns the same JobCountCollection type as in GetJobCount, but
                    // here it is converted into the JobCount2Collection result type.
                    jobCountCollection.ConvertFromCoreModel(coreJobCountCollection);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobCountCollection;
        }

        /// <summary>
        /// Gets the current history events for the specified job.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <returns>The JobEventCollection object containing the job event history</returns>
        public Model.Jobs.JobEventCollection GetJobEvents(string sessionId, Model.Jobs.JobIdentity jobIdentity)
        {
            Model.Jobs.JobEventCollection jobEventCollection = new Model.Jobs.JobEventCollection();
            try
            {
                // Only the identity object is checked here; unlike GetJobInfo or GetJobHistory, an
                // empty Id string is not rejected before the core call.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobEventCollection jobEventCollectionFromDalsaTix = jobService.GetJobEvents(sessionId, coreJobIdentity);
                    // A null core result is skipped, so the caller receives the empty collection
                    // allocated at the start instead of null.
                    if (jobEventCollectionFromDalsaTix != null)
                    {
                        jobEventCollection.ConvertFromCoreModel(jobEventCollectionFromDalsaTix);
                    }
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobEventCollection;
        }

        /// <summary>
        /// Gets a subset of job details.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <param name="filter">The job history filter.</param>
        /// <param name="maxWQFieldCount">The max number of fields for the customized web queue.</param>
        /// <returns>Job properties</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public Model.Jobs.JobProperties GetMinJobDetails(string sessionId, Model.Jobs.JobIdentity jobIdentity, Model.Jobs.JobHistoryFilter filter, short maxWQFieldCount)
        {
            Model.Jobs.JobProperties jobProperties = new Model.Jobs.JobProperties();

            try
            {
                // As in GetJobEvents, only the identity object is validated; its Id is passed to
                // the core service without an emptiness check.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // An empty core filter is the default, so the core call never receives a null
                    // filter here, unlike GetJobInfo, which passes null when no filter is given.
                    DalsaTix.Core.Model.Jobs.JobHistoryFilter coreJobHistoryFilter = new DalsaTix.Core.Model.Jobs.JobHistoryFilter();
                    if (filter != null)
                    {
                        coreJobHistoryFilter = filter.ConvertToCoreModel();
                    }

                    // The data format defaults to SOAP and switches to JSON only when the current
                    // request came in on a JSON endpoint; the choice is passed on to the core
                    // call.
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // maxWQFieldCount is forwarded unchanged; no range check is made on it here,
                    // so any short value, including zero or a negative one, reaches the core
                    // service.
                    DalsaTix.Core.Model.Jobs.JobProperties jobPropertiesFromDalsaTix = jobService.GetMinJobDetails(sessionId, coreJobIdentity, coreJobHistoryFilter, maxWQFieldCount, dataFormat);
                    // A null core result leaves the freshly constructed JobProperties as the
                    // return value rather than returning null.
                    if (jobPropertiesFromDalsaTix != null)
                    {
                        jobProperties.ConvertFromCoreModel(jobPropertiesFromDalsaTix);
                    }
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobProperties;
        }

        /// <summary>
        /// Gets the job case roles.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <returns>Job roles</returns>
        public Model.Jobs.JobRoleCollection GetJobCaseRoles(string sessionId, Model.Jobs.JobIdentity jobIdentity)
        {
            // Roles are first converted into an intermediate SDK RoleCollection and then reshaped
            // into JobRole entries; the intermediate collection is not returned.
            Model.Roles.RoleCollection roles = new Model.Roles.RoleCollection();
            Model.Jobs.JobRoleCollection jobRoles = new Model.Jobs.JobRoleCollection();

            try
            {
                // Only the identity object is required; an empty Id is left for the core service
                // to handle.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Roles.RoleCollection rolesFromDalsaTix = jobService.GetJobRolesInformation(sessionId, coreJobIdentity);

                    // When the core returns null, the intermediate collection stays empty, the
                    // loop below does nothing, and an empty JobRoleCollection is returned.
                    if (rolesFromDalsaTix != null)
                    {
                        roles.ConvertFromCoreModel(rolesFromDalsaTix);
                    }

                    // Each role becomes exactly one JobRole, added in enumeration order, so a core
                    // result of three roles yields three job roles in the same order.
                    foreach (Model.Roles.Role role in roles)
                    {
                        Model.Jobs.JobRole jobRole = new Model.Jobs.JobRole();
                        jobRole.Identity = role.Identity;
                        // RoleType is set through the Value member of the JobRole's existing
                        // RoleType object, so this relies on JobRole creating that object itself;
                        // if it were null, this line would throw and end up as a fault.
                        jobRole.RoleType.Value = role.RoleType;
                        jobRole.AssociatedResources = role.AssociatedResources;
                        jobRoles.Add(jobRole);
                    }
                }
            }
            catch (Exception exception)
            {
                // This catch uses the short ExceptionHandler name through the using directive; it
                // is the same handler the other methods call by its full name.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobRoles;
        }

        /// <summary>
        /// Gets the job variable value.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <param name="variableIdentity">The variable identity.<see cref="Model.Variables.VariableIdentity" /></param>
        /// <returns>Job Variable value</returns>
        public Model.Variables.VariableValue GetJobVariableValue(string sessionId, Model.Jobs.JobIdentity jobIdentity, Model.Variables.VariableIdentity variableIdentity)
        {
            Model.Variables.VariableValue variableValue = new Model.Variables.VariableValue();

            try
            {
                // Both identities and both Id strings must be present; a null or empty Id on
                // either one fails validation before any channel is opened.
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);

                // The SDK Variable serves only as a conversion step; just its Value is copied into
                // the returned VariableValue.
                Model.Variables.Variable variable = new Model.Variables.Variable();

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityToBeSent = jobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Variables.VariableIdentity variableIdentityToBeSent = variableIdentity.ConvertToCoreModel();

                    // Only the Variable member of the core response is read; no other part of that
                    // response is used.
                    DalsaTix.Core.Model.Variables.Variable variableFromDalsaTix = jobService.GetJobVariableValue(sessionId, jobIdentityToBeSent, variableIdentityToBeSent).Variable;
                    variable.ConvertFromCoreModel(variableFromDalsaTix);
                    // Value comes from the converted SDK variable, whereas Found below is read
                    // directly from the core variable.
                    variableValue.Value = variable.Value;
                    variableValue.Found = variableFromDalsaTix.Found;
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return variableValue;
        }

        /// <summary>
        /// Retrieves a boolean that indicates whether or not access to the job is permitted.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <param name="accessType">The access type.</param>
        /// <returns>Boolean true if access permitted; otherwise false</returns>
        public bool IsAccessPermitted(string sessionId, Model.Jobs.JobIdentity jobIdentity, short accessType)
        {
            // Starts as false, but any failure throws a fault rather than returning this default,
            // so false from this method always comes from the core service.
            bool isAccessPermitted = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                // The Id must be non-empty as well as the identity non-null, matching the checks
                // in GetJobInfo and GetSubJobId.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityToBeSent = jobIdentity.ConvertToCoreModel();
                    // Replaces whatever embedded process count the caller's identity carried, so
                    // the access check is always made with a count of zero.
                    jobIdentityToBeSent.EmbeddedProcessCount = 0; // Original Job 
                    // A C# cast to an enumeration accepts any numeric value, so a short outside
                    // the defined AccessType members is passed to the core service unchanged.
                    isAccessPermitted = jobService.AccessPermitted(sessionId, jobIdentityToBeSent, (DalsaTix.Core.Model.Enumerations.AccessType)accessType);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return isAccessPermitted;
        }

        /// <summary>
        /// Gets the job process identity and creation details of specified job.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <param name="filter">The job history filter.</param>
        /// <returns>The job information.</returns>
        public Model.Jobs.JobInfo GetJobInfo(string sessionId, Model.Jobs.JobIdentity jobIdentity, Model.Jobs.JobHistoryFilter filter)
        {
            // JobInfo is assembled field by field from an intermediate JobProperties, obtained
            // through the same core GetMinJobDetails operation that GetMinJobDetails uses.
            Model.Jobs.JobInfo jobInfo = new Model.Jobs.JobInfo();
            Model.Jobs.JobProperties jobProperties = new Model.Jobs.JobProperties();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // Unlike GetMinJobDetails, no default filter is built: a null filter argument
                    // is sent to the core service as null.
                    DalsaTix.Core.Model.Jobs.JobHistoryFilter coreJobHistoryFilter = null;
                    if (filter != null)
                    {
                        coreJobHistoryFilter = filter.ConvertToCoreModel();
                    }

                    // Same format choice as in GetMinJobDetails: SOAP unless the request came in
                    // on a JSON endpoint.
                    DalsaTix.Core.Model.Enumerations.DataFormat dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Soap;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DalsaTix.Core.Model.Enumerations.DataFormat.Json;
                    }

                    // The field count argument is fixed at 30 here, in the position where
                    // GetMinJobDetails forwards its caller's maxWQFieldCount.
                    DalsaTix.Core.Model.Jobs.JobProperties jobPropertiesFromDalsaTix = jobService.GetMinJobDetails(sessionId, coreJobIdentity, coreJobHistoryFilter, 30, dataFormat);

                    // The user exception is created inside the try, so it too goes through
                    // ProcessExceptionAsFault before reaching the caller; its message is built
                    // from the caller's job Id.
                    if (jobPropertiesFromDalsaTix.ProcessIdentity == null)
                    {
                        // if Process Identity is null then means job Id is not valid ID 
                        throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.JOB_NOT_EXISTS_FOR_ID, jobIdentity.Id));
                    }

                    // Conversion happens only after the process identity check, so an unknown job
                    // never reaches the field copying below.
                    jobProperties.ConvertFromCoreModel(jobPropertiesFromDalsaTix);

                    // The identity placed in JobInfo is the caller's own argument, not the core
                    // one, and it is set only when the core result carries an identity; otherwise
                    // JobInfo keeps whatever its constructor gives.
                    if (jobPropertiesFromDalsaTix.JobIdentity != null)
                    {
                        jobInfo.JobIdentity = jobIdentity;
                    }

                    // These reads depend on the converted ProcessIdentity being set; the check
                    // above has already rejected a core result without one.
                    jobInfo.Process.Id = jobProperties.ProcessIdentity.Id;
                    jobInfo.Process.Name = jobProperties.ProcessIdentity.Name;
                    jobInfo.Process.Version = jobProperties.ProcessIdentity.Version;
                    // Only creator, start and creation times, and status are carried over besides
                    // the process fields; the rest of the JobProperties data is discarded.
                    jobInfo.Creator = jobProperties.Creator;
                    jobInfo.StartDateTime = jobProperties.StartDateTime;
                    jobInfo.CreationDateTime = jobProperties.CreationDateTime;
                    jobInfo.Status = jobProperties.Status;
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobInfo;
        }

        /// <summary>
        /// Gets the identity of a particular job; the id to be used when making various parts of API calls.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <param name="embeddedProcessCount">Number of embedded process count.</param>
        /// <returns>The id to be used when making various parts of API calls.</returns>
        public Model.Jobs.SubJobIdentity GetSubJobId(string sessionId, Model.Jobs.JobIdentity jobIdentity, short embeddedProcessCount)
        {
            Model.Jobs.SubJobIdentity jobIdentityToReturn = new Model.Jobs.SubJobIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                // Both the identity and its non-empty Id are required before the channel is
                // opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityToBeSent = jobIdentity.ConvertToCoreModel();
                    // The caller's embeddedProcessCount replaces any value on the converted
                    // identity, in contrast to IsAccessPermitted, which always sends zero.
                    jobIdentityToBeSent.EmbeddedProcessCount = embeddedProcessCount;
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityReceived = jobService.GetSubJobId(sessionId, jobIdentityToBeSent);
                    // The core JobIdentity is converted into a SubJobIdentity, a different SDK
                    // type from the JobIdentity passed in.
                    jobIdentityToReturn.ConvertFromCoreModel(jobIdentityReceived);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobIdentityToReturn;
        }

        /// <summary>
        /// Gets the history of a particular job.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <param name="associatedJobs">Boolean indicating whether to include associated jobs or not.</param>
        /// <returns>Job History collection.</returns>
        public Model.Jobs.JobHistoryCollection GetJobHistory(string sessionId, Model.Jobs.JobIdentity jobIdentity, bool associatedJobs)
        {
            Model.Jobs.JobHistoryCollection jobHistoryCollection = new Model.Jobs.JobHistoryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                // History here comes from the core process service through its own channel
                // factory, not from the job service used by GetJobHistory2; associatedJobs is
                // forwarded unchanged.
                using (CoreServiceChannelFactory<IProcessService> coreProcessServiceFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = coreProcessServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityToBeSent = jobIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Jobs.JobHistoryCollection jobHistoryCollectionFromDalsaTix = processService.GetProcessHistory(sessionId, jobIdentityToBeSent, associatedJobs);
                    jobHistoryCollection.ConvertFromCoreModel(jobHistoryCollectionFromDalsaTix);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobHistoryCollection;
        }

        /// <summary>
        /// Gets the job selected based on the filter criteria.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobHistoryFilter">The filter for job history.</param>
        /// <param name="jobIdentity">The job identity. <see cref="Model.Jobs.JobIdentity" /></param>
        /// <returns>Job history collection.</returns>
        public Model.Jobs.JobHistoryCollection GetJobHistory2(string sessionId, Model.Jobs.JobIdentity jobIdentity, Model.Jobs.JobHistoryFilter jobHistoryFilter)
        {
            Model.Jobs.JobHistoryCollection jobHistoryCollection = new Model.Jobs.JobHistoryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdentityToBeSent = jobIdentity.ConvertToCoreModel();
                    // A null history filter is sent as null rather than replaced with an empty
                    // filter, as GetJobInfo also does.
                    DalsaTix.Core.Model.Jobs.JobHistoryFilter coreJobHistoryFilter = null;
                    if (jobHistoryFilter != null)
                    {
                        coreJobHistoryFilter = jobHistoryFilter.ConvertToCoreModel();
                    }

                    // Calls the core job service's GetJobHistory with a filter, whereas
                    // GetJobHistory above asks the process service with only an associated-jobs
                    // flag; both fill the same SDK JobHistoryCollection type.
                    DalsaTix.Core.Model.Jobs.JobHistoryCollection jobHistoryCollectionFromDalsaTix = jobService.GetJobHistory(sessionId, jobIdentityToBeSent, coreJobHistoryFilter);
                    jobHistoryCollection.ConvertFromCoreModel(jobHistoryCollectionFromDalsaTix);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobHistoryCollection;
        }

        /// <summary>
        /// Gets the jobs as per the filter criteria.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobFilter">The job filter</param>
        /// <returns>List of jobs.</returns>
        public Model.Jobs.JobList GetJobs(string sessionId, Model.Jobs.JobFilter jobFilter)
        {
            Model.Jobs.JobList jobCollection = new Model.Jobs.JobList();
            try
            {
                // The filter is required, so the core service always receives a converted filter
                // from this method.
                ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    // The SDK filter is converted into the core JobFilter type, the only filter
                    // type the core GetJobs call takes.
                    DalsaTix.Core.Model.Jobs.JobFilter jobFilterToBeSent = null;

                    if (jobFilter != null)
                    {
                        jobFilterToBeSent = jobFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobList jobCollectionCore = jobService.GetJobs(sessionId, jobFilterToBeSent);
                    // The core list is converted into the JobList allocated at the start, which is
                    // the instance returned.
                    jobCollection.ConvertFromCoreModel(jobCollectionCore);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobCollection;
        }

        /// <summary>
        /// Gets the jobs as per the filter criteria.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobFilter">The job filter</param>
        /// <returns>List of jobs.</returns>
        public Model.Jobs.JobList GetJobs2(string sessionId, Model.Jobs.JobFilter2 jobFilter)
        {
            Model.Jobs.JobList jobCollection = new Model.Jobs.JobList();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    // JobFilter2 also converts into the core JobFilter, so this method shares the
                    // core GetJobs call with GetJobs, GetJobs3 and GetJobs4; only the SDK filter
                    // type and its conversion differ.
                    DalsaTix.Core.Model.Jobs.JobFilter jobFilterToBeSent = null;

                    if (jobFilter != null)
                    {
                        jobFilterToBeSent = jobFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobList jobCollectionCore = jobService.GetJobs(sessionId, jobFilterToBeSent);
                    jobCollection.ConvertFromCoreModel(jobCollectionCore);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobCollection;
        }

        /// <summary>
        /// Gets the jobs as per the filter criteria.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobFilter">The job filter</param>
        /// <returns>List of jobs.</returns>
        public Model.Jobs.JobList GetJobs3(string sessionId, Model.Jobs.JobFilter3 jobFilter)
        {
            Model.Jobs.JobList jobCollection = new Model.Jobs.JobList();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    // JobFilter3 converts into the same core JobFilter type; any difference from
                    // GetJobs or GetJobs2 lies only in what its ConvertToCoreModel produces.
                    DalsaTix.Core.Model.Jobs.JobFilter jobFilterToBeSent = null;

                    if (jobFilter != null)
                    {
                        jobFilterToBeSent = jobFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobList jobCollectionCore = jobService.GetJobs(sessionId, jobFilterToBeSent);
                    jobCollection.ConvertFromCoreModel(jobCollectionCore);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobCollection;
        }

        /// <summary>
        /// Gets the jobs as per the filter criteria.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobFilter">The job filter</param>
        /// <returns>List of jobs.</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        public Model.Jobs.JobList GetJobs4(string sessionId, Model.Jobs.JobFilter4 jobFilter)
        {
            Model.Jobs.JobList jobCollection = new Model.Jobs.JobList();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobFilter", jobFilter);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    // JobFilter4 is likewise converted into the single core JobFilter type and
                    // sent to the same core GetJobs operation as the other three variants.
                    DalsaTix.Core.Model.Jobs.JobFilter jobFilterToBeSent = null;

                    if (jobFilter != null)
                    {
                        jobFilterToBeSent = jobFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobList jobCollectionCore = jobService.GetJobs(sessionId, jobFilterToBeSent);
                    jobCollection.ConvertFromCoreModel(jobCollectionCore);
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobCollection;
        }

        /// <summary>
        /// This API use to get particular job variable and its instances with variable history for given job.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <param name="jobVariableHistoryFilter">The job variable history filter.</param>
        /// <returns>JobVariableHistoryCollection of all the variable instances.</returns>
        public Model.Variables.JobVariableHistoryCollection GetJobVariableHistory(string sessionId, Model.Nodes.JobNodeIdentity jobNodeIdentity, Model.Variables.JobVariableHistoryFilter jobVariableHistoryFilter)
        {
            Model.Variables.JobVariableHistoryCollection jobVariableHistoryCollection = new Model.Variables.JobVariableHistoryCollection();
            try
            {
                // Only the node identity is required; the history filter may be null and is then
                // sent to the core service as null.
                ArgumentValidator.ValidateForNotNull("jobNodeIdentity", jobNodeIdentity);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    // The node identity is converted to the core type before the call, in the same
                    // way job identities are converted elsewhere.
                    DalsaTix.Core.Model.Nodes.JobNodeIdentity jobNodeIdToBeSent = jobNodeIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Variables.JobVariableHistoryFilter jobVariableHistoryFilterToBeSent = null;

                    if (jobVariableHistoryFilter != null)
                    {
                        jobVariableHistoryFilterToBeSent = jobVariableHistoryFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Variables.JobVariableHistoryCollection jobVariableHistoryCollectionFromCore = jobService.GetJobVariableHistory(sessionId, jobNodeIdToBeSent, jobVariableHistoryFilterToBeSent);
                    // A null core result is skipped, so the caller receives an empty
                    // JobVariableHistoryCollection.
                    if (jobVariableHistoryCollectionFromCore != null)
                    {
                        jobVariableHistoryCollection.ConvertFromCoreModel(jobVariableHistoryCollectionFromCore);
                    }
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobVariableHistoryCollection;
        }

        /// <summary>
        /// This API use to get the job milestones.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>JobMilestoneCollection of job milestones.</returns>
        public Model.Jobs.JobMilestoneCollection GetJobMilestones(string sessionId, Model.Jobs.JobIdentity jobIdentity)
        {
            Model.Jobs.JobMilestoneCollection jobMilestoneCollection = new Model.Jobs.JobMilestoneCollection();
            try
            {
                // Only the identity object is validated; its Id is not checked for emptiness here.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdToBeSent = jobIdentity.ConvertToCoreModel();

                    // The core operation is GetMilestones on the job service, and its result is
                    // converted only when it is not null, so a null result yields the empty
                    // collection allocated at the start.
                    DalsaTix.Core.Model.Jobs.JobMilestoneCollection jobMilestoneCollectionFromDalsaTix = jobService.GetMilestones(sessionId, jobIdToBeSent);

                    if (jobMilestoneCollectionFromDalsaTix != null)
                    {
                        jobMilestoneCollection.ConvertFromCoreModel(jobMilestoneCollectionFromDalsaTix);
                    }
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobMilestoneCollection;
        }

        /// <summary>
        /// This API use to get the job notes.
        /// </summary>
        /// <param name="sessionId">Encrypted string containing Session related information.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobNoteFilter">The job note filter</param>
        /// <returns>JobNoteCollection of job notes.</returns>
        public Model.Jobs.JobNoteCollection GetJobNotes(string sessionId, Model.Jobs.JobIdentity jobIdentity, Model.Jobs.JobNoteFilter jobNoteFilter)
        {
            Model.Jobs.JobNoteCollection jobNoteCollection = new Model.Jobs.JobNoteCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

                using (CoreServiceChannelFactory<IJobService> coreJobServiceFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    IJobService jobService = coreJobServiceFactory.CreateChannel();

                    DalsaTix.Core.Model.Jobs.JobIdentity jobIdToBeSent = jobIdentity.ConvertToCoreModel();
                    // An empty core note filter is the default, so the core service never receives
                    // null for it, matching GetMinJobDetails rather than the history methods that
                    // send null.
                    DalsaTix.Core.Model.Jobs.JobNoteFilter jobNoteFilterToBeSent = new DalsaTix.Core.Model.Jobs.JobNoteFilter();
                    if (jobNoteFilter != null)
                    {
                        jobNoteFilterToBeSent = jobNoteFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobNoteCollection jobNoteCollectionFromDalsaTix = jobService.GetJobNotes(sessionId, jobIdToBeSent, jobNoteFilterToBeSent);

                    // A null core result is skipped, so the caller gets an empty JobNoteCollection
                    // instead of null.
                    if (jobNoteCollectionFromDalsaTix != null)
                    {
                        jobNoteCollection.ConvertFromCoreModel(jobNoteCollectionFromDalsaTix);
                    }
                }
            }
            catch (Exception exception)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return jobNoteCollection;
        }
    }
}
