using System;
using System.ServiceModel;
using System.Data;
using System.Xml.Serialization;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Integration.Common.ErrorHandling.FaultData;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Jobs;

namespace DalsaTix.Core.BusinessRules
{
    /// <summary>
    /// This class is responsible for plugin dll rule logging operation.
    /// </summary>
    public class BusinessRuleLoggingProcessor
    {
        //By default we will retry database operation only once
        private short databaseRetryCount = 1;

        /// <summary>
        /// Method to read Business Rule Logging Data
        /// </summary>
        /// <param name="serializedRuleData">Serialized Rule Data</param>
        /// <returns></returns>
        public static BusinessRuleLoggingData ExtractBusinessRuleData(object serializedRuleData)
        {
            BusinessRuleLoggingData businessRuleLoggingData = null;
            if (serializedRuleData != null)
            {
                string loggingData = Convert.ToString(serializedRuleData, CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(loggingData))
                {
                    businessRuleLoggingData = (BusinessRuleLoggingData)CustomSerializer.DeserializeBinary(loggingData, string.Empty, string.Empty);
                }
                else
                {
                    businessRuleLoggingData = new BusinessRuleLoggingData
                    {
                        ReadLogStatusFromDatabase = false
                    };
                }
            }
            return businessRuleLoggingData;
        }

        /// <summary>
        /// This method create an exception and also add Business Rule Logging
        /// failure data to custom data bag.
        /// </summary>
        /// <param name="exception">Original exception</param>
        /// <param name="jobId">Business Rule job id</param>
        /// <param name="nodeId">Business rule node id</param>
        /// <param name="nodeType">Business rule node type</param>
        /// <param name="nodeName">Business rule node Name</param>
        /// <returns></returns>
        public static System.Exception CreateExceptionWithRuleData(System.Exception exception, string jobId, string nodeId, string nodeType, string nodeName)
        {
            BusinessRuleLoggingFailureCollection failureCollection = ExceptionHandler.GetCustomData(exception) as BusinessRuleLoggingFailureCollection;
            if (failureCollection == null)
            {
                failureCollection = new BusinessRuleLoggingFailureCollection();
            }

            if (exception != null)
            {
                string message = exception.Message + System.Environment.NewLine + string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCodes.BusinessRuleLoggingExceptionMessage), new object[]{ jobId, nodeName, nodeType, nodeId});

                BusinessRuleLoggingFailure ruleFailure = new BusinessRuleLoggingFailure
                {
                    FailedReason = message,
                    JobId = jobId,
                    NodeId = nodeId,
                    NodeName = nodeName
                };

                failureCollection.Add(ruleFailure);
                ExceptionHandler.SetCustomData(exception, failureCollection);
            }

            return exception;
        }

        /// <summary>
        /// This method creates BusinessRule Job, Variables and history entries.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="job">The source Job.</param>
        /// <param name="processVariables">The process variables.</param>
        /// <param name="loggingData">Business Rule logging data.</param>
        public void AddRuleJob(ResourceIdentity resource, Job job, VariableCollection processVariables, BusinessRuleLoggingData loggingData)
        {
            ArgumentValidator.ValidateForNotNull("loggingData", loggingData);

            try
            {
                RetryHandler.ExecuteAction(() =>
                {
                    JobWriter jobWriter = new JobWriter();
                    jobWriter.AddRuleJob(resource, job, processVariables, loggingData);
                }, RetryType.Database, databaseRetryCount);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// This method is used to suspend the business rule jobs those having status submitted/running.
        /// </summary>
        /// <param name="failedRuleJobs">Business rule jobs to be suspended.</param>
        public void SuspendBusinessRuleJob(BusinessRuleLoggingFailureCollection failedRuleJobs)
        {
            RetryHandler.ExecuteAction(() =>
            {
                JobWriter jobWriter = new JobWriter();
                jobWriter.SuspendBusinessRuleJob(failedRuleJobs);
            }, RetryType.Database, databaseRetryCount);
        }

        /// <summary>
        /// This method read business rule logging data from rule input.
        /// </summary>
        /// <param name="ruleInputs">Business rule inputs.</param>
        /// <returns>Business Rule Logging Data</returns>
        public BusinessRuleLoggingData ReadBusinessRuleLoggingData(BusinessRuleInputCollection ruleInputs)
        {
            BusinessRuleLoggingData businessRuleLoggingData = null;
            if (ruleInputs != null && ruleInputs.Count > 0)
            {
                BusinessRuleInput input = ruleInputs.Find(x => x.Name == "%Logging_Data%");
                if (input != null)
                {
                    businessRuleLoggingData = BusinessRuleLoggingProcessor.ExtractBusinessRuleData(input.Value);
                }
            }

            if (businessRuleLoggingData == null)
            {
                businessRuleLoggingData = new BusinessRuleLoggingData();
                businessRuleLoggingData.ReadLogStatusFromDatabase = true;
            }
            return businessRuleLoggingData;
        }

        /// <summary>
        /// This method process CompleteSyncActivity event for business rule job.
        /// </summary>
        /// <param name="jobHistory">Job History</param>
        /// <param name="input">Input Parameters.</param>
        public void AddRuleJobHistory(JobHistory jobHistory, CompleteSyncActivityInput input)
        {

            RetryHandler.ExecuteAction(() =>
            {
                JobWriter jobWriter = new JobWriter();
                jobWriter.AddRuleJobHistory(jobHistory, input.OutputVariables, input.JobCost, input.SubJob, input.ActivityAvailable);
            }, RetryType.Database, databaseRetryCount);
        }
    }
}
