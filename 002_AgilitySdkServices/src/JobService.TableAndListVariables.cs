/*
 * Adds four job operations that each forward an SDK-model request to the core job service over a
 * channel. Every method creates its own core job channel factory inside a using block, turns SDK
 * arguments into core types with ConvertToCoreModel, calls the core operation of the same name,
 * and wraps any exception with ExceptionHandler.ProcessExceptionAsFault before rethrowing it.
 * Results of a core model type are copied into a pre-built SDK object with ConvertFromCoreModel.
 * No state is kept between calls. The complex-variable update also sends a data format, chosen
 * from the kind of endpoint the current request came in on.
 */
using System;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Variables;
using QueryIdentity = Agility.Sdk.Model.Queries.QueryIdentity;

namespace Agility.Sdk.Services
{
    /// <summary>
    ///     Service allowing users to update and create jobs.
    /// </summary>
    public partial class JobService : DefaultSdkServiceBehavior, IJobService
    {
        #region UpdateJobComplexVariableFromTable

        /// <summary>
        ///     Updates a complex variable on a job with a list of data rows.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="jobIdentity"></param>
        /// <param name="variableIdentity"></param>
        /// <param name="complexVariableRows"></param>
        public void UpdateJobComplexVariableFromTable(string sessionId, JobIdentity jobIdentity, VariableIdentity variableIdentity, ComplexVariableValueRowCollection complexVariableRows)
        {
            // Validation runs inside the try, so a failed argument check goes through the same
            // fault conversion in the catch block as a failure of the core call.
            try
            {
                ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
                // Each Id check comes after the null check on its owning object, so a null
                // identity is reported by the validator instead of failing with a
                // NullReferenceException when .Id is read.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("JobId", jobIdentity.Id);
                ArgumentValidator.ValidateForNotNull("VariableIdentity", variableIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", variableIdentity.Id);
                ArgumentValidator.ValidateForNotNull("complexVariableRows", complexVariableRows);

                // The factory lives only for this call and is disposed when the using block ends,
                // after the core call has returned or thrown.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService channel = channelFactory.CreateChannel();
                    // XML is the default. The format becomes JSON only when the current WCF
                    // endpoint is a JSON endpoint, and the chosen value is passed as the last
                    // argument of the core call.
                    DataFormat dataFormat = DataFormat.Xml;
                    if (DalsaTix.Common.Utilities.WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    // An empty core collection is created first because
                    // ConvertCollectionToCoreModel fills the collection it is given; its return
                    // value is not used.
                    DalsaTix.Core.Model.Variables.ComplexVariableValueRowCollection complexVariableValueRowCollection = new DalsaTix.Core.Model.Variables.ComplexVariableValueRowCollection();

                    complexVariableRows?.ConvertCollectionToCoreModel(complexVariableValueRowCollection);

                    channel.UpdateJobComplexVariableFromTable(sessionId, jobIdentity.ConvertToCoreModel(), variableIdentity.ConvertToCoreModel(), complexVariableValueRowCollection, dataFormat);
                }
            }
            catch (Exception exception)
            {
                // The exception thrown is the one returned by ProcessExceptionAsFault, not the
                // original.
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
        }

        #endregion

        #region UpdateDataObjectListVariable

        /// <summary>
        ///     Allows examining and possibly updating a data list variable.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="updateDataListVariableAction"></param>
        /// <returns></returns>
        public object UpdateDataObjectListVariable(string sessionId, Agility.Sdk.Model.Variables.UpdateDataListVariableAction updateDataListVariableAction)
        {
            // The output is typed only as object because the core result is handed back as
            // received.
            object updateDataObjectListVariableOutput = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("updateDataListVariableAction", updateDataListVariableAction);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService channel = channelFactory.CreateChannel();

                    // No ConvertFromCoreModel step is applied here, unlike the other methods in
                    // this file.
                    updateDataObjectListVariableOutput = channel.UpdateDataObjectListVariable(sessionId, updateDataListVariableAction.ConvertToCoreModel());
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return updateDataObjectListVariableOutput;
        }

        #endregion

        #region GetDataObjectListVariableRows

        /// <summary>
        ///     Allows getting a data list variable.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="updateDataListVariableAction"></param>
        /// <returns></returns>
        public DataListVariableActionOutput GetDataObjectListVariableRows(string sessionId, UpdateDataListVariableAction updateDataListVariableAction)
        {
            // The output object exists before the core call, so when the core returns null the
            // caller receives this default-constructed output rather than null.
            DataListVariableActionOutput dataListVariableActionOutput = new DataListVariableActionOutput();
            try
            {
                ArgumentValidator.ValidateForNotNull("updateDataListVariableAction", updateDataListVariableAction);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IJobService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Variables.DataListVariableActionOutput returnVariables = channel.GetDataObjectListVariableRows(sessionId, updateDataListVariableAction.ConvertToCoreModel());

                    if (returnVariables != null)
                    {
                        // The core rows are copied into the pre-built SDK output only when the
                        // core returned something.
                        dataListVariableActionOutput.ConvertFromCoreModel(returnVariables);
                    }
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return dataListVariableActionOutput;
        }

        #endregion

        #region GetJobsSummaryWithQueryAndMergedFilter

        /// <summary>
        ///     API exposure for GetJobsSummaryWithQueryAndMergedFilter
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="queryIdentity"></param>
        /// <param name="groupByField"></param>
        /// <param name="jobFilterOverride"></param>
        /// <returns></returns>
        public JobsSummaryResults GetJobsSummaryWithQueryAndMergedFilter(string sessionId, QueryIdentity queryIdentity, JobField groupByField, JobFilterOverride jobFilterOverride)
        {
            JobsSummaryResults jobSummaryResults = new JobsSummaryResults();
            try
            {
                // No arguments are validated here. All three arguments are optional, and any that
                // is null reaches the core call as null.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IJobService> channelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    var channel = channelFactory.CreateChannel();
                    // For example, a null queryIdentity with a non-null groupByField sends a null
                    // query and the converted group-by field to the core service.
                    DalsaTix.Core.Model.Queries.QueryIdentity coreQueryIdentity = null;
                    if (queryIdentity != null)
                    {
                        coreQueryIdentity = queryIdentity.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobField coreGroupByField = null;
                    if (groupByField != null)
                    {
                        coreGroupByField = groupByField.ConvertToCoreModel();
                    }


                    DalsaTix.Core.Model.Jobs.JobFilterOverride coreJobFilterOverride = null;
                    if (jobFilterOverride != null)
                    {
                        coreJobFilterOverride = jobFilterOverride.ConvertToCoreModel();
                    }

                    DalsaTix.Core.Model.Jobs.JobsSummaryResults coreSummaryResults = channel.GetJobsSummaryWithQueryAndMergedFilter(sessionId, coreQueryIdentity, coreGroupByField, coreJobFilterOverride);
                    // The core results are copied into the object created before the try, and that
                    // object is what the method returns.
                    jobSummaryResults.ConvertFromCoreModel(coreSummaryResults);
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return jobSummaryResults;
        }

        #endregion
    }
}
