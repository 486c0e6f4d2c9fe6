namespace DalsaTix.Core.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Core.Model.Audit;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Integration.Common.ErrorHandling;

	/// <summary>
	/// Service Interface to access the Audit Log entries for the Materialized Process Server Components
	/// </summary>
	[ServiceContract()]
	public interface IAuditService
	{
		/// <summary>
		/// Deletes all Audit Log entries.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void RemoveAllAuditLogEntries(string sessionId);
    		
		/// <summary>
		/// Adds a new property name/value entry to the Audit Log.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="propertyName">The name of the entity property being set.</param>
		/// <param name="processSummary">A ProcessSummary indicating the process to which the attribute belongs.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
        void AddAuditEntryForProcess(string sessionId, string propertyName, ProcessSummary processSummary);

		/// <summary>
		/// Adds a new property name/value entry to the Audit Log.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="auditEntry">An AuditEntry indicating the entity associated with the entry.</param>
		/// <param name="auditEntryParameters">An array of objects indicating the parameters associated with the entry.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
        void AddAuditEntry(string sessionId, AuditEntry auditEntry, params object[] auditEntryParameters);

	}
}
