/*
 * Saves, deletes, locks and unlocks simulation data, and starts simulation runs. Each write method
 * creates a fresh repository from RepositoryFactory inside its own transaction scope and calls
 * Complete only after every repository call has returned. No state is kept between calls.
 * DeleteSimulationFullResults and SaveSimulationResults turn failures into user or system
 * exceptions with error codes, while the lock, unlock, delete and save simulation methods let
 * exceptions pass unchanged. ExecuteSimulation reads the simulation through SimulationReader and
 * hands it to SimulationHelper.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Simulation.Results;
using System.Data.Common;
using System.Transactions;
using SimModel= DalsaTix.Core.Model.Simulation;

namespace DalsaTix.Core.Simulation
{
    /// <summary>
    /// This class is used to save simulation.
    /// </summary>
    public class SimulationWriter
    {
        /// <summary>
        /// Simulation full results are deleted
        /// </summary>
        /// <param name="simulationId"></param>
        public void DeleteSimulationFullResults(string simulationId)
        {
            // The scope's disposal also happens inside this try, so a failure while ending the
            // transaction is caught and wrapped like any other failure.
            try
            {
                // Required is passed so that a caller's ambient transaction, if there is one, can
                // take in this work rather than a separate one being started.
                using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                {
                    ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                    repository.DeleteSimulationFullResults(simulationId);
                    // If the repository call throws, Complete is never reached and disposing the
                    // scope rolls the delete back.
                    transaction.Complete();
                }
            }
            catch (UserException userException)
            {
                // The catch order runs from most to least specific: a UserException keeps its
                // user-facing kind but gets this operation's error code.
                throw ExceptionHandler.CreateUserException(ErrorCode.DeleteSimFullResultsFailed, userException);
            }
            catch (DbException databaseException)
            {
                // Any database failure gets the generic DbError code whatever the operation was,
                // so the code alone does not say which step failed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, databaseException);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DeleteSimFullResultsFailed, exception);
            }
        }
        /// <summary>
        /// Simulatuion results are saved
        /// </summary>
        /// <param name="simulationId"></param>
        /// <param name="simulationResultSummary"></param>
        /// <param name="simResultsProcessMap"></param>
        /// <param name="simResultsAssociatedMap"></param>
        /// <param name="simResultsResourceJob"></param>
        /// <param name="simResultsResource"></param>
        /// <param name="simResultsResourceActivity"></param>
        /// <param name="simResultsActivity"></param>
        /// <param name="deleteLiveDataAfterRun"></param>
        public void SaveSimulationResults(string simulationId, SimulationResultSummary simulationResultSummary, SimulationProcessResultCollection simResultsProcessMap,
                                        SimulationAssociatedProcessResultCollection simResultsAssociatedMap, SimulationResourceJobResultCollection simResultsResourceJob,
                                        SimulationResourceResultCollection simResultsResource, SimulationResourceActivityResultCollection simResultsResourceActivity,
                                        SimulationActivityResultCollection simResultsActivity, bool deleteLiveDataAfterRun)

        {
            // These checks run before the try, so a validation failure reaches the caller
            // unwrapped and not as SaveSimulationResultsFailed. The id is checked last, so a null
            // collection is reported before an empty id.
            ArgumentValidator.ValidateForNotNull("simulationResultSummary", simulationResultSummary);
            ArgumentValidator.ValidateForNotNull("simResultsProcessMap", simResultsProcessMap);
            ArgumentValidator.ValidateForNotNull("simResultsAssociatedMap", simResultsAssociatedMap);
            ArgumentValidator.ValidateForNotNull("simResultsResourceJob", simResultsResourceJob);
            ArgumentValidator.ValidateForNotNull("simResultsResource", simResultsResource);
            ArgumentValidator.ValidateForNotNull("simResultsResourceActivity", simResultsResourceActivity);
            ArgumentValidator.ValidateForNotNull("simResultsActivity", simResultsActivity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("simulationId", simulationId);

            try
            {
                using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
                {

                    ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                    // All seven saves share one repository and one scope, so either every result
                    // set is stored or, on any failure, none of them is.
                    repository.SaveSimResultsSummary(simulationId, simulationResultSummary);
                    repository.SaveSimResultsProcessMap(simulationId, simResultsProcessMap);
                    repository.SaveSimResultsAssociatedMap(simulationId, simResultsAssociatedMap);
                    repository.SaveSimResultsResourceJob(simulationId, simResultsResourceJob);
                    repository.SaveSimResultsResource(simulationId, simResultsResource);
                    repository.SaveSimResultsResourceActivity(simulationId, simResultsResourceActivity);
                    repository.SaveSimResultsActivity(simulationId, simResultsActivity);
                    // The full results are deleted in the same transaction after the saves, so a
                    // failing delete also rolls back the results just saved.
                    if (deleteLiveDataAfterRun)
                    {
                        repository.DeleteSimulationFullResults(simulationId);
                    }

                    // Complete comes after the optional delete so that the saves and the delete
                    // commit together.
                    transaction.Complete();
                }
            }
            catch (UserException userException)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.SaveSimulationResultsFailed, userException);
            }
            catch (DbException databaseException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DbError, databaseException);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SaveSimulationResultsFailed, exception);
            }
        }

        /// <summary>
        /// Simulatuion is locked
        /// </summary>
        /// <param name="simulationIdentity"></param>
        /// <param name="resource"></param>
        public void LockSimulation(SimulationIdentity simulationIdentity, ResourceIdentity resource)
        {
            // Unlike the two result methods above, this method and the ones below have no
            // try/catch, so repository and transaction exceptions reach the caller as thrown.
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                // The repository takes the resource first, the reverse of this method's parameter
                // order.
                repository.LockSimulation(resource, simulationIdentity);
                transaction.Complete();
            }
        }
        /// <summary>
        /// Simulation is unlocked
        /// </summary>
        /// <param name="simulationIdentity"></param>
        public void UnlockSimulation(SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                // Unlocking takes no resource, unlike LockSimulation.
                repository.UnlockSimulation(simulationIdentity);
                transaction.Complete();
            }
        }
        

        /// <summary>
        /// The simulation is deleted.
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="simulationIdentity"></param>
        public void DeleteSimulation(ResourceIdentity resource, SimulationIdentity simulationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                // The resource is passed along with the identity, as in LockSimulation.
                repository.DeleteSimulation(resource, simulationIdentity);
                transaction.Complete();
            }
        }

        /// <summary>
        /// The simulation is saved
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="simulation"></param>
        public void SaveSimulation(ResourceIdentity resource, SimModel.Simulation simulation)

        {
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("simulation", simulation);
            using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                ISimulationRepository repository = RepositoryFactory.CreateSimulationRepository();
                repository.SaveSimulation(resource, simulation);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Simulation is executed.
        /// </summary>
        /// <param name="simulationIdentity"></param>
        /// <param name="deleteLiveDataAfterRun"></param>
        public void ExecuteSimulation(SimulationIdentity simulationIdentity, bool deleteLiveDataAfterRun)
        {
            // The identity is not validated here and is passed to the reader as given.
            SimModel.Simulation simulation = null;
            SimulationReader simulationReader = new SimulationReader();
            simulation = simulationReader.GetSimulation(simulationIdentity);

            // When the reader returns null, the method returns without running anything and
            // without reporting an error.
            if (simulation != null)
            {
                SimulationHelper simulationHelper = new SimulationHelper();
                // deleteLiveDataAfterRun is passed through unchanged to the helper.
                simulationHelper.ExecuteSimulation(simulation, deleteLiveDataAfterRun);
            }
        }
    }
}
