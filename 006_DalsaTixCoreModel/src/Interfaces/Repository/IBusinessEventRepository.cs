using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using System.Collections.Specialized;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	/// <summary>
	/// Defines the Database access layer for Business Events.
	/// </summary>
	public interface IBusinessEventRepository
	{
		/// <summary>
		/// Retrieves an EventDefinitionIdentity instance by the ID.
		/// </summary>
		/// <param name="eventDefinitionIdentity">EventDefinition object containing the key.</param>
		/// <returns>An instance of the EventDefinitionIdentity class.</returns>
		EventDefinitionIdentity GetEventDefinitionIdentity(EventDefinitionIdentity eventDefinitionIdentity);

		/// <summary>
		/// Inserts an Event Definition object into the database.
		/// </summary>
		/// <param name="resource">Resource object with which the Event Definition should be associated.</param>
		/// <param name="eventDefinition">EventDefinition object to be inserted into the database.</param>
	    /// <param name="isImport">Flag to see if the event definition is being imported or not.</param>
        /// <returns>The resource identity of the created Event Definition.</returns>
        EventDefinitionIdentity AddEventDefinition(ResourceIdentity resource, EventDefinition eventDefinition, bool isImport);

        /// <summary>
        /// Updates an Event Definition object in the database.
        /// </summary>
        /// <param name="resource">Resource object with which the Event Definition should be associated.</param>
        /// <param name="eventDefinition">EventDefinition object to be udpated in the database.</param>
        /// <param name="overwrite">Specify whether existing entities with the same name should be overwritten.</param>
        /// <param name="isImport">Flag to see if the event definition is being imported or not.</param>
        /// <returns>The modified event definition.</returns>
        EventDefinition UpdateEventDefinition(ResourceIdentity resource, EventDefinition eventDefinition, bool overwrite, bool isImport);
    
        /// <summary>
		/// Deletes an Event Definition instance from the database.
		/// </summary>
		/// <param name="eventDefinitionIdentity">EventDefinitionIdentity object containing the required key.</param>
		void DeleteEventDefinition(EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// Deletes all the Event Definitions in a given category from the database.
        /// </summary>
        /// <param name="categoryIdentity">the CategoryIdentity of the category.</param>
        void DeleteEventDefinitions(CategoryIdentity categoryIdentity);

        /// <summary>
		/// Retrieves a collection of Event Definition objects based on the filter criterion supplied.
		/// </summary>
		/// <param name="eventDefinitionFilter">EventDefinitionFilter object containing the required criteria.</param>
		/// <returns>An instance of the EventDefinitionCollection class, containing all matching Event Definitions.</returns>
		EventDefinitionCollection GetEventDefinitions(EventDefinitionFilter eventDefinitionFilter);

		/// <summary>
		/// Retrieves a specific EventDefinition by the Id.
		/// </summary>
		/// <param name="eventDefinitionIdentity">An EventDefinitionIdentity object containing the Id of the object to be retrieved.</param>
		/// <returns>An instance of the EventDefinition class.</returns>
        EventDefinition GetEventDefinition(EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// Checks in the database if an EventDefinition object, with the ID and version number given, exists.
        /// </summary>
        /// <param name="eventDefinitionIdentity">EventDefinition Identity object containing the required details.</param>
        /// <returns>True if the specified Event Definition is found, false otherwise.</returns>
        bool DoesEventDefinitionExists(EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// Retrieves the name of the event definition data field.
        /// </summary>
        /// <param name="eventDefinitionDataFieldId">Event Definition Data field id.</param>
        /// <returns>Event Definition Data field name.</returns>
        string GetEventDefinitionDataFieldName(string eventDefinitionDataFieldId);

        /// <summary>
        /// Retrieves a collection of Event Definition objects based on the collection of Identities supplied.
        /// </summary>
        /// <param name="collection">StringCollection Collection containing list of IDs.</param>
        /// <returns>An instance of the EventDefinitionCollection class, containing all matching Event Definitions.</returns>
        EventDefinitionCollection GetEventDefinitionsByIdentities(StringCollection collection);

        /// <summary>
        /// Retrieves an AlertDefinitionIdentity by the ID.
        /// </summary>
        /// <param name="alertDefinitionIdentity">AlertDefinitionIdentity object containing the key.</param>
        /// <returns>An instance of the AlertDefinitionIdentity class.</returns>
        AlertDefinitionIdentity GetAlertDefinitionIdentity(AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// Inserts an AlertDefinition object into the database.
        /// </summary>
        /// <param name="resource">Resource object with which the Alert Definition should be associated.</param>
        /// <param name="alertDefinition">AlertDefinition object to be inserted into the database.</param>
        /// <param name="isImport">Flag to see if the alert definition is being imported or not.</param>
        /// <returns>The resource identity of the created Alert Definition.</returns>
        AlertDefinitionIdentity AddAlertDefinition(ResourceIdentity resource, AlertDefinition alertDefinition, bool isImport);

        /// <summary>
        /// Updates an Alert Definition object into the database.
        /// </summary>
        /// <param name="resource">Resource object with which the Alert Definition should be associated.</param>
        /// <param name="alertDefinition">AlertDefinition object to be updated into the database.</param>
        /// <param name="overwrite">Specify whether existing entities with the same name should be overwritten.</param>
        /// <param name="isImport">Flag to see if the alert definition is being imported or not.</param>
        /// <returns>The updated alert definition.</returns>
        AlertDefinition UpdateAlertDefinition(ResourceIdentity resource, AlertDefinition alertDefinition, bool overwrite, bool isImport);

        /// <summary>
        /// Deletes an AlertDefinition instance from the database.
        /// </summary>
        /// <param name="alertDefinitionIdentity">AlertDefinitionIdentity object containing the required key.</param>
        void DeleteAlertDefinition(AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
		/// Retrieves a collection of Alert Definition objects based on the filter criterion supplied.
		/// </summary>
		/// <param name="alertDefinitionFilter">AlertDefinitionFilter object containing the required criteria.</param>
        /// <returns>An instance of the AlertDefinitionCollection class, containing all matching Alert Definitions.</returns>
        AlertDefinitionCollection GetAlertDefinitions(AlertDefinitionFilter alertDefinitionFilter);

        /// <summary>
        /// Retrieves a specific AlertDefinition by the Id.
        /// </summary>
        /// <param name="alertDefinitionIdentity">AlertDefinitionIdentity object containing the required criteria.</param>
        /// <returns>An instance of the AlertDefinition class, containing the given Alert Definition.</returns>
        AlertDefinition GetAlertDefinition(AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// Checks the database if an AlertDefinition object, with the ID and version number given, exists.
        /// </summary>
        /// <param name="alertDefinitionIdentity">AlertDefinition Identity object containing the required details.</param>
        /// <returns>True if the specified Alert Definition is found, false otherwise.</returns>
        bool DoesAlertDefinitionExists(AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// Checks if a TargetDefinition with the ID and PVersion given does already exist, in a different ID or PVersion.
        /// </summary>
        /// <param name="targetDefinitionIdentity">TargetDefinition Identity object containing the required details.</param>
        /// <returns>True if the Target Definition already exists, false otherwise.</returns>
        bool DoesTargetDefinitionNameAlreadyExist(TargetDefinitionIdentity targetDefinitionIdentity);

        /// <summary>
        /// Checks if a EventDefinition with the ID and PVersion given does already exist, in a different ID or PVersion.
        /// </summary>
        /// <param name="eventDefinitionIdentity">EventDefinition Identity object containing the required details.</param>
        /// <returns>True if the Event Definition already exists, false otherwise.</returns>
        bool DoesEventDefinitionNameAlreadyExist(EventDefinitionIdentity eventDefinitionIdentity);

        /// <summary>
        /// Checks if a AlertDefinition with the ID and PVersion given does already exist, in a different ID or PVersion.
        /// </summary>
        /// <param name="alertDefinitionIdentity">AlertDefinition Identity object containing the required details.</param>
        /// <returns>True if the Alert Definition already exists, false otherwise.</returns>
        bool DoesAlertDefinitionNameAlreadyExist(AlertDefinitionIdentity alertDefinitionIdentity);

        /// <summary>
        /// Retrieves a collection of Alert Definition objects based on the identities supplied.
        /// </summary>
        /// <param name="collection">StringCollection collection containing list of Ids.</param>
        /// <returns>An instance of the AlertDefinitionCollection class, containing all matching Alert Definitions.</returns>
        AlertDefinitionCollection GetAlertsByIdentities(StringCollection collection);

		/// <summary>
		/// Inserts a Target Definition object into the database.
		/// </summary>
		/// <param name="resource">Resource object with which the Target Definition should be associated.</param>
		/// <param name="targetDefinition">TargetDefinition object to be inserted into the database.</param>
        /// <param name="isImport">Flag to see if the target definition is being imported or not.</param>
        /// <returns>The resource identity of the created Target Definition.</returns>
		TargetDefinitionIdentity AddTargetDefinition(ResourceIdentity resource, TargetDefinition targetDefinition, bool isImport);

	    /// <summary>
	    /// Updates an Target Definition object in the database.
	    /// </summary>
	    /// <param name="resource">Resource object with which the Target Definition should be associated.</param>
	    /// <param name="targetDefinition">TargetDefinition object to be updated into the database.</param>
        /// <param name="overwrite">Specify whether existing entities with the same name should be overwritten.</param>
        /// <param name="isImport">Flag to see if the target definition is being imported or not.</param>
        /// <returns>The updated target definition.</returns>
        TargetDefinition UpdateTargetDefinition(ResourceIdentity resource, TargetDefinition targetDefinition, bool overwrite, bool isImport);

	    /// <summary>
		/// Deletes a Target Definition instance from the database.
		/// </summary>
		/// <param name="targetDefinitionIdentity">TargetDefinitionIdentity object containing the required key.</param>
		void DeleteTargetDefinition(TargetDefinitionIdentity targetDefinitionIdentity);

	    /// <summary>
		/// Deletes Target Definition instances in a given category from the database.
		/// </summary>
        /// <param name="categoryIdentity">Category Identity.</param>
        void DeleteTargetDefinitions(CategoryIdentity categoryIdentity);

        /// <summary>
		/// Retrieves a collection of Target Definition objects based on the filter criterion supplied.
		/// </summary>
		/// <param name="targetDefinitionFilter">TargetDefinitionFilter object containing the required criteria.</param>
        /// <returns>An instance of the TargetDefinitionCollection class, containing all matching Target Definitions.</returns>
        TargetDefinitionCollection GetTargetDefinitions(TargetDefinitionFilter targetDefinitionFilter);

        /// <summary>
        /// Retrieves a specific TargetDefinition by the Id.
        /// </summary>
        /// <param name="targetDefinitionIdentity">TargetDefinitionIdentity object containing the required criteria.</param>
        /// <returns>An instance of the TargetDefinition class, containing the given Target Definition.</returns>
        TargetDefinition GetTargetDefinition(TargetDefinitionIdentity targetDefinitionIdentity);

	    /// <summary>
	    /// Checks the database if an TargetDefinition object, with the ID and version number given, exists.
	    /// </summary>
	    /// <param name="targetDefinitionIdentity">Target Definition Identity object containing the required details.</param>
	    /// <returns>True if the specified Target Definition is found, false otherwise.</returns>
        bool DoesTargetDefinitionExists(TargetDefinitionIdentity targetDefinitionIdentity);

        /// <summary>
        /// Generates the provided alert.
        /// </summary>
        /// <param name="alertDefinition">The definition of the alert to be generated.</param>
        void GenerateAlert(AlertDefinition alertDefinition);

        /// <summary>
        /// Processes the provided alert in the database.
        /// </summary>
        /// <param name="alertDefinitionIdentity">The AlertDefinitionIdentity collection of alerts which are to be processed.</param>
        /// <returns>The AlertDefinitionCollection of the alerts which have been updated.</returns>
        AlertDefinitionCollection ProcessAlerts(AlertDefinitionIdentity alertDefinitionIdentity);

		/// <summary>
		/// Processes any triggered business event into the database.
		/// </summary>
		/// <param name="jobActivityIdentity">The JobActivityIdentity instance of the object to be saved to the database.</param>
        /// <returns>A RuntimeBusinessEventCollection object containing all the running business events.</returns>
        RuntimeBusinessEventCollection ProcessBusinessEvent(JobActivityIdentity jobActivityIdentity);

        /// <summary>
        /// Processes any triggered business event for a given job state into the database.
        /// </summary>
        /// <param name="jobStateSummary">The Job State Summary object.</param>
        /// <returns>A RuntimeBusinessEventCollection object containing all the running business events.</returns>
        RuntimeBusinessEventCollection ProcessBusinessEventForState(JobStateSummary jobStateSummary);

		/// <summary>
		/// Inserts a RuntimeBusinessEvent object into the database.
		/// </summary>
		/// <param name="businessEvent">RuntimeBusinessEvent object to be updated in the database.</param>
        /// <param name="stateIdentifierValue">The state Id - this will correspond will be sent in cases the state belongs to a child job.</param>
        /// <param name="dataColumns">Data columns.</param>
        /// <param name="dataColumnValues">Data column values.</param>
        void AddRuntimeBusinessEvent(RuntimeBusinessEvent businessEvent, string stateIdentifierValue, string dataColumns, string dataColumnValues);
		
        /// <summary>
        /// Retrieves a TargetDefinitionIdentity instance by the ID.
        /// </summary>
        /// <param name="targetDefinitionIdentity">TargetDefinition object containing the key.</param>
        /// <returns>An instance of the TargetDefinitionIdentity class containing the given key.</returns>
        TargetDefinitionIdentity GetTargetDefinitionIdentity(TargetDefinitionIdentity targetDefinitionIdentity);

        /// <summary>
        /// Retrieves a collection of Target Definition objects based on the filter criterion supplied.
        /// </summary>
        /// <param name="targetIds">Target Definition filter.</param>
        /// <returns>An instance of the TargetDefinitionCollection class, containing all matching Target Definitions.</returns>
        TargetDefinitionCollection GetTargetDefinitions(StringCollection targetIds);

        /// <summary>
        /// Retrieves the list of Business Events which are being used in a process.
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity - identifies the process we are searching in.</param>
        EventDefinitionIdentityCollection GetBusinessEventsUsedInProcess(ProcessIdentity processIdentity);

        /// <summary>
        /// Retrieves a collection of Target Definition identity objects based on the category supplied.
        /// </summary>
        /// <param name="packageArtifactFilter">Package artifact filter.</param>
        /// <returns>An instance of the TargetDefinitionIdentityCollection class, containing all matching Target Definitions.</returns>
        TargetDefinitionIdentityCollection GetTargetIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Retrieves a collection of Event Definition identity objects based on the category supplied.
        /// </summary>
        /// <param name="packageArtifactFilter">Package artifact filter.</param>
        /// <returns>An instance of the EventDefinitionIdentityCollection class, containing all matching Event Definitions.</returns>
        EventDefinitionIdentityCollection GetEventIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Retrieves a collection of Alert Definition Identity objects based on the category supplied.
        /// </summary>
        /// <param name="packageArtifactFilter">Package artifact filter.</param>
        /// <returns>An instance of the AlertDefinitionIdentityCollection class, containing all matching Alert Definitions.</returns>
        AlertDefinitionIdentityCollection GetAlertIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
    }
}
