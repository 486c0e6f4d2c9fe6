/*
 * Declares a WCF service contract for managing capture projects: reading their versions,
 * definitions, information and folder zip, saving and deleting them, locking them, resolving
 * document group and type identities, and storing training and benchmark sets. Most operations
 * take a session id, often with a ProjectIdentity, while the three save operations instead take a
 * single data object. Each operation names CustomExceptionDetail as its fault contract.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Integration.Common.ErrorHandling;
using System.IO;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	[ServiceContract]
	public interface ICaptureProjectService
	{
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		VersionCollection GetProjectVersions(string sessionId, ProjectIdentity projectIdentity);

		/// <summary>
		/// Unlike the read and lock operations, no separate session id is passed, so the call
		/// carries only ProjectData.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void SaveProject(ProjectData projectData);

		/// <summary>
		/// Locking and unlocking are separate calls, and nothing in the contract ties an
		/// UnlockProject to an earlier LockProject. ForceUnlockProject is a distinct operation that
		/// takes the same inputs.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void LockProject(string sessionId, ProjectIdentity projectIdentity);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void UnlockProject(string sessionId, ProjectIdentity projectIdentity);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void ForceUnlockProject(string sessionId, ProjectIdentity projectIdentity);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void DeleteProject(string sessionId, ProjectIdentity projectIdentity, bool deletePreviousVersions);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentGroupIdentity GetDocumentGroupIdentity(string sessionId, DocumentTypeIdentity documentTypeIdentity);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentTypeIdentity GetDocumentTypeIdentity(string sessionId, ClassificationGroupIdentity classificationGroupIdentity, string documentClassName);
		
		/// <summary>
		/// With a streamed binding, WCF can send the zip without buffering it whole; in either case
		/// the caller should dispose the returned stream.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		Stream GetProjectFolderZip(string sessionId, ProjectIdentity projectIdentity);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ProjectDefinition GetProject(string sessionId, ProjectIdentity projectIdentity);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ProjectInfo GetProjectInformation(string sessionId, ProjectIdentity projectIdentity);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ProjectInfoCollection GetProjectInformationCollection(string sessionId, bool getProjectDetails);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]	
		void SaveTrainingSets(TrainingSetData trainingSetData);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void SaveBenchmarkSet(BenchmarkSetData benchmarkSetData);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		Stream GetTrainingSets(string sessionId, ProjectIdentity projectIdentity);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ProjectIdentityCollection GetProjectsWithOnlineLearningEnabled(string sessionId);
		
	}
}
