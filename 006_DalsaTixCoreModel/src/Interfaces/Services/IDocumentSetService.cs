using System.ServiceModel;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Integration.Model;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Exposes Document Set specific operations.
    /// </summary>
    [ServiceContract]
    public interface IDocumentSetService
    {
        /// <summary>
        ///  Gets Document Set for a Job
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="jobIdentity">job identity</param>
        /// <returns>The Job Document Set of Type <see cref="JobDocumentSet"/></returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobDocumentSet GetJobDocumentSet(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        ///  Adds document to a Job Document Set
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="jobIdentity">job identity</param>
        /// <param name="jobDocument">job document to be added to document set</param>
        /// <returns>The Job Document Set Status of Type <see cref="JobDocumentSetStatus"/></returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobDocumentSetStatus AddJobDocument(string sessionId, JobIdentity jobIdentity, JobDocument jobDocument);

        /// <summary>
        /// Evaluates a Job Document Set
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="jobIdentity">job identity</param>
        /// <returns>The Job Document Set Status of Type <see cref="JobDocumentSetStatus"/></returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobDocumentSetStatus EvaluateJobDocumentSet(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Removes a Job Document from a Job Document Set
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="jobIdentity">job identity</param>
        /// <param name="jobDocumentIdentity">job document identity</param>
        /// <returns>The Job Document Set Status of Type <see cref="JobDocumentSetStatus"/></returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobDocumentSetStatus RemoveJobDocument(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity);

        /// <summary>
        /// Updates document type fields for a Job Document in Job Document Set
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="jobIdentity">job identity</param>
        /// <param name="jobDocumentIdentity">job document identity</param>
        /// <param name="fields">collection of fields to be updated</param>
        /// <returns>The Job Document Set Status of Type <see cref="JobDocumentSetStatus"/></returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        JobDocumentSetStatus UpdateJobDocumentFields(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields);
    }
}
