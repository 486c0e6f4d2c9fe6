using DalsaTix.Common.Database;

using TransactionFactory = DalsaTix.Common.Database.TransactionFactory;
using System;
using System.Collections.Generic;
using System.Linq;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using System.Transactions;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using System.Globalization;

namespace DalsaTix.Core.BusinessEvents
{
    /// <summary>
    /// .Net class for BusinessEventsOverview.
    /// Used to expose methods that reads Business Events from database</summary>
    public  class BusinessEventReader
    {
        #region Event Definitions

        /// <summary>
        /// Returns the identity resolved by the repository; the argument is replaced, not updated
        /// in place. No null check is made here.
        /// </summary>
        public EventDefinitionIdentity GetEventDefinitionIdentity(EventDefinitionIdentity eventDefinitionIdentity)
        {
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                eventDefinitionIdentity = RepositoryFactory.CreateBusinessEventRepository().GetEventDefinitionIdentity(eventDefinitionIdentity);;
                clientTransaction.Complete();
            }

            return eventDefinitionIdentity;
        }

        /// <summary>
        /// Gets the list of event definitions based on the filter. Returns empty collection
        /// if no event definitions are found based on the filter.         
        /// </summary>
        /// <param name="eventDefinitionFilter">
        /// Filtering parameters for the list of event definitions</param>
        /// <returns><see cref="EventDefinitionCollection"/> matching the specified filter</returns>
        public EventDefinitionCollection GetEventDefinitions(EventDefinitionFilter eventDefinitionFilter)
        {            
            // The new collection is replaced by the repository result, so what is returned is
            // whatever the repository yields.
            EventDefinitionCollection returnedEventList = new EventDefinitionCollection();

            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                returnedEventList = RepositoryFactory.CreateBusinessEventRepository().GetEventDefinitions(eventDefinitionFilter);
                clientTransaction.Complete();
            }

            return returnedEventList;
        }

        /// <summary>
        /// Gets the event definition for given id and returns it.
        /// </summary>
        /// <param name="eventDefinitionIdentity">Identity of event definition.
        /// Could represent a single or multi version.
        /// If multi version is requested, the highest version is returned</param>
        /// <returns>The event definition</returns>
        public EventDefinition GetEventDefinition(EventDefinitionIdentity eventDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

            EventDefinition eventDefinition = new EventDefinition();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                eventDefinition = RepositoryFactory.CreateBusinessEventRepository().GetEventDefinition(eventDefinitionIdentity);
                clientTransaction.Complete();
            }

            return eventDefinition;
        }

        /// <summary>
        /// Checks whether the event associated with the Id exist in the database.
        /// </summary>
        /// <param name="eventDefinitionIdentity">Identity of the event to be looked up in the database</param>
        /// <returns> True if event exists, otherwise false</returns>
        public bool DoesEventDefinitionExists(EventDefinitionIdentity eventDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

            bool status = false;
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                status = RepositoryFactory.CreateBusinessEventRepository().DoesEventDefinitionExists(eventDefinitionIdentity);
                clientTransaction.Complete();
            }

            return status;
        }

        /// <summary>
        /// Gets the Event Definitions based on the collection of identities passed into the method.
        /// </summary>
        /// <param name="collection">
        /// StringCollection which has the unique identities
        /// of the Event Definition objects that need to be fetched.</param>
        /// <returns>Collection of EventDefinition objects</returns>
        public EventDefinitionCollection GetEventDefinitionsByIdentities(StringCollection collection)
        {
            ArgumentValidator.ValidateForNotNull("collection", collection);

            EventDefinitionCollection returnedEventList = new EventDefinitionCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                returnedEventList = RepositoryFactory.CreateBusinessEventRepository().GetEventDefinitionsByIdentities(collection);
                clientTransaction.Complete();
            }

            return returnedEventList;
        }

        #endregion

        #region Targets
        /// <summary>
        /// Method to get the name and identity of the Target Definition, based on the identity
        /// </summary>
        public TargetDefinitionCollection GetTargetDefinitions(StringCollection targetIds) 
        {
            ArgumentValidator.ValidateForNotNull("targetIds", targetIds);

            TargetDefinitionCollection targetDefinitionList = new TargetDefinitionCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                targetDefinitionList = RepositoryFactory.CreateBusinessEventRepository().GetTargetDefinitions(targetIds);
                clientTransaction.Complete();
            }

            return targetDefinitionList;
        }

        #endregion

        #region Alerts
        /// <summary>
        /// Returns the identity resolved by the repository; no null check is made on the argument.
        /// </summary>
        public AlertDefinitionIdentity GetAlertDefinitionIdentity(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                alertDefinitionIdentity = RepositoryFactory.CreateBusinessEventRepository().GetAlertDefinitionIdentity(alertDefinitionIdentity);;
                clientTransaction.Complete();
            }

            return alertDefinitionIdentity;
        }

        /// <summary>
        /// Gets the list of alert definitions based on the filter. Returns empty collection
        /// if no alert definitions are found based on the filter.         
        /// </summary>
        /// <param name="alertDefinitionFilter">
        /// Filtering parameters for the list of alert definitions</param>
        /// <returns><see cref="AlertDefinitionCollection"/> matching the specified filter</returns>
        public AlertDefinitionCollection GetAlertDefinitions(AlertDefinitionFilter alertDefinitionFilter)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionFilter", alertDefinitionFilter);

            AlertDefinitionCollection returnedAlertList = new AlertDefinitionCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                returnedAlertList = RepositoryFactory.CreateBusinessEventRepository().GetAlertDefinitions(alertDefinitionFilter);
                clientTransaction.Complete();
            }

            return returnedAlertList;
        }

        /// <summary>
        /// Gets the alert definition for given id and returns it.
        /// </summary>
        /// <param name="alertDefinitionIdentity">Identity of alert definition.
        /// Could represent a single or multi version.
        /// If multi version is requested, the highest version is returned</param>
        /// <returns>The alert definition</returns>
        public AlertDefinition GetAlertDefinition(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

            AlertDefinition alertDefinition = new AlertDefinition();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                alertDefinition = RepositoryFactory.CreateBusinessEventRepository().GetAlertDefinition(alertDefinitionIdentity);
                clientTransaction.Complete();
            }

            return alertDefinition;
        }

        #endregion

        #region Shared Methods
        /// <summary>
        /// Checks whether a target with the same name is already stored.
        /// </summary>
        public bool DoesTargetDefinitionNameAlreadyExist(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

            bool status = false;
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                status = RepositoryFactory.CreateBusinessEventRepository().DoesTargetDefinitionNameAlreadyExist(targetDefinitionIdentity);
                clientTransaction.Complete();
            }

            return status;
        }

        /// <summary>
        /// Checks whether the Event name exist in the database.<br></br>
        /// Useful to check the uniqueness of event name before saving it to database for the first time
        /// </summary>
        /// <param name="eventDefinitionIdentity">Identity holding the event name to be searched</param>
        /// <returns>true if the Events exist with the name specified,otherwise false.</returns>
        public bool DoesEventDefinitionNameAlreadyExist(EventDefinitionIdentity eventDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

            bool status = false;
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                status = RepositoryFactory.CreateBusinessEventRepository().DoesEventDefinitionNameAlreadyExist(eventDefinitionIdentity);
                clientTransaction.Complete();
            }

            return status;
        }

        /// <summary>
        /// Checks whether the Alert name exist in the database.<br></br>
        /// Useful to check the uniqueness of alert name before saving it to database for the first time
        /// </summary>
        /// <param name="alertDefinitionIdentity">Identity holding the alert name to be searched</param>
        /// <returns>true if the Alerts exist with the name specified,otherwise false.</returns>
        public bool DoesAlertDefinitionNameAlreadyExist(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

            bool status = false;
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                status = RepositoryFactory.CreateBusinessEventRepository().DoesAlertDefinitionNameAlreadyExist(alertDefinitionIdentity);
                clientTransaction.Complete();
            }

            return status;
        }

        /// <summary>
        /// Checks whether the Alert associated with the Id exist in the database.
        /// </summary>
        /// <param name="alertDefinitionIdentity">Identity of the alert to be looked up in the database</param>
        /// <returns> True if Alert exists, otherwise false</returns>
        public bool DoesAlertDefinitionExists(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

            bool status = false;
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                status = RepositoryFactory.CreateBusinessEventRepository().DoesAlertDefinitionExists(alertDefinitionIdentity);
                clientTransaction.Complete();
            }

            return status;
        }

        /// <summary>
        /// Records the runtime business events raised by the given job activity
        /// </summary>
        /// <returns>Collection containing the identities of the alerts to be processed</returns>
        public AlertDefinitionIdentityCollection ProcessBusinessEvent(JobActivityIdentity jobActivityIdentity, CaseIdentity associatedJob, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            AlertDefinitionIdentityCollection alertIdentities = new AlertDefinitionIdentityCollection();

            // Suppress runs the repository calls outside any ambient transaction of the caller.
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                // Each returned row is one data field of a runtime event; rows of the same event
                // are expected to be adjacent.
                RuntimeBusinessEventCollection eventCollection = RepositoryFactory.CreateBusinessEventRepository().ProcessBusinessEvent(jobActivityIdentity);
                // Variables for the event are read with this job as their owner.
                JobIdentity identity = new JobIdentity();
                identity.Id = jobActivityIdentity.JobId;
                if (eventCollection != null && eventCollection.Count > 0)
                {
                    // The loop has no increment: GetColNamesAndValuesForEvent moves rowCount past
                    // all rows of the current event, so each iteration handles one whole event.
                    for (int rowCount = 0; rowCount < eventCollection.Count; )
                    {
                        RuntimeBusinessEvent businessEvent = eventCollection[rowCount];

                        string dataColNames = string.Empty;
                        string dataColValues = string.Empty;
                        string stateEventIdentifier = string.Empty;
                        GetColNamesAndValuesForEvent(identity, businessEvent, associatedJob, ref rowCount, eventCollection, variables, ref dataColNames, ref dataColValues, ref stateEventIdentifier, false);

                        // Duplicate event ids produce only one entry in the returned collection,
                        // though every occurrence is still written.
                        if (alertIdentities.FindEvent(businessEvent.EvenId) == null)
                        {
                            AlertDefinitionIdentity alertDefinitionIdentity = new AlertDefinitionIdentity();
                            // The alert identity is given the event id, so callers receive events
                            // to evaluate alerts against, not alert definition ids.
                            alertDefinitionIdentity.Id = businessEvent.EvenId;
                            alertIdentities.Add(alertDefinitionIdentity);
                        }

                        BusinessEventWriter writer = new BusinessEventWriter();
                        writer.AddRuntimeBusinessEvent(businessEvent, stateEventIdentifier, dataColNames, dataColValues);
                    }
                }
                // The scope suppresses any ambient transaction, so the writes made in the loop do
                // not join the caller's transaction and are not rolled back with it.
                clientTransaction.Complete();
            }
            return alertIdentities;
        }

        /// <summary>
        /// Same as ProcessBusinessEvent but for events raised by a job state; fields without a
        /// variable are recorded as null instead of failing.
        /// </summary>
        public AlertDefinitionIdentityCollection ProcessBusinessEventForState(JobStateSummary jobStateSummary, CaseIdentity associatedJob, VariableCollection variables)
        {
            ArgumentValidator.ValidateForNotNull("JobStateSummary", jobStateSummary);

            AlertDefinitionIdentityCollection alertIdentities = new AlertDefinitionIdentityCollection();

            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {

                RuntimeBusinessEventCollection eventCollection = RepositoryFactory.CreateBusinessEventRepository().ProcessBusinessEventForState(jobStateSummary);

                if (eventCollection != null && eventCollection.Count > 0)
                {
                    // rowCount is advanced inside GetColNamesAndValuesForEvent, once per whole
                    // event.
                    for (int rowCount = 0; rowCount < eventCollection.Count; )
                    {
                        RuntimeBusinessEvent businessEvent = eventCollection[rowCount];

                        string dataColNames = string.Empty;
                        string dataColValues = string.Empty;
                        string stateEventIdentifier = string.Empty;
                        GetColNamesAndValuesForEvent(jobStateSummary.JobIdentity, businessEvent, associatedJob, ref rowCount, eventCollection, variables, ref dataColNames, ref dataColValues, ref stateEventIdentifier, true);

                        if (alertIdentities.FindEvent(businessEvent.EvenId) == null)
                        {
                            AlertDefinitionIdentity alertDefinitionIdentity = new AlertDefinitionIdentity();
                            alertDefinitionIdentity.Id = businessEvent.EvenId;
                            alertIdentities.Add(alertDefinitionIdentity);
                        }

                        BusinessEventWriter writer = new BusinessEventWriter();
                        writer.AddRuntimeBusinessEvent(businessEvent, stateEventIdentifier, dataColNames, dataColValues);
                    }
                }
                clientTransaction.Complete();
            }
            return alertIdentities;
        }

        /// <summary>
        /// ref parameters accumulate across the rows of one event: dataColNames and dataColValues
        /// stay in step as comma-separated lists. For two rows with OrderBy 1 and 2 holding "a" and
        /// null, names become "DATA_VALUE_1,DATA_VALUE_2" and values become "'a',null".
        /// </summary>
        private void GetColNamesAndValuesForEvent(JobIdentity jobIdentity, RuntimeBusinessEvent businessEvent, CaseIdentity associatedJob, ref int currentPosition, RuntimeBusinessEventCollection runtimeBusinessEventCollection, VariableCollection variables, ref string dataColNames, ref string dataColValues, ref string stateEventIdentifierValue, bool isStateEvent)
        {
            string eventId = businessEvent.EvenId;
            bool completed = false;
            bool stateEventFound = false;
            string variableToCheck = string.Empty;
            string valueToPush = string.Empty;
            RuntimeBusinessEvent currentEvent = new RuntimeBusinessEvent();
            // Walks consecutive rows of the collection that share one event id, starting at
            // currentPosition, and builds the column list and value list for a single recorded
            // event row. The rows must arrive grouped by event id; rows of one event separated by
            // another event's rows would be recorded as two events. On return currentPosition
            // points at the first row of the next event, or equals Count, which is what advances
            // the callers' loops.
            while (businessEvent.EvenId == eventId && !completed)
            {
                currentEvent = runtimeBusinessEventCollection[currentPosition];
                short orderBy = currentEvent.OrderBy;
                // An OrderBy of 0 is raised to 1, so it maps to the same DATA_VALUE_1 column as
                // OrderBy 1. Only one increment happens, so a negative OrderBy still yields a
                // column name such as "DATA_VALUE_0" or "DATA_VALUE_-1".
                if (orderBy < 1)
                {
                    orderBy++;
                }
                variableToCheck = "DATA_VALUE_";
                variableToCheck += Convert.ToString(orderBy, CultureInfo.InvariantCulture);
                // A comma goes on both lists together so the name at each position always matches
                // the value at the same position; this separator is skipped only before the first
                // column.
                if (!string.IsNullOrEmpty(dataColNames))
                {
                    dataColNames = dataColNames + ",";
                    dataColValues = dataColValues + ",";
                }
                dataColNames = dataColNames + variableToCheck;

                VariableReader variableReader = new VariableReader();
                
                // Rows whose field id is empty or the all-zero id carry no data field; for those,
                // valueToPush is left as it was, so the column receives the previous row's value,
                // or an empty string on the first row.
                if (!string.IsNullOrEmpty(currentEvent.FieldId) && string.Compare(currentEvent.FieldId, "00000000000000000000000000000000", StringComparison.OrdinalIgnoreCase) != 0) //for each wildcard may return an empty data field because there are no fields on the current event.
                {
                    if (!string.IsNullOrEmpty(currentEvent.VariableId))
                    {
                        Variable variableToGet = new Variable();
                        variableToGet.Identity.OwnerId = jobIdentity.Id;
                        // Version 0 is passed together with the job as owner so the variable is
                        // read in the context of this running job.
                        variableToGet.Identity.Version = 0;
                        variableToGet.Identity.Id = currentEvent.VariableId;
                        variableReader.GetVariableValueForRuntimeEvent(associatedJob, variables, variableToGet);
                        // When the variable has no value, the column is recorded as null.
                        if (variableToGet.Value != null)
                        {
                            string textValue = (string)VariableConverter.ConvertVariableValue(variableToGet.Value, VariableType.String, string.Empty, string.Empty, false, false, false, false, false, false, false);
                            // The text is wrapped in single quotes and any embedded single quote
                            // is doubled, so "O'Neil" becomes 'O''Neil'. The value list is later
                            // handed to the writer as literal text, so each value must already be
                            // a quoted literal or the word null.
                            valueToPush = "'" + (textValue ?? string.Empty).Replace("'", "''") + "'";
                        }
                        else
                        {
                            valueToPush = "null";
                        }
                    }
                    else
                    {
                        // A data field with no variable is an error for activity events but is
                        // recorded as null for state events.
                        if (!isStateEvent)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.NullVariableIdInBusinessEvents, null);
                        }
                        valueToPush = "null";
                    }
                }
                dataColValues = dataColValues + valueToPush;
                
                // The state event identifier is taken from the first row of the event that yields
                // a non-empty value; later rows no longer overwrite it.
                if (!stateEventFound)
                {
                    if (!string.IsNullOrEmpty(currentEvent.StateEventId))
                    {
                        Variable variableToGet = new Variable();
                        variableToGet.Identity.OwnerId = jobIdentity.Id;
                        variableToGet.Identity.Version = 0;
                        variableToGet.Identity.Id = currentEvent.StateEventId;
                        variableReader.GetVariableValueForRuntimeEvent(associatedJob, variables, variableToGet);
                        if (variableToGet.Value != null)
                        {
                            stateEventIdentifierValue = (string)VariableConverter.ConvertVariableValue(variableToGet.Value, VariableType.String, string.Empty, string.Empty, false, false, false, false, false, false, false);
                        }        
                    }
                    if (!string.IsNullOrEmpty(stateEventIdentifierValue))
                    {
                        stateEventFound = true;
                    }
                }

                // The position always advances, even after an exception would not; the loop ends
                // either when the next row belongs to a different event or the collection is
                // exhausted.
                currentPosition++;
                if (currentPosition < runtimeBusinessEventCollection.Count)
                {
                    eventId = runtimeBusinessEventCollection[currentPosition].EvenId;
                }
                else
                {
                    completed = true;
                }
            }
        }

        /// <summary>
        /// Processes the alerts based on the given  Alert Identity
        /// </summary>
        public void ProcessAlerts(AlertDefinitionIdentity alertDefinitionIdentity)
        {
            // Each alert definition returned for the identity is generated separately by its own
            // writer.
            ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinitionIdentity);

            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                AlertDefinitionCollection alertDefinitions = RepositoryFactory.CreateBusinessEventRepository().ProcessAlerts(alertDefinitionIdentity);
                if (alertDefinitions != null && alertDefinitions.Count > 0)
                {
                    foreach (AlertDefinition alert in alertDefinitions)
                    {
                        BusinessEventWriter writer = new BusinessEventWriter();
                        writer.GenerateAlert(alert);
                    }
                }
                clientTransaction.Complete();
            }
        }

        /// <summary>
        /// Fetches the name, identity and event identity of the alert definitions
        /// corresponding to the collection of alert identities
        /// </summary>
        /// <param name="collection">
        /// Collection of alert identities whose details need to be fetched</param>
        /// <returns>Collection of the requested alert definitions</returns>
        public AlertDefinitionCollection GetAlertsByIdentities(StringCollection collection)
        {
            ArgumentValidator.ValidateForNotNull("collection", collection);

            AlertDefinitionCollection alertDefinitionList = new AlertDefinitionCollection();

            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                alertDefinitionList = RepositoryFactory.CreateBusinessEventRepository().GetAlertsByIdentities(collection);
                clientTransaction.Complete();
            }

            return alertDefinitionList;
        }

        #endregion

        #region Targets
        /// <summary>
        /// Returns the identity resolved by the repository; no null check is made on the argument.
        /// </summary>
        public TargetDefinitionIdentity GetTargetDefinitionIdentity(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                targetDefinitionIdentity = RepositoryFactory.CreateBusinessEventRepository().GetTargetDefinitionIdentity(targetDefinitionIdentity);;
                clientTransaction.Complete();
            }

            return targetDefinitionIdentity;
        }

        /// <summary>
        /// Gets the list of target definitions based on the filter. Returns empty collection
        /// if no target definitions are found based on the filter.         
        /// </summary>
        /// <param name="targetDefinitionFilter">
        /// Filtering parameters for the list of target definitions</param>
        /// <returns><see cref="TargetDefinitionCollection"/> matching the specified filter</returns>
        public TargetDefinitionCollection GetTargetDefinitions(TargetDefinitionFilter targetDefinitionFilter)
        {
            TargetDefinitionCollection targetDefinitionCollection = new TargetDefinitionCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                targetDefinitionCollection = RepositoryFactory.CreateBusinessEventRepository().GetTargetDefinitions(targetDefinitionFilter);
                clientTransaction.Complete();
            }

            return targetDefinitionCollection;
        }

        /// <summary>
        /// Gets the target definition for given id and returns it.
        /// </summary>
        /// <param name="targetDefinitionIdentity">Identity of target definition.
        /// Could represent a single or multi version.
        /// If multi version is requested, the highest version is returned</param>
        /// <returns>The target definition</returns>
        public TargetDefinition GetTargetDefinition(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

            TargetDefinition targetDefinition = new TargetDefinition();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                targetDefinition = RepositoryFactory.CreateBusinessEventRepository().GetTargetDefinition(targetDefinitionIdentity);
                clientTransaction.Complete();
            }

            return targetDefinition;
        }

        /// <summary>
        /// Checks whether the target associated with the Id exist in the database.
        /// </summary>
        /// <param name="targetDefinitionIdentity">Identity of the target to be looked up in the database</param>
        /// <returns> True if target exists, otherwise false</returns>
        public bool DoesTargetDefinitionExists(TargetDefinitionIdentity targetDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

            bool status = false;
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                status = RepositoryFactory.CreateBusinessEventRepository().DoesTargetDefinitionExists(targetDefinitionIdentity);
                clientTransaction.Complete();
            }

            return status;
        }
        #endregion

        #region Packages, Modules, etc.
       
        /// <summary>
        /// Gets list of business events used in a process
        /// </summary>
        /// <param name="processIdentity">ID and Version identifying a process</param>
        /// <returns>List of event definition identity</returns>
        public EventDefinitionIdentityCollection GetBusinessEventsUsedInProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            EventDefinitionIdentityCollection eventIdentityList = new EventDefinitionIdentityCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                eventIdentityList = RepositoryFactory.CreateBusinessEventRepository().GetBusinessEventsUsedInProcess(processIdentity);
                clientTransaction.Complete();
            }
            return eventIdentityList;
        }

        /// <summary>
        /// Get Identities of all Targets defined in the System (and in Packages, if specified)
        /// Also, filter based on Category.<br></br>
        /// If no Category is set, no filtering is done
        /// </summary>
        /// <param name="packageArtifactFilter">Filtering criteria</param>
        /// <returns>Collection containing identity of all Targets meeting the filtering criteria</returns>
        public TargetDefinitionIdentityCollection GetTargetIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            TargetDefinitionIdentityCollection targetIdentityList = new TargetDefinitionIdentityCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                targetIdentityList = RepositoryFactory.CreateBusinessEventRepository().GetTargetIdentitiesForCategories(packageArtifactFilter);
                clientTransaction.Complete();
            }
            return targetIdentityList;
        }

        /// <summary>
        /// Get identities of all events meeting the package and category filter.
        /// </summary>
        public EventDefinitionIdentityCollection GetEventIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            EventDefinitionIdentityCollection eventIdentityList = new EventDefinitionIdentityCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                eventIdentityList = RepositoryFactory.CreateBusinessEventRepository().GetEventIdentitiesForCategories(packageArtifactFilter);
                clientTransaction.Complete();
            }
            return eventIdentityList;
        }

        /// <summary>
        /// Get Identities of all Alerts defined in the System (and in Packages, if specified)
        /// Also, filter based on Category.<br></br>
        /// If no Category is set, no filtering is done
        /// </summary>
        /// <param name="packageArtifactFilter">Filtering criteria</param>
        /// <returns>Collection containing identity of all Alerts meeting the filtering criteria</returns>
        public AlertDefinitionIdentityCollection GetAlertIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            AlertDefinitionIdentityCollection alertIdentityList = new AlertDefinitionIdentityCollection();
            using (TransactionScope clientTransaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                alertIdentityList = RepositoryFactory.CreateBusinessEventRepository().GetAlertIdentitiesForCategories(packageArtifactFilter);
                clientTransaction.Complete();
            }
            return alertIdentityList;
        }
        #endregion
    }
}
