using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common.ErrorHandling;

using System.ServiceModel;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// Service for managing database work queues.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "IWorkQueueDefinitionService")]
	public interface IWorkQueueDefinitionService
	{
		/// <summary>
		/// Gets the database work queue definition identities.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionFilter">The work queue definition filter.</param>
		[OperationContract(Name = "GetWorkQueueDefinitions")]
		WorkQueueDefinitionIdentityCollection GetWorkQueueDefinitions(		string sessionId,WorkQueueDefinitionFilter workQueueDefinitionFilter);

		/// <summary>
		/// Gets the field details for definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		[OperationContract(Name = "GetFieldDetailsForDefinition")]
		WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

		/// <summary>
		/// Gets the database work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">Identity of the work queue definition.</param>
		[OperationContract(Name = "GetWorkQueueDefinition")]
		[FaultContract(typeof(CustomExceptionDetail))]
		WorkQueueDefinition GetWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);
		
		/// <summary>
		/// Gets the database work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		/// <param name="workTypeOptions">The work type options.</param>
		/// <returns>The definition for the specified identity</returns>
		[OperationContract(Name = "GetWorkQueueDefinition2")]
		[FaultContract(typeof(CustomExceptionDetail))]
		WorkQueueDefinition GetWorkQueueDefinition2(
			string sessionId,
			WorkQueueDefinitionIdentity workQueueDefinitionIdentity,
			WorkTypeOptions workTypeOptions);

		/// <summary>
		/// Deletes the database work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		[OperationContract(Name = "DeleteWorkQueueDefinition")]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

		/// <summary>
		/// Updates the database work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinition">The work queue definition.</param>
		/// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
		[OperationContract(Name = "UpdateWorkQueueDefinition")]
		[FaultContract(typeof(CustomExceptionDetail))]
		bool UpdateWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition, bool overwrite);

		/// <summary>
		/// Updates the database work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinition">The work queue definition.</param>
		/// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
		/// <param name="updateOptions">Various options to take account of when updating the definition.</param>
		[OperationContract(Name = "UpdateWorkQueueDefinition2")]
		[FaultContract(typeof(CustomExceptionDetail))]
		bool UpdateWorkQueueDefinition2(
			string sessionId,
			WorkQueueDefinition workQueueDefinition,
			bool overwrite,
			UpdateWorkQueueDefinitionOptions updateOptions);

		/// <summary>
		/// Adds the database work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinition">The work queue definition.</param>
		[OperationContract(Name = "AddWorkQueueDefinition")]
		[FaultContract(typeof(CustomExceptionDetail))]
		void AddWorkQueueDefinition(string sessionId, WorkQueueDefinition workQueueDefinition);

		/// <summary>
		/// Copies the work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The identity of WorkQueue</param>
		[OperationContract(Name = "CopyWorkQueueDefinition")]
		[FaultContract(typeof(CustomExceptionDetail))]
		WorkQueueDefinitionIdentity CopyWorkQueueDefinition(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

		/// <summary>
		/// Gets the work queue definition associated processes.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		[OperationContract(Name = "GetWorkQueueDefinitionAssociatedProcesses")]
		[FaultContract(typeof(CustomExceptionDetail))]
		ProcessSummaryCollection GetWorkQueueDefinitionAssociatedProcesses(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);

		/// <summary>
		/// Gets the metadata of the work queue definition.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
		[OperationContract(Name = "GetWorkQueueMetadata")]
		[FaultContract(typeof(CustomExceptionDetail))]
		string GetWorkQueueMetadata(string sessionId, WorkQueueDefinitionIdentity workQueueDefinitionIdentity);
	}

}
