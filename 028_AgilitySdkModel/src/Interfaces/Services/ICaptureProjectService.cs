namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.IO;
    using System.ServiceModel;
    using Agility.Sdk.Model.Capture;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// This service contract describes the capture project service operations,
    /// which relate to capture-enabled projects.
    /// </summary>
    [ServiceContract(
        Namespace = "http://www.vendor.example/agility/services/sdk",
        Name = "ICaptureProjectService")]
    public interface ICaptureProjectService
    {
        #region Project Operations
        
        #region Contract Definition

        /// <summary>
        /// Lock the Project path.
        /// If the Project is locked, the user who locked the project should be the same user
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Project data container</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockProject(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Unlock the Project path.
        /// The user who locked the project should be the same user
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Data container for functional path representing project absolute URI path</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockProject(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Force unlock the Project path, regardless of who locked the project
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Data container for functional path representing project absolute URI path</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ForceUnlockProject(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Delete the Project.
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Project data container</param>
        /// <param name="deletePreviousVersions">Identifies whether previous versions of the same project should be deleted</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteProject(string sessionId, ProjectIdentity projectIdentity, bool deletePreviousVersions);

        /// <summary>
        /// Gets the document group identity related to the document type identity
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="documentTypeIdentity">Data container for functional path representing document Group..--.DocumentClass.ProjectName absolute URI path</param>
        /// <returns>Document group identity</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity);

        /// <summary>
        /// Gets the document type identity for the document class name in the classification group
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="classificationGroupIdentity">Data container for functional path representing classificationGroupIdentity absolute URI path</param>
        /// <param name="documentClassName">Document Class Name</param>
        /// <returns>Document type identity</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DocumentTypeIdentity GetDocumentTypeIdentity(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, string documentClassName);

        /// <summary>
        /// Get zip file of Project folder
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Project data container</param>
        /// <returns>Stream of the file output</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetProjectFolderZip(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Gets all the project versions related to the current project
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Project data container</param>
        /// <returns>Collection of project versions</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VersionCollection GetProjectVersions(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Gets the project information
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Project data container</param>
        /// <returns>Project information</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProjectInfo GetProjectInformation(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Gets a collection of projects with information. It is advised that only a subset of the projects are retrieved at one time in the case of a solution with many projects.
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="getProjectDetails">Indicate if the project details need to be retrieved</param>
        /// <returns>Project information collection</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProjectInfoCollection GetProjectInformationCollection(string sessionId, bool getProjectDetails);

        #endregion

        #endregion

        #region ML Operations
        #region Contract Definition
        /// <summary>
        /// Save Training Sets
        /// </summary>
        /// <param name="trainingSetData">Data container for Training Set Data</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveTrainingSets(TrainingSetData trainingSetData);

        /// <summary>
        /// Save Benchmark Sets
        /// </summary>
        /// <param name="benchmarkSetData">Data container for Benchmark Set Data</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveBenchmarkSet(BenchmarkSetData benchmarkSetData);
        #endregion
        #endregion

        #region Project Definition

        #region Contract Definition

        /// <summary>
        /// Gets the training sets based on the project identity and returns a JSON structure.
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Data container for functional path representing project absolute URI path</param>
        /// <returns>Training Sets in JSON form</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream GetTrainingSets(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Saves the capture project.
        /// </summary>
        /// <param name="projectData">Project data container</param>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveCaptureProject(ProjectData projectData);

        /// <summary>
        /// Gets the capture project.
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <param name="projectIdentity">Data container for functional path representing project absolute URI path</param>
        /// <returns>Project definition</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProjectDefinition GetCaptureProject(string sessionId, ProjectIdentity projectIdentity);

        /// <summary>
        /// Get list of projects in which online learning is enabled
        /// </summary>
        /// <param name="sessionId">Session identifier representing the requesting user</param>
        /// <returns>Collection of Project Identities in which online learning is enabled</returns>
        /// <exception cref="CustomExceptionDetail">There was a general error during exectuion of the method</exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(string sessionId);
        #endregion

        #endregion
    }
}
