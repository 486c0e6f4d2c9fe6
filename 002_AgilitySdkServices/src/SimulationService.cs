/*
 * Forwards simulation requests from SDK callers to the core simulation service and translates the
 * objects in both directions. Each method first checks its arguments, then opens a new core
 * simulation channel factory inside a using block. It creates a channel from that factory,
 * converts the SDK arguments with ConvertToCoreModel and calls the core method of the same name.
 * Where there is a result, it copies that result into an SDK object with ConvertFromCoreModel. The
 * methods keep no state of their own between calls, and every exception, including argument
 * failures, leaves through ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.Linq;

using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Xml.Serialization;
using System.Net.Http;
using System.Web;

using Agility.Sdk.Model.Interfaces.Services;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// Exposes the simulation service methods to external code.  Each method validates its arguments, 
	/// converts the SDK model objects into the core model objects, calls the matching method of the core 
	/// simulation service and converts the returned core model object back into the SDK model object.
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SilverlightFaultBehavior]
    public class SimulationService : DalsaTix.Common.CustomAttributes.DefaultSdkServiceBehavior, ISimulationService
    {
        /// <summary>
        /// Builds the SDK Simulation from the core simulation found for the identity; when the core
        /// service returns null, the caller receives an unpopulated Simulation rather than null.
        /// </summary>
        public Sdk.Model.Simulation.Simulation GetSimulation(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            // Created before the try so that this same object is returned whether or not the core
            // result is copied into it.
            Sdk.Model.Simulation.Simulation modelSimulation = new Sdk.Model.Simulation.Simulation();
            DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = null;

            try
            {
                // The checks sit inside the try, so a null or empty argument reaches the caller
                // through the same fault conversion as a failure in the core call.
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                // A fresh factory is built for every call and disposed when the block ends,
                // including when the conversion or the core call throws; the channel is used only
                // inside this block.
                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();

                    // Conversion runs after the channel exists but still inside the using, so a
                    // conversion failure also disposes the factory before the fault is raised.
                    serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Simulation.Simulation serverSimulation = simulationService.GetSimulation(sessionId, serverSimulationIdentity);
                    // A null core simulation leaves modelSimulation in its freshly constructed
                    // state.
                    if (serverSimulation != null)
                        modelSimulation.ConvertFromCoreModel(serverSimulation);
                }
            }
            catch (Exception e)
            {
                // The caught exception is not rethrown; the object returned by
                // ProcessExceptionAsFault is thrown in its place.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelSimulation;
        }

        /// <summary>
        /// Returns a ResourceIdentity, not a flag, built by copying the core service's answer; a
        /// null core answer yields an empty ResourceIdentity.
        /// </summary>
        public Sdk.Model.Resources.ResourceIdentity IsLocked(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            Sdk.Model.Resources.ResourceIdentity modelResourceIdentity = new Sdk.Model.Resources.ResourceIdentity();
            DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = null;

            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();

                    serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();

                    // The core result is taken as given; this layer adds no interpretation of it.
                    DalsaTix.Core.Model.Resources.ResourceIdentity serverResourceIdentity = simulationService.IsLocked(sessionId, serverSimulationIdentity);
                    if (serverResourceIdentity != null)
                        modelResourceIdentity.ConvertFromCoreModel(serverResourceIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelResourceIdentity;
        }

        /// <summary>
        /// Locks the simulation specified by simulationIdentity to the user specified by sessionId.
        /// </summary>
        /// <param name="sessionId">A unique GUID for the session.</param>
        /// <param name="simulationIdentity">The simulation identity for the simulation we would like 
        /// to lock.</param>
        public void LockSimulation(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            // Nothing is returned, so success means only that the core LockSimulation call
            // completed without throwing.
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();
                    // The core call receives the same sessionId that was checked above, together
                    // with the converted identity.
                    simulationService.LockSimulation(sessionId, serverSimulationIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Unlocks the simulation specified by simulationIdentity from the user specified by sessionId.  
        /// </summary>
        /// <param name="sessionId">A GUID that signifies the session.  We need to unlock it for the proper user.</param>
        /// <param name="simulationIdentity">The simulation identity for the simulation we would like 
        /// to unlock.</param>
        public void UnlockSimulation(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            // Same shape as LockSimulation; any error from the core service reaches the caller as
            // a fault.
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();
                    simulationService.UnlockSimulation(sessionId, serverSimulationIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Copies the core results for the identity into a new SDK SimulationResults; if the core
        /// returns null, the empty object is returned.
        /// </summary>
        public Sdk.Model.Simulation.Results.SimulationResults GetSimulationResults(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            Sdk.Model.Simulation.Results.SimulationResults modelSimulationResults = new Sdk.Model.Simulation.Results.SimulationResults();
            DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = null;

            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();

                    serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Simulation.Results.SimulationResults serverResults = simulationService.GetSimulationResults(sessionId, serverSimulationIdentity);
                    // Only a non-null core result is converted.
                    if (serverResults != null)
                        modelSimulationResults.ConvertFromCoreModel(serverResults);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelSimulationResults;
        }

        /// <summary>
        /// Has no return value, so the caller learns the outcome only from whether a fault is
        /// thrown by the core CheckSimulationResultsExist call.
        /// </summary>
        public void CheckSimulationResultsExist(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();
                    simulationService.CheckSimulationResultsExist(sessionId, serverSimulationIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Forwards the deletion; like the other void methods, success is signalled only by the
        /// absence of a fault.
        /// </summary>
        public void DeleteSimulation(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();
                    simulationService.DeleteSimulation(sessionId, serverSimulationIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Converts the whole SDK Simulation rather than just an identity; only the object
        /// reference is checked here, not its contents.
        /// </summary>
        public void SaveSimulation(string sessionId, Sdk.Model.Simulation.Simulation simulation)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                // Validation covers the simulation argument being non-null; the checking of its
                // fields is left to the conversion and the core service.
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulation", simulation);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    DalsaTix.Core.Model.Simulation.Simulation serverSimulation = simulation.ConvertToCoreModel();
                    simulationService.SaveSimulation(sessionId, serverSimulation);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Unlike the identity-based methods this one takes a user id, which must also be
        /// non-empty.
        /// </summary>
        public Sdk.Model.Simulation.SimulationSummaryCollection GetRecentSimulations(string sessionId, string userId)
        {
            DalsaTix.Core.Model.Simulation.SimSummaryCollection coreSimSummaryCollection = null;
            Sdk.Model.Simulation.SimulationSummaryCollection modelSimulationSummaryCollection = null;

            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("userId", userId);

                // Create collection
                modelSimulationSummaryCollection = new Sdk.Model.Simulation.SimulationSummaryCollection();

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    // The result is kept in a variable declared outside the using so it is still
                    // reachable after the factory is disposed.
                    coreSimSummaryCollection = simulationService.GetRecentSimulations(sessionId, userId);
                }

                // Conversion happens after the using block ends, so the channel factory is already
                // disposed when the core collection is copied.
                modelSimulationSummaryCollection.ConvertFromCoreModel(coreSimSummaryCollection);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelSimulationSummaryCollection;
        }

        /// <summary>
        /// Only the session, timeframe and process are checked; both DateTime values and
        /// workloadPercent go to the core service unchanged, with no range or order check here.
        /// </summary>
        public Sdk.Model.Simulation.SimulationProcessWorkloadCollection GetHistoricalWorkloads(string sessionId, Sdk.Model.Simulation.SimulationTimeframe simulationTimeframe, Sdk.Model.Processes.ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime, short workloadPercent)
        {
            DalsaTix.Core.Model.Simulation.SimTimeframe coreSimTimeframe = null;
            DalsaTix.Core.Model.Processes.ProcessIdentity coreProcessIdentity = null;

            Sdk.Model.Simulation.SimulationProcessWorkloadCollection modelWorkloadCollection = new Sdk.Model.Simulation.SimulationProcessWorkloadCollection();

            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationTimeframe", simulationTimeframe);
                Common.Validation.ArgumentValidator.ValidateForNotNull("process", process);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();

                    // Both arguments are converted before the single core call; a failure in
                    // either one stops the call.
                    coreSimTimeframe = simulationTimeframe.ConvertToCoreModel();
                    coreProcessIdentity = process.ConvertToCoreModel();

                    DalsaTix.Core.Model.Simulation.SimProcessMapWorkloadCollection coreWorkloadCollection = simulationService.GetHistoricalWorkloads(sessionId, coreSimTimeframe, coreProcessIdentity, workloadStartTime, workloadEndTime, workloadPercent);
                    // A null core collection leaves the returned collection empty.
                    if (coreWorkloadCollection != null)
                        modelWorkloadCollection.ConvertFromCoreModel(coreWorkloadCollection);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelWorkloadCollection;
        }

        /// <summary>
        /// Returns the identities of simulations matching the filter; a null filter is allowed and
        /// replaced by a default one.
        /// </summary>
        public Sdk.Model.Simulation.SimulationIdentityCollection GetSimulations(string sessionId, Sdk.Model.Simulation.SimulationFilter simulationFilter)
        {
            Sdk.Model.Simulation.SimulationIdentityCollection modelSimulationIdentityCollection = new Sdk.Model.Simulation.SimulationIdentityCollection();
            DalsaTix.Core.Model.Simulation.SimulationFilter serverSimulationFilter = null;

            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                // The incoming object may be null.  In that case an empty filter is used.
                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    
                    // Reassigning the parameter affects only this method's copy; the caller's
                    // variable is untouched.
                    if (simulationFilter == null)
                        simulationFilter = new Sdk.Model.Simulation.SimulationFilter();

                    // ConvertToCoreModel's result is cast to the core SimulationFilter; if it
                    // returned another type, the InvalidCastException would go through the fault
                    // handler like any other error.
                    serverSimulationFilter = (DalsaTix.Core.Model.Simulation.SimulationFilter)simulationFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Simulation.SimulationIdentityCollection serverSimulationIdentityCollection = simulationService.GetSimulations(sessionId, serverSimulationFilter);
                    // Only a non-null core collection is copied, so no match or a null answer both
                    // give an empty collection.
                    if (serverSimulationIdentityCollection != null)
                        modelSimulationIdentityCollection.ConvertFromCoreModel(serverSimulationIdentityCollection);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelSimulationIdentityCollection;
        }

        /// <summary>
        /// deleteLiveDataAfterRun is forwarded as given; this method returns as soon as the core
        /// RunSimulation call returns.
        /// </summary>
        public void RunSimulation(string sessionId, Sdk.Model.Simulation.SimulationIdentity simulationIdentity, bool deleteLiveDataAfterRun)
        {
            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("simulationIdentity", simulationIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    DalsaTix.Core.Model.Simulation.SimulationIdentity serverSimulationIdentity = simulationIdentity.ConvertToCoreModel();
                    simulationService.RunSimulation(sessionId, serverSimulationIdentity, deleteLiveDataAfterRun);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Looks up dynamic data by process identity rather than by simulation identity, and
        /// returns an empty collection when the core returns null.
        /// </summary>
        public Sdk.Model.Simulation.SimulationDynamicDataCollection GetSimulationDynamicDataForAssociatedProcesses(string sessionId, Sdk.Model.Processes.ProcessIdentity processIdentity)
        {
            Sdk.Model.Simulation.SimulationDynamicDataCollection modelSimDynamicDataCollection = new Sdk.Model.Simulation.SimulationDynamicDataCollection();
            DalsaTix.Core.Model.Processes.ProcessIdentity serverProcessIdentity = null;

            try
            {
                Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                Common.Validation.ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ISimulationService> proxyFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreSimulationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ISimulationService simulationService = proxyFactory.CreateChannel();
                    // The process identity is converted after the channel is created and inside
                    // the using, so a conversion failure still disposes the factory.
                    serverProcessIdentity = processIdentity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Simulation.SimulationDynamicDataCollection coreDynamicDataCollection = simulationService.GetSimulationDynamicDataForAssociatedProcesses(sessionId, serverProcessIdentity);
                    if (coreDynamicDataCollection != null)
                        modelSimDynamicDataCollection.ConvertFromCoreModel(coreDynamicDataCollection);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return modelSimDynamicDataCollection;
        }
    }
}
