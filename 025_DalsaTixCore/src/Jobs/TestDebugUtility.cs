/*
 * Helpers for running a job step by step under a test case. They read a job by id, evaluate and
 * progress it, fetch its viewer data through the process service, pick the test activity
 * configuration for a node's current execution, and expand non-worker resources into their runtime
 * members. The methods keep no state of their own; callers pass the Job and the JobTestDebugInput
 * between them. GetActivityConfiguration caches the configurations it reads on the
 * JobTestDebugInput it is given, and ProgressJob resets the job's artefacts before each
 * evaluation.
 */
using System;
using System.Collections.Generic;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.ProcessTest;
using DalsaTix.Core.Resource;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// TestDebugUtility
    /// </summary>    
    public static class TestDebugUtility
    {
        #region Methods (5)

        // Public Methods (5)

        /// <summary>
        /// Read the Job
        /// </summary>
        /// <param name="jobId">JobId</param>
        /// <param name="logOnUser">ResourceIdentity</param>
        /// <returns>Job</returns>
        public static Job ReadJob(string jobId, ResourceIdentity logOnUser)
        {
            JobReader jobReader = new JobReader();

            // Call JobReader.ReadJob() method to get the Job instance
            JobFilter filter = new JobFilter();
            // The filter carries only the job id. The returned job is used directly, and the
            // caller's log-on identity is assigned to it, replacing whatever ResourceIdentity the
            // reader set.
            filter.Id = jobId;

            Job job = jobReader.ReadJob(filter);
            job.ResourceIdentity = logOnUser;

            return job;
        }

        /// <summary>
        /// Evaluate and progress the job
        /// </summary>
        /// <param name="jobTestDebugInput">JobTestDebugInput</param>
        /// <param name="createdJob">Job</param>
        /// <param name="throwError">boolean</param>
        /// <param name="dataFormat">DataFormat</param>
        /// <returns>JobEvaluationResults</returns>
        public static JobEvaluationResults ProgressJob(JobTestDebugInput jobTestDebugInput, Job createdJob,
            bool throwError, DataFormat dataFormat)
        {

            ArgumentValidator.ValidateForNotNull("createdJob", createdJob);
            ArgumentValidator.ValidateForNotNull("jobTestDebugInput", jobTestDebugInput);

            // Starts true and is passed by ref to EvaluateAndProgress, which may clear it; it
            // decides whether the job is progressed after evaluation.
            bool canCommitMessagesExist = true;

            // Progress the job
            JobProgresser jobProgresser = new JobProgresser();
            JobEvaluationResults jobEvaluationResults = new JobEvaluationResults();

            try
            {
                #region Reset artefacts, if any, as we have to keep the new ones
                // Artefacts from an earlier evaluation are cleared, so only those produced by this
                // run are kept.
                createdJob.ResetArtefacts();
                #endregion

                JobEvaluationInput jobEvaluationInput = new JobEvaluationInput(createdJob, createdJob.ProcessIdentity,
                    null, createdJob.Creator, true, false, 0, null);

                // The debug input is attached to the evaluation input and also passed separately
                // to EvaluateAndProgress.
                jobEvaluationInput.JobTestDebugInput = jobTestDebugInput;

                jobEvaluationResults = jobProgresser.EvaluateAndProgress(jobEvaluationInput, jobTestDebugInput, ref canCommitMessagesExist, dataFormat);
                // A null result blocks progressing, and null is then returned to the caller.
                if (jobEvaluationResults == null)
                {
                    canCommitMessagesExist = false;
                }
            }
            catch (UserException userException)
            {
                // With throwError set, the UserException propagates unchanged and the job is not
                // progressed. Otherwise the error is recorded through
                // JobProcessor.HandleEvaluateErrors under the database retry policy, and control
                // falls through to the progress check. jobEvaluationResults is then still the
                // empty instance created above, and it is progressed and returned if the flag is
                // still true.
                if (throwError)
                    throw;

                //Debugger has returned the flow to atleast the previous nodes.
                //We need to create messages and stop the subsequent node from going to Running state
                RetryHandler.ExecuteAction(() => JobProcessor.HandleEvaluateErrors(createdJob.JobIdentity, createdJob.ProcessIdentity, userException, false), RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }

            if (canCommitMessagesExist)
                jobProgresser.ProgressJob(createdJob, jobEvaluationResults);

            return jobEvaluationResults;
        }

        /// <summary>
        /// Get Job viewer data
        /// </summary>
        /// <param name="sessionId">string</param>
        /// <param name="createdJob">Job</param>
        /// <param name="dataFormat">DataFormat</param>
        /// <returns>ProcessViewerData</returns>
        public static ProcessViewerData GetJobViewerData(string sessionId, Job createdJob, DataFormat dataFormat)
        {
            ProcessViewerData processViewerData = null;

            // Fetch the process viewer data

            RetryHandler.ExecuteAction(delegate
            {

                // A new channel factory is created and disposed on each retry attempt, and the
                // result is captured through the variable declared above the delegate.
                using (CoreServiceChannelFactory<IProcessService> processServiceFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    IProcessService processService = processServiceFactory.CreateChannel();
                    processViewerData = processService.GetJobViewerData(sessionId, createdJob.JobIdentity, true, true, dataFormat, false);
                }
            }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);


            // The JobIdentity returned by the service is replaced by one built from the root job
            // id and the job's embedded process count, so the viewer data refers to the root job
            // rather than the job passed in.
            processViewerData.JobIdentity = new JobIdentity() { Id = createdJob.RootJobId, EmbeddedProcessCount = createdJob.EmbeddedProcessCount };


            return processViewerData;
        }

        /// <summary>
        /// Get the activity configuration for the given input and incrementl
        /// </summary>
        /// <param name="rootJobId">string</param>
        /// <param name="jobTestDebugInput">JobTestDebugInput</param>
        /// <param name="processNodeIdentity">ProcessNodeIdentity</param>
        /// <returns>TestActivityConfiguration</returns>
        public static TestActivityConfiguration GetActivityConfiguration(string rootJobId, JobTestDebugInput jobTestDebugInput, ProcessNodeIdentity processNodeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobTestDebugInput", jobTestDebugInput);
            ArgumentValidator.ValidateForNotNull("processNodeIdentity", processNodeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("rootJobId", rootJobId);

            List<TestActivityConfiguration> testActivityConfigurationCollection = null;
            // Configurations already cached on the input are filtered to the requested node; both
            // the process id and the node id must match.
            if (jobTestDebugInput.TestActivityConfigurations != null && jobTestDebugInput.TestActivityConfigurations.Count > 0)
            {
                testActivityConfigurationCollection = jobTestDebugInput.TestActivityConfigurations.FindAll(
                    x => x.ProcessNodeIdentity.ProcessId == processNodeIdentity.ProcessId &&
                    x.ProcessNodeIdentity.NodeId == processNodeIdentity.NodeId);
            }

            // On a cache miss the configurations are read for the test case and node. They replace
            // the input's whole cached list, so entries for other nodes are dropped until they are
            // read again.
            if (testActivityConfigurationCollection == null || testActivityConfigurationCollection.Count == 0)
            {
                ProcessTestReader processTestReader = new ProcessTestReader();
                jobTestDebugInput.TestActivityConfigurations = processTestReader.GetTestActivityConfigurations(jobTestDebugInput.TestInputs.TestCaseIdentity, processNodeIdentity);
                testActivityConfigurationCollection = jobTestDebugInput.TestActivityConfigurations;
            }

            bool checkConfigurationForEachExecution = false;
            int currentExcutionCount = 0;
            // Per-execution lookup is needed when there are several configurations, or a single
            // one bound to a non-zero iteration. A single configuration with Iteration 0 serves
            // every execution, because currentExcutionCount stays 0 and matches it.
            if (testActivityConfigurationCollection.Count > 1 ||
                (testActivityConfigurationCollection.Count == 1 && testActivityConfigurationCollection[0].Iteration != 0))
            {
                // Get the execution count for this node.
                int executionCount = new JobReader().GetProcessNodeCountInJobHistory(rootJobId, processNodeIdentity.ProcessId, processNodeIdentity.NodeId);

                // Example: if the node already appears twice in the root job's history, this
                // execution is 3 and the configuration with Iteration 3 is required.
                currentExcutionCount = executionCount + 1;

                checkConfigurationForEachExecution = true;
            }

            TestActivityConfiguration config = testActivityConfigurationCollection.Find(x => x.Iteration == currentExcutionCount);

            // A missing iteration only throws when per-execution lookup is in force; an empty
            // collection returns null instead.
            if (config == null && checkConfigurationForEachExecution)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNodeTestCaseConfigurationNotFoundForCurrentIteration, null, currentExcutionCount);
            }

            return config;
        }

        /// <summary>
        /// Get the usable worker resources to be found from the resources collection that need to expand
        /// </summary>
        /// <param name="resources">ResourceIdentityCollection</param>
        /// <returns>ResourceIdentityCollection</returns>
        public static ResourceIdentityCollection GetUsableWorkerResources(ResourceIdentityCollection resources)
        {
            ResourceReader resourceReader = new ResourceReader();
            ResourceIdentityCollection resourceIdentityCollection = new ResourceIdentityCollection();

            // Null or empty input returns an empty collection.
            if (resources != null && resources.Count > 0)
            {
                foreach(ResourceIdentity resourceIdentity in resources)
                {
                    // Workers are copied as they are; any other resource type is replaced by its
                    // runtime members from the resource reader.
                    if(resourceIdentity.ResourceType != ResourceType.Worker)
                        resourceIdentityCollection.AddRange(resourceReader.GetRuntimeMembers(resourceIdentity));
                    else
                        resourceIdentityCollection.Add(resourceIdentity);
                }
            }
            return resourceIdentityCollection;
        }

        #endregion Methods
    }
}
