#region usings

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;
using DalsaTix.Core.Integration;
#endregion

namespace DalsaTix.Core.BusinessEvents
{
    /// <summary>
    /// Contains methods used to modify business event 
    /// </summary>
    public class BusinessEventWriter
    {
        #region Public Members

        #region Clear Business Events

		/// <summary>
		/// Adds business event definition contained in new resource
		/// </summary>
		/// <param name="resource">Resource Container<see cref="ResourceIdentity"/> </param>
		/// <param name="eventDefinition">Business event<see cref="EventDefinition"/></param>
		/// <param name="isImport">Indicates whether the call was made by Import process or not</param>
		/// <returns>EventDefinitionIdentity<see cref="EventDefinitionIdentity"/></returns>
		public EventDefinitionIdentity AddEventDefinition(ResourceIdentity resource, EventDefinition eventDefinition, bool isImport)
		{
			// Both arguments are checked before a transaction is opened, so a null argument throws
			// without starting one.
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);

			var eventDefinitionIdentity = new EventDefinitionIdentity();
			// The repository call runs inside the scope; if it throws, Complete is never reached
			// and disposing the scope rolls the insert back.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				eventDefinitionIdentity = RepositoryFactory.CreateBusinessEventRepository().AddEventDefinition(resource, eventDefinition, isImport);

				// Complete must stay the last statement in the scope; anything that throws after
				// it still leaves the transaction unvoted.
				transactionScope.Complete();
			}
			// The identity returned is the repository's, not the placeholder created above.
			return eventDefinitionIdentity;
		}

		/// <summary>
		/// Updates Business event definition definition
		/// </summary>
		/// <param name="resource">Resource Container<see cref="ResourceIdentity"/> </param>
		/// <param name="eventDefinition">Business event<see cref="EventDefinition"/></param>
		/// <param name="overwrite">overwrite flag</param>
		/// <param name="isImport">Indicates whether the call was made by Import process or not</param>
		/// <returns>EventDefinitionIdentity<see cref="EventDefinitionIdentity"/></returns>
		public EventDefinition UpdateEventDefinition(ResourceIdentity resource, EventDefinition eventDefinition, bool overwrite, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
			EventDefinition eventDefinitionSummary = null;
			// Update runs in its own transaction; the overwrite and isImport flags pass through to
			// the repository unchanged.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				eventDefinitionSummary = RepositoryFactory.CreateBusinessEventRepository().UpdateEventDefinition(resource, eventDefinition, overwrite, isImport);
				transactionScope.Complete();
			}

			return eventDefinitionSummary;
		}

		/// <summary>
		/// Deletes event definition for specified id
        /// </summary>
        /// <param name="eventDefinitionIdentity">Business event defintion identity<see cref="EventDefinitionIdentity"/></param>
        public void DeleteEventDefinition(EventDefinitionIdentity eventDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("eventDefinitionIdentity", eventDefinitionIdentity);

            // The delete commits only if the repository call returns normally.
            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateBusinessEventRepository().DeleteEventDefinition(eventDefinitionIdentity);

                transactionScope.Complete();
            }
        }
        /// <summary>
        /// Deletes event definition for specified id
        /// </summary>
        /// <param name="categoryIdentity">category defintion identity<see cref="CategoryIdentity"/></param>
        public void DeleteEventDefinitions(CategoryIdentity categoryIdentity)
        {
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

            // All event definitions under the category are removed in one transaction, so a
            // failure part way leaves none of them deleted.
            using (var transactionScope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateBusinessEventRepository().DeleteEventDefinitions(categoryIdentity);

                transactionScope.Complete();
            }
        }
        #endregion

        #region Clear Alerts

		/// <summary>
		/// Adds business event Alert definition contained in new resource
		/// </summary>
		/// <param name="resource">Resource Container<see cref="ResourceIdentity"/> </param>
		/// <param name="alertDefinition">Business event alert<see cref="AlertDefinition"/></param>
		/// <param name="isImport">Indicates whether the call was made by Import process or not</param>
		/// <returns>AlertDefinitionIdentity<see cref="AlertDefinitionIdentity"/></returns>
		public AlertDefinitionIdentity AddAlertDefinition(ResourceIdentity resource, AlertDefinition alertDefinition, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

			var alertDefinitionIdentity = new AlertDefinitionIdentity();
			// Same pattern as event definitions: the insert commits only when Complete is reached.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				alertDefinitionIdentity = RepositoryFactory.CreateBusinessEventRepository().AddAlertDefinition(resource, alertDefinition, isImport);

				transactionScope.Complete();
			}
			return alertDefinitionIdentity;
		}

		/// <summary>
		/// Updates Business event Alert definition definition
		/// </summary>
		/// <param name="resource">Resource Container<see cref="ResourceIdentity"/> </param>
		/// <param name="alertDefinition">Business event alert<see cref="AlertDefinition"/></param>
		/// <param name="overwrite">overwrite flag</param>
		/// <param name="isImport">Indicates whether the call was made by Import process or not</param>
		/// <returns>AlertDefinition<see cref="AlertDefinition"/></returns>
		public AlertDefinition UpdateAlertDefinition(ResourceIdentity resource, AlertDefinition alertDefinition, bool overwrite, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);
			AlertDefinition alertDefinitionSummary = null;
			// The summary is null only if the repository returns null; an exception leaves the
			// scope unvoted and rolls back.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				alertDefinitionSummary = RepositoryFactory.CreateBusinessEventRepository().UpdateAlertDefinition(resource, alertDefinition, overwrite, isImport);
				transactionScope.Complete();
			}

			return alertDefinitionSummary;
		}


		/// <summary>
		/// Delets specified alert definition
		/// </summary>
		/// <param name="alertDefinitionIdentity">The alert definition identity<see cref="AlertDefinitionIdentity"/></param>
		public void DeleteAlertDefinition(AlertDefinitionIdentity alertDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("alertDefinitionIdentity", alertDefinitionIdentity);

			// The alert definition is removed only when the repository call succeeds.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateBusinessEventRepository().DeleteAlertDefinition(alertDefinitionIdentity);
				transactionScope.Complete();
			}
		}

        #endregion

        #region AddRuntime Business Events

		/// <summary>
		/// Adds the runtime business event.
		/// </summary>
		/// <param name="businessEvent">Occured business event <see cref="Model.BusinessEvents.RuntimeBusinessEvent"/></param>
		/// <param name="stateIdentifierValue">State Identification Value</param>
		/// <param name="dataColumns">List of data columns that are used for bulk insert. </param>
		/// <param name="dataColumnValues">List of data column values for that are used for bulk insert.</param>
		public void AddRuntimeBusinessEvent(RuntimeBusinessEvent businessEvent, string stateIdentifierValue, string dataColumns, string dataColumnValues)
		{
			// No argument validation is done here; the event and the bulk-insert column lists go
			// straight to the repository inside one transaction.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateBusinessEventRepository().AddRuntimeBusinessEvent(businessEvent, stateIdentifierValue, dataColumns, dataColumnValues);

				transactionScope.Complete();

			}
		}
		#endregion

        #region Clear Target

		/// <summary>
		/// Adds event target definition contained in new resource
		/// </summary>
		/// <param name="resource">Resource Container<see cref="ResourceIdentity"/> </param>
		/// <param name="targetDefinition">Event Target<see cref="TargetDefinition"/></param>
		/// <param name="isImport">Indicates whether the call was made by Import process or not</param>
		/// <returns>TargetDefinitionIdentity<see cref="TargetDefinitionIdentity"/></returns>
		public TargetDefinitionIdentity AddTargetDefinition(ResourceIdentity resource, TargetDefinition targetDefinition, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);

			var targetDefinitionIdentity = new TargetDefinitionIdentity();
			// The target insert is rolled back if the repository call throws.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				targetDefinitionIdentity = RepositoryFactory.CreateBusinessEventRepository().AddTargetDefinition(resource, targetDefinition, isImport);

				transactionScope.Complete();
			}
			return targetDefinitionIdentity;
		}

		/// <summary>
		/// Updates event target definition definition
		/// </summary>
		/// <param name="resource">Resource Container<see cref="ResourceIdentity"/> </param>
		/// <param name="targetDefinition">Event Target<see cref="TargetDefinition"/></param>
		/// <param name="overwrite">overwrite flag</param>
		/// <param name="isImport">Indicates whether the call was made by Import process or not</param>
		/// <returns>TargetDefinitionIdentity<see cref="TargetDefinitionIdentity"/></returns>
		public TargetDefinition UpdateTargetDefinition(ResourceIdentity resource, TargetDefinition targetDefinition, bool overwrite, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("targetDefinition", targetDefinition);
			TargetDefinition targetDefinitionSummary = null;
			// Update of the target definition commits as a single unit.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				targetDefinitionSummary = RepositoryFactory.CreateBusinessEventRepository().UpdateTargetDefinition(resource, targetDefinition, overwrite, isImport);
				transactionScope.Complete();
			}

			return targetDefinitionSummary;
		}

		/// <summary>
		/// Deletes event target definition for specified id
		/// </summary>
		/// <param name="targetDefinitionIdentity">Event Target definition identity<see cref="TargetDefinitionIdentity"/></param>
		public void DeleteTargetDefinition(TargetDefinitionIdentity targetDefinitionIdentity)
		{
			ArgumentValidator.ValidateForNotNull("targetDefinitionIdentity", targetDefinitionIdentity);

			// The target delete commits only when the repository call returns normally.
			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateBusinessEventRepository().DeleteTargetDefinition(targetDefinitionIdentity);

				transactionScope.Complete();
			}
		}
		/// <summary>
		/// Deletes event target definition for specified id
		/// </summary>
		/// <param name="categoryIdentity">category defintion identity<see cref="CategoryIdentity"/></param>
			public void DeleteTargetDefinitions(CategoryIdentity categoryIdentity)
			{
				ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

				// All target definitions of the category are deleted together; any failure rolls
				// back the whole set.
				using (var transactionScope = TransactionFactory.CreateTransaction())
				{
					RepositoryFactory.CreateBusinessEventRepository().DeleteTargetDefinitions(categoryIdentity);

					transactionScope.Complete();
				}
			}
        #endregion
        #region Clear Generated Alerts
        /// <summary>
        /// Generates the alert and raises an exception job for the alert's process
        /// </summary>
        /// <param name="alertDefinition">The generated alert <see cref="AlertDefinition"/></param>
        public void GenerateAlert(AlertDefinition alertDefinition)
        {
			ArgumentValidator.ValidateForNotNull("alertDefinition", alertDefinition);

			using (var transactionScope = TransactionFactory.CreateTransaction())
			{
				// Recording the alert and raising its exception job share one transaction, so the
				// alert is stored only if the job is created too.
				RepositoryFactory.CreateBusinessEventRepository().GenerateAlert(alertDefinition);

                // Implement process escalation
                CustomExceptionSummary customExceptionSummary = new CustomExceptionSummary() {MapId = alertDefinition.ProcessId, RaisedBy  = JobRaisedBy.Alert};
                // The exception job is raised against the alert's process, with JobRaisedBy.Alert,
                // and a fresh JobIdentity with no job id set.
                CustomExceptionProcessor exceptionProcessor = new CustomExceptionProcessor();
                exceptionProcessor.CreateExceptionJob(new JobIdentity(), customExceptionSummary);


                // Completing here commits both the alert and the exception job.
                transactionScope.Complete();
			}
        } 
        #endregion
    #endregion
    }
}
