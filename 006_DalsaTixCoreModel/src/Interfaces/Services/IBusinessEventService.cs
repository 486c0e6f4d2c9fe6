namespace DalsaTix.Core.Model.Interfaces.Services
{
	using System.ServiceModel;
	using DalsaTix.Core.Model.Activities;
	using DalsaTix.Core.Model.BusinessEvents;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.CaseProcesses;
	using DalsaTix.Core.Model.Jobs;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Integration.Common.ErrorHandling;

	/// <summary>
	/// Service Interface to access the Business Events and Related objects for the Materialized Process Server Components
	/// </summary>
	[ServiceContract()]
	public interface IBusinessEventService
	{
		/// <summary>
		/// Adds an event definition to the business events.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinition">The event definition being added.</param>
		/// <returns>The add event definition Id.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		EventDefinitionIdentity AddEventDefinition(string sessionId, EventDefinition eventDefinition);
		
		/// <summary>
		/// Updates an event definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinition">The event definition being updated.</param>
		/// <param name="overwrite">True to overwrite if the updated existed in the repository.Othewise, false.</param>		
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateEventDefinition(string sessionId, EventDefinition eventDefinition, bool overwrite);
		
		/// <summary>
		/// Deletes an event definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinitionIdentity">The identity of the event definition to delete.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteEventDefinition(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

		/// <summary>
		/// Deletes all the event definitions for a category when passed a valid category identity.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="categoryIdentity">Identity of the category whose event definitions need to be deleted.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteEventDefinitions(string sessionId, CategoryIdentity categoryIdentity);

		/// <summary>
		/// Gets a collection of event definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinitionFilter">The event definition filter.</param>
		/// <returns>Returns the EventDefinitionCollection in case the repository has at least one event definition that satisfies the criteria specified by the EventDefinitionFilter. Otherwise, return an empty EventDefinitionCollection.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		EventDefinitionCollection GetEventDefinitions(string sessionId, EventDefinitionFilter eventDefinitionFilter);

		/// <summary>
		/// Gets the details of an event definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinitionIdentity">The identity of the event definition being retrieved.</param>
		/// <returns>The retrieved EventDefinition.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		EventDefinition GetEventDefinition(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

		/// <summary>
		/// Checks if an event definition exists.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinitionIdentity">The identity of the event definition being tested.</param>
		/// <returns>Returns true if found. Otherwise, returns false.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		bool DoesEventDefinitionExists(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

		/// <summary>
		/// Process an event by applying the conditions and running associated alerts.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="jobActivityIdentity">The identity of the running job activity. If populated, the event will apply the activity and associated job's values. Pass null if aren't providing the activity values.</param>
		/// <param name="associatedJob">The identity of the associated job. If populated, the event will apply the job's values.  Pass null if aren't providing the job values.</param>
		/// <param name="variables">Associated process variables. If populated, the event will apply the variables.</param>
		/// <returns>A collection of the identities of triggered alerts.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AlertDefinitionIdentityCollection ProcessBusinessEvent(string sessionId, JobActivityIdentity jobActivityIdentity, CaseIdentity associatedJob, VariableCollection variables);

		/// <summary>
		/// Process an event by applying the conditions and running associated alerts.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="jobStateSummary">The job state summary instance.</param>
		/// <param name="variables">Associated process variables. If populated, the event will apply the variables.</param>
		/// <returns>A collection of the identities of triggered alerts.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AlertDefinitionIdentityCollection ProcessBusinessEventForState(string sessionId, JobStateSummary jobStateSummary, VariableCollection variables);

		/// <summary>
		/// Imports event definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventsToImport">The events to import.</param>
		/// <param name="overwrite">True if overwriting events that already exists in the system. Otherwise, false.</param>
		/// <returns>Information about the errors raised during the import.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportErrorsInfo ImportBusinessEvents(string sessionId, ExportedEventCollection eventsToImport, bool overwrite);

		/// <summary>
		/// Exports one or more event definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventsToExport">A list of events to export.</param>
		/// <returns>A collection of exported events.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ExportedEventCollection ExportEvents(string sessionId, EventDefinitionIdentityCollection eventsToExport);

        /// <summary>
        /// Exports one event definition.
        /// </summary>
        /// <param name="sessionId">The System generated session id.</param>
        /// <param name="eventToExport">An event to export.</param>
        /// <returns>An exported event.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedEvent ExportBusinessEvent(string sessionId, EventDefinitionIdentity eventToExport);

		/// <summary>
		/// Gets the complete identity information of the requested event definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="eventDefinitionIdentity">The identity of the requested event definition. If the Id member is provided, seraches using the identifier.  Otherwise, uses the Name and Version.</param>
		/// <returns>Complete identity information about the event definition.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		EventDefinitionIdentity GetEventDefinitionIdentity(string sessionId, EventDefinitionIdentity eventDefinitionIdentity);

		/// <summary>
		/// Gets the complete identity information of the requested alert definitionl.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinitionIdentity">The identity of the requested alert definition. If the Id member is provided, seraches using the identifier.  Otherwise, uses the Name and Version.</param>
		/// <returns>Complete identity information about the alert definition.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AlertDefinitionIdentity GetAlertDefinitionIdentity(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);
		
		/// <summary>
		/// Adds an alert definition to the business events.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinition">The alert definition being added.</param>
		/// <returns>The add alert definition Id.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AlertDefinitionIdentity AddAlertDefinition (string sessionId, AlertDefinition alertDefinition );
		
		/// <summary>
		/// Updates an alert definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinition">The alert definition being updated.</param>
		/// <param name="overwrite">True to overwrite if the updated existed in the repository.Othewise, false.</param>		
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateAlertDefinition(string sessionId, AlertDefinition alertDefinition, bool overwrite);
		
		/// <summary>
		/// Deletes an alert definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinitionIdentity">The identity of the alert definition to delete.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteAlertDefinition(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

		/// <summary>
		/// Gets a collection of alert definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinitionFilter">The alert definition filter.</param>
		/// <returns>Returns the AlertDefinitionCollection in case the repository has at least one alert definition that satisfies the criteria specified by the AlertDefinitionFilter. Otherwise, return an empty AlertDefinitionCollection.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AlertDefinitionCollection GetAlertDefinitions(string sessionId, AlertDefinitionFilter alertDefinitionFilter);

		/// <summary>
		/// Gets the details of an alert definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinitionIdentity">The identity of the alert definition being retrieved.</param>
		/// <returns>The retrieved AlertDefinition.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AlertDefinition GetAlertDefinition(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

		/// <summary>
		/// Checks if an alert definition exists.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertDefinitionIdentity">The identity of the alert definition being tested.</param>
		/// <returns>Returns true if found. Otherwise, returns false.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		bool DoesAlertDefinitionExists(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

		/// <summary>
		/// Imports alert definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertsToImport">The alerts to import.</param>
		/// <param name="exportedProcessCollection">The exported processes that were referenced.</param>
		/// <param name="overwrite">true to overwrite the alerts if they exist, otherwise, false.</param>
		/// <param name="importAlertAssociatedProcesses">true to overwrite the alerts , otherwise, false.</param>
		/// <returns>An results about the import.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportAlertsResult ImportBusinessAlerts(string sessionId, ExportedAlertCollection alertsToImport, ExportedProcessCollection exportedProcessCollection, bool overwrite, bool importAlertAssociatedProcesses);

		/// <summary>
		/// Exports one ore more alert definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="alertsToExport">A list of alerts to export.</param>
        /// <param name="alertExportOptions">The options of how/what to export</param>
        /// <returns>A collection of exported alerts.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
        ExportedAlertCollection ExportAlerts(string sessionId, AlertDefinitionIdentityCollection alertsToExport, AlertExportOptions alertExportOptions);

        /// <summary>
        /// Processes the alerts for the specified alert definition.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ProcessAlerts(string sessionId, AlertDefinitionIdentity alertDefinitionIdentity);

		/// <summary>
		/// Adds a target definition to the business events.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinition">The target definition being added.</param>
		/// <returns>The add target definition Id.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TargetDefinitionIdentity AddTargetDefinition (string sessionId, TargetDefinition targetDefinition );
		
		/// <summary>
		/// Updates an target definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinition">The target definition being updated.</param>
		/// <param name="overwrite">True to overwrite if the updated existed in the repository.Othewise, false.</param>		
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateTargetDefinition(string sessionId, TargetDefinition targetDefinition, bool overwrite);
		
		/// <summary>
		/// Deletes an target definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinitionIdentity">The identity of the target definition to delete.</param>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteTargetDefinition(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);

		/// <summary>
		/// Deletes the target definitions under the specificd category and with its sub-categories.
		/// </summary>
		/// <param name="sessionId">The id of the session associated with the request.</param>
		/// <param name="categoryIdentity">The identity of the category to which the deletion will be applied.</param>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteTargetDefinitions(string sessionId, CategoryIdentity categoryIdentity);

		/// <summary>
		/// Gets a collection of target definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinitionFilter">The target definition filter.</param>
		/// <returns>Returns the TargetDefinitionCollection in case the repository has at least one target definition that satisfies the criteria specified by the TargetDefinitionFilter. Otherwise, return an empty TargetDefinitionCollection.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TargetDefinitionCollection GetTargetDefinitions(string sessionId, TargetDefinitionFilter targetDefinitionFilter);

		/// <summary>
		/// Gets the details of an target definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinitionIdentity">The identity of the target definition being retrieved.</param>
		/// <returns>The retrieved TargetDefinition.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TargetDefinition GetTargetDefinition(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);

		/// <summary>
		/// Checks if an target definition exists.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinitionIdentity">The identity of the target definition being tested.</param>
		/// <returns>Returns true if found. Otherwise, returns false.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		bool DoesTargetDefinitionExists(string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);

		/// <summary>
		/// Imports target definitions.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetsToImport">The target definitions to import.</param>
		/// <param name="overwrite">True if overwriting targets that already exist in the system. Otherwise, false.</param>
		/// <returns>Information about the errors raised during the import.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ImportErrorsInfo ImportBusinessTargets(string sessionId, ExportedTargetCollection targetsToImport, bool overwrite);

		/// <summary>
		/// Exports one or more target definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetsToExport">A list of targets to export.</param>
		/// <returns>A collection of exported targets.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ExportedTargetCollection ExportTargets(string sessionId, TargetDefinitionIdentityCollection targetsToExport);

		/// <summary>
		/// Exports a target definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetToExport">A target to export.</param>
		/// <returns>An exported target.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		ExportedTarget ExportBusinessTarget(string sessionId, TargetDefinitionIdentity targetToExport);
		
		/// <summary>
		/// Gets the complete identity information of the requested target definition.
		/// </summary>
		/// <param name="sessionId">The System generated session id.</param>
		/// <param name="targetDefinitionIdentity">The identity of the requested target definition. If the Id member is provided, seraches using the identifier.  Otherwise, uses the Name and Version.</param>
		/// <returns>Complete identity information about the target definition.</returns>
		/// <exception cref="ArgumentException">Thrown if any parameter is invalid or an internal exception occurs.</exception>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		TargetDefinitionIdentity GetTargetDefinitionIdentity (string sessionId, TargetDefinitionIdentity targetDefinitionIdentity);
	}
}
