namespace Agility.Sdk.Model.Interfaces.Services
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Integration.Common.ErrorHandling;


    /// <summary>
    /// Service contract for debugging jobs: starting a debug job, adding and removing breakpoints,
    /// and reading and writing variable values within a running job. The namespace and contract
    /// name match the other SDK services, and changing either breaks existing client proxies.
    /// Breakpoints are addressed only through JobBreakpointIdentity, and variables through a job id
    /// plus Variable2 entries whose names select what to read or write. GetVariablesValues takes a
    /// collection of the same type that it returns, with the input supplying the names to look up.
    /// Every operation reports failures through the shared CustomExceptionDetail fault type.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IJobDebugService")]
    public interface IJobDebugService
    {
        /// <summary>
        /// Creates a debug job.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="debugJobInput">A <see cref="Agility.Sdk.Model.Processes.DebugJobInput"/> instance.</param>
        /// <returns>A <see cref="ProcessViewerData"/> struct.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ProcessViewerData DebugJob(
            string sessionId,
            DebugJobInput debugJobInput);

        /// <summary>
        /// Removes a job breakpoint.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="jobBreakpointIdentity">A <see cref="Agility.Sdk.Model.Jobs.JobBreakpointIdentity"/> instance.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void RemoveJobBreakpoint(
            string sessionId,
            JobBreakpointIdentity jobBreakpointIdentity);

        /// <summary>
        /// Adds a job breakpoint.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="jobBreakpointIdentity">A <see cref="Agility.Sdk.Model.Jobs.JobBreakpointIdentity"/> instance.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void AddJobBreakpoint(
            string sessionId,
            JobBreakpointIdentity jobBreakpointIdentity);

        /// <summary>
        /// Updates the value of a variable in a (debug) Job.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="jobId">The Job Id of the job in which the variable has to be updated.</param>
        /// <param name="updatedVariable">The updated Variable - to wit Name, ValueType and Value.</param>
        /// <returns>A <see cref="Agility.Sdk.Model.Variables.VariableValue"/> instance.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        VariableValue UpdateVariable(string sessionId, string jobId, Variable2 updatedVariable);

        /// <summary>
        /// Gets the updated variable values for variable names set in the input variable collection.
        /// </summary>
        /// <param name="sessionId">An authenticated session identifier.</param>
        /// <param name="jobId">The Job Id of the job from which the variable values are read.</param>
        /// <param name="variables">The variables to get from the server.</param>
        /// <returns>A <see cref="Variable2Collection"/> - struct of variables and their updated values</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        Variable2Collection GetVariablesValues(string sessionId, string jobId, Variable2Collection variables);
    }
}
