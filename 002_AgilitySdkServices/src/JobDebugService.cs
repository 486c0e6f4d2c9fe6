using System;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;

using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using SdkJobs = Agility.Sdk.Model.Jobs;

using CoreProcesses = DalsaTix.Core.Model.Processes;
using CoreJobs      = DalsaTix.Core.Model.Jobs;
using CoreVariables = DalsaTix.Core.Model.Variables;
using CoreJobDebugService = DalsaTix.Core.Model.Interfaces.Services.IJobDebugService;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// ASP.NET compatibility is allowed but not required, so the service can be hosted with or
    /// without it.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    public class JobDebugService : DefaultSdkServiceBehavior, IJobDebugService
    {
        #region IJobDebugService Implementation

        /// <summary>
        /// Debug a Job. This method will cause the Core server to create a Project and Job,
        /// execute the Job and pause when a Breakpoint is hit.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="debugJobInput">Information about the job to be debugged.</param>
        public ProcessViewerData DebugJob(string sessionId, DebugJobInput debugJobInput)
        {
            // Starts empty. Because every failure below is rethrown as a fault, it is returned
            // only after the core call has succeeded and its data has been converted into it.
            ProcessViewerData debugJobResponse = new ProcessViewerData();
            
            try
            {
                ArgumentValidator.ValidateForNotNull("debugJobInput", debugJobInput);
                ArgumentValidator.ValidateForNotNull("debugJobInput", debugJobInput.ProcessIdentity);

                // A new channel factory is created for each call and disposed when the block ends,
                // so no channel is shared across requests.
                using (CoreServiceChannelFactory<CoreJobDebugService> channelFactory = CoreServicesCommunicator.CreateCoreJobDebugServiceChannelFactory())
                {
                    CoreJobDebugService jobDebugCoreServices = channelFactory.CreateChannel();

                    CoreJobs.CreateJobAndProgressInput debugJobInputCore = debugJobInput.ConvertToCoreModel();

                    // XML is the default. JSON is chosen only when the current WCF request arrived
                    // on a JSON endpoint, so the core shapes its viewer data for the caller's wire
                    // format.
                    DataFormat dataFormat = DataFormat.Xml;

                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    CoreProcesses.ProcessViewerData debugStepCore = jobDebugCoreServices.DebugJob(sessionId, debugJobInputCore, dataFormat);

                    debugJobResponse.ConvertFromCoreModel(debugStepCore);
                }
            }
            catch (Exception e)
            {
                // Every exception is rethrown as a fault, including argument validation failures,
                // so clients see a fault rather than a raw exception.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return debugJobResponse;
        }

        /// <summary>
        /// Remove a debugging Breakpoint. This will have no affect on an actual Job.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="jobBreakpointIdentity">Breakpoint to be removed.</param>
        public void RemoveJobBreakpoint(string sessionId, SdkJobs.JobBreakpointIdentity jobBreakpointIdentity)
        {
            try
            {
                // The session id is passed through without a check here.
                ArgumentValidator.ValidateForNotNull("jobBreakpointIdentity", jobBreakpointIdentity);

                using (CoreServiceChannelFactory<CoreJobDebugService> channelFactory = CoreServicesCommunicator.CreateCoreJobDebugServiceChannelFactory())
                {
                    CoreJobDebugService jobDebugCoreServices = channelFactory.CreateChannel();

                    jobDebugCoreServices.RemoveJobBreakpoint(sessionId, jobBreakpointIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Add a debugging Breakpoint to a Job execution.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="jobBreakpointIdentity">Breakpoint to be added.</param>
        public void AddJobBreakpoint(string sessionId, SdkJobs.JobBreakpointIdentity jobBreakpointIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("jobBreakpointIdentity", jobBreakpointIdentity);

                using (CoreServiceChannelFactory<CoreJobDebugService> channelFactory = CoreServicesCommunicator.CreateCoreJobDebugServiceChannelFactory())
                {
                    CoreJobDebugService jobDebugCoreServices = channelFactory.CreateChannel();

                    jobDebugCoreServices.AddJobBreakpoint(sessionId, jobBreakpointIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Update a single Variable and return its value. To update a Project variable, a null value should be passed for the Job id parameter.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="jobId">Id of the Job to update. Should be null to update a Project variable.</param>
        /// <param name="updatedVariable">Variable to be updated.</param>
        public VariableValue UpdateVariable(string sessionId, string jobId, Variable2 updatedVariable)
        {
            VariableValue variableValue = new VariableValue();
            
            try
            {
                ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariable);

                // For types other than Trigger and TriggerResponse, the result is the value the
                // caller sent, marked as found, and the core's returned collection is not read.
                variableValue = new VariableValue() { Found = true, Value = updatedVariable.Value };

                // A job id is required for every scope except Project. A Project variable may be
                // sent with a null or empty job id, and that id is passed to the core unchanged.
                if (updatedVariable.Scope != VariableScope.Project)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobId);
                }

                using (CoreServiceChannelFactory<CoreJobDebugService> channelFactory = CoreServicesCommunicator.CreateCoreJobDebugServiceChannelFactory())
                {
                    CoreJobDebugService jobDebugCoreServices = channelFactory.CreateChannel();

                    CoreJobs.JobIdentity jobIdentity = new CoreJobs.JobIdentity();

                    CoreVariables.Variable updatedCoreVariable = updatedVariable.ConvertToCoreModel();
                    // The scope is cast through int, so the SDK and core VariableScope enums must
                    // keep the same numeric values. Reordering either enum would silently change
                    // the scope.
                    updatedCoreVariable.VariableScope = (DalsaTix.Core.Model.Enumerations.VariableScope)(int)updatedVariable.Scope;
                    // For a Project variable this may be null; the core receives a JobIdentity
                    // whose Id is null.
                    jobIdentity.Id = jobId;

                    CoreVariables.VariableValueCollection variableValueList = jobDebugCoreServices.UpdateVariable(sessionId, jobIdentity, updatedCoreVariable);
                    // Only Trigger and TriggerResponse variables take their result from the core
                    // reply. That reply is assumed to hold at least one entry, and only the first
                    // is used.
                    if (updatedVariable.VariableType == Agility.Sdk.Model.Variables.VariableType.Trigger ||
                        updatedVariable.VariableType == Agility.Sdk.Model.Variables.VariableType.TriggerResponse)
                    {
                        variableValue.ConvertFromCoreModel(variableValueList[0]);
                        // Set again after conversion so that a Trigger result always reports Found
                        // as true, whatever the converted core value held.
                        variableValue.Found = true;
                    }                   
                }                
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return variableValue;
        }

        /// <summary>
        /// Get the values of Variables within the Job.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="jobId">Id of the Job with which the value(s) is associated.</param>
        /// <param name="variables">Collection of the Variables</param>
        public Variable2Collection GetVariablesValues(string sessionId, string jobId, Variable2Collection variables)
        {
            Variable2Collection jobVariableCollection = new Variable2Collection();

            try
            {
                // Only null is rejected here; an empty session id is passed on to the core.
                ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
                ArgumentValidator.ValidateForNotNull("variables", variables);

                new CoreJobs.JobIdentity().Id = jobId;

                CoreVariables.VariableCollection varList = new CoreVariables.VariableCollection();
                // Core variables are copied one by one into a new core collection, because the
                // core call takes that collection type.
                foreach (CoreVariables.Variable jv in variables.ConvertToCoreModel())
                {
                    varList.Add(jv);

                }

                using (CoreServiceChannelFactory<CoreJobDebugService> channelFactory = CoreServicesCommunicator.CreateCoreJobDebugServiceChannelFactory())
                {
                    CoreJobDebugService jobDebugCoreServices = channelFactory.CreateChannel();

                    // The job id is forwarded as given and may be null.
                    CoreVariables.VariableCollection jobVariableCollectionCore = jobDebugCoreServices.GetVariablesValues(sessionId, jobId, varList);
                    jobVariableCollection.ConvertFromCoreModel(jobVariableCollectionCore);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobVariableCollection;
        }

        #endregion
    }
}
