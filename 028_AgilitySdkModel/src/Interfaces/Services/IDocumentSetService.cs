namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.DocumentSet;
    using Agility.Sdk.Model.Jobs;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Service contract for Document Set services.
    /// </summary>
    [ServiceContract(Name = "IDocumentSetService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDocumentSetService
    {
        /// <summary>
        /// Gets the document set of a Job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>
        /// The document set.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobDocumentSet GetJobDocumentSet(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Adds a document to the job document set according to the settings configured for the specified document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocument">The Job Document to be added to the job document set.</param>
        /// <returns>
        /// The status of the Job Document Set.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobDocumentSetStatus AddJobDocument(
            string sessionId,
            JobIdentity jobIdentity,
            JobDocument jobDocument);

        /// <summary>
        /// Adds a document set document to the job document set according to the settings configured for the specified document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="documentSetDocument">The document set document to be added to the job document set.</param>
        /// <returns>
        /// The status of the Job Document Set.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobDocumentSetStatus AddDocumentToDocumentSet(
            string sessionId,
            JobIdentity jobIdentity,
            DocumentSetDocument documentSetDocument);

        /// <summary>
        /// Evaluates the document set for a job.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <returns>
        /// The new status of the job document set.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobDocumentSetStatus EvaluateJobDocumentSet(string sessionId, JobIdentity jobIdentity);

        /// <summary>
        /// Removes the job document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        /// <returns>
        /// The new status of the job document set.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobDocumentSetStatus RemoveJobDocument(
            string sessionId,
            JobIdentity jobIdentity,
            JobDocumentIdentity jobDocumentIdentity);

        /// <summary>
        /// Updates the fields of the specified Job Document.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobDocumentIdentity">The job document identity.</param>
        /// <param name="fields">The DocumentSetField Collection.</param>
        /// <returns>
        /// The new status of the job document set.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        JobDocumentSetStatus UpdateJobDocumentFields(
            string sessionId, 
            JobIdentity jobIdentity, 
            JobDocumentIdentity jobDocumentIdentity, 
            DocumentSetDocTypeFieldCollection fields);
    }
}
