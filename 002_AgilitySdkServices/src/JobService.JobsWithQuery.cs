using Agility.Common.Validation;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Variables;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model.Interfaces;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The service implementation class for JobService
    ///  Provides SDK support for jobs
    /// </summary>
    public partial class JobService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IJobService
    {
        /// <summary>
        /// Gets the exception maps based on the filter specified
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="jobExceptionFilter">Filter which specifies the search criteria</param>
        /// <returns>Collection of exception summaries satisfying the filter</returns>
        public JobExceptionSummaryCollection GetExceptionMaps(string sessionId, JobExceptionFilter jobExceptionFilter)
        {
            // Stays null only until the call succeeds; every failure path throws, so callers never
            // receive null from a failed call.
            JobExceptionSummaryCollection jobExceptionSummaryCollection = null;
            try
            {
                // A channel factory is created and disposed on every call, so no channel outlives
                // one request. The channel below must be used only inside this using block.
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobExceptionFilter coreFilter = null;
                    // A null filter becomes an empty core filter rather than a null. The query
                    // methods further down pass null through unchanged, so the two kinds of method
                    // treat a missing filter differently.
                    if (jobExceptionFilter == null)
                    {
                        coreFilter = new DalsaTix.Core.Model.Jobs.JobExceptionFilter();
                    }
                    else
                    {
                        coreFilter = jobExceptionFilter.ConvertToCoreModel();
                    }

                    // The session id is passed through as given. This layer never checks it, so an
                    // empty or expired session is rejected by the core service and comes back as a
                    // fault.
                    var coreCollection = service.GetExceptionMaps(sessionId, coreFilter);
                    jobExceptionSummaryCollection
                        = new JobExceptionSummaryCollection();
                    // Conversion happens inside the using block, so a conversion failure is also
                    // mapped to a fault by the handler below.
                    jobExceptionSummaryCollection.ConvertFromCoreModel(coreCollection);
                }
            }
            catch (Exception ex)
            {
                // Every exception, including argument validation failures, is rethrown as a fault.
                // owningService marks this service as the one that owns the fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return jobExceptionSummaryCollection;
        }

        /// <summary>
        /// Gets job variables for the Job
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="jobIdentity">Job details</param>
        /// <returns>
        /// Job variable collection for the specified job
        /// </returns>
        public JobVariableCollection GetJobVariables(string sessionId, JobIdentity jobIdentity)
        {
            // Created before the try, so a successful call whose core result converts to nothing
            // still returns an empty collection, not null.
            JobVariableCollection jobVariableCollection = new JobVariableCollection();
            DalsaTix.Core.Model.Jobs.JobIdentity coreJobIdentity = null;

            try
            {
                // Validation runs inside the try, so a null identity reaches the client as a
                // fault, not as a raw ArgumentException.
                ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    coreJobIdentity = jobIdentity.ConvertToCoreModel();
                    // Binary is the default format. It switches to Json only when the current WCF
                    // request came in on a JSON endpoint, so variable values are returned in a
                    // form that endpoint can carry.
                    var dataFormat = DataFormat.Binary;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    // The trailing true is a fixed flag; clients of this SDK method cannot change
                    // it.
                    var variables = service.GetJobVariables(sessionId, coreJobIdentity, dataFormat, true);
                    jobVariableCollection.ConvertFromVariableCoreModel(variables);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return jobVariableCollection;
        }

        /// <summary>
        /// Gets jobs for the specified query
        /// </summary>
        /// <param name="sessionId">logged in user session id</param>
        /// <param name="useDefaultQuery">True if the default query is to be used</param>
        /// <param name="queryIdentity">Query Details</param>
        /// <param name="jobQueryFilter">Filter</param>
        /// <returns>
        /// The job query result
        /// </returns>
        public JobQueryResult GetJobsWithQuery(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity,
            JobQueryFilter jobQueryFilter)
        {
            JobQueryResult jobQueryResult = new JobQueryResult();
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobFilter coreFilter = null;
                    // Unlike GetExceptionMaps, a null filter is sent as null, so any default
                    // filter comes from the core service.
                    if (jobQueryFilter != null)
                    {
                        coreFilter = jobQueryFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    // A null query identity is also sent as null. Whether the default query is
                    // used then depends on useDefaultQuery.
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Receives the core's more-records flag through ref, but the value is never
                    // copied into the result, so clients cannot tell whether the list was cut
                    // short.
                    bool hasMoreRecords = false;
                    // The second argument is always null, both boolean options are always false,
                    // and the aggregate is fixed to Count with an empty metadata field. None of
                    // these can be set by a caller of this method.
                    var jobList = service.GetJobsWithQuery(sessionId, null, useDefaultQuery, coreQueryIdentity, coreFilter,
                        ref hasMoreRecords, false, false, AggregateFunction.Count, string.Empty);
                    jobQueryResult.ConvertFromCoreModel(jobList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return jobQueryResult;
        }

        /// <summary>
        /// Gets job records as per default query and job field filter
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="queryIdentity">query identity in which we have query name and system query type of default query</param>
        /// <param name="jobFieldValue">job field in which it has the fields on which job filter will be applied along with value</param>
        /// <returns>job list as per default query and job field filter specified</returns>
        public JobQueryResult2 GetJobsWithQueryAndFilter(string sessionId, QueryIdentity queryIdentity,
            JobFieldValue jobFieldValue)
        {
            JobQueryResult2 jobQueryResult = new JobQueryResult2();
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // A null field value is sent as null, so the query runs without the field
                    // filter.
                    DalsaTix.Core.Model.Jobs.JobFieldValue coreFilter = null;
                    if (jobFieldValue != null)
                    {
                        coreFilter = jobFieldValue.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Returns the newer JobQueryResult2 shape, unlike GetJobsWithQuery, which
                    // fills JobQueryResult.
                    var jobList = service.GetJobsWithQueryAndFilter(sessionId, coreQueryIdentity, coreFilter);
                    jobQueryResult.ConvertFromCoreModel(jobList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return jobQueryResult;
        }

        /// <summary>
        /// Gets job records as per default query and job level security override
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="queryIdentity">query identity in which we have query name and system query type of default query</param>
        /// <param name="jobFilterOverride">job filter which has job level security overrides</param>
        /// <returns>job list as per default query and job level security override specified</returns>
        public JobQueryResult2 GetJobsWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity,
            JobFilterOverride jobFilterOverride)
        {
            JobQueryResult2 jobQueryResult = new JobQueryResult2();
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // A null override is sent as null; any job-level security merge is left to the
                    // core service.
                    DalsaTix.Core.Model.Jobs.JobFilterOverride coreFilter = null;
                    if (jobFilterOverride != null)
                    {
                        coreFilter = jobFilterOverride.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // The caller's override is merged with the query's own filter on the core
                    // side. This method only converts and forwards it.
                    var jobList =
                        service.GetJobsWithQueryAndMergedFilter(sessionId, coreQueryIdentity, coreFilter);
                    jobQueryResult.ConvertFromCoreModel(jobList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return jobQueryResult;
        }

        /// <summary>
        /// Gets number of jobs based on default query override job filter
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="queryIdentity">query identity in which we have query name and system query type of default query</param>
        /// <param name="jobFilterOverride">job filter which has job level security overrides</param>
        /// <returns>number of available jobs</returns>
        public int GetJobsCountWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity,
            JobFilterOverride jobFilterOverride)
        {
            // 0 is returned only after a successful call; a failure always throws rather than
            // returning this initial value.
            var count = 0;
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobFilterOverride coreFilter = null;
                    if (jobFilterOverride != null)
                    {
                        coreFilter = jobFilterOverride.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Uses the same conversion as GetJobsWithQueryAndMergedFilter, so for equal
                    // arguments the count should match the length of that list.
                    count = service.GetJobsCountWithQueryAndMergedFilter(sessionId, coreQueryIdentity, coreFilter);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return count;
        }

        /// <summary>
        /// Gets jobs aggregate value based on job level security override and query
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="queryIdentity">query identity in which we have query name and system query type of default query</param>
        /// <param name="aggregateType">aggregate type over which we have to calculate values</param>
        /// <param name="aggregateStandardField">aggregate standard field which we want to use to apply aggregation over</param>
        /// <param name="aggregateMetadataField">aggregation metadata field over which we have to apply aggregation over</param>
        /// <param name="jobFilterOverride">jobfilter override</param>        
        /// <returns>The aggregate value of the jobs matching the job level security override and query</returns>
        public int GetJobsAggregateWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity,
            Int16 aggregateType, short aggregateStandardField, string aggregateMetadataField, JobFilterOverride jobFilterOverride)
        {
            // Named count but holds whatever aggregate the core computes, truncated to the int it
            // returns.
            var count = 0;
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobFilterOverride coreFilter = null;
                    if (jobFilterOverride != null)
                    {
                        coreFilter = jobFilterOverride.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }                    

                    // The shorts are cast straight to enums without a range check. An out-of-range
                    // number, for example 99, becomes an undefined enum value and is passed on as
                    // is, leaving the core service to reject it.
                    count = service.GetJobsAggregateWithQueryAndMergedFilter(sessionId, coreQueryIdentity,
                                            (AggregateFunction)aggregateType, (JobStandardField)aggregateStandardField,
                                            aggregateMetadataField, coreFilter);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return count;
        }

        /// <summary>
        /// Gets jobs based on settings either from query or from filter
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="useDefaultQuery">True if the default query is to be used</param>
        /// <param name="queryIdentity">Query Details</param>
        /// <param name="jobQueryFilter">Job query filter settings</param>
        /// <returns>Jobs found based on either query or job query filter settings</returns>
        public JobQueryResult2 GetJobsWithQuery2(string sessionId, bool useDefaultQuery, QueryIdentity queryIdentity,
            JobQueryFilter jobQueryFilter)
        {
            JobQueryResult2 jobQueryResult = new JobQueryResult2();
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobFilter coreFilter = null;
                    if (jobQueryFilter != null)
                    {
                        coreFilter = jobQueryFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // The trailing null is a fixed argument to the core call that callers of this
                    // method cannot supply.
                    var jobList = service.GetJobsWithQuery2(sessionId, useDefaultQuery, coreQueryIdentity, coreFilter,
                        null);
                    jobQueryResult.ConvertFromCoreModel(jobList);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return jobQueryResult;
        }

        /// <summary>
        /// Gets the count of jobs based on the query or query and a filter
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="queryIdentity">Query details</param>
        /// <param name="jobQueryFilter">Filter which specifies whether the filter conditions have to be considered</param>
        /// <returns>Count of jobs found based on the query settings</returns>
        public int GetJobsCountWithQuery(string sessionId, QueryIdentity queryIdentity,
            JobQueryFilter jobQueryFilter)
        {
            var count = 0;
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobFilter coreFilter = null;
                    if (jobQueryFilter != null)
                    {
                        coreFilter = jobQueryFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // A null query identity and null filter are both forwarded, so what gets
                    // counted when neither is given depends on the core service.
                    count = service.GetJobsCountWithQuery(sessionId, coreQueryIdentity, coreFilter);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return count;
        }

        /// <summary>
        /// Gets the aggregated count based on the aggregate settings defined
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="queryIdentity">Query details</param>
        /// <param name="jobQueryFilter">Filter which specifies whether the filter conditions have to be considered</param>
        /// <param name="aggregateType">Specifies the type of aggregation</param>
        /// <param name="aggregateStandardField">Specifies the standard field on which the aggregation needs to be performed</param>
        /// <param name="aggregateMetadataField">Specifies the metadata field code on which the aggregation needs to be performed</param>
        /// <returns>
        /// Count based on the aggregate settings defined
        /// </returns>
        public int GetJobsAggregateWithQuery(string sessionId, QueryIdentity queryIdentity,
            JobQueryFilter jobQueryFilter, Int16 aggregateType, short aggregateStandardField, string aggregateMetadataField)
        {
            var count = 0;
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Jobs.JobFilter coreFilter = null;
                    if (jobQueryFilter != null)
                    {
                        coreFilter = jobQueryFilter.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    // Same unchecked numeric-to-enum casts as in
                    // GetJobsAggregateWithQueryAndMergedFilter. Callers must send values defined
                    // in AggregateFunction and JobStandardField.
                    count = service.GetJobsAggregateWithQuery(sessionId, coreQueryIdentity, coreFilter,
                        (AggregateFunction)aggregateType, (JobStandardField)aggregateStandardField,
                        aggregateMetadataField);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return count;
        }

        /// <summary>
        /// Creates and executes job synchronously
        /// </summary>
        /// <param name="sessionId">sessionId</param>
        /// <param name="processIdentity">Process identity which has documents and process details</param>
        /// <param name="jobWithDocsInitialization">job initialization request details</param>
        /// <param name="variablesToReturn">variable names details</param>
        /// <returns>SyncJobWithDocuments</returns>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public SyncJobWithDocuments CreateJobSyncWithDocuments(string sessionId,
            ProcessIdentity processIdentity, JobWithDocumentsInitialization2 jobWithDocsInitialization,
            VariableIdentityCollection variablesToReturn)
        {
            try
            {
                // Both required arguments are checked before any channel is opened, so a null
                // argument costs no round trip to the core service. variablesToReturn may be null.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("jobWithDocsInitialization", jobWithDocsInitialization);
                // Created up front so that a null core result still yields an empty, non-null
                // result object.
                var sdkJobResult = new SyncJobWithDocuments();

                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    var coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    var coreInitializations = jobWithDocsInitialization.ConvertToCoreModel();
                    // Always sends a collection. A null variablesToReturn becomes an empty
                    // collection, never null, on the core side.
                    var coreVariablesToReturn = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                    if (variablesToReturn != null)
                    {
                        variablesToReturn.ConvertCollectionToCoreModel(coreVariablesToReturn);
                    }

                    // Variable values in the result use Json only for JSON endpoints, matching
                    // GetJobVariables.
                    var dataFormat = DataFormat.Binary;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    // Creates the job and waits for the result in the same request, so this call
                    // lasts as long as the job takes to run.
                    var coreResult = service.CreateJobSyncWithDocuments(sessionId, coreProcessIdentity, coreInitializations,
                        coreVariablesToReturn, dataFormat);
                    // A null core result is not an error here; the caller gets the empty result
                    // created above.
                    if (coreResult != null)
                    {
                        sdkJobResult.ConvertFromCoreModel(coreResult);
                    }
                }                    

                return sdkJobResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// Creates and executes job synchronously
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="processIdentity">Process identity which has documents and process details</param>
        /// <param name="jobWithDocInitialization">job initialization request details</param>
        /// <param name="variablesToReturn">variable names details</param>
        /// <returns>SyncJobWithDocument</returns>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public SyncJobWithDocument CreateJobSyncWithDocument(string sessionId,
            ProcessIdentity processIdentity, JobWithDocumentInitialization jobWithDocInitialization,
            VariableIdentityCollection variablesToReturn)
        {
            try
            {
                // Same contract as CreateJobSyncWithDocuments but for a single document
                // initialization. process and initialization are required, and variablesToReturn
                // is optional.
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateForNotNull("jobWithDocInitialization", jobWithDocInitialization);
                var sdkJobResult = new SyncJobWithDocument();

                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    var coreProcessIdentity = processIdentity.ConvertToCoreModel();
                    var coreInitializations = jobWithDocInitialization.ConvertToCoreModel();
                    // A null variablesToReturn is sent as an empty collection, never null.
                    var coreVariablesToReturn = new DalsaTix.Core.Model.Variables.VariableIdentityCollection();
                    if (variablesToReturn != null)
                    {
                        variablesToReturn.ConvertCollectionToCoreModel(coreVariablesToReturn);
                    }

                    var dataFormat = DataFormat.Binary;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    // Synchronous: the request stays open while the job runs.
                    var coreResult = service.CreateJobSyncWithDocument(sessionId, coreProcessIdentity, coreInitializations,
                        coreVariablesToReturn, dataFormat);
                    if (coreResult != null)
                    {
                        sdkJobResult.ConvertFromCoreModel(coreResult);
                    }
                }                                       

                return sdkJobResult;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// The archive jobs SDK implementation method
        /// </summary>
        /// <param name="sessionId">the session id identifying the sdk request</param>
        public void ArchiveJobs(string sessionId)
        {
            try
            {
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // Takes no filter, so which jobs are archived is decided entirely by the core
                    // service for this session.
                    service.ArchiveJobs(sessionId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// Upgrades job to latest process definition asynchronously, as per UpgradeJobFilter settings
        /// </summary>
        /// <param name="sessionId">logged in user session id</param>
        /// <param name="upgradeJobFilter">Settings to filter jobs base on priority and state to be upgraded</param>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public void UpgradeJobsAsync(string sessionId, UpgradeJobFilter upgradeJobFilter)
        {
            try
            {
                // The filter is required; a null filter fails here as a fault before any channel
                // is opened.
                Common.Validation.ArgumentValidator.ValidateForNotNull("UpgradeJobFilter", upgradeJobFilter);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    var coreUpgradeFilter = upgradeJobFilter.ConvertToCoreModel();
                    // Returns as soon as the core call returns; the upgrade itself runs
                    // asynchronously, so no upgrade outcome is reported to the caller.
                    service.UpgradeJobsAsync(sessionId, coreUpgradeFilter);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// Suspends Job based on SuspendJobInfo filter settings
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="suspendJobInfo">Suspend job information details</param>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public void SuspendJob2(string sessionId, SuspendJobInfo suspendJobInfo)
        {
            try
            {
                // Order matters. Each check guards the member access in the next one, so checking
                // Id first would throw NullReferenceException instead of a validation fault.
                ArgumentValidator.ValidateForNotNull("suspendJobInfo", suspendJobInfo);
                ArgumentValidator.ValidateForNotNull("JobIdentity", suspendJobInfo.JobIdentity);
                // An empty job id is rejected here too, not only a null one.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", suspendJobInfo.JobIdentity.Id);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // Maps to the core SuspendJob; the 2 suffix belongs to the SDK method name
                    // only.
                    service.SuspendJob(sessionId, suspendJobInfo.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// Suspends Jobs Synchronously
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="suspendJobsInfo">Suspend jobs information details</param>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public void SuspendJobs2(string sessionId, SuspendJobsInfo suspendJobsInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("suspendJobsInfo", suspendJobsInfo);
                // Only null is rejected. An empty identity collection is forwarded to the core
                // service, and individual ids are not checked here.
                ArgumentValidator.ValidateForNotNull("jobIdentityCollection", suspendJobsInfo.JobIdentityCollection);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    service.SuspendJobs(sessionId, suspendJobsInfo.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// Active jobs with suspend reason SDK implementation method.
        ///  The method asynchrnously activates all jobs acccording to the suspend reason.
        /// </summary>
        /// <param name="sessionId">the session id identifying the sdk request</param>
        /// <param name="suspendReason">The suspend reason - one of the Job.SuspendReason enum</param>
        public void ActivateJobsWithSuspendReason(string sessionId, string suspendReason)
        {
            try
            {
                // The reason is forwarded as a plain string with no check against the suspend
                // reason enum. Only null or empty values are rejected here.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("suspendReason", suspendReason);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    service.ActivateJobsWithSuspendReason(sessionId, suspendReason);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }
        }

        /// <summary>
        /// Update Job Complex variable based on UpdateComplexVariableAction settings passed
        /// Throws exception if more than one variable matches the condition 
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="updateComplexVariableAction">Update complex variable action</param>
        /// <returns>updated complex variable action output which consists of error info if any</returns>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public object UpdateJobComplexVariable(string sessionId, UpdateComplexVariableAction updateComplexVariableAction)
        {
            // Returned as the core service's raw object with no SDK conversion, unlike the other
            // methods.
            object output = null;
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("updateComplexVariableAction", updateComplexVariableAction);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // The output format follows the endpoint: Json for JSON endpoints and Binary
                    // otherwise.
                    var dataFormat = DataFormat.Binary;
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    output = service.UpdateJobComplexVariable(sessionId, updateComplexVariableAction.ConvertToCoreModel(), dataFormat);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return output;
        }

        /// <summary>
        /// Gets Job Complex variable rows based on UpdateComplexVariableAction settings passed
        /// Throws exception if more than one variable matches the condition 
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="updateComplexVariableAction">Update complex variable action</param>
        /// <returns>updated complex variable action output which consists of error info if any</returns>
        /// <exception cref="Exception">In case of any SDK exceptions, they get mapped to fault exception and are thrown from here</exception>
        public ComplexVariableActionOutput GetJobComplexVariableRows(string sessionId, UpdateComplexVariableAction updateComplexVariableAction)
        {
            // Created up front so that a null core output gives an empty output object instead of
            // null.
            ComplexVariableActionOutput sdkOutput = new ComplexVariableActionOutput();
            try
            {
                Common.Validation.ArgumentValidator.ValidateForNotNull("updateComplexVariableAction", updateComplexVariableAction);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // Uses the update action type only to describe which rows to read. No format
                    // is passed here, unlike UpdateJobComplexVariable.
                    var output = service.GetJobComplexVariableRows(sessionId, updateComplexVariableAction.ConvertToCoreModel());
                    if (output != null)
                    {
                        sdkOutput.ConvertFromCoreModel(output);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return sdkOutput;
        }
        
        /// <summary>
        /// Get Complex variable for table.
        /// 
        /// This method can be called for purposes of debugging to see the contents of a job's table variable.
        /// </summary>
        /// <param name="sessionId">Logged in session Id</param>
        /// <param name="jobIdentity">Job details</param>
        /// <param name="variableIdentity">Variable details</param>
        /// <returns>Collection of ComplexVariableValueRow</returns>
        public ComplexVariableValueRowCollection GetJobComplexVariableForTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity)
        {
            ComplexVariableValueRowCollection sdkOutput = new ComplexVariableValueRowCollection();
            try
            {
                // The job and variable identities and both of their ids are required. Each null
                // check comes before the id check on the same object, so a missing object faults
                // as a validation error.
                Common.Validation.ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                Common.Validation.ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);
                using (CoreServiceChannelFactory<IJobService> serviceChannelFactory
                    = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var service = serviceChannelFactory.CreateChannel();
                    // Both identities are converted inline; a conversion failure is mapped to a
                    // fault by the handler below.
                    var output = service.GetJobComplexVariableForTable(sessionId, jobIdentity.ConvertToCoreModel(), variableIdentity.ConvertToCoreModel());
                    // A null core output leaves the empty row collection created above, so callers
                    // get no rows rather than null.
                    if (output != null)
                    {
                        sdkOutput.ConvertFromCoreModel(output);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, owningService: true);
            }

            return sdkOutput;
        }

    }
}
