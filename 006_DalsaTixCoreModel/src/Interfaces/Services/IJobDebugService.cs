using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// This component is used to get the debug data for a specific job.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
    [ServiceContract]
    public interface IJobDebugService
    {
        /// <summary>
        /// This operation retrieves the debug data for a specific job.
        /// This operation is overloaded.
        /// May contain Utf8 characters in the <see cref="CreateJobAndProgressInput"/> parameter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="createJobAndProgressInput">The <see cref="CreateJobAndProgressInput"/> to be debugged, including document and form information.</param>
        /// <param name="dataFormat">The <see cref="DataFormat"/>.</param>
        /// <returns>The process viewer data with debug information related to the given job, and variable values specified.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProcessViewerData DebugJob(string sessionId, CreateJobAndProgressInput createJobAndProgressInput, DataFormat dataFormat);

        /// <summary>
        /// This operation removes a job debug breakpoint.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobBreakpointIdentity">The <see cref="JobBreakpointIdentity"/>.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RemoveJobBreakpoint(string sessionId, JobBreakpointIdentity jobBreakpointIdentity);

        /// <summary>
        /// This operation adds a job debug breakpoint.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobBreakpointIdentity">The <see cref="JobBreakpointIdentity"/>.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddJobBreakpoint(string sessionId, JobBreakpointIdentity jobBreakpointIdentity);

        /// <summary>
        /// This operation retrieves the job debug breakpoints for a specific job (process definiton/crossreference).
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobId">The job id.</param>
        /// <returns>The list of any breakpoints that are associated to the job.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobBreakpointCollection GetJobBreakpoints(string sessionId, string jobId);

        /// <summary>
        /// This operation gets the values of a set of variables for a specific job instance.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobId">The job's id.</param>
        /// <param name="variables">The variables to check values for.</param>
        /// <returns>The value(s) of the specified variable(s).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetVariablesValues(string sessionId, string jobId, VariableCollection variables);

        /// <summary>
        /// This operation updates the value and/or data type of a given variable.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="jobIdentity">The <see cref="JobIdentity"/>.</param>
        /// <param name="updatedVariable">The updated variable with its new value and/or new data type.</param>
        /// <returns>All variables associated to the job, after the updated variable has been saved.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableValueCollection UpdateVariable(string sessionId, JobIdentity jobIdentity, Variable updatedVariable);
    }
}
