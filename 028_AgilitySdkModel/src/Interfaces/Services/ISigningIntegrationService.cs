namespace Agility.Sdk.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Agility.Sdk.Model.Activities;
	using Agility.Sdk.Model.Jobs;
	using Agility.Sdk.Model.Server;

	/// <summary>
	/// Service Contract for Signing Integration Services
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ISigningIntegrationService")]
	public interface ISigningIntegrationService
	{
		/// <summary>
		/// Adds a note to a job.
		/// <para/>
		/// Note that this will automatically use the user specified in the session ticket.
		/// </summary>
		/// 
		/// <param name="sessionId">
		/// The session identifier.
		/// </param>
		/// 
		/// <param name="jobIdentity">
		/// The identity object of the job the note belongs to.
		/// </param>
		///
		/// <param name="noteInfo">
		/// The note information object.
		/// </param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void AddJobNote(
			string sessionId,
			JobIdentity jobIdentity,
			NoteInfo noteInfo);

		/// <summary>
		/// Completes an activity that requires document handling's input.
		/// </summary>
		/// 
		/// <param name="sessionId">
		/// The session identifier.
		/// </param>
		/// 
		/// <param name="jobActivityIdentity">
		/// The identity object of the activity that requires the completion.
		/// </param>
		///
		/// <param name="jobActivityWithDocumentsOutput">
		/// The activity output object to be supplied on completion.
		/// </param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void CompleteActivityWithDocuments(
			string sessionId,
			JobActivityIdentity jobActivityIdentity,
			JobActivityWithDocumentsOutput jobActivityWithDocumentsOutput);

		/// <summary>
		/// Completes an activity that does not require document handling's input.
		/// </summary>
		/// 
		/// <param name="sessionId">
		/// The session identifier.
		/// </param>
		/// 
		/// <param name="jobActivityIdentity">
		/// The identity object of the activity that requires the completion.
		/// </param>
		///
		/// <param name="jobActivityOutput">
		/// The activity output object to be supplied on completion.
		/// </param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void CompleteActivity(
			string sessionId,
			JobActivityIdentity jobActivityIdentity,
			JobActivityOutput jobActivityOutput);
	}
}
